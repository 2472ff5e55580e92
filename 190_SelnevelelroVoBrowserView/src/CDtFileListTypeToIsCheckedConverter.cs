/*
 * Binds a checkable control, such as one of a group of options, to a DtFileListType value. Convert
 * reports checked when the bound value equals the option's own value given as the parameter.
 * ConvertBack writes that option value back only when the control becomes checked.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// リストパース変換クラス（パース情報→チェック情報）
    /// </summary>
    public class CDtFileListTypeToIsCheckedConverter : IValueConverter
    {
        #region プロトコル IValueConverter メンバー

        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="value">変換前の値</param>
        /// <param name="targetType">変換後の型</param>
        /// <param name="parameter">比較するDtFileListType値</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換後の値</returns>
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Missing inputs leave the target unchanged rather than forcing it unchecked.
            if (value == null || value == DependencyProperty.UnsetValue ||
                parameter == null || parameter == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            if (((value is DtFileListType) == false) ||
                ((parameter is DtFileListType) == false))
            {
                // A value or parameter of another type reads as unchecked instead of throwing.
                return false;
            }

            DtFileListType tmpTypeValue = (DtFileListType)value;
            if (((DtFileListType)parameter).Equals(tmpTypeValue))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="value">変換後の値</param>
        /// <param name="targetType">変換前の型</param>
        /// <param name="parameter">チェック時に返すDtFileListType値</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換後の値</returns>
        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue ||
                !(value is bool) ||
                parameter == null || parameter == DependencyProperty.UnsetValue ||
                !(parameter is DtFileListType))
            {
                return Binding.DoNothing;
            }

            // Unchecking writes nothing back, so clearing one option cannot overwrite the value
            // another option has just set.
            if ((bool)value == false)
            {
                return Binding.DoNothing;
            }

            // The parameter itself becomes the new source value. For example, checking the option
            // whose parameter is a given list type sets the source to that type.
            return parameter;
        }
        #endregion
    }
}
