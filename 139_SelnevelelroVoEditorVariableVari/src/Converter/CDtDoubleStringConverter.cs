using System;
using System.Globalization;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Converter
{
    /// <summary>
    /// デバイスピクセルの長さと、入力単位 (ミリメートルまたはインチ) の文字列とを変換するコンバータです。
    /// </summary>
    /// <remarks>
    /// The unit is the one CDtFieldPropertySizePositionViewModel.DecideValue reads typed figures
    /// in: inches when the resource GL_VRE_1002_0001 is "1", millimetres otherwise. Lengths are
    /// held in device pixels and pass through points, as in DecideValue. The text has at most two
    /// decimals, the finest figure that DecideValue accepts back.
    /// </remarks>
    public class CDtDoubleStringConverter : IValueConverter
    {
        /// <summary>
        /// 表示する小数の書式 (小数2桁まで)
        /// </summary>
        private const string FIGURE_FORMAT = "0.##";

        /// <summary>
        /// デバイスピクセルの長さを入力単位の文字列に変換します。
        /// </summary>
        /// <param name="value">デバイスピクセルの長さ (double)</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用 (入力と同じく現在のカルチャで書式化する)</param>
        /// <returns>入力単位の文字列。double 以外は空文字列</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double))
            {
                return string.Empty;
            }

            int point = CIwUnitConverter.DevPixelToPt((double)value);
            double figure = isInchUnit() ? CIwUnitConverter.PtToInch(point) : CIwUnitConverter.PtToMm(point);

            // DecideValue parses with the current culture, so the text is written with it too.
            return figure.ToString(FIGURE_FORMAT, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 入力単位の文字列をデバイスピクセルの長さに変換します。
        /// </summary>
        /// <param name="value">入力単位の文字列</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用 (現在のカルチャで解析する)</param>
        /// <returns>デバイスピクセルの長さ。数値でない場合は Binding.DoNothing</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double figure;
            if (!double.TryParse(value as string, NumberStyles.Float, CultureInfo.CurrentCulture, out figure))
            {
                return Binding.DoNothing;
            }

            int point = isInchUnit() ? CIwUnitConverter.InchToPt(figure) : CIwUnitConverter.MmToPt(figure);
            return CIwUnitConverter.PtToDevPixel(point);
        }

        /// <summary>
        /// 入力単位がインチかどうか (リソース GL_VRE_1002_0001 が "1" のときインチ)
        /// </summary>
        /// <returns>インチの場合 true</returns>
        private static bool isInchUnit()
        {
            return (CDtViewProperties.WindowResourceDictionary["GL_VRE_1002_0001"] as string) == "1";
        }
    }
}
