/*
 * Two-way multi-value converter that maps between a DtDisplayPropertyPaneTab value and the tab
 * element that carries it in its Tag. Convert takes the item collection and the enum value and
 * returns the first matching tab. ConvertBack reads the Tag of the selected element and returns it
 * in the second slot, with null in the first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// プロパティペイン表示制御のためのコンバータクラス。
    /// </summary>
    public class CDtPropertyPaneTabToEnumConverter : IMultiValueConverter
    {
        /// <summary>
        /// 値を変換する。
        /// </summary>
        /// <param name="values">ソース値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>バインド先の値</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object ret = DependencyProperty.UnsetValue;

            // Exactly two inputs are required, and any other count returns null. When either input
            // is null or unset, the result below stays UnsetValue.
            if (values == null || values.Length != 2)
            {
                return null;
            }

            // 引数vrtICCは変換元の値を配置
            // work2 = DtDisplayPropertyPaneTab
            // work3 = ItemCollection
            if ((values[0] != null) && (values[0] != DependencyProperty.UnsetValue) &&
                (values[1] != null) && (values[1] != DependencyProperty.UnsetValue))
            {
                // If the first input is not an ItemCollection, the cast gives null and the result
                // stays UnsetValue.
                IList work3 = values[0] as ItemCollection;
                // This is a direct cast, so a second input of any other type throws
                // InvalidCastException.
                DtDisplayPropertyPaneTab work2 = (DtDisplayPropertyPaneTab)values[1];

                if (work3 != null)
                {
                    foreach (object tab in work3)
                    {
                        // object.Equals compares the boxed enum values, so the first tab whose Tag
                        // holds the same member wins and later duplicates are never returned.
                        if (object.Equals((tab as FrameworkElement).Tag, work2))
                        {
                            ret = tab;
                            break;
                        }
                    }

                }
            }
            // UnsetValue here means no tab matched, which WPF treats as no value produced rather
            // than as null.
            return ret;
        }

        /// <summary>
        /// 値を逆変換する。
        /// </summary>
        /// <param name="value">変換先の型</param>
        /// <param name="targetTypes">変換元の型(未使用)</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>バインド元の値</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Default used when the value is not a FrameworkElement, so a non-element selection
            // maps to PrintTemplate.
            DtDisplayPropertyPaneTab dtPropertyPaneTab = DtDisplayPropertyPaneTab.PrintTemplate;

            if (value == null)
            {
                return null;
            }

            FrameworkElement sender = value as FrameworkElement;
            if (sender != null)
            {
                // The Tag is cast directly, so an element whose Tag is null or of another type
                // throws here.
                dtPropertyPaneTab = (DtDisplayPropertyPaneTab)sender.Tag;
            }

            // The array lines up with the two inputs: null for the item collection slot and the
            // tab value for the enum slot.
            return new object[2] { null, dtPropertyPaneTab };
        }
    }
}
