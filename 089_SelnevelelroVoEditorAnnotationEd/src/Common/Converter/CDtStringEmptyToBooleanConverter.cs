using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls.Converter;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// A class that provides string Empty change Boolean conversion
	/// </summary>
	public class CDtStringEmptyToBooleanConverter : IValueConverter
	{
		private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

		/// <summary>
		/// Initializes a new instance of the CDtStringEmptyToBooleanConverter class.
		/// </summary>
		public CDtStringEmptyToBooleanConverter()
		{
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}
			finally
			{
				s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// Convert object value to string
		/// </summary>
		/// <returns>Object value to string.</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		/// <summary>
		/// Conver string empty to boolean
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The result stays UnsetValue when the checker rejects the value, so the binding uses
			// its fallback rather than true or false.
			object rslt = DependencyProperty.UnsetValue;
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);

				if(CDtConvertertParameterChecker.IsValueNullOrUnsetValue(value))
				{
					return rslt;
				}

				// The cast throws for anything that is not a string, and the catch turns that into
				// UnsetValue. An empty string gives true; any other text gives false, including
				// whitespace.
				if(string.IsNullOrEmpty((string)value))
				{
					rslt = true;
				}
				else
				{
					rslt = false;
				}
				return rslt;
			}
			catch(Exception ex)
			{
				s_logger.LogErrorException(ex);
				rslt = DependencyProperty.UnsetValue;
				return rslt;
			}
			finally
			{
				s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", rslt);
			}
		}

		/// <summary>
		/// Boolean conver to string empty
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This always throws after logging, so a binding using this converter must not write
			// back to its source.
			NotImplementedException lastException = new NotImplementedException("Not Implemented");
			s_logger.LogError("{0}", lastException.Message);

			throw lastException;
		}
	}
}
