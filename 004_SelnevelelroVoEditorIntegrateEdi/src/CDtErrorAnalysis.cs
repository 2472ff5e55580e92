/*
 * Turns exceptions from the integrated editor into the values its error display uses: a
 * displayable error code, and a classification of memory or disk shortage. The actual tests are
 * delegated to CDtEAnalysis and CDtPDFModelCommon. This class only picks which test applies and in
 * what order. The CPDFL memory test is shared by both shortage methods, so they agree on what
 * counts as a memory shortage.
 */
using System;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 統合エディタ(エディタプロセス、プレビュー、各編集モード)共通の例外解析。
    /// 例外の判定そのものは 168 <see cref="CDtEAnalysis"/> が行い、ここはその結果を画面表示用のエラーコードと
    /// <see cref="DtNotEnoughError"/> にまとめる。
    /// </summary>
    public static class CDtErrorAnalysis
    {
        /// <summary>
        /// 例外から画面に表示する共通エラーコードを作る。
        /// CPDFL や iW の例外はその例外自身のモジュールIDと復帰値で、それ以外は呼出し元のモジュールIDとソースコードエラーコードで作る。
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="i_moduleID">呼出し元のモジュールID</param>
        /// <param name="i_errorCode">呼出し元のソースコードエラーコード</param>
        /// <returns>エラーコード</returns>
        public static string GetCommonErrorCode(Exception ex, string i_moduleID, int i_errorCode)
        {
            // The API exception type is tested first. An exception that is a CIwAPIException
            // therefore always gets the API error code, even if it would also match the
            // CIwException test.
            CIwAPIException apiException = ex as CIwAPIException;
            if (apiException != null)
            {
                return CDtEAnalysis.GetCIwAPIExceptionErrorCode(apiException);
            }

            CIwException iwException = ex as CIwException;
            if (iwException != null)
            {
                return CDtEAnalysis.GetCIwExceptionErrorCode(iwException);
            }

            // Any other exception, including null, yields a code built from the caller's own
            // module ID and source error code.
            return CDtCommonMessageBox.FormatErrorCode(i_moduleID, i_errorCode);
        }

        /// <summary>
        /// 例外がメモリ不足かディスク不足かを判定する。
        /// </summary>
        /// <param name="exception">例外</param>
        /// <returns>判定結果</returns>
        public static DtNotEnoughError IsNotEnoughMemoryOrHDDException(Exception exception)
        {
            // Memory is tested before disk. An exception that matches both checks is reported as
            // Memory.
            if (CDtEAnalysis.IsNotEnoughMemoryException(exception) || IsNotEnoughCPDFLMemoryException(exception))
            {
                return DtNotEnoughError.Memory;
            }

            if (CDtEAnalysis.IsNotEnoughHDDException(exception))
            {
                return DtNotEnoughError.HDD;
            }

            return DtNotEnoughError.NoneNotEnough;
        }

        /// <summary>
        /// 例外がメモリ不足かを判定する。
        /// </summary>
        /// <param name="exception">例外</param>
        /// <returns>メモリ不足なら <see cref="DtNotEnoughError.Memory"/>、それ以外は <see cref="DtNotEnoughError.NoneNotEnough"/></returns>
        public static DtNotEnoughError IsNotEnoughMemoryException(Exception exception)
        {
            // This uses the same memory test as IsNotEnoughMemoryOrHDDException but never returns
            // HDD.
            if (CDtEAnalysis.IsNotEnoughMemoryException(exception) || IsNotEnoughCPDFLMemoryException(exception))
            {
                return DtNotEnoughError.Memory;
            }

            return DtNotEnoughError.NoneNotEnough;
        }

        /// <summary>
        /// 例外がCPDFLのメモリ不足エラーかを判定する。
        /// </summary>
        /// <param name="exception">例外</param>
        /// <returns>CPDFLのメモリ不足エラーならtrue</returns>
        public static bool IsNotEnoughCPDFLMemoryException(Exception exception)
        {
            CIwAPIException apiException = exception as CIwAPIException;
            // A null exception or one that is not a CIwAPIException gives false without consulting
            // the CPDFL error code.
            return apiException != null && CDtPDFModelCommon.IsCPDFLMemoryError(apiException.ErrorCode);
        }
    }
}
