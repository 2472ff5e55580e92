using System;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 自動実行フォルダのエラー通知イベントのデータ
    /// </summary>
    public class CDtAutoExecutionFolderErrorEventArgs : EventArgs
    {
        /// <summary>
        /// エラー種別
        /// </summary>
        public DtAutoExecutionFolderError Error { get; set; }

        /// <summary>
        /// エラーの原因となった例外
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// エラーになった自動実行フォルダのパス
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// エラーになった自動実行フォルダの所有者PC名
        /// </summary>
        public string OwnerPC { get; set; }

        /// <summary>
        /// エラーになった自動実行フォルダの所有者ユーザー
        /// </summary>
        public string OwnerUser { get; set; }
    }
}
