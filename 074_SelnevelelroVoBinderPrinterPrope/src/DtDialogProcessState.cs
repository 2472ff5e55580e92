namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プリンタープロパティーダイアログを表示するプロセスの状態を表します.
    /// </summary>
    internal enum DtDialogProcessState
    {
        /// <summary>
        /// プロセスなし
        /// </summary>
        None,

        /// <summary>
        /// プロセス開始中
        /// </summary>
        Starting,

        /// <summary>
        /// プロセス開始済み
        /// </summary>
        Started,

        /// <summary>
        /// プロセス終了中
        /// </summary>
        Terminating,

        /// <summary>
        /// プロセス正常終了
        /// </summary>
        Exited,

        /// <summary>
        /// プロセス異常終了
        /// </summary>
        Failed,
    }
}
