/*
 * Copies whole chapters and inserts the copies as a block in front of a target chapter, changing
 * both the PDF pages and the chapter structure. The constructor checks every index against the
 * chapter count at construction time. InitializeEdit sorts the source indices, and EditPdf and
 * EditDocument both walk that sorted list: EditPdf copies the pages, and EditDocument inserts
 * copied chapter compositions at consecutive indices. The fields those two methods fill are the
 * only input for CreateUndoRedoCommand, GetChangeEventArgs and RestoreException. Those three
 * therefore give correct results only after the edit steps have recorded what was inserted.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// 章編集 : 複製挿入クラス.
    /// </summary>
    internal class CDtCloneChaptersEditor : CDtEditor
    {
        #region 定数

        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtCloneChaptersEditor";

        #endregion

        #region メンバ変数

        /// <summary>
        /// Chapter index the copies are inserted before; a value equal to the chapter count appends
        /// them after the last chapter.
        /// </summary>
        private int m_toChapterIndex;
        /// <summary>
        /// Private copy of the caller's source indices, sorted in place by InitializeEdit;
        /// duplicates pass validation, so a chapter listed twice is copied twice.
        /// </summary>
        private List<int> m_sourceChapterIndexList;
        /// <summary>
        /// Page indices of all source chapters, concatenated in sorted chapter order; an empty list
        /// means EditPdf did not touch the PDF.
        /// </summary>
        private List<int> m_sourcePageIndexList;
        /// <summary>
        /// Chapter indices where copies were actually inserted; a failed insert is removed again,
        /// so RestoreException deletes only real insertions.
        /// </summary>
        private List<int> m_destinationChapterIndexList;
        /// <summary>
        /// Contiguous page indices the copied pages occupy, starting at the first page of the
        /// target chapter.
        /// </summary>
        private List<int> m_destinationPageIndexList;
        /// <summary>
        /// Copies of the source chapters; entry i was inserted at m_destinationChapterIndexList[i],
        /// and CreateUndoRedoCommand pairs them by that position.
        /// </summary>
        private List<CDtChapterComposition> m_chapterList;

        /// <summary>生成によるデジタル署名の不正化があったか</summary>
        private bool m_hasInvalidatedSignatures;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ(利用禁止).
        /// </summary>
        private CDtCloneChaptersEditor()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_sourceChapterIndexList">元章添え字一覧</param>
        /// <param name="i_toChapterIndex">先章添え字(元章添え字一覧の章の直前の位置に挿入する)</param>
        /// <param name="i_documentDataAccessObject">文書情報データアクセスインスタンス</param>
        /// <param name="i_pdfEditIF">PDF編集インターフェース</param>
        internal CDtCloneChaptersEditor(
            IList<int> i_sourceChapterIndexList,
            int i_toChapterIndex,
            IDtDocumentDataAccessObject i_documentDataAccessObject,
            CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            // The try/finally makes sure the end of the call is logged even when validation
            // throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".CDtCloneChaptersEditor",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sourceChapterIndexList,
                    i_toChapterIndex);

                if (i_sourceChapterIndexList == null)
                {
                    throw new ArgumentNullException("i_sourceChapterIndexList");
                }

                // Indices are checked against the chapter count at construction; the document must
                // not change shape before the edit runs.
                int chapterCount = DocumentDataAccessObject.GetChapterCount();

                // Each source index must name an existing chapter; an empty list passes and later
                // produces an edit that inserts nothing.
                foreach (int index in i_sourceChapterIndexList)
                {
                    if (index < 0 || index >= chapterCount)
                    {
                        throw new ArgumentOutOfRangeException(
                            "i_sourceChapterIndexList");
                    }
                }

                // The upper bound is inclusive because inserting before index chapterCount means
                // appending at the end.
                if (i_toChapterIndex < 0 || i_toChapterIndex > chapterCount)
                {
                    throw new ArgumentOutOfRangeException(
                            "i_toChapterIndex");
                }

                // A copy is taken so the Sort in InitializeEdit does not reorder the caller's list
                // and later caller changes have no effect here.
                m_sourceChapterIndexList = new List<int>(i_sourceChapterIndexList);
                m_toChapterIndex = i_toChapterIndex;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtCloneChaptersEditor");
            }
        }

        #endregion

        #region メンバメソッド[protected]

        /// <summary>
        /// 前処理を行います(状態を更新する前に呼ばれます).
        /// </summary>
        protected override void InitializeEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");
                // Sorting puts the copies in document order, e.g. {3, 1} becomes {1, 3}, and keeps
                // the page order from EditPdf aligned with the chapter order from EditDocument.
                m_sourceChapterIndexList.Sort();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeEdit");
            }
        }

        /// <summary>
        /// 文書情報の編集を行います.
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");

                // Both lists are created afresh here, so RestoreException can tell from a null or
                // empty page list whether any PDF copy was attempted.
                m_sourcePageIndexList = new List<int>();
                m_destinationPageIndexList = new List<int>();

                foreach (int index in m_sourceChapterIndexList)
                {
                    IList<int> pageInChapter = DocumentDataAccessObject.GetPageIndexListInChapter(index);
                    m_sourcePageIndexList.AddRange(pageInChapter);
                }

                // When the selected chapters hold no pages, the PDF is left untouched, the
                // signature flag stays false and no destination pages are reported.
                if (m_sourcePageIndexList.Count > 0)
                {
                    // The flag reflects signature data on the pages being copied and is later
                    // passed on through GetChangeEventArgs.
                    m_hasInvalidatedSignatures = HasSignatureData(m_sourcePageIndexList);

                    // The insert page index is the total page count of all chapters before the
                    // target, e.g. chapters of 2, 3 and 4 pages with target 2 give 5; it needs the
                    // chapters in front of the target to be unchanged at this point.
                    int insertIndex = 0;
                    for (int i = 0; i < m_toChapterIndex; i++)
                    {
                        insertIndex += DocumentDataAccessObject.GetPageCountInChapter(i);
                    }
                    // Copied pages land contiguously, so 4 source pages inserted at 5 occupy 5, 6,
                    // 7 and 8.
                    for (int i = 0; i < m_sourcePageIndexList.Count; ++i)
                    {
                        m_destinationPageIndexList.Add(insertIndex + i);
                    }

                    PdfEditIF.CopyPages(m_sourcePageIndexList, insertIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditPdf");
            }
        }

        /// <summary>
        /// ドキュメントの編集を行います.
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

                // All chapters are copied before any insertion, because each insertion would shift
                // the indices of chapters after it.
                m_chapterList = new List<CDtChapterComposition>();
                foreach (int index in m_sourceChapterIndexList)
                {
                    CDtChapterComposition original =
                        DocumentDataAccessObject.GetChapter(index);
                    m_chapterList.Add(original.Copy());
                }

                m_destinationChapterIndexList = new List<int>();
                // Each copy goes right after the previous one, so two copies with target 2 land at
                // chapters 2 and 3 and keep their sorted order.
                int insertTmpChapterIndex = m_toChapterIndex;
                foreach (CDtChapterComposition chapter in m_chapterList)
                {
                    // The index is recorded before the insert so that the catch can drop it on
                    // failure, leaving only chapters that really exist.
                    m_destinationChapterIndexList.Add(insertTmpChapterIndex);
                    try
                    {
                        DocumentDataAccessObject.InsertCloneChapter(
                            insertTmpChapterIndex, chapter, false);
                        insertTmpChapterIndex++;
                    }
                    catch (Exception)
                    {
                        //挿入失敗時は挿入に成功した章位置の情報を削除する
                        m_destinationChapterIndexList.RemoveAt(m_destinationChapterIndexList.Count - 1);
                        throw;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
            }
        }

        /// <summary>
        /// 実行された編集に応じた編集情報を生成し返します.
        /// </summary>
        /// <returns>編集情報の実体</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand returnCommand = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

                List<CDtIndexChapterPair> removeChapterInformationList = new List<CDtIndexChapterPair>();
                // Pairing by position assumes every insert succeeded, which holds when this runs
                // after EditDocument completed without throwing.
                for (int i = 0; i < m_destinationChapterIndexList.Count; ++i)
                {
                    CDtIndexChapterPair pair = new CDtIndexChapterPair(
                        m_destinationChapterIndexList[i], m_chapterList[i]);
                    removeChapterInformationList.Add(pair);
                }

                // The command receives the inserted chapter positions with their contents,
                // together with the PDF and document access it needs to reverse the insertion.
                returnCommand = new CDtInsertChaptersUndoRedoCommand(
                    removeChapterInformationList,
                    PdfEditIF, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + ".CreateUndoRedoCommand",
                    "Return = {0}", returnCommand);
            }

            return returnCommand;
        }

        /// <summary>
        /// 編集状態に応じた変更情報を作成し返します.
        /// </summary>
        /// <returns>変更情報</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs eventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                CDtChangeIwbEventArgs castedEventArgs = new CDtChangeIwbEventArgs();

                castedEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                // One Add entry is reported per inserted chapter; OldChapterIndex is -1 because
                // the chapter had no earlier position.
                for (int i = 0; i < m_destinationChapterIndexList.Count; ++i)
                {
                    CDtChapterChangeSettings insertChapter = new CDtChapterChangeSettings();
                    insertChapter.Kind = CDtChapterChangeSettings.DtKind.Add;
                    insertChapter.OldChapterIndex = -1;
                    insertChapter.NewChapterIndex = m_destinationChapterIndexList[i];
                    castedEventArgs.ChapterSettingsList.Add(insertChapter);
                }

                castedEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();
                // Pages are reported the same way, one Add entry per destination page index
                // computed in EditPdf.
                for (int i = 0; i < m_destinationPageIndexList.Count; ++i)
                {
                    CDtPageChangeSettings insertPage = new CDtPageChangeSettings();
                    insertPage.Kind = CDtPageChangeSettings.DtKind.Add;
                    insertPage.OldPageIndex = -1;
                    insertPage.NewPageIndex = m_destinationPageIndexList[i];
                    castedEventArgs.PageSettingsList.Add(insertPage);
                }

                // False when no pages were copied, since EditPdf only sets it inside its non-empty
                // branch.
                castedEventArgs.HasInvalidatedSignatures = m_hasInvalidatedSignatures;

                eventArgs = castedEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + ".GetChangeEventArgs",
                    "Return = {0}", eventArgs);
            }

            return eventArgs;
        }

        /// <summary>
        /// 例外発生後のロールバックを行います.
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                // A null list means EditDocument never started, so there are no chapters to
                // remove.
                if (m_destinationChapterIndexList != null)
                {
                    // Deleting from the last inserted index backwards keeps earlier indices valid,
                    // e.g. copies at 2 and 3 are removed as 3 then 2.
                    for (int i = m_destinationChapterIndexList.Count - 1; i >= 0; i--)
                    {
                        DocumentDataAccessObject.DeleteChapter(m_destinationChapterIndexList[i]);
                    }
                }

                // The PDF is rolled back only when EditPdf collected pages to copy, because
                // otherwise it made no PDF change.
                if (m_sourcePageIndexList != null && m_sourcePageIndexList.Count > 0)
                {
                    PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
            }
        }

        #endregion
    }
}
