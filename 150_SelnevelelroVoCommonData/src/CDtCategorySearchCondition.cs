using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>カテゴリ検索条件を表すクラスです。
	/// </para>
	/// </summary>
	public class CDtCategorySearchCondition : CDtSearchCondition
	{
		/// <summary>
		/// Created in the parameterless constructor and never replaced, so SearchItemPropertyList
		/// is never null. The argument constructor chains to it first.
		/// </summary>
		private System.Collections.Generic.IList<CDtItemProperty> m_searchItemPropertyList;

		/// <summary>
		/// <para>取得するファイル総最大件数です。
		/// </para>
		/// </summary>
		public int TotalMaxCount
		{
			get;
			set;
		}

		public System.Collections.Generic.IList<CDtItemProperty> SearchItemPropertyList
		{
			get
			{
				return this.m_searchItemPropertyList;
			}
		}

		/// <summary>
		/// Starts as an empty string. The argument constructor stores whatever it is given, null
		/// included.
		/// </summary>
		public string SearchWord
		{
			get;
			set;
		}

		/// <summary>
		/// <para>本文を検索対象にする時はtrueを返します。
		/// </para>
		/// </summary>
		public bool IsContentsSearch
		{
			// IsContentsSearch, IsIndexSearch and IsUseSynonymDictionary are independent flags,
			// all false after the parameterless constructor.
			get;
			set;
		}

		/// <summary>
		/// <para>インデックスを検索対象にする時はtrueを返します。
		/// </para>
		/// </summary>
		public bool IsIndexSearch
		{
			get;
			set;
		}

		/// <summary>
		/// <para>類義語辞書を使用する時はtrueを返します。
		/// </para>
		/// </summary>
		public bool IsUseSynonymDictionary
		{
			get;
			set;
		}

		/// <summary>
		/// <para>コンストラクタ CDtCategorySearchConditionです。
		/// </para>
		/// </summary>
		public CDtCategorySearchCondition()
			: base()
		{
			//総最大取得件数
			this.TotalMaxCount = 0;
			//カテゴリ検索属性値群
			this.m_searchItemPropertyList = new System.Collections.Generic.List<CDtItemProperty>();
			//検索ワード
			this.SearchWord = string.Empty;
			//本文検索対象？
			this.IsContentsSearch = false;
			//インデックス検索対象？
			this.IsIndexSearch = false;
			//類義語辞書使用？
			this.IsUseSynonymDictionary = false;
		}

		/// <summary>
		/// <para>引数付きでコンストラクタ CDtCategorySearchConditionを実行します。
		/// </para>
		/// </summary>
		/// <param name="i_totalMaxCount">
		/// <para>取得するファイル総最大件数。
		/// </para>
		/// </param>
		/// <param name="i_searchWord">
		/// <para>検索ワード
		/// </para>
		/// </param>
		/// <param name="i_isContentsSearch">
		/// <para>本文を検索対象にする時はtrue。
		/// </para>
		/// </param>
		/// <param name="i_isIndexSearch">
		/// <para>インデックスを検索対象にする時はtrue。
		/// </para>
		/// </param>
		/// <param name="i_isUseSynonymDictionary">
		/// <para>類義語辞書を使用する時はtrue。
		/// </para>
		/// </param>
		public CDtCategorySearchCondition(int i_totalMaxCount, string i_searchWord, bool i_isContentsSearch, bool i_isIndexSearch, bool i_isUseSynonymDictionary)
			: this()
		{
			//総最大取得件数
			this.TotalMaxCount = i_totalMaxCount;
			//検索ワード
			this.SearchWord = i_searchWord;
			//本文検索対象？
			this.IsContentsSearch = i_isContentsSearch;
			//インデックス検索対象？
			this.IsIndexSearch = i_isIndexSearch;
			//類義語辞書使用？
			this.IsUseSynonymDictionary = i_isUseSynonymDictionary;
		}

		/// <summary>
		/// <para>SearchItemPropertyListにデータを追加するメソッドです。（追加値はCDtItemPropertyのValueのみを参照します。）
		/// </para>
		/// </summary>
		/// <param name="i_itemProperty">
		/// <para>追加先です。（nullの場合はInvalidOperationExceptionがスローされます。）
		/// </para>
		/// </param>
		public void Add(CDtItemProperty i_itemProperty)
		{
			// A null argument throws InvalidOperationException rather than ArgumentNullException.
			if (i_itemProperty == null)
			{
				throw new System.InvalidOperationException("ItemProperty is null.");
			}

			// Same rule as CDtCategoryRecycleBinItem.Add: the entry stored is the object returned
			// by CloneExceptValue, with Value assigned afterwards.
			CDtItemProperty p_itemProperty = i_itemProperty.CloneExceptValue();
			p_itemProperty.Value = i_itemProperty.Value;
			this.m_searchItemPropertyList.Add(p_itemProperty);
		}
	}
}
