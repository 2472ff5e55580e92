// Stand-in for the LEADTOOLS imaging SDK (Leadtools.Codecs assembly): what a file says about its image.
// Written from the core's calls only.

using System;

namespace Leadtools.Codecs
{
    /// <summary>
    /// Size and resolution of the image in a file, read without decoding its pixels.
    /// </summary>
    public class CodecsImageInfo : IDisposable
    {
        /// <summary>
        /// Creates the information.
        /// </summary>
        internal CodecsImageInfo(int width, int height, int xResolution, int yResolution)
        {
            this.Width = width;
            this.Height = height;
            this.XResolution = xResolution;
            this.YResolution = yResolution;
        }

        /// <summary>Width in pixels.</summary>
        public int Width { get; private set; }

        /// <summary>Height in pixels.</summary>
        public int Height { get; private set; }

        /// <summary>Horizontal resolution in dots per inch.</summary>
        public int XResolution { get; private set; }

        /// <summary>Vertical resolution in dots per inch.</summary>
        public int YResolution { get; private set; }

        /// <summary>
        /// Nothing is held once the information is read; kept for the callers' using blocks.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
