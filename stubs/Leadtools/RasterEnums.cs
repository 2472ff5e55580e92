// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly): the enumerations the core passes or reads.
// Written from the core's calls only; the values are this stand-in's own.

namespace Leadtools
{
    /// <summary>
    /// Image file formats: the format a loaded image came from, and the format to save in.
    /// </summary>
    public enum RasterImageFormat
    {
        /// <summary>Not known, or not one of those below.</summary>
        Unknown = 0,
        /// <summary>Windows bitmap.</summary>
        Bmp = 1,
        /// <summary>GIF.</summary>
        Gif = 2,
        /// <summary>JPEG.</summary>
        Jpeg = 3,
        /// <summary>PNG.</summary>
        Png = 4,
        /// <summary>TIFF.</summary>
        Tif = 5,
        /// <summary>TIFF with LZW compression.</summary>
        TifLzw = 6
    }

    /// <summary>
    /// Where a new image keeps its pixels.
    /// </summary>
    public enum RasterMemoryFlags
    {
        /// <summary>In ordinary (managed) memory.</summary>
        Conventional = 1
    }

    /// <summary>
    /// Byte order of the colour channels of a pixel.
    /// </summary>
    public enum RasterByteOrder
    {
        /// <summary>Blue, green, red (then alpha at 32 bits), as in a Windows DIB.</summary>
        Bgr = 1
    }

    /// <summary>
    /// Where the first row of the pixel data lies.
    /// </summary>
    public enum RasterViewPerspective
    {
        /// <summary>The first row is the top of the image.</summary>
        TopLeft = 1
    }

    /// <summary>
    /// Dithering used when colours are reduced.
    /// </summary>
    public enum RasterDitheringMethod
    {
        /// <summary>No dithering.</summary>
        None = 0
    }

    /// <summary>
    /// How a resize computes the new pixels.
    /// </summary>
    public enum RasterSizeFlags
    {
        /// <summary>Each new pixel takes the nearest old pixel.</summary>
        None = 0,
        /// <summary>Each new pixel is the average of the old pixels it covers (24 and 32 bits per pixel).</summary>
        Resample = 1
    }

    /// <summary>
    /// The kind of DIB that <see cref="RasterImage.ToDib"/> makes.
    /// </summary>
    public enum RasterConvertToDibType
    {
        /// <summary>A packed DIB starting with a BITMAPINFOHEADER.</summary>
        BitmapInfoHeader = 1
    }
}
