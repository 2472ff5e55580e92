/*
 * Hosts the WPF preview process: Main blocks a second instance with a mutex, records the file
 * version, sets the UI culture and render mode, hooks the unhandled-exception handlers and runs
 * the Application with explicit shutdown. On Startup, Initialize opens an IPC remoting server
 * channel that exposes a singleton remote object, and starts a background thread that checks every
 * ten seconds whether the process may end. The browser preview and the search preview each get
 * their own STA thread with its own Dispatcher and CDtWebBrowserPreviewManager, and two status
 * fields control when those threads may be created or ended. Shutdown closes both managers, stops
 * both dispatchers and then shuts down the Application, after which Main's finally unregisters the
 * channel and releases the mutex. The first unhandled exception writes a minidump and a text
 * report, and a shared flag makes sure this happens only once.
 */
namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Security;
    using System.Security.Permissions;
    using System.Security.Principal;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Library.Debug;
    using Selnevel.iW.Common.Library.Control;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Language;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Common.Library.Rendering;
    using Selnevel.iW.Common.Library.Terminal;
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// クライアントサーバープラットフォームクラス
    /// </summary>
    public class CDtWebBrowserPreviewMain : Application
    {
        #region プライベート変数

        /// <summary>
        /// Version
        /// </summary>
        private static string s_version = null;

        /// <summary>
        /// エラー出力可否
        /// </summary>
        private static bool s_isOutputError = true;

        /// <summary>
        /// 二重起動防止pMutex
        /// </summary>
        private static Mutex s_mutex;

        /// <summary>
        /// BorwserProcessMonitorThread
        /// </summary>
        private static Thread s_browserProcessMonitorThread;

        /// <summary>
        /// CDtWebBrowserPreviewMain正常終了フラグ
        /// </summary>
        private static bool s_startupedWebBrowserPreviewMain = false;

        /// <summary>
        /// ブラウザプレビュー処理用スレッドのディスパッチャ
        /// </summary>
        private static Dispatcher s_dispatcherForBrowser = null;

        /// <summary>
        /// 検索プレビュー処理用スレッドのディスパッチャ
        /// </summary>
        private static Dispatcher s_dispatcherForSearch = null;

        /// <summary>
        /// ブラウザプレビュー処理用スレッドのステータス
        /// </summary>
        private static DtPreviewThreadStatus s_browserPreviewThreadStatus = DtPreviewThreadStatus.None;

        /// <summary>
        /// 検索プレビュー処理用スレッドのステータス
        /// </summary>
        private static DtPreviewThreadStatus s_searchPreviewThreadStatus = DtPreviewThreadStatus.None;

        #region Remote
        /// <summary>
        /// リモート通信サーバチャンネル
        /// </summary>
        private static IChannel s_serverChannel = null;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object s_lockObject = new object();
        #endregion Remote

        #endregion プライベート変数

        #region プロパティ
        /// <summary>
        /// DispatcherForBrowser プロパティの取得、設定を行います。
        /// </summary>
        public static Dispatcher DispatcherForBrowser
        {
            // Assigned by the thread that StartBrowserDispatcher creates, once that thread's
            // Dispatcher exists. StartBrowserDispatcher polls this value until it is non-null, and
            // endBrowserWindowPreview sets it back to null, so null means the thread has not
            // started yet or has already been ended.
            get { return s_dispatcherForBrowser; }
            set { s_dispatcherForBrowser = value; }
        }

        /// <summary>
        /// DispatcherForSearch プロパティの取得、設定を行います。
        /// </summary>
        public static Dispatcher DispatcherForSearch
        {
            // Assigned by the thread that StartSearchDispatcher creates, right after
            // SetLocalizeData and just before Dispatcher.Run. StartSearchDispatcher polls this
            // value, endSearchWindowPreview clears it, and shutdownWebBrowserPreview uses it to
            // run the search manager's close on that thread.
            get { return s_dispatcherForSearch; }
            set { s_dispatcherForSearch = value; }
        }

        /// <summary>
        /// PreviewManagerForBrowser プロパティの取得、設定を行います。
        /// </summary>
        public CDtWebBrowserPreviewManager PreviewManagerForBrowser
        {
            // Created inside DispatcherForBrowser.Invoke, so the manager and whatever WPF objects
            // it builds belong to the browser preview thread. shutdownWebBrowserPreview calls its
            // CloseEventHandler, and the browser ShutdownStarted handler closes its
            // TempPreviewWindow.
            get;
            set;
        }

        /// <summary>
        /// PreviewManagerForSearch プロパティの取得、設定を行います。
        /// </summary>
        public CDtWebBrowserPreviewManager PreviewManagerForSearch
        {
            // Created on the search preview thread through DispatcherForSearch.Invoke.
            // shutdownWebBrowserPreview marshals its CloseEventHandler back onto that thread,
            // because objects owned by a WPF dispatcher have to be used from the thread that owns
            // it.
            get;
            set;
        }

        /// <summary>
        /// DefaultCursor プロパティの取得を行います。
        /// </summary>
        public Cursor DefaultCursor
        {
            // Set only in Main, from Mouse.OverrideCursor as it stands before Run, which gives
            // other code the starting override cursor to restore later.
            get;
            private set;
        }

        #endregion プロパティ

        #region Main
        /// <summary>
        /// メイン処理
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Declared outside the try, but Main uses it only inside the try, to configure and run
            // the application.
            CDtWebBrowserPreviewMain browserPreviewMain = null;
            try
            {
                // ICCの初期化
                CIwLib.Initialize();

                // Start and end markers go through the shared Logger; the end marker in the
                // finally is written only when Logger is not null.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                CDtDefines.Logger.LogCommand(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName(), "ProcessStart");
                
                // 二重起動チェック
                if (IsRunningWebBrowserPreview() == true)
                {
                    // A second instance leaves here, but the finally still runs: Finish finds no
                    // channel, and ReleaseMutex on a mutex this thread never acquired throws
                    // ApplicationException, which terminateRemoteService catches before it closes
                    // the handle.
                    return;
                }

                // Constructing the Application sets Application.Current, which the handler hookup
                // below and every later Current lookup depend on.
                browserPreviewMain = new CDtWebBrowserPreviewMain();

                // The version comes from the executing assembly's file version resource.
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                // When the assembly has no file location, s_version stays null and the report
                // written by dumpUnhandledException shows an empty Version field.
                if (asm != null && !string.IsNullOrEmpty(asm.Location))
                {
                    // GetVersionInfo reads the version resource of the file on disk at
                    // asm.Location.
                    System.Diagnostics.FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(asm.Location);
                    if (fileInfo != null)
                    {
                        // Kept in a static field so the exception report can include it without
                        // reading the file again.
                        s_version = fileInfo.FileVersion;
                    }
                }

                // ローカライズは本プロセスの継承はないので、アプリケーション固有のデータだけ渡す
                SetLocalizeData();

                // グラフィックアクシスを取得
                RenderingManager.DtRenderMode renderMode = RenderingManager.RenderSetting();

                // ソフトウェアレンダリングなら
                if (RenderingManager.DtRenderMode.SoftwareOnly.Equals(renderMode))
                {
                    // Setting this for the whole process forces WPF software rendering, and it has
                    // to happen before Run so that it applies to the first frame.
                    RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                }

                // 未処理例外ハンドラを設定
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(currentDomainUnhandledExceptionHandler);
                // Application.Current is the instance created above, so its dispatcher's unhandled
                // exceptions go to currentDispatcherUnhandledException.
                Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(currentDispatcherUnhandledException);

                // 起動イベント
                browserPreviewMain.Startup += new System.Windows.StartupEventHandler(webBrowserPreviewMainStartupEventHandler);
                // Captured before Run, while Main is still on the startup thread.
                browserPreviewMain.DefaultCursor = Mouse.OverrideCursor;

                // 全てのウィンドウが終了したら、本体プロセスの終了処理だけで、終了できるようにする
                browserPreviewMain.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

                // ご本人登場
                browserPreviewMain.Run();
            }
            catch (Exception ex)
            {
                // Every logging call in this catch and in the finally checks for a null Logger, so
                // a missing logger cannot raise a second exception out of the handler.
                if (CDtDefines.Logger != null)
                {
                    // Exceptions that escape construction, setup or Run end up here after they are
                    // logged.
                    CDtDefines.Logger.LogErrorException(ex);
                }

                // s_isOutputError is shared with the three unhandled-exception handlers, so only
                // the first failure, whichever path catches it, writes a minidump and a report.
                if (s_isOutputError == true)
                {
                    // プロセスダンプ取得
                    string dumpPath = MiniDump.Write();
                    // The report is appended beside the dump path that MiniDump.Write returned.
                    dumpUnhandledException(ex, dumpPath);
                    // Cleared so that later failures do not write further dumps.
                    s_isOutputError = false;
                }
            }
            finally
            {
                // Runs on every exit path, including the duplicate-start return, to unregister the
                // IPC channel and release and close the mutex.
                terminateRemoteService();

                if (CDtDefines.Logger != null)
                {
                    // Written before the flush below, so the end marker is actually flushed.
                    CDtDefines.Logger.LogCommand(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName(), "ProcessEnd");
                    // Builds the method name through reflection instead of
                    // CIwLogger.GetMethodName, giving the same Type.Method form.
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

                // ログ出力の強制フラッシュ命令
                CIwLogManager.LogForceFlush();

                // ICCの開放
                CIwLib.Shutdown();
            }
        }

        #endregion Main

        #region 起動オプション処理

        /// <summary>
        /// 起動イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">起動イベントオプション</param>
        private static void webBrowserPreviewMainStartupEventHandler(object sender, StartupEventArgs e)
        {
            // No catch here: an exception from Initialize propagates out of the Startup event
            // after the flag has been set.
            try
            {
                // A named performance marker for the start of preview initialisation.
                CDtDefines.Logger.LogPerformance(@"#MeasuringPoint_StartWebBrowserPreview");

                //初期化
                Initialize();
            }
            finally
            {
                // 致命的なエラーではないのでfinallyでフラグを立てる
                s_startupedWebBrowserPreviewMain = true;
            }
        }

        #endregion 起動オプション処理

        #region 初期処理

        /// <summary>
        /// 初期化
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public static void Initialize()
        {
            // Any failure is logged and rethrown, so the caller sees that the channel or the
            // monitor thread is missing.
            try
            {
                // Start and end markers bracket the whole method, including the failure path.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                {
                    // The same lock as Finish, so registering and unregistering s_serverChannel
                    // cannot interleave.
                    lock (s_lockObject)
                    {
                        // IPC通信用サーバチャネルの生成
                        string portName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "WebBrowserPreviewIpcServerChannelPortName");

                        // Hashtable of IpcServerChannel properties: portName is the
                        // terminal-specific pipe name, exclusiveAddressUse false means the channel
                        // does not claim exclusive use of that name, and authorizedGroup names the
                        // account allowed to connect.
                        IDictionary dictionary = new Hashtable();
                        // The IPC port name that clients must use to reach the remote object.
                        dictionary["portName"] = portName;
                        // Lets the channel open a pipe name that another instance may also use.
                        dictionary["exclusiveAddressUse"] = false;
                        // The identity is disposed as soon as its Name has been copied into the
                        // dictionary.
                        using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                        {
                            // 接続は実行ユーザー自身のプロセスに限定する
                            dictionary["authorizedGroup"] = identity.Name;
                        }
                        // A null sink provider makes the channel use the default remoting
                        // formatter sinks.
                        s_serverChannel = new IpcServerChannel(dictionary, null);
                        // The second argument false turns off channel-level security for the
                        // registration.
                        ChannelServices.RegisterChannel(s_serverChannel, false);

                        // Remoteの参照を取れるようにサーバをリモートに登録する
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(CDtWebBrowserPreviewRemoteObject), "CDtWebBrowserPreviewRemoteObject", WellKnownObjectMode.Singleton);

                        // ブラウザプロセスの監視スレッドを開始する
                        s_browserProcessMonitorThread = new Thread(checkBrowserProcess);
                        // The name shows up in debuggers and thread dumps.
                        s_browserProcessMonitorThread.Name = "BrowserProcessMonitorThread";
                        // A background thread does not keep the process alive once the foreground
                        // threads have exited.
                        s_browserProcessMonitorThread.IsBackground = true;
                        // Apartment state has to be set before Start, or SetApartmentState throws.
                        s_browserProcessMonitorThread.SetApartmentState(ApartmentState.STA);
                        // Started last, so the channel is registered before the first shutdown
                        // check can run.
                        s_browserProcessMonitorThread.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // エラーログ
                CDtDefines.Logger.LogErrorException(ex);

                // 異常終了へ
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public static void Finish()
        {
            // Safe to call more than once: after the first call s_serverChannel is null and the
            // body does nothing.
            try
            {
                // Only ArgumentException and SecurityException are caught and logged below; any
                // other exception leaves this method.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                {
                    // サーバチャネルを閉じる
                    lock (s_lockObject)
                    {
                        // The null check together with the reset below makes the unregistration
                        // happen at most once per registration.
                        if (s_serverChannel != null)
                        {
                            // After this the remote object can no longer be reached through this
                            // channel.
                            ChannelServices.UnregisterChannel(s_serverChannel);
                            // Cleared inside the lock so that concurrent callers see the channel
                            // as already gone.
                            s_serverChannel = null;
                        }
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Unregistering a channel that is not registered throws ArgumentException, which
                // is logged and not rethrown.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (SecurityException ex)
            {
                // Logged and swallowed, so Main's finally can carry on with releasing the mutex.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged whether unregistration succeeded or not.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 自身を終了させるスレッドメソッド
        /// プロセス監視
        /// </summary>
        private static void checkBrowserProcess()
        {
            // Runs on the background monitor thread created in Initialize and ends when the
            // process may shut down, when no application exists, or on the first error.
            try
            {
                // Uses the local log variant because this runs off the UI thread.
                CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // Each pass sleeps ten seconds before it checks, so the first check comes ten
                // seconds after Initialize.
                while (true)
                {
                    try
                    {
                        //MEMO 起動直後のプロセスチェックは、マネージドのプロセスを取れない。
                        Thread.Sleep(1000 * 10);

                        // Application.Current is static and can be read from this thread; null
                        // means the application has already gone.
                        CDtWebBrowserPreviewMain webBrowserPreviewMain = Current as CDtWebBrowserPreviewMain;

                        // Without an application there is nothing to shut down, so the monitor
                        // stops.
                        if (webBrowserPreviewMain == null)
                        {
                            // Leaving the loop ends the thread, and no further checks are made.
                            break;
                        }

                        // シャットダウンできる状態ならループを抜ける
                        if (CanShutdownWebBrowserPreview(true))
                        {
                            // Logged as a plain message; it means no browser process was found.
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "BrowserProcess is not Running.");
                            // ブラウザプレビュー終了処理
                            webBrowserPreviewMain.ShutdownProcess(false);
                            // Exits right after requesting shutdown; if the request is queued, it
                            // finishes on the browser dispatcher thread.
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one from CanShutdownWebBrowserPreview, is
                        // logged and ends monitoring for good.
                        CDtDefines.Logger.LogErrorException(ex);
                        // After this break the process no longer shuts itself down when the
                        // browser process goes away.
                        break;
                    }
                }
            }
            finally
            {
                // Written on every exit from the loop.
                CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion 初期処理

        #region 終了処理

        /// <summary>
        /// ローカライズ情報の設定
        /// </summary>
        internal static void SetLocalizeData()
        {
            // Sets only CurrentUICulture on the calling thread, which affects resource lookup but
            // not number or date formatting; Main and the search thread call it.
            try
            {
                // Local logging, with the name built through reflection.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 引継ぎ項目
                CIwLocaleData currentLocald = Selnevel.iW.Common.Library.Language.CIwLanguage.GetCurrentLocale();

                // スレッドのCultureを現在のスレッドにあわせる
                string cultureName = currentLocald.LocaleCode;

                // LocaleCodeがNULLの場合は、オリジナルを使う
                if (string.IsNullOrEmpty(cultureName))
                {
                    // When the locale code is null or empty, the product's original locale string
                    // is used instead.
                    cultureName = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
                }

                // An unknown culture name makes CultureInfo throw, and nothing here catches it, so
                // Main's catch gets the exception.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);
                // Records the culture that was applied.
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Culture = {0}", cultureName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 多重起動状態かどうかチェック
        /// </summary>
        /// <returns>true:使用中</returns>
        private static bool IsRunningWebBrowserPreview()
        {
            // false means this process now owns the mutex, and it keeps ownership until
            // terminateRemoteService releases it.
            bool isRunning = false;

            // Only AbandonedMutexException is caught; other errors from creating or waiting on the
            // mutex go to Main's catch.
            try
            {
                // Stored in a static field so that terminateRemoteService can release and close
                // the same handle later.
                s_mutex = CDtBrowserUtility.CreateWebBrowserPreviewMutex();

                // Mutex取得チャレンジ
                isRunning = !s_mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // プロセスが落ちたなどにより放棄されたMutexを取得できたので、使用中ではない
            }

            // With an abandoned mutex, ownership passes to this thread and isRunning stays false,
            // so startup continues.
            return isRunning;
        }

        /// <summary>
        /// リモートサービス終了
        /// </summary>
        private static void terminateRemoteService()
        {
            // 終了
            Finish();

            // 念のためここに・・
            if (s_mutex != null)
            {
                // The outer catch logs anything that Close or Release throw besides the
                // ApplicationException handled inside.
                try
                {
                    try
                    {// 自身のMutexを解放する
                        // ReleaseMutex has to run on the thread that acquired the mutex; Main's
                        // finally runs on the same thread that called WaitOne.
                        s_mutex.ReleaseMutex();
                    }
                    catch (ApplicationException)
                    {
                        // 必ずMutexは取れている前提だが
                        // 念のため catch
                    }

                    //後始末
                    s_mutex.Close();
                    // Cleared so that any later call skips the release.
                    s_mutex = null;
                }
                catch (Exception ex)
                {
                    if (CDtDefines.Logger != null)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            }
        }

        #region ブラウザプレビュー処理用スレッドの作成

        /// <summary>
        /// ブラウザプレビュー用スレッド開始処理
        /// </summary>
        internal static void StartBrowserDispatcher()
        {
            // Returns early without starting a thread once the browser preview has been marked
            // Finished.
            try
            {
                // Logged on entry; errors are logged and swallowed below.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // Finished is terminal: endBrowserWindowPreview sets it and nothing sets it back,
                // so the thread is never created again.
                if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                {
                    return;
                }

                // Runs on the new thread; Dispatcher.CurrentDispatcher creates that thread's
                // dispatcher, and Dispatcher.Run blocks while pumping messages until the
                // dispatcher shuts down.
                System.Action action = () =>
                {
                    // Checked again on the new thread in case Finished was set between Start and
                    // this point.
                    if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                    // ブラウザプレビュー用スレッドのディスパッチャの取得
                    DispatcherForBrowser = Dispatcher.CurrentDispatcher;
                    // ディスパッチャの開始
                    Dispatcher.Run();
                };

                // スレッド生成
                ThreadStart threadStart = new ThreadStart(action.Invoke);
                // The thread's start delegate is the lambda above.
                Thread thread = new Thread(threadStart);
                // The name shows up in debuggers and dumps.
                thread.Name = "DispatcherForBrowserWindowPreview";
                // A background thread cannot keep the process running after the main thread has
                // exited.
                thread.IsBackground = true;
                // WPF dispatchers and windows require an STA thread.
                thread.SetApartmentState(ApartmentState.STA);

                // スレッド開始
                thread.Start();

                // Spins without sleeping until the new thread publishes its dispatcher, or until
                // the preview is marked Finished, which returns without attaching handlers.
                while (true)
                {
                    // Set by the lambda above.
                    if (DispatcherForBrowser != null)
                    {
                        // Leaves the wait once the dispatcher exists.
                        break;
                    }

                    // A Finished status set while waiting ends this start without creating the
                    // manager.
                    if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                }

                // Handlers are attached only now, because the dispatcher does not exist until the
                // new thread has created it.
                DispatcherForBrowser.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(browserWindowPreviewDispatcherUnhandledExceptionEventHandler);
                // ShutdownStarted lets the temporary preview window close on its own thread.
                DispatcherForBrowser.ShutdownStarted += new EventHandler(browserWindowPreviewShutdownStartedEventHandler);

                // Checked again before the synchronous Invoke below.
                if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                {
                    return;
                }

                // Invoke is synchronous, so when this method returns the manager has been created
                // on the browser thread and the status is Initialized.
                DispatcherForBrowser?.Invoke(() =>
                {
                    // Checked once more on the browser thread, just before the manager is created.
                    if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                    // The manager and the Initialized status are set only when the current
                    // Application is this type.
                    if (Application.Current as CDtWebBrowserPreviewMain != null)
                    {
                        (Application.Current as CDtWebBrowserPreviewMain).PreviewManagerForBrowser = new CDtWebBrowserPreviewManager();
                        // Initialized is set only after the manager has been assigned.
                        s_browserPreviewThreadStatus = DtPreviewThreadStatus.Initialized;
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so the caller cannot tell whether the
                // thread or the manager exists.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged on every exit, including the early returns.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ブラウザプレビュー用ディスパッチャのシャットダウンが開始したイベントハンドラの作成
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">データ</param>
        private static void browserWindowPreviewShutdownStartedEventHandler(object sender, EventArgs e)
        {
            // Raised on the browser preview thread once its dispatcher begins shutting down, so
            // CloseWindow runs on the thread that owns the window.
            try
            {
                // Start and end markers bracket the handler.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // Current is null once the Application has gone, and then the chain below does
                // nothing.
                CDtWebBrowserPreviewMain webBrowserPreviewMain = Current as CDtWebBrowserPreviewMain;
                // Each link is null-conditional, so a missing application, manager or temporary
                // window simply skips the close.
                webBrowserPreviewMain?.PreviewManagerForBrowser?.TempPreviewWindow?.CloseWindow();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so that the dispatcher shutdown can go on.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged on every exit.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// ブラウザプレビューウィンドウの終了
        /// </summary>
        private static void endBrowserWindowPreview()
        {
            // Stops the browser dispatcher in either threading case and always marks the preview
            // Finished.
            try
            {
                // ローカルでログ
                CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // A null dispatcher means the thread never started or has already ended.
                if (DispatcherForBrowser == null)
                {
                    // ディスパッチャが無い場合は、影響が小さ過ぎるので、一番弱いエラー扱いでも問題がないはず
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CDtWebBrowserPreviewMain.DispatcherForBrowser is null. at {0}",
                        typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
                    // ディスパッチャが無い場合は、しゃーない
                    return;
                }

                // A dispatcher cannot block on its own shutdown, so from its own thread the
                // shutdown is queued; from any other thread InvokeShutdown waits until it has
                // finished.
                if (Thread.CurrentThread.Equals(DispatcherForBrowser.Thread))
                {
                    // Queued at Normal priority; Dispatcher.Run returns after the queue reaches
                    // it.
                    DispatcherForBrowser.BeginInvokeShutdown(DispatcherPriority.Normal);
                }
                else
                {
                    // Blocks the calling thread until the browser dispatcher has shut down and
                    // ShutdownStarted has run.
                    DispatcherForBrowser.InvokeShutdown();
                }
            }
            catch (Exception ex)
            {
                // Logged only; the finally still marks the preview as ended.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Cleared even if shutdown threw, so callers no longer try to use this dispatcher.
                DispatcherForBrowser = null;
                // Finished stops StartBrowserDispatcher from ever starting a new browser thread.
                s_browserPreviewThreadStatus = DtPreviewThreadStatus.Finished;
                // Logged at local level.
                CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion ブラウザプレビュー処理用スレッドの作成

        #region 検索プレビュー処理用スレッドの作成

        /// <summary>
        /// 検索プレビュー用スレッド開始処理
        /// </summary>
        internal static void StartSearchDispatcher()
        {
            // Same pattern as StartBrowserDispatcher, except that the new thread also sets its UI
            // culture.
            try
            {
                // Logged on entry.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // Once endSearchWindowPreview has run, the search thread is never started again.
                if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                {
                    return;
                }

                // スレッドデリゲート
                System.Action action = () =>
                {
                    // Checked again on the new thread before any setup is done.
                    if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                    // ローカライズの設定をしておく
                    SetLocalizeData();

                    // 検索プレビュー用スレッドのディスパッチャの取得
                    DispatcherForSearch = Dispatcher.CurrentDispatcher;
                    // ディスパッチャの開始
                    Dispatcher.Run();
                };

                // スレッド生成
                ThreadStart threadStart = new ThreadStart(action.Invoke);
                // The thread runs the lambda above.
                Thread thread = new Thread(threadStart);
                // A thread name that helps in debugging.
                thread.Name = "DispatcherForSearchWindowPreview";
                // A background thread does not keep the process alive.
                thread.IsBackground = true;
                // WPF requires an STA thread.
                thread.SetApartmentState(ApartmentState.STA);

                // スレッド開始
                thread.Start();

                // Busy-waits for the search dispatcher, or returns if the search preview was ended
                // in the meantime.
                while (true)
                {
                    // Published by the new thread once its dispatcher exists.
                    if (DispatcherForSearch != null)
                    {
                        // Leaves the wait.
                        break;
                    }

                    // Cancels the start while still waiting.
                    if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                }

                // The dispatcher exists at this point, so its event handlers can be attached.
                DispatcherForSearch.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(searchWindowPreviewDispatcherUnhandledExceptionEventHandler);
                // Closes the search manager's temporary window on shutdown.
                DispatcherForSearch.ShutdownStarted += new EventHandler(searchWindowPreviewShutdownStartedEventHandler);

                // Checked again before the synchronous Invoke.
                if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                {
                    return;
                }

                // Synchronous: the search manager is created on the search thread before this
                // method returns.
                DispatcherForSearch?.Invoke(() =>
                {
                    // Checked on the search thread.
                    if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished)
                    {
                        return;
                    }
                    // Only when Current is this Application type.
                    if (Application.Current as CDtWebBrowserPreviewMain != null)
                    {
                        (Application.Current as CDtWebBrowserPreviewMain).PreviewManagerForSearch = new CDtWebBrowserPreviewManager();
                        // Marked Initialized once the manager is ready.
                        s_searchPreviewThreadStatus = DtPreviewThreadStatus.Initialized;
                    }
                });
            }
            catch (Exception ex)
            {
                // Logged and swallowed.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged on every exit.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 検索プレビュー用ディスパッチャのシャットダウンが開始したイベントハンドラの作成
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">データ</param>
        private static void searchWindowPreviewShutdownStartedEventHandler(object sender, EventArgs e)
        {
            try
            {
                // Runs on the search thread when its dispatcher begins shutting down.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // Null once the Application has gone.
                CDtWebBrowserPreviewMain webBrowserPreviewMain = Current as CDtWebBrowserPreviewMain;
                // Each null link skips the close.
                webBrowserPreviewMain?.PreviewManagerForSearch?.TempPreviewWindow?.CloseWindow();
            }
            catch (Exception ex)
            {
                // Logged so that shutdown can continue.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged on every exit.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// 検索プレビューウィンドウの終了
        /// </summary>
        private static void endSearchWindowPreview()
        {
            // Stops the search dispatcher in the same way that endBrowserWindowPreview stops the
            // browser one.
            try
            {
                // ローカルでログ
                CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());

                // A null dispatcher means there is no search thread to end.
                if (DispatcherForSearch == null)
                {
                    // ディスパッチャが無い場合は、影響が小さ過ぎるので、一番弱いエラー扱いでも問題がないはず
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CDtWebBrowserPreviewMain.DispatcherForSearch is null. at {0}",
                        typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
                    // ディスパッチャが無い場合は、しゃーない
                    return;
                }

                // On its own thread the shutdown has to be queued rather than waited for.
                if (Thread.CurrentThread.Equals(DispatcherForSearch.Thread))
                {
                    // Queued; Dispatcher.Run on the search thread returns afterwards.
                    DispatcherForSearch.BeginInvokeShutdown(DispatcherPriority.Normal);
                }
                else
                {
                    // Blocks until the search dispatcher has shut down.
                    DispatcherForSearch.InvokeShutdown();
                }
            }
            catch (Exception ex)
            {
                // Logged; the finally still runs.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Cleared even when the shutdown failed.
                DispatcherForSearch = null;
                // Finished is terminal for the search thread.
                s_searchPreviewThreadStatus = DtPreviewThreadStatus.Finished;
                // Logged at local level.
                CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion 検索プレビュー処理用スレッドの作成

        /// <summary>
        /// ブラウザプレビュープロセス終了
        /// </summary>
        /// <param name="i_isCheckBrowserProcess">ブラウザプロセスのチェック必要有無。チェックした状態で、チェックしないログを吐こうとするとIOExceptionが出るのでログは吐かない。</param>
        public void ShutdownProcess(bool i_isCheckBrowserProcess)
        {
            // Runs shutdownWebBrowserPreview on the browser preview thread when that thread
            // exists, and otherwise on the caller's thread.
            try
            {
                // Logger is checked for null because this can run late in process teardown.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogFunctionStart(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
                }
                
                // With a browser dispatcher, the work has to run on its thread so that the browser
                // manager is closed by the thread that owns it.
                if (DispatcherForBrowser != null)
                {
                    // 終了処理
                    if (DispatcherForBrowser.Thread == Thread.CurrentThread)
                    {
                        // Already on the browser thread, so the work runs directly.
                        shutdownWebBrowserPreview(i_isCheckBrowserProcess);
                    }
                    else
                    {
                        // The lambda captures the flag, so the check behaves the same after
                        // marshalling.
                        Action action = new Action(() =>
                        {
                            shutdownWebBrowserPreview(i_isCheckBrowserProcess);
                        });
                        // BeginInvoke is asynchronous: from the monitor thread this returns at
                        // once and the shutdown happens later on the browser thread.
                        DispatcherForBrowser.BeginInvoke(action);
                    }
                }
                else
                {
                    // With no browser dispatcher, the work runs on the calling thread.
                    shutdownWebBrowserPreview(i_isCheckBrowserProcess);
                }

            }
            catch (Exception ex)
            {
                // エラーログ
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // The same null guard as on entry.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogFunctionEnd(typeof(CDtWebBrowserPreviewMain).Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// ブラウザプレビューを終了します。
        /// </summary>
        /// <param name="i_isCheckBrowserProcess">ブラウザプロセスのチェック必要有無。チェックした状態で、チェックしないログを吐こうとするとIOExceptionが出るのでログは吐かない。</param>
        private void shutdownWebBrowserPreview(bool i_isCheckBrowserProcess)
        {
            // Returns without doing anything when a browser process is still running and the check
            // was requested.
            bool canClose = CanShutdownWebBrowserPreview(i_isCheckBrowserProcess);

            if (!canClose)
            {
                return;
            }

            // Called on the current thread, which ShutdownProcess makes the browser thread
            // whenever DispatcherForBrowser exists.
            if (PreviewManagerForBrowser != null)
            {
                PreviewManagerForBrowser.CloseEventHandler();
            }

            // The search manager's close is marshalled synchronously onto the search thread.
            if (DispatcherForSearch != null)
            {
                // Invoke blocks until CloseEventHandler has run, so the search manager is closed
                // before its dispatcher stops below.
                DispatcherForSearch.Invoke(new Action(() =>
                {
                    PreviewManagerForSearch.CloseEventHandler();
                }));
            }

            // 検索プレビュー用スレッドの終了
            endSearchWindowPreview();
            // ブラウザプレビュー用スレッドの終了
            endBrowserWindowPreview();

            // Shutdown has to run on the thread that owns the Application, so the call is
            // marshalled when necessary.
            if (Current != null && Current.Dispatcher != null)
            {
                if (Current.Dispatcher.Thread == Thread.CurrentThread)
                {
                    // Already on the Application's thread.
                    Shutdown();
                }
                else
                {
                    // A synchronous call onto the main thread, for example when this runs on the
                    // browser preview thread.
                    Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Shutdown();
                    }));
                }
            }
        }

        /// <summary>
        /// 実行中のブラウザプレビュープロセスを終了してもよいかどうか
        /// </summary>
        /// <param name="i_isCheckBrowserProcess">ブラウザプロセスのチェック必要有無。チェックした状態で、チェックしないログを吐こうとするとIOExceptionが出るのでログは吐かない。</param>
        /// <returns>終了処理してよい場合は、true。</returns>
        public static bool CanShutdownWebBrowserPreview(bool i_isCheckBrowserProcess)
        {
            // With true, a running browser process blocks shutdown; with false, that check is
            // skipped entirely.
            if (i_isCheckBrowserProcess && CDtBrowserProcessManager.IsRunningBrowserProcess())
            {
                // A browser process is still running, so shutdown is not allowed.
                return false;
            }

            // When Startup has not finished, an error is logged but shutdown is still allowed.
            if (!s_startupedWebBrowserPreviewMain)
            {
                CDtDefines.Logger.LogError(@"シャットダウン可能判定.");
            }

            // Any case that does not return false above allows shutdown.
            return true;
        }

        #endregion 終了処理

        #region 未処理例外ハンドラ

        /// <summary>
        /// 致命的なエラーにより、プロセスを終了することを決定した場合、呼ばれます
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未処理例外イベント</param>
        private static void currentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // The finally always ends the process with exit code 1, whether or not a dump was
            // written.
            try
            {
                // A dump and report are written only if no earlier handler already wrote them.
                if (s_isOutputError == true)
                {
                    // エラーモードセット
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

                    // プロセスダンプ取得
                    string dumpPath = MiniDump.Write();

                    // 例外情報。Operatorを起動でDMPを採取したときに、取れない(Nullになる)
                    System.Exception ex = e.ExceptionObject as System.Exception;

                    // ExceptionObject can be something that is not an Exception; then only the
                    // dump is taken and no report is written.
                    if (ex != null)
                    {
                        if (CDtDefines.Logger != null)
                        {
                            // Logged before the report is written.
                            CDtDefines.Logger.LogErrorException(ex);
                        }

                        // 未処理例外のS-JISダンプ化処理をコール
                        dumpUnhandledException(ex, dumpPath);
                    }

                    // フラグのクリア
                    s_isOutputError = false;
                }
            }
            finally
            {
                // デフォルトのDomainの未処理例外ハンドリングの処理では、エラーログファイルにエラーログ出力する
                // ログ出力の強制フラッシュ命令
                CIwLogManager.LogForceFlush();

                // ICCの開放
                CIwLib.Shutdown();

                // エラー終了
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// 回収されなかった例外が発生したとき、アプリケーションによって呼び出されるイベント ハンドラ
        /// Applicationクラスにハンドラを登録しておいて Console、Winフォームアプリケーションなら、
        /// OperatorやCanonBrowerなどの制御コントロール(.NET実装クラス)をAppDomainを分けてホスティングしているということなので、
        /// 自身(Console、Winフォームアプリケーション)のUIスレッド、あるいは、サブスレッド上のコードがアンハンドル扱いになることはないので、
        /// ここでは、子AppdomainのUIスレッド上でExceptionが発生していると思われる
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未処理例外イベント</param>
        private static void currentDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Handles exceptions on the main Application dispatcher: at most one dump and report,
            // then the exception is marked handled and shutdown with code 1 is requested.
            try
            {
                // The shared one-shot flag.
                if (s_isOutputError == true)
                {
                    // エラーモードセット
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

                    // プロセスダンプ取得
                    string dumpPath = MiniDump.Write();

                    // 例外があれば
                    if (e.Exception != null)
                    {
                        // Flushed right away, since the process is about to shut down.
                        if (CDtDefines.Logger != null)
                        {
                            CDtDefines.Logger.LogErrorException(e.Exception);

                            // ログ強制フラッシュ
                            CIwLogManager.LogForceFlush();
                        }

                        // 未処理例外のS-JISダンプ化処理をコール
                        dumpUnhandledException(e.Exception, dumpPath);
                    }

                    // フラグのクリア
                    s_isOutputError = false;
                }
            }
            finally
            {
                // Handled stops WPF from rethrowing, so shutdown goes through Application.Shutdown
                // and Main's finally instead of a crash.
                e.Handled = true;

                // Runs on the main dispatcher's thread, which owns the Application.
                Application.Current.Shutdown(1);
            }
        }

        /// <summary>
        /// ブラウザウィンドウプレビュー側の未処理例外ハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">データ</param>
        private static void browserWindowPreviewDispatcherUnhandledExceptionEventHandler(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Raised on the browser preview thread: writes at most one dump and report, ends that
            // dispatcher, and then asks the main thread to shut down.
            try
            {
                // Skipped if another handler has already written a dump.
                if (s_isOutputError == true)
                {
                    // エラーモードセット
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

                    // プロセスダンプ取得
                    string dumpPath = MiniDump.Write("elroVo.WebBrowserPreview.BrowserWindowPreview");

                    // 例外があれば
                    if (e.Exception != null)
                    {
                        // Logged and flushed at once.
                        if (CDtDefines.Logger != null)
                        {
                            CDtDefines.Logger.LogErrorException(e.Exception);

                            // ログ出力の強制フラッシュ命令
                            CIwLogManager.LogForceFlush();
                        }

                        // 未処理例外のS-JISダンプ化処理をコール
                        dumpUnhandledException(e.Exception, dumpPath);
                    }

                    // フラグのクリア
                    s_isOutputError = false;
                }

                // Runs on the browser thread, so endBrowserWindowPreview queues the shutdown
                // instead of blocking, and marks the preview Finished.
                endBrowserWindowPreview();
            }
            finally
            {
                // Marked handled so that the browser dispatcher does not rethrow.
                e.Handled = true;

                // Sets exit code 1 for the process.
                Environment.ExitCode = 1;

                // Application.Shutdown has to run on the Application's thread, so it is wrapped in
                // an action.
                Action action = () =>
                {
                    Application.Current.Shutdown(1);
                };
                // Posted asynchronously, so this handler does not block the browser thread while
                // the main thread shuts down.
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 検索ウィンドウプレビュー側の未処理例外ハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">データ</param>
        private static void searchWindowPreviewDispatcherUnhandledExceptionEventHandler(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The same as the browser handler, but for the search preview thread and its
            // dispatcher.
            try
            {
                // Skipped if a dump was already written.
                if (s_isOutputError == true)
                {
                    // エラーモードセット
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

                    // プロセスダンプ取得
                    string dumpPath = MiniDump.Write("elroVo.WebBrowserPreview.SearchWindowPreview");

                    // 例外があれば
                    if (e.Exception != null)
                    {
                        // Logged and flushed.
                        if (CDtDefines.Logger != null)
                        {
                            CDtDefines.Logger.LogErrorException(e.Exception);

                            // ログ出力の強制フラッシュ命令
                            CIwLogManager.LogForceFlush();
                        }

                        // 未処理例外のS-JISダンプ化処理をコール
                        dumpUnhandledException(e.Exception, dumpPath);
                    }

                    // フラグのクリア
                    s_isOutputError = false;
                }

                // Runs on the search thread, so the shutdown is queued, and the preview is marked
                // Finished.
                endSearchWindowPreview();
            }
            finally
            {
                // Marked handled so that the search dispatcher does not rethrow.
                e.Handled = true;

                // Exit code 1.
                Environment.ExitCode = 1;

                // Wrapped for the main thread.
                Action action = () =>
                {
                    Application.Current.Shutdown(1);
                };
                // Posted to the main dispatcher without waiting.
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// バージョン、および、未処理例外オブジェクトの詳細をダンプ化
        /// </summary>
        /// <param name="i_ex">未処理例外オブジェクトのInnerExceptionに格納されている内部例外オブジェクト</param>
        /// <param name="i_dumpPath">ダンプファイルのパス </param>
        private static void dumpUnhandledException(System.Exception i_ex, string i_dumpPath)
        {
            // Appends a header and then the exception chain to a text report in the temp folder;
            // the I/O and permission errors listed below are logged, not thrown.
            try
            {
                // Only the process name is used, to name the report file.
                Process process = Process.GetCurrentProcess();
                // The user's temp folder.
                string editelPath = Path.GetTempPath();
                // Named after the process with a .rpt extension; AppendAllText creates it on first
                // use and adds to it after that, so reports from separate runs accumulate.
                string editelFile = editelPath + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";
                // The header holds the local time, the file version from Main (empty if it was not
                // found) and the minidump path.
                string version = DateTime.Now.ToString(@"yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture) + Environment.NewLine +
                                 @" Version    : " + s_version + Environment.NewLine +
                                 @" DumpPath   : " + i_dumpPath + Environment.NewLine;

                // The header is written before the exception details, so each report starts with
                // it.
                System.IO.File.AppendAllText(editelFile, version);

                // Writes the outer exception and then each inner one.
                writeUnhandledException(editelFile, i_ex);
            }
            catch (IOException ex)
            {
                // Logged only when a logger exists.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Raised when the temp file cannot be written.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
            catch (NotSupportedException ex)
            {
                // Raised for an unsupported path format.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
            catch (SecurityException ex)
            {
                // The last of the exception types this method handles; any other type propagates
                // to the caller.
                if (CDtDefines.Logger != null)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// 未処理例外オブジェクトの詳細をダンプ化
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_ex">未処理例外オブジェクトのInnerExceptionに格納されている内部例外オブジェクト</param>
        private static void writeUnhandledException(string i_filePath, System.Exception i_ex)
        {
            // For each exception it writes Source, full type name and message, the stack trace and
            // a blank line; for a TargetInvocationException that wraps an
            // InvalidOperationException, the outer block comes first and the inner block follows.
            string exeption = @" Source     : " + i_ex.Source + Environment.NewLine +
                              @" Exception  : " + i_ex.GetType().FullName + @" : " + i_ex.Message + Environment.NewLine +
                              i_ex.StackTrace + Environment.NewLine + Environment.NewLine;

            // Each level is appended straight away, so the levels already written stay in the file
            // if a later append fails.
            System.IO.File.AppendAllText(i_filePath, exeption);

            // Follows InnerException only; for an AggregateException that is just its first inner
            // exception.
            if (i_ex.InnerException != null)
            {
                // One level per call, recursing until the chain ends.
                writeUnhandledException(i_filePath, i_ex.InnerException);
            }
        }

        #endregion 未処理例外ハンドラ
    }
}
