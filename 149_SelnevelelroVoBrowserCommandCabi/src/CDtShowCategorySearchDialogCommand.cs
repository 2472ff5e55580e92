/*
 * Opens the category search dialog for the selected category search item. Execute first cancels
 * running commands of the list-get types, then attaches the DoWork and completed handlers and
 * starts the worker. On the worker thread, doWorkEventHandler checks the category and item
 * wrapper, fetches the saved search item when the tree item is a global category search, and
 * marshals showCategorySearchDialog to the UI through LogicViewModel.Agent.
 * showCategorySearchDialog builds the dialog's reset condition from the saved properties, carries
 * over the wrapper's previous search condition, stores the new dialog view model on the wrapper
 * and shows the dialog modally. completedEventHandler shows a message box for an error result.
 * RunWorkerSync does the dialog part on the calling thread without fetching a saved item.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// カテゴリ検索表示コマンドクラスです
	/// </summary>
	public partial class CDtShowCategorySearchDialogCommand : CDtCommandBase
	{
		#region アクセサ
		/// <summary>
		/// 実行中のマウスカーソルを取得する
		/// </summary>
		public override Cursor ExecutingMouseCursor { get { return Cursors.Wait; } }

		/// <summary>
		/// アクションコマンドの優先種別
		/// </summary>
		public override DtActionCommandPriorityType ActionCommandPriority { get { return DtActionCommandPriorityType.CancelOtherCommand; } }
		#endregion

		#region プロパティ
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタです
		/// </summary>
		/// <param name="i_logicViewModel">ロジック対象のViewModelです</param>
		/// <param name="i_commandParameter">コマンドのパラメータ。</param>
		/// <param name="i_selectedtreeItem">対象のツリーアイテムです</param>
		public CDtShowCategorySearchDialogCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
									   CDtTreeItemViewModel i_selectedtreeItem)
			: base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
		{
		}
		#endregion // コンストラクタ

		#region パブリックメソッド

		/// <summary>
		/// コマンドを実行します
		/// </summary>
		public override void Execute()
		{
			try
			{
				// Running commands of the list-get types are cancelled before this command's
				// worker is started.
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

				//ListGetActionCommandTypesを対象にActionCommandInvokerで実行中のコマンドの停止
				LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this, ActionCommandRunFrom);

				((BackgroundWorker)base.Worker).DoWork += this.doWorkEventHandler;
				((BackgroundWorker)base.Worker).RunWorkerCompleted += this.completedEventHandler;
				((BackgroundWorker)base.Worker).RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
			}
		}

		/// <summary>
		/// 同期実行
		/// </summary>
		/// <returns>処理結果</returns>
		/// <remarks>WebブラウザのみOK</remarks>
		public object RunWorkerSync()
		{
			// 戻り値用変数
			CDtResultData resultData = new CDtResultData();
			//ListGetActionCommandTypesを対象にActionCommandInvokerで実行中のコマンドの停止
			LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this, ActionCommandRunFrom);
			// Only timeout and DMS exceptions are caught here. If Cabinet is not a CDtCategory,
			// the as cast gives null and the resulting NullReferenceException reaches the caller.
			try
			{
				CDtCategory category = Cabinet as CDtCategory;

				// The valid operations are passed to the dialog view model. The null argument in
				// the next call means no reset condition is built.
				string[] validOperations = category.GetValidOperations();

				// カテゴリ検索表示
				showCategorySearchDialog(category, ((NavigationTreeItem.ViewItem) as CDtCategorySearchItemWrapper), validOperations, null, resultData);
			}
			catch (CDtOperationTimeoutException e)
			{
				// Timeouts get MG_THR_0006. Other DMS failures get MG_FLV_0019.
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtDMSException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			return resultData;
		}

		/// <summary>
		/// カテゴリ検索ダイアログを表示する
		/// </summary>
		/// <param name="i_category">検索対象のカテゴリ</param>
		/// <param name="i_searchItemWrapper">選択中の検索アイテム</param>
		/// <param name="i_validOperations">カテゴリで有効な操作</param>
		/// <param name="i_globalSearchItem">登録済み検索条件 (新規検索の場合は null)</param>
		/// <param name="io_resultData">処理結果</param>
		private void showCategorySearchDialog(CDtCategory i_category, CDtCategorySearchItemWrapper i_searchItemWrapper,
											  string[] i_validOperations, CDtCategorySearchItem i_globalSearchItem, CDtResultData io_resultData)
		{
			// 登録済み検索条件の項目を、ダイアログの初期値 (リセット時の値) にする
			CDtCategorySearchCondition resetSearchCondition = null;
			// A reset condition is built only when a saved item and its property list both exist.
			// Otherwise the dialog gets null.
			if (i_globalSearchItem != null && i_globalSearchItem.SearchItemProperties != null)
			{
				resetSearchCondition = new CDtCategorySearchCondition();
				foreach (CDtItemProperty property in i_globalSearchItem.SearchItemProperties)
				{
					resetSearchCondition.Add(property);
				}
			}

			// 前回このアイテムで検索した条件を引き継ぐ
			CDtCategorySearchCondition beforeSearchedCondition = null;
			// The title defaults to the category's display name. With a wrapper it becomes the
			// wrapped item's name, or the wrapper's display name when the item is null.
			string dialogTitle = i_category.DisplayFileLeafName;
			if (i_searchItemWrapper != null)
			{
				if (i_searchItemWrapper.DialogViewModel != null)
				{
					// The previous condition is read before the old view model may be disposed.
					beforeSearchedCondition = i_searchItemWrapper.DialogViewModel.SearchCondition;
					if (i_searchItemWrapper.DialogViewModel.IsWindowClose)
					{
						// The old dialog view model is disposed only if its window is closed.
						i_searchItemWrapper.DialogViewModel.Dispose();
					}
				}
				dialogTitle = (i_searchItemWrapper.Item != null) ? i_searchItemWrapper.Item.Name : i_searchItemWrapper.DisplayFileLeafName;
			}

			CDtCategorySearchDialogViewModel dialogViewModel = new CDtCategorySearchDialogViewModel(
				LogicViewModel, dialogTitle, i_category, resetSearchCondition, i_validOperations, beforeSearchedCondition);

			// 検索一覧の取得はアイテムが持つダイアログの検索条件で行う
			if (i_searchItemWrapper != null)
			{
				// The wrapper now refers to the new view model instead of the old one.
				i_searchItemWrapper.DialogViewModel = dialogViewModel;
			}

			CDtCategorySearchDialog dialog = new CDtCategorySearchDialog(
				new CDtDialogData(OwnerWindowInfo.OwnerWindow, null, null, new object[] { dialogViewModel }));
			// ShowDialog blocks until the dialog closes, so Success is written only afterwards. An
			// exception from the dialog skips it.
			dialog.ShowDialog();

			io_resultData.Result = DtResultType.Success;
		}

		/// <summary>
		/// キューをクリアする
		/// </summary>
		protected virtual void ClearQueue()
		{
			// The queue is cleared only when a property acquire manager exists.
			if (LogicViewModel.IsExistenceOfPropertyAcquireManager)
			{
				LogicViewModel.PropertyAcquireManager.ClearQueue();
			}
		}
		#endregion

		/// <summary>
		/// doWorkEvent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void doWorkEventHandler(object sender, DoWorkEventArgs e)
		{
			// The performance measure opened here is closed in the finally block on every exit.
			CDtDefines.Logger.LogPerformanceStart("GetCategorySearchItem");
			CDtResultData resultData = new CDtResultData();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkEventHandler"));
				ClearQueue();

				// An early cancel still passes through finally, so e.Result is set.
				if (((BackgroundWorker)Worker).CancellationPending)
				{
					CDtCabinetUtility.SetCommandCanceledResultData(resultData);
					return;
				}

				// A missing category or wrapper throws CIwException, which the CIwException catch
				// below turns into the scenario common error message.
				CDtCategory category = (Cabinet as CDtCategory);
				if (category == null)
				{
					throw new CIwException("category is null.");
				}
				CDtCategorySearchItemWrapper categorySearchItemWrapper = ((NavigationTreeItem.ViewItem) as CDtCategorySearchItemWrapper);
				if (categorySearchItemWrapper == null)
				{
					throw new CIwException("categorySearchItemWrapper is null.");
				}

				string[] validOperations = category.GetValidOperations();

				// Only wrappers of type CategoryGlobalSearchItem fetch a saved search item. Others
				// leave it null, so the dialog has no reset condition.
				CDtCategorySearchItem newGlobalSearchItem = null;
				// カテゴリ検索の場合
				if (categorySearchItemWrapper.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
				{
					// 検索条件情報を取得する
					newGlobalSearchItem = category.GetCategorySearchItem(categorySearchItemWrapper.Item);

				}

				// The dialog is created and shown through LogicViewModel.Agent.Invoke. The lambda
				// captures resultData, the same object later placed in e.Result.
				Action showCategorySearchAction = () => {
					// カテゴリ検索表示
					showCategorySearchDialog(category, categorySearchItemWrapper, validOperations, newGlobalSearchItem, resultData);
				};
				LogicViewModel.Agent.Invoke(showCategorySearchAction);
			}
			catch (OutOfMemoryException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Out-of-memory uses its own message helper with the tree item and view model.
				CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, NavigationTreeItem, LogicViewModel);
			}
			catch (System.Net.WebException netException)
			{
				CDtDefines.Logger.LogErrorException(netException);
				CDtExceptionUtility.SetErrorMessageCaseWebExcetion(netException, resultData);
			}
			catch (CDtLoadSearchCondtionException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				//検索条件一覧取得失敗
				resultData.Result = DtResultType.Error;
				// Failure to load search conditions maps to MG_THR_0010, and a missing index to
				// MG_THR_0007.
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
			}
			catch (CDtIndexNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0007", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
			}
			catch (CDtOperationTimeoutException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
			}
			catch (CDtDMSException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
			}
			catch (CIwException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, Cabinet);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultData.Result = DtResultType.Error;
				// The fallback case uses the fixed property key "001".
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
			}
			finally
			{
				// Cancellation overrides any error or success set above.
				if (((BackgroundWorker)Worker).CancellationPending)
				{
					CDtCabinetUtility.SetCommandCanceledResultData(resultData);
				}

				e.Result = resultData;

				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkEventHandler"), "Result = {0}", resultData.Result);
				CDtDefines.Logger.LogPerformanceEnd("GetCategorySearchItem");
			}
		}

		/// <summary>
		/// completedEvent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void completedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("completedEventHandler"));

				if (e == null)
				{
					return;
				}
				CDtResultData resultData = e.Result as CDtResultData;
				// Only an Error result shows a message box on the owner window. Other results show
				// nothing.
				if (DtResultType.Error.Equals(resultData.Result))
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("completedEventHandler"));
			}
		}
	}
}
