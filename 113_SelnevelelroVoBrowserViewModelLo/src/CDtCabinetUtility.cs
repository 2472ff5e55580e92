/*
 * Static helpers for the browser's cabinet views: confirming file check-out, filling result data
 * for cancel and failure, connecting a root item for a common dialog, and refreshing or selecting
 * navigation and file-list items. The check-out confirmation can be started from a background
 * thread. In that case drag-and-drop is cancelled and the dialog runs through the UI agent's
 * Invoke. Connecting for a common dialog either runs directly or, when the owner window cannot
 * host a dialog, runs on a separate STA thread that fills a prepared failure result. The monitor
 * refresh path polls until updates are allowed, then reloads the changed item and marks whether it
 * may be shown.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.Library.UI;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

    /// <summary>
    /// All members are static and keep no state of their own; they work on the result data, view
    /// models and settings passed in or reached through singletons.
    /// </summary>
    public static class CDtCabinetUtility
    {
        /// <summary>
        /// Marks a result as cancelled and wipes any earlier error: fresh empty message data, error
        /// type None and no detail data. A null result is ignored, not reported.
        /// </summary>
        public static void SetCommandCanceledResultData(CDtResultData o_resultData)
        {
            if (o_resultData != null)
            {
                o_resultData.Result = DtResultType.Cancel;
                o_resultData.ErrorMessageData = new CDtMessageData();
                o_resultData.ErrorType = DtResultErrorType.None;
                o_resultData.DetailData = null;
            }
        }

        /// <summary>
        /// Drag-and-drop is cancelled first, then the dialog is run through the agent's Invoke with
        /// the agent's own window as owner; the boxed return value is cast back to the dialog
        /// result.
        /// </summary>
        public static DtBrowserDialogResult ShowCabinetFileCheckOutConfirmMessageFromBackground(CDtUIAgent i_agent)
        {
            // ValidateArgument is reached only when the agent is null, so its behaviour decides
            // what a null agent leads to.
            if (i_agent == null)
            {
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            CDtDragDropManager.GetInstance().CancelDragDrop();
            
            // The delegate type picks the Window overload of the confirm method; the argument
            // array must match its single parameter.
            ShowBrowserMessageDialogDelegate delegateObject = new ShowBrowserMessageDialogDelegate(ShowCabinetFileCheckOutConfirmMessage);

            return (DtBrowserDialogResult)i_agent.Invoke(delegateObject, new object[] { i_agent.OwnerWindow });
        }

        /// <summary>
        /// Same as the overload above, except the dialog gets the given owner window info instead
        /// of the agent's window; the window info is passed on as is.
        /// </summary>
        public static DtBrowserDialogResult ShowCabinetFileCheckOutConfirmMessageFromBackground(CDtUIAgent i_agent, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            if (i_agent == null)
            {
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            CDtDragDropManager.GetInstance().CancelDragDrop();

            // This delegate type binds the window-info overload of the confirm method.
            ShowBrowserMessageDialogOwnerWindowInfoDelegate delegateObject = new ShowBrowserMessageDialogOwnerWindowInfoDelegate(ShowCabinetFileCheckOutConfirmMessage);

            return (DtBrowserDialogResult)i_agent.Invoke(delegateObject, new object[] { i_ownerWindowInfo });
        }

        /// <summary>
        /// The left button gives Yes, the right gives No, and any other
        /// result gives None. The check box is only honoured together with the left button. Keep
        /// this in step with the window-info overload below.
        /// </summary>
        public static DtBrowserDialogResult ShowCabinetFileCheckOutConfirmMessage(Window i_ownerWindow)
        {
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0209");
            CDtMessageBoxResultData result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);

            DtBrowserDialogResult dialogResult = DtBrowserDialogResult.None;

            if (result.MessageResult.Equals(DtMessageResult.Custom1))
            {
                dialogResult = DtBrowserDialogResult.Yes;

                // Ticking the check box together with Yes sets IsCheckOutDialog to true and writes
                // the settings file. An XML save failure is swallowed, so the in-memory flag stays
                // set and Yes is still returned.
                if (result.CheckBoxResult)
                {
                    CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog = true;
                    try
                    {
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    catch (CDtBrowserXmlSaveException)
                    {
                    }
                }
            }
            else if (result.MessageResult.Equals(DtMessageResult.Custom2))
            {
                dialogResult = DtBrowserDialogResult.No;
            }

            return dialogResult;
        }

        /// <summary>
        /// Differs from the Window overload only in how the message box gets its owner.
        /// </summary>
        public static DtBrowserDialogResult ShowCabinetFileCheckOutConfirmMessage(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0209");
            CDtMessageBoxResultData result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindowInfo, messageData);

            DtBrowserDialogResult dialogResult = DtBrowserDialogResult.None;

            if (result.MessageResult.Equals(DtMessageResult.Custom1))
            {
                dialogResult = DtBrowserDialogResult.Yes;

                // Same rule as the Window overload: if the save fails, only the in-memory flag is
                // set.
                if (result.CheckBoxResult)
                {
                    CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog = true;
                    try
                    {
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    catch (CDtBrowserXmlSaveException)
                    {
                    }
                }
            }
            else if (result.MessageResult.Equals(DtMessageResult.Custom2))
            {
                dialogResult = DtBrowserDialogResult.No;
            }

            return dialogResult;
        }

        [CLSCompliant(false)]
        public static CDtCategorySearchItemWrapper CreateCategorySearchItemWrapper(CDtCabinet i_category, string i_categoryLocation, CDtThumbnailsRequest i_thumbnailsRequest, string i_logOnUserName, DtViewItemInfoType i_searchItemType, CDtCategorySearchItem i_searchItem)
        {
            // The wrapper is built first because its MonitorTargetLocation feeds the monitor
            // lookup below.
            var categorySearchItemWrapper = new CDtCategorySearchItemWrapper(i_category, i_categoryLocation, i_thumbnailsRequest, i_logOnUserName, i_searchItemType, i_searchItem);

            // Get monitor target type
            if (i_category != null)
            {
                // With a null category this lookup is skipped and MonitorTargetType keeps whatever
                // value the wrapper was built with.
                categorySearchItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(i_category.Address, categorySearchItemWrapper.MonitorTargetLocation);
            }

            return categorySearchItemWrapper;
        }

        /// <summary>
        /// Thread entry for ConnectRootItemInfoForCommonDialogBW. It expects an object array
        /// holding root item info, logic view model and the result to fill, in that order.
        /// Exceptions are logged and not rethrown, since an unhandled exception on this thread
        /// would end the process; the caller's prefilled failure result then stays in place.
        /// </summary>
        private static void connectCabinet(object i_argument)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetUtility." + CIwLogger.GetMethodName("connectCabinet"));
                object[] arguments = i_argument as object[];
                var rootItemInfo = arguments[0] as IDtRootItemInfo;
                var logicVm = arguments[1] as CDtLogicViewModel;
                var resultData = arguments[2] as CDtResultData;

                CDtResultData cabinetResult = rootItemInfo.Connect(null, logicVm);
                // Copies the connection outcome into the caller's object, which the caller reads
                // once Join returns.
                resultData.SetResultData(cabinetResult);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetUtility." + CIwLogger.GetMethodName("connectCabinet"));
            }
        }

        [CLSCompliant(false)]
        public static CDtResultData ConnectRootItemInfoForCommonDialogBW(Dispatcher i_dispatcher, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, IDtRootItemInfo i_rootItemInfo)
        {
            // The owner-window check runs on the dispatcher's thread. If the window can own a
            // dialog, Connect runs here with that owner. Otherwise the connection runs without an
            // owner on a new STA thread, and this call blocks until that thread ends.
            const string methodName = "ConnectRootItemInfoForCommonDialogBW";

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetUtility." + CIwLogger.GetMethodName(methodName));
                if (i_dispatcher == null)
                {
                    i_dispatcher = CDtBrowserUtility.ValidateArgument<Dispatcher>(i_dispatcher, "i_dispatcher");
                }

                if (i_rootItemInfo == null)
                {
                    i_rootItemInfo = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootItemInfo, "i_rootItemInfo");
                }

                CDtResultData result = null;

                CanDialogOwnerWindowDelegate deleg = new CanDialogOwnerWindowDelegate(CDtBrowserUtility.CanDialogOwnerWindow);
                if ((bool)i_dispatcher.Invoke(deleg, new object[] { i_ownerWindowInfo }))
                {
                    result = i_rootItemInfo.Connect(i_ownerWindowInfo, null);
                }
                else
                {
                    // The failure result, with MG_FLV_0019 and error code property 031, is
                    // prepared before the thread starts. It survives only if connectCabinet fails
                    // before SetResultData overwrites it.
                    result = new CDtResultData();
                    result.Result = DtResultType.Failure;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));

                    System.Threading.Thread th = new System.Threading.Thread(connectCabinet);
                    // WPF requires an STA thread for creating windows, so the apartment is set
                    // before Start.
                    th.SetApartmentState(System.Threading.ApartmentState.STA);
                    // As a background thread it cannot keep the process alive; Join still makes
                    // this call wait for it.
                    th.IsBackground = true;
                    // The logic view model slot is null, matching the null passed to Connect on
                    // the direct path.
                    th.Start(new object[] { i_rootItemInfo, null, result });
                    th.Join();
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetUtility." + CIwLogger.GetMethodName(methodName));
            }
        }

        /// <summary>
        /// Get parent filter.
        /// </summary>
        /// <param name="i_treeItemViewModel">i_treeItemViewModel</param>
        public static CDtTreeItemViewModel GetParentFilter(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Walks up past search-wrapper nodes and returns the node directly under a cabinet.
            // Example: cabinet > search A > search B > node X. Called with X, parent B is a
            // wrapper, so it recurses with B; B's parent A is a wrapper, so it recurses with A;
            // A's parent is the cabinet, so A is returned. A node directly under a cabinet returns
            // itself; a null node, a missing parent or any other parent type gives null.
            CDtTreeItemViewModel parentItemViewModel = null;

            if (i_treeItemViewModel == null)
            {
                return parentItemViewModel;
            }

            parentItemViewModel = i_treeItemViewModel.ParentNode;
            if (parentItemViewModel == null)
            {
                return null;
            }

            if (parentItemViewModel.ViewItem is CDtSearchItemWrapper)
            {
                return GetParentFilter(parentItemViewModel);
            }

            if (parentItemViewModel.ViewItem is CDtCabinet)
            {
                return i_treeItemViewModel;
            }

            return null;
        }

        /// <summary>
        /// Convert DtBrowserType to ClassID
        /// </summary>
        /// <param name="i_browserType">DtBrowserType</param>
        /// <returns>ClassID</returns>
        public static string ConvertDtBrowserTypeToClassId(DtBrowserType i_browserType)
        {
            // "10" is the default for any type not matched below. The checks run in order, so
            // ItemSaveDialog and DocumentImportDialog take precedence over the folder-browser
            // test.
            string classId = "10";
            if (DtBrowserType.ItemSaveDialog.Equals(i_browserType))
            {
                classId = "11";
            }
            else if (DtBrowserType.DocumentImportDialog.Equals(i_browserType))
            {
                classId = "12";
            }
            else if (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_browserType))
            {
                classId = "13";
            }

            return classId;
        }

        /// <summary>
        /// Shorthand for the three-argument overload with code number 0; both overloads send a null
        /// result to ValidateArgument before using it.
        /// </summary>
        public static void SetFailureResult(CDtResultData io_resultData, string i_commonDialogClassId)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            SetFailureResult(io_resultData, i_commonDialogClassId, 0);
        }

        public static void SetFailureResult(CDtResultData io_resultData, string i_commonDialogClassId, int i_codeNum)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // The number and "11" are joined as text, not added: 0 gives "011" and 3 gives "311".
            // This text goes with the dialog class id into the error code shown under MG_FLV_0019.
            string errorCode = CDtBrowserUtility.CreateBrowserLibErrorCode(i_commonDialogClassId, i_codeNum + "11");
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", errorCode);

            // Only Result and ErrorMessageData change; ErrorType and DetailData keep their earlier
            // values.
            io_resultData.Result = DtResultType.Failure;
            io_resultData.ErrorMessageData = messageData;
        }


        [CLSCompliant(false)]
        public static object GetViewMonitorItemData(CDtViewMonitorAcquireData i_data, CDtLogicViewModel i_logicViewModel)
        {
            bool iscanUpdateOperation = false;
            // Null data or a null view model yields null, which callers get the same way as a
            // dropped update.
            if (i_data == null || i_logicViewModel == null)
            {
                return null;
            }

            // Here the whole refreshing equipment is left until the operation may be performed.
            // About the file dragging friend do and moreover the item preservation.
            iscanUpdateOperation = CDtCabinetCheckCommon.CanUpdateOperation(i_logicViewModel);
            // Polls every 100 ms while CanUpdateOperation is false. There is no time limit, so for
            // browsers other than the main one the call blocks until updates are allowed.
            while (iscanUpdateOperation == false)
            {
                // Only the main browser can leave the wait early. Other browser types keep polling
                // until updates are allowed.
                if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // In the case of the newest file, refreshing rivalry control is done in another Thread.
                    bool isCancel = false;
                    // The lambda sets the captured isCancel flag. The wait ends with null once the
                    // monitor manager is disposing, or the application is closed or closing for
                    // process shutdown.
                    Action processAction =
                        () =>
                    {
                        if (i_logicViewModel.ViewMonitorManager.IsDisposing)
                        {
                            isCancel = true;
                        }
                        else if ((DtApplicationStatus.Closed.Equals(i_logicViewModel.Agent.Browser.ApplicationStatus) ||
                                   DtApplicationStatus.ClosingForProcessShutdown.Equals(i_logicViewModel.Agent.Browser.ApplicationStatus)))
                        {
                            isCancel = true;
                        }
                    };
                    i_logicViewModel.Agent.Invoke(processAction);
                    if (isCancel)
                    {
                        return null;
                    }
                }

                // Wait only if the case where it is not possible to operate.
                System.Threading.Thread.Sleep(100);
                iscanUpdateOperation = CDtCabinetCheckCommon.CanUpdateOperation(i_logicViewModel);
            }

            // Not a copy: updateData is i_data, so every change below also reaches the caller
            // through the argument.
            CDtViewMonitorAcquireData updateData = i_data;

            try
            {
                var item = i_data.Item as CDtItem;
                CDtItem gotItem = null;
                // A non-CDtItem entry, a missing selected directory or an empty location returns
                // the data with IsGotItem unchanged.
                if (item == null)
                {
                    return updateData;
                }

                // Check: When it is Trash
                if (CDtBrowserCheckUtility.IsTrushName(item.Location))
                {
                    updateData.IsGotItem = false;
                    return updateData;
                }

                var viewItem = i_data.SelectedDirectoryItem;
                if (viewItem == null)
                {
                    return updateData;
                }

                var selectTreeviewItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // If the navigation selection now points to another location (compared
                // case-insensitively), the update is dropped with null.
                if (selectTreeviewItem != null && ((IDtLocationData)viewItem.ViewItem).EqualsLocation(selectTreeviewItem.ViewItem.Address, System.StringComparison.OrdinalIgnoreCase) == false)
                {
                    CDtDefines.Logger.LogComment(15, "NoUpdate Address Change");
                    return null;
                }

                // Root item info comes from the root node. When that node is not an
                // IDtRootItemInfo, the logical root's cabinet is used instead.
                var cabinet = viewItem.LogicalRootNode.ViewItem as CDtCabinet;
                var rootItemInfo = viewItem.RootNode.ViewItem as IDtRootItemInfo;
                if (rootItemInfo == null)
                {
                    rootItemInfo = cabinet;
                }

                if (string.IsNullOrEmpty(item.Location))
                {
                    return updateData;
                }

                IList<CDtItemProperty> excludePdfProperties = null;

                // Renames reload the item with annotation and page-count properties stripped;
                // every other update type uses the cabinet's full extension property list.
                if (DtUpdateType.Renamed.Equals(updateData.UpdateType))
                {
                    excludePdfProperties = getExcludePdfProperties(cabinet);
                }
                else
                {
                    excludePdfProperties = cabinet.ExtensionProperties;
                }

                gotItem = rootItemInfo.GetItem(excludePdfProperties, CDtProtocolHandlerHelper.NoneThumbnailRequest, item);
                // A reloaded item is accepted only when the cabinet also has restrict data;
                // otherwise IsGotItem is false and Item keeps its old value.
                if (gotItem != null && cabinet.RestrictData != null)
                {
                    // Item is replaced before the length and fax checks, so a rejected item is
                    // still stored, with IsGotItem false.
                    updateData.Item = gotItem;
                    updateData.IsGotItem = true;

                    // Check: When the length reports excess
                    if (CDtRestrictDataHelper.IsExceededLocationLength(cabinet.RestrictData, gotItem))
                    {
                        updateData.IsGotItem = false;
                        return updateData;
                    }

                    // Check: SEITON Fax Monitor config file
                    if (CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(gotItem.Location, gotItem.FileType))
                    {
                        updateData.IsGotItem = false;
                        return updateData;
                    }
                }
                else
                {
                    updateData.IsGotItem = false;
                }
            }
            catch (CDtItemNotFoundException)
            {
                // A missing item and any other CIwException only clear IsGotItem and the data is
                // still returned; other exception types propagate.
                updateData.IsGotItem = false;
            }
            catch (CIwException iwe)
            {
                CDtDefines.Logger.LogErrorException(iwe);
                updateData.IsGotItem = false;
            }

            return updateData;
        }

        /// <summary>
        /// Builds a new list and leaves the cabinet's own list untouched. A property is kept unless
        /// its text type is Annotation or it is the annotation or total-pages item.
        /// </summary>
        private static IList<CDtItemProperty> getExcludePdfProperties(CDtCabinet i_cabinet)
        {
            // Entries whose Item is null are kept, because the string comparisons match only the
            // two literal names.
            IList<CDtItemProperty> properties = new List<CDtItemProperty>();

            foreach (var property in i_cabinet.ExtensionProperties)
            {
                if (!DtTextType.Annotation.Equals(property.TextType)
                 && !"Selnevel.elroVo.HasAnnotation".Equals(property.Item)
                 && !"Selnevel.elroVo.TotalPages".Equals(property.Item))
                {
                    properties.Add(property);
                }
            }

            return properties;
        }

        /// <summary>
        /// Nothing happens for a null tree item. Any non-null i_isSelect, true or false, makes the
        /// item the selected navigation node; only its direct parent is expanded first.
        /// </summary>
        public static void UpdateNavigationFileListViewFromOuter(CDtTreeItemViewModel i_navigationPaneTreeViewItem, bool? i_isSelect, bool i_doSort, CDtViewItemInfoList i_viewItemInfoList, CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            if (i_navigationPaneTreeViewItem != null)
            {
                // Update navigation pane treeview item
                updateNaviFileListObservableCollection(i_navigationPaneTreeViewItem, i_doSort, i_viewItemInfoList, i_logicViewModel);

                // Select navigation pane treeview item and data
                if (i_isSelect != null)
                {
                    // Expand parent category
                    if (i_navigationPaneTreeViewItem.ParentNode != null)
                    {
                        i_navigationPaneTreeViewItem.ParentNode.IsExpanded = true;
                    }

                    i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode = i_navigationPaneTreeViewItem;
                }
            }
        }

        private static void updateNaviFileListObservableCollection(CDtTreeItemViewModel i_updateTargetTreeItem, bool i_doSort, CDtViewItemInfoList i_viewItemInfoList, CDtLogicViewModel i_logicViewModel)
        {
            if (i_updateTargetTreeItem != null)
            {
                IDtFileListComparer comparer = null;

                // With sorting, the file list's current comparer is reused. Without it, custom
                // sort is switched off and a null comparer goes to the converter and to Update.
                if (i_doSort == true)
                {
                    comparer = i_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer;
                }
                else
                {
                    CDtItemSortCommon.DisableCustomSort(i_logicViewModel.Agent, i_updateTargetTreeItem, i_viewItemInfoList);
                }

                i_updateTargetTreeItem.Update(i_logicViewModel.Agent.NavigationHelper,
                    new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(i_logicViewModel.CabinetPlugInDataManager, comparer),
                    new CDtViewItemInfoToFileListViewPaneListViewItemConverter(), comparer);
            }
        }

        public static void SelectFileListViewPaneItems(System.Collections.IList i_selectFileListViewPaneItems, CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // A null or empty list leaves the current selection alone. Otherwise everything is
            // unselected first, then only IDtViewItemInfo entries are selected. For example, with
            // three entries of which one is another type, two get selected; if none qualify,
            // nothing stays selected.
            if (i_selectFileListViewPaneItems != null && i_selectFileListViewPaneItems.Count > 0)
            {
                CDtLogicViewModelUtility.UnselectAllFileList(i_logicViewModel.Agent.Browser);

                int count = i_selectFileListViewPaneItems.Count;
                var viewItemInfoList = new System.Collections.ObjectModel.Collection<IDtViewItemInfo>();

                for (int i = 0; i < count; i++)
                {
                    var fileListItem = i_selectFileListViewPaneItems[i] as IDtViewItemInfo;
                    if (fileListItem != null)
                    {
                        viewItemInfoList.Add(fileListItem);
                    }
                }

                if (viewItemInfoList.Count != 0)
                {
                    i_logicViewModel.Agent.Browser.Status.SetSelectedFileItems(viewItemInfoList);
                }
            }
        }
    }
}
