/*
 * Manages the editor's two preview windows, a page viewer and a thumbnail viewer. Each is created
 * lazily on a preview dispatcher thread, rebuilt when the screen metrics recorded at its creation
 * no longer match, and embedded as a child of a host window handle. ShowPreview checks the
 * request, claims the document wrapper for preview, measures every page, stores the request in
 * PreviewDataCache and passes it to the viewer the settings select; ChangePreviewViewer later
 * switches viewers from that same cache. The PDF edit handlers call the PDF editor first and, on
 * success, patch the thumbnail viewer's item and size lists in place on the browser-preview
 * dispatcher. Each successful edit pushes an entry onto a capped undo list and clears the redo
 * list, and the combined undo/redo state goes to the browser process only when it changes. Many
 * public handlers log exceptions and return a failed result object rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    using CDtMainWindow = Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer.CDtMainWindow;
    using DtImageCreateState = Selnevel.elroVo.Editor.Binder.Editor.DtImageCreateState;
    /// <summary>
    /// プレビューエディタの動作を管理するクラスです。
    /// </summary>
    public class CDtEditorPreviewManager : IDisposable
    {
        #region クラス内メンバー変数

        /// <summary>
        /// PDFエディタ
        /// </summary>
        private CDtPdfEditor m_pdfEditor;

        /// <summary>
        /// Preview取り消し要求
        /// </summary>
        private volatile bool m_previewCancelRequest;

        /// <summary>
        /// プライマリスクリーンの幅
        /// </summary>
        private double m_primaryScreenWidthForPageViewer = 0;

        /// <summary>
        /// プライマリスクリーンの高さ
        /// </summary>
        private double m_primaryScreenHeightForPageViewer = 0;

        /// <summary>
        /// 仮想スクリーンの幅
        /// </summary>
        private double m_virtualScreenWidthForPageViewer = 0;

        /// <summary>
        /// 仮想スクリーンの高さ
        /// </summary>
        private double m_virtualScreenHeightForPageViewer = 0;

        /// <summary>
        /// プライマリスクリーンの幅
        /// </summary>
        private double m_primaryScreenWidthForThumbnailViewer = 0;

        /// <summary>
        /// プライマリスクリーンの高さ
        /// </summary>
        private double m_primaryScreenHeightForThumbnailViewer = 0;

        /// <summary>
        /// 仮想スクリーンの幅
        /// </summary>
        private double m_virtualScreenWidthForThumbnailViewer = 0;

        /// <summary>
        /// 仮想スクリーンの高さ
        /// </summary>
        private double m_virtualScreenHeightForThumbnailViewer = 0;

        /// <summary>
        /// TabOrder設定可否フラグ
        /// </summary>
        internal bool TabOrderSettableFlg = true;

        /// <summary>
        /// UndoList格納数定数
        /// </summary>
        private const int UNDO_REDO_LIST_CAPACITY = 12;

        /// <summary>
        ///  Undoリスト
        /// </summary>
        private IList<CDtUndoRedoData> m_undoDataList = new List<CDtUndoRedoData>(UNDO_REDO_LIST_CAPACITY);

        /// <summary>
        ///  Redoリスト
        /// </summary>
        private IList<CDtUndoRedoData> m_redoDataList = new List<CDtUndoRedoData>(UNDO_REDO_LIST_CAPACITY);

        /// <summary>
        /// UndoRedoの状態
        /// </summary>
        private DtUndoRedoType m_undoRedoType = DtUndoRedoType.None;

        /// <summary>
        /// DesktopDocumentModelWrapper管理クラス
        /// </summary>
        private CDtDesktopDocumentModelWrapperManager m_modelWrapperManager = null;

        /// <summary>
        /// TempPageViewer
        /// </summary>
        private CDtEditorPreviewWindow m_tempPageViewer = null;

        /// <summary>
        /// 編集プレビュー情報
        /// </summary>
        private CDtEditPreviewInfomation m_editPreviewInfomation = null;

        #endregion クラス内メンバー変数

        #region プロパティ

        /// <summary>
        /// DesktopDocumentModelWrapperを管理するマネージャを取得します。
        /// </summary>
        internal CDtDesktopDocumentModelWrapperManager ModelWrapperManager
        {
            // Returns the manager given to the constructor. ShowPreview uses it to look up and
            // count pages, setAllPageSize uses it to measure them, and CancelEventHandler uses it
            // to release preview wrappers, so a null manager makes ShowPreview stop with Failure
            // before any window is touched.
            get { return m_modelWrapperManager; }
        }

        /// <summary>
        /// Preview取り消し要求
        /// </summary>
        /// <remarks>メインスレッド以外からのアクセスがあるためvolatileフィールドを使用しております。</remarks>
        public bool PreviewCancelRequest
        {
            // ShowPreview and setAllPageSize read this flag at several checkpoints, and
            // ChangePreviewViewer reads it on entry. Once it is true, ShowPreview returns Cancel
            // at the next checkpoint and ChangePreviewViewer returns NonSupport without switching.
            get { return m_previewCancelRequest; }
            set { m_previewCancelRequest = value; }
        }

        /// <summary>
        /// PageViewer
        /// </summary>
        public CDtEditorPreviewWindow TempPageViewer
        {
            // Returns the current page viewer without creating one, so the value can be null.
            // CancelEventHandler and CloseEventHandler read this property rather than PageViewer,
            // so cancelling or closing does not build a window only to tear it down.
            get { return m_tempPageViewer; }
        }

        /// <summary>
        /// PageViewer
        /// </summary>
        public CDtEditorPreviewWindow PageViewer
        {
            get
            {
                // Reading this property creates or replaces the page viewer as a side effect. Any
                // member that touches PageViewer, such as setAllPageSize, checkBeforePreview or
                // updateIsEnabledRotatePageButton, can therefore bring a window into existence.
                // The value is still null if the caller is on neither preview dispatcher thread
                // and no browser-preview dispatcher exists.
                this.createPageViewerWindow();
                return m_tempPageViewer;
            }
        }

        private void createPageViewerWindow()
        {
            // The factory is wrapped in an action so it can run either inline or through a
            // dispatcher, depending on the calling thread chosen below.
            Action action = () =>
            {
                if (m_tempPageViewer != null)
                {
                    try
                    {
                        // Assigning Visibility to itself changes nothing on a live window. WPF
                        // throws InvalidOperationException when Visibility is set on a window that
                        // has already been closed, so that exception marks the cached viewer as
                        // dead.
                        m_tempPageViewer.Visibility = m_tempPageViewer.Visibility;
                    }
                    catch (System.InvalidOperationException)
                    {
                        // The dead viewer's preview is terminated and the reference is dropped, so
                        // the null check that follows builds a fresh window in the same pass.
                        m_tempPageViewer.PreviewController.TerminatePreview();
                        m_tempPageViewer = null;
                    }
                }

                if (m_tempPageViewer == null)
                {
                    // The new view model is both the window's DataContext and the controller's
                    // model, so bindings and controller calls work on the same object.
                    m_tempPageViewer = new CDtEditorPreviewWindow(this);
                    var previewViewModel = new CDtEditorPreviewViewModel();
                    m_tempPageViewer.DataContext = previewViewModel;
                    m_tempPageViewer.PreviewController.SetPreviewViewModel(previewViewModel);

                    // The screen metrics are captured at the moment of creation.
                    // checkDisplaySettingsChanged later compares the current metrics with these
                    // values to decide whether the page viewer must be rebuilt. All four start at
                    // zero, so the first check reports a change whenever the screen has a nonzero
                    // size.
                    m_primaryScreenHeightForPageViewer = SystemParameters.PrimaryScreenHeight;
                    m_primaryScreenWidthForPageViewer = SystemParameters.PrimaryScreenWidth;
                    m_virtualScreenHeightForPageViewer = SystemParameters.VirtualScreenHeight;
                    m_virtualScreenWidthForPageViewer = SystemParameters.VirtualScreenWidth;
                }
            };

            // WPF windows must be created and used on their owning thread. The factory therefore
            // runs inline when the caller is already on the browser-preview or search-preview
            // dispatcher thread; the browser-preview dispatcher is tested first.
            if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Thread))
            {
                action.Invoke();
            }
            else if (CDtEditorPreviewMain.DispatcherForSearchWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Thread))
            {
                action.Invoke();
            }
            else if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null)
            {
                // From any other thread the factory is marshalled to the browser-preview
                // dispatcher at Background priority. Invoke blocks until the action finishes, so
                // the getter returns the viewer it created. If that dispatcher is null, nothing
                // runs and the field is returned as it was.
                CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Invoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// TempThumbnailViewer
        /// </summary>
        public CDtMainWindow TempThumbnailViewer { get; private set; }

        /// <summary>
        /// ThumbnailViewer
        /// </summary>
        public CDtMainWindow ThumbnailViewer
        {
            get
            {
                // Works the same way as PageViewer: reading the property may close a dead
                // thumbnail window and create a new one, and the result is null when no suitable
                // dispatcher exists.
                this.createThumbnailViewer();
                return TempThumbnailViewer;
            }
        }

        private void createThumbnailViewer()
        {
            // The same liveness probe and factory as the page viewer, applied to the thumbnail
            // window, which is kept in the auto-property TempThumbnailViewer.
            Action action = () =>
            {
                if (TempThumbnailViewer != null)
                {
                    try
                    {
                        // Setting Visibility on a closed WPF window throws
                        // InvalidOperationException; this self-assignment exists only to trigger
                        // that exception.
                        TempThumbnailViewer.Visibility = TempThumbnailViewer.Visibility;
                    }
                    catch (System.InvalidOperationException)
                    {
                        // A dead thumbnail window is disposed, whereas the page viewer has its
                        // preview terminated. The property is then cleared so the block below
                        // recreates it.
                        TempThumbnailViewer.Dispose();
                        TempThumbnailViewer = null;
                    }
                }

                if (TempThumbnailViewer == null)
                {
                    // The thumbnail viewer keeps its own copy of the screen metrics. The two
                    // windows are therefore compared and rebuilt independently when display
                    // settings change.
                    TempThumbnailViewer = new CDtMainWindow(this);

                    m_primaryScreenHeightForThumbnailViewer = SystemParameters.PrimaryScreenHeight;
                    m_primaryScreenWidthForThumbnailViewer = SystemParameters.PrimaryScreenWidth;
                    m_virtualScreenHeightForThumbnailViewer = SystemParameters.VirtualScreenHeight;
                    m_virtualScreenWidthForThumbnailViewer = SystemParameters.VirtualScreenWidth;
                }
            };

            // The thread selection matches createPageViewerWindow: the factory runs inline on
            // either preview dispatcher thread and otherwise runs through a synchronous
            // Background-priority Invoke on the browser-preview dispatcher.
            if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Thread))
            {
                action.Invoke();
            }
            else if (CDtEditorPreviewMain.DispatcherForSearchWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Thread))
            {
                action.Invoke();
            }
            else if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null)
            {
                CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Invoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// プレビュー情報のキャッシュを取得及び設定します。
        /// </summary>
        public CDtShowPreviewData PreviewDataCache { get; private set; }

        /// <summary>
        /// Elrovo.Browser.Resourceアセンブリ内のCDtEditorPreviewMainメインウインドウを取得及び設定します。
        /// </summary>
        [ThreadStatic]
        private static Window s_mainWindow = null;

        /// <summary>
        /// Elrovo.Browser.Resourceアセンブリ内のCDtEditorPreviewMainメインウインドウを取得及び設定します。
        /// </summary>
        public static CDtMainWindow MainWindow { get { return s_mainWindow as CDtMainWindow; } set { s_mainWindow = value; } }

        /// <summary>
        /// プレビュー オーナーウィンドウのハンドルを取得及び設定します。
        /// </summary>
        public IntPtr OwnerWindowHandle { get; private set; }

        /// <summary>
        /// 割り番管理ライブラリであるかどうか判定する値を取得及び設定します。
        /// </summary>
        public bool IsReplyNumberLibrary { get; private set; }

        /// <summary>
        /// 編集プレビュー情報を取得及び設定します。
        /// </summary>
        public CDtEditPreviewInfomation EditPreviewInfomation
        {
            get { return m_editPreviewInfomation; }
            set { m_editPreviewInfomation = value; }
        }

        /// <summary>
        /// 編集モードであるかどうか判定する値を取得及び設定します。
        /// </summary>
        public bool IsEditMode { get; set; }

        #endregion

        #region 関数

        /// <summary>
        /// コンストラクタ
        /// 初期化処理を行います
        /// </summary>
        /// <param name="i_modelWrapperManager">DesktopDocumentModelWrapper管理クラス</param>
        public CDtEditorPreviewManager(CDtDesktopDocumentModelWrapperManager i_modelWrapperManager)
        {
            // The PDF editor is given this manager so its operations can reach the preview state.
            // PreviewDataCache starts as an empty data object, so handlers that read it before the
            // first ShowPreview see defaults rather than null.
            m_pdfEditor = new CDtPdfEditor(this);
            PreviewDataCache = new CDtShowPreviewData();
            m_previewCancelRequest = false;
            // The wrapper manager is stored as given. A null value is tolerated here, but
            // ShowPreview then returns Failure, and CancelEventHandler's Delete call throws inside
            // its try block, which returns a failed result.
            m_modelWrapperManager = i_modelWrapperManager;
        }

        /// <summary>
        /// プロパティーを更新する処理です。
        /// </summary>
        /// <param name="i_isEditMode">編集モードであるかどうか判定する値</param>
        public void UpdateProperty(bool i_isEditMode)
        {
            // The edit-mode flag is set before the rotate buttons are refreshed, so both viewers
            // see the new mode when they recompute their button state.
            IsEditMode = i_isEditMode;

            // Reaching both viewers through their properties can create either window if it does
            // not exist yet.
            this.updateIsEnabledRotatePageButton();
        }

        /// <summary>
        /// PageViewerのWindowを生成します。
        /// </summary>
        /// <param name="i_wndHandle">プレビュー表示先のWindowハンドル</param>
        /// <returns>生成したPageViewerウインドウのWindowハンドル</returns>
        public IntPtr CreatePageViewerWindow(IntPtr i_wndHandle)
        {
            // Returns the page viewer's native handle after it has been shown and parented under
            // i_wndHandle. It returns zero when any step throws or when the viewer could not be
            // created.
            IntPtr previewWndHandle = IntPtr.Zero;
            try
            {
                // If the primary or virtual screen size differs from the size recorded when the
                // page viewer was built, the old window is closed and dropped so a new one is laid
                // out for the current display.
                bool result = this.checkDisplaySettingsChanged(DtPreviewViewerType.PagePreview);
                if (result)
                {
                    if (m_tempPageViewer != null)
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(1, "IsDisplaySettingsChanged is True. Recreate PageViewer.");
                            // An error while closing is only logged. The finally block clears the
                            // field either way, so the PageViewer access below builds a
                            // replacement.
                            m_tempPageViewer.ClosePreviewWindow();
                        }
                        catch (Exception exp)
                        {
                            CDtDefines.Logger.LogErrorException(exp);
                        }
                        finally
                        {
                            m_tempPageViewer = null;
                        }
                    }
                }

                // This access performs the lazy creation, and the recreation after a display
                // change, through createPageViewerWindow.
                CDtEditorPreviewWindow pageViewer = this.PageViewer;
                if (!pageViewer.IsLoaded)          // ロードの終了が確定してからウインドウを生成する
                {
                    // はじめからフォーカスを持たないようにする
                    pageViewer.ShowActivated = false;
                    // Show is called only for a window that has not loaded yet. It creates the
                    // native window, so WindowInteropHelper in SetPageWindowParent can return a
                    // real handle.
                    pageViewer.Show();
                }

                // Parenting is delegated so the same step can be repeated later, with a new host
                // or a zero handle, without recreating the window.
                previewWndHandle = this.SetPageWindowParent(i_wndHandle);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                previewWndHandle = IntPtr.Zero;
            }

            return previewWndHandle;
        }

        /// <summary>
        /// PageViewerのWindowの親を設定します。
        /// </summary>
        /// <param name="i_wndHandle">プレビュー表示先のWindowハンドル</param>
        /// <returns>生成したPageViewerウインドウのWindowハンドル</returns>
        public IntPtr SetPageWindowParent(IntPtr i_wndHandle)
        {
            // Returns zero if no page viewer exists yet, and never creates one. A nonzero host
            // makes the viewer visible and re-parents it as a child window; a zero host only hides
            // it and leaves the parent unchanged. Exceptions are logged and turn the result into
            // zero.
            IntPtr previewWndHandle = IntPtr.Zero;
            try
            {
                if (m_tempPageViewer == null)
                {
                    return previewWndHandle;
                }

                // The handle is read before any visibility change, so the caller receives it even
                // when the host is zero and the window is only hidden.
                previewWndHandle = new WindowInteropHelper(m_tempPageViewer).Handle;
                if (i_wndHandle != IntPtr.Zero)
                {
                    m_tempPageViewer.Visibility = Visibility.Visible;
                    // setParent also changes the window's style from popup to child, which the
                    // host needs in order to embed it.
                    setParent(i_wndHandle, previewWndHandle);
                }
                else
                {
                    m_tempPageViewer.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                previewWndHandle = IntPtr.Zero;
            }

            return previewWndHandle;
        }

        /// <summary>
        /// ThumbnailViewerのWindowを生成します。
        /// </summary>
        /// <param name="i_wndHandle">プレビュー表示先のWindowハンドル</param>
        /// <returns>生成したPageViewerウインドウのWindowハンドル</returns>
        public IntPtr CreateThumbnailViewerWindow(IntPtr i_wndHandle)
        {
            // Follows CreatePageViewerWindow step for step, using the thumbnail viewer's own
            // screen metrics and lifetime. The handle it returns belongs to the thumbnail window.
            IntPtr previewWndHandle = IntPtr.Zero;
            try
            {
                bool result = this.checkDisplaySettingsChanged(DtPreviewViewerType.ThumbnailPreview);
                if (result)
                {
                    if (this.TempThumbnailViewer != null)
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(1, "IsDisplaySettingsChanged is True. Recreate ThumbnailViewer.");
                            // As with the page viewer, an error while closing is only logged, and
                            // the finally block clears the property so ThumbnailViewer builds a
                            // replacement below.
                            this.TempThumbnailViewer.ClosePreviewWindow();
                        }
                        catch (Exception exp)
                        {
                            CDtDefines.Logger.LogErrorException(exp);
                        }
                        finally
                        {
                            this.TempThumbnailViewer = null;
                        }
                    }
                }

                CDtMainWindow thumbnailViewer = this.ThumbnailViewer;
                if (!thumbnailViewer.IsLoaded)          // ロードの終了が確定してからウインドウを生成する
                {
                    // はじめからフォーカスを持たないようにする
                    thumbnailViewer.ShowActivated = false;
                    // The window is shown without activation and only once, while it is not
                    // loaded, so a handle exists for SetThumbnailWindowParent.
                    thumbnailViewer.Show();
                }

                previewWndHandle = this.SetThumbnailWindowParent(i_wndHandle);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                previewWndHandle = IntPtr.Zero;
            }

            return previewWndHandle;
        }

        /// <summary>
        /// ThumbnailViewerのWindowの親を設定します。
        /// </summary>
        /// <param name="i_wndHandle">プレビュー表示先のWindowハンドル</param>
        /// <returns>生成したPageViewerウインドウのWindowハンドル</returns>
        public IntPtr SetThumbnailWindowParent(IntPtr i_wndHandle)
        {
            // Same contract as SetPageWindowParent, for the thumbnail window: zero when no viewer
            // exists, visible and re-parented for a nonzero host, hidden for a zero host, and zero
            // after any exception.
            IntPtr previewWndHandle = IntPtr.Zero;
            try
            {
                if (TempThumbnailViewer == null)
                {
                    return previewWndHandle;
                }

                previewWndHandle = new WindowInteropHelper(TempThumbnailViewer).Handle;
                if (i_wndHandle != IntPtr.Zero)
                {
                    TempThumbnailViewer.Visibility = Visibility.Visible;
                    setParent(i_wndHandle, previewWndHandle);
                }
                else
                {
                    TempThumbnailViewer.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                previewWndHandle = IntPtr.Zero;
            }

            return previewWndHandle;
        }

        /// <summary>
        /// 既定の方法を使用するのかペ－ジビュ－を使用するのかでプレビューを行います。
        /// </summary>
        /// <param name="i_filePath">表示ファイルパス</param>
        /// <param name="i_saveFilePath">保存済ファイルパス</param>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_selectPages">表示ページ番号一覧</param>
        /// <param name="i_verticalOffset">垂直方向オフセット</param>
        /// <param name="i_horizontalOffset">水平方向オフセット</param>
        /// <param name="i_windowSize">プレビューウインドウサイズ</param>
        /// <param name="i_previewSettingData">プレビュー設定情報</param>
        /// <param name="i_canUpload">アップロード可能かどうかを表す値です。</param>
        /// <param name="i_ownerHandle">オーナーウィンドウのハンドル</param>
        /// <param name="i_isReplyNumberLibrary">割り番管理ライブラリであるかどうかを表す値です。</param>
        /// <returns>プレビュー実行の戻り値</returns>
        public CDtIpcResultData ShowPreview(string i_filePath, string i_saveFilePath, string i_libraryFilePath, IList<int> i_selectPages, double i_verticalOffset, double i_horizontalOffset, Size i_windowSize, CDtPreviewSettingData i_previewSettingData, bool i_canUpload, IntPtr i_ownerHandle, bool i_isReplyNumberLibrary)
        {
            // Every early return leaves the method with a result object and passes through the
            // finally block. That block restores the previous cache on any non-success result, so
            // a failed or cancelled request never remains the current preview state.
            CDtIpcResultData resultData = new CDtIpcResultData();

            CDtDesktopDocumentModelWrapper wrapper = null;
            CDtShowPreviewData tempShowPreviewData = null;
            CDtShowPreviewData previousShowPreviewData = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ShowPreview"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_filePath, i_saveFilePath, i_libraryFilePath, i_selectPages, i_verticalOffset, i_horizontalOffset, i_windowSize, i_previewSettingData, i_canUpload);

                if (i_previewSettingData == null)
                {
                    // The validation helper runs only when the settings are null. Whatever it
                    // throws lands in the catch below, which returns a Failure result with an
                    // error message ID.
                    i_previewSettingData = CDtBrowserUtility.ValidateArgument<CDtPreviewSettingData>(i_previewSettingData, "i_previewSettingData");
                }

                // First cancel checkpoint. It runs before any file check or wrapper lookup, so a
                // cancelled request touches nothing.
                if (this.PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // A separate save path must exist on disk. The check is skipped when the save path
                // is null or empty, or when it equals the display path ignoring case; for example,
                // a display path a.pdf and a save path A.PDF skip it.
                if (!string.IsNullOrEmpty(i_saveFilePath) && !i_saveFilePath.Equals(i_filePath, StringComparison.OrdinalIgnoreCase))
                {
                    if (!File.Exists(i_saveFilePath))
                    {
                        CDtDefines.Logger.LogError("SaveFilePath not exists. Don't preview. path={0}", i_saveFilePath);
                        resultData.Result = DtResultType.Failure;
                        resultData.DisplayMessageType = DtDisplayMessageType.CouldNotPreview;
                        return resultData;
                    }
                }

                // The window type is read once and used for ownership below, for the wrapper
                // lookup, for the usage-mode check and for the data that is cached.
                DtPreviewWindow dtPreviewWindow = CDtEditorPreviewUtility.GetPreviewWindowType();
                // The owner handle and the library flag are updated only for the main-window
                // preview type; other window types keep the values from an earlier main-window
                // request.
                if (DtPreviewWindow.MainWindow.Equals(dtPreviewWindow))
                {
                    this.OwnerWindowHandle = i_ownerHandle;
                    this.IsReplyNumberLibrary = i_isReplyNumberLibrary;
                }

                if (this.ModelWrapperManager == null)
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // Wrapper取得
                wrapper = this.ModelWrapperManager.GetWrapper(i_filePath, i_saveFilePath, i_libraryFilePath, 0, DtDocumentUsageMode.Preview, dtPreviewWindow);
                // A missing wrapper, a wrapper in Thumbnail mode and a wrapper that is not open
                // each stop the preview here, with different result codes and messages.
                if (wrapper == null)
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // A wrapper that is being used for thumbnails cannot be previewed now. NonSupport
                // comes with a message type that asks for a retry rather than a plain failure.
                if (DtDocumentUsageMode.Thumbnail.Equals(wrapper.DocumentUsageMode))
                {
                    resultData.Result = DtResultType.NonSupport;
                    resultData.DisplayMessageType = DtDisplayMessageType.CouldNotPreviewRetry;
                    return resultData;
                }

                if (wrapper.IsOpen == false)
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // 使用状態をプレビュー中、又はプレビュー＆編集中にする
                if (DtDocumentUsageMode.None.Equals(wrapper.DocumentUsageMode))
                {
                    // The usage mode acts as a lock. An idle wrapper becomes Preview. A wrapper
                    // already in Preview is accepted only when the same preview window type
                    // claimed it, which counts as a re-preview; a different window type gets
                    // NonSupport with the other-preview message, and any other mode gets
                    // NonSupport.
                    wrapper.DocumentUsageMode = DtDocumentUsageMode.Preview;
                }
                else if (DtDocumentUsageMode.Preview.Equals(wrapper.DocumentUsageMode))
                {
                    if (dtPreviewWindow.Equals(wrapper.PreviewWindowType))
                    {
                        // 再プレビュー
                        wrapper.DocumentUsageMode = DtDocumentUsageMode.Preview;
                    }
                    else
                    {
                        resultData.Result = DtResultType.NonSupport;
                        resultData.DisplayMessageType = DtDisplayMessageType.PreviewNowOpenedOtherPreview;
                        return resultData;
                    }
                }
                else
                {
                    resultData.Result = DtResultType.NonSupport;
                    resultData.DisplayMessageType = DtDisplayMessageType.CouldNotPreview;
                    return resultData;
                }

                // Second cancel checkpoint, after the wrapper has been claimed but before any page
                // is counted.
                if (this.PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // This request object becomes the cache only if it reaches the assignment further
                // down; until then every failure path leaves PreviewDataCache unchanged.
                tempShowPreviewData = new CDtShowPreviewData(wrapper, i_filePath, i_saveFilePath, i_libraryFilePath, i_previewSettingData, i_selectPages, i_verticalOffset, i_horizontalOffset, i_windowSize, i_canUpload, dtPreviewWindow);

                // ページ数取得
                int totalPage = this.ModelWrapperManager.GetTotalPage(wrapper, DtDocumentUsageMode.Preview, this.PreviewCancelRequest || tempShowPreviewData.PreviewCancelRequest);
                // The cancel state is passed to GetTotalPage as a value taken at the moment of the
                // call. The check right after catches a cancel raised while counting, either on
                // the manager or on the request object.
                tempShowPreviewData.TotalPage = totalPage;
                if (this.PreviewCancelRequest || tempShowPreviewData.PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // 全ページサイズの設定
                bool existPageSize = this.setAllPageSize(wrapper, tempShowPreviewData);
                // setAllPageSize returns false both on cancel and when no page has a supportable
                // size. Both cases end as Failure, because its cancel path does not set Cancel.
                if (!existPageSize)
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // Normalises page-preview requests before caching: it resets rotation, clamps zoom
                // to the page viewer's maximum and replaces a leading page 0 with page 1.
                tempShowPreviewData = this.checkBeforePreview(tempShowPreviewData);

                previousShowPreviewData = this.PreviewDataCache;
                // With no earlier cache, or one whose viewer type is Unknown, the switch branch
                // below is skipped and the request goes straight to its viewer.
                var previousShowPreviewDataViewerType = previousShowPreviewData != null ? previousShowPreviewData.PreviewViewerType : DtPreviewViewerType.Unknown;

                // The cache is replaced before any viewer is called, because ChangePreviewViewer
                // and the viewers read the current request from PreviewDataCache. The finally
                // block puts the previous object back if the result is not Success.
                this.PreviewDataCache = tempShowPreviewData;
                // When the requested viewer differs from the one shown last, the switch goes
                // through ChangePreviewViewer with no focus and rotation 0, so popups are closed
                // and selection is reset the same way as a user-initiated switch.
                if (previousShowPreviewDataViewerType != DtPreviewViewerType.Unknown && previousShowPreviewDataViewerType != tempShowPreviewData.PreviewViewerType)
                {
                    resultData = this.ChangePreviewViewer(tempShowPreviewData.PreviewViewerType, i_selectPages, 0, false);
                }
                else if (DtPreviewViewerType.PagePreview.Equals(tempShowPreviewData.PreviewViewerType))
                {
                    // The page viewer is told it is not the focused viewer before showing, so a
                    // preview started by the browser does not take keyboard focus.
                    this.PageViewer.PreviewController.IsFocusedViewer = false;
                    resultData = this.PageViewer.ShowPreview(tempShowPreviewData);
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(tempShowPreviewData.PreviewViewerType))
                {
                    resultData = this.ThumbnailViewer.ShowPreview(tempShowPreviewData, i_selectPages, totalPage, i_previewSettingData.ThumbnailZoom, i_previewSettingData.IsGrabMode, i_previewSettingData.BitmapScalingMode, DtRotateAngleType.Rotate0, tempShowPreviewData.AllPageSize);
                }
                else
                {
                    // An unknown viewer type is only logged. No viewer is called, and resultData
                    // keeps the values its constructor set.
                    CDtDefines.Logger.LogError("DtPreviewViewerType[{0}] is NonSupport.", i_previewSettingData.PreviewViewerType);
                }

                // Last cancel checkpoint. A cancel raised while the viewer was rendering overrides
                // whatever result the viewer returned.
                if (this.PreviewCancelRequest || tempShowPreviewData.PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                }
            }
            catch (Exception except)
            {
                // Any exception becomes a Failure with error type, message ID and error code set.
                // The finally block still runs and restores the previous cache.
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                // On any non-success result, including Cancel and NonSupport, the previous request
                // is put back when one existed, and then the selection of whichever request is now
                // cached is emptied. For example, if the previous preview had page 3 selected and
                // the new request fails, the old request returns with no page selected.
                if (this.PreviewDataCache != null && resultData.Result != DtResultType.Success)
                {
                    if (previousShowPreviewData != null)
                    {
                        this.PreviewDataCache = previousShowPreviewData;
                    }

                    this.PreviewDataCache.SetSelectedPages(new List<int>(0) { });
                }

                // The cache is captured in a local so the delayed task checks the request that was
                // current when this call finished, even if a later ShowPreview replaces the cache.
                var tempPreviewDataCache = this.PreviewDataCache;
                if (resultData.Result == DtResultType.Success)
                {
                    System.Threading.Tasks.Task.Run(() =>
                        {
                            // After a fixed 1000 ms wait the task checks whether the wrapper is
                            // still open, still in Preview mode and still flagged as needing
                            // piece-info conversion; only then does it ask the browser process to
                            // show the related message.
                            Thread.Sleep(1000);
                            if (tempPreviewDataCache != null && tempPreviewDataCache.Wrapper != null && tempPreviewDataCache.Wrapper.DocumentUsageMode == DtDocumentUsageMode.Preview && tempPreviewDataCache.Wrapper.IsOpen && tempPreviewDataCache.Wrapper.IsNeedPieceInfoConversion)
                            {
                                CDtBrowserProcessManager.ShowMessageBox(tempPreviewDataCache.LibraryFilePath, tempPreviewDataCache.PreviewWindowType, "MG_FLV_0316", CDtDefines.GetCommonErrorCode(null, DtErrorCode.IsNeedPieceInfoConversion));
                            }
                        });
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ShowPreview"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }
        
        /// <summary>
        /// ThumbnailPreviewへ切り替えます。
        /// </summary>
        /// <param name="i_previewViewerType">PreviewViewerType</param>
        /// <param name="i_selectedPages">SelectedPage</param>
        /// <param name="i_rotateAngleType">回転情報</param>
        /// <returns>プレビュー実行の戻り値</returns>
        internal CDtIpcResultData ChangePreviewViewer(DtPreviewViewerType i_previewViewerType, IList<int> i_selectedPages, int i_rotateAngleType)
        {
            // Used by callers that switch viewers themselves, for example from the viewer
            // toolbars. The three-argument overload always requests focus through the
            // four-argument version.
            if (i_previewViewerType == DtPreviewViewerType.ThumbnailPreview)
            {
                // ScrollViewerのVerticalOffsetはZoom反映後の値で取得されるため、Zoom値で除算してZoom反映前の値を求めてキャッシュへ登録する
                // PagePreview→ThumbnailPreview時のみ変更する必要がある
                double offsetZoom = (this.PreviewDataCache.PreviewPaneZoom * 0.01);
                // Example: with PreviewPaneZoom 200, offsetZoom is 2.0, so a cached vertical
                // offset of 600 becomes 300, the offset at 100 percent. A zoom of 0 would divide
                // by zero and yield infinity or NaN rather than throwing, because the values are
                // doubles.
                this.PreviewDataCache.PageVerticalOffset = this.PreviewDataCache.PageVerticalOffset / offsetZoom;
            }

            return this.ChangePreviewViewer(i_previewViewerType, i_selectedPages, i_rotateAngleType, true);
        }

        /// <summary>
        /// ThumbnailPreviewへ切り替えます。
        /// </summary>
        /// <param name="i_previewViewerType">PreviewViewerType</param>
        /// <param name="i_selectedPages">SelectedPage</param>
        /// <param name="i_rotateAngleType">回転情報</param>
        /// <param name="i_isFocus">Viewにフォーカスを合わせるかどうかを表す値です。</param>
        /// <returns>プレビュー実行の戻り値</returns>
        public CDtIpcResultData ChangePreviewViewer(DtPreviewViewerType i_previewViewerType, IList<int> i_selectedPages, int i_rotateAngleType, bool i_isFocus)
        {
            // Switches the visible viewer using only PreviewDataCache. It resets the state of the
            // viewer being left, updates selection and rotation in the cache, shows the target
            // viewer, then raises its window with SetWindowPos.
            CDtIpcResultData resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangePreviewViewer"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_previewViewerType, i_selectedPages, i_rotateAngleType);

                // A pending cancel returns NonSupport, not Cancel. The cache and both windows stay
                // exactly as they were.
                if (this.PreviewCancelRequest)
                {
                    CDtDefines.Logger.LogComment(15, "ChangePreviewViewer[{0}] is not executed. at {1}", i_previewViewerType.ToString(), this.GetType().Name + "." + CIwLogger.GetMethodName("ChangePreviewViewer"));
                    resultData.Result = DtResultType.NonSupport;

                    return resultData;
                }

                IntPtr previewHandle = IntPtr.Zero;

                if (DtPreviewViewerType.PagePreview.Equals(i_previewViewerType))
                {
                    // The handle comes from the existing page viewer field, so this branch expects
                    // the page viewer to have been created already.
                    previewHandle = new WindowInteropHelper(m_tempPageViewer).Handle;
                    this.PreviewDataCache.PreviewViewerType = DtPreviewViewerType.PagePreview;

                    // The thumbnail viewer's popup is closed when leaving thumbnail mode, so it
                    // does not stay open over the page viewer.
                    if (this.ThumbnailViewer.PreviewPanel != null && this.ThumbnailViewer.PreviewPanel.PreviewArea != null)
                    {
                        this.ThumbnailViewer.PreviewPanel.PreviewArea.ClosePreviewPanelPopup();
                    }
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(i_previewViewerType))
                {
                    previewHandle = new WindowInteropHelper(this.TempThumbnailViewer).Handle;
                    this.PreviewDataCache.PreviewViewerType = DtPreviewViewerType.ThumbnailPreview;
                    // Entering thumbnail mode clears the thumbnail selection, refreshes the
                    // visible item and forgets the range-selection anchor before ShowPreview
                    // rebuilds the view from the cache.
                    this.TempThumbnailViewer.PreviewData.SelectedItems.Clear();
                    this.TempThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(1, true);
                    this.TempThumbnailViewer.PreviewPanel.PreviewArea.RangeStartItem = null;

                    // The page viewer's popup and its sticky-note image creator are torn down when
                    // leaving page mode.
                    this.PageViewer.PreviewController.ClosePreviewPanePopup();
                    this.PageViewer.PreviewController.DestroyStickyNoteImageCreator();
                }
                else
                {
                    // An unsupported type leaves a zero handle. No viewer is shown, and the
                    // SetWindowPos call below is made with that zero handle.
                    previewHandle = IntPtr.Zero;

                    CDtDefines.Logger.LogComment(1, "DtPreviewViewerType[{0}] is NonSupport.", i_previewViewerType);
                }

                // Only a non-empty list replaces the cached selection; null or empty keeps the
                // pages selected before the switch.
                if (i_selectedPages != null && i_selectedPages.Count > 0)
                {
                    this.PreviewDataCache.SetSelectedPages(i_selectedPages);
                }

                // The integer is cast straight to the enum; ShowPreview passes 0 here.
                this.PreviewDataCache.RotateAngleType = (DtRotateAngleType)i_rotateAngleType;

                if (DtPreviewViewerType.PagePreview.Equals(i_previewViewerType))
                {
                    // The sticky-note sizes and the maximum zoom are recomputed because they
                    // depend on page-preview layout, which setAllPageSize only does when the
                    // request starts in page mode.
                    setStickyNotePageSize(this.PreviewDataCache.Wrapper, this.PreviewDataCache);
                    this.updatePagePreviewMaxZoomRate(this.PreviewDataCache);
                    int width = (int)this.PreviewDataCache.PreviewPaneSize.Width;
                    int height = (int)this.PreviewDataCache.PreviewPaneSize.Height;
                    // The pane size is truncated to whole units; for example 812.6 by 640.9
                    // becomes 812 by 640.
                    this.PreviewDataCache.PreviewPaneSize = new Size(width, height);
                    this.PageViewer.PreviewController.IsFocusedViewer = i_isFocus;
                    resultData = this.PageViewer.ShowPreview(this.PreviewDataCache);
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(i_previewViewerType))
                {
                    resultData = this.ThumbnailViewer.ShowPreview(this.PreviewDataCache, i_selectedPages, this.PreviewDataCache.TotalPage, this.PreviewDataCache.PreviewSettingData.ThumbnailZoom, this.PreviewDataCache.PreviewSettingData.IsGrabMode, this.PreviewDataCache.PreviewSettingData.BitmapScalingMode, this.PreviewDataCache.RotateAngleType, this.PreviewDataCache.AllPageSize);
                }

                // The position and size arguments are ignored because of NOMOVE and NOSIZE. With a
                // zero insert-after handle and no no-Z-order flag, the window is shown at the top
                // of the Z order without being activated.
                bool retResult = NativeMethods.SetWindowPos(previewHandle, 0, 0, 0, 0, 0, SWP.SHOWWINDOW | SWP.NOACTIVATE | SWP.NOMOVE | SWP.NOSIZE);
                if (!retResult)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogError("SetWindowPos failed. Type={0} ErrorCode={1}", i_previewViewerType, lastError);

                    // A failed SetWindowPos turns any result, including a viewer's Success, into
                    // Failure after its Win32 error code has been logged.
                    if (resultData.Result != DtResultType.Failure)
                    {
                        resultData.Result = DtResultType.Failure;
                    }
                }

                if (DtPreviewViewerType.ThumbnailPreview.Equals(i_previewViewerType))
                {
                    // Keyboard focus is moved only for the thumbnail viewer, and only when focus
                    // was requested and no cancel is pending; ShowPreview passes false here.
                    if (!this.PreviewCancelRequest & i_isFocus)
                    {
                        CDtViewCommandHandler.SetKeyboardFocus();
                    }
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangePreviewViewer"), "Return = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// CancelEventのイベントハンドラです。
        /// </summary>
        /// <returns>処理結果</returns>
        public CDtIpcResultData CancelEventHandler()
        {
            // The parameterless form always requests garbage collection during the page viewer's
            // cancel.
            return this.CancelEventHandler(true);
        }

        /// <summary>
        /// CancelEventのイベントハンドラです。
        /// </summary>
        /// <param name="i_collectGarbage">強制的にガベージコレクションを実行するかどうかを表す値です。</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData CancelEventHandler(bool i_collectGarbage)
        {
            // Cancels both viewers without creating either, reports the page scroll offsets back
            // to the caller and releases the preview wrappers for the current window type.
            CDtIpcResultData resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CancelEventHandler"), "Argument1 = {0}", i_collectGarbage);

                if (this.TempPageViewer != null)
                {
                    this.TempPageViewer.CancelPreview(i_collectGarbage);
                }

                // DetailData carries the cached page offsets as a Point, X horizontal and Y
                // vertical, so the caller can restore the scroll position later. It is read
                // between the two cancels, after the page viewer's cancel has run.
                resultData.DetailData = new Point(this.PreviewDataCache.PageHorizontalOffset, this.PreviewDataCache.PageVerticalOffset);

                if (this.TempThumbnailViewer != null)
                {
                    this.TempThumbnailViewer.CancelPreview();
                }

                // Deleting the Preview-mode wrappers for this window type undoes the claim
                // ShowPreview made on the wrapper, so another preview window can claim the
                // document afterwards.
                this.ModelWrapperManager.Delete(DtDocumentUsageMode.Preview, CDtEditorPreviewUtility.GetPreviewWindowType());

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CancelEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// SetTabOrderのイベントハンドラです。
        /// </summary>
        /// <param name="i_focusNavigationDirection">KeyNavigationDirection</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection)
        {
            // Moves keyboard focus into the active viewer's toolbar when tab navigation enters it
            // from outside. The current-page text box is the anchor in both viewers.
            CDtIpcResultData resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SetTabOrder"), "Argument1 = {0}", i_focusNavigationDirection);

                if (this.PreviewDataCache == null)
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                UIElement moveFocusTarget = null;
                if (DtPreviewViewerType.PagePreview.Equals(this.PreviewDataCache.PreviewViewerType))
                {
                    // The viewer is reached through its property, so this line can create the page
                    // viewer if it does not exist yet.
                    moveFocusTarget = this.PageViewer.m_controlToolBar.CurrentPageText;
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(this.PreviewDataCache.PreviewViewerType))
                {
                    moveFocusTarget = this.ThumbnailViewer.m_controlToolBar.CurrentPageText;
                }
                else
                {
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // First moves focus to the element after the text box. Last either moves focus
                // backwards in edit preview or puts focus on the text box itself; any other
                // direction changes nothing and returns the default result.
                if (FocusNavigationDirection.First.Equals(i_focusNavigationDirection))
                {
                    var request = new TraversalRequest(FocusNavigationDirection.Next);
                    moveFocusTarget.MoveFocus(request);
                }
                else if (FocusNavigationDirection.Last.Equals(i_focusNavigationDirection))
                {
                    // 編集プレビュー時は逆順Tabにする
                    if (MainWindow.PreviewData.IsEditPreview)
                    {
                        // MainWindow is thread-static, so this reads the thumbnail window
                        // registered on the calling thread; it is null on any thread where none
                        // has been set.
                        var request = new TraversalRequest(FocusNavigationDirection.Previous);
                        moveFocusTarget.MoveFocus(request);
                    }
                    else
                    {
                        // TabOrderSettableFlg is false only while Focus runs. The finally block
                        // sets it back to true even if Focus throws.
                        this.TabOrderSettableFlg = false;
                        moveFocusTarget.Focus();
                        this.TabOrderSettableFlg = true;
                    }
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("003");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                this.TabOrderSettableFlg = true;
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SetTabOrder"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// SetMouseCursorのイベントハンドラです。
        /// </summary>
        /// <param name="i_settingCursor">Cursor</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData SetMouseCursor(Cursor i_settingCursor)
        {
            // Applies the cursor to whichever viewers exist and never creates one. An exception
            // gives Failure without a message ID or error code.
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                if (m_tempPageViewer != null)
                {
                    m_tempPageViewer.Cursor = i_settingCursor;
                }

                if (TempThumbnailViewer != null)
                {
                    TempThumbnailViewer.Cursor = i_settingCursor;
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;

                return resultData;
            }
        }

        /// <summary>
        /// SetShowZoomSettingDialogResultのイベントハンドラです。
        /// </summary>
        /// <param name="i_newZoom">NewZoom</param>
        /// <param name="i_newZoomSettingType">NewZoomSettingType</param>
        /// <param name="i_browserDialogResult">ブラウザのダイアログの結果</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData SetShowZoomSettingDialogResult(int i_newZoom, DtZoomSettingType i_newZoomSettingType, DtBrowserDialogResult i_browserDialogResult)
        {
            // Applies the zoom dialog result to the active viewer by focusing its zoom control and
            // then executing the routed Zoom command. A missing cache, or any dialog result other
            // than OK, returns Failure without changing anything.
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SetShowZoomSettingDialogResult"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_newZoom, i_newZoomSettingType, i_browserDialogResult);

                if (this.PreviewDataCache == null)
                {
                    resultData.Result = DtResultType.Failure;

                    return resultData;
                }

                if (!DtBrowserDialogResult.OK.Equals(i_browserDialogResult))
                {
                    resultData.Result = DtResultType.Failure;

                    return resultData;
                }

                // Requested zoom is capped at the page viewer's maximum in both viewer modes; for
                // example 800 with a maximum of 400 becomes 400. This reads the page viewer field
                // directly, so it expects that viewer to exist.
                if (i_newZoom > m_tempPageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate)
                {
                    i_newZoom = m_tempPageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                }

                // The zoom value is sent as a string formatted with the current thread culture,
                // because the routed command takes its parameter as text.
                string zoomValue = i_newZoom.ToString(Thread.CurrentThread.CurrentCulture);

                if (DtPreviewViewerType.PagePreview.Equals(this.PreviewDataCache.PreviewViewerType))
                {
                    // Focus has to be on the toolbar's zoom button first, so the routed Zoom
                    // command finds a target in the page viewer; the helper retries until the
                    // command can execute.
                    setFocusZoomButton(this.m_tempPageViewer.m_controlToolBar);
                    // Scale passes the clamped value, while FitSize and ActualSize pass fixed
                    // parameters to the same command. Any other setting type executes nothing and
                    // keeps the default result.
                    switch (i_newZoomSettingType)
                    {
                        case DtZoomSettingType.Scale:
                            NavigationCommands.Zoom.Execute(zoomValue, null);
                            break;

                        case DtZoomSettingType.FitSize:
                            NavigationCommands.Zoom.Execute("2", null);
                            break;

                        case DtZoomSettingType.ActualSize:
                            NavigationCommands.Zoom.Execute("1", null);
                            break;
                    }
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(this.PreviewDataCache.PreviewViewerType))
                {
                    // A hidden toolbar cannot take focus, so the thumbnail window itself is
                    // focused instead, and the Zoom command routes from there.
                    if (TempThumbnailViewer.m_controlToolBar.Visibility == Visibility.Visible)
                    {
                        setFocusZoomButton(TempThumbnailViewer.m_controlToolBar);
                    }
                    else
                    {
                        TempThumbnailViewer.Focus();
                    }

                    NavigationCommands.Zoom.Execute(zoomValue, null);
                }
                else
                {
                    resultData.Result = DtResultType.Failure;
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SetShowZoomSettingDialogResult"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// CloseEventのイベントハンドラです。
        /// </summary>
        /// <returns>処理結果</returns>
        public CDtIpcResultData CloseEventHandler()
        {
            // Only the page viewer is closed here; the thumbnail viewer is left alone. No window
            // is created when the page viewer does not exist.
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseEventHandler"));

                if (this.TempPageViewer != null)
                {
                    this.TempPageViewer.ClosePreviewWindow();
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("004");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseEventHandler"), "Return = {0}", resultData);
            }
        }
        
        /// <summary>
        /// ThumbnailViewerを取得します。
        /// </summary>
        /// <returns>ThumbnailViewerを返します。</returns>
        public static CDtMainWindow GetThumbnailViewer()
        {
            // Finds the thumbnail window for the calling thread. It is static, so it works without
            // a manager instance.
            CDtMainWindow thumbnailViewer = null;

            if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Thread))
            {
                // MainWindow is thread-static, so on a preview dispatcher thread this returns the
                // window stored for that thread, or null if none was stored.
                thumbnailViewer = MainWindow;
            }
            else if (System.Threading.Thread.CurrentThread.Equals(Application.Current?.Dispatcher?.Thread))
            {
                // On the application's own dispatcher thread the open windows are scanned for an
                // exact CDtMainWindow type match. Derived types do not match, and the first match
                // wins.
                foreach (Window window in Application.Current.Windows)
                {
                    if (typeof(CDtMainWindow).Equals(window.GetType()))
                    {
                        thumbnailViewer = window as CDtMainWindow;
                        break;
                    }
                }
            }
            else if (CDtEditorPreviewMain.DispatcherForSearchWindowPreview != null && System.Threading.Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Thread))
            {
                thumbnailViewer = MainWindow;
            }
            else
            {
                // From any other thread nothing is searched; the result is null and only a log
                // entry marks the miss.
                CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", "CDtEditorPreviewManager." + CIwLogger.GetMethodName("GetThumbnailViewer"));
            }

            return thumbnailViewer;
        }

        /// <summary>
        /// PDF分割イベントハンドラです。
        /// </summary>
        /// <param name="i_targetFilePath">分割対象ファイルパス</param>
        /// <param name="i_cacheFilePath">分割ファイル出力先パス</param>
        /// <param name="i_cacheFolderPath">分割ファイル出力先フォルダパス</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData DivideEventHandler(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            // Unlike the other handlers, this one has no catch block; exceptions reach the caller
            // after the finally block logs the exit.
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DivideEventHandler"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                if (this.PreviewDataCache.SelectedPages != null)
                {
                    // Only the first selected page number is passed to DividePdf; further selected
                    // pages are ignored. The selection must hold at least one entry, or the index
                    // throws.
                    resultData = m_pdfEditor.DividePdf(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath, this.PreviewDataCache.SelectedPages[0]);
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DivideEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// PDF新規作成イベントハンドラです。
        /// </summary>
        /// <param name="i_targetFilePath">抽出対象ファイルパス</param>
        /// <param name="i_cacheFilePath">抽出ファイル出力先パス</param>
        /// <param name="i_cacheFolderPath">抽出ファイル出力先フォルダパス</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData ExtractEventHandler(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExtractEventHandler"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                // Extract and Copy below pass the whole cached selection, which may be null;
                // neither checks it before calling the editor.
                resultData = m_pdfEditor.ExtractPdf(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath, this.PreviewDataCache.SelectedPages);

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExtractEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// PDFコピーイベントハンドラです。
        /// </summary>
        /// <param name="i_targetFilePath">コピー対象ファイルパス</param>
        /// <param name="i_cacheFilePath">コピーファイル出力先パス</param>
        /// <param name="i_cacheFolderPath">コピーファイル出力先フォルダパス</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData CopyEventHandler(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CopyEventHandler"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);

                resultData = m_pdfEditor.CopyPdf(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath, this.PreviewDataCache.SelectedPages);

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CopyEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// PDFページ削除イベントハンドラです。
        /// </summary>
        /// <param name="i_targetFilePath">ページ削除対象ファイルパス</param>
        /// <param name="i_cacheFilePath">ページ削除ファイル出力先パス</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData DeleteEventHandler(string i_targetFilePath, string i_cacheFilePath)
        {
            // The result starts as Failure, so a null selection returns Failure without calling
            // the editor.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_targetFilePath, i_cacheFilePath);

                if (this.PreviewDataCache.SelectedPages != null)
                {
                    var selectedPages = this.PreviewDataCache.SelectedPages;
                    resultData = m_pdfEditor.DeletePdf(i_targetFilePath, i_cacheFilePath, selectedPages);
                    if (resultData.Result == DtResultType.Success)
                    {
                        // 削除PDF用の処理
                        var previewData = this.ThumbnailViewer.PreviewData;
                        // The thumbnail viewer is reached through its property, which can create
                        // the window. Undo history is recorded only in edit preview with data
                        // present; outside edit preview a successful delete leaves the history
                        // unchanged.
                        var showPreviewData = this.ThumbnailViewer.ShowPreviewData;
                        if (previewData != null && previewData.IsEditPreview && showPreviewData != null)
                        {
                            IList<CDtPreviewItemData> previewItemList = new List<CDtPreviewItemData>();
                            IList<Size> sizeList = new List<Size>();
                            foreach (int id in selectedPages)
                            {
                                // Selected pages are 1-based page numbers, hence id - 1. The items
                                // and sizes are copied before the UI removes them, so an undo can
                                // reinsert exactly the same objects.
                                previewItemList.Add(this.ThumbnailViewer.PreviewData.PreviewInfoList[id - 1]);
                                sizeList.Add(this.ThumbnailViewer.SizeList[id - 1]);
                            }

                            // The thumbnail lists are patched only after the PDF edit succeeded;
                            // if the patch fails, its result replaces the editor's Success and no
                            // undo entry is recorded.
                            var updateResultData = this.updateMainWindowAfterDeletePages(selectedPages);

                            if (DtResultType.Success.Equals(updateResultData.Result))
                            {
                                CDtUndoRedoData undoData = new CDtUndoRedoData();
                                undoData.EditType = DtEditType.DeletePages;
                                undoData.SetTargetPages(selectedPages);
                                undoData.SetPreviewItemDataList(previewItemList);
                                undoData.SetSizeList(sizeList);
                                // The thumbnail zoom at delete time is stored so an undo can tell
                                // whether the saved images need rescaling.
                                undoData.Zoom = showPreviewData.ThumbnailZoom;
                                if (m_undoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                                {
                                    // Trims the list to 11 entries before the insert keeps it at
                                    // the capacity of 12. Example: with 12 entries the loop runs
                                    // 12 + 1 - 12 = 1 time and removes index 11, the oldest entry;
                                    // the insert then brings the count back to 12.
                                    for (int i = m_undoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                                    {
                                        m_undoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                                    }
                                }

                                // The newest entry is always at index 0, where Undo takes it from.
                                // A new edit clears the redo list, because redo entries no longer
                                // apply after the document has changed.
                                m_undoDataList.Insert(0, undoData);
                                m_redoDataList.Clear();
                                this.updateUndoRedoType();
                            }
                            else
                            {
                                resultData = updateResultData;
                            }
                        }
                    }
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// PDFドキュメント全体選択イベントハンドラです。
        /// </summary>
        public void SelectDocumentAll()
        {
            // Select-all applies only while the thumbnail viewer is active; in page mode the call
            // does nothing. Errors are logged and swallowed.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SelectDocumentAll"));

                if (this.PreviewDataCache != null)
                {
                    if (DtPreviewViewerType.ThumbnailPreview == this.PreviewDataCache.PreviewViewerType)
                    {
                        this.ThumbnailViewer.SelectDocumentAll();
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SelectDocumentAll"));
            }
        }

        /// <summary>
        /// PDF回転イベントハンドラです。
        /// </summary>
        /// <param name="i_pageIndexes">対象ページ</param>
        /// <param name="i_angle">回転角</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData RotateEventHandler(IList<int> i_pageIndexes, DtRotateAngle i_angle)
        {
            // Rotation is applied only in edit preview and only when the PDF editor still exists;
            // otherwise the initial Failure is returned without any change.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RotateEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_pageIndexes, i_angle);

                CDtPreviewData previewData = this.ThumbnailViewer.PreviewData;
                if (m_pdfEditor != null && previewData != null && previewData.IsEditPreview)
                {
                    try
                    {
                        // Thumbnail image creation is stopped before the PDF is rotated and
                        // restarted afterwards on the normal path. If an exception is thrown in
                        // between, the restart is skipped and the result becomes Failure.
                        this.ThumbnailViewer.PreviewPanel.DeadStopCreatingImage();
                        resultData = m_pdfEditor.RotatePagePdf(i_pageIndexes, i_angle);
                        if (resultData.Result == DtResultType.Success)
                        {
                            // i_pageIndexes are used as zero-based positions in the thumbnail item
                            // list. Passing false leaves the current selection as it is, whereas
                            // undo and redo reselect the rotated pages.
                            var updateResultData = this.updateMainWindowAfterRotatePages(previewData, i_pageIndexes, i_angle, false);

                            if (DtResultType.Success.Equals(updateResultData.Result))
                            {
                                CDtUndoRedoData undoData = new CDtUndoRedoData();
                                undoData.EditType = DtEditType.RotatePages;
                                undoData.SetTargetPages(i_pageIndexes);
                                // Only the pages and the angle are stored; undo computes the
                                // opposite rotation from them.
                                undoData.RotateAngle = i_angle;
                                if (m_undoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                                {
                                    for (int i = m_undoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                                    {
                                        m_undoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                                    }
                                }

                                m_undoDataList.Insert(0, undoData);
                                m_redoDataList.Clear();
                                this.updateUndoRedoType();
                            }
                            else
                            {
                                resultData = updateResultData;
                            }
                        }

                        this.ThumbnailViewer.PreviewPanel.StartCreatingImage();
                    }
                    catch (Exception exp)
                    {
                        CDtDefines.Logger.LogErrorException(exp);
                        resultData.Result = DtResultType.Failure;
                    }
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RotateEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// ページ移動イベントハンドラです。
        /// </summary>
        /// <param name="i_targetPage">対象ページ</param>
        /// <param name="i_isBefore">対象ページの前後</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData MovePagesEventHandler(int i_targetPage, bool i_isBefore)
        {
            // The move itself runs on a background worker. The method returns as soon as the
            // worker starts, before the move has completed.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("MovePagesEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_targetPage, i_isBefore);

                if (this.PreviewDataCache.SelectedPages != null)
                {
                    IList<int> seletedPages = this.PreviewDataCache.SelectedPages;
                    // The selection is copied into a local before the worker starts, so the worker
                    // moves the pages that were selected at the time of the call.
                    executeMovePagesBackgroundWorker((i_sender, i_e) =>
                    {
                        // This lambda runs on a worker thread. updateMainWindowAfterMovePages
                        // marshals its UI changes to the browser-preview dispatcher with a
                        // synchronous Invoke, so the list updates finish before the undo entry is
                        // recorded.
                        resultData = m_pdfEditor.MovePages(seletedPages, i_targetPage, i_isBefore);

                        if (DtResultType.Success.Equals(resultData.Result))
                        {
                            // false keeps the thumbnail items control's own selection; the method
                            // still records the moved pages as the selection in both caches.
                            var updateResultData = this.updateMainWindowAfterMovePages(seletedPages, i_targetPage, i_isBefore, false);

                            if (DtResultType.Success.Equals(updateResultData.Result))
                            {
                                CDtUndoRedoData undoData = new CDtUndoRedoData();
                                undoData.EditType = DtEditType.MovePages;
                                undoData.SetTargetPages(seletedPages);
                                undoData.InsertPage = i_targetPage;
                                undoData.IsBefore = i_isBefore;
                                if (m_undoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                                {
                                    for (int i = m_undoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                                    {
                                        m_undoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                                    }
                                }

                                m_undoDataList.Insert(0, undoData);
                                m_redoDataList.Clear();
                                this.updateUndoRedoType();
                            }
                            else
                            {
                                resultData = updateResultData;
                            }
                        }

                        // A failed move shows an error message and then ends edit mode without
                        // asking to save, so the preview does not stay open on a document whose
                        // state is uncertain.
                        if (DtResultType.Failure.Equals(resultData.Result))
                        {
                            // エラーメッセージ表示
                            CDtMessageData errorMessage = CDtMessageBoxHelper.GetMessageData("MG_PRV_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            CDtBrowserMessageBoxHelper.ShowMessageBox(MainWindow, errorMessage);

                            // プレビューウィンドウを閉じる
                            CDtPreviewEditArgs closeEditArgs = new CDtPreviewEditArgs();
                            closeEditArgs.EditType = DtPreviewEditType.EditEnd;
                            closeEditArgs.IsConfirmSaveMessage = false;
                            CDtBrowserProcessManager.Edit(closeEditArgs);
                        }
                    });
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("MovePagesEventHandler"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// ページ逆順イベントハンドラです。
        /// </summary>
        /// <returns>処理結果</returns>
        public CDtIpcResultData ReversePagesEventHandler()
        {
            // Reversal ignores the selection. It needs no undo data beyond its type, because undo
            // runs the same reverse update again, and reversing twice restores the original order.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ReversePagesEventHandler"));

                resultData = m_pdfEditor.ReversePages();
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    var updateResultData = this.updateMainWindowAfterReversePages();

                    if (DtResultType.Success.Equals(updateResultData.Result))
                    {
                        CDtUndoRedoData undoData = new CDtUndoRedoData();
                        undoData.EditType = DtEditType.ReversePages;
                        if (m_undoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                        {
                            for (int i = m_undoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                            {
                                m_undoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                            }
                        }

                        m_undoDataList.Insert(0, undoData);
                        m_redoDataList.Clear();
                        this.updateUndoRedoType();
                    }
                    else
                    {
                        resultData = updateResultData;
                    }
                }

                // As with a failed move, any failure, from the editor or from the UI update, shows
                // an error and ends edit mode without a save prompt.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    // エラーメッセージ表示
                    CDtMessageData errorMessage = CDtMessageBoxHelper.GetMessageData("MG_PRV_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(MainWindow, errorMessage);

                    // プレビューウィンドウを閉じる
                    CDtPreviewEditArgs closeEditArgs = new CDtPreviewEditArgs();
                    closeEditArgs.EditType = DtPreviewEditType.EditEnd;
                    closeEditArgs.IsConfirmSaveMessage = false;
                    CDtBrowserProcessManager.Edit(closeEditArgs);
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ReversePagesEventHandler"), "Return = {0}", resultData);
            }
        }
        
        /// <summary>
        /// ページ書き出しイベントハンドラです。
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_cacheFilePath">書き出しファイル出力元パス</param>
        /// <param name="i_exportFolderPath">書き出し先ディレクトリ</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData ExportPagesEventHandler(string i_libraryFilePath, string i_cacheFilePath, string i_exportFolderPath)
        {
            // By default the export file name is the file-name part of the cache path; for
            // example, a cache path ending in page.pdf exports as page.pdf.
            return this.ExportPagesEventHandler(i_libraryFilePath, i_cacheFilePath, i_exportFolderPath, Path.GetFileName(i_cacheFilePath));
        }

        /// <summary>
        /// ページ書き出しイベントハンドラです。
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_cacheFilePath">書き出しファイル出力元パス</param>
        /// <param name="i_exportFolderPath">書き出し先ディレクトリ</param>
        /// <param name="i_exportFileName">ファイル名</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData ExportPagesEventHandler(string i_libraryFilePath, string i_cacheFilePath, string i_exportFolderPath, string i_exportFileName)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportPagesEventHandler"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_libraryFilePath, i_cacheFilePath, i_exportFolderPath);

                // A null selection returns the initial Failure without calling the editor.
                if (this.PreviewDataCache.SelectedPages != null)
                {
                    resultData = m_pdfEditor.ExportPages(i_libraryFilePath, i_cacheFilePath, i_exportFolderPath, i_exportFileName, this.PreviewDataCache.SelectedPages);
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExportPagesEventHandler"), "Return = {0}", resultData);
            }
        }
        
        /// <summary>
        /// 直前の状態に戻すイベントハンドラです。
        /// </summary>
        /// <returns>処理結果</returns>
        public CDtIpcResultData Undo()
        {
            // Takes the newest undo entry, asks the PDF editor to undo, then reverses the
            // thumbnail changes recorded in that entry. On success the entry moves to the front of
            // the redo list.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Undo"));

                if (m_undoDataList.Count > 0)
                {
                    CDtUndoRedoData undoData = m_undoDataList[0];
                    if (undoData != null)
                    {
                        // The entry is removed before the editor runs. If the editor or the UI
                        // update fails, it is in neither list afterwards and cannot be undone or
                        // redone again.
                        m_undoDataList.Remove(undoData);
                        resultData = m_pdfEditor.Undo();
                        if (DtResultType.Success.Equals(resultData.Result))
                        {
                            var updateResultData = this.updateMainWindowUndo(undoData);

                            if (DtResultType.Success.Equals(updateResultData.Result))
                            {
                                // Same capacity rule as the undo list: at 12 entries the oldest at
                                // index 11 is dropped before the new entry is inserted at index 0.
                                if (m_redoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                                {
                                    for (int i = m_redoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                                    {
                                        m_redoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                                    }
                                }

                                m_redoDataList.Insert(0, undoData);
                                this.updateUndoRedoType();
                                // DetailData carries the new undo/redo state so the caller can
                                // update its buttons without a separate query.
                                resultData.DetailData = m_undoRedoType;
                            }
                            else
                            {
                                resultData = updateResultData;
                            }
                        }
                    }
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Undo"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// 直後の状態にやり直すイベントハンドラです。
        /// </summary>
        /// <returns>処理結果</returns>
        public CDtIpcResultData Redo()
        {
            // Mirror of Undo: takes the newest redo entry, asks the editor to redo, replays the
            // change in the thumbnail lists, and on success pushes the entry back onto the front
            // of the undo list under the same capacity rule.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Redo"));

                if (m_redoDataList.Count > 0)
                {
                    CDtUndoRedoData redoData = m_redoDataList[0];
                    if (redoData != null)
                    {
                        m_redoDataList.Remove(redoData);
                        resultData = m_pdfEditor.Redo();
                        if (DtResultType.Success.Equals(resultData.Result))
                        {
                            var updateResultData = this.updateMainWindowRedo(redoData);

                            if (DtResultType.Success.Equals(updateResultData.Result))
                            {
                                if (m_undoDataList.Count >= UNDO_REDO_LIST_CAPACITY)
                                {
                                    for (int i = m_undoDataList.Count + 1 - UNDO_REDO_LIST_CAPACITY; i > 0; i--)
                                    {
                                        m_undoDataList.RemoveAt(UNDO_REDO_LIST_CAPACITY - 1);
                                    }
                                }

                                m_undoDataList.Insert(0, redoData);
                                this.updateUndoRedoType();
                                resultData.DetailData = m_undoRedoType;
                            }
                            else
                            {
                                resultData = updateResultData;
                            }
                        }
                    }
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Redo"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// 編集プレビュー開始イベントハンドラです。
        /// </summary>
        /// <param name="i_editPreviewInformation">編集プレビュー情報</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData EditStart(CDtEditPreviewInfomation i_editPreviewInformation)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("EditStart"), "Argument1 = {0}", i_editPreviewInformation != null ? i_editPreviewInformation.ToString() : null);

                // Passes straight through to the PDF editor; no undo history or preview state is
                // touched here.
                resultData = m_pdfEditor.EditStart(i_editPreviewInformation);

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("EditStart"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// 編集イベントハンドラです。
        /// </summary>
        /// <param name="i_previewEditType">編集種別</param>
        /// <param name="i_browserProcessExists">ブラウザが存在するかどうかを表す値です。</param>
        /// <returns>処理結果</returns>
        public CDtIpcResultData Edit(DtPreviewEditType i_previewEditType, bool i_browserProcessExists)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Edit"), "Argument1 = {0} : Argument2 = {1}", i_previewEditType, i_browserProcessExists);

                // Both histories are cleared only when the editor reports success, so the undo and
                // redo entries of an edit session do not outlive it; a failed edit keeps them.
                resultData = m_pdfEditor.Edit(i_previewEditType, i_browserProcessExists);

                if (DtResultType.Success.Equals(resultData.Result))
                {
                    m_undoDataList.Clear();
                    m_redoDataList.Clear();
                    this.updateUndoRedoType();
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Edit"), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// ブラウザとプレビュー編集終了を閉じるハンドラです。
        /// </summary>
        public void CloseBrowserAndPreviewEditEnd()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseBrowserAndPreviewEditEnd"));

                // Only IsClose is set on the arguments; the browser process manager decides what
                // closing means. Errors are logged and not returned.
                CDtPreviewEditArgs previewEditArgs = new CDtPreviewEditArgs();
                previewEditArgs.IsClose = true;
                CDtBrowserProcessManager.Edit(previewEditArgs);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CloseBrowserAndPreviewEditEnd"));
            }
        }

        /// <summary>
        /// 選択中のページにスクロールします。
        /// </summary>
        public void ScrollToSelectPage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ScrollToSelectPage"));

                // ブラウザプレビュー表示スレッドでない場合は表示処理を抜ける
                CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.BeginInvoke(
                    new Action(() =>
                    {
                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        if (this.ThumbnailViewer.PreviewData?.IsEditPreview ?? false)
                        {
                            Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                        }
                    }));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ScrollToSelectPage"));
            }
        }

        /// <summary>
        /// 指定するWindowの子Windowにを行います。
        /// </summary>
        /// <param name="i_wndHandle">親に設定するウインドウのWindowハンドル</param>
        /// <param name="previewWndHandle">子に設定するウインドウのWindowハンドル</param>
        private static void setParent(IntPtr i_wndHandle, IntPtr previewWndHandle)
        {
            // The window is re-parented first and its style is changed afterwards. Popup and child
            // styles are mutually exclusive, so the popup bit has to be replaced for the window to
            // behave as an embedded child.
            NativeMethods.SetParent(previewWndHandle, i_wndHandle);

            // A 4-byte IntPtr means a 32-bit process, which uses the Get/SetWindowLong pair;
            // 64-bit processes use the pointer-sized variants.
            if (IntPtr.Size == 4)
            {
                // The mask 0x7FFFFFFF clears only the top bit, which is the popup style; for
                // example a style of 0x80000000 becomes 0 and then gains WS_CHILD. Every other
                // style bit is kept.
                long windowStyleValue = NativeMethods.GetWindowLong(previewWndHandle, GWL.GWL_STYLE);

                // ポップアップスタイルを外して子ウィンドウスタイルを設定する
                windowStyleValue = (windowStyleValue & 0x7FFFFFFFL) | (long)WS.WS_CHILD;

                int result = NativeMethods.SetWindowLong(previewWndHandle, GWL.GWL_STYLE, (int)windowStyleValue);
                // SetWindowLong returns the previous style, so 0 may mean failure or simply a
                // previous style of zero. It is only logged and never treated as an error.
                if (result == 0)
                {
                    CDtDefines.Logger.LogComment(1, "The return value of SetWindowLong is 0.");
                }
            }
            else
            {
                IntPtr windowStyleValue = NativeMethods.GetWindowLongPtr(previewWndHandle, GWL.GWL_STYLE);

                // ポップアップスタイルを外して子ウィンドウスタイルを設定する
                windowStyleValue = (IntPtr)((windowStyleValue.ToInt64() & 0x7FFFFFFFL) | (long)WS.WS_CHILD);

                // Same mask and child bit on the 64-bit path; the style is passed as Int64. A zero
                // return is likewise only logged.
                IntPtr result = NativeMethods.SetWindowLongPtr(previewWndHandle, GWL.GWL_STYLE, windowStyleValue.ToInt64());
                if (result == IntPtr.Zero)
                {
                    CDtDefines.Logger.LogComment(1, "The return value of SetWindowLongPtr is 0.");
                }
            }
        }

        /// <summary>
        /// 表示倍率選択ボタンにフォーカスをセットする
        /// </summary>
        /// <param name="i_previewPaneToolBar">コントロールツールバー</param>
        private static void setFocusZoomButton(CDtPreviewPaneToolBar i_previewPaneToolBar)
        {
            // Focuses the zoom button and then checks whether the routed Zoom command can execute.
            // With no explicit target, a WPF routed command's CanExecute is evaluated from the
            // current keyboard focus, so a failed focus shows up as false.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewManager." + CIwLogger.GetMethodName("setFocusZoomButton"));

                i_previewPaneToolBar.SetFocusZoomButton();

                if (!NavigationCommands.Zoom.CanExecute(null, null))
                {
                    CDtDefines.Logger.LogComment(15, "NavigationCommands.Zoom.CanExecute is False. at {0}", "CDtEditorPreviewManager." + CIwLogger.GetMethodName("setFocusZoomButton"));

                    // Retries up to 21 times inside the loop after the first attempt. The counter
                    // reaches 21 on the twenty-first retry, the break is taken, and a log entry
                    // records the failure; the caller still executes the command.
                    int retryResetCnt = 0;
                    do
                    {
                        i_previewPaneToolBar.SetFocusZoomButton();
                        retryResetCnt++;
                        if (retryResetCnt > 20)
                        {
                            CDtDefines.Logger.LogComment(15, "SetFocusZoomButton Failed. at {0}", "CDtEditorPreviewManager." + CIwLogger.GetMethodName("setFocusZoomButton"));
                            break;
                        }
                    } while (!NavigationCommands.Zoom.CanExecute(null, null));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewManager." + CIwLogger.GetMethodName("setFocusZoomButton"));
            }
        }
        
        /// <summary>
        /// ビューワに関係する表示設定状態を確認する
        /// </summary>
        /// <param name="i_previewViewerType">PreviewViewerType</param>
        /// <returns>表示設定が変更されているかどうかを表す値です。</returns>
        private bool checkDisplaySettingsChanged(DtPreviewViewerType i_previewViewerType)
        {
            // The comparison uses exact double equality against the values recorded at window
            // creation. Any viewer type other than PagePreview or ThumbnailPreview reports no
            // change.
            bool isDisplaySettingsChanged = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("checkDisplaySettingsChanged"), "Argument1 = {0}", i_previewViewerType);

                double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
                double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
                double virtualScreenHeight = SystemParameters.VirtualScreenHeight;
                double virtualScreenWidth = SystemParameters.VirtualScreenWidth;

                if (DtPreviewViewerType.PagePreview.Equals(i_previewViewerType))
                {
                    // All four metrics count; for example, attaching a second monitor changes the
                    // virtual screen width even if the primary screen stays the same, and that
                    // alone triggers a rebuild.
                    if (m_virtualScreenHeightForPageViewer != virtualScreenHeight || m_virtualScreenWidthForPageViewer != virtualScreenWidth || m_primaryScreenHeightForPageViewer != primaryScreenHeight || m_primaryScreenWidthForPageViewer != primaryScreenWidth)
                    {
                        isDisplaySettingsChanged = true;
                    }
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(i_previewViewerType))
                {
                    if (m_virtualScreenHeightForThumbnailViewer != virtualScreenHeight || m_virtualScreenWidthForThumbnailViewer != virtualScreenWidth || m_primaryScreenHeightForThumbnailViewer != primaryScreenHeight || m_primaryScreenWidthForThumbnailViewer != primaryScreenWidth)
                    {
                        isDisplaySettingsChanged = true;
                    }
                }

                return isDisplaySettingsChanged;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("checkDisplaySettingsChanged"), "Return = {0}", isDisplaySettingsChanged);
            }
        }
        
        /// <summary>
        /// ページサイズをセットする
        /// </summary>
        /// <param name="i_wrapper">DesktopDocumentModel</param>
        /// <param name="io_showPreviewData">CDtPreviewData</param>
        /// <returns>一つでもプレビュー可能な状態であるかどうかを表す値です。</returns>
        private bool setAllPageSize(CDtDesktopDocumentModelWrapper i_wrapper, CDtShowPreviewData io_showPreviewData)
        {
            // Measures every page, keeps the measurements in the request, and sets both viewers'
            // maximum zoom from the largest supportable page. It returns false on cancel or when
            // no page is supportable.
            IList<Size> allPageSize = this.ModelWrapperManager.GetAllPageSize(i_wrapper, DtDocumentUsageMode.Preview, this.PreviewCancelRequest || io_showPreviewData.PreviewCancelRequest);
            // The cancel state is checked again after the measurement, because GetAllPageSize only
            // received the value it had when the call began.
            if (this.PreviewCancelRequest || io_showPreviewData.PreviewCancelRequest)
            {
                return false;
            }

            bool isSupportablePage = false;
            double maxSizeTemp = 0;
            int pageno = 0;
            IList<Size> tempAllPageSize = new List<Size>(allPageSize.Count);
            IList<int> supportablePages = new Collection<int>();

            foreach (Size size in allPageSize)
            {
                // The longer side of each page decides whether it is supportable; for example a
                // landscape page of 842 by 595 is tested with 842. pageno is zero-based.
                var treatPageSize = Math.Max(size.Width, size.Height);
                if (CDtEditorPreviewUtility.IsSupportablePageSize(i_wrapper, treatPageSize, pageno))
                {
                    isSupportablePage = true;
                    maxSizeTemp = Math.Max(treatPageSize, maxSizeTemp);
                    supportablePages.Add(pageno);
                }
                
                // CanvasDivWidthまたはCanvasDivHeightは整数値であることが要求される。
                // そのため切り上げして整数値へ変換を行う。
                Size pageSize = new Size(Math.Ceiling(size.Width), Math.Ceiling(size.Height));
                // Example: a page measured at 595.3 by 841.9 is stored as 596 by 842. Every page
                // is stored in order, supportable or not, so list indexes keep matching page
                // positions.
                tempAllPageSize.Add(pageSize);
                pageno++;
            }

            io_showPreviewData.SetAllPageSize(tempAllPageSize);
            io_showPreviewData.SetSupportablePages(supportablePages);
            // The sticky-note flag is reset here and set again only by setStickyNotePageSize, so a
            // thumbnail request never keeps the value of an earlier page request.
            io_showPreviewData.ExistOutsideStickyNote = false;

            if (io_showPreviewData.PreviewViewerType == DtPreviewViewerType.PagePreview)
            {
                setStickyNotePageSize(i_wrapper, io_showPreviewData);
            }

            if (isSupportablePage)
            {
                // The zoom ceiling comes from the largest supportable side across all pages. The
                // page viewer gets it unconditionally, and both viewers' toolbars are reached
                // through the lazily creating properties.
                int maxZoomRate = CDtBrowserUtility.GetPreviewMaxZoomRate(maxSizeTemp);
                this.PageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate = maxZoomRate;

                var oldThumbnailViewerMaxZoom = this.ThumbnailViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                this.ThumbnailViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate = maxZoomRate;
                // The browser process is told about the new maximum only when the thumbnail
                // viewer's value actually changed.
                if (oldThumbnailViewerMaxZoom != this.ThumbnailViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate)
                {
                    // MaxZoom値が変化してなければ更新しない
                    CDtBrowserProcessManager.UpdateProperty(this.ThumbnailViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate);
                }

                if (io_showPreviewData.PreviewViewerType == DtPreviewViewerType.PagePreview)
                {
                    // In page mode, sticky notes placed outside the page can lower the ceiling
                    // further, which is why this runs after the general maximum has been set.
                    this.updatePagePreviewMaxZoomRate(io_showPreviewData);
                }
            }

            return isSupportablePage;
        }

        /// <summary>
        /// ステッキーノートのページサイズをセットする
        /// </summary>
        /// <param name="i_wrapper">DesktopDocumentModel</param>
        /// <param name="io_showPreviewData">CDtPreviewData</param>
        private static void setStickyNotePageSize(CDtDesktopDocumentModelWrapper i_wrapper, CDtShowPreviewData io_showPreviewData)
        {
            // Depends on TotalPage being set first; ShowPreview sets it before calling
            // setAllPageSize. Pages are queried 1-based, and pages without data get Size.Empty and
            // the origin, so list index i - 1 always belongs to page i.
            io_showPreviewData.ExistOutsideStickyNote = false;
            bool existOutsideStickyNote = i_wrapper.ExistOutsideStickyNoteInDocument();
            if (existOutsideStickyNote)
            {
                // ドキュメント内のする箇所情報のうち、いずれか1つのページの箇所情報にページ外に貼られたステッキーノートがあるか
                List<Size> stickyNotePageSize = new List<Size>();
                List<Point> pageLocation = new List<Point>();
                for (int i = 1; i <= io_showPreviewData.TotalPage; i++)
                {
                    var stickyNotePagePreviewImageData = i_wrapper.GetStickyNotePreviewPageData(i);
                    if (stickyNotePagePreviewImageData != null)
                    {
                        stickyNotePageSize.Add(stickyNotePagePreviewImageData.StickyNotePageSize);
                        pageLocation.Add(stickyNotePagePreviewImageData.OriginalPageBounds.Location);
                    }
                    else
                    {
                        stickyNotePageSize.Add(Size.Empty);
                        pageLocation.Add(new Point());
                    }
                }

                io_showPreviewData.SetStickyNotePageSize(stickyNotePageSize);
                io_showPreviewData.SetPageLocation(pageLocation);
                io_showPreviewData.ExistOutsideStickyNote = existOutsideStickyNote;
            }
        }

        /// <summary>
        /// プレビューペインの最大表示倍率を更新
        /// </summary>
        /// <param name="i_showPreviewData">ShowPreviewDataXmlFileData</param>
        private void updatePagePreviewMaxZoomRate(CDtShowPreviewData i_showPreviewData)
        {
            // 用紙サイズ、ステッキーノートのサイズによって最大表示倍率を変更する必要がある
            if (i_showPreviewData.ExistOutsideStickyNote)
            {
                // The ceiling can only go down here. Example: with a current maximum of 400, a
                // sticky-note extent that maps to 200 lowers it to 200 and notifies the browser
                // process; one that maps to 800 leaves 400 in place.
                double maxStickyNotePageLength = i_showPreviewData.GetMaxStickyNotePageLength();
                int maxZoomRate = CDtBrowserUtility.GetPreviewMaxZoomRate(maxStickyNotePageLength);
                int beforeMaxZoomRate = this.PageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                if (maxZoomRate < beforeMaxZoomRate)
                {
                    this.PageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate = maxZoomRate;
                    CDtBrowserProcessManager.UpdateProperty(maxZoomRate);
                }
            }
        }

        /// <summary>
        /// ページ移動処理をBackgroundWorkerで実行します
        /// </summary>
        /// <param name="i_doWorkEventHandler">DoWorkイベントハンドラ</param>
        private static void executeMovePagesBackgroundWorker(DoWorkEventHandler i_doWorkEventHandler)
        {
            // Runs the move handler on a BackgroundWorker and shows a wait cursor in both the
            // preview window and the browser until it completes. MainWindow is thread-static, so
            // the cursor changes affect the window stored for the calling thread.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewManager." + CIwLogger.GetMethodName("executeMovePagesBackgroundWorker"));
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += i_doWorkEventHandler;
                    // RunWorkerCompleted is raised on the synchronization context captured when
                    // RunWorkerAsync is called, which lets it reset both cursors on the starting
                    // thread.
                    backgroundWorker.RunWorkerCompleted += (i_sender, i_e) =>
                        {
                            MainWindow.Cursor = null;
                            CDtBrowserProcessManager.SetMouseCursor(null);
                        };

                    // The wait cursor is set right after the worker starts; the completion handler
                    // runs on the same thread, so it can clear the cursor only after this method
                    // has returned.
                    backgroundWorker.RunWorkerAsync();
                    MainWindow.Cursor = Cursors.Wait;
                    CDtBrowserProcessManager.SetMouseCursor(Cursors.Wait.ToString());
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught here; any other exception from setup
                // reaches MovePagesEventHandler, which has no catch block.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewManager." + CIwLogger.GetMethodName("executeMovePagesBackgroundWorker"));
            }
        }

        /// <summary>
        /// メインウインドウへ回転更新通知処理
        /// </summary>
        /// <param name="i_previewData">回転後の情報</param>
        /// <param name="i_pageIndexes">ページ情報</param>
        /// <param name="i_angle">回転角</param>
        /// <param name="i_isReselect">ページの再選択のため、回転選択ページの更新を行うかどうかを表す値です。</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowAfterRotatePages(CDtPreviewData i_previewData, IList<int> i_pageIndexes, DtRotateAngle i_angle, bool i_isReselect)
        {
            // Applies a rotation to the thumbnail items after the PDF edit, or for undo and redo.
            // Page indexes are zero-based positions in PreviewInfoList. Success is set after the
            // dispatcher call returns, and exceptions thrown inside it surface through Invoke into
            // the catch below.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null)
                {
                    // Invoke is synchronous. The item lists belong to the browser-preview
                    // dispatcher, so all reads and writes of them happen inside this action.
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (i_previewData != null && i_previewData.IsEditPreview)
                        {
                            // The preview panel is initialised on demand, because the item lists
                            // and sizes it manages must exist before they are edited.
                            if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                            {
                                this.ThumbnailViewer.InitializePreviewPanel();
                            }

                            List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();
                            foreach (int pageIndex in i_pageIndexes)
                            {
                                CDtPreviewItemData previewItemData = i_previewData.PreviewInfoList[pageIndex];
                                if (DtRotateAngle.Rotate90 == i_angle || DtRotateAngle.Rotate270 == i_angle)
                                {
                                    // A quarter turn swaps width and height everywhere. Example: a
                                    // 100 by 140 image becomes 140 by 100, and the item size is
                                    // that swapped image size plus the top/bottom and left/right
                                    // margins. The margin is recomputed before the swap.
                                    Size imageSize = previewItemData.ImageInformation.ImageSize;
                                    Size originalSize = previewItemData.ImageInformation.OriginalImageSizeWithoutFrame;
                                    double selectablePageHeight = previewItemData.SelectablePageList[0].Height;
                                    double selectablePageWidth = previewItemData.SelectablePageList[0].Width;
                                    Rect divisionArea = previewItemData.SelectablePageList[0].DivisionArea;

                                    previewItemData.Margin = CDtEditorPreviewUtility.DetermineLayoutMargin(previewItemData.ImageInformation);
                                    previewItemData.ImageInformation.ImageSize = new Size(imageSize.Height, imageSize.Width);
                                    previewItemData.ImageInformation.OriginalImageSizeWithoutFrame = new Size(originalSize.Height, originalSize.Width);
                                    previewItemData.Height = i_previewData.PreviewInfoList[pageIndex].ImageInformation.ImageSize.Height;
                                    previewItemData.Width = i_previewData.PreviewInfoList[pageIndex].ImageInformation.ImageSize.Width;
                                    previewItemData.SelectablePageList[0].Width = selectablePageHeight;
                                    previewItemData.SelectablePageList[0].Height = selectablePageWidth;
                                    previewItemData.SelectablePageList[0].DivisionArea = Rect.Offset(divisionArea, 0, 0);
                                    previewItemData.Height += previewItemData.Margin.Top + previewItemData.Margin.Bottom;
                                    previewItemData.Width += previewItemData.Margin.Left + previewItemData.Margin.Right;

                                    // The size list is kept parallel to PreviewInfoList by index,
                                    // so it has to be swapped at the same position.
                                    this.ThumbnailViewer.SizeList[pageIndex] = new Size(this.ThumbnailViewer.SizeList[pageIndex].Height, this.ThumbnailViewer.SizeList[pageIndex].Width);
                                }

                                // Rotate90 adds 90 and Rotate180 adds 180. Rotate270 adds 270, which
                                // equals -90 modulo 360.
                                if (DtRotateAngle.Rotate90 == i_angle)
                                {
                                    previewItemData.Angle += 90;
                                }
                                else if (DtRotateAngle.Rotate180 == i_angle)
                                {
                                    previewItemData.Angle += 180;
                                }
                                else if (DtRotateAngle.Rotate270 == i_angle)
                                {
                                    previewItemData.Angle += 270;
                                }

                                // This keeps the angle within 0 to 359. Example: an item at 270
                                // rotated Rotate270 reaches 540 and is stored as 180.
                                previewItemData.Angle = previewItemData.Angle % 360;

                                // Only items never rendered, or whose rendering failed, are queued
                                // for a new image; items already rendered are left as they are.
                                if (!previewItemData.IsUpdated || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure))
                                {
                                    CDtImageInformation updateInfo = previewItemData.ImageInformation.Clone();
                                    updateInfoList.Add(updateInfo);
                                }
                            }

                            if (updateInfoList.Count > 0)
                            {
                                CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                                imageUpdateInformation.InformationList = updateInfoList;
                                // A single UpdatePreview call renders all queued items together,
                                // using cloned image information.
                                this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                            }

                            if (i_isReselect)
                            {
                                IList<int> selectedPage = new List<int>();
                                CDtPreviewItemsControl.UnSelectAll(false);
                                foreach (int pageIndex in i_pageIndexes)
                                {
                                    // When reselecting, the rotated pages become the selection;
                                    // selection calls use zero-based indexes, while the cached
                                    // selection stores page numbers, hence pageIndex + 1.
                                    CDtPreviewItemsControl.Select(pageIndex);
                                    selectedPage.Add(pageIndex + 1);
                                }

                                this.PreviewDataCache.SetSelectedPages(selectedPage);
                                this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(selectedPage);
                            }

                            // The visible range is refreshed and keyboard focus returns to the
                            // preview area after any rotation, whether or not pages were
                            // reselected.
                            this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                            Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                        }
                    }));
                    resultData.Result = DtResultType.Success;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへページ移動更新通知処理
        /// </summary>
        /// <param name="i_sourcePages">移動元ページ</param>
        /// <param name="i_targetPage">移動先ページ</param>
        /// <param name="i_isBefore">対象ページの前後</param>
        /// <param name="i_isReselect">ページの再選択のため、移動対象ページの更新を行うかどうかを表す値です。</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowAfterMovePages(IList<int> i_sourcePages, int i_targetPage, bool i_isBefore, bool i_isReselect)
        {
            // Replays a page move in the thumbnail lists: removes the moved items and inserts them
            // as a block at the target position, then renumbers every item and selects the moved
            // pages.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null)
                {
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                        {
                            this.ThumbnailViewer.InitializePreviewPanel();
                        }

                        int targetPageIndex = 0;
                        IList<int> targetPages = new List<int>();
                        Dictionary<CDtPreviewItemData, Size> tempPreviewItemSizeInfoList = new Dictionary<CDtPreviewItemData, Size>();

                        // The converted list is used as zero-based positions into PreviewInfoList
                        // and SizeList.
                        IList<int> sourceIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_sourcePages);

                        foreach (int pageIndex in sourceIndexes)
                        {
                            // Items are keyed by object and their sizes kept with them. A page
                            // listed twice makes Dictionary.Add throw, which Invoke passes on to
                            // the catch below as Failure.
                            tempPreviewItemSizeInfoList.Add(this.ThumbnailViewer.PreviewData.PreviewInfoList[pageIndex], this.ThumbnailViewer.SizeList[pageIndex]);
                        }

                        // Example: with isBefore true and target page 5, the index is 4; target
                        // page 0 stays at index 0. With isBefore false, the target page number
                        // itself becomes the index, which is the slot after that page.
                        if (i_isBefore)
                        {
                            if (i_targetPage > 0)
                            {
                                targetPageIndex = i_targetPage - 1;
                            }
                            else
                            {
                                targetPageIndex = 0;
                            }
                        }
                        else
                        {
                            targetPageIndex = i_targetPage;
                        }

                        // Every removed item that sat before the target shifts the target left by
                        // one. Example: moving the items at positions 0 and 1 to index 4
                        // decrements the target twice, to 2.
                        foreach (CDtPreviewItemData previewItem in tempPreviewItemSizeInfoList.Keys)
                        {
                            int insertIndex = this.ThumbnailViewer.PreviewData.PreviewInfoList.IndexOf(previewItem);

                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Remove(previewItem);
                            this.ThumbnailViewer.SizeList.RemoveAt(insertIndex);

                            if (insertIndex < targetPageIndex)
                            {
                                targetPageIndex--;
                            }
                        }

                        if (targetPageIndex < 0)
                        {
                            targetPageIndex = 0;
                        }

                        // The items are reinserted as a block at consecutive positions; in the
                        // example they land at positions 2 and 3, so targetPages becomes pages 3
                        // and 4.
                        foreach (CDtPreviewItemData previewItem in tempPreviewItemSizeInfoList.Keys)
                        {
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Insert(targetPageIndex, previewItem);
                            this.ThumbnailViewer.SizeList.Insert(targetPageIndex, tempPreviewItemSizeInfoList[previewItem]);
                            targetPages.Add(targetPageIndex + 1);
                            targetPageIndex++;
                        }

                        List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();

                        // After any reordering, ID, ImageNo and the first selectable page's
                        // numbers are rewritten from the new position, so ID is zero-based and
                        // ImageNo is one-based.
                        for (int i = 0; i < this.ThumbnailViewer.PreviewData.PreviewInfoList.Count; i++)
                        {
                            CDtPreviewItemData previewItemData = this.ThumbnailViewer.PreviewData.PreviewInfoList[i];
                            previewItemData.ID = i;
                            previewItemData.ImageNo = i + 1;
                            previewItemData.ImageInformation.ImageNo = i + 1;
                            previewItemData.SelectablePageList[0].ID = i;
                            previewItemData.SelectablePageList[0].ImageNo = i + 1;
                            // Unlike the rotation update, only items inside the visible preview
                            // area are queued for a new image; the others are left to be rendered
                            // later.
                            if (((!previewItemData.IsUpdated) || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure)) && previewItemData.IsWithinPreviewArea)
                            {
                                CDtImageInformation updateInfo = this.ThumbnailViewer.PreviewData.PreviewInfoList[i].ImageInformation.Clone();
                                updateInfoList.Add(updateInfo);
                            }
                        }

                        if (updateInfoList.Count > 0)
                        {
                            CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                            imageUpdateInformation.InformationList = updateInfoList;
                            this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                        }

                        if (i_isReselect)
                        {
                            CDtPreviewItemsControl.UnSelectAll(false);
                            foreach (int id in targetPages)
                            {
                                CDtPreviewItemsControl.Select(id - 1);
                            }
                        }

                        // The moved pages become the selection in both the manager's cache and the
                        // thumbnail viewer's own data, so later edits act on them.
                        this.PreviewDataCache.SetSelectedPages(targetPages);
                        this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(targetPages);

                        // The current-page box shows a number only when exactly one page is
                        // selected; it is left blank for a multi-page move.
                        var currentPageNo = string.Empty;
                        if (targetPages.Count == 1)
                        {
                            currentPageNo = targetPages[0].ToString(Thread.CurrentThread.CurrentCulture);
                        }

                        this.ThumbnailViewer.m_controlToolBar.CurrentPageText.Text = currentPageNo;
                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                    }));
                    resultData.Result = DtResultType.Success;
                }
                else
                {
                    CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowAfterMovePages"));
                    resultData.Result = DtResultType.Failure;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへページ逆順更新通知処理
        /// </summary>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowAfterReversePages()
        {
            // Reverses the thumbnail order in place. Undo and redo call it too, because reversing
            // twice restores the original order.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null)
                {
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                        {
                            this.ThumbnailViewer.InitializePreviewPanel();
                        }

                        Dictionary<CDtPreviewItemData, Size> tempPreviewItemSizeInfoList = new Dictionary<CDtPreviewItemData, Size>();

                        // The dictionary is filled from the last item to the first, and its keys
                        // are then re-added in that order. Example: items A, B, C with their sizes
                        // become C, B, A.
                        for (int index = this.ThumbnailViewer.PreviewData.PreviewInfoList.Count - 1; index >= 0; index--)
                        {
                            tempPreviewItemSizeInfoList.Add(this.ThumbnailViewer.PreviewData.PreviewInfoList[index], this.ThumbnailViewer.SizeList[index]);
                        }

                        this.ThumbnailViewer.PreviewData.PreviewInfoList.Clear();
                        this.ThumbnailViewer.SizeList.Clear();

                        foreach (CDtPreviewItemData previewItem in tempPreviewItemSizeInfoList.Keys)
                        {
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Add(previewItem);
                            this.ThumbnailViewer.SizeList.Add(tempPreviewItemSizeInfoList[previewItem]);
                        }

                        List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();

                        for (int i = 0; i < this.ThumbnailViewer.PreviewData.PreviewInfoList.Count; i++)
                        {
                            CDtPreviewItemData previewItemData = this.ThumbnailViewer.PreviewData.PreviewInfoList[i];
                            previewItemData.ID = i;
                            previewItemData.ImageNo = i + 1;
                            previewItemData.ImageInformation.ImageNo = i + 1;
                            previewItemData.SelectablePageList[0].ID = i;
                            previewItemData.SelectablePageList[0].ImageNo = i + 1;
                            if (((!previewItemData.IsUpdated) || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure)) && previewItemData.IsWithinPreviewArea)
                            {
                                CDtImageInformation updateInfo = this.ThumbnailViewer.PreviewData.PreviewInfoList[i].ImageInformation.Clone();
                                updateInfoList.Add(updateInfo);
                            }
                        }

                        if (updateInfoList.Count > 0)
                        {
                            CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                            imageUpdateInformation.InformationList = updateInfoList;
                            this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                        }

                        // After reversal the first item is selected; this reads position 0, so the
                        // list must not be empty.
                        if (this.ThumbnailViewer.PreviewData.PreviewInfoList[0].SelectablePageList[0] != null)
                        {
                            CDtPreviewItemsControl.UnSelectAll(false);
                            CDtPreviewItemsControl.Select(this.ThumbnailViewer.PreviewData.PreviewInfoList[0].SelectablePageList[0]);
                        }

                        IList<int> targetPages = new List<int>() { 1 };
                        this.PreviewDataCache.SetSelectedPages(targetPages);
                        this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(targetPages);

                        var currentPageNo = string.Empty;
                        if (targetPages.Count == 1)
                        {
                            currentPageNo = targetPages[0].ToString(Thread.CurrentThread.CurrentCulture);
                        }

                        this.ThumbnailViewer.m_controlToolBar.CurrentPageText.Text = currentPageNo;
                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                    }));
                    resultData.Result = DtResultType.Success;
                }
                else
                {
                    CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowAfterReversePages"));
                    resultData.Result = DtResultType.Failure;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }
        /// <summary>
        /// メインウインドウへページ削除更新通知処理
        /// </summary>
        /// <param name="i_deletePages">削除ページ</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowAfterDeletePages(IList<int> i_deletePages)
        {
            // Removes the deleted pages from the thumbnail lists, selects a page next to the
            // deletion, and updates the total page count in both caches and in the toolbar label.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null && i_deletePages != null && i_deletePages.Count > 0)
                {
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                        {
                            this.ThumbnailViewer.InitializePreviewPanel();
                        }

                        IList<int> deleteIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_deletePages);
                        int offset = 0;
                        // Each earlier removal shifts later positions left by one, so the offset
                        // compensates. This requires ascending indexes; for example, deleting
                        // positions 1 and 3 calls RemoveAt(1) and then RemoveAt(2).
                        foreach (int pageIndex in deleteIndexes)
                        {
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.RemoveAt(pageIndex - offset);
                            this.ThumbnailViewer.SizeList.RemoveAt(pageIndex - offset);
                            offset++;
                        }

                        IList<int> targetPages = new List<int>();
                        // The page that now takes the first deleted page's place is selected, or
                        // the last page if the deletion reached the end. Example: in a 5-page
                        // document, deleting page 5 leaves 4 pages, 5 > 4, so page 4 is selected.
                        if (i_deletePages[0] > this.ThumbnailViewer.PreviewData.PreviewInfoList.Count)
                        {
                            targetPages.Add(this.ThumbnailViewer.PreviewData.PreviewInfoList.Count);
                        }
                        else
                        {
                            targetPages.Add(i_deletePages[0]);
                        }

                        CDtSelectablePageData selectablePageData = null;
                        List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();
                        for (int i = 0; i < this.ThumbnailViewer.PreviewData.PreviewInfoList.Count; i++)
                        {
                            CDtPreviewItemData previewItemData = this.ThumbnailViewer.PreviewData.PreviewInfoList[i];
                            previewItemData.ID = i;
                            previewItemData.ImageNo = i + 1;
                            previewItemData.ImageInformation.ImageNo = i + 1;
                            previewItemData.SelectablePageList[0].ID = i;
                            previewItemData.SelectablePageList[0].ImageNo = i + 1;

                            // While renumbering, the entry whose new page number matches the
                            // chosen page is remembered so it can be selected directly after the
                            // loop.
                            if (previewItemData.SelectablePageList[0].ImageNo == targetPages[0])
                            {
                                selectablePageData = previewItemData.SelectablePageList[0];
                            }

                            if (((!previewItemData.IsUpdated) || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure)) && previewItemData.IsWithinPreviewArea)
                            {
                                CDtImageInformation updateInfo = this.ThumbnailViewer.PreviewData.PreviewInfoList[i].ImageInformation.Clone();
                                updateInfoList.Add(updateInfo);
                            }
                        }

                        if (updateInfoList.Count > 0)
                        {
                            CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                            imageUpdateInformation.InformationList = updateInfoList;
                            this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                        }

                        if (selectablePageData != null)
                        {
                            CDtPreviewItemsControl.UnSelectAll(false);
                            CDtPreviewItemsControl.Select(selectablePageData);
                        }

                        this.PreviewDataCache.SetSelectedPages(targetPages);
                        // The total is recomputed from the remaining items rather than from the
                        // old count minus the deleted pages, so both caches match the list that is
                        // actually displayed.
                        this.PreviewDataCache.TotalPage = this.ThumbnailViewer.PreviewData.PreviewInfoList.Count;
                        this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(targetPages);
                        this.ThumbnailViewer.ShowPreviewData.TotalPage = this.ThumbnailViewer.PreviewData.PreviewInfoList.Count;

                        var currentPageNo = string.Empty;
                        if (targetPages.Count == 1)
                        {
                            currentPageNo = targetPages[0].ToString(Thread.CurrentThread.CurrentCulture);
                        }

                        this.ThumbnailViewer.m_controlToolBar.CurrentPageText.Text = currentPageNo;
                        var totalPageText = this.ThumbnailViewer.ShowPreviewData.TotalPage.ToString(Thread.CurrentThread.CurrentCulture);
                        // The total-page label is rebuilt from a localised resource string, with
                        // the new count formatted in the current thread culture.
                        this.ThumbnailViewer.m_controlToolBar.TotalPageText.Content = CDtBrowserLocalizeData.Instance.GetProperty("GL_PRV_0001_0014", totalPageText);

                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                    }));
                    resultData.Result = DtResultType.Success;
                }
                else
                {
                    CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowAfterDeletePages"));
                    resultData.Result = DtResultType.Failure;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへUndo更新通知処理
        /// </summary>
        /// <param name="i_undoData">UndoDara</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowUndo(CDtUndoRedoData i_undoData)
        {
            // Dispatches the inverse UI update for the recorded edit type. A null entry or an
            // unlisted type leaves the initial Failure, which Undo returns to its caller.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;

            try
            {
                if (i_undoData != null)
                {
                    CDtDefines.Logger.LogComment(1, "Undo EditType is {0} at {1}.", i_undoData.EditType.ToString(), this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowUndo"));
                    switch (i_undoData.EditType)
                    {
                        case DtEditType.MovePages:
                            resultData = this.updateMainWindowUndoMovePages(i_undoData.TargetPages, i_undoData.InsertPage, i_undoData.IsBefore);
                            break;

                        case DtEditType.DeletePages:
                            resultData = this.updateMainWindowUndoDeletePages(i_undoData.TargetPages, i_undoData.PreviewItemDataList, i_undoData.SizeList, i_undoData.Zoom);
                            break;

                        case DtEditType.RotatePages:
                            // Rotation undo reads the item data from the thumbnail viewer, reached
                            // through its lazily creating property.
                            resultData = this.updateMainWindowUndoRotatePages(this.ThumbnailViewer.PreviewData, i_undoData.TargetPages, i_undoData.RotateAngle);
                            break;

                        case DtEditType.ReversePages:
                            resultData = this.updateMainWindowUndoReversePages();
                            break;
                    }
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                return resultData;
            }
        }

        /// <summary>
        /// メインウインドウへUndo回転処理
        /// </summary>
        /// <param name="i_previewData">回転後の情報</param>
        /// <param name="i_pageIndexes">ページ情報</param>
        /// <param name="i_angle">回転角</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowUndoRotatePages(CDtPreviewData i_previewData, IList<int> i_pageIndexes, DtRotateAngle i_angle)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                // Undo applies the opposite rotation. A quarter turn goes back to the other side,
                // and Rotate180 maps to itself because two half turns restore the page. An
                // unrecognised angle maps to None, which leaves every angle as it was.
                DtRotateAngle oppositeAngle = DtRotateAngle.None;

                switch (i_angle)
                {
                    case DtRotateAngle.Rotate90:
                        oppositeAngle = DtRotateAngle.Rotate270;
                        break;
                    case DtRotateAngle.Rotate180:
                        oppositeAngle = DtRotateAngle.Rotate180;
                        break;
                    case DtRotateAngle.Rotate270:
                        oppositeAngle = DtRotateAngle.Rotate90;
                        break;
                    default:
                        oppositeAngle = DtRotateAngle.None;
                        break;
                }

                // The opposite angle is applied with reselect set to true, so the pages that
                // turned back become the selection.
                resultData = this.updateMainWindowAfterRotatePages(i_previewData, i_pageIndexes, oppositeAngle, true);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへUndoページ移動更新通知処理
        /// </summary>
        /// <param name="i_sourcePages">移動元ページ</param>
        /// <param name="i_targetPage">移動先ページ</param>
        /// <param name="i_isBefore">対象ページの前後</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowUndoMovePages(IList<int> i_sourcePages, int i_targetPage, bool i_isBefore)
        {
            // Reverses a page move in the thumbnail lists, using the original source page numbers
            // and target from the undo entry to find the moved block and put each item back at its
            // old page number.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null)
                {
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                        {
                            this.ThumbnailViewer.InitializePreviewPanel();
                        }

                        int targetPageIndex = 0;
                        if (i_isBefore)
                        {
                            if (i_targetPage > 0)
                            {
                                targetPageIndex = i_targetPage - 1;
                            }
                            else
                            {
                                targetPageIndex = 0;
                            }
                        }
                        else
                        {
                            targetPageIndex = i_targetPage;
                        }

                        // The original target index is kept, and each source page number at or
                        // below it moves the block start left by one, matching the shift the
                        // forward move caused.
                        int tempTargetPageIndex = targetPageIndex;

                        foreach (int source in i_sourcePages)
                        {
                            if (source > tempTargetPageIndex)
                            {
                                continue;
                            }
                            else
                            {
                                // Example: sources 1 and 2, target page 5 with isBefore true: the
                                // index starts at 4, both sources are at most 4, so the moved
                                // block starts at position 2.
                                targetPageIndex--;
                            }
                        }

                        Dictionary<CDtPreviewItemData, Size> tempPreviewItemSizeInfoList = new Dictionary<CDtPreviewItemData, Size>();

                        // 移動元をDictionaryに格納
                        for (int index = 0; index < i_sourcePages.Count; index++)
                        {
                            // The moved block is assumed to sit at consecutive positions from the
                            // computed start; in the example, positions 2 and 3 hold the items
                            // that came from pages 1 and 2.
                            tempPreviewItemSizeInfoList.Add(this.ThumbnailViewer.PreviewData.PreviewInfoList[targetPageIndex + index], this.ThumbnailViewer.SizeList[targetPageIndex + index]);
                        }

                        foreach (CDtPreviewItemData previewItem in tempPreviewItemSizeInfoList.Keys)
                        {
                            int removeIndex = this.ThumbnailViewer.PreviewData.PreviewInfoList.IndexOf(previewItem);
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Remove(previewItem);
                            this.ThumbnailViewer.SizeList.RemoveAt(removeIndex);
                        }

                        IList<int> targetPages = new List<int>();
                        int sourcePageIndex = 0;
                        foreach (CDtPreviewItemData previewItem in tempPreviewItemSizeInfoList.Keys)
                        {
                            // Each item is reinserted at its original page number minus one, in
                            // the order the source pages are listed, so ascending sources restore
                            // the original layout; in the example they return to positions 0 and
                            // 1.
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Insert(i_sourcePages[sourcePageIndex] - 1, previewItem);
                            this.ThumbnailViewer.SizeList.Insert(i_sourcePages[sourcePageIndex] - 1, tempPreviewItemSizeInfoList[previewItem]);
                            targetPages.Add(i_sourcePages[sourcePageIndex]);
                            sourcePageIndex++;
                        }

                        List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();

                        for (int i = 0; i < this.ThumbnailViewer.PreviewData.PreviewInfoList.Count; i++)
                        {
                            CDtPreviewItemData previewItemData = this.ThumbnailViewer.PreviewData.PreviewInfoList[i];
                            previewItemData.ID = i;
                            previewItemData.ImageNo = i + 1;
                            previewItemData.ImageInformation.ImageNo = i + 1;
                            previewItemData.SelectablePageList[0].ID = i;
                            previewItemData.SelectablePageList[0].ImageNo = i + 1;
                            if (((!previewItemData.IsUpdated) || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure)) && previewItemData.IsWithinPreviewArea)
                            {
                                CDtImageInformation updateInfo = this.ThumbnailViewer.PreviewData.PreviewInfoList[i].ImageInformation.Clone();
                                updateInfoList.Add(updateInfo);
                            }
                        }

                        if (updateInfoList.Count > 0)
                        {
                            CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                            imageUpdateInformation.InformationList = updateInfoList;
                            this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                        }

                        // Undo always reselects the restored pages, with zero-based indexes for
                        // the control and page numbers for both caches.
                        CDtPreviewItemsControl.UnSelectAll(false);
                        foreach (int id in targetPages)
                        {
                            CDtPreviewItemsControl.Select(id - 1);
                        }

                        this.PreviewDataCache.SetSelectedPages(targetPages);
                        this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(targetPages);

                        var currentPageNo = string.Empty;
                        if (targetPages.Count == 1)
                        {
                            currentPageNo = targetPages[0].ToString(Thread.CurrentThread.CurrentCulture);
                        }

                        this.ThumbnailViewer.m_controlToolBar.CurrentPageText.Text = currentPageNo;
                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                    }));
                    resultData.Result = DtResultType.Success;
                }
                else
                {
                    CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowUndoMovePages"));
                    resultData.Result = DtResultType.Failure;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへUndoページ逆順更新通知処理
        /// </summary>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowUndoReversePages()
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                // Reversal is its own inverse, so undoing it runs the same forward reverse update.
                resultData = this.updateMainWindowAfterReversePages();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへUndoページ削除更新通知処理
        /// </summary>
        /// <param name="i_deletePages">削除ページ</param>
        /// <param name="i_previewItemList">削除ページの情報リスト</param>
        /// <param name="i_sizeList">削除ページのサイズリスト</param>
        /// <param name="i_deleteZoom">削除時表示倍率</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowUndoDeletePages(IList<int> i_deletePages, IList<CDtPreviewItemData> i_previewItemList, IList<Size> i_sizeList, int i_deleteZoom)
        {
            // Reinserts the items saved at delete time at their old positions, rescaling them
            // first if the thumbnail zoom has changed since. The restored pages become the
            // selection, and the page totals are updated.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;
            try
            {
                if (this.ThumbnailViewer != null && i_deletePages != null && i_deletePages.Count > 0)
                {
                    CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() =>
                    {
                        if (!this.ThumbnailViewer.IsPreviewPanelInitialized)
                        {
                            this.ThumbnailViewer.InitializePreviewPanel();
                        }

                        List<CDtImageInformation> updateInfoList = new List<CDtImageInformation>();
                        IList<int> deleteIndexes = CDtEditorPreviewUtility.ConvertPageIndexList(i_deletePages);
                        int index = 0;
                        foreach (int pageIndex in deleteIndexes)
                        {
                            CDtPreviewItemData restorePreviewItemData = i_previewItemList[index];
                            // Example: pages deleted at zoom 100 and undone at zoom 50 have their
                            // image information cloned and scaled by 0.5. The rebuilt item is
                            // marked not updated, so it is rendered again at the new size.
                            if (i_deleteZoom != this.ThumbnailViewer.ShowPreviewData?.ThumbnailZoom)
                            {
                                CDtImageInformation temp = restorePreviewItemData.ImageInformation.Clone();
                                temp.ChangeScale(this.ThumbnailViewer.ShowPreviewData.ThumbnailZoom / 100d);
                                updateInfoList.Add(temp);
                                restorePreviewItemData = CDtEditorPreviewUtility.CreatePreviewItemData(temp);
                                restorePreviewItemData.IsUpdated = false;
                            }

                            // Inserting in ascending index order restores each item to its
                            // original position, because earlier inserts shift later positions
                            // back to where they were before the delete.
                            this.ThumbnailViewer.PreviewData.PreviewInfoList.Insert(pageIndex, restorePreviewItemData);
                            this.ThumbnailViewer.SizeList.Insert(pageIndex, i_sizeList[index]);
                            index++;
                        }

                        for (int i = 0; i < this.ThumbnailViewer.PreviewData.PreviewInfoList.Count; i++)
                        {
                            CDtPreviewItemData previewItemData = this.ThumbnailViewer.PreviewData.PreviewInfoList[i];
                            previewItemData.ID = i;
                            previewItemData.ImageNo = i + 1;
                            previewItemData.ImageInformation.ImageNo = i + 1;
                            previewItemData.SelectablePageList[0].ID = i;
                            previewItemData.SelectablePageList[0].ImageNo = i + 1;
                            if (((!previewItemData.IsUpdated) || (previewItemData.IsUpdated && previewItemData.ImageState == DtImageCreateState.CreateFailure)) && previewItemData.IsWithinPreviewArea)
                            {
                                CDtImageInformation updateInfo = this.ThumbnailViewer.PreviewData.PreviewInfoList[i].ImageInformation.Clone();

                                // Rescaled items were already queued in the first loop; the
                                // Contains check is there so the renumbering pass does not queue
                                // them a second time.
                                if (!updateInfoList.Contains(updateInfo))
                                {
                                    updateInfoList.Add(updateInfo);
                                }
                            }
                        }

                        if (updateInfoList.Count > 0)
                        {
                            CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                            imageUpdateInformation.InformationList = updateInfoList;
                            this.ThumbnailViewer.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                        }

                        // The restored pages become the selection, zero-based for the control and
                        // as page numbers in both caches.
                        CDtPreviewItemsControl.UnSelectAll(false);
                        foreach (int id in i_deletePages)
                        {
                            CDtPreviewItemsControl.Select(id - 1);
                        }
                        
                        this.PreviewDataCache.SetSelectedPages(i_deletePages);
                        this.PreviewDataCache.TotalPage = this.ThumbnailViewer.PreviewData.PreviewInfoList.Count;
                        this.ThumbnailViewer.ShowPreviewData.SetSelectedPages(i_deletePages);
                        this.ThumbnailViewer.ShowPreviewData.TotalPage = this.ThumbnailViewer.PreviewData.PreviewInfoList.Count;

                        var currentPageNo = string.Empty;
                        if (i_deletePages.Count == 1)
                        {
                            currentPageNo = i_deletePages[0].ToString(Thread.CurrentThread.CurrentCulture);
                        }

                        this.ThumbnailViewer.m_controlToolBar.CurrentPageText.Text = currentPageNo;
                        var totalPageText = this.ThumbnailViewer.ShowPreviewData.TotalPage.ToString(Thread.CurrentThread.CurrentCulture);
                        this.ThumbnailViewer.m_controlToolBar.TotalPageText.Content = CDtBrowserLocalizeData.Instance.GetProperty("GL_PRV_0001_0014", totalPageText);

                        this.ThumbnailViewer.PreviewPanel.PreviewArea.UpdateVisibleItem(false);
                        Keyboard.Focus(this.ThumbnailViewer.PreviewPanel.PreviewArea);
                    }));
                    resultData.Result = DtResultType.Success;
                }
                else
                {
                    CDtDefines.Logger.LogComment(1, "ThumbnailViewer is not Found at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowUndoDeletePages"));
                    resultData.Result = DtResultType.Failure;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
            }

            return resultData;
        }

        /// <summary>
        /// メインウインドウへRedo更新通知処理
        /// </summary>
        /// <param name="i_redoData">RedoDara</param>
        /// <returns>処理結果</returns>
        private CDtIpcResultData updateMainWindowRedo(CDtUndoRedoData i_redoData)
        {
            // Re-applies a recorded edit using the same forward UI updates as the original
            // operations. Move and rotate reselect the affected pages; delete and reverse choose
            // their selection the way the first run did.
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.Failure;

            try
            {
                if (i_redoData != null)
                {
                    CDtDefines.Logger.LogComment(1, "Redo EditType is {0} at {1}.", i_redoData.EditType.ToString(), this.GetType().Name + "." + CIwLogger.GetMethodName("updateMainWindowRedo"));
                    switch (i_redoData.EditType)
                    {
                        case DtEditType.MovePages:
                            // Redo passes true so the moved pages are selected again, whereas the
                            // original move passed false.
                            resultData = this.updateMainWindowAfterMovePages(i_redoData.TargetPages, i_redoData.InsertPage, i_redoData.IsBefore, true);
                            break;

                        case DtEditType.DeletePages:
                            resultData = this.updateMainWindowAfterDeletePages(i_redoData.TargetPages);
                            break;

                        case DtEditType.RotatePages:
                            resultData = this.updateMainWindowAfterRotatePages(this.ThumbnailViewer.PreviewData, i_redoData.TargetPages, i_redoData.RotateAngle, true);
                            break;

                        case DtEditType.ReversePages:
                            resultData = this.updateMainWindowAfterReversePages();
                            break;
                    }
                }

                return resultData;
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Failure;
                return resultData;
            }
        }

        /// <summary>
        /// UndoRedoの状態を更新します
        /// </summary>
        private void updateUndoRedoType()
        {
            // Maps the two list counts to one state: both non-empty is Both, only undo is Undo,
            // only redo is Redo, and neither is None.
            DtUndoRedoType undoRedoType = DtUndoRedoType.None;
            if (m_undoDataList.Count > 0 && m_redoDataList.Count > 0)
            {
                undoRedoType = DtUndoRedoType.Both;
            }
            else if (m_undoDataList.Count > 0 && m_redoDataList.Count == 0)
            {
                undoRedoType = DtUndoRedoType.Undo;
            }
            else if (m_undoDataList.Count == 0 && m_redoDataList.Count > 0)
            {
                undoRedoType = DtUndoRedoType.Redo;
            }

            // The browser process is notified only when the state actually changes, so repeated
            // edits with the undo list already non-empty send nothing.
            if (!m_undoRedoType.Equals(undoRedoType))
            {
                m_undoRedoType = undoRedoType;
                CDtBrowserProcessManager.UpdateProperty(undoRedoType);
            }
        }

        /// <summary>
        /// プレビュー実行時の事前編集処理
        /// </summary>
        /// <param name="io_tempShowPreviewData">ShowPreviewData</param>
        /// <returns>プレビュー情報</returns>
        private CDtShowPreviewData checkBeforePreview(CDtShowPreviewData io_tempShowPreviewData)
        {
            // Changes only page-preview requests; thumbnail requests come back untouched. The same
            // object is returned, not a copy.
            if (DtPreviewViewerType.PagePreview.Equals(io_tempShowPreviewData.PreviewViewerType))
            {
                // 表示状態がPagePreviewの場合回転情報をクリアする
                io_tempShowPreviewData.RotateAngleType = DtRotateAngleType.Rotate0;
                // The zoom is capped at the page viewer's maximum, which setAllPageSize has
                // already set for this document; for example 800 with a maximum of 400 becomes
                // 400.
                if (io_tempShowPreviewData.PreviewPaneZoom > this.PageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate)
                {
                    io_tempShowPreviewData.PreviewPaneZoom = this.PageViewer.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                }

                // This reads index 0, so the selection must hold at least one entry. A first entry
                // of 0 replaces the whole selection with page 1.
                if (io_tempShowPreviewData.SelectedPages[0] == 0)
                { // 選択ページ番号が0だと例外がスローされるので回避する
                    IList<int> targetPages = new List<int>() { 1 };
                    io_tempShowPreviewData.SetSelectedPages(targetPages);
                }
            }

            return io_tempShowPreviewData;
        }

        /// <summary>
        /// ページ回転ボタンの活性状態を更新する。
        /// </summary>
        private void updateIsEnabledRotatePageButton()
        {
            // Both viewers are reached through their properties, so either window may be created
            // if it does not exist yet.
            this.PageViewer.UpdateIsEnabledRotatePageButton();
            this.ThumbnailViewer.UpdateIsEnabledRotatePageButton();
        }

        #region IDisposableメンバ

        /// <summary>
        /// 各メンバの解放処理を行います。
        /// </summary>
        /// <remarks>デストラクタからDisposeが呼ばれないようにSuppressFinalize()を呼出しています。</remarks>
        public void Dispose()
        {
            // SuppressFinalize follows the standard dispose pattern; calling Dispose again does
            // nothing, because Dispose(bool) checks m_disposed first.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // メンバ変数解放処理
        private bool m_disposed = false;

        /// <summary>
        /// 実際に解放処理を行います。
        /// </summary>
        /// <param name="i_disposing"><c>true</c> の場合は Dispose の呼出しにより解放処理が実行されたことを、
        /// <c>false</c> の場合はデストラクタにより解放処理が実行されたことを示します。</param>
        /// <remarks>i_disposing==trueで呼ばれることを設計上の前提条件としています。</remarks>
        protected virtual void Dispose(bool i_disposing)
        {
            // m_disposed is set even when releasing a member throws, so a second call never
            // retries a partly failed release. When i_disposing is false, nothing is released.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    try
                    {
                        // ThumbnailViewer解放
                        if (this.TempThumbnailViewer != null)
                        {
                            // The thumbnail window and the PDF editor are released here, in that
                            // order; each reference is cleared after its Dispose so later accesses
                            // see null.
                            this.TempThumbnailViewer.Dispose();
                            this.TempThumbnailViewer = null;
                        }

                        if (m_pdfEditor != null)
                        {
                            m_pdfEditor.Dispose();
                            m_pdfEditor = null;
                        }
                    }
                    catch (Exception exp)
                    {
                        CDtDefines.Logger.LogErrorException(exp);
                    }
                }

                m_disposed = true;
            }
        }

        #endregion

        #endregion
    }
}
