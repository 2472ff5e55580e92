using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Save the category searche condition command.
    /// </summary>
    public class CDtCategorySearchConditionSaveCommand : CDtCabinetActionCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model of browser</param>
        /// <param name="i_commandParameter">The command argument</param>
        /// <param name="i_parentNavigationTreeItem">The navigation tree item.</param>
        public CDtCategorySearchConditionSaveCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getWorkerBase())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // DoWork and the completion handler are attached once, here, so each run of this
                // command's worker saves the condition once and then completes once.
                this.Worker.DoWork += new DoWorkEventHandler(this.doSearchConditionSaveWorkEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.searchConditionSaveWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #region Properties
        /// <summary>
        /// Gets the mouse cursor when command executing.
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get
            {
                return Cursors.Wait;
            }
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Executes the category search save command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // DoWork runs on a background thread. RunWorkerAsync throws
                // InvalidOperationException while the worker is still busy.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Handles the DoWork worker event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments of event.</param>
        private void doSearchConditionSaveWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // The result is created outside the try so the finally block always hands a result to
            // the completion handler, even after an early return.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Gets the actual command parameter data
                CDtCommandParameter<object[]> commandParameterData = this.CommandParameter as CDtCommandParameter<object[]>;

                // Gets displayed search condition data
                CDtCategorySearchItem categorySearchItem = commandParameterData.Args[0] as CDtCategorySearchItem;
                if (categorySearchItem == null)
                {
                    return;
                }

                // Gets the parameter data of the Category search dialog view model
                CDtCategorySearchDialogViewModel categorySearchDialogViewModel = commandParameterData.Args[1] as CDtCategorySearchDialogViewModel;
                if (categorySearchDialogViewModel == null)
                {
                    return;
                }

                // Check navigation tree item
                if (this.NavigationTreeItem == null)
                {
                    return;
                }

                // The parent of the clicked node is the folder whose cached child list receives
                // the new condition.
                CDtTreeItemViewModel selectedFolderNavigationItem = this.NavigationTreeItem.ParentNode;

                // The category comes from the tree root. Its Address keys the per-category store
                // of saved conditions.
                CDtCategory selectedCategory = this.NavigationTreeItem.RootNode.ViewItem as CDtCategory;
                if (selectedCategory == null)
                {
                    return;
                }

                // This is set only after all early returns have passed. The completion handler
                // clears it whatever the outcome.
                categorySearchDialogViewModel.IsSearchConditionSaving = true;

                CDtCategorySearchConditionContainer categorySearchConditionContainer = CDtCategorySearchConditionContainer.GetInstance();

                // Check whether the search condition item is reach to max number
                if (categorySearchConditionContainer.GetCategorySearchConditionData(selectedCategory.Address).IsMaxItem)
                {
                    result.Result = DtResultType.Failure;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0369", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return;
                }

                // The ID is set on the same item that is stored and then wrapped, so the store and
                // the tree entry carry the same ID.
                categorySearchItem.ID = categorySearchConditionContainer.CreateLocalId();

                categorySearchConditionContainer.SaveSearchCondition(selectedCategory.Address, categorySearchItem);

                Collection<IDtViewItemInfo> categoryItems = new Collection<IDtViewItemInfo>();

                // 検索条件アイテムのアイテム情報を作成
                // Create item info for search condition items.
                CDtCategorySearchItemWrapper categorySearchItemWrapper = CDtCabinetUtility.CreateCategorySearchItemWrapper(selectedCategory,
                    selectedCategory.Address, this.ThumbnailsRequest, selectedCategory.LogOnUserName, DtViewItemInfoType.CategoryLocalSearchItem, categorySearchItem);

                categorySearchItemWrapper.UpdateData(categorySearchItemWrapper);

                categoryItems.Add(categorySearchItemWrapper);

                // キャッシュのアップデート
                // Update cache
                selectedFolderNavigationItem.CacheItems.AddSubFolderInfos(categoryItems, result);

                // The navigation collection is bound to the view, so it is updated through the
                // agent rather than directly from this worker thread.
                this.LogicViewModel.Agent.Invoke(new UpdateNaviObservableCollectionDelegate(this.UpdateNaviObservableCollection), new object[] { selectedFolderNavigationItem });
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any exception becomes a failure with a generic message, which the completion
                // handler displays.
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", new object[] { result.Result });
            }
        }

        /// <summary>
        /// Handle the WorkerCompleted worker event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments of event.</param>
        private void searchConditionSaveWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Gets the actual command parameter data
                CDtCommandParameter<object[]> commandParameterData = this.CommandParameter as CDtCommandParameter<object[]>;

                // Check parameter data of the category search dialog view model
                CDtCategorySearchDialogViewModel categorySearchDialogViewModel = commandParameterData.Args[1] as CDtCategorySearchDialogViewModel;
                // Without a dialog view model, no message is shown and the saving flag is left as
                // it was.
                if (categorySearchDialogViewModel != null)
                {
                    CDtResultData result = e.Result as CDtResultData;

                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        // Display error message
                        CDtBrowserMessageBoxHelper.ShowMessageBox(categorySearchDialogViewModel.OwnerWindow, result.ErrorMessageData);
                    }
                    categorySearchDialogViewModel.IsSearchConditionSaving = false;
                    // This makes WPF re-evaluate CanExecute, so commands disabled during saving
                    // become available again.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Returns the business worker base.
        /// </summary>
        /// <returns>The business worker base.</returns>
        private static CDtCabinetBusinessWorkerBase getWorkerBase()
        {
            // Each command instance gets its own worker.
            return new CDtCabinetBusinessWorkerBase();
        }

        #endregion
    }
}
