/*
 * Produces JPEG images through CDtJpegCreator. MakeJpeg validates its settings, imports the input
 * files into an unnamed CDtBinderFile created for the call, and renders that file's PDF model.
 * ConvertJpeg renders an existing PDF accessor directly and keeps the output paths in
 * ConvertedJpegFiles. Both translate DtImageColorMode to the creator's ColorMoode through a lazily
 * built static table guarded by one lock. Both turn OperationCanceledException into a Cancel
 * result and call initializeData on every exit. EnumSupportColorModes returns only the creator
 * modes that map back through the table, and MakeJpeg rejects any color mode outside that list.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.PdfConvert;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.Editor.Variable.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// JPEGファイルメーカーのクラスです。
    /// </summary>
    public class CDtJpegFileMaker : CDtFileMaker
    {
        #region 定数
        ///<summary>
        /// Jpeg対応 dpi min
        /// </summary>
        private const double JPEG_SUPPORT_DPI_MIN = 72.0;

        ///<summary>
        /// Jpeg対応 dpi max
        /// </summary>
        private const double JPEG_SUPPORT_DPI_MAX = 600.0;

        #endregion

        #region 静的変数
        /// <summary>
        /// Maps each accepted DtImageColorMode to the creator's mode. It is null until
        /// initalizeColorModeMappingTable first runs, and is built and searched only while holding
        /// s_lockObject.
        /// </summary>
        private static Dictionary<DtImageColorMode, CDtJpegCreator.ColorMoode> s_tableColorMode = null;
        /// <summary>
        /// One lock shared by all instances and threads, covering both building and searching the
        /// table.
        /// </summary>
        private static Object s_lockObject = new object();
        #endregion

        #region プロパティ

        /// <summary>
        /// 変換後に生成されたJpegファイルのリストを取得します。
        /// </summary>
        public IList<string> ConvertedJpegFiles
        {
            get;
            private set;
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtJpegFileMaker()
            : base()
        {
            // Starts as an empty list so the property is not null before the first ConvertJpeg
            // call.
            ConvertedJpegFiles = new List<string>();
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_defaultPrintSettings">デフォルトの印刷に使用する印刷設定</param>
        public CDtJpegFileMaker(CDtPrintSettings i_defaultPrintSettings)
            : base(i_defaultPrintSettings)
        {
            ConvertedJpegFiles = new List<string>();
        }
        #endregion

        #region Make
        /// <summary>
        /// CDtMakeJpegSettingsの内容に基づきJPEGファイルを作ります。
        /// </summary>
        /// <param name="i_makeJpegSettings">作成するJPEGファイルのデータ</param>
        /// <returns>作成するJPEGファイルの結果</returns>
        public CDtMakeJpegResult MakeJpeg(CDtMakeJpegSettings i_makeJpegSettings)
        {
            // Stays null if a check below throws, because the result object is only created after
            // every check passes.
            CDtMakeJpegResult retResult = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtJpegFileMaker.MakeJpeg",
                                                "Argument1 = {0}", i_makeJpegSettings);

                // 入力チェック
                if (i_makeJpegSettings == null)
                {
                    CDtDefines.LOGGER.LogError("i_makeJpegSettingsがnullです");
                    throw new ArgumentNullException("i_makeJpegSettings");
                }

                if ((string.IsNullOrEmpty(i_makeJpegSettings.OutputFile)))
                {
                    CDtDefines.LOGGER.LogError("i_makeJpegSettings.OutputFileが不正です");
                    throw new ArgumentException("i_makeJpegSettings.OutputFileが不正です", "i_makeJpegSettings");
                }

                if (i_makeJpegSettings.InputFileList == null)
                {
                    CDtDefines.LOGGER.LogError("i_makeJpegSettings.InputFileListがnullです");
                    throw new ArgumentException("i_makeJpegSettings.InputFileListがnullです", "i_makeJpegSettings");
                }

                // カラーモードの有効性をチェックする
                IList<DtImageColorMode> supportColorModes = EnumSupportColorModes();
                // The mode must be one the creator reports and the table maps back, so only Color,
                // GrayScale or AutoColor can pass, and only those the creator lists.
                if (supportColorModes.Contains(i_makeJpegSettings.ColorMode) == false)
                {
                    CDtDefines.LOGGER.LogError("i_makeJpegSettings.ColorModeが不正です");
                    throw new ArgumentException("i_makeJpegSettings.ColorModeが不正です", "i_makeJpegSettings");
                }

                // JPEG品質が有効値か
                if ((i_makeJpegSettings.QualityLevel < 1) || (i_makeJpegSettings.QualityLevel > 100))
                {
                    // Reached for quality below 1 or above 100. The ends themselves are valid, so
                    // 1 and 100 pass while 0 and 101 throw.
                    CDtDefines.LOGGER.LogError("i_makeJpegSettings.QualityLevelが不正です");
                    throw new ArgumentException("i_makeJpegSettings.QualityLevelが不正です", "i_makeJpegSettings");
                }

                // 解像度が有効値か
                if ((i_makeJpegSettings.Resolution < JPEG_SUPPORT_DPI_MIN) ||
                    (i_makeJpegSettings.Resolution > JPEG_SUPPORT_DPI_MAX))
                {
                    // Reached when resolution is under 72 or over 600 dpi. Both ends are allowed,
                    // so 600.0 passes but 600.5 throws.
                    CDtDefines.LOGGER.LogError("i_makeJpegSettings.Resolutionが不正です");
                    throw new ArgumentException("i_makeJpegSettings.Resolutionが不正です", "i_makeJpegSettings");
                }

                retResult = new CDtMakeJpegResult();
                // The result starts as NotExecuted and only becomes Success after images are
                // written. A failed import or an empty document therefore returns NotExecuted.
                retResult.MakeResult = DtMakeFileResult.NotExecuted;

                // The token and timeout handler are stored on the maker itself, not passed as
                // arguments to importFiles.
                this.CancelToken = i_makeJpegSettings.CancelToken;
                this.ImportTimeoutEventHandler = i_makeJpegSettings.TimeoutEventHandler;

                // The binder file has an empty path and exists only for this call. It is disposed
                // when the using block ends, before the finally block runs.
                using (CDtBinderFile bindFile = new CDtBinderFile(string.Empty, DefaultPrintSettings, null))
                {
                    bindFile.Initialize();
                    bindFile.Create(false, this.DefaultPrintSettings, string.Empty, true);

                    //入力ファイルのインポート
                    bool importResult = importFiles(
                                            bindFile,
                                            i_makeJpegSettings.InputFileList,
                                            false,
                                            "",
                                            i_makeJpegSettings.ReduceLargePaperSize,
                                            null,
                                            retResult.ErrorInputFiles);

                    // A false import result skips rendering. ErrorInputFiles keeps whatever
                    // entries importFiles added.
                    if (importResult)
                    {
                        // 入力失敗ファイルリストから、入力失敗中断になった場合、入力失敗は削除する。
                        for (int index = retResult.ErrorInputFiles.Count - 1; 0 <= index; index--)
                        {
                            // Inputs that ended as CANCELED are dropped from the error list. The
                            // loop walks backwards so RemoveAt does not shift entries not yet
                            // visited: for [other, CANCELED, CANCELED], indexes 2 and then 1 are
                            // removed and one entry remains.
                            if (retResult.ErrorInputFiles[index].Result == DtImportResult.CANCELED)
                            {
                                retResult.ErrorInputFiles.RemoveAt(index);
                            }
                        }

                        // If the import produced no document, nothing is rendered and the result
                        // stays NotExecuted even though the import reported success.
                        if (bindFile.IsExistDocument == true)
                        {
                            //JPEGファイルを作成
                            CDtJpegCreator creator = new CDtJpegCreator();
                            // An unmapped mode would fall back to Color, but the check above
                            // already limits the mode to mapped ones.
                            creator.ColorFormat = convertToJpegCreatorColorMode(i_makeJpegSettings.ColorMode);
                            creator.QualityLevel = i_makeJpegSettings.QualityLevel;
                            // The same resolution is used for both axes, so pixels come out
                            // square.
                            creator.DpiX = i_makeJpegSettings.Resolution;
                            creator.DpiY = i_makeJpegSettings.Resolution;
                            creator.IsAnnotationDrawing = i_makeJpegSettings.IsDrawAnnotation;
                            creator.IsClearFilesAtInterruption = i_makeJpegSettings.IsClearFilesAtInterruption;
                            // The creator gets the same token, so cancellation during rendering
                            // also ends in the Cancel result.
                            creator.CancelToken = i_makeJpegSettings.CancelToken;

                            // The creator renders the PDF model built by the import, not the input
                            // files themselves.
                            CDtManuscriptPdfAccessor pdfAccessor = new CDtManuscriptPdfAccessor(bindFile.Document.GetPDFModelData());

                            IList<string> outputFiles = creator.CreateFile(i_makeJpegSettings.OutputFile, pdfAccessor);

                            // Output paths are copied into the result in the order the creator
                            // returned them.
                            foreach (string file in outputFiles)
                            {
                                retResult.JpegFiles.Add(file);
                            }

                            retResult.MakeResult = DtMakeFileResult.Success;
                        }
                    }
                    else
                    {
                        retResult.MakeResult = DtMakeFileResult.NotExecuted;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised during import or rendering ends here. retResult already
                // exists, because every cancellable step comes after it is created. The exception
                // is not logged as an error.
                retResult.MakeResult = DtMakeFileResult.Cancel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Other errors, including the argument checks above, propagate unchanged after
                // logging.
                throw;
            }
            finally
            {
                // Runs after success, cancellation and errors alike.
                initializeData();

                CDtDefines.LOGGER.LogFunctionEnd("CDtJpegFileMaker.MakeJpeg",
                                                "Return = {0}", retResult);
            }
            return retResult;
        }

        /// <summary>
        /// DT文書のPDFをJpegファイルに変換します。
        /// </summary>
        /// <param name="i_pdfAccessor">DT文書のPDFにアクセスするIDtPdfAccessorを指定します。</param>
        /// <param name="i_outputFile">JPEGファイルの出力先を指定します。</param>
        /// <param name="i_outputRange">出力対象のページ番号のリストを指定します。</param>
        /// <param name="i_colorMode">カラーモード</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_qualityLevel">品質</param>
        /// <param name="i_isDrawAnnotation">付箋を描画するかを指定します。</param>
        /// <param name="i_isClearFilesAtInterruption">処理中断時に、中間ファイルを削除するかを指定します。</param>
        /// <param name="i_cancelToken">処理をキャンセルする場合は、キャンセル要求の情報を格納した System.Threading.CancellationToken を渡します。</param>
        /// <returns>ファイル処理の結果</returns>
        /// <exception cref="Selnevel.iW.Common.Exception.CIwException"> 引数が不正な場合、指定したPDFが不正な場合
        /// または、JPEGファイルの作成に失敗した場合。</exception>
        public DtMakeFileResult ConvertJpeg(IDtPdfAccessor i_pdfAccessor, string i_outputFile, IList<int> i_outputRange,
                            DtImageColorMode i_colorMode, double i_resolution,
                            int i_qualityLevel, bool i_isDrawAnnotation, bool i_isClearFilesAtInterruption, CancellationToken i_cancelToken)
        {
            DtMakeFileResult retResult = default(DtMakeFileResult);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtJpegFileMaker.ConvertJpeg",
                                                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                                                i_outputFile, i_colorMode, i_resolution, i_qualityLevel, i_isDrawAnnotation, i_isClearFilesAtInterruption);


                // Cleared first, so a call that fails or is cancelled before rendering finishes
                // leaves an empty list instead of the previous call's files.
                this.ConvertedJpegFiles.Clear();

                // 入力チェック
                if (i_pdfAccessor == null)
                {
                    // This and the next check throw inside the try block, so the catch below logs
                    // them and rethrows them wrapped in CIwException.
                    ArgumentException ex = new ArgumentException("引数が不正です。", "i_pdfAccessor");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                if (string.IsNullOrEmpty(i_outputFile))
                {
                    ArgumentException ex = new ArgumentException("引数が不正です。", "i_outputFile");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // This path sets no progress handler. The token is kept on the maker and is also
                // given to the creator below.
                this.ProgressChangedEventHandler = null;
                this.CancelToken = i_cancelToken; //キャンセル処理を設定

                // Jpeg生成
                CDtJpegCreator creator = new CDtJpegCreator();

                // Unlike MakeJpeg, mode, quality and resolution go to the creator without range
                // checks, and an unmapped mode becomes Color.
                creator.ColorFormat = convertToJpegCreatorColorMode(i_colorMode);
                creator.QualityLevel = i_qualityLevel;
                creator.DpiX = i_resolution;
                creator.DpiY = i_resolution;
                creator.IsAnnotationDrawing = i_isDrawAnnotation;
                creator.IsClearFilesAtInterruption = i_isClearFilesAtInterruption;
                creator.CancelToken = i_cancelToken;

                // A null range leaves OutputRange as the creator built it. Otherwise the given
                // page numbers are added in order.
                if (i_outputRange != null)
                {
                    foreach (int pageNo in i_outputRange)
                    {
                        creator.OutputRange.Add(pageNo);
                    }
                }

                // Assigns a new list instance instead of filling the cleared one, so references
                // taken earlier still point at the old, empty list.
                this.ConvertedJpegFiles = creator.CreateFile(i_outputFile, i_pdfAccessor);

                retResult = DtMakeFileResult.Success;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as a result, not thrown, and is not logged as an error.
                retResult = DtMakeFileResult.Cancel;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Every other failure is logged and rethrown as CIwException with the original
                // exception inside.
                throw new CIwException("CDtJpegFileMaker.ConvertJpeg", ex, "BCN", 6);
            }
            finally
            {
                initializeData();

                CDtDefines.LOGGER.LogFunctionEnd("CDtJpegFileMaker.ConvertJpeg",
                                                "Return = {0}", retResult);
            }
            return retResult;
        }

        #endregion

        #region サポートしているカラーモードの列挙
        /// <summary>
        /// サポートしているカラーモードを列挙します。
        /// </summary>
        /// <returns>対応しているカラーモードのリストが返ります。</returns>
        public static IList<DtImageColorMode> EnumSupportColorModes()
        {
            string funcName = "CDtJpegFileMaker.EnumSupportColorModes";
            List<DtImageColorMode> retResult = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);
                // Starts from the creator's own list and keeps only the modes the table can map
                // back.
                IList<CDtJpegCreator.ColorMoode> supportColorModeList = CDtJpegCreator.EnumSupportColorModes();

                retResult = new List<DtImageColorMode>();
                foreach (CDtJpegCreator.ColorMoode jpegCreatorColorMode in supportColorModeList)
                {
                    try
                    {
                        // convertToMyColorMode throws KeyNotFoundException for a mode absent from
                        // the table. The catch below only logs a warning, so one unknown mode does
                        // not fail the whole list.
                        DtImageColorMode colorMode = convertToMyColorMode(jpegCreatorColorMode);
                        // A mode already added is skipped, so a repeated creator entry appears
                        // once.
                        if (retResult.Contains(colorMode) == false)
                        {
                            retResult.Add(colorMode);
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // 未対応のカラーモードが返ってきたら単なる警告
                        CDtDefines.LOGGER.LogWarning("Could not convert [{0}] to DtImageColorMode.", jpegCreatorColorMode);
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
                CDtDefines.LOGGER.LogFunctionEnd(funcName,
                                                "Return = {0}", retResult);
            }
            return retResult;
        }
        #endregion

        #region 内部使用関数

        /// <summary>
        /// カラーモード変換関数
        /// </summary>
        /// <param name="i_myMode">入力カラーモード</param>
        /// <returns>出力カラーモード</returns>
        private static CDtJpegCreator.ColorMoode convertToJpegCreatorColorMode(DtImageColorMode i_myMode)
        {
            CDtJpegCreator.ColorMoode retColor = CDtJpegCreator.ColorMoode.Color;
            // Makes sure the table exists before the lookup below; that method takes s_lockObject
            // on its own.
            initalizeColorModeMappingTable();

            lock (s_lockObject)
            {
                // A missing key falls back to Color with a warning instead of throwing, unlike the
                // reverse lookup in convertToMyColorMode.
                if (s_tableColorMode.TryGetValue(i_myMode, out retColor) == false)
                {
                    CDtDefines.LOGGER.LogWarning("[{0}] does not exit in s_tableColorMode.", i_myMode);
                    retColor = CDtJpegCreator.ColorMoode.Color;
                }
            }

            return retColor;
        }

        /// <summary>
        /// Reverse lookup from creator mode to DtImageColorMode by scanning the table's values
        /// inside the lock. The first matching entry wins, and no match throws
        /// KeyNotFoundException, which EnumSupportColorModes catches.
        /// </summary>
        private static DtImageColorMode convertToMyColorMode(CDtJpegCreator.ColorMoode i_jpegCreatorMode)
        {
            DtImageColorMode retColor = DtImageColorMode.Color;
            initalizeColorModeMappingTable();

            lock (s_lockObject)
            {
                // 逆引き
                Boolean isMatch = false;
                foreach (KeyValuePair<DtImageColorMode, CDtJpegCreator.ColorMoode> keyValue in s_tableColorMode)
                {
                    if (keyValue.Value == i_jpegCreatorMode)
                    {
                        retColor = keyValue.Key;
                        isMatch = true;
                        break;
                    }
                }

                // 検索失敗
                if (isMatch == false)
                {
                    CDtDefines.LOGGER.LogError("[{0}] does not exit in s_tableColorMode.", i_jpegCreatorMode);
                    throw new KeyNotFoundException();
                }
            }


            return retColor;
        }

        /// <summary>
        /// Builds the three-entry table once. The null check sits inside the lock, so concurrent
        /// first calls still create only one table.
        /// </summary>
        private static void initalizeColorModeMappingTable()
        {
            lock (s_lockObject)
            {
                if (s_tableColorMode == null)
                {
                    s_tableColorMode = new Dictionary<DtImageColorMode, CDtJpegCreator.ColorMoode>();
                    s_tableColorMode.Add(DtImageColorMode.Color, CDtJpegCreator.ColorMoode.Color);
                    s_tableColorMode.Add(DtImageColorMode.GrayScale, CDtJpegCreator.ColorMoode.GrayScale);
                    s_tableColorMode.Add(DtImageColorMode.AutoColor, CDtJpegCreator.ColorMoode.AutoColor);
                }
            }
        }
        #endregion
    }
}
