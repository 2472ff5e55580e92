using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.Controls.Converter
{
    /// <summary>
    /// 動的ボタンの背景色（System.Drawing.Color）を WPF の Brush に変換するコンバーター。
    /// </summary>
    public class CDtColorToBrushConverter : IValueConverter
    {
        /// <summary>
        /// System.Drawing.Color を SolidColorBrush に変換します。色でない値は null を返し、背景を既定のままにします。
        /// </summary>
        /// <param name="value">System.Drawing.Color</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>SolidColorBrush</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is System.Drawing.Color))
            {
                return null;
            }

            System.Drawing.Color color = (System.Drawing.Color)value;
            return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// 背景色へのバインドは一方向のため、逆変換は行いません。
        /// </summary>
        /// <param name="value">未使用</param>
        /// <param name="targetType">未使用</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>なし</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
