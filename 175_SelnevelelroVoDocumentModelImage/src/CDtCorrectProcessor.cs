/*
 * Runs a per-page image correction pipeline (skew, orientation, despeckle and frame removal)
 * through the native engine reached via CDtSwatWrapper, driven by settings and callbacks from an
 * IDtCorrectInformation. Callers are expected to call Initialize once, which creates a temporary
 * work folder and starts the engine, then Correct for each page, then Finalize, which signals
 * completion and tears the engine and folder down. Correct picks a path for each page: a skip
 * status, automatic correction, detection followed by a manual rotation, or frame removal followed
 * by optional rotation. Each engine step writes an XML job ticket into the work folder and passes
 * the image through unmanaged memory that is freed as soon as the engine reports progress. Every
 * outcome is pushed back through NotifyCorrectResult, and exceptions are mapped to
 * DtImageEditResult codes, with unmapped ones rethrown.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SWAT;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged;
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Threading;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using NativeMethods = Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged.NativeMethods;
    public class CDtCorrectProcessor
    {
        /// <summary>
        /// Prefixed to each method name so that log entries read as ClassName.MethodName.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCorrectProcessor.";

        /// <summary>
        /// Folder name joined to the install path and passed to StartSwat in initialize.
        /// </summary>
        private const string SWAT_RESOURCE = @"swatresources";

        /// <summary>
        /// Supplies per-page settings, the cancellation token, optional pre-rotated images and
        /// rotation math, and receives every result and the single completion notice. The public
        /// constructor guarantees it is never null.
        /// </summary>
        private IDtCorrectInformation m_correctInformation;

        /// <summary>
        /// Set by initialize and deleted by terminate; createWorkXmlFilePath joins every ticket and
        /// result XML name onto it, so Correct depends on Initialize having run first.
        /// </summary>
        private string m_workFolder;

        /// <summary>
        /// Guards NotifyComplete so it fires at most once between an initialize call, which resets
        /// it to false, and the next one.
        /// </summary>
        private bool m_notifyComplete;

        /// <summary>
        /// Every cancellation check in the pipeline reads the token through this property, so
        /// cancelling it on the information object stops the current page at its next checkpoint.
        /// </summary>
        private CancellationToken CancelToken
        {
            get
            {
                return m_correctInformation.CancelToken;
            }
        }

        /// <summary>
        /// Blocks parameterless construction so that m_correctInformation can only be set through
        /// the checked constructor below.
        /// </summary>
        private CDtCorrectProcessor()
        {
        }

        public CDtCorrectProcessor(IDtCorrectInformation i_correctInformation)
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(log, "Argument1 = {0}", "i_correctInformation");

                // Rejecting null here lets every other method dereference m_correctInformation
                // without checks.
                if(i_correctInformation == null)
                {
                    throw new ArgumentNullException(nameof(i_correctInformation));
                }

                m_correctInformation = i_correctInformation;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(log);
            }
        }

        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base",
                base.ToString(),
                "CancelToken",
                "CancelToken");
        }

        /// <summary>
        /// Sets up the work folder and engine. Known failures come back as a result code, and any
        /// failure mapped to UnknownError is rethrown after logging. The finally block still logs
        /// the result, including the UnknownError of a rethrown exception.
        /// </summary>
        public DtImageEditResult Initialize()
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            DtImageEditResult result = DtImageEditResult.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(log);
                initialize();
                result = DtImageEditResult.Success;
            }
            catch(Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                result = convertToResult(ex);
                if(result == DtImageEditResult.UnknownError)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(log, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Wraps correct() in a result object. CorrectResultData stays null when GetInformationData
        /// has nothing for the page. Cancellation and engine errors set Result through
        /// convertToResult, and anything unmapped is rethrown.
        /// </summary>
        public CDtImageEditResultData Correct(int i_pageIndex, CDtCorrectImageData i_image)
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            CDtImageEditResultData result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(log, "Argument1 = {0} : Argument2 = {1}", i_pageIndex, "i_image");

                // Created before correct() runs so the catch block below can always write Result
                // into it.
                result = new CDtImageEditResultData();
                result.CorrectResultData = correct(i_pageIndex, i_image);

                result.Result = DtImageEditResult.Success;
            }
            catch(Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                result.Result = convertToResult(ex);
                if(result.Result == DtImageEditResult.UnknownError)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(log, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Sends the completion notice and then tears down the engine and work folder. terminate
        /// calls notifyComplete again, but the flag turns that second call into a no-op.
        /// </summary>
        public DtImageEditResult Finalize()
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            DtImageEditResult result = DtImageEditResult.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(log);

                notifyComplete();
                terminate();
                result = DtImageEditResult.Success;
            }
            catch(Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                result = convertToResult(ex);
                if(result == DtImageEditResult.UnknownError)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(log, "Return = {0}", result);
            }

            return result;
        }

        private void initialize()
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(log);

                // Checking before the folder is created and the engine is started means a token
                // that is already cancelled leaves nothing to clean up.
                CancelToken.ThrowIfCancellationRequested();

                // Reset so that the next error or Finalize sends NotifyComplete exactly once for
                // this run.
                m_notifyComplete = false;

                string parentWorkPath = Path.Combine(CIwAppEnvironment.GetLocalTempPath("ImageModel"), "DIE");
                // The path returned here becomes the base for every ticket and result XML file;
                // createWorkXmlFilePath combines names onto it.
                m_workFolder = CDtTemporaryFolderCreater.Create(parentWorkPath, string.Empty);

                CDtSwatWrapper.StartSwat(Path.Combine(CIwAppEnvironment.GetInstallPath(), SWAT_RESOURCE));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(log);
            }
        }

        private void terminate()
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(log);

                // Catches the case where terminate runs without Finalize having notified first.
                // With the flag already set, this does nothing.
                notifyComplete();

                CDtSwatWrapper.EndSwat();

                // Directory.Exists returns false for a null or empty path, so terminate is
                // harmless even when initialize never set the folder.
                if(Directory.Exists(m_workFolder))
                {
                    Directory.Delete(m_workFolder, true);
                }

                // Only reached when the delete succeeded. If it throws, the old path is kept and
                // the IOException is only logged.
                m_workFolder = string.Empty;
            }
            catch(IOException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(log);
            }
        }

        /// <summary>
        /// Maps a caught exception to a result code and, as a side effect, sends NotifyComplete.
        /// Cancellation gives Cancel, a CDtSwatException is split by SwatResult into Memory,
        /// NonSupportVersion or a generic SwatError, and anything else stays UnknownError, which
        /// the public callers rethrow.
        /// </summary>
        private DtImageEditResult convertToResult(Exception i_exception)
        {
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            DtImageEditResult result = DtImageEditResult.UnknownError;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(log, "Argument1 = {0}", i_exception);

                // Any failure ends the run from the listener's point of view, so completion is
                // signalled here even though Finalize may also run later.
                notifyComplete();

                CDtSwatException swatException = i_exception as CDtSwatException;
                // The is test also matches types derived from OperationCanceledException, such as
                // the one thrown by ThrowIfCancellationRequested.
                if(i_exception is OperationCanceledException)
                {
                    result = DtImageEditResult.Cancel;
                }
                else if(swatException != null)
                {
                    if(swatException.SwatResult == DtSwatResult.Memory)
                    {
                        result = DtImageEditResult.SwatMemoryError;
                    }
                    else if(swatException.SwatResult == DtSwatResult.NonSupportVersion)
                    {
                        result = DtImageEditResult.SwatVersionError;
                    }
                    else
                    {
                        result = DtImageEditResult.SwatError;
                    }
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(log, "Return = {0}", result);
            }

            return result;
        }

        private void notifyComplete()
        {
            // The flag is set unconditionally afterwards, so only the first call between
            // initializations reaches the listener.
            if(!m_notifyComplete)
            {
                m_correctInformation.NotifyComplete();
            }
            m_notifyComplete = true;
        }

        /// <summary>
        /// Chooses the processing path for one page and returns its result after reporting it
        /// through NotifyCorrectResult. It returns null without notifying when GetInformationData
        /// yields null. The skip checks run in this order: no image gives Skip, a non-correctable
        /// page gives UnCorrectablePageSkip, no target gives ExecutedConsecutiveSkip, and only
        /// black/white corrections on a non-binary image give
        /// NonProcessingTargetByMonochromaticFunction.
        /// </summary>
        private CDtCorrectResultData correct(int i_pageIndex, CDtCorrectImageData i_image)
        {
            CDtCorrectResultData result = null;
            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(log);

                CDtCorrectInformationData correctInformationData = m_correctInformation.GetInformationData(i_pageIndex);
                if(correctInformationData != null)
                {
                    // Flags are removed and masked below on executeData, the object returned by
                    // Clone, and not on the object GetInformationData returned.
                    CDtCorrectInformationData executeData = correctInformationData.Clone();
                    CancelToken.ThrowIfCancellationRequested();

                    if(i_image != null)
                    {
                        if(correctInformationData.IsCorrectable)
                        {
                            if(executeData.TargetCorrect != DtCorrectMethod.None)
                            {
                                CDtBitmapInformation bitmapInformation = CDtBitmapInformation.GetBitmapInformation(i_image);
                                // Black/white corrections are kept only for monochrome binary
                                // images. For a colour or grey page they are stripped, and if
                                // nothing else was requested the check below reports the page as
                                // not processed.
                                if(executeData.HasBlackWhiteImageCorrect() && !CDtBitmapInformation.IsMonochromeBinaryImage(bitmapInformation))
                                {
                                    executeData.RemoveBlackWhiteImageCorrect();
                                }

                                if(executeData.TargetCorrect != DtCorrectMethod.None)
                                {
                                    // RemoveFrame takes precedence over every other path. It crops
                                    // and straightens the frame first, and handles any skew or
                                    // orientation request inside manualCorrectWithRemoveFrame.
                                    if(executeData.TargetCorrect.HasFlag(DtCorrectMethod.RemoveFrame))
                                    {
                                        CDtDetectionData slantData = removeFrameDetection(executeData, i_image);
                                        // The result refers to the same slant object, so this call
                                        // rewrites its SourceCoordinate into the axis-aligned crop
                                        // box that executeSwatImageRemoveFrame trims with.
                                        slantData.Slant = convertRemoveFrameDetectionData(slantData.Slant, bitmapInformation.PixelWidth, bitmapInformation.PixelHeight);
                                        result = manualCorrectWithRemoveFrame(executeData, i_image, bitmapInformation, slantData);
                                    }
                                    else if(executeData.NeedRotateDetection())
                                    {
                                        CDtDetectionData detectionData = rotateDetection(executeData, i_image);
                                        // The final angle comes from the information object, using
                                        // this image's detected skew and orientation, rather than
                                        // from the local formula used in the frame-removal path.
                                        detectionData.CalculatedRotate = m_correctInformation.CalculateRotation(executeData.ImageKey, detectionData.Skew, detectionData.Orientation);

                                        // A pre-rotated image supplied by the information object
                                        // is corrected in place of the incoming one when
                                        // available. Otherwise i_image is used.
                                        CDtCorrectImageData rotateImage = getRotateImage(m_correctInformation, executeData.ImageKey);
                                        if(rotateImage != null)
                                        {
                                            result = manualCorrect(executeData, rotateImage, detectionData);
                                        }
                                        else
                                        {
                                            result = manualCorrect(executeData, i_image, detectionData);
                                        }
                                    }
                                    else
                                    {
                                        // No detection is needed, so the engine applies the
                                        // requested corrections in one automatic pass and no
                                        // orientation angle is recorded.
                                        result = autoCorrect(executeData, i_image);
                                    }
                                }
                                else
                                {
                                    result = new CDtCorrectResultData(executeData.ImageKey, DtCorrectStatus.NonProcessingTargetByMonochromaticFunction);
                                    m_correctInformation.NotifyCorrectResult(result);
                                }
                            }
                            else
                            {
                                result = new CDtCorrectResultData(executeData.ImageKey, DtCorrectStatus.ExecutedConsecutiveSkip);
                                m_correctInformation.NotifyCorrectResult(result);
                            }
                        }
                        else
                        {
                            result = new CDtCorrectResultData(executeData.ImageKey, DtCorrectStatus.UnCorrectablePageSkip);
                            m_correctInformation.NotifyCorrectResult(result);
                        }
                    }
                    else
                    {
                        result = new CDtCorrectResultData(executeData.ImageKey, DtCorrectStatus.Skip);
                        m_correctInformation.NotifyCorrectResult(result);
                    }
                }
                // Checked again after the result has been notified, so a cancel that arrives
                // during processing still surfaces as Cancel from Correct.
                CancelToken.ThrowIfCancellationRequested();
            }
            catch(CDtSwatException exception)
            {
                // An analysis failure on one page is treated as a skip, and the run continues. The
                // key here is the page index, because executeData is out of scope in this block.
                // Other engine errors are logged and rethrown for Correct to map.
                if(exception.SwatResult == DtSwatResult.Analyze)
                {
                    result = new CDtCorrectResultData(i_pageIndex, DtCorrectStatus.Skip);
                    m_correctInformation.NotifyCorrectResult(result);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(log);
            }
            return result;
        }

        /// <summary>
        /// Carries detection outputs from the detection step into the correction step. Skew and
        /// Orientation are filled by rotateDetection, Slant by removeFrameDetection,
        /// CalculatedRotate is the angle passed as the manual rotation, and IsExecutedDespeckle
        /// stops despeckle from running twice.
        /// </summary>
        private class CDtDetectionData
        {
            public double Skew { get; set; }

            public double Orientation { get; set; }

            public CDtSlantResultData Slant { get; set; }

            public double CalculatedRotate { get; set; }

            public bool IsExecutedDespeckle { get; set; }
        }

        /// <summary>
        /// Runs the engine in detection mode with only RemoveFrame set. The engine writes its
        /// findings to a result XML file, and the slant rectangle and angle are read back from it.
        /// Cancellation is checked before parsing, so a cancelled run never reads a half-written
        /// result.
        /// </summary>
        private CDtDetectionData removeFrameDetection(CDtCorrectInformationData i_executeData, CDtCorrectImageData i_inputImage)
        {
            string resultXmlFilePath = createWorkXmlFilePath("removeframe_detection_result");
            string ticketXmlFilePath = createWorkXmlFilePath("removeframe_detection");

            CDtCorrectInformationData detectData = i_executeData.Clone();
            detectData.TargetCorrect = DtCorrectMethod.RemoveFrame;
            CDtJobTicketCreator.CreateJobTicket(createDefaultTicketData(DtImageJobType.RotateDetection, detectData), ticketXmlFilePath);

            executeSwatImageDetection(ticketXmlFilePath, i_inputImage, resultXmlFilePath);

            CancelToken.ThrowIfCancellationRequested();
            CDtResultXmlAnalyzer resultAnalyzer = new CDtResultXmlAnalyzer(resultXmlFilePath);
            return new CDtDetectionData()
            {
                Slant = resultAnalyzer.GetSlantInformation()
            };
        }

        /// <summary>
        /// Turns the detected slant into the axis-aligned crop box, in source pixels, that encloses
        /// the rotated destination rectangle. It computes the rectangle's four corners and takes
        /// their min and max. The input object is modified and returned. The width and height
        /// arguments are only logged. Example at Angle 0, SourceCoordinate centre (500,400),
        /// DestinationCoordinate centre (100,150), size 200x300: the box is X=400, Y=250,
        /// Width=200, Height=300.
        /// </summary>
        private static CDtSlantResultData convertRemoveFrameDetectionData(CDtSlantResultData i_detectionData, int i_imageWidth, int i_imageHeight)
        {

            string log = LOG_CLASS_NAME + CIwLogger.GetMethodName();
            CDtSlantResultData result = i_detectionData;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(log, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_detectionData, i_imageWidth, i_imageHeight);

                double srcX = 0;
                double dstX1 = 0;
                double dstY1 = 0;
                double dstX2 = 0;
                double dstY2 = 0;
                double dstX3 = 0;
                double dstY3 = 0;

                // lastCos holds the sine of the angle and lastSin the cosine; the corner formulas
                // below use them in this arrangement. At 0 degrees, lastCos is 0 and lastSin is 1.
                double lastCos = Math.Sin((Math.PI * i_detectionData.Angle) / 180);
                double lastSin = Math.Cos((Math.PI * i_detectionData.Angle) / 180);

                // First corner: the destination centre offset is rotated and subtracted from the
                // source centre. At 0 degrees this reduces to SourceCenter minus
                // DestinationCenter, for example (500-100, 400-150) = (400, 250).
                srcX = i_detectionData.SourceCoordinate.CenterX + (i_detectionData.DestinationCoordinate.CenterY * lastCos) - (i_detectionData.DestinationCoordinate.CenterX * lastSin);
                double srcY = i_detectionData.SourceCoordinate.CenterY - (i_detectionData.DestinationCoordinate.CenterY * lastSin) - (i_detectionData.DestinationCoordinate.CenterX * lastCos);

                // The other three corners step from the first along the rotated width and height
                // edges. At 0 degrees with 200x300 they land at (600,250), (400,550) and
                // (600,550).
                dstX1 = srcX + (i_detectionData.DestinationCoordinate.Width * lastSin);
                dstY1 = srcY + (i_detectionData.DestinationCoordinate.Width * lastCos);
                dstX2 = srcX - (i_detectionData.DestinationCoordinate.Height * lastCos);
                dstY2 = srcY + (i_detectionData.DestinationCoordinate.Height * lastSin);
                dstX3 = dstX1 - (i_detectionData.DestinationCoordinate.Height * lastCos);
                dstY3 = dstY1 + (i_detectionData.DestinationCoordinate.Height * lastSin);

                double rotateBeforeCoordinateMinX = 0;
                double rotateBeforeCoordinateMinY = 0;
                double rotateBeforeCoordinateMaxX = 0;
                double rotateBeforeCoordinateMaxY = 0;

                rotateBeforeCoordinateMinX = Math.Min(Math.Min(Math.Min(srcX, dstX1), dstX2), dstX3);
                rotateBeforeCoordinateMinY = Math.Min(Math.Min(Math.Min(srcY, dstY1), dstY2), dstY3);
                rotateBeforeCoordinateMaxX = Math.Max(Math.Max(Math.Max(srcX, dstX1), dstX2), dstX3);
                rotateBeforeCoordinateMaxY = Math.Max(Math.Max(Math.Max(srcY, dstY1), dstY2), dstY3);

                // Coordinates are rounded to the nearest pixel. Width and height are rounded
                // separately from the difference, so a box from 10.4 to 20.6 gets X=10 and
                // Width=10.
                result.SourceCoordinate.X = (int)Math.Round(rotateBeforeCoordinateMinX);
                result.SourceCoordinate.Y = (int)Math.Round(rotateBeforeCoordinateMinY);
                result.SourceCoordinate.Width = (int)Math.Round(rotateBeforeCoordinateMaxX - rotateBeforeCoordinateMinX);
                result.SourceCoordinate.Height = (int)Math.Round(rotateBeforeCoordinateMaxY - rotateBeforeCoordinateMinY);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(log, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Removes the frame by trimming to the crop box and rotating by the slant angle, then
        /// applies skew or orientation correction to the result if either was requested. Otherwise
        /// the frame-removed image is reported directly.
        /// </summary>
        private CDtCorrectResultData manualCorrectWithRemoveFrame(
            CDtCorrectInformationData i_executeData,
            CDtCorrectImageData i_inputImage,
            CDtBitmapInformation i_inputBitmapInformation,
            CDtDetectionData io_detectionData)
        {
            CDtCorrectResultData result = null;
            string ticketXmlFilePath = createWorkXmlFilePath("manual_removeframe");

            CDtCorrectInformationData manualData = i_executeData.Clone();
            // The frame step always runs as a skew job with a manual angle, whether or not skew
            // was requested, because straightening the frame content is part of frame removal
            // itself.
            manualData.TargetCorrect = DtCorrectMethod.Skew;
            // Despeckle rides along with the frame step only when no rotation step will follow.
            // The flag records this so that manualCorrect does not despeckle again.
            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Despeckle) &&
                !i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Skew) &&
                !i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Orientation))
            {
                manualData.TargetCorrect |= DtCorrectMethod.Despeckle;
                io_detectionData.IsExecutedDespeckle = true;
            }
            CDtImageJobTicketData ticketData = createDefaultTicketData(DtImageJobType.ImageCorrect, manualData);
            ticketData.IsManualRotation = true;
            ticketData.ManualRotation = io_detectionData.Slant.Angle;
            CDtJobTicketCreator.CreateJobTicket(ticketData, ticketXmlFilePath);

            CDtCorrectImageData frameRemovedImage = executeSwatImageRemoveFrame(ticketXmlFilePath, i_inputImage, io_detectionData, i_inputBitmapInformation);
            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Skew) ||
                i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Orientation))
            {

                var detectionData = rotateDetection(i_executeData, frameRemovedImage);

                detectionData.IsExecutedDespeckle = io_detectionData.IsExecutedDespeckle;
                detectionData.Slant = io_detectionData.Slant;

                // Detected skew and orientation are summed and normalised to 0..360. For example,
                // skew -2 and orientation 270 give (−2+270+360) % 360 = 268.
                detectionData.CalculatedRotate = (detectionData.Skew + detectionData.Orientation + 360) % 360;
                result = manualCorrect(i_executeData, frameRemovedImage, detectionData);
            }
            else
            {
                // No rotation was requested, so OrientationRotateAngle comes from
                // io_detectionData, whose Orientation was never set and stays 0.
                result = notifyCorrectResult(i_executeData, frameRemovedImage, io_detectionData);
            }

            return result;
        }

        /// <summary>
        /// Runs engine detection for skew and/or orientation only. Other flags are masked off for
        /// the ticket. Each angle is read back only if it was requested; the other one keeps its
        /// default of 0.
        /// </summary>
        private CDtDetectionData rotateDetection(CDtCorrectInformationData i_executeData, CDtCorrectImageData i_inputImage)
        {
            string resultXmlFilePath = createWorkXmlFilePath("rotate_detection_result");
            string ticketXmlFilePath = createWorkXmlFilePath("rotate_detection");

            CDtCorrectInformationData detectData = i_executeData.Clone();
            detectData.TargetCorrect = i_executeData.TargetCorrect & (DtCorrectMethod.Skew | DtCorrectMethod.Orientation);

            CDtJobTicketCreator.CreateJobTicket(createDefaultTicketData(DtImageJobType.RotateDetection, detectData), ticketXmlFilePath);

            executeSwatImageDetection(ticketXmlFilePath, i_inputImage, resultXmlFilePath);

            CancelToken.ThrowIfCancellationRequested();
            CDtResultXmlAnalyzer resultAnalyzer = new CDtResultXmlAnalyzer(resultXmlFilePath);
            CDtDetectionData result = new CDtDetectionData();
            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Skew))
            {
                result.Skew = resultAnalyzer.GetRotateDetectionSkew();
            }
            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Orientation))
            {
                result.Orientation = resultAnalyzer.GetRotateDetectionOrientation();
            }
            return result;
        }

        /// <summary>
        /// Applies the rotation in CalculatedRotate as a manual angle, together with whichever of
        /// skew, orientation and despeckle were requested. Despeckle is left out when the frame
        /// step already did it. The result is reported with the full original flag set of
        /// i_executeData.
        /// </summary>
        private CDtCorrectResultData manualCorrect(
            CDtCorrectInformationData i_executeData,
            CDtCorrectImageData i_inputImage,
            CDtDetectionData io_detectionData)
        {
            string ticketXmlFilePath = createWorkXmlFilePath("manual_correct");

            CDtCorrectInformationData manualData = i_executeData.Clone();
            // RemoveFrame and any other flags are dropped here because this step only rotates and
            // despeckles.
            manualData.TargetCorrect = i_executeData.TargetCorrect & (DtCorrectMethod.Skew | DtCorrectMethod.Orientation);
            if(!io_detectionData.IsExecutedDespeckle)
            {
                manualData.TargetCorrect |= i_executeData.TargetCorrect & DtCorrectMethod.Despeckle;
            }
            CDtImageJobTicketData ticketData = createDefaultTicketData(DtImageJobType.ImageCorrect, manualData);
            ticketData.IsManualRotation = true;
            ticketData.ManualRotation = io_detectionData.CalculatedRotate;
            CDtJobTicketCreator.CreateJobTicket(ticketData, ticketXmlFilePath);

            CDtCorrectImageData correctedImage = executeSwatImageCorrect(i_executeData, ticketXmlFilePath, i_inputImage);
            CancelToken.ThrowIfCancellationRequested();

            return notifyCorrectResult(i_executeData, correctedImage, io_detectionData);
        }

        /// <summary>
        /// Sends the execute data unchanged to the engine as a single correction job. With no
        /// detection data, the reported result carries no orientation angle.
        /// </summary>
        private CDtCorrectResultData autoCorrect(CDtCorrectInformationData i_executeData, CDtCorrectImageData i_inputImage)
        {
            string ticketXmlFilePath = createWorkXmlFilePath("auto_correct");
            CDtJobTicketCreator.CreateJobTicket(createDefaultTicketData(DtImageJobType.ImageCorrect, i_executeData), ticketXmlFilePath);

            CDtCorrectImageData output = executeSwatImageCorrect(i_executeData, ticketXmlFilePath, i_inputImage);
            CancelToken.ThrowIfCancellationRequested();

            return notifyCorrectResult(i_executeData, output, null);
        }

        /// <summary>
        /// Copies the image into unmanaged memory and runs an engine job that writes its output to
        /// a file. The progress callback frees the input buffer the first time it runs. Because the
        /// lambda captures inputMemory itself, zeroing it there stops the finally block from
        /// freeing the same buffer twice. If the callback never runs, the finally block frees the
        /// buffer.
        /// </summary>
        private static void executeSwatImageDetection(
            string i_ticketPath,
            CDtCorrectImageData i_inputImage,
            string i_outputFilePath)
        {
            IntPtr inputMemory = IntPtr.Zero;
            int inputLength = i_inputImage.GetImageLength();
            try
            {
                inputMemory = CDtBitmapUtility.CreateUnmanagedMemory(i_inputImage, inputLength);
                SWATProgressCallBack progressCallback = (i_phase, i_step, i_totalStep, i_context) =>
                {
                    if(inputMemory != IntPtr.Zero)
                    {
                        CDtBitmapUtility.DeleteUnmanagedMemory(inputMemory);
                        inputMemory = IntPtr.Zero;
                    }
                    return true;
                };
                CDtSwatWrapper.ExecuteSwatJobFromMemoryToFile(
                    i_ticketPath,
                    inputLength,
                    inputMemory,
                    i_outputFilePath,
                    progressCallback,
                    IntPtr.Zero);
            }
            finally
            {
                if(inputMemory != IntPtr.Zero)
                {
                    CDtBitmapUtility.DeleteUnmanagedMemory(inputMemory);
                    inputMemory = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Runs an in-memory engine correction and returns the output as a managed image, or null
        /// when the input is null or has no image or the engine returns no buffer. The input buffer
        /// is freed by the progress callback or the finally block. The engine output buffer is
        /// freed by the trim delegate or the finally block.
        /// </summary>
        private static CDtCorrectImageData executeSwatImageCorrect(CDtCorrectInformationData i_executeData, string i_ticketPath, CDtCorrectImageData i_inputImage)
        {
            CDtCorrectImageData result = null;
            IntPtr inputMemory = IntPtr.Zero;
            int inputSize = 0;
            IntPtr outputSize = IntPtr.Zero;
            IntPtr outputMemory = IntPtr.Zero;
            try
            {
                NativeMethods.BITMAPINFO manuscriptBitmapInfo = default(NativeMethods.BITMAPINFO);
                if(i_inputImage != null && i_inputImage.HasImage)
                {
                    inputSize = i_inputImage.GetImageLength();
                    inputMemory = CDtBitmapUtility.CreateUnmanagedMemory(i_inputImage, inputSize);
                    // The managed copy is dropped and collected right after the native copy is
                    // made, so the two copies of a large bitmap are not both held while the engine
                    // runs.
                    i_inputImage.ClearImage();
                    GC.Collect();
                    GC.Collect();
                    GC.Collect();
                    // Read before the engine runs, because the progress callback may free
                    // inputMemory. isNeedTrim needs these original dimensions afterwards.
                    manuscriptBitmapInfo = CDtBitmapUtility.GetBitmapInfo(inputMemory);
                    SWATProgressCallBack progressCallback = (i_phase, i_step, i_totalStep, i_context) =>
                    {
                        if(inputMemory != IntPtr.Zero)
                        {
                            CDtBitmapUtility.DeleteUnmanagedMemory(inputMemory);
                            inputMemory = IntPtr.Zero;
                        }
                        return true;
                    };
                    CDtSwatWrapper.ExecuteSwatJobMemory(
                        i_ticketPath,
                        inputSize,
                        inputMemory,
                        out outputSize,
                        out outputMemory,
                        progressCallback,
                        IntPtr.Zero);
                }

                if(outputMemory != IntPtr.Zero && outputSize != IntPtr.Zero)
                {
                    NativeMethods.BITMAPINFO correctBitmapInfo = CDtBitmapUtility.GetBitmapInfo(outputMemory);
                    // After a skew correction the output can be larger than the original, so it is
                    // cropped back to the original size, swapped when the orientation changed. The
                    // delegate lets the editor free the engine buffer as soon as it has consumed
                    // it.
                    if(isNeedTrim(i_executeData, manuscriptBitmapInfo, correctBitmapInfo))
                    {
                        Size trimmingSize = getTrimmingSize(manuscriptBitmapInfo, correctBitmapInfo);
                        CDtBitmapEditor.DeleteInputMemoryDelegate deleteInputMemory = () =>
                        {
                            if(outputMemory != IntPtr.Zero)
                            {
                                CDtSwatWrapper.FreeSwatMemory(outputMemory);
                                outputMemory = IntPtr.Zero;
                            }
                        };
                        result = CDtBitmapEditor.TrimUnmanagedToManaged(outputMemory, deleteInputMemory, trimmingSize);
                    }
                    else
                    {
                        // The untrimmed output is copied to managed memory. The IntPtr size is
                        // cast to int, which assumes the buffer fits an int length.
                        result = CDtBitmapUtility.CreateManagedMemory(outputMemory, (int)outputSize);
                    }
                }
            }
            finally
            {
                if(inputMemory != IntPtr.Zero)
                {
                    CDtBitmapUtility.DeleteUnmanagedMemory(inputMemory);
                    inputMemory = IntPtr.Zero;
                }

                if(outputMemory != IntPtr.Zero)
                {
                    CDtSwatWrapper.FreeSwatMemory(outputMemory);
                    outputMemory = IntPtr.Zero;
                }
            }

            return result;
        }

        /// <summary>
        /// Trims the input to the slant crop box, runs the frame/skew job on the trimmed part, then
        /// lays the centre of the result back onto a canvas the size of the original page. Each
        /// delegate or callback frees its buffer early, and the finally block frees whatever is
        /// still held.
        /// </summary>
        private static CDtCorrectImageData executeSwatImageRemoveFrame(
            string i_ticketPath,
            CDtCorrectImageData i_inputImage,
            CDtDetectionData i_detectionData,
            CDtBitmapInformation i_inputBitmapInformation)
        {
            CDtCorrectImageData result = null;
            IntPtr trimManuscriptMemory = IntPtr.Zero;
            int trimManuscriptSize = 0;
            IntPtr correctManuscriptMemory = IntPtr.Zero;
            IntPtr correctManuscriptSize = IntPtr.Zero;

            try
            {
                if(i_inputImage != null && i_inputImage.HasImage)
                {
                    Point trimPosition = new Point(i_detectionData.Slant.SourceCoordinate.X, i_detectionData.Slant.SourceCoordinate.Y);
                    Size trimSize = new Size(i_detectionData.Slant.SourceCoordinate.Width, i_detectionData.Slant.SourceCoordinate.Height);
                    // Passed to the trimming editor so the full-size managed image can be released
                    // once the trimmed copy exists.
                    CDtBitmapEditor.DeleteInputMemoryDelegate deleteInputImage = () =>
                    {
                        i_inputImage.ClearImage();
                        GC.Collect();
                        GC.Collect();
                        GC.Collect();
                    };

                    CDtBitmapEditor.TrimManagedToUnmanaged(i_inputImage, deleteInputImage, trimPosition, trimSize, out trimManuscriptMemory, out trimManuscriptSize);
                }

                // The engine runs only if trimming produced a buffer. Otherwise result stays null
                // and the caller reports a null image.
                if(trimManuscriptMemory != IntPtr.Zero && 0 < trimManuscriptSize)
                {
                    SWATProgressCallBack progressCallback = (i_phase, i_step, i_totalStep, i_context) =>
                    {
                        if(trimManuscriptMemory != IntPtr.Zero)
                        {
                            CDtBitmapUtility.DeleteUnmanagedMemory(trimManuscriptMemory);
                            trimManuscriptMemory = IntPtr.Zero;
                        }
                        return true;
                    };

                    CDtSwatWrapper.ExecuteSwatJobMemory(
                        i_ticketPath,
                        trimManuscriptSize,
                        trimManuscriptMemory,
                        out correctManuscriptSize,
                        out correctManuscriptMemory,
                        progressCallback,
                        IntPtr.Zero);
                }

                if(correctManuscriptMemory != IntPtr.Zero && 0 < (int)correctManuscriptSize)
                {
                    Point layoutPosition = new Point();
                    NativeMethods.BITMAPINFO correctBitmapInfo = CDtBitmapUtility.GetBitmapInfo(correctManuscriptMemory);
                    // Takes a destination-sized region centred in the engine output. For a 260x350
                    // output and a 200x300 destination, it starts at (30,25).
                    layoutPosition.X = (correctBitmapInfo.bmiHeader.biWidth - i_detectionData.Slant.DestinationCoordinate.Width) / 2;
                    layoutPosition.Y = (correctBitmapInfo.bmiHeader.biHeight - i_detectionData.Slant.DestinationCoordinate.Height) / 2;

                    Size layoutSize = new Size();
                    layoutSize.Width = i_detectionData.Slant.DestinationCoordinate.Width;
                    layoutSize.Height = i_detectionData.Slant.DestinationCoordinate.Height;

                    Point outputImagePosition = new Point();
                    // The region is placed at the source centre minus the destination centre. With
                    // centres (500,400) and (100,150) that is (400,250), the same corner computed
                    // by convertRemoveFrameDetectionData at 0 degrees.
                    outputImagePosition.X = i_detectionData.Slant.SourceCoordinate.CenterX - i_detectionData.Slant.DestinationCoordinate.CenterX;
                    outputImagePosition.Y = i_detectionData.Slant.SourceCoordinate.CenterY - i_detectionData.Slant.DestinationCoordinate.CenterY;

                    Size outputImageSize = new Size();
                    // The output canvas keeps the original page's pixel dimensions, so the
                    // frame-removed page has the same size as the input.
                    outputImageSize.Width = i_inputBitmapInformation.PixelWidth;
                    outputImageSize.Height = i_inputBitmapInformation.PixelHeight;

                    CDtBitmapEditor.DeleteInputMemoryDelegate deleteCorrectManuscriptMemory = () =>
                    {
                        if(correctManuscriptMemory != IntPtr.Zero)
                        {
                            CDtSwatWrapper.FreeSwatMemory(correctManuscriptMemory);
                            correctManuscriptMemory = IntPtr.Zero;
                        }
                    };
                    result = CDtBitmapEditor.LayoutUnmanagedToManaged(correctManuscriptMemory, deleteCorrectManuscriptMemory, layoutPosition, layoutSize, outputImagePosition, outputImageSize);
                }
            }
            finally
            {
                if(trimManuscriptMemory != IntPtr.Zero)
                {
                    CDtBitmapUtility.DeleteUnmanagedMemory(trimManuscriptMemory);
                    trimManuscriptMemory = IntPtr.Zero;
                }

                if(correctManuscriptMemory != IntPtr.Zero)
                {
                    CDtSwatWrapper.FreeSwatMemory(correctManuscriptMemory);
                    correctManuscriptMemory = IntPtr.Zero;
                }
            }

            return result;
        }

        /// <summary>
        /// Trimming applies only to jobs that include skew, and only when the output size differs
        /// from the expected size. For example, a 1000x1400 source with a 1030x1420 output needs a
        /// trim to 1000x1400.
        /// </summary>
        private static bool isNeedTrim(CDtCorrectInformationData i_executeData, NativeMethods.BITMAPINFO i_sourceBitmapInfo, NativeMethods.BITMAPINFO i_destBitmapInfo)
        {
            bool result = false;
            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Skew))
            {
                Size trimmingSize = getTrimmingSize(i_sourceBitmapInfo, i_destBitmapInfo);
                if(trimmingSize.Width != i_destBitmapInfo.bmiHeader.biWidth || trimmingSize.Height != i_destBitmapInfo.bmiHeader.biHeight)
                {
                    result = true;
                }
            }
            return result;
        }

        private static Size getTrimmingSize(NativeMethods.BITMAPINFO i_sourceBitmapInfo, NativeMethods.BITMAPINFO i_destBitmapInfo)
        {
            Size trimmingSize = default(Size);
            // True when the bitmap is wider than tall. Sizes are swapped when the source and
            // output differ in this respect, which is the case after a 90 or 270 degree turn. For
            // example, a 1000x1400 source with a 1420x1030 output gives a trimming size of
            // 1400x1000.
            bool isSourceVertical = i_sourceBitmapInfo.bmiHeader.biHeight < i_sourceBitmapInfo.bmiHeader.biWidth;
            bool isDestVertical = i_destBitmapInfo.bmiHeader.biHeight < i_destBitmapInfo.bmiHeader.biWidth;
            if(isSourceVertical != isDestVertical)
            {
                trimmingSize = new Size(i_sourceBitmapInfo.bmiHeader.biHeight, i_sourceBitmapInfo.bmiHeader.biWidth);
            }
            else
            {
                trimmingSize = new Size(i_sourceBitmapInfo.bmiHeader.biWidth, i_sourceBitmapInfo.bmiHeader.biHeight);
            }
            return trimmingSize;
        }

        /// <summary>
        /// Builds the success result from the original execute data's key and flags plus the output
        /// image, which may be null. The orientation angle is rounded to the nearest integer when
        /// detection data exists, so 89.6 becomes 90. The result is then reported to the listener.
        /// </summary>
        private CDtCorrectResultData notifyCorrectResult(CDtCorrectInformationData i_executeData, CDtCorrectImageData i_outputImage, CDtDetectionData i_detectionData)
        {
            CDtCorrectResultData result = null;
            result = new CDtCorrectResultData(
                i_executeData.ImageKey,
                i_executeData.TargetCorrect,
                i_outputImage);
            if(i_detectionData != null)
            {
                result.OrientationRotateAngle = (int)Math.Round(i_detectionData.Orientation);
            }

            m_correctInformation.NotifyCorrectResult(result);
            return result;
        }

        /// <summary>
        /// Returns null when the information object has no pre-rotated bytes for this key, and
        /// correct then falls back to the incoming image.
        /// </summary>
        private static CDtCorrectImageData getRotateImage(IDtCorrectInformation i_correctInformation, object i_imageKey)
        {
            CDtCorrectImageData result = null;
            byte[] rotateImage = i_correctInformation.GetRotateImage(i_imageKey);
            if(rotateImage != null)
            {
                result = new CDtCorrectImageData(rotateImage);
            }

            return result;
        }

        /// <summary>
        /// File names are fixed for each step, so every page overwrites the previous page's ticket
        /// and result files in the same work folder.
        /// </summary>
        private string createWorkXmlFilePath(string i_fileNameWithoutExtension)
        {
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}.xml", i_fileNameWithoutExtension);
            return Path.Combine(m_workFolder, fileName);
        }

        /// <summary>
        /// Turns the correction flags into job ticket switches. Despeckle also copies its size and
        /// dilate settings. OCR languages are converted by casting one enum to the other, which
        /// relies on the two enums sharing underlying values.
        /// </summary>
        private static CDtImageJobTicketData createDefaultTicketData(DtImageJobType i_jobType, CDtCorrectInformationData i_executeData)
        {
            var result = new CDtImageJobTicketData();
            result.JobType = i_jobType;

            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Skew))
            {
                result.IsSkewCorrection = true;
            }

            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Orientation))
            {
                result.IsOrientationCorrection = true;
            }

            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.Despeckle))
            {
                result.IsDespeckle = true;
                result.DespeckleMaxSize = i_executeData.DespeckleMaxSize;
                result.DespeckleDilate = i_executeData.DespeckleDilate;
            }

            if(i_executeData.TargetCorrect.HasFlag(DtCorrectMethod.RemoveFrame))
            {
                result.IsExecuteRemoveFrame = true;
            }

            foreach(DtOCRLanguage language in i_executeData.OCRLanguageList)
            {
                result.OCRLanguageList.Add((DtSwatOCRLanguage)language);
            }

            return result;
        }
    }
}
