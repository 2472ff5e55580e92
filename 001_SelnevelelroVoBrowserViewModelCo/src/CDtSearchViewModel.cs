/*
 * Holds the state of a search form that works in two modes: easy mode, with a single word list,
 * and detail mode, with a fixed set of per-row property view models keyed by row index. Most
 * setters raise change notifications so bound controls refresh, and several of them couple flags
 * together, such as attribute search with easy-mode index search, location type with location
 * index, and focus with mode. The constructor builds every row up front. CreateSearchConditionData
 * then reads the mode, the location from GetLocation and each row, and turns them into one
 * condition object. The history view model is static, so every instance of this class shares it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// Every setter that notifies goes through the base class's NotifyPropertyChanged; setters
    /// without that call change state silently, so bound controls do not see those changes until
    /// something else refreshes them.
    /// </summary>
    public class CDtSearchViewModel : CDtViewModelBase
    {
        #region Field

        /// <summary>
        /// Passed in by the constructor and handed on to each row view model and, through
        /// HistoryViewModel, to the shared history view model.
        /// </summary>
        private CDtCommonStatusViewModel m_status;
        /// <summary>
        /// A new instance starts in easy mode, so CreateSearchConditionData builds an easy-mode
        /// condition until IsEasyMode is set to false.
        /// </summary>
        private bool m_isEasyMode = true;
        private bool m_detailCtrlIsEnable;
        private bool m_targetCtrlIsEnable;
        private DtSearchExecuteType m_executeType;
        /// <summary>
        /// Static, so all instances share one history, including the location list that
        /// CurrentLocation and SearchLocation read and write.
        /// </summary>
        private static CDtSearchHistoryViewModel s_historyViewModel;
        private bool m_isContentRendered;
        private bool m_isClosing;
        private CDtSearchConditionData m_conditionData;
        private bool m_isFocused;
        private bool m_isLocationFocused;
        private DtSearchLocationType m_searchLocationType;
        private string m_currentLocation = string.Empty;
        private bool m_canSearch = true;
        private bool m_canSearchCurrentLocation = true;
        private string m_searchLocation = string.Empty;
        private int m_searchLocationIndex;
        private IDtViewItemInfo m_cabinet;
        private string m_easySearchWord = string.Empty;
        /// <summary>
        /// -1 means no easy-search entry is selected; ClearWithoutLocation and
        /// InitializeEasySearchIndex both reset it to this value.
        /// </summary>
        private int m_selectedEasySearchIndex = -1;
        private bool m_canAttributeSearch = true;
        private bool m_isUnusedIndexSearch;
        private bool m_canIndexSearch = true;
        /// <summary>
        /// The setters of CanAttributeSearch and CanIndexSearchEasyMode keep this false whenever
        /// m_canAttributeSearch is false.
        /// </summary>
        private bool m_canIndexSearchEasyMode;
        private bool m_canDataBaseSearch;
        private bool m_isDataBaseSearchValid;
        private bool m_isUnusedDataBaseSearch;
        private DtSearchItemType m_searchItemType;
        private ObservableCollection<CDtItemProperty> m_itemProperties;
        /// <summary>
        /// Keys run from 0 up to MAX_PROPERTY_NUM - 1 and are filled by the constructor. Later
        /// loops index it by a counter from 0 to Count - 1, so the keys must stay contiguous.
        /// </summary>
        private Dictionary<int, CDtSearchPropertyViewModel> m_searchPropertyViewModels;
        private DtSearchAndOperatorType m_andOperatorType;
        private bool m_isHasMemoSearchLocal;
        private IList<CDtSearchHistoryProperty> m_historyProperties;

        private bool m_canCategorySearch;
        /// <summary>
        /// This flag and the three category flags after it start as true and are copied into every
        /// condition that CreateSearchConditionData builds, whatever the mode.
        /// </summary>
        private bool m_isCategorySearchValid = true;
        private bool m_isCategoryContentsSearch = true;
        private bool m_isCategoryIndexSearch = true;
        private bool m_isCategorySynonymDictionarySearch = true;
        #endregion

        #region Property

        public CDtCommonStatusViewModel Status
        {
            get
            {
                return m_status;
            }
        }

        public bool IsEasyMode
        {
            get
            {
                return m_isEasyMode;
            }
            set
            {
                m_isEasyMode = value;
                NotifyPropertyChanged(nameof(IsEasyMode));
            }
        }

        public bool DetailCtrlIsEnable
        {
            get
            {
                return m_detailCtrlIsEnable;
            }
            set
            {
                m_detailCtrlIsEnable = value;
                NotifyPropertyChanged(nameof(DetailCtrlIsEnable));
            }
        }

        public bool TargetCtrlIsEnable
        {
            get
            {
                return m_targetCtrlIsEnable;
            }
            set
            {
                m_targetCtrlIsEnable = value;
                NotifyPropertyChanged(nameof(TargetCtrlIsEnable));
            }
        }

        public DtSearchExecuteType ExecuteType
        {
            get
            {
                return m_executeType;
            }
            set
            {
                m_executeType = value;
                NotifyPropertyChanged(nameof(ExecuteType));
            }
        }

        public CDtSearchHistoryViewModel HistoryViewModel
        {
            get
            {
                // Created on first read with the status of whichever instance reads it first;
                // later instances get that same object and their own status is not used for it.
                if (s_historyViewModel == null)
                {
                    s_historyViewModel = CDtSearchHistoryViewModel.CreateInstance(m_status);
                }

                return s_historyViewModel;
            }
        }

        /// <summary>
        /// IsContentRendered and IsClosing below store plain state and raise no notification.
        /// </summary>
        public bool IsContentRendered
        {
            get
            {
                return m_isContentRendered;
            }
            set
            {
                m_isContentRendered = value;
            }
        }

        public bool IsClosing
        {
            get
            {
                return m_isClosing;
            }
            set
            {
                m_isClosing = value;
            }
        }

        public CDtSearchConditionData ConditionData
        {
            get
            {
                return m_conditionData;
            }
            set
            {
                m_conditionData = value;
            }
        }

        /// <summary>
        /// In easy mode the setter stores the value and notifies. In detail mode the value is
        /// ignored and m_isFocused is left unchanged: focus goes to row 0 when the detail controls
        /// are enabled, otherwise to the location control.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return m_isFocused;
            }
            set
            {
                if (IsEasyMode)
                {
                    m_isFocused = value;
                    NotifyPropertyChanged(nameof(IsFocused));
                    return;
                }

                //Detail mode
                if (DetailCtrlIsEnable)
                {
                    // Relies on key 0 existing, which the constructor guarantees whenever
                    // MAX_PROPERTY_NUM is at least 1.
                    SearchPropertyViewModels[0].IsFocused = true;
                    return;
                }

                //Location
                IsLocationFocused = true;
            }
        }

        public bool IsLocationFocused
        {
            get
            {
                return m_isLocationFocused;
            }
            set
            {
                m_isLocationFocused = value;
                NotifyPropertyChanged(nameof(IsLocationFocused));
            }
        }

        public DtSearchLocationType SearchLocationType
        {
            get
            {
                return m_searchLocationType;
            }
            set
            {
                m_searchLocationType = value;
                // Choosing CurrentLocation selects entry 0 of the location list and choosing
                // Cabinet clears the selection with -1; any other type keeps the current index.
                // The index notification fires before the type notification.
                if (DtSearchLocationType.CurrentLocation == value)
                {
                    SearchLocationIndex = 0;
                }
                else if (DtSearchLocationType.Cabinet == value)
                {
                    SearchLocationIndex = -1;
                }
                NotifyPropertyChanged(nameof(SearchLocationType));
            }
        }

        public string CurrentLocation
        {
            get
            {
                // The getter has a side effect: when the shared history is empty, it adds the
                // current value, even an empty string, as the first entry. Reading CurrentLocation
                // through GetLocation can therefore seed the history.
                if (HistoryViewModel.SearchLocationHistories.Count == 0)
                {
                    HistoryViewModel.SearchLocationHistories.Add(m_currentLocation);
                }

                return m_currentLocation;
            }
            set
            {
                m_currentLocation = value;
                // The history is only touched while it is empty, so later changes to the current
                // location do not replace its first entry.
                if (HistoryViewModel.SearchLocationHistories.Count == 0)
                {
                    HistoryViewModel.SearchLocationHistories.Add(CurrentLocation);
                }

                NotifyPropertyChanged(nameof(CurrentLocation));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search location is valid.
        /// </summary>
        public bool CanSearch
        {
            get
            {
                return m_canSearch;
            }
            // No notification is raised. GetLocation reads this flag to decide whether the current
            // location is used or an empty location is returned.
            set
            {
                m_canSearch = value;
            }
        }

        public bool CanSearchCurrentLocation
        {
            get
            {
                return m_canSearchCurrentLocation;
            }
            set
            {
                m_canSearchCurrentLocation = value;
                NotifyPropertyChanged(nameof(CanSearchCurrentLocation));
            }
        }

        public string SearchLocation
        {
            get
            {
                return m_searchLocation;
            }
            set
            {
                // With the Specify type, a null or empty value is ignored and the previous
                // location stays.
                if (DtSearchLocationType.Specify.Equals(SearchLocationType) &&
                    string.IsNullOrEmpty(value))
                {
                    return;
                }
                m_searchLocation = value;
                // With the CurrentLocation type, the incoming value is overwritten by the first
                // history entry. For example, setting "C:\a" while history[0] is "C:\b" stores
                // "C:\b". Other types store the value as given.
                if (DtSearchLocationType.CurrentLocation.Equals(SearchLocationType) &&
                    HistoryViewModel.SearchLocationHistories.Count > 0)
                {
                    m_searchLocation = HistoryViewModel.SearchLocationHistories[0];
                }
                NotifyPropertyChanged(nameof(SearchLocation));
            }
        }

        public int SearchLocationIndex
        {
            get
            {
                return m_searchLocationIndex;
            }
            set
            {
                m_searchLocationIndex = value;
                NotifyPropertyChanged(nameof(SearchLocationIndex));
            }
        }

        public IDtViewItemInfo Cabinet
        {
            get
            {
                return m_cabinet;
            }
            set
            {
                m_cabinet = value;
            }
        }

        public string EasySearchWord
        {
            get
            {
                return m_easySearchWord;
            }
            set
            {
                // Notifies only when the text actually changes; assigning the same string is a
                // no-op.
                if (m_easySearchWord != value)
                {
                    m_easySearchWord = value;
                    NotifyPropertyChanged(nameof(EasySearchWord));
                }
            }
        }

        public int SelectedEasySearchIndex
        {
            get
            {
                return m_selectedEasySearchIndex;
            }
            set
            {
                m_selectedEasySearchIndex = value;
                NotifyPropertyChanged(nameof(SelectedEasySearchIndex));
            }
        }

        public bool CanAttributeSearch
        {
            get
            {
                return m_canAttributeSearch;
            }
            // Only code in the same assembly can set this. Turning attribute search off also
            // forces easy-mode index search off and sends its own notification for that.
            internal set
            {
                m_canAttributeSearch = value;

                if (!m_canAttributeSearch && m_canIndexSearchEasyMode)
                {
                    m_canIndexSearchEasyMode = false;
                    NotifyPropertyChanged(nameof(CanIndexSearchEasyMode));
                }
                NotifyPropertyChanged(nameof(CanAttributeSearch));
            }
        }

        public bool CanIndexSearch
        {
            get
            {
                return m_canIndexSearch;
            }
            set
            {
                m_canIndexSearch = value;
                NotifyPropertyChanged(nameof(CanIndexSearch));
            }
        }

        public bool IsUnusedIndexSearch
        {
            get
            {
                return m_isUnusedIndexSearch;
            }
            set
            {
                m_isUnusedIndexSearch = value;
                NotifyPropertyChanged(nameof(IsUnusedIndexSearch));
            }
        }

        public bool CanIndexSearchEasyMode
        {
            get
            {
                return m_canIndexSearchEasyMode;
            }
            set
            {
                // A request for true is refused while attribute search is off. The notification is
                // still raised so a bound control that was toggled on snaps back to false.
                if (!m_canAttributeSearch && value)
                {
                    m_canIndexSearchEasyMode = false;
                }
                else
                {
                    m_canIndexSearchEasyMode = value;
                }
                NotifyPropertyChanged(nameof(CanIndexSearchEasyMode));
            }
        }

        public bool CanDataBaseSearch
        {
            get
            {
                return m_canDataBaseSearch;
            }
            // Only code in the same assembly can set this.
            internal set
            {
                m_canDataBaseSearch = value;
                NotifyPropertyChanged(nameof(CanDataBaseSearch));
            }
        }

        public bool IsDataBaseSearchValid
        {
            get
            {
                return m_isDataBaseSearchValid;
            }
            set
            {
                m_isDataBaseSearchValid = value;
                NotifyPropertyChanged(nameof(IsDataBaseSearchValid));
            }
        }

        public bool IsUnusedDataBaseSearch
        {
            get
            {
                return m_isUnusedDataBaseSearch;
            }
            set
            {
                m_isUnusedDataBaseSearch = value;
                NotifyPropertyChanged(nameof(IsUnusedDataBaseSearch));
            }
        }

        public DtSearchItemType SearchItemType
        {
            get
            {
                return m_searchItemType;
            }
            set
            {
                m_searchItemType = value;
                NotifyPropertyChanged(nameof(SearchItemType));
            }
        }

        [CLSCompliant(false)]
        public ObservableCollection<CDtItemProperty> ItemProperties
        {
            get
            {
                // Created empty on first read. Initialize may add a placeholder entry, and
                // CreateSearchConditionData compares row property indexes against its Count.
                if (m_itemProperties == null)
                {
                    m_itemProperties = new ObservableCollection<CDtItemProperty>();
                }
                return m_itemProperties;
            }
        }

        /// <summary>
        /// Gets the dictionary of search property view model.
        /// </summary>
        public Dictionary<int, CDtSearchPropertyViewModel> SearchPropertyViewModels
        {
            get
            {
                if (m_searchPropertyViewModels == null)
                {
                    m_searchPropertyViewModels = new Dictionary<int, CDtSearchPropertyViewModel>();
                }
                return m_searchPropertyViewModels;
            }
        }

        public DtSearchAndOperatorType AndOperatorType
        {
            get
            {
                return m_andOperatorType;
            }
            set
            {
                m_andOperatorType = value;
                NotifyPropertyChanged(nameof(AndOperatorType));
            }
        }

        public bool IsHasMemoSearchLocal
        {
            get
            {
                return m_isHasMemoSearchLocal;
            }
            // Stored without raising a notification.
            set
            {
                m_isHasMemoSearchLocal = value;
            }
        }

        /// <summary>
        /// Gets the history properties.
        /// </summary>
        internal IList<CDtSearchHistoryProperty> HistoryProperties
        {
            get
            {
                if (m_historyProperties == null)
                {
                    // Created empty on first read. It is internal, so only code in the same
                    // assembly fills it.
                    m_historyProperties = new Collection<CDtSearchHistoryProperty>();
                }
                return m_historyProperties;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this can category search.
        /// </summary>
        public bool CanCategorySearch
        {
            get
            {
                return m_canCategorySearch;
            }
            set
            {
                m_canCategorySearch = value;
                NotifyPropertyChanged(nameof(CanCategorySearch));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is category search valid.
        /// </summary>
        public bool IsCategorySearchValid
        {
            get
            {
                return m_isCategorySearchValid;
            }
            set
            {
                m_isCategorySearchValid = value;
                NotifyPropertyChanged(nameof(IsCategorySearchValid));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is category content search.
        /// </summary>
        public bool IsCategoryContentsSearch
        {
            get
            {
                return m_isCategoryContentsSearch;
            }
            set
            {
                m_isCategoryContentsSearch = value;
                NotifyPropertyChanged(nameof(IsCategoryContentsSearch));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is category index search.
        /// </summary>
        public bool IsCategoryIndexSearch
        {
            get
            {
                return m_isCategoryIndexSearch;
            }
            set
            {
                m_isCategoryIndexSearch = value;
                NotifyPropertyChanged(nameof(IsCategoryIndexSearch));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is category synonym dictionary search.
        /// </summary>
        public bool IsCategorySynonymDictionarySearch
        {
            get
            {
                return m_isCategorySynonymDictionarySearch;
            }
            set
            {
                m_isCategorySynonymDictionarySearch = value;
                NotifyPropertyChanged(nameof(IsCategorySynonymDictionarySearch));
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates every row view model before any other member is used. The end log line is in a
        /// finally block, so it is written even when a row constructor throws.
        /// </summary>
        public CDtSearchViewModel(CDtCommonStatusViewModel i_status)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                this.m_status = i_status;

                // Every row from 0 to MAX_PROPERTY_NUM - 1 is created, but only the first
                // DEFAULT_PROPERTY_NUM rows are made visible. For example, with a default of 2,
                // rows 0 and 1 are shown, and the rest keep whatever visibility the row
                // constructor gives them.
                for (int index = 0; index < CDtDetailSearchConstants.MAX_PROPERTY_NUM; index++)
                {
                    CDtSearchPropertyViewModel expression = new CDtSearchPropertyViewModel(m_status, index);
                    if (index < CDtDetailSearchConstants.DEFAULT_PROPERTY_NUM)
                    {
                        expression.IsVisible = true;
                    }
                    SearchPropertyViewModels.Add(index, expression);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Adds one placeholder property, which carries only a localized display name, when the
        /// list is empty and the browser type is Search. Repeated calls therefore do not add
        /// duplicates. The notification is raised in every case.
        /// </summary>
        public void Initialize(DtBrowserType i_browserType)
        {
            if (ItemProperties.Count == 0 && i_browserType == DtBrowserType.Search)
            {
                CDtItemProperty data = new CDtItemProperty();
                data.DisplayName = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0015");
                ItemProperties.Add(data);
            }
            NotifyPropertyChanged(nameof(ItemProperties));
        }

        /// <summary>
        /// Builds a new condition from the current form state. Each call takes a fresh id from the
        /// shared search container, so two calls never reuse one condition.
        /// </summary>
        public CDtSearchConditionData CreateSearchConditionData()
        {
            string id = CDtSearchHelper.SearchContainer.NextId();
            CDtSearchConditionData condition = null;
            // Read before branching on mode, so the location is set on the condition in both
            // modes. Reading it may also seed the shared location history through CurrentLocation.
            string location = this.GetLocation();

            if (IsEasyMode)
            {
                // Easy mode passes a null version and fills only the word list; none of the
                // per-row lists are set.
                condition = new CDtSearchConditionData(id, null);
                condition.EasySearchValid = true;
                condition.EasySearchWordList = this.EasySearchWord;
                condition.DetailSearchValid = false;
            }
            else
            {
                // Detail mode passes the version "2.0" and clears the easy word list.
                condition = new CDtSearchConditionData(id, "2.0");
                condition.EasySearchValid = false;
                condition.EasySearchWordList = string.Empty;
                condition.DetailSearchValid = true;
                // True only for AND; any other operator type stores false.
                condition.DetailSearchAndOperator = (DtSearchAndOperatorType.AND == AndOperatorType);

                // With an empty location, such as CurrentLocation while CanSearch is false, no
                // per-row lists are set. The shared flags and the location below are still
                // assigned.
                if (!string.IsNullOrEmpty(location))
                {
                    List<int> propertyList = new List<int>();
                    List<string> itemNameList = new List<string>();
                    List<DtSearchOperator> operatorList = new List<DtSearchOperator>();
                    List<string> valueList = new List<string>();
                    List<DtSearchValueType> valueTypeList = new List<DtSearchValueType>();
                    List<CDtItemProperty> itemPropertyList = new List<CDtItemProperty>();

                    // Every row, hidden or not, adds one entry to the property, operator and value
                    // lists, so those three lists have one entry per row. The item name, value
                    // type and item property lists only get entries under the conditions below, so
                    // their positions do not always match the rows.
                    for (int index = 0; index < SearchPropertyViewModels.Count; index++)
                    {
                        //Set the property index 
                        int propertyIndex = SearchPropertyViewModels[index].SelectedItemPropertyIndex;
                        // A row with no selection, either a negative index or a null selected
                        // property, falls back to property index 0 and the fixed leaf-name item.
                        if (propertyIndex < 0 || null == SearchPropertyViewModels[index].SelectedItemProperty)
                        {
                            propertyList.Add(0);
                            itemNameList.Add("Selnevel.elroVo.FileLeafName");
                        }
                        else
                        {
                            propertyList.Add(propertyIndex);
                            // The item name is added only when the index lies inside
                            // ItemProperties. For example, with 3 item properties, a row index of
                            // 3 adds the index but no name.
                            if (ItemProperties.Count > propertyIndex)
                            {
                                itemNameList.Add(SearchPropertyViewModels[index].SelectedItemProperty.Item);
                            }
                        }

                        //Set Operator index
                        operatorList.Add(SearchPropertyViewModels[index].SelectedOperator.SearchOperator);

                        if (DtSearchValueBoxType.MemoIcon.Equals(SearchPropertyViewModels[index].SearchValueBoxType))
                        {//Memo icon symbol
                            // The memo value is expected to be a ComboBoxItem, and its Name picks
                            // the color. An unknown name or a non-ComboBoxItem value gives Gray.
                            ComboBoxItem iconItem = SearchPropertyViewModels[index].SearchValue as ComboBoxItem;
                            if (null != iconItem)
                            {
                                if ("m_grayColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Gray.ToString());
                                }
                                else if ("m_orangeColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Orange.ToString());
                                }
                                else if ("m_blueColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Blue.ToString());
                                }
                                else if ("m_redColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Red.ToString());
                                }
                                else if ("m_yellowColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Yellow.ToString());
                                }
                                else if ("m_greenColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Green.ToString());
                                }
                                else if ("m_cyanColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Cyan.ToString());
                                }
                                else if ("m_magentaColorButton".Equals(iconItem.Name))
                                {
                                    valueList.Add(DtMemoIconType.Magenta.ToString());
                                }
                                else
                                {
                                    valueList.Add(DtMemoIconType.Gray.ToString());
                                }
                            }
                            else
                            {
                                valueList.Add(DtMemoIconType.Gray.ToString());
                            }
                        }
                        else if (DtSearchValueBoxType.NoInputValueBox.Equals(SearchPropertyViewModels[index].SearchValueBoxType))
                        {
                            //No input value box.
                            if (null != SearchPropertyViewModels[index].SearchValue)
                            {
                                // Any object is accepted here and turned into text by its
                                // ToString.
                                valueList.Add(SearchPropertyViewModels[index].SearchValue.ToString());
                            }
                            else
                            {
                                valueList.Add(string.Empty);
                            }
                        }
                        else
                        {
                            //Set Value
                            if (CDtSearchUtility.IsNotEmptyValue(SearchPropertyViewModels[index].SearchValue as string))
                            {
                                // Only string values reach this branch's check; a non-string value
                                // becomes null through 'as' and is stored as an empty string.
                                valueList.Add(SearchPropertyViewModels[index].SearchValue as string);
                            }
                            else
                            {
                                valueList.Add(string.Empty);
                            }
                        }
                        
                        if (null != SearchPropertyViewModels[index].SelectedItemProperty)
                        {
                            // The value type is derived from the selected property's Format and
                            // TextType. Rows without a selected property add neither a value type
                            // nor an item property.
                            DtSearchValueType valueType = CDtDetailSearchConstants.GetValueType(SearchPropertyViewModels[index].SelectedItemProperty.Format, SearchPropertyViewModels[index].SelectedItemProperty.TextType);
                            valueTypeList.Add(valueType);
                            itemPropertyList.Add(SearchPropertyViewModels[index].SelectedItemProperty);
                        }
                    }

                    // Hands the six collected lists to the condition, one setter per list.
                    condition.SetSearchProperty(propertyList);
                    condition.SetSearchItemName(itemNameList);
                    condition.SetSearchOperator(operatorList);
                    condition.SetSearchValue(valueList);
                    condition.SetValueType(valueTypeList);
                    condition.SetSearchItemProperty(itemPropertyList);
                }
            }
            // These flags, the location and the item type are applied in both modes, after the
            // mode-specific part.
            condition.IsUnusedIndexSearch = IsUnusedIndexSearch;
            condition.IsUnusedDataBaseSearch = IsUnusedDataBaseSearch;
            condition.IsCategoryContentsSearch = IsCategoryContentsSearch;
            condition.IsCategoryIndexSearch = IsCategoryIndexSearch;
            condition.IsCategorySynonymDictionarySearch = IsCategorySynonymDictionarySearch;
            condition.Location = location;
            // The view's item type is converted to the condition's form before it is stored.
            condition.SearchItemType = CDtSearchUtility.ConvertSearchItemType(SearchItemType);
            return condition;
        }

        /// <summary>
        /// Returns the location that a search will use. For the CurrentLocation type this is
        /// CurrentLocation, or an empty string when CanSearch is false; for any other type it is
        /// SearchLocation. An empty result makes CreateSearchConditionData skip the detail rows.
        /// </summary>
        public string GetLocation()
        {
            if (DtSearchLocationType.CurrentLocation.Equals(SearchLocationType))
            {
                if (CanSearch)
                {
                    return CurrentLocation;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return SearchLocation;
            }
        }
        #endregion

        public void ClearWithoutLocation()
        {
            // While InvalidExcuteCondition is true, nothing is cleared.
            if (InvalidExcuteCondition)
            {
                return;
            }
            // Resets the easy-search selection and every row's choices, operator and value, but
            // leaves the easy search word, the location settings, Cabinet and the mode as they
            // are.
            this.SelectedEasySearchIndex = -1;

            foreach (CDtSearchPropertyViewModel viewModel in SearchPropertyViewModels.Values)
            {
                // Each row goes back to its first property and first operator, with Contains as
                // the reserved operator and no value.
                viewModel.SelectedItemPropertyIndex = 0;
                viewModel.SelectedOperatorIndex = 0;
                viewModel.ReservedOperator = DtSearchOperator.Contains;
                viewModel.ReservedValue = null;
                viewModel.SearchValue = null;
                viewModel.SelectedSearchValueIndex = -1;
            }

            this.AndOperatorType = DtSearchAndOperatorType.AND;
            this.SearchItemType = DtSearchItemType.File;

            // Rows from DEFAULT_PROPERTY_NUM onward are hidden. Rows below that index keep their
            // current visibility and are not shown again here.
            for (int index = CDtDetailSearchConstants.DEFAULT_PROPERTY_NUM; index < SearchPropertyViewModels.Count; index++)
            {
                SearchPropertyViewModels[index].IsVisible = false;
            }
        }

        /// <summary>
        /// Clears the easy-search selection while keeping the typed word. If a handler of the index
        /// notification changes EasySearchWord, the reassignment restores the saved word; otherwise
        /// the setter sees an equal value and does nothing.
        /// </summary>
        public void InitializeEasySearchIndex()
        {
            string searchWord = EasySearchWord;
            SelectedEasySearchIndex = -1;
            EasySearchWord = searchWord;
        }
        /// <summary>
        /// An auto-property that defaults to false; when true, it stops ClearWithoutLocation from
        /// clearing anything.
        /// </summary>
        public bool InvalidExcuteCondition { get; set; }
    }
}
