using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Defines utlity methods related to exceptions.
    /// </summary>
    public static class CDtExceptionUtility
    {
        #region Constant Values

        /// <summary>
        /// Disk full error code 1.
        /// </summary>
        public const long ERROR_DISK_FULL = 112; // ドライブに空き領域がない。 

        /// <summary>
        /// Disk full error code 2.
        /// </summary>
        public const long ERROR_HANDLE_DISK_FULL = 39;   // 書き込みに必要なディスク領域を確保できない

        /// <summary>
        /// Not checkout error code.
        /// </summary>
        public const long ERROR_HANDLE_NOT_CHECKOUT = -2146233088;   // PFが書類せっとを使用中エラーの時、ローカルにダウンロードファイルが存在しないので、ファイルを用意してくれないかエラー
        #endregion

        #region Method

        /// <summary>
        /// Set error message and error type to resultData if exception is
        /// of type of WebException.
        /// </summary>
        /// <param name="i_exception">WebException</param>
        /// <param name="o_resultData">Error message retrieved from exception is set to this.</param>
        public static void SetErrorMessageCaseWebExcetion(WebException i_exception, CDtResultData o_resultData)
        {
            // Caller index 3 skips GetProperty, the private helper and this overload, so the error
            // code is built from the class that called this method. The code number starts at 0.
            setErrorMessageCaseWebExcetion(i_exception, o_resultData, 0, 3);
        }

        /// <summary>
        /// Set error message and error type to resultData if exception is
        /// of type of WebException.
        /// </summary>
        /// <param name="i_exception">WebException</param>
        /// <param name="o_resultData">Error message retrieved from exception is set to this.</param>
        /// <param name="i_codeNum">Error code number</param>
        public static void SetErrorMessageCaseWebExcetion(WebException i_exception, CDtResultData o_resultData, int i_codeNum)
        {
            // Same frame depth as the overload above, with the caller's code number as the base.
            setErrorMessageCaseWebExcetion(i_exception, o_resultData, i_codeNum, 3);
        }

        /// <summary>
        /// Whether the exception is a disk full error.
        /// </summary>
        /// <param name="i_ex">Exception object</param>
        /// <returns>
        /// True -- disk full error
        /// False -- not disk full error
        /// </returns>
        [SecurityCritical]
        public static bool IsDiskFullError(Exception i_ex)
        {
            // The low 16 bits of the HRESULT carry the Win32 code when the HRESULT wraps a Win32
            // error. For example, 0x80070070 & 0xffff = 0x70 = 112, which counts as disk full.
            int errorCode = Marshal.GetHRForException(i_ex);

            if (((errorCode & 0xffff) == ERROR_DISK_FULL)
                || ((errorCode & 0xffff) == ERROR_HANDLE_DISK_FULL))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the exception is a not checkout error.
        /// </summary>
        /// <param name="i_ex">Exception object</param>
        /// <returns>
        /// True -- not checkout error
        /// False -- not not checkout error
        /// </returns>
        public static bool IsNotCheckoutError(Exception i_ex)
        {
            // Unlike IsDiskFullError, the whole HRESULT is compared here, with no mask.
            int errorCode = Marshal.GetHRForException(i_ex);

            if (errorCode == ERROR_HANDLE_NOT_CHECKOUT)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Set error message and error type to resultData if exception is
        /// of type of WebException.
        /// </summary>
        /// <param name="i_exception">WebException</param>
        /// <param name="o_resultData">Error message retrieved from exception is set to this.</param>
        /// <param name="i_codeNum">Error code number</param>
        /// <param name="i_callerIndex"> Error code calculated based on the second caller </param>
        private static void setErrorMessageCaseWebExcetion(WebException i_exception, CDtResultData o_resultData, int i_codeNum, int i_callerIndex)
        {
            // User canceling is handled by outside.

            if (i_exception != null)
            {
                // A timeout becomes a warning and keeps the base code number. Every other web
                // failure is an error with number + 1.
                if (WebExceptionStatus.Timeout.Equals(i_exception.Status))
                {
                    o_resultData.Result = DtResultType.Failure;
                    o_resultData.ErrorType = DtResultErrorType.Warning;

                    string messageID = "MG_FLV_0110";
                    // The number and "91" are joined as strings, not added. A base of 0 gives
                    // "091", and a base of 12 gives "1291", so the suffix length grows with the
                    // number.
                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty((i_codeNum) + "91", i_callerIndex);
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        messageID,
                        errorCode);
                }
                else
                {
                    i_codeNum = i_codeNum + 1;
                    o_resultData.Result = DtResultType.Failure;
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    string messageID = "MG_FLV_0184";
                    string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty((i_codeNum) + "91", i_callerIndex);
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        messageID,
                        errorCode);
                }
                return;
            }

            // A null exception still reports failure, with number + 2. For a base of 0 the suffix
            // is "291". o_resultData must not be null on any path.
            i_codeNum = i_codeNum + 2;
            o_resultData.Result = DtResultType.Failure;
            o_resultData.ErrorType = DtResultErrorType.Error;
            {
                string messageID = "MG_FLV_0019";
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty((i_codeNum) + "91", i_callerIndex);
                o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    messageID,
                    errorCode);
            }
        }
        #endregion
    }
}
