using System;
using System.Text;
using System.Runtime.InteropServices;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Manage common member and the common setting of name space.
    /// </summary>
    public class CIwCommon : IDisposable
    {
        #region 内部変数定義

        /// <summary>Dispose flag</summary>
        internal bool m_disposed;
        /// <summary>logger object</summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger(MODULE_ID_L_FAXSDK_MANAGED);
        #endregion

        #region Define of Constants
        /// <summary>Maximum byte of Transmitter Prefix telephone number</summary>
        protected const int MAX_BYTE_PREFIXNUMBER = 5;
        /// <summary>Maximum byte of Transmitter name / Recipient name</summary>
        protected const int MAX_BYTE_NAME = 85; // 48 * 2 (Full-Width Character) - 11 (Terminator and Header) 
        /// <summary>Maximum byte of Transmitter Telephone and IPFax number / Recipient Telephone and IPFax number</summary>
        protected const int MAX_BYTE_FAXNUMBER = 45; // IPFaxNumber is maximum.
        /// <summary>Maximum number of characters of Transmitter Telephone and IPFax number / Recipient Telephone and IPFax number</summary>
        protected const int MAX_BYTE_FAXNUMBER_NUM = 38;
        /// <summary>Maximum byte of Organization</summary>
        protected const int MAX_BYTE_COMPANY = 40;
        /// <summary>Maximum byte of Department</summary>
        protected const int MAX_BYTE_DEPARTMENT = 40;
        /// <summary>Maximum byte of Note Text</summary>
        protected const int MAX_BYTE_NOTICE = 30;
        /// <summary>Maximum byte of Comment</summary>
        protected const int MAX_BYTE_COMMENT = 255;
        /// <summary>Maximum byte of Cover Sheet Name</summary>
        protected const int MAX_BYTE_TEMPLATE = 31;
        /// <summary>Maximum byte of F Code</summary>
        protected const int MAX_BYTE_FCODE = 20;
        /// <summary>Maximum byte of F Code Password</summary>
        protected const int MAX_BYTE_FCODEPASSWORD = 20;
        /// <summary>Maximum byte of ISDN SubAddress</summary>
        protected const int MAX_BYTE_ISDNSUBADDRESS = 19;
        /// <summary>Maximum byte of IP-FAX(Communication mode)</summary>
        protected const int MAX_BYTE_IPFAXMODE = 3;
        /// <summary>Maximum byte of IP-FAX(Number type)</summary>
        protected const int MAX_BYTE_IPFAXTYPE = 3;
        /// <summary>Maximum byte of IP-FAX type dial arrangement numbers</summary>
        protected const int MAX_BYTE_IPFAX_NUMBER = 120;
        /// <summary>Invalid handle value</summary>
        protected const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// Cover Page disabled
        /// </summary>
        protected const short CDM_FAX_COVERPAGE_OFF = 0;

        /// <summary>
        /// The long ID below names the logger here and in the info and recipient classes. Because
        /// these are const values, they are fixed at compile time and can be used safely in static
        /// field initializers.
        /// </summary>
        public const string MODULE_ID_S_FAXSDK_MANAGED = "MFS";
        public const string MODULE_ID_L_FAXSDK_MANAGED = "MFSWrapFAXSDK";

        /// <summary>ANSI (system default) code page identifier</summary>
        private const uint CP_ACP = 0;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of CIwCommon
        /// </summary>
        public CIwCommon()
        {
            // The finally block writes the end log entry even if writing the start entry throws.
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Range check of parameter string
        /// </summary>
        /// <param name="checkValue">Value of checking</param>
        /// <param name="maxSize">Maximum byte size of parameter</param>
        protected static string checkParameterRange(string checkValue, int maxSize)
        {
            // A null value is returned as is and is never counted or trimmed.
            if (checkValue == null)
            {
                return checkValue;
            }
            // Strings within the limit come back as the same instance. Only strings over the limit
            // are cut down.
            if (IsByteCountOver(checkValue, maxSize))
            {
                return byteCutString(checkValue, maxSize);
            }
            return checkValue;
        }

        /// <summary>
        /// Range check FAX phone number
        /// </summary>
        /// <param name="checkValue">check data</param>
        /// <param name="maxSize">maximum size</param>
        protected static string checkFaxNumber(string checkValue, int maxSize)
        {
            if (checkValue == null)
            {
                return checkValue;
            }
            // Ignore hyphen
            string czechStr = checkValue.Replace("-", "");

            if (IsByteCountOver(czechStr, maxSize))
            {
                czechStr = byteCutString(czechStr, maxSize);
                return czechStr;

            }
            return checkValue;
        }

        /// <summary>
        /// Judgment byte count over argument value
        /// </summary>
        /// <param name="checkValue">Value of checking</param>
        /// <param name="maxSize">Maximum byte size of parameter</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected static bool IsByteCountOver(string checkValue, int maxSize)
        {
            int byte_count = 0;
            bool isError = false;
            // Passing -1 as the length and a null buffer asks for the required ANSI (CP_ACP) byte
            // count, and that count includes the terminating null. Under a double-byte code page,
            // a full-width character counts as 2 bytes.
            byte_count = NativeMethods.WideCharToMultiByte(CP_ACP, 0, checkValue, -1, null, 0, System.IntPtr.Zero, out isError);
            // A return of 0 means the count failed, so the string is reported as over the limit
            // and the caller cuts it.
            if (byte_count == 0)
            {
                // Byte count could not be acquired: treat as over.
                s_logger.LogWarning("WideCharToMultiByte Failed. ErrorCode:{0} at {1}", Marshal.GetLastWin32Error(), System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                return true;
            }
            else
            {
                // Adding 1 allows for the terminator. With maxSize 5, "ABCDE" needs 6 bytes and
                // passes, while "ABCDEF" needs 7 and is over.
                if (byte_count > (maxSize + 1))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// truncates the character string so as not to exceed the specified value as a byte count
        /// </summary>
        /// <param name="value">character string</param>
        /// <param name="maxSize">byte count</param>
        /// <returns>character string truncated</returns>
        protected static string byteCutString(string value, int maxSize)
        {
            if (value == null)
            {
                return value;
            }

            // This method counts ANSI (system default code page) bytes. With maxSize 6,
            // "ABCDEFGH" becomes "ABCDEF".
            Encoding encode = Encoding.Default;

            //Get the byte count of the string.
            int bCount = encode.GetByteCount(value);

            if (maxSize < bCount)
            {
                // truncates the character string so as not to exceed the specified value
                int len = value.Length;
                while (len > 0 && (encode.GetByteCount(value.Substring(0, len)) > maxSize || char.IsHighSurrogate(value[len - 1])))
                {
                    len--;
                }
                return value.Substring(0, len);
            }
            return value;
        }

        #region IDisposable メンバ
        /// <summary>
        /// Release managed resource.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization stops the finalizer from running Dispose(false) after
            // Dispose has already been called.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing. Derived classes release their own
            // resources first and then call this method.
            if (!m_disposed)
            {
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// The finalizer runs only if Dispose was never called. It passes false so that other
        /// managed objects are not touched.
        /// </summary>
        ~CIwCommon()
        {
            Dispose(false);
        }
        #endregion

        #endregion
    }
}
