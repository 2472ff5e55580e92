/*
 * Deletes a set of pages from both the PDF and the document structure, and keeps what it needs to
 * restore them. The constructor checks and copies the indices, InitializeEdit orders them from the
 * last page to the first, EditPdf removes the PDF pages, and EditDocument removes each page from
 * the document while recording its place and content. CreateUndoRedoCommand builds its undo
 * command from those records, and RestoreException either replays that undo or rolls back the PDF,
 * depending on how far the edit got.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    namespace DocumentEdit
    {
        internal class CDtDeletePagesEditor : CDtEditor
        {
            private const string LOG_CLASS_NAME = "CDtDeletePagesEditor";

            /// <summary>
            /// Document-wide page indices copied from the caller; InitializeEdit sorts them in
            /// descending order.
            /// </summary>
            List<int> m_deletePageIndexList;
            /// <summary>
            /// Places of the pages removed from the document, in deletion order, parallel to
            /// m_deletePageList.
            /// </summary>
            IList<CDtCompositionPlace> m_deletePagePositonList;
            /// <summary>
            /// Each removed page with the index it had before deletion; a non-empty list means at
            /// least one page has left the document.
            /// </summary>
            IList<CDtIndexPagePair> m_deletePageList;
            /// <summary>
            /// Set only after PdfEditIF.DeletePages returns, telling RestoreException that the PDF
            /// was changed.
            /// </summary>
            bool m_isPdfEditSuccess;
            private CDtDeletePagesEditor()
            {
            }

            internal CDtDeletePagesEditor(IList<int> i_deletePageIndexList, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF):base(i_documentDataAccessObject, i_pdfEditIF)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDeletePagesEditor", "Argument1 = {0}", new Object[] { i_deletePageIndexList});

                    // The range and contents-page checks run on the caller's list before it is
                    // copied, so an invalid request throws from the constructor.
                    CheckPageIndexRange(i_deletePageIndexList);
                    CheckContentsPage(i_deletePageIndexList);
                    // 削除とPDF編集後のUndoRedo設定を扱うため、アドレスのコピーではなく値のコピーをしています
                    m_deletePageIndexList = new List<int>(i_deletePageIndexList);
                    m_isPdfEditSuccess = false;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDeletePagesEditor");
                }
            }

            protected override void InitializeEdit()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");
                    // 最後尾のページから削除していくように、ソート
                    m_deletePageIndexList.Sort();
                    // Descending order means each delete leaves the indices still to be deleted
                    // unchanged: [2, 7, 4] becomes [7, 4, 2], and removing page 7 first keeps
                    // pages 4 and 2 where they were.
                    m_deletePageIndexList.Reverse();
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeEdit");
                }
            }

            protected override void EditPdf()
            {
                try
                {
                    // PDF操作
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");
                    // PDFのEditInterfaceを使いページを削除します
                    PdfEditIF.DeletePages(m_deletePageIndexList);
                    // Not reached if DeletePages throws, so the flag is true only for a completed
                    // PDF delete.
                    m_isPdfEditSuccess = true;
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
                    // ページ削除＆削除用の情報を記録
                    m_deletePagePositonList = new List<CDtCompositionPlace>();
                    m_deletePageList = new List<CDtIndexPagePair>();
                    foreach (int deletePageIndex in m_deletePageIndexList)
                    {
                        // Place and page are read before DeletePage, since neither can be looked
                        // up once the page is gone.
                        CDtCompositionPlace position = DocumentDataAccessObject.GetPositionFromPageIndex(deletePageIndex);
                        CDtPageComposition page = DocumentDataAccessObject.GetPage(position);
                        DocumentDataAccessObject.DeletePage(position);

                        // Recording happens after the page is already gone. If it fails, the page
                        // is in neither list and cannot be restored, so any failure other than
                        // running out of memory becomes CDtRestoreImpossibleException.
                        try
                        {
                            m_deletePagePositonList.Add(position);
                            m_deletePageList.Add(new CDtIndexPagePair(deletePageIndex, page));
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            throw new CDtRestoreImpossibleException("DDM", 999);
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
                    undoRedo = new UndoRedo.CDtDeletePagesUndoRedoCommand(m_deletePagePositonList, m_deletePageList, PdfEditIF, DocumentDataAccessObject);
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
                    // No page or chapter settings are set on these args here.
                    args = new CDtChangeIwbEventArgs();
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

                    // Pages already removed from the document come first: the undo command
                    // rebuilds them from the records, then DeleteForwardAllBuffer is called. The
                    // PDF is rolled back only when no page was recorded but the PDF delete
                    // completed; if neither happened, nothing is done.
                    if(m_deletePageList!=null && 0 < m_deletePageList.Count)
                    {
                        // ページを削除したのでUndoで復元を行います
                        new UndoRedo.CDtDeletePagesUndoRedoCommand(
                            m_deletePagePositonList, m_deletePageList, PdfEditIF, DocumentDataAccessObject).Undo();
                        // 後ろへ持っていたPdfバッファを削除
                        PdfEditIF.DeleteForwardAllBuffer();
                    }
                    else if (m_isPdfEditSuccess)
                    {
                        // PDF編集が完了し、文書編集に失敗したのでロールバック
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
