/*
 * Holds the state of one preview pane: requested zoom and rotation, bitmap list, image sizes,
 * focus and paging flags, plug-in data, the last scroll position and a cache of per-page scroll
 * bounds. The constructor gathers the pane's toolbar and viewer controls into an array indexed by
 * CDtPreviewPane.PreviewControlIndex. It also opens a named mutex whose name is built from the
 * pane's window kind. The page cache is filled through GetPreviewPageCache or SetPreviewPageCache
 * and checked by HasPreviewPageDataCache against the current view settings. It is dropped on a
 * mismatch or by SetImageSize, and Dispose closes the mutex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 各プレビューコントロールのデータを管理するクラスです。
    /// </summary>
    public class CDtPreviewControlData : IDisposable
    {
        /// <summary>
        /// プレビューのビューを含んでいるアイテムを管理するクラス
        /// </summary>
        private CDtPreviewItemManager m_previewItemManager;

        /// <summary>
        /// PlugInの状態を監視しているクラス
        /// </summary>
        private CDtPlugInManager m_plugInManager;

        /// <summary>
        /// 回転角度
        /// </summary>
        private volatile int m_rotateAngle;

        /// <summary>
        /// リクエストズーム
        /// </summary>
        private volatile int m_requestZoom;

        /// <summary>
        /// リクエストズーム種別
        /// </summary>
        private volatile DtZoomSettingType m_requestZoomType;

        /// <summary>
        /// サムネイル画像イメージソース
        /// </summary>
        private volatile ImageSource m_thumbnailImageSource;

        /// <summary>
        /// ウィンドウ
        /// </summary>
        private volatile Window m_window;

        /// <summary>
        /// ボタン他、コントロール・メンバ変数
        /// </summary>
        private volatile object[] m_control;

        /// <summary>
        /// 現在値・最小値・最大値を宣言
        /// </summary>
        private volatile IList<Size> m_imageSize;

        /// <summary>
        /// 前回のスクロール位置
        /// </summary>
        private volatile CDtScrollPosition m_scrollPosition;

        /// <summary>
        /// プレビュー(ワイド/スタンダード)表示か、それともサムネイル一覧表示か
        /// </summary>
        private bool m_isFocuedViewer;

        /// <summary>
        /// プレビューイメージビットマップのリスト
        /// </summary>
        private volatile Collection<CDtPreviewBitmapData> m_bitmapDataList = null;

        /// <summary>
        /// ページ指定入力が現在ページ数と等しか
        /// </summary>
        private volatile bool m_isSameFile = false;

        /// <summary>
        /// グルーピングモードかどうか
        /// </summary>
        private bool m_isGroupingView = false;

        /// <summary>
        /// ページ移動中かどうか
        /// </summary>
        private bool m_isPageChange;

        /// <summary>
        /// グルーピングプレビュー用ヘルパークラス
        /// </summary>
        private CDtGroupingPreviewHelper m_groupingHelper;

        /// <summary>
        /// フォーカスがあるかどうか
        /// </summary>
        private volatile bool m_isFocus;

        /// <summary>
        /// PlugIn情報
        /// </summary>
        private volatile IDtPreviewPlugIn m_pluginInfo;

        /// <summary>
        /// PlugInでファイルパスを取得するためのデリゲート
        /// </summary>
        private Func<IDtViewItemInfo, string, string> m_getFilePathDelegate;

        /// <summary>
        /// 各プレビューリクエスト処理を同時実行させないための排他制御用
        /// </summary>
        private volatile Mutex m_cancelRequestMutex;

        /// <summary>
        /// PlugIn情報反映処理が終了しているかのフラグ
        /// </summary>
        private volatile bool m_initPlugin;

        /// <summary>
        /// フォーカスのあるコントロール
        /// </summary>
        private volatile int m_focusControl;

        /// <summary>
        /// ターンページ処理中か
        /// </summary>
        private volatile bool m_turnPage = false;

        /// <summary>
        /// Ipc用ページ情報リスト
        /// </summary>
        private volatile IList<int> m_pageNumList;

        /// <summary>
        /// プレビューページキャッシュデータ
        /// </summary>
        private List<CDtInternalPreviewPageData> m_previewPageDataCache = null;

        /// <summary>
        /// Webブラウザプロセスプレビュー管理オブジェクトです。
        /// </summary>
        private CDtWebBrowserProcessPreviewManager m_webBrowserProcessPreviewManager = null;

        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// プレビューイメージのビューを管理するクラス
        /// </summary>
        public CDtPreviewItemManager PreviewItemManager
        {
            get
            {
                return this.m_previewItemManager;
            }
            set
            {
                this.m_previewItemManager = value;
            }
        }

        /// <summary>
        /// PlugInの状態を監視しているクラス
        /// </summary>
        public CDtPlugInManager PlugInManager
        {
            get
            {
                return this.m_plugInManager;
            }
            set
            {
                this.m_plugInManager = value;
            }
        }

        /// <summary>
        /// 回転角度
        /// </summary>
        public int RotateAngle
        {
            // The backing field is volatile, so a value set on one thread is read fresh on
            // another. Most properties here forward to volatile fields in the same way.
            get
            {
                return this.m_rotateAngle;
            }
            set
            {
                this.m_rotateAngle = value;
            }
        }

        /// <summary>
        /// リクエストズーム
        /// </summary>
        public int RequestZoom
        {
            get
            {
                return this.m_requestZoom;
            }
            set
            {
                this.m_requestZoom = value;
            }
        }

        /// <summary>
        /// リクエストズーム種別
        /// </summary>
        public DtZoomSettingType RequestZoomType
        {
            get
            {
                return this.m_requestZoomType;
            }
            set
            {
                this.m_requestZoomType = value;
            }
        }

        /// <summary>
        /// サムネイル画像イメージソース
        /// </summary>
        public ImageSource ThumbnailImageSource
        {
            get
            {
                return this.m_thumbnailImageSource;
            }
            set
            {
                this.m_thumbnailImageSource = value;
            }
        }

        /// <summary>
        /// ウィンドウ
        /// </summary>
        public Window Window
        {
            get
            {
                return this.m_window;
            }
            set
            {
                this.m_window = value;
            }
        }

        /// <summary>
        /// 現在値・最小値・最大値を宣言
        /// </summary>
        public IList<Size> ImageSize
        {
            // Read-only here; the list is swapped only through SetImageSize, which also empties
            // the page cache.
            get
            {
                return this.m_imageSize;
            }
        }

        /// <summary>
        /// 直前のスクロール位置
        /// </summary>
        internal CDtScrollPosition ScrollPosition
        {
            get
            {
                // Null until a caller stores a position, because the constructor does not create
                // one.
                return this.m_scrollPosition;
            }
            set
            {
                this.m_scrollPosition = value;
            }
        }

        /// <summary>
        /// プレビュー(ワイド/スタンダード)表示か、それともサムネイル一覧表示か
        /// </summary>
        public bool IsFocuedViewer
        {
            get
            {
                return this.m_isFocuedViewer;
            }
            set
            {
                this.m_isFocuedViewer = value;
            }
        }

        /// <summary>
        /// プレビューイメージビットマップのリスト
        /// </summary>
        public Collection<CDtPreviewBitmapData> BitmapDataList
        {
            get
            {
                // Starts as the empty collection made by the constructor. SetBitmapDataList
                // replaces the instance, so callers holding an earlier reference keep the old
                // collection.
                return this.m_bitmapDataList;
            }
        }

        /// <summary>
        /// サムネイルページ表示が可能か
        /// </summary>
        public bool CanUpload
        {
            get
            {
                // Backed by m_canUpload, which is declared after the properties with an
                // initializer of true.
                return this.m_canUpload;
            }
            set
            {
                this.m_canUpload = value;
            }
        }

        /// <summary>
        /// グルーピングモードかどうか
        /// </summary>
        public bool IsGroupingView
        {
            get
            {
                return this.m_isGroupingView;
            }
            set
            {
                this.m_isGroupingView = value;
            }
        }

        /// <summary>
        /// ページ移動中かどうか。
        /// </summary>
        public bool IsPageChange
        {
            get
            {
                return this.m_isPageChange;
            }
            set
            {
                this.m_isPageChange = value;
            }
        }

        /// <summary>
        /// グルーピングプレビュー用ヘルパークラス
        /// </summary>
        public CDtGroupingPreviewHelper GroupingPreviewHelper
        {
            get 
            { 
                return this.m_groupingHelper; 
            }
            set 
            { 
                this.m_groupingHelper = value;
            }
        }

        /// <summary>
        /// フォーカスがあるかどうか
        /// </summary>
        public bool IsFocus
        {
            get
            {
                return this.m_isFocus;
            }
            set
            {
                this.m_isFocus = value;
            }
        }

        /// <summary>
        /// PlugIn情報
        /// </summary>
        public IDtPreviewPlugIn PluginInfo
        {
            get
            {
                return this.m_pluginInfo;
            }
            set
            {
                this.m_pluginInfo = value;
            }
        }

        /// <summary>
        /// PlugInでファイルパスを取得するためのデリゲート
        /// </summary>
        public Func<IDtViewItemInfo, string, string> GetFilePathDelegate
        {
            get
            {
                return this.m_getFilePathDelegate;
            }
            set
            {
                this.m_getFilePathDelegate = value;
            }
        }

        /// <summary>
        /// 各プレビューリクエスト処理を同時実行させないための排他制御用
        /// </summary>
        public Mutex CancelRequestMutex
        {
            get
            {
                // The setter can swap the mutex. Dispose closes only the one held at that moment
                // and then clears the field, so this getter returns null after disposal.
                return this.m_cancelRequestMutex;
            }
            set
            {
                this.m_cancelRequestMutex = value;
            }
        }

        /// <summary>
        /// PlugIn情報反映処理が終了しているかのフラグ
        /// </summary>
        public bool InitPlugin
        {
            get
            {
                return this.m_initPlugin;
            }
            set
            {
                this.m_initPlugin = value;
            }
        }

        /// <summary>
        /// フォーカスのあるコントロール
        /// </summary>
        public int FocusControl
        {
            get
            {
                // Holds a PreviewControlIndex value as an int; the constructor starts it at
                // INDEX_OTHER.
                return this.m_focusControl;
            }
            set
            {
                this.m_focusControl = value;
            }
        }

        /// <summary>
        /// ページ指定入力が現在ページ数と等しか
        /// </summary>
        public bool IsSameFile
        {
            get
            {
                return this.m_isSameFile;
            }
            set
            {
                this.m_isSameFile = value;
            }
        }
        /// <summary>
        /// ターンページ処理中か
        /// </summary>
        public bool TurnPage
        {
            get
            {
                return this.m_turnPage;
            }
            set
            {
                this.m_turnPage = value;
            }
        }

        /// <summary>
        /// Ipc用ページ情報リスト
        /// </summary>
        public IList<int> PageNumList
        {
            get
            {
                // Starts as an empty List<int>; SetPageNumList replaces the whole list.
                return this.m_pageNumList;
            }
        }

        /// <summary>
        /// メインWindow取得。
        /// </summary>
        public CDtMainWindow MainWindow
        {
            get
            {
                // Uses this window directly when it is a CDtMainWindow, otherwise its owner.
                // Window must be set, and the result is null when neither is a CDtMainWindow.
                var result = this.Window as CDtMainWindow;

                if ( result == null )
                    result = this.Window.Owner as CDtMainWindow;

                return result;
            }
        }

        /// <summary>
        /// エディタプロセス管理オブジェクトです。
        /// </summary>
        public CDtEditorProcessManager EditorProcessManager { get; set; }

        /// <summary>
        /// プレビューWebブラウザプロセスマネージャーです。
        /// </summary>
        public CDtWebBrowserProcessPreviewManager WebBrowserPreviewManager
        {
            get
            {
                // Fetched from CDtWebBrowserProcessPreviewManager.Instance on first read and kept.
                // Later reads return the same reference without going back to Instance.
                if (null == m_webBrowserProcessPreviewManager)
                {
                    m_webBrowserProcessPreviewManager = CDtWebBrowserProcessPreviewManager.Instance;
                }
                return m_webBrowserProcessPreviewManager;
            }
        }

        /// <summary>
        /// PDFコマンドを実行中かどうかを取得または設定します。
        /// </summary>
        public bool IsPdfCommandExecuting
        {
            // Auto-property that starts false; nothing in this class changes it.
            get;
            set;
        }

        /// <summary>
        /// ツールバー等UIコンポーネント使用可能かのフラグ取得
        /// </summary>
        private bool m_canUpload = true;

        /// <summary>
        /// 初期化を行います
        /// </summary>
        /// <param name="i_previewPane">プレビューペイン</param>
        /// <param name="i_window">このインスタンスのウィンドウ</param>
        public CDtPreviewControlData( CDtPreviewPane i_previewPane, Window i_window )
        {

            // The try/finally pairs the start log with an end log even when construction throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );

                // The pane is read below for its toolbar, viewer and window kind, so it must be
                // non-null once this check has run.
                if ( i_previewPane == null )
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>( i_previewPane, "i_previewPane" );

                this.m_window = i_window;
                this.m_previewItemManager = null;
                this.m_bitmapDataList = null;
                // Starts with an empty collection so BitmapDataList is usable before
                // SetBitmapDataList is called.
                this.m_bitmapDataList = new Collection<CDtPreviewBitmapData>();

                this.m_pluginInfo = null;
                this.m_requestZoom = 0;
                // Zoom starts at 0 with type NotSelected until a caller sets a request.
                this.m_requestZoomType = DtZoomSettingType.NotSelected;
                this.m_isPageChange = false;
                // m_canUpload already has an initializer of true; the constructor sets it again
                // along with the other flags.
                this.m_canUpload = true;
                this.m_initPlugin = false;
                this.m_isSameFile = false;
                this.m_turnPage = false;
                this.m_focusControl = (int)CDtPreviewPane.PreviewControlIndex.INDEX_OTHER;
                this.m_pageNumList = new List<int>();

                // Sixteen slots, one for each control stored below. Each slot index is the int
                // value of a PreviewControlIndex member, so every index used must be below 16.
                m_control = new object[16];
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_ZOOM_COMBOBOX] = i_previewPane.ToolBar.ZoomButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_DTV_ZOOM_IN] = i_previewPane.ToolBar.ZoomInButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_DTV_ZOOM_OUT] = i_previewPane.ToolBar.ZoomOutButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_VIEW_FIT_WIDTH] = i_previewPane.ToolBar.ZoomPageWidthButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_VIEW_FIT_BOTH] = i_previewPane.ToolBar.ZoomWholePageButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_PREV_PAGE_BUTTON_ON_TOOLBAR] = i_previewPane.ToolBar.LeftButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_NEXT_PAGE_BUTTON_ON_TOOLBAR] = i_previewPane.ToolBar.RightButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_CURRENT_PAGE_TEXT] = i_previewPane.ToolBar.CurrentPageText;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_MOUSE_MODE] = i_previewPane.ToolBar.GrabModeButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_PAGE_VIEW_BUTTON] = i_previewPane.ToolBar.PageViewChangeButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_THUMBBNAIL_VIEW_BUTTON] = i_previewPane.ToolBar.ThumbnailViewChangeButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_GROUPING_COMBOBOX] = i_previewPane.ToolBar.GroupComboBox;
                // The two page buttons of the image viewer come from m_imageViewer rather than
                // from the toolbar.
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_PREVIEW_PREV_PAGE_BUTTON] = i_previewPane.m_imageViewer.PrevPageButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_PREVIEW_NEXT_PAGE_BUTTON] = i_previewPane.m_imageViewer.NextPageButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_ROTATE_LEFT_BUTTON] = i_previewPane.ToolBar.RotateLeftPageButton;
                m_control[(int)CDtPreviewPane.PreviewControlIndex.INDEX_ROTATE_RIGHT_BUTTON] = i_previewPane.ToolBar.RotateRightPageButton;

                // The mutex name joins a fixed prefix with the pane's WindowKind, formatted with
                // the current culture.
                string _mutexName = string.Format( CultureInfo.CurrentCulture, "SELNEVEL_ELROVO_MUTEX_PREVIEW_CANCEL_{0}", i_previewPane.WindowKind.ToString() );
                // The name is passed through GetTerminalExclusiveName with the Mutex type, and
                // that result is the system-wide name used below.
                _mutexName = CDtBrowserUtility.GetTerminalExclusiveName( CDtTerminalManager.DtExclusiveType.Mutex, _mutexName );
                // A named mutex created with initiallyOwned false. Instances that resolve to the
                // same name, even in other processes, share one kernel mutex, and this constructor
                // does not acquire it.
                this.m_cancelRequestMutex = new Mutex( false, _mutexName );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }

        }

        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~CDtPreviewControlData()
        {
            // Runs only if Dispose was not called. It passes false, so the mutex is not touched
            // from the finalizer thread and only the disposed flag is set.
            this.Dispose( false );
        }

        /// <summary>
        /// プレビューイメージビットマップのリストをセットする
        /// </summary>
        public void SetBitmapDataList( Collection<CDtPreviewBitmapData> i_bitmapDataList )
        {
            // Stores the caller's collection by reference without copying; a null argument leaves
            // BitmapDataList null.
            this.m_bitmapDataList = i_bitmapDataList;
        }

        /// <summary>
        /// 現在値・最小値・最大値をセットする
        /// </summary>
        public void SetImageSize( IList<Size> i_imageSize )
        {
            this.m_imageSize = i_imageSize;
            // Changing sizes empties the page cache, so HasPreviewPageDataCache returns false
            // until it is filled again. Before any cache exists, the null-conditional call does
            // nothing.
            m_previewPageDataCache?.Clear();
        }

        /// <summary>
        /// Ipc用ページ情報をセットする
        /// </summary>
        public void SetPageNumList( IList<int> i_pageNumList )
        {
            // Replaces the list by reference; the caller's list is not copied.
            this.m_pageNumList = i_pageNumList;
        }

        /// <summary>
        /// コントロール・メンバ変数を返却する
        /// </summary>
        public object[] GetControl()
        {
            // Returns the internal array itself, so writes to its slots change what this instance
            // holds.
            return (object[])this.m_control;
        }

        /// <summary>
        /// キャッシュが有効かどうか判定する
        /// </summary>
        /// <param name="i_key">キャッシュデータのキー情報</param>
        /// <returns>有効なキャッシュが存在しているかどうか</returns>
        internal bool HasPreviewPageDataCache(CDtInternalPreviewPageKeyData i_key)
        {

            // Only the first entry's key is checked, so the cache is treated as one set built
            // under a single key. The result is null when the cache is null or empty, or when its
            // first entry has no key; then only the count below decides.
            var keyData = m_previewPageDataCache?.FirstOrDefault()?.Key;
            if (keyData != null)
            {
                // If any of the five settings differs, the whole cache is cleared. Example: with a
                // cached key of zoom 100 and rotation 0, a request with zoom 150 clears it and the
                // method returns false. Sizes use exact double equality, so a width of 800.0
                // against 800.5 also clears it. i_key must be non-null here.
                if (keyData.RotateAngle != i_key.RotateAngle ||
                    keyData.ZoomType != i_key.ZoomType ||
                    keyData.Zoom != i_key.Zoom ||
                    !keyData.ViewHeight.Equals(i_key.ViewHeight) ||
                    !keyData.ViewWidth.Equals(i_key.ViewWidth))
                {
                    m_previewPageDataCache.Clear();
                }
            }

            // This is a lifted comparison: a null cache gives null > 0, which is false. Otherwise
            // it is true only for a non-empty list that survived the key check.
            return m_previewPageDataCache?.Count > 0;
        }

        /// <summary>
        /// プレビューページキャッシュにデータをセットする
        /// </summary>
        /// <param name="i_pageData">プレビューページ情報</param>
        internal void SetPreviewPageCache(IList<CDtInternalPreviewPageData> i_pageData)
        {
            if (i_pageData != null)
            {
                // Copies the items into a new list, so later changes to the caller's list do not
                // reach the cache. A null argument leaves the existing cache unchanged.
                m_previewPageDataCache = new List<CDtInternalPreviewPageData>(i_pageData);
            }
        }

        /// <summary>
        /// プレビューページキャッシュのデータを返却する
        /// </summary>
        /// <returns>プレビューページキャッシュ</returns>
        internal IList<CDtInternalPreviewPageData> GetPreviewPageCache()
        {
            if (m_previewPageDataCache == null)
            {
                // Created lazily so callers always receive a list, never null.
                m_previewPageDataCache = new List<CDtInternalPreviewPageData>();
            }

            // Returns the live list, not a copy; entries a caller adds become the cache that
            // HasPreviewPageDataCache checks.
            return m_previewPageDataCache;
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Releases the mutex first, then stops the finalizer because nothing is left for it to
            // do.
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">ディスポーズするか。破棄される場合以外はfalse。</param>
        private void Dispose( bool i_disposing )
        {
            // m_disposed makes repeated Dispose calls, and a finalizer run after them, do nothing.
            if ( !m_disposed )
            {
                // Managed objects are touched only on the explicit Dispose path, since from the
                // finalizer they may already have been finalized.
                if ( i_disposing )
                {
                    if ( this.m_cancelRequestMutex != null )
                    {
                        // Close releases this instance's handle to the named mutex. The field is
                        // then cleared so CancelRequestMutex returns null.
                        this.m_cancelRequestMutex.Close();
                        this.m_cancelRequestMutex = null;
                    }
                }

                m_disposed = true;
            }
        }
    }
}
