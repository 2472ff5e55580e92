/*
 * Multi-value converter that packs a selected value and the ribbon menu item it came from into one
 * CDtPrintSettingsSelectionChangedParameter. It produces null unless both inputs are present and
 * not DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// 部品の活性非活性のための入力値を編集するコンバータ
    /// </summary>
    public class CDtControlActivityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two inputs yields null rather than an exception, and inputs after the
            // second are ignored.
            if ((values == null) || (values.Length < 2))
            {
                return null;
            }

            CDtPrintSettingsSelectionChangedParameter argParameter = null; // nullの時にイベントを起こさない
            if ((values[0] != null) && (values[0] != DependencyProperty.UnsetValue) &&
                (values[1] != null) && (values[1] != DependencyProperty.UnsetValue))
            {
                // The sender is null when the first value is not a RibbonMenuItem, but the
                // parameter is still built with the second value.
                RibbonMenuItem sender = values[0] as FrameworkElement as RibbonMenuItem;
                argParameter = new CDtPrintSettingsSelectionChangedParameter(values[1], sender);
            }

            return argParameter;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Throws whenever WPF calls it, so the binding works only from source to target.
            throw new InvalidProgramException(); // ConvertBack が不要であるため
        }
    }
}
