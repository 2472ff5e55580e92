/*
 * Installs handlers that turn an unhandled exception, from the AppDomain or the WPF dispatcher,
 * into a crash record followed by process exit. On the first such exception, the handler
 * suppresses the Windows fault dialog, writes a minidump, logs the exception and appends a text
 * report to a .rpt file in the temp folder. s_isOutputError then stays false, so later exceptions
 * skip that work. In every case the finally block stops the extended-info polling, runs the
 * remaining shutdown steps and exits with code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Control;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{

    /// <summary>
    /// デバッグに使用するユーティリティ
    /// </summary>
    static public class CDtDebugUtility
    {
        // ロガー
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        // ダンプ出力 有/無
        private static bool s_isOutputError = true;

        /// <summary>
        /// アプリケーションに対してハンドルされていない例外が発生した際の処理を登録する。
        /// </summary>
        /// <param name="app">アプリケーションインスタンス</param>
        public static void SetEventUnhandledException(Application app)
        {
            // The null check comes before subscribing, so a failed call registers neither handler.
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }
            // This handler is process-wide and each call adds it again, so calling this method
            // twice runs the handler twice per exception.
            AppDomain.CurrentDomain.UnhandledException += DomainUnhandledExceptionHandler;
            app.DispatcherUnhandledException += DispatcherUnhandledException;
        }

        private static void DomainUnhandledExceptionHandler(Object sender, System.UnhandledExceptionEventArgs e)
        {
            try
            {
                // Only the first unhandled exception is dumped and reported; the flag is cleared
                // below.
                if (s_isOutputError)
                {
                    ErrorWindow.SetErrorMode(
                        ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
                    // The dump path is captured first so the crash report can point to it.
                    string dumpPath = MiniDump.Write();

                    // ExceptionObject is typed as object and may not be an Exception. In that case
                    // the dump is still written, but nothing is logged or reported.
                    System.Exception ex = e.ExceptionObject as System.Exception;
                    if (ex != null)
                    {
                        s_logger.LogErrorException(ex);
                        dumpUnhandledException(ex, dumpPath);
                    }
                    s_isOutputError = false;
                }
            }
            finally
            {
                // Runs even if dumping or reporting throws. Environment.Exit means this handler
                // never returns to the runtime.
                CDtExtendedRequestManager.Stop();
                CDtAnnotationUtility.TerminatePDFL();
                CIwLogManager.LogForceFlush();
                CIwLib.Shutdown();
                CDtDbmUtility.CoUninitialize();
                Environment.Exit(1);
            }
        }

        private static void DispatcherUnhandledException(Object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                if (s_isOutputError)
                {
                    ErrorWindow.SetErrorMode(
                        ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
                    string dumpPath = MiniDump.Write();

                    if (e.Exception != null)
                    {
                        s_logger.LogErrorException(e.Exception);
                        // This path flushes right after logging; its finally block has no flush
                        // step, unlike the domain handler's.
                        CIwLogManager.LogForceFlush();
                        dumpUnhandledException(e.Exception, dumpPath);
                    }
                    s_isOutputError = false;
                }
            }
            finally
            {
                // Handled=true keeps WPF from treating the exception as unhandled; like the
                // domain handler, this one then ends the process.
                e.Handled = true;
                // Same shutdown sequence as the domain handler, ending in Environment.Exit(1).
                CDtExtendedRequestManager.Stop();
                CDtAnnotationUtility.TerminatePDFL();
                CIwLib.Shutdown();
                CDtDbmUtility.CoUninitialize();
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// クラッシュレポートの作成
        /// </summary>
        /// <param name="i_ex">クラッシュした例外</param>
        /// <param name="i_dumpPath">ダンプファイルへのパス</param>
        private static void dumpUnhandledException(System.Exception i_ex, string i_dumpPath)
        {
            try
            {
                // The report file is named after the process with .rpt, in the temp folder.
                // AppendAllText adds to any existing file, so reports from several crashes
                // accumulate in one file.
                Process myProcess = Process.GetCurrentProcess();

                // クラッシュレポート出力ファイル名
                string reportPath = Path.GetTempPath() +
                     Path.DirectorySeparatorChar + myProcess.ProcessName + ".rpt";

                // The timestamp is formatted with the current thread's culture.
                string header = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture) + Environment.NewLine +
                                " Version    : " + CDtDbmProperties.Version + Environment.NewLine +
                                " DumpPath   : " + i_dumpPath + Environment.NewLine;

                // ヘッダー部を出力
                File.AppendAllText(reportPath, header);

                // ダンプ部を出力
                writeUnhandledException(reportPath, i_ex);
            }
            catch (IOException ioEx)
            {
                // Only I/O, access, unsupported-path and security failures are caught and logged.
                // Anything else leaves this method and reaches the handler's finally block.
                s_logger.LogErrorException(ioEx);
            }
            catch (UnauthorizedAccessException uaEx)
            {
                s_logger.LogErrorException(uaEx);
            }
            catch (NotSupportedException notEx)
            {
                s_logger.LogErrorException(notEx);
            }
            catch (SecurityException secEx)
            {
                s_logger.LogErrorException(secEx);
            }
        }

        /// <summary>
        /// クラッシュレポート（例外部分）を追加で出力
        /// </summary>
        /// <param name="i_filePath">Debugログファイルへのパス</param>
        /// <param name="i_ex">出力する例外</param>
        private static void writeUnhandledException(string i_filePath, System.Exception i_ex)
        {
            // ダンプ部を出力
            string msg = " Source     : " + i_ex.Source + Environment.NewLine +
                         " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine +
                         i_ex.StackTrace + Environment.NewLine + Environment.NewLine;
            // Each exception level is appended as its own block: source, type and message, then
            // the stack trace.
            File.AppendAllText(i_filePath, msg);

            // InnerExceptionが存在する場合は再帰的に出力
            if (i_ex.InnerException != null)
            {
                // Recursion writes one block per inner exception, e.g. an exception wrapping one
                // inner exception writes two blocks, outermost first.
                writeUnhandledException(i_filePath, i_ex.InnerException);
            }
        }
    }
}
