namespace Selnevel.elroVo.Common.ImageLib
{
    /// <summary>
    /// Options for TIFF compression
    /// </summary>
    public enum DtTiffCompressOption
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// CCITT3
        /// </summary>
        Ccitt3 = 1,
        /// <summary>
        /// CCITT4
        /// </summary>
        Ccitt4 = 2,
        /// <summary>
        /// LZW
        /// </summary>
        Lzw = 3,
        /// <summary>
        /// RLE
        /// </summary>
        Rle = 4,
    }
}
