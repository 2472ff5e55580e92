/*
 * Extends ListView with custom mouse, drag-scroll, rename, anchor and focus handling for a browser
 * list. Mouse overrides pass each event to a lazily created mouse handler object. Container setup
 * and scroll hooks use a lazily created event handler, and shared per-list state lives in the Data
 * object. The two button-up overrides read Data.MouseDownOnBlank and reset it to false before
 * anything else runs, so each release sees that value only once. Item containers in a GridView
 * take their width from ItemWidth, which is summed from the columns and cached until reset.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    using Selnevel.elroVo.Browser.Common;
    
    #region CDtCommonListView Class
    /// <summary>
    /// CDtCommonListView
    /// </summary>
    public class CDtCommonListView : ListView
    {
        #region Constants
        /// <summary>ルーテッドイベント「CLVPreviewMouseLeftButtonDown」</summary>
        public static readonly RoutedEvent CLVPreviewMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent(
            "CLVPreviewMouseLeftButtonDown",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CDtCommonListView)
        );

        /// <summary>ルーテッドイベント「CLVGotKeyboardFocus」</summary>
        public static readonly RoutedEvent CLVGotKeyboardFocusEvent = EventManager.RegisterRoutedEvent(
            "CLVGotKeyboardFocus",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CDtCommonListView)
        );

        /// <summary>ルーテッドイベント「CLVLostKeyboardFocus」</summary>
        public static readonly RoutedEvent CLVLostKeyboardFocusEvent = EventManager.RegisterRoutedEvent(
            "CLVLostKeyboardFocus",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CDtCommonListView)
        );

        /// <summary>ルーテッドイベント「CLVDragStart」</summary>
        public static readonly RoutedEvent CLVDragStartEvent = EventManager.RegisterRoutedEvent(
            "CLVDragStart",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CDtCommonListView)
        );

        /// <summary>ルーテッドイベント「CLVPrepareContainerForItem」</summary>
        public static readonly RoutedEvent CLVPrepareContainerForItemEvent = EventManager.RegisterRoutedEvent(
            "CLVPrepareContainerForItem",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(CDtCommonListView)
        );

        /// <summary>
        /// ITEMWIDTH_RESET_VALUE
        /// </summary>
        internal static double ITEMWIDTH_RESET_VALUE = -1;

        /// <summary>
        /// VisibleItemsProperty
        /// </summary>
        /// <remarks>
        /// 画面外アイテム一括事前処理時対象IEnumerable。
        /// </remarks>
        public static readonly DependencyProperty VisibleItemsProperty =
            DependencyProperty.Register("VisibleItems", typeof(IList), typeof(CDtCommonListView),
                new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// OutofViewPrefetchItemNumProperty
        /// </summary>
        /// <remarks>
        /// 画面外アイテムの事前のリソース確保数。
        /// </remarks>
        public static readonly DependencyProperty OutofViewPrefetchItemNumProperty =
            DependencyProperty.Register("OutofViewPrefetchItemNum", typeof(int), typeof(CDtCommonListView),
                new PropertyMetadata(3));
        
        /// <summary>
        /// ThumbnailDisplayLineProperty
        /// </summary>
        public static readonly DependencyProperty ThumbnailDisplayLineProperty =
            DependencyProperty.Register("ThumbnailDisplayLine", typeof(int), typeof(CDtCommonListView),
                new PropertyMetadata(2));
                    
        #endregion

        #region フィールド変数
        /// <summary>
        /// ListView Data
        /// </summary>
        private CDtCommonListData m_data;

        /// <summary>
        /// ListView EventHandler
        /// </summary>
        private CDtCommonListEventHandler m_eventHandler;

        /// <summary>
        /// ListView MouseEventHandler
        /// </summary>
        private CDtCommonListMouseEventHandler m_mouseEventHandler;

        /// <summary>
        /// ItemWidth
        /// </summary>
        private double m_itemWidth = ITEMWIDTH_RESET_VALUE;
        
        /// <summary>
        /// m_scrollViewer
        /// </summary>
        private ScrollViewer m_scrollViewer;

        #endregion

        #region イベント
        /// <summary>リスト上でマウス左ボタンが押された場合に発生するイベント。</summary>
        public event RoutedEventHandler CLVPreviewMouseLeftButtonDown
        {
            add { AddHandler(CLVPreviewMouseLeftButtonDownEvent, value); }
            remove { RemoveHandler(CLVPreviewMouseLeftButtonDownEvent, value); }
        }

        /// <summary>リストがキーボードフォーカスを取得した際に発生するイベント。</summary>
        public event RoutedEventHandler CLVGotKeyboardFocus
        {
            // Raised by OnGotKeyboardFocus only while the selector reports active selection and a
            // DataContext is set.
            add { AddHandler(CLVGotKeyboardFocusEvent, value); }
            remove { RemoveHandler(CLVGotKeyboardFocusEvent, value); }
        }

        /// <summary>リストがキーボードフォーカスを失った際に発生するイベント。</summary>
        public event RoutedEventHandler CLVLostKeyboardFocus
        {
            // Raised by OnLostKeyboardFocus once selection is no longer active, again only when a
            // DataContext is set.
            add { AddHandler(CLVLostKeyboardFocusEvent, value); }
            remove { RemoveHandler(CLVLostKeyboardFocusEvent, value); }
        }

        /// <summary>リスト上でドラッグが開始された場合に発生するイベント。</summary>
        public event RoutedEventHandler CLVDragStart
        {
            add { AddHandler(CLVDragStartEvent, value); }
            remove { RemoveHandler(CLVDragStartEvent, value); }
        }
        
        /// <summary>
        /// リストビューのコンテナがハンドルされる直前に発生するイベント。
        /// </summary>
        public event RoutedEventHandler CLVPrepareContainerForItem
        {
            // Raised from the finally block of PrepareContainerForItemOverride with the item
            // container as source, so subscribers are notified even if the preparation steps
            // throw.
            add { AddHandler(CLVPrepareContainerForItemEvent, value); }
            remove { RemoveHandler(CLVPrepareContainerForItemEvent, value); }
        }

        #endregion

        /// <summary>
        /// ListView Data
        /// </summary>
        public CDtCommonListData Data
        {
            get
            {
                // Created on first access; the constructor reads Data, so the object exists from
                // construction onward.
                if (m_data == null)
                {
                    m_data = new CDtCommonListData();
                }

                return m_data;
            }
        }

        /// <summary>
        /// ListView EventHandler
        /// </summary>
        public CDtCommonListEventHandler EventHandler
        {
            get
            {
                if (m_eventHandler == null)
                {
                    // The handler is constructed with this view and created only once; every later
                    // read returns the same instance.
                    m_eventHandler = new CDtCommonListEventHandler(this);
                }

                return m_eventHandler;
            }
        }

        /// <summary>
        /// ListView MouseEventHandler
        /// </summary>
        public CDtCommonListMouseEventHandler MouseEventHandler
        {
            get
            {
                if (m_mouseEventHandler == null)
                {
                    m_mouseEventHandler = new CDtCommonListMouseEventHandler(this);
                }

                return m_mouseEventHandler;
            }
        }

        /// <summary>
        /// ScrollViewer
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get
            {
                // Looked up in the visual tree on first read and cached. If the search returns
                // null, nothing is cached and the next read searches again.
                if (m_scrollViewer == null)
                {
                    m_scrollViewer = CDtViewGetUtility.FindVisualChildEx<ScrollViewer>(this);
                    if (m_scrollViewer != null)
                    {
                        // Loaded and ScrollChanged are hooked only at the moment a viewer is first
                        // cached, so a cached viewer is subscribed once.
                        m_scrollViewer.Loaded += EventHandler.ScrollViewerLoadedEventHandler;
                        m_scrollViewer.ScrollChanged += EventHandler.ScrollChangedEventHandler;
                    }
                }
                return m_scrollViewer;
            }
            set
            {
                // The setter detaches both handlers from the previous viewer before replacing it.
                // Assigning null makes the getter search and subscribe again on its next read.
                if (m_scrollViewer != null)
                {
                    m_scrollViewer.Loaded -= EventHandler.ScrollViewerLoadedEventHandler;
                    m_scrollViewer.ScrollChanged -= EventHandler.ScrollChangedEventHandler;
                }
                
                m_scrollViewer = value;
            }
        }

        /// <summary>
        /// ItemWidth
        /// </summary>
        public double ItemWidth
        {
            get
            {
                // The -1 sentinel marks the width as not yet computed; assigning
                // ITEMWIDTH_RESET_VALUE through the setter invalidates the cached value.
                if (m_itemWidth == ITEMWIDTH_RESET_VALUE)
                {
                    GridView gridView = this.View as GridView;

                    if (gridView != null)
                    {
                        // With a GridView the width is the sum of the columns' ActualWidth. For
                        // example, columns of 200, 80 and 120 give 400.
                        m_itemWidth = 0;

                        foreach (GridViewColumn column in gridView.Columns)
                        {
                            m_itemWidth += column.ActualWidth;
                        }
                    }
                    else
                    {
                        // Any other view uses the list's own ActualWidth.
                        m_itemWidth = this.ActualWidth;
                    }
                }

                // After it is computed, the value stays cached through later column or size
                // changes until the setter resets it.
                return m_itemWidth;
            }
            set
            {
                m_itemWidth = value;
            }
        }
        
        /// <summary>
        /// VisibleItems
        /// </summary>
        public IList VisibleItems
        {
            set { SetValue(VisibleItemsProperty, value); }
            get { return (IList)GetValue(VisibleItemsProperty); }
        }
        
        /// <summary>
        /// OutofViewPrefetchItemNum
        /// </summary>
        public int OutofViewPrefetchItemNum
        {
            set { SetValue(OutofViewPrefetchItemNumProperty, value); }
            get { return (int)GetValue(OutofViewPrefetchItemNumProperty); }
        }

        /// <summary>
        /// ThumbnailDisplayLine
        /// </summary>
        public int ThumbnailDisplayLine
        {
            set { SetValue(ThumbnailDisplayLineProperty, value); }
            get { return (int)GetValue(ThumbnailDisplayLineProperty); }
        }


        #region CDtCommonListView
        /// <summary>
        /// ListView新規作成
        /// </summary>
        public CDtCommonListView()
        {
            Data.IsMouseUpSelectionRevision = false;
            this.Padding = CDtCommonListData.BLANK_AREA_SIZE;

            // Reading EventHandler creates the handler eagerly; the assignment stores the same
            // instance the getter has already cached.
            m_eventHandler = EventHandler;
        }
        #endregion
        
        #region OnPreviewMouseLeftButtonDown()
        /// <summary>
        /// OnPreviewMouseLeftButtonDown
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base ListView handler is not called here; the mouse handler alone processes the
            // left press.
            MouseEventHandler.PreviewMouseLeftButtonDownEventHandler(e);
        }
        #endregion

        #region OnPreviewMouseLeftButtonUp()
        /// <summary>
        /// OnPreviewMouseLeftButtonUp
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // The flag is captured and cleared before base processing runs, so no later release
            // can see the value left by this one.
            bool isSelectionRevision = this.Data.MouseDownOnBlank;
            this.Data.MouseDownOnBlank = false;

            base.OnPreviewMouseLeftButtonUp(e);

            // The mouse handler receives the captured value, because the live flag is already
            // false at this point.
            MouseEventHandler.PreviewMouseLeftButtonUpEventHandler(e, isSelectionRevision);
        }
        #endregion

        #region OnPreviewMouseRightButtonDown()
        /// <summary>
        /// Called before the MouseRightButtonDown event occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // When the press is not over a text box, a pending rename is raised first. A press
            // inside a text box goes straight to base processing and the mouse handler.
            bool isOverTextBox = CDtCommonListUtility.IsOverTextBox(this);

            if (isOverTextBox == false)
            {
                bool? result = CDtCommonListUtility.RaiseRenameEvent(this);
                // Only an explicit false result stops processing, and then the press reaches
                // neither the base ListView nor the mouse handler. A null or true result
                // continues.
                if ((result != null) && (result == false))
                {
                    return;
                }

                CDtCommonListUtility.RaiseWindowRenameEvent(this);
            }

            base.OnPreviewMouseRightButtonDown(e);

            // isOverTextBox is passed on so the mouse handler sees the same decision that was made
            // here.
            MouseEventHandler.PreviewMouseRightButtonDownEventHandler(e, isOverTextBox);
        }
        #endregion

        #region OnPreviewMouseRightButtonUp()
        /// <summary>
        /// OnPreviewMouseRightButtonUp
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Same capture-then-clear order as the left button release.
            bool isSelectionRevision = this.Data.MouseDownOnBlank;
            this.Data.MouseDownOnBlank = false;

            base.OnPreviewMouseRightButtonUp(e);

            MouseEventHandler.PreviewMouseRightButtonUpEventHandler(e, isSelectionRevision);
        }
        #endregion

        #region OnMouseDoubleClick()
        /// <summary>
        /// OnMouseDoubleClick
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // In Extended mode base runs before the handler, while Single mode reverses that
            // order. In any other mode, such as Multiple, the double click calls neither base nor
            // a handler.
            if (SelectionMode.Extended.Equals(this.SelectionMode))
            {
                base.OnMouseDoubleClick(e);

                MouseEventHandler.MouseDoubleClickAtExtendedSelectionModeEventHandler(e);
            } 
            else if (SelectionMode.Single.Equals(this.SelectionMode))
            {
                MouseEventHandler.MouseDoubleClickAtSingleSelectionModeEventHandler();
                base.OnMouseDoubleClick(e);
            }
        }
        #endregion

        #region OnMouseDown()
        /// <summary>
        /// OnMouseDown
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            MouseEventHandler.MouseDownEventHandler(e);
        }
        #endregion

        #region OnPreviewMouseMove
        /// <summary>
        /// OnPreviewMouseMove
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            MouseEventHandler.PreviewMouseMoveEventHandler(e);
        }
        #endregion

        #region OnPreviewDragOver
        /// <summary>
        /// OnPreviewDragOver
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            base.OnPreviewDragOver(e);

            // Drag auto-scroll applies only in Extended mode and only when a ScrollViewer can be
            // found; reading ScrollViewer here may trigger the visual-tree search.
            if (SelectionMode.Extended.Equals(this.SelectionMode) && (ScrollViewer != null))
            {
                // Edge band in device-independent units. With a viewer 400 high, Y below 35
                // scrolls up one line and Y above 365 scrolls down one line on each DragOver,
                // while 35 to 365 does nothing.
                double dragPos = 35;

                if (e == null)
                {
                    CDtDefines.Logger.LogError("e is null at {0}", this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewDragOver"));
                    return;
                }

                Point currentPosition = e.GetPosition(ScrollViewer);

                if (currentPosition.Y < dragPos)
                {
                    // A pending rename is raised before scrolling. If it returns false, the drag
                    // event is marked handled, but the line still scrolls.
                    var rename = CDtCommonListUtility.RaiseRenameEvent(this);
                    
                    if ((rename != null) && (rename == false))
                    {
                        e.Handled = true;
                    }

                    ScrollViewer.LineUp();
                } 
                else if (currentPosition.Y > (ScrollViewer.ActualHeight - dragPos))
                {
                    var rename = CDtCommonListUtility.RaiseRenameEvent(this);
                    
                    if ((rename != null) && (rename == false))
                    {
                        e.Handled = true;
                    }
                    
                    ScrollViewer.LineDown();
                }
            }
        }
        #endregion

        #region PrepareContainerForItemOverride
        /// <summary>
        /// PrepareContainerForItemOverride
        /// </summary>
        /// <param name="element">DependencyObject</param>
        /// <param name="item">object</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Base preparation runs first, so the container is set up before the extra handlers
            // and the width are applied.
            base.PrepareContainerForItemOverride(element, item);

            try
            {
                var itemElement = element as ListViewItem;

                // Keyboard focus and key handlers are attached to item containers only in Extended
                // mode.
                if (SelectionMode.Extended.Equals(this.SelectionMode))
                {
                    itemElement.GotKeyboardFocus += EventHandler.ListViewItemGotKeyboardFocus;
                    itemElement.PreviewKeyDown += EventHandler.ListViewItemPreviewKeyDown;
                }

                // Every container preparation refreshes the visible item set through the event
                // handler.
                EventHandler.SetVisibleItems();

                // Any mouse-selection-over flag left on the container is cleared, so a newly
                // prepared item starts unmarked.
                if (CDtListBoxItemBehavior.GetIsMouseSelectionOver(element))
                {
                    CDtListBoxItemBehavior.SetIsMouseSelectionOver(element, false);
                }
            
                // 項目幅をItemWidthに合わせる
                if (((this.View is GridView)) && (itemElement.Width != this.ItemWidth))
                {
                    // Only GridView layouts force the container width, read from the cached
                    // ItemWidth; for example, columns summing to 400 give each item a width of
                    // 400.
                    itemElement.Width = this.ItemWidth;
                }
            }
            finally
            {
                // コンテナ準備後のタイミングでリストビューのコンテナのハンドル前イベントを上げる
                RoutedEventArgs evt = new RoutedEventArgs(CLVPrepareContainerForItemEvent, element);
                RaiseEvent(evt);        
            }
        }
        #endregion
        
        #region OnSelectionChanged()
        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        /// <param name="e">
        /// SelectionChangedEventArgs
        /// </param>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e == null)
            {
                CDtDefines.Logger.LogError("e is null at {0}", this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnSelectionChanged"));
                return;
            }

            // When selection is not marked complete, the change is flagged handled and only base
            // processing runs; the rename and anchor steps are skipped.
            if (this.Data.IsSelectComplete == true)
            {
                e.Handled = false;

                // When exactly one item left the selection and that item was in edit mode, its
                // edit box has DoRenameEvent called with false, false.
                if ((e.RemovedItems != null) && (e.RemovedItems.Count == 1))
                {
                    var dataContext = e.RemovedItems[0] as IDtRenameInfo;
                    if ((dataContext != null) && dataContext.IsEditMode)
                    {
                        var editBox = CDtCommonListUtility.GetEditBox(this, dataContext);
                        if (editBox != null)
                        {
                            editBox.DoRenameEvent(false, false);
                        }
                    }
                }

                // Shiftキー押下中・マウスキャプチャ中はアンカーを更新しない
                if ((e.AddedItems != null) && (e.AddedItems.Count == 1) && (CDtBrowserUtility.IsShiftPress() == false) && (CDtMouseSelectionHelper.JudgeIsMouseCaptured(this) == false))
                {
                    // The single added item becomes the anchor item only if a container for it can
                    // be obtained.
                    object addedItems = e.AddedItems[0];
                    
                    if (addedItems != null)
                    {
                        var listviewitem = CDtCommonListUtility.GetListViewItemFromData(this, addedItems);
                        // If the item has no container yet, it is scrolled into view and layout is
                        // forced, so the second lookup can find the generated container.
                        if (listviewitem == null)
                        {
                            this.ScrollIntoView(addedItems);
                            this.UpdateLayout();
                            listviewitem = CDtCommonListUtility.GetListViewItemFromData(this, addedItems);
                        }
                        // If the container is still missing, the anchor keeps its previous value.
                        if (listviewitem != null)
                        {                            
                            this.AnchorItem = addedItems;
                        }
                    }
                }

                // 選択がなくなった場合はアンカーを解除する
                if (this.SelectedItems.Count == 0)
                {
                    // With nothing selected, the anchor is cleared, so it cannot point at an item
                    // that is no longer selected.
                    this.AnchorItem = null;
                }
            }
            else
            {
                e.Handled = true;
            }

            // Base processing runs in both branches, after the Handled flag has been set.
            base.OnSelectionChanged(e);
        }
        #endregion

        #region OnPreviewKeyDown
        /// <summary>
        /// OnPreviewKeyDown
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // End is intercepted only when the list hosts a CDtVirtualizingTilePanel; there the
            // key is consumed before base handling.
            if ((CDtViewGetUtility.FindVisualChildEx<CDtVirtualizingTilePanel>(this) != null) && (e != null))
            {
                if (Key.End.Equals(e.Key)) 
                {
                    // If moveEndFocus throws, the exception is swallowed, Handled stays false and
                    // the key falls through to base ListView handling.
                    try
                    {
                        moveEndFocus();
                        e.Handled = true;
                        return;
                    }
                    catch (Exception)
                    {
                        // nop
                    }
                }
            }

            base.OnPreviewKeyDown(e);

            // When the key opens the context menu and exactly one item is selected, that item's
            // edit box has IsRenamable cleared.
            if (CDtViewCheckUtility.IsKeyboardArgsContextMenuOpen(e))             
            {
                if (this.SelectedItems.Count.Equals(1))
                {
                    var editBox = CDtCommonListUtility.GetEditBox(this, this.SelectedItems[0]);
                    if ((editBox != null) && editBox.IsRenamable)
                    {
                        editBox.IsRenamable = false;
                    }
                }
            }
        }

        /// <summary>
        /// 最終行へフォーカスを移動
        /// </summary>
        private void moveEndFocus()
        {
            // 前提：CDtVirtualizingTilePanel != null
            bool isLeftCtrlkey = Keyboard.IsKeyDown(Key.LeftCtrl);
            // A Ctrl key counts as active only while held down. With either Ctrl active, End
            // moves focus without adding selection.
            bool isRightCtrlkey = Keyboard.IsKeyDown(Key.RightCtrl);

            // The target is the last item; for example, 50 items give index 49.
            int targetIndex = this.Items.Count - 1;
            ListViewItem tatgetItem = CDtCommonListUtility.GetListViewItemFromIndex(this, targetIndex);
            if (tatgetItem != null)
            {
                // This path is used when a container already exists: the item is scrolled into
                // view and focused.
                this.ScrollIntoView(this.Items[targetIndex]);
                if ((isLeftCtrlkey == false) && (isRightCtrlkey == false) && (tatgetItem.IsSelected == false))
                {
                    tatgetItem.IsSelected = true;
                }
                Keyboard.Focus(tatgetItem);
                return;
            }

            // リストビュー初期化途中等だとItem存在＞UI存在なので、迂回する
            ListCollectionView defaultView = CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;
            if (defaultView != null)
            {
                // The fallback takes the item from the default collection view of ItemsSource. It
                // works only when that view is a ListCollectionView; otherwise nothing is focused.
                object dataContext = defaultView.GetItemAt(targetIndex);
                if (dataContext != null)
                {
                    this.ScrollIntoView(dataContext);
                    // Forcing layout after ScrollIntoView generates the container, so the lookup
                    // by data can find it.
                    this.UpdateLayout();
                    tatgetItem = CDtCommonListUtility.GetListViewItemFromData(this, dataContext);
                    if (tatgetItem != null)
                    {
                        if ((isLeftCtrlkey == false) && (isRightCtrlkey == false) && (tatgetItem.IsSelected == false))
                        {
                            tatgetItem.IsSelected = true;
                        }
                        Keyboard.Focus(tatgetItem);
                    }
                }
            }
        }
        #endregion

        #region OnGotKeyboardFocus()
        /// <summary>
        /// OnGotKeyboardFocus
        /// </summary>
        /// <param name="e">KeyboardFocusChangedEventArgs</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // The event is raised before base handling, and only with active selection and a
            // non-null DataContext.
            if (Selector.GetIsSelectionActive(this) && this.DataContext != null)
            {
                RoutedEventArgs evt = new RoutedEventArgs(CLVGotKeyboardFocusEvent, this);
                RaiseEvent(evt);
            }
            base.OnGotKeyboardFocus(e);
        }
        #endregion

        #region OnLostKeyboardFocus()
        /// <summary>
        /// OnLostKeyboardFocus
        /// </summary>
        /// <param name="e">KeyboardFocusChangedEventArgs</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // The mirror of the gained-focus case, raised once the selector no longer reports
            // active selection.
            if (!Selector.GetIsSelectionActive(this) && this.DataContext != null)
            {
                RoutedEventArgs evt = new RoutedEventArgs(CLVLostKeyboardFocusEvent, this);
                RaiseEvent(evt);
            }
            base.OnLostKeyboardFocus(e);
        }
        #endregion
    }
    #endregion
}
