using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.PrinterCacheManager
{
    /// <summary>
    /// GlobalSize returns zero on failure; SetLastError lets callers read Marshal.GetLastWin32Error
    /// for the reason.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Global native method GlobalSize.
        /// </summary>
        /// <param name="i_hMem"> The handle of object. </param>
        /// <returns> The allocated memory size result. </returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal extern static UIntPtr GlobalSize(IntPtr i_hMem);
    }
}
