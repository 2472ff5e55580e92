/*
 * Draws one insertion-mark line over the element it adorns. A caller passes an item's rectangle
 * and a side to SetInsertMark. SetInsertMark asks GetInsertMarkRect for a zero-thickness rectangle
 * along that side and copies its corners into the InsertLine geometry. WPF then calls OnRender,
 * which draws that geometry with RenderBrush and RenderPen. The geometry object is created once in
 * the constructor and afterwards only its end points change, so the line sits at the origin until
 * SetInsertMark is first called.
 */
using System.Runtime.CompilerServices;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtDirection = Selnevel.elroVo.Editor.Binder.Editor.DtDirection;
    /// <summary>
    /// 挿入マークを表示するアドーナ
    /// </summary>
    internal class CDtPreviewInsertLineAdorner : Adorner
    {
        /// <summary>
        /// アドーナのレンダリングに使用するブラシを取得、または設定します。
        /// </summary>
        public Brush RenderBrush
        {
            get
            {
                // Returns the RenderBrushProperty value, which is null by default under its
                // metadata; with a null brush DrawGeometry fills nothing.
                return (Brush)GetValue(RenderBrushProperty);
            }
            set
            {
                // Storing through SetValue lets the AffectsRender metadata invalidate this
                // adorner's rendering, so a new brush is redrawn without an explicit call.
                SetValue(RenderBrushProperty, value);
            }
        }
        /// <summary>
        /// アドーナの縁に使用する Pen を取得、または設定します。
        /// </summary>
        /// <remarks>
        /// このプロパティは、挿入ロケーション アドーナを表す線を描くために使用される Pen を表します。
        /// </remarks>
        public Pen RenderPen
        {
            get
            {
                // Defaults to null; with a null pen DrawGeometry strokes nothing, and a line
                // encloses no area, so the mark then stays invisible whatever the brush.
                return (Pen)GetValue(RenderPenProperty);
            }
            set
            {
                // Also goes through SetValue, so a new pen triggers a redraw through the
                // AffectsRender metadata.
                SetValue(RenderPenProperty, value);
            }
        }

        /// <summary>
        /// 挿入マークを表す線
        /// </summary>
        protected LineGeometry InsertLine { get; set; }

        // Using a DependencyProperty as the backing store for RenderBrush.  This enables animation, styling, binding, etc...
        /// <summary>
        /// RenderBrushプロパティ
        /// </summary>
        public static readonly DependencyProperty RenderBrushProperty =
            DependencyProperty.Register("RenderBrush", typeof(Brush), typeof(CDtPreviewInsertLineAdorner), new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));

        // Using a DependencyProperty as the backing store for RenderPen.  This enables animation, styling, binding, etc...

        /// <summary>
        /// RenderPenプロパティ
        /// </summary>
        public static readonly DependencyProperty RenderPenProperty =
        DependencyProperty.Register("RenderPen", typeof(Pen), typeof(CDtPreviewInsertLineAdorner), new FrameworkPropertyMetadata((Pen)null, FrameworkPropertyMetadataOptions.AffectsRender));

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_adornedElement">アドーナを表示する対象となるUIElement</param>
        public CDtPreviewInsertLineAdorner(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            // The try/finally pairs the start and end log entries, so the end entry is written
            // even if initialization throws.
            try
            {
                // ログ
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // 挿入マークを表す線を初期化
                this.IsHitTestVisible = false;
                // Hit testing is switched off just above so the adorner does not intercept mouse
                // or drag input meant for the elements beneath it; the new LineGeometry has both
                // points at (0,0).
                InsertLine = new LineGeometry();
            }
            finally
            {
                // ログ
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region オーバーライド可能メソッド
        /// <summary>
        /// このアドーナのレンダリングパスを実行するときに、このアドーナの内容を描画コンテキストに描画します。
        /// </summary>
        /// <param name="drawingContext">レンダリング中の描画コンテキスト。</param>
        /// <exception cref="System.ArgumentNullException">drawingContextがnull</exception>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Only draws InsertLine in its current state and computes nothing; the position comes
            // entirely from the last SetInsertMark call.
            try
            {
                // ログ
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // 引数検査
                if (null == drawingContext)
                {
                    // A null context is rejected before drawing; the finally block still writes
                    // the end log entry as the exception leaves.
                    throw new ArgumentNullException("drawingContext");
                }

                // 挿入マークを表す線を描画 
                drawingContext.DrawGeometry(RenderBrush, RenderPen, InsertLine);
            }
            finally
            {
                // ログ
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトを表す文字列を返却する参照型の string です。
        /// </summary>
        /// <returns>オブジェクトを表す文字列を返します。</returns>
        public override string ToString()
        {
            // Reports only the base adorner's text, prefixed with "Base:", and none of the line's
            // state.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region staticメソッド

        /// <summary>
        /// 挿入マーク表示位置を示す矩形を計算します
        /// </summary>
        /// <param name="i_rect">挿入マークを表示する項目の位置と大きさを表す矩形</param>
        /// <param name="i_direction">挿入マークを表示する方向</param>
        /// <returns>挿入マーク表示位置を示す矩形</returns>
        /// <exception cref="System.ArgumentException">i_rectが空(Empty)</exception>
        /// <remarks>
        /// この関数は、挿入マークの表示位置と大きさだけを計算して返します。
        /// 指定した項目に挿入マークを表示する場合、SetInsertMarkを使用して下さい。
        /// </remarks>
        public static Rect GetInsertMarkRect(Rect i_rect, DtDirection i_direction)
        {
            // Every path that reaches the return assigns rect, and the empty-argument path throws,
            // so this initial value is not what callers get back.
            Rect rect = Rect.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", typeof(CDtPreviewInsertLineAdorner).Name, Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName()));     // ログ

                // 引数検査
                if (i_rect.IsEmpty)
                {
                    // Rect.IsEmpty is true only for Rect.Empty; a zero-width or zero-height
                    // rectangle passes this check and simply yields a shorter or zero-length line.
                    ArgumentException exception = new ArgumentException("矩形指定が不正", "i_rect");
                    CDtDefines.Logger.LogError("{0}", exception.Message);             // ログ
                    // The message is logged before throwing, so the failure is recorded even if a
                    // caller catches the exception.
                    throw exception;
                }

                // 位置と大きさ
                Point location = i_rect.TopLeft;
                Size size = i_rect.Size;

                // 挿入線の始点と終点
                Point start = default(Point);
                // Both points start at (0,0); if i_direction matches none of the four cases they
                // stay there and the result is a zero-size rectangle at the origin.
                Point end = default(Point);

                // 挿入位置で場合わけ
                switch (i_direction)
                {
                    // 右端
                    case DtDirection.Right:
                        // Example for i_rect at (10,20) sized 100x50: Right gives start (110,20)
                        // and end (110,70), so the returned rectangle is x 110, y 20, width 0,
                        // height 50.
                        start = new Point(location.X + size.Width, location.Y);
                        end = new Point(location.X + size.Width, location.Y + size.Height);
                        break;

                    // 左端
                    case DtDirection.Left:
                        start = new Point(location.X, location.Y);
                        end = new Point(location.X, location.Y + size.Height);
                        break;

                    // 上端
                    case DtDirection.Top:
                        start = new Point(location.X, location.Y);
                        end = new Point(location.X + size.Width, location.Y);
                        break;

                    // 下端
                    case DtDirection.Bottom:
                        // For the same input Bottom gives (10,70) to (110,70), a rectangle of
                        // width 100 and height 0; Rect(Point, Point) normalizes its corners, so
                        // point order does not matter.
                        start = new Point(location.X, location.Y + size.Height);
                        end = new Point(location.X + size.Width, location.Y + size.Height);
                        break;
                }

                // 挿入マークを表示する矩形を作成
                rect = new Rect(start, end);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", typeof(CDtPreviewInsertLineAdorner).Name, Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName()));           // ログ
            }

            return rect;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 挿入マークを設定します
        /// </summary>
        /// <param name="i_rect">挿入マークを表示する項目の位置と大きさを表す矩形</param>
        /// <param name="i_direction">挿入マークを表示する方向</param>
        /// <exception cref="System.ArgumentException">i_rectが空(Empty)</exception>
        public void SetInsertMark(Rect i_rect, DtDirection i_direction)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());     // ログ

                // 引数検査
                if (i_rect.IsEmpty)
                {
                    // The argument is checked here as well, so an empty rectangle throws before
                    // InsertLine is touched and the previous mark stays in place.
                    ArgumentException exception = new ArgumentException("矩形指定が不正", "i_rect");
                    CDtDefines.Logger.LogError("{0}", exception.Message);             // ログ
                    throw exception;
                }

                // 挿入マーク表示位置を示す矩形を取得
                Rect rect = GetInsertMarkRect(i_rect, i_direction);

                // 挿入位置で場合わけ
                switch (i_direction)
                {
                    // 挿入位置が上下の場合は水平線で表示
                    case DtDirection.Top:
                    case DtDirection.Bottom:
                        // Top and Bottom rectangles have zero height, so TopLeft to TopRight
                        // traces the horizontal edge, e.g. (10,70) to (110,70) for the Bottom
                        // example; the points go into the existing InsertLine object, not a new
                        // geometry.
                        InsertLine.StartPoint = rect.TopLeft;
                        InsertLine.EndPoint = rect.TopRight;
                        break;

                    // 挿入位置が左右の場合は垂直線で表示
                    default:
                        // Left, Right and any unmatched value land here; their rectangles have
                        // zero width, so TopLeft to BottomLeft traces the vertical edge, e.g.
                        // (110,20) to (110,70) for Right, while an unmatched direction puts both
                        // points at the origin.
                        InsertLine.StartPoint = rect.TopLeft;
                        InsertLine.EndPoint = rect.BottomLeft;
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());           // ログ
            }
        }
        #endregion
    }

}
