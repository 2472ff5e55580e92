/*
 * Inserts the pages of a PDF file into the document, together with copies of their page
 * compositions, at a given chapter and page position. A negative chapter index in that position
 * selects a separate mode: a new empty chapter 0 is created and the pages become its first pages.
 * EditPdf inserts the file's pages at a flat page index, and EditDocument inserts the page copies
 * at consecutive positions, recording each position that succeeds. The mode flag and those
 * recorded positions then decide which undo command CreateUndoRedoCommand builds and what
 * GetChangeEventArgs reports. RestoreException uses the same record to delete the inserted pages,
 * and in first-chapter mode the new chapter as well.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnevel.elroVo.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// ページ編集 : 複製挿入クラス.
    /// </summary>
    internal class CDtInsertClonePagesEditor : CDtEditor
    {
        #region 定数

        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtInsertClonePagesEditor";

        #endregion

        #region メンバ変数

        /// <summary>最初の章に挿入を行うかどうか</summary>
        private bool m_insertFirstChapter;

        /// <summary>挿入先(最初の章に挿入するときは章添え字0、ページ添え字0とみなす)</summary>
        private CDtCompositionPlace m_toPagePosition;

        /// <summary>挿入PDFファイルパス</summary>
        private string m_manuscriptFilePath;

        /// <summary>挿入ページ配列</summary>
        private List<CDtPageComposition> m_pageList;

        /// <summary>生成によるデジタル署名の不正化があったか</summary>
        private bool m_hasInvalidatedSignatures;

        /// <summary>挿入ページ位置一覧</summary>
        private List<CDtCompositionPlace> m_insertedPagePositionList;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ(利用禁止).
        /// </summary>
        private CDtInsertClonePagesEditor()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_toPagePosition">挿入先位置(挿入ページ位置は章添え字0、ページ添え字0とみなす)</param>
        /// <param name="i_manuscriptFilePath">挿入ファイルパス</param>
        /// <param name="i_pageList">挿入ページ配列</param>
        /// <param name="i_hasInvalidatedSignatures">生成によるデジタル署名の不正化があったか</param>
        /// <param name="i_documentDataAccessObject">文書情報データアクセスインスタンス</param>
        /// <param name="i_pdfEditIF">PDF編集インターフェース</param>
        internal CDtInsertClonePagesEditor(
            CDtCompositionPlace i_toPagePosition,
            string i_manuscriptFilePath,
            IList<CDtPageComposition> i_pageList,
            bool i_hasInvalidatedSignatures,
            IDtDocumentDataAccessObject i_documentDataAccessObject,
            CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            // The try/finally logs the end of construction even when one of the argument checks
            // throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".CDtInsertClonePagesEditor",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_toPagePosition,
                    i_manuscriptFilePath,
                    i_pageList,
                    i_hasInvalidatedSignatures);

                if (i_toPagePosition == null)
                {
                    throw new ArgumentNullException("i_toPagePosition");
                }

                if (i_manuscriptFilePath == null)
                {
                    throw new ArgumentNullException("i_manuscriptFilePath");
                }

                if (i_pageList == null)
                {
                    throw new ArgumentNullException("i_pageList");
                }

                // Every element must be non-null; an empty list is accepted and leads to an edit
                // that inserts no page compositions.
                foreach (var page in i_pageList)
                {
                    if (page == null)
                    {
                        throw new ArgumentNullException(
                            "i_pageList", "i_pageList内のページにnullがありました");
                    }
                }

                // The range check applies only to a real position; the flat index may equal the
                // total page count, e.g. 10 in a 10-page document, which appends.
                if (i_toPagePosition.ChapterIndex >= 0)
                {
                    int insertIndex = ConvertToInsertIndexFromCompositionPlace(
                        i_toPagePosition, DocumentDataAccessObject);
                    if (insertIndex < 0 ||
                        insertIndex > DocumentDataAccessObject.GetTotalPageCount())
                    {
                        throw new ArgumentOutOfRangeException("i_toPagePosition");
                    }
                }

                // Pages may not be placed into a chapter the document reports as a contents
                // chapter.
                if (i_toPagePosition.ChapterIndex >= 0 &&
                    DocumentDataAccessObject.IsContentsChapter(i_toPagePosition.ChapterIndex))
                {
                    throw new InvalidOperationException("目次章への挿入");
                }

                // The file's existence is checked only here; EditPdf reads it again later.
                if (!File.Exists(i_manuscriptFilePath))
                {
                    throw new ArgumentException("file not found.", "i_manuscriptFilePath");
                }

                // A negative chapter index switches the editor into first-chapter mode for every
                // later step.
                m_insertFirstChapter = (i_toPagePosition.ChapterIndex < 0);

                if (!m_insertFirstChapter)
                {
                    m_toPagePosition = i_toPagePosition;
                }
                else
                {
                    // In first-chapter mode the target becomes the first page of the chapter
                    // EditDocument will create at index 0.
                    m_toPagePosition = new CDtCompositionPlace(0, 0);
                }

                m_manuscriptFilePath = i_manuscriptFilePath;
                // Each page is copied so that later changes to the caller's objects do not alter
                // what is inserted or undone.
                m_pageList = new List<CDtPageComposition>();
                foreach (CDtPageComposition page in i_pageList)
                {
                    m_pageList.Add(page.Copy());
                }

                // The signature flag is taken as given by the caller; this editor does not examine
                // signatures itself.
                m_hasInvalidatedSignatures = i_hasInvalidatedSignatures;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtInsertClonePagesEditor");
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
                // No preparation is needed for this edit, so only the call is logged.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");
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

                int insertIndex = 0;

                if (!m_insertFirstChapter)
                {
                    //目次章が存在するので添え字はそのまま使える
                    insertIndex = ConvertToInsertIndexFromCompositionPlace(
                        m_toPagePosition, DocumentDataAccessObject);
                }
                else
                {
                    //最初の章挿入時, 差し込みページ位置の章添え字は0固定と見做して, ページ添え字と同義に扱う
                    insertIndex = 0;
                }

                // All pages of the file are inserted as one block at the flat index; in
                // first-chapter mode index 0 places them before every existing page.
                PdfEditIF.InsertPages(insertIndex, m_manuscriptFilePath);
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

                //最初の章の挿入時は空の最初の章を新規生成する
                if (m_insertFirstChapter)
                {
                    // The new chapter at index 0 shifts existing chapters up by one, so the stored
                    // position (0, 0) now addresses the new chapter's first page.
                    DocumentDataAccessObject.InsertNewChapter(
                        0, CDtChapterComposition.DefaultName);
                }

                // The list is created only after chapter 0 has been added, which is what
                // RestoreException relies on to know that the chapter exists.
                m_insertedPagePositionList = new List<CDtCompositionPlace>();
                // Work is done on a clone so that m_toPagePosition stays unchanged for
                // CreateUndoRedoCommand.
                CDtCompositionPlace insertPosition = m_toPagePosition.Clone();

                for (int i = 0; i < m_pageList.Count; i++)
                {
                    // A clone is recorded because insertPosition is advanced in place after each
                    // insert.
                    m_insertedPagePositionList.Add(insertPosition.Clone());
                    try
                    {
                        // If this insert throws, the position recorded just before it is removed,
                        // so the list holds only pages that were inserted.
                        DocumentDataAccessObject.InsertClonePage(
                            insertPosition, m_pageList[i], true);
                    }
                    catch (Exception)
                    {
                        //挿入失敗時は挿入に成功したページ位置の情報を削除する
                        m_insertedPagePositionList.RemoveAt(m_insertedPagePositionList.Count - 1);
                        throw;
                    }

                    // Each next page goes right after the previous one, so three pages at chapter
                    // 2, page 3 land at pages 3, 4 and 5 of that chapter.
                    insertPosition.PageIndex++;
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

                //実際にinsertされたページ位置情報取得の必要があるためCompositionPlaceで挿入を行うべきだが, PDF側の編集から考慮すると最初の章の挿入時にCompositionPlaceを使うことは難しい
                //そのため挿入ページ添え字を取得した上で挿入処理をさせ, 元々でのページ挿入対象のページ情報を使って逆編集可能な編集情報を生成する
                if (!m_insertFirstChapter)
                {
                    // Each inserted page is paired with a consecutive flat index, e.g. a start
                    // index of 7 and three pages give 7, 8 and 9.
                    List<CDtIndexPagePair> removePageInformationList =
                        new List<CDtIndexPagePair>();

                    // The start index is derived from m_toPagePosition, which EditDocument left
                    // untouched by working on a clone.
                    int insertIndex = ConvertToInsertIndexFromCompositionPlace(
                        m_toPagePosition, DocumentDataAccessObject);

                    foreach (CDtPageComposition page in m_pageList)
                    {
                        CDtIndexPagePair pair = new CDtIndexPagePair(insertIndex, page);
                        removePageInformationList.Add(pair);
                        insertIndex++;
                    }

                    returnCommand = new CDtInsertPagesUndoRedoCommand(
                        m_insertedPagePositionList,
                        removePageInformationList,
                        PdfEditIF, DocumentDataAccessObject);
                }
                else
                {
                    //最初の章挿入時は元々の編集情報として章削除情報を生成する
                    List<CDtIndexChapterPair> removeChapterInformationList =
                        new List<CDtIndexChapterPair>();
                    // The pair holds chapter 0 as it is now, i.e. the new chapter that contains
                    // all inserted pages.
                    CDtIndexChapterPair pair = new CDtIndexChapterPair(
                        0, DocumentDataAccessObject.GetChapter(0));
                    removeChapterInformationList.Add(pair);

                    // Undoing this mode removes the whole new chapter instead of individual pages.
                    returnCommand = new CDtInsertChaptersUndoRedoCommand(
                        removeChapterInformationList,
                        PdfEditIF, DocumentDataAccessObject);
                }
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
            CDtChangeIwbEventArgs eventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                eventArgs = new CDtChangeIwbEventArgs();
                // A chapter Add entry at index 0 is reported only when this edit created the first
                // chapter.
                if (m_insertFirstChapter)
                {
                    eventArgs.ChapterSettingsList =
                        new List<CDtChapterChangeSettings>();

                    CDtChapterChangeSettings insertChapter =
                        new CDtChapterChangeSettings();
                    insertChapter.Kind =
                        CDtChapterChangeSettings.DtKind.Add;
                    insertChapter.OldChapterIndex = -1;
                    insertChapter.NewChapterIndex = 0;
                    eventArgs.ChapterSettingsList.Add(insertChapter);
                }

                eventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // Flat page indices are looked up from the recorded positions against the document
                // as it is after the insertion.
                foreach (CDtCompositionPlace position in m_insertedPagePositionList)
                {
                    CDtPageChangeSettings insetPage =
                        new CDtPageChangeSettings();
                    insetPage.Kind =
                        CDtPageChangeSettings.DtKind.Add;
                    insetPage.OldPageIndex = -1;
                    insetPage.NewPageIndex =
                        DocumentDataAccessObject.GetPageIndex(position);

                    eventArgs.PageSettingsList.Add(insetPage);
                }

                // The flag passed to the constructor is reported here without change.
                eventArgs.HasInvalidatedSignatures = m_hasInvalidatedSignatures;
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

                // A null list means EditDocument never got past creating the chapter, so there are
                // no pages to delete.
                if (m_insertedPagePositionList != null)
                {
                    // Deleting from the last recorded position backwards keeps earlier positions
                    // valid, e.g. pages 3 and 4 of a chapter are removed as 4 then 3.
                    for (int i = m_insertedPagePositionList.Count - 1; i >= 0; i--)
                    {
                        DocumentDataAccessObject.DeletePage(m_insertedPagePositionList[i]);
                    }

                    // The list exists only once the new chapter 0 was created, so in first-chapter
                    // mode that chapter goes as well.
                    if (m_insertFirstChapter)
                    {
                        DocumentDataAccessObject.DeleteChapter(0);
                    }
                }

                // The PDF is rolled back only when the edit state reports that the PDF step was
                // carried out.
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
        #endregion
    }
}
