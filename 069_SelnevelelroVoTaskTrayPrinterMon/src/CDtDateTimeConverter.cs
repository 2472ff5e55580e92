/*
 * Serves as a WPF value converter between DateTime and text. Convert turns a boxed DateTime into
 * text in the current thread culture rather than the culture argument. For any other value it
 * returns an empty string. ConvertBack parses text back with DateTime.TryParse and returns the
 * input unchanged when parsing fails. For both directions, null or UnsetValue becomes
 * Binding.DoNothing, which leaves the target as it is.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// DateTime型コンバータ
    /// </summary>
    public class CDtDateTimeConverter : IValueConverter
    {
        /// <summary>
        /// DateTime型へ変換する。
        /// </summary>
        /// <param name="value">変換値</param>
        /// <param name="targetType">変換タイプ</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換値(現状は文言)</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // MultiBinding時にnullを渡しているケースが有るので、何も返さない
            // UnReachable: ビルド時にnullが渡ることは無い
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Binding.DoNothing makes the binding skip this update instead of writing an empty
                // value.
                return Binding.DoNothing;
            }

            // A boxed value of any type other than DateTime gives a null here, which becomes an
            // empty string below.
            DateTime? convertValue = value as DateTime?;
            if (!convertValue.HasValue)
            {
                // nullの場合 (XML定義上必ず時刻さは設定されている為起きない)
                return String.Empty;
            }
            
            // targetType:Textを想定して文字列として返す
            return convertValue.ToString();
        }

        /// <summary>
        /// DateTime型へ逆変換する。
        /// </summary>
        /// <param name="value">逆変換値</param>
        /// <param name="targetType">逆変換タイプ</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>逆変換値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // MultiBinding時にnullを渡しているケースが有るので、何も返さない
            // UnReachable: ビルド時にnullが渡ることは無い
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // DateTime型に復元する
            string convertValue = value.ToString();
            DateTime dt;
            // TryParse uses the current culture, so text written by Convert in the same culture
            // parses back to the same value, to the second.
            if ( DateTime.TryParse( convertValue, out dt ) )
            {
                return dt;
            }

            // Text that cannot be parsed is returned as it is rather than throwing.
            return value;
        }
    }
}
