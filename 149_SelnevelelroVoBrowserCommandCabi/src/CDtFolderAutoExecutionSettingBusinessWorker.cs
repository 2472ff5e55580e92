/*
 * Lets the user view and change the list of auto-execution folders through a dialog, running each
 * change on its own background worker. The DoWork handler copies every target in the folder
 * manager's list into dialog rows. It then opens the dialog through the agent's Invoke and returns
 * Success unless the dialog closes with Cancel. The callbacks handed to the dialog do the rest. A
 * button click maps to a setting type, runs a pre-check, then builds an executor and a fresh
 * BackgroundWorker. That worker's completion handler shows errors, writes changed rows back into
 * the dialog and re-enables it. The dialog, executor and worker are held in fields shared by these
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダ登録自動実行設定ビジネスロジッククラスです。
    /// </summary>
    public class CDtFolderAutoExecutionSettingBusinessWorker : CDtFolderAutoExecutionBusinessWorkerBase
    {
        #region フィールド変数

        /// <summary>
        /// Fixed class-name prefix for every log entry written by this worker.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFolderAutoExecutionSettingBusinessWorker";

        /// <summary>
        /// Set when the dialog is created. The button, completion and export callbacks use it as
        /// the owner of message boxes and as the target of row updates.
        /// </summary>
        private CDtAutoExecutionFolderListDialog m_settingDialog;

        /// <summary>
        /// The worker and the executor live only from a button click until its completion handler,
        /// which sets both back to null. The dialog stays disabled for that whole time, so a second
        /// click cannot replace them while an operation is still running.
        /// </summary>
        private BackgroundWorker m_worker;
        private CDtFolderAutoExecutionExecutor m_folderAutoExecutionSetting;

        #endregion

        #region デリゲート

        /// <summary>
        /// 自動実行フォルダ一覧ダイアログ表示デリゲートです。
        /// </summary>
        /// <param name="i_targetList">対象リスト</param>
        /// <returns>処理結果</returns>
        private delegate CDtResultData ShowAutoExecutionFolderListDialogDelegate(IList<CDtAutoExecutionFolderListDialogData> i_targetList);

        #endregion

        #region コンストラクタ

        /// <summary>
        /// フォルダ登録自動実行設定ビジネスロジッククラスコンストラクタです。
        /// </summary>
        public CDtFolderAutoExecutionSettingBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                // Only DoWork is attached here; starting the worker is left to the command's
                // Execute.
                this.DoWork += new DoWorkEventHandler(doAutoExecutionFolderSettingWorkerEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion
        #region メソッド

        /// <summary>
        /// バックグラウンド実行イベントです。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        private void doAutoExecutionFolderSettingWorkerEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created before the try block so that the catch and finally blocks always have an
            // object to mark and hand back, even if building the rows throws.
            CDtResultData resultInfo = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", sender, e);

                IList<CDtAutoExecutionFolderListDialogData> autoExecutionFolderList = new List<CDtAutoExecutionFolderListDialogData>();
                // One dialog row per registered target, copying path, type, suspended flag, PDF
                // settings and print settings in that order. An empty manager list gives the
                // dialog an empty list.
                foreach (CDtAutoExecutionTarget autoExecutionTarget in CDtAutoExecutionFolderManager.Instance.TargetList.TargetList)
                {
                    CDtAutoExecutionFolderListDialogData addItem = new CDtAutoExecutionFolderListDialogData(autoExecutionTarget.FolderPath,
                                                                                                            autoExecutionTarget.AutoExecutionType,
                                                                                                            autoExecutionTarget.IsSuspended,
                                                                                                            autoExecutionTarget.ConvertPdfSettings,
                                                                                                            autoExecutionTarget.PrintSettings);

                    autoExecutionFolderList.Add(addItem);
                }

                ShowAutoExecutionFolderListDialogDelegate showAutoExecutionFolderListHandler = new ShowAutoExecutionFolderListDialogDelegate(this.showAutoExecutionFolderListDialog);
                // The dialog is a window, so it is opened through the agent's Invoke rather than
                // directly from this handler. The CDtResultData returned by the dialog method
                // becomes this worker's result.
                resultInfo = LogicViewModel.Agent.Invoke(showAutoExecutionFolderListHandler, autoExecutionFolderList) as CDtResultData;
            }
            catch (Exception exception)
            {
                // Failures are both shown to the user here and recorded as Error. The finally
                // block then passes the result on to the completion side.
                resultInfo.Result = DtResultType.Error;

                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData tempMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo, tempMessageData);
            }
            finally
            {
                // Set in finally so the result is recorded on both the success and failure paths.
                e.Result = resultInfo;

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", resultInfo.Result);
            }
        }

        /// <summary>
        /// 自動実行フォルダ一覧ダイアログの表示を行います。
        /// </summary>
        /// <param name="i_targetList">対象リスト</param>
        /// <returns>処理結果</returns>
        private CDtResultData showAutoExecutionFolderListDialog(IList<CDtAutoExecutionFolderListDialogData> i_targetList)
        {
            CDtResultData resultInfo = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", "i_targetList");

                // Cancel is the starting value. Only a dialog result other than Cancel turns it
                // into Success.
                resultInfo.Result = DtResultType.Cancel;

                // The dialog receives these entries as constructor arguments, so their order and
                // types are positional. The entries are: the rows, a remaining-count provider, the
                // button, close and export callbacks, and the view model.
                object[] constructorArgument = new Object[]{
                                                       i_targetList,
                                                       new GetRemainMonitorTargetCountDelegate(() =>
                                                            {
                                                                // The lambda reads the count each time the dialog
                                                                // calls it, so the dialog always sees the manager's
                                                                // current remaining count rather than a snapshot.
                                                                return CDtMonitorTargetCountManager.Instance.RemainTargetCount;
                                                            }),
                                                       new DoAutoExecutionFolderListButtonDelegate(doAutoExecutionFoldertListButton),
                                                       new CloseAutoExecutionFoldertListDialogDelegate(closeAutoExecutionFolderList),
                                                       new ExportAutoExecutionFolderListDelegate(exportAutoExecutionFolderList),
                                                       LogicViewModel};

                CDtDialogData dialogData = new CDtDialogData((Window)LogicViewModel.Agent.OwnerWindow, null, null, constructorArgument);
                // Stored in the field because the callbacks run later, while the dialog is open,
                // and need this instance.
                m_settingDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoExecutionFolderListDialog), dialogData) as CDtAutoExecutionFolderListDialog;

                // Any result except Cancel counts as Success. For example, closing through OK or
                // any other non-Cancel button gives Success.
                if (!(((CDtDialogBase)m_settingDialog).ShowDialog().Equals(DtBrowserDialogResult.Cancel)))
                {
                    resultInfo.Result = DtResultType.Success;
                }

                // After the modal dialog returns, the pane already recorded as current in the
                // browser status is applied again.
                CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, LogicViewModel.Agent.Browser.Status.CurrentPane);
                return resultInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", resultInfo);
            }
        }

        /// <summary>
        /// 自動実行フォルダ一覧ダイアログのボタン押下時の処理を行います。
        /// </summary>
        /// <param name="i_buttonType">どのボタンが押されたか</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_autoExecutionType">自動実行種別</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_convertPdfSettings">PDF変換設定</param>
        private void doAutoExecutionFoldertListButton(CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType i_buttonType,
            string i_libraryPath,
            string i_folderPath,
            DtAutoExecutionType i_autoExecutionType,
            CDtAutoExecutionPrintSettings i_printSettings,
            CDtAutoExecutionConvertPdfSettings i_convertPdfSettings)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_buttonType, i_libraryPath, i_folderPath, i_autoExecutionType, i_printSettings, i_convertPdfSettings);

                // Agent resolved from this worker's command parameter and handed to the executor.
                CDtUIAgent execAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, CommandParameter);
                // Owner info built from the settings dialog, so messages raised by the executor
                // are owned by the dialog rather than by the main window.
                CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(m_settingDialog);          

                //フォルダ情報を取得
                IDtViewItemInfo targetFolder = CDtFolderItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFolderItem(i_folderPath));

                // 自動実行設定種別の判別
                DtFolderAutoExecutionExecutorSettingType settingType = new DtFolderAutoExecutionExecutorSettingType();
                if (i_buttonType == CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType.Add)
                {
                    settingType = DtFolderAutoExecutionExecutorSettingType.Add;
                }
                else if (i_buttonType == CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType.Edit)
                {
                    settingType = DtFolderAutoExecutionExecutorSettingType.Edit;
                }
                else if (i_buttonType == CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType.Stop)
                {
                    settingType = DtFolderAutoExecutionExecutorSettingType.Suspend;
                }
                else if (i_buttonType == CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType.Start)
                {
                    settingType = DtFolderAutoExecutionExecutorSettingType.Start;
                }
                else if (i_buttonType == CDtAutoExecutionFolderListDialog.DtAutoExecutionFolderListButtonType.Delete)
                {
                    settingType = DtFolderAutoExecutionExecutorSettingType.Remove;
                }

                // ビジネスロジック前処理
                bool isStart = true;
                bool isExecute = false;
                // Pre-checks decide whether the operation runs at all. Add, Start and Suspend each
                // have a routine whose answer sets isExecute. Edit, Remove and any other type
                // always proceed.
                switch (settingType)
                {
                    case DtFolderAutoExecutionExecutorSettingType.Add:
                        {
                            CDtFolderAutoExecutionBusinessWorkerBase.CDtRoutineBeforeAddResult result = RoutineBeforeAdd(i_libraryPath, i_folderPath);
                            isExecute = result.IsAdd;
                            // The executor's start flag is the negation of the pre-check's
                            // IsStart. For example, IsStart true passes false.
                            isStart = !result.IsStart;
                        }
                        break;
                    case DtFolderAutoExecutionExecutorSettingType.Start:
                        isExecute = RoutineBeforeStart(i_folderPath);
                        break;
                    case DtFolderAutoExecutionExecutorSettingType.Suspend:
                        isExecute = RoutineBeforeStop(i_folderPath);
                        break;
                    default:
                        isExecute = true;
                        break;
                }

                // A refused pre-check returns before anything is disabled or started, so the
                // dialog stays usable and no executor is created.
                if (!isExecute)
                {
                    return;
                }

                // ビジネスロジック実行
                m_folderAutoExecutionSetting = new CDtFolderAutoExecutionExecutor(i_libraryPath, targetFolder, settingType,
                                                                                                     i_autoExecutionType, i_printSettings, i_convertPdfSettings, LogicViewModel, execAgent, ownerWindowInfo, isStart);

                // The dialog is disabled before the worker starts. Only the completion handler's
                // finally block enables it again.
                m_settingDialog.UpdateDialogEnable(false);

                // A new worker is made for every click, so handlers never pile up on one shared
                // instance.
                m_worker = new BackgroundWorker();
                m_worker.DoWork += new DoWorkEventHandler(doAutoExecutionFolderListButtonWorkerEventHandler);
                m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(doAutoExecutionFolderListButtonWorkerCompletedEventHandler);
                m_worker.RunWorkerAsync();
            }
            catch (Exception exception)
            {
                // Errors thrown while preparing the operation are shown immediately, owned by the
                // dialog. No worker has started at that point.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData errorMessage = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, errorMessage);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// バックグラウンド実行イベントです。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        private void doAutoExecutionFolderListButtonWorkerEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData resultInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", sender, e);

                // Runs on the button worker's thread. The executor's ResultData becomes this
                // operation's result.
                m_folderAutoExecutionSetting.Execute();
                resultInfo = m_folderAutoExecutionSetting.ResultData;

                // Follow-up work depends on the operation type: Remove and Suspend get an
                // after-routine for the target folder location, and all other types need none.
                switch (m_folderAutoExecutionSetting.SettingType)
                {
                    case DtFolderAutoExecutionExecutorSettingType.Remove:
                        RoutineAfterDelete(m_folderAutoExecutionSetting.TargetItem.AutoExecutionFolderLocation);
                        break;
                    case DtFolderAutoExecutionExecutorSettingType.Suspend:
                        RoutineAfterStop(m_folderAutoExecutionSetting.TargetItem.AutoExecutionFolderLocation);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // The executor may have thrown before any result existed, so one is created here
                // to carry the Error state and its message.
                if (resultInfo == null)
                {
                    resultInfo = new CDtResultData();
                }
                resultInfo.Result = DtResultType.Error;
                // The message is not shown on this thread. It travels in e.Result, and the
                // completion handler displays it.
                resultInfo.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            finally
            {
                e.Result = resultInfo;

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", resultInfo.Result);
            }
        }

        /// <summary>
        /// ビジネスロジック完了イベントです。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        private void doAutoExecutionFolderListButtonWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            CDtResultData resultInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                resultInfo = e.Result as CDtResultData;

                // An error is shown, but processing continues: the changed rows are still written
                // back to the dialog.
                if (DtResultType.Error.Equals(resultInfo.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, resultInfo.ErrorMessageData);
                }

                // Rows whose update status is None are skipped. Each other row is rebuilt as
                // dialog data and offered to the dialog.
                foreach (CDtUpdateAutoExecutionTargetData item in m_folderAutoExecutionSetting.FolderAutoExecutionResultList)
                {
                    if (!DtUpdateAutoExecutionTargetStatus.None.Equals(item.UpdateTargetStatus))
                    {
                        CDtAutoExecutionFolderListDialogData updatedItem = new CDtAutoExecutionFolderListDialogData(item.FolderPath,
                                                                                                              item.AutoExecutionType,
                                                                                                              item.IsSuspended,
                                                                                                              item.ConvertPdfSettings,
                                                                                                              item.PrintSettings);

                        // The loop stops at the first row the dialog reports as updated. Later
                        // changed rows in the result list are not offered in this pass.
                        if (m_settingDialog.UpdateAutoExecutionTargetList(updatedItem))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData errorMessage = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, errorMessage);
            }
            finally
            {
                // Runs even when the handler throws, so the dialog never stays disabled. The
                // worker and executor are cleared to be ready for the next click.
                m_settingDialog.UpdateDialogEnable(true);
                m_worker = null;
                m_folderAutoExecutionSetting = null;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", resultInfo);
            }
        }

        /// <summary>
        /// 自動実行フォルダ一覧ダイアログ閉じる時の処理を行います。
        /// </summary>
        private void closeAutoExecutionFolderList()
        {
        }

        /// <summary>
        /// 自動実行フォルダ一覧からエクスポートボタン押下時の処理を行います。
        /// </summary>
        private void exportAutoExecutionFolderList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // The exporter is owned by the dialog and exports the dialog's current rows, which
                // may differ from the manager list that was copied when the dialog opened.
                CDtAutoExecutionTargetExporter autoExecutionTargetExporter = new CDtAutoExecutionTargetExporter(m_settingDialog);
                autoExecutionTargetExporter.ExportSettingAsync(m_settingDialog.AutoExecutionTargetList);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Export failures are logged and shown in the dialog rather than passed to the
                // caller.
                CDtMessageData errorMessage = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, errorMessage);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }

        }

        #endregion
    }
}
