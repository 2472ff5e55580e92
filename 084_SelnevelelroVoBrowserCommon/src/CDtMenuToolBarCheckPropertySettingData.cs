/*
 * Holds, for one command, the conditions under which a menu or toolbar item becomes visible,
 * hidden or None. These conditions are three nullable booleans plus six lists of command IDs,
 * split by target state and by CheckProperty true or false. All six lists start as null and can be
 * replaced only through their Set methods. The getters return the stored collection itself, so a
 * caller that changes it changes this object's settings. The class only stores these settings; it
 * evaluates none of them.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// メニュー、ツールバーのチェック条件設定データクラス
	/// </summary>
	public class CDtMenuToolBarCheckPropertySettingData
	{
		/// <summary>
		/// 可視設定となるCheckPropertyTrueリスト
		/// </summary>
		private Collection<DtCommandId> m_visibleCheckPropertyTrueList;

		/// <summary>
		/// 可視設定となるCheckPropertyFalseリスト
		/// </summary>
		private Collection<DtCommandId> m_visibleCheckPropertyFalseList;

		/// <summary>
		/// 非表示設定となるCheckPropertyTrueリスト
		/// </summary>
		private Collection<DtCommandId> m_hiddenCheckPropertyTrueList;

		/// <summary>
		/// 非表示設定となるCheckPropertyFalseリスト
		/// </summary>
		private Collection<DtCommandId> m_hiddenCheckPropertyFalseList;

		/// <summary>
		/// Noneb設定となるCheckPropertyTrueリスト
		/// </summary>
		private Collection<DtCommandId> m_noneCheckPropertyTrueList;

		/// <summary>
		/// Noneb設定となるCheckPropertyFalseリスト
		/// </summary>
		private Collection<DtCommandId> m_noneCheckPropertyFalseList;

		/// <summary>
		/// 対象のコマンドを取得または設定します。
		/// </summary>
		public DtCommandId CommandId { get; set; }

		/// <summary>
		/// 可視設定となる条件
		/// </summary>
		public bool? IsVisibleIf { get; set; }

		/// <summary>
		/// 非表示設定となる条件
		/// </summary>
		public bool? IsHiddenIf { get; set; }

		/// <summary>
		/// 無効設定となる条件
		/// </summary>
		public bool? IsNoneIf { get; set; }

		/// <summary>
		/// 可視設定となるCheckPropertyTrueリスト
		/// </summary>
		public Collection<DtCommandId> VisibleCheckPropertyTrueList
		{
			get
			{
				return m_visibleCheckPropertyTrueList;
			}
		}

		/// <summary>
		/// 可視設定となるCheckPropertyFalseリスト
		/// </summary>
		public Collection<DtCommandId> VisibleCheckPropertyFalseList
		{
			get
			{
				return m_visibleCheckPropertyFalseList;
			}
		}

		/// <summary>
		/// 非表示設定となるCheckPropertyTrueリスト
		/// </summary>
		public Collection<DtCommandId> HiddenCheckPropertyTrueList
		{
			get
			{
				return m_hiddenCheckPropertyTrueList;
			}
		}

		/// <summary>
		/// 非表示設定となるCheckPropertyFalseリスト
		/// </summary>
		public Collection<DtCommandId> HiddenCheckPropertyFalseList
		{
			get
			{
				return m_hiddenCheckPropertyFalseList;
			}
		}

		/// <summary>
		/// Noneb設定となるCheckPropertyTrueリスト
		/// </summary>
		public Collection<DtCommandId> NoneCheckPropertyTrueList
		{
			get
			{
				return m_noneCheckPropertyTrueList;
			}
		}

		/// <summary>
		/// Noneb設定となるCheckPropertyFalseリスト
		/// </summary>
		public Collection<DtCommandId> NoneCheckPropertyFalseList
		{
			get
			{
				return m_noneCheckPropertyFalseList;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>	
		public CDtMenuToolBarCheckPropertySettingData()
		{
			// Every condition starts as null and the command as DtCommandId.None, so a caller has
			// to assign the values a fresh object needs.
			this.CommandId = DtCommandId.None;
			this.IsVisibleIf = null;
			this.IsHiddenIf = null;
			this.IsNoneIf = null;
			this.m_visibleCheckPropertyTrueList = null;
			this.m_visibleCheckPropertyFalseList = null;
			this.m_hiddenCheckPropertyTrueList = null;
			this.m_hiddenCheckPropertyFalseList = null;
			this.m_noneCheckPropertyTrueList = null;
			this.m_noneCheckPropertyFalseList = null;
		}

		/// <summary>
		/// 可視設定となるCheckPropertyTrueリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">可視設定となるCheckPropertyTrueリスト</param>
		public void SetVisibleCheckPropertyTrueList(Collection<DtCommandId> i_checkPropertyList)
		{
			// Clear empties the old collection in place before the reference is replaced, so any
			// other holder of that same collection also sees it become empty. Passing the
			// currently held collection back in clears it and stores it empty.
			if(null != this.m_visibleCheckPropertyTrueList)
			{
				this.m_visibleCheckPropertyTrueList.Clear();
			}
			this.m_visibleCheckPropertyTrueList = i_checkPropertyList;
		}

		/// <summary>
		/// 可視設定となるCheckPropertyFalseリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">可視設定となるCheckPropertyFalseリスト</param>
		public void SetVisibleCheckPropertyFalseList(Collection<DtCommandId> i_checkPropertyList)
		{
			// As with the visible-true list, the old collection is emptied in place before the new
			// one is stored, and passing the same collection again leaves it empty.
			if(null != this.m_visibleCheckPropertyFalseList)
			{
				this.m_visibleCheckPropertyFalseList.Clear();
			}
			this.m_visibleCheckPropertyFalseList = i_checkPropertyList;
		}

		/// <summary>
		/// 非表示設定となるCheckPropertyTrueリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">非表示設定となるCheckPropertyTrueリスト</param>
		public void SetHiddenCheckPropertyTrueList(Collection<DtCommandId> i_checkPropertyList)
		{
			// The previous hidden-true collection is cleared in place, which also empties it for
			// any caller still holding a reference.
			if(null != this.m_hiddenCheckPropertyTrueList)
			{
				this.m_hiddenCheckPropertyTrueList.Clear();
			}
			this.m_hiddenCheckPropertyTrueList = i_checkPropertyList;
		}

		/// <summary>
		/// 非表示設定となるCheckPropertyFalseリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">非表示設定となるCheckPropertyFalseリスト</param>
		public void SetHiddenCheckPropertyFalseList(Collection<DtCommandId> i_checkPropertyList)
		{
			// The previous hidden-false collection is cleared in place before replacement, with
			// the same effect on shared references.
			if(null != this.m_hiddenCheckPropertyFalseList)
			{
				this.m_hiddenCheckPropertyFalseList.Clear();
			}
			this.m_hiddenCheckPropertyFalseList = i_checkPropertyList;
		}

		/// <summary>
		/// Noneb設定となるCheckPropertyTrueリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">Noneb設定となるCheckPropertyTrueリスト</param>
		public void SetNoneCheckPropertyTrueList(Collection<DtCommandId> i_checkPropertyList)
		{
			// The previous None-true collection is cleared in place; re-passing that same
			// collection stores it empty.
			if(null != this.m_noneCheckPropertyTrueList)
			{
				this.m_noneCheckPropertyTrueList.Clear();
			}
			this.m_noneCheckPropertyTrueList = i_checkPropertyList;
		}

		/// <summary>
		/// Noneb設定となるCheckPropertyFalseリストを設定します。
		/// </summary>
		/// <param name="i_checkPropertyList">Noneb設定となるCheckPropertyFalseリスト</param>
		public void SetNoneCheckPropertyFalseList(Collection<DtCommandId> i_checkPropertyList)
		{
			// The previous None-false collection is cleared in place before the new reference is
			// stored.
			if(null != this.m_noneCheckPropertyFalseList)
			{
				this.m_noneCheckPropertyFalseList.Clear();
			}
			this.m_noneCheckPropertyFalseList = i_checkPropertyList;
		}
	}
}
