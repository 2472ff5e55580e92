/*
 * Loads an image from an absolute URI into a frozen BitmapImage. OnLoad caching reads the whole
 * image at EndInit, so the source is not held afterward, and Freeze makes the result read-only and
 * usable from other threads.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 共通UIコントロールで使用する画像のユーティリティクラス
    /// </summary>
    internal static class CDtImageUtility
    {
        /// <summary>
        /// 画像の URI（pack URI など絶対 URI）から画像を読み込みます。読み込んだ画像は共有できるよう固定します。
        /// </summary>
        /// <param name="i_uri">画像の絶対 URI</param>
        /// <returns>読み込んだ画像</returns>
        internal static ImageSource CreateImageSource(string i_uri)
        {
            if (i_uri == null)
            {
                throw new ArgumentNullException("i_uri");
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // A relative URI string throws UriFormatException here, because only the absolute form
            // is accepted.
            image.UriSource = new Uri(i_uri, UriKind.Absolute);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
