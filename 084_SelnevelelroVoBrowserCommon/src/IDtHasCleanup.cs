namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// A view model that drops what it keeps for an item when the view lets go of the item.
    /// </summary>
    public interface IDtHasCleanup
    {
        /// <summary>
        /// Drops what is kept for the item (e.g. its thumbnail).
        /// </summary>
        /// <param name="i_item">item the view let go of</param>
        void CleanupCommand(IDtViewItemInfo i_item);
    }
}
