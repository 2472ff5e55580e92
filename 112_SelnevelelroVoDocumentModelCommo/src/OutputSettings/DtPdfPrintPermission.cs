namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFの印刷許可です。設定ファイルには値(int)で保存されます(既定値1は高解像度)。
    /// </summary>
    public enum DtPdfPrintPermission
    {
        /// <summary>
        /// 許可しない
        /// </summary>
        NotAllowed = 0,

        /// <summary>
        /// 高解像度
        /// </summary>
        HighResolutionQuality = 1,

        /// <summary>
        /// 低解像度
        /// </summary>
        LowResolutionQuality = 2
    }
}
