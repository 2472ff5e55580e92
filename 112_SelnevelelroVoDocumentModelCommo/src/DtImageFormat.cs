namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ページ画像の画像形式。
    /// </summary>
    public enum DtImageFormat
    {
        /// <summary>形式なし(判別できない形式)</summary>
        Null = 0,

        /// <summary>ビットマップ</summary>
        Bitmap,

        /// <summary>JPEG</summary>
        Jpeg,

        /// <summary>TIFF</summary>
        Tiff,

        /// <summary>TIFF(モノクロ2階調 CCITT Fax G3)</summary>
        TiffCCITTFaxG3,

        /// <summary>JBIG2</summary>
        Jbig2,

        /// <summary>JPEG2000</summary>
        Jpeg2000,
    }
}
