using System;
using System.Runtime.InteropServices;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// One recipient passed to cfSetFaxDataFileA (native structure of cnffsdk.dll); the recipients go as a
    /// contiguous array.
    /// </summary>
    /// <remarks>
    /// Strings are ANSI and each field holds its maximum byte count (CIwCommon.MAX_BYTE_*) plus the terminator.
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_FAXRECIPIENT
    {
        /// <summary>Size of this structure in bytes</summary>
        public Int16 faxRecipientSize;
        /// <summary>Recipient name (MAX_BYTE_NAME 85 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 86)]
        public string toName;
        /// <summary>Recipient telephone number (MAX_BYTE_FAXNUMBER 45 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 46)]
        public string toNumber;
        /// <summary>Recipient organization (MAX_BYTE_COMPANY 40 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string toCompany;
        /// <summary>Recipient department (MAX_BYTE_DEPARTMENT 40 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string toDepartment;
        /// <summary>Recipient F code (MAX_BYTE_FCODE 20 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string toFCode;
        /// <summary>Recipient F code password (MAX_BYTE_FCODEPASSWORD 20 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string toFCodePassword;
        /// <summary>Recipient ISDN subaddress (MAX_BYTE_ISDNSUBADDRESS 19 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string toISDNSubaddress;
        /// <summary>IP-FAX type dial arrangement numbers (MAX_BYTE_IPFAX_NUMBER 120 + terminator)</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
        public string toIPFAXNumber;
        /// <summary>IP-FAX communication mode</summary>
        public Int16 toCommunicationMode;
        /// <summary>IP-FAX number type</summary>
        public Int16 toDialNumberType;
    }
}
