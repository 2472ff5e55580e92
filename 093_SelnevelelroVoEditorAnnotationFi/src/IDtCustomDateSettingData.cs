using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 任意日付印の設定ファイル (CustomDateSettings.xml) の読み込み。<br/>
    /// Reads the user's CustomDateSettings.xml (implemented by CDtCustomDateSettingData).
    /// </summary>
    public interface IDtCustomDateSettingData
    {
        /// <summary>日付書式の種類の並び順を読む (無ければ null)。</summary>
        /// <returns>並び順</returns>
        IList<CDtCustomaizeDatePatternData> ReadDatePatternKindOrder();
    }
}
