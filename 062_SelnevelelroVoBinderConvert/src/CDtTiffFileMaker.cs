/*
 * Converts input files, or the pages of an already opened PDF, into a single TIFF file. MakeTiff
 * checks its settings, imports the input files into a temporary binder document through the
 * inherited importFiles, and passes that document to CDtTiffCreator. ConvertTiff skips the import
 * and gives the PDF accessor and an optional page range straight to the creator. Both methods
 * translate the public color-mode and compression enums into the creator's enums through two
 * static dictionaries that are built on first use and guarded by one shared lock. The two Enum
 * methods run the same tables in reverse to list what the creator supports. Both conversion
 * methods store the cancel token on the instance and call initializeData in their finally blocks,
 * so it runs after every call, whether the call succeeds, is cancelled or throws.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.Binder.Convert.PdfConvert;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// Tiffファイル作成クラス。
    /// </summary>
    public class CDtTiffFileMaker : CDtFileMaker
    {
        /// <summary>
        /// Used with the method name to build the name written to the start and end log entries of
        /// MakeTiff.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTiffFileMaker";

        /// <summary>
        /// Tiffファイル作成可能な最小の出力解像度
        /// </summary>
        private const double TIFF_SUPPORT_DPI_MIN = 72d;

        /// <summary>
        /// Tiffファイル作成可能な最大の出力解像度
        /// </summary>
        private const double TIFF_SUPPORT_DPI_MAX = 600d;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTiffFileMaker()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultPrintSettings">デフォルトの印刷設定</param>
        public CDtTiffFileMaker(CDtPrintSettings i_defaultPrintSettings)
            : base(i_defaultPrintSettings)
        {
        }

        /// <summary>
        /// 指定されたファイルをTIFFファイルに変換します。
        /// </summary>
        /// <param name="i_makeTiffSettings">Tiffファイル作成情報</param>
        /// <returns>Tiff作成結果情報</returns>
        public CDtMakeTiffResult MakeTiff(CDtMakeTiffSettings i_makeTiffSettings)
        {
            // Built once so the start and end log entries of this call carry the same name.
            String classMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtMakeTiffResult result = null;

            // The argument checks below throw inside this try, so catch (Exception) logs them and
            // rethrows them unchanged. The finally block still runs and logs the result, which is
            // still null at that point.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(classMethodName, "Argument1 = {0}", i_makeTiffSettings);

                //引数のnull、データチェック
                if (i_makeTiffSettings == null)
                {
                    CDtDefines.LOGGER.LogError("i_makeTiffSettingsがnullです");
                    throw new ArgumentNullException("i_makeTiffSettings");
                }
                if (string.IsNullOrEmpty(i_makeTiffSettings.OutputFile))
                {
                    CDtDefines.LOGGER.LogError("OutputFileが不正です");
                    throw new ArgumentException("OutputFileが不正です", "i_makeTiffSettings");
                }
                if (i_makeTiffSettings.InputFileList == null)
                {
                    CDtDefines.LOGGER.LogError("InputFileListがnullです");
                    throw new ArgumentException("InputFileListがnullです", "i_makeTiffSettings");
                }
                // Resolution must lie in the inclusive range 72 to 600 dpi. For example, 72 and
                // 600 pass, while 71.9 and 600.5 are rejected with an ArgumentException.
                if (i_makeTiffSettings.Resolution < TIFF_SUPPORT_DPI_MIN)
                {
                    CDtDefines.LOGGER.LogError("Resolutionの値が不正です");
                    throw new ArgumentException("Resolutionの値が不正です", "i_makeTiffSettings");
                }
                if (i_makeTiffSettings.Resolution > TIFF_SUPPORT_DPI_MAX)
                {
                    CDtDefines.LOGGER.LogError("Resolutionの値が不正です");
                    throw new ArgumentException("Resolutionの値が不正です", "i_makeTiffSettings");
                }


                // The result is created before any work starts so the cancellation handler below
                // has an object to mark Cancel. It starts as ERROR, so every path that does not
                // reach CreateFile keeps ERROR.
                result = new CDtMakeTiffResult();
                // Stays ERROR_INPUTFILE when importFiles returns false, or when it returns true
                // but tempFile ends up with no document. In both cases the caller still gets the
                // ErrorInputFiles list that the import filled.
                result.MakeResult = DtMakeFileResult.ERROR_INPUTFILE;

                // importFiles does not take the token or the timeout handler as arguments, so they
                // are stored on the instance for the import step. initializeData then runs in the
                // finally block after the call.
                CancelToken = i_makeTiffSettings.CancelToken;
                ImportTimeoutEventHandler = i_makeTiffSettings.TimeoutEventHandler;

                // The temporary binder has an empty path and exists only for this call. It is
                // disposed when the using block ends, after CreateFile has finished reading
                // tempFile.Document.
                using (CDtBinderFile tempFile = new CDtBinderFile(string.Empty, DefaultPrintSettings, null))
                {
                    // tempFile is initialized and created before any file is imported into it.
                    tempFile.Initialize();
                    tempFile.Create(false, DefaultPrintSettings, string.Empty, true);

                    //ファイルをロードする
                    bool result2 = importFiles(tempFile, i_makeTiffSettings.InputFileList, false, string.Empty, i_makeTiffSettings.ReduceLargePaperSize, null, result.ErrorInputFiles);
                    // Only a true return from importFiles leads to filtering the error list and
                    // possibly writing output. Otherwise the result stays ERROR_INPUTFILE.
                    if (result2 == true)
                    {
                        // The loop walks backwards so that RemoveAt does not shift entries that
                        // have not been checked yet. For example, with 3 entries, index 2 is
                        // removed first, and indexes 1 and 0 keep their positions.
                        for (int errorCount = result.ErrorInputFiles.Count - 1; errorCount >= 0; errorCount--)
                        {
                            if (result.ErrorInputFiles[errorCount].Result == DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING)
                            {
                                //パスワード有りエラーは、処理上で問題ない(ユーザが確認する必要はない）ので、エラー一覧から削除しておく
                                result.ErrorInputFiles.RemoveAt(errorCount);
                            }
                        }
                        // A TIFF is written only when at least one document was loaded into the
                        // temporary binder.
                        if (tempFile.IsExistDocument == true)
                        {
                            //ツリーが空でない場合
                            CDtTiffCreator creator = new CDtTiffCreator();
                            // Values missing from the mapping tables do not fail here. The color
                            // mode falls back to Color and the compression falls back to None,
                            // each with a logged warning.
                            creator.ColorFormat = convertToTiffCreatorColorMode(i_makeTiffSettings.ColorMode);
                            creator.Compression = convertToTiffCopmpressionFormat(i_makeTiffSettings.CompressionFormat);
                            // The same value is used for both axes, and it has already been
                            // checked to lie between 72 and 600.
                            creator.DpiX = i_makeTiffSettings.Resolution;
                            creator.DpiY = i_makeTiffSettings.Resolution;
                            creator.IsAnnotationDrawing = i_makeTiffSettings.IsDrawAnnotation;
                            creator.CancelToken = i_makeTiffSettings.CancelToken;
                            // The imported binder document is passed here with false as the last
                            // argument. ConvertTiff instead passes a PDF accessor with true.
                            creator.CreateFile(i_makeTiffSettings.OutputFile, tempFile.Document, false);
                            // Success is set only after CreateFile returns. If CreateFile throws
                            // OperationCanceledException, the result becomes Cancel; any other
                            // exception leaves this method.
                            result.MakeResult = DtMakeFileResult.Success;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as Cancel rather than rethrown. ErrorInputFiles keeps
                // whatever import had collected before the cancel.
                result.MakeResult = DtMakeFileResult.Cancel;
            }
            catch (Exception ex)
            {
                // The original exception is rethrown after logging, so callers see it rather than
                // a result object. ConvertTiff instead wraps its exceptions.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs after success, cancellation and exceptions alike, including the argument
                // failures above.
                this.initializeData();

                // Logs null when validation failed, because result is created only after the
                // checks pass.
                CDtDefines.LOGGER.LogFunctionEnd(classMethodName, "Return = {0}", result);
            }

            // This is never null when returned, because each path that leaves null ends in a
            // throw.
            return result;
        }


        /// <summary>
        /// 指定されたPDFファイル中のページをTIFFファイルに変換します。
        /// </summary>
        /// <param name="i_pdfModelAccessor">出力対象のPDFファイルにアクセスするためのオブジェクト。</param>
        /// <param name="i_outputFile">出力先のファイルパス。</param>
        /// <param name="i_outputRange">出力ページ範囲。それぞれの要素には変換するPDFのページ番号を入れてください。番号は1からです。nullの場合はすべてのページを出力対象とします。</param>
        /// <param name="i_colorMode">画像の色モード。</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_compressionFormat">圧縮形式</param>
        /// <param name="i_isDrawAnnotation">Annotationを描画するか否か。</param>
        /// <param name="i_cancelToken">キャンセルトークン。</param>
        /// <returns>変換結果</returns>
        public DtMakeFileResult ConvertTiff(CDtPDFModelAccessor i_pdfModelAccessor, string i_outputFile, IList<int> i_outputRange, DtImageColorMode i_colorMode, double i_resolution, DtTiffCopmpressionFormat i_compressionFormat, bool i_isDrawAnnotation, System.Threading.CancellationToken i_cancelToken)
        {
            // This is the enum's default value. It is only seen in the end log when an exception
            // escapes, because every path that returns sets Success or Cancel.
            DtMakeFileResult result = default(DtMakeFileResult);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTiffFileMaker.ConvertTiff", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_outputFile, i_colorMode, i_resolution, i_compressionFormat, i_isDrawAnnotation);

                // This ArgumentException is thrown inside the try, so catch (Exception) below
                // wraps it in CIwException. Callers therefore never receive a bare
                // ArgumentException.
                if (i_pdfModelAccessor == null)
                {
                    ArgumentException ex = new ArgumentException("引数が不正です。", "i_pdfModelAccessor");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }
                // The resolution is passed to the creator as given. MakeTiff's 72 to 600 range
                // check is not applied on this path.
                if (string.IsNullOrEmpty(i_outputFile))
                {
                    ArgumentException ex = new ArgumentException("引数が不正です。", "i_outputFile");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // This path sets no progress handler, and it takes the cancel token as a parameter
                // rather than from a settings object.
                this.ProgressChangedEventHandler = null;
                this.CancelToken = i_cancelToken;


                CDtTiffCreator creator = new CDtTiffCreator();
                creator.ColorFormat = convertToTiffCreatorColorMode(i_colorMode);
                creator.Compression = convertToTiffCopmpressionFormat(i_compressionFormat);
                creator.DpiX = i_resolution;
                creator.DpiY = i_resolution;
                creator.IsAnnotationDrawing = i_isDrawAnnotation;
                creator.CancelToken = i_cancelToken;
                // When the range is null, OutputRange is left as constructed. Otherwise the
                // 1-based page numbers are copied in the caller's order, without range checks or
                // removal of duplicates.
                if (i_outputRange != null)
                {
                    foreach (int pageNumber in i_outputRange)
                    {
                        creator.OutputRange.Add(pageNumber);
                    }
                }
                // true tells the creator it is receiving a PDF accessor here, whereas MakeTiff
                // passes a binder document with false.
                creator.CreateFile(i_outputFile, i_pdfModelAccessor, true);

                result = DtMakeFileResult.Success;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as a value, not thrown, just as in MakeTiff.
                result = DtMakeFileResult.Cancel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Unlike MakeTiff, the failure is wrapped in CIwException, and the original is
                // kept as the inner exception.
                throw new CIwException("CDtTiffFileMaker.ConvertTiff", ex, "BCN", 5);
            }
            finally
            {
                // Runs after every outcome, so instance state such as CancelToken is always
                // followed by this cleanup.
                this.initializeData();

                CDtDefines.LOGGER.LogFunctionEnd("CDtTiffFileMaker.ConvertTiff", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 出力可能なカラーモードを列挙する
        /// </summary>
        /// <returns>出力可能なカラーモード</returns>
        public static IList<DtImageColorMode> EnumSupportTiffColorModes()
        {
            List<DtImageColorMode> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTiffFileMaker.EnumSupportTiffColorModes");

                // A new creator is made only to ask which color modes it supports.
                CDtTiffCreator tiffCreator = new CDtTiffCreator();
                IList<CDtTiffCreator.ColorMoode> creatorModeList = tiffCreator.EnumSupportColorModes();
                result = new List<DtImageColorMode>();
                foreach (CDtTiffCreator.ColorMoode creatorMode in creatorModeList)
                {
                    try
                    {
                        // This reverse lookup throws KeyNotFoundException for creator modes that
                        // have no entry in the table. Those modes are logged and skipped instead
                        // of failing the whole list.
                        DtImageColorMode myMode = convertToMyColorMode(creatorMode);
                        // The Contains check removes duplicates and keeps the creator's order. For
                        // example, the creator list [Color, an unmapped mode, Color] becomes
                        // [Color].
                        if (result.Contains(myMode) == false)
                        {
                            result.Add(myMode);
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        CDtDefines.LOGGER.LogWarning("Could not convert [{0}] to DtTiffColorMode.", creatorMode);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtTiffFileMaker.EnumSupportTiffColorModes", "Return = {0}", result);
            }

            // The list returned can be empty but is never null, because it is created before the
            // loop.
            return result;
        }

        /// <summary>
        /// 出力可能な圧縮形式を列挙する
        /// </summary>
        /// <param name="i_colorMode">カラーモード</param>
        /// <returns>出力可能な圧縮形式</returns>
        public static IList<DtTiffCopmpressionFormat> EnumSupportTiffCopmpressionFormats(DtImageColorMode i_colorMode)
        {
            List<DtTiffCopmpressionFormat> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtTiffFileMaker.EnumSupportTiffCopmpressionFormats", "Argument1 = {0}", i_colorMode);

                CDtTiffCreator tiffCreator = new CDtTiffCreator();
                // An unmapped color mode falls back to Color, so the compressions supported for
                // Color are listed in that case.
                CDtTiffCreator.ColorMoode creatorColorMode = convertToTiffCreatorColorMode(i_colorMode);
                IList<CDtTiffCreator.CompressOption> creatorList = tiffCreator.EnumSupportCompressions(creatorColorMode);
                result = new List<DtTiffCopmpressionFormat>();
                foreach (CDtTiffCreator.CompressOption creatorFormat in creatorList)
                {
                    try
                    {
                        // Creator formats with no entry in the table are logged and skipped, and
                        // repeats are dropped, as in EnumSupportTiffColorModes.
                        DtTiffCopmpressionFormat myFormat = convertToMyCopmpressionFormat(creatorFormat);
                        if (result.Contains(myFormat) == false)
                        {
                            result.Add(myFormat);
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        CDtDefines.LOGGER.LogWarning("Could not convert [{0}] to DtTiffCopmpressionFormat.", creatorFormat);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtTiffFileMaker.EnumSupportTiffCopmpressionFormats", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// CDtTiffCreator.ColorMoodeに変換する。
        /// </summary>
        /// <param name="i_myMode">変換する値を指定してください。</param>
        /// <returns>変換結果</returns>
        private static CDtTiffCreator.ColorMoode convertToTiffCreatorColorMode(DtImageColorMode i_myMode)
        {
            // This start value is overwritten: TryGetValue assigns the out parameter even when the
            // key is missing, which is why Color is assigned again below.
            CDtTiffCreator.ColorMoode tiffCreatorColorMode = CDtTiffCreator.ColorMoode.Color;

            // Builds the table on first use. That method takes the same lock itself, and C# locks
            // are re-entrant, so also calling it inside the lock would be safe.
            initalizeColorModeMappingTable();
            lock (s_lockObject)
            {
                // A missing key is logged as a warning and mapped to Color instead of throwing.
                if (s_tableColorMode.TryGetValue(i_myMode, out tiffCreatorColorMode) == false)
                {
                    CDtDefines.LOGGER.LogWarning("[{0}] does not exit in s_tableColorMode.", i_myMode);
                    tiffCreatorColorMode = CDtTiffCreator.ColorMoode.Color;
                }
            }

            return tiffCreatorColorMode;
        }

        /// <summary>
        /// CDtTiffCreator.CompressOptionに変換する。
        /// </summary>
        /// <param name="i_myFormat">変換する値を指定してください。</param>
        /// <returns>変換結果</returns>
        private static CDtTiffCreator.CompressOption convertToTiffCopmpressionFormat(DtTiffCopmpressionFormat i_myFormat)
        {
            CDtTiffCreator.CompressOption tiffCreatorFormat = CDtTiffCreator.CompressOption.None;

            initalizeCompressionFormatMappingTable();
            lock (s_lockObject)
            {
                // A missing key is logged as a warning and mapped to None instead of throwing.
                if (s_tableCopmpressionFormat.TryGetValue(i_myFormat, out tiffCreatorFormat) == false)
                {
                    CDtDefines.LOGGER.LogWarning("[{0}] does not exit in s_tableCopmpressionFormat.", i_myFormat);
                    tiffCreatorFormat = CDtTiffCreator.CompressOption.None;
                }
            }

            return tiffCreatorFormat;
        }

        /// <summary>
        /// DtImageColorModeに変換する。
        /// </summary>
        /// <param name="i_tiffCreatorMode">変換する値を指定してください。</param>
        /// <returns>変換結果</returns>
        /// <exception cref="KeyNotFoundException">変換対象が見つからなかった場合に発生します。</exception>
        private static DtImageColorMode convertToMyColorMode(CDtTiffCreator.ColorMoode i_tiffCreatorMode)
        {
            DtImageColorMode result = 0;

            initalizeColorModeMappingTable();
            lock (s_lockObject)
            {
                bool findFlag = false;
                // This is a linear search over the values for the first matching key. Every value
                // in the table is distinct, so at most one key can match.
                foreach (KeyValuePair<DtImageColorMode, CDtTiffCreator.ColorMoode> keyValue in s_tableColorMode)
                {
                    if (keyValue.Value == i_tiffCreatorMode)
                    {
                        result = keyValue.Key;
                        findFlag = true;
                        break;
                    }
                }
                if (findFlag == false)
                {
                    CDtDefines.LOGGER.LogError("[{0}] does not exit in s_tableColorMode.", i_tiffCreatorMode);
                    // The caller is expected to catch this, as both Enum methods do, to skip
                    // values that cannot be converted.
                    throw new KeyNotFoundException();
                }
            }

            return result;
        }

        /// <summary>
        /// DtTiffCopmpressionFormatに変換する。
        /// </summary>
        /// <param name="i_tiffCreatorFormat">変換する値を指定してください。</param>
        /// <returns>変換結果</returns>
        /// <exception cref="KeyNotFoundException">変換対象が見つからなかった場合に発生します。</exception>
        private static DtTiffCopmpressionFormat convertToMyCopmpressionFormat(CDtTiffCreator.CompressOption i_tiffCreatorFormat)
        {
            DtTiffCopmpressionFormat result = 0;

            initalizeCompressionFormatMappingTable();
            lock (s_lockObject)
            {
                bool findFlag = false;
                // Same reverse search as convertToMyColorMode. Each compression value in the table
                // is distinct, so the first match is the only match.
                foreach (KeyValuePair<DtTiffCopmpressionFormat, CDtTiffCreator.CompressOption> keyValue in s_tableCopmpressionFormat)
                {
                    if (keyValue.Value == i_tiffCreatorFormat)
                    {
                        result = keyValue.Key;
                        findFlag = true;
                        break;
                    }
                }
                if (findFlag == false)
                {
                    CDtDefines.LOGGER.LogError("[{0}] does not exit in s_tableCopmpressionFormat.", i_tiffCreatorFormat);
                    // The Enum method catches this and leaves the format out of its result.
                    throw new KeyNotFoundException();
                }
            }

            return result;
        }


        /// <summary>
        /// 色モード変換テーブルを初期化する
        /// </summary>
        private static void initalizeColorModeMappingTable()
        {
            lock (s_lockObject)
            {
                // The null check is made inside the lock, so the table is built once even when
                // several threads call this for the first time together. It is not modified after
                // that.
                if (s_tableColorMode == null)
                {
                    s_tableColorMode = new Dictionary<DtImageColorMode, CDtTiffCreator.ColorMoode>();
                    // A DtImageColorMode member that is not added here becomes Color when
                    // converted forward, and is skipped when the supported modes are listed.
                    s_tableColorMode.Add(DtImageColorMode.Color, CDtTiffCreator.ColorMoode.Color);
                    s_tableColorMode.Add(DtImageColorMode.Monochrome, CDtTiffCreator.ColorMoode.Monochrome);
                    s_tableColorMode.Add(DtImageColorMode.GrayScale, CDtTiffCreator.ColorMoode.GrayScale);
                    s_tableColorMode.Add(DtImageColorMode.AutoColor, CDtTiffCreator.ColorMoode.AutoColor);
                }
            }
        }

        /// <summary>
        /// 圧縮形式変換テーブルを初期化する
        /// </summary>
        private static void initalizeCompressionFormatMappingTable()
        {
            lock (s_lockObject)
            {
                // Built once under the shared lock, like the color-mode table.
                if (s_tableCopmpressionFormat == null)
                {
                    s_tableCopmpressionFormat = new Dictionary<DtTiffCopmpressionFormat, CDtTiffCreator.CompressOption>();
                    // A DtTiffCopmpressionFormat member that is not added here becomes None when
                    // converted forward, and is skipped when the supported formats are listed.
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.None, CDtTiffCreator.CompressOption.None);
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.Ccitt3, CDtTiffCreator.CompressOption.Ccitt3);
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.Ccitt4, CDtTiffCreator.CompressOption.Ccitt4);
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.Lzw, CDtTiffCreator.CompressOption.Lzw);
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.Rle, CDtTiffCreator.CompressOption.Rle);
                    s_tableCopmpressionFormat.Add(DtTiffCopmpressionFormat.Zip, CDtTiffCreator.CompressOption.Zip);
                }
            }
        }


        /// <summary>
        /// 色モード変換テーブル
        /// </summary>
        private static Dictionary<DtImageColorMode, CDtTiffCreator.ColorMoode> s_tableColorMode = null;

        /// <summary>
        /// 圧縮形式変換テーブル
        /// </summary>
        private static Dictionary<DtTiffCopmpressionFormat, CDtTiffCreator.CompressOption> s_tableCopmpressionFormat = null;
        
        /// <summary>
        /// テーブルロック用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();
    }
}
