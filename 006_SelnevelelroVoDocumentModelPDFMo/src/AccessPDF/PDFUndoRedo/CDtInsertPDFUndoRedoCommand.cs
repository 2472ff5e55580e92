/*
 * Undoes and redoes inserting a set of pages, given by document page number, as one block at a
 * single position of the PDF held by CDtAccessPDF. The constructor keeps the numbers sorted
 * ascending. Redo inserts them highest first at the same position, and Undo looks up each number's
 * current position and deletes it, highest number first. Each call returns Add or Delete entries.
 * On failure, each call tries to reverse the pages it already changed before rethrowing, and
 * throws CDtRestoreImpossibleException if that reversal fails.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// 挿入用Undo/Redoクラス
    /// </summary>
    internal class CDtInsertPDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        /// <summary>
        /// 文書の追加対象ページ番号リスト
        /// </summary>
        private List<int> m_insertPDFPageNumberList = null;

        /// <summary>
        /// AccessPDFクラス
        /// </summary>
        private CDtAccessPDF m_accessPDF = null;

        /// <summary>
        /// 文書内の挿入位置番号
        /// </summary>
        private int m_insertPageIndex = -1;

        /// <summary>
        /// デフォルトコンストラクタ（使用不可）
        /// </summary>
        private CDtInsertPDFUndoRedoCommand()
        {
        }

        /// <summary>
        /// 通常のコンストラクタ
        /// </summary>
        /// <param name="i_insertPDFPageNumberList">挿入対象のページ番号リスト</param>
        /// <param name="i_insertPageIndex">文書内のページの挿入位置番号</param>
        /// <param name="i_accessPDF">AccessPDFインスタンス</param>
        public CDtInsertPDFUndoRedoCommand(IList<int> i_insertPDFPageNumberList, int i_insertPageIndex, CDtAccessPDF i_accessPDF)
        {
            if (i_insertPDFPageNumberList == null)
            {
                throw new ArgumentNullException("i_insertPDFPageNumberList");
            }
            // -1 is let through along with every non-negative position; anything lower is
            // rejected.
            if (i_insertPageIndex < -1)
            {
                throw new ArgumentException("i_insertPageIndexが不正な値です", "i_insertPageIndex");
            }
            if (i_accessPDF == null)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // リストは複製（一応）
            this.m_insertPDFPageNumberList = new List<int>(i_insertPDFPageNumberList);
            // Undo and Redo both walk this list from its end, relying on the ascending order.
            this.m_insertPDFPageNumberList.Sort(); // 一応、ページ番号で昇順ソート
            this.m_insertPageIndex = i_insertPageIndex;
            this.m_accessPDF = i_accessPDF;
        }

        /// <summary>
        /// Undo実行
        /// </summary>
        /// <returns>ページ変更情報</returns>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs e = null;
            // ロールバック用
            List<int> deletedPageIndexList = null;
            List<int> deletedPageNumberIndexList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                e = new CDtChangeEventArgs();
                e.PageSettingsList = new List<CDtPageChangeSettings>();
                // ロールバック用
                deletedPageIndexList = new List<int>();
                deletedPageNumberIndexList = new List<int>();

                // Each number's position is looked up right before its deletion, so deletions made
                // earlier in this loop are already taken into account.
                for (int i = this.m_insertPDFPageNumberList.Count - 1; 0 <= i; i--)
                {
                    // 挿入したページ番号からPDF文書内のページ位置を特定
                    int documentNumber = this.m_insertPDFPageNumberList[i];
                    int deletePageIndex = this.m_accessPDF.ConvertToPageIndex(documentNumber);
                    this.m_accessPDF.DeletePage(deletePageIndex);
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = CDtPageChangeSettings.DtKind.Delete;
                    pageSettings.OldPageIndex = deletePageIndex;
                    pageSettings.NewPageIndex = -1;
                    // Entries go to the front, so the list ends up in the reverse of the deletion
                    // order.
                    e.PageSettingsList.Insert(0, pageSettings);

                    // ロールバック想定用
                    deletedPageIndexList.Add(deletePageIndex);
                    deletedPageNumberIndexList.Add(documentNumber);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // 復元に失敗したら復元不可能エラーにする
                try
                {
                    if ((deletedPageIndexList != null) && (0 < deletedPageIndexList.Count))
                    {
                        // Pages are inserted again in reverse deletion order, each at the position
                        // it had when deleted, which rebuilds the earlier layout step by step.
                        for (int i = deletedPageIndexList.Count - 1; 0 <= i; i--)
                        {
                            int deletedIndex = deletedPageIndexList[i];
                            int deletedNumberIndex = deletedPageNumberIndexList[i];
                            this.m_accessPDF.InsertPage(deletedIndex, deletedNumberIndex);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (CDtRestoreImpossibleException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                // After a successful rollback, the original exception is rethrown.
                throw;
            }

            return e;
        }

        /// <summary>
        /// Redo実行
        /// </summary>
        /// <returns>ページ変更情報</returns>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs e = null;
            // ロールバック用
            List<int> insertPageIndexList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                e = new CDtChangeEventArgs();
                e.PageSettingsList = new List<CDtPageChangeSettings>();
                // ロールバック用
                insertPageIndexList = new List<int>();
                // Every page goes in at the same position and pushes the earlier ones back, so
                // inserting the highest number first leaves the block ascending. Numbers 10, 11
                // and 12 inserted at position 4 end up as 10 at 4, 11 at 5 and 12 at 6.
                for (int i = this.m_insertPDFPageNumberList.Count - 1; 0 <= i; i--)
                {
                    // 挿入するページ番号を取得
                    int documentNumber = this.m_insertPDFPageNumberList[i];
                    this.m_accessPDF.InsertPage(this.m_insertPageIndex, documentNumber);
                    // ロールバック用に格納
                    int insertedIndex = this.m_insertPageIndex + insertPageIndexList.Count;
                    // After k insertions the block fills positions m_insertPageIndex to
                    // m_insertPageIndex + k - 1, so the recorded positions cover exactly the pages
                    // inserted so far; DeletePages removes them on rollback.
                    insertPageIndexList.Add(insertedIndex);

                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                    pageSettings.OldPageIndex = -1;
                    // m_insertPageIndex + i is this number's final position, as in the example
                    // above, and inserting at the front makes the entries run in ascending
                    // position.
                    pageSettings.NewPageIndex = this.m_insertPageIndex + i;
                    e.PageSettingsList.Insert(0, pageSettings);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // 復元に失敗したら復元不可能エラーにする
                try
                {
                    if ((insertPageIndexList != null) && (0 < insertPageIndexList.Count))
                    {
                        this.m_accessPDF.DeletePages(insertPageIndexList);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (CDtRestoreImpossibleException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                // After a successful rollback, the original exception is rethrown.
                throw;
            }

            return e;
        }
    }
}
