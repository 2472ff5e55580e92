/*
 * Adjusts annotation drawing info in place before it is turned into PDF annotation info. Sizes are
 * raised to minimums, boxes are pushed back inside the crop box, font sizes are clamped to limits
 * read once from the application resources, and a rotated annotation is transformed so its angle
 * becomes zero. The resize and text-edit entry points share one path: AdjustLineDrawingInfo fills
 * an unset line type, ReplaceIllegalSettingValue runs next, and a per-type helper computes the new
 * rect from the handle, pointer, rotation and text box size. adjustConvertAnnotationInfo then
 * writes that rect into the fields the type uses, matches the drawn text pieces against the
 * rich-text runs through complementPDFTextInfoList, and calls the converter. The only shared state
 * is the two cached font-size limits; every other method works on, and mutates, the objects it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// 調整値ユーティリティクラス
    /// </summary>
    internal static class CDtAdjustValueUtility
    {
        /// <summary>
        /// ログ出力時の型名称
        /// </summary>
        private const string TYPE_NAME = "CDtAdjustValueUtility";

        /// <summary>
        /// 精度の倍数
        /// </summary>
        /// <remarks>小数第4位まで得るために10000(=10^4)で乗除する</remarks>
        private const int ACCURACY_UNIT = 10000;
        /// <summary>
        /// ソフトハイフンのテキスト
        /// </summary>
        private static readonly string SOFT_HYPHEN = new String('\u00AD', 1);

        /// <summary>
        /// 最小フォントサイズ
        /// </summary>
        private static double _minFontSize = double.NaN;

        /// <summary>
        /// 最小フォントサイズ
        /// </summary>
        internal static double MinFontSize
        {
            // The limit is read once and cached: _minFontSize starts as NaN, which marks it as not
            // loaded, and the first call looks up the "MinimumFontSize" resource through the
            // running WPF Application. FindResource throws if the key is missing, and the unboxing
            // cast throws if the resource is not a double. This getter therefore only works inside
            // the application with its resources loaded.
            get
            {
                // IsNaN is needed here because NaN never compares equal to itself, so a test like
                // _minFontSize == double.NaN would always be false.
                if (double.IsNaN(_minFontSize))
                {
                    _minFontSize = (double)System.Windows.Application.Current.FindResource("MinimumFontSize");
                }

                return _minFontSize;
            }
        }

        /// <summary>
        /// 最大フォントサイズ
        /// </summary>
        private static double _maxFontSize = double.NaN;

        /// <summary>
        /// 最大フォントサイズ
        /// </summary>
        internal static double MaxFontSize
        {
            // Same lazy cache as MinFontSize, for the upper limit: NaN means not yet read, and the
            // "MaxFontSize" resource is fetched once and kept for the life of the process.
            // AdjustFontSize uses the pair as the bounds of its clamp.
            get
            {
                if (double.IsNaN(_maxFontSize))
                {
                    _maxFontSize = (double)System.Windows.Application.Current.FindResource("MaxFontSize");
                }

                return _maxFontSize;
            }
        }
        #region 調整

        #region 調整付き情報クラス変換メソッド
        /// <summary>
        /// 内部情報クラス調整変換メソッド
        /// </summary>
        /// <param name="io_drawingInfo">調整対象とする注釈描画情報</param>
        /// <param name="i_pxCropBox">クロップボックス(px)</param>
        internal static void AdjustDrawingInfo(CDtAbstractAnnotationDrawingInfo io_drawingInfo, Rect i_pxCropBox)
        {
            // The finally block writes the end-of-function log with the adjusted info even when a
            // cast or lookup below throws; the exception itself still reaches the caller.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustDrawingInfo", "Argument1 = {0} : Argument2 = {1}", io_drawingInfo, i_pxCropBox);

                // 最小サイズ情報を取得
                Size minSize = CDtAnnotationInfoConverter.GetMinimumAnnotationSize(io_drawingInfo);

                // Only the right and bottom edges of the crop box are read. The branches below
                // move an annotation left or up to pull it back inside, and the left and top edges
                // are not checked, so a box wider than the crop box ends up starting left of it.
                double cropBoxRight = i_pxCropBox.Right;
                double cropBoxBottom = i_pxCropBox.Bottom;

                switch (io_drawingInfo.AnnotationType)
                {
                    // For these box-shaped types the size is raised first and the position shifted
                    // second; the order matters because the overflow test must use the final width
                    // and height. Example: a crop box right edge of 600, X 580, Width 10 and a
                    // minimum width of 30 give Width 30. The right edge is then 610, which exceeds
                    // 600 by 10, so X becomes 570.
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Sound:
                    case AnnotationTypes.FileAttachment:
                    case AnnotationTypes.StickyNote:
                    case AnnotationTypes.StickyNoteM:
                    case AnnotationTypes.Caret:
                        // 最小値以下の場合
                        if (io_drawingInfo.Width < minSize.Width)
                        {
                            io_drawingInfo.Width = minSize.Width;
                        }

                        if (io_drawingInfo.Height < minSize.Height)
                        {
                            io_drawingInfo.Height = minSize.Height;
                        }

                        // 右端調整確認
                        if (cropBoxRight < io_drawingInfo.X + io_drawingInfo.Width)
                        {
                            // The shift equals the overflow past the crop box edge, so the
                            // annotation keeps its size and its right edge lands exactly on
                            // cropBoxRight; the bottom edge is handled the same way below.
                            io_drawingInfo.X -= (io_drawingInfo.X + io_drawingInfo.Width) - cropBoxRight;
                        }

                        // 下端調整確認
                        if (cropBoxBottom < io_drawingInfo.Y + io_drawingInfo.Height)
                        {
                            io_drawingInfo.Y -= (io_drawingInfo.Y + io_drawingInfo.Height) - cropBoxBottom;
                        }
                        break;

                    case AnnotationTypes.TextMemo:
                        // The text memo keeps its text box in the Box fields, so those are checked
                        // instead of X, Y, Width and Height. The info must be a
                        // CDtTextMemoAnnotationDrawingInfo.
                        CDtTextMemoAnnotationDrawingInfo drawingInfo = io_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

                        // 最小値以下の場合
                        if (drawingInfo.BoxWidth < minSize.Width)
                        {
                            drawingInfo.BoxWidth = minSize.Width;
                        }

                        if (drawingInfo.BoxHeight < minSize.Height)
                        {
                            drawingInfo.BoxHeight = minSize.Height;
                        }

                        // 右端調整確認
                        if (cropBoxRight < drawingInfo.BoxX + drawingInfo.BoxWidth)
                        {
                            // Same right-edge shift as for the box types, applied to the memo's
                            // box: BoxX 590 and BoxWidth 40 with a right edge of 600 overflow by
                            // 30, giving BoxX 560. The callout line points are not moved here.
                            drawingInfo.BoxX -= (drawingInfo.BoxX + drawingInfo.BoxWidth) - cropBoxRight;
                        }

                        // 下端調整確認
                        if (cropBoxBottom < drawingInfo.BoxY + drawingInfo.BoxHeight)
                        {
                            drawingInfo.BoxY -= (drawingInfo.BoxY + drawingInfo.BoxHeight) - cropBoxBottom;
                        }
                        break;

                    // Lines are not pulled into the crop box; only their length is enforced. The
                    // start point stays fixed as the base, and the end point is moved outward
                    // along the same direction until the line reaches the minimum size.
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        CDtLineAnnotationDrawingInfo lineDrawInfo = io_drawingInfo as CDtLineAnnotationDrawingInfo;

                        if (null != lineDrawInfo)
                        {
                            // No previous points are passed, so a zero-length line falls back to a
                            // horizontal vector of the minimum width. Example: start (0,0), end
                            // (3,4) and a minimum of 20×20 form a line steeper than the minimum
                            // box's diagonal, so its height is raised to 20 and the end becomes
                            // (15,20).
                            lineDrawInfo.EndLinePoint = AdjustLineSize(lineDrawInfo.EndLinePoint, lineDrawInfo.StartLinePoint, default(Nullable<Point>), default(Nullable<Point>), lineDrawInfo.MinimumAnnotationSize);
                        }
                        break;

                    // Polygons, links and every other type pass through untouched; only the
                    // logging around the switch runs for them.
                    case AnnotationTypes.Polygon:
                        break;

                    case AnnotationTypes.Link:
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".AdjustDrawingInfo", "Result1 = {0}", io_drawingInfo);
            }
        }
        #endregion

        #region 共通
        /// <summary>
        /// 位置調整関数
        /// </summary>
        /// <param name="i_movedPoint">移動後座標</param>
        /// <param name="i_basePoint">基準座標</param>
        /// <param name="i_beforeMovedPoint">移動前座標</param>
        /// <param name="i_beforeBasePoint">基準前座標</param>
        /// <param name="i_minimumSize">最小サイズ</param>
        /// <returns>調整後座標</returns>
        internal static Point AdjustLineSize(Point i_movedPoint, Point i_basePoint, Nullable<Point> i_beforeMovedPoint, Nullable<Point> i_beforeBasePoint, Size i_minimumSize)
        {
            // ptRet starts as the unadjusted point so the end-of-function log has a value to
            // report even if adjustLineVector throws.
            Point ptRet = i_movedPoint;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustLineSize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                               , i_movedPoint, i_basePoint, i_beforeMovedPoint, i_beforeBasePoint, i_minimumSize);

                // The vector runs from the base point to the moved point and comes back lengthened
                // when both of its extents fall below i_minimumSize. The previous points are used
                // only when the new vector has zero length.
                Vector vecAdjustVector = adjustLineVector(i_movedPoint, i_basePoint, i_beforeMovedPoint, i_beforeBasePoint, i_minimumSize);

                // Adding the vector to the base keeps the base point fixed, so only the moved end
                // of the line changes position.
                ptRet = i_basePoint + vecAdjustVector;
            }
            finally
            {
                // MethodBase.GetCurrentMethod is a reflection lookup of the running method, used
                // here to build the log name in place of the string constant used at the start.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ptRet);
            }

            return ptRet;
        }

        /// <summary>
        /// フォントサイズ調整メソッド
        /// </summary>
        /// <param name="io_textPropertySettings">フォントサイズ設定情報</param>
        /// <returns>調整判定</returns>
        internal static bool AdjustFontSize(CDtTextPropertySettings io_textPropertySettings)
        {
            // bRet stays false when the settings object is null, so a null argument reads as
            // nothing changed.
            bool bRet = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustFontSize", "Argument1 = {0}"
                                                                               , io_textPropertySettings);

                if (null != io_textPropertySettings)
                {
                    // The size is clamped into the range from MinFontSize to MaxFontSize: Max
                    // raises it to the lower bound, then Min caps it at the upper bound. With
                    // limits of, say, 8 and 72, a size of 100 becomes 72, a size of 4 becomes 8,
                    // and 12 is left as it is.
                    double fontSize = io_textPropertySettings.FontSize;
                    fontSize = Math.Max(fontSize, MinFontSize);
                    fontSize = Math.Min(fontSize, MaxFontSize);

                    // object.Equals boxes both doubles and compares them with Double.Equals, so
                    // the result is true only when the clamp actually changed the value, and the
                    // FontSize setter runs only in that case.
                    bRet = !object.Equals(fontSize, io_textPropertySettings.FontSize);
                    if (bRet)
                    {
                        io_textPropertySettings.FontSize = fontSize;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".AdjustFontSize", "Return = {0} : Result1 = {1}"
                                                                             , bRet, io_textPropertySettings);
            }

            return bRet;
        }
        #endregion

        #region 回転値調整
        /// <summary>
        /// 回転値調整
        /// </summary>
        /// <param name="io_drawingInfo">注釈描画情報</param>
        /// <param name="i_adjustPageRect">変更後の用紙サイズ</param>
        /// <returns>変更前の用紙の角度</returns>
        internal static double AdjustRotate(CDtAbstractAnnotationDrawingInfo io_drawingInfo, Rect i_adjustPageRect)
        {
            // Zero is returned when no rotation was removed, so callers can tell an untouched
            // annotation from one that was turned back.
            Double dRet = 0.0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustRotate", "Argument1 = {0} : Argument2 = {1}"
                                                                               , io_drawingInfo, i_adjustPageRect);

                // The angle is floored to an integer before the test, so 0.7 counts as 0 and
                // leaves the info untouched, and 90.5 is treated as 90.
                int iAngle = (int)Math.Floor(io_drawingInfo.RotateAngle);
                // 角度が0ならば調整不要
                if (iAngle != 0)
                {
                    Rect rcShape = new Rect(io_drawingInfo.X, io_drawingInfo.Y
                                          , io_drawingInfo.Width, io_drawingInfo.Height);
                    Matrix mtxAdjust = new Matrix();

                    const int allAngle = 360;
                    // This is the counter-rotation that undoes the stored angle: 90 gives 270, 180
                    // gives 180, 270 gives 90, and 360 gives 0. A negative angle such as -90 gives
                    // 450 % 360 = 90.
                    int offsetAngle = (allAngle - iAngle) % allAngle;
                    // Matrix.Rotate turns about the origin, so a rotated shape lands at negative
                    // coordinates. The Translate calls below are appended after the rotation and
                    // move the shape back onto the page.
                    mtxAdjust.Rotate(offsetAngle);

                    switch (offsetAngle)
                    {
                        // Rotating by 90 maps (x, y) to (-y, x), and adding the page height to X
                        // brings the point back into range. Example with a height of 800: (100,
                        // 50) becomes (750, 100).
                        case 90:
                            mtxAdjust.Translate(i_adjustPageRect.Height, 0);
                            break;
                        // Rotating by 180 maps (x, y) to (-x, -y), and the page width and height
                        // are added back. Example with a 600×800 page: (100, 50) becomes (500,
                        // 750).
                        case 180:
                            mtxAdjust.Translate(i_adjustPageRect.Width, i_adjustPageRect.Height);
                            break;
                        // Rotating by 270 maps (x, y) to (y, -x), and the page width is added to
                        // Y. Example with a width of 600: (100, 50) becomes (50, 500).
                        case 270:
                            mtxAdjust.Translate(0, i_adjustPageRect.Width);
                            break;
                        // An offset of zero, or an angle that is not a multiple of 90, gets the
                        // rotation about the origin with no translation.
                        default:
                            break;
                    }

                    // Rect.Transform returns the axis-aligned bounds of the transformed corners,
                    // so for 90 and 270 the width and height swap. Example with offset 90 and page
                    // height 800: (100, 50, 40, 20) becomes (730, 100, 20, 40).
                    rcShape = Rect.Transform(rcShape, mtxAdjust);

                    io_drawingInfo.X = rcShape.X;
                    io_drawingInfo.Y = rcShape.Y;
                    io_drawingInfo.Width = rcShape.Width;
                    io_drawingInfo.Height = rcShape.Height;

                    // Only the popup's top-left point is transformed and its width and height are
                    // kept, so the popup moves with the annotation without being turned.
                    if(null != io_drawingInfo.PopupInfo)
                    {
                        Point ptPopup = mtxAdjust.Transform(new Point(io_drawingInfo.PopupInfo.X, io_drawingInfo.PopupInfo.Y));
                        io_drawingInfo.PopupInfo.X = ptPopup.X;
                        io_drawingInfo.PopupInfo.Y = ptPopup.Y;
                    }
                    switch (io_drawingInfo.AnnotationType)
                    {
                        case AnnotationTypes.Polyline:
                        case AnnotationTypes.Line:
                            // Start and end are transformed as points rather than through a
                            // bounding rect, which keeps the line's direction and which end is
                            // which.
                            CDtLineAnnotationDrawingInfo drawingInfoLine = io_drawingInfo as CDtLineAnnotationDrawingInfo;
                            if (null != drawingInfoLine)
                            {
                                drawingInfoLine.StartLinePoint = mtxAdjust.Transform(drawingInfoLine.StartLinePoint);
                                drawingInfoLine.EndLinePoint = mtxAdjust.Transform(drawingInfoLine.EndLinePoint);
                            }
                            break;
                        case AnnotationTypes.TextMemo:
                            // The box, the line rect and the three callout points all go through
                            // the same matrix, so they stay in the same relation to one another
                            // after the angle is reset.
                            CDtTextMemoAnnotationDrawingInfo drawingInfoText = io_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                            if (null != drawingInfoText)
                            {
                                Rect rcText = new Rect(drawingInfoText.BoxX, drawingInfoText.BoxY
                                                  , drawingInfoText.BoxWidth, drawingInfoText.BoxHeight);

                                rcText = Rect.Transform(rcText, mtxAdjust);

                                drawingInfoText.BoxX = rcText.X;
                                drawingInfoText.BoxY = rcText.Y;
                                drawingInfoText.BoxWidth = rcText.Width;
                                drawingInfoText.BoxHeight = rcText.Height;
                                // The original width and height are reset to the transformed size,
                                // so after this call they describe the unrotated box.
                                drawingInfoText.BoxOriginalWidth = rcText.Width;
                                drawingInfoText.BoxOriginalHeight = rcText.Height;


                                Rect rcTextLine = new Rect(drawingInfoText.LineX, drawingInfoText.LineY
                                                         , drawingInfoText.LineWidth, drawingInfoText.LineHeight);

                                rcTextLine = Rect.Transform(rcTextLine, mtxAdjust);

                                drawingInfoText.LineX = rcTextLine.X;
                                drawingInfoText.LineY = rcTextLine.Y;
                                drawingInfoText.LineWidth = rcTextLine.Width;
                                drawingInfoText.LineHeight = rcTextLine.Height;

                                drawingInfoText.StartLinePoint = mtxAdjust.Transform(drawingInfoText.StartLinePoint);
                                drawingInfoText.EndLinePoint = mtxAdjust.Transform(drawingInfoText.EndLinePoint);
                                drawingInfoText.RefractionPoint = mtxAdjust.Transform(drawingInfoText.RefractionPoint);
                            }

                            break;
                        // The stamp box width and height are swapped for 90 and 270. This check
                        // reads the angle still stored on the info, so it has to run before
                        // RotateAngle is set to 0 below.
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                            CDtTextStampAnnotationDrawingInfo stampDrawingInfo = io_drawingInfo as CDtTextStampAnnotationDrawingInfo;
                            if (null != stampDrawingInfo)
                            {
                                if (stampDrawingInfo.EqualsRotateAngle(90) || stampDrawingInfo.EqualsRotateAngle(270))
                                {
                                    double wk = stampDrawingInfo.BoxWidth;
                                    stampDrawingInfo.BoxWidth = stampDrawingInfo.BoxHeight;
                                    stampDrawingInfo.BoxHeight = wk;
                                }
                            }
                            break;

                        default:
                            break;
                    }

                    // The unrounded original angle is returned, not the floored iAngle. The stored
                    // angle is zeroed because the geometry has already been transformed to match.
                    dRet = io_drawingInfo.RotateAngle;
                    io_drawingInfo.RotateAngle = 0;
                }
                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".AdjustRotate", "Return = {0} : Result1 = {1}"
                                                                             , dRet, io_drawingInfo);
            }

            return dRet;
        }
        #endregion

        #region リサイズ時の調整
        /// <summary>
        /// リサイズ時の調整付き情報クラス変換メソッド(全て対象座標を持っているdrawingInfoのため共通)
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_pxPageRect">画像サイズ</param>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_beforeResizeRect">リサイズ前扱い</param>
        /// <param name="i_resizePosition">座標調整先</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_richTextData">リッチテキスト情報</param>
        /// <param name="i_ptCalloutPosition">引出し線ライン座標情報</param>
        /// <returns>調整付き内部情報設定情報</returns>
        internal static CDtAbstractAnnotationInfo AdjustResizeDrawingInfo(int i_pageNumber, Rect i_pxPageRect, CDtAbstractAnnotationDrawingInfo i_drawingInfo
                                                                          , Rect i_beforeResizeRect, DtResizeHandleType i_resizePosition, Point i_ptPosition, CDtRichTextData i_richTextData, IList<Point> i_ptCalloutPosition)
        {
            // Stays null when i_drawingInfo is null, and that null is what the caller receives.
            CDtAbstractAnnotationInfo convertInfo = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + ".AdjustResizeDrawingInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}"
                                                                 , i_pageNumber, i_drawingInfo, i_resizePosition, i_ptPosition, i_richTextData, i_ptCalloutPosition);

                if (null != i_drawingInfo)
                {
                    // 引数に渡されてきた属性情報を現在の値で補正
                    AdjustLineDrawingInfo(i_drawingInfo);
                    // Order matters: AdjustLineDrawingInfo has already filled an unset line type
                    // from the per-type default, so this call sees the filled value.
                    CDtDefaultValueUtility.ReplaceIllegalSettingValue(i_drawingInfo, AnnotationPropertyType.LineStyle);

                    // Each branch below sets rcResize, which adjustConvertAnnotationInfo then
                    // writes into the type's bounds fields.
                    Rect rcResize = Rect.Empty;
                    switch (i_drawingInfo.AnnotationType)
                    {
                        // The dragged end moves and the other end is the fixed base. For the Start
                        // handle the roles swap: the end point becomes the base, and the old start
                        // point becomes the before-moved point passed to AdjustLineSize. If the
                        // pointer lands exactly on the fixed end, the zero-length case recomputes
                        // from the old segment, so the line keeps its earlier direction.
                        case AnnotationTypes.Polyline:
                        case AnnotationTypes.Line:
                                CDtLineAnnotationDrawingInfo lineDrawingInfo = i_drawingInfo as CDtLineAnnotationDrawingInfo;

                                Point pt1 = lineDrawingInfo.StartLinePoint;
                                Point pt2 = lineDrawingInfo.EndLinePoint;

                                // 調整後変換
                                Point ptBase = lineDrawingInfo.StartLinePoint;
                                Point pt = i_ptPosition;
                                if (i_resizePosition == DtResizeHandleType.Start)
                                {
                                    pt1 = lineDrawingInfo.EndLinePoint;
                                    ptBase = lineDrawingInfo.EndLinePoint;
                                    pt2 = lineDrawingInfo.StartLinePoint;
                                }
                                // The arguments are the pointer, the fixed end, the old position
                                // of the dragged end, the fixed end again, and the minimum size.
                                // Example: with start (0,0) fixed, the end dragged onto (0,0), an
                                // old end of (30,40) and a minimum of 20×20, the new vector is
                                // zero. The old vector (30,40) is long enough, so the end returns
                                // to (30,40).
                                pt = AdjustLineSize(i_ptPosition, pt1, pt2, ptBase, lineDrawingInfo.MinimumAnnotationSize);

                                if (i_resizePosition == DtResizeHandleType.Start)
                                {
                                    lineDrawingInfo.StartLinePoint = pt;
                                }
                                else
                                {
                                    lineDrawingInfo.EndLinePoint = pt;
                                }

                                // Rect(Point, Point) normalizes the two points, so the bounding
                                // box is correct whichever way the line points; it becomes the
                                // annotation's X, Y, Width and Height.
                                rcResize = new Rect(lineDrawingInfo.StartLinePoint, lineDrawingInfo.EndLinePoint);

                            break;

                        // These types take their size from the live text box, so i_richTextData
                        // must be supplied. The handle and pointer only decide where that size is
                        // placed.
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.StickyNoteL:
                        case AnnotationTypes.Text:
                            // リサイズ後のサイズを求める
                            rcResize = resizeTextRect(i_drawingInfo, i_resizePosition, i_ptPosition, i_richTextData.TextboxActualHeight, i_richTextData.TextboxActualWidth);
                            break;

                        // The text memo passes its own current box size, so dragging a handle
                        // moves the box without changing its size. Height and width are passed in
                        // that order to match resizeTextRect's parameters.
                        case AnnotationTypes.TextMemo:
                            CDtTextMemoAnnotationDrawingInfo textMemoDrawingInfo = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

                            // リサイズ後のサイズを求める
                            rcResize = resizeTextRect(i_drawingInfo, i_resizePosition, i_ptPosition, textMemoDrawingInfo.BoxHeight, textMemoDrawingInfo.BoxWidth);

                            // resizeTextRect returns Rect.Empty when it has nothing to compute.
                            // The memo then keeps its current box instead of taking the infinite
                            // values of Rect.Empty.
                            if (rcResize == Rect.Empty)
                            {
                                rcResize = new Rect(textMemoDrawingInfo.BoxX, textMemoDrawingInfo.BoxY, textMemoDrawingInfo.BoxWidth, textMemoDrawingInfo.BoxHeight);
                            }

                            // 引出し線を調整
                            if (null != i_ptCalloutPosition)
                            {
                                // Three points are the start, bend and end of the callout. Two
                                // points set only the start and end and leave the stored bend
                                // point as it was; any other count leaves the callout unchanged.
                                if (i_ptCalloutPosition.Count == 3)
                                {
                                    textMemoDrawingInfo.StartLinePoint = i_ptCalloutPosition[0];
                                    textMemoDrawingInfo.RefractionPoint = i_ptCalloutPosition[1];
                                    textMemoDrawingInfo.EndLinePoint = i_ptCalloutPosition[2];
                                }
                                else if (i_ptCalloutPosition.Count == 2)
                                {
                                    textMemoDrawingInfo.StartLinePoint = i_ptCalloutPosition[0];
                                    textMemoDrawingInfo.EndLinePoint = i_ptCalloutPosition[1];
                                }
                            }
                            break;
                        // Text stamps cannot be sized freely: their size comes from the stamp
                        // text, so the handle only decides which corner stays anchored.
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.DateStamp:
                            rcResize = resizeTextStampRect(i_drawingInfo, i_beforeResizeRect, i_resizePosition, i_pxPageRect);
                            break;
                        default:
                            // Every other type uses the generic corner logic, starting from its
                            // current X, Y, Width and Height.
                            rcResize = resizeRect(i_resizePosition, new Rect(i_drawingInfo.X, i_drawingInfo.Y, i_drawingInfo.Width, i_drawingInfo.Height), i_ptPosition);
                            break;
                    }

                    // Passing Rect.Empty as the popup rect leaves any popup's position and size as
                    // they are.
                    convertInfo = adjustConvertAnnotationInfo(i_drawingInfo, rcResize, Rect.Empty, i_richTextData);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + ".AdjustResizeDrawingInfo", "Return = {0}", convertInfo);
            }

            return convertInfo;
        }

        /// <summary>
        /// リサイズ時の調整付き情報クラス変換メソッド(画像スタンプ)
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_resizedSize">調整後の大きさ</param>
        /// <param name="i_pxCropBox">クロップボックス(px)</param>
        /// <returns>調整付き内部情報設定情報</returns>
        internal static CDtAbstractAnnotationInfo AdjustResizeImageStampDrawingInfo(int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_drawingInfo, Size i_resizedSize, Rect i_pxCropBox)
        {
            // Stays null only when no drawing info is given.
            CDtAbstractAnnotationInfo convertInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + ".AdjustResizeImageStampDrawingInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                                                                 , i_pageNumber, i_drawingInfo, i_resizedSize, i_pxCropBox);

                if (null != i_drawingInfo)
                {
                    // 引数に渡されてきた属性情報を現在の値で補正
                    AdjustLineDrawingInfo(i_drawingInfo);
                    CDtDefaultValueUtility.ReplaceIllegalSettingValue(i_drawingInfo, AnnotationPropertyType.LineStyle);

                    Rect rcResize = Rect.Empty;
                    // Size.IsEmpty and Rect.IsEmpty are true only for the special Empty values,
                    // not for zero sizes, so a zero size still reaches adjustStampRect. For other
                    // types, or an Empty argument, Rect.Empty is passed on to
                    // adjustConvertAnnotationInfo.
                    if(i_drawingInfo.AnnotationType == AnnotationTypes.ImageStamp 
                    && (!i_resizedSize.IsEmpty)
                    && (!i_pxCropBox.IsEmpty))
                    {
                        // The new size is placed around the old center, swapped for 90 and 270
                        // rotations, and pushed back inside the crop box.
                        rcResize = adjustStampRect(new Rect(i_drawingInfo.X, i_drawingInfo.Y, i_drawingInfo.Width, i_drawingInfo.Height), i_resizedSize, i_drawingInfo.RotateAngle, i_pxCropBox);

                    }
                    // 調整付き情報クラスに変換
                    convertInfo = adjustConvertAnnotationInfo(i_drawingInfo, rcResize, Rect.Empty, null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + ".AdjustResizeImageStampDrawingInfo", "Return = {0}", convertInfo);
            }

            return convertInfo;
        }

        /// <summary>
        /// リサイズ時の調整付き情報クラス変換メソッド(POPUP)
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_resizeArea">調整後の大きさ</param>
        /// <returns>調整付き内部情報設定情報</returns>
        internal static CDtAbstractAnnotationInfo AdjustResizePopupAnnotationInfo(int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_drawingInfo, Rect i_resizeArea)
        {
            // No line-type defaults are applied for a popup; the given rect is written as it is.
            CDtAbstractAnnotationInfo convertInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustResizePopupAnnotationInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                 , i_pageNumber, i_drawingInfo, i_resizeArea);

                if (null != i_drawingInfo)
                {
                    // 調整付き情報クラスに変換
                    convertInfo = adjustConvertAnnotationInfo(i_drawingInfo, i_resizeArea, Rect.Empty, null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".AdjustResizePopupAnnotationInfo", "Return = {0}", convertInfo);
            }

            return convertInfo;
        }

        /// <summary>
        /// 直線情報調整メソッド
        /// </summary>
        /// <param name="io_drawingInfo">内部情報設定情報</param>
        internal static void AdjustLineDrawingInfo(CDtAbstractAnnotationDrawingInfo io_drawingInfo)
        {
            // A null info and a null ShapeSettings are both skipped; the end log still records the
            // info.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustLineDrawingInfo", "Argument1 = {0}"
                                                            , io_drawingInfo);

                // nullは未指定のみ置き換える。
                if( (null != io_drawingInfo)
                 && (null != io_drawingInfo.ShapeSettings))
                {
                    // Only an unset line type is filled, from the per-type default. TextMemo,
                    // Line, LineDimension and InkAnnot keep Null, and a null default leaves the
                    // value unset.
                    if (io_drawingInfo.ShapeSettings.LineType == LineTypes.None)
                    {
                        // タイプを確認する
                        if (io_drawingInfo.AnnotationType == AnnotationTypes.TextMemo
                        || io_drawingInfo.AnnotationType == AnnotationTypes.Line
                        || io_drawingInfo.AnnotationType == AnnotationTypes.Polyline
                        || io_drawingInfo.AnnotationType == AnnotationTypes.Ink)
                        {
                            // 置換の実施なし
                        }
                        else
                        {
                            // The default comes from the shared default-setting table for this
                            // annotation type and the LineStyle property. It is returned as an
                            // object, hence the null test and the cast.
                            object lineType = CDtDefaultValueUtility.GetAnnotationDefaultSetting().GetDefaultValue(io_drawingInfo.AnnotationType, AnnotationPropertyType.LineStyle);
                            if (lineType != null)
                            {
                                io_drawingInfo.ShapeSettings.LineType = (LineTypes)lineType;
                            }
                        }
                    }
                 }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".AdjustLineDrawingInfo", "Result1 = {0}"
                                                          , io_drawingInfo);
            }
        }

        #endregion

        #region 編集確定での調整
        /// <summary>
        /// 編集確定での調整付き情報クラス変換メソッド
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_richTextBoxData">入力情報情報</param>
        /// <returns>調整付き内部情報設定情報</returns>
        internal static CDtAbstractAnnotationInfo AdjustTextEditAnnotationInfo(int i_pageNumber, CDtAbstractAnnotationDrawingInfo i_drawingInfo, CDtRichTextData i_richTextBoxData)
        {
            // Stays null when the info is null; otherwise it holds the converter's result for the
            // rect built below.
            CDtAbstractAnnotationInfo convertInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + ".AdjustTextEditAnnotationInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                 , i_pageNumber, i_drawingInfo, i_richTextBoxData);

                if (null != i_drawingInfo)
                {
                    // 引数に渡されてきた属性情報を現在の値で補正
                    AdjustLineDrawingInfo(i_drawingInfo);
                    CDtDefaultValueUtility.ReplaceIllegalSettingValue(i_drawingInfo, AnnotationPropertyType.LineStyle);

                    AnnotationTypes type = i_drawingInfo.AnnotationType;

                    // rect1 is the rect of the annotation itself. rect2 is set only in the last
                    // branch, for the popup that holds the edited text, and stays Empty otherwise
                    // so adjustConvertAnnotationInfo leaves the popup alone.
                    Rect rect1 = Rect.Empty;
                    Rect rect2 = Rect.Empty;

                    if (type == AnnotationTypes.TextMemo)
                    {
                        CDtTextMemoAnnotationDrawingInfo drawingInfoText = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

                        // The text memo keeps its box position and takes the size of the edited text
                        // box. The info must be a CDtTextMemoAnnotationDrawingInfo.
                        rect1 = new Rect(drawingInfoText.BoxX, drawingInfoText.BoxY
                                                 , i_richTextBoxData.TextboxActualWidth, i_richTextBoxData.TextboxActualHeight);

                    }
                    else if (type == AnnotationTypes.TextBox)
                    {
                        // The box grows by the text that does not fit: extent minus viewport is
                        // the hidden height. Example: an actual height of 100, an extent of 160
                        // and a viewport of 120 leave 40 hidden, so the new height is 140.
                        double embedTextBoxHeight = i_richTextBoxData.TextboxActualHeight;
                        double textHeight = i_richTextBoxData.TextboxExtentHeight - i_richTextBoxData.TextboxViewportHeight;

                        // テキストボックスの高さが値を超えた場合、
                        // そのキャンバス上でテキストボックスの高さを値超えた分伸ばしたサイズを
                        if (textHeight > 0)
                        {
                            embedTextBoxHeight += textHeight;
                        }

                        rect1 = new Rect(i_drawingInfo.X, i_drawingInfo.Y
                                                  , i_richTextBoxData.TextboxActualWidth, embedTextBoxHeight);
                    }
                    else if (type == AnnotationTypes.StickyNoteM
                          || type == AnnotationTypes.StickyNoteL
                          || type == AnnotationTypes.Text)
                    {
                        // Sticky notes and text annotations keep their position and take the
                        // edited box's actual size unchanged.
                        rect1 = new Rect(i_drawingInfo.X, i_drawingInfo.Y,
                            i_richTextBoxData.TextboxActualWidth, i_richTextBoxData.TextboxActualHeight);
                    }
                    else if (type == AnnotationTypes.Popup)
                    {
                        // For a popup the edited text belongs to the popup itself, so its position
                        // is taken from PopupInfo, which must be set.
                        rect1 = new Rect(i_drawingInfo.PopupInfo.X, i_drawingInfo.PopupInfo.Y,
                            i_richTextBoxData.TextboxActualWidth, i_richTextBoxData.TextboxActualHeight);
                    }
                    else
                    {
                        // Other types keep their own rect, and the edited text lives in their
                        // popup, which gets the text box size in rect2. PopupInfo must be set for
                        // these types.
                        rect1 = new Rect(i_drawingInfo.X, i_drawingInfo.Y
                                                  , i_drawingInfo.Width, i_drawingInfo.Height);

                        rect2 = new Rect(i_drawingInfo.PopupInfo.X, i_drawingInfo.PopupInfo.Y,
                            i_richTextBoxData.TextboxActualWidth, i_richTextBoxData.TextboxActualHeight);
                    }

                    if (rect1 != Rect.Empty)
                    {
                        // The popup rect is never rotated, so it skips the angle handling below.
                        if (type != AnnotationTypes.Popup)
                        {
                            // For a rotated text box the edited size is mapped into page space
                            // while one edge stays fixed. At 90 the width and height swap and the
                            // right edge stays: X 100 and Width 50 with an edited 80×60 give Width
                            // 60, Height 80 and X 150 − 60 = 90. At 180 the right and bottom edges
                            // stay, and at 270 the bottom edge stays; other angles keep the
                            // measured rect.
                            if (type == AnnotationTypes.TextBox)
                            {
                                Rect rcText = rect1;
                                if (i_drawingInfo.EqualsRotateAngle(90))
                                {
                                    rcText.X = i_drawingInfo.X + i_drawingInfo.Width - rect1.Height;
                                    rcText.Width = rect1.Height;
                                    rcText.Height = rect1.Width;
                                }
                                else if (i_drawingInfo.EqualsRotateAngle(180))
                                {
                                    rcText.X = i_drawingInfo.X + i_drawingInfo.Width - rect1.Width;
                                    rcText.Y = i_drawingInfo.Y + i_drawingInfo.Height - rect1.Height;
                                }
                                else if (i_drawingInfo.EqualsRotateAngle(270))
                                {
                                    rcText.Y = i_drawingInfo.Y + i_drawingInfo.Height - rect1.Width;
                                    rcText.Width = rect1.Height;
                                    rcText.Height = rect1.Width;
                                }
                                rect1 = rcText;
                            }
                            else if (i_drawingInfo.EqualsRotateAngle(90) || i_drawingInfo.EqualsRotateAngle(270))
                            {
                                double wk = rect1.Width;
                                rect1.Width = rect1.Height;
                                rect1.Height = wk;
                            }
                        }

                        convertInfo = adjustConvertAnnotationInfo(i_drawingInfo, rect1, rect2, i_richTextBoxData);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + ".AdjustTextEditAnnotationInfo", "Return = {0}", convertInfo);
            }

            return convertInfo;
        }

        /// <summary>
        /// 座標調整
        /// </summary>
        /// <param name="io_annotationDrawingInfo">注釈描画情報</param>
        /// <param name="i_pxCropBox">クロップボックス</param>
        internal static void AdjustmentRect(CDtAbstractAnnotationDrawingInfo io_annotationDrawingInfo, Rect i_pxCropBox)
        {
            // Only stamp and ink annotations are adjusted; every other type, and a null info, pass
            // through with just the logging.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".AdjustmentRect", "Argument1 = {0} : Argument2 = {1}"
                                                                               , io_annotationDrawingInfo, i_pxCropBox);
                if (null != io_annotationDrawingInfo)
                {
                    Rect rcCropBox = i_pxCropBox;
                    switch (io_annotationDrawingInfo.AnnotationType)
                    {
                        case AnnotationTypes.Stamp:
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.DateStamp:
                            // スタンプ
                            adjustmentStampAnnotationRect(io_annotationDrawingInfo, rcCropBox);
                            break;

                        case AnnotationTypes.Ink:
                            // インク注釈
                            adjustmentInkAnnotationRect(io_annotationDrawingInfo, rcCropBox);
                            break;

                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}"
                                                                             , io_annotationDrawingInfo);
            }
        }
        #endregion

        /// <summary>
        /// 内部情報設定情報クラス調整変換メソッド
        /// </summary>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_resizeRect">リサイズ後の矩形</param>
        /// <param name="i_resizePopupRect">リサイズ後のポップアップ矩形</param>
        /// <param name="i_richTextData">入力情報情報</param>
        /// <returns>調整付き内部情報設定情報</returns>
        private static CDtAbstractAnnotationInfo adjustConvertAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo, Rect i_resizeRect, Rect i_resizePopupRect,
                                                                             CDtRichTextData i_richTextData)
        {
            CDtAbstractAnnotationInfo convertInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + ".adjustConvertAnnotationInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                                                                 , i_drawingInfo, i_resizeRect, i_resizePopupRect, i_richTextData);

                // Stays null for types with no rich-text holder, in which case no text merge
                // happens below.
                CDtRichTextInfo richTextInfo = null;
                // Writes the rect into the fields each type uses for its bounds: the Box fields
                // for the text memo, PopupInfo for Popup, and X, Y, Width and Height otherwise. This
                // must happen before ConvertToPDFAnnotationInfo reads the info.
                if (i_drawingInfo.AnnotationType == AnnotationTypes.TextMemo)
                {
                    (i_drawingInfo as CDtTextMemoAnnotationDrawingInfo).BoxX = i_resizeRect.X;
                    (i_drawingInfo as CDtTextMemoAnnotationDrawingInfo).BoxY = i_resizeRect.Y;
                    (i_drawingInfo as CDtTextMemoAnnotationDrawingInfo).BoxWidth = i_resizeRect.Width;
                    (i_drawingInfo as CDtTextMemoAnnotationDrawingInfo).BoxHeight = i_resizeRect.Height;
                    // The memo's own rich text is the one that receives the merged text info.
                    richTextInfo = (i_drawingInfo as CDtTextMemoAnnotationDrawingInfo).RichTextInfo;
                }
                else if (i_drawingInfo.AnnotationType == AnnotationTypes.Popup)
                {
                    i_drawingInfo.PopupInfo.X = i_resizeRect.X;
                    i_drawingInfo.PopupInfo.Y = i_resizeRect.Y;
                    i_drawingInfo.PopupInfo.Width = i_resizeRect.Width;
                    i_drawingInfo.PopupInfo.Height = i_resizeRect.Height;
                    richTextInfo = i_drawingInfo.PopupInfo.RichTextInfo;
                }
                else if (i_drawingInfo.AnnotationType == AnnotationTypes.TextBox
                      || i_drawingInfo.AnnotationType == AnnotationTypes.StickyNoteM
                      || i_drawingInfo.AnnotationType == AnnotationTypes.StickyNoteL
                      || i_drawingInfo.AnnotationType == AnnotationTypes.Text)
                {
                    i_drawingInfo.X = i_resizeRect.X;
                    i_drawingInfo.Y = i_resizeRect.Y;
                    i_drawingInfo.Width = i_resizeRect.Width;
                    i_drawingInfo.Height = i_resizeRect.Height;
                    CDtTextAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;
                    if (null != drawingInfo)
                    {
                        richTextInfo = drawingInfo.RichTextInfo;
                    }
                }
                else
                {
                    // For the remaining types the annotation rect is always written. The popup
                    // rect is written only when one was given, since IsEmpty is true only for
                    // Rect.Empty. The popup's rich text is used whenever a popup exists.
                    i_drawingInfo.X = i_resizeRect.X;
                    i_drawingInfo.Y = i_resizeRect.Y;
                    i_drawingInfo.Width = i_resizeRect.Width;
                    i_drawingInfo.Height = i_resizeRect.Height;
                    if (null != i_drawingInfo.PopupInfo)
                    {
                        if (!i_resizePopupRect.IsEmpty)
                        {
                            i_drawingInfo.PopupInfo.X = i_resizePopupRect.X;
                            i_drawingInfo.PopupInfo.Y = i_resizePopupRect.Y;
                            i_drawingInfo.PopupInfo.Width = i_resizePopupRect.Width;
                            i_drawingInfo.PopupInfo.Height = i_resizePopupRect.Height;
                        }
                        richTextInfo = i_drawingInfo.PopupInfo.RichTextInfo;
                    }
                }

                // Text is merged only when the caller supplied edited text data and the type has a
                // rich-text holder. The popup and image-stamp resize paths pass null and skip this
                // step.
                if (i_richTextData != null && richTextInfo != null)
                {
                    // The drawn pieces come from the text box's rendered text.
                    // complementPDFTextInfoList matches them against the run model, and may edit
                    // both, before they are stored.
                    IList<CDtPDFTextInfo> cdtPDFTextInfoList = i_richTextData.RichTextDrawData.GetTextInfoList();
                    IList<CDtPDFTextInfo> complementedPDFTextInfoList = complementPDFTextInfoList(richTextInfo.ParagraphList, cdtPDFTextInfoList);

                    richTextInfo.SetDrawingInfoList(complementedPDFTextInfoList);
                    // The optional line info list is stored as given, without the matching step.
                    richTextInfo.SetOptionalLineInfoList(i_richTextData.RichTextDrawData.GetTextOptionalLineInfoList());
                }
                // 内部設定情報に変換
                convertInfo = CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(i_drawingInfo);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + ".adjustConvertAnnotationInfo", "Return = {0}", convertInfo);
            }

            return convertInfo;
        }

        /// <summary>
        /// PDFTextInfoがテキスト描画情報とずれているかどうか
        /// </summary>
        /// <param name="io_paragraphList">入力情報</param>
        /// <param name="i_pdfTextInfoList">PDFテキスト情報</param>
        /// <returns></returns>
        private static IList<CDtPDFTextInfo> complementPDFTextInfoList(IList<CDtRichTextParagraphInfo> io_paragraphList, IList<CDtPDFTextInfo> i_pdfTextInfoList)
        {
            // pdfTextInfoIndex is shared across all runs and paragraphs: the drawn pieces are
            // consumed in order, each once, as the run texts are walked. Both inputs are modified,
            // since piece texts may be rewritten and run texts may lose soft hyphens.
            int pdfTextInfoIndex = 0;
            IList<CDtPDFTextInfo> complementedPDFTextInfoList = new List<CDtPDFTextInfo>();
            for (int paragraphIndex = 0; paragraphIndex < io_paragraphList.Count; paragraphIndex++)
            {
                CDtRichTextParagraphInfo paragraphInfo = io_paragraphList[paragraphIndex];
                for (int runIndex = 0; runIndex < paragraphInfo.RunList.Count; runIndex++)
                {
                    CDtRichTextRunInfo richtTextRunInfo = paragraphInfo.RunList[runIndex];
                    string richTextRunText = richtTextRunInfo.Text;
                    if (!string.IsNullOrEmpty(richTextRunText))
                    {
                        // Runs are walked in text elements through StringInfo, the same unit the
                        // drawn pieces are measured in, so surrogate pairs and combining sequences
                        // count as one position.
                        StringInfo richTextRunTextStringInfo = new StringInfo(richTextRunText);
                        int richTextRunTextStringInfoLength = richTextRunTextStringInfo.LengthInTextElements;
                        int searchIndex = 0;
                        IList<int> removeTargetSearchIndex = new List<int>();
                        // The loop stops when the run is used up or the drawn pieces run out.
                        // Pieces left over after the last run are not added to the result.
                        while (searchIndex < richTextRunTextStringInfoLength && pdfTextInfoIndex < i_pdfTextInfoList.Count)
                        {
                            string searchTargetTextElement = richTextRunTextStringInfo.SubstringByTextElements(searchIndex, 1);
                            // A newline in the run is not matched against a drawn piece. A new
                            // newline entry is built from the preceding piece, or from the current
                            // one at index 0, and added, and the loop breaks, so anything after
                            // the newline in the same run is not matched. pdfTextInfoIndex does
                            // not advance here.
                            if (string.CompareOrdinal(searchTargetTextElement, "\n") == 0)
                            {
                                int lineIndex = pdfTextInfoIndex;
                                if (pdfTextInfoIndex > 0)
                                {
                                    lineIndex = pdfTextInfoIndex - 1;
                                }
                                CDtPDFTextInfo newLineInfo = getNewLineInfo(i_pdfTextInfoList[lineIndex], richtTextRunInfo);
                                complementPDFTextInfo(newLineInfo, richtTextRunInfo, paragraphInfo.TextAlignment);
                                complementedPDFTextInfoList.Add(newLineInfo);
                                break;
                            }

                            string sourcePDFTextInfoText = i_pdfTextInfoList[pdfTextInfoIndex].Text;
                            StringInfo sourcePDFTextInfoTextStringInfo = new StringInfo(sourcePDFTextInfoText);
                            int sourcePDFTextInfoTextLength = sourcePDFTextInfoTextStringInfo.LengthInTextElements;
                            // When the run has an ideographic space where the piece has leading
                            // ASCII spaces, those spaces are counted and replaced by the same
                            // number of run elements, and the piece is updated in the list.
                            // Example: a piece "  ab" with two spaces, against a run starting with
                            // two ideographic spaces, becomes two ideographic spaces followed by
                            // "ab", which then matches.
                            if (searchTargetTextElement.StartsWith("\u3000", StringComparison.Ordinal))
                            {
                                int spaceCount = getContainsCount(sourcePDFTextInfoText, " ");
                                // The count is bounded so the substring never runs past the end of
                                // the run; without any leading spaces nothing is replaced.
                                if (spaceCount > 0 && searchIndex + spaceCount <= richTextRunTextStringInfoLength)
                                {
                                    string searchTargetText = richTextRunTextStringInfo.SubstringByTextElements(searchIndex, spaceCount);
                                    sourcePDFTextInfoText = replaceStartsWith(sourcePDFTextInfoText, searchTargetText);
                                    i_pdfTextInfoList[pdfTextInfoIndex].Text = sourcePDFTextInfoText;
                                    sourcePDFTextInfoTextStringInfo = new StringInfo(sourcePDFTextInfoText);
                                    sourcePDFTextInfoTextLength = sourcePDFTextInfoTextStringInfo.LengthInTextElements;
                                }
                            }

                            // A soft hyphen in the run is either matched to a drawn hyphen or
                            // dropped. If isDrawSoftHyphen returns true, the piece text becomes
                            // the soft hyphen so the comparison below matches one element.
                            // Otherwise its position is recorded for removal, and the loop moves
                            // on without consuming a drawn piece.
                            if (searchTargetTextElement.StartsWith(SOFT_HYPHEN, StringComparison.Ordinal))
                            {
                                // The rest of the paragraph from this run onward is joined because
                                // the element after the soft hyphen may be in a later run. Since
                                // the joined text starts with this run's text, searchIndex is also
                                // a valid index into it.
                                StringBuilder paragraphText = new StringBuilder();
                                for (int index = runIndex; index < paragraphInfo.RunList.Count; index++)
                                {
                                    paragraphText.Append(paragraphInfo.RunList[index].Text);
                                }
                                StringInfo paragraphTextStringInfo = new StringInfo(paragraphText.ToString());
                                if (isDrawSoftHyphen(i_pdfTextInfoList, pdfTextInfoIndex, paragraphTextStringInfo, searchIndex))
                                {
                                    sourcePDFTextInfoText = SOFT_HYPHEN;
                                    i_pdfTextInfoList[pdfTextInfoIndex].Text = sourcePDFTextInfoText;
                                    sourcePDFTextInfoTextStringInfo = new StringInfo(sourcePDFTextInfoText);
                                    sourcePDFTextInfoTextLength = sourcePDFTextInfoTextStringInfo.LengthInTextElements;
                                }
                                else
                                {
                                    // Inserting at the front keeps the recorded positions in
                                    // descending order, because searchIndex only grows; the
                                    // removal loop below relies on that.
                                    removeTargetSearchIndex.Insert(0, searchIndex);
                                    searchIndex++;
                                    continue;
                                }
                            }

                            string searchedText = string.Empty;
                            // An entry longer than the rest of the run cannot match, so searchedText
                            // stays empty.
                            if (searchIndex + sourcePDFTextInfoTextLength <= richTextRunTextStringInfoLength)
                            {
                                searchedText = richTextRunTextStringInfo.SubstringByTextElements(searchIndex, sourcePDFTextInfoTextLength);
                            }
                            // On a match the piece is completed and kept, and the run position
                            // advances by the piece's length. On no match the piece is dropped
                            // from the result; pdfTextInfoIndex advances in both cases.
                            if (string.Equals(searchedText, sourcePDFTextInfoTextStringInfo.String))
                            {
                                complementPDFTextInfo(i_pdfTextInfoList[pdfTextInfoIndex], richtTextRunInfo, paragraphInfo.TextAlignment);
                                complementedPDFTextInfoList.Add(i_pdfTextInfoList[pdfTextInfoIndex]);
                                searchIndex += sourcePDFTextInfoTextLength;
                            }
                            pdfTextInfoIndex++;
                        }

                        // In the last paragraph, unmatched trailing elements mean the run holds
                        // more than was drawn, and trailing soft hyphens are trimmed from the run
                        // text. Runs in earlier paragraphs are not trimmed.
                        if ((paragraphIndex == io_paragraphList.Count - 1) 
                         && (searchIndex < richTextRunTextStringInfoLength)) // 最後の段落で未処理の文字が残っているとき
                        {
                            // 末尾のソフトハイフンを除去する
                            richtTextRunInfo.Text = richtTextRunInfo.Text.TrimEnd(SOFT_HYPHEN.ToCharArray());
                        }

                        // Positions are removed from the end first, so each removal leaves the
                        // earlier positions valid. Example: a run a, b, SH, c, SH with soft
                        // hyphens recorded as [4, 2] loses position 4 to give a, b, SH, c, then
                        // position 2 to give a, b, c.
                        if (0 < removeTargetSearchIndex.Count)
                        {
                            string targetText = richtTextRunInfo.Text;
                            foreach (int index in removeTargetSearchIndex)
                            {
                                StringInfo stringInfo = new StringInfo(targetText);
                                targetText = stringInfo.SubstringByTextElements(0, index);
                                if (index + 1 < stringInfo.LengthInTextElements)
                                {
                                    targetText += stringInfo.SubstringByTextElements(index + 1);
                                }
                            }
                            richtTextRunInfo.Text = targetText;
                        }
                    }
                }
            }

            // After matching, the start and end indices are renumbered consecutively over the kept
            // pieces, counted in text elements, replacing any earlier values. Example: pieces
            // "ab", a newline and "c" get 0–1, 2–2 and 3–3.
            int startIndex = 0;
            foreach (CDtPDFTextInfo pdfTextInfo in complementedPDFTextInfoList)
            {
                StringInfo textInfo = new StringInfo(pdfTextInfo.Text);
                pdfTextInfo.StartIndex = startIndex;
                pdfTextInfo.EndIndex = pdfTextInfo.StartIndex + textInfo.LengthInTextElements - 1;
                startIndex = pdfTextInfo.EndIndex + 1;
            }

            return complementedPDFTextInfoList;
        }

        /// <summary>
        /// 指定文字列の最初から連続して指定された文字列が含まれているかの文字数をカウントする
        /// </summary>
        /// <param name="source">指定文字列</param>
        /// <param name="searchString">探索文字列</param>
        /// <returns>文字数カウント</returns>
        private static int getContainsCount(string source, string searchString)
        {
            // Counts only the leading run of elements equal to searchString and stops at the first
            // other element. Example: "  ab" with a space gives 2, "a b" gives 0, and an empty
            // string gives 0.
            int count = 0;
            TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(source);
            while (enumerator.MoveNext())
            {
                if (!string.Equals(enumerator.GetTextElement(), searchString, StringComparison.Ordinal))
                {
                    break;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// テキスト情報のスペース部分を新しいスペース情報と置き換える
        /// </summary>
        /// <param name="targetText">処理対象テキスト情報</param>
        /// <param name="newText">新規テキスト情報</param>
        /// <returns>置き換え後テキスト情報</returns>
        private static string replaceStartsWith(string targetText, string newText)
        {
            // The result is newText followed by whatever part of targetText lies beyond newText's
            // length in text elements. If newText is as long as targetText or longer, it replaces
            // targetText entirely. Example: target "  ab" with a new text of two ideographic
            // spaces gives those two spaces plus "ab".
            string newTargetText = string.Empty;

            StringInfo newTextStringInfo = new StringInfo(newText);
            StringInfo removedTargetTextStringInfo = new StringInfo(targetText);  
            newTargetText = newText;
            if (newTextStringInfo.LengthInTextElements < removedTargetTextStringInfo.LengthInTextElements)
            {
                newTargetText += removedTargetTextStringInfo.SubstringByTextElements(newTextStringInfo.LengthInTextElements);
            }

            return newTargetText;
        }

        /// <summary>
        /// 指定のインデックスのソフトハイフンを描画するかどうか
        /// </summary>
        /// <param name="i_pdfTextInfoList">PDFテキスト情報リスト</param>
        /// <param name="i_pdfTextInfoIndex">評価対象PDFテキスト情報リストインデックス</param>
        /// <param name="i_runTextStringInfo">評価対象パラグラフのテキストStringInfo</param>
        /// <param name="i_runTextSearchIndex">パラグラフのテキスト検索インデックス</param>
        private static bool isDrawSoftHyphen(IList<CDtPDFTextInfo> i_pdfTextInfoList, int i_pdfTextInfoIndex, StringInfo i_runTextStringInfo, int i_runTextSearchIndex)
        {
            // Returns true only when an element follows the soft hyphen, that element is not
            // another soft hyphen, and the current drawn piece starts with "-". If the following
            // text itself starts with real hyphens, the drawn "-" is accepted only when the next
            // pieces start with the same number of hyphens, which separates the line-break hyphen
            // from the real ones.
            bool isDraw = false;
            if (i_runTextSearchIndex + 1 < i_runTextStringInfo.LengthInTextElements)
            {
                string searchTargetText = i_runTextStringInfo.SubstringByTextElements(i_runTextSearchIndex + 1);

                // ソフトハイフンと-は区別する
                if (!searchTargetText.StartsWith(SOFT_HYPHEN, StringComparison.Ordinal)
                 && i_pdfTextInfoList[i_pdfTextInfoIndex].Text.StartsWith("-", StringComparison.Ordinal))
                {
                        // Example: the paragraph continues "--cd" after the soft hyphen, so
                        // hyphenCount is 2. Next pieces "--" have 2 leading hyphens, so the result
                        // is true; next pieces "-cd" have 1, so it is false. If the pieces run out
                        // before reaching that length, the result stays false.
                        int hyphenCount = getContainsCount(searchTargetText, "-");
                        if ( hyphenCount == 0 )
                        {
                            isDraw = true;
                        }
                        else
                        {
                            string text = string.Empty;
                            // パラグラフの中に-が含まれているのでi_pdfTextInfoListの中で同じ数あるか検索する
                            for (int nextIndex = i_pdfTextInfoIndex + 1; nextIndex < i_pdfTextInfoList.Count; nextIndex++)
                            {
                                // Pieces are joined one at a time until the text is at least
                                // hyphenCount elements long, and only then is the count compared.
                                text += i_pdfTextInfoList[nextIndex].Text;
                                StringInfo textStringInfo = new StringInfo(text);
                                int textLength = textStringInfo.LengthInTextElements;
                                if (hyphenCount <= textLength)
                                {

                                    int textHyphenCount = getContainsCount(text, "-");
                                    if (hyphenCount != textHyphenCount)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        isDraw = true;
                                        break;
                                    }
                                }
                            }
                        }
                }
            }
            return isDraw;
        }

        /// <summary>
        /// 内部情報設定情報クラス調整変換メソッド
        /// </summary>
        /// <param name="io_targetPDFTextInfo">補完対象PDFTextInfo</param>
        /// <param name="i_runInfoInfo">入力情報</param>
        /// <param name="i_textAlignment">配置情報</param>
        private static void complementPDFTextInfo(CDtPDFTextInfo io_targetPDFTextInfo, CDtRichTextRunInfo i_runInfoInfo, TextAlignment i_textAlignment)
        {
            // Drawn strike-through and underline geometry is cleared when the run does not use
            // that style. Nothing is set here, so a styled run keeps what the renderer produced;
            // the alignment always comes from the paragraph.
            if (!i_runInfoInfo.FontSettings.IsStrikethrough)
            {
                io_targetPDFTextInfo.StrikethroughWidth = 0.0;
                io_targetPDFTextInfo.StrikethroughStart = new Point();
                io_targetPDFTextInfo.StrikethroughEnd = new Point();
            }

            if (!i_runInfoInfo.FontSettings.IsUnderline)
            {
                io_targetPDFTextInfo.UnderlineWidth = 0.0;
                io_targetPDFTextInfo.UnderlineStart = new Point();
                io_targetPDFTextInfo.UnderlineEnd = new Point();
            }

            io_targetPDFTextInfo.Alignment = CDtAnnotationInfoConverter.ConvertDtHorizontalAlignment(i_textAlignment);
        }

        /// <summary>
        /// 改行情報の取得
        /// </summary>
        /// <param name="i_baseSetting">補完元設定情報</param>
        /// <param name="i_baseRunData">入力情報ベースデータ</param>
        /// <returns>補間後の設定情報</returns>
        private static CDtPDFTextInfo getNewLineInfo(CDtPDFTextInfo i_baseSetting, CDtRichTextRunInfo i_baseRunData)
        {
            // The newline entry takes its font from the run, and its baseline start, decoration
            // geometry and line count from the neighbouring piece. Its baseline end equals its
            // start, so it has no width. Its indices are provisional, because the caller renumbers
            // every kept piece at the end and also resets the alignment from the paragraph.
            CDtPDFTextInfo complementSetting = new CDtPDFTextInfo();
            StringInfo cdtPDFTextInfoText = new StringInfo("\n");
            int cdtPDFTextInfoTextLength = cdtPDFTextInfoText.LengthInTextElements;

            complementSetting.Text = cdtPDFTextInfoText.String;
            complementSetting.FontName = i_baseRunData.FontSettings.FontName;
            complementSetting.FontSize = i_baseRunData.FontSettings.FontSize;
            complementSetting.FontColor = CDtDataConvertCommon.ConvertToRGBColor(i_baseRunData.FontSettings.FontColor);
            complementSetting.TextTransparency = CDtDataConvertCommon.ConvertToTransparency(i_baseRunData.FontSettings.FontColor.Opacity);
            complementSetting.BaselineStart = i_baseSetting.BaselineStart;
            complementSetting.BaselineEnd = complementSetting.BaselineStart;
            complementSetting.IsBold = i_baseRunData.FontSettings.IsBold;
            complementSetting.IsItalic = i_baseRunData.FontSettings.IsItalic;
            complementSetting.StrikethroughStart = i_baseSetting.StrikethroughStart;
            complementSetting.StrikethroughWidth = i_baseSetting.StrikethroughWidth;
            complementSetting.StrikethroughEnd = i_baseSetting.StrikethroughEnd;
            complementSetting.UnderlineStart = i_baseSetting.UnderlineStart;
            complementSetting.UnderlineWidth = i_baseSetting.UnderlineWidth;
            complementSetting.UnderlineEnd = i_baseSetting.UnderlineEnd;
            complementSetting.LineCount = i_baseSetting.LineCount;
            complementSetting.StartIndex = i_baseSetting.EndIndex + 1;
            complementSetting.EndIndex = complementSetting.StartIndex + cdtPDFTextInfoTextLength - 1;
            complementSetting.Alignment = i_baseSetting.Alignment;

            return complementSetting;
        }

        /// <summary>
        /// スタンプの矩形を補正
        /// </summary>
        /// <param name="i_beforeRect">変更前Rect</param>
        /// <param name="i_aftersize">変更後Rectのサイズ</param>
        /// <param name="i_rotateAngle">回転値</param>
        /// <param name="i_cropBox">クロップボックス</param>
        /// <returns>調整後Rect</returns>
        private static Rect adjustStampRect(Rect i_beforeRect, Size i_aftersize, double i_rotateAngle, Rect i_cropBox)
        {
            // 戻り値
            Rect retRect = Rect.Empty;

            // 変更前Rectの中央を求める
            double centerX = i_beforeRect.X + i_beforeRect.Width / 2;
            // The new rect keeps the old center, so the stamp grows or shrinks evenly around it.
            double centerY = i_beforeRect.Y + i_beforeRect.Height / 2;

            // 回転値から幅、高さの入れ替えを行う
            double width = 0.0;
            double height = 0.0;
            // Math.Round rounds half to even, so 89.6 and 90.4 both count as 90 here, unlike the
            // floor used by AdjustRotate. For 90 and 270 the given width and height swap.
            int angle = (int)Math.Round(i_rotateAngle);
            if (angle == 90 || angle == 270)
            {
                width = i_aftersize.Height;
                height = i_aftersize.Width;
            }
            else
            {
                width = i_aftersize.Width;
                height = i_aftersize.Height;
            }

            // 調整後サイズの矩形がクロップボックスをはみ出すか確認して戻り値の矩形を返す
            retRect = new Rect(centerX - width / 2, centerY - height / 2, width, height);
            // Right and bottom overflow is fixed by shifting first, then the left and top edges
            // are clamped, so a stamp larger than the crop box keeps its top-left inside and
            // overflows right or down. Example: a before rect (100,100,40,20) has center
            // (120,110). A new size of 60×30 at 90 degrees becomes 30×60 and the rect
            // (105,80,30,60), which fits a 600×800 crop box.
            if (i_cropBox.Right < retRect.Right)
            {
                retRect.X -= retRect.Right - i_cropBox.Right;
            }
            if (i_cropBox.Bottom < retRect.Bottom)
            {
                retRect.Y -= retRect.Bottom - i_cropBox.Bottom;
            }

            if (i_cropBox.X > retRect.X)
            {
                retRect.X = i_cropBox.X;
            }

            if (i_cropBox.Y > retRect.Y)
            {
                retRect.Y = i_cropBox.Y;
            }

            return retRect;
        }

        /// <summary>
        /// スタンプの矩形を補正
        /// </summary>
        /// <param name="io_annotationDrawingInfo">注釈描画情報</param>
        /// <param name="i_pxCropBox">ページの大きさ</param>
        private static void adjustmentStampAnnotationRect(CDtAbstractAnnotationDrawingInfo io_annotationDrawingInfo, Rect i_pxCropBox)
        {
            // The info must be a stamp drawing info. A date stamp is measured in the vertical
            // direction with a date text made of "@" followed by a string resource; other stamps
            // use the horizontal direction and no date text. The converter returns the stamp size,
            // which adjustStampRect centres on the old rect inside the crop box.
            CDtStampAnnotationDrawingInfo drawingInfo = io_annotationDrawingInfo as CDtStampAnnotationDrawingInfo;
            DtTextStampDirection direction = DtTextStampDirection.Horizontal;
            string dateText = null;
            if (drawingInfo.AnnotationType == AnnotationTypes.DateStamp)
            {
                direction = DtTextStampDirection.Vertical;
                //日付のテキストを本日日付とする
                dateText = "@" + System.Windows.Application.Current.FindResource("GL_ANO_1003_0011");
            }

            //スタンプの大きさを取得
            CDtTextStampInfo stampInfo = CDtAnnotationInfoConverter.GetTextStampInfo(direction, drawingInfo, dateText);

            //矩形を設定
            Rect adjustRect = adjustStampRect(new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height),
                                              stampInfo.StampSize,
                                              drawingInfo.RotateAngle, 
                                              i_pxCropBox);
            //内部情報を設定
            drawingInfo.TextStampInfo = stampInfo;

            //注釈描画情報を設定
            io_annotationDrawingInfo.X = adjustRect.X;
            // Only the stored geometry and the stamp info change; the rotation angle is left as it
            // was.
            io_annotationDrawingInfo.Y = adjustRect.Y;
            io_annotationDrawingInfo.Width = adjustRect.Width;
            io_annotationDrawingInfo.Height = adjustRect.Height;
        }

        /// <summary>
        /// インク注釈の書きこみ情報（最大値最小値）を更新する
        /// </summary>
        /// <param name="io_annotationDrawingInfo">注釈描画情報</param>
        /// <param name="i_pxCropBox">ページの大きさ</param>
        private static void adjustmentInkAnnotationRect(CDtAbstractAnnotationDrawingInfo io_annotationDrawingInfo, Rect i_pxCropBox)
        {
            // The ink bounds are measured from the drawn geometry, so the pen thickness counts,
            // rather than from the raw points. When the bounds leave the crop box, X and Y are
            // moved by the overflow; the stroke point lists themselves are not changed here.
            CDtInkAnnotationDrawingInfo drawingInfo = io_annotationDrawingInfo as CDtInkAnnotationDrawingInfo;

            // 現在の描画情報の座標位置を取得
            IList<PointCollection> inkStrokes = new List<PointCollection>();
            foreach (CDtInkStroke inkStroke in drawingInfo.InkStrokes)
            {
                // Each stroke's points are copied into a new PointCollection, the form the drawing
                // helper takes.
                PointCollection inkPoint = new PointCollection(inkStroke.InkPoints);
                inkStrokes.Add(inkPoint);
            }

            // 有効なポイントがなければ計算自体終了
            if (0 < inkStrokes.Count)
            {
                // The pen is built from the shape settings so the line thickness and pattern are
                // part of the measured bounds.
                Pen pen = CDtAnnotationDrawer.GetLinePen(
                    drawingInfo.ShapeSettings.LineColor,
                    drawingInfo.ShapeSettings.LineThickness,
                    drawingInfo.ShapeSettings.LinePattern);

                bool isPressuresensitive = false;
                // The stroke type of the first stroke (Bezier or point set) is used for all strokes.
                if (drawingInfo.InkStrokes[0].InkType == InkTypes.Bezier)
                {
                    isPressuresensitive = true;
                }

                // インク注釈の書き込み情報の矩形
                Rect wkRect = CDtAnnotationDrawer.GetInkAnnotationDrawing(pen, inkStrokes, isPressuresensitive, null, null).Bounds;

                double diffWidth = 0.0;
                double diffHeight = 0.0;

                // Rect.Contains(Rect) is true only when the bounds lie wholly inside. Left or top
                // overflow gives a positive shift and right or bottom overflow a negative one; if
                // both sides of an axis overflow, the right or bottom value is the one kept.
                // Example: with a crop box (0,0,600,800) and bounds (590,10,30,20), the right edge
                // 620 exceeds 600, so X moves by −20.
                if (!i_pxCropBox.Contains(wkRect))
                {
                    // 差分計算
                    if (wkRect.Left < i_pxCropBox.Left)
                    {
                        diffWidth = i_pxCropBox.Left - wkRect.Left;
                    }

                    if (wkRect.Top < i_pxCropBox.Top)
                    {
                        diffHeight = i_pxCropBox.Top - wkRect.Top;
                    }

                    if (i_pxCropBox.Right < wkRect.Right)
                    {
                        diffWidth = i_pxCropBox.Right - wkRect.Right;
                    }

                    if (i_pxCropBox.Bottom < wkRect.Bottom)
                    {
                        diffHeight = i_pxCropBox.Bottom - wkRect.Bottom;
                    }

                    drawingInfo.X += diffWidth;
                    drawingInfo.Y += diffHeight;
                }
            }
        }

        /// <summary>
        /// 配置調整メソッド
        /// </summary>
        /// <param name="i_moved">移動後座標</param>
        /// <param name="i_base">基準座標</param>
        /// <param name="i_beforeMoved">移動前座標</param>
        /// <param name="i_beforeBase">基準前座標</param>
        /// <param name="i_minSize">最小描画サイズ</param>
        /// <returns>調整後の座標</returns>
        private static Vector adjustLineVector(Point i_moved, Point i_base, Nullable<Point> i_beforeMoved, Nullable<Point> i_beforeBase, Size i_minSize)
        {
            // Both extents are rounded to four decimal places through ACCURACY_UNIT before they
            // are compared, and Convert.ToInt64 rounds half to even. A vector shorter than 0.00005
            // in both directions therefore counts as zero length. The scaled result still uses the
            // unrounded vector's ratio.
            Vector vecRet = i_moved - i_base;
            Vector vecTemp = vecRet;

            // [1] 絶対値計算
            double width = Math.Abs(vecRet.X);
            double height = Math.Abs(vecRet.Y);

            // [2] 入力座標に対して必要な精度まで小数点以下の値を求める
            // ダブル型のままでは小数点以下の値を求めにくいのでintに変換
            long iWidth = Convert.ToInt64(width * ACCURACY_UNIT);
            long iHeight = Convert.ToInt64(height * ACCURACY_UNIT);

            // [3] 小数点以下を求める
            width = Convert.ToDouble(iWidth) / ACCURACY_UNIT;
            height = Convert.ToDouble(iHeight) / ACCURACY_UNIT;

            // 底辺の符号を取得
            int wSign = vecRet.X >= 0 ? 1 : -1;
            // 高さの符号を取得
            int hSign = vecRet.Y >= 0 ? 1 : -1;

            // [4] 注釈サイズと比べて直線の長さが足りないときの処理
            if (((width < i_minSize.Width) && (height < i_minSize.Height)))
            {
                // The line is lengthened only when it is shorter than the minimum in both
                // directions; one extent at or above its minimum is enough. Comparing minW·h with
                // minH·w tests the slope against the minimum box's diagonal without dividing. A
                // flatter line is stretched until its X extent equals the minimum width, and a
                // steeper one until its Y extent equals the minimum height, keeping slope and
                // signs. Example: (10, 2) with a minimum of 20×20 gives 40 < 200, so (20, 4).
                if ((i_minSize.Width * height < i_minSize.Height * width))
                {
                    // 底辺調整処理
                    double pointX = i_minSize.Width * wSign;
                    double pointY = i_minSize.Width * wSign * vecTemp.Y / vecTemp.X;

                    vecRet = new Vector(pointX, pointY);
                }
                else if ((i_minSize.Width * height > i_minSize.Height * width))
                {
                    // 高さ調整処理
                    double pointX = i_minSize.Height * hSign * vecTemp.X / vecTemp.Y;
                    double pointY = i_minSize.Height * hSign;

                    vecRet = new Vector(pointX, pointY);
                }
                else
                {
                    // A nonzero vector exactly on the diagonal goes to the corner of the minimum
                    // box with its signs, so (5,5) with 20×20 becomes (20,20). A zero-length
                    // vector has no direction. It is recomputed from the previous segment, one
                    // level deep since nulls are passed on, or becomes a horizontal vector of the
                    // minimum width when no previous points exist.
                    if ((0 < width) && (0 < height))
                    {
                        double pointX = i_minSize.Width * wSign;
                        double pointY = i_minSize.Height * hSign;

                        vecRet = new Vector(pointX, pointY);
                    }
                    else
                    {
                        if (i_beforeMoved != null
                        && i_beforeBase != null)
                        {
                            Point beforeMoved = (Point)i_beforeMoved;
                            Point beforeBase = (Point)i_beforeBase;

                            // 前座標で再計算する
                            vecRet = adjustLineVector(beforeMoved, beforeBase
                                                    , default(Nullable<Point>), default(Nullable<Point>), i_minSize);
                        }
                        else
                        {
                            double pointX = i_minSize.Width;
                            double pointY = 0;

                            vecRet = new Vector(pointX, pointY);
                        }
                    }
                }
            }

            return vecRet;
        }

        /// <summary>
        /// テキストボックスのResize時矩形を返す
        /// </summary>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_rect">サポートされた矩形情報</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_resizeWidth">テキストボックス描画横サイズ</param>
        /// <param name="i_resizeHeight">テキストボックス描画縦サイズ</param>
        /// <returns>Resize後矩形情報</returns>
        private static Rect resizeTextBoxRect(DtResizeHandleType i_resizeHandleType, Rect i_rect, Point i_ptPosition, double i_resizeWidth, double i_resizeHeight)
        {
            // The size is always the given text box width and height; the handle only chooses the
            // top-left corner. Left-side handles take the pointer's X, and top handles take the
            // pointer's Y, while other coordinates keep the old rect's. Example: an old rect at
            // (100,100) with the RightBottom handle stays at (100,100) with the given size. Any
            // other handle keeps the initial rect, with its origin at the pointer.
            Rect rcResize = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                 , i_resizeHandleType, i_rect, i_ptPosition, i_resizeWidth, i_resizeHeight);

                // 初期化
                rcResize = new Rect(i_ptPosition.X, i_ptPosition.Y, i_resizeWidth, i_resizeHeight);

                switch (i_resizeHandleType)
                {
                    // 左上
                    case DtResizeHandleType.LeftTop:
                        rcResize.X = i_ptPosition.X;
                        rcResize.Y = i_ptPosition.Y;
                        break;
                    // 左下・左中
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.LeftCenter:
                        rcResize.X = i_ptPosition.X;
                        rcResize.Y = i_rect.Y;
                        break;
                    // 右上・上中
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.TopCenter:
                        rcResize.X = i_rect.X;
                        rcResize.Y = i_ptPosition.Y;
                        break;
                    // 右下・右中・下中
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.RightCenter:
                    case DtResizeHandleType.BottomCenter:
                        rcResize.X = i_rect.X;
                        rcResize.Y = i_rect.Y;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// 90°回転時のテキストボックスのResize時矩形を返す
        /// </summary>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_rect">サポートされた矩形情報</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_resizeWidth">テキストボックス描画横サイズ</param>
        /// <param name="i_resizeHeight">テキストボックス描画縦サイズ</param>
        /// <returns>Resize後矩形情報</returns>
        private static Rect resizeTextBoxRect90(DtResizeHandleType i_resizeHandleType, Rect i_rect, Point i_ptPosition, double i_resizeWidth, double i_resizeHeight)
        {
            // For 90 degrees the right-side handles put the right edge at the pointer's X (X =
            // pointer X − width), and every other handle keeps the old right edge. Y comes from
            // the pointer for LeftTop, TopCenter and RightTop and stays at the old top otherwise.
            // Example: an old right edge of 300 with a width of 80 and the LeftCenter handle gives
            // X 220 with Y unchanged.
            Rect rcResize = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                 , i_resizeHandleType, i_rect, i_ptPosition, i_resizeWidth, i_resizeHeight);

                // 初期化
                rcResize = new Rect(i_ptPosition.X, i_ptPosition.Y, i_resizeWidth, i_resizeHeight);

                switch (i_resizeHandleType)
                {
                    // 流用
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.TopCenter:
                        rcResize.X = i_rect.Right - i_resizeWidth;
                        rcResize.Y = i_ptPosition.Y;
                        break;
                    // 流用
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.LeftCenter:
                    case DtResizeHandleType.BottomCenter:
                        rcResize.X = i_rect.Right - i_resizeWidth;
                        rcResize.Y = i_rect.Y;
                        break;
                    case DtResizeHandleType.RightTop:
                        rcResize.X = i_ptPosition.X - i_resizeWidth;
                        rcResize.Y = i_ptPosition.Y;
                        break;
                    // 流用
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.RightCenter:
                        rcResize.X = i_ptPosition.X - i_resizeWidth;
                        rcResize.Y = i_rect.Y;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// 180°回転時のテキストボックスのResize時矩形を返す
        /// </summary>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_rect">サポートされた矩形情報</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_resizeWidth">テキストボックス描画横サイズ</param>
        /// <param name="i_resizeHeight">テキストボックス描画縦サイズ</param>
        /// <returns>Resize後矩形情報</returns>
        private static Rect resizeTextBoxRect180(DtResizeHandleType i_resizeHandleType, Rect i_rect, Point i_ptPosition, double i_resizeWidth, double i_resizeHeight)
        {
            // For 180 degrees the old right and bottom edges are the anchors. Right-side handles
            // put the right edge at the pointer's X, and LeftBottom, BottomCenter and RightBottom
            // put the bottom edge at the pointer's Y; the rest keep the old right or bottom edge.
            // Example: RightBottom with the pointer at (400,300) and a size of 80×40 gives
            // (320,260,80,40).
            Rect rcResize = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                 , i_resizeHandleType, i_rect, i_ptPosition, i_resizeWidth, i_resizeHeight);

                // 初期化
                rcResize = new Rect(i_ptPosition.X, i_ptPosition.Y, i_resizeWidth, i_resizeHeight);

                switch (i_resizeHandleType)
                {
                    // 流用
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.LeftCenter:
                        rcResize.X = i_rect.Right - i_resizeWidth;
                        rcResize.Y = i_rect.Bottom - i_resizeHeight;
                        break;
                    // 流用
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.BottomCenter:
                        rcResize.X = i_rect.Right - i_resizeWidth;
                        rcResize.Y = i_ptPosition.Y - i_resizeHeight;
                        break;
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.RightCenter:
                        rcResize.X = i_ptPosition.X - i_resizeWidth;
                        rcResize.Y = i_rect.Bottom - i_resizeHeight;
                        break;
                    case DtResizeHandleType.RightBottom:
                        rcResize.X = i_ptPosition.X - i_resizeWidth;
                        rcResize.Y = i_ptPosition.Y - i_resizeHeight;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// 270°回転時のテキストボックスのResize時矩形を返す
        /// </summary>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_rect">サポートされた矩形情報</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_resizeWidth">テキストボックス描画横サイズ</param>
        /// <param name="i_resizeHeight">テキストボックス描画縦サイズ</param>
        /// <returns>Resize後矩形情報</returns>
        private static Rect resizeTextBoxRect270(DtResizeHandleType i_resizeHandleType, Rect i_rect, Point i_ptPosition, double i_resizeWidth, double i_resizeHeight)
        {
            // For 270 degrees the left and bottom edges are the anchors. Left-side handles put the
            // left edge at the pointer's X, and LeftBottom, RightBottom and BottomCenter put the
            // bottom edge at the pointer's Y; other handles keep the old left or bottom edge.
            Rect rcResize = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                 , i_resizeHandleType, i_rect, i_ptPosition, i_resizeWidth, i_resizeHeight);

                // 初期化
                rcResize = new Rect(i_ptPosition.X, i_ptPosition.Y, i_resizeWidth, i_resizeHeight);

                switch (i_resizeHandleType)
                {
                    // 流用
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.LeftCenter:
                        rcResize.X = i_ptPosition.X;
                        rcResize.Y = i_rect.Bottom - i_resizeHeight;
                        break;
                    case DtResizeHandleType.LeftBottom:
                        rcResize.X = i_ptPosition.X;
                        rcResize.Y = i_ptPosition.Y - i_resizeHeight;
                        break;
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.RightCenter:
                        rcResize.X = i_rect.Left;
                        rcResize.Y = i_rect.Bottom - i_resizeHeight;
                        break;
                    // 流用
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.BottomCenter:
                        rcResize.X = i_rect.Left;
                        rcResize.Y = i_ptPosition.Y - i_resizeHeight;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// テキストスタンプの変更後矩形を返す
        /// </summary>
        /// <param name="i_drawingInfo">内部情報設定情報</param>
        /// <param name="i_beforeResizeRect">リサイズ前矩形</param>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_pxPageRect">ページサイズ</param>
        /// <returns>Resize後矩形情報</returns>
        private static Rect resizeTextStampRect(CDtAbstractAnnotationDrawingInfo i_drawingInfo, Rect i_beforeResizeRect, DtResizeHandleType i_resizeHandleType, Rect i_pxPageRect)
        {
            // The stamp size is recomputed from its text and stored on the info, and the handle
            // only chooses which corner of the old rect stays put. The opposite corner is placed
            // at the anchor plus or minus the size, swapped for 90 and 270, and Rect(Point, Point)
            // normalizes the two. A Move or unknown handle throws InvalidOperationException.
            Rect rcResize = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                                                                 , i_drawingInfo, i_beforeResizeRect, i_resizeHandleType, i_pxPageRect);

                CDtStampAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtStampAnnotationDrawingInfo;

                DtTextStampDirection direction = DtTextStampDirection.Horizontal;
                string dateText = null;
                if (drawingInfo.AnnotationType == AnnotationTypes.DateStamp)
                {
                    direction = DtTextStampDirection.Vertical;
                    // 日付のテキストを本日日付とする
                    dateText = "@" + System.Windows.Application.Current.FindResource("GL_ANO_1003_0011");
                }
                // スタンプの大きさを取得
                CDtTextStampInfo stampInfo = CDtAnnotationInfoConverter.GetTextStampInfo(direction, drawingInfo, dateText);
                drawingInfo.TextStampInfo = stampInfo;

                Point mustResizePoint = default(Point);
                Point toMoveSupportPoint = default(Point);

                Rect rcBeforeResize = new Rect(i_beforeResizeRect.X, i_beforeResizeRect.Y, i_beforeResizeRect.Width, i_beforeResizeRect.Height);
                Size size = new Size(stampInfo.StampSize.Width, stampInfo.StampSize.Height);

                if (drawingInfo.EqualsRotateAngle(90) || drawingInfo.EqualsRotateAngle(270))
                {
                    size = new Size(stampInfo.StampSize.Height, stampInfo.StampSize.Width);
                }

                // The allowed area is the union of the old rect and the page, so a stamp that
                // already stuck out of the page may stay there, but the new rect is shifted back
                // into that area. Example: an old rect (500,700,80,40), a page (0,0,600,800), the
                // RightBottom handle and a size of 120×60 give (500,700,120,60). Its right edge is
                // 620, so it shifts by −20 to X 480.
                Rect supportRect = Rect.Union(rcBeforeResize, i_pxPageRect);
                switch (i_resizeHandleType)
                {
                    // 流用
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.LeftCenter:
                        mustResizePoint = new Point(rcBeforeResize.Right - size.Width, rcBeforeResize.Bottom - size.Height);
                        toMoveSupportPoint = rcBeforeResize.BottomRight;

                        break;
                    case DtResizeHandleType.LeftBottom:
                        mustResizePoint = new Point(rcBeforeResize.Right - size.Width, rcBeforeResize.Top+ size.Height);
                        toMoveSupportPoint = rcBeforeResize.TopRight;

                        break;
                    case DtResizeHandleType.RightTop:
                        mustResizePoint = new Point(rcBeforeResize.Left + size.Width, rcBeforeResize.Bottom - size.Height);
                        toMoveSupportPoint = rcBeforeResize.BottomLeft;

                        break;
                    // 流用
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.RightCenter:
                    case DtResizeHandleType.BottomCenter:
                        mustResizePoint = new Point(rcBeforeResize.Left + size.Width, rcBeforeResize.Top + size.Height);
                        toMoveSupportPoint = rcBeforeResize.TopLeft;

                        break;
                    default:
                        throw new InvalidOperationException("i_resizehandleTypeが不正");
                }

                rcResize = new Rect(mustResizePoint, toMoveSupportPoint);
                // The shift on each axis moves only one edge into the allowed area, left or top
                // taking precedence, so a rect larger than the area still sticks out on the other
                // side.
                if (!supportRect.Contains(rcResize))
                {
                    // 移動量
                    double shiftX = 0;
                    double shiftY = 0;

                    if (rcResize.X < supportRect.X)
                    {
                        shiftX = supportRect.X - rcResize.X;
                    }
                    else if (supportRect.Right < rcResize.Right)
                    {
                        shiftX = supportRect.Right - rcResize.Right;
                    }

                    if (rcResize.Y < supportRect.Y)
                    {
                        shiftY = supportRect.Y - rcResize.Y;
                    }
                    else if (supportRect.Bottom < rcResize.Bottom)
                    {
                        shiftY = supportRect.Bottom - rcResize.Bottom;
                    }

                    rcResize.Offset(shiftX, shiftY);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// Resize時矩形情報返却
        /// </summary>
        /// <param name="i_resizeHandleType">調整先</param>
        /// <param name="i_rect">Resize前大きさ</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <returns>変更後大きさ</returns>
        private static Rect resizeRect(DtResizeHandleType i_resizeHandleType, Rect i_rect, Point i_ptPosition)
        {
            // The dragged corner or edge follows the pointer while the opposite side stays.
            // Rect(Point, Point) normalizes, so the two points need not be top-left and
            // bottom-right despite their names, and dragging past the opposite edge flips the
            // rect. Example: an old rect (100,100,50,50) with RightBottom dragged to (200,180)
            // gives (100,100,100,80); dragged to (80,90) it gives (80,90,20,10).
            Rect rcResize = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                 , i_resizeHandleType, i_rect, i_ptPosition);

                Point leftTop = new Point();
                Point rightBottom = new Point();

                switch (i_resizeHandleType)
                {
                    // 左上
                    case DtResizeHandleType.LeftTop:
                        leftTop = i_ptPosition;
                        rightBottom = i_rect.BottomRight;
                        break;
                    // 左下
                    case DtResizeHandleType.LeftBottom:
                        leftTop = i_ptPosition;
                        rightBottom = i_rect.TopRight;
                        break;
                    // 右上
                    case DtResizeHandleType.RightTop:
                        leftTop = i_ptPosition;
                        rightBottom = i_rect.BottomLeft;
                        break;
                    // 右下
                    case DtResizeHandleType.RightBottom:
                        leftTop = i_ptPosition;
                        rightBottom = i_rect.TopLeft;
                        break;
                    // 左
                    case DtResizeHandleType.LeftCenter:
                        leftTop.X = i_ptPosition.X;
                        leftTop.Y = i_rect.Y;
                        rightBottom = i_rect.BottomRight;
                        break;
                    // 上
                    case DtResizeHandleType.TopCenter:
                        leftTop.X = i_rect.X;
                        leftTop.Y = i_ptPosition.Y;
                        rightBottom = i_rect.BottomRight;
                        break;
                    // 右
                    case DtResizeHandleType.RightCenter:
                        // For RightCenter the opposite corner is the old BottomLeft, so the width
                        // runs from the old left edge to the pointer's X and the height is
                        // unchanged. BottomCenter works the same way vertically.
                        leftTop.X = i_ptPosition.X;
                        leftTop.Y = i_rect.Y;
                        rightBottom = i_rect.BottomLeft;
                        break;
                    // 下
                    case DtResizeHandleType.BottomCenter:
                        leftTop.X = i_rect.X;
                        leftTop.Y = i_ptPosition.Y;
                        rightBottom = i_rect.TopRight;
                        break;

                    // Move and any other handle leave both points at the origin, giving a
                    // zero-size rect at (0,0).
                    default:
                        break;
                }

                rcResize = new Rect(leftTop, rightBottom);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcResize);
            }

            return rcResize;
        }

        /// <summary>
        /// テキストボックスResize時座標の返却
        /// </summary>
        /// <param name="io_drawingInfo">内部情報設定情報</param>
        /// <param name="i_resizePosition">調整先</param>
        /// <param name="i_ptPosition">注釈移動後座標</param>
        /// <param name="i_textBoxHeight">テキストボックスActual高さ</param>
        /// <param name="i_textBoxWidth">テキストボックスActual横</param>
        /// <returns>変更後の座標</returns>
        private static Rect resizeTextRect(CDtAbstractAnnotationDrawingInfo io_drawingInfo, DtResizeHandleType i_resizePosition, Point i_ptPosition, double i_textBoxHeight, double i_textBoxWidth)
        {
            // Returns Rect.Empty for types other than the listed text types and for unhandled
            // handles. The text-memo branch of AdjustResizeDrawingInfo falls back to the current
            // box in that case.
            Rect rcRet = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                                                                 , io_drawingInfo, i_resizePosition, i_ptPosition, i_textBoxHeight, i_textBoxWidth);

                switch (i_resizePosition)
                {
                    case DtResizeHandleType.LeftTop:
                    case DtResizeHandleType.TopCenter:
                    case DtResizeHandleType.RightTop:
                    case DtResizeHandleType.RightCenter:
                    case DtResizeHandleType.RightBottom:
                    case DtResizeHandleType.BottomCenter:
                    case DtResizeHandleType.LeftBottom:
                    case DtResizeHandleType.LeftCenter:
                        // リサイズ対象の大きさ取得
                        CDtAbstractAnnotationDrawingInfo drawingInfo = io_drawingInfo;

                        Rect rcDrawing = Rect.Empty;

                        // The current rect comes from the Box fields for a text memo and from X,
                        // Y, Width and Height for the other text types.
                        switch (drawingInfo.AnnotationType)
                        {
                            case AnnotationTypes.TextBox:
                            case AnnotationTypes.StickyNoteM:
                            case AnnotationTypes.StickyNoteL:
                            case AnnotationTypes.Text:
                                CDtTextAnnotationDrawingInfo drawingInfoTextAnnotation = drawingInfo as CDtTextAnnotationDrawingInfo;
                                rcDrawing = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfoTextAnnotation.Width, drawingInfoTextAnnotation.Height);

                                break;
                            case AnnotationTypes.TextMemo:
                                CDtTextMemoAnnotationDrawingInfo drawingInfoText = drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                                rcDrawing = new Rect(drawingInfoText.BoxX, drawingInfoText.BoxY
                                                                       , drawingInfoText.BoxWidth, drawingInfoText.BoxHeight);
                                break;
                            default:
                                break;
                        }

                        if (rcDrawing != Rect.Empty)
                        {
                            double width = 0;
                            double height = 0;

                            // Actual大きさで処理する
                            if (drawingInfo.EqualsRotateAngle(0)
                             || drawingInfo.EqualsRotateAngle(180))
                            {
                                width = i_textBoxWidth;
                                height = i_textBoxHeight;
                            }
                            else
                            {
                                width = i_textBoxWidth;
                                height = i_textBoxHeight;
                            }

                            // Only a text box is anchored per angle; sticky notes, text and text
                            // memos always use the unrotated rules. A text box whose angle matches
                            // none of the four keeps rcRet as Rect.Empty.
                            if (drawingInfo.AnnotationType == AnnotationTypes.TextBox)
                            {
                                // 回転角ごとに処理する
                                if (drawingInfo.EqualsRotateAngle(0))
                                {
                                    rcRet = resizeTextBoxRect(i_resizePosition, rcDrawing, i_ptPosition, width, height);
                                }
                                else if (drawingInfo.EqualsRotateAngle(90))
                                {
                                    rcRet = resizeTextBoxRect90(i_resizePosition, rcDrawing, i_ptPosition, width, height);
                                }
                                else if (drawingInfo.EqualsRotateAngle(180))
                                {
                                    rcRet = resizeTextBoxRect180(i_resizePosition, rcDrawing, i_ptPosition, width, height);
                                }
                                else if (drawingInfo.EqualsRotateAngle(270))
                                {
                                    rcRet = resizeTextBoxRect270(i_resizePosition, rcDrawing, i_ptPosition, width, height);
                                }
                            }
                            else
                            {
                                rcRet = resizeTextBoxRect(i_resizePosition, rcDrawing, i_ptPosition, width, height);
                            }
                        }
                        break;
                    // A move treats the info as a text memo and shifts its box so the top-left
                    // lands on the pointer, keeping its size. Example: a box at (10,20) with the
                    // pointer at (50,60) is offset by (40,40).
                    case DtResizeHandleType.Move:
                        // 移動時
                        CDtTextMemoAnnotationDrawingInfo drawInfo = io_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

                        rcRet = new Rect(drawInfo.BoxX, drawInfo.BoxY, drawInfo.BoxWidth, drawInfo.BoxHeight);

                        Point pt = new Point(drawInfo.BoxX, drawInfo.BoxY);
                        Vector vec = Point.Subtract(i_ptPosition, pt);

                        rcRet.Offset(vec);
                        break;
                    default:
                        break;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                                                               , rcRet);
            }

            return rcRet;
        }
        #endregion
    }
}
