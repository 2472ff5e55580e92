namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// サムネイルデータの種別。
    /// </summary>
    public enum DtThumbnailDataType
    {
        None,
        UnDefined,
        NoThumbnail,
        Thumbnail,
        Mixed,
        LocalDocument,
        CsOsDocument,
        Fax,
        Delivery,
        DCP,
        Category,
        Site,
        SearchItem,
        WorkingFolderFolder,
    }
}
