/*
 * Supplies two fixed 96x128 placeholder page images for the new-arrivals thumbnails: a blank page
 * shown while a thumbnail loads, and a page with an X shown when loading fails. Each getter
 * creates its image on first use under one shared lock and then keeps returning that same
 * instance. Both images come from createPageImage, which draws into a DrawingVisual, renders it to
 * a bitmap and freezes it. Because the bitmap is frozen, the thumbnail thread and the UI thread
 * can read it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着一覧のサムネールに使う固定画像(取得中、取得失敗)を作成する
    /// </summary>
    /// <remarks>
    /// 画像は一度だけ作成してFreezeし、サムネール取得スレッドとUIスレッドで共有する。
    /// </remarks>
    internal static class CDtThumbnailImagesUtility
    {
        #region 定数

        /// <summary>画像の幅(ピクセル)</summary>
        private const int IMAGE_WIDTH = 96;

        /// <summary>画像の高さ(ピクセル)</summary>
        private const int IMAGE_HEIGHT = 128;

        /// <summary>画像の解像度(DPI)</summary>
        private const double IMAGE_DPI = 96.0;

        #endregion

        #region メンバ変数

        /// <summary>排他用オブジェクト</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>取得中の画像</summary>
        private static BitmapSource s_initialImage;

        /// <summary>取得失敗の画像</summary>
        private static BitmapSource s_failureImage;

        #endregion

        #region メソッド

        /// <summary>
        /// サムネール取得中に表示する画像(白紙のページ)を取得する
        /// </summary>
        /// <returns>取得中の画像</returns>
        public static BitmapSource GetInitialImage()
        {
            // Both getters share one lock, so each image is created at most once even when the two
            // threads ask at the same moment.
            lock (s_lockObject)
            {
                if (s_initialImage == null)
                {
                    // The image is created only on the first call. Later calls return the same
                    // frozen object.
                    s_initialImage = createPageImage(false);
                }
                return s_initialImage;
            }
        }

        /// <summary>
        /// サムネールを取得できなかった時に表示する画像(×印のページ)を取得する
        /// </summary>
        /// <returns>取得失敗の画像</returns>
        public static BitmapSource GetFailureImage()
        {
            lock (s_lockObject)
            {
                if (s_failureImage == null)
                {
                    s_failureImage = createPageImage(true);
                }
                return s_failureImage;
            }
        }

        /// <summary>
        /// 枠付きのページ画像を描画する
        /// </summary>
        /// <param name="i_isFailure">true:×印を描く</param>
        /// <returns>Freeze済みの画像</returns>
        private static BitmapSource createPageImage(bool i_isFailure)
        {
            Pen borderPen = new Pen(Brushes.Gray, 1.0);
            // The half-pixel offset centers the 1-pixel gray stroke on pixel centers, which keeps
            // the border crisp. The width of 95 puts the right edge at 95.5, inside the 96-pixel
            // bitmap.
            Rect pageRect = new Rect(0.5, 0.5, IMAGE_WIDTH - 1, IMAGE_HEIGHT - 1);

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, borderPen, pageRect);
                if (i_isFailure)
                {
                    // This gives a square cross centered on the page. With 96x128, margin = 24 and
                    // the cross is 96 - 48 = 48 wide, so top = (128 - 48) / 2 = 40 and bottom =
                    // 88. The lines run from (24,40) to (72,88) and from (72,40) to (24,88).
                    double margin = IMAGE_WIDTH / 4.0;
                    double top = (IMAGE_HEIGHT - (IMAGE_WIDTH - margin * 2)) / 2.0;
                    double bottom = IMAGE_HEIGHT - top;
                    Pen crossPen = new Pen(Brushes.Gray, 2.0);
                    dc.DrawLine(crossPen, new Point(margin, top), new Point(IMAGE_WIDTH - margin, bottom));
                    dc.DrawLine(crossPen, new Point(IMAGE_WIDTH - margin, top), new Point(margin, bottom));
                }
            }

            // At 96 DPI one device-independent unit equals one pixel, so the drawing coordinates
            // map directly onto the 96x128 bitmap.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(IMAGE_WIDTH, IMAGE_HEIGHT, IMAGE_DPI, IMAGE_DPI, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Freezing makes the bitmap read-only, which lets it be shared across threads.
            bitmap.Freeze();
            return bitmap;
        }

        #endregion
    }
}
