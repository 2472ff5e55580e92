/*
 * Command that runs preview editing off the UI thread and reports the outcome. Execute attaches
 * the work and completion handlers to the worker and starts it. The work handler may first ask, on
 * the UI thread, whether to save: No switches the mode to Temp and Cancel stops. It then calls the
 * editor process manager and turns the IPC result into a CDtResultData. The completion handler
 * shows any error, reads DetailData as a boolean to set IsEditPreviewResult, and falls back to the
 * browser's current IsEditPreview status when no boolean was found.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// プレビュー編集コマンド
    /// </summary>
    public class CDtPreviewEditCommand : CDtCommandBase
    {
        #region Members
        /// <summary>
        /// 編集対象のアイテム情報
        /// </summary>
        private IDtViewItemInfo m_targetViewItemInfo;

        /// <summary>
        /// 編集時の挙動
        /// </summary>
        private DtPreviewEditType m_editType = DtPreviewEditType.Edit;

        /// <summary>
        /// 保存確認メッセージ表示
        /// </summary>
        private bool m_isConfirmSaveMessage = true;

        /// <summary>
        /// エディットプレビューウィンドウ表示
        /// </summary>
        private bool? m_isEditPreviewResult = null;
        #endregion

        #region Properties
        /// <summary>
        /// 実行中のカーソル
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }

        /// <summary>
        /// エディットプレビューウィンドウを開くかどうか（現面待機中フラグ更新判定に利用)
        /// Executeの実行を待って結果を受け取っている為、プロパティ利用側はExecute完了後に判定を行う必要がある。
        /// </summary>
        public bool? IsEditPreviewResult
        {
            // Stays null until CompletedEventHandler has run.
            get { return m_isEditPreviewResult; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// プレビューの編集コマンドのコンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報（View Model）</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_selectedtreeItem">実行するツリーアイテム</param>
        /// <param name="i_viewItemInfo">編集対象のアイテム情報</param>
        /// <param name="i_editType">編集するモード</param>
        /// <param name="i_isConfirmSaveMessage">保存確認メッセージを出すかどうか</param>
        public CDtPreviewEditCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedtreeItem,
            IDtViewItemInfo i_viewItemInfo,
            DtPreviewEditType i_editType,
            bool i_isConfirmSaveMessage) :
            base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
        {
            m_targetViewItemInfo = i_viewItemInfo;
            m_editType = i_editType;
            m_isConfirmSaveMessage = i_isConfirmSaveMessage;
        }
        #endregion

        #region Methods
        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // Both handlers are attached before RunWorkerAsync so the completion handler is in
                // place when the work ends.
                Worker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(CompletedEventHandler);

                Worker.DoWork += new DoWorkEventHandler(DoPreviewEditWorkEventHandler);
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// プレビューの編集処理時に呼ばれるメソッド
        /// </summary>
        /// <param name="i_sender">イベントセンダ</param>
        /// <param name="i_e">プレビューの編集処理時のイベント引数</param>
        protected void DoPreviewEditWorkEventHandler(object i_sender, DoWorkEventArgs i_e)
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DoPreviewEditWorkEventHandler"));
                // The save prompt appears only when confirmation is enabled and the mode is Edit;
                // Temp or other modes skip straight to the editor call.
                if (m_isConfirmSaveMessage)
                {
                    // プレビュー画面から開いた場合
                    if (DtPreviewEditType.Edit.Equals(m_editType))
                    {
                        string fileName = getTargetFileName();

                        // The message box runs through the agent's dispatcher because this handler
                        // runs on a background thread. The file name is the message's only
                        // argument.
                        CDtMessageBoxResultData ret = LogicViewModel.Agent.
                            Invoke(DispatcherPriority.Normal,
                            new ShowMessageBoxDelegate(CDtMessageBoxHelper.ShowMessageBox),
                            OwnerWindowInfo.OwnerWindow,
                            new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_PRV_0010", new object[]{
                                fileName}) }) as CDtMessageBoxResultData;

                        // No keeps editing but in Temp mode; Cancel returns a Cancel result, which
                        // the finally still stores in i_e.Result. Any other answer keeps Edit.
                        if (DtMessageResult.No.Equals(ret.MessageResult))
                        {
                            m_editType = DtPreviewEditType.Temp;
                        }
                        else if (DtMessageResult.Cancel.Equals(ret.MessageResult))
                        {
                            resultData.Result = DtResultType.Cancel;
                            return;
                        }
                    }
                }
                // SP5では直前に設定しなおす。
                CDtUserSettings.EditPreviewWindowXmlDocument.OutputBarVisibility = LogicViewModel.Agent.Browser.OutputBarVisibility;
                // プレビュー画面から開いた場合
                CDtIpcResultData ipcResult
                    = LogicViewModel.EditorProcessManager.
                    Edit(m_editType);

                // Fills Result, and whatever else GetResultData sets, from the IPC reply; the
                // branches below depend on it.
                ipcResult.GetResultData(resultData);
                if (resultData.Result == DtResultType.Success)
                {
                    // Ipcにてエラーの場合に通知されるメッセージを作成する。
                    // Save時に競合しValidate実行エラーで中断時のキャビネット検索結果の再取得が実施できない為、
                    // Normalの場合の中でメッセージを表示する
                    if (!string.IsNullOrEmpty(ipcResult.ErrorMessageID))
                    {
                        // Although the result stays Success, a non-empty error message ID is still
                        // shown, with the IPC error code as its argument.
                        LogicViewModel.Agent.Invoke(DispatcherPriority.Normal,
                            new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                            OwnerWindowInfo.OwnerWindow, new object[] {
                                            CDtMessageDataCommon.CreateBrowserMessageData(
                                                null, ipcResult.ErrorMessageID, new object[] { ipcResult.ErrorCode })});
                    }
                }
                else if (resultData.Result == DtResultType.Error)
                {
                    // With no message ID from the IPC side, the generic MG_PRV_0009 message is
                    // used with the error code property "001". Otherwise the IPC message ID and
                    // error code are used.
                    if (string.IsNullOrEmpty(ipcResult.ErrorMessageID))
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            ipcResult.InnerException, "MG_PRV_0009", new object[]{
                                CDtBrowserErrorCodeManager.Instance.GetProperty("001")});
                    }
                    else
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            ipcResult.InnerException, ipcResult.ErrorMessageID, new object[] { ipcResult.ErrorCode });
                    }
                }
                // Browserウィンドウ末設定保存
                CDtUserSettings.SaveEditPreviewWindowSettingFile();

                // The completion handler parses this value as a boolean to decide
                // IsEditPreviewResult.
                resultData.DetailData = ipcResult.DetailData;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Exceptions use the same message as the IPC error path but with the error code
                // property "011".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_PRV_0009", new object[]{
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011")});
            }
            finally
            {
                if (i_e != null)
                {
                    i_e.Result = resultData;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DoPreviewEditWorkEventHandler"), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 編集対象のファイル名を取得する。
        /// </summary>
        /// <returns>編集対象のファイル名</returns>
        private string getTargetFileName()
        {
            // The leaf name is the default. For an IsThereforeLibrary cabinet, the name comes from
            // the bound file item's path instead; for example, a path ending in "docs\a.docx"
            // yields "a.docx".
            string fileName = m_targetViewItemInfo.FileLeafName;

            if (Cabinet != null && Cabinet.IsThereforeLibrary)
            {
                fileName = Path.GetFileName(CDtAutoCheckInUtility.FindFileItemBind(m_targetViewItemInfo.Location).Path);
            }

            return fileName;
        }

        /// <summary>
        /// コマンド実行完了で呼ばれるメソッド
        /// </summary>
        /// <param name="i_sender">イベントセンダ</param>
        /// <param name="i_e">コマンド実行完了時のイベント引数</param>
        protected void CompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CompletedEventHandler"));

                if (i_e == null)
                {
                    i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");
                }

                CDtResultData result = i_e.Result as CDtResultData;

                // An error is shown here, on completion, using the message data prepared by the
                // work handler.
                if (DtResultType.Error.Equals(result.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow,
                        result.ErrorMessageData);
                }
                if (result.DetailData != null)
                {
                    bool isOpen = false;
                    // DetailData is read through ToString: "True" or "true" parses, while a
                    // non-boolean value leaves m_isEditPreviewResult unchanged. A false result
                    // also makes the file list pane visible again.
                    if (Boolean.TryParse(result.DetailData.ToString(), out isOpen))
                    {
                        if (!isOpen)
                        {
                            LogicViewModel.Agent.SetFileListViewPaneVisibility(Visibility.Visible);
                        }
                        m_isEditPreviewResult = isOpen;
                    }
                }
                
            }
            finally
            {
                // Executeに失敗して結果が取得されていない場合、current値を返却する。
                if (m_isEditPreviewResult == null)
                {
                    // Covers a null DetailData, a value that is not a boolean, and an exception
                    // before the parse; in each case the browser's current IsEditPreview status is
                    // used.
                    m_isEditPreviewResult = LogicViewModel.Agent.Browser.Status.IsEditPreview;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CompletedEventHandler"));
            }
        }
        #endregion
    }
}
