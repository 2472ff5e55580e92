using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// [GL-PRV-02 (XML-88)] : Page View Page Text Converter.
    /// </summary>
    public class CDtPagePopupConverter : IMultiValueConverter
    {
        #region public property
        
        /// <summary>
        /// Gets converted format.
        /// </summary>
        public string ConvertedFormat
        {
            get
            {
                // A missing resource leaves the cache empty, so the lookup is repeated on every
                // call until it is found. A resource that is not a string throws on the cast.
                if (string.IsNullOrEmpty(this.m_convertedFormat))
                {
                    this.m_convertedFormat = (string)Application.Current.TryFindResource("GL_PRV_0001_0025");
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
                    // Both bindings must have resolved and there must be exactly two values;
                    // otherwise the text is empty rather than partial.
                    return string.Empty;
                }

                if (this.ConvertedFormat != null)
                {
                    // values[0] is the total and fills {0}, and values[1] is the current page and
                    // fills {1}. The status bar converter uses the opposite slot order.
                    int pages = System.Convert.ToInt32(values[0], CultureInfo.InvariantCulture);       // all pages
                    int page = System.Convert.ToInt32(values[1], CultureInfo.InvariantCulture);       // current page

                    returnText = string.Format(CultureInfo.CurrentCulture, this.ConvertedFormat, pages, page);
                }

                return returnText;
            }
            catch (Exception)
            {
                // Any failure gives empty text instead of breaking the binding. That includes a
                // value that cannot be converted and a format with a placeholder beyond {1}.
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
