/*
 * Reverses and replays a page division that was applied both to a PDF, through the page edit
 * interface, and to the document's composition model. The constructor keeps sorted clones of two
 * pairs of index-aligned lists: the source pages, whose paper sizes change, and the divided pages,
 * which are added. Undo rolls the PDF back, restores the source page sizes and variable fields,
 * then deletes the divided pages from the last entry down. Redo replays the PDF, reinserts the
 * divided pages from the first entry up, swaps the sizes back, and saves and clears the source
 * pages' variable fields. The stored compositions and sizes are rewritten on every pass, so each
 * call relies on the state the previous opposite call left behind. When a step fails, each method
 * tries to put both sides back and rethrows, or throws CDtRestoreImpossibleException when that
 * attempt also fails.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// ページ分割アンドゥ・リドゥコマンドクラスです。
    /// </summary>
    internal class CDtDividePageUndoRedoCommand : CDtUndoRedoCommandBase
    {
        /// <summary>
        /// ログ出力用クラス名です。
        /// </summary>
        private new const String LOG_CLASS_NAME = "CDtInsertPagesUndoRedoCommand";

        /// <summary>
        /// 分割元ページ位置のリストです。
        /// </summary>
        private List<CDtCompositionPlace> m_sorcePagePositionList;
        /// <summary>
        /// 分割元ページペアのリストです。
        /// </summary>
        private List<CDtIndexPagePair> m_sorcePagePairList;
        /// <summary>
        /// 分割元ページの可変フィールドのリストです。
        /// </summary>
        private Dictionary<Int32, IList<String>> m_sourcePageVariableFieldList;
        /// <summary>
        /// ページ分割位置のリストです。
        /// </summary>
        private List<CDtCompositionPlace> m_dividePagePositionList;
        /// <summary>
        /// ページ分割ペアのリストです。
        /// </summary>
        private List<CDtIndexPagePair> m_dividePagePairList;
        /// <summary>
        /// PDF編集I/Fです。
        /// </summary>
        private CDtPdfPageEditIF m_editIF;

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtDividePageUndoRedoCommand()
            : base(null)
        {
            // Noop.
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_sorcePagePositionList">分割元ページ位置のリスト</param>
        /// <param name="i_sorcePagePairList">分割元ページペアのリスト</param>
        /// <param name="i_sourcePageVariableFieldList">分割元ページの可変フィールドのリスト</param>
        /// <param name="i_dividePagePositionList">ページ分割位置のリスト</param>
        /// <param name="i_dividePagePairList">ページ分割ペアのリスト</param>
        /// <param name="i_editIF">PDF編集I/F</param>
        /// <param name="i_documentObject">対象となるドキュメントのデータアクセスオブジェクト</param>
        public CDtDividePageUndoRedoCommand(
            List<CDtCompositionPlace> i_sorcePagePositionList,
            List<CDtIndexPagePair> i_sorcePagePairList,
            Dictionary<Int32, IList<String>> i_sourcePageVariableFieldList,
            List<CDtCompositionPlace> i_dividePagePositionList,
            List<CDtIndexPagePair> i_dividePagePairList,
            CDtPdfPageEditIF i_editIF,
            IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtInsertPagesUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_sorcePagePositionList, i_sorcePagePairList, i_sourcePageVariableFieldList, i_dividePagePositionList, i_dividePagePairList, i_editIF, i_documentObject);

                // Every list and the edit interface must be non-null, while i_documentObject goes
                // to the base constructor without a check here.
                if (i_sorcePagePositionList == null)
                {
                    throw new ArgumentNullException("i_sorcePagePositionList");
                }
                if (i_sorcePagePairList == null)
                {
                    throw new ArgumentNullException("i_sorcePagePairList");
                }
                if (i_sourcePageVariableFieldList == null)
                {
                    throw new ArgumentNullException("i_sourcePageVariableFieldList");
                }
                if (i_dividePagePositionList == null)
                {
                    throw new ArgumentNullException("i_dividePagePositionList");
                }
                if (i_dividePagePairList == null)
                {
                    throw new ArgumentNullException("i_dividePagePairList");
                }
                if (i_editIF == null)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // Entries are stored as clones rather than the caller's instances, then sorted;
                // updatePageSize pairs m_sorcePagePositionList[i] with m_sorcePagePairList[i], so
                // both lists must end up in the same order after sorting.
                m_sorcePagePositionList = new List<CDtCompositionPlace>();
                foreach (CDtCompositionPlace place in i_sorcePagePositionList)
                {
                    m_sorcePagePositionList.Add(place.Clone());
                }
                m_sorcePagePositionList.Sort();
                m_sorcePagePairList = new List<CDtIndexPagePair>();
                foreach (CDtIndexPagePair pair in i_sorcePagePairList)
                {
                    m_sorcePagePairList.Add(pair.Clone());
                }
                m_sorcePagePairList.Sort(CDtIndexPagePair.Compare);

                // The same alignment rule holds for divided pages, since deletePage pairs
                // m_dividePagePositionList[i] with m_dividePagePairList[i]; the ascending order is
                // what Redo inserts in and Undo deletes against in reverse.
                m_dividePagePositionList = new List<CDtCompositionPlace>();
                foreach (CDtCompositionPlace place in i_dividePagePositionList)
                {
                    m_dividePagePositionList.Add(place.Clone());
                }
                m_dividePagePositionList.Sort();
                m_dividePagePairList = new List<CDtIndexPagePair>();
                foreach (CDtIndexPagePair pair in i_dividePagePairList)
                {
                    m_dividePagePairList.Add(pair.Clone());
                }
                m_dividePagePairList.Sort(CDtIndexPagePair.Compare);

                // A separate dictionary is built so that Redo's Clear never empties the caller's
                // dictionary; the IList values are the same objects the caller passed in.
                m_sourcePageVariableFieldList = new Dictionary<Int32, IList<String>>(i_sourcePageVariableFieldList);
                m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtInsertPagesUndoRedoCommand", null);
            }
        }

        /// <summary>
        /// アンドゥを行います。
        /// </summary>
        /// <returns>変更内容イベントパラメータ</returns>
        public override CDtChangeEventArgs Undo()
        {
            CDtChangeIwbEventArgs returnValue = null;

            List<Int32> updatedIndexList = null;
            List<Int32> addedIndexList = null;

            // Set to true only after m_editIF.Undo has succeeded, telling the recovery path
            // whether the PDF side has to be redone.
            Boolean canRestore = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo", null);

                // PDF編集IFのアンドゥを実行。
                m_editIF.Undo();
                canRestore = true;

                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();

                Int32 sourcePageCount = m_sorcePagePositionList.Count;
                updatedIndexList = new List<Int32>();
                // Each index is recorded only after its size swap succeeded, so recovery swaps
                // back exactly the pages already changed.
                for (Int32 i = 0; i < sourcePageCount; ++i)
                {
                    this.updatePageSize(i);
                    updatedIndexList.Add(i);
                }

                // 可変フィールドを復元。
                if (m_sourcePageVariableFieldList != null)
                {
                    // Restores the variable-field names that Redo saved and cleared, keyed by page
                    // index.
                    foreach (KeyValuePair<Int32, IList<String>> keyValuePair in m_sourcePageVariableFieldList)
                    {
                        m_documentObject.UpdateVariableField(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                Int32 dividePageCount = m_dividePagePositionList.Count;
                addedIndexList = new List<Int32>();
                // 分割ページは、逆順で処理してよい。
                for (Int32 i = dividePageCount - 1; i >= 0; --i)
                {
                    // Deleting from the last entry down leaves the positions of lower entries
                    // unchanged. Insert(0, i) keeps addedIndexList ascending: with three divided
                    // pages the deletes run 2, 1, 0 and the list grows [2], [1, 2], [0, 1, 2].
                    this.deletePage(i);
                    addedIndexList.Insert(0, i);
                }

                returnValue = eventArgs;
            }
            catch (System.OutOfMemoryException)
            {
                // Out-of-memory and already unrecoverable failures pass straight through with no
                // recovery attempt.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                // When at least one source page was resized, the PDF is redone, the divided pages
                // already deleted are reinserted in ascending order, and a second updatePageSize
                // on each swapped page swaps its size back. Otherwise only a finished PDF undo is
                // reversed.
                try
                {
                    // 中途成功・後回し成功のいずれかが適当。ここでは、後回し成功を選択。
                    if (updatedIndexList != null && updatedIndexList.Count > 0)
                    {
                        // Undoは失敗したが、PDFのページ数は正常に戻っている。
                        m_editIF.Redo();
                        if (addedIndexList != null && addedIndexList.Count > 0)
                        {
                            foreach (Int32 addedIndex in addedIndexList)
                            {
                                // Uses the composition deletePage stored into the pair just before
                                // removing the page.
                                CDtCompositionPlace place = new CDtCompositionPlace(
                                    m_dividePagePositionList[addedIndex].ChapterIndex,
                                    m_dividePagePositionList[addedIndex].PageIndex);
                                CDtIndexPagePair pagePair = m_dividePagePairList[addedIndex];
                                m_documentObject.InsertPage(place, pagePair.PageComposition);
                            }
                        }
                        foreach (Int32 updatedIndex in updatedIndexList)
                        {
                            this.updatePageSize(updatedIndex);
                        }
                    }
                    else
                    {
                        // Undoは失敗したが、PDFは失敗前のまま。
                        if (canRestore)
                        {
                            m_editIF.Redo();
                        }
                    }
                }
                catch (Exception)
                {
                    // リストアも失敗の場合は戻せない旨を通知。
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                // Rethrows the original failure once recovery has succeeded; a failed recovery
                // instead surfaces as CDtRestoreImpossibleException.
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
            CDtChangeIwbEventArgs returnValue = null;

            List<Int32> updatedIndexList = null;
            List<Int32> addedIndexList = null;

            Boolean canRestore = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo", null);

                // PDF編集IFのリドゥを実行。
                m_editIF.Redo();
                // From here on a failure must undo the PDF redo as well.
                canRestore = true;

                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();
                eventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                Int32 dividePageCount = m_dividePagePositionList.Count;
                addedIndexList = new List<Int32>();
                // 分割ページは、昇順で処理する必要あり。
                for (Int32 i = 0; i < dividePageCount; ++i)
                {
                    // Insertion runs from the first sorted entry up, the reverse of Undo's
                    // deletion order. Insert(0, i) makes addedIndexList descending, which is the
                    // order the recovery path deletes in.
                    CDtCompositionPlace position = new CDtCompositionPlace(
                        m_dividePagePositionList[i].ChapterIndex,
                        m_dividePagePositionList[i].PageIndex);
                    CDtIndexPagePair pagePair = m_dividePagePairList[i];
                    m_documentObject.InsertPage(position, pagePair.PageComposition);
                    addedIndexList.Insert(0, i);
                }

                Int32 sourcePageCount = m_sorcePagePositionList.Count;
                updatedIndexList = new List<Int32>();
                for (Int32 i = 0; i < sourcePageCount; ++i)
                {
                    // This second swap puts back the size that Undo stored, the divided size, and
                    // stores the pre-division size for the next Undo.
                    this.updatePageSize(i);
                    updatedIndexList.Add(i);
                }

                // 可変フィールドを初期化。
                m_sourcePageVariableFieldList.Clear();
                m_sourcePageVariableFieldList = new Dictionary<Int32, IList<String>>();
                foreach (CDtCompositionPlace position in m_sorcePagePositionList)
                {
                    // 分割しているページは添付が存在しないので、可変フィールドのバックアップ情報の作成は不要。
                    Int32 pageIndex = m_documentObject.GetPageIndex(position);
                    // The names are copied into a new list before ClearVariableField, so the saved
                    // entry is separate from whatever GetVariableField returned.
                    List<String> nameList = new List<String>(m_documentObject.GetVariableField(pageIndex));
                    m_sourcePageVariableFieldList.Add(pageIndex, nameList);
                    m_documentObject.ClearVariableField(pageIndex);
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
                // When any divided page was inserted, the PDF is undone, every size swap done so
                // far is swapped back, and the inserted pages are deleted last entry first, each
                // deletePage refreshing the stored composition. Otherwise only a finished PDF redo
                // is reversed.
                try
                {
                    // 中途成功・後回し成功のいずれかが適当。ここでは、後回し成功を選択。
                    if (addedIndexList != null && addedIndexList.Count > 0)
                    {
                        // Redoは失敗したが、PDFのページ数は正常に戻っている。
                        m_editIF.Undo();
                        if (updatedIndexList != null && updatedIndexList.Count > 0)
                        {
                            foreach (Int32 updatedIndex in updatedIndexList)
                            {
                                this.updatePageSize(updatedIndex);
                            }
                        }
                        foreach (Int32 addedIndex in addedIndexList)
                        {
                            this.deletePage(addedIndex);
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

        /// <summary>
        /// ページサイズを更新する。
        /// </summary>
        /// <param name="i_index">対象ページの配置された位置</param>
        private void updatePageSize(Int32 i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePageSize", "Argument1 = {0}", i_index);

                // Swaps sizes between the stored composition and the page. For example, if the
                // stored size is S and the page currently has size D, the page is set to S and the
                // stored size becomes D; a second call sets D back and stores S, so paired calls
                // cancel.
                CDtCompositionPlace position = m_sorcePagePositionList[i_index];
                CDtPageComposition originalComposition = m_sorcePagePairList[i_index].PageComposition;
                // The page is read before UpdatePaperSize, so editedComposition carries the size
                // being replaced.
                CDtPageComposition editedComposition = m_documentObject.GetPage(position).Copy();
                m_documentObject.UpdatePaperSize(position, originalComposition.Size);
                originalComposition.Size = editedComposition.Size;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePageSize", null);
            }
        }

        /// <summary>
        /// ページを削除する。
        /// </summary>
        /// <param name="i_index">対象ページの配置された位置</param>
        private void deletePage(Int32 i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".deletePage", "Argument1 = {0}", i_index);

                CDtCompositionPlace position = m_dividePagePositionList[i_index];
                // The composition is captured before DeletePage and kept in the pair, so the next
                // Redo or recovery reinserts the page as it stood when it was removed.
                CDtPageComposition editedComposition = m_documentObject.GetPage(position);
                m_dividePagePairList[i_index].UpdatePageComposition(editedComposition);
                m_documentObject.DeletePage(position);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".deletePage", null);
            }
        }
    }
}
