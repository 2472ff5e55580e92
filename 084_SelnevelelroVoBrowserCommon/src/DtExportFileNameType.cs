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

        /// <summary>
        /// ファイル名を選択しない (出力先のパスのまま、従来通りの処理。設定値ではなく、エクスポート処理の中でだけ使う)
        /// </summary>
        IsCopyOriginal,
    }
}
