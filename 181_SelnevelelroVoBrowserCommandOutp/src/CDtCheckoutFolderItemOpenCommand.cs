using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// This class is the file open command class for checkout folder item.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCheckoutFolderItemOpenCommand : CDtFileOpenCommandBase
    {
        /// <summary>
        /// Target checkout folder item.
        /// </summary>
        private CDtCheckoutFolderItem m_checkoutFolderItem;

        /// <summary>
        /// Checkout item bind data.
        /// </summary>
        private DtFileItemBind? m_fileItemBind;

        /// <summary>
        /// Target cabinet treeItemViewModel.
        /// </summary>
        private CDtTreeItemViewModel m_cabinetTreeItemViewModel;

        /// <summary>
        /// To determine whether a reply number library is connected.
        /// </summary>
        private bool m_isConnectLibrary = true;

        #region public method

        /// <summary>
        /// Initializes a new instance of the CDtCheckoutFolderItemOpenCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel.</param>
        /// <param name="i_commandParameter">CommandParameter.</param>
        /// <param name="i_navigationPaneTreeItemViewModel">Navigation TreeItemViewModel.</param>
        /// <param name="i_targetViewItemInfoList">Target ViewItemInfo - list.</param>
        public CDtCheckoutFolderItemOpenCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationPaneTreeItemViewModel,
            IList<IDtViewItemInfo> i_targetViewItemInfoList)
            : base(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList)
        {
            // Defaults to the navigation tree item. It is replaced only when a checkout management
            // entry matches in GetDownloadReturnType.
            this.m_cabinetTreeItemViewModel = base.NavigationTreeItem;
        }

        /// <summary>
        /// Initializes a new instance of the CDtCheckoutFolderItemOpenCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel.</param>
        /// <param name="i_commandParameter">CommandParameter.</param>
        /// <param name="i_navigationPaneTreeItemViewModel">Navigation TreeItemViewModel.</param>
        /// <param name="i_targetViewItemInfoList">Target ViewItemInfo - list.</param>
        /// <param name="i_fileOpenType">File open type.</param>
        public CDtCheckoutFolderItemOpenCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationPaneTreeItemViewModel,
            IList<IDtViewItemInfo> i_targetViewItemInfoList,
            DtFileOpenType i_fileOpenType)
            : this(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList)
        {
            // FileOpenType is later passed to CanOpenAnnotationEditor.
            this.FileOpenType = i_fileOpenType;
        }

        /// <summary>
        /// Execute command to open file.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // events
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                // Both handlers are attached before RunWorkerAsync, so the work and completion
                // callbacks are in place when the worker starts.
                this.Worker.DoWork += this.DoFileOpenWorkEventHandler;

                // open file
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion public method

        #region protected method

        /// <summary>
        /// Set File item nessesesary to open from view item info.
        /// </summary>
        /// <param name="i_viewItemInfo">Target ViewItemInfo.</param>
        protected override void SetTargetViewItemInfo(IDtViewItemInfo i_viewItemInfo)
        {
            // Initialize class member variables to open file.
            this.initializeOpenFileProperty();

            // Set checkout folder view item info to processing target.
            this.ViewItemInfo = i_viewItemInfo;
            // The target must be a CDtCheckoutFolderItem. The lines below dereference it without a
            // null check.
            this.m_checkoutFolderItem = this.ViewItemInfo as CDtCheckoutFolderItem;

            // Location differs from the original location.
            if (!this.m_checkoutFolderItem.FileItem.Location.Equals(this.m_checkoutFolderItem.OriginalLocation, StringComparison.OrdinalIgnoreCase))
            {
                // get checkout management file list.
                foreach (DtFileItemBind fileItemBind in CDtAutoCheckInUtility.ReadCheckoutMgnFile())
                {
                    // Entries lacking a location or path cannot be compared and are skipped.
                    if (string.IsNullOrEmpty(fileItemBind.Location) || string.IsNullOrEmpty(fileItemBind.Path))
                    {
                        continue;
                    }

                    // Generate common information.
                    CDtFileItem filecheckoutMgn = CDtCommonDataUtility.CreateFileItem(fileItemBind.Path);
                    // Both the bind's path and its location are turned into file items, so an item
                    // whose location equals either one counts as a match.
                    CDtFileItem fileItemBind01 = CDtCommonDataUtility.CreateFileItem(fileItemBind.Location);

                    // Location duplicate.
                    if (this.m_checkoutFolderItem.FileItem.Location.Equals(filecheckoutMgn.Location, StringComparison.OrdinalIgnoreCase) ||
                        this.m_checkoutFolderItem.FileItem.Location.Equals(fileItemBind01.Location, StringComparison.OrdinalIgnoreCase))
                    {
                        // search target rootnode information from the check-out file list.
                        IDtRootItemInfo rootNode = CDtCabinetGetListCommon.GetRootItemData(
                            fileItemBind.CabinetId, fileItemBind.Location, this.LogicViewModel);

                        if (rootNode == null)
                        {
                            // The bind's cabinet has no root item, so the location taken from the
                            // local path is used. The first matching entry decides.
                            this.m_checkoutFolderItem.FileItem.Location = filecheckoutMgn.Location;
                            break;
                        }

                        // The location stored in the bind is used only if its root folder is
                        // present in the tree. If it is not, the search moves on to the next
                        // entry.
                        if (CDtCabinetGetListCommon.GetRootFolderTreeItem(rootNode.Address, this.LogicViewModel, false) != null)
                        {
                            this.m_checkoutFolderItem.FileItem.Location = fileItemBind01.Location;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepare to file open.
        /// </summary>
        /// <returns>Preparation processing result.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For maintainability, refactoring will be executed later.")]
        protected override CDtResultData PrepareFileOpen()
        {
            CDtResultData result = new CDtResultData();

            // Only a checkout folder item is target item.
            IDtViewItemInfo viewItemInfo = this.NavigationTreeItem.ViewItem;
            // This compares exact types, so subclasses of CDtCheckoutFolder are cancelled as well.
            if (!typeof(CDtCheckoutFolder).Equals(viewItemInfo.GetType()))
            {
                result.Result = DtResultType.Cancel;
                return result;
            }

            // Only the client browser is available to open the file directly.
            if (!DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
            {
                result.Result = DtResultType.Cancel;
                return result;
            }

            // Commonality file open confirmation.
            result = CheckFileOpen(this.m_checkoutFolderItem.FileLeafName);
            if (!DtResultType.Success.Equals(result.Result))
            {
                return result;
            }

            // Set target File item.
            this.FileItem = this.m_checkoutFolderItem.FileItem;

            // Determine whether the Annotation editor open mode and Binder editor open mode.
            if (!this.AnnotationEditorOpenable)
            {
                // These flags are computed only while false, and initializeOpenFileProperty does
                // not reset them. Once either becomes true, it stays true for later items handled
                // by the same command.
                this.AnnotationEditorOpenable = CDtFileOpenCommandBase.CanOpenAnnotationEditor(
                    this.FileOpenType, this.m_checkoutFolderItem.Address);
            }

            if (!this.BinderEditorOpenable)
            {
                this.BinderEditorOpenable = CDtFileOpenCommandBase.CanOpenBinderEditor(this.m_checkoutFolderItem.Address);
            }

            // If you have a cabinet and node, you don't need to find it.
            if (this.RootNode == null || this.Cabinet == null)
            {
                if (this.LogicViewModel != null)
                {
                    bool cabinetIsConnect = true;
                    string cabinetId = string.Empty;

                    // When the bind has no cabinet ID, cabinetId stays empty and the root lookup
                    // relies on the location alone.
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(this.m_checkoutFolderItem.Address);
                    if (!string.IsNullOrEmpty(fileItemBind.CabinetId))
                    {
                        cabinetId = fileItemBind.CabinetId;
                    }

                    // Acquires root item information.
                    IDtRootItemInfo rootItemInfo = CDtCabinetGetListCommon.GetRootItemData(cabinetId, this.FileItem.Location, this.LogicViewModel);

                    // If it is SharePoint or DcP, if it is connected, wait for connection.
                    CDtSite site = rootItemInfo as CDtSite;
                    CDtUnconfirmedRootItemInfo unconfirmedRootItemInfo = rootItemInfo as CDtUnconfirmedRootItemInfo;
                    if (site != null)
                    {
                        if (!site.IsConnected)
                        {
                            // Set root node.
                            this.RootNode = site;
                            cabinetIsConnect = false;
                        }
                    }
                    else if (unconfirmedRootItemInfo != null && !unconfirmedRootItemInfo.IsConnected)
                    {
                        // Set root node.
                        this.RootNode = unconfirmedRootItemInfo;
                        cabinetIsConnect = false;
                    }

                    if (cabinetIsConnect)
                    {
                        // If the cabinet data is empty, it resets.
                        if (this.Cabinet == null)
                        {
                            // Without a cabinet ID from the management file, the root node's
                            // address serves as the ID.
                            if (string.IsNullOrEmpty(cabinetId) && this.RootNode != null)
                            {
                                cabinetId = this.RootNode.Address;
                            }

                            CDtResultData cabinetResult = new CDtResultData();
                            // The result created on the previous line is replaced here at once.
                            cabinetResult = this.SetCabinetData(cabinetId, this.FileItem.Location);

                            if (!DtResultType.Success.Equals(cabinetResult.Result))
                            {
                                result.SetResultData(cabinetResult);
                                return result;
                            }
                        }

                        // If the rootNode data is empty, RootNode is searched using Cabinet information.
                        if (this.RootNode == null)
                        {
                            // A second root lookup is made with the cabinet's ID when the first
                            // lookup gave nothing.
                            if (string.IsNullOrEmpty(cabinetId) && this.Cabinet != null)
                            {
                                cabinetId = this.Cabinet.CabinetID;
                            }

                            rootItemInfo = CDtCabinetGetListCommon.GetRootItemData(cabinetId, this.FileItem.Location, this.LogicViewModel);
                            if (rootItemInfo != null)
                            {
                                this.RootNode = rootItemInfo;
                            }
                        }
                    }
                }
            }

            // Reaching this point means CheckFileOpen succeeded, and no cabinet lookup failed.
            return result;
        }

        /// <summary>
        /// Get the return type of the download function.
        /// </summary>
        /// <param name="io_resultData">Target result data.</param>
        /// <returns>Return type of the download function.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For maintainability, refactoring will be executed later.")]
        protected override DtDownloadData GetDownloadReturnType(CDtResultData io_resultData)
        {
            DtDownloadData downloadReturn = new DtDownloadData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Argument validate.
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Get cabinet data for checkout management.
                Collection<DtFileItemBind> fileItemBinds = CDtAutoCheckInUtility.ReadCheckoutMgnFile();
                bool existsReturnType = false;

                // Decision mode for checkout.
                bool isFileDirectReference = true;
                bool isDetect = false;

                foreach (DtFileItemBind fileItemBind in fileItemBinds)
                {
                    // An entry without a Location is matched by full path only. A match keeps the
                    // bind and stops the loop, but leaves FilePath unset and existsReturnType
                    // false. The fallback below then fills the path from GetFullPath and forces
                    // direct-reference mode without check-in detection.
                    if (string.IsNullOrEmpty(fileItemBind.Location))
                    {
                        string fullPath = CDtAutoCheckInUtility.GetFullPath(this.FileItem.Location);
                        if (string.IsNullOrEmpty(fullPath))
                        {
                            CDtDefines.Logger.LogError("fullPath is null");
                            CDtDefines.Logger.LogComment(15u, "FileItem.Location:{0}", this.FileItem.Location);
                            // A location that cannot be resolved to a full path is logged, and the
                            // search continues with the next entry.
                            continue;
                        }

                        if (!fullPath.Equals(fileItemBind.Path, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        this.m_fileItemBind = fileItemBind;
                        break;
                    }

                    // Find data information from checkout data withdrawn based on a pass.
                    if (fileItemBind.EqualsLocation(this.FileItem.Location))
                    {
                        // Set return type.
                        downloadReturn.FilePath = fileItemBind.Path;

                        isFileDirectReference = fileItemBind.FileDirectReference;
                        isDetect = fileItemBind.CheckinManagement;

                        // The tree item comes from the bind's location when a cabinet is known or
                        // no root was found. Otherwise it comes from the root node's address,
                        // which covers a disconnected root left by PrepareFileOpen.
                        if (this.Cabinet != null || this.RootNode == null)
                        {
                            this.m_cabinetTreeItemViewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem(fileItemBind.Location, this.LogicViewModel, false);
                        }
                        else
                        {
                            this.m_cabinetTreeItemViewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem(this.RootNode.Address, this.LogicViewModel, false);
                        }

                        existsReturnType = true;
                        // FileItemLocation is passed to ExecuteEditor in FileOpen.
                        this.FileItemLocation = fileItemBind.Location;
                        this.m_fileItemBind = fileItemBind;
                        break;
                    }
                }

                // Set the file path because it is not found from the cabinet management file.
                if (!existsReturnType)
                {
                    // The file is not in the management file, so it is opened from its local path
                    // by direct reference, without check-in detection.
                    downloadReturn.FilePath = CDtAutoCheckInUtility.GetFullPath(this.FileItem.Location);
                    if (string.IsNullOrEmpty(downloadReturn.FilePath))
                    {
                        CDtDefines.Logger.LogError("downloadReturn.FilePath is null");
                        CDtDefines.Logger.LogComment(15u, "FileItem.Location:{0}", this.FileItem.Location);
                    }

                    isFileDirectReference = true;
                    isDetect = false;
                }

                // IsExist is set even when FilePath is empty. The empty-path failure is raised
                // only after the library check, so the connect dialog may already have been shown.
                downloadReturn.IsExist = true;
                io_resultData.SetResultData(CDtAutoCheckInUtility.GetCheckoutMode(isFileDirectReference, isDetect));
                if (DtResultType.Failure.Equals(io_resultData.Result))
                {
                    return downloadReturn;
                }

                // The cast relies on DetailData holding a DtCheckoutMode whenever GetCheckoutMode
                // did not report Failure.
                this.CheckOutMode = (DtCheckoutMode)io_resultData.DetailData;

                // Check Replay number library
                if (this.AnnotationEditorOpenable || this.BinderEditorOpenable)
                {
                    // Cabinet is a property and cannot be passed by ref, so a local copy is used.
                    // The copy is written back so a library cabinet found during the check is kept
                    // for FileOpen and CompFileOpen.
                    CDtCabinet cabinet = this.Cabinet;
                    this.m_isConnectLibrary = CDtCheckoutFolderItemOpenCommand.checkReplyNumberLibraryConnect(
                        this.RootNode, ref cabinet, this.FileItem.Location, this.OwnerWindowInfo, this.LogicViewModel);
                    this.Cabinet = cabinet;

                    // A true result implies a non-null Cabinet, because the check dereferences it
                    // before returning true. Only then is the item re-read from the cabinet.
                    // Otherwise the local item stays, and false is passed on to ExecuteEditor.
                    if (this.m_isConnectLibrary)
                    {
                        // Get item object from Checkout Folder
                        this.FileItem = this.getItemFromCheckoutFolder(this.FileItem);
                    }
                }

                // Check if the cabinet management file is free of duplicate paths.
                if (string.IsNullOrEmpty(downloadReturn.FilePath))
                {
                    CDtDefines.Logger.LogError("resultDownLoad.FilePath is Empty");
                    // Neither the management file nor GetFullPath gave a path, so the open is
                    // reported as failed with a message.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.None;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return downloadReturn;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }

            return downloadReturn;
        }

        /// <summary>
        /// File open processing.
        /// </summary>
        /// <param name="i_downloadReturnType">Return type of the download function.</param>
        /// <returns>Processing result of file open.</returns>
        protected override CDtResultData FileOpen(DtDownloadData i_downloadReturnType)
        {
            // Create instance for status display from information handled by CDtFileOpenCommand class.
            CDtProcessMonitorData monitorData = new CDtProcessMonitorData(
                this.CheckOutMode,
                i_downloadReturnType.FilePath,
                this.RootNode,
                this.Cabinet,
                this.FileItem,
                this.LogicViewModel,
                this.UpdateNavigationFileListView,
                this.NavigationTreeItem,
                this.m_cabinetTreeItemViewModel,
                this.ThumbnailsRequest);

            // Execution of file open.
            return ExecuteEditor(monitorData, i_downloadReturnType, this.FileItemLocation, this.m_isConnectLibrary, this.processExitedHandler);
        }

        /// <summary>
        /// Complementary processing at the time of opening the file.
        /// </summary>
        protected override void CompFileOpen()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Updating the Checkout folder item information.
                if (CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                    this.Cabinet,
                    this.NavigationTreeItem,
                    this.FileItem,
                    this.ThumbnailsRequest,
                    resultData,
                    false,
                    this.m_fileItemBind) == null)
                {
                    // A null return from the status update leads to a full refresh of the
                    // navigation file list.
                    base.LogicViewModel.Agent.Invoke(
                        new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView),
                        this.NavigationTreeItem, null);
                }

                // Set property pane items.
                SetPropertyPaneItemsControlDelegate setter
                    = new SetPropertyPaneItemsControlDelegate(this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                // The property pane is refreshed after the status update so it shows the updated
                // item.
                this.LogicViewModel.Agent.Invoke(setter, DispatcherPriority.Normal);

                // Update the FileInfo item of the search result.
                if (this.m_checkoutFolderItem.IsSearchResult)
                {
                    // Update the FileInfo item of the search result.
                    CDtCabinetUpdateCommon.UpdateSearchResult(base.ViewItemInfoList.FileInfos, this.m_checkoutFolderItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }
        #endregion protected method

        #region private method

        /// <summary>
        /// Get FileItem from the checkout folder.
        /// </summary>
        /// <param name="i_fileItem">target Fileitem.</param>
        /// <returns>File item</returns>
        private CDtFileItem getItemFromCheckoutFolder(CDtFileItem i_fileItem)
        {
            try
            {
                // Reached only when the library check returned true, so Cabinet is set.
                CDtFileItem item = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, i_fileItem) as CDtFileItem;
                if (item != null)
                {
                    return item;
                }
            }
            catch (CDtItemNotFoundException)
            {
                // There is no need to implement processing when an exception occurs.
                // Since there is no checkout file, the return value is also ignored.
            }

            // The given item is returned when the cabinet has no such item or returns something
            // other than a CDtFileItem.
            return i_fileItem;
        }

        /// <summary>
        /// Process exit handler.
        /// </summary>
        /// <param name="i_sender">Sender.</param>
        /// <param name="i_e">EventArgs.</param>
        private void processExitedHandler(object i_sender, EventArgs i_e)
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The selected navigation node is read again when the editor exits, because it can
                // differ from the node the file was opened from. After this, NavigationTreeItem
                // and ViewItemInfoList refer to the current node for every refresh below.
                CDtTreeItemViewModel treeItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                base.ViewItemInfoList = treeItem.CacheItems;
                base.NavigationTreeItem = treeItem;

                // Updating the checkout folder item information.
                if (CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                    this.Cabinet,
                    this.NavigationTreeItem,
                    this.m_checkoutFolderItem.FileItem,
                    this.ThumbnailsRequest,
                    resultData,
                    false,
                    this.m_fileItemBind) == null)
                {
                    base.LogicViewModel.Agent.Invoke(
                        new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView),
                        this.NavigationTreeItem, null);
                }

                // Set property pane items.
                SetPropertyPaneItemsControlDelegate setter
                    = new SetPropertyPaneItemsControlDelegate(this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                this.LogicViewModel.Agent.Invoke(setter, DispatcherPriority.Normal);

                // Update the FileInfo item of the search result.
                if (this.m_checkoutFolderItem.IsSearchResult)
                {
                    // Update the FileInfo item of the search result.
                    CDtCabinetUpdateCommon.UpdateSearchResult(
                        base.ViewItemInfoList.FileInfos, this.m_checkoutFolderItem);
                }

                // The overflow message is driven by the resultData that UpdateCheckoutItemStatus
                // filled.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(
                    this.LogicViewModel, resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
            }
            catch (WebException webEx) // The connection information of SharePoint has expired.
            {
                // Only these three exception types are logged here. Any other exception leaves the
                // handler.
                CDtDefines.Logger.LogErrorException(webEx);
            }
            catch (IOException ioEx) // Occurrence of IO exception at the time of file operation.
            {
                CDtDefines.Logger.LogErrorException(ioEx);
            }
            catch (CIwException exception) // Catch an application exception that can not be expected.
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// Initialization of member variables for file opening.
        /// </summary>
        private void initializeOpenFileProperty()
        {
            this.RootNode = null;
            this.Cabinet = null;
            // Resets per-item state so values from a previously processed item do not carry over.
            // m_isConnectLibrary goes back to true, so an item that never reaches the library
            // check is passed to the editor as connected.
            this.ViewItemInfo = null;
            this.FileItemLocation = null;
            this.TempFileItem = null;
            this.m_checkoutFolderItem = null;
            this.m_fileItemBind = null;
            this.m_isConnectLibrary = true;
        }

        /// <summary>
        /// Check whether Reply number library is connected before launching AE/BE.
        /// </summary>
        /// <param name="i_rootNode">Target rootNode information.</param>
        /// <param name="io_cabinet">Target cabinet information.</param>
        /// <param name="i_location">Location of checkout target file.</param>
        /// <param name="i_ownerWindowInfo">Owner window information.</param>
        /// <param name="i_logicViewModel">Logic view model.</param>
        /// <returns>Whether the Reply number library is connected? correct if yes. false otherwise.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For maintainability, refactoring will be executed later.")]
        private static bool checkReplyNumberLibraryConnect(
            IDtRootItemInfo i_rootNode,
            ref CDtCabinet io_cabinet,
            string i_location,
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo,
            CDtLogicViewModel i_logicViewModel)
        {
            // Argument Validate
            if (i_ownerWindowInfo == null)
            {
                i_ownerWindowInfo = CDtBrowserUtility.ValidateArgument<CDtBrowserDialogOwnerWindowInfo>(i_ownerWindowInfo, "i_ownerWindowInfo");
            }

            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // If you have a cabinet and node, you don't need to find it.
            if (io_cabinet == null)
            {
                // Check whether the Reply number function is enabled.
                if (CDtReplyNumberCommon.CheckReplyNumberEnabled(i_location))
                {
                    // Only a caller without a cabinet gets here. The library is then enabled by
                    // location, and a root node is needed to find the library cabinet.
                    if (i_rootNode != null)
                    {
                        // If not connect.
                        if (!i_rootNode.IsConnected)
                        {
                            // Connect rootnode.
                            CDtMessageData message = CDtMessageDataCommon.CreateBrowserMessageData(
                                null, "MG_COF_0008");

                            // Display the confirmation dialog box to connect.
                            if (((CDtMessageBoxResultData)i_logicViewModel.Agent.Invoke(
                                    new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                    i_ownerWindowInfo.OwnerWindow, message)).MessageResult == DtMessageResult.Yes)
                            {
                                // A connection is attempted only after the user answers Yes. Any
                                // other answer returns false.
                                CDtResultData connectResult = i_rootNode.Connect(i_ownerWindowInfo, i_logicViewModel);
                                if (connectResult.Result == DtResultType.Failure && !string.IsNullOrEmpty(connectResult.ErrorMessage))
                                {
                                    // Error message output.
                                    i_logicViewModel.Agent.Invoke(
                                        new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                        i_ownerWindowInfo.OwnerWindow,
                                        connectResult.ErrorMessageData);
                                    // A failure with text shows that text. Any other non-success
                                    // result returns false without a message.
                                    return false;
                                }

                                // When it is successfully connected.
                                if (connectResult.Result != DtResultType.Success)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // Set cabinet.
                        string cabinetID = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;
                        // The library cabinet ID comes from the system settings. The lookup's
                        // result data is not kept.
                        io_cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(
                            cabinetID, i_rootNode, i_ownerWindowInfo, i_logicViewModel, new CDtResultData());
                    }
                    else
                    {
                        // Rootnode loss.
                        return false;
                    }
                }
                else
                {
                    // Fuction not enable.
                    return false;
                }
            }

            // Check whether the Reply number function is enabled.
            if (CDtReplyNumberCommon.CheckReplyNumberEnabled(io_cabinet))
            {
                // If not connect.
                if (!io_cabinet.IsConnected)
                {
                    // Connect rootnode.
                    CDtMessageData message = CDtMessageDataCommon.CreateBrowserMessageData(
                        null, "MG_COF_0008");

                    // Display the confirmation dialog box to connect.
                    if (((CDtMessageBoxResultData)i_logicViewModel.Agent.Invoke(
                            new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                            i_ownerWindowInfo.OwnerWindow, message)).MessageResult == DtMessageResult.Yes)
                    {
                        // This step runs for a cabinet supplied by the caller and for one found
                        // above. Only a successful connect returns true.
                        CDtResultData connectResult = io_cabinet.Connect(i_ownerWindowInfo, i_logicViewModel);
                        if (connectResult.Result == DtResultType.Success)
                        {
                            // Connection OK.
                            return true;
                        }

                        // A failed connect shows its message only when it has text. Either way the
                        // method ends with false.
                        if (connectResult.Result == DtResultType.Failure && !string.IsNullOrEmpty(connectResult.ErrorMessage))
                        {
                            // Error message output.
                            i_logicViewModel.Agent.Invoke(
                                new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                i_ownerWindowInfo.OwnerWindow,
                                connectResult.ErrorMessageData);
                        }
                    }
                }
                else
                {
                    // Reply number library is already connected.
                    return true;
                }
            }

            // Reply number library is not connected.
            return false;
        }
        #endregion private method
    }

    /// <summary>
    ///  Internal Static Class As DtBrowserDefines.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Field As Logger.
        /// </summary>
        private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger;

        /// <summary>
        /// Filed As Logger.
        /// </summary>
        public static Selnevel.iW.Common.Library.Log.CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    // The logger is created on first use and cached for later calls.
                    s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("MCO");
                }

                return s_logger;
            }
        }
    }
}
