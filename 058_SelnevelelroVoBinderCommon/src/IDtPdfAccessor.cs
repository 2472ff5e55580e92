using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// DXCPDFLibraryAccessor's interface
    /// </summary>
    public interface IDtPdfAccessor
    {
        /// <summary>
        /// Gets the number of pages in loaded PDF.
        /// </summary>
        /// <returns> number of pages.</returns>
        int GetPageCount();

        /// <summary>
        /// Gets the image of a specific page of PDF.
        /// </summary>
        /// <param name="i_pageIndex">a specific page index.</param>
        /// <param name="i_pageDrawingInfo">Drawing information of the page.</param>
        /// <exception cref="IwException">Failed to get page image.</exception>
        /// <returns>A memory stream of the page image.</returns>
        MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo);

        /// <summary>
        /// To indicate whether the document has annotations or not
        /// </summary>
        /// <returns>true if the document has annotations</returns>
        bool HasAnnotaions();

        /// <summary>
        /// To get the Annotaion List
        /// </summary>
        /// <returns>The annotation text list</returns>
        StringCollection GetAnnotationTextList();

        /// <summary>
        /// Sets the info
        /// </summary>
        /// <param name="i_infoKey">The i_info key.</param>
        /// <param name="i_infoValue">The i_info value.</param>
        void SetInfo(string i_infoKey, string i_infoValue);

        /// <summary>
        /// Creates the encryption.
        /// </summary>
        /// <param name="i_encryptionLevel">The encryption level.</param>
        /// <param name="i_userPassword">The user password.</param>
        /// <param name="i_ownerPassword">The owner password.</param>
        /// <param name="i_permissionValue">The control values.</param>
        void CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword, string i_ownerPassword, IwPermissionFlag i_permissionValue);

        /// <summary>
        /// Saves the original source.
        /// </summary>
        /// <param name="i_filePath">The file path.</param>
        /// <param name="i_saveSettings">The save settings.</param>
        /// <param name="i_imageCompressionSettings">The image compression settings.</param>
        void Save(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings);

        /// <summary>
        /// Export the PDF in a PDF/A format.
        /// </summary>
        /// <param name="i_filePath">The file path.</param>
        /// <param name="i_saveSettings">The save settings.</param>
        /// <param name="i_imageCompressionSettings">The image compression settings.</param>
        /// <param name="i_pdfAVersion">the PDF/A version</param>
        void ExportPDFA(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings,IwPdfAVersion i_pdfAVersion);

        /// <summary>
        /// Get the Page size
        /// </summary>
        /// <param name="i_pageIndex">page index</param>
        /// <returns>Size</returns>
        Size GetPageSizePt(int i_pageIndex);

        /// <summary>
        /// Checks the paperset has image page or not
        /// </summary>
        ///<param name="i_pageIndexList">The page index list</param>
        /// <returns>Boolean value</returns>
        bool IsImagePage(IList<int> i_pageIndexList);

        /// <summary>
        /// Create batesNumber
        /// </summary>
        /// <param name="i_headerFooterSettings">header footer settings</param>
        /// <param name="i_baseStartNumber">base start number</param>
        /// <param name="i_documentName">Document Name</param>
        /// <returns>Tuple<long, long></returns>
        Tuple<long, long> CreateBatesNumber(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, long i_baseStartNumber, string i_documentName);

        /// <summary>
        /// Get the ColorType.
        /// </summary>
        /// <param name="i_pageIndex">The current zero-based index of original PDF page image.</param>
        /// <param name="i_controlValue">The control value.</param>
        /// <exception cref="IwException">Failed to get color type.</exception>
        /// <returns>The color type.</returns>
        IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue);
    }
}
