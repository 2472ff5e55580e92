/*
 * Enables a search property control only when both bound booleans are true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Enable when the ItemPropery of Search.
    /// </summary>
    public class CDtSearchPropertyIsEnableConverter : IMultiValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are needed; any other count throws.
            if (null == values || 2 != values.Length)
            {
                throw new System.NotSupportedException();
            }

            // Getting the item in order of [0] parameter, [1] target.
            bool? parameterValue = values[0] as bool?;
            // The as-casts make null or non-bool values into an empty bool?.
            bool? target = values[1] as bool?;

            // Both values must be true; null, false or values of other types give false.
            if (parameterValue.HasValue && true == parameterValue && null != target && true == target)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Enabled state is not mapped back to its inputs.
            throw new System.NotSupportedException();
        }
    }
}
