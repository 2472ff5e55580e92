/*
 * Serves as the view model for a fax output icon. It checks whether dropped items may be faxed,
 * then takes one of three paths. Items already faxed are resent: the file is locked, a preset
 * settings dialog is shown, and the send runs on a BackgroundWorker. For binder send types, files
 * or folders are gathered, ordered in an import dialog, written to an XML file and passed to a fax
 * or preview call. For the Application type, file paths are printed by a print worker. During a
 * send, the fields m_sendDialog and m_targetFileInfoXmlPath are set, and shutdownFaxFiles or
 * Cancel release them. Long waits pump the UI with DoEvents loops that stop once the icon is
 * closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.JobManager.Send;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.Fax
{
    /// <summary>
    /// ファクス出力アイコンの ViewModel クラスです。
    /// </summary>
    internal class CDtOutputFaxIconViewModel : CDtOutputDeviceIconViewModel<CDtOutputFaxIconInfo>
    {
        /// <summary>
        /// 宛先リストのツールチップに表示する最大宛先数です。
        /// </summary>
        private const int MAX_NUMBER_DISPLAY_TOOL_TIP_FAX_ADDRESS_LIST = 5;

        /// <summary>
        /// デバイス名です。
        /// </summary>
        private string m_deviceTitle = string.Empty;

        /// <summary>
        /// 取込形式名です。
        /// </summary>
        private string m_specifiedFaxSendTypeTitle = string.Empty;

        /// <summary>
        /// 全ファイルをバインド名です。
        /// </summary>
        private string m_collectivelyBinderTitle = string.Empty;

        /// <summary>
        /// 全ファイルをバインド名(確認あり)です。
        /// </summary>
        private string m_collectivelyBinderDisplayTitle = string.Empty;

        /// <summary>
        /// 各ファイルをバインド名です。
        /// </summary>
        private string m_individuallyBinderTitle = string.Empty;

        /// <summary>
        /// アプリケーション名です。
        /// </summary>
        private string m_applicationTitle = string.Empty;

        /// <summary>
        /// 標準ファクス送信先の件数を表すタイトルです。
        /// </summary>
        private readonly string m_defaultFaxAddressCountTitle = string.Empty;

        /// <summary>
        /// 表示できる宛先数を超えた場合のラベルです。
        /// </summary>
        private readonly string m_overDisplayFaxAddressCountTitle = string.Empty;

        /// <summary>
        /// 出力ロジック経由のViewModelです。
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// リソースオブジェクトの取込み用の中間ファイル(XmlFile)のパスです。
        /// </summary>
        private string m_targetFileInfoXmlPath;

        /// <summary>
        /// ファクス送信設定ダイアログです。
        /// </summary>
        private CDtFaxSendSetDialog m_sendDialog;

        /// <summary>
        /// 印刷処理ワーカです。
        /// </summary>
        private CDtOutputPrintProcessWorker m_applicationFaxWorker;

        /// <summary>
        /// 再送時の例外オブジェクトです。
        /// </summary>
        private CDtOutputBarException m_resendException;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicVM">出力ロジック経由のViewModelです。</param>
        /// <param name="i_iconInfo">ファクス出力アイコン情報です。</param>
        public CDtOutputFaxIconViewModel(CDtLogicViewModel i_logicVM, CDtOutputFaxIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            // Kept for the whole lifetime of the icon. Every path uses it for the owner window,
            // the icon helper's background workers and the PrintExecuteStarted flag, which is
            // raised while a send is running.
            this.m_logicVM = i_logicVM;

            // All labels are read once here from the localized data. ToolTipContents and
            // Description then reuse them without reading them again.
            CDtOutputBarLocalizeData localizeData = CDtOutputBarLocalizeData.GetInstance();
            this.m_deviceTitle = localizeData.GetProperty("GL_OTB_0004_0001");
            this.m_specifiedFaxSendTypeTitle = localizeData.GetProperty("GL_OTB_0004_0006");
            this.m_collectivelyBinderTitle = localizeData.GetProperty("GL_OTB_0004_0002");
            this.m_collectivelyBinderDisplayTitle = localizeData.GetProperty("GL_OTB_0004_0003");
            this.m_individuallyBinderTitle = localizeData.GetProperty("GL_OTB_0004_0004");
            this.m_applicationTitle = localizeData.GetProperty("GL_OTB_0004_0005");
            // The two readonly titles can only be set in this constructor.
            // m_defaultFaxAddressCountTitle is later used as a composite format string that
            // receives the number of default addresses.
            this.m_defaultFaxAddressCountTitle = localizeData.GetProperty("GL_OTB_0004_0007");
            this.m_overDisplayFaxAddressCountTitle = localizeData.GetProperty("GL_OTB_0004_0008");
        }

        /// <summary>
        /// バインダーファクス送信プロセスの終了時の処理を行います。
        /// </summary>
        /// <param name="sender">終了したプロセスです。</param>
        /// <param name="e">イベント引数です。</param>
        private void binderFaxProcessExitedHandler(object sender, EventArgs e)
        {
            // Handles the Exited event of the process that executeBinderFax passes to
            // CDtOutputFaxManager.Fax. When the sender is not a Process, the exit code is logged
            // as -1.
            try
            {
                Process process = sender as Process;
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "BinderEditorResult = {0}", (process != null) ? process.ExitCode : -1);

                // The helper argument is null, so only the intermediate XML file is deleted and
                // the import helper is left as it is. Because the dialog field is cleared, the
                // wait loop in executeBinderFax ends.
                this.shutdownFaxFiles(process, null);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// デバイス名を取得します。
        /// </summary>
        protected override string DeviceName
        {
            // The same fax name is checked against the installed printers in Execute and is used
            // as the device for every send and preview.
            get { return this.IconInfo.FaxName; }
        }

        /// <summary>
        /// デバイスの状態表示を有効にするかどうかを取得します。
        /// </summary>
        protected override bool EnableDeviceStatus
        {
            // Status display is always off for fax icons.
            get { return false; }
        }

        /// <summary>
        /// 右ドロップが有効かどうかを取得します。
        /// </summary>
        public override bool EnabledRightDrop
        {
            get
            {
                // Returns true only for the binder send types. A null IconInfo or the Application
                // type gives false.
                CDtOutputFaxIconInfo iconInfo = this.IconInfo;
                if (iconInfo != null)
                {
                    if (!iconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Shuts down and releases the settings dialog, and does nothing when no dialog exists. An
        /// editor exit code of 1 calls ShutDown(false); any other exit code, or no process at all
        /// (from Cancel and the error paths), calls ShutDown(true). The XML file is then deleted,
        /// and the finally block always disposes the dialog and clears the field.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand,
                   Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void shutdownFaxFiles(Process i_binderProcess, IDtDataImportHelper i_helper)
        {
            if (this.m_sendDialog != null)
            {
                try
                {
                    if (i_binderProcess != null)
                    {
                        // エディタからの戻り値をチェックする
                        if (i_binderProcess.ExitCode == 1)
                        {
                            // 編集結果：ファイル編集正常終了
                            this.m_sendDialog.ShutDown(false);
                        }
                        else
                        {
                            // 編集結果：上記以外
                            this.m_sendDialog.ShutDown(true);
                        }
                    }
                    else
                    {
                        this.m_sendDialog.ShutDown(true);
                    }

                    // Runs only after ShutDown returns normally. The dialog itself is released in
                    // the finally block either way.
                    this.deleteFileInfoXml(i_helper);
                }
                finally
                {
                    this.m_sendDialog.Dispose();
                    // The DoEvents loop in executeBinderFax waits for exactly this field to become
                    // null, so clearing it here is what lets that loop end.
                    this.m_sendDialog = null;
                }
            }
        }

        /// <summary>
        /// このオブジェクトを破棄します。
        /// </summary>
        public override void Cancel()
        {
            try
            {
                // Cleans up in a fixed order: the print worker first, then the fax dialog and XML
                // file, and finally the base class.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ワーカーが動作中の場合は中断する
                if (this.m_applicationFaxWorker != null)
                {
                    if (this.m_applicationFaxWorker.IsBusy)
                    {
                        // CancelAsync only requests a stop. The worker is disposed and the field
                        // cleared straight away, and the loop in Execute checks the field for null
                        // so that it stops waiting.
                        this.m_applicationFaxWorker.CancelAsync();
                    }

                    this.m_applicationFaxWorker.Dispose();
                    this.m_applicationFaxWorker = null;
                }

                // Passing no process and no helper shuts the dialog down with true and deletes the
                // XML file, but leaves any import helper untouched.
                this.shutdownFaxFiles(null, null);

                base.Cancel();
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught and logged here; other exceptions
                // propagate to the caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Deletes the intermediate XML file and then clears the import helper. The finally block
        /// clears the path even when the delete fails, so a second call never tries the same file
        /// again. If DeleteFile throws, the method returns early and the helper is not cleared.
        /// </summary>
        private void deleteFileInfoXml(IDtDataImportHelper i_helper)
        {
            if (this.m_targetFileInfoXmlPath != null)
            {
                try
                {
                    CDtOutputBarCommon.DeleteFile(this.m_targetFileInfoXmlPath);
                }
                catch (CDtOutputBarException)
                {
                    return;
                }
                finally
                {
                    this.m_targetFileInfoXmlPath = null;
                }
            }

            if (i_helper != null)
            {
                // Helper is null when called from Cancel or from the exit handler, so only the
                // file is removed in those cases.
                i_helper.Clear();
            }
        }

        /// <summary>
        /// ファイルの取得に失敗した場合、400代の例外を発行します。
        /// </summary>
        /// <param name="i_resultData"></param>
        private static void throwFileGetFailedException(CDtResultData i_resultData)
        {
            // Never returns normally; callers rely on this to stop. A CIwException in DetailData
            // is wrapped with its own error code, using the result's message data when
            // ErrorMessage is non-empty and MG_OTB_0030 otherwise. Message data without such an
            // exception is thrown as it is.
            if (i_resultData != null)
            {
                if (i_resultData.DetailData is CIwException)
                {
                    CIwException exResult = i_resultData.DetailData as CIwException;
                    string errorCode = CDtOutputBarException.GetErrorCode(exResult);
                    CDtMessageData errorMessage;
                    // The choice is made on the plain ErrorMessage string, but the value passed on
                    // is ErrorMessageData.
                    if (string.IsNullOrEmpty(i_resultData.ErrorMessage))
                    {
                        errorMessage = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode);
                    }
                    else
                    {
                        errorMessage = i_resultData.ErrorMessageData;
                    }
                    throw new CDtOutputBarException(errorMessage, exResult, errorCode);
                }
                else if (i_resultData.ErrorMessageData != null)
                {
                    throw new CDtOutputBarException(i_resultData.ErrorMessageData);
                }
            }

            // Reached for a null result, or for one that carries neither a CIwException nor
            // message data (a success result included). The generic code "004" is used in that
            // case.
            string code = CDtOutputBarException.GetErrorCode("004");
            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", code), code);
        }

        /// <summary>
        /// このオブジェクトが指定した条件を満たすかどうか調べます。
        /// </summary>
        /// <param name="i_targetItems">対象のアイテムリストです。</param>
        /// <returns>指定した条件を満たすかどうか返します。</returns>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            // Availability check without the before-execute flag, so it only returns true or false
            // and never throws.
            return this.CanExecute(i_targetItems, false);
        }

        /// <summary>
        /// 指定した条件を満たしているかどうか確認します
        /// </summary>
        /// <param name="i_targetItems">対象のアイテムリストです。</param>
        /// <param name="i_isBeforeExecute">実行前フラグです。</param>
        /// <returns>指定した条件を満たすと true 、満たしていない場合は false </returns>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems, bool i_isBeforeExecute)
        {
            // An empty or null selection throws error "009" just before execution; otherwise it
            // simply returns false.
            if (i_targetItems == null || i_targetItems.Count == 0)
            {
                if (i_isBeforeExecute)
                {
                    string errCode = CDtOutputBarException.GetErrorCode("009");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0119", errCode), errCode);
                }
                return false;
            }

            if (i_isBeforeExecute)
            {
                // The edit-preview page check runs only just before execution, not while the icon
                // only tests whether it can accept a drop.
                if (this.m_logicVM.Agent.Browser.Status.IsEditPreview)
                {
                    if (!CDtOutputIconHelper.CheckIsSelectPagesInEditor(m_logicVM))
                    {
                        string errCode = CDtOutputBarException.GetErrorCode("011");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0176", errCode), errCode);
                    }
                }
            }

            // Fax items may only be resent one at a time. For example, a selection of two fax
            // items returns false even before execution, without any error message.
            if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
            {
                if (i_targetItems.Count != 1)
                {
                    return false;
                }
            }
            else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
            {
                // The Application type needs items that can be printed. As with fax items, a
                // mismatch returns false without throwing, even when the check runs before
                // execution.
                if (!CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
                {
                    return false;
                }
            }
            else
            {
                // Binder types accept only files and folders; other items give error "010" just
                // before execution.
                if (!CDtOutputBarCheckCommon.IsFileFolerItemList(i_targetItems))
                {
                    if (i_isBeforeExecute)
                    {
                        string errCode = CDtOutputBarException.GetErrorCode("010");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0120", errCode), errCode);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// このオブジェクトに関連づけられている出力デバイスでの出力処理を実行します。
        /// </summary>
        /// <param name="i_targetItems">対象のアイテムリストです。</param>
        /// <param name="i_isForceSort">トレイ個別排出フラグ</param>
        [SecurityPermission(SecurityAction.Demand,
                   Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal void Execute(IList<IDtViewItemInfo> i_targetItems, bool i_isForceSort, bool i_isPage)
        {
            try
            {
                // A null list returns at once. The finally block still writes the end log, even
                // though no start log was written.
                if (i_targetItems == null)
                {
                    return;
                }

                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetItems.Count, i_isForceSort, i_isPage);

                // The fax name must exist among the installed printers, or error "002" is thrown
                // before anything else happens.
                if (!CDtOutputBarCheckCommon.IsContainsInstalledPrinters(this.IconInfo.FaxName))
                {
                    string code2 = CDtOutputBarException.GetErrorCode("002");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0027", code2), code2);
                }

                if (CDtOutputBarCheckCommon.IsFaxItemList(i_targetItems))
                {
                    // Fax items are resent only after their status passes the check (error "902"
                    // otherwise). A false result from CheckBeforeResend ends the call silently;
                    // its second argument is true unless the icon is a menu-resend icon.
                    if (!CDtOutputBarCheckCommon.CheckFaxItemStatus(i_targetItems))
                    {
                        string code2 = CDtOutputBarException.GetErrorCode("902");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FHL_0022", code2), code2);
                    }

                    if (!CDtOutputBarCheckCommon.CheckBeforeResend(this.IconInfo.FaxName, this.IconInfo.IsMenuResend == false, this.m_logicVM.Agent.OwnerWindow))
                    {
                        return;
                    }

                    this.executeResendFax(i_targetItems);
                    return;
                }

                // Every binder send type leaves here for executeFaxWithBinder. Only the
                // Application type goes on to the print worker below.
                if (!this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
                {
                    this.executeFaxWithBinder(i_targetItems, i_isForceSort, i_isPage);
                    return;
                }

                CDtOutputBarCheckCommon.CheckBinderFax(i_targetItems, this.m_logicVM.Agent.OwnerWindow);

                try
                {
                    // Starts collecting the file paths in the background. The wait for it comes
                    // later, inside the block that raises PrintExecuteStarted.
                    this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(i_targetItems, true, i_isPage);
                }
                catch (CDtOutputBarException ex)
                {
                    // Unlike the later handlers, this one always overwrites the error code and
                    // sets the message to MG_OTB_0030.
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);

                    throw;
                }

                try
                {
                    // Raised for the whole wait and print phase. The finally block lowers it
                    // whether the phase ends normally or by an exception.
                    this.m_logicVM.PrintExecuteStarted = true;
                    try
                    {
                        this.m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);
                    }
                    catch (CDtOutputBarException ex)
                    {
                        ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                        ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);

                        throw;
                    }

                    IList<string> filePathList = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();

                    if (filePathList != null)
                    {
                        try
                        {
                            // An empty dictionary shows warning "008" and printing still goes
                            // ahead. A null dictionary shows nothing and is passed to the worker
                            // as null.
                            IDictionary<string, string> replyNumberData = this.m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData(i_targetItems);
                            if (replyNumberData != null && replyNumberData.Count == 0)
                            {
                                string errCode = CDtOutputBarException.GetErrorCode("008");
                                CDtMessageData msgData = CDtOutputBarException.GetErrorMessage("MG_OTB_0083", errCode);
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicVM.Agent.OwnerWindow, msgData);
                            }

                            // The worker receives the path list first and the original items
                            // second.
                            object[] enqArgs = new object[2] { filePathList, i_targetItems };

                            this.m_applicationFaxWorker = new CDtOutputPrintProcessWorker(this.IconInfo.FaxName);
                            this.m_applicationFaxWorker.OwnerWindow = this.m_logicVM.Agent.OwnerWindow;
                            this.m_applicationFaxWorker.IsOutputMessageBetweenPrint = true;
                            this.m_applicationFaxWorker.OutputMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0076");
                            // The numeric interval setting is multiplied by 1000; for example, 30
                            // becomes 30000. The checked context raises OverflowException if the
                            // product does not fit in an int, and neither catch below handles that
                            // exception.
                            this.m_applicationFaxWorker.OutputMessageInterval = checked(CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.FaxMessageInterval) * 1000);
                            this.m_applicationFaxWorker.SetReplyNumberData(replyNumberData);
                            this.m_applicationFaxWorker.RunWorkerAsync(enqArgs);

                            // ワーカーが動作中の場合はイベント処理を実行する
                            while (this.m_applicationFaxWorker != null && this.m_applicationFaxWorker.IsBusy)
                            {
                                CDtOutputBarCommon.DoEvents();
                                if (base.IsClosed)
                                {
                                    break;
                                }
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // An InvalidOperationException, which BackgroundWorker raises when
                            // RunWorkerAsync is called on a busy worker, is rethrown as error
                            // "005".
                            string code14 = CDtOutputBarException.GetErrorCode("005");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0031", code14), ex, code14);
                        }
                        catch (CDtOutputBarException ex)
                        {
                            // An existing error code is kept. Only exceptions without one get a
                            // code and the MG_OTB_0031 message.
                            if (string.IsNullOrEmpty(ex.ErrorCode))
                            {
                                ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                                ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                            }

                            throw;
                        }

                        // An error that the worker recorded during printing is rethrown here. If
                        // Cancel already cleared the worker, this check is skipped.
                        if (this.m_applicationFaxWorker != null && this.m_applicationFaxWorker.PrintException != null)
                        {
                            throw this.m_applicationFaxWorker.PrintException;
                        }
                    }
                    else if (this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult != null
                             && this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)
                    {
                        // A null path list with a failed result becomes an exception. A null list
                        // with no failure ends without printing and without any message.
                        CDtOutputFaxIconViewModel.throwFileGetFailedException(
                            this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult);
                    }
                }
                finally
                {
                    this.m_logicVM.PrintExecuteStarted = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Runs the binder send types. IndividuallyBinder sends each selected item as its own job;
        /// the collective types send all items as one job. Every step returns early once the user
        /// cancels the sort dialog or the settings dialog. One import helper is shared by all jobs.
        /// </summary>
        private void executeFaxWithBinder(IList<IDtViewItemInfo> i_faxItems, bool i_isForceSort, bool i_isPage)
        {
            string libraryPath = string.Empty;
            IList<CDtItem> allFaxItemList = null;
            IList<IDtViewItemInfo> allFaxItemInfoList = null;

            CDtImportDataList importDataList = null;
            IDtDataImportHelper importHelper = CDtDataImportHelperCreator.Instance.Create();
            // The caption comes from the application resource and can be null when that resource
            // is missing.
            importHelper.Caption = System.Windows.Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;

            if (IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.IndividuallyBinder))
            {
                IList<IDtViewItemInfo> faxItems = null;
                // A single item is used as it is. Several items are copied to an array and sorted
                // with CDtDisplayNameComparer, so the caller's list is never reordered.
                if (i_faxItems.Count == 1)
                {
                    faxItems = i_faxItems;
                }
                else
                {
                    IDtViewItemInfo[] faxItemInfoArray = new IDtViewItemInfo[i_faxItems.Count];
                    i_faxItems.CopyTo(faxItemInfoArray, 0);
                    Array.Sort(faxItemInfoArray, new CDtDisplayNameComparer());
                    faxItems = new List<IDtViewItemInfo>(faxItemInfoArray);
                }

                IList<IDtViewItemInfo> itemInfoList = new List<IDtViewItemInfo>();
                foreach (IDtViewItemInfo item in faxItems)
                {
                    // The outputs are reset for each item, so one item's library path or lists
                    // cannot carry over to the next.
                    libraryPath = string.Empty;
                    allFaxItemList = null;
                    allFaxItemInfoList = null;
                    itemInfoList.Clear();

                    itemInfoList.Add(item);
                    this.getAllFaxItemList(itemInfoList, ref libraryPath, ref allFaxItemList, ref allFaxItemInfoList, i_isPage);
                    CDtOutputBarCheckCommon.CheckBinderFax(allFaxItemInfoList, this.m_logicVM.Agent.OwnerWindow);

                    // True only for exactly one entry that is a file. A single folder counts as
                    // not one file, so it always gets the sort dialog.
                    bool isOneFile = (allFaxItemInfoList.Count == 1 && allFaxItemInfoList[0].ViewItemType == DtFileType.File);

                    importDataList = null;
                    importDataList = this.getImportDataList(
                        allFaxItemList, allFaxItemInfoList,
                        importHelper, libraryPath,
                        i_isForceSort, isOneFile, i_isPage);

                    // Cancelling the sort dialog for one item also skips every item after it.
                    if (importDataList == null)
                    {
                        // ユーザーが「キャンセル」ボタンをクリックした場合
                        return;
                    }

                    // True means the user cancelled the settings dialog, which also stops the
                    // remaining items. False moves on to the next item.
                    if (this.executeBinderFax(importHelper, importDataList, allFaxItemInfoList, i_isPage))
                    {
                        // ユーザーから処理のキャンセルがあった場合
                        return;
                    }
                }
            }
            else
            {
                this.getAllFaxItemList(i_faxItems, ref libraryPath, ref allFaxItemList, ref allFaxItemInfoList, i_isPage);
                CDtOutputBarCheckCommon.CheckBinderFax(allFaxItemInfoList, this.m_logicVM.Agent.OwnerWindow);

                bool isOneFile = (allFaxItemInfoList.Count == 1 && allFaxItemInfoList[0].ViewItemType == DtFileType.File);

                importDataList = this.getImportDataList(
                    allFaxItemList, allFaxItemInfoList,
                    importHelper, libraryPath,
                    i_isForceSort, isOneFile, i_isPage);

                if (importDataList == null)
                {
                    // ユーザーが「キャンセル」ボタンをクリックした場合
                    return;
                }

                // CollectivelyBinderDisplay opens a preview through executeBinder.
                // CollectivelyBinder shows the settings dialog and sends the fax.
                if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinderDisplay))
                {
                    this.executeBinder(importHelper, importDataList, allFaxItemInfoList, i_isPage);
                }
                else
                {
                    this.executeBinderFax(importHelper, importDataList, allFaxItemInfoList, i_isPage);
                }
            }
        }

        /// <summary>
        /// Fills the ref outputs from the selected-item worker. DetailData is either a 3-element
        /// array (library path, item list, info list) or a 1-element array (info list only, with
        /// the item list left null). A failed result throws. For an empty or null input, the method
        /// returns with the ref arguments unchanged.
        /// </summary>
        private void getAllFaxItemList(IList<IDtViewItemInfo> i_faxItems, ref string o_libraryPath, ref IList<CDtItem> o_allFaxItemList, ref IList<IDtViewItemInfo> o_allFaxItemInfoList, bool i_isPage)
        {
            if (i_faxItems == null || i_faxItems.Count == 0)
            {
                return;
            }

            CDtResultData getItemResult = this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedItemWorkerSync(i_faxItems);

            // A success whose DetailData is not an object array, or has another length, also
            // leaves the outputs unchanged.
            if (getItemResult != null && getItemResult.Result == DtResultType.Success)
            {
                object[] args = getItemResult.DetailData as object[];
                if (args != null)
                {
                    if (args.Length == 3)
                    {
                        o_libraryPath = args[0] as string;
                        o_allFaxItemList = args[1] as IList<CDtItem>;
                        o_allFaxItemInfoList = args[2] as IList<IDtViewItemInfo>;
                    }
                    else if (args.Length == 1)
                    {
                        o_allFaxItemInfoList = args[0] as IList<IDtViewItemInfo>;
                    }
                }
            }
            else
            {
                CDtOutputFaxIconViewModel.throwFileGetFailedException(getItemResult);
            }

            // Without item objects, or in page mode, the path worker is run and awaited here.
            // getImportDataList then reads its paths through GetSelectedFilePathsFromWorker.
            if (o_allFaxItemList == null || i_isPage)
            {
                try
                {
                    this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(o_allFaxItemInfoList, false, i_isPage);
                    this.m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);
                }
                catch (CDtOutputBarException ex)
                {
                    // Overwrites the code and message unconditionally, using MG_OTB_0030.
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);

                    throw;
                }
                finally
                {
                    // Runs even while the catch above is rethrowing. By C# rules, an exception
                    // thrown in this finally replaces the one already propagating.
                    if (this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult != null
                        && this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)
                    {
                        CDtOutputFaxIconViewModel.throwFileGetFailedException(
                            this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ordered import data, or null when the user cancels. Several entries or a
        /// forced sort always open the sort dialog as a modeless window. For a single file without
        /// forced sorting, the dialog result is checked only when an MSG file makes the call
        /// modeless.
        /// </summary>
        private CDtImportDataList getImportDataList(
            IList<CDtItem> i_allFaxItemList, IList<IDtViewItemInfo> i_allFaxItemInfoList,
            IDtDataImportHelper i_importHelper, string i_libraryPath,
            bool i_isForceSort, bool i_isOneFile, bool i_isPage)
        {
            CDtImportDataList importDataList = null;
            if (i_isOneFile == false || i_isForceSort == true)
            {
                try
                {
                    // The flag is raised only while the sort dialog is open, and the finally block
                    // lowers it again.
                    this.m_logicVM.PrintExecuteStarted = true;
                    CDtSortResult result = null;
                    i_importHelper.IsModalWindow = false; // ファクス送信設定ダイアログがモーダルウィンドウなのでモードレスウィンドウで表示する必要がある
                    // Item objects, which carry the library path, are used only outside page mode
                    // and only when there is at least one info entry.
                    if (i_allFaxItemList != null && !i_isPage && i_allFaxItemInfoList != null && i_allFaxItemInfoList.Count > 0)
                    {
                        string selectAddress = string.Empty;
                        // The default library folder comes from the first entry. Search results
                        // use the parent node of the search view, other non-fax lists use the
                        // current browser address, and fax lists keep the empty string.
                        if (i_allFaxItemInfoList[0].IsSearchResult)
                        {
                            selectAddress = this.m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search).Status.FileListData.ParentNode.ViewItem.Address;
                        }
                        else if(!CDtOutputBarCheckCommon.IsFaxItemList(i_allFaxItemInfoList))
                        {
                            selectAddress = this.m_logicVM.Agent.Browser.Status.CurrentAddress;
                        }
                        i_importHelper.SelectedLibraryDirectoryForFile = selectAddress;
                        i_importHelper.SelectedLibraryDirectoryForFolder = selectAddress;
                        // Outside page mode, item objects with the library path are preferred;
                        // otherwise the path worker's list is used.
                        result = i_importHelper.SortImportData(i_allFaxItemList, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true, i_libraryPath);
                    }
                    else
                    {
                        // Uses the paths collected by the worker that getAllFaxItemList ran and
                        // waited for.
                        IList<string> filePathList = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                        result = i_importHelper.SortImportData(filePathList, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true);
                    }


                    // Only OK gives a list. Any other dialog result returns null, and callers
                    // treat that as cancellation.
                    if (result.DialogResult == DtSortDialogResult.OK)
                    {
                        // ユーザーが「OK」ボタンをクリックした場合
                        importDataList = result.SortDataList;
                    }
                    else
                    {
                        // ユーザーが「キャンセル」ボタンをクリックした場合
                        return null;
                    }
                }
                finally
                {
                    this.m_logicVM.PrintExecuteStarted = false;
                }
            }
            else
            {
                // Single-file path without forced sorting. The sort call gets exitModalFlg as its
                // fourth argument instead of the fixed true used in the branch above.
                CDtSortResult result = null;
                // MSG判定
                bool exitModalFlg = false;
                // ファイルソート
                if (i_allFaxItemList != null && !i_isPage)
                {
                    // One MSG file is enough to switch to modeless display. The flag stays true
                    // once it is set, even for the entries after it.
                    foreach (CDtItem item in i_allFaxItemList)
                    {
                        if (CDtBrowserCheckUtility.IsMsg(item.FileLeafName))
                        {
                            i_importHelper.IsModalWindow = false;
                            exitModalFlg = true;
                        }
                    }
                    result = i_importHelper.SortImportData(i_allFaxItemList, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), exitModalFlg, i_libraryPath);
                }
                else
                {
                    IList<string> filePathList = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                    foreach (string filePath in filePathList)
                    {
                        if (CDtBrowserCheckUtility.IsMsg(filePath))
                        {
                            i_importHelper.IsModalWindow = false;
                            exitModalFlg = true;
                        }
                    }
                    result = i_importHelper.SortImportData(filePathList, this.m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), exitModalFlg);
                }

                // The OK/cancel result matters only when an MSG file forced the dialog. Otherwise
                // SortDataList is taken as it is.
                if (exitModalFlg)
                {
                    if (result.DialogResult == DtSortDialogResult.OK)
                    {
                        // ユーザーが「OK」ボタンをクリックした場合
                        importDataList = result.SortDataList;
                    }
                    else
                    {
                        // ユーザーが「キャンセル」ボタンをクリックした場合
                        return null;
                    }
                }
                else
                {
                    importDataList = result.SortDataList;
                }
            }

            return importDataList;
        }


        /// <summary>
        /// Preview path for CollectivelyBinderDisplay. It writes up to three files (the default
        /// address XML, the reply-number XML and the import-data XML) and hands their paths to
        /// CDtOutputFaxManager.FaxPreview. On an import or output error, the XML file is deleted
        /// before the exception is rethrown.
        /// </summary>
        private void executeBinder(
            IDtDataImportHelper i_importHelper, CDtImportDataList i_sortDataList, IList<IDtViewItemInfo> i_allFaxItemInfoList, bool i_isPage)
        {
            try
            {
                string replyNumberDataFilePath = null;

                // In page mode the reply numbers come from the icon helper; otherwise they come
                // from the table built by the sort dialog.
                IDictionary<string, string> replyNumberData = i_isPage ? this.m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData(i_allFaxItemInfoList) : i_sortDataList.ReplyNumberTable;
                // The lifted comparison is false when the list is null, so default addresses apply
                // only when the option is on and at least one address exists.
                bool isUseDefaultFaxAddress = IconInfo.UseDefaultFaxAddress && IconInfo.DefaultFaxAddressList?.Count > 0;
                if (isUseDefaultFaxAddress)
                {
                    // The non-short-circuit operator means getIsDocumentNameMatching always runs,
                    // briefly opening a dialog even when reply numbers already decided the result.
                    bool isDisplayMessage = replyNumberData?.Count > 0 | getIsDocumentNameMatching();
                    if (isDisplayMessage)
                    {
                        // 標準ファクス送信先が設定されているかつ印刷管理表に相手先番号の記載がある場合には警告を表示する
                        CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0192");
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicVM.Agent.OwnerWindow, msgData);
                    }
                    // 帳票IDリストを使用しないため、ここでnullにしておく
                    replyNumberData = null;
                }
                string defaultAddressFilePath = string.Empty;
                if (isUseDefaultFaxAddress)
                {
                    // Written to the output temp folder and passed to FaxPreview as its own
                    // argument.
                    defaultAddressFilePath = createDefaultFaxAddressFile(IconInfo.DefaultFaxAddressList, CDtOutputBarCommon.GetOutputTempFolderPath());
                }

                if (replyNumberData != null)
                {
                    // A non-empty table becomes an XML file. If creating it fails, the exception
                    // is swallowed, the path stays null and the preview still opens without it.
                    if (replyNumberData.Count > 0)
                    {
                        try
                        {
                            replyNumberDataFilePath = CDtOutputBarCommon.CreateFaxAddressXmlFile(replyNumberData, CDtOutputBarCommon.GetOutputTempFolderPath());
                        }
                        catch (CDtOutputBarException)
                        {
                        }
                    }
                    else
                    {
                        // An empty table shows warning "006" and the preview still goes ahead.
                        string code0 = CDtOutputBarException.GetErrorCode("006");
                        CDtMessageData msgData = CDtOutputBarException.GetErrorMessage("MG_OTB_0083", code0 /* エラーコード */);

                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicVM.Agent.OwnerWindow, msgData);
                    }
                }

                // Kept in the field so that deleteFileInfoXml can remove it later, both here on
                // failure and in later cleanup.
                this.m_targetFileInfoXmlPath = i_importHelper.WriteImportDataXml(i_sortDataList);

                // When FaxPreview returns false, the XML file is deleted and the helper cleared.
                // On success the file is kept and its path stays in m_targetFileInfoXmlPath.
                if (!CDtOutputFaxManager.FaxPreview(this.IconInfo.FaxName, this.m_targetFileInfoXmlPath, defaultAddressFilePath, replyNumberDataFilePath, this.m_logicVM.EditorProcessManager, this))
                {
                    this.deleteFileInfoXml(i_importHelper);
                }
            }
            catch (CDtDataImportException ex)
            {
                this.deleteFileInfoXml(i_importHelper);

                // Data-import failures are rethrown as output bar exceptions with message
                // MG_OTB_0030 and the import exception as the inner exception.
                string errCode = CDtOutputBarException.GetErrorCode(ex);
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode), ex, errCode);
            }
            catch (CDtOutputBarException ex)
            {
                this.deleteFileInfoXml(i_importHelper);

                // An existing error code is kept; otherwise the code and the MG_OTB_0031 message
                // are filled in.
                if (string.IsNullOrEmpty(ex.ErrorCode))
                {
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                }

                throw;
            }
        }

        /// <summary>
        /// Creates a settings dialog for the fax name only to read its document-name-matching flag.
        /// The dialog is closed at once and disposed by the using block.
        /// </summary>
        private bool getIsDocumentNameMatching()
        {
            bool isDocumentNameMatching = false;
            using (CDtFaxSendSetDialog dlg = new CDtFaxSendSetDialog(IconInfo.FaxName))
            {
                isDocumentNameMatching = dlg.IsDocumentNameMatching;
                dlg.Close();
            }

            return isDocumentNameMatching;
        }

        /// <summary>
        /// Writes the default addresses to a new XML file in the given folder, which is created
        /// first. The name is "DFA", a 17-digit timestamp down to milliseconds in the invariant
        /// culture, then ".XML". Any SystemException is logged and rethrown with a module id taken
        /// from this namespace and return code "101"; other exceptions pass through unchanged.
        /// </summary>
        private static string createDefaultFaxAddressFile(IEnumerable<CDtFaxAddress> i_addressList, string i_folderPath)
        {
            string defaultAddressFilePath = string.Empty;

            try
            {
                CDtOutputBarCommon.CreateFolder(i_folderPath);

                string fileName = "DFA" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + ".XML";
                defaultAddressFilePath = Path.Combine(i_folderPath, fileName);
                CDtFaxAddressFile.WriteFile(defaultAddressFilePath, i_addressList);
            }
            catch (SystemException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string moduleId = CDtOutputBarException.GetModuleId(typeof(CDtOutputFaxIconViewModel).Namespace);
                string errorId = CDtOutputBarException.GetReturnCode("101");
                throw new CDtOutputBarException(ex.Message, ex, moduleId, errorId);
            }

            return defaultAddressFilePath;
        }

        /// <summary>
        /// Shows the settings dialog, then starts the fax and waits for it. Returns true when the
        /// user cancels, so the individual loop stops; returns false after a send attempt. Every
        /// cancel or error path disposes the dialog and clears the helper before leaving.
        /// </summary>
        private bool executeBinderFax(
            IDtDataImportHelper i_importHelper, CDtImportDataList i_sortDataList, IList<IDtViewItemInfo> i_allFaxItemInfoList, bool i_isPage)
        {
            CDtOutputSettings outputSettings = CDtOutputSettings.GetInstance();

            try
            {
                this.setFaxSendSetting(i_sortDataList,  i_allFaxItemInfoList, i_isPage, outputSettings);
            }
            catch (CDtFaxSendSetException)
            {
                // A settings exception is treated as a user cancel: the path worker is stopped and
                // the same cleanup runs as for a cancelled dialog.
                this.m_logicVM.OutputBarManager.IconHelper.CancelGetSelectedFilePathsWorker();

                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                if (i_importHelper != null)
                {
                    i_importHelper.Clear();
                }

                // ユーザーから処理のキャンセルがあった場合
                return true;
            }
            catch (CDtOutputBarException ex)
            {
                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                if (i_importHelper != null)
                {
                    i_importHelper.Clear();
                }

                // Only exceptions without a code get MG_OTB_0030 before they are rethrown.
                if (string.IsNullOrEmpty(ex.ErrorCode))
                {
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                }

                throw;
            }

            // At this point the dialog has been shown modally by setFaxSendSetting. A false result
            // is treated as a cancel.
            if (!this.m_sendDialog.DialogResult.Value)
            {
                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                if (i_importHelper != null)
                {
                    i_importHelper.Clear();
                }

                // ユーザーから処理のキャンセルがあった場合
                return true;
            }

            // The annotation choice is saved to the output settings only when it differs from the
            // stored value, which avoids a needless save.
            if (this.m_sendDialog.EnabledPrintAnnotation != outputSettings.GetItem("AnnotationBinderFax", true))
            {
                outputSettings.SetItem("AnnotationBinderFax", this.m_sendDialog.EnabledPrintAnnotation.ToString());
                outputSettings.Save();
            }
            string devModeFilePath = this.m_sendDialog.GetDevModeFilePath();

            try
            {
                // 計測サンプル：ファクス送信設定確定
                CDtDefines.Logger.LogPerformanceStart("#MeasuringPoint_ClickSendFaxSettingsDlgOK", new object[0]);
                // Paired with the LogPerformanceEnd call in the finally block below, so the
                // measurement covers the send command whether it succeeds or throws.
                CDtDefines.Logger.LogPerformanceStart("OutputIconExecuteCommand", new object[0]);

                this.m_logicVM.PrintExecuteStarted = true;
                Process process = null;
                try
                {
                    // The exit handler is attached before the process is passed on, so it is in
                    // place when the process ends.
                    process = CDtOutputFaxIconViewModel.getProcess();
                    process.Exited += this.binderFaxProcessExitedHandler;

                    this.m_targetFileInfoXmlPath = i_importHelper.WriteImportDataXml(i_sortDataList);

                    // On success, the UI is pumped until m_sendDialog becomes null, which happens
                    // when the exit handler or Cancel runs shutdownFaxFiles, or until the icon is
                    // closed. When Fax returns false, the dialog is shut down with true and the
                    // XML file deleted at once.
                    if (CDtOutputFaxManager.Fax(devModeFilePath, this.IconInfo.FaxName, this.m_targetFileInfoXmlPath, this.m_sendDialog.JobName, process))
                    {
                        // イベント処理を実行する
                        while (this.m_sendDialog != null)
                        {
                            CDtOutputBarCommon.DoEvents();
                            if (this.IsClosed)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.shutdownFaxFiles(null, i_importHelper);
                    }
                }
                catch (CDtDataImportException ex)
                {
                    // Cleans up the dialog, the XML file and the helper before the import error is
                    // rethrown as MG_OTB_0030.
                    this.shutdownFaxFiles(null, i_importHelper);

                    string errCode = CDtOutputBarException.GetErrorCode(ex);
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode), ex, errCode);
                }
                catch (CDtOutputBarException ex)
                {
                    // Runs the same cleanup, then keeps an existing error code or fills in
                    // MG_OTB_0031.
                    this.shutdownFaxFiles(null, i_importHelper);

                    if (string.IsNullOrEmpty(ex.ErrorCode))
                    {
                        ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                        ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                    }

                    throw;
                }
            }
            finally
            {
                // Also runs when the wait loop ended because the icon was closed; in that case the
                // method returns false like a normal send.
                this.m_logicVM.PrintExecuteStarted = false;

                // 計測サンプル：ファクス送信コマンド起動(後処理を除く)
                CDtDefines.Logger.LogPerformanceEnd("OutputIconExecuteCommand", new object[0]);
            }
            return false;
        }

        /// <summary>
        /// Builds and shows the settings dialog modally, choosing the constructor from the
        /// addresses. Reply numbers are used unless default addresses are active. Default addresses
        /// get a copied list and a warning when reply numbers or document-name matching are
        /// present. Otherwise a plain dialog is created.
        /// </summary>
        private void setFaxSendSetting(CDtImportDataList i_sortDataList, IList<IDtViewItemInfo> i_allFaxItemInfoList, bool i_isPage, CDtOutputSettings i_outputSettings)
        {
            // Disposes any dialog left over from a previous item, so only one dialog is held at a
            // time.
            if (this.m_sendDialog != null)
            {
                this.m_sendDialog.Dispose();
                this.m_sendDialog = null;
            }

            // In page mode the reply numbers come from the icon helper, otherwise from the sort
            // table, and they are converted into fax addresses.
            IList<CDtFaxAddress> replyNumberFaxAddress = CDtFaxSendDialogCommon.ConvertToFaxAddressList(i_isPage ? this.m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData(i_allFaxItemInfoList) : i_sortDataList.ReplyNumberTable);
            bool isExistReplyNumber = false;

            if (replyNumberFaxAddress != null)
            {
                if (replyNumberFaxAddress.Count > 0)
                {
                    // When default addresses are active they take priority: the reply numbers are
                    // only noted, and the dialog is built from the default list below.
                    if (IconInfo.UseDefaultFaxAddress && IconInfo.DefaultFaxAddressList?.Count > 0)
                    {
                        /// 標準ファクス送信先が設定されているかつ印刷管理表に相手先番号の記載がある場合には
                        /// ドキュメントネームマッチング機能を無効かつ警告を表示する
                        /// したがって、FaxアドレスをnullにしてCreateで作成する
                        isExistReplyNumber = true;
                    }
                    else
                    {
                        this.m_sendDialog = new CDtFaxSendSetDialog(this.IconInfo.FaxName, replyNumberFaxAddress);
                    }
                }
                else
                {
                    // An empty address list shows warning "007" and then falls through to the
                    // default or plain dialog.
                    string code0 = CDtOutputBarException.GetErrorCode("007");
                    // このメッセージは警告メッセージだが、OKボタンのみ。
                    CDtMessageData msgData = CDtOutputBarException.GetErrorMessage("MG_OTB_0083", code0 /* エラーコード */);

                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicVM.Agent.OwnerWindow, msgData);
                }
            }

            if (this.m_sendDialog == null)
            {
                if (IconInfo.UseDefaultFaxAddress && IconInfo.DefaultFaxAddressList?.Count > 0)
                {
                    IList<CDtFaxAddress> faxAddresses = null;
                    if (IconInfo.DefaultFaxAddressList != null)
                    {
                        // The dialog receives a new list filled with Clone results, not the icon's
                        // own list.
                        faxAddresses = new List<CDtFaxAddress>();
                        foreach (var address in IconInfo.DefaultFaxAddressList)
                        {
                            faxAddresses.Add(address.Clone() as CDtFaxAddress);
                        }
                    }
                    this.m_sendDialog = new CDtFaxSendSetDialog(this.IconInfo.FaxName, true, faxAddresses);
                    // MG_OTB_0192 is shown once the dialog's content has been rendered. Matching
                    // is then turned off, because the default addresses take its place.
                    if (isExistReplyNumber || this.m_sendDialog.IsDocumentNameMatching)
                    {
                        Action<Window> messageAction = ((owner) =>
                        {
                            CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0192");
                            CDtBrowserMessageBoxHelper.ShowMessageBox(owner, msgData);
                        });
                        this.m_sendDialog.ContentRenderedEventAction = messageAction;
                        this.m_sendDialog.IgnoreDocumentNameMatching();
                    }
                }
                else
                {
                    this.m_sendDialog = new CDtFaxSendSetDialog(this.IconInfo.FaxName);
                }
            }

            // The annotation checkbox appears only when some leaf entry is a PDF, IWB, IWD or IWE
            // file. Its state starts from the saved setting.
            this.m_sendDialog.IsShowPrintAnnotationCheck = CDtOutputFaxIconViewModel.isContainAnnotationFile(i_sortDataList.InnerList);
            this.m_sendDialog.EnabledPrintAnnotation = i_outputSettings.GetItem("AnnotationBinderFax", true);
            this.m_sendDialog.Owner = this.m_logicVM.Agent.OwnerWindow;
            // The job name is the value of the first import entry.
            this.m_sendDialog.JobName = i_sortDataList.InnerList[0].Value;
            // Shown modally; executeBinderFax reads DialogResult once this returns.
            this.m_sendDialog.ShowDialog();
        }

        /// <summary>
        /// Resends one faxed item. It gets the fax item and its file path, locks the file, creates
        /// a device mode and shows the preset dialog, then sends. The lock and device mode are
        /// released on every path, including cancel and error.
        /// </summary>
        private void executeResendFax(IList<IDtViewItemInfo> i_faxItemInfoList)
        {
            if (i_faxItemInfoList == null || i_faxItemInfoList.Count == 0)
            {
                return;
            }

            string methodName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            IList<CDtItem> faxItemList = null;
            CDtFaxItem resendItem = null;
            string resendFileName = null;

            try
            {
                // The second argument asks the worker for item objects, and a 1-element DetailData
                // array holding the item list is expected.
                CDtResultData getItemResult = this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedItemWorkerSync(i_faxItemInfoList, true);
                if (getItemResult != null && getItemResult.Result == DtResultType.Success)
                {
                    object[] args = getItemResult.DetailData as object[];
                    if (args != null && args.Length == 1)
                    {
                        faxItemList = args[0] as IList<CDtItem>;
                    }
                }
                if (faxItemList == null ||
                    faxItemList.Count == 0)
                {
                    // Always throws, so the code below runs only when the list has at least one
                    // entry.
                    CDtOutputFaxIconViewModel.throwFileGetFailedException(getItemResult);
                }
                // The first item must be a CDtFaxItem; anything else throws, again through
                // throwFileGetFailedException.
                resendItem = faxItemList[0] as CDtFaxItem;
                if (resendItem == null)
                {
                    CDtOutputFaxIconViewModel.throwFileGetFailedException(getItemResult);
                }

                this.m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(i_faxItemInfoList);

                this.m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);

                IList<string> resultFilePaths = this.m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                if (resultFilePaths != null &&
                    resultFilePaths.Count > 0)
                {
                    // Only the first collected path is resent.
                    resendFileName = resultFilePaths[0];
                }
                else if (this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult != null
                         && this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)
                {
                    CDtOutputFaxIconViewModel.throwFileGetFailedException(
                        this.m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult);
                }
            }
            catch (CDtOutputBarException ex)
            {
                // Any output bar exception from gathering the item or path is rewritten to
                // MG_OTB_0030.
                ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);

                throw;
            }

            // リソースファイルロック開始
            using (CIwLockManagerImpl fileLockManager = new CIwLockManagerImpl(resendFileName))
            {
                // Disposed before the lock manager, because the using blocks are nested in that
                // order.
                using (CIwDevModeManager devModeManager = new CIwDevModeManager())
                {
                    try
                    {
                        // ファイルロックを取得
                        fileLockManager.Lock(DtLockMode.None);
                    }
                    catch (CIwItemLockedException itemExc)
                    {
                        // A lock held by a named user gives MG_FHL_0018 with that user's machine
                        // and name under code "903". A lock without a user gives "907", and a
                        // failure while reading the lock info gives "909".
                        string errCode = null;
                        CDtMessageData msgData = null;
                        try
                        {
                            CIwLockInfoData lockInfoData = fileLockManager.ReadLockInfo();
                            if (lockInfoData != null &&
                                string.IsNullOrEmpty(lockInfoData.User) == false)
                            {
                                errCode = CDtOutputBarException.GetErrorCode("903");

                                msgData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FHL_0018",
                                    lockInfoData.Machine,
                                    lockInfoData.User,
                                    errCode);
                            }
                            else
                            {
                                errCode = CDtOutputBarException.GetErrorCode("907");
                                msgData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode);
                            }
                        }
                        catch (Exception)
                        {
                            errCode = CDtOutputBarException.GetErrorCode("909");
                            msgData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode);
                        }
                        throw new CDtOutputBarException(msgData, itemExc, errCode);
                    }
                    catch (Exception exc)
                    {
                        // Any other error while locking is wrapped as code "908".
                        string errCode = CDtOutputBarException.GetErrorCode("908");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode), exc, errCode);
                    }

                    // デバイスモード作成
                    try
                    {
                        CDtDefines.Logger.LogComment(15, "CIwDevModeManager:CreateDevMode {0} at {1}", this.IconInfo.FaxName, methodName);
                        // The device mode is built for the fax driver and passed to the settings
                        // dialog, which the send worker later reads through GetDevMode.
                        IntPtr devMode = devModeManager.CreateDevMode(this.IconInfo.FaxName);

                        // A cancel or a settings-check stop frees the device mode, unlocks the
                        // file and ends without an error.
                        if (!this.showResendSetDialog(resendItem, devMode))
                        {
                            devModeManager.FreeDevMode();
                            unlock(fileLockManager);
                            return;
                        }
                    }
                    catch (CDtOutputBarException)
                    {
                        unlock(fileLockManager);
                        throw;
                    }
                    catch (Exception exc)
                    {
                        // Every failure here releases the lock first. Errors other than output bar
                        // exceptions are logged as warnings and wrapped as code "904".
                        unlock(fileLockManager);
                        CDtDefines.Logger.LogWarning(
                            "CreateDevMode failed. Device={0} Message={1} at {2}", 
                            this.IconInfo.FaxName, exc.Message, methodName);

                        string errCode = CDtOutputBarException.GetErrorCode("904");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errCode), exc, errCode);
                    }

                    // Stays false on success, so ShutDown(false) runs. Only an output bar
                    // exception from resend sets it to true.
                    bool shutDownFlg = false;
                    try
                    {
                        this.m_logicVM.PrintExecuteStarted = true;

                        // The page list from the dialog's preset chooses which pages are sent
                        // again.
                        this.resend(this.IconInfo, resendFileName, i_faxItemInfoList, faxItemList, m_sendDialog.PresetInfo.PageInfoList);
                    }
                    catch (CDtOutputBarException ex)
                    {
                        // Finallyで再送ダイアログに対してShutdown処理を行いたいので処理終了を告げるフラグを立てる
                        shutDownFlg = true;

                        if (string.IsNullOrEmpty(ex.ErrorCode))
                        {
                            ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                            ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                        }

                        throw;
                    }
                    finally
                    {
                        // Runs on success as well as on failure: it lowers the flag, shuts down
                        // and releases the dialog, clears the stored worker error, frees the
                        // device mode and unlocks the file.
                        this.m_logicVM.PrintExecuteStarted = false;

                        if (this.m_sendDialog != null)
                        {
                            this.m_sendDialog.ShutDown(shutDownFlg);
                            this.m_sendDialog.Dispose();
                            this.m_sendDialog = null;
                        }

                        // resend has already rethrown any stored error by now. Clearing it keeps a
                        // stale error from affecting the next resend.
                        this.m_resendException = null;

                        devModeManager.FreeDevMode();
                        unlock(fileLockManager);
                    }
                }
            }
            // リソースファイルロック解除
        }

        /// <summary>
        /// Unlocks without ever throwing. Errors are only logged, so a cleanup step in a finally or
        /// catch block cannot replace the exception already being handled.
        /// </summary>
        private static void unlock(CIwLockManagerImpl i_lockManager)
        {
            try
            {
                if (i_lockManager != null)
                {
                    i_lockManager.Unlock();
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
        }

        /// <summary>
        /// Shows the resend dialog preset from the faxed item and returns true only when the user
        /// confirms. On true, the dialog stays in m_sendDialog, because resend and the worker read
        /// its job name, device mode and preset from there.
        /// </summary>
        private bool showResendSetDialog(CDtFaxItem i_resendItem, IntPtr i_devMode)
        {
            try
            {
                CDtFaxSendInfoPreset faxSendInfoPreset = CDtOutputFaxConverter.ConvertFaxSendInfoPreset(i_resendItem, this.IconInfo.FaxName);
                this.m_sendDialog = new CDtFaxSendSetDialog(this.IconInfo.FaxName, i_devMode, faxSendInfoPreset);
                // Annotations are neither offered nor printed when resending.
                this.m_sendDialog.IsShowPrintAnnotationCheck = false;
                this.m_sendDialog.EnabledPrintAnnotation = false;
                this.m_sendDialog.Owner = this.m_logicVM.Agent.OwnerWindow;
                this.m_sendDialog.JobName = i_resendItem.DocumentName;
                this.m_sendDialog.ShowDialog();
            }
            catch (CDtFaxSendSetException)
            {
                // A settings exception stops the path worker and disposes the dialog; false is
                // returned as for a cancel.
                this.m_logicVM.OutputBarManager.IconHelper.CancelGetSelectedFilePathsWorker();

                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                // 規制チェックで中止
                return false;
            }
            catch (CDtOutputBarException ex)
            {
                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                // Other output bar exceptions dispose the dialog and get MG_OTB_0030 when they
                // carry no code.
                if (string.IsNullOrEmpty(ex.ErrorCode))
                {
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                }

                throw;
            }

            // A false result disposes the dialog, so the caller's finally finds no dialog to shut
            // down.
            if (this.m_sendDialog.DialogResult.Value == false)
            {
                if (this.m_sendDialog != null)
                {
                    this.m_sendDialog.Dispose();
                    this.m_sendDialog = null;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the file again on a BackgroundWorker while pumping UI messages. Any error the
        /// worker stored is then rethrown. Finally, the selected fax item is updated with the
        /// resend address record and the client job id.
        /// </summary>
        private void resend(
            CDtOutputFaxIconInfo i_faxIconInfo, string i_filePath,
            IList<IDtViewItemInfo> i_faxItemInfoList, IList<CDtItem> i_faxItemList, 
            IList<CDtPageInfo> i_pageInfoList)
        {
            if (i_faxItemInfoList == null || i_faxItemInfoList.Count == 0)
            {
                CDtDefines.Logger.LogError("i_faxItemInfoList is illegal.");
                // An empty list throws through a bare failure result, which has no detail and no
                // message, so the generic code "004" is used.
                CDtOutputFaxIconViewModel.throwFileGetFailedException(new CDtResultData(DtResultType.Failure));
            }

            // ファクスを再送する
            CDtTreeItemViewModel parentTreeItemVM = this.m_logicVM.OutputBarManager.IconHelper.GetTreeItemVM(i_faxItemInfoList[0].IsSearchResult);

            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // The arguments are read by position in resendWorkerDoWorkHandler: fax name, file
                // path, then the page list.
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += this.resendWorkerDoWorkHandler;
                worker.RunWorkerCompleted += this.resendWorker_RunWorkerCompleted;
                worker.RunWorkerAsync(new object[] { i_faxIconInfo.FaxName, i_filePath, i_pageInfoList });

                // Pumps messages so the completion callback can run on this thread. Closing the
                // icon requests cancellation, and waiting continues until the worker ends, since it
                // still uses the dialog and the devmode.
                while (worker.IsBusy)
                {
                    CDtOutputBarCommon.DoEvents();
                    if (base.IsClosed && !worker.CancellationPending)
                    {
                        worker.CancelAsync();
                    }
                }
            }

            // When the worker is started from the UI thread, BackgroundWorker clears IsBusy and
            // raises RunWorkerCompleted in the same callback posted to that thread. So once the
            // DoEvents loop sees IsBusy false, resendWorker_RunWorkerCompleted has already stored
            // any error in m_resendException. This also holds after the icon is closed, since the
            // loop still waits for the worker.
            if (this.m_resendException != null)
            {
                // ファクス送信エラー
                // CDtOutputBarException格納の例外
                throw this.m_resendException;
            }

            // The address record of the resend address book and the dialog's client job id are
            // passed to the update worker together with the item list.
            CDtFaxAddressBook addressBook = this.m_sendDialog.PresetInfo.GetFaxAddressBook(FaxAddressBookType.Resend);
            CDtResultData updateResult = this.m_logicVM.OutputBarManager.IconHelper.RunUpdateSelectedItemWorkerSync(parentTreeItemVM, i_faxItemInfoList,
                new object[] { i_faxItemList, addressBook.GetFaxAddressRecord(), this.m_sendDialog.PresetInfo.ClientJobId });
            // A null update result counts as success. Only an explicit failure raises code "906"
            // with MG_FHL_0026.
            if (updateResult != null && updateResult.Result == DtResultType.Failure)
            {
                // ファクス送信エラー
                string code = CDtOutputBarException.GetErrorCode("906");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FHL_0026", code), code);
            }
        }

        /// <summary>
        /// Runs on the worker thread. Any exception from FaxSend is caught by BackgroundWorker and
        /// reaches the completed handler as e.Error.
        /// </summary>
        private void resendWorkerDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            object[] args = e.Argument as object[];
            CDtFaxController faxController = new CDtFaxController();
            faxController.FaxSend(args[0] as string, this.m_sendDialog.JobName, this.m_sendDialog.GetDevMode(), args[1] as string, args[2] as IList<CDtPageInfo>);
        }

        /// <summary>
        /// Records only errors. Cancellation and normal completion leave m_resendException null,
        /// and resend then goes on to update the item.
        /// </summary>
        private void resendWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CDtDefines.Logger.LogErrorException(e.Error);

                // The worker exception is kept as the inner exception under code "905" with
                // message MG_OTB_0031.
                string errCode = CDtOutputBarException.GetErrorCode("905");
                CDtMessageData errorData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errCode);
                this.m_resendException = new CDtOutputBarException(errorData, e.Error, errCode);
            }
        }

        /// <summary>
        /// 注釈を印刷できるファイルが含まれているかどうか調べます。
        /// </summary>
        /// <param name="i_dataList">取込データのリストです。</param>
        /// <returns>含まれている場合は true を返します。</returns>
        private static bool isContainAnnotationFile(IList<CDtImportData> i_dataList)
        {
            // Looks only at top-level entries that have no children; entries with children are
            // skipped without searching inside them. For example, a folder entry holding a PDF and
            // no other entries gives false, while a top-level "a.pdf" gives true.
            if (i_dataList == null || i_dataList.Count == 0)
            {
                return false;
            }

            foreach (CDtImportData data in i_dataList)
            {
                if (!data.HasChildren)
                {
                    if (CDtBrowserCheckUtility.IsPdf(data.Value)
                        || CDtBrowserCheckUtility.IsIwb(data.Value)
                        || CDtBrowserCheckUtility.IsIwd(data.Value)
                        || CDtBrowserCheckUtility.IsIwe(data.Value))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ファクス送信に使用するプロセスを作成します。
        /// </summary>
        /// <returns>作成したプロセスを返します。</returns>
        private static Process getProcess()
        {
            // Returns a new Process with default settings. executeBinderFax attaches the exit
            // handler before passing it to the fax manager.
            return new Process();
        }

        /// <summary>
        /// このオブジェクトの現在の状態に応じた画像ソースを取得します。
        /// </summary>
        /// <returns>このオブジェクトの現在の状態に応じた画像ソースを返します。</returns>
        protected override ImageSource GetSubImageSource()
        {
            try
            {
                // The extra overlay image is shown only when default addresses are enabled. A null
                // IconInfo compares as not true, so no overlay is shown.
                if (this.IconInfo?.UseDefaultFaxAddress == true)
                {
                    this.CachedSubImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtOutputFaxIconInfo.OUTPUT_FAX_USE_DEFAULT_ADDRESS_IMAGE);
                }
                else
                {
                    this.CachedSubImageSource = null;
                }
            }
            catch (CDtOutputBarException)
            {
                // If the bitmap cannot be created, the icon simply has no overlay instead of
                // raising an error.
                this.CachedSubImageSource = null;
            }

            return this.CachedSubImageSource;
        }

        /// <summary>
        /// ページをドロップした場合の効果を取得します。
        /// </summary>
        public override DragDropEffects PageDropEffects
        {
            // Pages are accepted with the same drop effects as whole items.
            get { return this.DropEffects; }
        }

        /// <summary>
        /// ナビゲーション機能の実行可否の状態に応じた状態を取得します。
        /// </summary>
        public override bool CanExecuteNavigationItem
        {
            // Navigation is offered only for the binder send types.
            get { return this.IconInfo.SpecifiedFaxSendType != DtSpecifiedFaxSendType.Application; }
        }

        /// <summary>
        /// このオブジェクトのツールチップ情報を表すテキストを取得します。
        /// </summary>
        public override object ToolTipContents
        {
            get
            {
                // Lines appear in order: display name, fax name, send type, then, when default
                // addresses are on, the address count and up to five addresses.
                List<object> toolTipContentsList = new List<object>();
                toolTipContentsList.Add(this.IconInfo.DisplayName);
                toolTipContentsList.Add(new LineBreak());
                toolTipContentsList.Add(this.m_deviceTitle + " " + this.IconInfo.FaxName);
                toolTipContentsList.Add(new LineBreak());
                if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinder))
                {
                    toolTipContentsList.Add(this.m_specifiedFaxSendTypeTitle + " " + this.m_collectivelyBinderTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinderDisplay))
                {
                    toolTipContentsList.Add(this.m_specifiedFaxSendTypeTitle + " " + this.m_collectivelyBinderDisplayTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.IndividuallyBinder))
                {
                    toolTipContentsList.Add(this.m_specifiedFaxSendTypeTitle + " " + this.m_individuallyBinderTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
                {
                    toolTipContentsList.Add(this.m_specifiedFaxSendTypeTitle + " " + this.m_applicationTitle);
                }

                // Only a null list is checked here, so an enabled but empty list still shows a
                // count of 0. executeBinder, by contrast, needs at least one address.
                if (this.IconInfo.UseDefaultFaxAddress && this.IconInfo.DefaultFaxAddressList != null)
                {
                    toolTipContentsList.Add(new LineBreak());
                    string displayDefaultAddressCount = string.Format(CultureInfo.CurrentCulture, this.m_defaultFaxAddressCountTitle, this.IconInfo.DefaultFaxAddressList.Count);
                    toolTipContentsList.Add(displayDefaultAddressCount);

                    foreach (var defaultAddress in this.IconInfo.DefaultFaxAddressList.Take<CDtFaxAddress>(MAX_NUMBER_DISPLAY_TOOL_TIP_FAX_ADDRESS_LIST))
                    {
                        toolTipContentsList.Add(new LineBreak());
                        toolTipContentsList.Add(defaultAddress.DisplayFaxNumber + " " + defaultAddress.DisplaySendToName);
                    }

                    // For example, seven addresses list the first five and then add the overflow
                    // label; exactly five addresses add no label.
                    if (MAX_NUMBER_DISPLAY_TOOL_TIP_FAX_ADDRESS_LIST < this.IconInfo.DefaultFaxAddressList.Count)
                    {
                        toolTipContentsList.Add(new LineBreak());
                        toolTipContentsList.Add(this.m_overDisplayFaxAddressCountTitle);
                    }
                }
                // The collected strings and LineBreak objects are handed to the base class, which
                // builds the tooltip content.
                return this.CreateToolTipContents(toolTipContentsList.ToArray());
            }
        }

        /// <summary>
        /// 説明を取得します。
        /// </summary>
        public override string Description
        {
            get
            {
                // Same information as the tooltip but as plain text: no display name line, and
                // each part ends with a newline.
                StringBuilder message = new StringBuilder()
                    .Append(this.m_deviceTitle)
                    .Append(" " + this.IconInfo.FaxName)
                    .Append(Environment.NewLine);
                if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinder))
                {
                    message.AppendLine(this.m_specifiedFaxSendTypeTitle + " " + this.m_collectivelyBinderTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinderDisplay))
                {
                    message.AppendLine(this.m_specifiedFaxSendTypeTitle + " " + this.m_collectivelyBinderDisplayTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.IndividuallyBinder))
                {
                    message.AppendLine(this.m_specifiedFaxSendTypeTitle + " " + this.m_individuallyBinderTitle);
                }
                else if (this.IconInfo.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
                {
                    message.AppendLine(this.m_specifiedFaxSendTypeTitle + " " + this.m_applicationTitle);
                }

                if (this.IconInfo.UseDefaultFaxAddress && this.IconInfo.DefaultFaxAddressList != null)
                {
                    string displayDefaultAddressCount = string.Format(CultureInfo.CurrentCulture, this.m_defaultFaxAddressCountTitle, this.IconInfo.DefaultFaxAddressList.Count);
                    message.AppendLine(displayDefaultAddressCount);

                    foreach (var defaultAddress in this.IconInfo.DefaultFaxAddressList.Take<CDtFaxAddress>(MAX_NUMBER_DISPLAY_TOOL_TIP_FAX_ADDRESS_LIST))
                    {
                        message.AppendLine(defaultAddress.DisplayFaxNumber + " " + defaultAddress.DisplaySendToName);
                    }

                    // As in the tooltip, the overflow label is added only when the list has more
                    // than five addresses.
                    if (MAX_NUMBER_DISPLAY_TOOL_TIP_FAX_ADDRESS_LIST < this.IconInfo.DefaultFaxAddressList.Count)
                    {
                        message.AppendLine(this.m_overDisplayFaxAddressCountTitle);
                    }
                }
                return message.ToString();
            }
        }
    }
}
