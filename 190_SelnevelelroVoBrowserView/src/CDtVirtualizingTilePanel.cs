/*
 * Lays out an ItemsControl's items as a grid of equal tiles, filling each row left to right, and
 * creates containers only for the rows that the vertical offset and viewport cover. Each measure
 * pass first recomputes tiles per row, extent and viewport from the available size. It then
 * derives the visible index range from the offset, generates and measures containers for that
 * range, and removes every other container, raising the bubbling Cleanup event with each dropped
 * item. Arrange places each container from its item index alone, so the column and line math must
 * match the range math. Scrolling changes only the vertical offset and invalidates measure, which
 * starts the next generate-and-clean cycle.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ファイル一覧のサムネイル (アイコン) 表示の項目パネル。同じ大きさのタイル (<see cref="ItemWidth"/> x
    /// <see cref="ItemHeight"/>) を左から右、上から下へ並べ、見えている行の項目だけコンテナを生成します。
    /// 見えなくなった項目のコンテナを片付けるときは <see cref="CleanupEvent"/> で項目を知らせます。
    /// 縦方向にだけスクロールします。
    /// </summary>
    public class CDtVirtualizingTilePanel : VirtualizingPanel, IScrollInfo
    {
        #region 依存関係プロパティ・イベント

        /// <summary>
        /// タイルの幅
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(double), typeof(CDtVirtualizingTilePanel),
            new FrameworkPropertyMetadata(100d, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// タイルの高さ
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(double), typeof(CDtVirtualizingTilePanel),
            new FrameworkPropertyMetadata(100d, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// 見えなくなった項目のコンテナを片付けたときのイベント (<see cref="DtCleanupEventArgs.Value"/> が項目)
        /// </summary>
        public static readonly RoutedEvent CleanupEvent = EventManager.RegisterRoutedEvent(
            "Cleanup", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CDtVirtualizingTilePanel));

        /// <summary>
        /// <see cref="CleanupEvent"/> のハンドラを追加します (XAML の添付イベント)。
        /// </summary>
        public static void AddCleanupHandler(DependencyObject i_element, RoutedEventHandler i_handler)
        {
            // Handlers are attached only to UIElements; any other DependencyObject passed from
            // XAML is silently ignored.
            UIElement element = i_element as UIElement;
            if (element != null)
            {
                element.AddHandler(CleanupEvent, i_handler);
            }
        }

        /// <summary>
        /// <see cref="CleanupEvent"/> のハンドラを削除します (XAML の添付イベント)。
        /// </summary>
        public static void RemoveCleanupHandler(DependencyObject i_element, RoutedEventHandler i_handler)
        {
            UIElement element = i_element as UIElement;
            if (element != null)
            {
                element.RemoveHandler(CleanupEvent, i_handler);
            }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// 全体の大きさ
        /// </summary>
        private Size m_extent = new Size(0, 0);

        /// <summary>
        /// 表示領域の大きさ
        /// </summary>
        private Size m_viewport = new Size(0, 0);

        /// <summary>
        /// スクロール位置
        /// </summary>
        private Point m_offset;

        /// <summary>
        /// 1 行のタイル数
        /// </summary>
        public int _ChildrenPerRow = 1;

        #endregion

        #region プロパティ

        /// <summary>
        /// タイルの幅
        /// </summary>
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// タイルの高さ
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// 縦のスクロール位置 (マウスによる範囲選択が項目の位置を求めるのに使う)
        /// </summary>
        public double InternalVerticalOffset
        {
            // Returns the same value as VerticalOffset; m_offset.Y is written only by
            // SetVerticalOffset and by the clamp in updateScrollInfo.
            get { return m_offset.Y; }
        }

        #endregion

        #region レイアウト

        /// <summary>
        /// 見えている行の項目のコンテナを生成し、見えない項目のコンテナを片付けます。
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // This must run first because GetVisibleRange reads _ChildrenPerRow, m_viewport and
            // the clamped offset that this call writes.
            updateScrollInfo(availableSize);

            int firstVisibleIndex;
            int lastVisibleIndex;
            GetVisibleRange(out firstVisibleIndex, out lastVisibleIndex);

            // 子を参照する前に Children を取得しておく (ItemContainerGenerator が作られる)
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;

            // With no items the range is empty (0 items gives last = -1 and first = 0), so
            // generation is skipped, but cleanup below still runs and removes every leftover
            // container.
            if (generator != null && lastVisibleIndex >= firstVisibleIndex)
            {
                GeneratorPosition startPosition = generator.GeneratorPositionFromIndex(firstVisibleIndex);
                // Offset 0 means the first visible item already has a container at child Index; a
                // nonzero offset means the item lies after the container at Index, so its child
                // goes at Index + 1. Example: items 0 to 3 realized and first visible item 4 gives
                // Index 3, Offset 1, child index 4.
                int childIndex = (startPosition.Offset == 0) ? startPosition.Index : startPosition.Index + 1;

                // allowStartAtRealizedItem is true, so if the first visible item already has a
                // container the generator returns that container instead of skipping past it.
                using (generator.StartAt(startPosition, GeneratorDirection.Forward, true))
                {
                    for (int itemIndex = firstVisibleIndex; itemIndex <= lastVisibleIndex; ++itemIndex, ++childIndex)
                    {
                        bool newlyRealized;
                        // newlyRealized is false for containers that already exist; those are only
                        // re-measured, not inserted again.
                        UIElement child = generator.GenerateNext(out newlyRealized) as UIElement;
                        if (child == null)
                        {
                            // A null or non-UIElement result ends the loop early; any later
                            // indices in the range get no container in this pass.
                            break;
                        }
                        if (newlyRealized)
                        {
                            // childIndex advances in step with itemIndex, so new containers are
                            // inserted in item order among the existing children, or appended once
                            // past the end.
                            if (childIndex >= children.Count)
                            {
                                base.AddInternalChild(child);
                            }
                            else
                            {
                                base.InsertInternalChild(childIndex, child);
                            }
                            // PrepareItemContainer is called only for newly realized containers,
                            // and only after they have been added to the children.
                            generator.PrepareItemContainer(child);
                        }

                        // Every tile is measured at exactly ItemWidth by ItemHeight, whatever its
                        // content would prefer.
                        child.Measure(new Size(this.ItemWidth, this.ItemHeight));
                    }
                }
            }

            // Cleanup runs after generation, so containers inside [first, last] survive and every
            // child outside that range is removed.
            cleanUpItems(firstVisibleIndex, lastVisibleIndex);

            // If a dimension is unbounded, the panel reports the extent in that dimension;
            // otherwise it takes all the available space.
            double width = double.IsInfinity(availableSize.Width) ? m_extent.Width : availableSize.Width;
            double height = double.IsInfinity(availableSize.Height) ? m_extent.Height : availableSize.Height;
            return new Size(width, height);
        }

        /// <summary>
        /// 生成済みのコンテナをタイルの位置に配置します。
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            // Scroll info is refreshed with the final size, which may differ from the measure
            // size, so the _ChildrenPerRow used for the columns below matches the arranged width.
            updateScrollInfo(finalSize);

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                // Children stay in item order, so child i maps to generator position (i, 0); a
                // negative index means the child matches no item and is left unarranged.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                if (itemIndex < 0)
                {
                    continue;
                }

                // Tiles are placed in extent coordinates and shifted up by the offset. Example:
                // with 4 per row and 100-high tiles, item 9 at offset 150 lands at x = 1 *
                // ItemWidth, y = 2 * 100 - 150 = 50.
                child.Arrange(new Rect(
                    CalculateColumn(itemIndex) * this.ItemWidth,
                    CalculateLine(itemIndex) * this.ItemHeight - m_offset.Y,
                    this.ItemWidth,
                    this.ItemHeight));
            }

            return finalSize;
        }

        /// <summary>
        /// 項目が削除・移動されたときは、そのコンテナを子から外します。
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (args != null)
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Move:
                        // Containers are removed at the position the change reports, which keeps
                        // the child list index-aligned with the generator; the next measure
                        // regenerates whatever is visible. Add and Reset are not handled here and
                        // go only to the base class.
                        RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                        break;
                }
            }
            base.OnItemsChanged(sender, args);
        }

        #endregion

        #region 位置の計算

        /// <summary>
        /// 見えている項目の範囲 (先頭と末尾の位置) を取得します。項目がない場合は末尾が先頭より小さくなります。
        /// </summary>
        /// <param name="o_firstVisibleItemIndex">先頭の項目の位置</param>
        /// <param name="o_lastVisibleItemIndex">末尾の項目の位置</param>
        public void GetVisibleRange(out int o_firstVisibleItemIndex, out int o_lastVisibleItemIndex)
        {
            // Clamping to at least 1 tile per row and a height of at least 1 keeps the division
            // and multiplication meaningful when ItemHeight is 0 or the row count is not yet
            // known.
            int childrenPerRow = Math.Max(1, _ChildrenPerRow);
            double itemHeight = Math.Max(1d, this.ItemHeight);

            // First is the start of the row the offset falls in; last is the end of the row
            // holding the viewport bottom, rounded up. Example: offset 150, viewport 300, height
            // 100, 4 per row gives first = 1 * 4 = 4 and last = ceil(4.5) * 4 - 1 = 19.
            o_firstVisibleItemIndex = (int)Math.Floor(m_offset.Y / itemHeight) * childrenPerRow;
            o_lastVisibleItemIndex = (int)Math.Ceiling((m_offset.Y + m_viewport.Height) / itemHeight) * childrenPerRow - 1;

            int itemCount = getItemCount();
            // Only the upper end is clamped; with no items last becomes -1, below first, and
            // callers treat that as an empty range.
            if (o_lastVisibleItemIndex >= itemCount)
            {
                o_lastVisibleItemIndex = itemCount - 1;
            }
        }

        /// <summary>
        /// 項目の列 (0 始まり) を求めます。
        /// </summary>
        /// <param name="i_index">項目の位置</param>
        /// <returns>列</returns>
        public int CalculateColumn(int i_index)
        {
            // Example: with 4 per row, index 9 is in column 1.
            return i_index % Math.Max(1, _ChildrenPerRow);
        }

        /// <summary>
        /// 項目の行 (0 始まり) を求めます。
        /// </summary>
        /// <param name="i_index">項目の位置</param>
        /// <returns>行</returns>
        public double CalculateLine(int i_index)
        {
            return i_index / Math.Max(1, _ChildrenPerRow);
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// 項目の数
        /// </summary>
        private int getItemCount()
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            // With no owning ItemsControl, or one that has no items, the count is 0.
            return (itemsControl != null && itemsControl.HasItems) ? itemsControl.Items.Count : 0;
        }

        /// <summary>
        /// 表示領域の大きさから 1 行のタイル数、全体の大きさ、表示領域を更新します。
        /// </summary>
        private void updateScrollInfo(Size i_availableSize)
        {
            double itemWidth = Math.Max(1d, this.ItemWidth);
            // An infinite width counts as one tile wide, so an unconstrained panel lays out a
            // single column.
            double width = double.IsInfinity(i_availableSize.Width) ? itemWidth : i_availableSize.Width;

            // Example: width 450 and tile width 100 give 4 per row; any width under one tile still
            // gives 1.
            _ChildrenPerRow = Math.Max(1, (int)Math.Floor(width / itemWidth));
            // Rows are rounded up so that a partly filled last row counts: 10 items at 4 per row
            // make 3 rows.
            int rows = (int)Math.Ceiling((double)getItemCount() / _ChildrenPerRow);
            // The extent width covers whole tiles only, so it can be narrower than the viewport;
            // the height uses ItemHeight without the minimum of 1.
            Size extent = new Size(_ChildrenPerRow * itemWidth, rows * this.ItemHeight);

            // The ScrollViewer is asked to re-query only when the extent or the viewport actually
            // changes.
            if (extent != m_extent)
            {
                m_extent = extent;
                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            if (i_availableSize != m_viewport)
            {
                m_viewport = i_availableSize;
                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            // 項目が減ってスクロール位置が全体を越えた場合は戻す
            double maxOffset = Math.Max(0, m_extent.Height - m_viewport.Height);
            // maxOffset is never negative, so a viewport taller than the content resets the offset
            // to 0.
            if (m_offset.Y > maxOffset)
            {
                m_offset.Y = maxOffset;
            }
        }

        /// <summary>
        /// 見えている範囲の外の項目のコンテナを片付け、片付けた項目を <see cref="CleanupEvent"/> で知らせます。
        /// </summary>
        private void cleanUpItems(int i_minDesiredGenerated, int i_maxDesiredGenerated)
        {
            UIElementCollection children = this.InternalChildren;
            IItemContainerGenerator generator = this.ItemContainerGenerator;
            // The concrete generator is needed only to map a container back to its item for the
            // event; with the interface alone the item stays null and no event is raised.
            ItemContainerGenerator containerGenerator = generator as ItemContainerGenerator;

            // Walking backwards keeps the indices of children not yet visited valid while children
            // are removed.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                GeneratorPosition childGeneratorPosition = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPosition);
                // With an empty range (last < first), every child fails this test and is removed.
                if (itemIndex < i_minDesiredGenerated || itemIndex > i_maxDesiredGenerated)
                {
                    // The item is looked up while the container is still realized, before the
                    // generator drops it.
                    object item = (containerGenerator != null) ? containerGenerator.ItemFromContainer(children[i]) : null;
                    // Removing from the generator and from the children at the same index keeps
                    // the two lists aligned.
                    generator.Remove(childGeneratorPosition, 1);
                    RemoveInternalChildRange(i, 1);
                    // ItemFromContainer returns UnsetValue for a container it does not know, and
                    // no event is raised for it.
                    if (item != null && item != DependencyProperty.UnsetValue)
                    {
                        // The event is raised on the panel and bubbles, so an ancestor registered
                        // through AddCleanupHandler gets each removed item.
                        this.RaiseEvent(new DtCleanupEventArgs(item));
                    }
                }
            }
        }

        #endregion

        #region IScrollInfo

        /// <summary>横にスクロールできるか (しない)</summary>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>縦にスクロールできるか</summary>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>全体の幅</summary>
        public double ExtentWidth { get { return m_extent.Width; } }

        /// <summary>全体の高さ</summary>
        public double ExtentHeight { get { return m_extent.Height; } }

        /// <summary>表示領域の幅</summary>
        public double ViewportWidth { get { return m_viewport.Width; } }

        /// <summary>表示領域の高さ</summary>
        public double ViewportHeight { get { return m_viewport.Height; } }

        /// <summary>横のスクロール位置 (常に 0)</summary>
        public double HorizontalOffset { get { return m_offset.X; } }

        /// <summary>縦のスクロール位置</summary>
        public double VerticalOffset { get { return m_offset.Y; } }

        /// <summary>スクロールを持つ ScrollViewer</summary>
        public ScrollViewer ScrollOwner { get; set; }

        /// <summary>1 行上へ</summary>
        public void LineUp() { SetVerticalOffset(this.VerticalOffset - Math.Max(1d, this.ItemHeight / 5)); }

        /// <summary>1 行下へ</summary>
        public void LineDown() { SetVerticalOffset(this.VerticalOffset + Math.Max(1d, this.ItemHeight / 5)); }

        /// <summary>1 画面上へ</summary>
        public void PageUp() { SetVerticalOffset(this.VerticalOffset - m_viewport.Height); }

        /// <summary>1 画面下へ</summary>
        public void PageDown() { SetVerticalOffset(this.VerticalOffset + m_viewport.Height); }

        /// <summary>ホイールで上へ</summary>
        public void MouseWheelUp() { SetVerticalOffset(this.VerticalOffset - SystemParameters.WheelScrollLines * Math.Max(1d, this.ItemHeight / 5)); }

        /// <summary>ホイールで下へ</summary>
        public void MouseWheelDown() { SetVerticalOffset(this.VerticalOffset + SystemParameters.WheelScrollLines * Math.Max(1d, this.ItemHeight / 5)); }

        /// <summary>横には動かない</summary>
        public void LineLeft() { }

        /// <summary>横には動かない</summary>
        public void LineRight() { }

        /// <summary>横には動かない</summary>
        public void PageLeft() { }

        /// <summary>横には動かない</summary>
        public void PageRight() { }

        /// <summary>横には動かない</summary>
        public void MouseWheelLeft() { }

        /// <summary>横には動かない</summary>
        public void MouseWheelRight() { }

        /// <summary>横には動かない</summary>
        public void SetHorizontalOffset(double offset) { }

        /// <summary>
        /// 縦のスクロール位置を設定します (0 から全体の高さ - 表示領域の高さの範囲)。
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            // If the content fits in the viewport, the offset is forced to 0; otherwise it is
            // clamped to [0, extent - viewport]. Example: extent 1000, viewport 300 and a request
            // of 800 give 700.
            if (offset < 0 || m_viewport.Height >= m_extent.Height)
            {
                offset = 0;
            }
            else if (offset + m_viewport.Height >= m_extent.Height)
            {
                offset = m_extent.Height - m_viewport.Height;
            }

            // m_offset.X is never written, so HorizontalOffset stays 0.
            m_offset.Y = offset;
            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }
            // Measure is invalidated rather than arrange, because a new offset changes which items
            // must be realized; measure then regenerates containers and cleans up.
            InvalidateMeasure();
        }

        /// <summary>
        /// 子 (項目のコンテナ) が見えるようにスクロールします。
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            UIElement element = visual as UIElement;
            // Only direct children of this panel are handled; for any other visual the given
            // rectangle is returned and nothing scrolls.
            int childIndex = (element != null) ? this.InternalChildren.IndexOf(element) : -1;
            if (childIndex >= 0)
            {
                int itemIndex = this.ItemContainerGenerator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
                if (itemIndex >= 0)
                {
                    // Scrolls by the smallest amount: up to the tile's top if the tile is above
                    // the viewport, or until its bottom meets the viewport bottom if it is below;
                    // a fully visible tile leaves the offset alone.
                    double top = CalculateLine(itemIndex) * this.ItemHeight;
                    if (top < m_offset.Y)
                    {
                        SetVerticalOffset(top);
                    }
                    else if (top + this.ItemHeight > m_offset.Y + m_viewport.Height)
                    {
                        SetVerticalOffset(top + this.ItemHeight - m_viewport.Height);
                    }
                }
            }
            // The rectangle is returned as passed, not translated into panel coordinates.
            return rectangle;
        }

        /// <summary>
        /// 位置の項目が見えるようにスクロールします (コンテナがない項目を表示するとき)。
        /// </summary>
        protected override void BringIndexIntoView(int index)
        {
            // Unlike MakeVisible, any item out of view is scrolled to the top of the viewport, and
            // SetVerticalOffset clamps this near the end of the list.
            double top = CalculateLine(index) * this.ItemHeight;
            if (top < m_offset.Y || top + this.ItemHeight > m_offset.Y + m_viewport.Height)
            {
                SetVerticalOffset(top);
            }
        }

        #endregion
    }
}
