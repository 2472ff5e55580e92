using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
//###################################
// CDtThumbnailPanelMinWidthConverter
//###################################

/// <summary>
/// CDtThumbnailPanelMinWidthConverter Class
/// </summary>
    public class CDtThumbnailPanelMinWidthConverter : IValueConverter
    {
        /// <summary>
        /// Convert 
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Data type of the conversion destination</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Value after conversion</returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // The value must already be a boxed double, so an int is rejected. The parameter must
            // be a Thickness. Otherwise the result is null.
            if ( ( value == null ) || ( !( value is double ) ) || ( parameter == null ) || ( !( parameter is Thickness ) ) )
            {
                return null;
            }
            double doubleValue = System.Convert.ToDouble( value, CultureInfo.CurrentCulture );
            Thickness margin = ( Thickness )parameter;

            // Both horizontal margins are counted twice, and Top and Bottom are ignored. For
            // example, width 100 with Left 5 and Right 3 gives 100 + 10 + 6 = 116.
            return ( doubleValue + ( margin.Left * 2 ) + ( margin.Right * 2 ) );
        }

        /// <summary>
        /// Convert Back 
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Data type of the conversion destination</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Value after conversion</returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // One-way only; nothing is written back.
            return null;
        }
    }
}
