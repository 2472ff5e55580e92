/*
 * Multi-binding converter that produces the item-count label for a navigation tree node. It needs
 * exactly eight bound values, and values[2] must be a Visibility. That Visibility picks the
 * format. Collapsed uses a FaxLib count built from a lazily cached resource format. Visible uses
 * the folder-selection dialog rules, which weigh sub-folder presence, segregated data, checked
 * counts and the parent's checked state. Any other Visibility, or an invalid argument list, yields
 * an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// ナビゲーションツリーアイテム件数文字列変換コンバータクラス
	/// </summary>
	public class CDtNavigationTreeItemCountConverter : IMultiValueConverter
	{
		#region プロパティ

		/// <summary>
		/// FaxLib文字列プロパティ
		/// </summary>
		public String ConvertedFormat
		{
			get
			{
				// The format is fetched from application resources on first use and kept in the
				// field. An empty or missing resource leaves the field empty or null, so the
				// lookup is repeated on later reads.
				if (String.IsNullOrEmpty(m_convertedFormat))
				{
					// TryFindResource returns null when the key is absent, and the FaxLib path
					// checks for that before formatting.
					m_convertedFormat = (String)Application.Current.TryFindResource("GL_FHL_0001_0004");
				}
				return m_convertedFormat;
			}
		}
		#endregion

		#region メンバ変数

		/// <summary>
		/// FaxLib文字列変数
		/// </summary>
		private String m_convertedFormat = String.Empty;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtNavigationTreeItemCountConverter()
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
			String displayCountString = String.Empty;
			// 引数チェック
			if ((values == null) || (values.Length != 8) || (values[0] == DependencyProperty.UnsetValue)
				|| (values[1] == DependencyProperty.UnsetValue) || (values[2] == DependencyProperty.UnsetValue)
				|| !(values[2] is Visibility) || (values[3] == DependencyProperty.UnsetValue) || (values[4] == DependencyProperty.UnsetValue)
				|| (values[5] == DependencyProperty.UnsetValue) || (values[6] == DependencyProperty.UnsetValue) || (values[7] == DependencyProperty.UnsetValue))
			{
				return displayCountString;
			}

			// The cast cannot fail because the guard above already required values[2] to be a
			// Visibility.
			Visibility visibility = (Visibility)values[2];
			//「保存」ダイアログはFaxLibと兼用のため
			if (Visibility.Collapsed.Equals(visibility))
			{	
				//FaxLib
				displayCountString = convertFaxLibDocumentNumber(values, displayCountString);
			}
			else if (Visibility.Visible.Equals(visibility))
			{
				//DBクロール「フォルダ選択」ダイアログ
				displayCountString = convertDBCrawlDialogDocumentNumber(values, displayCountString);
			}
			
			return displayCountString;
		}
	
		
		/// <summary>
		/// FaxLibファイル件数を文字列で返します。
		/// </summary>
		private string convertFaxLibDocumentNumber(Object[] values, string displayCountString)
		{
			// -1 stands for a missing or non-int count. It and a false display flag both suppress
			// the label.
			int documentNumber = -1;
			if (values[0] is int)
			{
				documentNumber = (int)values[0];
			}

			bool displayStatus = false;
			if (values[1] is bool)
			{
				displayStatus = (bool)values[1];
			}

			// A count of -10 shows a fixed localized message instead of a number, and it does so
			// even when the display flag is false.
			if (documentNumber == -10)
			{
				displayCountString = CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0001_0007");
				return displayCountString;
			}
			if ((documentNumber == -1) || !displayStatus)
			{
				return displayCountString;
			}
			if (ConvertedFormat != null)
			{
				// documentNumber is inserted as argument {0} of the resource format, using the
				// current culture.
				displayCountString = string.Format(System.Globalization.CultureInfo.CurrentCulture, ConvertedFormat, documentNumber);
			}
			return displayCountString;
		}

		/// <summary>
		/// DBクロール「フォルダ選択」ダイアログ件数を文字列で返します。
		/// </summary>
		private static string convertDBCrawlDialogDocumentNumber(Object[] values, string displayCountString)
		{
			//ディスプレイ状態フラグ(True:表示  False:空文字列)
			bool isDisplay = false;
			if (values[1] is bool)
			{
				isDisplay = (bool)values[1];
			}
			// A hidden label returns before any count or folder state is read.
			if (!isDisplay)
			{
				displayCountString = String.Empty;
				return displayCountString;
			}

			//項目件数
			int displayChilrenCount = -1;
			if (values[0] is int)
			{
				displayChilrenCount = (int)values[0];
			}

			//配下のフォルダ、ファイル件数
			int childCount = -1;
			if (values[7] is int)
			{
				childCount = (int)values[7];
			}
			// A single child with no reported count is treated as a placeholder and shows nothing.
			if (childCount == 1 && displayChilrenCount == -1)
			{
				//空白データダミー
				displayCountString = String.Empty;
				return displayCountString;
			}

			//サブフォルダ有無(True:配下フォルダあり, False:配下フォルダなし)
			Nullable<bool> hasSubFolder = values[4] as Nullable<bool>;
			// values[4] may be null. Only an explicit false hides the count; null means unknown
			// and processing continues.
			if ((hasSubFolder.HasValue) && (hasSubFolder.Value == false))
			{
				displayCountString = String.Empty;
				return displayCountString;
			}

			//隔離データあり(True:あり, False:なし)
			bool isSegregatedFoleder = false;
			if (values[3] is bool)
			{
				isSegregatedFoleder = (bool)values[3];
			}
			// By this point hasSubFolder is either null or true, so segregated data always
			// replaces the count with the fixed message.
			if (isSegregatedFoleder)
			{
				//サブフォルダ有無が不明、またはサブフォルダありの場合は項目件数を表示しない
				if (!hasSubFolder.HasValue || hasSubFolder.Value)
				{
					displayCountString = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0044_0005");
					return displayCountString;
				}
			}

			// Missing or negative counts are clamped to 0 before the subtraction below.
			if (displayChilrenCount < 0)
			{
				displayChilrenCount = 0;
			}

			//親チェック文あり件数
			int checkedCount = -1;
			if (values[5] is int)
			{
				checkedCount = (int)values[5];
			}
			if (checkedCount < 0)
			{
				checkedCount = 0;
			}

			//子アイテム数から親フォルダのチェック文字数を引いたもの
			int displayChilrenCountExceptCheckedCount = displayChilrenCount - checkedCount;
			// The checked count is subtracted and the result clamped at zero. 10 children with 3
			// checked shows 7, while 2 children with 5 checked shows 0.
			if (displayChilrenCountExceptCheckedCount < 0)
			{
				displayChilrenCountExceptCheckedCount = 0;
			}

			//親フォルダがチェック出来ているかどうか
			bool isChecked = false;
			if (values[6] is bool)
			{
				isChecked = (bool)values[6];
			}

			//チェック状態により表示文字列を切り替える
			if (isChecked)
			{
				// The parent's checked state only chooses which localized format wraps the same
				// number.
				displayCountString = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0044_0006", displayChilrenCountExceptCheckedCount);
			}
			else
			{
				displayCountString = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0044_0004", displayChilrenCountExceptCheckedCount);
			}
			return displayCountString;

		}
		/// <summary>
		/// メソッド
		/// </summary>
		/// <param name="value">バインディングデータ</param>
		/// <param name="targetTypes">対象タイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャー</param>
		/// <returns>共有データ</returns>
		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
		{
			// 未使用
			throw new NotSupportedException();
		}
		#endregion
	}
}
