/*
 * Drives the navigation tree: it chooses the context menu for the selected node and handles
 * selection, expansion, collapse, check boxes, renaming, auto-expand while dragging and
 * double-click. Most actions are handed to the owner's command publisher by command id, and each
 * command object is created on first read and reused. A selection change first writes back a
 * pending property edit and stops if that update returns false, then stores the new node in
 * Status, publishes Nav_Select with the previous node and restarts the NavigateTo delay timer.
 * Menus come from a CDtContextMenuViewModel that is shared with the file list when the owner has
 * one, and otherwise created and disposed here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ナビゲーションツリー ビューモデルクラス
    /// </summary>
    public class CDtNavigationTreeViewModel : CDtUIViewModelBase, IDisposable
    {
        #region private メンバー変数

        /// <summary>
        /// Set only when the owner has no file list view model at the time ContextMenuViewModel is
        /// read; only this instance is disposed here.
        /// </summary>
        private CDtContextMenuViewModel m_contextMenuViewModel = null;

        private ContextMenu m_contextMenu = null;
        private CDtContextData m_contextData = null;

        #endregion

        public CDtContextMenuViewModel ContextMenuViewModel
        {
            get
            {
                // The file list's menu view model takes precedence, so tree and file list use the
                // same menus whenever a file list exists, and no local instance is created in that
                // case.
                if (OwnerViewModel.FileListViewModel != null)
                {
                    return OwnerViewModel.FileListViewModel.ContextMenuViewModel;
                }

                if (m_contextMenuViewModel == null)
                {
                    m_contextMenuViewModel = new CDtContextMenuViewModel(OwnerViewModel);
                }
                return m_contextMenuViewModel;
            }
        }

        /// <summary>
        /// Holds the menu currently offered to the view; setContextMenu sets it to null whenever
        /// there is nothing to show.
        /// </summary>
        public ContextMenu ContextMenu
        {
            get
            {
                return m_contextMenu;
            }
            set
            {
                m_contextMenu = value;
                this.NotifyPropertyChanged("ContextMenu");
            }
        }

        public CDtContextData ContextData
        {
            get
            {
                // ContextData is never null when read: an empty CDtContextData is created here
                // without a change notification.
                if (m_contextData == null)
                {
                    m_contextData = new CDtContextData();
                }
                return m_contextData;
            }
            set
            {
                m_contextData = value;
                this.NotifyPropertyChanged("ContextData");
            }
        }

        public IDtDragSource DragSource
        {
            get
            {
                // Dragging is allowed only in MainBrowser browsers, and each read returns a new
                // source.
                if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type))
                {
                    return new CDtItemDragSource(OwnerViewModel);
                }
                return null;
            }
        }



        public IDtDropTarget DropTarget
        {
            get
            {
                // Dropping is allowed only in MainBrowser browsers, and each read returns a new
                // target.
                if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type))
                {
                    return new CDtItemDropTarget(OwnerViewModel);
                }
                return null;
            }
        }

        /// <summary>
        /// ナビゲーションツリーの自動展開（ノード移動時）する時間を返す。（デリゲ―ト用）
        /// </summary>
        /// <returns>自動展開（ノード移動時）する時間</returns>
        public static Int32 AutoExpandDelayInterval
        {
            get
            {
                // Read from the system settings on every access, so a changed setting takes effect
                // on the next read.
                return CDtUserSettings.SystemSettingXmlDocument.AutoExpandWaitTime;
            }
        }

        public CDtNavigationTreeViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
        }

        #region コマンド

        //------------------------
        //  コマンド
        //------------------------

        /// <summary>
        /// コンテキストメニュー表示のコマンド。
        /// </summary>
        private ICommand m_contextMenuCommand = null;
        /// <summary>
        /// Bound to the tree's context menu request; executeContextMenu receives the CDtContextData
        /// built by the view.
        /// </summary>
        public ICommand ContextMenuCommand
        {
            get
            {
                if (m_contextMenuCommand == null)
                {
                    m_contextMenuCommand = new CDtRelayCommand(executeContextMenu);
                }
                return m_contextMenuCommand;
            }
        }

        /// <summary>
        /// コンテキストメニューを表示する。
        /// </summary>
        /// <param name="param">コンテキストデータ</param>
        private void executeContextMenu(object param)
        {
            // SourceListDialog browsers never show a tree context menu.
            if (DtBrowserType.SourceListDialog.Equals(OwnerViewModel.Type))
            {
                // Clearing ContextMenu here leaves ContextData as it was.
                ContextMenu = null;
                return;
            }

            // Any param other than CDtContextData clears the menu, because setContextMenu needs
            // context data to record the node.
            CDtContextData contextData = param as CDtContextData;
            if (contextData == null)
            {
                ContextMenu = null;
                return;
            }

            // A right-click on empty space (None) shows the unselect menu only on the Favorite
            // tab of a MainBrowser browser. In every other case the menu is cleared.
            if (DtMouseOverItemType.None.Equals(contextData.MouseOverType))
            {
                if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type))
                {
                    if (DtTabId.Favorite.Equals(Status.SelectedNavigationTab.Id))
                    {
                        // No node is passed, so ContextData.Item becomes null for the unselect
                        // menu.
                        setContextMenu(ContextMenuViewModel.NaviUnselectContextMenu, null, contextData);
                        return;
                    }
                }
                setContextMenu(null, null, contextData);
                return;
            }

            // The menu follows the selected node, not the node under the mouse. ViewItem is used
            // without a null check, so a node must be selected whenever MouseOverType is not
            // None.
            IDtViewItemInfo viewItem = Status.SelectedNavigationNode.ViewItem;
            // Non-null only for items that implement IDtRootItemConnectInfo; the Cabinet and
            // Category cases use it to choose a menu by CanConnect.
            IDtRootItemConnectInfo connectInfo = viewItem as IDtRootItemConnectInfo;
            // The two shortcut item types clear the menu. Item types not listed, and Cabinet or
            // Category items without connect info, call nothing, so ContextMenu and ContextData
            // keep their previous values.
            switch (viewItem.ViewItemInfoType)
            {
                case DtViewItemInfoType.CheckoutFolder:
                    setContextMenu(ContextMenuViewModel.NaviCheckoutFolderContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.InboxForShortcut:
                    setContextMenu(null, null, contextData);
                    break;
                case DtViewItemInfoType.SearchCondition:
                    setContextMenu(ContextMenuViewModel.NaviSearchItemContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.CabinetListForShortcut:
                    setContextMenu(null, null, contextData);
                    break;
                case DtViewItemInfoType.FaxLibrary:
                    setContextMenu(ContextMenuViewModel.NaviFaxLibraryContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.RecentSite:
                case DtViewItemInfoType.Site:
                    setContextMenu(ContextMenuViewModel.NaviSiteContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.Folder:
                    setContextMenu(ContextMenuViewModel.NaviFolderContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.RecycleBin:
                    setContextMenu(ContextMenuViewModel.NaviRecycleBinContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.CategoryRecycleBin:
                    setContextMenu(ContextMenuViewModel.NaviCategoryRecycleBinContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.Cabinet:
                    // Example: a Cabinet whose CanConnect is true gets
                    // NaviCabinetCanConnectContextMenu; with false it gets NaviCabinetContextMenu.
                    // Category below follows the same rule with its own two menus.
                    if (connectInfo != null)
                    {
                        if (connectInfo.CanConnect)
                        {
                            setContextMenu(ContextMenuViewModel.NaviCabinetCanConnectContextMenu, Status.SelectedNavigationNode, contextData);
                        }
                        else
                        {
                            setContextMenu(ContextMenuViewModel.NaviCabinetContextMenu, Status.SelectedNavigationNode, contextData);
                        }
                    }
                    break;
                case DtViewItemInfoType.Category:
                    if (connectInfo != null)
                    {
                        if (connectInfo.CanConnect)
                        {
                            setContextMenu(ContextMenuViewModel.NaviCategoryCanConnectContextMenu, Status.SelectedNavigationNode, contextData);
                        }
                        else
                        {
                            setContextMenu(ContextMenuViewModel.NaviCategoryContextMenu, Status.SelectedNavigationNode, contextData);
                        }
                    }
                    break;
                case DtViewItemInfoType.CategoryNewSearchItem:
                    setContextMenu(ContextMenuViewModel.NaviCategoryNewSearchItemContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
                case DtViewItemInfoType.CategoryLocalSearchItem:
                case DtViewItemInfoType.CategoryGlobalSearchItem:
                    setContextMenu(ContextMenuViewModel.NaviCategorySearchItemContextMenu, Status.SelectedNavigationNode, contextData);
                    break;
            }
        }

        /// <summary>
        /// コンテキストメニューを設定する。
        /// </summary>
        /// <param name="i_contextMenu">コンテキストメニュー</param>
        /// <param name="i_contextNode">コンテキストメニューを表示したノード</param>
        /// <param name="i_contextData">コンテキストデータ</param>
        private void setContextMenu(ContextMenu i_contextMenu, CDtTreeItemViewModel i_contextNode, CDtContextData i_contextData)
        {
            // Null context data is logged as an error and leaves both ContextMenu and ContextData
            // untouched.
            if (i_contextData == null)
            {
                CDtDefines.Logger.LogError("i_contextData is null at {0}.", GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setContextMenu"));
                return;
            }

            // Item and ContextData are updated for any non-null menu, even one without items that
            // is cleared below; for a null menu the old ContextData stays.
            if (i_contextMenu != null)
            {
                i_contextData.Item = i_contextNode;
                this.ContextData = i_contextData;
            }

            // A menu without items counts as no menu: a non-null menu with Items.Count 0 sets
            // ContextMenu to null. Assigning only when the reference differs avoids a repeated
            // change notification for the same menu.
            if (i_contextMenu != null && i_contextMenu.Items != null && i_contextMenu.Items.Count > 0)
            {
                if (!Object.Equals(ContextMenu, i_contextMenu))
                {
                    ContextMenu = i_contextMenu;
                }
            }
            else
            {
                ContextMenu = null;
                return;
            }
        }



        /// <summary>
        /// 選択変更のコマンド。
        /// </summary>
        private ICommand m_selectedNodeCommand = null;
        /// <summary>
        /// Bound to tree selection changes; navigateTo receives the newly selected tree item view
        /// model.
        /// </summary>
        public ICommand SelectedNodeCommand
        {
            get
            {
                if (m_selectedNodeCommand == null)
                {
                    m_selectedNodeCommand = new CDtRelayCommand(navigateTo);
                }
                return m_selectedNodeCommand;
            }
        }

        /// <summary>
        /// 選択変更時のイベント。
        /// </summary>
        /// <param name="param">選択している情報</param>
        private void navigateTo(object param)
        {
            // Any param that is not a CDtTreeItemViewModel is ignored.
            CDtTreeItemViewModel selectedNode = param as CDtTreeItemViewModel;
            if (selectedNode != null)
            {
                // Two paths: a different node becomes the new selection; the same node is
                // announced again only while Status flags the selection as changed, and then
                // Status.BeforeSelectedNavigationNode is published as the previous node.
                if (Status.SelectedNavigationNode != selectedNode)
                {
                    // A pending property edit is written back first; if ExecutePropertyUpdate
                    // returns false, the selection is not changed and nothing is published.
                    if (Status.IsEditProperty == true)
                    {
                        CDtPropertyPaneViewModel.UpdateData(Status);
                        // 属性更新時にNG以外はプロパティーを更新する
                        if (!OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(false))
                        {
                            return;
                        }
                    }

                    // The previous node is captured before Status is overwritten so that
                    // Nav_Select receives it as its argument.
                    CDtTreeItemViewModel beforeSelectedNode = Status.SelectedNavigationNode;
                    Status.SelectedNavigationNode = selectedNode;

                    // Nav_Select runs after Status already holds the new node, so handlers read
                    // the new selection from Status and the old one from the argument.
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_Select, new Object[] { beforeSelectedNode });
                    OwnerViewModel.DelayManager.RestartDelayTimer(DtDelayType.NavigateTo);
                }
                else if (OwnerViewModel.Status.IsSelectedNavigationNodeChanged == true)
                {
                    if (Status.IsEditProperty == true)
                    {
                        CDtPropertyPaneViewModel.UpdateData(Status);
                        // 属性更新時にNG以外はプロパティーを更新する
                        if (!OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(false))
                        {
                            return;
                        }
                    }

                    // The flag is cleared before publishing, so a further call with the same node
                    // does nothing until the flag is set again.
                    OwnerViewModel.Status.IsSelectedNavigationNodeChanged = false;
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_Select, new Object[] { Status.BeforeSelectedNavigationNode });
                    OwnerViewModel.DelayManager.RestartDelayTimer(DtDelayType.NavigateTo);
                }
            }
        }

        /// <summary>
        /// 展開のコマンド。
        /// </summary>
        private ICommand m_expandedNodeCommand = null;
        public ICommand ExpandedNodeCommand
        {
            get
            {
                if (m_expandedNodeCommand == null)
                {
                    m_expandedNodeCommand = new CDtRelayCommand(expanded);
                }
                return m_expandedNodeCommand;
            }
        }

        /// <summary>
        /// 展開時のイベント。
        /// </summary>
        /// <param name="param">展開しているノードの情報</param>
        private void expanded(object param)
        {
            // param is passed on unchanged as the single argument of Nav_Expand; collapsed below
            // does the same with Nav_Collapse.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_Expand, new Object[] { param });
        }

        /// <summary>
        /// 収縮のコマンド。
        /// </summary>
        private ICommand m_collapsedNodeCommand = null;
        public ICommand CollapsedNodeCommand
        {
            get
            {
                if (m_collapsedNodeCommand == null)
                {
                    m_collapsedNodeCommand = new CDtRelayCommand(collapsed);
                }
                return m_collapsedNodeCommand;
            }
        }

        /// <summary>
        /// 収縮時のイベント。
        /// </summary>
        /// <param name="param">収縮させたノードの情報</param>
        private void collapsed(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_Collapse, new Object[] { param });
        }

        /// <summary>
        /// 自動展開のコマンド。
        /// </summary>
        private ICommand m_autoExpandCommand = null;
        public ICommand AutoExpandCommand
        {
            get
            {
                if (m_autoExpandCommand == null)
                {
                    m_autoExpandCommand = new CDtRelayCommand(executeAutoExpand, canExecuteAutoExpand);
                }
                return m_autoExpandCommand;
            }
        }

        /// <summary>
        /// 自動展開の実行パラメンタをチェックする。
        /// </summary>
        /// <param name="param">展開しているノードの情報、または展開しているノードが持つアイテムの情報</param>
        /// <returns>チェック結果</returns>
        private Boolean canExecuteAutoExpand(object param)
        {
            // Expects exactly two elements: the tree item view model under the drag, then the WPF
            // DragEventArgs; any other shape disables the command.
            object[] args = param as object[];
            if (args == null || args.Length != 2)
            {
                return false;
            }

            CDtTreeItemViewModel viewModel = args[0] as CDtTreeItemViewModel;
            if (viewModel == null)
            {
                return false;
            }
            // Only Cabinet, Folder, RecentSite, Site and Category nodes may auto-expand; any other
            // type returns false before the publisher is asked.
            if (viewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.Cabinet &&
                viewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.Folder &&
                viewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.RecentSite &&
                viewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.Site &&
                viewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.Category)
            {
                return false;
            }

            DragEventArgs dragArgs = args[1] as DragEventArgs;
            if (dragArgs == null)
            {
                return false;
            }

            // The dragged data object is packed with the node into CDtAutoExpandArgs, so the
            // publisher sees both the target node and what is being dragged.
            CDtAutoExpandArgs executeArgs = new CDtAutoExpandArgs(viewModel);
            executeArgs.DataObject = dragArgs.Data;
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Nav_AutoExpand, new object[] { executeArgs });
        }

        /// <summary>
        /// 自動展開を実行する。
        /// </summary>
        /// <param name="param">展開しているノードの情報、または展開しているノードが持つアイテムの情報</param>
        private void executeAutoExpand(object param)
        {
            // Checks the argument shape again but not the node type, which only
            // canExecuteAutoExpand filters.
            object[] args = param as object[];
            if (args == null || args.Length != 2)
            {
                return;
            }

            CDtTreeItemViewModel viewModel = args[0] as CDtTreeItemViewModel;
            if (viewModel == null)
            {
                return;
            }

            DragEventArgs dragArgs = args[1] as DragEventArgs;
            if (dragArgs == null)
            {
                return;
            }

            CDtAutoExpandArgs executeArgs = new CDtAutoExpandArgs(viewModel);
            executeArgs.DataObject = dragArgs.Data;
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_AutoExpand, new object[] { executeArgs });
        }



        /// <summary>
        /// 名前変更のコマンド。
        /// </summary>
        private ICommand m_renameCommand = null;
        /// <summary>
        /// Bound to the end of an in-place rename; both execute and CanExecute go to the publisher
        /// with the Rename id.
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                if (m_renameCommand == null)
                {
                    m_renameCommand = new CDtRelayCommand(rename, canRename);
                }
                return m_renameCommand;
            }
        }

        /// <summary>
        /// 名前変更を実行する。
        /// </summary>
        /// <param name="param">変更するノードの情報</param>
        private void rename(object param)
        {
            // param goes to the publisher wrapped in a one-element array; canRename uses the same
            // wrapping, so the publisher alone decides availability.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Rename, new object[] { param });
        }

        /// <summary>
        /// 名前変更の実行パラメンタをチェックする。
        /// </summary>
        /// <param name="param">変更するノードの情報</param>
        /// <returns>チェック結果</returns>
        private bool canRename(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Rename, new object[] { param });
        }



        /// <summary>
        /// マウスホィールのコマンド。
        /// </summary>
        private ICommand m_previewMouseWheelCommand = null;
        public ICommand PreviewMouseWheelCommand
        {
            get
            {
                if (m_previewMouseWheelCommand == null)
                {
                    m_previewMouseWheelCommand = new CDtRelayCommand(previewMouseWheel);
                }
                return m_previewMouseWheelCommand;
            }
        }

        /// <summary>
        /// 名前変更モードを終了を実行する。
        /// </summary>
        /// <param name="param">実行用パラメータ</param>
        private void previewMouseWheel(object param)
        {
            // Ignores param and the wheel details: every preview wheel event calls ExecuteRename
            // on the publisher.
            OwnerViewModel.CommandPublisher.ExecuteRename();
        }


        /// <summary>
        /// チェックのコマンド。
        /// </summary>
        private ICommand m_checkedCommand = null;
        public ICommand CheckedCommand
        {
            get
            {
                if (m_checkedCommand == null)
                {
                    m_checkedCommand = new CDtRelayCommand(executeChecked);
                }
                return m_checkedCommand;
            }
        }

        /// <summary>
        /// チェック時のイベント。
        /// </summary>
        /// <param name="param">CheckBoxの情報</param>
        private void executeChecked(object param)
        {
            // param is forwarded unchanged as the single argument of Nav_Checked; executeUnchecked
            // below mirrors this with Nav_UnChecked.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_Checked, new Object[] { param });
        }

        /// <summary>
        /// チェックを外したときのコマンド。
        /// </summary>
        private ICommand m_uncheckedCommand = null;
        public ICommand UncheckedCommand
        {
            get
            {
                if (m_uncheckedCommand == null)
                {
                    m_uncheckedCommand = new CDtRelayCommand(executeUnchecked);
                }
                return m_uncheckedCommand;
            }
        }

        /// <summary>
        /// チェックを外したときのイベント。
        /// </summary>
        /// <param name="param">CheckBoxの情報</param>
        private void executeUnchecked(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_UnChecked, new Object[] { param });
        }



        /// <summary>
        /// ダブルクリック時のコマンド。
        /// </summary>
        private ICommand m_executeItemCommand = null;
        public ICommand ExecuteItemCommand
        {
            get
            {
                if (m_executeItemCommand == null)
                {
                    m_executeItemCommand = new CDtRelayCommand(executeItem, canExecuteItem);
                }
                return m_executeItemCommand;
            }
        }

        /// <summary>
        /// ダブルクリック時を実行する。
        /// </summary>
        /// <param name="param">ノードの情報</param>
        private void executeItem(object param)
        {
            // A param that is not a node leaves viewItem null, so nothing is published.
            CDtTreeItemViewModel node = param as CDtTreeItemViewModel;
            IDtViewItemInfo viewItem = null;
            if (node != null)
            {
                viewItem = node.ViewItem;
            }

            // Only the two shortcut browser types run the item command. Others, such as
            // SourceListDialog, ignore it.
            if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type) ||
                DtBrowserType.FaxLibraryBrowser.Equals(OwnerViewModel.Type))
            {
                if (viewItem != null)
                {
                    // The whole node (param) is passed to Nav_ItemCommand, not its ViewItem.
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_ItemCommand, new object[] { param });
                }
            }
        }

        /// <summary>
        /// ダブルクリック時の実行パラメンタをチェックする。
        /// </summary>
        /// <param name="param">ノードの情報</param>
        /// <returns>チェック結果</returns>
        private Boolean canExecuteItem(object param)
        {
            // Uses the same rules as executeItem: a node with a non-null ViewItem in a MainBrowser
            // or FaxLibraryBrowser, after which the publisher decides; every other case returns
            // false.
            CDtTreeItemViewModel node = param as CDtTreeItemViewModel;
            IDtViewItemInfo viewItem = null;
            if (node != null)
            {
                viewItem = node.ViewItem;
            }
            else
            {
                return false;
            }

            if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type) ||
                DtBrowserType.FaxLibraryBrowser.Equals(OwnerViewModel.Type))
            {
                if (viewItem != null)
                {
                    return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Nav_ItemCommand, new Object[] { param });
                }
            }
            return false;
        }



        /// <summary>
        /// ダブルクリック時のコマンド。
        /// </summary>
        private ICommand m_doubleClickCommand = null;
        /// <summary>
        /// Bound to a tree double-click with a two-element array of node and mouse arguments,
        /// unlike ExecuteItemCommand, which receives the node alone.
        /// </summary>
        public ICommand DoubleClickCommand
        {
            get
            {
                if (m_doubleClickCommand == null)
                {
                    m_doubleClickCommand = new CDtRelayCommand(executeDoubleClick, canExecuteDoubleClickCommand);
                }
                return m_doubleClickCommand;
            }
        }

        /// <summary>
        /// ダブルクリック時を実行する。
        /// </summary>
        /// <param name="param">ノードの情報</param>
        private void executeDoubleClick(object param)
        {
            // param is expected to be a two-element array of the node and the MouseEventArgs of
            // the double-click.
            object[] args = param as object[];
            CDtTreeItemViewModel viewModel = args[0] as CDtTreeItemViewModel;
            if (viewModel == null)
            {
                return;
            }

            MouseEventArgs mouseArgs = args[1] as MouseEventArgs;
            if (mouseArgs == null)
            {
                return;
            }

            // A double-click with the right button pressed and the left released is ignored, so
            // only a left-button double-click runs the item command.
            if (mouseArgs.LeftButton.Equals(MouseButtonState.Released) && mouseArgs.RightButton.Equals(MouseButtonState.Pressed))
            {
                return;
            }

            // Calls executeItem with the node alone, so the browser type and ViewItem checks there
            // still apply.
            executeItem(viewModel);
        }

        /// <summary>
        /// ダブルクリック時の実行パラメンタをチェックする。
        /// </summary>
        /// <param name="param">ノードの情報</param>
        /// <returns>チェック結果</returns>
        private Boolean canExecuteDoubleClickCommand(object param)
        {
            object[] args = param as object[];
            if (args == null)
            {
                return false;
            }
            CDtTreeItemViewModel node = args[0] as CDtTreeItemViewModel;
            if (node == null)
            {
                return false;
            }

            // Only the node is checked; the mouse arguments play no part in whether the command is
            // enabled.
            return canExecuteItem(node);
        }

        #endregion

        #region IDisposable メンバー

        /// <summary>
        /// オブジェクトへの参照を解除する。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトへの参照を解除する。
        /// </summary>
        /// <param name="i_disposing">破棄した場合<c>true</c>。それ以外は<c>false</c></param>
        internal void Dispose(Boolean i_disposing)
        {
            // Disposes only the menu view model created here; one borrowed from the file list is
            // never stored in the field and stays with its owner.
            if (i_disposing)
            {
                if (m_contextMenuViewModel != null)
                {
                    m_contextMenuViewModel.Dispose();
                }
            }
        }

        #endregion
    }
}
