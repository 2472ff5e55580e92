using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// This class keeps the pgKey and the search result items.
    /// </summary>
    public class CDtSearchResultItem
    {
        /// <summary>
        /// Null when DoSearch had no values to search for. Otherwise it is the list the cabinet
        /// search returned.
        /// </summary>
        private IList<CDtItem> m_searchResult;

        /// <summary>
        /// Empty in the no-values case. Otherwise it is the key as left by the cabinet search.
        /// </summary>
        private string m_pgKey;

        /// <summary>
        /// Gets the result items.
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtItem> SearchResult
        {
            get
            {
                return m_searchResult;
            }
        }

        /// <summary>
        /// Gets the
        /// 検索結果多数時、残りの検索結果を取りに行くためのキー値。.
        /// </summary>
        public string PgKey
        {
            get
            {
                return m_pgKey;
            }
        }

        /// <summary>
        /// Constructs a CDtSearchResultItem object.
        /// </summary>
        /// <param name="i_searchResult">Item.</param>
        /// <param name="i_pgKey">pG key.</param>
        [CLSCompliant(false)]
        public CDtSearchResultItem(
            IList<CDtItem> i_searchResult,
            string i_pgKey)
        {
            this.m_searchResult = i_searchResult;
            this.m_pgKey = i_pgKey;
        }
    }
}
