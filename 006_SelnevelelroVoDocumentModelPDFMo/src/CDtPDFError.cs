/*
 * Holds the callbacks and identifiers passed to LayOutPdfAct for error reporting, and gathers
 * static helpers that turn exceptions from the CPDFL wrapper into rethrows or page-image warnings.
 * GetCPDFLErrorCode is the shared step: it pulls an IwErrorCode from an inner CIwAPIException.
 * ThrowExceptionSpecificCPDFLError and ThrowExceptionWithoutPageImageWarning both branch on
 * whether that step succeeds. ThrowExceptionSpecificCPDFLError hands matching exceptions to
 * SupportCPDFLAPIException, which logs before throwing, while
 * ThrowExceptionWithoutPageImageWarning throws without logging. The instance fields and the static
 * helpers share no state.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// LayOutPdfActに通知するパラメータ。
    /// </summary>
    public class CDtPDFError
    {
        /// <summary>
        /// 引数なしコンストラクタ。
        /// </summary>
        public CDtPDFError()
        {
            // Callbacks start null and the identifier starts empty. The other two constructors
            // chain here first and then overwrite fields.
            this.CallbackCreateTextException = null;
            this.CallbackImageException      = null;
            this.Discrimination              = String.Empty;
            this.TemporaryImagePath          = null;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_modelID">識別ID</param>
        /// <param name="i_temporaryImagePath">一時ファイルパス</param>
        public CDtPDFError(string i_modelID, string i_temporaryImagePath)
            :this()
        {
            // Both values are stored as given, and null is not rejected for either.
            this.Discrimination     = i_modelID;
            this.TemporaryImagePath = i_temporaryImagePath;
        }

        /// <summary>
        /// コピーコンストラクタ。
        /// </summary>
        /// <param name="i_parent">CDtPDFError型のポインタ</param>
        [CLSCompliant(false)]
        public CDtPDFError(CDtPDFError i_parent)
            :this()
        {
            if (i_parent == null)
            {
                throw new ArgumentNullException("i_parent");
            }
            // Delegate references are copied, so the copy and the source invoke the same handlers.
            this.CallbackCreateTextException = i_parent.CallbackCreateTextException;
            this.CallbackImageException      = i_parent.CallbackImageException;
            this.Discrimination              = i_parent.Discrimination;
            this.TemporaryImagePath          = i_parent.TemporaryImagePath;
        }

        /// <summary>
        /// 識別ID。
        /// </summary>
        internal String Discrimination
        {
            // Within this class only the constructors set this, so the identifier stays fixed once
            // the instance is built.
            get;
            private set;
        }

        /// <summary>
        /// 一時ファイルパス。
        /// </summary>
        internal String TemporaryImagePath
        {
            get;
            private set;
        }

        /// <summary>
        /// [変換]ページデータ出力時の例外処理を呼び出す
        /// LayOutPdfActへのコールバック
        /// </summary>
        public TellCreateTextExceptionHandler CallbackCreateTextException
        {
            get;
            set;
        }

        /// <summary>
        /// [変換]画像データ抽出時の例外処理を呼び出す
        /// LayOutPdfActへのコールバック
        /// </summary>
        public TellExportImageExceptionHandler CallbackImageException
        {
            get;
            set;
        }

        /// <summary>ToString</summary>
        /// <returns>インスタンスの情報を示した文字列</returns>
        public override string ToString()
        {
            // Each argument is formatted with its own ToString. A set callback therefore prints
            // its delegate type name, and a null value prints as empty text.
            return String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}" +
                    ",CallbackCreateTextException: {1}" +
                    ", CallbackImageException: {2}" +
                    "Discrimination: {3}" +
                    ", TemporaryImagePath: {4}"
                , base.ToString()
                , this.CallbackCreateTextException
                , this.CallbackImageException
                , this.Discrimination
                , this.TemporaryImagePath
            );
        }

        /// <summary>CPDFLラッパーAPIがスローした例外を処理する</summary>
        /// <param name="e_Wrapper">発生した例外</param>
        public static void SupportCPDFLAPIException(Exception e_Wrapper)
        {
            // The wrapper exception is what gets logged, even when its inner exception is the one
            // thrown.
            CDtDefines.LOGGER.LogErrorException(e_Wrapper);

            // Prefers the inner exception, so callers see the CPDFL error rather than the wrapper.
            // This method never returns normally.
            throw e_Wrapper.InnerException != null ? e_Wrapper.InnerException : e_Wrapper;
        }

        /// <summary>CPDFLラッパーAPIがスローした例外からエラーコードを取得する</summary>
        /// <param name="i_e_Wrapper">発生した例外</param>
        /// <param name="o_ErrorCode">エラーコード格納先</param>
        /// <returns>YES：エラーコードが取得できた、NO：取得できなかった</returns>
        [CLSCompliant(false)]
        public static bool GetCPDFLErrorCode(Exception i_e_Wrapper, ref IwErrorCode o_ErrorCode)
        {
            bool l_hasErrCode = false;

            // The type test is exact, so an inner exception of a subclass of CIwAPIException gives
            // false. In that case o_ErrorCode keeps the value the caller passed in.
            if (i_e_Wrapper.InnerException != null &&
                i_e_Wrapper.InnerException.GetType() == typeof(CIwAPIException)
            )
            {
                CIwAPIException l_e_Cpdfl = (CIwAPIException)i_e_Wrapper.InnerException;
                o_ErrorCode = l_e_Cpdfl.ErrorCode;
                l_hasErrCode = true;
            }

            return l_hasErrCode;
        }

        /// <summary>CPDFLラッパーAPIがスローした特定のエラーコードのときのみ
        /// 例外をスローする</summary>
        /// <param name="i_e_Wrapper">発生した例外</param>
        /// <param name="i_CPDFLErrCodeList">処理の対象となるエラーコード</param>
        /// <param name="i_eThrowErrorType">指定したエラーコードをスローするかどうか</param>
        public static void ThrowExceptionSpecificCPDFLError(
            Exception i_e_Wrapper,
            IwErrorCode[] i_CPDFLErrCodeList,
            DtThrowErrorType i_eThrowErrorType)
        {
            bool l_isMatch = false;
            IwErrorCode l_eErrorCode = default(IwErrorCode);

            // Include rethrows when the code is in the list; Except rethrows when it is not. Any
            // other type value returns without throwing. Example with list {Font}: Include throws for
            // Font and returns for Data; Except does the opposite.
            if (GetCPDFLErrorCode(i_e_Wrapper, ref l_eErrorCode))
            {
                if (i_eThrowErrorType == DtThrowErrorType.Include)
                {
                    foreach (IwErrorCode l_eTmpErrorCode in i_CPDFLErrCodeList)
                    {
                        if (l_eTmpErrorCode == l_eErrorCode)
                        {
                            l_isMatch = true;
                            break;
                        }
                    }
                }
                else if (i_eThrowErrorType == DtThrowErrorType.Except)
                {
                    l_isMatch = true;
                    foreach (IwErrorCode l_eTmpErrorCode in i_CPDFLErrCodeList)
                    {
                        if (l_eTmpErrorCode == l_eErrorCode)
                        {
                            l_isMatch = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // An exception without a CPDFL code is rethrown whatever i_eThrowErrorType is.
                l_isMatch = true;
            }

            if (l_isMatch)
            {
                // SupportCPDFLAPIException logs and throws, so this method returns only when no
                // match was found.
                SupportCPDFLAPIException(i_e_Wrapper);
            }
        }

        /// <summary>
        /// ページ画像データに対して警告情報を無しにして例外処理を呼び出す。
        /// </summary>
        /// <param name="i_pdfException">PDFのライブラリが発生した例外</param>
        /// <returns>処理後のページ画像データの警告情報</returns>
        public static DtPdfPageImageWarning ThrowExceptionWithoutPageImageWarning(Exception i_pdfException)
        {
            Exception l_pdfException = null;

            if (i_pdfException == null)
            {
                throw new ArgumentNullException("i_pdfException");
            }

            // None is only a starting value. Every path below either assigns InvalidFont or
            // UncreatableData, or throws, so one of those two is what the method returns.
            DtPdfPageImageWarning l_pageImageWarning = DtPdfPageImageWarning.None;
            IwErrorCode l_eErrorCode = default(IwErrorCode);

            // Font and Data become warnings and the exception is dropped. An exception carrying no
            // CPDFL code is rethrown as is.
            if (GetCPDFLErrorCode(i_pdfException, ref l_eErrorCode))
            {
                switch (l_eErrorCode)
                {
                    case IwErrorCode.DalviniaErrorContainsInvalidFont:
                        l_pageImageWarning = DtPdfPageImageWarning.InvalidFont;
                        break;

                    case IwErrorCode.DalviniaErrorUnsupportedPdfData:
                        l_pageImageWarning = DtPdfPageImageWarning.UncreatableData;
                        break;

                    default:
                        // Any other CPDFL code is kept so the original exception is rethrown
                        // below, without logging.
                        l_pdfException = i_pdfException;
                        break;
                }
            }
            else
            {
                l_pdfException = i_pdfException;
            }

            if (l_pdfException != null)
            {
                throw l_pdfException;
            }
            return l_pageImageWarning;
        }
    }
}
