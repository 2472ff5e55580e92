/*
 * Converts thumbnail image data between byte arrays and image objects through one
 * ImageSourceConverter shared by all calls, and encodes a WPF BitmapSource back into PNG bytes.
 * TryFreeze makes a WPF Freezable read-only when that is allowed.
 */
namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System.Drawing;
    using System.IO;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// サムネイル作成ユーティリティクラス
    /// </summary>
    public static class CDtThumbnailUtility
    {
        /// <summary>
        /// ImageSourceConverterのオブジェクト
        /// </summary>
        private static ImageSourceConverter imgscnv = new ImageSourceConverter();

        /// <summary>
        /// バイト配列をImageSourceのオブジェクトを返す
        /// </summary>
        /// <param name="data">バイト配列</param>
        /// <returns>ImageSourceのオブジェクト</returns>
        public static ImageSource ByteArrayToImageSource(byte[] data) 
        {
            // The converter decodes the bytes into an ImageSource; data it cannot decode makes
            // ConvertFrom throw.
            return (ImageSource)imgscnv.ConvertFrom(data);
        }

        /// <summary>
        /// バイト配列をImageのオブジェクトを返す
        /// </summary>
        /// <param name="data">バイト配列</param>
        /// <returns>Imageのオブジェクト</returns>
        public static Image ByteArrayToImage(byte[] data)
        {
            return (Image)imgscnv.ConvertFrom(data);
        }

        /// <summary>
        /// バイト配列を引数で指定したパスに保存しImageのオブジェクトを返す
        /// </summary>
        /// <param name="data">バイト配列</param>
        /// <param name="i_fileName">ファイルパス</param>
        /// <returns>Imageのオブジェクト</returns>
        public static Image ByteArrayToFile(byte[] data, string i_fileName)
        {
            Image result = (Image)imgscnv.ConvertFrom(data);
            result.Save(i_fileName);
            return result;
        }

        /// <summary>
        /// ImageSourceをバイト配列に変換
        /// </summary>
        /// <param name="i_bs">BitmapSourceオブジェクト</param>
        /// <returns>バイト配列</returns>
        /// <remarks>BitmapConvertを利用する場合、不透過の設定を利用して透過してはならない。
        /// 不透過はバイト配列から当該ファイルのThumbnailプロパティに保存する際
        /// （csファイルではPropVariantString2列に格納）、透過して保存できない為
        /// </remarks>
        [SecurityPermissionAttribute(SecurityAction.Demand)]
        public static byte[] ImageToByteArray(BitmapSource i_bs)
        {
            // PNG is lossless and keeps the alpha channel; the source is stored as a single frame.
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(i_bs));

            byte[] data;
            using (MemoryStream temp = new MemoryStream())
            {
                encoder.Save(temp);
                // ToArray copies the written bytes out before the stream is disposed at the end of
                // the using block.
                data = temp.ToArray();
            }

            return data;
        }

        /// <summary>
        /// Freeze状態にする。
        /// </summary>
        /// <param name="image">Freeze状態にしたいオブジェクト</param>
        public static void TryFreeze(Freezable image)
        {
            // Freeze throws when CanFreeze is false, so this check turns that case, and null, into
            // a no-op.
            if (image != null && image.CanFreeze)
            {
                image.Freeze();
            }
        }
    }
}
