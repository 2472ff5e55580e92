// Stand-in for the native iW CPDFL PDF engine (DALVINIA): which image files the engine takes as pages.
using System;
using System.IO;

namespace DALVINIA
{
    /// <summary>Image file recognition by signature.</summary>
    internal static class CNplImage
    {
        /// <summary>True for a JPEG, PNG or BMP file: the images PDFsharp places on a page (GIF and TIFF it does not read).</summary>
        internal static bool IsSupported(string i_filePath)
        {
            byte[] head = new byte[8];
            int read;
            using (FileStream stream = new FileStream(i_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                read = stream.Read(head, 0, head.Length);
            }
            if (read >= 3 && head[0] == 0xFF && head[1] == 0xD8 && head[2] == 0xFF)
            {
                return true;
            }
            if (read >= 8 && head[0] == 0x89 && head[1] == (byte)'P' && head[2] == (byte)'N' && head[3] == (byte)'G')
            {
                return true;
            }
            if (read >= 2 && head[0] == (byte)'B' && head[1] == (byte)'M')
            {
                return true;
            }
            return false;
        }
    }
}
