/*
 * Undoes and redoes page splits. Each split inserts a page directly after a source page and sets
 * new boundary boxes on the source page. The constructor takes five lists that must run in
 * parallel, entry i describing one split: the source boxes before splitting, the inserted page's
 * position with every split applied, the source position before any split, the document number of
 * the inserted page, and the source boxes after splitting. Redo applies the splits first to last
 * through dividePage, and Undo reverses them last to first through unionPage; each returns page
 * change entries and then refreshes the outside sticky note cache for the pages it touched. On
 * failure, each call reverses the steps it finished before rethrowing, or throws
 * CDtRestoreImpossibleException if that reversal fails.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// ページ分割用Undo/Redoクラス
    /// </summary>
    internal class CDtDividePDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        /// <summary>
        /// Undo：分割前のBoxリスト
        /// </summary>
        private List<List<CDtBoundaryBox>> m_undoDividePageBoundaryBoxList = null;

        /// <summary>
        /// Undo：分割時に複製したページ位置リスト
        /// </summary>
        private List<int> m_undoCopyPageIndexList = null;

        /// <summary>
        /// Redo：分割するページのページ位置
        /// </summary>
        private List<int> m_redoDividePageIndexList = null;

        /// <summary>
        /// Redo：分割後文書の対象文書番号
        /// </summary>
        private List<int> m_redoDestDocumentNumberList = null;

        /// <summary>
        /// Redo：分割後前ページのBox
        /// </summary>
        private List<List<CDtBoundaryBox>> m_redoDividedSourceBoxList = null;

        /// <summary>
        /// AccessPDFクラス
        /// </summary>
        private CDtAccessPDF m_accessPDF = null;

        /// <summary>
        /// デフォルトコンストラクタ（使用不可）
        /// </summary>
        private CDtDividePDFUndoRedoCommand()
        {
        }

        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        /// <param name="i_undoDividePageBoundaryBoxList">Undo:分割前のPDFのバウンダリボックスリスト</param>
        /// <param name="i_copyPageIndexList">Undo:分割で挿入されたページgpのPageIndexリスト</param>
        /// <param name="i_redoDividePageIndexList">Redo:分割するページのページ位置(順不同でOK)</param>
        /// <param name="i_destDocumentNumberList">Redo:分割後文書の対象文書番号</param>
        /// <param name="i_redoDividedSourceBoxList">Redo:分割後のPDFのバウンダリボックスリスト</param>
        /// <param name="i_accessPDF">パラメータ設定先のAccessPDFインスタンス</param>
        public CDtDividePDFUndoRedoCommand(
            IList<List<CDtBoundaryBox>> i_undoDividePageBoundaryBoxList,
            IList<int> i_copyPageIndexList,
            IList<int> i_redoDividePageIndexList,
            IList<int> i_destDocumentNumberList,
            IList<List<CDtBoundaryBox>> i_redoDividedSourceBoxList,
            CDtAccessPDF i_accessPDF)
        {
            if (i_undoDividePageBoundaryBoxList == null)
            {
                throw new ArgumentNullException("i_undoDividePageBoundaryBoxList");
            }
            if (i_copyPageIndexList == null)
            {
                throw new ArgumentNullException("i_copyPageIndexList");
            }
            if (i_redoDividePageIndexList == null)
            {
                throw new ArgumentNullException("i_redoDividePageIndexList");
            }
            if (i_destDocumentNumberList == null)
            {
                throw new ArgumentNullException("i_destDocumentNumberList");
            }
            if (i_redoDividedSourceBoxList == null)
            {
                throw new ArgumentNullException("i_redoDividedSourceBoxList");
            }
            if (i_accessPDF == null)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // The List constructors copy only the outer lists; the inner box lists are still the
            // caller's own objects, shared with this command.
            this.m_undoDividePageBoundaryBoxList = new List<List<CDtBoundaryBox>>(i_undoDividePageBoundaryBoxList);
            this.m_undoCopyPageIndexList = new List<int>(i_copyPageIndexList);
            this.m_redoDividePageIndexList = new List<int>(i_redoDividePageIndexList);
            this.m_redoDestDocumentNumberList = new List<int>(i_destDocumentNumberList);
            this.m_redoDividedSourceBoxList = new List<List<CDtBoundaryBox>>(i_redoDividedSourceBoxList);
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
            List<int> undoDividedPageIndexList = null;
            List<int> undoDestDocNumberList = null;
            List<List<CDtBoundaryBox>> undoDividedSourceBoxList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                e = new CDtChangeEventArgs();
                e.PageSettingsList = new List<CDtPageChangeSettings>();
                // ロールバック用
                undoDividedPageIndexList = new List<int>();
                undoDestDocNumberList = new List<int>();
                undoDividedSourceBoxList = new List<List<CDtBoundaryBox>>();

                // 分割と逆順で行う（復元は降順に行う）
                int undoCount = this.m_undoDividePageBoundaryBoxList.Count;
                List<int> unionedPageIndexList = new List<int>();
                // Splits are undone last to first, so deleting an inserted page never shifts the
                // positions of splits still to be undone. The stored positions assume every split
                // is present, so at each step the source page sits just before the inserted one.
                for (int i = undoCount - 1; 0 <= i; i--)
                {
                    // 分割前のBox
                    int sorucePageIndex = this.m_undoCopyPageIndexList[i] - 1;
                    int dividePageIndex = sorucePageIndex + 1;
                    List<CDtBoundaryBox> sourceBoundaryBoxList = this.m_undoDividePageBoundaryBoxList[i];
                    // The inserted page's document number is read before unionPage deletes the
                    // page, so a rollback can insert it again.
                    int dividePageNumber = this.m_accessPDF.ConvertToDocumentNumber(dividePageIndex);

                    List<CDtBoundaryBox> DividedSourceBoxList = this.m_redoDividedSourceBoxList[i];

                    this.unionPage(sorucePageIndex, sourceBoundaryBoxList);

                    // ロールバック用に格納
                    undoDividedPageIndexList.Insert(0, sorucePageIndex);
                    // Inserting at the front leaves all three rollback lists in ascending position
                    // order, which is the order the rollback re-divides in.
                    undoDestDocNumberList.Insert(0, dividePageNumber);
                    undoDividedSourceBoxList.Insert(0, DividedSourceBoxList);

                    //ページ変更の情報
                    CDtPageChangeSettings pageSettingForDeleteSettings = new CDtPageChangeSettings();
                    pageSettingForDeleteSettings.Kind = CDtPageChangeSettings.DtKind.Delete;
                    pageSettingForDeleteSettings.NewPageIndex = -1;
                    pageSettingForDeleteSettings.OldPageIndex = dividePageIndex;
                    e.PageSettingsList.Insert(0, pageSettingForDeleteSettings);

                    CDtPageChangeSettings pageSettingsForChangeSettings = new CDtPageChangeSettings();
                    pageSettingsForChangeSettings.Kind = CDtPageChangeSettings.DtKind.Update;
                    // Each earlier split still present puts one page ahead of this source, and
                    // undoing them all moves it back by i. With splits at original positions 2 and
                    // 5, the inserted pages sit at 3 and 7: for i = 1 the source at 6 ends at 5,
                    // and for i = 0 the source at 2 stays at 2.
                    pageSettingsForChangeSettings.NewPageIndex = sorucePageIndex - i;
                    pageSettingsForChangeSettings.OldPageIndex = sorucePageIndex;
                    // Both entries go to the front, so the final list runs in ascending old
                    // position, with each Update just before its Delete.
                    e.PageSettingsList.Insert(0, pageSettingsForChangeSettings);

                    unionedPageIndexList.Add(pageSettingsForChangeSettings.NewPageIndex);
                }

                // The cache is refreshed only after all pages are joined, so it uses final
                // positions.
                foreach(int unionedPageIndex in unionedPageIndexList)
                {
                    // 文書外注釈キャッシュ対象ページインデックスを変更
                    this.m_accessPDF.UpdateExistOutsideStickyNoteCache(unionedPageIndex);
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
                    // rollback : undoで結合したページを復元
                    if ((undoDividedSourceBoxList != null) && (0 < undoDividedSourceBoxList.Count))
                    {
                        // 途中でエラーの場合のために、Undoを巻き戻し
                        int undoRollBackCount = undoDividedSourceBoxList.Count;
                        // Re-divides in ascending order of the recorded positions. Each position
                        // was recorded while all lower splits were in place, and that holds again
                        // once the lower ones have been re-divided first.
                        for (int i = 0; i < undoRollBackCount; i++)
                        {
                            int dividePageIndex = undoDividedPageIndexList[i];
                            int destDocNumber = undoDestDocNumberList[i];
                            List<CDtBoundaryBox> dividedSourceBoxList = undoDividedSourceBoxList[i];

                            this.dividePage(dividePageIndex, destDocNumber, dividedSourceBoxList);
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
            List<int> redoDividePageIndexList = null;
            List<List<CDtBoundaryBox>> redoOriginalBoundaryBoxList = null;

            //エラーハンドリングの為、try-catch
            try
            {
                e = new CDtChangeEventArgs();
                e.PageSettingsList = new List<CDtPageChangeSettings>();
                // Counts the splits already done in this call; each one adds a page ahead of every
                // later source. For stored positions 2 and 5, the second source is found at 5 + 1
                // = 6.
                int dividedPageIndex = 0;
                // ロールバック用
                redoDividePageIndexList = new List<int>();
                redoOriginalBoundaryBoxList = new List<List<CDtBoundaryBox>>();

                List<int> dividedPageIndexList = new List<int>();
                for (int i = 0; i < this.m_redoDividePageIndexList.Count; i++)
                {
                    // 分割前のBOX
                    int srcPageIndex = this.m_redoDividePageIndexList[i] + dividedPageIndex;
                    int divPageIndex = srcPageIndex + 1;
                    int destPageNumber = this.m_redoDestDocumentNumberList[i];
                    // The pre-split boxes for entry i are taken only so that a rollback can
                    // restore the source page.
                    List<CDtBoundaryBox> undoOriginalBoundaryBox = this.m_undoDividePageBoundaryBoxList[i];
                    List<CDtBoundaryBox> dividedSourceBoxList = this.m_redoDividedSourceBoxList[i];

                    this.dividePage(srcPageIndex, destPageNumber, dividedSourceBoxList);

                    // ロールバック用に格納
                    redoDividePageIndexList.Add(srcPageIndex);
                    redoOriginalBoundaryBoxList.Add(undoOriginalBoundaryBox);

                    // ページ操作の通知
                    CDtPageChangeSettings pageSettingsForChange = new CDtPageChangeSettings();
                    pageSettingsForChange.Kind = CDtPageChangeSettings.DtKind.Update;
                    pageSettingsForChange.NewPageIndex = srcPageIndex;
                    // OldPageIndex is the stored position before any split in this call, while
                    // NewPageIndex is the shifted current position.
                    pageSettingsForChange.OldPageIndex = this.m_redoDividePageIndexList[i];
                    e.PageSettingsList.Add(pageSettingsForChange);

                    CDtPageChangeSettings pageSettingsForInsert = new CDtPageChangeSettings();
                    pageSettingsForInsert.Kind = CDtPageChangeSettings.DtKind.Add;
                    pageSettingsForInsert.NewPageIndex = divPageIndex;
                    pageSettingsForInsert.OldPageIndex = -1;
                    e.PageSettingsList.Add(pageSettingsForInsert);

                    dividedPageIndexList.Add(pageSettingsForChange.NewPageIndex);
                    dividedPageIndexList.Add(pageSettingsForInsert.NewPageIndex);
                    dividedPageIndex++;
                }

                // Both the clipped source page and the inserted page of each split have their
                // cache entries refreshed, after all splits are done.
                foreach (int dividedIndex in dividedPageIndexList)
                {
                    // 文書外注釈キャッシュ対象ページインデックスを変更
                    this.m_accessPDF.UpdateExistOutsideStickyNoteCache(dividedIndex);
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
                    // rollback : redoで分割したページを元に戻す
                    if ((redoDividePageIndexList != null) && (0 < redoDividePageIndexList.Count))
                    {
                        // Joins the completed splits last to first, so each recorded source
                        // position is still valid when it is used.
                        for (int i = redoDividePageIndexList.Count - 1; 0 <= i; i--)
                        {
                            int sourcePageIndex = redoDividePageIndexList[i];
                            List<CDtBoundaryBox> originalBoundaryBoxList = redoOriginalBoundaryBoxList[i];
                            this.unionPage(sourcePageIndex, originalBoundaryBoxList);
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

        /// <summary>
        /// バウンダリボックスを設定してページを結合する
        /// </summary>
        /// <param name="i_dividePageIndex">バウンダリボックスを設定するページのページ位置</param>
        /// <param name="i_originalBoundaryBox">結合後のボックス</param>
        private void unionPage(int i_dividePageIndex, List<CDtBoundaryBox> i_originalBoundaryBox)
        {
            // 分割前のBOX
            int sourcePageNumber = this.m_accessPDF.ConvertToDocumentNumber(i_dividePageIndex);
            // BOXの復帰
            this.m_accessPDF.ClipPage(sourcePageNumber, i_originalBoundaryBox);
            // ページの結合
            int deletePageIndex = i_dividePageIndex + 1;
            // The page after the source is the one a split inserted. The source page's boxes are
            // set by document number before that page is removed, and the deletion does not move
            // the source position.
            this.m_accessPDF.DeletePage(deletePageIndex);
        }

        /// <summary>
        /// ページを分割する
        /// </summary>
        /// <param name="i_dividePageIndex">指定ページのページ位置</param>
        /// <param name="i_copyPageNumber">挿入するページ番号</param>
        /// <param name="i_divideBoundaryBox">分割で指定するBOX</param>
        private void dividePage(int i_dividePageIndex, int i_copyPageNumber, List<CDtBoundaryBox> i_divideBoundaryBox)
        {
            // 分割後の指定BOX
            int divPage = i_dividePageIndex + 1;
            // The new page goes in after the source, so the source position stays valid for the
            // lookup that follows; ClipPage then applies the split boxes to the source page
            // through its document number.
            this.m_accessPDF.InsertPage(divPage, i_copyPageNumber);
            // 分割したページを指定BOXに変更
            int sourcePageNumber = this.m_accessPDF.ConvertToDocumentNumber(i_dividePageIndex);
            this.m_accessPDF.ClipPage(sourcePageNumber, i_divideBoundaryBox);
        }
    }
}
