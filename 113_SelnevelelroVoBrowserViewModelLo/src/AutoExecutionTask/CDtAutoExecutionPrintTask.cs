/*
 * Runs one automatic print job for a single item, from checking the item through to reporting how
 * it ended. Execute checks that the item is a print target and that the printer is installed, then
 * marks the file as Executing. It then gathers the printable items, either through the output
 * bar's icon helper or through the item's plug-in business worker. It sorts those items, writes
 * them to an XML file and hands the file path to a BackgroundWorker, which asks the editor process
 * over IPC for a silent print. Every ending, whether a skip, a failure, an exception or a
 * completed worker, goes through autoExecutionPrintFinished, which maps the exit code to a task
 * status and signals FinishEventHandle. Cancel, WaitCancel and the editor request share one named
 * event whose name is unique to each instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>印刷のタスク処理クラス</summary>
    internal class CDtAutoExecutionPrintTask : CDtAbstractAutoExecutionTask
    {
        /// <summary>ログ出力クラス名</summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionPrintTask";

        /// <summary>印刷設定</summary>
        private CDtAutoExecutionPrintSettings m_autoExecutionPrintSettings;

        /// <summary>印刷実行メインビューモデル</summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>処理対象アイテム情報</summary>
        private IDtViewItemInfo m_targetItem;

        /// <summary>サイレント印刷キャンセルのイベント名</summary>
        private string m_cancelEventName;

        /// <summary>印刷用バックグラウンドワーカー</summary>
        private BackgroundWorker m_printBackgroundWorker;

        /// <summary>Gets ファイル名</summary>
        public override string FileName
        {
            // The constructor rejects a null item, so FileName can always read the leaf name.
            get { return m_targetItem.FileLeafName; }
        }

        /// <summary>Initializes a new instance of the <see cref="CDtAutoExecutionPrintTask" /> class.</summary>
        /// <param name="i_logicViewModel">Logicの自動実行部分のビューモデルクラス</param>
        /// <param name="i_itemInfo">自動実行する対象のアイテム情報</param>
        /// <param name="i_cabinet">対象のキャビネット</param>
        /// <param name="i_autoExecutionPrintSettings">印刷設定中の情報</param>
        /// <exception cref="ArgumentNullException">i_itemInfoがnull</exception>
        public CDtAutoExecutionPrintTask(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_itemInfo, CDtCabinet i_cabinet, CDtAutoExecutionPrintSettings i_autoExecutionPrintSettings)
        {
            // FileName, Location and Execute all dereference the item, so a null item is rejected
            // before any field is stored.
            if (i_itemInfo == null)
            {
                throw new ArgumentNullException("i_itemInfo");
            }

            this.m_targetItem = i_itemInfo;
            this.m_autoExecutionPrintSettings = i_autoExecutionPrintSettings;
            this.m_logicViewModel = i_logicViewModel;
            this.Cabinet = i_cabinet;
            // The folder path derived from the item's location is used in three places: the
            // eligibility check, tree navigation, and as the first key of every status update.
            this.Location = CDtBrowserPathUtility.GetFolderPath(this.m_targetItem.Location, false);

            // 印刷が実行されたかどうかを示す値を設定
            this.FinishEventHandle = new AutoResetEvent(false);

            // サイレント印刷キャンセルのイベント名設定
            this.m_cancelEventName = "elroVo_AutoExecutionCancelEvent_" + Process.GetCurrentProcess().Id + "_" + Guid.NewGuid().ToString();
        }

        /// <summary>Initializes a new instance of the <see cref="CDtAutoExecutionPrintTask" /> class.</summary>
        /// <param name="i_source">コピー元のインスタンス</param>
        private CDtAutoExecutionPrintTask(CDtAutoExecutionPrintTask i_source)
            : this(i_source.m_logicViewModel, i_source.m_targetItem, i_source.Cabinet, i_source.m_autoExecutionPrintSettings)
        {
            // The chained constructor has already given the copy a fresh FinishEventHandle and a
            // new cancel event name, so only the two delegates and the first execution time are
            // carried over; the worker field starts null.
            this.GetSystemSettingsDelegate = i_source.GetSystemSettingsDelegate;
            this.SetFileExecutionStatusDelegate = i_source.SetFileExecutionStatusDelegate;
            this.FirstExectionTime = i_source.FirstExectionTime;
        }

        /// <summary>本オブジェクトの複製を返す</summary>
        /// <returns>本オブジェクトの複製</returns>
        public override object Clone()
        {
            // The clone has its own cancel event name, so calling Cancel on the clone does not
            // reach a print started by this instance.
            return new CDtAutoExecutionPrintTask(this);
        }

        /// <summary>サイレント印刷のキャンセルを行う</summary>
        public override void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Cancel"));

                // Opening by name either attaches to the existing kernel event or creates it.
                // Because the event is manual-reset, a Set stays signaled until it is reset, so a
                // concurrent WaitCancel or the editor sees it. Disposing closes only this handle,
                // and the signal lasts only while some other handle keeps the event alive.
                using (EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, this.m_cancelEventName))
                {
                    eventWaitHandle.Set();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Cancel"));
            }
        }

        /// <summary>処理を実行する</summary>
        /// <exception cref="OutOfMemoryException">メモリー不足が発生した</exception>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Execute"));

                // 印刷処理対象の確認
                if (!this.IsExecutionTarget(this.Cabinet, this.Location, this.m_targetItem.FileLeafName))
                {
                    // 印刷対象でない場合、終了フラグを出して抜ける
                    this.autoExecutionPrintFinished(DtEditorProcessExitCode.SuccessAndCancel);
                    // A non-target item is reported as SuccessAndCancel, which
                    // autoExecutionPrintFinished maps to Cancel status with no result record, and
                    // the finish event is still signaled.
                    return;
                }

                // インストールされているプリンタか確認
                if (!CDtOutputBarCheckCommon.IsContainsInstalledPrinters(this.m_autoExecutionPrintSettings.PrinterName))
                {
                    // インストールされていない場合、終了フラグを出して抜ける
                    this.autoExecutionPrintFinished(DtEditorProcessExitCode.UseNullPrinter);
                    // The status has already been reported at this point. UseNullPrinter falls
                    // into the Error branch of autoExecutionPrintFinished, so its message comes
                    // from the converter unless the task has timed out.
                    CDtDefines.Logger.LogComment(1, "not installed printer. auto execution finish. (PrinterName:{0})", this.m_autoExecutionPrintSettings.PrinterName);
                    return;
                }

                // The file is marked Executing before the items are gathered. Every later exit goes
                // through autoExecutionPrintFinished, which overwrites this status.
                CDtAutoExecutionFilesManager.Instance.SetFileExecutionStatus(this.Location, this.m_targetItem.Location, DtAutoExecutionTaskStatus.Executing);

                // 印刷対象のファイル情報を取得する
                string orgFolderPath = string.Empty;
                // The list stays null unless a Success result carries an object array of exactly
                // Total entries; the null check after the using block catches that case.
                IList<CDtItem> tmpAllPrintItemList = null;
                IList<IDtViewItemInfo> tmpItemList = new List<IDtViewItemInfo>();
                // The selection passed to the gathering worker holds only the single target item.
                tmpItemList.Add(this.m_targetItem);
                // The path stays empty until WriteImportDataXml returns it, and only that path
                // reaches the background worker.
                string targetFileInfoXmlPath = string.Empty;

                // Any exception in this block reaches the outer catch, which logs it and reports
                // NoneResult, so the finish event is still signaled.
                try
                {
                    // ツリーアイテムの取得を行う
                    CDtTreeItemViewModel rootTreeItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(this.m_targetItem.Address, this.m_logicViewModel, true);

                    // The using block disposes the navigation helper on every exit, including the
                    // early return taken when the result is not Success.
                    using (CDtAutoExecutionNavigationHelper navigationHelper = new CDtAutoExecutionNavigationHelper(this.m_logicViewModel))
                    {
                        // 印刷対象ツリーアイテムの選択処理を行う
                        CDtTreeItemViewModel selectedTreeItem = navigationHelper.UpdateAndSearchTreeItem(rootTreeItem, this.Location);

                        CDtResultData resultData = null;

                        // Items are gathered through the output bar's icon helper when the manager
                        // exists and has a helper. Otherwise the private fallback asks the item's
                        // plug-in for its SelectedItemControl business worker.
                        if ((this.m_logicViewModel.IsExistenceOfOutputBarManager == true) && (this.m_logicViewModel.OutputBarManager.IconHelper != null))
                        {
                            resultData = this.m_logicViewModel.OutputBarManager.IconHelper.RunGetSelectedItemWorkerSyncForAutoExecution(tmpItemList, selectedTreeItem);
                        }
                        else
                        {
                            resultData = this.runGetSelectedItemWorkerSyncForAutoExecution(tmpItemList, selectedTreeItem);
                        }

                        // A null result or any non-Success type takes the else branch. A Success
                        // with an unusable detail array falls through with the list still null.
                        if ((resultData != null) && (resultData.Result == DtResultType.Success))
                        {
                            object[] resultArray = resultData.DetailData as object[];

                            if ((resultArray != null) && (resultArray.Length == (int)DtUserSelectedInfoCommon.UserSelectedInfo.Total))
                            {
                                // The array is indexed by the UserSelectedInfo positions, and each
                                // `as` cast yields null if that slot holds the wrong type.
                                orgFolderPath = resultArray[(int)DtUserSelectedInfoCommon.UserSelectedInfo.FolderPath] as string;
                                tmpAllPrintItemList = resultArray[(int)DtUserSelectedInfoCommon.UserSelectedInfo.AllPrintItems] as IList<CDtItem>;
                            }
                        }
                        else
                        {
                            // 取得失敗したので終了フラグを出して抜ける
                            CDtDefines.Logger.LogError("RunGetSelectedItemWorkerSyncForAutoExecution Result Error. ResultData : {0}, ResultData.Result : {1}", resultData, resultData?.Result);
                            // NoneResult lands in the Error branch of autoExecutionPrintFinished.
                            this.autoExecutionPrintFinished(DtEditorProcessExitCode.NoneResult);
                            return;
                        }
                    }

                    // This catches a Success result whose detail data was not an array of the
                    // expected length or held no item list.
                    if (tmpAllPrintItemList == null)
                    {
                        // 取得失敗したので終了フラグを出して抜ける
                        CDtDefines.Logger.LogError("allPrintItemList is null.");
                        this.autoExecutionPrintFinished(DtEditorProcessExitCode.NoneResult);
                        return;
                    }

                    // ファイル並び替え共通クラス初期化
                    IDtDataImportHelper helper = CDtDataImportHelperCreator.Instance.Create();
                    // The helper sorts the gathered items against the owner window using a binder
                    // import checker. The same helper instance then serializes the sorted list.
                    CDtImportDataList importDataList = helper.SortImportData(tmpAllPrintItemList, this.m_logicViewModel.Agent.OwnerWindow, new CDtBinderImportChecker(), false, orgFolderPath, true).SortDataList;

                    // The XML file is how the item list reaches the editor: startPrintProcess puts
                    // this path into ImportInformationFilePath.
                    targetFileInfoXmlPath = helper.WriteImportDataXml(importDataList);
                }
                catch (Exception)
                {
                    throw;
                }

                // バックグラウンドワーカー実行
                this.runBackgroundWorker(targetFileInfoXmlPath);
            }
            catch (Exception e)
            {
                // Any exception before the worker starts is logged and reported as NoneResult, so
                // status and finish event are handled first. Only OutOfMemoryException is then
                // rethrown; every other exception ends here.
                CDtDefines.Logger.LogErrorException(e);
                this.autoExecutionPrintFinished(DtEditorProcessExitCode.NoneResult);

                // This runs after the finish report, so even an out-of-memory failure leaves the
                // task marked as Error.
                if (e is OutOfMemoryException)
                {
                    throw;
                }
            }
            finally
            {
                // If the worker was started, Execute returns right away; the task's real end is
                // reported later from autoExecutionFinish.
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>タイムアウト時のステータスを設定する</summary>
        public override void SetTimeoutStatus()
        {
            // Reports Error with the localized text for the same key that
            // autoExecutionPrintFinished substitutes when IsTimeout is set. This method does not
            // signal the finish event itself.
            this.setTaskStatus(DtAutoExecutionTaskStatus.Error, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_2106"));
        }

        /// <summary>処理終了まで待機を行う</summary>
        /// <param name="i_timeout">タイムアウト時間</param>
        /// <returns>true:キャンセル,false:時間切れ</returns>
        protected override bool WaitCancel(int i_timeout)
        {
            // This stays false when the wait ends without the cancel event being set.
            bool isCancel = false;

            // Opens or creates the same named event that Cancel sets. WaitOne returns true if the
            // event is signaled within i_timeout milliseconds; passing -1 waits without limit.
            using (EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, this.m_cancelEventName))
            {
                isCancel = eventWaitHandle.WaitOne(i_timeout);
            }

            return isCancel;
        }

        /// <summary>バックグラウンドワーカーを実行する</summary>
        /// <param name="i_targetFileInfoXmlPath">印刷対象のファイル情報XMLのファイルパス</param>
        private void runBackgroundWorker(string i_targetFileInfoXmlPath)
        {
            // A new worker is created for each run; autoExecutionFinish and Dispose both dispose
            // it and clear the field.
            this.m_printBackgroundWorker = new BackgroundWorker();
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised through the
            // SynchronizationContext captured at RunWorkerAsync, which is the UI thread when
            // called from there.
            this.m_printBackgroundWorker.DoWork += this.autoExecutionDoWork;
            this.m_printBackgroundWorker.RunWorkerCompleted += this.autoExecutionFinish;
            // The XML path arrives in autoExecutionDoWork as DoWorkEventArgs.Argument.
            this.m_printBackgroundWorker.RunWorkerAsync(i_targetFileInfoXmlPath);
        }

        /// <summary>自動実行DoWork時の処理</summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="i_args">イベントデータを格納しているオブジェクト</param>
        private void autoExecutionDoWork(object i_sender, DoWorkEventArgs i_args)
        {
            try
            {
                // 引数を流用して処理結果を返すように実装する
                i_args.Result = null;

                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionDoWork"), "Argument1 = {0} : Argument2 = {1}", "i_sender", "i_args");

                // A non-string argument becomes null and is still passed on as the import file
                // path.
                string targetFileInfoXmlPath = i_args.Argument as string;

                // 印刷処理実行
                i_args.Result = this.startPrintProcess(targetFileInfoXmlPath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionDoWork"));
            }
        }

        /// <summary>自動実行終了時の処理</summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="i_args">イベントデータを格納しているオブジェクト</param>
        private void autoExecutionFinish(object i_sender, RunWorkerCompletedEventArgs i_args)
        {
            // This default is what gets reported whenever the completed arguments are unusable or
            // carry an error.
            DtEditorProcessExitCode exitCode = DtEditorProcessExitCode.NoneResult;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionFinish"), "Argument1 = {0} : Argument2 = {1}", "i_sender", "i_args");

                // master用BackgroundWorkerを解放する
                if (this.m_printBackgroundWorker != null)
                {
                    // The worker is disposed from inside its own completed handler. Clearing the
                    // field stops Dispose from disposing it a second time.
                    this.m_printBackgroundWorker.Dispose();
                    this.m_printBackgroundWorker = null;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                if (e is OutOfMemoryException)
                {
                    throw;
                }
                else
                {
                    // Clearing the arguments makes the finally block skip the result, so
                    // NoneResult is reported.
                    i_args = null;
                }
            }
            finally
            {
                // exitCodeのデフォルトは常にNoneResult(7)とする
                // i_argsが取得でき、i_args.Errorが無いならば、i_args.Resultを戻り値とする
                if ((i_args != null) && (i_args?.Error == null))
                {
                    // Result holds the code returned by startPrintProcess; for example, Success
                    // becomes Completed and UseNullPrinter becomes Error.
                    exitCode = (DtEditorProcessExitCode)i_args?.Result;
                }

                // Because this sits in finally, a status report and finish signal happen even when
                // disposing the worker fails.
                this.autoExecutionPrintFinished(exitCode);
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionFinish"));
            }
        }

        /// <summary>印刷処理を実行する</summary>
        /// <param name="i_targetFileInfoXmlPath">印刷対象のファイル情報XMLのファイルパス</param>
        /// <returns>印刷結果を表すEditorExitCode</returns>
        private DtEditorProcessExitCode startPrintProcess(string i_targetFileInfoXmlPath)
        {
            // 自動印刷用にEditorプロセスを予め起動を行う
            if (!CDtBrowserUtility.IsRunningEditorProcess())
            {
                // The editor process is started ahead of time only when none is running; IpcOutput
                // below relies on it.
                this.m_logicViewModel.EditorProcessManager.StartEditorProcess(false);
            }

            // The request describes an Output launch running the Print command.
            CDtStartupInformation startupInfo = new CDtStartupInformation();
            startupInfo.LaunchType = DtLaunchType.Output;
            startupInfo.CommandType = DtCommandType.Print;
            startupInfo.OriginalCommandType = DtCommandType.Print;

            // 常に印刷コマンド実行用ファイルを使用する
            startupInfo.ImportInformationFilePath = i_targetFileInfoXmlPath;

            startupInfo.PrinterName = this.m_autoExecutionPrintSettings.PrinterName;
            // When a template name is given, the request also sets
            // CanIgnoreLicenceCertificationResult. With a null or empty name, neither property is
            // touched.
            if (!string.IsNullOrEmpty(this.m_autoExecutionPrintSettings.TemplateFileName))
            {
                startupInfo.PrintTemplateName = this.m_autoExecutionPrintSettings.TemplateFileName;
                startupInfo.CanIgnoreLicenceCertificationResult = true;
            }

            // The settings flag is inverted: UnPrintAnnotation is set only when annotation
            // printing is off.
            if (!this.m_autoExecutionPrintSettings.IsPrintAnnotation)
            {
                startupInfo.UnPrintAnnotation = true;
            }

            // With silent printing on, the editor gets the cancel event name, which links Cancel
            // on this task to the running print.
            startupInfo.IsSilentPrint = true;
            startupInfo.SilentPrintCancelEventName = this.m_cancelEventName;

            // Editorに印刷処理を実行依頼
            CDtIpcResultData resultData = this.m_logicViewModel.EditorProcessManager.IpcOutput(startupInfo, true);
            // The exit code falls back to NoneResult when the IPC result is null, its detail is
            // null, or its detail is not a DtEditorProcessExitCode.
            return (resultData?.DetailData as DtEditorProcessExitCode?) ?? DtEditorProcessExitCode.NoneResult;
        }

        /// <summary>印刷処理の完了処理</summary>
        /// <param name="i_exitCode">印刷処理の終了コード</param>
        private void autoExecutionPrintFinished(DtEditorProcessExitCode i_exitCode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionPrintFinished"), "Argument1 = {0}", i_exitCode);

                // Each branch below overwrites this, so Executing is never reported from here.
                DtAutoExecutionTaskStatus taskStatus = DtAutoExecutionTaskStatus.Executing;
                string errorMessage = null;

                // The mapping is SuccessAndCancel to Cancel and Success to Completed. Every other
                // code, including NoneResult and UseNullPrinter, becomes Error.
                if (DtEditorProcessExitCode.SuccessAndCancel.Equals(i_exitCode))
                {
                    // 印刷を途中でキャンセルした場合
                    taskStatus = DtAutoExecutionTaskStatus.Cancel;
                }
                else if (DtEditorProcessExitCode.Success.Equals(i_exitCode))
                {
                    // 正常に処理が完了した場合
                    taskStatus = DtAutoExecutionTaskStatus.Completed;
                }
                else
                {
                    // 異常終了した場合
                    taskStatus = DtAutoExecutionTaskStatus.Error;

                    // The converter returns a localization key, and GetProperty resolves it when
                    // the status is set; a null or empty key becomes an empty message.
                    errorMessage = CDtAutoExecutionConverter.ConvertPrintExitCodeToErrorCodeString(i_exitCode);

                    // タイムアウト中に終了した場合、メッセージを差し替え
                    if (this.IsTimeout)
                    {
                        // While the task is timed out, this key replaces whatever the exit code
                        // produced.
                        errorMessage = "GL_FLV_0012_2106";
                    }
                }

                // 印刷処理完了を通知する
                this.setTaskStatus(taskStatus, string.IsNullOrEmpty(errorMessage) ? string.Empty : CDtBrowserLocalizeData.Instance.GetProperty(errorMessage));
            }
            catch (Exception e)
            {
                // Other exceptions are logged and swallowed, so the caller sees a normal return.
                CDtDefines.Logger.LogErrorException(e);

                // disposeは再帰にならないように、例外を再スローする
                if (e is ObjectDisposedException)
                {
                    // The finally block still signals the finish event before the exception
                    // propagates.
                    throw;
                }
            }
            finally
            {
                // The finish event is signaled on every path, after the status has been sent.
                this.setFinishEventHandle();
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("autoExecutionPrintFinished"));
            }
        }

        /// <summary>自動実行ステータスの設定</summary>
        /// <param name="i_status">時間トリガの結果</param>
        /// <param name="i_errorMessage">設定するメッセージ</param>
        private void setTaskStatus(DtAutoExecutionTaskStatus i_status, string i_errorMessage = null)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("setTaskStatus"), "Argument1 = {0} : Argument2 = {1}", i_status, i_errorMessage);

                CDtAutoExecutionResult setValue = null;

                // ステータスが失敗（その他）または完了の場合、結果に設定する
                if ((DtAutoExecutionTaskStatus.Error.Equals(i_status)) || (DtAutoExecutionTaskStatus.Completed.Equals(i_status)))
                {
                    // A result record is built only for Error and Completed. Cancel
                    // and Executing pass a null result.
                    setValue = new CDtAutoExecutionResult();
                    // The timestamp is local time, and SavedPath is always empty for this task.
                    setValue.ExecutionTime = DateTime.Now;
                    setValue.Detail = i_errorMessage;
                    setValue.SavedPath = string.Empty;
                }

                // When no delegate has been assigned, the status update is skipped without error.
                // Values are passed positionally: folder location, item location, status, then the
                // result record.
                if (this.SetFileExecutionStatusDelegate != null)
                {
                    this.SetFileExecutionStatusDelegate(new object[] { this.Location, this.m_targetItem.Location, i_status, setValue });
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("setTaskStatus"));
            }
        }

        /// <summary>リソースを解放する</summary>
        /// <param name="i_disposing">ユーザ側の呼び出しであるならtrue、ファイナライザからの呼び出しならfalse</param>
        protected override void Dispose(bool i_disposing)
        {
            // Only managed resources are released, and only when called with disposing true; the
            // finalizer path does nothing here.
            if (i_disposing)
            {
                // master用BackgroundWorkerを解放する
                try
                {
                    if (this.m_printBackgroundWorker != null)
                    {
                        // The worker is already null if autoExecutionFinish ran first, so this
                        // branch is skipped then.
                        this.m_printBackgroundWorker.Dispose();
                        this.m_printBackgroundWorker = null;
                    }

                    if (this.FinishEventHandle != null)
                    {
                        // The event is nulled after disposal so that a second Dispose call skips
                        // it.
                        this.FinishEventHandle.Dispose();
                        this.FinishEventHandle = null;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    // Other disposal failures are logged and swallowed, so the rest of the dispose
                    // chain continues.
                    if (e is OutOfMemoryException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>選択アイテムの取得</summary>
        /// <param name="i_selectedItems">選択しているアイテムリスト</param>
        /// <param name="i_parentTreeItem">ツリーアイテム</param>
        /// <returns>取得結果</returns>
        private CDtResultData runGetSelectedItemWorkerSyncForAutoExecution(IList<IDtViewItemInfo> i_selectedItems, CDtTreeItemViewModel i_parentTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("runGetSelectedItemWorkerSyncForAutoExecution"), "Argument1 = {0} : Argument2 = {1}", i_selectedItems, i_parentTreeItem);

                // A null or empty selection, or a null tree item, falls through to the Error
                // result at the end.
                if (i_selectedItems != null && i_selectedItems.Count > 0)
                {
                    // The business worker is chosen by the plug-in name of the first selected
                    // item.
                    string pluginName = i_selectedItems[0].PlugInName;

                    if (i_parentTreeItem != null)
                    {
                        object[] arguments = { i_parentTreeItem, i_selectedItems, false };

                        // Convert.ToInt32 turns the SelectedItemControl enum member into its
                        // underlying numeric value, which serves as the worker type key.
                        IDtSynchronizableBusinessWorker worker = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetBusinessWorker(pluginName, Convert.ToInt32(DtBusinessWorkerType.SelectedItemControl, Thread.CurrentThread.CurrentCulture)) as IDtSynchronizableBusinessWorker;
                        // The worker's result is cast with `as`, so any other type becomes null,
                        // which Execute treats as a failed gathering.
                        return worker.RunWorkerSync(arguments) as CDtResultData;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("runGetSelectedItemWorkerSyncForAutoExecution"));
            }

            // Execute treats an Error result the same as a null one: it logs the failure and
            // reports NoneResult.
            return new CDtResultData(DtResultType.Error);
        }
    }
}
