using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// List of items and nested folder data.
    /// </summary> 
    public class CDtListItemData
    {
        /// <summary>
        /// Item List.
        /// </summary>
        private Collection<string> m_itemList;

        /// <summary>Folder Data List.</summary>
        private Collection<CDtListItemData> m_folderDataList;

        /// <summary>Item List.</summary>
        /// <returns>Item list.</returns>
        public Collection<string> ItemList
        {
            get
            {
                // Returns the live collection, not a copy; changes made through it change this
                // object.
                return m_itemList;
            }
        }

        /// <summary>Folder Data List.</summary>
        /// <returns>Folder data list.</returns>
        public Collection<CDtListItemData> FolderDataList
        {
            get
            {
                return m_folderDataList;
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtListItemData class.
        /// </summary>
        public CDtListItemData()
        {
            // Both lists are created here and are never null afterwards.
            m_itemList = new Collection<string>();
            m_folderDataList = new Collection<CDtListItemData>();
        }

        /// <summary>
        /// Add item.
        /// </summary>
        /// <param name="i_itemPath">Item path.</param>
        public void AddItem(string i_itemPath)
        {
            // Duplicates and null are accepted.
            m_itemList.Add(i_itemPath);
        }

        /// <summary>
        /// Remove item.
        /// </summary>
        /// <param name="i_itemPath">Item path.</param>
        public void RemoveItem(string i_itemPath)
        {
            // Removes only the first matching entry; does nothing if the path is absent.
            m_itemList.Remove(i_itemPath);
        }

        /// <summary>
        /// Add Folder Data.
        /// </summary>
        /// <param name="i_listItemData">Folder data.</param>
        public void AddFolderData(CDtListItemData i_listItemData)
        {
            // The same instance may be added more than once.
            m_folderDataList.Add(i_listItemData);
        }
    }
}
