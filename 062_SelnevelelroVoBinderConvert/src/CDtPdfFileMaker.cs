/*
 * Builds PDF files from several kinds of input. ConvertMultiPageTiffToPdf turns a TIFF into a PDF
 * and drops unwanted pages. MakePdf imports a list of input files into a binder document, can
 * stamp Bates numbers, and then saves it in one of three ways: as a normal PDF, as a PDF made of
 * page images, or as an OCR searchable PDF. ConvertImagePdf and ConvertSearchablePdf run the two
 * image routes on a document that is already open. Every save goes through SavePdf and savePdf,
 * which set metadata, encryption, compression and PDF/A output, and can hold a named mutex so the
 * existence check and the write happen as one step. The public instance methods store the progress
 * handler and cancel token in inherited instance state and call initializeData in finally, so
 * overlapping calls on one instance would share that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.Swat;
using Selnevel.elroVo.Common.SWAT;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// PDF作成クラス
    /// </summary>
    public class CDtPdfFileMaker
        : CDtFileMaker
    {
        #region 定数

        /// <summary>
        /// Log Class Name
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfFileMaker";

        #endregion

        #region フィールド

        /// <summary>
        /// PDF変換結果
        /// </summary>
        private class CDtConvertPDFResult
        {
            #region プロパティ
            /// <summary>
            /// Result that convertPDF hands back to MakePdf: the save outcome and the Bates range,
            /// copied field by field into the public result.
            /// </summary>
            public DtMakeFileResult MakeResult { get; set; }

            /// <summary>
            /// Keeps the -1 set by the constructor when no Bates settings were given, so -1 means
            /// that no numbering was applied.
            /// </summary>
            public long StartBatesNumber { get; set; }

            public long EndBatesNumber { get; set; }
            #endregion

            #region コンストラクタ
            /// <summary>
            /// Starts every result as None with -1/-1 for the Bates range, so a result that is
            /// never filled in reports neither success nor a Bates range.
            /// </summary>
            public CDtConvertPDFResult()
            {
                this.MakeResult = DtMakeFileResult.None;
                this.StartBatesNumber = -1;
                this.EndBatesNumber = -1;
            }
            #endregion
        }
        #endregion

        #region 関数
        /// <summary>
        /// Leaves the base class to set up its default print settings on its own.
        /// </summary>
        public CDtPdfFileMaker()
        {
        }

        /// <summary>
        /// The given print settings are passed to the base and come back as DefaultPrintSettings,
        /// which each method here uses to create its working binder file.
        /// </summary>
        public CDtPdfFileMaker(CDtPrintSettings i_defaultPrintSettings) : base(i_defaultPrintSettings)
        {
        }

        /// <summary>
        /// PDF作成/変換
        /// </summary>
        public void ConvertMultiPageTiffToPdf(string i_pdfPath, string i_tiffPath, IList<int> i_excludePageList)
        {
            // Declared outside the try so that finally can close and dispose the binder even when
            // Create, the TIFF insert or a page delete throws.
            CDtBinderFile bf = null;

            // Any exception, including the argument checks below, is logged by the catch and
            // rethrown unchanged. The end of the call is logged in finally on every path.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ConvertMultiPageTiffToPdf",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pdfPath,
                    i_tiffPath,
                    i_excludePageList);

                // All three arguments are checked before any binder is created, so bad input
                // leaves nothing to clean up.
                if (String.IsNullOrEmpty(i_pdfPath))
                {
                    CDtDefines.LOGGER.LogError("IsNullOrEmpty( i_pdfPath )");
                    throw new ArgumentException("IsNullOrEmpty( i_pdfPath )", "i_pdfPath");
                }

                if (String.IsNullOrEmpty(i_tiffPath))
                {
                    CDtDefines.LOGGER.LogError("IsNullOrEmpty( i_tiffPath )");
                    throw new ArgumentException("IsNullOrEmpty( i_pdfPath )", "i_tiffPath");
                }

                if (i_excludePageList == null)
                {
                    CDtDefines.LOGGER.LogError("i_excludePageList==null");
                    throw new ArgumentNullException("i_excludePageList");
                }

                // The binder has an empty name. Initialize and then Create must run before
                // Document is used, and the TIFF is then inserted at index 0 as DCT (JPEG) pages
                // at quality 90.
                bf = new CDtBinderFile(string.Empty, this.DefaultPrintSettings, null);
                bf.Initialize();
                bf.Create(false, this.DefaultPrintSettings, string.Empty, true);

                // TIFFの挿入
                bf.Document.InsertImagePage(0, i_tiffPath, IwFilterType.FilterDct, 90);

                // 不要なページの削除
                // 後ろのページから削除するためにソートして逆順に
                List<int> excludePages = new List<int>(i_excludePageList);
                // Sorting ascending and walking from the end deletes higher indices first, so no
                // deletion moves a page that is still waiting to be deleted. Example: 5 pages,
                // exclude {3,1}: sorted {1,3}; page 3 goes, then page 1, and the original pages 0,
                // 2 and 4 remain.
                excludePages.Sort();
                // The page count is kept locally and reduced after each delete, so the bound check
                // always matches the document's current length.
                int pageCount = bf.Document.GetPageCount();
                for (int n = excludePages.Count - 1; 0 <= n; n--)
                {
                    int deletePage = excludePages[n];
                    // Negative or out-of-range indices are skipped without error. An index listed
                    // twice is deleted twice. With 4 pages and {2,2}, the second pass removes the
                    // page that moved into position 2.
                    if (0 <= deletePage && deletePage < pageCount)
                    {
                        bf.Document.DeletePage(deletePage);
                        pageCount--;
                    }
                }

                // Wraps the binder's model data so the base metadata writer can reach it. The
                // title is the output file name without extension, for example "scan" for
                // "C:\out\scan.pdf", and author and creator are the CDtPdfMetaData constants.
                CDtManuscriptPdfAccessor document = new CDtManuscriptPdfAccessor(bf.Document.GetPDFModelData());

                // メタデータの設定
                 CDtFileMaker.writePdfMetadata(document, Path.GetFileNameWithoutExtension(i_pdfPath), CDtPdfMetaData.Author, CDtPdfMetaData.Creator);

                // Saves linearized directly through the binder document. This route skips SavePdf,
                // so no encryption, compression settings, PDF/A export or duplicate-file check
                // apply.
                bf.Document.Save(i_pdfPath, IwSaveFlags.SaveLiniearized, null);
            }
            catch (Exception ex)
            {
                // Logs and rethrows with a bare throw, so the caller gets the original exception
                // object.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The nested try/finally makes Dispose run even when Close throws. Clearing the
                // reference keeps it from being used again inside this call.
                if (null != bf)
                {
                    try
                    {
                        bf.Close();
                    }
                    finally
                    {
                        bf.Dispose();
                        bf = null;
                    }
                }

                // Runs after any cleanup, whether or not an exception is still propagating.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertMultiPageTiffToPdf");
            }
        }

        /// <summary>
        /// pdfの作成（bates,search,imgコンバート対応）
        /// </summary>
        public CDtMakeBatesNumberPdfResult MakePdf(
            CDtMakePdfSettings i_makePdfSettings,
            CDtMakeBatesNumberPdfSettings i_batesNumberSettings)
        {
            // Created before the try so the cancel catch can set Cancel on it and finally can log
            // it. Its ErrorInputFiles collection is passed to importFiles to collect failures.
            CDtMakeBatesNumberPdfResult returnValue = new CDtMakeBatesNumberPdfResult();

            try
            {
                // Logs only the main settings argument. The Bates settings are not logged.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MakePdf", "Argument1 = {0}", i_makePdfSettings);

                // These argument exceptions are logged here, then again by the generic catch
                // below, and rethrown. The Bates settings may be null, which just means no
                // numbering.
                if (i_makePdfSettings == null)
                {
                    ArgumentException ex = new ArgumentException("引数が不正です。", "i_makePdfSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);

                    throw ex;
                }

                if (string.IsNullOrEmpty(i_makePdfSettings.OutputFile))
                {
                    ArgumentException ex = new ArgumentException("OutputFileが不正です。", "i_makePdfSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);

                    throw ex;
                }

                // At least one input file is required. An empty list is treated the same as a
                // missing one.
                if (i_makePdfSettings.InputFileList == null || 0 == i_makePdfSettings.InputFileList.Count)
                {
                    ArgumentException ex = new ArgumentException("InputFileListが不正です。", "i_makePdfSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // The timeout handler, progress handler and token are copied into inherited state
                // because later helpers read them from there instead of taking them as arguments,
                // for example the SWAT executor built in convertSearchablePdf.
                this.ImportTimeoutEventHandler = i_makePdfSettings.TimeoutEventHandler;
                this.ProgressChangedEventHandler = i_makePdfSettings.ProgressChangedEventHandler;
                this.CancelToken = i_makePdfSettings.CancelToken;

                // The using block disposes the binder before the finally below runs
                // initializeData.
                using (CDtBinderFile bf = new CDtBinderFile(string.Empty, this.DefaultPrintSettings, null))
                {
                    bf.Initialize();

                    bf.Create(false, this.DefaultPrintSettings, string.Empty, true);

                    // Cancel checkpoint before the import. Any OperationCanceledException inside
                    // the try becomes a Cancel result rather than an exception.
                    this.CancelToken.ThrowIfCancellationRequested();

                    // ファイルを開いてコンバートできる形式にして内部のdocumentに蓄える.
                    Collection<CDtImportFile> importFileList = new Collection<CDtImportFile>();
                    // Imports every input into the binder document. Imported files go into
                    // importFileList and failed ones into returnValue.ErrorInputFiles. The
                    // returned flag decides between conversion and ERROR_INPUTFILE.
                    bool iResult = importFiles(
                        bf,
                        i_makePdfSettings.InputFileList,
                        true,
                        i_makePdfSettings.AnnotaionAuthorName,
                        i_makePdfSettings.ReduceLargePaperSize,
                        importFileList,
                        returnValue.ErrorInputFiles);

                    // ドキュメントが存在しない場合は失敗扱い
                    if (iResult)
                    {
                        // An import that reported success but left the binder with no document
                        // still counts as an input error.
                        if (!bf.IsExistDocument)
                        {
                            iResult = false;
                        }
                    }

                    // When some inputs failed and OCR was requested, a failure caused by the
                    // page-size limit is raised as CDtOverSPdfLimitPageSizeException. This check
                    // runs whatever iResult is, and the exception reaches the caller through the
                    // generic catch.
                    if (returnValue.ErrorInputFiles != null && 0 < returnValue.ErrorInputFiles.Count)
                    {
                        if (null != i_makePdfSettings.ImagePdfCreationSettings)
                        {
                            if (null != i_makePdfSettings.ImagePdfCreationSettings.OCRLanguage
                            && 0 < i_makePdfSettings.ImagePdfCreationSettings.OCRLanguage.Count)
                            {
                                // 失敗時にimportFilesをチェック.
                                checkSPdfLimitPageSizeException(returnValue.ErrorInputFiles);
                            }
                        }
                    }

                    // Cancel checkpoint before the save, which is the most costly step.
                    this.CancelToken.ThrowIfCancellationRequested();

                    // 作成/変換
                    if (iResult)
                    {
                        // 変換出来る形式になったものをPDF化する
                        CDtPDFModelData pdfModelData = bf.Document.GetPDFModelData();

                        // convertPDF stamps any Bates numbers and then saves along the route the
                        // settings choose. Its result is copied into the public result.
                        CDtPdfFileMaker.CDtConvertPDFResult convertResult = convertPDF(
                            i_makePdfSettings,
                            i_batesNumberSettings,
                            pdfModelData);

                        // Success, Cancel or None from the image routes passes through unchanged.
                        returnValue.MakeResult = convertResult.MakeResult;
                        returnValue.StartBatesNumber = convertResult.StartBatesNumber;
                        returnValue.EndBatesNumber = convertResult.EndBatesNumber;

                        // PDFリーダー拡張の削除が行われたかを判定する
                        if (DtMakeFileResult.Success == returnValue.MakeResult)
                        {
                            // Reports that a reader extension was removed if at least one imported
                            // file says so, and only when the save succeeded.
                            foreach (CDtImportFile importFile in importFileList)
                            {
                                if (importFile.IsRemovedPdfReaderExtension)
                                {
                                    returnValue.IsRemovedPdfReaderExtension = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached on import failure or when no document was produced. No output
                        // file is written in this case.
                        returnValue.MakeResult = DtMakeFileResult.ERROR_INPUTFILE;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Covers cancellation at MakePdf's own checkpoints or inside importFiles. The
                // image routes catch their own cancellation and return Cancel as a value instead.
                returnValue.MakeResult = DtMakeFileResult.Cancel;
            }
            catch (CIwAPIException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // checkAndThrowCPDFLException always throws. An access error becomes
                // UnauthorizedAccessException, out of memory becomes OutOfMemoryException, and
                // anything else is rethrown as is, so the return below is never reached from here.
                checkAndThrowCPDFLException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs on every exit path, after the binder is disposed, and then logs the result
                // as it stands.
                initializeData();

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MakePdf", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// imageをpdfへ変換
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        /// <param name="i_imageSettings"></param>
        /// <param name="i_cancelToken"></param>
        /// <param name="io_annotationInfo"></param>
        /// <returns>作成結果</returns>
        /// <exception cref="System.ArgumentException">引数の値に不整合があった際に発生する</exception>
        public DtMakeFileResult ConvertImagePdf(
            IDtPdfAccessor i_pdfAccessor,
            string i_outputFile,
            CDtPdfCreationSettings i_pdfSettings,
            CDtImagePdfCreationSettings i_imageSettings,
            CancellationToken i_cancelToken,
            CDtIwxUpdateAnnotationInfo io_annotationInfo)
        {
            // Stays None only if nothing sets it. Exceptions other than cancellation leave by
            // rethrow, so the return is not reached on those paths.
            DtMakeFileResult returnValue = DtMakeFileResult.None;

            try
            {
                // Logs the output path and both settings objects. The accessor is not logged.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ConvertImagePdf",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_outputFile,
                    i_pdfSettings,
                    i_imageSettings);

                // Each required argument is checked in turn. The first null or empty one throws a
                // logged ArgumentException naming that parameter, which the generic catch logs
                // again and rethrows.
                if (null == i_pdfAccessor)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_outputFile || 0 == i_outputFile.Length)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_outputFile");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_pdfSettings)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_imageSettings)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_imageSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // Only the cancel token is stored here. This entry point takes no progress
                // handler.
                this.CancelToken = i_cancelToken;

                // false turns off the duplicate-file check, so an existing output file is
                // overwritten (a hidden one is unhidden for the save and then has its attributes
                // restored) rather than reported as a duplicate.
                returnValue = this.convertImagePdf(
                                    i_pdfAccessor,
                                    i_outputFile,
                                    i_pdfSettings,
                                    i_imageSettings,
                                    io_annotationInfo,
                                    false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation reported by convertImagePdf as a value, or thrown before it, ends
                // here as Cancel.
                returnValue = DtMakeFileResult.Cancel;
            }
            catch (CIwException ex)
            {
                // If the inner exception is exactly CIwAPIException (an exact type match, so
                // subclasses do not count), the inner exception is thrown in place of the wrapper.
                // Otherwise the wrapper is rethrown as is.
                CDtDefines.LOGGER.LogErrorException(ex);

                if (null != ex.InnerException)
                {
                    if (ex.InnerException.GetType() == typeof(CIwAPIException))
                    {
                        throw ex.InnerException; // InnerExceptionをthrowする.
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Same unwrapping rule as above, applied to access-denied errors that wrap a
                // library exception.
                CDtDefines.LOGGER.LogErrorException(ex);

                if (null != ex.InnerException)
                {
                    if (ex.InnerException.GetType() == typeof(CIwAPIException))
                    {
                        throw ex.InnerException; // InnerExceptionをthrowする.
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Every other exception is logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            finally
            {
                // Runs after the conversion whatever the outcome, before the result is logged.
                this.initializeData();

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertImagePdf", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// SearchablePdfへ変換
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        /// <param name="i_imageSettings"></param>
        /// <param name="i_progressChangedEventHandler"></param>        
        /// <param name="i_cancelToken"></param>
        /// <param name="io_annotationInfo"></param>
        /// <returns>作成結果</returns>
        /// <exception cref="System.ArgumentException">引数の値に不整合があった際に発生する</exception>
        public DtMakeFileResult ConvertSearchablePdf(
            IDtPdfAccessor i_pdfAccessor,
            string i_outputFile,
            CDtPdfCreationSettings i_pdfSettings,
            CDtImagePdfCreationSettings i_imageSettings,
            EventHandler<CDtProgressChangedArgs> i_progressChangedEventHandler,
            CancellationToken i_cancelToken,
            CDtIwxUpdateAnnotationInfo io_annotationInfo)
        {
            // Same result and exception rules as ConvertImagePdf. This route also needs OCR
            // languages and passes a progress handler on.
            DtMakeFileResult returnValue = DtMakeFileResult.None;

            try
            {
                // Logs the output path and both settings objects. The accessor and the handler are
                // not logged.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertSearchablePdf", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_outputFile, i_pdfSettings, i_imageSettings);

                // The same per-argument null and empty checks as ConvertImagePdf, each logged and
                // rethrown by the generic catch.
                if (null == i_pdfAccessor)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_outputFile || 0 == i_outputFile.Length)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_outputFile");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_pdfSettings)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null == i_imageSettings)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_imageSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // The searchable route needs at least one OCR language. convertPDF uses the same
                // null-or-empty test to send a request to the image route instead.
                if (null == i_imageSettings.OCRLanguage || 0 == i_imageSettings.OCRLanguage.Count)
                {
                    ArgumentException e = new ArgumentException("OCRLanguageが不正です。", "i_imageSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // The handler is stored for convertSearchablePdf, which passes it to the SWAT
                // convert executor to report progress.
                this.ProgressChangedEventHandler = i_progressChangedEventHandler;
                this.CancelToken = i_cancelToken;

                // false turns off the duplicate-file check, so an existing output file is
                // overwritten rather than reported as a duplicate.
                returnValue = this.convertSearchablePdf(
                                    i_pdfAccessor,
                                    i_outputFile,
                                    i_pdfSettings,
                                    i_imageSettings,
                                    io_annotationInfo,
                                    false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation reported by convertSearchablePdf, or thrown before it, ends here as
                // Cancel.
                returnValue = DtMakeFileResult.Cancel;
            }
            catch (CIwException ex)
            {
                // An inner exception of exactly type CIwAPIException is thrown in place of its
                // wrapper. Any other CIwException is rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);

                if (null != ex.InnerException)
                {
                    if (ex.InnerException.GetType() == typeof(CIwAPIException))
                    {
                        throw ex.InnerException; // InnerExceptionをthrowする.
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // The same unwrapping applied to UnauthorizedAccessException.
                CDtDefines.LOGGER.LogErrorException(ex);

                if (null != ex.InnerException)
                {
                    if (ex.InnerException.GetType() == typeof(CIwAPIException))
                    {
                        throw ex.InnerException; // InnerExceptionをthrowする.
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            finally
            {
                // Runs on every exit path, before the result is logged.
                this.initializeData();

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertSearchablePdf", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// アノテーション情報の取得
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_isNeedAnnotationText"></param>
        /// <returns></returns>
        public static CDtIwxUpdateAnnotationInfo GetAnnotationInfo(IDtPdfAccessor i_pdfAccessor, bool i_isNeedAnnotationText)
        {
            // Has no catch block. Exceptions propagate, and finally then logs a null result.
            CDtIwxUpdateAnnotationInfo returnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAnnotationInfo", "Argument1 = {0}", i_isNeedAnnotationText);

                if (null == i_pdfAccessor)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // Whether annotations exist is always read. The text list is read only when it is
                // both present and needed.
                bool hasAnnotation = i_pdfAccessor.HasAnnotaions();

                // Starts as an empty collection, so the info built below never holds a null text
                // list even when reading the text is skipped or fails.
                StringCollection annotationTextList = new StringCollection();

                // The text is fetched only when annotations exist and the caller needs it. See
                // IsNeedAnnotationText, which says no whenever a password will be set.
                if (hasAnnotation && i_isNeedAnnotationText)
                {
                    // AnnotationTextを取得
                    try
                    {
                        annotationTextList = i_pdfAccessor.GetAnnotationTextList();
                    }
                    catch
                    {
                        // 取得に失敗した場合は空のリストのまま続行
                    }
                }

                // The page count is stored with the annotation data. The image routes copy all
                // three values into the caller's info object.
                int documentPageCount = i_pdfAccessor.GetPageCount();

                // 生成
                returnValue = new CDtIwxUpdateAnnotationInfo(hasAnnotation, annotationTextList, documentPageCount);
            }
            finally
            {
                // Logs the info object, or null if an exception left it unset.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAnnotationInfo", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// PDF作成設定からAnnotationTextのデータが必要か判定する
        /// </summary>
        /// <param name="i_pdfCreationSettings"></param>
        /// <returns></returns>
        public static bool IsNeedAnnotationText(CDtPdfCreationSettings i_pdfCreationSettings)
        {
            // ユーザーパスワード/オーナーパスワードどちらも指定されていなければAnnotationがとれる
            bool returnValue = true;

            // Example: PasswordSettings with owner "x" and user "" gives false, while null
            // PasswordSettings or two empty passwords give true. The check reads only the
            // settings, not the document.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsNeedAnnotationText", "Argument1 = {0}", i_pdfCreationSettings);

                // A null argument throws, and finally still logs the default true as the return
                // value.
                if (null == i_pdfCreationSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("i_pdfCreationSettings");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (null != i_pdfCreationSettings.PasswordSettings)
                {
                    if (!string.IsNullOrEmpty(i_pdfCreationSettings.PasswordSettings.OwnerPassword)
                        || !string.IsNullOrEmpty(i_pdfCreationSettings.PasswordSettings.UserPassword))
                    {
                        returnValue = false;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsNeedAnnotationText", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// PDFファイルの保存
        /// </summary>
        /// <param name="i_pdfAcessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        /// <param name="i_isImagePdf"></param>
        /// <param name="i_isCheckDuplicateFile"></param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        /// <exception cref="CDtDuplicateFileException"></exception>
        /// <exception cref="CDtDiskNoSpaceException"></exception>
        /// <exception cref="CIwAPIException"></exception>
        public static void SavePdf(
            IDtPdfAccessor i_pdfAcessor,
            string i_outputFile,
            CDtPdfCreationSettings i_pdfSettings,
            bool i_isImagePdf,
            bool i_isCheckDuplicateFile)
        {
            // The argument checks and the PDF/A version check throw before anything is written.
            // Errors from the save itself come from savePdf.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".SavePdf",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_outputFile,
                    i_pdfSettings,
                    i_isImagePdf,
                    i_isCheckDuplicateFile);

                // The accessor and output path are required. Null settings are allowed and mean
                // that every default applies.
                if (null == i_pdfAcessor)
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_pdfAcessor");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                if (string.IsNullOrEmpty(i_outputFile))
                {
                    ArgumentException e = new ArgumentException("引数が不正です。", "i_outputFile");
                    CDtDefines.LOGGER.LogError(e.Message);

                    throw e;
                }

                // Metadata is written first. Example: "C:\out\report.pdf" with no Title in the
                // settings gets the title "report".
                writePdfMetadata(i_pdfAcessor, i_outputFile, i_pdfSettings);

                // Defaults: compressed save with garbage collection, no image recompression, and
                // Negative as the PDF/A version, which makes savePdf use a plain Save.
                IwSaveFlags saveSettings = IwSaveFlags.SaveCompressed | IwSaveFlags.SaveCollectGarbage;
                CIwImageCompressionSettings imageCompressionSettings = null;
                IwPdfAVersion pdfAVersion = IwPdfAVersion.Negative;

                // With null settings there is no encryption, the default flags apply and the file
                // is not PDF/A.
                if (null != i_pdfSettings)
                {
                    // 暗号化を指定
                    if (null != i_pdfSettings.PasswordSettings)
                    {
                        // Encryption is set on the accessor before saving. The model's level and
                        // permission values are cast directly to the library enums, so their
                        // numeric values must match.
                        i_pdfAcessor.CreateEncryption((IwEncryptionLevel)i_pdfSettings.PasswordSettings.EncryptionLevel,
                            i_pdfSettings.PasswordSettings.UserPassword,
                            i_pdfSettings.PasswordSettings.OwnerPassword,
                            (IwPermissionFlag)i_pdfSettings.PasswordSettings.PermissionSetting);
                    }

                    if (null != i_pdfSettings.CompressionSettings)
                    {
                        // Image PDFs skip these settings because convertImagePdf already used them
                        // to choose the filter and JPEG quality when inserting the page images.
                        if (!i_isImagePdf)
                        {
                            saveSettings = i_pdfSettings.CompressionSettings.SaveSettings;
                            imageCompressionSettings = CDtOutputSettingsUtility.ConvertCompressionSettings(i_pdfSettings.CompressionSettings);
                        }
                        else
                        {
                            // CDtPdfCompressionSettingsから設定しない
                        }
                    }

                    // Runs even without compression settings, so other options in the settings can
                    // still change the flags.
                    saveSettings = CDtOutputSettingsUtility.ConvertSaveFlags(saveSettings, i_pdfSettings);

                    // An unsupported PDF/A value maps to Unknown and is rejected before any file
                    // is touched. Negative means a normal, non-PDF/A save.
                    pdfAVersion = CDtOutputSettingsUtility.convertToCPDFLPdfAVersion(i_pdfSettings.PdfAVersion);
                    if (pdfAVersion == IwPdfAVersion.Unknown)
                    {
                        ArgumentException e = new ArgumentException("PDF/A規格バージョン[PdfAVersion]の指定が不正です。", "i_pdfSettings");
                        CDtDefines.LOGGER.LogError(e.Message);
                        throw e;
                    }
                }

                // Passes on the duplicate-check flag, the derived flags, the image compression and
                // the PDF/A version. savePdf handles file existence, attributes and cleanup.
                savePdf(i_pdfAcessor, i_outputFile, i_isCheckDuplicateFile, saveSettings, imageCompressionSettings, pdfAVersion);
            }
            finally
            {
                // Logged on every path, including argument and PDF/A errors.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SavePdf");
            }
        }

        /// <summary>
        /// PDFファイルの保存
        /// </summary>
        /// <param name="i_pdfAcessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_isCheckDuplicateFile"></param>
        /// <param name="i_saveSettings"></param>
        /// <param name="i_imageCompressionSettings"></param>
        /// <param name="i_pdfAVersion"></param>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        /// <exception cref="CDtDiskNoSpaceException"></exception>
        /// <exception cref="CDtDuplicateFileException"></exception>
        /// <exception cref="CIwAPIException"></exception>
        private static void savePdf(
            IDtPdfAccessor i_pdfAcessor,
            string i_outputFile,
            bool i_isCheckDuplicateFile,
            IwSaveFlags i_saveSettings,
            CIwImageCompressionSettings i_imageCompressionSettings,
            IwPdfAVersion i_pdfAVersion)
        {
            // State read by finally. A file that existed before the call is never deleted and only
            // gets its attributes restored. A new file is deleted only when deleteOutputFile is
            // set.
            bool deleteOutputFile = false;
            bool existOutputFile = false;
            FileAttributes outputFileAttributes = 0;
            bool changedOutputFileAttributes = false;

            try
            {
                // Overwrite mode: no duplicate check is made and an existing file is replaced in
                // place.
                if (!i_isCheckDuplicateFile)
                {
                    existOutputFile = File.Exists(i_outputFile);
                    if (existOutputFile)
                    {
                        outputFileAttributes = File.GetAttributes(i_outputFile);
                        // A hidden target is unhidden before the write. Example: Hidden|Archive
                        // becomes Archive for the save, and finally restores Hidden|Archive. If
                        // unhiding is denied, the save is still attempted.
                        if ((outputFileAttributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                        {
                            try
                            {
                                File.SetAttributes(i_outputFile, outputFileAttributes & (~FileAttributes.Hidden));
                                changedOutputFileAttributes = true;
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                CDtDefines.LOGGER.LogErrorException(ex);

                                // 属性変更に失敗しても処理継続
                                changedOutputFileAttributes = false;
                            }
                        }
                    }

                    // Negative means a plain Save. Any other version goes through ExportPDFA with
                    // the same flags and image compression.
                    if (i_pdfAVersion == IwPdfAVersion.Negative)
                    {
                        // 通常のSave()を使用
                        i_pdfAcessor.Save(i_outputFile, i_saveSettings, i_imageCompressionSettings);
                    }
                    else
                    {
                        // PDF/A対応版のExportPDFA()を使用
                        i_pdfAcessor.ExportPDFA(i_outputFile, i_saveSettings, i_imageCompressionSettings, i_pdfAVersion);
                    }
                }
                else
                {
                    //=== ファイル操作(Exists/Save)が、他プロセスと重複しないよう排他処理
                    using (Mutex mutex = new Mutex(false, s_mutexName))
                    {
                        try
                        {
                            try
                            {
                                // Waits without a timeout for other callers using the same mutex
                                // name ("CDtPdfFileMaker.SavePdf"), so the existence check and the
                                // write below are not interleaved with theirs.
                                mutex.WaitOne();
                            }
                            // 放棄されたMutexでも所有権は取得できているため処理継続
                            catch (AbandonedMutexException)
                            {
                            }
                            // Another writer's file at this path is reported as a duplicate.
                            // existOutputFile stays false and deleteOutputFile stays false here,
                            // so finally leaves that file alone.
                            if (File.Exists(i_outputFile))
                            {
                                CDtDuplicateFileException ex = new CDtDuplicateFileException("既に同名のファイルが存在しています.", "BCN", 3);
                                CDtDefines.LOGGER.LogError(ex.Message);
                                throw ex;
                            }
                            if (i_pdfAVersion == IwPdfAVersion.Negative)
                            {
                                // 通常のSave()を使用
                                i_pdfAcessor.Save(i_outputFile, i_saveSettings, i_imageCompressionSettings);
                            }
                            else
                            {
                                // PDF/A対応版のExportPDFA()を使用
                                i_pdfAcessor.ExportPDFA(i_outputFile, i_saveSettings, i_imageCompressionSettings, i_pdfAVersion);
                            }
                        }
                        finally
                        {
                            // Released in finally, so a duplicate or save exception does not leave
                            // the mutex held for other callers.
                            mutex.ReleaseMutex();
                        }
                    }
                    //=== ここまで
                }
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
            {
                // Errors of the ThreadManaged exception type mark a newly created output file for
                // deletion and are rethrown as they are, without the error-code mapping below.
                CDtDefines.LOGGER.LogErrorException(ex);

                deleteOutputFile = true;

                throw;
            }
            catch (CIwAPIException ex)
            {
                // For the other library exception type, the error code decides both whether a
                // newly created output file is deleted and what the caller receives.
                CDtDefines.LOGGER.LogErrorException(ex);

                deleteOutputFile = true;

                // For no space left on disk, the partial file is deleted and the error is wrapped
                // in CDtDiskNoSpaceException, which keeps the module id and return code.
                IwErrorCode errorCode = ex.ErrorCode;
                // disk空き容量なし
                if (errorCode == IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk)
                {
                    deleteOutputFile = true;

                    CDtDiskNoSpaceException newEx = new CDtDiskNoSpaceException(ex.Message, ex, ex._ModuleId, ex._ReturnCode);
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", newEx.Message, newEx.InnerException);

                    throw newEx;
                }
                // DALVINIA_ERROR_FAILED_SAVE
                else if (errorCode == IwErrorCode.DalviniaErrorFailedInUpdateInstance)
                {
                    // For this code only a warning is logged and nothing is rethrown. savePdf
                    // returns normally and the file is kept, so callers go on to report success.
                    CDtDefines.LOGGER.LogWarning("{0}", "DalviniaErrorFailedInUpdateInstance occurred at CIwDALVINIADocument.Save()");
                    // キャンセル時にも発生しうるため、ファイルは削除せず終了
                    deleteOutputFile = false;
                }
                // アクセス権エラー/アクセサ不在
                else if (errorCode == IwErrorCode.DalviniaErrorNoAccess
                    || errorCode == IwErrorCode.DalviniaErrorNoFileOrDirectory)
                {
                    // For access denied or a missing path, the file is kept and the original
                    // exception is rethrown.
                    deleteOutputFile = false;

                    throw;
                }
                else
                {
                    // For any other error code, a newly created output file is deleted and the
                    // exception is rethrown.
                    deleteOutputFile = true;

                    throw;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied from the file system keeps the file and rethrows.
                deleteOutputFile = false;

                throw;
            }
            finally
            {
                // existOutputFile can be true only in overwrite mode, so the duplicate-check path
                // only ever takes the delete branch.
                if (existOutputFile)
                {
                    if ((outputFileAttributes & FileAttributes.Hidden) == FileAttributes.Hidden && changedOutputFileAttributes)
                    {
                        // Restores the exact original attributes, but only if this call changed
                        // them.
                        File.SetAttributes(i_outputFile, outputFileAttributes);
                    }
                }
                else
                {
                    if (deleteOutputFile)
                    {
                        // Removes a partial file this call created. File.Delete does nothing when
                        // the file is missing, for example when the save failed before creating
                        // it.
                        File.Delete(i_outputFile);
                    }
                }
            }
        }

        /// <summary>
        /// image化して変換
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        /// <param name="i_imageSettings"></param>
        /// <param name="io_annotationInfo"></param>
        /// <param name="i_isCheckDuplicateFile"></param>
        /// <returns></returns>
        private DtMakeFileResult convertImagePdf(
            IDtPdfAccessor i_pdfAccessor,
            string i_outputFile,
            CDtPdfCreationSettings i_pdfSettings,
            CDtImagePdfCreationSettings i_imageSettings,
            CDtIwxUpdateAnnotationInfo io_annotationInfo,
            bool i_isCheckDuplicateFile)
        {
            // Becomes Success only after the save returns, or Cancel on cancellation. Other
            // exceptions propagate after the temp folder is removed.
            DtMakeFileResult returnValue = DtMakeFileResult.None;
            // Stays null if the temp folder cannot be created, so finally skips the deletion.
            string bmpFileFolder = null;

            try
            {
                // Page bitmaps go into a folder created under the local temp path BinderLib\BCN.
                // This folder is removed in finally.
                string tempDir = CIwAppEnvironment.GetLocalTempPath("BinderLib");
                string tempPath = Path.Combine(tempDir, "BCN");
                bmpFileFolder = CDtTemporaryFolderCreater.Create(tempPath, string.Empty);

                // まずpageをBMPへ変換
                IEnumerable<string> imageFiles = convertBmpImages(i_pdfAccessor, null, i_imageSettings.ColorMode, i_imageSettings.Resolution, i_imageSettings.IsDrawAnnotation, bmpFileFolder);

                // Cancel checkpoint after rendering, before the new document is built.
                this.CancelToken.ThrowIfCancellationRequested();

                // A new, empty document gets one inserted page per rendered image. The using block
                // disposes it after Close runs in the inner finally.
                using (CDtPDFModelAccessor document = new CDtPDFModelAccessor(string.Empty))
                {
                    document.Create();

                    try
                    {
                        // This accessor over the new document is used for the annotation info and
                        // the save, so both reflect the image pages and not the source.
                        CDtManuscriptPdfAccessor accessor = new CDtManuscriptPdfAccessor(document.GetPDFModelData());

                        // Without compression settings, pages use the Flate filter with the fixed
                        // value 90. With them, the DCT filter is used at the configured quality,
                        // for example ImageQuality 75 gives 75.
                        IwFilterType iwFilterType = IwFilterType.FilterFlate;
                        int jpegQualitySetting = 90;

                        if (null != i_pdfSettings.CompressionSettings)
                        {
                            iwFilterType = IwFilterType.FilterDct;
                            jpegQualitySetting = (int)i_pdfSettings.CompressionSettings.ColorCompressionSetting.ImageQuality;
                        }

                        // Doubles as the insert index, so pages follow the order in which
                        // convertBmpImages returns the images.
                        int pageCount = 0;
                        foreach (string imagePath in imageFiles)
                        {
                            try
                            {
                                this.CancelToken.ThrowIfCancellationRequested();

                                // 変換したimageからpageを埋める.
                                document.InsertImagePage(pageCount, imagePath, iwFilterType, jpegQualitySetting);
                                pageCount++;
                            }
                            finally
                            {
                                // Each bitmap is deleted as soon as it is inserted, or as soon as
                                // its insert fails or is canceled, so finished images do not pile
                                // up in the temp folder.
                                File.Delete(imagePath);
                            }
                        }

                        this.CancelToken.ThrowIfCancellationRequested();

                        // Annotation info is gathered only when the caller passed an info object.
                        // MakePdf passes null. The info is read before SavePdf applies any
                        // encryption.
                        if (null != io_annotationInfo)
                        {
                            bool isNeedAnnotationText = CDtPdfFileMaker.IsNeedAnnotationText(i_pdfSettings);
                            CDtIwxUpdateAnnotationInfo updateInfo = CDtPdfFileMaker.GetAnnotationInfo(accessor, isNeedAnnotationText);
                            io_annotationInfo.SetParameter(
                                updateInfo.HasAnnotation,
                                updateInfo.AnnotationTextList,
                                updateInfo.DocumentPageCount);

                            this.CancelToken.ThrowIfCancellationRequested();
                        }

                        // true marks this as an image PDF, so SavePdf does not apply the
                        // compression settings a second time.
                        CDtPdfFileMaker.SavePdf(accessor, i_outputFile, i_pdfSettings, true, i_isCheckDuplicateFile);
                    }
                    finally
                    {
                        // Closes the new document even when insertion, the annotation read or the
                        // save throws.
                        document.Close();
                    }
                }

                // Reached only when every step above returned normally.
                returnValue = DtMakeFileResult.Success;
            }
            catch (OperationCanceledException)
            {
                // A cancel before SavePdf means no output file is written by this method.
                returnValue = DtMakeFileResult.Cancel;
            }
            finally
            {
                // Removes the bitmap folder and whatever images are still in it, on success,
                // cancel or error.
                if (!String.IsNullOrEmpty(bmpFileFolder))
                {
                    CDtTemporaryFolderCreater.DeleteFolder(bmpFileFolder);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// SearchablePdfへ変換
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        /// <param name="i_imageSettings"></param>
        /// <param name="io_annotationInfo"></param>
        /// <param name="i_isCheckDuplicateFile"></param>
        /// <returns></returns>
        private DtMakeFileResult convertSearchablePdf(
            IDtPdfAccessor i_pdfAccessor,
            string i_outputFile,
            CDtPdfCreationSettings i_pdfSettings,
            CDtImagePdfCreationSettings i_imageSettings,
            CDtIwxUpdateAnnotationInfo io_annotationInfo,
            bool i_isCheckDuplicateFile)
        {
            // Same outcome rules as convertImagePdf: Success, Cancel, or a propagating exception
            // after the temp folder is cleaned up.
            DtMakeFileResult returnValue = DtMakeFileResult.None;
            // Starts empty so that Directory.Exists in finally returns false if the folder was
            // never created.
            string tempFolder = string.Empty;

            try
            {
                // Cancel checkpoint before any temp folder or converter exists.
                this.CancelToken.ThrowIfCancellationRequested();

                // The model accessor is used later to open the intermediate PDF that the OCR step
                // writes.
                using (CDtPDFModelAccessor modelAccessor = new CDtPDFModelAccessor(string.Empty))
                {
                    string tempDir = CIwAppEnvironment.GetLocalTempPath("BinderLib");
                    string tempPath = Path.Combine(tempDir, "BCN");
                    tempFolder = CDtTemporaryFolderCreater.Create(tempPath, string.Empty);

                    // The intermediate file has a fixed name, inside a temp folder created for
                    // this call.
                    string tempFilePath = Path.Combine(tempFolder, "searchable_temp.pdf");

                    // The converter is initialized before its color mode, resolution and
                    // annotation-drawing settings are set, and it must be terminated. The finally
                    // below does that.
                    CDtPageToImageConverter imageConverter = createImageConverter(i_pdfAccessor, i_imageSettings);

                    try
                    {
                        // ページ画像からSearchablePDFを作成
                        CDtPdfJobTicketData jobTicketData = createJobTicketData(i_imageSettings, imageConverter.GetImageFilePathList());

                        // The executor receives the converter, the stored progress handler and the
                        // current cancel token, and writes the searchable result to the temp file.
                        CDtSwatConvertExecutor convertExecutor
                            = new CDtSwatConvertExecutor(imageConverter, this.ProgressChangedEventHandler);
                        convertExecutor.CancelToken = this.CancelToken;

                        // Skew and orientation correction and the OCR languages come from the job
                        // ticket built by createJobTicketData.
                        convertExecutor.Convert(jobTicketData, tempFilePath);
                    }
                    finally
                    {
                        // Runs even when conversion throws or is canceled, so the converter is
                        // always shut down.
                        imageConverter.Terminate();
                    }

                    // Cancel checkpoint after OCR, before the result is opened.
                    this.CancelToken.ThrowIfCancellationRequested();

                    // SWAT
                    modelAccessor.Open(tempFilePath);
                    // The accessor reads the OCR output, not the source document, so the
                    // annotation info and the save both reflect the new file.
                    CDtManuscriptPdfAccessor accessor = new CDtManuscriptPdfAccessor(modelAccessor.GetPDFModelData());

                    // IwxAlikeDocument情報 生成
                    if ((null != io_annotationInfo))
                    {
                        // Annotation text is requested only when no password will be set, and only
                        // when the caller passed an info object.
                        bool isNeedAnnotationText = CDtPdfFileMaker.IsNeedAnnotationText(i_pdfSettings);

                        CDtIwxUpdateAnnotationInfo updateInfo = CDtPdfFileMaker.GetAnnotationInfo(accessor, isNeedAnnotationText);
                        io_annotationInfo.SetParameter(
                            updateInfo.HasAnnotation,
                            updateInfo.AnnotationTextList,
                            updateInfo.DocumentPageCount);
                    }

                    // Last checkpoint. The save that follows passes false for isImagePdf, so the
                    // compression settings do apply, unlike on the image route.
                    this.CancelToken.ThrowIfCancellationRequested();

                    // 保存
                    CDtPdfFileMaker.SavePdf(accessor, i_outputFile, i_pdfSettings, false, i_isCheckDuplicateFile);
                }

                // Reached only after the save returns normally.
                returnValue = DtMakeFileResult.Success;
            }
            catch (OperationCanceledException)
            {
                returnValue = DtMakeFileResult.Cancel;
            }
            finally
            {
                // Deletes the temp folder together with the intermediate PDF, on success, cancel
                // or error.
                if (Directory.Exists(tempFolder))
                {
                    CDtTemporaryFolderCreater.DeleteFolder(tempFolder);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// アップロードファイルをimportした結果からSPdfLimitPageSizeExceptionをthrowする
        /// </summary>
        /// <param name="i_errorImportFiles"></param>
        private static void checkSPdfLimitPageSizeException(Collection<CDtImportFile> i_errorImportFiles)
        {
            // errorInputFileからのみ判定を行う
            foreach (CDtImportFile importFile in i_errorImportFiles)
            {
                // The first failed import whose result is SPdfLimitPageSizeError throws.
                if (importFile.Result == DtImportResult.SPdfLimitPageSizeError)
                {
                    // Only the import results are checked, not the document. One matching failed
                    // file is enough to throw, whatever the other failures were.
                    throw new CDtOverSPdfLimitPageSizeException("DtImportResult.OverMaxPageSize error.", "BCN", 4);
                }
            }
        }

        /// <summary>
        /// sPDF上限size外pageがないかcheck
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        private static void checkSPdfLimitPageSizeException(CDtManuscriptPdfAccessor i_pdfAccessor)
        {
            // Checks every page, with width and height each compared in points. The first page
            // with either dimension over the limit throws. A document with no pages passes.
            int pageCount = i_pdfAccessor.GetPageCount();

            for (int i = 0; i < pageCount; i++)
            {
                // pageごと判定
                Size size = i_pdfAccessor.GetPageSizePt(i);

                // Example: a page of 612 by 20000 pt throws if 20000 is over the limit, even when
                // 612 is within it.
                if (CDtSPdfLimitPageSize.IsOverLimitPageSizeOfPoint(size.Width)
                    || CDtSPdfLimitPageSize.IsOverLimitPageSizeOfPoint(size.Height))
                {
                    throw new CDtOverSPdfLimitPageSizeException("over limit size error.", "BCN", 4);
                }
            }
        }

        /// <summary>
        /// PDFを生成・変換
        /// </summary>
        /// <param name="i_makePdfSettings"></param>
        /// <param name="i_batesNumberSettings"></param>
        /// <param name="i_pdfModelData"></param>
        /// <returns></returns>
        private CDtPdfFileMaker.CDtConvertPDFResult convertPDF(
                                CDtMakePdfSettings i_makePdfSettings,
                                CDtMakeBatesNumberPdfSettings i_batesNumberSettings,
            CDtPDFModelData i_pdfModelData)
        {
            // Takes the result of the chosen route. The image routes may return Cancel instead of
            // Success.
            DtMakeFileResult makeResult = DtMakeFileResult.None;
            // Stays null without Bates settings, which leaves the result's range at -1/-1.
            Tuple<long, long> batesNumber = null;

            // BatesNumberの作成
            if (null != i_batesNumberSettings)
            {
                // The Bates numbers are stamped into the model before any save, so all three
                // routes include them. The tuple holds the first and last numbers used.
                batesNumber = createBatesNumber(i_batesNumberSettings, i_pdfModelData);
            }

            // One accessor over the imported model serves whichever route is chosen.
            CDtManuscriptPdfAccessor accessor = new CDtManuscriptPdfAccessor(i_pdfModelData);

            // 画像化しない場合
            if (null == i_makePdfSettings.ImagePdfCreationSettings)
            {
                // Non-image route: saved with the duplicate check on, so an existing output file
                // raises CDtDuplicateFileException, which MakePdf logs and rethrows.
                CDtPdfFileMaker.SavePdf(accessor, i_makePdfSettings.OutputFile, i_makePdfSettings.PdfCreationSettings, false, true);

                makeResult = DtMakeFileResult.Success;
            }
            else
            {
                // 画像化した場合
                if (null == i_makePdfSettings.ImagePdfCreationSettings.OCRLanguage
                    || 0 == i_makePdfSettings.ImagePdfCreationSettings.OCRLanguage.Count)
                {
                    // No OCR languages means the image route. Annotation info is not gathered
                    // (null), and the duplicate check is on.
                    makeResult = convertImagePdf(
                                        accessor,
                                        i_makePdfSettings.OutputFile,
                                        i_makePdfSettings.PdfCreationSettings,
                                        i_makePdfSettings.ImagePdfCreationSettings,
                                        null,
                                        true);
                }
                else
                {
                    // search
                    checkSPdfLimitPageSizeException(accessor);

                    // OCR route: every page is first checked against the searchable-PDF size
                    // limit, so an oversized page throws before any temp file or converter is
                    // created.
                    makeResult = convertSearchablePdf(
                                        accessor,
                                        i_makePdfSettings.OutputFile,
                                        i_makePdfSettings.PdfCreationSettings,
                                        i_makePdfSettings.ImagePdfCreationSettings,
                                        null,
                                        true);
                }
            }

            // The Bates range is copied even when the route returned Cancel, because the numbers
            // were stamped before saving.
            CDtPdfFileMaker.CDtConvertPDFResult returnValue = new CDtPdfFileMaker.CDtConvertPDFResult();
            returnValue.MakeResult = makeResult;

            if (batesNumber != null)
            {
                returnValue.StartBatesNumber = batesNumber.Item1;
                returnValue.EndBatesNumber = batesNumber.Item2;
            }

            return returnValue;
        }
        #endregion

        #region static関数

        /// <summary>
        /// 保存するPdfFileにPdfMetadataを設定する
        /// </summary>
        /// <param name="i_pdfAcessor"></param>
        /// <param name="i_outputFile"></param>
        /// <param name="i_pdfSettings"></param>
        private static void writePdfMetadata(IDtPdfAccessor i_pdfAcessor, string i_outputFile, CDtPdfCreationSettings i_pdfSettings)
        {
            // Each value uses the setting only when it is non-empty. Otherwise the fallback
            // applies: the output file name for the title, and the CDtPdfMetaData constants for
            // author and creator.
            string pdfTitle = Path.GetFileNameWithoutExtension(i_outputFile);
            if ((null != i_pdfSettings) && (!string.IsNullOrEmpty(i_pdfSettings.Title)))
            {
                pdfTitle = i_pdfSettings.Title;
            }

            // Example: settings with Author "" and Creator "X" keep the default author and use "X"
            // as the creator.
            string pdfAuthor = CDtPdfMetaData.Author;
            if ((null != i_pdfSettings) && (!string.IsNullOrEmpty(i_pdfSettings.Author)))
            {
                pdfAuthor = i_pdfSettings.Author;
            }

            // The three values are passed to the base class's writer, which takes the title,
            // author and creator in that order.
            string pdfCreator = CDtPdfMetaData.Creator;
            if ((null != i_pdfSettings) && (!string.IsNullOrEmpty(i_pdfSettings.Creator)))
            {
                pdfCreator = i_pdfSettings.Creator;
            }
                       
            // メタデータ設定を実施
            CDtFileMaker.writePdfMetadata(i_pdfAcessor, pdfTitle, pdfAuthor, pdfCreator);
        }

        /// <summary>
        /// pageをimageへ変換するconverterの立ち上げ
        /// </summary>
        /// <param name="i_pdfAccessor"></param>
        /// <param name="i_imagePdfCreationSettings"></param>
        /// <returns></returns>
        private static CDtPageToImageConverter createImageConverter(IDtPdfAccessor i_pdfAccessor, CDtImagePdfCreationSettings i_imagePdfCreationSettings)
        {
            // Initialize is called before the image properties are set. Callers must call
            // Terminate, as convertSearchablePdf does in its finally.
            CDtPageToImageConverter pageToImageConverter = new CDtPageToImageConverter(i_pdfAccessor);
            pageToImageConverter.Initialize(); // 初期化

            pageToImageConverter.ColorMode = i_imagePdfCreationSettings.ColorMode;
            pageToImageConverter.Resolution = i_imagePdfCreationSettings.Resolution;
            pageToImageConverter.IsDrawAnnotation = i_imagePdfCreationSettings.IsDrawAnnotation;

            return pageToImageConverter;
        }

        /// <summary>
        /// Builds the OCR job from the image settings: the skew and orientation flags, the page
        /// image paths from the converter, and the OCR languages after conversion by
        /// CDtSwatUtility.
        /// </summary>
        private static CDtPdfJobTicketData createJobTicketData(CDtImagePdfCreationSettings i_imagePdfCreationSettings,
            IList<string> i_inputFilePathList)
        {
            CDtPdfJobTicketData jobTicketData = new CDtPdfJobTicketData();

            jobTicketData.IsSkewCorrection = i_imagePdfCreationSettings.SkewCorrection;
            jobTicketData.IsOrientationCorrection = i_imagePdfCreationSettings.OrientaionCorrection;
            jobTicketData.SetContentFilePathList(i_inputFilePathList);

            jobTicketData.SetOCRLanguageList(
                CDtSwatUtility.ConvertOCRLanguage(i_imagePdfCreationSettings.OCRLanguage));

            return jobTicketData;
        }

        /// <summary>
        /// PDFLで発生したExceptionをチェックして必要に応じてExceptionをThrowする
        /// </summary>
        /// <param name="i_ex">発生したException</param>
        /// <exception cref="UnauthorizedAccessException">アクセス権エラーが発生した場合</exception>
        /// <exception cref="OutOfMemoryException">メモリ不足が発生した場合</exception>
        /// <exception cref="CIwAPIException">その他のCPDFLException</exception>
        private static void checkAndThrowCPDFLException(CIwAPIException i_ex)
        {
            // Never returns normally. An access error is checked first, then out of memory, and
            // any other error rethrows the original exception object.
            IwErrorCode errorCode = i_ex.ErrorCode;
            if (errorCode == IwErrorCode.DalviniaErrorNoAccess)
            {
                throw new UnauthorizedAccessException("アクセス権エラーが発生しました", i_ex);
            }

            if (CDtPdflUtility.IsOutOfMemoryException(i_ex))
            {
                throw new OutOfMemoryException("メモリ不足が発生しました", i_ex);
            }

            throw i_ex;
        }

        /// <summary>
        /// BatesNumberを作成
        /// </summary>
        /// <param name="i_batesNumberSettings"></param>
        /// <param name="i_pdfModelData"></param>
        /// <returns></returns>
        private static Tuple<long, long> createBatesNumber(CDtMakeBatesNumberPdfSettings i_batesNumberSettings, CDtPDFModelData i_pdfModelData)
        {
            // Stamps the numbers through a new accessor on the shared model data, so the change is
            // visible to the accessor convertPDF creates next.
            CDtManuscriptPdfAccessor accesor = new CDtManuscriptPdfAccessor(i_pdfModelData);

            Tuple<long, long> batesNumberResult = accesor.CreateBatesNumber(
                i_batesNumberSettings.HeaderFooterSettings,
                i_batesNumberSettings.BaseStartNumber,
                i_batesNumberSettings.DocumentName);
            return batesNumberResult;
        }

        #endregion

        /// <summary>
        /// mutex名
        /// </summary>
        private static string s_mutexName = LOG_CLASS_NAME + ".SavePdf";
    }
}
