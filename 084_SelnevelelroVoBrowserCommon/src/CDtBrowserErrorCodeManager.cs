using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// The class builds error codes from the caller's name space and class.
    /// </summary>
    public sealed class CDtBrowserErrorCodeManager
    {
        #region Constant Values
        /// <summary>
        /// Error code xml file name.
        /// </summary>
        public const string ERROR_CODE_XML_FILE_NAME = @"BrowserErrorCode.xml";

        /// <summary>
        /// Default class number search stack frame.
        /// </summary>
        private readonly int CALLERINDEX_DEFAULT = 2;
        #endregion

        #region static Field
        private static CDtBrowserErrorCodeManager s_instance = null;
        #endregion

        #region Field
        private CDtProperties m_browserErrorCodeData;

        #endregion

        #region Constructor

        /// <summary>
        /// Hides generated constructor.
        /// </summary>
        /// <since>4.0</since>
        private CDtBrowserErrorCodeManager()
        {
            // Only CDtBrowserXmlLoadException is caught. After a failed load the instance still
            // exists, because m_browserErrorCodeData was assigned before load. Any other exception
            // escapes Instance, leaves s_instance null, and the next access tries again.
            try
            {
                this.m_browserErrorCodeData = new CDtProperties();
                string path = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + ERROR_CODE_XML_FILE_NAME;

                // Keys are full type names, and values are the class numbers joined into error
                // codes.
                this.m_browserErrorCodeData.load(path, "fullName", "value");
            }
            catch (CDtBrowserXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion

        #region Propety

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        /// <since>4.0</since>
        public static CDtBrowserErrorCodeManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CDtBrowserErrorCodeManager();
                }

                return s_instance;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <returns>
        /// The property.
        /// </returns>
        /// <since>4.0</since>
        public string GetProperty()
        {
            // "001" is used as the lower part when none is given.
            return this.GetProperty("001", CALLERINDEX_DEFAULT);
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="i_lowerData">
        /// 小分類番号
        /// </param>
        /// <returns>
        /// The property.
        /// </returns>
        /// <since>4.0</since>
        public string GetProperty(string i_lowerData)
        {
            return this.GetProperty(i_lowerData, CALLERINDEX_DEFAULT);
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="i_lowerData"> 小分類番号 </param>
        /// <param name="i_callerIndex"> Error code calculated based on the second caller </param>
        /// <returns>
        /// The property.
        /// </returns>
        /// <since>4.0</since>
        public string GetProperty(string i_lowerData, int i_callerIndex)
        {
            string errorCode = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Lower={0}", i_lowerData);

                // Frame 0 is this method and frame 1 is the one-argument overload, so the default
                // of 2 names the class that called that overload. A direct call to this overload
                // needs 1 to name its own caller.
                MethodBase methodBase = new StackFrame(i_callerIndex).GetMethod();

                string fullName = methodBase.DeclaringType.FullName;

                string nameSpace = methodBase.DeclaringType.Namespace;

                string classCode = this.m_browserErrorCodeData.GetProperty(fullName);
                if (classCode == null)
                {
                    // "99" is used when the calling type is not listed.
                    classCode = "99";
                }

                // The code is module ID + class number + lower part. With an unknown namespace and
                // type and lower "091", the result is "MZZ" + "99" + "091" = "MZZ99091".
                errorCode = CDtBrowserModuleIDManager.Instance.GetProperty(nameSpace) + classCode + i_lowerData;
        return errorCode
    ;
            }
            finally
            {
                // If the lookup throws, this end log records a null error code.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "ErrorCode={0}", errorCode);
            }
        }

        /// <summary>
        /// Gets the hex property.
        /// </summary>
        /// <param name="i_hexadecimalErrorCode">
        /// The i_Hexadecimal error code.
        /// </param>
        /// <returns>
        /// Error code.
        /// </returns>
        /// <since>4.0</since>
        public string GetHexadecimalProperty(string i_hexadecimalErrorCode)
        {
            return GetHexadecimalProperty(i_hexadecimalErrorCode, CALLERINDEX_DEFAULT);
        }

        /// <summary>
        /// Gets the hex property.
        /// </summary>
        /// <param name="i_hexadecimalErrorCode">
        /// The i_Hexadecimal error code.
        /// </param>
        /// <param name="i_callerIndex">
        /// calculated based on the second caller error code.
        /// </param>
        /// <returns>
        /// error code.
        /// </returns>
        /// <since>4.0</since>
        public string GetHexadecimalProperty(string i_hexadecimalErrorCode, int i_callerIndex)
        {
            string errorCode = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "ErrorCode={0}", i_hexadecimalErrorCode);

                // Only the caller's namespace is used here. The type's class number is not part of
                // this code.
                string nameSpace = new StackFrame(i_callerIndex).GetMethod().DeclaringType.Namespace;

                string moduleId = CDtBrowserModuleIDManager.Instance.GetProperty(nameSpace);

                string code = i_hexadecimalErrorCode;
                if (string.IsNullOrEmpty(code))
                {
                    // A null or empty code becomes "99999". An unknown namespace and an empty code
                    // give "MZZ99999".
                    code = "99999";
                }

                errorCode = moduleId + code;

            return errorCode;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "ErrorCode={0}", errorCode);
            }
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="i_returnCode"> The library return code. </param>
        /// <returns>
        /// error code.
        /// </returns>
        /// <since>4.0</since>
        public string GetProperty(int i_returnCode)
        {
            return GetProperty(i_returnCode, CALLERINDEX_DEFAULT);
        }

        /// <summary>
        /// Gets the exception type number.
        /// </summary>
        /// <param name="i_returnCode">
        /// The return code.
        /// </param>
        /// <param name="i_callerIndex">
        /// The caller index.
        /// </param>
        /// <returns>
        /// The exception type number.
        /// </returns>
        public static string GetProperty(int i_returnCode, int i_callerIndex)
        {
            string errorCode = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserErrorCodeManager." + CIwLogger.GetMethodName(), "ReturnCode={0}", i_returnCode);

                // This method is static but keeps the same frame layout: frame 1 is
                // GetProperty(int), so index 2 is that method's caller.
                string nameSpace = new StackFrame(i_callerIndex).GetMethod().DeclaringType.Namespace;

                // D5 pads to at least five digits. For example, 42 gives "00042", -42 gives
                // "-00042", and 123456 stays six digits.
                string returnCodes = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D5}", i_returnCode);

                errorCode = CDtBrowserModuleIDManager.Instance.GetProperty(nameSpace) + returnCodes;

                return errorCode;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserErrorCodeManager." + CIwLogger.GetMethodName(), "ErrorCode={0}", errorCode);
            }
        }
    /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="i_lowerData">
        /// 小分類番号
        /// </param>
        /// <returns>
        /// The property.
        /// </returns>
        /// <since>4.0</since>
        public string GetPropertyNumber(string i_lowerData)
        {
            // The literal 2 plays the same role as CALLERINDEX_DEFAULT.
            return GetPropertyNumber(i_lowerData, 2);
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="i_lowerData"> 小分類番号 </param>
        /// <param name="i_callerIndex"> Error code calculated based on the second caller </param>
        /// <returns>
        /// The property.
        /// </returns>
        /// <since>4.0</since>
        public string GetPropertyNumber(string i_lowerData, int i_callerIndex)
        {
            string errorCode = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Lower={0}", i_lowerData);

                MethodBase methodBase = new StackFrame(i_callerIndex).GetMethod();

                string fullName = methodBase.DeclaringType.FullName;

                string classCode = this.m_browserErrorCodeData.GetProperty(fullName);
                if (classCode == null)
                {
                    classCode = "99";
                }

                // No module ID prefix is added here. An unlisted type with lower "001" gives
                // "99001".
                errorCode = classCode + i_lowerData;
                return errorCode;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "ErrorCode={0}", errorCode);
            }
        }

        #endregion
    }
}
