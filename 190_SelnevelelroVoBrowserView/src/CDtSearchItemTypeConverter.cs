using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Search item type converter
    /// </summary>
    public class CDtSearchItemTypeConverter : IValueConverter
    {
        /// <summary>
        /// Index of All condition.
        /// </summary>
        private const int INDEX_SEARCH_TARGET_ALL = 0;

        /// <summary>
        /// Index of Folder condition
        /// </summary>
        private const int INDEX_SEARCH_TARGET_FOLDER = 1;

        /// <summary>
        /// Index of Document condition
        /// </summary>
        private const int INDEX_SEARCH_TARGET_DOCUMENT = 2;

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
            // Any other non-null value must be a DtSearchItemType, because the cast below does no
            // type check.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            DtSearchItemType type = (DtSearchItemType)value;

            // Folder maps to 1 and File (the document target) to 2. All and any other member map to 0.
            if (DtSearchItemType.Folder == type)
            {
                return INDEX_SEARCH_TARGET_FOLDER;
            }

            if (DtSearchItemType.File == type)
            {
                return INDEX_SEARCH_TARGET_DOCUMENT;
            }

            return INDEX_SEARCH_TARGET_ALL;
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
            // A non-int value gives DoNothing, so the source is left unchanged. Indices other than
            // 1 and 2, such as -1 when nothing is selected, map back to All.
            int? selectedValue = value as int?;

            if (!selectedValue.HasValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            if (INDEX_SEARCH_TARGET_FOLDER == selectedValue.Value)
            {
                return DtSearchItemType.Folder;
            }

            if (INDEX_SEARCH_TARGET_DOCUMENT == selectedValue.Value)
            {
                return DtSearchItemType.File;
            }

            return DtSearchItemType.All;
        }
    }
}
