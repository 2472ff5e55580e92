/*
 * Static helpers for the browser's logic view model. The main path builds navigation tabs from an
 * XML file. SetNavigationTabItem loads and checks the file, and getTabId walks each
 * NavigationTabItem element. For each kept item it asks the navigation-pane plug-in for initial
 * data through getInitialData, builds tree or list data in getNavigationData, places it with
 * insertNavigationTabItem and fills the tooltip in setTabItemList. Other helpers act on state
 * shared through the view model's Agent and its Browser.Status: current pane, selected tab,
 * address-bar flags and file-list items. The remaining helpers build command parameters, strip
 * search-result entries after an operation, and read settings such as paper size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using DtTabId = Selnevel.elroVo.Browser.Common.DtTabId;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Holds no state of its own; every method works on the view model, agent or settings objects
    /// it is given or reads.
    /// </summary>
    public static class CDtLogicViewModelUtility
    {
        #region Methods
        #region Visible
        /// <summary>
        ///  Set SearchPane Current Field.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        /// <param name="i_currentField">Search Target</param>
        /// <returns> True: Search pane is openned. False: Search Pane is closed.</returns>
        public static bool SetSearchPaneCurrentField(CDtLogicViewModel i_logicViewModel, string i_currentField)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(),
                    "Current={0}", i_currentField);
                // A null view model is passed to CDtBrowserUtility.ValidateArgument, and the
                // method goes on with whatever that returns.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                // i_currentField is only logged; the search location is updated the same way
                // whatever its value.
                bool isOpnend = false;
                var targetSearchAgent = DtSearchManagerTypes.BrowserSearchManager;
                // A non-null agent for the Search browser type means a separate search window
                // exists.
                var searchManager = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchManager != null)
                {
                    // SearchWindow is opened
                    isOpnend = true;
                    // The manager types are combined as flags, so an open search window updates
                    // both the browser's search manager and the window's own manager in one call.
                    targetSearchAgent = targetSearchAgent | DtSearchManagerTypes.SearchManager;
                }
                // Runs on both paths, so the browser's search location is refreshed even when no
                // search window is open.
                CDtSearchManagerCommon.UpdateSearchLocation(i_logicViewModel, targetSearchAgent);
                return isOpnend;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
        #region Navigation
        /// <summary>
        /// Set the NavigationTabItem. 
        /// </summary>
        /// <param name="i_navigationTabItemXmlFilePath">The XML file path of the NavigationTabItem.</param>
        /// <param name="i_createTabId">The TabID of the creation target.</param>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        public static void SetNavigationTabItem(string i_navigationTabItemXmlFilePath, DtTabId i_createTabId,
            CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                bool isStartUp = false;
                // A create id of DtTabId.Zero means start-up: every valid tab in the file is
                // built. Any other id builds only the tab with that id.
                if (DtTabId.Zero.Equals(i_createTabId))
                {
                    isStartUp = true;
                }
                // Read once here and passed down; getTabId uses it to decide whether the fax
                // library tab is built at all.
                bool isJapanSpecification = CDtBrowserCheckUtility.IsJapanSpecification();

                XmlDocument navigationTabItemXmlDocument = new XmlDocument();
                var xmlAccess = new CDtXmlFileAccess();
                xmlAccess.LoadXmlFile(ref navigationTabItemXmlDocument, i_navigationTabItemXmlFilePath);
                XmlNode rootNode = navigationTabItemXmlDocument.DocumentElement;
                // A file whose root element is not NavigationTabItems is ignored without logging
                // an error, and no tab is added.
                if (!rootNode.Name.Equals("NavigationTabItems"))
                {
                    return;
                }

                // Create TabId.
                DtTabId tabId = DtTabId.Zero;
                // The returned id is not used after this call; the tabs themselves are added
                // inside getTabId through the agent's NavigationHelper.
                tabId = getTabId(i_createTabId, i_logicViewModel, isStartUp, isJapanSpecification, rootNode, tabId);

                return;
            }
            catch (Exception ex)
            {
                // An exception from loading or parsing ends the whole load here after logging, so
                // tabs added before the failing element stay in place and later ones are never
                // added.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Walks the child elements in file order. At start-up it continues past each item, so all
        /// tabs are built. Otherwise the first item that passes checkTabInfo ends the loop, whether
        /// or not its tab could be built. Returns the id parsed from the last element read, or
        /// i_tabId unchanged if no element was read.
        /// </summary>
        private static DtTabId getTabId(DtTabId i_createTabId, CDtLogicViewModel i_logicViewModel, bool i_isStartUp,
                    bool i_isJapanSpecification, XmlNode i_rootNode, DtTabId i_tabId)
        {
            // Create NavigationTabItem list in XML file order.
            foreach (XmlNode child in i_rootNode.ChildNodes)
            {
                var navigationTabItemElement = child as XmlElement;
                // Text, whitespace and comment nodes between items are skipped here before any
                // attribute is read.
                if (navigationTabItemElement == null)
                {
                    continue;
                }
                // "tabIndex" attribute.
                int tabIndex = Convert.ToInt32(navigationTabItemElement.GetAttribute("tabIndex"),
                                                             Thread.CurrentThread.CurrentCulture);
                // "tabId" attribute.
                string tabIdValue = navigationTabItemElement.GetAttribute("tabId");
                // Convert.ToInt32 throws on a missing tabIndex, because GetAttribute returns an
                // empty string and not null. Enum.Parse throws on an empty or unknown tabId.
                // Either exception ends the load through the catch in SetNavigationTabItem.
                i_tabId = (DtTabId)Enum.Parse(typeof(DtTabId), tabIdValue);

                // Parsing comes first because checkTabInfo needs both the index and the id; items
                // it rejects are skipped without being built.
                if (!checkTabInfo(navigationTabItemElement, tabIndex, i_createTabId, i_isStartUp, i_tabId))
                {
                    continue;
                }

                // "name" attribute.
                Collection<object> initialData = null;
                // Approach and PCFacsimile tabs are built without initial data. Every other tab
                // needs initial data from its first ItemList child, and the fax library tab is
                // left out entirely unless the Japan specification applies.
                if (!DtTabId.Approach.Equals(i_tabId))
                {
                    if (!DtTabId.PCFacsimile.Equals(i_tabId))
                    {
                        if (!i_isJapanSpecification)
                        {
                            if (DtTabId.FaxFolderTab.Equals(i_tabId))
                            {
                                continue;
                            }
                        }

                        // Only the first ItemList child is used to fetch initial data; the loop
                        // stops as soon as one is found.
                        foreach (var innerChild in navigationTabItemElement.ChildNodes)
                        {
                            var itemListElement = innerChild as XmlElement;
                            if (itemListElement != null && itemListElement.Name.Equals("ItemList"))
                            {
                                // Set NavigationTreeData only when there is initial data.
                                initialData = getInitialData(i_tabId, itemListElement, i_logicViewModel);
                                break;
                            }
                        }

                        if (DtTabId.FaxFolderTab.Equals(i_tabId) && initialData != null && initialData.Count != 1)
                        {
                            // The fax library tab holds its one fax library; without it the tab is not built.
                            initialData = null;
                        }

                        // Without initial data the tab is not built. At start-up the next item is
                        // tried. For a single requested tab the search stops, because no other
                        // item can match.
                        if (null == initialData)
                        {
                            if (i_isStartUp)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                }

                // Text string of ToolTip is acquired.
                string tabName = i_logicViewModel.Agent.FindResource(navigationTabItemElement.LastChild.Attributes[0].Value.Trim()) as string;

                // Set NavigationTabItem.
                CDtNavigationData navigationData = getNavigationData(i_tabId, navigationTabItemElement, tabName);
                // getNavigationData returns null for a viewType other than TreeView or ListView;
                // such an item falls through to the start-up check below.
                if (null != navigationData)
                {
                    // The tab is inserted before setTabItemList runs. For the other tabs,
                    // setTabItemList asks the plug-in for initial data again, so GetInitialData
                    // runs twice for those tabs.
                    insertNavigationTabItem(i_logicViewModel, navigationData, tabIndex);

                    // Create and Set the display information of NavigationTabItem.
                    setTabItemList(navigationData, navigationTabItemElement, i_logicViewModel);

                    if (DtTabId.FaxFolderTab.Equals(i_tabId))
                    {
                        // The cast gives null when the fax library tab is declared with viewType
                        // ListView, and then no root node is added.
                        var cabinetData = navigationData as CDtNavigationTreeData;
                        // Only the fax library tab reaches this point, and only with exactly one initial
                        // item. Any other count was set to null above, and a null result skips or
                        // stops before the tab is built, so index 0 always exists here.
                        var navigationTreeItem = initialData[0] as CDtTreeItemViewModel;
                        if (null != navigationTreeItem && null != cabinetData)
                        {
                            cabinetData.RootNodes.Add(navigationTreeItem);
                        }
                    }

                    // When SelectedNavigationTabIndex is set to -1 at the time of an initial start, 
                    // the ToolBar and the Pane selection cannot be performed.
                    if (i_isStartUp)
                    {
                        continue;
                    }
                    // Reached only for a requested tab that was built: that tab is selected and
                    // the navigation pane becomes current, and the loop ends.
                    i_logicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(i_createTabId);
                    SetCurrentPane(i_logicViewModel.Agent, DtPaneType.Navigation);
                    break;
                }

                // Same loop control as for missing initial data: keep going at start-up, stop
                // otherwise.
                if (i_isStartUp)
                {
                    continue;
                }
                break;
            }
            return i_tabId;
        }

        /// <summary>
        /// Accepts an item only when it is a NavigationTabItem element with a 1-based tabIndex of
        /// at least 1. Outside start-up its id must also equal the requested id. For example,
        /// tabIndex 0 or a ToolTip element is rejected.
        /// </summary>
        private static bool checkTabInfo(XmlElement i_navigationTabItemElement, int i_tabIndex
                              , DtTabId i_createTabId, bool i_isStartUp, DtTabId i_tabId)
        {
            if (i_navigationTabItemElement == null)
            {
                return false;
            }

            if (!i_navigationTabItemElement.Name.Equals("NavigationTabItem"))
            {
                return false;
            }

            if (i_tabIndex < 1)
            {
                return false;
            }

            if (!i_isStartUp && (!i_createTabId.Equals(i_tabId)))
            {
                return false;
            }

            return true;
        }

        private static CDtNavigationData getNavigationData(DtTabId i_tabId
                                                         , XmlElement i_navigationTabItemElement, string i_tabName)
        {
            CDtNavigationData navigationData = null;

            // Node View.
            if (i_navigationTabItemElement.GetAttribute("viewType").Equals("TreeView"))
            {
                navigationData = new CDtNavigationTreeData
                {
                    Id = i_tabId,
                    Title = i_tabName,
                    HeaderImageFileName = i_navigationTabItemElement.GetAttribute("imageFilePath")
                };
            }
            // List View.
            else if (i_navigationTabItemElement.GetAttribute("viewType").Equals("ListView"))
            {
                navigationData = new CDtNavigationListData
                {
                    Id = i_tabId,
                    Title = i_tabName,
                    HeaderImageFileName = i_navigationTabItemElement.GetAttribute("imageFilePath")
                };
            }
            // Both data types get the same id, title and header image path; only the concrete
            // class differs, and that sets the tab's view type.
            return navigationData;
        }

        /// <summary>
        /// tabIndex is 1-based. With three tabs present, tabIndex 2 inserts at position 1 and
        /// tabIndex 3 inserts at position 2, before the current last tab. tabIndex 5 is beyond the
        /// count, so the tab is appended. With no tabs, every index appends.
        /// </summary>
        private static void insertNavigationTabItem(CDtLogicViewModel i_logicViewModel
                                       , CDtNavigationData i_navigationData, int i_tabIndexOrder)
        {
            // When the XML has a tab index that differs from the previous tab index or is outside the range of NavigationTabs
            int originalTabCount = i_logicViewModel.Agent.Browser.Status.NavigationTabs.Count;

            //Initial state
            if ((originalTabCount == 0) || (originalTabCount < i_tabIndexOrder))
            {
                // Appending covers indexes past the end, so gaps in the file's tabIndex values do
                // not cause an out-of-range insert.
                i_logicViewModel.Agent.NavigationHelper.AddNavigationData(i_navigationData);
            }
            else
            {
                i_logicViewModel.Agent.NavigationHelper.InsertNavigationData(i_tabIndexOrder - 1, i_navigationData);
            }
        }

        private static void setTabItemList(CDtNavigationData navigationData, XmlElement navigationTabItemElement
                                                     , CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());

                // Children are handled in document order, so a ToolTip after an ItemList is set
                // after the plug-in call.
                foreach (var child in navigationTabItemElement.ChildNodes)
                {
                    XmlElement element = child as XmlElement;
                    if (element != null)
                    {
                        // Specified file path.
                        if (element.Name.Equals("ToolTip"))
                        {
                            // Text string of ToolTip is acquired.
                            navigationData.Description = i_logicViewModel.Agent.FindResource(element.LastChild.Attributes[0].Value.Trim()) as string;
                        }
                        else if (element.Name.Equals("ItemList"))
                        {
                            // The fax library tab's data is fetched once in getTabId, and its root is
                            // added there, so it is not requested again here.
                            if (!DtTabId.FaxFolderTab.Equals(navigationData.Id))
                            {
                                // The returned collection is discarded here; only the plug-in call
                                // itself is wanted.
                                getInitialData(navigationData.Id, element, i_logicViewModel);
                            }
                        }
                    }
                }
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Looks only at the first element child of the ItemList. If it is an Item, the plug-in
        /// named by its plugInName attribute supplies the data. If the first element has any other
        /// name, the result is null. Non-element nodes before it are skipped.
        /// </summary>
        private static Collection<object> getInitialData(DtTabId i_tabId, XmlElement i_itemListElement
                                                                                , CDtLogicViewModel i_logicViewModel)
        {
            // Get Initial Data.
            foreach (var innerChild in i_itemListElement.ChildNodes)
            {
                XmlElement innerElement = innerChild as XmlElement;
                if (innerElement != null)
                {
                    if (!innerElement.Name.Equals("Item"))
                    {
                        // Later Item elements are never reached, because an Item returns straight
                        // away and anything else breaks out.
                        break;
                    }

                    string plugInName = innerElement.GetAttribute("plugInName");
                    // An Item without plugInName passes an empty string to the plug-in point
                    // manager, and the result depends on that manager.
                    return
                      i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetInitialData(plugInName,
                                                                                                          i_logicViewModel,
                                                                                                          i_tabId);
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Delete Cache.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        /// <param name="i_navigationTreeItem">NavigationTreeItem to be deleted.</param>
        public static void Execute(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationTreeItem)
        {
            // Logic Validation Check
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // DeleteCache is called again for as long as it returns true, so the loop runs until
            // the helper reports that nothing more is to be done.
            bool isNext = true;
            while (isNext)
            {

                deleteCacheDelegate deleteCacheDelegate =
                i_logicViewModel.Agent.NavigationHelper.DeleteCache;
                // The call goes through the agent's Invoke with a typed delegate; the result comes
                // back as object and is unboxed to bool.
                isNext = ((bool)i_logicViewModel.Agent.Invoke(deleteCacheDelegate, i_navigationTreeItem));
            }

            // Forced collection runs once, after the delete loop ends, and not after each call.
            CollectGarbageCollection();
        }

        /// <summary>
        /// Garbage Collection.
        /// </summary>
        public static void CollectGarbageCollection()
        {
            // The second Collect reclaims objects whose finalizers ran during
            // WaitForPendingFinalizers, which the first pass could only queue.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Update about NavigationTreeItem of BlankWindow.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        /// <param name="i_treeItemViewModel">Selected node.</param>
        /// <param name="i_isSetAddressBar">Whether to set address bar.</param>
        public static void UpdateByBlankWindow(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_treeItemViewModel, bool i_isSetAddressBar)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());

                if (i_logicViewModel == null)
                {
                    // A null view model is skipped silently here, unlike the methods that route
                    // null through ValidateArgument.
                    return;
                }

                if (i_isSetAddressBar)
                {
                    //Address Box
                    if (i_treeItemViewModel == null)
                    {
                        // The address is cleared only when no node is selected; with a node, the
                        // address is left as it is and only expanding mode is turned off.
                        i_logicViewModel.Agent.AddressHelper.SetCurrentAddress(null);
                    }
                    // Passing false for the requery flag means command states are not refreshed
                    // here.
                    SetAddressExpandingMode(i_logicViewModel, false, false);
                }

                //File List
                i_logicViewModel.Agent.FileListHelper.ClearFileListItems();
                // Clearing the column configuration together with the items leaves the file list
                // with no columns set.
                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;

                //Information Pane
                i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Update about NavigationTreeItem.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        /// <param name="i_isForce">Whether the setting is required even when the search tab is open?</param>
        /// <param name="i_selectTabId">Tab to be selected。</param>
        public static void SelectNavigationTreeViewTab(CDtLogicViewModel i_logicViewModel, bool i_isForce, DtTabId i_selectTabId)
        {
            // Validation Check
            if (null == i_logicViewModel)
            {
                return;
            }

            // With i_isForce true the fax library check is skipped and the tab is selected anyway.
            if (!i_isForce)
            {
                // Check with regard to following situations.
                // When the search result exists, the search tab is covered and the search window comes forward when the calendar tab is clicked.
                if (i_logicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
                {
                    return;
                }
            }

            //Logical tree
            if (DtNavigationType.Tree.Equals(i_logicViewModel.Agent.Browser.Status.SelectedNavigationTab.NavigationType))
            {
                //Item Type specified by Execute.
                Nullable<bool> checkResult = null;
                // checkResult has three states: true when the navigation pane has a focused item,
                // false when the file list is the current pane, null otherwise. hasSearchResult is
                // only evaluated in the file-list case.
                var hasSearchResult = false;

                if (null != CDtCabinetGetListCommon.GetNavigationFocusedItem(i_logicViewModel.Agent))
                {
                    checkResult = true;
                }
                else if (DtPaneType.FileList.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    checkResult = false;
                    // Check to see if a search result file list exists.
                    var fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(i_logicViewModel.Agent);
                    // A null list and an empty list both count as having no search result.
                    hasSearchResult = (fileListItems != null) && (fileListItems.Count > 0);
                }

                // The tab is selected and the navigation pane is made current before the saved
                // checks are used, so those checks reflect the state before selection.
                i_logicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(i_selectTabId);
                SetCurrentPane(i_logicViewModel.Agent, DtPaneType.Navigation);

                if (checkResult != true)
                {
                    // Runs for the false and null states, and sets the navigation pane again when
                    // a node is selected and the pane has changed since the call above.
                    if (null != i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode &&
                        !DtPaneType.Navigation.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane))
                    {
                        SetCurrentPane(i_logicViewModel.Agent, DtPaneType.Navigation);
                    }
                }
                else if (hasSearchResult)
                {
                    SetCurrentPane(i_logicViewModel.Agent, DtPaneType.FileList);
                }
            }
        }

        /// <summary>
        /// Set enable or disable of the address expand setting.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_isExpanding">Is expanding.</param>
        /// <param name="isRequerySuggest">Whether the CommandManager.InvalidateRequerySuggested event is generated.</param>
        public static void SetAddressExpandingMode(CDtLogicViewModel i_logicViewModel, bool i_isExpanding, bool isRequerySuggest)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            // The flag is always written, even when it already holds i_isExpanding.
            i_logicViewModel.LogicStatus.IsAddressExpanding = i_isExpanding;
            if (isRequerySuggest)
            {
                CDtUIAgent.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Remove a search result file list view.
        /// </summary>
        /// <param name="i_LogicViewModel">ViewModel that controls the logic.</param>
        /// <param name="i_browserType">Browser type.</param>
        /// <param name="i_selectedItemList">The list of the selected items.</param>
        /// <param name="i_executedItemList">The list of the executed items.</param>
        /// <param name="i_isSearchWindow">Have a search window been opened.</param>
        [CLSCompliant(false)]
        public static void RemoveSearchResultFileListView(CDtLogicViewModel i_LogicViewModel,DtBrowserType i_browserType, IList<CDtCopyItemData> i_selectedItemList, IList<CDtItem> i_executedItemList, bool i_isSearchWindow)
        {
            // Validation Check
            if (i_LogicViewModel == null)
            {
                // Nothing is done when the view model is null, while a null executed list is
                // routed through ValidateArgument.
                return;
            }

            if (i_executedItemList == null)
            {
                i_executedItemList = CDtBrowserUtility.ValidateArgument<IList<CDtItem>>(i_executedItemList, "i_executedItemList");
            }

            // When the Search agent exists and the type is Search, that agent both runs the
            // removal and owns the list. Otherwise the main agent runs it, and the search window's
            // agent is fetched only when i_isSearchWindow is true.
            CDtUIAgent targetAgent = i_LogicViewModel.GetTargetAgent(i_browserType);
            CDtUIAgent searchAgent = null;
            if (targetAgent != null && DtBrowserType.Search.Equals(i_browserType))
            {
                searchAgent = targetAgent;
            }
            else
            {
                targetAgent = i_LogicViewModel.Agent;

                //refreshed target is searchWindow
                if (i_isSearchWindow)
                {
                    searchAgent = i_LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                }
            }

            // With no search agent, for example a non-Search type and i_isSearchWindow false, or
            // with no selection, nothing is removed.
            if ((searchAgent == null) || (i_selectedItemList == null))
            {
                return;
            }

            //Cloning is executed because handling items are deleted.
            var splitKey = new string[] { "/" };

            IList<CDtCopyItemData> clonedSelectedItemList = new Collection<CDtCopyItemData>();
            foreach (CDtCopyItemData i_selectedListItem in i_selectedItemList)
            {
                // Paths are compared segment by segment. Empty entries are dropped, so "/a//b/"
                // and "a/b" both split to [a, b].
                var selectedRegexp = i_selectedListItem.FilePath.Split(splitKey, StringSplitOptions.RemoveEmptyEntries);
                foreach (CDtItem i_executedItem in i_executedItemList)
                {
                    var executedRegexp = i_executedItem.Location.Split(splitKey, StringSplitOptions.RemoveEmptyEntries);
                    // A shorter executed path matches only when it is a folder and all of its
                    // segments equal the first segments of the selected path, ignoring case. For
                    // example, folder "/A/b" keeps selected "/a/b/c.txt", while a file at "/a/b"
                    // does not.
                    if (executedRegexp.Length < selectedRegexp.Length)
                    {
                        if (DtItemType.FOLDER.Equals(i_executedItem.FileType))
                        {
                            bool isMatched = true;
                            for (int idx = 0; idx < executedRegexp.Length; idx++)
                            {
                                if (!executedRegexp[idx].Equals(selectedRegexp[idx], StringComparison.OrdinalIgnoreCase))
                                {
                                    isMatched = false;
                                    break;
                                }
                            }
                            if (!isMatched)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                        // Each selected item is added at most once, because the break leaves the
                        // executed-item loop on the first match.
                        clonedSelectedItemList.Add(i_selectedListItem);
                        break;
                    }
                    // Paths of equal length match on exact segment equality, ignoring case,
                    // whatever the executed item's type.
                    if (executedRegexp.Length == selectedRegexp.Length)
                    {
                        bool isMatched = true;
                        for (int idx = 0; idx < executedRegexp.Length; idx++)
                        {
                            if (!executedRegexp[idx].Equals(selectedRegexp[idx], StringComparison.OrdinalIgnoreCase))
                            {
                                isMatched = false;
                                break;
                            }
                        }
                        if (isMatched)
                        {
                            clonedSelectedItemList.Add(i_selectedListItem);
                            break;
                        }
                    }
                }
            }

            removeFileListViewDelegate removeFileListViewDelegate = removeFileListView;
            // The matched items and the search agent are handed to removeFileListView through the
            // target agent's Invoke.
            targetAgent.Invoke(removeFileListViewDelegate, searchAgent, clonedSelectedItemList);
        }

        /// <summary>
        /// Rebuilds each copy entry as a file or folder item, wraps it, and flags the wrapper as a
        /// search result before asking the search agent's FileListHelper to remove the wrappers.
        /// </summary>
        private static void removeFileListView(CDtUIAgent i_searchAgent, IList<CDtCopyItemData> i_copyItemDataList)
        {
            IList<IDtViewItemInfo> itemList = new List<IDtViewItemInfo>();
            // When the search agent has no file-list items, the copy list is not read and nothing
            // is removed.
            if (i_searchAgent.Browser.Status.FileListItems != null)
            {
                foreach (var copyItemData in i_copyItemDataList)
                {
                    var item = createItem(copyItemData);
                    IDtViewItemInfo itemwrapper = null;
                    if (DtItemType.FILE.Equals(item.FileType))
                    {
                        itemwrapper = CDtFileItemWrapper.CreateInstance(item as CDtFileItem); ;
                    }
                    else if (DtItemType.FOLDER.Equals(item.FileType))
                    {
                        // Folder wrappers need a thumbnails request; a new, empty one is created
                        // for each folder.
                        itemwrapper = CDtFolderItemWrapper.CreateInstance(item as CDtFolderItem, new CDtThumbnailsRequest());
                    }
                    if (itemwrapper != null)
                    {
                        itemwrapper.IsSearchResult = true;
                        itemList.Add(itemwrapper);
                    }
                }

                // RemoveFileListItems is not called when no wrapper was built.
                if (itemList.Count != 0)
                {
                    i_searchAgent.FileListHelper.RemoveFileListItems(itemList);
                }
            }
        }

        /// <summary>
        /// Maps DtFileType.File and Folder to the matching item created from the copy's path; any
        /// other type gives null.
        /// </summary>
        private static CDtItem createItem(CDtCopyItemData i_copyItemData)
        {
            CDtItem returnItem = null;

            if (DtFileType.File.Equals(i_copyItemData.FileType))
            {
                returnItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
            }
            else if (DtFileType.Folder.Equals(i_copyItemData.FileType))
            {
                returnItem = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
            }
            return returnItem;
        }

        /// <summary>
        /// Set CurrentPane.
        /// </summary>
        /// <param name="i_agent">The UI Agent.</param>
        /// <param name="i_paneType">To set pane type.</param>
        public static void SetCurrentPane(CDtUIAgent i_agent, DtPaneType i_paneType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(),
                "DtPaneType={0}", i_paneType);

                if (i_agent == null)
                {
                    return;
                }

                // Setting the pane to Unknown first means that choosing the pane that is already
                // current still produces a change of value in the assignment that follows.
                if (i_paneType.Equals(i_agent.Browser.Status.CurrentPane))
                {
                    i_agent.Browser.Status.CurrentPane = DtPaneType.Unknown;
                }
                //Specify pane type.
                i_agent.Browser.Status.CurrentPane = i_paneType;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Unselect All FileList.
        /// </summary>
        public static void UnselectAllFileList(IDtBrowserViewModel i_browserViewModel)
        {
            if (i_browserViewModel == null || i_browserViewModel.Status == null)
            {
                return;
            }

            // Selection is cleared by passing a new empty collection and not null.
            i_browserViewModel.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>());
        }

        /// <summary>
        /// Create Command Parameter
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_commandId">Coomand ID</param>
        /// <param name="i_isSync">Transmission method</param>
        /// <returns>CDtCommandParameter</returns>
        public static CDtCommandParameter CreateCommandParameter(CDtCommandParameter i_commandParameter, DtCommandId i_commandId, bool i_isSync)
        {
            // The new parameter is built from the given id and sync flag, and then takes target
            // items, calling id and browser type from i_commandParameter through
            // setCommandParameter.
            CDtCommandParameter commandParameter = new CDtCommandParameter(i_commandId, i_isSync);
            setCommandParameter(i_commandParameter, commandParameter);
            return commandParameter;
        }

        /// <summary>
        /// Create Command Parameter for ItemOpen
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_address">Address</param>
        /// <returns>CDtCommandParameter</returns>
        public static CDtCommandParameter CreateItemOpenParameter(CDtCommandParameter i_commandParameter, string i_address)
        {
            CDtCommandParameter<CDtOpenArgs> commandParameter = null;

            // Returns null when there is no source parameter or the address is null or empty.
            if (i_commandParameter == null || string.IsNullOrEmpty(i_address))
            {
                return commandParameter;
            }

            CDtOpenArgs tmpOpenArgs = new CDtOpenArgs();
            tmpOpenArgs.Address = i_address;
            // The open trigger type is carried over only when the source parameter is itself an
            // open command parameter; otherwise the new args keep their default.
            CDtCommandParameter<CDtOpenArgs> commandInfo = i_commandParameter as CDtCommandParameter<CDtOpenArgs>;
            if (null != commandInfo)
            {
                tmpOpenArgs.OpenTriggerType = commandInfo.Args.OpenTriggerType;
            }
            // The ItemOpen parameter is always created with the sync flag false.
            commandParameter = new CDtCommandParameter<CDtOpenArgs>(DtCommandId.ItemOpen, false, tmpOpenArgs);
            setCommandParameter(i_commandParameter, commandParameter);
            return commandParameter;
        }

        /// <summary>
        /// Create Command Parameter for AddressExpandForSystem
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_isInvoke">If true, execute the synchronous processing. If false, execute the asynchronous processing.</param>
        /// <param name="i_isFocus">Whether the completion procedure of AddressExpandForSystem sets "Navigation Pane" with focus.</param>
        /// <param name="i_address">Address</param>
        /// <param name="i_rootAddress">Cabinet Address</param>
        /// <returns>CDtCommandParameter</returns>
        public static CDtCommandParameter CreateAddressExpandForSystemParameter(CDtCommandParameter i_commandParameter, bool i_isInvoke, bool i_isFocus, string i_address, string i_rootAddress)
        {
            CDtCommandParameter<object[]> commandParameter = null;

            // An empty root address is accepted; only a null one returns null, while the address
            // must be non-empty.
            if (string.IsNullOrEmpty(i_address) || i_rootAddress == null)
            {
                return commandParameter;
            }

            // The three values are packed by position: invoke flag, address, root address.
            object[] tmmArgs = new object[]
                                 {
                                   i_isInvoke, i_address, i_rootAddress
                                 };
            commandParameter = new CDtCommandParameter<object[]>(
                                         DtCommandId.AddressExpandForSystem,
                                         i_commandParameter == null ? DtBrowserType.None : i_commandParameter.BrowserType,
                                         false,
                                         i_isFocus,
                                         tmmArgs);
            setCommandParameter(i_commandParameter, commandParameter);
            return commandParameter;
        }

        /// <summary>
        /// Copies the source's id into CallingId, its browser type, and appends each of its target
        /// items to the new parameter's list. When the source has no TargetItems list, nothing is
        /// copied at all, not even the id or browser type.
        /// </summary>
        internal static void setCommandParameter(CDtCommandParameter i_beforeParameter, CDtCommandParameter io_afterParameter)
        {
            if (i_beforeParameter == null || io_afterParameter == null || i_beforeParameter.TargetItems == null)
            {
                return;
            }

            io_afterParameter.CallingId = i_beforeParameter.Id;
            io_afterParameter.BrowserType = i_beforeParameter.BrowserType;

            foreach (IDtViewItemInfo viewInfo in i_beforeParameter.TargetItems)
            {
                // Items are appended to the target's list, so items it already holds are kept.
                io_afterParameter.TargetItems.Add(viewInfo);
            }
        }

        /// <summary>
        /// Failure Case AddressBarHistoryItem
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        public static void FailureCaseAddressBarHistoryItem(CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // History addition permission state setting.
            if (i_logicViewModel.Agent.AddressHelper.CanInputHistoryAdd)
            {
                i_logicViewModel.Agent.AddressHelper.CanInputHistoryAdd = false;
            }
            if (!i_logicViewModel.Agent.AddressHelper.CanHistoryAdd)
            {
                i_logicViewModel.Agent.AddressHelper.CanHistoryAdd = true;
            }
        }

        /// <summary>
        /// To init the CheckBox of TreeItem.
        /// </summary>
        /// <param name="io_viewModel">ViewModel</param>
        /// <param name="i_dbManagerCrawlScopeSettingDialogData">The CDtDBManagerCrawlScopeSettingDialogData.</param>
        public static void InitializeCheckBox(CDtTreeItemViewModel io_viewModel, CDtDBManagerCrawlScopeSettingDialogData i_dbManagerCrawlScopeSettingDialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());

                // Any missing item, root, view item or dialog data leaves the check box untouched.
                if (io_viewModel == null || io_viewModel.ViewItem == null || io_viewModel.RootNode == null || io_viewModel.RootNode.ViewItem == null || i_dbManagerCrawlScopeSettingDialogData == null)
                {
                    return;
                }

                // The same separator-concatenated address is used for both exclude-list checks
                // below.
                var tempAddress = CDtBrowserPathUtility.ConcatSeparator(io_viewModel.ViewItem.Address);

                // The initial exclude list is checked against the item's address within its root's
                // address.
                var isInitialCrawlExcludeFolder = i_dbManagerCrawlScopeSettingDialogData.ContainsInitialCrawlExcludeFolderList(tempAddress, io_viewModel.RootNode.ViewItem.Address);

                Nullable<bool> parentIsChecked = null;
                if (null != io_viewModel.ParentNode)
                {
                    // A root node has no parent, so null is passed and the dialog data decides the
                    // state without a parent value.
                    parentIsChecked = io_viewModel.ParentNode.IsChecked;
                }

                var isChecked = i_dbManagerCrawlScopeSettingDialogData.ContainsUserSettingCrawlExcludeFolderList(tempAddress,
                        parentIsChecked, io_viewModel.RootNode.ViewItem.Address);

                // The dialog data and the initial-exclude flag are stored on the node before
                // SetIsChecked runs.
                io_viewModel.DBManagerCrawlScopeSettingDialogData = i_dbManagerCrawlScopeSettingDialogData;
                io_viewModel.IsInitialCrawlExcludeFolder = isInitialCrawlExcludeFolder;
                io_viewModel.SetIsChecked(isChecked, false, false, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Gets the reduce large paper size.
        /// </summary>
        /// <returns> Size of the paper.</returns>
        public static Size GetReduceLargePaperSize()
        {
            Size paperSize = new Size();
            // Without an import paper setting the result is an empty Size with width and height 0.
            if (CDtOutputSystemSettingsManager.ImportPaper != null)
            {
                paperSize = new Size(CDtOutputSystemSettingsManager.ImportPaper.Width, CDtOutputSystemSettingsManager.ImportPaper.Height);
            }

            return paperSize;
        }

        /// <summary>
        /// Get the file path by direct reference.
        /// </summary>
        /// <param name="i_viewItemInfo">The view item info.</param>
        /// <param name="i_location">The location.</param>
        /// <returns>The file path by direct reference.</returns>
        public static string GetCPDFLSaveFilePath(IDtViewItemInfo i_viewItemInfo, string i_location)
        {
            string fileName = string.Empty;
            try
            {
                var cabinet = i_viewItemInfo as CDtCabinet;
                // A path is produced only for a cabinet that has a protocol handler and uses
                // direct file reference; any other item gives an empty string.
                if (cabinet != null && cabinet.ProtocolHandler != null && cabinet.FileDirectReference)
                {
                    CDtFileItem item = CDtCommonDataUtility.CreateFileItem(i_location);
                    fileName = cabinet.GetDirectReferencePath(item);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the empty string is returned, since fileName is
                // assigned only after GetDirectReferencePath returns.
                CDtDefines.Logger.LogErrorException(ex);
            }

            return fileName;
        }

        /// <summary>
        /// Determines whether the file name is visble.
        /// </summary>
        /// <param name="i_rootItemInfo">The root item info.</param>
        /// <returns>True of False.</returns>
        [CLSCompliant(false)]
        public static bool IsVisbleFileName(IDtRootItemInfo i_rootItemInfo)
        {
            bool isVisbleFileName = true;

            // A null root counts as visible; only a root flagged IsThereforeLibrary hides the file
            // name.
            if (i_rootItemInfo != null && i_rootItemInfo.IsThereforeLibrary)
            {
                isVisbleFileName = false;
            }

            return isVisbleFileName;
        }

        /// <summary>
        /// save column info.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel that controls the logic.</param>
        public static void SaveColumnInfo(CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel != null)
            {
                // Saving goes through the navigation-pane plug-in point manager, the same manager
                // that supplies tab initial data.
                i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().SaveUserSettings();
            }
        }
        #endregion


        #region delegates
        private delegate bool clearSearchResultDelegate();
        /// <summary>
        /// Typed delegates let the agent's Invoke be given a method together with its arguments.
        /// </summary>
        private delegate bool deleteCacheDelegate(CDtTreeItemViewModel i_nonDeleteTargetItem);
        private delegate void removeFileListViewDelegate(CDtUIAgent i_searchAgent, IList<CDtCopyItemData> i_copyItemDataList);
        #endregion
    }
}
