/*
 * Copies or moves the selected output items into the folder configured on a cooperative folder
 * button. Execute checks the selection first: working folders must be removable, and the date
 * metadata of certain file items must fall inside a fixed range. It then checks that the target
 * folder exists, asks the user to confirm when the folder is not an other-receive folder, and
 * hands over to runExportWorker. runExportWorker picks a background worker command, hooks the
 * progress and completion handlers, fills a ten-slot argument array, starts the worker and shows a
 * modal copy or move dialog. The handlers share the dialog fields and m_exportCommand, and the
 * completion handler leaves m_exportResult for Execute to inspect once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

//==============================================================================
// # FILE OVERVIEW
//  Operationsceneprocess
//
//==============================================================================
namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
    /// <summary>
    /// Operationkindically
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtCooperativeFolderIconViewModel : CDtOutputIconViewModel<CDtCooperativeFolderIconInfo>
    {
        /// <summary>
        /// Log object
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOO");

        /// <summary>
        /// Functionexplanation
        /// </summary>
        private string m_funcDescription = string.Empty;

        /// <summary>
        /// LogicViewModel
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// CopyDialog
        /// </summary>
        private CDtCopyDialog m_copyDialog;

        /// <summary>
        /// MoveDialog
        /// </summary>
        private CDtMoveDialog m_moveDialog;

        /// <summary>
        /// Copy command
        /// </summary>
        private IDtBrowserBackgroundWorker m_exportCommand;

        /// <summary>
        /// Copyresult
        /// </summary>
        private CDtResultData m_exportResult;

        /// <summary>
        /// Maximum value of metadata date and time
        /// </summary>
        private readonly System.DateTime METADETA_MAX_DATETIME = new System.DateTime(8900, 12, 31, 23, 59, 59);

        /// <summary>
        /// Minimum value of metadata date and time
        /// </summary>
        private readonly System.DateTime METADETA_MIN_DATETIME = new System.DateTime(1900, 1, 1, 0, 0, 0);

        /// <summary>
        /// Initializes a new instance of the CDtCooperativeFolderIconViewModel class.
        /// </summary>
        /// <param name="i_logicVM">LogicViewModel</param>
        /// <param name="i_iconInfo">Function buttoninformation</param>
        public CDtCooperativeFolderIconViewModel(CDtLogicViewModel i_logicVM, CDtCooperativeFolderIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            this.m_logicVM = i_logicVM;
            // The description is read once from the output bar's localized resources.
            // ToolTipContents and Description reuse it.
            this.m_funcDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0025_0001");
        }

        /// <summary>
        /// Confirmwhether Operationcapability
        /// </summary>
        /// <param name="i_targetItems">targetitemlist</param>
        /// <returns>The determination result(true:Possible,false:Impossible)</returns>
        internal static bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            // Notitem
            if (i_targetItems == null || i_targetItems.Count == 0)
            {
                // A null or empty selection has nothing to copy or move.
                return false;
            }

            // whether various listcomparison，and it is fax and fax sent result,andoutput history
            if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
            {
                // Lists that the fax check recognizes are refused before the output-item check
                // runs.
                return false;
            }

            // Only lists that the output-item check accepts can be sent to the folder.
            if (!CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Operation
        /// </summary>
        /// <param name="i_targetItems">targetitemlist</param>
        /// <exception cref="CDtOutputBarException">If an error is detected。</exception>
        internal void Execute(IList<IDtViewItemInfo> i_targetItems)
        {
            // The finally block writes the end log on every exit, including the early returns and
            // every thrown exception.
            try
            {
                m_logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);
                string errorCode = string.Empty;
                // Unlike CanExecute, an empty selection here does nothing and throws no error.
                if (i_targetItems == null || i_targetItems.Count == 0)
                {
                    return;
                }
                // The type of the first item decides how the whole list is validated. A working
                // folder list is checked for removability, a list that IsThereforeItemList accepts
                // gets the date check, and any other list skips both.
                if (i_targetItems[0] is CDtWorkingFolderItem)
                {
                    foreach (IDtViewItemInfo item in i_targetItems)
                    {
                        CDtWorkingFolderItem workingFolder = item as CDtWorkingFolderItem;
                        // A single working folder whose CanRemove is false stops the whole
                        // operation with code 005 before anything is copied or moved. Items of
                        // other types fail the cast and are skipped.
                        if ((workingFolder != null) && (workingFolder.CanRemove == false))
                        {
                            errorCode = CDtOutputBarException.GetErrorCode("005");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0109", errorCode), errorCode);
                        }
                    }
                }
                else if (CDtOutputIconHelper.IsThereforeItemList(i_targetItems))
                {
                    checkDateTimeValue(i_targetItems);
                }

                // The folder is checked after item validation, so item errors are reported before
                // a missing target folder (code 003).
                if (!Directory.Exists(this.IconInfo.FolderPath))
                {
                    errorCode = CDtOutputBarException.GetErrorCode("003");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0099", errorCode), errorCode);
                }

                // When the folder is not an other-receive folder the user must confirm. Any answer
                // other than Yes ends Execute quietly, without running the worker or throwing.
                if (!CDtHotFolderConstants.IsOtherReceiveFolder(this.IconInfo.FolderPath))
                {
                    errorCode = CDtOutputBarException.GetErrorCode("006");
                    CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0113", errorCode);
                    DtMessageResult response = CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicVM.Agent.OwnerWindow, messageData).MessageResult;
                    if (response != DtMessageResult.Yes)
                    {
                        return;
                    }
                }

                try
                {
                    runExportWorker(i_targetItems);
                }
                catch (CDtOutputBarException barException)
                {
                    // Exceptions that already carry an error code pass through unchanged.
                    // Exceptions without one first get a code derived from the exception and the
                    // MG_FLV_0019 message.
                    if (string.IsNullOrEmpty(barException.ErrorCode))
                    {
                        barException.ErrorCode = CDtOutputBarException.GetErrorCode(barException);
                        barException.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0019", barException.ErrorCode);
                    }

                    throw;
                }

                // exportCompletedEventHandler sets m_exportResult to null when the worker raised
                // an error or was cancelled. Only a result whose own Result is Cancel reaches this
                // branch.
                if ((m_exportResult != null) && (m_exportResult.Result == DtResultType.Cancel))
                {
                    // The worker's own message is used when it supplies one. Otherwise a generic
                    // message with code 004 is thrown.
                    if (m_exportResult.ErrorMessageData != null)
                    {
                        throw new CDtOutputBarException(m_exportResult.ErrorMessageData);
                    }
                    else
                    {
                        errorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0019", errorCode), errorCode);
                    }
                }
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);
            }
        }

        /// <summary>
        /// Operation
        /// </summary>
        /// <param name="i_targetItems">targetitemlist</param>
        private void runExportWorker(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                m_logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("runExportWorker"), null, null);
                // A null or empty list skips everything, and the finally block still clears the
                // command and logs.
                if (i_targetItems != null && i_targetItems.Count > 0)
                {
                    // The first item's plug-in name and search flag are applied to the whole list.
                    string pluginName = i_targetItems[0].PlugInName;
                    IDtViewItemInfo parent = null;
                    // For search results the logical root comes from the related search browser
                    // rather than the current browser.
                    if (i_targetItems[0].IsSearchResult == true)
                    {
                        parent = this.m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search).Status.FileListData.ParentNode.LogicalRootNode.ViewItem;
                    }
                    else
                    {
                        parent = this.m_logicVM.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem;
                    }

                    // A CDtWorkingFolder root selects the detach worker type, and any other root
                    // selects the copy worker type. The enum value is converted to an int to serve
                    // as the GetCommand key.
                    if (parent is CDtWorkingFolder)
                    {
                        // "MgrId:1 FuncId:1009 CommandManager/BackGroundProcess class DoWork"
                        m_exportCommand = this.m_logicVM.OutputBarManager.IconHelper.GetCommand(pluginName, Convert.ToInt32(DtBusinessWorkerType.DetachWorkingFolderFromWorkingFolder, CultureInfo.CurrentCulture)) as IDtBrowserBackgroundWorker;
                    }
                    else
                    {
                        // "MgrId:1 FuncId:1008 CommandManager/BackGroundProcess class DoWork"
                        m_exportCommand = this.m_logicVM.OutputBarManager.IconHelper.GetCommand(pluginName, Convert.ToInt32(DtBusinessWorkerType.CopyOutputFile, CultureInfo.CurrentCulture)) as IDtBrowserBackgroundWorker;
                    }

                    // progresscomplete
                    BackgroundWorker worker = m_exportCommand.BrowserBackgroundWorker;
                    // The handlers are attached before RunWorkerAsync, so progress and completion
                    // events of this run reach the dialog fields.
                    worker.ProgressChanged += new ProgressChangedEventHandler(this.exportProgressChangedHandler);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.exportCompletedEventHandler);

                    CDtCooperativeFolderIconInfo iconInfo = this.IconInfo;
                    // Both dialogs receive the owner window, the cancel handler and the worker.
                    // The copy dialog also receives two localized strings.
                    if (iconInfo.ActionType.Equals(DtCooperativeActionType.Copy))
                    {
                        // Dialog
                        CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0002"), null, new object[] { null, null, new RoutedEventHandler(this.dialogCancelButtonClickEventHandler), worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0001") });
                        m_copyDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
                    }
                    else
                    {
                        // Dialog
                        CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, new object[] { null, null, new RoutedEventHandler(this.dialogCancelButtonClickEventHandler), worker });
                        m_moveDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtMoveDialog), dialogData) as CDtMoveDialog;
                    }
                    // The slots are positional: 0 root item, 1 items, 2 display name, 3 folder
                    // path, 4 dialog, 5 owner window, 6 false, 7 true only for Move, 8 parent node
                    // of the browser in use, 9 whether the items are search results.
                    object[] arguments = new object[10];
                    arguments[0] = parent;
                    arguments[1] = i_targetItems;
                    arguments[2] = iconInfo.DisplayName;
                    arguments[3] = iconInfo.FolderPath;
                    if (iconInfo.ActionType.Equals(DtCooperativeActionType.Copy))
                    {
                        arguments[4] = m_copyDialog;
                    }
                    else
                    {
                        arguments[4] = m_moveDialog;
                    }

                    arguments[5] = m_logicVM.Agent.OwnerWindow;
                    arguments[6] = false;
                    if (iconInfo.ActionType.Equals(DtCooperativeActionType.Copy))
                    {
                        arguments[7] = false;
                    }
                    else
                    {
                        arguments[7] = true;
                    }

                    // Executesearchresultdisplayor not
                    if (i_targetItems[0].IsSearchResult == true)
                    {
                        IDtBrowserViewModel relatedViewModel = m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search);
                        arguments[8] = relatedViewModel.Status.FileListData.ParentNode;
                        arguments[9] = true;
                    }
                    else
                    {
                        arguments[8] = m_logicVM.Agent.Browser.Status.FileListData.ParentNode;
                        arguments[9] = false;
                    }

                    m_exportCommand.RunWorkerArgument = arguments;

                    // Action start
                    try
                    {
                        // RunWorkerAsync throws InvalidOperationException when the worker is
                        // already busy. In that case the dialog that was created is closed and
                        // cleared, and the error is rethrown as a CDtOutputBarException with
                        // return code 101.
                        worker.RunWorkerAsync();
                    }
                    catch (System.InvalidOperationException ex)
                    {
                        m_logger.LogErrorException(ex);

                        if (m_copyDialog != null)
                        {
                            m_copyDialog.Close();
                            m_copyDialog = null;
                        }

                        if (m_moveDialog != null)
                        {
                            m_moveDialog.Close();
                            m_moveDialog = null;
                        }

                        string moduleId = CDtOutputBarException.GetModuleId(this.GetType().Namespace);
                        string returnCode = CDtOutputBarException.GetReturnCode("101");
                        throw new CDtOutputBarException(ex.Message, ex, moduleId, returnCode);
                    }

                    // ShowDialog is modal. The completion handler closes the dialog and clears its
                    // field, which ends this call, and only then does Execute inspect
                    // m_exportResult.
                    if (iconInfo.ActionType.Equals(DtCooperativeActionType.Copy))
                    {
                        // ShowwhenDialog
                        this.m_copyDialog.ShowDialog();
                    }
                    else
                    {
                        // ShowwhenDialog
                        this.m_moveDialog.ShowDialog();
                    }
                }
            }
            finally
            {
                // Once the command is cleared, a late cancel click no longer reaches the worker.
                this.m_exportCommand = null;
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("runExportWorker"), null, null);
            }
        }

        /// <summary>
        /// CancelCopyDialogbutton clicktime Executing event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">event data</param>
        private void dialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // CancelAsync only requests cancellation, and the worker has to notice the request
            // itself. The cancel button is disabled so the request is not made again.
            if (m_exportCommand != null)
            {
                m_exportCommand.BrowserBackgroundWorker.CancelAsync();
            }

            if (this.m_copyDialog != null)
            {
                this.m_copyDialog.CancelButton.IsEnabled = false;
            }

            if (this.m_moveDialog != null)
            {
                this.m_moveDialog.CancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Exportprogressbartime Executing event handler
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event data</param>
        private void exportProgressChangedHandler(object sender, ProgressChangedEventArgs e)
        {
            // text
            if (this.m_copyDialog != null)
            {
                // The worker reports the current file name as UserState. Any value that is not a
                // string is shown as null.
                this.m_copyDialog.FileName = e.UserState as string;
            }

            if (this.m_moveDialog != null)
            {
                this.m_moveDialog.FileName = e.UserState as string;
            }
        }

        /// <summary>
        /// Exportprint completed Executing event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">complete/completeevent data</param>
        private void exportCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closeprogressbar
            this.m_exportResult = (e.Error == null && !e.Cancelled) ? e.Result as CDtResultData : null;

            // Closing and clearing the dialog ends ShowDialog in runExportWorker. It also stops
            // the cancel and progress handlers from touching a closed dialog.
            if (m_copyDialog != null)
            {
                this.m_copyDialog.Close();
                this.m_copyDialog = null;
            }

            if (m_moveDialog != null)
            {
                this.m_moveDialog.Close();
                this.m_moveDialog = null;
            }
        }

        /// <summary>
        /// Metitemmetadata date and time Checkmethod
        /// </summary>
        /// <param name="i_targetItems">targetitemlist</param>
        private void checkDateTimeValue(IList<IDtViewItemInfo> i_targetItems)
        {
            // A null list is not checked.
            if (i_targetItems != null)
            {
                foreach (IDtViewItemInfo info in i_targetItems)
                {
                    // Only CDtFileItemWrapper items are checked. All other items pass.
                    CDtFileItemWrapper fileItem = info as CDtFileItemWrapper;
                    if (fileItem != null)
                    {
                        foreach (CDtItemProperty itemProperty in fileItem.ExtendProperties)
                        {
                            // Only properties that have a value and whose Format is DateTime are
                            // compared.
                            if ((itemProperty != null) && (itemProperty.Value != null) && typeof(System.DateTime).Equals(itemProperty.Format))
                            {
                                // The value is converted to local time before the comparison, and
                                // a value with Unspecified kind is treated as UTC. For example, in
                                // a UTC-5 zone 1900-01-01 03:00 UTC becomes 1899-12-31 22:00 local
                                // and is rejected.
                                System.DateTime dateTime = ((System.DateTime)itemProperty.Value).ToLocalTime();
                                // Both bounds are inclusive, so exactly 1900-01-01 00:00:00 and
                                // 8900-12-31 23:59:59 pass. The first value out of range throws
                                // with code 001, and the message shows both bounds.
                                if ((dateTime < METADETA_MIN_DATETIME) || (METADETA_MAX_DATETIME < dateTime))
                                {
                                    string errorCode = CDtOutputBarException.GetErrorCode("001");
                                    throw new CDtOutputBarException(CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0190", METADETA_MIN_DATETIME, METADETA_MAX_DATETIME, errorCode), errorCode);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tooltipcontent
        /// </summary>
        public override object ToolTipContents
        {
            get
            {
                // The tooltip shows the button's display name, a line break, and then the function
                // description.
                return CreateToolTipContents(new object[] { base.IconInfo.DisplayName, new LineBreak(), this.m_funcDescription });
            }
        }

        /// <summary>
        /// Functionexplanation statement。
        /// </summary>
        public override string Description
        {
            get
            {
                return this.m_funcDescription;
            }
        }

        /// <summary>
        /// Copyprocess/movetreatmentinformation
        /// </summary>
        public override DragDropEffects DropEffects
        {
            get
            {
                // Move gives a move drop effect. Copy, any other action type, or null icon info
                // gives a copy drop effect.
                CDtCooperativeFolderIconInfo info = base.IconInfo;
                if (info != null && info.ActionType == DtCooperativeActionType.Move)
                {
                    return DragDropEffects.Move;
                }
                else
                {
                    return DragDropEffects.Copy;
                }
            }
        }
    }
}
