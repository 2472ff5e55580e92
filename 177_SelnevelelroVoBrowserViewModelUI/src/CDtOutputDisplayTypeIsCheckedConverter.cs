/*
 * Decides whether an output bar display-type menu item is checked, from the bar's current display
 * type, its visibility, and the item's own display type passed as the converter parameter. The
 * item is checked only when the bar is visible and the two display types are equal. Any value of
 * the wrong type gives false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 出力バーの表示形式メニュー（大きいアイコン／小さいアイコン）のチェック状態を求めるコンバータ
    /// <para>値の順：出力バーの表示形式、出力バーの表示状態。パラメータにメニュー項目の表示形式を渡す。</para>
    /// </summary>
    public class CDtOutputDisplayTypeIsCheckedConverter : IMultiValueConverter
    {
        /// <summary>
        /// 出力バーが表示されていて、表示形式がメニュー項目の表示形式と同じ場合にチェックする。
        /// </summary>
        /// <param name="i_values">表示形式、表示状態</param>
        /// <param name="i_targetType">変換先の型</param>
        /// <param name="i_parameter">メニュー項目の表示形式</param>
        /// <param name="i_culture">カルチャ（未使用）</param>
        /// <returns>真：チェックする</returns>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, CultureInfo i_culture)
        {
            // The parameter must be a DtOutputDisplayType value; a parameter given as a string
            // fails this check and gives false.
            if (i_values == null || i_values.Length < 2 || !(i_values[0] is DtOutputDisplayType) || !(i_values[1] is Visibility) || !(i_parameter is DtOutputDisplayType))
            {
                return false;
            }
            // Hidden and Collapsed both give false, even when the display types match.
            return Visibility.Visible.Equals((Visibility)i_values[1])
                && ((DtOutputDisplayType)i_parameter).Equals((DtOutputDisplayType)i_values[0]);
        }

        /// <summary>
        /// 逆変換は行わない
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_targetTypes">変換先の型</param>
        /// <param name="i_parameter">パラメータ</param>
        /// <param name="i_culture">カルチャ</param>
        /// <returns>常に null（バインディングは一方向）</returns>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, CultureInfo i_culture)
        {
            // Returning null means nothing is written back to the sources.
            return null;
        }
    }
}
