/*
 * Keeps a set of document cabinets to search, where each cabinet has an address and five search
 * flags. The six collections are parallel: position i in every collection describes the same
 * cabinet, and AddSearchCabinetInfo, DeleteSearchCabinetInfo and Clear change all six together to
 * keep them aligned. SelectedItemsIndex points at one position, or is -1 when nothing is selected,
 * and deletion shifts it so that it keeps pointing at the same cabinet. Contain finds a cabinet's
 * position from its address.
 */
using System;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// 検索文書庫情報
	/// </summary>
	public class CDtSearchCabinetInfo
	{
		/// <summary>
		/// 選択した文書庫配列番号
		/// </summary>
		private int m_selectedItemsIndex;

		/// <summary>
		/// 文書庫一覧
		/// </summary>
		private Collection<string> m_cabinetAddress;

		/// <summary>
		/// 未使用インデックスの検索フラグ
		/// </summary>
		private Collection<bool> m_isUnusedIndexSearch;

		/// <summary>
		/// 未使用データベースの検索フラグ
		/// </summary>
		private Collection<bool> m_isUnusedDataBaseSearch;

		/// <summary>
		/// 項目名（内容）の検索フラグ
		/// </summary>
		private Collection<bool> m_isCategoryContentsSearch;

		/// <summary>
		/// 項目名（項目）の検索フラグ
		/// </summary>
		private Collection<bool> m_isCategoryIndexSearch;

		/// <summary>
		/// 項目名（辞書）の検索フラグ
		/// </summary>
		private Collection<bool> m_isCategorySynonymDictionarySearch;

		/// <summary>
		/// 選択した文書庫配列番号
		/// </summary>
		public int SelectedItemsIndex
		{
			get { return this.m_selectedItemsIndex; }
			set { m_selectedItemsIndex = value; }
		}

		/// <summary>
		/// 文書庫一覧
		/// </summary>
		public Collection<string> CabinetAddress
		{
			// The getters hand out the live collections, so adding or removing through only one of
			// them breaks the alignment by position.
			get
			{
				return this.m_cabinetAddress;
			}
		}

		/// <summary>
		/// 未使用インデックスの検索フラグ
		/// </summary>
		public Collection<bool> IsUnusedIndexSearch
		{
			get
			{
				return this.m_isUnusedIndexSearch;
			}
		}

		/// <summary>
		/// 未使用データベースの検索フラグ
		/// </summary>
		public Collection<bool> IsUnusedDataBaseSearch
		{
			get
			{
				return this.m_isUnusedDataBaseSearch;
			}
		}

		/// <summary>
		/// 項目名（内容）の検索フラグ
		/// </summary>
		public Collection<bool> IsCategoryContentsSearch
		{
			get
			{
				return this.m_isCategoryContentsSearch;
			}
		}

		/// <summary>
		/// 項目名（項目）の検索フラグ
		/// </summary>
		public Collection<bool> IsCategoryIndexSearch
		{
			get
			{
				return this.m_isCategoryIndexSearch;
			}
		}

		/// <summary>
		/// 項目名（辞書）の検索フラグ
		/// </summary>
		public Collection<bool> IsCategorySynonymDictionarySearch
		{
			get
			{
				return this.m_isCategorySynonymDictionarySearch;
			}
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtSearchCabinetInfo()
		{
			// Starts empty with no selection (-1).
			m_selectedItemsIndex = -1;
			m_cabinetAddress = new Collection<string>();
			m_isUnusedIndexSearch = new Collection<bool>();
			m_isUnusedDataBaseSearch = new Collection<bool>();
			m_isCategoryContentsSearch = new Collection<bool>();
			m_isCategoryIndexSearch = new Collection<bool>();
			m_isCategorySynonymDictionarySearch = new Collection<bool>();
		}

		/// <summary>
		/// 情報にあるかどうか
		/// </summary>
		public int Contain(string i_address)
		{
			// Returns the first position whose address equals the argument by case-sensitive
			// string comparison, or -1 when there is no match or the list is empty.
			int returnValue = -1;
			for (int i = 0; i < m_cabinetAddress.Count; i++)
			{
				if (true == m_cabinetAddress[i].Equals(i_address))
				{
					returnValue = i;
					break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// 情報をクリア
		/// </summary>
		public void Clear()
		{
			// Empties all six collections and clears the selection, leaving them aligned at length
			// zero.
			m_selectedItemsIndex = -1;
			m_cabinetAddress.Clear();
			m_isUnusedIndexSearch.Clear();
			m_isUnusedDataBaseSearch.Clear();
			m_isCategoryContentsSearch.Clear();
			m_isCategoryIndexSearch.Clear();
			m_isCategorySynonymDictionarySearch.Clear();
		}

		/// <summary>
		/// 検索情報を追加
		/// </summary>
		/// <param name="i_cabinetAddress">文書庫アドレス</param>
		/// <param name="i_isUnusedIndex">未使用インデックスの検索</param>
		/// <param name="i_isUnusedDataBase">未使用データベースの検索</param>
		/// <param name="i_isCategoryContents">項目名（内容）の検索</param>
		/// <param name="i_isCategoryIndex">項目名（項目）の検索</param>
		/// <param name="i_isCategorySynonymDictionary">項目名（辞書）の検索</param>
		/// <param name="i_isChangeSelectedIndex">添え字を変更するか</param>
		public void AddSearchCabinetInfo(
			string i_cabinetAddress,
			bool i_isUnusedIndex,
			bool i_isUnusedDataBase,
			bool i_isCategoryContents,
			bool i_isCategoryIndex,
			bool i_isCategorySynonymDictionary,
			bool i_isChangeSelectedIndex)
		{
			// Appends to every collection so that the new cabinet has the same position in each
			// one.
			m_cabinetAddress.Add(i_cabinetAddress);
			m_isUnusedIndexSearch.Add(i_isUnusedIndex);
			m_isUnusedDataBaseSearch.Add(i_isUnusedDataBase);
			m_isCategoryContentsSearch.Add(i_isCategoryContents);
			m_isCategoryIndexSearch.Add(i_isCategoryIndex);
			m_isCategorySynonymDictionarySearch.Add(i_isCategorySynonymDictionary);
			if (true == i_isChangeSelectedIndex)
			{
				// The new entry is the last one; for example, adding to two existing entries gives
				// positions 0 to 2 and selects 2.
				m_selectedItemsIndex = (m_isUnusedIndexSearch.Count - 1);
			}
		}
		
		/// <summary>
		/// 検索情報を削除
		/// </summary>
		/// <param name="i_deleteIndex">削除対象の添え字</param>
		public void DeleteSearchCabinetInfo(int i_deleteIndex)
		{
			// A position outside the current range is ignored, and nothing changes.
			if ((i_deleteIndex >= 0) && (i_deleteIndex < m_cabinetAddress.Count))
			{
				m_cabinetAddress.RemoveAt(i_deleteIndex);
				m_isUnusedIndexSearch.RemoveAt(i_deleteIndex);
				m_isUnusedDataBaseSearch.RemoveAt(i_deleteIndex);
				m_isCategoryContentsSearch.RemoveAt(i_deleteIndex);
				m_isCategoryIndexSearch.RemoveAt(i_deleteIndex);
				m_isCategorySynonymDictionarySearch.RemoveAt(i_deleteIndex);
				// Keeps the selection on the same cabinet: with selection 3, deleting 3 gives -1,
				// deleting 1 gives 2, and deleting 4 leaves it at 3.
				if (i_deleteIndex == m_selectedItemsIndex)
				{
					m_selectedItemsIndex = -1;
				}
				else if (i_deleteIndex < m_selectedItemsIndex)
				{
					m_selectedItemsIndex--;
				}
			}
		}
	}
}
