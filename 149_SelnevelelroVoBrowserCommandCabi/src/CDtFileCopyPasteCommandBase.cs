/*
 * Pastes clipboard or dragged items into a cabinet folder as a background job, covering copy,
 * move, rename and import. The constructor captures the clipboard data and destination folder and
 * builds the progress dialog. DoPasteFileWorkEventHandler connects the root node, runs the
 * CheckMultipleFileFolders and PasteMain hooks, updates views and puts a CDtResultData in
 * e.Result. The completed handler turns that result into messages, selection, folder follow-up and
 * dialog closing. PasteFileFolder walks one level of items through the PasteFile and PasteFolder
 * hooks, which can use GetDestItem, the overwrite confirmations and the view update methods.
 * Fields hold state shared by all items of a run, such as the "all yes" answers, pasted items and
 * export results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Base for paste commands. PasteMain, PasteFile and PasteFolder return neutral results here.
    /// PreExecute, ConnectRootNode, CheckCapability, UpdateViews, RestoreFileListView,
    /// SelectFileListViewPaneItems, GetUpdateItem, IsInsertItems and InsertItems are virtual. A
    /// derived command can replace single steps while the worker and completed handlers keep the
    /// order of the steps.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFileCopyPasteCommandBase : CDtCommandBase
    {
        /// <summary>
        /// Destination items added by the UpdateViewItemInfoList, rename and checkout update
        /// methods. After completion a non-empty list is selected in the file list pane; an empty
        /// one makes the completed handler call RestoreFileListView instead. Nothing in this class
        /// clears it, so it grows over the whole run.
        /// </summary>
        private List<CDtItem> m_pasteCopiedItemList = new List<CDtItem>();

        /// <summary>
        /// Starts true; the constructor sets it false when the paste folder is not the navigation
        /// node selected in the browser. While it is false, ConnectRootNode expands and waits only
        /// if NavigationTreeItem is itself selected. The completed handler then restores the file
        /// list instead of selecting pasted items, unless IsInsertItems returns true.
        /// </summary>
        private bool m_isSelectTargetItems = true;

        /// <summary>
        /// Import mode that changes cleanup and reporting. FileContents deletes the local import
        /// temp folder after the run. The three BrowserLib modes record per-file results in the
        /// export list and return it as DetailData. Scan turns an item-not-found error into message
        /// MG_IMP_0006.
        /// </summary>
        private DtImportType m_importType = DtImportType.Normal;

        /// <summary>
        /// Maps a destination folder path to the path that replaces it. ConvertParentFolderPath
        /// rewrites any destination under a key, or equal to a key for folders. This class only
        /// reads the table, through NoOverwriteFolderPathConvertTable.
        /// </summary>
        private Dictionary<string, string> m_noOverwriteFolderPathConvertTable = new Dictionary<string, string>();

        /// <summary>
        /// Records of pasted folders whose source was an action folder, monitor target or
        /// auto-execution target, filled by the UpdateViewItemInfoList methods. After a successful
        /// run the completed handler follows them: a copy asks first, a move does not.
        /// </summary>
        private List<CDtFollowFolderData> m_followFolderDataList = new List<CDtFollowFolderData>();

        /// <summary>
        /// Action command type whose presence in the command invoker WaitFileListGet polls on. It
        /// defaults to the folder file list get command and can be swapped through WaitCommandType.
        /// </summary>
        private Type m_waitCommandType = typeof(CDtFolderFileListGetCommand);

        /// <summary>
        /// Source paths checked in PasteFileFolder for the NotOverwriteBrowserLib import. A
        /// successful item whose path is in this list, compared case-insensitively, is reported as
        /// SuccessNotOverwrite instead of Success.
        /// </summary>
        private IList<string> m_notOverwriteImportTypeUpladSkipPathList = new List<string>();

        /// <summary>
        /// Per-file export records for the BrowserLib import modes. PasteFileFolder sets each
        /// record's Result from the outcome of the matching source path, and the worker handler
        /// returns the whole list as DetailData.
        /// </summary>
        private IList<CDtExportFileData> m_editorBatesNumberExportFileDataList = new List<CDtExportFileData>();

        /// <summary>
        /// Paste source. Its drag source type, clipboard mode (Copy or Move), root folder path and
        /// item list steer the dialog choice, checkout checks, selection handling and folder
        /// follow-up.
        /// </summary>
        private CDtClipboardData m_clipboardData;

        /// <summary>
        /// View item of the destination folder, taken from the parent tree item in the constructor.
        /// innerCopyMoveNoOverwrite builds numbered names inside it, and FileListViewSelectChange
        /// compares it with the selected navigation node.
        /// </summary>
        private IDtViewItemInfo m_pasteFolderItem;

        /// <summary>
        /// CDtCopyDialog for copy or rename, CDtMoveDialog for move, null otherwise. When set, it
        /// also owns the overwrite dialogs and result message boxes, so those appear above it.
        /// </summary>
        private CDtDialogBase m_progressDialog;

        /// <summary>
        /// Set by an "all yes" answer in the file overwrite dialog, or forced when overwrite save
        /// mode is off. Once true, FileOverwriteConfirm returns Proceed without asking for the rest
        /// of the run.
        /// </summary>
        private bool m_fileOverwriteDialogAllYesFlag;

        /// <summary>
        /// Passed to the overwrite dialogs, this one for files and the next for folders. When
        /// false, the dialogs get false in their option slots, which otherwise stay null.
        /// </summary>
        private bool m_isFilesFlag;

        private bool m_isFoldersFlag;

        /// <summary>
        /// Folder counterpart of the file "all yes" flag. When true, FolderOverwriteConfirm skips
        /// its dialog and marks the folder as confirmed.
        /// </summary>
        private bool m_folderOverwriteConfirmDialogAllYesFlag;

        /// <summary>
        /// Last state of the dialogs' NoOverwriteCheckBox, this one for files and the next for
        /// folders. Each dialog starts from it, and the confirm methods store the new state after a
        /// Yes or AllYes answer.
        /// </summary>
        private bool m_isCheckedFileOverwriteDialog;

        private bool m_isCheckedFolderOverwriteConfirmDialog;

        /// <summary>
        /// Destination file name settings read by getCustomizeFileName: whether to rename at all,
        /// whether to keep the source base name, whether to ask the user, and the format string
        /// they feed.
        /// </summary>
        private bool m_isFileNameChange;

        private bool m_isUseBaseFileName;

        private bool m_isUseUserInput;

        private string m_fileNameFormat;

        /// <summary>
        /// Name typed in the input file name dialog. PasteFileFolder resets it to null before each
        /// item, so getCustomizeFileName asks again per item; within one item the first answer is
        /// reused.
        /// </summary>
        private string m_userInputFileName;

        private bool m_isActionFolder;

        /// <summary>
        /// Rename mode. It chooses the rename texts for the progress dialog and makes GetDestItem
        /// keep the source's own folder. It also switches the checkout checks for moves, skips the
        /// monitor-target update and restarts property acquisition at the end.
        /// </summary>
        private bool m_isRename;

        protected CDtClipboardData ClipboardData
        {
            get
            {
                return m_clipboardData;
            }

            set
            {
                m_clipboardData = value;
            }
        }

        protected IDtViewItemInfo PasteFolderItem
        {
            get
            {
                return m_pasteFolderItem;
            }

            set
            {
                m_pasteFolderItem = value;
            }
        }

        protected CDtDialogBase ProgressDialog
        {
            get
            {
                return m_progressDialog;
            }

            set
            {
                m_progressDialog = value;
            }
        }

        protected bool IsSelectedAllYesFileOverwriteDialog
        {
            get
            {
                return m_fileOverwriteDialogAllYesFlag;
            }

            set
            {
                m_fileOverwriteDialogAllYesFlag = value;
            }
        }

        protected bool IsSelectedAllYesFolderOverwriteConfirmDialog
        {
            get
            {
                return m_folderOverwriteConfirmDialogAllYesFlag;
            }

            set
            {
                m_folderOverwriteConfirmDialogAllYesFlag = value;
            }
        }

        protected bool IsCheckedFileOverwriteDialog
        {
            get
            {
                return m_isCheckedFileOverwriteDialog;
            }

            set
            {
                m_isCheckedFileOverwriteDialog = value;
            }
        }

        protected bool IsCheckedFolderOverwriteConfirmDialog
        {
            get
            {
                return m_isCheckedFolderOverwriteConfirmDialog;
            }

            set
            {
                m_isCheckedFolderOverwriteConfirmDialog = value;
            }
        }

        /// <summary>
        /// Exposes the conversion table by reference, so entries added through it land in the same
        /// dictionary ConvertParentFolderPath reads.
        /// </summary>
        protected Dictionary<string, string> NoOverwriteFolderPathConvertTable
        {
            get
            {
                return m_noOverwriteFolderPathConvertTable;
            }
        }

        protected bool IsFilePlural
        {
            get
            {
                return m_isFilesFlag;
            }

            set
            {
                m_isFilesFlag = value;
            }
        }

        protected bool IsFolderPlural
        {
            get
            {
                return m_isFoldersFlag;
            }

            set
            {
                m_isFoldersFlag = value;
            }
        }

        protected IList<CDtItem> PasteCopiedItemList
        {
            get
            {
                return m_pasteCopiedItemList;
            }
        }

        protected bool IsSelectTargetItems
        {
            get
            {
                return m_isSelectTargetItems;
            }

            set
            {
                m_isSelectTargetItems = value;
            }
        }

        protected DtImportType ImportType
        {
            get
            {
                return m_importType;
            }

            set
            {
                m_importType = value;
            }
        }

        protected bool IsFileNameChange
        {
            get
            {
                return m_isFileNameChange;
            }

            set
            {
                m_isFileNameChange = value;
            }
        }

        protected bool IsUseBaseFileName
        {
            get
            {
                return m_isUseBaseFileName;
            }

            set
            {
                m_isUseBaseFileName = value;
            }
        }

        protected bool IsUseUserInput
        {
            get
            {
                return m_isUseUserInput;
            }

            set
            {
                m_isUseUserInput = value;
            }
        }

        protected string FileNameFormat
        {
            get
            {
                return m_fileNameFormat;
            }

            set
            {
                m_fileNameFormat = value;
            }
        }

        protected string UserInputFileName
        {
            get
            {
                return m_userInputFileName;
            }

            set
            {
                m_userInputFileName = value;
            }
        }

        protected bool IsActionFolder
        {
            get
            {
                return m_isActionFolder;
            }

            set
            {
                m_isActionFolder = value;
            }
        }

        protected bool IsRename
        {
            get
            {
                return m_isRename;
            }

            set
            {
                m_isRename = value;
            }
        }

        /// <summary>
        /// Folder shown in the input file name dialog (data slot 3); GetDestItem sets it to the
        /// source's folder in rename mode.
        /// </summary>
        protected string DisplayFolderPath { get; set; }

        /// <summary>
        /// Passed to the input file name dialog as its last data slot.
        /// </summary>
        protected string ButtonID { get; set; }

        protected IList<CDtFollowFolderData> FollowFolderDataList
        {
            get
            {
                return m_followFolderDataList;
            }
        }

        protected IDtViewItemInfo TargetInsertItem { get; set; }

        protected Type WaitCommandType
        {
            get
            {
                return m_waitCommandType;
            }

            set
            {
                m_waitCommandType = value;
            }
        }

        protected IList<string> NotOverwriteImportTypeUpladSkipPathList
        {
            get
            {
                return m_notOverwriteImportTypeUpladSkipPathList;
            }
        }

        protected IList<CDtExportFileData> EditorBatesNumberExportFileDataList
        {
            get
            {
                return m_editorBatesNumberExportFileDataList;
            }
        }

        /// <summary>
        /// Leaves ClipboardData, PasteFolderItem and ProgressDialog null. The progress and cancel
        /// handlers call GetType on ProgressDialog, so they need it set before they run.
        /// </summary>
        protected CDtFileCopyPasteCommandBase()
        {
        }

        /// <summary>
        /// Wires the command to its destination: the parent tree item's view item becomes the paste
        /// folder, and the progress dialog is built from the clipboard mode. Entry and exit are
        /// logged even if a step throws.
        /// </summary>
        protected CDtFileCopyPasteCommandBase(CDtLogicViewModel i_logicViewModel,
                                           CDtCommandParameter i_commandParameter,
                                           CDtTreeItemViewModel i_parentNavigationTreeItem,
                                           CDtClipboardData i_clipboardData)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // A null parent is handed to CDtBrowserUtility.ValidateArgument, the argument
                // check used across this class, and the selection test below is skipped.
                if (i_parentNavigationTreeItem == null)
                {
                    i_parentNavigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_parentNavigationTreeItem, "i_parentNavigationTreeItem");
                }
                else
                {
                    // Compares the paste folder with the browser's selected navigation node by
                    // address, ignoring case. Example: pasting onto tree node "cab/B" while
                    // "cab/A" is shown turns off selecting the pasted items.
                    if (i_logicViewModel != null &&
                        i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null &&
                        !i_parentNavigationTreeItem.ViewItem.EqualsLocation(i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        m_isSelectTargetItems = false;
                    }
                }

                // Assigned before GetCopyOrMoveDialog runs, since that method picks the dialog
                // from m_clipboardData.ClipboardMode.
                m_clipboardData = i_clipboardData;

                PasteFolderItem = i_parentNavigationTreeItem.ViewItem;

                // At this point m_isRename still has its initial false, so the dialog follows the
                // clipboard mode alone; with no clipboard data the result is null.
                m_progressDialog = this.GetCopyOrMoveDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Keeps the custom sort in step for the destination folder. AutoSortDisable does nothing
        /// unless that folder is the selected navigation node.
        /// </summary>
        protected virtual void PreExecute()
        {
            AutoSortDisable(NavigationTreeItem);
        }

        /// <summary>
        /// Makes sure the root node is connected, the cabinet is known and the cabinet allows
        /// uploads. A connect failure copies Result, error message, error type and detail data, and
        /// returns before the cabinet lookup and capability check. An already connected root skips
        /// both the connect and the expand-and-wait step.
        /// </summary>
        protected virtual CDtResultData ConnectRootNode()
        {
            CDtResultData resultData = new CDtResultData();

            if (!RootNode.IsConnected)
            {
                // Connects.
                var result = RootNode.Connect(OwnerWindowInfo, LogicViewModel);

                if (DtResultType.Success != result.Result)
                {
                    resultData.Result = result.Result;
                    resultData.ErrorMessageData = result.ErrorMessageData;
                    resultData.ErrorType = result.ErrorType;
                    resultData.DetailData = result.DetailData;

                    return resultData;
                }

                // After a fresh connect, the destination is expanded in the view only when pasted
                // items are to be selected or the destination tree item is itself selected.
                if (LogicViewModel != null)
                {
                    if (IsSelectTargetItems ||
                        (NavigationTreeItem != null &&
                         NavigationTreeItem.ViewItem != null &&
                         NavigationTreeItem.IsSelected))
                    {
                        // Stays empty when the root node or its address is null, and is passed as
                        // the browser status address of the expand request.
                        string browserStatusAddress = string.Empty;

                        if (RootNode != null &&
                            RootNode.Address != null)
                        {
                            browserStatusAddress = RootNode.Address;
                        }

                        // Queues the address expand. The two waits below then block this worker
                        // thread, polling every 500 ms, until expanding has stopped and no file
                        // list get command remains.
                        LogicViewModel.Execute(CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(CommandParameter, true, true, NavigationTreeItem.ViewItem.Address, browserStatusAddress));

                        // Waits for address expand finish.
                        WaitAddressExpand();

                        // Waits for file list get finish.
                        WaitFileListGet();
                    }
                }
            }

            if (Cabinet == null)
            {
                // Looked up by the destination address against RootNode with a throwaway result,
                // so a lookup problem is not reported here. If Cabinet stays null, CheckCapability
                // passes.
                Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(NavigationTreeItem.ViewItem.Address, RootNode, OwnerWindowInfo, LogicViewModel, new CDtResultData());
            }

            // Only a non-Success capability result is copied into the returned data; otherwise it
            // keeps its fresh state.
            CDtResultData cdtResultData = CheckCapability();

            if (DtResultType.Success != cdtResultData.Result)
            {
                resultData.SetResultData(cdtResultData);
            }

            return resultData;
        }

        /// <summary>
        /// Blocks the calling thread in 500 ms steps and returns only once IsAddressExpanding reads
        /// false, so calling it from the worker keeps the UI thread free.
        /// </summary>
        protected virtual void WaitAddressExpand()
        {
            while (LogicViewModel.LogicStatus.IsAddressExpanding)
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Same polling as WaitAddressExpand, ending once the action command invoker holds no
        /// command of type m_waitCommandType.
        /// </summary>
        protected virtual void WaitFileListGet()
        {
            while (LogicViewModel.ActionCommandInvoker.ContainsActionCommand(m_waitCommandType))
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Returns Success when no cabinet is resolved or the cabinet allows uploads. Otherwise it
        /// returns a Failure with error type Error, message MG_FLV_0273 and the error code stored
        /// under "081".
        /// </summary>
        protected virtual CDtResultData CheckCapability()
        {
            var resultData = new CDtResultData(DtResultType.Success);
            if (Cabinet != null &&
                !Cabinet.CanUpload)
            {
                // case: Cabinet don't have upload capability.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", errorCode);
            }

            return resultData;
        }

        /// <summary>
        /// Default performs no check. The worker runs PasteMain only when this returns Success and
        /// stops on Failure. Any other result skips PasteMain but still runs the monitor-target
        /// update and UpdateViews.
        /// </summary>
        protected virtual CDtResultData CheckMultipleFileFolders()
        {
            return new CDtResultData();
        }

        /// <summary>
        /// Main paste step for derived commands. Its result becomes the worker's result, subject to
        /// the monitor-target update and to the cancellation and import-type rules in the worker's
        /// finally block.
        /// </summary>
        protected virtual CDtResultData PasteMain()
        {
            return new CDtResultData();
        }

        /// <summary>
        /// Hook for one file at nesting depth i_hierarchical (0 for top-level items). Returning
        /// Break ends the PasteFileFolder loop at once. Errors go into io_resultData, which every
        /// item of that level shares.
        /// </summary>
        protected virtual DtResultLoopType PasteFile(CDtCopyItemData i_copyItemData, int i_hierarchical, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData)
        {
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Hook for one folder. The flag passed by reference is a copy made per folder in
        /// PasteFileFolder, so a confirmation set here affects only this folder's own processing,
        /// not its siblings.
        /// </summary>
        protected virtual DtResultLoopType PasteFolder(CDtCopyItemData i_copyItemData, int i_hierarchical, CDtResultData io_resultData, ref bool io_isFolderOverwriteConfirm)
        {
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Refreshes the destination on the UI thread. When it is the selected navigation node, the
        /// navigation and file list views are updated; otherwise only the tree item's observable
        /// collection is.
        /// </summary>
        protected virtual void UpdateViews(CDtResultData io_resultData)
        {
            // Updates components.
            if (NavigationTreeItem != null)
            {
                if (NavigationTreeItem.Equals(LogicViewModel.Agent.Browser.Status.SelectedNavigationNode))
                {
                    LogicViewModel.Agent.Invoke(new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView), new object[] { NavigationTreeItem, null });
                }
                else
                {
                    LogicViewModel.Agent.Invoke(new UpdateNaviObservableCollectionDelegate(this.UpdateNaviObservableCollection), new object[] { NavigationTreeItem });
                }
            }
        }

        /// <summary>
        /// Empty hook, called by the completed handler when nothing was pasted or pasted items are
        /// not to be selected.
        /// </summary>
        protected virtual void RestoreFileListView()
        {
            // do nothing
        }

        /// <summary>
        /// Maps the pasted destination items to the file list pane's view items and selects them
        /// through the agent.
        /// </summary>
        protected virtual void SelectFileListViewPaneItems()
        {
            IList<IDtViewItemInfo> selectFileListViewPaneItems = CDtCabinetActionCommandUtility.GetSelectFileListViewPaneItems(m_pasteCopiedItemList, LogicViewModel);
            CDtCabinetActionCommandUtility.SelectFileListViewPaneItems(selectFileListViewPaneItems, LogicViewModel.Agent);
        }

        /// <summary>
        /// BackgroundWorker DoWork body for the whole paste. Each outcome, including early returns
        /// and caught exceptions, is written into resultData. The finally block applies import
        /// cleanup and cancellation before storing it in e.Result for the completed handler.
        /// </summary>
        protected void DoPasteFileWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtDefines.Logger.LogPerformanceStart("Paste File");

            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DoPasteFileWorkEventHandler"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }

                // Shows paste copying waiting dialog.
                if (m_progressDialog != null)
                {
                    // BeginInvoke with Send priority lets the modal progress dialog open on the UI
                    // thread without blocking this worker thread.
                    LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(ShowProgressDialog), System.Windows.Threading.DispatcherPriority.Send);
                }

                // Connects the root node.
                resultData = ConnectRootNode();

                // Checks connecting to a root node.
                if (DtResultType.Success != resultData.Result)
                {
                    // Checks drag drop effect.
                    if (m_clipboardData != null)
                    {
                        // When a failed connect follows a drag from the browser, the main
                        // browser's cut items are cleared before returning. The failure still
                        // reaches e.Result through the finally block.
                        if (DtDragSourceType.Browser.Equals(m_clipboardData.DragSourceType))
                        {
                            CDtUIAgent agent = LogicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
                            if (agent != null
                                && agent.Browser.CutItemManager != null)
                            {
                                agent.Browser.CutItemManager.ClearCutItemCollection();
                            }
                        }
                    }

                    // Returns with no process.
                    return;
                }

                // Validates multiple selection of file and folders
                resultData = CheckMultipleFileFolders();

                // Performs paste main process.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Reached only when the multiple-selection check returned Success.
                    resultData = PasteMain();
                }
                else if (DtResultType.Failure.Equals(resultData.Result))
                {
                    // Returns with no process.
                    return;
                }

                // Monitor targets are updated and emphasis cleared only for non-rename pastes in
                // the main browser. Only the first message of that update is added. Its error type
                // and message replace the paste's when it carries detail data.
                if (!m_isRename && LogicViewModel != null)
                {
                    if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                    {
                        CDtResultData monitorTargetResultData = CDtMonitorTargetUpdate.UpdateAndClearEmphasisState(LogicViewModel, NavigationTreeItem, PasteCopiedItemList);
                        if (monitorTargetResultData != null &&
                            monitorTargetResultData.MessageInformationList != null &&
                            monitorTargetResultData.MessageInformationList.Count > 0)
                        {
                            resultData.AddMessageInformationList(monitorTargetResultData.MessageInformationList[0]);
                        }

                        if (monitorTargetResultData.DetailData != null)
                        {
                            resultData.ErrorType = monitorTargetResultData.ErrorType;
                            resultData.ErrorMessageData = monitorTargetResultData.ErrorMessageData;
                        }
                    }
                }

                // Updates observable and list component.
                UpdateViews(resultData);
            }
            catch (CDtMonitorXmlLoadException exc)
            {
                // Monitor XML load failure: the return code is formatted to three digits as the
                // error code key, so return code 7 gives "007", shown with MG_NTF_0010.
                CDtDefines.Logger.LogErrorException(exc);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", exc._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException exc)
            {
                // Same three-digit key, shown with MG_FLV_0019; this branch leaves ErrorType as it
                // was.
                CDtDefines.Logger.LogErrorException(exc);

                resultData.Result = DtResultType.Failure;
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", exc._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CIwException exc)
            {
                // Other library exceptions use the common scenario message, which is built with
                // the current cabinet.
                CDtDefines.Logger.LogErrorException(exc);
                resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exc, resultData, Cabinet);
            }
            catch (WebException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);

                // Network errors are turned into a message by CDtExceptionUtility; this branch
                // does not set Result itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exc, resultData);
            }
            catch (OutOfMemoryException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
                // The out-of-memory message is built for the destination tree item; this branch
                // does not set Result itself.
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, NavigationTreeItem, LogicViewModel, 1);
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
                resultData.Result = DtResultType.Failure;
                // Any other exception is a Failure with MG_FLV_0019 and the error code stored
                // under "001".
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", errorCode);
            }
            finally
            {
                // The local temporary import folder is deleted after a FileContents import,
                // whatever the outcome.
                if (m_importType == DtImportType.FileContents)
                {
                    deleteImportTempFolder();
                }
                if( m_importType == DtImportType.OverwriteOriginalFileBrowserLib
                    || m_importType == DtImportType.OverwriteSameFileNameBrowserLib
                    || m_importType == DtImportType.NotOverwriteBrowserLib)
                {
                    if ( resultData.DetailData != null )
                    {
                        CDtDefines.Logger.LogComment( 15, "DetailData is not null. {0}", resultData.DetailData);
                    }
                    // For BrowserLib imports the detail data is replaced by the export record
                    // list, after any detail data it already had is logged.
                    resultData.DetailData = m_editorBatesNumberExportFileDataList;
                }
                // A pending cancellation overrides any result, so even a completed paste or a
                // failure is reported as Cancel.
                if (Worker.CancellationPending)
                {
                    resultData.Result = DtResultType.Cancel;
                }

                // Sits in the finally block, so property acquisition restarts after a rename
                // whether it succeeded, failed or was cancelled.
                if (m_isRename &&
                    LogicViewModel != null)
                {
                    LogicViewModel.PropertyAcquireManager.StartPropertyAcquireProcess();
                }

                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DoPasteFileWorkEventHandler"), "Result = {0}", resultData.Result);

                CDtDefines.Logger.LogPerformanceEnd("Paste File");
            }
        }

        /// <summary>
        /// ProgressChanged handler: a string UserState becomes the file name shown in the progress
        /// dialog, and any other UserState sets the name to null. The exact type comparison means
        /// only CDtCopyDialog and CDtMoveDialog themselves are updated, not types derived from
        /// them.
        /// </summary>
        protected void PasteBaseWorkerRunWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            if (typeof(CDtCopyDialog).Equals(m_progressDialog.GetType()))
            {
                ((CDtCopyDialog)m_progressDialog).FileName = e.UserState as string;
            }
            else if (typeof(CDtMoveDialog).Equals(m_progressDialog.GetType()))
            {
                ((CDtMoveDialog)m_progressDialog).FileName = e.UserState as string;
            }
        }

        /// <summary>
        /// RunWorkerCompleted handler. It shows messages, then selects pasted items or restores the
        /// file list, offers folder follow-up and finally closes the progress dialog.
        /// </summary>
        protected void PasteBaseWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteBaseWorkerRunWorkerCompletedEventHandler"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Gets object.
                CDtResultData resultData = null;
                // e.Result holds the CDtResultData stored by DoPasteFileWorkEventHandler.
                resultData = e.Result as CDtResultData;
                // Messages use the progress dialog as owner when it exists, so they appear above
                // it until it is closed at the end.
                Window ownerWindow = (null != m_progressDialog) ? m_progressDialog : OwnerWindowInfo.OwnerWindow;
                CDtCabinetActionCommandUtility.ShowMessageInformationData(ownerWindow, resultData);

                // An error box appears for FAILED, and for SUCCEEDED whose error type is anything
                // but None or OVER_MAXVALUE. CANCELED shows none.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(ownerWindow, resultData.ErrorMessageData);
                }
                else if (DtResultType.Success.Equals(resultData.Result) && resultData.ErrorType != DtResultErrorType.None && resultData.ErrorType != DtResultErrorType.Limitation)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(ownerWindow, resultData.ErrorMessageData);
                }

                // Restores the list when nothing was pasted, or when pasted items are not to be
                // selected and the command does not insert items; otherwise the pasted items are
                // selected.
                if (m_pasteCopiedItemList == null || m_pasteCopiedItemList.Count < 1 || (!m_isSelectTargetItems && !IsInsertItems()))
                {
                    RestoreFileListView();
                }
                else
                {
                    SelectFileListViewPaneItems();
                }

                // Shows the overflow message for the destination file list, based on the result
                // data.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, OwnerWindowInfo, NavigationTreeItem);

                CDtCopyDialog copyDialog = m_progressDialog as CDtCopyDialog;
                CDtMoveDialog moveDialog = m_progressDialog as CDtMoveDialog;

                // Folder follow-up runs only after a successful paste that recorded follow data.
                // The browser type stays None unless the items were dragged from the browser, in
                // which case the main browser is used.
                if (DtResultType.Success.Equals(resultData.Result) &&
                    FollowFolderDataList != null &&
                    0 < FollowFolderDataList.Count)
                {
                    DtBrowserType followBrowserType = DtBrowserType.None;

                    if (DtDragSourceType.Browser.Equals(m_clipboardData.DragSourceType))
                    {
                        followBrowserType = DtBrowserType.MainBrowser;
                    }

                    // Copy asks with MG_FLV_0314 and follows only on Yes; rename also gets this
                    // question because it uses the copy dialog. Move follows at once. With no
                    // progress dialog, no follow-up happens.
                    if (copyDialog != null)
                    {
                        CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0314");
                        var result = CDtBrowserMessageBoxHelper.ShowMessageBox(copyDialog, messageData);

                        if (DtMessageResult.Yes.Equals(result.MessageResult))
                        {
                            CDtCabinetCommandUtility.FollowFolderPathList(LogicViewModel, FollowFolderDataList, true, followBrowserType, CommandParameter.BrowserType);
                        }
                    }
                    else if (moveDialog != null)
                    {
                        CDtCabinetCommandUtility.FollowFolderPathList(LogicViewModel, FollowFolderDataList, false, followBrowserType, CommandParameter.BrowserType);
                    }
                }

                // Closes dialog.
                if (copyDialog != null)
                {
                    // The dialog closes last because it owned the message boxes shown above.
                    copyDialog.Close();
                }
                else if (moveDialog != null)
                {
                    moveDialog.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteBaseWorkerRunWorkerCompletedEventHandler"));
                CDtDefines.Logger.LogPerformanceEnd("FileOuterPasteCommand");
                CDtDefines.Logger.LogPerformance("Completed");
            }
        }

        /// <summary>
        /// Pastes the items of one hierarchy level in sorted order, and every item shares one
        /// result object. The loop stops at the first item that returns Break, throws, or meets a
        /// pending cancellation, and later items are never attempted. i_isFolderOverwriteConfirm is
        /// true when an enclosing folder's overwrite was already confirmed; FileOverwriteConfirm
        /// then shows no file dialog.
        /// </summary>
        protected CDtResultData PasteFileFolder(IList<CDtCopyItemData> i_copyItemDataList, int hierarchical, bool i_isFolderOverwriteConfirm)
        {
            // One result object for the whole level. The hooks and catch blocks write into it, and
            // it is returned as it stands when the loop stops.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFileFolder"));

                // Sorts items.
                List<CDtCopyItemData> sortedCopyItems = CDtItemSortCommon.SortCopyItemDataList(i_copyItemDataList) as List<CDtCopyItemData>;

                // These two lists live across the iterations of this level, so the file-name check
                // for each file sees what was gathered from earlier files. A true result fails the
                // level with MG_FLV_0274 and code "071".
                IList<string> checkFileNameExtension = new List<string>();
                IList<string> checkFileNameWithoutExtension = new List<string>();
                foreach (CDtCopyItemData copyItemData in sortedCopyItems)
                {
                    // The user-entered name is reset before each item, so each file that needs a
                    // user-input name gets its own dialog.
                    try
                    {
                        // Initialize.
                        UserInputFileName = null;

                        // Interrupt process.
                        if (Worker.CancellationPending)
                        {
                            // Cancellation is checked before each item, so a cancel stops the
                            // level before the next item starts.
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }

                        // Process depending on item type.
                        DtResultLoopType test = DtResultLoopType.Proceed;
                        // Items that are neither FILE nor FOLDER keep Proceed and are skipped
                        // silently.
                        if (DtFileType.File.Equals(copyItemData.FileType))
                        {
                            // Checks the file name.
                            if (CDtIwePdfManager.CheckFileNameWithoutExtension(copyItemData.FilePath, checkFileNameExtension, checkFileNameWithoutExtension))
                            {
                                resultData.Result = DtResultType.Failure;
                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0274", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                                return resultData;
                            }

                            if (LogicViewModel != null && m_clipboardData != null)
                            {
                                // Checkout checks apply only to moves, and only at the top level
                                // (hierarchical 0), that is, to items taken straight from the
                                // clipboard.
                                if (DragDropEffects.Move.Equals(m_clipboardData.ClipboardMode) && hierarchical == 0)
                                {
                                    IDtRootItemInfo clipboardRootItemInfo = null;
                                    var browserWindow = OwnerWindowInfo.OwnerWindow as IDtBrowserWindow;
                                    // The root node is looked up from the source path when the
                                    // path is non-empty or the owner is a browser window;
                                    // otherwise the cabinet lookup runs without root info.
                                    if (!string.IsNullOrEmpty(copyItemData.FilePath) || null != browserWindow)
                                    {
                                        var clipboardCabinetTreeItem = LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(copyItemData.FilePath);
                                        if (clipboardCabinetTreeItem != null)
                                        {
                                            clipboardRootItemInfo = clipboardCabinetTreeItem.RootNode.ViewItem as IDtRootItemInfo;
                                        }
                                    }

                                    // The source cabinet comes from the clipboard's root folder
                                    // path, and lookup errors go into a throwaway result.
                                    CDtCabinet clipboardCabinet = CDtCabinetGetListCommon.GetCabinetFromPath(ClipboardData.RootFolderPath, clipboardRootItemInfo, OwnerWindowInfo, LogicViewModel, new CDtResultData());
                                    CDtItem clipboardItem = null;

                                    // For sources outside the browser, the cached item is tried
                                    // first. A browser drag or a cache miss fetches the item from
                                    // the source cabinet.
                                    if (!DtDragSourceType.Browser.Equals(m_clipboardData.DragSourceType))
                                    {
                                        clipboardItem = CDtCabinetCommandUtility.GetCacheFileItem(copyItemData.FilePath, clipboardCabinet, LogicViewModel);
                                    }

                                    if (clipboardItem == null)
                                    {
                                        CDtCabinet clipCabinet = clipboardCabinet;
                                        clipboardItem = clipCabinet.GetItem(clipCabinet.ExtensionProperties, null, CDtCommonDataUtility.CreateFileItem(copyItemData.FilePath));
                                    }

                                    CDtFileItem clipboardFileItem = clipboardItem as CDtFileItem;

                                    // On rename in a cabinet with check-in management, a file
                                    // checked out by another user fails. Failing that, an existing
                                    // checkout folder fails. On a plain move, the user's own
                                    // checked-out file cannot be moved. Each failure sets Break,
                                    // so PasteFile is skipped and the loop ends.
                                    if (m_isRename)
                                    {
                                        if (Cabinet.CheckinManagement &&
                                            clipboardFileItem != null &&
                                            clipboardFileItem.IsCheckout)
                                        {
                                            if (!string.IsNullOrEmpty(clipboardFileItem.CheckoutUser) && !clipboardFileItem.IsMyCheckoutFile)
                                            {
                                                resultData.Result = DtResultType.Failure;
                                                resultData.ErrorType = DtResultErrorType.Error;
                                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0018", Cabinet.GetDisplayItemName(clipboardFileItem.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("161"));
                                                test = DtResultLoopType.Break;
                                            }
                                            else if (CDtAutoCheckInUtility.IsExistCheckoutFolder(clipboardFileItem.Location))
                                            {
                                                resultData.Result = DtResultType.Failure;
                                                resultData.ErrorType = DtResultErrorType.Error;
                                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0339", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
                                                test = DtResultLoopType.Break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (clipboardFileItem != null && clipboardFileItem.IsMyCheckoutFile)
                                        {
                                            resultData.Result = DtResultType.Failure;
                                            resultData.ErrorType = DtResultErrorType.Error;
                                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0206", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
                                            test = DtResultLoopType.Break;
                                        }
                                    }
                                }
                            }

                            // PasteFile runs only when no checkout check set Break.
                            if (test == DtResultLoopType.Proceed)
                            {
                              test = PasteFile(copyItemData, hierarchical, i_isFolderOverwriteConfirm, resultData);
                            }
                        }
                        else if (DtFileType.Folder.Equals(copyItemData.FileType))
                        {
                            // A copy of the flag goes to PasteFolder, so a confirmation given for
                            // one folder does not carry over to the next sibling.
                            bool isFolderOverwriteConfirm = i_isFolderOverwriteConfirm;
                            test = PasteFolder(copyItemData, hierarchical, resultData, ref isFolderOverwriteConfirm);
                        }
                        // Break returns the shared result at once; Proceed and Skip go on to the
                        // next item.
                        if (DtResultLoopType.Break.Equals(test))
                        {
                            return resultData;
                        }
                        // The continue skips the return that follows the catch blocks. Only an
                        // exception reaches that return, so any caught exception ends the level
                        // after the finally block records its result.
                        continue;

                    }
                    catch (PathTooLongException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // A path that is too long maps to MG_FLV_0093 with code "041"; the export
                        // record logic below maps that message to FailurePathTooLong.
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                    }
                    catch (IOException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    }
                    catch (CDtInvalidItemNameException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = exc.DisplayMessageData;
                    }
                    catch (CDtInvalidTitleException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = exc.DisplayMessageData;
                    }
                    catch (CDtInvalidVersionCommentException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = exc.DisplayMessageData;
                    }
                    catch (CDtTextMaxLengthOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        CDtMessageData message;
                        // A positive VersionCommentMaxLength selects MG_FLV_0094 with that limit.
                        // Otherwise the folder and file name limits are shown with MG_FLV_0049,
                        // which the export logic maps to FailureTextMaxLengthOver.
                        if (exc.VersionCommentMaxLength > 0)
                        {
                            message = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0094", exc.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                        }
                        else
                        {
                            message = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0049", exc.FolderNameMaxLength, exc.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                        }
                        resultData.ErrorMessageData = message;
                    }
                    catch (CDtAddressMaxLengthOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        // MG_FLV_0046 here is the message the export record logic maps to
                        // FailureAddressMaxLengthOver.
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0046", exc.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                    }
                    catch (UnauthorizedAccessException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                    }
                    catch (CDtInvalidExtendPropertyException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = exc.DisplayMessageData;
                    }
                    catch (CDtTextRangeOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                    }
                    catch (CDtNumberRangeOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                    }
                    catch (CDtNumberDigitOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                    }
                    catch (CDtDateTimeRangeOverException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                    }
                    catch (CDtDBLockedException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(exc._ReturnCode));
                    }
                    catch (CDtMonitorXmlLoadException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", exc._ReturnCode);
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                    }
                    catch (CDtMonitorTargetSettingException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", exc._ReturnCode);
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                    }
                    catch (CDtDirectoryTooDeepException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0221", exc.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(exc._ReturnCode));
                    }
                    catch (CDtPdfLockedException exc)
                    {
                        // The locked-PDF exception carries a complete result, which replaces the
                        // shared one; it is not logged.
                        resultData = exc.PdfLockedResult;
                    }
                    catch (CIwException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        resultData.Result = DtResultType.Failure;

                        // During a Scan import, an item-not-found error gets MG_IMP_0006; every
                        // other library exception uses the common scenario message.
                        if (m_importType.Equals(DtImportType.Scan) &&
                            exc is CDtItemNotFoundException)
                        {
                            string errorCode = CDtBrowserErrorCodeManager.GetProperty(exc._ReturnCode, 1);
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_IMP_0006", errorCode);
                        }
                        else
                        {
                            CDtMessageDataCommon.SetScenarioCommonErrorMessage(exc, resultData, Cabinet);
                        }
                    }
                    catch (WebException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // Unlike the worker handler, this call passes Failure as the result value
                        // for the web exception.
                        CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exc, resultData, (int)DtResultType.Failure);
                    }
                    catch (OutOfMemoryException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, NavigationTreeItem, LogicViewModel, 1);
                    }
                    catch (ArgumentException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);
                        resultData.Result = DtResultType.Failure;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", errorCode);
                    }
                    catch (Exception exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // Catch-all for one item: Failure with MG_FLV_0019 and code "011". This
                        // differs from "031" for argument errors and "051" for failures outside
                        // the item loop.
                        resultData.Result = DtResultType.Failure;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", errorCode);
                    }
                    finally
                    {
                        // Runs for every item, whether it proceeded, broke or threw, and records
                        // the item's outcome on its export record for BrowserLib imports. Records
                        // are matched by source path, ignoring case; an item with no record
                        // changes nothing.
                        if (m_importType == DtImportType.OverwriteOriginalFileBrowserLib
                            || m_importType == DtImportType.OverwriteSameFileNameBrowserLib
                            || m_importType == DtImportType.NotOverwriteBrowserLib)
                        {
                            if ( m_editorBatesNumberExportFileDataList != null )
                            {
                                CDtExportFileData exportFileData = m_editorBatesNumberExportFileDataList.SingleOrDefault( x => x.FilePath.Equals( copyItemData.FilePath, StringComparison.OrdinalIgnoreCase));
                                if ( exportFileData != null )
                                {
                                    // The shared result decides the record, so the record reflects
                                    // the state after this item.
                                    if ( resultData.Result.Equals( DtResultType.Success))
                                    {
                                        exportFileData.Result = DtExportFileResult.Success;
                                        // SingleOrDefault returns the matching path or null, so a
                                        // non-empty value means the path is in the skip list.
                                        if ( m_importType == DtImportType.NotOverwriteBrowserLib )
                                        {
                                            // エラーフォルダ設定されているファイルかどうか
                                            if ( !string.IsNullOrEmpty( m_notOverwriteImportTypeUpladSkipPathList.SingleOrDefault( x => x.Equals( copyItemData.FilePath, StringComparison.OrdinalIgnoreCase))))
                                            {
                                                exportFileData.Result = DtExportFileResult.SuccessNotOverwrite;
                                            }
                                        }
                                    }
                                    else if ( resultData.Result.Equals( DtResultType.Cancel))
                                    {
                                        exportFileData.Result = DtExportFileResult.Cancel;
                                    }
                                    else if ( resultData.Result.Equals( DtResultType.Failure ))
                                    {
                                        exportFileData.Result = DtExportFileResult.Failure;

                                        // Failures are refined by message ID to the three messages
                                        // set in the catch blocks above: MG_FLV_0049 (name
                                        // length), MG_FLV_0046 (address length) and MG_FLV_0093
                                        // (path too long). A failure without a message ID keeps
                                        // plain Failure.
                                        string messageId = resultData?.ErrorMessageData?.MessageId;
                                        if (!string.IsNullOrEmpty(messageId))
                                        {
                                            // アップロード先で同名の文献が存在する場合
                                            if (messageId.Equals("MG_FLV_0049"))
                                            {
                                                exportFileData.Result = DtExportFileResult.FailureTextMaxLengthOver;
                                            }
                                            // 作業先フォルダのパスが最大長を超える場合
                                            else if (messageId.Equals("MG_FLV_0046"))
                                            {
                                                exportFileData.Result = DtExportFileResult.FailureAddressMaxLengthOver;
                                            }
                                            // 作業先のディスク容量が不足する場合
                                            else if (messageId.Equals("MG_FLV_0093"))
                                            {
                                                exportFileData.Result = DtExportFileResult.FailurePathTooLong;
                                            }
                                            else
                                            {
                                                exportFileData.Result = DtExportFileResult.Failure;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // エラー
                                        exportFileData.Result = DtExportFileResult.Failure;
                                    }
                                }
                            }
                        }
                    }
                    // Reached only after a catch block ran, ending the level with the recorded
                    // failure.
                    return resultData;
                }
            }
            catch (Exception exc)
            {
                // Failures outside the per-item handling, such as in sorting or in the export
                // bookkeeping of the inner finally block, report code "051".
                CDtDefines.Logger.LogErrorException(exc);

                resultData.Result = DtResultType.Failure;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exc, "MG_FLV_0019", errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFileFolder"));
            }
            // Reached when the list is empty, after the loop ends normally, or after the outer
            // catch.
            return resultData;
        }

        protected void ShowProgressDialog()
        {
            m_progressDialog.ShowDialog();
        }

        /// <summary>
        /// Builds the destination item for a source path by keeping its last i_hierarchical + 1
        /// path segments under the destination folder. Returns null when the name change needs a
        /// user-entered name and the user cancels, and also for item types other than FILE and
        /// FOLDER.
        /// </summary>
        protected CDtItem GetDestItem(string i_fileName, int i_hierarchical, DtItemType i_itemType)
        {
            CDtItem destItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetDestItem"), "FileName = [{0}]  ItemType = [{1}]", i_fileName, i_itemType);

                if (i_fileName == null)
                {
                    i_fileName = CDtBrowserUtility.ValidateArgument<string>(i_fileName, "i_fileName");
                }

                // if cabinet is category
                if (Cabinet != null && Cabinet.IsThereforeLibrary)
                {
                    // Category libraries take every item into the destination category, so the
                    // source name and depth are not used.
                    destItem = CDtCommonDataUtility.CreateCategoryImportFileItem(NavigationTreeItem.ViewItem);
                    return destItem;
                }

                string destFolderLocation = NavigationTreeItem.ViewItem.Address;

                // In rename mode the destination folder is the source's own parent: "cab/A/b.txt"
                // gives "cab/A". That folder is also stored as DisplayFolderPath for the input
                // name dialog.
                if (m_isRename)
                {
                    int index = i_fileName.LastIndexOf('/');
                    destFolderLocation = i_fileName.Substring(0, index);
                    DisplayFolderPath = destFolderLocation;
                }

                // The destination folder passed through ConcatSeparator; the kept segments are
                // appended to it directly.
                string itemRootLocation = CDtBrowserPathUtility.ConcatSeparator(destFolderLocation);

                string itemDestLocation = string.Empty;
                string[] itemNames = i_fileName.Split('/');
                // Worked example: i_fileName "cab/src/A/b.txt" with i_hierarchical 1 splits into 4
                // segments. i starts at 4 - 1 - 1 = 2, giving "A/b.txt". With i_hierarchical 0
                // only "b.txt" is kept.
                for (int i = itemNames.Length - i_hierarchical - 1; i < itemNames.Length; i++)
                {
                    // Only the last segment of a file can be renamed; folder segments keep their
                    // names.
                    if (i == itemNames.Length - 1 && IsFileNameChange)
                    {
                        if (DtItemType.FILE.Equals(i_itemType))
                        {
                            string customizeFileName = getCustomizeFileName(i_fileName);
                            if (string.IsNullOrEmpty(customizeFileName))
                            {
                                return null;
                            }

                            itemNames[i] = customizeFileName;
                        }
                    }
                    if (string.IsNullOrEmpty(itemDestLocation))
                    {
                        itemDestLocation += itemNames[i];
                    }
                    else
                    {
                        itemDestLocation += "/" + itemNames[i];
                    }
                }

                string resultLocation = itemRootLocation + itemDestLocation;
                // Folder conversions from the no-overwrite table are applied after the name is
                // built, so a custom file name is kept while its parent folder is rewritten.
                resultLocation = ConvertParentFolderPath(resultLocation, i_itemType);

                if (DtItemType.FILE.Equals(i_itemType))
                {
                    destItem = CDtCommonDataUtility.CreateFileItem(resultLocation);
                }
                else if (DtItemType.FOLDER.Equals(i_itemType))
                {
                    destItem = CDtCommonDataUtility.CreateFolderItem(resultLocation);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetDestItem"));
            }
            return destItem;
        }

        /// <summary>
        /// Rewrites a destination location whose parent folder is a key in the no-overwrite table.
        /// A location matches when it starts with ConcatSeparator(key), or, for folders only,
        /// equals the key. Example with key "cab/x" mapped to "cab/x2", and ConcatSeparator giving
        /// "cab/x/": "cab/x/f.txt" becomes "cab/x2/f.txt", while "cab/xy/f.txt" is left alone. The
        /// first matching key found during enumeration wins.
        /// </summary>
        protected string ConvertParentFolderPath(string i_destItemLocation, DtItemType i_itemType)
        {
            string resultLocation = i_destItemLocation;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertParentFolderPath"), "i_destItemLocation[{0}]", i_destItemLocation);

                if (i_destItemLocation == null)
                {
                    i_destItemLocation = CDtBrowserUtility.ValidateArgument<string>(i_destItemLocation, "i_destItemLocation");
                }

                string noMatchLocation = null;
                foreach (string key in NoOverwriteFolderPathConvertTable.Keys)
                {
                    if (i_destItemLocation.StartsWith(CDtBrowserPathUtility.ConcatSeparator(key), StringComparison.OrdinalIgnoreCase))
                    {
                        noMatchLocation = key;
                        break;
                    }
                    else if (i_destItemLocation.Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        if (DtItemType.FOLDER.Equals(i_itemType))
                        {
                            noMatchLocation = key;
                            break;
                        }
                    }
                }

                if (noMatchLocation != null)
                {
                    // The replacement text comes from the table entry of the matched key.
                    resultLocation = i_destItemLocation.Replace(noMatchLocation, NoOverwriteFolderPathConvertTable[noMatchLocation]);
                }
                return resultLocation;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertParentFolderPath"), "resultLocation[{0}]", resultLocation);
            }
        }

        /// <summary>
        /// 貼り付け先のIDtViewItemInfoを作成する。
        /// </summary>
        /// <param name="i_updateItem">更新するCDtItem。「フォルダかファイルかの情報」と「FileLeafName」と「移動/コピー/インポート先のパス」がある。</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報。</param>
        /// <param name="i_copyItemData">移動/コピー/インポート元の情報。</param>
        /// <returns>貼り付け先の情報。</returns>
        protected CDtResultData UpdateViewItemInfoList(CDtItem i_updateItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCopyItemData i_copyItemData)
        {
            // Single-item update: fetches the destination with thumbnails, writes it into the file
            // or subfolder list unless IsInsertItems is true, and adds it to the pasted item list.
            // For folders it also fills monitor and auto-execution state and records follow data.
            var resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViewItemInfoList"));

                // thumbnailを取得します。
                CDtItem destItem = GetUpdateItem(Cabinet, i_copyItemData, i_updateItem, i_thumbnailsRequest);

                // 貼り付け先情報を格納するIDtViewItemInfoを生成します。
                if (DtItemType.FILE.Equals(destItem.FileType))
                {
                    // fileの場合
                    CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(destItem as CDtFileItem, i_thumbnailsRequest, Cabinet, false);

                    // fileListに貼り付け情報を反映します。
                    if (!IsInsertItems())
                    {
                        // With IsInsertItems true the list is left untouched here, but the item is
                        // still recorded for selection.
                        ViewItemInfoList.UpdateFileInfo(fileItemWrapper, resultData);
                    }

                    // 選択解除したいアイテムを追加
                    m_pasteCopiedItemList.Add(destItem);

                }
                else if (DtItemType.FOLDER.Equals(destItem.FileType))
                {
                    // folderの場合
                    CDtFolderItemWrapper folderItemWrapper = CDtFolderItemWrapper.CreateInstance(destItem as CDtFolderItem, i_thumbnailsRequest, Cabinet);

                    CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", folderItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViewItemInfoList"));
                    // Monitor target, auto-execution type and suspended state are read for the new
                    // folder address under the current root, so the view shows the destination's
                    // own settings.
                    folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(RootNode.Address, folderItemWrapper.Address);
                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(RootNode.Address, folderItemWrapper.Address);
                    folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(RootNode.Address, folderItemWrapper.Address);

                    // folderListに貼り付け情報を反映します。
                    if (!IsInsertItems())
                    {
                        ViewItemInfoList.UpdateSubFolderInfo(folderItemWrapper, resultData);
                    }

                    // 選択解除したいアイテムを追加
                    m_pasteCopiedItemList.Add(destItem);

                    if (LogicViewModel != null &&
                        i_copyItemData != null)
                    {
                        // Follow data is recorded only when the source folder is an action folder,
                        // monitor target or auto-execution target. It holds the source path, new
                        // address, cabinet address and which of the three applied.
                        bool isCheckFollowActionFolder = CDtCabinetCommandUtility.IsCheckFollowActionFolder(LogicViewModel, i_copyItemData.FilePath);
                        bool isCheckFollowMonitorTarget = CDtCabinetCommandUtility.IsCheckFollowMonitorTarget(i_copyItemData.FilePath);
                        bool isCheckFollowAutoExecutionTarget = CDtCabinetCommandUtility.IsCheckFollowAutoExecutionTarget(i_copyItemData.FilePath);

                        if (isCheckFollowActionFolder ||
                            isCheckFollowMonitorTarget ||
                            isCheckFollowAutoExecutionTarget)
                        {
                            CDtFollowFolderData followFolderData = new CDtFollowFolderData(i_copyItemData.FilePath,
                                                                                          folderItemWrapper.Address,
                                                                                          this.Cabinet.Address,
                                                                                          isCheckFollowMonitorTarget,
                                                                                          isCheckFollowActionFolder,
                                                                                          isCheckFollowAutoExecutionTarget);

                            m_followFolderDataList.Add(followFolderData);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViewItemInfoList"));
            }

            return resultData;
        }

        /// <summary>
        /// 貼り付け先のCDtItemをサムネイル情報付きで取得する。
        /// </summary>
        protected virtual CDtItem GetUpdateItem(CDtCabinet i_destCabinet, CDtCopyItemData i_copyItemData, CDtItem i_destItem, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            // Category cabinets are queried through CDtCategory with a plain file item rebuilt
            // from the location; other cabinets get the item itself. Either way the extension
            // properties and the thumbnail request are passed.
            CDtItem item = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));

                if (i_destCabinet == null)
                {
                    i_destCabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_destCabinet, "i_destCabinet");
                }
                if (i_destItem == null)
                {
                    i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
                }

                // if destcabinet is category
                if (i_destCabinet.IsThereforeLibrary)
                {
                    CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_destItem.Location);
                    item = (i_destCabinet as CDtCategory).GetItem(i_destCabinet.ExtensionProperties, i_thumbnailsRequest, fileItem);
                    return item;
                }

                // fileItemにサムネイル情報を加えます。
                item = i_destCabinet.GetItem(i_destCabinet.ExtensionProperties, i_thumbnailsRequest, i_destItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));
            }

            return item;
        }

        /// <summary>
        /// Batch version of the single-item update. Every wrapper goes into one list that is handed
        /// to InsertItems once at the end, so the file list is not updated per item. A null
        /// dictionary only logs a warning.
        /// </summary>
        protected virtual void UpdateViewItemInfoList(Dictionary<CDtItem, CDtCopyItemData> i_updateItemDictionary, CDtThumbnailsRequest i_thumbnailsRequest, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_updateItemDictionary == null)
            {
                CDtDefines.Logger.LogWarning("i_updateItemDictionary is null.");
                return;
            }

            IList<IDtViewItemInfo> pasteList = new Collection<IDtViewItemInfo>();

            // Items are processed in the dictionary's enumeration order, which is also the order
            // passed to InsertItems.
            foreach (CDtItem i_updateItems in i_updateItemDictionary.Keys)
            {
                CDtCopyItemData i_copyItemData = i_updateItemDictionary[i_updateItems];

                // thumbnailを取得します。
                CDtItem destItem = GetUpdateItem(Cabinet, i_copyItemData, i_updateItems, i_thumbnailsRequest);

                // 貼り付け先情報を格納するIDtViewItemInfoを生成します。
                if (DtItemType.FILE.Equals(destItem.FileType))
                {
                    // fileの場合
                    CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(destItem as CDtFileItem, i_thumbnailsRequest, Cabinet, false);

                    // fileListに貼り付け情報を反映します。
                    pasteList.Add(fileItemWrapper);

                    // 選択解除したいアイテムを追加
                    m_pasteCopiedItemList.Add(destItem);
                }
                else if (DtItemType.FOLDER.Equals(destItem.FileType))
                {
                    // folderの場合
                    CDtFolderItemWrapper folderItemWrapper = CDtFolderItemWrapper.CreateInstance(destItem as CDtFolderItem, i_thumbnailsRequest, Cabinet);

                    CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", folderItemWrapper.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViewItemInfoList"));
                    folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(RootNode.Address, folderItemWrapper.Address);
                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(RootNode.Address, folderItemWrapper.Address);
                    folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(RootNode.Address, folderItemWrapper.Address);

                    // folderListに貼り付け情報を反映します。
                    pasteList.Add(folderItemWrapper);

                    // 選択解除したいアイテムを追加
                    m_pasteCopiedItemList.Add(destItem);

                    if (LogicViewModel != null &&
                        i_copyItemData != null)
                    {
                        bool isCheckFollowActionFolder = CDtCabinetCommandUtility.IsCheckFollowActionFolder(LogicViewModel, i_copyItemData.FilePath);
                        bool isCheckFollowMonitorTarget = CDtCabinetCommandUtility.IsCheckFollowMonitorTarget(i_copyItemData.FilePath);
                        bool isCheckFollowAutoExecutionTarget = CDtCabinetCommandUtility.IsCheckFollowAutoExecutionTarget(i_copyItemData.FilePath);

                        if (isCheckFollowActionFolder ||
                            isCheckFollowMonitorTarget ||
                            isCheckFollowAutoExecutionTarget)
                        {
                            CDtFollowFolderData followFolderData = new CDtFollowFolderData(i_copyItemData.FilePath,
                                                                                          folderItemWrapper.Address,
                                                                                          this.Cabinet.Address,
                                                                                          isCheckFollowMonitorTarget,
                                                                                          isCheckFollowActionFolder,
                                                                                          isCheckFollowAutoExecutionTarget);

                            m_followFolderDataList.Add(followFolderData);
                        }
                    }
                }
            }

            // InsertItems is skipped when no item was a file or folder.
            if (pasteList.Count > 0)
            {
                InsertItems(pasteList, io_resultData);
            }
        }

        /// <summary>
        /// Records a moved source item and removes it from its old parent's cached items. The
        /// parent tree item is added to the collection once, however many of its children move.
        /// </summary>
        protected void RemoveMoveItemSourceViewItemInfoList(CDtItem i_removeItem, CDtTreeItemViewModel i_sourceRootFolder, ref IList<CDtItem> o_moveSourceItemList, ref Collection<CDtTreeItemViewModel> o_moveItemSourceTreeItemCollection)
        {

            // 入力検証
            if (i_removeItem == null)
            {
                i_removeItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_removeItem, "i_removeItem");
            }
            if (o_moveSourceItemList == null)
            {
                o_moveSourceItemList = CDtBrowserUtility.ValidateArgument<IList<CDtItem>>(o_moveSourceItemList, "o_moveSourceItemList");
            }
            if (o_moveItemSourceTreeItemCollection == null)
            {
                o_moveItemSourceTreeItemCollection = CDtBrowserUtility.ValidateArgument<Collection<CDtTreeItemViewModel>>(o_moveItemSourceTreeItemCollection, "o_moveItemSourceTreeItemCollection");
            }

            if (o_moveSourceItemList == null)
            {
                o_moveSourceItemList = CDtBrowserUtility.ValidateArgument<IList<CDtItem>>(o_moveSourceItemList, "o_moveSourceItemList");
            }
            // The item is listed even if its parent tree item cannot be found below.
            o_moveSourceItemList.Add(i_removeItem);

            // 移動元フォルダのtreeItemを取得します。
            CDtTreeItemViewModel moveSourceParentFolderItem = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(i_sourceRootFolder, i_removeItem);

            // 移動元フォルダがtreeのトップで且つロックがかかっていた場合、取得できません。
            if (moveSourceParentFolderItem == null)
            {
                return;
            }

            if (o_moveItemSourceTreeItemCollection == null)
            {
                o_moveItemSourceTreeItemCollection = CDtBrowserUtility.ValidateArgument<Collection<CDtTreeItemViewModel>>(o_moveItemSourceTreeItemCollection, "o_moveItemSourceDirectoryItemCollection");
            }

            // データの中身が無いかチェックし、無かったら追加
            if (!o_moveItemSourceTreeItemCollection.Contains(moveSourceParentFolderItem))
            {
                o_moveItemSourceTreeItemCollection.Add(moveSourceParentFolderItem);
            }

            // viewItemInfoから移動元情報を消していきます。
            if (DtItemType.FILE.Equals(i_removeItem.FileType))
            {
                // fileの場合
                CDtFileItemWrapper moveFileItemWrapper = CDtFileItemWrapper.CreateInstance(i_removeItem as CDtFileItem);
                moveSourceParentFolderItem.CacheItems.RemoveFileInfo(moveFileItemWrapper);

            }
            else if (DtItemType.FOLDER.Equals(i_removeItem.FileType))
            {
                // folderの場合
                CDtFolderItemWrapper moveFolderItemWrapper = CDtFolderItemWrapper.CreateInstance(i_removeItem as CDtFolderItem, ThumbnailsRequest);

                // When the moved folder is the destination navigation folder itself, its view
                // monitor is cleared before the cache entry is removed.
                if (moveFolderItemWrapper.EqualsLocation(NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    LogicViewModel.ViewMonitorManager.Clear(NavigationTreeItem);
                }
                moveSourceParentFolderItem.CacheItems.RemoveSubFolderInfo(moveFolderItemWrapper);
            }
        }

        /// <summary>
        /// リネーム時の上書き確認ダイアログで「はい」を選択した場合のViewItemInfoListを更新する
        /// </summary>
        /// <param name="i_updateItem">更新するCDtItem 「フォルダかファイルかの情報」と「FileLeafName」と「移動/コピー/インポート先のパス」がある</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_copyItemData">移動/コピー/インポート元の情報</param>
        /// <returns>貼り付け先の情報</returns>
        protected CDtResultData UpdateRenameOverrideViewItemInfoList(CDtItem i_updateItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCopyItemData i_copyItemData)
        {
            // Locations are compared with string.Equals, which is ordinal and case-sensitive. Only
            // the first matching CDtFileItemWrapper supplies the emphasis; without a match the new
            // entry gets emphasis false.
            var resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateRenameOverrideViewItemInfoList"));

                // thumbnailを取得します。
                CDtItem destItem = GetUpdateItem(Cabinet, i_copyItemData, i_updateItem, i_thumbnailsRequest);

                // 上書き確認ダイアログのYESで処理を実行すると、ヒットが削除されるため、
                // ダイアログ表示前のヒットの状態を確認して、フラグを保持しておく。
                bool isHit = false;

                var cabinetFileInfos = ViewItemInfoList.FileInfos;

                foreach (IDtViewItemInfo cabinetFileInfo in cabinetFileInfos)
                {
                    if (cabinetFileInfo.Location.Equals(destItem.Location))
                    {
                        CDtFileItemWrapper cabinetFileItem = cabinetFileInfo as CDtFileItemWrapper;
                        if (cabinetFileItem != null)
                        {
                            isHit = cabinetFileItem.GetEmphasis();
                            break;
                        }
                    }
                }

                // 貼り付け先情報を格納するIDtViewItemInfoを生成します。
                CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(destItem as CDtFileItem, i_thumbnailsRequest, Cabinet, false);

                // 上書き確認ダイアログのYESで処理を実行しても、ヒットが削除されていた場合は表示ヒットを有効にする
                fileItemWrapper.SetEmphasis(isHit);

                // fileListに貼り付け情報を反映します。
                ViewItemInfoList.UpdateFileInfo(fileItemWrapper, resultData);

                // 選択解除したいアイテムを追加
                m_pasteCopiedItemList.Add(destItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateRenameOverrideViewItemInfoList"));
            }

            return resultData;
        }

        /// <summary>
        /// ファイルリネームした際、viewItemInfoを更新する
        /// </summary>
        /// <param name="i_sourceItem">更新元のCDtItem</param>
        /// <param name="i_destItem">更新後のCDtItem</param>
        /// <returns>処理結果</returns>
        protected CDtResultData UpdateRenameViewItemInfoList(CDtItem i_sourceItem, CDtItem i_destItem)
        {
            // success or failedのみ返す。
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            // Returns Success whenever both items are given, even if no view entry matched; only
            // null input gives Failure.
            try
            {
                if (i_sourceItem != null && i_destItem != null)
                {
                    // 内部参照の場合
                    if (DtDragSourceType.Browser.Equals(ClipboardData.DragSourceType))
                    {
                        // Copyしたファイルをviewの情報にも反映させます。
                        foreach (IDtViewItemInfo fileItem in LogicViewModel.Agents[DtBrowserType.MainBrowser].Browser.Status.FileListItems)
                        {
                            // For browser drags, the main browser's file list entry for the source
                            // is updated to the renamed item first.
                            if (fileItem.Location.Equals(i_sourceItem.Location))
                            {
                                CDtFileItemWrapper destItemWrapper = CDtFileItemWrapper.CreateInstance((Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, i_destItem) as CDtFileItem), ThumbnailsRequest, Cabinet, false);
                                fileItem.UpdateData(destItemWrapper);
                                break;
                            }
                        }
                    }

                    var agent = LogicViewModel.Agent;

                    // filelistを調べて対象ファイルがあれば、そのファイル情報をdestItemに上書き更新する
                    IDtViewItemInfo selectedFileListFileInfo = null;

                    // The source is found in ViewItemInfoList, then the same entry in the current
                    // agent's file list is updated with the renamed item, keeping its emphasis.
                    foreach (IDtViewItemInfo fileItem in ViewItemInfoList.FileInfos)
                    {
                        if (fileItem.Location.Equals(i_sourceItem.Location))
                        {
                            selectedFileListFileInfo = fileItem;
                            break;
                        }
                    }

                    CDtItem destItem = null;

                    if (selectedFileListFileInfo != null)
                    {
                        CDtFileItemWrapper selectedFileWrapper = selectedFileListFileInfo as CDtFileItemWrapper;
                        if (selectedFileWrapper != null)
                        {
                            foreach (IDtViewItemInfo fileItem in agent.Browser.Status.FileListItems)
                            {
                                if (fileItem.EqualsItem(selectedFileListFileInfo))
                                {
                                    destItem = Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, i_destItem);
                                    CDtFileItemWrapper destItemWrapper = CDtFileItemWrapper.CreateInstance(destItem as CDtFileItem, ThumbnailsRequest, Cabinet, false);
                                    destItemWrapper.SetEmphasis(selectedFileWrapper.GetEmphasis());

                                    fileItem.UpdateData(destItemWrapper);
                                    break;
                                }
                            }

                        }
                    }

                    // The renamed item is recorded for selection only when that second match was
                    // found.
                    if (destItem != null)
                    {
                        m_pasteCopiedItemList.Add(destItem);
                    }

                    resultData.Result = DtResultType.Success;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateRenameViewItemInfoList"));
            }

            return resultData;
        }

        //チェックアウト成功時に表示を更新する。
        protected CDtResultData UpdateCheckoutViewItemInfoList(CDtItem i_sourceItem, CDtItem i_destItem)
        {
            // success or failedのみ返す。
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);
            // Holds the destination item fetched again from the cabinet after checkout; a null
            // fetch leaves the result at Failure.
            CDtItem oldItem = null;

            try
            {
                if (i_sourceItem != null && i_destItem != null)
                {
                    oldItem = Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, i_destItem);
                    if (oldItem != null)
                    {
                        CDtFileItemWrapper newItemWrapper = CDtFileItemWrapper.CreateInstance(oldItem as CDtFileItem, ThumbnailsRequest, Cabinet, false);

                        var agent = LogicViewModel.Agent;

                        // 内部参照の場合
                        if (DtDragSourceType.Browser.Equals(ClipboardData.DragSourceType))
                        {
                            // Copyしたファイルをviewの情報にも反映させます。
                            foreach (IDtViewItemInfo fileItem in LogicViewModel.Agents[DtBrowserType.MainBrowser].Browser.Status.FileListItems)
                            {
                                // For browser drags the main browser entry for the source is
                                // updated first, without carrying its emphasis.
                                if (fileItem.Location.Equals(i_sourceItem.Location))
                                {
                                    fileItem.UpdateData(newItemWrapper);
                                    break;
                                }
                            }
                        }

                        // fileListも更新
                        foreach (IDtViewItemInfo fileItem in ViewItemInfoList.FileInfos)
                        {
                            // Next, the source entry in ViewItemInfoList is found, and the
                            // matching entry in the agent's file list gets the new data with the
                            // old emphasis. A match that is not a wrapper ends the search without
                            // an update.
                            if (fileItem.Location.Equals(i_sourceItem.Location))
                            {
                                CDtFileItemWrapper fileItemWrapper = fileItem as CDtFileItemWrapper;
                                if (fileItemWrapper == null)
                                {
                                    break;
                                }
                                foreach (IDtViewItemInfo itemViewItemInfo in agent.Browser.Status.FileListItems)
                                {
                                    if (itemViewItemInfo.EqualsItem(fileItem))
                                    {
                                        bool isEmphasis = fileItemWrapper.GetEmphasis();
                                        newItemWrapper.SetEmphasis(isEmphasis);
                                        itemViewItemInfo.UpdateData(newItemWrapper);
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        resultData.Result = DtResultType.Success;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateCheckoutViewItemInfoList"));
            }

            return resultData;
        }

        //ファイルタイプが同じか確認
        protected bool IsSameFileType(CDtItem i_checkItem, CDtDialogBase i_dialog)
        {
            // A null item is handed to ValidateArgument. Cabinets with neither direct file
            // reference nor check-in management then report the same type without any query.
            if (i_checkItem == null)
            {
                i_checkItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_checkItem, "i_checkItem");
            }

            bool isSameType = true;

            if (!Cabinet.FileDirectReference && !Cabinet.CheckinManagement)
            {
                return isSameType;
            }

            // Looks up what exists at the same location in the destination cabinet. A type
            // mismatch shows MG_FLV_0051 on the UI thread, owned by i_dialog, and returns false.
            CDtItem item = CDtCommonDataUtility.CreateItem(i_checkItem.Location);
            CDtItem destItem = Cabinet.GetItem(null, null, item);

            if (!destItem.FileType.Equals(i_checkItem.FileType))
            {
                LogicViewModel.Agent.Invoke(new DuplicatedWarningMessageDelegate(duplicatedWarningMessage), new object[] { destItem, i_dialog });
                isSameType = false;
            }

            return isSameType;
        }

        /// <summary>
        /// Decides whether an existing destination file may be overwritten. Proceed means
        /// overwrite. Break means the user said No or cancellation is pending. Skip means the
        /// dialog was cancelled. No dialog appears once "all yes" was chosen or the enclosing
        /// folder was confirmed.
        /// </summary>
        protected DtResultLoopType FileOverwriteConfirm(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isOverwriteConfirmDialogDisplay, bool i_isFolderOverwriteConfirm, CDtCabinet i_pasteSourceCabinet)
        {
            // Same as the full overload, with no local converted file.
            return FileOverwriteConfirm(i_sourceItem, i_destItem, i_isOverwriteConfirmDialogDisplay, i_isFolderOverwriteConfirm, i_pasteSourceCabinet, null);
        }

        /// <summary>
        /// Overload that also takes the local file for an IWE-converted source; the detailed dialog
        /// uses it for the source icon, size and time.
        /// </summary>
        protected DtResultLoopType FileOverwriteConfirm(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isOverwriteConfirmDialogDisplay, bool i_isFolderOverwriteConfirm, CDtCabinet i_pasteSourceCabinet, FileInfo i_convertFileInfo)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("FileOverwriteConfirm"));

                // Interrupt process.
                if (Worker.CancellationPending)
                {
                    return DtResultLoopType.Break;
                }

                // アプリ再起動等で初回フォルダを選択した初回貼り付け時に上書き設定ダイアログの上書き保存設定をメモリにセットする
                if (!CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
                {
                    // With overwrite save mode off, both "all yes" flags and both check box states
                    // are forced true. Neither this method nor FolderOverwriteConfirm then shows a
                    // dialog for the rest of the run.
                    m_fileOverwriteDialogAllYesFlag = true;
                    m_folderOverwriteConfirmDialogAllYesFlag = true;
                    IsCheckedFileOverwriteDialog = true;
                    IsCheckedFolderOverwriteConfirmDialog = true;
                }

                // ファイル上書き確認ダイアログ全てはい以外の場合またはフォルダ上書き既読確認ダイアログで既読は空以外の場合
                if (!(m_fileOverwriteDialogAllYesFlag || i_isFolderOverwriteConfirm))
                {
                    // The dialog is owned by the progress dialog when there is one.
                    Window owner = (null != m_progressDialog) ? m_progressDialog : OwnerWindowInfo.OwnerWindow;

                    List<object> result;
                    // Check-in management cabinets that request the display use the short copy
                    // dialog, which shows only the destination name; all others get the detailed
                    // dialog.
                    if (Cabinet.CheckinManagement && i_isOverwriteConfirmDialogDisplay)
                    {
                        CopyOverwriteConfirmDialogDelegate copyOverwriteConfirmDialogDelegate = new CopyOverwriteConfirmDialogDelegate(this.copyOverwriteConfirmDialog);
                        result = LogicViewModel.Agent.Invoke(copyOverwriteConfirmDialogDelegate, new object[] { i_destItem, m_isFilesFlag, owner, IsCheckedFileOverwriteDialog }) as List<object>;
                    }
                    else
                    {
                        // The source item is fetched again from its own cabinet when one is given,
                        // and the destination from this cabinet, so the dialog gets full item
                        // data.
                        CDtItem i_sourceCabinetItem = i_sourceItem;
                        if (i_pasteSourceCabinet != null)
                        {
                            // ファイル上書き確認ダイアログのアイコンを貼り付け元のアイコンで表示させるため、貼り付け元キャビネットから取得する。
                            i_sourceCabinetItem = i_pasteSourceCabinet.GetItem(null, null, i_sourceItem);
                        }
                        CDtItem i_destCabinet = Cabinet.GetItem(null, null, i_destItem);

                        OverwriteConfirmDialogDelegate overwriteConfirmDialogDelegate = new OverwriteConfirmDialogDelegate(this.overwriteConfirmDialog);

                        result = LogicViewModel.Agent.Invoke(
                            overwriteConfirmDialogDelegate,
                            new object[] {
                                i_sourceCabinetItem,
                                i_destCabinet,
                                m_isFilesFlag,
                                owner,
                                i_pasteSourceCabinet,
                                Cabinet,
                                IsCheckedFileOverwriteDialog,
                                i_convertFileInfo}) as List<object>;
                    }
                    // result[0] is the dialog answer and result[1] the check box state. Yes and
                    // AllYes both proceed, but only AllYes stops later dialogs. The check state is
                    // kept only after a yes answer.
                    if (result[0].Equals(DtBrowserDialogResult.Yes) || result[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        if (result[0].Equals(DtBrowserDialogResult.AllYes))
                        {
                            m_fileOverwriteDialogAllYesFlag = true;
                        }
                        bool? isCheckedNoOverwriteCheckBox = result[1] as bool?;
                        if (isCheckedNoOverwriteCheckBox.HasValue)
                        {
                            IsCheckedFileOverwriteDialog = isCheckedNoOverwriteCheckBox.Value;
                        }
                    }
                    else if (result[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        // Return with cancel.
                        return DtResultLoopType.Skip;
                    }
                    else
                    {
                        // Return with no.
                        return DtResultLoopType.Break;
                    }
                }

                // Also reached with no dialog when "all yes" was set or the enclosing folder was
                // confirmed.
                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("FileOverwriteConfirm"));
            }
        }

        /// <summary>
        /// Asks whether an existing destination folder may be overwritten. Proceed means go on,
        /// Skip means the dialog was cancelled, and Break means No or a pending cancel. On Proceed,
        /// io_isFolderOverwriteConfirm is always true, which lets files inside skip their own
        /// dialog.
        /// </summary>
        protected DtResultLoopType FolderOverwriteConfirm(CDtItem i_destItem, ref bool io_isFolderOverwriteConfirm)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("FolderOverwriteConfirm"));

                // Interrupt process.
                if (Worker.CancellationPending)
                {
                    return DtResultLoopType.Break;
                }

                // アプリ再起動等で初回フォルダを選択した初回貼り付け時に上書き設定ダイアログの上書き保存設定をメモリにセットする
                if (!CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
                {
                    // With save mode off, this folder is confirmed and every "all yes" and check
                    // state is set, so no file or folder dialog follows.
                    io_isFolderOverwriteConfirm = true;
                    m_fileOverwriteDialogAllYesFlag = true;
                    m_folderOverwriteConfirmDialogAllYesFlag = true;
                    IsCheckedFileOverwriteDialog = true;
                    IsCheckedFolderOverwriteConfirmDialog = true;
                }

                // フォルダ上書き確認ダイアログ全てはい以外の場合またはフォルダ上書き既読確認ダイアログで既読は空以外の場合
                if (!(m_folderOverwriteConfirmDialogAllYesFlag || io_isFolderOverwriteConfirm))
                {
                    Window owner = (null != m_progressDialog) ? m_progressDialog : OwnerWindowInfo.OwnerWindow;

                    FolderOverwriteConfirmDialogDelegate folderOverwriteConfirmDialogDelegate = new FolderOverwriteConfirmDialogDelegate(this.folderOverwriteConfirmDialog);
                    // The folder dialog variant depends on whether the cabinet uses check-in
                    // management.
                    List<object> result = LogicViewModel.Agent.Invoke(folderOverwriteConfirmDialogDelegate, new object[] { i_destItem, m_isFoldersFlag, owner, Cabinet.CheckinManagement, IsCheckedFolderOverwriteConfirmDialog }) as List<object>;

                    if (result[0].Equals(DtBrowserDialogResult.Yes) || result[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        // Return with yes.
                        if (result[0].Equals(DtBrowserDialogResult.AllYes))
                        {
                            m_folderOverwriteConfirmDialogAllYesFlag = true;
                        }
                        io_isFolderOverwriteConfirm = true;
                        bool? isCheckedNoOverwriteCheckBox = result[1] as bool?;
                        if (isCheckedNoOverwriteCheckBox.HasValue)
                        {
                            IsCheckedFolderOverwriteConfirmDialog = isCheckedNoOverwriteCheckBox.Value;
                        }
                    }
                    else if (result[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        // Return with cancel.
                        return DtResultLoopType.Skip;
                    }
                    else
                    {
                        // Return with no.
                        return DtResultLoopType.Break;
                    }
                }
                else
                {
                    if (m_folderOverwriteConfirmDialogAllYesFlag)
                    {
                        io_isFolderOverwriteConfirm = true;
                    }
                }

                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("FolderOverwriteConfirm"));
            }
        }

        /// <summary>
        /// Syncs the custom sort only when the target is the selected navigation node.
        /// </summary>
        protected void AutoSortDisable(CDtTreeItemViewModel i_targetTreeItem)
        {
            // ツリーの遅延ロード中にナビゲーションツリーがnullになっている事があるため、判定を追加。
            if (i_targetTreeItem != null && LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null && i_targetTreeItem.Equals(LogicViewModel.Agent.Browser.Status.SelectedNavigationNode))
            {
                CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, i_targetTreeItem);
            }
        }

        /// <summary>
        /// Adjusts the file list selection for a paste. On a browser drag into the folder currently
        /// shown (not a rename), everything is unselected. On a browser drag elsewhere, only
        /// selected items whose address equals a clipboard path, ignoring case, are unselected. Any
        /// other source, or a missing paste folder or clipboard data, unselects everything.
        /// </summary>
        protected void FileListViewSelectChange(CDtClipboardData i_clipboardData)
        {
            if (m_pasteFolderItem != null && i_clipboardData != null)
            {
                if (DtDragSourceType.Browser.Equals(i_clipboardData.DragSourceType))
                {
                    if (LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null
                        && m_pasteFolderItem.EqualsLocation(LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase) && !m_isRename)
                    {
                        // Unselects all.
                        CDtLogicViewModelUtility.UnselectAllFileList(LogicViewModel.Agent.Browser);
                        return;
                    }

                    Collection<IDtViewItemInfo> selectedItems = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;

                    Collection<IDtViewItemInfo> removeItems = new Collection<IDtViewItemInfo>();
                    // Each clipboard path removes at most one selected item. For example,
                    // clipboard "cab/a.txt" against selection "CAB/a.txt" and "cab/b.txt" removes
                    // only the first.
                    foreach (CDtCopyItemData clipboard in i_clipboardData.CopyItemDataList)
                    {
                        foreach (IDtViewItemInfo selectedItem in selectedItems)
                        {
                            if (clipboard.FilePath.Equals(selectedItem.Address, StringComparison.OrdinalIgnoreCase))
                            {
                                removeItems.Add(selectedItem);
                                break;
                            }
                        }
                    }

                    if (removeItems != null && 0 != removeItems.Count)
                    {
                        LogicViewModel.Agent.FileListHelper.RemoveSelectedFileListItems(removeItems);
                    }
                }
                else
                {
                    // Unselects all.
                    CDtLogicViewModelUtility.UnselectAllFileList(LogicViewModel.Agent.Browser);
                }
            }
            else
            {
                // Unselects all.
                CDtLogicViewModelUtility.UnselectAllFileList(LogicViewModel.Agent.Browser);
            }
        }

        /// <summary>
        /// Cancels the preview for the address with the FOLLOW cancel type.
        /// </summary>
        protected void CancelPreview(string i_address)
        {
            CDtPreviewCommon.CancelPreview(LogicViewModel, LogicViewModel.Agent, DtPreviewCancelType.FOLLOW, i_address);
        }

        /// <summary>
        /// Requests cancellation, which the worker sees as CancellationPending at the next item or
        /// overwrite check. The cancel button is disabled so the request is not repeated.
        /// </summary>
        protected void ProgressDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            Worker.CancelAsync();
            if (typeof(CDtCopyDialog).Equals(m_progressDialog.GetType()))
            {
                ((CDtCopyDialog)m_progressDialog).CancelButton.IsEnabled = false;
            }
            else if (typeof(CDtMoveDialog).Equals(m_progressDialog.GetType()))
            {
                ((CDtMoveDialog)m_progressDialog).CancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Adds this list's files and folders to the caller's running counts, which are not reset,
        /// and stops as soon as both exceed 1. Example: from 0 and 0, items File, Folder, File,
        /// Folder return after the fourth with counts 2 and 2. Other item types are not counted.
        /// </summary>
        protected static void CheckMultipleFileFolders(IList<CDtCopyItemData> i_innerCopyItems, ref int io_fileCount, ref int io_folderCount)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFileCopyPasteCommandBase." + CIwLogger.GetMethodName("CheckMultipleFileFolders"));
                // Validates and sets values.
                if (i_innerCopyItems == null)
                {
                    i_innerCopyItems = CDtBrowserUtility.ValidateArgument<IList<CDtCopyItemData>>(i_innerCopyItems, "i_innerCopyItems");
                }

                foreach (CDtCopyItemData item in i_innerCopyItems)
                {
                    if (DtFileType.File.Equals(item.FileType))
                    {
                        io_fileCount++;
                    }
                    else if (DtFileType.Folder.Equals(item.FileType))
                    {
                        io_folderCount++;
                    }
                    if (1 < io_fileCount && 1 < io_folderCount)
                    {
                        return;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFileCopyPasteCommandBase." + CIwLogger.GetMethodName("CheckMultipleFileFolders"));
            }
        }

        /// <summary>
        /// Copies or moves an item under a numbered name so nothing existing is overwritten. An
        /// empty glossary means move, starting at number 2; otherwise copy, starting at number 1.
        /// Each duplicate raises the number by one and builds the next candidate, and the
        /// destination that finally succeeds is returned.
        /// </summary>
        protected CDtItem innerCopyMoveNoOverwrite(CDtItem i_sourceItem, string i_glossary, IList<CDtItemProperty> i_properties)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopyMoveNoOverwrite"));

                if (i_sourceItem == null)
                {
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                uint number = 1;
                if (string.IsNullOrEmpty(i_glossary))
                {
                    number = 2;
                }

                bool succeeded = false;
                CDtItem destItem = CDtCopyMoveCommon.GetCopyNameDestItem(PasteFolderItem, i_sourceItem, number, i_glossary, getCustomizeFileName(i_sourceItem.Location));
                do
                {
                    try
                    {
                        try
                        {
                            CDtItem item = CDtCommonDataUtility.CreateItem(destItem.Location);
                            CDtItem confirmDestItem = Cabinet.GetItem(null, null, item);

                            // In direct-reference or check-in cabinets any existing item at the
                            // name counts as a duplicate; elsewhere only an item of the same type
                            // does. Item-not-found means the name is free.
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || confirmDestItem.FileType.Equals(destItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", destItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                            // Not process.
                        }
                        // InnerMove or InnerCopy can also throw CDtDuplicatedException, which
                        // retries with the next number just like the check above.
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            Cabinet.InnerMove(i_sourceItem, destItem, false, LogicViewModel, i_properties);
                        }
                        else
                        {
                            Cabinet.InnerCopy(i_sourceItem, destItem, false, LogicViewModel, i_properties);
                        }
                        succeeded = true;

                    }
                    catch (CDtDuplicatedException)
                    {
                        number++;
                        destItem = CDtCopyMoveCommon.GetCopyNameDestItem(PasteFolderItem, i_sourceItem, number, i_glossary, getCustomizeFileName(i_sourceItem.Location));
                        continue;
                    }

                } while (!succeeded);

                return destItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("innerCopyMoveNoOverwrite"));
            }
        }

        /// <summary>
        /// Picks the progress dialog: CDtCopyDialog for Copy mode or rename, CDtMoveDialog for
        /// Move, null for anything else. Because &amp;&amp; binds tighter than ||, rename selects
        /// the copy dialog even without clipboard data.
        /// </summary>
        protected CDtDialogBase GetCopyOrMoveDialog()
        {
            CDtDialogBase result = null;

            if (m_clipboardData != null && DragDropEffects.Copy.Equals(m_clipboardData.ClipboardMode)
                || m_isRename)
            {
                string message = m_isRename ? CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0042") : CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0001");
                string title = m_isRename ? CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0043") : CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0002");
                // Dialog data: slot 2 is the cancel handler, slot 3 the worker and slot 4 the
                // message. The rename texts replace the copy texts in rename mode.
                CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, title, null, new object[] { null, null, new RoutedEventHandler(ProgressDialogCancelButtonClickEventHandler), Worker, message });
                result = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
            }
            else if (m_clipboardData != null && DragDropEffects.Move.Equals(m_clipboardData.ClipboardMode))
            {
                // The move dialog gets no title and no message slot.
                CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, null, null, new object[] { null, null, new RoutedEventHandler(ProgressDialogCancelButtonClickEventHandler), Worker });
                result = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtMoveDialog), dialogData) as CDtMoveDialog;
            }

            return result;
        }

        /// <summary>
        /// Asks for a file name on the UI thread and returns Success only on OK, Cancel otherwise.
        /// The entered name itself is stored in UserInputFileName by showInputFileNameDialog.
        /// </summary>
        protected CDtResultData showUserInputFileNameDialog(string i_baseFileName)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Cancel);
            showInputFileNameDialogDelegate showInputFileNameDialogDelegate = new showInputFileNameDialogDelegate(showInputFileNameDialog);
            object dialogResult = LogicViewModel.Agent.Invoke(showInputFileNameDialogDelegate, new object[] { i_baseFileName }) as object;

            if (DtBrowserDialogResult.OK.Equals(dialogResult))
            {
                // 戻り値判定
                resultData.Result = DtResultType.Success;
            }

            return resultData;
        }

        /// <summary>
        /// Builds the destination file name from FileNameFormat and i_baseFileName. It returns null
        /// when no name change is set or the user cancels the input dialog. The base name's
        /// extension is appended outside the format, and the result is trimmed. With base
        /// "cab/report.pdf" and input "v2": "{0}_{1}" with base name gives "report_v2.pdf"; "{0}"
        /// with input only gives "v2.pdf"; "{0}-copy" with base name only gives "report-copy.pdf";
        /// plain "scan" gives "scan.pdf".
        /// </summary>
        protected string getCustomizeFileName(string i_baseFileName)
        {
            string result = null;

            // ファイル名変更情報が指定されている場合はFileNameFormatで結合する
            if (IsFileNameChange)
            {
                if (IsUseUserInput)
                {
                    // The dialog appears only while no name has been entered for the current item.
                    if (UserInputFileName == null)
                    {
                        // ユーザーファイル名入力ダイアログ表示
                        CDtResultData userInputFileNameResult = showUserInputFileNameDialog(i_baseFileName);
                        if (!DtResultType.Success.Equals(userInputFileNameResult.Result))
                        {
                            return null;
                        }
                    }

                    if (IsUseBaseFileName)
                    {
                        // AをファイルネームA、BをユーザーInput、拡張子は括弧外で.b3」 "{0}_{1}{2}" → AAA_BBB.B3
                        result = String.Format(Thread.CurrentThread.CurrentCulture, FileNameFormat, Path.GetFileNameWithoutExtension(i_baseFileName), UserInputFileName);
                        result += Path.GetExtension(i_baseFileName);
                    }
                    else
                    {
                        // AはユーザーInput、拡張子は括弧外で.b3」: "{0}"→AAA.B3
                        result = String.Format(Thread.CurrentThread.CurrentCulture, FileNameFormat, UserInputFileName);
                        result += Path.GetExtension(i_baseFileName);
                    }
                }
                else if (IsUseBaseFileName)
                {
                    // ファイル名＋拡張子　以外の場合はファイル名として AのみをFileNameFormatで**.**.b3として作る　AAAA.B3
                    result = String.Format(Thread.CurrentThread.CurrentCulture, FileNameFormat, Path.GetFileNameWithoutExtension(i_baseFileName));
                    result += Path.GetExtension(i_baseFileName);

                }
                else
                {
                    // それ以外の場合はファイル名として AのみをFileNameFormatで**.**.b3として作る　XXX.B3.JPG
                    result = FileNameFormat + Path.GetExtension(i_baseFileName);
                }

                // 移動先ファイルオプションで前後に半角スペースを入力すると保存できない不具合対応
                result = CDtBrowserConvertUtility.TrimWhiteSpace(result);
            }

            return result;
        }

        protected delegate void AutoSortDisableDelegate(CDtTreeItemViewModel i_targetTreeItem);
        protected delegate void FileListViewSelectChangeDelegate(CDtClipboardData i_clipboardData);
        private delegate DtBrowserDialogResult showInputFileNameDialogDelegate(string i_baseFileName);

        /// <summary>
        /// Default false. When true, the single-item update leaves the lists to the command. The
        /// completed handler then selects pasted items even when the paste folder was not the
        /// selected node.
        /// </summary>
        protected virtual bool IsInsertItems()
        {
            return false;
        }

        /// <summary>
        /// Runs FileListHelper.InsertItems on the UI thread with the current selection, the new
        /// items and ViewItemInfoList.
        /// </summary>
        protected virtual void InsertItems(IList<IDtViewItemInfo> i_insertItems, CDtResultData io_resultData)
        {
            LogicViewModel.Agent.Invoke(new Action(() =>
            {
                LogicViewModel.Agent.FileListHelper.InsertItems(LogicViewModel.Agent.Browser.Status.SelectedFileListItems, i_insertItems, ViewItemInfoList, io_resultData);
            }));
        }

        /// <summary>
        /// Builds and shows the detailed file overwrite dialog, and returns its answer and check
        /// box state. The 13-slot array holds the destination name, plural options, and the icon,
        /// size and modification time of the destination (5-7) and source (8-10). It also holds the
        /// check state (11) and a closing false. Slots 2 and 4 stay null, and slots 1 and 3 stay
        /// null for plural pastes.
        /// </summary>
        [SecurityCritical]
        private IList<object> overwriteConfirmDialog(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isFiles, Window i_owner, CDtCabinet i_sourceCabinet, CDtCabinet i_destCabinet, bool i_isCheckedNoOverwriteCheckBox, FileInfo i_fileInfo)
        {
            object[] copyDialogData = new object[13];
            copyDialogData[0] = Path.GetFileName(i_destItem.Location);
            if (!i_isFiles)
            {
                copyDialogData[1] = false;
                copyDialogData[3] = false;
            }

            System.Windows.Media.ImageSource folderIcon = null;
            // 貼り付け先のアイコンを取得します。
            if (i_destCabinet != null && i_destCabinet.FileDirectReference)
            {
                // ファイル直接参照の時
                string realPath = i_destCabinet.GetDirectReferencePath(i_destItem);
                // A folder shortcut icon is preferred, and without one the large icon for the real
                // path is used. Direct-reference cabinets resolve the real path first.
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(realPath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                if (folderIcon != null)
                {
                    copyDialogData[5] = folderIcon;
                }
                else
                {
                    copyDialogData[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(realPath);
                }
            }
            else
            {
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_destItem.Location, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                if (folderIcon != null)
                {
                    copyDialogData[5] = folderIcon;
                }
                else
                {
                    copyDialogData[5] = CDtIconManager.Instance.GetLargeIconFromFileType(i_destItem.Location);
                }
            }

            copyDialogData[6] = i_destItem.FileSize;
            copyDialogData[7] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_destItem.Modified);

            // The IWE branch is taken only for an IWE source name with a local file given; it
            // shows that local file's icon, length and last write time.
            if (!CDtBrowserCheckUtility.IsIwe(i_sourceItem.FileLeafName) || i_fileInfo == null)
            {
                // IWE変換データ以外
                // コピー元のアイコンを取得します。
                if (i_sourceCabinet != null && i_sourceCabinet.FileDirectReference)
                {
                    // ファイル直接参照の時
                    string realPath = i_sourceCabinet.GetDirectReferencePath(i_sourceItem);
                    folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(realPath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                    if (folderIcon != null)
                    {
                        copyDialogData[8] = folderIcon;
                    }
                    else
                    {
                        copyDialogData[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(realPath);
                    }
                }
                else
                {
                    // ファイル直接参照ではない場合
                    folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_sourceItem.Location, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                    if (folderIcon != null)
                    {
                        copyDialogData[8] = folderIcon;
                    }
                    else
                    {
                        copyDialogData[8] = CDtIconManager.Instance.GetLargeIconFromFileType(i_sourceItem.Location);
                    }
                }

                copyDialogData[9] = i_sourceItem.FileSize;
                copyDialogData[10] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_sourceItem.Modified);
            }
            else
            {
                // IWE変換データ
                Uri uri = null;
                try
                {
                    uri = new Uri(i_fileInfo.FullName);
                }
                catch (UriFormatException)
                {
                    // SelectedItemのLocationを参照しているので、送られてきたImport先のPathを参照しているはず
                    // Pathが正しくないのはあり得ないので何もしない
                }
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(uri.AbsoluteUri, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                if (folderIcon != null)
                {
                    copyDialogData[8] = folderIcon;
                }
                else
                {
                    copyDialogData[8] = CDtIconManager.Instance.GetLargeIconFromFileType(uri.AbsoluteUri);
                }

                copyDialogData[9] = i_fileInfo.Length;
                copyDialogData[10] = i_fileInfo.LastWriteTime;
            }
            copyDialogData[11] = i_isCheckedNoOverwriteCheckBox;

            copyDialogData[12] = false;
            CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, copyDialogData);
            CDtCabinetFileOverwriteConfirmDialog fileOverwriteConfirmDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), dialogData) as CDtCabinetFileOverwriteConfirmDialog;
            // ShowDialog blocks until answered, and the check box state is read afterwards and
            // returned with the answer.
            DtBrowserDialogResult result = fileOverwriteConfirmDialog.ShowDialog();

            // チェックボックスのチェックフラグを取得
            if (fileOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = fileOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            return new List<object>() { result, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// Short overwrite dialog: only a name, the two plural options and the check state are
        /// passed. The name comes from the item passed in, which FileOverwriteConfirm sets to the
        /// destination item.
        /// </summary>
        private IList<object> copyOverwriteConfirmDialog(CDtItem i_sourceItem, bool i_isFiles, Window i_owner, bool i_isCheckedNoOverwriteCheckBox)
        {
            object[] copyDialogData = new object[4];
            copyDialogData[0] = Path.GetFileName(i_sourceItem.Location);
            copyDialogData[1] = null;
            copyDialogData[2] = null;
            if (!i_isFiles)
            {
                copyDialogData[1] = false;
                copyDialogData[2] = false;
            }
            copyDialogData[3] = i_isCheckedNoOverwriteCheckBox;
            CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, copyDialogData);
            CDtCabinetFileCopyOverwriteConfirmDialog fileOverwriteConfirmDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCopyOverwriteConfirmDialog), dialogData) as CDtCabinetFileCopyOverwriteConfirmDialog;
            DtBrowserDialogResult result = fileOverwriteConfirmDialog.ShowDialog();

            // チェックボックスのチェックフラグを取得
            if (fileOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = fileOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            return new List<object>() { result, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// Shows the folder overwrite dialog: the checkout variant for check-in management
        /// cabinets, the plain one otherwise. Both get the same four data slots and both return the
        /// answer and the check box state.
        /// </summary>
        private IList<object> folderOverwriteConfirmDialog(CDtItem i_folderItem, bool i_isFolders, Window i_owner, bool i_isRequireCheckoutCabinetFolderOverwriteConfirmDialog, bool i_isCheckedNoOverwriteCheckBox)
        {
            List<object> returnResult = new List<object>();
            DtBrowserDialogResult result = DtBrowserDialogResult.None;
            if (i_isRequireCheckoutCabinetFolderOverwriteConfirmDialog)
            {
                // Checkoutフォルダへの貼付け（上書き）の場合、上書き確認ダイアログを詳細にします。
                object[] copyDialogData = new object[4];
                copyDialogData[0] = Path.GetFileName(i_folderItem.Location);
                copyDialogData[1] = null;
                copyDialogData[2] = null;
                if (!i_isFolders)
                {
                    copyDialogData[1] = false;
                    copyDialogData[2] = false;
                }
                copyDialogData[3] = i_isCheckedNoOverwriteCheckBox;
                CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, copyDialogData);
                CDtRequireCheckoutCabinetFolderOverwriteConfirmDialog folderOverwriteConfirmDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtRequireCheckoutCabinetFolderOverwriteConfirmDialog), dialogData) as CDtRequireCheckoutCabinetFolderOverwriteConfirmDialog;
                result = folderOverwriteConfirmDialog.ShowDialog();

                // チェックボックスのチェックフラグを取得
                if (folderOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.HasValue)
                {
                    i_isCheckedNoOverwriteCheckBox = folderOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.Value;
                }

                returnResult.Add(result);
                returnResult.Add(i_isCheckedNoOverwriteCheckBox);
            }
            else
            {
                // Checkout以外のフォルダへの貼付け（上書き）の場合、上書き確認ダイアログは詳細表示させません。
                object[] copyDialogData = new object[4];
                copyDialogData[0] = Path.GetFileName(i_folderItem.Location);
                copyDialogData[1] = null;
                copyDialogData[2] = null;
                if (!i_isFolders)
                {
                    copyDialogData[1] = false;
                    copyDialogData[2] = false;
                }
                copyDialogData[3] = i_isCheckedNoOverwriteCheckBox;
                CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, copyDialogData);
                CDtCabinetFolderOverwriteConfirmDialog folderOverwriteConfirmDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFolderOverwriteConfirmDialog), dialogData) as CDtCabinetFolderOverwriteConfirmDialog;
                result = folderOverwriteConfirmDialog.ShowDialog();

                // チェックボックスのチェックフラグを取得
                if (folderOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.HasValue)
                {
                    i_isCheckedNoOverwriteCheckBox = folderOverwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.Value;
                }

                returnResult.Add(result);
                returnResult.Add(i_isCheckedNoOverwriteCheckBox);
            }
            return returnResult;
        }

        /// <summary>
        /// Warns with MG_FLV_0051 and code "991" about the item's name; IsSameFileType calls it
        /// when the existing item's type differs.
        /// </summary>
        private void duplicatedWarningMessage(CDtItem i_item, Window i_owner)
        {
            CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0051", i_item.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("991"));
            CDtBrowserMessageBoxHelper.ShowMessageBox(i_owner, messageData);
        }

        /// <summary>
        /// Deletes the local temporary import folder after FileContents imports.
        /// </summary>
        private static void deleteImportTempFolder()
        {
            CDtBrowserUtility.DeleteTempFolder(CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + CDtBrowserDataFileConstants.LOCAL_TEMPORARY_IMPORT_FOLDER_NAME);
        }

        /// <summary>
        /// Runs on the UI thread. It hides the progress dialog and reads the isExtension setting,
        /// which stays true when the configuration cannot be read. It then shows the input dialog
        /// with the base name, format, base-name flag, folder, extension flag and ButtonID. On OK
        /// it stores the entered name and reopens the progress dialog; on cancel the progress
        /// dialog stays hidden.
        /// </summary>
        private DtBrowserDialogResult showInputFileNameDialog(string i_baseFileName)
        {
            if (m_progressDialog != null)
            {
                try
                {
                    // A failing Hide is only logged, so the input dialog still appears.
                    m_progressDialog.Hide();
                }
                catch (InvalidOperationException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
            // 拡張子表示
            bool isExtension = true;
            try
            {
                CDtSystemConfiguration systemConf = new CDtSystemConfiguration();
                systemConf.Open(false);
                systemConf.GetValue("isExtension", ref isExtension);
            }
            catch (CDtSystemConfigurationException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }

            object[] conItems = new object[6];
            conItems[0] = i_baseFileName;
            conItems[1] = m_fileNameFormat;
            conItems[2] = m_isUseBaseFileName;
            conItems[3] = DisplayFolderPath;
            conItems[4] = isExtension;
            conItems[5] = ButtonID;

            CDtDialogData dialogData = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, null, null, conItems);
            CDtInputFileNameDialog inputFileNameDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtInputFileNameDialog), dialogData) as CDtInputFileNameDialog;

            DtBrowserDialogResult dialogResult = inputFileNameDialog.ShowDialog();
            if (DtBrowserDialogResult.OK.Equals(dialogResult))
            {
                UserInputFileName = inputFileNameDialog.InputFileName;

                if (m_progressDialog != null)
                {
                    // Reopened through BeginInvoke so this method returns its result before the
                    // modal progress dialog blocks again.
                    LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(ShowProgressDialog), System.Windows.Threading.DispatcherPriority.Send);
                }
            }

            return dialogResult;
        }
    }
}
