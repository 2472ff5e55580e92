/*
 * Multi-binding converter that turns a list of IDtOutputIcon data into the CDtOutputButton
 * controls shown in an ItemsControl. For each icon it reuses a button already in the control's
 * Items whose DataContext equals the icon, and creates a new one otherwise. Existing buttons
 * therefore survive a rebind. The returned collection follows the order of the data list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Collections;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// 出力ボタン作成クラス
	/// </summary>
	public class CDtOutputBarButtonConverter : IMultiValueConverter
	{
		#region IMultiValueConverter メンバ

		/// <summary>
		/// コンバータ
		/// </summary>
		/// <param name="values">値</param>
		/// <param name="targetType">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>Binding.DoNothing or Button[]</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == null || values.Length != 2)
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			IList outputData = values[0] as IList;
			ItemsControl itemsControl = values[1] as ItemsControl;
			if (outputData == null || itemsControl == null)
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			IList<CDtOutputButton> result = new System.Collections.ObjectModel.Collection<CDtOutputButton>();

			ItemCollection collection = itemsControl.Items;

			// foreach casts every element to IDtOutputIcon, so the list must hold only that type.
			foreach (IDtOutputIcon obj in outputData)
			{
				CDtOutputButton targetButton = null;

				// This is a linear search of the current items for each icon, so the work grows
				// with the product of both counts.
				foreach (Object itemObj in collection)
				{
					CDtOutputButton button = itemObj as CDtOutputButton;
					if (button != null && (obj).Equals(button.DataContext))
					{
						targetButton = button;
						break;
					}
				}

				if (targetButton == null)
				{
					targetButton = new CDtOutputButton(obj);
					// DataContext is set explicitly so that the next conversion can match this
					// button by equality.
					targetButton.DataContext = obj;
				}

				if (targetButton != null)
				{
					result.Add(targetButton);
				}
			}

			return result;
		}

		/// <summary>
		/// コンバータ逆変換
		/// </summary>
		/// <param name="value">Button[]</param>
		/// <param name="targetTypes">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>IList</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// 逆変換はありえないはず
			throw new NotSupportedException();
		}
		#endregion
	}
}
