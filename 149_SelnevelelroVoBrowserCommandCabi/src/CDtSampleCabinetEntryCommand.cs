/*
 * Builds its CDtSampleCabinetEntryBusinessWorker through the static getBusinessWorker and passes
 * it to the base constructor. It then gives the worker the navigation pane plug-in manager and
 * listens for its completion. Execute runs the worker asynchronously. On completion, an Error
 * result shows a message box, and a pending temporary IWR file path triggers a PasteIwr command if
 * the view model allows it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// サンプルキャビネットを誘導するコマンド
	/// </summary>
	public class CDtSampleCabinetEntryCommand : CDtCabinetActionCommandBase
	{
		#region メンバ変数

		/// <summary>
		/// ナビゲーションペインプラグインポイントマネージャー
		/// </summary>
		private CDtNavigationPanePlugInPointManager m_navigationPanePlugInPointManager;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="i_logicViewModel">CDtLogicViewModelオブジェクト</param>
		/// <param name="i_commandParameter">CDtCommandParameter</param>
		/// <param name="i_parentNavigationTreeItem">CDtTreeItemViewModelオブジェクト</param>
		public CDtSampleCabinetEntryCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
			: base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// ナビゲーションペインプラグインポイント
				this.m_navigationPanePlugInPointManager = this.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
				(this.Worker as CDtSampleCabinetEntryBusinessWorker).NavigationPanePlugInPointManager = this.m_navigationPanePlugInPointManager;
				// The plug-in manager is handed to the worker before any run, because the worker's
				// handler uses it after creating the library.
				Worker.RunWorkerCompleted += this.sampleCabinetEntryWorkerRunWorkerCompletedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion コンストラクタ

		#region 処理メソッド

		/// <summary>
		/// 実行
		/// </summary>
		public override void Execute()
		{
			// BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker is
			// still busy from an earlier Execute.
			this.Worker.RunWorkerAsync();
		}

		#endregion 処理メソッド

		#region イベント

		/// <summary>
		/// WorkerコンポーネントによるBusinessWortkerの実行が終了した時に発生する。
		/// </summary>
		/// <param name="sender">ソース</param>
		/// <param name="e">e</param>
		private void sampleCabinetEntryWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				CDtResultData result = e.Result as CDtResultData;

				// Cancel shows nothing, Error shows the stored message data, and Success stays
				// silent.
				if (!DtResultType.Cancel.Equals(result.Result))
				{
					if (DtResultType.Error.Equals(result.Result))
					{
						CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
					}
				}

				// This runs whatever the result was. A non-empty temporary IWR path leads to a
				// PasteIwr command built from the current parameter, and it is run only if
				// CanExecute allows it.
				if (!string.IsNullOrEmpty(this.LogicViewModel.Agent.MainBrowserController.TempIwrFilePath))
				{
					CDtCommandParameter newCommandParameter = CDtLogicViewModelUtility.CreateCommandParameter(this.CommandParameter, DtCommandId.PasteIwr, false);
					if (this.LogicViewModel.CanExecute(newCommandParameter))
					{
						this.LogicViewModel.Execute(newCommandParameter);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion イベント

		#region プロパティ

		/// <summary>
		/// 実行中のマウスカーソルの取得
		/// </summary>
		/// <value>実行中のマウスカーソル</value>
		public override Cursor ExecutingMouseCursor
		{
			// The wait cursor is shown while the library is being created.
			get
			{
				// 本処理の実行時は Wait カーソル
				return Cursors.Wait;
			}
		}
		#endregion プロパティ


		#region プライベートメソッド

		/// <summary>
		/// BusinessWorkerを取得する。
		/// </summary>
		/// <returns>BusinessWorker</returns>
		private static CDtSampleCabinetEntryBusinessWorker getBusinessWorker()
		{
			// This must be static because the constructor's base initializer calls it before the
			// instance exists.
			return new CDtSampleCabinetEntryBusinessWorker();
		}
		#endregion プライベートメソッド
	}
}
