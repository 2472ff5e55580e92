/*
 * Argument holders passed to progress-reporting and merge code. UpdateProgressCallBackArgs carries
 * a single page index. SophMergeArgs bundles a progress callback, target and skipped page arrays,
 * and header/footer settings, and sorts both arrays ascending when it is constructed. The getters
 * return the stored array instances themselves, not copies.
 */
using System;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Callback 戻り値クラス
    /// </summary>
    public class UpdateProgressCallBackArgs
    {
        private Int32 m_pageIndex;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_pageIndex">対象インデックス</param>
        public UpdateProgressCallBackArgs(Int32 i_pageIndex)
        {
            // Stored as given. No range check is applied.
            m_pageIndex = i_pageIndex;
        }

        /// <summary>
        /// 対象インデックスです。
        /// </summary>
        public Int32 PageIndex
        {
            get
            {
                return m_pageIndex;
            }
        }
    }

    /// <summary>
    /// 処理の中止、および、結果の戻り値を定義
    /// </summary>
    public class SophMergeArgs
    {
        private UpdateProgressCallBack m_notifyToCommand;
        private Int32[] m_targetPages;
        private Int32[] m_skippedPages;
        private CDtHFSettings m_hfSettings;

        public SophMergeArgs(UpdateProgressCallBack notifyToCommand, Int32[] i_targetPages, Int32[] i_skippedPages, CDtHFSettings i_hfSettings)
        {
            m_notifyToCommand = notifyToCommand;
            m_targetPages = i_targetPages;
            m_skippedPages = i_skippedPages;
            m_hfSettings = i_hfSettings;

            // Array.Sort works in place, so the caller's own arrays are reordered too, e.g.
            // [5,2,9] becomes [2,5,9]. A null array makes Array.Sort throw ArgumentNullException.
            Array.Sort(m_targetPages);//Nativeのロジックで先の番号から増える仕様なので、ソートする。
            Array.Sort(m_skippedPages);//Nativeのロジックで先の番号から増える仕様なので、ソートする。
        }

        public UpdateProgressCallBack CallBack()
        {
            // Returns the callback exactly as supplied, which may be null.
            return this.m_notifyToCommand;
        }

        /// <summary>
        /// 処理すべき対象のページ
        /// </summary>
        /// <returns></returns>
        public Int32[] GetTargetPages()
        {
            // Returns the same sorted array instance, so changes made by a caller are seen by
            // every other holder of this object.
            return this.m_targetPages;
        }

        /// <summary>
        /// スキップすべきページ
        /// </summary>
        /// <returns></returns>
        public Int32[] GetSkippedPages()
        {
            return this.m_skippedPages;
        }

        /// <summary>
        /// Header and footer setting
        /// </summary>
        public CDtHFSettings HFSettings
        {
            get
            {
                return this.m_hfSettings;
            }
        }
    }
}
