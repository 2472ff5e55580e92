/*
 * Drives the Browser-side import. It either imports straight into the folder a running Browser
 * currently shows, or asks the user where to save through a Browser save dialog, and in the end it
 * signals its owner to stop. StartBrowserAccess tries executeBrowserAccess first; if no worker was
 * started, showImportDesignationFromBrowserDialog runs on the UI thread. Both paths pass their
 * parameter (the Browser's folder array or the dialog) to runBackgroundWorker, which gets a worker
 * from CDtBrowserBackgroundWorkerHelper and starts it. On completion, runWorkerCompleted disposes
 * the worker, and executeActionImportResultType either ends the import through
 * TerminationExternalAccessEvent or reopens the dialog after a warning.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Utilities;
using Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses.Helpers;

namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses
{
    /// <summary>
    /// Browser連携を行うクラス
    /// </summary>
    public class CDtBrowserController : CDtExternalAccessControllerBase
    {
        #region 定数

        /// <summary>
        /// PDFフィルタ
        /// </summary>
        private const string PDF_FILTER = "|*.pdf";
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commandLineAnalyzer">コマンドラインアナライザ</param>
        /// <param name="i_terminationExternalAccessEvent">外部アクセス終了イベント</param>
        public CDtBrowserController(CDtCommandLineAnalyzer i_commandLineAnalyzer, EventHandler i_terminationExternalAccessEvent)
            : base(i_commandLineAnalyzer, i_terminationExternalAccessEvent)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Browser連携を開始する
        /// </summary>
        public void StartBrowserAccess()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // True only when a worker was started on the Browser's current folder. The check
                // reports false when the Browser is not running, when no folder came back, when
                // the helper gave no worker, or when anything threw. Each of those falls back to
                // the dialog.
                var runResult = executeBrowserAccess();

                // 条件に一致しなかった場合Browserに対してファイルのインポートを依頼する
                if (!runResult)
                {
                    // Once a worker starts, either here or above, this method returns without
                    // waiting; the result is handled later in runWorkerCompleted.
                    showImportDesignationFromBrowserDialog();
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Browser連携を実行する
        /// </summary>
        /// <returns>実行結果(フラグ)</returns>
        private bool executeBrowserAccess()
        {
            // Stays false unless a worker was actually started, and every exception path below
            // also returns false.
            var returnValue = false;

            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Browser起動中か否かを判定する
                var isDuringStartup = CDtBusinessProcess.IsDuringBrowserStartup();
                // The Browser remote object is contacted only when this check is true.
                if (isDuringStartup)
                {
                    // Browserが起動中であった場合、Browserリモートオブジェクトを使用し
                    // 現在Fileviewで開いているフォルダの情報来取得する
                    var browserRemotoObject = CDtBrowserUtility.GetBrowserRemotoObject();
                    // The returned array is indexed at positions 1 and 2 by
                    // CDtBrowserBackgroundWorkerHelper. A null result leaves returnValue false,
                    // which leads to the dialog.
                    var openFileViewFoldersInBrowser = browserRemotoObject.GetSelectedDirectoryInfo();

                    // 結果が存在したか判定する
                    if (openFileViewFoldersInBrowser != null)
                    {
                        {
                            // Backgroundworkerでインポートを起動する
                            returnValue = runBackgroundWorker(openFileViewFoldersInBrowser);
                        }
                    }
                }
            }

            // リモートオブジェクトとの通信でエラーが発生した場合
            catch (RemotingException)
            {
                // A remoting failure is treated the same as having no open folder, so the user is
                // shown the dialog instead.
                return false;
            }
            catch (Exception)
            {
                // Any other exception, including an ArgumentNullException from the helper, also
                // yields false and the dialog.
                return false;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Browserにファイルインポートを依頼ダイアログを表示する
        /// </summary>
        private void showImportDesignationFromBrowserDialog()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // UIスレッドでアクセスしていなければ
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    // UIスレッドに対してメソッドを呼び出す
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(this.showImportDesignationFromBrowserDialog));
                    // Invoke blocks until the UI-thread run finishes, and this return keeps the
                    // calling thread from showing a second dialog.
                    return;
                }

                // The dialog is disposed when this block ends. The helper has already copied its
                // file data through GetFileData, so the worker does not need the dialog
                // afterwards.
                using (var fileDialog = new CDtSaveFileDialog())
                {
                    // For Browser access the manager has already run ReplaceEditDocumentName on
                    // the analyzer, so this suggested name is the rewritten one.
                    fileDialog.FileName = CommandLineAnalyzer.EditDocumentNameWithExtension;

                    // フィルタを生成
                    var localizedPdfFilterText = Application.Current.FindResource(@"GL_ITE_1015_0002") as string;
                    // The filter is the localized description followed by "|*.pdf", forming one
                    // description|pattern pair. FindResource throws if the key is absent. If the
                    // resource is found but is not a string, as yields null and only "|*.pdf"
                    // remains.
                    localizedPdfFilterText += PDF_FILTER;

                    // フィルタを設定する
                    fileDialog.FileType = localizedPdfFilterText;

                    // ダイアログを表示
                    var dialogResultType = fileDialog.ShowBrowserDialog(false);


                    // OKが選択されたか判定する
                    var runResult = false;
                    // Any result other than OK, such as cancelling, leaves runResult false and
                    // ends the import.
                    if (dialogResultType == DtBrowserDialogResult.OK)
                    {
                        // The dialog object itself is passed, and the helper recognises it by its
                        // exact type CDtSaveFileDialog.
                        runResult = runBackgroundWorker(fileDialog);
                    }

                    // 条件に一致しなかった場合終了させる
                    if (!runResult)
                    {
                        // Ends the import only when the user did not confirm or no worker could be
                        // obtained. When a worker did start, ending is left to the completion
                        // handler.
                        terminationExternalAccess();
                    }
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Backgroundworkerを実行する
        /// </summary>
        /// <typeparam name="T">Backgroundworkerの引数の型</typeparam>
        /// <param name="i_workerParameter">Backgroundworker引数</param>
        /// <returns>実行成否</returns>
        private bool runBackgroundWorker<T>(T i_workerParameter)
        {
            // Becomes true as soon as the worker is started, not when the import finishes.
            var returnValue = false;

            // The helper returns null for parameter types it does not handle. In that case no
            // handlers are attached and false is returned. Exceptions from the helper or from
            // RunWorkerAsync pass on to the caller.
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_workerParameter);

                // 実行の前に準備を行うBackgroundWorkerを取得する
                var backgroundWorker = CDtBrowserBackgroundWorkerHelper.GetImportBackgroundWorker(CommandLineAnalyzer, i_workerParameter);

                // backgroundWorkerがnullでないことが確認された後
                if (backgroundWorker != null)
                {
                    // backgroundWorkerに対してバックグラウンドで実行するメソッドと完了時点で実行するメソッド設定する
                    // Backgroundworkerで実行されるイベントを設定する
                    backgroundWorker.DoWork += doWorkEvent;

                    // BackgroundWorkerのタスクが完了した際の処理を記述する
                    // フラグの更新を行なうので、処理の登録を行う
                    backgroundWorker.RunWorkerCompleted += runWorkerCompleted;

                    // バックグラウンド処理を開始
                    backgroundWorker.RunWorkerAsync();

                    returnValue = true;
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Backgroundworkerにより、非同期でメソッドを実行する
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">Backgroundworkerのイベント引数</param>
        private void doWorkEvent(object i_sender, DoWorkEventArgs i_e)
        {
            // This handler only writes log entries; it does no work of its own and does not set
            // i_e.Result.
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Backgroundworkerを完了した場合に実行するイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">Backgroundworkerのイベント引数</param>
        private void runWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Reading Result throws if the worker faulted or was cancelled, and the finally
                // below still disposes the worker. A result of any other type becomes null here,
                // which ends the import.
                var importResultData = i_e.Result as CDtImportResultData;

                //必ず結果が返ってくることを前提に実装しているのでここで結果処理を実施する
                this.executeActionImportResultType(importResultData);
            }
            finally
            {
                // i_sender is the worker that raised the event, so each started worker is disposed
                // once its result has been handled.
                var worker = i_sender as System.ComponentModel.BackgroundWorker;
                if (worker != null)
                {
                    worker.Dispose();
                }

                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポート結果タイプに基づく動作を行うメソッド
        /// </summary>
        /// <param name="i_importResultData">インポート結果情報</param>
        private void executeActionImportResultType(CDtImportResultData i_importResultData)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_importResultData);

                //処理結果情報がnullの場合
                if (i_importResultData == null)
                {
                    //終了させる
                    this.terminationExternalAccess();
                    return;
                }

                // WarningOrError is the only result that keeps the import going; every other case,
                // including unknown values, ends it.
                switch (i_importResultData.Result)
                {
                    //アプリ終了
                    case DtImportResultType.Success:
                        this.terminationExternalAccess();
                        break;

                    //メッセージ出して、ダイアログ表示
                    case DtImportResultType.WarningOrError:
                        // Only a non-empty message is shown, so an empty one reopens the dialog
                        // without any message.
                        if (!string.IsNullOrEmpty(i_importResultData.ErrorMessage))
                        {
                            CDtBusinessProcess.ShowMessageBox(i_importResultData.ErrorType, null, i_importResultData.ErrorMessage);
                        }
                        // Reopens the save dialog so the user can pick again. This loop repeats
                        // until the result is anything other than WarningOrError.
                        this.showImportDesignationFromBrowserDialog();
                        break;

                    //キャンセル
                    case DtImportResultType.Cancel:
                        // Cancel may show a message like WarningOrError does, but then it ends the
                        // import instead of reopening the dialog.
                        if (!string.IsNullOrEmpty(i_importResultData.ErrorMessage))
                        {
                            CDtBusinessProcess.ShowMessageBox(i_importResultData.ErrorType, null, i_importResultData.ErrorMessage);
                        }
                        this.terminationExternalAccess();
                        break;

                    //エラー
                    case DtImportResultType.Failure:
                        // Failure ends the import without showing any message here.
                        this.terminationExternalAccess();
                        break;

                    //想定外が返ってきた場合
                    default:

                        //終了させる
                        this.terminationExternalAccess();
                        break;
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポーター終了メソッド
        /// </summary>
        private void terminationExternalAccess()
        {
            // Invokes the handler supplied by the owner; for CDtExternalAccessManager that handler
            // shuts the import application down. There is no null check, so a handler must have
            // been supplied.
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //インポーター終了
                this.TerminationExternalAccessEvent(this, EventArgs.Empty);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
