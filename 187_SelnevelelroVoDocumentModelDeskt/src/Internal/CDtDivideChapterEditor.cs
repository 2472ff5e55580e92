/*
 * Splits one chapter in two at a given page by inserting a new chapter after it and moving that
 * page and every later page of the chapter into it. The PDF is left as it is, so this editor is
 * built without a PDF edit interface, and its InitializeEdit and EditPdf do nothing. EditDocument
 * inserts the chapter and moves the pages, setting two flags as it goes; RestoreException uses
 * them to choose between undoing the whole split and undoing only the chapter insert. The undo
 * command and the change event args both need the new chapter index computed in EditDocument, so
 * they must come after it.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    namespace DocumentEdit
    {
        public class CDtDivideChapterEditor : CDtEditor
        {
            private const string LOG_CLASS_NAME = "CDtDivideChapterEditor";

            /// <summary>
            /// True once the new chapter has been inserted.
            /// </summary>
            bool m_isInsertNewChapterSuccess;
            /// <summary>
            /// True once at least one page has been moved into the new chapter.
            /// </summary>
            bool m_isMovePagesSuccess;
            /// <summary>
            /// Document-wide index of the first page that goes into the new chapter.
            /// </summary>
            int m_dividePageIndex;
            string m_divideChapterName;
            /// <summary>
            /// Index of the inserted chapter, one past the chapter being split; set in
            /// EditDocument.
            /// </summary>
            int m_newChapterIndex;

            private CDtDivideChapterEditor()
            {
            }

            public CDtDivideChapterEditor(int i_pageIndex, string i_chapterName, IDtDocumentDataAccessObject i_documentDataAccessObject) : base(i_documentDataAccessObject)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDivideChapterEditor", "Argument1 = {0} : Argument2 = {1}", new Object[] { i_pageIndex, i_chapterName });

                    // The single index is wrapped in a list so the base-class range and
                    // contents-page checks can be reused.
                    IList<int> targetPageIndexList = new int[] { i_pageIndex } ;
                    CheckPageIndexRange(targetPageIndexList);
                    CheckContentsPage(targetPageIndexList);
                    // An empty name is rejected as well as null, both with ArgumentNullException.
                    if (String.IsNullOrEmpty(i_chapterName))
                    {
                        throw new ArgumentNullException("i_chapterName");
                    }
                    // 分割対象のページ位置とページ位置設定を記録
                    m_dividePageIndex = i_pageIndex;
                    // The name is stored as given and used only when EditDocument inserts the
                    // chapter.
                    m_divideChapterName = String.Copy(i_chapterName);

                    m_isInsertNewChapterSuccess = false;
                    m_isMovePagesSuccess = false;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDivideChapterEditor");
                }
            }

            protected override void InitializeEdit()
            {
                // 今の所、ここでやることは無し
            }

            protected override void EditPdf()
            {
                // 章分割はPDFはそのまま、クラス設定を変更するだけです
            }

            protected override void EditDocument()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");
                    // 章の挿入＆ページ移動

                    // 分割対象章の取得
                    CDtCompositionPlace position = DocumentDataAccessObject.GetPositionFromPageIndex(m_dividePageIndex);
                    // The new chapter goes directly after the chapter holding the divide page;
                    // position.PageIndex is that page's index within its chapter.
                    m_newChapterIndex = position.ChapterIndex + 1;

                    // 新章を分割位置+1の章位置に挿入
                    DocumentDataAccessObject.InsertInheritedChapter(position.ChapterIndex, m_newChapterIndex, m_divideChapterName);
                    // Set right after the insert, so if a move below fails, RestoreException can
                    // still remove the chapter.
                    m_isInsertNewChapterSuccess = true;
                    // Every move targets page 0 of the new chapter.
                    CDtCompositionPlace moveDestinationPosition = new CDtCompositionPlace(m_newChapterIndex, 0);

                    // 分割対象者のページを新章の先頭に移動
                    int pageCountInTargetChapter = DocumentDataAccessObject.GetPageCountInChapter(position.ChapterIndex);
                    // Pages are moved from the last one back to the divide page, each to the front
                    // of the new chapter, which keeps their order: in a 5-page chapter split at
                    // page 2, pages 4, 3 and 2 move in turn and end up as pages 0, 1 and 2 of the
                    // new chapter. Moving from the end also keeps the indices still to be moved
                    // valid in the source chapter.
                    for (int pageIndex = position.PageIndex, currentIndex= pageCountInTargetChapter-1; pageIndex <= currentIndex; currentIndex--)
                    {
                        CDtCompositionPlace movePosition = new CDtCompositionPlace(position.ChapterIndex, currentIndex);
                        DocumentDataAccessObject.MovePage(moveDestinationPosition, movePosition);
                        if (!m_isMovePagesSuccess)
                        {
                            m_isMovePagesSuccess = true;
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
                    // m_newChapterIndex - 1 is the index of the chapter that was split.
                    undoRedo = new CDtDivideChapterUndoRedoCommand(m_newChapterIndex - 1, m_newChapterIndex, m_dividePageIndex, DocumentDataAccessObject);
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
                    // 移動先の章設定
                    CDtChangeIwbEventArgs changeIwbEventArgs = new CDtChangeIwbEventArgs();
                    changeIwbEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                    CDtChapterChangeSettings newChapterSettings = new CDtChapterChangeSettings();
                    newChapterSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
                    newChapterSettings.NewChapterIndex = m_newChapterIndex;
                    newChapterSettings.OldChapterIndex = -1;
                    changeIwbEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                    changeIwbEventArgs.ChapterSettingsList.Add(newChapterSettings);
                    // 移動ページの設定
                    changeIwbEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();
                    // One Move entry per page now in the new chapter, with old and new index
                    // equal, because the pages move in order into the chapter right after and keep
                    // their document-wide indices. Example: a split at document page 7 into a new
                    // chapter of 3 pages gives entries for 7, 8 and 9.
                    for (int pageIndex = m_dividePageIndex + DocumentDataAccessObject.GetPageCountInChapter(m_newChapterIndex) - 1, iPageIndex = m_dividePageIndex;
                             iPageIndex <= pageIndex; iPageIndex++)
                    {
                        CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                        pageSettings.Kind = CDtPageChangeSettings.DtKind.Move;
                        pageSettings.OldPageIndex = iPageIndex;
                        pageSettings.NewPageIndex = iPageIndex;
                        changeIwbEventArgs.PageSettingsList.Add(pageSettings);
                    }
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
                    // Once any page has moved, the whole split is undone; if only the chapter was
                    // inserted, just that insert is undone; if neither flag is set, the document
                    // was not changed.
                    if (m_isMovePagesSuccess)
                    {
                        // ページ移動が実施されたので復元を行います
                        new CDtDivideChapterUndoRedoCommand(m_newChapterIndex - 1, m_newChapterIndex, m_dividePageIndex, DocumentDataAccessObject).Undo();
                    } else if (m_isInsertNewChapterSuccess)
                    {
                        // 章挿入が実施されたので復元を行います
                        new CDtInsertNewChapterUndoRedoCommand(m_newChapterIndex, DocumentDataAccessObject).Undo();
                    }
                    // 章分割時はPDFは変更していないので、ロールバックの必要はありません
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
                }
            }
        }
    }
}
