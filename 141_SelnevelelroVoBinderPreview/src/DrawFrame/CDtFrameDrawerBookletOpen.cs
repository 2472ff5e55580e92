/*
 * Builds and caches the WPF geometries for the frame around a booklet spread: a shadow band around
 * the pages, light and dark frame lines, and a fold line. Setting Information or Scale to a
 * different value clears all six cached geometries. GetDrawElement and GetFrameGeometry rebuild
 * them on demand through updateGeometries, which picks the landscape or portrait shadow builder
 * from PrintSettings.BookOpening and then calls updatePaperFrameGeometry. GetDrawElement pairs the
 * cached geometries with pens and brushes, and GetFrameGeometry groups them into one
 * GeometryGroup. GetFrameThickness reports the margins the shadow needs. Information must be set
 * before GetDrawElement, GetFrameGeometry or the parameterless GetFrameThickness, or they throw
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 見開き印刷での製本用ページ画像の枠を描画するハンドラ
    /// </summary>
    internal class CDtFrameDrawerBookletOpen : IDtFrameDrawer
    {
        #region -----クラス定義-----
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFrameDrawerBookletOpen";

        #endregion -----クラス定義-----

        #region -----メンバ-----

        /// <summary>
        /// 描画情報
        /// </summary>
        private CDtImageInformation _information;

        /// <summary>
        /// 表示倍率
        /// </summary>
        private double _scale;

        #region ジオメトリ

        /// <summary>
        /// 用紙中心線影状ジオメトリ
        /// </summary>
        private Geometry m_paperCenterLineGeometry;

        /// <summary>
        /// 用紙暗線ジオメトリ
        /// </summary>
        private Geometry m_paperDarkLineGeometry;

        /// <summary>
        /// 用紙明線ジオメトリ
        /// </summary>
        private Geometry m_paperLightLineGeometry;

        /// <summary>
        /// 左影暗線ジオメトリ
        /// </summary>
        private Geometry m_shadowDarkLineGeometry;

        /// <summary>
        /// 左影面ジオメトリ
        /// </summary>
        private Geometry m_shadowFillGeometry;

        /// <summary>
        /// 左影明線ジオメトリ
        /// </summary>
        private Geometry m_shadowLightLineGeometry;

        #endregion ジオメトリ

        #endregion -----メンバ-----

        #region -----プロパティ-----

        /// <summary>
        /// 描画情報を取得または設定します
        /// </summary>
        public CDtImageInformation Information
        {
            get
            {
                return _information;
            }
            set
            {
                // Object.Equals returns true for the same reference, for two nulls, or when
                // _information.Equals(value) says so. In those cases the cached geometries are
                // kept, and only a real change clears them.
                if (!Object.Equals(_information, value))
                {
                    _information = value;

                    // Nulling the geometries makes isValidGeometries fail, so the next
                    // GetDrawElement or GetFrameGeometry rebuilds them from the new value.
                    resetGeometries();
                }
            }
        }

        /// <summary>
        /// 表示倍率を取得または設定します
        /// </summary>
        public double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                // The doubles are boxed and compared by value, so reassigning the same scale keeps
                // the cache; boxed NaN also equals NaN. Within geometry building, Scale is used
                // only for the paper-frame offset, but all six geometries are cleared together.
                if (!Object.Equals(_scale, value))
                {
                    _scale = value;

                    resetGeometries();
                }
            }
        }

        #endregion -----プロパティ-----

        #region -----コンストラクタ/デストラクタ-----

        /// <summary>
        /// 新しいインスタンスを初期化します
        /// </summary>
        public CDtFrameDrawerBookletOpen()
        {
            // Starts at 1.0, so the paper-frame offset equals DEFAULT_LINE_THICK until a caller
            // changes it. Information stays null, so the drawing methods throw until it is set.
            _scale = 1.0;
        }

        #endregion -----コンストラクタ/デストラクタ-----

        #region -----メソッド-----

        #region 基本メソッド

        /// <summary>
        /// 文字列表現を取得します
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Formats with the current culture, so the scale's decimal separator follows the
            // user's locale.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "Base: {0} Information: {1} Scale: {2}",
                                 base.ToString(),
                                 this._information,
                                 this._scale);
        }

        #endregion 基本メソッド

        #region インタフェースメソッド

        /// <summary>
        /// 描画情報を取得します
        /// </summary>
        /// <returns>描画情報</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        public List<DT_FRAME_DRAW_ELEMENT> GetDrawElement()
        {
            // Stays null if the Information check throws, so the finally block then logs a null
            // return.
            List<DT_FRAME_DRAW_ELEMENT> rv_element = null;     // 戻り値

            try
            {
                // Start and end logging are paired through try/finally, so the end entry is
                // written even when an exception leaves the method.
                CDtDefines.LOGGER.LogFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetDrawElement"));

                #region 引数チェック
                // Only the presence of Information is checked here. A non-BookletOpen image type
                // is rejected later, inside updatePaperFrameGeometry, while the cache is being
                // rebuilt.
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                // The six geometries are built as a set, so this check fails if any one of them is
                // null, and the rebuild then replaces all six.
                if (!this.isValidGeometries())
                {
                    this.updateGeometries();
                }
                #endregion ジオメトリ情報更新

                #region 戻り値作成

                #region -----作成-----
                // Six elements are added in a fixed order: the filled shadow first, then the
                // shadow's dark and light lines, the fold line, and the paper frame's dark and
                // light lines. Each line comes after the fill it borders.
                rv_element = new List<DT_FRAME_DRAW_ELEMENT>();
                #endregion -----作成-----

                #region -----影（内側）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    // The cached geometry object is handed out directly, so every call until the
                    // next reset returns the same Geometry instances.
                    element.Geometry = this.m_shadowFillGeometry;
                    // No pen is set, so the shadow face is only filled. Its outline comes from the
                    // separate dark and light line elements that follow.
                    element.Pen = null;
                    element.Brush = CDtFrameDrawerDefines.FRAME_SHADOW_FACE_COLOR_BRUSH;

                    rv_element.Add(element);
                }
                #endregion -----影（内側）-----
                #region -----影（暗線）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    element.Geometry = this.m_shadowDarkLineGeometry;
                    // A new 2-unit pen is made on each call. The dark brush serves both the
                    // shadow's outer edge here and the paper frame's dark edges below.
                    element.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2);
                    // The transparent brush stops these open line paths from being filled as if
                    // they were closed.
                    element.Brush = Brushes.Transparent;

                    rv_element.Add(element);
                }
                #endregion -----影（暗線）-----
                #region -----影（明線）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    element.Geometry = this.m_shadowLightLineGeometry;
                    // The light pen traces the shadow's other outer edges.
                    // updateLandscapeBookletGeometry and updatePaperFrameGeometry decide which
                    // edges each path covers.
                    element.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2);
                    element.Brush = Brushes.Transparent;

                    rv_element.Add(element);
                }
                #endregion -----影（明線）-----
                #region -----用紙中心線影状（明線）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    element.Geometry = this.m_paperCenterLineGeometry;
                    // The fold line uses the same light brush and 2-unit width as the lit frame
                    // edges.
                    element.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2);
                    element.Brush = Brushes.Transparent;

                    rv_element.Add(element);
                }
                #endregion -----用紙中心線影状（明線）-----

                #region -----用紙枠（暗線）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    element.Geometry = this.m_paperDarkLineGeometry;
                    // The dark frame edges are stroked before the light ones, matching the order
                    // the shadow lines use above.
                    element.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2);
                    element.Brush = Brushes.Transparent;

                    rv_element.Add(element);
                }
                #endregion -----用紙枠（暗線）-----
                #region -----用紙枠（明線）-----
                {
                    var element = new DT_FRAME_DRAW_ELEMENT();

                    element.Geometry = this.m_paperLightLineGeometry;
                    element.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2);
                    element.Brush = Brushes.Transparent;

                    rv_element.Add(element);
                }
                #endregion -----用紙枠（明線）-----
                #endregion 戻り値作成
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetDrawElement"), "Return = {0}", rv_element);
            }

            return rv_element;
        }

        /// <summary>
        /// 枠ジオメトリを取得する
        /// </summary>
        /// <returns>枠ジオメトリ</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        public Geometry GetFrameGeometry()
        {
            // Stays null if the Information check throws, and that null is what the finally block
            // logs.
            GeometryGroup rv_geometry = null;     // 戻り値

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameGeometry"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                if (!this.isValidGeometries())
                {
                    this.updateGeometries();
                }
                #endregion ジオメトリ情報更新

                #region ジオメトリ構築
                #region -----作成-----
                // A new group is created on each call, but its children are the cached geometries
                // shared with GetDrawElement, added in the same order.
                rv_geometry = new GeometryGroup();
                // Under EvenOdd, areas covered by two overlapping children would count as outside.
                // Nonzero keeps such overlaps filled unless their windings cancel.
                rv_geometry.FillRule = FillRule.Nonzero;
                #endregion -----作成-----

                #region -----影（内側）-----
                rv_geometry.Children.Add(this.m_shadowFillGeometry);
                #endregion -----影（内側）-----
                #region -----影（暗線）-----
                rv_geometry.Children.Add(this.m_shadowDarkLineGeometry);
                #endregion -----影（暗線）-----
                #region -----影（明線）-----
                rv_geometry.Children.Add(this.m_shadowLightLineGeometry);
                #endregion -----影（明線）-----

                #region -----用紙中心線影状（明線）-----
                rv_geometry.Children.Add(this.m_paperCenterLineGeometry);
                #endregion -----用紙中心線影状（明線）-----
                #region -----用紙枠（暗線）-----
                rv_geometry.Children.Add(this.m_paperDarkLineGeometry);
                #endregion -----用紙枠（暗線）-----
                #region -----用紙枠（明線）-----
                rv_geometry.Children.Add(this.m_paperLightLineGeometry);
                #endregion -----用紙枠（明線）-----
                #endregion ジオメトリ構築
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameGeometry"), "Return = {0}", rv_geometry);
            }

            return rv_geometry;
        }

        /// <summary>
        /// 枠サイズを取得する
        /// </summary>
        /// <returns>枠サイズ</returns>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        public System.Windows.Thickness GetFrameThickness()
        {
            // Begins as an all-zero Thickness, which is what the finally block logs if the
            // Information check throws.
            System.Windows.Thickness rv_thickness = new Thickness();     // 戻り値

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameThickness"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region サイズ反映
                {
                    // The page size and image type come from Information through CreateFrom. Scale
                    // is then overwritten with this drawer's current value before the overload is
                    // called.
                    var data = CDtThicknessCalculationData.CreateFrom(this.Information);

                    data.Scale = this.Scale;

                    // The overload repeats the null and image-type checks, so a non-BookletOpen
                    // Information throws InvalidOperationException from there.
                    rv_thickness = GetFrameThickness(data);
                }
                #endregion サイズ反映
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameThickness"), "Return = {0}", rv_thickness);
            }

            return rv_thickness;
        }

        /// <summary>
        /// 枠サイズを取得する
        /// </summary>
        /// <param name="i_data">枠サイズ計算用データ</param>
        /// <returns>枠サイズ</returns>
        /// <exception cref="System.ArgumentNullException">
        /// 引数がNull
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        public System.Windows.Thickness GetFrameThickness(CDtThicknessCalculationData i_data)
        {
            System.Windows.Thickness rv_thickness = new Thickness();     // 戻り値

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameThickness"), "Argument1 = {0}", i_data);

                #region 引数チェック
                if (i_data == null)
                {
                    var exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The image type is checked here directly, because this overload works from the
                // passed data and never touches Information or the cached geometries.
                if (!DtImageType.BookletOpen.Equals(i_data.ImageType))
                {
                    var exception = new InvalidOperationException("見開き以外の情報が設定されています");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region サイズ反映
                {
                    // The margins depend only on the opening direction and LayoutedPageSize, not
                    // on the layout rectangles the geometries are built from.
                    var bookOpen = i_data.PrintSettings.BookOpening;

                    // OPENING_LEFT and OPENING_RIGHT share the landscape margins, and every
                    // other opening falls to the portrait branch. These ratios must match the
                    // shadow extents built in updateLandscapeBookletGeometry and
                    // updatePortraitBookletGeometry, or the reserved margin will not match the
                    // drawn shadow.
                    if (DtBookOpening.OPENING_LEFT.Equals(bookOpen) || DtBookOpening.OPENING_RIGHT.Equals(bookOpen))
                    {
                        // Example: a 1000 x 700 layouted page gives Left = Right = 1000 x
                        // 0.02015873 ≈ 20.16, Top = 0, and Bottom = 700 x 0.035634119 ≈ 24.94.
                        rv_thickness.Left = i_data.LayoutedPageSize.Width * 0.02015873d;
                        rv_thickness.Top = 0.0d;
                        rv_thickness.Right = i_data.LayoutedPageSize.Width * 0.02015873d;
                        rv_thickness.Bottom = i_data.LayoutedPageSize.Height * 0.035634119d;
                    }
                    else
                    {
                        // Example: a 700 x 1000 page gives Left ≈ 24.94, Top = Bottom ≈ 20.16, and
                        // Right = 0. The portrait shadow has a curved left band and top and bottom
                        // strips, but nothing past the right edge.
                        rv_thickness.Left = i_data.LayoutedPageSize.Width * 0.035634119d;
                        rv_thickness.Top = i_data.LayoutedPageSize.Height * 0.02015873d;
                        rv_thickness.Right = 0.0d;
                        rv_thickness.Bottom = i_data.LayoutedPageSize.Height * 0.02015873d;
                    }
                }
                #endregion サイズ反映
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "GetFrameThickness"), "Return = {0}", rv_thickness);
            }

            return rv_thickness;
        }

        #endregion インタフェースメソッド

        #region サブメソッド

        #region ジオメトリ関連

        /// <summary>
        /// ジオメトリ情報が有効か
        /// </summary>
        /// <returns>ジオメトリ情報が有効か</returns>
        private bool isValidGeometries()
        {
            // Starts false, so when no geometries have been built yet the result stays false
            // without further checks.
            bool rv_valid = false;     // 戻り値

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "isValidGeometries"));

                // Each later test runs only while the result is still true, so the method returns
                // true only when all six fields are non-null.
                if (this.m_paperDarkLineGeometry != null)
                {
                    rv_valid = true;
                }

                if (rv_valid && this.m_paperLightLineGeometry == null)
                {
                    rv_valid = false;
                }

                if (rv_valid && this.m_paperCenterLineGeometry == null)
                {
                    rv_valid = false;
                }

                if (rv_valid && this.m_shadowDarkLineGeometry == null)
                {
                    rv_valid = false;
                }

                if (rv_valid && this.m_shadowFillGeometry == null)
                {
                    rv_valid = false;
                }

                if (rv_valid && this.m_shadowLightLineGeometry == null)
                {
                    rv_valid = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "isValidGeometries"), "Return = {0}", rv_valid);
            }

            return rv_valid;
        }

        /// <summary>
        /// ジオメトリ情報をリセットする
        /// </summary>
        private void resetGeometries()
        {
            // The fields are cleared together. A partly built set can arise only when a rebuild
            // throws midway, for example when updatePaperFrameGeometry rejects the image type
            // after the three shadow fields are written. isValidGeometries still reports false
            // then, and the next call rebuilds everything.
            this.m_paperDarkLineGeometry = null;
            this.m_paperLightLineGeometry = null;
            this.m_paperCenterLineGeometry = null;
            this.m_shadowDarkLineGeometry = null;
            this.m_shadowFillGeometry = null;
            this.m_shadowLightLineGeometry = null;
        }

        /// <summary>
        /// ジオメトリ情報を更新する
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        private void updateGeometries()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "updateGeometries"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                var bookOpen = this.Information.PrintSettings.BookOpening;

                // OPENING_LEFT and OPENING_RIGHT take the landscape shadow, and every other value
                // takes the portrait one. updatePaperFrameGeometry and GetFrameThickness repeat
                // this split, and all three must agree, or the shadow, the frame lines and the
                // reserved margins describe different orientations.
                if (DtBookOpening.OPENING_LEFT.Equals(bookOpen) || DtBookOpening.OPENING_RIGHT.Equals(bookOpen))
                {
                    // Each builder writes the three shadow fields and then calls
                    // updatePaperFrameGeometry for the other three, so this one call refills the
                    // whole cache.
                    this.updateLandscapeBookletGeometry();
                }
                else
                {
                    this.updatePortraitBookletGeometry();
                }
                #endregion ジオメトリ情報更新
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "updateGeometries"));
            }
        }

        /// <summary>
        /// 横長の製本ジオメトリ情報を更新する
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        private void updateLandscapeBookletGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "updateLandscapeBookletGeometry"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                #region -----補正-----
                // Every point below is shifted by this fixed 1 unit toward the pages. Unlike the
                // offset in updatePaperFrameGeometry, it does not depend on Scale.
                double offset = 1.0d;
                #endregion -----補正-----

                #region -----領域計算-----
                // imageAreaRect ends up as the first non-empty layout rectangle, and
                // wholeWithoutShadowRect as the union of all of them. The shadow's thickness is
                // sized from the first, and its position from the union.
                var imageAreaRect = Rect.Empty;
                var wholeWithoutShadowRect = Rect.Empty;
                foreach (var layout in this.Information.LayoutInformations)
                {
                    // The IsEmpty test, not a first-iteration flag, picks the seed, so an empty
                    // first rectangle is skipped and the next one seeds both rects. With no
                    // layouts, both stay Rect.Empty: every point below becomes non-finite, and the
                    // paper-frame step throws.
                    if (wholeWithoutShadowRect.IsEmpty)
                    {
                        wholeWithoutShadowRect = layout.Rectangle;
                        imageAreaRect = layout.Rectangle;
                    }
                    else
                    {
                        // Union is a void instance method on the Rect struct, so it grows this
                        // local variable in place.
                        wholeWithoutShadowRect.Union(layout.Rectangle);
                    }
                }

                // Worked example: two 500 x 700 pages side by side at (0,0) and (500,0) give the
                // union (0,0,1000,700). Then extendSizeRight ≈ 10.08 (used as the width of both
                // side strips), extendSizeTop ≈ 14.97, extendSizeMiddle ≈ 7.48, and
                // extendSizeBottom ≈ 24.94.
                var extendSizeRight = imageAreaRect.Width * 0.02015873d;
                var extendSizeTop = imageAreaRect.Height * 0.021380471d;
                var extendSizeMiddle = imageAreaRect.Height * 0.010690236d;
                var extendSizeBottom = imageAreaRect.Height * 0.035634119d;

                // Example: (999, 15.97). The y is extendSizeTop + 1 as an absolute coordinate, not
                // an offset from the union's top, so the side strips start at that height.
                var shadowRightTop = new Point(wholeWithoutShadowRect.Right - offset,
                                               extendSizeTop + offset);

                // Example: (1009.08, 15.97), the outer top corner of the right strip.
                var shadowOutRightTop = new Point(shadowRightTop.X + extendSizeRight,
                                                  shadowRightTop.Y);

                // Example: (1009.08, 723.94), the band's outer bottom-right corner,
                // extendSizeBottom − 1 below the pages.
                var shadowOutRightBottom = new Point(shadowOutRightTop.X,
                                                     wholeWithoutShadowRect.Bottom + extendSizeBottom - offset);

                // Example: (500, 706.48). This midpoint of the bottom edge lies only
                // extendSizeMiddle − 1 below the pages, so the outer bottom edge curves up toward
                // the centre.
                var shadowMiddleBottom = new Point(wholeWithoutShadowRect.Left + (wholeWithoutShadowRect.Width / 2d),
                                                   wholeWithoutShadowRect.Bottom + extendSizeMiddle - offset);

                // Example: (-9.08, 723.94), the mirror of shadowOutRightBottom on the left.
                var shadowOutLeftBottom = new Point(wholeWithoutShadowRect.Left - extendSizeRight + offset,
                                                    shadowOutRightBottom.Y);

                // Example: (-9.08, 724.94), one unit below the outer bottom-left corner. It is
                // used only as the start of the light line.
                var shadowCenterLeftBottom = new Point(shadowOutLeftBottom.X,
                                                       shadowOutLeftBottom.Y + offset);

                // Example: (-9.08, 15.97), the outer top corner of the left strip.
                var shadowCenterLeftTop = new Point(shadowOutLeftBottom.X,
                                                    shadowRightTop.Y);

                // Example: (1.00, 15.97), the inner top corner of the left strip, one strip width
                // back to the right.
                var shadowOutLeftTop = new Point(shadowCenterLeftTop.X + extendSizeRight,
                                                 shadowCenterLeftTop.Y);

                // Example: (1.00, 699), the inner bottom-left corner, one unit above the pages'
                // bottom.
                var shadowOutBottom = new Point(shadowOutLeftTop.X,
                                                wholeWithoutShadowRect.Bottom - offset);

                // Example: (999, 699), the inner bottom-right corner, which closes the inner edge
                // below the pages.
                var shadowCenterBottom = new Point(shadowRightTop.X,
                                                   shadowOutBottom.Y);

                // A control point one third of the way from the left corner to the midpoint: x ≈
                // -9.08 + 509.08 × 0.33 ≈ 158.92, at y ≈ 706.48. It drives the second curve.
                var cubicPointRight = new Point(shadowOutLeftBottom.X + ((shadowMiddleBottom.X - shadowOutLeftBottom.X) * 0.33d),
                                                shadowMiddleBottom.Y);

                // The mirrored control point, at x ≈ 1009.08 − 168.00 ≈ 841.08. It drives the
                // first curve, which runs from the right corner to the midpoint.
                var cubicPointLeft = new Point(shadowOutRightBottom.X - ((shadowOutRightBottom.X - shadowMiddleBottom.X) * 0.33d),
                                               shadowMiddleBottom.Y);

                // The segments are created once and shared, so the fill, dark-line and light-line
                // figures reuse the same segment objects and follow the same edges.
                var segmentLineRightTop = new LineSegment(shadowOutRightTop, true);
                var segmentLineRightBottom = new LineSegment(shadowOutRightBottom, true);
                var segmentLineLeftBottom = new LineSegment(shadowCenterLeftTop, true);
                var segmentLineLeftTop = new LineSegment(shadowOutLeftTop, true);
                var segmentLineBoardBottom = new LineSegment(shadowOutBottom, true);
                var segmentLineBoardTop = new LineSegment(shadowCenterBottom, true);
                // A quadratic segment starts from the previous point, so this curve runs from
                // shadowOutRightBottom to shadowMiddleBottom and must follow
                // segmentLineRightBottom in every figure.
                var segmentBezierCoverTop = new QuadraticBezierSegment(cubicPointLeft,
                                                                       shadowMiddleBottom,
                                                                       true);
                // This curve continues from the midpoint to shadowOutLeftBottom. Both control
                // points sit at the midpoint's height, so the two curves meet there with a
                // horizontal tangent and join smoothly.
                var segmentBezierCoverBottom = new QuadraticBezierSegment(cubicPointRight,
                                                                          shadowOutLeftBottom,
                                                                          true);
                #endregion -----領域計算-----

                #region ジオメトリ作成
                #region -----影（内側）-----
                {
                    var pathFigure = new PathFigure();

                    // Trace in the example: from (999,15.97) out to (1009.08,15.97), down to
                    // (1009.08,723.94), curving through (500,706.48) to (-9.08,723.94), up to
                    // (-9.08,15.97), over to (1,15.97), down to (1,699), and across to (999,699).
                    // The figure is left open, and WPF fills it as if closed back to the start,
                    // which gives a U-shaped band around the pages.
                    pathFigure.StartPoint = shadowRightTop;
                    pathFigure.Segments.Add(segmentLineRightTop);
                    pathFigure.Segments.Add(segmentLineRightBottom);
                    pathFigure.Segments.Add(segmentBezierCoverTop);
                    pathFigure.Segments.Add(segmentBezierCoverBottom);
                    pathFigure.Segments.Add(segmentLineLeftBottom);
                    pathFigure.Segments.Add(segmentLineLeftTop);
                    pathFigure.Segments.Add(segmentLineBoardBottom);
                    pathFigure.Segments.Add(segmentLineBoardTop);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowFillGeometry = new PathGeometry(collection);
                }
                #endregion -----影（内側）-----
                #region -----影（明線）-----
                {
                    var pathFigure = new PathFigure();

                    // Starts one unit below shadowOutLeftBottom, then follows the left strip's
                    // outer edge and its top edge.
                    pathFigure.StartPoint = shadowCenterLeftBottom;
                    pathFigure.Segments.Add(segmentLineLeftBottom);
                    pathFigure.Segments.Add(segmentLineLeftTop);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowLightLineGeometry = new PathGeometry(collection);
                }
                #endregion -----影（明線）-----

                #region -----影（暗線）-----
                {
                    var pathFigure = new PathFigure();

                    // The dark line follows the fill's first four segments: the right strip's top,
                    // its outer edge, and both bottom curves. It ends at the left corner, next to
                    // where the light line begins.
                    pathFigure.StartPoint = shadowRightTop;
                    pathFigure.Segments.Add(segmentLineRightTop);
                    pathFigure.Segments.Add(segmentLineRightBottom);
                    pathFigure.Segments.Add(segmentBezierCoverTop);
                    pathFigure.Segments.Add(segmentBezierCoverBottom);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowDarkLineGeometry = new PathGeometry(collection);
                }
                #endregion -----影（暗線）-----
                #endregion ジオメトリ作成

                // This call fills the remaining three fields. Until it succeeds, isValidGeometries
                // keeps reporting the cache as invalid.
                this.updatePaperFrameGeometry();

                #endregion ジオメトリ情報更新
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "updateLandscapeBookletGeometry"));
            }
        }

        /// <summary>
        /// 縦長の製本ジオメトリ情報を更新する
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        private void updatePortraitBookletGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "updatePortraitBookletGeometry"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                #region -----補正-----
                // The same fixed 1-unit inward shift as the landscape builder, independent of
                // Scale.
                double offset = 1.0d;
                #endregion -----補正-----

                #region -----領域計算-----
                // Seeds and unions exactly as in updateLandscapeBookletGeometry: the first
                // non-empty rectangle sizes the shadow, and the union places it.
                var imageAreaRect = Rect.Empty;
                var wholeWithoutShadowRect = Rect.Empty;
                foreach (var layout in this.Information.LayoutInformations)
                {
                    if (wholeWithoutShadowRect.IsEmpty)
                    {
                        wholeWithoutShadowRect = layout.Rectangle;
                        imageAreaRect = layout.Rectangle;
                    }
                    else
                    {
                        wholeWithoutShadowRect.Union(layout.Rectangle);
                    }
                }

                // Worked example: two 700 x 500 pages stacked at (0,0) and (0,500) give the union
                // (0,0,700,1000). Then extendSizeTop ≈ 10.08 from the height, and extendSizeRight
                // ≈ 14.97, extendSizeMiddle ≈ 7.48 and extendSizeLeft ≈ 24.94 from the width.
                // These are the landscape ratios with the axes swapped.
                var extendSizeTop = imageAreaRect.Height * 0.02015873d;
                var extendSizeRight = imageAreaRect.Width * 0.021380471d;
                var extendSizeMiddle = imageAreaRect.Width * 0.010690236d;
                var extendSizeLeft = imageAreaRect.Width * 0.035634119d;

                // Example: (684.03, 999). The strips stop extendSizeRight + 1 short of the right
                // edge.
                var shadowBottomRight = new Point(wholeWithoutShadowRect.Right - extendSizeRight - offset,
                                                  wholeWithoutShadowRect.Bottom - offset);

                // Example: (684.03, 1009.08), the outer right corner of the bottom strip.
                var shadowOutBottomRight = new Point(shadowBottomRight.X,
                                                     shadowBottomRight.Y + extendSizeTop);

                // Example: (-23.94, 1009.08), the outer bottom-left corner, extendSizeLeft − 1
                // left of the pages.
                var shadowOutBottomLeft = new Point(wholeWithoutShadowRect.Left - extendSizeLeft + offset,
                                                    shadowOutBottomRight.Y);

                // Example: (-6.48, 500), the left-edge midpoint, only extendSizeMiddle − 1 out
                // from the pages, so the outer left edge bows in toward the centre.
                var shadowMiddleLeft = new Point(wholeWithoutShadowRect.Left - extendSizeMiddle + offset,
                                                 wholeWithoutShadowRect.Top + (wholeWithoutShadowRect.Height / 2));

                // Example: (-23.94, -9.08), the outer top-left corner.
                var shadowOutTopLeft = new Point(shadowOutBottomLeft.X,
                                                 wholeWithoutShadowRect.Top - extendSizeTop + offset);
                // Example: (-24.94, -9.08), one unit left of that corner. Only the light line
                // starts here.
                var shadowCenterTopLeft = new Point(shadowOutTopLeft.X - offset,
                                                    shadowOutTopLeft.Y);

                // Example: (684.03, -9.08), the outer right corner of the top strip.
                var shadowCenterTopRight = new Point(shadowBottomRight.X,
                                                     shadowOutTopLeft.Y);

                // Example: (684.03, 1.00), the inner right corner of the top strip.
                var shadowCenterBottomRight = new Point(shadowCenterTopRight.X,
                                                        shadowCenterTopRight.Y + extendSizeTop);

                // Example: (1, 1), the inner top-left corner, one unit inside the pages.
                var shadowCenterBottomLeft = new Point(wholeWithoutShadowRect.Left + offset,
                                                       shadowCenterBottomRight.Y);

                // Example: (1, 999), the inner bottom-left corner, which closes the inner edge
                // down the left side.
                var shadowOutTopRight = new Point(shadowCenterBottomLeft.X,
                                                  shadowBottomRight.Y);

                // A control point one third of the way from the top corner to the midpoint: y ≈
                // -9.08 + 509.08 × 0.33 ≈ 158.92, at x ≈ -6.48.
                var cubicPointTop = new Point(shadowMiddleLeft.X,
                                              shadowOutTopLeft.Y + ((shadowMiddleLeft.Y - shadowOutTopLeft.Y) * 0.33d));

                // Example: y ≈ 1009.08 − 168.00 ≈ 841.08. Both control points share the midpoint's
                // x, so the two curves join smoothly there.
                var cubicPointBottom = new Point(shadowMiddleLeft.X,
                                                 shadowOutBottomLeft.Y - ((shadowOutBottomLeft.Y - shadowMiddleLeft.Y) * 0.33d));

                var segmentLineBoardBottomRight = new LineSegment(shadowOutBottomRight, true);
                var segmentLineBoardBottomLeft = new LineSegment(shadowOutBottomLeft, true);
                var segmentLineTopLeft = new LineSegment(shadowCenterTopRight, true);
                var segmentLineTopRight = new LineSegment(shadowCenterBottomRight, true);
                var segmentLineBottomRight = new LineSegment(shadowCenterBottomLeft, true);
                var segmentLineBottomLeft = new LineSegment(shadowOutTopRight, true);
                // Runs from shadowOutBottomLeft up to shadowMiddleLeft, so it must follow
                // segmentLineBoardBottomLeft. segmentBezierCoverLeft then continues to
                // shadowOutTopLeft.
                var segmentBezierCoverRight = new QuadraticBezierSegment(cubicPointBottom,
                                                                         shadowMiddleLeft,
                                                                         true);
                var segmentBezierCoverLeft = new QuadraticBezierSegment(cubicPointTop,
                                                                        shadowOutTopLeft,
                                                                        true);
                #endregion -----領域計算-----

                #region ジオメトリ作成
                #region -----影（内側）-----
                {
                    var pathFigure = new PathFigure();

                    // Trace: from (684.03,999) down to (684.03,1009.08), left to (-23.94,1009.08),
                    // curving through (-6.48,500) to (-23.94,-9.08), right to (684.03,-9.08), down
                    // to (684.03,1), left to (1,1), and down to (1,999). The implicit close runs
                    // back to the start, giving a band along the bottom, left and top of the
                    // pages.
                    pathFigure.StartPoint = shadowBottomRight;
                    pathFigure.Segments.Add(segmentLineBoardBottomRight);
                    pathFigure.Segments.Add(segmentLineBoardBottomLeft);
                    pathFigure.Segments.Add(segmentBezierCoverRight);
                    pathFigure.Segments.Add(segmentBezierCoverLeft);
                    pathFigure.Segments.Add(segmentLineTopLeft);
                    pathFigure.Segments.Add(segmentLineTopRight);
                    pathFigure.Segments.Add(segmentLineBottomRight);
                    pathFigure.Segments.Add(segmentLineBottomLeft);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowFillGeometry = new PathGeometry(collection);
                }
                #endregion -----影（内側）-----
                #region -----影（明線）-----
                {
                    var pathFigure = new PathFigure();

                    // The light line covers the outer top edge of the top strip and its right end,
                    // starting one unit left of the outer corner.
                    pathFigure.StartPoint = shadowCenterTopLeft;
                    pathFigure.Segments.Add(segmentLineTopLeft);
                    pathFigure.Segments.Add(segmentLineTopRight);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowLightLineGeometry = new PathGeometry(collection);
                }
                #endregion -----影（明線）-----

                #region -----影（暗線）-----
                {
                    var pathFigure = new PathFigure();

                    // The dark line covers the bottom strip's right end and outer bottom edge,
                    // then both curves of the left edge.
                    pathFigure.StartPoint = shadowBottomRight;
                    pathFigure.Segments.Add(segmentLineBoardBottomRight);
                    pathFigure.Segments.Add(segmentLineBoardBottomLeft);
                    pathFigure.Segments.Add(segmentBezierCoverRight);
                    pathFigure.Segments.Add(segmentBezierCoverLeft);

                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(pathFigure);

                    m_shadowDarkLineGeometry = new PathGeometry(collection);
                }
                #endregion -----影（暗線）-----
                #endregion ジオメトリ作成

                // Rebuilds the three frame-line fields from the same layouts. It chooses its
                // orientation independently, from BookOpening.
                this.updatePaperFrameGeometry();

                #endregion ジオメトリ情報更新
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "updatePortraitBookletGeometry"));
            }
        }

        /// <summary>
        /// ページ枠ジオメトリ情報を更新する
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// 描画情報が未設定
        /// </exception>
        private void updatePaperFrameGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("{0}.{1}", LOG_CLASS_NAME, "updatePaperFrameGeometry"));

                #region 引数チェック
                if (this.Information == null)
                {
                    var exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Checked here rather than in the callers, so this is where a non-BookletOpen
                // Information makes GetDrawElement and GetFrameGeometry throw, after the shadow
                // fields have already been replaced.
                if (!this.Information.ImageType.Equals(DtImageType.BookletOpen))
                {
                    var exception = new InvalidOperationException("見開き以外の情報が設定されています");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion 引数チェック

                #region ジオメトリ情報更新
                #region -----定数宣言-----
                // The 1d forces floating-point division, whatever numeric type the ratio constant
                // has.
                const double DEFAULT_LINE_THICK = 1d / CDtFrameDrawerDefines.FRAME_THICK_SIZE_LENGTH_RATIO;
                #endregion -----定数宣言-----

                #region -----補正-----
                // The offset shrinks as Scale grows: at Scale 2 it is half of DEFAULT_LINE_THICK
                // in layout units. A Scale of 0 gives a non-finite offset.
                double offset = (1.0d / this.Scale) * DEFAULT_LINE_THICK;
                #endregion -----補正-----

                #region -----領域計算-----
                // The same seed-and-union pass as the shadow builders. imageAreaRect locates the
                // fold, and the union bounds the frame.
                var imageAreaRect = Rect.Empty;
                var wholeWithoutShadowRect = Rect.Empty;
                foreach (var layout in this.Information.LayoutInformations)
                {
                    if (wholeWithoutShadowRect.IsEmpty)
                    {
                        wholeWithoutShadowRect = layout.Rectangle;
                        imageAreaRect = layout.Rectangle;
                    }
                    else
                    {
                        wholeWithoutShadowRect.Union(layout.Rectangle);
                    }
                }

                // Left and top move in by offset, but width and height shrink by a fixed 2
                // whatever the Scale. The 1000 x 700 example gives (offset, offset, 998, 698). A
                // union under 2 units in either dimension, or Rect.Empty with its negative
                // infinite size, makes the Rect constructor throw ArgumentException.
                var paperFrameRect = new Rect(wholeWithoutShadowRect.Left + offset,
                                              wholeWithoutShadowRect.Top + offset,
                                              wholeWithoutShadowRect.Width - 2d,
                                              wholeWithoutShadowRect.Height - 2d);

                var lightPathFigure = new PathFigure();
                var darkPathFigure = new PathFigure();
                var centerPathFigure = new PathFigure();
                #endregion -----領域計算-----

                #region -----区分別処理-----
                var bookOpen = this.Information.PrintSettings.BookOpening;

                if (DtBookOpening.OPENING_LEFT.Equals(bookOpen) || DtBookOpening.OPENING_RIGHT.Equals(bookOpen))
                {
                    // Landscape: the light path runs from (Left, Bottom + offset) up the left edge
                    // and along the top to (Right + offset, Top), overshooting each far corner by
                    // offset.
                    var start = new Point(paperFrameRect.Left,
                                          paperFrameRect.Bottom + offset);

                    var end = new Point(paperFrameRect.Right + offset,
                                        paperFrameRect.Top);

                    lightPathFigure.StartPoint = start;

                    lightPathFigure.Segments.Add(new LineSegment(paperFrameRect.TopLeft, true));
                    lightPathFigure.Segments.Add(new LineSegment(end, true));

                    // The dark path covers the remaining right and bottom edges, from top-right
                    // through bottom-right to bottom-left.
                    darkPathFigure.StartPoint = paperFrameRect.TopRight;

                    darkPathFigure.Segments.Add(new LineSegment(paperFrameRect.BottomRight, true));
                    darkPathFigure.Segments.Add(new LineSegment(paperFrameRect.BottomLeft, true));

                    // For OPENING_LEFT the fold is at the first page's right edge; otherwise it
                    // is at its left edge. The line spans the paper frame's full height.
                    double bookOpenTop = 0d;
                    if (DtBookOpening.OPENING_LEFT.Equals(bookOpen))
                    {
                        bookOpenTop = imageAreaRect.Right;
                    }
                    else
                    {
                        bookOpenTop = imageAreaRect.Left;
                    }

                    // The x is used without the offset inset. In the side-by-side example,
                    // OPENING_LEFT puts the line at x = 500 and OPENING_RIGHT at x = 0.
                    var centerStart = new Point(bookOpenTop,
                                                paperFrameRect.Top);

                    var centerEnd = new Point(bookOpenTop,
                                              paperFrameRect.Bottom);

                    centerPathFigure.StartPoint = centerStart;

                    centerPathFigure.Segments.Add(new LineSegment(centerEnd, true));
                }
                else
                {
                    // Portrait: the light path runs from (Left − offset, Top) along the top and
                    // down the right edge to (Right, Bottom + offset), overshooting each far
                    // corner by offset.
                    var start = new Point(paperFrameRect.Left - offset,
                                          paperFrameRect.Top);

                    var end = new Point(paperFrameRect.Right,
                                        paperFrameRect.Bottom + offset);

                    lightPathFigure.StartPoint = start;

                    lightPathFigure.Segments.Add(new LineSegment(paperFrameRect.TopRight, true));
                    lightPathFigure.Segments.Add(new LineSegment(end, true));

                    // The dark path covers the bottom and left edges, from bottom-right through
                    // bottom-left to top-left.
                    darkPathFigure.StartPoint = paperFrameRect.BottomRight;

                    darkPathFigure.Segments.Add(new LineSegment(paperFrameRect.BottomLeft, true));
                    darkPathFigure.Segments.Add(new LineSegment(paperFrameRect.TopLeft, true));

                    // Only OPENING_TOP puts the fold at the first page's bottom, and every
                    // other opening that reaches here uses its top. The line crosses the frame
                    // from right to left.
                    double bookOpenTop = 0d;
                    if (DtBookOpening.OPENING_TOP.Equals(bookOpen))
                    {
                        bookOpenTop = imageAreaRect.Bottom;
                    }
                    else
                    {
                        bookOpenTop = imageAreaRect.Top;
                    }

                    // In the stacked example, OPENING_TOP puts the line at y = 500, and any other
                    // portrait opening puts it at y = 0.
                    var centerStart = new Point(paperFrameRect.Right,
                                                bookOpenTop);

                    var centerEnd = new Point(paperFrameRect.Left,
                                              bookOpenTop);

                    centerPathFigure.StartPoint = centerStart;

                    centerPathFigure.Segments.Add(new LineSegment(centerEnd, true));
                }
                #endregion -----区分別処理-----

                #region -----用紙枠（明線）-----
                {
                    // The three figures were filled by whichever branch ran above, so these
                    // assignments are the same for both orientations.
                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(lightPathFigure);

                    m_paperLightLineGeometry = new PathGeometry(collection);
                }
                #endregion -----用紙枠（明線）-----

                #region -----用紙枠（暗線）-----
                {
                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(darkPathFigure);

                    m_paperDarkLineGeometry = new PathGeometry(collection);
                }
                #endregion -----用紙枠（暗線）-----

                #region -----用紙枠（暗線）中央線-----
                {
                    // The fold line becomes its own geometry, which GetDrawElement strokes with
                    // the light pen between the shadow lines and the frame lines.
                    PathFigureCollection collection = new PathFigureCollection();
                    collection.Add(centerPathFigure);

                    m_paperCenterLineGeometry = new PathGeometry(collection);
                }
                #endregion -----用紙枠（暗線）中央線-----
                #endregion ジオメトリ情報更新
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("{0}.{1}", LOG_CLASS_NAME, "updatePaperFrameGeometry"));
            }
        }

        #endregion ジオメトリ関連

        #endregion サブメソッド

        #endregion -----メソッド-----
    }
}
