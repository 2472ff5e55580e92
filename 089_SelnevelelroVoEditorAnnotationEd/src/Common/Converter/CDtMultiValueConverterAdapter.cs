using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// クラス名:CDtMultiValueConverterAdapter
	/// 機能概要:
	/// IMultiValueConverterのアダプタクラス。
	/// </summary>
	[ContentProperty("Converter")]
	public class CDtMultiValueConverterAdapter : IMultiValueConverter
	{
		/// <summary>
		/// Holds the parameter from the most recent Convert call. ConvertBack reuses it because no
		/// second bound value is supplied on the way back.
		/// </summary>
		private object lastParameter;

		/// <summary>
		/// Pre Converter
		/// </summary>
		public IValueConverter Converter
		{
			get;
			set;
		}

		/// <summary>
		/// Convert
		/// </summary>
		/// <param name="values">Source values</param>
		/// <param name="targetType">Convert type.</param>
		/// <param name="parameter">parameter</param>
		/// <param name="culture">Culture information</param>
		/// <returns>Convert value</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if(values == null)
			{
				return null;
			}

			if(Converter == null)
			{
				// Without a wrapped converter, the first value passes through unchanged.
				return values[0];
			}

			// With a single bound value, the parameter from an earlier call stays in effect.
			if(values.Length > 1)
			{
				lastParameter = values[1];
			}

			return Converter.Convert(values[0], targetType, lastParameter, culture);
		}

		/// <summary>
		/// Convert back
		/// </summary>
		/// <param name="value">Source value</param>
		/// <param name="targetTypes">Convert type.</param>
		/// <param name="parameter">parameter</param>
		/// <param name="culture">Culture information</param>
		/// <returns>Convert values</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			if(value == null)
			{
				return null;
			}

			if(Converter == null)
			{
				return new[] { value };
			}

			if(targetTypes == null)
			{
				return new[] { value };
			}

			return new[]
			{
				Converter.ConvertBack(value, targetTypes[0], lastParameter, culture)
			};
		}
	}
}
