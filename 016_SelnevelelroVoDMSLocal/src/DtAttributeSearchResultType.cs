namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// AttributeSearchResultTypeを格納するクラス
    /// </summary>
    internal enum DtAttributeSearchResultType
    {
        /// <summary>
        /// Folderの子要素であるFileのみを返す
        /// </summary>
        UnRecusive,

        /// <summary>
        /// Folderの子孫を含める
        /// </summary>
        Recursive,

        /// <summary>
        /// Folder自身除く
        /// </summary>
        ExcludeSelf,

        /// <summary>
        /// Folder配下のFileとFolderを子孫まで返す(Folder自身除く)
        /// </summary>
        BothFileAndDirectory = Recursive | ExcludeSelf
    }
}
