using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// ContextMenu用Placementターゲット変更用コンバータクラス
	/// </summary>
	public class CDtNavigationTreeItemViewModelToTreeItemConverter : IMultiValueConverter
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
				// Unlike a missing value, a wrong value count throws, so the binding must always
				// supply exactly two.
				throw new NotSupportedException();
			}

			CDtContextData contextData = values[0] as CDtContextData;
			CDtCommonTreeView userControl = values[1] as CDtCommonTreeView;
			if ((userControl == null) || (contextData == null))
			{
				// DoNothing keeps the current placement target.
				return System.Windows.Data.Binding.DoNothing;
			}

			// マウスのContextMenu命令
			if (contextData.TriggerType == DtContextTriggerType.Mouse)
			{
				// For a mouse trigger the menu opens at the pointer, so a null target is
				// returned. The menu key places it at the selected node below.
				CDtViewUtility.SetContextMenuPlacementOffset(userControl, PlacementMode.MousePoint, 0, 0);
				return null;
			}

			// フォルダアイテムから文書領域へPlacementを変更
			IDtTreeItem viewModel = contextData.Item as IDtTreeItem;
			if (viewModel != null)
			{
				// When no container or Border is found for the item, the menu falls back to being
				// centred on the whole control.
				TreeViewItem sourceItem = userControl.GetBringTreeViewItem(viewModel) as TreeViewItem;
				if (sourceItem != null)
				{
					var border = CDtViewGetUtility.FindVisualChildEx<Border>(sourceItem);
					if (border != null)
					{
						// Adding the horizontal scroll offset keeps the menu at the same visible
						// spot after scrolling: an offset of 100 gives 126.
						CDtViewUtility.SetContextMenuPlacementOffset(userControl, PlacementMode.Relative,
							userControl.ScrollViewer.HorizontalOffset + 26, 12);
						return border;
					}
				}
			}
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
