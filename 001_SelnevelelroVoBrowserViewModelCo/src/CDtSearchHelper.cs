/*
 * Keeps the search screen of one browser view model in step with what callers pass in. It swaps
 * the attribute list, keeps the search location history in order, and writes history values and
 * stored condition data into the per-row search property view models. It also manages the
 * registered conditions shown in the navigation list. Every instance method reads and writes
 * through m_browserViewModel.Status.SearchViewModel, so the reference set by the constructor must
 * still be present; only SearchContainer's static condition container is shared between instances.
 * SetConditionData runs Clear, SetLocation, SetLocationIndex and Initialize in that order, and
 * AddSearchLocation relies on AddLocation for the history order.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public class CDtSearchHelper : IDisposable
    {
        /// <summary>検索場所の最大数</summary>
        internal const int MAX_SEARCH_LOCATION_NUM = 11;

        /// <summary>ブラウザViewModel</summary>
        private IDtBrowserViewModel m_browserViewModel;
        /// <summary>
        /// 検索条件コンテナ
        /// </summary>
        private static CDtSearchConditionContainer s_searchContainer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザViewModel</param>
        internal CDtSearchHelper(IDtBrowserViewModel i_browserViewModel)
        {
            // Every instance method dereferences this reference, so it must be non-null for the
            // helper to be usable.
            m_browserViewModel = i_browserViewModel;
        }

        /// <summary>
        /// 検索条件コンテナ
        /// </summary>
        public static CDtSearchConditionContainer SearchContainer
        {
            get
            {
                // Created on the first read and returned unchanged afterwards; nothing in this
                // class resets it.
                if (null == s_searchContainer)
                {
                    s_searchContainer = CDtSearchConditionContainer.CreateInstance();
                }
                return s_searchContainer;
            }
        }

        /// <summary>
        /// プロパティ一覧に属性を設定する
        /// </summary>
        /// <param name="i_properties">プロパティ一覧</param>
        [CLSCompliant(false)]
        public void SetProperties(IList<CDtItemProperty> i_properties)
        {
            // Set when the incoming list differs from the current ItemProperties; its final value
            // is also written to the end log.
            bool isReplace = false;
            try
            {
                // Each public method brackets its body with start and end log records, and the
                // finally block writes the end record even when the body throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_properties.Count:{0}", (null != i_properties ? i_properties.Count : 0));

                // The lists count as equal only when their counts match and each position holds
                // the same Item text. For example, current [A, B] with input [A, B] keeps
                // everything, while input [A, C] or [B, A] forces a replacement.
                if (null != i_properties && i_properties.Count == m_browserViewModel.Status.SearchViewModel.ItemProperties.Count)
                {
                    for (int i = 0; i < i_properties.Count; i++)
                    {
                        // Item is a string, so != compares the text, not the objects.
                        if (i_properties[i].Item != m_browserViewModel.Status.SearchViewModel.ItemProperties[i].Item)
                        {
                            isReplace = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A null list or a count mismatch always replaces; with null input the list
                    // ends up empty.
                    isReplace = true;
                }

                if (isReplace)
                {
                    // コレクションを作り直すとバインドが解除されてしまうので、Clearして
                    // 新しい要素を追加するようにする。

                    // 入替対象の検索条件の属性をクリアする
                    m_browserViewModel.Status.SearchViewModel.ItemProperties.Clear();

                    // 新しい検索条件の属性を一覧に設定する
                    if (null != i_properties)
                    {
                        foreach (CDtItemProperty item in i_properties)
                        {
                            m_browserViewModel.Status.SearchViewModel.ItemProperties.Add(item);
                        }
                    }

                    // ViewModelを再初期化する
                    m_browserViewModel.Status.SearchViewModel.Initialize( m_browserViewModel.Type );

                    // 検索項目に最初に表示された属性を決定しておく
                    if (m_browserViewModel.Status.SearchViewModel.ItemProperties.Count > 0)
                    {
                        // Runs after Initialize has been given the new list, and is skipped when
                        // that list is empty, as it is for null input.
                        foreach (var viewModel in m_browserViewModel.Status.SearchViewModel.SearchPropertyViewModels.Values)
                        {
                            viewModel.SetForceSelectedItemProperty(m_browserViewModel.Status.SearchViewModel.ItemProperties[0]);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "isReplace={0}", isReplace);
            }
        }

        /// <summary>
        /// 検索項目に設定された属性一覧を返す
        /// </summary>
        /// <returns>検索項目に設定された属性一覧</returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> GetProperties()
        {
            // Returns one entry per search row in the enumeration order of
            // SearchPropertyViewModels.Values, each being that row's selected attribute; with no
            // rows the result is an empty list, not null.
            IList<CDtItemProperty> properties = new List<CDtItemProperty>();
            if (0 < m_browserViewModel.Status.SearchViewModel.SearchPropertyViewModels.Count)
            {
                foreach (var viewModel in m_browserViewModel.Status.SearchViewModel.SearchPropertyViewModels.Values)
                {
                    properties.Add(viewModel.SelectedItemProperty);
                }
            }
            return (properties);
        }

        #region 検索場所の操作
        /// <summary>
        /// 検索場所を設定する
        /// </summary>
        /// <param name="i_location">選択場所</param>
        public void AddLocation(string i_location)
        {
            // A count of 1 means only the current folder entry exists, so the location is
            // appended. When the list is empty, nothing is added at all.
            if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count == 1)
            {
                // 履歴が０件の場合(先頭の現在フォルダのみの場合)
                m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Add(i_location);
            }
            else if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count > 1)
            {
                // 履歴が存在する場合
                int addToIndex = -1;
                // Compares with case-insensitive ordinal rules, and addToIndex keeps the first
                // match or stays at -1.
                for (
                    int i = 0;
                    i < m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count;
                    i++)
                {
                    // 履歴に検索場所が存在するか調べる
                    if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories[i].Equals(
                        i_location, StringComparison.OrdinalIgnoreCase))
                    {
                        addToIndex = i;
                        break;
                    }
                }
                // A match at index 1 is already at the top and stays there. A match further down
                // moves to index 1, so [cur, X, Y, Z] with "z" becomes [cur, Z, X, Y]. A match at
                // index 0, the current folder entry, counts as not found, so the location is
                // inserted at index 1.
                if (addToIndex > 0)
                {
                    // 現在フォルダ以外に登録されていた場合は上位の場所(現在フォルダの下)に移動する
                    if (addToIndex > 1)
                    {
                        m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Move(addToIndex, 1);
                    }
                }
                else
                {
                    // 履歴に存在しない場合は先頭位置(現在フォルダの下)に登録する
                    m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Insert(1, i_location);

                    // 規定の件数(10件)を超えた場合最後のリストデータを削除する
                    if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count > MAX_SEARCH_LOCATION_NUM)
                    {
                        // Each call inserts at most one entry, so removing the single entry at
                        // index 11 brings the count back to 11.
                        m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.RemoveAt(MAX_SEARCH_LOCATION_NUM);
                    }
                }
            }
        }

        /// <summary>
        /// 検索場所を設定する
        /// </summary>
        /// <param name="i_locationType">検索場所の種別</param>
        /// <param name="i_location">検索場所</param>
        /// <param name="i_canSearch">選択場所以下検索可能フラグ</param>
        public void SetLocation(DtSearchLocationType i_locationType, string i_location, bool i_canSearch)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_locationType:{0} i_location:{1} i_canSearch:{2}", i_locationType, i_location, i_canSearch);

                // The select-folder branch uses the same move-or-insert history rule as
                // AddLocation and then makes the top past entry the search location. Location
                // types other than the three handled here change nothing.
                if (DtSearchLocationType.SelectFolder == i_locationType)
                {
                    // 選択フォルダ
                    // 選択場所を最上位に変更する
                    m_browserViewModel.Status.SearchViewModel.SearchLocationType = DtSearchLocationType.SelectFolder;
                    if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count == 1)
                    {
                        // 履歴が０件の場合
                        m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Add(i_location);
                    }
                    else if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count > 1)
                    {
                        // 履歴の場所に設定されていなかったら先頭に登録する
                        int addToIndex = -1;
                        for (int i = 0; i < m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count; i++)
                        {
                            if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories[i].Equals(i_location, StringComparison.OrdinalIgnoreCase))
                            {
                                addToIndex = i;
                                break;
                            }
                        }
                        if (addToIndex > 0)
                        {
                            // 現在フォルダ以外に登録されていた場合は上位の場所(現在フォルダの下)に移動する
                            if (addToIndex > 1)
                            {
                                m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Move(addToIndex, 1);
                            }
                        }
                        else
                        {
                            // 現在フォルダ以外に登録されていなかった場合先頭位置(現在フォルダの下)に登録する
                            m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Insert(1, i_location);

                            // 規定の件数(10件)を超えた場合最後のリストデータを削除する
                            if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count > MAX_SEARCH_LOCATION_NUM)
                            {
                                m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.RemoveAt(MAX_SEARCH_LOCATION_NUM);
                            }
                        }
                    }

                    // Skipped when only the current folder entry exists or the list is empty,
                    // which leaves SearchLocation as it was.
                    if (m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories.Count > 1)
                    {
                        // 履歴の１件目(現在フォルダの下(２件目))を検索場所に設定する
                        m_browserViewModel.Status.SearchViewModel.SearchLocation =
                            m_browserViewModel.Status.SearchViewModel.HistoryViewModel.SearchLocationHistories[1];
                    }
                }
                else if (i_locationType == DtSearchLocationType.CurrentFolder)
                {
                    // 現在フォルダ
                    m_browserViewModel.Status.SearchViewModel.CanSearchCurrentLocation = i_canSearch;
                    // CurrentLocation and CanSearchCurrentLocation are updated whatever location
                    // type is active.
                    m_browserViewModel.Status.SearchViewModel.CurrentLocation = i_location;

                    // 検索場所の種別が現在フォルダの場合のみ、検索場所を現在フォルダにする。
                    if (DtSearchLocationType.CurrentFolder == m_browserViewModel.Status.SearchViewModel.SearchLocationType)
                    {
                        m_browserViewModel.Status.SearchViewModel.SearchLocation = i_location;
                    }
                }
                else if (i_locationType == DtSearchLocationType.Detail)
                {
                    // 検索場所の詳細
                    m_browserViewModel.Status.SearchViewModel.SearchLocationType = DtSearchLocationType.Detail;
                    // Detail also switches the active type, so a later current-folder call no
                    // longer changes SearchLocation.
                    m_browserViewModel.Status.SearchViewModel.SearchLocation = i_location;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 検索場所のインデックスを設定する
        /// </summary>
        /// <param name="i_index">検索場所のインデックス</param>
        public void SetLocationIndex(int i_index)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_index:{0}", i_index);

                // For the current folder, i_index is ignored and the index is pinned to 0. For the
                // select folder, only positive values are taken, so the -1 that SetConditionData
                // passes, or 0, leaves the index unchanged. Other location types are not touched.
                if (m_browserViewModel.Status.SearchViewModel.SearchLocationType == DtSearchLocationType.CurrentFolder)
                    // 現在フォルダのみを更新
                {
                    if (m_browserViewModel.Status.SearchViewModel.SearchLocationIndex != 0)
                    {
                        m_browserViewModel.Status.SearchViewModel.SearchLocationIndex = 0;
                    }
                }
                else if (m_browserViewModel.Status.SearchViewModel.SearchLocationType == DtSearchLocationType.SelectFolder)
                {	// 選択フォルダのみを更新
                    if ((m_browserViewModel.Status.SearchViewModel.SearchLocationIndex != i_index) && (i_index > 0))
                    {
                        m_browserViewModel.Status.SearchViewModel.SearchLocationIndex = i_index;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 検索場所を履歴に追加する
        /// </summary>
        /// <param name="i_location">検索場所</param>
        /// <param name="i_cabinetLocation"></param>
        public void AddSearchLocation(string i_location, string i_cabinetLocation)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_location:{0} i_cabinetLocation:{1}", i_location, i_cabinetLocation);

                // AddLocation runs first so the history order is already updated when the history
                // view model records the location with its cabinet location.
                AddLocation(i_location);
                m_browserViewModel.Status.SearchViewModel.HistoryViewModel.AddSearchCondition(i_location, i_cabinetLocation);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 検索場所を取得する
        /// </summary>
        /// <returns>検索場所</returns>
        public string GetSearchLocation()
        {
            return (m_browserViewModel.Status.SearchViewModel.GetLocation());
        }
        #endregion

        #region 検索条件のクリア
        /// <summary>
        /// 検索場所以外の検索条件をクリアする
        /// </summary>
        /// <param name="i_isLocationClear">検索場所もクリアする場合True</param>
        public void Clear(bool i_isLocationClear)
        {
            CIwLogger logger = CDtDefines.Logger;
            try
            {
                logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_isLocationClear:{0}", i_isLocationClear);

                // When the select folder is active it is switched to Detail first, so SetLocation
                // takes the Detail branch and empties SearchLocation. With the current folder
                // active, that branch empties CurrentLocation and SearchLocation and sets
                // CanSearchCurrentLocation to false.
                if (i_isLocationClear == true)
                {
                    if (m_browserViewModel.Status.SearchViewModel.SearchLocationType == DtSearchLocationType.SelectFolder) // 選択フォルダを選択中の場合は検索場所の詳細に変更する
                    {
                        m_browserViewModel.Status.SearchViewModel.SearchLocationType = DtSearchLocationType.Detail;
                    }
                    SetLocation(m_browserViewModel.Status.SearchViewModel.SearchLocationType, string.Empty, false);
                }
                // The easy search word is cleared whether or not the location is cleared.
                m_browserViewModel.Status.SearchViewModel.EasySearchWord = string.Empty;	// かんたん検索をクリア

                m_browserViewModel.Status.SearchViewModel.ClearWithoutLocation();

                // 結果エリアで検索した場合、検索画面のかんたん検索のindexも初期化しておく。
                IDtBrowserViewModel search = m_browserViewModel.GetBrowserViewModel(DtBrowserType.Search);
                // When no search-type browser view model exists, the easy search index is left
                // alone.
                if (null != search)
                {
                    search.Status.SearchViewModel.InitializeEasySearchIndex();
                }
            }
            finally
            {
                logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 検索項目の検索条件を設定
        /// <summary>
        /// 検索項目の検索条件を設定
        /// </summary>
        /// <param name="i_historyProperties"></param>
        public void SetSearchHistory(IList<CDtSearchHistoryProperty> i_historyProperties)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_historyProperties.Count:{0}", null != i_historyProperties ? i_historyProperties.Count : 0);
                // HistoryProperties is cleared and refilled in place rather than replaced, so a
                // null list leaves it empty.
                m_browserViewModel.Status.SearchViewModel.HistoryProperties.Clear();
                if (null != i_historyProperties)
                {
                    foreach (CDtSearchHistoryProperty item in i_historyProperties)
                    {
                        m_browserViewModel.Status.SearchViewModel.HistoryProperties.Add(item);
                    }
                }
                #region 検索項目を特定するために追加
                // Each row is checked against the first history entry whose PropertyID equals the
                // text of the row's selected attribute.
                foreach (CDtSearchPropertyViewModel viewModel in m_browserViewModel.Status.SearchViewModel.SearchPropertyViewModels.Values)
                {
                    bool isDifference = false;
                    // A null or empty history marks every row as different, so every non-choice
                    // row has its values cleared.
                    if (null == i_historyProperties || 0 == i_historyProperties.Count)
                    {
                        isDifference = true;
                    }
                    if (null != i_historyProperties)
                    {
                        foreach (CDtSearchHistoryProperty property in i_historyProperties)
                        {
                            if ((null != viewModel.SelectedItemProperty) && viewModel.SelectedItemProperty.Item.Equals(property.PropertyID))
                            {
                                // 値の数が異なる場合（検索条件の値が変わったときに使用する）
                                if (property.SearchValue.Count != viewModel.SearchValues.Count)
                                {
                                    isDifference = true;
                                    break;
                                }
                                // 今までの値と異なる場合
                                for (int i = 0; i < property.SearchValue.Count; i++)
                                {
                                    // Values are compared by position. Row values [x] against
                                    // history [x, y] differ by count, and [x, y] against [x, z]
                                    // differ at index 1.
                                    if (property.SearchValue[i] != viewModel.SearchValues[i])
                                    {
                                        isDifference = true;
                                        break;
                                    }
                                }
                                // Stops at the first matching entry whether or not a difference
                                // was found; a row with no matching entry keeps its values.
                                break;
                            }
                        }
                    }
                    if (isDifference)
                    {
                        // The row's SearchValue is saved here and written back below, so it ends
                        // the same as before SearchValues was rebuilt.
                        object temp = viewModel.SearchValue;
                        // Choice attributes keep their existing SearchValues, and the history
                        // values below are appended to them.
                        if (!CDtBrowserCheckUtility.IsChoiceProperty(viewModel.SelectedItemProperty))
                        {
                            viewModel.SearchValues.Clear();
                        }
                        #endregion
                        // With no matching entry, as for an empty history, a non-choice row ends
                        // with an empty value list.
                        if (null != i_historyProperties)
                        {
                            foreach (CDtSearchHistoryProperty property in i_historyProperties)
                            {
                                if ((null != viewModel.SelectedItemProperty) && viewModel.SelectedItemProperty.Item.Equals(property.PropertyID))
                                {
                                    foreach (string value in property.SearchValue)
                                    {
                                        viewModel.SearchValues.Add(value);
                                    }
                                    break;
                                }
                            }
                        }
                        viewModel.SearchValue = temp;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 検索条件のデータから検索画面を設定
        /// <summary>
        /// 検索条件のデータから検索画面を設定
        /// </summary>
        /// <param name="i_conditionData"></param>
        /// <returns></returns>
        public bool SetConditionData(CDtSearchConditionData i_conditionData)
        {
            // Stays true unless the attribute name stored for some row is absent from
            // ItemProperties; the final value is the return value.
            bool allPropertyAreValid = true;

            CIwLogger logger = CDtDefines.Logger;
            try
            {
                logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Clear(false) keeps the location so that SetLocation below can overwrite it with
                // the stored one.
                this.Clear(false);	// 場所以外を初期化する

                CDtSearchViewModel viewModel = m_browserViewModel.Status.SearchViewModel;
                // For null data only the clear and the final Initialize run, and the method
                // returns true.
                if (null != i_conditionData)
                {
                    viewModel.ConditionData = i_conditionData;
                    // The stored location is applied under whichever location type is active, with
                    // searching below it allowed. SetLocationIndex(-1) then pins the index to 0
                    // for the current folder and leaves it unchanged for the select folder.
                    this.SetLocation(viewModel.SearchLocationType, i_conditionData.Location, true);
                    this.SetLocationIndex(-1);

                    viewModel.IsUnusedIndexSearch = i_conditionData.IsUnusedIndexSearch;
                    viewModel.IsUnusedDataBaseSearch = i_conditionData.IsUnusedDataBaseSearch;
                    viewModel.IsCategoryContentsSearch = i_conditionData.IsCategoryContentsSearch;
                    viewModel.IsCategoryIndexSearch = i_conditionData.IsCategoryIndexSearch;
                    viewModel.IsCategorySynonymDictionarySearch = i_conditionData.IsCategorySynonymDictionarySearch;

                    viewModel.IsEasyMode = i_conditionData.EasySearchValid;
                    // In easy mode only the word list is taken; the detail fields of the data are
                    // not read.
                    if (viewModel.IsEasyMode)
                    {
                        // かんたん検索データが有効の場合の設定
                        viewModel.EasySearchWord = i_conditionData.EasySearchWordList;
                    }
                    else
                    {
                        // かんたん検索データが有効でない場合
                        viewModel.AndOperatorType = (i_conditionData.DetailSearchAndOperator) ? DtSearchAndOperatorType.AND : DtSearchAndOperatorType.OR;

                        // The row loop below reads SearchValue, SearchItemName, SearchOperator,
                        // ValueType and SearchProperty of the data by row index, so each must have
                        // at least as many entries as SearchPropertyViewModels.
                        viewModel.SearchItemType = CDtSearchUtility.ConvertSearchItemType(i_conditionData.SearchItemType);

                        // 属性入力エリア表示の設定
                        for (int i = 0; i < viewModel.SearchPropertyViewModels.Count; i++)
                        {
                            // 入力値ありの場合、先頭の属性ではない場合、先頭以外の演算子の場合は表示する
                            if (!String.IsNullOrEmpty(i_conditionData.SearchValue[i]) ||
                                ((0 < viewModel.ItemProperties.Count) &&
                                (!String.IsNullOrEmpty(viewModel.ItemProperties[0].Item)) &&
                                (!viewModel.ItemProperties[0].Item.Equals(i_conditionData.SearchItemName[i])) ||
                                ((0 < viewModel.SearchPropertyViewModels[i].Operators.Count) &&
                                (i_conditionData.SearchOperator[i] != viewModel.SearchPropertyViewModels[i].Operators[0].SearchOperator))))
                            {
                                // A row is shown if it has a value, names an attribute other than
                                // the first item property, or uses an operator other than the
                                // row's first. Rows are only ever switched on here, never off.
                                viewModel.SearchPropertyViewModels[i].IsVisible = true;
                            }
                            // Looks up the stored attribute name in the current ItemProperties;
                            // the first equal Item wins, and null means the name is not in the
                            // list.
                            IList<CDtItemProperty> changeProperties = viewModel.ItemProperties;
                            CDtItemProperty viewModelItem =
                                (from x in changeProperties
                                 where (x.Item == i_conditionData.SearchItemName[i])
                                 select x).FirstOrDefault();
                            // If the row shows a different attribute, the stored value and
                            // operator go to ReservedValue and ReservedOperator instead of being
                            // applied now. If it shows the same attribute, only the operator is
                            // chosen, and it is null when none of the row's operators matches.
                            // Either way the row then selects the found attribute.
                            if (null != viewModelItem)
                            {
                                // 入替属性かどうかの判定
                                if (viewModel.SearchPropertyViewModels[i].SelectedItemProperty.Item !=
                                    viewModelItem.Item)
                                {
                                    // 入替属性の場合
                                    viewModel.SearchPropertyViewModels[i].ReservedValue = i_conditionData.SearchValue[i];
                                    viewModel.SearchPropertyViewModels[i].ReservedOperator =
                                        i_conditionData.SearchOperator[i];
                                }
                                else
                                {
                                    // 同じ属性の場合(演算子のみ更新)
                                    var op =
                                        (from x in viewModel.SearchPropertyViewModels[i].Operators
                                         where x.SearchOperator.Equals(i_conditionData.SearchOperator[i])
                                         select x).FirstOrDefault();
                                    viewModel.SearchPropertyViewModels[i].SelectedOperator = op;
                                }
                                viewModel.SearchPropertyViewModels[i].SelectedItemProperty = viewModelItem;
                            }
                            // Only rows whose selected attribute index is 0 get the stored value
                            // written here.
                            if (viewModel.SearchPropertyViewModels[i].SelectedItemPropertyIndex == 0)
                            {
                                if ((i_conditionData.ValueType[i] == DtSearchValueType.DatetimeType) &&
                                    (false == CDtBrowserCheckUtility.CanEditDateTimeStr(i_conditionData.SearchValue[i])))
                                {
                                    // 本来はここには来ないが加えたエラー処理
                                    CDtDefines.Logger.LogError("DateTime not Format.");

                                    // 不正な日付書式のため、属性のインデックスのみ設定する
                                    viewModel.SearchPropertyViewModels[i].SelectedItemPropertyIndex = i_conditionData.SearchProperty[i];
                                    // continue also skips the validity check below for this row.
                                    continue;
                                }
                                else
                                {
                                    viewModel.SearchPropertyViewModels[i].SearchValue = i_conditionData.SearchValue[i];
                                }
                            }
                            // 検索条件の属性が属性一覧にない場合
                            if (null == viewModelItem)
                            {
                                allPropertyAreValid = false;
                            }
                        }
                        // 表示されている属性入力エリアより前の非表示の属性入力エリアを表示する
                        bool isHolding = false;
                        // Walks from the last row upward, and once a visible row is seen every
                        // hidden row above it is shown. For example, visibility [F, F, T, F]
                        // becomes [T, T, T, F], so no hidden row comes before a shown one.
                        for (int i = viewModel.SearchPropertyViewModels.Count - 1; i >= 0; i--)
                        {
                            if ((true == isHolding) && (false == viewModel.SearchPropertyViewModels[i].IsVisible))
                            {
                                viewModel.SearchPropertyViewModels[i].IsVisible = true;
                            }
                            else if (true == viewModel.SearchPropertyViewModels[i].IsVisible)
                            {
                                isHolding = true;
                            }
                        }
                    }
                }

                // Runs for null data too, after every field above has been set.
                viewModel.Initialize(m_browserViewModel.Type);
            }
            finally
            {
                logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", allPropertyAreValid);
            }

            return allPropertyAreValid;
        }
        #endregion

        #region 条件登録エリアの検索条件を更新
        /// <summary>
        /// 条件登録エリアの検索条件を更新
        /// </summary>
        public void UpdateSearchCondition()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (null != m_browserViewModel.Status)
                {
                    // The list is filled only while empty, so repeated calls do not add the stored
                    // conditions twice; with no Status nothing is loaded.
                    if ( m_browserViewModel.Status.NavigationListItems.Count == 0)
                    {
                        foreach (CDtSearchConditionData conditionData in SearchContainer.GetSearchConditionList())
                        {
                            m_browserViewModel.Status.NavigationListItems.Add(conditionData);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 条件登録エリアに検索条件を追加
        /// <summary>
        /// 条件登録エリアに検索条件を追加
        /// </summary>
        /// <param name="i_addConditionData"></param>
        public void AddSearchCondition(CDtSearchConditionData i_addConditionData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_addConditionData.Name:{0}", (null != i_addConditionData ? i_addConditionData.FileLeafName : "i_addConditionData is null"));
                // Trims from the end until there is room for one more entry, so after the insert
                // the newest is at index 0 and the count is at most
                // SEARCH_CONDITION_LIST_MAX_SIZE. With a limit of 3 and [A, B, C], adding D gives
                // [D, A, B].
                while (CDtSearchConditionContainer.SEARCH_CONDITION_LIST_MAX_SIZE <= m_browserViewModel.Status.NavigationListItems.Count)
                {
                    // 最後のアイテムを削除する
                    IDtViewItemInfo conditionData = m_browserViewModel.Status.NavigationListItems[m_browserViewModel.Status.NavigationListItems.Count - 1];
                    m_browserViewModel.Status.NavigationListItems.Remove(conditionData);
                }
                m_browserViewModel.Status.NavigationListItems.Insert(0, i_addConditionData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 条件登録エリアから検索条件を削除
        /// <summary>
        /// 条件登録エリアから検索条件を削除
        /// </summary>
        /// <param name="i_removeConditionData"></param>
        public void RemoveSearchCondition(CDtSearchConditionData i_removeConditionData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "i_removeConditionData.Name:{0}", (null != i_removeConditionData ? i_removeConditionData.FileLeafName : "i_addConditionData is null"));

                // An item not in the list is ignored.
                if (m_browserViewModel.Status.NavigationListItems.Contains(i_removeConditionData))
                {
                    m_browserViewModel.Status.NavigationListItems.Remove(i_removeConditionData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region 検索条件、検索場所の削除
        /// <summary>
        /// 検索条件、検索場所の削除
        /// </summary>
        /// <param name="i_isIndexSearchVisible"></param>
        /// <param name="i_isDataBaseSearchVisible"></param>
        /// <param name="i_isCategorySearchVisible"></param>
        public void SetIndexSearchVisible(bool i_isIndexSearchVisible, bool i_isDataBaseSearchVisible, bool i_isCategorySearchVisible)
        {
            // Database search is offered only when its flag is set and index search is not: (true,
            // true, x) gives CanDataBaseSearch false, and (false, true, x) gives true.
            m_browserViewModel.Status.SearchViewModel.CanAttributeSearch = i_isIndexSearchVisible;
            m_browserViewModel.Status.SearchViewModel.CanCategorySearch = i_isCategorySearchVisible;
            if (i_isIndexSearchVisible && i_isDataBaseSearchVisible)
            {	// インデックス検索とデータベース検索が有効のときは
                m_browserViewModel.Status.SearchViewModel.CanDataBaseSearch = false;
            }
            else
            {
                m_browserViewModel.Status.SearchViewModel.CanDataBaseSearch = i_isDataBaseSearchVisible;
            }
        }
        #endregion

        #region IDispose

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        /// <param name = "i_disposing">i_disposing</param>
        internal void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                // Afterwards every instance method would dereference null, so Dispose must be the
                // last call made on this helper.
                m_browserViewModel = null;
            }
        }
        #endregion
    }
}
