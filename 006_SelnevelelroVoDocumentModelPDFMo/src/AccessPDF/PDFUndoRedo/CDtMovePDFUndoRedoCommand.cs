/*
 * Undoes and redoes a move of several PDF pages by pairing each page's index before the move with
 * its index after it. Undo and Redo both call relocatePages, swapping which list is the source and
 * which is the destination. relocatePages records the document number of every source page and
 * deletes those pages from the back. It then inserts them at the destination indices in ascending
 * order and returns Move entries for the change notification. If any step throws, it tries to
 * reverse the partial work before rethrowing.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// ページ移動のページ編集のUNDO・REDOコマンドを管理するクラス
    /// </summary>
    internal class CDtMovePDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        #region メンバ変数

        /// <summary>
        /// 移動前のページインデックスリスト（昇順）
        /// </summary>
        private List<int> m_oldPageIndexList;

        /// <summary>
        /// 移動後のページインデックスリスト（移動前リストと同じ並び）
        /// </summary>
        private List<int> m_newPageIndexList;

        /// <summary>
        /// PDFへのアクセスモデル
        /// </summary>
        private CDtAccessPDF m_accessPDF;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_oldPageIndexList">移動前のページインデックスリスト（昇順）</param>
        /// <param name="i_newPageIndexList">移動後のページインデックスリスト（移動前リストと同じ並び）</param>
        /// <param name="i_accessPDF">PDFへのアクセスモデル</param>
        internal CDtMovePDFUndoRedoCommand(IList<int> i_oldPageIndexList, IList<int> i_newPageIndexList, CDtAccessPDF i_accessPDF)
        {
            if (null == i_oldPageIndexList)
            {
                throw new ArgumentNullException("i_oldPageIndexList");
            }
            if (null == i_newPageIndexList)
            {
                throw new ArgumentNullException("i_newPageIndexList");
            }
            if (null == i_accessPDF)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // Both lists are copied, so later changes to the caller's lists do not alter what Undo
            // and Redo replay.
            m_oldPageIndexList = new List<int>(i_oldPageIndexList);
            m_newPageIndexList = new List<int>(i_newPageIndexList);
            m_accessPDF = i_accessPDF;
        }

        #endregion

        #region IDtEditUndoRedoCommand メンバ

        /// <summary>
        /// Undoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Undo()
        {
            // Undo treats the post-move indices as the source and the pre-move indices as the
            // destination.
            return this.relocatePages(m_newPageIndexList, m_oldPageIndexList);
        }

        /// <summary>
        /// Redoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Redo()
        {
            return this.relocatePages(m_oldPageIndexList, m_newPageIndexList);
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// 移動元のページを取り出し、移動先のインデックスへ入れ直す
        /// </summary>
        /// <param name="i_fromIndexList">移動元のページインデックスリスト（昇順）</param>
        /// <param name="i_toIndexList">移動先のページインデックスリスト（移動元と同じ並び、昇順）</param>
        /// <returns>変更通知クラス</returns>
        private CDtChangeEventArgs relocatePages(IList<int> i_fromIndexList, IList<int> i_toIndexList)
        {
            CDtChangeEventArgs result = null;
            List<int> documentNumberList = new List<int>();
            int removedCount = 0;
            int insertedCount = 0;

            try
            {
                foreach (int fromIndex in i_fromIndexList)
                {
                    // Document numbers are captured before any deletion, because each deletion
                    // shifts the index of every later page.
                    documentNumberList.Add(m_accessPDF.ConvertToDocumentNumber(fromIndex));
                }

                // 後ろから取り出すと、前のページのインデックスがずれない
                for (int index = i_fromIndexList.Count - 1; 0 <= index; index--)
                {
                    // Example: with pages A B C D and source [1,3], deleting index 3 and then 1
                    // leaves A C. Deleting 1 first would leave A C D, and index 3 would then be
                    // out of range.
                    m_accessPDF.DeletePage(i_fromIndexList[index]);
                    // The two counters record how far the work got, so the catch block knows
                    // exactly what to reverse.
                    removedCount++;
                }

                // 昇順に入れると、各ページが入れた位置に留まる
                for (int index = 0; index < i_toIndexList.Count; index++)
                {
                    // Continuing the example with destination [0,1]: B goes in at 0, giving B A C,
                    // then D goes in at 1, giving B D A C, so each page ends at its destination
                    // index.
                    m_accessPDF.InsertPage(i_toIndexList[index], documentNumberList[index]);
                    insertedCount++;
                }

                result = new CDtChangeEventArgs();
                result.PageSettingsList = new List<CDtPageChangeSettings>();
                for (int index = 0; index < i_toIndexList.Count; index++)
                {
                    CDtPageChangeSettings setting = new CDtPageChangeSettings();
                    setting.Kind = CDtPageChangeSettings.DtKind.Move;
                    setting.NewPageIndex = i_toIndexList[index];
                    // Each entry pairs the same position in both lists, so the lists must have
                    // equal length and matching order.
                    setting.OldPageIndex = i_fromIndexList[index];
                    result.PageSettingsList.Add(setting);
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown as it is, with no attempt to restore the pages.
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // 入れたページを後ろから取り出し、取り出したページを元の位置へ昇順に戻す
                    for (int index = insertedCount - 1; 0 <= index; index--)
                    {
                        // Only the insertedCount pages actually inserted are removed, and they are
                        // removed from the back so the earlier destination indices stay valid.
                        m_accessPDF.DeletePage(i_toIndexList[index]);
                    }
                    // Deletion went from the back, so the removed pages are the last removedCount
                    // entries of the source list. They are put back in ascending order with their
                    // saved document numbers. Example: with three sources of which two were
                    // removed, the loop restores entries 1 and 2.
                    for (int index = i_fromIndexList.Count - removedCount; index < i_fromIndexList.Count; index++)
                    {
                        m_accessPDF.InsertPage(i_fromIndexList[index], documentNumberList[index]);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // If restoring also fails, the original exception is replaced by
                    // CDtRestoreImpossibleException.
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                // After a successful restore, the original exception is rethrown, so the caller
                // still sees the move as failed.
                throw;
            }

            return result;
        }

        #endregion
    }
}
