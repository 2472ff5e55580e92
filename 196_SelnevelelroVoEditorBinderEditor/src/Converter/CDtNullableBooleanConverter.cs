/*
 * Converter between a nullable Boolean source and a plain Boolean target. Convert maps null and
 * unset inputs to false and converts everything else with Convert.ToBoolean. ConvertBack wraps the
 * target value back into a nullable bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Selnevel.elroVo.CommonUI.Controls.Converter;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// null許容のbool型を普通のbool型の値に変換するConverterクラス
    /// </summary>
    public class CDtNullableBooleanConverter : IValueConverter
    {
        /// <summary>
        /// このインスタンスの文字列表現を返却します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// null許容のbool型の値を、普通のbool型の値に変換します
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>nullの可能性があるbool型の値を変換したbool型の値、
        /// nullの場合はfalse、null以外の場合bool型に変換した値が返却される</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool ret = false;
            // Inputs the shared checker reports as null or unset leave the result false, so an
            // undetermined source shows as false and never reaches the conversion.
            if (!CDtConvertertParameterChecker.IsValueNullOrUnsetValue(value))
            {
                // Accepts bools, numbers (nonzero becomes true) and the strings "True" or "False"
                // in any case. Other strings throw FormatException, and types that cannot be
                // converted throw InvalidCastException.
                ret = System.Convert.ToBoolean(value, CultureInfo.CurrentCulture);
            }

            return ret;
        }

        /// <summary>
        /// bool型の値をnullの可能性があるbool型に変換する。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>nullの可能性があるbool型の値に変換した値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToBoolean turns a null target value into false, so the source never receives
            // null from here. Once boxed, the result is an ordinary bool.
            return new Nullable<bool>(System.Convert.ToBoolean(value, CultureInfo.CurrentCulture));
        }
    }
}
