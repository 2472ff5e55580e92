// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly): a palette entry.
// Written from the core's calls only (the core passes palettes through without reading them).

namespace Leadtools
{
    /// <summary>
    /// One palette colour.
    /// </summary>
    public struct RasterColor
    {
        /// <summary>Red.</summary>
        internal byte R;

        /// <summary>Green.</summary>
        internal byte G;

        /// <summary>Blue.</summary>
        internal byte B;

        /// <summary>
        /// Creates a colour.
        /// </summary>
        internal RasterColor(byte r, byte g, byte b)
        {
            this.R = r;
            this.G = g;
            this.B = b;
        }
    }
}
