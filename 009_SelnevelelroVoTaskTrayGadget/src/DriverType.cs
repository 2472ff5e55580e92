namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットが扱うプリンタのドライバー種別
    /// </summary>
    /// <remarks>
    /// Saved in the gadget settings file as the member name (PrinterData/DriverType).
    /// </remarks>
    public enum DriverType
    {
        /// <summary>不明・対象外</summary>
        None = 0,

        /// <summary>プリンタ</summary>
        Printer,

        /// <summary>ファクス</summary>
        Fax,

        /// <summary>ライター（文書作成用の仮想プリンタ）</summary>
        Writer,

        /// <summary>UFR II システムドライバー</summary>
        UFR2System,
    }
}
