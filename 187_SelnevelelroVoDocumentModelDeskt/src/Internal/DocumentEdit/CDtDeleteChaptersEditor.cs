/*
 * Deletes a set of chapters, removing their pages from the PDF and the chapters from the document,
 * and keeps what it needs to undo the change. The constructor checks and copies the chapter
 * indices, and InitializeEdit sorts them in descending order, which EditPdf and EditDocument both
 * follow. EditPdf gathers the pages of every chapter and deletes them from the PDF in one call;
 * EditDocument then deletes each chapter, saving it and building the change event args as it goes.
 * CreateUndoRedoCommand and GetChangeEventArgs hand out what EditDocument stored, and
 * RestoreException replays the undo or rolls back the PDF, depending on how far the edit got.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    public class CDtDeleteChaptersEditor : CDtEditor
    {
        private const string LOG_CLASS_NAME = "CDtDeleteChaptersEditor";
        /// <summary>
        /// Chapter indices copied from the caller; InitializeEdit sorts them in descending order.
        /// </summary>
        private List<int> m_deleteChapterIndexList;
        /// <summary>
        /// Each deleted chapter with the index it had, in deletion order; an entry is added only
        /// after that chapter's delete returns.
        /// </summary>
        private IList<CDtIndexChapterPair> m_deleteChapterPairList;
        /// <summary>
        /// True only after a non-empty PDF page delete has returned.
        /// </summary>
        private bool m_editPdfSuccess;
        /// <summary>
        /// Built in EditDocument and returned as is by GetChangeEventArgs, so it stays null until
        /// EditDocument runs.
        /// </summary>
        private CDtChangeIwbEventArgs m_changeIwbEventArgs;
        
        private CDtDeleteChaptersEditor()
        {
        }

        public CDtDeleteChaptersEditor(IList<int> i_deleteChapterIndexList, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF): base(i_documentDataAccessObject, i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDeleteChaptersEditor", "Argument1 = {0}", new Object[] { i_deleteChapterIndexList});
                // Chapter indices are range-checked on the caller's list before it is copied, so
                // an invalid request throws from the constructor.
                CheckChapterIndexRange(i_deleteChapterIndexList);
                // 削除とPDF編集後のUndoRedo設定を扱うため、アドレスのコピーではなく値のコピーをしています
                m_deleteChapterIndexList = new List<int>(i_deleteChapterIndexList);
                m_editPdfSuccess = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDeleteChaptersEditor");
            }
        }


        protected override void InitializeEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");
                // 章削除前に章インデックスの降順ソートを行う
                m_deleteChapterIndexList.Sort();
                // Descending order keeps the remaining indices valid as chapters are removed: [0,
                // 2, 1] becomes [2, 1, 0].
                m_deleteChapterIndexList.Reverse();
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
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");
                // Page indices are gathered while every chapter still exists, before EditDocument
                // removes any, chapter by chapter from the highest chapter index down.
                List<int> deletePageList = new List<int>();
                foreach (int deleteChapterIndex in m_deleteChapterIndexList)
                {
                    // 削除対象ページインデックスの取得
                    IList<int> pageIndexList = DocumentDataAccessObject.GetPageIndexListInChapter(deleteChapterIndex);
                    deletePageList.AddRange(pageIndexList);
                }
                // 章削除
                if (0 < deletePageList.Count)
                {
                    // ページ削除
                    PdfEditIF.DeletePages(deletePageList);
                    // When the chosen chapters hold no pages, DeletePages is not called and this
                    // flag stays false, so RestoreException has no PDF rollback to do.
                    m_editPdfSuccess = true;
                }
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
                m_deleteChapterPairList = new List<CDtIndexChapterPair>();
                m_changeIwbEventArgs = new CDtChangeIwbEventArgs();
                m_changeIwbEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                // 削除対象の章を1章ずつ削除
                foreach (int deleteChapterIndex in m_deleteChapterIndexList)
                {
                    // 削除する章を先に保存しておく
                    CDtChapterComposition chapter = DocumentDataAccessObject.GetChapter(deleteChapterIndex);
                    // The chapter is fetched and paired with its index before DeleteChapter, since
                    // it cannot be read afterwards.
                    CDtIndexChapterPair chapterPair = new CDtIndexChapterPair(deleteChapterIndex, chapter);

                    // 章削除
                    DocumentDataAccessObject.DeleteChapter(deleteChapterIndex);
                    // Added only after DeleteChapter returns, so the list names just the chapters
                    // actually removed, which is what RestoreException undoes.
                    m_deleteChapterPairList.Add(chapterPair);
                    // For [0, 2] the loop runs 2 then 0, and appending leaves the
                    // settings ordered as old index 2, then 0.
                    CDtChapterChangeSettings chapterSettings = new CDtChapterChangeSettings();
                    // Each entry marks a deletion: NewChapterIndex -1 shows there is no new place,
                    // and OldChapterIndex is the index the chapter had.
                    chapterSettings.Kind = CDtChapterChangeSettings.DtKind.Delete;
                    chapterSettings.NewChapterIndex = -1;
                    chapterSettings.OldChapterIndex = deleteChapterIndex;

                    // 変更イベント引数生成時にUIクラスで削除対象章一つずつ、章インデックスをチェックしています。
                    // 削除後の章のインデックスが他の章に変更されてしまうと、0章を削除した後に、2章を削除する設定でUIクラスがC項目を操作する場合があるため、
                    // 章の削除引数は後ろから順に格納し、UIクラス側での手戻しによる不具合を避けます。
                    m_changeIwbEventArgs.ChapterSettingsList.Add(chapterSettings);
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
                undoRedo = new UndoRedo.CDtDeleteChapterUndoRedoCommand(m_deleteChapterPairList, PdfEditIF, DocumentDataAccessObject);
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
                args = m_changeIwbEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", new Object[] { m_changeIwbEventArgs });
            }
            return args;
        }

        /// <summary>
        /// Document-side deletions come first: if any chapter was removed, the undo command
        /// restores them and DeleteForwardAllBuffer follows. The PDF is rolled back only if no
        /// chapter was removed but the PDF delete completed; otherwise nothing is done.
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                // 章を削除したのでUndoで復元を行います
                if (m_deleteChapterPairList != null && 0 < m_deleteChapterPairList.Count)
                {
                    // Undo部分処理で、1章を削除するだけなら通常のUndoRedoクラスですが、
                    // 複数の章を削除したときの復元は、削除する章を前、後両方から順に
                    // 再復元している特殊な処理のため、特殊なUndoRedoクラスを使います
                    new UndoRedo.CDtDeleteChapterUndoRedoCommand(
                        m_deleteChapterPairList, PdfEditIF, DocumentDataAccessObject
                        ).Undo();
                    // 後ろへ持っていたPdfバッファを削除
                    PdfEditIF.DeleteForwardAllBuffer();
                }
                else if (m_editPdfSuccess)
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
