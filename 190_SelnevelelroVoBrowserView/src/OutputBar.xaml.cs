/*
 * Scrolls a vertical list of output icons, each a CDtOutputButton in an items control inside a
 * ScrollViewer, and adds up and down scroll buttons with spacer areas. The VerticalOffset
 * dependency property carries the scroll position. It is applied to the viewer on load and written
 * back from every scroll change after load. The scroll buttons move the list by one icon height,
 * measured from the first icon by setIconSizeInfo. Dragging over them scrolls after a run of
 * drag-over events. Size changes of the control or the icon panel show or hide the scroll buttons.
 * Shortcut-key popups open only for icons in view and close on any scroll or when the bar becomes
 * hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 出力領域
    /// </summary>
    public sealed partial class CDtOutputBar : UserControl
    {
        /// <summary>
        /// スクロール位置
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register(
                "VerticalOffset",
                typeof(double),
                typeof(CDtOutputBar),
                new PropertyMetadata(0.0));

        /// <summary>
        /// 出力領域アイコンの高さ
        /// </summary>
        double m_iconHeight;

        /// <summary>
        /// クリック可能な出力領域アイコンの高さ
        /// </summary>
        double m_iconClickHeight;

        /// <summary>
        /// 出力領域アイコンの幅
        /// </summary>
        double m_iconWidth;

        /// <summary>
        /// クリック可能な出力領域アイコンの幅
        /// </summary>
        double m_iconClickWidth;

        /// <summary>
        /// 初期時のスクロール位置
        /// </summary>
        double m_initialOffset;

        /// <summary>
        /// ドラッグ時のスクロール待ち時間
        /// </summary>
        int m_scrollUpWaitAtDrag;
        /// <summary>
        /// Counts drag-over events on the down button, as m_scrollUpWaitAtDrag does for the up
        /// button; each counter resets to 0 after a scroll.
        /// </summary>
        int m_scrollDownWaitAtDrag;
        /// <summary>
        /// The check is count &gt; 10, so the 11th drag-over event scrolls one icon, and counting
        /// then restarts from 0.
        /// </summary>
        const int DRAG_WAIT_COUNT = 10;
        /// <summary>
        /// Used as MaxHeight for both the up area and the down area while the scroll buttons are
        /// shown; 0 collapses them.
        /// </summary>
        const int UPAREA_HEIGHT = 10;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputBar()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                this.InitializeComponent();
            }
            finally
            {
                // The end log is written in finally, so it appears even when InitializeComponent
                // throws.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// スクロールバーのスクロール位置
        /// </summary>
        public double VerticalOffset
        {
            // Holds the scroll position that is restored on load and is updated from every scroll
            // change once the control has loaded.
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// スクロールバーのスクロール位置情報
        /// </summary>
        /// <remarks>
        /// 画面上のスクロール位置変更はこのProperty画を通して行ってください
        /// </remarks>
        private double InnerVerticalOffset
        {
            get
            {
                return m_scrollViewer.VerticalOffset;
            }
            set
            {
                // If the viewer's offset differs from the requested value right after the call,
                // the value is kept in m_initialOffset instead of being dropped.
                m_scrollViewer.ScrollToVerticalOffset(value);

                //指定位置までスクロールできなかった場合は初期位置として保持する
                if (m_scrollViewer.VerticalOffset != value)
                {
                    m_initialOffset = value;
                }
            }
        }

        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void userControlLoadedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The bound VerticalOffset is read only at load. It is kept as m_initialOffset and
                // applied to the viewer, which restores the saved position.
                m_initialOffset = VerticalOffset;
                m_scrollViewer.ScrollToVerticalOffset(m_initialOffset);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ScrollViewerのスクロールイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        /// <remarks>
        /// スクロール操作でスクロールされたときもスクロール位置を更新する。
        /// スクロールボタンでスクロールされたときもスクロール位置を更新する。
        /// </remarks>
        private void scrollViewerScrollChangedHandler(object sender, ScrollChangedEventArgs e)
        {
            //Up
            if (m_scrollViewer.VerticalOffset > 0)
            {
                // Up is enabled at any offset above 0. At offset 0 it is disabled.
                m_upButton.IsEnabled = true;
            }
            else
            {
                m_upButton.IsEnabled = false;
            }

            //Down
            if (m_scrollViewer.ScrollableHeight <= m_scrollViewer.VerticalOffset)
            {
                // Down is disabled once the offset reaches ScrollableHeight. When the content
                // fits, ScrollableHeight is 0 and offset 0 disables it.
                m_downButton.IsEnabled = false;
            }
            else
            {
                m_downButton.IsEnabled = true;
            }

            // Any scroll closes the shortcut popups, which were opened only for icons inside the
            // viewport at that moment.
            this.CloseShortcutKeyTip();

            //ロード済みの場合のみスクロール位置を反映する
            if (IsLoaded)
            {
                // Before Loaded, scroll events would overwrite the bound value that
                // userControlLoadedHandler still has to read.
                this.VerticalOffset = InnerVerticalOffset;
            }
        }

        /// <summary>
        /// 上ボタンクリックイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void upButtonClickHandler(object sender, RoutedEventArgs e)
        {
            //アイコン１つ分上にスクロール、またはトップに戻る
            if (m_scrollViewer.VerticalOffset - m_iconHeight > 0)
            {
                // With offset 100 and icon height 40, this scrolls to 60. From offset 30 the
                // result would be -10, so ScrollToTop is used instead. While m_iconHeight is still
                // 0, the offset does not move.
                m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset - m_iconHeight);
            }
            else
            {
                m_scrollViewer.ScrollToTop();
            }
        }

        /// <summary>
        /// 上ボタン表示イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void upButtonIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Showing the up button gives the up area UPAREA_HEIGHT; hiding it collapses the area
            // to 0.
            if ((bool)e.NewValue)
            {
                //表示
                m_upArea.MaxHeight = UPAREA_HEIGHT;
            }
            else
            {
                //非表示
                m_upArea.MaxHeight = 0;
            }
        }

        /// <summary>
        /// 下ボタンクリックイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void downButtonClickHandler(object sender, RoutedEventArgs e)
        {
            //アイコン１つ分下にスクロール、またはボトムに移動する
            if (m_scrollViewer.VerticalOffset + m_iconHeight < m_scrollViewer.ScrollableHeight)
            {
                // With offset 60, icon height 40 and ScrollableHeight 120, this scrolls to 100.
                // From 100, the sum 140 is not below 120, so ScrollToBottom is used.
                m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset + m_iconHeight);
            }
            else
            {
                m_scrollViewer.ScrollToBottom();
            }
        }

        /// <summary>
        /// 下ボタン表示イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void downButtonIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The down area uses the same UPAREA_HEIGHT as the up area.
            if ((bool)e.NewValue)
            {
                //表示
                m_downArea.MaxHeight = UPAREA_HEIGHT;
            }
            else
            {
                //非表示
                m_downArea.MaxHeight = 0;
            }
        }

        /// <summary>
        /// サイズ変更イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void userControlSizeChangedHandler(object sender, SizeChangedEventArgs e)
        {
            //出力領域の高さが増えたとき、現在のスクロール位置を再設定する
            if (e.PreviousSize.Height < e.NewSize.Height)
            {
                //スクロール対象がある場合はスクロール位置を戻す
                if (m_scrollViewer.ExtentHeight > 0)
                {
                    // Re-applies the current offset only when the control grows and the viewer has
                    // content; shrinking leaves the offset alone.
                    m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset);
                }
            }

            // The scroll buttons and their areas appear only when the icon list is taller than the
            // viewer. Hidden, unlike Collapsed, keeps the buttons' layout space.
            if (m_scrollViewer.ActualHeight < m_outputButtonItemsControl.ActualHeight)
            {
                m_upButton.Visibility = Visibility.Visible;
                m_downButton.Visibility = Visibility.Visible;
                m_upArea.MaxHeight = UPAREA_HEIGHT;
                m_downArea.MaxHeight = UPAREA_HEIGHT;
            }
            else
            {
                m_upButton.Visibility = Visibility.Hidden;
                m_downButton.Visibility = Visibility.Hidden;
                m_upArea.MaxHeight = 0;
                m_downArea.MaxHeight = 0;
            }
        }

        /// <summary>
        /// アイコン追加、削除イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void outputButtonPanelSizeChangedHandler(object sender, SizeChangedEventArgs e)
        {
            //表示領域とアイコン表示領域の比較
            if (m_scrollViewer.ActualHeight < e.NewSize.Height)
            {
                //アイコン表示領域の方大きい
                m_upButton.Visibility = Visibility.Visible;
                m_downButton.Visibility = Visibility.Visible;
                m_upArea.MaxHeight = UPAREA_HEIGHT;
                m_downArea.MaxHeight = UPAREA_HEIGHT;
            }
            else
            {
                //外側の方大きい
                m_upButton.Visibility = Visibility.Hidden;
                m_downButton.Visibility = Visibility.Hidden;
                m_upArea.MaxHeight = 0;
                m_downArea.MaxHeight = 0;
            }

            //先頭のアイコンからアイコンサイズを取得する
            if (m_outputButtonItemsControl.Items.Count > 0)
            {
                // Icon sizes for scrolling, hit testing and the marker come only from the first
                // item. An empty list, or a first item that is not a CDtOutputButton, keeps the
                // earlier sizes.
                CDtOutputButton firstButton = m_outputButtonItemsControl.Items[0] as CDtOutputButton;
                if (firstButton != null)
                {
                    setIconSizeInfo(firstButton);
                }
            }
        }

        /// <summary>
        /// 上ボタンドラッグオーバーイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void upButtonDragOverHandler(object sender, DragEventArgs e)
        {
            // A disabled up button, which means the list is at the top, neither counts events nor
            // scrolls.
            if (m_upButton.IsEnabled)
            {
                m_scrollUpWaitAtDrag++;
                if (m_scrollUpWaitAtDrag > DRAG_WAIT_COUNT)
                {
                    // Reuses the click handler, so a drag scrolls by the same one-icon step; the
                    // handler does not read its arguments.
                    upButtonClickHandler(sender, e);
                    m_scrollUpWaitAtDrag = 0;
                }
            }
        }

        /// <summary>
        /// 下ボタンドラッグオーバーイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void downButtonDragOverHandler(object sender, DragEventArgs e)
        {
            if (m_downButton.IsEnabled)
            {
                m_scrollDownWaitAtDrag++;
                if (m_scrollDownWaitAtDrag > DRAG_WAIT_COUNT)
                {
                    // Same one-icon step as a click on the down button.
                    downButtonClickHandler(sender, e);
                    m_scrollDownWaitAtDrag = 0;
                }
            }
        }

        /// <summary>
        /// マウス左ボタン押下イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void userControlMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // A left click anywhere in the bar moves focus to the control itself.
            this.Focus();
        }

        /// <summary>
        /// ユーザーコントロール表示変更イベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void userControlIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The tips are closed whether the bar is hidden through its own Visibility or an
            // ancestor's.
            if (false == (bool)e.NewValue)
            {
                CloseShortcutKeyTip();
            }
        }

        /// <summary>
        /// アイコンパネルのIsEnabledプロパティ変更時
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void outputButtonPanelIsEnabledChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the icon panel is disabled, the whole bar shows the wait cursor; enabling it
            // restores the arrow.
            if ((bool)e.NewValue)
            {
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                this.Cursor = Cursors.Wait;
            }
        }

        #region アイコンポップアップ処理

        /// <summary>
        /// ショートカットキーのチップを表示
        /// </summary>
        public void OpenShortcutKeyTip()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A width of 0 means the bar has no laid-out width, so no popup is opened.
                if (this.ActualWidth == 0)
                {
                    return;
                }

                foreach (object item in m_outputButtonItemsControl.Items)
                {
                    CDtOutputButton button = item as CDtOutputButton;
                    // A popup opens only for an icon that has a shortcut key and whose vertical
                    // centre lies in the visible part of the viewer.
                    if ((button != null) &&
                        (button.Icon != null) &&
                        (button.Icon.BaseIconInfo != null) &&
                        (button.Icon.BaseIconInfo.ShortcutKey != null) &&
                        (this.checkIntoScrollViewer(button)))
                    {
                        //ポップアップの表示位置をアイコン幅の半分だけ左にずらす
                        button.m_popup.HorizontalOffset = -(m_iconWidth / 2);

                        button.m_popup.IsOpen = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ショートカットキーのチップを閉じる
        /// </summary>
        public void CloseShortcutKeyTip()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Closes the popup of every icon that has a shortcut key, visible or not, so no
                // popup outlives a scroll or a hide.
                foreach (object item in m_outputButtonItemsControl.Items)
                {
                    CDtOutputButton button = item as CDtOutputButton;
                    if ((button != null) &&
                        (button.Icon != null) &&
                        (button.Icon.BaseIconInfo != null) &&
                        (button.Icon.BaseIconInfo.ShortcutKey != null))
                    {
                        button.m_popup.IsOpen = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 出力領域アイコンのサイズ情報を設定
        /// </summary>
        /// <param name="i_button">CDtOutputButton</param>
        private void setIconSizeInfo(CDtOutputButton i_button)
        {
            // A null button or a null inner button leaves all sizes unchanged.
            if (i_button == null || i_button.m_outputButton == null)
            {
                return;
            }

            // The stored click height is compared with the outer control's ActualHeight; when they
            // are equal, nothing is recomputed.
            if (m_iconClickHeight == i_button.ActualHeight)
            {
                return;
            }

            m_iconClickHeight = i_button.m_outputButton.ActualHeight;
            m_iconClickWidth = i_button.m_outputButton.ActualWidth;
            // Full icon sizes include the inner button's margins, which makes them the step
            // between icons. For example, an inner height of 40 with top and bottom margins of 4
            // gives m_iconHeight 48.
            m_iconHeight = m_iconClickHeight + i_button.m_outputButton.Margin.Top + i_button.m_outputButton.Margin.Bottom;
            m_iconWidth = m_iconClickWidth + i_button.m_outputButton.Margin.Left + i_button.m_outputButton.Margin.Right;

            // The marker is sized to one full icon slot. Its line thickness is fixed at 2, and its
            // brush is the application resource Item_selectedBorderBrush, which is null if that
            // resource is missing or is not a Brush.
            if (m_outputBarMarker != null)
            {
                if (m_outputBarMarker.LineWidth != m_iconWidth)
                {
                    m_outputBarMarker.LineWidth = m_iconWidth;
                }
                m_outputBarMarker.LineThickness = 2;
                m_outputBarMarker.LineStroke = Application.Current.TryFindResource("Item_selectedBorderBrush") as System.Windows.Media.Brush;

                m_outputBarMarker.TargetItemWidth = m_iconWidth;
                m_outputBarMarker.TargetItemHeight = m_iconHeight;
            }
        }

        /// <summary>
        /// 対象要素取得
        /// </summary>
        /// <param name="point">ドロップ地点</param>
        /// <returns>対象要素のインデックス情報</returns>
        private int getTargetIndex(Point point)
        {
            int dropNumber = m_outputButtonItemsControl.Items.Count;
            // Maps a Y position to a slot m_iconHeight tall. With height 48 and 5 items, Y 100
            // gives 2.08 and index 2, and Y -5 gives 0. Y 240 gives 5.0, which is not below 5, so
            // -1 is returned, meaning past the last icon.
            double dropPosition = point.Y / m_iconHeight;

            if (dropPosition < 0)
            {
                return 0;
            }

            if (dropPosition >= dropNumber)
            {
                return -1;
            }

            return Convert.ToInt32(Math.Floor(dropPosition));
        }

        /// <summary>
        /// 表示範囲内に出力領域アイコンがあるかをチェック
        /// </summary>
        /// <param name="i_button">CDtOutputButton</param>
        /// <returns>範囲内にあればTrue</returns>
        private bool checkIntoScrollViewer(CDtOutputButton i_button)
        {
            // Takes the icon's vertical centre, half an icon height below its top, in the items
            // control's coordinates. The icon counts as visible when that point lies between
            // VerticalOffset and VerticalOffset plus ViewportHeight, inclusive. With offset 96 and
            // viewport 200, a centre at 250 is visible and one at 320 is not.
            Point locate = i_button.TranslatePoint(new Point(0, m_iconHeight / 2), m_outputButtonItemsControl);

            if ((locate.Y >= m_scrollViewer.VerticalOffset) &&
                (locate.Y <= m_scrollViewer.VerticalOffset + m_scrollViewer.ViewportHeight))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
