/*
 * Turns printer data into localized display text read from application resources.
 * TypeStringConverter counts the fax and non-fax drivers in a printer collection and picks one of
 * three format strings according to which counts are non-zero. PrinterTypeStringConverter maps a
 * single DriverType to one of two strings. Both are one-way converters.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Globalization;
using System.Linq;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// プリンタの種別を表す文字列を生成するクラス
    /// </summary>
    public class TypeStringConverter : IValueConverter
    {
        /// <summary>
        /// Convertメソッド
        /// </summary>
        /// <param name="value">変換元</param>
        /// <param name="targetType">変換先Type</param>
        /// <param name="parameter">追加値</param>
        /// <param name="culture">Culture</param>
        /// <returns>変換した値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Binding.DoNothing leaves the target's current value unchanged instead of
                // clearing it.
                return Binding.DoNothing;
            }

            // Only an ObservableCollection of CDtPrinterData is accepted; any other list type
            // produces DoNothing.
            var printerList = value as ObservableCollection<CDtPrinterData>;
            if (null == printerList)
            {
                return Binding.DoNothing;
            }

            // Every non-Fax driver counts as the first kind. For example, three printers and one
            // fax select the combined format with 3 and 1 as its arguments.
            int o_type1Count = printerList.Count(x => x.DriverType != DriverType.Fax);
            int o_type2Count = printerList.Count(x => x.DriverType == DriverType.Fax);

            if (o_type1Count != 0 && o_type2Count != 0)
            {
                // FindResource throws when the key is missing, and the cast requires the resource
                // to be a string.
                string str = (string)Application.Current.FindResource("GL_GDT_0026_0008");
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, str, o_type1Count, o_type2Count);
            }

            if (o_type1Count != 0)
            {
                string str = (string)Application.Current.FindResource("GL_GDT_0026_0009");
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, str, o_type1Count);
            }

            if (o_type2Count != 0)
            {
                string str = (string)Application.Current.FindResource("GL_GDT_0026_0010");
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, str, o_type2Count);
            }

            // Reached only for an empty collection; unlike the null case, this clears the target
            // text.
            return string.Empty;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// プリンタの種別を表す文字列を生成するクラス
    /// </summary>
    public class PrinterTypeStringConverter : IValueConverter
    {
        /// <summary>
        /// Convertメソッド
        /// </summary>
        /// <param name="value">変換元</param>
        /// <param name="targetType">変換先Type</param>
        /// <param name="parameter">追加値</param>
        /// <param name="culture">Culture</param>
        /// <returns>変換した値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The exact type check means only a boxed DriverType is converted; an int or another
            // enum yields DoNothing.
            if (value == null || value == DependencyProperty.UnsetValue || value.GetType() != typeof(DriverType))
            {
                return Binding.DoNothing;
            }

            DriverType type = (DriverType)value;

            if (type == DriverType.Fax)
            {
                return (string)Application.Current.FindResource("GL_GDT_0026_0013");
            }

            // Every value other than Fax maps to this same string.
            return (string)Application.Current.FindResource("GL_GDT_0026_0012");
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back from text is not supported, so the binding must be one-way.
            throw new NotSupportedException();
        }

    }
}
