/*
 * Swaps the run of contents pages that starts at a fixed position for another set of pages, given
 * by document page number, and back again. Redo removes as many pages as the before list holds and
 * inserts the after list; Undo does the reverse. Both go through updatePages, which first records
 * the whole page order so it can rebuild the document on failure. The public static
 * MakeChangeEventArgs turns the old run and the new page count into Update, Delete and Add
 * entries.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// 目次台紙ページの差し替えクラス
    /// </summary>
    public class CDtUpdatePagesForContentsPDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        /// <summary>
        /// AccessPDFオブジェクト
        /// </summary>
        private CDtAccessPDF m_accessPDF = null;

        /// <summary>
        /// 変更前の目次台紙ページ番号リスト
        /// </summary>
        private IList<int> m_beforeContentsPageNumberList = null;

        /// <summary>
        /// 変更後の目次台紙ページ番号リスト
        /// </summary>
        private IList<int> m_afterContentsPageNumberList = null;

        /// <summary>
        /// 挿入したコンテンツページ位置
        /// </summary>
        private int m_insertContentsPageIndex = -1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_accessPDF">AccessPDFオブジェクト</param>
        /// <param name="i_insertContentsPageIndex">ページを挿入するページインデックス</param>
        /// <param name="i_beforeContentsPageNumberList">変更前の目次台紙ページ番号リスト</param>
        /// <param name="i_afterContentsPageNumberList">変更後の目次台紙ページ番号リスト</param>
        public CDtUpdatePagesForContentsPDFUndoRedoCommand(CDtAccessPDF i_accessPDF, int i_insertContentsPageIndex,
            IList<int> i_beforeContentsPageNumberList, IList<int> i_afterContentsPageNumberList)
        {
            if (i_accessPDF == null)
            {
                throw new ArgumentNullException("i_accessPDF");
            }
            if (i_beforeContentsPageNumberList == null)
            {
                throw new ArgumentNullException("i_beforeContentsPageNumberList");
            }
            if (i_afterContentsPageNumberList == null)
            {
                throw new ArgumentNullException("i_afterContentsPageNumberList");
            }

            // ページ数を取得
            int pageCount = i_accessPDF.GetPageCount();

            // The position may equal the page count, meaning after the last page; it is checked
            // against the page count only here, at construction.
            if ((i_insertContentsPageIndex < 0) || (pageCount < i_insertContentsPageIndex))
            {
                throw new ArgumentOutOfRangeException(
                    "i_insertContentsPageIndex",
                    "挿入ページ位置が範囲外の値です");
            }

            this.m_accessPDF = i_accessPDF;
            this.m_insertContentsPageIndex = i_insertContentsPageIndex;
            // Both lists are copied, so later changes by the caller do not alter what Undo and
            // Redo apply.
            this.m_beforeContentsPageNumberList = new List<int>(i_beforeContentsPageNumberList);
            this.m_afterContentsPageNumberList = new List<int>(i_afterContentsPageNumberList);
        }

        /// <summary>
        /// Undo実行
        /// </summary>
        /// <returns>ページ変更情報</returns>
        public CDtChangeEventArgs Undo()
        {
            // Deletes as many pages as the after list holds and inserts the before list; only the
            // count of the delete list is used, not its numbers.
            return this.updatePages(this.m_afterContentsPageNumberList, this.m_beforeContentsPageNumberList);
        }

        /// <summary>
        /// Redo実行
        /// </summary>
        /// <returns>ページ変更情報</returns>
        public CDtChangeEventArgs Redo()
        {
            return this.updatePages(this.m_beforeContentsPageNumberList, this.m_afterContentsPageNumberList);
        }

        /// <summary>
        /// <para>「CDtChangeEventArgs」作成</para>
        /// </summary>
        /// <param name="i_sortedtargetContentsPageList">対象の目次台紙ページ位置リスト（昇順）</param>
        /// <param name="i_newContentsPageCount">目次台紙ページ数</param>
        public static CDtChangeEventArgs MakeChangeEventArgs(IList<int> i_sortedtargetContentsPageList, int i_newContentsPageCount)
        {
            CDtChangeEventArgs e = null;

            if (i_sortedtargetContentsPageList == null)
            {
                throw new ArgumentNullException("i_sortedtargetContentsPageList");
            }

            e = new CDtChangeEventArgs();
            e.PageSettingsList = new List<CDtPageChangeSettings>();

            int deleteContentsPageCount = i_sortedtargetContentsPageList.Count;
            // Only the first entry is read, and the list needs at least one entry. Old positions
            // are taken as a contiguous run counting up from it.
            int currentOldIndex = i_sortedtargetContentsPageList[0];

            // Old positions that still have a new page become Update in place, and the rest become
            // Delete. For the old run 3, 4, 5 and two new pages, the entries are Update 3, Update
            // 4, Delete 5.
            for (int i = 0; i < deleteContentsPageCount; i++)
            {
                // 削除処理
                CDtPageChangeSettings setting = new CDtPageChangeSettings();
                setting.OldPageIndex = currentOldIndex;

                if (i < i_newContentsPageCount)
                {
                    setting.Kind = CDtPageChangeSettings.DtKind.Update;
                    setting.NewPageIndex = setting.OldPageIndex;
                }
                else
                {
                    setting.Kind = CDtPageChangeSettings.DtKind.Delete;
                    setting.NewPageIndex = -1;
                }

                e.PageSettingsList.Add(setting);

                //次のページ
                ++currentOldIndex;
            }

            // Extra new pages become Add entries continuing the run. For the old run 3 alone and
            // three new pages, the entries are Update 3, Add 4, Add 5.
            if (deleteContentsPageCount < i_newContentsPageCount)
            {
                for (int i = deleteContentsPageCount; i < i_newContentsPageCount; i++)
                {
                    // 挿入処理
                    CDtPageChangeSettings setting = new CDtPageChangeSettings();
                    setting.Kind = CDtPageChangeSettings.DtKind.Add;
                    setting.OldPageIndex = -1;
                    setting.NewPageIndex = currentOldIndex;

                    e.PageSettingsList.Add(setting);

                    ++currentOldIndex;
                }
            }

            return e;
        }

        /// <summary>
        /// 目次台紙ページを更新
        /// </summary>
        /// <param name="i_deleteContentsPageNumberList">削除する目次台紙ページ番号リスト</param>
        /// <param name="i_addContentsPageNumberList">追加する目次台紙ページ番号リスト</param>
        /// <returns>ページ変更情報</returns>
        private CDtChangeEventArgs updatePages(IList<int> i_deleteContentsPageNumberList, IList<int> i_addContentsPageNumberList)
        {
            CDtChangeEventArgs e = null;
            IList<int> beforeDocumentPageNumberList = null;

            // エラー時ロールバック用に変更前のページ番号リストを作成する
            try
            {
                // 変更前のページ番号リストを作成
                beforeDocumentPageNumberList = new List<int>();
                // Records every current page's document number, giving the full order to rebuild
                // from on failure.
                for (int i = 0; i < this.m_accessPDF.GetPageCount(); i++)
                {
                    int docPageNumber = this.m_accessPDF.ConvertToDocumentNumber(i);
                    beforeDocumentPageNumberList.Add(docPageNumber);
                }

                // 変更されたページのリスト
                IList<int> sortedtargetContentsPageList = new List<int>();

                // 目次台紙の削除
                int deleteContentsPageCount = i_deleteContentsPageNumberList.Count;

                for (int i = 0; i < deleteContentsPageCount; i++)
                {
                    // Deleting at the same position each time removes a contiguous run, since each
                    // deletion moves the next page into that position; the run's old positions are
                    // recorded for the event.
                    this.m_accessPDF.DeletePage(this.m_insertContentsPageIndex);
                    sortedtargetContentsPageList.Add(this.m_insertContentsPageIndex + i);
                }

                // 目次台紙の挿入
                int addContentsPageCount = i_addContentsPageNumberList.Count;

                for (int i = 0; i < addContentsPageCount; i++)
                {
                    // New pages go in ascending from the start position, so they keep the order of
                    // the list.
                    this.m_accessPDF.InsertPage(this.m_insertContentsPageIndex + i, i_addContentsPageNumberList[i]);
                }

                // イベントパラメータを作る
                e = MakeChangeEventArgs(sortedtargetContentsPageList, addContentsPageCount);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged before any rollback is attempted.
                CDtDefines.LOGGER.LogErrorException(ex);

                try
                {
                    if (beforeDocumentPageNumberList != null)
                    {
                        // 最終ページから削除していく
                        for (int i = (this.m_accessPDF.GetPageCount() - 1); i >= 0; i--)
                        {
                            // Rollback empties the document from the last page backward and then
                            // inserts every recorded document number again in its old order. This
                            // restores the recorded order however far the update got.
                            this.m_accessPDF.DeletePage(i);
                        }

                        // 0ページ目から昇順で挿入する
                        for (int i = 0; i < beforeDocumentPageNumberList.Count; i++)
                        {
                            this.m_accessPDF.InsertPage(i, beforeDocumentPageNumberList[i]);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Any failure in this rebuild other than out-of-memory is reported as a new
                    // CDtRestoreImpossibleException.
                    throw new Common.Exceptions.CDtRestoreImpossibleException("DPM", 999);
                }

                // After a successful rebuild, the original exception is rethrown.
                throw;
            }

            return e;
        }
    }
}
