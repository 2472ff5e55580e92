/*
 * Multi-binding converter that returns the large or small bar style for one CDtOutputButton. As a
 * side effect it lays out the button's labels and images for that mode. values[0] is the
 * DtOutputDisplayType, values[1] the button, and values[2] an optional sub-icon whose presence
 * moves the main and sub images. Styles are found once from the button's resources and cached on
 * the converter instance.
 */
using System;
using System.Windows;
using System.Windows.Data;

using System.Windows.Media;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	///出力ボタンの表示スタイルを作成するコンバータクラス
	/// </summary>
	public class CDtOutputBarDisplayStyleConverter : IMultiValueConverter
	{
        // 取得したスタイルをキャッシュする
        Style m_largeStyle;
        /// <summary>
        /// Both cached styles stay null until the first conversion in their mode, and a failed
        /// lookup is retried on the next call.
        /// </summary>
        Style m_smallStyle;

		#region IMultiValueConverter メンバ

		/// <summary>
		/// コンバータ
		/// </summary>
		/// <param name="values">値</param>
		/// <param name="targetType">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>スタイル</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || (values.Length != 3)
				|| values[0] == DependencyProperty.UnsetValue
				|| values[1] == DependencyProperty.UnsetValue
				|| values[2] == DependencyProperty.UnsetValue)
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			// This is a direct cast, so values[0] must be a DtOutputDisplayType or it throws.
			DtOutputDisplayType displayType = (DtOutputDisplayType)values[0];
			CDtOutputButton button = values[1] as CDtOutputButton;
			//サブアイコンが設定されている場合、値が入る
			ImageSource subImage = values[2] as ImageSource;

			Style resultStyle = null;
            if (button == null)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            if (displayType == DtOutputDisplayType.Large)
			{
                if (m_largeStyle == null)
                    m_largeStyle = button.FindResource("ButtonStyle_Outputbar_large") as Style;

                resultStyle = m_largeStyle;

				// Only one of the two name labels is visible at a time; the small branch swaps
				// them back.
				button.m_nameLabelSmall.Visibility = Visibility.Collapsed;
				button.m_nameLabelLarge.Visibility = Visibility.Visible;

				button.m_image.HorizontalAlignment = HorizontalAlignment.Center;
				button.m_image.VerticalAlignment = VerticalAlignment.Center;
				button.m_image.Height = 32;
				button.m_image.Width = 32;

				// Without a sub-icon, the sub-image is collapsed and sized 0 so it takes no space.
				// With one, the 32-pixel main image is offset 30 left, and the 24-pixel sub-image
				// is offset 30 right and 8 down.
				if (subImage == null)
				{
					//サブアイコン未設定配置
					button.m_image.Margin = new Thickness(0, 0, 0, 0);
					button.m_subImage.Margin = new Thickness(0, 0, 0, 0);
					button.m_subImage.Visibility = Visibility.Collapsed;
					button.m_subImage.Height = 0;
					button.m_subImage.Width = 0;
				}
				else
				{
					//サブアイコンあり配置
					button.m_image.Margin = new Thickness(-30, 0, 0, 0);
					button.m_subImage.HorizontalAlignment = HorizontalAlignment.Center;
					button.m_subImage.VerticalAlignment = VerticalAlignment.Center;
					button.m_subImage.Visibility = Visibility.Visible;
					button.m_subImage.Margin = new Thickness(30, 8, 0, 0);
					button.m_subImage.Height = 24;
					button.m_subImage.Width = 24;
				}
				// The status image is offset 68 to the right in large mode and reset to 0 in small
				// mode.
				button.m_statusImage.Margin = new Thickness(68, 0, 0, 0);
			}
			else if (displayType == DtOutputDisplayType.Small)
			{
                if (m_smallStyle == null)
                    m_smallStyle = button.FindResource("ButtonStyle_Outputbar_small") as Style;

                resultStyle = m_smallStyle;
				
				button.m_nameLabelLarge.Visibility = Visibility.Collapsed;
				button.m_nameLabelSmall.Visibility = Visibility.Visible;

				button.m_image.HorizontalAlignment = HorizontalAlignment.Left;
				button.m_image.VerticalAlignment = VerticalAlignment.Center;
				button.m_image.Margin = new Thickness(0, 0, 0, 0);
				button.m_image.Height = 32;
				button.m_image.Width = 32;

				// In small mode the main image stays left-aligned, and the sub-icon shrinks to 16
				// pixels anchored at the bottom right.
				if (subImage == null)
				{
					//サブアイコン未設定配置
					button.m_subImage.Margin = new Thickness(0, 0, 0, 0);
					button.m_subImage.Visibility = Visibility.Collapsed;
					button.m_subImage.Height = 0;
					button.m_subImage.Width = 0;
				}
				else
				{
					//サブアイコンあり配置
					button.m_subImage.HorizontalAlignment = HorizontalAlignment.Right;
					button.m_subImage.VerticalAlignment = VerticalAlignment.Bottom;
					button.m_subImage.Margin = new Thickness(0, 0, 0, 0);
					button.m_subImage.Visibility = Visibility.Visible;
					button.m_subImage.Height = 16;
					button.m_subImage.Width = 16;
				}
				button.m_statusImage.Margin = new Thickness(0, 0, 0, 0);
			}
			// An unknown display type leaves the button untouched and returns null as the style.
			return resultStyle;
		}

		/// <summary>
		/// コンバータ逆変換
		/// </summary>
		/// <param name="value">スタイル</param>
		/// <param name="targetTypes">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>値</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// 逆変換はありえないはず
			throw new NotSupportedException();
		}
		#endregion

	}
}
