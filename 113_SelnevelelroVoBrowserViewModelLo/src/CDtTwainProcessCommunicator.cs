/*
 * Runs the TWAIN control as a separate executable and talks to it over a named pipe that this
 * process serves. GetPipeStreamReader and GetPipeStreamWriter start the child lazily when none is
 * running or it has exited. At startup they pass the window handle, process ID, locale, caption
 * and resource paths through environment variables, then block until the child connects. The
 * process, pipe server, reader and writer are shared fields that are replaced together on each
 * restart. FinalizeProcessCommunicator ends the child, either with a "KILL" line or by killing it,
 * and releases the pipe; Dispose closes the streams if the pipe is still held.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Interop;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// TWAINコントロールのプロセスとパイプ経由で通信を行う
    /// </summary>
    public class CDtTwainProcessCommunicator : IDisposable
    {
        /** TWAINコントロールの処理種別(走査実行) */
        public const int KIND_EXECUTE = 1;
        /** TWAINコントロールの処理種別(設定ダイアログ実行) */
        public const int KIND_SETTING = 2;

        /// <summary>TWAINコントロールのプロセス名。</summary>
        private const string TWAIN_CONTROLLER_PROCESS_NAME = "elroVo.Common.ScanTwain";

        /// <summary>TWAINプロセスの親プロセスのメインウィンドウハンドル。</summary>
        private Window m_settingInstance;

        /// <summary>TWAINプロセス。</summary>
        private Process m_process;

        /// <summary>TWAINプロセスと通信を行うパイプサーバーストリーム。</summary>
        private NamedPipeServerStream m_pipeServer;

        /// <summary>パイプにデータを書き込むストリームライター。</summary>
        private StreamWriter m_pipeStreamWriter;

        /// <summary>パイプからデータを読み取るストリームリーダー。</summary>
        private StreamReader m_pipeStreamReader;

        /// <summary>Twainコントロールのプロセスを参照する。</summary>
        public Process TwainControlProcess
        {
            // Null until a stream getter first starts the child. After the child exits, the old
            // Process object stays here until the next getter replaces it.
            get { return m_process; }
        }

        /// <summary>選択された走査ドライバ名取得/設定プロパティ。</summary>
        public string SelectScanDriverName
        {
            get;
            set;
        }

        /// <summary>TWAINコントロールの親ウィンドウのポインタを参照/設定する。</summary>
        public int WindowPtr
        {
            get;
            set;
        }

        /// <summary>
        /// TWAINプロセスの親プロセスのメインウィンドウハンドル参照用プロパティ。
        /// </summary>
        /// <returns>メインウィンドウハンドル。</returns>
        public Window SettingInstance
        {
            get { return m_settingInstance; }
        }

        /// <summary>
        /// <para>プロセスが生存中か参照する（ReadOnly）。</para>
        /// </summary>
        public bool IsProcessAlived
        {
            // False when no child was started or it has exited. FinalizeProcessCommunicator checks
            // this before writing to the pipe.
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                if (m_process == null || m_process.HasExited)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// <para>TWAINプロセスの親プロセスのメインウィンドウハンドル指定なしコンストラクタ。</para>
        /// </summary>
        public CDtTwainProcessCommunicator()
        {
        }

        /// <summary>
        /// <para>TWAINプロセスの親プロセスのメインウィンドウハンドル指定コンストラクタ。</para>
        /// </summary>
        /// <param name="i_settingInstance">TWAINプロセスの親プロセスのメインウィンドウハンドル。</param>
        public CDtTwainProcessCommunicator(Window i_settingInstance)
        {
            // The window is used only when the child is started, to pass its native handle. The
            // parameterless constructor leaves it null, so "0" is passed instead.
            m_settingInstance = i_settingInstance;
        }

        /// <summary>
        /// <para>パイプ接続されたストリームを返す。</para>
        /// </summary>
        /// <returns>パイプ接続されたストリームからデータを読み取るストリームリーダー。</returns>
        public StreamReader GetPipeStreamReader()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                                                      + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // The first call, or any call after the child has exited, starts a new child and
                // blocks until it connects. Startup failures surface as CDtScanException.
                createProcessIfNothing();
                // While the child lives, every call returns the same reader; a restart replaces it
                // together with the writer and the pipe.
                return m_pipeStreamReader;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                                                    + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>パイプ接続されたストリームを返す。</para>
        /// </summary>
        /// <returns>パイプ接続されたストリームにデータを書き込むストライムライター。</returns>
        public StreamWriter GetPipeStreamWriter()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                                                      + iW.Common.Library.Log.CIwLogger.GetMethodName());

                createProcessIfNothing();
                // This writer and the reader from GetPipeStreamReader wrap the same pipe, so both
                // belong to the same child run.
                return m_pipeStreamWriter;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                                                    + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>TWAINコントロールを終了する。</para>
        /// </summary>
        /// <param name="i_isNoError">スキャン時にエラーが起こっていないかどうか。</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void FinalizeProcessCommunicator(bool i_isNoError)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                                                      + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // A null pipe server means no child was started or this method already ran; in
                // that case nothing is done beyond logging.
                if (m_pipeServer != null)
                {
                    // Without an earlier error, the child is asked to quit with a "KILL" line. If
                    // writing fails because the pipe broke or was disposed, the method falls back
                    // to killing the child.
                    if (i_isNoError)
                    {
                        try
                        {
                            // 外部的な要因でプロセスが終了している場合を配慮
                            if (IsProcessAlived && m_pipeStreamWriter != null)
                            {
                                m_pipeStreamWriter.WriteLine("KILL");
                            }
                        }
                        catch (IOException ioe)
                        {
                            CDtDefines.Logger.LogErrorException(ioe);
                            // The name check looks for any running process with the controller's
                            // name, not specifically m_process, before Kill is called on
                            // m_process.
                            if (Process.GetProcessesByName(TWAIN_CONTROLLER_PROCESS_NAME).Length != 0 && m_process != null)
                            {
                                m_process.Kill();
                            }
                        }
                        // IOException以外でキル出来ていない場合でもプロセスを殺して終了させる。(TW-0051338)(2020-08-08)
                        catch (ObjectDisposedException ode)
                        {
                            CDtDefines.Logger.LogErrorException(ode);
                            if (Process.GetProcessesByName(TWAIN_CONTROLLER_PROCESS_NAME).Length != 0 && m_process != null)
                            {
                                m_process.Kill();
                            }
                        }
                    }

                    // iWDTだけが終了しプロセスが生き残った場合を考慮しプロセスの存在確認処理を実施する。
                    else
                    {
                        // 特徴的なストリーム接続エラーでない場合は保険でプロセスを殺す処理をいれる
                        if (Process.GetProcessesByName(TWAIN_CONTROLLER_PROCESS_NAME).Length != 0 && m_process != null)
                        {
                            // After an error the child is killed outright, without trying the
                            // pipe.
                            m_process.Kill();
                        }
                    }

                    try
                    {
                        // Disconnect is attempted only on a connected pipe. If the pipe is already
                        // disposed or in a state that rejects the call, this is logged and cleanup
                        // continues.
                        if (m_pipeServer.IsConnected)
                        {
                            m_pipeServer.Disconnect();
                        }
                    }
                    catch (ObjectDisposedException ode)
                    {
                        CDtDefines.Logger.LogErrorException(ode);
                    }
                    catch (InvalidOperationException ioe)
                    {
                        CDtDefines.Logger.LogErrorException(ioe);
                    }

                    // Nulling the field makes a repeat call skip this whole block and makes
                    // Dispose leave the streams alone. Once the old child has exited, the next
                    // getter starts a fresh one with a new pipe.
                    m_pipeServer.Close();
                    m_pipeServer.Dispose();
                    m_pipeServer = null;
                }
            }
            catch (InvalidOperationException ioe)
            {
                // An InvalidOperationException or IOException not caught above, for instance from
                // Kill on an already exited process or from Close, is logged and ends the method,
                // leaving m_pipeServer set.
                CDtDefines.Logger.LogErrorException(ioe);
                return;
            }
            catch (IOException ioe)
            {
                CDtDefines.Logger.LogErrorException(ioe);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                                                    + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>IDisposableインターフェイスを実装する。</para>
        /// </summary>
        public void Dispose()
        {
            // Releases the pipe streams through the overload below. The child process itself is
            // not ended here; FinalizeProcessCommunicator does that.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>プロセスが起動していなかったら起動する。</para>
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void createProcessIfNothing()
        {
            // A living child is reused with its existing pipe and streams; only a missing or
            // exited child triggers a restart.
            if (m_process == null || m_process.HasExited)
            {
                createTwainProcess();
            }
        }

        /// <summary>
        /// <para>TWAINプロセスを起動する</para>
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void createTwainProcess()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                    + iW.Common.Library.Log.CIwLogger.GetMethodName());

            	// The executable lives in the x86 subfolder of the install path, and that folder
            	// also becomes the working directory.
            	string processFileName = CDtBrowserApplicationPathManager.InstallPath + "x86" + Path.DirectorySeparatorChar
                            + "elroVo.Common.ScanTwain.exe";

                ProcessStartInfo processStartInfo = new ProcessStartInfo(processFileName);
                string processWorkingDirectory = CDtBrowserApplicationPathManager.InstallPath + "x86";
                processStartInfo.WorkingDirectory = processWorkingDirectory;
                // Shell execution must be off for the EnvironmentVariables entries below to reach
                // the child; Process.Start rejects environment variables when shell execution is
                // on.
                processStartInfo.UseShellExecute = false;

                // The parent's native window handle is sent as a decimal string, so a handle of
                // 132456 becomes "132456"; without a window the child gets "0".
                if (m_settingInstance != null)
                {
                    IntPtr m_handle = (new WindowInteropHelper(m_settingInstance)).Handle;
                    // EnvironmentVariables starts as a copy of this process's environment. If a
                    // variable with the same name is already set there, Add throws
                    // ArgumentException, which is reported below as code 011.
                    processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_WINDOW_PNT",
                                                              m_handle.ToString());
                }
                else
                {
                    processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_WINDOW_PNT",
                                                              "0");
                }

                // プロセスIDの入力
                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_PROCESS_ID",
                                                          Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture));

                // 現在のロケールが取得できない場合はオリジナルロケールを渡す。
                string localeString = iW.Common.Library.Language.CIwLanguage.GetCurrentLocale().LocaleCode;

                // An empty or null current locale code is replaced by the product's original
                // locale string.
                if (string.IsNullOrEmpty(localeString))
                {
                    localeString = iW.Common.Library.Data.CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
                }

                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_BROWSER_LOCALESTRING",
                                                          localeString);

                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_NEUTRAL_XML_DATA_FOLDER_PATH",
                                                          CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH);

                // 隔離プロセスで、メッセージ再出力時のタイトルを取得する方法が存在しない為、プロダクトコードで取得した物を渡すことにした。
                string caption = getCaption();

                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_COM_COMPANY_AND_APPNAME",
                                                          caption);

                // プロセスパスの入力
                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_ORIGINALLOCALEFILE_PATH",
                                                          iW.Common.Library.Data.CIwAppEnvironment.GetResourcePath("ms_elrovo_browser.xml",
                                                                                                                   iW.Common.Library.Data.RegistryLocaleType.OriginalLocaleString));

                // The type chosen here decides which variant of the message resource file path the
                // child receives, alongside the original-locale path passed just above.
                iW.Common.Library.Data.RegistryLocaleType localeType = getCurrentLocaleType();

                // プロセスパスの入力
                processStartInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_LOCALEFILE_PATH",
                                                          iW.Common.Library.Data.CIwAppEnvironment.GetResourcePath("ms_elrovo_browser.xml",
                                                                                                                   localeType));

                // 無専有競合排除オブジェクト名
                string exclusiveName = CDtBrowserUtility.GetTerminalExclusiveName(iW.Common.Library.Terminal.CDtTerminalManager.DtExclusiveType.NamedPipe, "SELNEVEL_ELROVO_COMMON_SCAN_TWAIN_PIPE");

                //一意なパイプ名(※プロセス毎に生成される事を想定している)
                exclusiveName = exclusiveName + "_" + Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);

                // 初期化
                if (m_pipeServer != null)
                {
                    // A server left over from an earlier, exited child is disposed first, because
                    // it holds the same pipe name.
                    m_pipeServer.Dispose();
                }
                // The name ends with this process's ID, so process 4321 gets the suffix "_4321"
                // and concurrent browser processes use separate pipes. The single-argument
                // constructor opens a two-way pipe with one server instance. It is created before
                // the child starts so the child has something to connect to.
                m_pipeServer = new NamedPipeServerStream(exclusiveName);
                m_process = Process.Start(processStartInfo);
                // Blocks the calling thread until the child connects. The reader and writer are
                // created only after that, so a failed start leaves the previous ones in the
                // fields.
                m_pipeServer.WaitForConnection();
                m_pipeStreamWriter = new StreamWriter(m_pipeServer);
                // AutoFlush sends each WriteLine at once, which the "KILL" request in
                // FinalizeProcessCommunicator relies on.
                m_pipeStreamWriter.AutoFlush = true;
                m_pipeStreamReader = new StreamReader(m_pipeServer);

            }
            // 指定された値が有効な値でない場合
            catch (ArgumentException aex)
            {
                // Each failure type maps to its own error code, 011 to 015, under message
                // MG_IMP_0001. The original exception is only logged; the caller receives a
                // CDtScanException carrying the code.
                CDtDefines.Logger.LogErrorException(aex);

                // 011:TWAIN接続処理に失敗しました | iWID011:Failed connect TWAIN driver. |
                string errorCode = CDtScanException.GetErrorCode("011", DtScanErrorMessageType.Dispaly);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                           CDtScanException.GetModuleId(errorCode),
                                           errorCode);
            }
            // Processからは取得できない場合
            catch (InvalidOperationException ioe)
            {
                // Raised, for instance, when the Process object cannot report its state.
                CDtDefines.Logger.LogErrorException(ioe);

                // 012:TWAIN接続処理に失敗しました | iWID012:Failed connect TWAIN driver. |
                string errorCode = CDtScanException.GetErrorCode("012", DtScanErrorMessageType.Dispaly);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                           CDtScanException.GetModuleId(errorCode),
                                           errorCode);
            }
            catch (IOException ioe)
            {
                // Covers I/O failures while creating, connecting or wrapping the pipe.
                CDtDefines.Logger.LogErrorException(ioe);

                // 013:TWAIN接続処理に失敗しました | iWID013:Failed connect TWAIN driver. |
                string errorCode = CDtScanException.GetErrorCode("013", DtScanErrorMessageType.Dispaly);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                           CDtScanException.GetModuleId(errorCode),
                                           errorCode);
            }
            catch (NotSupportedException nse)
            {
                CDtDefines.Logger.LogErrorException(nse);

                // 014:TWAIN接続処理に失敗しました | iWID014:Failed connect TWAIN driver. |
                string errorCode = CDtScanException.GetErrorCode("014", DtScanErrorMessageType.Dispaly);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                           CDtScanException.GetModuleId(errorCode),
                                           errorCode);
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                // Process.Start raises this when the executable cannot be found or launched.
                CDtDefines.Logger.LogErrorException(we);

                // 015:TWAIN接続処理に失敗しました | iWID015:Failed connect TWAIN driver. |
                string errorCode = CDtScanException.GetErrorCode("015", DtScanErrorMessageType.Dispaly);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                           CDtScanException.GetModuleId(errorCode),
                                           errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                                                    + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>ローカライズ文字列がiMW標準かカスタマイズかを返却します。</para>
        /// </summary>
        /// <returns>ローカライズ文字列がiMW標準かカスタマイズかを区別するタイプ。</returns>
        private static iW.Common.Library.Data.RegistryLocaleType getCurrentLocaleType()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtTwainProcessCommunicator."
                                                      + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // The default is OriginalLocaleString. SelectedLanguageString applies when a selected language exists and
                // differs from the original locale. LocaleString applies only when no language is
                // selected and the local locale differs from the original. A selected language
                // equal to the original gives OriginalLocaleString, whatever LocaleString holds.
                iW.Common.Library.Data.RegistryLocaleType localeType = iW.Common.Library.Data.RegistryLocaleType.OriginalLocaleString;

                iW.Common.Library.Data.CIwProductInfo productInfo = iW.Common.Library.Data.CIwAppEnvironment.GetProductInfo();

                // Equals is an ordinal, case-sensitive comparison. With SelectedLanguageString
                // "en" and OriginalLocaleString "ja" the result is SelectedLanguageString, and
                // "en-US" against "en-us" also counts as different.
                if (!String.IsNullOrEmpty(productInfo.SelectedLanguageString))
                {
                    // iWDT本体で選択したロケールとオリジナルロケールが同じでなければカスタマイズ選択状態としてみなす。
                    if (!productInfo.SelectedLanguageString.Equals(productInfo.OriginalLocaleString))
                    {
                        localeType = iW.Common.Library.Data.RegistryLocaleType.SelectedLanguageString;
                    }
                }
                else
                {
                    // iWDT本体のローカルロケールが存在する場合はカスタマイズ選択状態としてみなす。
                    if (!string.IsNullOrEmpty(productInfo.LocaleString))
                    {
                        // iWDT本体のローカルロケールとオリジナルロケールが同じでなければカスタマイズ選択状態としてみなす。
                        if (!productInfo.LocaleString.Equals(productInfo.OriginalLocaleString))
                        {
                            localeType = iW.Common.Library.Data.RegistryLocaleType.LocaleString;
                        }
                    }
                }

                CDtDefines.Logger.LogComment(15u, "ProductInfo({0})", new object[] { productInfo.ToString() });
                CDtDefines.Logger.LogComment(15u, "CurrentLocaleType({0})", new object[] { localeType.ToString() });

                // Example: SelectedLanguageString empty, LocaleString "fr" and
                // OriginalLocaleString "fr" gives OriginalLocaleString, because the local locale
                // equals the original.
                return localeType;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtTwainProcessCommunicator."
                                                    + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>IDisposable用のデストラクタ。</para>
        /// </summary>
        /// <param name="disposing">trueならDispose(), falseならファイナライザから呼ばれる。</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Only the explicit Dispose path does any work; with disposing false nothing is
            // released.
            if (disposing)
            {
                // Nothing happens once FinalizeProcessCommunicator has nulled m_pipeServer, since
                // it already closed the pipe.
                if (m_pipeServer != null)
                {
                    if (m_pipeStreamWriter != null)
                    {
                        // Closing a StreamWriter also closes the stream it wraps, so the shared
                        // pipe is closed from this point on.
                        m_pipeStreamWriter.Close();
                    }

                    if (m_pipeStreamReader != null)
                    {
                        m_pipeStreamReader.Close();
                    }

                    m_pipeServer.Close();
                }
            }
        }

        /// <summary>
        /// <para>プロダクトコードからタイトル名を取得する。</para>
        /// </summary>
        /// <returns>タイトル名。</returns>
        private String getCaption()
        {
            // Stays empty only if the lookup yields no string; any exception switches to the
            // localized application name.
            String caption = string.Empty;

            // The common glossary dictionary is added before the lookup. TryFindResource returns
            // null instead of throwing when the key is absent, so the catch covers exceptions such
            // as Application.Current being null.
            try
            {
                // gl_elrovo_common.xamlによるGL_COM_COMPANY_AND_APPNAMEが利用できる状況であることを確認しているが、保険として残して置く。
                Library.UI.CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_common.xaml");

                // プロダクトコードからタイトル名(会社ロゴ付)を取得する
                caption = Application.Current.TryFindResource("GL_COM_COMPANY_AND_APPNAME") as string;

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // 取得できない場合、代替となるリソースを利用する
                caption = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
            }

            // May be null when the resource exists but is not a string or is missing, because the
            // as cast and TryFindResource both yield null.
            return caption;
        }
    }
}
