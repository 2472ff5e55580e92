namespace Selnevel.elroVo.DocumentModel.Common.Thumbnail
{
    /// <summary>
    /// サムネイルセット種別: which thumbnail sizes of a page a thumbnail set is made of.
    /// </summary>
    public enum DtThumbnailSetType
    {
        /// <summary>
        /// 大＋中＋小
        /// </summary>
        eThumbnails_TargetPageOnly = 0,

        /// <summary>
        /// 中＋小 (no large thumbnail)
        /// </summary>
        eThumbnails_TargetPageOnly_ExcludeLargeThumb,

        /// <summary>
        /// 大のみ
        /// </summary>
        eThumbnails_TargetPageOnly_BigSizeOnly,
    }
}
