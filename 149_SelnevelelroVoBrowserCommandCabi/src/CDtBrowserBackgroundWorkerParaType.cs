namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 共通ダイアログのファイル取り込みバックグラウンド処理に渡す引数リスト (CDtBrowserFileUtility が作る) の位置。
    /// </summary>
    public enum CDtBrowserBackgroundWorkerParaType
    {
        /// <summary>
        /// ウィンドウ情報 (CDtBrowserDialogOwnerWindowInfo)
        /// </summary>
        OwnerWindowInfo = 0,

        /// <summary>
        /// 呼出元ウィンドウの Dispatcher
        /// </summary>
        Dispatcher = 1,

        /// <summary>
        /// Rootアイテム情報 (IDtRootItemInfo)
        /// </summary>
        SourceClass = 2,
    }
}
