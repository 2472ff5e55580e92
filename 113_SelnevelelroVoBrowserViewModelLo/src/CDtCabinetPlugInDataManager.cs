/*
 * Builds on first request, and then keeps, the grid view managers, property item selector and fax
 * library filter list used by the cabinet plug-in's view model logic, and creates navigation pane
 * tree items whose root links depend on the item's type. Most lazy getters pass the logic view
 * model given to the constructor into what they create, so the instance should be built with that
 * model before these members are read. The fax filter list comes from an XML file in the neutral
 * data folder, with titles looked up in the running WPF application's resources. The delay timer
 * interval is a process-wide static value read once from the plug-in properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls;

using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Responsible for provinding access to the required class
    /// </summary>
    public class CDtCabinetPlugInDataManager
    {
        #region " Consts"

        // ****************************************************
        // Member Variables (Private)
        // ****************************************************
#pragma warning disable 1591
        private CDtSiteGridViewManager m_siteGridViewManager;
        private CDtCabinetGridViewManager m_cabinetGridViewManager;
        private CDtRecycleBinGridViewManager m_recycleBinGridViewManager;
        private CDtCategoryRecycleBinGridViewManager m_categoryRecycleBinGridViewManager;
        private CDtCheckoutFolderGridViewManager m_checkoutFolderGridViewManager;
        private CDtWorkingFolderGridViewManager m_workingFolderGridViewManager;
        private CDtSearchGridViewManager m_searchGridViewManager;
        private CDtPropertyItemsSelector m_propertyItemsSelector;
        private IList<CDtFaxLibraryFilterData> m_faxLibraryFilterDataList;

        /// <summary>
        /// Set only by the one-argument constructor; with the parameterless constructor it stays
        /// null, and that null is what the getters pass on.
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;
#pragma warning restore 1591

        #endregion " Consts"

        #region " Methods"

        /// <summary>
        /// Which return an instance of the Site Grid View
        /// </summary>
        public CDtSiteGridViewManager SiteGridViewManager
        {
            get
            {
                // The manager is created on first access and then reused, so CreateGridView runs
                // only once per instance, right after construction.
                if (m_siteGridViewManager == null)
                {
                    m_siteGridViewManager = new CDtSiteGridViewManager();
                    m_siteGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_siteGridViewManager;
            }
        }

        /// <summary>
        /// Which return an instance of the Cabinet Grid View
        /// </summary>
        public CDtCabinetGridViewManager CabinetGridViewManager
        {
            get
            {
                if (m_cabinetGridViewManager == null)
                {
                    m_cabinetGridViewManager = new CDtCabinetGridViewManager();
                    // The search grid manager is built from this same instance, so replacing it
                    // here would also affect search.
                    m_cabinetGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_cabinetGridViewManager;
            }
        }

        /// <summary>
        /// Gets an instance of the recycle bin grid view
        /// </summary>
        public CDtRecycleBinGridViewManager RecycleBinGridViewManager
        {
            get
            {
                if (m_recycleBinGridViewManager == null)
                {
                    m_recycleBinGridViewManager = new CDtRecycleBinGridViewManager();
                    m_recycleBinGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_recycleBinGridViewManager;
            }
        }

        /// <summary>
        /// Gets an instance of the category recycle bin grid view
        /// </summary>
        public CDtCategoryRecycleBinGridViewManager CategoryRecycleBinGridViewManager
        {
            get
            {
                if (m_categoryRecycleBinGridViewManager == null)
                {
                    m_categoryRecycleBinGridViewManager = new CDtCategoryRecycleBinGridViewManager();
                    m_categoryRecycleBinGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_categoryRecycleBinGridViewManager;
            }
        }

        /// <summary>
        /// Gets an instance of the checkout folder grid view
        /// </summary>
        public CDtCheckoutFolderGridViewManager CheckoutFolderGridViewManager
        {
            get
            {
                if (m_checkoutFolderGridViewManager == null)
                {
                    m_checkoutFolderGridViewManager = new CDtCheckoutFolderGridViewManager();
                    m_checkoutFolderGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_checkoutFolderGridViewManager;
            }
        }

        /// <summary>
        /// Gets an instance of the working folder grid view
        /// </summary>
        public CDtWorkingFolderGridViewManager WorkingFolderGridViewManager
        {
            get
            {
                if (m_workingFolderGridViewManager == null)
                {
                    m_workingFolderGridViewManager = new CDtWorkingFolderGridViewManager();
                    m_workingFolderGridViewManager.CreateGridView(m_logicViewModel);
                }
                return m_workingFolderGridViewManager;
            }
        }

        /// <summary>
        /// Gets the instance of the search grid view
        /// </summary>
        public CDtSearchGridViewManager SearchGridViewManager
        {
            get
            {
                if (m_searchGridViewManager == null)
                {
                    // The search manager takes the cabinet grid manager instead of the logic view
                    // model, so reading this property first also builds and initialises the
                    // cabinet grid; no CreateGridView call is made for the search manager itself.
                    m_searchGridViewManager = new CDtSearchGridViewManager(this.CabinetGridViewManager);
                }

                return m_searchGridViewManager;
            }
        }

        /// <summary>
        /// Property Items Selector
        /// </summary>
        public CDtPropertyItemsSelector PropertyItemsSelector
        {
            get
            {
                if (m_propertyItemsSelector == null)
                {
                    // Unlike the grid managers, the selector receives the logic view model through
                    // its constructor and has no separate create step.
                    m_propertyItemsSelector = new CDtPropertyItemsSelector(m_logicViewModel);
                }
                return m_propertyItemsSelector;
            }
        }

        /// <summary>
        /// Property Update Delay Timer Interval
        /// </summary>
        public static int DelayTimerInterval
        {
            get
            {
                // The default is assigned before parsing so that any parse failure below leaves
                // 300 in place rather than -1.
                if (s_delayTimerInterval == -1)
                {
                    // Definition of default
                    s_delayTimerInterval = CDtCabinetPlugInProperties.PROPERTYUPDATE_DELAYTIMERINTERVAL_DEFAULT_NUMERICVALUE;

                    try
                    {
                        // Example: a configured value of "450" gives 450; "abc" raises
                        // FormatException and "99999999999" raises OverflowException, and both are
                        // logged while the default 300 assigned above is kept. The invariant
                        // culture keeps the parse independent of the user's regional settings.
                        s_delayTimerInterval = int.Parse(
                            CDtCabinetPlugInProperties.Instance.GetProperty("PropertyUpdate.DelayTimerInterval", "300"),
                            System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.ArgumentException ex)
                    {
                        // A null string from the property lookup reaches this handler as
                        // ArgumentNullException, which derives from ArgumentException.
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    catch (System.FormatException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    catch (System.OverflowException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
                // After a failed parse the value is the default rather than -1, so the properties
                // are not consulted again.
                return s_delayTimerInterval;
            }
        }

        /// <summary>
        /// On version history dialog restore version event handler
        /// </summary>
        public IDtDialogEventHandlers VersionHistoryDialogRestoreVersionEventHandler
        {
            get;
            set;
        }

        /// <summary>
        /// On version history dialog download version event handler
        /// </summary>
        public IDtDialogEventHandlers VersionHistoryDialogDownloadVersionEventHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Version command parameter[Common]
        /// </summary>
        public CDtCommandParameter VersionCommandParameter
        {
            get;
            set;
        }

        /// <summary>
        /// ＦＡＸライブラリフィルタリスト
        /// </summary>
        public IList<CDtFaxLibraryFilterData> FaxLibraryFilterDataList
        {
            get
            {
                if (m_faxLibraryFilterDataList == null)
                {
                    // A failed load returns null and leaves the field null, so each later access
                    // tries the file again and the caller may receive null.
                    m_faxLibraryFilterDataList = createFaxLibraryFilterList(
                        CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + CDtCabinetPlugInConstants.FAXLIBRARY_FILTER_ITEM_LIST_XML_NAME);
                }
                return m_faxLibraryFilterDataList;
            }
        }

        /// <summary>
        /// Parses the filter list file into one filter entry per FilterItem element, in document
        /// order. Any exception while loading or parsing is logged and turns the whole result into
        /// null, discarding entries already read, so callers get either the complete list or null
        /// rather than a partial one.
        /// </summary>
        private static IList<CDtFaxLibraryFilterData> createFaxLibraryFilterList(string i_path)
        {
            IList<CDtFaxLibraryFilterData> faxLibraryFilterDataList = new List<CDtFaxLibraryFilterData>();

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                CDtXmlFileAccess xmlFile = new CDtXmlFileAccess();
                // The document is filled through the ref parameter; any exception thrown while
                // loading lands in the catch below.
                xmlFile.LoadXmlFile(ref xmlDoc, i_path);

                // Gets the FilterItems element.
                XmlNode node = xmlDoc.DocumentElement;
                // The root element must be named FilterItems; otherwise a FormatException is
                // thrown, caught below, and the method returns null.
                if ((null == node) || (!node.Name.Equals("FilterItems")))
                {
                    throw new FormatException(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}", "FilterItems data don't exist."));
                }

                // Get FilterItem.
                foreach (XmlNode itemNode in node.ChildNodes)
                {

                    // A fresh condition list is made for each item; it stays empty when the Id
                    // attribute is absent or names None.
                    Collection<CDtFaxLibraryFilterCondition> faxLibraryFilterConditionList = new Collection<CDtFaxLibraryFilterCondition>();

                    //--- メンバ初期化
                    DtFaxFilterType faxFilterId = DtFaxFilterType.None; 
                    // Remains null when the item has no DynamicResource child or its key does not
                    // map to a string resource.
                    string title = null;

                    //--- XMLからデータ取得
                    if (itemNode.Name.Equals("FilterItem"))
                    {
                        // FilterItem's Id attribute
                        XmlNode itemIdAttribute = itemNode.Attributes.GetNamedItem("Id");
                        // Enum.Parse is case-sensitive and throws ArgumentException for text that
                        // is neither a member name nor a number, which makes the whole result null
                        // through the catch. Without an Id attribute the item is still added, with
                        // no conditions.
                        if (null != itemIdAttribute)
                        {
                            // FilterItem's Id attribute's value
                            faxFilterId = (DtFaxFilterType)Enum.Parse(typeof(DtFaxFilterType), itemIdAttribute.Value);

                            // An Id of None adds no condition, so the entry carries an empty
                            // condition list.
                            if (!DtFaxFilterType.None.Equals(faxFilterId))
                            {
                                CDtFaxLibraryFilterCondition faxLibraryFilter = new CDtFaxLibraryFilterCondition(faxFilterId);
                                faxLibraryFilterConditionList.Add(faxLibraryFilter);
                            }
                        }

                        // FilterItem Node's child nodes extraction
                        foreach (XmlNode childNode in itemNode)
                        {
                            // Is this child node "DynamicResource"?
                            if (true == childNode.Name.Equals("DynamicResource"))
                            {
                                // set String Table's value[DynamicResource]
                                title = Application.Current.Resources[childNode.Attributes[0].Value.Trim()] as string;
                                // Stopping here means only the first DynamicResource child
                                // supplies the title; its first attribute, whatever its name, is
                                // trimmed and used as the resource key. If Application.Current is
                                // null, the lookup throws and the whole list becomes null.
                                break;
                            }
                        } // end foreach

                        // Every FilterItem produces an entry, even one with a null title and no
                        // conditions, and the flag passed is false for each.
                        var faxLibraryFilterData = new CDtFaxLibraryFilterData(title, false, faxLibraryFilterConditionList);
                        faxLibraryFilterDataList.Add(faxLibraryFilterData);
                    }
                } // end foreach
            }
            catch (Exception ex)
            {
                // Catching Exception covers file, XML, enum and resource lookup failures alike.
                CDtDefines.Logger.LogErrorException(ex);
                faxLibraryFilterDataList = null;
            }

            return faxLibraryFilterDataList;
        }

        #endregion

        /// <summary>
        /// Creates a new instance of the data manager.
        /// </summary>
        public CDtCabinetPlugInDataManager()
            : base()
        {
        }

        /// <summary>
        /// Cabinet Plug In Data Manager
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        public CDtCabinetPlugInDataManager(CDtLogicViewModel i_logicViewModel)
            : base()
        {
            // This is the only place the logic view model is set; the grid view getters, the
            // selector and the crawl-scope branch below depend on it.
            m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// Static and shared by every instance; -1 means the interval has not been read yet.
        /// </summary>
        private static int s_delayTimerInterval = -1;


        /// <summary>
        /// Navigation Pane Directory Item creation
        /// </summary>
        /// <param name="i_parentTreeItemViewModel"></param>
        /// <param name="i_viewItemInfo"></param>
        /// <param name="i_browserType"></param>
        public CDtTreeItemViewModel CreateNavigationPaneDirectoryItem(CDtTreeItemViewModel i_parentTreeItemViewModel,
            IDtViewItemInfo i_viewItemInfo, DtBrowserType i_browserType)
        {
            // A null argument is replaced by whatever ValidateArgument returns, and a non-null
            // argument is used as given.
            if (i_parentTreeItemViewModel == null)
            {
                i_parentTreeItemViewModel = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_parentTreeItemViewModel, "i_parentTreeItemViewModel");
            }
            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            // Example: a total maximum of 5000 becomes 5002 for a fax library item; every other
            // item type uses the value unchanged.
            int v_maxItemCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
            if (DtViewItemInfoType.FaxLibrary.Equals(i_viewItemInfo.ViewItemInfoType))
            {
                v_maxItemCount = v_maxItemCount + 2;
            }

            var treeItemViewModel = new CDtTreeItemViewModel(i_parentTreeItemViewModel, i_viewItemInfo, false, v_maxItemCount, i_browserType, true);

            // Each branch compares the exact runtime type, so a subclass of a listed type matches
            // no branch, and neither does an unlisted type; in both cases no root links are
            // assigned here.
            if (typeof(CDtCabinet).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = treeItemViewModel;
                // The cabinet becomes its own logical root, so child items that copy the parent's
                // logical root resolve to this cabinet. Its physical root comes from the parent
                // when there is one, and is the cabinet itself otherwise.
                if (i_parentTreeItemViewModel != null)
                {
                    treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
                }
                else
                {
                    treeItemViewModel.RootNode = treeItemViewModel;
                }
            }
            else if (typeof(CDtSite).Equals(i_viewItemInfo.GetType()))
            {
                // A site sets no logical root, so children that copy it from this item also get
                // null.
                treeItemViewModel.LogicalRootNode = null;
                if (i_parentTreeItemViewModel != null)
                {
                    treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
                }
                else
                {
                    treeItemViewModel.RootNode = treeItemViewModel;
                }
            }
            else if (typeof(CDtSearchItemWrapper).Equals(i_viewItemInfo.GetType()))
            {
                // These child kinds copy both roots from the parent and read them from it
                // directly, so they rely on a non-null parent.
                treeItemViewModel.LogicalRootNode = i_parentTreeItemViewModel.LogicalRootNode;
                treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
            }
            else if (typeof(CDtFolderItemWrapper).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = i_parentTreeItemViewModel.LogicalRootNode;
                treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
            }
            else if (typeof(CDtRecycleBin).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = i_parentTreeItemViewModel.LogicalRootNode;
                treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
            }
            else if (typeof(CDtCheckoutFolder).Equals(i_viewItemInfo.GetType()))
            {
                // Checkout folder, working folder and unconfirmed root items become their own
                // logical and physical roots, even when a parent is given.
                treeItemViewModel.LogicalRootNode = treeItemViewModel;
                treeItemViewModel.RootNode = treeItemViewModel;
            }
            else if (typeof(CDtWorkingFolder).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = treeItemViewModel;
                treeItemViewModel.RootNode = treeItemViewModel;
            }
            else if (typeof(CDtUnconfirmedRootItemInfo).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = treeItemViewModel;
                treeItemViewModel.RootNode = treeItemViewModel;
            }
            else if (typeof(CDtCategory).Equals(i_viewItemInfo.GetType()))
            {
                // Categories are handled like cabinets: each is its own logical root, and the
                // physical root is taken from the parent when there is one.
                treeItemViewModel.LogicalRootNode = treeItemViewModel;
                if (i_parentTreeItemViewModel != null)
                {
                    treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
                }
                else
                {
                    treeItemViewModel.RootNode = treeItemViewModel;
                }
            }
            else if (typeof(CDtCategorySearchItemWrapper).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = i_parentTreeItemViewModel.LogicalRootNode;
                treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
            }
            else if (typeof(CDtCategoryRecycleBin).Equals(i_viewItemInfo.GetType()))
            {
                treeItemViewModel.LogicalRootNode = i_parentTreeItemViewModel.LogicalRootNode;
                treeItemViewModel.RootNode = i_parentTreeItemViewModel.RootNode;
            }

            // Only for the crawl scope settings dialog are the item's check boxes initialised,
            // from dialog data reached through the logic view model, so that model must be set for
            // this browser type.
            if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_browserType))
            {
                // Set the default value of the crawl target
                CDtLogicViewModelUtility.InitializeCheckBox(treeItemViewModel,
                    m_logicViewModel.Agent.Browser.DBManagerCrawlScopeSettingDialogData);
            }

            return treeItemViewModel;
        }

    }
}
