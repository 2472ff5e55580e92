/*
 * Decides whether an exception raised while deserializing a PDF document means memory ran out. It
 * first unwraps a ThreadManaged CIwAPIException to its inner exception. It then checks a PDFL
 * error code against three memory codes. When there is no PDFL exception, it walks the
 * inner-exception chain looking for an OutOfMemoryException or a Win32 error that
 * CDtWin32ApiUtility classes as out of memory. Any exception thrown during the check is logged and
 * rethrown.
 */
using System;
using System.ComponentModel;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     PDFL共通ユーティリティ クラスです。
    /// </summary>
    public static class CDtPdflUtilityBase
    {
        /// <summary>
        ///     ログ出力に記述するクラス名を表します。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdflUtilityBase";


        /// <summary>
        ///     対象が、一般的なメモリエラーが発生したかどうかを取得します。
        /// </summary>
        /// 
        /// <param name="i_exception">
        ///     PDFドキュメントの逆シリアライズ処理で発生したIWとPDFL共通の例外
        /// </param>
        /// 
        /// <returns>
        ///     true：メモリエラー、かつ、パスワードエラー以外　false：一般的なメモリエラー以外
        ///     ※「IwErrorCode.IwBufferOverflow」はパスワードエラーのため含まず。
        /// </returns>
        [CLSCompliant(false)]
        public static bool IsOutOfMemoryException(CIwException i_exception)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsOutOfMemoryException", "Argument1 = {0}", i_exception);

                // A null argument gives false.
                if (i_exception != null)
                {
                    System.Exception currException = i_exception;

                    // PDF独自クラスである事を確認
                    Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException iwApiException =
                        currException as Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
                    // From here on only the wrapper's InnerException is judged. If that is null,
                    // neither branch below matches and the result is false.
                    if (iwApiException != null)
                    {
                        // 発生したExceptionを判定する為InnerExceptionに切り替える
                        currException = iwApiException.InnerException;
                    }

                    // 対象が、一般的なメモリエラーが発生したかどうかを判定する
                    // PDFLのExceptionを判定する。
                    CIwAPIException pdflApiException = currException as CIwAPIException;
                    // Once a PDFL exception is found, its error code alone decides: its inner
                    // exceptions are not examined, and any other code gives false.
                    if (pdflApiException != null)
                    {
                        IwErrorCode pdflErrorCode = pdflApiException.ErrorCode;

                        // ErrorCodeがDalviniaErrorNotEnoughMemoryForOperation , DalviniaErrorNotEnoughMemoryToLoadPage , DalviniaErrorMemoryAllocationFailedの場合
                        // Out Of Memory確定
                        if ((IwErrorCode.DalviniaErrorNotEnoughMemoryForOperation == pdflErrorCode) ||
                            (IwErrorCode.DalviniaErrorNotEnoughMemoryToLoadPage == pdflErrorCode) ||
                            (IwErrorCode.DalviniaErrorMemoryAllocationFailed == pdflErrorCode))
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        // 対象が、一般的なメモリエラーが発生したかどうかを判定する
                        // IWのExceptionを判定する。
                        while ((result == false) && (currException != null))
                        {
                            // OutOfMemoryExceptionが発生した場合;
                            if (currException.GetType().Equals(typeof(OutOfMemoryException)))
                            {
                                // The exact-type comparison means a subclass of
                                // OutOfMemoryException, such as InsufficientMemoryException, is
                                // not counted here.
                                result = true;
                            }
                            else
                            {
                                // Win32Exceptionが発生した場合
                                Win32Exception w32Exception = currException as Win32Exception;
                                if (w32Exception != null)
                                {
                                    // A Win32Exception whose native code is not a memory error
                                    // leaves result false, and the walk continues with its inner
                                    // exception.
                                    result = CDtWin32ApiUtility.IsOutOfMemoryError(w32Exception.NativeErrorCode);
                                }

                                // Example: an exception whose inner is an IOException, whose own
                                // inner is an OutOfMemoryException, gives false on the first two
                                // passes and true on the third, which ends the loop.
                                currException = currException.InnerException;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsOutOfMemoryException", "Return = {0}", result);
            }

            return result;
        }
    }
}
