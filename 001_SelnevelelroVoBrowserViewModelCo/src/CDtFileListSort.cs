/*
 * Keeps the file list's sort state on the columns of a shared column configuration and applies it
 * to the WPF default collection view of the status view model's FileListItems. A sort request
 * names a column ID, or reuses the remembered target ID. setCurrentSort then flags that column as
 * current, clears the flag on the others and resolves its direction through getSortDirection. Sort
 * copies the key and direction into ColumnConfig and ListViewComparer, installs the comparer as
 * CustomSort and refreshes the view. The bool?-only overloads and SetCurrentSortKey do nothing
 * until a target ID has been stored by SortByWithoutMenu(string, bool?) or SetSortTargetID.
 * GetSortedGridViewColumn reads the current sort back from the column flags, not from the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// Class for sorting the FileList
    /// </summary>
    public class CDtFileListSort
    {
        /// <summary>
        /// Supplies FileListItems, FileListData (ColumnConfig, ParentNode) and CurrentAddress; it
        /// is set only in the constructor.
        /// </summary>
        private CDtCommonStatusViewModel m_status ;
        /// <summary>
        /// Remembered column ID, set by SortByWithoutMenu(string, bool?) and SetSortTargetID and
        /// read by the overloads that take no ID, so they act on the last chosen column.
        /// </summary>
        private string m_sortTargetId;

        /// <summary>
        /// Comparer used as the view's CustomSort; Sort sets its direction, parent and key before
        /// installing it, and when it is null Sort still updates ColumnConfig and refreshes the
        /// view but installs nothing.
        /// </summary>
        public IDtFileListComparer ListViewComparer { get; set; }

        /// <summary>
        /// Getter is true only when the default view is a ListCollectionView with a CustomSort;
        /// setting true installs ListViewComparer as it stands, without reconfiguring it, and false
        /// removes custom sorting, while any other view type makes the setter do nothing.
        /// </summary>
        public bool EnabledCustomSort
        {
            get
            {
                // GetDefaultView hands back the default view of FileListItems, which is shared by
                // every binding to that collection without an explicit view, so sort changes here
                // affect all of them.
                var view = CollectionViewSource.GetDefaultView(m_status.FileListItems);

                if (view != null)
                {
                    var collectionView = view as ListCollectionView;
                    if (collectionView != null)
                    {
                        if (collectionView.CustomSort != null)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            set
            {
                var view = CollectionViewSource.GetDefaultView(m_status.FileListItems);

                if (view != null)
                {
                    var collectionView = view as ListCollectionView;
                    if (collectionView != null)
                    {
                        if (value)
                        {
                            collectionView.CustomSort = ListViewComparer;
                        }
                        else
                        {
                            collectionView.CustomSort = null;
                        }
                    }
                }
            }
        }

        public CDtFileListSort(CDtCommonStatusViewModel i_status)
        {
            m_status = i_status ;
        }

        /// <summary>
        /// Resolves to the bool? overload with null, so it re-sorts the remembered column, toggling
        /// its direction if it is already current or using the data-type default otherwise.
        /// </summary>
        public void SortByWithoutMenu()
        {
            SortByWithoutMenu(null);
        }

        /// <summary>
        /// Stores i_sortId as the new target before any check, so a null, empty or unknown ID is
        /// remembered too and later ID-less calls then find no column and do nothing.
        /// </summary>
        public void SortByWithoutMenu(string i_sortId, bool? i_isAscSort)
        {
            try
            {
                // Builds the log name as declaring type plus method name, falling back to
                // "Undefined" for the type; the finally block logs the end even on early exit or
                // exception.
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionStart(_id_string);

                m_sortTargetId = i_sortId;

                if (!string.IsNullOrEmpty(i_sortId))
                {
                    if (m_status.FileListData.ColumnConfig != null)
                    {
                        // We will obtaine ColumnInfo from the CDtColumnConfig
                        CDtColumnInfo targetColumn = m_status.FileListData.ColumnConfig.GetColumn(i_sortId);

                        if (!string.IsNullOrEmpty(m_sortTargetId) && (targetColumn != null))
                        {
                            // Must run before Sort because it writes the resolved direction into
                            // targetColumn.IsAscSort, which is what Sort then receives.
                            setCurrentSort(targetColumn, i_isAscSort);
                            Sort(targetColumn.ID, targetColumn.IsAscSort);
                        }
                    }
                }
            }
            finally
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionEnd(_id_string);
            }
        }
        /// <summary>
        /// Re-sorts the remembered target column; for example, if it is current and ascending and
        /// i_isAscSort is null, it becomes descending and the view is re-sorted that way.
        /// </summary>
        public void SortByWithoutMenu(bool? i_isAscSort)
        {
            try
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionStart(_id_string);

                if (!string.IsNullOrEmpty(m_sortTargetId))
                {
                    if (m_status.FileListData.ColumnConfig != null)
                    {
                        // We will obtaine ColumnInfo from the CDtColumnConfig
                        CDtColumnInfo targetColumn = m_status.FileListData.ColumnConfig.GetColumn(m_sortTargetId);

                        if (targetColumn != null)
                        {
                            setCurrentSort(targetColumn, i_isAscSort);
                            Sort(targetColumn.ID, targetColumn.IsAscSort);
                        }
                    }
                }
            }
            finally
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionEnd(_id_string);
            }
        }

        /// <summary>
        /// Passing null lets getSortDirection toggle or default the direction of the remembered
        /// column.
        /// </summary>
        public void SetCurrentSortKey()
        {
            SetCurrentSortKey(null);
        }

        /// <summary>
        /// Updates only the column flags and direction, leaving the view, the comparer and
        /// ColumnConfig.SortKey untouched, so items are not reordered until a later sort call.
        /// </summary>
        public void SetCurrentSortKey(bool? i_isAscSort)
        {
            try
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionStart(_id_string);

                if (!string.IsNullOrEmpty(m_sortTargetId))
                {
                    if (m_status.FileListData.ColumnConfig != null)
                    {
                        // We will obtaine ColumnInfo from the CDtColumnConfig
                        CDtColumnInfo targetColumn = m_status.FileListData.ColumnConfig.GetColumn(m_sortTargetId);

                        if (targetColumn != null)
                        {
                            setCurrentSort(targetColumn, i_isAscSort);
                        }
                    }
                }
            }
            finally
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionEnd(_id_string);
            }
        }
        /// <summary>
        /// Resets only ColumnConfig.SortKey; the IsCurrentSort flags, the comparer and the view's
        /// CustomSort remain as they were.
        /// </summary>
        public void Clear()
        {
            try
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionStart(_id_string);

                clearSortArrow();
            }
            finally
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogFunctionEnd(_id_string);
            }
        }

        /// <summary>
        /// Returns string.Empty rather than null when no column is current or ColumnConfig is null.
        /// </summary>
        public string GetSortedGridViewColumnID()
        {
            string columnId = string.Empty;

            var columnInfo = GetSortedGridViewColumn();
            if (columnInfo != null)
            {
                columnId = columnInfo.ID;
            }

            return columnId;
        }

        /// <summary>
        /// Returns the first column in AllColumns order whose IsCurrentSort is set, or null; a null
        /// ColumnConfig returns before anything is logged.
        /// </summary>
        public CDtColumnInfo GetSortedGridViewColumn()
        {
            CDtColumnInfo retCol = null;

            if (m_status.FileListData.ColumnConfig == null)
            {
                return null;
            }
            foreach (CDtColumnInfo col in m_status.FileListData.ColumnConfig.AllColumns)
            {
                if (col.IsCurrentSort)
                {
                    retCol = col;
                    break;
                }
            }

            CDtDefines.Logger.LogComment(4096u, "[View or SortKey Access]GetSortedGridViewColumn, address={0}, SortKey={1}, at {2}", new object[] { m_status == null ? "null" : m_status.CurrentAddress, (retCol == null) ? "null" : retCol.ID, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });

            return retCol;
        }

        /// <summary>
        /// Clears IsCurrentSort on every column but keeps their IsAscSort, the target ID, SortKey
        /// and the view, so the next null-direction sort of a column uses its data-type default
        /// instead of toggling.
        /// </summary>
        public void ClearSortedGridViewColumnID()
        {
            if (m_status.FileListData.ColumnConfig != null)
            {
                foreach (CDtColumnInfo column in m_status.FileListData.ColumnConfig.AllColumns)
                {
                    column.IsCurrentSort = false;
                }
            }

            CDtDefines.Logger.LogComment(4096u, "[View or SortKey Access]ClearSortedGridViewColumnID, address={0}, at {1}", new object[] { m_status == null ? "null" : m_status.CurrentAddress, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
        }

        /// <summary>
        /// Only records the ID; it neither sorts nor checks that ColumnConfig contains such a
        /// column.
        /// </summary>
        public void SetSortTargetID(string i_id)
        {
            m_sortTargetId = i_id;
        }

        /// <summary>
        /// Sorts with an already resolved direction; callers such as SortByWithoutMenu resolve it
        /// first through setCurrentSort, and an empty i_propertyId returns at once with the end
        /// still logged.
        /// </summary>
        internal void Sort(string i_propertyId, bool i_isAscSort)
        {
            try
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogLocalFunctionStart(_id_string);

                if (string.IsNullOrEmpty(i_propertyId))
                {
                    return;
                }

                var view = CollectionViewSource.GetDefaultView(m_status.FileListItems);
                if (view != null && (m_status.FileListData.ColumnConfig != null))
                {
                    m_status.FileListData.ColumnConfig.SortKey = i_propertyId; //For the AAR/Dialog Collection Refreshing
                    m_status.FileListData.ColumnConfig.IsAscend = i_isAscSort;

                    var collectionView = view as ListCollectionView;
                    if (collectionView != null && ListViewComparer != null)
                    {
                        //Set Paramter
                        IDtViewItemInfo parent = null;
                        // The comparer receives the parent node's ViewItem, or null when the file
                        // list has no parent node.
                        if (m_status.FileListData.ParentNode != null)
                        {
                            parent = m_status.FileListData.ParentNode.ViewItem;
                        }
                        ListViewComparer.SetAscSort(i_isAscSort);
                        ListViewComparer.SetParent(parent);
                        ListViewComparer.SetSortKey(i_propertyId);

                        // Assigned after the three setters so the comparer already holds the new
                        // key, direction and parent when the view uses it.
                        collectionView.CustomSort = ListViewComparer;
                    }

                    // Runs even when the view is not a ListCollectionView or no comparer is set,
                    // so the view is refreshed after the ColumnConfig update in every case past
                    // the early return.
                    view.Refresh();
                }
            }
            finally
            {
                var _id_string = ((MethodBase.GetCurrentMethod().DeclaringType != null) ? MethodBase.GetCurrentMethod().DeclaringType.Name : "Undefined") + "." + MethodBase.GetCurrentMethod().Name ;
                CDtDefines.Logger.LogLocalFunctionEnd(_id_string);
            }
        }

        /// <summary>
        /// Nulls only SortKey; ColumnConfig.IsAscend and the column flags are left unchanged.
        /// </summary>
        private void clearSortArrow()
        {
            if ((m_status.FileListData.ColumnConfig != null))
            {
                m_status.FileListData.ColumnConfig.SortKey = null;
            }
        }
        /// <summary>
        /// The direction is computed before the flags are rewritten because getSortDirection reads
        /// targetColumn.IsCurrentSort; once the loop has flagged the target, a null request would
        /// always toggle.
        /// </summary>
        private void setCurrentSort(CDtColumnInfo targetColumn, bool? i_isAscSort)
        {
            bool isCurrentAsc = getSortDirection(targetColumn, i_isAscSort);

            if (m_status.FileListData.ColumnConfig != null)
            {
                foreach (CDtColumnInfo column in m_status.FileListData.ColumnConfig.AllColumns)
                {
                    // IDs are compared case-insensitively, so any column whose ID matches the
                    // target ignoring case is flagged as current.
                    if (targetColumn.ID.Equals(column.ID, StringComparison.OrdinalIgnoreCase))
                    {
                        column.IsCurrentSort = true;
                    }
                    else
                    {
                        column.IsCurrentSort = false;
                    }
                }
            }
            // Set directly as well, so the target is flagged even when it is not in AllColumns or
            // ColumnConfig is null.
            targetColumn.IsCurrentSort = true;
            targetColumn.IsAscSort = isCurrentAsc;

            CDtDefines.Logger.LogComment(4096u, "[View or SortKey Access]setCurrentSort, address={0}, SortKey={1}, at {2}", new object[] { m_status == null ? "null" : m_status.CurrentAddress, targetColumn.ID, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
        }
        /// <summary>
        /// An explicit i_isAscSort always wins; with null, a column that is already current flips
        /// its direction, and any other column gets a start direction from its DataType. For
        /// example, a first null request on a DATETIME column gives false, and a second null
        /// request on the same column gives true.
        /// </summary>
        private static bool getSortDirection(CDtColumnInfo targetColumn, bool? i_isAscSort)
        {
            bool retVal = true;

            if (!i_isAscSort.HasValue)
            {
                if (targetColumn.IsCurrentSort)
                {
                    if (targetColumn.IsAscSort)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                else
                {
                    //DataType依存の始めの方向を指定
                    if (targetColumn.DataType.Equals(DtColumnDataType.COLUMN_DATA_TYPE_NUMERIC) ||
                                targetColumn.DataType.Equals(DtColumnDataType.COLUMN_DATA_TYPE_NUMERIC) ||
                                targetColumn.DataType.Equals(DtColumnDataType.COLUMN_DATA_TYPE_DATETIME) ||
                                targetColumn.DataType.Equals(DtColumnDataType.COLUMN_DATA_TYPE_BOOLEAN))
                    {
                        retVal = false;        // 降順
                    }
                    else
                    {
                        retVal = true;         // 昇順
                    }
                }
            }
            else
            {
                retVal = i_isAscSort.Value;
            }

            return retVal;
        }
    }
}
