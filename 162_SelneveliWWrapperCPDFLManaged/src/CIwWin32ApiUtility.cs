using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Classifies the Win32 error codes the wrappers read after a failed Win32 call.
    /// </summary>
    internal static class CIwWin32ApiUtility
    {
        /// <summary>ERROR_NOT_ENOUGH_MEMORY</summary>
        private const UInt32 ERROR_NOT_ENOUGH_MEMORY = 8;

        /// <summary>ERROR_OUTOFMEMORY</summary>
        private const UInt32 ERROR_OUTOFMEMORY = 14;

        /// <summary>
        /// True when the Win32 error code says that memory ran out.
        /// </summary>
        /// <param name="i_win32ErrorCode">Code read by GetLastError.</param>
        internal static bool IsOutOfMemoryError(UInt32 i_win32ErrorCode)
        {
            return (i_win32ErrorCode == ERROR_NOT_ENOUGH_MEMORY) || (i_win32ErrorCode == ERROR_OUTOFMEMORY);
        }
    }
}
