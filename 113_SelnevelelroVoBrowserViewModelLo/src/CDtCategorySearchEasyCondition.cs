/*
 * Holds the settings of a cabinet easy search: a maximum result count, the search word, and flags
 * for contents, index and synonym-dictionary search. ToSearchData turns them into a
 * CDtCategorySearchCondition, and ToDumpString writes them out as text after the base class's
 * common information. The base constructor takes the cabinet, ID, display name, location,
 * address-bar text and last-modified time. This class keeps only the easy-search values, and it
 * sets them once in the constructor with no setters.
 */
using System;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// キャビネットの簡易検索を管理するクラスを表します。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCategorySearchEasyCondition : CDtSearchAbstractCondition
    {
        /// <summary>　
        /// 検索する最大件数。
        /// </summary>
        private Int32 m_totalMaxCount;
        /// <summary>
        /// 本文検索を行うかの判定フラグ。
        /// </summary>
        private bool m_isContentsSearch;
        /// <summary>
        /// インデックス検索を行うかの判定フラグ。
        /// </summary>
        private bool m_isIndexSearch;
        /// <summary>
        /// 類語辞書を使用するかの判定フラグ。
        /// </summary>
        private bool m_isSynonymDictionary;
        /// <summary>
        /// 検索する文字列。
        /// </summary>
        private String m_searchWord;

        #region ISearchConditionData メンバ

        /// <summary>
        /// 検索条件を表すデータを取得します。
        /// </summary>
        [CLSCompliant(false)]
        public override CDtSearchCondition ToSearchData()
        {
            // A new condition object is built on each call. The argument order is count, word,
            // contents, index, synonym, which differs from the field declaration order.
            return new CDtCategorySearchCondition(this.m_totalMaxCount, this.m_searchWord, this.m_isContentsSearch, this.m_isIndexSearch, this.m_isSynonymDictionary);
        }

        #endregion

        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        /// <param name="i_cabinet">親の Cabinet オブジェクト。</param>
        /// <param name="i_id">ID。</param>
        /// <param name="i_searchConditionName">表示名。</param>
        /// <param name="i_location">ロケーション。</param>
        /// <param name="i_addressBar">アドレスバーに表示する文字列。</param>
        /// <param name="i_totalMaxCount">検索する最大件数。</param>
        /// <param name="i_isContentsSearch">本文検索を行うかの判定フラグ</param>
        /// <param name="i_isIndexSearch">インデックス検索を行うかの判定フラグ</param>
        /// <param name="i_isSynonymDictionary">類語辞書を使用するかの判定フラグ</param>
        /// <param name="i_searchWord">検索する文字列</param>
        [CLSCompliant(false)]
        public CDtCategorySearchEasyCondition(CDtCabinet i_cabinet, String i_id, String i_searchConditionName, String i_location, String i_addressBar, DateTime i_lastModifiedTime, Int32 i_totalMaxCount, bool i_isContentsSearch, bool i_isIndexSearch, bool i_isSynonymDictionary, String i_searchWord)
            : base(i_cabinet, i_id, i_searchConditionName, i_location, i_addressBar, i_lastModifiedTime)
        {
            // A null word is sent through CDtBrowserUtility.ValidateArgument, and its result
            // replaces the word; a non-null word is kept exactly as given.
            if (i_searchWord == null)
            {
                i_searchWord = CDtBrowserUtility.ValidateArgument<string>(i_searchWord, "i_searchWord");
            }

            // The count is stored without any range check, so zero or a negative value passes
            // through to the search condition unchanged.
            this.m_totalMaxCount = i_totalMaxCount;
            this.m_isContentsSearch = i_isContentsSearch;
            this.m_isIndexSearch = i_isIndexSearch;
            this.m_isSynonymDictionary = i_isSynonymDictionary;
            this.m_searchWord = i_searchWord;
        }

        /// <summary>
        /// ToString() の結果を文字列に出力します。
        /// </summary>
        public override string ToDumpString()
        {
            StringBuilder sbText = new StringBuilder();

            // The base class's common information comes first. This class's section follows,
            // between a header line and a dashed closing line.
            sbText.Append(ToDumpStringOfComInfo());
            sbText.Append("-----CDtCategorySearchEasyCondition-----");
            sbText.Append(Environment.NewLine);
            sbText.Append("TotalMaxCount:");
            // Each field is written as Name:value on its own line. Booleans appear as True or
            // False, so a count of 100 with contents search on gives "TotalMaxCount:100" followed
            // by "IsContentsSearch:True".
            sbText.Append(this.m_totalMaxCount);
            sbText.Append(Environment.NewLine);
            sbText.Append("IsContentsSearch:");
            sbText.Append(this.m_isContentsSearch);
            sbText.Append(Environment.NewLine);
            sbText.Append("IsIndexSearch:");
            sbText.Append(this.m_isIndexSearch);
            sbText.Append(Environment.NewLine);
            sbText.Append("IsSynonymDictionary:");
            sbText.Append(this.m_isSynonymDictionary);
            sbText.Append(Environment.NewLine);
            sbText.Append("SearchWord:");
            sbText.Append(this.m_searchWord);
            sbText.Append(Environment.NewLine);
            sbText.Append("--------------------------------");
            sbText.Append(Environment.NewLine);

            // Every line, including the closing dashes, ends with Environment.NewLine.
            return sbText.ToString();
        }
    }
}
