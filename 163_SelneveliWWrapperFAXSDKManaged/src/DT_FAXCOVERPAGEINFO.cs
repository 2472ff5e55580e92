using System;
using System.Runtime.InteropServices;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Cover page information passed to cfSetFaxDataFileA (native structure of cnffsdk.dll).
    /// </summary>
    /// <remarks>
    /// Strings are ANSI and each field holds its maximum byte count (CIwCommon.MAX_BYTE_*) plus the terminator.
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_FAXCOVERPAGEINFO
    {
        /// <summary>Size of this structure in bytes</summary>
        public Int16 faxCpInfoSize;
        /// <summary>Effective flags of the members</summary>
        public UInt32 faxDescriptionMask;
        /// <summary>Transmitter name (MAX_BYTE_NAME 85 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 86)]
        public string fromName;
        /// <summary>Transmitter telephone number (MAX_BYTE_FAXNUMBER 45 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 46)]
        public string fromNumber;
        /// <summary>Transmitter organization (MAX_BYTE_COMPANY 40 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string fromCompany;
        /// <summary>Transmitter department (MAX_BYTE_DEPARTMENT 40 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string fromDepartment;
        /// <summary>Note text (MAX_BYTE_NOTICE 30 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string notice;
        /// <summary>Comment (MAX_BYTE_COMMENT 255 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string comment;
        /// <summary>Cover sheet name (MAX_BYTE_TEMPLATE 31 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string templateName;
        /// <summary>Transmitter IP-FAX number (MAX_BYTE_IPFAX_NUMBER 120 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
        public string fromNumberEx;
    }
}
