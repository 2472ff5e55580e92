using System;
using System.Globalization;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Converter
{
    /// <summary>
    /// デバイスピクセルのフォントサイズの文字列と、ポイントの文字列とを変換するコンバータです。
    /// </summary>
    /// <remarks>
    /// CDtFieldPropertyTextViewModel.FontSize holds the size in device pixels, as text in the
    /// current culture; CDtFieldDetailSettingDialogViewModel.fontSizeDecideExecute reads typed
    /// sizes as points. Sizes pass through points in fixed form, and ConvertBack writes the
    /// device pixels as fontSizeDecideExecute does. The text has at most four decimals: a fixed
    /// step (1/65536 pt) is far finer, so a size typed with up to four decimals is shown as typed
    /// and decides back to the same device pixels.
    /// </remarks>
    public class CDtFontSizePointConverter : IValueConverter
    {
        /// <summary>
        /// 表示する小数の書式 (小数4桁まで)
        /// </summary>
        private const string FIGURE_FORMAT = "0.####";

        /// <summary>
        /// 数値の解析の書式 (fontSizeDecideExecute の Double.TryParse と同じ)
        /// </summary>
        private const NumberStyles NUMBER_STYLES = NumberStyles.Float | NumberStyles.AllowThousands;

        /// <summary>
        /// デバイスピクセルのフォントサイズの文字列をポイントの文字列に変換します。
        /// </summary>
        /// <param name="value">デバイスピクセルのフォントサイズの文字列</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用 (FontSize と同じく現在のカルチャで解析・書式化する)</param>
        /// <returns>ポイントの文字列。数値でない場合 (複数選択でサイズが異なる場合など) は空文字列</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double devPixel;
            if (!double.TryParse(value as string, NUMBER_STYLES, CultureInfo.CurrentCulture, out devPixel))
            {
                return string.Empty;
            }

            double point = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(devPixel));
            return point.ToString(FIGURE_FORMAT, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// ポイントの文字列をデバイスピクセルのフォントサイズの文字列に変換します。
        /// </summary>
        /// <param name="value">ポイントの文字列</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用 (現在のカルチャで解析・書式化する)</param>
        /// <returns>デバイスピクセルのフォントサイズの文字列。数値でない場合は Binding.DoNothing</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double point;
            if (!double.TryParse(value as string, NUMBER_STYLES, CultureInfo.CurrentCulture, out point))
            {
                return Binding.DoNothing;
            }

            return CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(point)).ToString(CultureInfo.CurrentCulture);
        }
    }
}
