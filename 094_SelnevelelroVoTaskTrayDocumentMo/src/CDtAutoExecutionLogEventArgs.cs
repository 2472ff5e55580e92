using System;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 自動実行履歴の追加・保存イベントのデータ。保存の通知では AutoExecutionLogFileItem は null のまま。
    /// </summary>
    public class CDtAutoExecutionLogEventArgs : EventArgs
    {
        /// <summary>
        /// 履歴に追加するファイル情報
        /// </summary>
        public CDtAutoExecutionLogFileItem AutoExecutionLogFileItem { get; set; }
    }
}
