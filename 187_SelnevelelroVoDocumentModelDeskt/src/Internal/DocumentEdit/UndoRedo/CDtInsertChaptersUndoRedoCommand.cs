/*
 * Undoes and redoes the insertion of one or more chapters into the document model, together with
 * the matching PDF page edit when any inserted chapter has pages. The constructor keeps sorted
 * clones of the chapter pairs. Undo deletes those chapters from the last entry down, first saving
 * each chapter's current composition into its pair, and Redo reinserts them from the first entry
 * up using those saved compositions. Both methods return change arguments that list every affected
 * chapter and page as deleted or added. On failure each method reverses the steps it completed and
 * rethrows, or throws CDtRestoreImpossibleException when that reversal fails too.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// 章挿入アンドゥ・リドゥコマンドクラスです。
    /// </summary>
    internal class CDtInsertChaptersUndoRedoCommand : CDtUndoRedoCommandBase
    {
        /// <summary>
        /// ログ出力用クラス名です。
        /// </summary>
        private new const String LOG_CLASS_NAME = "CDtInsertChaptersUndoRedoCommand";

        /// <summary>
        /// 挿入する章の情報のリストです。
        /// </summary>
        private List<CDtIndexChapterPair> m_insertChapterPairList;
        /// <summary>
        /// ページが挿入されているかです。
        /// </summary>
        private Boolean m_haveInsertPage;
        /// <summary>
        /// PDF編集I/Fです。
        /// </summary>
        private CDtPdfPageEditIF m_editIF;

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtInsertChaptersUndoRedoCommand()
            : base(null)
        {
            // Noop.
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_insertChapterPairList">挿入する章の情報のリスト</param>
        /// <param name="i_editIF">PDF編集I/F</param>
        /// <param name="i_documentObject">対象となるドキュメントのデータアクセスオブジェクト</param>
        public CDtInsertChaptersUndoRedoCommand(
            IList<CDtIndexChapterPair> i_insertChapterPairList,
            CDtPdfPageEditIF i_editIF,
            IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtInsertChaptersUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_insertChapterPairList, i_editIF, i_documentObject);

                if (i_insertChapterPairList == null)
                {
                    throw new ArgumentNullException("i_insertChapterPairList");
                }
                if (i_editIF == null)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // Clones are sorted with CDtIndexChapterPair.Compare; Redo inserts in this list
                // order and Undo deletes in reverse list order.
                m_insertChapterPairList = new List<CDtIndexChapterPair>();
                foreach (CDtIndexChapterPair chapterPair in i_insertChapterPairList)
                {
                    m_insertChapterPairList.Add(chapterPair.Clone());
                }
                m_insertChapterPairList.Sort(CDtIndexChapterPair.Compare);

                // Becomes true as soon as one chapter has at least one page; when every chapter is
                // empty, the PDF edit interface is never called and canRestore stays false.
                m_haveInsertPage = false;
                foreach (CDtIndexChapterPair chapterPair in m_insertChapterPairList)
                {
                    Int32 count = chapterPair.ChapterComposition.GetPageCount();
                    if (count > 0)
                    {
                        m_haveInsertPage = true;
                        break;
                    }
                }

                m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtInsertChaptersUndoRedoCommand", null);
            }
        }

        /// <summary>
        /// アンドゥを行います。
        /// </summary>
        /// <returns>変更内容イベントパラメータ</returns>
        public override CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs returnValue = null;

            Boolean canRestore = false;
            List<CDtChapterComposition> deletedChapterCompositionList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo", null);

                // ページを削除するかどうか。
                if (m_haveInsertPage)
                {
                    // PDF編集IFのアンドゥを実行。
                    m_editIF.Undo();
                    canRestore = true;
                }

                // Built only after the PDF undo, so a null list in recovery means no chapter was
                // deleted yet.
                deletedChapterCompositionList = new List<CDtChapterComposition>();
                List<Int32> deletedPageIndexList = new List<Int32>();

                // 挿入した章の構成を自ドキュメントから削除する。
                // 挿入した時と逆順で削除をすることが望ましいので、リストを逆順でループを回す。
                for (Int32 i = m_insertChapterPairList.Count - 1; i >= 0; --i)
                {
                    CDtIndexChapterPair chapterPair = m_insertChapterPairList[i];
                    Int32 chapterIndex = chapterPair.ChapterIndex;
                    // 構成情報の取得は、DeleteChapterの前に行わないと、章はGetしては取れない。
                    CDtChapterComposition chapterComposition = m_documentObject.GetChapter(chapterIndex);
                    // Saving the current composition into the pair lets the next Redo reinsert the
                    // chapter as it is now. Insert(0, ...) keeps the saved list in pair order, so
                    // it always holds the chapters of the last N pairs.
                    chapterPair.UpdateChapterComposition(chapterComposition);
                    deletedChapterCompositionList.Insert(0, chapterComposition);

                    // Page indexes are gathered before the chapter is deleted; a chapter with 3
                    // pages starting at page 10 adds 10, 11 and 12.
                    Int32 pageCount = m_documentObject.GetPageCountInChapter(chapterIndex);
                    if (pageCount > 0)
                    {
                        Int32 firstPageIndex = m_documentObject.GetFirstPageIndexInChapter(chapterIndex);
                        for (Int32 j = 0; j < pageCount; ++j)
                        {
                            deletedPageIndexList.Add(firstPageIndex + j);
                        }
                    }

                    try
                    {
                        m_documentObject.DeleteChapter(chapterIndex);
                    }
                    catch (Exception)
                    {
                        // Drops the composition of the chapter whose deletion failed, so the list
                        // names only chapters actually removed.
                        deletedChapterCompositionList.RemoveAt(0);
                        throw;
                    }
                }

                // 変更内容の格納
                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();
                eventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                // 挿入した章を削除として格納する。
                foreach (CDtIndexChapterPair chapterPair in m_insertChapterPairList)
                {
                    // 挿入の逆ということで、削除で格納。
                    CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
                    settings.Kind = CDtChapterChangeSettings.DtKind.Delete;
                    // Delete entries carry the old chapter index and -1 as the new one; each
                    // deleted page below is recorded the same way.
                    settings.OldChapterIndex = chapterPair.ChapterIndex;
                    settings.NewChapterIndex = -1;
                    eventArgs.ChapterSettingsList.Add(settings);
                }

                // ページがあった場合は、反映
                eventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // 削除したページを格納する。
                foreach (Int32 deletedPageIndex in deletedPageIndexList)
                {
                    // 挿入の逆ということで、削除で格納。
                    CDtPageChangeSettings settings = new CDtPageChangeSettings();
                    settings.Kind = CDtPageChangeSettings.DtKind.Delete;
                    settings.OldPageIndex = deletedPageIndex;
                    settings.NewPageIndex = -1;
                    eventArgs.PageSettingsList.Add(settings);
                }

                returnValue = eventArgs;
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // 復元（自ドキュメントのみ）
                    if (deletedChapterCompositionList != null)
                    {
                        // Offset of the first deleted pair. Example: with 5 pairs, pairs 4 and 3
                        // deleted and the delete of pair 2 failing, the list holds pairs 3 and 4,
                        // count = 5 - 2 = 3, and they are reinserted at pair 3's index, then pair
                        // 4's.
                        Int32 count = m_insertChapterPairList.Count - deletedChapterCompositionList.Count;
                        for (Int32 i = 0; i < deletedChapterCompositionList.Count; ++i)
                        {
                            Int32 index = m_insertChapterPairList[count + i].ChapterIndex;
                            m_documentObject.InsertChapter(index, deletedChapterCompositionList[i]);
                        }
                    }

                    // The PDF is redone only after the model has been restored, and only if its
                    // undo had finished.
                    if (canRestore)
                    {
                        m_editIF.Redo();
                    }
                }
                catch (Exception)
                {
                    // リストアも失敗の場合は戻せない旨を通知。
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// リドゥを行います。
        /// </summary>
        /// <returns>変更内容イベントパラメータ</returns>
        public override CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs returnValue = null;

            Boolean canRestore = false;
            List<Int32> insertedChapterIndexList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo", null);

                // ページを挿入するかどうか。
                if (m_haveInsertPage)
                {
                    // PDF編集IFのリドゥを実行。
                    m_editIF.Redo();
                    canRestore = true;
                }

                insertedChapterIndexList = new List<Int32>();
                // 章の構成を自ドキュメントに挿入
                foreach (CDtIndexChapterPair chapterPair in m_insertChapterPairList)
                {
                    // The index is recorded before inserting and removed again if InsertChapter
                    // throws, so the list names only chapters actually inserted.
                    insertedChapterIndexList.Add(chapterPair.ChapterIndex);
                    try
                    {
                        m_documentObject.InsertChapter(chapterPair.ChapterIndex, chapterPair.ChapterComposition);
                    }
                    catch (Exception)
                    {
                        insertedChapterIndexList.RemoveAt(insertedChapterIndexList.Count - 1);
                        throw;
                    }
                }

                // 変更内容の格納
                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();
                eventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                eventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // 挿入した章を再度マーキングして変更内容に格納する。
                foreach (CDtIndexChapterPair chapterPair in m_insertChapterPairList)
                {
                    CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
                    settings.Kind = CDtChapterChangeSettings.DtKind.Add;
                    settings.OldChapterIndex = -1;
                    settings.NewChapterIndex = chapterPair.ChapterIndex;
                    eventArgs.ChapterSettingsList.Add(settings);

                    // Page indexes are read after all chapters have been inserted, so they
                    // describe the document's final layout.
                    Int32 pageCount = m_documentObject.GetPageCountInChapter(chapterPair.ChapterIndex);
                    if (pageCount > 0)
                    {
                        Int32 firstPageIndex = m_documentObject.GetFirstPageIndexInChapter(chapterPair.ChapterIndex);
                        for (Int32 j = 0; j < pageCount; ++j)
                        {
                            CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                            pageSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                            pageSettings.OldPageIndex = -1;
                            pageSettings.NewPageIndex = firstPageIndex + j;
                            eventArgs.PageSettingsList.Add(pageSettings);
                        }
                    }
                }

                returnValue = eventArgs;
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                // Removes the inserted chapters last first and then undoes a finished PDF redo; a
                // null list means the failure came before any insertion, so only the PDF step can
                // need reversing.
                try
                {
                    // 中途成功・後回し成功のいずれかが適当。ここでは、後回し成功を選択。
                    if (insertedChapterIndexList != null)
                    {
                        // 挿入済みの章を逆順で削除する。
                        for (Int32 i = insertedChapterIndexList.Count - 1; i >= 0; --i)
                        {
                            m_documentObject.DeleteChapter(insertedChapterIndexList[i]);
                        }

                        if (canRestore)
                        {
                            m_editIF.Undo();
                        }
                    }
                    else
                    {
                        // Redoは失敗したが、PDFは失敗前のまま。
                        if (canRestore)
                        {
                            m_editIF.Undo();
                        }
                    }
                }
                catch (Exception)
                {
                    // リストアも失敗の場合は戻せない旨を通知。
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                // Rethrows the original failure after a successful recovery.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
