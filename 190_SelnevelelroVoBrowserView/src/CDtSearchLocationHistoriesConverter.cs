using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Search Location converter
    /// </summary>
    public class CDtSearchLocationHistoriesConverter : IMultiValueConverter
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
            // Expects three bound values in this order: history list, child-folder flag, current
            // folder.
            if (null == values || 3 != values.Length)
            {
                throw new System.NotSupportedException();
            }

            IList<string> histories = values[0] as IList<string>;

            // With no histories, DoNothing keeps the current target value.
            if (null == histories || 0 == histories.Count)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            bool? isChildFolder = values[1] as bool?;

            string currentFolder = values[2] as string;

            // isChildFolder == true : 現在フォルダの直下　以外
            if (isChildFolder.HasValue && true == isChildFolder && !string.IsNullOrWhiteSpace(currentFolder))
            {
                currentFolder = CDtBrowserLocalizeData.Instance.GetProperty("GL_SUI_0001_0009", currentFolder);
            }
            else
            {
                // Reached when the flag is not true or the folder is blank. This label takes no
                // folder argument.
                currentFolder = CDtBrowserLocalizeData.Instance.GetProperty("GL_SUI_0001_0010");
            }

            // Entry 0 is reserved for the current-folder label. It is written into the bound list
            // itself, and only when the text differs ignoring case.
            if (!histories[0].Equals(currentFolder, StringComparison.OrdinalIgnoreCase))
            {
                histories[0] = currentFolder;
            }

            // The same list instance is returned, so the target sees the modified source
            // collection.
            return histories;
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
