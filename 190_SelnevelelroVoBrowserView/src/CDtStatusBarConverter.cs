/*
 * Produces the status-bar count text from three ints: total items, selected items, and selected
 * files. The format strings are read once from application resources when the type is first used,
 * and Convert picks one of five by a fixed order of priority. Bad inputs and format errors give
 * empty text instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// DT status bar converter
    /// </summary>
    public class CDtStatusBarConverter : IMultiValueConverter
    {
        #region 定数・静的フィールド

        /// <summary>
        /// These static fields are filled on first use of the type, so Application.Current and its
        /// resources must exist by then; resources changed later are not seen.
        /// </summary>
        private static readonly string s_format1 = (string)Application.Current.TryFindResource("GL_BSR_0004_0001");          // Total {0} items

        private static readonly string s_format2 = (string)Application.Current.TryFindResource("GL_BSR_0004_0002");          // {0} item(s) selected

        /// <summary>
        /// s_format5 is the resource used when exactly one item is selected.
        /// </summary>
        private static readonly string s_format5 = (string)Application.Current.TryFindResource("GL_BSR_0004_0005");

        /// <summary>
        /// s_format6 is the resource used when the total is exactly one.
        /// </summary>
        private static readonly string s_format6 = (string)Application.Current.TryFindResource("GL_BSR_0004_0006");

        private static readonly string s_format7 = (string)Application.Current.TryFindResource("GL_BSR_0004_0007");          // Selected {0} files

        #endregion 定数・静的フィールド

        #region IMultiValueConverter[実装]

        /// <summary>
        /// Method for Convert
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text stays empty when a value is not an int, so the status bar goes blank.
            string text = string.Empty;

            try
            {
                // Exactly three values are required; any other count gives empty text.
                if (values == null || 3 != values.Length)
                {
                    return string.Empty;
                }

                // All three values must be boxed ints; otherwise no branch runs.
                if (values[0] is int && values[1] is int && values[2] is int)
                {
                    int allFilesCount = (int)values[0];
                    int selectedItems = (int)values[1];
                    int selectedFilesCount = (int)values[2];

                    // Selected items take priority: (10, 1, 0) uses s_format5 with 1, and (10, 4,
                    // 0) uses s_format2 with 4.
                    if (0 < selectedItems)
                    {
                        string format = (selectedItems == 1) ? s_format5 : s_format2;
                        text = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, selectedItems);
                    }
                    else if (0 < selectedFilesCount && allFilesCount > selectedFilesCount)
                    {
                        // Selected files are shown only as a strict subset: (10, 0, 3) uses
                        // s_format7 with 3, while (10, 0, 10) falls to the total.
                        text = string.Format(System.Globalization.CultureInfo.CurrentCulture, s_format7, selectedFilesCount);
                    }
                    else
                    {
                        // The total is the fallback: (1, 0, 0) uses s_format6 and (7, 0, 0) uses
                        // s_format1.
                        string format = (allFilesCount == 1) ? s_format6 : s_format1;
                        text = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, allFilesCount);
                    }
                }
            }
            catch (FormatException ex)
            {
                // A resource whose placeholders do not fit the single argument throws
                // FormatException; it is logged and the status bar shows nothing.
                CDtDefines.Logger.LogErrorException(ex);
                return string.Empty;
            }

            return text;
        }

        /// <summary>
        /// Method for ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null signals that the status text cannot be converted back.
            return null;
        }

        #endregion IMultiValueConverter[実装]
    }
}
