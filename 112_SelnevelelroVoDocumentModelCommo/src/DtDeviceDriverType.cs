namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// プリンタのデバイスドライバ種別。
    /// </summary>
    public enum DtDeviceDriverType
    {
        /// <summary>未設定・ドライバなし</summary>
        None = 0,

        /// <summary>CCDドライバではない</summary>
        NotCcd,

        /// <summary>CCDプリンタ</summary>
        CcdPrinter,

        /// <summary>CCDライタ</summary>
        CcdWriter,

        /// <summary>CCD FAX</summary>
        CcdFax,

        /// <summary>CCDドライバだが種別不明</summary>
        CcdUnknown,

        /// <summary>汎用ドライバ</summary>
        Generic,

        /// <summary>PostScriptドライバ</summary>
        PS,

        /// <summary>PDLドライバ</summary>
        Pdl,

        /// <summary>XPSドライバ</summary>
        Xps,

        /// <summary>Sigmaドライバ</summary>
        Sigma,

        /// <summary>UDドライバ</summary>
        UD,

        /// <summary>Webドライバ</summary>
        Web,

        /// <summary>CNMドライバ</summary>
        CNMDriver,

        /// <summary>Mac OS X PDFプリンタ</summary>
        MAC_OS_X_PDF_PRINTER,

        /// <summary>PDF文書ドライバ</summary>
        PDFDOC_DRIVER,

        /// <summary>iWドライバ</summary>
        IW_DRIVER,

        /// <summary>LMドライバ</summary>
        LM_DRIVER,

        /// <summary>その他</summary>
        OTHER,
    }
}
