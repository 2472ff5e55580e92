/*
 * Opens a DMI image file through CDtDMImage, reads its page XML and optional annotation XML, and
 * turns single pages into WPF BitmapSource images or temporary TIFF files. The per-page arrays
 * (resolution, pixels per meter, font ratios, extracted file paths) are sized to the page count in
 * the constructor, filled lazily by getFilePath and getPageRasterImage, and read later by
 * GetDMAnnotationList and GetPageImage, so annotation coordinates for a page come from values
 * cached when that page's image was loaded by the same instance. GetPageImage loads the page,
 * optionally rotates it, applies ImageScale, overlays annotation elements built by annotateOnImage
 * on a Canvas and renders the canvas into a frozen RenderTargetBitmap. ImageScale is chosen once,
 * from the first resized page above 96 dpi, and then applied to every later page. Dispose closes
 * the DMImage and deletes the page files extracted into the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.DMImageTK;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.ImageProcessing;
using Leadtools.Windows.Media;

namespace Selnevel.elroVo.Common.DMImageLib
{
    /// <summary>
    /// DMイメージライブラリクラス
    /// </summary>
    public class CDtDMImageLib : IDisposable
    {
        /// <summary>
        /// IWLog4net設定ファイルのモジュールのID画像ビューワ用
        /// </summary>
        public const string MODULE_ID_IMAGE_VIEWER = "DMI";

        /// <summary>
        /// テンポラリフォルダ名
        /// </summary>
        private const string TEMP_FOLDER_NAME = "DMConv";

        /// <summary>
        /// メモリ不足のリターンコード
        /// </summary>
        private const int ERROR_MEMORY_ALLOCATION_FAILED = 6;

        /// <summary>
        /// イメージファイル拡張子
        /// </summary>
        private const string IMAGE_FILE_EXTENSION = ".tiff";

        /// <summary>
        /// リサイズの閾値
        /// </summary>
        private const double RESIZE_THRESHOLD_DPI = 96;

        /// <summary>
        /// DMI画像ファイルパス
        /// </summary>
        private string m_path;

        /// <summary>
        /// DMImageTKクラスインスンスを参照
        /// </summary>
        private CDtDMImage m_dmImage;

        /// <summary>
        /// ページ情報XMLドキュメント
        /// </summary>
        private XmlDocument m_xmlPageInfo;

        /// <summary>
        /// アノテーション情報XMLドキュメント
        /// </summary>
        private XmlDocument m_xmlAnnotationInfo;

        /// <summary>
        /// 1mあたりのpixel数Xソース
        /// </summary>
        private double[] m_pixelsPerMeterX;

        /// <summary>
        /// 1mあたりのpixel数Yソース
        /// </summary>
        private double[] m_pixelsPerMeterY;

        /// <summary>
        /// DpiXソース
        /// </summary>
        private double[] m_dpiX;

        /// <summary>
        /// DpiYソース
        /// </summary>
        private double[] m_dpiY;

        /// <summary>
        /// フォントサイズの縮尺比率
        /// </summary>
        private double[] m_fontSizeRatios;

        /// <summary>
        /// イメージファイルパス
        /// </summary>
        private string[] m_imageFilePaths;

        /// <summary>
        /// Process-wide flag for the LeadTools license call; it turns true only after the call
        /// returns without throwing, so a failed attempt is retried by the next constructed
        /// instance.
        /// </summary>
        private static bool s_isSetLeadToolsLicense;

        /// <summary>
        /// LeadTools license setting
        /// </summary>
        private static void SetLeadToolsLicense()
        {
            // Any failure is logged and swallowed, so construction goes on and later LeadTools
            // calls run without a license having been applied.
            try
            {
                // The check and the set are separate steps on a static field, so the license call
                // is skipped only once an earlier call has completed.
                if (!s_isSetLeadToolsLicense)
                {
                    // ライセンスファイルは実行ファイルと同じフォルダに配置する
                    RasterSupport.SetLicense(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "LEAD175ImgPro.lic"), "YOUR_LEADTOOLS_DEVELOPER_KEY");
                    // Set only after SetLicense returns; if it throws, control jumps to the catch
                    // and the flag stays false.
                    s_isSetLeadToolsLicense = true;
                }
            }
            catch (System.Exception ex)
            {
                // Both the message and the exception go to the image viewer logger; nothing is
                // rethrown to the constructor.
                CIwLogManager.GetLogger(MODULE_ID_IMAGE_VIEWER).LogError("Error at SetLeadToolsLicense");
                CIwLogManager.GetLogger(MODULE_ID_IMAGE_VIEWER).LogErrorException(ex);
            }
        }

        #region プロパティ

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger(MODULE_ID_IMAGE_VIEWER);

        /// <summary>
        /// 削除用のイメージファイルパス
        /// </summary>
        private List<string> m_imageFilePathsForDelete = new List<string>();

        /// <summary>
        /// イメージ倍率
        /// </summary>
        public double ImageScale = 1.0;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtDMImageLib()
        {
        }

        /// <summary>
        /// プロパティ付きコンストラクタ
        /// </summary>
        /// <param name="i_filePath">DMI画像ファイルのパス</param>
        public CDtDMImageLib(string i_filePath)
        {
            // The order matters: the license is applied before any LeadTools use, the file is
            // opened before the page XML is extracted, and the per-page arrays can only be sized
            // once the page XML is present.
            try
            {
                // Start and end logging bracket the body; the finally block logs the end even when
                // opening or extraction throws.
                CDtDMImageLibDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);

                //---------------------------------
                // LeadToolsライセンスチェック
                //---------------------------------
                SetLeadToolsLicense();

                // DMI画像ファイルのパスを保存
                m_path = i_filePath;

                // DMImageのインスタンスを生成
                m_dmImage = new CDtDMImage();

                // 指定したファイルを開く
                m_dmImage.Open(m_path);

                // 画像XMLドキュメントを取得
                m_xmlPageInfo = m_dmImage.ExtractXmlImage();
                // The Annotation attribute of the first Image element is compared as exact,
                // case-sensitive text, so only "True" loads the annotation XML; any other value
                // leaves m_xmlAnnotationInfo null and GetPageImage then skips drawing annotations.
                if (m_xmlPageInfo.GetElementsByTagName("Image")[0].Attributes["Annotation"].Value == "True")
                {
                    //アノテーションXMLドキュメントを取得
                    m_xmlAnnotationInfo = m_dmImage.ExtractXmlAnnotation();
                }
                else
                {
                    // A null annotation document is the signal checked by GetPageImage and
                    // GetDMAnnotationList to treat the file as having no annotations.
                    m_xmlAnnotationInfo = null;
                }

                // Every per-page array has one entry per Page element and is indexed by zero-based
                // page number, while DMImage calls take the page number plus one; entries stay
                // zero until getPageRasterImage or GetPageSize fills them.
                m_pixelsPerMeterX = new double[GetFilePageCount()];
                m_pixelsPerMeterY = new double[GetFilePageCount()];
                m_dpiX = new double[GetFilePageCount()];
                m_dpiY = new double[GetFilePageCount()];

                // ドキュメントサイズが変更されている場合はフォントを調整する
                m_fontSizeRatios = new double[GetFilePageCount()];

                // A null entry means the page has not been extracted yet; getFilePath fills it on
                // first use and reuses the file afterwards.
                m_imageFilePaths = new string[GetFilePageCount()];
            }
            finally
            {
                // Runs whether or not the constructor body threw, so every start log has a
                // matching end log.
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region DM画像操作

        /// <summary>
        /// オブジェクト破棄
        /// </summary>
        public void Dispose()
        {
            // Explicit disposal runs the cleanup with disposing set to true, which closes the
            // DMImage and deletes the extracted page files.
            Dispose(true);
            // Tells the garbage collector that cleanup is done so no finalizer pass is needed for
            // this instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ページ数を取得
        /// </summary>
        /// <returns>ページ数</returns>
        public int GetFilePageCount()
        {
            // Counts every Page element anywhere in the page XML; this count sizes all per-page
            // arrays in the constructor.
            return m_xmlPageInfo.GetElementsByTagName("Page").Count;
        }

        /// <summary>
        /// ページに設定されている回転角度を取得する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>回転角度</returns>
        public double GetPageRotation(int i_pageNum)
        {
            // Reads the Rotation attribute of the zero-based page and parses it with the current
            // culture; for example "90" gives 90, which later callers test with % 180 to decide
            // whether width and height swap.
            return double.Parse(m_xmlPageInfo.GetElementsByTagName("Page")[i_pageNum].Attributes["Rotation"].Value);
        }

        /// <summary>
        /// ページの画像ファイルを取得
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>画像ファイルパス</returns>
        public string GetPageImageFile(int i_pageNum)
        {
            // 戻り値
            string result = string.Empty;

            // Held outside the try so the finally block can dispose the raster image on every
            // path, including the early copy return.
            RasterImage image = null;
            try
            {
                CDtDMImageLibDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pageNum);

                // Passing false means no new ImageScale is chosen here, but a scale already set by
                // an earlier GetPageImage call is still applied, so the saved file can be the
                // resized image.
                image = getPageRasterImage(i_pageNum, false);
                CollectGarbageCollection();

                // file pathを作る時点で消すことはしません。
                result = getRandomFilePath(getTempPath(), IMAGE_FILE_EXTENSION);

                using (var codec = new RasterCodecs())
                {
                    // image bitをtiffに保存する場合は32->24変換
                    var bitsPerPixel = getAvailableBppForSaveTiff(image);

                    // For images of these original formats below 24 bpp, the already extracted
                    // page file is copied unchanged instead of re-encoding the loaded image.
                    if (image.OriginalFormat == (RasterImageFormat)96 ||
                        image.OriginalFormat == (RasterImageFormat)98 ||
                        image.OriginalFormat == (RasterImageFormat)101 ||
                        image.OriginalFormat == (RasterImageFormat)98 ||
                        image.OriginalFormat == (RasterImageFormat)97 ||
                        image.OriginalFormat == (RasterImageFormat)177 ||
                        image.OriginalFormat == (RasterImageFormat)315)
                    {
                        if(image.BitsPerPixel < 24)
                        {
                            // m_imageFilePaths for this page was filled by getFilePath during
                            // getPageRasterImage above, so it holds the extracted source file at
                            // this point.
                            File.Copy(m_imageFilePaths[i_pageNum], result);
                            return result;
                        }
                    }

                    // Every other case writes an LZW-compressed TIFF at the depth chosen above.
                    codec.Save(image, result, RasterImageFormat.TifLzw, bitsPerPixel);
                }

                return result;
            }
            catch (RasterException ex)
            {
                // LeadTools memory errors become OutOfMemoryException so callers handle a single
                // exception type for both libraries; other raster errors are rethrown as they are.
                if (ex.Code == RasterExceptionCode.NoMemory)
                {
                    throw new OutOfMemoryException("LeadTools でメモリ不足エラー", ex);
                }
                throw;
            }
            catch (CIwException ex)
            {
                // A DMImageTK return code of 6 is mapped to OutOfMemoryException in the same way;
                // other codes are rethrown.
                if (ex._ReturnCode == ERROR_MEMORY_ALLOCATION_FAILED)
                {
                    throw new OutOfMemoryException("DMImageTK でメモリ不足エラー", ex);
                }
                throw;
            }
            finally
            {
                // Releases the raster image whether the file was saved, copied or an exception was
                // thrown.
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }

                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", result);
            }
        }

        /// <summary>
        /// ページの画像を取得する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>ページの画像</returns>
        public BitmapSource GetPageImage(int i_pageNum, bool i_isAnnotate, bool i_isRotate)
        {
            // Held outside the try so the finally block can log the rendered bitmap, which stays
            // null when an exception occurs before rendering.
            RenderTargetBitmap destImage = null;
            try
            {
                CDtDMImageLibDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNum, i_isAnnotate, i_isRotate);
                // The page comes back already resized by ImageScale, and this call also refreshes
                // the cached resolution and pixels-per-meter values for the page that the scaling
                // and annotation steps below read.
                var result = getPageBitmapSource(i_pageNum);

                // ページの回転角度を取得
                double rotation = GetPageRotation(i_pageNum);

                // アノテーションがなく、回転なしの場合はそのまま返す。
                if (i_isAnnotate == false)
                {
                    // false = no rotate
                    if (i_isRotate == false || rotation == 0)
                    {
                        // Fast path: with no annotations and no rotation to apply, the loaded
                        // bitmap is returned as is, without the canvas rendering or the ImageScale
                        // transform below.
                        return result;
                    }
                }

                // 親となるキャンバスを生成
                var pageScaleCanvas = new Canvas();
                // Two canvases: pageScaleCanvas is the outer element that is rendered and holds
                // the page image, while pageCanvas sits on top of it, holds the annotation
                // elements and receives the scale transform.
                var pageCanvas = new Canvas();

                // 画像の大きさに合わせる
                pageCanvas.Width = result.PixelWidth;
                // The canvases are sized in source pixels, whereas the Image below is sized in
                // device-independent units from the bitmap's Width and Height.
                pageCanvas.Height = result.PixelHeight;

                var resultImage = new Image();
                // Fill stretches the bitmap to exactly the Width and Height set below, which also
                // holds when those values are swapped for a rotated page.
                resultImage.Stretch = Stretch.Fill;
                resultImage.Width = result.Width;
                resultImage.Height = result.Height;
                // High-quality scaling is applied to the page image when it is drawn at a size
                // different from its pixel size.
                RenderOptions.SetBitmapScalingMode(resultImage, BitmapScalingMode.HighQuality);

                // Rotations of 90 or 270 degrees swap width and height; for example a 1000 x 800
                // pixel page rotated by 90 gets a canvas of 800 x 1000.
                if (i_isRotate && rotation % 180 != 0)
                {
                    // 画像の大きさに合わせる
                    pageCanvas.Width = result.PixelHeight;
                    pageCanvas.Height = result.PixelWidth;
                    resultImage.Width = result.Height;
                    resultImage.Height = result.Width;
                }

                // スケール済み親キャンバス
                pageScaleCanvas.Width = pageCanvas.Width;
                // The outer canvas takes the final, possibly swapped, size so Measure and Arrange
                // below lay it out at exactly that size.
                pageScaleCanvas.Height = pageCanvas.Height;

                // レンダリング用の画像オブジェクトを生成
                CollectGarbageCollection();
                // The target bitmap has the canvas size in pixels and the source resolution, so an
                // image laid out in device-independent units maps back to source pixels; for
                // example 1000 pixels at 200 dpi are 480 units wide and render to 1000 pixels
                // again.
                destImage = new RenderTargetBitmap((int)pageCanvas.Width, (int)pageCanvas.Height, result.DpiX, result.DpiY, PixelFormats.Default);

                // Rotate
                if (!i_isRotate || rotation == 0)
                {
                    // Clearing the local reference leaves the Image as the only holder of the
                    // bitmap before the next forced collection.
                    resultImage.Source = result;
                    result = null;
                }
                else
                {
                    // The rotation is applied to the bitmap itself through TransformedBitmap, so
                    // the Image shows already rotated pixels and no layout transform is needed.
                    var transformedBitmap = new TransformedBitmap();
                    transformedBitmap.BeginInit();
                    transformedBitmap.Source = result;
                    var rotateTransform = new RotateTransform(rotation);
                    transformedBitmap.Transform = rotateTransform;
                    transformedBitmap.EndInit();

                    resultImage.Source = transformedBitmap;
                    result = null;
                    transformedBitmap = null;
                }

                // A forced collection runs before the annotation elements are built, to reclaim
                // the intermediate bitmaps released above.
                CollectGarbageCollection();

                // 親キャンバス内に画像用のImageを配置
                pageScaleCanvas.Children.Add(resultImage);

                // ScaleImage
                if (ImageScale != 1.0)
                {
                    var scale = new ScaleTransform();
                    // The factor combines ImageScale with the ratio of source resolution to
                    // rendered resolution; for example ImageScale 0.32 from a 300 dpi source
                    // rendered at 96 dpi gives 0.32 × 300 / 96 = 1.0.
                    scale.ScaleX = ImageScale * m_dpiX[i_pageNum] / destImage.DpiX;
                    scale.ScaleY = ImageScale * m_dpiY[i_pageNum] / destImage.DpiY;

                    // レンダリング後に拡大を反映する
                    pageCanvas.RenderTransform = scale;

                    // 座標系も調整する
                    m_pixelsPerMeterX[i_pageNum] = m_pixelsPerMeterX[i_pageNum] * m_dpiX[i_pageNum] / destImage.DpiX;
                    m_pixelsPerMeterY[i_pageNum] = m_pixelsPerMeterY[i_pageNum] * m_dpiY[i_pageNum] / destImage.DpiY;
                }

                // アノテーションの設定
                if (i_isAnnotate && m_xmlAnnotationInfo != null)
                {
                    // The annotation list is built from the per-page values cached and adjusted
                    // above, so it has to be created after the page was loaded in this call.
                    List<CDtDMAnnotation> annotationList = GetDMAnnotationList(i_pageNum);
                    // Each annotation becomes a WPF element added to pageCanvas, so it sits above
                    // the page image and follows the same scale transform.
                    annotateOnImage(ref pageCanvas, annotationList);
                    annotationList.Clear();
                    annotationList = null;
                }

                CollectGarbageCollection();

                // The MeasureOveride returns the desired size, but it doesn't necessarily end up with your control
                // being this size. The actual size depends on how the control gets arranged by the container(s).
                // FrameworkElement.Measure(), and this includes then Bitmapsource rendering by cotrol,
                // is the trigger for MeasureOverride().
                pageScaleCanvas.Children.Add(pageCanvas);
                // The canvases belong to no window, so Measure, Arrange and UpdateLayout have to
                // be called by hand; without them the elements have no size and the rendered
                // bitmap would be empty.
                pageScaleCanvas.Measure(new System.Windows.Size(pageScaleCanvas.Width, pageScaleCanvas.Height));

                // Arrange is where you set size of the control(s) in the Arrange()
                // FrameworkElement.Arrange()
                pageScaleCanvas.Arrange(new System.Windows.Rect(0, 0, pageScaleCanvas.Width, pageScaleCanvas.Height));
                pageScaleCanvas.UpdateLayout();

                // Renders a visual object into a RenderTargetBitmap.
                destImage.Render(pageScaleCanvas);
                // Freezing makes the rendered bitmap immutable, so it can be handed to other
                // threads and is not tied to the elements used to draw it.
                destImage.Freeze();

                // Detaching the children and clearing the image source breaks the links from the
                // visual tree to the bitmaps before the forced collection.
                pageCanvas.Children.Clear();
                pageCanvas = null;
                pageScaleCanvas.Children.Clear();
                pageScaleCanvas = null;
                resultImage.Source = null;
                resultImage = null;

                CollectGarbageCollection();
                // Lets the dispatcher process queued work at Background priority and above before
                // the bitmap is returned.
                DoEvents();

                return destImage;
            }
            catch (RasterException ex)
            {
                // Same memory mapping as in GetPageImageFile: LeadTools out-of-memory becomes
                // OutOfMemoryException, everything else is rethrown.
                if (ex.Code == RasterExceptionCode.NoMemory)
                {
                    throw new OutOfMemoryException("LeadTools でメモリ不足エラー", ex);
                }
                throw;
            }
            catch (CIwException ex)
            {
                // DMImageTK return code 6 is reported as OutOfMemoryException; other codes pass
                // through unchanged.
                if (ex._ReturnCode == ERROR_MEMORY_ALLOCATION_FAILED)
                {
                    throw new OutOfMemoryException("DMImageTK でメモリ不足エラー", ex);
                }
                throw;
            }
            finally
            {
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Return = {0} : Result1 = {1}", destImage);
            }
        }

        /// <summary>
        /// ページのアノテーションリストを取得
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>アノテーションリスト</returns>
        public List<CDtDMAnnotation> GetDMAnnotationList(int i_pageNum)
        {
            // リスト
            List<CDtDMAnnotation> annotationList = new List<CDtDMAnnotation>();

            try
            {
                CDtDMImageLibDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_pageNum);

                // スタンプ番号を取得
                int bitmapIndex = 1;

                // Without annotation XML an empty list is returned.
                if (m_xmlAnnotationInfo != null)
                {
                    XmlNodeList pageNodeList = m_xmlAnnotationInfo.GetElementsByTagName("Page");
                    if (pageNodeList != null && pageNodeList[i_pageNum].ChildNodes.Count > 0)
                    {
                        foreach (XmlNode annoNode in pageNodeList[i_pageNum].ChildNodes)
                        {
                            // Only child elements named Annotation are parsed; any other child
                            // node of the Page element is skipped.
                            if (annoNode.Name == "Annotation")
                            {
                                //-------------------------
                                // アノテーションXML解析
                                //-------------------------
                                CDtDMAnnotation tempAnno = CDtAnnotationParser.GetDMAnnotation(annoNode, m_pixelsPerMeterX[i_pageNum],
                                                                                                m_pixelsPerMeterY[i_pageNum], m_dpiX[i_pageNum],
                                                                                                m_dpiY[i_pageNum], m_fontSizeRatios[i_pageNum]);
                                if (tempAnno.Kind == DtDMAnnotationKinds.BitmapStamp)
                                {
                                    // The stamp is looked up with the one-based page number and
                                    // the running stamp index.
                                    using (MemoryStream stampImageStream = m_dmImage.ExtractPageStamp(i_pageNum + 1, bitmapIndex))
                                    {
                                        using (var codec = new RasterCodecs())
                                        {
                                            var rasterImage = codec.Load(stampImageStream);

                                            //-------------------------
                                            // スタンプ画像を変換
                                            //-------------------------
                                            BitmapSource imageSource = null;
                                            // The LeadTools image is turned into a WPF
                                            // BitmapSource and frozen so it can be shared with the
                                            // Image built later by getDMBitmapStampAnnotation.
                                            imageSource = RasterImageConverter.ConvertToSource(rasterImage, ConvertToSourceOptions.None) as BitmapSource;
                                            imageSource.Freeze();

                                            tempAnno.BitmapStamp = imageSource;
                                        }
                                    }

                                    // Advanced only after a bitmap stamp, so text and shape
                                    // annotations do not shift the stamp numbering.
                                    bitmapIndex++;
                                }

                                annotationList.Add(tempAnno);
                            }
                        }
                    }
                }

                return annotationList;
            }
            finally
            {
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Return = {0} : Result1 = {1}", annotationList);
            }
        }

        /// <summary>
        /// ページサイズを取得
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>ページサイズ</returns>
        public Size GetPageSize(int i_pageNum)
        {
            // Declared outside the try so the end log in the finally block can report it.
            Size result = new Size();

            try
            {
                CDtDMImageLibDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pageNum);

                Size temp = new Size();

                // ファイルパスを取得
                string tempPath = getFilePath(i_pageNum);

                // Only the header information is read, with no pixel data loaded.
                using (var codec = new RasterCodecs())
                {
                    using (var info = codec.GetInformation(tempPath, false))
                    {
                        // ページサイズを取得しスケーリングする
                        temp.Width = (double)info.Width * RESIZE_THRESHOLD_DPI / info.XResolution;
                        temp.Height = (double)info.Height * RESIZE_THRESHOLD_DPI / info.YResolution;

                        // DpiX
                        m_dpiX[i_pageNum] = info.XResolution;
                    }
                }

                // 回転角度を取得(System.DoubleのEpsilon（倍精度浮動小数点数の誤差の限界値）を使用ぜずに計算)
                if (GetPageRotation(i_pageNum) % 180 != 0)
                {
                    // With a 90 or 270 degree rotation the displayed width is the stored height
                    // and the displayed height is the stored width.
                    result.Width = temp.Height;
                    result.Height = temp.Width;
                }
                else
                {
                    result.Width = temp.Width;
                    result.Height = temp.Height;
                }

                return result;
            }
            catch (CIwException ex)
            {
                // Only DMImageTK errors are mapped here; they can come from the page extraction
                // done in getFilePath.
                if (ex._ReturnCode == ERROR_MEMORY_ALLOCATION_FAILED)
                {
                    throw new OutOfMemoryException("DMImageTK でメモリ不足エラー", ex);
                }
                throw;
            }
            finally
            {
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Return = {0} : Result1 = {1}", result);
            }
        }

        /// <summary>
        /// ページ画像のDPIを取得
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>画像のDPI</returns>
        public double GetDPI(int i_pageNum)
        {
            // A page number beyond the array or a resolution not cached yet (still zero) falls
            // back to 96; GetPageSize or a page load fills the cached value.
            if (i_pageNum < m_dpiX.Length)
            {
                if (m_dpiX[i_pageNum] > 0)
                {
                    return m_dpiX[i_pageNum];
                }
            }
            return RESIZE_THRESHOLD_DPI;
        }
        #endregion

        #region DM画像操作 プライベートメソッド

        /// <summary>
        /// オブジェクト破棄
        /// </summary>
        /// <param name="disposing">trueで明示的な破棄</param>
        private void Dispose(bool disposing)
        {
            // With disposing false nothing is released; all cleanup happens on the explicit path.
            if (disposing)
            {
                // Close comes before Dispose, and the field is cleared so a second Dispose call
                // skips this block.
                if (m_dmImage != null)
                {
                    // 閉じる
                    m_dmImage.Close();

                    // オブジェクトを破棄
                    m_dmImage.Dispose();
                    m_dmImage = null;
                }

                // 作成したテンポラリファイル削除
                if (m_imageFilePathsForDelete != null)
                {
                    // Deletes each page file extracted by getFilePath; empty entries and files
                    // already gone are skipped, and files created by GetPageImageFile are not in
                    // this list.
                    foreach (string imageFilePath in m_imageFilePathsForDelete)
                    {
                        if (!string.IsNullOrEmpty(imageFilePath))
                        {
                            if (File.Exists(imageFilePath))
                            {
                                File.Delete(imageFilePath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the page's XML element has no biXPelsPerMeter attribute and false when
        /// it has one, or false when no page XML is loaded; getPageRasterImage uses the result to
        /// pick the resolution of a resized image.
        /// </summary>
        private bool getHasDpiInImage(int i_pageNum)
        {
            if (m_xmlPageInfo == null) return false;

            if (m_xmlPageInfo.GetElementsByTagName("Page")[i_pageNum].Attributes["biXPelsPerMeter"] != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// ファイルパスを返す。
        /// 注意：この関数はDispseしてはいけない
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>ページのイメージファイルパス</returns>
        private string getFilePath(int i_pageNum)
        {
            // 画像ファイルパス
            string imagePath = m_imageFilePaths[i_pageNum];
            // Each page is extracted at most once per instance; the DMImage call takes the
            // one-based page number and writes into the shared temporary folder.
            if (string.IsNullOrEmpty(imagePath))
            {
                // ページ番号から画像ファイルを取得
                imagePath = m_dmImage.ExtractPageImageToFile(i_pageNum + 1, getTempPath());
                m_imageFilePaths[i_pageNum] = imagePath;
                // Recording the path here is what lets Dispose delete the extracted file later.
                m_imageFilePathsForDelete.Add(imagePath);
            }

            return imagePath;
        }

        /// <summary>
        /// ページからBitmapImageに変換する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <returns>ページの画像</returns>
        private BitmapSource getPageBitmapSource(int i_pageNum)
        {
            RasterImage image = null;

            try
            {
                // Loading with resize enabled lets the first page above 96 dpi set ImageScale, and
                // refreshes the cached per-page values.
                image = getPageRasterImage(i_pageNum, true);
                CollectGarbageCollection();

                // 背景透過画像の場合、透過を使わないために32->24bpp変換する
                BitmapSource imageSource = null;
                // A 32 bpp image without transparency is copied into Bgr32, which ignores the
                // alpha byte, so an unused alpha channel does not make the page show through.
                if (image.BitsPerPixel == 32 && image.Transparent == false)
                {
                    BitmapSource bitmap32 = RasterImageConverter.ConvertToSource(image, ConvertToSourceOptions.None) as BitmapSource;
                    // Stride in bytes, rounded up to whole bytes; for example 1000 pixels at 32
                    // bits give (32000 + 7) / 8 = 4000.
                    var size = (bitmap32.PixelWidth * bitmap32.Format.BitsPerPixel + 7) / 8;
                    var data = new byte[size * bitmap32.PixelHeight];
                    // Copies the whole pixel buffer so BitmapSource.Create can build a new bitmap
                    // with the same size and resolution but the Bgr32 format.
                    bitmap32.CopyPixels(data, size, 0);
                    imageSource = BitmapSource.Create(bitmap32.PixelWidth, bitmap32.PixelHeight,
                                                        bitmap32.DpiX, bitmap32.DpiY, PixelFormats.Bgr32, null,
                                                        data, size);

                    bitmap32 = null;
                    data = null;
                    CollectGarbageCollection();
                }
                else
                {
                    imageSource = RasterImageConverter.ConvertToSource(image, ConvertToSourceOptions.None) as BitmapSource;
                }
                // Freezing lets the bitmap be used from other threads and by the canvas rendering
                // in GetPageImage.
                imageSource.Freeze();

                bool hasDpiInImage;
                // Same test as getHasDpiInImage: the flag is true when the page XML has no
                // biXPelsPerMeter attribute; here it is only written to the debug log.
                if (m_xmlPageInfo.GetElementsByTagName("Page")[i_pageNum].Attributes["biXPelsPerMeter"] != null)
                {
                    hasDpiInImage = false;
                }
                else
                {
                    hasDpiInImage = true;
                }

                // Debug
                CDtDMImageLibDefines.Logger.LogComment(15, "ImageInfo width={0}, height={1}, hasDpiInImage={2}, dpiX={3}, dpiY={4}, xppm={5}, yppm={6}, bpp={7}, hasTransparent={8}",
                                                        imageSource.Width, imageSource.Height, hasDpiInImage, m_dpiX[i_pageNum], m_dpiY[i_pageNum],
                                                        m_pixelsPerMeterX[i_pageNum], m_pixelsPerMeterY[i_pageNum], image.BitsPerPixel, image.Transparent);

                return imageSource;
            }
            finally
            {
                // The LeadTools image is disposed on every path; the returned BitmapSource is
                // independent of it.
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
            }
        }

        /// <summary>
        /// ページからLeadToolsのRasterImageに変換する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <param name="i_isResize">リサイズさせるフラグ</param>
        /// <returns>ページの画像</returns>
        private RasterImage getPageRasterImage(int i_pageNum, bool i_isResize)
        {
            RasterImage result = null;
            RasterImage main = null;

            // ファイルパスを取得
            string imagePath = getFilePath(i_pageNum);

            // A forced collection runs before loading the full page image into memory.
            CollectGarbageCollection();

            // どんなimageがくるのでLeadToolsを使って事前に確認して変換が必要か確認する。
            using (var codec = new RasterCodecs())
            {
                main = codec.Load(imagePath);
            }

            // The source resolution is cached on every load, before any resizing, so later scale
            // factors always compare against the original resolution.
            m_dpiX[i_pageNum] = main.XResolution;
            m_dpiY[i_pageNum] = main.YResolution;

            double thresholdDPI = RESIZE_THRESHOLD_DPI;

            // 最初だけImageScale計算
            if (ImageScale == 1.0 & i_isResize && main.XResolution > thresholdDPI)
            {
                ImageScale = thresholdDPI / main.XResolution;
            }

            // リサイズを行う場合
            if (ImageScale != 1.0)
            {
                // resize flag
                RasterSizeFlags flags = RasterSizeFlags.None;
                // Images of 8 bpp or less are converted in place to 24 bpp and resized with
                // resampling; deeper images keep their depth and use no flags.
                if (main.BitsPerPixel <= 8)
                {
                    // Resize前に24bppに変換
                    ColorResolutionCommand colorRes = new ColorResolutionCommand();
                    colorRes.BitsPerPixel = 24;
                    colorRes.Run(main);

                    // flag setting
                    flags = RasterSizeFlags.Resample;
                }

                // リサイズ後のサイズ計算（小数を切り捨て）
                int width = (int)(main.Width * ImageScale);
                // Sizes are truncated; for example 2480 × 0.32 = 793.6 becomes 793.
                int height = (int)(main.Height * ImageScale);

                // new image
                RasterImage newImage = new RasterImage(
                    RasterMemoryFlags.Conventional,
                    width,
                    height,
                    main.BitsPerPixel,
                    main.Order,
                    main.ViewPerspective,
                    main.GetPalette(),
                    IntPtr.Zero, 0);

                try
                {
                    // Resize
                    RasterImageResize resize = new RasterImageResize();
                    resize.Start(
                        main,
                        width,
                        height,
                        main.BitsPerPixel,
                        main.Order,
                        main.DitheringMethod,
                        flags,
                        main.GetPalette());

                    // Buffer for one scan line of the target image; the loop pulls each resized
                    // row from the resize engine and writes it into the new image.
                    byte[] streamTemp = new byte[newImage.BytesPerLine];

                    for (int i = 0; i < newImage.Height; i++)
                    {
                        resize.ResizeBuffer(i, 0, streamTemp, 0, newImage.BytesPerLine);
                        newImage.SetRow(i, streamTemp, 0, newImage.BytesPerLine);
                    }

                    // Stop ends the row-by-row resize session started above.
                    resize.Stop();
                }
                finally
                {
                    // The full-size source is released whether or not resizing succeeded; from
                    // here on only newImage holds the page.
                    main.Dispose();
                    main = null;
                }

                // 解像度を設定
                if (getHasDpiInImage(i_pageNum))
                {
                    // Without biXPelsPerMeter in the page XML, the horizontal resolution is capped
                    // at 96 and the vertical one keeps the source aspect; for example 300 x 600
                    // dpi becomes 96 x 192.
                    newImage.XResolution = (int)Math.Min(thresholdDPI, m_dpiX[i_pageNum]);
                    newImage.YResolution = (int)(m_dpiY[i_pageNum] * newImage.XResolution / m_dpiX[i_pageNum]);
                }
                else
                {
                    // With biXPelsPerMeter in the page XML, the resized image keeps the source
                    // resolution.
                    newImage.XResolution = (int)m_dpiX[i_pageNum];
                    newImage.YResolution = (int)m_dpiY[i_pageNum];
                }

                result = newImage;
            }
            else
            {
                result = main;
            }

            // A forced collection reclaims the released source image before the DIB conversion
            // below.
            CollectGarbageCollection();

            // 座標系変換
            XmlNodeList pageNodeList = m_xmlPageInfo.GetElementsByTagName("Page");
            // Without biXPelsPerMeter in the page XML, the values are read from the header of a
            // DIB made from the current image; otherwise they come from the XML.
            if (pageNodeList[i_pageNum].Attributes["biXPelsPerMeter"] == null)
            {
                IntPtr hDib;

                var objDIB = result.ToDib(RasterConvertToDibType.BitmapInfoHeader);
                hDib = objDIB;

                // A zero handle means the DIB could not be created and is reported as an
                // out-of-memory condition.
                if (hDib == IntPtr.Zero)
                {
                    throw new System.OutOfMemoryException(@"LeadTools の ChangeToDib でメモリ不足エラー");
                }

                int memorySize = (int)NativeMethods.GlobalSize(hDib);

                // Get Header
                NativeMethods.BITMAPFILEHEADER buffFileHeader = new NativeMethods.BITMAPFILEHEADER();
                buffFileHeader.bfType = 0x4d42;
                buffFileHeader.bfSize = (uint)(Marshal.SizeOf(typeof(NativeMethods.BITMAPFILEHEADER)) + memorySize);
                buffFileHeader.bfReserved1 = 0;
                buffFileHeader.bfReserved2 = 0;

                // Get Meter
                IntPtr lpDibPtr = NativeMethods.GlobalLock(hDib);
                NativeMethods.BITMAPINFOHEADER buffInfoHeader = new NativeMethods.BITMAPINFOHEADER();
                // GlobalLock gives a pointer to the start of the DIB, where the BITMAPINFOHEADER
                // lies, so the header can be copied into a managed structure.
                Marshal.PtrToStructure(lpDibPtr, buffInfoHeader);

                // write for caching
                m_pixelsPerMeterX[i_pageNum] = buffInfoHeader.biXPelsPerMeter;
                m_pixelsPerMeterY[i_pageNum] = buffInfoHeader.biYPelsPerMeter;

                // 実体パートのポインタを余分に持ってるのでhDib pointer unlock should be done.
                NativeMethods.GlobalUnlock(hDib);

                NativeMethods.GlobalFree(hDib);

                // Values taken from the image itself need no font correction.
                m_fontSizeRatios[i_pageNum] = 1.0;
            }
            else
            {
                // XMLに記録されている情報を取得
                m_pixelsPerMeterX[i_pageNum] = double.Parse(pageNodeList[i_pageNum].Attributes["biXPelsPerMeter"].Value);
                m_pixelsPerMeterY[i_pageNum] = double.Parse(pageNodeList[i_pageNum].Attributes["biYPelsPerMeter"].Value);
                // ドキュメントサイズが変更されている場合はフォントを調整する
                m_fontSizeRatios[i_pageNum] = double.Parse(pageNodeList[i_pageNum].Attributes["DpiX"].Value) / m_dpiX[i_pageNum];
            }

            return result;
        }

        /// <summary>
        /// Garbage Collectionを行う
        /// </summary>
        public static void CollectGarbageCollection()
        {
            // Forces a full collection; it is called around each large image allocation in this
            // class.
            GC.Collect();
        }

        #endregion

        #region アノテーション描画メソッド

        /// <summary>
        /// アノテーション文字列がコピーされている背景透過画像を生成し、指定画像に重ねる
        /// </summary>
        /// <param name="canvas">オリジナルキャンバス</param>
        /// <param name="i_annotationList">アノテーションクラスのリスト</param>
        /// <remarks>
        /// 背景透過画像にアノテーション文字列をコピーしているため、
        ///  大きいサイズ（1200*1600くらいを超える）の画像にアノテーションを付与をするとメモリ不足が発生する
        /// </remarks>
        private void annotateOnImage(ref Canvas canvas, List<CDtDMAnnotation> i_annotationList)
        {
            // Each annotation becomes one WPF element chosen by its kind and is added to the
            // canvas in list order, so later annotations are drawn on top of earlier ones.
            foreach (CDtDMAnnotation annotation in i_annotationList)
            {
                FrameworkElement annoData = null;
                switch (annotation.Kind)
                {
                    case DtDMAnnotationKinds.Text:
                    case DtDMAnnotationKinds.TextStamp:
                    case DtDMAnnotationKinds.DateStamp:
                        annoData = getDMTextAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.BitmapStamp:
                        annoData = getDMBitmapStampAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.Marker:
                        annoData = getDMMarkerAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.Memo:
                        annoData = getDMMemoAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.Box:
                        annoData = getDMBoxAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.Ellipse:
                        annoData = getDMEllipseAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.Line:
                        annoData = getDMLineAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.MaskBox:
                        annoData = getDMMaskBoxAnnotation(annotation);
                        break;
                    case DtDMAnnotationKinds.MaskEllipse:
                        annoData = getDMMaskEllipseAnnotation(annotation);
                        break;
                }

                // WPF上での表示座標に設定
                if (annotation.Kind == DtDMAnnotationKinds.Line)
                {
                    annoData.Width = canvas.Width;
                    annoData.Height = canvas.Height;
                }
                else
                {
                    annoData.Width = annotation.Width;
                    annoData.Height = annotation.Height;
                    Canvas.SetLeft(annoData, annotation.PositionStartX);
                    Canvas.SetTop(annoData, annotation.PositionStartY);
                }

                // Elements are added to the canvas passed in, which GetPageImage then places above
                // the page image.
                canvas.Children.Add(annoData);
            }
        }

        /// <summary>
        /// 文字列アノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーションクラス</param>
        /// <returns>文字列アノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMTextAnnotation(CDtDMAnnotation i_annotation)
        {
            // Win32フォントをFrameworkElementに設定できる値に変換
            CDtWPFFontSetting fontSetting = new CDtWPFFontSetting(i_annotation.Win32Font);

            // テキストボックスの設定
            // 文字位置ズレ問題回避
            var result = new TextBox()
            {
                Padding = new Thickness(1),                 // テキストボックス拡大＆padding
                BorderThickness = new Thickness(0),         // ボーダーの太さはゼロ
                Text = fontSetting.Text,
                FontFamily = fontSetting.FontFamily,
                FontSize = fontSetting.Size,
                FontStyle = fontSetting.FontStyle,
                FontWeight = fontSetting.FontWeight,
                FontStretch = fontSetting.FontStretch,
                Background = new SolidColorBrush(Colors.Transparent),
                Foreground = new SolidColorBrush(fontSetting.Color),
                TextDecorations = fontSetting.TextDecoration,
                TextWrapping = TextWrapping.Wrap
            };

            return result;
        }

        /// <summary>
        /// メモアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>メモアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMMemoAnnotation(CDtDMAnnotation i_annotation)
        {
            // A memo is a text annotation plus a black border whose thickness is the line width
            // converted from points, drawn on the annotation's background color, with the padding
            // removed.
            TextBox result = getDMTextAnnotation(i_annotation) as TextBox;
            result.Padding = new Thickness(0);
            result.BorderBrush = new SolidColorBrush(Colors.Black);
            result.BorderThickness = new Thickness(getPixelValueFromPtValue(i_annotation.LineWidth));
            result.Background = new SolidColorBrush(i_annotation.BackGroundColor);

            return result;
        }

        /// <summary>
        /// 画像スタンプアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>画像スタンプコントロール</returns>
        private FrameworkElement getDMBitmapStampAnnotation(CDtDMAnnotation i_annotation)
        {
            // The stamp bitmap was loaded and frozen by GetDMAnnotationList; annotateOnImage
            // overrides the Width and Height set here with the annotation's own size.
            var bitmapStamp = i_annotation.BitmapStamp;
            return new Image()
            {
                Stretch = Stretch.Fill,
                Width = bitmapStamp.Width,
                Height = bitmapStamp.Height,
                Source = bitmapStamp
            };
        }

        /// <summary>
        /// マーカーアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>マーカーアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMMarkerAnnotation(CDtDMAnnotation i_annotation)
        {
            Rectangle result = new Rectangle();
            Color fillColor = i_annotation.BackGroundColor;
            // Integer division gives an alpha of 127, so the marker color stays about half
            // transparent over the page.
            fillColor.A = 255 / 2;  // 透過度を50%に設定する
            result.Fill = new SolidColorBrush(fillColor);
            return result;
        }

        /// <summary>
        /// ボックスアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>ボックスアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMBoxAnnotation(CDtDMAnnotation i_annotation)
        {
            // Only an outline is drawn, with its thickness converted from points to pixels; the
            // inside is left unfilled.
            return new Rectangle()
            {
                StrokeThickness = getPixelValueFromPtValue(i_annotation.LineWidth),
                Stroke = new SolidColorBrush(i_annotation.LineColor)
            };
        }

        /// <summary>
        /// エリプスアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>エリプスアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMEllipseAnnotation(CDtDMAnnotation i_annotation)
        {
            return new Ellipse()
            {
                StrokeThickness = getPixelValueFromPtValue(i_annotation.LineWidth),
                Stroke = new SolidColorBrush(i_annotation.LineColor)
            };
        }

        /// <summary>
        /// マスクボックスアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>マスクボックスアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMMaskBoxAnnotation(CDtDMAnnotation i_annotation)
        {
            // Mask shapes have no outline and are filled with the background color, so they hide
            // the page area beneath them.
            return new Rectangle()
            {
                Fill = new SolidColorBrush(i_annotation.BackGroundColor)
            };
        }

        /// <summary>
        /// マスクエリプスアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>マスクエリプスアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMMaskEllipseAnnotation(CDtDMAnnotation i_annotation)
        {
            return new Ellipse()
            {
                Fill = new SolidColorBrush(i_annotation.BackGroundColor)
            };
        }

        /// <summary>
        /// ラインアノテーションを取得
        /// </summary>
        /// <param name="i_annotation">アノテーション情報</param>
        /// <returns>ラインアノテーションの設定されたユーザコントロール</returns>
        private FrameworkElement getDMLineAnnotation(CDtDMAnnotation i_annotation)
        {
            // アノテーション用キャンバスを作成
            var annoCanvas = new Canvas();

            // ライン生成
            Point[] linePoint = new Point[] {
                                        new Point(i_annotation.PositionStartX, i_annotation.PositionStartY),
                                        new Point(i_annotation.PositionStartX + i_annotation.Width, i_annotation.PositionStartY + i_annotation.Height)
                                    };
            //---------
            // ライン
            //---------
            double lineWidth = getPixelValueFromPtValue(i_annotation.LineWidth);
            Color lineColor = i_annotation.LineColor;

            // ラインスタイルを取得
            DtLineStyle lineStyle = i_annotation.LineStyle;
            DtArrowStyle arrowStyle = i_annotation.ArrowStyle;

            var linePath = new System.Windows.Shapes.Path();
            linePath.Stroke = new SolidColorBrush(lineColor);
            linePath.StrokeThickness = lineWidth;

            // For triangle and V styles the ends are moved so that the line stroke meets the arrow
            // head; other styles keep the original points.
            var linePointList = getAdjustLinePoint(linePoint, lineWidth, lineStyle, arrowStyle);
            GeometryGroup tempListOfLine = new GeometryGroup();
            tempListOfLine.Children.Add(new LineGeometry(linePointList[0], linePointList[1]));
            linePath.Data = tempListOfLine;

            annoCanvas.Children.Add(linePath);

            //---------
            // 始点
            //---------
            // 始点がArrow
            if (lineStyle == DtLineStyle.Start || lineStyle == DtLineStyle.Both)
            {
                var arrowPath = new System.Windows.Shapes.Path();
                arrowPath.Stroke = linePath.Stroke;

                // The heads use the original, not the adjusted, end points, so the head stays at
                // the true end of the line.
                setLineEndGeometry(arrowPath, arrowStyle, linePath.StrokeThickness, linePoint[0], linePoint[1]);
                annoCanvas.Children.Add(arrowPath);
            }
            if (lineStyle == DtLineStyle.End || lineStyle == DtLineStyle.Both)
            {
                var arrowPath = new System.Windows.Shapes.Path();
                arrowPath.Stroke = linePath.Stroke;

                setLineEndGeometry(arrowPath, arrowStyle, linePath.StrokeThickness, linePoint[1], linePoint[0]);
                annoCanvas.Children.Add(arrowPath);
            }

            return annoCanvas;
        }

        private Point[] getAdjustLinePoint(Point[] linePoint, double lineWidth, DtLineStyle i_lineStyle, DtArrowStyle i_arrowStyle)
        {
            // Starts from a copy of both points so the caller's array is left unchanged.
            Point[] result = new Point[] { linePoint[0], linePoint[1] };

            // normal以外
            if (i_arrowStyle == DtArrowStyle.TriangleTypeV || i_arrowStyle == DtArrowStyle.Triangle || i_arrowStyle == DtArrowStyle.TypeV)
            {
                // ラインの始点を三角形に合わせた座標を設定
                if (i_lineStyle == DtLineStyle.Start || i_lineStyle == DtLineStyle.Both)
                {
                    // The start point is recomputed from the line direction and width when the
                    // start carries a triangle or V head.
                    result[0] = CDtAnnotationCommon.GetArrowCapPoint(linePoint[0].X, linePoint[0].Y, linePoint[1].X, linePoint[1].Y, lineWidth);
                }

                if (i_lineStyle == DtLineStyle.End || i_lineStyle == DtLineStyle.Both)
                {
                    result[1] = CDtAnnotationCommon.GetArrowCapPoint(linePoint[1].X, linePoint[1].Y, linePoint[0].X, linePoint[0].Y, lineWidth);
                }
            }

            // normal時はこのまま。
            return result;
        }

        /// <summary>
        /// ラインの端にArrowタイプを追加
        /// </summary>
        /// <param name="arrowPath">ArrowのPaht</param>
        /// <param name="i_arrowStyle">Arrow形状</param>
        /// <param name="lineWidth">太さ</param>
        /// <param name="capPoint">端点</param>
        /// <param name="otherPoint">反対側の端点</param>
        private static void setLineEndGeometry(System.Windows.Shapes.Path arrowPath, DtArrowStyle i_arrowStyle, double lineWidth, Point capPoint, Point otherPoint)
        {
            GeometryGroup arrowDataGroup = new GeometryGroup();
            // The angle runs from the cap point towards the other end and orients V, square and
            // triangle heads.
            double angle = CDtAnnotationCommon.GetLineAngle(capPoint, otherPoint);
            if (i_arrowStyle == DtArrowStyle.TypeV)
            {
                arrowPath.StrokeThickness = lineWidth;
                arrowPath.Fill = Brushes.Transparent;
                // The V head is drawn as an open stroke with a transparent fill; the triangle
                // styles below use the same helper with a filled shape.
                Geometry endPoint = CDtAnnotationCommon.createArrowEndPoint(capPoint, lineWidth, angle, 5, false);
                arrowDataGroup.Children.Add(endPoint);
            }
            else if (i_arrowStyle == DtArrowStyle.Circle)
            {
                arrowPath.StrokeThickness = lineWidth;
                arrowPath.Fill = arrowPath.Stroke;
                // Circle and square heads are filled with the line's stroke brush.
                Geometry endPoint = CDtAnnotationCommon.createCircleEndPoint(capPoint, lineWidth, 1.5);
                arrowDataGroup.Children.Add(endPoint);
            }
            else if (i_arrowStyle == DtArrowStyle.Square)
            {
                arrowPath.StrokeThickness = lineWidth;
                arrowPath.Fill = arrowPath.Stroke;
                Geometry endPoint = CDtAnnotationCommon.createSquareEndPoint(capPoint, lineWidth, angle, 6);
                arrowDataGroup.Children.Add(endPoint);
            }
            else if (i_arrowStyle == DtArrowStyle.Triangle || i_arrowStyle == DtArrowStyle.TriangleTypeV)
            {
                arrowPath.StrokeThickness = lineWidth;
                arrowPath.Fill = arrowPath.Stroke;
                Geometry endPoint = CDtAnnotationCommon.createArrowEndPoint(capPoint, lineWidth, angle, 5, true);
                arrowDataGroup.Children.Add(endPoint);
            }

            // For a style that matches no branch the group stays empty, so no head is drawn.
            arrowPath.Data = arrowDataGroup;
        }

        /// <summary>
        /// pt値をpixel値に変換する
        /// </summary>
        /// <param name="i_ptValue">pt値</param>
        /// <returns>pixel値</returns>
        private double getPixelValueFromPtValue(double i_ptValue)
        {
            // Converts points to pixels at 96 pixels per inch against 72 points per inch; for
            // example 3 pt becomes 4 pixels.
            return i_ptValue * 4 / 3;
        }

        /// <summary>
        /// 描画完了までスレッドを一時停止させる
        /// </summary>
        private void DoEvents()
        {
            // Pushes a nested dispatcher frame that ends when a Background-priority callback runs,
            // so queued work of higher priority is processed first.
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), f);
            Dispatcher.PushFrame(f);
        }

        /// <summary>
        /// ExitFrames
        /// </summary>
        /// <param name="f">Object</param>
        /// <returns>null</returns>
        private object ExitFrames(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            // Setting Continue to false ends the frame pushed by DoEvents; the return value is not
            // used.
            return null;
        }
        #endregion

        #region その他メソッド

        /// <summary>
        /// テンポラリフォルダのパスを返します
        /// </summary>
        /// <returns>テンポラリフォルダのパス</returns>
        static private string getTempPath()
        {
            // The DMConv folder under the application's local temporary path; it is created on
            // first use and shared by every instance.
            string folderPath = System.IO.Path.Combine(CIwAppEnvironment.GetLocalTempPath(), TEMP_FOLDER_NAME);
            if (!Directory.Exists(folderPath))
            {
                // フォルダが存在しない場合は新規フォルダを作成する
                Directory.CreateDirectory(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// ランダムな文字のファイル名をフルパスで返します
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_extension">拡張子</param>
        /// <returns>フルパス</returns>
        private string getRandomFilePath(string i_folderPath, string i_extension)
        {
            // 戻り値
            string result = string.Empty;

            try
            {
                CDtDMImageLibDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Argument1 = {0} : Argument2 = {1}", i_folderPath, i_extension);
                // ローカル変数に退避する
                string folderPath = i_folderPath;
                string extension = i_extension;

                // フォルダパスと拡張子が設定されている場合
                if (!string.IsNullOrEmpty(folderPath) && !string.IsNullOrEmpty(extension))
                {
                    // 乱数列生成クラス
                    using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                    {
                        //ランダムに名前決め
                        byte[] data = new byte[3];
                        // Draws 3 non-zero random bytes per attempt and repeats while a directory
                        // with the candidate name exists.
                        bool flagDirExist = false;

                        do
                        {
                            rng.GetNonZeroBytes(data);
                            // BitConverter formats the bytes as hyphen-separated hex pairs; for
                            // example the bytes 1A, 2B, 3C give "1A-2B-3C.tiff".
                            string fileName = BitConverter.ToString(data) + extension;
                            string fileNameWithPath = System.IO.Path.Combine(folderPath, fileName);
                            DirectoryInfo di = new DirectoryInfo(fileNameWithPath);
                            if (!di.Exists)
                            {
                                // フォルダが存在しない場合、戻り値を作成
                                result = fileNameWithPath;

                                // 次回用にフラグチェンジ
                                flagDirExist = false;
                            }
                            else
                            {
                                // 次回用にフラグチェンジ
                                flagDirExist = true;
                            }
                        } while (flagDirExist);
                    }
                }
            }
            finally
            {
                // The end log here uses only the method name, without the type name used by the
                // other methods.
                CDtDMImageLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            // 戻り値を返す
            return result;
        }

        /// <summary>
        /// TIFF保存に使用できるbpp値を返す
        /// </summary>
        /// <param name="rasterImage">画像</param>
        /// <returns>bpp値</returns>
        private int getAvailableBppForSaveTiff(RasterImage rasterImage)
        {
            int bitsPerpixel = rasterImage.BitsPerPixel;

            // A depth of 16 bpp is always raised to 24 before saving.
            if (bitsPerpixel == 16)
            {
                bitsPerpixel = 24;
            }

            // For the listed original formats, depths above 24 are capped at 24; for example 32
            // becomes 24, while other formats keep 32.
            if (rasterImage.OriginalFormat == (RasterImageFormat)96 ||
                rasterImage.OriginalFormat == (RasterImageFormat)98 ||
                rasterImage.OriginalFormat == (RasterImageFormat)101 ||
                rasterImage.OriginalFormat == (RasterImageFormat)98 ||
                rasterImage.OriginalFormat == (RasterImageFormat)97 ||
                rasterImage.OriginalFormat == (RasterImageFormat)177 ||
                rasterImage.OriginalFormat == (RasterImageFormat)315)
            {
                if (bitsPerpixel > 24)
                {
                    // 32bpp => 24bpp
                    bitsPerpixel = 24;
                }
            }

            return bitsPerpixel;
        }
        #endregion
    }
}
