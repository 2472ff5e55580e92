/*
 * Wraps a raw pointer to an unmanaged PDF/A conversion info object, so managed code can ask which
 * PDF/A error a conversion hit and on which pages. The pointer lives in one field. Attach fills it
 * once, and Detach empties it and hands it back to the caller without freeing it, after which the
 * wrapper can be filled again. Each query checks that a pointer is attached, then calls the
 * unmanaged method, which returns a ushort status and writes a detailed code to an out parameter.
 * Any nonzero status becomes a CIwAPIException through throwDalviniaError. Every method logs its
 * entry and exit through one static logger.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Encapsulates ICNPLPDFAConversionInfo
    /// </summary>
    ///
    public class CIwCNPLPDFAConversionInfo
    {
        #region Member variables

        /// <summary>
        /// Class-wide logger.
        /// </summary>
        ///
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// ICNPLPDFAConversionInfo pointer.
        /// </summary>
        ///
        protected unsafe DALVINIA.ICNPLPDFAConversionInfo* m_poCNPLPDFAConversionInfo;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction, so a null argument surfaces as the
        /// ArgumentNullException thrown by Attach. The catch blocks rethrow the exception
        /// unchanged, and the finally block still logs the end of the call.
        /// </summary>
        public unsafe CIwCNPLPDFAConversionInfo(DALVINIA.ICNPLPDFAConversionInfo* _poPDFAConversionInfo)
        {
            string methodName = null;

            methodName = "CIwCNPLPDFAConversionInfo.CIwCNPLPDFAConversionInfo";
            try
            {
                object[] array = new object[1];
                // A pointer cannot be boxed into an object array, so it is converted to IntPtr and
                // appears in the log line as a number.
                IntPtr value = (IntPtr)_poPDFAConversionInfo;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                Attach(_poPDFAConversionInfo);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Leaves the pointer null, so the queries and Detach throw InvalidOperationException until
        /// Attach supplies a pointer.
        /// </summary>
        public CIwCNPLPDFAConversionInfo()
        {
            string methodName = null;

            methodName = "CIwCNPLPDFAConversionInfo.CIwCNPLPDFAConversionInfo";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the ICNPLPDFAConversionInfo object to the member.
        /// </summary>
        ///
        public unsafe void Attach(DALVINIA.ICNPLPDFAConversionInfo* _poPDFAConversionInfo)
        {
            string methodName = null;

            methodName = "CIwCNPLPDFAConversionInfo.Attach";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)_poPDFAConversionInfo;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                if (_poPDFAConversionInfo == null)
                {
                    throw new ArgumentNullException("_poPDFAConversionInfo");
                }
                // A wrapper holds one pointer at a time. Attaching over an existing pointer throws
                // InvalidOperationException instead of replacing it, so Detach must run first.
                if (m_poCNPLPDFAConversionInfo != null)
                {
                    throw new InvalidOperationException();
                }
                m_poCNPLPDFAConversionInfo = _poPDFAConversionInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Releases the ICNPLPDFAConversionInfo object from the member.
        /// </summary>
        ///
        public unsafe DALVINIA.ICNPLPDFAConversionInfo* Detach()
        {
            // Starts as a zero pointer so that, when the check below throws, the finally block
            // logs zero as the return value.
            var result = (DALVINIA.ICNPLPDFAConversionInfo*)0;
            string methodName = null;

            methodName = "CIwCNPLPDFAConversionInfo.Detach";
            object[] array;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                verifyAccessUnmanagedInstance();
                result = m_poCNPLPDFAConversionInfo;
                // Clearing the field hands the pointer over to the caller and lets a later Attach
                // accept a new one.
                m_poCNPLPDFAConversionInfo = null;
            }
            finally
            {
                array = new object[1];
                array[0] = (IntPtr)result;
                s_logger.LogFunctionEnd(methodName, "Return = {0}", array);
            }
            return result;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Protected method that validates instance exists.
        /// </summary>
        ///
        protected unsafe void verifyAccessUnmanagedInstance()
        {
            // Throws InvalidOperationException when no pointer is attached. Every method that
            // dereferences the field calls this first, so a detached wrapper fails with a managed
            // exception rather than a null dereference.
            try
            {
                if (m_poCNPLPDFAConversionInfo == null)
                {
                    throw new InvalidOperationException();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Converts CNPLlib error codes into CPDFLlib exceptions and throws...
        /// </summary>
        ///
        protected static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            // Always throws. The status is cast to IwErrorCode without a range check, so a status
            // the enum does not name still reaches the exception as its raw number. Callers come
            // here only with a nonzero status.
            CIwAPIException ex = null;
            try
            {
                var iwErrorCode = (IwErrorCode)i_errorCode;
                ex = new CIwAPIException(iwErrorCode, i_detailedErrorCode);
                throw ex;
            }
            finally
            {
            }
        }

        #endregion
        #region PDF/A conversion info

        /// <summary>
        /// Gets the error the PDF/A conversion found.
        /// </summary>
        /// <returns>The error.</returns>
        public unsafe IwPDFAErrorCode GetPDFAError()
        {
            const string mname = "CIwCNPLPDFAConversionInfo.GetPDFAError";
            // Stays None if the call throws, and None is then what the finally block logs.
            IwPDFAErrorCode result = IwPDFAErrorCode.None;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int error;
                uint detailedErrorCode;
                ushort errorCode = m_poCNPLPDFAConversionInfo->GetPDFAError(out error, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The integer from the unmanaged side is cast straight to IwPDFAErrorCode with no
                // check that it names a member.
                result = (IwPDFAErrorCode)error;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the pages the error was found on.
        /// </summary>
        /// <returns>The page numbers.</returns>
        public unsafe int[] GetErrorPageNumber()
        {
            const string mname = "CIwCNPLPDFAConversionInfo.GetErrorPageNumber";
            int[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // The page array is whatever the unmanaged call writes to its out parameter,
                // returned without copying or checking. On a nonzero status, the exception
                // replaces the return.
                ushort errorCode = m_poCNPLPDFAConversionInfo->GetErrorPageNumber(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion PDF/A conversion info

    }
}
