/*
 * Saves the order of a category's search conditions after the user reorders them, rebuilds the
 * navigation cache from the saved list, and then brings monitor targets and any open rename dialog
 * into line with the result. Execute attaches the DoWork handler and starts the worker. DoWork
 * reads the reordered list from the binding in Args[0] and the dialog view model from Args[1],
 * saves the list to the shared container, and rebuilds the cached items. It also compares the old
 * cached local search items with the new list and records the renamed and deleted monitor
 * locations in the two fields. The completion handler, attached in the constructor, clears the
 * saving flag, checks whether the item that was selected when the command began is still shown,
 * updates or closes its dialog, and then calls followFolderPath, which uses the data that DoWork
 * collected.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Class about the command of saving the item order of category search condition.
    /// </summary>
    public class CDtCategorySearchConditionSortCommand : CDtCabinetActionCommandBase
    {
        #region Fileds

        /// <summary>
        /// Paths that are renamed in source.
        /// Key: Old path
        /// Value: New path
        /// </summary>
        private Dictionary<string, string> m_renamedDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Paths that are deleted in source.
        /// </summary>
        private IList<string> m_deletedSearchConditionList = new List<string>();

        /// <summary>
        /// Renaming target item.
        /// </summary>
        private CDtCategorySearchItemWrapper m_oldSelectItem;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the mouse cursor when command executing.
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get
            {
                // Cursors.Wait is shown while the background save and cache rebuild run.
                return Cursors.Wait;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model of browser.</param>
        /// <param name="i_commandParameter">The command argument.</param>
        /// <param name="i_parentNavigationTreeItem">The navigation tree item.</param>
        public CDtCategorySearchConditionSortCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getWorkerBase())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The completion handler reads m_oldSelectItem, m_renamedDictionary and
                // m_deletedSearchConditionList, so it depends on DoWork having filled them on the
                // same instance.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.searchConditionSortWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Executes the category search condition sort command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The DoWork handler is attached just before the worker starts. RunWorkerAsync
                // returns at once, and the completion handler runs later.
                this.Worker.DoWork += new DoWorkEventHandler(this.DoSearchConditionSortWorkEventHandler);
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the DoWork worker event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments of event.</param>
        protected virtual void DoSearchConditionSortWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (e == null)
                {
                    // A null event argument is passed to the shared validation helper before it is
                    // used.
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }

                CDtCommandParameter<object[]> commandParameterData = this.CommandParameter as CDtCommandParameter<object[]>;
                // Args[1] carries the dialog view model. Without it the method returns before
                // anything is saved or recorded.
                CDtCategorySearchDialogViewModel categorySearchDialogViewModel = commandParameterData.Args[1] as CDtCategorySearchDialogViewModel;
                if (categorySearchDialogViewModel == null)
                {
                    return;
                }

                // The saving flag is set before the navigation checks. If a later check returns
                // early, the completion handler still resets the flag, because it needs only the
                // dialog view model.
                categorySearchDialogViewModel.IsSearchConditionSaving = true;

                // Check navigation tree item
                if (this.NavigationTreeItem == null)
                {
                    return;
                }

                CDtTreeItemViewModel selectedFolderNavigationItem = this.NavigationTreeItem.ParentNode;
                // The selection is captured for the completion handler. It is null when the tree
                // item's view item is not a search item wrapper.
                m_oldSelectItem = this.NavigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;

                CDtCategory selectedCategory = this.NavigationTreeItem.RootNode.ViewItem as CDtCategory;
                if (selectedCategory == null)
                {
                    return;
                }

                CDtCategorySearchConditionContainer categorySearchConditionContainer = CDtCategorySearchConditionContainer.GetInstance();

                IList<CDtCategorySearchItemWrapper> newCategorySearchItems = new List<CDtCategorySearchItemWrapper>();
                // Args[0] is a Binding whose Source is the collection in its new order. Each entry
                // is cast to a wrapper, so this list keeps the order in which the conditions are
                // saved.
                foreach (CDtCategorySearchItemWrapper categorySearchItemWrapper in (commandParameterData.Args[0] as Binding).Source as ObservableCollection<IDtViewItemInfo>)
                {
                    newCategorySearchItems.Add(categorySearchItemWrapper);
                }

                if (newCategorySearchItems != null)
                {
                    // The list is saved under the category's address, and that order is what
                    // GetSearchConditionList later reads back.
                    categorySearchConditionContainer.SaveSearchConditions(selectedCategory.Address, newCategorySearchItems);
                }

                Collection<IDtViewItemInfo> categoryItems = new Collection<IDtViewItemInfo>();

                // The rebuilt list goes in this order: the new-search entry first, then the saved
                // conditions, then the directory entry. SingleOrDefault adds null when no entry
                // matches and throws when more than one matches.
                categoryItems.Add(selectedFolderNavigationItem.CacheItems.SubFolderInfos.SingleOrDefault(x => x.ViewItemInfoType == DtViewItemInfoType.CategoryNewSearchItem));

                try
                {
                    // A failure while reading the saved conditions is only logged, so the two
                    // fixed entries are still added and the cache is still updated.
                    foreach (CDtCategorySearchItemWrapper categorySearchItemWrapper in categorySearchConditionContainer.GetSearchConditionList(selectedCategory, this.ThumbnailsRequest))
                    {
                        categorySearchItemWrapper.UpdateData(categorySearchItemWrapper);
                        categoryItems.Add(categorySearchItemWrapper);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                categoryItems.Add(selectedFolderNavigationItem.CacheItems.SubFolderInfos.SingleOrDefault(x => x.ViewItemInfoType == DtViewItemInfoType.CategorySearchItemTypeDirectory));
                // Only local search items from the old cache are compared. For example, if the old
                // cache holds A and B and the rebuilt list holds A under a different full location
                // and no B, A's old and new monitor locations are recorded as a rename and B's
                // location is recorded as deleted.
                foreach (IDtViewItemInfo subFolderFileInfoItem in selectedFolderNavigationItem.CacheItems.SubFolderFileInfos)
                {
                    CDtCategorySearchItemWrapper oldItem = subFolderFileInfoItem as CDtCategorySearchItemWrapper;
                    if (oldItem != null)
                    {
                        if (oldItem.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                        {
                            // EqualsItem finds the old item's counterpart in the rebuilt list. No
                            // match means the condition was removed.
                            CDtCategorySearchItemWrapper categorySearchItemWrapper = categoryItems.SingleOrDefault(x => x.EqualsItem(oldItem)) as CDtCategorySearchItemWrapper;
                            if (categorySearchItemWrapper == null)
                            {
                                this.m_deletedSearchConditionList.Add(oldItem.MonitorTargetLocation);
                            }
                            else
                            {
                                // Full locations are compared without regard to case, so a change
                                // in letter case alone is not recorded as a rename.
                                if (!oldItem.FullLocation.Equals(categorySearchItemWrapper.FullLocation, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Dictionary.Add throws if the same old monitor location
                                    // appears twice. Nothing in this method catches that, so the
                                    // exception reaches the worker's completion arguments.
                                    this.m_renamedDictionary.Add(oldItem.MonitorTargetLocation, categorySearchItemWrapper.MonitorTargetLocation);
                                }
                            }
                        }
                    }
                }

                CDtResultData result = new CDtResultData();
                // This result object is used only by the cache update and is not passed on through
                // e.Result.
                selectedFolderNavigationItem.CacheItems.UpdateSubFolderFileInfos(categoryItems, null, result);

                // The navigation refresh is handed to the agent together with the parent folder
                // item whose cache was just replaced.
                this.LogicViewModel.Agent.Invoke(new UpdateNaviObservableCollectionDelegate(this.UpdateNaviObservableCollection), new object[] { selectedFolderNavigationItem });
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Handle the WorkerCompleted worker event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments of event.</param>
        private void searchConditionSortWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Gets the actual command parameter data
                CDtCommandParameter<object[]> commandParameterData = this.CommandParameter as CDtCommandParameter<object[]>;

                // Check parameter data of the category search dialog view model
                CDtCategorySearchDialogViewModel categorySearchDialogViewModel = commandParameterData.Args[1] as CDtCategorySearchDialogViewModel;

                if (categorySearchDialogViewModel != null)
                {
                    categorySearchDialogViewModel.IsSearchConditionSaving = false;
                    // The flag is cleared before the selection checks, and
                    // InvalidateRequerySuggested makes WPF re-evaluate the CanExecute state of
                    // commands that depend on it.
                    CommandManager.InvalidateRequerySuggested();

                    // Gets the selected item in navigation cabinet.
                    CDtTreeItemViewModel selectedNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    if (selectedNode == null)
                    {
                        // With no selected navigation node the method returns before
                        // followFolderPath, so the recorded renames and deletions are not
                        // followed.
                        return;
                    }

                    CDtTreeItemViewModel folderType = selectedNode.RootNode;

                    // Checks the folder the path belong to displayed in navigation cabinet.
                    bool isExsist = false;

                    // The root's children are scanned for the item that was selected when the
                    // command started.
                    foreach (CDtTreeItemViewModel item in folderType.ChildNodes)
                    {
                        // A new-search placeholder counts as present whenever the root has at
                        // least one child.
                        if (this.m_oldSelectItem.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryNewSearchItem))
                        {
                            isExsist = true;
                            break;
                        }

                        CDtCategorySearchItemWrapper tableViewItem = item.ViewItem as CDtCategorySearchItemWrapper;

                        if (tableViewItem != null && tableViewItem.Item != null && this.m_oldSelectItem.Item != null)
                        {
                            // Items are matched by their ID, so a renamed condition still counts
                            // as present.
                            if (this.m_oldSelectItem.Item.ID.Equals(tableViewItem.Item.ID))
                            {
                                isExsist = true;
                                break;
                            }
                        }
                    }

                    if (isExsist)
                    {
                        // Updates the title in Renaming dialog.
                        if (this.m_oldSelectItem?.DialogViewModel?.DialogTitle != null)
                        {
                            // The title is changed only when the current name differs beyond
                            // letter case.
                            if (m_oldSelectItem?.Item?.Name != null && !this.m_oldSelectItem.DialogViewModel.DialogTitle.Equals(this.m_oldSelectItem.Item.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                this.m_oldSelectItem.DialogViewModel.DialogTitle = this.m_oldSelectItem.Item.Name;
                            }
                        }
                    }
                    else
                    {
                        // Closes the dialog because of navigation has moved from the original item.
                        if (this.m_oldSelectItem.DialogViewModel != null)
                        {
                            // The dialog is closed because its item is no longer among the root's
                            // children.
                            this.m_oldSelectItem.DialogViewModel.IsWindowClose = true;
                        }
                    }

                    // Renames are followed first and then deletions, using the data DoWork
                    // collected.
                    this.followFolderPath();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Follow the each item path.
        /// </summary>
        private void followFolderPath()
        {
            try
            {
                foreach (string fullLocation in this.m_renamedDictionary.Keys)
                {
                    // The key is the old monitor location and the value is the new one.
                    string itemId = this.m_renamedDictionary[fullLocation];

                    // Checks to follow targeted item's display path.
                    if (CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.Cabinet.Address, fullLocation).Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
                    {
                        // Gets Renaming target item ID.
                        string oldId = CDtCommonDataUtility.GetCategorySearchItemID(itemId);

                        // The ID is taken from the new location. When it matches the item that was
                        // selected at the start, the rename is applied through a rename command.
                        // Any other renamed item has its monitor target followed instead.
                        if (m_oldSelectItem.ItemID.Equals(oldId))
                        {
                            if (this.NavigationTreeItem.ViewItem is CDtCategorySearchItemWrapper renameItem)
                            {
                                CDtRenameArgs rename_arg = new CDtRenameArgs(null, null);
                                rename_arg.IsSync = true;
                                rename_arg.TargetRenameItem = renameItem;
                                // IsSync and the target item are set before the args are wrapped
                                // in a rename command parameter.
                                CDtCommandParameter<CDtRenameArgs> commandParameter = new CDtCommandParameter<CDtRenameArgs>(DtCommandId.CategorySearchConditionRename, rename_arg);

                                // The rename command is disposed as soon as its synchronous update
                                // has run.
                                using (CDtCategorySearchConditionRenameCommand categorySearchConditionRenameCommand =
                                    new CDtCategorySearchConditionRenameCommand(this.LogicViewModel, commandParameter, this.NavigationTreeItem.ParentNode, this.NavigationTreeItem.ViewItem, DtPaneType.Navigation, fullLocation))
                                {
                                    categorySearchConditionRenameCommand.IsRenameFromNavigation = true;
                                    categorySearchConditionRenameCommand.UpdateRenamedCategorySearchItem();
                                }
                            }
                        }
                        else
                        {
                            // The monitor target for a renamed condition that was not selected is
                            // moved from the old location to the new one.
                            CDtCategorySearchConditionRenameCommand.FollowMonitorTargetLocation(this.LogicViewModel, fullLocation, itemId, this.Cabinet.Address, this.LogicViewModel.Agent.Browser.Type);

                            // If the item is displayed, clear caches to update next.
                            CDtTreeItemViewModel treeItem = this.NavigationTreeItem.RootNode.Search(itemId, DtViewItemInfoType.CategoryLocalSearchItem);
                            if (treeItem != null)
                            {
                                // Clearing the cache makes the displayed tree item reload its
                                // contents the next time it is used.
                                treeItem.ClearCacheAndFileList();
                            }
                        }
                    }
                }

                foreach (string oldPath in this.m_deletedSearchConditionList)
                {
                    // Monitor targets are removed for conditions that disappeared from the saved
                    // list.
                    CDtCategorySearchConditionDeleteCommand.RemoveMonitorTarget(oldPath, this.LogicViewModel);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and not rethrown, so any renames or deletions after the
                // failing one are skipped.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Returns the business worker base.
        /// </summary>
        /// <returns>The business worker base.</returns>
        private static CDtCabinetBusinessWorkerBase getWorkerBase()
        {
            // Each command instance gets its own worker, so handlers attached to it belong to this
            // instance only.
            return new CDtCabinetBusinessWorkerBase();
        }
        #endregion
    }
}
