/*
 * Command that gives the selected working-folder items to a new comment-edit business worker and
 * runs it asynchronously. The constructor subscribes to the worker's completion event, and Execute
 * passes the item list to the worker before starting it. When the work finishes, an error result
 * is shown in a message box, and the property pane is redrawn on every completion.
 */
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// ワーキングフォルダアイテムに対し、回覧のコメントを編集します。
	/// </summary>
	public class CDtWorkingFolderItemCircularCommentEditCommand : CDtCabinetActionCommandBase
	{
		/// <summary>
		///     メンバ変数 編集対象ファイルパスリスト
		/// </summary>
		private IList m_workingFolderItemList = null;


		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public CDtWorkingFolderItemCircularCommentEditCommand(CDtLogicViewModel i_logicViewModel,
								CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem,
								IList i_workingFolderItemList)
			: base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem, getBusinessWorker())
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			try
			{
				// The list is only kept here. It reaches the worker when Execute runs.
				m_workingFolderItemList = i_workingFolderItemList;

				// Subscribed once per command. The handler reads the CDtResultData that the worker
				// always sets as e.Result.
				Worker.RunWorkerCompleted += workingFolderItemCommentEditWorkerCompletedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// このコマンドの実行中のマウスカーソルの種類を取得します。
		/// </summary>
		public override Cursor ExecutingMouseCursor
		{
			// A wait cursor is shown while the command runs.
			get { return Cursors.Wait; }
		}

		/// <summary>
		///     ワーキングフォルダアイテムのコメントを編集するコマンドを実行します。
		/// </summary>
		public override void Execute()
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			try
			{
				(Worker as CDtWorkingFolderItemCircularCommentEditBusinessWorker).SetWorkingFolderItemList(m_workingFolderItemList);

				// 非同期でビジネスワーカ実行
				Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		///     ビジネスワーカが完了したら呼ばれるイベントハンドラです。
		/// </summary>
		/// <param name="sender">送信元のオブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void workingFolderItemCommentEditWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			try
			{
				// The result is set in the worker's finally block. An Error result shows its
				// prepared message, while other results show nothing.
				CDtResultData resultData = e.Result as CDtResultData;

				// リザルトの内容で判定
				if (DtResultType.Error.Equals(resultData.Result))
				{
					// リザルトのエラータイプでダイアログのボタンを切り替える
					CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
				}

				//	回覧コメントを変更するとパネルが選択解除されてしまう問題の対応
				// プロパティパネルの再描画
				LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// このコマンドのビジネスワーカインスタンスを取得します。
		/// </summary>
		/// <returns>このコマンドのビジネスワーカメソッド</returns>
		private static CDtWorkingFolderItemCircularCommentEditBusinessWorker getBusinessWorker()
		{
			// Static because the result is needed as a base constructor argument, where instance
			// members are not yet usable. Each command therefore gets its own worker.
			return new CDtWorkingFolderItemCircularCommentEditBusinessWorker();
		}
	}
}
