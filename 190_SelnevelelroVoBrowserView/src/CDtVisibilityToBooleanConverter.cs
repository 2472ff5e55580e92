using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// [GL-PRV-03 (2)] : Visibility To Boolean converter.
    /// </summary>
    public class CDtVisibilityToBooleanConverter : IValueConverter
    {
         /// <summary>
        /// Visibility To Boolean convert method.
        /// </summary>
        /// <param name="value">Visibility type object.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture parameter.</param>
        /// <returns>Boolean type object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nothing to convert yet, so the target keeps its current value instead of being set
            // to false.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // The value must be a boxed Visibility; any other type throws here.
            Visibility tmpVisibility = (Visibility)value;

            // Hidden and Collapsed both map to false; only Visible gives true.
            if (Visibility.Visible.Equals(tmpVisibility))
            {
                return true;
            }

            return false;
        }
 
        /// <summary>
        /// Visibility To Boolean back convert method.
        /// </summary>
        /// <returns>Visibility type object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
