/*
 * Wraps a CDtAccessPDF object and passes page-level queries and edits through to it, adding entry,
 * exit and error logging around every call. Each public method has the same shape: it logs a start
 * line, calls one or more methods on the wrapped object, logs and rethrows any exception, and logs
 * an end line with the result in a finally block. All methods share the single wrapped object.
 * LoadDrawingPage selects a page on it, and the "Now" and current-page queries are named for that
 * page. GetCropBoxAddedRotatePx loads the page itself, then reads the crop box and rotation and
 * turns them into a pixel size. Dispose only drops the reference, so calls made after it fail on
 * the null field.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.elroVo.Common.ImageLib;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// PDF file page data access class
    /// </summary>
    public class CDtPdfPageDataIF : IDisposable
    {
        /// <summary>
        /// Class name
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfPageDataIF";

        /// <summary>
        /// iW_WrapperManaged.CPDFL.Access
        /// </summary>
        private CDtAccessPDF m_orignalPdf;

        /// <summary>
        /// Indicates whether this instance has been disposed.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfPageDataIF"/> class.
        /// </summary>
        /// <param name="i_orignalPdf">orignalPdf</param>
        public CDtPdfPageDataIF(CDtAccessPDF i_orignalPdf)
        {
            // The flag starts false so that the first Dispose call does its work. The argument is
            // not checked, so a null PDF object is stored as given and each later call throws when
            // it reaches the wrapped object.
            this.m_disposed = false;
            // The caller's object is kept by reference, not copied, so this wrapper and its
            // creator act on the same PDF state, including which page is currently loaded.
            this.m_orignalPdf = i_orignalPdf;
        }

        #region IDisposable members

        /// <summary>
        /// Releases the resources that were used.
        /// Releases the reference to the PDF object.
        /// </summary>
        public void Dispose()
        {
            // Dispose unmanaged and managed resources
            this.Dispose(true);

            // Cancel finalizers
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Discards the resources used by the "Dispose" method.
        /// </summary>
        /// <param name="bDispose">Specifies whether to dispose the object.
        /// The reference to the PDF object is released once.</param>
        protected virtual void Dispose(bool bDispose)
        {
            // Once the flag is set, later calls return here, so calling Dispose twice does nothing
            // the second time.
            if (false != this.m_disposed)
            {
                return;
            }

            // The try/finally sets the disposed flag even if releasing the reference were to
            // throw, so a failed release is not attempted again.
            try
            {
                // Release the reference
                this.m_orignalPdf = null;
            }
            finally
            {
                // This is set last, after the field is cleared. Every method still dereferences
                // m_orignalPdf without checking this flag, so a call after Dispose throws a
                // NullReferenceException, which is logged and rethrown like any other error.
                this.m_disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Loads the drawing page.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        public void LoadDrawingPage(int i_pageIndex)
        {
            // The rest of the class repeats this pattern. The work sits in try, the catch logs and
            // rethrows, and the finally writes the end-of-call log on both success and failure.
            try
            {
                // The logged name joins the constant class name with the name of the running
                // method, for example "CDtPdfPageDataIF.LoadDrawingPage", and the page index is
                // written as Argument1.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_pageIndex);
                // The load changes state on the shared wrapped object. Nothing is returned; later
                // current-page queries are named for the page selected here.
                this.m_orignalPdf.LoadDrawingPage(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller sees the wrapped object's error after it has been logged.
                throw;
            }
            finally
            {
                // This runs on both the normal and the exception path, so every start log line has
                // a matching end line.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Gets the piece information data.
        /// </summary>
        /// <returns>MemoryStream.</returns>
        public MemoryStream GetPagePieceInfoData()
        {
            // It starts as null so that, if the call below throws, the end log in finally records
            // null rather than an unassigned value.
            MemoryStream ap_retData = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The stream comes straight from the wrapped object and is handed to the caller
                // unchanged. This method does not dispose it.
                ap_retData = this.m_orignalPdf.GetPagePieceInfoData();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ap_retData);
            }

            // This line is reached only on success. On failure the exception has already left the
            // method.
            return ap_retData;
        }

        /// <summary>
        /// Gets the delete piece data.
        /// </summary>
        public void DeletePagePieceInfoData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The wrapped call here is DeleteAddData, and it takes no page index. Nothing is
                // returned, so only the start and end lines are logged.
                this.m_orignalPdf.DeleteAddData();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Gets the version information.
        /// </summary>
        /// <returns>Version</returns>
        public string GetNowPageCompatibleVersion()
        {
            // The empty-string default is seen only in the end log when the call throws, because a
            // failure never reaches the return.
            string l_version = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The version string is returned unchanged, with no parsing or validation.
                l_version = this.m_orignalPdf.GetNowPageCompatibleVersion();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_version);
            }

            return l_version;
        }

        /// <summary>
        /// Gets the compatible version list.
        /// </summary>
        /// <returns>Version</returns>
        public string[] GetCompatibleVersionList()
        {
            // If the wrapped call fails, the end log shows null. On success the array is returned
            // as the same reference, not copied.
            string[] lsa_versionList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                lsa_versionList = this.m_orignalPdf.GetCompatibleVersionList();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    lsa_versionList);
            }

            return lsa_versionList;
        }

        /// <summary>
        /// Existences the piece information annotation.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <returns>bool</returns>
        public bool IsPieceInfoAnnotationExists(int i_pageIndex)
        {
            // The false default appears only in the failure log; a successful call returns
            // whatever the wrapped object reports for this page index.
            bool isExist = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_pageIndex);
                isExist = this.m_orignalPdf.IsPieceInfoAnnotationExists(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    isExist);
            }

            return isExist;
        }

        /// <summary>
        /// Gets the now size of the page.
        /// </summary>
        /// <returns>Size.</returns>
        public Size GetNowPageSize()
        {
            // Size.Empty in WPF has negative-infinity width and height, so that is what the end
            // log shows if the call throws.
            Size l_pageSize = Size.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                l_pageSize = this.m_orignalPdf.GetNowPageSize();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_pageSize);
            }

            return l_pageSize;
        }

        /// <summary>
        ///  Gets the area of the now medio box.
        /// </summary>
        /// <returns>Area of the MediaBox(Point)</returns>
        public Rect GetNowMediaBoxArea()
        {
            // Rect.Empty is the WPF empty rectangle with infinite position and negative-infinity
            // size. It is logged only when the wrapped call fails.
            Rect l_mediaBoxArea = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The summary calls the result points; the box is returned as given, with no
                // conversion to pixels.
                l_mediaBoxArea = this.m_orignalPdf.GetNowMediaBoxArea();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_mediaBoxArea);
            }

            return l_mediaBoxArea;
        }

        /// <summary>
        ///  Gets the area of the now crop bax.
        /// </summary>
        /// <returns>Area of the CropBox(Point).</returns>
        public Rect GetNowCropBoxArea()
        {
            // The local is named for pixels, but the value is returned just as the wrapped object
            // gives it. The pixel conversion happens only in GetCropBoxAddedRotatePx.
            Rect l_cropAreaPx = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                l_cropAreaPx = this.m_orignalPdf.GetNowCropBoxArea();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_cropAreaPx);
            }

            return l_cropAreaPx;
        }

        /// <summary>
        /// Gets the now page rotate amount.
        /// </summary>
        /// <returns>Rotate amount</returns>
        public int GetNowPageRotate()
        {
            // Zero is the default logged on failure. On success the wrapped object's value is
            // returned unchanged.
            int l_rotate = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The wrapped method here is GetRotateCurrentPage, which is also the rotation
                // query GetCropBoxAddedRotatePx uses.
                l_rotate = this.m_orignalPdf.GetRotateCurrentPage();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_rotate);
            }

            return l_rotate;
        }

        /// <summary>
        /// Gets the crop box px with rotate amount.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <returns>(Size)Px Size</returns>
        public Rect GetCropBoxAddedRotatePx(int i_pageIndex)
        {
            // The result is always placed at origin (0,0), so only the crop box's width and height
            // carry over; its position does not.
            Rect l_cropBoxPxWithRotate = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                       LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                       "Argument1 = {0}",
                       i_pageIndex);

                // Load the page specified by i_pageIndex
                this.m_orignalPdf.LoadDrawingPage(i_pageIndex);

                // Get cropbox size
                Rect l_cropBoxPx = this.m_orignalPdf.GetNowCropBoxArea();

                // Swaps X, Y if rotating 90 or 270 degrees
                if ((this.m_orignalPdf.GetRotateCurrentPage() % 180) == 90)
                {
                    // Rotations whose remainder after dividing by 180 is 90 swap the axes. For a
                    // 612 x 792 point crop box rotated by 90 or 270, the width becomes
                    // PointToDevPixel(792) and the height becomes PointToDevPixel(612).
                    l_cropBoxPxWithRotate = new Rect(
                                        0,
                                        0,
                                        CDtPDFModelCommon.PointToDevPixel(l_cropBoxPx.Height),
                                        CDtPDFModelCommon.PointToDevPixel(l_cropBoxPx.Width));
                }
                else
                {
                    // Rotations such as 0 or 180 keep the orientation, so a 612 x 792 point box
                    // becomes PointToDevPixel(612) wide and PointToDevPixel(792) high.
                    l_cropBoxPxWithRotate = new Rect(
                                        0,
                                        0,
                                        CDtPDFModelCommon.PointToDevPixel(l_cropBoxPx.Width),
                                        CDtPDFModelCommon.PointToDevPixel(l_cropBoxPx.Height));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_cropBoxPxWithRotate);
            }

            // The page loaded at the start of this method stays loaded on the shared object after
            // it returns, so later current-page queries are named for that page.
            return l_cropBoxPxWithRotate;
        }

        /// <summary>
        /// Gets the image capture.
        /// </summary>     
        /// <param name="i_pageIndex">Page index</param>
        /// <param name="i_captureArea">Capture area</param>
        /// <param name="i_ratio">Ratio</param>
        /// <param name="i_resolution">Resolution</param>
        /// <param name="i_isOutputAnnotation">IsOutputAnnotation</param>        
        /// <returns>Capture image</returns>
        public object GetImageCapture(
            int i_pageIndex,
            Rect i_captureArea,
            double i_ratio,
            double i_resolution,
            bool i_isOutputAnnotation)
        {
            // Declares and initializes object instance
            object l_retObject = null;

            // Five arguments are logged, including the capture rectangle and the flag for drawing
            // annotations, and all five are passed unchanged to the wrapped capture call.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageIndex,
                    i_captureArea,
                    i_ratio,
                    i_resolution,
                    i_isOutputAnnotation);

                // Gets the capture image
                BitmapSource l_capture = CDtImageConvert.MemoryStream2BitmapImage(
                    this.m_orignalPdf.GetImageCapture(i_pageIndex, i_captureArea, i_ratio, i_resolution, i_isOutputAnnotation),
                    100);

                // If the stream cannot be turned into a bitmap, the result stays null and null is
                // returned without an exception.
                if (null != l_capture)
                {
                    // Make the data cross-thread
                    l_retObject = l_capture.GetAsFrozen();
                }
            }
            catch (Exception ex)
            {
                // Failures in either the capture or the image conversion arrive here, are logged,
                // and are rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                     "Return = {0}",
                     l_retObject);
            }

            // The return type is object, so callers must cast it back to BitmapSource. The frozen
            // copy is read-only and can be passed to and read on other threads.
            return l_retObject;
        }

        /// <summary>
        /// Gets the color type.
        /// </summary>
        /// <param name="i_pageIndex">The page index.</param>
        /// <param name="i_controlValue">The control value</param>
        /// <returns>Color type enumeration value</returns>
        public IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue)
        {
            // Initializes local variable
            IwColorType l_colorType = 0;

            // Both the page index and the control flags are logged, then passed through to the
            // wrapped object.
            try
            {
                // The control value is logged through its enum formatting, which lets the flag
                // combination used for the query be seen in the log.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex,
                    i_controlValue);

                // Gets the color type from the PDF.
                l_colorType = this.m_orignalPdf.GetColorType(i_pageIndex, i_controlValue);
            }
            catch (Exception ex)
            {
                // Because IwColorType is set to 0 before the try, the end log shows that value if
                // the wrapped call throws.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    l_colorType);
            }

            // The enum value from the wrapped object is returned unchanged; this class adds no
            // mapping or checks.
            return l_colorType;
        }

        /// <summary>
        /// Sets the rotate page.
        /// </summary>
        /// <param name="i_pageIndex">The page index.</param>
        /// <param name="i_rotate">The Rotate amount.</param>
        public void SetRotatePage(int i_pageIndex, int i_rotate)
        {
            // The page index and rotation are passed straight through. This method does not check
            // or normalise the rotation value.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex,
                    i_rotate);

                // Sets the rotate page to the PDF object.
                this.m_orignalPdf.SetRotatePage(i_pageIndex, i_rotate);
            }
            catch (Exception ex)
            {
                // A failed rotation is logged and rethrown, so the caller gets the original
                // exception.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // No result is logged here because the method returns nothing; only the method
                // name marks the end of the call.
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
    }
}
