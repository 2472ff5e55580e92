/*
 * Maps between a bound value and a radio button's checked state, where the converter parameter
 * names the value each button stands for. Convert compares the string forms of the value and the
 * parameter and returns true on a match. ConvertBack turns a checked state back into the
 * parameter's value. Both methods log entry and exit through the shared logger, and the exit log
 * runs in finally even if the conversion throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// CDtRadioButtonToEnumConverter
    /// </summary>
    public class CDtRadioButtonToEnumConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>converted data</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Defaults to false, so a null value or parameter, or any mismatch, leaves the button
            // unchecked; for example, value A with parameter B yields false.
            object returnValue = false;

            try
            {
                // メソッド開始ログ
                CDtDefines.Logger.LogFunctionStart("CDtRadioButtonToEnumConverter.Convert", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetType, parameter, culture);

                // Check nullor not
                if (value != null && parameter != null)
                {
                    // Get value
                    string strValue = value.ToString();
                    // Get Parameter
                    string strParameter = parameter.ToString();
                    // Compare
                    if (strValue.Equals(strParameter))
                    {
                        returnValue = true;
                    }
                }
            }
            finally
            {
                // メソッド終了ログ
                CDtDefines.Logger.LogFunctionEnd("CDtRadioButtonToEnumConverter.Convert", null, null);
            }

            return returnValue;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>converted data</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null for an unchecked button or null input.
            object returnValue = null;

            try
            {
                // メソッド開始ログ
                CDtDefines.Logger.LogFunctionStart("CDtRadioButtonToEnumConverter.ConvertBack", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetType, parameter, culture);

                // Check nullor not
                if (value != null && parameter != null)
                {
                    // Get type
                    Type type = parameter.GetType();
                    // Only a boxed true counts; false, null or a non-bool value leaves the result
                    // null.
                    bool? radio = value as bool?;
                    if (radio != null && radio == true)
                    {
                        // The enum type comes from the parameter's own runtime type, not from
                        // targetType, so the parameter must be an enum value; if it is a plain
                        // string, Enum.Parse throws.
                        returnValue = System.Convert.ChangeType(Enum.Parse(type, parameter.ToString()), type, CultureInfo.CurrentCulture);
                    }
                }
            }
            finally
            {
                // メソッド終了ログ
                CDtDefines.Logger.LogFunctionEnd("CDtRadioButtonToEnumConverter.ConvertBack", "Result1 = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public CDtRadioButtonToEnumConverter()
        {
        }
    }
}
