namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビューの表示形式 (<see cref="CDtPreviewPaneXmlDocument.PreviewViewerType"/>)。PreviewPane.xml には名前で読み書きします。
    /// </summary>
    public enum DtPreviewViewerType
    {
        /// <summary>
        /// ページプレビュー
        /// </summary>
        PagePreview,

        /// <summary>
        /// 不明 (設定しない)
        /// </summary>
        Unknown,

        /// <summary>
        /// サムネイルプレビュー
        /// </summary>
        ThumbnailPreview,

        /// <summary>
        /// ステップ編集のページ表示
        /// </summary>
        StepEditingPage,
    }
}
