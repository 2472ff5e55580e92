/*
 * Works out which message ID and error code to show when stamp or image insertion, annotation
 * insertion, saving or signature placement fails, then shows the message through CDtShowMessageBox
 * or returns an action that shows it later. The entry points classify by the exception's runtime
 * type or CPDFL error code and by the current ActionState. The private helpers return a
 * CDtErrorMessageData, so getSettledSignatureErrorMessageData can reuse
 * getCPDFLAPIErrorMessageData, which passes NO_ACCESS cases to getCPDFLNoAccessErrorMessageData.
 * CheckUnhandlingException instead rethrows selected save failures it finds anywhere in the
 * InnerException chain. CDtErrorMessageData carries the message ID, error code and message
 * parameters and cannot be changed after construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// エラー原因分析クラス
    /// </summary>
    internal sealed class CDtErrorAnalysis
    {
        /// <summary>
        /// 申し訳ありません、処理中にエラーが発生したことから表示するMessageIDのキー
        /// </summary>
        private const string CAN_NOT_CONCLUDE_ERROR_KEY = "MG_ANO_0063";

        /// <summary>
        /// The private constructor prevents instances; every member of the class is static.
        /// </summary>
        private CDtErrorAnalysis()
        {
        }

        /// <summary>
        /// スタンプまたは画像ファイルをダイアログに挿入した場合に発生した例外からエラーの原因を分析する
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <param name="i_nowAction">現在実行しているアクション／ステートメント</param>
        internal static void AnalyzeCheckSupportImageException(Exception i_exception, ActionState i_nowAction)
        {
            string messageID = null;
            string errorCode = null;

            // With no exception the message depends only on the action; for example StampDialog
            // gives MG_ANO_0011 with WANO81034, and the method returns without running the
            // analysis below.
            if (i_exception == null)
            {
                switch (i_nowAction)
                {
                    // スタンプダイアログでのエラー
                    case ActionState.StampDialog:
                        messageID = "MG_ANO_0011";
                        errorCode = "WANO81034";
                        break;
                    // 署名ダイアログでのエラー
                    case ActionState.SigunatureDialog:
                        messageID = "MG_ANO_0050";
                        errorCode = "WANO82034";
                        break;
                    // それ以外のエラー
                    case ActionState.Editing:
                        messageID = "MG_ANO_0002";
                        errorCode = "WANO30513";
                        break;
                }
                CDtShowMessageBox.ShowMessageBox(messageID, errorCode);
                return;
            }

            var isMemoryOutErr = false;
            CIwAPIException castedEx = null;
            // The memory check applies only when the runtime type is exactly CIwAPIException; a
            // derived type is not cast here and goes on to the branches below.
            if (i_exception.GetType() == typeof(CIwAPIException))
            {
                castedEx = (CIwAPIException)i_exception;
                isMemoryOutErr = CDtPDFModelCommon.IsCPDFLMemoryError(castedEx.ErrorCode);
            }
            // A CPDFL out-of-memory code takes priority over every action-specific message and
            // keeps the library's own error code for display.
            if (isMemoryOutErr)
            {
                var message = new CDtErrorMessageData("MG_ANO_0104", CDtEAnalysis.GetCIwAPIExceptionErrorCode(castedEx));
                messageID = message.MessageID;
                errorCode = message.ErrorCode;
            }
            else
            {
                // 入力先にスタンプ・署名ファイルを挿入した場合に使用
                if (i_exception.GetType() == typeof(UnauthorizedAccessException))
                {
                    // スタンプダイアログでユーザアカウント制御エラー発生 => MG_ANO_0010、WANO81008
                    if (i_nowAction == ActionState.StampDialog)
                    {
                        // Only an exception of exactly type UnauthorizedAccessException gets these
                        // access-control messages, and only in the two dialogs; in any other
                        // action it falls through to the generic message.
                        messageID = "MG_ANO_0010";
                        errorCode = "WANO81008";
                    }
                    // 署名ダイアログでユーザアカウント制御エラー発生 => MG_ANO_0049、WANO82014
                    else if (i_nowAction == ActionState.SigunatureDialog)
                    {
                        messageID = "MG_ANO_0049";
                        errorCode = "WANO82014";
                    }
                }

                // 上記以外
                if (errorCode == null)
                {
                    // 申し訳ありません、処理中にエラーが発生した => MG_ANO_0097、WANO30513/81038/82036
                    messageID = "MG_ANO_0097";
                    // errorCode is still null here when no earlier branch matched. For example, an
                    // UnauthorizedAccessException while Editing ends as MG_ANO_0097 with
                    // WANO30513.
                    switch (i_nowAction)
                    {
                        // スタンプダイアログでのエラー
                        case ActionState.StampDialog:
                            errorCode = "WANO81038";
                            break;
                        // 署名ダイアログでのエラー
                        case ActionState.SigunatureDialog:
                            errorCode = "WANO82036";
                            break;
                        // それ以外のエラー
                        case ActionState.Editing:
                            errorCode = "WANO30513";
                            break;
                    }
                }
            }
            // Every path with a non-null exception reaches this one display call.
            CDtShowMessageBox.ShowMessageBox(messageID, errorCode);
        }

        /// <summary>
        /// スタンプ挿入または署名追加で発生した例外からエラーの原因を分析する
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <param name="i_nowAction">現在実行しているアクション／ステートメント</param>
        /// <param name="i_filePath">i_nowActionがEditingの場合は文書ファイルパスを指定 i_nowActionがAddSignatureWithの場合は不要</param>
        internal static void AnalyzeAddAnnotationException(Exception i_exception, ActionState i_nowAction, string i_filePath)
        {
            // 例外の種類ごとに個別のエラーコードを取得
            var exceptionType = i_exception.GetType();
            CDtErrorMessageData errorData = null;
            // i_exception must not be null, because its type is read above. Only an exact
            // CIwAPIException is analysed by its CPDFL code; anything else, including a derived
            // type, gets the generic MG_ANO_0063 key with WANO00000.
            if (exceptionType == typeof(CIwAPIException))
            {
                errorData = getCPDFLAPIErrorMessageData(i_exception as CIwAPIException, i_nowAction, i_filePath);
            }
            else
            {
                errorData = new CDtErrorMessageData(CAN_NOT_CONCLUDE_ERROR_KEY, "WANO00000");
            }

            // Parameter is null unless the NO_ACCESS path in Editing supplied the file path, so in
            // most cases only the error code fills the message.
            CDtShowMessageBox.ShowMessageBox(errorData.MessageID, errorData.ErrorCode, errorData.Parameter);
        }

        /// <summary>
        /// 例外がCPDFLのメモリ不足エラーか判定
        /// </summary>
        /// <param name="exception">例外</param>
        /// <param name="errorCode">エラーコード</param>
        /// <remarks>
        /// メモリ不足の場合は引数errorCodeに例外から取得したエラーコードを設定する
        /// </remarks>
        /// <returns>例外がメモリ不足エラーの場合はTrue、それ以外はFalse</returns>
        internal static bool IsNotEnoughMemoryCPDFLAPIException(Exception exception, ref string errorCode)
        {
            // Unlike the exact type checks elsewhere in this class, the as cast also accepts types
            // derived from CIwAPIException, and a null exception simply yields false.
            CIwAPIException cpdflException = exception as CIwAPIException;
            if (cpdflException != null && CDtPDFModelCommon.IsCPDFLMemoryError(cpdflException.ErrorCode))
            {
                errorCode = CDtEAnalysis.GetCIwAPIExceptionErrorCode(cpdflException);
                return true;
            }
            else
            {
                // errorCode is left as it was when the result is false, so the caller's value
                // survives.
                return false;
            }
        }

        /// <summary>
        /// 保存処理中に未ハンドリングの例外発生時の処理分岐
        /// </summary>
        /// <param name="i_nowAction">現在実行中のアクション</param>
        /// <param name="i_exception">ハンドリングされなかった例外オブジェクト</param>
        internal static void CheckUnhandlingException(ActionState i_nowAction, Exception i_exception)
        {
            try
            {
                // Start and end are logged in try/finally, so the end entry is written even when
                // an exception is rethrown below.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtErrorAnalysis.CheckUnhandlingException",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_nowAction,
                    i_exception);
                // 保存時のみの判定
                Predicate<Exception> pred = null;
                // Only Saving and AddSignatureWith build a predicate. For any other action pred
                // stays null and the method returns without throwing.
                if (i_nowAction == ActionState.Saving
                    || i_nowAction == ActionState.AddSignatureWith)
                {
                    // IsInstanceOfType also matches subclasses of the listed exception types.
                    pred += e => { return typeof(UnauthorizedAccessException).IsInstanceOfType(e)
                                        || typeof(CDtFileLockedException).IsInstanceOfType(e)
                                        || typeof(CDtFileReadOnlyException).IsInstanceOfType(e)
                                        || typeof(CDtLackDiskCapacityException).IsInstanceOfType(e)
                                        || typeof(CDtReopenException).IsInstanceOfType(e);
                    };
                }

                if (pred != null)
                {
                    // 例外のInnerException全体を通して前述の例外のいずれかが発生している場合は当該例外を再Throw
                    Exception exInstance = i_exception;
                    // The loop walks from the outer exception inward and throws the first match
                    // itself. For example, a wrapper whose InnerException is a
                    // CDtFileLockedException sends the CDtFileLockedException, not the wrapper, to
                    // the caller.
                    while (exInstance != null)
                    {
                        if (pred(exInstance))
                        {
                            throw exInstance;
                        }
                        exInstance = exInstance.InnerException;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtErrorAnalysis.CheckUnhandlingException", null);
            }
        }

        /// <summary>
        /// 署名の配置更新または追加でエラーが発生した場合にスローされる例外からMessageBoxボタンの動作及びメッセージを取得する
        /// </summary>
        /// <param name="i_owner">親のウインドウ</param>
        /// <param name="i_exception">ライブラリからスローされた例外</param>
        /// <param name="i_nowAction">実行した動作</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>ボタンの動作</returns>
        internal static Action GetSettledSignatureErrorAction(Window i_owner, Exception i_exception, ActionState i_nowAction, string i_filePath)
        {
            Action action = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtErrorAnalysis.GetSettledSignatureErrorAction", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_owner, i_exception, i_nowAction, i_filePath);

                CDtErrorMessageData errorData;

                var ex = i_exception;
                // The loop descends the InnerException chain to the outermost CIwException. If
                // there is none, ex ends as null and the original exception is analysed instead.
                for (; !(ex is CIwException); ex = ex.InnerException)
                {
                    if (ex == null) break;
                }

                errorData = getSettledSignatureErrorMessageData(ex ?? i_exception, i_nowAction, i_filePath);

                // The message data is computed now, but the box appears only when the caller
                // invokes the returned action, with i_owner as its parent.
                action = () => CDtShowMessageBox.ShowMessageBoxWithOwner(i_owner, errorData.MessageID, errorData.ErrorCode, errorData.Parameter);
            }
            finally
            {
                // Logged in finally, so the returned action is recorded on every exit; it is still
                // null if an exception escaped before it was assigned.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtErrorAnalysis.GetSettledSignatureErrorAction", "Return = {0}", action);
            }

            return action;
        }
        /// <summary>
        /// CIwAPIExceptionからエラーの原因を分析してMessageIDとErrorCodeを取得する
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <param name="i_state">現在実行しているアクション</param>
        /// <param name="i_filePath">ファイルパス(i_nowActionがEditingの場合は必ず指定。それ以外は不要)</param>
        /// <returns>MessageIDとErrorCode・Parameterを含むオブジェクト</returns>
        private static CDtErrorMessageData getCPDFLAPIErrorMessageData(CIwAPIException i_exception, ActionState i_state, string i_filePath)
        {
            CDtErrorMessageData errorData = null;
            var cpdflErrorCode = i_exception.ErrorCode;
            // The CPDFL error code picks the message. NO_ACCESS depends on the action; the
            // unsupported-API, security-handler, wrong-password and illegal-file codes all map to
            // the generic key; the default case checks for memory errors first.
            switch (cpdflErrorCode)
            {
                // アクセスできない場合
                case IwErrorCode.DalviniaErrorNoAccess:
                    errorData = getCPDFLNoAccessErrorMessageData(i_exception, i_state, i_filePath);
                    break;

                // 機能は未サポート、PDFは暗号化されている、パスワードが異なる場合
                case IwErrorCode.DalviniaErrorUnsupportedApi:
                case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler:
                case IwErrorCode.DalviniaErrorPasswordWrong:
                case IwErrorCode.DalviniaErrorIllegalPdfFile:
                    errorData = new CDtErrorMessageData(CAN_NOT_CONCLUDE_ERROR_KEY, CDtEAnalysis.GetCIwAPIExceptionErrorCode(i_exception));
                    break;

                default:
                    // Memory shortage is checked before the action, so an out-of-memory error
                    // during AddSignature still yields MG_ANO_0104.
                    if (CDtPDFModelCommon.IsCPDFLMemoryError(i_exception.ErrorCode))
                    {
                        errorData = new CDtErrorMessageData("MG_ANO_0104", CDtEAnalysis.GetCIwAPIExceptionErrorCode(i_exception));
                    }
                    else if (i_state == ActionState.AddSignature || i_state == ActionState.AddSignatureWith)
                    {
                        // The signature actions use the general CIwException error-code formatter
                        // here, while the other branches use the API-specific one.
                        errorData = new CDtErrorMessageData("MG_ANO_0037", CDtEAnalysis.GetCIwExceptionErrorCode(i_exception));
                    }                    
                    else
                    {
                        errorData = new CDtErrorMessageData(CAN_NOT_CONCLUDE_ERROR_KEY, CDtEAnalysis.GetCIwAPIExceptionErrorCode(i_exception));
                    }
                    break;
            }
            
            return errorData;
        }

        /// <summary>
        /// CPDFLAPIExceptionからMessageIDとErrorCodeを取得する(NO_ACCESSの場合)
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <param name="i_state">現在実行しているアクション</param>
        /// <param name="i_filePath">ファイルパス(i_nowActionがEditingの場合は必ず指定。それ以外は不要)</param>
        /// <returns>MessageIDとErrorCode・Parameterを含むオブジェクト</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static CDtErrorMessageData getCPDFLNoAccessErrorMessageData(CIwAPIException i_exception, ActionState i_state, string i_filePath)
        {
            CDtErrorMessageData errorData = null;
            // Only Editing names the file in the message, passing the path as the message
            // parameter. A null path becomes an empty string, so the parameter array never holds
            // null.
            if (i_state == ActionState.Editing)
            {
                var filePath = string.Empty;
                if (!string.IsNullOrEmpty(i_filePath))
                {
                    filePath = i_filePath;
                }
                errorData = new CDtErrorMessageData("MG_ANO_0074", CDtEAnalysis.GetCIwAPIExceptionErrorCode(i_exception), filePath);
            }
            else
            {
                // Other actions get the generic message with the CPDFL error code.
                errorData = new CDtErrorMessageData(CAN_NOT_CONCLUDE_ERROR_KEY, CDtEAnalysis.GetCIwAPIExceptionErrorCode(i_exception));
            }
            return errorData;
        }

        /// <summary>
        /// CIwExceptionからエラーの原因を分析してMessageIDとErrorCodeを取得する
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <param name="i_nowAction">現在実行しているアクション</param>
        /// <param name="i_filePath">ファイルパス(i_nowActionがEditingの場合は必ず指定。それ以外は不要)</param>
        /// <returns>MessageIDとErrorCode・Parameterを含むオブジェクト</returns>
        private static CDtErrorMessageData getSettledSignatureErrorMessageData(Exception i_exception, ActionState i_nowAction, string i_filePath)
        {
            CDtErrorMessageData errorData = null;

            // These are exact runtime-type comparisons: subclasses of these CIw exceptions do not
            // match and fall to the last branch.
            var instanceOfType = i_exception.GetType();
            if (instanceOfType == typeof(CIwMarshalException))
            {
                var errorInstance = i_exception as CIwMarshalException;
                errorData = new CDtErrorMessageData("MG_ANO_0037", CDtEAnalysis.GetCIwExceptionErrorCode(errorInstance));
            }
            else if (instanceOfType == typeof(CIwAPIException))
            {
                // A CIwAPIException reuses the CPDFL analysis, so NO_ACCESS and memory codes are
                // handled the same way as for annotation insertion.
                errorData = getCPDFLAPIErrorMessageData(i_exception as CIwAPIException, i_nowAction, i_filePath);
            }
            else if (instanceOfType == typeof(CIwInitializationException))
            {
                var errorInstance = i_exception as CIwInitializationException;
                errorData = new CDtErrorMessageData("MG_ANO_0037", CDtEAnalysis.GetCIwExceptionErrorCode(errorInstance));
            }
            else if (instanceOfType == typeof(CIwTerminationException))
            {
                var errorInstance = i_exception as CIwTerminationException;
                errorData = new CDtErrorMessageData("MG_ANO_0037", CDtEAnalysis.GetCIwExceptionErrorCode(errorInstance));
            }
            else
            {
                var errorCode = string.Empty;
                // The error code is built from an action prefix plus a two-digit cause suffix.
                if (i_nowAction == ActionState.AddSignature)
                {
                    errorCode = "WANO601";
                }
                else if (i_nowAction == ActionState.AddSignatureWith)
                {
                    errorCode = "WANO602";
                }
                else
                {
                    errorCode = "WANO600";
                }
                bool isMemoryOutErr = false;
                // Disk shortage is tested first; when it is true, memory is not checked, so the
                // message stays MG_ANO_0037.
                if (CDtEAnalysis.IsNotEnoughHDDException(i_exception))
                {
                    errorCode = errorCode + "01";
                }
                else
                {
                    isMemoryOutErr = CDtEAnalysis.IsNotEnoughMemoryException(i_exception);
                    if (isMemoryOutErr)
                    {
                        errorCode = errorCode + "02";
                    }
                    else
                    {
                        errorCode = errorCode + "00";
                    }
                }
                // Example: AddSignatureWith with an out-of-memory exception gives WANO602 + 02 =
                // WANO60202 and message MG_ANO_0104. An unclassified error in any other
                // non-signature action gives WANO60000 with MG_ANO_0037.
                if (isMemoryOutErr)
                {
                    errorData = new CDtErrorMessageData("MG_ANO_0104", errorCode);
                }
                else
                {
                    errorData = new CDtErrorMessageData("MG_ANO_0037", errorCode);
                }
            }
            return errorData;
        }
    }

    /// <summary>
    /// Carries results from the analysis helpers to the message box. The setters are private, and
    /// so is the parameterless constructor, so every instance gets its values only through the
    /// public constructors.
    /// </summary>
    internal sealed class CDtErrorMessageData
    {
        /// <summary>
        /// MessageID
        /// </summary>
        internal string MessageID { get; private set; }

        /// <summary>
        /// ErrorCode
        /// </summary>
        internal String ErrorCode { get; private set; }

        /// <summary>
        /// Parameter
        /// </summary>
        internal String[] Parameter { get; private set; }

        private CDtErrorMessageData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_errorCode">エラーコード</param>
        internal CDtErrorMessageData(string i_messageID, string i_errorCode) : this(i_messageID, i_errorCode, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="i_parameter">パラメータ</param>
        internal CDtErrorMessageData(string i_messageID, string i_errorCode, params string[] i_parameter)
        {
            // In the two-argument constructor the null literal passes a null array, not an array
            // holding null. Parameter is therefore null, and CDtShowMessageBox treats that as no
            // parameters.
            this.MessageID = i_messageID;
            this.ErrorCode = i_errorCode;
            this.Parameter = i_parameter;
        }
    }
}
