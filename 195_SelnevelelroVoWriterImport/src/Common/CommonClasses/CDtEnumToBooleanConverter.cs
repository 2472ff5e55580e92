using System;
using System.Windows.Data;

namespace Selnevel.elroVo.Writer.Import.Common.CommonClasses
{
    /// <summary>
    /// ラジオボタン選択判定用変換Class
    /// </summary>
    public class CDtEnumToBooleanConverter : IValueConverter /* ModelToView */
    {
        /// <summary>
        /// Enumflag値からBoolean値を変換
        /// </summary>
        /// <param name="value">変換する値</param>
        /// <param name="targetType">Model側のTarget型</param>
        /// <param name="parameter">変換する値</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換された値</returns>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                // Without a parameter no radio button is checked.
                return false;
            }
            else if (parameter.Equals(value))
            {
                // Matching uses parameter.Equals(value), so the parameter must be the same enum
                // type. A string parameter never equals an enum value.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Boolean値からEnumflag値を変換
        /// </summary>
        /// <param name="value">変換する値</param>
        /// <param name="targetType">View側のTarget型</param>
        /// <param name="parameter">変換する値</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換された値</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the checked button writes its parameter back; the one its group unchecks leaves
            // the value as it is.
            return true.Equals(value) ? parameter : Binding.DoNothing;
        }
    }
}
