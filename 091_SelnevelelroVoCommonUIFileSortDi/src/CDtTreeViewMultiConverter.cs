/*
 * WPF multi-value converter that builds a display file name from three bindings: the source name,
 * a flag that forces the full name, and a flag for keeping the extension. Caught errors are logged
 * and give null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public class CDtTreeViewMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// 値変換実行メソッドの実装
		/// </summary>
		/// <param name="values"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Exactly three values are required; any other count, or a null array, gives an
				// empty string.
				if (values == null || values.Length != 3)
				{
					return string.Empty;
				}
				if (targetType == typeof(string))
				{
					string fileName = string.Empty;
					// A null first value throws NullReferenceException here, which is caught below
					// and gives null.
					if (values[0].GetType() != typeof(string))
					{
						return fileName;
					}
					string sourName = values[0] as string;
					if (values[1].GetType() != typeof(bool))
					{
						return sourName;
					}
					// When the second value is true, or either flag is not a bool, the name is
					// returned whole.
					if ((bool)values[1])
					{
						return sourName;
					}
					if (values[2].GetType() != typeof(bool))
					{
						return sourName;
					}
					bool extension = (bool)values[2];
					if (!string.IsNullOrEmpty(sourName))
					{
						if (extension)
						{
							fileName = sourName;
						}
						else
						{
							// Example: with the extension flag false, "report.docx" becomes
							// "report".
							fileName = Path.GetFileNameWithoutExtension(sourName);
						}
					}
					return fileName;
				}
			}
			catch (ArgumentException exc)
			{
				CDtDialogConstants.Logger.LogErrorException(exc);
			}
			catch (NullReferenceException exc)
			{
				CDtDialogConstants.Logger.LogErrorException(exc);
			}
			catch (IOException exc)
			{
				CDtDialogConstants.Logger.LogErrorException(exc);
			}
			catch (InvalidOperationException exc)
			{
				CDtDialogConstants.Logger.LogErrorException(exc);
			}
			// Reached after a logged exception or when targetType is not string.
			return null;
		}

		/// <summary>
		/// 値戻し変換実行メソッドの実装
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetTypes"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
