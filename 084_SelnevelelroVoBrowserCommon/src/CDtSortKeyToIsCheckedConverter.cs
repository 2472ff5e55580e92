using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Convert Class SortKey to IsChecked
    ///
    /// </summary>
    public class CDtSortKeyToIsCheckedConverter : IValueConverter
    {
        /// <summary>
        /// Converted to source value.
        /// Convert SortKey to IsChecked
        /// </summary>
        /// <param name="i_value">Source value.Index</param>
        /// <param name="i_targetType">The type of the binding target property.</param>
        /// <param name="i_parameter">The converter parameter to use.</param>
        /// <param name="i_culture">The culture to use in the converter.</param>
        /// <returns>Target value.</returns>
        public object Convert(object i_value, Type i_targetType, object i_parameter,
           CultureInfo i_culture)
        {
            string name = i_value as string;
            string index = i_parameter as string;

            // Any non-string value or parameter gives unchecked. A binding without a string
            // ConverterParameter therefore never shows as checked.
            if (name == null || i_parameter == null || index == null)
            {
                return false;
            }

            // String.Equals here is ordinal and case-sensitive, so "Name" and "name" do not match.
            if (index.Equals(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// It doesn't use at this time
        /// </summary>
        /// <param name="i_value">The value that is produced by the binding target.</param>
        /// <param name="i_targetType">The type to convert to.</param>
        /// <param name="i_parameter">The converter parameter to use.</param>
        /// <param name="i_culture">The culture to use in the converter.</param>
        /// <returns>It doesn't use at this time</returns>
        public object ConvertBack(object i_value, Type i_targetType, object i_parameter,
            CultureInfo i_culture)
        {
            // If Value remains unchanged, the return value will DoNothing.
            return Binding.DoNothing;
        }
    }
}
