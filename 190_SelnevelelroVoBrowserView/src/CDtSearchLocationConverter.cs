using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Search Location converter
    /// </summary>
    public class CDtSearchLocationConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted value.</returns>
        /// <exception cref="System.NotSupportedException">
        /// </exception>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects four bound values in this order: path list, parent path, location type,
            // selected index. Any other count throws.
            if (null == values || 4 != values.Length)
            {
                throw new System.NotSupportedException();
            }

            IList lstPath = values[0] as IList;

            // An empty or missing path list yields an empty string before the location type is
            // looked at.
            if (null == lstPath || 0 == lstPath.Count)
            {
                return string.Empty;
            }

            string parentPath = values[1] as string;

            DtSearchLocationType? searchLocationType = values[2] as DtSearchLocationType?;
            int? selectedIndex = values[3] as int?;

            // CategoryDefault always shows the first path. Search shows the entry at the selected
            // index, which must lie within the list.
            if (searchLocationType.HasValue && searchLocationType == DtSearchLocationType.CategoryDefault)
            {
                return lstPath[0];
            }

            if (searchLocationType.HasValue && searchLocationType == DtSearchLocationType.Search && selectedIndex.HasValue
                && selectedIndex.Value >= 0 && selectedIndex.Value < lstPath.Count)
            {
                return lstPath[selectedIndex.Value];
            }

            // All other cases, including a missing type or a missing index, fall back to the
            // parent path, which may be null.
            return parentPath;
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// value
        /// </returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
