/*
 * Builds the display text for a date-stamp menu item from a CDtDateSettingsData and a bool refresh
 * flag passed by a multi-binding. It formats a stored time with the settings' format, culture,
 * calendar and AM/PM designators through CDtDateSettingsData.GetDateString.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtDateStampMenuItemConverter : IMultiValueConverter
	{
		#region Field
		/// <summary>
		/// Set when the converter is created and replaced only when a binding passes true as the
		/// second value. Every binding that shares this instance shows the same stored time.
		/// </summary>
		private DateTime m_convertDateTime = DateTime.Now;
		#endregion

		#region Methods
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object retVal = DependencyProperty.UnsetValue;

			// Returning UnsetValue instead of null lets the target fall back to its default value.
			if ( values == null || values.Length < 2 )
			{
				return retVal;
			}

			if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
			{
				return retVal;
			}
			
			CDtDateSettingsData dateSettings = values[0] as CDtDateSettingsData;
			if (dateSettings == null || !(values[1] is bool)) 
			{
				return retVal;
			}

			//IsUpdateDateString field check
			if ((bool)values[1])
			{
				//Update the Date String.
				m_convertDateTime = DateTime.Now;
			}

			retVal = CDtDateSettingsData.GetDateString(
				m_convertDateTime,
				dateSettings.DateFormat,
				dateSettings.Culture, 
				dateSettings.Calendar,
				dateSettings.AMDesignator,
				dateSettings.PMDesignator);

			return retVal;
		}

		public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
		{
			// One UnsetValue for each of the two sources, so neither source is updated.
			return new object[] {DependencyProperty.UnsetValue, DependencyProperty.UnsetValue} ;
		}
		#endregion
	}
}
