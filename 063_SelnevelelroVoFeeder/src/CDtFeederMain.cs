/*
 * Runs the feeder as a WPF application with one serving instance per terminal. A named mutex
 * decides whether this process serves. A later launch only asks the running instance, over IPC
 * remoting, for its process id and brings that process to the front. The serving process registers
 * the IPC channel and the CDtFeederProxy singleton, loads its resources and runs. OnStartup
 * performs the import and upgrade steps. An auto launch then loads feeds before showing anything,
 * while a manual launch shows the window and loads feeds on a BackgroundWorker. Errors become
 * message boxes only for manual launches, and unhandled dispatcher exceptions first write a
 * minidump and a report.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.VisualBasic;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Derives from Application, so OnStartup runs inside app.Run; all state is static because Main
    /// and the event handlers share it.
    /// </summary>
    public class CDtFeederMain : Application
    {
        /// <summary>
        /// Class part of the error codes; with method "01" and detail "001", CreateFullErrorCode
        /// gives 2201001, which the user sees as FED2201001.
        /// </summary>
        private static string CLASS_ID = "22";

        /// <summary>
        /// Exit code for failures: exceptions in Main, a false result from createMutex, and
        /// unhandled dispatcher exceptions.
        /// </summary>
        private const int EXIT_CODE_ERROR = 1;

        /// <summary>
        /// Exit code for ending without a failure dialog: nothing to display, a missing window XML
        /// file, or a logged startup exception.
        /// </summary>
        private const int EXIT_CODE_CANCEL = 2;

        /// <summary>
        /// Set in Main before anything else reads it; ExceptionHandler and dumpUnhandledException
        /// show dialogs only when it is MANUAL.
        /// </summary>
        private static DtFeederLaunchType s_launchType;

        /// <summary>
        /// The single feeder window. ShowMessageBox uses it as the dialog owner, and the
        /// unhandled-exception handler stops closing windows when it reaches it.
        /// </summary>
        private static CDtFeederWindow s_feederWindow;

        private static CDtFeedModels s_feedModels;

        /// <summary>
        /// Created without initial ownership; ownership is taken in waitFeederMutex and released
        /// after app.Run returns.
        /// </summary>
        private static Mutex s_mutex;

        private static string s_feederMutexName;

        /// <summary>
        /// WPF needs its UI thread to be single-threaded apartment, so the attribute must stay on
        /// Main.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            string methodID = "01";
            try
            {
                //Initialize
                CIwLib.Initialize();
                CDtDefines.Logger.LogFunctionStart("CDtFeederMain." + CIwLogger.GetMethodName("Main"));      //⇐APIL⇒函数開始⇐APIL⇒

                //Mutex
                s_launchType = getLaunchType(args);
                // The launch arguments are parsed just before this, so invalid arguments throw
                // into the catch below before any mutex exists.
                if (!createMutex())
                {
                    Environment.ExitCode = EXIT_CODE_ERROR;
                    return;
                }
                // A zero timeout means this test never blocks. A false result means another
                // process holds the mutex, and this launch only activates that instance. If the
                // previous holder ended without releasing, WaitOne throws AbandonedMutexException,
                // but this thread still owns the mutex, so the launch proceeds.
                if (waitFeederMutex())
                {
                    //Feeder用IpcServerChannelを登録
                    string portName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "FeederProcessIpcServerChannelPortName");
                    //Channel名とPort名の変更不可
                    Hashtable _prop = new Hashtable();
                    _prop["portName"] = portName;
                    _prop["exclusiveAddressUse"] = false;
                    IpcServerChannel channel = new IpcServerChannel(_prop, null);
                    ChannelServices.RegisterChannel(channel, false);
                    // Registered as a Singleton well-known type, so every remoting call into this
                    // process is served by one CDtFeederProxy instance.
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(CDtFeederProxy), "CDtFeederProxy", WellKnownObjectMode.Singleton);

                    // Creating the Application instance sets Application.Current, which the
                    // resource and event registrations below rely on.
                    CDtFeederMain app = new CDtFeederMain();
                    //汎用メッセージをリソースセットした場合に実装する
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_feeder.xaml");
                    // Read with an as-cast, so a missing resource gives a null caption rather than
                    // an exception.
                    string caption = Application.Current.TryFindResource("GL_FED_0001_0001") as string;
                    CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_feeder.xml", caption);
                    CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
                    // Registered before Run, so exceptions raised on the UI thread while the
                    // application runs reach currentDispatcherUnhandledException.
                    Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(currentDispatcherUnhandledException);

                    // Blocks until the application shuts down; OnStartup runs inside this call.
                    app.Run();

                    if (s_mutex != null)
                    {
                        // Released on the same thread that took ownership in waitFeederMutex,
                        // which Mutex.ReleaseMutex requires.
                        s_mutex.ReleaseMutex();
                    }
                }
                else
                {
                    //別のインスタンスが存在する場合既存のインスタンスが
                    //最前面になる様にしてプログラムを終了する。
                    sendActivateToExistingObject();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);      //⇐APIL⇒例外の内容をログ出力する。⇐APIL⇒

                // ExceptionHandler shows a message only for manual launches; the Shutdown below
                // then ends the application if one was created.
                ExceptionHandler(e, methodID);

                //アプリケーション終了処理
                if (Application.Current != null)
                {
                    Application.Current.Shutdown(EXIT_CODE_ERROR);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFeederMain." + CIwLogger.GetMethodName("Main"));      //⇐APIL⇒函数終了⇐APIL⇒
                
                //P_ELROVO_040追加
                //Shutdown
                CIwLogManager.LogForceFlush();
                // The forced flush comes before CIwLib.Shutdown, so buffered log entries are
                // written out before the library shuts down.
                CIwLib.Shutdown();
            }
        }

        /// <summary>
        /// Picks a message id from the exception's exact runtime type. Because GetType is compared
        /// for equality, subclasses of the listed types fall through to the final MG_FED_0001
        /// branch. Nothing is shown for auto launches. The inserted text is the module id followed
        /// by the code; for example, it is FED2201001 when Main passes method "01" and e is not a
        /// CIwException.
        /// </summary>
        public static void ExceptionHandler(Exception e, string i_medhodID)
        {
            if (s_launchType == DtFeederLaunchType.MANUAL)
            {
                string errorModuleID = "FED";
                int errorCode = CDtFeederUtility.CreateFullErrorCode(CLASS_ID, i_medhodID, "001");
                // When e is a CIwException, its own module id and return code replace the defaults
                // built from this class and i_medhodID.
                CIwException ex = e as CIwException;
                if (ex != null)
                {
                    //CIwExceptionクラスの場合
                    errorModuleID = ex._ModuleId;
                    errorCode = ex._ReturnCode;
                }

                // A null e comes through the as-cast above as null and gets the generic
                // MG_FED_0001 message.
                if (e == null)
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederRemoteException))
                {
                    ShowMessageBox("MG_FED_0002", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederResourceException))
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederArgumentException))
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederParseException))
                {
                    ShowMessageBox("MG_FED_0003", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederRefHistoryException))
                {
                    ShowMessageBox("MG_FED_0004", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederUrlsException))
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederWebBrowserLaunchException))
                {
                    ShowMessageBox("MG_FED_0005", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederItemNotFoundException))
                {
                    ShowMessageBox("MG_FED_0006", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else if (e.GetType() == typeof(CDtFeederWindowXmlException))
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
                else
                {
                    ShowMessageBox("MG_FED_0001", errorModuleID + Convert.ToString(errorCode, CultureInfo.CurrentCulture));
                }
            }
        }

        /// <summary>
        /// 実行引数に従って、起動の種類を判断する
        /// </summary>
        /// <param name="i_args">起動時の実効引数リスト</param>
        /// <returns>起動の種類</returns>
        private static DtFeederLaunchType getLaunchType(string[] i_args)
        {
            string methodID = "02";
            // A null array or more than two arguments is rejected with code 2202001; a second
            // argument is accepted but never read.
            if (i_args == null || i_args.Length > 2)
            {
                throw new CDtFeederArgumentException("Invalid args parameter error.",
                                              "FED",
                                              CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001"));
            }   
            // No arguments at all counts as a manual launch.
            if (i_args.Length == 0)
            {
                return DtFeederLaunchType.MANUAL;
            }
            // Matching is ordinal and ignores case, so "AUTO" or "Manual" also match; any other
            // first argument throws with code 2202002.
            if (String.Compare("auto", i_args[0], StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DtFeederLaunchType.AUTO;
            }
            else if (String.Compare("manual", i_args[0], StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DtFeederLaunchType.MANUAL;
            }
            throw new CDtFeederArgumentException("Invalid args parameter error.",
                                          "FED",
                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "002"));
        }

        /// <summary>
        /// 既に起動中のインスタンスに対して、前面に表示する通知を行う。
        /// </summary>
        private static void sendActivateToExistingObject()
        {
            // A process id of 0 is treated as unknown, and in that case no window is activated.
            CDtFeederProxy proxy = CDtFeederProxy.GetFeederProxy();
            int id = proxy.GetProcessId();
            if (id != 0)
            {
                // AppActivate brings the window of the process with this id to the front.
                Interaction.AppActivate(id);
            }
        }

        /// <summary>
        /// 指定したメッセージを表示する
        /// </summary>
        /// <param name="i_messageId">メッセージＩＤ</param>
        /// <param name="i_errorCode">エラーコード</param>
        private static void ShowMessageBox(string i_messageId, string i_errorCode = null)
        {
            try
            {
                CDtMessageData messageData;
                // With no window yet, one is built and shown here so the message box has an owner.
                // If building it throws, the error is only logged, and the message is skipped when
                // the check below finds no window.
                if (s_feederWindow == null)
                {
                    try
                    {
                        if (s_feedModels == null)
                        {
                            // LoadFeeds is not called here, so the window receives models that
                            // have not been loaded.
                            createFeedModels();
                        }
                        //初期化
                        createFeederWindow();
                        s_feederWindow.SetFeedModels(s_feedModels);
                        s_feederWindow.Show();
                    }
                    catch (System.Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        //MGの表示に進む
                    }
                }

                messageData = null;
                // Without an error code, the message is fetched with no value to insert.
                if (i_errorCode == null)
                {
                    messageData = CDtBrowserMessageBoxHelper.GetMessageData(i_messageId);
                }
                else
                {
                    messageData = CDtBrowserMessageBoxHelper.GetMessageData(i_messageId, i_errorCode);
                }
                if (s_feederWindow != null)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        s_feederWindow,
                        messageData);
                }
            }
            finally
            {
                // The window is closed in every case, with IsLoading cleared first; under
                // ShutdownMode.OnLastWindowClose, closing the last window ends the application.
                if (s_feederWindow != null)
                {
                    if (s_feederWindow.IsLoading)
                    {
                        s_feederWindow.IsLoading = false;
                    }
                    s_feederWindow.Close();
                }
            }
        }

        /// <summary>
        /// 未処理例外発生時、ダンプを作成しダンプのパスをアプリケーションログに出力する。
        /// </summary>
        /// <param name="i_ex">未処理例外</param>
        /// <param name="i_dumpPath">ダンプのパス</param>
        private static void dumpUnhandledException(Exception i_ex, string i_dumpPath)
        {
            // Only I/O, access, unsupported-path and security exceptions are caught and logged
            // below; any other exception still propagates once the finally block has shown the
            // dialog.
            try
            {
                // The report header holds the local time, then the minidump path.
                string dumpMassage
                    = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture) + Environment.NewLine
                    + Environment.NewLine
                    + " DumpPath   : " + i_dumpPath + Environment.NewLine;
                Process current = Process.GetCurrentProcess();
                // The report is named after the process with an .rpt extension in the temp folder;
                // text is appended, so earlier reports in that file remain.
                string tempFileName = Path.GetTempPath() + Path.DirectorySeparatorChar + current.ProcessName + ".rpt";
                File.AppendAllText(tempFileName, dumpMassage);
                // Appends the exception details, with every inner exception, to the same file.
                writeUnhandledException(tempFileName, i_ex);
            }
            //NIeW落ち防止
            catch (IOException ioe) { CDtDefines.Logger.LogErrorException(ioe); }
            catch (UnauthorizedAccessException uae) { CDtDefines.Logger.LogErrorException(uae); }
            catch (NotSupportedException nse) { CDtDefines.Logger.LogErrorException(nse); }
            catch (System.Security.SecurityException se) { CDtDefines.Logger.LogErrorException(se); }
            finally
            {
                //未処理例外情報の表示を行う
                if (s_launchType == DtFeederLaunchType.MANUAL)
                {
                    // Dispatcher.Invoke runs the dialog on the UI thread and waits for it; because
                    // this sits in finally, a manual launch sees the dialog even when writing the
                    // report failed.
                    Application.Current.Dispatcher.Invoke(() => 
                    {
                        CDtUnhandledExceptionHelper.ShowMessageBox(s_feederWindow);
                    });
                }
            }
        }


        /// <summary>
        /// 未処理例外情報をファイルに出力する。
        /// </summary>
        /// <param name="i_filePath">出力ファイルパス</param>
        /// <param name="i_ex">未処理例外</param>
        private static void writeUnhandledException(string i_filePath, Exception i_ex)
        {
            // Writes the source, full type name, message and stack trace, then recurses into
            // InnerException, so the chain appears outermost first with one block per exception.
            string exceptionMessage
                = " Source     : " + i_ex.Source + Environment.NewLine
                + " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine
                + i_ex.StackTrace + Environment.NewLine
                + Environment.NewLine;
            File.AppendAllText(i_filePath, exceptionMessage);
            if (i_ex.InnerException != null)
            {
                writeUnhandledException(i_filePath, i_ex.InnerException);
            }
        }

        /// <summary>
        /// Returns true whenever the mutex object is constructed. A constructor exception is not
        /// caught here, so it goes to Main's catch, and the end log records result as false.
        /// </summary>
        private static bool createMutex()
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFeederMain." + CIwLogger.GetMethodName("createMutex"));      //⇐APIL⇒函数開始⇐APIL⇒

                s_mutex = createFeederMutex();
                
                result = true;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFeederMain." + CIwLogger.GetMethodName("createMutex"), "result ={0}", result);      //⇐APIL⇒函数終了⇐APIL⇒
            }
        }

        private static Mutex createFeederMutex()
        {
            // initiallyOwned is false, so constructing the mutex never takes ownership;
            // waitFeederMutex does that.
            return new Mutex(false, feederMutexName);
        }

        private static bool waitFeederMutex()
        {
            try
            {
                return s_mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // The previous holder ended without releasing; ownership passes to this thread.
                return true;
            }
        }

        private static string feederMutexName
        {
            get
            {
                // Computed on first use and cached in s_feederMutexName for every later read.
                if (s_feederMutexName == null)
                {
                    s_feederMutexName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex, "Mutex_iWDesktop_Feeder");
                }
                return s_feederMutexName;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            string methodID = "06";
            try
            {
                // Runs up to three data steps in order: import with true, the upgrade of all user
                // data if not yet done, then import with false. It then starts the feed display
                // for the launch type. An exception in any step skips the rest, including the
                // display.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("OnStartup"));      //⇐APIL⇒函数開始⇐APIL⇒

                //インポートとアップグレードのハンドル
                if (CDtImportHandler.IsNeedImport())
                {
                    //インポート処理中はWindowsが落ちないようにする
                    this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    // Explicit shutdown mode keeps the application alive if windows close during
                    // the import; finally restores OnLastWindowClose even when the import throws.
                    try
                    {
                        CDtFeederDataUpgrader.ImportUserData(true);
                    }
                    finally
                    {
                        this.ShutdownMode = ShutdownMode.OnLastWindowClose;
                    }
                }
                // The same explicit-mode guard protects the upgrade, which runs only while
                // CDtUpgradeHandler reports it as not done.
                if (!CDtUpgradeHandler.IsUpgradeDone())
                {
                    //アプグレード処理中はWindowsが落ちないようにする
                    this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    try
                    {
                        CDtFeederDataUpgrader.GetInstance().UpgradeAllUserData();
                    }
                    finally
                    {
                        this.ShutdownMode = ShutdownMode.OnLastWindowClose;
                    }
                }
                if (CDtImportHandler.IsNeedImportApp())
                {
                    //インポート処理中はWindowsが落ちないようにする
                    this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    try
                    {
                        CDtFeederDataUpgrader.ImportUserData(false);
                    }
                    finally
                    {
                        this.ShutdownMode = ShutdownMode.OnLastWindowClose;
                    }
                }
                // An auto launch loads feeds on the UI thread before any window is shown, so
                // nothing appears when there is nothing to display.
                if (s_launchType == DtFeederLaunchType.AUTO)
                {
                    //自動的にFeedデータを確認し、新規フィードがあれば、フィードフォームを表示する
                    //初期化
                    createFeedModels();
                    s_feedModels.LoadFeeds();
                    createFeederWindow();
                    s_feederWindow.SetFeedModels(s_feedModels);
                    // With nothing to display, the window is never shown and the application ends
                    // with exit code 2.
                    if (!s_feederWindow.ContainsDisplayFeedItem())
                    {
                        //何も表示する情報はない場合、
                        //アプリケーションを終了させる
                        Application.Current.Shutdown(EXIT_CODE_CANCEL);
                        return;
                    }
                    s_feederWindow.Show();
                }
                else if (s_launchType == DtFeederLaunchType.MANUAL)
                {
                    //手動でフィードフォームを表示する場合、
                    //フィードフォーム内で自動的にFeedデータを取得するBackgroundworkerをキックする
                    //初期化
                    createFeederWindow();
                    // A manual launch shows the window first, before any models are set; the
                    // worker supplies them later.
                    s_feederWindow.Show();

                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += new DoWorkEventHandler(feedLoadBWDoWorkEventHandler);
                        bw.RunWorkerCompleted +=  new RunWorkerCompletedEventHandler(feedLoadBWRunWorkerCompletedEventHandler);
                        // RunWorkerAsync returns at once; the loaded models or the error arrive
                        // later in feedLoadBWRunWorkerCompletedEventHandler.
                        bw.RunWorkerAsync();
                    }
                }
            }
            catch (CDtFeederWindowXmlException)
            {
                //アプリ初回使用の場合Window.xmlがコピーされない。M2のアプリでありリカバーが無いため、
                //手動でウェブブラウザを立ち上げる場合、例外が発生する。メッセージを表示するのみ、
                //アプリケーションを終了させる。
                if (s_launchType == DtFeederLaunchType.MANUAL)
                {
                    // This message uses CDtMessageBoxHelper with no owner window, and the code
                    // shown is FED2206001.
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FED_0001", new object[] { "FED" + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001") });
                    CDtMessageBoxHelper.ShowMessageBox(messageData);
                }
                // The shutdown runs for both launch types; only the message depends on the launch
                // type.
                Application.Current.Shutdown(EXIT_CODE_CANCEL);
            }
            catch (Exception ex)
            {
                //P_ELROVO_040追加、インポート、アップグレードの例外のハンドル
                if (ex is CDtBrowserImportException || ex is CDtBrowserUpgradeException)
                {
                    //Butonは一つで閉じるメッセージボックス
                    if (!String.IsNullOrEmpty(ex.Message))
                    {
                        // Import and upgrade exceptions show their own message text in a
                        // one-button OK dialog with the feeder caption; an empty message shows
                        // nothing.
                        CDtMessageData messageData = new CDtMessageData();
                        messageData.Message = ex.Message;
                        messageData.Caption = Application.Current.TryFindResource("GL_FED_0001_0001") as string;
                        messageData.MessageId = "None";
                        messageData.ButtonType = "OK";
                        messageData.ImageName = "Information";
                        messageData.DefaultResultValue = "OK";
                        CDtBrowserMessageBoxHelper.ShowMessageBox(messageData);
                    }
                }
                else
                {
                    // Any other startup exception is logged, and the application ends with exit
                    // code 2 without a message.
                    CDtDefines.Logger.LogErrorException(ex);      //⇐APIL⇒例外の内容をログ出力する。⇐APIL⇒
                    Application.Current.Shutdown(EXIT_CODE_CANCEL);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("OnStartup"));      //⇐APIL⇒函数終了⇐APIL⇒
            }
        }

        /// <summary>
        /// Replaces any previous models with a new instance that has not been loaded.
        /// </summary>
        private static void createFeedModels()
        {
            s_feedModels = new CDtFeedModels();
        }

        private static void createFeederWindow()
        {
            s_feederWindow = new CDtFeederWindow();
        }

        /// <summary>
        /// Runs on a worker thread. An exception is stored in e.Result instead of being thrown, so
        /// the completed handler can rethrow it on the UI thread.
        /// </summary>
        private void feedLoadBWDoWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            try
            {
                // s_feedModels is replaced here while the window does not hold it yet; the
                // completed handler passes it to the window.
                createFeedModels();
                s_feedModels.LoadFeeds();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);      //⇐APIL⇒例外の内容をログ出力する。⇐APIL⇒
                e.Result = ex;
            }
        }

        private void feedLoadBWRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            string methodID = "07";
            try
            {
                // A stored exception is rethrown so it goes through the same catch blocks as
                // errors raised further down.
                if (e != null && e.Result != null)
                {
                    Exception ex = e.Result as Exception;
                    throw ex;
                }
                s_feederWindow.SetFeedModels(s_feedModels);//初期化
                // An empty result is signalled by throwing CDtFeederItemNotFoundException, which
                // the catch just below handles.
                if (!s_feederWindow.ContainsDisplayFeedItem())
                {
                    //何も表示する情報はない場合、
                    //メッセージを表示し、
                    //アプリケーションを終了させる。
                    throw new CDtFeederItemNotFoundException();
                }
                // The list view is filled only after the models are set and found to contain
                // something to display.
                s_feederWindow.InitializeListView();
            }
            catch (CDtFeederItemNotFoundException)
            {
                //Feed情報は発見できないので、
                //メッセージを表示し、
                //アプリケーションを終了させる。
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FED_0006", new object[] { "FED" + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001") });
                CDtMessageBoxHelper.ShowMessageBox(messageData);
                Application.Current.Shutdown(EXIT_CODE_CANCEL);
            }
            //未知の例外
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);      //⇐APIL⇒例外の内容をログ出力する。⇐APIL⇒

                // Unknown errors get a message for manual launches, with method "07";
                // ShowMessageBox then closes the feeder window.
                ExceptionHandler(ex, methodID);
            }
        }

        private static void currentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Exceptions that CheckIgnoreUnhandledException accepts are marked handled, and the
            // application keeps running.
            if (CDtBrowserCheckUtility.CheckIgnoreUnhandledException(e.Exception))
            {
                e.Handled = true;
                return;
            }

            try
            {
                // The error mode is set before the dump is written, so the system fault dialog is
                // suppressed.
                ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
                string dumpPath = MiniDump.Write();

                // エラーログを出力する。
                if (e.Exception != null)
                {
                    // The log is flushed at once because the process may be killed further down.
                    if (CDtDefines.Logger != null)
                    {
                        CDtDefines.Logger.LogErrorException(e.Exception);
                        CIwLogManager.LogForceFlush();
                    }
                    dumpUnhandledException(e.Exception, dumpPath);
                }
            }
            finally
            {
                // Marked handled in every case, so WPF does not end the process itself; the code
                // below decides how it ends.
                e.Handled = true;

                try
                {
                    //Applicationが所有する全ウィンドウを閉じる
                    if (Application.Current.Windows != null)
                    {
                        //画面が開いている場合、全ての開いている画面を閉じる
                        for (int i = Application.Current.Windows.Count - 1; i >= 0 ; i--)
                        {
                            // Windows are closed from the highest index down, so removing a closed
                            // window does not shift the ones not yet visited. The loop stops at
                            // the feeder window, leaving it and every earlier window open. If
                            // s_feederWindow is null, Equals never matches and all windows are
                            // closed.
                            Window window = Application.Current.Windows[i];
                            if (window.Equals(s_feederWindow))
                            {
                                break;
                            }
                            window.Close();
                        }
                    }
                }
                finally
                {
                    // If more than one window remains, the current process is killed outright;
                    // otherwise the application shuts down with exit code 1.
                    if (Application.Current.Windows != null && Application.Current.Windows.Count > 1)
                    {
                        //プロセスを直接的に削除する。
                        Process feederProcess = Process.GetCurrentProcess();
                        if (feederProcess != null && !feederProcess.HasExited)
                        {
                            feederProcess.Kill();
                        }
                    }
                    else
                    {
                        Application.Current.Shutdown(EXIT_CODE_ERROR);
                    }
                }
            }
        }
    }
}
