/*
 * Builds and caches two open path geometries for one page. The dark one runs along the right and
 * bottom edges and the light one along the left and top, each placed one unit inside the page
 * rectangle. Assigning a different Information discards the cached pair, and the next query
 * rebuilds it, so a caller only has to set Information before calling GetDrawElement or
 * GetFrameGeometry. Frame thickness is always zero because the lines lie inside the page. Every
 * public query throws InvalidOperationException while Information is null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 通常ページ（1枚の用紙）枠描画クラス
    /// 
    /// 用紙の外形に沿って、左・上を明色、右・下を暗色の線で描画します。
    /// 枠は用紙の内側に描画するため、枠の厚さはありません。
    /// </summary>
    internal class CDtFrameDrawerNormal : IDtFrameDrawer
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFrameDrawerNormal";

        /// <summary>
        /// ダークラインジオメトリ
        /// </summary>
        private Geometry m_darkLineGeometry;

        /// <summary>
        /// ライトラインジオメトリ
        /// </summary>
        private Geometry m_lightLineGeometry;

        /// <summary>
        /// 描画情報
        /// </summary>
        private CDtImageInformation _information;

        /// <summary>
        /// 描画情報を取得/設定します
        /// </summary>
        public CDtImageInformation Information
        {
            get
            {
                return _information;
            }

            set
            {
                // The comparison uses object.Equals, so assigning the same or an equal value keeps
                // the cached geometry. Only a different value forces a rebuild on the next query.
                if (!object.Equals(_information, value))
                {
                    _information = value;

                    // ジオメトリクリア
                    this.resetGeometries();
                }
            }
        }

        /// <summary>
        /// このクラスのデバッグ文字列を返します
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Information: {1}", base.ToString(), this.Information);
        }

        /// <summary>
        /// 枠描画要素リストを取得します
        /// </summary>
        /// <returns>枠描画要素リスト</returns>
        public List<DT_FRAME_DRAW_ELEMENT> GetDrawElement()
        {
            List<DT_FRAME_DRAW_ELEMENT> drawElements = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDrawElement");

                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The cache is rebuilt lazily here and in GetFrameGeometry, so both methods return
                // lines built from the same current Information.
                if (!this.isValidGeometries())
                {
                    // 有効な描画情報がないので更新する
                    this.updateGeometries();
                }

                // 描画要素リストを作成
                drawElements = new List<DT_FRAME_DRAW_ELEMENT>();

                // 右、下ライン描画要素作成
                DT_FRAME_DRAW_ELEMENT drawElementDarkLine = new DT_FRAME_DRAW_ELEMENT();
                drawElementDarkLine.Geometry = this.m_darkLineGeometry;
                drawElementDarkLine.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2);
                // A transparent fill keeps the area enclosed by each L-shaped path from covering
                // the page content, so only the strokes are visible.
                drawElementDarkLine.Brush = Brushes.Transparent;
                drawElements.Add(drawElementDarkLine);

                // 左、上ライン描画要素作成
                DT_FRAME_DRAW_ELEMENT drawElementLightLine = new DT_FRAME_DRAW_ELEMENT();
                drawElementLightLine.Geometry = this.m_lightLineGeometry;
                drawElementLightLine.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2);
                drawElementLightLine.Brush = Brushes.Transparent;
                // The dark element is listed before the light one. A caller that paints in list
                // order therefore puts the light stroke over the dark one where their ends
                // overlap.
                drawElements.Add(drawElementLightLine);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDrawElement", "Return = {0}", drawElements);
            }

            return drawElements;
        }

        /// <summary>
        /// 枠描画ジオメトリを取得します
        /// </summary>
        /// <returns>ジオメトリ</returns>
        public Geometry GetFrameGeometry()
        {
            GeometryGroup geometryGroup = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFrameGeometry");

                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (!this.isValidGeometries())
                {
                    // 有効な描画情報がないので更新する
                    this.updateGeometries();
                }

                // 描画ジオメトリを作成
                geometryGroup = new GeometryGroup();
                // The group holds the cached geometry instances themselves, the same ones
                // GetDrawElement hands out.
                geometryGroup.FillRule = FillRule.Nonzero;
                geometryGroup.Children.Add(this.m_darkLineGeometry);
                geometryGroup.Children.Add(this.m_lightLineGeometry);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFrameGeometry", "Return = {0}", geometryGroup);
            }

            return geometryGroup;
        }

        /// <summary>
        /// 枠の厚さを取得します
        /// </summary>
        /// <returns>枠の厚さ</returns>
        public Thickness GetFrameThickness()
        {
            Thickness thickness = new Thickness();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFrameThickness");

                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 厚さ算出データから寸法取得
                thickness = GetFrameThickness(CDtThicknessCalculationData.CreateFrom(this.Information));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFrameThickness", "Return = {0}", thickness);
            }

            return thickness;
        }

        /// <summary>
        /// 枠の厚さを取得します
        /// </summary>
        /// <param name="i_data">枠サイズ計算用データ</param>
        /// <returns>枠の厚さ（通常ページの枠は用紙の内側に描画するため、常に0）</returns>
        public Thickness GetFrameThickness(CDtThicknessCalculationData i_data)
        {
            // The default Thickness is zero on all sides and is never changed afterwards, so the
            // only effect of this method is the null check.
            Thickness thickness = new Thickness();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFrameThickness", "Argument1 = {0}", i_data);

                if (i_data == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFrameThickness", "Return = {0}", thickness);
            }

            return thickness;
        }

        /// <summary>
        /// ジオメトリが有効か否かを判定する
        /// </summary>
        /// <returns>true:ジオメトリあり</returns>
        private bool isValidGeometries()
        {
            // Both fields are set in updateGeometries and cleared together in resetGeometries. If
            // a build throws after the dark line is assigned, the light line is still null, so
            // this returns false and the next query rebuilds both.
            return this.m_darkLineGeometry != null && this.m_lightLineGeometry != null;
        }

        /// <summary>
        /// 描画済みジオメトリをクリアする
        /// </summary>
        private void resetGeometries()
        {
            this.m_darkLineGeometry = null;
            this.m_lightLineGeometry = null;
        }

        /// <summary>
        /// 描画用ジオメトリを更新する
        /// </summary>
        private void updateGeometries()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateGeometries");

                // ライン線幅
                double lineThickness = 1d;

                // ページ外形矩形
                Rect pageRectangle = this.Information.LayoutInformations[0].Rectangle;

                // 線は用紙の内側1の位置に引く。各線の端は相手の線の端を1越えて重ねる。
                Point leftTopPoint = new Point(pageRectangle.Left + lineThickness, pageRectangle.Top + lineThickness);
                Point rightTopPoint = new Point(pageRectangle.Right - lineThickness, leftTopPoint.Y);
                Point rightBottomPoint = new Point(rightTopPoint.X, pageRectangle.Bottom - lineThickness);
                Point leftBottomPoint = new Point(leftTopPoint.X, rightBottomPoint.Y);
                // Example: a page at (0,0) sized 100x50 gives left-top (1,1), right-top (99,1),
                // right-bottom (99,49) and left-bottom (1,49). The light line starts at (1,50) and
                // ends at (100,1), one unit past the dark line's ends, so the corners have no
                // gaps.
                Point lightStartPoint = new Point(leftBottomPoint.X, leftBottomPoint.Y + lineThickness);
                Point lightEndPoint = new Point(rightTopPoint.X + lineThickness, rightTopPoint.Y);

                // 右、下ライン（暗色）
                PathFigure pathFigureDarkLine = new PathFigure();
                // The dark figure runs from right-top down to right-bottom, then left to
                // left-bottom. It is left open, so nothing is stroked back along the top.
                pathFigureDarkLine.StartPoint = rightTopPoint;
                pathFigureDarkLine.Segments.Add(new LineSegment(rightBottomPoint, true));
                pathFigureDarkLine.Segments.Add(new LineSegment(leftBottomPoint, true));

                PathFigureCollection pathFigureCollectionDark = new PathFigureCollection();
                pathFigureCollectionDark.Add(pathFigureDarkLine);

                this.m_darkLineGeometry = new PathGeometry(pathFigureCollectionDark);

                // 左、上ライン（明色）
                PathFigure pathFigureLightLine = new PathFigure();
                // The light figure runs up the left side from one unit below left-bottom to
                // left-top, then right to one unit past right-top.
                pathFigureLightLine.StartPoint = lightStartPoint;
                pathFigureLightLine.Segments.Add(new LineSegment(leftTopPoint, true));
                pathFigureLightLine.Segments.Add(new LineSegment(lightEndPoint, true));

                PathFigureCollection pathFigureCollectionLight = new PathFigureCollection();
                pathFigureCollectionLight.Add(pathFigureLightLine);

                this.m_lightLineGeometry = new PathGeometry(pathFigureCollectionLight);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateGeometries");
            }
        }
    }
}
