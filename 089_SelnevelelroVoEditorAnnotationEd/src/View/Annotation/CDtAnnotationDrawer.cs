/*
 * Builds the WPF output for editor annotations. Rectangles, ellipses, polygons, ink, lines,
 * polylines and text-memo leader lines become Drawing objects, while images and text, date and
 * vertical stamps become UIElement trees. The static methods of CDtAnnotationDrawer pass every
 * call unchanged to one of four private nested creators, which share a helper for pens,
 * straight-line path figures and quad merging. Shape creators clone the pen, build one
 * PathGeometry (Bezier points take priority over bounds or vertices) and draw it into a
 * DrawingGroup, optionally under a clip. Line creators subtract the end-point shapes from a clip
 * around the stroke before drawing. Each creator method logs its arguments on entry and logs its
 * result in a finally block, so a null result is still logged when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Markup;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;


namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// Annotationを描写する機能を集めたクラス。
    /// </summary>
    #region CDtAnnotationDrawer
    internal static class CDtAnnotationDrawer
    {
        /// <summary>
        /// このクラスのLog用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationDrawer";

        #region Shape

        /// <summary>
        /// 描画形状Annotation処理を実行します。
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_rect">Bounds</param>
        /// <param name="i_transform">座標系変換</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetRectangleAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, Rect i_rect, System.Windows.Media.Transform i_transform)
        {
            // Passes double.NaN as the radius, so the shared rectangle builder skips the RadiusX
            // and RadiusY assignments and draws square corners; the rounded variant below differs
            // only in this argument.
            return CDtShapeAnnotationDrawerCreator.GetRectangleAnnotationDrawing(i_linePen, i_bezierPoints, i_fillColor, i_rect, i_transform, double.NaN);
        }

        /// <summary>
        /// 描画形状Annotation処理を実行します。
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_rect">Bounds</param>
        /// <param name="i_transform">座標系変換</param>
        /// <param name="i_radiusValue">角丸めの半径（double.NaNの場合は角丸矩形ではない）</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetRoundedRectangleAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, Rect i_rect, System.Windows.Media.Transform i_transform, double i_radiusValue)
        {
            // Any radius other than NaN is applied to both the stroked rectangle and its clip
            // rectangle, so a radius of 10 rounds the outline and also trims the stroke's outer
            // edge to the same rounded corners. Passing double.NaN gives the same result as
            // GetRectangleAnnotationDrawing.
            return CDtShapeAnnotationDrawerCreator.GetRectangleAnnotationDrawing(i_linePen, i_bezierPoints, i_fillColor, i_rect, i_transform, i_radiusValue);
        }

        /// <summary>
        /// 円描画形状Annotation処理を実行します。
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_rect">Bounds</param>
        /// <param name="i_transform">座標系変換</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetEllipseAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, Rect i_rect, System.Windows.Media.Transform i_transform)
        {
            // When i_bezierPoints holds at least four points, the ellipse is drawn from those
            // curves and i_rect is ignored.
            return CDtShapeAnnotationDrawerCreator.GetEllipseAnnotationDrawing(i_linePen, i_bezierPoints, i_fillColor, i_rect, i_transform);
        }

        /// <summary>
        /// ポリゴン描画形状Annotation処理を実行します。
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_vertexPoints">描画するPointCollection</param>
        /// <param name="i_transform">座標系変換</param>
        /// <param name="i_isClosed">Polygonだったらtrue、Polylineだったらfalse</param>
        /// <param name="i_isSmoothJoin">折れ線にスムーズな曲線を設定するかどうか</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetPolygonAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, PointCollection i_vertexPoints, System.Windows.Media.Transform i_transform, bool i_isClosed, bool i_isSmoothJoin)
        {
            // i_isClosed decides whether the vertex figure is closed, and i_isSmoothJoin is copied
            // onto every line segment; valid Bezier points override the vertices and both flags.
            return CDtShapeAnnotationDrawerCreator.GetPolygonAnnotationDrawing(i_linePen, i_bezierPoints, i_fillColor, i_vertexPoints, i_transform, i_isClosed, i_isSmoothJoin);
        }

        /// <summary>
        /// 線のペンを取得します。
        /// </summary>
        /// <param name="i_line">線色の<see cref="SolidColorBrush"/></param>
        /// <param name="i_lineThickness">線の太さ（1/96インチ単位）</param>
        /// <param name="i_lineDashArray">破線パターン</param>
        /// <returns>線のペン</returns>
        /// <exception cref="ArgumentNullException">
        /// i_lineDashArrayがnullの場合にスローされる例外です。
        /// </exception>
        internal static System.Windows.Media.Pen GetLinePen(SolidColorBrush i_line, double i_lineThickness, System.Windows.Media.DoubleCollection i_lineDashArray)
        {
            // Throws ArgumentNullException when i_lineDashArray is null, so a solid line needs an
            // empty dash collection rather than null.
            return CDtAnnotationDrawerHelper.GetLinePen(i_line, i_lineThickness, i_lineDashArray);
        }

        #endregion

        #region Line

        /// <summary>
        /// 線描画Annotation処理
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_startLinePoint">始点(DIU単位)</param>
        /// <param name="i_startLineType">スタートラインタイプ</param>
        /// <param name="i_endLinePoint">終点(DIU単位)</param>
        /// <param name="i_endLineType">エンドラインタイプ</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetLineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, Point i_startLinePoint, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, Point i_endLinePoint, LineEndTypes i_endLineType, CDtEndPointPropertySettings i_endLineData)
        {
            // Both end shapes are outlined with i_endPointPen and filled with i_fillColor, while
            // the connecting line uses i_linePen. Either settings object may be null, which turns
            // off that end's inner-line option.
            return CDtLineAnnotationDrawerCreator.GetLineAnnotationDrawing(i_linePen, i_endPointPen, i_fillColor, i_startLinePoint, i_startLineType, i_startLineData, i_endLinePoint, i_endLineType, i_endLineData);
        }

        /// <summary>
        /// 折れ線/多角形線描画Annotation処理
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_vertexPoints">描画するPointCollection</param>
        /// <param name="i_startLineType">スタートラインタイプ</param>
        /// <param name="i_endLineType">エンドラインタイプ</param>
        /// <param name="i_isSmoothJoin">折れ線にスムーズな曲線を描画するかどうか</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetPolylineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, PointCollection i_vertexPoints, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, LineEndTypes i_endLineType, CDtEndPointPropertySettings i_endLineData, bool i_isSmoothJoin)
        {
            // Returns null when i_vertexPoints has fewer than two points, because no line figure
            // can be built; the end shapes sit on the first and last vertices.
            return CDtLineAnnotationDrawerCreator.GetPolylineAnnotationDrawing(i_linePen, i_endPointPen, i_fillColor, i_vertexPoints, i_startLineType, i_startLineData, i_endLineType, i_endLineData, i_isSmoothJoin);
        }

        /// <summary>
        /// テキストメモ用折れ線描画Annotation処理
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_startLinePoint">始点(DIU単位)</param>
        /// <param name="i_startLineType">スタートラインタイプ</param>
        /// <param name="i_startLineData">スタートラインタイプの詳細設定</param>
        /// <param name="i_refractionPoint">屈折点(DIU単位)</param>
        /// <param name="i_endLinePoint">終点(DIU単位)</param>
        /// <param name="i_textBoxRect">テキストボックス領域</param>
        /// <returns>テキストメモ用折れ線描画Annotation描画可能クラスのインスタンス（オブジェクト座標系なので利用先にてTransformして下さい）</returns>
        internal static System.Windows.Media.Drawing GetTextMemoLineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, Point i_startLinePoint, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, Point i_refractionPoint, Point i_endLinePoint, Rect i_textBoxRect)
        {
            // Only the start point receives an end shape. The refraction point and the end point
            // are plain corners of the leader, and the returned drawing is frozen.
            return CDtLineAnnotationDrawerCreator.GetTextMemoLineAnnotationDrawing(i_linePen, i_endPointPen, i_fillColor, i_startLinePoint, i_startLineType, i_startLineData, i_refractionPoint, i_endLinePoint, i_textBoxRect);
        }

        #endregion

        #region Ink

        /// <summary>
        /// 書き込み描画Annotation処理を実行します。
        /// </summary>
        /// <param name="i_linePen">線のペン</param>
        /// <param name="i_pointsList">描画するPointCollectionのリスト</param>
        /// <param name="isBezier">ベジェ曲線かどうか（折れ線ならばfalse）</param>
        /// <param name="i_fillColor">フィルカラー</param>
        /// <param name="i_transform">座標系変換</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Media.Drawing GetInkAnnotationDrawing(Pen i_linePen, IList<PointCollection> i_pointsList, bool isBezier, SolidColorBrush i_fillColor, System.Windows.Media.Transform i_transform)
        {
            // Each PointCollection in i_pointsList becomes its own open figure inside one
            // geometry, so all strokes share a single pen, fill and transform.
            return CDtShapeAnnotationDrawerCreator.GetInkAnnotationDrawing(i_linePen, i_pointsList, isBezier, i_fillColor, i_transform);
        }

        #endregion

        #region Image

        /// <summary>
        /// 画像Annotation処理を実行します。
        /// </summary>
        /// <param name="i_imageSource">設定する画像</param>
        /// <param name="i_angle">角度</param>
        /// <returns>描画可能クラスのインスタンス（i_imageSourceがnullの場合はnull）</returns>
        internal static System.Windows.Media.Visual GetImageAnnotationVisual(ImageSource i_imageSource, double i_angle)
        {
            // Returns null without building anything when i_imageSource is null.
            return CDtImageAnnotationDrawerCreator.GetImageAnnotationVisual(i_imageSource, i_angle);
        }

        #endregion

        #region Stamp

        /// <summary>
        /// 画像Annotation処理を実行します。
        /// </summary>
        /// <param name="i_imageSource">表示する元画像のImageSource</param>
        /// <param name="i_originalWidth">表示する元画像のサイズ幅</param>
        /// <param name="i_originalHeight">表示する元画像のサイズ高さ</param>
        /// <param name="i_imageWidth">表示する画像のサイズ幅</param>
        /// <param name="i_imageHeight">表示する画像のサイズ高さ</param>
        /// <param name="i_angle">設定角度</param>
        /// <param name="i_opacity">不透明度</param>
        /// <returns>描画可能クラスのインスタンス</returns>
        internal static System.Windows.Controls.Grid GetImageAnnotationUIElement(ImageSource i_imageSource, double i_originalWidth, double i_originalHeight, double i_imageWidth, double i_imageHeight, double i_angle, double i_opacity)
        {
            // Returns null when i_imageSource is null. Otherwise it returns a Grid of the display
            // size that contains the image at its original size.
            return CDtImageAnnotationDrawerCreator.GetImageAnnotationUIElement(i_imageSource, i_originalWidth, i_originalHeight, i_imageWidth, i_imageHeight, i_angle, i_opacity);
        }

        /// <summary>
        /// 日付スタンプUIElementを描画する
        /// </summary>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>日付スタンプのUIElement</returns>
        internal static System.Windows.UIElement GetDateStampAnnotationUIElement(CDtStampAnnotationDrawingInfo i_drawingInfo)
        {
            // The text, font and line spacing of the result come from the first Date block in the
            // drawing info's block list.
            return CDtStampAnnotationElementCreator.GetDateStampAnnotationUIElement(i_drawingInfo);
        }

        /// <summary>
        /// テキストスタンプAnnotationのUIElementを描画する
        /// </summary>
        /// <param name="i_drawingInfo">描画情報</param>
        /// <returns>テキストスタンプAnnotationのUIElement</returns>
        internal static System.Windows.UIElement GetTextStampAnnotationUIElement(CDtTextStampAnnotationDrawingInfo i_drawingInfo)
        {
            // Draws at full opacity whatever the stored value is, and rotates the result by the
            // info's RotateAngle.
            return CDtStampAnnotationElementCreator.GetTextStampAnnotationUIElement(i_drawingInfo);
        }

        /// <summary>
        /// テキストスタンプAnnotationのUIElementを描画する
        /// </summary>
        /// <param name="i_args">描画引数</param>
        /// <returns>テキストスタンプAnnotationのUIElement</returns>
        public static System.Windows.UIElement GetTextStampAnnotationUIElement(Editor.Common.CDtTextStampAnnotationDrawArgs i_args)
        {
            // Computes the text stamp layout from i_args and then builds the element; building it
            // writes the output font sizes back into the block settings of i_args.
            return CDtStampAnnotationElementCreator.GetTextStampAnnotationUIElement(i_args);
        }

        /// <summary>
        /// テキストスタンプAnnotationのUIElementを描画する
        /// </summary>
        /// <param name="i_args">描画引数</param>
        /// <param name="i_textStampInfo">テキストスタンプ情報</param>
        /// <returns>テキストスタンプAnnotationのUIElement</returns>
        public static System.Windows.UIElement GetTextStampAnnotationUIElement(Editor.Common.CDtTextStampAnnotationDrawArgs i_args, CDtTextStampInfo i_textStampInfo)
        {
            // Use this overload when the layout information is already computed, so that it is not
            // computed again from i_args.
            return CDtStampAnnotationElementCreator.GetTextStampAnnotationUIElement(i_args, i_textStampInfo);
        }

        /// <summary>
        /// 縦書きテキストスタンプのUIElementを取得する処理
        /// </summary>
        /// <param name="i_args">描画引数</param>
        /// <returns>縦書きテキストスタンプAnnotationのUIElement</returns>
        internal static System.Windows.UIElement GetVerticalTextStampAnnotationUIElement(Editor.Common.CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            // Renders the stamp to a bitmap first and then wraps that bitmap in a Grid.
            return CDtStampAnnotationElementCreator.GetVerticalTextStampAnnotationUIElement(i_args);
        }

        /// <summary>
        /// 縦書きテキストスタンプのUIElementを取得する処理
        /// </summary>
        /// <param name="i_args">描画引数</param>
        /// <param name="i_bitmapImage">ビットマップイメージ</param>
        /// <returns>縦書きテキストスタンプAnnotationのUIElement</returns>
        internal static System.Windows.UIElement GetVerticalTextStampAnnotationUIElement(Editor.Common.CDtVerticalTextStampAnnotationDrawArgs i_args, BitmapImage i_bitmapImage)
        {
            // The bitmap must not be null, because its Width and Height set the size of the
            // element.
            return CDtStampAnnotationElementCreator.GetVerticalTextStampAnnotationUIElement(i_args, i_bitmapImage);
        }

        /// <summary>
        /// 押印Annotation処理を実行します。
        /// </summary>
        /// <param name="i_text">表示する文字列</param>
        /// <param name="i_baseColor">基準色</param>
        /// <param name="i_opacity">不透明度 0:透過～1:不透過</param>
        /// <param name="i_textProperty">文字列のフォント情報</param>
        /// <param name="i_parentWidth">親要素の幅</param>
        /// <param name="i_parentHeight">親要素の高さ</param>
        /// <param name="i_lineSpacing">行間値</param>
        internal static System.Windows.UIElement GetStampAnnotationUIElement(string i_text, Brush i_baseColor, double i_opacity, CDtTextPropertySettings i_textProperty, double i_parentWidth, double i_parentHeight, double i_lineSpacing)
        {
            // Throws ArgumentNullException when i_textProperty is null. A parent width or height
            // of zero or less makes the stamp take its own computed size.
            return CDtStampAnnotationElementCreator.GetStampAnnotationUIElement(i_text, i_baseColor, i_opacity, i_textProperty, i_parentWidth, i_parentHeight, i_lineSpacing);
        }

        #endregion

        /// <summary>
        /// <see cref="CDtQuad"/>のIListをGeometryに変換する処理
        /// </summary>
        /// <param name="i_quadList">Quadのリスト</param>
        /// <returns>Quadから変換された<see cref="Geometry"/></returns>
        internal static Geometry ConvertQuadsToGeometry(IList<CDtQuad> i_quadList)
        {
            // Returns null for a null or empty list; otherwise returns the union of all quads as
            // one geometry.
            return CDtAnnotationDrawerHelper.ConvertQuadsToGeometry(i_quadList);
        }

        #region Shape内部クラス

        /// <summary>
        /// CDtShapeAnnotationDrawerのCreatorクラスです。
        /// </summary>
        /// <remarks>
        /// 分かりにくく安易に内部クラスを使うべきではありませんが
        /// 「散在する図形用処理を１箇所に纏める事を優先」する為に敢えて特例的に使用しました。
        /// </remarks>
        private static class CDtShapeAnnotationDrawerCreator
        {
            #region GetRectangle

            /// <summary>
            /// 長方形描画形状Annotation処理を実行します。
            /// </summary>
            /// <remarks>
            /// 四角形と角丸四角形描画形状Annotation処理を実行します。
            /// 角丸に関しては角半径を指定していない場合にはDrawingには反映されませんが、
            /// 描画形状にRoundedRectangleを実装する等によって将来的に再度有効化出来る可能性を考慮して、
            /// メソッドは2つ用意するものの些かオーバーロードが多くならないように内部では1つにまとめて処理しています。
            /// </remarks>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_rect">Bounds</param>
            /// <param name="i_transform">座標系変換</param>
            /// <param name="i_radiusValue">角丸四角形の場合の角半径</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetRectangleAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, Rect i_rect, Transform i_transform, double i_radiusValue)
            {
                // Declared outside the try so the finally block can log it; it stays null when an
                // exception escapes before the assignment below.
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_linePen, i_bezierPoints, i_fillColor, i_rect, i_transform, i_radiusValue);

                    // 変更により他のアノテーションにも影響を及ぼさないようにクローンしたPenを使用する
                    System.Windows.Media.Pen linePen = i_linePen.CloneCurrentValue();

                    // パスジオメトリーを作成
                    System.Windows.Media.PathGeometry pathGeometry = new PathGeometry();
                    // With the Nonzero rule, regions covered by overlapping figures of the same
                    // winding stay filled instead of becoming holes as they would under EvenOdd.
                    pathGeometry.FillRule = FillRule.Nonzero;

                    // Stays null on the Bezier path, so Bezier outlines are drawn without a clip;
                    // only the bounds-based rectangle gets one.
                    System.Windows.Media.RectangleGeometry clipGeometry = null;

                    // createBezierPath returns a closed figure only for four or more points and
                    // null otherwise; null sends control to the bounds branch below.
                    System.Windows.Media.PathFigure bezierPath = createBezierPath(i_bezierPoints, true);

                    if (bezierPath != null)
                    {
                        // Once a Bezier figure is used, i_rect plays no further part, even when it
                        // is not empty.
                        pathGeometry.Figures.Add(bezierPath);

                        // Bezierはいつでも実線
                        linePen.DashStyle = System.Windows.Media.DashStyles.Solid;
                    }
                    else if (!i_rect.IsEmpty)
                    {
                        // 矩形の pathFigure を作成
                        System.Windows.Rect rect = i_rect;

                        // The clip uses the bounds before the inset, so after the drawing rect is
                        // inset the outer half of the stroke lies exactly on the original edge,
                        // and anything beyond it, such as corner joins, is cut off.
                        clipGeometry = new RectangleGeometry(rect);

                        // 図形を描画するRectを作って、線の太さがRectのサイズを超えないようにする（超えていると描けなくなる）
                        if (linePen.Thickness < rect.Width)
                        {
                            // The rect shrinks by the full thickness and moves by half of it,
                            // which keeps it centered. Worked example: bounds 0,0,100×50 with a
                            // 4-wide pen become 2,2,96×46, so the centered stroke spans 0–4 on the
                            // left and 96–100 on the right and fills the bounds exactly.
                            rect.Width -= linePen.Thickness;
                            rect.X += linePen.Thickness / 2d;
                        }

                        // Height is checked separately from width, so a long thin rect can be
                        // inset in one direction only. When the pen is at least as thick as a
                        // dimension, that dimension keeps its size and the clip hides the
                        // overflow.
                        if (linePen.Thickness < rect.Height)
                        {
                            rect.Height -= linePen.Thickness;
                            rect.Y += linePen.Thickness / 2d;
                        }

                        if (!rect.IsEmpty)
                        {
                            RectangleGeometry rectangleGeometry = new RectangleGeometry(rect);

                            // NaN marks a plain rectangle. Any other value, including 0, is set as
                            // both radii of the drawn rect and of the clip, so the clip corners
                            // round off along with the outline.
                            if (!double.IsNaN(i_radiusValue))
                            {
                                rectangleGeometry.RadiusX = i_radiusValue;
                                rectangleGeometry.RadiusY = i_radiusValue;
                                clipGeometry.RadiusX = i_radiusValue;
                                clipGeometry.RadiusY = i_radiusValue;
                            }

                            // Appends the rectangle's outline to pathGeometry, which then carries
                            // the pen, the fill and the transform set below.
                            pathGeometry.AddGeometry(rectangleGeometry);
                        }
                    }

                    // The same transform goes on the geometry and on the clip so they move
                    // together; applying it to only one would shift the clip away from the
                    // outline.
                    if (i_transform != null)
                    {
                        pathGeometry.Transform = i_transform;

                        if (clipGeometry != null)
                        {
                            clipGeometry.Transform = i_transform;
                        }
                    }

                    // Everything drawn into the context before it is disposed becomes the group's
                    // content, so all drawing must happen inside the using block.
                    DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext drawingContext = drawingGroup.Open())
                    {
                        // 線を描画する場合にはRect描画とクリップして境界線の位置を調整する
                        if (clipGeometry != null)
                        {
                            // Pushed before DrawGeometry so the clip limits both the fill and the
                            // stroke; each PushClip must be matched by exactly one Pop on the same
                            // context.
                            drawingContext.PushClip(clipGeometry);
                        }

                        // i_fillColor may be null, in which case only the stroke is drawn. The pen
                        // is the local clone, so the caller's pen keeps its dash style.
                        drawingContext.DrawGeometry(i_fillColor, linePen, pathGeometry);

                        // 他の図形には影響を及ぼさないようにクリップしておいた部分を開放する
                        if (clipGeometry != null)
                        {
                            drawingContext.Pop();
                        }
                    }

                    // Assigned before return so that the finally block logs the DrawingGroup
                    // rather than null.
                    result = drawingGroup;
                    return result;
                }
                finally
                {
                    // Runs on normal return and on exception. The method name here is a literal,
                    // while the entry log builds it from GetMethodName.
                    CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationDrawerCreator.GetRectangleAnnotationDrawing", "Return = {0}", result);
                }
            }

            #endregion


            #region GetEllipse

            /// <summary>
            /// Ellipse描画形状Annotation処理を実行します。
            /// </summary>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_rect">Bounds</param>
            /// <param name="i_transform">座標系変換</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetEllipseAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, Rect i_rect, Transform i_transform)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_linePen, i_bezierPoints, i_fillColor, i_rect, i_transform);

                    // 変更により他のアノテーションにも影響を及ぼさないようにクローンしたPenを使用する
                    System.Windows.Media.Pen linePen = i_linePen.CloneCurrentValue();

                    // パスジオメトリーを作成
                    System.Windows.Media.PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.FillRule = FillRule.Nonzero;

                    System.Windows.Media.RectangleGeometry clipGeometry = null;

                    // As for rectangles, four or more Bezier points replace the bounds, and the
                    // ellipse branch is skipped even when i_rect is set.
                    System.Windows.Media.PathFigure bezierPath = createBezierPath(i_bezierPoints, true);

                    if (bezierPath != null)
                    {
                        pathGeometry.Figures.Add(bezierPath);

                        // Bezierはいつでも実線
                        linePen.DashStyle = System.Windows.Media.DashStyles.Solid;
                    }
                    else if (!i_rect.IsEmpty)
                    {
                        // 円の引き方を変更する
                        Rect rect = i_rect;
                        {
                            // The clip is the full bounding rectangle with square corners, so it
                            // only trims stroke that spills outside i_rect.
                            clipGeometry = new RectangleGeometry(rect);

                            // Half the pen width is how far a centered stroke reaches outside its
                            // geometry.
                            double tmpTickness = linePen.Thickness / 2d;
                            // Capping the inset at half of each dimension keeps the inflated width
                            // and height at zero or more, so Inflate never turns the rect into
                            // Rect.Empty.
                            double xValue = Math.Min(tmpTickness, rect.Width / 2d);
                            double yValue = Math.Min(tmpTickness, rect.Height / 2d);

                            // Example: bounds 0,0,100×50 with a 4-wide pen give an inset of 2 on
                            // each side and produce 2,2,96×46, so the stroke's outer edge touches
                            // the bounds.
                            rect.Inflate(-xValue, -yValue);

                            if (!rect.IsEmpty)
                            {
                                // Moves the rect by whatever part of the inset was capped.
                                // Example: bounds 0,0,2×50 with a 10-wide pen give xValue 1, a
                                // zero-width rect at X 1, and an offset of 4 that moves it to X 5;
                                // vertically the full inset of 5 fits, so there is no shift. The
                                // clip still cuts at the original bounds.
                                rect.Offset(tmpTickness - xValue, tmpTickness - yValue);
                                // EllipseGeometry(rect) fits the ellipse inside the inset rect, so
                                // its radii are half of that rect's width and height.
                                pathGeometry.AddGeometry(new EllipseGeometry(rect));
                            }
                        }
                    }

                    // The geometry and the clip share the transform, as in the rectangle builder.
                    if (i_transform != null)
                    {
                        pathGeometry.Transform = i_transform;

                        if (clipGeometry != null)
                        {
                            clipGeometry.Transform = i_transform;
                        }
                    }

                    DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext drawingContext = drawingGroup.Open())
                    {
                        // 線を描画する場合にはRect描画とクリップして境界線の位置を調整する
                        if (clipGeometry != null)
                        {
                            drawingContext.PushClip(clipGeometry);
                        }

                        // Fill and stroke are drawn in one call, so the stroke lies on top of the
                        // fill.
                        drawingContext.DrawGeometry(i_fillColor, linePen, pathGeometry);

                        // 他の図形には影響を及ぼさないようにクリップしておいた部分を開放する
                        if (clipGeometry != null)
                        {
                            drawingContext.Pop();
                        }
                    }

                    result = drawingGroup;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationDrawerCreator.GetEllipseAnnotationDrawing", "Return = {0}", result);
                }
            }

            #endregion

            #region GetPolygon

            /// <summary>
            /// ポリゴン描画形状Annotation処理を実行します。
            /// </summary>
            /// <remarks>
            /// ポリゴン系は共通処理で良い箇所と対応の異なる箇所が存在するので
            /// その両方を処理しなければエラーが多くなるだけでなく安易に共通化してしまうと
            /// 可読性を悪化させてしまうと考え、同じメソッド名で如何にもポリゴン系共通の物があるようにみせながら
            /// 派生クラス毎に似て非なる処理をする事を妨げず、反面名称の統一と共通化をある程度はかります。
            /// 片側への処理を誘発したりする事を抑制するのは呼出し元の役割です。
            /// </remarks>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_bezierPoints">描画するベジェ曲線のPointCollection</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_vertexPoints">描画するPointCollection</param>
            /// <param name="i_transform">座標系変換</param>
            /// <param name="i_isClosed">Polygonだったらtrue、Polylineだったらfalse</param>
            /// <param name="i_isSmoothJoin">折れ線にスムーズな曲線を設定するかどうか</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetPolygonAnnotationDrawing(Pen i_linePen, PointCollection i_bezierPoints, SolidColorBrush i_fillColor, PointCollection i_vertexPoints, Transform i_transform, bool i_isClosed, bool i_isSmoothJoin)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_linePen, i_bezierPoints, i_fillColor, i_vertexPoints, i_transform, i_isClosed, i_isSmoothJoin);

                    // 変更により他のアノテーションにも影響を及ぼさないようにクローンしたPenを使用する
                    System.Windows.Media.Pen linePen = i_linePen.CloneCurrentValue();

                    // Becomes true only for the vertex figure; Bezier outlines and empty input are
                    // drawn without a clip.
                    bool needsClip = false;
                    System.Windows.Media.PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.FillRule = FillRule.Nonzero;

                    // Four or more Bezier points take priority. The vertex points and both flags
                    // are then ignored, and the Bezier figure is always closed.
                    System.Windows.Media.PathFigure bezierPath = createBezierPath(i_bezierPoints, true);

                    if (bezierPath != null)
                    {
                        pathGeometry.Figures.Add(bezierPath);

                        // Bezierはいつでも実線
                        linePen.DashStyle = System.Windows.Media.DashStyles.Solid;
                    }
                    else
                    {
                        // Reuses bezierPath for the vertex figure. CreateLinePathFigure returns
                        // null for fewer than two vertices, which leaves the geometry without
                        // figures, so nothing is drawn.
                        bezierPath = CDtAnnotationDrawer.CDtAnnotationDrawerHelper.CreateLinePathFigure(i_vertexPoints, i_isClosed, i_isSmoothJoin);

                        if (bezierPath != null)
                        {
                            pathGeometry.Figures.Add(bezierPath);
                            needsClip = true;
                        }
                    }

                    // Only the geometry takes the transform here; the clip is built later from the
                    // geometry's own bounds.
                    if (i_transform != null)
                    {
                        pathGeometry.Transform = i_transform;
                    }

                    DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext drawingContext = drawingGroup.Open())
                    {
                        if (needsClip)
                        {
                            // Flattening turns curves into straight segments; Bounds then gives
                            // the box around the path itself, without the pen width.
                            Rect geoRect = pathGeometry.GetFlattenedPathGeometry().Bounds;

                            if (geoRect.IsEmpty)
                            {
                                // An empty bounds box gives no usable clip, so the flag is cleared
                                // and no clip is pushed or popped.
                                needsClip = false;
                            }
                            else
                            {
                                // Worked example: bounds 0,0,100×100 and a 3-wide pen give a clip
                                // of -3,-3,106×106. That leaves room for the half-width stroke,
                                // and for joins reaching up to one pen width past a vertex, before
                                // anything is cut.
                                geoRect.Inflate(linePen.Thickness, linePen.Thickness);

                                drawingContext.PushClip(new RectangleGeometry(geoRect));
                            }
                        }

                        // Drawn whether or not a clip was pushed; with no figures, this call draws
                        // nothing.
                        drawingContext.DrawGeometry(i_fillColor, linePen, pathGeometry);

                        if (needsClip)
                        {
                            // Pops only when a clip was actually pushed, using the flag that was
                            // cleared above for empty bounds.
                            drawingContext.Pop();
                        }
                    }

                    result = drawingGroup;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationDrawerCreator.GetPolygonAnnotationDrawing", "Return = {0}", result);
                }
            }

            #endregion


            #region GetInk

            /// <summary>
            /// 書き込み描画Annotation処理を実行します。
            /// </summary>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_pointsList">描画するPointCollectionのリスト</param>
            /// <param name="isBezier">ベジェ曲線かどうか（折れ線ならばfalse）</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_transform">座標系変換</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetInkAnnotationDrawing(Pen i_linePen, IList<PointCollection> i_pointsList, bool isBezier, SolidColorBrush i_fillColor, Transform i_transform)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_linePen, i_pointsList, isBezier, i_fillColor, i_transform);

                    // 変更により他のアノテーションにも影響を及ぼさないようにクローンしたPenを使用する
                    System.Windows.Media.Pen linePen = i_linePen.CloneCurrentValue();

                    System.Windows.Media.PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.FillRule = FillRule.Nonzero;

                    // i_pointsList itself must not be null. Each collection becomes a separate
                    // figure, and collections that yield no figure are skipped, so one short
                    // stroke does not drop the others.
                    foreach (PointCollection pointCollection in i_pointsList)
                    {
                        System.Windows.Media.PathFigure pathFigure = null;

                        if (isBezier)
                        {
                            // Bezier ink strokes are open figures, unlike the closed shapes;
                            // createBezierPath needs at least four points per stroke.
                            pathFigure = createBezierPath(pointCollection, false);
                        }
                        else
                        {
                            // Polyline ink strokes are open and always use smooth joins; two
                            // points are enough for a figure.
                            pathFigure = CDtAnnotationDrawer.CDtAnnotationDrawerHelper.CreateLinePathFigure(pointCollection, false, true);
                        }

                        if (pathFigure != null)
                        {
                            pathGeometry.Figures.Add(pathFigure);
                        }
                    }

                    if (i_transform != null)
                    {
                        pathGeometry.Transform = i_transform;
                    }

                    System.Windows.Media.DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext dc = drawingGroup.Open())
                    {
                        // Ink uses no clip. The whole geometry is filled and stroked in one call,
                        // and the cloned pen keeps the caller's dash style.
                        dc.DrawGeometry(i_fillColor, linePen, pathGeometry);
                    }

                    result = drawingGroup;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion

            #region create

            /// <summary>
            /// ベジェ曲線のパスを作成します。
            /// </summary>
            /// <param name="i_bezierPoints">ベジェ座標</param>
            /// <param name="i_isClosedPath">パスが閉じるか否か</param>
            /// <returns>ベジェ曲線のパス（nullの場合はパスが無効）</returns>
            private static System.Windows.Media.PathFigure createBezierPath(PointCollection i_bezierPoints, bool i_isClosedPath)
            {
                System.Windows.Media.PathFigure result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_bezierPoints, i_isClosedPath);

                    // Four points is the minimum: one start point plus the two control points and
                    // the end point of one cubic segment.
                    if (null != i_bezierPoints
                        && 3 < i_bezierPoints.Count)
                    {
                        result = new PathFigure();
                        result.IsClosed = i_isClosedPath;

                        result.StartPoint = i_bezierPoints[0];

                        // Points after the start are consumed in triples. Example: 7 points give
                        // segments (1,2,3) and (4,5,6). An 8th point is left over and ignored,
                        // because at i = 7 the test 9 < 8 fails.
                        for (int i = 1; i + 2 < i_bezierPoints.Count; i += 3)
                        {
                            // The final true marks the segment as stroked, so it is part of the
                            // outline and not only of the fill.
                            PathSegment seg = new BezierSegment(i_bezierPoints[i], i_bezierPoints[i + 1], i_bezierPoints[i + 2], true);
                            // A smooth join on every segment means no line join is applied where
                            // two curves meet, so the pen adds no corner there.
                            seg.IsSmoothJoin = true;

                            result.Segments.Add(seg);
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtShapeAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                // Null means a null collection or fewer than four points; callers treat it as
                // having no Bezier input.
                return result;
            }

            #endregion
        }

        #endregion

        #region Line内部クラス

        /// <summary>
        /// CDtLineAnnotationDrawerのCreatorクラスです。
        /// </summary>
        private static class CDtLineAnnotationDrawerCreator
        {
            #region GetLine

            /// <summary>
            /// 直線描画形状Annotation処理を実行します。
            /// </summary>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_startLinePoint">始点</param>
            /// <param name="i_endLinePoint">終点</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetLineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, Point i_startLinePoint, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, Point i_endLinePoint, LineEndTypes i_endLineType, CDtEndPointPropertySettings i_endLineData)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_linePen, i_endPointPen, i_fillColor, i_startLinePoint, i_startLineType, i_startLineData, i_endLinePoint, i_endLineType, i_endLineData);

                    // Two points always give a figure, so lineGeometry is not null here and can be
                    // widened below.
                    var lineGeometry = createLineGeometry(new PointCollection { i_startLinePoint, i_endLinePoint });

                    // スタート位置の作成
                    System.Windows.Media.Geometry startPointGeometry = null;
                    // The start shape's angle points from start toward end, and the end shape's
                    // angle below is the reverse, so each shape faces along the line.
                    double startLineAngle = CDtPDFModelCommon.GetLineAngle(i_startLinePoint, i_endLinePoint);

                    // End shapes are sized from the thickness of the line pen, not from
                    // i_endPointPen.
                    startPointGeometry = CDtEndPointDrawer.GetEndPointGeometry(i_startLineType, i_startLinePoint, i_linePen.Thickness, startLineAngle, i_startLineData);

                    // The excluded geometry is an extra region from the end-point drawer that is
                    // cut out of the line clip near the start, in addition to the shape itself.
                    System.Windows.Media.Geometry startPointExcludedGeometry = CDtEndPointDrawer.GetEndPointExcludedGeometry(i_startLineType, i_startLinePoint, i_linePen, startLineAngle, i_startLineData);

                    // エンド位置の作成
                    System.Windows.Media.Geometry endPointGeometry = null;
                    double endLineAngle = CDtPDFModelCommon.GetLineAngle(i_endLinePoint, i_startLinePoint);

                    endPointGeometry = CDtEndPointDrawer.GetEndPointGeometry(i_endLineType, i_endLinePoint, i_linePen.Thickness, endLineAngle, i_endLineData);

                    System.Windows.Media.Geometry endPointExcludedGeometry = CDtEndPointDrawer.GetEndPointExcludedGeometry(i_endLineType, i_endLinePoint, i_linePen, endLineAngle, i_endLineData);

                    //線を交差でスタート位置、エンド位置から線を伸ばすか
                    bool drawsInnerLineInStart = (null != i_startLineData) ? i_startLineData.DrawsInnerLine : false;
                    // A null settings object counts as no inner line, so the line is cut away
                    // inside that end shape.
                    bool drawsInnerLineInEnd = (null != i_endLineData) ? i_endLineData.DrawsInnerLine : false;

                    // 線のペン
                    var linePen = i_linePen.CloneCurrentValue();
                    // The solid clone is used only to build the clip region. The line itself is
                    // drawn later with the caller's i_linePen, so dashes still show inside a clip
                    // shaped like the full solid stroke.
                    linePen.DashStyle = System.Windows.Media.DashStyles.Solid;

                    // Widening with the solid pen gives the area the full stroke would cover, and
                    // getLineClipGeometry then removes the end-shape regions from it.
                    var lineClipGeometry = getLineClipGeometry(lineGeometry.GetWidenedPathGeometry(linePen), startPointGeometry, startPointExcludedGeometry, drawsInnerLineInStart, endPointGeometry, endPointExcludedGeometry, drawsInnerLineInEnd);

                    // No arrow clip is passed, so the end shapes are drawn in full on top of the
                    // clipped line.
                    result = createLineDrawingGroup(lineGeometry, startPointGeometry, endPointGeometry, lineClipGeometry, null, i_linePen, i_endPointPen, i_fillColor);
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion

            #region GetPolyline

            /// <summary>
            /// 折れ線/多角形線描画Annotation処理を実行します。
            /// </summary>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_vertexPoints">描画するPointCollection</param>
            /// <param name="i_isSmoothJoin">折れ線にスムーズな曲線を描画するかどうか</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Drawing GetPolylineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, PointCollection i_vertexPoints, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, LineEndTypes i_endLineType, CDtEndPointPropertySettings i_endLineData, bool i_isSmoothJoin)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_linePen, i_endPointPen, i_fillColor, i_vertexPoints, i_startLineType, i_startLineData, i_endLineType, i_endLineData, i_isSmoothJoin);

                    // Returns null for a null list or fewer than two points; in that case the
                    // block below is skipped and the method returns null.
                    System.Windows.Media.PathFigure lineFigure = CDtAnnotationDrawerHelper.CreateLinePathFigure(i_vertexPoints, false, i_isSmoothJoin);

                    if (null != lineFigure)
                    {
                        System.Windows.Media.PathGeometry lineGeometry = new PathGeometry();
                        lineGeometry.Figures.Add(lineFigure);

                        // スタートライン座標
                        Point startLinePoint = i_vertexPoints[0];
                        // Indexing [1] is possible because a non-null figure means there are at
                        // least two vertices.
                        Point firstSegmentPoint = i_vertexPoints[1];
                        double startLineAngle = CDtPDFModelCommon.GetLineAngle(startLinePoint, firstSegmentPoint);

                        if (startLinePoint.Equals(firstSegmentPoint))
                        {
                            // Coinciding first points give no direction, so a fixed angle of 180
                            // replaces whatever GetLineAngle gives for a zero-length segment.
                            startLineAngle = 180;
                        }

                        // スタート位置の作成
                        System.Windows.Media.Geometry startPointGeometry = null;
                        startPointGeometry = CDtEndPointDrawer.GetEndPointGeometry(i_startLineType, startLinePoint, i_linePen.Thickness, startLineAngle, i_startLineData);

                        System.Windows.Media.Geometry startPointExcludedGeometry = CDtEndPointDrawer.GetEndPointExcludedGeometry(i_startLineType, startLinePoint, i_linePen, startLineAngle, i_startLineData);

                        // エンドライン座標
                        Point endLinePoint = i_vertexPoints[i_vertexPoints.Count - 1];
                        Point lastSegmentPoint = i_vertexPoints[i_vertexPoints.Count - 2];
                        // The end angle points from the last vertex back toward the one before it,
                        // mirroring the start.
                        double endLineAngle = CDtPDFModelCommon.GetLineAngle(endLinePoint, lastSegmentPoint);

                        if (endLinePoint.Equals(lastSegmentPoint))
                        {
                            // The same fallback as at the start is used when the last two vertices
                            // coincide.
                            endLineAngle = 180;
                        }

                        // エンド位置の作成
                        System.Windows.Media.Geometry endPointGeometry = null;
                        endPointGeometry = CDtEndPointDrawer.GetEndPointGeometry(i_endLineType, endLinePoint, i_linePen.Thickness, endLineAngle, i_endLineData);

                        System.Windows.Media.Geometry endPointExcludedGeometry = CDtEndPointDrawer.GetEndPointExcludedGeometry(i_endLineType, endLinePoint, i_linePen, endLineAngle, i_endLineData);

                        // 線を交差でスタート位置、エンド位置から線を伸ばすか
                        bool drawsInnerLineInStart = (null != i_startLineData) ? i_startLineData.DrawsInnerLine : false;
                        bool drawsInnerLineInEnd = (null != i_endLineData) ? i_endLineData.DrawsInnerLine : false;

                        // 線のペン
                        var linePen = i_linePen.CloneCurrentValue();
                        linePen.DashStyle = System.Windows.Media.DashStyles.Solid;

                        // Stays null when the line's bounds are empty; the widened stroke then
                        // serves as the clip base instead.
                        System.Windows.Media.Geometry tmpClipGeometry = null;

                        // 線のClipGeometry
                        // 描画する図形のサイズより線の太さが大幅に太くなるような設定が有った場合に太さを考慮すると
                        // 8192以上の描画できないサイズになってしまうのでClipを図形のサイズにしてみた。
                        System.Windows.Media.PathGeometry flattenedGeometry = lineGeometry.GetFlattenedPathGeometry();
                        Rect tmpRect = flattenedGeometry.Bounds;

                        if (!flattenedGeometry.Bounds.IsEmpty)
                        {
                            // Example: a polyline spanning 0,0 to 200,100 with a 2-wide pen gets a
                            // clip rect of -2,-2,204×104 before the end shapes are subtracted.
                            tmpRect.Inflate(linePen.Thickness, linePen.Thickness);
                            tmpClipGeometry = new RectangleGeometry(tmpRect);

                        }

                        // Unlike the straight line, the clip base is normally this rectangle and
                        // not the widened stroke, so the end shapes are subtracted from a box.
                        var lineClipGeometry = getLineClipGeometry(tmpClipGeometry == null ? lineGeometry.GetWidenedPathGeometry(linePen) : tmpClipGeometry, startPointGeometry, startPointExcludedGeometry, drawsInnerLineInStart, endPointGeometry, endPointExcludedGeometry, drawsInnerLineInEnd);

                        // The line is drawn with the caller's pen, so dashes apply; the end shapes
                        // are not clipped.
                        result = createLineDrawingGroup(lineGeometry, startPointGeometry, endPointGeometry, lineClipGeometry, null, i_linePen, i_endPointPen, i_fillColor);
                    }
                    // Null when the vertex list was too short to form a figure.
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion

            #region GetTextMemoLine

            /// <summary>
            /// テキストメモ用折れ線描画Annotation処理を実行します。
            /// </summary>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_endPointPen">折れ線の始点/終点に描画する線の情報</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <param name="i_startLinePoint">始点(DIU単位)</param>
            /// <param name="i_startLineType">スタートラインの形状</param>
            /// <param name="i_startLineData">スタートラインの形状</param>
            /// <param name="i_refractionPoint">屈折点(DIU単位)</param>
            /// <param name="i_endLinePoint">終点(DIU単位)</param>
            /// <param name="i_textBoxRect">テキストボックス領域</param>
            /// <returns>テキストメモ用折れ線描画Annotation描画可能クラスのインスタンス（オブジェクト座標系なので利用先にてTransformして下さい）</returns>
            internal static Drawing GetTextMemoLineAnnotationDrawing(Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor, Point i_startLinePoint, LineEndTypes i_startLineType, CDtEndPointPropertySettings i_startLineData, Point i_refractionPoint, Point i_endLinePoint, Rect i_textBoxRect)
            {
                Drawing result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_linePen, i_endPointPen, i_fillColor, i_startLinePoint, i_startLineType, i_startLineData, i_refractionPoint, i_endLinePoint, i_textBoxRect);

                    // 始点と屈折点間の線ジオメトリ
                    var startToRefractionLineGeometry = createLineGeometry(new PointCollection { i_startLinePoint, i_refractionPoint });

                    // 始点と終点間の線ジオメトリ
                    var startToEndLineGeometry = createLineGeometry(new PointCollection { i_startLinePoint, i_refractionPoint, i_endLinePoint });

                    // 始点形状ジオメトリ
                    System.Windows.Media.Geometry startPointGeometry = null;
                    // The angle from the start toward the refraction point orients the start shape
                    // along the first leg.
                    double lineAngle = CDtPDFModelCommon.GetLineAngle(i_startLinePoint, i_refractionPoint);

                    // 始点/屈折点が同じ座標の場合の回避策
                    if (i_startLinePoint.Equals(i_refractionPoint))
                    {
                        // Fallback for coinciding start and refraction points, as in the polyline
                        // builder.
                        lineAngle = 180;
                    }

                    // Only the start gets an end shape, sized from the line pen's thickness.
                    startPointGeometry = CDtEndPointDrawer.GetEndPointGeometry(i_startLineType, i_startLinePoint, i_linePen.Thickness, lineAngle, i_startLineData);
                    System.Windows.Media.Geometry startPointExcludedGeometry = CDtEndPointDrawer.GetEndPointExcludedGeometry(i_startLineType, i_startLinePoint, i_linePen, lineAngle, i_startLineData);

                    // A null settings object means the line is cut away inside the start shape.
                    bool drawsInnerLine = (null != i_startLineData) ? i_startLineData.DrawsInnerLine : false;

                    // 線のペン（変更により他のアノテーションにも影響を及ぼないようにクローンしたPenを使用する）
                    var linePen = i_linePen.CloneCurrentValue();
                    // The solid clone is used only for widening into clip regions; both legs are
                    // drawn with the caller's i_linePen.
                    linePen.DashStyle = System.Windows.Media.DashStyles.Solid;

                    // 始点と屈折点間の線のClipGeometry
                    System.Windows.Media.Geometry startToRefractionLineClipGeometry = getLineClipGeometry(startToRefractionLineGeometry.GetWidenedPathGeometry(linePen), startPointGeometry, startPointExcludedGeometry, drawsInnerLine, null, null, false);

                    // テキストボックス枠内の線にClipをかけるジオメトリ作成
                    Rect textBoxGeometryRect = i_textBoxRect;
                    // The copy lets the inward Inflate below work on its own value, while the
                    // original box still gives the outer edge.
                    var textBoxGeometryRectForInflate = textBoxGeometryRect;
                    // Shrinks by the pen thickness on every side: a box of 0,0,100×40 with a
                    // 2-wide pen becomes 2,2,96×36. If the pen is thicker than half the box,
                    // Inflate yields Rect.Empty and the whole box counts as border.
                    textBoxGeometryRectForInflate.Inflate(-i_linePen.Thickness, -i_linePen.Thickness);
                    var textBoxInclusionGeometry = new RectangleGeometry(textBoxGeometryRectForInflate); // 内部クリップ
                    // Exclude leaves only the band between the outer and inner rectangles, which
                    // is 2 wide in the example, where the box border lies.
                    var textBoxClipGeometry = System.Windows.Media.Geometry.Combine(new RectangleGeometry(textBoxGeometryRect), textBoxInclusionGeometry, System.Windows.Media.GeometryCombineMode.Exclude, null); // テキストボックスの枠線部分のクリップ

                    // 屈折点と終点間の線のClipGeometry
                    System.Windows.Media.Geometry refractionToEndLineClipGeometry = getLineClipGeometry(startToEndLineGeometry.GetWidenedPathGeometry(linePen), startPointGeometry, startPointExcludedGeometry, drawsInnerLine, null, null, false);
                    // The second clip is the widened whole path minus the start shape and minus
                    // that border band, so the leader is hidden where it crosses the box frame.
                    refractionToEndLineClipGeometry = System.Windows.Media.Geometry.Combine(refractionToEndLineClipGeometry, textBoxClipGeometry, System.Windows.Media.GeometryCombineMode.Exclude, null);

                    // The first leg is drawn under its own clip, and then the whole three-point
                    // path is drawn under the second clip.
                    result = createTextMemoLineDrawingGroup(startToRefractionLineGeometry, startToEndLineGeometry, startPointGeometry, startToRefractionLineClipGeometry, refractionToEndLineClipGeometry, i_linePen, i_endPointPen, i_fillColor);
                    // Freezing makes the drawing read-only and usable across threads; callers
                    // cannot modify it afterwards.
                    result.Freeze();

                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion

            #region create

            /// <summary>
            /// 線用Geometryを作成する処理
            /// </summary>
            /// <param name="i_pointCollection">ポイントのコレクション</param>
            /// <returns>線用Geometry（取得出来なかった場合にはnull）</returns>
            private static Geometry createLineGeometry(PointCollection i_pointCollection)
            {
                Geometry result = null;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pointCollection);

                    // Open figure with smooth joins on every segment; null for fewer than two
                    // points.
                    var lineFigure = CDtAnnotationDrawer.CDtAnnotationDrawerHelper.CreateLinePathFigure(i_pointCollection, false, true);
                    if (null != lineFigure)
                    {
                        // The collection initializer adds lineFigure to the new PathGeometry's
                        // Figures.
                        result = new PathGeometry { Figures = { lineFigure } };
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                // Null when no figure could be built; the callers in this class always pass at
                // least two points.
                return result;
            }

            /// <summary>
            /// 線用ClipGeometryを作成する処理
            /// </summary>
            /// <param name="i_lineGeometry">線Geometry</param>
            /// <param name="i_lineStartGeometry">線始点Geometry</param>
            /// <param name="i_startExcludedGeometry">線始点除外Geometry</param>
            /// <param name="i_drawsInnerLineInStart">線始点内側に線を描画するかどうか（trueだと線始点Geometoryと線Geomertryの交点に線を描画する）</param>
            /// <param name="i_lineEndGeometry">描画する線終点Geometry</param>
            /// <param name="i_endExcludedGeometry">線終点除外Geometry</param>
            /// <param name="i_drawsInnerLineInEnd">線終点内側に線を描画するかどうか（trueだと線終点Geometoryと線Geomertryの交点に線を描画する）</param>
            /// <returns>線用ClipGeometry</returns>
            private static Geometry getLineClipGeometry(Geometry i_lineGeometry, Geometry i_lineStartGeometry, Geometry i_startExcludedGeometry, bool i_drawsInnerLineInStart, Geometry i_lineEndGeometry, Geometry i_endExcludedGeometry, bool i_drawsInnerLineInEnd)
            {
                Geometry result = null;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_lineGeometry, i_lineStartGeometry, i_startExcludedGeometry, i_drawsInnerLineInStart, i_lineEndGeometry, i_endExcludedGeometry, i_drawsInnerLineInEnd);

                    // 線
                    var lineClipGeometry = i_lineGeometry;

                    // 線の始点Geometryを作成
                    if (null != i_lineStartGeometry)
                    {
                        // Exclude subtracts the second geometry from the first. Without an inner
                        // line, the whole region of the start shape is removed, so the line does
                        // not show through an open or see-through arrowhead.
                        if (!i_drawsInnerLineInStart)
                        {
                            // 線の始点のアウトラインと線ジオメトリの交点に線を描画しないようにする場合はクリップから差し引く
                            lineClipGeometry = System.Windows.Media.Geometry.Combine(lineClipGeometry, i_lineStartGeometry.GetOutlinedPathGeometry(), GeometryCombineMode.Exclude, null);
                        }

                        // The excluded region is removed whatever the inner-line flag says, but
                        // only when a start shape exists.
                        if (null != i_startExcludedGeometry)
                        {
                            // 線始点に描画しない線を除外
                            lineClipGeometry = System.Windows.Media.Geometry.Combine(lineClipGeometry, i_startExcludedGeometry, GeometryCombineMode.Exclude, null);
                        }
                    }

                    // 線の終点Geometryを作成
                    if (null != i_lineEndGeometry)
                    {
                        // Same rule for the end shape: its region is subtracted unless an inner
                        // line is wanted there.
                        if (!i_drawsInnerLineInEnd)
                        {
                            // 線の終点のアウトラインと線ジオメトリの交点に線を描画しないようにする場合はクリップから差し引く
                            lineClipGeometry = System.Windows.Media.Geometry.Combine(lineClipGeometry, i_lineEndGeometry.GetOutlinedPathGeometry(), GeometryCombineMode.Exclude, null);
                        }

                        // As at the start, the excluded region is applied only when an end shape
                        // exists.
                        if (null != i_endExcludedGeometry)
                        {
                            // 線終点に描画しない線を除外
                            lineClipGeometry = System.Windows.Media.Geometry.Combine(lineClipGeometry, i_endExcludedGeometry, GeometryCombineMode.Exclude, null);
                        }
                    }

                    // With both end shapes null, the input region is returned unchanged.
                    result = lineClipGeometry;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// 線分のDrawingGroupを作成し返す
            /// </summary>
            /// <param name="i_lineGeometry">線ジオメトリ</param>
            /// <param name="i_lineStartGeometry">線始点ジオメトリ</param>
            /// <param name="i_lineEndGeometry">線終点ジオメトリ</param>
            /// <param name="i_lineClipGeometry">線のClipGeometry</param>
            /// <param name="i_arrowClipGeometry">線始終点の表示位置を制御するClipGeometry</param>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_endPointPen">始点/終点表示用ペン</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <returns>線のDrawingGroup</returns>
            private static DrawingGroup createLineDrawingGroup(Geometry i_lineGeometry, Geometry i_lineStartGeometry, Geometry i_lineEndGeometry, Geometry i_lineClipGeometry, Geometry i_arrowClipGeometry, Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor)
            {
                DrawingGroup result = null;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_lineGeometry, i_lineStartGeometry, i_lineEndGeometry, i_lineClipGeometry, i_arrowClipGeometry, i_linePen, i_endPointPen, i_fillColor);

                    DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext dc = drawingGroup.Open())
                    {
                        // 線,線始終点を描画
                        if (null != i_lineClipGeometry)
                        {
                            // The clip limits only the line stroke and is popped before the end
                            // shapes are drawn.
                            dc.PushClip(i_lineClipGeometry);
                        }

                        if (null != i_lineGeometry)
                        {
                            // A null brush draws the line as a stroke only, without fill.
                            dc.DrawGeometry(null, i_linePen, i_lineGeometry);
                        }

                        if (null != i_lineClipGeometry)
                        {
                            dc.Pop();
                        }

                        // 矢印/姿勢を描画
                        if (null != i_arrowClipGeometry)
                        {
                            // Both calls in this class pass null here, so the end shapes are drawn
                            // without a clip.
                            dc.PushClip(i_arrowClipGeometry);
                        }
                        if (null != i_lineStartGeometry)
                        {
                            // End shapes are filled with i_fillColor and outlined with
                            // i_endPointPen; they are drawn after the line so they sit on top of
                            // it.
                            dc.DrawGeometry(i_fillColor, i_endPointPen, i_lineStartGeometry);
                        }

                        if (null != i_lineEndGeometry)
                        {
                            dc.DrawGeometry(i_fillColor, i_endPointPen, i_lineEndGeometry);
                        }

                        if (null != i_arrowClipGeometry)
                        {
                            dc.Pop();
                        }
                    }

                    result = drawingGroup;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;

            }

            /// <summary>
            /// テキストメモ用折れ線のDrawingGroupを作成し返す
            /// </summary>
            /// <param name="i_startToRefractionLineGeometry">始点から屈折点までの線ジオメトリ</param>
            /// <param name="i_startToEndLineGeometry">始点から終点までの線ジオメトリ</param>
            /// <param name="i_lineStartGeometry">線始点ジオメトリ</param>
            /// <param name="i_startToRefractionLineClipGeometry">始点から屈折点までの線のClipGeometry</param>
            /// <param name="i_refractionToEndLineClipGeometry">屈折点から終点までの線のClipGeometry</param>
            /// <param name="i_linePen">線のペン</param>
            /// <param name="i_endPointPen">始点/終点表示用ペン</param>
            /// <param name="i_fillColor">フィルカラー</param>
            /// <returns>テキストメモ用折れ線のDrawingGroup</returns>
            private static DrawingGroup createTextMemoLineDrawingGroup(Geometry i_startToRefractionLineGeometry, Geometry i_startToEndLineGeometry, Geometry i_lineStartGeometry, Geometry i_startToRefractionLineClipGeometry, Geometry i_refractionToEndLineClipGeometry, Pen i_linePen, Pen i_endPointPen, SolidColorBrush i_fillColor)
            {
                DrawingGroup result = null;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_startToRefractionLineGeometry, i_startToEndLineGeometry, i_lineStartGeometry, i_startToRefractionLineClipGeometry, i_refractionToEndLineClipGeometry, i_linePen, i_endPointPen, i_fillColor);

                    DrawingGroup drawingGroup = new DrawingGroup();

                    using (DrawingContext dc = drawingGroup.Open())
                    {
                        // 始点→屈折点の線を描画
                        if (null != i_startToRefractionLineClipGeometry)
                        {
                            dc.PushClip(i_startToRefractionLineClipGeometry);
                        }

                        if (null != i_startToRefractionLineGeometry)
                        {
                            // The first leg is drawn without fill, under a clip that removes the
                            // start shape.
                            dc.DrawGeometry(null, i_linePen, i_startToRefractionLineGeometry);
                        }

                        if (null != i_startToRefractionLineClipGeometry)
                        {
                            dc.Pop();
                        }

                        // 屈折点→終点の線を描画
                        if (null != i_refractionToEndLineClipGeometry)
                        {
                            dc.PushClip(i_refractionToEndLineClipGeometry);
                        }

                        if (null != i_startToEndLineGeometry)
                        {
                            // The whole three-point path is drawn again under the second clip,
                            // which hides it inside the text box's border band.
                            dc.DrawGeometry(null, i_linePen, i_startToEndLineGeometry);
                        }

                        if (null != i_refractionToEndLineClipGeometry)
                        {
                            dc.Pop();
                        }

                        // 始点の矢印を描く
                        if (null != i_lineStartGeometry)
                        {
                            // The start shape is drawn last and unclipped, so it covers the line's
                            // end.
                            dc.DrawGeometry(i_fillColor, i_endPointPen, i_lineStartGeometry);
                        }
                    }

                    result = drawingGroup;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;

            }

            #endregion
        }

        #endregion

        #region Image内部クラス

        /// <summary>
        /// CDtImageAnnotationDrawerのCreatorクラスです。
        /// </summary>
        private static class CDtImageAnnotationDrawerCreator
        {
            #region GetImage

            /// <summary>
            /// 画像Annotation処理を実行します。描画のオプション情報を含みます。
            /// </summary>
            /// <param name="i_imageSource">表示する元画像</param>
            /// <param name="i_angle">設定角度</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static Visual GetImageAnnotationVisual(ImageSource i_imageSource, double i_angle)
            {
                Visual result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtImageAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_imageSource, i_angle);

                    // Returns null at once; the finally block still logs the null result.
                    if (null == i_imageSource)
                    {
                        return result;
                    }

                    System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                    image.BeginInit();
                    image.Source = i_imageSource;
                    // Stretch.None shows the image at its natural size, which matches the canvas
                    // size set below.
                    image.Stretch = System.Windows.Media.Stretch.None;
                    image.EndInit();

                    System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
                    canvas.BeginInit();
                    canvas.Children.Add(image);
                    // RenderTransformOrigin is relative, so (0.5, 0.5) rotates around the canvas
                    // center; a render transform does not change the layout size.
                    canvas.RenderTransformOrigin = new Point(0.5, 0.5);
                    canvas.RenderTransform = new RotateTransform(i_angle);

                    // The ImageSource's Width and Height are in device-independent units, so a
                    // 200×100 source gives a 200×100 canvas that is rotated in place.
                    canvas.Width = i_imageSource.Width;
                    canvas.Height = i_imageSource.Height;
                    // A transparent background, unlike a null one, makes the whole canvas area
                    // respond to hit testing.
                    canvas.Background = System.Windows.Media.Brushes.Transparent;

                    canvas.EndInit();

                    result = canvas;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtImageAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            /// <summary>
            /// 画像Annotation処理を実行します。
            /// </summary>
            /// <param name="i_imageSource">表示する元画像のImageSource</param>
            /// <param name="i_originalWidth">表示する元画像のサイズ幅</param>
            /// <param name="i_originalHeight">表示する元画像のサイズ高さ</param>
            /// <param name="i_imageWidth">表示する画像のサイズ幅</param>
            /// <param name="i_imageHeight">表示する画像のサイズ高さ</param>
            /// <param name="i_angle">設定角度</param>
            /// <param name="i_opacity">不透明度</param>
            /// <returns>描画可能クラスのインスタンス</returns>
            internal static System.Windows.Controls.Grid GetImageAnnotationUIElement(ImageSource i_imageSource, double i_originalWidth, double i_originalHeight, double i_imageWidth, double i_imageHeight, double i_angle, double i_opacity)
            {
                System.Windows.Controls.Grid result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtImageAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_imageSource, i_originalWidth, i_originalHeight, i_imageWidth, i_imageHeight, i_angle, i_opacity);

                    if (null != i_imageSource)
                    {
                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                        image.BeginInit();
                        image.Source = i_imageSource;
                        // Fill stretches the source to exactly the original width and height set
                        // next, whatever its own pixel size is.
                        image.Stretch = System.Windows.Media.Stretch.Fill;
                        image.Width = i_originalWidth;
                        image.Height = i_originalHeight;
                        image.EndInit();
                        // Set after EndInit. As a layout transform, the rotated bounds take part
                        // in layout, so a 100×50 image rotated by 90 occupies 50×100 in the grid.
                        image.LayoutTransform = new RotateTransform(i_angle, 0.5, 0.5);

                        System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid();
                        grid.BeginInit();
                        grid.Children.Add(image);
                        // The grid has the display size, while the image inside keeps the original
                        // size, so grid layout decides how the image fits.
                        grid.Width = i_imageWidth;
                        grid.Height = i_imageHeight;
                        // Opacity on the grid applies to the image and the background together.
                        grid.Opacity = i_opacity;
                        grid.Background = System.Windows.Media.Brushes.Transparent;
                        grid.EndInit();

                        result = grid;
                    }
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtImageAnnotationDrawerCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion
        }

        #endregion

        #region Stamp内部クラス

        /// <summary>
        /// CDtStampAnnotationのUIElement生成クラスです。
        /// </summary>
        /// <remarks>
        /// 分かりにくく安易に内部クラスを使うべきではありませんが
        /// 「散在するスタンプ用処理を１箇所に纏める事を優先」する為に敢えて特例的に使用しました。
        /// </remarks>
        private static class CDtStampAnnotationElementCreator
        {
            #region GetDateStampAnnotationUIElement

            /// <summary>
            /// 日付スタンプUIElementを描画する
            /// </summary>
            /// <param name="i_drawingInfo">描画情報</param>
            /// <returns>日付スタンプのUIElement</returns>
            internal static UIElement GetDateStampAnnotationUIElement(CDtStampAnnotationDrawingInfo i_drawingInfo)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_drawingInfo);

                    //文字列を取得
                    string text = string.Empty;
                    CDtTextPropertySettings textProperty = null;
                    double lineSpacing = 0d;

                    // Only the first Date block is used; any other blocks are ignored.
                    foreach (CDtStampBlockDrawingInfo blockInfo in i_drawingInfo.BlockInfoList)
                    {
                        if (blockInfo.BlockType == DtBlockType.Date)
                        {
                            text = blockInfo.Text;
                            // Cloned so that the font size written while the stamp is built does
                            // not change the block's own settings.
                            textProperty = blockInfo.TextProperty.Clone();
                            lineSpacing = blockInfo.LineSpacing;
                            break;
                        }
                    }

                    // Opacity 1 and a parent size of 0×0 make the stamp take its own computed size
                    // at full opacity; the as-cast gives null if the element is not a Grid.
                    Grid element = GetStampAnnotationUIElement(text, textProperty.FontColor, 1, textProperty, 0, 0, lineSpacing) as Grid;
                    // A layout transform, so the rotated bounds take part in the parent's layout.
                    element.LayoutTransform = new RotateTransform(i_drawingInfo.RotateAngle);

                    result = element;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            /// <summary>
            /// テキストスタンプAnnotationのUIElementを描画する
            /// </summary>
            /// <param name="i_drawingInfo">描画情報</param>
            /// <returns>テキストスタンプAnnotationのUIElement</returns>
            internal static UIElement GetTextStampAnnotationUIElement(CDtTextStampAnnotationDrawingInfo i_drawingInfo)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_drawingInfo);

                    // テキストスタンプ描画情報を作成
                    Editor.Common.CDtTextStampAnnotationDrawArgs args = CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(i_drawingInfo);
                    // Overrides whatever opacity the drawing info carried.
                    args.Opacity = 1; // 不透明度固定

                    // テキストスタンプUIElementを取得
                    Grid element = GetTextStampAnnotationUIElement(args) as Grid;
                    // The as-cast gives null for an element that is not a Grid; null is then
                    // returned without rotation.
                    if (null != element)
                    {
                        element.LayoutTransform = new RotateTransform(i_drawingInfo.RotateAngle);
                        result = element;
                    }
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            /// <summary>
            /// テキストスタンプAnnotationのUIElementを描画する
            /// </summary>
            /// <param name="i_args">描画引数</param>
            /// <returns>テキストスタンプAnnotationのUIElement</returns>
            public static UIElement GetTextStampAnnotationUIElement(Editor.Common.CDtTextStampAnnotationDrawArgs i_args)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_args);

                    // GetTextStampInfo supplies the stamp size, border rectangle, blocks and
                    // output font sizes that drive all of the layout below.
                    CDtTextStampInfo textStampInfo = CDtAnnotationDrawerUtility.GetTextStampInfo(i_args);
                    result = GetTextStampAnnotationUIElement(i_args, textStampInfo);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// テキストスタンプAnnotationのUIElementを描画する
            /// </summary>
            /// <param name="i_args">描画引数</param>
            /// <param name="i_textStampInfo">テキストスタンプ情報</param>
            /// <returns>テキストスタンプAnnotationのUIElement</returns>
            public static UIElement GetTextStampAnnotationUIElement(Editor.Common.CDtTextStampAnnotationDrawArgs i_args, CDtTextStampInfo i_textStampInfo)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_args);

                    CDtTextStampInfo textStampInfo = i_textStampInfo;

                    // スタンプサイズ
                    Size stampSize = textStampInfo.StampSize;

                    // スタンプ枠領域
                    Rect stampBoxRect = textStampInfo.BorderRect;

                    // 親要素のサイズ
                    Size parentSize = new Size(i_args.ParentWidth, i_args.ParentHeight);
                    // Example: a parent of 0×0 with a stamp of 120×60 is replaced by 120×60, so
                    // the base grid's outer columns and rows get zero size.
                    if (parentSize.Width <= 0 || parentSize.Height <= 0)
                    {
                        // 親要素のサイズが0以下の場合はスタンプサイズで補正
                        parentSize = stampSize;
                    }

                    // スタンプの中心座標
                    Point stampCenter = new Point(stampSize.Width / 2d, stampSize.Height / 2d);

                    // スタンプの中心座標がゼロ座標になるように補正した中心座標
                    Point stampCenterPositionFixedValue = new Point(parentSize.Width / 2d, parentSize.Height / 2d);

                    // スタンプサイズが親要素の内部に収まるようにするためのMargin値（はみ出している場合はマイナス値が入る）
                    Thickness overMargin = new Thickness();

                    // ベースを作成
                    Grid stampBaseGrid = createStampBaseGrid(parentSize, stampCenterPositionFixedValue, stampSize, ref overMargin);

                    // 位置が補正されたスタンプ情報
                    Canvas fixCanvas = new Canvas();
                    // The canvas has the full stamp size. For an overflowing stamp, the negative
                    // margin from createStampBaseGrid lets it extend past its grid cell by the
                    // same amount on both sides.
                    fixCanvas.Width = stampSize.Width;
                    fixCanvas.Height = stampSize.Height;
                    fixCanvas.Margin = overMargin;
                    // Clips children to the stamp rectangle, so text boxes and the frame never
                    // draw outside the stamp.
                    fixCanvas.Clip = new RectangleGeometry(new Rect(0, 0, fixCanvas.Width, fixCanvas.Height));
                    // Column 1 and row 1 are the middle star cells, which createStampBaseGrid
                    // sizes to the stamp area.
                    Grid.SetColumn(fixCanvas, 1);
                    Grid.SetRow(fixCanvas, 1);
                    stampBaseGrid.Children.Add(fixCanvas);

                    // 不透明度
                    stampBaseGrid.Opacity = i_args.Opacity;

                    // 最大フォントサイズ
                    double maxFontSize = 0d;

                    //各ブロック見ていく
                    for (int i = 0; i < textStampInfo.BlockInfoList.Count; i++)
                    {
                        // Block i of the stamp info is paired by index with BlockSettings[i] of
                        // the arguments, so the two lists must be in the same order. The font size
                        // written below changes i_args itself, so after the call it holds the
                        // output sizes from layout.
                        foreach (CDtTextStampTextBoxInfo textBoxInfo in textStampInfo.BlockInfoList[i].TextBoxInfo)
                        {
                            if (string.IsNullOrEmpty(textBoxInfo.Text))
                            {
                                // Empty text boxes add nothing, do not change the font size and do
                                // not count toward the maximum.
                                continue;
                            }

                            //テキストプロパティを文字出力結果に基づいて書き換える（いじるのはフォントサイズのみ）
                            i_args.BlockSettings[i].PropertySettings.FontSize = textStampInfo.BlockInfoList[i].OutputFontSize;

                            //これまでの倍率を取っておいて、最大を行間スライダーで用いる
                            if (maxFontSize < textStampInfo.BlockInfoList[i].OutputFontSize)
                            {
                                // Tracks the largest output size among non-empty boxes; it stays 0
                                // when every box is empty, and it is passed on to the frame
                                // drawing.
                                maxFontSize = textStampInfo.BlockInfoList[i].OutputFontSize;
                            }

                            // テキストボックス項目情報
                            TextBox textBox = CDtAnnotationDrawerUtility.CreateTextBox(i_args.BlockSettings[i].PropertySettings, textBoxInfo.TextRect, textBoxInfo.Text);
                            // Each text box is created from its block's updated settings, placed
                            // at its TextRect and added to the clipped canvas.
                            fixCanvas.Children.Add(textBox);
                        }
                    }

                    // スタンプのベースをCanvasに適用
                    CDtAnnotationDrawerUtility.ApplyStampBaseToCanvas(stampSize, fixCanvas);

                    // 区切り線のGeometryGroupを作成
                    GeometryGroup separator = CDtAnnotationDrawerUtility.CreateSeparatorGroup(textStampInfo);

                    //スタンプの印枠描画
                    CDtAnnotationDrawerUtility.ApplyStampBoxToCanvas(i_args.StampBoxType, maxFontSize, stampBoxRect, stampCenter, i_args.BaseColor.CloneCurrentValue(), i_args.RoundRatio, separator, fixCanvas);

                    // The caller receives the base grid, whose scale transform, when present,
                    // shrinks an overflowing stamp.
                    result = stampBaseGrid;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            /// <summary>
            /// 縦書きテキストスタンプのUIElementを取得する処理
            /// </summary>
            /// <param name="i_args">描画引数</param>
            /// <returns>縦書きテキストスタンプAnnotationのUIElement</returns>
            internal static UIElement GetVerticalTextStampAnnotationUIElement(Editor.Common.CDtVerticalTextStampAnnotationDrawArgs i_args)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_args);

                    // 縦書きテキストスタンプ画像を取得する
                    BitmapImage bitmapImage = CDtAnnotationDrawerUtility.GetVerticalTextStampImage(i_args);

                    // 縦書きテキストスタンプの画像を元にUIElementを作成する
                    result = GetVerticalTextStampAnnotationUIElement(i_args, bitmapImage);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// 縦書きテキストスタンプのUIElementを取得する処理
            /// </summary>
            /// <param name="i_args">描画引数</param>
            /// <param name="i_bitmapImage">ビットマップイメージ</param>
            /// <returns>縦書きテキストスタンプAnnotationのUIElement</returns>
            internal static UIElement GetVerticalTextStampAnnotationUIElement(Editor.Common.CDtVerticalTextStampAnnotationDrawArgs i_args, BitmapImage i_bitmapImage)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_args);

                    // 縦書きテキストスタンプの画像を元にImageコントロールを作成して返す
                    System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                    image.BeginInit();
                    image.Source = i_bitmapImage;
                    image.Stretch = System.Windows.Media.Stretch.None;
                    // The size follows the bitmap's size in device-independent units, so with
                    // Stretch.None the element matches the rendered stamp one to one.
                    image.Width = i_bitmapImage.Width;
                    image.Height = i_bitmapImage.Height;
                    image.EndInit();
                    // A top margin of -1 moves the image one unit up relative to its grid cell.
                    image.Margin = new Thickness(0, -1, 0, 0);

                    Grid grid = new Grid();
                    grid.BeginInit();
                    grid.Children.Add(image);
                    grid.Width = i_bitmapImage.Width;
                    grid.Height = i_bitmapImage.Height;
                    grid.Background = System.Windows.Media.Brushes.Transparent;
                    grid.EndInit();

                    // Opacity from the drawing info is applied only when ReflectOpacity is set;
                    // otherwise the grid stays fully opaque.
                    if (i_args.ReflectOpacity)
                    {
                        grid.Opacity = i_args.TextStampDrawingInfo.Opacity;
                    }

                    result = grid;
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            /// <summary>
            /// 押印Annotation処理を実行します。
            /// </summary>
            /// <param name="i_text">表示する文字列</param>
            /// <param name="i_baseColor">基準色</param>
            /// <param name="i_opacity">不透明度 0:透過～1:不透過</param>
            /// <param name="i_textProperty">文字列のフォント情報</param>
            /// <param name="i_parentWidth">親要素の幅</param>
            /// <param name="i_parentHeight">親要素の高さ</param>
            /// <param name="i_lineSpacing">行間値</param>
            internal static UIElement GetStampAnnotationUIElement(string i_text, Brush i_baseColor, double i_opacity, CDtTextPropertySettings i_textProperty, double i_parentWidth, double i_parentHeight, double i_lineSpacing)
            {
                UIElement result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_text, i_baseColor, i_opacity, i_textProperty, i_parentWidth, i_parentHeight);

                    if (null == i_textProperty)
                    {
                        // The error is logged before it is thrown, and the finally block then logs
                        // a null result.
                        ArgumentNullException ex = new ArgumentNullException("i_textProperty");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }

                    // テキストスタンプ描画引数を作成
                    Editor.Common.CDtTextStampAnnotationDrawArgs args = CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(i_text, i_baseColor, i_opacity, i_textProperty, i_parentWidth, i_parentHeight, i_lineSpacing, DtTextStampSizings.SpecifiedOuterSize);

                    // テキストスタンプUIElementを取得
                    result = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(args) as Grid;
                    // The element is built through the outer facade, which forwards back to this
                    // class's GetTextStampAnnotationUIElement(args) using the SpecifiedOuterSize
                    // sizing mode; a non-Grid result becomes null through the as-cast.
                    return result;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }
            }

            #endregion

            #region create

            /// <summary>
            /// 領域いっぱいのベースのGridを作成する
            /// </summary>
            /// <param name="i_size">想定スタンプサイズ</param>
            /// <param name="i_center">中央座標（図形と考えた図形の中央座標で要素としてはマイナス始まり）</param>
            /// <param name="i_textSize">文字列サイズ（何も無くジャストフィットしてると仮定して）</param>
            /// <param name="o_overMargin">図形がベースからはみ出した場合に反転することで始点を固定で作れる様なMargin値を入れて帰す（その値も含めてのサイズを考えて表示するように）</param>
            /// <returns>はみ出た物は少し侵食する形ですが入りきる様になったサイズのベース</returns>
            private static Grid createStampBaseGrid(Size i_size, Point i_center, Size i_textSize, ref Thickness o_overMargin)
            {
                Grid retValue = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_size, i_center, i_textSize, o_overMargin);

                    /////////////////////////////////////////////
                    // 座標補正補正後のスタンプサイズであるbaseサイズを求める処理
                    /////////////////////////////////////////////
                    double baseMarginTop = 0;
                    // These stay 0 unless the stamp overflows the parent; they then hold the
                    // negative overflow that sets the margin and the zoom.
                    double baseMarginLeft = 0;

                    // These start as the stamp size and shrink by any overflow, becoming the size
                    // of the middle cell.
                    double textDrawAreaWidth = i_textSize.Width;
                    double textDrawAreaHeight = i_textSize.Height;

                    // The left gap is the center minus half the stamp width, with a floor of 0,
                    // and the right gap is whatever remains of the parent width. Example: a parent
                    // 200 wide, center 100 and stamp 120 give left 40 and right 40.
                    double left = Math.Max(i_center.X - textDrawAreaWidth / 2, 0);
                    double right = i_size.Width - left - textDrawAreaWidth;
                    // The vertical axis works the same way: a parent 100 high, center 50 and stamp
                    // 60 give top 20 and bottom 20.
                    double top = Math.Max(i_center.Y - textDrawAreaHeight / 2, 0);
                    double bottom = i_size.Height - top - textDrawAreaHeight;

                    // 図形が親領域右端を超えた時の処理 
                    if (right < 0)
                    {
                        // 図形の左端座標を補正（スタンプ座標系）
                        left += right;

                        // 図形の左端がスタンプ領域内に収まったので右端を調整
                        right = 0;

                        // スタンプ座標系でゼロ座標あたりを超えたら
                        if (left < 0)
                        {
                            //マイナス側にオーバーしているので補正前のサイズになるように補正後サイズを広げる処理
                            if (Math.Abs(left) <= right)
                            {
                                right += left;
                            }
                            else
                            {
                                // Worked example: a parent 100 wide and a stamp 150 wide give left
                                // 0 and right -50. Left becomes -50 and right 0, so the middle
                                // width becomes 100 and baseMarginLeft becomes -50.
                                textDrawAreaWidth += left;
                                // This negative overflow is later split into equal left and right
                                // margins, -25 each in the example, and also sets the zoom rate.
                                baseMarginLeft = left;
                            }

                            // 左端を調整(ゼロ座標から始まる様に)
                            left = 0;
                        }
                    }

                    // 図形が親領域下端を超えた時の処理 
                    if (bottom < 0)
                    {
                        // 図形の上端座標を補正（スタンプ座標系）
                        top += bottom;

                        // 図形の上端がスタンプ領域内に収まったので下端を調整
                        bottom = 0;

                        // スタンプ座標系でゼロ座標あたりを超えたら
                        if (top < 0)
                        {
                            //マイナス側にオーバーしているので補正前のサイズになるように補正後サイズを広げる処理
                            if (Math.Abs(top) <= bottom)
                            {
                                bottom += top;
                            }
                            else
                            {
                                // Vertical counterpart: a parent 100 high with a stamp 130 high
                                // gives top -30, a middle height of 100 and baseMarginTop -30.
                                textDrawAreaHeight += top;
                                // Split later into equal top and bottom margins of -15 in that
                                // example.
                                baseMarginTop = top;
                            }

                            // 上端を調整(ゼロ座標から始まる様に)
                            top = 0;
                        }
                    }

                    // スタンプ座標ヘ補正
                    left = Math.Max(left, 0);
                    top = Math.Max(top, 0);

                    //補正した値を返却用変数にセット
                    o_overMargin = new Thickness(baseMarginLeft / 2, baseMarginTop / 2, baseMarginLeft / 2, baseMarginTop / 2);

                    ////////////////////////////////
                    //baseを作成
                    ////////////////////////////////
                    retValue = new Grid();

                    // The grid takes the full parent size; its three columns and three rows split
                    // it in the ratios left:middle:right and top:middle:bottom.
                    retValue.Width = i_size.Width;
                    retValue.Height = i_size.Height;

                    // Star weights equal to the gap sizes give absolute sizes because they add up
                    // to the grid size: 40*, 120* and 40* in a 200-wide grid give 40, 120 and 40.
                    retValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(left, GridUnitType.Star) });
                    retValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(textDrawAreaWidth, GridUnitType.Star) });
                    retValue.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(right, GridUnitType.Star) });

                    // Rows follow the same rule with top, middle height and bottom.
                    retValue.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(top, GridUnitType.Star) });
                    retValue.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(textDrawAreaHeight, GridUnitType.Star) });
                    retValue.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(bottom, GridUnitType.Star) });

                    // Identity by default; replaced by a scale only when the stamp overflowed.
                    retValue.RenderTransform = System.Windows.Media.Transform.Identity;
                    // Scaling happens about the grid center, so a shrunken stamp stays centered in
                    // the parent.
                    retValue.RenderTransformOrigin = new Point(0.5, 0.5);

                    // baseMarginLeft and baseMarginTop are zero or negative, so each ratio is at
                    // most 1. In the 150-in-100 example the width ratio is 100/150, about 0.67,
                    // which shrinks the 150-wide canvas back to 100.
                    double zoomRate = Math.Min(i_size.Width / (i_size.Width - baseMarginLeft), i_size.Height / (i_size.Height - baseMarginTop));
                    if (zoomRate < 1)
                    {
                        // Both axes use the smaller ratio, which keeps the stamp's aspect ratio.
                        retValue.RenderTransform = new ScaleTransform { ScaleX = zoomRate, ScaleY = zoomRate };
                    }
                }
                finally
                {
                    // Also logs the margin, since it is returned through the ref parameter.
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0} : Result1 = {1}", retValue, o_overMargin);
                }

                return retValue;
            }

            #endregion
        }
        #endregion
        #region Common内部クラス

        /// <summary>
        /// 汎用的な描画処理を含むクラスです。
        /// </summary>
        private static class CDtAnnotationDrawerHelper
        {
            /// <summary>
            /// <see cref="CDtQuad"/>のIListをGeometryに変換する処理
            /// </summary>
            /// <param name="i_quadList">Quadのリスト</param>
            /// <returns>Quadから変換された<see cref="Geometry"/></returns>
            internal static Geometry ConvertQuadsToGeometry(IList<CDtQuad> i_quadList)
            {
                Geometry resultQuadsToGeometry = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_quadList);

                    // A null list gives null. An empty list also gives null, because no group is
                    // ever formed.
                    if (null != i_quadList)
                    {
                        // 作成中のGeometry
                        Geometry tmpGeometry = null;

                        // グループ化されたGeometry
                        IList<Geometry> geometryGroup = new List<Geometry>();

                        // ポリゴンをすべて結合する
                        // クリップで指定できる最大頂点が50000なので小さめ(1400以上が目安)にグループ化をして処理をしています
                        for (int i = 0; i < i_quadList.Count; i++)
                        {
                            // Drawing準備
                            PathFigure figure = new PathFigure();
                            CDtQuad quad = i_quadList[i];
                            {
                                // Corners are joined in the order LeftTop, RightTop, RightBottom,
                                // LeftBottom and then closed, so each quad's corners must follow
                                // that perimeter order to form a simple four-sided shape.
                                figure.StartPoint = quad.LeftTop;
                                figure.IsClosed = true;
                                LineSegment ls1 = new LineSegment(quad.RightTop, true);
                                LineSegment ls2 = new LineSegment(quad.RightBottom, true);
                                LineSegment ls3 = new LineSegment(quad.LeftBottom, true);
                                figure.Segments.Add(ls1);
                                figure.Segments.Add(ls2);
                                figure.Segments.Add(ls3);
                            }
                            PathGeometry pg = new PathGeometry();
                            pg.Figures.Add(figure);
                            // Each small geometry is frozen, which makes it read-only, before it
                            // is combined.
                            pg.Freeze();

                            if (null == tmpGeometry)
                            {
                                tmpGeometry = pg;
                            }
                            else
                            {
                                // Union merges overlapping quads into one outline; the tolerance
                                // of 1 in absolute units sets how finely curves are approximated
                                // while combining.
                                tmpGeometry = System.Windows.Media.Geometry.Combine(tmpGeometry, pg, GeometryCombineMode.Union, null, 1d, ToleranceType.Absolute);

                            }

                            // 指定数ごとにグループ化する
                            int tmpNum = i + 1;
                            // A group is closed after every 80 quads and after the last quad.
                            // Example: 200 quads give groups ending at quads 80, 160 and 200.
                            if (0 == tmpNum % 80 || i_quadList.Count <= tmpNum)
                            {
                                geometryGroup.Add(tmpGeometry);
                                tmpGeometry = null;
                            }
                        }

                        // 保存しておいたGeometryを結合してクリップ用ジオメトリとして設定する。
                        if (1 <= geometryGroup.Count)
                        {
                            // The groups are then unioned one by one, starting from the first.
                            tmpGeometry = geometryGroup[0];

                            for (int i = 1; i < geometryGroup.Count; i++)
                            {
                                tmpGeometry = System.Windows.Media.Geometry.Combine(tmpGeometry, geometryGroup[i], GeometryCombineMode.Union, null, 1d, ToleranceType.Absolute);
                            }
                        }

                        // Stays null when the list was empty.
                        resultQuadsToGeometry = tmpGeometry;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", resultQuadsToGeometry);
                }
                return resultQuadsToGeometry;
            }

            /// <summary>
            /// 線のペンを取得します。
            /// </summary>
            /// <param name="i_line">線色の<see cref="SolidColorBrush"/></param>
            /// <param name="i_lineThickness">線の太さ（1/96インチ単位）</param>
            /// <param name="i_lineDashArray">破線パターン</param>
            /// <returns>線のペン</returns>
            /// <exception cref="ArgumentNullException">
            /// i_lineDashArrayがnullの場合にスローされる例外です。
            /// </exception>
            internal static System.Windows.Media.Pen GetLinePen(SolidColorBrush i_line, double i_lineThickness, System.Windows.Media.DoubleCollection i_lineDashArray)
            {
                System.Windows.Media.Pen result = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_line, i_lineThickness, i_lineDashArray);

                    if (null == i_lineDashArray)
                    {
                        ArgumentNullException ex = new ArgumentNullException("i_lineDashArray");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }

                    // The thickness is converted by CDtAnnotationDrawerUtility.ConvertPointToPixel
                    // before it becomes the pen width.
                    double pixelLineThickness = CDtAnnotationDrawerUtility.ConvertPointToPixel(i_lineThickness);

                    result = new System.Windows.Media.Pen(i_line, pixelLineThickness);
                    // Flat dash caps end each dash exactly at its length. WPF dash lengths are
                    // multiples of the pen width, so a pattern of 3,1 with a 2-wide pen draws 6 on
                    // and 2 off, starting at offset 0.
                    result.DashCap = PenLineCap.Flat;

                    // オリジナルの破線パターン
                    result.DashStyle = new DashStyle(i_lineDashArray, 0);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtStampAnnotationElementCreator." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;
            }

            /// <summary>
            /// Lineを構成するPathFigureを作成します。
            /// </summary>
            /// <param name="i_pointCollection">描画する地点のPointCollection</param>
            /// <param name="i_isClosedPath">パスが閉じるか否か</param>
            /// <returns>パスの断片情報（パスが引けなくてnullを返す場合がある）</returns>
            internal static PathFigure CreateLinePathFigure(PointCollection i_pointCollection, bool i_isClosedPath, bool i_isSmoothJoin)
            {
                PathFigure result = null;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationDrawerHelper." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pointCollection, i_isClosedPath, i_isSmoothJoin);

                    // At least two points are needed for one segment; null or shorter input
                    // returns null.
                    if (null != i_pointCollection && 1 < i_pointCollection.Count)
                    {
                        result = new PathFigure();
                        result.IsClosed = i_isClosedPath;

                        result.StartPoint = i_pointCollection[0];

                        // One stroked segment is added per point after the first, so 3 points give
                        // 2 segments; a closed figure adds the edge from the last point back to
                        // the start.
                        for (int i = 1; i < i_pointCollection.Count; i++)
                        {
                            LineSegment seg = new LineSegment(i_pointCollection[i], true);
                            // With a smooth join, no line join is applied at this vertex, so the
                            // pen draws no sharp miter corner there.
                            seg.IsSmoothJoin = i_isSmoothJoin;
                            result.Segments.Add(seg);
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationDrawerHelper." + CIwLogger.GetMethodName(), "Return = {0}", result);
                }

                return result;
            }
        }

        #endregion
    }
    #endregion
}
