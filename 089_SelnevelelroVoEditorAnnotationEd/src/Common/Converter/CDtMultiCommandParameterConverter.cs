using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    /// <summary>
    /// Multi value コマンドパラメータコンバーター
    /// </summary>
    public class CDtMultiCommandParameterConverter : IMultiValueConverter
    { 
	    /// <summary>
        /// Multi value converter for command parameter
        /// </summary>
        /// <param name="values">Output Source values</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture information</param>
        /// <returns>Convert multi value to using as command parameter</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value array yields null as the command parameter.
            if (values == null)
            {
                return null;
            }

            // A new array is returned, so the command receives its own array with the same length
            // and order as the bound values.
            object[] newValue = new object[values.Length];
            newValue[0] = parameter;
            Array.Copy(values, 0, newValue, 0, values.Length);
            return newValue;
        }

        /// <summary>
        /// A method that operates only in reverse
        /// </summary>
        /// <param name="value">Convert Source value</param>
        /// <param name="targetTypes">Target types</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture information</param>
        /// <returns>null</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
