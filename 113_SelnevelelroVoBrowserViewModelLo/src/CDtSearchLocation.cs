/*
 * Keeps the library root, cabinet and tree item that a search targets, connects to the library
 * when needed, and derives search-capability flags from the held cabinet. ConnectedLibrary drops
 * stale state through initializeLocationData and may reload the library through getLibrary. It
 * then resolves the cabinet of an already connected root, or connects through
 * ConnectedLibraryASync, which runs the connect on a BackgroundWorker and pumps events until the
 * completion handler or SetCancelConnectedLibraryASync sets IsConnectCompleted. RootItemInfo,
 * Cabinet and LibraryTreeViewItem are shared state rewritten by ConnectedLibrary,
 * IsLibraryConnected, GetTargetTreeItemViewModel and InitializedListener, each of which ends by
 * pushing CanIndexSearchEasyMode to the agent's search view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索Locationのマネージャである。
    /// Location情報を保持。
    /// 初期表示Location設定。
    /// 取得。
    /// 検索条件Locationチェック。
    /// イベントなどで、Locationが変更されたか検知。
    /// </summary>
    public class CDtSearchLocation
    {
        /// <summary>
        /// 非同期接続時のオーナーウィンドウ情報
        /// </summary>
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;

        /// <summary>
        /// 検索マネージャの種類
        /// </summary>
        private DtSearchManagerTypes m_searchManagerType;

        /// <summary>
        /// 非同期接続するライブラリ情報
        /// </summary>
        private IDtRootItemInfo m_rootItemInfoASync;

        /// <summary>
        /// ユーザー選択した検索場所
        /// </summary>
        private CDtTreeItemViewModel m_searchLocationTreeItem;

        /// <summary>
        /// 検索実行時の現在位置
        /// </summary>
        private CDtTreeItemViewModel m_searchingCurrentLocationTreeItem;

        /// <summary>
        /// 接続結果
        /// </summary>
        public CDtResultData ConnectResult { get; private set; }

        /// <summary>
        /// 接続が完了しているかのフラグ
        /// </summary>
        public bool IsConnectCompleted { get; private set; }

        /// <summary>
        /// 接続の確認中のフラグ
        /// </summary>
        public bool IsConnectEvent { get; private set; }

        /// <summary>
        /// このマネージャが保持する検索条件データ
        /// </summary>
        public CDtSearchConditionData SearchConditionData { get; private set; }

        /// <summary>
        /// キャビネット情報
        /// </summary>
        public CDtCabinet Cabinet { get; private set; }

        /// <summary>
        /// ライブラリ情報
        /// </summary>
        [CLSCompliant(false)]
        public IDtRootItemInfo RootItemInfo { get; private set; }

        /// <summary>
        /// この検索マネージャが持っているツリーアイテム情報
        /// </summary>
        public CDtTreeItemViewModel LibraryTreeViewItem { get; private set; }

        /// <summary>
        /// ルートアドレス
        /// </summary>
        public string RootAddress 
        {
            // Gives an empty string rather than null when no library is held;
            // initializeLocationData compares the requested library against this value.
            get
            {
                string address = string.Empty;
                if (RootItemInfo != null)
                {
                    address = RootItemInfo.Address;
                }
                return address;
            }
        }

        /// <summary>
        /// キャビネットのアドレス
        /// </summary>
        public string CabinetAddress 
        {
            // Gives an empty string when no cabinet is held.
            get
            {
                string address = string.Empty;
                if (Cabinet != null)
                {
                    address = Cabinet.Address;
                }
                return address;
            }
        }

        /// <summary>
        /// 属性検索の可否を取得する
        /// </summary>
        public bool CanAttributeSearch
        {
            // Delegates to the static helper so other cabinets can be judged the same way. It is
            // false with no cabinet, with a disconnected cabinet, or with a category cabinet.
            get
            {
                return GetCanAttributeSearch(Cabinet);
            }
        }

        /// <summary>
        /// 属性直接検索の可否を取得する
        /// </summary>
        public bool CanAttributeSearchDirectly
        {
            get
            {
                return GetCanAttributeSearchDirectly(Cabinet);
            }
        }

        /// <summary>
        /// 属性詳細検索の可否を取得する
        /// </summary>
        public bool? CanAttributeSearchDetail
        {
            get
            {
                // Three-state result: null means there is no connected cabinet to judge, false
                // means a category cabinet (IsThereforeLibrary), and otherwise it is the cabinet's
                // own attribute-search flag.
                if (Cabinet != null && Cabinet.IsConnected)
                {
                    if (CanCategorySearch)
                    {
                        return false;
                    }

                    return Cabinet.CanAttributeSearch;
                }

                return null;
            }
        }


        /// <summary>
        /// ＩＮＤＥＸ検索の可否を取得する
        /// </summary>
        public bool CanUsedIndexSearch
        {
            get
            {
                bool result = false;
                if (Cabinet == null) return result;

                // Index search needs both full-text and attribute capability. For example, a
                // cabinet that can full-text search but not attribute search yields false, and so
                // does a missing capability object.
                if (Cabinet.SearchCapability != null
                    && Cabinet.SearchCapability.CanFullTextSearch
                    && Cabinet.SearchCapability.CanAttributeSearch)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// データベース検索の可否を取得する
        /// </summary>
        public bool CanDataBaseSearch
        {
            get
            {
                return GetCanDataBaseSearch(Cabinet);
            }
        }

        /// <summary>
        /// メモ検索ローカル有無フラグ
        /// </summary>
        public bool IsHasMemoSearchLocal
        {
            get
            {
                bool result = false;
                if (Cabinet == null) return result;

                if (Cabinet.SearchCapability != null)
                {
                    // True only when the capability reports memo search as Local; any other value,
                    // or no capability object, gives false.
                    if (DtHasMemoSearchCapability.Local.Equals(Cabinet.SearchCapability.HasMemoSearchCapability))
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// ファイルとフォルダ分割フラグ
        /// </summary>
        public bool CanFileAndFolderDivided
        {
            get
            {
                bool result = false;
                if (Cabinet == null) return result;

                if (Cabinet.SearchCapability != null && Cabinet.SearchCapability.CanFileAndFolderDivided)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// 簡易検索フラグ
        /// </summary>
        public bool CanIndexSearchEasyMode
        {
            get
            {
                bool result = false;
                // Easy mode applies to SMB libraries that are not in UsedDB mode. For SMB cabinets
                // with library data this is the complement of GetCanDataBaseSearch: an SMB library
                // in UsedDB mode gets database search instead, and a non-SMB library gets neither.
                if (Cabinet != null
                    && Cabinet.LibraryData != null
                    && CDtCommonFunctions.IsSMBLibrary(Cabinet.LibraryData.ProtoclolHandlerAssemblyFile)
                    && Cabinet.LibraryData.LibraryMode != (int)DtLibraryMode.UsedDB)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// カテゴリー検索フラグ
        /// </summary>
        public bool CanCategorySearch
        {
            get
            {
                // A category cabinet also turns off attribute search, direct attribute search and
                // the detail flag, because those all check this same helper.
                return GetCanCategorySearch(Cabinet);
            }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_searchManagerTypes"></param>
        internal CDtSearchLocation(DtSearchManagerTypes i_searchManagerTypes)
        {
            // The manager type decides which agent setCanIndexSearchEasyMode updates and how
            // IsLibraryConnected picks the location it compares.
            m_searchManagerType = i_searchManagerTypes;
        }

        /// <summary>
        /// ライブラリー情報を初期化する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_address"></param>
        /// <param name="i_library"></param>
        internal DtResultType ConnectedLibrary(CDtLogicViewModel i_logicViewModel, string i_address, string i_library, bool i_isDiffUseDB)
        {
            // Returns Success when a cabinet is resolved for the address. Any connection outcome
            // other than success becomes Cancel. Failure covers a missing library, a missing tree
            // item, or a cabinet that cannot be resolved. Exceptions from the helpers propagate
            // after the finally block runs.
            DtResultType result = DtResultType.Failure;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ConnectedLibrary"), "i_isDiffUseDB={0}", i_isDiffUseDB);

                // A null argument is passed to ValidateArgument, and whatever it returns replaces
                // the argument from here on.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (i_address == null)
                {
                    i_address = CDtBrowserUtility.ValidateArgument<string>(i_address, "i_address");
                }
                if (i_library == null)
                {
                    i_library = CDtBrowserUtility.ValidateArgument<string>(i_library, "i_library");
                }

                //位置を初期化
                initializeLocationData(i_logicViewModel, i_library);

                //処理結果
                result = DtResultType.Failure;
                // Stays true when no reload is attempted, so an already held RootItemInfo is used
                // as it is.
                bool isGetLibrary = true;

                //ライブラリを更新
                if (RootItemInfo == null
                    || RootItemInfo != null && !i_library.Equals(RootItemInfo.Address, StringComparison.OrdinalIgnoreCase)
                    || i_isDiffUseDB)
                {
                    //使用する側
                    DtBrowserType tmpUseType = i_logicViewModel.Agent.Browser.Type;
                    // The library is reloaded when none is held, when the requested library
                    // differs case-insensitively from the held one, or when i_isDiffUseDB forces
                    // it. This happens only in the source list browser; other browser types keep
                    // what is held.
                    if (DtBrowserType.SourceListDialog.Equals(tmpUseType))
                    {
                        // getLibrary either replaces RootItemInfo, LibraryTreeViewItem and
                        // Cabinet, or clears all three and returns false.
                        isGetLibrary = getLibrary(i_logicViewModel, i_address, i_library);
                    }
                }

                //ライブラリ情報が取得できていた
                if (RootItemInfo != null && isGetLibrary)
                {
                    //ライブラリ情報が取得済みの場合
                    if (RootItemInfo.IsConnected)
                    {
                        //カビネット情報を更新
                        if (Cabinet == null
                            || (Cabinet != null && !i_address.StartsWith(Cabinet.Address, StringComparison.OrdinalIgnoreCase)))
                        {
                            // The held cabinet is kept while the address still lies under it by a
                            // case-insensitive prefix. With Cabinet.Address "A/B", the address
                            // "A/B/C" keeps it, while "A/D" triggers a fresh lookup from the path.
                            Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_address, RootItemInfo, new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow), i_logicViewModel, new CDtResultData());

                            //キャビネット情報が取得できなかったらエラー
                            if (Cabinet == null)
                            {
                                // A failed lookup leaves Cabinet null, so the capability flags
                                // read as unavailable afterwards.
                                result = DtResultType.Failure;
                                return result;
                            }
                        }

                        // The root is already connected, so no connection attempt or dialog is
                        // needed.
                        result = DtResultType.Success;
                        return result;
                    }

                    //ライブラリ情報の接続
                    CDtBrowserDialogOwnerWindowInfo ownerInfo = null;
                    // Uses the search condition dialog's window, when that dialog exists, as owner
                    // for anything raised while connecting; otherwise it uses this agent's window.
                    CDtUIAgent targetAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.TargetSearchCondtionDialog);
                    if (targetAgent != null)
                    {
                        ownerInfo = new CDtBrowserDialogOwnerWindowInfo(targetAgent.OwnerWindow);
                    }
                    else
                    {
                        ownerInfo = new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow);
                    }

                    // Blocks until the connection finishes or is cancelled, pumping UI events
                    // while it waits.
                    CDtResultData checkResult = ConnectedLibraryASync(i_logicViewModel, RootItemInfo, ownerInfo);

                    //正常に終了した場合
                    if (DtResultType.Success.Equals(checkResult.Result))
                    {
                        // A connected root without a held tree item cannot serve as a search
                        // location.
                        if (LibraryTreeViewItem == null)
                        {
                            result = DtResultType.Failure;
                            return result;
                        }

                        //オンライン接続を確認する
                        if (RootItemInfo is CDtUnconfirmedRootItemInfo)
                        {
                            // An unconfirmed root is replaced after connecting by reloading the
                            // library through getLibrary, which rebuilds RootItemInfo,
                            // LibraryTreeViewItem and Cabinet from the tree.
                            isGetLibrary = getLibrary(i_logicViewModel, i_address, i_library);
                            if (!isGetLibrary)
                            {
                                result = DtResultType.Failure;
                                return result;
                            }
                        }

                        //接続できたので、キャビネット情報を更新
                        if (Cabinet == null
                            || (Cabinet != null && !i_address.StartsWith(Cabinet.Address, StringComparison.OrdinalIgnoreCase)))
                        {
                            //カビネット情報を更新
                            Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_address, RootItemInfo, new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow), i_logicViewModel, new CDtResultData());

                            // Same rule as the connected path: a cabinet that cannot be resolved
                            // from the path ends in Failure.
                            if (Cabinet == null)
                            {
                                result = DtResultType.Failure;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        //ライブラリ情報の接続でエラーの場合
                        if (DtResultType.Failure.Equals(checkResult.Result))
                        {
                            // Only a Failure shows the error message; a Cancel, whether from the
                            // user or from SetCancelConnectedLibraryASync, is silent.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(ownerInfo.OwnerWindow, checkResult.ErrorMessageData);
                        }
                        // Every non-success connect outcome is reported as Cancel, so this method
                        // returns Failure only for missing library, tree item or cabinet
                        // information.
                        checkResult.Result = DtResultType.Cancel;
                    }

                    // Reaching here with Success means the root connected and a cabinet was
                    // resolved.
                    result = checkResult.Result;
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the search view's
                // easy-mode flag matches whatever Cabinet ended up as.
                setCanIndexSearchEasyMode(i_logicViewModel);

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ConnectedLibrary"));
            }

            return result;
        }


        /// <summary>
        /// ライブラリに接続する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_viewItemInfo"></param>
        /// <param name="i_ownerWindowInfo"></param>
        internal CDtResultData ConnectedLibraryASync(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // Resets ConnectResult and IsConnectCompleted before starting. If the item is not a
            // root or no owner window is given, the fresh result is returned without connecting.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ConnectedLibraryASync"), null);

                IDtRootItemInfo rootInfo = i_viewItemInfo as IDtRootItemInfo;

                IsConnectCompleted = false;
                ConnectResult = new CDtResultData();

                if (rootInfo != null && i_ownerWindowInfo != null)
                {
                    // The root and the owner are handed to the worker through fields, because
                    // doWorkEventHandler reads them from there; only the logic view model travels
                    // as the worker argument.
                    m_rootItemInfoASync = rootInfo;
                    m_ownerWindowInfo = i_ownerWindowInfo;

                    //　接続
                    using (BackgroundWorker conectWorker = new BackgroundWorker())
                    {
                        // DoWork performs the connect on a worker thread, and RunWorkerCompleted
                        // ends the wait below.
                        conectWorker.DoWork += new DoWorkEventHandler(doWorkEventHandler);
                        conectWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(runWorkerCompletedEventHandler);
                        // IsConnectEvent stays true until the completion handler clears it, so its
                        // public getter shows that a connection check is running.
                        IsConnectEvent = true;
                        conectWorker.RunWorkerAsync(i_logicViewModel);
                    }

                    // Polls every 100 ms and calls DoEvents so queued events keep running while
                    // waiting, including the completion handler or a
                    // SetCancelConnectedLibraryASync call. A cancel ends the wait even if the
                    // worker has not finished.
                    while (!IsConnectCompleted)
                    {
                        System.Threading.Thread.Sleep(100);
                        CDtBrowserUtility.DoEvents();
                    }
                }

                // Holds either the worker's connect result or the Cancel set by
                // SetCancelConnectedLibraryASync.
                return ConnectResult;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ConnectedLibraryASync"), "ConnectResult={0}", ConnectResult == null ? DtResultType.None : ConnectResult.Result);
            }
        }

        /// <summary>
        /// ライブラリへの接続非同期処理をキャンセルする。
        /// </summary>
        internal void SetCancelConnectedLibraryASync()
        {
            // Creates a result if none exists, so the Cancel can be recorded. Setting
            // IsConnectCompleted then ends the polling loop in ConnectedLibraryASync.
            if (ConnectResult == null)
            {
                ConnectResult = new CDtResultData();
            }
            ConnectResult.Result = DtResultType.Cancel;
            IsConnectCompleted = true;
        }

        /// <summary>
        /// 接続したライブラリの情報
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_isSearchCondition"></param>
        /// <returns></returns>
        internal bool IsLibraryConnected(CDtLogicViewModel i_logicViewModel, bool i_isSearchCondition, bool i_isSearching)
        {
            // With i_isSearchCondition and a held library, the answer comes from the held
            // RootItemInfo without touching the tree. Otherwise the method resolves the latest
            // location and, when it changed, replaces the held library, cabinet and tree item.
            bool isConencted = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("IsLibraryConnected"), "i_isSearchCondition={0};i_isSearching={1}", i_isSearchCondition, i_isSearching);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                //保持しているライブラリ情報を使用
                if (RootItemInfo != null && i_isSearchCondition)
                {
                    isConencted = RootItemInfo.IsConnected;
                }
                //最新のライブラリ情報を取得して比較
                else
                {
                    IDtRootItemInfo newRootItemInfo = null;
                    CDtTreeItemViewModel newTreeItemViewModel = null;

                    //ブラウザ以外は検索画面を操作してメモリ上のライブラリ情報を使用しているので比較しない
                    //ブラウザ(フォルダ参照/ライブラリアップロード/ライブラリ或いはフォルダ選択)の場合のみ比較
                    if (i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.SourceListDialog))
                    {
                        //検索マネージャの場合は検索条件ダイアログの情報を取得
                        IDtBrowserViewModel tmpBrowserViewModel = null;
                        // Only the search manager consults the search condition dialog's location
                        // type; the browser search manager always uses the present location.
                        if (DtSearchManagerTypes.SearchManager.Equals(m_searchManagerType))
                        {
                            tmpBrowserViewModel = i_logicViewModel.Agent.Browser.GetBrowserViewModel(DtBrowserType.TargetSearchCondtionDialog);
                        }

                        //現在位置指定の場合、またはブラウザ検索条件の時は、現在選択位置
                        if (tmpBrowserViewModel != null
                            && DtSearchLocationType.PresentLocation.Equals(tmpBrowserViewModel.Status.SearchViewModel.SearchLocationType)
                            || DtSearchManagerTypes.BrowserSearchManager.Equals(m_searchManagerType))
                        {
                            // Because && binds tighter than ||, the present location is used
                            // either when the dialog is set to present location or whenever this
                            // is the browser search manager.
                            newTreeItemViewModel = GetPresentLocationDirectoryItem(i_logicViewModel);
                        }
                        else
                        {
                            // For present location, GetSearchLocationDirectoryItem returns the
                            // library root node rather than the folder.
                            newTreeItemViewModel = GetSearchLocationDirectoryItem(i_logicViewModel, i_isSearching);
                        }

                        if (newTreeItemViewModel != null
                            && newTreeItemViewModel.RootNode != null)
                        {
                            // Connection state is read from the library root of the resolved item;
                            // with no item or no root, isConencted stays false.
                            newRootItemInfo = newTreeItemViewModel.RootNode.ViewItem as IDtRootItemInfo;
                            if (newRootItemInfo != null)
                            {
                                isConencted = newRootItemInfo.IsConnected;
                            }
                        }

                        //キャビネット情報を更新
                        if (!i_isSearchCondition
                            && (RootItemInfo == null
                                || newRootItemInfo == null
                                || !RootItemInfo.EqualsLocation(newRootItemInfo.Address, StringComparison.OrdinalIgnoreCase)
                                || Cabinet == null
                                || newTreeItemViewModel.LogicalRootNode == null
                                || !Cabinet.EqualsLocation(newTreeItemViewModel.LogicalRootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                         || isChangeSMBLibCheck(newRootItemInfo)
                            )
                        {
                            // Refresh happens when i_isSearchCondition is false and either the
                            // library or the logical root's cabinet differs from what is held, or
                            // when isChangeSMBLibCheck reports an SMB cabinet at the same root.
                            // newRootItemInfo is checked first, and being non-null it implies a
                            // non-null tree item. With i_isSearchCondition true this branch runs
                            // only when no library is held, so nothing is refreshed.
                            if (newTreeItemViewModel != null)
                            {
                                if (newTreeItemViewModel.LogicalRootNode != null)
                                {
                                    // A logical root whose item is not a CDtCabinet leaves Cabinet
                                    // null.
                                    Cabinet = newTreeItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                                }
                                else
                                {
                                    Cabinet = null;
                                }
                                RootItemInfo = newRootItemInfo;
                                LibraryTreeViewItem = newTreeItemViewModel.RootNode;
                            }
                            else
                            {
                                // A location that cannot be resolved clears all held state.
                                Cabinet = null;
                                RootItemInfo = null;
                                LibraryTreeViewItem = null;
                            }
                        }
                    }
                }

                return isConencted;
            }
            finally
            {
                // Runs on every exit, so the easy-mode flag follows any Cabinet change made above.
                setCanIndexSearchEasyMode(i_logicViewModel);

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("IsLibraryConnected"), "isConnected={0}", isConencted);
            }
        }

        /// <summary>
        /// 検索可能なライブラリーの項目情報を取得する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_agent"></param>
        /// <returns></returns>
        internal IList<CDtItemProperty> GetLibraryProperties(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_agent)
        {
            // Builds the searchable property list in two passes. First come the basic properties,
            // sorted by the plug-in selector when one exists. Then come the cabinet's
            // DisableAnnotationProperties, filtered further by canSearchProperty. An empty list is
            // returned when no cabinet is held.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetLibraryProperties"), null);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                IList<CDtItemProperty> properties = new List<CDtItemProperty>();

                //キャビネットがない場合
                if (Cabinet == null)
                    return properties;

                IList<CDtItemProperty> creatorProperties = null;
                // With a plug-in manager but no selector, the basic list is used unsorted. With no
                // basic properties, creatorProperties is null and the first pass adds nothing.
                if (i_logicViewModel.CabinetPlugInDataManager != null && Cabinet.BasicProperties != null)
                {
                    creatorProperties = i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector != null ?
                        i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SortFilePropertyList(Cabinet.BasicProperties) :
                        Cabinet.BasicProperties;
                }
                else
                {
                    creatorProperties = Cabinet.BasicProperties;
                }

                if (creatorProperties != null)
                {
                    foreach (CDtItemProperty item in creatorProperties)
                    {
                        //検索「可」の属性のみ
                        if (item.IsSearchable)
                        {
                            //属性項目
                            if ((DtPropertyOwner.FILE & item.Owner) == DtPropertyOwner.FILE ||
                                (DtPropertyOwner.FOLDER & item.Owner) == DtPropertyOwner.FOLDER)
                            {
                                // Owner is a flag set, so an item owned by files or folders
                                // alongside other owners still qualifies.
                                properties.Add(item);
                            }
                        }
                    }
                }

                // The second pass uses the same file-or-folder owner test plus canSearchProperty.
                if (Cabinet.DisableAnnotationProperties != null)
                {
                    foreach (CDtItemProperty item in Cabinet.DisableAnnotationProperties)
                    {
                        //検索「可」の属性のみ
                        if (item.IsSearchable)
                        {
                            //属性項目
                            if ((DtPropertyOwner.FILE & item.Owner) == DtPropertyOwner.FILE ||
                                (DtPropertyOwner.FOLDER & item.Owner) == DtPropertyOwner.FOLDER)
                            {
                                if (canSearchProperty(i_logicViewModel, item, i_agent))
                                {
                                    properties.Add(item);
                                }
                            }
                        }
                    }
                }

                // Items keep their pass order, and an item found in both lists is added once per
                // list.
                return properties;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetLibraryProperties"));
            }
        }

        /// <summary>
        /// 属性検索の可否を取得する
        /// </summary>
        /// <param name="i_cabinet"></param>
        /// <returns></returns>
        internal static bool GetCanAttributeSearch(CDtCabinet i_cabinet)
        {
            //キャビネットが切断中はFalse
            return i_cabinet != null && i_cabinet.IsConnected && !GetCanCategorySearch(i_cabinet) && i_cabinet.CanAttributeSearch;
        }

        /// <summary>
        /// 属性直接検索の可否を取得する
        /// </summary>
        /// <param name="i_cabinet"></param>
        /// <returns></returns>
        internal static bool GetCanAttributeSearchDirectly(CDtCabinet i_cabinet)
        {
            // False without a cabinet or capability object, and also for category cabinets even
            // when the capability allows direct attribute search.
            bool result = false;
            if (i_cabinet == null) return result;

            if (i_cabinet.SearchCapability != null && i_cabinet.SearchCapability.CanAttributeSearchDirectly)
            {
                if (GetCanCategorySearch(i_cabinet))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// データベースの可否を取得する
        /// </summary>
        /// <param name="i_cabinet"></param>
        /// <returns></returns>
        internal static bool GetCanDataBaseSearch(CDtCabinet i_cabinet)
        {
            // True only for SMB libraries whose LibraryMode is UsedDB; a cabinet without
            // LibraryData gives false.
            bool result = false;
            if (i_cabinet == null || i_cabinet.LibraryData == null) return result;

            if (CDtCommonFunctions.IsSMBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile) &&
                    i_cabinet.LibraryData.LibraryMode == (int)DtLibraryMode.UsedDB)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// カテゴリー検索の可否を取得する
        /// </summary>
        /// <param name="i_cabinet"></param>
        /// <returns></returns>
        internal static bool GetCanCategorySearch(CDtCabinet i_cabinet)
        {
            // A cabinet counts as a category cabinet exactly when IsThereforeLibrary is set; a
            // null cabinet gives false.
            bool result = false;
            if (i_cabinet == null) return result;

            if (i_cabinet.IsThereforeLibrary)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ツリーアイテムを検索の対象になるように接続する
        /// </summary>
        /// <param name="i_selectedTreeItemViewModel"></param>
        /// <param name="i_logicViewModel"></param>
        /// <returns></returns>
        internal CDtTreeItemViewModel GetTargetTreeItemViewModel(CDtTreeItemViewModel i_selectedTreeItemViewModel, CDtLogicViewModel i_logicViewModel)
        {
            // Needs a selected item that has both a root and a logical root. The item is mapped
            // onto the agent's navigation tree through getTargetTreeItemViewModel, and on success
            // that item's library and the cabinet for its path become the held state. Otherwise
            // the method returns null and leaves state unchanged.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetTargetTreeItemViewModel"), null);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                //処理対象
                if (i_selectedTreeItemViewModel != null)
                {
                    if (i_selectedTreeItemViewModel.RootNode != null
                        && i_selectedTreeItemViewModel.LogicalRootNode != null)
                    {
                        // Matching uses the item's address and its root's address, not object
                        // identity.
                        CDtTreeItemViewModel tmpSelectedItem = getTargetTreeItemViewModel(i_selectedTreeItemViewModel.ViewItem.Address, i_selectedTreeItemViewModel.RootNode.ViewItem.Address, i_logicViewModel.Agent);

                        //ベースのツリーから選択したフォルダを接続する
                        if (tmpSelectedItem != null
                            && tmpSelectedItem.RootNode != null
                            && tmpSelectedItem.ViewItem != null)
                        {
                            //検索条件で保存。
                            RootItemInfo = tmpSelectedItem.RootNode.ViewItem as IDtRootItemInfo;
                            LibraryTreeViewItem = tmpSelectedItem.RootNode;
                            // The cabinet is resolved from the matched folder's path against the
                            // new root.
                            Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(tmpSelectedItem.ViewItem.Address, RootItemInfo, new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow), i_logicViewModel, new CDtResultData());

                            return tmpSelectedItem;
                        }
                    }
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on every exit, so the easy-mode flag reflects the cabinet just resolved.
                setCanIndexSearchEasyMode(i_logicViewModel);

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetTargetTreeItemViewModel"));
            }
        }


        /// <summary>
        /// TreeItemを保持しているフラグを元に、ライブラリー位置とフォルダ位置を取得。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_isSearching"></param>
        /// <returns></returns>
        internal CDtTreeItemViewModel GetSearchLocationDirectoryItem(CDtLogicViewModel i_logicViewModel, bool i_isSearching)
        {
            // Returns null when no search condition dialog agent exists. Otherwise the result
            // depends on that dialog's location type: for present location, the library root node
            // of the current or saved position; for user select, the re-resolved user item; for
            // any other type, the folder recorded in search history.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetSearchLocationDirectoryItem"), "i_isSearching={0}", i_isSearching);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                CDtTreeItemViewModel viewModel = null;

                CDtUIAgent tmpUIAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.TargetSearchCondtionDialog);
                if (tmpUIAgent == null)
                {
                    return viewModel;
                }

                DtSearchLocationType tmpUserSpecification = tmpUIAgent.Browser.Status.SearchViewModel.SearchLocationType;

                //現在位置の場合
                if (DtSearchLocationType.PresentLocation.Equals(tmpUserSpecification))
                {
                    //検索実行中
                    if (i_isSearching)
                    {
                        // During a search the position saved by
                        // SetSearchingCurrentLocationTreeItem is used, so the live selection does
                        // not affect the searched location.
                        viewModel = m_searchingCurrentLocationTreeItem;
                    }
                    //現在位置
                    else
                    {
                        viewModel = GetPresentLocationDirectoryItem(i_logicViewModel);
                    }

                    if (viewModel != null)
                    {
                        // The caller receives the library root node rather than the selected
                        // folder.
                        return viewModel.RootNode;
                    }
                    return null;
                }
                //ユーザ指定の場合
                else if (DtSearchLocationType.UserSelect.Equals(tmpUserSpecification))
                {
                    // The stored user selection is resolved again from its folder and root
                    // addresses instead of reusing the stored object.
                    viewModel = m_searchLocationTreeItem;
                    if (viewModel != null
                        && viewModel.RootNode != null)
                    {
                        //ユーザー選択した親情報を更新
                        viewModel = getDirectoryItem(i_logicViewModel, viewModel.ViewItem.Address, viewModel.RootNode.ViewItem.Address);
                        if (viewModel != null
                            && viewModel.RootNode != null
                            && !m_searchLocationTreeItem.RootNode.ViewItem.EqualsLocation(viewModel.RootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            // The stored selection is replaced only when the re-resolved root
                            // differs in location. With the same root the old item is kept, while
                            // the re-resolved one is still returned.
                            m_searchLocationTreeItem = viewModel;
                        }

                        return viewModel;
                    }

                    return null;
                }
                //前回指定の場合
                else
                {
                    //前回の検索場所を復元するかのチェック
                    string refSearchLocation = tmpUIAgent.SearchHelper.GetSearchLocation();
                    // An empty key from the search helper means there is no previous location to
                    // restore, so null is returned.
                    if (!string.IsNullOrEmpty(refSearchLocation))
                    {
                        // 検索場所履歴初期化判定用情報を参照し、貯めているフォルダへ遷移
                        CDtSearchHistoryLocationData mySearchStoreInfo = tmpUIAgent.Browser.Status.SearchViewModel.HistoryViewModel.GetLocationHistoryData(refSearchLocation);

                        if (mySearchStoreInfo != null)
                        {
                            // History stores the folder location and the root as addresses, which
                            // are resolved again against the current tree.
                            viewModel = getDirectoryItem(i_logicViewModel, mySearchStoreInfo.Location, mySearchStoreInfo.Root);
                            if (viewModel != null)
                            {
                                return viewModel;
                            }
                        }
                    }

                    return null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetSearchLocationDirectoryItem"));
            }
        }

        /// <summary>
        /// 現在位置のディレクトリ情報を取得する
        /// 検索条件のディレクトリ情報ではないので注意
        /// </summary>
        internal static CDtTreeItemViewModel GetPresentLocationDirectoryItem(CDtLogicViewModel i_logicViewModel)
        {
            // Only the source list browser has a present location; every other browser type gets
            // null.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.SourceListDialog))
            {
                CDtTreeItemViewModel selectedTreeItemViewModel = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (selectedTreeItemViewModel != null)
                {
                    CDtCabinet cabinetItem = selectedTreeItemViewModel.ViewItem as CDtCabinet;

                    if (cabinetItem != null)
                    {
                        // A selected fax library cabinet yields null, because the later branches
                        // are else-ifs.
                        if (!cabinetItem.IsFaxLibrary)
                        {
                            return selectedTreeItemViewModel;
                        }
                    }
                    else if (selectedTreeItemViewModel.ViewItem is CDtFolderItemWrapper &&
                        !(selectedTreeItemViewModel.ViewItem is CDtSearchItemWrapper))
                    {
                        // Folder wrappers qualify unless they are also search item wrappers.
                        return selectedTreeItemViewModel;
                    }
                    else if (selectedTreeItemViewModel.LogicalRootNode != null
                            && selectedTreeItemViewModel.LogicalRootNode.ViewItem is CDtCategory)
                    {
                        // For any other item under a category, the category node itself is the
                        // present location.
                        return selectedTreeItemViewModel.LogicalRootNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 減算検索時などで、前回検索条件を保持していた場合、受け継がれる情報として、そのデータを取得する。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <returns></returns>
        internal CDtSearchConditionData GetBeforeSearchConditionData(CDtLogicViewModel i_logicViewModel)
        {
            // Returns the stored condition data updated to the present position, or null. It
            // applies only when there is no search condition dialog agent and only while the
            // present item's logical root is still the library in LocationLibrary. For example,
            // with LocationLibrary at cabinet A and the user now in a folder of A, Root and
            // Location are rewritten to that folder; after moving to cabinet B, null is returned.
            CDtSearchConditionData reslut = null;

            //検索条件データがないなら終了
            if (i_logicViewModel == null || SearchConditionData == null) return reslut;

            //検索条件ダイアログのエージェントはなし
            if (i_logicViewModel.GetTargetAgent(DtBrowserType.TargetSearchCondtionDialog) != null) return reslut;

            CDtTreeItemViewModel tmpPresentItem = GetPresentLocationDirectoryItem(i_logicViewModel);

            // 現在選択位置から検索条件を再生成
            if (tmpPresentItem != null
                && tmpPresentItem.LogicalRootNode != null
                && tmpPresentItem.RootNode != null
                && tmpPresentItem.LogicalRootNode.ViewItem.EqualsLocation(SearchConditionData.LocationLibrary, StringComparison.OrdinalIgnoreCase))
            {
                //ROOT情報を検索条件で保存。
                if (!tmpPresentItem.RootNode.ViewItem.EqualsLocation(SearchConditionData.Root, StringComparison.OrdinalIgnoreCase))
                {
                    // The stored object itself is modified, so SearchConditionData now carries the
                    // new root and location.
                    SearchConditionData.Root = tmpPresentItem.RootNode.ViewItem.Address;
                }

                //Location情報を検索条件で保存。
                if (!tmpPresentItem.ViewItem.EqualsLocation(SearchConditionData.Location, StringComparison.OrdinalIgnoreCase))
                {
                    SearchConditionData.Location = tmpPresentItem.ViewItem.Address;
                }

                //TreeViewを保存
                SearchConditionData.LocationRootTreeViewItem = tmpPresentItem.RootNode;

                //キャビネット情報を保存
                SearchConditionData.Cabinet = tmpPresentItem.LogicalRootNode.ViewItem as CDtCabinet;

                // Returns the held instance itself, including the updated tree item and cabinet.
                reslut = SearchConditionData;
            }

            return reslut;
        }


        /// <summary>
        /// 減算検索時などで、前回検索条件を保持していた場合、受け継がれる情報を保持する。
        /// </summary>
        /// <param name="i_beforeData"></param>
        internal void SetBeforeSearchConditionData(CDtSearchConditionData i_beforeData)
        {
            //減算検索や履歴遷移などで前回遷移に戻るためのデータ
            if (i_beforeData == null || string.IsNullOrEmpty(i_beforeData.Location))
            {
                // Data without a Location cannot restore a position, so it is discarded.
                SearchConditionData = null;
            }
            else
            {
                SearchConditionData = i_beforeData;
            }
        }

        /// <summary>
        /// ユーザー選択した場所情報を設定する
        /// </summary>
        /// <param name="i_userSearchLocationTreeItem"></param>
        internal void SetUserSearchLocationTreeItem(CDtTreeItemViewModel i_userSearchLocationTreeItem)
        {
            // Read by GetSearchLocationDirectoryItem for the user-select location type, where it
            // may be replaced by a re-resolved item.
            m_searchLocationTreeItem = i_userSearchLocationTreeItem;
        }

        /// <summary>
        /// 検索向けに現在位置を保存する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_isSavePresentLocation"></param>
        internal void SetSearchingCurrentLocationTreeItem(CDtLogicViewModel i_logicViewModel, bool i_isSavePresentLocation)
        {
            //検索実行した現在位置情報を更新
            m_searchingCurrentLocationTreeItem = i_isSavePresentLocation ?
                GetPresentLocationDirectoryItem(i_logicViewModel) :
                null;
        }
        #region リスナーを元に操作する部分


        /// <summary>
        /// Locationの情報を初期化する
        /// </summary>
        internal void InitializedListener(CDtLogicViewModel i_logicViewModel)
        {
            // Cabinet is cleared first, so the following setCanIndexSearchEasyMode pushes false,
            // since easy mode needs a cabinet.
            Cabinet = null;
            RootItemInfo = null;
            LibraryTreeViewItem = null;

            setCanIndexSearchEasyMode(i_logicViewModel);
        }

        #endregion

        #region 非同期接続

        /// <summary>
        /// BackgroundWorker.DoWorkイベントハンドラー
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void doWorkEventHandler(object i_sender, DoWorkEventArgs i_e)
        {
            // Runs on the worker thread with the logic view model passed to RunWorkerAsync.
            // Exceptions are logged and swallowed, so the worker still completes and ends the
            // wait; ConnectResult then keeps the empty result created before the start.
            try
            {
                CDtLogicViewModel logicViewModel = i_e.Argument as CDtLogicViewModel;
                if (m_rootItemInfoASync != null && m_ownerWindowInfo != null && logicViewModel != null)
                {
                    // The connect outcome replaces ConnectResult, which ConnectedLibraryASync
                    // returns after its wait.
                    ConnectResult = m_rootItemInfoASync.Connect(m_ownerWindowInfo, logicViewModel);
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);
            }
        }

        /// <summary>
        /// BackgroundWorker.RunWorkerCompletedイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void runWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ends the polling loop in ConnectedLibraryASync and clears the in-progress flag.
            IsConnectCompleted = true;
            IsConnectEvent = false;
        }

        /// <summary>
        /// ライブラリー情報を初期化する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_address"></param>
        /// <param name="i_library"></param>
        private bool getLibrary(CDtLogicViewModel i_logicViewModel, string i_address, string i_library)
        {
            // Returns true when a tree item for the library was found, and makes that item the
            // held state. On any failure it clears RootItemInfo, Cabinet and LibraryTreeViewItem
            // and returns false.
            bool result = false;

            //参照用ブラウザの場合
            if (!i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.SourceListDialog) || string.IsNullOrEmpty(i_library))
            {
                // Browsers other than the source list, and an empty library name, clear the held
                // state.
                LibraryTreeViewItem = null;
                RootItemInfo = null;
                Cabinet = null;
                return result;
            }

            //ツリーから同一レベルから探す
            CDtTreeItemViewModel newTreeItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_library);

            //ツリーにない場合サブフォルダ検索に切りかえて取得
            if (newTreeItem == null)
            {
                // A library that is not a root node in the tree is resolved from the full address
                // instead. The not-found and timeout exceptions become a false result; any other
                // exception propagates.
                try
                {
                    newTreeItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_address, i_logicViewModel, true);
                }
                catch (CDtLibraryNotFoundException)
                {
                    RootItemInfo = null;
                    Cabinet = null;
                    LibraryTreeViewItem = null;

                    return result;
                }
                catch (CDtLibraryResolveTimeoutException)
                {
                    RootItemInfo = null;
                    Cabinet = null;
                    LibraryTreeViewItem = null;

                    return result;
                }
            }

            //ライブラリ情報が取れた場合
            if (newTreeItem != null)
            {
                // RootItemInfo comes from the found item's root node, while LibraryTreeViewItem is
                // the found item itself. A logical root whose item is not a CDtCabinet leaves
                // Cabinet null.
                RootItemInfo = newTreeItem.RootNode.ViewItem as IDtRootItemInfo;
                LibraryTreeViewItem = newTreeItem;

                Cabinet = newTreeItem.LogicalRootNode == null ? null : newTreeItem.LogicalRootNode.ViewItem as CDtCabinet;

                result = true;
            }

            return result;
        }


        /// <summary>
        /// 簡易モード可否フラグを設定する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        private void setCanIndexSearchEasyMode(CDtLogicViewModel i_logicViewModel)
        {
            // The agent is chosen by the manager type; when there is no agent, nothing is updated.
            CDtUIAgent tmpUIAgent = CDtSearchManagerCommon.GetUIAgent(i_logicViewModel, m_searchManagerType);
            if (tmpUIAgent != null)
            {
                tmpUIAgent.Browser.Status.SearchViewModel.CanIndexSearchEasyMode = CanIndexSearchEasyMode;
            }
        }

        #endregion

        #region Private メソッド

        /// <summary>
        /// 属性検索が使用できるか取得する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_itemProperty"></param>
        /// <returns></returns>
        private static bool canSearchProperty(CDtLogicViewModel i_logicViewModel, CDtItemProperty i_itemProperty, CDtUIAgent i_agent)
        {
            // Properties are searchable by default. The item "Selnevel.elroVo.Annotation" is
            // excluded only when the agent's search view has both easy index mode and
            // IsUnusedIndexSearch set. Any null argument leaves the property searchable.
            bool result = true;
            if (i_logicViewModel != null
                && i_itemProperty != null
                && i_agent != null
                && i_agent.Browser.Status.SearchViewModel.CanIndexSearchEasyMode
                && i_agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch
                && "Selnevel.elroVo.Annotation".Equals(i_itemProperty.Item, StringComparison.OrdinalIgnoreCase))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 存在するののみから、検索の対象になる情報を取得する
        /// </summary>
        /// <param name="i_folderPath"></param>
        /// <param name="i_rootPath"></param>
        /// <param name="i_agent"></param>
        /// <returns></returns>
        private static CDtTreeItemViewModel getTargetTreeItemViewModel(string i_folderPath, string i_rootPath, CDtUIAgent i_agent)
        {
            // A null folder path, root path or agent returns null.
            if (i_folderPath == null || i_agent == null || i_rootPath == null)
            {
                return null;
            }

            //選択中のオブジェクトと同じ場合はその情報
            if (i_agent.Browser.Status.SelectedNavigationNode != null
                && i_folderPath.Equals(i_agent.Browser.Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase)
                && i_rootPath.Equals(i_agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
            {
                // Fast path: the selected navigation node is reused when both its address and its
                // root address match case-insensitively.
                return i_agent.Browser.Status.SelectedNavigationNode;
            }

            //見つからないので、ツリーを探索する
            CDtViewItemInfoAdapter tmpInfo = CDtViewItemInfoAdapter.CreateInstance(i_folderPath);

            // This is a detached item for the folder. It is returned only if its library is found
            // among the library tab's navigation nodes, and it takes that entry's root and logical
            // root.
            CDtTreeItemViewModel target = new CDtTreeItemViewModel(null, tmpInfo, false, 5000, DtBrowserType.SourceListDialog);

            //ナビゲーション情報がないなら終了
            CDtNavigationObservableCollection navigationItems = i_agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);
            // Without navigation nodes for the cabinet tab, the detached item is dropped and null
            // is returned.
            if (navigationItems == null)
            {
                return null;
            }

            //ライブラリ位置を見つける
            foreach (CDtTreeItemViewModel item in navigationItems)
            {
                if (item.RootNode != null)
                {
                    IDtViewItemInfo rootInfo = item.RootNode.ViewItem;

                    // The first navigation node whose root matches i_rootPath wins; later matches
                    // are not examined.
                    if (rootInfo != null && rootInfo.EqualsLocation(i_rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        target.RootNode = item.RootNode;
                        target.LogicalRootNode = item.LogicalRootNode;
                        return target;
                    }
                }
            }

            //見つからない
            return null;
        }

        /// <summary>
        /// ディレクトリ情報を取得する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_location"></param>
        /// <param name="i_root"></param>
        /// <returns></returns>
        private static CDtTreeItemViewModel getDirectoryItem(CDtLogicViewModel i_logicViewModel, string i_location, string i_root)
        {
            // Same lookup as getLibrary but without touching held state. It returns null for empty
            // addresses, for browsers other than the source list, and for a library that cannot be
            // found or resolved in time.
            if (string.IsNullOrEmpty(i_location) || string.IsNullOrEmpty(i_root))
            {
                return null;
            }

            //参照用ブラウザでないなら終了
            if (i_logicViewModel == null
                || !DtBrowserType.SourceListDialog.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                return null;
            }

            //ツリーから同一レベルから探す
            CDtTreeItemViewModel newTreeItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_root);

            //ツリーにない場合サブフォルダ検索に切りかえて取得
            if (newTreeItem == null)
            {
                // A root missing from the tree falls back to resolving from the folder location.
                try
                {
                    newTreeItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_location, i_logicViewModel, true);
                }
                catch (CDtLibraryNotFoundException)
                {
                    return null;
                }
                catch (CDtLibraryResolveTimeoutException)
                {
                    return null;
                }
            }

            // When the root is found in the tree, this is that root node, not the folder at
            // i_location.
            return newTreeItem;
        }

        /// <summary>
        /// SMBライブラリの切換え点をチェックする
        /// </summary>
        /// <param name="i_newRootItemInfo"></param>
        /// <returns></returns>
        private bool isChangeSMBLibCheck(IDtRootItemInfo i_newRootItemInfo)
        {
            //最新ツリーのライブラリプロトコルがSMBの場合
            if(Cabinet != null
                && Cabinet.LibraryData != null
                && CDtCommonFunctions.IsSMBLibrary(Cabinet.LibraryData.ProtoclolHandlerAssemblyFile)
                && RootItemInfo != null
                && i_newRootItemInfo != null
                && RootItemInfo.EqualsLocation(i_newRootItemInfo.Address, StringComparison.OrdinalIgnoreCase))
            {
                // True when the held cabinet is an SMB library and the new root has the same
                // location as the held one. IsLibraryConnected uses this to refresh held state for
                // SMB libraries even when the addresses are unchanged.
                return true;
            }

            return false;
        }

        /// <summary>
        /// ライブラリと位置、ツリー情報を初期化する
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_rootNodeAddress"></param>
        private void initializeLocationData(CDtLogicViewModel i_logicViewModel, string i_rootNodeAddress)
        {
            //アドレスが同じ場合、ツリー情報を確認
            if (!string.IsNullOrEmpty(i_rootNodeAddress) && i_rootNodeAddress.Equals(RootAddress, StringComparison.OrdinalIgnoreCase))
            {
                //現在のツリー情報を届得
                CDtTreeItemViewModel newTreeItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_rootNodeAddress);

                //ツリー情報が取得できなかったら初期化
                if (newTreeItem == null)
                {
                    // Reached only when the requested library matches the held RootAddress and the
                    // tree no longer has it, so held state is cleared; a different library is left
                    // for ConnectedLibrary's reload.
                    InitializedListener(i_logicViewModel);
                }
                else
                {
                    //古いライブラリと同じならなにもしない
                    CDtTreeItemViewModel tmpOldTreeItem = LibraryTreeViewItem;
                    // A tree item for the same address that is not equal to the held one clears
                    // held state. With no held item, or an equal one, state is kept.
                    if (tmpOldTreeItem != null && !newTreeItem.Equals(tmpOldTreeItem))
                    {
                        //違っていたらクリア
                        InitializedListener(i_logicViewModel);
                        return;
                    }
                }
            }
        }
        #endregion
    }

}
