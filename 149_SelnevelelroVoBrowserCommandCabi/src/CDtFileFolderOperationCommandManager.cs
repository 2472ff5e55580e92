/*
 * Answers and carries out the cabinet browser's file and folder commands: import, cut, copy,
 * paste, duplicate, new folder, shortcut creation, delete and two address-bar commands. CanExecute
 * and Execute each branch on the command ID to a private check or action, and an ID with no branch
 * yields null. Most checks read browser state through LogicViewModel, which InitializeMember must
 * set first. Cut and copy put a data object under the custom "BrowserDataFormat" key on the
 * clipboard and record cut items per browser; paste reads it back, checks the target and clears a
 * cut afterwards. Duplicate and delete build the same data object without touching the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Library.UI;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtFileFolderOperationCommandManager
    /// </summary>
    public class CDtFileFolderOperationCommandManager : IDtCommandManager
    {
        /// <summary>
        /// Retry count.
        /// </summary>
        private const int RETRYCOUNTS = 10;

        /// <summary>
        /// Wait in milliseconds between retries.
        /// </summary>
        private const int RETRYDELAY = 100;

        #region Private Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of the CDtFileFolderOperationCommandManager class.
        /// </summary>
        internal CDtFileFolderOperationCommandManager()
        {
        }
        #endregion

        #region Public Property

        /// <summary>
        /// Gets or sets LogicViewModel
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }
        #endregion

        #region IDtCommandManager Communication

        /// <summary>
        /// This method initializes member.
        /// </summary>
        /// <param name="i_logicViewModel">i_logicViewModel</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Stores the view model that most checks and actions below read through
            // LogicViewModel.Agent; until this runs the property is null and any of those paths
            // that dereference it will throw.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// This method is CanExecute command.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>True is Executable</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Stays null when the ID matches no branch below, telling the caller that this manager
            // has no answer for that command; an ID that does match gets true or false from its
            // check.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            // CanScanExec is the input manager's check before a scan registers its files into the
            // current folder (CDtScanExecuteCommand.isImport repeats this import rule).
            if ((DtCommandId.DocumentImport.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteImport.Equals(i_commandParameter.Id)
                || DtCommandId.CanScanExec.Equals(i_commandParameter.Id)))
            {
                // DocumentImport, DtFunc_ExecuteImport and CanScanExec share one rule here, but
                // only the first two have a branch in Execute, so Execute returns null for
                // CanScanExec.
                result = this.canExecuteImportCommand(i_commandParameter);
            }
            else if (DtCommandId.Cut.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteItemCutCommand(i_commandParameter);
            }
            else if (DtCommandId.Copy.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteItemCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.Paste.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteItemPasteCommand(i_commandParameter);
            }
            else if (DtCommandId.Duplicate.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteItemReproduceCommand(i_commandParameter);
            }
            else if ((DtCommandId.FolderCreate.Equals(i_commandParameter.Id) || DtCommandId.PropertyNew.Equals(i_commandParameter.Id)))
            {
                result = this.canExecuteFolderCreateCommand(i_commandParameter);
            }
            else if (DtCommandId.ShortcutCreate.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteShortcutCreateCommand(i_commandParameter);
            }
            else if ((DtCommandId.Delete.Equals(i_commandParameter.Id) || DtCommandId.PropertyDelete.Equals(i_commandParameter.Id)))
            {
                result = this.canExecuteItemDeleteCommand(i_commandParameter);
            }
            else if (DtCommandId.CompleteItemDeleteCommand.Equals(i_commandParameter.Id))
            {
                // Delete, PropertyDelete and CompleteItemDeleteCommand share one check; they
                // differ only in the completeness flag that Execute passes to
                // executeItemDeleteCommand.
                result = this.canExecuteItemDeleteCommand(i_commandParameter);
            }
            else if (DtCommandId.AddressBarShortcutStartCommand.Equals(i_commandParameter.Id))
            {
                // Both address-bar commands are enabled whatever the browser state; their execute
                // methods test the arguments and, for the shortcut start, whether the browser is
                // busy.
                result = CDtFileFolderOperationCommandManager.canExecuteAddressBarShortcutStartCommand();
            }
            else if (DtCommandId.AddressBarByIwcFilePathCommand.Equals(i_commandParameter.Id))
            {
                result = CDtFileFolderOperationCommandManager.canExecuteAddressBarByIwcFilePathCommand();
            }

            return result;
        }

        /// <summary>
        /// This method is Execute command.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>When set True to processed event</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // As in CanExecute, null means the ID is not handled here; a handled ID returns the
            // bool of its action.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            // The as cast gives null when the parameter is not the List<string> generic form; both
            // address-bar actions treat a null parameter as nothing to do and return true.
            CDtCommandParameter<List<string>> commandParmForAddressBar = i_commandParameter as CDtCommandParameter<List<string>>;

            if ((DtCommandId.DocumentImport.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteImport.Equals(i_commandParameter.Id)))
            {
                result = this.executeImportCommand(i_commandParameter);
            }
            else if (DtCommandId.Cut.Equals(i_commandParameter.Id))
            {
                result = this.executeItemCutCommand(i_commandParameter);
            }
            else if (DtCommandId.Copy.Equals(i_commandParameter.Id))
            {
                result = this.executeItemCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.Paste.Equals(i_commandParameter.Id))
            {
                result = this.executeItemPasteCommand(i_commandParameter);
            }
            else if (DtCommandId.Duplicate.Equals(i_commandParameter.Id))
            {
                result = this.executeItemReproduceCommand(i_commandParameter);
            }
            else if ((DtCommandId.FolderCreate.Equals(i_commandParameter.Id) || DtCommandId.PropertyNew.Equals(i_commandParameter.Id)))
            {
                result = this.executeFolderCreateCommand(i_commandParameter);
            }
            else if (DtCommandId.ShortcutCreate.Equals(i_commandParameter.Id))
            {
                result = this.executeShortcutCreateCommand(i_commandParameter);
            }
            else if ((DtCommandId.Delete.Equals(i_commandParameter.Id) || DtCommandId.PropertyDelete.Equals(i_commandParameter.Id)))
            {
                // false here and true below choose whether FileItemDelete is told to delete
                // completely; the flag has no effect on the recycle-bin, working-folder,
                // checkout-folder, search-condition or category-search paths.
                result = this.executeItemDeleteCommand(i_commandParameter, false);
            }
            else if (DtCommandId.CompleteItemDeleteCommand.Equals(i_commandParameter.Id))
            {
                result = this.executeItemDeleteCommand(i_commandParameter, true);
            }
            else if (DtCommandId.AddressBarShortcutStartCommand.Equals(i_commandParameter.Id))
            {
                result = this.executeAddressBarShortcutStartCommand(commandParmForAddressBar);
            }
            else if (DtCommandId.AddressBarByIwcFilePathCommand.Equals(i_commandParameter.Id))
            {
                result = this.executeAddressBarByIwcFilePathCommand(commandParmForAddressBar);
            }

            return result;
        }

        /// <summary>
        /// This method is GetActionCommand.
        /// </summary>
        /// <param name="i_actionCommandType">Action Command Type</param>
        /// <param name="i_args">When optional</param>
        /// <returns>Action Command</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // This manager offers no action commands: every type and argument list gets null.
            return null;
        }

        /// <summary>
        /// Get SubCommand Manager
        /// </summary>
        /// <param name="i_subCommandManagerType">Sub Command Manager Type</param>
        /// <returns>Sub Command Manager</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // No sub command managers exist under this manager, so every requested type gets null.
            return null;
        }
        #endregion

        #region Privates CanExecute

        /// <summary>
        /// This method is canExecuteImportCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <returns>True is Executable</returns>
        private bool canExecuteImportCommand(CDtCommandParameter i_commandParameter)
        {
            // Import is refused while an edit is in progress, in a search browser, on
            // search-result items or when the fax library tab disables the menu.
            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            // Focused items are taken from the parameter only when the file list pane is current,
            // so with focus in the navigation pane the rule falls back to checkViewItem on the
            // selected node.
            IList<IDtViewItemInfo> fileListFocusedItems = null;
            if (DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
            {
                if (i_commandParameter != null)
                {
                    fileListFocusedItems = i_commandParameter.TargetItems;
                }
            }

            if (DtBrowserType.Search.Equals(i_commandParameter.BrowserType))
            {
                return false;
            }

            if (fileListFocusedItems != null && fileListFocusedItems.Count > 0 && fileListFocusedItems[0].IsSearchResult)
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            if (fileListFocusedItems == null || fileListFocusedItems.Count < 1)
            {
                // With no file-list selection the decision rests on the selected navigation node
                // alone.
                return CDtFileFolderOperationCommandManager.checkViewItem(this.LogicViewModel);
            }

            CDtTreeItemViewModel lastTreeItem = null;
            foreach (IDtViewItemInfo fileListViewItem in fileListFocusedItems)
            {
                // Each item is checked against the file list's parent node; that node must be
                // non-null and, compared by reference through lastTreeItem, the same for every
                // item.
                CDtTreeItemViewModel parentTreeItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                if (!CDtFileFolderOperationCommandManager.checkFileListViewItem(fileListViewItem, parentTreeItem))
                {
                    return false;
                }

                if (lastTreeItem == null)
                {
                    lastTreeItem = parentTreeItem;
                }

                if (parentTreeItem == null)
                {
                    return false;
                }

                if (lastTreeItem != parentTreeItem)
                {
                    return false;
                }

                lastTreeItem = parentTreeItem;
            }

            // Reached only when every focused item passed; e.g. two file items under an ordinary
            // folder node give true, while a CDtSite among them gives false at its first check.
            return true;
        }

        /// <summary>
        /// checkViewItem
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>true; cut and paste is possible</returns>
        private static bool checkViewItem(CDtLogicViewModel i_logicViewModel)
        {
            // Rejects import into a missing node or into a recycle bin, checkout folder, working
            // folder, site or unconfirmed root node; because the tests use is, subclasses of these
            // types are rejected too, and any other node type passes.
            CDtTreeItemViewModel treeViewItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if (treeViewItem == null)
            {
                return false;
            }

            if (treeViewItem.ViewItem is CDtRecycleBin)
            {
                return false;
            }

            if (treeViewItem.ViewItem is CDtCheckoutFolder)
            {
                return false;
            }

            if (treeViewItem.ViewItem is CDtWorkingFolder)
            {
                return false;
            }

            if (treeViewItem.ViewItem is CDtSite)
            {
                return false;
            }

            // 入力保留フォルダはカット＆ペーストできない
            if (treeViewItem.ViewItem is CDtUnconfirmedRootItemInfo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// checkFileListViewItem
        /// </summary>
        /// <param name="i_fileListViewItem">File list view item</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">Parent navigation pane directory item</param>
        /// <returns>True is Executable</returns>
        private static bool checkFileListViewItem(IDtViewItemInfo i_fileListViewItem, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem)
        {
            // Order matters: site, cabinet and recycle-bin item wrappers fail first, a
            // CDtRecycleBin item passes at once without the parent checks, working-folder items
            // then fail, and only after that must the parent node exist and not be a checkout
            // folder.
            if (i_fileListViewItem is CDtSite)
            {
                return false;
            }

            if (i_fileListViewItem is CDtCabinet)
            {
                return false;
            }

            if (i_fileListViewItem is CDtRecycleBinItemWrapper)
            {
                return false;
            }

            if (i_fileListViewItem is CDtRecycleBin)
            {
                return true;
            }

            // コピペ不可:ワーキングフォルダは不可
            if (i_fileListViewItem is CDtWorkingFolderItem)
            {
                return false;
            }

            if (i_parentNavigationPaneDirectoryItem == null)
            {
                return false;
            }

            if (i_parentNavigationPaneDirectoryItem.ViewItem is CDtCheckoutFolder)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Privates Execute

        /// <summary>
        /// This method is executeImportCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <returns>Result is Executed</returns>
        private bool executeImportCommand(CDtCommandParameter i_commandParameter)
        {
            // The using block disposes the dialog after the finally block below has logged the
            // result.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                bool result = false;

                try
                {
                    // Start and end log entries name the method through reflection; the end entry
                    // sits in finally and records the result, so every exit, including an
                    // exception, is logged.
                    CDtDefines.Logger.LogLocalFunctionStart(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    if (i_commandParameter == null)
                    {
                        i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                    }

                    dialog.InitialDirectory = Environment.SpecialFolder.Desktop.ToString();

                    // 複数ファイル選択可能にする。
                    dialog.Multiselect = true;

                    // Title and filter text come from localized properties; the filter pairs the
                    // localized label with *.*, so any file can be chosen.
                    dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0023_0001");
                    string fileLabel = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0023_0002");
                    dialog.Filter = CDtBrowserUtility.GetFilterString(fileLabel, "*.*");

                    // With DereferenceLinks false a chosen .lnk shortcut is returned as its own
                    // path rather than the file it points to, so the shortcut itself is imported.
                    dialog.DereferenceLinks = false;

                    // ShowDialog blocks until the dialog closes; any result other than OK ends the
                    // command with false and nothing imported.
                    DialogResult ofdResult = dialog.ShowDialog();

                    List<string> fileNames = new List<string>();
                    if (ofdResult == DialogResult.OK)
                    {
                        foreach (string filename in dialog.FileNames)
                        {
                            fileNames.Add(filename);
                        }
                    }
                    else
                    {
                        return result;
                    }

                    IList<IDtViewItemInfo> fileListFocusedItems = null;
                    // The target choice mirrors the CanExecute rule: focused file-list items mean
                    // import into the folder the file list shows, otherwise into the selected
                    // navigation node; a null target ends with false.
                    if (DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
                    {
                        if (i_commandParameter != null)
                        {
                            fileListFocusedItems = i_commandParameter.TargetItems;
                        }
                    }

                    CDtTreeItemViewModel targetViewItem = null;
                    if (fileListFocusedItems == null || fileListFocusedItems.Count < 1)
                    {
                        targetViewItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    }
                    else
                    {
                        targetViewItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    }

                    if (targetViewItem == null)
                    {
                        return result;
                    }

                    // The shared import routine also serves shortcut creation under a different
                    // command ID; its bool becomes the command result and is logged in finally.
                    result = CDtFileFolderCommandUtility.ImportSelectedItems(this.LogicViewModel, i_commandParameter, fileNames, targetViewItem, true, DtCommandId.ImportCommand);
                    return result;
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
                }
            }
        }

        /// <summary>
        /// canExecuteItemCutCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteItemCutCommand(CDtCommandParameter i_commandParameter)
        {
            // Cut and Copy share canFileCutCopy; the kind string only changes how working-folder
            // items are judged there.
            return CDtFileFolderOperationCommandManager.canFileCutCopy(this.LogicViewModel, i_commandParameter, "Cut");
        }

        /// <summary>
        /// executeItemCutCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeItemCutCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Move marks the clipboard data as a cut. The method returns true even when
                // setClipboardData found nothing to place or could not reach the clipboard, since
                // that method logs and swallows those cases.
                CDtFileFolderOperationCommandManager.setClipboardData(i_commandParameter, this.LogicViewModel, DragDropEffects.Move);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// canExecuteItemCopyCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteItemCopyCommand(CDtCommandParameter i_commandParameter)
        {
            return CDtFileFolderOperationCommandManager.canFileCutCopy(this.LogicViewModel, i_commandParameter, "Copy");
        }

        /// <summary>
        /// executeItemCopyCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeItemCopyCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Copy also adds a file drop list when the cabinet allows direct file reference
                // (see setClipBoardExportData); true is returned whatever setClipboardData
                // managed.
                CDtFileFolderOperationCommandManager.setClipboardData(i_commandParameter, this.LogicViewModel, DragDropEffects.Copy);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This method is canExecuteItemPasteCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <returns>True is Executable</returns>
        private bool canExecuteItemPasteCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                // The checks run from plain state tests to clipboard access: a parameter, no edit
                // mode, no search-result file list, the fax tab rule, and, outside the file list
                // pane, a focused navigation item.
                if (i_commandParameter == null)
                {
                    return false;
                }

                if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
                {
                    return false;
                }

                if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
                {
                    return false;
                }

                if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
                {
                    return false;
                }

                if (!DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    if (CDtCabinetGetListCommon.GetNavigationFocusedItem(this.LogicViewModel.Agent) == null)
                    {
                        return false;
                    }
                }

                // Without the browser's own format, files placed on the clipboard by another
                // program as FileDrop enable paste with no target check; anything else disables
                // it.
                if (!Clipboard.ContainsData("BrowserDataFormat"))
                {
                    if (Clipboard.ContainsData(DataFormats.FileDrop))
                    {
                        return true;
                    }

                    return false;
                }

                IDataObject data = null;

                // COMException derives from ExternalException, so the first catch ends the check
                // at once while other ExternalExceptions are retried: index 0 to 10 allows up to
                // 11 attempts with 10 waits of 100 ms, about one second, before giving up with
                // false.
                for (int index = 0; ; index++)
                {
                    try
                    {
                        data = Clipboard.GetDataObject();
                        break;
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // When "OpenClipboard Failed" occur.
                        return false;
                    }
                    catch (System.Runtime.InteropServices.ExternalException)
                    {
                        if (index >= CDtFileFolderOperationCommandManager.RETRYCOUNTS)
                        {
                            return false;
                        }

                        Thread.Sleep(CDtFileFolderOperationCommandManager.RETRYDELAY);
                    }
                }

                // The as cast leaves null if the stored object is not CDtClipboardData;
                // checkClipboardData accepts null.
                CDtClipboardData cdtClipboardData = data.GetData("BrowserDataFormat") as CDtClipboardData;

                // Rejects browser data whose recorded source root no longer resolves to a node
                // with the same address.
                if (!CDtFileFolderOperationCommandManager.checkClipboardData(cdtClipboardData, this.LogicViewModel))
                {
                    return false;
                }

                if (data != null)
                {
                    if (data.GetDataPresent(DataFormats.FileDrop) || data.GetDataPresent("BrowserDataFormat"))
                    {
                        // Data recognised by IsOutlookItem disables paste; other data goes to
                        // checkDataObject with the paste target derived from this same data
                        // object.
                        if (!CDtDataImportUtility.IsOutlookItem(data))
                        {
                            return CDtFileFolderOperationCommandManager.checkDataObject(CDtCabinetGetListCommon.GetPasteTargetTreeItemViewModel(this.LogicViewModel, data), cdtClipboardData, data);
                        }
                    }
                }

                return false;
            }
            catch (Exception exception)
            {
                // Any exception raised along the way is logged and turned into false, so this
                // CanExecute query does not throw.
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
        }

        /// <summary>
        /// checkClipboardData
        /// </summary>
        /// <param name="i_clipboardData">iWDTclipboardData</param>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>True is OK</returns>
        private static bool checkClipboardData(CDtClipboardData i_clipboardData, CDtLogicViewModel i_logicViewModel)
        {
            // クリップボードの在拠地チェック
            if (i_clipboardData != null)
            {
                // The source root recorded on the clipboard must still resolve to a root node with
                // an address, and that address must equal the recorded path ignoring case after
                // both pass through ConcatSeparator; e.g. a node address differing only in letter
                // case is accepted, while a path resolving to no node is rejected.
                CDtTreeItemViewModel fromRootNode = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_clipboardData.RootNodePath);
                if (fromRootNode == null ||
                    fromRootNode.ViewItem == null ||
                    fromRootNode.ViewItem.Address == null)
                {
                    return false;
                }

                string clipRootNodePath = CDtBrowserPathUtility.ConcatSeparator(i_clipboardData.RootNodePath);
                if (!CDtBrowserPathUtility.ConcatSeparator(fromRootNode.ViewItem.Address).Equals(clipRootNodePath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// checkFolderPaste
        /// </summary>
        /// <param name="i_clipboardData">iWDTclipboardData</param>
        /// <param name="i_dataObject">Data Object</param>
        /// <returns>True is OK</returns>
        private static bool checkFolderPaste(CDtClipboardData i_clipboardData, IDataObject i_dataObject)
        {
            // Only files may be pasted into a category. Without browser data the FileDrop paths
            // are tested with File.Exists, which is false for a directory, so one file plus one
            // folder fails; with browser data every copied item must be DtFileType.File. An empty
            // or missing list passes.
            if (i_clipboardData == null)
            {
                if (i_dataObject.GetData(DataFormats.FileDrop) is string[] arrFilePath)
                {
                    if (arrFilePath != null && arrFilePath.Length > 0)
                    {
                        foreach (string path in arrFilePath)
                        {
                            if (!File.Exists(path))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                if (i_clipboardData.CopyItemDataList != null && i_clipboardData.CopyItemDataList.Count > 0)
                {
                    foreach (CDtCopyItemData itemData in i_clipboardData.CopyItemDataList)
                    {
                        if (!itemData.FileType.Equals(DtFileType.File))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// checkDataObject
        /// </summary>
        /// <param name="pasteTargetTreeViewItem">Paste TargetTree ViewItem</param>
        /// <param name="i_clipboardData">iWDTclipboardData</param>
        /// <param name="i_dataObject">Data Object</param>
        /// <returns>True is OK</returns>
        private static bool checkDataObject(CDtTreeItemViewModel pasteTargetTreeViewItem, CDtClipboardData i_clipboardData, IDataObject i_dataObject)
        {
            // The target type is matched exactly with GetType, so subclasses fall through to
            // false. Cabinets and folder wrappers accept anything, recycle bins accept only a cut
            // from the same cabinet, categories accept only files from another cabinet, and every
            // other target, or a null one, refuses.
            if (pasteTargetTreeViewItem != null)
            {
                IDtViewItemInfo viewItem = pasteTargetTreeViewItem.ViewItem;

                if (typeof(CDtCabinet).Equals(viewItem.GetType())
                    || typeof(CDtFolderItemWrapper).Equals(viewItem.GetType()))
                {
                    return true;
                }
                else if (typeof(CDtRecycleBin).Equals(viewItem.GetType())
                        || typeof(CDtCategoryRecycleBin).Equals(viewItem.GetType()))
                {
                    // A copy into a recycle bin, or a data object with no CDtClipboardData, is
                    // refused here.
                    if (i_clipboardData != null)
                    {
                        if (i_clipboardData.ClipboardMode == DragDropEffects.Move)
                        {
                            if (CDtCopyMoveCheckCommon.EqualCabinetId(pasteTargetTreeViewItem, i_clipboardData))
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (typeof(CDtCategory).Equals(viewItem.GetType()) ||
                         typeof(CDtCategorySearchItemWrapper).Equals(viewItem.GetType()))
                {
                    // Pasting into a category of the same cabinet ID is refused before the
                    // file-only test runs.
                    if (CDtCopyMoveCheckCommon.EqualCabinetId(pasteTargetTreeViewItem, i_clipboardData))
                    {
                        return false;
                    }

                    if (!CDtFileFolderOperationCommandManager.checkFolderPaste(i_clipboardData, i_dataObject))
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// executeItemPasteCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeItemPasteCommand(CDtCommandParameter i_commandParameter)
        {
            // Ends false on a null parameter, a missing target, a refused target or a clipboard
            // failure; otherwise the result is whatever CopyMoveData reports.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_commandParameter == null)
                {
                    return result;
                }

                // Maintain state for DataObject Destroy
                IDataObject dataObject = null;

                // Same retry scheme as the CanExecute check: COMException stops at once, other
                // ExternalExceptions get up to 11 attempts 100 ms apart. Early returns here still
                // run the finally block below.
                for (int index = 0; ; index++)
                {
                    try
                    {
                        dataObject = Clipboard.GetDataObject();
                        break;
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // When "OpenClipboard Failed" occur.
                        return result;
                    }
                    catch (System.Runtime.InteropServices.ExternalException)
                    {
                        if (index >= CDtFileFolderOperationCommandManager.RETRYCOUNTS)
                        {
                            return result;
                        }

                        Thread.Sleep(CDtFileFolderOperationCommandManager.RETRYDELAY);
                    }
                }

                // The paste target is derived from the data object, so it can only be resolved
                // after the clipboard has been read.
                CDtTreeItemViewModel pasteTargetTreeViewItem = CDtCabinetGetListCommon.GetPasteTargetTreeItemViewModel(this.LogicViewModel, dataObject);
                if (pasteTargetTreeViewItem != null)
                {
                    if (dataObject.GetDataPresent("BrowserDataFormat"))
                    {
                        // A null check result aborts with no message; false shows a message and
                        // stops.
                        bool? checkResult = CDtFileFolderCommandUtility.CheckPasteTarget(dataObject, pasteTargetTreeViewItem);
                        if (!checkResult.HasValue)
                        {
                            return result;
                        }

                        if (!checkResult.Value)
                        {
                            bool isSubFolder = false;
                            CDtMessageData data = null;
                            if (pasteTargetTreeViewItem != null && dataObject != null)
                            {
                                CDtClipboardData clipboardData = dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                                if (clipboardData != null)
                                {
                                    // When CheckSubItem reports a relation between the target and
                                    // the clipboard items, a different message key and error code
                                    // are used than for other refusals.
                                    isSubFolder = CDtCopyMoveCheckCommon.CheckSubItem(pasteTargetTreeViewItem, clipboardData);
                                }
                            }

                            if (isSubFolder)
                            {
                                data = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0251", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                            }
                            else
                            {
                                data = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0055", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            }

                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, data);

                            return result;
                        }
                    }

                    // Browser data that passed the check and plain FileDrop data both go to
                    // CopyMoveData with the default pane type; its bool becomes the result.
                    result = CDtFileFolderCommandUtility.CopyMoveData(dataObject, this.LogicViewModel, i_commandParameter, pasteTargetTreeViewItem, true, default(DtPaneType));
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                // Runs after every path, including early returns and the refused-target message:
                // if the clipboard still holds browser data in Move mode, it is cleared and the
                // cut marks of the main and search browsers are dropped, so a cut is pasted at
                // most once. Copy data stays for further pastes.
                for (int index = 0; ; index++)
                {
                    try
                    {
                        IDataObject dataObject = Clipboard.GetDataObject();
                        if (dataObject != null && dataObject.GetDataPresent("BrowserDataFormat"))
                        {
                            CDtClipboardData clipboardData = dataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                            if (clipboardData != null)
                            {
                                DragDropEffects clipboardMode = clipboardData.ClipboardMode;
                                if (DragDropEffects.Move.Equals(clipboardMode))
                                {
                                    CDtFileFolderOperationCommandManager.clearClipboardData();
                                    this.LogicViewModel.Agent.Browser.CutItemManager.ClearCutItemCollection();
                                    CDtUIAgent targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                                    if (targetAgent != null && targetAgent.Browser.CutItemManager != null)
                                    {
                                        targetAgent.Browser.CutItemManager.ClearCutItemCollection();
                                    }
                                }
                            }
                        }

                        break;
                    }
                    catch (System.Runtime.InteropServices.COMException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        break;
                    }
                    catch (System.Runtime.InteropServices.ExternalException exception)
                    {
                        if (index >= CDtFileFolderOperationCommandManager.RETRYCOUNTS)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                            break;
                        }

                        Thread.Sleep(CDtFileFolderOperationCommandManager.RETRYDELAY);
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        break;
                    }
                }

                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// canExecuteItemReproduceCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteItemReproduceCommand(CDtCommandParameter i_commandParameter)
        {
            // The items come from the agent's focused file-list items, not from the parameter. No
            // focused item disables duplication, and so does a first item that is null, a search
            // result or a checkout folder item; only the first item is tested for those.
            if (i_commandParameter == null)
            {
                return false;
            }

            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // カレント保存先
            IList<IDtViewItemInfo> viewItems = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);
            if (viewItems != null && viewItems.Count > 0)
            {
                IDtViewItemInfo focusedFileListViewItem = viewItems[0];
                if (focusedFileListViewItem == null || focusedFileListViewItem.IsSearchResult)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (viewItems[0] is CDtCheckoutFolderItem)
            {
                return false;
            }

            // Every item is then tested: one cabinet, site, recycle bin or working-folder item
            // among otherwise plain files disables the command.
            foreach (IDtViewItemInfo viewItem in viewItems)
            {
                // ### 複写不可 ###
                if (viewItem is CDtCabinet)
                {
                    return false;
                }

                if (viewItem is CDtSite)
                {
                    return false;
                }

                if (viewItem is CDtRecycleBin)
                {
                    return false;
                }

                // コピペ不可:ワーキングフォルダは不可
                if (viewItem is CDtWorkingFolderItem)
                {
                    return false;
                }
            }

            // 選択ツリーノード
            CDtTreeItemViewModel selectedNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            // The duplicate lands in the selected navigation node, so that node must exist and
            // must not be a recycle bin.
            if (selectedNode == null)
            {
                return false;
            }

            IDtViewItemInfo selectedViewItem = selectedNode.ViewItem;
            if (selectedViewItem != null && selectedViewItem is CDtRecycleBin)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method is executeItemReproduceCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns>True is Executed</returns>
        private bool executeItemReproduceCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // Duplicate is copy-and-paste into the folder being shown without the clipboard:
                // getDataObject builds Copy data from the parameter's targets, the throwaway
                // collection would only collect cut items, and InnerCopyPaste receives the
                // CDtClipboardData directly. No eligible items means a null data object and false.
                CDtTreeItemViewModel pasteTargetViewItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                IDataObject editDataObjcet = CDtFileFolderOperationCommandManager.getDataObject(i_commandParameter, this.LogicViewModel, DragDropEffects.Copy, new Collection<IDtViewItemInfo>());

                if (editDataObjcet != null)
                {
                    if (editDataObjcet.GetDataPresent("BrowserDataFormat"))
                    {
                        CDtClipboardData clipboardData = editDataObjcet.GetData("BrowserDataFormat") as CDtClipboardData;
                        result = CDtFileFolderCommandUtility.InnerCopyPaste(this.LogicViewModel, i_commandParameter, pasteTargetViewItem, clipboardData, false);
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                // Exceptions are logged and reported as false; the finally block then logs result,
                // still false because it is assigned only after InnerCopyPaste returns.
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// canExecuteFolderCreateCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteFolderCreateCommand(CDtCommandParameter i_commandParameter)
        {
            // Renaming or property editing in progress blocks new folders, as does the fax tab
            // rule; a folder-browser dialog then gets its own, looser rule.
            if (this.LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                return false;
            }

            if (this.LogicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            if (CDtBrowserCheckUtility.IsFolderBrowserDialog(this.LogicViewModel.Agent.Browser.Type))
            {
                return CDtFileFolderOperationCommandManager.canFolderBrowserDialogCreateNewFolder(this.LogicViewModel);
            }
            else
            {
                CDtTreeItemViewModel navigationPaneDirectoryItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (navigationPaneDirectoryItem == null)
                {
                    return false;
                }

                // A logical root cabinet that forbids folder creation blocks both paths below,
                // whatever node is selected.
                if (navigationPaneDirectoryItem.LogicalRootNode != null)
                {
                    CDtCabinet cab = navigationPaneDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (cab != null && !cab.CanCreateFolder)
                    {
                        return false;
                    }
                }

                // Focus in the navigation pane: sites and unconfirmed roots refuse, a cabinet node
                // must be connected, a folder wrapper passes without a connection test, and any
                // other node type refuses.
                if (CDtCabinetGetListCommon.GetNavigationFocusedItem(this.LogicViewModel.Agent) != null)
                {
                    CDtSite site = navigationPaneDirectoryItem.ViewItem as CDtSite;
                    CDtUnconfirmedRootItemInfo unconfirmController = navigationPaneDirectoryItem.ViewItem as CDtUnconfirmedRootItemInfo;

                    // 入力保留フォルダもNew Folderは不可
                    if (site != null || unconfirmController != null)
                    {
                        return false;
                    }

                    CDtCabinet cabinet = navigationPaneDirectoryItem.ViewItem as CDtCabinet;
                    if (cabinet != null)
                    {
                        if (cabinet.IsConnected)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (navigationPaneDirectoryItem.ViewItem is CDtFolderItemWrapper)
                    {
                        return true;
                    }

                    return false;
                }
                else if (DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    if (!(navigationPaneDirectoryItem.ViewItem is CDtCabinet) &&
                        !(navigationPaneDirectoryItem.ViewItem is CDtFolderItemWrapper))
                    {
                        return false;
                    }

                    if (navigationPaneDirectoryItem.LogicalRootNode != null)
                    {
                        CDtCabinet cabinet = navigationPaneDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                        if (cabinet != null && cabinet.IsConnected && cabinet.CanCreateFolder)
                        {
                            return true;
                        }
                    }

                    return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This method is executeFolderCreateCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeFolderCreateCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Execute repeats the CanExecute rule, so a call made when the state no longer
                // allows a new folder does nothing and returns false.
                if (this.canExecuteFolderCreateCommand(i_commandParameter))
                {
                    // The cabinet tab is selected first and the node read afterwards, so the
                    // folder is created under whatever node is selected once that tab is shown.
                    CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, true, DtTabId.CabinetTab);

                    CDtTreeItemViewModel navigationPaneSelectedItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    CDtNewFolderCreateCommand cdtNewFolderCreateCommand = new CDtNewFolderCreateCommand(this.LogicViewModel, i_commandParameter, navigationPaneSelectedItem);
                    // The folder creation itself runs as an action command; the result is whatever
                    // PushActionCommand reports.
                    result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cdtNewFolderCreateCommand);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// canFolderBrowserDialogCreateNewFolder
        /// whether the current selection is a cabinet
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private static bool canFolderBrowserDialogCreateNewFolder(CDtLogicViewModel i_logicViewModel)
        {
            // FolderBrowserDialogの場合は無条件にこのメンバーメソッドに入ってくるため、
            // 適切かどうか判定を行う
            CDtTreeItemViewModel navigationPaneDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            // Looser than the main rule: no focused navigation item is needed and any node type
            // passes except sites and unconfirmed roots, provided a cabinet node is connected and
            // the logical root cabinet, when there is one, allows folder creation.
            if (navigationPaneDirectoryItem == null)
            {
                return false;
            }

            CDtSite site = navigationPaneDirectoryItem.ViewItem as CDtSite;
            CDtUnconfirmedRootItemInfo undefinedController = navigationPaneDirectoryItem.ViewItem as CDtUnconfirmedRootItemInfo;

            // 入力保留フォルダもNew Folderは不可
            if (site != null || undefinedController != null)
            {
                return false;
            }

            CDtCabinet cabinet = navigationPaneDirectoryItem.ViewItem as CDtCabinet;
            if (cabinet != null &&
                !cabinet.IsConnected)
            {
                return false;
            }

            if (navigationPaneDirectoryItem.LogicalRootNode != null)
            {
                CDtCabinet cab = navigationPaneDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                if (cab != null && !cab.CanCreateFolder)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// canExecuteShortcutCreateCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteShortcutCreateCommand(CDtCommandParameter i_commandParameter)
        {
            // Edit mode, a search-result file list and the fax tab rule refuse before the
            // selection is looked at.
            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            // 検索結果はショートカット作成不可
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(this.LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            Collection<IDtViewItemInfo> fileListItems = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);
            // Exactly one focused file-list item is required; none, or two or more, refuse.
            if (fileListItems == null)
            {
                return false;
            }
            else if (fileListItems.Count != 1)
            {
                return false;
            }

            IDtViewItemInfo fileListItem = fileListItems[0];
            if (fileListItem == null)
            {
                return false;
            }

            // ターゲットツリーノード取得
            CDtTreeItemViewModel navigationpaneDirectoryItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if (navigationpaneDirectoryItem == null ||
                navigationpaneDirectoryItem.LogicalRootNode == null)
            {
                return false;
            }

            // The shortcut goes under the logical root of the selected node; a root with
            // IsThereforeLibrary set refuses, and the root must pass CanUploadTargetRootFolder.
            IDtRootItemInfo targetRootItemInfo = navigationpaneDirectoryItem.LogicalRootNode.ViewItem as IDtRootItemInfo;

            if (targetRootItemInfo != null && targetRootItemInfo.IsThereforeLibrary)
            {
                return false;
            }

            // ショートカットファイルの配置先がアップロード対象ワーキング以下か判定
            if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(targetRootItemInfo))
            {
                return false;
            }

            // Folder wrappers that reach this point qualify and checkout folder items do not. A
            // file with no extension qualifies at once; any other file qualifies unless its leaf
            // name passes IsIwl or IsIwlf. Any other item type refuses.
            if (fileListItem is CDtFolderItemWrapper)
            {
                return true;
            }
            else if (fileListItem is CDtCheckoutFolderItem)
            {
                return false;
            }

            CDtFileItemWrapper fileItemWrapper = fileListItem as CDtFileItemWrapper;

            // ショートカット取得した結果、ショートカットを選択した場合はショートカット作成できないこと
            if (fileItemWrapper != null)
            {
                if (string.IsNullOrEmpty(fileItemWrapper.FileExtension))
                {
                    return true;
                }

                if (CDtBrowserCheckUtility.IsIwl(fileItemWrapper.FileLeafName) ||
                    CDtBrowserCheckUtility.IsIwlf(fileItemWrapper.FileLeafName))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// executeShortcutCreateCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeShortcutCreateCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The item is the first entry of SelectedFileListItems and the root comes from the
                // file list's parent node, whereas CanExecute checked GetFileListFocusedItems and
                // the selected navigation node.
                IDtViewItemInfo fileItem = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0];
                CDtFolderItemWrapper folderItemWrapper = fileItem as CDtFolderItemWrapper;
                IDtRootItemInfo targetRootItemInfo = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem as IDtRootItemInfo;
                string targetAddress = null;
                string sourceAddress = null;
                bool isFile = false;
                string sourceFileName = null;
                string extention = null;

                // A file shortcut gets the leaf name without its extension plus the extension
                // separately; a folder shortcut gets the full leaf name and no extension. E.g. a
                // file named report.pdf passes report as the name and its FileExtension value as
                // the extension.
                if (folderItemWrapper == null)
                {
                    CDtFileItemWrapper fileItemWrapper = fileItem as CDtFileItemWrapper;
                    if (fileItemWrapper != null)
                    {
                        targetAddress = targetRootItemInfo.Address;    // リンク元
                        sourceAddress = fileItemWrapper.Address;              // リンク先
                        sourceFileName = Path.GetFileNameWithoutExtension(fileItemWrapper.FileLeafName);    // リンク先のファイル名
                        isFile = true;
                        extention = fileItemWrapper.FileExtension;
                    }
                }
                else
                {
                    targetAddress = targetRootItemInfo.Address; // リンク元
                    sourceAddress = folderItemWrapper.Address; // リンク先
                    sourceFileName = folderItemWrapper.FileLeafName;
                    isFile = false;
                }

                // CDtShortcutManager writes a temporary shortcut file; an empty
                // TempShortcutFullPath means none was made and the command returns false.
                CDtShortcutManager cdtLogicViewModelImportViewShortcutManager = new CDtShortcutManager(this.LogicViewModel, isFile);
                cdtLogicViewModelImportViewShortcutManager.CreateShortcutFile(targetAddress, sourceAddress, sourceFileName, isFile, extention);
                if (string.IsNullOrEmpty(cdtLogicViewModelImportViewShortcutManager.TempShortcutFullPath))
                {
                    return result;
                }

                List<string> fileNames = new List<string>();
                fileNames.Add(cdtLogicViewModelImportViewShortcutManager.TempShortcutFullPath);

                // The temporary file is then imported like a user-chosen file, under
                // ShortcutCreateCommand, into a target chosen the same way as in
                // executeImportCommand.
                IList<IDtViewItemInfo> fileListFocusedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);
                CDtTreeItemViewModel targetViewItem = null;
                if (fileListFocusedItems == null || fileListFocusedItems.Count < 1)
                {
                    targetViewItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                }
                else
                {
                    targetViewItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                }

                result = CDtFileFolderCommandUtility.ImportSelectedItems(
                    this.LogicViewModel,
                    i_commandParameter,
                    fileNames,
                    targetViewItem,
                    true,
                    DtCommandId.ShortcutCreateCommand);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// canExecuteItemDeleteCommand
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool canExecuteItemDeleteCommand(CDtCommandParameter i_commandParameter)
        {
            // A null parameter, edit mode or an empty target list refuse delete before any type
            // test.
            if (i_commandParameter == null)
            {
                return false;
            }

            if (CDtCabinetCheckCommon.IsEditMode(this.LogicViewModel))
            {
                return false;
            }

            // ファイル一覧のフォーカス
            IList<IDtViewItemInfo> viewItems = i_commandParameter.TargetItems;
            if (viewItems == null || viewItems.Count == 0)
            {
                return false;
            }

            // A single search-condition item is judged only by CanEditableSearchCondition, before
            // the fax tab rule is applied.
            if (viewItems.Count == 1)
            {
                CDtSearchConditionData conditionData = viewItems[0] as CDtSearchConditionData;
                if (conditionData != null)
                {
                    return CDtSearchManagerCommon.CanEditableSearchCondition(conditionData);
                }
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(this.LogicViewModel, i_commandParameter))
            {
                return false;
            }

            bool result = true;
            // Items are compared by exact type. File, folder, recycle-bin item, category
            // recycle-bin item and working-folder item wrappers pass; the first item of another
            // type decides alone: a checkout folder item gives true, a category search item shown
            // as a search result in the main browser gives true, anything else false. E.g. [file,
            // checkout folder item, site] gives true because the loop stops at the second item.
            for (int i = 0; i < viewItems.Count; i++)
            {
                IDtViewItemInfo viewItem = viewItems[i];
                if (!typeof(CDtFileItemWrapper).Equals(viewItem.GetType()) &&
                    !typeof(CDtFolderItemWrapper).Equals(viewItem.GetType()) &&
                    !typeof(CDtRecycleBinItemWrapper).Equals(viewItem.GetType()) &&
                    !typeof(CDtCategoryRecycleBinItemWrapper).Equals(viewItem.GetType()) &&
                    !typeof(CDtWorkingFolderItem).Equals(viewItem.GetType()))
                {
                    // IFCキャビネットの場合、登録情報から削除できるため
                    if (typeof(CDtCheckoutFolderItem).Equals(viewItem.GetType()))
                    {
                        return true;
                    }

                    if (typeof(CDtCategorySearchItemWrapper).Equals(viewItem.GetType()))
                    {
                        if (DtViewItemInfoType.SearchResult.Equals(viewItem.ViewItemInfoType))
                        {
                            if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                            {
                                return true;
                            }
                        }
                    }

                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// This method is executeItemDeleteCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_isCompleteDelete">Is Complete Delete</param>
        /// <remarks>
        /// Final state is event handled.
        /// Changes the execution result(False) if you do not handle it .
        /// </remarks>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private bool executeItemDeleteCommand(CDtCommandParameter i_commandParameter, bool i_isCompleteDelete)
        {
            // Stays false for a null parameter, an empty target list or a missing container node;
            // otherwise it takes the result of the chosen delete path and is logged in finally.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_commandParameter == null)
                {
                    return result;
                }

                IList<IDtViewItemInfo> viewItems = i_commandParameter.TargetItems;
                CDtTreeItemViewModel navigationPaneDirectoryItem = null;
                // The agent comes from the parameter, so a delete raised in the search browser
                // acts on that browser's state.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);

                if (viewItems == null || viewItems.Count == 0)
                {
                    return result;
                }

                // In the search browser the container is the place the search ran in; search
                // conditions and category search items are handled only in other browsers.
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    navigationPaneDirectoryItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(agent);
                }
                else
                {
                    IDtViewItemInfo viewItem = viewItems[0];
                    navigationPaneDirectoryItem = agent.Browser.Status.SelectedNavigationNode;
                    CDtSearchConditionData conditionData = viewItem as CDtSearchConditionData;
                    // An editable search condition as the first item is deleted as a condition and
                    // nothing else happens.
                    if (CDtSearchManagerCommon.CanEditableSearchCondition(conditionData))
                    {
                        result = CDtSearchManagerCommon.DeleteSearchCondition(this.LogicViewModel, conditionData);
                        return result;
                    }

                    // カテゴリ検索の場合
                    if (viewItems.Count == 1 &&
                        typeof(CDtCategorySearchItemWrapper).Equals(viewItem.GetType()))
                    {
                        // A single category search item takes its own path, which shows no
                        // confirmation.
                        result = CDtFileFolderOperationCommandManager.categorySearchItemDelete(this.LogicViewModel, i_commandParameter, navigationPaneDirectoryItem, viewItems);
                        return result;
                    }
                }

                if (navigationPaneDirectoryItem == null)
                {
                    return result;
                }

                IDtViewItemInfo actualViewItem = navigationPaneDirectoryItem.ViewItem;

                // The container node's exact type picks the path: recycle bins, the working folder
                // and the checkout folder each have their own confirmation and command; any other
                // container deletes through FileItemDelete.
                if (typeof(CDtRecycleBin).Equals(actualViewItem.GetType()) ||
                    typeof(CDtCategoryRecycleBin).Equals(actualViewItem.GetType()))
                {
                    result = CDtFileFolderOperationCommandManager.fileRecycleBinItemDelete(this.LogicViewModel, i_commandParameter, navigationPaneDirectoryItem, viewItems);
                }
                else if (typeof(CDtWorkingFolder).Equals(actualViewItem.GetType()))
                {
                    result = CDtFileFolderOperationCommandManager.workingFolderItemDelete(this.LogicViewModel, i_commandParameter, navigationPaneDirectoryItem, viewItems);
                }
                else if (typeof(CDtCheckoutFolder).Equals(actualViewItem.GetType()))
                {
                    result = CDtFileFolderOperationCommandManager.checkoutFolderItemDelete(this.LogicViewModel, i_commandParameter, navigationPaneDirectoryItem, viewItems);
                }
                else
                {
                    // Move data is built only to package the targets as CDtClipboardData; the
                    // clipboard is not touched and the collected cut items are discarded. This is
                    // the only path that receives i_isCompleteDelete.
                    IDataObject editDataObjcet = CDtFileFolderOperationCommandManager.getDataObject(i_commandParameter, this.LogicViewModel, DragDropEffects.Move, new Collection<IDtViewItemInfo>());
                    if (editDataObjcet != null)
                    {
                        if (editDataObjcet.GetDataPresent("BrowserDataFormat"))
                        {
                            CDtClipboardData clipboardData = editDataObjcet.GetData("BrowserDataFormat") as CDtClipboardData;
                            result = CDtFileFolderCommandUtility.FileItemDelete(this.LogicViewModel, i_commandParameter, navigationPaneDirectoryItem, clipboardData, false, i_isCompleteDelete);
                        }
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// fileRecycleBinItemDelete
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationpaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list"> i_list</param>
        /// <returns>True is Deleted</returns>
        private static bool fileRecycleBinItemDelete(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationpaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            if (i_logicViewModel == null)
            {
                return false;
            }

            try
            {
                // The first item's type selects the branch, so the whole list is treated as
                // category recycle-bin items when its first entry is one.
                if (i_list[0] is CDtCategoryRecycleBinItemWrapper)
                {
                    // ファイル情報破棄しますか？メッセージのキー取得
                    CDtMessageData msgData = null;

                    // One item and several items use different message keys; the count is
                    // formatted with the current culture. The check box starts ticked and its
                    // final state is handed to the delete command.
                    if (i_list.Count == 1)
                    {
                        msgData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0361");
                    }
                    else if (i_list.Count > 1)
                    {
                        msgData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0367", i_list.Count.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    }
                    else
                    {
                        // An empty list already fails at i_list[0] with
                        // ArgumentOutOfRangeException, which the ArgumentException catch below
                        // also handles.
                        throw new ArgumentException("i_list is not category file.");
                    }

                    msgData.CheckBoxDefault = true;

                    CDtMessageBoxResultData msgBoxResultData = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, msgData);
                    DtMessageResult result = msgBoxResultData.MessageResult;
                    // Only Yes queues the delete command; any other answer falls through to false.
                    if (DtMessageResult.Yes.Equals(result))
                    {
                        CDtFileDeleteFromRecycleCommand cdtFileDeleteFromRecycleCommand = new CDtFileDeleteFromRecycleCommand(i_logicViewModel, i_commandParameter, i_navigationpaneDirectoryItem, i_list, msgBoxResultData.CheckBoxResult);
                        return i_logicViewModel.ActionCommandInvoker.PushActionCommand(cdtFileDeleteFromRecycleCommand);
                    }
                }
                else
                {
                    string key = null;
                    string name = null;

                    CDtRecycleBinItemWrapper rbItemWrapper = i_list[0] as CDtRecycleBinItemWrapper;

                    // For a single item the message key depends on file or folder: a file shows
                    // Path.GetFileName of its leaf name, a folder its leaf name unchanged. Two or
                    // more items show the count instead.
                    if (i_list.Count == 1 && DtItemType.FILE.Equals(rbItemWrapper.ItemType))
                    {
                        key = "MG_FLV_0297";
                        name = Path.GetFileName(rbItemWrapper.FileLeafName);
                    }
                    else if (i_list.Count == 1 && DtItemType.FOLDER.Equals(rbItemWrapper.ItemType))
                    {
                        key = "MG_FLV_0328";
                        name = rbItemWrapper.FileLeafName;
                    }
                    else if (i_list.Count > 1)
                    {
                        key = "MG_FLV_0329";
                        name = i_list.Count.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        throw new ArgumentException("i_list is not file or folder.");
                    }

                    DtMessageResult result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, key, name)).MessageResult;

                    // Only Yes queues the recycle-bin delete, here without any check box state;
                    // other answers end with false.
                    if (DtMessageResult.Yes.Equals(result))
                    {
                        CDtFileDeleteFromRecycleCommand cdtFileDeleteFromRecycleCommand = new CDtFileDeleteFromRecycleCommand(i_logicViewModel, i_commandParameter, i_navigationpaneDirectoryItem, i_list);
                        return i_logicViewModel.ActionCommandInvoker.PushActionCommand(cdtFileDeleteFromRecycleCommand);
                    }
                }
            }
            catch (ArgumentException)
            {
                // The item to be processed does not exist.
                // ### エラーメッセージ追加 ###
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    i_logicViewModel.Agent.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("161")));
                // Any ArgumentException raised inside the try, including from called helpers,
                // shows the error message with this path's own error code and returns false.
                return false;
            }

            return false;
        }

        /// <summary>
        /// workingFolderItemDelete
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list"> i_list</param>
        /// <returns>True is Deleted</returns>
        private static bool workingFolderItemDelete(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            if (i_logicViewModel == null)
            {
                return false;
            }

            try
            {
                string key = null;
                string name = null;
                // A single item shows its leaf name and several show the count; an empty list
                // throws into the catch below.
                if (i_list.Count == 1)
                {
                    CDtWorkingFolderItem workingFolderItem = i_list[0] as CDtWorkingFolderItem;

                    key = "MG_FLV_0297";
                    name = workingFolderItem.FileLeafName;
                }
                else if (i_list.Count > 1)
                {
                    key = "MG_FLV_0329";
                    name = i_list.Count.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    throw new ArgumentException("i_list is not file or folder.");
                }

                DtMessageResult result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, key, name)).MessageResult;

                if (DtMessageResult.Yes.Equals(result))
                {
                    // The file-list preview on the main window is cancelled and waited for before
                    // the delete command is queued.
                    CDtFileFolderCommandUtility.WaitForCancelPreview(i_logicViewModel, DtPreviewCancelType.FileListCancelPreviewForOperation, DtPreviewWindow.MainWindow);
                    CDtWorkingFolderItemDeleteCommand cdtWorkingFolderItemDeleteCommand = CDtFileFolderOperationCommandManager.getWorkingFolderItemDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
                    return i_logicViewModel.ActionCommandInvoker.PushActionCommand(cdtWorkingFolderItemDeleteCommand);
                }
            }
            catch (ArgumentException)
            {
                // The item to be processed does not exist.
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    i_logicViewModel.Agent.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("171")));
                return false;
            }

            return false;
        }

        /// <summary>
        /// getWorkingFolderItemDeleteCommand
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list">List</param>
        /// <returns>CDtWorkingFolderItemDeleteCommand</returns>
        private static CDtWorkingFolderItemDeleteCommand getWorkingFolderItemDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            // Plain factory; the command receives the same four arguments unchanged.
            return new CDtWorkingFolderItemDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
        }

        /// <summary>
        /// checkoutFolderItemDelete
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list"> i_list</param>
        /// <returns>True is Deleted</returns>
        private static bool checkoutFolderItemDelete(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            if (i_logicViewModel == null)
            {
                return false;
            }

            try
            {
                string key = null;
                string name = null;
                if (i_list.Count == 1)
                {
                    // Checkout-folder message keys are used; the single-item name is read from
                    // IDtViewItemInfo directly, with no type cast.
                    key = "MG_COF_0005";
                    name = i_list[0].FileLeafName;
                }
                else if (i_list.Count > 1)
                {
                    key = "MG_COF_0006";
                    name = i_list.Count.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    throw new ArgumentException("i_list is not file or folder.");
                }

                DtMessageResult result = CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, key, name)).MessageResult;

                if (DtMessageResult.Yes.Equals(result))
                {
                    // Same order as for working-folder items: the preview is cancelled first, then
                    // the command is queued.
                    CDtFileFolderCommandUtility.WaitForCancelPreview(i_logicViewModel, DtPreviewCancelType.FileListCancelPreviewForOperation, DtPreviewWindow.MainWindow);
                    CDtCheckoutFolderItemDeleteCommand cdtCheckoutFolderItemDeleteCommand = CDtFileFolderOperationCommandManager.getCheckoutFolderItemDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
                    return i_logicViewModel.ActionCommandInvoker.PushActionCommand(cdtCheckoutFolderItemDeleteCommand);
                }
            }
            catch (ArgumentException)
            {
                // The item to be processed does not exist.
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    i_logicViewModel.Agent.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("181")));
                return false;
            }

            return false;
        }

        /// <summary>
        /// getCheckoutFolderItemDeleteCommand
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list">List</param>
        /// <returns>CDtCheckoutFolderItemDeleteCommand</returns>
        private static CDtCheckoutFolderItemDeleteCommand getCheckoutFolderItemDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            return new CDtCheckoutFolderItemDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
        }

        /// <summary>
        /// categorySearchItemDelete
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list"> i_list</param>
        /// <returns>Delete Result</returns>
        private static bool categorySearchItemDelete(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            if (i_logicViewModel == null)
            {
                return false;
            }

            try
            {
                // Exactly one item is accepted, and no confirmation is shown before the preview is
                // cancelled and the delete queued; any other count shows the error message and
                // returns false.
                if (i_list.Count != 1)
                {
                    throw new ArgumentException("i_list is not category search condition.");
                }

                CDtFileFolderCommandUtility.WaitForCancelPreview(i_logicViewModel, DtPreviewCancelType.FileListCancelPreviewForOperation, DtPreviewWindow.MainWindow);
                CDtCategorySearchConditionDeleteCommand cdtCategorySearchConditionDeleteCommand = CDtFileFolderOperationCommandManager.getCategorySearchConditionDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
                return i_logicViewModel.ActionCommandInvoker.PushActionCommand(cdtCategorySearchConditionDeleteCommand);
            }
            catch (ArgumentException)
            {
                // The item to be processed does not exist.
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    i_logicViewModel.Agent.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201")));
                return false;
            }
        }

        /// <summary>
        /// getCategorySearchConditionDeleteCommand
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">Command Paramerter</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation Pane DirectoryItem</param>
        /// <param name="i_list">List</param>
        /// <returns>CDtCategorySearchConditionDeleteCommand</returns>
        private static CDtCategorySearchConditionDeleteCommand getCategorySearchConditionDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<IDtViewItemInfo> i_list)
        {
            return new CDtCategorySearchConditionDeleteCommand(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_list);
        }

        #endregion

        #region Common Function Privates

        /// <summary>
        /// canExecuteAddressBarShortcutStartCommand
        /// </summary>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private static bool canExecuteAddressBarShortcutStartCommand()
        {
            // Always enabled; the execute method itself checks its arguments and the browser
            // state.
            return true;
        }

        /// <summary>
        /// This method is executeAddressBarShortcutStartCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>Result is True</returns>
        private bool executeAddressBarShortcutStartCommand(CDtCommandParameter<List<string>> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A missing parameter, one that was not the List<string> form (null after the cast
                // in Execute) or no arguments means nothing to do, reported as handled with true.
                if (i_commandParameter == null || i_commandParameter.Args == null || i_commandParameter.Args.Count == 0)
                {
                    return true;
                }

                string shortcutPath = null;
                string shortcutAddress = null;

                // Args[0] is the path to open. Args[1] becomes the address only when there are
                // exactly two arguments and it resolves to a root node whose address equals it
                // ignoring case; otherwise the address is empty. E.g. three arguments, or a second
                // argument naming an unknown root, both give an empty address.
                if (!string.IsNullOrEmpty(i_commandParameter.Args[0]))
                {
                    shortcutPath = i_commandParameter.Args[0];
                    if (i_commandParameter.Args.Count == 2)
                    {
                        CDtTreeItemViewModel treeItem = this.LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_commandParameter.Args[1]);
                        if (treeItem != null &&
                            i_commandParameter.Args[1].Equals(treeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            shortcutAddress = i_commandParameter.Args[1];
                        }
                        else
                        {
                            shortcutAddress = string.Empty;
                        }
                    }
                    else
                    {
                        shortcutAddress = string.Empty;
                    }
                }

                // An empty first argument leaves shortcutPath null and ends here with true.
                if (shortcutPath == null)
                {
                    return true;
                }

                // A path passing IsIwr is refused: the message box is handed to Agent.BeginInvoke
                // instead of being shown here, and OperationCanceledException goes out to the
                // caller of Execute, since this method catches nothing.
                if (CDtBrowserCheckUtility.IsIwr(shortcutPath))
                {
                    // #### エラーメッセージ表示 ####
                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("191");
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0332", errorCode);

                    ShowMessageBoxDelegate httpPathMessageBox = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    this.LogicViewModel.Agent.BeginInvoke(httpPathMessageBox, this.LogicViewModel.Agent.OwnerWindow, messageData);
                    throw new OperationCanceledException("Can not be executed iwr.");
                }

                // BROWSER BUSYでなければ実行
                if (CDtCabinetCommandUtility.CanExternalOperation(this.LogicViewModel))
                {
                    // The address expands only when CanExternalOperation allows; otherwise the
                    // busy message is handed over the same way and OperationCanceledException is
                    // thrown.
                    CDtDisplayChangeCommandUtility.ExecuteAddressExpand(this.LogicViewModel, i_commandParameter, shortcutPath, shortcutAddress, false);
                }
                else
                {
                    // #### エラーメッセージ表示 ####
                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_BSR_0012", errorCode);

                    ShowMessageBoxDelegate httpPathMessageBox = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    this.LogicViewModel.Agent.BeginInvoke(httpPathMessageBox, this.LogicViewModel.Agent.OwnerWindow, messageData);
                    throw new OperationCanceledException("Browser is busy.");
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// canExecuteAddressBarByIwcFilePathCommand
        /// </summary>
        /// <returns><c>TRUE</c> if the return value of the method is TRUE; 
        /// otherwise,<c>FALSE</c>. </returns>
        private static bool canExecuteAddressBarByIwcFilePathCommand()
        {
            return true;
        }

        /// <summary>
        /// This method is executeAddressBarByIwcFilePathCommand.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>Result is True</returns>
        private bool executeAddressBarByIwcFilePathCommand(CDtCommandParameter<List<string>> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Same argument guard as the shortcut start command, but only Args[0] is used,
                // with an empty address and no type or busy checks; an empty first argument does
                // nothing. True is returned unless ExecuteAddressExpand throws.
                if (i_commandParameter == null || i_commandParameter.Args == null || i_commandParameter.Args.Count == 0)
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(i_commandParameter.Args[0]))
                {
                    CDtDisplayChangeCommandUtility.ExecuteAddressExpand(this.LogicViewModel, i_commandParameter, i_commandParameter.Args[0], string.Empty, false);
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This method is setClipboardData.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_effect">Drag and Drop Effects</param>
        private static void setClipboardData(CDtCommandParameter i_commandParameter, CDtLogicViewModel i_logicViewModel, DragDropEffects i_effect)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Nothing happens for a null parameter or view model.
                if (i_commandParameter == null || i_logicViewModel == null)
                {
                    return;
                }

                Collection<IDtViewItemInfo> cutViewItems = new Collection<IDtViewItemInfo>();
                // cutViewItems is filled only for Move, so a copy hands an empty collection to
                // SetCutItemCollection below.
                IDataObject dataObject = CDtFileFolderOperationCommandManager.getDataObject(i_commandParameter, i_logicViewModel, i_effect, cutViewItems);

                try
                {
                    // If getDataObject found no eligible items it returned null, and SetDataObject
                    // raises ArgumentNullException for null, which the catch logs; the cut marks
                    // are then left as they were.
                    Clipboard.SetDataObject(dataObject);
                    CDtUIAgent fromAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
                    fromAgent.Browser.CutItemManager.SetCutItemCollection(cutViewItems);

                    // Only one browser keeps cut marks: after they are recorded in the source
                    // browser, the other one is cleared, the search browser's when the source is
                    // the main browser and the view model's own agent's when the source is the
                    // search browser.
                    if (DtBrowserType.MainBrowser.Equals(fromAgent.Browser.Type))
                    {
                        CDtUIAgent toAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if (toAgent != null &&
                            toAgent.Browser.CutItemManager != null)
                        {
                            toAgent.Browser.CutItemManager.ClearCutItemCollection();
                        }
                    }
                    else if (DtBrowserType.Search.Equals(fromAgent.Browser.Type))
                    {
                        if (i_logicViewModel.Agent.Browser.CutItemManager != null)
                        {
                            i_logicViewModel.Agent.Browser.CutItemManager.ClearCutItemCollection();
                        }
                    }

                    return;
                }
                catch (ArgumentNullException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    return;
                }
                catch (System.Runtime.InteropServices.ExternalException exception)
                {
                    // A clipboard that cannot be written is logged and ignored; this path makes no
                    // retry, unlike the paste path.
                    CDtDefines.Logger.LogErrorException(exception);
                    return;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This method is getDataObject.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_effect">Drag and Drop Effects</param>
        /// <param name="o_cutViewItems">Cut View Item Collection</param>
        /// <returns>Data Object</returns>
        private static IDataObject getDataObject(CDtCommandParameter i_commandParameter, CDtLogicViewModel i_logicViewModel, DragDropEffects i_effect, Collection<IDtViewItemInfo> o_cutViewItems)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Returns null for null arguments, when the source node is missing and when no
                // target item has a known file type.
                if (i_commandParameter == null || i_logicViewModel == null || o_cutViewItems == null)
                {
                    return null;
                }

                IDataObject dataObject = null;

                IList<CDtCopyItemData> copyItemDataList = new List<CDtCopyItemData>();

                CDtTreeItemViewModel targetViewItem = null;

                IList<IDtViewItemInfo> viewItems = i_commandParameter.TargetItems;
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

                // The source node depends on the browser: in the search browser it is the file
                // list's parent node, and an empty target list returns null early; elsewhere it is
                // the selected navigation node.
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    if (viewItems == null || viewItems.Count == 0)
                    {
                        return dataObject;
                    }

                    targetViewItem = agent.Browser.Status.FileListData.ParentNode;
                }
                else
                {
                    targetViewItem = agent.Browser.Status.SelectedNavigationNode;
                }

                if (targetViewItem == null)
                {
                    return null;
                }

                // The plug-in name, physical root address and logical root address of the source
                // node go into the data object with the item list; checkClipboardData later
                // resolves the recorded root path back to a node.
                string plugInName = targetViewItem.ViewItem.PlugInName;
                string cabinetAddress = targetViewItem.RootNode.ViewItem.Address;
                string logicalCabinetAddress = targetViewItem.LogicalRootNode.ViewItem.Address;

                // Items whose exact type getFileType does not know are dropped; e.g. a folder, a
                // file and a site give two entries, and for Move only the folder and the file are
                // recorded as cut.
                foreach (IDtViewItemInfo viewItem in viewItems)
                {
                    DtFileType fileType = CDtFileFolderOperationCommandManager.getFileType(viewItem);
                    if (!DtFileType.None.Equals(fileType))
                    {
                        copyItemDataList.Add(new CDtCopyItemData(viewItem.Address, fileType));
                        if (i_effect == DragDropEffects.Move)
                        {
                            o_cutViewItems.Add(viewItem);
                        }
                    }
                }

                if (copyItemDataList.Count > 0)
                {
                    // The two calls differ only in the trailing flags, the search browser passing
                    // true and an extra false.
                    if (DtBrowserType.Search.Equals(agent.Browser.Type))
                    {
                        dataObject = CDtBrowserUtility.CreateDataObject(i_effect, copyItemDataList, cabinetAddress, logicalCabinetAddress, plugInName, null, true, false);
                    }
                    else
                    {
                        dataObject = CDtBrowserUtility.CreateDataObject(i_effect, copyItemDataList, cabinetAddress, logicalCabinetAddress, plugInName, null, false);
                    }

                    // Only copies get the extra file drop list; cut data carries the browser
                    // format alone.
                    if (i_effect == DragDropEffects.Copy)
                    {
                        CDtFileFolderOperationCommandManager.setClipBoardExportData(dataObject as DataObject, viewItems, copyItemDataList, agent);
                    }
                }

                return dataObject;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// getFileType
        /// </summary>
        /// <param name="i_viewItemInfo">View Item Info</param>
        /// <returns>Dt File Type</returns>
        private static DtFileType getFileType(IDtViewItemInfo i_viewItemInfo)
        {
            // Exact type matches only: folder wrappers become Folder, file wrappers and
            // working-folder items both become File, and everything else, including null, becomes
            // None and is left out of the data object.
            if (i_viewItemInfo != null)
            {
                if (typeof(CDtFolderItemWrapper).Equals(i_viewItemInfo.GetType()))
                {
                    return DtFileType.Folder;
                }
                else if (typeof(CDtFileItemWrapper).Equals(i_viewItemInfo.GetType()))
                {
                    return DtFileType.File;
                }
                else if (typeof(CDtWorkingFolderItem).Equals(i_viewItemInfo.GetType()))
                {
                    return DtFileType.File;
                }
            }

            return DtFileType.None;
        }

        /// <summary>
        /// setClipBoardExportData
        /// </summary>
        /// <param name="o_dataObject">Data Object</param>
        /// <param name="i_fileListViewItems">File List View Items</param>
        /// <param name="i_copyItemDataList">Copy Item Data List</param>
        /// <param name="i_agent">UIAgent</param>
        private static void setClipBoardExportData(DataObject o_dataObject, IList<IDtViewItemInfo> i_fileListViewItems, IList<CDtCopyItemData> i_copyItemDataList, CDtUIAgent i_agent)
        {
            CDtTreeItemViewModel tgtTreeItemViewModel = null;

            // The cabinet is the logical root of the search place in the search browser, or of the
            // selected navigation node elsewhere.
            if (DtBrowserType.Search.Equals(i_agent.Browser.Type))
            {
                tgtTreeItemViewModel = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(i_agent);
            }
            else
            {
                tgtTreeItemViewModel = i_agent.Browser.Status.SelectedNavigationNode;
            }

            CDtCabinet cabinet = null;

            if (tgtTreeItemViewModel != null && tgtTreeItemViewModel.LogicalRootNode != null)
            {
                cabinet = tgtTreeItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
            }

            try
            {
                StringCollection pathCollection = null;

                // クリップボードの提示方法設定
                if (cabinet != null && cabinet.IsConnected && cabinet.FileDirectReference)
                {
                    // Paths are built only for a connected cabinet with FileDirectReference set;
                    // other cabinets leave the data object with the browser format alone.
                    pathCollection = CDtFileFolderOperationCommandManager.createPathListForClipBoard(cabinet, i_fileListViewItems, i_copyItemDataList, i_agent);
                }

                // An empty path list, or a data object that is not a System.Windows.DataObject so
                // the as cast gave null, skips this. Preferred DropEffect set to Copy is the shell
                // clipboard format telling a pasting program to copy rather than move the listed
                // files.
                if (pathCollection != null && pathCollection.Count != 0 && o_dataObject != null)
                {
                    o_dataObject.SetFileDropList(pathCollection);
                    MemoryStream dropEffectStream = CDtFileFolderCommandUtility.GetDropEffectStream(DragDropEffects.Copy);
                    o_dataObject.SetData("Preferred DropEffect", dropEffectStream);
                }
            }
            catch (ArgumentException exception)
            {
                // ArgumentException and IOException are logged and swallowed, so the copy still
                // goes ahead with the browser format even if the file drop entries could not be
                // added.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (System.IO.IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// createPathListForClipBoard
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileListViewItems">File List View Items</param>
        /// <param name="i_copyItemDataList">Copy Item Data List</param>
        /// <param name="i_agent">UIAgent</param>
        /// <returns>String Collection</returns>
        private static StringCollection createPathListForClipBoard(CDtCabinet i_cabinet, IList<IDtViewItemInfo> i_fileListViewItems, IList<CDtCopyItemData> i_copyItemDataList, CDtUIAgent i_agent)
        {
            StringCollection result = new StringCollection();

            // Selected items are mapped to file-system paths; in the search browser the list is
            // first merged with the copy item data through GetMergedViewItems.
            if (i_fileListViewItems != null && i_fileListViewItems.Count > 0)
            {
                IList<IDtViewItemInfo> fileListViewItems = i_fileListViewItems;
                if (DtBrowserType.Search.Equals(i_agent.Browser.Type))
                {
                    fileListViewItems = CDtFileFolderCommandUtility.GetMergedViewItems(i_fileListViewItems, i_copyItemDataList as List<CDtCopyItemData>);
                }

                foreach (IDtViewItemInfo fileListViewItem in fileListViewItems)
                {
                    CDtFileItemWrapper fileItemWrapper = fileListViewItem as CDtFileItemWrapper;
                    CDtFolderItemWrapper folderItemWrapper;

                    if (fileItemWrapper != null)
                    {
                        string path = string.Empty;

                        // A file wrapper with a LocalLocation uses that path, otherwise the
                        // cabinet computes a direct reference path; e.g. two files, one with
                        // LocalLocation set, give that local path plus one GetDirectReferencePath
                        // result. Folder wrappers always use GetDirectReferencePath, and other
                        // item types add nothing.
                        if (string.IsNullOrEmpty(fileItemWrapper.LocalLocation))
                        {
                            path = i_cabinet.GetDirectReferencePath(fileItemWrapper.FileItem);
                        }
                        else
                        {
                            path = fileItemWrapper.LocalLocation;
                        }

                        result.Add(path);
                    }
                    else
                    {
                        folderItemWrapper = fileListViewItem as CDtFolderItemWrapper;
                        if (folderItemWrapper != null)
                        {
                            string path = i_cabinet.GetDirectReferencePath(folderItemWrapper.FolderItem);
                            result.Add(path);
                        }
                    }
                }
            }
            else
            {
                // With no selected items the focused navigation node itself is exported when it is
                // a folder wrapper; otherwise the list stays empty.
                CDtTreeItemViewModel navigationpaneDirectoryItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(i_agent);

                if (navigationpaneDirectoryItem != null)
                {
                    CDtFolderItemWrapper navigationFolderItemWrapper = navigationpaneDirectoryItem.ViewItem as CDtFolderItemWrapper;

                    if (navigationFolderItemWrapper != null)
                    {
                        string path = i_cabinet.GetDirectReferencePath(navigationFolderItemWrapper.FolderItem);
                        result.Add(path);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// canFileCutCopy
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_kind">Kind</param>
        /// <returns>True is Executable</returns>
        private static bool canFileCutCopy(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_kind)
        {
            // A null view model, an empty kind, edit mode or the fax tab rule refuse at once.
            if (i_logicViewModel == null || string.IsNullOrEmpty(i_kind))
            {
                return false;
            }

            if (CDtCabinetCheckCommon.IsEditMode(i_logicViewModel))
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
            {
                return false;
            }

            // Focused items come from the agent named by the parameter, while the search-browser
            // test below reads the type of the view model's own agent.
            IList<IDtViewItemInfo> fileListFocusedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter));

            if (DtBrowserType.Search.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                if (fileListFocusedItems == null || fileListFocusedItems.Count == 0)
                {
                    return false;
                }
            }

            // Outside the search browser, no focused file-list items means the focused navigation
            // node is itself cut or copied, so it is checked as a one-item list.
            if (fileListFocusedItems == null || fileListFocusedItems.Count == 0)
            {
                CDtTreeItemViewModel navigationpaneDirectoryItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(i_logicViewModel.Agent);

                if (navigationpaneDirectoryItem == null)
                {
                    return false;
                }

                fileListFocusedItems = new Collection<IDtViewItemInfo>();
                fileListFocusedItems.Add(navigationpaneDirectoryItem.ViewItem);
            }

            bool result = true;

            // Each item must be a file wrapper, a folder wrapper or a working-folder item;
            // checkout folder items and any other type refuse. Working-folder items always pass a
            // copy but pass a cut only when CanRemove is true. E.g. a file plus a working-folder
            // item with CanRemove false: Copy gives true, Cut gives false.
            foreach (IDtViewItemInfo attributeViewItem in fileListFocusedItems)
            {
                CDtFileItemWrapper fileItemWrapper = attributeViewItem as CDtFileItemWrapper;
                CDtWorkingFolderItem wfolderItemWrapper = attributeViewItem as CDtWorkingFolderItem;

                if (fileItemWrapper == null)
                {
                    if (attributeViewItem is CDtCheckoutFolderItem)
                    {
                        result = false;
                        break;
                    }

                    if (!(attributeViewItem is CDtFolderItemWrapper))
                    {
                        if (wfolderItemWrapper != null)
                        {
                            if (i_kind.Equals("Cut", StringComparison.OrdinalIgnoreCase) && !wfolderItemWrapper.CanRemove)
                            {
                                result = false;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method is clearClipboardData.
        /// </summary>
        private static void clearClipboardData()
        {
            // Maintain state for preventing 3 second hang up.
            for (int index = 0; ; index++)
            {
                // Clears only when the clipboard still holds the browser format, so other data
                // placed there since is left alone. ExternalException is retried through continue
                // for up to 11 attempts 100 ms apart; success, or any other exception after
                // logging, leaves the loop.
                try
                {
                    if (Clipboard.GetDataObject().GetDataPresent("BrowserDataFormat"))
                    {
                        CDtDefines.Logger.LogWarning(
                            "Clipboard:Clear at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                        Clipboard.Clear();
                    }
                }
                catch (System.Runtime.InteropServices.ExternalException exception)
                {
                    if (index >= CDtFileFolderOperationCommandManager.RETRYCOUNTS)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        break;
                    }

                    Thread.Sleep(CDtFileFolderOperationCommandManager.RETRYDELAY);
                    continue;
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    break;
                }

                break;
            }
        }
        #endregion
    }
}
