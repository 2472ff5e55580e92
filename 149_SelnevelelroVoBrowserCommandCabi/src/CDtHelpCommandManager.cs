/*
 * Routes help command ids to handlers that open the online or offline manual, open the maker home
 * page from a localized URL, show the version information dialog, or start the feeder executable
 * with the manual argument. CanExecute and Execute walk the same chain of ids. A null parameter or
 * an unknown id gives null rather than false, and every known id is reported as executable without
 * checking any state. InitializeMember must set LogicViewModel before Execute, because every
 * handler takes its owner window from LogicViewModel.Agent. Failures of the home page and feeder
 * launches are logged and shown in a message box with an error code from
 * CDtBrowserErrorCodeManager; they are not rethrown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ヘルプに関連するコマンドの管理
    /// </summary>
    public partial class CDtHelpCommandManager : IDtCommandManager
    {
        /// <summary>
        /// フィーダー起動対象
        /// </summary>
        private const string FEEDER_NAME = "elroVo.Feeder.exe";
        /// <summary>
        /// フィーダー起動引数（elroVo を起動するのではなくフィーダーの下線部分を起動する場合）
        /// </summary>
        private const string FEEDER_ARGUMENT_MANUAL = "manual";

        #region プロパティ

        /// <summary>
        /// 親コマンドマネージャ
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion // プロパティ

        #region 公開メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtHelpCommandManager()
        {
        }

        /// <summary>
        /// CDtCommandManagerの持つメンバを初期化します
        /// </summary>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // This is the only setup the manager has. It must run before Execute, because every
            // execute handler dereferences LogicViewModel.Agent.
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドパラメータが処理可能かどうかを取得。
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // A null parameter returns null, the same value as an unknown id.
            if (i_commandParameter == null)
            {
                return null;
            }

            bool? isExecutable = null;

            // The menu id and the function id of one feature share a branch: Menu_HelpOnlineManual
            // and DtFunc_OnlineManualPortalShow both reach the online-manual check.
            if ((DtCommandId.Menu_HelpOnlineManual.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_OnlineManualPortalShow.Equals(i_commandParameter.Id)))
            {
                isExecutable = canExecuteOnlineManualPortalShowCommand();
            }
            else if ((DtCommandId.Menu_HelpManual.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ManualPortalShow.Equals(i_commandParameter.Id)))
            {
                isExecutable = canExecuteManualPortalShowCommand();
            }
            else if (DtCommandId.Menu_HelpSelnevelSite.Equals(i_commandParameter.Id))
            {
                isExecutable = canExecuteSelnevelHomePageShowCommand();
            }
            else if (DtCommandId.Menu_HelpVersionInformation.Equals(i_commandParameter.Id))
            {
                isExecutable = canExecuteVersionInformationShowCommand();
            }
            //Addedby20201008:v05_00_00 フィーダー起動からのフィーダーの上線部分の表示追加暫定対応
            else if (DtCommandId.Menu_HelpFeederInformation.Equals(i_commandParameter.Id))
            {
                isExecutable = canExecuteFeederInformationShowCommand();
            }
            else
            {
                // null, as opposed to false, is the result for any id outside this chain.
                isExecutable = null;
            }

            return isExecutable;
        }

        /// <summary>
        /// コマンドパラメータを処理する。
        /// </summary>
        /// <param name="i_commandParameter"></param>
        /// <returns></returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Same null rule as CanExecute.
            if (i_commandParameter == null)
            {
                return null;
            }

            bool? isExecutable = null;

            // This chain matches CanExecute branch for branch, so a new id needs an entry in both.
            if ((DtCommandId.Menu_HelpOnlineManual.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_OnlineManualPortalShow.Equals(i_commandParameter.Id)))
            {
                isExecutable = executeOnlineManualPortalShowCommand();
            }
            else if ((DtCommandId.Menu_HelpManual.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ManualPortalShow.Equals(i_commandParameter.Id)))
            {
                isExecutable = executeManualPortalShowCommand();
            }
            else if (DtCommandId.Menu_HelpSelnevelSite.Equals(i_commandParameter.Id))
            {
                isExecutable = executeSelnevelHomePageShowCommand();
            }
            else if (DtCommandId.Menu_HelpVersionInformation.Equals(i_commandParameter.Id))
            {
                isExecutable = executeVersionInformationShowCommand();
            }
            //Addedby20201008:v05_00_00 フィーダー起動からのフィーダーの上線部分の表示追加暫定対応
            else if (DtCommandId.Menu_HelpFeederInformation.Equals(i_commandParameter.Id))
            {
                isExecutable = executeFeederInformationShowCommand();
            }
            else
            {
                // Unknown ids give null, as in CanExecute.
                isExecutable = null;
            }

            // The home page and feeder handlers return true even after showing an error box, so
            // true here means the id was handled, not that the launch worked.
            return isExecutable;
        }

        /// <summary>
        /// アクションコマンドを取得する。
        /// </summary>
        /// <param name="i_actionCommandType"></param>
        /// <param name="i_args"></param>
        /// <returns></returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // No action commands are offered; every help command runs directly inside Execute.
            return null;
        }

        /// <summary>
        /// 指定された管理者タイプのコマンドマネージャを取得する。
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャタイプ</param>
        /// <returns></returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // This manager has no sub-managers.
            return null;
        }

        #endregion // 公開メソッド

        #region オンラインマニュアル起動メニューの活性判断

        /// <summary>
        /// オンラインマニュアル起動メニューの活性判断
        /// </summary>
        /// <returns></returns>
        private static bool canExecuteOnlineManualPortalShowCommand()
        {
            // No state is checked; the online manual entry is always enabled.
            return true;
        }

        /// <summary>
        /// オンラインマニュアル表示コマンドの実行
        /// </summary>
        /// <returns></returns>
        private bool executeOnlineManualPortalShowCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeOnlineManualPortalShowCommand"));

                // Opening is delegated to CDtManualHelper with the browser window as owner.
                // Nothing is caught here, so an exception propagates after the finally block logs
                // the end.
                CDtManualHelper.ExecuteOnlineManual(this.LogicViewModel.Agent.OwnerWindow);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeOnlineManualPortalShowCommand"));
            }
        }

        #endregion // オンラインマニュアル起動メニューの活性判断

        #region オフラインマニュアル起動メニューの活性判断

        /// <summary>
        /// オフラインマニュアル起動メニューの活性判断
        /// </summary>
        /// <returns></returns>
        private static bool canExecuteManualPortalShowCommand()
        {
            return true;
        }

        /// <summary>
        /// オフラインマニュアル表示コマンドの実行
        /// </summary>
        /// <returns></returns>
        private bool executeManualPortalShowCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeManualPortalShowCommand"));

                // This is the offline counterpart through CDtManualHelper.Execute. Like the online
                // handler, it catches nothing and returns true once the call returns.
                CDtManualHelper.Execute(this.LogicViewModel.Agent.OwnerWindow);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeManualPortalShowCommand"));
            }
        }

        #endregion // オフラインマニュアル起動メニューの活性判断

        #region メーカーHP起動メニューの活性判断

        /// <summary>
        /// メーカーHP起動メニューの活性判断
        /// </summary>
        /// <returns></returns>
        private static bool canExecuteSelnevelHomePageShowCommand()
        {
            return true;
        }

        /// <summary>
        /// メーカーHP表示コマンドの実行
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool executeSelnevelHomePageShowCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSelnevelHomePageShowCommand"));

                // The URL is read from the localized property table, not fixed in code, and is
                // checked before any launch is tried.
                String url = CDtBrowserLocalizeData.Instance.GetProperty("GL_HLP_0003_0001");
                if (string.IsNullOrEmpty(url))
                {
                    // ローカライズファイルにメーカーHPのurlが登録されていない
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0069", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                    // Error code 011 marks the missing-URL case in the MG_OTB_0069 message. The
                    // method then returns false without starting a process.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);

                    return false;
                }

                // The URL is logged before the launch, so it appears in the log even if
                // Process.Start throws.
                CDtDefines.Logger.LogWarning("StartProcess:{0} at {1}", url, this.GetType().Name + "." + CIwLogger.GetMethodName("executeSelnevelHomePageShowCommand"));

                // Passing a URL string to Process.Start relies on shell execution, the .NET
                // Framework default, to open it with the registered handler.
                Process.Start(url);
            }
            catch (Win32Exception e)
            {
                // This is logged before the cancel check, so a cancelled launch also leaves an
                // error entry.
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", e.Message, e.ErrorCode);

                // 操作がキャンセルされた時は 1223 なので無視する
                if (e.NativeErrorCode == 1223)
                {
                    return false;
                }

                // Win32 failures other than cancel show code 012, then fall through to the final
                // return true.
                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0069", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("012") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);
            }
            catch (ObjectDisposedException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // Every catch shows the same MG_OTB_0069 message and differs only in its code: 013
                // here and 014 for FileNotFoundException.
                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0069", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("013") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);
            }
            catch (FileNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0069", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("014") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeSelnevelHomePageShowCommand"));
            }
            // This line is reached after a successful launch and after any caught exception other
            // than cancel. Only a missing URL or a cancel returns false.
            return true;
        }

        #endregion // メーカーHP起動メニューの活性判断

        #region バージョン情報起動メニューの活性判断

        /// <summary>
        /// バージョン情報起動メニューの活性判断
        /// </summary>
        /// <returns></returns>
        private static bool canExecuteVersionInformationShowCommand()
        {
            // Always enabled; nothing is checked.
            return true;
        }

        /// <summary>
        /// バージョン情報表示コマンドの実行
        /// </summary>
        /// <returns></returns>
        private bool executeVersionInformationShowCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeVersionInformationShowCommand"));

                // 製品名とバージョンを表示するダイアログをブラウザのウィンドウをオーナーにしてモーダルで表示する
                var versionInformationDialog = new Selnevel.elroVo.TaskTray.DocumentMonitor.CDtVersionInformationDialog();
                // Owner is set before ShowDialog, which blocks until the dialog closes. The dialog
                // type comes from the TaskTray.DocumentMonitor namespace.
                versionInformationDialog.Owner = this.LogicViewModel.Agent.OwnerWindow;
                versionInformationDialog.ShowDialog();
                // Returns true after the dialog closes, whatever the user did in it.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeVersionInformationShowCommand"));
            }
        }

        #endregion // バージョン情報起動メニューの活性判断

        #region フィーダー情報起動メニューの活性判断

        /// <summary>
        /// フィーダー情報起動メニューの活性判断
        /// </summary>
        /// <returns></returns>
        private static bool canExecuteFeederInformationShowCommand()
        {
            // Always enabled; the feeder's presence is not checked here.
            return true;
        }

        /// <summary>
        /// フィーダー情報表示コマンドの実行
        /// </summary>
        /// <returns></returns>
        private bool executeFeederInformationShowCommand()
        {
            try
            {
                // This handler logs with LogFunctionStart and LogFunctionEnd rather than the Local
                // variants the other handlers use.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeFeederInformationShowCommand"));

                // The install path is joined by plain concatenation, so it must end with a
                // separator: "D:\Tool\" gives "D:\Tool\elroVo.Feeder.exe".
                var processStartInfo = new ProcessStartInfo() { FileName = CIwAppEnvironment.GetInstallPath() + FEEDER_NAME, Arguments = FEEDER_ARGUMENT_MANUAL };
                // Process.Start returns without waiting for the feeder to exit, so only failures
                // to start it are caught below.
                Process.Start(processStartInfo);
            }
            catch (Exception ex)
            {
                // Any exception, including a missing executable at the joined path, is logged and
                // reported with MG_FLV_0019 and error code 021.
                CDtDefines.Logger.LogErrorException(ex);
                var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeFeederInformationShowCommand"));
            }
            // Returns true even after a failed start, as the home page handler does.
            return true;
        }
        #endregion // フィーダー情報起動メニューの活性判断
    }
}
