/*
 * Supplies bindable state and commands for the list-style navigation pane: a condition context
 * menu built once from the owner's XML menu definition, drag and drop objects, and relay commands.
 * Each command is created on first read and then reused, and most handlers pass their work to the
 * owner's command publisher by command id. The context menu command copies the current list
 * selection into the supplied context data and then shows the condition menu through ContextMenu.
 * ContextMenu and ContextData both raise a change notification on every set.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// View model for a navigation tab of List type; it keeps no list items itself and works
    /// through OwnerViewModel and Status.
    /// </summary>
    public class CDtNavigationListViewModel : CDtUIViewModelBase
    {
        /// <summary>
        /// Built on the first read of ConditionContextMenu and kept for the life of this view
        /// model.
        /// </summary>
        private System.Windows.Controls.ContextMenu m_conditionContextMenu = null;
        public ContextMenu ConditionContextMenu
        {
            get
            {
                if (m_conditionContextMenu == null)
                {
                    m_conditionContextMenu = new ContextMenu();
                    // The menu is filled from the search-condition root node of the owner's
                    // context menu XML only on this first read, so later changes to that XML do
                    // not reach the menu.
                    CDtMenuItemCreater.SetContextMenuItem(OwnerViewModel.ContextMenuXmlDocument.NavigationSearchConditionXmlRootNode, m_conditionContextMenu, null, OwnerViewModel);
                }
                return m_conditionContextMenu;
            }
        }

        #region private メンバ変数

        private ContextMenu m_contextMenu = null;
        private CDtContextData m_contextData = null;

        #endregion

        /// <summary>
        /// Holds the menu currently offered to the view; executeContextMenu sets it to null when
        /// there is no selection.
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
                // without a change notification, also after null was set.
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
                // source. Null switches dragging off for every other browser type.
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
                // Like DragSource, dropping is allowed only in MainBrowser browsers, with a new
                // target on each read.
                if (DtBrowserType.MainBrowser.Equals(OwnerViewModel.Type))
                {
                    return new CDtItemDropTarget(OwnerViewModel);
                }
                return null;
            }
        }

        public CDtNavigationListViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
        }

        private ICommand m_contextMenuCommand = null;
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
        /// With no selected list item the menu is cleared and param is ignored. Otherwise a
        /// CDtContextData param gets the selected item and becomes ContextData; a param of any
        /// other type leaves ContextData as it was, but the condition menu is still shown.
        /// </summary>
        private void executeContextMenu(object param)
        {
            if (Status.SelectedNavigationListItem == null)
            {
                ContextMenu = null;
                return;
            }

            CDtContextData contextData = param as CDtContextData;
            if (contextData != null)
            {
                contextData.Item = Status.SelectedNavigationListItem;
                // ContextData is replaced before ContextMenu is assigned, so its change
                // notification fires first.
                ContextData = contextData;
            }
            this.ContextMenu = this.ConditionContextMenu;
        }

        private ICommand m_executeItemCommand = null;
        public ICommand ExecuteItemCommand
        {
            get
            {
                if (m_executeItemCommand == null)
                {
                    m_executeItemCommand = new CDtRelayCommand(executeItems, canExecuteOnSelectingOneItem);
                }
                return m_executeItemCommand;
            }
        }

        /// <summary>
        /// Acts only when param is an IDtViewItemInfo; param itself is not passed on, and
        /// Nav_ItemRename is published with an empty argument array.
        /// </summary>
        private void executeItems(object param)
        {
            if (param is IDtViewItemInfo)
            {
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.Nav_ItemRename, new object[] { });
            }
        }

        /// <summary>
        /// Always returns true, so ExecuteItemCommand is enabled whatever param or the selection
        /// is.
        /// </summary>
        private bool canExecuteOnSelectingOneItem(object param)
        {
            return true;
        }

        private ICommand m_renameStartCommand = null;
        public ICommand RenameStartCommand
        {
            get
            {
                if (m_renameStartCommand == null)
                {
                    m_renameStartCommand = new CDtRelayCommand(renameStart, canRenameStart);
                }
                return m_renameStartCommand;
            }
        }

        /// <summary>
        /// param is forwarded wrapped in a one-element array; canRenameStart asks the publisher
        /// with the same wrapping, so whether renaming may start is decided by the publisher.
        /// </summary>
        private void renameStart(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RenameStart, new object[] { param });
        }

        private bool canRenameStart(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RenameStart, new object[] { param });
        }


        private ICommand m_renameCommand = null;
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
        /// Same pattern as renameStart, with the Rename command id in both execute and canRename.
        /// </summary>
        private void rename(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Rename, new object[] { param });
        }

        private bool canRename(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Rename, new object[] { param });
        }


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
        /// Ignores param: every preview mouse wheel event calls ExecuteRename on the publisher.
        /// </summary>
        private void previewMouseWheel(object param)
        {
            OwnerViewModel.CommandPublisher.ExecuteRename();
        }

    }
}
