using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// [GL-BSR-04 (3-(5))] : Page View Zoom Text Converter.
    /// </summary>
    public class CDtZoomStatusBarConverter : IValueConverter
    {
        /// <summary>
        /// Gets converted format.
        /// </summary>
        public string ConvertedFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.m_convertedFormat))
                {
                    // While the cache is empty the resource is looked up again on each call. A
                    // resource that is not a string throws on the cast.
                    this.m_convertedFormat = (string)Application.Current.TryFindResource("GL_BSR_0004_0013");
                }

                return this.m_convertedFormat;
            }
        }

        /// <summary>
        /// Convert method. 
        /// </summary>
        /// <param name="value">Zoom ratio.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture parameter.</param>
        /// <returns>Text.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // If the format resource is missing, the result is empty text, not Binding.DoNothing.
            string returnText = string.Empty;

            if (this.ConvertedFormat != null)
            {
                // Fractional ratios round to the nearest integer, with ties to even: 99.5 gives
                // 100 and 100.5 gives 100.
                int tmpValue = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                returnText = string.Format(CultureInfo.CurrentCulture, this.ConvertedFormat, tmpValue);
            }

            return returnText;
        }
 
        /// <summary>
        /// Convert back method.
        /// </summary>
        /// <param name="value">Text.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture parameter.</param>
        /// <returns>Zoom ratio.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #region private member
        
        /// <summary>
        /// Member variables : Converted Format
        /// </summary>
        private string m_convertedFormat = string.Empty;

        #endregion
    }
}
