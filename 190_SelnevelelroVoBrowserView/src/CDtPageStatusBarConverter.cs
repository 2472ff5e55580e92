using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// [GL-BSR-04 (XML-100)] : Page Bar View Page Text Converter.
    /// </summary>
    public class CDtPageStatusBarConverter : IMultiValueConverter
    {
        #region public property
        
        /// <summary>
        /// Gets converted format.
        /// </summary>
        public string ConvertedFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.m_convertedFormat))
                {
                    // The lookup is repeated while the cache is empty, so a missing resource is
                    // retried on each call. A resource that is not a string throws on the cast.
                    this.m_convertedFormat = (string)Application.Current.TryFindResource("GL_BSR_0004_0011");
                }

                return this.m_convertedFormat;
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// Convert method. 
        /// </summary>
        /// <param name="values">Numbers of Pages and Current Page.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture parameter.</param>
        /// <returns>Text.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string returnText = string.Empty;

            try
            {
                // 'Available' is undefined
                if (values == null || values.Length != 2 || values[0] == DependencyProperty.UnsetValue
                    || values[1] == DependencyProperty.UnsetValue)
                {
                    return string.Empty;
                }

                if (this.ConvertedFormat != null)
                {
                    // The cast unboxes, so values[0] must be a boxed int exactly. A long or double
                    // throws, and the catch below returns empty text.
                    int pages = (int)values[0];       // all pages
                    // Anything other than an IList<int> is treated as no selection.
                    IList<int> page = values[1] as IList<int>;    // select pages

                    string tmppage = string.Empty;
                    // The page number is shown only for a single selection within 1..pages. With
                    // pages 10, [3] shows "3", while [3, 4], [0] or [11] leave the slot blank and
                    // still show the total.
                    if (page != null && page.Count == 1 && page[0] > 0 && page[0] <= pages)
                    {
                          tmppage = page[0].ToString(CultureInfo.CurrentCulture);
                    }

                    // Here {0} is the selected page and {1} the total, the reverse of the page
                    // popup converter.
                    returnText = string.Format(CultureInfo.CurrentCulture, this.ConvertedFormat, tmppage, pages);
                }

                return returnText;
            }
            catch (Exception)
            {
                // A failed unboxing or a bad format gives empty text instead of breaking the
                // binding.
                returnText = string.Empty;
                return returnText;
            }
        }
 
        /// <summary>
        /// Convert back method.
        /// </summary>
        /// <param name="value">Text.</param>
        /// <param name="targetTypes">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture parameter.</param>
        /// <returns>Pages and Page.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion

        #region private member

        /// <summary>
        /// Member variables : Converted Format
        /// </summary>
        private string m_convertedFormat = string.Empty;

        #endregion
    }
}
