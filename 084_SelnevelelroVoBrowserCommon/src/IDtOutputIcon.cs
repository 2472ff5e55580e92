using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 出力バーのアイコン (CDtOutputIconViewModel)。出力ボタン (CDtOutputButton) はこのアイコンの
    /// コンテキストメニュー項目を表示します。
    /// </summary>
    public interface IDtOutputIcon
    {
        /// <summary>
        /// コンテキストメニュー項目の一覧
        /// </summary>
        IList<CDtIconContextInfo> IconContextList { get; }

        /// <summary>
        /// アイコン情報
        /// </summary>
        CDtOutputIconInfo BaseIconInfo { get; }
    }
}
