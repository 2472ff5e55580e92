/*
 * Renders pages of a PDF held by a CDtPDFModelAccessor into one multi-page TIFF, using the WPF
 * TIFF encoder. CreateFile validates its arguments and the properties, then createMultiPageTiff
 * runs the whole job. Each requested page is rendered by CDtBitmapCreator and saved as a
 * single-page TIFF in a shared temp folder. Those files are then reopened and encoded together
 * into the target file. The temp files are deleted afterwards, and a named mutex decides when the
 * shared temp folder itself may be removed. The compression, colour, DPI, annotation, page-range
 * and cancellation properties must be set before CreateFile, because every later step reads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Convert.PdfConvert {

    /// <summary>
    /// TIFFを生成するクラス
    /// </summary>
    internal class CDtTiffCreator {

        #region メンバー

        /// <summary>
        /// 圧縮方式の定数
        /// </summary>
        public enum CompressOption {
            /// <summary>
            /// CompressOption has no explicit values after None, so Ccitt3 through Zip take 1 to 5
            /// in declaration order. typeConvert maps each one by name, so inserting a member here
            /// does not break that mapping.
            /// </summary>
            None = 0,
            Ccitt3,
            Ccitt4,
            Lzw,
            Rle,
            Zip
        }

        /// <summary>
        /// カラー設定の定数
        /// </summary>
        public enum ColorMoode {
            /// <summary>
            /// AutoColor is never passed to the bitmap renderer. createSinglePageTiff resolves it
            /// page by page to Color, GrayScale or Monochrome before rendering.
            /// </summary>
            Color = 0,
            GrayScale,
            Monochrome,
            AutoColor
        }

        /// <summary>
        /// Every instance in the session uses this same mutex name, so separate conversions
        /// coordinate over the one temp folder that getTempFolder returns.
        /// </summary>
        private const string TIFF_CONVERT_MUTEX = "CDtTiffCreator_Mutex";
        #endregion

        #region プロパティ

        /// <summary>
        /// With the default None, the TIFF is written uncompressed. Ccitt3, Ccitt4 and Rle are
        /// accepted only with Monochrome (see checkProperty).
        /// </summary>
        public CompressOption Compression { get; set; }
        public ColorMoode ColorFormat { get; set; }

        /// <summary>
        /// Both DPI values must be at least 1, or checkProperty throws InvalidOperationException
        /// before any file is written.
        /// </summary>
        public double DpiX { get; set; }
        public double DpiY { get; set; }

        /// <summary>
        /// This flag controls both whether annotations are rendered and whether they count during
        /// AutoColor colour detection, so the detected colour type matches what is drawn.
        /// </summary>
        public bool IsAnnotationDrawing { get; set; }

        /// <summary>
        /// These are 1-based page numbers, converted in this order. An empty list, which is the
        /// default, means every page from 1 to GetPageCount().
        /// </summary>
        public IList<int> OutputRange { get; private set; }

        /// <summary>
        /// The token is checked before each page is rendered and before each page file is added to
        /// the combined TIFF. Cancelling raises OperationCanceledException, and the cleanup code
        /// then removes the files created so far.
        /// </summary>
        public CancellationToken CancelToken { get; set; }
        #endregion

        #region コンストラクタ
        public CDtTiffCreator() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // メンバー変数を初期化
                Compression = CompressOption.None;
                ColorFormat = ColorMoode.Color;
                // The defaults are 96 DPI on both axes, colour output, no compression, annotations
                // drawn and all pages.
                DpiX = 96d;
                DpiY = 96d;
                IsAnnotationDrawing = true;
                OutputRange = new List<int>();
                CancelToken = CancellationToken.None;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Public関数

        /// <summary>
        /// 文字列化用関数
        /// </summary>
        /// <returns>メンバー列挙文字列</returns>
        public override string ToString() {
            // DPI values are formatted with the current culture, so the decimal separator in this
            // string depends on the machine locale.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Compression: {0}", Compression);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ColorFormat: {0}", ColorFormat);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DpiX: {0}", DpiX);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DpiY: {0}", DpiY);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsAnnotationDrawing: {0}", IsAnnotationDrawing);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", OutputRange: {0}", OutputRange);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CancelToken: {0}", CancelToken);
            return sb.ToString();
        }

        /// <summary>
        /// TIFF出力を行う
        /// </summary>
        /// <param name="i_tiffFilePath">TIFFファイルの出力先パス</param>
        /// <param name="i_pdfDocument">変換元PDF文書</param>
        /// <param name="i_canOverwrite">上書きの許可可否</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        public void CreateFile(string i_tiffFilePath, CDtPDFModelAccessor i_pdfDocument, bool i_canOverwrite) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                     i_tiffFilePath, i_pdfDocument, i_canOverwrite);

                // 引数チェック処理  
                if (i_pdfDocument == null) {
                    throw new ArgumentNullException("i_pdfDocument", "変換元PDFの指定がありません");
                }
                if (string.IsNullOrEmpty(i_tiffFilePath)) {
                    throw new ArgumentException("TIFF出力先のパスが不正です", "i_tiffFilePath");
                }

                // The properties are validated here, before any temp folder or file exists, so a
                // bad combination fails without leaving anything on disk.
                checkProperty();

                //-------------
                createMultiPageTiff(i_tiffFilePath, i_pdfDocument, i_canOverwrite);
                //-------------
            } catch (Exception ex) {

                // Every failure is logged once at this level and then rethrown unchanged, keeping
                // its original type and stack.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サポートしている圧縮オプションを列挙する
        /// </summary>
        /// <param name="i_colorMode">列挙の対象とするカラーモード</param>
        /// <returns>圧縮オプションの一覧</returns>
        public IList<CompressOption> EnumSupportCompressions(ColorMoode i_colorMode) {

            List<CompressOption> rtn = null;

            try {

                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0}", i_colorMode);

                rtn = new List<CompressOption>();
                // This list follows the same rule checkProperty enforces: the CCITT and RLE
                // options appear only for Monochrome. A value outside the declared enum matches no
                // case, so the method returns an empty list.
                switch(i_colorMode) {
                    case ColorMoode.Color:
                    case ColorMoode.GrayScale:
                    case ColorMoode.AutoColor://自動選択でも、圧縮オプションの種類は同じ
                        rtn.Add(CompressOption.None);
                        rtn.Add(CompressOption.Zip);
                        rtn.Add(CompressOption.Lzw);
                        break;
                    case ColorMoode.Monochrome:
                        rtn.Add(CompressOption.None);
                        rtn.Add(CompressOption.Zip);
                        rtn.Add(CompressOption.Lzw);
                        rtn.Add(CompressOption.Rle);
                        rtn.Add(CompressOption.Ccitt3);
                        rtn.Add(CompressOption.Ccitt4);
                        break;
                }

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rtn);
            }

            return rtn;
        }

        /// <summary>
        /// サポートしているColorMoodeを列挙する
        /// </summary>
        /// <returns>ColorMoodeの一覧</returns>
        public IList<ColorMoode> EnumSupportColorModes() {

            List<ColorMoode> rtn = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                rtn = new List<ColorMoode>();

                rtn.Add(ColorMoode.Color);
                rtn.Add(ColorMoode.GrayScale);
                rtn.Add(ColorMoode.Monochrome);
                rtn.Add(ColorMoode.AutoColor);
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rtn);
            }

            return rtn;
        }

        #endregion

        #region Private関数

        /// <summary>
        /// TIFF圧縮方式を読み込む
        /// </summary>
        /// <param name="i_compression">TIFF圧縮方式</param>
        /// <returns>WPFのTIFF圧縮クラスの圧縮オプション</returns>
        private TiffCompressOption typeConvert(CompressOption i_compression) {

            // If the value matches no case, Default is returned, which leaves the compression
            // choice to the WPF encoder.
            TiffCompressOption rtn = TiffCompressOption.Default;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0}", i_compression);

                switch (i_compression) {
                    case CompressOption.None:
                        rtn = TiffCompressOption.None;
                        break;
                    case CompressOption.Ccitt3:
                        rtn = TiffCompressOption.Ccitt3;
                        break;
                    case CompressOption.Ccitt4:
                        rtn = TiffCompressOption.Ccitt4;
                        break;
                    case CompressOption.Lzw:
                        rtn = TiffCompressOption.Lzw;
                        break;
                    case CompressOption.Rle:
                        rtn = TiffCompressOption.Rle;
                        break;
                    case CompressOption.Zip:
                        rtn = TiffCompressOption.Zip;
                        break;
                }

            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rtn);
            }
            return rtn;
        }

        /// <summary>
        /// 指定PDFを全ページ出力したTIFFファイルを作成する
        /// </summary>
        /// <param name="i_tiffFilePath">作成先のTIFFファイルパス</param>
        /// <param name="i_pdfDocument">変換元のPDFアクセサ</param>
        /// <param name="i_canOverwrite">TIFFファイルの上書き可否</param>
        private void createMultiPageTiff(string i_tiffFilePath, CDtPDFModelAccessor i_pdfDocument, bool i_canOverwrite) {

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_tiffFilePath, i_pdfDocument, i_canOverwrite);


                // 一時フォルダ作成
                string tempFolderPath = getTempFolder();

                // Passing false means the mutex is not owned at construction, so WaitOne below
                // blocks until no other holder owns this name.
                using (Mutex mutext = new Mutex(false, TIFF_CONVERT_MUTEX)) {
                    try {
                        try {
                            // On AbandonedMutexException, WaitOne has still acquired the mutex, so
                            // the ReleaseMutex in the finally block is valid in both outcomes.
                            mutext.WaitOne();
                        } catch (AbandonedMutexException) {
                            // Mutexを待っているとき他プロセスでMutexを開放し忘れた場合なので無視
                        }
                    } finally {
                        // Ownership is given back straight after the wait, so the rendering and
                        // combining below run without the mutex held.
                        mutext.ReleaseMutex();
                    }

                    // CreateDirectory does nothing if the folder already exists, so concurrent
                    // runs can share it.
                    Directory.CreateDirectory(tempFolderPath);

                    // 単一TIFF作成
                    string tempTiffDocName = Guid.NewGuid().ToString();
                    IList<string> singleTiffFilePathList = new List<string>();
                    try {
                        // Overwrite is always true for the temp pages, because the GUID-based
                        // names cannot clash with the caller's file. If this call throws, the list
                        // stays empty and the callee has already deleted its own partial files.
                        singleTiffFilePathList = createSinglePageTiff(tempFolderPath, tempTiffDocName, i_pdfDocument, true);

                        // 複数TIFF作成
                        combineSingleTiffFiles(singleTiffFilePathList, i_tiffFilePath, i_canOverwrite);

                    } finally {
                        // 一時ファイル削除
                        foreach (string singleTiffFilePath in singleTiffFilePathList) {
                            try {
                                File.Delete(singleTiffFilePath);
                            } catch (Exception) {
                                // 必要に応じてログに出力する類で失礼
                            }
                        }
                    }
                }

                // 一時フォルダ削除
                bool createdNew;
                // createdNew is true only when no other handle to this named mutex is open,
                // meaning no other conversion is in progress. Only then is the shared folder
                // deleted; otherwise it is left for the other runs.
                using (Mutex mutext = new Mutex(true, TIFF_CONVERT_MUTEX, out createdNew)) {
                    if (createdNew) {
                        try {
                            Directory.Delete(tempFolderPath, true);
                        } catch (Exception) {
                            // 必要に応じてログに出力する類で失礼
                        }
                        mutext.ReleaseMutex();
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定PDFを全ページ出力した単一TIFFファイルを作成しファイルパスのリストを返す
        /// </summary>
        /// <param name="i_tiffFolderPath">ページ毎のTIFFの出力先フォルダ</param>
        /// <param name="i_tiffDocumentName">ページ毎のTIFFファイルのベース名(ページ参照番号を付与して作る)</param>
        /// <param name="i_pdfDocument">変換元のPDFアクセサ</param>
        /// <param name="i_canOverwrite">TIFFファイルの上書き可否</param>
        /// <returns>作成された複数ファイルのパス</returns>
        private IList<string> createSinglePageTiff(string i_tiffFolderPath, string i_tiffDocumentName, CDtPDFModelAccessor i_pdfDocument, bool i_canOverwrite) {

            // Paths are added only after each page file is fully written, so on failure this list
            // names exactly the files that need deleting.
            List<string> rtn = null;
            bool isException = false;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                    i_tiffFolderPath, i_tiffDocumentName, i_pdfDocument, i_canOverwrite);

                rtn = new List<string>();

                IList<int> outputPageRefNos = null;
                // Example: an empty range on a 3-page PDF produces page numbers 1, 2 and 3. A
                // range of {5, 2} renders page 5 first, then page 2, and numbers are not checked
                // against the page count.
                if (OutputRange.Count == 0) {
                    // 全ページ出力
                    int pageCount = i_pdfDocument.GetPageCount();
                    outputPageRefNos = new List<int>();
                    for (int pageRefNo = 1; pageRefNo <= pageCount; pageRefNo++) {
                        outputPageRefNos.Add(pageRefNo);
                    }
                } else {
                    // The property's list is used directly, not copied, so changing it during a
                    // conversion affects the loop below.
                    outputPageRefNos = OutputRange;
                }

                foreach (int pageRefNo in outputPageRefNos) {

                    CancelToken.ThrowIfCancellationRequested(); //出力タスクのキャンセル確認

                    // A 1-based page number becomes a 0-based index. For example, page 3 gives
                    // index 2 and the file "<guid>_2.tif". Listing the same page twice produces
                    // the same path, and the second render overwrites the first.
                    int pageIndex = pageRefNo - 1;
                    string tiffOutputFileName = string.Format(CultureInfo.CurrentCulture, "{0}_{1}.tif", i_tiffDocumentName, pageIndex);
                    string tiffOutputPath = Path.Combine(i_tiffFolderPath, tiffOutputFileName);

                    createSinglePageTiff(tiffOutputPath, i_pdfDocument, pageIndex, i_canOverwrite);

                    rtn.Add(tiffOutputPath);
                }
            } catch (Exception) {
                isException = true;
                throw;
            } finally {
                // On any failure, including cancellation, only the page files this call finished
                // are deleted, and the exception is still rethrown.
                if (isException && rtn != null) {
                    // 作った途中までのファイルを削除
                    foreach (string tiffFilePath in rtn) {
                        try {
                            File.Delete(tiffFilePath);
                        } catch (Exception) {
                            // 必要に応じてログに出力する類で失礼
                        }
                    }
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rtn);
            }

            return rtn;
        }

        /// <summary>
        /// 指定PDFの指定ページ(0開始)を出力したTIFFファイルを作成する
        /// </summary>
        /// <param name="i_tiffFilePath">作成先のTIFFファイルパス</param>
        /// <param name="i_pdfDocument">変換元のPDFアクセサ</param>
        /// <param name="i_targetPageNo">0始まりページ番号</param>
        /// <param name="i_canOverwrite">TIFFファイルの上書き可否</param>
        private void createSinglePageTiff(string i_tiffFilePath, CDtPDFModelAccessor i_pdfDocument, int i_targetPageNo, bool i_canOverwrite) {

            // These two flags track whether the output stream was opened. The file is deleted on
            // failure only if this call created it, so when FileMode.CreateNew fails on an
            // existing file, that file is left alone.
            bool isUncreatedException = false;
            bool isCreatedException = false;
            // AutoColor temporarily replaces ColorFormat with the detected mode for this page. The
            // saved value is restored in the finally block, so the next page is detected afresh.
            ColorMoode orgColorFormat = this.ColorFormat;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                    i_tiffFilePath, i_pdfDocument, i_targetPageNo, i_canOverwrite);

                if (this.ColorFormat == ColorMoode.AutoColor) { 
                    //PDF単体から色情報取得
                    IwControlFlags controlFlags = 0;
                    if (!IsAnnotationDrawing) {
                        controlFlags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
                    }
                    // Example: a page reported as ColorTypeGrayscale sets ColorFormat to
                    // GrayScale, renders in grayscale, and ColorFormat goes back to AutoColor
                    // afterwards.
                    IwColorType colorType = i_pdfDocument.GetPDFModelData().PdfModel.GetPdfPageDataIF().GetColorType(i_targetPageNo, controlFlags);
			        switch (colorType)
                    {
                        case IwColorType.ColorTypeBlackAndWhite:
                            this.ColorFormat = CDtTiffCreator.ColorMoode.Monochrome;
				            break;
			            case IwColorType.ColorTypeGrayscale:
                            this.ColorFormat = CDtTiffCreator.ColorMoode.GrayScale;
				            break;
			            case IwColorType.ColorTypeColor:
                        // Any colour type other than black-and-white or grayscale is treated as
                        // full colour.
                        default:
                            this.ColorFormat = CDtTiffCreator.ColorMoode.Color;
				            break;
		            }
                }
                
                //指定ページの画像データ取得
                CDtBitmapCreator bitmapCreater = new CDtBitmapCreator();
                // By this point ColorFormat is never AutoColor, because it was resolved above.
                // Passing AutoColor here would make the converter throw ArgumentException.
                bitmapCreater.ColorFormat = convertToBitmapCreatorColorMode(this.ColorFormat);
                bitmapCreater.DpiX = this.DpiX;
                bitmapCreater.DpiY = this.DpiY;
                bitmapCreater.IsAnnotationDrawing = this.IsAnnotationDrawing;
                // The rendered page comes back as a memory stream. It is kept open until the
                // encoder has saved, because the frame is built from it.
                using (MemoryStream bitmapStream = bitmapCreater.DrawPdfPage(i_pdfDocument, i_targetPageNo)) {

                    //TIFF出力
                    BitmapFrame bitmapFrame = bitmapCreater.CreateBitmapFrame(bitmapStream);
                    TiffBitmapEncoder tiffEncoder = new TiffBitmapEncoder();
                    tiffEncoder.Frames.Add(bitmapFrame);
                    tiffEncoder.Compression = typeConvert(Compression);

                    // FileMode.Create replaces an existing file, while CreateNew throws
                    // IOException if the file already exists.
                    FileMode fileMode = FileMode.Create;
                    if (i_canOverwrite == false) {
                        fileMode = FileMode.CreateNew;
                    }

                    using (FileStream outputTiffFile = new FileStream(i_tiffFilePath, fileMode, FileAccess.Write)) {

                        // This flag is set only after the file exists, so an error from the
                        // encoder or the write leads to deleting the partly written file.
                        isCreatedException = true;

                        tiffEncoder.Save(outputTiffFile);
                    }
                }
            } catch (Exception) {
                // Exceptions raised before the stream opened leave isUncreatedException false, so
                // nothing is deleted.
                if (isCreatedException) {
                    isUncreatedException = true;
                }
                throw;
            } finally {
                // The original colour setting is restored on both success and failure, so an
                // AutoColor instance stays AutoColor for the next page and the next call.
                if (orgColorFormat != this.ColorFormat) {
                    this.ColorFormat = orgColorFormat;//期待値に戻す
                }
                if (isUncreatedException) {
                    // 圧縮エラー対策(ため削除の必要在り)
                    try {
                        File.Delete(i_tiffFilePath);
                    } catch (Exception) {
                        // 必要に応じてログに出力する類で失礼
                    }
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 単一TIFFファイルから複数TIFFファイルを作成する
        /// </summary>
        /// <param name="i_singleTiffFilePathList">単一TIFFファイルのリスト</param>
        /// <param name="i_multiTiffFilePath">複数TIFFファイルの作成先パス</param>
        /// <param name="i_canOverwrite">TIFFファイルの上書き可否</param>
        private void combineSingleTiffFiles(IList<string> i_singleTiffFilePathList, string i_multiTiffFilePath, bool i_canOverwrite) {

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_singleTiffFilePathList, i_multiTiffFilePath, i_canOverwrite);

                // Every opened input stream is kept here so that all of them can be closed in the
                // outer finally block, even when opening a later file fails.
                List<FileStream> readTiffFileList = new List<FileStream>();
                try {
                    FileMode fileMode = FileMode.Create;
                    if (i_canOverwrite == false) {
                        fileMode = FileMode.CreateNew;
                    }

                    // 単一TIFFファイル読込 と 複数TIFF作成先編集
                    TiffBitmapEncoder tiffEncoder = new TiffBitmapEncoder();
                    // The combined file is re-encoded with the same Compression as the page files,
                    // not copied from them.
                    tiffEncoder.Compression = typeConvert(Compression);
                    foreach (string singleTiffFilePath in i_singleTiffFilePathList) {

                        CancelToken.ThrowIfCancellationRequested(); //出力タスクのキャンセル確認

                        // BitmapCacheOption.None makes each frame read from its file stream on
                        // demand, so the streams must stay open until Save has finished.
                        FileStream readTiffFile = new FileStream(singleTiffFilePath, FileMode.Open, FileAccess.Read);
                        BitmapFrame readTiffFrame = BitmapFrame.Create(readTiffFile, BitmapCreateOptions.None, BitmapCacheOption.None);
                        tiffEncoder.Frames.Add(readTiffFrame);
                        readTiffFileList.Add(readTiffFile);
                    }

                    // 複数TIFF出力
                    bool isUncreatedException = false;
                    bool isCreatedException = false;
                    try {
                        // The overwrite rule applies only to the caller's target file. For
                        // example, with i_canOverwrite false and the target already present, this
                        // throws IOException and the existing file is kept.
                        using (FileStream outputTiffFile = new FileStream(i_multiTiffFilePath, fileMode, FileAccess.Write)) {

                            isCreatedException = true;

                            tiffEncoder.Save(outputTiffFile);
                        }
                    } catch (Exception) {
                        if (isCreatedException) {
                            isUncreatedException = true;
                        }
                        throw;
                    } finally {
                        // The partly written combined file is removed only when this call opened
                        // it, using the same rule as the single-page writer.
                        if (isUncreatedException) {
                            // 圧縮エラー対策(ため削除の必要在り)
                            try {
                                File.Delete(i_multiTiffFilePath);
                            } catch (Exception) {
                                // 必要に応じてログに出力する類で失礼
                            }
                        }
                    }

                } finally {
                    // 単一TIFFファイル読込の後始末
                    foreach (FileStream readTiffFile in readTiffFileList) {
                        // The streams are closed only after Save, or after a failure, so the temp
                        // files are unlocked before createMultiPageTiff tries to delete them.
                        readTiffFile.Close();
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このクラス専用の一時フォルダを取得する
        /// </summary>
        /// <returns>このクラス専用の一時フォルダ</returns>
        private string getTempFolder() {

            string rtn = null;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string baseTempDir = CIwAppEnvironment.GetLocalTempPath("BinderLib");
                // The folder name is built from fixed parts plus this type's name, so every
                // instance resolves to the same folder, which is why the mutex and GUID prefixes
                // are needed.
                rtn = Path.Combine(baseTempDir, "BCN", this.GetType().Name);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rtn);
            }
            return rtn;
        }

        /// <summary>
        /// プロパティを確認する
        /// </summary>
        private void checkProperty() {

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // プロパティチェック
                if (this.DpiX < 1 || this.DpiY < 1) {
                    throw new InvalidOperationException("解像度が不正です");
                }
                // AutoColor is also rejected with these three options, because it is not
                // Monochrome even when a page later turns out to be black and white.
                if (this.Compression == CompressOption.Ccitt3 ||
                    this.Compression == CompressOption.Ccitt4 ||
                    this.Compression == CompressOption.Rle) {
                    // Compressionがモノクロ専用なら
                    if (this.ColorFormat != ColorMoode.Monochrome) {
                        // ColorFormatがモノクロでない場合は、組み合わせが不正なので例外
                        throw new InvalidOperationException("使用できない組み合わせの圧縮形式・カラーが指定されています");
                    }
                }

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Tiff作成用のカラーモードを、BitmapCreater用のカラーモードに変換する
        /// </summary>
        /// <param name="i_tiffColorMode">Tiff作成用のカラーモード</param>
        /// <returns>BitmapCreater用のカラーモード</returns>
        private static CDtBitmapCreator.ColorMode convertToBitmapCreatorColorMode(ColorMoode i_tiffColorMode) {

            CDtBitmapCreator.ColorMode rtn = CDtBitmapCreator.ColorMode.Color;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_tiffColorMode);

                // Only the three concrete modes map across. AutoColor, or any undeclared value,
                // reaches the default branch and throws after logging.
                switch (i_tiffColorMode) {
                    case ColorMoode.Color: rtn = CDtBitmapCreator.ColorMode.Color; break;
                    case ColorMoode.GrayScale: rtn = CDtBitmapCreator.ColorMode.GrayScale; break;
                    case ColorMoode.Monochrome: rtn = CDtBitmapCreator.ColorMode.Monochrome; break;
                    default:
                        throw new ArgumentException("ColorMode指定が不正です", "i_tiffColorMode");    // プログラム上の問題なので引数不正エラーのまま使う
                }

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                            "Return = {0}", rtn);
            }

            return rtn;
        }

        #endregion
    }

}
