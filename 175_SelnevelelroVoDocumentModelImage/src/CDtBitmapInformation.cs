/*
 * Reads an encoded image's byte array, held by CDtCorrectImageData, into a WPF BitmapFrame and
 * keeps its size, resolution, pixel format and palette as plain properties. Both constructors are
 * private, so GetBitmapInformation is the way to build an instance from outside. It wraps the
 * bytes in a read-only MemoryStream, creates a frame and hands it to the private constructor,
 * which reads each value out while the stream is still open. IsMonochromeBinaryImage and
 * IsCrosswiseImage then answer from those stored values alone, without touching the image again.
 */
namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    ///     <para>修正画像の情報クラス。</para>
    /// </summary>
    public class CDtBitmapInformation
    {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBitmapInformation.";

        /// <summary>
        ///     <para>プロパティ Width。</para>
        ///     <para>修正画像インスタンスの Width。</para>
        /// </summary>
        public double Width
        {
            // Measured in WPF device-independent units of 1/96 inch, not pixels. For example, a
            // frame 1200 pixels wide at 300 dpi gives 1200 * 96 / 300 = 384.
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ Height。</para>
        ///     <para>修正画像インスタンスの Height。</para>
        /// </summary>
        public double Height
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ PixelWidth。</para>
        ///     <para>修正画像インスタンスの PixelWidth。</para>
        /// </summary>
        public int PixelWidth
        {
            // This is the actual pixel count. IsCrosswiseImage compares it with PixelHeight rather
            // than using the unit-based Width and Height.
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ PixelHeight。</para>
        ///     <para>修正画像インスタンスの PixelHeight。</para>
        /// </summary>
        public int PixelHeight
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ DpiX。</para>
        ///     <para>修正画像インスタンスの DpiX。</para>
        /// </summary>
        public double DpiX
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ DpiY。</para>
        ///     <para>修正画像インスタンスの DpiY。</para>
        /// </summary>
        public double DpiY
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ Format。</para>
        ///     <para>修正画像インスタンスの Format。</para>
        /// </summary>
        public PixelFormat Format
        {
            // IsMonochromeBinaryImage keys off this value: BlackWhite counts directly, while
            // Indexed1 counts only with a suitable Palette.
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ Palette。</para>
        ///     <para>修正画像インスタンスの Palette。</para>
        /// </summary>
        public BitmapPalette Palette
        {
            // Null when the decoded frame has no palette, which makes an Indexed1 image fail the
            // two-colour check.
            get; set;
        }
        /// <summary>
        ///     <para>デフォルトコンストラクタ。</para>
        /// </summary>
        private CDtBitmapInformation()
        {
        }

        /// <summary>
        ///     <para>Bitmap画像情報作成用コンストラクタ。</para>
        /// </summary>
        /// <param name="i_bitmapSource">
        ///     <para>BitmapSource インスタンス。</para>
        /// </param>
        private CDtBitmapInformation(BitmapSource i_bitmapSource)
        {
            string logFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(logFunctionName, "Argument1 = {0}", nameof(i_bitmapSource));

                // GetBitmapInformation calls this constructor inside its using block, so the
                // frame's stream is still open while these values are read.
                this.Width = i_bitmapSource.Width;
                this.Height = i_bitmapSource.Height;
                this.PixelWidth = i_bitmapSource.PixelWidth;
                this.PixelHeight = i_bitmapSource.PixelHeight;
                this.DpiX = i_bitmapSource.DpiX;
                this.DpiY = i_bitmapSource.DpiY;
                this.Format = i_bitmapSource.Format;
                // Builds a new BitmapPalette from the source palette's colours instead of holding
                // the frame's own palette object. A frame without a palette leaves Palette null.
                this.Palette = (null != i_bitmapSource.Palette) ? new BitmapPalette(i_bitmapSource.Palette.Colors) : null;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(logFunctionName, null);
            }
        }

        /// <summary>
        ///     <para>自身の文字列表現を返す。</para>
        /// </summary>
        /// <returns>
        ///     <para>自身の文字列表現を返す。</para>
        /// </returns>
        public override string ToString()
        {
            // Passes alternating name and value arguments, starting with the base object's text
            // under the name Base.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                nameof(this.Width), this.Width,
                nameof(this.Height), this.Height,
                nameof(this.PixelWidth), this.PixelWidth,
                nameof(this.PixelHeight), this.PixelHeight,
                nameof(this.DpiX), this.DpiX,
                nameof(this.DpiY), this.DpiY,
                nameof(this.Format), this.Format,
                nameof(this.Palette), this.Palette);
        }

        /// <summary>
        ///     <para>修正画像情報を取得する。</para>
        /// </summary>
        /// <param name="i_bitmapMemory">
        ///     <para>修正画像情報を作成するためのインスタンス。</para>
        /// </param>
        /// <returns>
        ///     <para>画像情報インスタンスを返す。</para>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <para>i_bitmapMemory が null の場合。</para>
        /// </exception>
        public static CDtBitmapInformation GetBitmapInformation(CDtCorrectImageData i_bitmapMemory)
        {
            string logFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(nameof(GetBitmapInformation));

            CDtBitmapInformation bitmapInformation = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(logFunctionName, "Argument1 = {0}", nameof(i_bitmapMemory));

                if (null == i_bitmapMemory)
                {
                    // This is thrown inside the try, so the finally still writes the end log,
                    // reporting a null return value.
                    throw new ArgumentNullException(nameof(i_bitmapMemory));
                }

                // The stream is opened non-writable over the caller's own array. An instance
                // holding a null array makes the MemoryStream constructor throw
                // ArgumentNullException.
                using (MemoryStream memoryStream = new MemoryStream(i_bitmapMemory.GetImage(), false))
                {
                    // DelayCreation defers creating the frame's image content, and the constructor
                    // reads only size, dpi, format and palette. A decoding failure propagates out
                    // of here, and the end log then reports a null result.
                    bitmapInformation = new CDtBitmapInformation(BitmapFrame.Create(memoryStream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default));

                    return bitmapInformation;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(logFunctionName, "Return = {0}", bitmapInformation);
            }
        }

        /// <summary>
        ///     <para>２値の画像かどうか判定。</para>
        /// </summary>
        /// <param name="i_information">
        ///     <para>Bitmap画像情報作成用インスタンス。</para>
        /// </param>
        /// <returns>
        ///     <para>i_information が２値の画像情報の場合は true。</para>
        ///     <para>i_information が２値の画像情報以外の場合は false。</para>
        /// </returns>
        public static bool IsMonochromeBinaryImage(CDtBitmapInformation i_information)
        {
            bool rt = false;

            // A null argument skips both branches and yields false.
            if (null != i_information)
            {
                if (PixelFormats.BlackWhite == i_information.Format)
                {
                    // Format が BlackWhite の場合は入力画像が２値画像
                    rt = true;
                    CDtDefines.LOGGER.LogComment(1, "PixelFormats.BlackWhiteの画像が指定されました。");
                }
                else if (PixelFormats.Indexed1 == i_information.Format && null != i_information.Palette)
                {
                    // An Indexed1 image counts as binary only when its palette holds both pure
                    // black and pure white. For example, a palette of black and gray gives false,
                    // as does an Indexed1 image with no palette.
                    bool hasBlack = false;
                    bool hasWhite = false;
                    foreach (Color color in i_information.Palette.Colors)
                    {
                        // Color equality compares all four channels including alpha, so a
                        // semi-transparent black does not match Colors.Black.
                        if (color == Colors.Black)
                        {
                            hasBlack = true;
                        }
                        else if (color == Colors.White)
                        {
                            hasWhite = true;
                        }
                    }
                    rt = (hasBlack && hasWhite);
                }
            }

            return rt;
        }

        /// <summary>
        ///     <para>横画像かを判定する。</para>
        /// </summary>
        /// <returns>
        ///     <para>横画像の場合は、true。</para>
        ///     <para>横画像ではない場合は、false。</para>
        /// </returns>
        public bool IsCrosswiseImage()
        {
            // The comparison is strict: a 1200 by 800 pixel image is crosswise, while a square
            // 1000 by 1000 image is not.
            return this.PixelHeight < this.PixelWidth;
        }
    }
}
