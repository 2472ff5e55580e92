namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの出力種別（出力メニューの項目、ドロップされた文書の出力先）
    /// </summary>
    /// <remarks>
    /// Saved in the gadget settings file as the member name (CDtSettingFileUtility reads it back with
    /// Enum.TryParse); None entries are dropped on read.
    /// </remarks>
    public enum OutputType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>印刷</summary>
        Print,

        /// <summary>テンプレート印刷</summary>
        PrintTemplate,

        /// <summary>ファクス送信</summary>
        Fax,

        /// <summary>プレビュー</summary>
        Preview,

        /// <summary>PDF変換</summary>
        PDF,

        /// <summary>PDF変換（詳細設定）</summary>
        PDFEx,
    }
}
