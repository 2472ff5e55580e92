/*
 * Lists file list display forms by implicit value, from Detail at 0, which is also the default, to
 * Workspace at 28.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の表示形式。
    /// </summary>
    public enum DtFileListType
    {
        Detail,
        List,
        ListDetail,
        LIST_FILE,
        File,
        Mixed,
        Small,
        Middle,
        Large,
        SmallIcon,
        MiddleIcon,
        LargeIcon,
        Icon_S,
        Icon_M,
        Icon_L,
        THUMBNAIL,
        SmallThumbnail,
        MiddleThumbnail,
        ThumbnailSmall,
        ThumbnailMiddle,
        ThumbnailLarge,
        ImagesMiniature,
        ImagesMiddle,
        Lmageslarge,
        Search,
        SearchFileListView,
        SearchResultList,
        VirtualFileList,
        Workspace,
    }
}
