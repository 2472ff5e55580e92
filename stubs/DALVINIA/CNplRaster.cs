// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the raster formats the engine hands out and takes in:
// an uncompressed RGB TIFF (a page drawn to memory: the stand-in does not render, so the page comes out blank
// white at the asked size), BMP files (image resources as BMP) and the size fields of a JPEG file.
using System;
using System.IO;

namespace DALVINIA
{
    /// <summary>Raster data of an image: its size, samples per pixel, bits per sample and rows of samples.</summary>
    internal sealed class CNplRaster
    {
        internal int Width;
        internal int Height;
        internal int Components;
        internal int BitsPerComponent;

        /// <summary>Rows top to bottom, each ceil(Width * Components * BitsPerComponent / 8) bytes.</summary>
        internal byte[] Samples;

        internal int RowBytes
        {
            get { return (Width * Components * BitsPerComponent + 7) / 8; }
        }

        /// <summary>A white RGB TIFF (uncompressed, one strip) of the given pixel size and resolution.</summary>
        internal static byte[] WhiteTiff(int i_width, int i_height, int i_dpiX, int i_dpiY)
        {
            const int entryCount = 11;
            int imageBytes = i_width * i_height * 3;
            int ifdOffset = 8;
            int ifdBytes = 2 + entryCount * 12 + 4;
            int bitsOffset = ifdOffset + ifdBytes;
            int resolutionOffset = bitsOffset + 6;
            int dataOffset = resolutionOffset + 16;
            using (MemoryStream stream = new MemoryStream(dataOffset + imageBytes))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)'I');
                writer.Write((byte)'I');
                writer.Write((ushort)42);
                writer.Write((uint)ifdOffset);
                writer.Write((ushort)entryCount);
                writeEntry(writer, 256, 4, 1, (uint)i_width);           // ImageWidth
                writeEntry(writer, 257, 4, 1, (uint)i_height);          // ImageLength
                writeEntry(writer, 258, 3, 3, (uint)bitsOffset);        // BitsPerSample 8,8,8
                writeEntry(writer, 259, 3, 1, 1);                       // Compression: none
                writeEntry(writer, 262, 3, 1, 2);                       // Photometric: RGB
                writeEntry(writer, 273, 4, 1, (uint)dataOffset);        // StripOffsets
                writeEntry(writer, 277, 3, 1, 3);                       // SamplesPerPixel
                writeEntry(writer, 278, 4, 1, (uint)i_height);          // RowsPerStrip
                writeEntry(writer, 279, 4, 1, (uint)imageBytes);        // StripByteCounts
                writeEntry(writer, 282, 5, 1, (uint)resolutionOffset);  // XResolution
                writeEntry(writer, 283, 5, 1, (uint)resolutionOffset + 8); // YResolution
                writer.Write((uint)0);
                writer.Write((ushort)8);
                writer.Write((ushort)8);
                writer.Write((ushort)8);
                writer.Write((uint)Math.Max(1, i_dpiX));
                writer.Write((uint)1);
                writer.Write((uint)Math.Max(1, i_dpiY));
                writer.Write((uint)1);
                byte[] row = new byte[i_width * 3];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = 0xFF;
                }
                for (int y = 0; y < i_height; y++)
                {
                    writer.Write(row);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        private static void writeEntry(BinaryWriter i_writer, ushort i_tag, ushort i_type, uint i_count, uint i_value)
        {
            i_writer.Write(i_tag);
            i_writer.Write(i_type);
            i_writer.Write(i_count);
            if (i_type == 3 && i_count == 1)
            {
                i_writer.Write((ushort)i_value);
                i_writer.Write((ushort)0);
            }
            else
            {
                i_writer.Write(i_value);
            }
        }

        /// <summary>The raster as a BMP file (1-bit and 8-bit gray with a palette, 8-bit RGB as 24-bit).</summary>
        internal byte[] ToBmp()
        {
            bool rgb = Components == 3;
            int bits = rgb ? 24 : BitsPerComponent;
            if (!(rgb && BitsPerComponent == 8) && !(Components == 1 && (BitsPerComponent == 1 || BitsPerComponent == 8)))
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            int paletteEntries = rgb ? 0 : (1 << bits);
            int stride = ((Width * bits + 31) / 32) * 4;
            int dataOffset = 14 + 40 + paletteEntries * 4;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)'B');
                writer.Write((byte)'M');
                writer.Write(dataOffset + stride * Height);
                writer.Write(0);
                writer.Write(dataOffset);
                writer.Write(40);
                writer.Write(Width);
                writer.Write(Height);
                writer.Write((ushort)1);
                writer.Write((ushort)bits);
                writer.Write(0);
                writer.Write(stride * Height);
                writer.Write(2835);
                writer.Write(2835);
                writer.Write(paletteEntries);
                writer.Write(0);
                for (int i = 0; i < paletteEntries; i++)
                {
                    byte level = (byte)(i * 255 / (paletteEntries - 1));
                    writer.Write(level);
                    writer.Write(level);
                    writer.Write(level);
                    writer.Write((byte)0);
                }
                byte[] line = new byte[stride];
                for (int y = Height - 1; y >= 0; y--)
                {
                    Array.Clear(line, 0, stride);
                    int rowStart = y * RowBytes;
                    if (rgb)
                    {
                        for (int x = 0; x < Width; x++)
                        {
                            line[x * 3] = Samples[rowStart + x * 3 + 2];
                            line[x * 3 + 1] = Samples[rowStart + x * 3 + 1];
                            line[x * 3 + 2] = Samples[rowStart + x * 3];
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(Samples, rowStart, line, 0, RowBytes);
                    }
                    writer.Write(line);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>Reads an uncompressed BMP file (1, 8 bit with a gray or colour palette, 24 or 32 bit).</summary>
        internal static CNplRaster FromBmp(byte[] i_data)
        {
            if (i_data == null || i_data.Length < 54 || i_data[0] != 'B' || i_data[1] != 'M')
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            int dataOffset = BitConverter.ToInt32(i_data, 10);
            int headerSize = BitConverter.ToInt32(i_data, 14);
            int width = BitConverter.ToInt32(i_data, 18);
            int height = BitConverter.ToInt32(i_data, 22);
            int bits = BitConverter.ToUInt16(i_data, 28);
            int compression = BitConverter.ToInt32(i_data, 30);
            bool topDown = height < 0;
            height = Math.Abs(height);
            if (width <= 0 || height == 0 || compression != 0 || (bits != 1 && bits != 8 && bits != 24 && bits != 32))
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            int stride = ((width * bits + 31) / 32) * 4;
            if (dataOffset + (long)stride * height > i_data.Length)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            byte[][] palette = null;
            bool grayPalette = true;
            if (bits <= 8)
            {
                int entries = 1 << bits;
                palette = new byte[entries][];
                for (int i = 0; i < entries; i++)
                {
                    int at = 14 + headerSize + i * 4;
                    palette[i] = at + 3 <= i_data.Length ? new[] { i_data[at + 2], i_data[at + 1], i_data[at] } : new byte[] { 0, 0, 0 };
                    grayPalette &= palette[i][0] == palette[i][1] && palette[i][1] == palette[i][2];
                }
            }
            CNplRaster raster = new CNplRaster { Width = width, Height = height };
            if (bits <= 8 && grayPalette)
            {
                raster.Components = 1;
                raster.BitsPerComponent = 8;
            }
            else
            {
                raster.Components = 3;
                raster.BitsPerComponent = 8;
            }
            raster.Samples = new byte[raster.RowBytes * height];
            for (int y = 0; y < height; y++)
            {
                int source = dataOffset + (topDown ? y : height - 1 - y) * stride;
                int target = y * raster.RowBytes;
                for (int x = 0; x < width; x++)
                {
                    byte r, g, b;
                    if (bits == 24 || bits == 32)
                    {
                        int at = source + x * (bits / 8);
                        b = i_data[at];
                        g = i_data[at + 1];
                        r = i_data[at + 2];
                    }
                    else
                    {
                        int index = bits == 8 ? i_data[source + x] : (i_data[source + x / 8] >> (7 - x % 8)) & 1;
                        r = palette[index][0];
                        g = palette[index][1];
                        b = palette[index][2];
                    }
                    if (raster.Components == 1)
                    {
                        raster.Samples[target + x] = r;
                    }
                    else
                    {
                        raster.Samples[target + x * 3] = r;
                        raster.Samples[target + x * 3 + 1] = g;
                        raster.Samples[target + x * 3 + 2] = b;
                    }
                }
            }
            return raster;
        }

        /// <summary>Size and components of a JPEG file (from its start-of-frame marker).</summary>
        internal static CNplRaster JpegHeader(byte[] i_data)
        {
            if (i_data == null || i_data.Length < 4 || i_data[0] != 0xFF || i_data[1] != 0xD8)
            {
                throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
            }
            int at = 2;
            while (at + 9 < i_data.Length)
            {
                if (i_data[at] != 0xFF)
                {
                    at++;
                    continue;
                }
                byte marker = i_data[at + 1];
                int length = (i_data[at + 2] << 8) | i_data[at + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    return new CNplRaster
                    {
                        BitsPerComponent = i_data[at + 4],
                        Height = (i_data[at + 5] << 8) | i_data[at + 6],
                        Width = (i_data[at + 7] << 8) | i_data[at + 8],
                        Components = i_data[at + 9],
                    };
                }
                at += 2 + length;
            }
            throw CNplError.Fail(CNplError.UNSUPPORTED_IMAGE);
        }
    }
}
