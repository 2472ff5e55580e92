/*
 * Converts a DtMonitorLogType to an integer index for a WPF binding and back. Error maps to 2,
 * Success to 1 and any other value to 0. Back-conversion maps 1 and 2 to Success and Error and
 * every other integer to All.
 */
namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Selnevel.elroVo.TaskTray.Gadget;

    /// <summary>
    /// 印刷ログ種別コンバータクラスです。
    /// </summary>
    public class CDtLogTypeConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// enum 値をインデックス番号へ変換する。
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">任意パラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換後の値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, UnsetValue or any value not exactly of type DtMonitorLogType returns
            // Binding.DoNothing, which leaves the binding target unchanged.
            if (null == value || value == DependencyProperty.UnsetValue)
                return System.Windows.Data.Binding.DoNothing;

            if (value.GetType() != typeof(DtMonitorLogType))
                return System.Windows.Data.Binding.DoNothing;

            if (DtMonitorLogType.Error == (DtMonitorLogType)value)
                return 2;
            else if (DtMonitorLogType.Success == (DtMonitorLogType)value)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// インデックス番号を enum値へ変換する。
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">任意パラメータ</param>
        /// <param name="culture">カルチャ情報</param>
        /// <returns>変換後の値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
                return System.Windows.Data.Binding.DoNothing;

            if (value.GetType() != typeof(int))
                return System.Windows.Data.Binding.DoNothing;

            // The round trip loses information for other enum values: any value besides Error and
            // Success becomes 0 and comes back as All. A value that is not a boxed int, such as a
            // long, is refused by the exact type check above.
            if ((int)value == 1)
                return DtMonitorLogType.Success;
            else if ((int)value == 2)
                return DtMonitorLogType.Error;
            else
                return DtMonitorLogType.All;
        }
    }
}
