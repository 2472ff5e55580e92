/*
 * Lets the user drag out a shape annotation and previews it while dragging: rectangle-like types
 * (Highlight, Marker, RectAngle, MaskRectAngle), ellipses or a line. The constructor records the
 * annotation type and copies pen and fill from the settings. AdjustedCursorPoint snaps the cursor
 * while Shift is held, OnRenderPreview draws the shape between DraggingPoint and the adjusted
 * cursor, and GetInsertionPoints supplies the two end points used in place of the feedback
 * rectangle. Drawing waits until DraggingPoint differs from INITIAL_POINT, so it relies on the
 * base tracker recording the drag start.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// 図形注釈の追加操作用のトラッカーのクラスです。
    /// </summary>
    /// <remarks>
    /// <para>
    /// 指定した図形をドラッグ操作で作成します。
    /// </para>
    /// </remarks>
    internal class CDtAddShapeAnnotationTracker : CDtRectTracker, IDtAddAnnotationTracker
    {
        #region プロパティ

        /// <summary>
        /// 追加する注釈の注釈種別を取得します。
        /// </summary>
        /// <value>
        /// 追加する注釈の注釈種別を表す <see cref="AnnotationTypes"/> 値。
        /// </value>
        public AnnotationTypes AddAnnotaionType { get; private set; }

        #endregion

        #region フィールド

        /// <summary>
        /// Shift キー押下時の基準サイズを保持します。
        /// </summary>
        private Size m_baseSizeForFixed = new Size(100.0, 100.0);

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// <see cref="CDtAddShapeAnnotationTracker"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">関連付けるオブジェクト。</param>
        /// <param name="i_settings">注釈の設定内容。</param>
        public CDtAddShapeAnnotationTracker(UIElement i_adornedElement, CDtAbstractAnnotationSettings i_settings)
            : base(i_adornedElement)
        {
            // The type is fixed for the tracker's lifetime and selects both the Shift snapping
            // rule and the drawing in OnRenderPreview.
            this.AddAnnotaionType = i_settings.AnnotationType;
            this.SetDrawerSettings(i_settings);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            // Invariant culture keeps the text identical on every locale; the base description
            // comes first, followed by the annotation type.
            builder.AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", AddAnnotaionType: {0}", this.AddAnnotaionType);
            return builder.ToString();
        }

        /// <summary>
        /// 追加する注釈の描画に用いる色を設定します。
        /// </summary>
        /// <param name="i_settings">注釈の設定内容。</param>
        public void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings)
        {
            // The pen is replaced only when colour, thickness and pattern are all set; a NaN
            // thickness or a missing colour or pattern leaves whatever StrokePen already held.
            if (i_settings.ShapeSettings.LineColor != null && !double.IsNaN(i_settings.ShapeSettings.LineThickness) && i_settings.ShapeSettings.LinePattern != null)
            {
                // The colour is cloned so the opacity change below affects only this preview, not
                // the brush held by the settings.
                var pen = CDtAnnotationDrawer.GetLinePen(
                    i_settings.ShapeSettings.LineColor.CloneCurrentValue(),
                    i_settings.ShapeSettings.LineThickness,
                    i_settings.ShapeSettings.LinePattern);
                this.StrokePen = pen;
                // A frozen brush can't be modified, so opacity is applied only to an unfrozen one;
                // a frozen brush is drawn at its own opacity.
                if (!this.StrokePen.Brush.IsFrozen)
                {
                    this.StrokePen.Brush.Opacity = i_settings.ColorOpacity;
                }
            }

            // Without a fill colour FillBrush keeps its previous value.
            if (i_settings.ShapeSettings.FillColor != null)
            {
                this.FillBrush = i_settings.ShapeSettings.FillColor.CloneCurrentValue();
                if (!this.FillBrush.IsFrozen)
                {
                    this.FillBrush.Opacity = i_settings.ColorOpacity;
                }
            }
        }

        /// <summary>
        /// 変更フィードバック矩形の代わりの線で使用する座標リストを取得します。
        /// </summary>
        /// <returns>変更フィードバック矩形の代わりの線で使用する座標リスト。</returns>
        public PointCollection GetInsertionPoints()
        {
            Point point = this.CurrentPoint;
            // A drag shorter than 2 in both axes counts as a click and gets a default size; e.g.
            // DraggingPoint (100,100) and CurrentPoint (101,100) give the points (100,100) and
            // (116,116).
            if (Math.Max(Math.Abs(point.X - this.DraggingPoint.X), Math.Abs(point.Y - this.DraggingPoint.Y)) < 2.0)
            {
                const double InsertSize = 16;
                point = Point.Add(this.DraggingPoint, new Vector(InsertSize, InsertSize));
            }

            return new PointCollection
            {
                this.DraggingPoint,
                point
            };
        }

        /// <summary>
        /// 調整されたカーソルの位置を取得します。
        /// </summary>
        /// <param name="i_cursorPoint">調整対象のカーソルの位置。</param>
        /// <param name="i_viewSize">トラッキングの基準値となる View のサイズ。</param>
        /// <returns>調整されたカーソルの位置。</returns>
        protected override Point AdjustedCursorPoint(Point i_cursorPoint, Size i_viewSize)
        {
            // The base adjustment runs first; the Shift rules below only refine its result, and
            // only after a drag start has been recorded.
            Point calculatedPoint = base.AdjustedCursorPoint(i_cursorPoint, i_viewSize);

            if (this.AddAnnotaionType == AnnotationTypes.Line)
            {
                // 線注釈の場合、直線に吸着させる
                if (!INITIAL_POINT.Equals(this.DraggingPoint) && this.ModifiersKey.HasFlag(ModifierKeys.Shift))
                {
                    var fixedBeginningPoint = this.DraggingPoint;

                    // Snapping works on the angle from the drag start to the cursor as returned by
                    // GetLineAngle, in degrees.
                    var angle = CDtPDFModelCommon.GetLineAngle(fixedBeginningPoint, calculatedPoint);

                    // Rounds to the nearest multiple of 45: for 30 degrees the floor gives 0 and
                    // (30 + 360) % 45 = 30 exceeds 22.5, so the line snaps to 45; for 10 degrees
                    // the remainder is 10 and it stays at 0. Adding 360 keeps the remainder
                    // non-negative for angles down to -360.
                    var fixedAngle = 45.0 * Math.Floor(angle / 45.0);

                    if (22.5 < ((angle + 360.0) % 45.0))
                    {
                        fixedAngle += 45.0;
                    }

                    // Rotating the cursor about the start point by the difference (15 degrees in
                    // the 30 degree example) moves it onto the snapped direction while keeping its
                    // distance from the start.
                    var rotateMatrix = new Matrix();
                    var rotateAngle = (fixedAngle - angle) % 360.0;
                    rotateMatrix.RotateAt(rotateAngle, fixedBeginningPoint.X, fixedBeginningPoint.Y);
                    var rotatedPoint = rotateMatrix.Transform(calculatedPoint);

                    // The tangent of the snapped angle serves as the slope of the snapped line
                    // when moving an out-of-view point back onto a view edge.
                    var degree = Math.Tan(fixedAngle * Math.PI / 180.0);
                    // A rotated point left or right of the view is moved along that slope to x = 0
                    // or x = view width.
                    if (rotatedPoint.X < 0.0)
                    {
                        rotatedPoint.X = 0.0;
                        rotatedPoint.Y = fixedBeginningPoint.Y - degree * fixedBeginningPoint.X;
                    }
                    else if (i_viewSize.Width < rotatedPoint.X)
                    {
                        rotatedPoint.X = i_viewSize.Width;
                        rotatedPoint.Y = fixedBeginningPoint.Y + degree * (i_viewSize.Width - fixedBeginningPoint.X);
                    }

                    // The vertical check runs after the horizontal one, so a point still above or
                    // below the view ends on the top or bottom edge, with x derived from the same
                    // slope.
                    if (rotatedPoint.Y < 0.0)
                    {
                        rotatedPoint.X = fixedBeginningPoint.X - (fixedBeginningPoint.Y / degree);
                        rotatedPoint.Y = 0.0;
                    }
                    else if (i_viewSize.Height < rotatedPoint.Y)
                    {
                        rotatedPoint.X = fixedBeginningPoint.X + ((i_viewSize.Height - fixedBeginningPoint.Y) / degree);
                        rotatedPoint.Y = i_viewSize.Height;
                    }

                    calculatedPoint = rotatedPoint;
                }
            }
            else if (!INITIAL_POINT.Equals(this.DraggingPoint) && this.ModifiersKey.HasFlag(ModifierKeys.Shift))
            {
                // 基準サイズの縦横比を保つように座標を補正する
                var beginningPoint = this.DraggingPoint;
                // Fits the largest box with the base size's aspect ratio inside the dragged box,
                // keeping the drag direction. With the 100 by 100 base size, start (0,0) and
                // cursor (50,30) first give height 50 for width 50; since 30 is smaller, height
                // and width become 30 and the point (30,30). Cursor (20,60) keeps width 20 and
                // gives (20,20).
                var deltaX = Math.Abs(beginningPoint.X - calculatedPoint.X);
                var deltaY = Math.Abs(beginningPoint.Y - calculatedPoint.Y);
                var widthOriginal = deltaX;
                var heightOriginal = widthOriginal * this.m_baseSizeForFixed.Height / this.m_baseSizeForFixed.Width;
                if (deltaY < heightOriginal)
                {
                    heightOriginal = deltaY;
                    widthOriginal = heightOriginal * this.m_baseSizeForFixed.Width / this.m_baseSizeForFixed.Height;
                    // Only the coordinate that shrinks is rewritten, on the same side of the start
                    // point as the cursor.
                    if (beginningPoint.X < calculatedPoint.X)
                    {
                        calculatedPoint.X = beginningPoint.X + widthOriginal;
                    }
                    else
                    {
                        calculatedPoint.X = beginningPoint.X - widthOriginal;
                    }
                }
                else if (beginningPoint.Y < calculatedPoint.Y)
                {
                    calculatedPoint.Y = beginningPoint.Y + heightOriginal;
                }
                else
                {
                    calculatedPoint.Y = beginningPoint.Y - heightOriginal;
                }
            }

            return calculatedPoint;
        }

        /// <summary>
        /// 追加操作中のオブジェクトの描画時に呼び出されます。
        /// </summary>
        /// <param name="i_drawingContext">描画に使用する <see cref="DrawingContext"/> オブジェクト。</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            if (i_drawingContext != null)
            {
                // Nothing is drawn, not even the base preview, until a drag start has been
                // recorded.
                if (!INITIAL_POINT.Equals(this.DraggingPoint))
                {
                    var viewSize = this.GetTrackingViewSize();
                    var point = this.GetCursorPoint();
                    // The same adjustment as during tracking is applied, so the preview follows
                    // the Shift snapping.
                    var calculatedPoint = this.AdjustedCursorPoint(point, viewSize);

                    // Building the Rect from two corners normalizes it, so dragging up or left
                    // still yields a positive width and height.
                    Rect rect = new Rect(this.DraggingPoint, calculatedPoint);

                    Drawing drawing = null;
                    switch (this.AddAnnotaionType)
                    {
                        case AnnotationTypes.Highlight:
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.MaskRectAngle:
                            if (!rect.IsEmpty)
                            {
                                // The shape is built at the origin with the rect size and moved
                                // into place by the translate transform.
                                drawing = CDtAnnotationDrawer.GetRectangleAnnotationDrawing(
                                    this.StrokePen,
                                    null,
                                    this.FillBrush,
                                    new Rect(0, 0, rect.Width, rect.Height),
                                    new TranslateTransform(rect.X, rect.Y));
                            }

                            break;

                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.MaskEllipse:
                            if (!rect.IsEmpty)
                            {
                                drawing = CDtAnnotationDrawer.GetEllipseAnnotationDrawing(
                                    this.StrokePen,
                                    null,
                                    this.FillBrush,
                                    new Rect(0, 0, rect.Width, rect.Height),
                                    new TranslateTransform(rect.X, rect.Y));
                            }

                            break;

                        // The line runs from the drag start to CurrentPoint with no line end
                        // decorations.
                        case AnnotationTypes.Line:
                            drawing = CDtAnnotationDrawer.GetLineAnnotationDrawing(
                                this.StrokePen,
                                null,
                                this.FillBrush,
                                this.DraggingPoint,
                                LineEndTypes.None,
                                null,
                                this.CurrentPoint,
                                LineEndTypes.None,
                                null);
                            break;

                        // 現行サポート図形のみ描画対象とする
                        default:
                            // なにもしない
                            break;
                    }

                    // Types outside the listed cases leave drawing null, so only the base preview
                    // is drawn.
                    if (drawing != null)
                    {
                        // The clip keeps the shape inside MaskRectangle; Pop removes it so the
                        // base preview below is not clipped by it.
                        i_drawingContext.PushClip(this.MaskRectangle);
                        i_drawingContext.DrawDrawing(drawing);
                        i_drawingContext.Pop();
                    }

                    // The base preview is drawn after the shape, so it appears on top.
                    base.OnRenderPreview(i_drawingContext);
                }
            }
        }

        #endregion
    }
}
