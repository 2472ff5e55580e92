/*
 * Prints a multi-frame image file to a named printer as one print job, one page per entry of a
 * page list. FaxSend opens the image, stores it and the page list on the instance, and starts
 * PrintDocument.Print. For each page, the QueryPageSettings handler selects the frame named by the
 * current entry and applies that entry's orientation and paper size. The PrintPage handler then
 * draws that frame and advances the shared page counter. The image, frame dimension, list and
 * counter are only valid during one FaxSend call and are cleared in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.JobManager.Send
{
    /// <summary>
    /// Fax送信制御クラス
    /// </summary>
    public class CDtFaxController
    {
        #region Member Field

        /// <summary>実行結果ログ管理クラス</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("JMS");

        #endregion Member Field

        #region Class Field

        /// <summary>
        /// Open image whose active frame is switched page by page; FaxSend creates it and disposes
        /// it in its finally block.
        /// </summary>
        private Image                    m_image;
        /// <summary>
        /// First frame dimension of the image, used to select frames by index.
        /// </summary>
        private FrameDimension           m_frameDim;
        private IList<CDtPageInfo>       m_pageInfoList;
        private const string             IWB_EXTENSION = ".iwb";
        /// <summary>
        /// Zero-based position in m_pageInfoList of the page being printed; both handlers read it,
        /// and only printPageEventHandler advances it.
        /// </summary>
        private int                      m_pageCount;

        #endregion Class Field


        #region Member Methods

        /// <summary>
        /// Fax送信実施
        /// </summary>
        /// <param name="i_printer">プリンタ名称</param>
        /// <param name="i_jobName">ジョブ名称</param>
        /// <param name="i_devmode">DEVMODE</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_pageInfoList">ページ情報</param>
        public void FaxSend(string i_printer, string i_jobName, IntPtr i_devmode, string i_filePath, IList<CDtPageInfo> i_pageInfoList)
        {
            try
            {
                // A null or empty list prints nothing; the finally block still runs, so the
                // end-of-function log is written without a matching start log.
                if (i_pageInfoList == null || 0 == i_pageInfoList.Count)
                {
                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                                      , "i_pageInfoList is null or empty.");
                    return;
                }

                // ===== [関数開始]
                s_logger.LogFunctionStart(
                                          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                        , "i_printer=[{0}], i_jobName=[{1}], i_filePath=[{2}], i_pageInfoList.Count=[{3}]"
                                        , i_printer
                                        , i_jobName
                                        , i_filePath
                                        , i_pageInfoList.Count.ToString(CultureInfo.InvariantCulture)
                                     );

                // Print raises QueryPageSettings and then PrintPage for each page before it
                // returns, so the shared fields must be set before it and stay valid until it
                // returns.
                using (PrintDocument printDoc = new PrintDocument())
                {
                    printDoc.PrinterSettings.PrinterName = i_printer;

                    // ジョブ名称を .iwb 付き判定
                    string jobName = string.IsNullOrEmpty(i_jobName) || !i_jobName.EndsWith(IWB_EXTENSION, StringComparison.OrdinalIgnoreCase) ? i_jobName + IWB_EXTENSION : i_jobName;

                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                                      , "jobName=[{0}]"
                                      , jobName
                                     );

                    printDoc.DocumentName = jobName;

                    // Logs the printer's default page settings as they are before the DEVMODE
                    // below is applied.
                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                                       , "pageInfo.Landscape=[{0}], pageInfo.Size=[{1}], pageInfo.Resolution.Kind=[{2}], pageInfo.Resolution.XY=[{3}] "
                                       , printDoc.PrinterSettings.DefaultPageSettings.Landscape.ToString()
                                       , printDoc.PrinterSettings.DefaultPageSettings.PaperSize.ToString()
                                       , printDoc.PrinterSettings.DefaultPageSettings.PrinterResolution.Kind.ToString()
                                       , printDoc.PrinterSettings.DefaultPageSettings.PrinterResolution.ToString()
                                      );
                    // Applies the caller's DEVMODE to the printer settings; the per-page
                    // orientation and paper size set in queryPageSettingsEventHandler are then
                    // applied on top of it.
                    printDoc.PrinterSettings.SetHdevmode(i_devmode);

                    // Image.FromFile keeps the file open until the image is disposed in the
                    // finally block.
                    m_image               = Image.FromFile(i_filePath);
                    m_frameDim            = new FrameDimension(m_image.FrameDimensionsList[0]);
                    m_pageInfoList        = i_pageInfoList;

                    // Handlers are attached only to this local PrintDocument, so they go away with
                    // it when the using block ends.
                    printDoc.QueryPageSettings                                         += new QueryPageSettingsEventHandler(queryPageSettingsEventHandler);
                    printDoc.PrintPage                                                 += new PrintPageEventHandler(printPageEventHandler);
                    printDoc.Print();
                }
            }
            finally
            {
                // This reset runs after success, an early return or an exception, so the next call
                // starts at page 0 with no leftover image.
                m_frameDim          = null;
                m_pageInfoList      = null;
                m_pageCount         = 0;

                if (m_image != null)
                {
                    m_image.Dispose();
                    m_image         = null;
                }

                // ===== [関数終了ログ]
                s_logger.LogFunctionEnd(
                                          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                       );
            }
        }

        private void queryPageSettingsEventHandler(object sender, QueryPageSettingsEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                         , "m_pageCount=[{0}]"
                                         , m_pageCount.ToString(CultureInfo.InvariantCulture)
                                          );

            // Entry for the page about to be printed; pageInfo.Index, not the list position,
            // decides which frame is shown, so entries may repeat or reorder frames.
            CDtPageInfo pageInfo = m_pageInfoList[m_pageCount];

            s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                               , "pageInfo.Landscape=[{0}], pageInfo.Size=[{1}], ( pageInfo.Resolution.Kind=[{2}], pageInfo.Resolution.XY=[{3}])"
                               , pageInfo.Landscape.ToString()
                               , pageInfo.Size.ToString()
                               , pageInfo.Resolution.Kind.ToString()
                               , pageInfo.Resolution.ToString()
                              );

            // The frame must be selected here, before PrintPage, because printPageEventHandler
            // draws whatever frame is active.
            m_image.SelectActiveFrame(m_frameDim, pageInfo.Index);

            // Only orientation and paper size are copied into the page settings; Resolution is
            // written to the log above but not applied.
            e.PageSettings.Landscape = pageInfo.Landscape;
            e.PageSettings.PaperSize = pageInfo.Size;

            s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                               , "e.PageSettings.Landscape=[{0}], e.PageSettings.Size=[{1}], (e.PageSettings.PrinterResolution.Kind=[{2}], e.PageSettings.PrinterResolution.XY=[{3}])"
                               , e.PageSettings.Landscape.ToString()
                               , e.PageSettings.PaperSize.ToString()
                               , e.PageSettings.PrinterResolution.Kind.ToString()
                               , e.PageSettings.PrinterResolution.ToString()
                              );

            // ===== [関数終了ログ]
            s_logger.LogLocalFunctionEnd(
                                          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                       );

        }

        private void printPageEventHandler(object sender, PrintPageEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                          );

            s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                              , "e.PageSettings.Landscape=[{0}], e.PageSettings.Size=[{1}], (e.PageSettings.PrinterResolution.Kind=[{2}], e.PageSettings.PrinterResolution.XY=[{3}])"
                              , e.PageSettings.Landscape.ToString()
                              , e.PageSettings.PaperSize.ToString()
                              , e.PageSettings.PrinterResolution.Kind.ToString()
                              , e.PageSettings.PrinterResolution.ToString()
                             );

            s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE
                              , "e.Graphics.VisibleClipBounds=[{0}]"
                              , e.Graphics.VisibleClipBounds.ToString()
                              );

            // Draws the active frame stretched to the printable area, so it fills the page
            // whatever its own pixel size or aspect ratio.
            e.Graphics.DrawImage(m_image, e.Graphics.VisibleClipBounds);

            ++m_pageCount;

            // Example: with three entries, after the third page m_pageCount becomes 3,
            // HasMorePages is false and Print returns.
            if (m_pageCount < m_pageInfoList.Count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }

            // ===== [関数終了ログ]
            s_logger.LogLocalFunctionEnd(
                                          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                       );
        }

        #endregion Member Methods
    }
}
