/*
 * WPF value converter that maps a bound CDtImportData to visual state for a tree item, keyed on
 * its CheckResult: a Visibility for a marker and an opacity for the item.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public class CDtTreeViewConverter : IValueConverter
	{
		/// <summary>
		/// 値変換実行メソッドの実装
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			CDtImportData importData = value as CDtImportData;
			// Visible only for NotSupported or AppNotFound. Importable gives Hidden, which keeps
			// its layout space. Null data or any other result gives Collapsed.
			if (targetType == typeof(Visibility))
			{
				Visibility visibility = Visibility.Collapsed;
				if (importData != null)
				{
					switch (importData.CheckResult)
					{
						case DtImportCheckResult.Importable:
							visibility = Visibility.Hidden;
							break;
						case DtImportCheckResult.NotSupported:
						case DtImportCheckResult.AppNotFound:
							visibility = Visibility.Visible;
							break;
					}
				}
				return visibility;
			}
			else if (targetType == typeof(double))
			{
				// Unimportable items (NotSupported, AppNotFound) are dimmed to 0.5. Everything
				// else, including null data, stays fully opaque.
				double opacity = 1.0;
				if (importData != null)
				{
					switch (importData.CheckResult)
					{
						case DtImportCheckResult.NotSupported:
						case DtImportCheckResult.AppNotFound:
							opacity = 0.5;
							break;
					}
				}
				return opacity;

			}
			// Any other target type passes the value through unchanged.
			return value;
		}

		/// <summary>
		/// 値戻し変換実行メソッドの実装
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Works one way only and hands the value back as is.
			return value;
		}
	}
}
