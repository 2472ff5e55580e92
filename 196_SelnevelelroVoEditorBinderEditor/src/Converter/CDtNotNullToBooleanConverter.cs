/*
 * One-way converter that maps a binding value to true when it is non-null and to false when it is
 * null. DependencyProperty.UnsetValue is passed through untouched, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// 参照がnull以外であるか評価するコンバータ。
    /// </summary>
    public class CDtNotNullToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// CDtNotNullToBooleanConverterの新しいインスタンスを初期化します。
        /// </summary>
        public CDtNotNullToBooleanConverter()
        {
        }

        /// <summary>
        /// CDtNotNullToBooleanConverterのデバッグ用文字列を返却します。
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 参照がnullであるか評価する。
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>nullであるか</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset source comes back as UnsetValue instead of false, so the binding uses its
            // FallbackValue or the target's default rather than treating the source as null.
            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            bool ret = false;
            // The result is true for any non-null value, including false, 0 or an empty string. It
            // is false only for null.
            if (value != null)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// ConvertBack処理はしない。
        /// </summary>
        /// <param name="value">VrtICC</param>
        /// <param name="targetType">TargetICC</param>
        /// <param name="parameter">ParamICC</param>
        /// <param name="culture">CultICC</param>
        /// <returns>not use</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null, so the target never writes back to the source.
            return null;
        }
    }
}
