/*
 * Entry point of the helper process. Main initialises the shared library and logger, records the
 * file version for crash reports and sets the UI culture. It then builds CDtTwainControllerCommon
 * and connects it to the parent over the pipe before running a WPF application loop on the main
 * thread; the pipe thread started during initialisation does the scan work and ends the process
 * itself. Unhandled exceptions from any thread or from the dispatcher write one minidump and text
 * report, guarded by s_isOutputError, then end the run with exit code 1.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// MainClass. MainProccessと特に処理を分離するためにApplicationクラスにしています
	/// </summary>
	class CDtTwainMain : Application
	{
		#region メンバー
		/// <summary>
		/// Assembly file version written into each crash report; stays null when the assembly has
		/// no location.
		/// </summary>
		private static string s_version          = null;
		/// <summary>
		/// True until the first dump is written; each handler checks it, so one run writes at most
		/// one dump and report.
		/// </summary>
		private static bool s_isOutputError      = true;
		private static CIwLogger s_logger        = null;
		#endregion

		#region 定数
		private const int EXIT_CODE_ERROR = 1;
		#endregion

		/// <summary>
		/// 主処理
		/// </summary>
		[STAThread]
		static void Main()
		{
			CDtTwainControllerCommon controllerCommon = null;

			try
			{
				CIwLib.Initialize();

                // Created right after library initialisation so getCulture and the handlers can
                // use it; failures before this point are not logged by the catches.
                s_logger = CIwLogManager.GetLogger(CDtTwainControllerConstants.MODULE_SHORT_ID_SCAN_TWAIN);
				s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

				Assembly thisAssembly = Assembly.GetExecutingAssembly();
				if (thisAssembly != null && !string.IsNullOrEmpty(thisAssembly.Location))
				{
					FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(thisAssembly.Location);
					if (fileVersion != null)
					{
						s_version = fileVersion.FileVersion;
					}
				}

				// An unknown culture code makes the CultureInfo constructor throw an
				// ArgumentException, which the first catch handles quietly.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(getCulture());
				// The constructor reads both environment variables, so a missing or bad value
				// fails here, before any pipe exists.
				controllerCommon = new CDtTwainControllerCommon();

				//スキャンTWAINコントローラー初期化
				controllerCommon.initializeTwainController();

				CDtTwainMain app = new CDtTwainMain();
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(currentDomainUnhandledExceptionHandler);
				// Application.Current stays null until an Application instance exists, so this
				// handler can only be attached after app is created.
				Current.DispatcherUnhandledException       += new DispatcherUnhandledExceptionEventHandler(currentDispatcherUnhandledException);

				// Run returns only when the WPF application shuts down; the pipe thread otherwise
				// ends the process with Environment.Exit.
				app.Run();
			}
			catch (ArgumentException ex)
			{
				//他プロセスから強制終了されると発生。
				//原因として、Twainドライバが正常な値を返さず、内部で確保したメモリを解放しなかったためと思われる
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}

				// ArgumentException and its subclasses are only logged, with no minidump or
				// report.
				return;
			}
			catch (Exception ex)
			{
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}

				if (s_isOutputError)
				{
					// The dump and report are written for the first such failure only.
					string dumpFilePath = MiniDump.Write();
					dumpUnhandledException(ex, dumpFilePath);
					s_isOutputError = false;
				}

				return;
			}
			finally
			{
				// Disposal, log flushing and library shutdown run on every path out of Main.
				if (controllerCommon != null)
				{
					controllerCommon.Dispose();
				}
				if (s_logger != null)
				{
					s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
				}
				CIwLogManager.LogForceFlush();
				//CRIハンドル解放
				CIwLib.Shutdown();
			}
		}

		/// <summary>
		/// 予期せぬハンドリングされなかったExceptionが発生した場合、呼出されるイベントメソッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void currentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				if (s_isOutputError)
				{
					// Windows fault dialogs are switched off before the dump so no error box holds
					// up the process.
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
					string dumpFilePath = MiniDump.Write();

					Exception ue        = e.ExceptionObject as Exception;

					if (ue != null)
					{
						if (s_logger != null)
						{
							s_logger.LogErrorException(ue);
						}
						dumpUnhandledException(ue, dumpFilePath);
					}

					s_isOutputError = false;
				}
			}
			finally
			{
				CIwLogManager.LogForceFlush();
				//CRIハンドル解放
				CIwLib.Shutdown();
				// The process is ended with exit code 1 even when an earlier failure already wrote
				// the dump.
				Environment.Exit(EXIT_CODE_ERROR);
			}
		}

		/// <summary>
		/// 予期せぬハンドリングされなかったExceptionが発生した場合、呼出されるイベントメソッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void currentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				if (s_isOutputError)
				{
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
					string dumpFilePath = MiniDump.Write();

					if (e.Exception != null)
					{
						if (s_logger != null)
						{
							s_logger.LogErrorException(e.Exception);
							CIwLogManager.LogForceFlush();
						}
						dumpUnhandledException(e.Exception, dumpFilePath);
					}
					s_isOutputError = false;
				}
			}
			finally
			{
				// Marking the exception handled stops WPF from rethrowing it, and Shutdown ends
				// the application with exit code 1.
				e.Handled = true;
				Application.Current.Shutdown(EXIT_CODE_ERROR);
			}
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// ハンドリングされなかったExceptionの情報を出力する
		/// </summary>
		/// <param name="i_ex"></param>
		/// <param name="i_dumpPath"></param>
		private static void dumpUnhandledException(Exception i_ex, string i_dumpPath)
		{
			try
			{
				Process process = Process.GetCurrentProcess();
				string backupPath = System.IO.Path.GetTempPath();

				// プロセス名.rpt
				string filePath   = backupPath + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";
				// The report is appended to, not replaced: each failure adds a timestamp, the
				// version and the minidump path to ProcessName.rpt in the temp folder, followed by
				// the exception chain.
				string filecontext = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture) + Environment.NewLine
													+ " Version    : " + s_version + Environment.NewLine
													+ " DumpPath   : " + i_dumpPath + Environment.NewLine;

				File.AppendAllText(filePath, filecontext);

				writeUnhandledException(filePath, i_ex);
			}
			catch (IOException ex)
			{
				// I/O, permission, path and security errors while writing the report are logged
				// and swallowed so the calling handler can go on to exit.
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}
			}
			catch (NotSupportedException ex)
			{
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}
			}
			catch (SecurityException ex)
			{
				if (s_logger != null)
				{
					s_logger.LogErrorException(ex);
				}
			}
		}

		/// <summary>
		/// ハンドリングされなかった例外の情報を再帰的に出力する。
		/// </summary>
		/// <param name="i_filePath"></param>
		/// <param name="i_ex"></param>
		private static void writeUnhandledException(string i_filePath, Exception i_ex)
		{
			string filecontext = " Source     : " + i_ex.Source + Environment.NewLine
													+ " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine
													+ i_ex.StackTrace + Environment.NewLine + Environment.NewLine;

			File.AppendAllText(i_filePath, filecontext);

			// Recursion writes one block per exception, outermost first; an exception with one
			// inner exception yields two blocks.
			if (i_ex.InnerException != null)
			{
				writeUnhandledException(i_filePath, i_ex.InnerException);
			}
		}

		/// <summary>
		/// 言語取得
		/// </summary>
		/// <returns></returns>
		private static string getCulture()
		{
			try
			{
				string culture = CIwLanguage.GetCurrentLocale().LocaleCode;
				// An empty locale code falls back to the product's original locale string.
				if (string.IsNullOrEmpty(culture))
				{
					culture = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
				}
				return culture;
			}
			catch (ArgumentException ex)
			{
				// s_logger is already set when Main calls this; on failure a fixed culture code is
				// returned instead.
				s_logger.LogErrorException(ex);
				return "ja-JP";
			}
			catch (SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return "ja-JP";
			}
		}
	}
}
