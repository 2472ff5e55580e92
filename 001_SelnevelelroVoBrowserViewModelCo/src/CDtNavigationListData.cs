/*
 * Navigation data for a list tab. The base type is fixed to DtNavigationType.List, ListItems
 * creates its collection on first read so callers never get null, and SelectedListItem only stores
 * what it is given.
 */
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public class CDtNavigationListData : CDtNavigationData
    {
        private ObservableCollection<IDtViewItemInfo> m_listItems;

        private IDtViewItemInfo m_selectedListItem;

        public CDtNavigationListData()
            : base(DtNavigationType.List)
        {
        }

        public ObservableCollection<IDtViewItemInfo> ListItems
        {
            get
            {
                if (this.m_listItems == null)
                {
                    this.m_listItems = new ObservableCollection<IDtViewItemInfo>();
                }

                return this.m_listItems;
            }
        }

        /// <summary>
        /// Internal; the setter raises no change notification.
        /// </summary>
        internal IDtViewItemInfo SelectedListItem
        {
            get
            {
                return this.m_selectedListItem;
            }

            set
            {
                this.m_selectedListItem = value;
            }
        }
    }
}
