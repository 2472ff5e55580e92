namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// ビューワ起動モード (添付・描画機能の使用可否判定に使用)
    /// </summary>
    public enum DtPdfOpenMode
    {
        /// <summary>
        /// 閲覧のみ (PDFアプリケーションで開く。PDFのみ対象)
        /// </summary>
        ViewOnlyMode,

        /// <summary>
        /// 編集 (アノテーションを付けて開く。PDFとバインダーが対象)
        /// </summary>
        EditMode,
    }
}
