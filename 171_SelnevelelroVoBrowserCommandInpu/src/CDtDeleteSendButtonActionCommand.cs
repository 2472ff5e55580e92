/*
 * Deletes a send button after the user confirms. The command keeps the icon's view model from
 * construction and passes it to the delete worker as the RunWorkerAsync argument. The completion
 * handler decides from the worker's result whether to show an error and whether to remove the icon
 * from the input bar. Any answer other than Yes ends with a direct call to the base completion
 * handler to unlock the UI.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Input
{
	/// <summary>
	/// 送信ボタンを削除するアクションコマンドクラス
	/// </summary>
	public class CDtDeleteSendButtonActionCommand : CDtSBSettingActionCommandBase
	{

		/// <summary>
		/// 送信ボタンの view model
		/// </summary>
		private CDtInputIconViewModel m_iconVM;

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">ロジックモデル</param>
		/// <param name="i_commandParameter">パラメータ</param>
		/// <param name="i_iconVM">送信ボタンの view model</param>
		public CDtDeleteSendButtonActionCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtInputIconViewModel i_iconVM )
			: base( i_logicViewModel, i_commandParameter, CDtDeleteSendButtonActionCommand.getBusinessWorker() )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );

				// The same view model is sent to the worker and later removed from the input bar,
				// so both act on one icon.
				this.m_iconVM = i_iconVM;
				this.Worker.RunWorkerCompleted += this.WorkerCompletedEventHandler;
				// The base handler is subscribed first, so the UI unlock runs before the removal
				// logic.
				this.Worker.RunWorkerCompleted += this.deleteSendButtonRunWorkerCompletedEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
		}
		#endregion

		#region Public メソッド
		/// <summary>
		/// 送信ボタン削除前の確認ダイアログを表示して処理を制御する
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );

				// 実行中断するか確認
				// #132485: 送信ボタンの削除が選択された場合は警告ダイアログを表示する
				CDtMessageData data = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SND_0031" );
				// Only Yes starts the worker. Any other answer skips deletion, and the
				// manual call unlocks as if the worker had finished.
				if( CDtBrowserMessageBoxHelper.ShowMessageBox( LogicViewModel.Agent.OwnerWindow, data ).MessageResult == DtMessageResult.Yes )
				{
					// ワーカー起動
					this.Worker.RunWorkerAsync( this.m_iconVM );
				}
				else
				{
					// ワーカー完了時に呼び出す関数：ボタトン、ウィンドウ操作をアンロックしないとならないので
					WorkerCompletedEventHandler( null, null );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
		}
		#endregion

		#region Private メソッド
		/// <summary>
		/// Static because it is called in the base constructor's argument list, where instance
		/// members cannot be used.
		/// </summary>
		private static CDtSBSettingBusinessWorkerBase getBusinessWorker()
		{
			return new CDtDeleteSendButtonBusinessWorker();
		}

		/// <summary>
		/// 送信ボタン削除完了イベントハンドラメソッド
		/// </summary>
		/// <param name="sender">呼び出し元</param>
		/// <param name="e">子スレッド終了直後のイベント引数</param>
		private void deleteSendButtonRunWorkerCompletedEventHandler( object sender, System.ComponentModel.RunWorkerCompletedEventArgs e )
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
				// Cancelled or faulted work leaves the icon in place.
				if( e.Cancelled || e.Error != null )
				{
					return;
				}
				CDtResultData rslt = e.Result as CDtResultData;
				
				// An Error result shows a dialog only when all four message fields are non-empty;
				// if any one is empty, the handler returns with no dialog and no removal.
				if( DtResultType.Error.Equals( rslt.Result ))
				{
					// 中身がエラーとして出力すべき文字列があればダイアログを開く
					if( !string.IsNullOrEmpty( rslt.ErrorMessageData.ButtonType ) &&
						!string.IsNullOrEmpty( rslt.ErrorMessageData.ImageName ) &&
						!string.IsNullOrEmpty( rslt.ErrorMessageData.DefaultResultValue ) &&
						!string.IsNullOrEmpty( rslt.ErrorMessageData.Message ) )
					{
						// 警告ダイアログを表示
						CDtBrowserMessageBoxHelper.ShowMessageBox( LogicViewModel.Agent.OwnerWindow, rslt.ErrorMessageData );

						// 終了処理：通常エラーの場合はそのまま終わる
						if( DtResultErrorType.Error.Equals( rslt.ErrorType ) )
						{
							// After the dialog, only an Error error type stops here. Any other
							// error type falls through, and the icon is removed even though the
							// result was an error.
							return;
						}
					}
					else
					{
						// 表示すべき文字列がない場合はダイアログを開かずに終了する
						return;
					}
				}
				
				// Reached for every non-Error result and for displayed errors whose type is not
				// Error.
				LogicViewModel.InputBarManager.RemoveSendButton( m_iconVM );
				return;
			}
			catch( ArgumentOutOfRangeException ex )
			{
				// 特にサムネイルの削除に失敗しても警告などは行わない
				CDtDefines.Logger.LogErrorException( ex );
				// The exception is only logged and the handler returns normally, with no message
				// shown.
				return;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null );
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 実行中のマウスのカーソルを取得する
		/// </summary>
		public override Cursor ExecutingMouseCursor
		{
			get
			{
				// Supplies the wait cursor as this command's executing cursor.
				return Cursors.Wait;
			}
		}
		#endregion
	}
}
