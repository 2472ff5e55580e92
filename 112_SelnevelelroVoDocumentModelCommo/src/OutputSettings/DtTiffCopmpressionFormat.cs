namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// TIFFの圧縮形式です。設定ファイルには値(int)で保存されます(既定値3はLZW)。
    /// None～Zipの値はTIFF作成モジュールの圧縮オプションと同じ並びです。
    /// </summary>
    public enum DtTiffCopmpressionFormat
    {
        /// <summary>
        /// 非圧縮
        /// </summary>
        None = 0,

        /// <summary>
        /// CCITT Group 3
        /// </summary>
        Ccitt3 = 1,

        /// <summary>
        /// CCITT Group 4
        /// </summary>
        Ccitt4 = 2,

        /// <summary>
        /// LZW
        /// </summary>
        Lzw = 3,

        /// <summary>
        /// RLE(PackBits)
        /// </summary>
        Rle = 4,

        /// <summary>
        /// ZIP(Deflate)
        /// </summary>
        Zip = 5,

        /// <summary>
        /// JPEG
        /// </summary>
        Jpeg = 6,

        /// <summary>
        /// JBIG
        /// </summary>
        Jbig = 7,

        /// <summary>
        /// JPEG 2000
        /// </summary>
        Jpeg2000 = 8,

        /// <summary>
        /// 圧縮形式を選択しない(画像化PDFのTIFF設定)
        /// </summary>
        NoneSelect = 9
    }
}
