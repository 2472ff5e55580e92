/*
 * Entry point of the child executable. It initializes the shared library, installs a handler for
 * unhandled exceptions, checks that the first argument is present and non-empty, and passes it to
 * CDtDBConnectorForWow64Child, whose constructor runs the whole pipe session. Exceptions caught in
 * Main are only logged. An unhandled exception turns off the system fault dialog, writes a
 * minidump, logs the exception, appends a text report with the full inner-exception chain to a
 * file in the temp folder, force-flushes the log and exits with code 0.
 */
using Selnevel.iW.Common.Library.Debug;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;


namespace Selnevel.elroVo.Editor.Variable.DBConnectiorWow64Exe
{
  /// <summary>
  /// メインクラス
  /// </summary>
  class Program
  {
    /// <summary>
    /// 外部のUnsafemethodを宣言するためのクラスです
    /// </summary>
    internal static class NativeMethods
    {
      /// <summary>
      /// EnumWindowsメソッドの宣言です
      /// </summary>
      internal delegate int EnumWindowsDelegate(IntPtr hWnd, int lParam);

      /// <summary>
      /// FindWindowメソッドの宣言です
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Unicode)]
      internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

      /// <summary>
      /// WMメッセージ送信メソッドの宣言です
      /// </summary>
      [DllImport("user32.dll")]
      internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Windowsを漏れなく取得するメソッドの宣言です
      /// </summary>
      [DllImport("user32.dll")]
      internal static extern int EnumWindows(EnumWindowsDelegate lpEnumFunc, IntPtr lParam);

      /// <summary>
      /// ウィンドウ名を取得するメソッドの宣言です
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Unicode)]
      internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

      /// <summary>
      /// ウィンドウのプロセスIDを取得するメソッドの宣言です
      /// </summary>
      [DllImport("user32.dll")]
      internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int processId);
    }

    /// <summary>
    /// Main関数
    /// </summary>
    /// <param name="args"></param>
    static void Main(string[] args)
    {
      // The handler is registered before the connector starts, so an exception escaping on any
      // thread reaches MyExceptionHandler rather than the default crash path.
      try
      {
        // アプリケーションを初期化する
        Selnevel.iW.Common.Library.Control.CIwLib.Initialize();

        // 未処理例外のハンドラを定義する
        AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(MyExceptionHandler);

        // 引数数の確認
        if (args.Length < 1)
        {
          // A missing or empty argument throws into the catch below, so the process logs the error
          // and returns without opening any pipe.
          throw new CDtArgumentException(CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
        }
        if (String.IsNullOrEmpty(args[0]))
        {
          throw new CDtArgumentException(CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
        }

        // 通信を行うパイプ名取得
        string pipeName = args[0];


        // DBコネクタWOW64と通信を行うパイプを生成
        CDtDBConnectorForWow64Child connector = new CDtDBConnectorForWow64Child(pipeName);
        // The constructor has already run Initialize, the command loop and its own Dispose; this
        // second call finds the connector already released.
        connector.Dispose();
        return;
      }
      catch (Exception e)
      {
        // The error is only logged and Main returns normally, so failures caught here write no
        // dump or report.
        CDtDefines.Logger.LogErrorException(e);
      }
    }

    /// <summary>
    /// ハンドリングされていない例外を処理します。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private static void MyExceptionHandler(object sender, UnhandledExceptionEventArgs args)
    {
      try
      {
        //エラー発生時にメッセージボックスがでないように調整
        ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

        // MiniDump取得
        string strDumpPath = MiniDump.Write();
        // 例外情報取得
        Exception exp = args.ExceptionObject as Exception;
        // ExceptionObject need not be an Exception; in that case nothing is logged or reported,
        // but the finally still flushes and exits.
        if (exp != null)
        {
          CDtDefines.Logger.LogComment(65535u, "MyExceptionHandler occuered");
          CDtDefines.Logger.LogErrorException(exp);
          dumpUnhandledException(exp, strDumpPath);
        }
      }
      finally
      {
        // This runs even when the dump or report step fails, so the flush and the exit with code 0
        // follow any outcome of the try.
        Selnevel.iW.Common.Library.Log.CIwLogManager.LogForceFlush();
        // ハンドリングされていない例外が発生した場合終了させる
        System.Environment.Exit(0);
      }
    }

    /// <summary>
    /// ハンドリングされていない例外のレポートをファイルに書き込みます。
    /// </summary>
    /// <param name="i_exception"></param>
    /// <param name="i_dumpPath"></param>
    private static void dumpUnhandledException(Exception i_exception, string i_dumpPath)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_exception, i_dumpPath);

        // カレントプロセスを取得
        System.Diagnostics.Process Process = System.Diagnostics.Process.GetCurrentProcess();

        string strTempPath = System.IO.Path.GetTempPath();
        // The report is named after the process, e.g. a process named X writes X.rpt in the temp
        // folder, so every crash of that executable appends to one file.
        string strUnhandleHistory = strTempPath + System.IO.Path.DirectorySeparatorChar + Process.ProcessName + ".rpt";

        //バージョン情報を取得
        System.Diagnostics.FileVersionInfo fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);

        // 日付、バージョン、ダンプを出力
        string strUnhandled = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture) + System.Environment.NewLine + " Version    : " + fileVersion.FileVersion + System.Environment.NewLine + " DumpPath   : " + i_dumpPath + System.Environment.NewLine;
        // The header with local time, file version and dump path is appended before the exception
        // chain.
        System.IO.File.AppendAllText(strUnhandleHistory, strUnhandled);

        // 再帰処理にて、例外情報を出力
        writeUnhandledException(strUnhandleHistory, i_exception);
        return;
      }
      catch (System.IO.IOException e)
      {
        // File-related failures while writing the report are logged and swallowed so the handler
        // can still flush and exit; other exception types pass up to the handler's finally.
        CDtDefines.Logger.LogErrorException(e);
      }
      catch (System.UnauthorizedAccessException e)
      {
        CDtDefines.Logger.LogErrorException(e);
      }
      catch (System.NotSupportedException e)
      {
        CDtDefines.Logger.LogErrorException(e);
      }
      catch (System.Security.SecurityException e)
      {
        CDtDefines.Logger.LogErrorException(e);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 再帰処理にて、指定された例外、最後に指定された例外の InnerException までのすべての例外を書き込みます。
    /// </summary>
    /// <param name="i_filePath"></param>
    /// <param name="i_exception"></param>
    private static void writeUnhandledException(string i_filePath, Exception i_exception)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_filePath, i_exception);

        String exception = " Source     : " + i_exception.Source + System.Environment.NewLine + " Exception  : " + i_exception.GetType().FullName + " : " + i_exception.Message + System.Environment.NewLine + i_exception.StackTrace + System.Environment.NewLine + System.Environment.NewLine;
        System.IO.File.AppendAllText(i_filePath, exception);

        if (i_exception.InnerException != null)
        {
          // Recursion walks the InnerException chain, e.g. A wrapping B wrapping C writes A, then
          // B, then C, each as its own block followed by a blank line.
          writeUnhandledException(i_filePath, i_exception.InnerException);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }
  }
}
