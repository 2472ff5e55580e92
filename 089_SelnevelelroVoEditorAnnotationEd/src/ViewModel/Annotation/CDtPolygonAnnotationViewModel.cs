/*
 * Keeps a polygon annotation's vertices as offsets from the annotation's X/Y origin, runs
 * interactive resize sessions on them, and rebuilds the WPF Drawing shown for the shape. The
 * constructor turns the absolute vertex positions from the shape settings into those offsets.
 * StartResize takes a snapshot. During a drag, ResizeAnnotation is called repeatedly: it applies
 * the box resize or the single-vertex move, then shifts or rescales every vertex so the polygon
 * follows the new bounds, and redraws. CancelResize restores the snapshot. The inherited
 * m_before*, m_resizableArea and IsResizing fields and VertexPoints are shared by these steps, so
 * StartResize must run before the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// ポリゴンアノテーションのビューモデルクラスです。
    /// このクラスは継承できません。
    /// </summary>
    internal sealed class CDtPolygonAnnotationViewModel : CDtShapeAnnotationViewModel
    {
        /// <summary>線の結合が滑らかかどうかのフラグ</summary>
        private bool m_isSmoothJoin;
        /// <summary>事前の頂点座標</summary>
        private IList<CDtPointData> m_beforeVertexPoints;
        /// <summary>頂点座標</summary>
        private ObservableCollection<CDtPointData> _vertexPoints;

        /// <summary>
        /// このアノテーションの頂点座標を取得します。
        /// </summary>
        public ObservableCollection<CDtPointData> VertexPoints
        {
            get
            {
                // The collection is replaced element by element and never reassigned after
                // construction, so bindings to it keep seeing the same instance.
                return _vertexPoints;
            }
        }

        /// <summary>http://en.wikipedia.org/wiki/Miter_limit</summary>
        private double m_miterLimit = 10.0;

        /// <summary>
        /// Private constructor added to avoid creation of ViewModel class without given parameter.
        /// </summary>
        private CDtPolygonAnnotationViewModel()
        {
        }

        /// <summary>
        /// CDtPolygonAnnotationViewModelのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_information">アノテーションの情報</param>
        internal CDtPolygonAnnotationViewModel(CDtShapeAnnotationDrawingInfo i_information)
            : base(i_information)
        {
            try
            {
                // The log entry is written before any work, and the finally block always writes
                // the matching end entry, even if conversion throws.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_information);

                _vertexPoints = new ObservableCollection<CDtPointData>();
                // With no vertex positions in the settings, the polygon starts with an empty
                // vertex list.
                if (i_information.ShapeSettings.VerticesPositions != null)
                {
                    // Each vertex keeps its list index as its id, so the ids match the zero-based
                    // handle ids used by ResizeVertex.
                    for (int i = 0; i < i_information.ShapeSettings.VerticesPositions.Count; i++)
                    {
                        // Vertices are stored relative to the annotation origin; for example an
                        // absolute (110, 60) with X = 100 and Y = 50 is stored as (10, 10).
                        var vertexPoint = new CDtPointData(i, i_information.ShapeSettings.VerticesPositions[i].X - X, i_information.ShapeSettings.VerticesPositions[i].Y - Y);
                        _vertexPoints.Add(vertexPoint);
                    }
                }

                // Smooth joining is always on after construction, so createPolygonDrawingData
                // gives the pen miter joins.
                m_isSmoothJoin = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このオブジェクトを文字列オブジェクトで返します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Formatted with the current culture; the vertex collection is passed as a single
            // argument.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}, VertexPoints: {1} ", base.ToString(), VertexPoints);
        }

        /// <summary>
        /// アノテーション図形のサイズ変更の開始を処理します。
        /// </summary>
        /// <param name="i_resizableArea">図形のサイズ変更を行っても良い領域</param>
        internal override void StartResize(Rect i_resizableArea)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPolygonAnnotationViewModel.StartResize", "Argument1 = {0}", i_resizableArea);

                // A non-resizable annotation takes no snapshot, and the later resize calls also do
                // nothing for it.
                if (IsResizable)
                {
                    this.m_beforeX = X;
                    this.m_beforeY = Y;
                    this.m_beforeWidth = Width;
                    this.m_beforeHeight = Height;
                    // ToList makes a separate list, and resize code replaces vertex items instead
                    // of changing them, so this list still holds the pre-drag vertices that
                    // CancelResize writes back.
                    this.m_beforeVertexPoints = VertexPoints.ToList();
                    this.m_resizableArea = i_resizableArea;

                    // Redraws in resize mode right away, so the shape switches to its resize look
                    // before the pointer moves.
                    UpdateRenderData(DtRenderMode.ResizeMode);
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPolygonAnnotationViewModel.StartResize");
            }
        }

        /// <summary>
        /// アノテーション図形のサイズ変更を処理します。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向の変化量</param>
        /// <param name="i_verticalChange">垂直方向の変化量</param>
        /// <param name="i_resizingHandle">アノテーション図形上のサイズ変更ハンドル</param>
        /// <param name="i_isShiftKeyDown">シフトキーが押されているかどうかのフラグ</param>
        internal override void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, bool i_isShiftKeyDown)
        {
            // Box handles never read the vertex id, so Int32.MinValue is passed as a value that is
            // not used; only the Point handle needs a real id.
            ResizeAnnotation(i_horizontalChange, i_verticalChange, i_resizingHandle, Int32.MinValue, i_isShiftKeyDown);
        }

        /// <summary>
        /// アノテーション図形のサイズ変更を処理します。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向の変化量</param>
        /// <param name="i_verticalChange">垂直方向の変化量</param>
        /// <param name="i_resizingHandle">アノテーション図形上のサイズ変更ハンドル</param>
        /// <param name="i_resizingHandleId">アノテーション図形上のサイズ変更ハンドルID(0オリジン)</param>
        /// <param name="i_isShiftKeyDown">シフトキーが押されているかどうかのフラグ</param>
        internal void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, int i_resizingHandleId, bool i_isShiftKeyDown)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPolygonAnnotationViewModel.ResizeAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_resizingHandleId, i_isShiftKeyDown);

                if (IsResizable)
                {
                    // The allowed area is worked out only on the first call of a drag; IsResizing,
                    // set just below, makes later calls reuse it.
                    if (!IsResizing)
                    {
                        // 単に右上、右下、左上、左下のサイズ変更の場合
                        if (i_resizingHandle != DtResizeHandleType.Point)
                        {
                            // 1) 領域を取得（配置中のモードだけ動くため）
                            m_resizableArea = GetResizableArea(m_resizableArea, GetMovingViewRect(), i_resizingHandle, m_drawingInfo.MinimumAnnotationSize);
                        }
                        // 頂点の場合
                        else
                        {
                            // The dragged vertex is turned into page coordinates and added to the
                            // area, so the area contains the vertex's current position and the
                            // clamp in ResizeVertex does not pull it back at the first step.
                            Point vertexPoint = new Point(X + VertexPoints[i_resizingHandleId].X, Y + VertexPoints[i_resizingHandleId].Y);
                            m_resizableArea.Union(vertexPoint);
                        }
                    }

                    // Set for every handle type, even one the switch ignores, so the area above is
                    // not recomputed on later calls of this drag.
                    IsResizing = true;
                    var isUpdate = false;

                    // Position and size before the change are kept so the vertex step below can
                    // tell whether the box grew, shrank or moved.
                    var beforeX = X;
                    var beforeY = Y;
                    var beforeWidth = Width;
                    var beforeHeight = Height;
                    switch (i_resizingHandle)
                    {
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.RightBottom:
                            // Aspect ratio is kept only with Shift held and a rotation whose
                            // floored angle is a multiple of 90; for example 180.7 floors to 180
                            // and qualifies, while 45 does not.
                            if ((Math.Floor(m_drawingInfo.RotateAngle) % 90) == 0 && i_isShiftKeyDown)
                            {
                                ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            }
                            else
                            {
                                // 角を掴んでリサイズする場合は角毎に特殊処理
                                Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            }
                            // Only the handle types listed in this switch mark the render data as
                            // stale; any other handle value changes nothing and causes no redraw.
                            isUpdate = true;
                            break;
                        case DtResizeHandleType.TopCenter:
                        case DtResizeHandleType.LeftCenter:
                        case DtResizeHandleType.BottomCenter:
                        case DtResizeHandleType.RightCenter:
                            // 線を掴んでリサイズする場合は辺ごとに特殊処理
                            Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            isUpdate = true;
                            break;
                        case DtResizeHandleType.Point:
                            // 頂点ごとに特殊処理
                            ResizeVertex(i_horizontalChange, i_verticalChange, i_resizingHandleId, m_resizableArea);
                            isUpdate = true;
                            break;
                    }

                    var afterRect = new Rect(X, Y, Width, Height);
                    // Vertices are adjusted only when the box size changed; if a step is clamped
                    // to no change, they stay as they are.
                    if (!beforeWidth.Equals(afterRect.Width) || !beforeHeight.Equals(afterRect.Height))
                    {
                        // Two matrices undo and reapply the annotation's rotation, so the work can
                        // be done along the shape's own axes.
                        var orgRotateMatrix = new Matrix();
                        orgRotateMatrix.Rotate(m_drawingInfo.RotateAngle);
                        var rotateMatrix = new Matrix();
                        rotateMatrix.Rotate(-m_drawingInfo.RotateAngle);

                        // diff is the size change along each axis, for example 20 when the width
                        // goes from 100 to 120.
                        var diff = new Vector(afterRect.Width - beforeWidth, afterRect.Height - beforeHeight);

                        // 頂点に配置時のビュー回転を考慮する
                        if (i_resizingHandle != DtResizeHandleType.Point)
                        {
                            // For box handles every vertex moves in proportion to its place in the
                            // old box: at angle 0 a vertex at x = 50 in a 100-wide box gets ratio
                            // 0.5, and a 20-unit width gain moves it to x = 60.
                            for (int i = 0; i < VertexPoints.Count; i++)
                            {
                                var orgRotatedPoint = rotateMatrix.Transform(new Point(this.VertexPoints[i].X, this.VertexPoints[i].Y));

                                // 変化前の大きさに対する割合
                                var ratioX = orgRotatedPoint.X / beforeWidth;
                                // The ratios divide by the size before the change, so vertices on
                                // the fixed side (ratio 0) stay put and those on the far edge
                                // (ratio 1) move by the full change.
                                var ratioY = orgRotatedPoint.Y / beforeHeight;

                                // ２点からの相対位置
                                var diffVec = orgRotateMatrix.Transform(new Vector(diff.X * ratioX, diff.Y * ratioY));

                                // 変化後の座標を求める
                                orgRotatedPoint = Point.Add(orgRotatedPoint, diffVec);
                                // A new CDtPointData is stored instead of changing the old one,
                                // which keeps the items held by the StartResize snapshot
                                // unchanged.
                                VertexPoints[i] = new CDtPointData(i, orgRotatedPoint.X, orgRotatedPoint.Y);
                            }
                        } // 頂点リサイズ
                        else
                        {
                            // 左が動いた場合
                            if (!beforeX.Equals(afterRect.X))
                            {
                                for (int i = 0; i < VertexPoints.Count; i++)
                                {
                                    var orgRotatedPoint = rotateMatrix.Transform(new Point(this.VertexPoints[i].X, this.VertexPoints[i].Y));

                                    // The horizontal shift is rotated by the annotation angle
                                    // before it is added.
                                    var targetVec = orgRotateMatrix.Transform(new Vector(diff.X, 0));
                                    orgRotatedPoint = Point.Add(orgRotatedPoint, targetVec);
                                    VertexPoints[i] = new CDtPointData(i, orgRotatedPoint.X, orgRotatedPoint.Y);

                                }
                            }
                            // 上が動いた場合
                            if (!beforeY.Equals(afterRect.Y))
                            {
                                for (int i = 0; i < VertexPoints.Count; i++)
                                {
                                    var orgRotatedPoint = rotateMatrix.Transform(new Point(this.VertexPoints[i].X, this.VertexPoints[i].Y));

                                    // Only the vertical size change is used here, so a top move
                                    // does not shift the vertices sideways.
                                    var targetVec = orgRotateMatrix.Transform(new Vector(0, diff.Y));

                                    orgRotatedPoint = Point.Add(orgRotatedPoint, targetVec);
                                    VertexPoints[i] = new CDtPointData(i, orgRotatedPoint.X, orgRotatedPoint.Y);
                                }
                            }
                        } // 変換
                    }

                    // Redrawing once after all vertex updates avoids drawing the shape half
                    // adjusted.
                    if (isUpdate)
                    {
                        UpdateRenderData(DtRenderMode.ResizeMode);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPolygonAnnotationViewModel.ResizeAnnotation");
            }
        }

        /// <summary>
        /// アノテーション図形のサイズ変更をキャンセルします。
        /// </summary>
        internal override void CancelResize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPolygonAnnotationViewModel.CancelResize");

                // Relies on the snapshot from StartResize; all four box values and each vertex are
                // put back.
                if (IsResizable)
                {
                    this.X = this.m_beforeX;
                    this.Y = this.m_beforeY;
                    this.Width = this.m_beforeWidth;
                    this.Height = this.m_beforeHeight;
                    for (int i = 0; i < this.m_beforeVertexPoints.Count; i++)
                    {
                        // Vertices are restored by index from the snapshot, replacing whatever the
                        // drag wrote.
                        this.VertexPoints[i] = this.m_beforeVertexPoints[i];
                    }
                }
                
                // Cleared even for a non-resizable annotation, so the next drag recomputes the
                // allowed area.
                IsResizing = false;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPolygonAnnotationViewModel.CancelResize");
            }
        }

        /// <summary>
        /// ViewModelの描画データを現在のプロパティを基に更新します。
        /// </summary>
        /// <param name="i_renderMode">レンダリングのモード</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPolygonAnnotationViewModel.UpdateRenderData", "Argument1 = {0}", i_renderMode);

                var renderMode = i_renderMode;
                // None means the caller has no preference, so the mode in effect is looked up
                // instead.
                if (DtRenderMode.None.Equals(renderMode))
                {
                    renderMode = GetCurrentRenderMode();
                }

                Drawing drawing = null;
                // If the mode is still None, drawing stays null and RenderDrawing is cleared.
                if (!DtRenderMode.None.Equals(renderMode))
                {
                    var drawingInfo = m_drawingInfo as CDtShapeAnnotationDrawingInfo;
                    if (drawingInfo != null)
                    {
                        // Only the Polygon annotation type gets a drawing; any other type, or
                        // drawing info that is not shape drawing info, leaves RenderDrawing null.
                        switch (m_drawingInfo.AnnotationType)
                        {
                            case PDFModelCommon.AnnotationTypes.Polygon:
                                drawing = createPolygonDrawingData(renderMode, drawingInfo);
                                break;
                        }
                    }
                }

                RenderDrawing = drawing;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPolygonAnnotationViewModel.UpdateRenderData");
            }
        }

        /// <summary>
        /// 頂点を指定値に変更する。
        /// </summary>
        /// <param name="i_horizontalChange">水平方向の変更値</param>
        /// <param name="i_verticalChange">垂直方向の変更値</param>
        /// <param name="i_resizingHandleId">頂点IDを指定。0オリジン</param>
        /// <param name="i_availableRect">頂点をリサイズさせることが出来る領域のクロッピングサイズ</param>
        private void ResizeVertex(double i_horizontalChange, double i_verticalChange, int i_resizingHandleId, Rect i_availableRect)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPolygonAnnotationViewModel.ResizeVertex", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_horizontalChange, i_verticalChange, i_resizingHandleId, i_availableRect);

                if (IsResizable)
                {
                    // Vertices are measured with the annotation's rotation undone, so the bounding
                    // boxes below follow the shape's own axes.
                    Matrix unrotateMatrix = new Matrix();
                    unrotateMatrix.Rotate(-m_drawingInfo.RotateAngle);

                    // This query runs lazily and reads VertexPoints again each time it is
                    // enumerated, so the box built before the vertex change sees old offsets and
                    // the one built after sees the new offset.
                    IEnumerable<Point> originalPoints = VertexPoints.Select(pointData => new
                    {
                        pointData = pointData,
                        point = unrotateMatrix.Transform(new Point(pointData.X, pointData.Y)),
                    }).Select(a => a.point);

                    // First throws InvalidOperationException when there are no vertices, so this
                    // method needs at least one vertex.
                    Point pointOfFirstElement = originalPoints.First();
                    // The box starts as a zero-size rectangle at the first vertex and grows by
                    // union with every point.
                    Rect originalBoundingBox = new Rect(pointOfFirstElement, new Size());
                    foreach (Point piece in originalPoints)
                    {
                        originalBoundingBox.Union(piece);
                    }

                    var horizontalChange = i_horizontalChange;
                    var verticalChange = i_verticalChange;

                    // The moved vertex is taken to page coordinates, moved by the drag, clamped
                    // into the allowed area, then stored again as an offset from X and Y.
                    Point afterVertexPoint = convertPointToAvailablePoint(new Point(VertexPoints[i_resizingHandleId].X + X + horizontalChange, VertexPoints[i_resizingHandleId].Y + Y + verticalChange), i_availableRect);
                    VertexPoints[i_resizingHandleId] = new CDtPointData(i_resizingHandleId, afterVertexPoint.X - X, afterVertexPoint.Y - Y);

                    // Re-enumerating the lazy query here picks up the vertex just written.
                    Point pointOfFirstResizedElement = originalPoints.First();
                    Rect resizedBoundingBox = new Rect(pointOfFirstResizedElement, new Size());
                    foreach (Point piece in originalPoints)
                    {
                        resizedBoundingBox.Union(piece);
                    }

                    // Width and Height change by exactly the bounding-box growth; for example
                    // dragging a vertex at the right edge of a 50-wide polygon 10 units right
                    // makes Width grow by 10.
                    if (!originalBoundingBox.Size.Equals(resizedBoundingBox.Size))
                    {
                        Width = Width + (resizedBoundingBox.Width - originalBoundingBox.Width);
                        Height = Height + (resizedBoundingBox.Height - originalBoundingBox.Height);
                    }

                    // When the box's origin moves, for example a vertex dragged 5 units left past
                    // the leftmost vertex, X moves by -5 along with a 5-unit Width gain;
                    // ResizeAnnotation then shifts every offset to match.
                    if (!originalBoundingBox.Location.Equals(resizedBoundingBox.Location))
                    {
                        X = X + (resizedBoundingBox.X - originalBoundingBox.X);
                        Y = Y + (resizedBoundingBox.Y - originalBoundingBox.Y);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPolygonAnnotationViewModel.ResizeVertex");
            }
        }

        /// <summary>
        /// ポリゴンアノテーションの描画データを作成します。
        /// </summary>
        /// <param name="i_renderMode">描画モード</param>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>指定された情報からポリゴンアノテーションの描画データを作成して返します。</returns>
        private Drawing createPolygonDrawingData(DtRenderMode i_renderMode, CDtShapeAnnotationDrawingInfo i_drawingInfo)
        {
            Drawing drawing = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPolygonAnnotationViewModel.createPolygonDrawingData", "Argument1 = {0} : Argument2 = {1}", i_renderMode, i_drawingInfo);

                if (!DtRenderMode.None.Equals(i_renderMode) && i_drawingInfo != null)
                {
                    Boolean retVal = true;
                    // Drawing can be skipped only outside the last-edited editor and only in move
                    // mode; in every other case the polygon is drawn.
                    if (!i_drawingInfo.IsLastEditedAnnotationEditor && i_renderMode == DtRenderMode.MoveMode)
                    {
                        PDFModelCommon.LineTypes lineType = i_drawingInfo.ShapeSettings.LineType;
                        // This value of the line type is compared as a raw integer; when it
                        // matches, drawing stays null and the method returns nothing to draw.
                        if ((int)lineType == Int32.MaxValue - 1)
                        {
                            // LineType = None
                            retVal = false;
                        }
                    }

                    if (retVal)
                    {
                        // The pen takes its color, thickness and pattern from the shape settings.
                        Pen pen = Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.CDtAnnotationDrawer.GetLinePen(i_drawingInfo.ShapeSettings.LineColor, i_drawingInfo.ShapeSettings.LineThickness, i_drawingInfo.ShapeSettings.LinePattern);

                        if (m_isSmoothJoin)
                        {
                            // Miter joins give sharp corners, and the miter limit of 10 keeps very
                            // sharp angles from sticking out far past the vertex.
                            pen.LineJoin = PenLineJoin.Miter;
                            pen.MiterLimit = m_miterLimit;
                        }

                        // Rotation of pointCollection is necessary because of the present optimal solution 
                        RotateTransform rt = new RotateTransform(
                        i_drawingInfo.RotateAngle, i_drawingInfo.RotateCenterX, i_drawingInfo.RotateCenterY);
                        // Vertices go in as stored offsets; the rotation is applied separately
                        // through the RotateTransform around the drawing info's rotation center.
                        PointCollection pointCollection = new PointCollection(VertexPoints.Select(a => new Point(a.X, a.Y)));

                        drawing = Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.CDtAnnotationDrawer.GetPolygonAnnotationDrawing(pen, null, i_drawingInfo.ShapeSettings.FillColor, pointCollection, rt, true, m_isSmoothJoin);
                    }
                }
            }
            finally
            {
                // The end log records the returned drawing, which is null whenever a check above
                // skipped creation.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPolygonAnnotationViewModel.createPolygonDrawingData", "Return = {0}", drawing);
            }
            return drawing;
        }

        /// <summary>
        /// リサイズした結果の座標のうち、戻り値の初期値は`new Point(0,0)`で、矩形の内側に収まる場合は、`i_resizedPoint`の値。
        /// 範囲外にはみ出してしまう場合は、矩形の端に沿った座標を返します。
        /// </summary>
        /// <param name="i_resizedPoint">リサイズした結果の座標</param>
        /// <param name="i_availableRect">座標を収める領域</param>
        /// <returns>リサイズ後の座標</returns>
        private static Point convertPointToAvailablePoint(Point i_resizedPoint, Rect i_availableRect)
        {
            Point newPoint = new Point(0, 0);
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPolygonAnnotationViewModel.convertPointToAvailablePoint", "Argument1 = {0} : Argument2 = {1}", i_resizedPoint, i_availableRect);

                newPoint = i_resizedPoint;

                // An empty area turns off clamping and the point is returned as it is.
                if (!i_availableRect.IsEmpty)
                {
                    // Each axis is clamped on its own; for example with area (0, 0, 100, 100) the
                    // point (120, -5) becomes (100, 0).
                    if (i_resizedPoint.X < i_availableRect.X)
                    {
                        newPoint.X = i_availableRect.X;
                    }
                    if (i_resizedPoint.Y < i_availableRect.Y)
                    {
                        newPoint.Y = i_availableRect.Y;
                    }
                    // The Right and Bottom checks compare the original point, so a point inside
                    // the area is never moved.
                    if (i_availableRect.Right < i_resizedPoint.X)
                    {
                        newPoint.X = i_availableRect.Right;
                    }
                    if (i_availableRect.Bottom < i_resizedPoint.Y)
                    {
                        newPoint.Y = i_availableRect.Bottom;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPolygonAnnotationViewModel.convertPointToAvailablePoint", "Return = {0}", newPoint);
            }
            return newPoint;
        }
    }
}
