/*
 * Entry point of the main browser process. Main takes a named mutex so that only one browser runs.
 * A later launch forwards its arguments to the running browser over IPC and exits with 0 or 1. The
 * first launch builds the WPF application, loads glossaries and messages, imports and upgrades
 * user data, creates the logic and main window view models, and wires the ribbon and the
 * controller delegates. It then publishes the IPC remote object, shows the window unless started
 * with /s, and runs the dispatcher until an explicit Shutdown. The finally block stops IPC,
 * terminates the PDF library if it was initialised, disposes the logic view model and releases the
 * mutex. All state lives in static fields shared by these helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.elroVo.TaskTray.DocumentMonitor;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Browser.Main
{
    /// <summary>
    /// メインブラウザ (elroVo.Browser.MainBrowser.exe) の起動クラス。
    /// アプリケーション、ロジックとウィンドウのビューモデル、メインウィンドウを作って結び、
    /// 他のプログラムが呼ぶ IPC サーバを公開して実行します。二つ目の起動は引数を起動中のブラウザに渡して終わります。
    /// メインウィンドウは閉じる代わりに隠れる (常駐する) ので、アプリケーションの終了は明示的に行います。
    /// </summary>
    public class CDtMainBrowser : Application
    {
        #region 定数

        /// <summary>
        /// IPC サーバのポート名 (端末・ユーザごとの名前にして使う。クライアントは 084 CDtBrowserUtility.GetBrowserRemotoObject)
        /// </summary>
        private const string IPC_PORT_NAME = "BrowserProcessIpcServerChannelPortName";

        /// <summary>
        /// 公開するリモートオブジェクトの URI
        /// </summary>
        private const string REMOTE_OBJECT_URI = "CDtShortcutImplementation";

        /// <summary>
        /// ブラウザが用いる用語集
        /// </summary>
        private static readonly string[] GLOSSARY_FILES = { "gl_elrovo_common.xaml", "gl_elrovo_browser.xaml", "gl_elrovo_share.xaml" };

        /// <summary>
        /// ブラウザが用いるメッセージファイル
        /// </summary>
        private static readonly string[] MESSAGE_FILES = { "ms_elrovo_browser.xml", "ms_elrovo_common.xml" };

        /// <summary>
        /// 正常終了 (二つ目の起動では、起動中のブラウザが引数を受け付けた)
        /// </summary>
        private const int EXIT_CODE_SUCCESS = 0;

        /// <summary>
        /// 異常終了 (起動できなかった、または起動中のブラウザが引数を受け付けなかった)
        /// </summary>
        private const int EXIT_CODE_ERROR = 1;

        /// <summary>
        /// ライセンスの確認方法 (確認して、未認証なら認証を試みる)
        /// </summary>
        private const DtLicenseArgument LICENSE_ARGUMENT =
            DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE | DtLicenseArgument.LICENSEFUNC_IVL_TRYACTIVATION;

        #endregion

        #region フィールド

        /// <summary>アプリケーション</summary>
        private static CDtMainBrowser s_application;

        /// <summary>ロジック用のビューモデル</summary>
        private static CDtLogicViewModel s_logicViewModel;

        /// <summary>メインウィンドウのビューモデル</summary>
        private static CDtMainWindowViewModel s_mainWindowViewModel;

        /// <summary>メインウィンドウ</summary>
        private static CDtMainWindow s_mainWindow;

        /// <summary>IPC サーバのチャネル</summary>
        private static IChannel s_serverChannel;

        /// <summary>ライセンスを確認済みか</summary>
        private static bool s_isLicenseChecked;

        /// <summary>PDF ライブラリを初期化したか</summary>
        private static bool s_isPDFLInitialized;

        #endregion

        #region 起動

        /// <summary>
        /// メインブラウザを起動します。
        /// </summary>
        /// <param name="args">
        /// 起動引数。/a "ファイル"、/c "フォルダ"、/b "作業フォルダ" はその場所を開く。/s はログオン時の起動で、ウィンドウを表示せずに常駐する。
        /// ショートカットファイル、.iwr ファイルのパスはそのショートカット、キャビネットを開く。
        /// </param>
        [STAThread]
        public static void Main(string[] args)
        {
            // Declared outside the try so the finally can release and close the mutex on every
            // exit path, including the early returns.
            Mutex mutex = null;
            // The finally calls ReleaseMutex only when this is true, because releasing a mutex the
            // thread does not own throws.
            bool ownsMutex = false;
            try
            {
                // The library is initialised before the first log call. The finally shuts it down
                // last, after the final flush.
                CIwLib.Initialize();
                CDtDefines.Logger.LogFunctionStart("CDtMainBrowser." + CIwLogger.GetMethodName("Main"));

                // 2. 二つ目の起動は引数を起動中のブラウザに渡して終わる
                mutex = CDtBrowserUtility.CreateMainBrowserMutex();
                try
                {
                    // A timeout of 0 tests the mutex without waiting: true means no other browser
                    // holds it.
                    ownsMutex = mutex.WaitOne(0, false);
                }
                catch (AbandonedMutexException)
                {
                    // 前のブラウザが解放せずに終わった
                    ownsMutex = true;
                }
                if (!ownsMutex)
                {
                    // Nothing else has been created at this point. The finally therefore only
                    // closes the unowned mutex, and its other steps find null fields and do
                    // nothing.
                    Environment.ExitCode = handOverToRunningBrowser(args);
                    return;
                }

                // 1. アプリケーション (メインウィンドウは隠れるので終了は明示的に行う)
                s_application = new CDtMainBrowser();
                // Run returns only after Shutdown, which mainWindowClosedEventHandler calls when
                // the window really closes.
                s_application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                // Glossaries must be loaded before GL_ELROVO_BROWSER_APPNAME is looked up, because
                // both the message captions and the license manager name come from that resource.
                loadLocalizeData();
                // Both handlers are attached before the import and upgrade, so a session end or a
                // UI exception during start-up is already handled.
                s_application.DispatcherUnhandledException += currentDispatcherUnhandledException;
                s_application.SessionEnding += sessionEndingEventHandler;

                // 3. ユーザデータのインポートとアップグレード
                if (!importAndUpgradeUserData())
                {
                    // This ends the launch with exit code 1 before any window or IPC server
                    // exists.
                    Environment.ExitCode = EXIT_CODE_ERROR;
                    return;
                }

                // 5. ロジックとウィンドウ
                s_logicViewModel = new CDtLogicViewModel(DtBrowserType.MainBrowser, true);
                // ホットフォルダの設定変更の通知は、ブラウザ内で動くドキュメントモニタのホットフォルダ監視に渡す
                s_logicViewModel.DoWorkEventHandlerForHotFolderProcessCommunicater = doWorkHotFolderUpdate;

                // 4. ライセンス (確認はウィンドウを表示する前。ログオン時の起動はウィンドウを初めて表示する時)
                string applicationName = s_application.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
                // Only the manager is created here. checkLicense does the actual check when
                // showMainWindow first runs, so an /s launch does no license check until then.
                s_logicViewModel.LicenseManager = new CDtLicenseManager(applicationName, CDtLicenseSuffixMutex.BROWSER);

                // s_mainWindowViewModel is assigned before initializeRibbon because
                // createRibbonTab, which the ribbon view model can call through its delegate,
                // reads this static field.
                s_mainWindowViewModel = new CDtMainWindowViewModel();
                s_mainWindow = new CDtMainWindow(s_mainWindowViewModel);
                s_mainWindowViewModel.Initialize(s_mainWindow, s_logicViewModel);
                // ウィンドウの位置、サイズを設定ファイルから読み込む
                s_mainWindowViewModel.LoadWindowSettingFile();
                initializeRibbon(s_mainWindowViewModel.RibbonViewModel);

                // 6. 遅延起動処理と終了処理が呼ぶ処理
                setMainBrowserController(s_logicViewModel.Agent.MainBrowserController);

                // 8. エディタ、Web プレビューなどのプログラムが呼ぶ IPC サーバ
                startIpcServer();
                // Gives CDtShortcutImplementation the window and logic view model that its
                // published instance uses when serving IPC calls.
                CDtShortcutImplementation.SetWindow(s_mainWindow, s_logicViewModel);

                // 9. 表示して実行する (ログオン時の起動は表示しない)
                s_mainWindow.Closed += mainWindowClosedEventHandler;
                // With /s the window stays hidden and no license check is done. Both happen later
                // when showMainWindow runs, for example through the controller's
                // ShowMainWindowDelegate.
                if (!isStartupLaunch(args))
                {
                    try
                    {
                        showMainWindow();
                    }
                    catch (CDtBrowserLicenseException e)
                    {
                        // ライセンスがない: ウィンドウを表示せずに終わる
                        CDtDefines.Logger.LogErrorException(e);
                        // The window is never shown. The finally still disposes the logic view
                        // model, which releases the license mutex.
                        Environment.ExitCode = EXIT_CODE_ERROR;
                        return;
                    }
                }
                // Blocks in the dispatcher loop until Shutdown is called.
                s_application.Run();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Any exception escaping start-up or Run is logged and ends the process with exit
                // code 1.
                Environment.ExitCode = EXIT_CODE_ERROR;
            }
            finally
            {
                // Runs on every path. Each step checks its own state, so an early return with
                // nothing created does nothing here.
                stopIpcServer();
                if (s_isPDFLInitialized)
                {
                    CDtPDFDocument.Term();
                }
                if (s_logicViewModel != null)
                {
                    // ライセンスのミューテックスを解放する
                    s_logicViewModel.Dispose();
                }
                if (mutex != null)
                {
                    if (ownsMutex)
                    {
                        mutex.ReleaseMutex();
                    }
                    // Close is called whether or not the mutex was owned, so the handle is always
                    // freed.
                    mutex.Close();
                }
                CDtDefines.Logger.LogFunctionEnd("CDtMainBrowser." + CIwLogger.GetMethodName("Main"));
                // The logs are flushed before the library shuts down, so the final entries are
                // written.
                CIwLogManager.LogForceFlush();
                CIwLib.Shutdown();
            }
        }

        /// <summary>
        /// 外部からの指示でメインウィンドウを閉じ、ブラウザを終了させます (エディタの閉じる要求など)。
        /// 閉じる処理 (MainClosing) が常駐と判断した場合はウィンドウは隠れるだけです。
        /// </summary>
        /// <param name="i_shutdownType">終了の種類</param>
        internal static void closeExternalMainWindow(DtShutdownType i_shutdownType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMainBrowser." + CIwLogger.GetMethodName("closeExternalMainWindow"), "ShutdownType={0}", i_shutdownType);

                // The view model is still null if, for example, the session ends during the import
                // or upgrade; the request is then ignored.
                if (s_mainWindowViewModel == null)
                {
                    return;
                }
                // The type is set before the command runs, so the closing logic sees the kind of
                // this request.
                s_mainWindowViewModel.ShutdownType = i_shutdownType;
                s_mainWindowViewModel.RequestClosingCommand.Execute(null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMainBrowser." + CIwLogger.GetMethodName("closeExternalMainWindow"));
            }
        }

        #endregion

        #region 起動の下請け

        /// <summary>
        /// 起動中のブラウザに起動引数を渡します (二つ目の起動)。
        /// </summary>
        /// <param name="i_args">起動引数</param>
        /// <returns>終了コード (受け付けられた場合は 0)</returns>
        private static int handOverToRunningBrowser(string[] i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtMainBrowser." + CIwLogger.GetMethodName("handOverToRunningBrowser"));

                // Null means the running browser's IPC object could not be reached, which gives
                // exit code 1.
                IDtBrowserRemotoObjectInterface browser = CDtBrowserUtility.GetBrowserRemotoObject();
                if (browser == null)
                {
                    return EXIT_CODE_ERROR;
                }

                // ログオン時の起動は、起動済みなら何もしない
                if (isStartupLaunch(i_args))
                {
                    // A second /s launch only confirms that a browser is running and exits with 0.
                    return EXIT_CODE_SUCCESS;
                }

                // 一度も表示していないブラウザは、表示する時に引数を読む (遅延起動処理)
                string[] commandLineArgs = Environment.GetCommandLineArgs();
                // A browser that has not been shown yet receives the whole command line and
                // processes it when it first shows its window.
                if (DtApplicationStatus.Collapsed.Equals(browser.GetApplicationStatus()))
                {
                    return DtResultType.Success.Equals(browser.MainWindowActivateForCollapsed(commandLineArgs)) ? EXIT_CODE_SUCCESS : EXIT_CODE_ERROR;
                }

                // The window is activated before any location is opened; a failure here skips the
                // location request.
                if (!DtResultType.Success.Equals(browser.MainWindowActivate()))
                {
                    return EXIT_CODE_ERROR;
                }

                // Starts as "True", so a launch with no arguments only activates the window and
                // exits with 0.
                string result = bool.TrueString;
                if (hasLocationSwitch(commandLineArgs))
                {
                    // /a、/c、/b: その場所を開く (起動時と同じく 113 CDtShortcutManager が引数を読む)
                    IList<string> address = new CDtShortcutManager(null).ReadLocalShortcutFile(commandLineArgs);
                    // The location switches are parsed by the same shortcut manager used at
                    // start-up, and the resulting address list is sent to the running browser.
                    result = browser.LocationAddress(new List<string>(address));
                }
                else if (i_args.Length > 0 && CDtBrowserCheckUtility.IsIwr(i_args[0]))
                {
                    // .iwr: キャビネットを開く
                    result = browser.ShortcutCabinetEntry(i_args[0]);
                }
                else if (i_args.Length > 0)
                {
                    // ショートカットファイル: その場所を開く
                    result = browser.ShortcutAddress(i_args[0]);
                }

                // The remote methods return a string. Only "True" in any case gives 0; any other
                // value, including null, gives 1.
                return bool.TrueString.Equals(result, StringComparison.OrdinalIgnoreCase) ? EXIT_CODE_SUCCESS : EXIT_CODE_ERROR;
            }
            catch (RemotingException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Only remoting failures are handled here. Other exceptions reach Main's catch,
                // which also sets exit code 1.
                return EXIT_CODE_ERROR;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtMainBrowser." + CIwLogger.GetMethodName("handOverToRunningBrowser"));
            }
        }

        /// <summary>
        /// ログオン時の起動 (/s) か
        /// </summary>
        private static bool isStartupLaunch(string[] i_args)
        {
            // Matches the startup switch anywhere in the arguments, ignoring case.
            return i_args.Any(arg => CDtShortcutManager.SWITCH_COMMAND_STARTUP.Equals(arg, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 場所を指定する引数 (/a、/c、/b) があるか
        /// </summary>
        private static bool hasLocationSwitch(string[] i_commandLineArgs)
        {
            // Each switch must be a whole argument, compared without regard to case; a switch
            // joined to its value in one argument does not match.
            return i_commandLineArgs.Any(arg =>
                CDtShortcutManager.SWITCH_COMMAND_LOCATION_FILE.Equals(arg, StringComparison.OrdinalIgnoreCase)
                || CDtShortcutManager.SWITCH_COMMAND_LOCATION_FOLDER.Equals(arg, StringComparison.OrdinalIgnoreCase)
                || CDtShortcutManager.SWITCH_COMMAND_IWCFILE.Equals(arg, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 用語集とメッセージファイルを読み込みます (インストールフォルダの言語フォルダから)。
        /// </summary>
        private static void loadLocalizeData()
        {
            // For duplicate keys, the dictionary merged later wins in WPF lookups, so the order of
            // GLOSSARY_FILES decides which definition is used.
            foreach (string glossaryFile in GLOSSARY_FILES)
            {
                CDtGlossaryHelper.AddGlossaryResource(s_application.Resources.MergedDictionaries, glossaryFile);
            }

            // The caption is null when the resource is missing, because the as-cast of
            // TryFindResource's null result gives null.
            string caption = s_application.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
            foreach (string messageFile in MESSAGE_FILES)
            {
                CDtBrowserMessageBoxHelper.loadFile(messageFile, caption);
            }
            // Set only after every glossary and message file has been loaded.
            CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
        }

        /// <summary>
        /// ユーザデータのインポートとアップグレードを行います。
        /// </summary>
        /// <returns>起動を続ける場合は true (失敗の通知はインポート・アップグレード側が行う)</returns>
        private static bool importAndUpgradeUserData()
        {
            try
            {
                // The order matters: imported user data is upgraded in the same run, and the
                // application import comes after the upgrade.
                if (CDtImportHandler.IsNeedImport())
                {
                    CDtBrowserDataUpgrader.ImportUserData(true);
                }
                if (!CDtUpgradeHandler.IsUpgradeDone())
                {
                    CDtBrowserDataUpgrader.GetInstance().UpgradeAllUserData();
                }
                if (CDtImportHandler.IsNeedImportApp())
                {
                    CDtBrowserDataUpgrader.ImportUserData(false);
                }
                return true;
            }
            catch (CDtBrowserImportException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Only import and upgrade exceptions return false here. Any other exception
                // propagates to Main's catch.
                return false;
            }
            catch (CDtBrowserUpgradeException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return false;
            }
        }

        /// <summary>
        /// ライセンスを確認します (初めて表示する時に一度)。
        /// </summary>
        /// <exception cref="CDtBrowserLicenseException">ライセンスがない</exception>
        private static void checkLicense()
        {
            // Runs once. After a successful check the flag skips later calls, and without a
            // license manager no check is made at all.
            if (s_isLicenseChecked || s_logicViewModel.LicenseManager == null)
            {
                return;
            }

            CDtLicenseInfomation licenseInfo = s_logicViewModel.LicenseManager.IsValidLicense(LICENSE_ARGUMENT);
            // A null answer is treated the same as an invalid license.
            if (licenseInfo == null || !licenseInfo.Result)
            {
                throw new CDtBrowserLicenseException("The browser has no valid licence.");
            }
            s_isLicenseChecked = true;
            s_logicViewModel.IsReleaseLicenseCompleted = false;
            // The customer name goes to the status bar only for a site license.
            if (licenseInfo.LicenseType == AppCertConst.APPCERT_LICENSETYPE_SITE)
            {
                s_mainWindowViewModel.StatusBarViewModel.SetCustomer(licenseInfo.Customer);
            }
        }

        #endregion

        #region リボン

        /// <summary>
        /// リボンのタブを作るデリゲートを渡し、ユーザのリボン構成 (なければ既定の構成) の順にタブを並べます
        /// (ウィンドウを表示する前に。リボンの読み込み時 (LoadedCommand) に各タブが構成に合わせて更新される)。
        /// </summary>
        /// <param name="i_ribbonViewModel">リボンのビューモデル</param>
        private static void initializeRibbon(CDtRibbonViewModel i_ribbonViewModel)
        {
            // The delegate is set before any AddRibbonTab call, so every tab added can be built
            // through createRibbonTab.
            i_ribbonViewModel.SetCreateRibbonTabDelegate(createRibbonTab);
            CDtRibbonCustomizeRibbonInfo ribbonInfo = i_ribbonViewModel.RibbonTabCustomizeRootInfo;
            foreach (CDtRibbonCustomizeTabInfo tabInfo in ribbonInfo.Tabs)
            {
                // Each tab is added at the current list count, so tabs are appended in the saved
                // order. For example, three configured tabs get positions 0, 1 and 2.
                i_ribbonViewModel.AddRibbonTab(tabInfo.ID, i_ribbonViewModel.RibbonTabList.Count, false);
            }
            // 前回のリボンの最小化状態
            i_ribbonViewModel.IsMinimized = ribbonInfo.IsMinimized;
        }

        /// <summary>
        /// キーのリボンタブのビュー (190) を作り、そのタブのビューモデル (177) と結びます。
        /// </summary>
        /// <param name="i_key">リボンタブのキー (タブのビューモデルの RibbonTabID)</param>
        /// <returns>リボンタブ。ユーザが作ったタブのキーは null (リボンのビューモデルがリボン構成から作る)</returns>
        private static RibbonTab createRibbonTab(string i_key)
        {
            CDtRibbonViewModel ribbonViewModel = s_mainWindowViewModel.RibbonViewModel;
            RibbonTab tab;
            CDtRibbonTabViewModelBase tabViewModel;
            // Each known key pairs a new view with the tab view model already held by the ribbon
            // view model. Any other key returns null.
            switch (i_key)
            {
                case CDtRibbonConstants.HOME_TAB_KEY:
                    tab = new CDtRibbonHomeTab();
                    tabViewModel = ribbonViewModel.RibbonHomeTabViewModel;
                    break;
                case CDtRibbonConstants.FAX_TAB_KEY:
                    tab = new CDtRibbonFaxTab();
                    tabViewModel = ribbonViewModel.RibbonFaxTabViewModel;
                    break;
                case CDtRibbonConstants.PRINT_DOCUMENT_TAB_KEY:
                    tab = new CDtRibbonPrintDocumentTab();
                    tabViewModel = ribbonViewModel.RibbonPrintDocumentTabViewModel;
                    break;
                case CDtRibbonConstants.PREVIEW_TAB_KEY:
                    tab = new CDtRibbonPreviewTab();
                    tabViewModel = ribbonViewModel.RibbonPreviewTabViewModel;
                    break;
                case CDtRibbonConstants.SHARE_LIBRARY_TAB_KEY:
                    tab = new CDtRibbonShareLibraryTab();
                    tabViewModel = ribbonViewModel.RibbonShareLibraryTabViewModel;
                    break;
                case CDtRibbonConstants.RECYCLE_BIN_TAB_KEY:
                    tab = new CDtRibbonRecycleBinTab();
                    tabViewModel = ribbonViewModel.RibbonRecycleBinTabViewModel;
                    break;
                case CDtRibbonConstants.CATEGORY_RECYCLE_BIN_TAB_KEY:
                    tab = new CDtRibbonCategoryRecycleBinTab();
                    tabViewModel = ribbonViewModel.RibbonCategoryRecycleBinTabViewModel;
                    break;
                case CDtRibbonConstants.FAX_LIBRARY_TAB_KEY:
                    tab = new CDtRibbonFaxLibraryTab();
                    tabViewModel = ribbonViewModel.RibbonFaxLibraryTabViewModel;
                    break;
                case CDtRibbonConstants.MY_TRAY_TAB_KEY:
                    tab = new CDtRibbonMyTrayTab();
                    tabViewModel = ribbonViewModel.RibbonMyTrayTabViewModel;
                    break;
                case CDtRibbonConstants.SEARCH_TAB_KEY:
                    tab = new CDtRibbonSearchTab();
                    tabViewModel = ribbonViewModel.RibbonSearchTabViewModel;
                    break;
                default:
                    return null;
            }

            // タブのビューモデルはビューのリソースからグループを取り出す (RibbonTabResource)
            tabViewModel.View = tab;
            // The link goes both ways: the view model can reach the view's resources, and the view
            // binds to the view model.
            tab.DataContext = tabViewModel;
            // コンテキストタブ・モーダルタブの表示はビューモデルの IsVisible に従う
            CDtUIViewModelUtility.SetBindingVisibility(tab);
            return tab;
        }

        #endregion

        #region メインブラウザのコントローラーに渡す処理

        /// <summary>
        /// 遅延起動処理 (148) と終了処理が呼ぶ処理を設定します。ドキュメントモニタの開始・終了、
        /// 設定変更フラグ、ドキュメントモニタ画面・イベントの更新はウィンドウのビューモデルが設定済み (177 CDtDocumentMonitorEventHandler)。
        /// </summary>
        /// <param name="i_controller">メインブラウザのコントローラー</param>
        private static void setMainBrowserController(CDtMainBrowserController i_controller)
        {
            // The controller keeps only these delegates and calls them later. They are its only
            // way back into this class's static state.
            i_controller.ShowMainWindowDelegate = showMainWindow;
            i_controller.InitializePDFLDelegate = initializePDFL;
            i_controller.ChangeRibbonTabDelegate = changeRibbonTab;
            i_controller.StartDBManagerDelegate = CDtDBManagerUtility.Execute;
            i_controller.CheckRegisteredFaxLibraryDelegate = checkRegisteredFaxLibrary;
            i_controller.StartFaxSendLogJobMonitorDelegate = startFaxSendLogJobMonitor;
        }

        /// <summary>
        /// メインウィンドウを表示します (起動時、およびログオン時の起動後に初めて表示する時)。
        /// </summary>
        /// <exception cref="CDtBrowserLicenseException">ライセンスがない</exception>
        private static void showMainWindow()
        {
            // The license is checked before Show, so an unlicensed browser never becomes visible;
            // the exception goes to the caller.
            checkLicense();

            // 表示済みにすると、読み込み時 (LoadedCommand) に保存したウィンドウ状態が適用され、遅延起動処理が始まる
            s_mainWindowViewModel.IsMainWindowFirstShown = true;
            // Activate after Show brings the window to the foreground, including when it is shown
            // from the hidden /s state.
            s_mainWindow.Show();
            s_mainWindow.Activate();
        }

        /// <summary>
        /// PDF ライブラリを初期化します (終了時に Term する)。
        /// </summary>
        private static void initializePDFL()
        {
            // The guard makes repeated calls initialise only once. The same flag tells Main's
            // finally whether Term is needed.
            if (!s_isPDFLInitialized)
            {
                CDtPDFDocument.Init();
                s_isPDFLInitialized = true;
            }
        }

        /// <summary>
        /// 起動時に開いた場所に合ったリボンタブを選択します (FAX ライブラリならその管理タブ、それ以外はホーム)。
        /// </summary>
        private static void changeRibbonTab()
        {
            // Tab IDs are compared ordinally, so the case must match RibbonTabID exactly.
            string tabId = CDtCommonViewModelUtility.CheckFaxLibraryActive(s_mainWindowViewModel) ? "RibbonFaxLibraryTabKey" : "RibbonHomeTabKey";
            foreach (RibbonTab tab in s_mainWindowViewModel.RibbonViewModel.RibbonTabList)
            {
                IDtRibbonTabViewModel tabViewModel = tab.DataContext as IDtRibbonTabViewModel;
                // Only a visible tab is selected. If no tab matches, for example because the FAX
                // library tab is hidden, the current selection stays.
                if (tabViewModel != null && tabId.Equals(tabViewModel.RibbonTabID, StringComparison.Ordinal) && tab.IsVisible)
                {
                    tab.IsSelected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// FAX ライブラリの登録と FAX のジョブ追跡レジストリを合わせます
        /// (登録済みならレジストリを書き込み、未登録なら削除する。書き換えはレジストリ編集プログラムが行う)。
        /// </summary>
        private static void checkRegisteredFaxLibrary()
        {
            bool isRegistered = CDtUserSettings.FaxLibraryConditionXmlDocument.IsRegisteredFaxLibrary;
            // When the setting and the registry key already agree, no process is started.
            if (isRegistered == CDtBrowserUtility.ExistsFaxLibraryRegistryKey())
            {
                return;
            }

            using (Process process = new Process())
            {
                // The install path is joined to the program name without adding a separator.
                process.StartInfo.FileName = CIwAppEnvironment.GetInstallPath() + "elroVo.Common.RegistryEdit.exe";
                process.StartInfo.Arguments = isRegistered ? "set" : "delete";
                process.Start();
                // Waits for the editor to finish, blocking the calling thread. The exit code is
                // only logged and does not change the outcome.
                process.WaitForExit();
                CDtDefines.Logger.LogComment(15u, "RegistryEdit {0} ExitCode={1}", process.StartInfo.Arguments, process.ExitCode);
            }
        }

        /// <summary>
        /// FAX ライブラリが登録されていれば、FAX 送信ログ監視 (iW.FaxSendLog.JobMonitor.exe) を起動します。
        /// </summary>
        private static void startFaxSendLogJobMonitor()
        {
            if (CDtUserSettings.FaxLibraryConditionXmlDocument.IsRegisteredFaxLibrary)
            {
                CDtDBManagerFaxUtility.Execute();
            }
        }

        /// <summary>
        /// ホットフォルダの設定が変わったことを、ドキュメントモニタのホットフォルダ監視に知らせます (バックグラウンド)。
        /// </summary>
        private static void doWorkHotFolderUpdate(object i_sender, DoWorkEventArgs i_e)
        {
            CDtUpdateHotFolderSetting.GetInstance().UpdateHFSetting();
        }

        #endregion

        #region IPC サーバ

        /// <summary>
        /// エディタ、Web プレビューなどが呼ぶリモートオブジェクト (CDtShortcutImplementation) を IPC で公開します。
        /// </summary>
        private static void startIpcServer()
        {
            // The port name is derived per terminal and user; clients must derive the same name to
            // connect.
            string portName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, IPC_PORT_NAME);
            string authorizedGroup;
            using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
            {
                // 接続できるのは同じユーザだけ
                authorizedGroup = currentIdentity.Name;
            }
            // exclusiveAddressUse false opens the port without exclusive use. authorizedGroup
            // limits connections to the account named here.
            Hashtable properties = new Hashtable()
            {
                { "portName", portName },
                { "exclusiveAddressUse", false },
                { "authorizedGroup", authorizedGroup },
            };
            // TypeFilterLevel.Low limits which types the binary formatter will deserialize from
            // incoming calls.
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider()
            {
                TypeFilterLevel = TypeFilterLevel.Low,
            };
            s_serverChannel = new IpcServerChannel(properties, serverSinkProvider);
            ChannelServices.RegisterChannel(s_serverChannel, false);

            // 一つのインスタンスが全ての呼び出しに答える (リースなし)
            RemotingServices.Marshal(new CDtShortcutImplementation(), REMOTE_OBJECT_URI);
        }

        /// <summary>
        /// IPC サーバを止めます。
        /// </summary>
        private static void stopIpcServer()
        {
            // The null check makes this do nothing when the server never started, such as in a
            // second launch or an early failure.
            if (s_serverChannel != null)
            {
                ChannelServices.UnregisterChannel(s_serverChannel);
                s_serverChannel = null;
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// メインウィンドウが閉じた (常駐せずに終了した) ら、アプリケーションを終了します。
        /// </summary>
        private static void mainWindowClosedEventHandler(object i_sender, EventArgs i_e)
        {
            // Closed fires only when the window really closes, not when it is hidden. Shutdown
            // makes Run return in Main.
            s_application.Shutdown(EXIT_CODE_SUCCESS);
        }

        /// <summary>
        /// ログオフ・シャットダウンの時は、それを記録してブラウザを終了させます。
        /// </summary>
        private static void sessionEndingEventHandler(object i_sender, SessionEndingCancelEventArgs i_e)
        {
            CDtDefines.Logger.LogComment(15u, "SessionEnding Reason={0}", i_e.ReasonSessionEnding);
            if (s_logicViewModel != null && s_logicViewModel.Agent != null)
            {
                // The flag is set before the close request so that the closing logic can tell an
                // OS log-off or shutdown apart from other closes.
                s_logicViewModel.Agent.MainBrowserController.IsOSShutdownOrLogOff = true;
            }
            closeExternalMainWindow(DtShutdownType.ExitAndUnregistLogOffOrShutdown);
        }

        /// <summary>
        /// UI スレッドの未処理例外をログに書きます (処理はアプリケーションの既定のとおり)。
        /// </summary>
        private static void currentDispatcherUnhandledException(object i_sender, DispatcherUnhandledExceptionEventArgs i_e)
        {
            // Handled is left unset, so WPF's default handling follows. The log is flushed at once
            // because the process may end right after.
            CDtDefines.Logger.LogErrorException(i_e.Exception);
            CIwLogManager.LogForceFlush();
        }

        #endregion
    }
}
