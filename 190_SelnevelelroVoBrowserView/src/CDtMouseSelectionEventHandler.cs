/*
 * Turns a mouse drag inside a ListView into a rubber-band selection, for both GridView row lists
 * and tile (thumbnail) lists. The constructor only hooks Loaded, and the Loaded handler then
 * attaches the mouse, keyboard, scroll and auto-scroll timer handlers. A single-click press runs
 * presetMouseSelection, which adds the rectangle adorner and records the start point, the scroll
 * offset and either the start row or the tile size; it also sets m_presettedMouseSelection, which
 * gates every later handler. Mouse moves, scroll changes and timer ticks call
 * updateMouseSelection, which first waits for the system drag distance and then highlights items.
 * Mouse up, focus loss or certain keys call stopMouseSelection, which commits or cancels the
 * selection and resets the shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// マウスドラッグ選択に関するMouseEventHandlerクラスです。
    /// </summary>
    public class CDtMouseSelectionEventHandler
    {
        #region メンバ変数

        /// <summary>
        /// マウスドラッグ選択対象のListView
        /// </summary>
        private ListView m_listView;

        /// <summary>
        /// ドラッグ矩形adorner
        /// </summary>
        private CDtMouseSelectionAdorner m_adorner;

        /// <summary>
        /// 事前にドラッグ開始処理は済んでいるか
        /// </summary>
        private bool m_presettedMouseSelection;

        /// <summary>
        /// GridViewの時のドラッグ選択中の開始アイテム
        /// </summary>
        private int? m_firstSelectIndex;

        /// <summary>
        /// サムネイルリストの時の1アイテムの横幅
        /// </summary>
        private double m_itemWidth;

        /// <summary>
        /// サムネイルリストの時の1アイテムの縦幅
        /// </summary>
        private double m_itemHeight;

        /// <summary>
        /// アンカーインデックスをセットしたかどうか
        /// </summary>
        private bool m_isSettedAnchorIndex;

        /// <summary>
        /// フォーカスを設定するListViewItem
        /// </summary>
        private ListViewItem m_focusTargetListViewItem;

        /// <summary>
        /// スクロール変更イベントハンドラです
        /// </summary>
        private ScrollChangedEventHandler m_scrollChangedEventHandler;

        /// <summary>
        /// 自動スクロールタイマです
        /// </summary>
        private DispatcherTimer m_autoScrollTimer = new DispatcherTimer();

        #endregion

        #region 自動スクロール時に使用するメンバ変数

        /// <summary>
        /// マウスドラッグ開始時のスクロールバーの位置
        /// </summary>
        private Point m_startScrollBarPoint = new Point(0, 0);

        /// <summary>
        /// Absolute位置で見たマウスドラッグ開始位置
        /// </summary>
        private Point m_absoluteStartPoint = new Point(0, 0);

        #endregion

        #region デフォルトで選択されているアイテム

        /// <summary>
        /// デフォルトで選択されているアイテム
        /// </summary>
        private IList<object> m_defaultSelectedItems = new Collection<object>();

        #endregion

        #region プロパティ

        /// <summary>
        /// 対象のListView
        /// </summary>
        public ListView ListView
        {
            // Returns the list given to the constructor, or null when the constructor received
            // null.
            get { return m_listView; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 指定した引数でのイベントハンドラに設定します。
        /// </summary>
        /// <param name="i_targetListView">ドラッグ選択対象のListViewコントロール</param>
        public CDtMouseSelectionEventHandler(ListView i_targetListView)
        {
            // A null list leaves the instance inert: no field is set and no event is hooked, so
            // none of the private handlers below can run.
            if (i_targetListView != null)
            {
                // Handler wiring waits for Loaded, where the list's ScrollContentPresenter is
                // looked up; if that lookup fails, nothing is attached on that Loaded.
                this.m_listView = i_targetListView;

                // ListViewがロードされた後に処理を行う
                this.m_listView.Loaded += this.listViewLoadedEventHandler;
            }
        }

        #endregion

        #region イベントハンドラメソッド

        /// <summary>
        /// ListViewがロードされた時のイベントハンドラです。中に入っているScrollViewerを取得し、
        /// スクロールが変更された時のイベントを追加します 。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                // Every handler below works on this presenter, so a list without one gets no drag
                // selection from this Loaded.
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // マウスイベント
                    senderEnhancedListView.PreviewMouseDown -= this.listViewPreviewMouseDownEventHandler;
                    // Each handler is removed before it is added, so a Loaded that fires again for
                    // the same list leaves one subscription of each handler instead of stacking
                    // duplicates.
                    senderEnhancedListView.PreviewMouseDown += this.listViewPreviewMouseDownEventHandler;
                    senderEnhancedListView.PreviewMouseMove -= this.listViewPreviewMouseMoveEventHandler;
                    senderEnhancedListView.PreviewMouseMove += this.listViewPreviewMouseMoveEventHandler;
                    senderEnhancedListView.PreviewMouseUp -= this.listViewPreviewMouseUpEventHandler;
                    senderEnhancedListView.PreviewMouseUp += this.listViewPreviewMouseUpEventHandler;
                    senderEnhancedListView.MouseUp -= this.listViewMouseUpEventHandler;
                    senderEnhancedListView.MouseUp += this.listViewMouseUpEventHandler;

                    // キーボードイベント
                    senderEnhancedListView.PreviewKeyDown -= this.listViewPreviewKeyDownEventHandler;
                    senderEnhancedListView.PreviewKeyDown += this.listViewPreviewKeyDownEventHandler;
                    senderEnhancedListView.LostKeyboardFocus -= this.listViewLostKeyboardFocusEventHandler;
                    senderEnhancedListView.LostKeyboardFocus += this.listViewLostKeyboardFocusEventHandler;

                    // スクロールイベント
                    if (this.m_scrollChangedEventHandler != null)
                    {
                        // The routed ScrollChanged handler is attached with AddHandler, so it must
                        // be removed through the stored delegate instance; the new instance stored
                        // below is also the one DisableMouseSelection removes.
                        senderEnhancedListView.RemoveHandler(ScrollViewer.ScrollChangedEvent, this.m_scrollChangedEventHandler);
                    }
                    this.m_scrollChangedEventHandler = new ScrollChangedEventHandler(this.scrollViewerScrollChangedEventHandler);
                    // Attached on the ListView, the handler receives ScrollChanged as it bubbles
                    // up from the inner ScrollViewer, which is why
                    // scrollViewerScrollChangedEventHandler casts its sender to ListView.
                    senderEnhancedListView.AddHandler(ScrollViewer.ScrollChangedEvent, this.m_scrollChangedEventHandler);

                    // 自動スクロールタイマーのイベント追加
                    this.m_autoScrollTimer.Interval = CDtMouseSelectionAutoScroller.SPAN_NORMAL;
                    // The timer is wired here but not started; only the mouse-move handler starts
                    // it, and only while a drag needs auto-scrolling.
                    this.m_autoScrollTimer.Tick -= this.autoScrollTimerTickEventHandler;
                    this.m_autoScrollTimer.Tick += this.autoScrollTimerTickEventHandler;
                }
            }
        }

        /// <summary>
        /// ListViewのマウスプレビューダウンイベントハンドラです。ScrollContentPresenterを取得し、
        /// シフトキーを押している時以外でシングルクリックかつGridViewの列ヘッダに乗っていない時に、前処理を行います。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewPreviewMouseDownEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // 念のためマウスキャプチャ解除しておく
                    if (senderScrollContentPresenter.IsMouseCaptured)
                    {
                        // Capture left over from an earlier drag is released before a new press is
                        // evaluated.
                        senderScrollContentPresenter.ReleaseMouseCapture();
                    }

                    // ドラッグ矩形adorner削除
                    if (this.m_adorner != null)
                    {
                        // A rectangle still on the presenter's adorner layer is removed here,
                        // before any new one is added by presetMouseSelection.
                        AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(senderScrollContentPresenter);
                        myAdornerLayer.Remove(this.m_adorner);
                        this.m_adorner = null;
                    }

                    // Presses on a column header, a scroll bar or the corner where the two scroll
                    // bars cross start no drag and are left to the list; the old adorner has
                    // already been removed at this point.
                    if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, senderEnhancedListView) ||
                        CDtViewCheckUtility.IsMouseOverScrollbar(senderEnhancedListView) ||
                        CDtViewCheckUtility.IsMouseOverCrossingScrollBar(i_e, senderEnhancedListView))
                    {
                        return;
                    }

                    // マウスドラッグの条件
                    if (!CDtBrowserUtility.IsShiftPress())
                    {
                        // Reached only without Shift; a Shift press is not marked handled, so the
                        // list processes it on its own.
                        Point currentPoint = i_e.GetPosition(senderScrollContentPresenter);
                        // mouseUnderItem is null when the press lands on empty space; the helper
                        // below and setFirstSelectIndexForGridView both accept that case.
                        ListViewItem mouseUnderItem = CDtViewGetUtility.GetListViewItem(senderScrollContentPresenter, currentPoint);

                        // シングルクリックかを調べる
                        if (i_e.ClickCount == 1)
                        {
                            // Double clicks (ClickCount above 1) never start a drag. The helper
                            // decides from the list, the item and the event whether this press may
                            // begin one; when it refuses, the event is left unhandled.
                            if (!CDtMouseSelectionHelper.JudgeStartMouseSelection(senderEnhancedListView, mouseUnderItem, i_e))
                            {
                                return;
                            }

                            // マウスドラッグ選択の前準備
                            this.presetMouseSelection(senderEnhancedListView, senderScrollContentPresenter, mouseUnderItem, currentPoint);

                            // Marking the press handled keeps the ListView's own mouse-down
                            // processing from acting on it.
                            i_e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ListViewのマウスプレビュームーブイベントハンドラです。ScrollContentPresenterを取得し、
        /// マウスキャプチャに成功した場合にドラッグ選択を行います。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewPreviewMouseMoveEventHandler(object i_sender, MouseEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // 事前処理が正しく実行されているか
                    if (this.m_presettedMouseSelection)
                    {
                        // マウス左ボタンorマウス右ボタンを押下中か
                        if (Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed)
                        {
                            // ドラッグ選択中か
                            if (this.m_adorner != null && this.m_adorner.IsMouseSelecting)
                            {
                                // 自動スクロールの判断
                                CDtMouseSelectionAutoScroller autoScroller = new CDtMouseSelectionAutoScroller();
                                // The first Panel under the presenter is used as the scroll
                                // target; the as-cast leaves TargetScrollInfo null when that panel
                                // does not implement IScrollInfo.
                                autoScroller.TargetScrollInfo = (CDtViewGetUtility.FindVisualChildEx<Panel>(senderScrollContentPresenter) as IScrollInfo);
                                autoScroller.TargetView = senderScrollContentPresenter;
                                // The point is taken in the presenter's coordinates, the same
                                // element given as TargetView.
                                autoScroller.CurrentPoint = i_e.GetPosition(senderScrollContentPresenter);

                                // A new scroller is built on every move. When it reports that
                                // scrolling is needed, its Span becomes the timer interval and the
                                // scroller itself is put in Tag for the Tick handler; otherwise
                                // the timer is stopped.
                                if (autoScroller.CheckAutoScrollEnabled())
                                {
                                    // This lock and the one in the Tick handler take the same
                                    // timer object, so Interval and Tag are written together with
                                    // respect to the Tick's read of Tag.
                                    lock (this.m_autoScrollTimer)
                                    {
                                        // スクロール間隔と自動スクロール処理を設定する
                                        this.m_autoScrollTimer.Interval = autoScroller.Span;
                                        this.m_autoScrollTimer.Tag = autoScroller;
                                    }

                                    // スクロール開始
                                    this.m_autoScrollTimer.Start();
                                }
                                else
                                {
                                    this.m_autoScrollTimer.Stop();
                                }
                            }
                            else
                            {
                                // Until the drag has crossed the threshold, no auto-scroll runs.
                                this.m_autoScrollTimer.Stop();
                            }

                            // Runs on every move while a button is down, even before the drag
                            // starts, because updateMouseSelection is also where the drag
                            // threshold is checked and startMouseSelection is called. Highlight
                            // only marks items; nothing is committed until a Selection update.
                            this.updateMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Highlight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ListViewのマウスプレビューアップイベントハンドラです。ScrollContentPresenterを取得し、
        /// ドラッグ中ならば選択を確定します。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewPreviewMouseUpEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // ドラッグ選択の終了
                    if (this.m_presettedMouseSelection)
                    {
                        // Releasing the right button commits the selection but keeps mouse capture
                        // and skips the focus move (last argument false); any other button
                        // commits, moves focus and releases capture. stopMouseSelection clears the
                        // preset state even when the drag never started.
                        this.stopMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Selection, i_e.ChangedButton != MouseButton.Right);
                    }

                    // マウスアップ時の場合はドラッグ矩形adornerは削除しておく
                    if (this.m_adorner != null)
                    {
                        // The adorner is dropped on every button release inside the list, whether
                        // or not a drag was in progress.
                        AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(senderScrollContentPresenter);
                        myAdornerLayer.Remove(this.m_adorner);
                        this.m_adorner = null;
                    }
                }
            }
        }

        /// <summary>
        /// ListViewのマウスアップ時のイベントハンドラです。ScrollContentPresenterを取得し、
        /// コンテキストメニューが表示されていない場合、マウスキャプチャ開放されていなければ、開放を行います。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewMouseUpEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // Capture is released here only when the list has no ContextMenu; with a
                    // ContextMenu set, this handler leaves any capture in place.
                    if ((senderEnhancedListView.ContextMenu == null) && senderScrollContentPresenter.IsMouseCaptured)
                    {
                        senderScrollContentPresenter.ReleaseMouseCapture();
                    }
                }
            }
        }

        /// <summary>
        /// 自動スクロールタイマーのイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void autoScrollTimerTickEventHandler(Object i_sender, EventArgs i_e)
        {
            // 事前処理が正しく実行されているか
            if (this.m_presettedMouseSelection)
            {
                // 自動スクロールを実行する
                lock (this.m_autoScrollTimer)
                {
                    // Tag holds the scroller stored by the latest mouse move; while it is null the
                    // tick does nothing.
                    CDtMouseSelectionAutoScroller autoScroller = this.m_autoScrollTimer.Tag as CDtMouseSelectionAutoScroller;
                    if (autoScroller != null)
                    {
                        // A scroll made here raises ScrollChanged on the list, and
                        // scrollViewerScrollChangedEventHandler then recomputes the rectangle and
                        // highlights while a button is still held.
                        autoScroller.AutoScroll();
                    }
                }
            }
        }

        /// <summary>
        /// ListViewのロストキーボードフォーカスイベントハンドラです。
        /// ScrollContentPresenterを取得し、ドラッグ選択の終了処理を行います。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewLostKeyboardFocusEventHandler(object i_sender, System.Windows.Input.KeyboardFocusChangedEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // ドラッグ選択の終了
                    if (this.m_presettedMouseSelection)
                    {
                        // Losing keyboard focus commits the current drag as a selection and,
                        // through the three-argument overload, releases capture and moves focus to
                        // the last selected item.
                        this.stopMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Selection);
                    }
                }
            }
        }

        /// <summary>
        /// ListViewのキーダウンイベントハンドラです。ScrollContentPresenterを取得し、選択のキャンセル、
        /// 選択の確定を行います。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void listViewPreviewKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);
                if (senderScrollContentPresenter != null)
                {
                    // ドラッグ選択中ならば
                    if (this.m_presettedMouseSelection)
                    {
                        // キー入力判定
                        if (i_e.Key == Key.Escape || i_e.Key == Key.F5)
                        {
                            // Escape or F5 cancels the drag: the Cancel update passes false for
                            // each realized item, leaves unrealized items alone, and capture is
                            // released. The key event is not marked handled, so the key still
                            // reaches the list's other handlers.
                            this.stopMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Cancel);
                        }
                        else if (CDtViewCheckUtility.IsKeyboardArgsContextMenuOpen(i_e) ||
                            (CDtBrowserUtility.IsCtrlPress() && CDtBrowserUtility.IsSpacePress()))
                        {
                            // Opening the context menu from the keyboard, or Ctrl+Space, commits
                            // the drag without releasing capture or moving focus.
                            this.stopMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Selection, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ScrollViewerのスクロール変更イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="i_e">イベント引数</param>
        private void scrollViewerScrollChangedEventHandler(object i_sender, ScrollChangedEventArgs i_e)
        {
            ListView senderEnhancedListView = i_sender as ListView;
            if (senderEnhancedListView != null)
            {
                // ドラッグ選択中ならば
                if (this.m_presettedMouseSelection)
                {
                    // マウスボタンを押下中か
                    if (Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed)
                    {
                        // Whatever caused the scroll, the rectangle and highlights are recomputed
                        // so the start corner, held relative to the scroll offset at press time,
                        // moves with the content.
                        ScrollContentPresenter senderScrollContentPresenter = CDtViewGetUtility.GetScrollContentPresenter(senderEnhancedListView);

                        // ドラッグ矩形の変更
                        this.updateMouseSelection(senderEnhancedListView, senderScrollContentPresenter, DtUpdateType.Highlight);
                    }
                }
            }
        }

        #endregion

        #region マウスドラッグ選択処理

        #region ドラッグ選択解除

        /// <summary>
        /// ドラッグ選択を解除する
        /// </summary>
        /// <param name="i_eventHandler">対象のイベントハンドラ</param>
        /// <param name="i_targetListView">対象ListView</param>
        internal static void DisableMouseSelection(CDtMouseSelectionEventHandler i_eventHandler, ListView i_targetListView)
        {
            if (i_eventHandler != null)
            {
                // Detaches everything the Loaded handler attached, plus the list's
                // SelectionChanged subscription to
                // CDtItemsControlBehavior.SelectorSelectionChanged; because Loaded is removed too,
                // a later Loaded does not rewire the list. A null handler makes the call do
                // nothing.
                i_targetListView.SelectionChanged -= CDtItemsControlBehavior.SelectorSelectionChanged;
                i_targetListView.Loaded -= i_eventHandler.listViewLoadedEventHandler;

                i_targetListView.PreviewMouseDown -= i_eventHandler.listViewPreviewMouseDownEventHandler;
                i_targetListView.PreviewMouseMove -= i_eventHandler.listViewPreviewMouseMoveEventHandler;
                i_targetListView.PreviewMouseUp -= i_eventHandler.listViewPreviewMouseUpEventHandler;
                i_targetListView.MouseUp -= i_eventHandler.listViewMouseUpEventHandler;

                i_targetListView.PreviewKeyDown -= i_eventHandler.listViewPreviewKeyDownEventHandler;
                i_targetListView.LostKeyboardFocus -= i_eventHandler.listViewLostKeyboardFocusEventHandler;

                if (i_eventHandler.m_scrollChangedEventHandler != null)
                {
                    // The scroll delegate is removed from the handler's own list and the field is
                    // nulled, so a repeated call skips this step.
                    i_eventHandler.m_listView.RemoveHandler(ScrollViewer.ScrollChangedEvent, i_eventHandler.m_scrollChangedEventHandler);
                    i_eventHandler.m_scrollChangedEventHandler = null;
                }

                // Only the Tick subscription is removed; the timer's running state is not changed
                // here.
                i_eventHandler.m_autoScrollTimer.Tick -= i_eventHandler.autoScrollTimerTickEventHandler;
            }
        }

        #endregion

        /// <summary>
        /// ドラッグ選択の前処理を実行する
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_mouseUnderItem">マウスカーソル下のListViewItem</param>
        /// <param name="i_currentPoint">マウスカーソルの位置</param>
        private void presetMouseSelection(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, ListViewItem i_mouseUnderItem, Point i_currentPoint)
        {
            // ドラッグ矩形adornerの追加
            this.m_adorner = new CDtMouseSelectionAdorner(i_scrollPresenter);
            // The adorner stays on the presenter's layer until the next mouse down or mouse up in
            // the list removes it.
            AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(i_scrollPresenter);
            myAdornerLayer.Add(this.m_adorner);

            // ドラッグ開始アイテムの追加
            if (i_senderView.View is GridView)
            {
                // Cleared before the search so an index left over from an earlier drag is not
                // reused.
                this.m_firstSelectIndex = null;
                this.setFirstSelectIndexForGridView(i_senderView, i_scrollPresenter, i_mouseUnderItem, i_currentPoint);
            }
            else
            {
                // Tile lists take their item size from the first realized container, margins
                // included; for example, a 96×120 tile with a margin of 2 on every side gives
                // 100×124. If no container is realized the size stays 0, and updateMouseSelection
                // then skips tile selection.
                this.m_itemWidth = 0;
                this.m_itemHeight = 0;

                // GridView以外の場合はコンテナを探す
                for (int index = 0; index < i_senderView.Items.Count; index++)
                {
                    // ContainerFromIndex yields null for items without a generated container, as
                    // with a virtualizing panel, so the loop stops at the first realized item.
                    ListViewItem item = i_senderView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                    if (item != null)
                    {
                        this.m_itemWidth = item.ActualWidth + item.Margin.Left + item.Margin.Right;
                        this.m_itemHeight = item.ActualHeight + item.Margin.Top + item.Margin.Bottom;
                        break;
                    }
                }
            }

            if (this.m_adorner != null)
            {
                // ListViewにフォーカスを当てます
                if (!i_senderView.IsKeyboardFocusWithin)
                {
                    // Focus is moved into the list so its PreviewKeyDown and LostKeyboardFocus
                    // handlers can cancel or end this drag.
                    i_senderView.Focus();
                }

                // The start point is stored in viewport coordinates together with the scroll
                // offset at that moment; updateMouseSelection adds the later offset difference to
                // it, so the start corner stays tied to the content while scrolling.
                this.m_absoluteStartPoint = Mouse.GetPosition(i_scrollPresenter);
                this.m_startScrollBarPoint = CDtMouseSelectionEventUtility.GetScrollbarPosition(i_senderView, i_scrollPresenter);
                // A new drag may set the anchor index once more.
                this.m_isSettedAnchorIndex = false;
                // Setting this flag last is what lets the move, scroll, key, focus and timer
                // handlers act; every path through stopMouseSelection clears it.
                this.m_presettedMouseSelection = true;
            }
        }

        /// <summary>
        /// ドラッグ開始アイテムを設定する
        /// </summary>
        /// <param name="i_senderView">ドラッグが発生しているListView</param>
        /// <param name="i_scrollPresenter">対象ListViewが持つScrollPresenter</param>
        /// <param name="i_mouseUnderItem">マウスカーソル下になるアイテム</param>
        /// <param name="i_currentPoint">現在のマウスの位置</param>
        private void setFirstSelectIndexForGridView(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, ListViewItem i_mouseUnderItem, Point i_currentPoint)
        {
            // A press on a row starts the range at that row.
            if (i_mouseUnderItem != null)
            {
                // マウスカーソル下に何かがある場合はそれを使用
                this.m_firstSelectIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(i_mouseUnderItem);
            }
            else
            {
                // まずは列の右端以下を押した場合を判定
                // すぐ上に行があるならそこから
                ListViewItem rightSideItem = CDtViewGetUtility.GetListViewItem(
                    i_scrollPresenter, new Point(i_scrollPresenter.Margin.Left, i_currentPoint.Y));
                // For a press beside a row, the point at the presenter's left margin at the same
                // height finds that row.
                if (rightSideItem != null)
                {
                    this.m_firstSelectIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(rightSideItem);
                }
                else
                {
                    // 行数がない場合は最後のアイテムか最上位アイテム
                    if (i_currentPoint.Y <= 0)
                    {
                        // A press at or above the top edge (Y ≤ 0) starts the range at the first
                        // item.
                        this.m_firstSelectIndex = 0;
                    }
                    else
                    {
                        // 上にアイテムがある場合はそこから、それもない場合は、最終アイテムを指定する
                        ListViewItem upNeighborItem
                            = CDtMouseSelectionEventUtility.GetUpperNeighborItem(i_scrollPresenter, i_currentPoint);
                        // Below the last row, the nearest row above the press is used.
                        if (upNeighborItem != null)
                        {
                            this.m_firstSelectIndex = i_senderView.ItemContainerGenerator.IndexFromContainer(upNeighborItem);
                        }
                        else
                        {
                            // With no row found above, the range starts at the last item; for an
                            // empty list this gives -1.
                            this.m_firstSelectIndex = i_senderView.Items.Count - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// マウスドラッグ選択を開始する
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        private void startMouseSelection(ListView i_senderView, ScrollContentPresenter i_scrollPresenter)
        {
            // The mouse-up selection revision flag is turned off when a drag actually begins.
            CDtCommonListView commonSenderListView = i_senderView as CDtCommonListView;
            if (commonSenderListView != null && commonSenderListView.Data.IsMouseUpSelectionRevision)
            {
                // マウスアップ再計算フラグを戻す
                commonSenderListView.Data.IsMouseUpSelectionRevision = false;
            }

            // ShiftもしくはCtrlキーを押下していなければ、対象のListViewの選択を解除する
            if (!CDtBrowserUtility.IsShiftPress() && !CDtBrowserUtility.IsCtrlPress())
            {
                // Without Shift or Ctrl the current selection is cleared first, so the backup
                // below stays empty and the drag result replaces the selection. With either key
                // held, the prior selection survives and is copied into m_defaultSelectedItems,
                // which the per-item selection helpers receive.
                i_senderView.UnselectAll();
            }

            // ドラッグ選択開始前に選択されているアイテムをバックアップする
            foreach (var selected in i_senderView.SelectedItems)
            {
                // The backup is appended to, not reset; stopMouseSelection clears it when a
                // started drag ends.
                this.m_defaultSelectedItems.Add(selected);
            }

            // マウスキャプチャ
            i_scrollPresenter.CaptureMouse();

            // IsMouseSelecting switches updateMouseSelection from threshold checking to rectangle
            // updates and is what stopMouseSelection checks before committing; the behavior flag
            // on the list is set alongside it.
            this.m_adorner.IsMouseSelecting = true;
            CDtItemsControlBehavior.SetIsMouseSelecting(i_senderView, true);
        }

        /// <summary>
        /// ドラッグ選択中のアイテムを更新する
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_updateType">更新状態</param>
        private void updateMouseSelection(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, DtUpdateType i_updateType)
        {
            // Before the drag starts, a move only counts once it exceeds the system minimum drag
            // distance on either axis. For example, if that distance were 4, moving from X=100 to
            // X=103 does nothing, while X=105 calls startMouseSelection; the rectangle itself is
            // first drawn on the next update.
            if (this.m_adorner != null)
            {
                // 比較用の現在位置
                Point currentPoint = Mouse.GetPosition(i_scrollPresenter);

                // ドラッグ選択中か
                if (this.m_adorner.IsMouseSelecting)
                {
                    // oldSelection stays null for Highlight and Cancel; only the Selection path
                    // builds and uses it.
                    IList oldSelection = null;
                    try
                    {
                        // For a Selection update the behavior's SelectionChanged handler is
                        // detached while items change one by one; the finally block then calls it
                        // once with before-and-after lists and reattaches it, even if an exception
                        // is thrown.
                        if (i_updateType == DtUpdateType.Selection)
                        {
                            // SelectionChangedで動かなくする
                            i_senderView.SelectionChanged -= CDtItemsControlBehavior.SelectorSelectionChanged;

                            // 古い選択アイテム
                            oldSelection = new ArrayList(i_senderView.SelectedItems);
                        }

                        // 現在のスクロールバーの位置とのずれ量を取得する
                        Point currentScrollbarPoint = CDtMouseSelectionEventUtility.GetScrollbarPosition(i_senderView, i_scrollPresenter);
                        // Example: the drag began at scroll offset (0,200) and the offset is now
                        // (0,500), so the difference is (0,-300); a start point at Y=150 is placed
                        // at Y=-150, where the original content now sits.
                        Vector scrollDiff = Point.Subtract(this.m_startScrollBarPoint, currentScrollbarPoint);

                        // Both corners pass through ResisePoint with the adorner, the enclosing
                        // DockPanel and the presenter before being stored on the adorner.
                        DockPanel senderDockPanel = CDtViewGetUtility.FindVisualAncestorEx<DockPanel>(i_scrollPresenter);

                        this.m_adorner.StartPoint = CDtMouseSelectionEventUtility.ResisePoint(
                            Point.Add(this.m_absoluteStartPoint, scrollDiff), this.m_adorner, senderDockPanel, i_scrollPresenter);
                        this.m_adorner.EndPoint = CDtMouseSelectionEventUtility.ResisePoint(
                            currentPoint, this.m_adorner, senderDockPanel, i_scrollPresenter);

                        // A GridView without a start index, or a tile list whose item size is
                        // still 0, changes no items here.
                        if (i_senderView.View is GridView)
                        {
                            if (this.m_firstSelectIndex != null)
                            {
                                // GridView時の選択変更
                                ListViewItem endMouseItem = CDtViewGetUtility.GetListViewItem(
                                    i_scrollPresenter, CDtMouseSelectionEventUtility.ResisePoint(
                                        currentPoint, this.m_adorner, senderDockPanel, i_scrollPresenter));

                                this.updateMouseSelectionForGridView(i_senderView, i_scrollPresenter, endMouseItem, i_updateType);
                            }
                        }
                        else
                        {
                            // サムネイルの場合はプロパティのItemが初期化されている場合のみ処理
                            if (this.m_itemWidth > 0 && this.m_itemHeight > 0)
                            {
                                // サムネイル時の選択変更
                                this.updateMouseSelectionForThumbnail(i_senderView, i_scrollPresenter, currentPoint, currentScrollbarPoint, i_updateType);
                            }
                        }
                    }
                    finally
                    {
                        if (i_updateType == DtUpdateType.Selection)
                        {
                            // The event is built by hand with the list before the update as
                            // removed and after it as added, and is passed straight to the
                            // behavior handler instead of being raised through the list; items
                            // selected both before and after appear in both lists.
                            SelectionChangedEventArgs args = new SelectionChangedEventArgs(Selector.SelectionChangedEvent, oldSelection, new ArrayList(i_senderView.SelectedItems));
                            args.Source = i_senderView;

                            // 強引に通常のリスト選択処理を動かす
                            CDtItemsControlBehavior.SelectorSelectionChanged(i_senderView, args);

                            // 再びSelectionChangedが動くようにする
                            i_senderView.SelectionChanged += CDtItemsControlBehavior.SelectorSelectionChanged;
                        }
                    }
                }
                else if (Math.Abs(this.m_absoluteStartPoint.X - currentPoint.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(this.m_absoluteStartPoint.Y - currentPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // ドラッグ開始であれば開始処理を行う
                    this.startMouseSelection(i_senderView, i_scrollPresenter);
                }
            }
        }

        /// <summary>
        /// GridView時のマウスドラッグ選択
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_mouseUnderItem">マウス下にあるListViewItem</param>
        /// <param name="i_updateType">更新状態</param>
        private void updateMouseSelectionForGridView(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, ListViewItem i_mouseUnderItem, DtUpdateType i_updateType)
        {
            // Called only when m_firstSelectIndex has a value, as checked before the call.
            int firstIndex = this.m_firstSelectIndex.Value;
            // The end index comes from the utility using the item under the pointer and both
            // rectangle corners; its negative values pick the branches below.
            int endIndex = CDtMouseSelectionEventUtility.GetEndIndexForGridView(
                i_senderView, i_scrollPresenter, i_mouseUnderItem, this.m_adorner.StartPoint, this.m_adorner.EndPoint);

            // Each item is tested by index. With firstIndex 5 and endIndex 2, items 2 to 5 are
            // marked and all others cleared; with endIndex -1 the range is 0 to 5. With endIndex
            // -2, every item from 5 on is marked; with -3, none is.
            for (int index = 0; index < i_senderView.Items.Count; index++)
            {
                ListViewItem item = i_senderView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                if (item != null)
                {
                    // A Cancel update passes false for each realized item, whatever its position.
                    if (i_updateType == DtUpdateType.Cancel)
                    {
                        CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, false, i_updateType, this.m_defaultSelectedItems);
                    }
                    else
                    {
                        // 開始がマイナスの時は文字列の矩形ドラッグ選択
                        if (endIndex > -2)
                        {
                            // 開始アイテムと現マウスアイテムのインデックスの前後関係でドラッグ選択を実装
                            if (index >= Math.Min(firstIndex, endIndex) && index <= Math.Max(firstIndex, endIndex))
                            {
                                // Inside the range, the item is marked and may become the anchor
                                // and focus target.
                                CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, true, i_updateType, this.m_defaultSelectedItems);
                                this.setAnchorIndex(i_senderView, item, i_updateType);
                            }
                            else
                            {
                                CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, false, i_updateType, this.m_defaultSelectedItems);
                            }
                        }
                        else if (endIndex != -3 && index >= firstIndex)
                        {
                            // endIndex below -2 other than -3 marks every item at or after the
                            // start row.
                            CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, true, i_updateType, this.m_defaultSelectedItems);
                            this.setAnchorIndex(i_senderView, item, i_updateType);
                        }
                        else
                        {
                            // Items outside these cases, including every item when endIndex is -3,
                            // are passed false.
                            CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, false, i_updateType, this.m_defaultSelectedItems);
                        }
                    }
                }
                else
                {
                    // アイテムが表示されていなければ直接調整する
                    if (i_updateType == DtUpdateType.Selection)
                    {
                        // 開始がマイナスの時は文字列の矩形ドラッグ選択
                        if (endIndex > -2)
                        {
                            // 開始アイテムと現マウスアイテムのインデックスの前後関係でドラッグ選択を実装
                            if (index >= Math.Min(firstIndex, endIndex) && index <= Math.Max(firstIndex, endIndex))
                            {
                                // Items without a container have no visual to highlight, so they
                                // are changed only on a Selection update, directly on the data
                                // item.
                                CDtMouseSelectionEventUtility.SetVirtualItemSelection(i_senderView, i_senderView.Items[index], true, this.m_defaultSelectedItems);
                                // The data item is passed here, not a container, so setAnchorIndex
                                // may set the anchor from it but never makes it the focus target.
                                this.setAnchorIndex(i_senderView, i_senderView.Items[index], i_updateType);
                            }
                            else
                            {
                                CDtMouseSelectionEventUtility.SetVirtualItemSelection(i_senderView, i_senderView.Items[index], false, this.m_defaultSelectedItems);
                            }
                        }
                        else if (endIndex != -3 && index >= firstIndex)
                        {
                            // There is no else branch here, so unrealized items outside these
                            // cases keep their current selection.
                            CDtMouseSelectionEventUtility.SetVirtualItemSelection(i_senderView, i_senderView.Items[index], true, this.m_defaultSelectedItems);
                            this.setAnchorIndex(i_senderView, i_senderView.Items[index], i_updateType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// サムネイル時のマウスドラッグ選択
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_currentPoint">現在位置</param>
        /// <param name="i_currentScrollbarPoint">現在のスクロールバー位置</param>
        /// <param name="i_updateType">更新状態</param>
        private void updateMouseSelectionForThumbnail(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, Point i_currentPoint, Point i_currentScrollbarPoint, DtUpdateType i_updateType)
        {
            // 開始位置と終了位置で矩形を生成
            Rect cheackRect = new Rect(
                new Point(this.m_absoluteStartPoint.X + this.m_startScrollBarPoint.X, this.m_absoluteStartPoint.Y + this.m_startScrollBarPoint.Y),
                new Point(i_currentPoint.X + i_currentScrollbarPoint.X, i_currentPoint.Y + i_currentScrollbarPoint.Y));

            // The rectangle is built in content terms by adding each corner's scroll offset.
            // Example: start (50,40) at offset (0,100) gives (50,140); current (300,20) at offset
            // (0,400) gives (300,420); Rect orders the corners, spanning X 50–300 and Y 140–420.
            // Without the tile panel, nothing changes.
            CDtVirtualizingTilePanel itemsPanel = CDtViewGetUtility.FindVisualChildEx<CDtVirtualizingTilePanel>(i_scrollPresenter);
            if (itemsPanel != null)
            {
                for (int index = 0; index < i_senderView.Items.Count; index++)
                {
                    ListViewItem item = i_senderView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;

                    // Column and line come from the panel by index, so items without a container
                    // can be tested against the rectangle too.
                    int column = itemsPanel.CalculateColumn(index);

                    // 矩形は小数点から上を含む判定にする
                    int line = (int)Math.Floor(itemsPanel.CalculateLine(index));

                    // Realized items are marked through their container; others fall to the
                    // data-item path below.
                    if (item != null)
                    {
                        // A Cancel update passes false for each realized tile.
                        if (i_updateType == DtUpdateType.Cancel)
                        {
                            // ドラッグ選択を解除する
                            CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, false, i_updateType, this.m_defaultSelectedItems);
                        }
                        else
                        {
                            // 交わっているかを判定
                            if (CDtMouseSelectionEventUtility.IntersectsWithThumbnail(
                                column, line, cheackRect,
                                this.m_itemWidth, this.m_itemHeight))
                            {
                                CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, true, i_updateType, this.m_defaultSelectedItems);
                                this.setAnchorIndex(i_senderView, item, i_updateType);
                            }
                            else
                            {
                                CDtMouseSelectionEventUtility.SetMouseSelectionOver(item, false, i_updateType, this.m_defaultSelectedItems);
                            }
                        }
                    }
                    else
                    {
                        if (i_updateType == DtUpdateType.Selection)
                        {
                            // 交わっているかを判定
                            if (CDtMouseSelectionEventUtility.IntersectsWithThumbnail(
                                column, line, cheackRect,
                                this.m_itemWidth, this.m_itemHeight))
                            {
                                // Unrealized tiles are changed only on a Selection update,
                                // directly on the data item.
                                CDtMouseSelectionEventUtility.SetVirtualItemSelection(i_senderView, i_senderView.Items[index], true, this.m_defaultSelectedItems);
                                this.setAnchorIndex(i_senderView, i_senderView.Items[index], i_updateType);
                            }
                            else
                            {
                                CDtMouseSelectionEventUtility.SetVirtualItemSelection(i_senderView, i_senderView.Items[index], false, this.m_defaultSelectedItems);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// アンカーインデックスをセットする
        /// </summary>
        /// <param name="i_senderView">送信ListView</param>
        /// <param name="i_targetItem">アンカーインデックスに設定したいアイテム</param>
        /// <param name="i_updateType">更新状態</param>
        private void setAnchorIndex(ListView i_senderView, object i_targetItem, DtUpdateType i_updateType)
        {
            // Highlight and Cancel updates never touch the anchor or the focus target.
            if (i_updateType != DtUpdateType.Selection)
            {
                return;
            }

            // 最後に選択したアイテムにフォーカスを当てます
            ListViewItem targetLVItem = i_targetItem as ListViewItem;
            // Called in index order, so the focus target ends as the highest-index realized item
            // selected in this update.
            if (targetLVItem != null)
            {
                this.m_focusTargetListViewItem = targetLVItem;
            }

            // 一度設定したら再度は設定しない
            if (this.m_isSettedAnchorIndex)
            {
                // The anchor is taken from the first item passed in a drag, which in the
                // index-ordered loops is the lowest-index selected item.
                return;
            }

            // For a list that is not a CDtCommonListView, no anchor is set and the flag stays
            // false.
            CDtCommonListView senderCommonListView = i_senderView as CDtCommonListView;
            if (senderCommonListView != null)
            {
                if (targetLVItem != null)
                {
                    // A container's DataContext is passed, so the anchor is always given a data
                    // item.
                    CDtCommonListUtility.SetAnchorIndex(senderCommonListView, targetLVItem.DataContext);
                }
                else
                {
                    CDtCommonListUtility.SetAnchorIndex(senderCommonListView, i_targetItem);
                }

                this.m_isSettedAnchorIndex = true;
            }
        }

        /// <summary>
        /// ドラッグ選択を中止する
        /// </summary>
        /// <param name="i_senderView">対象ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_updateType">更新状態</param>
        private void stopMouseSelection(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, DtUpdateType i_updateType)
        {
            // This overload always releases capture and allows the focus move.
            this.stopMouseSelection(i_senderView, i_scrollPresenter, i_updateType, true);
        }

        /// <summary>
        /// ドラッグ選択を中止する
        /// </summary>
        /// <param name="i_senderView">対象ListView</param>
        /// <param name="i_scrollPresenter">対象ScrollPresenter</param>
        /// <param name="i_updateType">更新状態</param>
        /// <param name="i_isCaptureRelease">ドラッグ選択の解除に至ったときのキャプチャ解除判定</param>
        private void stopMouseSelection(ListView i_senderView, ScrollContentPresenter i_scrollPresenter, DtUpdateType i_updateType, bool i_isCaptureRelease)
        {
            // ドラッグ選択が開始されているかを判定する
            if (this.m_adorner != null && this.m_adorner.IsMouseSelecting)
            {
                // 選択変更
                this.updateMouseSelection(i_senderView, i_scrollPresenter, i_updateType);

                // The commit runs first, while the adorner, start points and start index still
                // hold their drag values; the resets further down would otherwise make the update
                // use zeros.
                if (i_isCaptureRelease)
                {
                    // マウスキャプチャ解除
                    if (i_updateType == DtUpdateType.Selection && this.m_focusTargetListViewItem != null)
                    {
                        // Focus goes to the last realized item selected, and only when the update
                        // was a Selection.
                        FocusManager.SetFocusedElement(i_senderView, this.m_focusTargetListViewItem);
                    }

                    // Releasing capture from the presenter lets later mouse input go to other
                    // elements again.
                    i_scrollPresenter.ReleaseMouseCapture();
                }

                // Adornerのリセット
                this.m_adorner.Reset();

                // バックアップされた選択アイテムリストのクリア
                this.m_defaultSelectedItems.Clear();

                // 自動スクロールタイマーの停止
                this.m_autoScrollTimer.Stop();

                // The behavior's drag flag is cleared only when a drag had actually started.
                CDtItemsControlBehavior.SetIsMouseSelecting(i_senderView, false);
            }

            // タイマー内で自動スクロールのために使用するメンバを初期化しておく
            this.m_startScrollBarPoint = this.m_absoluteStartPoint = new Point(0, 0);
            // These resets run even when the drag never crossed the threshold, so a simple click
            // still clears the preset state; with the flag false, the move, scroll, key, focus and
            // timer handlers ignore input until the next press.
            this.m_presettedMouseSelection = false;
            this.m_itemHeight = this.m_itemWidth = 0;
            // Clearing the start index and focus target keeps the next drag from reusing values
            // from this one.
            this.m_firstSelectIndex = null;
            this.m_focusTargetListViewItem = null;
        }

        #endregion
    }
}
