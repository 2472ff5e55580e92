/*
 * Inserts copies of a list of chapters at a chosen chapter index, and adds the pages of a
 * manuscript PDF file to the PDF when any of those chapters has pages. The constructor checks its
 * inputs and stores a copy of each chapter. EditPdf decides whether the PDF is touched at all.
 * EditDocument records each chapter index as it inserts that chapter. GetChangeEventArgs and
 * RestoreException depend on that record, so they need EditDocument to have run first. The undo
 * command is built from the target index and the stored chapters.
 */
#region Includes

using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.Common;

using Selnevel.elroVo.DocumentModel.PDFModel;
using System.IO;

#endregion

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// 原稿PDF挿入編集
    /// </summary>
    internal class CDtInsertCloneChaptersEditor : CDtEditor
    {
        #region Fields

        private const string LOG_CLASS_NAME = "CDtInsertCloneChaptersEditor";
        /// <summary>
        /// First chapter index for the insert; the chapters take consecutive indices from here.
        /// </summary>
        private int m_toChapterIndex;
        private string m_manuscriptFilePath;
        /// <summary>
        /// Holds Copy() results made in the constructor rather than the caller's instances.
        /// </summary>
        private List<CDtChapterComposition> m_chapterList;
        /// <summary>
        /// Only passed on to the change event arguments.
        /// </summary>
        private bool m_hasInvalidatedSignatures;

        // PDF編集前に追加ページを持つ章かどうか
        private bool m_hasPage = false;

        // ドキュメントに挿入した章Indexを保持している
        private List<int> m_insertedChapterIndexList;
        #endregion


        #region Constructor & Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtInsertCloneChaptersEditor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_toChapterIndex">挿入先章 Index</param>
        /// <param name="i_manuscriptFilePath">原稿PDFファイルのパス</param>
        /// <param name="i_chapterList">挿入する章群</param>
        /// <param name="i_hasInvalidatedSignatures">デジタル署名を無効化したかどうか</param>
        /// <param name="i_documentDataAccessObject">DocumentDataAccessObject</param>
        /// <param name="i_pdfEditIF">PdfPageEditIF</param>
        internal CDtInsertCloneChaptersEditor(int i_toChapterIndex, string i_manuscriptFilePath, IList<CDtChapterComposition> i_chapterList, bool i_hasInvalidatedSignatures, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            try
            {
                // The finally block writes the end log entry even when validation throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.CDtInsertCloneChaptersEditor",
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                        i_toChapterIndex, i_manuscriptFilePath, i_chapterList, i_hasInvalidatedSignatures);

                // Null is refused, but an empty path passes; the file existence check below is
                // made only for a non-empty path.
                if (i_manuscriptFilePath == null)
                {
                    // ArgumentNullException[i_manuscriptFilePath]
                    throw new ArgumentNullException("i_manuscriptFilePath");
                }
                if (i_chapterList == null)
                {
                    // ArgumentNullException[i_chapterList]
                    throw new ArgumentNullException("i_chapterList");
                }

                // Each entry is checked up front, because every chapter is later copied and
                // inserted.
                foreach (var chapter in i_chapterList)
                {
                    if (chapter == null)
                    {
                        // ArgumentNullException[i_chapterList]
                        throw new ArgumentNullException("i_chapterList", "i_chapterList内の章にnullがある");
                    }
                }

                // The insert position may equal the chapter count, which appends after the last
                // chapter. With 3 chapters, 0 to 3 are valid.
                int chapterCount = this.DocumentDataAccessObject.GetChapterCount();
                if (i_toChapterIndex < 0 || chapterCount < i_toChapterIndex)
                {
                    // ArgumentOutOfRangeException[i_toChapterIndex]
                    throw new ArgumentOutOfRangeException("i_toChapterIndex");
                }
                if (!string.IsNullOrEmpty(i_manuscriptFilePath) && !File.Exists(i_manuscriptFilePath))
                {
                    // FileNotFoundException[i_manuscriptFilePath]
                    throw new FileNotFoundException("m_manuscriptFilePath", i_manuscriptFilePath);
                }

                this.m_toChapterIndex = i_toChapterIndex;
                this.m_manuscriptFilePath = i_manuscriptFilePath;

                // Built only after every check passes, so a rejected call stores nothing.
                this.m_chapterList = new List<CDtChapterComposition>();
                foreach (CDtChapterComposition chapter in i_chapterList)
                {
                    m_chapterList.Add(chapter.Copy());
                }

                this.m_hasInvalidatedSignatures = i_hasInvalidatedSignatures;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.CDtInsertCloneChaptersEditor");
            }
        }
        #endregion

        #region Override Methods

        #region EditSequenceMethods

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void InitializeEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.InitializeEdit");
				
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.InitializeEdit");
            }
        }

        /// <summary>
        /// PDFを編集する
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.EditPdf");
				

                // Reset on each call, because RestoreException uses this flag to decide whether to
                // roll the PDF back.
                this.m_hasPage = false;

                // IDtChapterの中に挿入されるドキュメントは
                // ページを含んでいない章かもしれないので
                // ドキュメント化して、Count()を取ります。
                foreach (CDtChapterComposition chapter in this.m_chapterList)
                {
                    if (0 < chapter.GetPageCount())
                    {
                        this.m_hasPage = true;
                        break;
                    }
                }

                // When no chapter has pages, the manuscript file is never inserted and the PDF
                // stays unchanged.
                if (this.m_hasPage)
                {
                    int insertPageIndex = 0;
                    // Adds up the page counts of the chapters before the target. For example,
                    // target 2 with chapters of 4 and 3 pages gives page index 7.
                    for (int topChapterIndex = 0; topChapterIndex < this.m_toChapterIndex; ++topChapterIndex)
                    {
                        int toChapterPageCount = this.DocumentDataAccessObject.GetPageCountInChapter(topChapterIndex);
                        insertPageIndex += toChapterPageCount;
                    }

                    // The whole manuscript file is inserted at that page index in one call.
                    this.PdfEditIF.InsertPages(insertPageIndex, this.m_manuscriptFilePath);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.EditPdf");
            }
        }

        /// <summary>
        /// ドキュメントを編集する
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.EditDocument");
				

                // WARNING:
                // 本来ここで挿入していたが
                // 本編集処理は章単位であるが
                // エディタ内の編集処理は原稿単位で行われているため
                // 章だけが改まった状態になる可能性があった。
                // そのため、本メソッド呼出し前に編集処理を終えてから
                // ここで挿入を実施することとした。

                this.m_insertedChapterIndexList = new List<int>();

                for (int insertOffset = 0; insertOffset < this.m_chapterList.Count; ++insertOffset)
                {
                    // Chapters go in at consecutive indices in list order. With target 1 and three
                    // chapters, they land at 1, 2 and 3.
                    int insertChapterIndex = this.m_toChapterIndex + insertOffset;
                    this.m_insertedChapterIndexList.Add(insertChapterIndex);

                    try
                    {
                        this.DocumentDataAccessObject.InsertCloneChapter(insertChapterIndex, this.m_chapterList[insertOffset], true);
                    }
                    catch (Exception)
                    {
                        // The index was recorded before the insert, so it is removed when that
                        // insert fails, leaving only chapters that were really inserted.
                        this.m_insertedChapterIndexList.RemoveAt(this.m_insertedChapterIndexList.Count - 1);
                        // Rethrown so the failure still reaches the caller, with the record now
                        // accurate for RestoreException.
                        throw;
                    }
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.EditDocument");
            }
        }

        /// <summary>
        /// UndoRedoの生成
        /// </summary>
        /// <returns>生成したUndoRedo</returns>
        protected override Common.UndoRedo.IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            UndoRedo.CDtInsertChaptersUndoRedoCommand undoRedoCommand = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.CreateUndoRedoCommand");
				

                // Pairs each stored chapter with the index it was given, using all of
                // m_chapterList rather than the inserted-index record.
                List<CDtIndexChapterPair> insertChapterList = new List<CDtIndexChapterPair>();
                for (int insertOffset = 0; insertOffset < this.m_chapterList.Count; ++insertOffset)
                {
                    // m_toChapterIndexは常に有効な値であることの保障ができているので、この方式.
                    CDtIndexChapterPair indexChapterPair = new CDtIndexChapterPair(this.m_toChapterIndex + insertOffset, this.m_chapterList[insertOffset]);
                    insertChapterList.Add(indexChapterPair);
                }
                undoRedoCommand = new UndoRedo.CDtInsertChaptersUndoRedoCommand(insertChapterList, this.PdfEditIF, this.DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.CreateUndoRedoCommand", "Return = {0}", undoRedoCommand);
            }
            return undoRedoCommand;
        }
        /// <summary>
        /// 変更イベント引数の取得
        /// </summary>
        /// <returns></returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeIwbEventArgs changeEventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.GetChangeEventArgs");
				

                // The chapter and page lists are created here so the event arguments carry empty
                // lists rather than null when nothing is added.
                changeEventArgs = new CDtChangeIwbEventArgs();

                // 章の変更を認識するクラスの宣言と初期化および追加

                changeEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                changeEventArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                //挿入した章Indexを格納し,ChapterSettingsListに全ての章の挿入情報を追加

                for (int insertOffset = 0; insertOffset < this.m_insertedChapterIndexList.Count; ++insertOffset)
                {
                    // 章の挿入された情報を
                    // 文法処理系が繋がるために、イベント引数を作成し、格納しておく                    
                    CDtChapterChangeSettings chapterChangeSettings = new CDtChapterChangeSettings();
                    chapterChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
                    // -1 as the old index marks a chapter that did not exist before.
                    chapterChangeSettings.OldChapterIndex = -1;
                    chapterChangeSettings.NewChapterIndex = this.m_insertedChapterIndexList[insertOffset];
                    changeEventArgs.ChapterSettingsList.Add(chapterChangeSettings);

                    // 章内ページの挿入された情報を
                    // 文法処理系が繋がるために、イベント引数を作成し、格納しておく
                    int chapterPageCount = this.m_chapterList[insertOffset].GetPageCount();
                    if (0 < chapterPageCount)
                    {
                        // The first page index is read from the document after insertion. An
                        // inserted chapter starting at page 7 with 3 pages reports pages 7, 8 and
                        // 9.
                        int firstChapterPageIndex = this.DocumentDataAccessObject.GetFirstPageIndexInChapter(this.m_insertedChapterIndexList[insertOffset]);
                        for (int pageOffset = 0; pageOffset < chapterPageCount; ++pageOffset)
                        {
                            CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                            pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                            pageChangeSettings.OldPageIndex = -1;
                            pageChangeSettings.NewPageIndex = firstChapterPageIndex + pageOffset;
                            changeEventArgs.PageSettingsList.Add(pageChangeSettings);
                        }
                    }
                }

                // The signature flag given to the constructor is passed to listeners unchanged.
                changeEventArgs.HasInvalidatedSignatures = this.m_hasInvalidatedSignatures;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.GetChangeEventArgs", "Return = {0}", changeEventArgs);
            }
            return changeEventArgs;
        }
        /// <summary>
        /// 編集中に例外が発生した場合に元に戻す 
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertCloneChaptersEditor.RestoreException");
				

                // Null means EditDocument never started, so there is no chapter to delete.
                if (this.m_insertedChapterIndexList != null)
                {
                    // 最後に挿入したものを削除しなければならないので、IndexがGetChapterCount&枯渇するので、このようにGetChapterCountに依存しない方法で操作します。
                    for (int insertOffset = this.m_insertedChapterIndexList.Count - 1; 0 <= insertOffset; --insertOffset)
                    {
                        // Deletes in reverse insertion order. Each later chapter sits after the
                        // earlier ones, so removing it does not shift the indices still waiting to
                        // be deleted; for example, inserted 1, 2, 3 are deleted as 3, 2, 1.
                        this.DocumentDataAccessObject.DeleteChapter(this.m_insertedChapterIndexList[insertOffset]);
                    }
                }
            
                // PDFを編集していたら元に戻す
                if (this.EditState.HasFlag(DtEditState.EditedPdf) && this.m_hasPage)
                {
                    // Rolls back only when the PDF edit stage is recorded and EditPdf actually
                    // inserted pages.
                    this.PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertCloneChaptersEditor.RestoreException");
            }
        }
        #endregion

        #endregion
    }
}
