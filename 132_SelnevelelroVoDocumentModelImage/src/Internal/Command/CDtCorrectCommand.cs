/*
 * Runs an image-correction command over a list of document pages and supports undo and redo of it.
 * The corrections are skew, orientation, despeckle and frame removal. BeginExecute builds a
 * template of the requested corrections, a result store and a progress notifier, then creates a
 * CDtCorrectProcessor that is given this object as its IDtCorrectInformation. GetImageData
 * supplies a page image, Do converts it to a bitmap and has the processor correct it, and
 * ReplaceImage backs up the page and writes the result back. GetInformationData and
 * NotifyCorrectResult record each page's outcome in CDtResultStorage. EndExecute finalizes the
 * processor, then either stamps the executed methods onto the pages or rolls the images back;
 * UndoCore and RedoCore reapply the past or executed method flags from the same store.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.ImageEdit;
using Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImagePage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command
{
    /// <summary>
    /// Acts as both the undoable page command and the information source the correction processor
    /// queries. The processor is created in BeginExecute and cleared at the end of EndExecute.
    /// </summary>
    internal class CDtCorrectCommand : CDtImageEditPageCommand, IDtCorrectInformation
    {
        #region メンバ変数
        /// <summary>
        /// Prefix joined with the method name for every function start, end and local log entry in
        /// this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCorrectCommand.";

        /// <summary>
        /// Caller-supplied options: page list, requested corrections, despeckle sizes, OCR
        /// languages, progress callback and cancel token. The constructor rejects null.
        /// </summary>
        private CDtImageCorrectParameter m_imageCorrectParameter;

        /// <summary>
        /// Created in BeginExecute; GetImageData and NotifyCorrectResult advance it, and
        /// NotifyComplete stops it.
        /// </summary>
        private CDtNotifyProgress m_notifyProgress = null;
        /// <summary>
        /// Created in BeginExecute and read by GetInformationData, NotifyCorrectResult,
        /// convertToCorrectResult, EndExecute, UndoCore and RedoCore. Those paths need BeginExecute
        /// to have run first.
        /// </summary>
        private CDtResultStorage m_resultStorage = null;
        /// <summary>
        /// Template built once per run from the parameter. GetInformationData clones it per page,
        /// then narrows the target corrections.
        /// </summary>
        private CDtCorrectInformationData m_baseInformationData = null;
        /// <summary>
        /// Optional; each call site checks it for null. It receives m_rotatedPageList after a
        /// successful EndExecute and after every undo and redo.
        /// </summary>
        private Action<IList<int>> m_rotatePageCallback;
        #endregion メンバ変数

        #region プロパティ
        /// <summary>
        /// Overwritten by each step: BeginExecute, Do, GetImageData and any caught exception. It
        /// therefore reflects the most recent operation, and EndExecute decides between commit and
        /// rollback on it.
        /// </summary>
        public CDtImageCorrectResult Result { get; private set; }

        /// <summary>
        /// Page indexes whose corrected output carried a nonzero orientation rotation. They are
        /// added in NotifyCorrectResult and never removed, so undo and redo report the same pages
        /// again.
        /// </summary>
        private IList<int> m_rotatedPageList = new List<int>();

        #region テスト用プロパティ
        /// <summary>
        /// Set in BeginExecute, used by Do and endExecuteCore, and set back to null when
        /// endExecuteCore finishes.
        /// </summary>
        private CDtCorrectProcessor m_correctProcessor = null;
        #endregion テスト用プロパティ
        #endregion プロパティ

        #region コンストラクタ
        private CDtCorrectCommand()
            : base(null, null)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), null);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// The base command receives the page index list from the parameter, and the result starts
        /// empty until BeginExecute fills it.
        /// </summary>
        public CDtCorrectCommand(CDtImagePageManager i_imagePageManager, CDtImageCorrectParameter i_imageCorrectParameter, Action<IList<int>> i_rotatePageCallback)
            : base(i_imagePageManager, i_imageCorrectParameter.PageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "i_imagePageManager", i_imageCorrectParameter, i_rotatePageCallback);
                if (i_imageCorrectParameter == null) { throw new ArgumentNullException("i_imageCorrectParameter"); }
                m_imageCorrectParameter = i_imageCorrectParameter;
                m_rotatePageCallback = i_rotatePageCallback;
                this.Result = new CDtImageCorrectResult();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName());
            }
        }
        #endregion コンストラクタ

        #region メソッド
        public override string ToString()
        {
            // Shows only the current Result for logging.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "Result", Result);
        }
        #region Iface_ICorrectProcessor
        /// <summary>
        /// Prepares one correction run and returns the processor's initialization result mapped to
        /// DtCorrectImageResult. Errors are logged and turned into a result code rather than
        /// thrown, unless the mapping yields ThrowException.
        /// </summary>
        public DtCorrectImageResult BeginExecute()
        {
            DtCorrectImageResult result = DtCorrectImageResult.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), null);
                // GetInformationData clones this template, so it is built before the processor
                // exists.
                this.createBaseCorrectInformationData();
                m_resultStorage = new CDtResultStorage();
                // The progress maximum is the number of requested pages. Start reports 0 of that
                // count before any page is handled.
                m_notifyProgress = new CDtNotifyProgress(m_imageCorrectParameter.ProgressChangedAction, m_imageCorrectParameter.PageIndexList.Count);
                m_notifyProgress.Start();
                m_correctProcessor = new CDtCorrectProcessor(this);
                DtImageEditResult cmdResult = m_correctProcessor.Initialize();
                // On success this also copies the result store's page lists, which are still empty
                // at this point because no page has been processed.
                this.Result = this.convertToCorrectResult(cmdResult);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                // Runs on both paths, so the returned value is whatever Result holds after a
                // success or a converted exception.
                result = this.Result.Result;
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Ends the run and returns the change event arguments for the corrected pages. The
        /// arguments are null when the run did not succeed or an exception was converted.
        /// </summary>
        public CDtChangeEventArgs EndExecute()
        {
            CDtChangeEventArgs args = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), null);
                args = this.endExecuteCore();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", args);
            }
            return args;
        }
        #endregion Iface_ICorrectProcessor

        #region テスト用メソッド
        /// <summary>
        /// Corrects one page: it converts the supplied image to a bitmap, runs the processor on it,
        /// and converts the corrected bitmap back into the page's format. It returns an output that
        /// either carries an unmanaged copy of the image or only a result code.
        /// </summary>
        public CDtImageCorrectOutputData Do(int i_pageIndex, CDtImageCorrectInputData i_sourceImageData)
        {
            CDtImageCorrectOutputData result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_sourceImageData);

                // Format and rotation are read before the source image is cleared, because the
                // back conversion needs both.
                DtImageFormat destImageFormat = i_sourceImageData.ImageFormat;
                int originalPageRotateAngle = i_sourceImageData.RotateAngle;
                CDtCorrectImageData correctableImage = convertCorrectableImage(i_sourceImageData);
                // The source bytes and the reference are dropped once the bitmap exists, and the
                // collections run right after, before correction allocates new buffers.
                i_sourceImageData.ClearImage();
                i_sourceImageData = null;
                System.GC.Collect();
                System.GC.Collect();
                System.GC.Collect();

                CDtImageEditResultData cmdResult = m_correctProcessor.Correct(i_pageIndex, correctableImage);

                this.Result = this.convertToCorrectResult(cmdResult.Result);
                // An image is produced only when the processor succeeded and reported Corrected.
                // Any other status, such as a skipped page, falls to the empty output below.
                if (this.Result.Result == DtCorrectImageResult.Success && cmdResult.CorrectResultData.Status == DtCorrectStatus.Corrected)
                {
                    CDtCorrectImageData resultImage = cmdResult.CorrectResultData.GetOutputMemory();
                    // This is the rotation the processor applied for orientation. It is passed to
                    // the back conversion and stored in the output so ReplaceImage can record it
                    // on the page.
                    int correctRotateAngle = cmdResult.CorrectResultData.OrientationRotateAngle;
                    CDtCorrectImageData convertedImage = this.convertReplaceImage(i_pageIndex, resultImage, destImageFormat, originalPageRotateAngle, correctRotateAngle);
                    cmdResult.CorrectResultData.ClearOutputMemory();
                    cmdResult = null;
                    System.GC.Collect();
                    System.GC.Collect();
                    System.GC.Collect();

                    // The converted image is copied into unmanaged memory here, so the managed
                    // copy can be cleared right afterwards.
                    result = createImageCorrectOutputData(this.Result.Result, convertedImage, correctRotateAngle);
                    convertedImage.ClearImage();
                    convertedImage = null;
                    System.GC.Collect();
                    System.GC.Collect();
                    System.GC.Collect();
                }
                else
                {
                    // A null pointer with length and rotation 0 marks "no replacement image" while
                    // still carrying the result code.
                    result = new CDtImageCorrectOutputData(this.Result.Result, IntPtr.Zero, 0, 0);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                // On failure the output carries only the result code.
                result = new CDtImageCorrectOutputData(this.Result.Result);
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Supplies the processor with a page's image, format, resolution and rotation, keyed by a
        /// boxed int page index.
        /// </summary>
        public CDtImageCorrectInputData GetImageData(object i_imageKey)
        {
            CDtImageCorrectInputData result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}", i_imageKey);

                // A key that is not a boxed int throws InvalidCastException here, which the catch
                // below converts into a result.
                int pageIndex = (int)i_imageKey;
                // For an image page whose page object is null, the method returns null without
                // registering the page.
                if (m_imagePageManager.IsImagePage(pageIndex))
                {
                    CDtImagePage imagePage = m_imagePageManager.GetImagePage(pageIndex);
                    if (imagePage != null)
                    {
                        byte[] srcImage = imagePage.GetImageResource();
                        DtImageFormat imageFormat = imagePage.GetImageFormat();
                        CDtImageResolution imageResolution = imagePage.GetImageResolution();
                        int rotateAngle = imagePage.GetImageRotate();
                        result = new CDtImageCorrectInputData(DtCorrectImageResult.Success, srcImage, imageFormat, imageResolution.X, imageResolution.Y, rotateAngle);
                    }
                }
                else
                {
                    // A non-image page is counted as a skip and advances progress here, since no
                    // correction notification will follow for it. It still reports Success, with
                    // no image data.
                    m_resultStorage.RegisterNonImageSkipPage(pageIndex);
                    m_notifyProgress.Next();
                    result = new CDtImageCorrectInputData(DtCorrectImageResult.Success);
                    this.Result = this.convertToCorrectResult(DtImageEditResult.Success);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                result = new CDtImageCorrectInputData(this.Result.Result);
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Writes a corrected image into a page and returns Success, or the converted error code.
        /// The output data is cleared in finally, so the caller must not use i_image after this
        /// call.
        /// </summary>
        public DtCorrectImageResult ReplaceImage(int i_pageIndex, CDtImageCorrectOutputData i_image, DtImageFormat i_imageFormat, int i_correctRotateAngle)
        {
            DtCorrectImageResult result = DtCorrectImageResult.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, "i_image", i_imageFormat, i_correctRotateAngle);

                // The page is backed up before it is overwritten, so RollbackPageImage in
                // endExecuteCore, and the base undo, have the previous image to restore.
                this.BackupPageImage(i_pageIndex);
                CDtImagePage imagePage = m_imagePageManager.GetImagePage(i_pageIndex);
                if (imagePage != null)
                {
                    // The correction rotation is stored with the new image. A missing page skips
                    // the write but still reports Success.
                    imagePage.SetImageResource(i_image.ImageSource, i_image.ImageLength, i_imageFormat, i_correctRotateAngle);
                }

                result = DtCorrectImageResult.Success;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                result = this.Result.Result;
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                i_image.ClearImage();
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Maps an exception to a correction result code. The checks run in order: disk full,
        /// managed out-of-memory, then the PDF library out-of-memory test on the CIwException cast;
        /// anything else stays UnknownError.
        /// </summary>
        public static CDtImageCorrectResult ConvertToCorrectResult(Exception i_exception)
        {
            CDtImageCorrectResult result = new CDtImageCorrectResult();
            // Null when the exception is not a CIwException. In that case no module id or return
            // code is copied.
            CIwException castException = i_exception as CIwException;
            result.Result = DtCorrectImageResult.UnknownError;
            if (i_exception is CIwDiskfullException)
            {
                result.Result = DtCorrectImageResult.DiskFullError;
            }
            else if (i_exception is OutOfMemoryException)
            {
                result.Result = DtCorrectImageResult.OtherMemoryError;
            }
            else if (CDtPdflUtilityBase.IsOutOfMemoryException(castException))
            {
                result.Result = DtCorrectImageResult.CPDFLMemoryError;
            }

            if (castException != null)
            {
                result.ModuleId = castException._ModuleId;
                result.ReturnCode = castException._ReturnCode;
            }
            return result;
        }
        #endregion テスト用メソッド

        #region IDtCorrectInformation
        /// <summary>
        /// Returns the corrections to run on one page, or null for a non-image page. As a side
        /// effect it records in the result store why the page will or will not be processed.
        /// </summary>
        public CDtCorrectInformationData GetInformationData(int i_pageIndex)
        {
            CDtCorrectInformationData innerData = null;
            if (this.IsImagePage(i_pageIndex))
            {
                innerData = m_baseInformationData.Clone();
                innerData.ImageKey = i_pageIndex;
                var imagePage = m_imagePageManager.GetImagePage(i_pageIndex);
                if (imagePage != null)
                {
                    // These are flags already applied to this page by an earlier run. They are
                    // subtracted from the request so the same correction is not repeated.
                    var executedCorrect = imagePage.ExecutedConsecutiveSkipCorrect;

                    if (executedCorrect.HasFlag(DtCorrectMethod.Orientation))
                    {
                        int currentRotateAngle = imagePage.GetImageRotate();
                        // If the page was rotated after its last orientation correction,
                        // orientation is treated as not yet done. For example: request
                        // Skew|Orientation, executed Orientation at angle 0, current angle 90;
                        // orientation is removed from the executed flags and the target stays
                        // Skew|Orientation. At equal angles the target becomes Skew only.
                        if (imagePage.CorrectRotatedOrientaion != currentRotateAngle)
                        {
                            executedCorrect = executedCorrect & ~DtCorrectMethod.Orientation;
                        }
                    }
                    innerData.TargetCorrect = innerData.TargetCorrect & ~executedCorrect;
                }
                // Nothing left to do means a consecutive skip. GetNeedUpdatePage still reports
                // such pages alongside corrected ones.
                if (innerData.TargetCorrect == DtCorrectMethod.None)
                {
                    m_resultStorage.RegisterConsecutiveSkipPage(i_pageIndex);
                }
                else if (imagePage == null || imagePage.IsCorrectable() == false)
                {
                    m_resultStorage.RegisterNonEditableSkipPage(i_pageIndex);
                    innerData.IsCorrectable = false;
                }
                else
                {
                    // The page's earlier executed flags are stored as PastCorrect, which UndoCore
                    // restores.
                    m_resultStorage.RegisterExecutePage(i_pageIndex, innerData.TargetCorrect, imagePage.ExecutedConsecutiveSkipCorrect);
                }
            }
            else
            {
                m_resultStorage.RegisterNonImageSkipPage(i_pageIndex);
            }
            return innerData;
        }

        public System.Threading.CancellationToken CancelToken
        {
            get { return m_imageCorrectParameter.CancelToken; }
        }

        public byte[] GetRotateImage(object i_imageKey)
        {
            return null;
        }

        /// <summary>
        /// Combines skew and orientation into an angle modulo 360. For example, skew 350 with
        /// orientation 90 gives (440 + 360) % 360 = 80, and skew -5 with orientation 0 gives 355.
        /// Sums from -360 up to below 720 land in the 0 to 360 range.
        /// </summary>
        public double CalculateRotation(object i_imageKey, double i_skew, double i_orientation)
        {
            return ((i_skew + i_orientation) + 360) % 360;
        }

        /// <summary>
        /// Records one page's correction outcome reported by the processor, then advances progress.
        /// Progress advances for every status, including ones not handled below.
        /// </summary>
        public void NotifyCorrectResult(CDtCorrectResultData i_data)
        {
            if (i_data == null) { throw new ArgumentNullException("i_data"); }
            int imageKey = (int)i_data.ImageKey;
            if (i_data.Status == DtCorrectStatus.Corrected)
            {
                if (m_imagePageManager.GetImagePage(imageKey) != null)
                {
                    // Only pages whose output image actually carries an orientation rotation are
                    // listed for the rotate callback.
                    if (i_data.HasImage && i_data.OrientationRotateAngle != 0)
                    {
                        m_rotatedPageList.Add(imageKey);
                    }
                    // Corrected pages are recorded only if the page still exists; the executed
                    // flags become the ExecutedCorrect used by commit and redo.
                    m_resultStorage.RegisterCorrectedPage(imageKey, i_data.CorrectMethod);
                }
            }
            else if (i_data.Status == DtCorrectStatus.NonProcessingTargetByMonochromaticFunction)
            {
                m_resultStorage.RegisterColorByMonochromeSkipPage(imageKey);
            }
            else if (i_data.Status == DtCorrectStatus.UnCorrectablePageSkip)
            {
                m_resultStorage.RegisterNonEditableSkipPage(imageKey);
            }
            m_notifyProgress.Next();
        }

        public void NotifyComplete()
        {
            // The final report passes false, so the callback is told cancellation can no longer be
            // requested.
            m_notifyProgress.Stop();
        }
        #endregion IDtCorrectInformation
        #endregion メソッド

        #region スーパークラスオーバーライド
        protected override CDtChangeEventArgs DoCore()
        {
            return null;
        }

        /// <summary>
        /// Restores each corrected page's flags to those it had before this run, then lets the base
        /// command undo. It returns change arguments for the same corrected page list that
        /// EndExecute reported.
        /// </summary>
        protected override CDtChangeEventArgs UndoCore()
        {
            foreach (CDtResultStorageData resultData in m_resultStorage.GetCorrectedPageData())
            {
                CDtImagePage imagePage = m_imagePageManager.GetImagePage(resultData.PageIndex);
                if (imagePage != null)
                {
                    imagePage.RestoreCorrectedMethod(resultData.PastCorrect);
                }
            }
            base.UndoCore();
            var args = CDtImageCommand.CreateChangeEventArgs(this.Result.CorrectedPageList);
            if (0 < m_rotatedPageList.Count && m_rotatePageCallback != null)
            {
                m_rotatePageCallback.Invoke(m_rotatedPageList);
            }
            return args;
        }

        /// <summary>
        /// Mirrors UndoCore, but reapplies the flags this run executed before the base redo.
        /// </summary>
        protected override CDtChangeEventArgs RedoCore()
        {
            foreach (CDtResultStorageData resultData in m_resultStorage.GetCorrectedPageData())
            {
                CDtImagePage imagePage = m_imagePageManager.GetImagePage(resultData.PageIndex);
                if (imagePage != null)
                {
                    imagePage.RestoreCorrectedMethod(resultData.ExecutedCorrect);
                }
            }
            base.RedoCore();
            var args = CDtImageCommand.CreateChangeEventArgs(this.Result.CorrectedPageList);
            if (0 < m_rotatedPageList.Count && m_rotatePageCallback != null)
            {
                m_rotatePageCallback.Invoke(m_rotatedPageList);
            }
            return args;
        }
        #endregion スーパークラスオーバーライド

        #region プライベートメソッド
        /// <summary>
        /// Produces the bitmap the processor corrects, with the page rotation applied to the
        /// pixels.
        /// </summary>
        private static CDtCorrectImageData convertCorrectableImage(CDtImageCorrectInputData i_sourceImageData)
        {
            CDtCorrectImageData result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0}", i_sourceImageData);
                byte[] resultSrc = CDtImageConvert.ConvertToBitmap(i_sourceImageData.GetImage(), i_sourceImageData.RotateAngle);

                double resolutionX = 0.0f;
                double resolutionY = 0.0f;

                // Resolution axes swap when the rotation turns the image by a quarter. For
                // example, 90 degrees with X 300 and Y 200 gives X 200 and Y 300, while 0 or 180
                // keeps them; -90 % 180 is -90, so it also swaps.
                if (i_sourceImageData.RotateAngle == 0 || i_sourceImageData.RotateAngle % 180 == 0)
                {
                    resolutionX = i_sourceImageData.ResolutionX;
                    resolutionY = i_sourceImageData.ResolutionY;
                }
                else
                {
                    resolutionX = i_sourceImageData.ResolutionY;
                    resolutionY = i_sourceImageData.ResolutionX;
                }

                CDtImageFormat.SetBitmapResolution(resultSrc, resolutionX, resolutionY);

                result = new CDtCorrectImageData(resultSrc);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Converts the corrected bitmap back through the page, in the page's original format,
        /// using the original and correction rotations. Returns null if the page no longer exists.
        /// </summary>
        private CDtCorrectImageData convertReplaceImage(int i_pageIndex, CDtCorrectImageData i_image, DtImageFormat i_imageFormat, int i_originalPageRotateAngle, int i_correctRotateAngle)
        {
            CDtCorrectImageData convertImage = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageIndex, "i_image", i_imageFormat, i_originalPageRotateAngle, i_correctRotateAngle);
                CDtImagePage imagePage = m_imagePageManager.GetImagePage(i_pageIndex);
                if (imagePage != null)
                {
                    convertImage = new CDtCorrectImageData(imagePage.ConvertReplaceImage(i_image.GetImage(), i_imageFormat, i_originalPageRotateAngle, i_correctRotateAngle));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", convertImage);
            }
            return convertImage;
        }

        /// <summary>
        /// Copies the image into unmanaged memory and wraps pointer, length and rotation. Returns
        /// null when there is no image.
        /// </summary>
        private static CDtImageCorrectOutputData createImageCorrectOutputData(DtCorrectImageResult i_result, CDtCorrectImageData i_imageData, int i_rotate)
        {
            CDtImageCorrectOutputData correctOutputData = null;
            if (i_imageData != null && i_imageData.HasImage)
            {
                int resultDataLength = i_imageData.GetImageLength();
                IntPtr resultOriginalImagePtr = CDtCorrectImageData.CreateUnmanagedImage(i_imageData);
                correctOutputData = new CDtImageCorrectOutputData(i_result, resultOriginalImagePtr, resultDataLength, i_rotate);
            }
            return correctOutputData;
        }

        /// <summary>
        /// Builds the per-run template from the parameter's flags. For example, skew and erase-dust
        /// enabled give Skew|Despeckle, with the dust size and range copied. Auto rotate detection
        /// is always off.
        /// </summary>
        private void createBaseCorrectInformationData()
        {
            m_baseInformationData = new CDtCorrectInformationData();
            m_baseInformationData.IsAutoRotateDetection = false;
            m_baseInformationData.TargetCorrect = DtCorrectMethod.None;
            if (m_imageCorrectParameter.IsExecuteSkewCorrection)
            {
                m_baseInformationData.TargetCorrect |= DtCorrectMethod.Skew;
            }
            if (m_imageCorrectParameter.IsExecuteOrientationCorrection)
            {
                m_baseInformationData.TargetCorrect |= DtCorrectMethod.Orientation;
            }
            if (m_imageCorrectParameter.IsExecuteEraseDust)
            {
                m_baseInformationData.TargetCorrect |= DtCorrectMethod.Despeckle;
                m_baseInformationData.DespeckleMaxSize = m_imageCorrectParameter.EraseDustSize;
                m_baseInformationData.DespeckleDilate = m_imageCorrectParameter.EraseDustRange;
            }
            if (m_imageCorrectParameter.IsExecuteRemoveFrame)
            {
                m_baseInformationData.TargetCorrect |= DtCorrectMethod.RemoveFrame;

            }
            m_baseInformationData.SetOCRLanguageList(m_imageCorrectParameter.OCRLanguageList);
        }

        /// <summary>
        /// Maps a processor result to a command result. SwatInitializeError collapses into
        /// SwatError, and any value not in the map becomes UnknownError.
        /// </summary>
        private CDtImageCorrectResult convertToCorrectResult(DtImageEditResult i_imageEditResult)
        {
            CDtImageCorrectResult i_cmdResult = new CDtImageCorrectResult();
            Dictionary<DtImageEditResult, DtCorrectImageResult> resultMap = new Dictionary<DtImageEditResult, DtCorrectImageResult>()
            {
                { DtImageEditResult.Success, DtCorrectImageResult.Success },
                { DtImageEditResult.Cancel, DtCorrectImageResult.Cancel },
                { DtImageEditResult.SwatError, DtCorrectImageResult.SwatError },
                { DtImageEditResult.SwatInitializeError, DtCorrectImageResult.SwatError },
                { DtImageEditResult.SwatMemoryError, DtCorrectImageResult.SwatMemoryError },
            };
            i_cmdResult.Result = DtCorrectImageResult.UnknownError;
            if (resultMap.ContainsKey(i_imageEditResult))
            {
                i_cmdResult.Result = resultMap[i_imageEditResult];
                // Page lists are filled only on Success, so failed results carry empty lists. This
                // reads m_resultStorage, which must already exist.
                if (i_cmdResult.Result == DtCorrectImageResult.Success)
                {
                    i_cmdResult.SetCorrectedPageList(m_resultStorage.GetNeedUpdatePage());
                    i_cmdResult.SetNonImagePageList(m_resultStorage.GetNonImagePage());
                    i_cmdResult.SetColorByMonochromaticFunctionPageList(m_resultStorage.GetColorByMonochromePage());
                    i_cmdResult.SetNonEditablePageList(m_resultStorage.GetNonEditablePage());
                }
            }
            return i_cmdResult;
        }

        /// <summary>
        /// Commits or rolls back the run. The finally block decides on Result, which the catch has
        /// already replaced if Finalize or the callback threw, so such an exception leads to
        /// rollback.
        /// </summary>
        private CDtChangeEventArgs endExecuteCore()
        {
            CDtChangeEventArgs args = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + CIwLogger.GetMethodName(), null);
                m_correctProcessor.Finalize();

                if (this.Result.Result == DtCorrectImageResult.Success)
                {
                    if (0 < m_rotatedPageList.Count && m_rotatePageCallback != null)
                    {
                        m_rotatePageCallback.Invoke(m_rotatedPageList);
                    }
                    args = CDtImageCommand.CreateChangeEventArgs(this.Result.CorrectedPageList);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.Result = ConvertToCorrectResult(ex);
                if (this.Result.Result == DtCorrectImageResult.ThrowException)
                {
                    throw;
                }
            }
            finally
            {
                if (this.Result.Result == DtCorrectImageResult.Success)
                {
                    // Each corrected page is stamped with the flags executed on it. Rotated pages
                    // also get their current rotation, which GetInformationData later compares to
                    // decide whether orientation needs to run again.
                    foreach (CDtResultStorageData resultData in m_resultStorage.GetCorrectedPageData())
                    {
                        CDtImagePage imagePage = m_imagePageManager.GetImagePage(resultData.PageIndex);
                        if (imagePage != null)
                        {
                            if (m_rotatedPageList.Contains(resultData.PageIndex))
                            {
                                int rotateAngele = imagePage.GetImageRotate();
                                imagePage.SetCorrectedMethod(resultData.ExecutedCorrect, rotateAngele);
                            }
                            else
                            {
                                imagePage.SetCorrectedMethod(resultData.ExecutedCorrect);
                            }
                        }
                    }
                }
                else
                {
                    // Any non-success result restores every page image backed up by ReplaceImage.
                    this.RollbackPageImage();
                }
                m_correctProcessor = null;
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + CIwLogger.GetMethodName(), "Return = {0}", args);
            }
            return args;
        }
        #endregion プライベートメソッド

        #region 内部クラス
        /// <summary>
        /// Per-page record in the result store. SkipReason decides which list the page appears in;
        /// the three flag sets serve the report, commit and undo.
        /// </summary>
        private class CDtResultStorageData
        {
            #region プロパティ
            public int PageIndex { get; private set; }
            public DtCorrectSkipReason SkipReason { get; set; }
            public DtCorrectMethod TargetCorrect { get; set; }
            public DtCorrectMethod ExecutedCorrect { get; set; }
            public DtCorrectMethod PastCorrect { get; set; }
            #endregion プロパティ

            #region コンストラクタ
            private CDtResultStorageData()
            {
                this.SkipReason = DtCorrectSkipReason.None;
                this.TargetCorrect = DtCorrectMethod.None;
                this.ExecutedCorrect = DtCorrectMethod.None;
                this.PastCorrect = DtCorrectMethod.None;
            }

            public CDtResultStorageData(int i_pageIndex)
            {
                this.PageIndex = i_pageIndex;
            }
            #endregion コンストラクタ
        }

        /// <summary>
        /// Keeps one record per page index. Later registrations overwrite SkipReason on the same
        /// record while keeping the flags stored earlier, so a page registered for execution and
        /// then corrected keeps its TargetCorrect and PastCorrect.
        /// </summary>
        private class CDtResultStorage
        {
            #region メンバ変数
            private Dictionary<int, CDtResultStorageData> m_correctedPage;
            #endregion メンバ変数

            #region コンストラクタ
            public CDtResultStorage()
            {
                m_correctedPage = new Dictionary<int, CDtResultStorageData>();
            }
            #endregion コンストラクタ

            #region メソッド
            public void RegisterExecutePage(int i_pageIndex, DtCorrectMethod i_target, DtCorrectMethod i_before)
            {
                var storageData = this.getPageData(i_pageIndex);
                storageData.TargetCorrect = i_target;
                storageData.PastCorrect = i_before;
            }

            public void RegisterCorrectedPage(int i_pageIndex, DtCorrectMethod i_executed)
            {
                var storageData = this.getPageData(i_pageIndex);
                storageData.SkipReason = DtCorrectSkipReason.Corrected;
                storageData.ExecutedCorrect = i_executed;
            }

            public void RegisterConsecutiveSkipPage(int i_pageIndex)
            {
                this.getPageData(i_pageIndex).SkipReason = DtCorrectSkipReason.ConsecutiveSkip;
            }

            public void RegisterNonImageSkipPage(int i_pageIndex)
            {
                this.getPageData(i_pageIndex).SkipReason = DtCorrectSkipReason.NonImageSkip;
            }

            public void RegisterColorByMonochromeSkipPage(int i_pageIndex)
            {
                this.getPageData(i_pageIndex).SkipReason = DtCorrectSkipReason.ColorByMonochromeSkip;
            }

            public void RegisterNonEditableSkipPage(int i_pageIndex)
            {
                this.getPageData(i_pageIndex).SkipReason = DtCorrectSkipReason.NonEditableSkip;
            }

            /// <summary>
            /// These records drive commit, undo and redo.
            /// </summary>
            public IEnumerable<CDtResultStorageData> GetCorrectedPageData()
            {
                return m_correctedPage.Values.Where(storageData => storageData.SkipReason == DtCorrectSkipReason.Corrected);
            }

            /// <summary>
            /// Consecutive skips count as needing an update together with corrected pages.
            /// </summary>
            public IEnumerable<int> GetNeedUpdatePage()
            {
                return m_correctedPage.Values
                    .Where(storageData => storageData.SkipReason == DtCorrectSkipReason.Corrected || storageData.SkipReason == DtCorrectSkipReason.ConsecutiveSkip)
                    .Select(storageData => storageData.PageIndex);
            }

            public IEnumerable<int> GetNonImagePage()
            {
                return m_correctedPage.Values
                    .Where(storageData => storageData.SkipReason == DtCorrectSkipReason.NonImageSkip)
                    .Select(storageData => storageData.PageIndex);
            }

            /// <summary>
            /// Besides pages the processor skipped as color, this includes pages where fewer
            /// corrections ran than requested. For example, target Skew|Despeckle with executed
            /// Skew is listed here.
            /// </summary>
            public IEnumerable<int> GetColorByMonochromePage()
            {
                return m_correctedPage.Values
                    .Where(storageData => storageData.SkipReason == DtCorrectSkipReason.ColorByMonochromeSkip
                        || (storageData.TargetCorrect != storageData.ExecutedCorrect && (storageData.SkipReason == DtCorrectSkipReason.Corrected || storageData.SkipReason == DtCorrectSkipReason.ConsecutiveSkip)))
                    .Select(storageData => storageData.PageIndex);
            }

            public IEnumerable<int> GetNonEditablePage()
            {
                return m_correctedPage.Values
                    .Where(storageData => storageData.SkipReason == DtCorrectSkipReason.NonEditableSkip)
                    .Select(storageData => storageData.PageIndex);
            }

            /// <summary>
            /// Creates the record on first use, so every Register call works for a page seen for
            /// the first time.
            /// </summary>
            private CDtResultStorageData getPageData(int i_pageIndex)
            {
                if (m_correctedPage.ContainsKey(i_pageIndex) == false)
                {
                    m_correctedPage.Add(i_pageIndex, new CDtResultStorageData(i_pageIndex));
                }
                return m_correctedPage[i_pageIndex];
            }
            #endregion メソッド
        }

        /// <summary>
        /// Reports progress as (current, maximum, can cancel) to an optional callback. A null
        /// callback turns every report into a no-op.
        /// </summary>
        private class CDtNotifyProgress
        {
            #region メンバ変数
            private Action<int, int, bool> m_updateAction;
            private int m_maxValue;
            private int m_currentValue;
            #endregion メンバ変数

            #region コンストラクタ
            private CDtNotifyProgress()
            {
            }

            public CDtNotifyProgress(Action<int, int, bool> i_updateAction, int i_maxValue)
            {
                m_updateAction = i_updateAction;
                m_maxValue = i_maxValue;
            }
            #endregion コンストラクタ

            #region メソッド
            public void Start()
            {
                m_currentValue = 0;
                notifyProgress(true);
            }

            public void Next()
            {
                m_currentValue++;
                notifyProgress(true);
            }

            public void Stop()
            {
                notifyProgress(false);
            }

            private void notifyProgress(bool i_canCancelRequest)
            {
                if (m_updateAction != null)
                {
                    m_updateAction(m_currentValue, m_maxValue, i_canCancelRequest);
                }
            }
            #endregion メソッド
        }

        /// <summary>
        /// Why a page ended up in a given result list. None is the initial state before any
        /// registration.
        /// </summary>
        private enum DtCorrectSkipReason
        {
            None,
            Corrected,
            ConsecutiveSkip,
            NonImageSkip,
            ColorByMonochromeSkip,
            NonEditableSkip,
        }
        #endregion 内部クラス
    }
}
