/*
 * Launches a separate editor process and relays preview, editing, PDF page, undo/redo and
 * shortcut-key requests to it through a .NET Remoting proxy, keeping page and thumbnail viewer
 * handles per window kind in a dictionary. Every request gets the proxy through
 * getEditorRemotoObject, which caches it, pings it and reconnects with growing waits; the restart
 * variant also relaunches the process. CreatePreviewWindow builds and re-parents the viewers once
 * per window, and a display change or a lost process resets that state. A static lock serializes
 * most calls across instances, and ShutdownEditorProcess sets a flag that blocks later lookups
 * until members are reinitialized.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// エディットプロセスを管理するクラス
    /// </summary>
    public class CDtEditorProcessManager
    {
        /// <summary>プロパティ表示をエディットプロセスに依頼するかどうかを示す真偽値のロックオブジェクトです。</summary>
        private static object s_lockObject = new object();

        /// <summary>ShutdownEditorProcessメソッドが要求済みかを示す真偽値です。</summary>
        private volatile bool m_isShutdownCalled;

        /// <summary>各窓のエディタプロセスとのIPC情報ディクショナリです。</summary>
        private IDictionary<DtPreviewWindow, CDtEditorProcessData> m_editorProcessDataList;

        /// <summary>ディスプレイ解像度幅の物理値（pixel)を格納する変数です。</summary>
        private double m_virtualScreenWidth;

        /// <summary>ディスプレイ解像度高さの物理値（pixel)を格納する変数です。</summary>
        private double m_virtualScreenHeight;

        /// <summary>プライマリモニタの解像度幅を格納する変数です。</summary>
        private double m_primaryScreenWidth;

        /// <summary>プライマリモニタの解像度高さを格納する変数です。</summary>
        private double m_primaryScreenHeight;

        /// <summary>ディスプレイ解像度への変更かを示す真偽値です。</summary>
        private bool m_isDisplaySettingsChanged;

        /// <summary>PreviewWindowの作成が完了したかを示す真偽値です。</summary>
        private bool m_isCreatedPreviewWindow;

        /// <summary>検索窓のPreviewWindowの作成が完了したかを示す真偽値です。</summary>
        private bool m_isCreatedPreviewWindowForSearch;

        /// <summary>メインウインドウの親ハンドルを設定したかを示す真偽値です。</summary>
        private bool m_isInitializedParent;

        /// <summary>検索窓の親ハンドルを設定したかを示す真偽値です。</summary>
        private bool m_isInitializedParentForSearch;

        /// <summary>エディタプロセス生成タイトル
        /// 各マルチディスプレイ毎に別エディタプロセスを起動させる。
        /// </summary>
        private string m_ipcName;

        /// <summary>エディタプロセスへのIPC接続オブジェクトです。</summary>
        private IDtEditorRemotoObjectInterface m_editorRemotoObject;

        /// <summary> ディスプレイ解像度変更に伴うPreview状態に戻すデリゲートを取得または設定します。</summary>
        public RePreviewForDisplaySettingsChangedDelegate RePreviewForDisplaySettingsChangedDelegate { get; set; }

        /// <summary> メインウィンドウ初期化前処理を設定します。</summary>
        public Action InitializeMainWindowDelegate { get; set; }

        /// <summary> 検索ウィンドウ初期化前処理を設定します。</summary>
        public Action InitializeSearchWindowDelegate { get; set; }

        /// <summary>CDtEditorProcessManagerクラスが初めて呼び出されたかを示す真偽値を取得または設定します。</summary>
        public bool IsFirstExecution { get; set; }

        /// <summary>CDtEditorProcessManagerクラスが検索窓で初めて呼び出されたかを示す真偽値を取得または設定します。</summary>
        public bool IsFirstExecutionForSearchWindow { get; set; }

        /// <summary>ディスプレイ解像度変更CDtEditorProcessManagerクラスが初めて呼び出されたかを示す窓を取得または設定します。</summary>
        public DtPreviewWindow IsDisplaySettingsChangedIsFirstExecution { get; set; }

        /// <summary>編集モードかを示す真偽値を取得または設定します。</summary>
        public bool IsEditMode { get; set; }

        /// <summary>属性情報編集モードかを示す真偽値を取得または設定します。</summary>
        public bool IsEditProperty { get; set; }

        /// <summary>メモ編集モードかを示す真偽値を取得または設定します。</summary>
        public bool IsEditMemo { get; set; }

        /// <summary>エディタプロセス生成タイトルを取得します。</summary>
        private string IpcName
        {
            // The name is resolved lazily on first use and then cached in m_ipcName. The
            // terminal-specific name is computed once per instance and reused for every
            // Activator.GetObject URL built in getEditorRemotoObject.
            get
            {
                // Caching is decided by a null check alone, so whatever GetTerminalExclusiveName
                // returns the first time is kept for the lifetime of the instance.
                if (this.m_ipcName == null)
                {
                    // The IPC exclusive type and the base channel name go to the browser utility.
                    // The returned name is the prefix to which getEditorRemotoObject appends the
                    // remote object name.
                    this.m_ipcName = CDtBrowserUtility.GetTerminalExclusiveName(
                        CDtTerminalManager.DtExclusiveType.IPC,
                        "ipc://EditorProcessIpcServerChannelPortName");
                }
                // 戻り値
                return this.m_ipcName;
            }
        }

        /// <summary>エディタプロセスへのIPC接続オブジェクトを生成する際のロックオブジェクトです。</summary>
        private object m_editorRemoteLock = new object();

        #region [ Methods ]

        # region Constructor

        /// <summary>
        ///   CDtEditorProcessManager クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtEditorProcessManager()
        {
            // メンバー変数の初期化
            this.initializeMember();

            // ディスプレイ解像度変更イベントへのイベントハンドラを登録する。
            SystemEvents.DisplaySettingsChanged += this.displaySettingsChangedEventHandler;
        }
        # endregion

        /// <summary>
        /// メンバー変数の初期化メソッド
        /// </summary>
        private void initializeMember()
        {
            // Resets to start-up defaults: the shutdown flag is cleared and both first-execution
            // flags are set to true. The handle dictionary is replaced with an empty one, and the
            // display-change, created and parent-initialized flags are all cleared. As a result,
            // every window is created and re-parented again on its next CreatePreviewWindow call.
            this.setMember(
                false,
                true,
                true,
                new Dictionary<DtPreviewWindow, CDtEditorProcessData>(),
                false,
                false,
                false);

            // Dropping the cached proxy forces the next getEditorRemotoObject call to reconnect
            // with Activator.GetObject instead of pinging an object that belonged to the earlier
            // process.
            this.m_editorRemotoObject = null;
        }

        /// <summary>
        /// メンバー変数のセットメソッド
        /// </summary>
        /// <param name="i_isShutdownEditorProcessMethodCalled">ShutdownEditorProcessメソッドが呼ばれたかを示す真偽値</param>
        /// <param name="i_isFirstExecution">メインウインドウで初めて呼び出されたかを示す真偽値</param>
        /// <param name="i_isFirstExecutionForSearchWindow">検索窓で初めて呼び出されたかを示す真偽値</param>
        /// <param name="i_editorProcessDataList">PreviewData構造体のディクショナリ</param>
        /// <param name="i_isDisplaySettingsChanged">ディスプレイ解像度への変更かを示す真偽値</param>
        /// <param name="i_isInitializedPreviewWindow">PreviewWindowの作成が完了したかを示す真偽値</param>
        /// <param name="i_isInitializedPreviewWindowForSearch">検索窓のPreviewWindowの作成が完了したかを示す真偽値</param>
        private void setMember(
            bool i_isShutdownEditorProcessMethodCalled,
            bool i_isFirstExecution,
            bool i_isFirstExecutionForSearchWindow,
            Dictionary<DtPreviewWindow, CDtEditorProcessData> i_editorProcessDataList,
            bool i_isDisplaySettingsChanged,
            bool i_isInitializedPreviewWindow,
            bool i_isInitializedPreviewWindowForSearch)
        {
            // Assigned without a lock. Callers run either in the constructor or inside
            // s_lockObject, and the field is volatile so getEditorRemotoObject, which reads it
            // before taking any lock, sees the new value.
            this.m_isShutdownCalled = i_isShutdownEditorProcessMethodCalled;
            this.IsFirstExecution = i_isFirstExecution;
            this.IsFirstExecutionForSearchWindow = i_isFirstExecutionForSearchWindow;
            // Replacing the dictionary, rather than clearing it, discards every stored page and
            // thumbnail handle at once. Later lookups for any window return null until
            // CreatePreviewWindow stores new data.
            this.m_editorProcessDataList = i_editorProcessDataList;
            this.m_isDisplaySettingsChanged = i_isDisplaySettingsChanged;
            // Always reset to None. A window marker recorded before a display change is therefore
            // read by the next reset in CreatePreviewWindow and then cleared.
            this.IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
            // The current primary and virtual screen sizes are captured here as the baseline that
            // displaySettingsChangedEventHandler compares against. For example, a primary screen
            // captured as 1920 x 1080 and later reported as 2560 x 1440 counts as a change.
            this.m_primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
            this.m_primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
            this.m_virtualScreenWidth = SystemParameters.VirtualScreenWidth;
            this.m_virtualScreenHeight = SystemParameters.VirtualScreenHeight;
            // The created flags gate the one-time creation of page and thumbnail viewer windows
            // per window kind in CreatePreviewWindow.
            this.m_isCreatedPreviewWindow = i_isInitializedPreviewWindow;
            this.m_isCreatedPreviewWindowForSearch = i_isInitializedPreviewWindowForSearch;
            // The parent flags take the same argument as the created flags. Any reset of one also
            // resets the other, so setParent will run initializeParent again for that window.
            this.m_isInitializedParent = i_isInitializedPreviewWindow;
            this.m_isInitializedParentForSearch = i_isInitializedPreviewWindowForSearch;
        }

        /// <summary>
        /// エディタプロセスを開始するメソッド
        /// </summary>
        public void StartEditorProcess()
        {
            // Convenience overload that also creates the main-window preview immediately after the
            // process is up.
            this.StartEditorProcess(true);
        }

        /// <summary>
        /// エディタプロセスを開始するメソッド
        /// </summary>
        /// <param name="i_createPreviewWindow">プレビューウィンドウを作成するか</param>
        [SecurityPermission(SecurityAction.Demand)]
        public void StartEditorProcess(bool i_createPreviewWindow)
        {
            // s_lockObject is static, so this serializes against every instance's
            // CreatePreviewWindow, ShowPreview, editing and PDF calls. The nested acquisition in
            // CreatePreviewWindow on the same thread succeeds because a C# lock is re-entrant.
            lock (s_lockObject)
            {
                // Holds the started process Id once known and is logged as the result in the
                // finally block. It stays 0 when the method returns early or when Process.Start
                // throws before the Id is read.
                var iErrorCode = 0;
                try
                {
                    // ログ(コード追跡)
                    CDtDefines.Logger.LogFunctionStart(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0}",
                        i_createPreviewWindow);

                    // エディタプロセスが起動している場合、処理を終了する。
                    if (CDtBrowserUtility.IsRunningEditorProcess())
                    {
                        // An already running editor process is reused as is. On this path there is
                        // no member reset, no initialization delegates and no preview window
                        // creation, and the finally block still writes the end log.
                        return;
                    }

                    // メンバー変数の初期化
                    this.initializeMember();

                    // エディタパス取得
                    var oProcessStartInfo =
                            new ProcessStartInfo(CDtBrowserApplicationPathManager.InstallPath + "elroVo.Editor.Integrate.EditorProcess.exe");

                    // 引数:指定はスタンバイモード
                    const string strArgument = "/standby";

                    // 引数の追加
                    oProcessStartInfo.Arguments = strArgument;

                    // プロセス用のリソースを割り当てる
                    using (var oDtEditorProcess = Process.Start(oProcessStartInfo))
                    {
                        // Disposing the Process object at the end of the using block only releases
                        // this side's handle to it; the editor process itself keeps running.
                        iErrorCode = oDtEditorProcess.Id;

                        // ユーザーインターフェイスの処理中に、プロセスが入力の処理可能な状態になるまで待機する
                        if (!oDtEditorProcess.WaitForInputIdle(30000))
                        {
                            // WaitForInputIdleのタイムアウト
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "WaitForInputIdle is false. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        }

                        // Reached whether or not the 30000 ms (30 s) input-idle wait above
                        // succeeded, since a timeout only writes a debug log. The proxy lookups
                        // that follow rely on getEditorRemotoObject's own connection retries.
                        if(this.InitializeMainWindowDelegate != null)
                        {
                            // The main-window hook runs before the search-window hook, and both
                            // run before any preview window is created. Whatever they prepare is
                            // in place when CreatePreviewWindow and InitializeEditorProcess run.
                            this.InitializeMainWindowDelegate();
                        }
                        if (this.InitializeSearchWindowDelegate != null)
                        {
                            this.InitializeSearchWindowDelegate();
                        }

                        // PreviewWindowの作成
                        if (i_createPreviewWindow)
                        {
                            // Created with a zero parent handle, so CreatePreviewWindow skips
                            // setParent here. The main window is re-parented later, when a caller
                            // passes a real handle.
                            this.CreatePreviewWindow(IntPtr.Zero, DtPreviewWindow.MainWindow, string.Empty, null);
                        }

                        // エディタプロセスの初期化
                        this.InitializeEditorProcess();
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, including Process.Start throwing for a missing executable, is
                    // only logged and no result reaches the caller. Later proxy lookups return
                    // null when no process could be reached.
                    CDtDefines.Logger.LogErrorException(exception);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(),
                        "Result1 = {0}",
                        iErrorCode);
                }
            }
        }

        /// <summary>
        /// エディタプロセスをシャットダウンするメソッド
        /// </summary>
        public void ShutdownEditorProcess()
        {
            // Not guarded by s_lockObject. The order matters: the viewer windows are moved first,
            // the display-change handler is detached, and the proxy is fetched while
            // m_isShutdownCalled is still false. Only then is the flag set, so no later lookup
            // reaches the process.
            try
            {
                // ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Preview異常終了時のプレビューウィンドウの実行中の状態クリア
                foreach (var oEditorProcessData in this.m_editorProcessDataList.Values)
                {
                    // Runs before the proxy is fetched, so every stored page and thumbnail handle
                    // of every window kind is passed to MoveWindow even when the editor process
                    // can no longer be reached.
                    CDtBrowserUtility.MoveWindow(oEditorProcessData.PageViewerWindowHandle, IntPtr.Zero, 0, 0, false);
                    CDtBrowserUtility.MoveWindow(oEditorProcessData.ThumbnailViewerWindowHandle, IntPtr.Zero, 0, 0, false);
                }

                // ディスプレイ解像度変更イベントへのイベントハンドラを解除する。
                SystemEvents.DisplaySettingsChanged -= this.displaySettingsChangedEventHandler;

                // Uses the plain lookup, not the restart variant, so shutting down never launches
                // a new editor process. If the process is already gone, the remote shutdown is
                // simply skipped.
                var oDtEditorProcessRemotoObject = this.getEditorRemotoObject();
                if (oDtEditorProcessRemotoObject != null)
                {
                    oDtEditorProcessRemotoObject.ShutdownEditorProcess();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // Set in finally so it takes effect even when the remote call throws. From here on
                // getEditorRemotoObject returns null immediately and every forwarding method takes
                // its no-process path until initializeMember clears the flag.
                this.m_isShutdownCalled = true;

                // ログ(コード追跡)
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// マウスカーソルを設定するメソッド
        /// </summary>
        /// <param name="i_settingCursor">設定カーソル</param>
        /// <param name="i_previewWindow"></param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData SetMouseCursor(Cursor i_settingCursor, DtPreviewWindow i_previewWindow)
        {
            // Starts as a default result. The caller receives it as is when no data or handles
            // exist for the window or no proxy is available; only an exception turns it into
            // Failure.
            var oDtResultData = new CDtIpcResultData();

            try
            {
                // GetEditorProcessData returns null for None or for a window never stored. As a
                // side effect, it refreshes the stored PreviewViewerType from user settings.
                var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);
                if (oEditorProcessData == null)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "previewData is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                    return oDtResultData;
                }
                else if (IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle || IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle)
                {
                    // Either handle being non-zero is enough here, unlike ShowPreview, which
                    // requires the handle that matches the window's current viewer type.
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        String oCursor = null;
                        // The cursor crosses the process boundary as its string form. A null
                        // cursor is sent as a null string rather than being skipped.
                        if(null != i_settingCursor)
                        {
                             oCursor = i_settingCursor.ToString();
                        }
                        oDtResultData = oDtPageViewerProcessRemotoObject.SetMouseCursor(oCursor, i_previewWindow);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_previewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                }

                // IPC結果情報結果クラスのインスタンスを返す。
                return oDtResultData;
            }
            catch (Exception exception)
            {
                // The remote result is assigned only when the call returns. After an exception,
                // Failure is set on the default result object created at the top.
                CDtDefines.Logger.LogErrorException(exception);
                oDtResultData.Result = DtResultType.Failure;
                return oDtResultData;
            }
        }

        /// <summary>
        /// DisplaySettingsに変更が発生した場合のイベントハンドラー
        /// </summary>
        /// <param name="sender">apiの送信者</param>
        /// <param name="e">イベントの送信者</param>
        private void displaySettingsChangedEventHandler(object sender, EventArgs e)
        {
            // Only records the change and calls the redraw delegate. The actual reset of
            // per-window state is left to the next CreatePreviewWindow call.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // All four current sizes are read fresh and compared with the baseline captured by
                // the last setMember. The baseline is not updated here, so repeated events before
                // the next reset keep comparing against the same earlier values.
                var primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
                var primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
                var virtualScreenHeight = SystemParameters.VirtualScreenHeight;
                var virtualScreenWidth = SystemParameters.VirtualScreenWidth;

                // ディスプレイ解像度の変更かどうかの判断
                if (this.m_virtualScreenHeight != virtualScreenHeight ||
                    this.m_virtualScreenWidth != virtualScreenWidth ||
                    this.m_primaryScreenHeight != primaryScreenHeight ||
                    this.m_primaryScreenWidth != primaryScreenWidth)
                {
                    // The flag makes the next CreatePreviewWindow rebuild the members through
                    // setMember, which also recaptures the screen sizes. The delegate below is
                    // invoked directly, so it must be assigned before a display change; otherwise
                    // the exception is only logged by the catch.
                    this.m_isDisplaySettingsChanged = true;    // 変更フラグ

                    // ディスプレイ解像度変更に伴うPreviewの表示状態を戻す
                    this.RePreviewForDisplaySettingsChangedDelegate();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// エディタプロセスを初期化するメソッド
        /// </summary>
        public void InitializeEditorProcess()
        {
            // Asks the editor process to initialize itself through the plain proxy lookup. When no
            // proxy can be obtained, the call is skipped; exceptions are only logged.
            try
            {
                //// ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                var remoteObject = this.getEditorRemotoObject();
                if (remoteObject != null)
                {
                    remoteObject.InitializeEditorProcess();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// プロパティ状態を更新するメソッド
        /// </summary>
        /// <param name="i_propertyName">プロパティ名称</param>
        /// <param name="i_isEdit">編集状態かを示す真偽値</param>
        public void UpdateProperty(string i_propertyName, bool i_isEdit)
        {
            // Runs under the shared static lock, so flag updates and the resulting remote call are
            // not interleaved with preview creation or editing calls.
            lock (s_lockObject)
            {
                try
                {
                    // ログ(コード追跡)
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // Tracks whether any of the three flags actually flipped. The editor process
                    // is contacted only then, so repeating the same value costs no IPC round trip.
                    bool isEditPropertyChanged = false;

                    // Only the three names below are recognized. Any other name, including null,
                    // matches no case, leaves all flags unchanged and sends nothing.
                    switch (i_propertyName)
                    {
                        case "IsEditMode":
                            // Example: with IsEditMode already true and i_isEdit true, the case
                            // breaks with no change; with i_isEdit false, false is stored and a
                            // change is marked.
                            if (this.IsEditMode == i_isEdit)
                            {
                                break;
                            }
                            this.IsEditMode = i_isEdit;
                            isEditPropertyChanged = true;

                            break;
                        case "IsEditProperty":
                            if (this.IsEditProperty == i_isEdit)
                            {
                                break;
                            }
                            this.IsEditProperty = i_isEdit;
                            isEditPropertyChanged = true;
                            break;
                        case "IsEditMemo":
                            // The same test written the other way round: the flag is written and
                            // the change marked only when the value differs.
                            if (this.IsEditMemo != i_isEdit)
                            {
                                this.IsEditMemo = i_isEdit;
                                isEditPropertyChanged = true;
                            }

                            break;
                    }
                    if (isEditPropertyChanged)
                    {
                        var remoteObject = this.getEditorRemotoObject();
                        if (remoteObject != null)
                        {
                            // The process receives one combined value, the OR of all three flags.
                            // Example: with IsEditMemo true, switching IsEditMode from true to
                            // false still sends true, since memo editing remains active.
                            remoteObject.UpdateProperty(this.IsEditMode || this.IsEditProperty || this.IsEditMemo);
                        }
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), string.Empty);
                }
            }
        }

        /// <summary>
        /// プレビューウィンドウを作成するメソッド
        /// </summary>
        /// <param name="i_wndHandle">親ハンドル</param>
        /// <param name="i_previewWindow">プレビュー窓</param>
        /// <param name="i_fileName">対象ファイルパス</param>
        /// <param name="i_sizeChangedAction"></param>
        public void CreatePreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, string i_fileName, Action i_sizeChangedAction)
        {
            // Creates the page and thumbnail viewers for one window kind at most once, stores
            // their handles, and re-parents them on the first call that supplies a non-zero
            // handle. A pending display change or a vanished editor process resets this
            // bookkeeping so the viewers are built again.
            try
            {
                // The lock is taken inside try, so any exception releases it and is logged by the
                // catch. setParent runs after the lock is released, but initializeParent takes it
                // again.
                lock (s_lockObject)
                {
                    // ログ(コード追跡)
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);

                    // A display change recorded by the event handler is applied here, under the
                    // lock. setMember below keeps the shutdown flag, swaps in an empty handle
                    // dictionary, clears the display-change, created and parent flags, recaptures
                    // screen sizes and resets the window marker to None.
                    if (this.m_isDisplaySettingsChanged)
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "IsDisplaySettingsChanged is True.");

                        var isMainWindow = true;
                        var isSearchWindow = true;

                        // Maps the recorded window to the first-execution flags passed to
                        // setMember. MainWindow gives main false and search true; SearchWindow
                        // gives main true and search false. Both gives false for both, and None or
                        // any other value gives true for both.
                        if (DtPreviewWindow.MainWindow.Equals(this.IsDisplaySettingsChangedIsFirstExecution))
                        {
                            isMainWindow = false;
                        }
                        else if (DtPreviewWindow.SearchWindow.Equals(this.IsDisplaySettingsChangedIsFirstExecution))
                        {
                            isSearchWindow = false;
                        }
                        else if (DtPreviewWindow.Both.Equals(this.IsDisplaySettingsChangedIsFirstExecution))
                        {
                            isMainWindow = false;
                            isSearchWindow = false;
                        }
                        else
                        {
                            isMainWindow = true;
                            isSearchWindow = true;
                        }

                        // メンバー変数の再設定
                        this.setMember(
                            this.m_isShutdownCalled,
                            isMainWindow,    // メインウィンドウ
                            isSearchWindow,  // 検索ウィンドウ
                            new Dictionary<DtPreviewWindow, CDtEditorProcessData>(),
                            false,  // ディスプレイ解像度の変更フラグをリセット
                            false,  // Preview作成状態をリセット
                            false); // SearchPreview作成状態をリセット
                    }

                    // After a display-change reset the dictionary is empty, so this lookup yields
                    // null on that path and a new data object is made below. Otherwise the stored
                    // object for the window is reused and updated in place.
                    var editorProcessData = this.GetEditorProcessData(i_previewWindow);
                    if (editorProcessData == null)
                    {
                        editorProcessData = new CDtEditorProcessData();
                    }

                    // ユーザーが任意でエディタプロセスを落とした場合に備え、再取得
                    if (!CDtBrowserUtility.IsRunningEditorProcess())
                    {
                        // If the editor process is no longer running, all created and parent flags
                        // are cleared so both viewers are rebuilt and re-parented. The stored
                        // handles are zeroed by getEditorRemotoObjectWithRestart when
                        // startPreviewDispatcher restarts the process.
                        this.m_isCreatedPreviewWindow = false;
                        this.m_isCreatedPreviewWindowForSearch = false;
                        this.m_isInitializedParent = false;
                        this.m_isInitializedParentForSearch = false;
                    }

                    // PreviewWindowを作成していない時
                    if ((i_previewWindow == DtPreviewWindow.MainWindow && !this.m_isCreatedPreviewWindow) ||
                        (i_previewWindow == DtPreviewWindow.SearchWindow && !this.m_isCreatedPreviewWindowForSearch))
                    {
                        // Preview実行ディスパッチャ起動
                        if (this.startPreviewDispatcher(i_previewWindow, editorProcessData))
                        {
                            // Creation is attempted only for MainWindow or SearchWindow whose
                            // created flag is false, and only if the editor accepted
                            // StartPreviewDispatcher for that window. Both and None never create
                            // viewers.
                            this.createPreviewWindow(i_wndHandle, i_previewWindow, editorProcessData);
                        }
                    }

                    // Recomputed from the file name on every call, even when no viewers are
                    // created, so the stored data follows the most recent file.
                    editorProcessData.PageViewerOnlyMode = CDtBrowserCheckUtility.IsIwb(i_fileName);

                    // Writing the object back is needed: a restart inside startPreviewDispatcher
                    // runs initializeMember, which replaces the dictionary, so without this store
                    // the new handles would be lost. The write is ignored for None.
                    this.setEditorProcessData(i_previewWindow, editorProcessData);
                }

                // Re-parenting needs a real owner window. A zero handle, as passed by
                // StartEditorProcess, leaves the parent flags untouched, so a later call with a
                // handle still performs it.
                if (i_wndHandle != IntPtr.Zero)
                {
                    // プレビューウィンドウの親ハンドルを作成
                    this.setParent(i_wndHandle, i_previewWindow, i_sizeChangedAction);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Preview実行ディスパッチャを起動します。
        /// </summary>
        /// <param name="i_previewWindow"></param>
        /// <param name="io_previewData"></param>
        /// <returns></returns>
        private bool startPreviewDispatcher(DtPreviewWindow i_previewWindow, CDtEditorProcessData io_previewData)
        {
            // Returns false when no proxy can be obtained even after a restart attempt.
            // CreatePreviewWindow then skips viewer creation and leaves the created flag false for
            // the next call.
            bool isStarted = false;

            // There is no catch here. An exception from the remote StartPreviewDispatcher
            // propagates to CreatePreviewWindow's handler after this finally logs the current
            // value of isStarted.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_previewWindow, io_previewData);

                // エディタプロセスのIPC情報を取得する。
                IDtEditorRemotoObjectInterface oDtRemotoObject = this.getEditorRemotoObjectWithRestart(io_previewData);

                if (oDtRemotoObject != null)
                {
                    // The editor process decides per window whether its dispatcher starts, and
                    // that answer alone decides whether viewers are created.
                    isStarted = oDtRemotoObject.StartPreviewDispatcher(i_previewWindow);
                }
                return isStarted;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", isStarted);
            }
        }

        /// <summary>
        /// プレビューウィンドウ作成
        /// <param name="i_wndHandle"></param>
        /// <param name="i_previewWindow"></param>
        /// <param name="io_previewData"></param>
        /// </summary>
        private void createPreviewWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, CDtEditorProcessData io_previewData)
        {
            // 同期呼出のため、ハンドル取得まで、最大10回とりに行く。(10回は製品での評価観点。)
            var i = 0;
            // Up to 10 attempts: createPageViewerWindow is called, the counter incremented, and
            // the loop repeats only while the page handle is still zero. Example: a handle
            // returned on the third call ends the loop with i at 3; ten zero results end it with
            // the handle still zero.
            do
            {
                this.createPageViewerWindow(i_wndHandle, i_previewWindow, io_previewData);
                i = checked(i + 1);
            }
            while (IntPtr.Zero == io_previewData.PageViewerWindowHandle && i < 10);

            // The counter is reset so the thumbnail viewer gets its own 10 attempts, regardless of
            // how many the page viewer used.
            i = 0;
            do
            {
                this.createThumbnailViewerWindow(i_wndHandle, i_previewWindow, io_previewData);
                i = checked(i + 1);
            }
            while (IntPtr.Zero == io_previewData.ThumbnailViewerWindowHandle && i < 10);

            // The window counts as created only when both handles are non-zero. If either stays
            // zero, the created flag remains false and the next CreatePreviewWindow tries again; a
            // handle that is already non-zero is kept and not requested again.
            if (IntPtr.Zero != io_previewData.PageViewerWindowHandle &&
                IntPtr.Zero != io_previewData.ThumbnailViewerWindowHandle)
            {
                // Only MainWindow and SearchWindow have created flags; other window kinds never
                // mark creation.
                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    this.m_isCreatedPreviewWindow = true;
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    this.m_isCreatedPreviewWindowForSearch = true;
                }
            }
        }

        /// <summary>
        /// ページビューウィンドウ作成メソッド
        /// </summary>
        /// <param name="i_wndHandle"></param>
        /// <param name="i_previewWindow"></param>
        /// <param name="io_previewData"></param>
        private void createPageViewerWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, CDtEditorProcessData io_previewData)
        {
            // Each attempt re-fetches the proxy with restart and passes the data object, so a
            // restart zeroes both stored handles and the thumbnail viewer is requested again too.
            // There is no catch: an exception ends the whole creation in CreatePreviewWindow's
            // handler after this finally logs the handle.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_wndHandle, i_previewWindow, io_previewData);

                // エディタプロセスのIPC情報を取得する。
                var oDtRemotoObject = this.getEditorRemotoObjectWithRestart(io_previewData);

                // エディタプロセスが起動している場合に処理を行う
                if (oDtRemotoObject != null && IntPtr.Zero == io_previewData.PageViewerWindowHandle)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "Argument i_wndHandle:[{0}]", i_wndHandle);

                    // プレビューウィンドウ作成。
                    var longhandle = oDtRemotoObject.CreatePreviewWindow(i_wndHandle, i_previewWindow);
                    // The editor returns the handle as a number, which is wrapped in an IntPtr. A
                    // zero return leaves the handle zero, and createPreviewWindow's loop tries
                    // again.
                    io_previewData.PageViewerWindowHandle = new IntPtr(longhandle);
                }
            }
            finally
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "previewWindowHandle:[{0}] at {1}", io_previewData.PageViewerWindowHandle, this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ログ(コード追跡)
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", io_previewData.PageViewerWindowHandle);
            }
        }

        /// <summary>
        /// サムネイルウィンドウ作成メソッド
        /// </summary>
        /// <param name="i_wndHandle"></param>
        /// <param name="i_previewWindow"></param>
        /// <param name="io_previewData"></param>
        private void createThumbnailViewerWindow(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, CDtEditorProcessData io_previewData)
        {
            // Mirrors createPageViewerWindow for the thumbnail viewer. The remote call is skipped
            // when the proxy is null or a thumbnail handle is already stored, and exceptions
            // propagate to the caller after logging.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_wndHandle, i_previewWindow, io_previewData);

                // エディタプロセスのIPC情報を取得する。
                var oDtRemotoObject = this.getEditorRemotoObjectWithRestart(io_previewData);

                // エディタプロセスが起動している場合に処理を行う
                if (oDtRemotoObject != null && IntPtr.Zero == io_previewData.ThumbnailViewerWindowHandle)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "Argument i_wndHandle:[{0}]", i_wndHandle);

                    // サムネイルウィンドウ作成。
                    var longhandle = oDtRemotoObject.CreateThumbnailViewerWindow(i_wndHandle, i_previewWindow);
                    // A zero value from the editor keeps the handle zero, so the caller's loop
                    // makes another attempt, up to its limit of 10.
                    io_previewData.ThumbnailViewerWindowHandle = new IntPtr(longhandle);
                }
            }
            finally
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "thumbnailViewerWindowHandle:[{0}] at {1}", io_previewData.ThumbnailViewerWindowHandle, this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ログ(コード追跡)
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", io_previewData.ThumbnailViewerWindowHandle);
            }
        }

        /// <summary>
        /// プレビューウィンドウの親ハンドルを設定するメソッド
        /// 親ウィンドウを設定する操作は、窓ごとに初回のみ実施。
        /// </summary>
        /// <param name="i_wndHandle"></param>
        /// <param name="i_previewWindow"></param>
        /// <param name="i_sizeChangedAction"></param>
        private void setParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow, Action i_sizeChangedAction)
        {
            // The parent is set at most once per window kind until a reset clears the flag, and
            // later calls with a different handle are ignored. None and Both match neither branch
            // and do nothing.
            if (i_previewWindow == DtPreviewWindow.MainWindow && !m_isInitializedParent)
            {
                // The flag is set only after initializeParent returns. If initializeParent throws,
                // the flag stays false and the next CreatePreviewWindow with a handle retries.
                this.initializeParent(i_wndHandle, i_previewWindow);

                this.m_isInitializedParent = true;

                // The size-changed callback runs only on this first re-parenting, after the flag
                // is set, so the caller can lay out the viewers inside the new parent. A null
                // callback is skipped.
                if (i_sizeChangedAction != null)
                {
                    i_sizeChangedAction.Invoke();
                }
            }
            else if (i_previewWindow == DtPreviewWindow.SearchWindow && !this.m_isInitializedParentForSearch)
            {
                this.initializeParent(i_wndHandle, i_previewWindow);

                this.m_isInitializedParentForSearch = true;

                if (i_sizeChangedAction != null)
                {
                    i_sizeChangedAction.Invoke();
                }
            }
        }

        /// <summary> 親ハンドルの初期化を実行する。</summary>
        /// <param name="i_wndHandle"></param>
        /// <param name="i_previewWindow"></param>
        private void initializeParent(IntPtr i_wndHandle, DtPreviewWindow i_previewWindow)
        {
            // Takes the shared lock again. When called from CreatePreviewWindow, that lock has
            // just been released, so this keeps the remote parent calls serialized with other
            // preview commands.
            lock (s_lockObject)
            {
                try
                {
                    // ログ(コード追跡)
                    CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_wndHandle, i_previewWindow);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtRemotoObject != null)
                    {
                        // エディタプロセスのウィンドウの親を設定する。
                        oDtRemotoObject.SetPageWindowParent(i_wndHandle, i_previewWindow);
                        // The page viewer parent is set before the thumbnail viewer parent. If the
                        // first call throws, the second is not made and the exception propagates
                        // through setParent to CreatePreviewWindow's catch.
                        oDtRemotoObject.SetThumbnailWindowParent(i_wndHandle, i_previewWindow);
                    }
                }
                finally
                {
                    // ログ(コード追跡)
                    CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// プレビューを実行するメソッド
        /// </summary>
        /// <param name="i_filePath">プレビューのファイルパス</param>
        /// <param name="i_saveFilePath">保存するファイルパス</param>
        /// <param name="i_libraryFilePath">ライブラリのファイルパス</param>
        /// <param name="i_selectPages">選択ページ</param>
        /// <param name="i_verticalOffset">垂直オフセット位置</param>
        /// <param name="i_horizontalOffset">水平オフセット位置</param>
        /// <param name="i_windowSize">ウィンドウのサイズ</param>
        /// <param name="i_canUpload">アップロードが可能かの真偽値</param>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <param name="i_ownerHandle">AP起動窓ハンドル</param>
        /// <param name="i_isReplyNumberLibrary">返信番号設定ライブラリーかを示す真偽値</param>
        /// <returns>IPC情報取得メソッドの戻り値クラス</returns>
        public CDtIpcResultData ShowPreview(string i_filePath, string i_saveFilePath, string i_libraryFilePath, IList<int> i_selectPages, double i_verticalOffset, double i_horizontalOffset, Size i_windowSize, bool i_canUpload, DtPreviewWindow i_previewWindow, IntPtr i_ownerHandle, bool i_isReplyNumberLibrary)
        {
            // Forwards a preview request only when the viewer matching the window's current viewer
            // type exists. Otherwise it logs a caution and returns the default result without
            // contacting the editor process.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_filePath, i_saveFilePath, i_libraryFilePath, i_selectPages, i_verticalOffset, i_horizontalOffset, i_windowSize, i_canUpload, i_previewWindow);

                    // データが取れない場合は処理を中止する。
                    var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);

                    // A missing entry is replaced by a new data object so the checks below can run
                    // without null tests; nothing from it is stored.
                    if (oEditorProcessData == null)
                    {
                        oEditorProcessData = new CDtEditorProcessData();
                    }

                    // ページビューワーとサムネイルビューワーのどちらのビューワーを表示するかにより、判別方法が変わります。
                    if ((DtPreviewViewerType.PagePreview.Equals(oEditorProcessData.PreviewViewerType) &&
                        IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle) ||
                        (DtPreviewViewerType.ThumbnailPreview.Equals(oEditorProcessData.PreviewViewerType) &&
                        IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle))
                    {
                        //エディタプロセスのIPC情報を取得する。
                        var oDtRemotoObject = this.getEditorRemotoObjectWithRestart();

                        // Example: a PagePreview window with a page handle but no thumbnail handle
                        // passes the check above, while a ThumbnailPreview window with only a page
                        // handle does not. Setting data is chosen per window from the user
                        // settings document, and any other window kind sends null settings.
                        CDtPreviewSettingData oPreviewSettingData = null;

                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            oPreviewSettingData = CDtUserSettings.PreviewPaneXmlDocument.PreviewSettingData;
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            oPreviewSettingData = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewSettingData;
                        }

                        //エディタプロセスが起動している場合に処理を行う
                        if (oDtRemotoObject != null)
                        {
                            // Previewを実行します。
                            oDtResultData = oDtRemotoObject.ShowPreview(
                                i_filePath,
                                i_saveFilePath,
                                i_libraryFilePath,
                                i_selectPages,
                                i_verticalOffset,
                                i_horizontalOffset,
                                i_windowSize,
                                oPreviewSettingData,
                                i_canUpload,
                                i_previewWindow,
                                i_ownerHandle,
                                i_isReplyNumberLibrary);
                        }
                    }
                    else
                    {
                        // Reached for any viewer type other than the two handled ones, and also
                        // when the matching handle is still zero, since both cases fail the same
                        // check.
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "DtPreviewViewerType[{0}] is NonSupport.", oEditorProcessData.PreviewViewerType);
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;

                    // Exceptions, including remoting errors raised by the editor, are logged and
                    // turned into Failure on the default result object. The finally block logs
                    // whichever result is returned.
                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// プレビューの実行をキャンセルするメソッド
        /// </summary>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        public void CancelPreview(DtPreviewWindow i_previewWindow)
        {
            // Not under s_lockObject. It waits for the editor to report a ready state before
            // cancelling, and pumps messages while polling.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_previewWindow);

                // データが取れない場合は処理を中止する。
                var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);

                if (oEditorProcessData == null)
                {
                    oEditorProcessData = new CDtEditorProcessData();
                }

                // プレビューウィンドウが作成済みの場合に処理を行う
                if (IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle || IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle)
                {
                    // エディタプロセスのIPC情報を取得する。
                    var editorRemotoObject = this.getEditorRemotoObject();
                    // Uses the plain lookup, so cancelling never starts a new editor process.
                    if (editorRemotoObject != null)
                    {
                        // エディタプロセスの状態を確認し、処理可能になるまで待機する。
                        var isProcessStatusCheck = editorRemotoObject.ProcessStatusCheck();
                        // ProcessStatusCheck is polled every 10 ms, with DoEvents between polls,
                        // until it returns true. A remoting exception from a poll leaves the loop
                        // through the catch below.
                        if (!isProcessStatusCheck)
                        {
                            while (!isProcessStatusCheck)
                            {
                                Thread.Sleep(10);
                                CDtBrowserUtility.DoEvents();
                                isProcessStatusCheck = editorRemotoObject.ProcessStatusCheck();
                            }
                        }

                        // Previewのキャンセルを実行します。
                        var resultData = editorRemotoObject.CancelPreview(i_previewWindow);
                        // The cancel result is only logged. Both a null and a non-null result are
                        // accepted, and nothing is returned to the caller.
                        if (resultData == null)
                        {
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CDtIpcResultData is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        }
                        else
                        {
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "IpcResult:{0} at {1}", resultData.Result, this.GetType().Name + "." + CIwLogger.GetMethodName());
                        }
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_previewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューのビューワーを変更するメソッド
        /// </summary>
        /// <param name="i_selectPages">選択ページ</param>
        /// <param name="i_rotateAngleType">回転の種類</param>
        /// <param name="i_isFocus">フォーカス状態かを示す真偽値</param>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <returns>IPC情報取得メソッドの戻り値クラス</returns>
        public CDtIpcResultData ChangePreviewViewer(IList<int> i_selectPages, int i_rotateAngleType, bool i_isFocus, DtPreviewWindow i_previewWindow)
        {
            // Uses the same gating as ShowPreview: the viewer handle matching the current viewer
            // type must exist. The current type, refreshed from user settings by
            // GetEditorProcessData, is sent with the pages, rotation and focus.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectPages, i_rotateAngleType, i_isFocus, i_previewWindow);

                    // データが取れない場合は処理を中止する。
                    var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);

                    if (oEditorProcessData == null)
                    {
                        oEditorProcessData = new CDtEditorProcessData();
                    }

                    // ページビューワーとサムネイルビューワーのどちらのビューワーを表示するかにより、判別方法が変わります。
                    if ((DtPreviewViewerType.PagePreview.Equals(oEditorProcessData.PreviewViewerType) &&
                        IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle) ||
                        (DtPreviewViewerType.ThumbnailPreview.Equals(oEditorProcessData.PreviewViewerType) &&
                        IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle))
                    {
                        // The restart variant is used here. Its null data argument means a restart
                        // does not zero the stored handles.
                        var oDtRemotoObject = this.getEditorRemotoObjectWithRestart();
                        if (oDtRemotoObject != null)
                        {
                            // ビューワーの切り替えを実行します
                            oDtResultData = oDtRemotoObject.ChangePreviewViewer(oEditorProcessData.PreviewViewerType, i_selectPages, i_rotateAngleType, i_isFocus, i_previewWindow);
                        }
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "DtPreviewViewerType[{0}] is NonSupport.", oEditorProcessData.PreviewViewerType);
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// Tab移動の順序を設定します。
        /// </summary>
        /// <param name="i_focusNavigationDirection"></param>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <returns>IPC情報取得メソッドの戻り値クラス</returns>
        public CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
        {
            // The tab-order call's own return value is not captured. The caller therefore receives
            // a default result unless an exception occurs, in which case it is marked Failure.
            var oDtResultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_focusNavigationDirection, i_previewWindow);

                // データが取れない場合は処理を中止する。
                var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);
                if (oEditorProcessData == null)
                {
                    oEditorProcessData = new CDtEditorProcessData();
                }

                // ページビューワーかサムネイルビューワーのウィンドウが作成済みの場合に処理を行う
                if (IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle ||
                    IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle)
                {
                    // Either viewer handle being non-zero allows the call, and the plain lookup
                    // means no restart is attempted.
                    var oDtRemotoObject = this.getEditorRemotoObject();
                    if (oDtRemotoObject != null)
                    {
                        // Tab移動の順序の設定を実行します
                        oDtRemotoObject.SetTabOrder(i_focusNavigationDirection, i_previewWindow);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_previewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                }

                // IPC情報取得結果クラスのインスタンスを返す。
                return oDtResultData;
            }
            catch (Exception exception)
            {
                // 例外処理
                CDtDefines.Logger.LogErrorException(exception);

                // 失敗にする。
                oDtResultData.Result = DtResultType.Failure;

                return oDtResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 拡大表示ボタンクリックで表示される倍率設定画面の結果をEditorProcessに伝える。
        /// </summary>
        /// <param name="i_newZoom"></param>
        /// <param name="i_newZoomSettingType"></param>
        /// <param name="i_browserDialogResult"></param>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <returns>IPC情報取得メソッドの戻り値クラス</returns>
        public CDtIpcResultData SetShowZoomSettingDialogResult(
            int i_newZoom,
            DtZoomSettingType i_newZoomSettingType,
            DtBrowserDialogResult i_browserDialogResult,
            DtPreviewWindow i_previewWindow)
        {
            // Forwards the zoom dialog outcome when either viewer exists for the window, and the
            // editor's result replaces the default one. Without a handle or proxy, the default
            // result is returned unchanged.
            var oDtResultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_newZoom,
                    i_newZoomSettingType,
                    i_browserDialogResult,
                    i_previewWindow);

                var oEditorProcessData = this.GetEditorProcessData(i_previewWindow);

                if (oEditorProcessData == null)
                {
                    oEditorProcessData = new CDtEditorProcessData();
                }

                // ページビューワーかサムネイルビューワーのウィンドウが作成済みの場合に処理を行う
                if (IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle ||
                    IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle)
                {
                    var oDtRemotoObject = this.getEditorRemotoObject();
                    if (oDtRemotoObject != null)
                    {
                        // プレビューを拡大させる設定ダイアログの結果をエディタプロセスへ
                        oDtResultData = oDtRemotoObject.SetShowZoomSettingDialogResult(
                            i_newZoom,
                            i_newZoomSettingType,
                            i_browserDialogResult,
                            i_previewWindow);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_previewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                }

                return oDtResultData;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                oDtResultData.Result = DtResultType.Failure;

                return oDtResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    oDtResultData);
            }
        }

        /// <summary>
        /// プレゼンテーション倍率常時表示ラベルが表示されているかを返す
        /// </summary>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <returns>プレゼンテーション倍率常時表示ラベルが表示されているか</returns>
        public bool IsOpenPopupZoomLabel(DtPreviewWindow i_previewWindow)
        {
            // No handle check is made; the editor is asked directly. false is returned when the
            // label is not shown, when no proxy is available and when any exception occurs.
            bool toReturn = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_previewWindow);

                //エディタプロセスのインスタンスを取得
                var oEditorProcess = this.getEditorRemotoObject();
                if (oEditorProcess != null)
                {
                    toReturn = oEditorProcess.IsOpenPopupZoomLabel(i_previewWindow);
                }

                return toReturn;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", toReturn);
            }
        }

        /// <summary>エディタプロセスデータを取得する。</summary>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <returns>エディタプロセスデータ</returns>
        public CDtEditorProcessData GetEditorProcessData(DtPreviewWindow i_previewWindow)
        {
            // Lookup helper for the per-window methods that check viewer handles. None returns
            // null without touching the dictionary, and an absent key leaves the out value null.
            CDtEditorProcessData oDtEditorProcessData = null;

            try
            {
                if (i_previewWindow == DtPreviewWindow.None)
                {
                    return oDtEditorProcessData;
                }

                // ディクショナリから取得出来ない場合は、初期値（null）を返す。
                this.m_editorProcessDataList.TryGetValue(i_previewWindow, out oDtEditorProcessData);

                // For a found entry, the viewer type is refreshed from the user settings on every
                // lookup, overwriting the stored value. Entries for other window kinds keep
                // whatever type they had.
                if (oDtEditorProcessData != null)
                {
                    if (i_previewWindow == DtPreviewWindow.MainWindow)
                    {
                        oDtEditorProcessData.PreviewViewerType = CDtUserSettings.PreviewPaneXmlDocument.PreviewViewerType;
                    }
                    else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                    {
                        oDtEditorProcessData.PreviewViewerType = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewViewerType;
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure is logged and reported as null, the same as a missing entry.
                CDtDefines.Logger.LogErrorException(exception);

                oDtEditorProcessData = null;
            }

            return oDtEditorProcessData;
        }

        /// <summary>
        /// プロパティ情報読み込み要求呼出
        /// </summary>
        /// <param name="i_editPreviewInformation"></param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData EditStart(CDtEditPreviewInfomation i_editPreviewInformation)
        {
            // Starts property loading in the editor, restarting the process if needed. A null
            // argument returns a default result. The no-proxy and exception paths both return
            // Failure with message MG_FLV_0019, each with its own error-code key.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    // The early return happens before LogFunctionStart, but the finally still
                    // writes the end log, so a null argument shows only an end entry.
                    if (i_editPreviewInformation == null)
                    {
                        return oDtResultData;
                    }

                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_editPreviewInformation.ToString());

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObjectWithRestart();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        // プロパティ情報読み込み要求
                        oDtResultData = oDtPageViewerProcessRemotoObject.EditStart(i_editPreviewInformation);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("121");
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("131");
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
                // Single exit after try/finally: every path, including the catch, arrives here
                // with the same result object that was logged.
                return oDtResultData;
            }
        }

        /// <summary>
        /// 編集を実行するメソッド
        /// </summary>
        /// <param name="i_previewEditType">プレビュー編集の種類</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData Edit(DtPreviewEditType i_previewEditType)
        {
            // Same structure as EditStart without the null check. The restart variant is used, and
            // failures are reported with MG_FLV_0019 and separate error-code keys for the no-proxy
            // and exception paths.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_previewEditType);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObjectWithRestart();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //プレビューで編集を行う。
                        oDtResultData = oDtPageViewerProcessRemotoObject.Edit(i_previewEditType);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("141");
                    }
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);
                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("151");
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
                return oDtResultData;
            }
        }

        /// <summary>
        /// 選択ページまでスクロールを実行するメソッド
        /// </summary>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData ScrollToSelectPage()
        {
            // Always works on the main window's data, so the search window is never scrolled by
            // this method. The remote call's return value is not used, so success yields the
            // default result.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // データが取れない場合は処理を中止する。
                    var oEditorProcessData = this.GetEditorProcessData(DtPreviewWindow.MainWindow);

                    if (oEditorProcessData == null)
                    {
                        oEditorProcessData = new CDtEditorProcessData();
                    }

                    // ページビューワーかサムネイルビューワーのウィンドウが作成済みの場合に処理を行う
                    if (IntPtr.Zero != oEditorProcessData.PageViewerWindowHandle ||
                        IntPtr.Zero != oEditorProcessData.ThumbnailViewerWindowHandle)
                    {
                        var oDtRemotoObject = this.getEditorRemotoObject();
                        if (oDtRemotoObject != null)
                        {
                            // 選択ページまでスクロールを実行します
                            oDtRemotoObject.ScrollToSelectPage();
                        }
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_previewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 指定された窓が初期化済みかを返す
        /// </summary>
        /// <param name="i_windowKind">プレビューウィンドウの窓種別</param>
        /// <returns>指定された窓のPreviewWindowが初期化済みかを示す真偽値</returns>
        public bool IsInitializedParent(DtPreviewWindow i_windowKind)
        {
            // Reports the parent flag set by setParent. The flag turns false again after any reset
            // by setMember, or when CreatePreviewWindow finds the editor process gone.
            if (DtPreviewWindow.MainWindow == i_windowKind)
            {
                return this.m_isInitializedParent;
            }
            else if (DtPreviewWindow.SearchWindow == i_windowKind)
            {
                return this.m_isInitializedParentForSearch;
            }

            // どちらでもない場合は、falseを返す
            return false;
        }

        /// <summary>
        /// PDFファイルの1ページ分割を開始するメソッド
        /// </summary>
        /// <param name="i_targetFilePath">対象になるファイルの完全パス</param>
        /// <param name="i_cacheFilePath">対象になるファイルのページキャッシュファイルの完全パス</param>
        /// <param name="i_cacheFolderPath">対象になるファイルのページキャッシュフォルダの完全パス</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData DividePdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            // The PDF page operations below use the plain lookup, so, unlike preview creation,
            // they never start the editor process. With no proxy they return Failure with
            // MG_FLV_0019 and an operation-specific error-code key; exceptions use a second key.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //PDFファイルの1ページ分割を実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.DividePdfPage(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFファイルのページ抽出を開始するメソッド
        /// </summary>
        /// <param name="i_targetFilePath">対象になるファイルの完全パス</param>
        /// <param name="i_cacheFilePath">対象になるファイルのページキャッシュファイルの完全パス</param>
        /// <param name="i_cacheFolderPath">対象になるファイルのページキャッシュフォルダの完全パス</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData ExtractPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            // Same pattern as DividePdfPage for page extraction, with its own pair of error-code
            // keys for the no-proxy and exception paths.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //PDFファイルのページ抽出を実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.ExtractPdfPage(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFファイルのページコピーを開始するメソッド
        /// </summary>
        /// <param name="i_targetFilePath">対象になるファイルの完全パス</param>
        /// <param name="i_cacheFilePath">対象になるファイルのページキャッシュファイルの完全パス</param>
        /// <param name="i_cacheFolderPath">対象になるファイルのページキャッシュフォルダの完全パス</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData CopyPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            // Same pattern for page copying: plain lookup, no restart, and a distinct error-code
            // key for each failure path.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //PDFファイルのページコピーを実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.CopyPdfPage(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFファイルのページ削除を開始するメソッド
        /// </summary>
        /// <param name="i_targetFilePath">対象になるファイルの完全パス</param>
        /// <param name="i_cacheFilePath">対象になるファイルのページキャッシュファイルの完全パス</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData DeletePdfPage(string i_targetFilePath, string i_cacheFilePath)
        {
            // Same pattern for page deletion, which takes only the target file and its cache file,
            // with no folder argument.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_targetFilePath, i_cacheFilePath);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //PDFファイルのページ削除を実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.DeletePdfPage(i_targetFilePath, i_cacheFilePath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("071");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFファイルのページ書き出しを開始するメソッド
        /// </summary>
        /// <param name="i_targetFilePath">対象になるファイルの完全パス</param>
        /// <param name="i_cacheFilePath">対象になるファイルのページキャッシュファイルの完全パス</param>
        /// <param name="i_exportFolderPath">書き出し先フォルダの完全パス</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData ExportPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_exportFolderPath)
        {
            // Same pattern for exporting pages to a folder. The editor's result is returned as is
            // on success.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_exportFolderPath);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //PDFファイルのページ書き出しを実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.ExportPdfPage(i_targetFilePath, i_cacheFilePath, i_exportFolderPath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("181");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("191");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFページ回転を開始するメソッド
        /// </summary>
        /// <param name="i_pageIndexes">回転対象のページ位置のコレクション</param>
        /// <param name="i_angle">回転度数</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData RotatePdfPage(IList<int> i_pageIndexes, Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle i_angle)
        {
            // Only the page indexes are logged at start; the angle is passed to the editor but not
            // logged.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pageIndexes);

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //ページ位置リストの回転を実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.RotatePdfPage(i_pageIndexes, i_angle);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("161");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("171");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// PDFページの逆順を開始するメソッド
        /// </summary>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData ReversePdfPage()
        {
            // Takes no arguments, so what gets reversed is decided entirely by the editor process.
            // It follows the same no-proxy and exception reporting as the other PDF calls.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //ページの逆順を実行します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.ReversePdfPage();
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("201");
                    }
                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("211");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// Undoを呼び出すメソッド
        /// </summary>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData Undo()
        {
            // The result is preset to Failure, so the no-proxy path fails even before its explicit
            // assignments. A successful remote call replaces the object entirely with the editor's
            // result.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();
                oDtResultData.Result = DtResultType.Failure;

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //Undoを呼び出します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.Undo();
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("241");
                    }
                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("221");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// Redoを呼び出すメソッド
        /// </summary>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData Redo()
        {
            // Mirrors Undo, with its own error-code keys for the no-proxy and exception paths.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();
                oDtResultData.Result = DtResultType.Failure;

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    //エディタプロセスのIPC情報を取得する。
                    var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObject();

                    //エディタプロセスが起動している場合に処理を行う
                    if (oDtPageViewerProcessRemotoObject != null)
                    {
                        //Redoを呼び出します。
                        oDtResultData = oDtPageViewerProcessRemotoObject.Redo();
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "editorRemotoObject is null. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする。
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_FLV_0019";
                        // エラーコードを取得
                        oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("251");
                    }
                    // IPC情報取得結果クラスのインスタンスを返す。
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    // 例外処理
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする。
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_FLV_0019";
                    // エラーコードを取得
                    oDtResultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("231");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", oDtResultData);
                }
            }
        }

        /// <summary>
        /// エディタに直接起動メソッド
        /// </summary>
        /// <param name="i_startupInformation">エディタへの起動引数</param>
        /// <param name="i_saveFilePath">文書別リソース保存先ファイルパス</param>
        /// <returns>IPC情報取得メソッドの戻り値クラス</returns>
        public CDtIpcResultData OpenEditor(
            Selnevel.elroVo.Editor.Integrate.Common.CDtStartupInformation i_startupInformation,
            string i_saveFilePath)
        {
            // Opens a document directly in the editor and works hard to reach it. The restart
            // variant is called up to 10 times, and each call may itself start the process and
            // retry the connection inside getEditorRemotoObject.
            lock (s_lockObject)
            {
                var oDtResultData = new CDtIpcResultData();

                try
                {
                    CDtDefines.Logger.LogFunctionStart(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}",
                        i_startupInformation,
                        i_saveFilePath);

                    // AllowSetForegroundWindow with -1 (ASFW_ANY) lets any process take the
                    // foreground, so the editor can bring its window to the front when it handles
                    // the request.
                    NativeMethods.AllowSetForegroundWindow(-1);

                    //エディタプロセスのIPC情報を取得する。
                    // 通信タイムアウト対策で最大10回試行する
                    var iCount = 0;
                    IDtEditorRemotoObjectInterface oDtEditorProcessRemotoObject = null;
                    // Example: if the first two calls return null and the third returns a proxy,
                    // iCount ends at 3 and the request is sent. Ten nulls lead to Failure with
                    // MG_BRW_0002.
                    do
                    {
                        oDtEditorProcessRemotoObject = this.getEditorRemotoObjectWithRestart();
                        iCount = checked(iCount + 1);
                    }
                    while (oDtEditorProcessRemotoObject == null && iCount < 10);
                    //ログ出力、データ有無判定
                    if (!(oDtEditorProcessRemotoObject == null))
                    {
                        // エディタプロセスに直接起動要求を送ります
                        oDtResultData =
                                oDtEditorProcessRemotoObject.OpenEditor(i_startupInformation, i_saveFilePath);
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(
                            CIwLogger.LogLevel.LEVEL_CAUTION,
                            "editorRemotoObject is null. at {0}",
                            this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // 失敗にする
                        oDtResultData.Result = DtResultType.Failure;
                        // エラーメッセージIDを取得
                        oDtResultData.ErrorMessageID = "MG_BRW_0002";
                        // エラーコードを取得
                        oDtResultData.ErrorCode =
                            CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                    }

                    // IPC情報取得結果クラスのインスタンスを返す
                    return oDtResultData;
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);

                    // 失敗にする
                    oDtResultData.Result = DtResultType.Failure;
                    // エラーメッセージIDを取得
                    oDtResultData.ErrorMessageID = "MG_BRW_0002";
                    // エラーコードを取得
                    oDtResultData.ErrorCode =
                        CDtBrowserErrorCodeManager.Instance.GetProperty("091");

                    return oDtResultData;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(),
                        "Return = {0}",
                        oDtResultData);
                }
            }
        }

        /// <summary>
        /// 編集中かを確認するメソッド
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_documentFilePath">文書ファイルパス</param>
        /// <returns>編集中かの真偽値</returns>
        public bool GetIsEditorOpened(string i_libraryFilePath, string i_documentFilePath)
        {
            // Asks the editor whether the given library and document are open for editing,
            // restarting the process if needed. false is returned when no proxy is available or
            // the call fails.
            bool isEditorOpened = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_libraryFilePath, i_documentFilePath);

                //エディタプロセスのIPC情報を取得する。
                var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObjectWithRestart();

                //エディタプロセスが起動している場合に処理を行う
                if (oDtPageViewerProcessRemotoObject != null)
                {
                    //対象の文書が編集中かをエディタプロセスに確認する。
                    isEditorOpened = oDtPageViewerProcessRemotoObject.GetIsEditorOpened(i_libraryFilePath, i_documentFilePath);
                }

                return isEditorOpened;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return isEditorOpened;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", isEditorOpened);
            }
        }

        /// <summary>
        /// ライブラリ切断メソッド
        /// </summary>
        /// <param name="i_libraryRootPath">ライブラリ基準パス</param>
        /// <param name="i_libraryPath">ライブラリフォルダ</param>
        public void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath)
        {
            // Uses the restart variant, so disconnecting a library may start the editor process
            // first. There is no result, and failures are only logged.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_libraryRootPath, i_libraryPath);

                //エディタプロセスのIPC情報を取得する。
                var oDtPageViewerProcessRemotoObject = this.getEditorRemotoObjectWithRestart();

                //エディタプロセスが起動している場合に処理を行う
                if (oDtPageViewerProcessRemotoObject != null)
                {
                    //ライブラリ切断を呼び出します。
                    oDtPageViewerProcessRemotoObject.DisconnectLibrary(i_libraryRootPath, i_libraryPath);
                }
            }
            catch (Exception exception)
            {
                // 例外処理
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        # region 出力バーショートカットキー

        /// <summary>
        /// 出力バーショートカットキーを再設定するメソッド
        /// </summary>
        public void ReloadOutputBarShortcutKey()
        {
            // The shortcut-key methods share one shape: a restart-capable lookup, a single remote
            // call when a proxy exists, and logging of any exception, with no result to the
            // caller.
            try
            {
                // ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //エディタプロセスのIPC情報を取得する。
                var editorProcessRemoteObject = this.getEditorRemotoObjectWithRestart();
                if (editorProcessRemoteObject != null)
                {
                    editorProcessRemoteObject.ReloadOutputBarShortcutKey();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// 出力バーショートカットキー登録メソッド
        /// </summary>
        /// <param name="i_mainKey">メインキー</param>
        /// <param name="i_id">ID</param>
        public void AddOutputBarShortcutKey(Key i_mainKey, string i_id)
        {
            // Registers a key for an ID in the editor process; a missing proxy after the restart
            // attempt skips the call silently.
            try
            {
                //ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_mainKey, i_id);

                //エディタプロセスのIPC情報を取得する。
                var editorProcessRemoteObject = this.getEditorRemotoObjectWithRestart();
                if (editorProcessRemoteObject != null)
                {
                    editorProcessRemoteObject.AddOutputBarShortcutKey(i_mainKey, i_id);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 出力バーショートカットキー編集メソッド
        /// </summary>
        /// <param name="i_mainKey">メインキー</param>
        /// <param name="i_id">ID</param>
        public void EditOutputBarShortcutKey(Key i_mainKey, string i_id)
        {
            // Changes the key for an existing ID through the same restart-capable lookup; errors
            // are only logged.
            try
            {
                //ログ(コード追跡)

                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_mainKey, i_id);

                //エディタプロセスのIPC情報を取得する。
                var editorProcessRemoteObject = this.getEditorRemotoObjectWithRestart();
                if (editorProcessRemoteObject != null)
                {
                    editorProcessRemoteObject.EditOutputBarShortcutKey(i_mainKey, i_id);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 出力バーショートカットキー削除メソッド
        /// </summary>
        /// <param name="i_id">ID</param>
        public void RemoveOutputBarShortcutKey(string i_id)
        {
            // Removes the ID's shortcut in the editor process; a missing proxy or a remote error
            // leaves the caller uninformed.
            try
            {
                //ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_id);

                //エディタプロセスのIPC情報を取得する。
                var editorProcessRemoteObject = this.getEditorRemotoObjectWithRestart();
                if (editorProcessRemoteObject != null)
                {
                    editorProcessRemoteObject.RemoveOutputBarShortcutKey(i_id);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        /// <summary>IPC接続通知メソッド。</summary>
        /// <param name="i_startupInformation">編集への起動情報</param>
        /// <param name="i_licenseValided">ライセンス認証設定情報取得</param>
        /// <returns>IPC情報結果クラスのインスタンス</returns>
        public CDtIpcResultData IpcOutput(CDtStartupInformation i_startupInformation, bool i_licenseValided)
        {
            // Not under s_lockObject and without restart. The default result is returned both when
            // no proxy exists and when an exception occurs; unlike OpenEditor, no Failure is set
            // on either path.
            CDtIpcResultData oDtResultData = new CDtIpcResultData();

            // ログ(コード追跡)
            string logFunctionName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            try
            {
                // ログ(コード追跡)
                CDtDefines.Logger.LogFunctionStart(
                    logFunctionName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_startupInformation,
                    i_licenseValided);

                // Grants the same foreground permission as OpenEditor before the request, so the
                // editor may activate its window.
                NativeMethods.AllowSetForegroundWindow(-1);

                // エディタプロセスのIPC情報を取得する。
                var oDtEditorProcessRemotoObject = this.getEditorRemotoObject();
                if (oDtEditorProcessRemotoObject != null)
                {
                    // エディタプロセスに直接起動要求を送ります
                    oDtResultData =
                        oDtEditorProcessRemotoObject.IpcOutput(i_startupInformation, i_licenseValided);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // ログ(コード追跡)
                CDtDefines.Logger.LogFunctionEnd(logFunctionName, "Return = {0}", oDtResultData);
            }
            return oDtResultData;
        }

        /// <summary>
        /// エディタプロセスのIPCオブジェクトの死活確認後、非存在時エディタプロセスを標準起動して、IPCオブジェクト取得するメソッド
        /// プレビュー画像表示に必ず必要なエディタプロセス機能を呼び出すメソッドから参照する機能(プレビューウィンドウ作成時等)
        /// </summary>
        /// <returns>IPCインスタンス</returns>
        private IDtEditorRemotoObjectInterface getEditorRemotoObjectWithRestart()
        {
            // Restart without preview data: stored viewer handles are left as they are even if the
            // process is started again.
            return this.getEditorRemotoObjectWithRestart(null);
        }

        /// <summary>
        /// エディタプロセスのIPCオブジェクトの死活確認後、非存在時エディタプロセスを標準起動して、IPCオブジェクト取得するメソッド
        /// プレビュー画像表示に必ず必要なエディタプロセス機能を呼び出すメソッドから参照する機能(プレビューウィンドウ作成時等)
        /// </summary>
        /// <param name="io_previewData"></param>
        /// <returns>IPCインスタンス</returns>
        private IDtEditorRemotoObjectInterface getEditorRemotoObjectWithRestart(CDtEditorProcessData io_previewData)
        {
            try
            {
                // A null here covers a shutdown request, a failed ping, a process that is not
                // running and a failed connection, and all of these trigger the restart below.
                // After ShutdownEditorProcess, once the old process has exited, StartEditorProcess
                // runs initializeMember, which clears the shutdown flag.
                var editorRemoteObject = this.getEditorRemotoObject();

                //エディタプロセスが起動していない場合は再起動して確認する。
                if (editorRemoteObject == null)
                {
                    // 例)タスクトレイでプロセス終了後
                    this.StartEditorProcess(false);

                    // Preview画像表示確認用データがある場合、
                    // プレビューハンドルを初期化して、再作成させる。
                    if (io_previewData != null)
                    {
                        // The handles belong to the previous process, so they are zeroed. Callers
                        // in the creation path then request fresh viewers.
                        io_previewData.PageViewerWindowHandle = IntPtr.Zero;
                        io_previewData.ThumbnailViewerWindowHandle = IntPtr.Zero;
                    }

                    // Second lookup after the start attempt. It can still be null if the start
                    // failed, or if the process was running but unreachable, and callers treat
                    // null as no editor.
                    return this.getEditorRemotoObject();
                }
                else
                {
                    return editorRemoteObject;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return null;
            }
        }

        /// <summary>
        /// エディタプロセスのIPCオブジェクトを取得するメソッド
        /// </summary>
        /// <returns>IPCインスタンス</returns>
        [SecurityPermission(SecurityAction.Demand)]
        private IDtEditorRemotoObjectInterface getEditorRemotoObject()
        {
            // Core connection routine. It does not throw: any unexpected exception, including the
            // last RemotingException after the retries, is logged and null is returned.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // m_isShutdownCalled is volatile and checked before m_editorRemoteLock, so once
                // shutdown has been requested no thread waits for the lock or contacts the editor.
                if (this.m_isShutdownCalled)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "m_isShutdownCalled is True.");
                    return null;
                }

                // An instance-level lock separate from the static s_lockObject. Proxy creation is
                // serialized even for callers such as CancelPreview and IpcOutput that do not hold
                // the static lock.
                lock (this.m_editorRemoteLock)
                {
                    // インスタンスの取得済みなら、インスタンスを取得して返す。
                    if (this.m_editorRemotoObject != null)
                    {
                        try
                        {
                            // A cached proxy is reused only while PingEditorProcess returns true.
                            // A false ping or a RemotingException clears the cache and returns
                            // null without reconnecting in this call.
                            if (this.m_editorRemotoObject.PingEditorProcess())
                            {
                                return this.m_editorRemotoObject;
                            }
                            CDtDefines.Logger.LogError("EditorProcess is not running because ping result is false.");
                            this.m_editorRemotoObject = null;
                            return null;
                        }
                        catch (System.Runtime.Remoting.RemotingException)
                        {
                            CDtDefines.Logger.LogError("EditorProcess is not running because RemotingException.");

                            // インスタンスを再利用すると、
                            // サーバー側が終了してもインスタンスを再利用して起動するため、
                            // インスタンスは再取得すること。
                            this.m_editorRemotoObject = null;

                            return null;
                        }
                    }

                    // With no cached proxy, the process must be running before a connection is
                    // attempted; otherwise null is returned at once instead of going through the
                    // retries.
                    if (!CDtBrowserUtility.IsRunningEditorProcess())
                    {
                        CDtDefines.Logger.LogError("EditorProcess is not running because IsRunningEditorProcess is false.");
                        this.m_editorRemotoObject = null;
                        return null;
                    }

                    // Connection loop: Activator.GetObject builds a Remoting proxy for the URL
                    // made of IpcName and the object name without contacting the server, so the
                    // ping right after is what proves the editor is reachable.
                    int loopCount = 0;

                    //ここでIPCオブジェクトを取得する。
                    while (true)
                    {
                        try
                        {
                            //インスタンスの取得
                            this.m_editorRemotoObject = Activator.GetObject(
                                typeof(IDtEditorRemotoObjectInterface),
                                this.IpcName + "/CDtEditorRemoteObject")
                                as IDtEditorRemotoObjectInterface;

                            //接続先オブジェクトが取得できたことを確認するためにサーバ側メソッドを実行する
                            if (!this.m_editorRemotoObject.PingEditorProcess())
                            {
                                // A false ping throws an exception that is not a
                                // RemotingException, so it skips the retry and reaches the outer
                                // catch, which returns null. The proxy stays in
                                // m_editorRemotoObject and is pinged again on the next lookup.
                                throw new InvalidOperationException("EditorProcessMain is null.");
                            }

                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "EditorProcess is Remoting. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                            break;
                        }
                        catch (System.Runtime.Remoting.RemotingException)
                        {
                            // Retries with growing waits: after failure n the thread sleeps 200
                            // times n milliseconds. Failures 1 to 20 sleep 200, 400, up to 4000
                            // ms, 42000 ms (42 s) in total, and the 21st failure is rethrown to
                            // the outer catch.
                            loopCount = checked(loopCount + 1);

                            //20回試行してダメならそこで処理終了
                            if (loopCount > 20)
                            {
                                throw;
                            }

                            // 試行回数×200ms待機
                            System.Threading.Thread.Sleep(checked(200 * loopCount));
                        }
                    }

                    // IPCオブジェクトを返す。
                    return this.m_editorRemotoObject;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return null;
            }
            finally
            {
                // The end log shows the cached field, not the returned value, so the two can
                // differ when a lookup returns null while a proxy is still cached.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", this.m_editorRemotoObject);
            }
        }

        /// <summary>
        /// エディタプロセスデータを設定する。
        /// </summary>
        /// <param name="i_previewWindow">起動した窓をDocに通知するための窓判別情報</param>
        /// <param name="i_previewData">プレビューデータ</param>
        private void setEditorProcessData(DtPreviewWindow i_previewWindow, CDtEditorProcessData i_previewData)
        {
            // Stores or overwrites the entry for one window kind. None is ignored and never gets
            // an entry, which matches GetEditorProcessData returning null for None.
            try
            {
                if (i_previewWindow == DtPreviewWindow.None)
                {
                    return;
                }

                // The indexer adds a new key or replaces an existing one, so storing the same
                // window twice keeps only the latest data object.
                this.m_editorProcessDataList[i_previewWindow] = i_previewData;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        #endregion
    }
}
