// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly): an image held in memory.
// Written from the core's calls only. Pixels are kept top-down in managed memory, rows padded to 4 bytes,
// at 1, 4 or 8 bits per pixel with a palette, or 24 (B, G, R) or 32 (B, G, R, A) bits per pixel.

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("Leadtools.Codecs")]
[assembly: InternalsVisibleTo("Leadtools.Windows.Media")]

namespace Leadtools
{
    /// <summary>
    /// An image in memory.
    /// </summary>
    public sealed class RasterImage : IDisposable
    {
        #region Fields

        /// <summary>Pixel rows, top row first.</summary>
        private byte[] m_data;

        /// <summary>Palette (1, 4 and 8 bits per pixel), else null.</summary>
        private RasterColor[] m_palette;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty (black) image.
        /// </summary>
        /// <param name="flags">Where the pixels are kept: only in conventional memory here.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="height">Height in pixels.</param>
        /// <param name="bitsPerPixel">1, 4, 8, 24 or 32.</param>
        /// <param name="order">Channel order: B, G, R here.</param>
        /// <param name="viewPerspective">Row order: top row first here.</param>
        /// <param name="palette">Palette for 1, 4 or 8 bits per pixel; null gives a grey ramp.</param>
        /// <param name="userData">Caller's pixel memory: not supported, must be <see cref="IntPtr.Zero"/>.</param>
        /// <param name="userDataLength">Length of the caller's pixel memory.</param>
        public RasterImage(RasterMemoryFlags flags, int width, int height, int bitsPerPixel, RasterByteOrder order,
            RasterViewPerspective viewPerspective, RasterColor[] palette, IntPtr userData, long userDataLength)
        {
            if (userData != IntPtr.Zero || userDataLength != 0)
            {
                throw new RasterException(RasterExceptionCode.InvalidParameter, "Pixel memory of the caller is not supported.", null);
            }

            this.Initialize(width, height, bitsPerPixel, palette, null);
            this.Order = order;
            this.ViewPerspective = viewPerspective;
        }

        /// <summary>
        /// Creates an image over pixel rows already read (used by the codecs).
        /// </summary>
        internal RasterImage(int width, int height, int bitsPerPixel, RasterColor[] palette, byte[] data)
        {
            this.Initialize(width, height, bitsPerPixel, palette, data);
            this.Order = RasterByteOrder.Bgr;
            this.ViewPerspective = RasterViewPerspective.TopLeft;
        }

        #endregion

        #region Properties

        /// <summary>Width in pixels.</summary>
        public int Width { get; private set; }

        /// <summary>Height in pixels.</summary>
        public int Height { get; private set; }

        /// <summary>Bits per pixel.</summary>
        public int BitsPerPixel { get; private set; }

        /// <summary>Bytes in one row, padded to a multiple of 4.</summary>
        public int BytesPerLine { get; private set; }

        /// <summary>Channel order.</summary>
        public RasterByteOrder Order { get; private set; }

        /// <summary>Row order.</summary>
        public RasterViewPerspective ViewPerspective { get; private set; }

        /// <summary>Horizontal resolution in dots per inch.</summary>
        public int XResolution { get; set; }

        /// <summary>Vertical resolution in dots per inch.</summary>
        public int YResolution { get; set; }

        /// <summary>The file format the image was loaded from.</summary>
        public RasterImageFormat OriginalFormat { get; internal set; }

        /// <summary>True when some pixel of a 32 bits per pixel image is not fully opaque.</summary>
        public bool Transparent { get; internal set; }

        /// <summary>Dithering used when colours are reduced.</summary>
        public RasterDitheringMethod DitheringMethod
        {
            get { return RasterDitheringMethod.None; }
        }

