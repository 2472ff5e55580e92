namespace Selnevel.elroVo.DocumentModel.Common.Thumbnail
{
    /// <summary>
    /// サムネイル種別: the size of one page thumbnail.
    /// </summary>
    public enum DtPDFThumbnailType
    {
        /// <summary>
        /// 大サムネイル
        /// </summary>
        eTargetPageThumbnail = 0,

        /// <summary>
        /// 中サムネイル
        /// </summary>
        eTargetPageMiddleThumbnail,

        /// <summary>
        /// 小サムネイル
        /// </summary>
        eTargetPageSmallThumbnail,
    }
}
