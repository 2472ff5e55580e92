using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// 数値コレクションの中の最大値を求めるMultiコンバーター
	/// </summary>
	public class CDtMaxValueConverter : IMultiValueConverter
	{
		#region Fields
		private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtMaxValueConverter"/> class.
		/// </summary>
		public CDtMaxValueConverter()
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

		#region Interface - IMultiValueConverter

		/// <summary>
		/// convert 2 arguments to max value
		/// </summary>
		/// <param name="values">The source values.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object rslt = DependencyProperty.UnsetValue;
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", values, targetType, parameter, culture);

				// Because max starts at double.MinValue, that value is returned when neither the
				// parameter nor any value parses.
				var max = double.MinValue;
				// A numeric parameter acts as a lower bound. With parameter 10, values 3 and 5
				// give 10, while values 3 and 12.5 give 12.5.
				if (parameter != null)
				{
					var paramResult = 0.0;
					if (double.TryParse(System.Convert.ToString(parameter, culture), NumberStyles.AllowDecimalPoint
															| NumberStyles.AllowExponent
															| NumberStyles.AllowLeadingSign
															| NumberStyles.AllowLeadingWhite
															| NumberStyles.AllowThousands
															| NumberStyles.AllowTrailingWhite, culture, out paramResult))
					{
						max = paramResult;
					}
				}

				if (values != null)
				{
					foreach (var value in values)
					{
						var paramResult = 0.0;
						// Values that do not parse, such as null or non-numeric text, are skipped
						// instead of failing the whole conversion. Decimal and group separators
						// follow the binding's culture.
						if (double.TryParse(System.Convert.ToString(value, culture), NumberStyles.AllowDecimalPoint
																| NumberStyles.AllowExponent
																| NumberStyles.AllowLeadingSign
																| NumberStyles.AllowLeadingWhite
																| NumberStyles.AllowThousands
																| NumberStyles.AllowTrailingWhite, culture, out paramResult))
						{
							max = Math.Max(max, paramResult);
						}
					}
				}

				rslt = max;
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
		/// fix noimplements.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetTypes">The types to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted parameter.</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			object[] rslt = null;
			try
			{
				s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", value, targetTypes, parameter, culture);
				// Two UnsetValue entries, whatever the number of targets, leave the sources
				// unchanged.
				rslt = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
				return rslt;
			}
			catch(Exception ex)
			{
				s_logger.LogErrorException(ex);
				rslt = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
				return rslt;
			}
			finally
			{
				s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", rslt);
			}
		}
		#endregion
		}
}
