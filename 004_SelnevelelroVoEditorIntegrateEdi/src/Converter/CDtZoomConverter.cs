using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
//###################################
// CDtZoomConverter Class
//###################################

/// <summary>
/// CDtZoomConverter Class
/// </summary>
	public class CDtZoomConverter : IValueConverter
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
            // Change the ratio to a percentage.
            double zoom = System.Convert.ToDouble( value, CultureInfo.CurrentCulture );
            // A ratio of 1.25 becomes 125.
            zoom *= 100;

            // Convert it into a resource value.
            string zoomUnitString = Application.Current.TryFindResource( "GL_ITE_0008_0004" ) as string;

            // The resource must be a format string with a {0} slot; a null format makes
            // string.Format throw. Convert.ToInt32 rounds half to even, so 0.125 gives 12.5 and
            // then 12.
            zoomUnitString = string.Format( System.Globalization.CultureInfo.CurrentCulture, zoomUnitString, System.Convert.ToInt32( zoom ) );
            return zoomUnitString;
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
            // One-way only; the displayed text is never parsed back.
            return null;
        }
	}
}
