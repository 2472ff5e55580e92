using Selnevel.iW.Common.Library.Data;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Security;
using Selnevel.iW.Common.Library.Log;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// TaskTrayで利用されるUtility関数群
    /// </summary>
    public static class CDtTaskTrayUtility
    {
        /// <summary>
        /// 共通ファイルパスを取得する
        /// </summary>
        public static readonly string COMMON_APPDATA_DIRECTORY_PATH = CIwAppEnvironment.GetCommonAppDataPath("TaskTray", LocaleType.Neutral) + "\\";

        /// <summary>
        /// ローカルファイルパスを取得する
        /// </summary>
        public static readonly string LOCAL_APPDATA_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\";

        /// <summary>
        /// アプリケーションアイコンのファイル名
        /// </summary>
        private const string APPICON_FILENAME = "Images\\dt_document_monitor.ico";

        /// <summary>
        /// アプリケーションアイコンのビットマップ内容
        /// </summary>
        private static BitmapSource s_appIconBitmapSource = null;

        /// <summary>
        /// 省略記号
        /// </summary>
        private const string ellipsisString = "...";

        /// <summary>
        /// Screen saverが起動しているかの取得（SPI_GETSCREENSAVERRUNNING）
        /// </summary>
        private const int SPI_GETSCREENSAVERRUNNING = 0x0072;

        /// <summary>
        /// Browserのプロセス名
        /// </summary>
        private const string BROWSER_PROCESS_NAME = "elroVo.Browser.MainBrowser";

        /// <summary>
        /// システム設定情報ファイルロック用のオブジェクトを参照する
        /// </summary>
        public static object SystemSettingXmlDocumentLockObject
        {
            // Every call returns the same object, created once by the static field initializer, so
            // code that locks on it is serialized against all other code locking on it.
            get { return s_systemSettingXmlDocumentLockObject; }
        }

        /// <summary>
        /// システム設定情報ファイルロック用のオブジェクト
        /// </summary>
        private static object s_systemSettingXmlDocumentLockObject = new object();

        /// <summary>
        /// ネイティブメソッドの宣言用クラス
        /// </summary>
        internal static class NativeMethods
        {
            /// <summary>
            /// Screen saverが起動しているかの取得（SystemParametersInfo）
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
            public static extern int SystemParametersInfo(int uAction, int uParam, ref int lpvParam, int fuWinIni);
        }

        /// <summary>
        /// 引数で指定された、ファイル名とデータを格納する場所を元に、BitmapImageを作る
        /// </summary>
        /// <param name="filePath">ファイル名</param>
        /// <param name="bitmapImage">データを格納する場所</param>
        public static void  CreateImage(string filePath, BitmapImage bitmapImage)
        {
            try
            {
                // A null target is ignored. Otherwise BeginInit must come before UriSource is set
                // and EndInit after it, because a BitmapImage only takes its source inside that
                // pair.
                if (bitmapImage != null)
                {
                    bitmapImage.BeginInit();
                    // RelativeOrAbsolute accepts both a full path and a relative one, so a
                    // relative filePath does not throw here.
                    bitmapImage.UriSource = new Uri(filePath, UriKind.RelativeOrAbsolute);
                    bitmapImage.EndInit();
                    // Freezing makes the finished image read-only, which lets it be used from
                    // threads other than the one that created it.
                    bitmapImage.Freeze();
                }
            }
            catch (ArgumentException e)
            {
                // Load errors of these three types are logged and swallowed, and the method
                // returns normally.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UriFormatException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }

        }

        /// <summary>
        /// アプリケーションアイコンを取得する
        /// </summary>
        /// <returns>アプリケーションアイコンを返す</returns>
        public static BitmapSource GetAppIconSource()
        {
            try
            {
                // The icon file is read only on the first successful call. Later calls return the
                // cached BitmapSource without touching the file.
                if (s_appIconBitmapSource == null)
                {
                    s_appIconBitmapSource = BitmapFrame.Create(new Uri(COMMON_APPDATA_DIRECTORY_PATH + APPICON_FILENAME, UriKind.RelativeOrAbsolute));
                }
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Leaving the cache null after a failure means the next call tries the load again;
                // this call returns null.
                s_appIconBitmapSource = null;
            }
            catch (UriFormatException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                s_appIconBitmapSource = null;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                s_appIconBitmapSource = null;
            }
            
            return s_appIconBitmapSource;
        }

        /// <summary>
        /// アプリケーションアイコンを取得する
        /// </summary>
        /// <param name="i_width">横幅</param>
        /// <param name="i_height">縦幅</param>
        /// <returns>アプリケーションアイコンを返す</returns>
        public static BitmapSource GetAppIconSource(int i_width,int i_height)
        {
            try
            {
                // This overload does not use the cache: every call passes the same file path and
                // the requested size to CDtBrowserImageUtility.GetIcon. Only IOException is
                // caught, and it yields null.
                return CDtBrowserImageUtility.GetIcon(COMMON_APPDATA_DIRECTORY_PATH + APPICON_FILENAME, i_width, i_height);
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
        }

        /// <summary>
        /// アプリケーション名を取得する
        /// </summary>
        /// <returns>アプリケーション名を返す</returns>
        public static string GetAppName()
        {
            string appName = null;
            try
            {
                // FindResource throws when the key is missing, which reaches the catch and returns
                // null. The as cast also gives null when the resource exists but is not a string.
                appName = Application.Current.FindResource("GL_TDM_DOCUMENTMONITOR_APPNAME") as string;
                return appName;
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return appName;
            }
        }

        /// <summary>
        /// Screen saverが動作しているかを取得する
        /// </summary>
        /// <returns>True:動作している／False:動作していない</returns>
        public static bool IsScreenSaverRunning()
        {
            // The -1 start value is only a placeholder; it is read only after the call reports
            // success.
            int isRuning = -1;
            // A nonzero return means the call succeeded and filled isRuning. A failed call falls
            // through and is reported as not running.
            if(NativeMethods.SystemParametersInfo(SPI_GETSCREENSAVERRUNNING, 0, ref isRuning, 0) != 0)
            {
                // Any nonzero value counts as running, not only 1.
                if (isRuning == 0)
                {
                    return false;
                }
                    
                return true;
            }

            return false;
        }

        /// <summary>
        /// アクセスキー文字(_)をフォーム用のアクセスキー文字(&amp;)に変換する
        /// </summary>
        /// <param name="str">対象文字列</param>
        /// <returns>変換後文字列</returns>
        public static string ConvertAccesTextForForm(string str)
        {
            string changeStr = null;

            try
            {
                if (str != null)
                {
                    // Every underscore is replaced, not only the first: "_File_Open" becomes
                    // "&File&Open". A null input stays null.
                    changeStr = str.Replace("_", "&");
                }

                return changeStr;
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return changeStr;
            }
        }

        /// <summary>
        /// 省略して表示出力
        /// </summary>
        /// <param name="target">対象文字列</param>
        /// <param name="targetLength">表示する最大の長さ</param>
        /// <returns>省略後の文字列</returns>
        public static string EliipseString(string target, int targetLength)
        {
            // Null and empty strings come back unchanged.
            if (string.IsNullOrEmpty(target))
            {
                return target;
            }

            //省略記号の分だけ長さを減らす
            int countLength = targetLength - ellipsisString.Length;     
            // A targetLength below the three-character ellipsis returns an empty string even when
            // target would fit, because this check runs before the length comparison. For example,
            // ("ab", 2) returns "".
            if (countLength < 0)
            {
                return string.Empty;
            }

            if (target.Length > targetLength)
            {
                // Example: "abcdefghij" with targetLength 8 gives countLength 5 and returns
                // "abcde...", exactly 8 characters. With targetLength 3, any longer string becomes
                // just "...".
                return target.Substring(0, countLength) + ellipsisString;
            }

            return target;
        }

        /// <summary>
        /// iW.Browserを起動する
        /// </summary>
        [SecurityCritical]
        internal static void RunBrowser()
        {
            try
            {
                // Start and end of the call are logged. The end entry is written in finally, so it
                // appears even when an exception is rethrown.
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                string moduleName = "elroVo.Browser.MainBrowser.exe";
                // Waits up to 60000 ms for the started process to become idle for input. The
                // method continues whether that wait completed or timed out.
                Process.Start(CIwAppEnvironment.GetInstallPath() + moduleName).WaitForInputIdle(60000);
            }
            catch (IOException e)
            {
                // Each caught exception is logged and then rethrown with a bare throw, so the
                // caller still receives the original exception and stack trace.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (ObjectDisposedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// elroVo_Browserを起動する
        /// （ドキュメント表示モードで起動する）
        /// </summary>
        /// <param name="filePath">起動対象のフィルパス</param>
        /// <param name="b_IsFolder">起動対象のフィルパスがフォルダの場合True</param>
        /// <returns>Proccessの終了コード</returns>
        [SecurityCritical]
        internal static int RunBrowser(string filePath, bool b_IsFolder)
        {
            int exitCode = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "filePath:{0}", filePath);

                ProcessStartInfo processInfo = new ProcessStartInfo();

                processInfo.FileName = CIwAppEnvironment.GetInstallPath() + "elroVo.Browser.MainBrowser.exe";

                //引数の区切りを変えられないよう引用符を取り除く
                if (filePath != null)
                {
                    // For example, a path containing "a".pdf becomes a.pdf before being wrapped in
                    // quotes below.
                    filePath = filePath.Replace("\"", string.Empty);
                }

                // /c is passed for a folder and /a for a file. A null filePath concatenates as
                // empty, giving /c "" or /a "".
                if (b_IsFolder)
                {
                    processInfo.Arguments = "/c " + "\"" + filePath + "\"";
                }
                else
                {
                    processInfo.Arguments = "/a " + "\"" + filePath + "\"";
                }

                Process browserProcess = getBrowserProcess();

                // StartInfo must be assigned before Start, since getBrowserProcess returns a
                // Process with nothing to launch.
                browserProcess.StartInfo = processInfo;

                //processの前段では、Browserが起動しているかを確認する
                bool exists = isBrowserExist();

                //Browserの起動に成功＆Browserが既に起動している場合は、プロセス終了コードを取得
                if (browserProcess.Start() && exists)
                {
                    // exists was read before Start, so it reflects an instance that was already
                    // running, not the one just launched; read afterwards, the new process would
                    // count itself. Start is evaluated first, so the process launches either way.
                    // The wait is 10.0 * 1000 = 10000 ms, and on timeout only a warning is logged
                    // and exitCode stays 0.
                    if (browserProcess.WaitForExit((int)(10.0 * 1000)))
                    {
                        exitCode = browserProcess.ExitCode;
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                            , "Browser process exit code={0}"
                            , exitCode
                            );
                    }
                    else
                    {
                        CDtDefines.Logger.LogWarning("Browser process response timeout");
                    }
                }

                // Returns 0 when no earlier instance existed, when the wait timed out, or when the
                // process actually exited with 0.
                return exitCode;

            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (ObjectDisposedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "exitCode={0}", exitCode);
            }
        }

        /// <summary>
        /// iW.Browserを起動する（フォルダ選択モードで起動する）
        /// </summary>
        /// <param name="filePath">起動対象のフィルパス</param>
        /// <returns>Proccessの終了コード</returns>
        [SecurityCritical]
        internal static int RunBrowserWorkingFolder(string filePath)
        {
            int exitCode = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "filePath:{0}", filePath);

                // Null or empty returns 0 without starting anything, and the finally block still
                // logs the end.
                if (string.IsNullOrEmpty(filePath))
                {
                    return exitCode;
                }

                //パス調整
                if (filePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // TrimEnd removes every trailing separator, so C:\Work\\ becomes C:\Work. The
                    // alternate separator is checked only when the path does not end with the
                    // primary one.
                    filePath = filePath.TrimEnd(Path.DirectorySeparatorChar);
                }
                else if (filePath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    filePath = filePath.TrimEnd(Path.AltDirectorySeparatorChar);
                }

                //引数の区切りを変えられないよう引用符を取り除く
                filePath = filePath.Replace("\"", string.Empty);

                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = CIwAppEnvironment.GetInstallPath() + "elroVo.Browser.MainBrowser.exe";
                processInfo.Arguments = "/b " + "\"" + filePath;

                Process browserProcess = getBrowserProcess();

                browserProcess.StartInfo = processInfo;

                //processの前段では、Browserが起動しているかを確認する
                bool exists = isBrowserExist();

                //Browserの起動に成功＆Browserが既に起動している場合は、プロセス終了コードを取得
                if (browserProcess.Start() && exists)
                {
                    // Same rule as the other overload: the 10000 ms wait happens only when an
                    // instance was running before this Start call.
                    if (browserProcess.WaitForExit((int)(10.0 * 1000)))
                    {
                        exitCode = browserProcess.ExitCode;
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                            , "Browser process exit code={0}"
                            , exitCode
                            );
                    }
                    else
                    {
                        CDtDefines.Logger.LogWarning("Browser process response timeout");
                    }
                }

                return exitCode;

            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (ObjectDisposedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "exitCode={0}", exitCode);
            }
        }

        /// <summary>
        /// Browser起動中のProccessが有るかを確認する
        /// </summary>
        /// <returns>TRUE=Browserが起動している/ FALSE=Browserが起動していない</returns>
        private static bool isBrowserExist()
        {
            bool exists = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // The name has no .exe extension, matching how GetProcessesByName expects process
                // names. One or more matches sets exists to true.
                Process[] browserProcess = Process.GetProcessesByName(BROWSER_PROCESS_NAME);

                if (browserProcess.Length != 0)
                {
                    //browserは起動している
                    exists = true;
                }

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                            , "Browser exists :{0}"
                            , exists.ToString()
                            );

                return exists;

            }
            catch (InvalidOperationException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // An InvalidOperationException is logged and reported as no running instance.
                return exists;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// BrowserのProccess情報を取得する
        /// </summary>
        /// <returns>Browserのprocess情報</returns>
        private static Process getBrowserProcess()
        {
            // Creates a fresh Process with no StartInfo and no running process behind it. Callers
            // fill StartInfo and then call Start.
            return new Process();
        }

        /// <summary>
        /// メッセージを表示する（所有者なし）
        /// </summary>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージに埋め込む値（エラーコードなど）</param>
        /// <returns>「はい」または「OK」で閉じられた場合 true</returns>
        public static bool ShowMessageBox(string i_messageId, params object[] i_args)
        {
            // Only whether the user accepted is returned; the full result object is not passed
            // back to the caller.
            return isAccepted(CDtMessageBoxHelper.ShowMessageBox(false, i_messageId, i_args));
        }

        /// <summary>
        /// メッセージを表示する
        /// </summary>
        /// <param name="i_owner">所有者ウィンドウ</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージに埋め込む値（エラーコードなど）</param>
        /// <returns>「はい」または「OK」で閉じられた場合 true</returns>
        public static bool ShowMessageBox(Window i_owner, string i_messageId, params object[] i_args)
        {
            return isAccepted(CDtMessageBoxHelper.ShowMessageBox(i_owner, false, i_messageId, i_args));
        }

        /// <summary>
        /// 用意されたメッセージを表示する
        /// </summary>
        /// <param name="i_messageData">メッセージ</param>
        /// <returns>「はい」または「OK」で閉じられた場合 true</returns>
        public static bool ShowMessageBox(CDtMessageData i_messageData)
        {
            return isAccepted(CDtMessageBoxHelper.ShowMessageBox(i_messageData));
        }

        /// <summary>
        /// 表示結果が肯定か
        /// </summary>
        private static bool isAccepted(CDtMessageBoxResultData i_result)
        {
            // A null result counts as not accepted. Yes and OK return true, and every other
            // MessageResult value returns false.
            return i_result != null
                && (i_result.MessageResult == DtMessageResult.Yes || i_result.MessageResult == DtMessageResult.OK);
        }

        /// <summary>
        /// インストールされているプリンタの数を取得する
        /// </summary>
        /// <returns>プリンタの数</returns>
        public static int GetNumberOfInstalledPrinters()
        {
            // Reads the installed printer list through System.Drawing.Printing on every call and
            // returns 0 when none are installed.
            return System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count;
        }

        /// <summary>
        /// 末尾の空白を取り除く（null はそのまま）
        /// </summary>
        /// <param name="i_value">文字列</param>
        /// <returns>末尾の空白を取り除いた文字列</returns>
        public static string TrimEndSpace(string i_value)
        {
            // TrimEnd with no arguments strips all trailing whitespace, not only spaces: "abc
            // \t\r\n" becomes "abc". Leading whitespace is kept.
            return (i_value == null) ? null : i_value.TrimEnd();
        }

        /// <summary>
        /// ターゲット定義に関する警告メッセージを一度だけ表示する
        /// </summary>
        internal static void ShowRetrieveTargetDifinitionMessage()
        {
            // Once the flag is true, later calls return without showing anything, so the warning
            // appears at most once while the flag stays set.
            if (DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage)
            {
                return;
            }

            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0009", "TDM600006");
            // The flag is set only after the message box call returns. If showing the box throws,
            // the flag stays false and the next call tries again.
            DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = true;
        }
    }
}
