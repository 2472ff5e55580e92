/*
 * Builds the column layout for a search result grid. It clones the cabinet's grid view, decides
 * which columns show and in what order, and rewrites the clone's column list. getColumnDisprayDic
 * starts an ordered ID-to-visibility map from a fixed set for CDtCategory roots, or from the
 * clone's own columns otherwise. It overlays the user's choices from the shared static Listener,
 * forces visible the columns a detail search uses, and reorders the map by the user's column
 * order. Separately, InitLibrary, SetSortKey and GetSortKey keep per-library configs and sort
 * keys, keyed by the separator-normalised library path; InitLibrary must run for a path before
 * SetSortKey records anything for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// This class manages search result gridviews,
    /// it can create a property search result grid view with
    /// grid view setting data and search canditions.
    /// </summary>
    public class CDtSearchGridViewManager
    {
        /// <summary>
        /// Cabinet grid view manager.
        /// </summary>
        private CDtCabinetGridViewManager m_cabinetGridViewManager;

        /// <summary>
        /// The dictionary of column conifg format.
        /// </summary>
        private Dictionary<string, CDtColumnConfig> m_columnConfigFormatDictionary;

        /// <summary>
        /// The dictionary of folder list view sort key.
        /// </summary>
        private Dictionary<string, string> m_listViewSortKey;

        /// <summary>
        /// The dictionary of folder list view sort direction.
        /// </summary>
        private Dictionary<string, bool> m_listViewSortDirection;

        /// <summary>
        /// Initialize a new instance of CDtSearchGridViewManager class.
        /// </summary>
        public CDtSearchGridViewManager(
            CDtCabinetGridViewManager cabinetGridViewManager)
        {
            // The three dictionaries all use the path returned by
            // CDtBrowserPathUtility.ConcatSeparator as their key.
            m_cabinetGridViewManager = cabinetGridViewManager;
            m_columnConfigFormatDictionary =
               new Dictionary<string, CDtColumnConfig>();
            m_listViewSortKey = new Dictionary<string, string>();
            m_listViewSortDirection = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Get grid view information.
        /// </summary>
        /// <param name="parentItem">Parent item which is searched</param>
        /// <param name="i_logicViewModel">Logic view model</param>
        /// <param name="i_condition">Search Condition Data</param>
        /// <returns>Grid view information</returns>
        public CDtColumnConfig GetGridView(CDtTreeItemViewModel parentItem,
            CDtLogicViewModel i_logicViewModel,
            CDtSearchConditionData i_condition)
        {
            // Null arguments are passed to ValidateArgument, whose return value replaces them.
            // i_condition may be null; getColumnDisprayDic reads it only when it is present.
            if (parentItem == null)
            {
                parentItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(
                     parentItem,
                     "parentItem");
            }
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel,
                    "i_logicViewModel");
            }

            // Without a logical root there is nothing to base the layout on, so null is returned,
            // as it is when the cabinet manager has no view.
            if (parentItem.LogicalRootNode == null)
            {
                return null;
            }

            // The cabinet manager is asked again on the next statement for the view that is
            // cloned. The column list is then rewritten on the clone, not on the view the manager
            // returned.
            if (m_cabinetGridViewManager.GetGridView(parentItem, i_logicViewModel)
                == null)
            {
                return null;
            }

            // クローン作成
            CDtColumnConfig gridView =
                m_cabinetGridViewManager.GetGridView(parentItem, i_logicViewModel).Clone()
                   as CDtColumnConfig;

            // クローンしたオブジェクトに対してソートを行う
            gridView.SortKey = null;  // まずはいったんクリアしてソートをかけないようにする
            // Category roots get the fixed column set; other roots start from the cloned view's
            // own columns.
            bool isTherefore = parentItem.LogicalRootNode.ViewItem is CDtCategory;
            Dictionary<string, bool> columnDisprayDic = getColumnDisprayDic(
                i_logicViewModel, i_condition, isTherefore, gridView);

            IList<CDtColumnInfo> columnInfoList = new List<CDtColumnInfo>();
            if (isTherefore)
            {
                // Category branch: keeps only columns that the fixed set names and that exist in
                // the clone, in the set's order, each given the set's visibility.
                foreach (KeyValuePair<string, bool> columnDispray in columnDisprayDic)
                {
                    // column情報一つだけを取得したかったのでSingleメソッド使ってます
                    CDtColumnInfo columnInfo = gridView.AllColumns.SingleOrDefault(
                        x => x.ID == columnDispray.Key);
                    if (columnInfo != null)
                    {
                        if (columnInfo.IsVisible != columnDispray.Value)
                        {
                            columnInfo.IsVisible = columnDispray.Value;
                        }
                        columnInfoList.Add(columnInfo);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, bool> columnDispray in columnDisprayDic)
                {
                    // User display settings may hold IDs absent from this config; those are skipped.
                    CDtColumnInfo columnInfo = gridView.AllColumns.SingleOrDefault(
                        x => x.ID == columnDispray.Key);
                    if (columnInfo == null)
                    {
                        continue;
                    }
                    columnInfoList.Add(columnInfo);
                    // HasMemo is matched ignoring case and gets the label cell style before its
                    // visibility is applied below.
                    if ("Selnevel.elroVo.HasMemo".Equals(columnDispray.Key,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        ///If the column is hasttemo it's set memo icon.
                        setControlMemoCell(columnInfo, "Left");
                    }
                    else if (!columnInfo.IsVisible &&
                        "Selnevel.elroVo.Location".Equals(columnDispray.Key,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        /// Combined column "Location" is always visible.
                        if (columnInfo.Width == 0)
                        {
                            // A hidden Location column keeps a non-zero stored width; only a zero
                            // width is replaced by 100.
                            columnInfo.Width = 100;
                        }
                        columnInfo.IsVisible = true;
                        // The continue skips the map's visibility, so Location stays shown even
                        // when the user setting says hidden. Example: Location hidden with width 0
                        // becomes visible at width 100.
                        continue;
                    }

                    // Every other kept column takes its visibility from the merged map.
                    if (columnInfo.IsVisible != columnDispray.Value)
                    {
                        columnInfo.IsVisible = columnDispray.Value;
                    }
                }
            }
            // リストコントロールプロパティの更新
            if (columnInfoList.Count != 0)
            {
                // The clone's list is replaced only when at least one column matched. The new list
                // holds just the matched columns in map order, so columns missing from the map,
                // such as the unread and auto-execution status columns, disappear. With no match,
                // the clone keeps its original columns.
                gridView.AllColumns.Clear();
                foreach (CDtColumnInfo columnInfo in columnInfoList)
                {
                    gridView.AllColumns.Add(columnInfo);
                }
            }

            return gridView;
        }

        /// <summary>
        /// Set sort key.
        /// </summary>
        /// <param name="i_cabinetUniqueData">Cabinet unique data</param>
        public void SetSortKey(CDtCabinetUniqueData i_cabinetUniqueData)
        {
            // A null unique data leaves the key as the empty string, so only a config registered
            // under that key is used.
            string libraryPath = string.Empty;
            if (i_cabinetUniqueData != null)
            {
                libraryPath =
                    CDtBrowserPathUtility.ConcatSeparator(
                        i_cabinetUniqueData.LibraryRootPath);
            }

            // Nothing is recorded unless InitLibrary has stored a config for this normalised path.
            if (m_columnConfigFormatDictionary.ContainsKey(libraryPath))
            {
                CDtColumnConfig columnConfig;
                m_columnConfigFormatDictionary.TryGetValue(
                    libraryPath,
                    out columnConfig);
                if (columnConfig != null)
                {
                    // Only the first column flagged IsCurrentSort counts. Its ID becomes the
                    // config's SortKey and the stored sort key, and its IsAscSort becomes the
                    // stored direction. With no flagged column, nothing changes.
                    foreach (CDtColumnInfo columnProperty in columnConfig.AllColumns)
                    {
                        if (columnProperty.IsCurrentSort)
                        {
                            columnConfig.SortKey = columnProperty.ID;
                            m_columnConfigFormatDictionary[libraryPath] = columnConfig;
                            if (m_listViewSortKey.ContainsKey(libraryPath))
                            {
                                m_listViewSortKey[libraryPath] = columnProperty.ID;
                            }
                            else
                            {
                                m_listViewSortKey.Add(libraryPath, columnProperty.ID);
                            }
                            if (m_listViewSortKey.ContainsKey(libraryPath))
                            {
                                // The indexer adds or overwrites the direction entry for the path,
                                // and the method stops at this first flagged column.
                                m_listViewSortDirection[libraryPath] = columnProperty.IsAscSort;
                                return;
                            }
                            m_listViewSortDirection.Add(libraryPath, columnProperty.IsAscSort);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get sort key.
        /// </summary>
        /// <param name="i_libraryAddress">Library address</param>
        /// <returns>Sort key</returns>
        public string GetSortKey(string i_libraryAddress)
        {
            // The address is normalised with ConcatSeparator, the same call InitLibrary and
            // SetSortKey use for their keys, so the lookups match.
            string cabinetPath =
                CDtBrowserPathUtility.ConcatSeparator(i_libraryAddress);
            if (m_listViewSortKey.ContainsKey(cabinetPath))
            {
                return m_listViewSortKey[cabinetPath];
            }

            // Default when no sort has been recorded for the path, including right after
            // InitLibrary cleared it.
            return "Selnevel.elroVo.FileLeafName";
        }

        /// <summary>
        /// Initialize library.
        /// </summary>
        /// <param name="i_libraryAddress">Library address</param>
        /// <param name="i_listViewFormat">Listview format</param>
        public void InitLibrary(string i_libraryAddress, CDtColumnConfig i_listViewFormat)
        {
            string cabinetPath =
                CDtBrowserPathUtility.ConcatSeparator(i_libraryAddress);
            // Clearing the stored key and direction makes GetSortKey fall back to the default
            // until SetSortKey runs again for this path.
            if (m_listViewSortKey.ContainsKey(cabinetPath))
            {
                m_listViewSortKey.Remove(cabinetPath);
            }
            if (m_listViewSortDirection.ContainsKey(cabinetPath))
            {
                m_listViewSortDirection.Remove(cabinetPath);
            }

            // The new format replaces any earlier one stored for the same path.
            if (m_columnConfigFormatDictionary.ContainsKey(cabinetPath))
            {
                m_columnConfigFormatDictionary[cabinetPath] = i_listViewFormat;
            }
            else
            {
                m_columnConfigFormatDictionary.Add(cabinetPath, i_listViewFormat);
            }
        }

        /// <summary>
        /// Add control's InsiteMenu memo column.
        /// </summary>
        /// <param name="io_columnInfo">the column information</param>
        /// <param name="i_textAlignment">text Alignment</param>
        protected static void setControlMemoCell(
            CDtColumnInfo io_columnInfo,
            string i_textAlignment)
        {
            // Null arguments go through ValidateArgument. Only the column type is changed; width
            // and visibility are left to the caller.
            if (io_columnInfo == null)
            {
                io_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(
                    io_columnInfo,
                    "io_columnInfo");
            }
            if (i_textAlignment == null)
            {
                i_textAlignment = CDtBrowserUtility.ValidateArgument<string>(
                    i_textAlignment,
                    "i_textAlignment");
            }

            ///The type of memo icon is label.
            io_columnInfo.ColumnType = DtColumnStyle.let_Label;
        }

        /// <summary>
        /// Returns a map from column ID to visibility. GetGridView uses its enumeration order as
        /// the column order.
        /// </summary>
        private static Dictionary<string, bool> getColumnDisprayDic(
            CDtLogicViewModel i_logicViewModel, CDtSearchConditionData i_condition,
            bool i_isTherefore, CDtColumnConfig io_columnConfig)
        {
            // Stays null if an exception occurs before a map is created. Every exception in the
            // block is caught below.
            Dictionary<string, bool> columnDisprayDic = null;
            try
            {
                // カラムリストの表示・非表示設定
                if (i_isTherefore)
                {
                    // Category roots use the fixed six-column set regardless of the config.
                    columnDisprayDic = getThereforePropertyDictionary();
                }
                else
                {
                    columnDisprayDic = new Dictionary<string, bool>();
                    foreach (CDtColumnInfo columnInfo in io_columnConfig.AllColumns)
                    {
                        // Add throws on a duplicate column ID. The catch below then returns the
                        // map built up to that point.
                        columnDisprayDic.Add(
                            columnInfo.ID, columnInfo.IsVisible);
                    }

                    // The unread and auto-execution status columns are taken out for non-category
                    // roots, so GetGridView drops them from the search grid.
                    if (columnDisprayDic.ContainsKey("Selnevel.elroVo.UnreadStatus"))
                    {
                        columnDisprayDic.Remove("Selnevel.elroVo.UnreadStatus");
                    }

                    if (columnDisprayDic.ContainsKey(
                        "Selnevel.elroVo.AutoExecutionStatus"))
                    {
                        columnDisprayDic.Remove(
                            "Selnevel.elroVo.AutoExecutionStatus");
                    }
                }

                // User choices held by the shared static Listener override the defaults, and may
                // add IDs the config does not have.
                foreach(KeyValuePair<string, bool> eachColumn in 
                    CDtLogicViewModel.Listener.ColumnDisplaySetByUserDic)
                {
                    columnDisprayDic[eachColumn.Key] = eachColumn.Value;
                }
                
                /// Corresponded in the case of a file which wasn't open and searched by 
                /// the detail manner.
                if (i_logicViewModel.GetTargetAgent(DtBrowserType.Search) != null &&
                    i_condition != null && i_condition.DetailSearchValid)
                {
                    // Ensures the memo handling runs at most once, however many memo-related rows
                    // the search has.
                    bool hasMemoIsChanged = false;
                    // SearchValue and SearchItemProperty are read at the same index. Any row with
                    // a non-empty value forces its property's column visible when the map has it.
                    IList<string> searchValue = i_condition.SearchValue;
                    for (int i = 0; i < searchValue.Count; i++)
                    {
                        if (!String.IsNullOrEmpty(searchValue[i]))
                        {
                            string item = i_condition.SearchItemProperty[i].Item;
                            if (columnDisprayDic.ContainsKey(item)
                                && !columnDisprayDic[item])
                            {
                                columnDisprayDic[item] = true;
                            }

                            if (!hasMemoIsChanged)
                            {
                                if ("Selnevel.elroVo.HasMemo".Equals(item,
                                    StringComparison.OrdinalIgnoreCase) ||
                                     "Selnevel.elroVo.Memo".Equals(item,
                                    StringComparison.OrdinalIgnoreCase) ||
                                    "Selnevel.elroVo.MemoColor".Equals(item,
                                    StringComparison.OrdinalIgnoreCase))
                                {
                                    // Searching on HasMemo, Memo or MemoColor shows the HasMemo
                                    // column if it was hidden and sets its config width to 50. A
                                    // HasMemo column that is already visible keeps its width.
                                    hasMemoIsChanged = true;
                                    if (columnDisprayDic.ContainsKey(
                                        "Selnevel.elroVo.HasMemo") &&
                                        !columnDisprayDic["Selnevel.elroVo.HasMemo"])
                                    {
                                        columnDisprayDic["Selnevel.elroVo.HasMemo"] = true;

                                        CDtColumnInfo columnInfo =
                                            io_columnConfig.AllColumns.SingleOrDefault(
                                            x => x.ID == "Selnevel.elroVo.HasMemo");
                                        if (columnInfo != null)
                                        {
                                            columnInfo.Width = 50;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // ドラッグで列を移動されていなければ表示を切り替え
                if (CDtLogicViewModel.Listener.ColumnOrderList.Count != 0
                    &&
                    CDtLogicViewModel.Listener.ColumnOrderList.Count ==
                    columnDisprayDic.Count
                    &&
                    CDtLogicViewModel.Listener.InitColumnOrderList.Count ==
                    columnDisprayDic.Count)
                {
                    // Reordering needs both Listener order lists to be non-empty and the same size
                    // as the map. Every map ID must appear in both lists, or an ArgumentException
                    // is thrown; the catch logs it and the map is returned unordered.
                    bool isChangedColumnOrder = false;

                    int count = 0;
                    foreach (string columnId in columnDisprayDic.Keys)
                    {
                        if (
                            !CDtLogicViewModel.Listener.ColumnOrderList.Contains(
                                columnId) ||
                            !CDtLogicViewModel.Listener.InitColumnOrderList.Contains(
                                columnId)
                                )
                        {
                            // ありえない場合
                            throw new ArgumentException(
                                "ColumnOrderList is illegal");
                        }

                        if (!isChangedColumnOrder)
                        {
                            // The two lists are compared position by position, ignoring case, and
                            // one difference marks the order as changed. Example: initial A, B, C
                            // and current B, A, C differ at position 0.
                            if (
                                !CDtLogicViewModel.Listener.ColumnOrderList[count].
                                    Equals(
                                    CDtLogicViewModel.Listener.
                                        InitColumnOrderList[count],
                                    StringComparison.OrdinalIgnoreCase)
                                )
                            {
                                isChangedColumnOrder = true;
                            }
                        }
                        count++;
                    }

                    if (isChangedColumnOrder)
                    {
                        // The map is rebuilt in ColumnOrderList order with the same visibility
                        // values. When the order matches the initial one, the map keeps its
                        // existing order.
                        Dictionary<string, bool> newDictionary =
                            new Dictionary<string, bool>();
                        foreach (string columnId in
                            CDtLogicViewModel.Listener.ColumnOrderList)
                        {
                            newDictionary.Add(
                                columnId, columnDisprayDic[columnId]);
                        }

                        columnDisprayDic = newDictionary;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the caller gets the map in whatever state it
                // reached.
                CDtDefines.Logger.LogErrorException(ex);
            }

            return columnDisprayDic;
        }



        /// <summary>
        /// Fixed layout for category roots, in this order: the first three columns are shown and
        /// the last three hidden.
        /// </summary>
        private static Dictionary<string, bool> getThereforePropertyDictionary()
        {
            return
                new Dictionary<string, bool>()
                {
                    { "Selnevel.elroVo.CategoryDocumentIcon", true },
                    { "Selnevel.elroVo.Summary", true },
                    { "Selnevel.elroVo.FileSize", true },
                    { "Selnevel.elroVo.Modified", false },
                    { "Selnevel.elroVo.FileExtension", false },
                    { "Selnevel.elroVo.Id", false }
                };
        }
    }
}
