/*
 * Measures annotation display sizes with two static, stateless methods that callers use
 * independently. GetTextSize clamps the font size into the allowed range. For empty text it
 * measures with a conversion helper. For other text it lays the string out in a measuring TextBox,
 * optionally wrapped and capped by a maximum size, and reports the full content height even when
 * the box is clipped. GetMeasuredRect fits a rectangle into a frame anchored at the origin: it
 * first moves it inside, then scales it down with its aspect ratio kept if it still does not fit.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// 各アノテーション[Stamp, Circle, Rectangular]の表示サイズを算出するためのクラスです。
    /// </summary>
    internal static class CDtAnnotationSizeCalculater
    {
        #region メソッド

        #region Internal

        /// <summary>
        /// Dssデータからアノテーション文字列を表示するサイズを算出します。
        /// </summary>
        /// <param name="i_textProperty">アノテーション文字列書式設定</param>
        /// <param name="i_text">アノテーション文字列</param>
        /// <param name="i_maxSize">アノテーション文字列領域の最大サイズ</param>
        internal static Size GetTextSize(CDtTextPropertySettings i_textProperty, string i_text, Size i_maxSize)
        {
            // Starts as Size.Empty, so the exit log in the finally block reports Size.Empty if an
            // exception escapes before a size is assigned.
            Size size = Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationSizeCalculater." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_textProperty,
                    i_text,
                    i_maxSize);

                double fontSize = i_textProperty.FontSize;

                // Clamps the font size into [MinFontSize, MaxFontSize]: a value below the minimum
                // is raised to it, and a value above the maximum is lowered to it.
                fontSize = Math.Max(fontSize, CDtAdjustValueUtility.MinFontSize);
                fontSize = Math.Min(fontSize, CDtAdjustValueUtility.MaxFontSize);

                // Null or empty text is measured by the conversion helper instead of a TextBox,
                // and i_maxSize plays no part on this branch.
                if (string.IsNullOrEmpty(i_text))
                {
                    size = CDtDataConvertCommon.GetTextSize(
                        i_textProperty.CultureInfo,
                        fontSize,
                        i_textProperty.FontFamily,
                        i_textProperty.FontWeight,
                        i_textProperty.FontStyle,
                        i_textProperty.FontStretch,
                        i_textProperty.TextDecoration,
                        i_text,
                        i_textProperty.FontColor,
                        null,
                        new Thickness(1d));
                }
                else
                {
                    TextBox tb = CDtPDFModelCommon.GetCalculateTextBox(
                        i_textProperty.CultureInfo,
                        fontSize,
                        i_textProperty.FontFamily,
                        i_textProperty.FontWeight,
                        i_textProperty.FontStyle,
                        i_textProperty.FontStretch,
                        i_textProperty.TextDecoration,
                        i_text,
                        i_textProperty.FontColor,
                        null,
                        1);

                    // Size.IsEmpty is true only for Size.Empty, so a 0×0 maximum still takes the
                    // wrapping branch and limits the box to zero.
                    if (!i_maxSize.IsEmpty)
                    {
                        tb.TextWrapping = TextWrapping.Wrap;
                        tb.MaxWidth = i_maxSize.Width;
                        tb.MaxHeight = i_maxSize.Height;

                        CDtAnnotationCommon.AdjustEditingTextBoxSize(tb, i_maxSize.Width, i_maxSize.Height, true);
                    }
                    else
                    {
                        // Without a maximum size, the box is adjusted against double.MaxValue
                        // bounds, and wrapping is left at the TextBox default.
                        CDtAnnotationCommon.AdjustEditingTextBoxSize(tb, double.MaxValue, double.MaxValue, false);
                    }

                    // ActualHeight can be limited by MaxHeight, so the hidden part (ExtentHeight
                    // minus ViewportHeight) is added back. For example, ActualHeight 40,
                    // ExtentHeight 70 and ViewportHeight 38 give 40 + 32 = 72.
                    double height = tb.ActualHeight;
                    double overflayHeight = tb.ExtentHeight - tb.ViewportHeight;
                    if (overflayHeight > 0)
                    {
                        height += overflayHeight;
                    }

                    size = new Size(tb.ActualWidth, height);
                }
            }
            finally
            {
                // Runs on both normal return and exception, pairing with the entry log.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationSizeCalculater." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    size);
            }

            return size;
        }

        /// <summary>
        /// 使用枠からはみだしている場合(上下両方の場合も含む)は矩形を移動させて調整します。
        /// </summary>
        /// <param name="i_targetRect">判定対象となる矩形。</param>
        /// <param name="i_regulationSize">はみ出しを調整するための枠とする矩形のサイズ。</param>
        /// <returns>調整した後の矩形。</returns>
        internal static Rect GetMeasuredRect(Rect i_targetRect, Size i_regulationSize)
        {
            // Rect is a value type, so the caller's rectangle is not changed; the frame sits at
            // (0,0) with the given size.
            Rect newRect = i_targetRect;
            Rect regulationRect = new Rect(i_regulationSize);

            // Only moves right or down, and only when the left or top edge lies before the
            // frame's. For example, a rectangle at (-5,3) sized 20×10 in a 100×50 frame moves by
            // (5,0) to (0,3).
            double distanceX = Math.Max(0, regulationRect.Left - newRect.Left);
            double distanceY = Math.Max(0, regulationRect.Top - newRect.Top);
            newRect.Offset(distanceX, distanceY);

            // 頁の枠からはみでいてたら領域メインの縦横幅にして、左上を合わす
            if (!regulationRect.Contains(newRect))
            {
                double ratio = 0;

                // Height is fitted first, keeping the aspect ratio. For example, 40×80 in a 100×50
                // frame gives ratio 0.5, then 25×50.
                if (regulationRect.Height < newRect.Height)
                {
                    ratio = newRect.Width / newRect.Height;

                    newRect.Height = regulationRect.Height;
                    newRect.Width = newRect.Height * ratio;
                }

                // Width is checked after the height step because the width can still be too large.
                // For example, 300×60 in 100×50 becomes 250×50, then 100×20.
                if (regulationRect.Width < newRect.Width)
                {
                    ratio = newRect.Height / newRect.Width;

                    newRect.Width = regulationRect.Width;
                    newRect.Height = newRect.Width * ratio;
                }

                // Moves left or up only by the overhang; the size now fits, so the left and top
                // edges stay at or inside the frame.
                distanceX = Math.Min(0, regulationRect.Right - newRect.Right);
                distanceY = Math.Min(0, regulationRect.Bottom - newRect.Bottom);
                newRect.Offset(distanceX, distanceY);
            }

            return newRect;
        }

        #endregion Internal

        #endregion メソッド
    }
}
