/*
 * Undoes and redoes a deletion of pages from the PDF held by CDtAccessPDF. The deleted pages are
 * given as pairs of page position and document page number. The constructor keeps its own list of
 * the pairs in descending order. Redo walks that list front to back, deleting each position, and
 * Undo walks it back to front, inserting each document number again at its position, so positions
 * stay valid while the page count changes. Both return page change entries and, on failure, try to
 * put back the pages already touched before rethrowing; if that rollback fails, a
 * CDtRestoreImpossibleException is thrown instead.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// 削除用Undo/Redoクラス
    /// </summary>
    internal class CDtDeletePDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        /// <summary>
        /// 整列済みの削除ページ番号リスト（降順）
        /// </summary>
        private List<CDtNumberIndexPair> m_undoRedoDeleteNumberPairList = null;

        /// <summary>
        /// AccessPDFクラス
        /// </summary>
        private CDtAccessPDF m_accessPDF = null;

        /// <summary>
        /// デフォルトコンストラクタ（使用不可）
        /// </summary>
        private CDtDeletePDFUndoRedoCommand()
        {
        }

        /// <summary>
        /// 通常のコンストラクタ
        /// </summary>
        /// <param name="i_undoRedoDeleteNumberPairList">Page番号と文書内番号のペアのリスト（順不同でOK）</param>
        /// <param name="i_accessPDF">AccessPDFインスタンス</param>
        internal CDtDeletePDFUndoRedoCommand(IList<CDtNumberIndexPair> i_undoRedoDeleteNumberPairList, CDtAccessPDF i_accessPDF)
        {
            if (i_undoRedoDeleteNumberPairList == null)
            {
                throw new ArgumentNullException("i_undoRedoDeleteNumberPairList");
            }
            if (i_accessPDF == null)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // 渡されたリストの中に削除ページ番号のペアが複数存在する場合も想定し、実際の削除操作時にIndex順が崩れないよう、Indexで降順ソートしたリストを作っておく
            // リストは複製（一応）
            this.m_undoRedoDeleteNumberPairList = new List<CDtNumberIndexPair>();
            foreach (CDtNumberIndexPair i_undoRedoDeleteNumberPair in i_undoRedoDeleteNumberPairList)
            {
                this.m_undoRedoDeleteNumberPairList.Add(i_undoRedoDeleteNumberPair.Clone());
            }
            // Sort uses the pair type's own comparison, and Reverse turns that ascending order
            // into descending; Undo and Redo both rely on this descending order.
            this.m_undoRedoDeleteNumberPairList.Sort();
            this.m_undoRedoDeleteNumberPairList.Reverse();

            this.m_accessPDF = i_accessPDF;
        }

        /// <summary>
        /// Undo実行
        /// </summary>
        /// <returns>ページ変更情報</returns>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs e = null;
            // エラー時ロールバック用
            List<int> insertPageIndexList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                List<CDtPageChangeSettings> pageSettingsList = new List<CDtPageChangeSettings>();
                e = new CDtChangeEventArgs();
                // エラー時ロールバック用
                insertPageIndexList = new List<int>();

                // Walking from the end visits the lowest positions first, so each insertion lands
                // at its recorded place. For deleted positions 2 and 5, inserting at 2 first
                // pushes the later pages back by one, and inserting at 5 then puts that page
                // exactly where it was before the deletion.
                for (int i = this.m_undoRedoDeleteNumberPairList.Count - 1; 0 <= i; i--)
                {
                    // 削除する場所番号を取得
                    int insertPageIndex = this.m_undoRedoDeleteNumberPairList[i].PageIndex;
                    int documentPageNumber = this.m_undoRedoDeleteNumberPairList[i].DocumentNumber;
                    // 削除場所に以前の番号に相当するPDF番号を挿入
                    this.m_accessPDF.InsertPage(insertPageIndex, documentPageNumber);

                    // エラー時ロールバック想定として、PDF挿入したページIndexを登録
                    insertPageIndexList.Add(insertPageIndex);

                    // ページ変更の情報
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                    // -1 marks that the page had no position before this step.
                    pageSettings.OldPageIndex = -1;
                    pageSettings.NewPageIndex = insertPageIndex;
                    pageSettingsList.Add(pageSettings);
                }
                e.PageSettingsList = pageSettingsList;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed straight up, with no attempt at rollback.
                throw;
            }
            catch (Exception)
            {
                // 復元に失敗したら復元不可能エラーにする
                try
                {
                    // rollback : undoで挿入したページを復帰場所から削除する
                    if ((insertPageIndexList != null) && (0 < insertPageIndexList.Count))
                    {
                        // Removes every page this Undo has inserted so far, using the recorded
                        // positions; if the first insertion failed, the list is empty and nothing
                        // is deleted.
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
                    // Any other failure during rollback leaves the page order unknown, so it is
                    // reported as CDtRestoreImpossibleException in place of the original error.
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }

                // When rollback succeeds, the original exception is rethrown with its stack trace
                // intact.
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
            // エラー時ロールバック用
            List<int> deletePageIndexList = null;
            List<int> deletePageNumberList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                List<CDtPageChangeSettings> pageSettingsList = new List<CDtPageChangeSettings>();
                e = new CDtChangeEventArgs();
                // エラー時ロールバック用
                deletePageIndexList = new List<int>();
                deletePageNumberList = new List<int>();

                // Pairs come in descending order, so deleting a higher position never shifts a
                // position still waiting to be deleted.
                foreach (CDtNumberIndexPair undoRedoDeleteNumberPair in this.m_undoRedoDeleteNumberPairList)
                {
                    // 削除する場所番号を取得
                    int deletePageIndex = undoRedoDeleteNumberPair.PageIndex;

                    // 削除の復元処理用、削除するページ番号を記憶
                    deletePageNumberList.Add(undoRedoDeleteNumberPair.DocumentNumber);

                    // 指定ページを削除
                    this.m_accessPDF.DeletePage(deletePageIndex);

                    // エラー時ロールバック想定として、削除したページIndexを登録
                    deletePageIndexList.Add(deletePageIndex);

                    // ページ変更の情報
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = CDtPageChangeSettings.DtKind.Delete;
                    pageSettings.OldPageIndex = deletePageIndex;
                    pageSettings.NewPageIndex = -1;
                    // Inserting at the front reverses the descending walk, so the returned entries
                    // run in ascending old position.
                    pageSettingsList.Insert(0, pageSettings);
                }
                e.PageSettingsList = pageSettingsList;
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
                    // rollback : redoで削除したページを元に戻す
                    if ((deletePageIndexList != null) && (0 < deletePageIndexList.Count))
                    {
                        // The document number is recorded before DeletePage and the position after
                        // it, so if DeletePage throws, the number list holds one extra trailing
                        // entry; this loop is bounded by the position list, so that entry is
                        // ignored. Reinsertion runs from the last deleted (lowest) position back
                        // to the first, putting each page back where it was.
                        for (int i = deletePageIndexList.Count - 1; 0 <= i; i--)
                        {
                            int index = deletePageIndexList[i];
                            int deletePageNumber = deletePageNumberList[i];
                            this.m_accessPDF.InsertPage(index, deletePageNumber);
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

                throw;
            }
            return e;
        }
    }
}
