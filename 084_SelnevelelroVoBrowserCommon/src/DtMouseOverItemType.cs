namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Where the pointer was when a context menu was asked for (<see cref="CDtContextData"/>).
    /// </summary>
    public enum DtMouseOverItemType
    {
        /// <summary>
        /// No particular place: a list item, a key-opened menu, or a tree outside its items.
        /// </summary>
        None,

        /// <summary>
        /// A tree view item (or a key-opened menu with a tree item selected).
        /// </summary>
        TreeViewItem,

        /// <summary>
        /// The edit box of a rename in progress.
        /// </summary>
        RenamingEditBox,

        /// <summary>
        /// Outside the list while the list holds the mouse capture.
        /// </summary>
        SelectionListMouseCaptured,

        /// <summary>
        /// A column header of the list.
        /// </summary>
        GridViewColumnHeader,

        /// <summary>
        /// A scroll bar of the list, or the corner between them.
        /// </summary>
        Scrollbar,

        /// <summary>
        /// The list, outside its items.
        /// </summary>
        ListView,

        /// <summary>
        /// The tree view.
        /// </summary>
        TreeView,

        /// <summary>
        /// Outside the list view.
        /// </summary>
        OutOfListView,

        /// <summary>
        /// Outside every item.
        /// </summary>
        OutOfAnyItem,
    }
}
