/*
 * Turns a byte count from a WPF binding into a localized kilobyte string, rounding any partial
 * kilobyte up and placing the number in a localized format resource; converting back does nothing.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
	[ValueConversion(typeof(long), typeof(string))]
	public class CDtFileSizeConverter : IValueConverter
	{
		public CDtFileSizeConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			long byteCount;
			long kilobyteCount;
			// A null or unset source leaves the target unchanged rather than showing a size.
			if (value == null || value == DependencyProperty.UnsetValue)
			{
				return Binding.DoNothing;
			}
			byteCount = System.Convert.ToInt64(value, Thread.CurrentThread.CurrentCulture);
			kilobyteCount = byteCount / (long)1024;
			// Partial kilobytes round up: 1025 bytes gives 1 with remainder 1, so 2; exactly 1024
			// gives 1; 0 bytes gives 0.
			if (byteCount % (long)1024 > (long)0)
			{
				// checked makes an overflow at long.MaxValue throw instead of wrapping to a
				// negative size.
				kilobyteCount = checked(kilobyteCount + (long)1);
			}
			return string.Format(Thread.CurrentThread.CurrentCulture, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0009", new object[] { kilobyteCount.ToString("N", CDtBrowserUtility.GetNumberFormatInfo()) }), new object[0]);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
