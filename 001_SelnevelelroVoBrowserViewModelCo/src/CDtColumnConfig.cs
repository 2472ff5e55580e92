using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{

    /// <summary>
    /// グリッド情報を設定したModelクラスです。
    /// </summary>
    public class CDtColumnConfig : CDtViewModelBase, IDtColumnConfig, ICloneable
    {
        #region private members

        /// <summary>
        /// Null until SetColumns is called. GetColumn, Clone and the move handler all enumerate it,
        /// so SetColumns must come first.
        /// </summary>
        private IList<CDtColumnInfo> m_allColumns = null;

        private string m_sortKey = null;

        private bool m_isAdjusted = false;

        #endregion

        #region プロパティ
        /// <summary>
        /// 項目を取得します。
        /// </summary>
        public IList<CDtColumnInfo> AllColumns
        {
            get
            {
                return m_allColumns;
            }
        }

        /// <summary>
        /// ソートキーを取得・設定します。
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

                // Only an empty key clears a flag, and the loop stops at the first column marked
                // IsCurrentSort. A non-empty key sets no flag on any column.
                NotifyPropertyChanged("SortKey");

                // 未設定なら現在のソートフラグをクリア。
                if (string.IsNullOrEmpty(m_sortKey) && m_allColumns != null)
                {
                    foreach (var item in m_allColumns)
                    {
                        if (item.IsCurrentSort)
                        {
                            item.IsCurrentSort = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ソートの向きが昇順か否かです。
        /// </summary>
        public bool? IsAscend
        {
            get
            {
                // Null when no column ID equals SortKey. The comparison is ordinal and
                // case-sensitive.
                bool? result = null; ;

                if (m_allColumns != null)
                {
                    foreach (var item in m_allColumns)
                    {
                        if (m_sortKey == item.ID)
                        {
                            result = item.IsAscSort;
                            break;
                        }
                    }
                }

                return result;
            }
            set
            {
                // Setting null changes nothing but still raises the notification.
                if (value != null && m_allColumns != null)
                {
                    foreach (var item in m_allColumns)
                    {
                        if (m_sortKey == item.ID)
                        {
                            item.IsAscSort = (bool)value;
                            break;
                        }
                    }
                }

                NotifyPropertyChanged("IsAscend");
            }
        }

        /// <summary>
        /// 調整済か否か
        /// </summary>
        /// 最初に調整した後は調整を行わない。
        public bool IsAdjusted
        {
            get { return m_isAdjusted; }
            set { m_isAdjusted = value; }
        }

        /// <summary>
        /// グリッドIDを取得・設定します。
        /// </summary>
        /// <value>グリッドID。</value>
        public string GridId
        {
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtColumnConfig()
        {
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 項目を設定します。
        /// </summary>
        /// <param name="i_columns">各ノードに持つ詳細テーブルの項目情報リスト。</param>
        public void SetColumns(IList<CDtColumnInfo> i_columns)
        {
            // Always a new list, so later changes to the caller's list have no effect, though the
            // CDtColumnInfo objects are shared. A null input leaves an empty list, not null.
            m_allColumns = new System.Collections.ObjectModel.Collection<CDtColumnInfo>();

            // nullの場合は固定カラム分のみok
            if (i_columns == null)
            {
                return;
            }

            foreach (var elem in i_columns)
            {
                m_allColumns.Add(elem);
            }
        }

        /// <summary>
        /// 列情報を取得します。
        /// </summary>
        /// <param name="i_id">列ID。</param>
        /// <returns>取得結果。</returns>
        public CDtColumnInfo GetColumn(string i_id)
        {
            CDtColumnInfo result = null;
            if (string.IsNullOrEmpty(i_id))
            {
                CDtDefines.Logger.LogWarning("Empty Id Column Not Find");
                return result;
            }

            // Exact, case-sensitive match. The first column with the ID wins, and the result is
            // null if none matches.
            foreach (CDtColumnInfo item in this.AllColumns)
            {
                if (i_id.Equals(item.ID))
                {
                    result = item;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 各オブジェクトのメンバをシャローコピーしたものを返す
        /// </summary>
        /// <returns>CDtColumnConfigに各オブジェクトのメンバをシャローコピーしたもの</returns>
        public object Clone()
        {
            var columnInfoList = new CDtColumnConfig();
            var cols = new System.Collections.ObjectModel.Collection<CDtColumnInfo>();

            // Each column becomes a new CDtColumnInfo, so edits on the clone do not reach this
            // config. Properties not listed here are not carried over.
            foreach (var col in this.m_allColumns)
            {
                var copy = new CDtColumnInfo();
                copy.ID = col.ID;
                copy.Header = col.Header;
                copy.Width = col.Width;
                copy.IsVisible = col.IsVisible;
                copy.IsCurrentSort = col.IsCurrentSort;
                copy.IsAscSort = col.IsAscSort;
                copy.ColumnType = col.ColumnType;
                copy.IsExtend = col.IsExtend;
                copy.DataType = col.DataType;
                copy.TextAlignment = col.TextAlignment;
                copy.IsSetCommand = col.IsSetCommand;
                copy.BindingPath = col.BindingPath;
                copy.DataType = col.DataType;
                copy.IsMonitor = col.IsMonitor;
                copy.IsChecked = col.IsChecked;
                copy.IsPropertyChanged = col.IsPropertyChanged;
                copy.HeaderIconName = col.HeaderIconName;

                cols.Add(copy);
            }

            // SortKey is set before SetColumns, while the clone has no columns. This keeps the
            // setter's clearing loop from resetting the copied IsCurrentSort flags.
            columnInfoList.SortKey = this.SortKey;
            columnInfoList.IsAdjusted = this.IsAdjusted;
            columnInfoList.GridId = this.GridId;

            columnInfoList.SetColumns(cols);

            return columnInfoList;
        }

        /// <summary>
        /// NotifyCollectionChangedEventHandler
        /// </summary>
        /// <param name="i_sender">オブジェクトに対する呼び出しの委譲</param>
        /// <param name="i_e">System.Collections.Specialized.INotifyCollectionChanged implementation.
        /// Raises the CollectionChanged event. 
        /// </param>
        public void NotifyCollectionChangedEventHandler(Object i_sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs i_e)
        {
            if (i_e == null)
            {
                return;
            }

            // Indices in the event count visible columns only, and they are mapped onto positions
            // in AllColumns, where hidden columns also sit. Example: A, hidden B, C, D with a
            // visible move from 2 to 0 maps to old 3 and new 0, so D moves to the front: D, A, B,
            // C.
            int oldIndex = 0;
            int newIndex = 0;
            int visibleStartIndex = 0;
            int allStartIndex = 0;

            foreach (CDtColumnInfo columnInfo in this.m_allColumns)
            {
                if (columnInfo.IsVisible)
                {
                    // An index that matches no visible column, such as -1 on an add or remove,
                    // leaves the mapped index at 0.
                    if (visibleStartIndex == i_e.OldStartingIndex)
                    {
                        oldIndex = allStartIndex;
                    }
                    if (visibleStartIndex == i_e.NewStartingIndex)
                    {
                        newIndex = allStartIndex;
                    }
                    visibleStartIndex++;
                }
                allStartIndex++;
            }

            CDtColumnInfo col = this.m_allColumns[oldIndex];
            // The new index is taken from the list before the removal, and a forward move still
            // lands correctly. Example: a visible move from 0 to 2 on A, hidden B, C, D maps to
            // old 0 and new 3, giving B, C, D, A.
            this.m_allColumns.RemoveAt(oldIndex);
            this.m_allColumns.Insert(newIndex, col);
        }

        #endregion
    }
}
