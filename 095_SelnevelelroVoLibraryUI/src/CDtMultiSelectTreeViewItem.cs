using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// CDtMultiSelectTreeView のアイテムコンテナ。
	/// アイテムデータ(CDtMultiSelectTreeViewItemData)の選択状態・展開状態・子アイテムと結び付け、
	/// クリックとキーボード移動による選択をツリービューの複数選択処理に渡します。
	/// </summary>
	public class CDtMultiSelectTreeViewItem : TreeViewItem
	{
		/// <summary>
		/// マウスクリックでフォーカスを移している間 true。
		/// </summary>
		private bool m_isMouseSelecting;

		/// <summary>
		/// 初期化します。
		/// </summary>
		public CDtMultiSelectTreeViewItem()
		{
			// The container's DataContext is its item data, so these follow the data.
			SetBinding(IsSelectedProperty, new Binding(CDtMultiSelectControlData.PROPERTY_NAME_SELECTED) { Mode = BindingMode.TwoWay });
			SetBinding(IsExpandedProperty, new Binding(CDtMultiSelectTreeViewItemData.PROPERTY_NAME_IS_EXPANDED) { Mode = BindingMode.TwoWay });
			SetBinding(ItemsSourceProperty, new Binding("Children"));
		}

		/// <summary>
		/// 子アイテムのコンテナを作成します。
		/// </summary>
		/// <returns>CDtMultiSelectTreeViewItem。</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new CDtMultiSelectTreeViewItem();
		}

		/// <summary>
		/// 指定したアイテムがそれ自身のコンテナかどうかを判定します。
		/// </summary>
		/// <param name="item">アイテム。</param>
		/// <returns>CDtMultiSelectTreeViewItem の場合は true。</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is CDtMultiSelectTreeViewItem;
		}

		/// <summary>
		/// クリックしたアイテムを、押されている修飾キー(Shift/Ctrl)に応じてツリービューで選択します。
		/// </summary>
		/// <param name="e">イベント引数。</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			CDtMultiSelectTreeView treeView = getOwnerTreeView();
			if (treeView == null || e.Handled)
			{
				base.OnMouseLeftButtonDown(e);
				return;
			}

			// The base handler would select this item alone on focus; the tree view decides instead.
			m_isMouseSelecting = true;
			try
			{
				Focus();
			}
			finally
			{
				m_isMouseSelecting = false;
			}
			treeView.SelectingItem(DataContext);

			// A double click toggles the expansion, as in a plain TreeViewItem.
			if (e.ClickCount % 2 == 0)
			{
				IsExpanded = !IsExpanded;
			}
			e.Handled = true;
		}

		/// <summary>
		/// キーボード操作でフォーカスが移った場合、このアイテムだけを選択します。
		/// </summary>
		/// <param name="e">イベント引数。</param>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			CDtMultiSelectTreeView treeView = getOwnerTreeView();
			if (treeView == null)
			{
				base.OnGotFocus(e);
				return;
			}

			// Focus that arrives on a child element or from a click selects nothing here.
			if (!m_isMouseSelecting && e != null && e.OriginalSource == this && DataContext != null)
			{
				treeView.SelectingItem_Keyboard(DataContext);
			}
		}

		/// <summary>
		/// このアイテムを持つ CDtMultiSelectTreeView を取得します。
		/// </summary>
		/// <returns>CDtMultiSelectTreeView。見つからない場合は null。</returns>
		private CDtMultiSelectTreeView getOwnerTreeView()
		{
			ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this);
			while (parent != null && !(parent is CDtMultiSelectTreeView))
			{
				parent = ItemsControl.ItemsControlFromItemContainer(parent);
			}
			return parent as CDtMultiSelectTreeView;
		}
	}
}
