namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// PDFファイルを開くアプリケーション (SystemSetting.xml の OpenPdfTypeSelected、名前で保存)。
    /// </summary>
    public enum DtOpenPdfType
    {
        /// <summary>
        /// PDFアプリケーションで開く
        /// </summary>
        DtOpenPdfApplication,

        /// <summary>
        /// アノテーションエディタで開く
        /// </summary>
        DtOpenPdfAnnotation,
    }
}
