namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 自動処理の対象ファイルの状態 (<see cref="CDtIconManager.GetAutoExecutionStatusIcon"/>)。
    /// </summary>
    public enum DtAutoExecutionItemStatus
    {
        /// <summary>
        /// 処理完了
        /// </summary>
        FileCompleted,

        /// <summary>
        /// 処理エラー
        /// </summary>
        FileError,

        /// <summary>
        /// 処理対象外
        /// </summary>
        FileNotTarget,

        /// <summary>
        /// 未処理
        /// </summary>
        FileNotExecuted,

        /// <summary>
        /// 処理待ち
        /// </summary>
        Waiting,

        /// <summary>
        /// 処理中
        /// </summary>
        Processing,

        /// <summary>
        /// 停止 (ルートアイテムは自動実行しない)
        /// </summary>
        Stop,
    }
}
