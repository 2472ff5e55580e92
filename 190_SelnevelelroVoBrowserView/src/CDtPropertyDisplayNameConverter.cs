using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プロパティペイン表示名文字列変換コンバータクラス
	/// </summary>
	public class CDtPropertyDisplayNameConverter : IValueConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPropertyDisplayNameConverter()
		{
		}
		#endregion

		#region IValueConverter メンバ

		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">プロパティペインアイテムデータ</param>
		/// <param name="targetType">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>バインディングデータ</returns>
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// コンバート対象情報未設定
			if (value == null)
			{
				return String.Empty;
			}

			CDtItemProperty itemProperty = value as CDtItemProperty;
			// プロパティペインアイテムデータ未設定
			if (itemProperty == null)
			{
				return String.Empty;
			}

			String displayName = String.Empty;

			// 表示文字列にアスタリスクを使用することで必須項目かどうかを区別する
			if (itemProperty.IsRequired)
			{
				// Required items get a leading asterisk: "Title" becomes "*Title". A required item
				// without a name shows "*", and an optional one without a name shows an empty
				// string.
				displayName = "*";
			}
			
			if (!String.IsNullOrEmpty(itemProperty.DisplayName))
			{
				displayName += itemProperty.DisplayName;
			}

			return displayName;
		}

		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">バインディングデータ</param>
		/// <param name="targetTypes">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>プロパティペインアイテムデータ</returns>
		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// 未使用
			throw new NotSupportedException();
		}
		#endregion
	}
}
