/*
 * Formats the zoom value for display, showing only values in the 5 to 200 range and returning an
 * empty string for any other value.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System;
namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 整数値を文字列に変換するConverter
    /// </summary>
    public class CDtZoomTextConverter : IValueConverter
    {
        /// <summary>
        /// 表示文字列の取得
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 整数値を文字列に変換
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Binding.DoNothing leaves the target untouched while there is no value to show.
                return Binding.DoNothing;
            }

            // The value is converted with the invariant culture, so a value System.Convert cannot
            // read throws. For example, 150 gives "150", while 3 or 250 give an empty string.
            int currentValue = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if(5 <= currentValue && currentValue <= 200)
            {
                return currentValue.ToString(CultureInfo.CurrentCulture);
            }else{
                return String.Empty;
            }
        }

        /// <summary>
        /// 文字列を整数値に変換
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always yields null, so this converter never produces a number from
            // text.
            return null;
        }
    }
}
