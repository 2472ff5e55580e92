/*
 * Converts exceptions and result/class code pairs into negative integer return codes, logging
 * entry and exit through a shared module logger. ReturnCode(Exception, ClassCode) picks a result
 * code from the exception's exact type, sums it with the class code, and negates the sum in its
 * finally block. VerifyOutOfMemoryException rethrows a recognised memory failure as a standard
 * OutOfMemoryException.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using System;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Output
{
    static class CDtDefines
    {
        /// <summary>
        /// MODULE_ID is a compile-time constant, so it is usable here even though it is declared
        /// below.
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
        public const string MODULE_ID = "BOT";
        internal const string BINDER_EXTENSION = ".iwb";
        /// <summary>
        /// Checked addition throws OverflowException when the sum leaves Int32 range, instead of
        /// wrapping.
        /// </summary>
        public static Int32 ReturnCode(ResultCode  i_resultCode, ClassCode i_classCode)
        {
            return checked((int)i_resultCode + (int)i_classCode);
        }

        public static Int32 ReturnCode(Exception i_exception, ClassCode i_classCode)
        {
            Int32 iRet = ReturnCode(ResultCode.Error, ClassCode.Defines);

            try
            {
                LOGGER.LogFunctionStart("CDtDefines.ReturnCode", "Argument1 = {0} : Argument2 = {1}", i_exception, i_classCode);
                // A null exception makes GetType throw, which the catch maps to the generic Error
                // under ClassCode.Defines, not the caller's class code.
                Type type = i_exception.GetType();
                // Types are compared exactly, so derived types such as ArgumentOutOfRangeException
                // fall through to the generic Error code.
                if (type.Equals(typeof(OutOfMemoryException)))
                {
                    iRet = ReturnCode(ResultCode.OutOfMemoryError, i_classCode);
                }
                else if (type.Equals(typeof(ArgumentException)) ||
                         type.Equals(typeof(ArgumentNullException)))
                {
                    iRet = ReturnCode(ResultCode.ArgumentError, i_classCode);
                }
                else if (type.Equals(typeof(IndexOutOfRangeException)))
                {
                    iRet = ReturnCode(ResultCode.IndexOutOfRangeError, i_classCode);
                }
                else if (type.Equals(typeof(InvalidOperationException)))
                {
                    iRet = ReturnCode(ResultCode.InvalidOperationError, i_classCode);
                }
                else
                {
                    iRet = ReturnCode(ResultCode.Error, i_classCode);
                }
            }
            catch (Exception exc)
            {
                LOGGER.LogErrorException(exc);
                iRet = ReturnCode(ResultCode.Error, ClassCode.Defines);
            }
            finally
            {
                // Runs on both the normal and the caught path, so every return value is the
                // negated sum.
                iRet = checked(0 - iRet);
                LOGGER.LogFunctionEnd("CDtDefines.ReturnCode", "Return = {0}", iRet);
            }

            return iRet;
        }

        public static void VerifyOutOfMemoryException(CIwException i_cIwException)
        {
            try
            {
                LOGGER.LogFunctionStart("CDtDefines.VerifyOutOfMemoryException", "Argument1 = {0}", i_cIwException);
                if (CDtPdflUtility.IsOutOfMemoryException(i_cIwException))
                {
                    // The new exception carries this method's name as its message and the original
                    // as its inner exception; the finally block still logs the end before it
                    // propagates.
                    throw new OutOfMemoryException(MethodBase.GetCurrentMethod().Name, i_cIwException);
                }
            }
            finally
            {
                LOGGER.LogFunctionEnd("CDtDefines.VerifyOutOfMemoryException");
            }
        }
    }
}
