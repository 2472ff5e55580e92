using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.CommonUI.Controls.Converter;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
    /// <summary>
    /// クロップボックスの面積から辺の長さを返します。
    /// </summary>
    public class CDtCropBoxToMaxLengthConverter : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value">WorkPaneSize値</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>変換後の値を表すオブジェクト。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Double maxLength = 0;
            // ConverterParameter must be a boxed Double. A string or int parameter fails this
            // unboxing.
            Double ratio = (Double)parameter;

            if (!CDtConvertertParameterChecker.IsValueNullOrUnsetValue(value))
            {
                if (value is Rect)
                {
                    Rect valueRect = (Rect)value;
                    // The rectangle arrives in points and is converted to pixels before scaling.
                    Rect pixelRect = CDtUIUtility.ConvertPtToPixel(valueRect);

                    // 縦の方が長い場合はHeightの拡大率を、横の方が長い場合はWidthの拡大率を乗算した値を用いる
                    maxLength = Math.Max(pixelRect.Width * ratio, pixelRect.Height * ratio);
                }
            }

            // The value is rounded up so the longer side fits. For example, 793.7 by 1122.5 pixels
            // at ratio 0.5 gives max(396.85, 561.25), so 562. A null, unset or non-Rect value
            // gives 0.
            return Math.Ceiling(maxLength);
        }

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value">Converterが現在扱う値を表すオブジェクト。</param>
        /// <param name="targetType">変換処理で作成されたオブジェクトの型。</param>
        /// <param name="parameter">使用するConverterのパラメータを表すオブジェクト。</param>
        /// <param name="culture">Converter で使用するカルチャを表すオブジェクト。</param>
        /// <returns>
        /// ソースの値を変更することで作成されたオブジェクトの配列。
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
