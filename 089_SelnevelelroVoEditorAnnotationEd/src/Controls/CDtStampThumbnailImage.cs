/*
 * An Image whose DecodableImageSource holds a URI string. Each change of that string loads the
 * image and, if it is wider or taller than 40 pixels, scales it down to a small thumbnail before
 * setting Source. The scaled bitmap is encoded to TIFF in memory and decoded again, so Source
 * always ends up as a fully loaded BitmapImage. Any failure during loading is logged and
 * swallowed, leaving Source as it was.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// Thumbnail image class which display stamp annotation.<br />
    /// スタンプ注釈表示用サムネイル画像クラス<br />
    /// </summary>
    public class CDtStampThumbnailImage:System.Windows.Controls.Image
    {
        #region Fields

        /// <summary>
        /// Registered under the name DecodableImageSource; onDecodedImageSourceChanged runs on each
        /// value change, but not for the empty default.
        /// </summary>
        public static readonly DependencyProperty DecodableBitmapImageSourceProperty =
            DependencyProperty.Register
            (
            "DecodableImageSource",
            typeof(String),
            typeof(CDtStampThumbnailImage),
            new FrameworkPropertyMetadata
                (
                String.Empty,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                onDecodedImageSourceChanged
                )
            );

        /// <summary>
        /// WPF's device-independent DPI; pixel targets are scaled by DpiX or DpiY divided by this
        /// value.
        /// </summary>
        private static int DEFAULT_DPI_VALUE = 96;
        /// <summary>
        /// Pixel size above which the image is reduced; it is also the base target for whichever
        /// side exceeds it more.
        /// </summary>
        private static int DECODE_VALUE = 40;

        #endregion

        #region Constructors

        public CDtStampThumbnailImage() : base()
        {
        }

        #endregion

        #region DependencyProperty

        /// <summary>
        /// Value of DecodableImageSource DependencyProperty.<br />
        /// サムネイル画像デコードが必要なURIを定義する。<br />
        /// </summary>
        public String DecodableImageSource
        {
            get { return (String)GetValue(DecodableBitmapImageSourceProperty); }
            set { SetValue(DecodableBitmapImageSourceProperty, value); }
        }

        #endregion

        #region Delegate, event

        private static void onDecodedImageSourceChanged(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart
                (
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
                io_element, io_args
                );

                CDtStampThumbnailImage tempElement = io_element as CDtStampThumbnailImage;

                if (tempElement != null)
                {
                        Int32 tempDecodePixelHeight = 0;

                        BitmapImage tempBitmapImage = new BitmapImage();
                        tempBitmapImage.BeginInit();
                        // OnLoad reads the whole image during EndInit, so pixel sizes and DPI are
                        // available right after.
                        tempBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        tempBitmapImage.UriSource = new Uri(tempElement.DecodableImageSource);
                        tempBitmapImage.EndInit();
                        BitmapSource tempBitmapSource = tempBitmapImage;

                        // Only images over 40 pixels in width or height are reduced; smaller ones
                        // are used as loaded.
                        if ((DECODE_VALUE < tempBitmapSource.PixelWidth) || (DECODE_VALUE < tempBitmapSource.PixelHeight))
                        {

                            Double tempWidthDifference = tempBitmapSource.PixelWidth - DECODE_VALUE;
                            Double tempHeightDifference = tempBitmapSource.PixelHeight - DECODE_VALUE;

                            // The side that exceeds 40 by more sets the scale. Taller case: 200 x
                            // 400 at 96 DPI gives differences of 160 and 360, a target height of
                            // 40 and a rate of 0.1, so the result is 20 x 40.
                            if (tempWidthDifference < tempHeightDifference)
                            {
                                tempDecodePixelHeight = Convert.ToInt32(DECODE_VALUE * (tempBitmapSource.DpiY / DEFAULT_DPI_VALUE));
                            }
                            else
                            {
                                // Wider case: 400 x 200 at 96 DPI gives a target width of 40, an
                                // aspect of 2, a height of 20 and a rate of 0.1, so the result is
                                // 40 x 20. At 192 DPI the target width doubles to 80.
                                Int32 tempWidth = Convert.ToInt32(DECODE_VALUE * (tempBitmapSource.DpiX / DEFAULT_DPI_VALUE));
                                Double aspectRatio = (double) tempBitmapSource.PixelWidth / tempBitmapSource.PixelHeight;
                                tempDecodePixelHeight = Convert.ToInt32(tempWidth / aspectRatio);
                            }

                            // The same rate on both axes keeps the aspect ratio.
                            Double tempRate =  (double) tempDecodePixelHeight / tempBitmapSource.PixelHeight;
                            tempBitmapSource = new TransformedBitmap(tempBitmapSource, new ScaleTransform(tempRate, tempRate));

                            // Encoding to TIFF and decoding with OnLoad turns the transformed
                            // bitmap into a BitmapImage whose pixels are read before the stream is
                            // disposed at the end of the using block.
                            using (MemoryStream tempMemoryStream = new MemoryStream())
                            {
                                var tempEncoder = new TiffBitmapEncoder();
                                tempEncoder.Frames.Add(BitmapFrame.Create(tempBitmapSource));
                                tempEncoder.Save(tempMemoryStream);
                                tempMemoryStream.Position = 0;

                                tempBitmapImage = new BitmapImage();
                                tempBitmapImage.BeginInit();
                                tempBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                tempBitmapImage.StreamSource = tempMemoryStream;
                                tempBitmapImage.EndInit();

                                tempBitmapSource = tempBitmapImage;
                            }
                        }

                        tempElement.Source = tempBitmapSource;
                }
            }
            catch (Exception tempException)
            {
                // Errors such as a relative or malformed URI string or an unreadable file are only
                // logged; Source keeps its previous value.
                CDtDefines.LOGGER.LogErrorException(tempException);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd
                (
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null
                );
            }
        }

        #endregion
    }
}
