using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 日付書式の履歴ファイル (DatePatternHistory.xml) の読み書き。<br/>
    /// Reads and adds to the date stamp's pattern history (implemented by CDtHistorySettingData).
    /// </summary>
    public interface IDtHistorySettingData
    {
        /// <summary>履歴の最大件数。</summary>
        int MaxHistoryCount { get; set; }

        /// <summary>履歴を読む。</summary>
        /// <returns>履歴</returns>
        IList<CDtDateSettingsData> ReadHistoryList();

        /// <summary>履歴に加える。</summary>
        /// <param name="i_history">日付設定</param>
        void AddHistory(CDtDateSettingsData i_history);
    }
}
