/*
 * Serves as the remote object through which another process drives the web preview: each call
 * picks the browser-side or search-side dispatcher from a DtPreviewWindow value and runs the
 * matching preview manager's work on that dispatcher's thread. Calls that return data (window
 * creation, parenting, ShowPreview) use Invoke and block until the work finishes, while shutdown,
 * tab order and cursor changes use BeginInvoke and return at once. ShowPreview and CancelPreview
 * share m_showPreviewInvokeExecuting and each manager's PreviewCancelRequest flag, so a cancel
 * arriving on another thread can tell whether a preview is running. StartPreviewDispatcher has to
 * create a dispatcher first, because the window and preview calls skip their dispatched work while
 * it is null.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
	/// <summary>
	///   .NET Framework リモートオブジェクトクラス
	/// </summary>
	public class CDtWebBrowserPreviewRemoteObject : MarshalByRefObject, IDtWebBrowserPreviewRemotoObjectInterface
	{
		#region 変数定義
		/// <summary>
		/// ShowPreviewのInvoke実行中かを判別するための変数。Cancelの判定に利用している
		/// </summary>
		private volatile bool m_showPreviewInvokeExecuting = false;
		#endregion

		#region プライベートなプロパティ
		/// <summary>
		///   Web プレビューモジュールメイン クラス
		/// </summary>
		private static CDtWebBrowserPreviewMain WebBrowserPreviewMain
		{ get { return Application.Current as CDtWebBrowserPreviewMain; } }
		#endregion

		#region 外部公開用メソッド
		/// <summary>
		///   プレビューアプリケーション起動チェック
		/// </summary>
		public bool PingWebBrowserPreviewProcess()
		{
			bool result = true;

			// Application.Current is null when no WPF Application has been created in this
			// AppDomain, so false here tells the caller the preview application is not running,
			// and the caution entry records why.
			if (Application.Current == null)
			{
				result = false;
				CDtDefines.Logger.LogComment(
					CIwLogger.LogLevel.LEVEL_CAUTION,
					@"System.Windows.Application.Current is null.");
			}
			return result;
		}

		/// <summary>
		///   プレビューアプリケーション終了
		/// </summary>
		public void ShutdownWebBrowserPreviewProcess()
		{
			try
			{
				// 切り分け用にログをdebug領域ではなくtrace領域に出力する
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					null, null);
				// BeginInvoke returns without waiting, so this remote call finishes before
				// ShutdownProcess(false) runs on the dispatcher thread; the search dispatcher is
				// not considered when choosing where shutdown runs.
				if (CDtWebBrowserPreviewMain.DispatcherForBrowser != null)
				{
					// Normal優先度で実行しキューを消化させる
					CDtWebBrowserPreviewMain.DispatcherForBrowser.BeginInvoke(
						new Action(() =>
						{
							WebBrowserPreviewMain.ShutdownProcess(false);
						}));
				}
				else
				{
					// Browser用の処理キューが無い場合はアプリケーションのDispatcherで終了処理を行う
					Application.Current.Dispatcher.BeginInvoke(
						new Action(() =>
						{
							WebBrowserPreviewMain.ShutdownProcess(false);
						}));
				}
			}
			finally
			{
				// 切り分け用にログをdebug領域ではなくtrace領域に出力する
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					null, null);
			}
		}

		/// <summary>
		///   WebBrowserPreviewプロセスの初期化
		/// </summary>
		public void InitializeWebBrowserPreviewProcess()
		{
			try
			{
				// 切り分け用にログをdebug領域ではなくtrace領域に出力する
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					null, null);
				// browserプロセスへプロセス生存チェック
				CDtBrowserProcessManager.PingBrowserProcess();
			}
			finally
			{
				// 切り分け用にログをdebug領域ではなくtrace領域に出力する
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					null, null);
			}
		}

		/// <summary>
		///   Preview dispatcher スレッドが未起動であれば起動する
		/// </summary>
		/// <param name="i_previewWindow">プレビューを実施するWindow</param>
		/// <returns>Threadを起動できたかどうか</returns>
		public bool StartPreviewDispatcher(DtPreviewWindow i_previewWindow)
		{
			// Stays false for any DtPreviewWindow value other than MainWindow or SearchWindow, and
			// when starting the dispatcher still leaves the static property null.
			bool result = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0}", i_previewWindow);
				if (i_previewWindow == DtPreviewWindow.MainWindow) 
				{
					// Starts the dispatcher only when none exists; a repeated call finds it
					// non-null and just reports true.
					if (CDtWebBrowserPreviewMain.DispatcherForBrowser == null) 
					{
						CDtWebBrowserPreviewMain.StartBrowserDispatcher();
					}
					result = CDtWebBrowserPreviewMain.DispatcherForBrowser != null;
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					if (CDtWebBrowserPreviewMain.DispatcherForSearch == null) 
					{
						CDtWebBrowserPreviewMain.StartSearchDispatcher();
					}
					result = CDtWebBrowserPreviewMain.DispatcherForSearch != null;
				}
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", result);
			}
		}
		/// <summary>
		///   プレビュー用のWindow生成
		/// </summary>
		/// <param name="i_wndHandle">プレビューに利用するWindow</param>
		/// <param name="i_previewWindow">プレビューを実施するWindow</param>
		/// <returns>プレビュー用のWindowハンドル</returns>
		public long CreatePreviewWindow(
			IntPtr i_wndHandle,
			DtPreviewWindow i_previewWindow)
		{
			// Stays 0 when the window value matches neither case or the matching dispatcher is
			// null, since ?. then skips Invoke entirely.
			long previewWndHandle = 0;
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);
				if (i_previewWindow == DtPreviewWindow.MainWindow) 
				{
					// Invoke blocks until the lambda has run on the dispatcher thread, so
					// previewWndHandle is assigned before the return below; Background priority
					// lets higher-priority items already queued on that dispatcher run first.
					CDtWebBrowserPreviewMain.DispatcherForBrowser?.Invoke(
						new Action(() =>
					{
						// The handle is widened with ToInt64 so the same long value crosses the
						// remote boundary whether the process is 32- or 64-bit.
						previewWndHandle = WebBrowserPreviewMain.PreviewManagerForBrowser.
							CreateWindow(i_wndHandle).ToInt64();
					}), DispatcherPriority.Background);
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					CDtWebBrowserPreviewMain.DispatcherForSearch?.Invoke(
						new Action(() =>
					{
						previewWndHandle = WebBrowserPreviewMain.PreviewManagerForSearch.
							CreateWindow(i_wndHandle).ToInt64();
					}), DispatcherPriority.Background);
				}
				return previewWndHandle;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", previewWndHandle);
			}
		}

		/// <summary>
		///   プレビュー用のWindowに親となるWindow情報を設定
		/// </summary>
		/// <param name="i_wndHandle">プレビューに利用するWindow</param>
		/// <param name="i_previewWindow">プレビューを実施するWindow</param>
		/// <returns>プレビュー用のWindowハンドル</returns>
		public long SetPreviewWindowParent(
			IntPtr i_wndHandle,
			DtPreviewWindow i_previewWindow)
		{
			// Same dispatch pattern as CreatePreviewWindow: 0 comes back when the dispatcher is
			// null or the window value matches neither case.
			long previewWndHandle = 0;
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);
				if (i_previewWindow == DtPreviewWindow.MainWindow) 
				{
					CDtWebBrowserPreviewMain.DispatcherForBrowser?.Invoke(
						new Action(() =>
					{
						previewWndHandle = WebBrowserPreviewMain.PreviewManagerForBrowser.
							SetPreviewWindowParent(i_wndHandle).ToInt64();
					}), DispatcherPriority.Background);
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					CDtWebBrowserPreviewMain.DispatcherForSearch?.Invoke(
						new Action(() =>
					{
						previewWndHandle = WebBrowserPreviewMain.PreviewManagerForSearch.
							SetPreviewWindowParent(i_wndHandle).ToInt64();
					}), DispatcherPriority.Background);
				}
				return previewWndHandle;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", previewWndHandle);
			}
		}
		/// <summary>
		///   プレビュー処理呼出し
		/// </summary>
		/// <param name="i_filePath">ファイル パス</param>
		/// <param name="i_windowSize">WindowSize</param>
		/// <param name="i_previewWindow">Preview実施する親Window</param>
		/// <param name="i_ownerHandle">プレビュー対象の親WindowHandle</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData ShowPreview(
			string i_filePath,
			Size i_windowSize,
			DtPreviewWindow i_previewWindow,
			IntPtr i_ownerHandle)
		{
			// Returned as null when no dispatcher exists for the chosen window or the window value
			// matches neither case.
			CDtIpcResultData ipcResultData = null;
			
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_windowSize, i_previewWindow);
				if (i_previewWindow == DtPreviewWindow.MainWindow) 
				{
					// Cleared on the calling thread before dispatching, so a cancel left over from
					// an earlier preview cannot stop this one; CancelPreview uses this same flag
					// as its repeat guard.
					WebBrowserPreviewMain.PreviewManagerForBrowser.PreviewCancelRequest = false;
					CDtWebBrowserPreviewMain.DispatcherForBrowser?.Invoke(
						new Action(() =>
					{
						try
						{
							// True only while the manager's ShowPreview runs on the dispatcher
							// thread; CancelPreview reads it from the remote call's thread to
							// choose how to reach the manager, which is why the field is volatile.
							m_showPreviewInvokeExecuting = true;
							ipcResultData = WebBrowserPreviewMain.PreviewManagerForBrowser.
								ShowPreview(i_filePath, i_windowSize, i_ownerHandle);
						}
						finally
						{
							// Reset in finally so an exception from ShowPreview does not leave
							// CancelPreview believing a preview is still running.
							m_showPreviewInvokeExecuting = false;
						}
					}), DispatcherPriority.Background);
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					WebBrowserPreviewMain.PreviewManagerForSearch.PreviewCancelRequest = false;
					CDtWebBrowserPreviewMain.DispatcherForSearch?.Invoke(
						new Action(() =>
					{
						try
						{
							m_showPreviewInvokeExecuting = true;
							ipcResultData = WebBrowserPreviewMain.PreviewManagerForSearch.
								ShowPreview(i_filePath, i_windowSize, i_ownerHandle);
						}
						finally
						{
							m_showPreviewInvokeExecuting = false;
						}
					}), DispatcherPriority.Background);
				}
				return ipcResultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", ipcResultData);
			}
		}
		/// <summary>
		/// プレビューCancel Requestに伴い、Cancel処理を行う
		/// </summary>
		/// <param name="i_previewWindow">Preview 実施しているWindow</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData CancelPreview(DtPreviewWindow i_previewWindow)
		{
			// Cancelling runs in a fixed order: mark the cached preview data as cancelled, stop if
			// the manager already has a cancel pending, set the manager flag, then run
			// CancelEventHandler on the window's dispatcher.
			CDtIpcResultData ipcResultData = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0}", i_previewWindow);
				// プレビュー対象のManager取得
				CDtWebBrowserPreviewManager webBrowserPreviewManager = null;
				if (i_previewWindow == DtPreviewWindow.MainWindow)
				{
					webBrowserPreviewManager = WebBrowserPreviewMain.PreviewManagerForBrowser;
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					webBrowserPreviewManager = WebBrowserPreviewMain.PreviewManagerForSearch;
				}
				// 現在処理を実行しているプレビュー対象に対するCancel処理
				if (webBrowserPreviewManager.PreviewDataCache != null)
				{
					// Set before any of the guards below can return early, so the cache is marked
					// even when the repeat guard skips the handler.
					webBrowserPreviewManager.PreviewDataCache.PreviewCancelRequest = true;
				}
				// Cancel処理多重起動ガード
				if (webBrowserPreviewManager.PreviewCancelRequest)
				{
					// A cancel is already pending (set by an earlier call and not yet cleared by a
					// new ShowPreview), so the handler is not run again and Success is reported at
					// once; for example, two CancelPreview calls before the next ShowPreview run
					// the handler once.
					ipcResultData = new CDtIpcResultData();
					ipcResultData.Result = DtResultType.Success;
					return ipcResultData;
				}
				webBrowserPreviewManager.PreviewCancelRequest = true;
				// ShowPreview実行中確認
				if (m_showPreviewInvokeExecuting)
				{
					// Reached while a ShowPreview lambda is executing; the field is shared by both
					// windows, so a preview running in either window leads here, and Invoke at
					// Normal priority puts the handler ahead of Background-priority items still
					// waiting in that dispatcher's queue.
					if (i_previewWindow == DtPreviewWindow.MainWindow)
					{
						CDtWebBrowserPreviewMain.DispatcherForBrowser?.Invoke(
							new Action(() =>
						{
							ipcResultData = webBrowserPreviewManager.CancelEventHandler();
						}), DispatcherPriority.Normal);
					}
					else if (i_previewWindow == DtPreviewWindow.SearchWindow)
					{
						CDtWebBrowserPreviewMain.DispatcherForSearch?.Invoke(
							new Action(() =>
						{
							ipcResultData = webBrowserPreviewManager.CancelEventHandler();
						}), DispatcherPriority.Normal);
					}
				}
				else
				{
					if (i_previewWindow == DtPreviewWindow.MainWindow)
					{
						// With no ShowPreview running, the handler and the window's dispatcher are
						// passed to CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock, and its
						// result is returned as is.
						ipcResultData = CDtBrowserUtility.
							ExecuteFunctionOfPossibleDeadlock<CDtIpcResultData>(
							CDtWebBrowserPreviewMain.DispatcherForBrowser,
							webBrowserPreviewManager.CancelEventHandler);
					}
					else if (i_previewWindow == DtPreviewWindow.SearchWindow)
					{
						ipcResultData = CDtBrowserUtility.
							ExecuteFunctionOfPossibleDeadlock<CDtIpcResultData>(
							CDtWebBrowserPreviewMain.DispatcherForSearch,
							webBrowserPreviewManager.CancelEventHandler);
					}
				}
				return ipcResultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", ipcResultData);
			}
		}

		/// <summary>
		///   TabKeyOrder設定
		/// </summary>
		/// <param name="i_focusNavigationDirection">移動方向</param>
		/// <param name="i_previewWindow">Preview実施する親WindowID</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData SetTabOrder(
			FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
		{
			CDtIpcResultData ipcResultData = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Argument1 = {0} : Argument2 = {1}", i_focusNavigationDirection, i_previewWindow);
				// BeginInvoke at Input priority queues SetTabOrder and returns without waiting;
				// ipcResultData is assigned only when the dispatcher runs the lambda, so the value
				// returned is whatever it holds when BeginInvoke returns.
				if (i_previewWindow == DtPreviewWindow.MainWindow) 
				{
					CDtWebBrowserPreviewMain.DispatcherForBrowser?.BeginInvoke(new Action(() =>
					{
						ipcResultData =
							WebBrowserPreviewMain.PreviewManagerForBrowser.SetTabOrder(i_focusNavigationDirection);
					}), DispatcherPriority.Input);
				}
				else if (i_previewWindow == DtPreviewWindow.SearchWindow)
				{
					CDtWebBrowserPreviewMain.DispatcherForSearch?.BeginInvoke(new Action(() =>
					{
						ipcResultData =
							WebBrowserPreviewMain.PreviewManagerForSearch.SetTabOrder(i_focusNavigationDirection);
					}), DispatcherPriority.Input);
				}
				
				return ipcResultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					@"Return = {0}", ipcResultData);
			}
		}

		/// <summary>
		///   マウスカーソル形状設定
		/// </summary>
		/// <param name="i_settingCursor">設定したいカーソル形状</param>
		/// <param name="i_previewWindow">Preview実施している親Window</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData SetMouseCursor(
			string i_settingCursor, DtPreviewWindow i_previewWindow)
		{
			CDtIpcResultData ipcResultData = null;
			// The cursor is resolved on the calling thread before dispatching: a string equal to
			// Cursors.Wait.ToString() or Cursors.AppStarting.ToString() in any letter case selects
			// that cursor, and null, empty or any other text falls back to DefaultCursor.
			Cursor settingCursor = WebBrowserPreviewMain.DefaultCursor;
			if (!string.IsNullOrEmpty(i_settingCursor))
			{
				if (Cursors.Wait.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
				{
					settingCursor = Cursors.Wait;
				}
				else if (Cursors.AppStarting.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
				{
					settingCursor = Cursors.AppStarting;
				}
			}
			if (i_previewWindow == DtPreviewWindow.MainWindow) 
			{
				// As in SetTabOrder, the manager call is queued with BeginInvoke, here at Normal
				// priority, and not awaited, so ipcResultData is returned as it stands when
				// BeginInvoke returns.
				CDtWebBrowserPreviewMain.DispatcherForBrowser?.BeginInvoke(new Action(() =>
				{
					ipcResultData =
						WebBrowserPreviewMain.PreviewManagerForBrowser.SetMouseCursor(settingCursor);
				}), DispatcherPriority.Normal);
			}
			else if (i_previewWindow == DtPreviewWindow.SearchWindow)
			{
				CDtWebBrowserPreviewMain.DispatcherForSearch?.BeginInvoke(new Action(() =>
				{
					ipcResultData =
						WebBrowserPreviewMain.PreviewManagerForSearch.SetMouseCursor(settingCursor);
				}), DispatcherPriority.Normal);
			}
			return ipcResultData;
		}
		
		/// <summary>
		///   WebBrowserプレビュー プロセス動作状態チェック処理
		/// </summary>
		/// <returns>true:動作可能状態, false:動作不可能状態</returns>
		public bool ProcessStatusCheck()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					null, null);
				// ドラッグ＆ドロップ処理中はプロセスを終了させないように制御する
				if (CDtDragDropManager.GetInstance().IsDoingDragDrop)
				{
					// IsDragCancel is also set, so every check made during a drag both refuses to
					// let the process end and flags the drag for cancellation.
					CDtDragDropManager.GetInstance().IsDragCancel = true;
					return false;
				}
				return true;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					this.GetType().Name + "." + CIwLogger.GetMethodName(),
					string.Empty);
			}
		}

		/// <summary>
		///   リモートオブジェクトの有効期間を無期限にする
		/// </summary>
		/// <returns>null(無期限)</returns>
		public override object InitializeLifetimeService()
		{
			// With no lease expiry, the remoting infrastructure does not disconnect this object
			// after the default idle period while a client still holds a proxy to it.
			return null;
		}
		#endregion
	}
}
