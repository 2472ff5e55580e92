namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ブラウザの終了の種類
    /// </summary>
    public enum DtShutdownType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 終了して登録
        /// </summary>
        ExitAndRegist,

        /// <summary>
        /// 終了して登録解除
        /// </summary>
        ExitAndUnregist,

        /// <summary>
        /// ログオフまたはシャットダウンによる終了と登録解除
        /// </summary>
        ExitAndUnregistLogOffOrShutdown,

        /// <summary>
        /// 操作なしの終了と登録解除
        /// </summary>
        ExitAndNonOperationUnregist,

        /// <summary>
        /// Thereforeビューアーを閉じる
        /// </summary>
        ThereforeViewerClose
    }
}
