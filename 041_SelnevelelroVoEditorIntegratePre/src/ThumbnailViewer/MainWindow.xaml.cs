/*
 * Runs the thumbnail preview window, a WPF window that shows a document's pages as thumbnails in a
 * preview panel, with a toolbar for step zoom, rotation, page-number navigation and switching to
 * the page view. The constructor sets up command bindings, resources, the toolbar and event
 * subscriptions. ShowPreview then loads a document's preview data into the panel, CancelPreview
 * tears that preview down, and ClosePreviewWindow forces the window shut and disposes it. The
 * selection collection in PreviewData is the shared state: while its handler is attached, each
 * change pushes sorted page numbers into the editor preview manager's cache and re-evaluates the
 * rotate buttons. Zoom is a coerced dependency property that is mirrored into the toolbar slider
 * and the cache, and mouse, key-down and drag input is swallowed while the wait cursor shows.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Interop;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
    /// <summary>
    /// Thumbnail閲覧Window
    /// </summary>
    public partial class CDtMainWindow : Window, IDisposable
    {
        // 右回転前ページのCommand
        private static RoutedCommand s_rightRotatePageCommand = new RoutedCommand();
        // 左回転前ページのCommand
        private static RoutedCommand s_leftRotatePageCommand = new RoutedCommand();
        // カスタムズームCommand
        private static RoutedCommand s_customZoomCommand = new RoutedCommand();
        // 全ページズームCommand
        private static RoutedCommand s_wholePageZoomCommand = new RoutedCommand();
        // PDFの分割
        private static RoutedCommand s_pdfDivideCommand = new RoutedCommand();
        // ページ抽出
        private static RoutedCommand s_pdfExtractCommand = new RoutedCommand();
        // ページ複写
        private static RoutedCommand s_pdfCopyCommand = new RoutedCommand();
        // ページ削除
        private static RoutedCommand s_pdfDeleteCommand = new RoutedCommand();
        // ページを左に90°回転
        private static RoutedCommand s_pdfPagesRotateLeftCommand = new RoutedCommand();
        // ページを180°回転
        private static RoutedCommand s_pdfPagesRotate180Command = new RoutedCommand();
        // ページを右に90°回転
        private static RoutedCommand s_pdfPagesRotateRightCommand = new RoutedCommand();

        // ページ出力
        private static RoutedCommand s_previewPagesExportCommand = new RoutedCommand();

        // プレビュー編集 開始コマンド
        private static RoutedCommand s_previewEditStartCommand = new RoutedCommand();
        // プレビューが編集された
        private static RoutedCommand s_previewEditCommand = new RoutedCommand();
        /// <summary>
        /// Set by the first Dispose(bool) call and never reset, so later Dispose calls skip the
        /// release work.
        /// </summary>
        private bool m_disposed = false;

        // Command（View系）
        private CDtViewCommandHandler m_viewCommandHandler = null;
        // Command（Edit系）
        private CDtEditCommandHandler m_editCommandHandler = null;
        // InputBindingコマンド
        private CDtInputBindingCommandHandler m_inputBindingCommandHandler = null;
        // プレビュー強制クローズフラグ
        private bool m_forceClosing = false;

        /// <summary>
        /// Thumbnail閲覧表示用の拡大率
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
                DependencyProperty.Register(
                        "Zoom",
                        typeof(int),
                        typeof(CDtMainWindow),
                        new FrameworkPropertyMetadata(10, new PropertyChangedCallback(onChangeZoomProperty), new CoerceValueCallback(coerceZoomValue)));

        /// <summary>
        /// Thumbnail閲覧表示用のズーム機能
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register(
                    "ZoomMode",
                    typeof(DtZoomMode),
                    typeof(CDtMainWindow),
                    new FrameworkPropertyMetadata(DtZoomMode.Normal, new PropertyChangedCallback(onChangeZoomModeProperty)));

        // エディタ・プレビューマネージャ
        private CDtEditorPreviewManager m_editorPreviewManager = null;

        /// <summary>
        /// Thumbnail閲覧Constractor
        /// </summary>
        /// <param name="i_editorPreviewManager">エディタ・プレビューマネージャ</param>
        [SecurityCritical]
        public CDtMainWindow(CDtEditorPreviewManager i_editorPreviewManager)
        {
            // Order matters here. The resource dictionary and the command bindings are set up
            // before InitializeComponent builds the window content. The toolbar, input bindings
            // and event wiring come after it, because they work on that content. Any exception
            // reaches the caller after the finally block has logged the end.
            try
            {
                CDtDefines.Logger.LogFunctionStart(CIwLogger.GetMethodName());

                // プレビューウィンドウを設定
                CDtEditorPreviewManager.MainWindow = this;
                // The static CDtEditorPreviewManager.MainWindow is pointed at this instance before
                // anything else, so constructing another window replaces that reference. The
                // manager passed in is kept for the edit command handler and for every later
                // preview operation.
                m_editorPreviewManager = i_editorPreviewManager;

                // ブラウザコントロールからプレビューメインウィンドウを開いたかどうかを設定
                this.PreviewWindowType = CDtEditorPreviewUtility.GetPreviewWindowType();

                // Commandハンドラの生成
                this.m_viewCommandHandler = new CDtViewCommandHandler();
                // Only the edit handler receives the manager. The view and input-binding handlers
                // get their target later, through their InitializeCommands calls.
                this.m_editCommandHandler = new CDtEditCommandHandler(m_editorPreviewManager);
                this.m_inputBindingCommandHandler = new CDtInputBindingCommandHandler();

                // ビューワのデータを生成
                this.PreviewData = new CDtPreviewData();

                // Stays false until InitializePreviewPanel runs, which the content-rendered
                // handler triggers. The flag keeps that initialization to a single run.
                this.IsPreviewPanelInitialized = false;
                this.ExecuteCommandId = 0;

                // Resourceの初期化
                initializeResourceDictionary();

                // Commandの初期化
                initializeCommands();

                // 画面の初期化
                InitializeComponent();

                // Runs after InitializeComponent because it configures toolbar controls from the
                // window content. ShowPreview calls it again, so each new preview starts from this
                // toolbar state.
                initializePreviewPaneToolBar();

                // InputBinding設定
                initializeInputBinding();

                // ToolBarのEventHandlerの登録
                this.m_controlToolBar.PageViewChangeButton.Checked += new RoutedEventHandler(pageViewChangeButtonCheckedEventHandler);
                // The Unchecked handler re-checks the thumbnail toggle, so the only way out of the
                // thumbnail view is checking the page-view toggle.
                this.m_controlToolBar.ThumbnailViewChangeButton.Unchecked += new RoutedEventHandler(thumbnailViewChangeButtonUnCheckedEventHandler);
                // The arrow buttons run the static routed commands. RotateLeftPageButton and
                // RotateRightPageButton below use click handlers that send PDF rotate command ids
                // instead, so the two pairs are independent.
                this.m_controlToolBar.RightButton.Command = RightRotatePageCommand;
                this.m_controlToolBar.LeftButton.Command = LeftRotatePageCommand;

                this.m_controlToolBar.ZoomSettingDialogButton.Click += new RoutedEventHandler(zoomSettingDialogButtonClickHandler);
                // The page-number box gets four handlers. KeyDown moves the panel to a page,
                // losing focus republishes the selection, and gaining or losing focus with Tab
                // hands the tab order over to the browser process.
                this.m_controlToolBar.CurrentPageText.KeyDown += new KeyEventHandler(pageTextKeyDownHandler);
                this.m_controlToolBar.CurrentPageText.IsKeyboardFocusedChanged += new DependencyPropertyChangedEventHandler(pageTextKeyboardFocusedChangedHandler);
                this.m_controlToolBar.CurrentPageText.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(pageTextGotKeyboardFocusHandler);
                this.m_controlToolBar.CurrentPageText.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(pageTextLostKeyboardFocusHandler);
                // One handler serves both Opened and Closed, because it copies the popup's current
                // open state rather than acting on the event kind.
                this.m_controlToolBar.PopupZoomLevel.Opened += new EventHandler(popupZoomLevelEventHandler);
                this.m_controlToolBar.PopupZoomLevel.Closed += new EventHandler(popupZoomLevelEventHandler);
                this.m_controlToolBar.RotateLeftPageButton.Click += new RoutedEventHandler(rotateLeftPageButtonClickHandler);
                this.m_controlToolBar.RotateRightPageButton.Click += new RoutedEventHandler(rotateRightPageButtonClickHandler);
                this.m_controlToolBar.ZoomInButton.Click += new RoutedEventHandler(zoomInButtonClickEventHandler);
                this.m_controlToolBar.ZoomOutButton.Click += new RoutedEventHandler(zoomOutButtonClickEventHandler);
                // From here on, each Add, Remove or Clear on SelectedItems runs
                // UpdateSelectedItemsCollection, including during SelectDocumentAll and
                // CancelPreview.
                this.PreviewData.SelectedItems.CollectionChanged += new NotifyCollectionChangedEventHandler(selectedItemsCollectionChangedEventHandler);
                // Only the IsEditPreview change is acted on; it shows or hides the toolbar.
                this.PreviewData.PropertyChanged += new PropertyChangedEventHandler(previewDataPropertyChanged);

                // キャッシュ閾値を設定
                this.PreviewPanel.SetPreviewCacheThreshold(200);
            }
            finally
            {
                // Logged in finally, so the end entry is written even when construction throws.
                CDtDefines.Logger.LogFunctionEnd(CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// IDisposable.Dispose
        /// </summary>
        public void Dispose()
        {
            // Reachable both from ClosePreviewWindow and from mainWindowClosed. Whichever runs
            // second finds m_disposed set and does nothing.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                Dispose(true);
                // Called after Dispose(true), so a finalizer, if any, would not run the release
                // path a second time.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// IDisposable.Dispose(bool disposing)
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Only the first call does work. For example, ClosePreviewWindow disposes first;
                // Close then fires mainWindowClosed, whose Dispose call finds m_disposed already
                // true.
                if (!this.m_disposed)
                {
                    if (disposing)
                    {
                        // The panel and the event handlers are released only when disposing is
                        // true. With false, only the flag is set.
                        if (this.PreviewPanel != null)
                        {
                            this.PreviewPanel.Dispose();
                        }

                        // EventHandlerを開放
                        finalizeEventHandler();
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// PreviewPanel生成
        /// </summary>
        public void InitializePreviewPanel()
        {
            // Safe to call more than once. The first call prepares the image creator, unless
            // ShowPreview already did, and sets IsPreviewPanelInitialized. Later calls only log a
            // warning.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (!this.IsPreviewPanelInitialized)
                {
                    // Checked separately from the window-level flag because ShowPreview can
                    // initialize the creator before this method ever runs.
                    if (!this.PreviewPanel.IsImageCreatorInitialized)
                    {
                        // プレビュー画像生成の初期化
                        this.PreviewPanel.InitializePreviewImageCreator(this.EditorPreviewManager);
                    }
                    this.IsPreviewPanelInitialized = true;
                }
                else
                {
                    CDtDefines.Logger.LogWarning("PreviewPanel has already initialized.");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Selects the document all.
        /// </summary>
        public void SelectDocumentAll()
        {
            // Marks every preview item and every page in it as selected, rebuilds SelectedItems
            // from scratch, and then refreshes the visible thumbnails.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // ドキュメントセットされているアイテムをすべて選択する
                ObservableCollection<CDtPreviewItemData> previewList = this.PreviewData.PreviewInfoList;
                // This is the collection the constructor subscribed to, so the Clear below and
                // each Add run UpdateSelectedItemsCollection.
                ObservableCollection<CDtSelectablePageData> selectedPages = this.PreviewData.SelectedItems;

                // Clearing first keeps pages from being added twice when the method runs on an
                // existing selection.
                selectedPages.Clear();

                // Both loops run from the last index down. With items A (pages a1, a2) and B (page
                // b1), SelectedItems ends up as b1, a2, a1. This order does not reach the cache,
                // because UpdateSelectedItemsCollection sorts the page numbers.
                for (int i = (previewList.Count - 1); 0 <= i; i--)
                {
                    // 選択アイテムを選択状態に切り替える
                    previewList[i].Selected = true;
                    ObservableCollection<CDtSelectablePageData> selectablePages = previewList[i].SelectablePageList;
                    // An item with a null or empty page list is still marked selected, but it adds
                    // nothing to SelectedItems.
                    if (null != selectablePages && 0 < selectablePages.Count)
                    {
                        for (int j = (selectablePages.Count - 1); 0 <= j; j--)
                        {
                            // Null page entries are skipped, so SelectedItems never holds null
                            // from this method.
                            if (null != selectablePages[j])
                            {
                                // ページが挿入済みアイテムを選択状態に切り替えてSelectedItemsにセットする
                                selectablePages[j].Selected = true;
                                selectedPages.Add(selectablePages[j]);
                            }
                        }
                    }
                }

                // The visible thumbnails are refreshed once, after both loops have finished.
                this.PreviewPanel.UpdateVisibleImage(0, false);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Commandの初期化
        /// </summary>
        [SecurityCritical]
        private void initializeCommands()
        {
            // Both handlers add their bindings to this window's CommandBindings. This runs before
            // InitializeComponent, and mainWindowClosed clears the same collection.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Viewに関連するCommandを初期化
                this.m_viewCommandHandler.InitializeCommands(this.CommandBindings);
                // Editに関連するCommandを初期化
                this.m_editCommandHandler.InitializeCommands(this.CommandBindings);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Resourceの初期化
        /// </summary>
        private static void initializeResourceDictionary()
        {
            // Merges the bitmap resources into the application-wide resources, so every window in
            // the application can see them, not just this one. Each call appends another merged
            // dictionary.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // An absolute pack URI of the application kind: the component segment names the
                // assembly, and the rest is the XAML path inside it.
                resourceDictionary.Source = new Uri("pack://application:,,,/elroVo.Editor.Integrate.Preview;component/ThumbnailViewer/Resources/BitmapResources.xaml", UriKind.Absolute);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ToolBarの初期化
        /// </summary>
        private void initializePreviewPaneToolBar()
        {
            // Resets the toolbar to its thumbnail-view state: most buttons are shown, and
            // whole-page zoom, page-width zoom, grab mode and page rotation are disabled.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                m_controlToolBar.Visibility = Visibility.Visible;
                m_controlToolBar.ZoomButton.Visibility = Visibility.Visible;
                m_controlToolBar.ZoomWholePageButton.Visibility = Visibility.Visible;
                m_controlToolBar.ZoomPageWidthButton.Visibility = Visibility.Visible;

                m_controlToolBar.ZoomInButton.Visibility = Visibility.Visible;
                m_controlToolBar.ZoomOutButton.Visibility = Visibility.Visible;
                m_controlToolBar.LeftButton.Visibility = Visibility.Visible;
                m_controlToolBar.RightButton.Visibility = Visibility.Visible;
                m_controlToolBar.GrabModeButton.Visibility = Visibility.Visible;
                m_controlToolBar.PageViewChangeButton.Visibility = Visibility.Visible;
                m_controlToolBar.ThumbnailViewChangeButton.Visibility = Visibility.Visible;
                m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
                m_controlToolBar.TotalPageText.Visibility = Visibility.Visible;

                m_controlToolBar.RotateLeftPageButton.Visibility = Visibility.Visible;
                m_controlToolBar.RotateRightPageButton.Visibility = Visibility.Visible;

                m_controlToolBar.ZoomButton.IsEnabled = true;
                // Whole-page and page-width zoom stay visible but disabled here, so only step zoom
                // and the zoom dialog change the thumbnail size.
                m_controlToolBar.ZoomWholePageButton.IsEnabled = false;
                m_controlToolBar.ZoomPageWidthButton.IsEnabled = false;

                m_controlToolBar.ZoomInButton.IsEnabled = true;
                m_controlToolBar.ZoomOutButton.IsEnabled = true;
                m_controlToolBar.LeftButton.IsEnabled = true;
                m_controlToolBar.RightButton.IsEnabled = true;
                m_controlToolBar.CurrentPageText.IsEnabled = true;
                m_controlToolBar.GrabModeButton.IsEnabled = false;
                m_controlToolBar.PageViewChangeButton.IsEnabled = true;
                m_controlToolBar.ThumbnailViewChangeButton.IsEnabled = true;
                // The rotate buttons start disabled. UpdateSelectedItemsCollection or
                // UpdateIsEnabledRotatePageButton enables them once the selection and upload
                // rights allow it.
                m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
                m_controlToolBar.RotateRightPageButton.IsEnabled = false;

                // 起動直後はThumbnailViewを表示
                m_controlToolBar.ThumbnailViewChangeButton.IsChecked = true;
                // Checking the thumbnail toggle raises no Unchecked event, and clearing the
                // page-view toggle raises no Checked event. So neither view-switch handler fires
                // during this reset.
                m_controlToolBar.PageViewChangeButton.IsChecked = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// InputBindingの初期化
        /// </summary>
        private void initializeInputBinding()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The handler receives the window itself. The Reload, Add, Edit and Remove methods
                // further down reuse the same handler with the same window.
                m_inputBindingCommandHandler.InitializeCommands(this);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// Zoomを設定する
        /// </summary>
        /// <param name="i_isZoomIn">true：+ false：-</param>
        private void setZoom(bool i_isZoomIn)
        {
            // Steps the zoom by 10, clamps it to the preview range, and then caps it at the
            // slider's MaxZoomRate. For example, Zoom 10 zoomed out gives 0, which is raised to
            // ZOOM_MINIMUM. Zoom 60 zoomed in with MaxZoomRate 65 gives 70, which is lowered to
            // 65.
            int zoom = Zoom;

            //  + を押すとプラス、 - を押すとマイナス
            if (i_isZoomIn)
            {
                zoom += 10;
            }
            else
            {
                zoom -= 10;
            }

            //  5未満になったら5
            if (zoom < CDtPreviewDefines.ZOOM_MINIMUM)
            {
                zoom = CDtPreviewDefines.ZOOM_MINIMUM;
            }
            //  200より大きくなったら200
            else if (zoom > CDtPreviewDefines.ZOOM_MAXIMUM)
            {
                zoom = CDtPreviewDefines.ZOOM_MAXIMUM;
            }

            // 一番上のページに「/」が表示されてしまう
            // ページが縮小過ぎた場合にズーム設定値を修正する。
            if (zoom > m_controlToolBar.ZoomSliderData.MaxZoomRate)
            {
                // The slider limit can lie below ZOOM_MAXIMUM, so this second cap is applied after
                // the range clamp.
                zoom = m_controlToolBar.ZoomSliderData.MaxZoomRate;
            }

            //Zoomに変化ない場合はリターン
            if (zoom == Zoom)
            {
                // Returning on no change skips the Zoom setter, which would otherwise rewrite the
                // slider and the preview cache.
                return;
            }

            // Goes through the CLR setter rather than SetValue, so the slider and
            // PreviewDataCache.ThumbnailZoom also receive the new value.
            Zoom = zoom;
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor. Each -= with a newly created delegate
        /// still detaches the handler, because delegates compare equal by target and method.
        /// </summary>
        private void finalizeEventHandler()
        {
            if (m_controlToolBar != null)
            {
                this.m_controlToolBar.PageViewChangeButton.Checked -= new RoutedEventHandler(pageViewChangeButtonCheckedEventHandler);
                this.m_controlToolBar.ThumbnailViewChangeButton.Unchecked -= new RoutedEventHandler(thumbnailViewChangeButtonUnCheckedEventHandler);
                this.m_controlToolBar.RightButton.Command = RightRotatePageCommand;
                this.m_controlToolBar.LeftButton.Command = LeftRotatePageCommand;

                this.m_controlToolBar.ZoomSettingDialogButton.Click -= new RoutedEventHandler(zoomSettingDialogButtonClickHandler);
                this.m_controlToolBar.CurrentPageText.KeyDown -= new KeyEventHandler(pageTextKeyDownHandler);
                this.m_controlToolBar.CurrentPageText.IsKeyboardFocusedChanged -= new DependencyPropertyChangedEventHandler(pageTextKeyboardFocusedChangedHandler);
                this.m_controlToolBar.CurrentPageText.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(pageTextGotKeyboardFocusHandler);
                this.m_controlToolBar.CurrentPageText.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(pageTextLostKeyboardFocusHandler);
                this.m_controlToolBar.PopupZoomLevel.Opened -= new EventHandler(popupZoomLevelEventHandler);
                this.m_controlToolBar.PopupZoomLevel.Closed -= new EventHandler(popupZoomLevelEventHandler);
                this.m_controlToolBar.RotateLeftPageButton.Click -= new RoutedEventHandler(rotateLeftPageButtonClickHandler);
                this.m_controlToolBar.RotateRightPageButton.Click -= new RoutedEventHandler(rotateRightPageButtonClickHandler);
                this.m_controlToolBar.ZoomInButton.Click -= new RoutedEventHandler(zoomInButtonClickEventHandler);
                this.m_controlToolBar.ZoomOutButton.Click -= new RoutedEventHandler(zoomOutButtonClickEventHandler);
            }

            // Also detaches the selection and property-change handlers. Each -= removes one
            // attachment, including one added by AddSelectedItemsCollectionChangedEventHandler.
            if (PreviewData != null)
            {
                this.PreviewData.SelectedItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(selectedItemsCollectionChangedEventHandler);
                this.PreviewData.PropertyChanged -= new PropertyChangedEventHandler(previewDataPropertyChanged);
            }
        }

        /// <summary>
        /// Preivew表示用のプロパティが変更された場合に呼び出させるイベントハンドラ
        /// </summary>
        /// <param name="i_element">イベントを受けたオブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private static void onChangeZoomModeProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            // Runs when ZoomMode's effective value changes and forwards the new mode to
            // ZoomModeChangedEventHandler subscribers. With no subscribers nothing happens.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());

                if (null != i_element)
                {
                    if (io_args.NewValue != null)
                    {
                        DtZoomMode zoomMode = (DtZoomMode)io_args.NewValue;
                        // The callback is registered for CDtMainWindow, so the cast is expected to
                        // succeed. If it fails, an InvalidOperationException is logged and thrown.
                        CDtMainWindow window = i_element as CDtMainWindow;
                        if (null != window)
                        {
                            if (window.ZoomModeChangedEventHandler != null)
                            {
                                window.ZoomModeChangedEventHandler(window, new CDtZoomModeChangedEventArgs(zoomMode));
                            }
                        }
                        else
                        {
                            InvalidOperationException e = new InvalidOperationException("MainWindowが取得できませんでした");
                            CDtDefines.Logger.LogError("{0}", e.Message);
                            throw e;
                        }
                    }
                }
                else
                {
                    // A null element ends here with an ArgumentNullException, which is logged and
                    // thrown.
                    string argumentName = string.Empty;

                    if (null == i_element)
                    {
                        argumentName = "i_element";
                    }
                    else
                    {
                        argumentName = "io_args";
                    }

                    ArgumentNullException e = new ArgumentNullException(argumentName);
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// Preivew表示用のプロパティが変更された場合に呼び出させるイベントハンドラ
        /// </summary>
        /// <param name="i_element">イベントを受けたオブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private static void onChangeZoomProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            // Forwards the coerced new Zoom to ZoomChangedEventHandler. WPF calls this only when
            // the effective value actually changes, so assigning the same zoom twice raises one
            // event.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());

                if (null != i_element)
                {
                    if (io_args.NewValue != null)
                    {
                        int zoom = (int)io_args.NewValue;
                        CDtMainWindow window = i_element as CDtMainWindow;
                        if (null != window)
                        {
                            if (null != window.ZoomChangedEventHandler)
                            {
                                // Subscribers receive the value after coerceZoomValue has clamped
                                // it, not the raw value that was assigned.
                                window.ZoomChangedEventHandler(window, new CDtZoomChangedEventArgs(zoom));
                            }
                        }
                        else
                        {
                            InvalidOperationException e = new InvalidOperationException("MainWindowが取得できませんでした");
                            CDtDefines.Logger.LogError("{0}", e.Message);
                            throw e;
                        }
                    }
                }
                else
                {
                    string argumentName = string.Empty;

                    if (null == i_element)
                    {
                        argumentName = "i_element";
                    }
                    else
                    {
                        argumentName = "io_args";
                    }

                    ArgumentNullException e = new ArgumentNullException(argumentName);
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Listens to PreviewData.PropertyChanged and acts only on IsEditPreview. It collapses the
        /// toolbar while the preview is being edited and shows it otherwise. Null sender or
        /// arguments are ignored.
        /// </summary>
        void previewDataPropertyChanged(Object i_element, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_element != null && io_args != null)
                {
                    if (!string.IsNullOrEmpty(io_args.PropertyName) && io_args.PropertyName.Equals("IsEditPreview"))
                    {
                        // Dispatcher.Invoke runs the visibility change synchronously on the
                        // window's thread. A PropertyChanged raised on a worker thread can
                        // therefore still touch the toolbar, and on the UI thread the change runs
                        // inline.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            m_controlToolBar.Visibility = this.PreviewData.IsEditPreview ? Visibility.Collapsed : Visibility.Visible;
                        }));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Zoomの設定値を補正する。
        /// </summary>
        /// <param name="i_d">Mainwindow.cs</param>
        /// <param name="i_object">設定値</param>
        /// <returns>補正後のZoom値</returns>
        private static object coerceZoomValue(DependencyObject i_d, object i_object)
        {
            // Coercion runs whenever Zoom is set. The value is clamped to the range from
            // ZOOM_MINIMUM to ZOOM_MAXIMUM and then capped at the slider's MaxZoomRate. For
            // example, with MaxZoomRate 80, a request of 150 first goes through the range clamp
            // and then drops to 80. A request below the minimum becomes the minimum.
            int point = 0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
                bool isSuccess = false;

                int value = 0;
                // The value arrives boxed and is converted by parsing its text. Because Zoom is an
                // int property, that text is an integer.
                isSuccess = int.TryParse(i_object.ToString(), out value);

                if (isSuccess)
                {
                    if (value < CDtPreviewDefines.ZOOM_MINIMUM)
                    {
                        point = CDtPreviewDefines.ZOOM_MINIMUM;
                    }
                    else if (value > CDtPreviewDefines.ZOOM_MAXIMUM)
                    {
                        point = CDtPreviewDefines.ZOOM_MAXIMUM;
                    }
                    else
                    {
                        point = value;
                    }

                    CDtMainWindow mainWindow = i_d as CDtMainWindow;
                    if (null != mainWindow)
                    {
                        // The slider cap needs the window instance, so it is skipped when the
                        // object is not a CDtMainWindow.
                        if (point > mainWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate)
                        {
                            point = mainWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }

            // The returned number becomes the effective Zoom value that onChangeZoomProperty then
            // reports.
            return point;
        }

        /// <summary>
        /// MainWindowRendered事象
        /// </summary>
        /// <param name="i_sender">イベントを送信したオブジェクト</param>
        /// <param name="io_e">イベントの上で作成引数を格納する</param>
        private void mainWindowContentRendered(object i_sender, EventArgs io_e)
        {
            // The panel is initialized after the window's content first renders rather than in the
            // constructor. If ShowPreview or an earlier call already set the flag, nothing happens
            // here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (!IsPreviewPanelInitialized)
                {
                    // PreviewPanel生成
                    InitializePreviewPanel();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// mainWindowClosing
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void mainWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // A close is cancelled unless ClosePreviewWindow has set m_forceClosing first. The
                // closing log records whether it was cancelled.
                if (!m_forceClosing)
                {
                    // プレビュー表示中は閉じない
                    e.Cancel = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", e.Cancel);
            }
        }

        /// <summary>
        /// mainWindowClosed
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void mainWindowClosed(object sender, EventArgs e)
        {
            // Once the window has closed, its command bindings are cleared so no routed command
            // can still execute against it, and then the window is disposed. If ClosePreviewWindow
            // already disposed it, that Dispose call does nothing.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // 起動しているコマンドを停止
                this.CommandBindings.Clear();
                // Dispose
                Dispose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        private void dropCompletedEventHandler(object i_object, CDtDropCompletedEventArgs i_args)
        {

        }

        /// <summary>
        /// PageView切替ボタンがチェックされた場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void pageViewChangeButtonCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // The switch to the page view is skipped while no preview data is shown or a cancel is
            // pending. Otherwise the manager changes viewer with a page list holding just page 1
            // and the current rotation cast to int.
            if (this.ShowPreviewData == null || this.ShowPreviewData.PreviewCancelRequest)
            {
                CDtDefines.Logger.LogComment(15u, "PageViewChange is not executed. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
            else
            {
                // PageViewに切り替える
                this.EditorPreviewManager.ChangePreviewViewer(DtPreviewViewerType.PagePreview, new List<int>() { 1 }, (int)this.ShowPreviewData.RotateAngleType);
            }
        }

        /// <summary>
        /// ThumbnailView切替ボタンのチェックが外された場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void thumbnailViewChangeButtonUnCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // ThumbnailView表示中はチェックを外さない
            m_controlToolBar.ThumbnailViewChangeButton.IsChecked = true;
            // Re-checking the toggle and marking the event handled keeps the thumbnail toggle on.
            // Leaving the thumbnail view goes through PageViewChangeButton instead.
            e.Handled = true;
        }

        /// <summary>
        /// 選択アイテム変更イベントハンドラを登録する
        /// </summary>
        public void AddSelectedItemsCollectionChangedEventHandler()
        {
            // Calling this twice attaches the handler twice, so selection changes would then run
            // UpdateSelectedItemsCollection twice. Each call should pair with one
            // DeleteSelectedItemsCollectionChangedEventHandler.
            if (this.PreviewData != null)
            {
                this.PreviewData.SelectedItems.CollectionChanged += new NotifyCollectionChangedEventHandler(selectedItemsCollectionChangedEventHandler);
            }
        }

        /// <summary>
        /// 選択アイテム変更イベントハンドラを解除する
        /// </summary>
        public void DeleteSelectedItemsCollectionChangedEventHandler()
        {
            // Removes one attachment of the handler. While it is detached, selection changes no
            // longer reach the preview cache or the rotate buttons.
            if (this.PreviewData != null)
            {
                this.PreviewData.SelectedItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(selectedItemsCollectionChangedEventHandler);
            }
        }

        /// <summary>
        /// 選択ページ情報を更新する
        /// </summary>
        public void UpdateSelectedItemsCollection()
        {
            // Pushes the current selection into the manager's PreviewDataCache as sorted page
            // numbers, then re-evaluates the rotate buttons. Without a manager or preview data it
            // returns at once.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (this.EditorPreviewManager == null || this.PreviewData == null)
                {
                    return;
                }

                // 現在ページを表示する
                CDtPreviewPanel.DisplayCurrentPage();

                // The ImageNo of each selected page is copied out and sorted ascending, so the
                // cache does not depend on selection order. For example, 5, 2, 9 becomes [2, 5,
                // 9], and an empty selection stores an empty list.
                int[] selectedPageNumbers = new int[this.PreviewData.SelectedItems.Count];
                for (int i = 0; i < this.PreviewData.SelectedItems.Count; i++)
                {
                    selectedPageNumbers[i] = this.PreviewData.SelectedItems[i].ImageNo;
                }
                Array.Sort(selectedPageNumbers);

                CDtShowPreviewData previewData = this.EditorPreviewManager.PreviewDataCache;
                // The cache receives a new List built from the sorted array.
                previewData.SetSelectedPages(new List<int>(selectedPageNumbers));

                // 編集状態の場合は無効
                if (this.EditorPreviewManager.IsEditMode)
                {
                    this.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
                    this.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
                }
                else
                {
                    // Outside edit mode, the rotate buttons need all three of these: at least one
                    // selected page, a cache whose window type is ThumbnailViewer, and CanUpload.
                    // UpdateIsEnabledRotatePageButton applies the same rule.
                    if (this.PreviewData.SelectedItems.Count > 0 && DtPreviewWindow.ThumbnailViewer.Equals(previewData.PreviewWindowType) && previewData.CanUpload)
                    {
                        // プレビュー編集権限が有れば有効
                        this.m_controlToolBar.RotateLeftPageButton.IsEnabled = true;
                        this.m_controlToolBar.RotateRightPageButton.IsEnabled = true;
                    }
                    else
                    {
                        this.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
                        this.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 選択アイテムが変更された場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void selectedItemsCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The event arguments are not read; the selection is recomputed from
                // SelectedItems. That is why callers may pass null for both.
                UpdateSelectedItemsCollection();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ページ番号テキストのKeyDownイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void pageTextKeyDownHandler(object sender, KeyEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The panel receives the text box and the key event unchanged and performs the
                // page move itself.
                this.PreviewPanel.MoveCurrentPage(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ページ番号テキストのフォーカス状態変更イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void pageTextKeyboardFocusedChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is the boxed IsKeyboardFocused bool, whose text is "True" or "False". Any
            // other text counts as lost focus.
            string isFocused = e.NewValue.ToString();
            // フォーカスを失った場合は選択ページ情報を更新する
            if (!"True".Equals(isFocused))
            {
                // Passing nulls works because the handler ignores its arguments. Leaving the page
                // box therefore republishes the selection and the rotate-button state.
                selectedItemsCollectionChangedEventHandler(null, null);
            }
        }

        /// <summary>
        /// ページ番号テキストがフォーカスを得た場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void pageTextGotKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Handles focus arriving at the page box in two ways: it selects the box's text in
            // some cases, and on Shift+Tab from the preview area it hands the tab order back to
            // the browser process.
            if (e != null)
            {
                // Focus coming from a ToolBar does not trigger select-all by itself; only the
                // mouse-over test can still allow it.
                ToolBar oldToolBar = e.OldFocus as ToolBar;
                bool isNotFromToolBar = true;
                if (null != oldToolBar)
                {
                    isNotFromToolBar = false;
                }

                // テキストを全選択する
                if (e.NewFocus.IsMouseOver || (e.OldFocus != e.NewFocus && isNotFromToolBar))
                {
                    // Select(0,0) clears any current selection. SelectAll is queued with
                    // BeginInvoke, so it runs after this focus event has finished being handled
                    // rather than inside it.
                    m_controlToolBar.CurrentPageText.Select(0, 0);
                    this.Dispatcher.BeginInvoke(new Action(m_controlToolBar.CurrentPageText.SelectAll));
                }

                // SHIFT+TABでプレビュー領域から移動した場合
                if (Keyboard.IsKeyDown(Key.Tab) && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    && (e.OldFocus is Grid || e.OldFocus is CDtPreviewItemsControl) && e.NewFocus == m_controlToolBar.CurrentPageText)
                {
                    // An items control as the old focus always hands the tab order back. A Grid
                    // does so only when its DataContext is CDtItemControlData and the manager's
                    // TabOrderSettableFlg allows it; other Grids do nothing.
                    Grid oldGrid = e.OldFocus as Grid;
                    if (null == oldGrid)
                    {
                        CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Previous, this.PreviewWindowType);
                    }
                    else if (oldGrid.DataContext is CDtItemControlData)
                    {
                        if (null != this.EditorPreviewManager && this.EditorPreviewManager.TabOrderSettableFlg)
                        {
                            CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Previous, this.PreviewWindowType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ページ番号テキストがフォーカスを失った場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void pageTextLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e != null)
            {
                // Tab from the page box into a Grid or the items control sets the next tab order
                // in the browser process. Shift is not checked here, so Shift+Tab into those
                // elements counts too.
                if (Keyboard.IsKeyDown(Key.Tab) && (e.NewFocus is Grid || e.NewFocus is CDtPreviewItemsControl))
                {
                    CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Next, this.PreviewWindowType);
                }
            }
        }

        /// <summary>
        /// 拡大ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void zoomInButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
                // setZoom clamps and caps the stepped value before it reaches Zoom.
                setZoom(true);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 縮小ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void zoomOutButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
                // Same path as zooming in, with a step of minus 10.
                setZoom(false);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ReflectedType.Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ズーム設定ダイアログボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void zoomSettingDialogButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The dialog is opened through the browser process, with the current zoom given as a
            // custom value and both standard-view options switched off. Any new zoom is applied
            // outside this method.
            CDtZoomSettingArgs zoomSettingArgs = new CDtZoomSettingArgs();
            zoomSettingArgs.ZoomType = DtZoomSettingType.Custom;
            zoomSettingArgs.ZoomValue = this.Zoom;
            zoomSettingArgs.PreviewWindow = this.PreviewWindowType;
            zoomSettingArgs.IsUseStandardView = false;
            zoomSettingArgs.IsUseStandardViewWidth = false;
            CDtBrowserProcessManager.ShowZoomSettingDialog(zoomSettingArgs);
        }

        /// <summary>
        /// ズームレベルポップアップの開閉イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void popupZoomLevelEventHandler(object sender, EventArgs e)
        {
            // Copies the toolbar's IsOpenPopupZoomLabel into ShowPreviewData on both open and
            // close. It is skipped while no preview is shown.
            if (this.ShowPreviewData != null && m_controlToolBar != null)
            {
                CDtDefines.Logger.LogComment(15u, "PopupZoomLevel IsOpen[{0}] property changed at{1}", m_controlToolBar.IsOpenPopupZoomLabel, this.GetType().Name + "." + CIwLogger.GetMethodName());
                this.ShowPreviewData.IsOpenPopupZoomLevel = m_controlToolBar.IsOpenPopupZoomLabel;
            }
        }

        /// <summary>
        /// ページ左回転ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void rotateLeftPageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Rotation is handed to the browser process as an int PDF command id. The button
                // is only enabled under the rule in UpdateSelectedItemsCollection.
                CDtBrowserProcessManager.ExecutePdfCommand((int)DtCommandId.PdfRotateLeft);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ページ右回転ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントが生じたオブジェクトの参照</param>
        /// <param name="e">イベント引数</param>
        private void rotateRightPageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Same as the left rotation, with the right-rotate command id.
                CDtBrowserProcessManager.ExecutePdfCommand((int)DtCommandId.PdfRotateRight);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// エディタ・プレビューマネージャ
        /// </summary>
        public CDtEditorPreviewManager EditorPreviewManager
        {
            get
            {
                // Read-only; assigned once in the constructor.
                return m_editorPreviewManager;
            }
        }

        /// <summary>
        /// プレビュー表示データ
        /// </summary>
        public CDtShowPreviewData ShowPreviewData
        {
            // Null until ShowPreview assigns it, and set back to null by CancelPreview. Several
            // handlers check it to tell whether a preview is being shown.
            get;
            set;
        }

        /// <summary>
        /// ページサイズリスト
        /// </summary>
        public IList<Size> SizeList
        {
            // Set by ShowPreview and cleared together with ShowPreviewData in CancelPreview.
            get;
            private set;
        }

        /// <summary>
        /// ビューワのデータ
        /// </summary>
        public CDtPreviewData PreviewData
        {
            // Created once in the constructor, which subscribes to its SelectedItems and
            // PropertyChanged.
            get;
            private set;
        }

        /// <summary>
        /// 拡大率
        /// </summary>
        public int Zoom
        {
            get
            {
                // Returns the effective value, which coerceZoomValue has already clamped.
                return (int)this.GetValue(ZoomProperty);
            }
            set
            {
                // SetValue runs coerceZoomValue. If the effective value changes, it then runs
                // onChangeZoomProperty, which raises ZoomChangedEventHandler.
                this.SetValue(ZoomProperty, value);
                // The slider receives the assigned value, and the cache then copies what the
                // slider holds. Setting ZoomProperty directly with SetValue or a binding skips
                // these two writes.
                m_controlToolBar.ZoomSliderData.Zoom = value;
                // Requires EditorPreviewManager and its PreviewDataCache to be non-null whenever
                // Zoom is assigned through this setter.
                this.EditorPreviewManager.PreviewDataCache.ThumbnailZoom = m_controlToolBar.ZoomSliderData.Zoom;
            }
        }

        /// <summary>
        /// ズーム方式
        /// </summary>
        public DtZoomMode ZoomMode
        {
            get
            {
                // Unlike Zoom, the mode has no coercion and no toolbar write. A change only raises
                // ZoomModeChangedEventHandler through onChangeZoomModeProperty.
                return (DtZoomMode)this.GetValue(ZoomModeProperty);
            }
            set
            {
                this.SetValue(ZoomModeProperty, value);
            }
        }

        /// <summary>
        /// スケーリング方式
        /// </summary>
        public BitmapScalingMode ScalingMode
        {
            // Stored by ShowPreview; this class only keeps the value.
            get;
            set;
        }

        /// <summary>
        /// PreviewPanel初期化済みかどうか
        /// </summary>
        public bool IsPreviewPanelInitialized
        {
            // Set to true only by InitializePreviewPanel; starts false in the constructor.
            get;
            private set;
        }

        /// <summary>
        /// 実行中のコマンドID
        /// </summary>
        public int ExecuteCommandId
        {
            // Public and settable; it starts at zero in the constructor.
            get;
            set;
        }

        /// <summary>
        /// プレビューウィンドウ種別
        /// </summary>
        public DtPreviewWindow PreviewWindowType
        {
            // Fixed in the constructor. It is passed to the browser-process calls for tab order,
            // key tips and the zoom dialog.
            get;
            private set;
        }

        /// <summary>
        /// 右回転前ページのCommand
        /// </summary>
        public static RoutedCommand RightRotatePageCommand
        {
            get
            {
                // These command properties return static instances, so every CDtMainWindow shares
                // the same RoutedCommand objects while each window supplies its own bindings.
                return s_rightRotatePageCommand;
            }
        }
        /// <summary>
        /// 左回転前ページのCommand
        /// </summary>
        public static RoutedCommand LeftRotatePageCommand
        {
            get
            {
                return s_leftRotatePageCommand;
            }
        }

        /// <summary>
        /// カスタムズームCommand
        /// </summary>
        public static RoutedCommand CustomZoomCommand
        {
            get
            {
                return s_customZoomCommand;
            }
        }
        /// <summary>
        /// 全ページズームCommand
        /// </summary>
        public static RoutedCommand WholePageZoomCommand
        {
            get
            {
                return s_wholePageZoomCommand;
            }
        }

        /// <summary>
        /// PDFの分割
        /// </summary>
        public static RoutedCommand PdfDivideCommand
        {
            get
            {
                return s_pdfDivideCommand;
            }
        }

        /// <summary>
        /// ページ抽出
        /// </summary>
        public static RoutedCommand PdfExtractCommand
        {
            get
            {
                return s_pdfExtractCommand;
            }
        }

        /// <summary>
        /// ページ複写
        /// </summary>
        public static RoutedCommand PdfCopyCommand
        {
            get
            {
                return s_pdfCopyCommand;
            }
        }

        /// <summary>
        /// ページ削除
        /// </summary>
        public static RoutedCommand PdfDeleteCommand
        {
            get
            {
                return s_pdfDeleteCommand;
            }
        }

        /// <summary>
        /// ページを左に90°回転
        /// </summary>
        public static RoutedCommand PdfPagesRotateLeftCommand
        {
            get
            {
                return s_pdfPagesRotateLeftCommand;
            }
        }

        /// <summary>
        /// ページを180°回転
        /// </summary>
        public static RoutedCommand PdfPagesRotate180Command
        {
            get
            {
                return s_pdfPagesRotate180Command;
            }
        }

        /// <summary>
        /// ページを右に90°回転
        /// </summary>
        public static RoutedCommand PdfPagesRotateRightCommand
        {
            get
            {
                return s_pdfPagesRotateRightCommand;
            }
        }

        /// <summary>
        /// ページ出力
        /// </summary>
        public static RoutedCommand PdfPagesExportCommand
        {
            get
            {
                return s_previewPagesExportCommand;
            }
        }

        /// <summary>
        /// プレビュー編集 開始コマンド
        /// </summary>
        public static RoutedCommand PreviewEditStartCommand
        {
            get
            {
                return s_previewEditStartCommand;
            }
        }
        /// <summary>
        /// プレビュー編集 変更コマンド
        /// </summary>
        public static RoutedCommand PreviewEditCommand
        {
            get
            {
                return s_previewEditCommand;
            }
        }

        /// <summary>
        /// ビュー拡大率の変更イベントハンドラ
        /// </summary>
        public event EventHandler<CDtZoomChangedEventArgs> ZoomChangedEventHandler;

		/// <summary>
		/// ビューズーム範囲の変更イベントハンドラ
		/// </summary>
		public event EventHandler<CDtZoomModeChangedEventArgs> ZoomModeChangedEventHandler;

        /// <summary>
        /// ウィンドウのキーボードショートカットの再読み込み
        /// </summary>
        public void ReloadOutputBarInputBindings()
        {
            // Each of these four methods passes this window to the shared input-binding handler,
            // which applies the change to it.
            m_inputBindingCommandHandler.ReloadOutputBarInputBindings(this);
        }

        /// <summary>
        /// キーボードショートカットを追加
        /// </summary>
        /// <param name="i_key"></param>
        /// <param name="i_id"></param>
        public void AddOutputBarInputBindings(Key i_key, string i_id)
        {
            // Adds a shortcut that maps i_key to the output-bar entry i_id.
            m_inputBindingCommandHandler.AddOutputBarInputBindings(this, i_key, i_id);
        }

        /// <summary>
        /// キーボードショートカットを編集
        /// </summary>
        /// <param name="i_key"></param>
        /// <param name="i_id"></param>
        public void EditOutputBarInputBindings(Key i_key, string i_id)
        {
            m_inputBindingCommandHandler.EditOutputBarInputBindings(this, i_key, i_id);
        }

        /// <summary>
        /// キーボードショートカットを削除
        /// </summary>
        /// <param name="i_id"></param>
        public void RemoveOutputBarInputBindings(string i_id)
        {
            // Removes the shortcut for i_id.
            m_inputBindingCommandHandler.RemoveOutputBarInputBindings(this, i_id);
        }

        /// <summary>
        /// Previewを表示する
        /// </summary>
        /// <param name="i_showPreviewData">BWから渡されたデータを保持しているもの</param>
        /// <param name="i_selectPages">選択ページ</param>
        /// <param name="i_totalPageCount">総ページ数</param>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_isChecked">Thumbnailの表示</param>
        /// <param name="i_scalingMode">スケーリング方式</param>
        /// <param name="i_rotateAngleType">回転角度</param>
        /// <param name="i_sizeList">ページサイズリスト</param>
        /// <returns></returns>
        public CDtIpcResultData ShowPreview(CDtShowPreviewData i_showPreviewData, IList<int> i_selectPages, int i_totalPageCount, int i_zoom, bool i_isChecked, BitmapScalingMode i_scalingMode, DtRotateAngleType i_rotateAngleType, IList<Size> i_sizeList)
        {
            // Loads a preview in a fixed order: reset the toolbar, store the data, adjust the
            // selection, show the page count, set capability, prepare and restart image creation,
            // apply the zoom and view settings, then rebuild the page data. Any exception is
            // logged and returned in the result instead of being thrown.
            CDtIpcResultData result = new CDtIpcResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ツールバーの初期化
                initializePreviewPaneToolBar();

                // Stored first because the selection step and the rotation assignment below read
                // it. A single selected page is then cleared: SelectedPages [4] becomes an empty
                // list, while [2, 3] is left as it is.
                this.ShowPreviewData = i_showPreviewData;
                int totalPageCount = i_totalPageCount;

                // 表示ページが一つの場合
                if (null != this.ShowPreviewData && null != this.ShowPreviewData.SelectedPages && this.ShowPreviewData.SelectedPages.Count == 1)
                {
                    // 空で上書き
                    this.ShowPreviewData.SetSelectedPages(new List<int>());
                }

                // Formatted with the current thread's culture and inserted into a localized string
                // for the total-page label.
                string totalPagetext = totalPageCount.ToString(Thread.CurrentThread.CurrentCulture);

                // ページ数を表示用のTextBlockに設定
                this.m_controlToolBar.TotalPageText.Content = CDtBrowserLocalizeData.Instance.GetProperty("GL_PRV_0001_0014", totalPagetext);

                if (null != i_showPreviewData)
                {
                    // Tells the edit handler whether uploads are allowed. Skipped when no data is
                    // given.
                    this.m_editCommandHandler.SetRootLibraryCapability(i_showPreviewData.CanUpload);
                }

                // PreviewPanelのメモリ使用量を取得し設定する
                this.PreviewPanel.SetUsedMemoryAtShowPreview();

                // Initializes the image creator only if neither an earlier ShowPreview nor
                // InitializePreviewPanel has done so.
                if (!this.PreviewPanel.IsImageCreatorInitialized)
                {
                    // PreviewImageCreatorを初期化する
                    this.PreviewPanel.InitializePreviewImageCreator(this.EditorPreviewManager);
                }

                // 画像生成停止を解除して
                this.PreviewPanel.StartCreatingImage();

                // Goes through the Zoom setter, so the value is coerced and written to the slider
                // and cache. The following settings are plain stores, and the rotation is written
                // into ShowPreviewData, which must be non-null at this point.
                this.Zoom = i_zoom;
                this.ScalingMode = i_scalingMode;
                this.ShowPreviewData.RotateAngleType = i_rotateAngleType;
                this.SizeList = i_sizeList;

                // Preview関連のデータを初期化する
                this.PreviewPanel.UpdateAllPreviewPageData(false, totalPageCount, i_selectPages);
            }
            catch (Exception e)
            {
                // On failure, the result carries Failure and the exception, so callers check
                // Result rather than catching.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Failure;
                result.InnerException = e;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
            return result;
        }

        /// <summary>
        /// プレビューウィンドウを閉じる
        /// </summary>
        public void CancelPreview()
        {
            // Tears down the current preview: it releases the preview document wrapper, empties
            // the lists, closes the panel popup, stops the panel thread and cancels a running
            // drag. Errors are logged and swallowed, so callers get no failure signal.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (null != ShowPreviewData)
                {
                    if (null != this.EditorPreviewManager && null != this.EditorPreviewManager.ModelWrapperManager)
                    {
                        // The wrapper is deleted in Preview usage mode. ShowPreviewData and
                        // SizeList are cleared only here, so without a manager or
                        // ModelWrapperManager both keep their values.
                        this.EditorPreviewManager.ModelWrapperManager.Delete(ShowPreviewData.Wrapper, DtDocumentUsageMode.Preview);
                        this.ShowPreviewData = null;
                        this.SizeList = null;
                    }
                }

                // Clearing SelectedItems raises CollectionChanged. With a manager present,
                // UpdateSelectedItemsCollection then stores an empty selection in the cache and
                // disables the rotate buttons.
                this.PreviewData?.PreviewInfoList?.Clear();
                this.PreviewData?.SelectedItems?.Clear();

                // PreviewPanelを止める
                if (null != this.PreviewPanel)
                {
                    // プレビュー表示枠のポップアップを閉じる
                    if (null != this.PreviewPanel.PreviewArea)
                    {
                        // The popup is closed before the thread is stopped.
                        this.PreviewPanel.PreviewArea.ClosePreviewPanelPopup();
                    }
                    // スレッドを停止する
                    this.PreviewPanel.StopThread();
                }

                // ドラッグ中の場合はドラッグ操作を中断する
                if (CDtDragDropManager.GetInstance().IsDoingDragDrop)
                {
                    // The drag state lives in the drag-drop manager's shared instance, so any drag
                    // it reports as running is cancelled, not only one started in this window.
                    CDtDragDropManager.GetInstance().CancelDragDrop();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// プレビューウィンドウを閉じる
        /// </summary>
        public void ClosePreviewWindow()
        {
            // The flag is set first so mainWindowClosing lets the close through. The window is
            // disposed before Close, and Close is called only on a loaded window.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                m_forceClosing = true;
                if (null != PreviewPanel)
                {
                    // Disposal is skipped when there is no panel; the Closed handler still calls
                    // Dispose after a successful Close.
                    Dispose();
                }
                if (this.IsLoaded)
                {
                    Close();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Command実行可否の再評価
        /// </summary>
        public void CanExecuteCommands()
        {
            // Preview中は処理しない
            if (this.ShowPreviewData == null || this.ShowPreviewData.PreviewCancelRequest)
            {
                return;
            }
            // Re-evaluates the edit commands only while a preview is shown and no cancel is
            // pending.
            this.m_editCommandHandler.CanExecuteCommands();
        }

        /// <summary>
        /// MouseDown処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                // The cursor is compared by reference with the shared Cursors.Wait instance. While
                // it shows, the event is marked handled and base handling is skipped, so no
                // element below receives the click.
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewMouseDown(e);
            // After normal handling, a click that leaves keyboard focus outside the window moves
            // focus into it and on to the next focusable element. The zoom popup is excluded so a
            // click does not pull focus away from it while it is open or focused.
            if (!this.IsKeyboardFocusWithin && !this.m_controlToolBar.PopupZoomLevel.IsOpen && !this.m_controlToolBar.PopupZoomLevel.IsKeyboardFocusWithin)
            {
                Keyboard.Focus(this);
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                this.MoveFocus(request);
            }
        }
        /// <summary>
        /// MouseUp処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewMouseUp(e);
        }

        /// <summary>
        /// KeyDown処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }

                // Only real key-down events are evaluated for key tips.
                if (e.IsDown)
                {
                    bool isAlt = (Keyboard.GetKeyStates(Key.LeftAlt) & KeyStates.Down) > 0 ||
                                 (Keyboard.GetKeyStates(Key.RightAlt) & KeyStates.Down) > 0;
                    bool isDelete = (Keyboard.GetKeyStates(Key.Delete) & KeyStates.Down) > 0;
                    bool isCtrl = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) > 0 ||
                                  (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) > 0;
                    bool isShift = (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 ||
                                   (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0;
                    // isCtrlShiftKey tells whether the key just pressed is itself Ctrl or Shift.
                    // For example, holding Ctrl and pressing Shift makes all three flags true, so
                    // the shortcut tip opens; Ctrl+Shift+A does not, because A is neither key.
                    bool isCtrlShiftKey = Key.LeftCtrl.Equals(e.Key) || Key.RightCtrl.Equals(e.Key) || Key.LeftShift.Equals(e.Key) || Key.RightShift.Equals(e.Key);

                    // CTRL+SHIFT+キーワード
                    if (isCtrl && isShift && isCtrlShiftKey)
                    {
                        CDtBrowserProcessManager.OpenShortcutKeyTip(this.PreviewWindowType);
                    }
                    // ALT+キーワード
                    else if (isAlt && !isCtrl && !isShift && !isDelete)
                    {
                        // Alt with no Ctrl, Shift or Delete held opens the ribbon key tips.
                        CDtBrowserProcessManager.OpenRibbonKeyTip(this.PreviewWindowType);
                    }
                }
            }
            // Base handling runs after the tip logic, so input bindings still see the key.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// KeyUp処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (e != null)
            {
                // When Ctrl or Shift is released, the shortcut tip closes once both are no longer
                // held together. For example, with Ctrl still held, releasing Shift leaves isShift
                // false, so the tip closes. There is no wait-cursor check here, so releases always
                // reach the base class.
                if (e.IsUp)
                {
                    bool isCtrl = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) > 0 ||
                                  (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) > 0;
                    bool isShift = (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 ||
                                   (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0;
                    bool isCtrlShiftKey = Key.LeftCtrl.Equals(e.Key) || Key.RightCtrl.Equals(e.Key) || Key.LeftShift.Equals(e.Key) || Key.RightShift.Equals(e.Key);

                    // CTRL+SHIFT+キーアップ
                    if (isCtrlShiftKey && (!isCtrl || !isShift))
                    {
                        CDtBrowserProcessManager.CloseShortcutKeyTip(this.PreviewWindowType);
                    }
                }
            }
            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// DragEnter処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                // Same wait-cursor guard as for mouse input: drag enter is swallowed while busy.
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewDragEnter(e);
        }

        /// <summary>
        /// DragOver処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                // Drag over is swallowed while the wait cursor shows.
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewDragOver(e);
        }

        /// <summary>
        /// Drop処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                // A drop is swallowed while the wait cursor shows, so no drop is processed during
                // that time.
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewDrop(e);
        }

        /// <summary>
        /// DragLeave処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            //Waitカーソル時は操作不可とする
            if (e != null)
            {
                // Drag leave is swallowed while the wait cursor shows.
                if (System.Windows.Input.Cursors.Wait == this.Cursor)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewDragLeave(e);
        }
        /// <summary>
        /// ページ回転ボタン有効無効判定
        /// </summary>
        public void UpdateIsEnabledRotatePageButton()
        {
            // 編集状態の場合は無効
            if (this.EditorPreviewManager.IsEditMode)
            {
                // Edit mode disables both rotate buttons regardless of the selection.
                this.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
                this.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
            }
            else
            {
                CDtShowPreviewData previewData = this.EditorPreviewManager.PreviewDataCache;
                // Same rule as in UpdateSelectedItemsCollection, but without republishing the
                // selection; a null cache leaves the buttons disabled.
                if (this.PreviewData.SelectedItems.Count > 0 && null != previewData && DtPreviewWindow.ThumbnailViewer.Equals(previewData.PreviewWindowType) && previewData.CanUpload)
                {
                    // プレビュー編集権限が有れば有効
                    this.m_controlToolBar.RotateLeftPageButton.IsEnabled = true;
                    this.m_controlToolBar.RotateRightPageButton.IsEnabled = true;
                }
                else
                {
                    this.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
                    this.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
                }
            }
        }
    }
}
