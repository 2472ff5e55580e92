/*
 * Converts a bool to a WPF Visibility with inverted sense: false shows the element and true
 * collapses it. The conversion works one way only, since ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// boolからVisibilityへの変換定義（falseで表示、trueで非表示）
    /// </summary>
    public class CDtVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 引数で渡されたboolがfalseなら表示、trueなら非表示
            if ((value == null || value == DependencyProperty.UnsetValue) || value.GetType() != typeof(bool))
            {
                // Null, unset or non-bool input leaves the target property unchanged.
                return Binding.DoNothing;
            }

            bool isHidden = (bool)value;

            if (isHidden == false)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
