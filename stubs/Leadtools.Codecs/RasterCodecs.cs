// Stand-in for the LEADTOOLS imaging SDK (Leadtools.Codecs assembly): loading and saving image files.
// Written from the core's calls only. Files are read and written through System.Drawing (GDI+): the first
// frame is loaded; saving writes TIFF with LZW compression.

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Leadtools.Codecs
{
    /// <summary>
    /// Loads and saves image files.
    /// </summary>
    public class RasterCodecs : IDisposable
    {
        #region Public methods

        /// <summary>
        /// Loads the first image of a file.
        /// </summary>
        /// <param name="fileName">The file.</param>
        /// <returns>The image.</returns>
        public RasterImage Load(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return this.Load(stream);
            }
        }

        /// <summary>
        /// Loads the first image of a stream.
        /// </summary>
        /// <param name="stream">The stream, read from its current position.</param>
        /// <returns>The image.</returns>
        public RasterImage Load(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            try
            {
                // Only formats that GDI+ can decode load here, while LEADTOOLS reads many more
                // file formats through its own codecs.
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    return ToRasterImage(bitmap);
                }
            }
            catch (ArgumentException ex)
            {
                throw new RasterException(RasterExceptionCode.FileFormat, "The data is not a readable image.", ex);
            }
            catch (OutOfMemoryException ex)
            {
                throw new RasterException(RasterExceptionCode.NoMemory, "No memory to load the image.", ex);
            }
        }

        /// <summary>
        /// Saves an image to a file.
        /// </summary>
        /// <param name="image">The image; it is not changed.</param>
        /// <param name="fileName">The file, overwritten if it exists.</param>
        /// <param name="format">The format: <see cref="RasterImageFormat.TifLzw"/>.</param>
        /// <param name="bitsPerPixel">Depth to save at: that of the image, or 24 or 32.</param>
        public void Save(RasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            // Any other format throws in this stub, whereas the LEADTOOLS RasterCodecs.Save writes
            // many formats, among them JPEG, PNG and other TIFF compressions.
            if (format != RasterImageFormat.TifLzw)
            {
                throw new RasterException(RasterExceptionCode.FileFormat, "Only TIFF with LZW compression can be saved.", null);
            }

            RasterImage source = image;
            // Only the image's own depth, 24 or 32 is accepted, since ChangeBitsPerPixel throws
            // for any other value; LEADTOOLS can also reduce the depth, to 1 or 8 bits per pixel
            // for example, while saving.
            if (bitsPerPixel != image.BitsPerPixel)
            {
                source = new RasterImage(image.Width, image.Height, image.BitsPerPixel, image.GetPalette(), (byte[])image.Data.Clone());
                source.Transparent = image.Transparent;
                source.ChangeBitsPerPixel(bitsPerPixel);
            }

            try
            {
                using (Bitmap bitmap = ToBitmap(source))
                {
                    bitmap.SetResolution(image.XResolution, image.YResolution);
                    ImageCodecInfo tiffCodec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Tiff.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
                        bitmap.Save(fileName, tiffCodec, parameters);
                    }
                }
            }
            finally
            {
                if (!object.ReferenceEquals(source, image))
                {
                    source.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the size and resolution of the first image of a file.
        /// </summary>
        /// <param name="fileName">The file.</param>
        /// <param name="totalPages">Whether to count the pages (not needed by the callers; ignored).</param>
        /// <returns>The information.</returns>
        public CodecsImageInfo GetInformation(string fileName, bool totalPages)
        {
            // The totalPages flag has no effect and no page count is kept, unlike LEADTOOLS, which
            // counts the pages into CodecsImageInfo.TotalPages when the flag is true.
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    return new CodecsImageInfo(image.Width, image.Height,
                        (int)Math.Round(image.HorizontalResolution), (int)Math.Round(image.VerticalResolution));
                }
            }
            catch (ArgumentException ex)
            {
                throw new RasterException(RasterExceptionCode.FileFormat, "The file is not a readable image.", ex);
            }
        }

        /// <summary>
        /// Nothing is held between calls; kept for the callers' using blocks.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Copies a GDI+ bitmap into an image: indexed depths keep their palette, others become 24 or 32 bits.
        /// </summary>
        private static RasterImage ToRasterImage(Bitmap bitmap)
        {
            int bpp;
            PixelFormat lockFormat;
            switch (bitmap.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    bpp = 1;
                    break;
                case PixelFormat.Format4bppIndexed:
                    bpp = 4;
                    break;
                case PixelFormat.Format8bppIndexed:
                    bpp = 8;
                    break;
                case PixelFormat.Format24bppRgb:
                    bpp = 24;
                    break;
                default:
                    bpp = Image.IsAlphaPixelFormat(bitmap.PixelFormat) || bitmap.PixelFormat == PixelFormat.Format32bppRgb ? 32 : 24;
                    break;
            }

            lockFormat = bpp == 32
                ? (Image.IsAlphaPixelFormat(bitmap.PixelFormat) ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb)
                : (bpp == 24 ? PixelFormat.Format24bppRgb : bitmap.PixelFormat);

            RasterColor[] palette = null;
            if (bpp <= 8)
            {
                Color[] entries = bitmap.Palette.Entries;
                palette = new RasterColor[1 << bpp];
                for (int i = 0; i < entries.Length && i < palette.Length; i++)
                {
                    palette[i] = new RasterColor(entries[i].R, entries[i].G, entries[i].B);
                }
            }

            int width = bitmap.Width;
            int height = bitmap.Height;
            int bytesPerLine = RasterImage.GetBytesPerLine(width, bpp);
            byte[] data = RasterImage.AllocatePixels(bytesPerLine, height);
            BitmapData locked = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, lockFormat);
            try
            {
                int rowBytes = (int)(((long)width * bpp + 7) / 8);
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(IntPtr.Add(locked.Scan0, y * locked.Stride), data, y * bytesPerLine, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(locked);
            }

            bool transparent = false;
            if (lockFormat == PixelFormat.Format32bppArgb)
            {
                for (int y = 0; y < height && !transparent; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        if (data[(y * bytesPerLine) + (x * 4) + 3] != 255)
                        {
                            transparent = true;
                            break;
                        }
                    }
                }
            }
            else if (lockFormat == PixelFormat.Format32bppRgb)
            {
                // The fourth byte of a 32 bits per pixel image without alpha is unused: make it opaque.
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        data[(y * bytesPerLine) + (x * 4) + 3] = 255;
                    }
                }
            }

            RasterImage image = new RasterImage(width, height, bpp, palette, data);
            image.XResolution = (int)Math.Round(bitmap.HorizontalResolution);
            image.YResolution = (int)Math.Round(bitmap.VerticalResolution);
            image.OriginalFormat = GetFormat(bitmap.RawFormat);
            image.Transparent = transparent;
            return image;
        }

        /// <summary>
        /// Copies an image into a new GDI+ bitmap of the same depth.
        /// </summary>
        private static Bitmap ToBitmap(RasterImage image)
        {
            PixelFormat format;
            switch (image.BitsPerPixel)
            {
                case 1:
                    format = PixelFormat.Format1bppIndexed;
                    break;
                case 4:
                    format = PixelFormat.Format4bppIndexed;
                    break;
                case 8:
                    format = PixelFormat.Format8bppIndexed;
                    break;
                case 24:
                    format = PixelFormat.Format24bppRgb;
                    break;
                default:
                    format = image.Transparent ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb;
                    break;
            }

            Bitmap bitmap = new Bitmap(image.Width, image.Height, format);
            try
            {
                RasterColor[] palette = image.GetPalette();
                if (palette != null)
                {
                    ColorPalette colorPalette = bitmap.Palette;
                    for (int i = 0; i < colorPalette.Entries.Length && i < palette.Length; i++)
                    {
                        colorPalette.Entries[i] = Color.FromArgb(palette[i].R, palette[i].G, palette[i].B);
                    }

                    bitmap.Palette = colorPalette;
                }

                BitmapData locked = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, format);
                try
                {
                    int rowBytes = (int)(((long)image.Width * image.BitsPerPixel + 7) / 8);
                    for (int y = 0; y < image.Height; y++)
                    {
                        Marshal.Copy(image.Data, y * image.BytesPerLine, IntPtr.Add(locked.Scan0, y * locked.Stride), rowBytes);
                    }
                }
                finally
                {
                    bitmap.UnlockBits(locked);
                }

                return bitmap;
            }
            catch
            {
                bitmap.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The format of a GDI+ image.
        /// </summary>
        private static RasterImageFormat GetFormat(ImageFormat format)
        {
            Guid id = format.Guid;
            if (id == ImageFormat.Tiff.Guid)
            {
                return RasterImageFormat.Tif;
            }

            if (id == ImageFormat.Jpeg.Guid)
            {
                return RasterImageFormat.Jpeg;
            }

            if (id == ImageFormat.Png.Guid)
            {
                return RasterImageFormat.Png;
            }

            if (id == ImageFormat.Gif.Guid)
            {
                return RasterImageFormat.Gif;
            }

            if (id == ImageFormat.Bmp.Guid || id == ImageFormat.MemoryBmp.Guid)
            {
                return RasterImageFormat.Bmp;
            }

            return RasterImageFormat.Unknown;
        }

        #endregion
    }
}
