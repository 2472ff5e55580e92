/*
 * Applies and reverts one page edit, made of insertions followed by deletions, on a CDtAccessPDF,
 * and reports each run as a list of page change settings. Redo inserts the stored insert pairs and
 * then deletes the stored delete pairs. Undo reverses this by first reinserting the delete pairs
 * and then deleting the insert pairs, so each list's indexes match the document state they refer
 * to. insertPages and deletePages each roll back their own partial work when a page call fails,
 * and Undo and Redo roll back a finished step when a later step fails. A rollback that itself
 * fails surfaces as CDtRestoreImpossibleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// レイアウト統合によるページ編集のUNDO・REDOコマンドを管理するクラス
    /// </summary>
    internal class CDtMergeObjectLayoutPDFUndoRedoCommand : IDtEditUndoRedoCommand
    {

        #region メンバ変数
        /// <summary>
        /// 挿入したページ番号リスト
        /// </summary>
        private IList<CDtNumberIndexPair> m_insertPageInfoList;

        /// <summary>
        /// 削除したページ番号リスト
        /// </summary>
        private IList<CDtNumberIndexPair> m_deletePageInfoList;

        /// <summary>
        /// PDFへのアクセスモデル
        /// </summary>
        private CDtAccessPDF m_accessPDF;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ（隠蔽）
        /// </summary>
        private CDtMergeObjectLayoutPDFUndoRedoCommand()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_insertPageInfoList">挿入したページ番号リスト</param>
        /// <param name="i_deletePageInfoList">削除ページ番号リスト</param>
        /// <param name="i_accessPDF">PDFへのアクセスモデル</param>
        internal CDtMergeObjectLayoutPDFUndoRedoCommand(IList<CDtNumberIndexPair> i_insertPageInfoList, IList<CDtNumberIndexPair> i_deletePageInfoList, CDtAccessPDF i_accessPDF)
        {
            // All three arguments are required. An empty list is allowed and makes that half of
            // the edit do nothing.
            if (null == i_insertPageInfoList)
            {
                throw new ArgumentNullException("i_insertPageInfoList");
            }
            if (null == i_deletePageInfoList)
            {
                throw new ArgumentNullException("i_deletePageInfoList");
            }
            if (null == i_accessPDF)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // The lists are kept by reference, not copied, so changes the caller makes to them
            // later are seen by Undo and Redo.
            m_insertPageInfoList = i_insertPageInfoList;
            m_deletePageInfoList = i_deletePageInfoList;
            m_accessPDF = i_accessPDF;
        }

        #endregion

        #region IDtEditUndoRedoCommand メンバー

        /// <summary>
        /// Undoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Undo()
        {
            
            CDtChangeEventArgs result = null;
            // These stay null until their step has finished. The catch block relies on that to
            // roll back only the steps that completed.
            List<CDtNumberIndexPair> alreadyInsertedPageList = null;
            List<CDtNumberIndexPair> alreadyDeletedPageList = null;
            try
            {
                // ページの挿入を行う
                alreadyInsertedPageList = new List<CDtNumberIndexPair>(insertPages(m_deletePageInfoList));

                // ページの削除を行う
                alreadyDeletedPageList = new List<CDtNumberIndexPair>(deletePages(m_insertPageInfoList));

                // 変更通知処理
                result = new CDtChangeEventArgs();

                // ページの追加・削除情報リスト
                List<CDtPageChangeSettings> pageEditedInfoList = new List<CDtPageChangeSettings>();

                // Re-added and removed pairs are merged and walked in ascending PageIndex. A
                // re-added page's PageIndex is its position after the insertions but before the
                // deletions. Subtracting deleteCount, the removals already passed, gives its
                // position once those lower removals are done, and also subtracting insertCount,
                // the Add entries already reported, gives a Move's position before this Undo.
                List<CDtNumberIndexPair> unionPageInfoList = new List<CDtNumberIndexPair>(alreadyInsertedPageList);
                unionPageInfoList.AddRange(alreadyDeletedPageList);

                var orderUnionPageInfoList = from p in unionPageInfoList orderby p.PageIndex ascending select p;

                int insertCount = 0;
                int deleteCount = 0;

                foreach (var pageInfo in orderUnionPageInfoList)
                {

                    // 比較対象の削除ページインデックスリストから検索
                    if (0 < alreadyDeletedPageList.Where(p => (p.PageIndex == pageInfo.PageIndex)).Count())
                    {
                        // Matching is by PageIndex only, so an entry whose index appears in the
                        // removed list counts as a removal whichever list it came from. Removals
                        // only raise deleteCount and get no entry of their own.
                        deleteCount++;
                        continue;
                    }

                    // 比較対象の挿入ページインデックスリストから検索
                    if (0 < alreadyInsertedPageList.Where(p => (p.PageIndex == pageInfo.PageIndex)).Count())
                    {
                        // A re-added page directly after a removed one is reported as a Move.
                        // Example: stored insert index 2 and delete index 3. Undo reinserts at 3
                        // and deletes at 2, so the walk counts 2 (deleteCount 1), then finds 2
                        // removed below 3 and reports Move with Old 3 − (1 + 0) = 2 and New 3 − 1
                        // = 2.
                        CDtNumberIndexPair resultPageInfo = pageInfo.Clone();
                        resultPageInfo.PageIndex -= 1;

                        // 比較対象の削除ページインデックスリストから検索                                       
                        if (0 < alreadyDeletedPageList.Where(p => (p.PageIndex == resultPageInfo.PageIndex)).Count())
                        {
                            CDtPageChangeSettings changedPageInfo = new CDtPageChangeSettings()
                            {
                                Kind = CDtPageChangeSettings.DtKind.Move,
                                OldPageIndex = pageInfo.PageIndex - (deleteCount + insertCount),
                                NewPageIndex = pageInfo.PageIndex - deleteCount
                            };
                            pageEditedInfoList.Add(changedPageInfo);
                        }
                        else
                        {
                            // Otherwise the page is reported as a plain addition, with
                            // OldPageIndex -1. Example: stored insert index 2 and delete index 4.
                            // Undo reinserts at 4 and deletes at 2, so after 2 is counted, 4 is
                            // reported as Add at New 4 − 1 = 3. Only Add entries raise
                            // insertCount.
                            CDtPageChangeSettings changedPageInfo = new CDtPageChangeSettings()
                            {
                                Kind = CDtPageChangeSettings.DtKind.Add,
                                OldPageIndex = -1,
                                NewPageIndex = pageInfo.PageIndex - deleteCount
                            };
                            pageEditedInfoList.Add(changedPageInfo);
                            insertCount++;
                        }

                    }
                }

                result.PageSettingsList = pageEditedInfoList;

            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown at once, with no rollback attempt.
                throw;
            }
            catch (Exception)
            {
                // Rollback runs in reverse order of the two steps, which returns the document to
                // its state before this Undo. Pages this Undo removed are put back first, then the
                // pages it re-added are removed. A step whose list is still null had failed and
                // already rolled itself back inside insertPages or deletePages.
                try
                {
                    if (null != alreadyDeletedPageList)
                    {
                        insertPages(alreadyDeletedPageList);
                    }
                    if (null != alreadyInsertedPageList)
                    {
                        deletePages(alreadyInsertedPageList);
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
                    // Any other failure during rollback is reported as
                    // CDtRestoreImpossibleException instead of the original exception. When
                    // rollback succeeds, the original exception is rethrown.
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                throw;
            }

            return result;
        }

        /// <summary>
        /// Redoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs result = null;
            List<CDtNumberIndexPair> alreadyInsertedPageList = null;
            List<CDtNumberIndexPair> alreadyDeletedPageList = null;
            try
            {

                // ページの挿入を行う          
                alreadyInsertedPageList = new List<CDtNumberIndexPair>(insertPages(m_insertPageInfoList));

                // ページの削除を行う
                alreadyDeletedPageList = new List<CDtNumberIndexPair>(deletePages(m_deletePageInfoList));

                // 変更通知処理
                result = new CDtChangeEventArgs();

                // ページの追加・削除情報リスト
                List<CDtPageChangeSettings> pageEditedInfoList = new List<CDtPageChangeSettings>();

                // Same walk as in Undo with the roles swapped: insertions only raise insertCount
                // and get no entry, and deletions are reported. A deleted pair's PageIndex is a
                // position after the insertions, so subtracting insertCount gives its position
                // before this Redo.
                List<CDtNumberIndexPair> unionPageInfoList = new List<CDtNumberIndexPair>(alreadyInsertedPageList);
                unionPageInfoList.AddRange(alreadyDeletedPageList);

                var orderUnionPageInfoList = from p in unionPageInfoList orderby p.PageIndex ascending select p;

                int insertCount = 0;
                int deleteCount = 0;

                foreach (var pageInfo in orderUnionPageInfoList)
                {

                    // 比較対象の挿入ページインデックスリストから検索
                    if (0 < alreadyInsertedPageList.Where(p => (p.PageIndex == pageInfo.PageIndex)).Count())
                    {
                        insertCount++;
                        continue;
                    }

                    // 比較対象の削除ページインデックスリストから検索
                    if (0 < alreadyDeletedPageList.Where(p => (p.PageIndex == pageInfo.PageIndex)).Count())
                    {
                        // A deleted page directly after an inserted one is reported as a Move.
                        // Example: insert index 2 and delete index 3. Index 2 raises insertCount
                        // to 1, then 3 finds 2 inserted and gives Move with Old 3 − 1 = 2 and New
                        // 3 − (0 + 1) = 2.
                        CDtNumberIndexPair resultPageInfo = pageInfo.Clone();
                        resultPageInfo.PageIndex -= 1;

                        // 比較対象の挿入ページインデックスリストから検索
                        if (0 < alreadyInsertedPageList.Where(p => (p.PageIndex == resultPageInfo.PageIndex)).Count())
                        {
                            CDtPageChangeSettings changedPageInfo = new CDtPageChangeSettings()
                            {
                                Kind = CDtPageChangeSettings.DtKind.Move,
                                OldPageIndex = pageInfo.PageIndex - insertCount,
                                NewPageIndex = pageInfo.PageIndex - (deleteCount + insertCount)
                            };
                            pageEditedInfoList.Add(changedPageInfo);
                        }
                        else
                        {
                            // Otherwise the page is reported as a plain deletion. Example: insert
                            // index 2 and delete index 4. After 2 is counted, 4 is reported as
                            // Delete with Old 4 − 1 = 3, its index before the insertion, and
                            // NewPageIndex -1.
                            CDtPageChangeSettings changedPageInfo = new CDtPageChangeSettings()
                            {
                                Kind = CDtPageChangeSettings.DtKind.Delete,
                                OldPageIndex = pageInfo.PageIndex - insertCount,
                                NewPageIndex = -1
                            };
                            pageEditedInfoList.Add(changedPageInfo);
                            deleteCount++;
                        }
                    }
                }

                result.PageSettingsList = pageEditedInfoList;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // Same reverse-order rollback as in Undo: pages removed by deletePages are
                // reinserted, then pages added by insertPages are removed.
                try
                {
                    if (null != alreadyDeletedPageList)
                    {
                        insertPages(alreadyDeletedPageList);
                    }
                    if (null != alreadyInsertedPageList)
                    {
                        deletePages(alreadyInsertedPageList);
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

            return result;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ページの挿入を行う
        /// </summary>
        /// <param name="i_insertPageInfoList">挿入ページ情報リスト</param>
        /// <returns>挿入済みページ情報リスト</returns>
        private IList<CDtNumberIndexPair> insertPages(IList<CDtNumberIndexPair> i_insertPageInfoList)
        {
            // Inserting in ascending order makes each PageIndex the page's position in the
            // resulting document, since a lower insertion never shifts a higher one still to come.
            // A pair is added to retList only after its InsertPage call returns, so retList always
            // holds exactly the pages inserted so far.
            IList<CDtNumberIndexPair> retList = new List<CDtNumberIndexPair>();

            try
            {
                // ページ番号、先頭から挿入するように昇順にソートを行う
                foreach (var insertPageInfo in from p in i_insertPageInfoList orderby p.PageIndex ascending select p)
                {
                    m_accessPDF.InsertPage(insertPageInfo.PageIndex, insertPageInfo.DocumentNumber);
                    retList.Add(insertPageInfo);
                }
            }
            catch
            {
                // The bare catch also catches OutOfMemoryException from InsertPage. Pages already
                // inserted are removed from the highest index down so that lower indexes stay in
                // place. The original exception is then rethrown, or CDtRestoreImpossibleException
                // if a removal fails.
                try
                {
                    // ページ番号を末尾から削除するように降順にソートを行う
                    // 失敗する可能性もある（Redo再実行時の復元処理にて実施）
                    foreach (CDtNumberIndexPair deletePageInfo in from p in retList orderby p.PageIndex descending select p)
                    {
                        m_accessPDF.DeletePage(deletePageInfo.PageIndex);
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

            return retList;
        }

        /// <summary>
        /// ページの削除を行う
        /// </summary>
        /// <param name="i_deletePageInfoList">削除ページ情報リスト</param>
        /// <returns>削除済みページ情報リスト</returns>
        private IList<CDtNumberIndexPair> deletePages(IList<CDtNumberIndexPair> i_deletePageInfoList)
        {
            // Descending order keeps the remaining targets valid. Removing index 5 before index 2
            // leaves page 2 where it was, whereas removing 2 first would move the page at 5 to
            // index 4.
            IList<CDtNumberIndexPair> retList = new List<CDtNumberIndexPair>();

            try
            {
                // ページ番号、末尾から削除するように降順にソートを行う
                foreach (CDtNumberIndexPair deletePageInfo in from p in i_deletePageInfoList orderby p.PageIndex descending select p)
                {
                    m_accessPDF.DeletePage(deletePageInfo.PageIndex);
                    retList.Add(deletePageInfo);
                }
            }
            catch
            {
                // On failure, the pages already removed are reinserted lowest index first with
                // their document numbers, putting each back at its recorded position. A failure in
                // that step becomes CDtRestoreImpossibleException.
                try
                {
                    // ページ番号、先頭から挿入するように昇順にソートを行う
                    // 失敗する可能性もある（Redo再実行時の復元処理にて実施）
                    foreach (var insertPageInfo in from p in retList orderby p.PageIndex ascending select p)
                    {
                        m_accessPDF.InsertPage(insertPageInfo.PageIndex, insertPageInfo.DocumentNumber);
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

            return retList;
        }

        #endregion
    }

}
