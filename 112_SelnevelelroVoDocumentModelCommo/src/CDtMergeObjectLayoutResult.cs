/*
 * Holds the outcome of a merged object-layout run as two page-index lists, one for modified pages
 * and one for blank pages. The lists are stored by reference and have private setters.
 */
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// オブジェクト配置情報取得結果クラス
    /// </summary>
    public class CDtMergeObjectLayoutResult
    {
        #region プロパティ

        /// <summary>
        /// ブランクページ
        /// </summary>
        public IList<int> BlankPages { get; private set; }

        /// <summary>
        /// 更新されたページ
        /// </summary>
        public IList<int> ModifiedPages { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtMergeObjectLayoutResult()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_modifiedPages">更新されたページ</param>
        /// <param name="i_blankPages">ブランクページ</param>
        public CDtMergeObjectLayoutResult(IList<int> i_modifiedPages, IList<int> i_blankPages)
        {
            // Listはシャローコピー
            ModifiedPages = i_modifiedPages;
            // Both lists are shared with the caller, not copied; the parameterless constructor
            // instead leaves both null.
            BlankPages = i_blankPages;
        }

        #endregion

        #region ログ用

        /// <summary> ToString </summary>
        /// <returns> ログ文字列 </returns>
        public override string ToString()
        {
            // The lists are printed through their ToString, so a list without an override shows
            // its type name rather than its page numbers.
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("ModifiedPages : ").Append(ModifiedPages);
            strBuilder.Append(" BlankPages : ").Append(BlankPages);

            return strBuilder.ToString();
        }

        #endregion
    }
}
