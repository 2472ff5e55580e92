using System;
using System.Collections.Generic;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Provides the function to draw a variable data on the PDF document.
    /// </summary>
    public class CDtPDFVariableIF : IDisposable
    {
        #region 定数定義

        private const string LOG_CLASS_NAME = "CDtPDFVariableIF";
        #endregion

        #region フィールド定義

        /// <summary>
        /// Embed the variable data in this PDF.
        /// </summary>
        private CDtAccessPDF m_orignalPdf;
        /// <summary>
        /// The PDF model to embed variable data.
        /// </summary>
        private CIwDALVINIADocument m_variablePdf;
        /// <summary>
        /// The PDF model page to embed variable data into an original PDF page.
        /// </summary>
        private Dictionary<int, CIwDALVINIAPage> m_variablePdfPageList;
        /// <summary>
        /// Whether the PDF model for variable data is opened.
        /// </summary>
        private bool m_isDocumentOpen;
        /// <summary>
        /// Whether this instance is deleted memory or not.
        /// </summary>
        private bool m_disposed;
        #endregion

        #region プロパティ
        /// <summary>
        /// Get or set the callback function that return the error flag when the CreateText operator is not possible.
        /// CreateText operatorが不可能な時、エラー表示を返すコールバック関数の設定、取得
        /// </summary>
        public TellCreateTextExceptionHandler CreateTextExceptionHandler
        {
            get;
            set;
        }
        /// <summary>
        /// Get or set the callback function that return the object which display the error message when failing the image conversion.
        /// 画像変換が失敗した時、エラー表示する物体を返すコールバック関数の設定、取得
        /// </summary>
        public TellExportImageExceptionHandler ExportImageExceptionHandler
        {
            get;
            set;
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// The CDtPDFVariableIF constructor.
        /// </summary>
        /// <param name="i_originalPdf">The instance of a PDF document to embed variable data.</param>
        public CDtPDFVariableIF(CDtAccessPDF i_originalPdf)
        {
            m_orignalPdf = i_originalPdf;
            m_isDocumentOpen = false;
            m_disposed = false;
        }
        #endregion

        #region パブリック関数

        /// <summary>
        /// The method of releasing the unmanaged resources and optionally disposes of the managed resource.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The method of releasing the resources.
        /// </summary>
        /// <param name="i_disposing">True to release both managed and unmanaged resources;
        /// False to release only unmanaged resources.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Work happens only on the disposing path, and the flag is set only there, so a later
            // Dispose(true) after Dispose(false) still releases everything.
            if (m_disposed == false)
            {
                if (i_disposing == true)
                {
                    deleteDocument();
                    // After this, any method that maps page indexes through the original PDF can
                    // no longer be used.
                    m_orignalPdf = null;
                    m_disposed = true;
                }
            }
        }
        /// <summary>
        /// Create a PDF model and set it into this.m_variablePdf to embed variable data.
        /// </summary>
        public void CreateDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.CreateDocument", null);

                // For the incorrect function call
                if (m_variablePdf != null)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが作成済みの状態で{0}が呼び出されました.", "CDtPDFVariableIF.CreateDocument");
                    throw new InvalidOperationException(message);
                }

                // The PDF model to embed variable data is created internally.
                CIwDALVINIADocument originalDALVINIADocument = m_orignalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;
                m_variablePdf = new CIwDALVINIADocument(originalDALVINIADocument.Thread);
                // CreateDALVINIADocument is paired with DeleteDALVINIADocument and Dispose in
                // deleteDocument, which runs them in that order.
                m_variablePdf.CreateDALVINIADocument();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.CreateDocument", null);
            }
        }
        /// <summary>
        /// Delete the PDF model in this.m_variablePdf.
        /// </summary>
        public void DeleteDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.DeleteDocument", null);

                deleteDocument();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.DeleteDocument", null);
            }
        }
        /// <summary>
        /// Open the PDF model in this.m_variablePdf.
        /// </summary>
        /// <param name="i_path">The file path of this PDF model.</param>
        public void OpenDocument(String i_path)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.OpenDocument", null);

                // For the incorrect function call
                if (m_variablePdf == null)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが未作成の状態で{0}が呼び出されました.", "CDtPDFVariableIF.OpenDocument");
                    throw new InvalidOperationException(message);
                }

                m_variablePdf.Open(i_path, IwPageAcquireMode.AcquireModeContents);
                // The flag is set only after Open returns, so if Open throws, the page methods
                // keep rejecting calls as if the model were closed.
                m_isDocumentOpen = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.OpenDocument", null);
            }
        }
        /// <summary>
        /// Close the PDF model in this.m_variablePdf.
        /// </summary>
        public void CloseDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.CloseDocument", null);

                closeDocument();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.CloseDocument", null);
            }
        }
        /// <summary>
        /// Get the page size designated as CropBox on the PDF page in this.m_variablePdf.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.</param>
        /// <param name="io_pageWidth">Get "CropBox width" designated on the PDF page size.</param>
        /// <param name="io_pageHeight">Get "CropBox height" designated on the PDF page size.</param>
        public void GetPageSize(int i_pageIndex, ref IW_DALVINIA_FIXED io_pageWidth, ref IW_DALVINIA_FIXED io_pageHeight)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.GetPageSize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pageIndex, io_pageWidth, io_pageHeight);

                // For the incorrect function call
                if (m_isDocumentOpen == false)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが未オープンの状態で{0}が呼び出されました.", "CDtPDFVariableIF.GetPageSize");
                    throw new InvalidOperationException(message);
                }

                // getPage acquires the page on first use and keeps it until ReleasePage,
                // CloseDocument, DeleteDocument or Dispose. A size query alone leaves the page
                // held.
                var pdfPage = getPage(i_pageIndex);
                pdfPage.GetSize(ref io_pageWidth, ref io_pageHeight);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.GetPageSize", "Result1 = {0} : Result2 = {1}",
                    io_pageWidth, io_pageHeight);
            }
        }
        /// <summary>
        /// Get the page rotation of the PDF page in this.m_variablePdf.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.</param>
        /// <returns>The rotation degree of PDF page.</returns>
        public int GetPageRotate(int i_pageIndex)
        {
            int result = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.GetPageRotate", "Argument1 = {0}", i_pageIndex);

                // For the incorrect function call
                if (m_isDocumentOpen == false)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが未オープンの状態で{0}が呼び出されました.", "CDtPDFVariableIF.GetPageRotate");
                    throw new InvalidOperationException(message);
                }

                var pdfPage = getPage(i_pageIndex);
                result = pdfPage.GetRotate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.GetPageRotate", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Release the variable page from an acquired list.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.(NOT PDF model page) </param>
        public void ReleasePage(int i_pageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.ReleasePage", "Argument1 = {0}", i_pageIndex);

                // An index whose page was never acquired is ignored, so calling this twice is
                // harmless.
                releasePage(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.ReleasePage", null);
            }
        }

        /// <summary>
        /// This method has no logging, but it has the same open-state precondition as the others.
        /// It returns the crop box's left and bottom in Dalvinia coordinates. The height comes from
        /// GetSize, the same value GetPageSize returns, not from the box's top and bottom.
        /// </summary>
        public void GetCropBoxPosition(int i_pageIndex, ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_bottom, ref IW_DALVINIA_FIXED o_Height)
        {
            // For the incorrect function call
            if (m_isDocumentOpen == false)
            {
                string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが未オープンの状態で{0}が呼び出されました.", "CDtPDFVariableIF.GetCropBoxPosition");
                throw new InvalidOperationException(message);
            }

            IW_DALVINIA_FIXED CropboxLeft, CropboxBottom, CropboxRight, CropboxTop, CropboxPageWidth, CropboxPageHeight;

            // Locals passed by ref must be definitely assigned in C#, hence these placeholder
            // instances.
            CropboxLeft = new IW_DALVINIA_FIXED();
            CropboxBottom = new IW_DALVINIA_FIXED();
            CropboxRight = new IW_DALVINIA_FIXED();
            CropboxTop = new IW_DALVINIA_FIXED();
            CropboxPageWidth = new IW_DALVINIA_FIXED();
            CropboxPageHeight = new IW_DALVINIA_FIXED();
            
            var pdfPage = getPage(i_pageIndex);
            pdfPage.GetSize(ref CropboxPageWidth, ref CropboxPageHeight);
            pdfPage.GetBoundaryBox(IwPdfBoxType.CropBox, IwCoordinateType.PdfUserCoordinate, ref CropboxLeft, ref CropboxBottom, ref CropboxRight, ref CropboxTop);
            
            o_left = CropboxLeft;
            o_bottom = CropboxBottom;
            o_Height = CropboxPageHeight;
        }

        /// <summary>
        /// Draw the variable data on the PDF model page.
        /// </summary>
        /// <param name="i_pageIndex">The page index of a PDF document.</param>
        /// <param name="i_pageDrawInfo">A list of rendering information.</param>
        public void ExportPage(int i_pageIndex, CDtPageDrawInfo i_pageDrawInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.ExportPage",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_pageDrawInfo);

                // For the incorrect function call
                if (m_isDocumentOpen == false)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "m_variablePdfが未オープンの状態で{0}が呼び出されました.", "CDtPDFVariableIF.ExportPage");
                    throw new InvalidOperationException(message);
                }

                // Information on rendering to the PDF model page to embed variable data are created in the list.
                var dalviniaPage = getPage(i_pageIndex);
                var pdfDraw = new CDtDrawPDF();
                // The handlers are read at the time of the call; setting the properties later
                // affects only later exports.
                pdfDraw.CallbackCreateTextException = CreateTextExceptionHandler;
                pdfDraw.CallbackImageException = ExportImageExceptionHandler;
                pdfDraw.DrawPage(dalviniaPage, i_pageDrawInfo);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.ExportPage", null);
            }
        }
        /// <summary>
        /// Call the OpenNPLPage method of PDF model.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.</param>
        /// <returns>The PDF page model to embed variable data.</returns>
        internal CIwDALVINIAPage GetPage(int i_pageIndex)
        {
            CIwDALVINIAPage pdfPage = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFVariableIF.GetPage", "Argument1 = {0}", i_pageIndex);

                // Unlike getPage, this never acquires a page. It throws ArgumentException unless a
                // page with the same document number is already held, and it does not check
                // whether the model is open.
                var pageNumber = m_orignalPdf.ConvertToDocumentNumber(i_pageIndex);

                // For the incorrect function call
                if (m_variablePdfPageList == null || ! m_variablePdfPageList.ContainsKey(pageNumber))
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "i_pageIndex = {0}のバリアブルページインスタンスは取得されていません.", i_pageIndex);
                    throw new ArgumentException(message);
                }
                pdfPage = getPage(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFVariableIF.GetPage", "Return = {0}", pdfPage);
            }
            return pdfPage;
        }
        #endregion

        #region プライベート関数

        /// <summary>
        /// Delete the PDF model in this.m_variablePdf.
        /// </summary>
        private void deleteDocument()
        {
            if (m_variablePdf != null)
            {
                // The model must be closed and its pages released before DeleteDALVINIADocument.
                // closeDocument does nothing if the model was never opened.
                closeDocument();
                m_variablePdf.DeleteDALVINIADocument();
                m_variablePdf.Dispose();
                m_variablePdf = null;
            }
        }
        /// <summary>
        /// Close the PDF model in this.m_variablePdf.
        /// </summary>
        private void closeDocument()
        {
            if (m_isDocumentOpen)
            {
                // Held pages are released before Close so that no page handle outlives the open
                // model.
                releaseAllPage();
                m_variablePdf.Close();
                m_isDocumentOpen = false;
            }
        }

        /// <summary>
        /// Call the OpenNPLPage method of PDF model.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.</param>
        /// <returns>The PDF page model to embed variable data.</returns>
        private CIwDALVINIAPage getPage(int i_pageIndex)
        {
            CIwDALVINIAPage variablePdfPage = null;

            // Generate a list if it is necessary.
            if (m_variablePdfPageList == null)
            {
                // The list is created once and only cleared on close, so its keys always equal the
                // set of pages currently acquired.
                m_variablePdfPageList = new Dictionary<int, CIwDALVINIAPage>();
            }

            // Editing the PDF model pages is used the registered page.
            int pageNumber = m_orignalPdf.ConvertToDocumentNumber(i_pageIndex);

            if (! m_variablePdfPageList.ContainsKey(pageNumber))
            {
                // The PDF model page to embed variable data is created.
                variablePdfPage = m_variablePdf.AcquirePage(pageNumber);
                m_variablePdfPageList.Add(pageNumber, variablePdfPage);
            }
            else
            {
                variablePdfPage = m_variablePdfPageList[pageNumber];
            }
            return variablePdfPage;
        }

        /// <summary>
        /// Destroy the PDF model page for embed variable data.
        /// </summary>
        /// <param name="i_pageIndex">The page number of the PDF page in the original PDF.</param>
        private void releasePage(int i_pageIndex)
        {
            var pageNumber = m_orignalPdf.ConvertToDocumentNumber(i_pageIndex);

            if (m_variablePdfPageList != null && m_variablePdfPageList.ContainsKey(pageNumber))
            {
                // PDFページの解放
                m_variablePdf.ReleasePage(pageNumber);
                m_variablePdfPageList.Remove(pageNumber);
            }
        }
        /// <summary>
        /// Explicitly release all PDF model page.
        /// </summary>
        private void releaseAllPage()
        {
            if (m_variablePdfPageList != null && m_variablePdfPageList.Count > 0)
            {
                // Clear runs after the loop because removing entries inside foreach would throw
                // InvalidOperationException.
                foreach (KeyValuePair<int, CIwDALVINIAPage> item in m_variablePdfPageList)
                {
                    m_variablePdf.ReleasePage(item.Key);
                }
                m_variablePdfPageList.Clear();
            }
        }
        #endregion

    }
}
