/*
 * Converts stored decoration items, positioned in points with the origin at the bottom left of the
 * layout, into preview overlay items in device pixels with the origin at the top left. Each Create
 * method casts the incoming item to one concrete decoration type and returns null when the cast
 * fails. Otherwise it fills the overlay item's unscaled values, each already multiplied by the
 * side-preview factor. It then calls ChangeScale with the display factor so the scaled values are
 * ready on return. GetAdornerRect, GetOpacity and PtToDevPixel are the shared helpers for areas,
 * transparency and single points.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーションアイテムクリエイタクラス
    /// </summary>
    internal class CDtAdornerItemCreator
    {
        // ログ出力用のクラス名
        private const string LOG_CLASS_NAME = "CDtAdornerItemCreator";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAdornerItemCreator()
        {
            // Private constructor with no work, so the type is used only through its static
            // methods.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                // 処理なし
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// 線デコレーションアイテムを作成する
        /// </summary>
        /// <param name="i_decorationItem">デコレーションアイテム</param>
        /// <param name="i_scale">倍率（0より大きい値）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <returns>デコレーションアイテム</returns>
        public static CDtAdornerItem CreateLine(CDtDecorationItem i_decorationItem, double i_scale, double i_sideScale, int i_layoutHeightByPt)
        {
            // Stays null unless the cast below succeeds, and that null is what the method returns.
            CDtAdornerItemLine line = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateLine"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_decorationItem, i_scale, i_sideScale, i_layoutHeightByPt);

                // A decoration of any other type, or null, makes the method return null rather
                // than throw.
                CDtDecorationItemLine itemLine = i_decorationItem as CDtDecorationItemLine;
                if (itemLine != null)
                {
                    // The unscaled values are filled in first and ChangeScale is called last.
                    // Calling it earlier would compute the scaled values from the empty defaults.
                    line = new CDtAdornerItemLine();

                    // ポイント列
                    foreach (System.Drawing.Point point in itemLine.Points)
                    {
                        // Each point has its y axis flipped against the layout height before unit
                        // conversion, as PtToDevPixel below shows.
                        System.Windows.Point devicePixel = PtToDevPixel(point, i_layoutHeightByPt, i_sideScale);
                        // Converted points are appended in the order the decoration item lists
                        // them.
                        line.OriginalPoints.Add(devicePixel);
                    }

                    // 線の太さ
                    line.OriginalLineThickness = CIwUnitConverter.PtToDevPixel(itemLine.LineThickness) * i_sideScale;

                    // 線の色
                    line.LineColor = System.Drawing.Color.FromArgb(
                        itemLine.LineColor.A,
                        itemLine.LineColor.R,
                        itemLine.LineColor.G,
                        itemLine.LineColor.B);

                    // 線の種類
                    System.Windows.Media.DoubleCollection linePattern = CDtDrawPattern.GetLinePatternPx(itemLine.LineKind);
                    // GetLinePatternPx may return null for a line kind, and LinePattern is then
                    // left unset.
                    if (linePattern != null)
                    {
                        // Freezing makes the DoubleCollection unmodifiable, so later changes
                        // cannot alter the line's pattern, and the frozen collection can be used
                        // from other threads.
                        linePattern.Freeze();
                        line.LinePattern = linePattern;
                    }

                    // 配置領域
                    line.OriginalItemArea = GetAdornerRect(
                        itemLine.ItemPoint,
                        itemLine.ItemSize,
                        i_layoutHeightByPt,
                        i_sideScale);

                    // 透過率
                    line.Opacity = GetOpacity(itemLine.Transparent);

                    // 拡大/縮小
                    line.ChangeScale(i_scale);
                }
            }
            finally
            {
                // Logs the returned object on every exit, including null when the cast failed.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateLine"),
                    "Return = {0}", line);
            }
            return line;
        }

        /// <summary>
        /// 文字デコレーションアイテムを作成する
        /// </summary>
        /// <param name="i_decorationItem">デコレーションアイテム</param>
        /// <param name="i_scale">倍率（0より大きい値）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <returns>デコレーションアイテム</returns>
        public static CDtAdornerItem CreateText(CDtDecorationItem i_decorationItem, double i_scale, double i_sideScale, int i_layoutHeightByPt)
        {
            // Remains null when the input is not a text decoration.
            CDtAdornerItemText text = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateText"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_decorationItem, i_scale, i_sideScale, i_layoutHeightByPt);

                CDtDecorationItemText itemText = i_decorationItem as CDtDecorationItemText;
                if (itemText != null)
                {
                    // As in CreateLine, all unscaled text values are set before the final
                    // ChangeScale call. Font size and baseline are converted to device pixels and
                    // multiplied by the side factor like the area, while font face, colour, style
                    // and the text itself pass through unchanged.
                    text = new CDtAdornerItemText();

                    // フォント設定
                    text.OriginalFontSettings = new CDtFontSettings(
                        itemText.FontSettings.Font,
                        CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(itemText.FontSettings.Size)) * i_sideScale,
                        itemText.FontSettings.Color,
                        itemText.FontSettings.Style);

                    // 文字列
                    text.Text = itemText.Text;

                    // ベースライン開始位置
                    text.OriginalBaseline = CIwUnitConverter.PtToDevPixel(itemText.Baseline) * i_sideScale;

                    // 配置領域
                    text.OriginalItemArea = GetAdornerRect(
                        i_decorationItem.ItemPoint,
                        i_decorationItem.ItemSize,
                        i_layoutHeightByPt,
                        i_sideScale);

                    // 透過率
                    text.Opacity = GetOpacity(i_decorationItem.Transparent);

                    // 拡大/縮小
                    text.ChangeScale(i_scale);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateText"),
                    "Return = {0}", text);
            }
            return text;
        }

        /// <summary>
        /// 楕円デコレーションアイテムを作成する
        /// </summary>
        /// <param name="i_decorationItem">デコレーションアイテム</param>
        /// <param name="i_scale">倍率（0より大きい値）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <returns>デコレーションアイテム</returns>
        public static CDtAdornerItem CreateCircle(CDtDecorationItem i_decorationItem, double i_scale, double i_sideScale, int i_layoutHeightByPt)
        {
            CDtAdornerItemCircle circle = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateCircle"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_decorationItem, i_scale, i_sideScale, i_layoutHeightByPt);

                CDtDecorationItemCircle itemCircle = i_decorationItem as CDtDecorationItemCircle;
                // Without a circle decoration nothing is built and null is returned.
                if (itemCircle != null)
                {
                    // Line width is converted from points like the area, so both scale together
                    // with the side-preview factor and later with the display factor.
                    circle = new CDtAdornerItemCircle();

                    // 線の太さ
                    circle.OriginalLineWidth = CIwUnitConverter.PtToDevPixel(itemCircle.LineWidth) * i_sideScale;

                    // 線の色
                    circle.LineColor = System.Windows.Media.Color.FromArgb(
                        itemCircle.LineColor.A,
                        itemCircle.LineColor.R,
                        itemCircle.LineColor.G,
                        itemCircle.LineColor.B);

                    // 配置領域
                    circle.OriginalItemArea = GetAdornerRect(
                        i_decorationItem.ItemPoint,
                        i_decorationItem.ItemSize,
                        i_layoutHeightByPt,
                        i_sideScale);

                    // 透過率
                    circle.Opacity = GetOpacity(i_decorationItem.Transparent);

                    // 拡大/縮小
                    circle.ChangeScale(i_scale);
                }
            }
            finally
            {
                // Logs the result on every exit, including a null result.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateCircle"),
                    "Return = {0}", circle);
            }
            return circle;
        }

        /// <summary>
        /// 矩形デコレーションアイテムを作成する
        /// </summary>
        /// <param name="i_decorationItem">デコレーションアイテム</param>
        /// <param name="i_scale">倍率（0より大きい値）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <returns>デコレーションアイテム</returns>
        public static CDtAdornerItem CreateRectangle(CDtDecorationItem i_decorationItem, double i_scale, double i_sideScale, int i_layoutHeightByPt)
        {
            CDtAdornerItemRectangle rectangle = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateRectangle"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_decorationItem, i_scale, i_sideScale, i_layoutHeightByPt);

                CDtDecorationItemRectangle itemRectangle = i_decorationItem as CDtDecorationItemRectangle;
                // Without a rectangle decoration nothing is built and null is returned.
                if (itemRectangle != null)
                {
                    // Built in the same steps as CreateCircle: line width in device pixels, colour
                    // copied channel by channel including alpha, area, opacity, then ChangeScale.
                    rectangle = new CDtAdornerItemRectangle();

                    // 線の太さ
                    rectangle.OriginalLineWidth = CIwUnitConverter.PtToDevPixel(itemRectangle.LineWidth) * i_sideScale;

                    // 線の色
                    rectangle.LineColor = System.Windows.Media.Color.FromArgb(
                        itemRectangle.LineColor.A,
                        itemRectangle.LineColor.R,
                        itemRectangle.LineColor.G,
                        itemRectangle.LineColor.B);

                    // 配置領域
                    rectangle.OriginalItemArea = GetAdornerRect(
                        i_decorationItem.ItemPoint,
                        i_decorationItem.ItemSize,
                        i_layoutHeightByPt,
                        i_sideScale);

                    // 透過率
                    rectangle.Opacity = GetOpacity(i_decorationItem.Transparent);

                    // 拡大/縮小
                    rectangle.ChangeScale(i_scale);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateRectangle"),
                    "Return = {0}", rectangle);
            }
            return rectangle;
        }

        /// <summary>
        /// 画像デコレーションアイテムを作成する
        /// </summary>
        /// <param name="i_decorationItem">デコレーションアイテム</param>
        /// <param name="i_scale">倍率（0より大きい値）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <returns>デコレーションアイテム</returns>
        public static CDtAdornerItem CreateImage(CDtDecorationItem i_decorationItem, double i_scale, double i_sideScale, int i_layoutHeightByPt)
        {
            CDtAdornerItemImage image = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateImage"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_decorationItem, i_scale, i_sideScale, i_layoutHeightByPt);

                CDtDecorationItemImage itemImage = i_decorationItem as CDtDecorationItemImage;
                // Without an image decoration nothing is built and null is returned.
                if (itemImage != null)
                {
                    // The image stream is assigned by reference, so the overlay item and the
                    // decoration item share one Stream object and its read position.
                    image = new CDtAdornerItemImage();

                    // 修飾用画像ストリーム
                    image.AdornerStream = itemImage.DecorationImage;

                    // 伸縮方法
                    switch (itemImage.ScalingMode)
                    {
                        // FitInternal on the decoration side maps to FitInternal on the overlay side. None
                        // maps to None.
                        case DtDecorationItemImageScaling.FitInternal:
                            image.ScalingMode = DtAdornerItemImageScaling.FitInternal;
                            break;
                        case DtDecorationItemImageScaling.None:
                            image.ScalingMode = DtAdornerItemImageScaling.None;
                            break;
                        default:
                            // Any other scaling value throws. The finally block still logs the
                            // partly filled image, and the exception then leaves the method.
                            throw new InvalidOperationException("Invalid 'CDtDecorationItemImage.ScalingMode'. --> " + itemImage.ScalingMode);
                    }

                    // 配置領域
                    image.OriginalItemArea = GetAdornerRect(
                        i_decorationItem.ItemPoint,
                        i_decorationItem.ItemSize,
                        i_layoutHeightByPt,
                        i_sideScale);

                    // 透過率
                    image.Opacity = GetOpacity(i_decorationItem.Transparent);

                    // 拡大/縮小
                    image.ChangeScale(i_scale);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateImage"),
                    "Return = {0}", image);
            }
            return image;
        }

        /// <summary>
        /// デコレーションアイテムの配置領域をデバイスピクセル矩形に返す
        /// </summary>
        /// <param name="i_bottomLeftByPt">配置領域の左下点（ポイント単位）</param>
        /// <param name="i_rectSizeByPt">配置領域のサイズ（ポイント単位）</param>
        /// <param name="i_layoutHeightByPt">デコレーションアイテムが配置されているレイアウトの高さ（ポイント単位）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <returns>デバイスピクセル矩形配置領域</returns>
        public static Rect GetAdornerRect(System.Drawing.Point i_bottomLeftByPt, System.Drawing.Size i_rectSizeByPt, int i_layoutHeightByPt, double i_sideScale)
        {
            // The starting empty rectangle is replaced right away by the converted one.
            Rect rect = new Rect(0, 0, 0, 0);

            // The input anchor is the bottom-left corner in a y-up layout, so the top edge is
            // layout height minus bottom y minus height. With a layout height of 842, bottom-left
            // (50, 100) and size (200, 300), the top lies at 442 pt before conversion. The checked
            // block makes an int overflow in that subtraction throw OverflowException instead of
            // wrapping.
            rect = new Rect(
                CIwUnitConverter.PtToDevPixel(i_bottomLeftByPt.X) * i_sideScale,
                CIwUnitConverter.PtToDevPixel(checked(i_layoutHeightByPt - i_bottomLeftByPt.Y - i_rectSizeByPt.Height)) * i_sideScale,
                CIwUnitConverter.PtToDevPixel(i_rectSizeByPt.Width) * i_sideScale,
                CIwUnitConverter.PtToDevPixel(i_rectSizeByPt.Height) * i_sideScale);

            return rect;
        }

        #region 汎用メソッド

        /// <summary>
        /// デコレーションアイテムの透過率を取得する
        /// </summary>
        /// <param name="i_transparency">透過率（0～100）</param>
        /// <returns>不透明度</returns>
        public static double GetOpacity(int i_transparency)
        {
            // Default of full opacity, overwritten by exactly one branch below.
            double opacity = 1.0;

            // Transparency is a percentage and is clamped: 0 or less gives full opacity, 100 or
            // more gives none, and values between map linearly, so 25 gives (100 - 25) / 100.0 =
            // 0.75. Dividing by 100.0 keeps the division in floating point; integer division would
            // yield 0 for every value in range.
            if (i_transparency <= 0)            // 0以下
            {
                // 不透明のまま
                opacity = 1.0;
            }
            else if (i_transparency >= 100)     // 100以上
            {
                // 透過とする
                opacity = 0.0;
            }
            else                                // 0 < 透過率 < 100
            {
                // 透過／不透過％から不透過度に変換する
                opacity = (100 - i_transparency) / 100.0;
            }

            return opacity;
        }

        /// <summary>
        /// ポイント単位の点をデバイスピクセル単位の点に変換する
        /// </summary>
        /// <param name="i_pointByPt">元となるポイント単位の点</param>
        /// <param name="i_layoutHeightByPt">レイアウトの高さ（ポイント単位）</param>
        /// <param name="i_sideScale">片面プレビュー用倍率（0より大きい値）</param>
        /// <returns>デバイスピクセル単位の点</returns>
        public static System.Windows.Point PtToDevPixel(System.Drawing.Point i_pointByPt, int i_layoutHeightByPt, double i_sideScale)
        {
            // X only needs unit conversion and the side factor.
            double x = CIwUnitConverter.PtToDevPixel(i_pointByPt.X) * i_sideScale;
            // A single point has no height to subtract, so y is simply flipped: layout height 842
            // and point y 800 give 42 pt from the top before conversion. The checked block throws
            // on int overflow.
            double y = CIwUnitConverter.PtToDevPixel(checked(i_layoutHeightByPt - i_pointByPt.Y)) * i_sideScale;

            return new System.Windows.Point(x, y);
        }
        #endregion

    }
}
