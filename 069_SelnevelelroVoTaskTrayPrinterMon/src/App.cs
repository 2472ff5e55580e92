/*
 * Runs a printer monitor that lives in the task tray as a WPF application, and makes sure only one
 * copy runs. The static constructor sets up the library, the shared logger and the UI culture, and
 * hooks a last-chance handler that writes a minidump and a text report, then ends the process.
 * StartUp loads the resource dictionaries and message files, then creates a named mutex and tries
 * to own it. The owning copy registers a remote callback, runs data import and upgrade with
 * polling, checks the license and only then builds CDtTaskTrayMain; a copy that does not own the
 * mutex passes "/i" to the running copy and exits. The static fields hold the logger, mutex,
 * license manager, tray object and data handlers that StartUp fills, and Application_Exit releases
 * them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

using Selnevel.iW.Common.Library.Control;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Rendering;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.elroVo.TaskTray.Utility;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// PrinterMonitorアプリケーションのメインクラスです。
    /// </summary>
    public partial class App : Application
    {
        #region private定数

        /// <summary>
        /// タスクトレイ本体クラス
        /// </summary>
        private static CDtTaskTrayMain s_taskTrayMain = null;
        
        /// <summary>
        /// 起動制御フラグ（単独起動処理用Mutex）
        /// </summary>
        private static Mutex s_mutex = null;

        /// <summary>
        /// アプリケーション名定数
        /// </summary>
        private const string APPNAME_PRINTERMONITOR = "Selnevel.elroVo.TaskTray.PrinterMonitor";

        /// <summary>
        /// データ更新処理用ハンドラ
        /// </summary>
        private static CDtUpgradeHandler s_upHan;

        /// <summary>
        /// データインポート処理用ハンドラ
        /// </summary>
        private static CDtImportHandler s_imHan;

        /// <summary> 最大更新リトライ数 三分(36*5=180) </summary>
        private const int MAX_UPGRADE_TRYCOUNT = 36;
        /// <summary> 更新待ち時間(ms) </summary>
        private const int WAIT_TIME_UPGRADE = 5*1000;

        /// <summary>運転状態監視モジュールのプロセス名</summary>
        private const string MONITOR_PROCESS_NAME = "elroVo.Browser.MainBrowser";

        /// <summary> 最大起動リトライ数 15秒(3*5=15) </summary>
        private const int MAX_ACTIVATE_TRYCOUNT = 3;
        /// <summary> リトライ待ち時間(ms) </summary>
        private const int WAIT_TIME_ACTIVATE = 5*1000;

        #endregion private定数

        #region private変数

        /// <summary>
        /// ライセンスチェック処理用ハンドラ
        /// </summary>
        private static CDtLicenseManager s_licenseManager;

        /// <summary> モジュールID </summary>
        private const string  s_moduleId = "TPM";

        /// <summary> ロガーインスタンス </summary>
        private static CIwLogger s_logger;

        #endregion private変数


        #region コンストラクタ/デストラクタ
        /// <summary>
        /// The static constructor runs once, before StartUp or any other App member.
        /// CIwLib.Initialize is called before the logger and language lookups that follow it. The
        /// finally block logs the end of the constructor even when culture setup throws.
        /// </summary>
        static App()
        {
            try
            {
                CIwLib.Initialize();

                s_logger = CIwLogManager.GetLogger(s_moduleId);
                s_logger.LogPerformanceStart("Application Start.");
                s_logger.LogCommand("PrinterMonitor_Application_Start");
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);

                // カレントカルチャーが未定義であった場合は原版のカルチャーを設定する
                string currentCulture = CIwLanguage.GetCurrentLocale().LocaleCode;
                // A null or empty locale code is logged as an error and replaced by the product's
                // original locale string, so the culture set below always comes from one of these
                // two sources.
                if (String.IsNullOrEmpty(currentCulture))
                {
                    s_logger.LogError("Failed to get the current culture");
                    // デフォルトにはOriginalCulture を使用する
                    currentCulture = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
                }

                // プロパティの上書きをしてカルチャを設定する
                CultureInfo culture = new System.Globalization.CultureInfo(currentCulture);
                // CurrentUICulture decides which localized resources this thread loads; it is set
                // before any window or resource lookup.
                Thread.CurrentThread.CurrentUICulture = culture;
                // Overriding the default of FrameworkElement.LanguageProperty makes every element
                // use this culture for formatting in bindings. A type's metadata may be overridden
                // only once, and the static constructor guarantees that.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(currentCulture)));
                // After this log call, the unhandled-exception handler is attached to the
                // AppDomain, so any exception that escapes from here on goes to
                // MyExceptionHandler.
                s_logger.LogComment(65535u, "Culture = {0}", currentCulture); //全てのモジュールで使用する情報

                // 未処理例外ハンドラ設定
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyExceptionHandler);
            }
            finally
            {
                // This runs even if culture setup threw, so the log always pairs the start and end
                // entries.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                       + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 最終捕捉部分です。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void MyExceptionHandler(Object sender, UnhandledExceptionEventArgs args)
        {
            // All work sits inside try so that the finally block always flushes the log and ends
            // the process, even if writing the dump or the report fails.
            try
            {
                // The SEM_FAILCRITICALERRORS error mode is set first so that no system error
                // dialog blocks the process while it is being dumped and shut down.
                ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_FAILCRITICALERRORS);
                // The dump is written before anything else, and its path is then recorded in the
                // .rpt report.
                string dumpFilePath = MiniDump.Write();

                Exception ex = args.ExceptionObject as Exception;
                // ExceptionObject is not always an Exception. When it is not, no log entry, report
                // or message box is produced, but the finally block still exits the process.
                if (ex != null)
                {
                    // s_logger can still be null if the static constructor failed before it was
                    // assigned, so logging is skipped in that case.
                    if (s_logger != null)
                    {
                        s_logger.LogComment(65535u, "MyExceptionHandler occuered");
                        s_logger.LogErrorException(ex);
                    }
                    dumpUnhandledException(ex, dumpFilePath);
                    CDtUnhandledExceptionHelper.ShowMessageBox(null);
                }
            }
            finally
            {
                // ログを出して強制終了する
                CIwLogManager.LogForceFlush();
                // The process ends with exit code 0 whatever the failure was, so callers cannot
                // tell a crash from an exit code.
                Environment.Exit(0);
            }
        }

        #endregion コンストラクタ/デストラクタ


        #region private関数(イベントハンドラ)

        /// <summary>
        /// イベント関連の初期化をします。
        /// AssemblyInfo.cs の定義が効かないので、ここで翻訳リソースを全部入れます。
        /// </summary>
        /// <param name="sender">aguments</param>
        /// <param name="e">StartupEventArgs</param>
        private void StartUp(object sender, StartupEventArgs e)
        {
            // The startup order matters: the rendering mode, then the glossaries (message loading
            // reads a caption from them), then the message files, then the mutex, and only in the
            // owning copy the data import, upgrade and license check. Every failure branch closes
            // and nulls s_mutex before it leaves, so Application_Exit never releases a mutex this
            // copy does not own.
            try
            {
                // The start of StartUp is logged first; the finally block at the end logs the
                // matching end on every return path.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);

                // レンダリングモードが"自動"の場合 (それ以外はレジストリの値を有効にしてデフォルトを使用)
                RenderingManager.DtRenderMode renderMode = RenderingManager.RenderSetting();
                // Only the SoftwareOnly setting forces software rendering. Any other mode leaves the
                // process default.
                if (RenderingManager.DtRenderMode.SoftwareOnly.Equals(renderMode))
                {
                    // The process-wide render mode must be set before the first window is created.
                    // Only the SoftwareOnly result changes it.
                    RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }
                
                //リソースディクショナリの登録。
                CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "PrinterMonitor.XAML"); //文言辞書
                // ガジェットリソースの登録
                CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "gl_elrovo_gadget.xaml");
                // ブラウザのリソースの登録
                CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                // 共通文言のリソースの登録
                CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "gl_elrovo_share.xaml");

                // メッセージのリソースの登録
                if (!addMessageResource())
                {
                    // Startup stops here before any mutex exists, so there is nothing to release.
                    // Shutdown lets the application end normally.
                    s_logger.LogWarning("ms_elrovo_print_monitor.xml ReadError TasyTray Shutdown!!");
                    Shutdown();
                    return;
                }

                // Mutex生成
                if (!createMutex())
                {
                    // When createMutex fails, it has already shown its own message box. This
                    // branch closes whatever handle exists and ends the process at once with
                    // Environment.Exit.
                    s_logger.LogError("Running by the other user");
                    if (null != s_mutex)
                    {
                        s_mutex.Close();
                    }
                    s_mutex = null;
                    Shutdown();
                    Environment.Exit(0);
                    return;
                }

                // 複数起動チェック
                bool ownsMutex;
                try
                {
                    // A timeout of 0 tests the mutex without blocking. True means no other copy
                    // with the same mutex name holds it, so this copy becomes the resident one.
                    ownsMutex = s_mutex.WaitOne(0, false);
                }
                catch (AbandonedMutexException)
                {
                    // 前のインスタンスが解放せずに終わった
                    ownsMutex = true;
                }
                // Only the owning copy continues to the tray setup; every other copy takes the
                // else branch and exits.
                if (ownsMutex)
                {
                    // TaskTray常駐
                    CDtMonitorRemoteObjectManager remoteObjectMgr = new CDtMonitorRemoteObjectManager();
                    // The callback lets a later copy started with "/i" reach this copy through the
                    // remote object and open the gadget printer list.
                    remoteObjectMgr.Register(showGadgetPrinterList);

                    // ユーザーデータアップグレード＆ユーザーデータインポート処理
                    if (!updradeAndImportUserData())
                    {
                        // On failure, updradeAndImportUserData has already closed the mutex and
                        // called Shutdown, so StartUp only returns here. It does not call
                        // Environment.Exit.
                        return;
                    }

                    // ライセンスチェック
                    if ( isValidLicense() )
                    {
                        // The tray object is created only after the license check passes, and it
                        // receives the raw command-line arguments.
                        s_taskTrayMain = new CDtTaskTrayMain(e.Args);
                    }
                    else
                    {
                        // When the license fails, cleanup runs in reverse order of setup: the
                        // license manager is released, the remote registration is undone, and the
                        // mutex is closed before the forced exit.
                        if (null != s_licenseManager)
                        {
                            s_licenseManager.Release(DtLicenseArgument.LICENSEFUNC_R_NONE);
                            s_licenseManager = null;
                        }
                        if (null != remoteObjectMgr)
                        {
                            remoteObjectMgr.Unregister();
                        }
                        if (null != s_mutex) s_mutex.Close();
                        s_mutex = null;
                        Shutdown();
                        Environment.Exit(0);
                        return;
                    }
                }
                else
                {
                    //2重起動しようとした場合表示処理に書き換え
                    if (null != e.Args)
                    {
                        // In a second copy, every argument equal to "/i" in any letter case, for
                        // example "/I", triggers one remote Execute call. The argument is found by
                        // scanning the whole array, so it works in any position.
                        if (0 != e.Args.Length)
                        {
                            for (int i = 0; i < e.Args.Length; i++)
                            {
                                if (e.Args[i].Equals("/i", StringComparison.OrdinalIgnoreCase))
                                {
                                    // This fetches the remote object that the running copy
                                    // registered. A null result is only logged, and the second
                                    // copy still exits.
                                    CDtMonitorRemoteObject remoteObj = CDtMonitorRemoteObjectManager.GetRemotoObject();
                                    if (null != remoteObj)
                                    {
                                        remoteObj.Execute();
                                    }
                                    else
                                    {
                                        s_logger.LogError("failed to get CDtMonitorRemoteObject.");
                                    }
                                }
                            }
                        }
                    }
                    // This copy never owned the mutex, so it only closes its handle and does not
                    // release it.
                    s_logger.LogError("Already Running");
                    if (null != s_mutex) s_mutex.Close();
                    s_mutex = null;
                    Shutdown();
                    Environment.Exit(0);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception during startup ends up here. Whatever state was already acquired
                // is undone, a fixed startup-failure message is shown, and a dump and report are
                // written before the forced exit.
                s_logger.LogErrorException(ex);
                if (null != s_licenseManager)
                {
                    s_licenseManager.Release(DtLicenseArgument.LICENSEFUNC_R_NONE);
                    s_licenseManager = null;
                }
                if (null != s_mutex) s_mutex.Close();
                s_mutex = null;
                if (null != s_taskTrayMain) s_taskTrayMain.Dispose();

                // 起動では、原版の文言を準備しておいて、文言を読みに行かない
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0002", "TPM000001");

                // ダンプ出力
                string dumpFilePath = MiniDump.Write();
                // The same report writer as the unhandled-exception handler is used, so startup
                // failures appear in the same .rpt file next to the new dump path.
                dumpUnhandledException(ex, dumpFilePath);
                Shutdown();
                // ログを出して強制終了する
                CIwLogManager.LogForceFlush();
                // The log is flushed first because Environment.Exit ends the process straight
                // away.
                Environment.Exit(0);
                return;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This is the callback registered with the remote object manager. BeginInvoke queues the
        /// work on the application dispatcher, so it runs on the UI thread whatever thread calls
        /// it, and this method returns without waiting.
        /// </summary>
        private void showGadgetPrinterList()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);

            Action gadget = delegate()
                            {
                                // s_taskTrayMain stays null until the license check has passed, so
                                // a request that arrives earlier does nothing.
                                if (null != s_taskTrayMain)
                                {
                                    s_taskTrayMain.ShowGadgetPrinterList();
                                }
                            };
            // The delegate reads s_taskTrayMain only when the dispatcher runs it, not when it is
            // queued.
            Current.Dispatcher.BeginInvoke(gadget);

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// メッセージのリソースの登録
        /// </summary> 
        private static bool addMessageResource()
        {
            // This must run after the glossary dictionaries are merged, because the captions come
            // from them. A missing resource key makes FindResource throw, and the general catch
            // then returns false.
            try
            {
                // プリンタモニタのメッセージ情報を登録
                string caption = Current.FindResource("GL_TPM_PRINTERMONITOR_APPNAME") as string;
                // The captions are passed in with each message file, so message boxes from this
                // file show the printer monitor's application name.
                CDtMessageBoxResultData loadXmlResult = CDtMessageBoxHelper.LoadXml("ms_elrovo_print_monitor.xml", caption);
                if (null != loadXmlResult) s_logger.LogComment(2u, "loadXmlResult(printer monitor)=[{0}]", loadXmlResult.MessageResult.ToString()); //返り値

                // ガジェットのメッセージ情報を登録
                string gadgetCaption = Current.FindResource("GL_GDT_GADGET_APPNAME") as string;
                loadXmlResult = CDtMessageBoxHelper.LoadXml("ms_elrovo_gadget.xml", gadgetCaption);
                if (null != loadXmlResult) s_logger.LogComment(2u, "loadXmlResult(gadget)=[{0}]", loadXmlResult.MessageResult.ToString()); //返り値

                // A null result from LoadXml is not a failure; only an exception makes this method
                // return false.
                return true;
            }
            catch (CDtMessageBoxHelperException tmle)
            {
                s_logger.LogErrorException(tmle);
                return false;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            
        }

        /// <summary>
        /// Mutex生成
        /// </summary>
        /// <returns>bool 生成結果</returns>
        private static bool createMutex()
        {
            // isSuccess exists only so the finally block can log the result. It becomes true only
            // after the mutex object was created.
            bool isSuccess = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);
                string account = Environment.UserDomainName + @"\" + Environment.UserName;
                
                // The rule gives the current user Synchronize, so the user can wait on the mutex,
                // and Modify, so the user can release it. WaitOne and ReleaseMutex in this class
                // depend on both.
                MutexSecurity security = new MutexSecurity();
                MutexAccessRule rule = new MutexAccessRule(account
                                                          , MutexRights.Modify | MutexRights.Synchronize
                                                          , AccessControlType.Allow);
                security.AddAccessRule(rule);
                bool createNew =false;
                // The mutex is created without an owner, and createNew is not read. Ownership is
                // decided only by the WaitOne call in StartUp, so a new mutex and an existing one
                // are handled the same way.
                s_mutex = new Mutex(false, APPNAME_PRINTERMONITOR, out createNew, security);
                isSuccess = true;
                return true;
            }
            catch (System.UnauthorizedAccessException uae)
            {
                // Only UnauthorizedAccessException is handled here: it is logged, a message is
                // shown and false is returned. Any other exception goes up to the catch block in
                // StartUp.
                s_logger.LogErrorException(uae);
                CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0007", "TPM000002");
                return false;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name, "Result = {0}", isSuccess);
            }
        }
        #endregion private関数(イベントハンドラ)

        #region private関数(ライセンスチェック)
        /// <summary>
        /// ライセンスチェック
        /// </summary>
        /// <returns>bool 判定結果</returns>
        private static bool isValidLicense()
        {
            // The license manager is stored in s_licenseManager before the check runs, so
            // StartUp's failure branch and Application_Exit can release it even when this method
            // returns false or throws.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);

                // プリンタモニタのアプリケーション名を登録
                string appName = Current.FindResource("GL_TPM_PRINTERMONITOR_APPNAME") as string;
                // The application name from the glossary and the PRINTERMONITOR suffix are both
                // passed to the license manager.
                s_licenseManager = new CDtLicenseManager(appName, CDtLicenseSuffixMutex.PRINTERMONITOR );

                // ライセンスチェック
                DtLicenseArgument licenseArg = DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE
                                               | DtLicenseArgument.LICENSEFUNC_IVL_TRYACTIVATION;
                // The combined flags ask the manager to test the license and also to try
                // activation in one call.
                CDtLicenseInfomation licenseInfo =s_licenseManager.IsValidLicense(licenseArg);
                // Each field of licenseInfo is logged only when it is not null, so the log call
                // itself cannot fail on a missing result.
                s_logger.LogComment(2u, "IsValidLicense at [{0}]. licenseArgment=[{1}]"
                                                + ", Result=[{2}], LicenseType=[{3}], LicenseLimit=[{4}]",
                             MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                + MethodBase.GetCurrentMethod().Name, licenseArg.ToString(),
                                                null != licenseInfo ? licenseInfo.Result.ToString() : "null",
                                                null != licenseInfo ? licenseInfo.LicenseType.ToString(CultureInfo.InvariantCulture) : "null",
                                                null != licenseInfo ? licenseInfo.LicenseLimit.ToString(CultureInfo.InvariantCulture) : "null"); //関数返り値とパラメータ

                //ライセンスチェック判定
                if (null == licenseInfo
                    || !licenseInfo.Result)
                {
                    // Both a null result and a false Result count as an invalid license and are
                    // logged with "null" placeholders where needed.
                    s_logger.LogError("invalid license at [{0}]. Result=[{1}], LicenseType=[{2}]",
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                        null != licenseInfo ? licenseInfo.Result.ToString() : "null",
                        null != licenseInfo ? licenseInfo.LicenseType.ToString(CultureInfo.InvariantCulture) : "null");
                    return false;
                }

                // ガジェットのライセンス情報を保持
                CDtGadgetLicenseInfo instance = CDtGadgetLicenseInfo.GetInstance();
                // The license type is copied into the gadget's shared singleton so that gadget
                // code can read it later.
                instance.LicenseType = licenseInfo.LicenseType;

                // トライアル残日数設定
                if (AppCertConst.APPCERT_LICENSETYPE_TRIAL == licenseInfo.LicenseType)
                {
                    // The remaining trial days are stored only for the trial license type; for
                    // other types TrialDays keeps whatever value the singleton already had.
                    instance.TrialDays = licenseInfo.LicenseLimit;
                    s_logger.LogComment(65535u, "trialDays=[{0}]",instance.TrialDays.ToString(CultureInfo.InvariantCulture));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception counts as an invalid license, and the caller then releases the
                // manager created above.
                s_logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion private関数(ライセンスチェック)

        #region private関数(アップグレード)

        /// <summary>
        /// ユーザーデータアップグレード、ユーザーデータインポート処理
        /// </summary>
        /// <returns>処理結果</returns>
        private bool updradeAndImportUserData()
        {
            // The three steps run in a fixed order: the full import (first-run data), then the
            // upgrade, then the application import. The first step that fails stops the rest.
            // There is no catch block because both helpers catch every exception and return false
            // instead.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                               + MethodBase.GetCurrentMethod().Name);

                //importUserDataAll処理
                if (!importUserData(true))
                {
                   // Each failure branch closes and nulls the mutex before calling Shutdown, so
                   // Application_Exit will not try to release it.
                   s_logger.LogWarning("ImportAllUserData processing. cancel starting.");
                   if (null != s_mutex) {
                       s_mutex.Close();
                   }
                    s_mutex = null;
                    Shutdown();
                    return false;
                }

                //updrageAllUserData処理
                if (!upgradeUserData())
                {
                    s_logger.LogWarning("UpgradeAllUserData processing. cancel starting.");
                    if (null != s_mutex) {
                        s_mutex.Close();
                    }
                    s_mutex = null;
                    Shutdown();
                    return false;
                }

                //importUserData処理
                if (!importUserData(false))
                {
                   s_logger.LogWarning("importUserData processing. cancel starting.");
                   if (null != s_mutex) {
                       s_mutex.Close();
                   }
                    s_mutex = null;
                    Shutdown();
                    return false;
                }
                return true;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                             + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ユーザーデータ更新チェック処理
        /// 実際の取込処理は他プロセスが行う。
        /// </summary>
        private static bool upgradeUserData()
        {
            // 結果受け取りの初期化
            CDtUpgradeStatus status = null;
            // リトライカウント
            int tryCount = 0;

            // The actual upgrade is run by another process; this method only waits for it. On the
            // first call, any status other than Processing returns true at once. While the status
            // is Processing, it polls every 5 s up to 36 times, which blocks the calling thread
            // for as long as 180 s.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                               + MethodBase.GetCurrentMethod().Name);

                // ユーザーデータアップグレードクラスインスタンスの取得
                s_upHan = new CDtUpgradeHandler();

                // ユーザーデータアップグレードの実行
                status = s_upHan.UpgradeAllUserData();

                // 実行状態を確認してステータス毎に動作を切り分ける
                if (UpdateStatusKinds.Processing == status.UpgradeStatus) 
                {
                    //実行中
                    s_logger.LogComment(65535u, "Upgrade is now processing by other process.");
                    
                    // リトライ可能な状態のなら、5秒おきに実行して新規実行が可能か確認する
                    for ( tryCount = 1; tryCount <= MAX_UPGRADE_TRYCOUNT; tryCount++ )
                    {
                        // The retry number is logged before each 5-second sleep, so the log shows
                        // how long the wait has lasted.
                        s_logger.LogComment( 65535u, "Retry Count=[{0}]", tryCount.ToString( CultureInfo.InvariantCulture ) );
                        Thread.Sleep(WAIT_TIME_UPGRADE);
                        // The same handler is called again on each retry. If it returns any status
                        // other than Processing, the method returns true without checking what the
                        // status was.
                        status = s_upHan.UpgradeAllUserData();
                        if ( UpdateStatusKinds.Processing != status.UpgradeStatus )
                        {
                            // 実行中以外のステータスで抜ける
                            return true;
                        }
                    }
                    //リトライ限界
                    s_logger.LogComment(65535u, "Upgrade is still processing -> Quit retry");

                    // イメージメッセージ（起動できないと伝えてアプリを終了）
                    string caption = Current.FindResource("GL_TPM_PRINTERMONITOR_APPNAME") as string;
                    // After the last retry, the message data returned by the upgrade handler is
                    // shown with the printer monitor caption, and false makes startup stop.
                    status.MessageData.Caption = caption;
                    CDtTaskTrayUtility.ShowMessageBox(status.MessageData);
                    return false;
                }
                // This log line is reached only when the first call was not Processing.
                s_logger.LogComment(65535u, "upgradeUserData() Status={0}", status.UpgradeStatus);

                return true;
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
                return false;
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                return false;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                             + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion private関数(アップグレード)

        #region private関数(インポート)
        /// <summary>
        /// ユーザーデータインポートチェック処理
        /// importUserDataAll()とimportUserData()から呼び出される
        /// </summary>
        /// <returns>処理結果</returns>
        private static bool importUserData(bool i_isAll)
        {
            // i_isAll chooses which check and call pair is used: IsNeedImport with
            // ImportAllUserData, or IsNeedImportApp with ImportUserData. Unlike the upgrade check,
            // only the Done status counts as success. For example, Processing, then Processing,
            // then Done on the second retry returns true after about 10 s; any other final status
            // returns false.
            CDtImportStatus imStatus = null;         // 結果受け取り
            int tryCount = 0;                       // リトライカウント

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                               + MethodBase.GetCurrentMethod().Name, @"i_isAll=[{0}]", i_isAll.ToString() );

                // 初回起動時のインポート状態ならImportAllDataをスルー
                if (i_isAll && !CDtImportHandler.IsNeedImport() )
                {
                    // No full import is needed, so this step counts as done.
                    return true;
                }
                // 初回以外(2回目以降)でインポート状態なら無視する
                if (!i_isAll && !CDtImportHandler.IsNeedImportApp() )
                {
                    // No application import is needed, so this step counts as done.
                    return true;
                }

                // アプリデータインポートクラスインスタンスの取得
                s_imHan = new CDtImportHandler();

                // 初回以外ならユーザーデータインポートの実行
                if( i_isAll ) imStatus = s_imHan.ImportAllUserData();
                else imStatus = s_imHan.ImportUserData();

                // 実行状態を確認してステータス毎に動作を切り分ける
                if (DtImportStatusKinds.Processing == imStatus.ImportStatus)
                {
                    //実行中
                    s_logger.LogComment(65535u, "Import is now processing by other process.");

                    // リトライ可能な状態のなら、5秒おきに実行して新規実行が可能か確認する
                    for (tryCount = 1; tryCount <= MAX_UPGRADE_TRYCOUNT; tryCount++)
                    {
                        // The retries reuse the upgrade limits: 36 tries, 5 s apart, about 180 s
                        // at most.
                        s_logger.LogComment(65535u, "Retry Count=[{0}]", tryCount.ToString( CultureInfo.InvariantCulture ) );
                        Thread.Sleep(WAIT_TIME_UPGRADE);
                        if( i_isAll ) imStatus = s_imHan.ImportAllUserData();
                        else imStatus = s_imHan.ImportUserData();

                        // The first status that is not Processing ends the loop. Done gives true
                        // and any other status gives false.
                        if (DtImportStatusKinds.Processing != imStatus.ImportStatus)
                        {
                            // 実行中以外のステータスで抜ける
                            if (DtImportStatusKinds.Done == imStatus.ImportStatus)
                            {
                                // 成功は成功
                                return true;
                            }
                            //失敗までひとくくりで失敗
                            return false;
                        }
                    }
                    //リトライ限界
                    s_logger.LogComment(65535u, "Import is still processing -> Quit retry");

                    // イメージメッセージ（起動できないと伝えてアプリを終了）
                    string caption = Current.FindResource("GL_TPM_PRINTERMONITOR_APPNAME") as string;
                    // After the last retry, the import handler's own message is shown with the
                    // printer monitor caption, and false makes startup stop.
                    imStatus.MessageData.Caption = caption;
                    CDtTaskTrayUtility.ShowMessageBox(imStatus.MessageData);
                    return false;
                    
                }
                s_logger.LogComment(65535u, "importUserData() Status={0}", imStatus.ImportStatus);

                // When the first call was not Processing, the same rule applies: only Done means
                // success.
                if (DtImportStatusKinds.Done == imStatus.ImportStatus)
                {
                    // 成功は成功
                    return true;
                }
                return false;
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
                return false;
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                return false;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                             + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion private関数(インポート)

        #region 未処理例外ハンドラ

        /// <summary>
        /// 未処理例外出力処理
        /// </summary>
        /// <param name="i_ex">未処理例外</param>
        /// <param name="i_dumpPath">ダンプファイル出力先</param>
        private static void dumpUnhandledException(Exception i_ex, String i_dumpPath)
        {
            // The report is appended to a file named after the process, with the .rpt extension,
            // in the user's temp folder. Each call adds a timestamp line, the file version and the
            // dump path, then the exception chain.
            try
            {
                // 出力先情報の取得
                Process pr = Process.GetCurrentProcess();
                string tmpPath = Path.GetTempPath();
                // The path joins the temp folder, a separator and the current process name, for
                // example PrinterMonitor.rpt in the temp folder.
                string logFname = tmpPath + Path.DirectorySeparatorChar + pr.ProcessName + ".rpt";

                // アプリケーションのバージョン情報の取得 
                string outWord = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture)
                            + Environment.NewLine + " Version    : " + getAssemblyVersion()
                            + Environment.NewLine + " DumpPath   : " + i_dumpPath
                            + Environment.NewLine ;

                // 書き込み
                File.AppendAllText(logFname, outWord);

                // 内部に出現したExceptionを全部出力する
                writeUnhandledException(logFname, i_ex);
            }
            catch (IOException ex)
            {
                //ログストアとハンドラが落ちてれば、なんでもできない
                if (null != s_logger)
                {
                    // Only IO, access, not-supported and security exceptions are caught and logged
                    // when a logger exists. Any other exception goes up to the caller.
                    s_logger.LogErrorException(ex);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                //ログストアとハンドラが落ちてれば、なんでもできない
                if (null != s_logger)
                {
                    s_logger.LogErrorException(ex);
                }
            }
            catch (NotSupportedException ex)
            {
                //ログストアとハンドラが落ちてれば、なんでもできない
                if (null != s_logger)
                {
                    s_logger.LogErrorException(ex);
                }
            }
            catch (SecurityException ex)
            {
                //ログストアとハンドラが落ちてれば、なんでもできない
                if (null != s_logger)
                {
                    s_logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// 未処理例外をファイル出力する
        /// </summary>
        /// <param name="i_filePath">出力先ファイル</param>
        /// <param name="i_ex">未処理例外</param>
        private static void writeUnhandledException(String i_filePath, Exception i_ex)
        {
            // One block is written for each exception, containing its source, full type name,
            // message and stack trace. The method then calls itself on InnerException, so the
            // chain is written from the outermost exception inward.
            string coredump = " Source     : " + i_ex.Source + Environment.NewLine
                      + " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine
                      + i_ex.StackTrace + Environment.NewLine + Environment.NewLine;
            
            File.AppendAllText(i_filePath, coredump);
            
            if (null != i_ex.InnerException)
            {
                // The recursion ends at the first exception whose InnerException is null. An
                // exception with one inner exception produces two blocks.
                writeUnhandledException(i_filePath, i_ex.InnerException);
            }
        }

        /// <summary>
        /// バージョン情報取得
        /// </summary>
        /// <returns>ファイルバージョン</returns>
        private static string getAssemblyVersion()
        {
            // An empty string is returned when the assembly has no file location or no version
            // info, so the report always gets some text.
            string retVal = "";
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            if (myAssembly != null && !String.IsNullOrEmpty(myAssembly.Location))
            {

                // The value is the file version from the file's version resource, not the assembly
                // version.
                FileVersionInfo verInfo = FileVersionInfo.GetVersionInfo(myAssembly.Location);
                if (null != verInfo)
                {
                    retVal = verInfo.FileVersion;
                }
            }
            return retVal;
        }
        #endregion 未処理例外ハンドラ

        #region イベントハンドラ
        /// <summary>
        /// ApplicationExitイベント
        /// </summary>
        /// <param name="sender">senderオブジェクト</param>
        /// <param name="e">ExitEventArgs</param>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Cleanup order: release the license, release and close the mutex, then dispose the
            // import and upgrade handlers. The finally block flushes the log and shuts down the
            // library last, even if a cleanup step throws.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                         + MethodBase.GetCurrentMethod().Name);
                s_logger.LogCommand("PrinterMonitor_Application_End(ApplicationExit)");
                if (null != s_licenseManager)
                {
                    s_licenseManager.Release(DtLicenseArgument.LICENSEFUNC_R_NONE);
                    s_licenseManager = null;
                }
                if (null != s_mutex)
                {
                    // Every path that ends without owning the mutex sets s_mutex to null first, so
                    // ReleaseMutex is reached only in the copy that won WaitOne.
                    s_mutex.ReleaseMutex();
                    s_mutex.Close();
                }
                if (null !=s_imHan)
                {
                    s_imHan.Dispose();
                }
                if (null != s_upHan)
                {
                    s_upHan.Dispose();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                             + MethodBase.GetCurrentMethod().Name);
                // The log is flushed before CIwLib.Shutdown because the logger comes from that
                // library.
                CIwLogManager.LogForceFlush();
                CIwLib.Shutdown();
            }
        }
        #endregion イベントハンドラ
    }
}
