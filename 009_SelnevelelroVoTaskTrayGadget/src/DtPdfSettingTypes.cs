namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのPDF詳細設定：画像の圧縮（CDtPDFSetting.SelectedCompressionSettings の値）
    /// </summary>
    public enum DtPdfImageCompressionSetting
    {
        /// <summary>圧縮しない</summary>
        None = 0,

        /// <summary>画質優先</summary>
        HighResolution = 1,

        /// <summary>ファイルサイズ優先</summary>
        FileSizePriority = 2,
    }

    /// <summary>
    /// ガジェットのPDF詳細設定：互換性（CDtPDFSetting.SelectedCompatibility の値。暗号化のレベルになる）
    /// </summary>
    public enum DtPdfCompatibility
    {
        /// <summary>40ビット暗号化まで</summary>
        Acrobat5 = 0,

        /// <summary>128ビット暗号化</summary>
        Acrobat6 = 1,

        /// <summary>AES 128ビット暗号化</summary>
        Acrobat7 = 2,

        /// <summary>AES 256ビット暗号化</summary>
        Acrobat8 = 3,
    }

    /// <summary>
    /// ガジェットのPDF詳細設定：互換性に応じた暗号化のレベル（表示用）
    /// </summary>
    public enum DtEncryptionLevel
    {
        /// <summary>40ビット</summary>
        Level40Bit = DtPdfCompatibility.Acrobat5,

        /// <summary>128ビット</summary>
        Level128Bit = DtPdfCompatibility.Acrobat6,

        /// <summary>AES 128ビット</summary>
        LevelAes128Bit = DtPdfCompatibility.Acrobat7,

        /// <summary>AES 256ビット</summary>
        LevelAes256Bit = DtPdfCompatibility.Acrobat8,
    }

    /// <summary>
    /// ガジェットのPDF詳細設定：印刷・変更・内容のコピーの許可（印刷・変更・コピー許可の値と同じ）
    /// </summary>
    public enum DtPdfPermitted
    {
        /// <summary>許可しない</summary>
        NotPermitted = 0,

        /// <summary>許可する</summary>
        Permitted = 1,
    }
}
