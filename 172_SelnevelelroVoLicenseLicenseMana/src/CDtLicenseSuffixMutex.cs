using System;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// ãƒŸãƒ¥ãƒ¼ãƒ†ãƒƒã‚¯ã‚¹åã®ã‚µãƒ•ã‚£ãƒƒã‚¯ã‚¹éƒ¨
    /// ãƒ©ã‚¤ã‚»ãƒ³ã‚¹ç®¡ç†ã‚’è¡¨ã—ã¾ã™
    /// </summary>
    public static class CDtLicenseSuffixMutex
    {

        /// <summary>
        /// iWDesktopãƒ–ãƒ©ã‚¦ã‚¶
        /// </summary>
        public static readonly String BROWSER = "Browser";

        /// <summary>
        /// iWDesktopã‚¨ãƒ‡ã‚£ã‚¿
        /// </summary>
        public static readonly String EDITOR = "Editor";

        /// <summary>
        /// iWDesktopã‚¨ãƒ‡ã‚£ã‚¿Pro
        /// </summary>
        public static readonly String EDITORPRINT = "EditorPrint";

        /// <summary>
        /// ã‚¿ã‚¹ã‚¯ãƒˆãƒ¬ã‚¤ã®ãƒ—ãƒªãƒ³ã‚¿ãƒ¢ãƒ‹ã‚¿
        /// </summary>
        public static readonly String PRINTERMONITOR = "PrinterMonitor";

        /// <summary>
        /// ã‚®ãƒ£ã‚¸ã‚§ãƒƒãƒˆ
        /// </summary>
        public static readonly String GADGET = "Gadget";

    }
}
