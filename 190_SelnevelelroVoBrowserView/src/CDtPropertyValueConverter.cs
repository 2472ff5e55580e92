/*
 * Single-value converter that gives the value shown in the property pane for one
 * CDtItemPropertyInfo: text, or a nullable Boolean for bool formats. Cases are tested in a fixed
 * order. Properties still being acquired show a pending message, and view-type entries map to
 * localized names. After that the result depends on format and item id: Boolean, DateTime, file
 * size, file extension, extension property, or plain string conversion. Earlier checks return
 * before later ones see the same value, so reordering them changes what is displayed.
 */
using System;
using System.Windows;
using System.Windows.Data;


using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プロパティペイン値文字列変換コンバータクラス
	/// </summary>
	public class CDtPropertyValueConverter : IValueConverter
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPropertyValueConverter()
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

			// Inputs of any type other than CDtItemPropertyInfo fall into the empty-string case.
			CDtItemPropertyInfo itemPropertyInfo = value as CDtItemPropertyInfo;
			// プロパティペインアイテムデータが未設定
			if (itemPropertyInfo == null)
			{
				return String.Empty;
			}

			// プロパティ情報の取得が未完了
			if (!itemPropertyInfo.IsCompletedAcquisition)
			{
				// 外部プロパティの場合だけ処理を行う
				if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemPropertyInfo.ItemProperty.ItemProprtyTypeELROVO))
				{
					// A bool extension property still being acquired returns null rather than the
					// pending text.
					if (typeof(bool).Equals(itemPropertyInfo.ItemProperty.Format))
					{
						return null;
					}
					else
					{
						return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0043");
					}
				}
			}

			// 「閲覧ドキュメント」表示で、閲覧ドキュメント同期が未完了
			if (!itemPropertyInfo.IsCompletedAcquisition && "Selnevel.elroVo.Summary".Equals(itemPropertyInfo.ItemProperty.Item))
			{
				// A summary property still being acquired shows the same pending text as extension
				// properties.
				return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0043");
			}

			//ビュー情報
			if (itemPropertyInfo.DisplayItemType == DtDisplayItemType.VIEW_ITEM &&
				typeof(DtViewItemInfoType).Equals(itemPropertyInfo.ItemProperty.Format))
			{
				// Format is DtViewItemInfoType here, and Value is unboxed directly to it.
				DtViewItemInfoType viewType = (DtViewItemInfoType)itemPropertyInfo.ItemProperty.Value;
				if (DtViewItemInfoType.Views.Equals(viewType))
				{
					return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0085");
				}
				else if (DtViewItemInfoType.ViewsFiles.Equals(viewType))
				{
					return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0086");
				}
				// View types other than Views and ViewsFiles show blank.
				return string.Empty;
			}


			// 表示値をキャスト
			if (typeof(Boolean).Equals(itemPropertyInfo.ItemProperty.Format))
			{
				// Booleans are returned as a nullable bool, so a null Value stays null instead of
				// becoming false.
				return ((Boolean?)itemPropertyInfo.ItemProperty.Value);
			}
			else if (itemPropertyInfo.ItemProperty.Value is DateTime)
			{
				DateTime datetime = (DateTime)itemPropertyInfo.ItemProperty.Value;
				// DateOnly uses the short date pattern; otherwise milliseconds are rounded before
				// conversion to local time.
				if (itemPropertyInfo.ItemProperty.DateOnly)
				{
					return CDtBrowserConvertUtility.ParseToString(datetime.ToLocalTime(), "d", System.Threading.Thread.CurrentThread.CurrentCulture);
				}
				else
				{
					return CDtBrowserConvertUtility.ParseToString(CDtBrowserConvertUtility.RoundDateTimeMillisecond(datetime).ToLocalTime(), string.Empty, System.Threading.Thread.CurrentThread.CurrentCulture);
				}
			}
			else if ("Selnevel.elroVo.FileSize".Equals(itemPropertyInfo.ItemProperty.Item)
				&& typeof(Int64).Equals(itemPropertyInfo.ItemProperty.Format))
			{
				// 値未設定
				if (itemPropertyInfo.ItemProperty.Value == null)
				{
					return string.Empty;
				}

				// Int64.MinValue marks a size that could not be read. It is blanked only for the
				// two design-information display types, and other types format it as a number.
				if ((itemPropertyInfo.DisplayItemType == DtDisplayItemType.FILE_DESIGN_INFORMATION)
					|| (itemPropertyInfo.DisplayItemType == DtDisplayItemType.FILE_DESIGN_INFORMATION_MLF_DOWNLOAD))
				{
					// サイズ取得エラー(ファイルなし)
					if (itemPropertyInfo.ItemProperty.Value.Equals(Int64.MinValue))
					{
						return string.Empty;
					}
				}

				// The size is shown in bytes with the "N" pattern of CDtBrowserUtility's
				// NumberFormatInfo, whereas the list converter shows kilobytes.
				Int64 sizeInfo = System.Convert.ToInt64(itemPropertyInfo.ItemProperty.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
				return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029",
					sizeInfo.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
			}
			//ファイル種類拡張子
			else if ("Selnevel.elroVo.FileExtension".Equals(itemPropertyInfo.ItemProperty.Item))
			{
				// This cast throws if the extension item's Value is not a string.
				String extensionValue = (String)itemPropertyInfo.ItemProperty.Value;
				// ファイルの拡張アイテムがnullまたはブランクの場合
				if (string.IsNullOrEmpty(extensionValue))
				{
					DtDisplayItemType displayType = itemPropertyInfo.DisplayItemType;
					//未登録(フォルダ)または修正できない状態で登録ボタンクリック
					if ((displayType == DtDisplayItemType.FILE_DESIGN_EDIT) || (displayType == DtDisplayItemType.LIBRARY_LOCATION_EDIT))
					{
						// In edit modes a null Value shows nothing, while an empty string shows a
						// localized message.
						if (itemPropertyInfo.ItemProperty.Value == null)
						{
							return string.Empty;
						}
						return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
					}
					//「閲覧ドキュメント」を表示後、最新化ボタンをクリックして取得できない場合
					else if (displayType == DtDisplayItemType.FILE_DESIGN_GET_PROPERTYONLY)
					{
						// Display types other than the edit and property-only ones show nothing
						// for a blank extension.
						return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0013");
					}
					//取得対象外
					return string.Empty;
				}
				else
				{
					return extensionValue;
				}
			}
			else
			{
				// 拡張プロパティであれば、値は拡張プロパティ情報Valueプロパティ、拡張プロパティ保持形式ExtensionProperty型となるのでそれをキャストする必要がある
				if (itemPropertyInfo.ItemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
				{
					CDtItemExtensionProperty extensionProperty = itemPropertyInfo.ItemProperty.Value as CDtItemExtensionProperty;
					if (extensionProperty != null)
					{
						// サムネイル拡張プロパティの文字列変換
						if (extensionProperty.PropertyType == DtExtensionPropertyType.CCabDecimal)
						{
							String thumbnailString = extensionProperty.Value as String;
							if (!string.IsNullOrEmpty(thumbnailString))
							{
								// An empty or non-string decimal value falls through to the empty
								// result below.
								return CDtBrowserConvertUtility.ParseToCurrentCulture(thumbnailString);
							}
						}
						//摘要拡張プロパティの文字列変換
						else if (extensionProperty.PropertyType == DtExtensionPropertyType.CCabChoice)
						{
							// Choice values are returned as the raw object, unlike the list-view
							// converter, which formats them with the current culture.
							return extensionProperty.Value;
						}
					}
					return string.Empty;
				}
				else
				{
					// Convert.ToString returns an empty string for a null Value.
					return System.Convert.ToString(itemPropertyInfo.ItemProperty.Value, System.Threading.Thread.CurrentThread.CurrentCulture);
				}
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
			throw new NotSupportedException();
		}
		#endregion
	}
}
