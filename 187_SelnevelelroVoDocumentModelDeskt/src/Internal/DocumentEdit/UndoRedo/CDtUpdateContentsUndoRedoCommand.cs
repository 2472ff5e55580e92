/*
 * Records one edit of a table-of-contents chapter so it can be undone and redone: the before and
 * after contents information, the chapter index, and the pages that were added to or removed from
 * that chapter. Undo and Redo each first call the page-edit interface, then change the chapter
 * through the document access object, and finally push the matching contents information into the
 * binder accessor. When the edit created the chapter, Undo copies and deletes the whole chapter
 * and Redo reinserts that copy. Otherwise both replace the chapter's pages through
 * DeleteContentsPage and InsertContentsPage, then swap the stored page lists so the next call
 * reverses the change. Every step keeps local progress flags or lists so that a failure can be
 * rolled back, and a failed rollback surfaces as CDtRestoreImpossibleException.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// 目次更新Undo・Redoクラスです。
    /// </summary>
    internal class CDtUpdateContentsUndoRedoCommand : CDtUndoRedoCommandBase
    {
        #region 変数定数

        /// <summary>
        /// ログ出力文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtUpdateContentsUndoRedoCommand";

        /// <summary>
        /// 目次章のインデックス
        /// </summary>
        private int m_contentsChapterIndex;

        /// <summary>
        /// 削除するページリスト
        /// </summary>
        private List<CDtIndexPagePair> m_deletePageList;

        /// <summary>
        /// 挿入するページリスト
        /// </summary>
        private List<CDtIndexPagePair> m_insertPageList;

        /// <summary>
        /// 退避目次章
        /// </summary>
        private CDtChapterComposition m_chapterContents;

        /// <summary>
        /// 更新後目次情報
        /// </summary>
        private IDtContentsInformation m_afterContentsInformation;

        /// <summary>
        /// 更新前目次情報
        /// </summary>
        private IDtContentsInformation m_beforeContentsInformation;

        /// <summary>
        /// 新規に目次章を作成されるフラグ
        /// </summary>
        private bool m_isCreateNewContentsChapter;

        /// <summary>
        /// Binder情報へのアクセサ
        /// </summary>
        private CDtBinderAccessor m_binderAccessor;

        /// <summary>
        /// 見開きページ対象のページ編集IF
        /// </summary>
        private CDtPdfPageEditIF m_editIF;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtUpdateContentsUndoRedoCommand() : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_contentsChapterIndex">編集した目次の章のインデックス</param>
        /// <param name="i_isCreateNewContentsChapter">目次章削除有無のフラグ</param>
        /// <param name="i_afterContentsInformation">変更後目次情報</param>
        /// <param name="i_beforeContentsInformation">変更前目次情報</param>
        /// <param name="i_insertPageList">ページリストに挿入されたページのインデックスのリスト</param>
        /// <param name="i_deletePageList">ページリストから除外されたページのインデックスのリスト</param>
        /// <param name="i_binderAccessor">データアクセスクラス</param>
        /// <param name="i_editIF">見開きページ対象のページ編集IF</param>
        /// <param name="i_documentObject">ドキュメントモデルのアクセスオブジェクト</param>
        public CDtUpdateContentsUndoRedoCommand(
            int i_contentsChapterIndex,
            bool i_isCreateNewContentsChapter,
            IDtContentsInformation i_afterContentsInformation,
            IDtContentsInformation i_beforeContentsInformation,
            List<CDtIndexPagePair> i_insertPageList,
            List<CDtIndexPagePair> i_deletePageList,
            CDtBinderAccessor i_binderAccessor,
            CDtPdfPageEditIF i_editIF,
            IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            // The argument checks sit inside try so the matching LogFunctionEnd in finally is
            // written even when a check throws.
            try
            {
                // Object arguments are logged as fixed type-name strings instead of their values;
                // only the index, the flag and the two page lists are passed as real values.
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.CDtUpdateContentsUndoRedoCommand",
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
                                                   i_contentsChapterIndex,
                                                   i_isCreateNewContentsChapter,
                                                   "IDtContentsInformation",
                                                   "IDtContentsInformation",
                                                   i_insertPageList,
                                                   i_deletePageList,
                                                   "CDtBinderAccessor",
                                                   "CDtPdfPageEditIF",
                                                   "IDtDocumentDataAccessObject");

                #region 引数チェック

                // 目次章のインデックスが0未満の場合
                if (0 > i_contentsChapterIndex)
                {
                    // Zero is accepted as a chapter index; only negative indexes are rejected. All
                    // checks run before any field is assigned, so a rejected call leaves no partly
                    // built command behind.
                    throw new ArgumentOutOfRangeException("i_contentsChapterIndex");
                }
                // 変更後目次情報に null の場合
                if (null == i_afterContentsInformation)
                {
                    // Each null check names the offending parameter in the exception.
                    // i_documentObject is not checked here; it is handed straight to the base
                    // constructor.
                    throw new ArgumentNullException("i_afterContentsInformation");
                }
                // 変更前目次情報に null の場合
                if (null == i_beforeContentsInformation)
                {
                    throw new ArgumentNullException("i_beforeContentsInformation");
                }
                // ページリストに挿入されたページリストに null の場合
                if (null == i_insertPageList)
                {
                    throw new ArgumentNullException("i_insertPageList");
                }
                // ページリストから除外されたページリストに null の場合
                if (null == i_deletePageList)
                {
                    throw new ArgumentNullException("i_deletePageList");
                }
                // データアクセスオブジェクトに null の場合
                if (null == i_binderAccessor)
                {
                    throw new ArgumentNullException("i_binderAccessor");
                }
                // ページ編集IFに null の場合
                if (null == i_editIF)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                #endregion

                // メンバ変数に代入
                m_contentsChapterIndex = i_contentsChapterIndex;
                // When this flag is true, Undo removes the whole chapter and Redo puts it back,
                // instead of exchanging individual pages.
                m_isCreateNewContentsChapter = i_isCreateNewContentsChapter;
                // Redo applies the after snapshot and Undo applies the before snapshot, so both
                // are stored as Clone results taken when the command is built.
                m_afterContentsInformation = i_afterContentsInformation.Clone();
                m_beforeContentsInformation = i_beforeContentsInformation.Clone();
                // The stored insert list is built from the caller's delete list, and the stored
                // delete list from the caller's insert list. Undo therefore reinserts the pages
                // that the original edit removed.
                m_insertPageList = cloneIndexPagePairList(i_deletePageList);
                // Sorting with CDtIndexPagePair.Compare sets the order in which InsertContentsPage
                // reads entries by position, because entry i is used for chapter slot i.
                m_insertPageList.Sort(CDtIndexPagePair.Compare);
                m_deletePageList = cloneIndexPagePairList(i_insertPageList);
                m_deletePageList.Sort(CDtIndexPagePair.Compare);
                m_binderAccessor = i_binderAccessor;
                m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtUpdateContentsUndoRedoCommand.CDtUpdateContentsUndoRedoCommand");
            }
        }

        #endregion

        #region メソッド(Undo)

        /// <summary>
        /// 目次編集処理をアンドゥします。
        /// </summary>
        /// <returns>アンドゥによる変更</returns>
        /// <exception cref="CDtRestoreImpossibleException">ロールバック失敗</exception>
        public override CDtChangeEventArgs Undo()
        {
            // Starts as an empty event args object; it is replaced only once a branch finishes, so
            // a failure logs this empty value in finally.
            CDtChangeIwbEventArgs ret = new CDtChangeIwbEventArgs();
            // Set only after m_editIF.Undo returns, so the catch block calls m_editIF.Rollback
            // only when the page-edit interface actually changed something.
            bool openFinishFlag = false;
            bool isDeleteChapter = false;
            // These locals stay empty until the matching helper returns. If DeleteContentsPage or
            // InsertContentsPage throws, that helper has already rolled back its own work, and the
            // catch block here has nothing left to redo for it.
            List<CDtIndexPagePair> insertList = new List<CDtIndexPagePair>();
            List<CDtIndexPagePair> deleteList = new List<CDtIndexPagePair>();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.Undo");

                // The page-edit interface is undone before the chapter is touched. If this call
                // throws, openFinishFlag is still false and no rollback of the interface is
                // attempted.
                m_editIF.Undo();
                openFinishFlag = true;

                if (m_isCreateNewContentsChapter)
                {
                    // The chapter is copied before deletion. The rollback below reinserts this
                    // copy, and a later Redo inserts it again, so Redo in the new-chapter case
                    // depends on an Undo having run first.
                    m_chapterContents = m_documentObject.GetChapter(m_contentsChapterIndex).Copy();
                    List<int> deletePageIndexList = new List<int> { };
                    // Document-wide page indexes are collected before DeleteChapter, while they
                    // still exist. Example: chapter starting at page 4 with 3 pages gives 4, 5, 6
                    // as deleted pages.
                    int pageStartIndex = m_documentObject.GetFirstPageIndexInChapter(m_contentsChapterIndex);
                    int count = m_chapterContents.GetPageCount();
                    for (int i = 0; i < count; i++)
                    {
                        deletePageIndexList.Add(pageStartIndex + i);
                    }

                    // isDeleteChapter is set right after this call so the rollback reinserts the
                    // chapter only if it was really removed.
                    m_documentObject.DeleteChapter(m_contentsChapterIndex);
                    isDeleteChapter = true;
                    ret = CreateContentsChangedEventArgs(CDtChapterChangeSettings.DtKind.Delete,
                                                         m_contentsChapterIndex,
                                                         CDtPageChangeSettings.DtKind.Delete,
                                                         deletePageIndexList);
                }
                else
                {
                    // Removes every current page of the chapter and returns them in position
                    // order. InsertContentsPage then fills m_insertPageList.Count slots, using
                    // copies of these just-removed pages for the first slots and entries of
                    // m_insertPageList only past deleteList.Count.
                    deleteList = DeleteContentsPage(m_contentsChapterIndex, m_documentObject);
                    insertList = InsertContentsPage(m_contentsChapterIndex, m_insertPageList.Count, m_insertPageList, deleteList, m_documentObject, m_editIF);

                    // The event args compare the removed and inserted page indexes; see
                    // UpdateContentsChangedEventArgs for how each index is classified.
                    ret = UpdateContentsChangedEventArgs(deleteList, insertList);

                    // Redoのためにリストを交換
                    m_deletePageList = cloneIndexPagePairList(insertList);
                    // After this swap, m_insertPageList holds the pages that were in the chapter
                    // before this Undo, so the next Redo restores them.
                    m_insertPageList = cloneIndexPagePairList(deleteList);
                }

                // The before snapshot is cached first and then applied; ApplyContentsSettings acts
                // on whatever was cached last.
                m_binderAccessor.CacheContentsInformation(m_beforeContentsInformation);
                m_binderAccessor.ApplyContentsSettings();
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory and an already failed restore are rethrown at once, without
                // attempting any rollback.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any other failure is rolled back here. If the rollback itself throws, it is
                // replaced by CDtRestoreImpossibleException; otherwise the original exception is
                // rethrown at the end.
                try
                {
                    // ロールバック処理
                    // ページ編集IFのロールバック
                    if (openFinishFlag)
                    {
                        // Rollback is called only when m_editIF.Undo completed, as tracked by
                        // openFinishFlag.
                        m_editIF.Rollback();
                    }
                    // 目次章削除後に失敗した場合
                    if (m_isCreateNewContentsChapter)
                    {
                        if (isDeleteChapter)
                        {
                            // 章の再作成
                            m_documentObject.InsertChapter(m_contentsChapterIndex, m_chapterContents);
                        }
                    }
                    // ページ削除後に失敗した場合
                    else
                    {
                        // 挿入を取り消し
                        for (int i = insertList.Count - 1; i >= 0; i--)
                        {
                            // Inserted pages occupy slots 0 to Count-1 of the chapter, so they are
                            // removed from the highest slot down, which keeps the lower slots
                            // stable.
                            CDtCompositionPlace place = new CDtCompositionPlace(m_contentsChapterIndex, i);
                            m_documentObject.DeletePage(place);
                        }

                        // ページの再作成
                        foreach (CDtIndexPagePair pair in deleteList)
                        {
                            // Each removed page goes back at the position that currently maps to
                            // its saved document-wide page index, walking deleteList in ascending
                            // position order.
                            CDtCompositionPlace place = m_documentObject.GetPositionFromPageIndex(pair.PageIndex);
                            m_documentObject.InsertPage(place, pair.PageComposition);
                        }
                    }

                    // The rollback re-applies the after snapshot, which was in effect before this
                    // Undo started.
                    m_binderAccessor.CacheContentsInformation(m_afterContentsInformation);
                    m_binderAccessor.ApplyContentsSettings();
                }
                catch (Exception)
                {
                    // The original exception is discarded here; callers see only the restore
                    // failure with the fixed arguments shown.
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                // Reached only when the rollback succeeded, so the caller gets the original
                // exception while the document is back in its pre-Undo state.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtUpdateContentsUndoRedoCommand.Undo", "Return = {0}", ret);
            }
            // The result is either the chapter delete event, or the per-page event from
            // UpdateContentsChangedEventArgs.
            return ret;
        }

        #endregion

        #region メソッド(Redo)

        /// <summary>
        /// 目次編集処理をリドゥします
        /// </summary>
        /// <returns>リドゥによる変更</returns>
        /// <exception cref="CDtRestoreImpossibleException">ロールバック失敗</exception>
        public override CDtChangeEventArgs Redo()
        {
            CDtChangeIwbEventArgs ret = new CDtChangeIwbEventArgs();
            bool openFinishFlag = false;
            bool isDeleteChapter = false;
            List<CDtIndexPagePair> insertList = new List<CDtIndexPagePair>();
            List<CDtIndexPagePair> deleteList = new List<CDtIndexPagePair>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.Redo");

                // Mirrors Undo: the page-edit interface is redone first, and openFinishFlag
                // records that it succeeded.
                m_editIF.Redo();
                openFinishFlag = true;

                // 目次章削除の挿入
                if (m_isCreateNewContentsChapter)
                {
                    // m_chapterContents is assigned only in Undo, so this insert reuses the
                    // chapter copy taken by the preceding Undo.
                    m_documentObject.InsertChapter(m_contentsChapterIndex, m_chapterContents);
                    // In Redo this flag means the chapter was inserted; the rollback then deletes
                    // it again.
                    isDeleteChapter = true;
                    // Page indexes are read after the insert, so they are the new positions
                    // reported as added.
                    IList<int> chapterContentPageIndexList = m_documentObject.GetPageIndexListInChapter(m_contentsChapterIndex);
                    ret = CreateContentsChangedEventArgs(CDtChapterChangeSettings.DtKind.Add,
                                                         m_contentsChapterIndex,
                                                         CDtPageChangeSettings.DtKind.Add,
                                                         chapterContentPageIndexList);
                }
                else
                {
                    // Same exchange as in Undo, now starting from the swapped lists, so it
                    // reinstates the pages that Undo removed.
                    deleteList = DeleteContentsPage(m_contentsChapterIndex, m_documentObject);
                    insertList = InsertContentsPage(m_contentsChapterIndex, m_insertPageList.Count, m_insertPageList, deleteList, m_documentObject, m_editIF);

                    ret = UpdateContentsChangedEventArgs(deleteList, insertList);

                    // Undoのためにリストを交換
                    m_deletePageList = cloneIndexPagePairList(insertList);
                    // Swapping again leaves the lists ready for the next Undo.
                    m_insertPageList = cloneIndexPagePairList(deleteList);
                }

                // The after snapshot is applied, matching the state of the original edit.
                m_binderAccessor.CacheContentsInformation(m_afterContentsInformation);
                m_binderAccessor.ApplyContentsSettings();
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
                try
                {
                    // ロールバック処理
                    // ページ編集IFのロールバック
                    if (openFinishFlag)
                    {
                        // The rollback mirrors Undo's rollback but ends by re-applying the before
                        // snapshot, the state that held before Redo began.
                        m_editIF.Rollback();
                    }
                    // 目次章挿入後に失敗した場合
                    if (m_isCreateNewContentsChapter)
                    {
                        if (isDeleteChapter)
                        {
                            // 章の削除
                            m_documentObject.DeleteChapter(m_contentsChapterIndex);
                        }
                    }
                    // ページ削除後に失敗した場合
                    else
                    {
                        // 挿入を取り消し
                        for (int i = insertList.Count - 1; i >= 0; i--)
                        {
                            CDtCompositionPlace place = new CDtCompositionPlace(m_contentsChapterIndex, i);
                            m_documentObject.DeletePage(place);
                        }

                        // ページの再作成
                        foreach (CDtIndexPagePair pair in deleteList)
                        {
                            CDtCompositionPlace place = m_documentObject.GetPositionFromPageIndex(pair.PageIndex);
                            m_documentObject.InsertPage(place, pair.PageComposition);
                        }
                    }

                    m_binderAccessor.CacheContentsInformation(m_beforeContentsInformation);
                    m_binderAccessor.ApplyContentsSettings();
                }
                catch (Exception)
                {
                    // As in Undo, a failed rollback is reported only as
                    // CDtRestoreImpossibleException.
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                // The end of Redo is logged through LogLocalFunctionEnd rather than
                // LogFunctionEnd.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtUpdateContentsUndoRedoCommand.Redo", "Return = {0}", ret);
            }
            return ret;
        }

        #endregion

        #region その他メソッド

        /// <summary>
        /// ページをページリストから外します
        /// （挿入リスト生成もかねる）
        /// </summary>
        /// <param name="i_contentsChapterIndex">第一章インデックス</param>
        /// <param name="i_documentObject">データアクセスインターフェイス</param>
        /// <returns>削除リスト</returns>
        /// <exception cref="CDtRestoreImpossibleException">ロールバック失敗</exception>
        public static List<CDtIndexPagePair> DeleteContentsPage(int i_contentsChapterIndex, IDtDocumentDataAccessObject i_documentObject)
        {
            // Holds the removed pages in ascending slot order together with the document-wide page
            // index each had before removal.
            List<CDtIndexPagePair> deletedPages = new List<CDtIndexPagePair> { };
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.DeleteContentsPage", "Argument1 = {0} : Argument2 = {1}", i_contentsChapterIndex, "IDtDocumentDataAccessObject");

                // Pages are removed from the last slot toward slot 0, so the slots of the pages
                // not yet visited do not shift. An empty chapter yields an empty list.
                for (int i = i_documentObject.GetPageCountInChapter(i_contentsChapterIndex) - 1; 0 <= i; --i)
                {
                    CDtCompositionPlace cdtCompositionPlace = new CDtCompositionPlace(i_contentsChapterIndex, i);
                    CDtPageComposition pageComposition = i_documentObject.GetPage(cdtCompositionPlace);
                    // The page and its document-wide index are read before DeletePage, while the
                    // slot still refers to this page.
                    int pageIndex = i_documentObject.GetPageIndex(cdtCompositionPlace);
                    i_documentObject.DeletePage(cdtCompositionPlace);
                    // Inserting at the front while walking backwards keeps the result in ascending
                    // slot order. Example: slots 0, 1, 2 are visited as 2, 1, 0 and stored as 0,
                    // 1, 2.
                    deletedPages.Insert(0, new CDtIndexPagePair(pageIndex, pageComposition));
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
                try
                {
                    // ロールバック処理
                    int place = i_documentObject.GetPageCountInChapter(i_contentsChapterIndex);
                    foreach (CDtIndexPagePair pair in deletedPages)
                    {
                        CDtCompositionPlace cdtCompositionPlace = new CDtCompositionPlace(i_contentsChapterIndex, place);
                        i_documentObject.InsertPage(cdtCompositionPlace, pair.PageComposition);
                        place++;
                    }
                    // The list is cleared so the caller gets no stale entries, although the
                    // exception is rethrown below.
                    deletedPages.Clear();
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtUpdateContentsUndoRedoCommand.DeleteContentsPage", "Return = {0}", deletedPages);
            }
            return deletedPages;
        }

        /// <summary>
        /// ページをページリストに挿入します
        /// （削除リスト生成もかねる）
        /// 削除リストを与えた場合はそれを用いて復帰する
        /// 削除リスト及び挿入リストが与えられてない場合は空白ページ挿入する
        /// 削除リスト及び挿入リストが与えられた場合はこれらのリストから作成する
        /// </summary>
        /// <param name="i_contentsChapterIndex">第一章インデックス</param>
        /// <param name="i_insertPageCount">挿入ページ数</param>
        /// <param name="i_insertPageList">挿入するページのリスト</param>
        /// <param name="i_deletePageList">リストから削除されたページのリスト</param>
        /// <param name="i_documentObject">データアクセスインターフェイス</param>
        /// <param name="i_editIF">ページ編集インターフェイス</param>
        /// <returns>挿入リスト</returns>
        /// <exception cref="CDtRestoreImpossibleException">ロールバック失敗</exception>
        public static List<CDtIndexPagePair> InsertContentsPage(int i_contentsChapterIndex, int i_insertPageCount, List<CDtIndexPagePair> i_insertPageList, List<CDtIndexPagePair> i_deletePageList, IDtDocumentDataAccessObject i_documentObject, CDtPdfPageEditIF i_editIF)
        {
            List<CDtIndexPagePair> insertedPages = new List<CDtIndexPagePair>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtUpdateContentsUndoRedoCommand.InsertContentsPage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_contentsChapterIndex,
                    i_insertPageCount,
                    i_insertPageList,
                    i_deletePageList,
                    "IDtDocumentDataAccessObject",
                    "CDtPdfPageEditIF");

                // Fills slots 0 to i_insertPageCount-1 from the start of the chapter. For each
                // slot the page comes from i_deletePageList if it has an entry there, else from
                // i_insertPageList, else a new blank page. Example: 2 deleted and 3 to insert
                // fills slots 0 and 1 with copies of the deleted pages and slot 2 with a copy of
                // insert entry 2.
                for (int i = 0; i < i_insertPageCount; i++)
                {
                    CDtCompositionPlace cdtCompositionPlace = new CDtCompositionPlace(i_contentsChapterIndex, i);
                    CDtPageComposition pageComposition = null;

                    // 削除されたページを用いる
                    if (null != i_deletePageList && i_deletePageList.Count > i)
                    {
                        // Copy is inserted rather than the stored composition itself, so the pages
                        // kept in the lists are not placed into the document directly.
                        pageComposition = i_deletePageList[i].PageComposition.Copy();
                        i_documentObject.InsertPage(cdtCompositionPlace, pageComposition);
                    }
                    // 挿入されるページを用いる
                    else if (null != i_insertPageList && i_insertPageList.Count > i)
                    {
                        pageComposition = i_insertPageList[i].PageComposition.Copy();
                        i_documentObject.InsertPage(cdtCompositionPlace, pageComposition);
                    }
                    // ページを挿入
                    else
                    {
                        i_documentObject.InsertNewPage(cdtCompositionPlace);
                        // For a blank page the composition is read back from the document, because
                        // InsertNewPage does not return it.
                        pageComposition = i_documentObject.GetPage(cdtCompositionPlace);
                    }

                    // The page index is taken after insertion, so it is the new document-wide
                    // index, and the paper size is set from the page-edit interface for that
                    // index.
                    int pageIndex = i_documentObject.GetPageIndex(cdtCompositionPlace);
                    System.Drawing.Size pageSize = i_editIF.GetPageSizeFixed(pageIndex);
                    i_documentObject.UpdatePaperSize(cdtCompositionPlace, pageSize);
                    // Each entry pairs the new index with the composition placed at that slot;
                    // Undo and Redo keep these as the next delete list.
                    insertedPages.Add(new CDtIndexPagePair(pageIndex, pageComposition));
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
                try
                {
                    // ロールバック処理
                    for (int i = insertedPages.Count - 1; 0 <= i; --i)
                    {
                        // Pages inserted so far sit in slots 0 to Count-1, so they are removed
                        // from the highest slot down.
                        CDtCompositionPlace cdtCompositionPlace = new CDtCompositionPlace(i_contentsChapterIndex, i);
                        i_documentObject.DeletePage(cdtCompositionPlace);
                    }
                    insertedPages.Clear();
                }
                catch (Exception)
                {
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtUpdateContentsUndoRedoCommand.InsertContentsPage", "Return = {0}", insertedPages);
            }
            return insertedPages;
        }

        /// <summary>
        /// 目次編集の差分情報から変更領域情報を作成します
        /// ページの挿入・削除情報から目次編集情報にする
        /// </summary>
        /// <param name="i_chapterChangedKind">目次章の編集情報</param>
        /// <param name="i_chapterIndex">目次章のインデックス</param>
        /// <param name="i_pageChangedKind">ページの編集情報</param>
        /// <param name="i_pagePageIndexList">ページインデックスのリスト</param>
        /// <returns>目次編集情報</returns>
        public static CDtChangeIwbEventArgs CreateContentsChangedEventArgs(
            CDtChapterChangeSettings.DtKind i_chapterChangedKind,
            int i_chapterIndex,
            CDtPageChangeSettings.DtKind i_pageChangedKind,
            IList<int> i_pagePageIndexList)
        {
            // Builds one chapter entry and one page entry per index, each using the same change
            // kind; an empty index list gives an empty page list.
            CDtChangeIwbEventArgs ret = new CDtChangeIwbEventArgs();

            try
            {
                // Only i_chapterIndex is supplied to the log format.
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.CreateContentsChangedEventArgs",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_chapterIndex);

                // 章変更情報を作成
                ret.ChapterSettingsList = new List<CDtChapterChangeSettings> { };
                CDtChapterChangeSettings chapterSettings = new CDtChapterChangeSettings();
                chapterSettings.Kind = i_chapterChangedKind;
                // Add gives old -1 and new index, Delete gives old index and new -1, and None
                // gives the same index on both sides. Any other kind leaves both indexes at their
                // defaults. Example: Delete for chapter 2 records old 2 and new -1.
                if (CDtChapterChangeSettings.DtKind.Add == i_chapterChangedKind)
                {
                    chapterSettings.OldChapterIndex = -1;
                    chapterSettings.NewChapterIndex = i_chapterIndex;
                }
                else if (CDtChapterChangeSettings.DtKind.Delete == i_chapterChangedKind)
                {
                    chapterSettings.OldChapterIndex = i_chapterIndex;
                    chapterSettings.NewChapterIndex = -1;
                }
                else if (CDtChapterChangeSettings.DtKind.None == i_chapterChangedKind)
                {
                    chapterSettings.OldChapterIndex = i_chapterIndex;
                    chapterSettings.NewChapterIndex = i_chapterIndex;
                }
                ret.ChapterSettingsList.Add(chapterSettings);

                // ページ変更情報を作成
                ret.PageSettingsList = new List<CDtPageChangeSettings> { };
                // Example: Delete with pages 4, 5, 6 produces three entries with old indexes 4, 5,
                // 6 and new index -1.
                foreach (int index in i_pagePageIndexList)
                {
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = i_pageChangedKind;
                    if (CDtPageChangeSettings.DtKind.Add == i_pageChangedKind)
                    {
                        pageSettings.OldPageIndex = -1;
                        pageSettings.NewPageIndex = index;
                    }
                    else if (CDtPageChangeSettings.DtKind.Delete == i_pageChangedKind)
                    {
                        pageSettings.OldPageIndex = index;
                        pageSettings.NewPageIndex = -1;
                    }
                    else if (CDtPageChangeSettings.DtKind.None == i_pageChangedKind)
                    {
                        pageSettings.OldPageIndex = index;
                        pageSettings.NewPageIndex = index;
                    }
                    ret.PageSettingsList.Add(pageSettings);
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
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtUpdateContentsUndoRedoCommand.CreateContentsChangedEventArgs", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 目次編集の差分情報から変更領域情報を作成します
        /// （挿入または削除対応のみ作成）
        /// ページの挿入・削除情報から目次編集情報にする
        /// </summary>
        /// <param name="i_deletePageIndexList">削除されるページ情報リスト</param>
        /// <param name="i_insertPageIndexList">挿入されるページ情報リスト</param>
        /// <returns>目次編集情報</returns>
        public static CDtChangeIwbEventArgs UpdateContentsChangedEventArgs(List<CDtIndexPagePair> i_deletePageIndexList, List<CDtIndexPagePair> i_insertPageIndexList)
        {
            CDtChangeIwbEventArgs ret = new CDtChangeIwbEventArgs();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtUpdateContentsUndoRedoCommand.UpdateContentsChangedEventArgs",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_deletePageIndexList,
                                                   i_insertPageIndexList);

                // The longer list is used as the base; with equal counts the delete list is the
                // base. Only base entries produce page entries, so indexes present only in the
                // shorter list are not reported.
                List<CDtIndexPagePair> baseList = new List<CDtIndexPagePair> { };
                List<CDtIndexPagePair> targetList = new List<CDtIndexPagePair> { };
                if (i_deletePageIndexList.Count < i_insertPageIndexList.Count)
                {
                    baseList = i_insertPageIndexList;
                    targetList = i_deletePageIndexList;
                }
                else
                {
                    baseList = i_deletePageIndexList;
                    targetList = i_insertPageIndexList;
                }

                // ページ変更情報を作成
                ret.PageSettingsList = new List<CDtPageChangeSettings> { };
                foreach (CDtIndexPagePair pair in baseList)
                {
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    // 同じ情報が存在すれば変更なし
                    if (targetList.Exists(p => p.PageIndex == pair.PageIndex))
                    {
                        pageSettings.Kind = CDtPageChangeSettings.DtKind.None;
                        pageSettings.NewPageIndex = pair.PageIndex;
                        pageSettings.OldPageIndex = pair.PageIndex;
                    }
                    // targetListに含まれない情報の場合
                    // 挿入の場合
                    else if (i_insertPageIndexList.Count > i_deletePageIndexList.Count)
                    {
                        pageSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                        pageSettings.NewPageIndex = pair.PageIndex;
                        pageSettings.OldPageIndex = -1;
                    }
                    // 削除の場合
                    else
                    {
                        pageSettings.Kind = CDtPageChangeSettings.DtKind.Delete;
                        pageSettings.NewPageIndex = -1;
                        pageSettings.OldPageIndex = pair.PageIndex;
                    }
                    ret.PageSettingsList.Add(pageSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtUpdateContentsUndoRedoCommand.UpdateContentsChangedEventArgs", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 作成情報文字列を作成します。
        /// </summary>
        /// <returns>作成情報文字列</returns>
        public override string ToString()
        {
            // The command reports no description text; it always returns an empty string.
            return string.Empty;
        }

        #endregion

        #region privateメソッド
        /// <summary>
        /// インデックスと差分情報ペアのリストのコピーインスタンスを作る
        /// </summary>
        /// <param name="i_indexPagePairList">目次章差分情報のリスト</param>
        /// <returns>目次章差分情報のリストのコピーインスタンス</returns>
        private static List<CDtIndexPagePair> cloneIndexPagePairList(List<CDtIndexPagePair> i_indexPagePairList)
        {
            // Each pair goes through its own Clone, so the returned list holds the cloned pairs
            // rather than the caller's pair objects. An empty input yields an empty list.
            List<CDtIndexPagePair> ret = new List<CDtIndexPagePair>();
            foreach (CDtIndexPagePair pair in i_indexPagePairList)
            {
                ret.Add(pair.Clone());
            }
            return ret;
        }
        #endregion

    }
}
