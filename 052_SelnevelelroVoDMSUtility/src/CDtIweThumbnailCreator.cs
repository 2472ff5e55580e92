/*
 * Builds framed big, middle and small thumbnail bitmaps of a file's first page with WPF.
 * GetIweThumbnailSet first loads page 0 through CDtDMImageLib into m_originalImage, scaled so its
 * longer side is at most 256 units, running on the caller's thread if it is STA and otherwise on a
 * new STA thread. For each size the set type asks for, getThumbnailParam fits the image into a
 * square of that size, and a new STA thread draws it into m_renderImage. Workers report back
 * through the shared m_staEvent, m_staException and image fields while the caller blocks, so calls
 * on one instance must not overlap.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using System.Threading;
using System.Windows.Threading;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Utility
{
    using Exception = System.Exception;
    /// <summary>
    /// CDtIweThumbnailRenderingParamラッパークラス
    /// </summary>
    internal class CDtIweThumbnailRenderingParam
    {
        /// <summary>ビットマップ</summary>
        private BitmapSource _bitmapSource;

        /// <summary>出力サイズ</summary>
        private int _size;

        /// <summary>出力幅</summary>
        private double _frameWidth;

        /// <summary>出力高さ</summary>
        private double _frameHeight;

        /// <summary>フレーム線色</summary>
        private int _frameColor;

        /// <summary>線の太さ</summary>
        private double _penWidth;

        /// <summary>
        /// ビットマップ
        /// </summary>
        internal BitmapSource BitmapSource
        {
            get { return _bitmapSource; }
            set { _bitmapSource = value; }
        }

        /// <summary>
        /// 出力サイズ
        /// </summary>
        internal int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// 出力幅
        /// </summary>
        internal double FrameWidth
        {
            get { return _frameWidth; }
            set { _frameWidth = value; }
        }

        /// <summary>
        /// 出力高さ
        /// </summary>
        internal double FrameHeight
        {
            get { return _frameHeight; }
            set { _frameHeight = value; }
        }

        /// <summary>
        /// フレーム線色
        /// </summary>
        internal int FrameColor
        {
            get { return _frameColor; }
            set { _frameColor = value; }
        }

        /// <summary>
        /// 線の太さ
        /// </summary>
        internal double PenWidth
        {
            get { return _penWidth; }
            set { _penWidth = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIweThumbnailRenderingParam()
        {
            // Every value starts at zero or null; getThumbnailParam fills each one before the
            // object is handed to a render thread.
            _bitmapSource = null;
            _size = 0;
            _frameWidth = 0;
            _frameHeight = 0;
            _frameColor = 0;
            _penWidth = 0;
        }

        /// <summary>
        /// デバッグ用ToString
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string ret = string.Empty;
            try
            {
                // Lists each setting as "Name: value" using the current culture for numbers; the
                // bitmap is shown by its own ToString.
                StringBuilder str = new StringBuilder();
                str.AppendFormat(CultureInfo.CurrentCulture, "{0}: {1}", "BitmapSource", BitmapSource);
                str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "Size", Size);
                str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "FrameWidth", FrameWidth);
                str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "FrameHeight", FrameHeight);
                str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "FrameColor", FrameColor);
                str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "PenWidth", PenWidth);
                ret = str.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }
            return ret;
        }
    }

    /// <summary>
    /// CDtIweThumbnailCreatorクラス
    /// </summary>
    public class CDtIweThumbnailCreator : IDisposable
    {
        private Selnevel.iW.Common.Library.Log.CIwLogger m_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("MCU");

        private const double PAGE_SIZE_WIDTH_MAX = 8.978432e+07;

        private const double PAGE_SIZE_HEIGHT_MAX = 8.978432e+07;

        /// <summary>
        /// 非同期実行用イベント
        /// </summary>
        private ManualResetEvent m_staEvent;

        /// <summary>
        /// 中サムネイル
        /// </summary>
        private RenderTargetBitmap m_renderImage;

        /// <summary>
        /// もとの画像
        /// </summary>
        private BitmapSource m_originalImage;

        /// <summary>
        /// STAスレッドの中で発生した例外
        /// </summary>
        private Exception m_staException;
        /// <summary>
        /// 全てのサムネイルを作成するかどうか
        /// </summary>
        private bool m_IsAllCreate;
        /// <summary>
        /// サムネイルセットタイプでコールされたかどうか
        /// </summary>
        public bool IsAllCreate
        {
            // Only switches which getBitmapSource overload GetIweThumbnailSet calls; both paths
            // compute the same rendering parameters.
            get{ return m_IsAllCreate;}
            set{ m_IsAllCreate = value;}
        }
        /// <summary>
        /// サムネイルセットを作成する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_ThumbnailSetType">エピテーマサムネイルセットタイプ</param>
        /// <returns>サムネイルセットのインスタンス</returns>
        public CDtPDFThumbnailSet GetIweThumbnailSet(string i_filePath,
                                                     DtThumbnailSetType i_ThumbnailSetType)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." +
                                          MethodBase.GetCurrentMethod().Name,
                                          "{0}, {1}", i_filePath,
                                          i_ThumbnailSetType);

                CDtPDFThumbnailSet thumbnailSet = new CDtPDFThumbnailSet();
                BitmapSource targetBitmapSource = null;
                BitmapSource middleBitmapSource = null;
                BitmapSource smallBitmapSource = null;

                // Must run before the switch: every branch reads m_originalImage, which this call
                // fills or else fails by throwing.
                createOriginalBitmapSource(i_filePath);

                // Set types other than the three listed match no case and leave all three bitmaps
                // null.
                switch (i_ThumbnailSetType)
                {
                    case DtThumbnailSetType.eThumbnails_TargetPageOnly:
                        // Both branches give the same three bitmaps, because the two-argument
                        // getBitmapSource makes the same getThumbnailParam call that the else
                        // branch makes explicitly.
                        if (IsAllCreate)
                        {
                            targetBitmapSource =
                            getBitmapSource(m_originalImage,
                                            DtPDFThumbnailType.eTargetPageThumbnail);
                            middleBitmapSource =
                                getBitmapSource(m_originalImage,
                                                DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                            smallBitmapSource =
                                getBitmapSource(m_originalImage,
                                                DtPDFThumbnailType.eTargetPageSmallThumbnail);
                        }
                        else
                        {
                            CDtIweThumbnailRenderingParam targetBitmapParam =
                                    getThumbnailParam(m_originalImage,
                                                      DtPDFThumbnailType.eTargetPageThumbnail);
                            targetBitmapSource = getBitmapSource(targetBitmapParam);

                            CDtIweThumbnailRenderingParam middleBitmapParam =
                                    getThumbnailParam(m_originalImage,
                                                      DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                            middleBitmapSource =
                                    getBitmapSource(middleBitmapParam);

                            CDtIweThumbnailRenderingParam smallBitmapParam =
                                    getThumbnailParam(m_originalImage,
                                                      DtPDFThumbnailType.eTargetPageSmallThumbnail);
                            smallBitmapSource =
                                getBitmapSource(smallBitmapParam);
                        }

                        break;
                    // Same as the case above without the big thumbnail, so BigBmp stays null.
                    case DtThumbnailSetType.eThumbnails_TargetPageOnly_ExcludeLargeThumb:

                        if (IsAllCreate)
                        {
                            middleBitmapSource =
                                getBitmapSource(m_originalImage,
                                                DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                            smallBitmapSource =
                                getBitmapSource(m_originalImage,
                                                DtPDFThumbnailType.eTargetPageSmallThumbnail);
                        }
                        else
                        {
                            CDtIweThumbnailRenderingParam middleBitmapParam =
                                    getThumbnailParam(m_originalImage,
                                                      DtPDFThumbnailType.eTargetPageMiddleThumbnail);
                            middleBitmapSource =
                                    getBitmapSource(middleBitmapParam);

                            CDtIweThumbnailRenderingParam smallBitmapParam =
                                    getThumbnailParam(m_originalImage,
                                                      DtPDFThumbnailType.eTargetPageSmallThumbnail);
                            smallBitmapSource =
                                getBitmapSource(smallBitmapParam);
                        }
                        break;
                    case DtThumbnailSetType.eThumbnails_TargetPageOnly_BigSizeOnly:
                        // 大サムネイル作成は必ず行うのでかわらない
                        targetBitmapSource =
                            getBitmapSource(m_originalImage,
                                            DtPDFThumbnailType.eTargetPageThumbnail);
                        break;
                }

                // 結果格納
                thumbnailSet.BigBmp = targetBitmapSource;
                thumbnailSet.MiddleBmp = middleBitmapSource;
                thumbnailSet.SmallBmp = smallBitmapSource;

                return thumbnailSet;
            }
            finally
            {
                m_logger.LogFunctionEnd(GetType().Name + "." +
                                        MethodBase.GetCurrentMethod().Name);
            }
        }

        #region IDisposable メンバ

        /// <summary>
        ///   リソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   オーバーロードされたDisposeメソッド。
        /// </summary>
        /// <param name="disposing">破棄するかどうか</param>
        private void Dispose(bool disposing)
        {
            // Only closes an event left behind; normally each wait closes and clears it itself.
            if (disposing)
            {
                if (m_staEvent != null)
                {
                    m_staEvent.Close();
                    m_staEvent = null;
                }
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// もともとのビットマップを作成する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        private void createOriginalBitmapSource(string i_filePath)
        {
            // スレッドがSTAかどうかチェック
            if (Thread.CurrentThread.GetApartmentState() ==
                ApartmentState.STA)
            {
                // STAだったらそのまま処理を続ける
                originalImageRenderingOnVisualAsync(i_filePath);
            }
            else
            {
                // 操作完了まで待つためのイベント
                this.m_staEvent = new ManualResetEvent(false);

                // STAからスローした例外を格納するための変数
                this.m_staException = null;

                // 処理をSTAのスレッドを作って実行
                Thread thread = new Thread(
                    new ParameterizedThreadStart(originalImageRenderingOnVisualAsync));

                // A background thread does not keep the process running on exit; the STA apartment
                // is what WPF imaging and dispatcher objects need.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start(i_filePath);

                // 完了を待って資源解放
                this.m_staEvent.WaitOne();
                // Clearing the field matters: when a later call renders directly on an STA caller,
                // the null event makes the worker's finally skip the dispatcher shutdown and
                // signal.
                this.m_staEvent.Close();
                this.m_staEvent = null;
            }

            // STAスレッドで例外発生した場合に呼出し元でキャッチする
            if (m_staException != null)
            {
                // A worker exception is logged again here and rethrown on the caller's thread, so
                // GetIweThumbnailSet fails with it.
                this.m_logger.LogErrorException(m_staException);
                throw m_staException;
            }
            return;
        }

        /// <summary>
        /// スレッドを作って STA で処理を実行する
        /// </summary>
        /// <param name="data">filePath</param>
        [SecurityPermissionAttribute(SecurityAction.Demand)]
        private void originalImageRenderingOnVisualAsync(object data)
        {
            CDtDMImageLib iwDoc = null;
            try
            {
                iwDoc = new CDtDMImageLib(data as string);

                Size pageSize = iwDoc.GetPageSize(0);
                // Caps the longer side at 256 without enlarging: a 612×792 page gives 256/792 ≈
                // 0.323, a 200×100 page gives 1.28 capped to 1, and a zero-size page gives
                // infinity capped to 1.
                iwDoc.ImageScale = Math.Min(1, 256 / Math.Max(pageSize.Width, pageSize.Height));

                // Stored in a field rather than returned, since a thread entry point has no return
                // value; the caller reads it after the wait.
                m_originalImage = iwDoc.GetPageImage(0, true, true);
            }
            catch (Exception ex)
            {
                // Kept for the caller to rethrow after the wait, so the exception does not escape
                // this thread.
                m_staException = ex;
                this.m_logger.LogErrorException(m_staException);
            }
            finally
            {
                if (iwDoc != null)
                {
                    // リソース解放
                    iwDoc.Dispose();
                }

                // 待っているイベントを終了させる
                if (m_staEvent != null)
                {
                    // Queues a shutdown on this thread's dispatcher and runs it until that
                    // shutdown is processed, so the dispatcher has ended before Set releases the
                    // waiting caller.
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    Dispatcher.Run();
                    m_staEvent.Set();
                }
            }
            return;
        }

        /// <summary>サムネイルビットマップ作成を実行する</summary>
        /// <param name="i_bitmapSource">もともとの画像</param>
        /// <param name="i_ThumbType">サムネイルサイズ(大，中，小)</param>
        /// <returns>作成したビットマップ</returns>
        private BitmapSource getBitmapSource(BitmapSource i_bitmapSource,
                                             DtPDFThumbnailType i_ThumbType)
        {
            CDtIweThumbnailRenderingParam renderingParam = getThumbnailParam(i_bitmapSource, i_ThumbType);
            return getBitmapSource(renderingParam);
        }

        /// <summary>サムネイルビットマップ作成を実行する</summary>
        /// <param name="i_ThumbnailParam">サムネイルビットマップ作成パラメータ</param>
        /// <returns>作成したビットマップ</returns>
        private BitmapSource getBitmapSource(CDtIweThumbnailRenderingParam i_ThumbnailParam)
        {
            // 操作完了まで待つためのイベント
            this.m_staEvent = new ManualResetEvent(false);

            // STAからスローした例外を格納するための変数
            this.m_staException = null;

            // 処理をSTAのスレッドを作って実行
            Thread thread = new Thread(
                new ParameterizedThreadStart(addRenderingOnVisualAsync));

            // A fresh STA thread is started for every bitmap and the caller blocks until it
            // signals; the next call overwrites m_renderImage, so each result is returned before
            // the next render starts.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(i_ThumbnailParam);
            this.m_staEvent.WaitOne();
            this.m_staEvent.Close();
            this.m_staEvent = null;

            // STAスレッドで例外発生した場合に呼出し元でキャッチする
            if (m_staException != null)
            {
                this.m_logger.LogErrorException(m_staException);
                throw m_staException;
            }
            // Returns the bitmap the worker left in the shared field; it was frozen there, so this
            // thread can use it.
            return m_renderImage;
        }


        [SecurityCriticalAttribute]
        private static CDtIweThumbnailRenderingParam getThumbnailParam(BitmapSource i_bitmapSource, DtPDFThumbnailType i_ThumbType)
        {
            CDtIweThumbnailRenderingParam renderingParam = new CDtIweThumbnailRenderingParam();
            CDtThumbnailVisualData targetBitmapParam
                    = new CDtThumbnailVisualData(i_ThumbType);

            // Colour, pen width and square side length come from CDtThumbnailVisualData for the
            // requested size.
            renderingParam.FrameColor = targetBitmapParam.FrameColor;
            renderingParam.PenWidth = targetBitmapParam.PenWidth;
            renderingParam.Size = targetBitmapParam.Size;

            double imageWidth = i_bitmapSource.Width;
            double imageHeight = i_bitmapSource.Height;
            renderingParam.BitmapSource = i_bitmapSource;

            // Scales the longer side to Size and keeps the aspect ratio: a 200×256 image with Size
            // 100 gives a 78.125×100 frame, and a square image takes the else branch and fills the
            // whole square.
            if (imageWidth < imageHeight)
            {
                renderingParam.FrameWidth = renderingParam.Size * (imageWidth / imageHeight);
                renderingParam.FrameHeight = renderingParam.Size;
            }
            else
            {
                renderingParam.FrameWidth = renderingParam.Size;
                renderingParam.FrameHeight = renderingParam.Size * (imageHeight / imageWidth);
            }

            return renderingParam;
        }

        /// <summary>スレッドを処理を実行する</summary>
        /// <param name="data">ビットマップ作成パラメータ</param>
        private void addRenderingOnVisualAsync(object data)
        {
            try
            {
                this.m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // The parameter object arrives as the single argument passed through Thread.Start.
                CDtIweThumbnailRenderingParam thumbnailParam = data as CDtIweThumbnailRenderingParam;

                int size = thumbnailParam.Size;
                int frameColor = thumbnailParam.FrameColor;
                double pinWidth = thumbnailParam.PenWidth;
                double frameWidth = thumbnailParam.FrameWidth;
                double frameHeight = thumbnailParam.FrameHeight;

                BitmapFrame bitmapFrame = BitmapFrame.Create(thumbnailParam.BitmapSource);
                // The canvas is always a Size×Size square at 96 DPI, so its pixel count equals
                // Size in each direction whatever the image's shape.
                m_renderImage = new RenderTargetBitmap(size, size, s_getBitmapResolution, s_getBitmapResolution, PixelFormats.Pbgra32);

                DrawingVisual drawingVisual = new DrawingVisual();
                // Centres the fitted image: with Size 100 and a 78.125×100 frame, the left edge is
                // at (100 − 78.125) / 2 = 10.9375 and the top at 0.
                Rect rect = new Rect(new Point((size - frameWidth) / 2, (size - frameHeight) / 2), new Size(frameWidth, frameHeight));

                // render drawing content
                DrawingContext drawingContext = drawingVisual.RenderOpen();
                // The white background fills the parts of the square the image does not cover.
                drawingContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, size, size));
                drawingContext.DrawImage(bitmapFrame, rect);
                // One byte value for red, green and blue gives a grey frame colour.
                SolidColorBrush brush = new SolidColorBrush(Color.FromRgb((byte)frameColor, (byte)frameColor, (byte)frameColor));
                // A pen stroke is centred on its rectangle, so insetting the rectangle by the pen
                // width keeps the whole frame inside the image area; with pen width 1 the stroke
                // runs from 0.5 to 1.5 units inside each image edge.
                drawingContext.DrawRectangle(null, new Pen(brush, pinWidth), new Rect((size - frameWidth) / 2 + pinWidth, (size - frameHeight) / 2 + pinWidth, frameWidth - pinWidth * 2, frameHeight - pinWidth * 2));
                drawingContext.Close();

                m_renderImage.Render(drawingVisual);
                // Freezing lets the caller's thread use the bitmap after this worker ends.
                m_renderImage.Freeze();
                return;
            }
            catch (Exception ex)
            {
                m_staException = ex;
                this.m_logger.LogErrorException(m_staException);
            }
            finally
            {
                // Runs whether or not rendering failed, so the caller's WaitOne ends either way;
                // the dispatcher this thread created is shut down before the signal.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
                // 待っているイベントを終了させる
                m_staEvent.Set();
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>
        /// At 96 DPI one device-independent unit equals one pixel, so the thumbnail's pixel size
        /// matches the Size value.
        /// </summary>
        private static double s_getBitmapResolution = 96;
    }
}
