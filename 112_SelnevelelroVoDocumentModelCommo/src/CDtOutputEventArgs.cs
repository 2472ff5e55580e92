using System;
using System.Globalization;
using System.Runtime.CompilerServices;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// Output Event Args
    /// </summary>
    public class CDtOutputEventArgs : EventArgs
    {
        #region 公開メソッド

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtOutputEventArgs(string i_moduleId)
        {
            // Without a result, this defaults to Error with ReturnCode fixed at 1 rather than
            // taken from the enum value.
            Result = DtOutputResultCode.Error;
            ModuleId = i_moduleId;
            ReturnCode = 1;
            PdfAErrorInfo = null;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        public CDtOutputEventArgs(string i_moduleId, DtOutputResultCode i_result)
        {
            Result = i_result;
            ModuleId = i_moduleId;
            // ReturnCode mirrors the numeric value of the result code.
            ReturnCode = (int)i_result;
            PdfAErrorInfo = null;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        /// <param name="i_pdfAErrorInfo">PDF/Aエラー情報</param>
        public CDtOutputEventArgs(string i_moduleId, DtOutputResultCode i_result, CDtPdfAErrorInfo i_pdfAErrorInfo)
        {
            Result = i_result;
            ModuleId = i_moduleId;
            ReturnCode = (int)i_result;
            PdfAErrorInfo = i_pdfAErrorInfo;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_cIwException">i_cIWExceptionから、リターンコードを生成する</param>
        [CLSCompliant(false)]
        public CDtOutputEventArgs(string i_moduleId, CIwException i_cIwException)
        {
            // With a null exception, only PdfAErrorInfo is assigned. Result and ReturnCode keep
            // their zero defaults, and ModuleId stays null.
            if (i_cIwException != null)
            {
                Result = DtOutputResultCode.IwExceptionError;

                // Out-of-memory is detected either from the inner exception's type or through
                // CDtPdflUtilityBase.IsOutOfMemoryException. In both cases Result becomes
                // OutOfMemory, while ReturnCode still comes from the exception.
                if (i_cIwException.InnerException is OutOfMemoryException)
                {
                    Result = DtOutputResultCode.OutOfMemory;
                }
                else if (CDtPdflUtilityBase.IsOutOfMemoryException(i_cIwException))
                {
                    Result = DtOutputResultCode.OutOfMemory;
                }
                ModuleId = i_moduleId;
                ReturnCode = i_cIwException._ReturnCode;
            }
            PdfAErrorInfo = null;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_exception">Exception</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtOutputEventArgs(string i_moduleId, Exception i_exception, int i_returnCode)
        {
            Result = DtOutputResultCode.Error;
            ModuleId = i_moduleId;
            // Only the exception's own type is tested here, not its inner exception. The return
            // code always comes from the caller, whatever Result becomes.
            if (i_exception is OutOfMemoryException)
            {
                Result = DtOutputResultCode.OutOfMemory;
            }
            ReturnCode = i_returnCode;
            PdfAErrorInfo = null;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            // base.ToString() yields the type name, and the whole string is formatted with the
            // current culture.
            return FormattableStringFactory.Create("Base:{0} Result:{1} ModuleId:{2} ReturnCode:{3} PdfAErrorInfo:{4}",
                base.ToString(),
                Result,
                ModuleId,
                ReturnCode,
                PdfAErrorInfo).ToString(CultureInfo.CurrentCulture);
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 結果
        /// </summary>
        public DtOutputResultCode Result { get; set; }

        /// <summary>
        /// モジュールID
        /// </summary>
        public string ModuleId { get; set; }

        /// <summary>
        /// リターンコード
        /// </summary>
        public int ReturnCode { get; set; }

        /// <summary>
        /// PDF/Aエラー情報
        /// </summary>
        public CDtPdfAErrorInfo PdfAErrorInfo { get; private set; }

        #endregion

    } // End Of Class CDtOutputEventArgs
}
