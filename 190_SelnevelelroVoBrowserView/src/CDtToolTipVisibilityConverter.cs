using System;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ToolTip Visibility converter
    /// </summary>
    public class CDtToolTipVisibilityConverter : IValueConverter
    {
        #region IValueConverter [実装]

        /// <summary>
        /// Method for Convert
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden rather than Collapsed, so the element keeps its layout space when there is no
            // text.
            Visibility visibility = Visibility.Hidden;

            string potTipText = value as string;

            // Null, non-string, empty and whitespace-only values all stay hidden.
            if (potTipText != null && !string.IsNullOrWhiteSpace(potTipText))
            {
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        /// <summary>
        /// Method for ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        /// <exception cref="System.NotSupportedException">NotSupportedException occurs</exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: a binding that writes back throws.
            throw new System.NotSupportedException();
        }

        #endregion IValueConverter [実装]
    }
}
