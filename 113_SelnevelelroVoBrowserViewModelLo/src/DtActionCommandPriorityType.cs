namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ActionCommand の実行の優先度
    /// </summary>
    public enum DtActionCommandPriorityType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// 通常
        /// </summary>
        Normal,

        /// <summary>
        /// 中 (一覧取得)
        /// </summary>
        Medium,

        /// <summary>
        /// 高 (実行中のコマンドの終了を待って実行する)
        /// </summary>
        High,

        /// <summary>
        /// 他のコマンドをキャンセルして実行する
        /// </summary>
        CancelOtherCommand,
    }
}
