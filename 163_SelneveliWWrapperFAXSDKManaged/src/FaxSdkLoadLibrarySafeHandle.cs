using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;   // SafeHandle用
using System.Runtime.CompilerServices;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Encapsulate managed and native resources.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
    class FaxSdkLoadLibrarySafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Constructor of FaxSdkLoadLibrarySafeHandle
        /// </summary>
        private
        FaxSdkLoadLibrarySafeHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Release Native resource. 
        /// </summary>
        /// <returns>release status</returns>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected
        override
        bool ReleaseHandle()
        {
            // FreeLibrary returns nonzero on success. Returning false tells the SafeHandle runtime
            // that the release failed, and the handle field is then left unchanged.
            if (NativeMethods.FreeLibrary(handle) != 0)
            {
                // Set handle to Zero because handle was release.
                handle = System.IntPtr.Zero;
                return true;
            }
            return false;
        }
    }
}
