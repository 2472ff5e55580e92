/*
 * Collects the options of one text search: the word to find, the search direction, the search mode
 * and option enums, and whether case must match. The members are plain fields behind getters and
 * setters with no validation. A new instance therefore has a null word, the enums' default values
 * and IsCaseSensitive false until set.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 検索条件クラス
    /// </summary>
    public class PdfSearchData
    {
        #region private members

        /// <summary>
        /// 検索ワード
        /// </summary>
        private string searchedWord;

        /// <summary>
        /// 検索方法
        /// </summary>
        private PdfSearchDirection searchDirection;

        /// <summary>
        /// 検索モード
        /// </summary>
        private DtSearchMode searchMode;

        /// <summary>
        /// 検索オプション
        /// </summary>
        private DtSearchOption searchOption;

        /// <summary>
        /// 大文字・小文字を区別して検索するか
        /// </summary>
        private bool isCaseSensitive;
        #endregion private members

        #region public methods

        /// <summary>
        /// 検索ワード
        /// </summary>
        public string SearchedWord
        {
            get{ return searchedWord; }

            // Any string is accepted, including null or empty; nothing here trims or checks it.
            set{ searchedWord = value; }
        }

        /// <summary>
        /// 検索方法
        /// </summary>
        public PdfSearchDirection SearchDirection
        {
            get{ return searchDirection; }

            set{ searchDirection = value; }
        }

        /// <summary>
        /// 検索モード
        /// </summary>
        public DtSearchMode SearchMode
        {
            get{ return searchMode; }

            set{ searchMode = value; }
        }

        /// <summary>
        /// 検索オプション
        /// </summary>
        public DtSearchOption SearchOption
        {
            get{ return searchOption; }

            set{ searchOption = value; }
        }

        /// <summary>
        /// 大文字・小文字を区別して検索するか
        /// </summary>
        public bool IsCaseSensitive
        {
            get{ return isCaseSensitive; }

            // Only the flag is stored; no case folding happens in this class.
            set{ isCaseSensitive = value; }
        }
        #endregion public methods
    }
}
