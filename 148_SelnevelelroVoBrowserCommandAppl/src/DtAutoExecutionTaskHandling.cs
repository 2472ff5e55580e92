namespace Selnevel.elroVo.Browser.Command.Application
{
    /// <summary>
    /// メインブラウザ終了時に自動実行中のタスクをどう扱うかを表します。
    /// </summary>
    public enum DtAutoExecutionTaskHandling
    {
        /// <summary>
        /// 自動実行中のタスクが存在しない (確認しなかった)
        /// </summary>
        None,

        /// <summary>
        /// タスクを再開し、終了を取り消す
        /// </summary>
        CancelShutdown,

        /// <summary>
        /// 実行中のタスクを待たずに取り消して終了する
        /// </summary>
        CancelWaitShutdown,

        /// <summary>
        /// 実行中のタスクの完了を待って終了する
        /// </summary>
        WaitAndShutdown,
    }
}
