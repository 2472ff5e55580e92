/*
 * Renders a PDF page into one, two or three framed square thumbnails, returned as frozen WPF
 * bitmaps. For each requested set, the page is rasterised once through the page's DrawToMemory, at
 * a zoom that fits its longer side to the chosen thumbnail size, and cropped to that square if
 * needed. Smaller sizes are made by rescaling that bitmap through System.Drawing. Each final
 * thumbnail is drawn on a short-lived STA thread, since WPF drawing needs a dispatcher, while the
 * calling thread waits on a ManualResetEvent. The image and any exception come back through
 * instance fields. One static lock object is shared by all instances.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// サムネイル生成クラス。
    /// </summary>
    internal sealed class CDtPDFThumbnailCreator : IDisposable
    {
        #region クラス定数

        /// <summary>
        /// 元イメージ取得時の解像度
        /// </summary>
        private const double RESOLUTION_GETTING_ORIGINAL = 96d;

        /// <summary>
        /// ビットマップ作成時の解像度
        /// </summary>
        private const double RESOLUTION_CREATING_BITMAP = 96d;

        #endregion

        #region (static) メンバ変数

        /// <summary>
        /// Static, so a single lock is shared by all instances. Disposal and the single-size
        /// getBitmapSource overload are therefore serialised across every creator in the process.
        /// </summary>
        private static object s_lockInstance = new object();

        #endregion

        #region (static) プロパティ

        #endregion

        #region メンバ変数

        /// <summary>
        /// Created fresh for each render in getBitmapSource and signalled by the STA thread in its
        /// finally block. It is null between renders.
        /// </summary>
        private ManualResetEvent m_staEvent;

        /// <summary>
        /// Written by the STA thread and read by the caller only after WaitOne returns, so the
        /// event wait orders the two accesses.
        /// </summary>
        private Exception m_staException;

        /// <summary>
        /// Holds the most recently rendered thumbnail. Each render overwrites it, so it must be
        /// read right after the wait, before the next render starts.
        /// </summary>
        private RenderTargetBitmap m_renderImage;

        /// <summary>
        /// Set only once disposal has run with i_disposing true, so any later Dispose call does
        /// nothing.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region プロパティ

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtPDFThumbnailCreator()
        {
            m_disposed = false;
        }

        #endregion

        #region インターフェース実装

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        /// <param name="i_disposing">trueの場合マネージドリソースの開放を行う</param>
        private void dispose(bool i_disposing)
        {
            // Takes the static lock, so disposing waits while any instance is rendering through
            // the locked overload.
            lock (s_lockInstance)
            {
                if (m_disposed == false)
                {
                    if (i_disposing)
                    {
                        // マネージドリソースを開放する
                        if (m_staEvent != null)
                        {
                            // There is something to close only if a render left the event in
                            // place. getBitmapSource normally nulls it after each wait.
                            m_staEvent.Close();
                            m_staEvent = null;
                        }

                        m_disposed = true;
                    }
                }
            }
        }

        #endregion

        #region シリアル化処理

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// PDFページからサムネイルのビットマップを作成する。
        /// </summary>
        /// <param name="i_dalviniaPage">サムネイル作成対象ページ。</param>
        /// <param name="i_thumbnailSetType">作成をサムネイルタイプ。</param>
        /// <param name="i_isOwnerAuthority">所有者権限フラグ。</param>
        /// <returns>サムネイルセット。</returns>
        /// <remarks>
        /// ArgumentNullExceptionをスローするメソッドなので、nullチェックをすること。
        /// </remarks>
        /// <exception cref="CDtPdfModelException">基盤から例外がスローされた場合。</exception>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(CIwDALVINIAPage i_dalviniaPage, DtThumbnailSetType i_thumbnailSetType, bool i_isOwnerAuthority)
        {
            // 結果格納用
            CDtPDFThumbnailSet resultSet = new CDtPDFThumbnailSet();

            // Sizes that were not requested stay null in the returned set. All three stay null
            // when the set type matches no case.
            CDtThumbnailParam bigThumbParam = null;
            CDtThumbnailParam midThumbParam = null;
            CDtThumbnailParam smallThumbParam = null;
            
            BitmapSource bigBmp = null;
            BitmapSource midBmp = null;
            BitmapSource smallBmp = null;

            switch (i_thumbnailSetType)
            {
                // ビッグ＋ミドル＋スモール
                case DtThumbnailSetType.eThumbnails_TargetPageOnly:
                    // The page is rasterised once, at the large size. The middle and small
                    // thumbnails are rescaled from that same bitmap rather than by rendering the
                    // page again.
                    CDtPDFPageParam bigPageParam = getPDFPageParam(i_dalviniaPage, DtPDFThumbnailType.eTargetPageThumbnail, i_isOwnerAuthority);
                    bigThumbParam = getThumbnailParam(bigPageParam, DtPDFThumbnailType.eTargetPageThumbnail);
                    // Each call runs one STA render and blocks until it finishes, so the
                    // thumbnails are built one after another.
                    bigBmp = getBitmapSource(bigThumbParam);

                    midThumbParam = getThumbnailParam(bigPageParam, DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                    midBmp = getBitmapSource(midThumbParam);

                    smallThumbParam = getThumbnailParam(bigPageParam, DtPDFThumbnailType.eTargetPageSmallThumbnail);
                    smallBmp = getBitmapSource(smallThumbParam);

                    break;

                // ミドル＋スモール
                case DtThumbnailSetType.eThumbnails_TargetPageOnly_ExcludeLargeThumb:
                    // Rasterised at the middle size here, so the small thumbnail is scaled down
                    // from the middle bitmap and no large bitmap is made.
                    CDtPDFPageParam middlePageParam = getPDFPageParam(i_dalviniaPage, DtPDFThumbnailType.eTargetPageMiddleThumbnail, i_isOwnerAuthority);
                    midThumbParam = getThumbnailParam(middlePageParam, DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                    midBmp = getBitmapSource(midThumbParam);

                    smallThumbParam = getThumbnailParam(middlePageParam, DtPDFThumbnailType.eTargetPageSmallThumbnail);
                    smallBmp = getBitmapSource(smallThumbParam);
                    break;

                // アノテーション作成用（SFJ-1739対応 Private改版）
                case DtThumbnailSetType.eThumbnails_TargetPageOnly_BigSizeOnly:
                    // Only this path goes through the overload that holds the static lock while
                    // rendering.
                    bigBmp = getBitmapSource(i_dalviniaPage, DtPDFThumbnailType.eTargetPageThumbnail, i_isOwnerAuthority);
                    break;

                default:
                    break;
            }

            resultSet.BigBmp = bigBmp;
            resultSet.MiddleBmp = midBmp;
            resultSet.SmallBmp = smallBmp;

            // The set object is never null, even when every bitmap in it is.
            return resultSet;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// i_dalviniaPageから指定サイズのサムネイルイメージを取得する。
        /// </summary>
        /// <remarks>
        /// 本メソッドはスレッド管理のメインスレッドで処理する。
        /// </remarks>
        /// <param name="i_dalviniaPage">ページラッパー</param>
        /// <param name="i_thumbType">サムネイルのサイズ</param>
        /// <param name="i_isOwnerAuthority">所有者権限フラグ。</param>
        /// <returns>サムネイルイメージ</returns>
        /// <exception cref="CDtPdfModelException">基盤から例外がスローされた場合。</exception>
        private BitmapSource getBitmapSource(CIwDALVINIAPage i_dalviniaPage, DtPDFThumbnailType i_thumbType, bool i_isOwnerAuthority)
        {
            // 生成サイズ分のパラメータを作成する。
            CDtPDFPageParam pageParam = getPDFPageParam(i_dalviniaPage, i_thumbType, i_isOwnerAuthority);
            // pageParam already carries this thumbnail type, so getThumbnailParam uses its bitmap
            // as is, without rescaling.
            CDtThumbnailParam thumbnailParam = getThumbnailParam(pageParam, i_thumbType);

            BitmapSource renderBitmapSouce = null;
            // ロックしたまま返却する。
            // MEMO: STA 正常終了待ち処理にかかるタイムアウトの時間の間、サムネイル作成スレッドがロックして待機するので、
            // 呼び出し側ではタイムアウト、または連続でGetPDFThumbnailSet実行しない限り、スレッド二重ロックは発生しない。
            lock (s_lockInstance)
            {
                renderBitmapSouce = getBitmapSource(thumbnailParam);
            }

            return renderBitmapSouce;
        }

        /// <summary>
        /// パラメータのBitmapSourceから、サムネイルイメージを作成する。
        /// </summary>
        /// <param name="i_thumbnailParam">サムネイルのパラメータ</param>
        /// <returns>サムネイルイメージ</returns>
        /// <exception cref="CDtPdfModelException">基盤から例外がスローされた場合。</exception>
        private BitmapSource getBitmapSource(CDtThumbnailParam i_thumbnailParam)
        {
            // A new event for every call. The STA thread signals this field when it finishes, so
            // it must be assigned before the thread starts.
            m_staEvent = new ManualResetEvent(false);
            m_staException = null;

            // WPF rendering objects need an STA thread. Making it a background thread means it
            // does not keep the process alive.
            Thread staThread = new Thread(addRenderingOnVisualAsync);
            staThread.IsBackground = true;
            staThread.SetApartmentState(ApartmentState.STA);
            staThread.Start(i_thumbnailParam);

            // STAスレッドの処理が終了するまでブロック。
            m_staEvent.WaitOne();
            // Reached only after the STA thread has set the event, so closing it here cannot race
            // with that Set.
            m_staEvent.Close();
            m_staEvent = null;

            if (m_staException != null)
            {
                CDtDefines.LOGGER.LogErrorException(m_staException);
                // The exception captured on the STA thread is rethrown on the calling thread
                // instead of returning m_renderImage, which may be unfinished or left over from an
                // earlier render.
                throw m_staException;
            }

            // サムネイル生成
            return m_renderImage;
        }

        /// <summary>
        /// CIwDALVINIAPageから縮小イメージを作成して、DirectX用のサムネイルパラメータを取得する。
        /// </summary>
        /// <param name="i_pdfPageParam">CIwCNPLから作成したSourceイメージ。</param>
        /// <param name="i_thumbType">作成したいサムネイルのタイプ。</param>
        /// <returns>サムネイル作成用各パラメータ</returns>
        [System.Security.SecurityCritical]
        private static CDtThumbnailParam getThumbnailParam(CDtPDFPageParam i_pdfPageParam, DtPDFThumbnailType i_thumbType)
        {
            CDtThumbnailParam param = new CDtThumbnailParam();

            // The types match when the page was rasterised for this exact size. Otherwise the
            // bitmap is stretched to this type's square size, and FrameWidth and FrameHeight
            // restore its aspect ratio at draw time.
            if (i_pdfPageParam.ThumbnailType == i_thumbType)
            {
                param.BitmapSource = i_pdfPageParam.BitmapSource;
            }
            else
            {
                param.BitmapSource = getResizeBitmapSource(i_pdfPageParam.BitmapSource, i_thumbType);
            }

            // サムネイルビジュアルデータからフチの色、線の幅、サムネイルのサイズを得る。
            CDtThumbnailVisualData visualData = new CDtThumbnailVisualData(i_thumbType);
            // Frame colour, pen width and square size depend only on the requested type, through
            // CDtThumbnailVisualData, not on the page.
            param.FrameColor = visualData.FrameColor;
            param.PenWidth = visualData.PenWidth;
            param.Size = visualData.Size;

            // サムネイルビジュアルデータから、描画サイズの算出
            double width = i_pdfPageParam.PageWidth;
            double height = i_pdfPageParam.PageHeight;
            // The longer page side fills Size and the other side scales in proportion. Example:
            // Size 100 and a 600 x 800 page give FrameWidth 75 and FrameHeight 100. An 800 x 600
            // page gives 100 x 75. A square page takes the else branch and gets 100 x 100.
            if (width < height)
            {
                param.FrameWidth = param.Size * (width / height);
                param.FrameHeight = param.Size;
            }
            else
            {
                param.FrameWidth = param.Size;
                param.FrameHeight = param.Size * (height / width);
            }

            return param;
        }

        /// <summary>
        /// i_dataのCDtThumbnailParamから、RenderTargetBitmapを作成する。
        /// </summary>
        /// <remarks>
        /// ※本メソッドはSTAスレッド上で処理する。
        ///  レンダリング時にDispatcherオブジェクト等、UIを使用できる必要があるため。
        /// </remarks>
        /// <param name="data">各スレッドのthread.Startで指定された、CDtThumbnailParam。</param>
        private void addRenderingOnVisualAsync(object data)
        {
            // All the work sits inside try so that the finally block always signals the event.
            // Otherwise the waiting caller would block forever.
            try
            {
                // パラメータの取得
                CDtThumbnailParam param = data as CDtThumbnailParam;
                // param comes from the Start argument. If it is null or another type, a
                // NullReferenceException is raised here, and the catch stores it for the caller.
                int size = param.Size;
                // FrameColor becomes one grey level used for red, green and blue, so only its low
                // byte counts.
                byte color = (byte)param.FrameColor;
                double pen = param.PenWidth;
                double width = param.FrameWidth;
                double height = param.FrameHeight;
                BitmapFrame bitmapSource = BitmapFrame.Create(param.BitmapSource);

                // サムネイル作成開始
                m_renderImage = new RenderTargetBitmap(
                    size,
                    size,
                    RESOLUTION_CREATING_BITMAP,
                    RESOLUTION_CREATING_BITMAP,
                    PixelFormats.Pbgra32);
                // The DrawingVisual is filled through its DrawingContext and then rendered into
                // the bitmap. The drawing takes effect only once the context is closed.
                DrawingVisual visual = new DrawingVisual();
                // Centres the image in the square. Example: size 100, width 75 and height 100 put
                // its top-left corner at (12.5, 0).
                Rect imageSize = new Rect(
                    new Point((size - width) / 2, (size - height) / 2),
                    new Size(width, height));
                DrawingContext dc = visual.RenderOpen();

                // 背景(赤枠部分)を白で覆う
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, size, size));

                // サムネイル作成
                dc.DrawImage(bitmapSource, imageSize);

                // フチを書く。
                SolidColorBrush brush = new SolidColorBrush(Color.FromRgb(color, color, color));
                // The frame is inset by one pen width on each side. With pen 1 and a 75 x 100
                // image, it spans 73 x 98, starting one unit inside the image.
                dc.DrawRectangle(
                    null,
                    new Pen(brush, pen),
                    new Rect(
                        (size - width) / 2 + pen,
                        (size - height) / 2 + pen,
                        width - pen * 2,
                        height - pen * 2));

                // サムネイル作成終了
                dc.Close();

                // サムネイル作成
                m_renderImage.Render(visual);
                // Freezing lets the bitmap created on this STA thread be read by the calling
                // thread after this thread ends.
                m_renderImage.Freeze();
            }
            catch (Exception ex)
            {
                // Stored for the caller to rethrow after the wait. An exception left unhandled on
                // this thread would end the process.
                m_staException = ex;
                CDtDefines.LOGGER.LogErrorException(m_staException);
            }
            finally
            {
                // 終了時にDispatcherの終了を行い、スレッドを終了。
                // これらの処理は、Dispatcher.Run()の呼出し直前に作成した、WpfDispatcherのスレッドごとでのインスタンスに対して実施。
                // （親スレッドの同クラスインスタンスのDispatcherに対して実施されるわけではない）
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                // Run pumps this thread's dispatcher until the queued shutdown is processed, then
                // returns, so the dispatcher is shut down before the caller is released.
                Dispatcher.Run();
                // Signalled last, after the image is frozen or the exception is stored, so the
                // caller sees a finished result.
                m_staEvent.Set();
            }
        }

        /// <summary>
        /// i_dalviniaPageから中間サムネイルサイズ用のBitmapSourceを作成する。
        /// </summary>
        /// <param name="i_dalviniaPage">ページラッパー</param>
        /// <param name="i_thumbType">サムネイルのタイプ</param>
        /// <param name="i_isOwnerAuthority">所有者権限フラグ。</param>
        /// <returns>サムネイル用BitmapSource</returns>
        private static CDtPDFPageParam getPDFPageParam(CIwDALVINIAPage i_dalviniaPage, DtPDFThumbnailType i_thumbType, bool i_isOwnerAuthority)
        {
            CDtPDFPageParam param = new CDtPDFPageParam();

            // サムネイルの種類を設定する。
            param.ThumbnailType = i_thumbType;

            // サムネイルの縦横サイズを得る。
            CDtThumbnailVisualData visualData = new CDtThumbnailVisualData(i_thumbType);
            // Size is the square edge, in device pixels, that the page's longer side is scaled to.
            int size = visualData.Size;

            // 元データのサイズを取得する.
            IW_DALVINIA_FIXED pageWidth = new IW_DALVINIA_FIXED();
            IW_DALVINIA_FIXED pageHeight = new IW_DALVINIA_FIXED();
            i_dalviniaPage.GetSize(ref pageWidth, ref pageHeight);

            // 長辺が最大長を超えている場合は、ログ出力
            if (CIwPageSize.IsOverMaxPageSizeOfFixed(Math.Max(pageWidth.FixedValue, pageHeight.FixedValue)) == true)
            {
                // An oversize page is only logged; rendering continues.
                CDtDefines.LOGGER.LogWarning("ページ長辺が最大長を超えています. page: {0}, width: {1}, height: {2}", i_dalviniaPage.GetPageNumber(), pageWidth.FixedValue, pageHeight.FixedValue);
            }

            // デバイスピクセルで縦横のサイズを指定して、縮小した値を得る。
            // ラスタライズはPointで指定するため、nintのサイズをPoint値に変換する。
            double nailZoom = CIwUnitConverter.DevPixelToPt(size);

            // 長辺を中心に縮尺を取得する。
            if (pageHeight.FixedValue < pageWidth.FixedValue)
            {
                // Dividing by the longer side turns the target edge into a zoom factor, so that
                // side renders to about Size pixels at 96 dpi. When the sides are equal, the
                // height is used.
                nailZoom /= pageWidth.FixedValue;
            }
            else
            {
                nailZoom /= pageHeight.FixedValue;
            }

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // Decodes the image bytes returned by DrawToMemory into a WPF bitmap.
            bitmap.StreamSource = getPDFPageBitmapStream(i_dalviniaPage, nailZoom, i_isOwnerAuthority);
            bitmap.EndInit();

            bool isCuttingBitmap = false;
            int bitmapCutHeight = bitmap.PixelHeight;
            int bitmapCutWidth = bitmap.PixelWidth;

            // If the raster exceeds Size in either direction, it is cropped to at most Size in
            // that direction, keeping the top-left corner. The other dimension keeps its own
            // length.
            if (size < bitmapCutHeight)
            {
                isCuttingBitmap = true;
                bitmapCutHeight = size;
            }

            if (size < bitmapCutWidth)
            {
                isCuttingBitmap = true;
                bitmapCutWidth = size;
            }

            if (isCuttingBitmap)
            {
                CroppedBitmap cropped = new CroppedBitmap();
                cropped.BeginInit();
                cropped.Source = bitmap;
                cropped.SourceRect = new Int32Rect(0, 0, bitmapCutWidth, bitmapCutHeight);
                cropped.EndInit();
                // Frozen so the bitmap can be passed to the STA render thread.
                cropped.Freeze();
                param.BitmapSource = cropped;
            }
            else
            {
                // Frozen for the same reason as the cropped case: it will be read on another
                // thread.
                bitmap.Freeze();
                param.BitmapSource = bitmap;
            }
            
            // サイズを格納する。
            param.PageWidth = CIwUnitConverter.PtToDevPixel((int)pageWidth);
            // Stored in device pixels. getThumbnailParam uses only the ratio of the two to size
            // the frame.
            param.PageHeight = CIwUnitConverter.PtToDevPixel((int)pageHeight);
            return param;
        }

        /// <summary>
        /// i_dalviniaPageを i_dwZoom倍したメモリイメージを作成する。
        /// </summary>
        /// <remarks>
        /// CDtPDFThumbnailCreatorでのみ使用しているのでプライベートにした。
        /// </remarks>
        /// <param name="i_dalviniaPage">アプリラッパーのページ情報</param>
        /// <param name="i_dwZoom">イメージ作製する際の拡大/縮小倍率</param>
        /// <param name="i_isOwnerAuthority">所有者権限フラグ。</param>
        /// <returns>アプリラッパーのページ情報をメモリ上にイメージ化した情報</returns>
        /// <exception cref="CDtPdfModelException">基盤からPDFページイメージ情報取得の例外がスローされた場合。</exception>
        private static MemoryStream getPDFPageBitmapStream(CIwDALVINIAPage i_dalviniaPage, double i_dwZoom, bool i_isOwnerAuthority)
        {
            // DALVINIAPage.GetPageImage()のパラメータ作製
            CIwDrawingInfo mInfo = makeGetImageParam(i_dwZoom, i_isOwnerAuthority);
            
            // A one-byte placeholder that DrawToMemory replaces through its ref parameter.
            byte[] tiff = new byte[1];
            MemoryStream stream = null;
            try
            {
                i_dalviniaPage.DrawToMemory(mInfo, null, ref tiff);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // If the failed call still produced image bytes, the error is handed to
                // CDtPDFError.ThrowExceptionWithoutPageImageWarning. With no bytes, the original
                // exception is rethrown.
                if (tiff != null && tiff.Length != 0)
                {
                    // 警告ありの処理
                    CDtPDFError.ThrowExceptionWithoutPageImageWarning(ex);
                }
                else
                {
                    // Exceptionのスロー
                    throw;
                }
            }
            finally
            {
                // tiff変換
                stream = new MemoryStream(tiff);
            }

            // The stream is returned unread and left open. BitmapImage in getPDFPageParam consumes
            // it.
            return stream;
        }

        /// <summary>
        /// 画像メモリ確保のためのパラメータを作製する。
        /// </summary>
        /// <remarks>
        /// CDtPDFThumbnailCreatorでのみ使用しているのでプライベートにした。
        /// </remarks>
        /// <param name="i_dwZoom">倍率</param>
        /// <param name="i_isOwnerAuthority">所有者権限フラグ。</param>
        /// <returns>画像メモリ確保のためのパラメータ</returns>
        private static CIwDrawingInfo makeGetImageParam(double i_dwZoom, bool i_isOwnerAuthority)
        {
            // 画像メモリ確保のためのパラメータ作製
            CIwDrawingInfo info = new CIwDrawingInfo()
            {
                ControlFlags = IwControlFlags.DalviniaCFNone,
                PageLeft = int.MaxValue,
                PageTop = int.MaxValue,
                Zoom = CIwTypeConverter.DoubleToFixed(i_dwZoom),
                ResolutionX = CIwTypeConverter.DoubleToFixed(RESOLUTION_GETTING_ORIGINAL),
                ResolutionY = CIwTypeConverter.DoubleToFixed(RESOLUTION_GETTING_ORIGINAL),
                DrawingAreaCoordinate = IwCoordinateType.ApplicationCoordinate,
                CallBackInfo = null,
                CancelEvent = null,
                ColorSettings = null,
                // SFJ-239対応 start PDFFlexchange対応 CN3307
                AllowContentCopyingRestriction = !i_isOwnerAuthority
                // SFJ-239対応 end     PDFFlexchange対応 CN3307
            };
            
            // Owners render with the content-copying restriction off; everyone else renders with
            // it on.
            return info;
        }

        /// <summary>
        /// BitMapを指定されたサイズに変換する。
        /// </summary>
        /// <param name="i_sourceBmp">変換直前の元画像</param>
        /// <param name="i_dstThumbType">変換直後先のサムネイルタイプ</param>
        /// <returns>変換後の画像</returns>
        private static BitmapSource getResizeBitmapSource(BitmapSource i_sourceBmp, DtPDFThumbnailType i_dstThumbType)
        {
            BitmapSource bmp = null;
            
            CDtThumbnailVisualData visualData = new CDtThumbnailVisualData(i_dstThumbType);

            // Converted to a System.Drawing bitmap so that its scaling constructor can be used.
            // Both GDI+ bitmaps are disposed by the using blocks.
            using (System.Drawing.Bitmap newBmp = convertImageSourceToBitmap(i_sourceBmp))
            {
                // Always a square of the target Size, whatever the source's aspect ratio. The
                // aspect is restored later by the frame rectangle.
                System.Drawing.Size resize = new System.Drawing.Size(visualData.Size,visualData.Size);

                using (System.Drawing.Bitmap resizedBmp = new System.Drawing.Bitmap(newBmp, resize))
                {
                    bmp = createBitmapSourceFromBitmap(resizedBmp);
                }
            }

            return bmp;
        }

        /// <summary>
        /// BitmapSourceからBitmapを作成する。
        /// </summary>
        /// <param name="i_bitmapSource">変換元となるBitmapSource。</param>
        /// <returns>変換結果のBitmapオブジェクト</returns>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        private static System.Drawing.Bitmap convertImageSourceToBitmap(System.Windows.Media.Imaging.BitmapSource i_bitmapSource)
        {
            // BitmapSourceはpngと異なるので、変換
            if (i_bitmapSource == null)
            {
                // A null source yields a null bitmap.
                return null;
            }

            // WPF bitmaps can't be handed to System.Drawing directly, so the image passes through
            // an in-memory PNG.
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(i_bitmapSource));
            System.Drawing.Bitmap bmp;
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);
                using (System.Drawing.Bitmap streamBmp = new System.Drawing.Bitmap(stream))
                {
                    // Copied because a GDI+ bitmap built from a stream needs that stream to stay
                    // open. The copy stays valid after the stream is disposed.
                    bmp = new System.Drawing.Bitmap(streamBmp);
                }
            }

            return bmp;
        }

        /// <summary>
        /// Turns a System.Drawing bitmap into a frozen WPF BitmapSource by way of a GDI bitmap
        /// handle. A null input gives a null output.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        private static BitmapSource createBitmapSourceFromBitmap(System.Drawing.Bitmap i_bitmap)
        {
            BitmapSource bmp;
            
            if (i_bitmap == null)
            {
                bmp = null;
            }
            else
            {
                IntPtr hBitmap = IntPtr.Zero;

                try
                {
                    // GetHbitmap creates a new GDI object that the caller owns. The finally block
                    // deletes it even if the conversion throws, so the handle does not leak.
                    hBitmap = i_bitmap.GetHbitmap();

                    // BitmapSourceを作る
                    bmp = Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());

                    // Frozen so the result can be used from the STA render thread.
                    bmp.Freeze();
                }
                finally
                {
                    if (hBitmap != IntPtr.Zero)
                    {
                        NativeMethods.DeleteObject(hBitmap);
                    }
                }
            }

            return bmp;
        }

        #endregion
    }

    /// <summary>
    /// サムネイル作成時に必要な情報（ビットマップ、サイズ等）を格納するクラス
    /// </summary>
    internal class CDtThumbnailParam
    {
        /// <summary>
        /// Filled by getThumbnailParam and read once on the STA thread by
        /// addRenderingOnVisualAsync. Size is the square's edge, and FrameWidth and FrameHeight
        /// give the image rectangle inside it.
        /// </summary>
        private BitmapSource _bitmapSource;
        private int _size;
        private double _frameWidth;
        private double _frameHeight;
        private int _frameColor;
        private double _penWidth;

        internal BitmapSource BitmapSource
        {
            get { return _bitmapSource; }
            set { _bitmapSource = value; }
        }
        internal int Size
        {
            get { return _size; }
            set { _size = value; }
        }
        internal double FrameWidth
        {
            get { return _frameWidth; }
            set { _frameWidth = value; }
        }
        internal double FrameHeight
        {
            get { return _frameHeight; }
            set { _frameHeight = value; }
        }
        internal int FrameColor
        {
            get { return _frameColor; }
            set { _frameColor = value; }
        }
        internal double PenWidth
        {
            get { return _penWidth; }
            set { _penWidth = value; }
        }

        /// <summary>
        /// クラスの各プロパティ値を初期化
        /// </summary>
        public CDtThumbnailParam()
        {
            _bitmapSource = null;
            _size = 0;
            _frameWidth = 0;
            _frameHeight = 0;
            _frameColor = 0;
            _penWidth = 0;
        }

        public override string ToString()
        {
            string returnValue = string.Empty;
            try
            {
                System.Text.StringBuilder buf = new System.Text.StringBuilder();

                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "BitmapSource: {0}",
                    BitmapSource);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", Size: {0}",
                    Size);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", FrameWidth: {0}",
                    FrameWidth);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", FrameHeight: {0}",
                    FrameHeight);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", FrameColor: {0}",
                    FrameColor);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", PenWidth: {0}",
                    PenWidth);

                returnValue = buf.ToString();
            }
            catch (Exception)
            {
                returnValue = string.Empty;
                throw;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// サムネイル作成に必要なPDFページイメージ情報を管理するクラス
    /// </summary>
    internal class CDtPDFPageParam
    {
        /// <summary>
        /// PageWidth and PageHeight are in device pixels, as set by getPDFPageParam.
        /// getThumbnailParam uses only their ratio.
        /// </summary>
        private double _pageWidth;
        private double _pageHeight;
        private BitmapSource _bitmapSource;
        private DtPDFThumbnailType _thumbnailType;

        /// <summary>
        /// PDFページの横サイズを取得/設定
        /// </summary>
        internal double PageWidth
        {
            get { return _pageWidth; }
            set { _pageWidth = value; }
        }

        /// <summary>
        /// PDFページの縦サイズを取得/設定
        /// </summary>
        internal double PageHeight
        {
            get { return _pageHeight; }
            set { _pageHeight = value; }
        }

        /// <summary>
        /// PDFページをBitmapSourceに変換したものを取得/設定
        /// </summary>
        internal BitmapSource BitmapSource
        {
            get { return _bitmapSource; }
            set { _bitmapSource = value; }
        }

        /// <summary>
        /// PDFページから作成した作成するサムネイルの種類を取得/設定
        /// </summary>
        internal DtPDFThumbnailType ThumbnailType
        {
            get { return _thumbnailType; }
            set { _thumbnailType = value; }
        }

        /// <summary>
        /// クラスの各プロパティ値を初期化
        /// </summary>
        public CDtPDFPageParam()
        {
            _pageWidth = 0.0;
            _pageHeight = 0.0;
            _bitmapSource = null;
            // The default type is the large thumbnail. getThumbnailParam compares this value with
            // the requested type to decide whether to rescale.
            _thumbnailType = DtPDFThumbnailType.eTargetPageThumbnail;
        }

        public override string ToString()
        {
            string returnValue = string.Empty;
            try
            {
                System.Text.StringBuilder buf = new System.Text.StringBuilder();

                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "PageWidth: {0}",
                    PageWidth);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", PageHeight: {0}",
                    PageHeight);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", BitmapSource: {0}",
                    BitmapSource);
                buf.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", ThumbnailType: {0}",
                    ThumbnailType);

                returnValue = buf.ToString();
            }
            catch (Exception)
            {
                returnValue = string.Empty;
                throw;
            }

            return returnValue;
        }
    }
}
