/*
 * Turns a CDtESealData into an ImageSource that fits a 50-unit square, for showing an e-seal
 * preview. Text e-seals are drawn into a DrawingVisual by CDtSignatureLogoCreator and rendered to
 * a bitmap, which is shrunk when the drawing is larger than the square. Image e-seals are loaded
 * through CDtImageDataUtility and, when too large, decoded again at a reduced pixel size. Null
 * input, invisible seals and other e-seal types give null, and ConvertBack does nothing.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using System;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    /// <summary>
    /// CDtESealDataToImageSourceConverter
    /// Class
    /// </summary>
    public class CDtESealDataToImageSourceConverter : IValueConverter
    {
        #region Member
        /// <summary>
        ///基準値
        /// </summary>
        private double DEFAULT_IMAGE_SIDE = 50;

        /// <summary>
        ///基準比率
        /// </summary> 
        private double DEFAULT_IMAGE_RATIO = 1.0d;

        #endregion

        #region Implementation of IValueConverter
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_value">value</param>
        /// <param name="i_targetType">targetType</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object</returns>
        public object Convert(object i_value, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            ImageSource imageSource = null;
            CDtESealData esealData = i_value as CDtESealData;

            // Hidden e-seals and values that are not CDtESealData return null, so the target shows
            // no image.
            if (esealData != null && esealData.IsVisible)
            {
                double sideSize = DEFAULT_IMAGE_SIDE;

                if (esealData.ESealType == ESealTypes.TextESeal)
                {
                    #region elroVo 標準印影
                    DrawingVisual drawingVisual = CDtSignatureLogoCreator.MakeSignatureLogoVisual(esealData, MethodBase.GetCurrentMethod());


                    int pixelWidth;
                    int pixelHeight;

                    // The smaller of the two ratios keeps the aspect ratio while fitting both
                    // sides. Example: content 100 by 40 gives min(0.5, 1.25) = 0.5.
                    double scaleDown = Math.Min(sideSize / drawingVisual.ContentBounds.Width,
                                                       sideSize / drawingVisual.ContentBounds.Height);

                    // In the shrink case the visual is scaled by the factor and the bitmap is a
                    // fixed 50 by 50 pixels. With 0.5, the 100 by 40 drawing becomes 50 by 20
                    // inside it.
                    if (scaleDown < DEFAULT_IMAGE_RATIO)
                    {
                        ScaleTransform transform = new ScaleTransform(scaleDown, scaleDown);
                        drawingVisual.Transform = transform;

                        pixelWidth = System.Convert.ToInt32(sideSize);
                        pixelHeight = System.Convert.ToInt32(sideSize);
                    }
                    else
                    {
                        // Content that already fits is rendered at its own size, rounded up so no
                        // partial pixel is cut off; 30.2 by 20 gives a 31 by 20 bitmap.
                        pixelWidth = System.Convert.ToInt32(Math.Ceiling(drawingVisual.ContentBounds.Width));
                        pixelHeight = System.Convert.ToInt32(Math.Ceiling(drawingVisual.ContentBounds.Height));
                    }

                    // At 96 dpi one pixel equals one device-independent unit, so the pixel sizes
                    // above match the drawing units.
                    RenderTargetBitmap bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight,
                                                                       96d,
                                                                       96d,
                                                                       PixelFormats.Pbgra32);

                    bitmap.Render(drawingVisual);
                    imageSource = bitmap;
                    #endregion
                }
                else if (esealData.ESealType == ESealTypes.ImageESeal)
                {
                    #region ユーザ印影
                    // The as-cast yields null for any other ImageSource kind, which skips resizing
                    // and makes the result null.
                    BitmapImage bitmapImage = CDtImageDataUtility.GetImageSource(esealData.ImageSource) as BitmapImage;

                    if (bitmapImage != null)
                    {
                        int decodePixelSide = 0;
                        bool isRotate90degrees = false;

                        // Width and Height here are device-independent units, measured the same
                        // way as the text branch.
                        double scaleDown = Math.Min(sideSize / bitmapImage.Width,
                                                           sideSize / bitmapImage.Height);

                        if (scaleDown < DEFAULT_IMAGE_RATIO)
                        {
                            // The longer side drives the decode size. A portrait image uses DpiY
                            // and sets the rotation flag passed on below; a landscape or square
                            // one uses DpiX. Example: DpiY 192 gives 50 × 192 / 96 = 100 pixels.
                            if (bitmapImage.Width < bitmapImage.Height)
                            {
                                decodePixelSide = System.Convert.ToInt32(sideSize * (bitmapImage.DpiY / 96d));
                                isRotate90degrees = true;
                            }
                            else
                            {
                                decodePixelSide = System.Convert.ToInt32(sideSize * (bitmapImage.DpiX / 96d));
                            }

                            // The image is decoded again from the source data rather than scaled
                            // from the bitmap already loaded. An image that fits keeps the first
                            // load.
                            bitmapImage = CDtImageDataUtility.GetDecodedBitmapImage(esealData.ImageSource, decodePixelSide, isRotate90degrees);
                        }
                    }

                    imageSource = bitmapImage;
                    #endregion
                }
            }

            return imageSource;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="i_value">value</param>
        /// <param name="i_targetType">targetType</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object</returns>
        public object ConvertBack(object i_value, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            // Binding.DoNothing leaves the source untouched when the target changes.
            return Binding.DoNothing;
        }
        #endregion
    }
}
