/*
 * Resolves, for the browser logic view models, what the user is working on and where data lives.
 * Selection helpers read the UI agent's Browser.Status (current pane, file-list selection,
 * navigation tab and node) to find focused items or a paste target. Command-parameter helpers pick
 * the search browser's agent or window when a command comes from it, and otherwise the logic view
 * model's own agent. The cabinet path runs GetCabinetData, then GetRootItemData, then
 * GetRootFolderTreeItem and getRootFolderAddress to find a root item, then GetCabinetFromPath to
 * connect where needed and walk a site address down to a library. The class keeps no state of its
 * own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public static class CDtCabinetGetListCommon
    {
        /// <summary>ライブラリ種別：ファイルシステム</summary>
        private const int LIBRARY_TYPE_FILE_SYSTEM = 3;

        /// <summary>ライブラリ種別：DLS</summary>
        private const int LIBRARY_TYPE_DLS = 4;

        /// <summary>ライブラリ種別：Desk</summary>
        private const int LIBRARY_TYPE_DESK = 2;

        /// <summary>トレースログのカテゴリ</summary>
        private const uint LOG_CATEGORY_BROWSER_TRACE = 15u;

        /// <summary>
        /// 貼り付け先のTreeItemを取得する
        /// </summary>
        public static CDtTreeItemViewModel GetPasteTargetTreeItemViewModel(
            CDtLogicViewModel i_logicViewModel,
            IDataObject i_dataObject)
        {
            // Returns null before reading the agent when either argument is null; i_dataObject is
            // otherwise never read.
            if (i_logicViewModel == null || i_dataObject == null)
            {
                return null;
            }

            CDtTreeItemViewModel result = null;

            // 単一選択項目
            IDtViewItemInfo selectedViewItem = null;
            // Exactly one selected file-list item, with the file list as the current pane, means
            // the paste goes into the folder the file list is showing. No selection, several
            // selected items, or focus elsewhere fall back to the selected navigation node.
            Collection<IDtViewItemInfo> selectedItems = GetFileListFocusedItems(i_logicViewModel.Agent);
            if (DtPaneType.FileList.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane) &&
                selectedItems != null &&
                selectedItems.Count == 1)
            {
                selectedViewItem = selectedItems[0];
            }

            // selectedViewItem is only tested for null here; its contents never affect which node
            // is returned.
            if (selectedViewItem == null)
            {
                result = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            }
            else
            {
                result = i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode;
            }

            return result;
        }

        #region アイテムリスト取得メソッド

        /// <summary>
        /// ファイルタブファイルリストのFocus移動中アイテムリストを取得する
        /// (ファイルタブが アクティブ かつ Forcus移動中アイテムリスト が 有り の場合のみFocus移動中アイテムリスト取得、以外はnull)
        /// </summary>
        /// <param name="i_agent">UIエージェント</param>
        /// <returns>表示Document情報</returns>
        public static Collection<IDtViewItemInfo> GetFileListFocusedItems(CDtUIAgent i_agent)
        {
            Collection<IDtViewItemInfo> result = null;

            if (i_agent != null)
            {
                // The selection is returned only while the file list is the current pane. An empty
                // selection is treated like a missing one, so this method yields either null or a
                // non-empty collection. The collection is the one held by the status object, not a
                // copy.
                if (DtPaneType.FileList.Equals(i_agent.Browser.Status.CurrentPane) &&
                    i_agent.Browser.Status.SelectedFileListItems != null &&
                    i_agent.Browser.Status.SelectedFileListItems.Count != 0)
                {
                    result = i_agent.Browser.Status.SelectedFileListItems;
                }
            }

            return result;
        }
        /// <summary>
        /// ナビゲーションのTreeItemを取得する
        /// (ナビゲーションタブが ツリービュー かつ ナビゲーションペインが アクティブ の場合のみFocus移動中アイテム取得、以外はnull)
        /// </summary>
        /// <param name="i_agent">UIエージェント</param>
        /// <returns>Focus移動中アイテム</returns>
        public static CDtTreeItemViewModel GetNavigationFocusedItem(CDtUIAgent i_agent)
        {
            CDtTreeItemViewModel result = null;

            if (i_agent != null)
            {
                // All three must hold: a navigation tab is selected, that tab shows a tree, and
                // the navigation pane is current. The node returned may itself be null.
                if (i_agent.Browser.Status.SelectedNavigationTab != null &&
                    DtNavigationType.Tree.Equals(i_agent.Browser.Status.SelectedNavigationTab.NavigationType) &&
                    DtPaneType.Navigation.Equals(i_agent.Browser.Status.CurrentPane))
                {
                    result = i_agent.Browser.Status.SelectedNavigationNode;
                }
            }

            return result;
        }

        /// <summary>
        /// ナビゲーション・ファイルリストのFocus移動中アイテムリストを取得する
        /// </summary>
        /// <param name="i_agent">UIエージェント</param>
        /// <returns>表示Document情報</returns>
        public static Collection<IDtViewItemInfo> GetNavigationFileListViewFocusedItems(CDtUIAgent i_agent)
        {
            if (i_agent == null)
            {
                // A null agent is handed to ValidateArgument, and its return value replaces the
                // argument.
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            Collection<IDtViewItemInfo> result = null;

            Collection<IDtViewItemInfo> fileListFocusedItems = GetFileListFocusedItems(i_agent);
            // The file-list selection takes priority. Only when it yields nothing is the focused
            // navigation node wrapped in a new one-item collection holding its ViewItem. The
            // result stays null when neither source has anything.
            if (fileListFocusedItems == null || 1 > fileListFocusedItems.Count)
            {
                CDtTreeItemViewModel navigationFocusedItem = GetNavigationFocusedItem(i_agent);
                if (navigationFocusedItem != null)
                {
                    result = new Collection<IDtViewItemInfo>();
                    result.Add(navigationFocusedItem.ViewItem);
                }
            }
            else
            {
                result = fileListFocusedItems;
            }

            return result;
        }

        #endregion アイテムリスト取得メソッド

        #region OwnerWindow取得メソッド

        /// <summary>
        /// CommandParameterよりWindow取得
        /// </summary>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <param name="i_commandParameter">CommandParameter</param>
        /// <returns>OwnerWindow</returns>
        public static Window GetOwnerWindowFromCommandParm(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
        {
            if (i_logicViewModel == null)
            {
                // A null view model is handed to ValidateArgument, and its return value replaces
                // the argument.
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_commandParameter != null)
            {
                // Only a command parameter whose BrowserType is Search redirects to the search
                // agent's window. A null parameter, another browser type, or GetTargetAgent
                // returning null all fall back to the logic view model's own agent window.
                if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    CDtUIAgent explorerAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                    if (explorerAgent != null)
                    {
                        return explorerAgent.OwnerWindow;
                    }
                }
            }

            return i_logicViewModel.Agent.OwnerWindow;
        }

        /// <summary>
        /// CommandParameterよりCDtUIAgent取得
        /// </summary>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <param name="i_commandParameter">CommandParameter</param>
        /// <returns>UIエージェント</returns>
        public static CDtUIAgent GetAgentFromCommandParm(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_commandParameter != null)
            {
                // Same selection rule as GetOwnerWindowFromCommandParm, but it returns the agent
                // itself. The two methods must stay in step so that a command's dialogs are owned
                // by the agent it acts on.
                if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
                {
                    CDtUIAgent explorerAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                    if (explorerAgent != null)
                    {
                        return explorerAgent;
                    }
                }
            }

            return i_logicViewModel.Agent;
        }

        #endregion OwnerWindow取得メソッド

        /// <summary>
        /// 指定パスのCabinetを取得する
        /// </summary>
        /// <param name="i_rootPath">Rootのアドレス</param>
        /// <param name="i_filePath">検索対象アドレス</param>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>Cabinet. なければnull</returns>
        public static CDtCabinet GetCabinetData(string i_rootPath, string i_filePath, CDtLogicViewModel i_logicViewModel, CDtResultData io_resultData)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Resolves the root item first and does not check the result; GetCabinetFromPath
            // returns null for a null root. The owner window info built next comes from this view
            // model's agent and is passed on to any Connect call.
            IDtRootItemInfo rootItem = CDtCabinetGetListCommon.GetRootItemData(i_rootPath, i_filePath, i_logicViewModel);

            CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow);

            try
            {
                // A null return from here can mean no matching cabinet, a failed connection, or an
                // exception that GetCabinetFromPath logged and swallowed. Only a failed connection
                // writes into io_resultData.
                return CDtCabinetGetListCommon.GetCabinetFromPath(i_filePath, rootItem, ownerWindowInfo, i_logicViewModel, io_resultData);
            }
            catch (CDtDMSNotFoundException cEx)
            {
                // データ取得エラー
                CDtDefines.Logger.LogErrorException(cEx);
                // A not-found exception that reaches this level is logged and turned into a
                // Failure/Error result with browser message data, and then null is returned.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                    cEx, 
                    "MG_FLV_0188",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            return null;
        }

        #region CabinetData取得メソッド

        /// <summary>
        /// RootItemと検索アドレスからCabinetを取得する
        /// </summary>
        /// <param name="i_searchAddress">検索対象アドレス</param>
        /// <param name="i_rootItemInfo">Root情報</param>
        /// <param name="i_ownerWindowInfo">ダイアログのOwnerWindow情報</param>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <param name="io_connectResultData">接続結果</param>
        /// <returns>Cabinet. なければnull</returns>
        [CLSCompliant(false)]
        public static CDtCabinet GetCabinetFromPath(
            string i_searchAddress,
            IDtRootItemInfo i_rootItemInfo,
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo,
            CDtLogicViewModel i_logicViewModel,
            CDtResultData io_connectResultData)
        {
            // The whole body sits in the try. CIwException and WebException are logged and become
            // null, so callers cannot tell them apart from an ordinary "no cabinet" result.
            try
            {
                if (io_connectResultData == null)
                {
                    io_connectResultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_connectResultData, "io_connectResultData");
                }

                if (i_rootItemInfo == null)
                {
                    return null;
                }

                // The branch is chosen by LibraryData.LibraryType. A file-system root is returned
                // as is, with no connection step. If it is not a CDtCabinet, the as-cast yields
                // null.
                if (LIBRARY_TYPE_FILE_SYSTEM == i_rootItemInfo.LibraryData.LibraryType)
                {
                    return i_rootItemInfo as CDtCabinet;
                }

                // A DLS root must be a CDtSite. It is connected only when not already connected. A
                // null or unsuccessful connect result is copied into io_connectResultData, and
                // null is returned. Otherwise the search starts from the site's own address.
                if (LIBRARY_TYPE_DLS == i_rootItemInfo.LibraryData.LibraryType)
                {
                    CDtSite siteRootInfo = i_rootItemInfo as CDtSite;
                    if (siteRootInfo == null)
                    {
                        return null;
                    }
                    if (!siteRootInfo.IsConnected)
                    {
                        CDtResultData connectResult = siteRootInfo.Connect(i_ownerWindowInfo, i_logicViewModel);
                        if (connectResult == null ||
                            !DtResultType.Success.Equals(connectResult.Result))
                        {
                            io_connectResultData.SetResultData(connectResult);
                            return null;
                        }
                    }
                    return CDtCabinetGetListCommon.getCabinetFromPath(
                        siteRootInfo,
                        siteRootInfo.Address,
                        i_searchAddress);
                }

                // A Desk root is an unconfirmed root item. After connecting, the item at its
                // address is fetched to learn whether that address is a library or a site.
                if (LIBRARY_TYPE_DESK == i_rootItemInfo.LibraryData.LibraryType)
                {
                    CDtUnconfirmedRootItemInfo unconfirmedRootInfo = i_rootItemInfo as CDtUnconfirmedRootItemInfo;
                    if (unconfirmedRootInfo == null)
                    {
                        return null;
                    }
                    if (!unconfirmedRootInfo.IsConnected)
                    {
                        CDtResultData connectResult = unconfirmedRootInfo.Connect(i_ownerWindowInfo, i_logicViewModel);
                        if (connectResult == null ||
                            !DtResultType.Success.Equals(connectResult.Result))
                        {
                            io_connectResultData.SetResultData(connectResult);
                            return null;
                        }
                    }
                    // GetItem
                    CDtItem resultItem = CDtCommonDataUtility.CreateItem(unconfirmedRootInfo.Address);
                    // The fetched item is used without a null check. Only LIBRARY and SITE item
                    // types lead anywhere; any other type ends in null.
                    CDtItem item = unconfirmedRootInfo.GetItem(null, null, resultItem);
                    if (DtItemType.LIBRARY.Equals(item.FileType))
                    {
                        // The item at the root address is itself a library, so its cabinet is
                        // built directly with the root address. In this case the search address is
                        // not examined.
                        return CDtCabinet.CreateInstance(
                            item as CDtLibraryItem,
                            unconfirmedRootInfo.ProtocolHandler,
                            unconfirmedRootInfo.ConnectionManager,
                            null,
                            unconfirmedRootInfo.Address);
                    }
                    else if (DtItemType.SITE.Equals(item.FileType))
                    {
                        // The item is a site. A new CDtSite is built over the same protocol
                        // handler and connection manager, and the recursive walk starts from its
                        // address.
                        CDtSite siteRootInfo = CDtSite.CreateInstance(
                           item as CDtSiteItem,
                            unconfirmedRootInfo.ProtocolHandler,
                            unconfirmedRootInfo.ConnectionManager,
                            null,
                            unconfirmedRootInfo.Address);

                        return CDtCabinetGetListCommon.getCabinetFromPath(
                            siteRootInfo,
                            siteRootInfo.Address,
                            i_searchAddress);
                    }

                    return null;
                }


                // Any library type other than the three constants yields null.
                return null;
            }
            catch (CIwException cEx)
            {
                CDtDefines.Logger.LogErrorException(cEx);
                return null;
            }
            catch(WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
        }

        /// <summary>
        /// Site配下から検索アドレスを含むCabinetを取得する
        /// </summary>
        /// <param name="i_site">Site</param>
        /// <param name="i_rootAddress">検索起点のアドレス</param>
        /// <param name="i_searchAddress">検索対象アドレス</param>
        /// <returns>Cabinet. なければnull</returns>
        private static CDtCabinet getCabinetFromPath(
            CDtSite i_site,
            string i_rootAddress,
            string i_searchAddress)
        {
            // The walk only proceeds while the search address is longer than the current root.
            // Otherwise the root cannot contain it, and null is returned.
            if (i_searchAddress.Length > i_rootAddress.Length)
            {
                string baseAddress = CDtBrowserPathUtility.ConcatSeparator(i_rootAddress);
                // Only the first path segment below the base is examined on each call. For
                // example, suppose the base becomes "x/s/" and the search address is
                // "x/s/sub/lib/doc". The relative part "sub/lib/doc" splits into three segments,
                // and only "x/s/sub" is fetched.
                string relativeAddress = i_searchAddress.Substring(baseAddress.Length);
                string[] relativeAddressFolders = relativeAddress.Split('/');

                if (relativeAddressFolders.Length != 0)
                {
                    // GetItem
                    string nextRoot = baseAddress + relativeAddressFolders[0];
                    CDtItem resultItem = CDtCommonDataUtility.CreateItem(nextRoot);
                    CDtItem item = i_site.GetItem(null, null, resultItem);
                    // If that segment is a library, the cabinet is created with the site's
                    // RootNodePath, not with the segment's address.
                    if (DtItemType.LIBRARY.Equals(item.FileType))
                    {
                        return CDtCabinet.CreateInstance(
                            item as CDtLibraryItem,
                            i_site.ProtocolHandler,
                            i_site.ConnectionManager,
                            null,
                            i_site.RootNodePath);
                    }
                    else if (DtItemType.SITE.Equals(item.FileType))
                    {
                        // If that segment is a site, the walk recurses on the same site object
                        // with the segment address as the new root. In the example, the next call
                        // fetches "x/s/sub/lib". The recursion ends at a library, at any other
                        // item type, or when the root is no longer shorter than the search
                        // address.
                        return CDtCabinetGetListCommon.getCabinetFromPath(
                            i_site,
                            nextRoot,
                            i_searchAddress);
                    }
                }
            }

            return null;
        }

        #endregion CabinetData取得メソッド

        #region 個別RootFolderDataメソッド

        /// <summary>
        /// Rootフォルダを取得する
        /// </summary>
        /// <param name="i_searchAddress">任意のRootフォルダ内の任意のアドレス</param>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <param name="i_throwException">例外をスローするかどうか</param>
        /// <returns>Rootフォルダ. なければnull</returns>
        public static CDtTreeItemViewModel GetRootFolderTreeItem(
            string i_searchAddress, CDtLogicViewModel i_logicViewModel, bool i_throwException)
        {
            CDtTreeItemViewModel result = null;

            // Null address or view model gives null without any lookup.
            if (i_searchAddress == null || i_logicViewModel == null)
            {
                return null;
            }

            // Turns the address into its root folder address, then asks the agent's AddressHelper
            // for the tree node at that root. i_throwException only matters for CIwException
            // raised while looking up the library.
            string rootFolderAddress = CDtCabinetGetListCommon.getRootFolderAddress(i_searchAddress, i_throwException);
            if (rootFolderAddress != null)
            {
                result = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(rootFolderAddress);
            }
            return result;
        }

        /// <summary>
        /// RootFolderの位置を取得する
        /// </summary>
        /// <param name="i_searchAddress">任意のRootフォルダ内の任意のアドレス</param>
        /// <param name="i_throwException">例外をスローするかどうか</param>
        /// <returns>RootFolderの位置</returns>
        private static string getRootFolderAddress(string i_searchAddress, bool i_throwException)
        {
            string result = null;

            // Both null and empty addresses return null.
            if (String.IsNullOrEmpty(i_searchAddress))
            {
                return null;
            }

            // 作業フォルダ
            if (CDtBrowserCheckUtility.IsCheckoutFolderName(i_searchAddress) ||
                CDtBrowserCheckUtility.IsWorkingFolderName(i_searchAddress) ||
                CDtBrowserCheckUtility.IsFaxLibraryName(i_searchAddress))
            {
                result = i_searchAddress;
            }
            else
            {
                try
                {
                    // CDtLibraryDataを取得する
                    CDtDefines.Logger.LogComment(
                        LOG_CATEGORY_BROWSER_TRACE, 
                        "CDtLibraryManager:GetLibrary {0} at {1}",
                        i_searchAddress, "CDtCabinetGetListCommon." + CIwLogger.GetMethodName("getRootFolderAddress"));
                    // The library manager finds the library containing the address. Its
                    // LibraryRootPath becomes the result, and an unknown library leaves the result
                    // null.
                    CDtLibraryData libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_searchAddress);
                    if (libraryData != null)
                    {
                        // Rootフォルダのアドレスを取得する
                        result = libraryData.LibraryRootPath;
                    }
                }
                catch (CIwException cEx)
                {
                    CDtDefines.Logger.LogErrorException(cEx);
                    // The exception is always logged. It is then rethrown with its original stack
                    // when requested, and otherwise swallowed so that null is returned.
                    if (i_throwException)
                    {
                        throw;
                    }
                }
            }

            return result;
        }

#endregion 個別RootFolderDataメソッド

        #region RootItemData取得メソッド

        /// <summary>
        /// 引数Pathのrootdata情報を取得する
        /// </summary>
        /// <param name="i_rootPath">検索対象アドレス</param>
        /// <param name="i_filePath">検索対象アドレス</param>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <returns>ディレクトリ情報</returns>
        [CLSCompliant(false)]
        public static IDtRootItemInfo GetRootItemData(string i_rootPath, string i_filePath, CDtLogicViewModel i_logicViewModel)
        {
            if (i_rootPath == null)
            {
                // A null root path is handed to ValidateArgument, and its return value replaces
                // the argument.
                i_rootPath = CDtBrowserUtility.ValidateArgument<string>(i_rootPath, "i_rootPath");
            }
            
            // First pass: the root tree item found from i_rootPath counts only if its Address
            // equals i_rootPath exactly, with case-sensitive ordinal string equality. Exceptions
            // from the lookup are suppressed, because false is passed for i_throwException.
            CDtTreeItemViewModel item = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_rootPath, i_logicViewModel, false);
            if (item != null)
            {
                IDtViewItemInfo cabinetInfo = item.ViewItem;
                CDtSite siteRootItemInfo = cabinetInfo as CDtSite;
                // The three type checks run in a fixed order: site, cabinet, unconfirmed root. A
                // view item of any other type falls through to the second pass.
                if (siteRootItemInfo != null && i_rootPath.Equals(siteRootItemInfo.Address))
                {
                    return siteRootItemInfo;
                }
                CDtCabinet cabinetRootItemInfo = cabinetInfo as CDtCabinet;
                if (cabinetRootItemInfo != null && i_rootPath.Equals(cabinetRootItemInfo.Address))
                {
                    return cabinetRootItemInfo;
                }
                CDtUnconfirmedRootItemInfo unconfirmedRootItemInfo = cabinetInfo as CDtUnconfirmedRootItemInfo;
                if (unconfirmedRootItemInfo != null && i_rootPath.Equals(unconfirmedRootItemInfo.Address))
                {
                    return unconfirmedRootItemInfo;
                }
            }

            // Second pass: the root found from i_filePath is accepted as soon as its type matches,
            // without any address comparison. A null i_filePath makes GetRootFolderTreeItem return
            // null, so the method returns null.
            item = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_filePath, i_logicViewModel, false);
            if (item != null)
            {
                IDtViewItemInfo cabinetInfo = item.ViewItem;
                CDtSite siteRootItemInfo = cabinetInfo as CDtSite;
                if (siteRootItemInfo != null)
                {
                    return siteRootItemInfo;
                }
                CDtCabinet cabinetRootItemInfo = cabinetInfo as CDtCabinet;
                if (cabinetRootItemInfo != null)
                {
                    return cabinetRootItemInfo;
                }
                CDtUnconfirmedRootItemInfo unconfirmedRootItemInfo = cabinetInfo as CDtUnconfirmedRootItemInfo;
                if (unconfirmedRootItemInfo != null)
                {
                    return unconfirmedRootItemInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// CabinetからCDtLibraryItemを取得する
        /// </summary>
        /// <param name="i_cabinet">Cabinetクラス</param>
        /// <returns>CDtLibraryItem</returns>
        [CLSCompliant(false)]
        public static CDtLibraryItem GetLibraryItem(CDtCabinet i_cabinet)
        {
            if (i_cabinet == null)
            {
                return null;
            }

            // The cabinet's own LibraryItem is preferred. Otherwise a new item is built from the
            // cabinet's address, so null comes back only for a null cabinet.
            CDtLibraryItem libraryItem = i_cabinet.LibraryItem;

            if (libraryItem == null)
            {
                libraryItem = new CDtLibraryItem(i_cabinet.Address);
            }

            return libraryItem;
        }

        #endregion RootItemData取得メソッド

        #region CDtItem取得メソッド

        /// <summary>
        /// FileListViewItemを取得する
        /// </summary>
        /// <param name="i_selectItemList">CDtItemのリスト</param>
        /// <param name="i_logicViewModel">ロジックのViewModel</param>
        /// <returns>FileListViewItemのリスト</returns>
        [CLSCompliant(false)]
        public static IList GetSelectFileListViewPaneItems(IList<CDtItem> i_selectItemList, CDtLogicViewModel i_logicViewModel)
        {
            if (i_selectItemList == null)
            {
                // A null list is handed to ValidateArgument, and its return value replaces the
                // argument.
                i_selectItemList = CDtBrowserUtility.ValidateArgument<IList<CDtItem>>(i_selectItemList, "i_selectItemList");
            }

            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            List<IDtViewItemInfo> containedFileList = new List<IDtViewItemInfo>();
            // For each source item, the current FileListItems are scanned for the first entry at
            // the same location, compared case-insensitively. The match counts only when the kinds
            // agree: File with FILE, or Folder with FOLDER.
            foreach (CDtItem sourceItem in i_selectItemList)
            {
                foreach (IDtViewItemInfo viewItem in i_logicViewModel.Agent.Browser.Status.FileListItems)
                {
                    if (viewItem.EqualsLocation(sourceItem.Location, StringComparison.OrdinalIgnoreCase))
                    {
                        // FileList上のアイテムと、転送中ファイルの種別が一致する場合
                        if ((viewItem.ViewItemType.Equals(DtFileType.File) &&
                             sourceItem.FileType.Equals(DtItemType.FILE)) ||
                             (viewItem.ViewItemType.Equals(DtFileType.Folder) &&
                                sourceItem.FileType.Equals(DtItemType.FOLDER)))
                        {
                            // The inner scan stops at the first match, so each source item adds at
                            // most one view item. Output order follows the input list. Source
                            // items not shown in the file list, or whose kind differs, are
                            // silently left out.
                            containedFileList.Add(viewItem);
                            break;
                        }
                    }
                }
            }

            // A List<IDtViewItemInfo> is returned through the non-generic IList type.
            return containedFileList;
        }

        /// <summary>
        /// 指定CDtItemを含むTreeItemのうち、親となるTreeItemを返却する
        /// </summary>
        /// <param name="i_rootFolderTreeItemViewModel">指定CDtItemを含むRootFolderのTreeItem</param>
        /// <param name="i_sourceItem">指定CDtItem</param>
        /// <returns>指定CDtItemを含むTreeItemのうち、親となるTreeItem</returns>
        [CLSCompliant(false)]
        public static CDtTreeItemViewModel GetSourceItemParentTreeItem(
            CDtTreeItemViewModel i_rootFolderTreeItemViewModel, CDtItem i_sourceItem)
        {
            if (i_rootFolderTreeItemViewModel == null)
            {
                // A null argument is handed to ValidateArgument, and its return value replaces the
                // argument.
                i_rootFolderTreeItemViewModel = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_rootFolderTreeItemViewModel, "i_rootFolderTreeItemViewModel");
            }
            if (i_sourceItem == null)
            {
                i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
            }

            // 戻り値
            CDtTreeItemViewModel sourceParentItem = null;

            // 検索用のユーティリティ
            string rootFolderLocation = CDtBrowserPathUtility.ConcatSeparator(i_rootFolderTreeItemViewModel.ViewItem.Address);
            // The item's location is compared against the root folder address after
            // ConcatSeparator has been applied to it, ignoring case. An item outside that root
            // leaves the result null.
            string searchLocation = i_sourceItem.Location;

            // 指定CDtItemが指定ルートフォルダに含まれるものであれば
            if (searchLocation.StartsWith(rootFolderLocation, StringComparison.OrdinalIgnoreCase))
            {
                // 起点をルートフォルダ内の指定CDtItemの位置に変更
                searchLocation = searchLocation.Substring(rootFolderLocation.Length);
                // The relative path is split into segments, and all but the last are walked,
                // because the last segment is the item itself. For example, suppose the root
                // location is "r/" and the item is "r/a/b/c.txt". The segments are "a", "b" and
                // "c.txt", so the loop runs twice, looking up "r/a" and then "r/a/b".
                string[] locationArray = searchLocation.Split('/');

                // 検索を行うループの数：要素数 - 1（親TreeItemを取得したいため）
                int loopCount = locationArray.Length - 1;

                // 1ループ毎の検索対象Location
                string searchLoc = rootFolderLocation;

                // TreeItem自体
                sourceParentItem = i_rootFolderTreeItemViewModel;

                // 指定CDtItem(i_sourceItem)の親TreeItemを探す
                for (int locIndex = 0; locIndex < loopCount; locIndex++)
                {
                    // TreeItemがnull
                    if (sourceParentItem == null)
                    {
                        // GetChild returned null for a segment that is not loaded or not present.
                        // The walk stops, and null is returned.
                        break;
                    }

                    // 1ループ毎の検索対象Locationの更新
                    searchLoc = CDtBrowserPathUtility.ConcatSeparator(searchLoc) + locationArray[locIndex];

                    // 下層のTreeItemへ検索を移す
                    sourceParentItem = sourceParentItem.GetChild(searchLoc);
                }
            }

            // An item lying directly under the root has a single segment, so the loop does not
            // run, and the root tree item itself is returned as the parent.
            return sourceParentItem;
        }

        #endregion
    }
}
