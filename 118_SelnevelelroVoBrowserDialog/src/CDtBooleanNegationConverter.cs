using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 真偽値を反転するConverter
    /// (検索ウィンドウの詳細検索ボタンのチェック状態を簡単検索モードの反対にする)
    /// </summary>
    public class CDtBooleanNegationConverter : IValueConverter
    {
        /// <summary>
        /// 表示文字列の取得
        /// </summary>
        /// <returns>表示文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 真偽値を反転する
        /// </summary>
        /// <param name="value">真偽値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>反転した真偽値。真偽値でない場合は DependencyProperty.UnsetValue</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return negate(value);
        }

        /// <summary>
        /// 真偽値を反転する
        /// </summary>
        /// <param name="value">真偽値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">未使用</param>
        /// <param name="culture">未使用</param>
        /// <returns>反転した真偽値。真偽値でない場合は DependencyProperty.UnsetValue</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return negate(value);
        }

        /// <summary>
        /// 真偽値を反転する
        /// </summary>
        /// <param name="i_value">真偽値</param>
        /// <returns>反転した真偽値。真偽値でない場合は DependencyProperty.UnsetValue</returns>
        private static object negate(object i_value)
        {
            bool? boolValue = i_value as bool?;
            if (boolValue.HasValue)
            {
                return !boolValue.Value;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
