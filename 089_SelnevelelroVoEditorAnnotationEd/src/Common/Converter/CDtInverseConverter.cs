/*
 * WPF value converter that returns the reciprocal of a numeric binding value in both directions,
 * so a value and its converted form can be bound two ways. Because 1/(1/x) = x, ConvertBack uses
 * the same formula as Convert.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	/// <summary>
	/// 値の逆数を計算するコンバーター
	/// </summary>
	internal class CDtInverseConverter : IValueConverter
	{
		/// <summary>
		/// このクラスの新しいインスタンスを初期化します。
		/// </summary>
		public CDtInverseConverter()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Override ToString method
		/// </summary>
		/// <returns>Base string</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}
		#region IValueConverter メンバ

		/// <summary>
		/// ソース値をターゲット値に変換します。
		/// </summary>
		/// <param name="value">バインド元から生成された値</param>
		/// <param name="targetType">バインドターゲットプロパティの型</param>
		/// <param name="parameter">使用するコンバーター パラメータ</param>
		/// <param name="culture">コンバーターで使用するカルチャー</param>
		/// <returns>変換された値。変換できない場合は、DependencyProperty.UnsetValue</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result = 1.0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetType, parameter, culture);
				var convertore = System.Convert.ToDouble(value, culture);

				// Only positive values are inverted, which also avoids dividing by zero. Example:
				// 4 gives 0.25 and 0.25 gives 4, while -2 gives 1.0.
				if(convertore > 0d)
				{
					result = 1.0d / convertore;
				}

			}
			catch(Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				result = DependencyProperty.UnsetValue;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ターゲット値をソース値に変換します。
		/// </summary>
		/// <param name="value">バインド ターゲットによって生成される値</param>
		/// <param name="targetType">変換後のソース オブジェクトの型</param>
		/// <param name="parameter">使用するコンバーター パラメータ</param>
		/// <param name="culture">コンバーターで使用するカルチャー</param>
		/// <returns>変換された値。変換できない場合は、DependencyProperty.UnsetValue</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object result = 1.0;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetType, parameter, culture);
				var convertore = System.Convert.ToDouble(value, culture);

				// Same rule as Convert: positive values are inverted, and any other value that
				// converts returns 1.0.
				if(convertore > 0d)
				{
					result = 1.0d / convertore;
				}

			}
			catch(Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				result = DependencyProperty.UnsetValue;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}
			return result;
		}

		#endregion
	}
}
