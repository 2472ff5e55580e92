/*
 * Turns auto-execution task states, editor plugin exit codes and file import results into the
 * values the auto-execution view shows. The status conversion is a plain switch. The two code
 * conversions each look up a static table and fall back to a fixed code when the input is null or
 * has no entry. Each table is built by its private property on first use and then kept in a static
 * field for every later call.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行に関する値の変換を行うクラスです。
    /// </summary>
    public static class CDtAutoExecutionConverter
    {
        /// <summary>
        /// Cache for the exit-code table. It stays null until
        /// EditorProcessExitCodeToErrorCodeStringDictionary is first read, and then holds the same
        /// instance for the rest of the process.
        /// </summary>
        private static IReadOnlyDictionary<DtEditorProcessExitCode, string> s_editorProcessExitCodeToErrorCodeeStringDictionary = null;
        /// <summary>
        /// Cache for the import-result table, filled the same way by
        /// ImportResultToErrorMessageStringDictionary on first read.
        /// </summary>
        private static IReadOnlyDictionary<DtImportResult, string> s_importResultToErrorMessageStringDictionary = null;

        /// <summary>
        /// DtAutoExecutionTaskStatus 型の値から DtAutoExecutionItemStatus 型の値への変換を行います。
        /// </summary>
        /// <param name="taskStatus">変換する DtAutoExecutionTaskStatus 型の値</param>
        /// <returns>DtAutoExecutionItemStatus 型の値</returns>
        public static DtAutoExecutionItemStatus ConvertToDtAutoExecutionItemStatus(DtAutoExecutionTaskStatus taskStatus)
        {
            // Every branch of the switch overwrites this, so the initial value only serves as a
            // definite assignment.
            DtAutoExecutionItemStatus result = DtAutoExecutionItemStatus.FileNotExecuted;
            switch (taskStatus)
            {
                // The task status becomes the item status shown in the list: NotExecuted gives
                // Waiting, Executing gives Processing, Error gives FileError and Completed gives
                // FileCompleted.
                case DtAutoExecutionTaskStatus.NotExecuted:
                    result = DtAutoExecutionItemStatus.Waiting;
                    break;
                case DtAutoExecutionTaskStatus.Executing:
                    result = DtAutoExecutionItemStatus.Processing;
                    break;
                case DtAutoExecutionTaskStatus.Error:
                    result = DtAutoExecutionItemStatus.FileError;
                    break;
                case DtAutoExecutionTaskStatus.Completed:
                    result = DtAutoExecutionItemStatus.FileCompleted;
                    break;
                // NotTarget and any value with no case of its own, including an integer cast to
                // the enum with no named member, become FileNotExecuted.
                case DtAutoExecutionTaskStatus.NotTarget:
                default:
                    result = DtAutoExecutionItemStatus.FileNotExecuted;
                    break;
            }
            return result;
        }

        /// <summary>
        /// エディタプラグインの実行結果の終了コードを表示用のエラーコードに変換する辞書を返します。
        /// </summary>
        private static IReadOnlyDictionary<DtEditorProcessExitCode, string> EditorProcessExitCodeToErrorCodeStringDictionary
        {
            get
            {
                // Lazy creation: only the first read builds the table, and later reads return the
                // cached instance.
                if (s_editorProcessExitCodeToErrorCodeeStringDictionary == null)
                {
                    s_editorProcessExitCodeToErrorCodeeStringDictionary = createEditorProcessExitCodeToErrorCodeStringDictionary();
                }
                return s_editorProcessExitCodeToErrorCodeeStringDictionary;
            }
        }

        /// <summary>
        /// エディタプラグインの実行結果の終了コードを表示用のエラーコードに変換する辞書を作成します。
        /// </summary>
        /// <returns>エディタプラグインの実行結果の終了コードを表示用のエラーコードに変換する辞書</returns>
        private static IReadOnlyDictionary<DtEditorProcessExitCode, string> createEditorProcessExitCodeToErrorCodeStringDictionary()
        {
            // The collection initializer calls Add, so a repeated key would throw the first time
            // the table is built. Values may repeat: NoAuthority and NullJobId both give
            // GL_FLV_0012_2000, which is also the converter's fallback.
            return new Dictionary<DtEditorProcessExitCode, string>()
            {
                {DtEditorProcessExitCode.ConnectError,"GL_FLV_0012_2001"},
                {DtEditorProcessExitCode.NoAuthority,"GL_FLV_0012_2000"},
                {DtEditorProcessExitCode.NotFountServer,"GL_FLV_0012_2002"},
                {DtEditorProcessExitCode.NotSupportFile,"GL_FLV_0012_2003"},
                {DtEditorProcessExitCode.NullJobId,"GL_FLV_0012_2000"},
                {DtEditorProcessExitCode.DSPluginCommonError, "GL_FLV_0012_2100" },
                {DtEditorProcessExitCode.DSPluginDMConnectPluginNotFound , "GL_FLV_0012_2101" },
                {DtEditorProcessExitCode.DSPluginDMConnectError, "GL_FLV_0012_2102" },
                {DtEditorProcessExitCode.DSPluginDMTroubleSetting, "GL_FLV_0012_2103" },
                {DtEditorProcessExitCode.DSPluginDMNotFind , "GL_FLV_0012_2104" },
                {DtEditorProcessExitCode.DSPluginDMFailedGetFile, "GL_FLV_0012_2105" },
                {DtEditorProcessExitCode.DSPluginRCPCommonError, "GL_FLV_0012_2501" },
                {DtEditorProcessExitCode.DSPluginRCPSocketReadTimeout, "GL_FLV_0012_2502" },
                {DtEditorProcessExitCode.DSPluginRCPFileTransferFailed, "GL_FLV_0012_2503" },
                {DtEditorProcessExitCode.DSPluginRCPInvalidPrinterName, "GL_FLV_0012_2504" },
                {DtEditorProcessExitCode.DSPluginRCPPrintIDOver, "GL_FLV_0012_2505" },
                {DtEditorProcessExitCode.DSPluginRCPWideImageNotSupport, "GL_FLV_0012_2506" },
                {DtEditorProcessExitCode.DSPluginRCPTandemPrinterNotFound, "GL_FLV_0012_2507" },
                {DtEditorProcessExitCode.DSPluginRCPDuplicatePortsOnTandemPrinter, "GL_FLV_0012_2508" },
                {DtEditorProcessExitCode.DSPluginRCPInvalidJobLogSetting, "GL_FLV_0012_2509" },
                {DtEditorProcessExitCode.DSPluginRCPInvalidPageLogSetting, "GL_FLV_0012_2510" },
                {DtEditorProcessExitCode.DSPluginRCPPrintSetAreadyExist, "GL_FLV_0012_2511" },
                {DtEditorProcessExitCode.DSPluginRCPNoPageOutputSelected, "GL_FLV_0012_2512" },
                {DtEditorProcessExitCode.DSPluginRCPNotSelectValidAccount, "GL_FLV_0012_2513" },
                {DtEditorProcessExitCode.DSPluginUnknowError, "GL_FLV_0012_2500" }
            };
        }

        /// <summary>
        /// エディタプラグインの実行結果の終了コードを表示用のエラーコードに変換します。
        /// </summary>
        /// <param name="i_exitCode">エディタプラグインの実行結果の終了コード</param>
        /// <returns>表示用のエラーコード</returns>
        public static string ConvertPrintExitCodeToErrorCodeString(DtEditorProcessExitCode? i_exitCode)
        {
            // Fallback when i_exitCode is null or has no table entry. For example, null gives
            // GL_FLV_0012_2000, while DtEditorProcessExitCode.ConnectError is found and gives
            // GL_FLV_0012_2001.
            string result = "GL_FLV_0012_2000";
            // HasValue is checked first so that .Value is never read on a null input. Both
            // property reads return the one cached table.
            if (i_exitCode.HasValue && EditorProcessExitCodeToErrorCodeStringDictionary.ContainsKey(i_exitCode.Value))
            {
                result = EditorProcessExitCodeToErrorCodeStringDictionary[i_exitCode.Value];
            }
            return result;
        }

        /// <summary>
        /// ファイル取り込み処理結果の終了コードを表示用のエラーコードに変換する辞書を返します。
        /// </summary>
        private static IReadOnlyDictionary<DtImportResult, string> ImportResultToErrorMessageStringDictionary
        {
            get
            {
                // Built on the first read in the same way as the exit-code table.
                if (s_importResultToErrorMessageStringDictionary == null)
                {
                    s_importResultToErrorMessageStringDictionary = createImportResultToErrorMessageStringDictionary();
                }
                return s_importResultToErrorMessageStringDictionary;
            }
        }

        /// <summary>
        /// ファイル取り込み処理結果の終了コードを表示用のエラーコードに変換する辞書を作成します。
        /// </summary>
        /// <returns>ファイル取り込み処理結果の終了コードを表示用のエラーコードに変換する辞書</returns>
        private static IReadOnlyDictionary<DtImportResult, string> createImportResultToErrorMessageStringDictionary()
        {
            // The code strings overlap with the editor table: GL_FLV_0012_2501, for example, is
            // also given for DSPluginRCPCommonError. A shown code therefore does not by itself
            // tell which conversion produced it. EnumUnKnoWN maps to the same string the converter
            // uses as its fallback.
            return new Dictionary<DtImportResult, string>()
            {
                { DtImportResult.HttpToNrsServerDisconnected, "GL_FLV_0012_2501" }
                ,{ DtImportResult.HttpToNrsToAccountSubscriptionPermissionFailed, "GL_FLV_0012_2502" }
                ,{ DtImportResult.HttpToNrsFileUploadFailed, "GL_FLV_0012_2503" }
                ,{ DtImportResult.HttpToNrsSendJobTicketFailed, "GL_FLV_0012_2504" }
                ,{ DtImportResult.HttpToNrsServerUserCancel, "GL_FLV_0012_2505" }
                ,{ DtImportResult.HttpToNrsInternalError, "GL_FLV_0012_2506" }
                ,{ DtImportResult.HttpToS3ConnectionFailed, "GL_FLV_0012_2507" }
                ,{ DtImportResult.HttpToS3FileTransferFailed, "GL_FLV_0012_2508" }
                ,{ DtImportResult.IWSSConnectError, "GL_FLV_0012_2509" }
                ,{ DtImportResult.NotSupportFileError, "GL_FLV_0012_2510" }
                ,{ DtImportResult.SMBCreateJobTicktError, "GL_FLV_0012_2511" }
                ,{ DtImportResult.SMBImpoetError, "GL_FLV_0012_2512" }
                ,{ DtImportResult.IWSSSendJobRequestMaxError, "GL_FLV_0012_2513" }
                ,{ DtImportResult.EnumUnKnoWN, "GL_FLV_0012_2500" },
            };
        }

        /// <summary>
        /// ファイル取り込み処理結果の終了コードを表示用のエラーコードに変換します。
        /// </summary>
        /// <param name="i_importResult">ファイル取り込み処理結果の終了コード</param>
        /// <returns>表示用のエラーコード</returns>
        public static string ConvertImportResultToErrorMessageString(DtImportResult i_importResult)
        {
            // Fallback for any DtImportResult that has no entry, so an unlisted value and
            // EnumUnKnoWN give the same code.
            string result = "GL_FLV_0012_2500";
            if (ImportResultToErrorMessageStringDictionary.ContainsKey(i_importResult))
            {
                result = ImportResultToErrorMessageStringDictionary[i_importResult];
            }
            return result;
        }
    }
}
