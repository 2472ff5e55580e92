/*
 * Hosts the job monitor as a WPF application with at most one running instance per terminal. Main
 * checks for two arguments, takes a named mutex without waiting, initialises the database utility
 * and the shared library, and registers crash handlers. It then records the file version and runs
 * the application until CIwJobMonitor shuts it down. OnStartup hands the command-line arguments to
 * CIwJobMonitor. The first unhandled exception writes a minidump and a text report. Every
 * unhandled exception, whether on any thread or on the dispatcher, releases the libraries and ends
 * the process with code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.iW.FaxSendLog.JobMonitor.Utility;
using System.Globalization;
using System.Security;

namespace Selnevel.iW.FaxSendLog.JobMonitor
{
	/// <summary>
	/// Job Monitor
	/// </summary>
//PRQA S 2109 1
 public class CIwJobMonitorMain : Application
//PRQA L:L1
	{
		#region Fields

		/// <summary>
		/// プロセスエラー終了コード
		/// </summary>
		public const int EXIT_CODE_ERROR = 1;

		/// <summary>
		/// バージョン情報文字列
		/// </summary>
		private static string s_version = null;

		/// <summary>
		/// 未処理例外を出力しているかのフラグ
		/// </summary>
		private static bool s_isOutputError = true;
		#endregion
		
		#region Main method
		/// <summary>
		/// プロセスエントリポイント
		/// </summary>
		/// <param name="args">プロセス起動引数</param>
		[STAThread]
		private static void Main(string[] args)
		{
			// Fewer than two arguments throws before the mutex or any library is touched.
			// CIwJobMonitor reads the first argument as the launching process id.
			if (args.Length < 2)
			{
				throw new ArgumentException( "invalid arguments.");
			}

			// プロセスの多重起動を防止
			string mutexName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex,CIwJobMonitorConstants.MUTEX_NAME);
			using (Mutex processMutex = new Mutex(false, mutexName))
			{
				bool ownsMutex;
				try
				{
					// A zero timeout makes this a try-lock. If another instance holds the mutex,
					// ownsMutex is false and the process ends without doing anything.
					ownsMutex = processMutex.WaitOne(0, false);
				}
				catch (AbandonedMutexException)
				{
					// 前のプロセスが解放せずに終わった
					ownsMutex = true;
				}
				if (ownsMutex)
				{
					// MSDTCの初期化
					CDtDbmUtility.CoInitialize();

                    //iWLibの初期化
                    CIwLib.Initialize();

					try
					{
						CIwJobMonitorConstants.Logger.LogError("-- Start JobMonitor Process. --");
						CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

						//  メイン登録
						CIwJobMonitorMain Main = new CIwJobMonitorMain();

						//  未処理例外ハンドラの登録
						setUnhandledExceptionEvent();

						//  バージョン情報の保持
						setVersionInfo();

						// ジョブモニタ起動
						Main.Run();
					}
					catch (Exception ex)
					{
						// Exceptions from setup or from the application loop are logged here. The
						// finally block then releases the two libraries in the reverse of their
						// setup order and frees the mutex for the next instance.
						CIwJobMonitorConstants.Logger.LogErrorException(ex);
					}
					finally
					{
						CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                        CIwJobMonitorConstants.Logger.LogError("-- Exit JobMonitor Process. --");

                        //  ログの最終出力
						CIwLogManager.LogForceFlush();

                        //iWLibの終了処理
                        CIwLib.Shutdown();

						// MSDTCの終了処理
						CDtDbmUtility.CoUninitialize();

						// プロセス多重防止ミューテックスの解除
						processMutex.ReleaseMutex();
					}
				}
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// 起動処理
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected override void OnStartup(StartupEventArgs e)
		{
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
			// Run is started only when startup arguments are present. e.Args holds the command
			// line without the executable name, so its first element is the launching process id.
			if (e != null)
			{
				// ベースと同じイベント引数で起動処理を呼び出し
				base.OnStartup(e);

				//  Job Monitor起動
				CIwJobMonitor monitor = new CIwJobMonitor();
				monitor.Run(e.Args);
			}
			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		#endregion

		#region Private

		/// <summary>
		///  バージョン情報をクラス変数にセットする
		/// </summary>
		private static void setVersionInfo()
		{
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

			// バージョン情報を格納
			Assembly currentAsm = Assembly.GetExecutingAssembly();
			// s_version stays null when the assembly has no file location, and the report header
			// then shows an empty version.
			if ((currentAsm != null) && !string.IsNullOrEmpty(currentAsm.Location))
			{
				FileVersionInfo vi = FileVersionInfo.GetVersionInfo(currentAsm.Location);
				if (vi != null)
				{
					s_version = vi.FileVersion;
				}
			}
			
			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// 未処理例外のハンドラを登録する
		/// </summary>
		private static void setUnhandledExceptionEvent()
		{
			// Application.Current is the CIwJobMonitorMain created in Main, so this must run after
			// that construction.
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

			// 未処理例外
			AppDomain.CurrentDomain.UnhandledException +=
				new UnhandledExceptionEventHandler(currentDomainUnhandledExceptionHandler);

			// 未処理通常
			Application.Current.DispatcherUnhandledException +=
				new DispatcherUnhandledExceptionEventHandler(currentDispatcherUnhandledException);

			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// 未処理例外ハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">例外情報</param>
		private static void currentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				// s_isOutputError limits the dump and report to the first unhandled exception. Any
				// later one still runs the finally block and exits.
				if (s_isOutputError)
				{
					// システムエラーを隠す
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					// ミニダンプファイルを作成
					string dumppath = MiniDump.Write();

					// ExceptionObject need not be an Exception. In that case only the minidump is
					// written, with no log entry or text report.
					Exception ex = e.ExceptionObject as Exception;
					if (ex != null)
					{
						// ログ出力
						if (CIwJobMonitorConstants.Logger != null)
						{
							CIwJobMonitorConstants.Logger.LogErrorException(ex);
						}

						// ダンプへの未処理例外の書き込み
						dumpUnhandledException(ex, dumppath);
					}

					// 保守版例外の出力は一度の起動につき1回
					s_isOutputError = false;
				}
			}
			finally
			{
				//  ログの最終出力
				CIwLogManager.LogForceFlush();

                //  終了処理
                CIwLib.Shutdown();

				// MSDTCの終了処理
				CDtDbmUtility.CoUninitialize();

				// エラー終了
				Environment.Exit(EXIT_CODE_ERROR);
			}
		}

		/// <summary>
		/// 未処理例外ハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">例外情報</param>
		private static void currentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				// The dispatcher exception is marked handled, and the process then ends like the
				// domain handler.
				if (s_isOutputError)
				{
					// システムエラーを隠す
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					// ミニダンプファイルを作成
					string dumppath = MiniDump.Write();

					if (e.Exception != null)
					{
						// ログ出力
						if (CIwJobMonitorConstants.Logger != null)
						{
							CIwJobMonitorConstants.Logger.LogErrorException(e.Exception);
							// The log is flushed here because, unlike the domain handler, this
							// handler's finally block does not call LogForceFlush.
							CIwLogManager.LogForceFlush();
						}

						// ダンプへの未処理例外の書き込み
						dumpUnhandledException(e.Exception, dumppath);
					}
					// 保守版例外の出力は一度の起動につき1回
					s_isOutputError = false;
				}
			}
			finally
			{
				// ハンドルされたとして扱う
				e.Handled = true;

                //終了処理
                CIwLib.Shutdown();

				// MSDTCの終了処理
				CDtDbmUtility.CoUninitialize();

				// エラー終了
				Environment.Exit(EXIT_CODE_ERROR);
			}
		}

		/// <summary>
		/// 未処理例外をダンプファイルに書き込む
		/// </summary>
		/// <param name="i_ex">例外</param>
		/// <param name="i_dumpPath">ダンプを出力したファイル</param>
		private static void dumpUnhandledException(Exception i_ex, string i_dumpPath)
		{
			try
			{
				using(Process currentProcess = Process.GetCurrentProcess())
				{
					// ファイルパス作製
					string dumpFilePath;
					// The report goes to the temp folder, named after the process with an .rpt
					// extension. It is appended to, so reports from several crashes accumulate in
					// one file.
					dumpFilePath = System.IO.Path.GetTempPath() + Path.DirectorySeparatorChar + currentProcess.ProcessName + ".rpt";

					// ヘッダー書き込み
					string header = 
						DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture) + Environment.NewLine +
						" Version    : " + CIwJobMonitorMain.s_version + Environment.NewLine + 
						" DumpPath   : " + i_dumpPath + Environment.NewLine;
					// The header records the local time, the version set by setVersionInfo and the
					// minidump path returned by MiniDump.Write.
					File.AppendAllText(dumpFilePath, header);

					// 未処理例外の書き込み
					writeUnhandledException(dumpFilePath, i_ex);
				}
			}
			catch (IOException ioe)
			{
				// Each file-access failure is only logged, so the calling handler still reaches
				// its exit path.
				if (CIwJobMonitorConstants.Logger != null)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(ioe);
				}
			}
			catch (UnauthorizedAccessException uae)
			{
				if (CIwJobMonitorConstants.Logger != null)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(uae);
				}
			}
			catch (NotSupportedException nse)
			{
				if (CIwJobMonitorConstants.Logger != null)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(nse);
				}
			}
			catch (SecurityException se)
			{
				if (CIwJobMonitorConstants.Logger != null)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(se);
				}
			}
		}

		/// <summary>
		/// 未処理例外のダンプファイルへの書き込み
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_ex">未処理例外</param>
		private static void writeUnhandledException(string i_filePath, Exception i_ex)
		{
			// 未処理例外の書き込みを行う
			string errorDetail =  
				" Source     : " + i_ex.Source + Environment.NewLine +
				" Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine +
				i_ex.StackTrace + Environment.NewLine + Environment.NewLine;
			// Each exception's block ends with a blank line, and the recursion appends the inner
			// chain outermost first. For example, an exception wrapping one inner exception writes
			// two blocks.
			File.AppendAllText(i_filePath, errorDetail);

			// 内部例外
			if (i_ex.InnerException != null)
			{
				writeUnhandledException(i_filePath, i_ex.InnerException);
			}
		}
		#endregion
	}
}
