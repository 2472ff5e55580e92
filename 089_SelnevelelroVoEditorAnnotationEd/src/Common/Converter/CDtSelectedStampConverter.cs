using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// Convert selected stamp data and stamp data to required stamp data.
	/// </summary>
	public class CDtSelectedStampConverter : IMultiValueConverter
	{
		#region ****Public Method

		/// <summary>
		/// Convert Selected Stamp data and Base ID
		/// </summary>
		/// <param name="values">values[0] is selected stamp data. values[1] is comparing object.</param>
		/// <param name="targetType">Dose't use. Fix null.</param>
		/// <param name="parameter">Dose't use. Fix null.</param>
		/// <param name="culture">Dose't use. Fix null.</param>
		/// <returns>Converted value. If it couldn't convert value, return null.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Missing or unset inputs give null rather than false.
			if(values == null || values.Length < 2)
			{
				return null;
			}

			if(values[0] == null|| values[1] == null)
			{
				return null;
			}

			if(values[0].Equals(DependencyProperty.UnsetValue) || values[1].Equals(DependencyProperty.UnsetValue))
			{
				return null;
			}

			var stampData = values[0] as CDtStampData;
			var dateSettingsData = values[0] as CDtDateSettingsData;
			if(stampData != null)
			{
				var baseId = values[1] as string;
				// Stamps that are neither text stamps nor outlines skip this test and reach the
				// final false.
				if(CDtStampDataUtility.IsTextStamp(stampData.StampType) || stampData.StampType == StampTypes.DateStamp)
				{
					// When values[1] is not a string, baseId is null, and only a null BaseID then
					// matches.
					if(stampData.BaseID == baseId)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				var rslt = false;

				// Anything that is not date settings data reaches the pattern comparison as null.
				var comparingObject = values[1] as CDtDateSettingsData;
				if(dateSettingsData != null)
				{
					if(CDtAnnotationUIUtility.DateSettingsPatternEquals(dateSettingsData, comparingObject))
					{
						rslt = true;
					}
				}

				return rslt;
			}

			return false;
		}

		/// <summary>
		/// Doesn't work convertion to source.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetTypes">The types to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
