using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Value part of a _PROPVARIANT: the union that holds the value itself or a pointer to it
    /// (two pointer-sized words, the size of its largest member).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _MIDL
    {
        private IntPtr m_value1;
        private IntPtr m_value2;
    }
}
