/*
 * Command that runs the location check through a CDtSearchConditionCheckLocationBusinessWorker
 * created for each command instance. The constructor stores the location and cabinet address, and
 * both are copied onto the worker only when work starts. Execute starts the worker in the
 * background. RunWorkerSync runs the same check on the caller's thread and returns its
 * CDtResultData. When the background run completes, the handler signals m_resetEvent, which
 * Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 検索条件のロケーションを確認するコマンドクラスです
	/// </summary>
	public class CDtSearchConditionCheckLocationCommand : CDtCabinetActionCommandBase, IDtSynchronizableBusinessWorker, IDisposable
	{
		#region アクセサ

		/// <summary>
		/// 実行中のマウスカーソルを取得する
		/// </summary>
		public override Cursor ExecutingMouseCursor
		{
			get
			{
				// Shows the wait cursor while the check runs.
				return Cursors.Wait;
			}
		}
		/// <summary>
		/// パラメータを取得・設定する
		/// </summary>
		/// <value>パラメータ。</value>
		public object Parameter { get; set; }
		#endregion

		/// <summary> 検索条件のロケーション </summary>
		private string m_location;
		/// <summary> 検索条件のキャビネットアドレス </summary>
		private string m_cabinetAddress;

		/// <summary>処理の同期用オブジェクト</summary>
		private AutoResetEvent m_resetEvent = new AutoResetEvent(false);

		#region 基本メソッド

		/// <summary>
		/// コンストラクタです
		/// </summary>
		/// <param name="i_logicViewModel">ロジック対象のViewModelです</param>
		/// <param name="i_commandParameter">コマンドのパラメータ。</param>
		/// <param name="i_parentNavigationTreeItem">呼び出し元のツリーアイテムです</param>
		/// <param name="i_cabinetAddress">検索条件のキャビネットアドレス</param>
		/// <param name="i_location">検索条件のロケーション</param>
		public CDtSearchConditionCheckLocationCommand(
			CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, string i_cabinetAddress, string i_location)
			: base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
				m_cabinetAddress = i_cabinetAddress;
				// The completed handler is attached after this, through a cast of base.Worker to
				// BackgroundWorker that throws if the worker is not one.
				m_location = i_location;
				((BackgroundWorker)base.Worker).RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchConditionCheckLocationWorkerRunWorkerCompletedEventHandler);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}
		#endregion

		#region プロパティ

		#endregion

		#region パブリックメソッド

		/// <summary>
		/// コマンドを実行します
		/// </summary>
		public override void Execute()
		{
			try
			{
				// The location and address are copied onto the worker before RunWorkerAsync,
				// because the DoWork handler reads them on the worker thread.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
				(base.Worker as CDtSearchConditionCheckLocationBusinessWorker).SearchConditionLocation = m_location;
				(base.Worker as CDtSearchConditionCheckLocationBusinessWorker).SearchConditionCabinetAddress = m_cabinetAddress;
				((BackgroundWorker)base.Worker).RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
			}
		}

		/// <summary>
		/// ワーカースレッドの処理を同期的に実行します
		/// </summary>
		/// <param name="i_argument">非同期の関数呼び出しの引数としてユーザー設定可能な値。</param>
		/// <returns>非同期の関数呼び出しの戻り値として取得するユーザー設定可能な値。</returns>
		public object RunWorkerSync(object i_argument)
		{
			// Because of the as cast, a worker of another type gives null, and the assignment
			// below then throws NullReferenceException.
			CDtSearchConditionCheckLocationBusinessWorker worker = base.Worker as CDtSearchConditionCheckLocationBusinessWorker;

			worker.SearchConditionLocation = m_location;
			worker.SearchConditionCabinetAddress = m_cabinetAddress;

			// The view model's plug-in data manager is used only if the worker has none yet. The
			// result is cast back with as.
			return worker.RunWorkerSync(this.LogicViewModel.CabinetPlugInDataManager) as CDtResultData;
		}

		/// <summary>
		/// 管理対象リソースを解放する
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Finalization is suppressed after Dispose.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 管理対象リソースを解放する
		/// </summary>
		/// <param name="disposing">
		/// リソースを解放完了した場合はtrue。
		/// リソースを解放していない場合、および、リソースを解放してデストラクタを省略する場合はfalse
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// The event is released only when disposing is true and it still exists.
			if (disposing && m_resetEvent != null)
			{
				m_resetEvent.Dispose();
			}
		}
		#endregion

		#region プライベートメソッド

		/// <summary>
		/// ビジネスワーカーの処理終了後のイベントハンドラ
		/// </summary>
		/// <param name="sender">イベントの発生源</param>
		/// <param name="e">イベントのデータを格納している RunWorkerCompletedEventArgs</param>
		private void searchConditionCheckLocationWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("searchConditionCheckLocationWorkerRunWorkerCompletedEventHandler"));
				// Releases one thread waiting on the event, which then returns to unsignaled
				// because it is an AutoResetEvent.
				m_resetEvent.Set();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("searchConditionCheckLocationWorkerRunWorkerCompletedEventHandler"));
			}
		}

		/// <summary>
		/// ビジネスワーカーを取得する
		/// </summary>
		/// <returns>使用しているビジネスワーカー</returns>
		private static CDtSearchConditionCheckLocationBusinessWorker getBusinessWorker()
		{
			// Must be static because it is called in the base constructor argument list, where
			// instance members cannot be used.
			return new CDtSearchConditionCheckLocationBusinessWorker();
		}
		#endregion
	}
}
