namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ツリービューに表示するアイテム (CDtTreeItemViewModel など)。
    /// ツリービュー (CDtCommonTreeView.GetBringTreeViewItem) は親をたどってルートから展開します。
    /// </summary>
    public interface IDtTreeItem
    {
        /// <summary>
        /// 親アイテム (ルートのときは null)
        /// </summary>
        IDtTreeItem Parent { get; }

        /// <summary>
        /// 子アイテムの一覧
        /// </summary>
        System.Collections.Generic.IList<IDtTreeItem> Children { get; }
    }
}
