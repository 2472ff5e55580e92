using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// マルチセレクトツリービューのアイテムデータクラス。
	/// ルートアイテムの階層は 1、その子は 2 のように、親をたどって階層を決めます。
	/// </summary>
	public class CDtMultiSelectTreeViewItemData : CDtMultiSelectControlData
	{
		/// <summary>
		/// IsExpandedプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_IS_EXPANDED = "IsExpanded";
		/// <summary>
		/// IsEditingプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_IS_EDITING = "IsEditing";

		private readonly ObservableCollection<CDtMultiSelectTreeViewItemData> m_children = new ObservableCollection<CDtMultiSelectTreeViewItemData>();
		private bool m_isExpanded;
		private bool m_isEditing;

		/// <summary>
		/// ルートアイテムとして初期化します。
		/// </summary>
		public CDtMultiSelectTreeViewItemData() {}

		/// <summary>
		/// 親アイテムを指定して初期化します（親の子リストへの追加は呼び出し側が行います）。
		/// </summary>
		/// <param name="i_parent">親アイテム。</param>
		public CDtMultiSelectTreeViewItemData(CDtMultiSelectTreeViewItemData i_parent)
		{
			Parent = i_parent;
		}

		/// <summary>
		/// 親アイテムを取得または設定します。ルートアイテムの場合は null。
		/// </summary>
		public CDtMultiSelectTreeViewItemData Parent
		{
			get; set;
		}

		/// <summary>
		/// 子アイテムのリストを取得します。
		/// </summary>
		public ObservableCollection<CDtMultiSelectTreeViewItemData> Children
		{
			get
			{
				return m_children;
			}
		}

		/// <summary>
		/// 子アイテムを持つかどうかを取得します。
		/// </summary>
		public bool HasChildren
		{
			get
			{
				return 0 < m_children.Count;
			}
		}

		/// <summary>
		/// 階層（ルートアイテムが 1）を取得します。
		/// </summary>
		public int TierCount
		{
			get
			{
				return (Parent == null) ? 1 : Parent.TierCount + 1;
			}
		}

		/// <summary>
		/// アイテムに関連付けたデータを取得または設定します。
		/// </summary>
		public object Tag
		{
			get; set;
		}

		/// <summary>
		/// 展開されているかどうかを取得または設定します。
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return m_isExpanded;
			}

			set
			{
				if (m_isExpanded != value) {
					m_isExpanded = value;
					OnPropertyChanged(PROPERTY_NAME_IS_EXPANDED);
				}
			}
		}

		/// <summary>
		/// 名称を編集中かどうかを取得または設定します。
		/// </summary>
		public bool IsEditing
		{
			get
			{
				return m_isEditing;
			}

			set
			{
				if (m_isEditing != value) {
					m_isEditing = value;
					OnPropertyChanged(PROPERTY_NAME_IS_EDITING);
				}
			}
		}
	}
}
