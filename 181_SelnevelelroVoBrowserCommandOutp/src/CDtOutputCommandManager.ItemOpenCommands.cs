/*
 * Opens the items selected in a browser view and reports whether the open went ahead.
 * executeItemOpenCommand chooses a branch from the runtime type of the first target item: file,
 * folder, working or checkout folder item, site/cabinet/recycle bin/checkout folder, or saved
 * search condition. File opens are queued as action commands on
 * LogicViewModel.ActionCommandInvoker. Before queuing, each execute method refreshes emphasis
 * flags for search-result files, and it drops the request if any target already has a queued
 * file-open action. The ReadOnly and PdfApp handlers repeat that file path with a fixed open type.
 * A double-click can reroute a normal open to the ReadOnly handler, and every execute method pairs
 * a start and an end log entry through try/finally.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using Selnevel.iW.Common.Library;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;

    /// <summary>
    /// Output command manager.
    /// </summary>
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
    #region Command Can Execute

        /// <summary>
        /// Item Open Command is executed.
        /// </summary>
        /// <returns>true:Implemented/false:Not Implemented</returns>
        private bool executeItemOpenCommand(CDtCommandParameter<CDtOpenArgs> i_commandParameter)
        {
            // result stays false on every early return, and the finally block logs whatever it
            // holds at exit, so a branch counts as successful only once it assigns result before
            // leaving.
            bool result = false;

            // The try/finally pairs the end-of-function log entry with the start entry on every
            // exit path, including the many early returns below.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (i_commandParameter == null)
                {

                    // Reached only when the parameter is null; ValidateArgument receives the null
                    // value with its argument name, and whatever it returns replaces the
                    // parameter.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter<CDtOpenArgs>>(i_commandParameter, "i_commandParameter");
                }

                // The can-execute gate runs before any UI state is touched, so a refused command
                // changes nothing and returns false.
                if (!this.canExecuteItemOpenCommand(i_commandParameter))
                {

                    // abnormal end
                    return result;
                }

                // This local, not the parameter, is used from here on, because it may be replaced
                // below by a one-item list when too many items are selected.
                IList<IDtViewItemInfo> openTargetItems = i_commandParameter.TargetItems;
                // Defaults to the main window; it becomes FromSearchWindow only for the search
                // browser and is later copied onto the generic file-open command.
                DtActionCommandRunFromType actionCommandRunFrom = DtActionCommandRunFromType.FromMainWindow;

                CDtUIAgent ownerAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                // In the search browser the open must pass CheckSearchWindowOperation, which is
                // given whether a search is running. In other browsers a search-window memo edit
                // in progress blocks the open instead.
                if (DtBrowserType.Search.Equals(ownerAgent.Browser.Type))
                {
                    if (!CDtSearchCheck.CheckSearchWindowOperation(
                            this.LogicViewModel, 
                            true, // always true
                            CDtLogicViewModel.Listener.GetIsSearching(this.LogicViewModel)))
                    {

                        // abnormal end
                        return result;
                    }
                    actionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                }
                else
                {
                    if (CDtSearchCheck.CheckSearchWindowMemoEditing(this.LogicViewModel))
                    {

                        // Edit : abnormal end
                        return result;
                    }
                }

                // A null or empty target list skips every branch and returns false.
                if (openTargetItems != null && openTargetItems.Count >= 1)
                {
                    // Only the first item decides which branch runs; the other items matter only
                    // where the whole list is passed on.
                    IDtViewItemInfo viewItemInfo = openTargetItems[0];
                    // Over the limit, a double-click opens nothing, and any other trigger trims
                    // the list to its first item. Example: with MAX_FILE_OPEN_COUNT 10 and 12
                    // items opened from a menu, only item [0] is opened.
                    if (openTargetItems.Count > this.MAX_FILE_OPEN_COUNT)
                    {
                        if (DtOpenTriggerType.DoubleClick.Equals(i_commandParameter.Args.OpenTriggerType))
                        {

                            // not handling advise dialog. Structure is restricted to doubleclick. (file list)
                            return result;
                        }
                        else
                        {
                            openTargetItems = new List<IDtViewItemInfo> { viewItemInfo };
                        }
                    }

                    // Each as-cast is null when the item is not that type. The chain below tests
                    // fileItem first, then folderItem, then the type checks, and searchCondition
                    // last.
                    CDtFileItemWrapper fileItem = viewItemInfo as CDtFileItemWrapper;
                    CDtFolderItemWrapper folderItem = viewItemInfo as CDtFolderItemWrapper;
                    CDtSearchConditionData searchCondition = viewItemInfo as CDtSearchConditionData;
                    // The parent node of the owner browser's file list; it can be null and is
                    // checked before each use.
                    CDtTreeItemViewModel ownerNode = ownerAgent.Browser.Status.FileListData.ParentNode;

                    if (fileItem != null)
                    {
                        CDtCabinet cabinet = null;
                        // cabinet stays null without a logical root. Then the read-only redirect
                        // is skipped, and a shortcut file opens nothing and returns false.
                        if (ownerNode != null && ownerNode.LogicalRootNode != null)
                        {
                            cabinet = ownerNode.LogicalRootNode.ViewItem as CDtCabinet;
                            // The redirect is considered when the logical root is not a cabinet,
                            // or is a cabinet with check-in management.
                            if (cabinet == null || (cabinet != null && cabinet.CheckinManagement))
                            {
                                // Only a double-click on a non-shortcut file consults the user's
                                // double-click open type. When that setting is ReadOnly, the whole
                                // open is handed to executeFileOpenReadOnlyCommand and its result
                                // returned.
                                if (DtOpenTriggerType.DoubleClick.Equals(i_commandParameter.Args.OpenTriggerType))
                                {

                                    // not shortcut file
                                    if (!fileItem.IsShortcutFile)
                                    {

                                        // related to setting
                                        if (DtFileOpenType.ReadOnly
                                            .Equals(CDtUserSettings.SystemSettingXmlDocument.DoubleClickOpenType))
                                        {

                                            // DocumentOpen(ReadOnly)execution
                                            result = this.executeFileOpenReadOnlyCommand(i_commandParameter);

                                            // Returning here skips the tab switch and command push
                                            // below; the read-only handler does its own.
                                            return result;
                                        }
                                    }
                                }
                            }
                        }

                        // Needed only for resolving a shortcut's target address.
                        var ownerWindow = ownerAgent.OwnerWindow;
                        // Switches the navigation tree to the cabinet tab before any file or
                        // shortcut target is opened.
                        CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, false, DtTabId.CabinetTab);
                        // A shortcut file navigates to its target address instead of opening a
                        // document, and only when a cabinet was found above.
                        if (fileItem.IsShortcutFile)
                        {
                            if (cabinet != null)
                            {
                                // Runs for every shortcut inside a cabinet, before the IsIwr test,
                                // so it also runs when only the message box is shown.
                                autoSetUnEmphasisFiles(this.LogicViewModel, ownerAgent, ownerNode, fileItem);

                                // When IsIwr holds for the leaf name, a message box carrying error
                                // code "021" from the error code manager is shown instead of
                                // navigating, and result still becomes true.
                                if (CDtBrowserCheckUtility.IsIwr(fileItem.FileLeafName))
                                {
                                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(
                                        null,
                                        "MG_FLV_0332",
                                        new object[] { 
                                            errorCode
                                        }));
                                }
                                else
                                {
                                    // The as-cast gives null both when the call returns null and
                                    // when it returns a list of another type; either way the
                                    // method returns false.
                                    List<string> paraList =
                                        fileItem.GetShortcutContentAddress(cabinet, ownerWindow, this.LogicViewModel) as List<string>;
                                    if (paraList == null)
                                    {
                                        return result;
                                    }

                                    // A two-entry list supplies both address arguments of the
                                    // address-expand parameter. Any other count passes paraList[0]
                                    // with an empty second address.
                                    if (paraList.Count == 2)
                                    {
                                        this.LogicViewModel.Execute(
                                            CDtLogicViewModelUtility
                                                .CreateAddressExpandForSystemParameter(
                                                    i_commandParameter, false, true, paraList[0], paraList[1]));
                                    }
                                    else
                                    {
                                        this.LogicViewModel.Execute(
                                            CDtLogicViewModelUtility
                                                .CreateAddressExpandForSystemParameter(
                                                    i_commandParameter, false, true, paraList[0], string.Empty));
                                    }
                                }

                                // Set after either the message box or the navigation request.
                                result = true;
                            }
                        }
                        else
                        {
                            // For search results, emphasis is recomputed for every file in the
                            // list against the owner node's address before anything is opened.
                            if (fileItem.IsSearchResult && ownerNode != null && ownerNode.ViewItem != null)
                            {
                                foreach (IDtViewItemInfo viewItem in openTargetItems)
                                {
                                    CDtFileItemWrapper fileItemWrapper = viewItem as CDtFileItemWrapper;
                                    if (fileItemWrapper != null)
                                    {
                                        string fileAddressForIsEmphasisFile =
                                            CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItemWrapper, this.LogicViewModel);

                                        // Emphasis is derived from the owner address, the file's
                                        // emphasis address, its leaf name and IsThereforeItem.
                                        bool emphasis = CDtMonitorTargetCommon.IsEmphasisFile(
                                            ownerNode.ViewItem.Address, fileAddressForIsEmphasisFile,
                                            fileItemWrapper.FileLeafName, fileItemWrapper.IsThereforeItem);

                                        // Dirty storage.
                                        if (!emphasis.Equals(fileItemWrapper.GetEmphasis()))
                                        {
                                            // Written only when the value differs, so unchanged
                                            // items are left untouched.
                                            fileItemWrapper.SetEmphasis(emphasis);
                                        }
                                    }
                                }
                            }

                            // If any target already has a queued file-open action, the whole
                            // request is dropped with false, so opening the same file twice in a
                            // row queues it once.
                            foreach (IDtViewItemInfo viewItem in openTargetItems)
                            {
                                if (this.LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(viewItem))
                                {
                                    // Returning here discards the whole request, including targets
                                    // that have no queued action.
                                    return result;
                                }
                            }

                            // Exact type comparison, so a subclass of CDtCheckoutFolder takes the
                            // generic file-open path below.
                            if (ownerNode != null && ownerNode.ViewItem != null
                                && typeof(CDtCheckoutFolder).Equals(ownerNode.ViewItem.GetType()))
                            {
                                // This command takes the browser's selected navigation node rather
                                // than ownerNode, along with the possibly trimmed list.
                                CDtCheckoutFolderItemOpenCommand checkoutFolderItemOpenCommnad = new CDtCheckoutFolderItemOpenCommand(
                                    this.LogicViewModel, 
                                    i_commandParameter, 
                                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, 
                                    openTargetItems);
                                // result is whatever PushActionCommand reports for queuing the
                                // command.
                                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(checkoutFolderItemOpenCommnad);
                            }
                            else
                            {
                                // The generic open carries ownerNode, which may be null, and the
                                // run-from value chosen above.
                                CDtFileOpenCommand fileOpenCommand = new CDtFileOpenCommand(
                                    this.LogicViewModel, i_commandParameter, ownerNode, openTargetItems)
                                {
                                    ActionCommandRunFrom = actionCommandRunFrom
                                };
                                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(fileOpenCommand);
                            }
                        }
                    }
                    else if (folderItem != null)
                    {
                        // A folder found by search is not opened in place. The browser navigates
                        // to its address with address expand instead.
                        if (folderItem.IsSearchResult)
                        {
                            // Stays null when neither the executed search place nor the selected
                            // navigation node is available.
                            string selectedTreeAddress = null;
                            CDtTreeItemViewModel target =
                                CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(ownerAgent);
                            // In the search browser, the root address of the place where the
                            // search ran is used; otherwise the root of the selected navigation
                            // node.
                            if (ownerAgent != null && DtBrowserType.Search.Equals(i_commandParameter.BrowserType)
                                && target != null)
                            {
                                selectedTreeAddress = target.RootNode.ViewItem.Address;
                            }
                            else if (ownerAgent.Browser.Status.SelectedNavigationNode != null)
                            {
                                selectedTreeAddress = ownerAgent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem.Address;
                            }

                            string searchOwnerPath = folderItem.Address;
                            // A separator is appended unless the path already ends with one, is a
                            // checkout or working folder name, or is blank. Example: "a/b" becomes
                            // "a/b" plus a separator, and a checkout folder name is left as is.
                            if (!CDtBrowserPathUtility.EndsWithSeparator(searchOwnerPath)
                                && !CDtBrowserCheckUtility.IsCheckoutFolderName(searchOwnerPath)
                                && !CDtBrowserCheckUtility.IsWorkingFolderName(searchOwnerPath)
                                && !string.IsNullOrWhiteSpace(searchOwnerPath))
                            {
                                searchOwnerPath = CDtBrowserPathUtility.ConcatSeparator(searchOwnerPath);
                            }

                            // result becomes true once the address-expand command has been
                            // executed.
                            this.LogicViewModel.Execute(
                                CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(
                                    i_commandParameter, false, true, searchOwnerPath, selectedTreeAddress));
                            result = true;
                        }
                        else
                        {
                            // A folder that is not a search result is opened like a site or
                            // cabinet.
                            result = this.executeOpenAnyFolder(viewItemInfo);
                        }
                    }
                    else if (viewItemInfo is CDtWorkingFolderItem)
                    {
                        // A working folder item passes the full, possibly trimmed, list with the
                        // Normal open type.
                        result = this.executeOpenItemWorkingFolder(
                            i_commandParameter, openTargetItems, DtFileOpenType.Normal);
                    }
                    else if (viewItemInfo is CDtCheckoutFolderItem)
                    {
                        // Same as the working folder case, with the checkout folder handler.
                        result = this.executeOpenItemCheckoutFolder(
                            i_commandParameter, openTargetItems, DtFileOpenType.Normal);
                    }
                    else if (viewItemInfo is CDtSite || viewItemInfo is CDtCabinet
                             || viewItemInfo is CDtRecycleBin || viewItemInfo is CDtCheckoutFolder)
                    {
                        // Containers are opened through executeOpenAnyFolder, using only the first
                        // item.
                        result = this.executeOpenAnyFolder(viewItemInfo);
                    }
                    else if (searchCondition != null)
                    {
                        // A saved search condition is loaded by running
                        // StructureSettingsLoadSearchCondition. result becomes true only if
                        // LogicViewModel agrees it can execute.
                        CDtCommandParameter<CDtSearchConditionData> loadConditionParameter =
                            new CDtCommandParameter<CDtSearchConditionData>(
                            DtCommandId.StructureSettingsLoadSearchCondition, searchCondition);
                        if (this.LogicViewModel.CanExecute(loadConditionParameter))
                        {
                            this.LogicViewModel.Execute(loadConditionParameter);
                            result = true;
                        }
                    }
                }

                return result;
            }
            finally
            {
                // The end entry records the final result, so refused, dropped and successful opens
                // can be told apart in the log.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// FileOpen(ReadOnly) is Executeable.
        /// </summary>
        /// <returns>true:Possible/false:Not Possible</returns>
        private bool canExecuteFileOpenReadOnlyCommand(CDtCommandParameter i_commandParameter)
        {
            // Read-only opening is checked under the ReadOnly shared-document mode.
            return CDtCabinetCheckCommon.CanSharedManagement(this.LogicViewModel, i_commandParameter, DtSharedDocumentMode.ReadOnly);
        }

        /// <summary>
        /// FileOpen(ReadOnly) Command is executed.
        /// </summary>
        /// <returns>true:Implemented/false:NonImplemented</returns>
        private bool executeFileOpenReadOnlyCommand(CDtCommandParameter i_commandParameter)
        {
            // Same control pattern as the item open: false until a command is queued, and logged
            // in finally.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (i_commandParameter == null)
                {

                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // Checked under the ReadOnly shared-document mode, so the double-click redirect
                // can still be refused here.
                if (!this.canExecuteFileOpenReadOnlyCommand(i_commandParameter))
                {

                    // abnormal end
                    return result;
                }

                // Unlike the item open, no search-window operation or memo check is made; only the
                // run-from value is taken from the browser type.
                DtActionCommandRunFromType actionCommandRunFrom = DtActionCommandRunFromType.FromMainWindow;

                CDtUIAgent ownerAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(ownerAgent.Browser.Type))
                {
                    actionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                IList<IDtViewItemInfo> openTargetItems = i_commandParameter.TargetItems;
                if (openTargetItems != null && openTargetItems.Count >= 1)
                {
                    IDtViewItemInfo viewItemInfo = openTargetItems[0];
                    // Exact type match, so only a CDtFileItemWrapper itself is opened read-only.
                    // Any other item type, subclasses included, returns false.
                    if (typeof(CDtFileItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        // Unlike the item open, an over-limit list is always trimmed to the first
                        // item, whatever the trigger.
                        if (openTargetItems.Count > this.MAX_FILE_OPEN_COUNT)
                        {
                            openTargetItems = new List<IDtViewItemInfo> { viewItemInfo };
                        }
                        CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, false, DtTabId.CabinetTab);
                        
                        CDtFileItemWrapper fileItemWrapper = viewItemInfo as CDtFileItemWrapper;
                        CDtTreeItemViewModel ownerNode = null;
                        // A search result has no navigation node of its own. A temporary tree node
                        // is built from the file's address and given the search owner's root and
                        // logical root, so the open command can resolve its location.
                        if (fileItemWrapper.IsSearchResult)
                        {
                            CDtTreeItemViewModel searchOwnerNode = ownerAgent.Browser.Status.FileListData.ParentNode;
                            // Without a root or logical root, the owner cannot be resolved, so an
                            // error is logged and false returned.
                            if (searchOwnerNode == null || searchOwnerNode.RootNode == null
                                || searchOwnerNode.LogicalRootNode == null)
                            {
                                CDtDefines.Logger.LogError("RootFolder:null at {0}", new object[] { this.GetType().Name + "." + CIwLogger.GetMethodName() });
                        
                                // Open not possible, exit.
                                return result;
                            }

                            // The adapter wraps the file's address so it can serve as the
                            // temporary node's view item.
                            CDtViewItemInfoAdapter viewItemInfoAdapter = CDtViewItemInfoAdapter.CreateInstance(fileItemWrapper.Address);
                            ownerNode = new CDtTreeItemViewModel(
                                null, viewItemInfoAdapter, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, ownerAgent.Browser.Type);
                            ownerNode.RootNode = searchOwnerNode.RootNode;
                            ownerNode.LogicalRootNode = searchOwnerNode.LogicalRootNode;
                        
                            // Emphasis here is measured against the root node's address, while the
                            // item open uses the parent node's address.
                            if (searchOwnerNode != null && searchOwnerNode.RootNode != null 
                                && searchOwnerNode.RootNode.ViewItem != null)
                            {
                                foreach (IDtViewItemInfo viewItem in openTargetItems)
                                {
                                    CDtFileItemWrapper fileItemWrapperInList = viewItem as CDtFileItemWrapper;
                                    if (fileItemWrapperInList != null)
                                    {
                                        string fileAddressForIsEmphasisFile = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItemWrapperInList, this.LogicViewModel);
                        
                                        bool emphasis = CDtMonitorTargetCommon.IsEmphasisFile(
                                            ownerNode.RootNode.ViewItem.Address, fileAddressForIsEmphasisFile, 
                                            fileItemWrapperInList.FileLeafName, fileItemWrapperInList.IsThereforeItem);
                        
                                        // Dirty storage.
                                        if (!emphasis.Equals(fileItemWrapperInList.GetEmphasis()))
                                        {
                                            fileItemWrapperInList.SetEmphasis(emphasis);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside search results, the selected navigation node is the owner;
                            // it is passed on even if null.
                            ownerNode = ownerAgent.Browser.Status.SelectedNavigationNode;
                        }

                        // The same duplicate guard as the item open: one queued open for any
                        // target cancels the whole request.
                        foreach (IDtViewItemInfo viewItem in openTargetItems)
                        {
                            if (this.LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(viewItem))
                            {
                                return result;
                            }
                        }

                        // The file-open command is queued with DtFileOpenType.ReadOnly, so the
                        // document opens read-only.
                        CDtFileOpenCommand fileOpenCommand = new CDtFileOpenCommand(
                            this.LogicViewModel, 
                            i_commandParameter, 
                            ownerNode, 
                            openTargetItems, 
                            DtFileOpenType.ReadOnly)
                        {
                            ActionCommandRunFrom = actionCommandRunFrom
                        };
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(fileOpenCommand);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        
        /// <summary>
        /// PdfApplicationOpen Command is Executeable.
        /// </summary>
        /// <returns>true:Executeable /false:NonExecuteable</returns>
        private bool canExecutePdfApplicationOpenCommand(CDtCommandParameter i_commandParameter)
        {
            // Checked in ViewOnlyMode; the annotation open below checks the same rule in EditMode.
            return canPdfAnnotation(this.LogicViewModel, i_commandParameter, DtPdfOpenMode.ViewOnlyMode);
        }

        /// <summary>
        /// Pdf Application Open Command is executed.
        /// </summary>
        /// <returns>true:implemented/false:NonImplemented</returns>
        private bool executePdfApplicationOpenCommand(CDtCommandParameter i_commandParameter)
        {
            // Same control pattern as the other execute methods: false until a command is queued
            // or a folder handler succeeds.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (i_commandParameter == null)
                {

                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // The view-only PDF permission is checked before the agent or targets are looked
                // at.
                if (!this.canExecutePdfApplicationOpenCommand(i_commandParameter))
                {

                    // abnormal end
                    return result;
                }

                IList<IDtViewItemInfo> openTargetItems = i_commandParameter.TargetItems;
                DtActionCommandRunFromType actionCommandRunFrom = DtActionCommandRunFromType.FromMainWindow;

                CDtUIAgent ownerAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(ownerAgent.Browser.Type))
                {
                    actionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                if (openTargetItems != null && openTargetItems.Count >= 1)
                {
                    IDtViewItemInfo viewItemInfo = openTargetItems[0];
                    // Trimming happens before the type test, so it applies to working and checkout
                    // folder items as well.
                    if (openTargetItems.Count > this.MAX_FILE_OPEN_COUNT)
                    {
                        openTargetItems = new List<IDtViewItemInfo> { viewItemInfo };
                    }
                    // Exact type dispatch over three types; any other first item returns false.
                    if (typeof(CDtFileItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, false, DtTabId.CabinetTab);
                        CDtFileItemWrapper fileItemWrapper = viewItemInfo as CDtFileItemWrapper;
                        CDtTreeItemViewModel ownerNode;
                        if (fileItemWrapper.IsSearchResult)
                        {
                            CDtTreeItemViewModel searchOwnerNode = ownerAgent.Browser.Status.FileListData.ParentNode;
                            if (searchOwnerNode == null || searchOwnerNode.RootNode == null
                                || searchOwnerNode.LogicalRootNode == null)
                            {
                                CDtDefines.Logger.LogError("RootFolder:null at {0}", new object[] { this.GetType().Name + "." + CIwLogger.GetMethodName() });
                        
                                // PDF/AnnotationOpen not possible, exit.
                                return result;
                            }

                            CDtViewItemInfoAdapter viewItemInfoAdapter = CDtViewItemInfoAdapter.CreateInstance(fileItemWrapper.Address);
                            // The temporary node takes its browser type from
                            // this.LogicViewModel.Agent, not from ownerAgent as in the read-only
                            // handler.
                            ownerNode = new CDtTreeItemViewModel(
                                null, viewItemInfoAdapter, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, this.LogicViewModel.Agent.Browser.Type);
                            ownerNode.RootNode = searchOwnerNode.RootNode;
                            ownerNode.LogicalRootNode = searchOwnerNode.LogicalRootNode;
                        
                            // As in the read-only handler, emphasis is measured against the root
                            // node's address.
                            if (searchOwnerNode != null && searchOwnerNode.RootNode != null
                                && searchOwnerNode.RootNode.ViewItem != null)
                            {
                                foreach (IDtViewItemInfo viewItem in openTargetItems)
                                {
                                    CDtFileItemWrapper fileItemWrapperInList = viewItem as CDtFileItemWrapper;
                                    if (fileItemWrapperInList != null)
                                    {
                                        string fileAddressForIsEmphasisFile = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(
                                            fileItemWrapperInList, this.LogicViewModel);
                        
                                        bool emphasis = CDtMonitorTargetCommon.IsEmphasisFile(
                                            ownerNode.RootNode.ViewItem.Address, 
                                            fileAddressForIsEmphasisFile, 
                                            fileItemWrapperInList.FileLeafName, 
                                            fileItemWrapperInList.IsThereforeItem);
                        
                                        // Dirty storage.
                                        if (!emphasis.Equals(fileItemWrapperInList.GetEmphasis()))
                                        {
                                            fileItemWrapperInList.SetEmphasis(emphasis);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside search results, the selected navigation node is the owner;
                            // it is passed on even if null.
                            ownerNode = ownerAgent.Browser.Status.SelectedNavigationNode;
                        }

                        // The same duplicate guard: one queued open for any target cancels the
                        // whole request.
                        foreach (IDtViewItemInfo viewItem in openTargetItems)
                        {
                            if (this.LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(viewItem))
                            {
                                return result;
                            }
                        }

                        // Queued with DtFileOpenType.PdfApp so the file opens in the PDF
                        // application.
                        CDtFileOpenCommand fileOpenCommand = new CDtFileOpenCommand(
                            this.LogicViewModel, i_commandParameter, ownerNode, openTargetItems, DtFileOpenType.PdfApp)
                        {
                            ActionCommandRunFrom = actionCommandRunFrom
                        };
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(fileOpenCommand);
                    }
                    else if (typeof(CDtWorkingFolderItem).Equals(viewItemInfo.GetType()))
                    {
                        // Working and checkout folder items are passed to their own handlers with
                        // PdfApp instead of Normal.
                        result = this.executeOpenItemWorkingFolder(
                            i_commandParameter, openTargetItems, DtFileOpenType.PdfApp);
                    }
                    else if (typeof(CDtCheckoutFolderItem).Equals(viewItemInfo.GetType()))
                    {
                        result = this.executeOpenItemCheckoutFolder(
                            i_commandParameter, openTargetItems, DtFileOpenType.PdfApp);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// ItemOpenAnnotation Command is Executeable.
        /// </summary>
        /// <returns>true:Executeable/false:NonExecutable</returns>
        private bool canExecuteItemOpenAnnotationCommand(CDtCommandParameter i_commandParameter)
        {
            // The annotation open is allowed only under EditMode, a stricter check than the
            // view-only PDF open.
            return canPdfAnnotation(this.LogicViewModel, i_commandParameter, DtPdfOpenMode.EditMode);
        }

    #endregion
    }
}
