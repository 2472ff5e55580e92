namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// タスクの状態を表現
    /// </summary>
    public enum DtAutoExecutionTaskStatus
    {
        /// <summary>
        /// 対象外
        /// </summary>
        NotTarget,

        /// <summary>
        /// 未実行
        /// </summary>
        NotExecuted,

        /// <summary>
        /// 実行中
        /// </summary>
        Executing,

        /// <summary>
        /// 完了
        /// </summary>
        Completed,

        /// <summary>
        /// エラー
        /// </summary>
        Error,

        /// <summary>
        /// キャンセル (実行中にキャンセルされた。キューに戻されても再実行しない)
        /// </summary>
        Cancel,
    }
}
