/*
 * Single-value converter that renders one CDtItemProperty as cell text. The type of the property's
 * Value picks the result. A Boolean becomes one of two localized strings. A DateTime is shown in
 * local time, as a short date when DateOnly is set or in full after millisecond rounding
 * otherwise. An extension property is formatted by its PropertyType, and anything else is returned
 * as is. A null input, a non-CDtItemProperty input or a null Value gives an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// 拡張プロパティアイテム文字列変換コンバータクラス
	/// </summary>
	[ValueConversion(typeof(Object), typeof(String))]
	class CDtExtensionPropertyConverter : IValueConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtExtensionPropertyConverter()
		{
		}
		#endregion

		#region IValueConverter メンバ

		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">コンバート対象情報</param>
		/// <param name="targetType">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>バインディングデータ</returns>
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// コンバート対象情報が未設定
			if (value == null)
			{
				return String.Empty;
			}

			// The as-cast sends inputs of any other type into the same empty-string case as a null
			// Value.
			CDtItemProperty itemProperty = value as CDtItemProperty;
			if ((itemProperty == null) || (itemProperty.Value == null))
			{
				return String.Empty;
			}

			if (itemProperty.Value is Boolean)
			{
				if ((Boolean)itemProperty.Value == true)
				{
					return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0015");
				}
				else
				{
					return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0016");
				}
			}
			else if (itemProperty.Value is DateTime)
			{
				DateTime datetime = (DateTime)itemProperty.Value;
				// All formatting here uses the current thread's culture; the culture parameter
				// passed to Convert is not read.
				if (itemProperty.DateOnly)
				{
					return CDtBrowserConvertUtility.ParseToString(datetime.ToLocalTime(), "d", System.Threading.Thread.CurrentThread.CurrentCulture);
				}
				else
				{
					return CDtBrowserConvertUtility.ParseToString(CDtBrowserConvertUtility.RoundDateTimeMillisecond(datetime).ToLocalTime(), string.Empty, System.Threading.Thread.CurrentThread.CurrentCulture);
				}
			}
			else if (itemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
			{
				// Only CCabDecimal and CCabChoice extension properties produce text. Any other type, or
				// a Value that is not a CDtItemExtensionProperty, shows blank.
				CDtItemExtensionProperty extensionProperty = itemProperty.Value as CDtItemExtensionProperty;
				if (extensionProperty != null)
				{
					// サムネイル拡張プロパティの文字列変換
					if (extensionProperty.PropertyType == DtExtensionPropertyType.CCabDecimal)
					{
						// Decimal extension values are expected as strings and reformatted by
						// ParseToCurrentCulture; a non-string Value reaches it as null.
						return CDtBrowserConvertUtility.ParseToCurrentCulture(extensionProperty.Value as String);
					}
					else if (extensionProperty.PropertyType == DtExtensionPropertyType.CCabChoice)
					{
						return System.Convert.ToString(extensionProperty.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
					}
				}
				return String.Empty;
			}
			else
			{
				// Values of other formats are handed back unformatted as the original object.
				return itemProperty.Value;
			}
		}


		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">バインディングデータ</param>
		/// <param name="targetTypes">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>コンバート対象情報</returns>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// 未使用
			throw new NotSupportedException("Cannot convert back");
		}
		#endregion
	}
}
