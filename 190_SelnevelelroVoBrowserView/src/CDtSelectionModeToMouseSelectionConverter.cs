using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Selection mode converter
    /// </summary>
    public class CDtSelectionModeToMouseSelectionConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unset leaves the target unchanged. Any other value must be a SelectionMode,
            // because the cast does no type check.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            SelectionMode mode = (SelectionMode)value;

            // Multiple and Extended both allow mouse selection. Only Single disables it.
            if (SelectionMode.Single.Equals(mode))
            {
                // Disable when selection mode is single.
                return false;
            }
            else
            {
                // Enable when selection mode is multi or extend.
                return true;
            }
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted value.</returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: a binding that writes back throws.
            throw new System.NotSupportedException();
        }
    }
}
