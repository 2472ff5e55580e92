namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// 印刷情報（CDtPrintInfo.DriverType）に保存するプリンタのドライバタイプ。
    /// CDtBinderPrintInfoFileがDtDeviceDriverTypeと相互に変換する。
    /// </summary>
    public enum DtDriverType
    {
        /// <summary>
        /// ドライバタイプなし（プリンタ未設定・未インストール）
        /// </summary>
        NO_TYPE = 0,

        /// <summary>
        /// Mac OS X PDFプリンタ
        /// </summary>
        MAC_OS_X_PDF_PRINTER,

        /// <summary>
        /// PDF文書ドライバ
        /// </summary>
        PDFDOC_DRIVER,

        /// <summary>
        /// iWドライバ
        /// </summary>
        IW_DRIVER,

        /// <summary>
        /// LMドライバ
        /// </summary>
        LM_DRIVER,

        /// <summary>
        /// その他
        /// </summary>
        OTHER,
    }
}
