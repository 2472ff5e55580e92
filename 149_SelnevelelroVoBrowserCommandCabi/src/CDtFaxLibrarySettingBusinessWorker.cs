/*
 * Runs the FAX history library setup as background work. The constructor attaches
 * doFaxLibraryCreateWorkEventHandler to the worker's DoWork event, so nothing happens until the
 * owning command starts the worker. The handler looks up an existing FAX library cabinet. Only
 * when none exists does it run a license check through LogicViewModel.Agent.Invoke. It then calls
 * showFaxLibrarySettingDialog through the same Invoke. That method either creates a new library,
 * running an external RegistryEdit program when the registry key is missing, or updates the
 * existing one, and packs the outcome into a CDtResultData. On Success the handler marks the
 * library as registered in user settings and saves them; the result is stored in e.Result from a
 * finally block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// FAX履歴ライブラリ設定処理
    /// </summary>
    public class CDtFaxLibrarySettingBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// ナビゲーションペインプラグインポイントマネージャー
        /// </summary>
        public CDtNavigationPanePlugInPointManager NavigationPanePlugInPointManager { get; set; }

        /// <summary>ログレベル</summary>
        private readonly uint LOG_LEVEL = 15;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxLibrarySettingBusinessWorker(): base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // This is the only DoWork handler attached here, so the work starts when
                // CDtFaxLibrarySettingCommand.Execute calls RunWorkerAsync.
                this.DoWork += new DoWorkEventHandler(
                    doFaxLibraryCreateWorkEventHandler);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// ライブラリ作成処理実行ハンドラー
        /// </summary>
        private void doFaxLibraryCreateWorkEventHandler(
            object sender,
            DoWorkEventArgs e)
        {
            // The result is created before the try so the finally block can publish it even on the
            // early return after a failed license check.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("doFaxLibraryCreateWorkEventHandler"));

                // A null cabinet means no FAX library exists yet. The same value later makes
                // showFaxLibrarySettingDialog choose between creating and updating.
                CDtCabinet cabinet = CDtFaxLibraryDeleteCommand.GetFaxLibraryCabinet(LogicViewModel);

                if (cabinet == null)
                {
                    //FAX履歴ライブラリライセンスチェック
                    DtFaxLicenseResult licenseCheckResult = DtFaxLicenseResult.Failure;

                    // The local starts as Failure, so the check counts as failed unless the
                    // invoked action sets it. Certification and the IsValidFaxLibLicence
                    // notification both run inside Agent.Invoke, and the captured local is read
                    // afterwards.
                    LogicViewModel.Agent.Invoke(new Action(()=>{
                        licenseCheckResult = CDtFaxLibraryCommon.DoFaxLibLicenseCertification(OwnerWindowInfo);
                        LogicViewModel.Agent.Browser.NotifyUpdate("IsValidFaxLibLicence");
                    }));

                    // Any license outcome other than Success cancels the command. The return still
                    // runs the finally block, which stores the Cancel result.
                    if (licenseCheckResult != DtFaxLicenseResult.Success)
                    {
                        result.Result = DtResultType.Cancel;
                        return;
                    }
                }

                ShowFaxLibrarySettingDialogDelegate createFaxLibraryDelegate = new ShowFaxLibrarySettingDialogDelegate(showFaxLibrarySettingDialog);

                // The dialog step also goes through Agent.Invoke. Its object return value is cast
                // back to CDtResultData with as.
                result = LogicViewModel.Agent.Invoke(createFaxLibraryDelegate, new object[] { cabinet })
                    as CDtResultData;

                // Only Success persists the registered flag. Success covers an update and also a
                // create whose registry step attached an error message.
                if (DtResultType.Success.Equals(result.Result))
                {
                    CDtUserSettings.FaxLibraryConditionXmlDocument.IsRegisteredFaxLibrary = true;
                    CDtUserSettings.SaveFaxLibraryConditionSettingFile();
                }
            }
            finally
            {
                // This is set in finally so every return path hands the result to the command's
                // RunWorkerCompleted handler.
                e.Result = result;

                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("doFaxLibraryCreateWorkEventHandler"),
                    "Result = {0}", result.Result);
            }
        }

        /// <summary>
        /// ライブラリ作成処理実行ハンドラーデリゲート
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns>処理結果</returns>
        private delegate CDtResultData ShowFaxLibrarySettingDialogDelegate(CDtCabinet i_cabinet);

        /// <summary>
        /// ライブラリ作成ダイアログを表示する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <returns>処理結果</returns>
        private CDtResultData showFaxLibrarySettingDialog(CDtCabinet i_cabinet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("showFaxLibrarySettingDialog"));

                // One manager instance from GetFaxInstance performs both the create and the update
                // dialogs against the owner window.
                CDtFaxLibraryManager manager = CDtFaxLibraryManager.GetFaxInstance();
                CDtResultData result = new CDtResultData();

                try
                {
                    // With no existing cabinet the create dialog is shown, and a null return from
                    // CreateLibrary is treated as a cancel.
                    if (i_cabinet == null)
                    {
                        if (manager.CreateLibrary(OwnerWindowInfo.OwnerWindow) != null)
                        {
                            // The finally block below disposes the process on every path,
                            // including the early returns.
                            Process proc = new Process();
                            try
                            {
                                // レジストリを作成する
                                if (!CDtBrowserUtility.ExistsFaxLibraryRegistryKey())
                                {
                                    // RegistryEdit.exe is started from the install folder with
                                    // argument "set" only when the FAX library registry key is
                                    // missing. WaitForExit blocks until the program ends so its
                                    // exit code can be read.
                                    proc.StartInfo.FileName = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetInstallPath() + "elroVo.Common.RegistryEdit.exe";
                                    proc.StartInfo.Arguments = "set";
                                    proc.Start();
                                    proc.WaitForExit();

                                    // An exit code of 0 is the only value counted as plain
                                    // success.
                                    if (proc.ExitCode == 0)
                                    {
                                        result.Result = DtResultType.Success;
                                    }
                                    else
                                    {
                                        // A non-zero exit still reports Success because the
                                        // library was created, but it attaches MG_FHL_0033 with
                                        // error code 011. The command shows that message after
                                        // updating the navigation tree.
                                        result.Result = DtResultType.Success;

                                        // ボタン作成失敗のエラーを通知
                                        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                            "MG_FHL_0033", CDtBrowserErrorCodeManager.Instance.GetProperty("011") );

                                        return result;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);

                                // An exception while starting or waiting for the process follows
                                // the same pattern, reporting Success with MG_FHL_0033 and error
                                // code 041.
                                result.Result = DtResultType.Success;

                                // ボタン作成失敗のエラーを通知
                                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FHL_0033", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));

                                return result;
                            }
                            finally
                            {
                                if (proc != null)
                                {
                                    proc.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // A null return from the create dialog is reported as Cancel and only
                            // logged, so no message box appears.
                            result.Result = DtResultType.Cancel;
                            CDtDefines.Logger.LogComment(LOG_LEVEL, "Cancel regist of fax history library.");
                        }
                    }
                    else if (manager.UpdateLibrary(OwnerWindowInfo.OwnerWindow, i_cabinet.LibraryData) != null)
                    {
                        // For an existing cabinet, UpdateLibrary edits its LibraryData. Setting
                        // DetailData to true tells the command to switch to the FAX folder tab
                        // instead of rebuilding the tab item.
                        result.Result = DtResultType.Success;
                        result.DetailData = true;
                    }
                    else
                    {
                        // A null return from UpdateLibrary becomes Cancel with no message data.
                        result.Result = DtResultType.Cancel;
                        CDtDefines.Logger.LogComment(LOG_LEVEL, "Already exist fax history library.");
                    }
                }
                catch (CDtXmlLoadException ex)
                {
                    // XML load errors and duplicate library errors both become Failure with
                    // MG_FLV_0019, told apart by error codes 021 and 031. Other exception types
                    // are not caught in this method.
                    CDtDefines.Logger.LogErrorException(ex);

                    result.Result = DtResultType.Failure;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021") );
                }
                catch (CDtLibraryDuplicatedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    result.Result = DtResultType.Failure;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031") );
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("showFaxLibrarySettingDialog"));
            }
        }
    }
}
