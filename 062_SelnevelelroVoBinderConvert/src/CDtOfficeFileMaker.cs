/*
 * Converts either a list of input files or selected pages of an already open PDF into a Word or
 * Excel file. It renders the pages to images and passes them, with an OCR job ticket, to a
 * conversion executor. MakeWord and MakeExcel validate their settings and call makeOfficeFile,
 * which imports the files into a throwaway binder and builds an image converter from its document.
 * ConvertWord and ConvertExcel validate their settings and build the converter from the caller's
 * accessor and page list. Both routes store the progress handler and cancel token on the base
 * instance first, and end in the shared convertOfficeFile overload. That overload writes to a
 * temporary file and copies it to the requested path only after a finished, uncancelled run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Convert.Swat;
using Selnevel.elroVo.Common.SWAT;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Convert
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
    /// <summary>
    /// Office出力関連クラス
    /// </summary>
    public class CDtOfficeFileMaker : CDtFileMaker
    {
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOfficeFileMaker";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOfficeFileMaker()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOfficeFileMaker(CDtPrintSettings i_defaultPrintSettings)
            : base(i_defaultPrintSettings)
        {
        }

        /// <summary>
        /// Word作成
        /// </summary>
        /// <param name="i_makeWordSettings">Word作成設定</param>
        /// <returns>Word作成結果</returns>
        public CDtMakeWordResult MakeWord(
            CDtMakeWordSettings i_makeWordSettings
        )
        {
            // Log entries are tagged with the class-name constant plus the runtime method name, so
            // the start and end records of one call can be paired.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // The result starts as an empty object rather than null, so the end log in finally
            // still has something to print when a check below throws.
            CDtMakeWordResult makeWordResult = new CDtMakeWordResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_makeWordSettings);

                // パラメータのチェック
                if (i_makeWordSettings == null)
                {
                    // Each failed check logs its message before throwing, so the reason is
                    // recorded even if the caller swallows the exception.
                    ArgumentNullException ae = new ArgumentNullException("i_makeWordSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                // An output path is required because the temporary file's extension is later taken
                // from it.
                if (string.IsNullOrEmpty(i_makeWordSettings.OutputFile))
                {
                    ArgumentException ae = new ArgumentException("OutputFileが不正です。", "i_makeWordSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                // An empty list is rejected here, so importFiles is never asked to build a binder
                // from nothing.
                if (i_makeWordSettings.InputFileList == null || i_makeWordSettings.InputFileList.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("InputFileListが不正です。", "i_makeWordSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                // At least one OCR language is required; the list is later converted into the job
                // ticket's language list.
                if (i_makeWordSettings.OCRLanguage == null || i_makeWordSettings.OCRLanguage.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("OCRLanguageが不正です。", "i_makeWordSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }

                //Office出力 実施
                CDtMakeOfficeFileResult makeOfficeResult = makeOfficeFile(i_makeWordSettings);
                // A cancelled run does not throw: makeOfficeFile returns it as a Cancel result,
                // which is wrapped here like any other outcome. Other failures propagate from
                // makeOfficeFile.
                makeWordResult = new CDtMakeWordResult(makeOfficeResult);
            }
            finally
            {
                // Runs on every exit; after an exception it logs the empty result created at the
                // start.
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", makeWordResult);
            }

            return makeWordResult;
        }

        /// <summary>
        /// Excel作成
        /// </summary>
        /// <param name="i_makeExcelSettings">Excel作成設定</param>
        /// <returns>Excel作成結果</returns>
        public CDtMakeExcelResult MakeExcel(
            CDtMakeExcelSettings i_makeExcelSettings
        )
        {
            // Mirrors MakeWord step for step, with the same checks in the same order; only the
            // settings and result types differ.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtMakeExcelResult makeExcelResult = new CDtMakeExcelResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_makeExcelSettings);

                // パラメータのチェック
                if (i_makeExcelSettings == null)
                {
                    ArgumentNullException ae = new ArgumentNullException("i_makeExcelSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                if (string.IsNullOrEmpty(i_makeExcelSettings.OutputFile))
                {
                    ArgumentException ae = new ArgumentException("OutputFileが不正です。", "i_makeExcelSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                if (i_makeExcelSettings.InputFileList == null || i_makeExcelSettings.InputFileList.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("InputFileListが不正です。", "i_makeExcelSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                if (i_makeExcelSettings.OCRLanguage == null || i_makeExcelSettings.OCRLanguage.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("OCRLanguageが不正です。", "i_makeExcelSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }

                //Office出力 実施
                CDtMakeOfficeFileResult makeOfficeResult = makeOfficeFile(i_makeExcelSettings);
                // The Excel settings object is what makes createJobTicketData choose the Excel job
                // type further down.
                makeExcelResult = new CDtMakeExcelResult(makeOfficeResult);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", makeExcelResult);
            }

            return makeExcelResult;
        }

        /// <summary>
        /// Wordファイルに変換する
        /// </summary>
        /// <param name="i_pdfAccessor">文章情報格納用PDFアクセサ</param>
        /// <param name="i_pageNumberList">出力するページ番号一覧</param>
        /// <param name="i_exportSettings">エクスポート設定</param>
        /// <returns>Office変換結果</returns>
        public DtMakeFileResult ConvertWord(
            IDtPdfAccessor i_pdfAccessor,
            IList<int> i_pageNumberList,
            CDtExportWordSettings i_exportSettings
        )
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // returnValue keeps its default until convertOfficeFile returns, so that default is
            // what the end log shows when a check throws.
            DtMakeFileResult returnValue = default(DtMakeFileResult);

            try
            {
                // The page list is logged but never validated; it is passed unchanged to the image
                // converter.
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfAccessor, i_pageNumberList, i_exportSettings);

                // パラメータのチェック
                if (i_pdfAccessor == null)
                {
                    ArgumentNullException ane = new ArgumentNullException("i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(ane.Message);
                    throw ane;
                }
                if (i_exportSettings == null)
                {
                    ArgumentNullException ane = new ArgumentNullException("i_exportSettings");
                    CDtDefines.LOGGER.LogError(ane.Message);
                    throw ane;
                }
                // Unlike MakeWord, there is no input file list to check, because the pages come
                // from the accessor.
                if (string.IsNullOrEmpty(i_exportSettings.OutputFile))
                {
                    ArgumentException ae = new ArgumentException("OutputFileが指定されていません。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                if (i_exportSettings.OCRLanguage == null || i_exportSettings.OCRLanguage.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("OCRLanguageが指定されていません。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }

                // A CDtExportWordSettings argument selects the accessor-based convertOfficeFile
                // overload, not the one taking a converter.
                returnValue = convertOfficeFile(i_pdfAccessor, i_pageNumberList, i_exportSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Excelファイルに変換する
        /// </summary>
        /// <param name="i_pdfAccessor">文章情報格納用PDFアクセサ</param>
        /// <param name="i_pageNumberList">出力するページ番号一覧</param>
        /// <param name="i_exportSettings">エクスポート設定</param>
        /// <returns>Office変換結果</returns>
        public DtMakeFileResult ConvertExcel(
            IDtPdfAccessor i_pdfAccessor,
            IList<int> i_pageNumberList,
            CDtExportExcelSettings i_exportSettings
        )
        {
            // Same flow as ConvertWord; only the settings type differs, and that type picks the
            // Excel job type in createJobTicketData.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            DtMakeFileResult returnValue = default(DtMakeFileResult);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfAccessor, i_pageNumberList, i_exportSettings);

                // パラメータのチェック
                if (i_pdfAccessor == null)
                {
                    ArgumentNullException ane = new ArgumentNullException("i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(ane.Message);
                    throw ane;
                }
                if (i_exportSettings == null)
                {
                    ArgumentNullException ane = new ArgumentNullException("i_exportSettings");
                    CDtDefines.LOGGER.LogError(ane.Message);
                    throw ane;
                }
                if (string.IsNullOrEmpty(i_exportSettings.OutputFile))
                {
                    ArgumentException ae = new ArgumentException("OutputFileが指定されていません。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }
                if (i_exportSettings.OCRLanguage == null || i_exportSettings.OCRLanguage.Count == 0)
                {
                    ArgumentException ae = new ArgumentException("OCRLanguageが指定されていません。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(ae.Message);
                    throw ae;
                }

                // Exceptions from here arrive already wrapped in CIwException by
                // convertOfficeFile.
                returnValue = convertOfficeFile(i_pdfAccessor, i_pageNumberList, i_exportSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Officeファイル作成を行う
        /// </summary>
        /// <param name="i_makeSettings">作成設定</param>
        /// <returns>Officeファイル作成結果</returns>
        private CDtMakeOfficeFileResult makeOfficeFile(CDtMakeOfficeFileSettings i_makeSettings)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // The result object is created before any work so that its ErrorInputFiles collection
            // can be handed to importFiles and filled during import.
            CDtMakeOfficeFileResult returnValue = new CDtMakeOfficeFileResult();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_makeSettings);

                // 外部モジュールイベントハンドラの設定
                ImportTimeoutEventHandler = i_makeSettings.TimeoutEventHandler;
                // The handlers and the cancel token are stored on the instance, not passed along.
                // Later calls such as the inner convertOfficeFile read them from there, so they
                // must be set before anything else runs.
                ProgressChangedEventHandler = i_makeSettings.ProgressChangedEventHandler;

                CancelToken = i_makeSettings.CancelToken;

                // The binder has an empty path and exists only for this conversion. It is disposed
                // when the using block ends, before any catch clause below runs.
                using (CDtBinderFile binderFile = new CDtBinderFile(string.Empty, DefaultPrintSettings, null))
                {
                    // Initialize and then Create must both run before files can be imported into
                    // the binder.
                    binderFile.Initialize();
                    binderFile.Create(false, DefaultPrintSettings, string.Empty, true);

                    bool result = false;

                    // ファイル取込
                    i_makeSettings.CancelToken.ThrowIfCancellationRequested();
                    // importFiles reports overall success as a bool and adds each file it could
                    // not take to returnValue.ErrorInputFiles. A cancellation requested just
                    // before this call throws, and the catch below turns it into Cancel.
                    result = importFiles(binderFile, i_makeSettings.InputFileList, true, string.Empty,i_makeSettings.ReduceLargePaperSize,null, returnValue.ErrorInputFiles);

                    // ドキュメントが存在しない場合、処理スキップ
                    if (result)
                    {
                        // An import that reports success but leaves the binder with no document is
                        // handled like a failed import.
                        if (!binderFile.IsExistDocument)
                        {
                            result = false;
                        }
                    }

                    // OCR実行
                    i_makeSettings.CancelToken.ThrowIfCancellationRequested();
                    // Second cancellation checkpoint, placed before the costly page rendering
                    // starts.
                    if (result)
                    {
                        // The accessor is built on the binder document's PDF model. The image
                        // converter gets null as its page list here, unlike the export path, which
                        // passes the caller's list.
                        CDtManuscriptPdfAccessor pdfAccessor = new CDtManuscriptPdfAccessor(binderFile.Document.GetPDFModelData());
                        CDtPageToImageConverter converter = createImageConverter(pdfAccessor, null, i_makeSettings.ColorMode, i_makeSettings.Resolution);

                        // The ticket is built from the image file paths the converter reports.
                        // Because i_makeSettings is a CDtMakeOfficeFileSettings, the matching
                        // createJobTicketData overload is chosen. The finally calls Terminate on
                        // the converter even when building the ticket or converting throws.
                        try
                        {
                            // OCR Job作成
                            CDtJobTicketData ticketData = createJobTicketData(i_makeSettings, converter.GetImageFilePathList());

                            // OCR実施
                            returnValue.MakeResult = convertOfficeFile(converter, ticketData, i_makeSettings.OutputFile);
                        }
                        finally
                        {
                            converter.Terminate();
                        }
                    }
                    else
                    {
                        // Reached when the import failed or produced no document; the list of
                        // rejected files is still returned in ErrorInputFiles.
                        returnValue.MakeResult = DtMakeFileResult.ERROR_INPUTFILE;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Both ThrowIfCancellationRequested checkpoints end here, so the caller gets a
                // Cancel result instead of an exception.
                returnValue.MakeResult = DtMakeFileResult.Cancel;
            }
            catch (CIwAPIException ae)
            {
                // Library errors are translated: a no-access code becomes
                // UnauthorizedAccessException and an out-of-memory condition becomes
                // OutOfMemoryException, each keeping the original as its inner exception.
                if (ae.ErrorCode == IwErrorCode.DalviniaErrorNoAccess)
                {
                    throw new UnauthorizedAccessException("アクセス権エラーが発生しました", ae);
                }

                if (CDtPdflUtility.IsOutOfMemoryException(ae))
                {
                    throw new OutOfMemoryException("メモリ不足が発生しました", ae);
                }

                // Any other library error is logged and rethrown with a bare throw, which keeps
                // the original stack trace.
                CDtDefines.LOGGER.LogErrorException(ae);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // initializeData runs on every exit, including cancel and error. On the success
                // path it runs twice, because the inner convertOfficeFile also calls it.
                initializeData();
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Officeファイルに変換する
        /// </summary>
        /// <param name="i_pdfAccessor">文章情報格納用PDFアクセサ</param>
        /// <param name="i_pageNumberList">出力するページ番号一覧</param>
        /// <param name="i_exportSettings">エクスポート設定</param>
        /// <returns>Office変換結果</returns>
        private DtMakeFileResult convertOfficeFile(
            IDtPdfAccessor i_pdfAccessor,
            IList<int> i_pageNumberList,
            CDtExportOfficeFileSettings i_exportSettings
        )
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            DtMakeFileResult returnValue = default(DtMakeFileResult);

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfAccessor, i_pageNumberList, i_exportSettings);

                // 外部モジュールイベントハンドラの設定
                ProgressChangedEventHandler = i_exportSettings.ProgressChangedEventHandler;

                CancelToken = i_exportSettings.CancelToken;

                // 作成する画像の解像度を確認
                CDtPageToImageConverter converter = createImageConverter(i_pdfAccessor, i_pageNumberList, i_exportSettings.ColorMode, i_exportSettings.Resolution);

                // The ticket overload taking CDtExportOfficeFileSettings is chosen here. The
                // finally terminates the converter even if ticket creation or conversion throws.
                try
                {
                    // OCR Job作成
                    CDtJobTicketData ticketData = createJobTicketData(i_exportSettings, converter.GetImageFilePathList());

                    // 出力実施
                    returnValue = convertOfficeFile(converter, ticketData, i_exportSettings.OutputFile);
                }
                finally
                {
                    converter.Terminate();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CIwException(methodName, e, "BCN", 2);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Officeファイルに変換する
        /// </summary>
        /// <param name="i_imageConverter">画像変換クラス</param>
        /// <param name="i_ticketData">ジョブチケットデータ</param>
        /// <param name="i_outputFilePath">出力パス</param>
        /// <returns>Office変換結果</returns>
        private DtMakeFileResult convertOfficeFile(
            CDtPageToImageConverter i_imageConverter,
            CDtJobTicketData i_ticketData,
            string i_outputFilePath
        )
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            DtMakeFileResult returnValue = default(DtMakeFileResult);

            // Starting empty means the Directory.Exists check in finally is false if the folder
            // was never created, so no deletion is attempted.
            string temporaryFolderPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageConverter, i_ticketData, i_outputFilePath);

                // 一時ファイルの出力場所を生成する
                string temporaryPath = Path.Combine(CIwAppEnvironment.GetLocalTempPath("BinderLib"), "BCN");
                temporaryFolderPath = CDtTemporaryFolderCreater.Create(temporaryPath, string.Empty);

                // The temporary file keeps the target's extension: for an output path of
                // report.docx it becomes office_temp.docx inside the temporary folder.
                string tempOutputPath = Path.Combine(temporaryFolderPath, "office_temp" + Path.GetExtension(i_outputFilePath));

                // 出力実施
                CDtSwatConvertExecutor swatConvertExecutor = new CDtSwatConvertExecutor(i_imageConverter, ProgressChangedEventHandler);
                // The executor shares the cancel token that the calling method stored on the
                // instance.
                swatConvertExecutor.CancelToken = CancelToken;

                // If ConfirmContinue returns false, no conversion is attempted and the result is
                // Cancel.
                if (swatConvertExecutor.ConfirmContinue())
                {
                    // After Convert returns, cancellation is checked once more before copying, so
                    // a cancelled run never touches the output file. The copy overwrites any
                    // existing file at the output path.
                    swatConvertExecutor.Convert(i_ticketData, tempOutputPath);

                    // キャンセル確認
                    CancelToken.ThrowIfCancellationRequested();

                    // コピー先に出力する
                    File.Copy(tempOutputPath, i_outputFilePath, true);

                    // Success is set only after both the conversion and the copy to the final path
                    // have completed.
                    returnValue = DtMakeFileResult.Success;
                }
                else
                {
                    returnValue = DtMakeFileResult.Cancel;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends as a Cancel result. Every other exception propagates, to be
                // logged or wrapped by the calling method.
                returnValue = DtMakeFileResult.Cancel;
            }
            finally
            {
                // The temporary folder and the intermediate file are removed on every exit, but
                // only if the folder was actually created.
                if (Directory.Exists(temporaryFolderPath))
                {
                    CDtTemporaryFolderCreater.DeleteFolder(temporaryFolderPath);
                }

                // Runs here on every exit as well as in makeOfficeFile, so both entry routes
                // finish by calling it.
                initializeData();
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 画像作成クラスを作成する
        /// </summary>
        /// <param name="i_pdfAccessor">文章情報格納用PDFアクセサ</param>
        /// <param name="i_pageNumberList">出力するページ番号一覧</param>
        /// <param name="i_colorMode">画像化する際の出力色</param>
        /// <param name="i_resolution">解像度</param>
        /// <returns>画像作成クラス</returns>
        private static CDtPageToImageConverter createImageConverter(
            IDtPdfAccessor i_pdfAccessor,
            IList<int> i_pageNumberList,
            DtImageColorMode i_colorMode,
            double i_resolution
        )
        {
            // CDtCustomSettings supplies saved preferences that can override what the caller asked
            // for.
            CDtCustomSettings customSettings = new CDtCustomSettings();

            // ファイル変換時の画像化解像度設定を保存している場合はセット
            double fileConvertWorkImageResolution = i_resolution;
            // A saved resolution replaces the argument: with 300 passed in and 200 saved, the
            // pages are rendered at 200.
            if (customSettings.FileConvertWorkImageResolution.HasValue)
            {
                fileConvertWorkImageResolution = customSettings.FileConvertWorkImageResolution.Value;
            }

            // ファイル変換時のアノテーション反映設定を保存している場合はセット
            bool isDrawAnnotation = false;
            // Annotations are not drawn unless a saved setting enables them.
            if (customSettings.IsDrawAnnotation.HasValue)
            {
                isDrawAnnotation = customSettings.IsDrawAnnotation.Value;
            }

            CDtPageToImageConverter converter = new CDtPageToImageConverter(i_pdfAccessor, i_pageNumberList);
            // Color mode, resolution and annotation drawing are assigned after Initialize has run.
            // The caller owns the returned converter and must call Terminate on it.
            converter.Initialize();

            converter.ColorMode = i_colorMode;
            converter.Resolution = fileConvertWorkImageResolution;
            converter.IsDrawAnnotation = isDrawAnnotation;

            return converter;
        }

        /// <summary>
        /// Officeジョブチケットを作成する
        /// </summary>
        /// <param name="i_officeFileSettings">Officeファイル作成の設定</param>
        /// <param name="i_inputFilePathList">入力ファイルパス</param>
        /// <returns>ジョブチケット</returns>
        private static CDtOfficeJobTicketData createJobTicketData(CDtMakeOfficeFileSettings i_officeFileSettings, IList<string> i_inputFilePathList)
        {
            CDtOfficeJobTicketData ticketData = new CDtOfficeJobTicketData();

            // 拡張子ごとにフォーマットの設定を行う
            CDtMakeWordSettings makeWordSettings = i_officeFileSettings as CDtMakeWordSettings;
            // The Word branch also sets the layout and background options, which the Excel branch
            // leaves unset.
            if (makeWordSettings != null)
            {
                ticketData.JobType = DtOfficeJobType.WordConversion;
                // IsRetainLayout is the inverse of IsUseColumns: a columns request (true) turns
                // retained layout off (false), and vice versa.
                ticketData.IsRetainLayout = (makeWordSettings.IsUseColumns) ? false : true;
                // Controls whether the page background is kept as an image in the Word output.
                ticketData.IsRetainBackgroundAsImage = makeWordSettings.IsUseBackgroundImage;
            }
            else if (i_officeFileSettings is CDtMakeExcelSettings)
            {
                // A settings object that is neither Word nor Excel leaves JobType at whatever a
                // new ticket holds.
                ticketData.JobType = DtOfficeJobType.ExcelConversion;
            }

            // deskewの使用有無の設定
            ticketData.IsSkewCorrection = i_officeFileSettings.SkewCorrection;

            // 回転補正の使用有無の設定
            ticketData.IsOrientationCorrection = i_officeFileSettings.OrientaionCorrection;

            // 入力ファイルパスを設定する
            ticketData.SetContentFilePathList(i_inputFilePathList);

            // OCR言語を設定する
            ticketData.SetOCRLanguageList(CDtSwatUtility.ConvertOCRLanguage(i_officeFileSettings.OCRLanguage));

            // For every job type the skew and orientation flags, the image paths and the converted
            // OCR language list have been copied onto the ticket by this point.
            return ticketData;
        }

        /// <summary>
        /// Officeジョブチケットを作成する
        /// </summary>
        /// <param name="i_officeFileSettings">Officeファイル作成の設定</param>
        /// <param name="i_inputFilePathList">入力ファイルパス</param>
        /// <returns>ジョブチケット</returns>
        private static CDtOfficeJobTicketData createJobTicketData(CDtExportOfficeFileSettings i_officeFileSettings, IList<string> i_inputFilePathList)
        {
            // Same mapping as the overload above, for the export settings hierarchy used by
            // ConvertWord and ConvertExcel.
            CDtOfficeJobTicketData ticketData = new CDtOfficeJobTicketData();

            // 拡張子ごとにフォーマットの設定を行う
            CDtExportWordSettings exportWordSettings = i_officeFileSettings as CDtExportWordSettings;
            // Only the Word export settings carry the column and background options.
            if (exportWordSettings != null)
            {
                ticketData.JobType = DtOfficeJobType.WordConversion;
                // Columns true gives IsRetainLayout false, just as in the make overload.
                ticketData.IsRetainLayout = (exportWordSettings.IsUseColumns) ? false : true;
                // Keeps the page background as an image when the export settings ask for it.
                ticketData.IsRetainBackgroundAsImage = exportWordSettings.IsUseBackgroundImage;
            }
            else if (i_officeFileSettings is CDtExportExcelSettings)
            {
                // Excel export sets only the job type; it has no layout options.
                ticketData.JobType = DtOfficeJobType.ExcelConversion;
            }

            // deskewの使用有無の設定
            ticketData.IsSkewCorrection = i_officeFileSettings.SkewCorrection;

            // 回転補正の使用有無の設定
            ticketData.IsOrientationCorrection = i_officeFileSettings.OrientaionCorrection;

            // 入力ファイルパスを設定する
            ticketData.SetContentFilePathList(i_inputFilePathList);

            // OCR言語を設定する
            ticketData.SetOCRLanguageList(CDtSwatUtility.ConvertOCRLanguage(i_officeFileSettings.OCRLanguage));

            // The ticket is returned typed as the Office ticket; callers hold it as
            // CDtJobTicketData.
            return ticketData;
        }
    }
}
