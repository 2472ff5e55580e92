/*
 * Exposes the binder file's document to the document model: document names, the structure editor,
 * chapter IDs and a chapter's default page size. The binder file is required at construction,
 * while the print settings handler arrives later through InitializeData and is needed only by
 * GetDefaultPageSizeOfChapter. The static pair CreateDocumentStructureEditor and
 * DeleteDocumentStructureEditor builds and disposes standalone editors that are independent of any
 * handler instance. Page size comes from the document's first page in the chapter when the chapter
 * has pages; otherwise it is derived from the paper settings and the current device.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
    using Binder;
    using Binder.Common;
    using Common;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    /// <summary>
    /// ドキュメント情報のハンドラー
    /// </summary>
    internal class CDtDocumentHandler
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentHandler";

        #endregion

        #region メンバ変数
        /// <summary>
        /// Binderファイルのクラス
        /// </summary>
        private CDtBinderFile m_binderFile;

        /// <summary>
        /// 印刷設定のハンドラクラス
        /// </summary>
        private CDtPrintSettingsHandler m_printSettingsHandler;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderFile">バインダーファイルクラスのインスタンス</param>
        internal CDtDocumentHandler(CDtBinderFile i_binderFile)
        {
            try
            {
                // Logs the literal type name instead of the argument's contents.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDocumentHandler", "Argument1 = {0}", "CDtBinderFile");

                // Guarantees m_binderFile is non-null from here on, although several methods still
                // recheck it.
                if (i_binderFile == null)
                {
                    throw new ArgumentNullException("i_binderFile");
                }

                this.m_binderFile = i_binderFile;
                // Stays null until InitializeData; GetDefaultPageSizeOfChapter throws
                // InvalidOperationException while it is null.
                this.m_printSettingsHandler = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDocumentHandler", null);
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// データの初期化
        /// </summary>
        /// <param name="i_printSettingsHandler">印刷設定ハンドラ</param>
        internal void InitializeData(CDtPrintSettingsHandler i_printSettingsHandler)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeData", "Argument1 = {0}", i_printSettingsHandler);

                this.m_printSettingsHandler = i_printSettingsHandler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeData", null);
            }
        }
        /// <summary>
        /// ドキュメント構成を編集するクラスのインスタンスを取得する。
        /// </summary>
        /// <returns>
        /// ドキュメント構成を編集するクラスのインスタンス
        /// </returns>
        internal IDtDocumentDataAccessObject GetDocumentStructureEditor()
        {
            CDtDocumentStructureEditor editor = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentStructureEditor", null);

                if (this.m_binderFile == null)
                {
                    throw new InvalidOperationException("m_binderFileがnull");
                }

                // Returns the binder file's own editor instance, unlike
                // CreateDocumentStructureEditor, which builds a new one.
                editor = this.m_binderFile.EditDocument;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentStructureEditor", "Return = {0}", "IDtDocumentDataAccessObject");
            }

            return editor;
        }

        /// <summary>
        /// ドキュメント構成を編集するクラスのインスタンスを生成する。
        /// </summary>
        /// <param name="i_documentStructureFilePath">ドキュメント構造のファイル</param>
        /// <returns>生成したドキュメント構成を編集するクラスのインスタンス</returns>
        internal static IDtDocumentDataAccessObject CreateDocumentStructureEditor(string i_documentStructureFilePath)
        {
            CDtDocumentStructureEditor editor = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateDocumentStructureEditor", "Argument1 = {0}", i_documentStructureFilePath);

                // Each call builds a new editor from the given file; DeleteDocumentStructureEditor
                // disposes it.
                editor = new CDtDocumentStructureEditor(i_documentStructureFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateDocumentStructureEditor", "Return = {0}", "IDtDocumentDataAccessObject");
            }

            return editor;
        }

        /// <summary>
        /// ドキュメント構成を編集するクラスのインスタンスを解放する。
        /// </summary>
        /// <param name="i_documentDataAccessObject">ドキュメント構成を編集するクラスのインスタンス</param>
        internal static void DeleteDocumentStructureEditor(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteDocumentStructureEditor", "Argument1 = {0}", i_documentDataAccessObject);

                if (i_documentDataAccessObject == null)
                {
                    throw new ArgumentNullException("i_documentDataAccessObject");
                }

                // Only CDtDocumentStructureEditor instances can be released; other implementations
                // cause an ArgumentException.
                CDtDocumentStructureEditor editor = i_documentDataAccessObject as CDtDocumentStructureEditor;
                if (editor == null)
                {
                    throw new ArgumentException("i_documentDataAccessObject is not CDtDocumentStructureEditor.");
                }

                editor.Dispose();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteDocumentStructureEditor", null);
            }
        }

        /// <summary>
        /// ドキュメント名を取得する。
        /// </summary>
        /// <returns>
        /// ドキュメント名を返す。
        /// </returns>
        internal string GetDocumentName()
        {
            string documentName = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentName", null);

                // Returns empty when there is no binder file or no Document; note that Document is
                // checked while DocumentName is read.
                if (this.m_binderFile != null && this.m_binderFile.Document != null)
                {
                    documentName = this.m_binderFile.DocumentName;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentName", "Return = {0}", documentName);
            }

            return documentName;
        }

        /// <summary>
        /// ドキュメント名を設定する。
        /// </summary>
        /// <param name="i_documentName">設定したいドキュメント名</param>
        internal void SetDocumentName(string i_documentName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetDocumentName", "Argument1 = {0}", i_documentName);

                // Ignored without error when no document is loaded.
                if (this.m_binderFile != null && this.m_binderFile.Document != null)
                {
                    this.m_binderFile.DocumentName = i_documentName;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetDocumentName", null);
            }
        }

        /// <summary>
        /// 代表のドキュメント名を取得します。
        /// </summary>
        /// <returns>
        /// 代表のドキュメント名。
        /// </returns>
        internal string GetRepresentativeDocumentName()
        {
            string documentName = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetRepresentativeDocumentName", null);

                // Returns the name of the first chapter that is not a contents chapter; for
                // example, the chapters contents, "Intro", "Body" give "Intro". With no chapters,
                // or only contents chapters, the result stays empty.
                if (this.m_binderFile != null && this.m_binderFile.EditDocument != null)
                {
                    int chapterCount = this.m_binderFile.EditDocument.GetChapterCount();

                    for (int chapterIndex = 0; chapterIndex < chapterCount; ++chapterIndex)
                    {
                        if (this.m_binderFile.EditDocument.IsContentsChapter(chapterIndex) != true)
                        {
                            documentName = string.Copy(this.m_binderFile.EditDocument.GetChapter(chapterIndex).Name);
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetRepresentativeDocumentName", "Return = {0}", documentName);
            }

            return documentName;
        }

        /// <summary>
        /// 章インデックスをドキュメント構成情報の章IDに変換する。
        /// </summary>
        /// <param name="i_chapterIndex">繰り返し番号 (0 から始まる)</param>
        /// <returns>指定した章インデックスのドキュメント構造情報を取得できた場合、その ID を返す</returns>
        internal uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex)
        {
            uint chapterID = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertToChapterIDFromChapterIndex", "Argument1 = {0}", i_chapterIndex);

                // Only negative indexes are rejected here; an index past the last chapter is left
                // to GetChapter.
                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                chapterID = this.m_binderFile.EditDocument.GetChapter(i_chapterIndex).ID;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertToChapterIDFromChapterIndex", "Return = {0}", chapterID);
            }

            return chapterID;
        }

        /// <summary>
        /// 指定章の章インデックスから、指定用紙サイズを取得する。
        /// </summary>
        /// <param name="i_chapterIndex">章のインデックス</param>
        /// <param name="i_defaultSettings">システム環境設定・ドキュメントのプロパティ保持Class</param>
        /// <returns>取得したドキュメントの指定用紙サイズ</returns>
        internal Size GetDefaultPageSizeOfChapter(int i_chapterIndex, CDtDefaultSettings i_defaultSettings)
        {
            Size size = System.Windows.Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDefaultPageSizeOfChapter", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_defaultSettings);

                if (this.m_printSettingsHandler == null)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull");
                }

                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                // A chapter with pages takes the size of its first page from the PDF model, so the
                // paper settings below are not consulted.
                if (this.m_binderFile.EditDocument.GetChapter(i_chapterIndex).GetPageCount() > 0)
                {
                    int pageIndex = this.m_binderFile.EditDocument.GetFirstPageIndexInChapter(i_chapterIndex);

                    size = this.m_binderFile.Document.GetPDFModelData().PdfModel.GetPdfBasicIF().GetPageSizePt(pageIndex);
                }
                else
                {
                    System.Drawing.Size sizeAPIWrapper = new System.Drawing.Size();

                    // ドキュメント設定変更系機能も印刷設定を行うことを前提にする
                    // 章ごとの設定を確認し、章ごとの設定がなければドキュメントの設定を元にサイズを取得する
                    CDtPrintSettings printSettings = null;
                    // A chapter-level paper size takes precedence; otherwise the document-level
                    // print settings supply the size and orientation.
                    if (this.m_printSettingsHandler.GetChapterValue(i_chapterIndex, DtAttribute.PaperSize) != null)
                    {
                        printSettings = this.m_printSettingsHandler.GetChapterPrintSettings(i_chapterIndex);
                    }
                    else
                    {
                        printSettings = this.m_printSettingsHandler.GetDocumentPrintSettings();
                    }
                    int paperSize = (int)printSettings.GetValue(DtAttribute.PaperSize);

                    DtPaperOrient paperOrient = DtPaperOrient.Portrait;

                    // Paper size 0 takes width, height and orientation from the default settings
                    // instead of the device.
                    if (paperSize == 0)
                    {
                        paperOrient = i_defaultSettings.PaperOrient;
                        sizeAPIWrapper.Width = i_defaultSettings.PaperWidth;
                        sizeAPIWrapper.Height = i_defaultSettings.PaperHeight;
                    }
                    else if (CDtMixedPaperInformation.IsMixedPaper(paperSize))
                    {
                        paperOrient = (DtPaperOrient)printSettings.GetValue(DtAttribute.PaperOrient);

                        var list = this.m_binderFile.CurrentDevice.GetOutputPaperAlternative();
                        // For mixed paper, the small-paper component is resolved to a fixed size
                        // ID using the device's output paper alternatives, and that ID is then
                        // looked up like a regular size.
                        int mixedPaperId = CDtMixedPaperInformation.GetFixedPaperSizeID(paperSize, DtComponentMixedPaper.SmallPaper, list);

                        var tmpSize = this.m_binderFile.CurrentDevice.GetMatchingPaperSize(mixedPaperId);
                        sizeAPIWrapper.Width = tmpSize.Value.Width;
                        sizeAPIWrapper.Height = tmpSize.Value.Height;
                    }
                    else
                    {
                        paperOrient = (DtPaperOrient)printSettings.GetValue(DtAttribute.PaperOrient);

                        var tmpSize = this.m_binderFile.CurrentDevice.GetMatchingPaperSize(paperSize);
                        sizeAPIWrapper.Width = tmpSize.Value.Width;
                        sizeAPIWrapper.Height = tmpSize.Value.Height;
                    }

                    // Landscape swaps the dimensions; for example, width 100 and height 200 become
                    // width 200 and height 100. This applies to all three branches, including the
                    // defaults.
                    if (DtPaperOrient.Landscape == paperOrient)
                    {
                        var temp = sizeAPIWrapper.Width;
                        sizeAPIWrapper.Width = sizeAPIWrapper.Height;
                        sizeAPIWrapper.Height = temp;
                    }

                    // The integer fields are treated as fixed-point values and converted to
                    // doubles for the WPF Size.
                    size = new Size(iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(sizeAPIWrapper.Width), iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(sizeAPIWrapper.Height));
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDefaultPageSizeOfChapter", "Return = {0}", size);
            }
            return size;
        }

        #endregion
    }
}
