using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Import;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Selnevel.elroVo.Common.ImageLib;
using System.Collections.Concurrent;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
	/// <summary>
	/// to make binder-file
	/// </summary>
	internal static class CDtBinderAccessorFileMaker
	{
        /// <summary>
        /// Makes the binder.
        /// </summary>
        /// <param name="i_outputBinderFilePath">The i_output binder file path.</param>
        /// <param name="i_importFileList">The i_import file list.</param>
        /// <param name="i_reduceLargePaperSize">Size of the i_reduce large paper.</param>
        /// <param name="i_timeoutEventHandler">The i_timeout event handler.</param>
        /// <param name="i_authorName">Name of the i_author.</param>
        /// <param name="o_errorImportFileList">The o_error import file list.</param>
        /// <returns></returns>
        internal static bool MakeBinder(
            //! output binder file path
			string i_outputBinderFilePath,
            //! Information about the document just enrolled.
            CDtReadOnlyImportFileList i_importFileList,
            //! Size of the large reduced paper when it imports.
            System.Drawing.Size i_reduceLargePaperSize, 
            //! timeout event handler.
            EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler,
            //Writer's name to be given to the get from the back end
            string i_authorName,
            Collection<CDtImportFile> o_errorImportFileList)
        {
            // All six arguments are passed unchanged and in the handler's order, so a null path,
            // an empty import list or a zero paper size reaches the handler unchecked. The handler
            // alone decides the returned flag and what ends up in o_errorImportFileList.
            return CDtBinderLibraryHandler.MakeBinder(i_outputBinderFilePath, 
                                                      i_importFileList,
                                                      i_reduceLargePaperSize,
                                                      i_timeoutEventHandler,
                                                      i_authorName,
                                                      o_errorImportFileList);
        }

        /// <summary>
        /// Make PDF.
        /// </summary>
        /// <param name="i_makePdfSettings">Set information for Make PDF.</param>
        /// <returns>Processing result.</returns>
        public static CDtMakePdfResult MakePdf(
                CDtMakePdfSettings i_makePdfSettings)
        {
            // The settings object is passed on without any check, so a null value reaches the
            // handler as is. The result object comes only from the handler.
            return CDtBinderLibraryHandler.MakePdf(i_makePdfSettings);
        }

        /// <summary>
        /// Make Word.
        /// </summary>
        /// <param name="i_makeWordSettings">Set information for Make Word.</param>
        /// <returns>Processing result.</returns>
        public static CDtMakeWordResult MakeWord(
                CDtMakeWordSettings i_makeWordSettings)
        {
            return CDtBinderLibraryHandler.MakeWord(i_makeWordSettings);
        }

        /// <summary>
        /// Make Excel.
        /// </summary>
        /// <param name="i_makeExcelSettings">Set information for Make Excel.</param>
        /// <returns>Processing result.</returns>
        public static CDtMakeExcelResult MakeExcel(
                CDtMakeExcelSettings i_makeExcelSettings)
        {
            return CDtBinderLibraryHandler.MakeExcel(i_makeExcelSettings);
        }

        /// <summary>
        /// Convert multipage-tiff to pdf,output each page to a new file.
        /// </summary>
        /// <param name="i_pdfPath">the destination path of output pdf's name prefix</param>
        /// <param name="i_tiffPath">the destination path of output tiff's name prefix</param>
        public static void ConvertMultiPageTiffToPdf(string i_pdfPath, string i_tiffPath, IList<Int32> i_excludePageList)
        {
            // Nothing is returned, so a failed conversion can reach the caller only as an
            // exception from the handler. The pdf prefix comes first and the tiff prefix second,
            // in the handler's order; swapping them here would exchange the two destinations.
            // i_excludePageList is passed on as given.
            CDtBinderLibraryHandler.ConvertMultiPageTiffToPdf(i_pdfPath, i_tiffPath, i_excludePageList);            
        }

        #region MakeTiff

        /// <summary>
        /// Make TIFF
        /// </summary>
        /// <param name="i_makeTiffSettings">Set information for Make TIFF</param>
        /// <returns>processing result</returns>
        public static CDtMakeTiffResult MakeTiff(
                CDtMakeTiffSettings i_makeTiffSettings)
        {
            // As with the other exports, the settings are handed over unchanged and this method
            // adds nothing to the returned result.
            return CDtBinderLibraryHandler.MakeTiff(i_makeTiffSettings);
        }
        #endregion MakeTiff

        #region MakeJpeg

        /// <summary>
        /// Make Jpeg
        /// </summary>
        /// <param name="i_makeJpegSettings">Set information for Make Jpeg</param>
        /// <returns>processing result</returns>
        public static CDtMakeJpegResult MakeJpeg(
                CDtMakeJpegSettings i_makeJpegSettings)
        {
            return CDtBinderLibraryHandler.MakeJpeg(i_makeJpegSettings);
        }
        #endregion MakeJpeg

        #region Tiff Utility

        /// <summary>
        /// enumerate color modes supported for TIFF output
        /// </summary>
        /// <returns>color mode list</returns>
        public static IList<DtImageColorMode> EnumSupportTiffColorModes()
        {
            // The list comes straight from the handler, with no filtering or caching here.
            return CDtBinderLibraryHandler.EnumSupportTiffColorModes();
        }

        /// <summary>
        /// enumerate compression formats supported for TIFF output
        /// </summary>
        /// <returns>compression format list</returns>
        public static IList<Common.OutputSettings.DtTiffCopmpressionFormat> EnumSupportTiffCopmpressionFormats(DtImageColorMode i_colorMode)
        {
            // The formats are requested for one color mode, so the color mode must be known before
            // this list can be fetched.
            return CDtBinderLibraryHandler.EnumSupportTiffCopmpressionFormats(i_colorMode);
        }

        #endregion Tiff Utility
	}
}
