namespace Selnevel.elroVo.DMS {
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Selnevel.elroVo.Common.Data;
    #endregion

    #region CDtItemsChangedEventArgs class
    /// <summary>
    /// This class is EventArgs of ItemsChangedEvent.
    /// </summary>
    public class CDtItemsChangedEventArgs : EventArgs {
        #region member
        /// <summary>
        /// The item used as the filter.
        /// </summary>
        private CDtItem m_filterItem;

        /// <summary>
        /// Created item list added in this library.
        /// </summary>
        private IList<CDtItem> m_createdItemList;

        /// <summary>
        /// Changed item list in this library.
        /// </summary>
        private IList<CDtItem> m_changedItemList;

        /// <summary>
        /// Created item list added in this library filtered from 'IFilter'.
        /// </summary>
        private IList<CDtItem> m_filteredCreatedItemList;

        /// <summary>
        /// Changed item list in this library filtered from 'IFilter'.
        /// </summary>
        private IList<CDtItem> m_filteredChangedItemList;

        /// <summary>
        /// Deleted item list from this library filtered from 'IFilter'.
        /// </summary>
        private IList<CDtItem> m_filteredDeletedItemList;
		
        /// <summary>
        /// Remain all of change type.
        /// </summary>
        private WatcherChangeTypes m_changeType = WatcherChangeTypes.All;
		
        /// <summary>
        /// Encapsulates a string buffer used to build a String object.
        /// </summary>
        private readonly StringBuilder m_sb = new StringBuilder();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_changeType">A value indicating the change type.</param>
        /// <param name="i_filterItem">Represent a item value indicating the filtered item.</param>
        public CDtItemsChangedEventArgs(WatcherChangeTypes i_changeType, CDtItem i_filterItem) {
            // The field initializer's All is always replaced here, so ChangeType is whatever the
            // raiser passes.
            this.m_changeType = i_changeType;
            // The filter item may be null, and ToString then prints an empty filter.
            this.m_filterItem = i_filterItem;
            // All five lists start empty and are never replaced. The properties hand out these
            // same Collection instances, so the raiser fills them through the returned IList and
            // every handler sees the same contents.
            this.m_createdItemList = new Collection<CDtItem>();
            this.m_changedItemList = new Collection<CDtItem>();
            this.m_filteredCreatedItemList = new Collection<CDtItem>();
            this.m_filteredChangedItemList = new Collection<CDtItem>();
            this.m_filteredDeletedItemList = new Collection<CDtItem>();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Property: ChangeType
        /// Get a value indicating whether the change value.
        /// </summary>
        public WatcherChangeTypes ChangeType {
            get {
                return this.m_changeType;
            }
        }

        /// <summary>
        /// Property: FilterItem
        /// Get a item value indicating the filtered item.
        /// </summary>
        public CDtItem FilterItem {
            get {
                return this.m_filterItem;
            }
        }

        /// <summary>
        /// Property: CreatedItems
        /// Get a value indicating whether the created item list.
        /// </summary>
        public IList<CDtItem> CreatedItems {
            get {
                return this.m_createdItemList;
            }
        }

        /// <summary>
        /// Property: ChangedItems
        /// Get a value indicating whether the changed item list.
        /// </summary>
        public IList<CDtItem> ChangedItems {
            get {
                return this.m_changedItemList;
            }
        }

        /// <summary>
        /// Property: FilteredCreatedItems
        /// Get a value indicating whether the created item list filtered with filter item option.
        /// </summary>
        public IList<CDtItem> FilteredCreatedItems {
            get {
                return this.m_filteredCreatedItemList;
            }
        }

        /// <summary>
        /// Property: FilteredChangedItems
        /// Get a value indicating whether the changed item list filtered with filter item option.
        /// </summary>
        public IList<CDtItem> FilteredChangedItems {
            get {
                return this.m_filteredChangedItemList;
            }
        }

        /// <summary>
        /// Property: FilteredDeletedItems
        /// Get a value indicating whether the deleted item list filtered with filter item option.
        /// </summary>
        public IList<CDtItem> FilteredDeletedItems {
            get {
                return this.m_filteredDeletedItemList;
            }
        }
        #endregion
        #region public method
        /// <summary>
        /// Convert this event's information to a string.
        /// </summary>
        /// <returns>A string that represents the current Object.</returns>
        public override string ToString() {
            // Clearing the shared buffer keeps earlier output out of the result. The buffer is one
            // per instance, so this must not run on two threads at once for the same object.
            this.m_sb.Length = 0;

            // Every entry ends with a comma, including the last one. A new instance with a null
            // filter prints as
            // ChangeType=[Created],Filter=[],CreatedItemCount=[0],ChangedItemCount=[0],...
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "ChangeType=[{0}],", this.ChangeType);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "Filter=[{0}],", this.FilterItem != null ? this.FilterItem.FileLeafName : string.Empty);
            // Only counts are printed, so the text stays short however many items the lists hold.
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "CreatedItemCount=[{0}],", this.CreatedItems.Count);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "ChangedItemCount=[{0}],", this.ChangedItems.Count);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "FilteredCreatedItemCount=[{0}],", this.FilteredCreatedItems.Count);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "FilteredChangedItemCount=[{0}],", this.FilteredChangedItems.Count);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "FilteredDeletedItemCount=[{0}],", this.FilteredDeletedItems.Count);
            return this.m_sb.ToString();
        }
        #endregion
    }
    #endregion
}
