/*
 * Converter that shows the runtime type name of a bound object and returns an empty string for
 * null. It logs the start and end of every conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// オブジェクト型から型名(文字列)に変換するコンバータクラス。
    /// </summary>
    public class CDtObjectToTypeNameConverter : IValueConverter
    {
        /// <summary>
        /// 型名を返却する。
        /// </summary>
        /// <param name="value">変換元の値</param>
        /// <param name="targetType">変換先のTYPE</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">Culture情報</param>
        /// <returns>型名</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = string.Empty;
            try
            {
                // Logs all four arguments on entry. The matching end entry is written in the
                // finally block even if an exception occurs.
                CDtDefines.Logger.LogFunctionStart("CDtObjectToTypeNameConverter.Convert", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetType, parameter, culture);
                if (value != null)
                {
                    // The name has no namespace: a string yields "String" and a List<int> yields
                    // "List`1".
                    result = value.GetType().Name;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtObjectToTypeNameConverter.Convert");
            }

            return result;
        }

        /// <summary>
        /// 何もしない。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>not use</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores its arguments and returns null, so nothing is written back to the source.
            return null;
        }
    }
}
