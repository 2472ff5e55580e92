using System;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// Singleton that turns a low-level error code into a full code made of the caller's module ID,
    /// then the caller's class code, then the low-level code.
    /// </summary>
    public sealed class CDtErrorCodeManager
    {
        private CDtProperties m_scanErrorCodeData;
        private static readonly CDtErrorCodeManager s_instance = new CDtErrorCodeManager();

        private static CIwLogger s_logger = CIwLogManager.GetLogger("MST");

        /// <summary>
        ///  Recruitment of a static that returns an instance of the class.
        /// </summary>
        /// <returns>Instance of class</returns>
        public static CDtErrorCodeManager Instance
        {
            get { return s_instance; }
        }

        #region Public Method

        /// <summary>
        ///  Processing of constructor. Obtains a scanning error code list.
        /// </summary>
        public CDtErrorCodeManager()
        {
            // Only these exception types are caught and logged, and the field then stays null. Any
            // other exception escapes construction and, from the static initializer, surfaces as
            // TypeInitializationException.
            try
            {
                m_scanErrorCodeData = new CDtProperties();
            }
            catch (System.ArgumentException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.IO.IOException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.NotSupportedException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.Security.SecurityException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.Xml.XmlException e)
            {
                s_logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Gets scanning and error code that corresponds to low-order error code. 2 is specified for argument callerIndex (this method calling grade depth).
        /// </summary>
        /// <param name="lowerData">Low-order error code</param>
        /// <returns>scanning and low-order error code that corresponds </returns>
        public string GetProperty(string lowerData)
        {
            // Depth 2 skips the two-argument overload and this one, so the class that called this
            // method is the one coded.
            return GetProperty(lowerData, 2);
        }

        /// <summary>
        /// Gets scanning and error code that corresponds to low-order error code. Argument callerIndex specifies this method calling grade depth.
        /// </summary>
        /// <param name="lowerData">Low-order error code</param>
        /// <param name="callerIndex">Method calling grade depth</param>
        /// <returns>scanning and low-order error code that corresponds </returns>
        public string GetProperty(string lowerData, int callerIndex)
        {
            string errorCode = null;

            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Lower=" + "{0}", lowerData);


                // Acquires module name in caller 
                System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(callerIndex);
                // Frame depth counts from the two-argument overload: 0 is that overload itself, 1
                // is its direct caller.
                MethodBase callerMethod = sf.GetMethod();
                // The caller's namespace serves as its module name.
                string callerModuleName = callerMethod.DeclaringType.Namespace;

                // Acquires class name in caller 
                string callerClassName = callerMethod.DeclaringType.FullName;

                // Acquires name after scanning error code based on class name
                string scanClassCode = m_scanErrorCodeData.GetProperty(callerClassName);
                if (scanClassCode == null)
                {
                    // Classes without a code get "99". For example, module ID "12", class code
                    // "99" and lower code "0005" give "12990005".
                    scanClassCode = "99";
                }

                // Error code acquisition
                errorCode = CDtModuleIDManager.Instance.GetProperty(callerModuleName) + scanClassCode + lowerData;

                return errorCode;
            }
            finally
            {
                // This also runs on failure, and then logs a null code.
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "ErrorCode=" + "{0}", errorCode);
            }
        }
        #endregion
    }
}