        /// <summary>The pixel rows (for the codecs and converters).</summary>
        internal byte[] Data
        {
            get
            {
                this.CheckNotDisposed();
                return m_data;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gives a copy of the palette, or null above 8 bits per pixel.
        /// </summary>
        /// <returns>The palette.</returns>
        public RasterColor[] GetPalette()
        {
            this.CheckNotDisposed();
            return m_palette == null ? null : (RasterColor[])m_palette.Clone();
        }

        /// <summary>
        /// Writes one row of pixels.
        /// </summary>
        /// <param name="row">Row, 0 at the top.</param>
        /// <param name="buffer">Row bytes in this image's format.</param>
        /// <param name="bufferIndex">First byte in <paramref name="buffer"/>.</param>
        /// <param name="bufferCount">Bytes to write, at most <see cref="BytesPerLine"/>.</param>
        public void SetRow(int row, byte[] buffer, int bufferIndex, int bufferCount)
        {
            this.CheckNotDisposed();
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (row < 0 || row >= this.Height || bufferIndex < 0 || bufferCount < 0 || bufferCount > this.BytesPerLine
                || bufferIndex + bufferCount > buffer.Length)
            {
                throw new RasterException(RasterExceptionCode.InvalidParameter, "The row or buffer range is out of range.", null);
            }

            Buffer.BlockCopy(buffer, bufferIndex, m_data, row * this.BytesPerLine, bufferCount);
        }

        /// <summary>
        /// Copies the image into a packed DIB in global memory: BITMAPINFOHEADER, colour table, then the rows
        /// bottom-up. The caller frees the handle (GlobalFree).
        /// </summary>
        /// <param name="type">The DIB kind.</param>
        /// <returns>The memory handle.</returns>
        public IntPtr ToDib(RasterConvertToDibType type)
        {
            this.CheckNotDisposed();
            const int headerSize = 40;
            const double metersPerInch = 0.0254;
            int colors = m_palette == null ? 0 : m_palette.Length;
            int imageSize = this.BytesPerLine * this.Height;
            int size = headerSize + (colors * 4) + imageSize;

            IntPtr dib;
            try
            {
                dib = Marshal.AllocHGlobal(size);
            }
            catch (OutOfMemoryException ex)
            {
                throw new RasterException(RasterExceptionCode.NoMemory, "No memory for the DIB.", ex);
            }

            Marshal.WriteInt32(dib, 0, headerSize);                                                         // biSize
            Marshal.WriteInt32(dib, 4, this.Width);                                                         // biWidth
            Marshal.WriteInt32(dib, 8, this.Height);                                                        // biHeight (bottom-up)
            Marshal.WriteInt16(dib, 12, 1);                                                                 // biPlanes
            Marshal.WriteInt16(dib, 14, (short)this.BitsPerPixel);                                          // biBitCount
            Marshal.WriteInt32(dib, 16, 0);                                                                 // biCompression (BI_RGB)
            Marshal.WriteInt32(dib, 20, imageSize);                                                         // biSizeImage
            Marshal.WriteInt32(dib, 24, (int)Math.Round(this.XResolution / metersPerInch));                 // biXPelsPerMeter
            Marshal.WriteInt32(dib, 28, (int)Math.Round(this.YResolution / metersPerInch));                 // biYPelsPerMeter
            Marshal.WriteInt32(dib, 32, colors);                                                            // biClrUsed
            Marshal.WriteInt32(dib, 36, 0);                                                                 // biClrImportant

            int offset = headerSize;
            for (int i = 0; i < colors; i++)
            {
                Marshal.WriteByte(dib, offset++, m_palette[i].B);
                Marshal.WriteByte(dib, offset++, m_palette[i].G);
                Marshal.WriteByte(dib, offset++, m_palette[i].R);
                Marshal.WriteByte(dib, offset++, 0);
            }

            for (int y = this.Height - 1; y >= 0; y--)
            {
                Marshal.Copy(m_data, y * this.BytesPerLine, IntPtr.Add(dib, offset), this.BytesPerLine);
                offset += this.BytesPerLine;
            }

            return dib;
        }

        /// <summary>
        /// Frees the pixels.
        /// </summary>
        public void Dispose()
        {
            m_data = null;
            m_palette = null;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Bytes in one row of an image of this width and depth, padded to a multiple of 4.
        /// </summary>
        internal static int GetBytesPerLine(int width, int bitsPerPixel)
        {
            return (int)((((long)width * bitsPerPixel) + 31) / 32 * 4);
        }

        /// <summary>
        /// Reads the colour of a pixel.
        /// </summary>
        internal void GetColor(int x, int y, out byte r, out byte g, out byte b, out byte a)
        {
            int rowStart = y * this.BytesPerLine;
            if (this.BitsPerPixel <= 8)
            {
                RasterColor c = m_palette[ReadIndex(m_data, rowStart, x, this.BitsPerPixel)];
                r = c.R;
                g = c.G;
                b = c.B;
                a = 255;
                return;
            }

            int p = rowStart + (x * (this.BitsPerPixel / 8));
            b = m_data[p];
            g = m_data[p + 1];
            r = m_data[p + 2];
            a = this.BitsPerPixel == 32 ? m_data[p + 3] : (byte)255;
        }

        /// <summary>
        /// Converts the pixels, in place, to 24 or 32 bits per pixel.
        /// </summary>
        /// <param name="bitsPerPixel">The new depth: the current one, 24 or 32.</param>
        internal void ChangeBitsPerPixel(int bitsPerPixel)
        {
            this.CheckNotDisposed();
            if (bitsPerPixel == this.BitsPerPixel)
            {
                return;
            }

            if (bitsPerPixel != 24 && bitsPerPixel != 32)
            {
                throw new RasterException(RasterExceptionCode.InvalidParameter, "Only conversion to 24 or 32 bits per pixel is supported.", null);
            }

            int bytesPerLine = GetBytesPerLine(this.Width, bitsPerPixel);
            byte[] data = AllocatePixels(bytesPerLine, this.Height);
            int step = bitsPerPixel / 8;
            for (int y = 0; y < this.Height; y++)
            {
                for (int x = 0; x < this.Width; x++)
                {
                    byte r, g, b, a;
                    this.GetColor(x, y, out r, out g, out b, out a);
                    int p = (y * bytesPerLine) + (x * step);
                    data[p] = b;
                    data[p + 1] = g;
                    data[p + 2] = r;
                    if (step == 4)
                    {
                        data[p + 3] = a;
                    }
                }
            }

            m_data = data;
            m_palette = null;
            this.BitsPerPixel = bitsPerPixel;
            this.BytesPerLine = bytesPerLine;
            if (bitsPerPixel == 24)
            {
                this.Transparent = false;
            }
        }

        /// <summary>
        /// Reads a palette index from a packed row (most significant bits first).
        /// </summary>
        internal static int ReadIndex(byte[] data, int rowStart, int x, int bitsPerPixel)
        {
            if (bitsPerPixel == 8)
            {
                return data[rowStart + x];
            }

            int bit = x * bitsPerPixel;
            int shift = 8 - bitsPerPixel - (bit % 8);
            return (data[rowStart + (bit / 8)] >> shift) & ((1 << bitsPerPixel) - 1);
        }

        /// <summary>
        /// Writes a palette index into a packed row (most significant bits first).
        /// </summary>
        internal static void WriteIndex(byte[] data, int rowStart, int x, int bitsPerPixel, int index)
        {
            if (bitsPerPixel == 8)
            {
                data[rowStart + x] = (byte)index;
                return;
            }

            int bit = x * bitsPerPixel;
            int shift = 8 - bitsPerPixel - (bit % 8);
            int mask = ((1 << bitsPerPixel) - 1) << shift;
            int p = rowStart + (bit / 8);
            data[p] = (byte)((data[p] & ~mask) | ((index << shift) & mask));
        }

        /// <summary>
        /// Allocates pixel rows, turning a failure into <see cref="RasterExceptionCode.NoMemory"/>.
        /// </summary>
        internal static byte[] AllocatePixels(int bytesPerLine, int height)
        {
            try
            {
                return new byte[(long)bytesPerLine * height];
            }
            catch (OutOfMemoryException ex)
            {
                throw new RasterException(RasterExceptionCode.NoMemory, "No memory for the pixels.", ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets the size, depth, palette and pixels.
        /// </summary>
        private void Initialize(int width, int height, int bitsPerPixel, RasterColor[] palette, byte[] data)
        {
            if (width <= 0 || height <= 0
                || (bitsPerPixel != 1 && bitsPerPixel != 4 && bitsPerPixel != 8 && bitsPerPixel != 24 && bitsPerPixel != 32))
            {
                throw new RasterException(RasterExceptionCode.InvalidParameter, "The size or bits per pixel are not supported.", null);
            }

            this.Width = width;
            this.Height = height;
            this.BitsPerPixel = bitsPerPixel;
            this.BytesPerLine = GetBytesPerLine(width, bitsPerPixel);
            this.XResolution = 96;
            this.YResolution = 96;
            m_data = data ?? AllocatePixels(this.BytesPerLine, height);

            if (bitsPerPixel <= 8)
            {
                int colors = 1 << bitsPerPixel;
                m_palette = new RasterColor[colors];
                for (int i = 0; i < colors; i++)
                {
                    if (palette != null && i < palette.Length)
                    {
                        m_palette[i] = palette[i];
                    }
                    else if (palette == null)
                    {
                        byte level = (byte)(i * 255 / (colors - 1));
                        m_palette[i] = new RasterColor(level, level, level);
                    }
                }
            }
        }

        /// <summary>
        /// Throws once the image is disposed.
        /// </summary>
        private void CheckNotDisposed()
        {
            if (m_data == null)
            {
                throw new ObjectDisposedException("RasterImage");
            }
        }

        #endregion
    }
}
