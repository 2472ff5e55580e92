using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// フォルダリストViewItemInfo変換コンバータ
	/// </summary>
	public class CDtNavigationViewItemInfoToItemConverter : IMultiValueConverter
	{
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
			if ((values == null) || (values.Length != 2))
			{
				// A wrong value count throws, so the binding must always supply exactly two.
				throw new NotSupportedException();
			}

			CDtContextData contextData = values[0] as CDtContextData;
			CDtCommonListView userControl = values[1] as CDtCommonListView;
			if ((userControl == null) || (contextData == null))
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			// マウスのContextMenu命令
			if (contextData.TriggerType == DtContextTriggerType.Mouse)
			{
				// For a mouse trigger the menu opens at the pointer, so a null target is
				// returned. The menu key places it at the selected item below.
				CDtViewUtility.SetContextMenuPlacementOffset(userControl, PlacementMode.MousePoint, 0, 0);
				return null;
			}

			// フォルダアイテムから文字領域へPlacementを変更
			if (contextData.Item != null)
			{
				// ContainerFromItem returns null for an item without a generated container, which
				// falls through to the centred placement.
				ListViewItem listViewItem = userControl.ItemContainerGenerator.ContainerFromItem(contextData.Item) as ListViewItem;
				if (listViewItem != null)
				{
					// The scroll offset is added so the menu follows horizontal scrolling: an
					// offset of 100 gives 124.
					CDtViewUtility.SetContextMenuPlacementOffset(userControl, PlacementMode.Relative, 
						userControl.ScrollViewer.HorizontalOffset + 24, 12);
					return listViewItem;
				}
			}

			// 他の場合はユーザーコントロールをPlacementターゲットとして使用
			CDtViewUtility.SetContextMenuPlacementOffset(userControl, PlacementMode.Center, 0, 0);
			return userControl;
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
			return null;
		}
		#endregion
	}
}
