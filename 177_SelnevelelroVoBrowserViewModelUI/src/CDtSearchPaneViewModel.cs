/*
 * Backs the search pane with lazily created relay commands whose handlers read and update the
 * shared search state in Status.SearchViewModel and the selected cabinet's per-cabinet flags in
 * CDtSearchHelper.SearchContainer, then hand the real work to OwnerViewModel.CommandPublisher by
 * command id. A search either builds its conditions from the pane's property entries, after
 * checking date text and normalizing numeric values, or takes a passed-in condition object and
 * resolves its item names to item properties. The constructor subscribes to change events on the
 * search state, so that property-selection changes are forwarded as a command and the filtered
 * easy-search list is re-announced to bindings. Dispose removes those same subscriptions, so it
 * has to run before the pane is dropped if the shared search state outlives it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// All state lives in the owner's Status.SearchViewModel rather than in this class, so several
    /// commands and handlers here read and write the same flags and lists.
    /// </summary>
    public class CDtSearchPaneViewModel : CDtUIViewModelBase, IDisposable
    {
        #region メンバ
        /// <summary>
        /// Backing fields for the command properties; each is created on the first get and the same
        /// instance is returned afterwards, so bindings always see one command object per property.
        /// </summary>
        private ICommand m_searchExecuteCommand;
        private ICommand m_searchCancelCommand;
        private ICommand m_searchLocationChangeCommand;
        private ICommand m_folderReferenceCommand;
        private ICommand m_indexSearchCheckedCommand;
        private ICommand m_dataBaseSearchCheckedCommand;
        private ICommand m_searchItemTypeSelectionChangedCommand;
        private ICommand m_propertyControlAddCommand;
        private ICommand m_clearCommand;

        /// <summary>
        /// Category search commands follow the same lazy-creation pattern as the fields above.
        /// </summary>
        private ICommand m_categoryContentsSearchCheckedCommand;
        private ICommand m_categoryIndexSearchCheckedCommand;
        private ICommand m_categorySynonymDictionarySearchCheckedCommand;
        #endregion

        /// <summary>
        /// Subscribes handlers to the search state; they stay attached until Dispose(true). The
        /// loop indexes SearchPropertyViewModels from 0 to Count-1, and only entries present at
        /// construction get the property-changed handler.
        /// </summary>
        public CDtSearchPaneViewModel(IDtBrowserInnerViewModel i_browserViewModel) : base(i_browserViewModel)
        {
            for (int i = 0; i < Status.SearchViewModel.SearchPropertyViewModels.Count; i++)
            {
                Status.SearchViewModel.SearchPropertyViewModels[i].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(searchPropertyChangedEventHandler);
            }
            Status.SearchViewModel.HistoryViewModel.EasySearchHistories.CollectionChanged += new NotifyCollectionChangedEventHandler(easySearchHistoriesCollectionChangedEventHandler);
            Status.SearchViewModel.PropertyChanged += new PropertyChangedEventHandler(searchViewModelPropertyChangedEventHandler);
            Status.SearchViewModel.HistoryViewModel.PropertyChanged += new PropertyChangedEventHandler(historyViewModelPropertyChangedEventHandler);
        }

        #region Commands
        #region 検索Command
        /// <summary>
        /// Execution and enablement are delegated to executeSearch and canExecuteSearch below.
        /// </summary>
        public ICommand SearchExecuteCommand
        {
            get
            {
                if (m_searchExecuteCommand == null)
                {
                    m_searchExecuteCommand = new CDtRelayCommand(
                        executeSearch,
                        canExecuteSearch);
                }
                return m_searchExecuteCommand;
            }
        }

        /// <summary>
        /// With no CDtSearchConditionData parameter the conditions come from the pane's own
        /// entries; with one, only its item names are resolved before it is published unchanged
        /// otherwise.
        /// </summary>
        private void executeSearch(object param)
        {
            CDtSearchConditionData searchText = param as CDtSearchConditionData;
            if (searchText == null)
            {
                // Each visible date-time entry copies its DateTimeText into SearchValue only when
                // the text passes the edit check; the first failing entry shows a message and
                // returns, so no search command is published and later entries are left untouched.
                foreach (CDtSearchPropertyViewModel searchProperty in Status.SearchViewModel.SearchPropertyViewModels.Values)
                {
                    if (searchProperty.IsVisible && searchProperty.SearchValueBoxType == DtSearchValueBoxType.DateTime)
                    {
                        if (CDtBrowserCheckUtility.CanEditDateTimeStr(searchProperty.DateTimeText))
                        {
                            searchProperty.SearchValue = searchProperty.DateTimeText;
                        }
                        else
                        {
                            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                            CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerViewModel.OwnerWindow, messageData);
                            return;
                        }
                    }
                }

                // If the selected easy-search history entry no longer shows the typed word, the
                // selection is reset so the conditions follow the typed word. The bounds checks
                // matter because EasySearchLists is rebuilt on every access and may be shorter
                // than the stored index, e.g. index 2 with a two-item list skips the comparison.
                if (Status.SearchViewModel.SelectedEasySearchIndex >= 0 &&
                    EasySearchLists.Count > Status.SearchViewModel.SelectedEasySearchIndex &&
                    EasySearchLists[Status.SearchViewModel.SelectedEasySearchIndex].DisplayName != Status.SearchViewModel.EasySearchWord)
                {
                    Status.SearchViewModel.InitializeEasySearchIndex();
                }
                // Runs before CreateSearchConditionData so that numeric values already hold their
                // converted text when the conditions are read.
                UpdateProperValues();
                searchText = Status.SearchViewModel.CreateSearchConditionData();
            }
            else
            {
                // Each item name is matched case-insensitively against ItemProperties and the
                // first match is taken. Unmatched names are dropped and repeated names add the
                // same property again, e.g. names "Title" and "x" with only a "Title" property
                // give a one-item list.
                IList<CDtItemProperty> selectedProperty = new List<CDtItemProperty>();
                for (int searchPropertyIndex = 0; searchPropertyIndex < searchText.SearchItemName.Count; searchPropertyIndex++)
                {
                    for (int indexItemProperty = 0; indexItemProperty < Status.SearchViewModel.ItemProperties.Count; indexItemProperty++)
                    {
                        if (searchText.SearchItemName[searchPropertyIndex].Equals(
                            Status.SearchViewModel.ItemProperties[indexItemProperty].Item,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            selectedProperty.Add(Status.SearchViewModel.ItemProperties[indexItemProperty]);
                            break;
                        }
                    }
                }

                searchText.SetSearchItemProperty(selectedProperty);
            }

            // The same command id is used for both paths; only the source of searchText differs.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Search, searchText);
        }

        /// <summary>
        /// Returns false while CanSearch is off, or in detail mode while the detail controls are
        /// disabled; otherwise the publisher decides. A fresh condition object is built from the
        /// state on every evaluation when none is passed.
        /// </summary>
        private bool canExecuteSearch(object param)
        {
            CDtSearchConditionData searchText = param as CDtSearchConditionData;
            if (searchText == null)
            {
                searchText = Status.SearchViewModel.CreateSearchConditionData();
            }

            if (!Status.SearchViewModel.CanSearch ||
                (!Status.SearchViewModel.IsEasyMode &&
                !Status.SearchViewModel.DetailCtrlIsEnable))
            {
                return false;
            }

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Search, searchText);
        }

        /// <summary>
        /// Walks the entries in enumeration order and returns as soon as it meets a hidden one, so
        /// entries after the first hidden entry are not examined. Problems are only logged; the
        /// value changes happen inside containsErrorValue.
        /// </summary>
        public void UpdateProperValues()
        {
            uint errorValue = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_NONE;
            uint emptyOrNegative = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_EMPTY_OR_NEGATIVE;
            uint containInvalidWord = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_CONTAIN_INVALID_WORD;
            foreach (CDtSearchPropertyViewModel model in Status.SearchViewModel.SearchPropertyViewModels.Values)
            {
                if (!model.IsVisible)
                {
                    return;
                }

                // errorValue is a bit set, so each flag is tested with its own mask and both
                // warnings can be logged for one entry.
                errorValue = containsErrorValue(model);
                if (errorValue != CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_NONE)
                {
                    if ((emptyOrNegative & errorValue) == emptyOrNegative)
                    {
                        CDtDefines.Logger.LogWarning("SearchProperty[{0}]: Check Error Number", model.Index);
                    }
                    if ((containInvalidWord & errorValue) == containInvalidWord)
                    {
                        CDtDefines.Logger.LogWarning("SearchProperty[{0}]: Check Error String", model.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Returns NONE for empty values and for value types other than number, double, string,
        /// note and annotation. Number and double start flagged as empty-or-negative and are
        /// cleared only when conversion yields non-empty text, which is written back to the entry.
        /// String-like types gain the invalid-word flag when the check finds a forbidden word.
        /// </summary>
        private static uint containsErrorValue(CDtSearchPropertyViewModel i_propertyVM)
        {
            uint errorValue = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_NONE;
            // The as cast yields null for a non-string SearchValue, so such values are treated as
            // empty and pass.
            if (String.IsNullOrEmpty(i_propertyVM.SearchValue as string))
            {
                return errorValue;
            }

            DtSearchValueType valueType = i_propertyVM.ValueType;
            if (DtSearchValueType.NumberType.Equals(valueType) ||
                DtSearchValueType.DoubleType.Equals(valueType))
            {
                errorValue = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_EMPTY_OR_NEGATIVE;
                // An empty conversion result keeps the error flag set and leaves the entry's value
                // as typed.
                string convertedSearchVal = CDtBrowserConvertUtility.ConvertSearchNumberStr(i_propertyVM.SearchValue as string, valueType);
                if (!String.IsNullOrEmpty(convertedSearchVal))
                {
                    i_propertyVM.SearchValue = convertedSearchVal;
                    // The entry is marked focused whenever its converted value is written back.
                    i_propertyVM.IsFocused = true;
                    errorValue = CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_NONE;
                }
            }
            else if (DtSearchValueType.StringType.Equals(valueType) ||
                DtSearchValueType.NoteType.Equals(valueType) ||
                DtSearchValueType.Annotation.Equals(valueType))
            {
                if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(i_propertyVM.SearchValue as string))
                {
                    // The flag is ORed in so the result stays a combinable bit set like the one
                    // tested in UpdateProperValues.
                    errorValue |= CDtBrowserConstManager.UI_SEARCH_ERRORVALUE_CONTAIN_INVALID_WORD;
                }
            }
            return errorValue;
        }
        #endregion

        #region 検索キャンセル
        /// <summary>
        /// Enablement is decided wholly by the publisher for the cancel id.
        /// </summary>
        public ICommand SearchCancelCommand
        {
            get
            {
                if (m_searchCancelCommand == null)
                {
                    m_searchCancelCommand = new CDtRelayCommand(
                        executeSearchCancel,
                        canExecuteSearchCancel);
                }
                return m_searchCancelCommand;
            }
        }

        /// <summary>
        /// The parameter is not passed on when executing, though it is passed to the enablement
        /// check.
        /// </summary>
        private void executeSearchCancel(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.CancelSearch);
        }

        private bool canExecuteSearchCancel(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CancelSearch, param);
        }
        #endregion

        #region 検索対象変更Command
        /// <summary>
        /// Bound to a selection change of the location combo box; the handler receives the event
        /// arguments through the command parameter.
        /// </summary>
        public ICommand SearchLocationChangeCommand
        {
            get
            {
                if (m_searchLocationChangeCommand == null)
                {
                    m_searchLocationChangeCommand = new CDtRelayCommand(
                        executeLocationChange);
                }
                return m_searchLocationChangeCommand;
            }
        }

        /// <summary>
        /// Consumes a one-shot suppression flag, ignores changes while closing, and otherwise
        /// derives the next location from the newly selected combo item before publishing it.
        /// </summary>
        private void executeLocationChange(object param)
        {
            // The flag is cleared here, so only the next selection change is skipped.
            if (Status.SearchViewModel.InvalidExcuteCondition)
            {
                Status.SearchViewModel.InvalidExcuteCondition = false;
                return;
            }

            if (Status.SearchViewModel.IsClosing)
            {
                return;
            }

            // When no arguments or no added item are available, nextLocation stays empty and that
            // empty location is still published below.
            System.Windows.Controls.SelectionChangedEventArgs args = CDtUIViewModelUtility.GetEventArgs<System.Windows.Controls.SelectionChangedEventArgs>(param);
            string nextLocation = String.Empty;
            if (args != null && args.AddedItems.Count > 0)
            {
                string newSelectText = args.AddedItems[0] as string;
                // When the source is not a ComboBox or its items are not a string list, nothing is
                // updated and an empty location is published.
                IList<string> itemsSource = (args.Source as ComboBox).ItemsSource as IList<string>;
                if (itemsSource != null)
                {

                    // The index is found by case-insensitive text match; with no match it stays
                    // -1, neither branch runs and an empty location is published.
                    int newSelectIndex = -1;
                    for (int indexItemsSource = 0; indexItemsSource < itemsSource.Count; indexItemsSource++)
                    {
                        if (newSelectText.Equals(
                            itemsSource[indexItemsSource],
                            StringComparison.OrdinalIgnoreCase))
                        {
                            newSelectIndex = indexItemsSource;
                            break;
                        }
                    }

                    // Index 0 stands for the current location and any higher index for an
                    // explicitly chosen location, e.g. items "cur", "dirA" with "dirA" selected
                    // give index 1 and SearchLocation "dirA".
                    if (newSelectIndex == 0)
                    {
                        Status.SearchViewModel.SearchLocationType = DtSearchLocationType.CurrentLocation;
                        nextLocation = Status.SearchViewModel.CurrentLocation;
                        // A current location that cannot be searched is treated as empty, which
                        // clears the conditions apart from the location and disables search,
                        // detail and target controls.
                        if(!Status.SearchViewModel.CanSearchCurrentLocation)
                        {
                            nextLocation = String.Empty;
                        }

                        if (String.IsNullOrEmpty(nextLocation))
                        {
                            Status.SearchViewModel.ClearWithoutLocation();
                            Status.SearchViewModel.CanSearch = false;
                            Status.SearchViewModel.DetailCtrlIsEnable = false;
                            Status.SearchViewModel.TargetCtrlIsEnable = false;
                        }
                    }
                    else if (newSelectIndex > 0)
                    {
                        Status.SearchViewModel.SearchLocationType = DtSearchLocationType.SpecifiedLocation;
                        nextLocation = newSelectText;
                        Status.SearchViewModel.SearchLocation = newSelectText;
                    }
                }
            }

            // Published in every case that gets past the early returns, including when
            // nextLocation is empty.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectTargetLocation, nextLocation);
        }
        #endregion

        #region フォルダ参照Command
        /// <summary>
        /// Parameter is expected to be a folder path string.
        /// </summary>
        public ICommand FolderReferenceCommand
        {
            get
            {
                if (m_folderReferenceCommand == null)
                {
                    m_folderReferenceCommand = new CDtRelayCommand(
                        executeFolderReference,
                        canExecuteFolderReference);
                }
                return m_folderReferenceCommand;
            }
        }

        private void executeFolderReference(object param)
        {
            string folderPath = param as string;
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectFolderReference, folderPath);
        }

        /// <summary>
        /// Disabled while a search runs; otherwise the publisher decides, with a null path when the
        /// parameter is not a string.
        /// </summary>
        private bool canExecuteFolderReference(object param)
        {
            if (Status.IsSearching)
            {
                return false;
            }

            string folderPath = param as string;
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SelectFolderReference, folderPath);
        }
        #endregion

        #region 索引語検索チェックCommand
        public ICommand IndexSearchCheckedCommand
        {
            get
            {
                if (m_indexSearchCheckedCommand == null)
                {
                    m_indexSearchCheckedCommand = new CDtRelayCommand(
                        executeIndexSearchChecked);
                }
                return m_indexSearchCheckedCommand;
            }
        }

        /// <summary>
        /// Copies the view model's IsUnusedIndexSearch into the per-cabinet array at the selected
        /// cabinet's index, only when attribute and index search are both available and a cabinet
        /// is selected; the command is published whatever that check gives.
        /// </summary>
        private void executeIndexSearchChecked(object param)
        {
            if (Status.SearchViewModel.CanAttributeSearch &&
                Status.SearchViewModel.CanIndexSearch &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0)
            {
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = Status.SearchViewModel.IsUnusedIndexSearch;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectIndexSearch, param);
        }
        #endregion

        #region データベース検索チェックCommand
        public ICommand DataBaseSearchCheckedCommand
        {
            get
            {
                if (m_dataBaseSearchCheckedCommand == null)
                {
                    m_dataBaseSearchCheckedCommand = new CDtRelayCommand(
                        executeDataBaseSearchChecked);
                }
                return m_dataBaseSearchCheckedCommand;
            }
        }

        /// <summary>
        /// Same pattern as the index-search handler, storing IsUnusedDataBaseSearch for the
        /// selected cabinet when database search is available and valid.
        /// </summary>
        private void executeDataBaseSearchChecked(object param)
        {
            if (Status.SearchViewModel.CanDataBaseSearch &&
                Status.SearchViewModel.IsDataBaseSearchValid &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0)
            {
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = Status.SearchViewModel.IsUnusedDataBaseSearch;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectDataBaseSearch, param);
        }
        #endregion

        #region SearchItemTypeSelectionChangedCommand
        public ICommand SearchItemTypeSelectionChangedCommand
        {
            get
            {
                if (m_searchItemTypeSelectionChangedCommand == null)
                {
                    m_searchItemTypeSelectionChangedCommand = new CDtRelayCommand(
                        executeSearchItemTypeChange);
                }
                return m_searchItemTypeSelectionChangedCommand;
            }
        }

        /// <summary>
        /// For each entry, a selected property that does not fit the chosen item type is reset to
        /// ItemProperties[0]; item types other than All and File reset nothing. Afterwards a
        /// negative selection index is moved to 0.
        /// </summary>
        private void executeSearchItemTypeChange(object param)
        {
            foreach (CDtSearchPropertyViewModel searchPropertyVM in Status.SearchViewModel.SearchPropertyViewModels.Values)
            {
                if (Status.SearchViewModel.SearchItemType == DtSearchItemType.All)
                {
                    // Owner is a flag set; the masked comparison requires both FILE and FOLDER
                    // bits, e.g. an owner of FILE alone masks to FILE, differs from FILE|FOLDER
                    // and is reset.
                    if (searchPropertyVM.SelectedItemProperty == null ||
                        (searchPropertyVM.SelectedItemProperty.Owner & (DtPropertyOwner.FILE | DtPropertyOwner.FOLDER)) != (DtPropertyOwner.FILE | DtPropertyOwner.FOLDER))
                    {
                        if (Status.SearchViewModel.ItemProperties.Count > 0)
                        {
                            searchPropertyVM.SelectedItemProperty = Status.SearchViewModel.ItemProperties[0]; // テキスト属性検索用の項目
                        }
                    }
                }
                else if (Status.SearchViewModel.SearchItemType == DtSearchItemType.File)
                {
                    // For File, the property must carry the FILE bit and must not be one of two
                    // properties identified by their localized display names.
                    if (searchPropertyVM.SelectedItemProperty == null ||
                        (searchPropertyVM.SelectedItemProperty.Owner & DtPropertyOwner.FILE) != DtPropertyOwner.FILE ||
                        searchPropertyVM.SelectedItemProperty.DisplayName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0006")) ||
                        searchPropertyVM.SelectedItemProperty.DisplayName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0052")))
                    {
                        // 索引語属性検索用の項目
                        if (Status.SearchViewModel.ItemProperties.Count > 0)
                        {
                            searchPropertyVM.SelectedItemProperty = Status.SearchViewModel.ItemProperties[0]; // 索引語属性検索用の項目
                        }
                    }
                }
                // Keeps every entry on a valid selection even when nothing above assigned one.
                if (searchPropertyVM.SelectedItemPropertyIndex < 0)
                {
                    searchPropertyVM.SelectedItemPropertyIndex = 0;
                }
            }
        }
        #endregion

        #region 入力欄追加
        public ICommand PropertyControlAddCommand
        {
            get
            {
                if (m_propertyControlAddCommand == null)
                {
                    m_propertyControlAddCommand = new CDtRelayCommand(
                        executePropertyControlAdd,
                        canPropertyControlAdd);
                }
                return m_propertyControlAddCommand;
            }
        }

        /// <summary>
        /// Reveals the first hidden entry in enumeration order; each call shows at most one more
        /// entry.
        /// </summary>
        private void executePropertyControlAdd(object param)
        {
            foreach (CDtSearchPropertyViewModel vm in Status.SearchViewModel.SearchPropertyViewModels.Values)
            {
                if (!vm.IsVisible)
                {
                    vm.IsVisible = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Enabled while at least one entry is still hidden, which is also when the execute handler
        /// can reveal one.
        /// </summary>
        private bool canPropertyControlAdd(object param)
        {
            foreach (CDtSearchPropertyViewModel model in Status.SearchViewModel.SearchPropertyViewModels.Values)
            {
                if (!model.IsVisible)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region クリア
        public ICommand ClearCommand
        {
            get
            {
                if (m_clearCommand == null)
                {
                    m_clearCommand = new CDtRelayCommand(
                        executeClear,
                        canExecuteClear);
                }
                return m_clearCommand;
            }
        }

        /// <summary>
        /// The parameter is ignored; clearing is done by the handler for the clear id.
        /// </summary>
        private void executeClear(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ClearSearchCondition);
        }

        /// <summary>
        /// Uses the same gating as canExecuteSearch before asking the publisher.
        /// </summary>
        private bool canExecuteClear(object param)
        {
            if (!Status.SearchViewModel.CanSearch ||
                (!Status.SearchViewModel.IsEasyMode &&
                !Status.SearchViewModel.DetailCtrlIsEnable))
            {
                return false;
            }
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ClearSearchCondition);
        }
        #endregion

        #region カテゴリー本体検索CheckedCommand
        public ICommand CategoryContentsSearchCheckedCommand
        {
            get
            {
                if (m_categoryContentsSearchCheckedCommand == null)
                {
                    m_categoryContentsSearchCheckedCommand = new CDtRelayCommand(
                        executeCategoryContentsSearchChecked);
                }
                return m_categoryContentsSearchCheckedCommand;
            }
        }

        /// <summary>
        /// Stores IsCategoryContentsSearch for the selected cabinet when category search is
        /// available and valid and a cabinet is selected, then publishes regardless.
        /// </summary>
        private void executeCategoryContentsSearchChecked(object param)
        {
            if (Status.SearchViewModel.CanCategorySearch &&
                Status.SearchViewModel.IsCategorySearchValid &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0)
            {
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = Status.SearchViewModel.IsCategoryContentsSearch;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectCategoryContentsSearch, param);
        }
        #endregion

        #region カテゴリー名検索CheckedCommand
        public ICommand CategoryIndexSearchCheckedCommand
        {
            get
            {
                if (m_categoryIndexSearchCheckedCommand == null)
                {
                    m_categoryIndexSearchCheckedCommand = new CDtRelayCommand(
                        executeCategoryIndexSearchChecked);
                }
                return m_categoryIndexSearchCheckedCommand;
            }
        }

        /// <summary>
        /// Same guard as the contents handler; stores IsCategoryIndexSearch for the selected
        /// cabinet.
        /// </summary>
        private void executeCategoryIndexSearchChecked(object param)
        {
            if (Status.SearchViewModel.CanCategorySearch &&
                Status.SearchViewModel.IsCategorySearchValid &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0)
            {
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = Status.SearchViewModel.IsCategoryIndexSearch;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectCategoryIndexSearch, param);
        }
        #endregion

        #region カテゴリー類義語辞書検索CheckedCommand
        public ICommand CategorySynonymDictionarySearchCheckedCommand
        {
            get
            {
                if (m_categorySynonymDictionarySearchCheckedCommand == null)
                {
                    m_categorySynonymDictionarySearchCheckedCommand = new CDtRelayCommand(
                        executeCategorySynonymDictionarySearchChecked);
                }
                return m_categorySynonymDictionarySearchCheckedCommand;
            }
        }

        /// <summary>
        /// Same guard again; stores IsCategorySynonymDictionarySearch for the selected cabinet
        /// before publishing.
        /// </summary>
        private void executeCategorySynonymDictionarySearchChecked(object param)
        {
            if (Status.SearchViewModel.CanCategorySearch &&
                Status.SearchViewModel.IsCategorySearchValid &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0)
            {
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch[CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex] = Status.SearchViewModel.IsCategorySynonymDictionarySearch;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectCategorySynonymDictionarySearch, param);
        }
        #endregion

        #endregion

        #region プロパティ
        /// <summary>
        /// Builds a new collection on every get holding only non-detail history entries, so its
        /// indices differ from EasySearchHistories when detail entries exist, e.g. histories
        /// A(easy), B(detail), C(easy) give A, C and index 1 is C. Changes made to the returned
        /// collection are not kept.
        /// </summary>
        public ObservableCollection<CDtSearchEasyHistoryItemViewModel> EasySearchLists
        {
            get
            {
                ObservableCollection<CDtSearchEasyHistoryItemViewModel> searchLists = new ObservableCollection<CDtSearchEasyHistoryItemViewModel>();
                foreach (CDtSearchEasyHistoryItemViewModel history in Status.SearchViewModel.HistoryViewModel.EasySearchHistories)
                {
                    if (!history.IsDetailSearch) { searchLists.Add(history); }
                }
                return searchLists;
            }
        }
        #endregion

        #region System.ComponentModel.PropertyChangedEventHandler
        /// <summary>
        /// Only SelectedItemProperty changes on text-box entries are forwarded, carrying the
        /// entry's Index so the publisher knows which entry changed.
        /// </summary>
        private void searchPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedItemProperty"))
            {
                CDtSearchPropertyViewModel targetVM = sender as CDtSearchPropertyViewModel;
                if (targetVM != null &&
                    targetVM.SearchValueBoxType == DtSearchValueBoxType.TextBox)
                {
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.SelectPropertyChange, targetVM.Index);
                }
            }
        }
        #endregion

        #region System.Collections.Specialized.NotifyCollectionChangedEventHandler
        #region easySearchHistoriesCollectionChangedEventHandler
        /// <summary>
        /// Any change to the history collection re-announces the filtered list, because bindings
        /// cannot observe the copy built by the getter.
        /// </summary>
        private void easySearchHistoriesCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("EasySearchLists");
        }
        #endregion
        #endregion

        #region PropertyChanged イベント ハンドラ
        #region searchViewModelPropertyChangedEventHandler
        /// <summary>
        /// Typing a word that differs from the selected history entry's display name deselects it
        /// by setting the index to -1, using the same comparison and bounds as executeSearch.
        /// </summary>
        private void searchViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EasySearchWord") &&
                Status.SearchViewModel.SelectedEasySearchIndex >= 0 &&
                Status.SearchViewModel.SelectedEasySearchIndex < EasySearchLists.Count &&
                EasySearchLists[Status.SearchViewModel.SelectedEasySearchIndex].DisplayName != Status.SearchViewModel.EasySearchWord)
            {
                Status.SearchViewModel.SelectedEasySearchIndex = -1;
            }
        }
        #endregion

        #region historyViewModelPropertyChangedEventHandler
        /// <summary>
        /// Re-announces the filtered list when the history view model reports its
        /// EasySearchHistories property as changed.
        /// </summary>
        private void historyViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EasySearchHistories"))
            {
                NotifyPropertyChanged("EasySearchLists");
            }
        }
        #endregion
        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Suppressing finalization is harmless here since the class declares no finalizer; all
        /// cleanup happens in Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With true, detaches every handler the constructor attached; with false it does nothing.
        /// The loop walks the entries present at disposal time by index.
        /// </summary>
        internal void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                for (int i = 0; i < Status.SearchViewModel.SearchPropertyViewModels.Count; i++)
                {
                    Status.SearchViewModel.SearchPropertyViewModels[i].PropertyChanged -= searchPropertyChangedEventHandler;
                }
                Status.SearchViewModel.HistoryViewModel.EasySearchHistories.CollectionChanged -= easySearchHistoriesCollectionChangedEventHandler;
                Status.SearchViewModel.PropertyChanged -= searchViewModelPropertyChangedEventHandler;
                Status.SearchViewModel.HistoryViewModel.PropertyChanged -= historyViewModelPropertyChangedEventHandler;
            }
        }

        #endregion
    }
}
