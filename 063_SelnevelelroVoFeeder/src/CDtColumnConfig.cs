using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Xml.Serialization;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;


namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// This control is used to setting the column info.
    /// </summary>
    public class CDtColumnConfig : CDtViewModelBase
    {
        private IList<CDtColumnInfo> m_allColumns;
        private string m_sortKey;
        private bool m_isAdjusted;
        /// <summary>
        /// AllColumns
        /// </summary>
        public IList<CDtColumnInfo> AllColumns
        {
            get
            {
                return m_allColumns;
            }
        }
        /// <summary>
        /// SortKey
        /// </summary>
        public string SortKey
        {
            get 
            { 
                return m_sortKey; 
            }
            set 
            {
                m_sortKey = value;
                // Listeners are notified before the sort flag is cleared. A non-empty key sets no
                // IsCurrentSort flag here.
                NotifyPropertyChanged("SortKey");
                // Clear the IsCurrentSort tag when SortKey is empty
                if (string.IsNullOrEmpty(m_sortKey) && m_allColumns != null)
                {
                    foreach (CDtColumnInfo column in m_allColumns)
                    {
                        // At most one column is expected to carry IsCurrentSort. Only the first
                        // one found is cleared.
                        if (column.IsCurrentSort)
                        {
                            column.IsCurrentSort = false;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Update the IsAscSort of column that its defined in SortKey at the same time.
        /// Besides, also can acquire the order state of the column acoording to the IsAscSort of column.
        /// If there is no column in current view defined in SortKey or the IsAscSort of column value is null, return null.
        /// </summary>
        public bool? IsAscend
        {
            get
            {
                bool? isAscend = null;
                // Validate if the SortKey is null
                if (m_allColumns != null)
                {
                    foreach (CDtColumnInfo column in m_allColumns)
                    {
                        // Compare
                        if (m_sortKey == column.ID)
                        {
                            isAscend = column.IsAscSort;

                            break;
                        }
                    }
                }
                return isAscend;
            }
            set
            {
                // Set value
                if (value != null && m_allColumns != null)
                {
                    foreach (CDtColumnInfo column in m_allColumns)
                    {
                        if (m_sortKey == column.ID)
                        {
                            column.IsAscSort = (bool)value;

                            break;
                        }
                    }
                }
                NotifyPropertyChanged("IsAscend");
            }
        }
        /// <summary>
        /// IsAdjusted
        /// </summary>
        public bool IsAdjusted
        {
            get
            {
                return m_isAdjusted;
            }
            set
            {
                // Raises no change notification, unlike SortKey and IsAscend.
                m_isAdjusted = value;
            }
        }
        /// <summary>
        /// In order to distinguish different grid, set grid ID used for reset column config
        /// </summary>
        public string GridId
        {
            get;
            set;
        }
        /// <summary>
        /// constructor
        /// </summary>
        public CDtColumnConfig()
            : base()
        {
        }
        /// <summary>
        ///  SetColumns
        /// </summary>
        public void SetColumns(IList<CDtColumnInfo> i_columns)
        {
            // Always a fresh list holding the same column objects, so later changes to the
            // caller's list do not affect it. A null argument leaves it empty, not null.
            m_allColumns = new Collection<CDtColumnInfo>();

            if (null == i_columns)
            {
                return;
            }
            foreach (CDtColumnInfo columnInfo in i_columns)
            {
                m_allColumns.Add(columnInfo);
            }
        }
        /// <summary>
        /// get existing archive save column content
        /// </summary>
        /// <param name="i_id">fixed key</param>
        /// <returns>column content data</returns>
        public CDtColumnInfo GetColumn(string i_id)
        {
            CDtColumnInfo resultColumn = null;
            if (string.IsNullOrEmpty(i_id))
            {
                CDtDefines.Logger.LogWarning("Empty Id Column Not Find");
                return resultColumn;
            }
            // Throws if SetColumns has never been called, because AllColumns is still null.
            foreach (CDtColumnInfo columnInfo in AllColumns)
            {
                if (i_id.Equals(columnInfo.ID))
                {
                    resultColumn = columnInfo;
                    break;
                }
            }
            return resultColumn;
        }               
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>CDtColumnConfig instance</returns>
        public object Clone()
        {
            CDtColumnConfig config = new CDtColumnConfig();
            Collection<CDtColumnInfo> columns = new Collection<CDtColumnInfo>();

            // Each column is copied field by field, so the clone can be edited without touching
            // this config's columns.
            foreach (CDtColumnInfo column in m_allColumns)
            {                
                CDtColumnInfo newColumn = new CDtColumnInfo();

                newColumn.ID = column.ID;
                newColumn.Header = column.Header;
                newColumn.Width = column.Width;
                newColumn.IsVisible = column.IsVisible;
                newColumn.IsCurrentSort = column.IsCurrentSort;
                newColumn.IsAscSort = column.IsAscSort;
                newColumn.ColumnType = column.ColumnType;
                newColumn.IsExtend = column.IsExtend;
                newColumn.DataType = column.DataType;
                newColumn.TextAlignment = column.TextAlignment;
                newColumn.IsSetCommand = column.IsSetCommand;
                newColumn.BindingPath = column.BindingPath;
                newColumn.DataType = column.DataType;
                newColumn.IsMonitor = column.IsMonitor;
                newColumn.IsChecked = column.IsChecked;
                newColumn.IsPropertyChanged = column.IsPropertyChanged;

                columns.Add(newColumn);
            }
            // Specifically process sortkey
            config.SortKey = SortKey;
            config.IsAdjusted = this.IsAdjusted;
            config.GridId = GridId;
            config.SetColumns(columns);
            return config;            
        }

        /// <summary>
        /// Notify CollectionChanged Event
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">collection changed event data</param>
        public void NotifyCollectionChangedEventHandler(Object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            if (i_e != null)
            {
                // The event indices count visible columns only; this loop converts them to
                // positions in the full list. Example: columns A, hidden B, C, D with old index 2
                // and new index 0 give positions 3 and 0, so D moves to the front: D, A, B, C.
                int indexVisible = 0;
                int newIndexVisible = 0;
                int indexNum = 0;
                int indexAllColumn = 0;
                foreach (CDtColumnInfo column in m_allColumns)
                {
                    if (column.IsVisible)
                    {
                        if (indexNum == i_e.OldStartingIndex)
                        {
                            indexVisible = indexAllColumn;
                        }
                        if (indexNum == i_e.NewStartingIndex)
                        {
                            newIndexVisible = indexAllColumn;
                        }
                        indexNum++;
                    }
                    indexAllColumn++;
                }
                // An event index with no visible match leaves its position at 0. The removal
                // happens before the insert, so the insert index refers to the shortened list.
                CDtColumnInfo columnVo = m_allColumns[indexVisible];
                m_allColumns.RemoveAt(indexVisible);
                m_allColumns.Insert(newIndexVisible, columnVo);
            }
        }
    }
}
