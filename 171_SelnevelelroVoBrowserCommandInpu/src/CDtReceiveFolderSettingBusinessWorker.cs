/*
 * Runs the "my folder" command from the input bar as a background job that changes the shared
 * receive folder. The DoWork handler first checks the current shared folder for IWC documents and
 * asks whether its icon may change. It then sets that folder's watch status to invalid and shows
 * the receive-folder dialog through LogicViewModel.Agent. Its finally block sets the watch status
 * back to valid, on the new path if one was chosen. The dialog method records the chosen path in
 * m_newFolderPath, and the handler's finally block reads it afterwards.
 */
using Selnevel.elroVo.Browser.Dialog;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
    using System.Xml.XPath;

    /// <summary>
    /// 入力バーのマイフォルダボタンからコマンド実行する時の処理クラス。
    /// </summary>
    public class CDtReceiveFolderSettingBusinessWorker : CDtSBSettingBusinessWorkerBase
    {
        /// <summary>
        /// ダイアログでの入力値で更新されたフォルダパス
        /// </summary>
        private string m_newFolderPath = string.Empty;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtReceiveFolderSettingBusinessWorker()
        {
            // The handler is attached here, so running this worker always runs
            // doWorkReceiveFolderSettingEventHandler. LogicViewModel must be set before that,
            // because the handler reads it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // バックグラウンド処理を追加。
                DoWork += this.doWorkReceiveFolderSettingEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// バックグラウンド処理イベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        private void doWorkReceiveFolderSettingEventHandler(object sender, DoWorkEventArgs e)
        {
            // The finally block always copies this object to e.Result, so every early return hands
            // the caller whatever value it holds at that moment.
            CDtResultData resultData = new CDtResultData();
            // This flag is true only when watching was switched off here or no folder was set. It
            // decides whether the finally block sets a watch status back to valid.
            bool cancelScanManagementPollingFlag = false;
            // This stays empty when no shared folder is configured. In that case the IWC check and
            // the icon check are skipped, and the dialog opens with an empty path.
            string presentFolderPath = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                resultData.Result = DtResultType.Success;  // デフォルトは成功とする

                // The same lookup is repeated at 71, so both calls read the same configured
                // folder.
                presentFolderPath = CDtHotFolderConstants.GetWorkingFolderHF(CDtHotFolderConstants.ELEMENT_CIRCULAR_HF);

                // 現在の共有フォルダパスが指定されているときだけ、共有フォルダのアイコンを更新できるか判定する。
                if (!string.IsNullOrEmpty(presentFolderPath))
                {
                    #region watchフォルダにIWC文書があるかチェック
                    // Only argument, IO and access errors from listing the folder are caught here.
                    // They are logged and the icon check still runs. Any other exception leaves
                    // the handler.
                    try
                    {
                        // 現在の共有フォルダパスの取得
                        string pathCircularHotFolder = CDtHotFolderConstants.GetWorkingFolderHF(CDtHotFolderConstants.ELEMENT_CIRCULAR_HF);

                        // The restriction XML and the false flag are passed straight to
                        // GetFilesHotFolder. They control which files the list returns.
                        IXPathNavigable navi = CDtAccessRightsConstants.ReadFileNameRestrictXml();

                        //ファイルの一覧取得
                        System.Collections.ArrayList fileArrayList = CDtAccessRightsConstants.GetFilesHotFolder(pathCircularHotFolder, navi, false);

                        // 共有文書のファイルリストが取得できた場合
                        if (fileArrayList != null)
                        {
                            // The first IWC file found stops the scan. One such file is enough to
                            // refuse the change.
                            foreach (string filePath in fileArrayList)
                            {
                                //IWC文書の場合
                                if (CDtBrowserCheckUtility.IsIwc(filePath))
                                {
                                    resultData.Result = DtResultType.Failure;
                                    resultData.ErrorType = DtResultErrorType.Error;
                                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0022", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                                    // Watching has not been switched off yet and the flag is still
                                    // false, so the finally block changes no watch status. The
                                    // caller receives Failure with message MG_HFM_0022.
                                    return;
                                }
                            }
                        }
                    }
                    catch (ArgumentException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.IO.IOException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.UnauthorizedAccessException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    #endregion

                    // The icon check takes the owner window, so it runs through the agent instead
                    // of directly on the worker thread. It replaces resultData completely with the
                    // check's own outcome.
                    Action action = delegate
                    {
                        resultData = CDtHotFolderConstants.CanChangeHotFolderIcon(LogicViewModel.Agent.OwnerWindow, presentFolderPath, DtChangeType.Edit);
                    };
                    LogicViewModel.Agent.Invoke(action);

                    // 終了コードが中断の場合は処理を終了
                    if (DtResultType.Cancel.Equals(resultData.Result))
                    {
                        // Cancel and Failure from the icon check both return here, before any
                        // watch status changes.
                        return;
                    }

                    // 終了コードがNGの場合は処理を終了
                    if (DtResultType.Failure.Equals(resultData.Result))
                    {
                        return;
                    }

                    // 現在の共有フォルダパスのアイコンを共有中アイコンから通常アイコンに変更する。
                    cancelScanManagementPollingFlag = CDtHotFolderConstants.SetStatusWorkingFolderHF(presentFolderPath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                    // If the status could not be set to invalid, the result becomes Cancel. The
                    // flag stays false, so the finally block does not re-enable watching.
                    if (!cancelScanManagementPollingFlag)
                    {
                        // 終了コードを中断にして、処理を終了する。
                        resultData.Result = DtResultType.Cancel;
                        return;
                    }
                }
                else
                {
                    // With no current folder there is nothing to switch off. The flag is still set
                    // so that a folder picked in the dialog is marked valid afterwards.
                    cancelScanManagementPollingFlag = true;
                }
                // ダイアログ表示
                object result =
                        LogicViewModel.Agent.Invoke(
                            DispatcherPriority.Normal,
                            new ReceiveFolderSettingDialogHandler(this.receiveFolderSettingDialogDisplay),
                            presentFolderPath);

                // The dialog method's return value comes back as an object. Anything other than
                // CDtResultData turns into null, and that null is what reaches e.Result.
                resultData = result as CDtResultData;
                if (resultData == null)
                {
                    return;
                }
            }
            finally
            {
                // m_newFolderPath comes first: after an OK dialog the new folder is marked valid.
                // Otherwise the previous folder gets its valid status back. Example: with a
                // current path and a cancelled dialog, the current path is marked valid again.
                if (cancelScanManagementPollingFlag)
                {
                    if (!string.IsNullOrEmpty(m_newFolderPath))
                    {
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(m_newFolderPath, CDtHotFolderConstants.VALID_WATCH_STATUS);
                    }
                    else if (!string.IsNullOrEmpty(presentFolderPath))
                    {
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(presentFolderPath, CDtHotFolderConstants.VALID_WATCH_STATUS);
                    }
                }

                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 共有フォルダ設定ダイアログを表示する。
        /// 全体ダイアログから起動されていることを想定している。
        /// </summary>
        /// <param name="i_presentFolderPath">現在設定されている共有フォルダパス</param>
        /// <returns>ダイアログの終了コード</returns>
        private CDtResultData receiveFolderSettingDialogDisplay(string i_presentFolderPath)
        {
            CDtResultData result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                result = new CDtResultData();
                result.Result = DtResultType.Cancel;  // デフォルトはキャンセル扱いとする

                // The dialog receives the current path and the logic view model as its argument
                // array, in that order.
                CDtDialogData dialogData = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, null, null, new object[] { i_presentFolderPath, LogicViewModel });
                CDtReceiveFolderSettingDialog dialog = CDtDialogHelper.
                                                                CreateDialogBaseInstance(
                                                                    typeof(CDtReceiveFolderSettingDialog),
                                                                    dialogData) as CDtReceiveFolderSettingDialog;
                // This call blocks until the dialog closes. It runs on the thread that the agent's
                // Invoke uses.
                dialog.ShowDialog();

                // 共有フォルダ設定ダイアログの終了コードがOKの場合は、新しいフォルダパスを保持する。
                if (dialog.DialogResult == true)
                {
                    result.Result = DtResultType.Success;
                    // m_newFolderPath is written only on OK, so a cancelled dialog keeps any value
                    // it already had. The handler's finally block reads this field.
                    m_newFolderPath = dialog.NewFolderPath;
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region デリゲート
        
        /// <summary>
        /// <see cref="receiveFolderSettingDialogDisplay"/>メソッドのデリゲート。
        /// </summary>
        /// <param name="i_presentFolderPath">現在設定されている共有フォルダパス</param>
        /// <returns>ダイアログの終了コード</returns>
        private delegate CDtResultData ReceiveFolderSettingDialogHandler(string i_presentFolderPath);

        #endregion
    }
}
