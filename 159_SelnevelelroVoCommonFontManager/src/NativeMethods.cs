/*
 * Declares the Win32 GetSystemDefaultLCID call from Kernel32, which returns the system default
 * locale identifier.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.FontManager
{
    internal static class NativeMethods
    {
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        internal extern static UInt32 GetSystemDefaultLCID();
    }//end of API
}
