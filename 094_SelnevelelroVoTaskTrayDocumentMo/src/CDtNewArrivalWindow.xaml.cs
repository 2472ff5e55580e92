using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Collections.Specialized;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// NewArrivalWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtNewArrivalWindow : Window
    {
        #region 列挙

        /// <summary>
        /// コンテキストメニューの辞書のKey
        /// </summary>
        private enum DtContextMenuDictionaryKey
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0
            ,
            /// <summary>
            /// マイトレイ
            /// </summary>
            MyTray = 1
            ,
            /// <summary>
            /// マイトレイ単体ドキュメント
            /// </summary>
            MyTrayDocument = 2
            ,
            /// <summary>
            /// マイトレイ複数ドキュメント
            /// </summary>
            MyTrayDocuments = 3
            ,
            /// <summary>
            /// 監視フォルダ
            /// </summary>
            MonitoringFolder = 4
            ,
            /// <summary>
            /// 監視フォルダ単体ドキュメント
            /// </summary>
            MonitoringFolderDocument = 5
            ,
            /// <summary>
            /// 監視フォルダ複数ドキュメント
            /// </summary>
            MonitoringFolderDocuments = 6
        }

        #endregion

        #region フィールド

        /// <summary>
        /// Upper limit for one open request. From a menu or a double click, a larger selection
        /// opens only its first item; from Enter it opens nothing. Example: with 11 documents
        /// selected, a double click opens 1 and Enter opens 0.
        /// </summary>
        private readonly int MAX_OPEN_ITEM_COUNT = 10;
        private bool m_autoCloseWindow;
        private double m_windowLocationLeft;
        private double m_windowLocationTop;
        private double m_windowLocationHeight;
        private double m_windowLocationWidth;
        /// <summary>
        /// Default size, used when the saved position is off every screen.
        /// </summary>
        private double m_defaultWindowLocationHeight = 255;
        private double m_defaultWindowLocationWidth = 360;
        private bool m_isShowing;
        private bool m_isTextContextMenuOpened;

        /// <summary>ダブルクリック用フラグ</summary>
        private bool m_isMouseUpEventFlg;

        /// <summary>ダブルクリック用の対策変数</summary>
        private bool m_isOnceDoubleClickEventFlg;

        private Dictionary<DtContextMenuDictionaryKey, ContextMenu> m_contextMenuItemDictionary = new Dictionary<DtContextMenuDictionaryKey, ContextMenu>();


        #endregion

        #region コンストラクタ / デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtNewArrivalWindow()
        {
            this.InitializeComponent();
            m_newArrivalTreeView.SelectionChanged += selectionChangedEventHandler;
            m_newArrivalTreeView.ItemsSourceChanged += treeViewItemsSourceChangedEventHandler;
            // The topmost setting is read once, when the window is built.
            this.Topmost = CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost;
            this.createContextMenu();
            // Initialize only writes start and end log entries.
            Initialize();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtNewArrivalWindow()
        {
            // On finalization the expand states are saved, as in windowClosingEventHandler, when the tree can be read from this thread.
            try
            {
                var expandStatus = GetExpandData();
                CDtSettigInfoHandler.TaskTrayUISetting.SetAllExpandStatus(expandStatus);
                CDtSettigInfoHandler.SaveUISettingInfo();
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion

        #region イベントハンドラ

        #region 公開変数
        /// <summary>新着到着ウィンドウ｜ドキュメントオープンイベントハンドラ</summary>
        internal event EventHandler<CDtClearNewArrivalEventArgs> OpenDocumentEvent;
        /// <summary>新着到着ウィンドウ｜フォルダオープンイベントハンドラ</summary>
        internal event EventHandler<CDtClearNewArrivalEventArgs> OpenFolderEvent;
        /// <summary>新着到着ウィンドウ｜読了イベントハンドラ</summary>
        internal event EventHandler<CDtClearNewArrivalEventArgs> ConfirmDocumentEvent;
        /// <summary>新着到着ウィンドウ｜フォルダ読了イベントハンドラ</summary>
        internal event EventHandler<CDtClearNewArrivalEventArgs> ConfirmDocumentsEvent;
        /// <summary>新着到着ウィンドウ｜ウィンドウ消滅イベントハンドラ</summary>
        internal event EventHandler AutoCloseWindowEvent;
        #endregion
        #region 公開プロパティ / メソッド
        public void ShowWindow()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                CDtDefines.Logger.LogComment(65535u, "ShowWindow ItemCount=[{0}] m_isShowing=[{1}]", new object[] { m_newArrivalTreeView.Items.Count, m_isShowing });
                // The window is made visible and placed before Show, so it appears at the restored
                // or default position. Once the window has been closed, this raises
                // InvalidOperationException. The exception is logged, and m_isShowing and the
                // click flags are then left unchanged.
                Visibility = Visibility.Visible;
                SetDefaultDisplayLocation();
                Show();
                this.m_isShowing = true;
                m_isOnceDoubleClickEventFlg = false;
                m_isMouseUpEventFlg = false;
            }
            catch(InvalidOperationException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        public void CloseWindow()
        {
            try{
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Set before Close so that windowClosingEventHandler skips AutoCloseWindowEvent;
                // that handler then resets the flag. The event is therefore raised only when the
                // window is closed some other way than through this method.
                m_autoCloseWindow = true;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }


        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                this.m_isShowing = false;
                if (m_newArrivalTreeView.SelectedItems != null && m_newArrivalTreeView.SelectedItems.Count > 0) {
                    m_newArrivalTreeView.UnSelectAll();
                }

                //フォルダ毎の展開ステータスを取得する。
                var expandData = this.GetExpandData();

                // ウィンドウの位置、サイズの保存
                CDtNotificationWindowLocation location = CDtNotificationWindowLocation.GetInstance();
                // setDisplayLocation updates the shared location on every move and resize, so it
                // holds the last position and size of this window.
                if (location != null) {
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowTop = location.GetLocation().Top;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowLeft = location.GetLocation().Left;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowHeight = location.GetLocation().Height;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowWidth = location.GetLocation().Width;
                }

                //  自動ウィンドウ消失処理（＝新着到着ウィンドウが自動で閉じる処理）が呼ばれていない時
                if (AutoCloseWindowEvent != null && !m_autoCloseWindow) {
                    AutoCloseWindowEvent.Invoke(this, EventArgs.Empty);
                }

                m_autoCloseWindow = false;

                //展開ステータスを更新する。
                CDtSettigInfoHandler.TaskTrayUISetting.SetAllExpandStatus(expandData);
                //展開ステータスを保存する。
                CDtSettigInfoHandler.SaveUISettingInfo();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        public void SetDefaultDisplayLocation()
        {
            // A saved rectangle that no longer lies on any screen is replaced by the default one.
            // The default is also written back to the shared location, so closing saves it instead
            // of the off-screen rectangle.
            if (false == ConfirmWindowLocation())
            {
                CDtWindowLocation windowLocation = this.getDefaultWindowLocation();
                CDtNotificationWindowLocation.GetInstance().SetLocation(windowLocation);
                this.Top = windowLocation.Top;
                this.Left = windowLocation.Left;
                this.Height = windowLocation.Height;
                this.Width = windowLocation.Width;
                return;
            }

            CDtWindowLocation initialLocation = CDtNotificationWindowLocation.GetInstance().GetLocation();
            m_windowLocationTop = initialLocation.Top;
            m_windowLocationLeft = initialLocation.Left;
            m_windowLocationHeight = initialLocation.Height;
            m_windowLocationWidth = initialLocation.Width;
            this.Left = initialLocation.Left;
            this.Top = initialLocation.Top;
            this.Height = initialLocation.Height;
            this.Width = initialLocation.Width;
        }

        /// <summary>
        /// True when the saved rectangle overlaps the working area of at least one screen by 10
        /// units or more on both axes. Example: for a working area at X 0 with width 1920, a window
        /// whose Left is 1915 fails because 1915 &gt; 1910. A window whose right edge is at 5 fails
        /// because 10 &gt; 5.
        /// </summary>
        public static Boolean ConfirmWindowLocation()
        {

            //CNotificationWindowから座標、サイズを取得する。
            CDtWindowLocation objCDtNotificationWindowLocation = CDtNotificationWindowLocation.GetInstance().GetLocation();
            double checkWindowLocationTop = objCDtNotificationWindowLocation.Top;
            double checkWindowLocationLeft = objCDtNotificationWindowLocation.Left;
            double checkWindowLocationBottom = objCDtNotificationWindowLocation.Top + objCDtNotificationWindowLocation.Height;
            double checkWindowLocationRight = objCDtNotificationWindowLocation.Left + objCDtNotificationWindowLocation.Width;

            //モニター情報を取得する。
            IList<CDtScreen> allScreens = new List<CDtScreen>();
            try
            {
                allScreens = CDtScreen.AllScreens;
            }
            catch (CDtScreenException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                CDtDefines.Logger.LogError("LastWin32Error:{0}", exp.LastWin32Error);
            }

            //リターンフラグの初期化
            Boolean returnFlag = false;

            //モニターの数だけ、チェックをする。
            for (int i = 0; i < allScreens.Count; i++)
            {
                //通知ウィンドウの左上座標がモニターの領域内かどうかチェックする。
                if ((allScreens[i].WorkingArea.X + 10) <= checkWindowLocationRight)
                {
                    if (checkWindowLocationLeft <= (allScreens[i].WorkingArea.X + allScreens[i].WorkingArea.Width - 10))
                    {

                        if ((allScreens[i].WorkingArea.Y + 10) <= checkWindowLocationBottom)
                        {
                            if (checkWindowLocationTop <= (allScreens[i].WorkingArea.Y + allScreens[i].WorkingArea.Height - 10))
                            {
                                returnFlag = true;
                                break;
                            }
                        }
                    }
                }

            }

            return returnFlag;
        }

        /// <summary>
        /// 既定のウィンドウ位置、サイズを取得する。
        /// </summary>
        /// <returns>既定のウィンドウ位置、サイズ</returns>
        private CDtWindowLocation getDefaultWindowLocation()
        {
            CDtWindowLocation defaultLocation = new CDtWindowLocation();
            Rect workArea = SystemParameters.WorkArea;
            // Places the window in the bottom-right corner of the primary screen's work area, 5
            // units in from the edges plus the border. Example: a 1920 by 1040 work area at the
            // origin with a border of 1 gives Top 1040 - 255 - 1 - 5 = 779 and Left 1920 - 360 - 1
            // - 5 = 1554.
            defaultLocation.Top = workArea.Bottom - m_defaultWindowLocationHeight - this.BorderThickness.Bottom - 5;
            defaultLocation.Left = workArea.Right - m_defaultWindowLocationWidth - this.BorderThickness.Right - 5;
            defaultLocation.Height = m_defaultWindowLocationHeight;
            defaultLocation.Width = m_defaultWindowLocationWidth;
            return defaultLocation;
        }

        /// <summary>
        /// 現在のウィンドウ位置、サイズを保持する。
        /// </summary>
        private void setDisplayLocation()
        {
            // Called on every move and resize. It copies the current bounds into the shared
            // location, which windowClosingEventHandler saves.
            m_windowLocationLeft = this.Left;
            m_windowLocationTop = this.Top;
            m_windowLocationHeight = this.Height;
            m_windowLocationWidth = this.Width;
            CDtWindowLocation currentLocation = new CDtWindowLocation();
            currentLocation.Top = m_windowLocationTop;
            currentLocation.Left = m_windowLocationLeft;
            currentLocation.Height = m_windowLocationHeight;
            currentLocation.Width = m_windowLocationWidth;
            CDtNotificationWindowLocation.GetInstance().SetLocation(currentLocation);
        }

        /// <summary>
        /// ポップアップを閉じる。
        /// </summary>
        public void ClosePopup()
        {
            closeDataPopup(DataPopup);
        }
        #endregion
        #region 内部プロパティ / メソッド

        /// <summary>
        /// 新着ドキュメントグループのコレクションを設定する。
        /// </summary>
        /// <param name="i_collection"></param>
        internal void SetItemsSource(CDtNewArrivalDataObservableCollection i_collection)
        {
            m_newArrivalTreeView.SetItemsSource(i_collection);
        }

        /// <summary>
        /// ダブルクリックの一回目かどうか判断する。
        /// </summary>
        /// <returns>一回目のダブルクリックならtrue</returns>
        private Boolean isFirstDoubleClick()
        {
            return m_isMouseUpEventFlg && !m_isOnceDoubleClickEventFlg;
        }
        #endregion
        #region 内部メソッド
        /// <summary>
        /// コンテキストメニューの作成
        /// </summary>
        private void createContextMenu()
        {
            // Each key gets one ContextMenu built here. setContextMenu only swaps these instances,
            // so changes made to their items persist across selections. Dictionary.Add throws on a
            // repeated key, so this must run only once per window.
            String contextMenuName = String.Empty;
            MenuItem contextMenuItem = null;
            ContextMenu contextMenu = null;

            //コンテキストメニューのスタイル適用
            var contextMenuStyle = TryFindResource("MenuStyle_ContextMenu") as Style;

            //マイトレイ
            contextMenu = new ContextMenu();
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0011") as string, menuOpenFolderClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MyTray, contextMenu);

            //マイトレイ単体ドキュメント
            contextMenu = new ContextMenu();
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0010") as string, menuOpenDocumentClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MyTrayDocument, contextMenu);

            //マイトレイ複数ドキュメント
            contextMenu = new ContextMenu();
            // The multi-document tray menu holds only this open item, and it is disabled.
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0010") as string, menuOpenDocumentClickEventHandler);
            contextMenuItem.IsEnabled = false;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MyTrayDocuments, contextMenu);

            //監視フォルダ
            contextMenu = new ContextMenu();
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0011") as string, menuOpenFolderClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0013") as string, menuConfirmDocumentsClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MonitoringFolder, contextMenu);

            //監視フォルダ単体ドキュメント
            contextMenu = new ContextMenu();
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0010") as string, menuOpenDocumentClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0012") as string, menuConfirmDocumentClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MonitoringFolderDocument, contextMenu);

            //監視フォルダ複数ドキュメント
            contextMenu = new ContextMenu();
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0010") as string, menuOpenDocumentClickEventHandler);
            contextMenuItem.IsEnabled = false;
            contextMenu.Items.Add(contextMenuItem);
            contextMenuItem = createMenuItem(TryFindResource("GL_TDM_0000_0012") as string, menuConfirmDocumentClickEventHandler);
            contextMenuItem.IsEnabled = true;
            contextMenu.Items.Add(contextMenuItem);
            if (contextMenuStyle != null)
            {
                contextMenu.Style = contextMenuStyle;
            }
            m_contextMenuItemDictionary.Add(DtContextMenuDictionaryKey.MonitoringFolderDocuments, contextMenu);
        }

        private static MenuItem createMenuItem(string i_menuName, RoutedEventHandler i_handler)
        {
            var accessText = new AccessText();
            accessText.Text = i_menuName;
            var menuItem = new MenuItem { Header = accessText };
            menuItem.Click += i_handler;
            return menuItem;
        }

        /// <summary>
        /// コンテキストメニューの設定
        /// </summary>
        private void setContextMenu()
        {
            // A missing or empty selection gives no menu. One tray document gets the
            // single-document tray menu, and so does a multi-selection led by a tray document
            // whose items share one extension. Monitored-folder documents follow the same rule
            // with their own menus. Mixed extensions get the multi-document menu, whose open item
            // is disabled. With several items, the kind is taken from the first selected item
            // only, and a multi-selection led by a folder gives no menu.
            if (m_newArrivalTreeView.SelectedItems != null)
            {
                if (m_newArrivalTreeView.SelectedItems.Count == 0)
                {
                    m_newArrivalTreeView.ContextMenu = null;
                }
                else if (m_newArrivalTreeView.SelectedItems.Count == 1)
                {
                    var documentData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalDocumentData;
                    if (documentData != null && documentData.DocumentType.Equals(DtNewArrivalDocumentTypes.ImportDocument))
                    {
                        ////マイトレイ単体ドキュメント
                        m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MyTrayDocument];
                    }
                    else if (documentData != null)
                    {
                        ////監視フォルダ単体ドキュメント
                        m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MonitoringFolderDocument];
                    }
                    else
                    {
                        var folderData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalFolderData;
                        if (folderData != null && folderData.FolderType.Equals(DtNewArrivalFolderTypes.MyTray))
                        {
                            //マイトレイ
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MyTray];
                        }
                        else if (folderData != null)
                        {
                            //監視フォルダ
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MonitoringFolder];
                            // The MonitoringFolder menu instance is shared by all folders. Its
                            // mark-all-read item is therefore found by its header text and
                            // switched in place for each folder, disabled when the folder has no
                            // children.
                            if (folderData.Children.Count == 0)
                            {
                                //メニュー項目から読了メニューを探し出して無効化を行う。
                                foreach (MenuItem menuItem in m_newArrivalTreeView.ContextMenu.Items)
                                {
                                    var headerText = menuItem.Header as AccessText;
                                    if (headerText != null && headerText.Text.Equals(TryFindResource("GL_TDM_0000_0013")))
                                    {
                                        menuItem.IsEnabled = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                //メニュー項目から読了メニューを探し出して有効化を行う。
                                foreach (MenuItem menuItem in m_newArrivalTreeView.ContextMenu.Items)
                                {
                                    var headerText = menuItem.Header as AccessText;
                                    if (headerText != null && headerText.Text.Equals(TryFindResource("GL_TDM_0000_0013")))
                                    {
                                        menuItem.IsEnabled = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            m_newArrivalTreeView.ContextMenu = null;
                        }
                    }
                }
                else
                {
                    var isSameExtension = isSameExtensionCheck(m_newArrivalTreeView.SelectedItems);
                    var documentData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalDocumentData;
                    if (documentData != null && documentData.DocumentType.Equals(DtNewArrivalDocumentTypes.ImportDocument))
                    {
                        if (isSameExtension)
                        {
                            ////マイトレイ単体ドキュメント
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MyTrayDocument];
                        }
                        else
                        {
                            ////マイトレイ複数ドキュメント
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MyTrayDocuments];
                        }
                    }
                    else if (documentData != null)
                    {
                        if (isSameExtension)
                        {
                            ////監視フォルダ単体ドキュメント
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MonitoringFolderDocument];
                        }
                        else
                        {
                            ////監視フォルダ複数ドキュメント
                            m_newArrivalTreeView.ContextMenu = m_contextMenuItemDictionary[DtContextMenuDictionaryKey.MonitoringFolderDocuments];
                        }
                    }
                    else
                    {
                        m_newArrivalTreeView.ContextMenu = null;
                    }
                }
            }
            else
            {
                m_newArrivalTreeView.ContextMenu = null;
            }
        }
        #region 初期化
        /// <summary>
        /// 初期化
        /// </summary>
        static private void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNewArrivalWindow." + CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNewArrivalWindow." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        /// <summary>
        /// ウィンドウロケーション変更が発生すると呼ばれる
        /// </summary>
        private void windowLocationChanged(object sender, EventArgs e)
        {
            // Moving or resizing closes the popup, because its placement was chosen for the old
            // bounds.
            closeDataPopup(DataPopup);
            setDisplayLocation();
        }

        /// <summary>
        /// 画面サイズ変更が発生すると呼ばれる
        /// </summary>
        private void windowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            closeDataPopup(DataPopup);
            setDisplayLocation();
        }

        /// <summary>
        /// 指定したオブジェクトの上にマウスがあるかどうか判定
        /// </summary>
        /// <param name="i_type"></param>
        /// <returns></returns>
        private Boolean isMouseOverSpecifiedType(Type i_type)
        {
            // Only the exact type matches; subclasses of i_type do not count. The upward walk
            // stops at a ScrollContentPresenter, so i_type must lie between the hit element and
            // the nearest scroll content, as an item's expander toggle does. A hidden ScrollBar
            // counts as no match.
            Point mousePointOnWindow = Mouse.GetPosition(this);

            var hitTestResultOfMouse = VisualTreeHelper.HitTest(this, mousePointOnWindow);
            if (hitTestResultOfMouse == null)
            {
                return false;
            }

            var visualHitInstance = hitTestResultOfMouse.VisualHit;
            if (visualHitInstance == null)
            {
                return false;
            }

            // The hit element is a container of a ScrollContentPresenter, which is treated as not
            // being over i_type.
            if (findDependencyObject(visualHitInstance, typeof(ScrollContentPresenter)) != null)
            {
                return false;                
            }

            do{
                if (visualHitInstance.GetType().Equals(i_type))
                {
                    var scrollBar = visualHitInstance as ScrollBar;
                    if (scrollBar != null)
                    {
                        if (!scrollBar.IsVisible)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                if (visualHitInstance is ScrollContentPresenter)
                {
                    return false;
                }

                // VisualTreeHelper.GetParent accepts only Visual and Visual3D, so other elements,
                // such as text content, are walked through their logical parent.
                if (visualHitInstance is Visual || visualHitInstance is Visual3D)
                {
                    visualHitInstance = VisualTreeHelper.GetParent(visualHitInstance);
                }
                else
                {
                    visualHitInstance = LogicalTreeHelper.GetParent(visualHitInstance);
                }
            }
            while (visualHitInstance != null);

            return false;
        }

        /// <summary>
        /// Depth-first search of the visual descendants, returning the first instance of type
        /// found, or null if there is none.
        /// </summary>
        private static DependencyObject findDependencyObject(DependencyObject dependObject, Type type)
        {
            DependencyObject returnObject = null;

            var childrenCount = VisualTreeHelper.GetChildrenCount(dependObject);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(dependObject, i);
                if (type.IsInstanceOfType(child)) { return child; }

                if (VisualTreeHelper.GetChildrenCount(child) != 0)
                {
                    returnObject = findDependencyObject(child, type);
                    if (type.IsInstanceOfType(returnObject)) { return returnObject; }
                }
            }

            return returnObject;
        }

        /// <summary>
        /// 新着到着ウィンドウが保持するフォルダの展開ステータスを取得する。
        /// </summary>
        /// <returns></returns>
        internal Dictionary<string, bool> GetExpandData()
        {
            var newExpandStatus = new Dictionary<string, bool>();
            // Every top-level item is cast to CDtNewArrivalFolderData and keyed by FolderPath.
            // Top-level items must therefore all be folders with distinct paths; a repeated path
            // makes Dictionary.Add throw.
            foreach (CDtNewArrivalFolderData itemData in m_newArrivalTreeView.Items)
            {
                newExpandStatus.Add(itemData.FolderPath, itemData.IsExpanded);
            }

            return newExpandStatus;
        }

        /// <summary>
        /// 右クリック時のイベント
        /// </summary>
        private void newArrivalTreeViewPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point mousePointOnTreeView = Mouse.GetPosition(m_newArrivalTreeView);
            var hitTestResultOfMouse = m_newArrivalTreeView.InputHitTest(mousePointOnTreeView);

            if (hitTestResultOfMouse == null)
            {
                e.Handled = true;
                return;
            }

            var visualHitInstance = hitTestResultOfMouse as FrameworkElement;
            if (visualHitInstance == null)
            {
                e.Handled = true;
                return;
            }

            var dc = visualHitInstance.DataContext as IDtNewArrivalData;
            if (dc == null)
            {
                // With no item data under the mouse, the popup closes and the selection is
                // cleared. The event is left unhandled over a visible scroll bar so the scroll bar
                // still receives the click.
                if (!isMouseOverSpecifiedType(typeof(ScrollBar)))
                {
                    e.Handled = true;
                }

                if (DataPopup != null)
                {
                    closeDataPopup(DataPopup);
                }

                m_newArrivalTreeView.UnSelectAll();
                return;
            }

            // For a right click on an item, the context menu is opened at the mouse point
            // directly.
            if (dc != null && m_newArrivalTreeView.ContextMenu != null)
            {
                m_newArrivalTreeView.ContextMenu.Placement = PlacementMode.MousePoint;
                m_newArrivalTreeView.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// アイテムソース変化時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewItemsSourceChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.setContextMenu();

            if (m_newArrivalTreeView.Items != null)
            {
                //新着到着ウィンドウの情報が全部空や0の場合は「過去未読情報はありません」のメッセージを表示する。
                foreach (var item in m_newArrivalTreeView.Items)
                {
                    // Top-level items are cast to folder data. The first folder with at least one
                    // child selects the unread-exists text. An empty tree, or one whose folders
                    // are all empty, falls through to the no-unread text.
                    if (((CDtNewArrivalFolderData)item).Children.Count > 0)
                    {                    
                        this.UnreadExistTextBlock.Text = Application.Current.FindResource("GL_TDM_0006_0002") as string;//過去未読情報あり
                        return;
                    }
                }
            }

            this.UnreadExistTextBlock.Text = Application.Current.FindResource("GL_TDM_0006_0010") as string;//過去未読情報はありません
        }

        /// <summary>
        /// 選択変化時のイベント
        /// </summary>
        private void selectionChangedEventHandler(object sender, EventArgs e)
        {
            // Any selection change first closes the previous popup, which also clears the
            // thumbnail of the document it was showing.
            closeDataPopup(DataPopup);

            if (m_newArrivalTreeView.SelectedItems != null && m_newArrivalTreeView.SelectedItems.Count == 1)
            {
                var documentData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalDocumentData;
                if (documentData != null)
                {
                    var documentType = documentData.DocumentType;
                    if (documentType.Equals(DtNewArrivalDocumentTypes.ImportDocument))
                    {
                        // The popup opens only for a single selected tray document
                        // (ImportDocument). That document must have a non-blank comment, or
                        // thumbnails must be enabled in the settings.
                        if ((!string.IsNullOrEmpty(documentData.Comment) && !string.IsNullOrEmpty(documentData.Comment.Trim()))
                            || CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail)
                        {
                            // The screen is chosen from the window's top-left corner. The popup
                            // goes to the left when the working-area width minus the window width
                            // exceeds 266, just over the popup's 260-wide border. Otherwise it
                            // opens at the mouse. Example: 1920 - 360 = 1560, so the popup goes to
                            // the left.
                            if (System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)this.Left, (int)this.Top)).WorkingArea.Width - this.Width > 266)
                            {
                                DataPopup.Placement = PlacementMode.Left;
                            }
                            else
                            {
                                DataPopup.Placement = PlacementMode.Mouse;
                            }

                            // A comment that is null, empty or only white space hides the comment
                            // area, leaving only the thumbnail.
                            if (string.IsNullOrEmpty(documentData.Comment) || string.IsNullOrEmpty(documentData.Comment.Trim()))
                            {
                                CommentGrid.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                CommentGrid.Visibility = Visibility.Visible;
                            }

                            // The data context is set before opening, so the popup shows this
                            // document's thumbnail and comment from the moment it appears.
                            DataPopup.DataContext = documentData;
                            DataPopup.IsOpen = true;
                        }
                    }
                }
            }

            // The context menu is chosen again from the new selection on every change, whether or
            // not a popup opened.
            setContextMenu();
        }

        /// <summary>
        /// 新着到着ウィンドウから、キーボードフォーカスが外れた時
        /// </summary>
        private void windowLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //コメント表示ウィンドウを表示中か
            if (IsVisible == true)
            {
                //マウスカーソル座標を取得する。

                var cursorPosition = System.Windows.Forms.Cursor.Position;
                var mousePosition = new Point(cursorPosition.X, cursorPosition.Y);

                //新着到着ウィンドウの領域オブジェクトを作成する。
                try
                {
                    // Both the grid rectangle and the cursor position are in screen coordinates.
                    // The popup closes only when the cursor lies outside the window's base grid.
                    Point newArrivalPoint = m_newArrivalBaseGrid.PointToScreen(new Point(0, 0));
                    Rect newArrivalRect = new Rect(newArrivalPoint, m_newArrivalBaseGrid.RenderSize);

                    //マウスカーソルが新着到着ウィンドウの領域内ではなかったら、コメント表示ウィンドウを閉じる。
                    if (!newArrivalRect.Contains(mousePosition) && !PopupCommentTextBox.IsKeyboardFocusWithin)
                    {
                        //マウスカーソルがコメント表示ウィンドウのテキストボックス内かつ、右クリックでメニューを開いていたらコメント表示ウィンドウを閉じない
                        if (PopupCommentTextBox.SelectionLength == 0 || m_isTextContextMenuOpened == false)
                        {
                            closeDataPopup(DataPopup);
                        }
                    }
                    // The flag is reset after each check made while the window is visible.
                    m_isTextContextMenuOpened = false;
                }
                catch (NullReferenceException)
                {
                }
            }
            else
            {
                //コメント表示ウィンドウを閉じる
                closeDataPopup(DataPopup);
            }
        }

        /// <summary>
        /// 新着到着ウィンドウ SourceInitialized 時のイベントハンドラ
        /// </summary>
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            CDtBrowserUtility.DisableMinimizeButton(this);
        }

        /// <summary>
        /// 新着到着ウィンドウ単位のダブルクリック時のイベントハンドラ
        /// </summary>
        private void mouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Right-button double clicks are swallowed without opening anything.
            if (e.ChangedButton.Equals(MouseButton.Right))
            {
                if (e.ButtonState.Equals(MouseButtonState.Pressed))
                {
                    e.Handled = true;
                    return;
                }
            }

            Point mousePointOnTreeView = Mouse.GetPosition(m_newArrivalTreeView);
            var hitTestResultOfMouse = VisualTreeHelper.HitTest(m_newArrivalTreeView, mousePointOnTreeView);
            if (hitTestResultOfMouse == null)
            {
                e.Handled = true;
                return;
            }
            var visualHitInstance = hitTestResultOfMouse.VisualHit;
            if (visualHitInstance == null)
            {
                e.Handled = true;
                return;
            }

            var fElem = visualHitInstance as FrameworkElement;
            if (fElem == null)
            {
                e.Handled = true;
                return;
            }

            var dc = fElem.DataContext as IDtNewArrivalData;
            if (dc == null)
            {
                e.Handled = true;
                return;
            }

            // Opening happens only when the double click lands on an item that is already selected
            // and not on an expander toggle.
            if (!dc.IsSelected)
            {
                e.Handled = true;
                return;
            }

            if (isMouseOverSpecifiedType(typeof(ToggleButton)))
            {
                e.Handled = true;
                return;
            }

            if (m_isMouseUpEventFlg)
            {
                closeDataPopup(DataPopup);

                if (m_newArrivalTreeView.SelectedItems != null && m_newArrivalTreeView.SelectedItems.Count == 1)
                {
                    if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalDocumentData)
                    {
                        runOpenDocument();
                    }
                    else if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalFolderData)
                    {
                        runOpenFolder();
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// 新着到着ウィンドウ TreeView で KeyDown 時のイベントハンドラ
        /// </summary>
        private void newArrivalTreeViewPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return))	// VK_RETURN・	VK_RETURN(テンキーの方)
            {
                // Only the first selected item decides between opening documents and opening a
                // folder. Opening documents from Enter passes isEnter. That refuses selections
                // above MAX_OPEN_ITEM_COUNT and multi-document selections with mixed extensions.
                if (e.KeyStates.HasFlag(KeyStates.Down) && m_newArrivalTreeView.SelectedItems != null && m_newArrivalTreeView.SelectedItems.Count >= 1)
                {
                    if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalDocumentData)
                    {
                        runOpenDocument(true);
                    }
                    else if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalFolderData)
                    {
                        runOpenFolder();
                    }
                }
            }
        }

        /// <summary>
        /// 新着到着ウィンドウ フォルダ名エクスパンダー PreviewMouseDoubleClick イベントハンドラ
        /// </summary>
        private void ExpanderPreviewMouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
        {
            //ドキュメントを開く処理が実行されないように、イベントをキャンセルする。
            e.Handled = true;
        }

        /// <summary>
        /// ToolTip に格納した文書のコメントを表示するイベント
        /// </summary>
        private void toolTipIsVisibleChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            var toolTip = sender as ToolTip;
            if (toolTip != null)
            {
                if (e.NewValue.Equals(true))
                {
                    var dc = toolTip.DataContext as IDtNewArrivalData;
                    if (dc != null)
                    {
                        //マウスカーソル座標を取得する。
                        Point mousePointOnTreeView = Mouse.GetPosition(m_newArrivalTreeView);
                        var hitTestResultOfMouse = m_newArrivalTreeView.InputHitTest(mousePointOnTreeView);
                        if (hitTestResultOfMouse == null)
                        {
                            return;
                        }
                        var visualHitInstance = hitTestResultOfMouse as FrameworkElement;
                        if (visualHitInstance == null)
                        {
                            return;
                        }
                        var newDc = visualHitInstance.DataContext as IDtNewArrivalData;
                        if(newDc == null)
                        {
                            return;
                        }

                        // The tooltip can still carry the data of an earlier item, so when it
                        // appears it is rebound to the item actually under the mouse.
                        if (!dc.Equals(newDc))
                        {
                            toolTip.DataContext = newDc;
                        }
                    }
                }
                else if (e.NewValue.Equals(false))
                {
                    // Hiding the tooltip clears its document's thumbnail, as closing the popup
                    // does.
                    var dc = toolTip.DataContext as CDtNewArrivalDocumentData;
                    if (dc != null)
                    {
                        dc.ThumbnailImageSource = null;
                    }
                }
            }
        }

        /// <summary>
        /// 新着到着ウィンドウ コメント入力テキスト ボックス PreviewMouseRightButtonUp イベントハンドラ
        /// </summary>
        private void textBoxPreviewMouseRightButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Records a right click made over selected comment text.
            // textBoxContextMenuOpeningEventHandler clears the flag again, and
            // windowLostKeyboardFocus reads it.
            if ((PopupCommentTextBox != null) && (PopupCommentTextBox.SelectionLength > 0))
            {
                m_isTextContextMenuOpened = true;
            }
        }

        /// <summary>
        /// 新着到着ウィンドウ コメント入力テキスト ボックス ContextMenuOpening イベントハンドラ
        /// </summary>
        private void textBoxContextMenuOpeningEventHandler(object sender, ContextMenuEventArgs e)
        {
            m_isTextContextMenuOpened = false;
        }

        /// <summary>
        /// ポップアップが閉じたときのイベント
        /// </summary>
        private void dataPopupClosedEventHandler(object sender, EventArgs e)
        {
            // When this runs from closeDataPopup, the thumbnail and data context have already been
            // cleared, so in that case it does nothing.
            deleteThumbnailData(DataPopup);
        }

        /// <summary>
        /// マウスの左ボタンを押した際のイベント
        /// </summary>
        private void mouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            //左ボタンのダブルクリックだったら
            if (e.ClickCount > 1 && isFirstDoubleClick())
            {
                m_isOnceDoubleClickEventFlg = true;
                //コメント表示ウィンドウ(ポップアップ)を閉じる。
                closeDataPopup(DataPopup);

                //選択状態が1つだったら
                if (m_newArrivalTreeView.SelectedItems != null && m_newArrivalTreeView.SelectedItems.Count == 1)
                {
                    if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalDocumentData)
                    {
                        runOpenDocument();
                    }
                    else if (m_newArrivalTreeView.SelectedItems[0] is CDtNewArrivalFolderData)
                    {
                        runOpenFolder();
                    }
                }
            }
        }

        /// <summary>
        /// マウスを離した際のイベント
        /// </summary>
        private void mouseUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            m_isMouseUpEventFlg = true;
        }
        #endregion

        #region コンテキストメニュー

        private void menuOpenDocumentClickEventHandler(object sender, RoutedEventArgs e)
        {
            runOpenDocument();
        }

        private void menuOpenFolderClickEventHandler(object sender, RoutedEventArgs e)
        {
            runOpenFolder();
        }

        private void menuConfirmDocumentClickEventHandler(object sender, RoutedEventArgs e)
        {
            runConfirmDocument();
        }

        private void menuConfirmDocumentsClickEventHandler(object sender, RoutedEventArgs e)
        {
            runConfirmDocuments();
        }
        #region メニューイベント実行メソッド

        /// <summary>
        /// ドキュメントを開くイベント
        /// </summary>
        private void runOpenDocument(Boolean isEnter = false)
        {
            // Folders in the selection are skipped, and each document raises its own
            // OpenDocumentEvent.
            if (m_newArrivalTreeView.SelectedItems.Count >= 1)
            {
                var selectedItems = m_newArrivalTreeView.SelectedItems;
                if (m_newArrivalTreeView.SelectedItems.Count > MAX_OPEN_ITEM_COUNT)
                {
                    if (isEnter)
                    {
                        return;
                    }
                    // A new one-item collection is used, so the tree's own selection is left as it
                    // was.
                    selectedItems = new ObservableCollection<IDtNewArrivalData>() { m_newArrivalTreeView.SelectedItems[0] };
                }

                if (isEnter && selectedItems.Count > 1 && !isSameExtensionCheck(selectedItems))
                {
                    return;
                }

                foreach (var item in selectedItems)
                {
                    var documentData = item as CDtNewArrivalDocumentData;
                    if (documentData != null && OpenDocumentEvent != null)
                    {
                        if (DataPopup != null)
                        {
                            // The popup is closed before each document is opened.
                            closeDataPopup(DataPopup);
                        }

                        CDtClearNewArrivalEventArgs argument = new CDtClearNewArrivalEventArgs();
                        argument.DocumentData = documentData;
                        OpenDocumentEvent.Invoke(this, argument);
                    }
                }
            }
        }

        /// <summary>
        /// フォルダを開くイベント
        /// </summary>
        private void runOpenFolder()
        {
            // Acts only when exactly one folder is selected; any other selection does nothing.
            if (m_newArrivalTreeView.SelectedItems.Count == 1)
            {
                CDtNewArrivalFolderData folderData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalFolderData;
                if (folderData != null && OpenFolderEvent != null)
                {
                    CDtClearNewArrivalEventArgs argument = new CDtClearNewArrivalEventArgs();
                    argument.FolderData = folderData;
                    OpenFolderEvent.Invoke(this, argument);
                }
            }
        }

        /// <summary>
        /// ドキュメントを読了にするイベント
        /// </summary>
        private void runConfirmDocument()
        {
            if (m_newArrivalTreeView.SelectedItems.Count >= 1 && ConfirmDocumentEvent != null)
            {
                CDtClearNewArrivalEventArgs argument = new CDtClearNewArrivalEventArgs();
                var list = new List<CDtNewArrivalDocumentData>();
                // Only document data is collected; other selected items are skipped.
                foreach (var item in m_newArrivalTreeView.SelectedItems)
                {
                    var itemData = item as CDtNewArrivalDocumentData;
                    if (itemData != null)
                    {
                        list.Add(itemData);
                    }
                }
                // No event is raised for an empty list.
                if (list.Count > 0)
                {
                    argument.DocumentDataList = list;
                    ConfirmDocumentEvent.Invoke(this, argument);
                }
            }
        }

        /// <summary>
        /// フォルダを読了にするイベント
        /// </summary>
        private void runConfirmDocuments()
        {
            // Marks a whole folder read, and only for a selection of exactly one folder.
            if (m_newArrivalTreeView.SelectedItems.Count == 1)
            {
                CDtNewArrivalFolderData folderData = m_newArrivalTreeView.SelectedItems[0] as CDtNewArrivalFolderData;

                if (folderData != null && ConfirmDocumentsEvent != null)
                {
                    CDtClearNewArrivalEventArgs argument = new CDtClearNewArrivalEventArgs();
                    argument.FolderData = folderData;
                    ConfirmDocumentsEvent.Invoke(this, argument);
                }
            }
        }
        #endregion

        /// <summary>
        /// コメント表示用のポップアップを閉じる際に内容を消去する
        /// </summary>
        /// <param name="i_popUp">ポップアップ</param>
        private static void deleteThumbnailData(Popup i_popUp)
        {
            var dataContext = i_popUp.DataContext as CDtNewArrivalDocumentData;
            if (dataContext != null)
            {
                dataContext.ThumbnailImageSource = null;
            }
        }

        /// <summary>
        /// ポップアップを閉じる
        /// </summary>
        /// <param name="i_popUp">ポップアップ</param>
        private static void closeDataPopup(Popup i_popUp)
        {
            // Order matters. The thumbnail is cleared while the data context still refers to the
            // document; the context is then removed before the popup closes.
            deleteThumbnailData(i_popUp);
            i_popUp.DataContext = null;
            i_popUp.IsOpen = false;
        }

        /// <summary>
        /// 選択画面が同種類の拡張子かどうかのチェック
        /// </summary>
        private static Boolean isSameExtensionCheck(ObservableCollection<IDtNewArrivalData> i_targetItems)
        {
            // Returns true for an empty collection. Returns false for null, for any item that is
            // not a document, or for any name accepted by IsIwl, IsIwlf or IsIwr. Extensions are
            // compared case-sensitively, and names without an extension all share the empty one.
            // Example: a.pdf and b.pdf give true; a.pdf and b.PDF give false.
            Boolean isSameExtension = true;    //結果用
            string extCheck = null;

            if (i_targetItems == null)
            {
                return false;
            }

            foreach (var item in i_targetItems)
            {
                var fileData = item as CDtNewArrivalDocumentData;
                if (fileData == null || CDtBrowserCheckUtility.IsIwl(fileData.Name) || CDtBrowserCheckUtility.IsIwlf(fileData.Name) || CDtBrowserCheckUtility.IsIwr(fileData.Name))
                {
                    isSameExtension = false;
                    break;
                }

                string targetExt = Path.GetExtension(fileData.Name);

                if (targetExt == null)
                {
                    isSameExtension = false;
                    break;
                }

                if (extCheck == null)
                {
                    extCheck = targetExt;
                }
                else if (!extCheck.Equals(targetExt))
                {
                    isSameExtension = false;
                    break;
                }

            }

            return isSameExtension;


        }
        #endregion

        #endregion
    }
}
