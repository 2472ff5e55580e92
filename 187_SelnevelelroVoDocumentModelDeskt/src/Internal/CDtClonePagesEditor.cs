/*
 * Copies a set of existing pages and inserts the copies at one place, keeping the PDF and the
 * document's page structure in step. The constructor checks its inputs and stores its own copy of
 * the source indices and the target place. InitializeEdit sorts those indices, EditPdf copies the
 * PDF pages, and EditDocument inserts copies of the page objects while recording where each one
 * landed. CreateUndoRedoCommand and GetChangeEventArgs read those recorded places, so they need
 * EditDocument to have run first. RestoreException uses the same list to delete whatever clones
 * went in, and rolls back the PDF if the edit state says it was edited.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    namespace DocumentEdit
    {
        internal class CDtClonePagesEditor : CDtEditor
        {
            private const string LOG_CLASS_NAME = "CDtClonePagesEditor";

            /// <summary>
            /// Source pages as document-wide indices, held in a separate list so later changes to
            /// the caller's list have no effect; InitializeEdit sorts it ascending.
            /// </summary>
            List<int> m_sourcePageIndexList;
            /// <summary>
            /// Insertion place given to the constructor; EditPdf converts it to a flat index again,
            /// and EditDocument clones it as its starting place.
            /// </summary>
            CDtCompositionPlace m_toPagePosition;
            /// <summary>
            /// One entry per clone actually inserted, in insertion order; if an insert throws, its
            /// entry is removed again, so RestoreException deletes only pages that exist.
            /// </summary>
            List<CDtCompositionPlace> m_destinationPagePositionList;
            /// <summary>
            /// Copies of the source pages, parallel to m_destinationPagePositionList, so index i in
            /// one matches index i in the other.
            /// </summary>
            List<CDtPageComposition> m_pageList;
            /// <summary>
            /// Result of HasSignatureData for the source pages, passed on through the change event
            /// args.
            /// </summary>
            bool m_hasInvalidatedSignatures;

            private CDtClonePagesEditor()
            {
            }

            internal CDtClonePagesEditor(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition, IDtDocumentDataAccessObject i_documentDataAccessObject,CDtPdfPageEditIF i_pdfEditIF): base(i_documentDataAccessObject, i_pdfEditIF)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtClonePagesEditor", "Argument1 = {0} : Argument2 = {1}", new Object[] { i_sourcePageIndexList, i_toPagePosition});

                    // Null arguments are rejected before any range check uses them; an empty
                    // source list passes every check.
                    if (i_sourcePageIndexList == null)
                    {
                        throw new ArgumentNullException("i_sourcePageIndexList");
                    }
                    if (i_toPagePosition == null)
                    {
                        throw new ArgumentNullException("i_toPagePosition");
                    }
                    // 総ページ数取得
                    int totalPageCoun = DocumentDataAccessObject.GetTotalPageCount();
                    // ページインデックスの範囲チェック
                    foreach (int pageIndex in i_sourcePageIndexList)
                    {
                        // Source indices must name existing pages: with 10 pages, 0 through 9 are
                        // accepted and 10 throws.
                        if (pageIndex < 0 || pageIndex >= totalPageCoun)
                        {
                            throw new ArgumentOutOfRangeException("i_sourcePageIndexList");
                        }
                    }
                    // ページ位置の変換
                    int toInsertPageIndex = ConvertToInsertIndexFromCompositionPlace(i_toPagePosition, i_documentDataAccessObject);
                    // 挿入するインデックスの範囲チェック
                    if (toInsertPageIndex < 0 || toInsertPageIndex > totalPageCoun)
                    {
                        // Reached when the converted index is negative or past the page count; an
                        // index equal to the count is allowed and appends after the last page, so
                        // with 10 pages 10 is accepted and 11 throws.
                        throw new ArgumentOutOfRangeException("i_toPagePosition");
                    }
                    // 目次への挿入チェック
                    if (DocumentDataAccessObject.IsContentsChapter(i_toPagePosition.ChapterIndex))
                    {
                        // Copies may not go into the chapter that the data access object reports
                        // as the contents chapter.
                        throw new InvalidOperationException("目次章への挿入");
                    }
                    // A new list, so the sort in InitializeEdit does not reorder the caller's
                    // list.
                    m_sourcePageIndexList = new List<int>(i_sourcePageIndexList);
                    m_toPagePosition = i_toPagePosition;                    
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtClonePagesEditor");
                }
            }

            /// <summary>
            /// Ascending order makes the copies land in source order: sources [5, 1, 3] become [1,
            /// 3, 5], and EditDocument inserts the copy of page 1 first at the target.
            /// </summary>
            protected override void InitializeEdit()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");
                    // ページインデックスのソートを行う
                    m_sourcePageIndexList.Sort();
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeEdit");
                }
            }

            /// <summary>
            /// Reads signature data for the source pages before copying them, and converts the
            /// target place to a flat index using the document's structure at this point, then
            /// hands both lists and index to the PDF copy.
            /// </summary>
            protected override void EditPdf()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");

                    // シグネチャーが含まれているか?
                    m_hasInvalidatedSignatures = HasSignatureData(m_sourcePageIndexList);

                    // ページ位置の変換
                    int toInsertPageIndex = ConvertToInsertIndexFromCompositionPlace(m_toPagePosition, DocumentDataAccessObject);

                    // PDF ControllerのCopyPage
                    PdfEditIF.CopyPages(m_sourcePageIndexList, toInsertPageIndex);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditPdf");
                }

            }

            protected override void EditDocument()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

                    // Every source page is read and copied before any insert, because each insert
                    // shifts later page indices, and reading afterwards could pick up a clone or a
                    // shifted page instead of the intended source.
                    m_pageList = new List<CDtPageComposition>();

                    // コピー元ページ取得
                    foreach (int pageIndex in m_sourcePageIndexList)
                    {
                        // ページ位置取得
                        CDtCompositionPlace position = DocumentDataAccessObject.GetPositionFromPageIndex(pageIndex);
                        // ページ取得
                        CDtPageComposition page = DocumentDataAccessObject.GetPage(position);
                        // ページ追加
                        m_pageList.Add(page.Copy());
                    }

                    // 挿入
                    m_destinationPagePositionList = new List<CDtCompositionPlace>();
                    // Working cursor cloned from the target place, so advancing it leaves
                    // m_toPagePosition untouched.
                    CDtCompositionPlace iPagePosition = m_toPagePosition.Clone();
                    foreach (CDtPageComposition page in m_pageList)
                    {
                        // A clone is stored before the insert because the cursor changes
                        // afterwards; storing the cursor itself would make every entry share one
                        // object. Example: target chapter 1, page 2, with three copies gives
                        // places (1,2), (1,3), (1,4).
                        m_destinationPagePositionList.Add(iPagePosition.Clone());
                        // ページ挿入
                        try
                        {
                            DocumentDataAccessObject.InsertClonePage(iPagePosition, page, false);
                            // Advancing the page index keeps the copies next to each other and in
                            // sorted source order.
                            iPagePosition.PageIndex++;

                        }
                        catch (Exception)
                        {
                            // Drops the place recorded for the insert that just failed, so the
                            // list holds only inserted pages when the exception is rethrown.
                            m_destinationPagePositionList.RemoveAt(m_destinationPagePositionList.Count - 1);
                            throw;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
                }
            }
            protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
            {
                IDtEditUndoRedoCommand undoRedo = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

                    // Pairs each recorded place, turned back into a document-wide index, with the
                    // page copy inserted there; EditDocument fills both lists together, so index i
                    // matches in each.
                    List<CDtIndexPagePair> pagePairList = new List<CDtIndexPagePair>();
                    for (int i = 0; i < m_destinationPagePositionList.Count; i++)
                    {
                        CDtIndexPagePair pagePair = new CDtIndexPagePair(
                            DocumentDataAccessObject.GetPageIndex(m_destinationPagePositionList[i]),
                            m_pageList[i]);
                        pagePairList.Add(pagePair);
                    }

                    undoRedo = new CDtInsertPagesUndoRedoCommand(m_destinationPagePositionList, pagePairList, PdfEditIF, DocumentDataAccessObject);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateUndoRedoCommand", "Return = {0}", new Object[] { undoRedo });
                }
                return undoRedo;
            }

            protected override CDtChangeEventArgs GetChangeEventArgs()
            {
                CDtChangeEventArgs args = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                    CDtChangeIwbEventArgs changeIwbEventArgs = new CDtChangeIwbEventArgs();
                    changeIwbEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                    // The loop count comes from the source list while the index is used on the
                    // destination list; after a complete EditDocument the two have the same
                    // length.
                    for (int i = 0; i < m_sourcePageIndexList.Count; i++)
                    {
                        // One Add entry per copy: OldPageIndex -1 shows the page had no earlier
                        // index, and NewPageIndex is read from the document for the place where
                        // that copy was inserted.
                        CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                        pageSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                        pageSettings.OldPageIndex = -1;
                        pageSettings.NewPageIndex = DocumentDataAccessObject.GetPageIndex(m_destinationPagePositionList[i]);
                        changeIwbEventArgs.PageSettingsList.Add(pageSettings);
                    }

                    // Passes on the signature result recorded in EditPdf.
                    changeIwbEventArgs.HasInvalidatedSignatures = m_hasInvalidatedSignatures;

                    args = changeIwbEventArgs;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", new Object[] { args });
                }
                return args;
            }

            public override void RestoreException()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                    // Null means EditDocument never reached its insert loop, so there are no
                    // clones in the document to remove.
                    if (m_destinationPagePositionList != null)
                    {
                        // Deletes from the last recorded place back to the first, so earlier
                        // places still point at their clones: with (1,2), (1,3), (1,4), deleting
                        // (1,4) first leaves the other two unchanged.
                        for (int i = m_destinationPagePositionList.Count - 1; i >= 0; i--)
                        {
                            DocumentDataAccessObject.DeletePage(m_destinationPagePositionList[i]);
                        }
                    }

                    // The PDF is rolled back only when the edit state has the EditedPdf flag; the
                    // document-side deletion above runs either way.
                    if (EditState.HasFlag(DtEditState.EditedPdf))
                    {
                        PdfEditIF.Rollback();
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
                }
            }
        }
    }
}
