/*
 * Multi-binding converter that turns a file item's date or size, paired with its DtFileType, into
 * display text. values[0] picks the branch. A DateTime becomes a short local date for libraries,
 * or a full local time after CDtBrowserConvertUtility rounding for other types. An Int64 becomes a
 * kilobyte count inside a localized format. Any other value passes through unchanged, and null or
 * unset inputs give an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// 基本情報(最終更新時間、ファイルサイズ)文字列変換コンバータクラス
	/// </summary>
	[ValueConversion(typeof(Object), typeof(String))]
	class CDtBasicPropertyConverter : IMultiValueConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtBasicPropertyConverter()
		{
		}
		#endregion

		#region IMultiValueConverter メンバ

		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="values">共有データ</param>
		/// <param name="targetType">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>バインディングデータ</returns>
		public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// 共有データが未設定
			if (values == null)
			{
				return string.Empty;
			}

			// A single unset binding source blanks the whole cell, so values[1] is only read once
			// every slot holds a real value.
			foreach (var value in values)
			{
				// 値：未設定
				if (value == DependencyProperty.UnsetValue)
				{
					return string.Empty;
				}
			}

			if (values[0] is DateTime)
			{
				DateTime timeData = (DateTime)values[0];
				// values[1] is cast directly, so the binding must supply a DtFileType as its
				// second value or this throws.
				DtFileType type = (DtFileType)values[1];

				if (type.Equals(DtFileType.DocumentModel) || type.Equals(DtFileType.ImageFolder))
				{
					return string.Empty;
				}

				// ライブラリ項目
				if (type.Equals(DtFileType.Library))
				{
					// 表示形式「短い形式」で表示
					DateTime time = timeData.ToLocalTime();
					return time.ToString("d", System.Threading.Thread.CurrentThread.CurrentCulture);
				}

				// 他ファイル
				return CDtBrowserConvertUtility.RoundDateTimeMillisecond(timeData).ToLocalTime().ToString(System.Threading.Thread.CurrentThread.CurrentCulture);

			}
			else if (values[0] is Int64)
			{
				Int64 sizeData = (Int64)values[0];
				DtFileType type = (DtFileType)values[1];

				// ドキュメントルート
				if (type.Equals(DtFileType.None) || type.Equals(DtFileType.DocumentModel) || type.Equals(DtFileType.ImageFolder))
				{
					return string.Empty;
				}
				// ファイルサイズ取得エラー(ファイルなし)
				if (sizeData.Equals(Int64.MinValue))
				{
					// フォルダ
					if (type.Equals(DtFileType.Folder) || type.Equals(DtFileType.Library))
					{
						return string.Empty;
					}
				}

				Int64 kbSizeData = sizeData / 1024;
				// Kilobytes are rounded up. 1500 bytes gives 1 with remainder 476, so 2 is shown,
				// while 2048 bytes gives exactly 2.
				if (0 < (sizeData % 1024))
				{
					// アップ
					kbSizeData += 1;
				}

				return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0009", kbSizeData.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
			}
			
			// Values that are neither DateTime nor Int64 are returned as the raw object.
			return values[0];
		}

		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">バインディングデータ</param>
		/// <param name="targetTypes">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>共有データ</returns>
		public Object[]  ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
		{
			// 未使用
			throw new NotSupportedException();
		}
		#endregion
	}
}
