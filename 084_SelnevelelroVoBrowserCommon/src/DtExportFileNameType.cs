namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Therefore文書をエクスポートする時のファイル名の種類 (SystemSetting.xml の ThereforeExportFileNameType、名前で保存)。
    /// </summary>
    public enum DtExportFileNameType
    {
        /// <summary>
        /// 概要(プロパティ)から作るファイル名
        /// </summary>
        DtExportExportSummary,

        /// <summary>
        /// 元の文書のファイル名
        /// </summary>
        DtExportOriginalDocument,
    }
}
