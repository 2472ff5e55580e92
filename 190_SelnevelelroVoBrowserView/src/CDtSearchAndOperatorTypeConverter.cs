using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Search And/Or Type converter
    /// </summary>
    public class CDtSearchAndOperatorTypeConverter : IValueConverter
    {
        /// <summary>
        /// Index of And condition.
        /// </summary>
        private const int INDEX_SEARCH_TARGET_AND = 0;

        /// <summary>
        /// Index of Or condition
        /// </summary>
        private const int INDEX_SEARCH_TARGET_OR = 1;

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
            // Unset or non-enum values return Binding.DoNothing, so the target keeps its current
            // selection instead of being reset.
            if (value == null || value == DependencyProperty.UnsetValue || !(value is DtSearchAndOperatorType))
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            DtSearchAndOperatorType type = (DtSearchAndOperatorType)value;

            // Only Or maps to index 1. Every other enum value falls through to And at index 0.
            if (DtSearchAndOperatorType.OR == type)
            {
                return INDEX_SEARCH_TARGET_OR;
            }

            return INDEX_SEARCH_TARGET_AND;
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-int value such as null gives DoNothing. Any integer other than 1, including -1
            // when nothing is selected, maps back to And.
            int? selectedValue = value as int?;

            if (!selectedValue.HasValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            if (INDEX_SEARCH_TARGET_OR == selectedValue.Value)
            {
                return DtSearchAndOperatorType.OR;
            }

            return DtSearchAndOperatorType.AND;
        }
    }
}
