/*
 * Code-behind for a WPF toolbar user control that exposes its named child elements as typed
 * properties, loads their icons and sets their tooltips when constructed. A zoom popup holding a
 * slider is placed under the zoom button, or under the toolbar's overflow toggle when the zoom
 * button has moved into the overflow menu. The popup closes on Escape, on focus leaving it, on a
 * resize of the toolbar grid and when the toolbar is hidden. Buttons shown in the overflow menu
 * are driven from the preview key and mouse handlers: Space or a left press becomes a toggle flip,
 * a Click event or a command execution, and then the overflow popup is closed. Most of these
 * decisions go through checkToolBarOverflowPanelAdded, which finds template parts by name and
 * scans the overflow panel's children. ZoomSliderData is created on first read with default
 * values, and IsOpenPopupZoomLabel follows the popup's opened and closed handlers.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>プレビューペインツールバーコンポーネント</summary>
    public sealed partial class CDtPreviewPaneToolBar : UserControl
    {
        #region メンバー変数

        /// <summary>
        /// Backing field for ZoomSliderData; it stays null until the property getter first runs and
        /// fills it with default values.
        /// </summary>
        private CDtZoomSliderData m_zoomSliderData;

        /// <summary>
        /// Set to true by the popup's opened handler and to false by its closed handler; callers
        /// read it through IsOpenPopupZoomLabel.
        /// </summary>
        private bool m_isOpenPopupZoomLabel = false;
        #endregion

        #region プロパティ
        /// <summary>ページ表示ボタン</summary>
        public ToggleButton PageViewChangeButton
        {
            // Each element property casts its backing element with as, so it returns null rather
            // than throwing when the element is of another type.
            get { return m_pageViewChangeButton as ToggleButton; }
        }

        /// <summary>サムネイル表示ボタン</summary>
        public ToggleButton ThumbnailViewChangeButton
        {
            get { return m_thumbnailViewChangeButton as ToggleButton; }
        }

        /// <summary>ズーム拡大率表示ラベル</summary>
        public Button ZoomButton
        {
            get { return m_zoomButton as Button; }
        }

        /// <summary>ズームラベル詳細</summary>
        public Popup PopupZoomLevel
        {
            get { return m_popupZoomLevel as Popup; }
        }

        /// <summary>ズームラベル常設ボタン</summary>
        public Button ZoomSettingDialogButton
        {
            get { return m_zoomSettingDialogButton as Button; }
        }

        /// <summary>ズームインボタン</summary>
        public Button ZoomInButton
        {
            get { return m_zoomInButton as Button; }
        }

        /// <summary>ズームアウトボタン</summary>
        public Button ZoomOutButton
        {
            get { return m_zoomOutButton as Button; }
        }

        /// <summary>ページ幅で表示ボタン</summary>
        public Button ZoomPageWidthButton
        {
            get { return m_zoomPageWidthButton as Button; }
        }

        /// <summary>ページ全体表示を表示ボタン</summary>
        public Button ZoomWholePageButton
        {
            get { return m_zoomWholePageButton as Button; }
        }

        /// <summary>グラブモードボタン</summary>
        public ToggleButton GrabModeButton
        {
            get { return m_grabModeButton as ToggleButton; }
        }

        /// <summary>左回転ボタン</summary>
        public Button LeftButton
        {
            get { return m_leftButton as Button; }
        }

        /// <summary>右回転ボタン</summary>
        public Button RightButton
        {
            get { return m_rightButton as Button; }
        }

        /// <summary>現在ページ</summary>
        public TextBox CurrentPageText
        {
            get { return m_currentPageText as TextBox; }
        }

        /// <summary>総ページ数</summary>
        public Label TotalPageText
        {
            get { return m_totalPageText as Label; }
        }

        /// <summary>グループパネル</summary>
        public Panel GroupPanel
        {
            get { return m_groupPanel as Panel; }
        }

        /// <summary>グループコンボボックス</summary>
        public ComboBox GroupComboBox
        {
            get { return m_groupComboBox as ComboBox; }
        }

        /// <summary>左回転ページ単位ボタン</summary>
        public Button RotateLeftPageButton
        {
            get { return m_rotateLeftPageButton as Button; }
        }

        /// <summary>右回転ページ単位ボタン</summary>
        public Button RotateRightPageButton
        {
            get { return m_rotateRightPageButton as Button; }
        }

        /// <summary>ズームのスライダーのデータを取得・設定する</summary>
        public CDtZoomSliderData ZoomSliderData
        {
            // Lazy creation: the first read builds the data object with a range of 5 to 200 and a
            // change step of 10. Later reads return that same instance, so all callers share it
            // and see each other's changes.
            get
            {
                // デフォルト値
                if (m_zoomSliderData == null)
                {
                    m_zoomSliderData = new CDtZoomSliderData();
                    // デフォルトの値を設定
                    m_zoomSliderData.ZoomSliderMaximum = 200;
                    m_zoomSliderData.ZoomSliderMinimum = 5;
                    m_zoomSliderData.ZoomChangeValue = 10;
                }

                return m_zoomSliderData;
            }
        }

        /// <summary>ズームラベル詳細が開いているかどうか</summary>
        public bool IsOpenPopupZoomLabel
        {
            get { return m_isOpenPopupZoomLabel; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public CDtPreviewPaneToolBar()
        {
            try
            {
                // The start and end log entries are paired by try/finally, so the end entry is
                // written even if InitializeComponent, the image setup or a tooltip call throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));


                // Must run before initializeButton and the tooltip calls, because both reach the
                // child elements through the properties above.
                InitializeComponent();

                // ボタンの初期化
                initializeButton();

                // ツールチップの設定
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0022", this.PageViewChangeButton);
                // Each call attaches a tooltip, identified by the given key string, to one button.
                // The group panel, group combo box, page text and total page label get no tooltip
                // here.
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0021", this.ThumbnailViewChangeButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0001", this.ZoomButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0032", this.ZoomInButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0031", this.ZoomOutButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0033", this.ZoomPageWidthButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0004", this.ZoomWholePageButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0015", this.GrabModeButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0005", this.LeftButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0006", this.RightButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0026", this.ZoomSettingDialogButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0029", this.RotateLeftPageButton);
                CDtViewUtility.SetToolTipText("GL_PRV_0001_0030", this.RotateRightPageButton);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>デザイン要素の表示状態を設定する</summary>
        /// <param name="i_visibility">表示状態</param>
        public void SetControlVisibility(Visibility i_visibility)
        {
            // Sets the control itself and then each listed child to the same visibility.
            // GroupPanel, GroupComboBox and ZoomSettingDialogButton are not in the list, so they
            // keep their own visibility.
            this.Visibility = i_visibility;

            this.ZoomButton.Visibility = i_visibility;
            this.ZoomPageWidthButton.Visibility = i_visibility;
            this.ZoomInButton.Visibility = i_visibility;
            this.ZoomOutButton.Visibility = i_visibility;
            this.ZoomWholePageButton.Visibility = i_visibility;
            this.LeftButton.Visibility = i_visibility;
            this.RightButton.Visibility = i_visibility;
            this.CurrentPageText.Visibility = i_visibility;
            this.TotalPageText.Visibility = i_visibility;
            this.GrabModeButton.Visibility = i_visibility;
            this.PageViewChangeButton.Visibility = i_visibility;
            this.ThumbnailViewChangeButton.Visibility = i_visibility;
            this.RotateLeftPageButton.Visibility = i_visibility;
            this.RotateRightPageButton.Visibility = i_visibility;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>[繰返し]ボタン初期化</summary>
        private void initializeButton()
        {
            // Only IOException is caught; it is logged and swallowed. Loading stops at the first
            // failing image, so the icons after it stay unset, and any other exception type goes
            // on to the constructor.
            try
            {
                // Two loaders are used: CreateImage receives only a file name, while
                // CreateDirectImage receives a full WPF pack URI into a resource assembly.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // ページ表示ボタン
                CDtBrowserImageUtility.CreateImage(m_pageViewChangeButtonImage, "pbar_view_single_n.png");

                // サムネイル表示ボタン
                CDtBrowserImageUtility.CreateImage(m_thumbnailViewChangeButtonImage, "pbar_view_multi_n.png");

                // ズームイン
                CDtBrowserImageUtility.CreateDirectImage(m_zoomInImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_in-s.png");

                // ズームアウト
                CDtBrowserImageUtility.CreateDirectImage(m_zoomOutImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_out-s.png");

                // ページ幅で表示
                CDtBrowserImageUtility.CreateDirectImage(m_zoomPageWidthImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_page_width-s.png");

                // ページ全体表示
                CDtBrowserImageUtility.CreateDirectImage(m_zoomWholePageImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_whole_page-s.png");
                // 左回転
                CDtBrowserImageUtility.CreateImage(m_leftButtonImage, "pbar_preview_rotate_left_n.png");

                // 右回転
                CDtBrowserImageUtility.CreateImage(m_rightButtonImage, "pbar_preview_rotate_right_n.png");

                // グラブモード
                CDtBrowserImageUtility.CreateImage(m_grabModeButtonImage, "pbar_grabmode_n.png");

                // 左回転ボタン(ページ単位)
                CDtBrowserImageUtility.CreateDirectImage(m_rotateLeftPageButtonImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png");

                // 右回転ボタン(ページ単位)
                CDtBrowserImageUtility.CreateDirectImage(m_rotateRightPageButtonImage, @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png");
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>拡大率ラベルをクリックされた後の処理。</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void zoomButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // オーバーフローメニューに表示されているかチェック
            if (checkToolBarOverflowPanelAdded(this.ZoomButton))
            {
                // オーバーフローボタンを取得
                ToggleButton overflowButton = m_previewPaneToolBar.Template.FindName("OverflowButton", m_previewPaneToolBar) as ToggleButton;
                // The zoom button sits inside the overflow menu, so the popup is anchored to the
                // toolbar's overflow toggle, found by its template part name.
                if (overflowButton != null)
                {
                    PopupZoomLevel.PlacementTarget = overflowButton;
                }
                // Moves the popup down by the anchor's height.
                PopupZoomLevel.VerticalOffset = overflowButton.ActualHeight;

                if (m_popupZoomSlider.Width > overflowButton.ActualWidth)
                {
                    // Half the width difference, taken as negative, shifts the popup left. For
                    // example, a slider 200 wide and a zoom button 60 wide give an offset of -70.
                    PopupZoomLevel.HorizontalOffset = -((m_popupZoomSlider.Width - this.ZoomButton.ActualWidth) / 2);
                }
            }
            else
            {
                PopupZoomLevel.PlacementTarget = this.ZoomButton;
                PopupZoomLevel.VerticalOffset = this.ZoomButton.ActualHeight;

                // Uses the same centring as the overflow case. If the slider is not wider than the
                // anchor, HorizontalOffset is not reset and keeps whatever value it had before.
                if (m_popupZoomSlider.Width > this.ZoomButton.ActualWidth)
                {
                    PopupZoomLevel.HorizontalOffset = -((m_popupZoomSlider.Width - this.ZoomButton.ActualWidth) / 2);
                }
            }

            PopupZoomLevel.IsOpen = true;
        }

        /// <summary>拡大率ラベルのキー操作時の処理。</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void popupZoomSliderPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Up and Down change Zoom by a fixed 10 per key press (for example, 100 becomes 110),
            // then run the slider data's change command with the slider as the parameter. Other
            // keys, apart from Escape, are left alone.
            if (e.Key.Equals(Key.Up))
            {
                this.ZoomSliderData.Zoom += 10;

                this.ZoomSliderData.ZoomValueChangedCommand.Execute(m_popupZoomSlider);
            }
            else if (e.Key.Equals(Key.Down))
            {
                this.ZoomSliderData.Zoom -= 10;

                this.ZoomSliderData.ZoomValueChangedCommand.Execute(m_popupZoomSlider);
            }
            else if (e.Key.Equals(Key.Escape))
            {
                // Escape only closes the popup; e.Handled is not set, so the key event keeps
                // routing.
                PopupZoomLevel.IsOpen = false;
            }
        }

        /// <summary>ズームラベル詳細オープン時のイベントハンドラ</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void popupZoomLevelOpenedEventHandler(object sender, EventArgs e)
        {
            //フォーカスをスライダに移動
            Keyboard.Focus(m_popupZoomSlider);
            // Focus is moved to the slider first so that its preview key handler receives Up, Down
            // and Escape; the flag is set afterwards.
            m_isOpenPopupZoomLabel = true;
        }

        /// <summary>ズームラベル詳細クローズ時のイベントハンドラ</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void popupZoomLevelClosedEventHandler(object sender, EventArgs e)
        {
            // Focus returns to the zoom button only when the button is on the toolbar itself. When
            // the button is in the overflow menu, it is not focused here, and closePopupZoomLevel
            // may focus the overflow toggle instead.
            if(false == checkToolBarOverflowPanelAdded(this.ZoomButton))
            {
                Keyboard.Focus(this.ZoomButton);
            }
           
            // Cleared on every close, whichever path caused it.
            m_isOpenPopupZoomLabel = false;
        }

        /// <summary>ツールバーの表示状態が変化した時のイベントハンドラ</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void previewPaneToolBarIsVisibleChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // 非表示になった場合
            if (e.NewValue != null && typeof(Boolean).Equals(e.NewValue.GetType()) && !((Boolean)e.NewValue))
            {
                // Only a Boolean NewValue of false counts as hiding; becoming visible does
                // nothing. False is passed so that focus is not moved to the overflow toggle of a
                // toolbar that is being hidden.
                closePopupZoomLevel(false);

                // オーバーフローポップアップのクローズ
                CloseOverflowPopup();
            }
        }

        /// <summary>フォーカスが移動した場合、ポップアップを閉じる</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void popupZoomLevelLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // ポップアップ内にフォーカスがある場合はポップアップを閉じない
            if (null != PopupZoomLevel
             && PopupZoomLevel.IsKeyboardFocusWithin)
            {
                // Focus moving between elements inside the popup, such as away from the slider to
                // another child, keeps the popup open.
                return;
            }

            // Passing true moves focus to the overflow toggle, if the template has one, but only
            // when the popup was actually open.
            closePopupZoomLevel(true);
        }

        /// <summary>プレビューペインツールバーのサイズ変更時イベントでポップアップを閉じる</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void previewPaneToolBarGridSizeChangedEventHandler(object sender, SizeChangedEventArgs e)
        {
            // The popup's offsets are computed from element sizes at click time and are not
            // recalculated later, so any size change closes the popup.
            closePopupZoomLevel(true);
        }

        /// <summary>ページ幅で表示ボタンクリック時のイベント</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void zoomPageWidthButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Both page-fit buttons run the routed Zoom command with a string parameter and a null
            // target, so WPF routes it from the element that currently has keyboard focus.
            // Whichever command binding handles it decides what the parameter means.
            NavigationCommands.Zoom.Execute("1", null);
        }

        /// <summary>ページ全体を表示ボタンクリック時のイベント</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void zoomWholePageButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            NavigationCommands.Zoom.Execute("2", null);
        }

        /// <summary>ツールバーのキー操作時の処理。</summary>
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void previewPaneToolBarPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Only Space on a button that currently sits in the overflow menu is handled here;
            // buttons on the main toolbar keep their normal keyboard behaviour.
            ButtonBase targetButton = e.Source as ButtonBase;
            // 対象ボタンがnullでない場合
            // スペースキーが押下された場合
            // ボタンがオーバーフローメニューに表示されている場合
            if ((targetButton != null)
             && (Key.Space == e.Key)
             && (checkToolBarOverflowPanelAdded(targetButton)))
            {
                // raiseClickEvent has already run the button's action, and marking the event
                // handled stops the default Space handling from running it again.
                raiseClickEvent(targetButton);

                // イベントを発生しない
                e.Handled = true;
            }
        }

        /// ツールバーのマウス操作時の処理。
        /// <param name="sender">[sender]</param>
        /// <param name="e">[e]</param>
        private void previewPaneToolBarPreviewMouseDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            // 左クリックじゃない場合終了
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                // Right-button and middle-button presses pass through untouched.
                return;
            }

            // 対象のアイコンを取得
            Image sourceImage = e.Source as Image;
            ButtonBase targetButton = e.Source as ButtonBase;
            // A press on a button's icon reports the Image as its source, so the enclosing
            // ButtonBase is found by walking up the visual tree from that image.
            if (sourceImage != null)
            {
                targetButton = CDtViewGetUtility.FindVisualAncestorEx<ButtonBase>(sourceImage);
            }

            // 対象ボタンがnullでない場合
            // ボタンがオーバーフローメニューに表示されている場合
            if ((targetButton != null) && (checkToolBarOverflowPanelAdded(targetButton)))
            {
                // The action fires on mouse press rather than on release. The event is marked
                // handled so the button does not also click by itself.
                raiseClickEvent(targetButton);
                // イベントを発生しない          
                e.Handled = true;
            }
        }

        /// <summary>ズームラベル詳細ポップアップが開いていたら閉じる</summary>
        /// <param name="i_overflowButtonFocusable">オーバーフローボタンにフォーカスを当てるかどうか</param>
        private void closePopupZoomLevel(bool i_overflowButtonFocusable)
        {
            // Does nothing if the popup is already closed, so the overflow toggle is focused only
            // after a popup that was really open.
            if (null != PopupZoomLevel
             && PopupZoomLevel.IsOpen)
            {
                PopupZoomLevel.IsOpen = false;

                if (i_overflowButtonFocusable)
                {
                    setFocusOverflowButton();
                }
            }
        }

        /// <summary>オーバーフローのポップアップを閉じる</summary>
        public void CloseOverflowPopup()
        {
            // オーバーフローメニューポップアップを取得
            Popup overflowPopup =
                m_previewPaneToolBar.Template.FindName("OverflowPopup",
                                     m_previewPaneToolBar) as Popup;
            // The overflow popup is looked up as a ToolBar template part. If the template has no
            // part by that name, or the popup is already closed, nothing happens.
            if (overflowPopup != null && overflowPopup.IsOpen)
            {
                overflowPopup.IsOpen = false;
            }
        }

        /// <summary>対象のボタンが、オーバーフローメニューに表示されているかどうか</summary>
        /// <param name="i_targetButton">対象ボタン</param>
        /// <returns></returns>
        private bool checkToolBarOverflowPanelAdded(ButtonBase i_targetButton)
        {
            // Stays false when the template has no overflow panel, so a toolbar without one treats
            // every button as being on the main area.
            bool result = false;

            // ツールバーのオーバーフロー領域の取得
            ToolBarOverflowPanel overflowPanel =
                m_previewPaneToolBar.Template.FindName("PART_ToolBarOverflowPanel",
                                     m_previewPaneToolBar) as ToolBarOverflowPanel;

            if (overflowPanel != null)
            {
                // 検索する前に再計算させる
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render
                    , (ZeroArgDelegate)(() =>
                {
                    // InvalidateMeasure is run through Invoke at Render priority, and Invoke waits
                    // for it, so the panel is marked for re-measure before its children are
                    // scanned.
                    overflowPanel.InvalidateMeasure();
                })
                );

                // Membership is tested by comparing the target against the panel's current
                // children one by one; the loop stops at the first match.
                foreach (UIElement item in overflowPanel.Children)
                {
                    if (i_targetButton.Equals(item))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>拡大率ラベル[繰返し]にフォーカスを設定する。</summary>
        public void SetFocusZoomButton()
        {
            // オーバーフローメニューに表示されているかチェック
            if (checkToolBarOverflowPanelAdded(this.ZoomButton))
            {
                // オーバーフローボタンにフォーカスを設定する。
                setFocusOverflowButton();
            }
            else
            {
                // The zoom button is on the toolbar, so it can take focus directly; in the
                // overflow case above, the overflow toggle gets focus instead.
                this.ZoomButton.Focus();
            }
        }

        /// <summary>オーバーフローボタンにフォーカスを設定する。</summary>
        private void setFocusOverflowButton()
        {
            // オーバーフローボタンを取得
            ToggleButton overflowButton = m_previewPaneToolBar.Template.FindName("OverflowButton", m_previewPaneToolBar) as ToggleButton;
            // If the template has no overflow toggle, focus is left where it was.
            if (overflowButton != null)
            {
                // オーバーフローボタンにフォーカスを移動する
                overflowButton.Focus();
            }
        }

        /// <summary>イベントを発生する</summary>
        /// <param name="i_toolBarButton"></param>
        private void raiseClickEvent(ButtonBase i_toolBarButton)
        {
            // Toggle buttons are flipped directly, with no Click raised; a null IsChecked is left
            // unchanged. Other buttons get a Click event if they have no command, or a direct
            // command execution if they do. After any of these branches, the overflow popup is
            // closed.
            ToggleButton toggleButton = i_toolBarButton as ToggleButton;

            if (toggleButton != null)
            {
                if (toggleButton.IsChecked.HasValue)
                {

                    if (toggleButton.IsChecked.Value)
                    {
                        toggleButton.IsChecked = false;
                    }
                    else
                    {
                        toggleButton.IsChecked = true;
                    }
                }
            }
            else if (null == i_toolBarButton.Command)
            {
                // A synthetic Click routed event is raised so that the button's Click handlers run
                // as if it had been pressed.
                i_toolBarButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            }
            else
            {
                // The command is executed directly with the command object itself passed as its
                // parameter.
                i_toolBarButton.Command.Execute(i_toolBarButton.Command);
            }

            // ToolBarの表示領域を再計算するよう、
            // オーバーフローメニューポップアップを閉じる
            CloseOverflowPopup();         
        }
        #endregion

        /// <summary>
        /// A parameterless delegate type used to cast the lambda in checkToolBarOverflowPanelAdded,
        /// because Dispatcher.Invoke with a priority takes a Delegate and cannot accept an untyped
        /// lambda.
        /// </summary>
        private delegate void ZeroArgDelegate();
    }
}
