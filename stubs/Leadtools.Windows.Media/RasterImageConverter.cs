// Stand-in for the LEADTOOLS imaging SDK (Leadtools.Windows.Media assembly): image to WPF bitmap.
// Written from the core's calls only.

using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Leadtools.Windows.Media
{
    /// <summary>
    /// Options of <see cref="RasterImageConverter.ConvertToSource"/>.
    /// </summary>
    public enum ConvertToSourceOptions
    {
        /// <summary>A plain copy of the pixels.</summary>
        None = 0
    }

    /// <summary>
    /// Converts images to WPF bitmaps.
    /// </summary>
    public static class RasterImageConverter
    {
        /// <summary>
        /// Copies an image into a new <see cref="BitmapSource"/> of the same size, depth and resolution (96 dpi
        /// where the image gives none). 32 bits per pixel becomes Bgra32 when the image is transparent, else Bgr32.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="options">Options.</param>
        /// <returns>The bitmap.</returns>
        public static ImageSource ConvertToSource(RasterImage image, ConvertToSourceOptions options)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException("image");
            }

            PixelFormat format;
            BitmapPalette palette = null;
            switch (image.BitsPerPixel)
            {
                case 1:
                    format = PixelFormats.Indexed1;
                    break;
                case 4:
                    format = PixelFormats.Indexed4;
                    break;
                case 8:
                    format = PixelFormats.Indexed8;
                    break;
                case 24:
                    format = PixelFormats.Bgr24;
                    break;
                default:
                    format = image.Transparent ? PixelFormats.Bgra32 : PixelFormats.Bgr32;
                    break;
            }

            RasterColor[] colors = image.GetPalette();
            if (colors != null)
            {
                List<Color> entries = new List<Color>(colors.Length);
                foreach (RasterColor c in colors)
                {
                    entries.Add(Color.FromRgb(c.R, c.G, c.B));
                }

                palette = new BitmapPalette(entries);
            }

            double dpiX = image.XResolution > 0 ? image.XResolution : 96;
            double dpiY = image.YResolution > 0 ? image.YResolution : 96;
            return BitmapSource.Create(image.Width, image.Height, dpiX, dpiY, format, palette, image.Data, image.BytesPerLine);
        }
    }
}
