/*
 * Runs the steps after a finished export: uploading the output files through a Therefore
 * processor, or storing them in the document cabinet. Both public methods reject a null dispatcher
 * or owner, settings or result by logging and throwing ArgumentNullException, yet return quietly
 * when the processor or cabinet data is null. getExportPathList turns the export result into the
 * files to send: every JPEG file for a JPEG result, otherwise the single OutputFile. UpdateCabinet
 * routes a PDF export through updateIwxInfo, which saves with annotation data and then finalizes,
 * and any other export through exportCabinet. Cabinet errors are shown through the owner window's
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Forms;
namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using iW.Common.Library.Log;
    using elroVo.Browser.BrowserLib;
    using elroVo.Browser.Common;
    using elroVo.Common.Data;
    using elroVo.DocumentModel.Common;
    using elroVo.DocumentModel.Common.OutputSettings;
    using elroVo.Editor.Integrate.CommonProcessor;
    using elroVo.Editor.Integrate.CommonUI.Internal;

    /// <summary>
    /// 出力後処理を行うクラス
    /// </summary>
    /// <vm version="1.0.1">2015/12/12</vm>
    internal static class CDtExportPostprocessingHelper
    {
        /// <summary>
        /// Thereforeにアップロードする
        /// </summary>
        /// <param name="i_processor">Therefeoreプロセッサのインスタンス</param>
        /// <param name="i_dispatcher">アップロード処理を実行するDispatcher</param>
        /// <param name="i_exportSettings">出力設定</param>
        /// <param name="i_outputResult">出力結果</param>
        internal static void UploadTherefore(CDtT4FileProcessor i_processor, Dispatcher i_dispatcher, CDtExportFileSettings i_exportSettings, CDtOutputResult i_outputResult)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("UploadTherefore"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_processor, i_dispatcher, i_exportSettings, i_outputResult);

                // The argument checks run inside try, so the end log is written even when one of
                // them throws.
                if (i_dispatcher == null)
                {
                    var argumentNullException = new ArgumentNullException("i_dispatcher");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                if (i_exportSettings == null)
                {
                    var argumentNullException = new ArgumentNullException("i_exportSettings");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                if (i_outputResult == null)
                {
                    var argumentNullException = new ArgumentNullException("i_outputResult");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                // A null processor means there is nothing to upload, and the method returns
                // without error.
                if (i_processor != null)
                {
                    // The path list is built on the calling thread, before the dispatcher call.
                    IList<string> exportFilePathList = getExportPathList(i_exportSettings, i_outputResult);

                    // Invoke blocks until the upload has run on the dispatcher's thread, so this
                    // method returns only after UploadFileList completes or throws.
                    i_dispatcher.Invoke(
                        new Action(
                        () =>
                        {
                            i_processor.UploadFileList(exportFilePathList);
                        }));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("UploadTherefore"));
            }
        }

        /// <summary>
        /// キャビネットを更新する
        /// </summary>
        /// <param name="i_libraryFileData">キャビネットに渡すファイル情報</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_exportSettings">出力設定</param>
        /// <param name="i_outputResult">出力結果</param>
        internal static void UpdateCabinet(CDtLibraryFileData i_libraryFileData, Window i_owner, CDtExportFileSettings i_exportSettings, CDtOutputResult i_outputResult)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("UpdateCabinet"));

                if (i_owner == null)
                {
                    var argumentNullException = new ArgumentNullException("i_owner");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                if (i_exportSettings == null)
                {
                    var argumentNullException = new ArgumentNullException("i_exportSettings");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                if (i_outputResult == null)
                {
                    var argumentNullException = new ArgumentNullException("i_outputResult");
                    CDtDefines.Logger.LogErrorException(argumentNullException);
                    throw argumentNullException;
                }

                // No cabinet data means no cabinet step, although the checks above still demand
                // owner, settings and result.
                if (i_libraryFileData != null)
                {
                    // PDF出力の場合は、アノテーション情報を更新する
                    // データ取得完了まで、同期的にブロックする
                    if (i_exportSettings.GetType().Equals(typeof(CDtExportPdfSettings)))
                    {
                        var settings = i_exportSettings as CDtExportPdfSettings;

                        // The as cast gives null when the output is not a PDF result, which sends
                        // the code to the branch with empty annotation info.
                        var result = i_outputResult as CDtExportPdfResult;

                        CDtIwxUpdateAnnotationInfo iwxUpdateInfo = null;

                        // アノテーションを抽出する設定で、かつダイレクト出力が成功した場合のみ、出力結果からアンノテーション情報を取得
                        if (CDtExportUtility.IsExtractAnnotation(true, settings.PdfCreationSettings.PasswordSettings) && result != null)
                        {
                            iwxUpdateInfo = result.IwxUpdateAnnotationInfo;
                        }
                        else
                        {
                            // 設定オフもしくは、パスワード付出力失敗の場合は、アノテーション更新なしで、ページ数だけ設定する
                            iwxUpdateInfo = new CDtIwxUpdateAnnotationInfo();
                        }

                        // Saves and finalizes in the cabinet before UpdateCabinet returns.
                        updateIwxInfo(i_owner, i_libraryFileData, iwxUpdateInfo);
                    }
                    else
                    {
                        // 出力するファイルパスのリストを格納
                        IList<string> exportPathList = getExportPathList(i_exportSettings, i_outputResult);
                        // All paths go to the cabinet in one array.
                        exportCabinet(i_owner, i_libraryFileData, exportPathList.ToArray());
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("UpdateCabinet"));
            }
        }

        /// <summary>
        /// ExportPathのリストを取得する
        /// </summary>
        /// <param name="i_exportSettings">出力settings</param>
        /// <param name="i_outputResult">出力の結果</param>
        /// <returns>出力ファイルパスのリスト</returns>
        private static IList<string> getExportPathList(CDtExportFileSettings i_exportSettings, CDtOutputResult i_outputResult)
        {
            string logFunction = "CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("getExportPathList");

            IList<string> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logFunction, "Argument1 = {0} : Argument2 = {1}", i_exportSettings, i_outputResult);

                // Only a JPEG result can give several files, one for each entry in JpegFiles.
                var jpegResult = i_outputResult as CDtExportJpegResult;

                if (jpegResult != null)
                {
                    // Copies the entries into a new list, so later changes to the result's
                    // collection do not alter this one.
                    result = new List<string>(jpegResult.JpegFiles);
                }
                else
                {
                    // Every other result type is a single file at the settings' OutputFile.
                    result = new List<string>() { i_exportSettings.OutputFile };
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logFunction, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Iwx情報を更新します
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_libraryFileData">キャビネットに渡すファイル情報</param>
        /// <param name="i_iwxUpdateInfo">アノテーション更新情報</param>
        private static void updateIwxInfo(Window i_owner, CDtLibraryFileData i_libraryFileData, CDtIwxUpdateAnnotationInfo i_iwxUpdateInfo)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("updateIwxInfo"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_owner, i_libraryFileData, i_iwxUpdateInfo);

                // The utility is disposed when the block ends, after both the save and the
                // finalize step.
                using (var cabinetDialogUtility = new CDtCabinetDialogUtility())
                {
                    // キャビネットにアノテーションを送る。
                    CDtResultData cabinetResultData = cabinetDialogUtility.RunSaveAsSync(i_owner, i_libraryFileData, i_iwxUpdateInfo.AnnotationTextList, i_iwxUpdateInfo.HasAnnotation, (long)i_iwxUpdateInfo.DocumentPageCount);

                    // On a save error the message is shown and Finalize is skipped.
                    if (cabinetResultData.Result == DtResultType.Error)
                    {

                        // The message box is marshalled to the owner window's thread through its
                        // dispatcher; MethodInvoker serves only as a delegate type with no
                        // arguments.
                        i_owner.Dispatcher.Invoke(
                                ((MethodInvoker)(() => { CDtCommonMessageBox.ShowWithString(cabinetResultData.ErrorType, i_owner, cabinetResultData.ErrorMessage); })));

                        return;
                    }

                    // Finalize runs only after Success or InternetProcess; any other non-error
                    // result ends without finalizing.
                    if (cabinetResultData.Result == DtResultType.InternetProcess || cabinetResultData.Result == DtResultType.Success)
                    {
                        // The variable is reused, so the error check below looks only at
                        // Finalize's result.
                        cabinetResultData = cabinetDialogUtility.Finalize(i_owner, i_libraryFileData, true);

                        if (cabinetResultData.Result == DtResultType.Error)
                        {
                            i_owner.Dispatcher.Invoke(
                                        ((MethodInvoker)(() => { CDtCommonMessageBox.ShowWithString(cabinetResultData.ErrorType, i_owner, cabinetResultData.ErrorMessage); })));
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("updateIwxInfo"));
            }
        }

        /// <summary>
        /// ファイルをドキュメントキャビネットに貯める
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_libraryFileData">キャビネット格納データを持っているオブジェクト</param>
        /// <param name="i_exportPathList">出力先</param>
        private static void exportCabinet(Window i_owner, CDtLibraryFileData i_libraryFileData, string[] i_exportPathList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("exportCabinet"));

                using (var cabinetDialogUtility = new CDtCabinetDialogUtility())
                {
                    // Files are sent in Serial mode, and the returned result is checked only for
                    // Error.
                    CDtResultData cabinetResult = cabinetDialogUtility.RunExportSync(i_owner, i_libraryFileData, i_exportPathList, DtExportBackgroundWorkerMode.Serial);

                    if (cabinetResult.Result == DtResultType.Error)
                    {
                        // Shown through the owner's dispatcher, as in updateIwxInfo; other result
                        // types produce no message.
                        i_owner.Dispatcher.Invoke(
                            new Action(
                                () =>
                                {
                                    CDtCommonMessageBox.ShowWithString(cabinetResult.ErrorType, i_owner, cabinetResult.ErrorMessage);
                                }));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportPostprocessingHelper." + CIwLogger.GetMethodName("exportCabinet"));
            }
        }
    }
}
