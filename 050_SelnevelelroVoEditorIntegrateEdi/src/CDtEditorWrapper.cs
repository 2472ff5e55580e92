/*
 * Runs a CDtEditor on its own background STA thread with its own WPF Dispatcher, and passes calls
 * from other threads on to it. Initialize must come first: it stores the document model wrapper,
 * startup information and plugin loader, starts the thread, and spins until that thread publishes
 * its Dispatcher or records an exception. It then builds the editor synchronously on that
 * Dispatcher. Open wires the callbacks and starts the editor asynchronously. The other operations
 * go through the Dispatcher either with Invoke, which blocks, or with BeginInvoke, which only
 * queues. Finish removes the handlers that Open recorded and deletes the temporary files named in
 * the startup information.
 */
namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Configuration;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.DocumentModel;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
    using Selnevel.elroVo.Editor.Integrate.Editor.View;

    /// <summary>
    /// M:Selnevel.elroVo.Editor.Library.EditorProcess.CDtEditorWrapperのラップクラス
    /// </summary>
    public class CDtEditorWrapper
    {
        #region 定数

        /// <summary>
        /// Used only by BeginInvokeDeviceCapabilitiesChange to build its log name; the other
        /// methods build theirs from reflection.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditorWrapper";
        #endregion

        #region メンバ変数

        /// <summary>
        /// Editor本体
        /// NOTE:Editorプロセス側のスレッドで初期化されるため、非同期で初期化、Dispatcher.Invoke()によるアクセスが必要
        /// </summary>
        private CDtEditor m_editor;
        #endregion

        #region プロパティ

        /// <summary>
        /// 起動完了コールバック
        /// </summary>
        private EventHandler m_Launched;
        #region close callback

        /// <summary>
        /// クローズ完了コールバック
        /// </summary>
        private ClosedCallback m_Closed;
        #endregion
        #region マルチスレッド対応

        /// <summary>
        /// Wrapper側から持つ
        /// ドキュメントモデルの処理を同期するためのラッパクラス
        ///
        /// 使われる箇所
        /// ビュー回転で保持
        /// ファイルダウンロードコールバックで使用
        /// ビュー回転は立上げ時に必須、ファイルダウンロードは必要に応じてなのでインスタンスがない場合もある、
        /// </summary>
        public CDtDesktopDocumentModelWrapper DocumentModelWrapper
        {
            // Set by Initialize; Open reads SourceInstance and SaveFilePath from it, so it must be
            // non-null before Open's queued action runs.
            get;
            private set;
        }

        /// <summary>
        /// Editor本体のDispatcher(読み取り専用)
        /// </summary>
        public Dispatcher EditorDispatcher
        {
            // Null until the editor thread has started and assigned its own Dispatcher; Initialize
            // polls this value. Every forwarding method dereferences it, and only Finish checks it
            // for null first.
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// 編集状態であるか
        /// </summary>
        /// <returns>編集状態であればtrue</returns>
        public bool IsNeedingSave
        {
            get
            {
                // Before Initialize has created the editor this reports false; otherwise the
                // editor's flag is read directly on the calling thread, without going through
                // EditorDispatcher.
                if (this.m_editor == null)
                {
                    return false;
                }
                return this.m_editor.IsNeedingSave;
            }
        }

        /// <summary>
        /// データモデル
        /// (Editor.CDtEditor)
        /// </summary>
        [CLSCompliant(false)]
        public CDtEditor Source
        {
            get
            {
                // Returns the editor itself, which is null until Initialize has created it on the
                // editor thread.
                return this.m_editor;
            }
        }

        /// <summary>
        /// 終了中か
        /// </summary>
        /// <returns>終了中であればtrue</returns>
        public bool IsClosing
        {
            get
            {
                // As with IsNeedingSave, this is false while no editor exists, and the editor's
                // flag is read on the calling thread.
                if (this.m_editor == null)
                {
                    return false;
                }
                return this.m_editor.IsClosing;
            }
        }

        /// <summary>
        /// Editorの起動情報
        /// </summary>
        public CDtStartupInformation StartupInfomation
        {
            // Passed to the editor by Open; deleteTemporaryFiles later reads the devmode and fax
            // address file paths from it.
            get;
            private set;
        }

        /// <summary>
        /// プラグインローダー
        /// </summary>
        [CLSCompliant(false)]
        public CDtEditorPluginLoader EditorPluginLoader
        {
            // Stored by Initialize and handed unchanged to the editor's Open call.
            get;
            private set;
        }

        /// <summary>
        /// Editor.CDtEditorのチェックアウトウィンドウ生成のコールバック
        /// また、プレビュー用ファイルダウンロードのタイミングで設定
        /// </summary>
        [CLSCompliant(false)]
        public RequestCreateWindowCallback RequestCreateWindow
        {
            // Copied into the editor only when Open's queued action runs, so a value assigned
            // after that point does not reach the editor.
            get;
            set;
        }

        /// <summary>
        /// エディター間通信を行うためのコールバック
        /// </summary>
        [CLSCompliant(false)]
        public RequestCommunicationEditor RequestCommunicationEditor
        {
            // Like RequestCreateWindow, this is copied into the editor when Open's queued action
            // runs.
            get;
            set;
        }

        /// <summary>
        /// プリンタ情報の更新を行うためのコールバック
        /// </summary>
        [CLSCompliant(false)]
        public RequestUpdatePrintersCallback RequestUpdatePrintersCallback
        {
            // Copied into the editor's RequestUpdatePrinters when Open's queued action runs.
            get;
            set;
        }
        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// CDtEditorWrapperクラスの新しいインスタンスを初期化する
        /// </summary>
        public CDtEditorWrapper()
        {
            // Leaves every member empty; nothing that uses the Dispatcher or the editor works
            // until Initialize has run.
            this.DocumentModelWrapper = null;
            this.StartupInfomation = null;
            this.m_editor = null;
            this.EditorDispatcher = null;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="io_modelWrapper"></param>
        /// <param name="i_startupInformation"></param>
        /// <param name="io_loader"></param>
        [CLSCompliant(false)]
        [SecurityCritical]
        public void Initialize(CDtDesktopDocumentModelWrapper io_modelWrapper, CDtStartupInformation i_startupInformation, CDtEditorPluginLoader io_loader)
        {
            // Captured by both delegates below, so a failure on the editor thread becomes visible
            // to this thread, both to the wait loop and to the rethrow after editor creation.
            Exception ex = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // プロパティへ代入
                this.DocumentModelWrapper = io_modelWrapper;
                this.StartupInfomation = i_startupInformation;
                this.EditorPluginLoader = io_loader;

                // 初期化
                this.EditorDispatcher = null;

                // Body of the editor thread. Localized data is set up before the Dispatcher is
                // published, and Dispatcher.Run then pumps messages on this thread until its
                // Dispatcher is shut down, keeping the thread alive for every later Invoke and
                // BeginInvoke.
                Action threadRun = new Action(delegate()
                {
                    try
                    {
                        // Reading Dispatcher.CurrentDispatcher after this call creates the
                        // Dispatcher bound to this new thread, which is the one all editor work is
                        // marshalled to.
                        CDtEditorProcessMain.SetLocalizeData();

                        // 初期化時に取得したDispatcherをプロパティに代入
                        this.EditorDispatcher = Dispatcher.CurrentDispatcher;

                        // Dispatcherを回す
                        Dispatcher.Run();
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        // Recording the exception ends the wait loop below early; an exception
                        // thrown by Run after startup is also stored here and logged.
                        ex = e;
                    }
                });

                // The process id and managed thread id make the name unique; for example, process
                // 1234 and thread id 7 give "Editor_1234_7".
                string strProcessId = System.Diagnostics.Process.GetCurrentProcess().Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Thread thread = new Thread(threadRun.Invoke);
                thread.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Editor_{0}_{1}", strProcessId, thread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // WPF objects that the editor creates on this thread need a single-threaded
                // apartment, and the apartment must be set before Start.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true; // アプリケーションが終了したら、バックグラウンドスレッドは終了される
                // The thread is started only after it is named and configured, since those
                // settings belong before it runs.
                thread.Start();

                // スレッド生成を待つ
                while (thread.IsAlive)
                {
                    // A busy wait with no sleep. It ends when the Dispatcher appears, when the
                    // thread records an exception, or when the thread stops running.
                    if (this.EditorDispatcher != null)
                    {
                        break;
                    }
                    // 例外が発生
                    if (ex != null)
                    {
                        break;
                    }
                }

                // Editorの生成

                // 初期化
                this.m_editor = null;

                // The editor is constructed on the editor thread so that whatever it creates
                // belongs to that Dispatcher. Invoke blocks until the constructor returns or
                // fails.
                Action editorInvokered = new Action(delegate()
                {
                    try
                    {
                        this.m_editor = new CDtEditor();
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        ex = e;
                    }
                });

                this.EditorDispatcher.Invoke(editorInvokered);
                // A constructor failure caught on the editor thread is rethrown here, so the
                // caller of Initialize sees it after it has been logged.
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (Exception t)
            {
                CDtDefines.Logger.LogErrorException(t);
                // Rethrows with the original stack after logging, so Initialize never returns
                // normally after a failure.
                throw;
            }
            finally
            {
                // The end of the method is logged whether Initialize succeeds or throws.
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 打開
        /// </summary>
        /// <param name="launchedCallback">起動完了コールバック</param>
        /// <param name="closedCallback">終了コールバック</param>
        /// <param name="savedCallback">保存コールバック</param>
        /// <param name="downloadedCallback">ファイルダウンロードコールバック</param>
        [CLSCompliant(false)]
        public void Open(EventHandler launchedCallback, ClosedCallback closedCallback, FileSavedCallback savedCallback, FileDownloadedCallback downloadedCallback)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // エディタに対して、立上げ通知
                Action launchInvokered = delegate()
                {
                    // The exact delegates are kept so that Finish can later remove these same
                    // handlers from the editor's events.
                    this.m_Launched = launchedCallback;
                    this.m_Closed = closedCallback;

                    // 起動時のコールバック
                    this.m_editor.Launched += launchedCallback;

                    // 終了時のコールバック
                    this.m_editor.Closed += closedCallback;

                    // 保存時のコールバックの登録
                    this.m_editor.FileSaved = savedCallback;

                    // ファイルダウンロード時のコールバックの登録
                    this.m_editor.FileDownloaded = downloadedCallback;

                    // 子ウィンドウの生成コールバック指定
                    this.m_editor.RequestCreateWindow = this.RequestCreateWindow;

                    // Like RequestCreateWindow above, this takes the wrapper's property value at
                    // the moment the queued action runs.
                    this.m_editor.RequestCommunicationEditor = this.RequestCommunicationEditor;

                    this.m_editor.RequestUpdatePrinters = this.RequestUpdatePrintersCallback;

                    // The editor receives the source document model, startup information, save
                    // path and plugin loader together; launchedCallback reports when it has
                    // started.
                    this.m_editor.Open(this.DocumentModelWrapper.SourceInstance, this.StartupInfomation, this.DocumentModelWrapper.SaveFilePath, this.EditorPluginLoader);
                };

                // BeginInvoke only queues the work, so Open returns before the editor has opened.
                // An exception inside the action surfaces on the editor thread's Dispatcher, not
                // to the caller of Open.
                this.EditorDispatcher.BeginInvoke(launchInvokered);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Editor（アプリケーション）を アクティブ化する
        /// </summary>
        public bool Activate()
        {
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // CanActivate is asked on the calling thread; only the Activate call itself is
                // queued to the editor thread.
                if (this.m_editor.CanActivate())
                {
                    Action invokeActivate = delegate()
                    {
                        this.m_editor.Activate();
                    };
                    this.EditorDispatcher.BeginInvoke(invokeActivate);

                    // True means only that activation was queued, because BeginInvoke returns
                    // before the editor's Activate runs.
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Editorを閉じる
        /// </summary>
        /// <returns>Editorを閉じた結果</returns>
        internal CDtEditorWrapperCloseResult Close()
        {
            CDtEditorWrapperCloseResult returnValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // success changes to false only if a Closing handler has set Cancel. dmsFileData
                // stays null unless the editor raises Closed during this Close call.
                bool success = true;
                CDtDMSFileData dmsFileData = null;

                Action invokeClose = delegate()
                {
                    // Multicast handlers run in the order they were subscribed, so this handler,
                    // added just before closing, sees Cancel as set by the handlers registered
                    // earlier.
                    CancelEventHandler cancel = delegate(object sender, CancelEventArgs e)
                    {
                        if (e.Cancel)
                        {
                            success = false;
                        }
                    };
                    // Captures the DMS file data that the editor passes to its Closed event for
                    // this particular close.
                    ClosedCallback closeCallback = delegate(object sender, CDtDMSFileData fsData)
                    {
                        dmsFileData = fsData;
                    };

                    // Both handlers are attached only for the length of this Close, so they write
                    // into this call's locals. The finally block removes them even if Close
                    // throws, so a later close is not reported here.
                    try
                    {
                        // IDispatchでイベントに登録したメソッドに対して、引数を渡すことが出来ないので、登録して、終了して、登録を解除する
                        this.m_editor.MainWindow.Closing += cancel;
                        // クローズ時のコールバックの登録
                        this.m_editor.Closed += closeCallback;

                        this.m_editor.Close();
                    }
                    finally
                    {
                        this.m_editor.MainWindow.Closing -= cancel;
                        this.m_editor.Closed -= closeCallback;
                    }
                };
                // Invoke blocks until the editor's Close returns, so success and dmsFileData hold
                // whatever the handlers set during that call.
                this.EditorDispatcher.Invoke(invokeClose);

                // Closed is false when a Closing handler cancelled the close; DMSFileData is null
                // if Closed was not raised.
                returnValue = new CDtEditorWrapperCloseResult(success, dmsFileData);

                return returnValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Result1 = {0}", returnValue);
            }
        }

        /// <summary>
        /// Import を行う
        /// </summary>
        /// <param name="i_filePath">ファイルの格納場所</param>
        /// <param name="i_name">ファイルの名前</param>
        /// <returns>インポートが成功したかどうか</returns>
        public bool Import(string i_filePath, string i_name)
        {
            // The result stays true and is returned before the queued import has run, so it does
            // not reflect the outcome of the import.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                Action invokeWriterImport = delegate()
                {
                    // The path and name are captured and passed to WriterImport on the editor
                    // thread.
                    this.m_editor.WriterImport(i_filePath, i_name);
                };
                this.EditorDispatcher.BeginInvoke(invokeWriterImport);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Editorのドキュメント名とEditorIDを取得する
        /// </summary>
        /// <returns>取得したインポートデータ</returns>
        public CDtImportData GetImportData()
        {
            CDtImportData importData = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Created on the calling thread and filled on the editor thread; Invoke blocks, so
                // it is complete when returned.
                importData = new CDtImportData();

                Action invokeGetBazData = delegate()
                {
                    // DocumentName is filled only when the editor can import; EditorID is filled
                    // in every case.
                    if (this.m_editor.CanImport())
                    {
                        importData.DocumentName = this.m_editor.GetDocumentName();
                    }

                    importData.EditorID = this.m_editor.GetEditorID();
                };

                this.EditorDispatcher.Invoke(invokeGetBazData);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return importData;
        }

        /// <summary>
        /// 用DeviceからPCへの設定の通知を行う
        /// </summary>
        public void BeginInvokeDeviceSettingChange()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Queued only: the method returns before DeviceSettingChange runs.
                // InvokeDeviceSettingChange does the same work but waits for it.
                Action actDeviceSettingChange = delegate()
                {
                    this.m_editor.DeviceSettingChange();
                };
                this.EditorDispatcher.BeginInvoke(actDeviceSettingChange);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deviceのケーパビリティの情報の変化を通知する
        /// </summary>
        /// <param name="i_args">DeviceCapabilitiesの変更情報イベントクラスのinstance</param>
        [CLSCompliant(false)]
        public void BeginInvokeDeviceCapabilitiesChange(CDtDeviceCapabilitiesChangedEventArgs i_args)
        {
            // Built once and used for both the start and end log entries, with the class name
            // taken from LOG_CLASS_NAME.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("BeginInvokeDeviceCapabilitiesChange");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_args);

                Action beginInvokeDeviceCapabilitiesChange = delegate()
                {
                    // i_args is captured and given to the editor when the queued action runs on
                    // the editor thread.
                    this.m_editor.DeviceCapabilitiesChange(i_args);
                };
                this.EditorDispatcher.BeginInvoke(beginInvokeDeviceCapabilitiesChange);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 用DeviceからPCへの設定の通知を行う(同期)
        /// </summary>
        public void InvokeDeviceSettingChange()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Same call as BeginInvokeDeviceSettingChange, but Invoke blocks until
                // DeviceSettingChange has finished on the editor thread.
                Action act = delegate()
                {
                    this.m_editor.DeviceSettingChange();
                };
                this.EditorDispatcher.Invoke(act);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// セッションスイッチを行う
        /// </summary>
        public void SessionSwitch()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Queued with BeginInvoke, so the session switch runs later on the editor thread.
                Action executeSessionSwitch = delegate()
                {
                    this.m_editor.SessionSwitch();
                };
                this.EditorDispatcher.BeginInvoke(executeSessionSwitch);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Editorをすべて閉じた
        /// </summary>
        internal void Finish()
        {
            // The null check lets Finish run even when Initialize never produced a Dispatcher; the
            // temporary files are deleted in either case.
            if (this.EditorDispatcher != null)
            {
                Action act = delegate()
                {
                    if (this.m_editor != null)
                    {
                        // Removes only the handler that Open recorded, and clears the reference so
                        // a second Finish does not remove it again.
                        if (this.m_editor.Launched != null)
                        {
                            this.m_editor.Launched -= this.m_Launched;
                            this.m_Launched = null;
                        }

                        // Same rule for the Closed handler recorded by Open.
                        if (this.m_editor.Closed != null)
                        {
                            this.m_editor.Closed -= this.m_Closed;
                            this.m_Closed = null;
                        }
                    }
                };
                // Invoke blocks, so the handlers are removed before the temporary files are
                // deleted.
                this.EditorDispatcher.Invoke(act);
            }

            // テンポラリフォルダを消す
            this.deleteTemporaryFiles();
        }

        /// <summary>
        /// テンポラリフォルダを削除する
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "フォルダ削除は別スレッドでやるのでアプリを落とさないため")]
        private void deleteTemporaryFiles()
        {
            try
            {
                // Without startup information there is nothing to delete.
                if (this.StartupInfomation != null)
                {
                    string[] deleteFiles = new string[]
                        {
                            this.StartupInfomation.DevmodeFilePath,
                            this.StartupInfomation.DefaultFaxAddressFilePath,
                            this.StartupInfomation.FaxAddressFilePath,
                        };

                    // Entries that are null or empty are skipped. Because the try block surrounds
                    // the whole loop, a failed deletion stops the deletions that follow it.
                    foreach (string deleteFile in deleteFiles)
                    {
                        if (!string.IsNullOrEmpty(deleteFile))
                        {
                            CDtTemporaryFolderCreater.DeleteFile(deleteFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception except OutOfMemoryException is swallowed, so Finish completes
                // even when a deletion fails.
                if (ex.GetType() == typeof(OutOfMemoryException))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Editor間通信から受信したデータをEditorに通知する
        /// </summary>
        /// <param name="i_editorComunicationData">Editor間通信データ</param>
        public void ReceiveCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
        {
            // Calls the editor directly on the calling thread, not through EditorDispatcher; data
            // that arrives before the editor exists is dropped.
            if (this.m_editor != null)
            {
                this.m_editor.ReceiveCommunicationEditor(i_editorComunicationData);
            }
        }

        #endregion

        #region inner class

        /// <summary>
        /// Editorを閉じた結果
        /// </summary>
        internal class CDtEditorWrapperCloseResult
        {
            /// <summary>
            /// Editorが閉じたか
            /// </summary>
            internal bool Closed { get; private set; }

            /// <summary>
            /// DMSデータ
            /// </summary>
            internal CDtDMSFileData DMSFileData { get; private set; }

            /// <summary>
            /// CDtEditorWrapperCloseResultクラスの新しいインスタンスを初期化する
            /// </summary>
            /// <param name="closed">{@link Closed}</param>
            /// <param name="dmsFileData">{@link DMSFileData}</param>
            internal CDtEditorWrapperCloseResult(bool closed, CDtDMSFileData dmsFileData)
            {
                // Both values are set only here and cannot change afterwards.
                this.Closed = closed;
                this.DMSFileData = dmsFileData;
            }
        }
        #endregion

        #region デバッグ用

        /// <inheritdoc/>
        public override string ToString()
        {
            // Goes through IsClosing and IsNeedingSave, so it reports false for both before the
            // editor has been created.
            return string.Format(CultureInfo.CurrentCulture, "IsClosing:{0}, IsNeedingSave{1}, StartupInfomation:{2}", this.IsClosing, this.IsNeedingSave, this.StartupInfomation);
        }
        #endregion
    }
}
