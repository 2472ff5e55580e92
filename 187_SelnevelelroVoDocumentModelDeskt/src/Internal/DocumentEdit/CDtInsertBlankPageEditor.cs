/*
 * Inserts one blank page of a given width and height, in points, at a chapter-relative position,
 * keeping the PDF and the document model in step. The constructor checks the position, the size
 * and the target chapter before any edit. TryEdit then runs InitializeEdit to turn the position
 * into a global page index and EditPdf to add the blank page to the PDF. It then runs EditDocument
 * to add the matching page to the document model with the page size the PDF reports. Two flags
 * record which insertions happened, so RestoreException can undo the document insertion or roll
 * back the PDF alone.
 */
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    internal class CDtInsertBlankPageEditor : CDtEditor
    {
        #region メンバ変数

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtInsertBlankPageEditor";

        /// <summary>
        /// 挿入位置.
        /// </summary>
        private CDtCompositionPlace m_toPagePosition;

        /// <summary>
        /// 挿入する白紙ページの幅[pt].
        /// </summary>
        private double m_pageWidth;

        /// <summary>
        /// 挿入する白紙ページの高さ[pt].
        /// </summary>
        private double m_pageHeight;

        /// <summary>
        /// PDFの編集に成功したかどうか.
        /// </summary>
        /// <remarks>
        /// 補償で戻すべきか判定するために使う.
        /// </remarks>
        private bool m_isPdfEditSuccess;

        /// <summary>
        /// ドキュメントのページ挿入を行ったかどうか.
        /// </summary>
        /// <remarks>
        /// 補償で戻すべきか判定するために使う.
        /// </remarks>
        private bool m_isInsertDocumentPage;

        /// <summary>
        /// 変換後のページインデックス.
        /// </summary>
        private int m_toPageIndex;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtInsertBlankPageEditor()
            : base()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_toPagePosition">挿入位置</param>
        /// <param name="i_pageWidth">ページ幅[pt]</param>
        /// <param name="i_pageHeight">ページ高さ[pt]</param>
        /// <param name="i_documentDataAccessObject">編集対象 ドキュメント</param>
        /// <param name="i_pdfEditIF">編集対象 PDF Editor</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが渡された場合</exception>
        /// <exception cref="System.ArgumentException">引数のインデックスが範囲外の場合</exception>
        internal CDtInsertBlankPageEditor(CDtCompositionPlace i_toPagePosition, double i_pageWidth, double i_pageHeight, IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.CDtInsertBlankPageEditor",
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                i_toPagePosition, i_pageWidth, i_pageHeight);

                if (i_toPagePosition == null) throw new ArgumentNullException("i_toPagePosition");

                var chapterPageCount = DocumentDataAccessObject.GetChapter(i_toPagePosition.ChapterIndex).GetPageCount();

                if (i_toPagePosition.ChapterIndex < 0) throw new ArgumentException("位置が不正", "i_toPagePosition");
                if (DocumentDataAccessObject.GetChapterCount() < i_toPagePosition.ChapterIndex) throw new ArgumentException("位置が不正", "i_toPagePosition");
                // PageIndex may equal the chapter's page count, which means appending after the
                // chapter's last page.
                if (chapterPageCount < i_toPagePosition.PageIndex) throw new ArgumentException("位置が不正", "i_toPagePosition");
                if (i_toPagePosition.PageIndex < 0) throw new ArgumentException("位置が不正", "i_toPagePosition");

                // A document with no pages is refused, even when the position checks above pass.
                if (DocumentDataAccessObject.GetTotalPageCount() == 0)
                {
                    throw new InvalidOperationException("ドキュメントにページが存在しません.");
                }

                if (i_pageWidth <= 0) throw new ArgumentException("サイズが不正", "i_pageWidth");
                if (i_pageHeight <= 0) throw new ArgumentException("サイズが不正", "i_pageHeight");

                if (DocumentDataAccessObject.IsContentsChapter(i_toPagePosition.ChapterIndex))
                {
                    throw new InvalidOperationException("目次章には白紙ページを挿入できません");
                }

                // Only the longer side is compared with the maximum page size in points, which
                // covers both orientations. Exceeding it raises CDtPageSizeOverException rather
                // than ArgumentException.
                if (CIwPageSize.IsOverMaxPageSizeOfPoint(Math.Max(i_pageWidth, i_pageHeight)))
                {
                    throw new CDtPageSizeOverException("DDM", 1);
                }

                this.m_toPagePosition = i_toPagePosition;
                this.m_pageWidth = i_pageWidth;
                this.m_pageHeight = i_pageHeight;

                // Both restore flags start false, so RestoreException changes nothing if the run
                // fails before the PDF insertion completes.
                this.m_isPdfEditSuccess = false;
                this.m_isInsertDocumentPage = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.CDtInsertBlankPageEditor");
            }
        }

        #endregion

        #region 抽象メソッドの実装
        /// <summary>
        /// 初期化を行う.
        /// </summary>
        protected override void InitializeEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.InitializeEdit");
                // The global index is computed when TryEdit runs rather than in the constructor,
                // so it reflects the document at edit time. EditPdf and EditDocument both use it.
                this.m_toPageIndex = ConvertToInsertIndexFromCompositionPlace(this.m_toPagePosition, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.InitializeEdit");
            }
        }

        /// <summary>
        /// PDFの編集を行う.
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.EditPdf");
                // Exactly one page is inserted at m_toPageIndex. The flag below is set only after
                // this call returns, so a failed insert leads to no rollback.
                PdfEditIF.InsertBlankPages(
                    m_toPageIndex,
                    1,
                    m_pageWidth,
                    m_pageHeight);
                this.m_isPdfEditSuccess = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.EditPdf");
            }
        }

        /// <summary>
        /// ドキュメントの編集を行う.
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.EditDocument");

                //PDFEditor補正後のPDFページ幅．
                Size afterEditPageSize = PdfEditIF.GetPageSizeFixed(m_toPageIndex);

                DocumentDataAccessObject.InsertNewPage(m_toPagePosition);
                // The flag is set before UpdatePaperSize, so if updating the paper size fails,
                // RestoreException still removes the inserted document page.
                this.m_isInsertDocumentPage = true;

                DocumentDataAccessObject.UpdatePaperSize(m_toPagePosition, afterEditPageSize);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.EditDocument");
            }
        }

        /// <summary>
        /// Builds the undo/redo command for the single inserted page. It holds the insert position
        /// and a pair of the chapter-relative page index with the page composition now stored at
        /// that position.
        /// </summary>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.CreateUndoRedoCommand");

                var undoInsertPos = new List<CDtCompositionPlace>() { m_toPagePosition };
                var undoInsertPageList = new List<CDtIndexPagePair>();
                var blankPageComp = DocumentDataAccessObject.GetPage(m_toPagePosition);
                undoInsertPageList.Add(new CDtIndexPagePair(m_toPagePosition.PageIndex, blankPageComp));
                result = new Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo.CDtInsertPagesUndoRedoCommand(undoInsertPos, undoInsertPageList, this.PdfEditIF, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.CreateUndoRedoCommand", "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// オブザーバへ通知するイベント引数を取得する.
        /// </summary>
        /// <returns>オブザーバへ通知するイベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.GetChangeEventArgs");
                // Enforces the order TryEdit uses: event arguments are created only after
                // EditDocument has inserted the page.
                if (!this.m_isInsertDocumentPage)
                {
                    throw new InvalidOperationException("DocumentEditが呼ばれていない");
                }
                result = new CDtChangeIwbEventArgs();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.GetChangeEventArgs", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Undoes a failed run according to how far it got. If the document page was inserted, it
        /// runs Undo on an insert-pages command for the same position and returns. If only the PDF
        /// insert succeeded, the PDF is rolled back. If neither happened, nothing changes.
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtInsertBlankPageEditor.RestoreException");
                if (this.m_isInsertDocumentPage)
                {
                    var undoInsertPos = new List<CDtCompositionPlace> { m_toPagePosition };
                    // Unlike CreateUndoRedoCommand, the pair here holds a new CDtPageComposition
                    // instead of the page read from the document.
                    var undoInsertPageList = new List<CDtIndexPagePair> { new CDtIndexPagePair(m_toPagePosition.PageIndex, new CDtPageComposition()) };
                    var undoCmd = new Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo.CDtInsertPagesUndoRedoCommand(undoInsertPos, undoInsertPageList, this.PdfEditIF, DocumentDataAccessObject);
                    undoCmd.Undo();
                    // After the undo, the PDF's forward buffer is cleared. The early return skips
                    // Rollback, so the two PDF recovery paths never both run.
                    this.PdfEditIF.DeleteForwardAllBuffer();
                    return;
                }
                if (m_isPdfEditSuccess)
                {
                    this.PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertBlankPageEditor.RestoreException");
            }
        }
        #endregion
    }
}
