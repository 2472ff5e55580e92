/*
 * Splits a free-text keyword string on ASCII and ideographic spaces into non-empty words, and
 * turns them into a full-text condition in which every word must be contained. ToDumpString lists
 * the words with their indexes after the shared base information.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    [CLSCompliant(false)]
    public class CDtSearchEasyCondition : CDtSearchAbstractCondition
    {
        /// <summary>
        /// Non-empty keywords in input order. The array is set once by the constructor and may be
        /// empty.
        /// </summary>
        private string[] m_keyWord;

        [CLSCompliant(false)]
        public CDtSearchEasyCondition(
            CDtCabinet i_cabinet,
            string i_id,
            string i_searchConditionName,
            string i_location,
            string i_addressBar,
            DateTime i_lastModifiedTime,
            string i_keyWord)
            : base(i_cabinet, i_id, i_searchConditionName, i_location, i_addressBar, i_lastModifiedTime)
        { 
            if (i_keyWord == null)
            {
                i_keyWord = CDtBrowserUtility.ValidateArgument<string>(i_keyWord, "i_keyWord");
            }
            // Splits on both the ASCII space and the ideographic space U+3000. Consecutive
            // separators give empty pieces, which the loop drops. Example: "red  blue" splits into
            // red, an empty piece and blue, and keeps red and blue.
            Char[] delimiter = { ' ', '\u3000' };
            string[] keyWords = i_keyWord.Split(delimiter);
            Collection<string> keyWordsColl = new Collection<string>();
            for (int i = 0; i < keyWords.Length; i++)
            {
                if (!String.IsNullOrEmpty(keyWords[i]))
                {
                    keyWordsColl.Add(keyWords[i]);
                }
            }
            // The array is sized to the kept words, so input of only spaces leaves it empty.
            m_keyWord = new string[keyWordsColl.Count];
            keyWordsColl.CopyTo(m_keyWord, 0);
        }

        /// <summary>
        /// Returns the internal array itself, so changing its elements changes what ToSearchData
        /// searches for.
        /// </summary>
        public string[] getKeyWord()
        {
            return m_keyWord;
        }

        #region IDtSearchCondition メンバ

        /// <summary>
        /// Converts to the CDtSearchCondition whic is 
        /// parameter of DMS Document Management's Method.
        /// </summary>
        /// <returns>The CDtSearchCondition which is 
        /// parameter of DMS Document Management's Method.
        /// </returns>
        [CLSCompliant(false)]
        public override CDtSearchCondition ToSearchData()
        {
            CDtSearchCondition searchCondition = new CDtSearchCondition();
            CDtItemProperty property = Cabinet.FullTextSearchConditonPiece;
            // Each keyword becomes a Contains clause on the cabinet's full-text property, joined
            // with And, so every word must match. With no keywords, no clause is added.
            for (int i = 0; i < m_keyWord.Length; i++)
            {
                if (i != 0)
                {
                    searchCondition = searchCondition.And;
                }
                searchCondition = searchCondition.Add(property, m_keyWord[i],
                    DtSearchOperator.Contains);
            }

            return searchCondition;
        }

        /// <summary>
        /// Dumps search conditions of this class.
        /// </summary>
        /// <returns>The dumped search condition.</returns>
        public override string ToDumpString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ToDumpStringOfComInfo());
            sb.Append("-----CDtSearchEasyCondition-----");
            sb.Append(Environment.NewLine);
            for (int i = 0; i < m_keyWord.Length; i++)
            {
                sb.Append("KEY WORD[");
                sb.Append(i);
                sb.Append("]:");
                sb.Append(m_keyWord[i]);
                sb.Append(Environment.NewLine);
            }
            sb.Append("--------------------------------");
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        #endregion
    }
}
