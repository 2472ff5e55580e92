using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// マルチセレクトツリービューの全ツリー情報クラス。
	/// ルートアイテムと、選択された順の選択アイテムを保持します。
	/// </summary>
	public class CDtMultiSelectTreeViewItemList : INotifyPropertyChanged
	{
		private readonly ObservableCollection<CDtMultiSelectTreeViewItemData> m_rootItems = new ObservableCollection<CDtMultiSelectTreeViewItemData>();
		private readonly ObservableCollection<object> m_selectedItems = new ObservableCollection<object>();

		/// <summary>
		/// プロパティ変更通知ハンドラーを取得します。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 初期化します。
		/// </summary>
		public CDtMultiSelectTreeViewItemList() {}

		/// <summary>
		/// ルートアイテムのリストを取得します。
		/// </summary>
		public ObservableCollection<CDtMultiSelectTreeViewItemData> RootItems
		{
			get
			{
				return m_rootItems;
			}
		}

		/// <summary>
		/// 選択アイテムのリスト（選択された順）を取得します。
		/// </summary>
		public ObservableCollection<object> SelectedItems
		{
			get
			{
				return m_selectedItems;
			}
		}

		/// <summary>
		/// ルートアイテムを指定のアイテムで置き換えます。
		/// </summary>
		/// <param name="i_rootItems">新しいルートアイテム。</param>
		public void SetRootItems(IEnumerable<CDtMultiSelectTreeViewItemData> i_rootItems)
		{
			// The list is copied first, so passing RootItems itself keeps its items.
			List<CDtMultiSelectTreeViewItemData> items = new List<CDtMultiSelectTreeViewItemData>(i_rootItems);
			m_rootItems.Clear();
			foreach (CDtMultiSelectTreeViewItemData item in items) {
				m_rootItems.Add(item);
			}
		}

		/// <summary>
		/// プロパティが変更されたイベントを通知する。
		/// </summary>
		/// <param name="i_info">変更されたプロパティ名。</param>
		public void OnPropertyChanged(string i_info)
		{
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(i_info));
			}
		}

		/// <summary>
		/// アイテムのプロパティ変更イベントハンドラ。アイテムの選択状態に合わせて選択アイテムのリストを更新します。
		/// 派生クラスはツリーに加えたアイテムの PropertyChanged にこのハンドラを登録します。
		/// </summary>
		/// <param name="sender">プロパティが変更されたアイテム。</param>
		/// <param name="e">イベント引数。</param>
		protected void ItemPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
		{
			CDtMultiSelectControlData item = sender as CDtMultiSelectControlData;
			if (item == null || e.PropertyName != CDtMultiSelectControlData.PROPERTY_NAME_SELECTED) {
				return;
			}

			if (item.Selected) {
				if (!m_selectedItems.Contains(item)) {
					m_selectedItems.Add(item);
				}
			}
			else {
				m_selectedItems.Remove(item);
			}
		}
	}
}
