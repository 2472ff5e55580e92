/*
 * Updates properties of the selected cabinet files on a background worker, with checkout and
 * check-in around the write when the cabinet manages check-ins. The command is configured either
 * by the constructor with a ready property list, or through RunWorkerArgument, whose worker then
 * builds the list from preset properties and an optional input dialog. The overridden steps share
 * state: FileCheckOut creates m_checkoutFileList, CreateItemPropertyList sets m_newName and
 * m_isRename, MainUpdate writes each file and records check-in comments, and CompUpdate checks
 * files in and refreshes their wrappers. The completion handler closes the progress dialog,
 * reports the result and signals ResetEvent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Utility;
using System.IO;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// This program is property editing pliug-in command.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFilesPropertyUpdateCommand : CDtUpdateCommandBase, IDtBrowserBackgroundWorker
    {
        /// <summary>ItemInfoList.</summary>
        private IList<IDtViewItemInfo> m_itemInfoList = null;
        /// <summary>Update property list.</summary>
        private IList<CDtItemProperty> m_updatePropertyList = null;
        /// <summary>ターゲットデータ</summary>
        private IList<IDtViewItemInfo> m_checkoutFileList = null;
        /// <summary>newName.</summary>
        private string m_newName = string.Empty;
        /// <summary>AutoCheckIn.</summary>
        private bool m_isAutoCheckIn = false;
        /// <summary>CheckIn comment.</summary>
        private string m_checkInComment = string.Empty;
        /// <summary>CheckIn commen flag.</summary>
        private bool m_isCheckInComentAll = false;
        /// <summary>CheckIn target list.</summary>
        private IList<CDtFileItemWrapper> m_updateCheckoutMgnFileList = new List<CDtFileItemWrapper>();
        /// <summary>IsRename.</summary>
        private bool m_isRename = false;

        /// <summary>PreviewWindow.</summary>
        private DtPreviewWindow m_previewWindowType = DtPreviewWindow.None;

        /// <summary>IsPreviewCancel.</summary>
        private bool m_isPreviewCancel = false;

        /// <summary>Preset properties.</summary>
        private IList<CDtItemProperty> m_presetProperties = null;
        /// <summary>Property edit type.</summary>
        private DtPropertyEditType m_editType;

        /// <summary>This is OutputBar use flag.</summary>
        private bool m_isOutputBarUsed = false;

        /// <summary>CheckIn内容保存Dictionary</summary>
        private Dictionary<IDtViewItemInfo, string> m_thereforeCheckInCommentList = new Dictionary<IDtViewItemInfo, string>();

        /// <summary>
        /// ダイアログ
        /// </summary>
        private CDtDialogBase m_progressDialog = null;

        /// <summary>Output bar length of argument.</summary>
        protected const int OUTPUTBAR_EDITPROPERTY_ARGUMENT_NUM = 8;

        /// <summary>Gets command result data.</summary>
        /// <value>Command result data.</value>
        public CDtResultData ResultData { get; set; }

        /// <summary>Gets m_itemInfoList.</summary>
        /// <value>IList IDtViewItemInfo.</value>
        protected IList<IDtViewItemInfo> ItemInfoList
        {
            // Returns the live list, not a copy; checkTargetItem may clear and refill this same
            // list object, so a caller holding it sees the replaced wrappers afterwards.
            get { return m_itemInfoList; }
        }

        /// <summary>Gets Update property list.</summary>
        /// <value>List CDtItemProperty.</value>
        protected IList<CDtItemProperty> UpdatePropertyList
        {
            // Null until the constructor sets it or, when RunWorkerArgument configured the
            // command, until DoPropertyUpdateWorkEventHandler stores the list built by the static
            // CreateItemPropertyList on the worker thread.
            get { return m_updatePropertyList; }
        }

        /// <summary>
        /// Gets or sets new name.
        /// </summary>
        /// <value>New name.</value>
        protected string NewName
        {
            // Filled by CreateItemPropertyList from the leaf-name property; updateRenameFile
            // appends it to the folder part of the selected file's location.
            get { return m_newName; }
            set { m_newName = value; }
        }

        /// <summary>gets or sets runworkerargument for output bar.</summary>
        /// <value>Runworkerargument.</value>
        public virtual object RunWorkerArgument
        {
            get
            {
                // Always returns null; the setter only consumes the argument array and keeps
                // nothing that could be read back.
                return null;
            }
            set
            {
                // Anything other than an object array of exactly
                // OUTPUTBAR_EDITPROPERTY_ARGUMENT_NUM (8) elements is ignored, leaving the command
                // unconfigured and m_isOutputBarUsed false.
                object[] argument = value as object[];
                if ((argument != null) && 
                    (argument.Length == OUTPUTBAR_EDITPROPERTY_ARGUMENT_NUM))
                {
                    // Turns on the output-bar path: the worker builds the property list itself,
                    // checkTargetItem may reload items, and a successful completion refreshes the
                    // property pane.
                    m_isOutputBarUsed = true;
                    // Slot order is fixed: 0 owner window, 1 logic view model, 2 navigation tree
                    // item, 3 cabinet, 4 items, 5 preset properties, 6 edit type, 7 search flag. A
                    // wrong type in a slot read with as gives null, while slots 6 and 7 are
                    // unboxed and throw on null or a mismatched type.
                    OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(argument[0] as Window);
                    base.LogicViewModel = argument[1] as CDtLogicViewModel;
                    // ExecuteAgent is read from the view model assigned just above, so slot 1 must
                    // hold a CDtLogicViewModel; with null there this line throws.
                    ExecuteAgent = base.LogicViewModel.Agent;
                    base.NavigationTreeItem = argument[2] as CDtTreeItemViewModel;
                    // The child view list is taken only when a tree item was supplied; otherwise
                    // ViewItemInfoList keeps whatever value it had.
                    if ((null != base.NavigationTreeItem))
                    {
                        base.ViewItemInfoList = base.NavigationTreeItem.ChildNodes.ViewItemInfoList;
                    }
                    base.Cabinet = argument[3] as CDtCabinet;
                    m_itemInfoList = argument[4] as IList<IDtViewItemInfo>;
                    m_presetProperties = argument[5] as IList<CDtItemProperty>;
                    m_editType = (DtPropertyEditType)argument[6];
                    // A true flag switches the command to search-browser behaviour, which later
                    // steers CheckOut, UpdateFileItemStatus and the main-window refresh in
                    // CompUpdate.
                    if ((bool)argument[7])
                    {
                        base.CommandParameter.BrowserType = DtBrowserType.Search;
                    }
                    // The thumbnail request follows the browser's current file-list display type,
                    // so the later GetItem calls and wrapper creation use the same request.
                    base.ThumbnailsRequest = CDtCabinetActionCommandUtility.GetThumbnailRequest(this.ExecuteAgent.Browser.Status.FileListData.DisplayFileListType);
                    // Created here, after OwnerWindowInfo is set, because createProgressDialog
                    // passes that owner info and the worker into the dialog data. Only this path
                    // creates a dialog; otherwise m_progressDialog stays null and prompts are
                    // parented to the owner window.
                    m_progressDialog = this.createProgressDialog();
                }
            }
        }

        /// <summary>
        /// Gets the worker of browser background worker.
        /// </summary>
        /// <value>The worker.</value>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Implements IDtBrowserBackgroundWorker by handing out the base class's worker, the
            // same instance whose events Execute subscribes to.
            get { return base.Worker; }
        }

        /// <summary>
        /// Initializes a new instance of the CDtFilesPropertyUpdateCommand class.
        /// </summary>
        public CDtFilesPropertyUpdateCommand()
        {
            // Sets only ResultData; everything else comes from RunWorkerArgument, and
            // cancelPreview is not run, so m_previewWindowType and m_isPreviewCancel stay at their
            // defaults until the worker calls it.
            this.ResultData = new CDtResultData();
        }

        /// <summary>
        /// Initializes a new instance of the CDtFilesPropertyUpdateCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">The parent navigation pane directory item.</param>
        /// <param name="i_updatePropertiesList">The update properties list.</param>
        /// <param name="i_viewItemInfoList">The view item info list.</param>
        /// <param name="isAutoCheckIn">AutoCheckIn.</param>
        public CDtFilesPropertyUpdateCommand(CDtLogicViewModel i_logicViewModel,
                                            CDtCommandParameter i_commandParameter,
                                            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
                                            IList<CDtItemProperty> i_updatePropertiesList,
                                            IList<IDtViewItemInfo> i_viewItemInfoList,
                                            bool isAutoCheckIn)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                this.m_itemInfoList = i_viewItemInfoList;
                this.m_updatePropertyList = i_updatePropertiesList;
                this.m_isAutoCheckIn = isAutoCheckIn;
                // A null or empty list makes IsUpdate false, and FileCheckOut then reports 100
                // percent and returns before checking anything out.
                if ((i_updatePropertiesList == null) ||
                    (i_updatePropertiesList.Count == 0))
                {
                    IsUpdate = false;
                }
                else
                {
                    IsUpdate = true;
                }

                this.ResultData = new CDtResultData();

                // The previews of the targets are cancelled while the command is being built; the
                // outcome in m_isPreviewCancel later decides whether PreviewDownload pushes a new
                // download after a successful update.
                this.cancelPreview();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Bsearch the Cancel Preview.
        /// </summary>
        private void cancelPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("cancelPreview"));
                // Reset first so that with no items, or with none previewed, the window type ends
                // as None.
                this.m_previewWindowType = DtPreviewWindow.None;
                if (this.m_itemInfoList != null)
                {
                    // The first item that has a preview window wins and the loop stops, so with
                    // several previewed files only the first one's window type is kept.
                    foreach (IDtViewItemInfo item in this.m_itemInfoList)
                    {
                        this.m_previewWindowType = this.ExecuteAgent.PreviewHelper.GetPreviewWindowType(item);
                        if (this.m_previewWindowType != DtPreviewWindow.None)
                        {
                            break;
                        }
                    }
                }

                // With exactly one item the helper cancels that item's preview directly; with zero
                // or several it goes through CDtPreviewCommon with the window type found above,
                // which is None when nothing was previewed.
                if ((this.m_itemInfoList != null) &&
                    (this.m_itemInfoList.Count == 1))
                {
                    IDtViewItemInfo selectViewItemInfo = this.m_itemInfoList[0];

                    this.m_isPreviewCancel = this.ExecuteAgent.PreviewHelper.Cancel(DtPreviewCancelType.Update, selectViewItemInfo);
                }
                else
                {
                    this.m_isPreviewCancel = CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.ExecuteAgent, DtPreviewCancelType.Update, this.m_previewWindowType);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("cancelPreview"));
            }
        }

        /// <summary>executing.</summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                // The handlers are attached before base.Execute so the worker's progress,
                // completion and work events reach this command's overrides.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.WorkerProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerRunWorkerCompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoPropertyUpdateWorkEventHandler);
                base.Execute();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// Creates item property list all.
        /// </summary>
        /// <param name="i_cabinet">The cabinet.</param>
        /// <param name="i_presetProperties">The preset properties.</param>
        /// <param name="i_propertyEditType">The property edit type.</param>
        /// <param name="i_ownerWindowInfo">Owner window info.</param>
        /// <returns>The create item property list all.</returns>
        internal static CDtResultData CreateItemPropertyList(
            CDtCabinet i_cabinet,
            IList<CDtItemProperty> i_presetProperties,
            DtPropertyEditType i_propertyEditType,
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // Starts as Cancel, so a null preset list returns Cancel with no error message and
            // DetailData unset.
            CDtResultData resultData = new CDtResultData(DtResultType.Cancel);

            IList<CDtItemProperty> resultList = new Collection<CDtItemProperty>();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFilesPropertyUpdateCommand." + CIwLogger.GetMethodName("CreateItemPropertyList"),
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        new object[] { i_presetProperties == null ? (int?)null : i_presetProperties.Count, i_propertyEditType });

                if (i_presetProperties == null)
                {
                    return resultData;
                }

                // The cabinet utility turns the presets into item properties; any non-success
                // result is returned unchanged to the caller.
                resultData = CDtCabinetCommandUtility.CreateItemPropertyList(i_cabinet, i_presetProperties);

                if (!resultData.Result.Equals(DtResultType.Success))
                {
                    return resultData;
                }

                resultList = resultData.DetailData as IList<CDtItemProperty>;

                // Only InputDialogAndUpdate shows the input dialog; every other edit type uses the
                // built list as it is.
                if (i_propertyEditType == DtPropertyEditType.InputDialogAndUpdate)
                {
                    resultData = inputProperty(i_cabinet, resultList, i_ownerWindowInfo);
                    if (!resultData.Result.Equals(DtResultType.Success))
                    {
                        return resultData;
                    }

                    resultList = resultData.DetailData as IList<CDtItemProperty>;
                }

                // Both branches end here with Success and the list in DetailData; on the dialog
                // path the list can be null when the dialog returned OK without a view model or
                // returned a result other than OK or Cancel.
                resultData.Result = DtResultType.Success;
                resultData.DetailData = resultList;

                return resultData;
            }
            finally
            {
                // The finally block logs the final result and the list size, writing null for the
                // size when there is no list.
                CDtDefines.Logger.LogFunctionEnd("CDtFilesPropertyUpdateCommand." + CIwLogger.GetMethodName("CreateItemPropertyList"),
                                                        "Return = {0} : Result1 = {1}",
                                                        new object[] { resultData.Result, resultList == null ? (int?)null : resultList.Count });
            }

        }

        /// <summary>Prepares the update property work event handler.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Do Work event argument.</param>
        protected override void DoPropertyUpdateWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Only the output-bar path has to build the property list
            // here, because the constructor path already received one.
            if (m_isOutputBarUsed)
            {
                CDtResultData resultData = new CDtResultData();
                
                // A null preset list is always an error; an empty one is an error only when no
                // dialog is shown, since InputDialogAndUpdate can still gather values from the
                // user.
                if (m_presetProperties == null ||
                    (m_presetProperties.Count == 0 && m_editType == DtPropertyEditType.NotInputDialogAndUpdate))
                {
                    resultData.Result = DtResultType.Cancel;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0187", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
                }
                else
                {
                    resultData = CreateItemPropertyList(
                                                Cabinet,
                                                m_presetProperties,
                                                m_editType,
                                                OwnerWindowInfo);
                }

                // On failure the result goes to the completion handler through e.Result and the
                // base work is skipped, so nothing is checked out or written.
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    if (e != null)
                    {
                        e.Result = resultData;
                    }
                    return;
                }

                // Stored for CreateItemPropertyList to read in the base work; on the dialog path
                // it may be null, as described above.
                m_updatePropertyList = resultData.DetailData as IList<CDtItemProperty>;

                //プレビュー終了
                if (this.OwnerWindowInfo != null &&
                    this.OwnerWindowInfo.OwnerWindow != null &&
                    this.OwnerWindowInfo.OwnerWindow.Dispatcher != null)
                {
                    // cancelPreview runs again only when no preview window was found and nothing
                    // was cancelled. After the parameterless constructor both fields are still at
                    // their defaults, so the call is made whenever the owner window has a
                    // dispatcher.
                    if (this.m_previewWindowType == DtPreviewWindow.None && !this.m_isPreviewCancel)
                    {
                        // Dispatcher.Invoke runs cancelPreview on the UI thread and blocks the
                        // worker until it returns, so the preview state is settled before the base
                        // work starts.
                        this.OwnerWindowInfo.OwnerWindow.Dispatcher.Invoke(new Action(() => 
                        { 
                            this.cancelPreview();
                        }));
                    }   
                }
            }

            if (this.m_progressDialog != null)
            {
                // BeginInvoke queues the modal ShowDialog without waiting, so the worker goes on
                // into the base work while the dialog is open; the completion handler closes it.
                this.ExecuteAgent.BeginInvoke(new Action(() =>
                {
                    this.m_progressDialog.ShowDialog();
                }));
            }
            
            // 通常の処理
            base.DoPropertyUpdateWorkEventHandler(sender, e);
        }

        /// <summary>Workers the progress changed event handler.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The progress changed event argument.</param>
        protected override void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Only a report of exactly 100 in the main browser refreshes the navigation pane's
                // file list. FileCheckOut and CompUpdate each report 100, so the refresh also runs
                // when there was nothing to update.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"));
                // 引数のnilチェック
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
                }
                // 正常終了時
                if ((e.ProgressPercentage == 100) && 
                    (this.CommandParameter.BrowserType == DtBrowserType.MainBrowser))
                {
                    // ナビゲーションパネルのファイルリストも更新する
                    this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"));
            }
        }

        /// <summary>Dos the work event.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The do work event argument.</param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"));
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }
                // Only a CDtUpdateDialog is closed; clearing the field makes any later prompts of
                // this command use the owner window as parent.
                CDtUpdateDialog progressDialog = this.m_progressDialog as CDtUpdateDialog;
                if (progressDialog != null)
                {
                    progressDialog.Close();
                    this.m_progressDialog = null;
                }

                // Cleared before the result is examined, so the updating flag is reset whether the
                // run succeeded, was cancelled or failed.
                this.LogicViewModel.LogicStatus.IsPropertyUpdating = false;


                //Result取得
                CDtResultData resultData = e.Result as CDtResultData;
                
                // Queued message information is shown first; the result is then kept on ResultData
                // for whoever reads the command afterwards.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);

                this.ResultData = resultData;

                // Cancel shows only its own error message and returns, skipping the preview
                // download and the property pane refresh. Abort and other non-success results fall
                // through to the shared error message at the end.
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }
                    return;
                }

                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // PreviewDownload pushes a download only when cancelPreview reported that a
                    // preview was cancelled.
                    this.PreviewDownload();
                    if (m_isOutputBarUsed)
                    {
                        // The property pane is refreshed only for output-bar runs, since only
                        // those built their property list inside the worker.
                        this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
                    }
                }

                if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
            }
            finally
            {
                // Set in finally, so the event is signalled on every exit from this handler,
                // including the early return on Cancel and any exception.
                ResetEvent.Set();
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"));
            }
        }

        /// <summary>Checks out the files.</summary>
        /// <returns>Return of File Check Out.</returns>
        protected override CDtResultData FileCheckOut()
        {
             try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("FileCheckOut"));
                // With no properties to update the command reports completion and returns before
                // any checkout, leaving m_checkoutFileList null.
                if (!IsUpdate)
                {
                    // 正常終了
                    this.Worker.ReportProgress(100);
                    return this.ResultData;
                }

                // checkTargetItem may replace the wrappers in m_itemInfoList, so it must run
                // before the loop reads them.
                checkTargetItem();

                // 選択ファイルの数だけループ
                m_checkoutFileList = new List<IDtViewItemInfo>();
                // msgFlag limits the modified-date prompt to one per run, however many files turn
                // out to have changed.
                bool msgFlag = false;
                foreach (CDtFileItemWrapper checkoutFileItemWrapper in m_itemInfoList)
                {
                    // Cancellation is checked once per file, so a file already being checked out
                    // finishes before the run ends with Abort.
                    if (this.Worker.CancellationPending)
                    {
                        this.ResultData.Result = DtResultType.Abort;
                        return this.ResultData;
                    }                    
                    // The date known to the list is captured before checkout so it can be compared
                    // with the server's current date below.
                    DateTime opemTime = checkoutFileItemWrapper.Item.LastModified;
                    // CheckIn管理の場合
                    if (this.Cabinet.CheckinManagement)
                    {
                        // 対象ファイルのチェックアウトを実行する
                        this.ResultData = checkout(checkoutFileItemWrapper);
                        // 正常以外の場合
                        if (!DtResultType.Success.Equals(this.ResultData.Result))
                        {
                            // 終了
                            return this.ResultData;
                        }
                    }
                    // 修正日比較
                    CDtItem conItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, checkoutFileItemWrapper.Item);
                    DateTime tempTime = DateTime.MinValue;
                    // An unset date (DateTime.MinValue) skips the comparison; otherwise any
                    // difference from the server's LastModified means the file changed after the
                    // list was loaded, and the prompt is shown.
                    if (!tempTime.Equals(opemTime) && (!opemTime.Equals(conItem.LastModified)))
                    {
                        if (!msgFlag)
                        {
                            msgFlag = true;
                        // 異なる場合メッセージ
                            ShowMessageBoxDelegate caller = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                            // The prompt runs on the UI thread through ExecuteAgent.Invoke,
                            // parented to the progress dialog when one exists, and the worker
                            // waits for the answer.
                            CDtMessageBoxResultData result = this.ExecuteAgent.Invoke(System.Windows.Threading.DispatcherPriority.Normal, caller,
                                                 this.m_progressDialog == null ? this.OwnerWindowInfo.OwnerWindow : this.m_progressDialog,
                                                 CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0179")) as CDtMessageBoxResultData;
                            // No cancels the run. With check-in management every file checked out
                            // so far is undone first, and only the first message from a failed
                            // undo is kept on the result. Any other answer lets the loop continue.
                            if (result.MessageResult.Equals(DtMessageResult.No))
                            {
                                this.ResultData.Result = DtResultType.Cancel;
                                // The checkin management item if, Undo check-out.
                                if (this.Cabinet.CheckinManagement)
                                {
                                    CDtResultData exResultData = undoCheckOut();
                                    if (DtResultType.Success.Equals(exResultData.Result))
                                    {
                                        // ok
                                    }
                                    else
                                    {
                                        if (exResultData.MessageInformationList != null &&
                                            exResultData.MessageInformationList.Count > 0)
                                        {
                                            this.ResultData.AddMessageInformationList(exResultData.MessageInformationList[0]);
                                        }
                                    }
                                }
                                this.ResultData.Result = DtResultType.Cancel;
                                return this.ResultData;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("FileCheckOut"), "Result = {0}", new object[] { this.ResultData.Result });
            }
            // Reached when every file passes; ResultData then holds the last checkout result, or
            // its earlier value when the cabinet has no check-in management.
            return this.ResultData;
        }

        /// <summary>Creates the item property list.</summary>
        protected override void CreateItemPropertyList()
        {
            // 更新プロパティー情報の数だけループ
            // 各プロパティーのUpdate属性がTrueの場合に更新プロパティー情報として格納する
            foreach (CDtItemProperty updateProperty in m_updatePropertyList)
            {

                // The leaf-name property is not written directly: it is split into the cabinet's
                // name property and, when the system may edit it, the extension property. Single
                // throws unless the cabinet's basic properties hold exactly one match for each.
                if ("Selnevel.elroVo.FileLeafName".Equals(updateProperty.Item))
                {
                    m_newName = Convert.ToString(updateProperty.Value, Thread.CurrentThread.CurrentCulture);
                    // ベースライブラリパス情報から更新プロパティーNameに指定された
                    // パスに該当する情報が参照できたら
                    CDtItemProperty name = base.Cabinet.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
                    // GetFileNameWithoutExtension drops only the last extension: a new leaf name
                    // of report.v2.pdf gives the name report.v2.
                    name.Value = Path.GetFileNameWithoutExtension(m_newName);
                    this.Properties.Add(name);

                    CDtItemProperty extension = base.Cabinet.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.FileExtension").CloneExceptValue();
                    if (extension.IsSystemEditable)
                    {
                        // The extension is stored without its dot: report.v2.pdf gives pdf, and a
                        // name with no extension gives an empty string.
                        extension.Value = Path.GetExtension(m_newName).TrimStart('.');
                        this.Properties.Add(extension);
                    }

                    // m_isRename makes MainUpdate skip its per-file status refresh and call
                    // updateRenameFile, and makes checkInFiles skip the auto check-in file update.
                    m_isRename = true;
                }
                else
                {
                    updateProperty.CloneExceptValue().Value = updateProperty.Value;
                    // Every property other than the leaf name is added to Properties as the
                    // instance received.
                    this.Properties.Add(updateProperty);
                }
            }
        }

        /// <summary>MainUpdate.</summary>
        /// <returns>CDtResultData.</returns>
        protected override CDtResultData MainUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"));

                // Before any write, files whose auto check-in binding records the same server time
                // as the server's current item are collected; unless this is a rename,
                // checkInFiles later updates their bound files.
                foreach (CDtFileItemWrapper selectViewItemInfo in m_itemInfoList)
                {
                    String fileLocation = selectViewItemInfo.FileItem.Location;
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(fileLocation);
                    if (fileItemBind.Path != null)
                    {
                        CDtItem saveItem = CDtCommonDataUtility.CreateItem(fileLocation, DtItemType.FILE);
                        CDtItem serverItem = this.Cabinet.GetItem(null, null, saveItem);
                        // A binding whose server time differs from the server's LastModified is
                        // left out of m_updateCheckoutMgnFileList.
                        if (fileItemBind.ServerTime.Equals(serverItem.LastModified))
                        {
                            m_updateCheckoutMgnFileList.Add(selectViewItemInfo);
                        }
                    }
                }
                // ファイル数の分だけループ
                for (int index = 0; index < m_itemInfoList.Count; index++)
                {
                    // Cancellation is checked before each file; files already written keep their
                    // new properties.
                    if (this.Worker.CancellationPending)
                    {
                        this.ResultData.Result = DtResultType.Abort;
                        return this.ResultData;
                    }

                    // ファイルの更新
                    CDtFileItemWrapper updateFileItemWrapper = m_itemInfoList[index] as CDtFileItemWrapper;

                    // 抽出情報がファイルだったら
                    if (updateFileItemWrapper.FileType == DtItemType.FILE)
                    {
                        // IsThereforeLibrary cabinets take the check-in comment at update time and
                        // pass it to UpdateItemProperties; other cabinets write without a comment
                        // and ask for one during check-in.
                        if (this.Cabinet.IsThereforeLibrary)
                        {
                            IList<object> checkinReturnlist = null;

                            CDtUserSettings.LoadSystemSettingSettingFile();
                            if (this.Cabinet.CanShowCheckinCommentDialog &&
                                m_isCheckInComentAll == false)
                            {
                                bool isVisiblePromptChecked = false;
                                // The option to apply the answer to all files is offered only when
                                // more than one file is selected.
                                if (m_itemInfoList.Count > 1)
                                {
                                    isVisiblePromptChecked = true;
                                }

                                //ファイル名変更可否
                                bool isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);

                                checkinReturnlist = ShowCheckInDialog(
                                                                updateFileItemWrapper.FileItem,
                                                                isVisiblePromptChecked,
                                                                this.Cabinet.CheckinCommentManagement,
                                                                isVisibleFileName,
                                                                this.Cabinet.RestrictData);
                                // Cancel stops the whole command. AllApply keeps this comment and
                                // suppresses the dialog for the remaining files.
                                if (checkinReturnlist[0].Equals(DtBrowserDialogResult.Cancel))
                                {
                                    this.ResultData.Result = DtResultType.Abort;
                                    return this.ResultData;
                                }
                                else if (checkinReturnlist[0].Equals(DtBrowserDialogResult.AllApply))
                                {
                                    m_isCheckInComentAll = true;
                                    m_checkInComment = checkinReturnlist[1] as string;
                                }
                                else if (checkinReturnlist[0].Equals(DtBrowserDialogResult.OK))
                                {
                                    m_checkInComment = checkinReturnlist[1] as string;
                                }
                            }

                            // With no comment from the dialog, the cabinet's default comment is
                            // used only when its comment type is DefaultInput; otherwise the
                            // comment may stay empty.
                            if (string.IsNullOrEmpty(m_checkInComment))
                            {
                                if (this.Cabinet.CheckinCommentManagement.Equals(DtCheckinCommentType.DefaultInput))
                                {
                                    m_checkInComment = this.Cabinet.DefaultCheckinComment;
                                }
                            }


                            //プロパティ更新
                            this.ResultData = UpdateItemProperties(this.Properties, updateFileItemWrapper.FileItem, false, m_checkInComment);
                            // The comment is stored per wrapper for checkIn, which finds it with
                            // EqualsItem and falls back to the cabinet default when nothing
                            // matches.
                            m_thereforeCheckInCommentList.Add(updateFileItemWrapper, m_checkInComment);

                            CDtUserSettings.LoadSystemSettingSettingFile();
                            // When AllApply was not chosen and the dialog is not shown, the
                            // comment is cleared so it is not carried over to the next file.
                            if (m_isCheckInComentAll.Equals(false) && !this.Cabinet.CanShowCheckinCommentDialog)
                            {
                                m_checkInComment = string.Empty;
                            }
                        }
                        else
                        {
                            //プロパティ更新
                            this.ResultData = UpdateItemProperties(this.Properties, updateFileItemWrapper.FileItem);
                        }

                        // チェックアウトされていない場合は、再度チェックアウトしてファイル情報を取得
                        if (!DtResultType.Success.Equals(this.ResultData.Result))
                        {
                            // Only the MG_FLV_0248 failure is retried: the file is checked out,
                            // recorded in m_checkoutFileList for check-in, and its properties are
                            // written once more. Any other failure, a failed checkout or a failed
                            // retry ends the loop.
                            if (this.ResultData?.ErrorMessageData?.MessageId == "MG_FLV_0248")
                            {
                                // チェックアウト処理
                                CDtResultData resultData = new CDtResultData();
                                CDtFileItemWrapper checkout = CheckOut(
                                                                    updateFileItemWrapper,
                                                                    resultData,
                                                                    this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));
                                if (DtResultType.Success.Equals(resultData.Result))
                                {
                                    m_checkoutFileList.Add(checkout);
                                    this.ResultData = UpdateItemProperties(this.Properties, checkout.FileItem);

                                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                                    {
                                        return this.ResultData;
                                    }
                                }
                                else
                                {
                                    // When the checkout fails, the returned result is still the
                                    // original update failure, not the checkout's own result.
                                    return this.ResultData;
                                }
                            }
                            else
                            {
                                return this.ResultData;
                            }
                        }

                        // When property changes create a version, a file not yet checked out in
                        // this run is checked out now; the EqualsItem scan avoids a second
                        // checkout of a file already in m_checkoutFileList.
                        if (this.Cabinet.CheckinManagement && this.Cabinet.VersionUpWithPropertyChanged)
                        {
                            bool already = false;
                            foreach (var chk in m_checkoutFileList)
                            {
                                CDtFileItemWrapper wrapper = chk as CDtFileItemWrapper;
                                if (wrapper != null && updateFileItemWrapper.EqualsItem(wrapper))
                                {
                                    already = true;
                                    break;
                                }
                            }

                            if (!already)
                            {
                                // チェックアウト処理
                                CheckOut(updateFileItemWrapper, this.ResultData, this.ExecuteAgent.Browser.Type.Equals(DtBrowserType.Search));
                                if (!DtResultType.Success.Equals(this.ResultData.Result))
                                {
                                    return this.ResultData;
                                }
                            }
                        }

                        // Status is refreshed per file only without a rename; after a rename the
                        // location has changed, and updateRenameFile fetches the item at its new
                        // location instead.
                        if (!m_isRename)
                        {
                            // ファイル情報を最新化
                            updateFileItemWrapper = UpdateFileItemStatus(updateFileItemWrapper, this.ResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));
                        }

                    }
                }
                // Rename handling runs once, after every file has been written; updateRenameFile
                // relocates only when exactly one item is selected.
                if (m_isRename)
                {
                    ResultData = updateRenameFile();
                }

                if (this.Cabinet.IsThereforeLibrary)
                {
                    // For IsThereforeLibrary cabinets the summary monitor is updated last, and
                    // that step's ResultData becomes the method's result.
                    ResultData = updateSummary();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"), "Result = {0}", new object[] { this.ResultData.Result });
            }
            return this.ResultData;
        }

        /// <summary>Completes the update.</summary>
        /// <returns>CDtResultData.</returns>
        protected override CDtResultData CompUpdate()
        {
            
             try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"));
                // チェックイン管理
                if (this.Cabinet.CheckinManagement)
                {
                    // チェックイン処理
                    this.ResultData = checkInFiles();
                    // A failed check-in returns before the status refresh and the 100 percent
                    // report, so the progress handler does not refresh the navigation list.
                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        // 終了
                        return this.ResultData;
                    }
                }

                // ファイル数の分だけループ
                for (int index = 0; index < m_itemInfoList.Count; index++)
                {
                    // ファイルの更新
                    CDtFileItemWrapper updateFileItemWrapper = m_itemInfoList[index] as CDtFileItemWrapper;
                    // Every wrapper is refreshed after check-in so it reflects the checked-in
                    // state; the returned wrapper only replaces the local variable used for the
                    // type test and the log.
                    updateFileItemWrapper = UpdateFileItemStatus(updateFileItemWrapper, this.ResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));

                    // 抽出情報がファイルだったら
                    if (updateFileItemWrapper.FileType == DtItemType.FILE)
                    {
                        CDtDefines.Logger.LogComment(15u, "FilesPropertyUpdate:{0} at {1}", updateFileItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"));
                    }
                }

                if (this.CommandParameter.BrowserType == DtBrowserType.Search)
                {
                    // dataListの場合は、mainBrowserのfileItemを更新する
                    this.updateFileItemStatusOnMainWindow();
                }
                // 正常終了
                this.Worker.ReportProgress(100);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"), "Result = {0}", new object[] { this.ResultData.Result });
            }
            return this.ResultData;
        }

        /// <summary>
        /// mianBrowserのファイル情報に最新情報を反映する
        /// </summary>
        private void updateFileItemStatusOnMainWindow()
        {
            //dataListBrowserの場合で,バックエンド処理が残っていて、navigationが切り替わっていた場合、
            //dataListの情報がmainに反映されている可能性があるので反映しない。無駄に切替を待ってしまったので見送り
            if (this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode == null
                || this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null)
            {
                return;
            }
            // ViewItemInfoList is switched to the main browser's parent node list before the
            // wrappers shown there are refreshed.
            this.ViewItemInfoList = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.ChildNodes.ViewItemInfoList;
            foreach (CDtFileItemWrapper fileItemWrapper in m_itemInfoList)
            {
                // Items are matched by ID. SingleOrDefault gives null when the file is not in the
                // main list and throws if the ID appears more than once; the cast assumes every
                // entry is a CDtFileItemWrapper.
                CDtFileItemWrapper mainFileItemWrapper = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.FileListItems.SingleOrDefault(x => ((CDtFileItemWrapper)x).ID.Equals(fileItemWrapper.ID)) as CDtFileItemWrapper;
                if (mainFileItemWrapper != null)
                {
                    // false is passed because this wrapper belongs to the main browser, not to the
                    // search list.
                    UpdateFileItemStatus(mainFileItemWrapper, this.ResultData, false);
                }
            }
        }

        /// <summary>
        /// Pushes the preview download command when the preview was cancelled.
        /// </summary>
        protected virtual void PreviewDownload()
        {
            // m_isPreviewCancel comes from cancelPreview, so a run that cancelled no preview
            // pushes no download.
            if (this.m_isPreviewCancel)
            {
                CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, this.m_previewWindowType);
            }
        }

        /// <summary>checkout.</summary>
        /// <param name="i_fileItemWrapper">The filewrapper.</param>
        /// <returns>cabinetConfig.</returns>
        private CDtResultData checkout(CDtFileItemWrapper i_fileItemWrapper)
        {
            // Logged before the try block, so the end log in finally always has a matching start.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("checkout"));
            try
            {
                // チェックアウトされていない場合
                if (string.IsNullOrEmpty(i_fileItemWrapper.FileItem.CheckoutUser))
                {
                    // With no checkout user the file is checked out, after an optional
                    // confirmation when it is not this user's checkout. A file checked out by this
                    // user returns ResultData unchanged; one checked out by someone else ends with
                    // Cancel.
                    CDtFileItemWrapper checkout;
                    // チェックアウトしていないファイル
                    if (!i_fileItemWrapper.FileItem.IsMyCheckoutFile)
                    {
                        CDtUserSettings.LoadSystemSettingSettingFile();
                        bool isCheckOutDialog = CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog;
                        // The confirmation appears only when the setting's IsCheckOutDialog is
                        // false and auto check-in is off; No aborts the run and sets DetailData to
                        // DtRenameResultType.Failed.
                        if (isCheckOutDialog.Equals(false) && !m_isAutoCheckIn)
                        {
                            DtBrowserDialogResult dialogResult = CDtCabinetUtility.ShowCabinetFileCheckOutConfirmMessageFromBackground(ExecuteAgent);
                            if (dialogResult.Equals(DtBrowserDialogResult.No))
                            {
                                this.ResultData.Result = DtResultType.Abort;
                                this.ResultData.DetailData = DtRenameResultType.Failed;
                                return this.ResultData;
                            }
                        }
                    }

                    // チェックアウト処理
                    checkout = CheckOut(i_fileItemWrapper, this.ResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));
                    // This branch records only successful checkouts, so undoCheckOut and
                    // checkInFiles work on files this command actually checked out.
                    if (DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        m_checkoutFileList.Add(checkout);
                    }

                }
                else
                {
                    // 対象ファイルが自分のチェックアウトファイルでない場合
                    if (!i_fileItemWrapper.FileItem.IsMyCheckoutFile)
                    {
                        // Another user's checkout stops the run: the result is Cancel with an
                        // error, FileCheckOut returns it, and no property is written.
                        this.ResultData.Result = DtResultType.Cancel;
                        this.ResultData.ErrorType = DtResultErrorType.Error;
                        this.ResultData.DetailData = DtResultType.Abort;
                        this.ResultData.ErrorMessageData =
                            CDtMessageDataCommon.CreateBrowserMessageData(null,
                                                                            "MG_FLV_0018",
                                                                            this.Cabinet.GetDisplayItemName(i_fileItemWrapper.Location),
                                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    }
                }
                return this.ResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("checkout"), "Result = {0}", new object[] { this.ResultData.Result });
            }
        }

        /// <summary>Undo the check out.</summary>
        /// <returns>CDtResultData.</returns>
        private CDtResultData undoCheckOut()
        {
            // Holds the file being processed so the access-denied handler can name it in the
            // message; it is reset after each file completes.
            CDtFileItemWrapper filewrapper = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("undoCheckOut"));

                // チェックアウトしたファイルのリストがNULLだったらリターン
                if (m_checkoutFileList == null)
                {
                    ResultData.Result = DtResultType.Success;
                    return ResultData;
                }


                // Undo stops at the first failed undo, leaving later files checked out, while
                // files already undone stay undone.
                foreach (var check in m_checkoutFileList)
                {
                    CDtFileItemWrapper item = check as CDtFileItemWrapper;
                    // チェックアウトしてきたアイテムの数だけループ
                    if (item != null)
                    {
                        // アンドゥチェックアウト
                        item = UndoCheckOut(item, ResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));
                        // エラーだったら
                        if (!DtResultType.Success.Equals(ResultData.Result))
                        {
                            return ResultData;
                        }

                        #region AutoCheckIn管理書類の削除
                        filewrapper = item;
                        CDtFileItem fileItem = item.FileItem;
                        // A leftover auto check-in binding of the undone file is removed; a Cancel
                        // from that removal ends the loop early.
                        if (CDtAutoCheckInUtility.ExistFileItemBind(fileItem.Location))
                        {
                            ResultData = CDtAutoCheckInUtility.RemoveFileItemBind(fileItem.Location, null, DtProcessType.Manual);
                            if (DtResultType.Cancel.Equals(ResultData.Result))
                            {
                                break;
                            }
                        }
                        filewrapper = null;
                        #endregion
                    }
                }
            }
            catch (System.Net.WebException ex)
            {
                // A network error is turned into an error message on ResultData and also queued as
                // message information with trigger All, so the completion handler can show it.
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, ResultData);
                CDtMessageInformation messageInformation = new CDtMessageInformation();
                messageInformation.MessageType = ResultData.ErrorType;
                messageInformation.MessageData = ResultData.ErrorMessageData;
                messageInformation.MessageTrigger = DtMessageTrigger.All;
                this.ResultData.AddMessageInformationList(messageInformation);
            }
            catch (Exception ex)
            {
                CDtResultData resultData = this.ResultData;
                // Access-denied errors name the file being processed when it is known; every other
                // exception gets a message without a file name.
                if (ex is CDtAccessDeniedException)
                {
                    string displayName = string.Empty;
                    if (filewrapper != null)
                    {
                        displayName = Cabinet.GetDisplayItemName(filewrapper.Location);
                    }
                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.Update, ref resultData, Cabinet, displayName);
                }
                else
                {
                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.Update, ref resultData, Cabinet, null);
                }
                this.ResultData = resultData;

                CDtMessageInformation messageInformation = new CDtMessageInformation();
                messageInformation.MessageType = ResultData.ErrorType;
                messageInformation.MessageData = ResultData.ErrorMessageData;
                messageInformation.MessageTrigger = DtMessageTrigger.All;
                this.ResultData.AddMessageInformationList(messageInformation);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("undoCheckOut"), "Result = {0}", new object[] { ResultData.Result });
            }

            return ResultData;
        }

        /// <summary>check In Files.</summary>
        /// <returns>CDtResultData.</returns>
        private CDtResultData checkInFiles()
        {
            bool isCheckInTargetAll = false;
            bool i_isFilesFlag = false;
            object result = null;

            // For IsThereforeLibrary cabinets with version-up on property change, the checkout
            // list is emptied and nothing is checked in here; without version-up every file is
            // checked in without a confirmation prompt.
            if (this.Cabinet.IsThereforeLibrary)
            {
                // VersionUP as per PropertyChange
                if (this.Cabinet.VersionUpWithPropertyChanged)
                {
                    this.m_checkoutFileList.Clear();
                }
                else
                {
                    isCheckInTargetAll = true;
                }
            }

            // チェックアウトしたアイテムの数だけループ
            if (this.m_checkoutFileList != null && this.m_checkoutFileList.Count != 0)
            {
                // The multi-file flag is passed on to checkIn, which gives it to the check-in
                // comment dialog.
                if (this.m_checkoutFileList.Count > 1)
                {
                    i_isFilesFlag = true;
                }

                foreach (var file in m_checkoutFileList)
                {
                    CDtFileItemWrapper itemcheckOut = file as CDtFileItemWrapper;
                    if (itemcheckOut != null)
                    {
                        // The wrapper is refreshed before check-in; the confirmation prompt still
                        // shows the file item of the wrapper held in the list.
                        CDtFileItemWrapper checkInItem = UpdateFileItemStatus(itemcheckOut, this.ResultData, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search));

                        //ファイル操作確認ダイアログ
                        if (isCheckInTargetAll.Equals(false))
                        {
                            CDtUserSettings.LoadSystemSettingSettingFile();
                            // The prompt appears only when the setting's IsCheckInDialog is false
                            // and auto check-in is off; otherwise this file and all remaining
                            // files are checked in without asking.
                            if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false) && !m_isAutoCheckIn)
                            {
                                result = showCheckInComfirmDialog(itemcheckOut.FileItem);

                                // AllApply checks in this file and the rest without asking again;
                                // Yes checks in this file only; Cancel marks Abort and stops,
                                // leaving later files checked out; No skips this file, which stays
                                // checked out.
                                if (DtBrowserDialogResult.AllApply.Equals(result))
                                {
                                    isCheckInTargetAll = true;
                                }
                                
                                if(isCheckInTargetAll || DtBrowserDialogResult.Yes.Equals(result))
                                {
                                    this.ResultData = checkIn(checkInItem, i_isFilesFlag);
                                    if (this.ResultData.Result == DtResultType.Success)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        // The first failed check-in returns at once, so later
                                        // files in the list stay checked out.
                                        return this.ResultData;
                                    }
                                }
                                else if (DtBrowserDialogResult.Cancel.Equals(result))
                                {
                                    this.ResultData.Result = DtResultType.Abort;
                                    break;
                                }
                                else
                                {
                                    if (isCheckInTargetAll)
                                    {
                                        continue;
                                    }
                                    else if (DtBrowserDialogResult.No.Equals(result))
                                    {
                                        continue;
                                    }
                                }

                            }
                            else
                            {
                                isCheckInTargetAll = true;
                                this.ResultData = checkIn(checkInItem, i_isFilesFlag);

                                if (this.ResultData.Result == DtResultType.Success)
                                {
                                    continue;
                                }
                                else
                                {
                                    return this.ResultData;
                                }
                            }
                        }
                        else
                        {
                            this.ResultData = checkIn(checkInItem, i_isFilesFlag);

                            if (this.ResultData.Result != DtResultType.Success)
                            {
                                return this.ResultData;
                            }
                        }
                    }
                }
            }

            // Without a rename, the auto check-in files gathered in MainUpdate are updated; each
            // call overwrites ResultData, so the last call's result is the one returned.
            if (!m_isRename)
            {
                foreach (CDtFileItemWrapper fileItemWrapper in m_updateCheckoutMgnFileList)
                {
                    String fileLocation = fileItemWrapper.FileItem.Location;
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(fileLocation);
                    if (fileItemBind.Path != null && RootNode != null)
                    {
                        ResultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(RootNode, Cabinet, fileItemWrapper.FileItem, fileItemBind.Path);

                    }
                }
            }

            return this.ResultData;
        }

        /// <summary>check In.</summary>
        /// <param name="i_fileItemWrapper">The filewrapper.</param>
        /// <param name="i_isFilesFlag">Ignore roresult flag.</param>
        /// <returns>CDtResultData.</returns>
        private CDtResultData checkIn(CDtFileItemWrapper i_fileItemWrapper, bool i_isFilesFlag)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("checkIn"));
                // IsThereforeLibrary cabinets with version-up skip the actual check-in and only
                // refresh the wrapper; without version-up they use the comment recorded in
                // MainUpdate, or the cabinet default when the file has none.
                if (this.Cabinet.IsThereforeLibrary)
                {
                    if (this.Cabinet.VersionUpWithPropertyChanged)
                    {
                        // チェックイン
                        CDtDefines.Logger.LogComment(15u, "File CheckIn Skip:{0} at {1}", i_fileItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("checkIn"));

                        this.UpdateFileItemStatus(i_fileItemWrapper, this.ResultData, this.ExecuteAgent.Browser.Type.Equals(DtBrowserType.Search));
                                  
                    }
                    else
                    {

                        string checkInConmment = this.Cabinet.DefaultCheckinComment;
                        // The lookup compares with EqualsItem instead of the dictionary key, so a
                        // different wrapper instance for the same file still finds its comment.
                        foreach (var checkInList in m_thereforeCheckInCommentList.Keys)
                        {
                            if (i_fileItemWrapper.EqualsItem(checkInList))
                            {
                                checkInConmment = m_thereforeCheckInCommentList[checkInList];
                                break;
                            }
                        }

                        this.CheckInFile(i_fileItemWrapper, checkInConmment, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search), this.ResultData);
                    }
                }
                else
                {
                    // Other cabinets ask for the comment here, one file at a time, until AllApply
                    // is chosen.
                    IList<object> returnValue = null;
                    CDtUserSettings.LoadSystemSettingSettingFile();
                    if (this.Cabinet.CanShowCheckinCommentDialog &&
                        m_isCheckInComentAll == false)
                    {
                        //ファイル名変更可否
                        bool isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);

                        returnValue = ShowCheckInDialog(
                                            i_fileItemWrapper.FileItem,
                                            i_isFilesFlag,
                                            this.Cabinet.CheckinCommentManagement,
                                            isVisibleFileName,
                                            this.Cabinet.RestrictData);
                    }

                    CDtUserSettings.LoadSystemSettingSettingFile();
                    // The file is checked in when "all" was chosen with no dialog shown, when the
                    // dialog is not allowed, when history management is invalid, or on Ok or
                    // AllApply. Cancel or any other answer leaves the file checked out and the result
                    // unchanged.
                    if ((m_isCheckInComentAll && returnValue == null) ||
                        (this.Cabinet.CanShowCheckinCommentDialog == false ||
                        this.Cabinet.HistoryManagement.Equals(DtHistoryManagementType.NONE) ||
                        returnValue[0].Equals(DtBrowserDialogResult.OK) ||
                        returnValue[0].Equals(DtBrowserDialogResult.AllApply)))
                    {
                        // AllApply is remembered so later files skip the dialog and reuse this
                        // comment; a null returnValue leaves the stored comment as it was.
                        if (returnValue != null)
                        {
                            if (returnValue[0].Equals(DtBrowserDialogResult.AllApply))
                            {
                                m_isCheckInComentAll = true;
                            }
                            m_checkInComment = returnValue[1] as string;
                        }
                        // チェックイン
                        this.CheckInFile(i_fileItemWrapper, m_checkInComment, this.CommandParameter.BrowserType.Equals(DtBrowserType.Search), this.ResultData);
                        
                        //チェックイン完了後にダイアログをコメント入力可に設定した場合は入力したコメントの保持は行わない
                        if (m_isCheckInComentAll.Equals(false) && !this.Cabinet.CanShowCheckinCommentDialog)
                        {
                            m_checkInComment = string.Empty;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("checkIn"), "Result = {0}", new object[] { ResultData.Result });
            }
            return ResultData;
        }

        /// <summary>Update the rename file.</summary>
        /// <returns>CDtResultData.</returns>
        private CDtResultData updateRenameFile()
        {
            // Relocation runs only for a single selection; with several files the leaf-name change
            // leads to no location update here.
            if (m_itemInfoList.Count == 1)
            {
                CDtFileItemWrapper selectFileItemWrapper = m_itemInfoList[0] as CDtFileItemWrapper;

                CDtFileItem selectFileItem = selectFileItemWrapper.FileItem;
                if (selectFileItem != null)
                {
                    //プロパティにリネーム書類の新しい名前をつける為、位置情報も変更する
                    int fileLeafNameIndex = selectFileItem.Location.LastIndexOf(selectFileItem.FileLeafName, StringComparison.OrdinalIgnoreCase);
                    // Keeps everything before the last case-insensitive match of the old leaf name
                    // and appends the new name, so folder/a.txt renamed to b.txt becomes
                    // folder/b.txt.
                    string renamelocation = selectFileItem.Location.Remove(fileLeafNameIndex) + m_newName;
                    string originalLocation = selectFileItem.Location;

                    //モニター画面用
                    CDtFileItem beforeItem = CDtCommonDataUtility.CreateFileItem(renamelocation);
                    // The item is fetched again at its new location, and its data and emphasis are
                    // copied into the existing wrapper instead of replacing the wrapper in the
                    // list.
                    CDtFileItem saveitem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, beforeItem) as CDtFileItem;
                    CDtFileItemWrapper updateSaveItem = CDtFileItemWrapper.CreateInstance(saveitem, this.ThumbnailsRequest, this.Cabinet, false);
                    updateSaveItem.SetEmphasis(selectFileItemWrapper.GetEmphasis());
                    selectFileItemWrapper.UpdateData(updateSaveItem);

                    //ターゲットだけ変化しているのでチェックアウトファイルも更新する。
                    if (m_checkoutFileList != null && m_checkoutFileList.Count == 1)
                    {
                        (m_checkoutFileList[0] as CDtFileItemWrapper).UpdateData(updateSaveItem);
                    }
                    #region モニター画面更新
                    // The monitor receives the new location first and then the original one.
                    List<string> renameFilelist = new List<string>();

                    renameFilelist.Add(renamelocation);
                    renameFilelist.Add(originalLocation);

                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel,
                                                                              this.ExecuteAgent.Browser.Type,
                                                                              renameFilelist,
                                                                              DtNewArrivalUpdateDataTypes.UpdateDocumentName);
                    #endregion
                }
            }

            return this.ResultData;
        }

        /// <summary>csv更新　</summary>
        /// <returns>CDtResultData.</returns>
        private CDtResultData updateSummary()
        {

            // Only the first item's location goes to the summary monitor; an empty list or a
            // missing file item sends nothing, and ResultData is returned unchanged.
            if (m_itemInfoList.Count > 0)
            {
                // 数が複数でも、代表チェックアウトだけでよい
                CDtFileItemWrapper selectFileItemWrapper = m_itemInfoList[0] as CDtFileItemWrapper;

                CDtFileItem selectFileItem = selectFileItemWrapper.FileItem;
                if (selectFileItem != null)
                {
                    CDtMonitorTargetUpdate.UpdateSummaryDocumentMonitorWindow(this.LogicViewModel,
                                                                                this.ExecuteAgent.Browser.Type,
                                                                                selectFileItem.Location,
                                                                                DtNewArrivalUpdateDataTypes.Check);
                }
            }

            return this.ResultData;
        }

        /// <summary>Show the check in confilm dialog.</summary>
        /// <param name="i_fileItem">The file item.</param>
        /// <returns>dialog result</returns>
        private object showCheckInComfirmDialog(CDtItem i_fileItem)
        {
            CheckInConfirmDialogDelegate caller = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);
            bool i_isFilesFlag = false;
            // The multi-file flag depends on the whole selection, not on how many files remain
            // checked out.
            if (m_itemInfoList.Count != 1)
            {
                i_isFilesFlag = true;
            }
            // Runs on the UI thread through ExecuteAgent.Invoke and blocks the worker until
            // answered; the dialog is parented to the progress dialog when one exists.
            return this.ExecuteAgent.Invoke(System.Windows.Threading.DispatcherPriority.Normal, caller, i_fileItem, i_isFilesFlag, this.m_progressDialog == null ? this.OwnerWindowInfo.OwnerWindow : this.m_progressDialog, true);
        }

        /// <summary>create progress dialog.</summary>
        /// <returns>owner window.</returns>
        private CDtDialogBase createProgressDialog()
        {
            // The data array carries this command's cancel handler in the third slot and the
            // worker in the fourth; the first two slots are null.
            CDtDialogData dialogData = new CDtDialogData(
                                                    this.OwnerWindowInfo,
                                                    null,
                                                    null,
                                                    new object[] 
                                                    {
                                                        null,
                                                        null,
                                                        new RoutedEventHandler(this.progressDialogCancelButtonClickEventHandler),
                                                        Worker
                                                    });
            return CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtUpdateDialog), dialogData);
        }

        /// <summary>Cancels the progress dialog cancel button click event handler.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void progressDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // CancelAsync only sets CancellationPending; the loops in FileCheckOut and MainUpdate
            // check it before each file and end with Abort, so a file already in progress is
            // finished first.
            this.Worker.CancelAsync();
            // The cancel button is disabled after the first click because the cancel request has
            // already been made.
            if (typeof(CDtUpdateDialog).Equals(this.m_progressDialog.GetType()))
            {
                ((CDtUpdateDialog)this.m_progressDialog).CancelButton.IsEnabled = false;
            }
        }

        /// <summary>プロパティ入力ダイアログ表示</summary>
        /// <param name="i_cabinet">Cabinet.</param>
        /// <param name="i_updateProperties">Update property lsit.</param>
        /// <returns>更新するプロパティ情報のリスト</returns>
        private static CDtResultData inputProperty(CDtCabinet i_cabinet, IList<CDtItemProperty> i_updateProperties, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // 戻り値 (非同期処理呼び出し結果)
            CDtResultData resActions = new CDtResultData(DtResultType.Cancel);

            // 戻り値
            IList<CDtItemProperty> inputProperties = null;

            // ダイアログ表示処理
            IList<object> resultList = null;
            // The dialog has to run on the owner window's UI thread; Dispatcher.Invoke blocks the
            // worker until it closes, and resultList is assigned inside the lambda.
            i_ownerWindowInfo.OwnerWindow.Dispatcher.Invoke(new Action(() =>
                resultList = CDtBrowserDialogUtility.ShowCategoryPropertyInputDialog(new CDtBrowserDialogOwnerWindowInfo(i_ownerWindowInfo),
                                                        i_cabinet as CDtCategory,
                                                        i_updateProperties,
                                                        DtCategoryPropertyInputDialogMode.CheckInOut)));

            // ダイアログの戻り値があったら
            if (resultList != null && resultList.Count == 2)
            {
                // Get Dialog Result
                DtBrowserDialogResult result = (DtBrowserDialogResult)resultList[0];

                // OK takes the entered properties from the dialog view model, Cancel returns
                // Abort, and any other result falls through to Success with a null list.
                if (result == DtBrowserDialogResult.OK)
                {
                    // ダイアログに入力された内容で更新
                    CDtCategoryPropertyInputDialogViewModel dialog = resultList[1] as CDtCategoryPropertyInputDialogViewModel;
                    if (dialog != null)
                    {
                        inputProperties = dialog.GetInputProperties();
                    }
                }
                else if (result == DtBrowserDialogResult.Cancel)
                {
                    resActions.Result = DtResultType.Abort;
                    return resActions;
                }
            }
            else
            {
                // Error Dialog not display
                resActions.Result = DtResultType.Cancel;
                // A missing return, or one without exactly two entries, is reported as Cancel with
                // an error message for the caller to show.
                resActions.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                                "MG_FLV_0019",
                                                CDtOutputBarException.GetErrorCode("014"));
                return resActions;
            }
            resActions.Result = DtResultType.Success;
            resActions.DetailData = inputProperties;
            return resActions;
        }

        /// <summary>Check target item</summary>
        private void checkTargetItem()
        {
            // Only output-bar runs in a search browser on an IsThereforeLibrary cabinet are
            // handled: each item is fetched again from the cabinet without thumbnails and wrapped
            // anew.
            if (m_isOutputBarUsed && this.Cabinet.IsThereforeLibrary)
            {
                if (this.CommandParameter.BrowserType.Equals(DtBrowserType.Search))
                {
                    IList<IDtViewItemInfo> cloneItemInfoList = new List<IDtViewItemInfo>();
                    foreach (CDtFileItemWrapper targetItem in m_itemInfoList)
                    {
                        CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, null, targetItem.Item) as CDtFileItem;
                        cloneItemInfoList.Add(CDtFileItemWrapper.CreateInstance(fileItem, this.Cabinet));
                    }

                    // Cleared and refilled rather than reassigned, so the list object passed in
                    // slot 4 is kept and sees the new wrappers.
                    m_itemInfoList.Clear();
                    foreach (CDtFileItemWrapper fileItem in cloneItemInfoList)
                    {
                        m_itemInfoList.Add(fileItem);
                    }
                }
            }
        }
    }
}
