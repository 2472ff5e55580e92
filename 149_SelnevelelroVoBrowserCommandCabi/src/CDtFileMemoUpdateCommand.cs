/*
 * Saves or deletes the memo on one cabinet file item, then refreshes how that item is shown. The
 * constructor reads the open memo dialog, writes the new memo text, colour and has-memo flag onto
 * the item wrapper's extended properties, and queues those properties. Execute hooks three worker
 * events and starts the base command. On the worker, DoMemoUpdateWorkEventHandler runs
 * FileCheckOut, CreateItemPropertyList, MainUpdate and CompUpdate in that order and stops at the
 * first result that is not a success; its finally block refreshes the item and reports progress
 * 100, which reloads the file list. The completed handler shows messages, re-enables or closes the
 * dialog and restarts any preview that checkout cancelled, while ResultData, m_targetItemWrapper
 * and the checkout and preview flags carry state between all these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Memo update command.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFileMemoUpdateCommand : CDtUpdateCommandBase
    {
        #region Field
        /// <summary>
        /// Wrapper being updated. It is set at the end of the constructor's update or delete
        /// branch. It is replaced by a new wrapper when the item is refreshed from the cabinet or
        /// when its checkout is undone.
        /// </summary>
        private CDtFileItemWrapper m_targetItemWrapper;

        /// <summary>
        /// True only when checkout() checked the file out during this command. checkIn and
        /// undoCheckOut act only when it is set, so a file that was already checked out by the
        /// current user is never checked in or undone here.
        /// </summary>
        private bool m_isCheckout;

        /// <summary>
        /// Set by MainUpdate when the file has an auto check-in binding whose stored server time
        /// still equals the file's last-modified time on the server; checkIn then rewrites the
        /// checkout management file.
        /// </summary>
        private bool m_isNecessaryToUpdateMngFile;

        /// <summary>
        /// Decides whether the memo dialog is disabled during the work and closed when it
        /// completes. The constructor leaves it false after failed validation or a declined
        /// deletion, so the dialog stays open and enabled.
        /// </summary>
        private bool m_isNecessaryToBeClosed;

        /// <summary>
        /// Memo, colour and has-memo properties queued by the constructor. CreateItemPropertyList
        /// copies them into the base Properties list before MainUpdate sends them.
        /// </summary>
        private IList<CDtItemProperty> m_updatePropertyList;

        /// <summary>
        /// Starts as -1 and is replaced only when FileCheckOut cancels a preview; previewDownload
        /// passes it on to the preview download command.
        /// </summary>
        private DtPreviewWindow m_previewWindowType;

        /// <summary>
        /// True when FileCheckOut cancelled a preview. It makes previewDownload queue the preview
        /// again and keeps checkIn from writing the file cache entry.
        /// </summary>
        private bool m_isPreviewCancel;

        /// <summary>
        /// Starts true. It is cleared on a checkout-state mismatch or a not-checked-out error,
        /// which skips the final item refresh and the list reload in the progress handler.
        /// </summary>
        private bool m_isUpdateFileItemStatus;

        /// <summary>
        /// Memo icon before the constructor changed the wrapper; the default Yellow is kept only if
        /// no wrapper was found.
        /// </summary>
        private DtMemoIconType m_beforeMemoIconType;

        /// <summary>
        /// Memo text before the change, put back by restoreMemoProperty when the update is
        /// abandoned.
        /// </summary>
        private string m_beforeMemo;

        /// <summary>
        /// Has-memo value before the change. It stays null if the property is missing or its value
        /// is not a bool, and restoreMemoProperty then writes null back.
        /// </summary>
        private bool? m_beforeHasMemoValue = null;
        #endregion

        #region Properity

        /// <summary>
        /// Update items.
        /// </summary>
        public IList<CDtItemProperty> UpdatePropertyList
        {
            // Same list instance for the whole command: the constructor appends to it and
            // CreateItemPropertyList reads it.
            get { return this.m_updatePropertyList; }
        }

        /// <summary>
        /// Flag whether the memo dialog window should be closed. 
        /// </summary>
        protected bool IsNecessaryToBeClosed
        {
            get { return this.m_isNecessaryToBeClosed; }
            set { this.m_isNecessaryToBeClosed = value; }
        }

        /// <summary>
        /// Item view info
        /// </summary>
        public IDtViewItemInfo TargetViewItemInfo
        {
            // Stays null unless the constructor completed the update branch with an open memo
            // dialog or a confirmed deletion, and the worker does nothing while it is null.
            get;
            set;
        }

        /// <summary>
        /// Execute result
        /// </summary>
        public CDtResultData ResultData
        {
            // Shared result object. FileCheckOut, MainUpdate, CompUpdate and the checkout helpers
            // write into it and mostly return it, and the completed handler replaces it with the
            // worker's final result.
            get;
            set;
        }

        /// <summary>
        /// Memo update type
        /// </summary>
        public DtMemoUpdateType MemoUpdateType
        {
            // Update or Deleted selects the constructor branch. NONE, set after failed validation,
            // makes the worker return early and stops the item refresh.
            get;
            set;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CDtFileMemoUpdateCommand constructor.
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel.</param>
        /// <param name="i_commandParameter">Command parameter.</param>
        /// <param name="i_parentNavigationTreeItem">Parent navigation treeitem.</param>
        /// <param name="i_viewItemInfo">Item view info.</param>
        /// <param name="i_memoUpdateType">Memo update type.</param>
        /// <param name="i_isNecessaryToBeClosed">Whether Memo dialog closed.</param>
        public CDtFileMemoUpdateCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtMemoUpdateType i_memoUpdateType, bool i_isNecessaryToBeClosed)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // All working fields get values here, before any early return, so later steps
                // never see the list as null.
                this.m_updatePropertyList = new List<CDtItemProperty>();
                this.m_previewWindowType = (DtPreviewWindow)(-1);
                this.m_isUpdateFileItemStatus = true;
                this.m_beforeMemoIconType = DtMemoIconType.Yellow;
                this.m_beforeMemo = string.Empty;

                this.MemoUpdateType = i_memoUpdateType;
                this.ResultData = new CDtResultData();

                // The view item passed in is only a fallback. When a memo dialog is open, its data
                // context becomes the target instead.
                CDtFileItemWrapper targetViewItemInfo = i_viewItemInfo as CDtFileItemWrapper;
                CDtMemoDialog memoDialog = ExecuteAgent.GetMemoDialog() as CDtMemoDialog;
                if (memoDialog != null)
                {
                    targetViewItemInfo = memoDialog.DataContext as CDtFileItemWrapper;
                }

                // With no file wrapper, nothing is queued and TargetViewItemInfo stays null, so
                // the worker later returns at once with an empty result.
                if (targetViewItemInfo == null)
                {
                    this.m_isNecessaryToBeClosed = i_isNecessaryToBeClosed;
                    return;
                }
                // The snapshot is taken before any branch below edits the wrapper, so
                // restoreMemoProperty can undo those edits.
                this.backupMemoProperty(targetViewItemInfo);

                CDtUIAgent uiAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                // In the search browser, the emphasis flag is recomputed against the search root's
                // address, but only when the parent tree item has a root node with a view item.
                if (DtBrowserType.Search.Equals(uiAgent.Browser.Type))
                {
                    if (i_parentNavigationTreeItem != null && i_parentNavigationTreeItem.RootNode != null && i_parentNavigationTreeItem.RootNode.ViewItem != null)
                    {
                        string address = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(targetViewItemInfo, this.LogicViewModel);

                        bool isEmphaseFile = CDtMonitorTargetCommon.IsEmphasisFile(
                            i_parentNavigationTreeItem.RootNode.ViewItem.Address,
                            address,
                            targetViewItemInfo.FileLeafName,
                            targetViewItemInfo.IsThereforeItem);

                        // The wrapper is written only when the recomputed emphasis differs from
                        // its current value.
                        if (!isEmphaseFile.Equals(targetViewItemInfo.GetEmphasis()))
                        {
                            targetViewItemInfo.SetEmphasis(isEmphaseFile);
                        }
                    }
                }

                DtMemoUpdateType type;

                // Memo updating
                type = DtMemoUpdateType.Update;
                // Update branch. Nothing is queued unless a memo dialog is open, because the new
                // text and colour come only from that dialog.
                if (type.Equals(this.MemoUpdateType))
                {
                    string memoText = string.Empty;                    
                    DtMemoIconType memoColor = DtMemoIconType.None;

                    // Memoicon
                    if (memoDialog != null)
                    {
                        targetViewItemInfo = memoDialog.DataContext as CDtFileItemWrapper;
                        this.TargetViewItemInfo = targetViewItemInfo;
                        memoText = memoDialog.MemoText;                        
                        memoColor = memoDialog.MemoIconColor;
                        // The memo property is looked up so the new text can be validated against
                        // it; if it is missing, validation is skipped and the text is written
                        // anyway.
                        CDtItemProperty memoItemBind = targetViewItemInfo.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.Memo");
                        if (memoItemBind != null)
                        {
                            bool isUpdate = false;
                            // An Error result from the property check marks the command NONE and
                            // keeps the close flag false, so the worker saves nothing and the
                            // dialog stays open and enabled.
                            CDtResultData resultDataBind = memoDialog.PropertyDataChecker.CheckProperty(memoText, string.Empty, memoItemBind, base.OwnerWindowInfo.OwnerWindow, this.m_targetItemWrapper, ref isUpdate);
                            DtResultType compareResult = DtResultType.Error; 
                            if (compareResult.Equals(resultDataBind.Result))
                            {
                                this.MemoUpdateType = DtMemoUpdateType.NONE;
                                m_isNecessaryToBeClosed = false;
                                return;
                            }
                        }
                        // Each of the three memo properties found in the extended list is written
                        // and queued, and any that are absent are simply not sent. For example,
                        // text "abc" with colour None queues memo "abc", colour null and has-memo
                        // false.
                        foreach (var item in targetViewItemInfo.ExtendProperties)
                        {
                            if (item.Item == "Selnevel.elroVo.Memo")
                            {
                                targetViewItemInfo.Memo = memoText;                                
                                item.Value = memoText;
                                this.UpdatePropertyList.Add(item);
                            }
                            else if (item.Item == "Selnevel.elroVo.MemoColor")
                            {
                                // NoColor changes only the wrapper's icon. The stored colour
                                // value is left as it was, yet the property is still queued for
                                // saving.
                                if (DtMemoIconType.NoColor.Equals(memoColor))
                                {
                                    targetViewItemInfo.MemoIconType = memoColor;
                                }
                                else if (DtMemoIconType.None.Equals(memoColor))
                                {
                                    // None clears the stored colour value as well as the icon.
                                    targetViewItemInfo.MemoIconType = memoColor;
                                    item.Value = null;
                                }
                                else
                                {
                                    targetViewItemInfo.MemoIconType = memoColor;
                                    // Any other colour is converted to its stored colour value by
                                    // the convert utility.
                                    item.Value = CDtBrowserConvertUtility.MemoIconTypeToColor(memoColor);
                                }
                                this.UpdatePropertyList.Add(item);
                            }
                            else if (item.Item == "Selnevel.elroVo.HasMemo")
                            {
                                // HasMemo follows the colour, not the text. An empty memo with
                                // YELLOW stores true, NoColor also stores true, and only None
                                // stores false.
                                if (!DtMemoIconType.None.Equals(memoColor))
                                {
                                    item.Value = true;
                                }
                                else
                                {
                                    item.Value = false;
                                }
                                this.UpdatePropertyList.Add(item);
                            }
                        }
                        // Both fields point to the same wrapper. Later steps use
                        // m_targetItemWrapper, while the worker only checks TargetViewItemInfo for
                        // null.
                        this.m_targetItemWrapper = targetViewItemInfo;
                        this.TargetViewItemInfo = targetViewItemInfo;
                    }
                }
                else
                {
                    // Memo Deleting
                    type = DtMemoUpdateType.Deleted;
                    // Any type other than Update or Deleted falls through with nothing queued and
                    // TargetViewItemInfo still null.
                    if (type.Equals(MemoUpdateType))
                    {
                        ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                        // The confirmation box is shown through ExecuteAgent.Invoke on the owner
                        // window. Answering No marks the result Cancel and keeps the dialog open,
                        // and nothing is queued.
                        if(((CDtMessageBoxResultData)ExecuteAgent.Invoke(DispatcherPriority.Normal, method, base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0259"))).MessageResult.Equals(DtMessageResult.No))
                        {
                            this.ResultData.Result = DtResultType.Cancel;
                            this.m_isNecessaryToBeClosed = false;
                            return;
                        }
                        // Deletion sets the memo text and colour to null and has-memo to false,
                        // and queues each of these properties that is present.
                        foreach (var item in targetViewItemInfo.ExtendProperties)
                        {
                            if (item.Item == "Selnevel.elroVo.Memo")
                            {
                                targetViewItemInfo.Memo = null;
                                item.Value = null;
                                UpdatePropertyList.Add(item);
                            }
                            else if (item.Item == "Selnevel.elroVo.MemoColor")
                            {
                                targetViewItemInfo.MemoIconType = DtMemoIconType.None;
                                item.Value = null;
                                UpdatePropertyList.Add(item);
                            }
                            else if (item.Item == "Selnevel.elroVo.HasMemo")
                            {
                                item.Value = false;
                                UpdatePropertyList.Add(item);
                            }
                        }
                        this.m_targetItemWrapper = targetViewItemInfo;
                        this.TargetViewItemInfo = targetViewItemInfo;
                    }
                }
                // Reached only when no early return fired, so a failed validation or a declined
                // deletion keeps the flag false.
                this.m_isNecessaryToBeClosed = i_isNecessaryToBeClosed;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Override methods
        #region Execute
        /// <summary>
        /// Execute method
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // The handlers are attached before base.Execute, so this run's progress and
                // completion events reach this command.
                this.Worker.ProgressChanged += WorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += WorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoMemoUpdateWorkEventHandler;

                base.Execute();

                // Disables the memo dialog once the base command has started. The completed
                // handler enables it again.
                this.disableMemoDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }
        #endregion

        /// <summary>
        /// Worker body. Each step writes the shared result, and a result that is not a success
        /// leaves the try block early. The finally block still refreshes the item, applies
        /// cancellation and passes the result to RunWorkerCompleted through e.Result. Each
        /// exception type is turned into an error result with its own message id, so no exception
        /// escapes the worker.
        /// </summary>
        protected void DoMemoUpdateWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Local result used when the guard below returns at once or an exception is caught
            // before any step has assigned it.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DoMemoUpdateWorkEventHandler"));

                // NONE comes from failed validation in the constructor, and a null target means
                // nothing was queued; in both cases nothing is sent to the cabinet.
                if (this.TargetViewItemInfo == null || DtMemoUpdateType.NONE.Equals(MemoUpdateType))
                {
                    return;
                }

                // Checkout and the concurrent-change prompt must succeed before any property is
                // sent.
                resultData = this.FileCheckOut();
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return;
                }

                // Must run after FileCheckOut and before MainUpdate, which sends the base
                // Properties list filled here.
                this.CreateItemPropertyList();

                resultData = this.MainUpdate();
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return;
                }

                // Check-in and logging run only after the properties were saved successfully.
                resultData = this.CompUpdate();
            }
            catch (CDtDMSArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Each typed catch below sets an error result with its own message id and the code
                // taken from the exception.
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string messageId = string.Empty;
                // Checkin comment input is unavailable.
                if (CDtExceptionUtility.IsNotCheckoutError(ex))
                {
                    this.m_isUpdateFileItemStatus = false;
                    this.restoreMemoProperty();
                    messageId = "MG_FLV_0248";
                }
                else
                {
                    messageId = "MG_FLV_0019";
                }

                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, messageId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The shared helper fills in the result's error data for web failures.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                // Any other exception gets a generic message with a fixed error code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // The refresh runs after success and after most failures, so the list shows the
                // server's state. It is skipped only when the flag was cleared by a checkout
                // mismatch or a not-checked-out error.
                if (this.m_isUpdateFileItemStatus)
                {
                    this.UpdateFileItemStatus(resultData);
                }
                // A pending cancellation overrides whatever result the steps produced.
                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                }
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }
                // RunWorkerCompleted reads this value back as CDtResultData.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DoMemoUpdateWorkEventHandler"), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// ProgressChanged event method of worker
        /// </summary>
        /// <param name="sender">Generated object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
                }

                // Only the 100 percent report sent from UpdateFileItemStatus triggers a reload.
                if (e.ProgressPercentage == 100)
                {
                    if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem != null && this.m_targetItemWrapper != null)
                    {
                        // Derives the item's parent folder to check whether the visible list
                        // contains it. For "/cab/dir/a.txt" the part from the last "/" on is
                        // removed, giving "/cab/dir", or "/cab/dir/" when the tree item's address
                        // ends with a separator. The address must contain "/", or LastIndexOf
                        // returns -1 and Remove throws.
                        string eachDisplayPath = this.m_targetItemWrapper.Address.Trim();
                        string toStringOfSeparator = "/";
                        eachDisplayPath = eachDisplayPath.Remove(eachDisplayPath.LastIndexOf(toStringOfSeparator, StringComparison.OrdinalIgnoreCase));
                        if (CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address))
                        {
                            eachDisplayPath = CDtBrowserPathUtility.ConcatSeparator(eachDisplayPath);
                        }
                        // A case-insensitive match with the shown folder, together with the
                        // refresh flag, reloads the file list and the property pane.
                        if (this.m_isUpdateFileItemStatus && eachDisplayPath.Equals(this.NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            base.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);
                            base.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"));
            }
        }

        /// <summary>
        /// RunWorkerCompleted event method of worker
        /// </summary>
        /// <param name="sender">Generated object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }
                // The worker's finally block always stores a CDtResultData in e.Result.
                CDtResultData resultData = e.Result as CDtResultData;
                // Queued message information is shown first, then the single error message if
                // there is one.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(base.OwnerWindowInfo.OwnerWindow, resultData);
                this.ResultData = resultData;

                if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
                // The dialog is looked up again rather than kept from the constructor. It is
                // re-enabled in every case because disableMemoDialog may have disabled it.
                CDtMemoDialog memoDialog = (ExecuteAgent.GetMemoDialog()) as CDtMemoDialog;
                if (memoDialog != null)
                {
                    // Memo dialog enable
                    memoDialog.IsEnabled = true;

                    // The dialog closes only after a save or delete went ahead; a failed
                    // validation or a declined deletion leaves it open.
                    if (m_isNecessaryToBeClosed)
                    {
                        try
                        {
                            // An InvalidOperationException from Close is swallowed, so the preview
                            // restart and command refresh below still run.
                            memoDialog.Close();
                        }
                        catch (InvalidOperationException)
                        {
                            // Invalid operation is ignored
                        }
                        memoDialog = null;
                    }
                }

                // Restarts the preview only if FileCheckOut cancelled one, and after the dialog
                // has been handled.
                this.previewDownload();

                // Lets commands re-evaluate whether they can run now that this one has finished.
                CDtUIAgent.ChangeCanExecute();
            }
            finally
            {
                // Set in finally, so anything waiting on this command is released even if the
                // handler throws.
                this.ResetEvent.Set();

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"));
            }
        }

#region Instance method
        /// <summary>
        /// FileCheckOut
        /// </summary>
        /// <returns>Result data.</returns>
        protected override CDtResultData FileCheckOut()
        {
            try
            {
                // Prepares the file for the update in three stages. It compares the server's
                // checkout flag with the wrapper's cached one, checks the file out under check-in
                // management, and then compares last-modified times from before and after checkout
                // to detect edits made elsewhere, asking the user whether to go on.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FileCheckOut"));

                // When IsUpdate is false, the current result is returned unchanged and no checkout
                // happens.
                if (!this.IsUpdate)
                {
                    return this.ResultData;
                }

                CDtFileItem peekFileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, this.m_targetItemWrapper.Item) as CDtFileItem;
                if (peekFileItem != null)
                {
                    // A mismatch means the checkout state on the server no longer matches the one
                    // cached in the list. The memo edits are undone on the wrapper and the final
                    // refresh is disabled.
                    if (!peekFileItem.IsCheckout.Equals(this.m_targetItemWrapper.FileItem.IsCheckout))
                    {
                        this.m_isUpdateFileItemStatus = false;
                        this.ResultData.Result = DtResultType.Error;
                        this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0248", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                        this.restoreMemoProperty();
                        return this.ResultData;
                    }
                }

                bool alreadyShow = false;
                // Read from the wrapper before checkout, so the comparison below catches any
                // server change made since the list was loaded.
                DateTime beforeLastModified = this.m_targetItemWrapper.Item.LastModified;
                if (this.Cabinet.CheckinManagement)
                {
                    // checkout() fails only when another user holds the file or the checkout call
                    // itself fails.
                    this.ResultData = this.checkout();
                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        return this.ResultData;
                    }
                }

                // The item is re-read after checkout to get the server's current last-modified
                // time.
                CDtItem peekItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, this.m_targetItemWrapper.Item);
                if (peekItem != null)
                {
                    // DateTime.MinValue means no earlier time is known, so the check is skipped.
                    if (!DateTime.MinValue.Equals(beforeLastModified))
                    {
                        // Invariant-culture text keeps whole seconds only. So 10:00:00.2 and
                        // 10:00:00.7 compare equal, while 10:00:00 and 10:00:01 do not.
                        if (!beforeLastModified.ToString(CultureInfo.InvariantCulture).Equals(peekItem.LastModified.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase) && !alreadyShow)
                        {
                            alreadyShow = true;
                            ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                            if (((CDtMessageBoxResultData)ExecuteAgent.Invoke(DispatcherPriority.Normal, method,
                                base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0179"))).MessageResult.Equals(DtMessageResult.No))
                            {
                                // Answering No fails the step. A checkout made by this command is
                                // undone, and the first message from that undo is copied into the
                                // result.
                                this.ResultData.Result = DtResultType.Error;
                                if (this.Cabinet.CheckinManagement)
                                {
                                    CDtResultData resultData = this.undoCheckOut();
                                    if (!DtResultType.Success.Equals(resultData.Result))
                                    {
                                        if (resultData.MessageInformationList != null && resultData.MessageInformationList.Count > 0)
                                        {
                                            this.ResultData.AddMessageInformationList(resultData.MessageInformationList[0]);
                                        }
                                    }
                                }
                                return this.ResultData;
                            }

                            // Answering Yes continues. For cabinets without direct file reference
                            // in the main browser, the preview window type is read and the preview
                            // is cancelled through ExecuteAgent; m_isPreviewCancel later restarts
                            // it and skips the cache write in checkIn.
                            if (this.Cabinet != null && !this.Cabinet.FileDirectReference)
                            {
                                Action method2 = (() =>
                                {
                                    this.m_previewWindowType = ExecuteAgent.PreviewHelper.GetPreviewWindowType(this.m_targetItemWrapper);
                                    this.m_isPreviewCancel = CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.ExecuteAgent, DtPreviewCancelType.Checkout, this.m_previewWindowType);
                                });
                                if (DtBrowserType.MainBrowser.Equals(this.ExecuteAgent.Browser.Type))
                                {
                                    this.ExecuteAgent.Invoke(method2);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("FileCheckOut"), "Result = {0}", this.ResultData.Result);
            }
            return this.ResultData;
        }

#region Update
        /// <summary>
        /// Set itmes.
        /// </summary>
        protected override void CreateItemPropertyList()
        {
            // Appends the queued memo properties to the base Properties list without clearing it
            // first.
            foreach (CDtItemProperty peekProperty in this.UpdatePropertyList)
            {
                this.Properties.Add(peekProperty);
            }
        }

        /// <summary>
        /// Main update method
        /// </summary>
        /// <returns>Result data.</returns>
        protected override CDtResultData MainUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"));

                // Decision whether management file is changing.
                string location = this.m_targetItemWrapper.FileItem.Location;
                DtFileItemBind bindItem = CDtAutoCheckInUtility.FindFileItemBind(location);
                if (bindItem.Path != null)
                {
                    CDtItem byTarget = CDtCommonDataUtility.CreateItem(location, DtItemType.FILE);
                    // Fetched without extension properties or thumbnails, since only LastModified
                    // is compared.
                    CDtItem resultByItem = this.Cabinet.GetItem(null, null, byTarget);
                    if (bindItem.ServerTime.Equals(resultByItem.LastModified))
                    {
                        this.m_isNecessaryToUpdateMngFile = true;
                    }
                }

                // Sends the queued properties with the cabinet's default check-in comment. A
                // failure stops here.
                this.ResultData = this.UpdateItemProperties(this.Properties, this.m_targetItemWrapper.FileItem, true, this.Cabinet.DefaultCheckinComment);
                if (!DtResultType.Success.Equals(this.ResultData.Result))
                {
                    return this.ResultData;
                }
                // When this command did not check the file out itself, but the cabinet versions up
                // on property change under check-in management, a checkout follows the property
                // update.
                if (!this.m_isCheckout && this.Cabinet.CheckinManagement && this.Cabinet.VersionUpWithPropertyChanged)
                {
                    this.CheckOut(this.m_targetItemWrapper, this.ResultData, DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type));
                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        return this.ResultData;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"), "Result = {0}", this.ResultData.Result);
            }
            return this.ResultData;
        }

        /// <summary>
        /// FileItem status update
        /// </summary>
        /// <param name="i_fileItemWrapper">File item.</param>
        /// <param name="io_resultData">Result data.</param>
        /// <param name="i_isUpdateSearchResult">Whether update result to resultlist.</param>
        /// <returns>refreshed file item.</returns>
        protected override CDtFileItemWrapper UpdateFileItemStatus(CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData, bool i_isUpdateSearchResult)
        {
            // The wrapper argument is only checked for null. The refresh re-reads
            // m_targetItemWrapper's file item from the cabinet and replaces that field with a new
            // wrapper.
            if (i_fileItemWrapper == null)
            {
                i_fileItemWrapper = CDtBrowserUtility.ValidateArgument<CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
            }

            CDtItem resultItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, this.m_targetItemWrapper.FileItem);
            // The emphasis flag is carried over from the old wrapper, because the cabinet item
            // does not hold it.
            this.m_targetItemWrapper = CDtFileItemWrapper.CreateInstance(resultItem as CDtFileItem, this.ThumbnailsRequest, this.Cabinet, this.m_targetItemWrapper.GetEmphasis());
            return this.m_targetItemWrapper;
        }

        /// <summary>
        /// Turn off the management file you updated, Checkin file
        /// </summary>
        /// <returns>Result data.</returns>
        protected override CDtResultData CompUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"));
                // Check-in happens only under check-in management, and a failure returns before
                // the log entry is written.
                if (this.Cabinet.CheckinManagement)
                {
                    this.ResultData = this.checkIn();
                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        return this.ResultData;
                    }
                }

                // Only items of type FILE get the memo-update log entry.
                if (this.m_targetItemWrapper.FileType == DtItemType.FILE)
                {
                    CDtDefines.Logger.LogComment(15u, "FileMemoUpdate:{0} at {1}", this.m_targetItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"), "Result = {0}", this.ResultData.Result);
            }
            return this.ResultData;
        }

        /// <summary>
        /// FileItem status update.
        /// </summary>
        /// <param name="i_resultData">Result data.</param>
        /// <returns>Result data.</returns>
        protected virtual CDtResultData UpdateFileItemStatus(CDtResultData i_resultData)
        {
            // Runs the refresh after the worker's steps and returns its own result. An exception
            // during the refresh becomes an error in that result only when the worker's result is
            // not already an error, so the first failure keeps precedence.
            if (i_resultData == null)
            {
                i_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(i_resultData, "i_resultData");
            }

            CDtResultData result = new CDtResultData();
            try
            {
                // The parameterless overload does the refresh and reports progress 100.
                this.UpdateFileItemStatus();
            }
            catch (CDtDMSArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    string messageId = string.Empty;
                    // Checkin comment input is unavailable.
                    if (CDtExceptionUtility.IsNotCheckoutError(ex))
                    {
                        // A not-checked-out error during the refresh also clears the refresh flag,
                        // which blocks the list reload in the progress handler.
                        this.m_isUpdateFileItemStatus = false;
                        messageId = "MG_FLV_0248";
                    }
                    else
                    {
                        messageId = "MG_FLV_0019";
                    }

                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, messageId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (!DtResultType.Error.Equals(i_resultData.Result))
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                }
            }
            // Success unless an exception was caught while the worker's result was not yet an
            // error.
            return result;
        }

        /// <summary>
        /// FileItem status update
        /// </summary>
        protected virtual void UpdateFileItemStatus()
        {
            // If you want to update the FileListItem, Control render is updated, but it does not need to update if the item is canceled by memo dialog.
            if (this.m_targetItemWrapper != null)
            {
                // NONE means validation failed in the constructor, so the wrapper keeps its cached
                // state.
                if (!DtMemoUpdateType.NONE.Equals(this.MemoUpdateType))
                {
                    // Calls the base class refresh explicitly, then reports 100 so
                    // WorkerProgressChangedEventHandler reloads the list.
                    this.m_targetItemWrapper = base.UpdateFileItemStatus(this.m_targetItemWrapper, this.ResultData, DtBrowserType.Search.Equals(ExecuteAgent.Browser.Type));
                    ((BackgroundWorker)this.Worker).ReportProgress(100);
                }
            }
        }
#endregion

#region Check-in/Check-out
        /// <summary>
        /// FileCheckOut
        /// </summary>
        /// <returns>Result code.</returns>
        private CDtResultData checkout()
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("checkout"));

            try
            {
                // Three cases. With no checkout user, the file is checked out and m_isCheckout is
                // set on success. A checkout by another user fails with DetailData Cancel. A
                // checkout by the current user is used as it is, and the result is left unchanged.
                if (string.IsNullOrEmpty(this.m_targetItemWrapper.FileItem.CheckoutUser))
                {
                    this.CheckOut(this.m_targetItemWrapper, this.ResultData, DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type));
                    if (DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        this.m_isCheckout = true;
                    }
                }
                else if (!this.m_targetItemWrapper.FileItem.IsMyCheckoutFile)
                {
                    this.ResultData.Result = DtResultType.Error;
                    this.ResultData.ErrorType = DtResultErrorType.Error;
                    this.ResultData.DetailData = DtResultType.Cancel;
                    // The message names the item by its display name, taken from the cabinet.
                    this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0018", this.Cabinet.GetDisplayItemName(this.m_targetItemWrapper.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                }
                return this.ResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("checkout"), "Result = {0}", this.ResultData.Result);
            }
        }

        /// <summary>
        /// FileUndoCheckOut
        /// </summary>
        /// <returns>Result code.</returns>
        private CDtResultData undoCheckOut()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("undoCheckOut"));
                // Only a checkout made by this command is undone; otherwise the result is returned
                // unchanged.
                if (this.m_isCheckout)
                {
                    this.m_targetItemWrapper = this.UndoCheckOut(this.m_targetItemWrapper, this.ResultData, DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type));
                    if (!DtResultType.Success.Equals(this.ResultData.Result))
                    {
                        return this.ResultData;
                    }
                    CDtFileItem fileItem = this.m_targetItemWrapper.FileItem;
                    // After a successful undo, any auto check-in binding for the file is removed,
                    // and that call's result replaces the shared one.
                    if (CDtAutoCheckInUtility.ExistFileItemBind(fileItem.Location))
                    {
                        this.ResultData = CDtAutoCheckInUtility.RemoveFileItemBind(fileItem.Location, null, DtProcessType.Manual);
                    }
                }
                return this.ResultData;
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, this.ResultData);
                // Failures are also added to the message list, so FileCheckOut can copy the first
                // entry into its result.
                CDtMessageInformation messageInfo = new CDtMessageInformation();
                messageInfo.MessageType = this.ResultData.ErrorType;
                messageInfo.MessageData = this.ResultData.ErrorMessageData;
                messageInfo.MessageTrigger = DtMessageTrigger.None;
                this.ResultData.AddMessageInformationList(messageInfo);
                return this.ResultData;
            }
            catch (Exception ex)
            {
                CDtResultData result = this.ResultData;
                // Access-denied errors include the item's display name when the wrapper is known.
                if(ex is CDtAccessDeniedException)
                {
                    string targetName = string.Empty;
                    if (this.m_targetItemWrapper != null)
                    {
                        targetName = this.Cabinet.GetDisplayItemName(this.m_targetItemWrapper.Location);
                    }
                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.FileCheckOutCancel, ref result, this.Cabinet, targetName);
                }
                else
                {
                    CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.FileCheckOutCancel, ref result, this.Cabinet);
                }
                this.ResultData = result;
                CDtMessageInformation messageInfo = new CDtMessageInformation();
                messageInfo.MessageType = this.ResultData.ErrorType;
                messageInfo.MessageData = this.ResultData.ErrorMessageData;
                messageInfo.MessageTrigger = DtMessageTrigger.None;
                this.ResultData.AddMessageInformationList(messageInfo);
                return this.ResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("undoCheckOut"), "Result = {0}", this.ResultData.Result);
            }
        }

        /// <summary>
        /// FileCheckIN
        /// </summary>
        /// <returns>Result code.</returns>
        private CDtResultData checkIn()
        {
            // When this command checked the file out, cabinets that version up on property change
            // skip check-in and only refresh the item. Other cabinets check the file in with the
            // default comment.
            if (this.m_isCheckout)
            {
                // What to do if it was not changed by the setting.
                if (this.Cabinet.VersionUpWithPropertyChanged)
                {
                    CDtDefines.Logger.LogComment(15u, "File CheckIn Skip:{0} at {1}", this.m_targetItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("checkIn"));
                    this.UpdateFileItemStatus(this.m_targetItemWrapper, this.ResultData, DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type));
                }
                else
                {
                    // Get the comments.
                    string defaultComment = this.Cabinet.DefaultCheckinComment;
                    this.CheckInFile(this.m_targetItemWrapper, defaultComment, DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type), this.ResultData);
                    if (this.ResultData.Result != DtResultType.Success)
                    {
                        return this.ResultData;
                    }
                }
            }

            // Update Item info.
            CDtFileItem fileInfo = this.Cabinet.GetItem(null, null, this.m_targetItemWrapper.FileItem) as CDtFileItem;

            if (this.m_isNecessaryToUpdateMngFile)
            {
                // Management file check and update
                DtFileItemBind bindItem = CDtAutoCheckInUtility.FindFileItemBind(this.m_targetItemWrapper.FileItem.Location);
                // The management file is rewritten only when MainUpdate set the flag and the
                // binding, root node and refreshed item all exist; its result replaces the shared
                // one.
                if (bindItem.Path != null && this.RootNode != null && fileInfo != null)
                {
                    this.ResultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(this.RootNode, this.Cabinet, fileInfo, bindItem.Path);
                }
            }

            // File cache bookkeeping applies only to cabinets without direct file reference, and
            // only when no preview was cancelled.
            if ((this.Cabinet != null) && (!this.Cabinet.FileDirectReference) && (!this.m_isPreviewCancel))
            {
                bool peekIsMatch = false;
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    IList<IDtViewItemInfo> peekListItem = this.ExecuteAgent.Browser.Status.SelectedFileListItems;
                    // Applies only when exactly one item is selected in the main browser and it is
                    // this file.
                    if (peekListItem != null && peekListItem.Count == 1)
                    {
                        CDtFileItemWrapper peekFileItem = peekListItem[0] as CDtFileItemWrapper;
                        if (peekFileItem != null && peekFileItem.EqualsItem(this.m_targetItemWrapper))
                        {
                            peekIsMatch = true;
                        }
                    }
                    if (peekIsMatch)
                    {
                        CDtFileCacheData fileCacheData = CDtFileCacheManager.GetFileCacheData(fileInfo.Location, this.Cabinet.IsThereforeLibrary, this.Cabinet.Address);
                        if (this.Cabinet.AcceptLocationSharing)
                        {
                            // With location sharing on, the cache management entry is written when
                            // the file is not cached or its cached time and size differ from the
                            // server's.
                            if (!fileCacheData.IsFileCached || !fileCacheData.EqualModifiedAndSize(fileInfo))
                            {
                                // File cache management file entry.
                                string eachDisplayPath = fileInfo.Location.Trim();
                                string toStringOfSeparator = "/";
                                // The folder is the location up to its last "/", so
                                // "/cab/dir/f.txt" gives "/cab/dir".
                                CDtFileCacheManager.WriteFileToManageXml(eachDisplayPath.Remove(eachDisplayPath.LastIndexOf(toStringOfSeparator, StringComparison.OrdinalIgnoreCase)), fileCacheData.FileName, fileInfo.LastModified, fileInfo.FileSize, this.Cabinet.IsThereforeLibrary);
                            }
                        }
                    }
                }
            }

            return this.ResultData;
        }
#endregion

        /// <summary>
        /// Disables the memo dialog while the work runs, but only when it will be closed and only
        /// in the main browser.
        /// </summary>
        private void disableMemoDialog()
        {
            if (this.m_isNecessaryToBeClosed)
            {
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    CDtMemoDialog memoDialog = (this.LogicViewModel.Agent.GetMemoDialog()) as CDtMemoDialog;
                    if (memoDialog != null)
                    {
                        // Memo dialog librarty disable
                        memoDialog.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Queues a preview download with the window type saved when FileCheckOut cancelled the
        /// preview.
        /// </summary>
        private void previewDownload()
        {
            if (this.m_isPreviewCancel)
            {
                CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, this.m_previewWindowType);
            }
        }

        /// <summary>
        /// Backup memo property(Used to fallback when command is failed)
        /// </summary>
        /// <param name="i_fileItemWrapper">Item wrapper.</param>
        private void backupMemoProperty(CDtFileItemWrapper i_fileItemWrapper)
        {
            // Copies the icon, the text and the has-memo value. When ExtendProperties is null, the
            // has-memo snapshot stays null.
            this.m_beforeMemoIconType = i_fileItemWrapper.MemoIconType;
            this.m_beforeMemo = i_fileItemWrapper.Memo;

            if (i_fileItemWrapper.ExtendProperties != null)
            {
                CDtItemProperty memoItemBind = i_fileItemWrapper.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.HasMemo");
                if (memoItemBind != null)
                {
                    // The as-cast gives null for any value that is not a bool.
                    this.m_beforeHasMemoValue = memoItemBind.Value as bool?;
                }
            }
        }

        /// <summary>
        /// Restore memo property(When command is failed)
        /// </summary>
        private void restoreMemoProperty()
        {
            // Does nothing while m_targetItemWrapper is null. Otherwise it writes back the icon,
            // the text and the has-memo value saved by backupMemoProperty.
            if (this.m_targetItemWrapper != null)
            {
                this.m_targetItemWrapper.MemoIconType = this.m_beforeMemoIconType;
                this.m_targetItemWrapper.Memo = this.m_beforeMemo;
                if (this.m_targetItemWrapper.ExtendProperties != null)
                {
                    CDtItemProperty memoItemBind = this.m_targetItemWrapper.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.HasMemo");
                    if (memoItemBind != null)
                    {
                        memoItemBind.Value = this.m_beforeHasMemoValue;
                    }
                }
            }
        }
#endregion
#endregion
    }
}
