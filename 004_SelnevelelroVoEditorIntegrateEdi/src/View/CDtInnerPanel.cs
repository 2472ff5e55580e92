/*
 * A Grid that implements IScrollInfo so that a ScrollViewer can scroll its children: every scroll
 * moves one TranslateTransform on the whole panel, and the children are never re-arranged to new
 * positions. The extent changes only through SetExtentSize. Measure and arrange keep the extent as
 * it is, refresh the viewport and re-clamp both offsets. Horizontal offsets are clamped, kept just
 * below extent minus viewport and floored to whole units. Vertical offsets go through the
 * CDtManuscriptWorkPaneLayouter taken from the DataContext, which maps a requested offset to a
 * page-aware display position, so VerticalOffset can hold the value reported to the ScrollViewer
 * while the transform shows another. The ScrollOwner setter hooks a preview command handler on the
 * owner; the command name it records tells SetVerticalOffset when a command named
 * ScrollToVerticalOffset caused the call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// Panelにスクロール機能を追加するためのクラスです。<br/><br/>
    /// 本来はPanelを継承するのが理想なのですが、GridでなくPanelだと利点がほとんど無いのでGridを継承しています。
    /// 
    /// </summary>
    public class CDtInnerPanel : Grid, IScrollInfo
    {
        /// <summary>
        /// リサイズ時の最大サイズ
        /// </summary>
        private static Size s_infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        /// <summary>
        /// スクロール値.
        /// </summary>
        private const int SCROLL_VALUE = 50;

        /// <summary>
        /// スクロールのページ単位の割合
        /// </summary>
        private const double SCROLL_ONE_PAGE_RATE = 0.9;

        /// <summary>
        /// Keeps the ScrollViewer that contains this IScollInfo
        /// </summary>
        private ScrollViewer _scrollOwner;

        /// <summary>
        /// スクロール用の移動変換
        /// </summary>
        private TranslateTransform m_transform;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInnerPanel" /> class.
        /// </summary>
        public CDtInnerPanel()
        {
            // The transform is created once and set as the RenderTransform; scrolling only changes
            // its X and Y, so children keep their arranged positions and are shifted at render
            // time.
            this.m_transform = new TranslateTransform();
            this.RenderTransform = this.m_transform;
        }

        /// <summary>
        /// ScrollOwnerのExecutedハンドラ
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_args">args</param>
        private void scrollOwner_PreviewExecutedHandler(object i_sender, System.Windows.Input.ExecutedRoutedEventArgs i_args)
        {
            // A null command or one that is not a RoutedCommand records an empty name, which also
            // clears an earlier ScrollToVerticalOffset marker.
            RoutedCommand routedCommand = i_args.Command as RoutedCommand;
            string s = string.Empty;
            if (routedCommand != null)
            {
                s = routedCommand.Name;
            }

            // SetVerticalOffset reads this name and clears it after use; as a preview handler this
            // runs before the owner's own Executed handling of the same command.
            this.m_ScrollOwner_lastCommandName = s;
        }

        /// <summary>
        /// ScrollOwnerのExecutedハンドラで記憶しておくコマンド名
        /// </summary>
        private string m_ScrollOwner_lastCommandName;

        /// <summary>
        /// Override of MeasureOverride. 
        /// </summary>
        /// <param name="constraint">size available</param>
        /// <returns>Gridのサイズ</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            foreach (UIElement element in this.InternalChildren)
            {
                // Each child is measured with unlimited space so its DesiredSize is its natural
                // size, not one limited by the viewport; ArrangeOverride then uses that size
                // unchanged.
                element.Measure(s_infiniteSize);
            }

            // The current extent is passed back unchanged, so measuring never alters the extent;
            // only the viewport follows the constraint, and the offsets are re-clamped against it.
            this.updateScrollData(constraint, new Size(this.ExtentWidth, this.ExtentHeight));

            return constraint;
        }

        /// <summary>
        /// スクロールデータ更新
        /// </summary>
        /// <param name="i_viewportSize">ビューポートのサイズ</param>
        /// <param name="i_extentSize">エクステンドのサイズ</param>
        private void updateScrollData(Size i_viewportSize, Size i_extentSize)
        {
            // Viewport and extent are stored before the setters below run, because those setters
            // read them through roundOffset.
            this.ViewportWidth = i_viewportSize.Width;
            this.ViewportHeight = i_viewportSize.Height;

            this.ExtentWidth = i_extentSize.Width;
            this.ExtentHeight = i_extentSize.Height;

            // Negative offsets are raised to 0 and then capped at the owner's scrollable range,
            // e.g. HorizontalOffset 700 with ScrollableWidth 600 becomes 600.
            double horizontalOffset = Math.Max(0, this.HorizontalOffset);
            double verticalOffset = Math.Max(0, this.VerticalOffset);

            if (this.ScrollOwner != null)
            {
                horizontalOffset = Math.Min(horizontalOffset, this.ScrollOwner.ScrollableWidth);
                verticalOffset = Math.Min(verticalOffset, this.ScrollOwner.ScrollableHeight);
            }

            // The clamped values go back through the public setters, so they pass the
            // CanHorizontallyScroll and CanVerticallyScroll checks, the horizontal flooring and
            // the layouter's vertical adjustment; without an owner the setters change nothing.
            this.SetHorizontalOffset(horizontalOffset);
            this.SetVerticalOffset(verticalOffset);

            if (this.ScrollOwner != null)
            {
                // InvalidateScrollInfo makes the ScrollViewer reread extent, viewport and offsets
                // so its scroll bars match.
                this.ScrollOwner.InvalidateScrollInfo();
            }
        }

        /// <summary>
        /// Override of ArrangeOverride.
        /// </summary>
        /// <param name="arrangeSize">size</param>
        /// <returns>Gridのサイズ</returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // 子要素を水平方向中央に配置
            foreach (UIElement child in this.InternalChildren)
            {
                // Example: arrangeSize.Width 800 and a child 500 wide give x = 150; for a child
                // wider than the panel the half is negative and Math.Max turns it into 0, so the
                // child starts at the left edge.
                double x = Math.Max(0, Math.Ceiling((arrangeSize.Width - child.DesiredSize.Width) / 2));
                // Each child is placed at y = 0 with its DesiredSize whatever its Grid row or
                // column, because the base ArrangeOverride is not called.
                child.Arrange(new Rect(x, 0, child.DesiredSize.Width, child.DesiredSize.Height));
            }

            // 描画サイズに基づいてスクロールデータを更新
            this.updateScrollData(arrangeSize, new Size(this.ExtentWidth, this.ExtentHeight));
            // Arrange runs again after each offset change because the setters call
            // InvalidateArrange, and this call re-clamps the offsets to the arranged size.
            return arrangeSize;
        }

        #region MakeVisible関連

        /// <summary>
        /// 指定のビジュアル要素がビューポートの表示範囲を持つように調整する.
        /// </summary>
        /// <param name="visual">  ビューポートに対する表示範囲を調整する対象のビジュアル要素 </param>
        /// <param name="rectangle">表示範囲を調整したビジュアル要素の表示範囲</param>
        /// <returns> 表示範囲を調整した矩形（表示領域） </returns>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Rect.Empty is returned when the visual is not inside this panel or declines to be
            // brought into view.
            Rect rect = System.Windows.Rect.Empty;

            // 表示対象のビジュアル要素が視覚ツリーに存在していることを確認
            if (this.IsAncestorOf(visual))
            {
                // 表示すべきかどうか
                IDtAgainstMakeVisibleVisual againstValue = visual as IDtAgainstMakeVisibleVisual;
                // Visuals that don't implement IDtAgainstMakeVisibleVisual are always scrolled to;
                // those that do are scrolled to only when IsBringIntoView is true.
                if (againstValue == null || againstValue.IsBringIntoView)
                {
                    // 変換行列を作成 
                    Rect targetRectangle = visual.TransformToAncestor(this).TransformBounds(rectangle);

                    // 表示範囲
                    Rect visibleArea = new Rect(this.HorizontalOffset, this.VerticalOffset, this.ViewportWidth, this.ViewportHeight);

                    // 水平方向スクロール
                    double newH = this.makeVisible_GetHorizontalOffset(targetRectangle, visibleArea);
                    // SetHorizontalOffset clamps and floors newH again, so the final offset can be
                    // a fraction lower than newH.
                    this.SetHorizontalOffset(newH);

                    // 垂直方向スクロール
                    double newV = this.makeVisible_GetVerticalOffset(targetRectangle, visibleArea);
                    // SetVerticalOffset ignores a value outside 0..ScrollableHeight and otherwise
                    // passes it through the layouter's adjustment.
                    this.SetVerticalOffset(newV);

                    // ビジュアル要素の表示矩形を計算
                    rect = Rect.Intersect(targetRectangle, visibleArea);
                }
            }

            // 戻り値
            return rect;
        }

        /// <summary>
        /// 横方向のオフセットを取得.
        /// </summary>
        /// <param name="i_targetRectangle">対象範囲</param>
        /// <param name="i_visibleArea">表示範囲</param>
        /// <returns>
        /// 新しい横方向のオフセット
        /// </returns>
        private double makeVisible_GetHorizontalOffset(Rect i_targetRectangle, Rect i_visibleArea)
        {
            double newOffset = 0;

            // 完全に対象が表示範囲の中にある場合はスクロールしない
            if (i_targetRectangle.X <= i_visibleArea.X && i_visibleArea.Right <= i_targetRectangle.Right)
            {
                // First case: the target spans the whole visible width (it is wider than the
                // viewport), so the offset is kept.
                newOffset = this.HorizontalOffset;
            }
            else if (i_visibleArea.X <= i_targetRectangle.X && i_targetRectangle.Right <= i_visibleArea.Right)
            {
                // Second case: the target already lies fully inside the visible width.
                newOffset = this.HorizontalOffset;
            }
            else
            {
                // スクロールを行う場合で、どちらの方がスクロール量が少なく済むかを判定
                double left = i_targetRectangle.X - i_visibleArea.X;
                // left and right are the moves that would line up the target's left or right edge
                // with the viewport's; the one with the smaller magnitude is used, and a tie goes
                // to right.
                double right = i_targetRectangle.Right - i_visibleArea.Right;
                // Example: visible 100..500 and target 450..600 give left 350 and right 100, so
                // the offset grows by 100 and the view becomes 200..600; target 50..150 gives left
                // -50 and right -350, so the offset drops by 50.
                if (Math.Abs(left) < Math.Abs(right))
                {
                    newOffset = this.HorizontalOffset + left;
                }
                else
                {
                    newOffset = this.HorizontalOffset + right;
                }
            }

            // 最小値設定
            if (this.ScrollOwner != null)
            {
                // Without an owner the value is returned unclamped, but SetHorizontalOffset
                // ignores it in that case anyway.
                if (newOffset < 0)
                {
                    newOffset = 0;
                }
                else if (newOffset > this.ScrollOwner.ScrollableWidth)
                {
                    newOffset = this.ScrollOwner.ScrollableWidth;
                }
            }

            // 算出したオフセットを返す
            return newOffset;
        }

        /// <summary>
        /// 縦方向のオフセットを取得.
        /// </summary>
        /// <param name="i_targetRectangle">対象範囲</param>
        /// <param name="i_visibleArea">表示範囲</param>
        /// <returns>
        /// 新しい縦方向のオフセット
        /// </returns>
        private double makeVisible_GetVerticalOffset(Rect i_targetRectangle, Rect i_visibleArea)
        {
            // Mirrors the horizontal method using Y, Bottom and VerticalOffset, e.g. visible
            // 0..600 and target 580..700 give top 580 and bottom 100, so the offset grows by 100.
            double newOffset = 0;

            // 完全に対象が表示範囲の中にある場合はスクロールしない
            if (i_targetRectangle.Y <= i_visibleArea.Y && i_visibleArea.Bottom <= i_targetRectangle.Bottom)
            {
                newOffset = this.VerticalOffset;
            }
            else if (i_visibleArea.Y <= i_targetRectangle.Y && i_targetRectangle.Bottom <= i_visibleArea.Bottom)
            {
                newOffset = this.VerticalOffset;
            }
            else
            {
                // スクロールを行う場合で、どちらの方がスクロール量が少なく済むかを判定
                double top = i_targetRectangle.Y - i_visibleArea.Y;
                double bottom = i_targetRectangle.Bottom - i_visibleArea.Bottom;
                if (Math.Abs(top) < Math.Abs(bottom))
                {
                    newOffset = this.VerticalOffset + top;
                }
                else
                {
                    newOffset = this.VerticalOffset + bottom;
                }
            }

            // 最小値設定
            if (this.ScrollOwner != null)
            {
                if (newOffset < 0)
                {
                    newOffset = 0;
                }
                else if (newOffset > this.ScrollOwner.ScrollableHeight)
                {
                    newOffset = this.ScrollOwner.ScrollableHeight;
                }
            }

            // 算出したオフセットを返す
            return newOffset;
        }

        #endregion

        #region 最大値以下の最大値を返す関数

        /// <summary>
        /// extentとviewportの差分が、少しだけ大きくなることがあるので
        /// 丸められたものをextentとviewportの差分とする
        /// </summary>
        /// <param name="i_offset">原点位置</param>
        /// <param name="i_extent">大きさ</param>
        /// <param name="i_viewport">表示しているエリアの大きさ</param>
        /// <returns>丸められた値</returns>
        private static double roundOffset(double i_offset, double i_extent, double i_viewport)
        {
            // Clamps the offset to the range from 0 up to just below extent minus viewport.
            // Example: extent 1000, viewport 400 and offset 700 give difference 600, which becomes
            // the largest double below 600, and the result is that value, not 600. If the extent
            // is not larger than the viewport, the result is 0.
            double o_roundOffset = Math.Max(0, i_offset);
            double difference = Math.Max(0, i_extent - i_viewport);

            // Only a positive difference is lowered; a difference of 0 stays 0, so the result
            // never goes below 0.
            if (0 < difference)
            {
                difference = roundOffset_getMaximumValueLessThan(difference);
            }

            o_roundOffset = Math.Min(o_roundOffset, difference);

            return o_roundOffset;
        }

        /// <summary>
        /// 対象数値より小さい最大値を求める
        /// </summary>
        /// <param name="i_targetValue">
        /// 対象数値。<br/>
        /// 正であることが前提条件である。
        /// </param>
        /// <returns>
        /// 対象数値より小さい最大値
        /// </returns>
        private static double roundOffset_getMaximumValueLessThan(double i_targetValue)
        {
            // Returns the next representable double below a positive input by editing its IEEE 754
            // bits; a non-positive input, or a big-endian host, gets the input back unchanged.
            double o_double = 0;

            // 正でない値、またはリトルエンディアンでない環境は対象外
            if (i_targetValue <= 0 || !BitConverter.IsLittleEndian)
            {
                // そのまま返す
                return i_targetValue;
            }

            // バイト配列を取得
            byte[] byteArray = BitConverter.GetBytes(i_targetValue);

            // long値に変換
            long valueAsLong = System.BitConverter.ToInt64(byteArray, 0);

            // 仮数部と指数部に分解
            long dilutionBit = valueAsLong & 0x000FFFFFFFFFFFFF; /* 仮数部 */
            // The masks keep the 52 mantissa bits and the 11 exponent bits; the sign bit is
            // dropped, and it is 0 for the positive input allowed here.
            long sameBit = valueAsLong & 0x7FF0000000000000; /* 指数部 */

            // 大小判定制御変数
            bool isGetMaxValueLessThan = false;

            // 判定値を代入
            long judgeValue = dilutionBit | sameBit;

            // For a positive input the first mantissa decrement already gives the predecessor,
            // e.g. 100.0 becomes 100 minus 2^-46; when the mantissa is 0 the inner loop is skipped
            // and the exponent step below is used.
            while (!isGetMaxValueLessThan)
            {
                // 仮数を減らしていく
                while (0 < dilutionBit)
                {
                    // Lowering the mantissa by one lowers the value by one unit in the last place
                    // while the exponent stays the same.
                    dilutionBit--;

                    // 判定値を代入
                    judgeValue = dilutionBit | sameBit;

                    // doubleのビットを変換
                    o_double = BitConverter.Int64BitsToDouble(judgeValue);

                    // 対象値より小さい値が見つかった
                    if (o_double < i_targetValue)
                    {
                        isGetMaxValueLessThan = true;
                        break;
                    }
                }

                // 対象値より小さい値が見つかっていない場合
                if (!isGetMaxValueLessThan)
                {
                    // 指数を減らすことが出来れば
                    if (0x0010000000000000 <= sameBit)
                    {
                        // 指数部の桁数を一つ減らし
                        sameBit = sameBit - 0x0010000000000000;

                        // 仮数部の桁数を一つ増やした値から始めて
                        dilutionBit = 0x000FFFFFFFFFFFFF;

                        // 判定値を代入
                        judgeValue = dilutionBit | sameBit;

                        // doubleのビットに変換
                        o_double = BitConverter.Int64BitsToDouble(judgeValue);

                        // 対象値より小さい値が見つかった
                        if (o_double < i_targetValue)
                        {
                            // Example: 1.0 has mantissa 0, so the exponent drops by one and the
                            // mantissa becomes all ones, giving 1 minus 2^-53, the largest double
                            // below 1.
                            isGetMaxValueLessThan = true;
                        }
                    }
                    else
                    {
                        // そのまま返す
                        o_double = i_targetValue;
                    }
                }
            }

            // 戻り値
            return o_double;
        }

        #endregion

        /// <summary>
        /// エクステントのサイズを設定する.
        /// </summary>
        /// <param name="i_size">エクステントのサイズ</param>
        public void SetExtentSize(Size i_size)
        {
            // Keeps the current viewport, stores the new extent and re-clamps both offsets against
            // it.
            this.updateScrollData(new Size(this.ViewportWidth, this.ViewportHeight), i_size);
            if (this.ScrollOwner != null)
            {
                this.ScrollOwner.InvalidateScrollInfo();
                // Besides refreshing the scroll bars, the owner is scheduled for a new measure
                // pass.
                this.ScrollOwner.InvalidateMeasure();
            }
        }

        #region Interface IScrollInfo

        /// <summary>
        /// Gets or sets a value indicating whether horizontal scrolling is possible in the IScrollInfo.
        /// </summary>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether vertical scrolling is possible in the IScrollInfo
        /// </summary>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>
        /// Gets the vertical size of the extent.
        /// </summary>
        public double ExtentHeight { get; private set; }

        /// <summary>
        /// Gets the horizontal size of the extent
        /// </summary>
        public double ExtentWidth { get; private set; }

        /// <summary>
        /// Gets the horizontal offset of the scrolled content.
        /// </summary>
        public double HorizontalOffset { get; private set; }

        /// <summary>
        /// スクロールオーナーオブジェクト取得
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                return this._scrollOwner;
            }

            set
            {
                // The handler is detached from the old owner before switching; a fresh delegate
                // removes it because delegates with the same target and method compare equal.
                if (this._scrollOwner != null)
                {
                    ScrollViewer scrollViewer = this._scrollOwner;
                    ExecutedRoutedEventHandler handler = new ExecutedRoutedEventHandler(this.scrollOwner_PreviewExecutedHandler);
                    CommandManager.RemovePreviewExecutedHandler(scrollViewer, handler);
                }

                this._scrollOwner = value;
                if (this._scrollOwner != null)
                {
                    ScrollViewer scrollViewer = this._scrollOwner;
                    ExecutedRoutedEventHandler handler = new ExecutedRoutedEventHandler(this.scrollOwner_PreviewExecutedHandler);
                    // Attached as a preview handler so the new owner's commands are recorded
                    // before they are handled.
                    CommandManager.AddPreviewExecutedHandler(scrollViewer, handler);
                }
            }
        }

        /// <summary>
        /// Gets the vertical offset of the scrolled content.
        /// </summary>
        public double VerticalOffset { get; private set; }

        /// <summary>
        /// Gets the vertical size of the viewport for this content.
        /// </summary>
        public double ViewportHeight { get; private set; }

        /// <summary>
        /// Gets the horizontal size of the viewport for this content. 
        /// </summary>
        public double ViewportWidth { get; private set; }

        #endregion

        #region プロパティ

        /// <summary>
        /// Layouterを取得
        /// </summary>
        public CDtManuscriptWorkPaneLayouter Layouter
        {
            get
            {
                // Null unless DataContext is a ViewModel.CDtManuscriptWorkPaneViewModel; the
                // vertical scroll methods use the result directly, so they rely on that
                // DataContext being set.
                CDtManuscriptWorkPaneLayouter returnValue = null;
                if (this.DataContext != null)
                {
                    ViewModel.CDtManuscriptWorkPaneViewModel viewModel = this.DataContext as ViewModel.CDtManuscriptWorkPaneViewModel;
                    if (viewModel != null)
                    {
                        // ViewModel内のレイアウターを取得
                        returnValue = viewModel.Layouter;
                    }
                }

                // レイアウター返却
                return returnValue;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether mouse wheel scrolling is possible.
        /// </summary>
        public bool CanMouseWheelScroll { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the content can scroll in response to keyboard input.
        /// </summary>
        public bool CanKeyScroll { get; set; }

        #endregion

        #region Horizontal scroll control

        /// <summary>
        /// Scrolls to the left.
        /// </summary>
        public void LineLeft()
        {
            // Line and page moves are gated by CanKeyScroll and wheel moves by
            // CanMouseWheelScroll; both are false until set, so these calls do nothing by default.
            // Example: LineLeft at offset 30 asks for -20, which SetHorizontalOffset raises to 0.
            if (this.CanKeyScroll)
            {
                this.SetHorizontalOffset(this.HorizontalOffset - SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls to the right.
        /// </summary>
        public void LineRight()
        {
            if (this.CanKeyScroll)
            {
                this.SetHorizontalOffset(this.HorizontalOffset + SCROLL_VALUE);
            }
        }

        /// <summary>
        ///  Scrolls to the left.
        /// </summary>
        public void MouseWheelLeft()
        {
            if (this.CanMouseWheelScroll)
            {
                this.SetHorizontalOffset(this.HorizontalOffset - SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls to the right.
        /// </summary>
        public void MouseWheelRight()
        {
            if (this.CanMouseWheelScroll)
            {
                this.SetHorizontalOffset(this.HorizontalOffset + SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls to the left.
        /// </summary>
        public void PageLeft()
        {
            if (this.CanKeyScroll)
            {
                // A page is 90% of the viewport, e.g. ViewportWidth 800 moves by 720, so 80 units
                // of the previous view stay visible.
                this.SetHorizontalOffset(this.HorizontalOffset - (this.ViewportWidth * SCROLL_ONE_PAGE_RATE));
            }
        }

        /// <summary>
        /// Scrolls to the right.
        /// </summary>
        public void PageRight()
        {
            if (this.CanKeyScroll)
            {
                this.SetHorizontalOffset(this.HorizontalOffset + (this.ViewportWidth * SCROLL_ONE_PAGE_RATE));
            }
        }

        /// <summary>
        /// 水平方向にスクロールした値が横幅を超えない範囲で、引数のオフセット位置にスクロールを変更する.<br/>
        /// <br/>
        /// ScrollViewerがなかったら変更しない。<br/>
        /// スクロール値が既に指定の値と同じである場合は変更しない。<br/>
        /// </summary>
        /// <param name="offset">スクロール位置に設定するオフセットX座標。</param>
        public void SetHorizontalOffset(double offset)
        {
            // Nothing happens unless CanHorizontallyScroll is true and an owner is set.
            if (!this.CanHorizontallyScroll || this.ScrollOwner == null)
            {
                // 変更しない
                return;
            }

            // 最小値設定
            double offsetX = offset;
            // The value is clamped to 0..ScrollableWidth and then kept just below extent minus
            // viewport; the stored offset is floored, e.g. 123.7 is stored as 123, and the
            // transform X is its negation.
            if (offsetX < 0)
            {
                // 最小値設定
                offsetX = 0;
            }
            else if (offsetX > this.ScrollOwner.ScrollableWidth)
            {
                // 訂正オフセット
                offsetX = this.ScrollOwner.ScrollableWidth;
            }

            // 最大値より小さい値になるように丸める
            offsetX = roundOffset(offsetX, this.ExtentWidth, this.ViewportWidth);

            // スクロール値が同じ場合は、変更しない
            if (offsetX != this.HorizontalOffset)
            {
                // 整数に切り捨てる
                double excludeOffsetX = Math.Floor(offsetX);

                // オフセット設定
                this.HorizontalOffset = excludeOffsetX;

                // 横座標反映
                m_transform.X = -this.HorizontalOffset;

                // Arrange更新
                InvalidateArrange();
            }
        }

        #endregion

        /// <summary>
        /// Scrolls down one line.
        /// </summary>
        public void LineDown()
        {
            // Vertical line moves go through scrollVertically with plus or minus 50, which adds
            // that amount to VerticalOffset and lets the layouter pick the final position.
            if (this.CanKeyScroll)
            {
                this.scrollVertically(SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls up one line.
        /// </summary>
        public void LineUp()
        {
            if (this.CanKeyScroll)
            {
                this.scrollVertically(-SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls down one line due to a mouse wheel.
        /// </summary>
        public void MouseWheelDown()
        {
            // Wheel moves use the same 50-unit step as line moves but are gated by
            // CanMouseWheelScroll.
            if (this.CanMouseWheelScroll)
            {
                this.scrollVertically(SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls up one line due to a mouse wheel.
        /// </summary>
        public void MouseWheelUp()
        {
            if (this.CanMouseWheelScroll)
            {
                this.scrollVertically(-SCROLL_VALUE);
            }
        }

        /// <summary>
        /// Scrolls down one page. 
        /// </summary>
        public void PageDown()
        {
            if (this.CanKeyScroll)
            {
                // The layouter's page move is tried first; when it returns false the panel scrolls
                // by 90% of ViewportHeight instead, e.g. 540 for a 600-high viewport.
                bool result = this.Layouter.PageDown();

                // ページ単位で移動しなかった場合
                if (!result)
                {
                    this.scrollVertically(this.ViewportHeight * SCROLL_ONE_PAGE_RATE);
                }
            }
        }

        /// <summary>
        /// Scrolls up one page. 
        /// </summary>
        public void PageUp()
        {
            if (this.CanKeyScroll)
            {
                // Mirrors PageDown, falling back to a negative 90% of ViewportHeight.
                bool result = this.Layouter.PageUp();

                // ページ単位で移動しなかった場合
                if (!result)
                {
                    this.scrollVertically(-(this.ViewportHeight * SCROLL_ONE_PAGE_RATE));
                }
            }
        }

        #region 垂直方向

        /// <summary>
        /// 垂直方向にスクロールした値が高さを超えない範囲で、引数のオフセット位置にスクロールを変更する.<br/>
        /// <br/>
        /// 訂正後のオフセットを実際のページに当てはめた位置に移動するように調整する。<br/>
        /// ScrollViewerがなかったら変更しない。<br/>
        /// </summary>
        /// <param name="offset">スクロール位置に設定するオフセットY座標。</param>
        public void SetVerticalOffset(double offset)
        {
            // 変更しない
            if (!this.CanVerticallyScroll || this.ScrollOwner == null)
            {
                // 戻り値
                return;
            }

            // 無限大でない場合
            if (!double.IsInfinity(offset))
            {
                // 指定値が範囲外の場合
                if (offset < 0 || offset > this.ScrollOwner.ScrollableHeight)
                {
                    // 変更しない
                    return;
                }
            }

            // Two cases use the page mapping: an infinite offset, which skips the range check
            // above, and a call right after a command named ScrollToVerticalOffset; a finite
            // offset outside the range has already returned without any change.
            if (double.IsInfinity(offset) || this.m_ScrollOwner_lastCommandName == "ScrollToVerticalOffset")
            {
                // The name is cleared first so only this one call is handled as that command's
                // scroll; later calls take the AdjustInPage path.
                this.m_ScrollOwner_lastCommandName = string.Empty;
                double pagePosition = this.Layouter.GetPagePosition(offset);

                // roundOffset lets NaN through, since Math.Max and Math.Min return NaN for a NaN
                // argument, so the check below still sees a missing page position.
                pagePosition = roundOffset(pagePosition, this.ExtentHeight, this.ViewportHeight);

                if (double.IsNaN(pagePosition))
                {
                    // With no page position, VerticalOffset still records the request, but the
                    // transform stays the same and no arrange is requested, so the display does
                    // not move.
                    this.VerticalOffset = offset;

                    // 変更しない
                    return;
                }

                // VerticalOffset gets the raw request and the transform gets pagePosition, so the
                // reported position and the displayed position can differ.
                this._setVerticalOffset(offset, pagePosition, false);

                // 戻り値
                return;
            }

            // 最大値より小さい値になるように丸める
            double roundedOffsetY = roundOffset(offset, this.ExtentHeight, this.ViewportHeight);

            // ページ毎にスクロール状態を補正する値を取得
            double adjustedPosition = this.Layouter.AdjustInPage(roundedOffsetY);

            // A NaN from AdjustInPage leaves both the offset and the transform unchanged.
            if (!double.IsNaN(adjustedPosition))
            {
                this._setVerticalOffset(offset, adjustedPosition, false);
            }
        }

        /// <summary>
        /// 縦方向の変位を設定する
        /// </summary>
        /// <param name="i_originalOffset">オフセットの原型</param>
        /// <param name="i_offset">オフセット</param>
        /// <param name="i_needToRound">整数に丸めるか</param>
        private void _setVerticalOffset(double i_originalOffset, double i_offset, bool i_needToRound)
        {
            // 最大値より小さい値になるように丸める
            double roundedOffset;
            // When true, the offset is first kept just below extent minus viewport; either way the
            // layouter then snaps it to its integer position.
            if (i_needToRound)
            {
                roundedOffset = roundOffset(i_offset, this.ExtentHeight, this.ViewportHeight);
            }
            else
            {
                roundedOffset = i_offset;
            }

            // 整数位置に補正する
            roundedOffset = this.Layouter.AdjustIntegerPosition(roundedOffset);

            // Boxed doubles are compared with Equals, under which NaN equals NaN; arrange is
            // invalidated only when the reported offset or the shown translation really changes.
            if (!object.Equals(this.VerticalOffset, i_originalOffset)
             || !object.Equals(this.m_transform.Y, -roundedOffset))
            {
                // 記録用
                this.VerticalOffset = i_originalOffset;

                // 移動量
                this.m_transform.Y = -roundedOffset;

                // Arrange更新
                this.InvalidateArrange();
            }
        }

        /// <summary>
        /// 垂直方向にスクロールする.
        /// </summary>
        /// <param name="i_offset">スクロールさせる量</param>
        private void scrollVertically(double i_offset)
        {
            // 変更しない
            if (!this.CanVerticallyScroll || this.ScrollOwner == null)
            {
                // 戻り値
                return;
            }

            // 最大値より小さい値になるように丸める
            double roundedOffsetY = this.roundVerticalOffset(i_offset);

            // スクロール位置を取得
            double adjustedOffset = this.Layouter.GetScrollPosition(roundedOffsetY, false);

            // スクロール位置が取得できたら
            if (!double.IsNaN(adjustedOffset))
            {
                // Unlike SetVerticalOffset, the adjusted position is stored both as the reported
                // offset and as the translation, so the next relative scroll starts from where the
                // content really is.
                this._setVerticalOffset(adjustedOffset, adjustedOffset, false);
            }
        }

        /// <summary>
        /// 垂直オフセットを丸める
        /// </summary>
        /// <param name="i_offset">オフセット</param>
        /// <returns>範囲内に丸めたオフセット</returns>
        private double roundVerticalOffset(double i_offset)
        {
            // Example: VerticalOffset 980, ScrollableHeight 1000 and LineDown's +50 give 1030,
            // clamped to 1000; LineUp at 20 gives -30, raised to 0. Without an owner only the
            // lower bound applies.
            double offset = this.VerticalOffset + i_offset;
            if (offset < 0)
            {
                offset = 0;
            }
            else if (this.ScrollOwner != null && this.ScrollOwner.ScrollableHeight < offset)
            {
                // スクロールの最大オフセットを超える場合は丸める
                offset = this.ScrollOwner.ScrollableHeight;
            }

            // 戻り値
            return offset;
        }

        #endregion
    }
}
