using System;
using System.Runtime.InteropServices;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Job information passed to cfSetFaxDataFileA (native structure of cnffsdk.dll).
    /// </summary>
    /// <remarks>
    /// Strings are ANSI and each field holds its maximum byte count (CIwCommon.MAX_BYTE_*) plus the terminator.
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_FAXJOBINFO
    {
        /// <summary>Size of this structure in bytes</summary>
        public Int16 faxJobInfoSize;
        /// <summary>Effective flags of the members</summary>
        public UInt32 faxJobInfoMask;
        /// <summary>Transmitter send / receive mode</summary>
        public Int16 transMode;
        /// <summary>Existence of cover page (0: none)</summary>
        public Int16 coverPageMode;
        /// <summary>The broadcast designation</summary>
        public Int16 broadcastSpec;
        /// <summary>Number of recipients</summary>
        public Int16 totalAddress;
        /// <summary>Transmitter prefix telephone number (MAX_BYTE_PREFIXNUMBER 5 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string prefixNumber;
        /// <summary>Line selection designation</summary>
        public Int16 lineSecection;
    }
}
