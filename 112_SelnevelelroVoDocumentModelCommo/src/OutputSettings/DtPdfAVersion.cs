namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF/Aのバージョンです。設定ファイルにはメンバー名で保存されます。
    /// 値はラップモジュールのPDF/Aバージョン(IwPdfAVersion)と同じ並びです。
    /// </summary>
    public enum DtPdfAVersion
    {
        /// <summary>
        /// PDF/Aに変換しない
        /// </summary>
        None = 0,

        /// <summary>
        /// PDF/A-1a
        /// </summary>
        PdfA1a,

        /// <summary>
        /// PDF/A-1b
        /// </summary>
        PdfA1b,

        /// <summary>
        /// PDF/A-2a
        /// </summary>
        PdfA2a,

        /// <summary>
        /// PDF/A-2b
        /// </summary>
        PdfA2b,

        /// <summary>
        /// PDF/A-2u
        /// </summary>
        PdfA2u,

        /// <summary>
        /// PDF/A-3a
        /// </summary>
        PdfA3a,

        /// <summary>
        /// PDF/A-3b
        /// </summary>
        PdfA3b,

        /// <summary>
        /// PDF/A-3u
        /// </summary>
        PdfA3u
    }
}
