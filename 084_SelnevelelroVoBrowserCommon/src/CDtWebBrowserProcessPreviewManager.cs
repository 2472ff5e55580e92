/*
 * Runs a separate browser preview executable and drives it through a .NET Remoting proxy over an
 * IPC channel, keeping one manager instance per process. For each window kind (main and search) it
 * keeps a map entry holding the preview window handle, plus flags for whether that window was
 * created and parented. Callers first go through CreatePreviewWindow, which may launch or relaunch
 * the process and then parents the window. ShowPreview, CancelPreview, SetTabOrder and
 * SetMouseCursor only forward to the proxy once a handle exists. Every remote call obtains the
 * proxy through getWebBrowserPreviewRemotoObject, which caches and pings it, and the restart
 * variant relaunches the process when no proxy is reachable. A display change against the saved
 * screen sizes, and a shutdown, change what later calls do until members are reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using Microsoft.Win32;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザプロセスプレビュー管理クラスです.
    /// シングルトンパターンとして設計します.
    /// </summary>
    public class CDtWebBrowserProcessPreviewManager
    {
        #region Static

        /// <summary>
        /// 管理クラス制御用オブジェクト.
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// CDtWebBrowserProcessPreviewManagerのインスタンス
        /// </summary>
        private static CDtWebBrowserProcessPreviewManager s_instance;

        /// <summary>
        /// Gets インスタンスを取得します.
        /// </summary>
        public static CDtWebBrowserProcessPreviewManager Instance
        {
            // Creates the instance on first read, and the constructor resets all state and
            // subscribes to display-change events, so the first access anywhere has those side
            // effects.
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CDtWebBrowserProcessPreviewManager();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Gets 管理クラスがインスタンス化されているかどうかを返します.
        /// </summary>
        public static bool IsInstance
        {
            // Reports whether Instance has been read before, without creating the instance, so
            // callers can check without triggering the constructor and its event subscription.
            get
            {
                // 管理クラスがインスタンス化されているかは、メンバ変数の値で判断する
                if (s_instance == null)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion Static

        /// <summary>
        /// プロセス間通信チャネル名.
        /// </summary>
        private const string c_iPCChannelName = "ipc://WebBrowserPreviewIpcServerChannelPortName";

        /// <summary>
        /// プロセスの入力待機タイムアウト(ミリ秒).
        /// </summary>
        private const int c_waitForInputIdleTimeout = 30000;

        /// <summary>
        /// プレビュー表示ウィンドウ作成の最大試行回数.
        /// </summary>
        private const int c_maxRetryCount = 10;

        /// <summary>
        /// 画面解像度変更によるプレビュー更新メソッド.
        /// </summary>
        public RePreviewForDisplaySettingsChangedDelegate RePreviewForDisplaySettingsChangedDelegate { get; set; }

        /// <summary>
        /// 終了メソッド呼び出しフラグです.
        /// trueの場合、終了メソッド処理を呼び出しました.
        /// </summary>
        private volatile bool m_isShutdownCalled;

        /// <summary>
        /// 初回起動処理を実施するかのフラグです.
        /// trueの時、初回起動処理を実施していません.
        /// </summary>
        public bool IsFirstExecution { get; set; }

        /// <summary>
        /// 検索画面での初回起動処理を実施するかのフラグです.
        /// trueの時、初回起動処理を実施していません.
        /// </summary>
        public bool IsFirstExecutionForSearchWindow { get; set;  }

        /// <summary>
        /// 解像度変更時に初回起動処理を実施済みのプレビュー表示ウィンドウです.
        /// </summary>
        public DtPreviewWindow IsDisplaySettingsChangedIsFirstExecution { get; set; }

        /// <summary>
        /// 編集モードかどうかのフラグです.
        /// trueの時、編集モードで処理を継続する.
        /// </summary>
        public bool IsEditMode { get; set; }

        /// <summary>
        /// プロパティ編集モードかどうかのフラグです.
        /// trueの時、プロパティ編集モードで処理を継続する.
        /// </summary>
        public bool IsEditProperty { get; set; }

        /// <summary>
        /// メモ編集モードかどうかのフラグです.
        /// trueの時、メモ編集モードで処理を継続する.
        /// </summary>
        public bool IsEditMemo { get; set; }

        /// <summary>
        /// WebBrowserPreviewデータです.
        /// </summary>
        private IDictionary<DtPreviewWindow, CDtWebBrowserProcessPreviewData> m_webBrowserPreviewDataList;

        /// <summary>
        /// 仮想スクリーン横幅.
        /// </summary>
        private double m_virtualScreenWidth;

        /// <summary>
        /// 仮想スクリーン縦幅.
        /// </summary>
        private double m_virtualScreenHeight;

        /// <summary>
        /// プライマリースクリーン横幅.
        /// </summary>
        private double m_primaryScreenWidth;

        /// <summary>
        /// プライマリースクリーン縦幅.
        /// </summary>
        private double m_primaryScreenHeight;

        /// <summary>
        /// PreviewWindowResolutionChanged呼び出しフラグ.
        /// </summary>
        private bool m_isDisplaySettingsChanged;

        /// <summary>
        /// PreviewWindow呼び出しフラグ.
        /// </summary>
        private bool m_isCreatedPreviewWindow = false;

        /// <summary>
        /// 検索画面用PreviewWindow呼び出しフラグ.
        /// </summary>
        private bool m_isCreatedPreviewWindowForSearch = false;

        /// <summary>
        /// 親ウィンドウ変更フラグ.
        /// </summary>
        private bool m_isInitializedParent = false;

        /// <summary>
        /// 検索画面用親ウィンドウ変更フラグ.
        /// </summary>
        private bool m_isInitializedParentForSearch = false;

        /// <summary>
        /// プロセス間通信名.
        /// </summary>
        private string m_ipcName;

        /// <summary>
        /// プロセス間通信名を取得.
        /// </summary>
        private string IpcName
        {
            // Computed once and cached. getWebBrowserPreviewRemotoObject appends
            // "/CDtWebBrowserPreviewRemoteObject" to this value to form the URL passed to
            // Activator.GetObject.
            get
            {
                if (m_ipcName == null)
                {
                    m_ipcName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, c_iPCChannelName);
                }

                return m_ipcName;
            }
        }

        /// <summary>
        /// Gets or sets メイン画面の初期化アクション.
        /// </summary>
        public System.Action InitializeMainWindowDelegate { get; set; }

        /// <summary>
        /// Gets or sets 検索画面の初期化アクション.
        /// </summary>
        public System.Action InitializeSearchWindowDelegate { get; set; }

        /// <summary>
        /// WebBrowserPreview Remote用オブジェクト.
        /// </summary>
        private IDtWebBrowserPreviewRemotoObjectInterface m_webBrowserPreviewRemotoObject;

        /// <summary>
        /// WhowBrowserPreviewRemote排他用オブジェクト.
        /// </summary>
        private object m_webBrowserPreviewRemoteLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWebBrowserProcessPreviewManager"/> class.
        /// </summary>
        private CDtWebBrowserProcessPreviewManager()
        {
            // Runs before the subscription so the handler's comparison baseline holds the current
            // screen sizes instead of zeros when the first event arrives.
            initializeMember();

            // The static SystemEvents event keeps a reference to this instance until
            // ShutdownWebBrowserPreviewProcess detaches the handler. It is attached only here, so
            // restarting the process later does not attach it again.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += displaySettingsChangedEventHandler;
        }

        /// <summary>
        /// 各メンバーの初期化します.
        /// </summary>
        private void initializeMember()
        {
            // Full reset: shutdown flag cleared, both first-execution flags true (not yet done), a
            // new empty map, display-change flag cleared, and every created and parent flag false.
            setMember(false, true, true, new Dictionary<DtPreviewWindow, CDtWebBrowserProcessPreviewData>(), false, false, false);
            // Dropping the cached proxy forces the next lookup through the Activator path, with
            // its ping and retries, instead of reusing a proxy to an earlier process.
            m_webBrowserPreviewRemotoObject = null;
        }

        /// <summary>
        /// 各メンバーを設定します.
        /// </summary>
        /// <param name="i_isShutdownWebBrowserPreviewMethodCalled">終了メソッド呼び出しフラグ.</param>
        /// <param name="i_isFirstExecution">初回起動処理を実施するかのフラグです.</param>
        /// <param name="i_isFirstExecutionForSearchWindow">検索画面での初回起動処理を実施するかのフラグです.</param>
        /// <param name="i_webBrowserPreviewDataList">WebBrowserPreviewデータです.</param>
        /// <param name="i_isDisplaySettingsChanged">ResolutionChanged呼び出しフラグ.</param>
        /// <param name="i_isInitializedPreviewWindow">PreviewWindow呼び出しフラグ.</param>
        /// <param name="i_isInitializedPreviewWindowForSearch">親ウィンドウ変更フラグ.</param>
        private void setMember(bool i_isShutdownWebBrowserPreviewMethodCalled
                             , bool i_isFirstExecution
                             , bool i_isFirstExecutionForSearchWindow
                             , Dictionary<DtPreviewWindow, CDtWebBrowserProcessPreviewData> i_webBrowserPreviewDataList
                             , bool i_isDisplaySettingsChanged
                             , bool i_isInitializedPreviewWindow
                             , bool i_isInitializedPreviewWindowForSearch)
        {
            // Clearing this flag re-enables proxy lookups after a shutdown. CreatePreviewWindow
            // passes the current value through, so a display-change rebuild never undoes a
            // shutdown.
            m_isShutdownCalled = i_isShutdownWebBrowserPreviewMethodCalled;
            IsFirstExecution = i_isFirstExecution;
            IsFirstExecutionForSearchWindow = i_isFirstExecutionForSearchWindow;
            // The map is replaced, not cleared, so a CDtWebBrowserProcessPreviewData that a caller
            // already holds keeps its handle but is no longer registered here.
            m_webBrowserPreviewDataList = i_webBrowserPreviewDataList;
            m_isDisplaySettingsChanged = i_isDisplaySettingsChanged;
            // Always reset to None, so the record of which windows finished first execution after
            // a resolution change is consumed by a single reset.
            IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
            // These four sizes become the new baseline for displaySettingsChangedEventHandler;
            // only a later difference from them raises the display-change flag again.
            m_primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
            m_primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
            m_virtualScreenWidth = SystemParameters.VirtualScreenWidth;
            m_virtualScreenHeight = SystemParameters.VirtualScreenHeight;
            // The same argument drives both the created flag and the parent flag of each window
            // kind, so any reset forces both creation and parenting to be repeated.
            m_isCreatedPreviewWindow = i_isInitializedPreviewWindow;
            m_isCreatedPreviewWindowForSearch = i_isInitializedPreviewWindowForSearch;
            m_isInitializedParent = i_isInitializedPreviewWindow;
            m_isInitializedParentForSearch = i_isInitializedPreviewWindowForSearch;
        }

        /// <summary>
        /// WebBrowserPreviewの親ウィンドウの初期化済みかどうか.
        /// </summary>
        /// <param name="i_windowKind">ウィンドウ種別ID.</param>
        /// <returns>true
        /// ：初期化済み
        /// false：未初期化.</returns>
        public bool IsInitializedParent(DtPreviewWindow i_windowKind)
        {
            // Only MainWindow and SearchWindow have a flag; None, Both or any other value reports
            // false.
            if (i_windowKind == DtPreviewWindow.MainWindow)
            {
                return m_isInitializedParent;
            }

            if (i_windowKind == DtPreviewWindow.SearchWindow)
            {
                return m_isInitializedParentForSearch;
            }

            return false;
        }

        /// <summary>
        /// プレビュープロセスを起動します.ウィンドウ生成指定有.
        /// </summary>
        public void StartWebBrowserPreviewProcess()
        {
            // Starts the process and also creates the main preview window with no parent. The
            // restart path uses the overload with false, so it creates no window.
            StartWebBrowserPreviewProcess(true);
        }

        /// <summary>
        /// プレビュープロセスを起動します.
        /// </summary>
        /// <param name="i_createPreviewWindow">ウィンドウ生成指定.生成時true、未生成時false.</param>
        public void StartWebBrowserPreviewProcess(bool i_createPreviewWindow)
        {
            // s_lockObject serialises startup with CreatePreviewWindow, ShowPreview and
            // initializeParent. The lock is re-entrant, so the restart path can reach this while
            // CreatePreviewWindow already holds it.
            lock (s_lockObject)
            {
                // Stays 0 when startup is skipped or fails before Process.Start, and the end log
                // then shows 0.
                int processId = 0;

                // 処理開始ログ出力
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_createPreviewWindow);

                    // プレビュー起動中の場合、処理をスキップ
                    if (CDtBrowserUtility.IsRunningWebBrowserPreview())
                    {
                        // A preview process that is still detected is reused as is: no member
                        // reset, no new window and no initialisation call.
                        return;
                    }

                    // The reset comes before the launch, so the new process starts with an empty
                    // window map, no cached proxy, the shutdown flag cleared and both
                    // first-execution flags true.
                    initializeMember();

                    // プロセス作成
                    string dirPath = CDtBrowserApplicationPathManager.InstallPath;
                    string arch = "x86";
                    // InstallPath is joined without a separator, so it must end with one;
                    // "...\App\" gives "...\App\x86\elroVo.Browser.WebBrowserPreview.exe". The x86
                    // build is the only one started.
                    string path = dirPath + arch + Path.DirectorySeparatorChar + "elroVo.Browser.WebBrowserPreview.exe";
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(path);
                    processStartInfo.RedirectStandardInput = false;
                    // With UseShellExecute false the executable is started directly from the full
                    // path built above.
                    processStartInfo.UseShellExecute = false;
                    // Disposing the Process object only releases this side's handle to it; the
                    // launched process keeps running after the using block.
                    using (Process process = Process.Start(processStartInfo))
                    {
                        // プレビュープロセス起動中のポーリングをすると応答が無くなるため、呼び出ししない
                        processId = process.Id;

                        // プロセスが入力を待機できるようになるまで待つ.
                        if (!process.WaitForInputIdle(c_waitForInputIdleTimeout))
                        {
                            // A timeout is only logged and startup continues.
                            // getWebBrowserPreviewRemotoObject's retry loop then covers a process
                            // that is not yet reachable.
                            CDtDefines.Logger.LogComment(15u, "WaitForInputIdle is false. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                        }

                        // 表示フラグが有効の場合
                        if (i_createPreviewWindow)
                        {
                            // 親ウィンドウを作成.
                            CreatePreviewWindow(IntPtr.Zero, DtPreviewWindow.MainWindow, null);
                        }

                        // プレビュープロセスを初期化.
                        InitializeWebBrowserPreview();
                    }
                }
                catch (Exception exception)
                {
                    // Errors are logged and swallowed, so callers get no signal. The restart path
                    // notices a failed launch only when its second proxy lookup returns null.
                    CDtDefines.Logger.LogErrorException(exception);
                }
                finally
                {
                    // 処理終了ログ出力
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", processId);
                }
            }
        }

        /// <summary>
        /// プレビュープロセスを終了します.
        /// </summary>
        public void ShutdownWebBrowserPreviewProcess()
        {
            // Runs without s_lockObject, so it is not serialised with the locked preview calls.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // プレビュー表示ウィンドウを非表示にする
                foreach (CDtWebBrowserProcessPreviewData previewData in m_webBrowserPreviewDataList.Values)
                {
                    // Each registered window handle is passed to MoveWindow with zero position and
                    // size before the process is asked to exit.
                    CDtBrowserUtility.MoveWindow(previewData.WebBrowserWindowHandle, IntPtr.Zero, 0, 0, false);
                }

                // ウィンドウサイズ変更イベントを終了.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= displaySettingsChangedEventHandler;

                // Remotingオブジェクトのインスタンスを取得し、プレビュープロセスの終了メソッドを呼び出す
                IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();
                // The proxy must be fetched before the flag is set in finally, because
                // getWebBrowserPreviewRemotoObject returns null as soon as m_isShutdownCalled is
                // true.
                if (remotingObject != null)
                {
                    remotingObject.ShutdownWebBrowserPreviewProcess();
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged; finally still sets the flag, so the manager counts as
                // shut down even if the remote call threw.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // 終了メソッド呼び出しフラグを立てる
                m_isShutdownCalled = true;
                // With the flag set, plain lookups return null. Only the restart variant can bring
                // a process back, through StartWebBrowserPreviewProcess and its member reset, and
                // only when no preview process is still detected.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// マウスカーソルを設定する.
        /// </summary>
        /// <param name="i_settingCursor">設定するマウスカーソル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <returns>IPC戻り値.</returns>
        public CDtIpcResultData SetMouseCursor(Cursor i_settingCursor, DtPreviewWindow i_previewWindow)
        {
            // Returned unchanged when the window is unknown, has no handle or no proxy is
            // available. Result becomes Failure only when an exception is caught.
            CDtIpcResultData result = new CDtIpcResultData();
            try
            {
                CDtWebBrowserProcessPreviewData previewData = GetWebBrowserPreviewData(i_previewWindow);

                // 戻り値のデータが空の場合
                if (previewData == null)
                {
                    CDtDefines.Logger.LogComment(15u, "previewData is null. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                }
                else if (IntPtr.Zero != previewData.WebBrowserWindowHandle)
                {
                    // プリユープロセスのRemotingオブジェクトを取得し、
                    // IE コンポーネントの呼び出しメソッドを呼び出す
                    IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();
                    // This lookup does not restart, so a dead preview process is not relaunched
                    // just to change the cursor.
                    if (remotingObject != null)
                    {
                        string cursor = null;
                        // The cursor crosses the process boundary as its ToString text; a null
                        // cursor is sent as null.
                        if (i_settingCursor != null)
                        {
                            cursor = i_settingCursor.ToString();
                        }

                        result = remotingObject.SetMouseCursor(cursor, i_previewWindow);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(15u, "previewData.WebBrowserWindowHandle is IntPtr.Zero. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                }

                return result;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Failure;
                return result;
            }
        }

        /// <summary>
        /// Displayの解像度が変更された場合に実行するイベントハンドラです.
        /// </summary>
        /// <param name="sender">It is usually null (Nothing in Visual Basic).</param>
        /// <param name="e">Empty in event handlers of type EventHandler. XxxEventArgs in event handlers of type XxxEventHandler.</param>
        private void displaySettingsChangedEventHandler(object sender, EventArgs e)
        {
            // Compares the current SystemParameters sizes with the snapshot from setMember, not
            // with the values seen at the previous event.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
                double primaryScreenheight = SystemParameters.PrimaryScreenHeight;
                double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
                double virtualScreenheight = SystemParameters.VirtualScreenHeight;
                double virtualScreenWidth = SystemParameters.VirtualScreenWidth;

                // 解像度(VirtualScreenHeight, VirtualScreenWidth, PrimaryScreenHeight, PrimaryScreenWidth)
                // がそれぞれ一つでも異なる場合は、解像度が変わったと判定する
                if (m_virtualScreenHeight != virtualScreenheight
                    || m_virtualScreenWidth != virtualScreenWidth
                    || m_primaryScreenHeight != primaryScreenheight
                    || m_primaryScreenWidth != primaryScreenWidth)
                {
                    // 解像度設定フラグを設定
                    m_isDisplaySettingsChanged = true;
                    // The baseline is not updated here. Example: with a 1920×1080 snapshot,
                    // switching to 1280×720 sets the flag and calls the delegate; further changes
                    // keep calling it until setMember runs. Switching back to 1920×1080 first
                    // matches the snapshot and calls nothing, but the flag stays true.
                    if (RePreviewForDisplaySettingsChangedDelegate != null)
                    {
                        RePreviewForDisplaySettingsChangedDelegate();
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュープロセスを初期化します.
        /// </summary>
        public void InitializeWebBrowserPreview()
        {
            // Runs after every launch. It uses the lookup without restart, so it cannot re-enter
            // StartWebBrowserPreviewProcess; errors are logged, not rethrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // プレビュープロセスのRemoteオブジェクトを取得し、初期化メソッドを実行する.
                IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();
                if (remotingObject != null)
                {
                    remotingObject.InitializeWebBrowserPreviewProcess();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// プレビューウィンドウを作成し、親ウィンドウと関連付けを行います.
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウハンドル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="i_sizeChangedAction">Window表示完了通知のデリゲート.</param>
        public void CreatePreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, Action i_sizeChangedAction)
        {
            try
            {
                // Rebuild, creation and map registration happen under s_lockObject. Parenting
                // below runs after the lock is released, and initializeParent takes it again
                // itself.
                lock (s_lockObject)
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);

                    //// 表示設定が変更されている場合
                    if (m_isDisplaySettingsChanged == true)
                    {
                        CDtDefines.Logger.LogComment(15u, "IsDisplaySettingsChanged is True.");
                        // A window kind recorded in IsDisplaySettingsChangedIsFirstExecution
                        // already ran its first execution, so its flag becomes false and the
                        // others stay true. Example: SearchWindow gives IsFirstExecution true and
                        // IsFirstExecutionForSearchWindow false; None or an unmatched value leaves
                        // both true.
                        bool mainCreatedFirst = true;
                        bool searchCreatedFirst = true;
                        if (DtPreviewWindow.MainWindow.Equals(IsDisplaySettingsChangedIsFirstExecution))
                        {
                            mainCreatedFirst = false;
                        }
                        else if (DtPreviewWindow.SearchWindow.Equals(IsDisplaySettingsChangedIsFirstExecution))
                        {
                            searchCreatedFirst = false;
                        }
                        else if (DtPreviewWindow.Both.Equals(IsDisplaySettingsChangedIsFirstExecution))
                        {
                            mainCreatedFirst = false;
                            searchCreatedFirst = false;
                        }
                        else
                        {
                            mainCreatedFirst = true;
                            searchCreatedFirst = true;
                        }

                        // Rebuilds with a new map and every created and parent flag false, so both
                        // window kinds get new windows. The display-change flag and the recorded
                        // window kind are cleared. The shutdown flag passes through, and setMember
                        // leaves the cached proxy untouched.
                        setMember(m_isShutdownCalled, mainCreatedFirst, searchCreatedFirst, new Dictionary<DtPreviewWindow, CDtWebBrowserProcessPreviewData>(), false, false, false);
                    }

                    ////プレビュー表示ウィンドウに対する、プレビュープロセス内でのプレビュー表示ウィンドウ情報を取得する
                    CDtWebBrowserProcessPreviewData previewData = GetWebBrowserPreviewData(i_previewWindow);

                    ////プレビュー表示ウィンドウ情報が取得できない場合
                    if (previewData == null)
                    {
                        ////プレビュー表示ウィンドウ情報を新規作成する
                        previewData = new CDtWebBrowserProcessPreviewData();
                    }

                    // プレビュープロセスの起動状況を確認し、起動していない場合は、ウィンドウ作成済みフラグを初期化する
                    if (!CDtBrowserUtility.IsRunningWebBrowserPreview())
                    {
                        // If the process has gone, the cleared flags make the following test
                        // create the window again and make setParent parent it again. The test
                        // matches only MainWindow or SearchWindow whose created flag is false,
                        // because && binds before ||. Any other kind is only registered.
                        m_isCreatedPreviewWindow = false;
                        m_isCreatedPreviewWindowForSearch = false;
                        m_isInitializedParent = false;
                        m_isInitializedParentForSearch = false;
                    }

                    // メイン画面か検索画面か判定
                    // メイン画面の場合
                    if (i_previewWindow == DtPreviewWindow.MainWindow && m_isCreatedPreviewWindow == false
                        ||
                        // 検索画面の場合
                        i_previewWindow == DtPreviewWindow.SearchWindow && m_isCreatedPreviewWindowForSearch == false)
                    {
                        //// プレビュープロセスRemotingオブジェクトを取得する
                        if (startPreviewDispatcher(i_previewWindow, previewData))
                        {
                            //// プレビュー表示ウィンドウを作成する
                            createPreviewWindow(i_wndHandle, i_previewWindow, previewData);
                        }
                    }

                    //// プレビュー表示ウィンドウ情報を、プレビューウィンドウのキーに対して登録する
                    setWebBrowserPreviewData(i_previewWindow, previewData);
                }

                // 親ウィンドウを設定する
                if (i_wndHandle != IntPtr.Zero)
                {
                    // Parenting needs a real handle. StartWebBrowserPreviewProcess passes
                    // IntPtr.Zero, so its main window stays unparented until a later call brings
                    // the handle. setParent then acts once per window kind.
                    setParent(i_wndHandle, i_previewWindow, i_sizeChangedAction);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from startPreviewDispatcher, createPageViewerWindow and
                // initializeParent have no handlers of their own; they end up here and are only
                // logged.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// WebBrowserプレビュープロセスを開始します.
        /// </summary>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="io_previewData">プレビュー表示ウィンドウに対するプレビュー情報.</param>
        /// <returns>true:プレビュー開始有.</returns>
        private bool startPreviewDispatcher(DtPreviewWindow i_previewWindow, CDtWebBrowserProcessPreviewData io_previewData)
        {
            // Returns false when no proxy can be obtained even after a restart, and
            // CreatePreviewWindow then skips window creation while still registering the data.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_previewWindow, io_previewData);

                // プレビュープロセスのRemoteオブジェクトを取得する
                IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObjectWithRestart(io_previewData);

                // プレビュー表示で使用されるディスパッチャスレッドを起動し、プレビュー表示ウィンドウハンドルを取得する
                /* Remoting用のオブジェクトがnullの場合は、スキップする */
                if (remotingObject != null)
                {
                    // If the lookup above relaunched the process, it also zeroed io_previewData's
                    // handle, so createPreviewWindow asks the new process for a window instead of
                    // keeping a handle from the old one.
                    result = remotingObject.StartPreviewDispatcher(i_previewWindow);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
        }

        /// <summary>
        /// プレビュー表示ウィンドウを作成します.
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウハンドル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="io_previewData">プレビュー表示ウィンドウに対するプレビュー情報.</param>
        private void createPreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, CDtWebBrowserProcessPreviewData io_previewData)
        {
            // Makes at most c_maxRetryCount (10) attempts and stops at the first non-zero handle.
            // Example: zero three times, then a handle on the fourth call, ends with retryCount 4
            // and the created flag set. A handle already non-zero on entry turns the single
            // attempt into a no-op.
            int retryCount = 0;
            do
            {
                createPageViewerWindow(i_wndHandle, i_previewWindow, io_previewData);
                retryCount++;
            }
            while (IntPtr.Zero == io_previewData.WebBrowserWindowHandle && retryCount < c_maxRetryCount);

            // After ten zero results neither created flag is set, so the next CreatePreviewWindow
            // for that window kind tries again.
            if (IntPtr.Zero != io_previewData.WebBrowserWindowHandle)
            {
                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    m_isCreatedPreviewWindow = true;
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    m_isCreatedPreviewWindowForSearch = true;
                }
            }
        }

        /// <summary>
        /// プレビューページのウィンドウを作成します.
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウハンドル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="io_previewData">プレビュー表示ウィンドウに対するプレビュー情報.</param>
        private void createPageViewerWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, CDtWebBrowserProcessPreviewData io_previewData)
        {
            // Each attempt repeats the lookup with restart. A process that dies between attempts
            // is relaunched, and the handle is zeroed before the next try.
            long previewWindowHandle = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_wndHandle, i_previewWindow, io_previewData);

                //// プレビュープロセスのRemotingオブジェクトを取得する
                IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObjectWithRestart(io_previewData);

                ////プレビュー表示ウィンドウ作成済みの場合、何もしない
                if (remotingObject != null && IntPtr.Zero == io_previewData.WebBrowserWindowHandle)
                {
                    CDtDefines.Logger.LogComment(15u, "Argument i_wndHandle:[{0}]", i_wndHandle);

                    ////プレビュープロセス内で、空のプレビュー表示ウィンドウを作成する
                    previewWindowHandle = remotingObject.CreatePreviewWindow(i_wndHandle, i_previewWindow);

                    ////プレビュー表示ウィンドウに対するプレビュー情報に対し、設定する
                    io_previewData.WebBrowserWindowHandle = new IntPtr(previewWindowHandle);
                }
            }
            finally
            {
                // Logs the handle whether or not a remote call was made. There is no catch here,
                // so exceptions travel up to CreatePreviewWindow.
                CDtDefines.Logger.LogComment(15u, "previewWindowHandle:[{0}] at {1}", io_previewData.WebBrowserWindowHandle, GetType().Name + "." + CIwLogger.GetMethodName());
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", io_previewData.WebBrowserWindowHandle);
            }
        }

        /// <summary>
        /// プレビューページの親ウィンドウを設定します.
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウハンドル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="i_sizeChangedAction">Window表示完了通知のデリゲート.</param>
        private void setParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, Action i_sizeChangedAction)
        {
            // メイン画面呼び出し時、かつ未初期化場合
            if (i_previewWindow == DtPreviewWindow.MainWindow && m_isInitializedParent == false)
            {
                // 親ウィンドウを初期化
                initializeParent(i_wndHandle, i_previewWindow);
                // The flag is set once initializeParent returns, whatever it achieved, so
                // parenting is attempted once per window kind until a reset clears the flag.
                m_isInitializedParent = true;
                if (i_sizeChangedAction != null)
                {
                    // The callback runs only on this first parenting, after the remote
                    // SetPreviewWindowParent call; later calls for the same window kind skip both.
                    i_sizeChangedAction();
                }

                return;
            }

            // 検索画面呼び出し時、かつ未初期化場合
            if (i_previewWindow == DtPreviewWindow.SearchWindow && m_isInitializedParentForSearch == false)
            {
                // 親ウィンドウを初期化
                initializeParent(i_wndHandle, i_previewWindow);
                // Same rule for the search window: one parenting and one callback until a reset
                // clears this flag.
                m_isInitializedParentForSearch = true;
                if (i_sizeChangedAction != null)
                {
                    i_sizeChangedAction();
                }
            }
        }

        /// <summary>
        /// プレビューページの親ウィンドウを初期化します.
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウハンドル.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        private void initializeParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow)
        {
            // Takes s_lockObject again because setParent runs after CreatePreviewWindow has
            // released it. An exception here skips the flag and callback in setParent, so
            // parenting is retried on the next call.
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);

                    //// プレビュープロセスのRemotingオブジェクトを取得する
                    IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();

                    //// プレビューウィンドウの親ウィンドウを設定する
                    if (remotingObject != null)
                    {
                        remotingObject.SetPreviewWindowParent(i_wndHandle, i_previewWindow);
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 指定ファイルのプレビューを表示します.
        /// </summary>
        /// <param name="i_filePath">ファイルパス.</param>
        /// <param name="i_windowSize">ウィンドウサイズ.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="i_ownerHandle">オーナーウィンドウハンドル.</param>
        /// <returns>IPC戻り値.</returns>
        public CDtIpcResultData ShowPreview(string i_filePath, Size i_windowSize, DtPreviewWindow i_previewWindow, IntPtr i_ownerHandle)
        {
            // Holds s_lockObject for the whole call, so a preview request waits for any window
            // creation or process start in progress.
            lock (s_lockObject)
            {
                CDtIpcResultData result = new CDtIpcResultData();

                // 処理開始ログ出力
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_windowSize, i_previewWindow);

                    // プレビューウインドウハンドルを取得する
                    CDtWebBrowserProcessPreviewData previewData = GetWebBrowserPreviewData(i_previewWindow);

                    // 戻り値のデータが空の場合
                    if (previewData == null)
                    {
                        // A missing entry gets a new data object, so the handle test below runs on
                        // a non-null value.
                        previewData = new CDtWebBrowserProcessPreviewData();
                    }

                    // プレビュー表示ウィンドウハンドルが空でない場合
                    if (IntPtr.Zero != previewData.WebBrowserWindowHandle)
                    {
                        // プレビュープロセスのRemotingオブジェクトを取得し、
                        // プレビュー表示メソッドを呼び出す
                        IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObjectWithRestart();

                        // This lookup may relaunch the process but receives no preview data. The
                        // handle tested above was read from the map before any relaunch.
                        if (remotingObject != null)
                        {
                            result = remotingObject.ShowPreview(i_filePath, i_windowSize, i_previewWindow, i_ownerHandle);
                        }
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(1u, "WebBrowserWindowHandle is IntPtr.Zero. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                    }

                    return result;
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // Failure is the only result this method sets itself; every other outcome
                    // comes from the preview process.
                    result.Result = DtResultType.Failure;
                    return result;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }
        }

        /// <summary>
        /// プレビュー表示をキャンセルします（プレビューウィンドウが表示された状態で呼ばれた場合の処理）.
        /// </summary>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        public void CancelPreview(DtPreviewWindow i_previewWindow)
        {
            // Unlike ShowPreview, this runs without s_lockObject.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_previewWindow);

                // プレビューウインドウハンドルを取得する
                CDtWebBrowserProcessPreviewData previewData = GetWebBrowserPreviewData(i_previewWindow);

                // 戻り値のデータが空の場合
                if (previewData == null)
                {
                    previewData = new CDtWebBrowserProcessPreviewData();
                }

                // プレビュー表示ウィンドウハンドルが空でない場合
                if (IntPtr.Zero != previewData.WebBrowserWindowHandle)
                {
                    // プレビュープロセスのRemotingオブジェクトを取得し、キャンセルメソッドを呼び出す
                    IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();
                    if (remotingObject != null)
                    {
                        // Before cancelling, it polls ProcessStatusCheck every 10 ms and calls
                        // CDtBrowserUtility.DoEvents between polls. There is no time limit, so the
                        // wait ends only when the process reports true or a call throws.
                        bool isResult = remotingObject.ProcessStatusCheck();
                        if (isResult == false)
                        {
                            while (isResult == false)
                            {
                                Thread.Sleep(10);
                                CDtBrowserUtility.DoEvents();
                                isResult = remotingObject.ProcessStatusCheck();
                            }
                        }

                        // プリユープロセスのRemotingオブジェクトを取得し、
                        // プレビュー表示メソッドを呼び出す
                        CDtIpcResultData result = remotingObject.CancelPreview(i_previewWindow);

                        // 戻り値のデータが空の場合
                        if (result == null)
                        {
                            // The remote result is only logged; the caller receives nothing back.
                            CDtDefines.Logger.LogComment(15u, "CDtIpcResultData is null. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                        }
                        else
                        {
                            CDtDefines.Logger.LogComment(15u, "IpcResult:{0} at {1}", result.Result, GetType().Name + "." + CIwLogger.GetMethodName());
                        }
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(15u, "m_previewWindowHandle is IntPtr.Zero. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// TabOrderを設定します.
        /// </summary>
        /// <param name="i_focusNavigationDirection">TabOrder.</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <returns>IPC戻り値.</returns>
        public CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
        {
            // Returns this initial result unless an exception sets Failure; nothing from the
            // remote SetTabOrder call is read.
            CDtIpcResultData result = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_focusNavigationDirection, i_previewWindow);

                // プレビューウインドウハンドルを取得する
                CDtWebBrowserProcessPreviewData previewData = GetWebBrowserPreviewData(i_previewWindow);

                // 戻り値のデータが空の場合
                if (previewData == null)
                {
                    previewData = new CDtWebBrowserProcessPreviewData();
                }

                // プレビュー表示ウィンドウハンドルが空でない場合
                if (IntPtr.Zero != previewData.WebBrowserWindowHandle)
                {
                    // プレビュープロセスのRemotingオブジェクトを取得し、
                    // TabOrder設定メソッドを呼び出す
                    IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();
                    // This lookup does not restart, so a dead process makes the call a silent
                    // no-op.
                    if (remotingObject != null)
                    {
                        remotingObject.SetTabOrder(i_focusNavigationDirection, i_previewWindow);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(15u, "WebBrowserWindowHandle is IntPtr.Zero. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                }

                return result;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Failure;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュー表示ウィンドウに対するプレビュー情報を取得します.
        /// </summary>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <returns>プレビュー表示ウィンドウに対するプレビュー情報.</returns>
        public CDtWebBrowserProcessPreviewData GetWebBrowserPreviewData(DtPreviewWindow i_previewWindow)
        {
            // None is rejected first, and TryGetValue leaves result null for an absent key.
            // Callers therefore see null both for unusable window kinds and for windows not
            // registered yet.
            CDtWebBrowserProcessPreviewData result = null;
            try
            {
                if (i_previewWindow == DtPreviewWindow.None)
                {
                    return result;
                }

                m_webBrowserPreviewDataList.TryGetValue(i_previewWindow, out result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 必要に応じてプレビュープロセスの生死を判定し、復帰させた上でRemoteオブジェクトを返します.
        /// </summary>
        /// <returns>プレビュープロセスのRemoteオブジェクト.</returns>
        private IDtWebBrowserPreviewRemotoObjectInterface getWebBrowserPreviewRemotoObjectWithRestart()
        {
            // Passing null means a relaunch has no window handle to reset.
            return getWebBrowserPreviewRemotoObjectWithRestart(null);
        }

        /// <summary>
        /// 必要に応じてプレビュープロセスの生死を判定し、復帰させた上でRemoteオブジェクトを返します.
        /// </summary>
        /// <param name="io_previewData">プレビュー表示ウィンドウに対する、プレビュー情報.</param>
        /// <returns>プレビュープロセスのRemoteオブジェクト.</returns>
        private IDtWebBrowserPreviewRemotoObjectInterface getWebBrowserPreviewRemotoObjectWithRestart(CDtWebBrowserProcessPreviewData io_previewData)
        {
            try
            {
                // プレビュープロセスのRemoteオブジェクトを取得する
                IDtWebBrowserPreviewRemotoObjectInterface remotingObject = getWebBrowserPreviewRemotoObject();

                // プレビュープロセスが停止している場合
                if (remotingObject == null)
                {
                    // プレビュープロセスを起動
                    StartWebBrowserPreviewProcess(false);

                    // プレビュー表示ウィンドウハンドルを初期化する
                    if (io_previewData != null)
                    {
                        // The relaunch has replaced the map and dropped the proxy, so a handle
                        // from the old process is cleared. If a preview process is still detected,
                        // StartWebBrowserPreviewProcess returns early and the second lookup alone
                        // decides the result.
                        io_previewData.WebBrowserWindowHandle = IntPtr.Zero;
                    }

                    // プレビュープロセスのRemoteオブジェクトを再取得する
                    return getWebBrowserPreviewRemotoObject();
                }

                // A cached or new proxy that answered its ping is returned without any restart.
                return remotingObject;
            }
            catch (Exception exception)
            {
                // Launch errors are already logged inside StartWebBrowserPreviewProcess; this
                // catch turns anything else into null.
                CDtDefines.Logger.LogErrorException(exception);
                return null;
            }
        }

        /// <summary>
        /// プレビュープロセスのRemotingオブジェクトを取得します.
        /// </summary>
        /// <returns>プレビュープロセスのRemotingオブジェクト.</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
        private IDtWebBrowserPreviewRemotoObjectInterface getWebBrowserPreviewRemotoObject()
        {
            // Steps in order: shutdown check, cached proxy with ping, process-running check, then
            // a new proxy through Activator with retries. Every failure path returns null rather
            // than throwing.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                //// 終了メソッドが呼び出されている場合、何もしない
                if (m_isShutdownCalled)
                {
                    CDtDefines.Logger.LogComment(15u, "m_isShutdownCalled is True.");
                    // The flag is volatile and read outside any lock, so a shutdown on another
                    // thread is seen by the next lookup.
                    return null;
                }

                //// 並列処理を考慮し、排他制御を実施する
                lock (m_webBrowserPreviewRemoteLock)
                {
                    //// Remotingオブジェクトが取得済みの場合
                    if (m_webBrowserPreviewRemotoObject != null)
                    {
                        // A cached proxy is used only after a successful ping. A false ping or a
                        // RemotingException drops it and returns null in this call, leaving any
                        // relaunch to the restart variant.
                        try
                        {
                            //// Remotingオブジェクトが応答可能状態であるかを確認する
                            //// プレビュープロセスポーリング
                            if (m_webBrowserPreviewRemotoObject.PingWebBrowserPreviewProcess())
                            {
                                return m_webBrowserPreviewRemotoObject;
                            }
                            else
                            {
                                CDtDefines.Logger.LogError("WebBrowserPreviewProcess is not running because ping result is false.");
                                m_webBrowserPreviewRemotoObject = null;
                                return null;
                            }
                        }
                        catch (RemotingException)
                        {
                            CDtDefines.Logger.LogError("WebBrowserPreviewProcess is not running because RemotingException.");
                            m_webBrowserPreviewRemotoObject = null;
                            return null;
                        }
                    }

                    // プレビュープロセスが起動中かを確認する
                    if (CDtBrowserUtility.IsRunningWebBrowserPreview() == false)
                    {
                        // Checking for the process first avoids running the retry loop against a
                        // process that does not exist.
                        CDtDefines.Logger.LogError("WebBrowserPreviewProcess is not running because IsRunningWebBrowserPreviewProcess is false.");
                        m_webBrowserPreviewRemotoObject = null;
                        return null;
                    }

                    //// Remotingオブジェクトを起動する
                    int retryCount = 0;
                    // Activator.GetObject only builds a proxy and does not contact the server, so
                    // the ping is the first real call. Each RemotingException waits retryCount ×
                    // 200 ms (200, 400 … 4000 ms). The 21st failure rethrows, after 20 waits
                    // totalling 42,000 ms.
                    while (true)
                    {
                        try
                        {
                            m_webBrowserPreviewRemotoObject = Activator.GetObject(typeof(IDtWebBrowserPreviewRemotoObjectInterface), IpcName + "/CDtWebBrowserPreviewRemoteObject") as IDtWebBrowserPreviewRemotoObjectInterface;

                            // プロセス温存方針のため、プロセスポーリングによるプロセスの生死判定を実装.
                            if (!m_webBrowserPreviewRemotoObject.PingWebBrowserPreviewProcess())
                            {
                                // A false ping is not retried: InvalidOperationException is not a
                                // RemotingException, so it leaves the loop and the outer catch
                                // returns null.
                                throw new InvalidOperationException("WebBrowserPreviewMain is null.");
                            }

                            CDtDefines.Logger.LogComment(15u, "WebBrowserPreviewProcess is Remoting. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
                            break;
                        }
                        catch (RemotingException)
                        {
                            retryCount++;
                            if (retryCount > 20)
                            {
                                // The rethrown exception also ends in the outer catch, so callers
                                // see null, never the exception.
                                throw;
                            }

                            // The waits happen while m_webBrowserPreviewRemoteLock is held, so
                            // concurrent lookups queue behind the retries.
                            Thread.Sleep(retryCount * 200);
                        }
                    }

                    return m_webBrowserPreviewRemotoObject;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return null;
            }
            finally
            {
                // Logs the field, which can differ from the value returned, for example null
                // returned by the shutdown check while a proxy is still cached.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", m_webBrowserPreviewRemotoObject);
            }
        }

        /// <summary>
        /// プレビュー表示ウィンドウに対するプレビュー情報を設定します.
        /// </summary>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウを識別するID.</param>
        /// <param name="i_previewData">プレビュー表示ウィンドウに対するプレビュー情報.</param>
        private void setWebBrowserPreviewData(DtPreviewWindow i_previewWindow, CDtWebBrowserProcessPreviewData i_previewData)
        {
            try
            {
                if (i_previewWindow == DtPreviewWindow.None)
                {
                    return;
                }

                // The indexer adds or replaces the entry for this window kind. None is never
                // stored, which matches GetWebBrowserPreviewData never looking it up.
                m_webBrowserPreviewDataList[i_previewWindow] = i_previewData;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
    }
}
