/*
 * Creates a new send button. Execute first checks the send button limit: at or over it, Execute
 * shows a warning and unlocks the UI at once; otherwise it starts the create worker in the
 * background. The base completion handler is subscribed first, so it runs before this class's own
 * handler. That handler either shows the worker's error message or builds an input icon view model
 * from the returned XML element. It then adds the icon to the input bar and refreshes the hot
 * folders.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.Xml;
using System.ComponentModel;

namespace Selnevel.elroVo.Browser.Command.Input
{
	/// <summary>
	/// 送信ボタン 新規作成用のアクションコマンドクラス
	/// </summary>
	public class CDtCreateSendButtonActionCommand : CDtSBSettingActionCommandBase
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">ロジックモデル</param>
		/// <param name="i_commandParameter">パラメータ</param>
		public CDtCreateSendButtonActionCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter )
			: base( i_logicViewModel, i_commandParameter, CDtCreateSendButtonActionCommand.getBusinessWorker() )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );

				// イベント登録
				this.Worker.RunWorkerCompleted += this.WorkerCompletedEventHandler;
				// Runs second on completion, after the base handler. When Execute refuses the
				// request, the worker never starts and this handler is never called.
				this.Worker.RunWorkerCompleted += this.createSendButtonRunWorkerCompletedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
		}
		#endregion

		#region Public メソッド

		/// <summary>
		/// 送信ボタン新規作成画面に表示必要な情報作成を行う
		/// 処理です。
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );

				// #116889: HotFolder 対応（送信ボタンの上限値チェック）
				if( LogicViewModel.Agent.Browser.Status.InputIcons.Count >= LogicViewModel.InputBarManager.SendButtonMaxNum )
				{
					// 限界数に達しているので、警告ダイアログを表示して、処理終了する
					CDtBrowserMessageBoxHelper.ShowMessageBox( LogicViewModel.Agent.OwnerWindow, 
						CDtBrowserMessageBoxHelper
							.GetMessageData( "MG_SND_0016", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) ) );

					// ワーカー完了時に呼び出す関数：ボタトン、ウィンドウ操作をアンロックしないとならないので
					WorkerCompletedEventHandler( null, null );

					// The return still passes through the finally block, so the end-of-function
					// log is written on both paths.
					return;
				}

				// ワーカー起動
				this.Worker.RunWorkerAsync( );
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
			return;
		}
		#endregion

		#region Private メソッド
		/// <summary>
		/// Static because it is called in the base constructor's argument list, where instance
		/// members cannot be used; each command instance gets its own new worker.
		/// </summary>
		private static CDtSBSettingBusinessWorkerBase getBusinessWorker()
		{
			return new CDtCreateSendButtonBusinessWorker();
		}

		/// <summary>
		/// 送信ボタン新規登録完了イベントハンドラメソッド
		/// </summary>
		/// <param name="sender">呼び出し元</param>
		/// <param name="e">子スレッド終了直後のイベント引数</param>
		private void createSendButtonRunWorkerCompletedEventHandler( object sender, RunWorkerCompletedEventArgs e )
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
				// A cancelled or faulted worker produces no result to read; only the base
				// handler's work applies in that case.
				if( e.Cancelled || e.Error != null )
				{
					return;
				}
				CDtResultData rslt = e.Result as CDtResultData;

				// Error results already carry message data prepared by the worker thread, so it is
				// shown unchanged.
				if( DtResultType.Error.Equals( rslt.Result ) )
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox( LogicViewModel.Agent.OwnerWindow, rslt.ErrorMessageData );
					return;
				}

				// A result type other than Error or Success falls through with no change.
				// DetailData is the XML element the worker added to the send button list, so a
				// null there reaches the view model constructor.
				if( DtResultType.Success.Equals( rslt.Result ) )
				{
					CDtInputIconViewModel vm = new CDtInputIconViewModel( rslt.DetailData as XmlElement );
					LogicViewModel.InputBarManager.AddSendButton( vm );

					LogicViewModel.HotFolderController.UpdateHotFolder();
				}
			}

			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
		}
		#endregion
	}
}
