using System.Collections.Generic;
using System.Drawing;


namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// Importable Page Sizes は PDF,Application,Image 取込file のページサイズ取得結果
    ///   情報を持ちます
    /// </summary>
    public class CDtImportablePageSizesResult
    {
        #region fields
        /// <summary>
        /// Both lists are kept exactly as passed, without a copy. Later changes to the caller's
        /// lists show through here, and null stays null.
        /// </summary>
        private IList<Size> _importablePageList;

        private IList<int> _excludedPages;

        #endregion fields

        #region properties

        /// <summary>
        /// Read Only
        /// 現バージョンで許容されているページサイズリストを返します
        /// 
        /// 千鳥画像は以下の順番のみを返す
        /// ページサイズの大きいほうが幅
        /// (640X480,480X640,640X850,840X640など)
        /// </summary>
        public IList<Size> ImportablePageList
        {
            get
            {
                return _importablePageList;
            }
        }


        /// <summary>
        /// Read Only
        /// 現バージョンで許容しない（非対応暗号化／オーバサイズ）を除く
        ///  Imageファイルのページを返す
        ///   対象ページ無し：ゼロサイズのDicttionary
        /// </summary>
        public IList<int> ExcludedPages
        {
            get
            {
                // Returns the stored list as is, which may be null; nothing here replaces null
                // with an empty list.
                return _excludedPages;
            }
        }

        #endregion properties


        #region constructors
        /// <summary>
        /// Leaves both lists null.
        /// </summary>
        private CDtImportablePageSizesResult() :
            this(null, null)
        {
            // No code
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_importablePageList"></param>
        /// <param name="i_excludedPages"></param>
        public CDtImportablePageSizesResult(
            IList<System.Drawing.Size> i_importablePageList,
            IList<int> i_excludedPages
            )
        {
            this._importablePageList = i_importablePageList;
            this._excludedPages = i_excludedPages;
        }

        #endregion constructors
    }
}
