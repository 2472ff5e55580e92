/*
 * Handles exceptions that reach the WPF dispatcher unhandled. The handler filters out ignorable
 * exceptions and logs the whole inner-exception chain. It then writes a report file with a
 * minidump path, and either lets the current edit mode recover or closes the main window. A
 * per-thread flag stops an exception raised during that work from starting it a second time.
 * Message ids are chosen by exception kind and shown through the UI dispatcher, unless the view
 * model reports a silent launch.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Debug;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using System.Windows.Forms;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Browser.Common;


namespace Selnevel.elroVo.Editor.Integrate.Editor
{
	/// <summary>
	/// 未処理の例外を受け取った時の処理クラス
	/// </summary>
	internal class CDtUnHandledExceptionManager
	{
		/// <summary>
		/// Each thread has its own copy. It is true while a handler call on this thread is running
		/// the dump, message and close steps; a nested call meanwhile skips them.
		/// </summary>
		[ThreadStatic]
		private static bool s_callingUnhandledException = false;

		/// <summary>
		/// Applicationのハンドラを取得する
		/// </summary>
		/// <returns>Applicationのハンドラ</returns>
		internal static DispatcherUnhandledExceptionEventHandler GetDispatcherUnhandledExceptionEventHandler()
		{
			// Returns the single delegate held in the static field, so every caller gets the same
			// instance to add to or remove from the event.
			return s_applicationExceptionHandler;
		}

		private static DispatcherUnhandledExceptionEventHandler s_applicationExceptionHandler = new DispatcherUnhandledExceptionEventHandler(applicationUnhandledExceptionHandler);

		/// <summary>
		/// 未処理の例外を受け取った時の処理
		/// </summary>
		/// <param name="i_sender">送信者オブジェクト</param>
		/// <param name="i_eventArgs">イベント内容</param>
		private static void applicationUnhandledExceptionHandler(object i_sender, DispatcherUnhandledExceptionEventArgs i_eventArgs)
		{
			// Records whether this call claimed the per-thread guard, so only that call clears it
			// in the finally block; a nested call leaves the outer call's flag alone.
			bool isFlagSetHere = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtEditor." + CIwLogger.GetMethodName("applicationUnhandledExceptionHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

				// Exceptions the browser check accepts are marked handled and skipped before any
				// error logging; the finally block still writes the end log.
				if (CDtBrowserCheckUtility.CheckIgnoreUnhandledException(i_eventArgs.Exception))
				{
					i_eventArgs.Handled = true;
					return;
				}

				CDtDefines.Logger.LogErrorException(i_eventArgs.Exception);

				// 詳細観点不具合修正 No=共通258(2014年5月9日で認定) >>>
				// >>>詳細内容
				// ネストの最後まで出力させる
				for (Exception ex = i_eventArgs.Exception.InnerException; ex != null; ex = ex.InnerException)
				{
					// The outer exception is logged first, then each inner one, so a three-level
					// chain gives three entries.
					CDtDefines.Logger.LogErrorException(ex);
				}
				// <<<詳細内容
				// 詳細観点不具合修正 No=共通258(2014年5月9日で認定) <<<

				ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

				// Only the first call on a thread passes. A nested call falls through to the
				// Handled assignment after this block, so it is still swallowed, but with no dump,
				// message or close.
				if (s_callingUnhandledException == false)
				{
					s_callingUnhandledException = true;
					isFlagSetHere = true;
					i_eventArgs.Handled = true;
					
					var ex = i_eventArgs.Exception;
					// The report is written before any UI work. Failures of other types than the
					// four it swallows propagate to the outer catch and skip every remaining step.
					CDtUnHandledExceptionManager.DumpUnhandledException(ex);
					CDtEditorSplash.CloseSplash();
					// The window may be null, and its DataContext may not be the main view model;
					// each later use checks for null, so either case still ends handled.
					var window = CDtUIUtility.GetCurrentThreadWindow();

					Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtMainWindowViewModel mainWindowViewModel = null;
					if (window != null)
					{
						mainWindowViewModel = window.DataContext as Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtMainWindowViewModel;
					}

					// シャットダウンしなければいけない場合
					bool isNeedCloseApp = false;
					// 何を見せるかを選択しなければいけない場合
					bool isNeedSetMessage = true;

					// A status-inconsistent or restore-impossible exception forces closing; for
					// the former, NeedMessage decides the message, for the latter it stays on. A
					// CPDFL memory shortage forces closing with a message. Anything else takes the
					// recovery path.
					if ((ex is Selnevel.elroVo.Editor.Integrate.Editor.Exceptions.CDtStatusInconsistentException) ||
					    (ex is Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtRestoreImpossibleException))
					{
						isNeedCloseApp = true;
						Selnevel.elroVo.Editor.Integrate.Editor.Exceptions.CDtStatusInconsistentException consistentEx = ex as Selnevel.elroVo.Editor.Integrate.Editor.Exceptions.CDtStatusInconsistentException;
						if (consistentEx != null)
						{
							// CDtStatusInconsistentExceptionならMessageを表示する設定に変更
							isNeedSetMessage = consistentEx.NeedMessage;
						}
					}
					else if (Selnevel.elroVo.Editor.Integrate.Editor.CDtErrorAnalysis.IsNotEnoughCPDFLMemoryException(ex))
					{
						isNeedCloseApp = true;
						isNeedSetMessage = true;
					}

					if (!isNeedCloseApp)
					{
						// Recovery runs only when the window belongs to this thread's dispatcher
						// and a view model exists; if the edit mode's handler throws, closing is
						// forced. Example: a plain exception whose OnUnhandledException call
						// throws sets isNeedCloseApp and shows the closing message once here. It
						// then clears isNeedSetMessage, so the block below closes the window
						// without a second message.
						if ((window != null) && (window.Dispatcher == Dispatcher.CurrentDispatcher))
						{
							if (mainWindowViewModel != null)
							{
								try
								{
									mainWindowViewModel.CommonStatusViewModel.InternalProperty.CurrentEditMode.OnUnhandledException();
								}
								catch(Exception catchEx)
								{
									CDtDefines.Logger.LogErrorException(catchEx);
									isNeedCloseApp = true;
								}
							}
						}

						// No message during a silent launch or without a view model; the closing
						// text is used when recovery escalated.
						if (mainWindowViewModel?.CommonStatusViewModel != null)
						{
							if (!mainWindowViewModel.CommonStatusViewModel.IsSilentLaunch)
							{
								showUnhandledExceptionMessage(ex, isNeedCloseApp);
							}
						}
						isNeedSetMessage = false;
					}

					if (isNeedCloseApp)
					{
						// 必要に応じてメッセージ表示する時の指定が示されていれば、メッセージを表示する
						if (isNeedSetMessage)
						{
							if (mainWindowViewModel?.CommonStatusViewModel != null)
							{
								if (!mainWindowViewModel.CommonStatusViewModel.IsSilentLaunch)
								{
									showUnhandledExceptionMessage(ex, isNeedCloseApp);
								}
							}
						}

						// IsIrregularEnding is set before Close, so it is already true while the
						// window closes; without a window nothing is closed.
						if (window != null)
						{
							if (mainWindowViewModel?.CommonStatusViewModel != null)
							{
								mainWindowViewModel.CommonStatusViewModel.IsIrregularEnding = true;
							}
							window.Close();
						}
					}
				}
				// Nested calls reach this too, so every path that does not throw marks the
				// exception handled.
				i_eventArgs.Handled = true;
			}
			catch (Exception ex)
			{
				//リリース版では念のためExceptionもキャッチする
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				// Resetting the flag, also after a step above threw, lets later exceptions on this
				// thread take the full path again.
				if (isFlagSetHere)
				{
					s_callingUnhandledException = false;
				}
				CDtDefines.Logger.LogLocalFunctionEnd("CDtUnHandledExceptionManager." + CIwLogger.GetMethodName("applicationUnhandledExceptionHandler"), null, null);
			}
		}

		/// <summary>
		/// 未処理の例外発生時に表示するメッセージを表示
		/// </summary>
		/// <param name = "ex">例外内容</param>
		/// <param name = "needExit">終了の必要性</param>
		private static void showUnhandledExceptionMessage(Exception ex, bool needExit)
		{
			string messageId = "MG_ITE_0018";

			// The error code is taken from the exception before the id is chosen; both go to the
			// message box.
			string errorCode = CDtDefines.GetCommonErrorCode(ex, DtErrorCode.None);
			// シャットダウンするならば
			if (needExit)
			{
				messageId = "MG_ITE_0019";
			}
			else
			{
				// When not exiting, the id follows the shortage kind: memory, HDD, or the generic
				// one for anything else. When exiting, the closing id wins regardless of cause.
				switch (Selnevel.elroVo.Editor.Integrate.Editor.CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(ex))
				{
				case DtNotEnoughError.Memory:
					messageId = "MG_ITE_0136";
					break;
				case DtNotEnoughError.HDD:
					messageId = "MG_ITE_0016";
					break;
				default:
					messageId = "MG_ITE_0018";
					break;
				}
			}

			System.Windows.Threading.Dispatcher dispatcher = CDtUIUtility.GetDispatcher();
			// Invoke runs the box on that dispatcher's thread and returns once the delegate
			// finishes; with no dispatcher nothing is shown.
			if (dispatcher != null)
			{
				dispatcher.Invoke
				(
				new System.Action
				(
					() =>
					{
						CDtMessageBox.ShowMessageBox(
							messageId,
							errorCode);
						return;
					}
				)
				);
			}
		}



		/// <summary>
		/// コミットで考慮:重要不具合修正
		/// 未処理例外発生を示すレポートファイルを出力する
		/// </summary>
		/// <param name="i_exception">未処理の例外</param>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		internal static void DumpUnhandledException(Exception i_exception)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtUnHandledExceptionManager." + CIwLogger.GetMethodName("DumpUnhandledException"), "Argument1 = {0}", i_exception);

				// The path is the temp folder plus the process name with an .rpt extension.
				// Appending keeps one growing file per process name across crashes.
				Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
				string tempPath = System.IO.Path.GetTempPath();
				string path = tempPath + System.IO.Path.DirectorySeparatorChar + currentProcess.ProcessName + ".rpt";
				FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
				// The minidump is written before the header is built, so its returned file name
				// can be recorded.
				string dumpFileName = MiniDump.Write();
				// Header lines are the timestamp in the current thread culture, the file version
				// of the executing assembly and the dump path; the exception blocks follow.
				string reportMessage =
					System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture) + System.Environment.NewLine
					+ " Version    : " + versionInfo.FileVersion + System.Environment.NewLine
					+ " DumpPath   : " + dumpFileName + System.Environment.NewLine;

				File.AppendAllText(path, reportMessage);
				writeUnhandledException(path, i_exception);
			}
			catch (System.IO.IOException ex)
			{
				// Only these four exception types are swallowed; anything else leaves through the
				// finally to the caller.
				CDtDefines.Logger.LogErrorException(ex);
				//このような問題の場合、もう善後処理のしようがない。
				//無視して次に進む。
			}
			catch (System.UnauthorizedAccessException ex)
			{	
				CDtDefines.Logger.LogErrorException(ex);
				//このような問題の場合、もう善後処理のしようがない。
				//無視して次に進む。
			}
			catch (NotSupportedException ex)
			{	
				CDtDefines.Logger.LogErrorException(ex);
				//このような問題の場合、もう善後処理のしようがない。
				//無視して次に進む。
			}
			catch (SecurityException ex)
			{	
				CDtDefines.Logger.LogErrorException(ex);
				//このような問題の場合、もう善後処理のしようがない。
				//無視して次に進む。
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtUnHandledExceptionManager." + CIwLogger.GetMethodName("DumpUnhandledException"));
			}
		}

		/// <summary>
		/// 未処理の例外をファイルに書き込む
		/// </summary>
		/// <param name="i_filePath">未処理の例外を書き込むファイルパス</param>
		/// <param name="i_exception">発生した未処理の例外</param>
		private static void writeUnhandledException(string i_filePath, Exception i_exception)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtUnHandledExceptionManager." + CIwLogger.GetMethodName("writeUnhandledException"), "Argument1 = {0} : Argument2 = {1}", i_filePath, i_exception);

				// Each level writes Source, full type name with message, stack trace and a blank
				// line. There is no catch here, so an IO failure reaches DumpUnhandledException's
				// handlers.
				string exceptionMessage = 
						" Source     : " + i_exception.Source + System.Environment.NewLine
						+ " Exception  : " + i_exception.GetType().FullName + " : " + i_exception.Message + System.Environment.NewLine
						+ i_exception.StackTrace + System.Environment.NewLine + System.Environment.NewLine;
	
				File.AppendAllText(i_filePath, exceptionMessage);
				// Recurses along InnerException only, so a three-level chain produces three
				// blocks, outermost first.
				if (i_exception.InnerException != null)
				{
					writeUnhandledException(i_filePath, i_exception.InnerException);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtUnHandledExceptionManager." + CIwLogger.GetMethodName("writeUnhandledException"));
			}
		}
	}
}
