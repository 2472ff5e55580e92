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
	/// Calculation of arithmetic operation
	/// </summary>
	public class CDtAddConverter : IValueConverter
	{
		#region Fields
		private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtAddConverter class.
		/// </summary>
		public CDtAddConverter()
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
		#endregion

		#region Public Method

		/// <summary>
		/// Override ToString method
		/// </summary>
		/// <returns>Base string</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}
		#endregion

		#region Is

		/// <summary>
		/// value + parameter
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object rslt = DependencyProperty.UnsetValue;
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);

				// A null parameter reads as 0, so the value passes through unchanged. With value
				// 10 and parameter 4, the result is 14.
				rslt = System.Convert.ToDouble(value, culture) + System.Convert.ToDouble(parameter, culture);
			}
			catch(Exception ex)
			{
				s_logger.LogErrorException(ex);
				// Non-numeric input yields UnsetValue, so the target falls back to its default
				// instead of showing a wrong sum.
				rslt = DependencyProperty.UnsetValue;
			}
			finally
			{
				s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", rslt);
			}

			return rslt;
		}

		/// <summary>
		/// Calculate of value - parameter
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result = null;
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetType, parameter, culture);

				// This reverses Convert: with parameter 4, the target value 14 goes back as 10.
				result = System.Convert.ToDouble(value, culture) + System.Convert.ToDouble(parameter, culture) * -1;
				
			}
			catch(Exception ex)
			{
				s_logger.LogErrorException(ex);
				// Every path assigns the result, so the initial null is never returned.
				result = DependencyProperty.UnsetValue;
			}
			finally
			{
				s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result);
			}

			return result;
		}
		#endregion
	}
}
