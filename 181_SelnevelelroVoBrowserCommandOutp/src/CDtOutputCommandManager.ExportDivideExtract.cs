/*
 * Provides the can-execute checks and execute steps for the file list's output commands:
 * annotation append, binder edit, export, PDF divide, one-page divide, reversal, extract and copy.
 * Most execute methods run their matching check again, then read the current selection and parent
 * tree node from the agent's Browser.Status. They choose a concrete command class from the type of
 * the first item or the selected node, and push it onto LogicViewModel.ActionCommandInvoker. The
 * push result becomes the method's return value, and a finally block logs it on every exit path.
 * All of them share LogicViewModel and the agent's browser status, including the selected items,
 * FileListData.ParentNode, SelectedNavigationNode and PreviewItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// データ参照のアウトプット系コマンドの管理を行うクラスです。
    /// </summary>
    /// <remarks>
    /// [機能説明]
    /// ・データ参照のアウトプット系コマンドの管理を行うクラスです。
    /// [補足説明]
    /// なし
    /// [特記事項]
    /// なし
    /// </remarks>
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
        #region MethodPrivate

        #region アノテーション追記の実行チェック、実行

        /// <summary>
        /// アノテーション追記のコマンド実行ができるかどうか。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        bool executeItemOpenAnnotationCommand(CDtCommandParameter i_commandParameter)
        {
            // Starts as false, so every early return below reports that nothing was pushed; the
            // finally block logs whatever value it holds at exit.
            bool result = false;

            
            try
            {
            	// The performance marker is started before any check runs, so the measurement also
            	// covers the gating checks and the selection handling.
            	CDtDefines.Logger.LogPerformanceStart("#MeasuringPoint_LaunchEditorAnnotationMode");
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 初期化処理になるため引数チェックしない
                if (null == i_commandParameter)
                {
                    // This is reached only with a null parameter; whatever ValidateArgument
                    // returns replaces it before the can-execute check runs.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // The annotation gate; when it refuses, no command is built and the method returns
                // false.
                if (this.canExecuteItemOpenAnnotationCommand(i_commandParameter))
                {
                    // 選択アイテムの取得
                    IList<IDtViewItemInfo> itemInfos = i_commandParameter.TargetItems;
                    // The run-from value defaults to the main window and switches to the search
                    // window only when the parameter's agent belongs to a Search browser. It is
                    // only handed to the generic CDtAnnotationAppendCommand, not to the
                    // working-folder or checkout-folder variants.
                    DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                    if (DtBrowserType.Search.Equals(agent.Browser.Type))
                    {
                        runFrom = DtActionCommandRunFromType.FromSearchWindow;
                    }

                    // A null or empty selection falls through and returns false without pushing
                    // anything.
                    if (itemInfos != null && itemInfos.Count >= 1)
                    {
                        //複数ページファイルも併せて開く。コマンド実行中の中では単一ファイルを起動しにくい、
                        //処理がややこしくなりそうなので複数ページが同時に開かれるファイル起動中では
                        //最初の1ファイルしか起動しないように、早期リターンする。
                        CDtTreeItemViewModel parentTreeItem = agent.Browser.Status.FileListData.ParentNode;
                        // The first selected item decides which command class is used for the
                        // whole selection, and it is also the item kept when the list is cut down.
                        IDtViewItemInfo org = itemInfos[0];
                        // Selections larger than MAX_FILE_OPEN_COUNT are replaced by a one-item
                        // list. For example, with a limit of N and N+1 items selected, only
                        // itemInfos[0] is passed on.
                        if (itemInfos.Count > MAX_FILE_OPEN_COUNT)
                        {
                            itemInfos = new List<IDtViewItemInfo>() { org };
                        }

                        // If any remaining item already has a file-open action command in the
                        // invoker, the method returns false at once. No second command is queued
                        // for a file that is already being opened.
                        foreach (IDtViewItemInfo item in itemInfos)
                        {
                            if (LogicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(item))
                            {
                                return result;
                            }
                        }

                        // Dispatch uses only the first item's type, so a mixed selection is
                        // handled entirely as whatever type itemInfos[0] is.
                        if (org is CDtWorkingFolderItem)
                        {
                            CDtWorkingFolderItemAnnotationAppendCommand innerCommand
                                = new CDtWorkingFolderItemAnnotationAppendCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos);
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                        }
                        else if (org is CDtCheckoutFolderItem)
                        {
                            CDtCheckoutFolderItemAnnotationAppendCommand innerCommand
                                = new CDtCheckoutFolderItemAnnotationAppendCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos);
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                        }
                        else
                        {
                            CDtFileItemWrapper fileOrg = org as CDtFileItemWrapper;
                            // Emphasis flags are refreshed only when the first item is a
                            // search-result file wrapper and the file list has a parent node,
                            // because the logical root address comes from that node.
                            if (null != fileOrg && fileOrg.IsSearchResult && null != parentTreeItem)
                            {
                                foreach (IDtViewItemInfo item in itemInfos)
                                {
                                    CDtFileItemWrapper fileItem = item as CDtFileItemWrapper;
                                    if (null != fileItem )
                                    {
                                        // 強調表示
                                    	string fileAddress = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem,LogicViewModel);
                                        // Emphasis is computed from the logical root's address,
                                        // the file's address, its leaf name and its
                                        // IsThereforeItem flag.
                                        bool isEmphasis = CDtMonitorTargetCommon.IsEmphasisFile(parentTreeItem.LogicalRootNode.ViewItem.Address,fileAddress,fileItem.FileLeafName,fileItem.IsThereforeItem);
                                        // SetEmphasis is called only when the computed value
                                        // differs from the current one, so unchanged items are
                                        // left alone.
                                        if (!isEmphasis.Equals(fileItem.GetEmphasis()))
                                        {
                                            fileItem.SetEmphasis(isEmphasis);
                                        }
                                    }
                                }
                            }

                            CDtAnnotationAppendCommand innerCommand
                                = new CDtAnnotationAppendCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos);
                            innerCommand.ActionCommandRunFrom = runFrom;
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                        }
                    }
                }

                return result;
            }
            finally
            {
                // Runs on every path, including the early returns and any exception, so each call
                // logs its start and end together with the final result.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        #endregion

        #region バインダー編集の実行チェック、実行

        /// <summary>
        /// バインダー編集を実行できるかどうか。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool canExecuteItemOpenBinderCommand(CDtCommandParameter i_commandParameter)
        {
            // The binder check is delegated entirely to the output bar controller under the
            // command key "BinderEditor".
            return this.LogicViewModel.OutputBarManager.Controller.CanExecuteCommand("BinderEditor", i_commandParameter);
        }

        /// <summary>
        /// バインダー編集を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool executeItemOpenBinderCommand(CDtCommandParameter i_commandParameter)
        {
            DtOutputExecuteCommandResult resultCode
                = this.LogicViewModel.OutputBarManager.Controller.ExecuteCommand("BinderEditor", i_commandParameter);
            // Only NG maps to false; every other result code from the controller counts as
            // success.
            if (resultCode == DtOutputExecuteCommandResult.NG)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region エキスポートの実行チェック、実行

        /// <summary>
        /// エキスポートを実行できるかどうか。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool canExecuteExportCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
            {
                // As in the execute methods, a null parameter is replaced by the value
                // ValidateArgument returns before the agent is looked up.
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            // Export is never offered while the view model is in edit mode.
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }

            IList selectedItems = null;

            // The agent is resolved from the command parameter. Later checks read this agent's
            // browser status, except the navigation-tab test, which reads LogicViewModel.Agent.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
            if (DtBrowserType.Search.Equals(agent.Browser.Type))
            {
                // In a Search browser, export needs at least one focused file list item. A null or
                // empty list returns false here, before the navigation-node path can be reached.
                selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                if (selectedItems == null || selectedItems.Count < 1)
                {
                    return false;
                }
            }
            else if (!this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id.Equals(DtTabId.Search))
            {
                // File list items are read unless the agent shows the Cabinet tab with the
                // Navigation pane current. In that case selectedItems stays null and the focused
                // navigation node is checked instead. A null list read here returns false, while
                // an empty list is rejected further down.
                if (!DtTabId.CabinetTab.Equals(agent.Browser.Status.SelectedNavigationTab.Id) ||
                    !DtPaneType.Navigation.Equals(agent.Browser.Status.CurrentPane))
                {
                    selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                    if (selectedItems == null)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // On the Search navigation tab, an active fax library disables export. Otherwise
                // selectedItems stays null and the navigation-node checks below decide.
                if (agent.NavigationHelper.IsFaxLibraryActive)
                {
                    return false;
                }
            }

            // This block handles the case with no file items. A non-null empty list means the file
            // list was consulted and nothing was selected, so the result is false. A null list
            // means the navigation node should be judged instead.
            if (selectedItems == null || selectedItems.Count < 1)
            {
                if (selectedItems != null && selectedItems.Count == 0)
                {
                    return false;
                }

                // The focused navigation node is preferred, with the file list's parent node as a
                // fallback. If both are null, export is refused.
                CDtTreeItemViewModel selectedNode = CDtCabinetGetListCommon.GetNavigationFocusedItem(agent);
                if (null == selectedNode)
                {
                    selectedNode = agent.Browser.Status.FileListData.ParentNode;
                    if (selectedNode == null)
                    {
                        return false;
                    }
                }

                // A cabinet node is exportable only when it is connected and is not an
                // IsThereforeLibrary cabinet; other node types skip these two tests.
                CDtCabinet cabinet = selectedNode.ViewItem as CDtCabinet;
                if (null != cabinet)
                {
                    if (!cabinet.IsConnected)
                    {
                        return false;
                    }
                    if (cabinet.IsThereforeLibrary)
                    {
                        return false;
                    }
                }
                // Recycle bins, checkout folders, working folders, sites, unconfirmed root items
                // and category search items are all refused as navigation targets. Any other node
                // type reaches the final true.
                if (selectedNode.ViewItem is CDtRecycleBin)
                {
                    return false;
                }
                if (selectedNode.ViewItem is CDtCheckoutFolder)
                {
                    return false;
                }
                if (selectedNode.ViewItem is CDtWorkingFolder)
                {
                    return false;
                }
                if (selectedNode.ViewItem is CDtSite)
                {
                    return false;
                } 
                //２巻対応つながり確認未了時
                if (selectedNode.ViewItem is CDtUnconfirmedRootItemInfo)
                {
                    return false;
                }

                //UR保留予防
                if (selectedNode.ViewItem is CDtCategorySearchItemWrapper)
                {
                    return false;
                }
                
                return true;
            }

            // Each selected file list item is vetted. A site, recycle bin or recycle bin item
            // anywhere refuses export, and a cabinet is accepted only as the sole item. For
            // example, one cabinet alone passes, while a cabinet plus a file fails.
            foreach (IDtViewItemInfo item in selectedItems)
            {
                if (item is CDtSite)
                {
                    return false;
                }
                else if (item is CDtCabinet && selectedItems.Count > 1)
                {
                    return false;
                }
                else if (item is CDtRecycleBin)
                {
                    return false;
                }
                else if (item is CDtRecycleBinItemWrapper)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// エキスポートを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        bool executeExportCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false unless a command is actually pushed; the dialog cancel and the null-node
            // paths return it unchanged.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 初期化処理になるため引数チェックしない
                if (null == i_commandParameter)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // The export check is run again here, so a direct call cannot bypass the rules
                // that gate the menu entry.
                if (canExecuteExportCommand(i_commandParameter))
                {
                    // 選択アイテムの取得
                    IList itemInfos = null;
                    CDtTreeItemViewModel parentTreeItem;
                    bool isSearchItem = false;
                    DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
                    CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                    // Focused file list items are read for every browser type. The Search-browser
                    // branch only adds a guard against an empty list and records that the call
                    // came from the search window.
                    itemInfos = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                    if (DtBrowserType.Search.Equals(agent.Browser.Type))
                    {
                        if (itemInfos == null || itemInfos.Count < 1)
                        {
                            return result;
                        }
                        isSearchItem = true;
                        runFrom = DtActionCommandRunFromType.FromSearchWindow;
                    }

                    // Without focused file items, the export target becomes a single tree node,
                    // and that same node is used as parentTreeItem. The list is built as a
                    // List<CDtTreeItemViewModel> and filled through the non-generic IList
                    // interface.
                    if (itemInfos == null || itemInfos.Count < 1)
                    {
                        itemInfos = new List<CDtTreeItemViewModel>();
                        if (isSearchItem)
                        {
                            parentTreeItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(agent);
                            itemInfos.Add(parentTreeItem);
                        }
                        else
                        {
                            itemInfos.Add(agent.Browser.Status.SelectedNavigationNode);
                            parentTreeItem = agent.Browser.Status.SelectedNavigationNode;
                        }
                    }
                    else
                    {
                        // The focused items are copied into a new Collection<IDtViewItemInfo>. The
                        // command then receives a collection typed as view items and separate from
                        // the list returned by GetFileListFocusedItems.
                        Collection<IDtViewItemInfo> tmpArray = new Collection<IDtViewItemInfo>();
                        foreach (IDtViewItemInfo item in itemInfos)
                        {
                            tmpArray.Add(item);
                        }
                        itemInfos = tmpArray;//複数アイテムを登録しているので、parentのみに置き変えはしない。

                        // Only the first item is checked for IsSearchResult, and that check
                        // decides how the parent node is built for the whole selection.
                        IDtViewItemInfo org = (IDtViewItemInfo)itemInfos[0];
                        CDtTreeItemViewModel selectedNode = agent.Browser.Status.FileListData.ParentNode;
                        if (null != org && org.IsSearchResult)
                        {
                            // A search-result export needs the file list's parent node with both
                            // RootNode and LogicalRootNode set. If any of them is missing, an
                            // error is logged and false is returned before the dialog is shown.
                            if (selectedNode == null || selectedNode.RootNode == null || selectedNode.LogicalRootNode == null)
                            {
                                CDtDefines.Logger.LogError("RootFolder:null at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                                return result;
                            }

                            // A parent node is built from the first item's Address, because search
                            // results do not sit under the file list's parent. It borrows RootNode
                            // and LogicalRootNode from the current parent so the command keeps the
                            // same roots.
                            CDtViewItemInfoAdapter folder = CDtViewItemInfoAdapter.CreateInstance(org.Address);
                            parentTreeItem = new CDtTreeItemViewModel(null, folder, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, LogicViewModel.Agent.Browser.Type);
                            parentTreeItem.RootNode = selectedNode.RootNode;
                            parentTreeItem.LogicalRootNode = selectedNode.LogicalRootNode;
                        }
                        else
                        {
                            // For ordinary file list items, the file list's parent node is used
                            // directly as the parent.
                            parentTreeItem = selectedNode;
                        }
                    }

                    // 保存先を選択
                    CDtFormsFolderBrowserDialogHelper dialogHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                    CDtFormsFolderBrowserDialogInfo dialogInfo = new CDtFormsFolderBrowserDialogInfo();
                    dialogInfo.Description = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0029_0001");// 書き出し先を指定する

                    // Any dialog result other than OK ends the export with false, and nothing is
                    // pushed.
                    System.Windows.Forms.DialogResult dr = dialogHelper.ShowDialog(dialogInfo);
                    if (dr != System.Windows.Forms.DialogResult.OK)
                    {
                        return result;
                    }

                    // The export measurement starts only after the destination is chosen, so the
                    // time spent in the dialog is not included.
                    CDtDefines.Logger.LogPerformanceStart("FileExportCommand");//測定用

                    CDtTreeItemViewModel selectedItem = null;
                    // The node whose type selects the command class is the executed search place
                    // for search-browser items, or else the selected navigation node. If it is
                    // null, false is returned even after the dialog was accepted.
                    if (isSearchItem)
                    {
                        selectedItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(agent);
                    }
                    else
                    {
                        selectedItem = agent.Browser.Status.SelectedNavigationNode;
                    }
                    if (null == selectedItem)
                    {
                        return result;
                    }

                    IDtViewItemInfo viewItemInfo = selectedItem.ViewItem;

                    // GetType() is compared for exact equality, so a subclass of CDtWorkingFolder
                    // or CDtCheckoutFolder would not match here and would fall through to the
                    // generic CDtFileExportCommand.
                    if (typeof(CDtWorkingFolder).Equals(viewItemInfo.GetType()))
                    {
                        CDtWorkingFolderItemExportCommand innerCommand
                            = new CDtWorkingFolderItemExportCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos, dialogInfo.SelectedFolder);
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                    }
                    else if (typeof(CDtCheckoutFolder).Equals(viewItemInfo.GetType()))
                    {
                        CDtCheckoutFolderItemExportCommand innerCommand
                            = new CDtCheckoutFolderItemExportCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos, dialogInfo.SelectedFolder);
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                    }
                    else
                    {
                        CDtFileExportCommand innerCommand
                            = new CDtFileExportCommand(LogicViewModel, i_commandParameter, parentTreeItem, itemInfos, dialogInfo.SelectedFolder);
                        // As with annotation, only the generic export command receives the
                        // run-from value.
                        innerCommand.ActionCommandRunFrom = runFrom;
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        #endregion

        #region PDF分割(PDF分割・PDF一括分割)のチェック、実行

        /// <summary>
        /// PDF分割
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>結果</returns>
        private bool canExecutePdfDivideCommand(CDtCommandParameter i_commandParameter)
        {
            // A null parameter yields false. Otherwise the answer is entirely canPdfControl's,
            // called with its second argument true and third false, whereas canPdfExtract passes
            // false and its working-folder flag.
            bool canExecute = false;

            if (null != i_commandParameter)
            {
                canExecute = this.canPdfControl(i_commandParameter, true, false);
            }

            return canExecute;
        }

        /// <summary>
        /// PDF１頁化
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>結果</returns>
        private bool canExecutePdfOnePageDivideCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            // Edit mode and an ongoing rename both disable the one-page split.
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                return false;
            }

            if (this.LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                return false;
            }

            if (null == this.LogicViewModel)
            {
                return false;
            }

            // The split is refused while the file list is focused and shows search results, and
            // also when the fax library tab disables the menu.
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(LogicViewModel, i_commandParameter.BrowserType))
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // Exactly one file list item must be selected; with zero or two items the result is
            // false. A null entry in the single-item list falls through to false as well.
            IList items = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
            if ((items != null) && (items.Count == 1))
            {
                foreach (IDtViewItemInfo selInfo in items)
                {
                    if (selInfo != null)
                    {
                        // The item must be a cabinet file wrapper, there must be a file list
                        // parent node, and that node's logical root must be a CDtCabinet.
                        CDtFileItemWrapper file = selInfo as CDtFileItemWrapper;
                        if (null == file)
                        {
                            return false;
                        }

                        CDtTreeItemViewModel parentNode = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                        if (null == parentNode)
                        {
                            return false;
                        }

                        CDtCabinet cabinet = parentNode.LogicalRootNode.ViewItem as CDtCabinet;
                        if (null == cabinet)
                        {
                            return false;
                        }

                        // For a non-empty leaf name recognised as PDF, the result is the cabinet's
                        // CanUpload flag. A non-PDF or empty name returns false.
                        if (!string.IsNullOrEmpty(file.FileLeafName))
                        {
                            if (CDtBrowserCheckUtility.IsPdf(file.FileLeafName))
                            {
                                return cabinet.CanUpload;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// PDF分割を実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool executePdfDivideCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Unlike the export path, a null parameter here simply returns false and is not
                // passed to ValidateArgument.
                if (null == i_commandParameter)
                {
                    return result;
                }

                if (this.canExecutePdfDivideCommand(i_commandParameter))
                {
                    // PDFアイテムの取得
                    CDtFileItemWrapper myCabinetFileItem = this.getTargetPdfInfo(null) as CDtFileItemWrapper;
                    // FileListViewの親アイテムの取得
                    CDtTreeItemViewModel parentTreeItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    // Both the PDF file and the file list's parent node are needed before the
                    // divide command is built by getPdfDivideCommand.
                    if ((null != myCabinetFileItem) && (null != parentTreeItem))
                    {
                        CDtPdfDivideCommand innerCommand = getPdfDivideCommand(LogicViewModel, i_commandParameter, parentTreeItem, myCabinetFileItem);
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// PDF１頁化を実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool executePdfOnePageDivideCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_commandParameter)
                {
                    return result;
                }

                // The one-page check already requires a single cabinet PDF whose cabinet allows
                // upload, so the item fetched next is expected to be that file.
                if (this.canExecutePdfOnePageDivideCommand(i_commandParameter))
                {
                    // PDFアイテムの取得
                    CDtFileItemWrapper myCabinetFileItem = this.getTargetPdfInfo(null) as CDtFileItemWrapper;
                    // FileListViewの親アイテムの取得
                    CDtTreeItemViewModel parentTreeItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    if ((null != myCabinetFileItem) && (null != parentTreeItem))
                    {
                        // The command object comes from getPdfOnePageDivideCommand, and its push
                        // result is returned.
                        CDtPdfOnePageDivideCommand innerCommand = getPdfOnePageDivideCommand(LogicViewModel, i_commandParameter, parentTreeItem, myCabinetFileItem);
                        result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// PDF反転可能チェック
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>結果</returns>
        private bool canExecutePdfReversalCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }
            // When the one-page divide check passes (a single cabinet PDF with upload allowed),
            // reversal is allowed at once. Otherwise the checks below look for a single PDF inside
            // a working folder.
            if (!this.canExecutePdfOnePageDivideCommand(i_commandParameter))
            {
                //canExecutePdfOnePageDivideCommandで何もやってない条件は除外する

                if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
                {
                    return false;
                }

                if (LogicViewModel.Agent.Browser.Status.IsRenaming)
                {
                    return false;
                }

                // The working-folder path of reversal is limited to the main browser; a Search
                // browser returns false here.
                if (!DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    return false;
                }

                if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(LogicViewModel, i_commandParameter.BrowserType))
                {
                    return false;
                }

                if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
                {
                    return false;
                }

                IList items = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
                // Exactly one item must be selected. The parent node's logical root must be a
                // CDtWorkingFolder, and the item must be a CDtWorkingFolderItem whose leaf name is
                // a PDF; any other combination returns false.
                if ((items != null) && (items.Count == 1))
                {
                    foreach (IDtViewItemInfo selInfo in items)
                    {
                        CDtTreeItemViewModel parentNode = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                        if (null == parentNode || null == parentNode.LogicalRootNode)
                        {
                            return false;
                        }
                        CDtWorkingFolder targetFolder = parentNode.LogicalRootNode.ViewItem as CDtWorkingFolder;
                        CDtWorkingFolderItem file = selInfo as CDtWorkingFolderItem;
                        if (null == file)
                        {
                            return false;
                        }
                        if (null == targetFolder)
                        {
                            return false;
                        }

                        if (!string.IsNullOrEmpty(file.FileLeafName))
                        {
                            if (CDtBrowserCheckUtility.IsPdf(file.FileLeafName))
                            {
                                // PDFを選択していたらtrue
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PDF反転を実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool executePdfReversalCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_commandParameter)
                {
                    return result;
                }
                
                if (this.canExecutePdfReversalCommand(i_commandParameter))
                {
                    // PDFアイテムの取得
                    IDtViewItemInfo itemInfo = this.getTargetPdfInfo(null);

                    if (null != itemInfo)
                    {
                        // FileListViewの親アイテムの取得
                        CDtTreeItemViewModel parentTreeItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                        // PDFアイテムを実装するファイルのラッパーを取得
                        CDtFileItemWrapper myCabinetFileItem = itemInfo as CDtFileItemWrapper;
                        // PDFアイテムを実装するワーキングフォルダのラッパーを取得
                        CDtWorkingFolderItem myWorkingFolderFileItem = itemInfo as CDtWorkingFolderItem;
                        // Without a file list parent node, nothing is pushed and false is
                        // returned.
                        if (null != parentTreeItem)
                        {
                            // キャビネット用のコマンド作成
                            if (null != myCabinetFileItem)
                            {
                                CDtPdfReversalCommand innerCommand = getPdfReversalCommand(LogicViewModel, i_commandParameter, parentTreeItem, myCabinetFileItem);
                                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                            }
                            // ワーキングフォルダ用のコマンド作成
                            else if (null != myWorkingFolderFileItem)
                            {
                                CDtWorkingFolderItemPdfReversalCommnad innerCommand = getWorkingFolderItemPdfReversalCommand(LogicViewModel, i_commandParameter, parentTreeItem, myWorkingFolderFileItem);
                                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                            }
                        }
                    }

                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// PDF抜粋のコマンド実行可能かどうか。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        private bool canExecutePdfExtractCommand(CDtCommandParameter i_commandParameter)
        {
            // Passes false as the working-folder flag, which the parameter documentation of
            // canPdfExtract describes as the cabinet-only case.
            return this.canPdfExtract(i_commandParameter, false);
        }

        /// <summary>
        /// PDF抜粋を実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        bool executePdfExtractCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != i_commandParameter)
                {
                    // With no drop target and no clipboard data, executePdfExtract checks in
                    // cabinet-only mode and uses the file list's parent node as the destination.
                    result = this.executePdfExtract(this.LogicViewModel, i_commandParameter, null, null);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        #endregion

        #region PDF抜粋

        /// <summary>
        /// PDF抜粋のコマンドを実行可能かどうかを判別する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_isWorkingFolderItemCheck">キャビネットのみの場合はfalse、ワーキングフォルダを含む場合はtrue</param>
        private bool canPdfExtract(CDtCommandParameter i_commandParameter, bool i_isWorkingFolderItemCheck)
        {
            bool canExecute = false;
            if (null != i_commandParameter)
            {
                // canPdfControl is called with its second argument false and the given
                // working-folder flag; the page-count test runs only when it passes.
                canExecute = this.canPdfControl(i_commandParameter, false, i_isWorkingFolderItemCheck);

                if (canExecute)
                {
                    // The previewed document must have more than one page in the editor. For
                    // example, TotalPageInEditor of 1 gives false and 2 keeps the earlier result.
                    if (this.LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor <= 1)
                    {
                        canExecute = false;
                    }
                }
            }

            return canExecute;
        }

        /// <summary>
        /// PDF抜粋のコマンドを実行する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTreeItem">ドロップツリーアイテム</param>
        /// <param name="i_clipboardData">クリップボードデータ(D&Dの場合はnull(外部PCから1つのファイルをD&Dする場合も含む))</param>
        private bool executePdfExtract(CDtLogicViewModel i_logicViewModel,
                                           CDtCommandParameter i_commandParameter,
                                           CDtTreeItemViewModel i_dropTreeItem,
                                           CDtClipboardData i_clipboardData)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_commandParameter)
                {
                    return result;
                }

                //キャビネット:i_clipboardDataがnullになるのはここ（単一・複数ファイル共）
                //ワーキングフォルダ:関数とパラメータの仕様状ここで判断できない。(常時trueになる)
                bool isWorkingFolderItemCheck = true;
                // The working-folder check is enabled only when clipboard data is supplied; with
                // null clipboard data the check is cabinet-only.
                if (null == i_clipboardData)
                {
                    isWorkingFolderItemCheck = false;
                }

                if (this.canPdfExtract(i_commandParameter, isWorkingFolderItemCheck))
                {
                    // PDFアイテムの取得
                    IDtViewItemInfo itemInfo = this.getTargetPdfInfo(i_clipboardData);
                    // FileListViewの親アイテムの取得
                    CDtTreeItemViewModel parentTreeItem = null;
                    CDtFileItemWrapper myCabinetFileItem = null;
                    CDtWorkingFolderItem myWorkingFolderFileItem = null;
                    // With no target item, the parent, file and working-folder locals all stay
                    // null, and the later parent check skips everything.
                    if (null != itemInfo)
                    {
                        parentTreeItem = i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                        myCabinetFileItem = itemInfo as CDtFileItemWrapper;
                        myWorkingFolderFileItem = itemInfo as CDtWorkingFolderItem;
                    }

                    // ドロップ先が未指定の場合、親アイテムを追加先とする
                    if (null == i_dropTreeItem)
                    {
                        // With no explicit drop target, the extracted pages go to the same parent
                        // node the source file sits in.
                        i_dropTreeItem = parentTreeItem;
                    }

                    if (null != parentTreeItem)
                    {
                        // CheckPage returns a nullable bool. Only null stops here, and both true
                        // and false continue to the confirmation.
                        bool? checkPageResult = i_logicViewModel.Agent.PreviewHelper.CheckPage();
                        if (!checkPageResult.HasValue)
                        {
                            //エラーメッセージは表示されているので何もしない
                            return result;
                        }

                        // The user must answer Yes to message MG_FLV_0192; any other answer leaves
                        // result false.
                        if (CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0192")).MessageResult == DtMessageResult.Yes)
                        {
                            // When checkSelectAllPage returns true, the extract is abandoned after
                            // confirmation and false is returned.
                            if (checkSelectAllPage())
                            {
                                return result;
                            }

                            // キャビネット用のコマンド作成
                            if (null != myCabinetFileItem)
                            {
                                // A cabinet file wins over a working-folder item; each command
                                // receives both the parent node and the drop target.
                                CDtPdfExtractCommand innerCommand = getPdfExtractCommand(i_logicViewModel, i_commandParameter, parentTreeItem, i_dropTreeItem, myCabinetFileItem);
                                result = i_logicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                            }
                            // ワーキングフォルダ用のコマンド作成
                            else if (null != myWorkingFolderFileItem)
                            {
                                CDtWorkingFolderItemPdfExtractCommand innerCommand = getWorkingFolderItemPdfExtractCommand(i_logicViewModel, i_commandParameter, parentTreeItem, i_dropTreeItem, myWorkingFolderFileItem);
                                result = i_logicViewModel.ActionCommandInvoker.PushActionCommand(innerCommand);
                            }
                        }
                        
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        #endregion

        #region PDFコピー
        /// <summary>
        /// PDFコピーのコマンド実行可能かどうか。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>結果</returns>
        private bool canExecutePdfCopyCommand(CDtCommandParameter i_commandParameter)
        {
            // Delegates to canPdfCopy with its second argument false, which mirrors how
            // canExecutePdfExtractCommand calls canPdfExtract.
            return this.canPdfCopy(i_commandParameter, false);
        }
        #endregion

        #endregion
    }
}
