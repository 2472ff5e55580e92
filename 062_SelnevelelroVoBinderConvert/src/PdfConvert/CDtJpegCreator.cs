/*
 * Renders PDF pages to JPEG files, one file per page. CreateFile checks the arguments and the
 * resolution, then createJpegFiles takes a named mutex, chooses the pages (every page when
 * OutputRange is empty), derives a free file name for each page with getJpegFileName and writes
 * the page with createJpegFile. createJpegFile resolves AutoColor page by page by asking the
 * document for the page's color type, renders the page through CDtBitmapCreator and encodes it
 * with the WPF JPEG encoder at QualityLevel. The properties are read during each call, and
 * ColorFormat is overwritten and then restored for each page, so one instance should not run two
 * conversions at once.
 */
namespace Selnevel.elroVo.Binder.Convert.PdfConvert
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Security.Permissions;
    using System.Windows.Media.Imaging;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// PDFからJPEGを作成する
    /// </summary>
    internal class CDtJpegCreator
    {
        #region 定数定義

        /// <summary>
        /// 出力制御用Mutex名
        /// </summary>
        private const string JPEG_CONVERT_MUTEX = "CDtJpegCreator_Mutex";

        #endregion

        #region public プロパティ

        /// <summary>
        /// 色形式を取得または設定する
        /// </summary>
        public ColorMoode ColorFormat { get; set; }

        /// <summary>
        /// 画質レベルを取得または設定する(0から100)
        /// </summary>
        public int QualityLevel { get; set; }

        /// <summary>
        /// X方向の解像度を取得または設定する
        /// </summary>
        public double DpiX { get; set; }

        /// <summary>
        /// Y方向の解像度を取得または設定する
        /// </summary>
        public double DpiY { get; set; }

        /// <summary>
        /// 注釈を作成するかどうか
        /// </summary>
        public bool IsAnnotationDrawing { get; set; }

        /// <summary>
        /// Jpeg変換中断時に途中まで作成したファイルを残さない
        /// </summary>
        public bool IsClearFilesAtInterruption { get; set; }

        /// <summary>
        /// 出力ページ番号(1から)
        /// 未指定の場合はすべての範囲
        /// </summary>
        public IList<int> OutputRange { get; private set; }

        #endregion

        #region コンストラクタとDispose

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtJpegCreator()
        {
            string methodName = "CDtJpegCreator.CDtJpegCreator";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // Defaults are color output, quality 50, 96 dpi in both directions, annotations
                // drawn, partial output kept on failure, and an empty OutputRange, which means
                // every page.
                this.ColorFormat = ColorMoode.Color;
                this.QualityLevel = 50;
                this.DpiX = 96;
                this.DpiY = 96;
                this.IsAnnotationDrawing = true;
                this.IsClearFilesAtInterruption = false;
                this.OutputRange = new List<int>();
                // CancellationToken.None can never be canceled, so unless the caller assigns a
                // token, the cancellation checks during conversion never throw.
                CancelToken = CancellationToken.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region Object Override

        /// <summary>
        /// オブジェクトの状態を表す文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Builds a one-line dump of the settings for logging, formatted with the current
            // culture.
            var sb = new StringBuilder();
            sb.AppendFormat(
                CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", QualityLevel: {0}", this.QualityLevel);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", ColorFormat: {0}", this.ColorFormat);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", DpiX: {0}", this.DpiX);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", DpiY: {0}", this.DpiY);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", IsAnnotationDrawing: {0}", this.IsAnnotationDrawing);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", IsClearFilesAtInterruption: {0}", this.IsClearFilesAtInterruption);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", OutputRange: {0}", this.OutputRange);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, ", CancelToken: {0}", this.CancelToken);
            return sb.ToString();
        }

        #endregion

        #region 変換処理

        /// <summary>
        /// 処理をキャンセルする為のトークン
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        /// <summary>
        /// Jpegファイルを作成する。作成できなかった場合は例外をスローする。
        /// IsClearFilesAtInterruptionがfalseの場合、途中で中断しても作成済みのファイルは残す。
        /// 複数ページの場合は「baseName_01」のようにページ番号を付ける。親フォルダは要設定。
        /// </summary>
        /// <param name="i_jpegFilePath">出力先のJpegファイルのパス（PDFのページ数が1ページの場合はそのまま使用する、
        /// それ以外はページ番号を付ける）</param>
        /// <param name="i_pdfDocument">変換元PDFのドキュメント</param>
        /// <returns>作成したファイルのパス</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public IList<string> CreateFile(string i_jpegFilePath, IDtPdfAccessor i_pdfDocument)
        {
            string methodName = "CDtJpegCreator.CreateFile";
            IList<string> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_jpegFilePath,
                    i_pdfDocument);

                // Only null and empty paths are rejected here; a missing parent folder or an
                // unusable path surfaces later, when the file is created.
                if (string.IsNullOrEmpty(i_jpegFilePath))
                {
                    throw new ArgumentException(
                        "Jpeg出力先のパスが不正です",
                        nameof(i_jpegFilePath));
                }
                if (i_pdfDocument == null)
                {
                    throw new ArgumentNullException(
                        nameof(i_pdfDocument),
                        "変換元PDFの指定がありません");
                }

                // 外からの指定をチェック
                checkProperty();

                // The paths come back in the order the pages were converted; any failure,
                // including OperationCanceledException from cancellation, is logged and rethrown,
                // so the caller never receives a partial list.
                ret = createJpegFiles(i_jpegFilePath, i_pdfDocument);
            }
            catch (Exception e)
            {
                // エラーログ
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
            return ret;
        }
        #endregion

        #region 情報取得系関数

        /// <summary>
        /// カラー形式の列挙を取得する
        /// </summary>
        /// <returns>Jpegの列挙値のリスト</returns>
        public static IList<ColorMoode> EnumSupportColorModes()
        {
            string methodName = "CDtJpegCreator.EnumSupportColorModes";
            List<ColorMoode> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);
                // AutoColor is listed beside the two fixed modes even though the bitmap layer
                // cannot take it, because createJpegFile resolves it to Color or GrayScale for
                // each page first.
                ret = new List<ColorMoode>();
                ret.Add(ColorMoode.Color);
                ret.Add(ColorMoode.GrayScale);
                ret.Add(ColorMoode.AutoColor);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }

        #endregion

        #region 変換処理

        /// <summary>
        /// Jpegファイルを作成する。
        /// </summary>
        /// <param name="i_baseJpegFilePath">基準となるJpegファイルのパス</param>
        /// <param name="i_pdfDocument">変換元PDFのドキュメント</param>
        /// <returns>作成したファイルのパス</returns>
        private IList<string> createJpegFiles(string i_baseJpegFilePath, IDtPdfAccessor i_pdfDocument)
        {
            string methodName = "CDtJpegCreator.createJpegFiles";
            // Set only when conversion throws; the finally block uses it to decide whether the
            // files produced so far are deleted.
            bool isConvertError = false;
            IList<string> outputFilePathList = null;
            try
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(
                        methodName,
                        "Argument1 = {0} : Argument2 = {1}",
                        i_baseJpegFilePath,
                        i_pdfDocument);

                    // 他のプロセスがMutexを保持している場合は解放を待つ
                    using (Mutex mutex = new Mutex(false, JPEG_CONVERT_MUTEX))
                    {
                        try
                        {
                            try
                            {
                                // Waits with no timeout until the named mutex, shared by name with
                                // other processes, is free. When the previous owner ended without
                                // releasing it, .NET still grants ownership but throws
                                // AbandonedMutexException; swallowing it lets conversion go on and
                                // lets the finally release the mutex normally.
                                mutex.WaitOne();
                            }
                            catch (AbandonedMutexException)
                            {
                                // 他のプロセスがMutexの保持中に終了した場合は
                                // 例外が投げられるが、そのまま変換する
                            }

                            outputFilePathList = new List<string>();
                            // The total page count is needed even when OutputRange is set, because
                            // getJpegFileName bases the suffix and its zero padding on it.
                            int pageCount = i_pdfDocument.GetPageCount();

                            // OutputRangeが未設定の場合は全ページを対象とする
                            IList<int> lList = null;

                            // OutputRange holds 1-based page numbers, used in the given order and
                            // passed through unchecked; a duplicate number produces a second file
                            // with a " (2)"-style name because the first file already exists.
                            if (OutputRange.Count == 0)
                            {
                                //ページの初期化
                                lList = new List<int>();
                                for (int i = 1; i <= pageCount; i++)
                                {
                                    lList.Add(i);
                                }
                            }
                            else
                            {
                                lList = OutputRange;
                            }

                            foreach (int lPageNo in lList)
                            {
                                // 中断確認
                                CancelToken.ThrowIfCancellationRequested();

                                // 作成先のファイルパスを作成する
                                string jpegFilePath = getJpegFileName(i_baseJpegFilePath, lPageNo, pageCount);

                                // 作成する
                                int lNewPageNo = lPageNo - 1;
                                // The 1-based page number becomes a 0-based index, e.g. page 1 is
                                // index 0. A path is added to the list only after its file is
                                // written, so the failing page is never in the list;
                                // createJpegFile removes that page's own partial file.
                                createJpegFile(jpegFilePath, i_pdfDocument, lNewPageNo);
                                outputFilePathList.Add(jpegFilePath);
                            }
                        }
                        finally
                        {
                            // Mutexを解放する
                            mutex.ReleaseMutex();
                        }
                    }
                }
                catch (Exception)
                {
                    // 変換エラーを記録する
                    isConvertError = true;

                    // Cancellation from ThrowIfCancellationRequested also lands here, so a
                    // canceled run counts as an error for the cleanup below.
                    throw;
                }
            }
            finally
            {
                // 途中で失敗した場合に作成したファイルを残さない設定の場合
                if (isConvertError && this.IsClearFilesAtInterruption)
                {
                    // 削除する
                    foreach (string filePath in outputFilePathList)
                    {
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch (IOException)
                        {
                            // 削除失敗は無視する
                        }
                    }
                    // Clearing makes the finally log an empty result; the original exception keeps
                    // propagating, so this list is not returned.
                    outputFilePathList.Clear();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", outputFilePathList);
            }
            return outputFilePathList;
        }

        /// <summary>
        /// PDFのページ数から作成するファイル名を取得する
        /// PDFのページ数が1ページの場合はそのまま使用する、
        /// それ以外はページ番号を付ける。
        /// </summary>
        /// <param name="i_baseFilePath">基準となるファイル名</param>
        /// <param name="i_pageNo">ページ数</param>
        /// <param name="i_pageCount">ページ数の総数</param>
        /// <returns>作成できるパス</returns>
        private string getJpegFileName(string i_baseFilePath, int i_pageNo, int i_pageCount)
        {
            // ページ番号の文字列
            string lPageNoText = string.Empty;

            // 複数ページの場合はページ番号をつける
            if (i_pageCount > 1)
            {
                // 総ページ数の桁数に合わせて0埋めを行う
                string zeroText = string.Empty;

                string lPageCountText = i_pageCount.ToString(CultureInfo.CurrentCulture);
                int zeroCount = lPageCountText.Length;
                // The padding width equals the digit count of the total, e.g. 12 pages gives the
                // format "00" and page 3 becomes "_03"; with one page no suffix is added and the
                // base path is used unchanged.
                for (int i = 0; i < zeroCount; i++)
                {
                    zeroText = zeroText + "0";
                }

                lPageNoText = string.Format(CultureInfo.CurrentCulture, "_{0}", i_pageNo.ToString(zeroText, CultureInfo.CurrentCulture));
            }

            // ファイル名を順に作っていく。
            string dirPath = Path.GetDirectoryName(i_baseFilePath);
            string filename = Path.GetFileNameWithoutExtension(i_baseFilePath) + lPageNoText;
            string ext = Path.GetExtension(i_baseFilePath);

            // For base out\doc.jpg and page 3 of 12 this gives out\doc_03.jpg.
            string filePath = Path.Combine(dirPath, filename) + ext;

            // 既存ファイルと重複するかチェック
            if (File.Exists(filePath))
            {
                bool isGetUniqPath = false;

                // Tries " (2)", " (3)" and so on after the page-suffixed name, e.g. doc_03
                // (2).jpg, and stops at the first name that does not exist; cancellation is
                // checked on each try because the search can be long.
                for (uint renbanCnt = 2; renbanCnt <= uint.MaxValue; renbanCnt++)
                {
                    // 中断確認
                    CancelToken.ThrowIfCancellationRequested();

                    // ファイル名と通番で重複しないファイルを探す
                    // nn_01 (2).jpgのような形式
                    filePath = Path.Combine(dirPath, filename);

                    filePath = filePath + string.Format(CultureInfo.CurrentCulture, " ({0})", renbanCnt) + ext;

                    // 重複していない場合はそのパスを使用する
                    if (!File.Exists(filePath))
                    {
                        isGetUniqPath = true;
                        break;
                    }
                }

                // ファイル名を作成できなかった場合
                if (!isGetUniqPath)
                {
                    throw new InvalidOperationException("Jpegファイル名を作成出来なかった");
                }
            }
            // The existence check and the later CreateNew open are separate steps, so a file that
            // appears in between makes createJpegFile throw rather than overwrite it.
            return filePath;
        }

        /// <summary>
        /// Jpegファイルを作成する。
        /// </summary>
        /// <param name="i_filePath">作成するパス</param>
        /// <param name="i_pdfDocument">変換元PDFのドキュメント</param>
        /// <param name="i_pageIndex">ページ番号(0から)</param>
        private void createJpegFile(
            string i_filePath,
            IDtPdfAccessor i_pdfDocument,
            int i_pageIndex)
        {
            string methodName = "CDtJpegCreator.createJpegFile";
            // Set by the catch to ask the finally to remove the partly written file, after the
            // color mode has been restored.
            bool isDeleted = false;
            // Becomes true only once the output file has been created, so a failure while opening
            // it, for example because it already exists, never deletes a file this method did not
            // create.
            bool isOutputFile = false;

            // 条件が異なる場合があるため、色形式の設定は元に戻しておく
            ColorMoode orgColor = this.ColorFormat;
            // ColorFormat was saved first because AutoColor is replaced by the mode resolved for
            // this page; the finally restores it, otherwise the next page would skip auto
            // detection.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_filePath,
                    i_pdfDocument,
                    i_pageIndex);

                // 自動判別の場合はページごとに色を調べる
                if (this.ColorFormat == ColorMoode.AutoColor)
                {
                    // When annotations are not drawn they are also left out of the color decision,
                    // so a colored annotation on a gray page does not force color output.
                    IwControlFlags flags = 0;
                    if (!this.IsAnnotationDrawing)
                    {
                        // IsAnnotationDrawingがfalseの場合は注釈の色無視する
                        flags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
                    }
                    // ページの色を判定する
                    switch (i_pdfDocument.GetColorType(i_pageIndex, flags))
                    {
                        // Grayscale and black-and-white pages are written as grayscale; color
                        // pages and any other result fall back to color.
                        case IwColorType.ColorTypeGrayscale:
                        case IwColorType.ColorTypeBlackAndWhite:
                            this.ColorFormat = ColorMoode.GrayScale;
                            break;
                        case IwColorType.ColorTypeColor:
                        default:
                            this.ColorFormat = ColorMoode.Color;
                            break;
                    }
                }

                CDtBitmapCreator createor = new CDtBitmapCreator();
                // By this point ColorFormat is Color or GrayScale, which is why
                // convertToBitmapCreatorColorMode can reject AutoColor.
                createor.ColorFormat = convertToBitmapCreatorColorMode(this.ColorFormat);
                createor.DpiX = this.DpiX;
                createor.DpiY = this.DpiY;
                createor.IsAnnotationDrawing = this.IsAnnotationDrawing;

                // The page is rendered and turned into a frame in memory first, so the output file
                // is opened only after rendering succeeded.
                using (MemoryStream bitmapStream = createor.DrawPdfPage(i_pdfDocument, i_pageIndex))
                {
                    BitmapFrame jpegTmpFrame = createor.CreateBitmapFrame(bitmapStream);

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(jpegTmpFrame);
                    encoder.QualityLevel = this.QualityLevel;
                    // CreateNew throws if the file already exists and never overwrites; a missing
                    // parent folder also throws here.
                    using (FileStream fs = new FileStream(
                        i_filePath, FileMode.CreateNew, FileAccess.Write))
                    {
                        isOutputFile = true;

                        //フォルダーが作成されていない場合は、例外
                        encoder.Save(fs);
                    }
                }

            }
            catch (Exception)
            {
                // ファイルを作成済みの場合は削除する
                if (isOutputFile)
                {
                    isDeleted = true;
                }

                throw;
            }
            finally
            {
                // 条件が異なる場合があるため復元
                if (orgColor != this.ColorFormat)
                {
                    this.ColorFormat = orgColor;
                }

                if (isDeleted)
                {
                    // 削除する
                    try
                    {
                        // Deletion is best effort: an IOException is ignored so that the exception
                        // rethrown by the catch still reaches the caller.
                        File.Delete(i_filePath);
                    }
                    catch (IOException)
                    {
                        // 削除失敗は無視する
                    }
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// CDtJpegCreatorのカラーモードからCDtBitmapCreatorのカラーモードへ変換する
        /// </summary>
        /// <param name="i_jpegColorMode">CDtJpegCreatorのカラーモード</param>
        /// <returns>CDtBitmapCreatorのカラーモード</returns>
        private static CDtBitmapCreator.ColorMode convertToBitmapCreatorColorMode(ColorMoode i_jpegColorMode)
        {
            string methodName = "CDtJpegCreator.convertToBitmapCreatorColorMode";
            CDtBitmapCreator.ColorMode ret = CDtBitmapCreator.ColorMode.Color;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    methodName,
                    "Argument1 = {0}",
                    i_jpegColorMode);

                // AutoColor reaches the default branch and throws; createJpegFile resolves it
                // before calling, so only Color and GrayScale are expected here.
                switch (i_jpegColorMode)
                {
                    case ColorMoode.Color:
                        ret = CDtBitmapCreator.ColorMode.Color;
                        break;
                    case ColorMoode.GrayScale:
                        ret = CDtBitmapCreator.ColorMode.GrayScale;
                        break;
                    default:
                        throw new ArgumentException(
                             "ColorMode指定が不正です", nameof(i_jpegColorMode));
                }

            }
            catch (Exception e)
            {
                // エラーログ
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion

        #region 内部処理

        /// <summary>外からの指定を確認する</summary>
        private void checkProperty()
        {
            string methodName = "CDtJpegCreator.checkProperty";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName);

                // 解像度が小さすぎる場合
                if (this.DpiX < 1.0 || this.DpiY < 1.0)
                {
                    // A resolution below 1 dpi in either direction, including 0 and negative
                    // values, rejects the whole call before the mutex is taken or any file is
                    // written.
                    throw new InvalidOperationException("解像度が不正です");
                }
            }
            catch (Exception e)
            {
                // エラーログ
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }
        #endregion

        /// <summary>
        /// Jpegの色形式
        /// </summary>
        public enum ColorMoode
        {
            /// <summary>カラー</summary>
            Color,
            /// <summary>モノクロ</summary>
            GrayScale,
            /// <summary>自動判別</summary>
            AutoColor,
        }
    }
}
