namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビュー用に別のアイテム情報を持つアイテム (CDtFileItemWrapper など)。
    /// プレビュー引数 (CDtPreviewArgs.PreviewItemInfo) はこの型のアイテムについて、プレビュー用のアイテムを使います。
    /// </summary>
    public interface IDtPreviewItemInfo
    {
        /// <summary>
        /// プレビュー用のアイテム情報を取得します。
        /// </summary>
        /// <returns>プレビュー用のアイテム情報</returns>
        IDtViewItemInfo GetPreviewItemInfo();

        /// <summary>
        /// プレビュー用のアイテム情報の作成元 (GetPreviewItemInfo で作成したものでなければ null)
        /// </summary>
        IDtViewItemInfo OriginalPreviewItemInfo { get; }
    }
}
