namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFの暗号化レベル(互換性)です。設定ファイルには値(int)で保存されます(既定値2はAES 128bit)。
    /// </summary>
    public enum DtPdfEncryptionLevel
    {
        /// <summary>
        /// Acrobat 3.0以降 (RC4 40bit)
        /// </summary>
        Pdf40Bit = 0,

        /// <summary>
        /// Acrobat 5.0以降 (RC4 128bit)
        /// </summary>
        Pdf128Bit = 1,

        /// <summary>
        /// Acrobat 7.0以降 (AES 128bit)
        /// </summary>
        Pdf128BitAes128Bit = 2,

        /// <summary>
        /// PDF 2.0 (AES 256bit)
        /// </summary>
        Pdf2_0Aes256Bit = 3
    }
}
