/*
 * Imports local files and folders into a cabinet or a library category on a background worker,
 * with progress reporting, overwrite prompts and optional check-in. A caller either builds the
 * command with source paths or a drag-and-drop data object and calls Execute, or assigns an
 * argument collection through RunWorkerArgument and calls RunWorkerSync; the size of that
 * collection picks the import mode. Both routes connect to the root node, scan the sources into
 * m_importRootSourceList plus a nested snapshot, then hand the roots to PasteFileFolder, with the
 * PasteFolder and PasteFile overrides creating folders and importing single files. Uploaded
 * destinations collect in m_importFilePathList for the document monitor, and inherited dialog
 * flags carry the user's answers from one file to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Class_CDtFileImportCommand
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFileImportCommand : CDtFileOuterPasteCommand, IDtBrowserBackgroundWorker, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// ArgumentNum_Of_CommonDialogImport
        /// </summary>
        private const int COMMON_DIALOG_IMPORT_ARGUMENT_NUM = 8;

        /// <summary>
        /// ArgumentNum_Of_ScanImport
        /// </summary>
        private const int SCAN_IMPORT_ARGUMENT_NUM = 6;

        /// <summary>
        /// ArgumentNum_Of_ConvertImport
        /// </summary>
        private const int CONVERT_IMPORT_ARGUMENT_NUM = 17;

        #region PrivateMember

        /// <summary>
        /// UpLoad_TargetList
        /// </summary>
        private List<CDtTreeItemViewModel> m_upLoadTargetList;

        /// <summary>
        /// Source_FullPath_List
        /// </summary>
        private IList<string> m_sourceFullPath;

        /// <summary>
        /// Data_Object
        /// </summary>
        private IDataObject m_dataObject;

        /// <summary>
        /// Update_NavigationFileListView_Delegate
        /// </summary>
        private UpdateNavigationFileListViewWithSortSettingDelegate m_updateNavigationFileListView;

        /// <summary>
        /// FileContents is error.
        /// </summary>
        private bool m_isFileContentsError;

        /// <summary>
        /// Import_File&Folder List
        /// </summary>
        private CDtListItemData m_importFileFolderList = new CDtListItemData();

        /// <summary>
        /// Import_Root_Source_List
        /// </summary>
        private List<CDtCopyItemData> m_importRootSourceList = new List<CDtCopyItemData>();

        /// <summary>
        /// Import_File_Path_List
        /// </summary>
        private List<string> m_importFilePathList = new List<string>();

        /// <summary>
        /// It is set to true when it is necessary to save each file without asking for confirmation
        /// in processing based on the view
        /// </summary>
        private bool m_isBothSaveWithoutConfirm;

        /// <summary>
        /// Conversion item properties.
        /// </summary>
        private IList<CDtItemProperty> m_convertItemProperties;
        #endregion

        #region C

        /// <summary>
        /// CDtFileImportCommand
        /// </summary>
        public CDtFileImportCommand()
            : base()
        {
            // DoWork sets an event handler method for DoWorkEvent.
            this.Worker.DoWork += this.DoPasteFileWorkEventHandler;
        }

        /// <summary>
        /// CDtFileImportCommand
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModel</param>
        /// <param name="i_list">IList</param>
        /// <param name="i_sourcePath">source path of the item which is imported.</param>
        /// <param name="i_isSelectTargetItems">Flag for to select Target FileViewItem.</param>
        /// <param name="i_commandId">CDtCommandId</param>
        public CDtFileImportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IList i_list, IList<string> i_sourcePath, bool i_isSelectTargetItems, DtCommandId i_commandId)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, null, i_isSelectTargetItems)
        {
            // Builds the progress dialog at construction time so that its cancel button is wired
            // to this command's worker before any work starts. The copy command variant only swaps
            // the confirmation and initial message IDs; the dialog type stays the same.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // The `as` cast leaves the field null when the list is not a
                // List<CDtTreeItemViewModel>. Later code always indexes m_upLoadTargetList[0] as
                // the destination folder, so a non-empty list is needed here or must come later
                // through RunWorkerArgument index 3.
                m_upLoadTargetList = i_list as List<CDtTreeItemViewModel>;
                m_sourceFullPath = i_sourcePath;
                // Default refresh delegate for the destination list. RunWorkerArgument replaces it
                // with updateNavigationFileListViewFromOuter for Scan. When the delegate is null,
                // UpdateViews and the per-item refreshes are skipped.
                m_updateNavigationFileListView = this.UpdateNavigationFileListView;
                string confirmMessageId = "GL_FLV_0019_0005";
                string initMessageId = "GL_FLV_0019_0004";

                // Only DtCommandId.ImportCommandCopy switches to the copy wording; every other
                // command id keeps the 0005 and 0004 message pair set above.
                if (DtCommandId.ImportCommandCopy.Equals(i_commandId))
                {
                    // Confirmation Copy message
                    confirmMessageId = "GL_FLV_0019_0015";
                    initMessageId = "GL_FLV_0019_0014";
                }

                // The dialog arguments carry the cancel handler, the worker whose cancellation it
                // triggers, and the localized initial progress text; the first two slots stay
                // null.
                object[] arguments = { null, null, new RoutedEventHandler(this.ProgressDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty(initMessageId) };
                var dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty(confirmMessageId), null, arguments);
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// CDtFileImportCommand
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModel</param>
        /// <param name="i_list">IList</param>
        /// <param name="i_isSelectTargetItems">Flag for to select Target FileViewItem.</param>
        /// <param name="i_commandId">CDtCommandId</param>
        /// <param name="i_dataObject">DataObject</param>
        public CDtFileImportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IList i_list, bool i_isSelectTargetItems, DtCommandId i_commandId, IDataObject i_dataObject)
            : this(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_list, null, i_isSelectTargetItems, i_commandId) 
        {
            // This overload only stores the data object. ImportType does not become FileContents
            // here; Execute feeds m_dataObject back through RunWorkerArgument just before the
            // worker starts.
            try
            {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            m_dataObject = i_dataObject;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region P

        /// <summary>
        /// The property of WaitCommandOuter Type.
        /// </summary>
        public Type WaitCommandTypeOuter { get; set; }

        /// <summary>
        /// Gets or sets RunWorkerArgument
        /// </summary>
        public object RunWorkerArgument
        {
            // The getter always returns null, so in practice RunWorkerArgument is an input-only
            // property.
            get
            {
                return null;
            }

            set
            {
                // A Collection<object> is decoded by its count: 8 elements select a browser
                // library import, 6 select Scan and 17 select Convert, and any other count throws.
                // A value that is neither a Collection<object> nor an IDataObject changes nothing.
                Collection<object> arguments = value as Collection<object>;

                if (arguments != null)
                {
                    // Index 1 is read both as IDtRootItemInfo and as CDtCabinet. Whichever type
                    // the object does not match leaves that property null, and ConnectRootNode
                    // chooses its branch by which of the two is set.
                    this.LogicViewModel = arguments[0] as CDtLogicViewModel;
                    this.RootNode = arguments[1] as IDtRootItemInfo;
                    this.Cabinet = arguments[1] as CDtCabinet;
                    CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = arguments[2] as CDtBrowserDialogOwnerWindowInfo;
                    // A new owner window info is built from the passed one rather than storing the
                    // passed reference.
                    this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(ownerWindowInfo);
                    List<CDtTreeItemViewModel> upLoadTargetList = arguments[3] as List<CDtTreeItemViewModel>;
                    List<string> sourceFullPath = arguments[4] as List<string>;

                    // In the eight-element layout index 7 must hold a
                    // DtExportBackgroundWorkerMode; the direct cast fails when it holds anything
                    // else. ImportType starts as FolderBrowserDialog and keeps that value for any
                    // mode not handled below, with no export entries added.
                    if (arguments.Count == COMMON_DIALOG_IMPORT_ARGUMENT_NUM)
                    {
                        this.ImportType = DtImportType.FolderBrowserDialog;
                        DtExportBackgroundWorkerMode mode = (DtExportBackgroundWorkerMode)arguments[7];

                        // OverwriteOriginalFile needs exactly one source path. Its export entry
                        // receives TempData from the library data at index 6, and
                        // canOverwriteOriginalFileBrowserLib later reads that TempData to locate
                        // the library item to overwrite.
                        if (mode.Equals(DtExportBackgroundWorkerMode.OverwriteOriginalFile))
                        {
                            this.ImportType = DtImportType.OverwriteOriginalFileBrowserLib;
                            this.IsSelectedAllYesFileOverwriteDialog = true;

                            // A null list or, for example, a list of two paths throws here;
                            // ImportType and the all-yes overwrite flag have already been changed
                            // by then.
                            if ((sourceFullPath == null) || (sourceFullPath.Count != 1))
                            {
                                throw new ArgumentException("ArgumentException : sourcePathList is null or MultiFiles.");
                            }

                            CDtExportFileData editorBatesNumberExportFileData = new CDtExportFileData(sourceFullPath[0], DtExportFileResult.None);
                            this.EditorBatesNumberExportFileDataList.Add(editorBatesNumberExportFileData);
                            // Index 6 is cast with `as` and then dereferenced, so anything other
                            // than a CDtLibraryFileData there ends in a NullReferenceException.
                            CDtLibraryFileData libraryFileData = arguments[6] as CDtLibraryFileData;
                            editorBatesNumberExportFileData.TempData = libraryFileData.TempData;
                        }
                        else if (mode.Equals(DtExportBackgroundWorkerMode.OverwriteSameFileName) ||
                            mode.Equals(DtExportBackgroundWorkerMode.NotOverwrite))
                        {
                            // Both modes add one export entry per source path with result None.
                            // Only OverwriteSameFileName presets the all-yes overwrite answer;
                            // NotOverwrite makes importSingleFileToCabinet skip duplicates and
                            // list them in NotOverwriteImportTypeUpladSkipPathList.
                            if (mode.Equals(DtExportBackgroundWorkerMode.OverwriteSameFileName))
                            {
                                this.ImportType = DtImportType.OverwriteSameFileNameBrowserLib;
                                this.IsSelectedAllYesFileOverwriteDialog = true;
                            }
                            else if (mode.Equals(DtExportBackgroundWorkerMode.NotOverwrite))
                            {
                                this.ImportType = DtImportType.NotOverwriteBrowserLib;
                            }

                            if ((sourceFullPath != null) && (sourceFullPath.Count > 0))
                            {
                                foreach (string path in sourceFullPath)
                                {
                                    this.EditorBatesNumberExportFileDataList.Add(new CDtExportFileData(path, DtExportFileResult.None));
                                }
                            }
                        }
                    }
                    else if (arguments.Count == SCAN_IMPORT_ARGUMENT_NUM || 
                        arguments.Count == CONVERT_IMPORT_ARGUMENT_NUM)
                    {
                        // For both Scan and Convert, index 5 is the navigation tree item. Its
                        // child ViewItemInfoList is captured here and later passed by
                        // updateNavigationFileListViewFromOuter.
                        this.NavigationTreeItem = arguments[5] as CDtTreeItemViewModel;

                        if (this.NavigationTreeItem != null)
                        {
                            this.ViewItemInfoList = this.NavigationTreeItem.ChildNodes.ViewItemInfoList;
                        }

                        if (arguments.Count == SCAN_IMPORT_ARGUMENT_NUM)
                        {
                            // Scan always selects the imported items afterwards and refreshes
                            // through the outer delegate; duplicate names are renamed
                            // automatically in importSingleFileToCabinet instead of prompting.
                            this.ImportType = DtImportType.Scan;
                            this.m_updateNavigationFileListView = this.updateNavigationFileListViewFromOuter;
                            this.IsSelectTargetItems = true;
                        }
                        else if (arguments.Count == CONVERT_IMPORT_ARGUMENT_NUM)
                        {
                            this.ImportType = DtImportType.Convert;
                            this.m_updateNavigationFileListView = this.UpdateNavigationFileListView;
                            // Each optional flag is read with `as bool?`, which gives null for a
                            // missing or non-bool entry, so the default shown is used. For
                            // example, a string at index 6 gives true, and a null at index 10
                            // gives false.
                            this.IsSelectTargetItems = (arguments[6] as bool?).HasValue ? (arguments[6] as bool?).Value : true;
                            bool isBothSaveWithoutConfirm = (arguments[7] as bool?).HasValue ? (arguments[7] as bool?).Value : false;
                            
                            // reverses QuiteYes.
                            if (!isBothSaveWithoutConfirm)
                            {
                                // Going through the property also turns on
                                // IsCheckedFileOverwriteDialog and
                                // IsCheckedFolderOverwriteConfirmDialog. A true at index 7 leaves
                                // the property at whatever value it already had.
                                this.IsBothSaveWithoutConfirm = true;
                            }

                            // Indices 8 to 16 carry state that getSyncResultObject hands back
                            // after the run, so a sequence of Convert calls can pass the insert
                            // position, check-in answers, comment, exception display flag and
                            // category importer from one call to the next.
                            this.TargetInsertItem = arguments[8] as IDtViewItemInfo;
                            this.SyncProgressDialog = arguments[9] as CDtDialogBase;
                            this.IsFilePlural = (arguments[10] as bool?).HasValue ? (arguments[10] as bool?).Value : false;
                            this.IsSelectedAllYesCheckInDialog = (arguments[11] as bool?).HasValue ? (arguments[11] as bool?).Value : false;
                            this.IsSelectedAllYesFileCommentDialog = (arguments[12] as bool?).HasValue ? (arguments[12] as bool?).Value : false;
                            // A non-string at index 13 gives an empty check-in comment.
                            this.CheckInComment = arguments[13] is string ? arguments[13] as string : string.Empty;
                            this.DisplayPropertyException = (arguments[14] as bool?).HasValue ? (arguments[14] as bool?).Value : false;
                            this.m_convertItemProperties = arguments[15] as IList<CDtItemProperty>;
                            this.CategoryImporter = arguments[16] as CDtCategoryImporter;
                        }

                        // WaitCommandTypeOuter has to be set before this argument is assigned; it
                        // is copied only at this point.
                        this.WaitCommandType = this.WaitCommandTypeOuter;
                        this.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
                    }
                    else
                    {
                        // Reached for every collection size other than 8, 6 and 17.
                        throw new ArgumentException("ArgumentException : RunWorkerArgument is different.");
                    }

                    // The target list and source paths are stored only after mode decoding
                    // succeeded, so a throw above leaves the previous values in place.
                    m_upLoadTargetList = upLoadTargetList;
                    m_sourceFullPath = sourceFullPath;
                }

                // Independent of the collection path. FileContents makes CheckMultipleFileFolders
                // extract the dropped content into a local temporary folder before the files are
                // scanned.
                IDataObject dataObject = value as IDataObject;
                
                if (dataObject != null)
                {
                    this.m_dataObject = dataObject;
                    this.ImportType = DtImportType.FileContents;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the import data type is saved with both no confirmation.
        /// It is set to true when it is necessary to save each file without asking for confirmation
        /// in processing based on the view
        /// </summary>
        private bool IsBothSaveWithoutConfirm
        {
            get
            {
                return m_isBothSaveWithoutConfirm;
            }

            set
            {
                // Setting false clears only this field; the two "checked" flags keep any true
                // value set earlier.
                m_isBothSaveWithoutConfirm = value;

                // With both "checked" flags on, uploadDuplicated picks the
                // save-under-a-numbered-name branch instead of overwriting; the same property also
                // suppresses the overwrite prompt there.
                if (m_isBothSaveWithoutConfirm)
                {
                    this.IsCheckedFileOverwriteDialog = true;
                    this.IsCheckedFolderOverwriteConfirmDialog = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets parameter
        /// </summary>
        public object Parameter
        {
            // acquisition is not carried out. 
            get
            {
                return null;
            }

            set
            {
                // Forwarding to RunWorkerArgument lets either property accept the same collections
                // or data objects.
                this.RunWorkerArgument = value;
            }
        }
        #endregion

        #region M

        /// <summary>
        /// Execute
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Execute wires the progress and completion handlers, runs PreExecute on the
                // calling thread and then starts the worker, returning without waiting for the
                // import to end.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                this.Worker.ProgressChanged += this.PasteBaseWorkerRunWorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.PasteBaseWorkerRunWorkerCompletedEventHandler;

                // DoWork sets an event handler method for DoWorkEvent.
                this.Worker.DoWork += this.DoPasteFileWorkEventHandler;

                // Passing the data object back here switches ImportType to FileContents right
                // before the run; an instance built with a data object gets its mode at this
                // point.
                if (m_dataObject != null)
                {
                    this.RunWorkerArgument = m_dataObject;
                }

                this.PreExecute();
                // Any list-get command still running for PasteFolderItem is cancelled before the
                // worker starts.
                this.LogicViewModel.ActionCommandInvoker.CancelExecutingListGetActionCommand(this.PasteFolderItem);

                // non-synchronization execution is carried out.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// RunWorkerSync
        /// </summary>
        /// <param name="i_argument">i_argument</param>
        /// <returns>result</returns>
        public object RunWorkerSync(object i_argument)
        {
            CDtResultData resultData = new CDtResultData();
            
            try
            {
                // Synchronous counterpart of Execute for callers that run on their own thread. A
                // true bool argument presets the all-yes file overwrite answer; any other
                // argument, including null, clears it. Folder answers and plural flags are reset
                // at each call, except in Convert, where plural and check-in answers arrive
                // through RunWorkerArgument and are kept.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"));
                bool? isSelectedAllYesFileOverWriteConfirm = i_argument as bool?;
                
                if (isSelectedAllYesFileOverWriteConfirm.HasValue && isSelectedAllYesFileOverWriteConfirm.Value)
                {
                    this.IsSelectedAllYesFileOverwriteDialog = true;
                }
                else
                {
                    this.IsSelectedAllYesFileOverwriteDialog = false;
                }

                // Folder overwrite is treated as already answered with Yes to all, and the folder
                // plural flag is cleared, for every synchronous run.
                this.IsSelectedAllYesFolderOverwriteConfirmDialog = true;
                this.IsFolderPlural = false;

                if (!DtImportType.Convert.Equals(this.ImportType))
                {
                    this.IsFilePlural = false;
                }

                if (!DtImportType.Convert.Equals(this.ImportType))
                {
                    this.IsSelectedAllYesCheckInDialog = false;
                    this.IsSelectedAllYesFileCommentDialog = false;
                }

                // The synchronous path imports exactly one source; zero or several paths throw,
                // and the catch below turns that into a generic failure result.
                if ((m_sourceFullPath == null) || (m_sourceFullPath.Count != 1))
                {
                    throw new InvalidOperationException("SourcePathList is not correctly set.");
                }

                // The three stages run in order and stop at the first non-success. Even on these
                // early returns the finally block still runs, and because the returned object
                // holds this same CDtResultData, a pending cancellation still turns the caller's
                // result into Cancel.
                resultData = this.ConnectRootNode();

                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return this.getSyncResultObject(resultData);
                }

                resultData = this.CheckMultipleFileFolders();

                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return this.getSyncResultObject(resultData);
                }

                resultData = this.PasteMain();

                // Only the main browser updates the monitor targets' emphasis state, and only the
                // first message from that update is added to the result.
                if (this.LogicViewModel != null)
                {
                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        CDtResultData result = CDtMonitorTargetUpdate.UpdateAndClearEmphasisState(this.LogicViewModel, this.NavigationTreeItem, this.PasteCopiedItemList);

                        if ((result != null) && (result.MessageInformationList != null) && (result.MessageInformationList.Count > 0))
                        {
                            resultData.AddMessageInformationList(result.MessageInformationList[0]);
                        }
                    }
                }
            }
            catch (CDtMonitorXmlLoadException ex1)
            {
                CDtDefines.Logger.LogErrorException(ex1);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                // The return code is formatted to three digits to form the error code key; for
                // example, a return code of 7 becomes "007".
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", ex1._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex1, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                resultData.Result = DtResultType.Failure;
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", ex2._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex2, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtDBLockedException ex3)
            {
                // A locked database maps to MG_FLV_0185 with an Error type and the exception's own
                // return code.
                CDtDefines.Logger.LogErrorException(ex3);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex3, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex3._ReturnCode));
            }
            catch (System.Net.WebException ex4)
            {
                // Web errors are mapped by a shared helper that fills resultData directly.
                CDtDefines.Logger.LogErrorException(ex4);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex4, resultData);
            }
            catch (OutOfMemoryException ex5)
            {
                CDtDefines.Logger.LogErrorException(ex5);
                // Out-of-memory is reported through the shared helper using the navigation item
                // and view model.
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, this.NavigationTreeItem, this.LogicViewModel, 2);
            }
            catch (CIwException ex6)
            {
                CDtDefines.Logger.LogErrorException(ex6);
                resultData.Result = DtResultType.Failure;

                // Only Scan gives item-not-found its own MG_IMP_0006 message; every other
                // CIwException, and item-not-found in other modes, goes through the common
                // scenario message for the cabinet.
                if (this.ImportType.Equals(DtImportType.Scan) && (ex6 is CDtItemNotFoundException))
                {
                    const string messageId = "MG_IMP_0006";
                    string errorCode = CDtBrowserErrorCodeManager.GetProperty(ex6._ReturnCode, 2);
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex6, messageId, new object[] { errorCode });
                }
                else
                {
                    CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex6, resultData, this.Cabinet);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            finally
            {
                // A pending cancellation overrides any result, including a failure set by one of
                // the catch blocks above.
                if (this.Worker.CancellationPending)
                {
                    resultData.Result = DtResultType.Cancel;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"), "Result = {0}", resultData.Result);
            }

            return this.getSyncResultObject(resultData);
        }

        /// <summary>
        /// Create Return Value of RunWorkderSync.
        /// </summary>
        /// <param name="i_resultData">CDtResultData</param>
        /// <returns>Return Value of RunWorkerSync.</returns>
        private object getSyncResultObject(CDtResultData i_resultData)
        {
            // Convert returns an eight-element array: result, copied items, insert item, the two
            // all-yes answers, comment, exception display flag and importer. These mirror what
            // RunWorkerArgument reads at indices 8 and 11 to 16, so the next Convert call can
            // continue from them.
            if (DtImportType.Convert.Equals(this.ImportType))
            {
                // Since the importer is not a delegate, it is returned by the return value.
                return new object[] { i_resultData, this.PasteCopiedItemList, this.TargetInsertItem, this.IsSelectedAllYesCheckInDialog, this.IsSelectedAllYesFileCommentDialog, this.CheckInComment, this.DisplayPropertyException, this.CategoryImporter };
            }
            else
            {
                return i_resultData;
            }
        }

        /// <summary>
        /// acquires CDtCabinet retained by the tree item from IDtRootItemObject, and CDtCabinet which is connected.
        /// </summary>
        /// <returns>Processing result</returns>
        protected override CDtResultData ConnectRootNode()
        {
            // Two cases. With no cabinet yet but a root node, the root is connected and the
            // cabinet is resolved from the first upload target's address. With a cabinet already
            // known, the root is connected when needed and the cabinet must allow uploads.
            CDtResultData resultData = new CDtResultData();

            // A cabinet is already connected to the root node in an archive, and the cabinet can be refreshed or left on the destination pane.
            if ((this.Cabinet == null) && (this.RootNode != null))
            {
                // cabinetPath stays empty in the log line below when ConnectCabinet itself failed.
                string cabinetPath = string.Empty;
                resultData = this.ConnectCabinet(this.RootNode);

                if (DtResultType.Success.Equals(resultData.Result))
                {
                    cabinetPath = this.m_upLoadTargetList[0].ViewItem.Address;
                    this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(cabinetPath, this.RootNode, this.OwnerWindowInfo, this.LogicViewModel, resultData);
                }

                // Success and Cancel are returned as they are. Any other outcome, from
                // ConnectCabinet or GetCabinetFromPath, is replaced by the generic 071 error, so
                // their own error message does not reach the caller.
                if (DtResultType.Success.Equals(resultData.Result) || DtResultType.Cancel.Equals(resultData.Result))
                {
                    return resultData;
                }

                CDtDefines.Logger.LogComment(15u, "It failed in the acquisition of CDtCabinet. {0} at {1}", cabinetPath, this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectRootNode"));
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("071");
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", errorCode);
                return resultData;
            }
            else
            {
                // Each branch checks CanUpload, with code 081 after a fresh connect and 131 when
                // the root was already connected, so the error code shows which path failed.
                if (!this.RootNode.IsConnected)
                {
                    // Only the failure fields are copied from the connect result; a successful
                    // connect leaves the fresh resultData at its initial state.
                    CDtResultData connectResultData = this.RootNode.Connect(this.OwnerWindowInfo, this.LogicViewModel);

                    if (!DtResultType.Success.Equals(connectResultData.Result))
                    {
                        resultData.Result = connectResultData.Result;
                        resultData.ErrorMessageData = connectResultData.ErrorMessageData;
                        resultData.ErrorType = connectResultData.ErrorType;
                        resultData.DetailData = connectResultData.DetailData;
                        return resultData;
                    }

                    if (!this.Cabinet.CanUpload)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", errorCode);
                        return resultData;
                    }

                    // The address is expanded when target items are to be selected or the
                    // destination tree item is the selected one. The expand request dereferences
                    // NavigationTreeItem.ViewItem, so with IsSelectTargetItems set, a navigation
                    // item with a view item must exist.
                    if ((this.LogicViewModel != null) && (this.IsSelectTargetItems || ((this.NavigationTreeItem != null) && (this.NavigationTreeItem.ViewItem != null) && this.NavigationTreeItem.IsSelected)))
                    {
                        string orderItemPath = string.Empty;

                        // The root's address is passed as the order path when present; otherwise
                        // an empty string is passed.
                        if ((this.RootNode != null) && (((IDtViewItemInfo)this.RootNode).Address != null))
                        {
                            orderItemPath = ((IDtViewItemInfo)this.RootNode).Address;
                        }

                        this.LogicViewModel.Execute(CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(this.CommandParameter, true, true, this.NavigationTreeItem.ViewItem.Address, orderItemPath));
                        // The expand request is followed by WaitAddressExpand and then
                        // WaitFileListGet, in that order, before control returns to the caller.
                        this.WaitAddressExpand();
                        this.WaitFileListGet();
                    }
                }
                else
                {
                    if (!this.Cabinet.CanUpload)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("131");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", errorCode);
                        return resultData;
                    }
                }

                return resultData;
            }
        }

        /// <summary>
        /// Check File Count and Folder Count
        /// </summary>
        /// <returns>Processing result</returns>
        protected override CDtResultData CheckMultipleFileFolders()
        {
            // Prepares the import: validates the destination path, resolves FileContents drops
            // into files, classifies each source, counts files and folders for the plural flags,
            // and records the snapshot used later by checkImportItemList.
            CDtResultData resultData = new CDtResultData();

            if (this.NavigationTreeItem != null && this.NavigationTreeItem.ViewItem != null && this.NavigationTreeItem.ViewItem.Address != null)
            {
                // The separator check runs only when the destination has an address, and a
                // non-success result ends the preparation.
                resultData = CDtCabinetCommandUtility.CheckFilePathEndsWithSeparator(this.NavigationTreeItem.ViewItem);

                DtResultType result = DtResultType.Success;

                if (!result.Equals(resultData.Result))
                {
                    return resultData;
                }
            }

            try
            {
                // FileContents hands to CDtFileImportCommand the files that could be downloaded to the local temporary dir.
                if (this.ImportType == DtImportType.FileContents)
                {
                    // Descriptor data is read from the data object only when no paths were
                    // supplied; a null result fails with code 061.
                    if (this.m_sourceFullPath == null)
                    {
                        this.m_sourceFullPath = CDtDragDropUtility.GetDescriptorData(this.m_dataObject as DataObject);
                    }

                    if (this.m_sourceFullPath == null)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", errorCode);
                        return resultData;
                    }

                    // The dropped content is written under the local temporary import folder, and
                    // the returned paths replace the descriptor list. A count difference only sets
                    // m_isFileContentsError; the import goes on with the returned paths and
                    // UpdateViews reports the error at the end.
                    IList<string> IsNewSourceFullPath = CDtDragDropUtility.SetDescriptorData(this.m_dataObject as DataObject, CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + CDtBrowserDataFileConstants.LOCAL_TEMPORARY_IMPORT_FOLDER_NAME);

                    if (this.m_sourceFullPath.Count != IsNewSourceFullPath.Count)
                    {
                        this.m_isFileContentsError = true;
                    }

                    this.m_sourceFullPath = IsNewSourceFullPath;
                }

                // The first path that is neither an existing file nor an existing directory ends
                // preparation with code 041; entries added for earlier paths remain in
                // m_importRootSourceList.
                foreach (string sourcePath in this.m_sourceFullPath)
                {
                    DtFileType fileType = DtFileType.None;

                    if (File.Exists(sourcePath))
                    {
                        fileType = DtFileType.File;
                    }
                    else if (Directory.Exists(sourcePath))
                    {
                        fileType = DtFileType.Folder;
                    }
                    else
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Error;
                        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", errorCode);
                        return resultData;
                    }

                    CDtCopyItemData copyObject = new CDtCopyItemData(sourcePath, fileType);
                    this.m_importRootSourceList.Add(copyObject);
                }

                int fileCount = 0;
                int folderCount = 0;
                // Example: roots are file a.txt and folder D holding b.txt and c.txt. a.txt gives
                // one file, D one folder, b.txt a second file, and at c.txt the recursion returns
                // early, so IsFilePlural becomes true and IsFolderPlural stays false.
                this.checkMultipleFileFolders(this.m_importRootSourceList, 0, ref fileCount, ref folderCount);

                if (fileCount > 1)
                {
                    this.IsFilePlural = true;
                }

                if (folderCount > 1)
                {
                    this.IsFolderPlural = true;
                }

                // Snapshot of every path present now, nested by folder. PasteFolder imports only
                // children found in it, so items created after this point are not imported.
                this.m_importFileFolderList = getImportFileFolderList(this.m_importRootSourceList);
            }
            catch (ArgumentException ex)
            {
                // The directory holding the dropped files and folders may have been deleted after the drop.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // Code 101 marks failure during preparation, while PasteMain uses 111 for the same
                // exception during upload.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0164", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }

            return resultData;
        }
        #endregion

        #region O

        /// <summary>
        /// It uploads it to the file folder under the specified root.
        /// </summary>
        /// <returns>Processing result</returns>
        protected override CDtResultData PasteMain()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteMain"));
                // The roots are pasted from hierarchy 0 with folder overwrite confirmation not yet
                // chosen.
                resultData = this.PasteFileFolder(this.m_importRootSourceList, 0, false);

                // Do while something is uploaded.
                if (this.m_importFilePathList.Count > 0)
                {
                    // The document monitor is notified only when at least one destination path was
                    // recorded, all as additions.
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.CommandParameter.BrowserType, this.m_importFilePathList, DtNewArrivalUpdateDataTypes.Add);
                }

                return resultData;
            }
            catch (ArgumentException ex)
            {
                // The directory holding the dropped files and folders may have been deleted after the drop.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0164", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PasteMain"), "Result = {0}", resultData.Result);
            }
        }
        #endregion

        #region R

        /// <summary>
        /// Paste a file under the specified folder.
        /// </summary>
        /// <param name="i_copyItemData">CDtCopyItemData</param>
        /// <param name="i_hierarchical">The hierarchy to which it recursed from Cabinet.</param>
        /// <param name="i_isFolderOverwriteConfirm">True if confirming overwriting for a folder has been selected.</param>
        /// <param name="io_resultData">CDtResultData</param>
        /// <returns>True to continue processing, false to interrupt.</returns>
        protected override DtResultLoopType PasteFile(CDtCopyItemData i_copyItemData, int i_hierarchical, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData)
        {
            if (i_copyItemData == null)
            {
                i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
            }

            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Skipped files return Skip without being uploaded or recorded.
            if (this.isImportSkipFile(i_copyItemData.FilePath))
            {
                return DtResultLoopType.Skip;
            }

            // Returns Skip without recording anything when the file is filtered out; otherwise the
            // loop result comes from importSingleFile.
            DtResultLoopType result = this.importSingleFile(i_copyItemData.FilePath, i_hierarchical, i_isFolderOverwriteConfirm, io_resultData);

            // For SaveFileDialog, any outcome other than Proceed turns a not-executed or
            // successful result into UserCancel. A failure result is kept.
            if (DtImportType.SaveFileDialog.Equals(this.ImportType))
            {
                // Example in SaveFileDialog mode: the user answers Cancel in the overwrite prompt,
                // importSingleFile returns Skip with the result still None, and the result becomes
                // Cancel here. A Failure result is never changed.
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    if (DtResultType.None.Equals(io_resultData.Result) || DtResultType.Success.Equals(io_resultData.Result))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Paste the folder under a specified folder.
        /// </summary>
        /// <param name="i_copyItemData">Item to copy</param>
        /// <param name="i_hierarchical">The hierarchy to which it recursed from Cabinet.</param>
        /// <param name="io_resultData">Processing result</param>
        /// <param name="io_isFolderOverwriteConfirm">True if confirming overwriting for a folder has been selected.</param>
        /// <returns>True to continue processing, false to interrupt.</returns>
        protected override DtResultLoopType PasteFolder(CDtCopyItemData i_copyItemData, int i_hierarchical, CDtResultData io_resultData, ref bool io_isFolderOverwriteConfirm)
        {
            if (i_copyItemData == null)
            {
                i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
            }

            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Filtered folders are skipped together with their whole content.
            if (this.isImportSkipFolder(i_copyItemData.FilePath))
            {
                return DtResultLoopType.Skip;
            }

            // A folder whose name matches the trash name fails the whole loop with Break rather
            // than being skipped.
            CDtResultData checkResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(i_copyItemData.FilePath);

            if (DtResultType.Failure.Equals(checkResultData.Result))
            {
                io_resultData.SetResultData(checkResultData);
                return DtResultLoopType.Break;
            }

            // createFolder may create the folder, reuse an existing one, create a numbered copy,
            // skip it or stop the loop, depending on duplicates and the user's answers.
            DtResultLoopType result = this.createFolder(i_copyItemData.FilePath, i_hierarchical, io_resultData, ref io_isFolderOverwriteConfirm);

            if (DtResultLoopType.Proceed.Equals(result))
            {
                // The file list view is updated before the next lower level is processed.
                if ((this.m_updateNavigationFileListView != null) && (i_hierarchical == 0))
                {
                    // Only top-level folders are added to the destination list view, before any
                    // content below them is processed.
                    io_resultData.SetResultData(this.UpdateViewItemInfoList(this.getFileItem(this.m_upLoadTargetList[0], i_copyItemData.FilePath, i_hierarchical, DtItemType.FOLDER), this.ThumbnailsRequest, null));
                }

                // Children are listed fresh from disk and then filtered against the snapshot; each
                // matching snapshot entry is removed as it is used.
                List<CDtCopyItemData> itemPaths = getFileFolderList(i_copyItemData.FilePath);
                itemPaths = this.checkImportItemList(itemPaths);

                // Next hierarchy comprises a file and a folder
                CDtResultData pasteFileFolderResultData = this.PasteFileFolder(itemPaths, i_hierarchical + 1, io_isFolderOverwriteConfirm);

                // Any non-success from the content ends this folder with Break and copies the
                // content's result.
                if (!DtResultType.Success.Equals(pasteFileFolderResultData.Result))
                {
                    io_resultData.SetResultData(pasteFileFolderResultData);
                    result = DtResultLoopType.Break;
                }
            }

            return result;
        }
        #endregion

        #region U

        /// <summary>
        /// Update_File&folder_list
        /// </summary>
        /// <param name="io_resultData">Processing result</param>
        protected override void UpdateViews(CDtResultData io_resultData)
        {
            // Runs after the paste. The refresh goes through the agent with the navigation item, a
            // null selection state so selection is not changed, and no sorting.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (this.m_updateNavigationFileListView != null)
            {
                this.LogicViewModel.Agent.Invoke(this.m_updateNavigationFileListView, this.NavigationTreeItem, null, false);

                // Only Scan selects the imported items after refreshing the list.
                if (this.ImportType == DtImportType.Scan)
                {
                    // The selection is queued on the dispatcher after the list update,
                    // so that the imported items are selected once the list has been refreshed.
                    selectImportItemsDelegate selectItems = this.selectImportItems;
                    this.LogicViewModel.Agent.Invoke(selectItems);
                }
            }

            // A FileContents drop where fewer or more files were written than described is
            // reported as MG_FLV_0119 failure, even when every written file was imported.
            if ((this.ImportType == DtImportType.FileContents) && this.m_isFileContentsError)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0119", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
            }
        }

        /// <summary>
        /// DtnavigationPane&File list View selection processing
        /// </summary>
        protected override void SelectFileListViewPaneItems()
        {
            base.SelectFileListViewPaneItems();
        }

        /// <summary>
        /// It judges whether an item list in the upload destination pane should be updated after importing it to a cabinet.
        /// </summary>
        /// <returns>If true, an item list is updated.</returns>
        protected override bool IsInsertItems()
        {
            // Only Convert asks the base class to insert items into the destination list.
            bool result = false;
            if (DtImportType.Convert.Equals(this.ImportType))
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region D

        /// <summary>
        /// Update FileItem in destination and select by delegate. - From Outer
        /// </summary>
        /// <param name="i_navigationPaneDirectoryItem">Item to update.</param>
        /// <param name="i_isSelect">Whether it sets it to a selected state.　If null, it does not change.</param>
        /// <param name="i_doSort">If true, a sort is carried out after updating an item list.</param>
        private void updateNavigationFileListViewFromOuter(CDtTreeItemViewModel i_navigationPaneDirectoryItem, bool? i_isSelect, bool i_doSort)
        {
            // Uses the ViewItemInfoList captured when RunWorkerArgument decoded a Scan or Convert
            // collection.
            CDtCabinetUtility.UpdateNavigationFileListViewFromOuter(i_navigationPaneDirectoryItem, i_isSelect, i_doSort, this.ViewItemInfoList, this.LogicViewModel);
        }

        /// <summary>
        /// Select_Import_items
        /// </summary>
        private void selectImportItems()
        {
            // Selects the items in PasteCopiedItemList in the file list view.
            CDtCabinetUtility.SelectFileListViewPaneItems(CDtCabinetGetListCommon.GetSelectFileListViewPaneItems(this.PasteCopiedItemList, this.LogicViewModel), this.LogicViewModel);
        }

        /// <summary>
        /// Whether it is not an import object whether a file or a folder
        /// </summary>
        /// <param name="i_path">File or folder path</param>
        /// <returns>True if it is not an import object, false otherwise.</returns>
        private bool isImportSkip(string i_path)
        {
            // Used by the counting pass, which sees files and folders together; true when either
            // the file filter or the folder filter matches.
            bool result = false;

            if (this.isImportSkipFile(i_path) || this.isImportSkipFolder(i_path))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// It judges whether a file is not an import object.
        /// </summary>
        /// <param name="i_path">File or folder path</param>
        /// <returns>True if it is not an import object, false otherwise.</returns>
        private bool isImportSkipFile(string i_path)
        {
            bool result = false;

            // Filtering applies only to direct-reference cabinets and only for Normal or Convert
            // imports; every other mode imports these names too.
            if (this.Cabinet.FileDirectReference)
            {
                if (DtImportType.Normal.Equals(this.ImportType) || DtImportType.Convert.Equals(this.ImportType))
                {
                    // The leading backslash makes each suffix match a whole file name, ignoring
                    // case: "C:\in\Thumbs.db" is skipped, while "C:\in\MyThumbs.db" is imported.
                    if (!CDtBrowserCheckUtility.IsIwx(i_path) && !CDtBrowserCheckUtility.IsLock(i_path) && !CDtBrowserCheckUtility.IsIwaefo(i_path) && !CDtBrowserCheckUtility.IsTmp(i_path) &&
                        !i_path.EndsWith(@"\dt.iwu", StringComparison.OrdinalIgnoreCase) && !i_path.EndsWith(@"\dt.iwn", StringComparison.OrdinalIgnoreCase) && !i_path.EndsWith(@"\Thumbs.db", StringComparison.OrdinalIgnoreCase))
                    {
                        return result;
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// It is judged whether a folder is not an import object.
        /// </summary>
        /// <param name="i_path">File or folder path</param>
        /// <returns>True if it is not an import object, false otherwise.</returns>
        private bool isImportSkipFolder(string i_path)
        {
            bool result = false;

            if (this.Cabinet.FileDirectReference)
            {
                if (DtImportType.Normal.Equals(this.ImportType) || DtImportType.Convert.Equals(this.ImportType))
                {
                    // Only a folder whose name is "$Recycler.DT", in any letter case, is skipped.
                    if (i_path.EndsWith(@"\$Recycler.DT", StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// It checks if it is about files or folders of plural numbers.
        /// </summary>
        /// <param name="i_importFileFolderList">Item to import</param>
        /// <param name="i_hierarchical">Hierarchy to be processed.</param>
        /// <param name="io_fileCount">Count to be updated for a file item.</param>
        /// <param name="io_folderCount">Count to be updated for a folder item.</param>
        private void checkMultipleFileFolders(List<CDtCopyItemData> i_importFileFolderList, int i_hierarchical, ref int io_fileCount, ref int io_folderCount)
        {
            // Counting stops early once both counts exceed one, or once files exceed one below the
            // top level, because folder counts matter only at the top.
            foreach (CDtCopyItemData item in i_importFileFolderList)
            {
                // folder Count and more than two possibilities that file count is two or more.
                // When hierarchy is deeper than 1, it is not necessary to check folder count.
                if ((io_fileCount > 1 && io_folderCount > 1) || (io_fileCount > 1 && i_hierarchical > 0))
                {
                    return;
                }

                // A filtered folder contributes nothing, not even its content.
                if (this.isImportSkip(item.FilePath))
                {
                    continue;
                }

                if (DtFileType.File.Equals(item.FileType))
                {
                    io_fileCount++;
                }
                else if (DtFileType.Folder.Equals(item.FileType))
                {
                    // Only top-level folders are counted, but every folder is searched for files
                    // until the early exit applies.
                    if (i_hierarchical == 0)
                    {
                        io_folderCount++;
                    }

                    List<CDtCopyItemData> filefolderList = getFileFolderList(item.FilePath);
                    this.checkMultipleFileFolders(filefolderList, i_hierarchical + 1, ref io_fileCount, ref io_folderCount);
                }
            }
        }

        /// <summary>
        /// acquires it from the folder path specified.
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <returns>Import item list.</returns>
        private static List<CDtCopyItemData> getFileFolderList(string i_folderPath)
        {
            // Lists one level only: all files first, then all subfolders, in the order
            // Directory.GetFiles and GetDirectories give.
            List<CDtCopyItemData> retItemPath = new List<CDtCopyItemData>();

            foreach (string path in System.IO.Directory.GetFiles(i_folderPath))
            {
                CDtCopyItemData copyObject = new CDtCopyItemData(path, DtFileType.File);
                retItemPath.Add(copyObject);
            }

            foreach (string path in System.IO.Directory.GetDirectories(i_folderPath))
            {
                CDtCopyItemData copyObject = new CDtCopyItemData(path, DtFileType.Folder);
                retItemPath.Add(copyObject);
            }

            return retItemPath;
        }

        /// <summary>
        /// acquires import item data list from the item list specified.
        /// </summary>
        /// <param name="i_itemPaths">Import item list specified</param>
        /// <returns>Import item data list</returns>
        private static CDtListItemData getImportFileFolderList(List<CDtCopyItemData> i_itemPaths)
        {
            // Recursively builds the nested snapshot: each path is added to the current level, and
            // each folder gets a child list of its own content.
            CDtListItemData retListItemData = new CDtListItemData();

            foreach (CDtCopyItemData itemPath in i_itemPaths)
            {
                retListItemData.AddItem(itemPath.FilePath);

                if (itemPath.FileType.Equals(DtFileType.Folder))
                {
                    List<CDtCopyItemData> filefolderList = getFileFolderList(itemPath.FilePath);
                    retListItemData.AddFolderData(getImportFileFolderList(filefolderList));
                }
            }

            return retListItemData;
        }

        /// <summary>
        /// DtimportSingleFile
        /// </summary>
        /// <param name="i_fileName">targetFile</param>
        /// <param name="i_hierarchical">Import hierarchy</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">Did you select Yes to overwrite confirmation dialog?</param>
        /// <param name="io_resultData">Result data.</param>
        /// <returns>Processing result</returns>
        private DtResultLoopType importSingleFile(string i_fileName, int i_hierarchical, bool i_folderOverwriteConfirmDialogYesFlag, CDtResultData io_resultData)
        {
            // Validates the name, then picks the category importer for library cabinets or a plain
            // cabinet upload. Known upload exceptions become a failure result and Break, so the
            // paste loop stops at the first failing file.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFile"), "ImportFileName = {0}", i_fileName);
            CDtItem updateTargetItem = null;

            try
            {
                // A file named like the trash or like the fax configuration file fails with Break
                // instead of being skipped.
                CDtResultData checkResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(i_fileName);

                if (DtResultType.Failure.Equals(checkResultData.Result))
                {
                    io_resultData.SetResultData(checkResultData);
                    return DtResultLoopType.Break;
                }

                checkResultData = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(i_fileName, DtItemType.FILE);

                if (DtResultType.Failure.Equals(checkResultData.Result))
                {
                    io_resultData.SetResultData(checkResultData);
                    return DtResultLoopType.Break;
                }

                // updateTargetItem is filled by the called method only when a top-level file was
                // imported and a refresh delegate exists.
                if (this.Cabinet.IsThereforeLibrary)
                {
                    return this.importSingleFileToCategory(i_fileName, i_hierarchical, io_resultData, ref updateTargetItem);
                }
                else
                {
                    return this.importSingleFileToCabinet(i_fileName, i_hierarchical, i_folderOverwriteConfirmDialogYesFlag, io_resultData, ref updateTargetItem);
                }
            }
            catch (CDtInvalidItemNameException ex1)
            {
                // This and the other name, length and disk errors are reported as warnings rather
                // than errors.
                CDtDefines.Logger.LogErrorException(ex1);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = ex1.DisplayMessageData;
                return DtResultLoopType.Break;
            }
            catch (CDtInvalidVersionCommentException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = ex2.DisplayMessageData;
                return DtResultLoopType.Break;
            }
            catch (CDtTextMaxLengthOverException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                CDtMessageData messageData;

                // A positive version comment limit selects the comment-length message; otherwise
                // the folder and file name limits are reported together.
                if (ex3.VersionCommentMaxLength > 0)
                {
                    object[] o = new object[] { ex3.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex3.HexadecimalErrorCode) };
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ex3, "MG_FLV_0094", o);
                }
                else
                {
                    object[] o = new object[] { ex3.FolderNameMaxLength, ex3.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex3.HexadecimalErrorCode) };
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ex3, "MG_FLV_0049", o);
                }

                io_resultData.ErrorMessageData = messageData;
                return DtResultLoopType.Break;
            }
            catch (CDtAddressMaxLengthOverException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex4, "MG_FLV_0046", ex4.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex4.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CDtAccessDeniedException ex5)
            {
                CDtDefines.Logger.LogErrorException(ex5);
                io_resultData.Result = DtResultType.Failure;

                // A locked item gets a warning with a message ID chosen for the cabinet; other
                // access denials keep the error type already in the result and use MG_FLV_0019.
                if (ex5 is CDtItemLockedException)
                {
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex5, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex5._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex5, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex5._ReturnCode));
                }

                return DtResultLoopType.Break;
            }
            catch (CDtArgumentException ex6)
            {
                CDtDefines.Logger.LogErrorException(ex6);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex6, "MG_FLV_0111", CDtBrowserErrorCodeManager.Instance.GetProperty(ex6._ReturnCode));
                return DtResultLoopType.Break;
            }
            catch (CDtDiskFullException ex7)
            {
                CDtDefines.Logger.LogErrorException(ex7);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex7, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex7._ReturnCode));
                return DtResultLoopType.Break;
            }
            finally
            {
                // The destination list is refreshed even when a later step failed, but the refresh
                // result is merged only into a successful result, so an earlier failure is not
                // overwritten.
                if (updateTargetItem != null)
                {
                    CDtResultData updateFileListResultData = this.UpdateViewItemInfoList(updateTargetItem, this.ThumbnailsRequest, null);

                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        io_resultData.SetResultData(updateFileListResultData);
                    }
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFile"), "ImportFileName = {0}", i_fileName);
            }
        }

        /// <summary>
        /// Import single file to a cabinet.
        /// </summary>
        /// <param name="i_fileName">Import file path</param>
        /// <param name="i_hierarchical">Import hierarchy</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">Did you select Yes to overwrite confirmation dialog?</param>
        /// <param name="io_resultData">Result data.</param>
        /// <param name="o_targetUpdateFileItem">Item updated for a destination file list.</param>
        /// <returns>Processing result</returns>
        private DtResultLoopType importSingleFileToCabinet(string i_fileName, int i_hierarchical, bool i_folderOverwriteConfirmDialogYesFlag, CDtResultData io_resultData, ref CDtItem o_targetUpdateFileItem)
        {
            // Uploads one file to the destination mirroring its relative position, handling a
            // duplicate by automatic renaming (Scan), skipping (NotOverwrite) or asking the user,
            // then checks in if needed.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCabinet"), "ImportFileName = {0}", i_fileName);
            bool isUpdate = false;
            string getItemFileName = i_fileName;

            try
            {
                ushort renameNo = 2;
                // originatingItem is the intended destination; originatingParentPathItem starts
                // equal to it and follows any renamed location actually used.
                CDtItem originatingItem = this.getFileItem(this.m_upLoadTargetList[0], i_fileName, i_hierarchical, DtItemType.FILE);
                CDtItem originatingParentPathItem = originatingItem;

                // unlike Store＆ReturnPath, original input data name
                string fileName = Path.GetFileName(i_fileName);
                string name = Path.GetFileNameWithoutExtension(fileName);
                string extention = Path.GetExtension(fileName);

                // Example: Location "Cab/A/b.txt" has 11 characters and "b.txt" 5, so index is 5
                // and the parent is "Cab/A"; the new destination is "Cab/A/b.txt" again with '/'
                // as separator.
                string path = originatingItem.Location;
                int index = path.Length - fileName.Length - 1;
                string parentFolderPath = path.Substring(0, index);
                string newDestinationFile = parentFolderPath + Path.AltDirectorySeparatorChar + fileName;
                bool isDuplicatedCheck = false;

                // The loop ends by break after an upload or after a handled duplicate; only the
                // Scan rename path retries.
                while (true)
                {
                    try
                    {
                        // The progress text shows the current destination's file name, which
                        // changes after each Scan rename.
                        this.Worker.ReportProgress(0, Path.GetFileName(originatingParentPathItem.Location));

                        try
                        {
                            // The upload throws CDtDuplicatedException also when a folder of the same name already exists.
                            // CDtInvalidItemNameException, CDtInvalidVersionCommentException, CDtTextMaxLengthOverException
                            // and CDtAddressMaxLengthOverException are handled by the caller.
                            if (this.m_convertItemProperties != null)
                            {
                                // Conversion properties are passed only when they exist and the
                                // mode is Convert; every other combination uploads without them.
                                if (DtImportType.Convert == this.ImportType)
                                {
                                    this.Cabinet.Upload(i_fileName, originatingParentPathItem, false, false, this.m_convertItemProperties, true, this.LogicViewModel, false, null);
                                }
                                else
                                {
                                    this.Cabinet.Upload(i_fileName, originatingParentPathItem, false, false, null, true, this.LogicViewModel, false, null);
                                }
                            }
                            else
                            {
                                this.Cabinet.Upload(i_fileName, originatingParentPathItem, false, false, null, true, this.LogicViewModel, false, null);
                            }
                        }
                        catch (CDtDuplicatedAndRenamedException ex)
                        {
                            // The item was uploaded under a renamed location, so a new CDtItem is created from the renamed location.
                            // The content of the exception is output to a log.
                            CDtDefines.Logger.LogErrorException(ex);
                            // The cabinet stored the file under another name, so the destination,
                            // the item used for check-in and the name used for the later view
                            // lookup all follow that name.
                            newDestinationFile = ex.RenamedItemLocation;
                            originatingParentPathItem = CDtCommonDataUtility.CreateItem(ex.RenamedItemLocation, DtItemType.FILE);
                            getItemFileName = string.Format(Thread.CurrentThread.CurrentCulture, @"{0}\{1}", Path.GetDirectoryName(i_fileName), Path.GetFileName(ex.RenamedItemLocation));
                        }

                        // It decides from the uploaded item whether CheckIn processing is still necessary.
                        // Only a file is checked here.
                        if (!this.Cabinet.RequireCheckout)
                        {
                            // When the uploaded file is not checked out by the current user, or
                            // property exceptions are displayed, isDuplicatedCheck marks check-in
                            // as done so DoCheckIn is skipped below.
                            CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, originatingParentPathItem) as CDtFileItem;

                            if (!fileItem.IsMyCheckoutFile || this.DisplayPropertyException)
                            {
                                isDuplicatedCheck = true;
                            }
                        }

                        // The count of uploaded files is aggregated.
                        this.m_importFilePathList.Add(newDestinationFile);
                        break;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // Example: "report.pdf" already exists, so "report (2).pdf" is tried next,
                        // then "report (3).pdf", and so on, with getItemFileName mirroring each
                        // name under the source directory for the later view lookup.
                        if (DtImportType.Scan.Equals(this.ImportType))
                        {
                            // Since it is unnecessary to display an overwrite confirmation dialog with
                            // Scanning, file name is automatically remade.
                            newDestinationFile = string.Format(Thread.CurrentThread.CurrentCulture, @"{0}{1} ({2}){3}", CDtBrowserPathUtility.ConcatSeparator(parentFolderPath), name, renameNo, extention);
                            originatingParentPathItem = CDtCommonDataUtility.CreateItem(newDestinationFile, DtItemType.FILE);
                            getItemFileName = string.Format(Thread.CurrentThread.CurrentCulture, @"{0}\{1} ({2}){3}", Path.GetDirectoryName(i_fileName), name, renameNo, extention);
                            renameNo++;
                            continue;
                        }
                        else if (DtImportType.NotOverwriteBrowserLib.Equals(this.ImportType))
                        {
                            // The source path is recorded and the file is skipped without asking.
                            this.NotOverwriteImportTypeUpladSkipPathList.Add(i_fileName);
                            return DtResultLoopType.Skip;
                        }
                        else
                        {
                            // The item of same both types is saved after displaying a overwrite confirmation dialog.
                            // An item of a different type is skipped.
                            if (this.IsSameFileType(originatingItem, this.ProgressDialog))
                            {
                                if (DtImportType.SaveFileDialog.Equals(this.ImportType) && !this.IsSelectedAllYesFileOverwriteDialog)
                                {
                                    CDtFileItem destinationItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, originatingItem) as CDtFileItem;

                                    // skip the file which checks it out.
                                    if (!destinationItem.IsMyCheckoutFile)
                                    {
                                        throw;
                                    }
                                }

                                // uploadDuplicated may overwrite or save a numbered copy, and
                                // updates the check-in flag, destination path, destination item
                                // and lookup name through its ref parameters.
                                DtResultLoopType displayOverwriteConformResult = this.uploadDuplicated(originatingItem, i_fileName, i_folderOverwriteConfirmDialogYesFlag, io_resultData, ref isDuplicatedCheck, ref newDestinationFile, ref originatingParentPathItem, ref getItemFileName);

                                if (!DtResultLoopType.Proceed.Equals(displayOverwriteConformResult))
                                {
                                    return displayOverwriteConformResult;
                                }
                            }
                            else
                            {
                                return DtResultLoopType.Skip;
                            }

                            // After a duplicate is handled the loop ends; no further upload is
                            // tried.
                            break;
                        }
                    }
                }

                // Reached only after a successful upload; every skip or stop above returns before
                // this, so the finally block then leaves the refresh item unset.
                isUpdate = true;
                DtResultLoopType result = DtResultLoopType.Proceed;

                // Check-in runs only for cabinets with check-in management and only when the
                // upload has not already settled it; a non-success ends the file with that loop
                // result.
                if (this.Cabinet.CheckinManagement)
                {
                    if (!isDuplicatedCheck)
                    {
                        result = this.DoCheckIn(originatingParentPathItem, originatingParentPathItem.Location, io_resultData);

                        if (!DtResultType.Success.Equals(io_resultData.Result))
                        {
                            return result;
                        }
                    }
                }

                // The preview cache is copied only when the whole import is one root file and the
                // cabinet keeps a preview cache for it.
                if (this.m_importRootSourceList.Count == 1)
                {
                    if (DtFileType.File.Equals(this.m_importRootSourceList[0].FileType))
                    {
                        if (this.Cabinet.IsPreviewWithCache(i_fileName))
                        {
                            CDtItem destinationFileItem = this.Cabinet.GetItem(null, null, originatingParentPathItem);
                            this.Cabinet.CopyUpdateCacheMngFile(i_fileName, destinationFileItem);
                        }
                    }
                }

                CDtDefines.Logger.LogComment(15u, "FileImport:{0} {1} -> {2} at {3}", this.ImportType, i_fileName, newDestinationFile, this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCabinet"));

                return result;
            }
            finally
            {
                // The refresh item is rebuilt from getItemFileName, so it points at the renamed
                // name when the file was stored under another name.
                if (isUpdate && (this.m_updateNavigationFileListView != null) && (i_hierarchical == 0))
                {
                    o_targetUpdateFileItem = this.getFileItem(this.m_upLoadTargetList[0], getItemFileName, i_hierarchical, DtItemType.FILE);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCabinet"), "ImportFileName = {0}", i_fileName);
            }
        }

        /// <summary>
        /// Import to a category single file
        /// </summary>
        /// <param name="i_fileName">Import file path</param>
        /// <param name="i_hierarchical">Import hierarchy</param>
        /// <param name="io_resultData">Result data.</param>
        /// <param name="o_targetUpdateFileItem">Item updated for a destination file list.</param>
        /// <returns>Processing result</returns>
        private DtResultLoopType importSingleFileToCategory(string i_fileName, int i_hierarchical, CDtResultData io_resultData, ref CDtItem o_targetUpdateFileItem)
        {
            // Imports one file into a library category by creating a new item, overwriting the
            // library original found from export TempData, or converting with item properties.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCategory"), "ImportFileName = {0}", i_fileName);

            CDtItem categoryImportItem = null;
            bool isUpdate = false;

            try
            {
                this.Worker.ReportProgress(0, Path.GetFileName(i_fileName));
                // A fresh category import item is created under the first upload target; it is
                // replaced when an existing library item is overwritten.
                categoryImportItem = CDtCommonDataUtility.CreateCategoryImportFileItem(this.m_upLoadTargetList[0].ViewItem);
                CDtItem importedItem = null;
                bool isImportedByConvert = false;

                if (this.m_convertItemProperties != null)
                {
                    if (DtImportType.Convert == this.ImportType)
                    {
                        DtCommandId commandId = this.CommandParameter.CallingId;
                        // ImportCommandAddedToCategory converts as multiple documents; every other
                        // calling command converts a single document.
                        DtCategoryImporterMode imporerterMode = DtCommandId.ImportCommandAddedToCategory.Equals(commandId) ?
                            DtCategoryImporterMode.ConvertMultipleDocuments : DtCategoryImporterMode.ConvertDocument;
                        importedItem = this.importCategory(imporerterMode, i_fileName, categoryImportItem, this.m_convertItemProperties, true, null);
                        isImportedByConvert = true;
                    }
                }

                if (!isImportedByConvert)
                {
                    bool isCreateDestItem = true;

                    if (DtImportType.OverwriteOriginalFileBrowserLib == this.ImportType)
                    {
                        CDtItem uploadTarget;

                        // When the original library item cannot be found, a new item is created
                        // instead of overwriting.
                        if (this.canOverwriteOriginalFileBrowserLib(i_fileName, out uploadTarget))
                        {
                            CDtFileItem destFileItem = uploadTarget as CDtFileItem;

                            // You cannot import to check out file to library.
                            // So, Error occurs since this file is checked out.
                            if (!string.IsNullOrEmpty(destFileItem.CheckoutUser) && !destFileItem.IsMyCheckoutFile)
                            {
                                io_resultData.Result = DtResultType.Failure;
                                io_resultData.ErrorType = DtResultErrorType.Warning;
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0018", this.Cabinet.GetDisplayItemName(destFileItem.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                                return DtResultLoopType.Break;
                            }

                            isCreateDestItem = false;
                            categoryImportItem = uploadTarget;
                        }
                    }

                    // Cancellation here stops the loop without changing the result;
                    // RunWorkerSync's finally turns it into Cancel.
                    if (this.Worker.CancellationPending)
                    {
                        return DtResultLoopType.Break;
                    }

                    if (isCreateDestItem)
                    {
                        importedItem = this.importCategory(DtCategoryImporterMode.Import, i_fileName, categoryImportItem, null, true, null);
                    }
                    else
                    {
                        // With check-in management the existing item is checked out first; a
                        // failed checkout ends the loop with that result.
                        if (this.Cabinet.CheckinManagement)
                        {
                            io_resultData.SetResultData(this.DoCheckOut(categoryImportItem));

                            if (!DtResultType.Success.Equals(io_resultData.Result))
                            {
                                return DtResultLoopType.Break;
                            }
                        }

                        importedItem = this.importCategory(DtCategoryImporterMode.Upload, i_fileName, categoryImportItem, null, true, null);
                    }
                }

                if (importedItem == null)
                {
                    // An external application ended importing.
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // The imported item replaces the target so the recorded path, cache copy and
                // refresh use its actual location.
                categoryImportItem = importedItem;
                isUpdate = true;

                // UploadFilePath ProcessingState Input processing state report
                this.m_importFilePathList.Add(categoryImportItem.Location);

                if (this.m_importRootSourceList.Count == 1)
                {
                    if (DtFileType.File.Equals(this.m_importRootSourceList[0].FileType))
                    {
                        if (this.Cabinet.IsPreviewWithCache(i_fileName))
                        {
                            CDtItem destinationFileItem = this.Cabinet.GetItem(null, null, categoryImportItem);
                            this.Cabinet.CopyUpdateCacheMngFile(i_fileName, destinationFileItem);
                        }
                    }
                }

                CDtDefines.Logger.LogComment(15u, "FileImport:{0} {1} -> {2} at {3}", this.ImportType, i_fileName, categoryImportItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCategory"));
                return DtResultLoopType.Proceed;
            }
            finally
            {
                // At top level with a refresh delegate, the imported item itself becomes the
                // refresh target.
                if (isUpdate && (this.m_updateNavigationFileListView != null) && (i_hierarchical == 0))
                {
                    o_targetUpdateFileItem = categoryImportItem;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("importSingleFileToCategory"), "ImportFileName = {0}", i_fileName);
            }
        }

        /// <summary>
        /// Since requisition of application source of this skin is important, false is returned when GetItem cannot be carried out.
        /// </summary>
        /// <param name="i_fileName">i_fileName</param>
        /// <param name="o_uploadTargetItem">o_uploadTargetItem</param>
        /// <returns>o_uploadTargetItem</returns>
        private bool canOverwriteOriginalFileBrowserLib(string i_fileName, out CDtItem o_uploadTargetItem)
        {
            // Returns true only in overwrite-original mode when the export entry for this file has
            // TempData that resolves to an existing library item.
            if (!DtImportType.OverwriteOriginalFileBrowserLib.Equals(this.ImportType))
            {
                o_uploadTargetItem = null;
                return false;
            }

            // Matches ignoring case; SingleOrDefault throws when more than one entry matches the
            // same path.
            CDtExportFileData targetFile = this.EditorBatesNumberExportFileDataList.SingleOrDefault(x => x.FilePath.Equals(i_fileName, System.StringComparison.OrdinalIgnoreCase));

            if ((targetFile == null) || (targetFile.TempData == null))
            {
                o_uploadTargetItem = null;
                return false;
            }

            string libraDir = CDtFileCacheManager.GetCacheFolderLibraryAddress(targetFile.TempData as string);

            if (string.IsNullOrEmpty(libraDir))
            {
                o_uploadTargetItem = null;
                return false;
            }

            try
            {
                // A missing library item logs the exception and returns false, so the caller
                // creates a new item.
                o_uploadTargetItem = this.Cabinet.GetItem(null, null, CDtCommonDataUtility.CreateFileItem(libraDir));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                o_uploadTargetItem = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// i_Object,i_fileName,i_Hierarchicalを使ってIDtItemを作るメソッド
        /// </summary>
        /// <param name="i_object">Instance of CDtTreeItemViewModel</param>
        /// <param name="i_fileName">Import file path</param>
        /// <param name="i_hierarchical">Import hierarchy</param>
        /// <param name="i_itemType">Item type</param>
        /// <returns>Targeted item</returns>
        private CDtItem getFileItem(object i_object, string i_fileName, int i_hierarchical, DtItemType i_itemType)
        {
            // Builds the destination from the upload target's address plus the last i_hierarchical
            // + 1 segments of the source path joined with '/'.
            string itemObject = CDtBrowserPathUtility.ConcatSeparator((i_object as CDtTreeItemViewModel).ViewItem.Address);  // ドライブパス +＼
            string pathName = string.Empty;
            string[] name = i_fileName.Split(Path.DirectorySeparatorChar);
            // Example: "D:\src\A\b.txt" splits into four segments; with hierarchy 1 the loop
            // starts at index 2 and yields "A/b.txt", while hierarchy 0 yields only "b.txt".
            for (int overwriteNameLevelOfTree = name.Length - i_hierarchical - 1; overwriteNameLevelOfTree < name.Length; overwriteNameLevelOfTree++)
            {
                if (string.IsNullOrEmpty(pathName))
                {
                    pathName += name[overwriteNameLevelOfTree];
                }
                else
                {
                    pathName += "/" + name[overwriteNameLevelOfTree];
                }
            }

            string targetFilePath = itemObject + pathName;

            // replaces and returns the parent directory that is not able to be created in \ with phisical path of /.
            targetFilePath = this.ConvertParentFolderPath(targetFilePath, i_itemType);
            return CDtCommonDataUtility.CreateItem(targetFilePath, i_itemType);
        }

        /// <summary>
        /// A same item upload takes place.
        /// </summary>
        /// <param name="i_fileItem">File to upload</param>
        /// <param name="i_fileName">Import file path</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">Did you select Yes to overwrite confirmation dialog?</param>
        /// <param name="io_resultData">Result data.</param>
        /// <param name="o_checkInCompleted">If true, CheckIn was already completed.</param>
        /// <param name="o_newDestinationFile">Newly determined storing destination file path.</param>
        /// <param name="o_newFileItem">Newly determined destination file item.</param>
        /// <param name="o_getItemFileName">CDtItem.GetItemを使う為のファイル名(オリジナル⇒左記で作成した繰り返しが起きない
        /// ファイル名⇒CDtDuplicatedAndRenamedExceptionで得た名前)</param>
        /// <returns>Processing result</returns>
        private DtResultLoopType uploadDuplicated(CDtItem i_fileItem, string i_fileName, bool i_folderOverwriteConfirmDialogYesFlag, CDtResultData io_resultData, ref bool o_checkInCompleted, ref string o_newDestinationFile, ref CDtItem o_newFileItem, ref string o_getItemFileName)
        {
            // Handles an existing destination file: refuses items checked out by others, asks the
            // user unless already answered, then either uploads under a numbered name or
            // overwrites in place.
            CDtItem destinationItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, i_fileItem);
            CDtFileItem destinationFile = destinationItem as CDtFileItem;

            // Checked before cancellation, so a checkout conflict is reported as a failure even
            // when cancel is pending.
            if (!string.IsNullOrEmpty(destinationFile.CheckoutUser) && !destinationFile.IsMyCheckoutFile)
            {
                // The destination is checked out by another user, so it cannot be overwritten.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0018", destinationItem.FileLeafName, errorCode);
                return DtResultLoopType.Break;
            }

            // Cancellation returns Break without marking the result; RunWorkerSync's finally sets
            // Cancel.
            if (this.Worker.CancellationPending)
            {
                return DtResultLoopType.Break;
            }

            bool isSave;

            // The prompt is skipped when Yes to all was chosen or both-save applies.
            // Check-in-managed cabinets use the inherited FileOverwriteConfirm; other cabinets use
            // displayOverwriteConformDialog.
            if (!this.IsSelectedAllYesFileOverwriteDialog && !this.IsBothSaveWithoutConfirm)
            {
                DtResultLoopType isAno = DtResultLoopType.Proceed;

                if (this.Cabinet.CheckinManagement)
                {
                    // displays overwriting confirmation dialog box in case of upload.
                    isAno = this.FileOverwriteConfirm(destinationItem, i_fileItem, true, i_folderOverwriteConfirmDialogYesFlag, this.Cabinet);
                }
                else
                {
                    // displays overwriting confirmation-dialog box in ordinary upload.
                    isAno = this.displayOverwriteConformDialog(i_fileName, i_fileItem, destinationItem, i_folderOverwriteConfirmDialogYesFlag);
                }

                // Skip skips just this file. Break means the user cancelled, and the
                // result is marked UserCancel.
                if (!DtResultLoopType.Proceed.Equals(isAno))
                {
                    if (DtResultLoopType.Break.Equals(isAno))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                    }

                    return isAno;
                }
            }

            isSave = false;

            // When the folder overwrite was already confirmed, the folder dialog's checkbox
            // decides; otherwise the file dialog's checkbox does.
            if (i_folderOverwriteConfirmDialogYesFlag)
            {
                isSave = this.IsCheckedFolderOverwriteConfirmDialog;
            }
            else
            {
                isSave = this.IsCheckedFileOverwriteDialog;
            }

            if (isSave)
            {
                // Tries numbered destinations starting at 2. The probe treats an existing item as
                // a duplicate for direct-reference or check-in-managed cabinets, or when the type
                // matches; a differently typed item in other cabinets does not block the name.
                uint renameNo = 2;
                bool doExit = false;

                do
                {
                    // A destination with a duplicate avoidance number is created.
                    CDtItem noOverwriteDestItem = CDtCopyMoveCommon.GetNoOverwriteDestItem(i_fileItem, renameNo, string.Empty, DragDropEffects.Move);

                    try
                    {
                        // It is checked whether an item already exists at the renamed destination.
                        try
                        {
                            CDtItem itemSameCommitmentFile = CDtCommonDataUtility.CreateItem(noOverwriteDestItem.Location);
                            CDtItem itemSameCommitmentFolder = this.Cabinet.GetItem(null, null, itemSameCommitmentFile);

                            if (this.Cabinet.FileDirectReference || this.Cabinet.CheckinManagement || itemSameCommitmentFolder.FileType.Equals(noOverwriteDestItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwriteDestItem.Location);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                            // nothing is carried out here.
                        }

                        // The loop ends only after an upload succeeds; any exception other than
                        // CDtDuplicatedException leaves the method.
                        if (this.m_convertItemProperties != null)
                        {
                            if (DtImportType.Convert == this.ImportType)
                            {
                                this.Cabinet.Upload(i_fileName, noOverwriteDestItem, false, false, this.m_convertItemProperties, true, this.LogicViewModel, false, null);
                            }
                            else
                            {
                                this.Cabinet.Upload(i_fileName, noOverwriteDestItem, false, false, null, true, this.LogicViewModel, false, null);
                            }
                        }
                        else
                        {
                            this.Cabinet.Upload(i_fileName, noOverwriteDestItem, false, false, null, true, this.LogicViewModel, false, null);
                        }

                        // It decides from the uploaded item whether CheckIn processing is still necessary.
                        if (!this.Cabinet.RequireCheckout)
                        {
                            CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, noOverwriteDestItem) as CDtFileItem;

                            if (!fileItem.IsMyCheckoutFile || this.DisplayPropertyException)
                            {
                                o_checkInCompleted = true;
                            }
                        }

                        // The outputs move the caller's destination, refresh lookup and monitor
                        // path to the numbered name.
                        o_newDestinationFile = noOverwriteDestItem.Location;
                        o_newFileItem = noOverwriteDestItem;

                        // The file name used for GetItem is changed to the duplicate avoidance file name.
                        o_getItemFileName = string.Format(Thread.CurrentThread.CurrentCulture, @"{0}\{1}", Path.GetDirectoryName(i_fileName), Path.GetFileName(noOverwriteDestItem.Location));

                        // upload file path scheme processing in a state, sets an input
                        this.m_importFilePathList.Add(o_newDestinationFile);
                        doExit = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        renameNo++;
                    }
                }
                while (!doExit);
            }
            else
            {
                // Since data will be overwritten when upload is carried out, it checks out and locks it.
                if (this.Cabinet.CheckinManagement)
                {
                    // Overwriting a check-in-managed file checks it out first; a failed checkout
                    // ends the loop with that result.
                    io_resultData.SetResultData(this.DoCheckOut(i_fileItem));

                    if (!DtResultType.Success.Equals(io_resultData.Result))
                    {
                        return DtResultLoopType.Break;
                    }
                }

                if (this.m_convertItemProperties != null)
                {
                    if (DtImportType.Convert == this.ImportType)
                    {
                        // These overwrite uploads pass true as the third argument, unlike every
                        // other upload in this class.
                        this.Cabinet.Upload(i_fileName, i_fileItem, true, false, this.m_convertItemProperties, true, this.LogicViewModel, false, null);
                    }
                    else
                    {
                        this.Cabinet.Upload(i_fileName, i_fileItem, true, false, null, true, this.LogicViewModel, false, null);
                    }
                }
                else
                {
                    this.Cabinet.Upload(i_fileName, i_fileItem, true, false, null, true, this.LogicViewModel, false, null);
                }
            }

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Since the model does not have the knowledge of Save As, it should use the return value of displayOverwriteConfirm Dialog.
        /// </summary>
        /// <param name="i_fileName">Target file name</param>
        /// <param name="i_fileItem">Source item</param>
        /// <param name="i_updateSourceItem">Destination item</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">For upload to a file.</param>
        /// <returns>return value</returns>
        private DtResultLoopType displayOverwriteConformDialog(string i_fileName, CDtItem i_fileItem, CDtItem i_updateSourceItem, bool i_folderOverwriteConfirmDialogYesFlag)
        {
            // Returns Proceed when overwriting may go on, Skip to pass over this file, or Break to
            // stop the loop.
            if (this.Worker.CancellationPending)
            {
                return DtResultLoopType.Break;
            }

            // When overwrite confirmation is turned off, every overwrite confirmation is treated as already answered.
            if (!CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
            {
                // IsCheckedFileOverwriteDialog becoming true makes uploadDuplicated save a
                // numbered copy instead of overwriting.
                this.IsSelectedAllYesFileOverwriteDialog = true;
                this.IsSelectedAllYesFolderOverwriteConfirmDialog = true;
                this.IsCheckedFileOverwriteDialog = true;
                this.IsCheckedFolderOverwriteConfirmDialog = true;
            }

            // The dialog is shown only when neither Yes to all nor a confirmed folder overwrite
            // already answers the question.
            if (!this.IsSelectedAllYesFileOverwriteDialog && !i_folderOverwriteConfirmDialogYesFlag)
            {
                FileInfo uploadSrcFileInfo = new FileInfo(i_fileName);
                OverwriteConfirmDialogDelegate overwriteConfirmDialogDelegate = this.overwriteConfirmDialog;
                // The dialog runs on the UI thread through the agent; the returned list holds the
                // dialog result first and the checkbox state second.
                List<object> returnObject = this.LogicViewModel.Agent.Invoke(overwriteConfirmDialogDelegate, i_fileItem, i_fileName, i_updateSourceItem, uploadSrcFileInfo, this.IsCheckedFileOverwriteDialog) as List<object>;

                if (returnObject[0].Equals(DtBrowserDialogResult.Yes) || returnObject[0].Equals(DtBrowserDialogResult.AllYes))
                {
                    // When Apply all is selected, the overwrite confirmation dialog is skipped hereafter.
                    if (returnObject[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        this.IsSelectedAllYesFileOverwriteDialog = true;
                    }

                    // A non-bool second entry leaves the checkbox flag unchanged.
                    bool? isNoOverwriteCheckBoxChecked = returnObject[1] as bool?;

                    if (isNoOverwriteCheckBoxChecked != null)
                    {
                        this.IsCheckedFileOverwriteDialog = (bool)isNoOverwriteCheckBoxChecked;
                    }
                }
                else
                {
                    // Cancel skips only this file (Skip). Any other non-overwrite answer ends
                    // the loop.
                    if (returnObject[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        return DtResultLoopType.Skip;
                    }
                    else
                    {
                        // Any answer other than Yes, Yes to all or Cancel stops the loop with
                        // Break, which uploadDuplicated turns into a Cancel result.
                        return DtResultLoopType.Break;
                    }
                }
            }

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Display_Overwrite_Confirm_Dialog
        /// </summary>
        /// <param name="i_fileItem">CDtItem</param>
        /// <param name="i_sourcePath">i_sourcePath</param>
        /// <param name="i_updateSourceItem">CDtItem</param>
        /// <param name="i_fileInfo">FileInfo</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">Whether create and overwrite 避 check box is checked.</param>
        /// <returns>return value</returns>
        private IList<object> overwriteConfirmDialog(CDtItem i_fileItem, string i_sourcePath, CDtItem i_updateSourceItem, FileInfo i_fileInfo, bool i_isCheckedNoOverwriteCheckBox)
        {
            // The dialog reads a fixed 13-slot array; slots 2 and 4 always stay null.
            object[] arguments = new object[13];
            arguments[0] = Path.GetFileName(i_fileItem.Location);

            // When only one file is imported, the plural selection is not displayed.
            if (!this.IsFilePlural)
            {
                // Slots 1 and 3 are set to false only for a single-file import; for plural imports
                // they stay null.
                arguments[1] = false;
                arguments[3] = false;
            }

            // One icon is chosen from the source path and used for both slots 5 and 8, falling
            // back to the file's large icon when no shortcut icon exists.
            ImageSource shortcutIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_sourcePath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");

            if (shortcutIcon != null)
            {
                arguments[5] = shortcutIcon;
            }
            else
            {
                arguments[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_sourcePath);
            }

            // Slots 6 and 7 describe the existing destination item, and slots 9 and 10 the local
            // source file.
            arguments[6] = i_updateSourceItem.FileSize;
            arguments[7] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_updateSourceItem.Modified);

            if (shortcutIcon != null)
            {
                arguments[8] = shortcutIcon;
            }
            else
            {
                arguments[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_sourcePath);
            }

            arguments[9] = i_fileInfo.Length;
            arguments[10] = i_fileInfo.LastWriteTime;
            arguments[11] = i_isCheckedNoOverwriteCheckBox;
            arguments[12] = false;

            CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null, arguments);
            CDtCabinetFileOverwriteConfirmDialog overwriteConfirmDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), dialogData) as CDtCabinetFileOverwriteConfirmDialog;
            DtBrowserDialogResult result = overwriteConfirmDialog.ShowDialog();

            // The checkbox state after closing replaces the passed value only when it has a value.
            if (overwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = overwriteConfirmDialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            return new List<object> { result, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// Create folder
        /// </summary>
        /// <param name="i_folderPath">Folder path</param>
        /// <param name="i_hierarchical">Creation hierarchy</param>
        /// <param name="io_resultData">Result data.</param>
        /// <param name="io_folderOverwriteConfirmDialogYesFlag">true if confirming overwriting for a folder has been selected.</param>
        /// <returns>Processing result</returns>
        private DtResultLoopType createFolder(string i_folderPath, int i_hierarchical, CDtResultData io_resultData, ref bool io_folderOverwriteConfirmDialogYesFlag)
        {
            // Creates the destination folder for one source folder, resolving a duplicate by
            // reusing it, skipping a different type, asking the user or creating a numbered copy.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createFolder"), "ImportFolderName = {0}", i_folderPath);
                CDtItem itemFolder = this.getFileItem(this.m_upLoadTargetList[0], i_folderPath, i_hierarchical, DtItemType.FOLDER);

                try
                {
                    // Folder create
                    this.Cabinet.CreateFolder(itemFolder);
                }
                catch (CDtDuplicatedException)
                {
                    // Cancellation is checked only when the folder already exists, turning the
                    // result into Cancel.
                    if (this.Worker.CancellationPending)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // When an item of another type with the same name exists, the folder is skipped.
                    if (!this.IsSameFileType(itemFolder, this.ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    // Check for overwriting-a-folder-confirmation-processing.
                    DtResultLoopType displayOverwriteConformDialogResult = this.FolderOverwriteConfirm(itemFolder, ref io_folderOverwriteConfirmDialogYesFlag);

                    // Is judged as to the result of confirmation processing overall.
                    if (!DtResultLoopType.Proceed.Equals(displayOverwriteConformDialogResult))
                    {
                        // Only Break marks the result as Cancel; Skip passes over this folder with
                        // its content.
                        if (DtResultLoopType.Break.Equals(displayOverwriteConformDialogResult))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }

                        return displayOverwriteConformDialogResult;
                    }

                    // When "ReturnOverwriteConfirmationFolder" chooses not to overwrite it.
                    if (this.IsCheckedFolderOverwriteConfirmDialog)
                    {
                        // The numbered folder replaces itemFolder, whose location is written to
                        // the log line below.
                        itemFolder = this.createFolderNoOverwrite(itemFolder, DragDropEffects.Move);
                    }
                }

                CDtDefines.Logger.LogComment(15u, "FileImport:{0} {1} -> {2} at {3}", this.ImportType, i_folderPath, itemFolder.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("createFolder"));
                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createFolder"), "ImportFileName = {0}", i_folderPath);
            }
        }

        /// <summary>
        /// Check import file list
        /// </summary>
        /// <param name="i_checkItemList">Check target list</param>
        /// <returns>Import file list</returns>
        private List<CDtCopyItemData> checkImportItemList(List<CDtCopyItemData> i_checkItemList)
        {
            // Keeps only children found in the snapshot; each match consumes its snapshot entry.
            List<CDtCopyItemData> retCopyItemList = new List<CDtCopyItemData>();

            foreach (CDtCopyItemData checkItem in i_checkItemList)
            {
                if (this.isContainsCopyData(checkItem.FilePath, this.m_importFileFolderList))
                {
                    retCopyItemList.Add(checkItem);
                }
            }

            return retCopyItemList;
        }

        /// <summary>
        /// Check if it is the included import object file
        /// </summary>
        /// <param name="i_checkFilePath">Check file path</param>
        /// <param name="i_listItemData">Import list</param>
        /// <returns>If it is within import object list, it is true.</returns>
        private bool isContainsCopyData(string i_checkFilePath, CDtListItemData i_listItemData)
        {
            bool contains = false;

            // A match is removed from the list, so the same path is accepted only once.
            if (i_listItemData.ItemList.Contains(i_checkFilePath))
            {
                // Delete and return acquired acquired file path list, since it exists.
                i_listItemData.RemoveItem(i_checkFilePath);
                contains = true;
            }
            else
            {
                // consider the folder part as a lower floor.
                foreach (CDtListItemData data in i_listItemData.FolderDataList)
                {
                    if (this.isContainsCopyData(i_checkFilePath, data))
                    {
                        contains = true;
                        break;
                    }
                }
            }

            return contains;
        }
        #endregion

        #region Seの定義

        /// <summary>
        /// Delegate that shows the overwrite confirmation dialog on the UI thread.
        /// </summary>
        /// <param name="i_fileItem">Destination file information of the data used for the overwrite decision.</param>
        /// <param name="i_sourcePath">Upload source file path of the data.</param>
        /// <param name="i_updateSourceItem">Update source file information of the data (FileItem information is included in the return value.)</param>
        /// <param name="i_fileInfo">Upload source file information of the data.</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">Whether create and overwrite 避 check box is checked.</param>
        /// <returns>Dialog overwriting confirmation result</returns>
        private delegate IList<object> OverwriteConfirmDialogDelegate(CDtItem i_fileItem, string i_sourcePath, CDtItem i_updateSourceItem, FileInfo i_fileInfo, bool i_isCheckedNoOverwriteCheckBox);

        /// <summary>
        /// Delegate for select import items
        /// </summary>
        private delegate void selectImportItemsDelegate();
        #endregion
    }
}
