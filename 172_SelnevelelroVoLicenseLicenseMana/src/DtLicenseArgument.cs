using System;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// Argument of license manager.
    /// </summary>
    [Flags]
    public enum DtLicenseArgument
    {
        /// <summary>
        /// If the license cannot be acquired, the process will be terminated.
        /// No license check will be performed.
        /// </summary>
        LICENSEFUNC_IVL_NONE = 0x0001,

        /// <summary>
        /// Acquire licenses but remain licenses in pending status.
        /// UI will not be displayed even if license is not acquired.
        /// Perpetual licenses are equalized to initial license.
        /// </summary>
        LICENSEFUNC_IVL_TRYACTIVATION = 0x0002,

        /// <summary>
        /// Display the status of the license.
        /// Display a balloon in the task tray and go to the uninitialized state.
        /// </summary>
        LICENSEFUNC_IVL_SHOWACTIVATIONMESSAGE = 0x0008,

        /// <summary>
        /// Display the license activation UI if possible.
        /// </summary>
        LICENSEFUNC_IVL_SHOWACTIVATIONDLG = 0x0010,

        /// <summary>
        /// Acquire licenses, but do not use the license activation UI.
        /// </summary>
        LICENSEFUNC_IVL_ISVALIDLICENSE = 0x0020,

        /// <summary>
        /// Get the valid license type.
        /// Do not use the license activation UI.
        /// </summary>
        LICENSEFUNC_IVL_GETLICENSETYPE = 0x0040,

        /// <summary>
        /// Get the license information.
        /// Do not use the license activation UI.
        /// </summary>
        LICENSEFUNC_IVL_GETLICENSEINFO = 0x0080,

        /// <summary>
        /// Stay activated after ending process.
        /// </summary>
        LICENSEFUNC_R_NONE = 0x0100,

        /// <summary>
        /// Release the license.
        /// </summary>
        LICENSEFUNC_R_RLEASE = 0x0200,

        /// <summary>
        /// Stay the mutex locked to the license activation UI after a process ends.
        /// </summary>
        LICENSEFUNC_RM_NONE = 0x0400,

        /// <summary>
        /// Release the mutex that the license activation UI locked.
        /// </summary>
        LICENSEFUNC_RM_RELEASEMUTEX = 0x0800,

        /// <summary>
        /// No message box will be shown.
        /// </summary>
        LICENSEFUNC_HIDE_MESSAGEBOX = 0x1000,

        /// <summary>
        /// No flag set (the start value that callers add flags to).
        /// </summary>
        None = 0x0000
    }
}
