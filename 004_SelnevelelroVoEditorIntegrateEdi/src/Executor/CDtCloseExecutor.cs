    /*
     * Runs the close sequence of an editor window and answers whether the window or session may
     * end. CanSessionEnding and windowCloseCanExecute gate closing, and windowCloseExecute and
     * WindowClose start it. WindowClosing then commits pending edits, asks about an import in
     * progress and unsaved changes, saves settings, notifies every editing mode and finalizes the
     * document. WindowClosed passes the document's DMS file data to the caller's callback. All of
     * these share the _isClosing flag and the view model's IsEnding flag, which are set at the
     * start of WindowClosing and reset only when the close is cancelled, so a second close request
     * while the first runs is refused or ignored.
     */
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Collections.Generic;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
    using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
    using Selnevel.elroVo.Library.UI;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
    using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

    namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
    {
        /// <summary>
        /// Holds the callbacks and view model an editor window needs while it closes. Its instance
        /// methods are meant to be wired to the window's close command and to its Closing and
        /// Closed handling.
        /// </summary>
        internal class CDtCloseExecutor
        {

            #region Fields
            /// <summary>
            /// Shared editor state: flags such as IsSilentLaunch, IsEnding and ReadOnly, the import
            /// processor, the mode manager and the document view model. Dispose sets it to null,
            /// and every method below except WindowClose reads it.
            /// </summary>
            private CDtCommonStatusViewModel m_commonStatusViewModel;                                   // 編集状態ViewModel
            /// <summary>
            /// Invoked once per non-silent close, after the unsaved-changes check has passed.
            /// </summary>
            private Action m_saveSettingFile;                                                           // 設定ファイル保存
            /// <summary>
            /// Releases the file lock. finalizeDocumentForWindowClosing calls it at the end of
            /// every non-abnormal close, and the T4 finalize executor calls it too.
            /// </summary>
            private EndFileLockControlCallback m_EndFileLockControlCallback;
            /// <summary>
            /// Returns true when the user chooses to abort the close, for example by cancelling a
            /// save prompt. WindowClosing then sets e.Cancel.
            /// </summary>
            private Func<bool> m_saveForClose;                                                          // 終了時保存            
            /// <summary>
            /// Called from WindowClosed with the DMS file data of the closed document, which may be
            /// null.
            /// </summary>
            private OnClosed m_closedCallback;                                                          // 終了後のコールバック
            /// <summary>
            /// Set by CanSessionEnding when it cancels an import to let the window close.
            /// WindowClosing then skips the import prompt and the save check. Only the constructor
            /// sets it back to false.
            /// </summary>
            private bool m_isCloseWithCancelImport = false;
            #endregion

            #region Constructor
            /// <summary>
            /// コンストラクタ
            /// </summary>
            private CDtCloseExecutor()
            {
                // Logs entry and exit only and leaves every field at its default, so an instance
                // made this way has no view model.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                try
                {
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            internal CDtCloseExecutor(CDtEditorParameter i_editorParameter, OnClosed closedCallback, Func<bool> SaveForClose, Action i_saveSettingFile, EndFileLockControlCallback endFileLockControlCallback)
            {
                // The view model is read from the parameter object right away, so
                // i_editorParameter must not be null. The callbacks are stored without null
                // checks, except closedCallback, which WindowClosed tests before calling.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_editorParameter, SaveForClose, i_saveSettingFile);
                try
                {
                    // Both flags start cleared so the first close request runs the full sequence.
                    _isClosing = false;
                    _abnormalCloseFlg = false;
                    m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;
                    m_closedCallback = closedCallback;
                    m_saveForClose = SaveForClose;
                    m_saveSettingFile = i_saveSettingFile;
                    m_EndFileLockControlCallback = endFileLockControlCallback;
                    m_isCloseWithCancelImport = false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion

            #region プロパティの作成
            /// <summary>
            /// When true, WindowClosing marks the editor as closing but skips edit commit, all
            /// prompts, saving, mode notification and document finalization, so the window closes
            /// without cleanup.
            /// </summary>
            public bool AbnormalCloseFlg
            {
                get => _abnormalCloseFlg;
                set => _abnormalCloseFlg = value;
            }
            bool _abnormalCloseFlg;
            /// <summary>
            /// クローズ中フラグ
            /// </summary>
            internal bool IsClosing
            {
                // Same flag that WindowClosing sets and clears. CanSessionEnding reads it through
                // this property.
                get => _isClosing;
                set
                {
                    _isClosing = value;
                }
            }
            /// <summary>
            /// クローズ中フラグ
            /// </summary>
            bool _isClosing;
            #endregion

            #region パブリックメソッド
            /// <summary>
            /// ウインドウを閉じる可能かどうかのチェック
            /// </summary>
            public bool CanSessionEnding(Window i_window)
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_window);
                // Despite its name, true here means closing is allowed and false means it is
                // refused. Every path returns this value.
                bool cancel = true;
                try
                {
                    //帳票用の場合は常に終了可能とする
                    if (m_commonStatusViewModel.IsSilentLaunch)
                    {
                        // A silent launch has no user to ask, so closing is always allowed, even
                        // while another close is running.
                        cancel = true;
                        return cancel;
                    }
                    // クローズ中は終了できない
                    if (IsClosing)
                    {
                        // A close already in progress blocks a second one. The warning below is
                        // then scheduled.
                        cancel = false;
                    }
                    else
                    {
                        // 現在のスレッドのメインウインドウの終了可否確認
                        IntPtr currentModalWindowHwnd = CDtCommonUIControlsUtility.GetTopModalWindowHandle(i_window);

                        // 渡されてきたウインドウが終了指示されている場合
                        if (new WindowInteropHelper(i_window).Handle != currentModalWindowHwnd)
                        {
                            // The window is not the topmost modal window, so a dialog owned by it
                            // is still open and closing is refused by default.
                            cancel = false;

                            // メインウインドウがクローズしようとしている
                            if (m_commonStatusViewModel.ImportProcessor.IsImporting && m_commonStatusViewModel.ImportProcessor.IsShowedDialog)
                            {
                                // Only when the topmost modal window is the import progress dialog
                                // may the close go ahead, and only if the import is cancelled.
                                if (new WindowInteropHelper(m_commonStatusViewModel.ImportProcessor.ImportingDialog).Handle.Equals(currentModalWindowHwnd))
                                {
                                    Mouse.OverrideCursor = Cursors.Wait;
                                    // The wait cursor covers the time CancelImport blocks, and is
                                    // cleared right after so later dialogs show the normal
                                    // pointer.
                                    bool isCancel = m_commonStatusViewModel.ImportProcessor.CancelImport();
                                    Mouse.OverrideCursor = null;


                                    if (isCancel)
                                    {
                                        // Importをキャンセルして終了フローへ
                                        m_isCloseWithCancelImport = true;
                                        // A successful cancel lets the close go ahead and tells
                                        // WindowClosing not to prompt or save again.
                                        cancel = true;
                                    }
                                }
                            }
                        }
                    }

                    // Any refusal, whether from closing in progress, an open dialog or a failed
                    // import cancel, ends in the same warning.
                    if (cancel == false)
                    {
                        // 一時フォルダ使用中は、終了できない
                        IntPtr owner = IntPtr.Zero;
                        // The warning is owned by the topmost modal window of the current thread's
                        // window, so it appears above any open dialog. Without that window the
                        // owner stays IntPtr.Zero.
                        var mainWindow = CDtUIUtility.GetCurrentThreadWindow();
                        if (mainWindow != null)
                        {
                            owner = CDtCommonUIControlsUtility.GetTopModalWindowHandle(mainWindow);
                        }
                        //out_dialog を開かずに画像もどきのEditorを何度も Open/Closeすると Windows内部の都合で、Windows/Explorerという Explorerプロセス内では無い、別のプロセスでアプリケーションクラッシュしました。
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            // BeginInvoke queues this on the dispatcher, so the method returns its
                            // answer before the message box is shown.
                            mainWindow.Activate();
                            CDtMessageBox.ShowMessageBox(owner, m_commonStatusViewModel.IsSilentLaunch, "MG_ITE_0124", CDtCommonDefines.EditorNameString, CDtMessageBox.FormatWarningCode("ITE", 7));
                        }));
                    }
                    return cancel;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", cancel);
                }
            }
            /// <summary>
            /// ウインドウを閉じる可能かどうかのチェック
            /// </summary>
            internal bool windowCloseCanExecute(object param)
            {
                // CanExecute for the close command: disabled while a close is in progress, enabled
                // otherwise.
                bool boolResult = true;
                if (_isClosing)
                {
                    boolResult = false;
                }
                return boolResult;
            }

            internal void WindowClose()
            {
                // Closes the current thread's window directly. With WPF, Close raises the window's
                // Closing event before the window goes away.
                Window ownerWin = CDtUIUtility.GetCurrentThreadWindow();
                ownerWin.Close();
            }

            /// <summary>
            /// ウインドウを閉じる
            /// </summary>
            internal void windowCloseExecute(object param)
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", param);
                try
                {
                    // The command parameter is expected to carry the element the trigger is
                    // attached to. That element may be the window itself or any control inside it.
                    CDtTriggerActionCommandArgs args = param as CDtTriggerActionCommandArgs;
                    Window targetWindow = args.AssociatedObject as Window;
                    if (targetWindow == null)
                    {
                        FrameworkElement element = args.AssociatedObject as FrameworkElement;
                        // For a control, the window is found by searching its ancestors. If none
                        // is found, nothing is closed.
                        targetWindow = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(element, typeof(Window)) as Window;
                    }

                    // 対象のウインドウを閉じる
                    if (targetWindow != null)
                    {
                        targetWindow.Close();
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            /// <summary>
            /// ウインドウクローズ中の処理
            /// </summary>
            internal void WindowClosing(System.ComponentModel.CancelEventArgs e)
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", e);
                try
                {
                    // The performance timer is started here and stopped in the finally block, so
                    // it is logged on every exit path, including cancellations.
                    CDtDefines.Logger.LogPerformanceStart("WindowClosing");
                    // クローズ中でない場合
                    if (!_isClosing)
                    {
                        // IsEnding and _isClosing are set before any prompt is shown. While a
                        // prompt is open, CanSessionEnding and windowCloseCanExecute therefore
                        // refuse a second close. If _isClosing was already set, the whole block is
                        // skipped and e.Cancel is left unchanged.
                        m_commonStatusViewModel.IsEnding = true;

                        // クローズ中にする
                        _isClosing = true;

                        // Each check below that fails sets e.Cancel and returns early. The finally
                        // block then clears both flags, so the user can try again.
                        if (!AbnormalCloseFlg)
                        {
                            // 開いているドキュメントがあれば編集中モードの編集を確定する
                            if (m_commonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                            {
                                // 編集中モードでの編集を確定する
                                if (!m_commonStatusViewModel.FixEditing())
                                {
                                    // Pending edits could not be committed, so the window stays
                                    // open with those edits intact.
                                    e.Cancel = true;
                                    return;
                                }
                            }

                            // 編集中モードで終了出来るかチェック
                            if (!m_commonStatusViewModel.ModeManager.CurrentEditingMode.CanClose())
                            {
                                // The active editing mode vetoed the close.
                                e.Cancel = true;
                                return;
                            }

                            // importキャンセル時は保存不要とする
                            bool isNoUpdate = false;

                            // 異常終了中か？
                            if (m_commonStatusViewModel.IsIrregularEnding || m_isCloseWithCancelImport)
                            {
                                // 異常終了中
                                isNoUpdate = true;
                            }

                            // With a silent launch there are no prompts and no save. The code goes
                            // straight to mode notification and finalization.
                            if (m_commonStatusViewModel.IsSilentLaunch == false)
                            {
                                // キャンセル済みの場合ここはチェックしない
                                if ((m_isCloseWithCancelImport == false) && (m_commonStatusViewModel.ImportProcessor.IsImporting))
                                {
                                    // キャンセルされても編集画面を終了する
                                    DtMessageResult result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0024", m_commonStatusViewModel.DocumentViewModel.DocumentName);
                                    // Only Yes cancels the import and continues without saving.
                                    // Any other answer keeps the window open.
                                    if (result == DtMessageResult.Yes)
                                    {
                                        Mouse.OverrideCursor = Cursors.Wait;
                                        m_commonStatusViewModel.ImportProcessor.CancelImport();
                                        Mouse.OverrideCursor = null;
                                        // After a cancelled import the save check is skipped, just
                                        // as it is for an irregular ending.
                                        isNoUpdate = true;
                                    }
                                    else
                                    {
                                        e.Cancel = true;
                                        return;
                                    }
                                }

                                CDtDefines.Logger.LogPerformanceStart("Check FileSave");
                                // 保存チェック
                                if ((_isClosing) && (!isNoUpdate))
                                {

                                    //警告プロパティ退避
                                    var curcur = Mouse.OverrideCursor;
                                    // The override cursor is cleared so the save prompt shows the
                                    // normal pointer. It is restored afterwards whatever the
                                    // answer.
                                    Mouse.OverrideCursor = null;

                                    // 保存して終了する
                                    bool isCancelClose = m_saveForClose.Invoke();
                                    //警告プロパティ復帰プロパティ
                                    Mouse.OverrideCursor = curcur;
                                    // The save callback reports that the user wants to stay in the
                                    // editor, so nothing after this point runs.
                                    if (isCancelClose)
                                    {
                                        //保存しない以外を選択した場合、プロパティ設定
                                        e.Cancel = true;
                                        return;
                                    }

                                }
                                CDtDefines.Logger.LogPerformanceEnd("Check FileSave");

                                // The settings are saved only after every cancellation point has
                                // passed, so a cancelled close never writes them.
                                CDtDefines.Logger.LogPerformanceStart("Save SettingFile");
                                // 設定を保存する
                                m_saveSettingFile();
                                CDtDefines.Logger.LogPerformanceEnd("Save SettingFile");
                            }

                            // Every editing mode is told the close is final, not only the current
                            // one. ToList takes a copy of the mode list before this loop runs.
                            m_commonStatusViewModel.ModeManager.EditModeList.ToList().ForEach((CDtEditingMode eachEditMode) =>
                            {
                                CDtDefines.Logger.LogPerformanceStart("CloseFinished {0}", eachEditMode.EditModeKey);
                                eachEditMode.CloseFinished();
                                CDtDefines.Logger.LogPerformanceEnd("CloseFinished {0}", eachEditMode.EditModeKey);
                            });

                            //共通化されていないのでIF化までの間前提が違う場合除外
                            if (m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.T4FileProcessor == null)
                            {
                                // クローズ確認画面が一瞬隠れるのを防止
                                CDtUIUtility.GetCurrentThreadWindow().Visibility = Visibility.Hidden;
                            }

                            // This step runs last, after every chance to cancel has passed,
                            // because it closes the document and releases DMS resources and the
                            // file lock.
                            finalizeDocumentForWindowClosing();

                        }
                    }
                }
                finally
                {
                    // クローズ終了の判定
                    if (e.Cancel)
                    {
                        // Clearing both flags re-enables the close command and CanSessionEnding
                        // for the next attempt.
                        _isClosing = false;

                        m_commonStatusViewModel.IsEnding = false;

                        // If the window was left hidden, it is made visible again through a queued
                        // dispatcher call rather than right away.
                        if (CDtUIUtility.GetCurrentThreadWindow().Visibility == Visibility.Hidden)
                        {

                            //out_dialog を開かずに画像もどきのEditorを何度も Open/Closeすると Windows内部の都合で、Windows/Explorerという Explorerプロセス内では無い、別のプロセスでアプリケーションクラッシュしました。
                            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                            {
                                CDtUIUtility.GetCurrentThreadWindow().Visibility = Visibility.Visible;
                            }));
                        }
                    }
                    else
                    {
                        // Only a completed, non-silent close is logged as a user command.
                        if (m_commonStatusViewModel.IsSilentLaunch == false)
                        {
                            CDtDefines.Logger.LogCommand(typeof(CDtCloseExecutor).Name + "." + CIwLogger.GetMethodName("WindowClosing"));
                        }
                    }
                    CDtDefines.Logger.LogPerformanceEnd("WindowClosing");
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            private void finalizeDocumentForWindowClosing()
            {
                CDtDefines.Logger.LogPerformanceStart("DocumentViewModel Close");
                // The document view model is closed before the DMS data is finalized. The data is
                // still read from the view model after this call.
                m_commonStatusViewModel.DocumentViewModel.Close();
                CDtDefines.Logger.LogPerformanceEnd("DocumentViewModel Close");
                // When OuterOutputIconProcessing is set, library or T4 finalization is skipped and
                // only the file lock is released.
                if (!m_commonStatusViewModel.OuterOutputIconProcessing)
                {
                    CDtDMSFileFinalizeExecutor.Finalize(m_commonStatusViewModel.DocumentViewModel.DMSAccessData, m_commonStatusViewModel.DocumentViewModel.GetReadOnlyDMSFileData(), m_EndFileLockControlCallback);
                }
                // Runs whether or not DMS finalization ran. On the T4 path the executor has
                // already called it once.
                m_EndFileLockControlCallback();
            }

            /// <summary>
            /// ウインドウクローズ完了後の処理
            /// </summary>
            internal void WindowClosed(EventArgs e)
            {
                try
                {
                    CDtDefines.Logger.LogPerformanceStart("WindowClosed");

                    // Without a callback there is nothing to report. IsEnding is still cleared in
                    // the finally block.
                    if (m_closedCallback != null)
                    {
                        CDtDMSFileData dmsFileData = m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData;
                        // Example: a document opened read-only because another user holds it takes
                        // its data from GetReadOnlyDMSFileData instead of DMSAccessData, which may
                        // be null in that case.
                        if (m_commonStatusViewModel.ReadOnly)
                        {
                            // 別ユーザが使用中で、ReadOnlyモードとの場合、CDtDMSFileDataの取得方法はOVPと同様である
                            dmsFileData = m_commonStatusViewModel.DocumentViewModel.GetReadOnlyDMSFileData();
                        }
                        // The data passed here may be null when the document had no DMS access
                        // data.
                        m_closedCallback(dmsFileData);
                    }
                }
                finally
                {
                    // IsEnding is cleared even if the callback throws, so the view model never
                    // stays marked as ending.
                    m_commonStatusViewModel.IsEnding = false;
                    CDtDefines.Logger.LogPerformanceEnd("WindowClosed");
                }
            }
            #endregion

            #region Dispose
            /// <summary>
            /// オブジェクト破棄
            /// </summary>
            public void Dispose()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    // The logging wraps the work in Dispose(true).
                    this.Dispose(true);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                // Only the view model and the settings-save callback are released. After this, any
                // method that reads the view model dereferences null.
                if (disposing)
                {
                    // 駆動元離し
                    m_commonStatusViewModel = null;

                    // コールバック破棄
                    m_saveSettingFile = null;

                }
            }
            #endregion

            #region 文字列化
            /// <summary>
            /// 文字列化
            /// </summary>
            public override string ToString()
            {
                // These field names are passed to CDtUtility.MakeToString, which builds the text
                // from this instance.
                List<string> FilterList = new List<string>()
                {
                    "_isClosed",
                    "_isClosing"
                };
                return CDtUtility.MakeToString(this, FilterList);
            }
            #endregion

            #region Closing

            /// <summary>
            /// A factory and base for the DMS finalization step. Each subclass releases one kind of
            /// document store in Execute.
            /// </summary>
            private abstract class CDtDMSFileFinalizeExecutor
            {
                internal abstract void Execute();

                internal static void Finalize(CDtDMSAccessData dmsAccessData, CDtDMSFileData readOnlyDMSFileData, EndFileLockControlCallback endFileLockControlCallback)
                {
                    // When the document matches no store, no executor is made and finalization
                    // does nothing.
                    var executor = createDMSFileFinalizeExecutor(dmsAccessData, readOnlyDMSFileData, endFileLockControlCallback);
                    if (executor != null)
                    {
                        executor.Execute();
                    }
                }

                private static CDtDMSFileFinalizeExecutor createDMSFileFinalizeExecutor(CDtDMSAccessData dmsAccessData, CDtDMSFileData readOnlyDMSFileData, EndFileLockControlCallback endFileLockControlCallback)
                {
                    CDtDMSFileFinalizeExecutor result = null;
                    // Library data takes priority. A document that has both library data and T4
                    // data is finalized as a library document only.
                    if (dmsAccessData?.DMSFileData?.LibraryFileData != null)
                    {
                        result = new CDtLibraryFileFinalizeExecutor(dmsAccessData?.DMSFileData?.LibraryFileData, dmsAccessData.NeedToUpload);
                    }
                    else if ((dmsAccessData?.T4FileProcessor) != null || (readOnlyDMSFileData?.T4FileData != null))
                    {
                        // Chosen when there is a T4 processor or read-only T4 data. Example: a
                        // read-only T4 document with null DMS access data gets a null processor,
                        // so Execute releases only the read-only T4 info.
                        result = new CDtT4FileFinalizeExecutor(dmsAccessData?.T4FileProcessor, readOnlyDMSFileData?.T4FileData, endFileLockControlCallback);
                    }
                    // Null when the access data has neither library file data nor a T4 processor,
                    // and the read-only data has no T4 data.
                    return result;
                }

                protected CDtDMSFileFinalizeExecutor()
                {

                }
            }

            // ライブラリ文書のFinalize処理
            private class CDtLibraryFileFinalizeExecutor : CDtDMSFileFinalizeExecutor
            {

                /// <summary>
                /// The library document to finalize and the flag that tells the accessor whether to
                /// upload it, both taken from the DMS access data when this executor was created.
                /// </summary>
                private CDtLibraryFileData m_LibraryFileData;
                private bool m_NeedToUpload;
                internal CDtLibraryFileFinalizeExecutor(CDtLibraryFileData libraryFileData, bool needToUpload)
                {
                    m_LibraryFileData = libraryFileData;
                    m_NeedToUpload = needToUpload;
                }

                internal override void Execute()
                {
                    CDtDefines.Logger.LogPerformanceStart("Library Finalize");
                    // A transparent temporary window owned by the current window serves as the
                    // owner for the accessor and any error box. It is disposed when the block
                    // ends.
                    using (var tw = new CDtTransparencyTempWindow(CDtUIUtility.GetCurrentThreadWindow()))
                    {
                        if (m_LibraryFileData != null)
                        {
                            // Library文書の場合
                            var result = CDtLibraryAccessor.Finalize(tw.Window, m_LibraryFileData, m_NeedToUpload);
                            // A null result, or any result other than Error, is treated as success
                            // and shows nothing.
                            if (result != null)
                            {
                                // On failure the error is logged and the result is shown to the
                                // user. Closing still goes on.
                                if (result.Result == DtResultType.Error)
                                {
                                    CDtDefines.Logger.LogError("Failed cabinetManager.Finalize");
                                    CDtMessageBox.ShowMessageBox(tw.Window, result);
                                }
                            }
                        }
                    }
                    CDtDefines.Logger.LogPerformanceEnd("Library Finalize");
                }
            }

            // T4文書のFinalize処理
            private class CDtT4FileFinalizeExecutor : CDtDMSFileFinalizeExecutor
            {

                /// <summary>
                /// At most one of the processor and the read-only T4 data is used. The processor is
                /// used whenever it is present.
                /// </summary>
                private CDtT4FileProcessor m_T4FileProcessor;

                private CDtT4FileData m_ReadOnlyT4FileData;
                private EndFileLockControlCallback m_EndFileLockControlCallback;
                internal CDtT4FileFinalizeExecutor(CDtT4FileProcessor t4FileProcessor, CDtT4FileData readonlyT4FileData, EndFileLockControlCallback endFileLockControlCallback)
                {
                    m_T4FileProcessor = t4FileProcessor;
                    m_ReadOnlyT4FileData = readonlyT4FileData;
                    m_EndFileLockControlCallback = endFileLockControlCallback;
                }

                internal override void Execute()
                {
                    // The file lock is released before the checkout is undone.
                    CDtDefines.Logger.LogPerformanceStart("T4Document Finalize");

                    // 排他解除
                    m_EndFileLockControlCallback();
                    // チェックアウト破棄
                    if (m_T4FileProcessor != null)
                    {
                        // The checkout is undone before the processor is disposed, because the
                        // processor performs the undo.
                        m_T4FileProcessor.UndoCheckOut();
                        m_T4FileProcessor.Dispose();
                    }
                    else if (m_ReadOnlyT4FileData != null)
                    {
                        // Used for a read-only T4 document that has no processor, so there is no
                        // checkout to undo.
                        CDtT4Utility.DisposeT4Info(m_ReadOnlyT4FileData, false);         // T4情報の解放
                    }

                    CDtDefines.Logger.LogPerformanceEnd("T4Document Finalize");
                }
            }

            #endregion
        }

        #region CDtOpenArgsクラス
        /// <summary>
        /// Openning状態のクラス
        /// </summary>
        internal class CDtOpenArgs
        {
            /// <summary>
            ///  背面処理の結果
            /// </summary>
            public DtBackgroundWorkerResult Result { get; set; }

            /// <summary>
            /// Openning状態のDialog
            /// </summary>
            public CDtOpenningDialog OpeningDialog { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtOpenArgs(CDtOpenningDialog openingDialog)
            {
                // Only the dialog is set here. Result keeps its default value until the background
                // work assigns it.
                this.OpeningDialog = openingDialog;
            }

        }
        #endregion
    }
