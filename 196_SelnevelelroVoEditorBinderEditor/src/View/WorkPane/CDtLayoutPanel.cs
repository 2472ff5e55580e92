/*
 * Lays out rows of pages as a WPF virtualizing panel and implements IScrollInfo, so a ScrollViewer
 * scrolls it by moving a TranslateTransform instead of re-arranging children. MeasureOverride
 * passes the available size to MeasureCommand and then the panel itself to
 * PreviewGenerateItemsCommand. It then realizes item containers for the index range in
 * GeneratingIndex, and ArrangeOverride places them at their attached X and Y in content
 * coordinates. Replacing Rows caches the widest row width and the summed heights, which become the
 * scroll extent. Each vertical move is computed as a pair: a scroll bar offset reported as
 * VerticalOffset and a render offset written to the transform. The two differ in SinglePage mode,
 * where rows are stepped through one viewport at a time.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
    /// <summary>
    /// 行単位でページを配置し、スクロールを制御する仮想化パネルです。
    /// </summary>
    internal class CDtLayoutPanel : VirtualizingPanel, IScrollInfo
    {
        #region フィールド

        /// <summary>
        /// スクロール位置を反映する移動変換
        /// </summary>
        private TranslateTransform m_transform;

        #endregion

        #region 定数

        /// <summary>
        /// ログ出力に使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLayoutPanel";

        /// <summary>
        /// EXTENT の幅のマージン
        /// </summary>
        private const double EXTENT_WIDTH_MARGIN = 5.0;

        /// <summary>
        /// １行のスクロール量
        /// </summary>
        private const int SCROLL_VALUE = 50;

        /// <summary>
        /// ページの直前の行までスクロールする場合の係数
        /// </summary>
        private const double SCROLL_ONE_PAGE_RATE = 0.90;

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 計測コマンドを取得または設定します。
        /// </summary>
        /// <value>
        /// 計測コマンド
        /// </value>
        public ICommand MeasureCommand
        {
            // Bindings and XAML write this dependency property through SetValue without calling
            // the wrapper, so logic placed in these accessors would be skipped; MeasureOverride
            // reads the value on every measure pass.
            get
            {
                // The cast works for a null value, so an unbound command simply reads as null and
                // MeasureOverride skips it.
                return (ICommand)GetValue(MeasureCommandProperty);
            }
            set
            {
                SetValue(MeasureCommandProperty, value);
            }
        }

        /// <summary>
        /// プレビュー生成コマンドを取得または設定します。
        /// </summary>
        /// <value>
        /// プレビュー生成コマンド
        /// </value>
        public ICommand PreviewGenerateItemsCommand
        {
            get
            {
                // Executed once per measure pass with the panel itself as the parameter, after
                // updateScrollInfo, so extents, viewport and clamped offsets are already current
                // when it runs.
                return (ICommand)GetValue(PreviewGenerateItemsCommandProperty);
            }
            set
            {
                SetValue(PreviewGenerateItemsCommandProperty, value);
            }
        }

        /// <summary>
        /// 配置コマンドを取得または設定します。
        /// </summary>
        /// <value>
        /// 配置コマンド
        /// </value>
        public ICommand ArrangeOverrideCommand
        {
            get
            {
                // Executed after every child has been arranged; CanExecute and Execute both
                // receive null.
                return (ICommand)GetValue(ArrangeOverrideCommandProperty);
            }
            set
            {
                SetValue(ArrangeOverrideCommandProperty, value);
            }
        }

        /// <summary>
        /// スクロールコマンドを取得または設定します。
        /// </summary>
        /// <value>
        /// スクロールコマンド
        /// </value>
        public ICommand ScrollCommand
        {
            get
            {
                // If this is still null when the panel loads, loadedEventHandler fills it with a
                // command that calls scrollCommandExecute with a Tuple of horizontal offset and
                // vertical render offset.
                return (ICommand)GetValue(ScrollCommandProperty);
            }
            set
            {
                SetValue(ScrollCommandProperty, value);
            }
        }

        /// <summary>
        /// 行リストを取得または設定します。
        /// </summary>
        /// <value>
        /// 行リスト
        /// </value>
        public IList<IDtArea> Rows
        {
            get
            {
                // Row rectangles are in content coordinates; hit testing scans them in index order
                // and takes the first row that contains the offset.
                return (IList<IDtArea>)GetValue(RowsProperty);
            }
            set
            {
                // Assigning a different list runs rowsPropertyChangedCallback, which caches the
                // size used as scroll extent; adding or removing items inside the same list does
                // not reach that callback, so the extent follows only a replaced list.
                SetValue(RowsProperty, value);
            }
        }

        /// <summary>
        /// プレビュー行インデックスリストを取得または設定します。
        /// </summary>
        /// <value>
        /// プレビュー行インデックスリスト
        /// </value>
        public IList<int> GeneratingIndex
        {
            get
            {
                // MeasureOverride reads only the first and last entries and realizes every item
                // index between them, inclusive.
                return (IList<int>)GetValue(GeneratingIndexProperty);
            }
            set
            {
                SetValue(GeneratingIndexProperty, value);
            }
        }

        /// <summary>
        /// レイアウトモードを取得または設定します。
        /// </summary>
        /// <value>
        /// レイアウトモード
        /// </value>
        public DtLayoutMode LayoutMode
        {
            get
            {
                // SinglePage switches line and wheel scrolling to viewport-sized steps inside a
                // row and shifts scroll bar bands up by half a viewport; Normal adds
                // EXTENT_WIDTH_MARGIN to the extent width and removes it from the width passed to
                // MeasureCommand.
                return (DtLayoutMode)GetValue(LayoutModeProperty);
            }
            set
            {
                SetValue(LayoutModeProperty, value);
            }
        }

        #endregion

        #region　実装プロパティ(IScrollInfo)

        /// <summary>
        /// 水平方向のスクロールが可能かどうかを取得または設定します。
        /// </summary>
        /// <value>
        /// 可能な場合は true。
        /// </value>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>
        /// 垂直方向のスクロールが可能かどうかを取得または設定します。
        /// </summary>
        /// <value>
        /// 可能な場合は true。
        /// </value>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>
        /// ドット単位で範囲高さである double を取得します。
        /// </summary>
        /// <value>
        /// 範囲高さ。
        /// </value>
        public double ExtentHeight { get; private set; }

        /// <summary>
        /// ドット単位で範囲幅である double を取得します。
        /// </summary>
        /// <value>
        /// 範囲幅。
        /// </value>
        public double ExtentWidth { get; private set; }

        /// <summary>
        /// ドット単位で水平方向のオフセットである double を取得します。
        /// </summary>
        /// <value>
        /// 水平方向のオフセット。
        /// </value>
        public double HorizontalOffset { get; private set; }

        /// <summary>
        /// ドット単位で垂直方向のオフセットである double を取得します。
        /// </summary>
        /// <value>
        /// 垂直方向のオフセット。
        /// </value>
        public double VerticalOffset { get; private set; }

        /// <summary>
        /// 操作を拡張する ScrollViewer を取得または設定します。
        /// </summary>
        /// <value>
        /// ScrollViewer。
        /// </value>
        public ScrollViewer ScrollOwner { get; set; }

        /// <summary>
        /// ドット単位で表示された高さである double を取得します。
        /// </summary>
        /// <value>
        /// 表示された高さ。
        /// </value>
        public double ViewportHeight { get; private set; }

        /// <summary>
        /// ドット単位で表示した幅分である double を取得します。
        /// </summary>
        /// <value>
        /// 表示した幅分。
        /// </value>
        public double ViewportWidth { get; private set; }

        #endregion

        #region 実装プロパティメンバ

        /// <summary>
        /// 行のサイズ
        /// </summary>
        private Size m_rowsSize = new Size(0, 0);

        #endregion

        #region 添付プロパティ

        /// <summary>
        /// 行リストプロパティ
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(IList<IDtArea>), typeof(CDtLayoutPanel), new FrameworkPropertyMetadata(new System.Collections.ObjectModel.Collection<IDtArea>(), new PropertyChangedCallback(rowsPropertyChangedCallback)));

        /// <summary>
        /// プレビュー行インデックスリストプロパティ
        /// </summary>
        public static readonly DependencyProperty GeneratingIndexProperty = DependencyProperty.Register("GeneratingIndex", typeof(IList<int>), typeof(CDtLayoutPanel), new PropertyMetadata(new System.Collections.ObjectModel.Collection<int>()));

        /// <summary>
        /// レイアウトモードプロパティ
        /// </summary> 
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode", typeof(DtLayoutMode), typeof(CDtLayoutPanel), new PropertyMetadata(DtLayoutMode.Normal));

        /// <summary>
        /// 計測コマンドプロパティ
        /// </summary> 
        public static readonly DependencyProperty MeasureCommandProperty = DependencyProperty.Register("MeasureCommand", typeof(ICommand), typeof(CDtLayoutPanel));

        /// <summary>
        /// プレビュー生成コマンドプロパティ
        /// </summary> 
        public static readonly DependencyProperty PreviewGenerateItemsCommandProperty = DependencyProperty.Register("PreviewGenerateItemsCommand", typeof(ICommand), typeof(CDtLayoutPanel));

        /// <summary>
        /// 配置コマンドプロパティ
        /// </summary> 
        public static readonly DependencyProperty ArrangeOverrideCommandProperty = DependencyProperty.Register("ArrangeOverrideCommand", typeof(ICommand), typeof(CDtLayoutPanel));

        /// <summary>
        /// スクロールコマンドプロパティ
        /// </summary> 
        public static readonly DependencyProperty ScrollCommandProperty = DependencyProperty.Register("ScrollCommand", typeof(ICommand), typeof(CDtLayoutPanel));

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの水平方向のオフセットを示す添付プロパティ。
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.RegisterAttached("X", typeof(double), typeof(CDtLayoutPanel));

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの垂直方向のオフセットを示す添付プロパティ。
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.RegisterAttached("Y", typeof(double), typeof(CDtLayoutPanel));

        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtLayoutPanel クラスのコンストラクタです。
        /// </summary>
        public CDtLayoutPanel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtLayoutPanel");

                // Children are never moved to scroll; every offset is written negated into this
                // transform, so it must be the RenderTransform before any offset is applied.
                this.m_transform = new TranslateTransform();
                this.RenderTransform = this.m_transform;

                // The scroll command is only created on Loaded, by which time a ScrollCommand
                // supplied from XAML or a binding is already set and is then left in place.
                this.Loaded += this.loadedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtLayoutPanel");
            }
        }

        #endregion

        #region 添付プロパティメソッド

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの水平方向のオフセットを設定します。
        /// </summary>
        /// <param name="i_element">設定対象要素。</param>
        /// <param name="i_value">水平方向のオフセット。</param>
        public static void SetX(UIElement i_element, double i_value)
        {
            // ArrangeOverride reads X and Y as content coordinates; an element that never had them
            // set reads 0.0, the default of a double property registered without metadata.
            i_element.SetValue(XProperty, i_value);
        }

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの水平方向のオフセットを取得します。
        /// </summary>
        /// <param name="i_element">取得対象要素。</param>
        /// <returns>水平方向のオフセット。</returns>
        public static double GetX(UIElement i_element)
        {
            // The cast to double holds because the property is registered with type double, so
            // GetValue never returns null for it.
            return (double)i_element.GetValue(XProperty);
        }

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの垂直方向のオフセットを設定します。
        /// </summary>
        /// <param name="i_element">設定対象要素。</param>
        /// <param name="i_value">垂直方向のオフセット。</param>
        public static void SetY(UIElement i_element, double i_value)
        {
            i_element.SetValue(YProperty, i_value);
        }

        /// <summary>
        /// 各要素のローカル座標系における、親要素からの垂直方向のオフセットを取得します。
        /// </summary>
        /// <param name="i_element">取得対象要素。</param>
        /// <returns>垂直方向のオフセット。</returns>
        public static double GetY(UIElement i_element)
        {
            return (double)i_element.GetValue(YProperty);
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// このオブジェクトの現在の状態を表す文字列を返します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列。</returns>
        public override string ToString()
        {
            // Dumps scroll state and bound values for logging; collections and commands print
            // through their own ToString.
            StringBuilder sb = new StringBuilder();
            sb.Append("Base: ").Append(base.ToString());
            sb.Append(" CanHorizontallyScroll: ").Append(this.CanHorizontallyScroll);
            sb.Append(" CanVerticallyScroll: ").Append(this.CanVerticallyScroll);
            sb.Append(" ExtentHeight: ").Append(this.ExtentHeight);
            sb.Append(" ExtentWidth: ").Append(this.ExtentWidth);
            sb.Append(" HorizontalOffset: ").Append(this.HorizontalOffset);
            sb.Append(" VerticalOffset: ").Append(this.VerticalOffset);
            sb.Append(" ScrollOwner: ").Append(this.ScrollOwner);
            sb.Append(" ViewportHeight: ").Append(this.ViewportHeight);
            sb.Append(" ViewportWidth: ").Append(this.ViewportWidth);
            sb.Append(" MeasureCommand: ").Append(this.MeasureCommand);
            sb.Append(" PreviewGenerateItemsCommand: ").Append(this.PreviewGenerateItemsCommand);
            sb.Append(" ScrollCommand: ").Append(this.ScrollCommand);
            sb.Append(" Rows: ").Append(this.Rows);
            sb.Append(" GeneratingIndex: ").Append(this.GeneratingIndex);
            sb.Append(" LayoutMode: ").Append(this.LayoutMode);
            return sb.ToString();
        }

        #endregion

        #region 実装メソッド(IScrollInfo)

        /// <summary>
        /// １行下にスクロールします。
        /// </summary>
        public void LineDown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".LineDown");

                // Outside SinglePage a line is a fixed 50 units of scroll bar offset, which
                // SetVerticalOffset clamps and maps to a render offset; in SinglePage the step is
                // one viewport height kept inside the current row.
                if (!DtLayoutMode.SinglePage.Equals(this.LayoutMode))
                {
                    this.SetVerticalOffset(this.VerticalOffset + SCROLL_VALUE);
                }
                else
                {
                    // true selects the downward direction in scrollToPageWithSinglePageMode.
                    this.scrollToPageWithSinglePageMode(true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".LineDown");
            }
        }

        /// <summary>
        /// １行左にスクロールします。
        /// </summary>
        public void LineLeft()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".LineLeft");

                // Clamping happens in SetHorizontalOffset, so stepping past either edge stops at 0
                // or just below the maximum.
                this.SetHorizontalOffset(this.HorizontalOffset - SCROLL_VALUE);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".LineLeft");
            }
        }

        /// <summary>
        /// １行右にスクロールします。
        /// </summary>
        public void LineRight()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".LineRight");

                this.SetHorizontalOffset(this.HorizontalOffset + SCROLL_VALUE);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".LineRight");
            }
        }

        /// <summary>
        /// １行上にスクロールします。
        /// </summary>
        public void LineUp()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".LineUp");

                // Mirror of LineDown; at the top, negative targets are clamped to 0 by the offset
                // helpers.
                if (!DtLayoutMode.SinglePage.Equals(this.LayoutMode))
                {
                    this.SetVerticalOffset(this.VerticalOffset - SCROLL_VALUE);
                }
                else
                {
                    this.scrollToPageWithSinglePageMode(false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".LineUp");
            }
        }

        /// <summary>
        /// _rectangle の境界が確実に表示されるように、Visual をスクロールします。このメソッドは現在対応していません。
        /// </summary>
        /// <param name="i_visual">視覚化する領域。</param>
        /// <param name="i_rectangle">表示されるために再表示される境界。</param>
        /// <returns>空の矩形。</returns>
        public Rect MakeVisible(Visual i_visual, Rect i_rectangle)
        {
            // Returns Rect.Empty without changing any offset, so requests that reach this method
            // do not scroll the panel.
            return Rect.Empty;
        }

        /// <summary>
        /// マウスホイールで１つ分下にスクロールします。
        /// </summary>
        public void MouseWheelDown()
        {
            try
            {
                // The wheel is logged as a user command and then handled exactly as one line step,
                // so in SinglePage mode each notch moves by up to a viewport height.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".MouseWheelDown");
                this.LineDown();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".MouseWheelDown");
            }
        }

        /// <summary>
        /// マウスホイールで１つ分左にスクロールします。
        /// </summary>
        public void MouseWheelLeft()
        {
        }

        /// <summary>
        /// マウスホイールで１つ分右にスクロールします。
        /// </summary>
        public void MouseWheelRight()
        {
        }

        /// <summary>
        /// マウスホイールで１つ分上にスクロールします。
        /// </summary>
        public void MouseWheelUp()
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".MouseWheelUp");
                this.LineUp();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".MouseWheelUp");
            }
        }

        /// <summary>
        /// １ページ下にスクロールします。
        /// </summary>
        public void PageDown()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".PageDown");

                // The top row is the one containing the current render offset; when none does,
                // getHitRow returns -1 and the target becomes row 0.
                int index = this.getVisibleTopRow().Index + 1;
                // With an empty Rows, lastIndex is -1, ElementAtOrDefault returns null below and
                // nothing moves.
                int lastIndex = this.Rows.Count - 1;

                CDtOffsetPair offsetPair = null;

                // A following row exists, so the target is that row's top; PageDown therefore
                // lands on row boundaries rather than moving a fixed distance.
                if (index <= lastIndex)
                {
                    // 行データが存在する場合

                    offsetPair = this.createVerticalOffsetPair(index);
                }
                else
                {
                    // 行データが存在しない場合

                    IDtArea lastRowArea = this.Rows.ElementAtOrDefault(lastIndex);
                    if (lastRowArea != null)
                    {
                        // Already on the last row: the extent height is the target, and the row
                        // bounds and valid range pull it back to the furthest reachable position,
                        // e.g. extent 3000 and viewport 600 give a render offset of 2400 when the
                        // last row ends at 3000.
                        offsetPair = this.createVerticalOffsetPair(this.ExtentHeight, lastIndex, lastRowArea.Rect);
                    }
                }

                if (offsetPair != null)
                {
                    this.setVerticalOffset(offsetPair);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".PageDown");
            }
        }

        /// <summary>
        /// １ページ分左にスクロールします。
        /// </summary>
        public void PageLeft()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".PageLeft");

                // Moves 90 percent of the viewport width so part of the previous view stays
                // visible; e.g. offset 1000 with viewport 800 goes to 280, and results below 0
                // clamp to 0.
                double scrollTo = this.HorizontalOffset - (this.ViewportWidth * SCROLL_ONE_PAGE_RATE);
                this.SetHorizontalOffset(scrollTo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".PageLeft");
            }
        }

        /// <summary>
        /// １ページ分右にスクロールします。
        /// </summary>
        public void PageRight()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".PageRight");

                // Same 90 percent step to the right; e.g. offset 0 with viewport 800 goes to 720,
                // capped just below ExtentWidth - ViewportWidth.
                double scrollTo = this.HorizontalOffset + (this.ViewportWidth * SCROLL_ONE_PAGE_RATE);
                this.SetHorizontalOffset(scrollTo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".PageRight");
            }
        }

        /// <summary>
        /// 1ページ上にスクロールします。
        /// </summary>
        public void PageUp()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".PageUp");

                // Targets the row before the visible top row, even when the view is partway into
                // the top row; Math.Max keeps row 0 at the first row or when no row is hit (Index
                // -1 gives -2).
                int index = Math.Max(this.getVisibleTopRow().Index - 1, 0);

                CDtOffsetPair offsetPair = this.createVerticalOffsetPair(index);
                this.setVerticalOffset(offsetPair);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".PageUp");
            }
        }

        /// <summary>
        /// 水平方向のオフセットを、現在のビューポート内の指定したオフセットに設定します。
        /// </summary>
        /// <param name="i_offset">オフセット。</param>
        public void SetHorizontalOffset(double i_offset)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SetHorizontalOffset", "Argument1 = {0}", i_offset);

                double offset = i_offset;

                // A negative request, or content no wider than the viewport, pins the offset at 0.
                if (offset < 0 || this.ExtentWidth <= this.ViewportWidth)
                {
                    offset = 0.0;
                }
                else if (this.ExtentWidth - this.ViewportWidth <= offset)
                {
                    // At or beyond the maximum the offset becomes the largest double strictly
                    // below ExtentWidth - ViewportWidth, never the maximum itself; e.g. extent
                    // 1005 and viewport 800 give just under 205.
                    offset = getMaximumValueLessThan(this.ExtentWidth - this.ViewportWidth);
                }

                this.HorizontalOffset = offset;

                // The ScrollViewer rereads offsets and extents only when told, so each change to a
                // reported value is followed by InvalidateScrollInfo.
                if (this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }

                if (this.m_transform != null)
                {
                    if (this.FlowDirection.Equals(FlowDirection.LeftToRight))
                    {
                        this.m_transform.X = -offset;
                    }
                    else
                    {
                        this.m_transform.X = -offset;
                    }

                    // Remeasuring makes MeasureOverride run the commands and scroll info update
                    // again with the new offset.
                    this.InvalidateMeasure();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SetHorizontalOffset");
            }
        }

        /// <summary>
        /// 垂直方向のオフセットを設定します。
        /// </summary>
        /// <param name="i_offset">設定するオフセット。</param>
        public void SetVerticalOffset(double i_offset)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SetVerticalOffset", "Argument1 = {0}", i_offset);

                // With no rows the call is ignored, and VerticalOffset keeps its previous value.
                if (this.Rows != null && 0 < this.Rows.Count)
                {
                    double offset = i_offset;
                    // Infinite requests are clamped first, +Infinity to just below the maximum and
                    // -Infinity to 0, so the row lookup gets a finite value.
                    if (double.IsInfinity(i_offset))
                    {
                        offset = this.roundToValidVerticalOffset(i_offset, true);
                    }

                    // The value comes from the scroll bar, so it is matched against scroll bar
                    // coordinates (false), which in SinglePage mode are the half-viewport-shifted
                    // row bands.
                    CDtOffsetPair offsetPair = this.createVerticalOffsetPair(offset, false);
                    this.setVerticalOffset(offsetPair);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SetVerticalOffset");
            }
        }

        #endregion

        /// <summary>
        /// Returns the render offset in effect, as a positive number read back from the transform;
        /// after setVerticalOffset it is the requested value rounded up to a tenth, so it can be
        /// slightly larger than requested.
        /// </summary>
        internal double GetActualVerticalOffset()
        {
            return Math.Abs(this.m_transform.Y);
        }

        #region 実装メソッド（VirtualizingPanel）

        /// <summary>
        /// 子要素を生成して計測し、自身の要素に必要なサイズを返します。
        /// </summary>
        /// <param name="availableSize">適用可能な容量</param>
        /// <returns>当該要素として必要となるサイズ</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The panel always reports the whole available size as its own; content size reaches
            // the ScrollViewer through ExtentWidth and ExtentHeight instead.
            Size resultSize = availableSize;

            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".MeasureOverride",
                    "Argument1 = {0}", availableSize);

                // CanExecute is asked with null; only Execute receives the size Tuple.
                if (this.MeasureCommand != null && this.MeasureCommand.CanExecute(null))
                {
                    Tuple<double, double> availableSizeTuple = null;
                    // In Normal mode the width given to MeasureCommand is reduced by
                    // EXTENT_WIDTH_MARGIN and never goes below 0; e.g. 800 becomes 795 and 3
                    // becomes 0.
                    if (DtLayoutMode.Normal.Equals(this.LayoutMode))
                    {
                        availableSizeTuple = new Tuple<double, double>(Math.Max(0, availableSize.Width - EXTENT_WIDTH_MARGIN), availableSize.Height);
                    }
                    else
                    {
                        availableSizeTuple = new Tuple<double, double>(Math.Max(0, availableSize.Width), availableSize.Height);
                    }
                    this.MeasureCommand.Execute(availableSizeTuple);
                }

                // スクロール情報更新
                this.updateScrollInfo(availableSize);

                // プレビュー生成コマンド実行
                if (this.PreviewGenerateItemsCommand != null && this.PreviewGenerateItemsCommand.CanExecute(null))
                {
                    // Runs after updateScrollInfo, so the command sees current extents, viewport
                    // and clamped offsets when it inspects the panel.
                    this.PreviewGenerateItemsCommand.Execute(this);
                }

                // プレビュー生成行
                if (this.GeneratingIndex != null && 0 < this.GeneratingIndex.Count)
                {
                    // Only the ends are read, so {3, 4, 5} and {3, 5} both realize items 3 to 5,
                    // and a list whose first entry is greater than its last realizes nothing.
                    int startIndex = this.GeneratingIndex.First();
                    int endIndex = this.GeneratingIndex.Last();

                    var children = this.InternalChildren;
                    IItemContainerGenerator generator = base.ItemContainerGenerator;
                    // A GeneratorPosition addresses an item relative to the realized children:
                    // Offset 0 means the item at child Index is realized, otherwise it lies Offset
                    // items after realized child Index.
                    GeneratorPosition position = generator.GeneratorPositionFromIndex(startIndex);

                    for (int itemIndex = startIndex; itemIndex <= endIndex; ++itemIndex)
                    {
                        // allowStartAtRealizedItem is true, so an already realized container is
                        // returned again with newlyRealized false and is only re-measured, not
                        // reinserted.
                        using (generator.StartAt(position, GeneratorDirection.Forward, true))
                        {
                            bool newlyRealized = false;
                            UIElement current = generator.GenerateNext(out newlyRealized) as UIElement;
                            if (current != null)
                            {
                                if (newlyRealized)
                                {
                                    int childIndex = 0;
                                    // An unrealized item lies after realized child Index, so its
                                    // container goes in at Index + 1; a position with Offset 0
                                    // keeps Index.
                                    if (position.Offset == 0)
                                    {
                                        childIndex = position.Index;
                                    }
                                    else
                                    {
                                        childIndex = position.Index + 1;
                                    }

                                    // Appends when the computed slot is at or past the end of the
                                    // children, which happens when realizing beyond the last
                                    // realized item.
                                    if (children.Count <= childIndex)
                                    {
                                        this.AddInternalChild(current);
                                    }
                                    else
                                    {
                                        this.InsertInternalChild(childIndex, current);
                                    }

                                    // The container is prepared only after it is in the children
                                    // collection, the order the generator expects, so its style
                                    // and bindings apply to an attached element.
                                    generator.PrepareItemContainer(current);
                                }

                                // Infinite constraints let each container measure to its natural
                                // size, which ArrangeOverride then uses unchanged as its arranged
                                // size.
                                Size desired = new Size(double.PositiveInfinity, double.PositiveInfinity);
                                current.Measure(desired);
                            }
                        }

                        // Recomputed after every item because inserting a child shifts the
                        // realized indices that the previous position referred to.
                        position = generator.GeneratorPositionFromIndex(itemIndex + 1);
                    }
                }
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".MeasureOverride",
                    "Return = {0}", resultSize);
            }

            return resultSize;
        }

        /// <summary>
        /// 親要素から指定された場所に自身の要素を配置します。
        /// </summary>
        /// <param name="finalSize">親要素に対する最終的な Size 要素。</param>
        /// <returns>コントロールが実際に使用する Size。</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".ArrangeOverride",
                    "Argument1 = {0}", finalSize);

                // Children are placed in content coordinates from their attached X and Y at their
                // desired size; scrolling is applied afterwards by the render transform, so
                // arranging does not depend on any offset.
                UIElementCollection children = this.Children;
                for (int i = 0; i < children.Count; i++)
                {
                    UIElement child = children[i];

                    double x = GetX(child);
                    double y = GetY(child);

                    child.Arrange(new Rect(x, y, child.DesiredSize.Width, child.DesiredSize.Height));
                }

                // Runs only after every child is arranged.
                if (this.ArrangeOverrideCommand != null && this.ArrangeOverrideCommand.CanExecute(null))
                {
                    this.ArrangeOverrideCommand.Execute(null);
                }
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".ArrangeOverride",
                    "Return = {0}", finalSize);
            }

            // 配置予定・現状維持
            return finalSize;
        }

        /// <summary>
        /// 親要素のコレクションの要素が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="args">変更された情報がある System.Windows.Controls.Primitives.ItemsChangedEventArgs。</param>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".OnItemsChanged",
                    "Argument1 = {0} : Argument2 = {1}", sender, args);

                // A null args leaves the children untouched; the finally block still logs the end.
                if (args == null)
                {
                    return;
                }

                switch (args.Action)
                {
                    // Add and Reset need no work here; new items get containers only when a later
                    // MeasureOverride covers their indices in GeneratingIndex.
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                        break;

                    case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        // Containers for moved, removed or replaced items are dropped from the
                        // realized children, ItemUICount of them starting at the generator
                        // position, so they are not arranged again.
                        this.RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                        break;
                }
            }
            finally
            {
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".OnItemsChanged");
            }
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// Returns the largest double strictly below a positive value by editing its IEEE 754 bits:
        /// the 52-bit mantissa and 11-bit exponent are masked out and the mantissa is decremented.
        /// Throws for values at or below 0 and when BitConverter reports big-endian byte order.
        /// </summary>
        private static double getMaximumValueLessThan(double i_targetValue)
        {
            if (i_targetValue <= 0)
            {
                // 0以下は想定しない
                throw new ArgumentOutOfRangeException("i_targetValue");
            }

            if (!BitConverter.IsLittleEndian)
            {
                // ビッグエンディアンは想定しない
                throw new InvalidOperationException("i_targetValue");
            }

            // Reinterprets the double's 64 bits as an integer; e.g. 3.0 is 0x4008000000000000,
            // giving mantissa 0x8000000000000 and exponent 0x4000000000000000, with the sign bit
            // dropped since the value is positive.
            long i = BitConverter.ToInt64(BitConverter.GetBytes(i_targetValue), 0);
            long mantissa = i & 0x000FFFFFFFFFFFFF;
            long exponent = i & 0x7ff0000000000000;

            double maximumValueLessThan = 0.0;

            bool found = false;

            // For a nonzero mantissa the first decrement already gives the next lower double with
            // the same exponent, so the loop runs once; e.g. 3.0 gives mantissa 0x7FFFFFFFFFFFF,
            // the largest double below 3. A zero mantissa fails the test at once and leaves
            // mantissa at -1.
            while (!found && 0 < mantissa--)
            {
                maximumValueLessThan = BitConverter.Int64BitsToDouble(mantissa | exponent);

                if (maximumValueLessThan < i_targetValue)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // A zero mantissa means an exact power of two, whose predecessor has the next
                // lower exponent and an all-ones mantissa; e.g. 1.0, exponent 0x3FF0000000000000,
                // becomes 0x3FEFFFFFFFFFFFFF, just below 1.
                if (0x0010000000000000 <= exponent)
                {
                    exponent -= 0x0010000000000000;
                    mantissa = 0x000FFFFFFFFFFFFF;

                    maximumValueLessThan = BitConverter.Int64BitsToDouble(mantissa | exponent);

                    if (maximumValueLessThan < i_targetValue)
                    {
                        found = true;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("i_targetValue");
                }
            }

            return maximumValueLessThan;
        }

        /// <summary>
        /// Row の依存プロパティに変更の通知があった場合に呼ばれるコールバック関数
        /// </summary>
        /// <param name="i_element">値に変化が起きたプロパティが登録された依存関係のオブジェクト</param>
        /// <param name="io_args">コールバック実行時の引数情報</param>
        private static void rowsPropertyChangedCallback(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".rowsPropertyChangedCallback",
                    "Argument1 = {0} : Argument2 = {1}", i_element, io_args);

                CDtLayoutPanel layoutPanel = i_element as CDtLayoutPanel;
                if (layoutPanel != null)
                {
                    // The extent is the widest row by the sum of all heights, e.g. rows 600x900
                    // and 800x900 give 800x1800; row X and Y are not used, so rows count as
                    // stacked without gaps.
                    double width = 0.0;
                    double height = 0.0;

                    if (layoutPanel.Rows != null)
                    {
                        foreach (IDtArea rowArea in layoutPanel.Rows)
                        {
                            width = Math.Max(width, rowArea.Rect.Width);
                            height += rowArea.Rect.Height;
                        }
                    }

                    // Only the cache changes here, and a null Rows gives 0x0; ExtentWidth and
                    // ExtentHeight pick it up at the next updateScrollInfo during MeasureOverride.
                    layoutPanel.m_rowsSize = new Size(width, height);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".rowsPropertyChangedCallback",
                    "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// スクロール コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter">
        /// スクロール コマンドに使用するデータを含むオブジェクト。
        /// </param>
        private void scrollCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".scrollCommandExecute",
                    "Argument1 = {0}", i_parameter);

                // Expects a Tuple<double, double> of horizontal offset and vertical render offset;
                // any other parameter, including null, is ignored.
                Tuple<double, double> dataContextTuple = i_parameter as Tuple<double, double>;
                if (dataContextTuple != null)
                {
                    // The horizontal part is applied first and clamped by SetHorizontalOffset.
                    this.SetHorizontalOffset(dataContextTuple.Item1);

                    // The vertical value is matched as a render offset (true), against unshifted
                    // row rectangles, whereas SetVerticalOffset treats its argument as a scroll
                    // bar offset.
                    CDtOffsetPair offsetPair = this.createVerticalOffsetPair(dataContextTuple.Item2, true);
                    this.setVerticalOffset(offsetPair);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".scrollCommandExecute");
            }
        }

        /// <summary>
        /// ページのロード時に発生するイベントを処理するメソッド
        /// </summary>
        /// <param name="i_sender">イベントの送信元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Loaded can fire again when the panel re-enters the visual tree; the null check keeps
            // the first command or one supplied from outside.
            if (this.ScrollCommand == null)
            {
                this.ScrollCommand = new CDtIntegrateRelayCommand(this.scrollCommandExecute, false);
            }
        }

        /// <summary>
        /// スクロール情報を更新します。
        /// </summary>
        /// <param name="i_availableSize">現在の利用可能な容量</param>
        private void updateScrollInfo(Size i_availableSize)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".updateScrollInfo",
                    "Argument1 = {0}", i_availableSize);

                // The extent comes from the cached row size, not from realized children, so rows
                // without containers still count.
                Size extentSize = this.calculateExtent();

                // The old values stay 0 when nothing changed, and the round methods treat 0 as no
                // earlier value: e.g. with an unchanged extent, ExtentHeight < 0 is false, so the
                // shrink branch cannot fire.
                double oldExtentHeight = 0.0;
                double oldExtentWidth = 0.0;
                if (!this.ExtentHeight.Equals(extentSize.Height) || !this.ExtentWidth.Equals(extentSize.Width))
                {
                    oldExtentHeight = this.ExtentHeight;
                    oldExtentWidth = this.ExtentWidth;

                    this.ExtentHeight = extentSize.Height;
                    this.ExtentWidth = extentSize.Width;

                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }

                double oldScrollViewerHeight = 0.0;
                double oldScrollViewerWidth = 0.0;
                // The viewport is taken directly from the measure constraint.
                if (!this.ViewportHeight.Equals(i_availableSize.Height) || !this.ViewportWidth.Equals(i_availableSize.Width))
                {
                    oldScrollViewerHeight = this.ViewportHeight;
                    oldScrollViewerWidth = this.ViewportWidth;

                    this.ViewportHeight = i_availableSize.Height;
                    this.ViewportWidth = i_availableSize.Width;

                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }

                // Offsets are clamped only after both extent and viewport are current; vertical
                // runs before horizontal, and either may change reported offsets.
                this.roundVerticalOffset(oldExtentHeight, oldScrollViewerHeight);
                this.roundHorizontalOffset(oldExtentWidth, oldScrollViewerWidth);

                // A final notification covers offsets changed by the rounding step, comparing
                // against what the ScrollViewer currently holds.
                if (this.ScrollOwner != null
                    && (!this.VerticalOffset.Equals(this.ScrollOwner.VerticalOffset) || !this.HorizontalOffset.Equals(this.ScrollOwner.HorizontalOffset)))
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".updateScrollInfo");
            }
        }

        /// <summary>
        /// EXTENT のサイズを算出します。
        /// </summary>
        /// <returns>EXTENT のサイズ</returns>
        private Size calculateExtent()
        {
            Size extentSize = Size.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".calculateExtent");

                double width = 0.0;
                double height = 0.0;

                if (!this.m_rowsSize.IsEmpty)
                {
                    width = this.m_rowsSize.Width;
                    height = this.m_rowsSize.Height;
                }

                // Normal mode widens the extent by the same 5 units taken from MeasureCommand's
                // width, e.g. rows 800 wide give an extent of 805.
                if (this.LayoutMode.Equals(DtLayoutMode.Normal))
                {
                    width += EXTENT_WIDTH_MARGIN;
                }

                extentSize = new Size(width, height);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".calculateExtent",
                    "Return = {0}", extentSize);
            }

            return extentSize;
        }

        /// <summary>
        /// 見えているTop行の行インデックスと行矩形を取得します。
        /// </summary>
        /// <returns>行インデックスと行矩形</returns>
        private CDtIndexRectPair getVisibleTopRow()
        {
            CDtIndexRectPair indexRectPair = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".getVisibleTopRow");

                // Uses the render offset against unshifted row rectangles, so in SinglePage mode
                // the result is the row at the top edge of what is drawn, regardless of the scroll
                // bar band shift.
                double verticalOffset = this.GetActualVerticalOffset();
                indexRectPair = this.getHitRow(verticalOffset, true);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".getVisibleTopRow",
                    "Return = {0}", indexRectPair);
            }

            return indexRectPair;
        }

        /// <summary>
        /// ヒットした行に関する情報を取得します。
        /// </summary>
        /// <param name="i_verticalOffset">基準となるオフセット値</param>
        /// <param name="i_isRenderOffset">基準となるオフセット値は、描画のオフセットかどうか</param>
        /// <returns>行インデックスと行矩形</returns>
        private CDtIndexRectPair getHitRow(double i_verticalOffset, bool i_isRenderOffset)
        {
            CDtIndexRectPair indexRectPair = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".getHitRow",
                    "Argument1 = {0} : Argument2 = {1}", i_verticalOffset, i_isRenderOffset);

                int index = -1;
                Rect rowRect = Rect.Empty;

                // Linear scan in index order; the first row whose half-open band [Y, Bottom)
                // contains the offset wins, so an offset exactly on a shared edge belongs to the
                // row that starts there.
                for (int i = 0; i < this.Rows.Count; i++)
                {
                    IDtArea rowArea = this.Rows[i];

                    Rect workingRowRect = Rect.Empty;
                    if (i_isRenderOffset)
                    {
                        workingRowRect = rowArea.Rect;
                    }
                    else
                    {
                        // For scroll bar offsets each row band is converted first; in SinglePage
                        // mode that moves it up by half the viewport height.
                        workingRowRect = this.convertRowRectToScrollableRect(i, rowArea.Rect);
                    }

                    if (workingRowRect.Y <= i_verticalOffset && i_verticalOffset < workingRowRect.Bottom)
                    {
                        index = i;
                        // The original rectangle is returned even when matching used the converted
                        // one, so callers always get content coordinates.
                        rowRect = rowArea.Rect;
                        break;
                    }
                }

                // No hit yields Index -1 with Rect.Empty; the offset helpers turn an empty
                // rectangle into offset 0.
                indexRectPair = new CDtIndexRectPair(index, rowRect);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".getHitRow",
                    "Return = {0}", indexRectPair);
            }

            return indexRectPair;
        }

        /// <summary>
        /// 描画のオフセットだった行矩形を、スクロールバーのオフセットに見合った行矩形に変換して返却します。
        /// </summary>
        /// <param name="i_rowIndex">行インデックス</param>
        /// <param name="i_rowRect">行矩形</param>
        /// <returns>変換後の行矩形</returns>
        private Rect convertRowRectToScrollableRect(int i_rowIndex, Rect i_rowRect)
        {
            Rect scrollableRect = Rect.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".convertRowRectToScrollableRect",
                    "Argument1 = {0}", i_rowRect);

                // An empty rectangle stays empty, and the offset helpers then return 0.
                if (!i_rowRect.IsEmpty)
                {
                    switch (this.LayoutMode)
                    {
                        case DtLayoutMode.SinglePage:
                            // In SinglePage mode the band starts half a viewport above the row;
                            // e.g. viewport 600 and a row at Y 1000 with height 800 give a band
                            // from 700 to 1500.
                            double halfHeight = this.ViewportHeight / 2.0;
                            double top = i_rowRect.Y - halfHeight;
                            double height = 0.0;

                            // The last band runs down to the row's real bottom, covering the half
                            // viewport lost by the shift; e.g. a last row at 1800 with height 800
                            // gives 1500 to 2600 instead of 1500 to 2300.
                            if (i_rowIndex == this.Rows.Count - 1)
                            {
                                height = i_rowRect.Bottom - top;
                            }
                            else
                            {
                                height = i_rowRect.Height;
                            }

                            scrollableRect = new Rect(i_rowRect.X, top, i_rowRect.Width, height);
                            break;

                        default:
                            // Other modes use scroll bar coordinates equal to content coordinates.
                            scrollableRect = i_rowRect;
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".convertRowRectToScrollableRect",
                    "Return = {0}", scrollableRect);
            }

            return scrollableRect;
        }

        /// <summary>
        /// 垂直方向のオフセットを適切なスクロールバーのオフセットに変換します。
        /// </summary>
        /// <param name="i_offset">変換前のオフセット</param>
        /// <param name="i_isMaximumLessThanDelta">値より小さい最大値を設定するか</param>
        /// <returns>変換後のオフセット</returns>
        private double roundToValidVerticalOffset(double i_offset, bool i_isMaximumLessThanDelta)
        {
            double result = i_offset;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".roundToValidVerticalOffset",
                    "Argument1 = {0} : Argument2 = {1}", i_offset, i_isMaximumLessThanDelta);

                // Negative offsets, and any offset when the content fits in the viewport, become
                // 0.
                if (i_offset < 0 || this.ExtentHeight <= this.ViewportHeight)
                {
                    result = 0.0;
                }
                else if (this.ExtentHeight - this.ViewportHeight <= i_offset)
                {
                    // The maximum is ExtentHeight - ViewportHeight, e.g. 2000 and 600 give 1400;
                    // the flag, set by callers that compute scroll bar offsets, replaces it with
                    // the next lower double.
                    result = this.ExtentHeight - this.ViewportHeight;
                    if (i_isMaximumLessThanDelta)
                    {
                        result = getMaximumValueLessThan(result);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".roundToValidVerticalOffset",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 垂直方向のオフセットを行座標にスクロール単位で補正したときのオフセットを算出します。
        /// </summary>
        /// <param name="i_offset">基準となるオフセット</param>
        /// <param name="i_rowIndex">行インデックス</param>
        /// <param name="i_rowRect">行矩形</param>
        /// <returns>行座標にスクロール単位で補正したときのオフセット</returns>
        private double roundToVerticalScrollableOffset(double i_offset, int i_rowIndex, Rect i_rowRect)
        {
            double scrollableOffset = 0.0;

            // Clamps the offset into the row's scroll bar band and then into the valid range; e.g.
            // SinglePage, viewport 600, row 1000 to 1800: the band is 700 to 1500, so 1600 becomes
            // 1500. An empty band returns 0.
            Rect scrollableRect = this.convertRowRectToScrollableRect(i_rowIndex, i_rowRect);
            if (!scrollableRect.IsEmpty)
            {
                scrollableOffset = Math.Min(i_offset, scrollableRect.Bottom);
                scrollableOffset = Math.Max(scrollableOffset, scrollableRect.Top);
                scrollableOffset = this.roundToValidVerticalOffset(scrollableOffset, true);
            }

            return scrollableOffset;
        }

        /// <summary>
        /// 垂直方向のオフセットを行座標に補正したときのオフセットを算出します。
        /// </summary>
        /// <param name="i_offset">基準となるオフセット</param>
        /// <param name="i_rowRect">行矩形</param>
        /// <returns>行座標に補正したときのオフセット</returns>
        private double roundToVerticalRenderOffset(double i_offset, Rect i_rowRect)
        {
            double renderOffset = 0.0;

            if (!i_rowRect.IsEmpty)
            {
                double offsetForViewportHeight = 0.0;

                // In SinglePage mode the upper bound is the row bottom minus the viewport height,
                // so the view stops at the row's end; in other modes it is the row bottom itself.
                if (this.LayoutMode.Equals(DtLayoutMode.SinglePage))
                {
                    offsetForViewportHeight = this.ViewportHeight;
                }

                renderOffset = Math.Min(i_offset, i_rowRect.Bottom - offsetForViewportHeight);
                // Top is applied last and wins for rows shorter than the viewport; e.g. viewport
                // 600 and row 1000 to 1800 turn 1600 into 1200, while a row from 1000 to 1400 pins
                // every offset to 1000.
                renderOffset = Math.Max(renderOffset, i_rowRect.Top);

                // The render offset may equal the maximum exactly (false), unlike the scroll bar
                // offset.
                renderOffset = this.roundToValidVerticalOffset(renderOffset, false);
            }

            return renderOffset;
        }

        /// <summary>
        /// オフセットのペアを作成します。
        /// </summary>
        /// <param name="i_rowIndex">行インデックス</param>
        /// <returns>オフセットのペア</returns>
        private CDtOffsetPair createVerticalOffsetPair(int i_rowIndex)
        {
            CDtOffsetPair offsetPair = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Argument1 = {0}", i_rowIndex);

                double scrollOffset = 0.0;
                double renderOffset = 0.0;

                // The row's top is both target and lower bound, so the pair lands on the row's
                // start; an index outside Rows leaves the pair at (0, 0), the top of the content.
                IDtArea area = this.Rows.ElementAtOrDefault(i_rowIndex);
                if (area != null)
                {
                    offsetPair = this.createVerticalOffsetPair(area.Rect.Top, i_rowIndex, area.Rect);
                }

                if (offsetPair == null)
                {
                    offsetPair = new CDtOffsetPair(scrollOffset, renderOffset);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Return = {0}", offsetPair);
            }

            return offsetPair;
        }

        /// <summary>
        /// オフセットのペアを作成します。
        /// </summary>
        /// <param name="i_verticalOffset">基準となるオフセット</param>
        /// <param name="i_isRenderOffset">i_verticalOffset に指定した値が、描画のオフセットかどうか</param>
        /// <returns>オフセットのペア</returns>
        private CDtOffsetPair createVerticalOffsetPair(double i_verticalOffset, bool i_isRenderOffset)
        {
            CDtOffsetPair offsetPair = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Argument1 = {0} : Argument2 = {1}", i_verticalOffset, i_isRenderOffset);

                double scrollOffset = 0.0;
                double renderOffset = 0.0;

                // In SinglePage mode both offsets are tied to the row hit by the value; with no
                // rows or no hit the pair stays (0, 0).
                if (this.LayoutMode.Equals(DtLayoutMode.SinglePage))
                {
                    if (0 < Rows.Count)
                    {
                        CDtIndexRectPair hitRowPair = this.getHitRow(i_verticalOffset, i_isRenderOffset);
                        if (0 <= hitRowPair.Index)
                        {
                            offsetPair = this.createVerticalOffsetPair(i_verticalOffset, hitRowPair.Index, hitRowPair.Rect);
                        }
                    }
                }
                else
                {
                    // In other modes both offsets come from the same value and differ only at the
                    // end of the range, where the scroll bar value stays just below the maximum.
                    scrollOffset = this.roundToValidVerticalOffset(i_verticalOffset, true);
                    renderOffset = this.roundToValidVerticalOffset(i_verticalOffset, false);
                }

                if (offsetPair == null)
                {
                    offsetPair = new CDtOffsetPair(scrollOffset, renderOffset);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Return = {0}", offsetPair);
            }

            return offsetPair;
        }

        /// <summary>
        /// オフセットのペアを作成します。
        /// </summary>
        /// <param name="i_verticalOffset">基準となるオフセット</param>
        /// <param name="i_rowIndex">行インデックス</param>
        /// <param name="i_rowRect">行矩形</param>
        /// <returns>オフセットのペア</returns>
        private CDtOffsetPair createVerticalOffsetPair(double i_verticalOffset, int i_rowIndex, Rect i_rowRect)
        {
            CDtOffsetPair offsetPair = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_verticalOffset, i_rowIndex, i_rowRect);

                // Both halves are clamped against the same row: the scroll bar value against its
                // shifted band, the render value against its drawn extent.
                double scrollOffset = this.roundToVerticalScrollableOffset(i_verticalOffset, i_rowIndex, i_rowRect);
                double renderOffset = this.roundToVerticalRenderOffset(i_verticalOffset, i_rowRect);

                offsetPair = new CDtOffsetPair(scrollOffset, renderOffset);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".createVerticalOffsetPair",
                    "Return = {0}", offsetPair);
            }

            return offsetPair;
        }

        /// <summary>
        /// 単一ページレイアウトモードでページスクロールをします。
        /// </summary>
        /// <param name="i_isBackward">true:下にスクロール / false:上にスクロール</param>
        private void scrollToPageWithSinglePageMode(bool i_isBackward)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".scrollToPageWithSinglePageMode",
                    "Argument1 = {0}", i_isBackward);

                // Empty Rows, or a mode other than SinglePage, makes this a no-op.
                if (0 < this.Rows.Count)
                {
                    if (DtLayoutMode.SinglePage.Equals(this.LayoutMode))
                    {
                        // The step is computed in render coordinates against the row currently at
                        // the top of the view.
                        CDtIndexRectPair indexRectPair = this.getVisibleTopRow();
                        double currentLocation = this.GetActualVerticalOffset();

                        double scrollLocation = currentLocation;
                        // i_isBackward true moves down by one viewport height, false moves up by
                        // one.
                        if (i_isBackward)
                        {
                            scrollLocation += this.ViewportHeight;
                        }
                        else
                        {
                            scrollLocation -= this.ViewportHeight;
                        }

                        // Clamping to the current row stops the step at the row's edge: e.g.
                        // viewport 600, row 1000 to 2200 and render 1400 moving down target 2000
                        // but are held at 1600.
                        CDtOffsetPair offsetPair = this.createVerticalOffsetPair(scrollLocation, indexRectPair.Index, indexRectPair.Rect);
                        if (offsetPair != null)
                        {
                            // A change of at least one whole unit counts as movement; smaller
                            // differences, such as the tenth-rounding from setVerticalOffset, mean
                            // the view already sits at the row's edge.
                            if (0 < Math.Floor(Math.Abs(offsetPair.RenderOffset - currentLocation)))
                            {
                                this.setVerticalOffset(offsetPair);
                            }
                            else
                            {
                                if (i_isBackward)
                                {
                                    // At the bottom edge, moving down goes through PageDown to the
                                    // next row's top, or to the end when on the last row.
                                    this.PageDown();
                                }
                                else
                                {
                                    // At the top edge, moving up clamps the same target against
                                    // the previous row, showing its lower part; e.g. row 0 from 0
                                    // to 1000 and target 400 give render 400. On row 0 the same
                                    // row is used again and the view stays put.
                                    int shiftedIndex = Math.Max(0, indexRectPair.Index - 1);
                                    Rect shiftedArea = this.Rows[shiftedIndex].Rect;
                                    CDtOffsetPair shiftedOffsetPair = this.createVerticalOffsetPair(scrollLocation, shiftedIndex, shiftedArea);
                                    this.setVerticalOffset(shiftedOffsetPair);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".scrollToPageWithSinglePageMode");
            }
        }

        /// <summary>
        /// 垂直方向のオフセットを設定します。
        /// </summary>
        /// <param name="i_offsetPair">設定するオフセット</param>
        private void setVerticalOffset(CDtOffsetPair i_offsetPair)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".setVerticalOffset",
                    "Argument1 = {0}", i_offsetPair);

                if (i_offsetPair != null)
                {
                    // The scroll bar value is stored unrounded; only the render offset below is
                    // rounded.
                    this.VerticalOffset = i_offsetPair.ScrollBarOffset;

                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }

                    // WPFが図の位置を僅かにずらして表示することがある。微調整しても改善しない。
                    // ずらしを小数点1桁までにしようとしても少しずれる。
                    // ※ └ の図がL層（バインダ編集）上は、M層（PDF編集）表示で┘ に見えた。
                    double renderOffset = Math.Ceiling(i_offsetPair.RenderOffset * 10) / 10;
                    // Rounds the render offset up to one decimal place, e.g. 123.45 becomes 123.5;
                    // if floating-point error makes the result smaller than the input, one more
                    // tenth is added so the drawn offset never falls short.
                    if (renderOffset < i_offsetPair.RenderOffset)
                    {
                        renderOffset = Math.Ceiling(i_offsetPair.RenderOffset * 10 + 1) / 10;
                    }

                    // Negated because content moves up as the offset grows;
                    // GetActualVerticalOffset reads this back, so later page steps start from the
                    // rounded position.
                    this.m_transform.Y = -renderOffset;
                    // Remeasuring makes MeasureOverride run the commands and update scroll info
                    // again with the new offset.
                    this.InvalidateMeasure();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".setVerticalOffset");
            }
        }

        /// <summary>
        /// 垂直オフセットの値を調整します。
        /// </summary>
        /// <param name="i_oldExtentHeight">変化前のExtentHeight</param>
        /// <param name="i_oldViewportHeight">変化前のViewportHeight</param>
        private void roundVerticalOffset(double i_oldExtentHeight, double i_oldViewportHeight)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".roundVerticalOffset",
                    "Argument1 = {0} : Argument2 = {1}", i_oldExtentHeight, i_oldViewportHeight);

                bool isExecute = false;
                // Acts only when the viewport's bottom edge lies beyond the content, e.g. extent
                // 2000, viewport 600 and offset 1600 reach 2200.
                if (this.ExtentHeight < this.ViewportHeight + this.VerticalOffset)
                {
                    // Content still taller than the viewport is pulled back at once when it fits
                    // horizontally, but when it is also wider only once the horizontal scroll bar
                    // is reported visible.
                    if (this.ViewportHeight < this.ExtentHeight)
                    {
                        if (this.ViewportWidth < this.ExtentWidth)
                        {
                            if (this.isHorizontalScrollBarVisible())
                            {
                                isExecute = true;
                            }
                        }
                        else
                        {
                            isExecute = true;
                        }
                    }
                    else if (this.ExtentHeight < i_oldExtentHeight)
                    {
                        // Content that now fits vertically is pulled back when the extent shrank
                        // or, below, when the viewport grew, both judged against a nonzero earlier
                        // value from updateScrollInfo.
                        isExecute = true;
                    }
                    else if (0 < i_oldViewportHeight && i_oldViewportHeight < this.ViewportHeight)
                    {
                        isExecute = true;
                    }
                }

                if (isExecute)
                {
                    // The largest offset is used as a render offset (true), so it becomes 0 when
                    // the content fits and, in SinglePage mode, is bound to the row at that
                    // position; e.g. 2000 - 600 gives 1400.
                    double maxVerticalOffset = this.ExtentHeight - this.ViewportHeight;
                    CDtOffsetPair offsetPair = this.createVerticalOffsetPair(maxVerticalOffset, true);
                    this.setVerticalOffset(offsetPair);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".roundVerticalOffset");
            }
        }

        /// <summary>
        /// 水平オフセットの値を調整します。
        /// </summary>
        /// <param name="i_oldExtentWidth">変化前のExtentWidth</param>
        /// <param name="i_oldViewportWidth">変化前のViewportWidth</param>
        private void roundHorizontalOffset(double i_oldExtentWidth, double i_oldViewportWidth)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".roundHorizontalOffset",
                    "Argument1 = {0} : Argument2 = {1}", i_oldExtentWidth, i_oldViewportWidth);

                bool isExecute = false;
                // Mirror of roundVerticalOffset for widths, requiring the vertical scroll bar to
                // be visible when content overflows in both directions.
                if (this.ExtentWidth < this.ViewportWidth + this.HorizontalOffset)
                {
                    if (this.ViewportWidth < this.ExtentWidth)
                    {
                        if (this.ViewportHeight < this.ExtentHeight)
                        {
                            if (this.isVerticalScrollBarVisible())
                            {
                                isExecute = true;
                            }
                        }
                        else
                        {
                            isExecute = true;
                        }
                    }
                    else if (this.ExtentWidth < i_oldExtentWidth)
                    {
                        isExecute = true;
                    }
                    else if (0 < i_oldViewportWidth && i_oldViewportWidth < this.ViewportWidth)
                    {
                        isExecute = true;
                    }
                }

                if (isExecute)
                {
                    // SetHorizontalOffset turns this maximum into the largest double just below
                    // it, or into 0 when the content fits.
                    double maxHorizontalOffset = this.ExtentWidth - this.ViewportWidth;
                    this.SetHorizontalOffset(maxHorizontalOffset);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".roundHorizontalOffset");
            }
        }

        /// <summary>
        /// ビューポート縦幅がエクスステント縦幅より小さく、コンテンツ単位でスクロールしているとき、垂直方向スクロールバーは表示されているか。
        /// </summary>
        /// <returns>表示されているときは、true。</returns>
        private bool isVerticalScrollBarVisible()
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".isVerticalScrollBarVisible");

                // False without an owner, when the owner does not scroll by content, or when the
                // content fits; otherwise it follows the owner's computed vertical scroll bar
                // visibility.
                if (this.ScrollOwner != null && this.ScrollOwner.CanContentScroll)
                {
                    if (this.ViewportHeight < this.ExtentHeight)
                    {
                        if (this.ScrollOwner.ComputedVerticalScrollBarVisibility.Equals(Visibility.Visible))
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".isVerticalScrollBarVisible",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ビューポート横幅がエクスステント横幅より小さく、コンテンツ単位でスクロールしているとき、水平方向スクロールバーは表示されているか。
        /// </summary>
        /// <returns>表示されているときは、true。</returns>
        private bool isHorizontalScrollBarVisible()
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".isHorizontalScrollBarVisible");

                // Same checks as isVerticalScrollBarVisible, applied to widths and the horizontal
                // bar.
                if (this.ScrollOwner != null && this.ScrollOwner.CanContentScroll)
                {
                    if (this.ViewportWidth < this.ExtentWidth)
                    {
                        if (this.ScrollOwner.ComputedHorizontalScrollBarVisibility.Equals(Visibility.Visible))
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".isHorizontalScrollBarVisible",
                    "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region ネストしたクラス

        /// <summary>
        /// Holds one vertical position in two coordinate systems: ScrollBarOffset becomes
        /// VerticalOffset for the ScrollViewer and RenderOffset becomes the negated transform Y;
        /// outside SinglePage mode they match except at the end of the range.
        /// </summary>
        private class CDtOffsetPair
        {
            internal double ScrollBarOffset { get; set; }
            internal double RenderOffset { get; set; }

            /// <summary>
            /// Leaves both offsets at 0.
            /// </summary>
            internal CDtOffsetPair()
            {
            }

            internal CDtOffsetPair(double i_scrollBarOffset, double i_renderOffset)
            {
                this.ScrollBarOffset = i_scrollBarOffset;
                this.RenderOffset = i_renderOffset;
            }

            /// <summary>
            /// Text form used in the method-end log entries.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Base: ").Append(base.ToString());
                sb.Append(" ScrollBarOffset: ").Append(this.ScrollBarOffset);
                sb.Append(" RenderOffset: ").Append(this.RenderOffset);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Result of a row hit test: Index -1 with Rect.Empty means no row contained the offset;
        /// Rect is always in content coordinates.
        /// </summary>
        private class CDtIndexRectPair
        {
            internal int Index { get; set; }
            internal Rect Rect { get; set; }

            internal CDtIndexRectPair()
            {
            }

            internal CDtIndexRectPair(int i_index, Rect i_rect)
            {
                this.Index = i_index;
                this.Rect = i_rect;
            }

            /// <summary>
            /// Text form used when getHitRow and getVisibleTopRow log their return value.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Base: ").Append(base.ToString());
                sb.Append(" Index: ").Append(this.Index);
                sb.Append(" Rect: ").Append(this.Rect);
                return sb.ToString();
            }
        }

        #endregion
    }
}
