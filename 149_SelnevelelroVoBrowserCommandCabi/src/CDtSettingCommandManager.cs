/*
 * Routes browser command requests, chosen by command identifier, to six cabinet-related setting
 * commands: library management, sample bulk registration, shortcut-based cabinet registration, DB
 * manager crawl-scope registration, system settings and extract-list settings. InitializeMember
 * must run first, because every path reads LogicViewModel. Five of the execute paths build an
 * action command and push it onto LogicViewModel.ActionCommandInvoker. The system-settings path
 * instead reads the auto-launch status on a BackgroundWorker, then shows a modal settings dialog
 * in the completion handler and may start the cabinet plug-in's reflect worker. m_defaultCursor is
 * shared between starting that worker and its completion handler. A null parameter or an
 * unrecognized identifier makes both CanExecute and Execute return null rather than false.
 */
using System;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.View;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 整理箱機能固有コマンドマネージャークラス
    /// </summary>
    public class CDtSettingCommandManager : IDtCommandManager
    {
        /// <summary>
        /// マウスカーソル
        /// </summary>
        private Cursor m_defaultCursor;

        /// <summary>
        /// ロジックビューモデルを取得、または設定します。
        /// </summary>
        /// <value>
        /// ロジックビューモデル。
        /// </value>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtSettingCommandManager()
        {
        }

        /// <summary>
        /// メンバの初期化を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Stores the view model that every can-execute and execute helper reads; unless the
            // public LogicViewModel property was set directly, calling any command path before
            // this method leaves it null.
            LogicViewModel = i_logicViewModel;
            // Registers CDtCabinetCommandUtility.ExportSelectDetailDialog as the view model's
            // export-detail dialog callback, so code holding the view model opens that dialog
            // through the delegate.
            LogicViewModel.ExportSelectDetailDialogDelegate = new ExportSelectDetailDialogDelegate(CDtCabinetCommandUtility.ExportSelectDetailDialog);
        }

        /// <summary>
        /// 渡したパラメータのIDと合致するコマンドが実行可能かを取得します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行可能な場合：true, それ以外：false</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Null means "not a command of this manager"; true and false are only given for the
            // six identifiers recognized below.
            bool? result = null;

            // A null parameter gets the same null answer as an unknown identifier, not false.
            if (i_commandParameter == null)
            {
                return null;
            }

            // Identifiers are compared in order and the first match decides; library management is
            // allowed only outside edit mode.
            if (DtCommandId.SearchDocumentRegist.Equals(i_commandParameter.Id))
            {
                result = canExecuteLibraryManageCommand();
            }
            else if (DtCommandId.ID_106005.Equals(i_commandParameter.Id))
            {
                // The sample check receives the parameter because it tests it for null itself
                // before asking the library manager.
                result = canExecuteSampleCabinetEntryCommand(i_commandParameter);
            }
            else if (DtCommandId.ShortcutCabinet.Equals(i_commandParameter.Id))
            {
                // Shortcut registration is always reported executable.
                result = canExecuteShortcutCabinetEntryCommand();
            }
            else if (DtCommandId.UI_DBCrawling.Equals(i_commandParameter.Id))
            {
                // DB manager crawl-scope registration is always reported executable.
                result = canExecuteDBManagerCrawlScopeSetCommand();
            }
            else if (DtCommandId.UI_DowellSettingCommon.Equals(i_commandParameter.Id))
            {
                // System settings are blocked while in edit mode or while the browser is renaming
                // an item.
                result = canExecuteSystemSettingCommand();
            }
            else if (DtCommandId.UI_ExtractListSetting.Equals(i_commandParameter.Id))
            {
                // Extract-list settings are blocked only in edit mode.
                result = canExecuteExtractListSettingCommand();
            }
            else
            {
                // Any other identifier is left for another command manager.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 渡したパラメータのIDと合致するコマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行結果</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Dispatch mirrors CanExecute, but Execute does not call CanExecute itself before
            // running a command.
            bool? result = null;

            if (i_commandParameter == null)
            {
                return null;
            }

            if (DtCommandId.SearchDocumentRegist.Equals(i_commandParameter.Id))
            {
                // Library management ignores its own can-execute rule here; the caller decides
                // whether to ask first.
                result = executeLibraryManageCommand(i_commandParameter);
            }
            else if (DtCommandId.ID_106005.Equals(i_commandParameter.Id))
            {
                result = executeSampleCabinetEntryCommand(i_commandParameter);
            }
            else if (DtCommandId.ShortcutCabinet.Equals(i_commandParameter.Id))
            {
                result = executeShortcutCabinetEntryCommand(i_commandParameter);
            }
            else if (DtCommandId.UI_DBCrawling.Equals(i_commandParameter.Id))
            {
                result = executeDBManagerCrawlScopeSetCommand(i_commandParameter);
            }
            else if (DtCommandId.UI_DowellSettingCommon.Equals(i_commandParameter.Id))
            {
                // Returns true as soon as the background status read has been started; the dialog
                // itself appears later, in the completion handler.
                result = executeSystemSettingCommand();
            }
            else if (DtCommandId.UI_ExtractListSetting.Equals(i_commandParameter.Id))
            {
                result = executeExtractListSettingCommand(i_commandParameter);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 渡した引数のタイプとマッチしたアクションコマンドのコマンドインスタンスを取得します。
        /// （未使用、将来のための確保）
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドタイプ</param>
        /// <param name="i_args">アクションコマンドの引数配列</param>
        /// <returns>
        /// インスタンス：指定したタイプに合致するアクションコマンドのコマンドインスタンス
        /// null：該当コマンドなし
        /// </returns>
        public IDtActionCommandInvokable GetActionCommand(
                    DTActionCommandType i_actionCommandType,
                    params object[] i_args)
        {
            // Returns null for every type and argument, which the documented contract reads as "no
            // matching command".
            return null;
        }

        /// <summary>
        /// 渡したパラメーターのタイプに適したサブコマンドマネージャーのインスタンスを取得します。
        /// （未使用、将来のための確保）
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャータイプ</param>
        /// <returns>
        /// インスタンス：渡したパラメーターのタイプに適したサブコマンドマネージャーのインスタンス
        /// null：該当サブコマンドマネージャーなし
        /// </returns>
        public IDtCommandManager GetSubCommandManager(
                    DtCommandManagerType i_subCommandManagerType)
        {
            // Returns null for every manager type, so this manager never hands out sub-managers.
            return null;
        }

        /// <summary>
        /// ライブラリ管理コマンドを実行可能か判定します。
        /// </summary>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private bool canExecuteLibraryManageCommand()
        {
            // IsEditMode is evaluated against the stored logic view model.
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                // 編集オペレーション中は不可能と判断
                return false;
            }
            // 編集オペレーション中以外は実行可能
            return true;
        }

        /// <summary>
        /// ライブラリ管理コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：コマンド実行成功
        /// false：コマンド実行失敗
        /// </returns>
        private bool executeLibraryManageCommand(CDtCommandParameter i_commandParameter)
        {
            // Format string for the end-of-function log entry, filled with the final result.
            const string largr = "result={0}";

            // Starts as false, so if anything throws before PushActionCommand, the finally block
            // logs false and the exception still propagates.
            bool result = false;
            try
            {
                // The start log here is paired with the end log in the finally block, so both are
                // written even on failure.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeLibraryManageCommand"));

                // The command receives a tree item view model built from an item info created for
                // an empty string and a null first argument, not an item taken from the browser's
                // selection.
                CDtViewItemInfoAdapter targetItemInfo = CDtViewItemInfoAdapter.CreateInstance(string.Empty);
                // The browser type is fixed to MainBrowser here, whereas the sample and shortcut
                // paths use the current browser's type and pass an extra true argument.
                CDtTreeItemViewModel targetTreeItemModel = new CDtTreeItemViewModel(
                    null, targetItemInfo, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, DtBrowserType.MainBrowser);

                CDtCabinetManagementCommand command = new CDtCabinetManagementCommand(
                    LogicViewModel, i_commandParameter, targetTreeItemModel);

                // The invoker's answer to the push becomes the method's result; the command runs
                // through the invoker, not here.
                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeLibraryManageCommand"), largr, result);
            }
            return result;
        }

        /// <summary>
        /// サンプル一括登録コマンドを実行可能か判定します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private static bool canExecuteSampleCabinetEntryCommand(CDtCommandParameter i_commandParameter)
        {
            // Null parameter reports not executable.
            if (i_commandParameter == null)
            {
                return false;
            }

            // If GetInstance returns null, no check is made and the method falls through to return
            // true.
            CDtLibraryManager manager = CDtLibraryManager.GetInstance();
            if (manager != null)
            {
                try
                {
                    // Logs the library-list call, tagged with this method's name, before the
                    // query.
                    CDtDefines.Logger.LogComment(15u, "CDtLibraryManager:GetLibraryList at {0}", "CDtSettingCommandManager." + CIwLogger.GetMethodName("canExecuteSampleCabinetEntryCommand"));
                    // Import status is consulted only when at least one library exists; a null or
                    // empty list falls through to return true.
                    IList<CDtLibraryData> defaultLibraries = manager.GetLibraryList();
                    if (defaultLibraries != null &&
                        defaultLibraries.Count > 0)
                    {
                        // A null status object takes the else branch, so with one library and no
                        // status data the result is false; only a status with
                        // RegisteredSampleLibrary false gives true.
                        CDtSettingImportStatusData statusData = manager.GetSettingImportStatus();
                        if (statusData != null && statusData.RegisteredSampleLibrary == false)
                        {
                            // まだサンプル一括登録されていない
                            return true;
                        }
                        else
                        {
                            // すでに一度サンプル一括登録されている
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and swallowed, and the method then returns true.
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
            // Reached when the manager is null, the library list is null or empty, or an exception
            // occurred; in each case the command is allowed.
            return true;
        }

        /// <summary>
        /// サンプル一括登録コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：コマンド実行成功
        /// false：コマンド実行失敗
        /// </returns>
        private bool executeSampleCabinetEntryCommand(CDtCommandParameter i_commandParameter)
        {
            const string largr = "result={0}";

            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeSampleCabinetEntryCommand"));

                // A null parameter returns false from inside the try; the finally block still logs
                // that false.
                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtViewItemInfoAdapter targetItemInfo = CDtViewItemInfoAdapter.CreateInstance(string.Empty);
                // Unlike library management, this uses the current browser's type and passes an
                // extra true argument.
                CDtTreeItemViewModel targetTreeItemModel = new CDtTreeItemViewModel(
                    null, targetItemInfo, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, this.LogicViewModel.Agent.Browser.Type, true);

                CDtSampleCabinetEntryCommand command = new CDtSampleCabinetEntryCommand(
                    LogicViewModel, i_commandParameter, targetTreeItemModel);

                // Only the invoker's push result can make this method return true.
                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeSampleCabinetEntryCommand"), largr, result);
            }
            return result;
        }

        /// <summary>
        /// ショートカット情報を元に整理箱を登録するコマンドを実行可能か判定します。
        /// </summary>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private static bool canExecuteShortcutCabinetEntryCommand()
        {
            // ショートカット情報を元に整理箱登録コマンドは常に実行可能
            return true;
        }

        /// <summary>
        /// ショートカット情報を元に整理箱を登録するコマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true:コマンド実行成功
        /// false:コマンド実行失敗
        /// </returns>
        private bool executeShortcutCabinetEntryCommand(CDtCommandParameter i_commandParameter)
        {
            const string largr = "result={0}";

            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeShortcutCabinetEntryCommand"));

                // A null parameter returns false; the end log still runs.
                if (i_commandParameter == null)
                {
                    return result;
                }

                // A command is pushed only when CanExternalOperation allows it; otherwise the
                // result stays false.
                if (CDtCabinetCommandUtility.CanExternalOperation(LogicViewModel))
                {
                    // 外部アプリから起動していた場合はパスを保持し、本処理内でクリアする
                    string tempPath = string.Empty;
                    // The controller's temporary path is copied and then cleared before the
                    // command is built, so a later call sees an empty path; the command gets the
                    // copy, or an empty string when none was set.
                    if (string.IsNullOrEmpty(this.LogicViewModel.Agent.MainBrowserController.TempIwrFilePath) == false)
                    {
                        tempPath = this.LogicViewModel.Agent.MainBrowserController.TempIwrFilePath;
                        this.LogicViewModel.Agent.MainBrowserController.TempIwrFilePath = string.Empty;
                    }

                    CDtViewItemInfoAdapter targetItemInfo = CDtViewItemInfoAdapter.CreateInstance(string.Empty);
                    // Tree item built the same way as in the sample path.
                    CDtTreeItemViewModel targetTreeItemModel = new CDtTreeItemViewModel(
                        null, targetItemInfo, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, this.LogicViewModel.Agent.Browser.Type, true);

                    CDtShortcutCabinetEntryCommand command = new CDtShortcutCabinetEntryCommand(
                        LogicViewModel, i_commandParameter, targetTreeItemModel, tempPath);

                    // The pushed command carries the temporary path captured above.
                    result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                }
                else if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // Refusal path for the main browser only: an error-code text is looked up by
                    // key and inserted into message MG_BSR_0024; other browser types get no
                    // message, and the result is false either way.
                    string errorCodeText = CDtBrowserErrorCodeManager.Instance.GetProperty("071");

                    // メッセージボックスの表示
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_BSR_0024", new object[] { errorCodeText });
                    ShowMessageBoxDelegate showDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    // The message box is queued through the agent's BeginInvoke with the owner
                    // window, so this method goes on to return false.
                    this.LogicViewModel.Agent.BeginInvoke(showDelegate, this.LogicViewModel.Agent.OwnerWindow, messageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeShortcutCabinetEntryCommand"), largr, result);
            }
            return result;
        }

        /// <summary>
        /// DBマネージャー連携（対象登録）コマンドを実行可能か判定します。
        /// </summary>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private static bool canExecuteDBManagerCrawlScopeSetCommand()
        {
            // DBマネージャー登録コマンドは常に実行可能
            return true;
        }

        /// <summary>
        /// DBマネージャー連携（対象登録）コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：コマンド実行成功
        /// false：コマンド実行失敗
        /// </returns>
        private bool executeDBManagerCrawlScopeSetCommand(CDtCommandParameter i_commandParameter)
        {
            const string largr = "result={0}";

            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeDBManagerCrawlScopeSetCommand"));

                if (i_commandParameter == null)
                {
                    // A null parameter is passed to CDtBrowserUtility.ValidateArgument, and its
                    // return value replaces the parameter before the command is built.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // コマンド実行要求時にコマンドが実行中の場合は、コマンドの再実行はしない
                if (!this.LogicViewModel.ActionCommandInvoker.ContainsActionCommand(typeof(CDtDBManagerCrawlScopeSetCommand)))
                {
                    // Reached only when the invoker holds no command of this type, so a repeated
                    // request while one is running leaves the result false; the command is given
                    // an empty string as its third argument.
                    CDtDBManagerCrawlScopeSetCommand command = new CDtDBManagerCrawlScopeSetCommand(
                        LogicViewModel, i_commandParameter, string.Empty);

                    // The invoker's push result becomes the method's result.
                    result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeDBManagerCrawlScopeSetCommand"), largr, result);
            }
            return result;
        }

        /// <summary>
        /// システム設定コマンドを実行可能か判定します。
        /// </summary>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private bool canExecuteSystemSettingCommand()
        {
            // Edit mode is checked first, then the renaming status; only when neither holds is the
            // command allowed.
            bool result = false;

            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                result = false;
            }
            else if (this.LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                // A rename in progress in the browser also blocks the settings dialog.
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// システム設定コマンドを実行します。
        /// </summary>
        /// <returns>
        /// データアクセスに依存しない他モジュールコマンドのため、
        /// 常にtrue。
        /// </returns>
        private bool executeSystemSettingCommand()
        {
            // There is no result variable, so the end log is written without a value.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeSystemSettingCommand"));

                // Returns once the background worker is started; the dialog is opened in
                // showSystemDialogRunWorkerCompleted.
                showSystemDialogProcess();

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeSystemSettingCommand"));
            }
        }

        /// <summary>
        /// コマンドが実行された場合の処理の擬似マルチスレッド呼び出し制御メソッドです。
        /// </summary>
        private void showSystemDialogProcess()
        {
            //マウスカーソルを変更して、見た目で処理中であることがわかるようにする。
            m_defaultCursor = this.LogicViewModel.Agent.Browser.Cursor;
            // The wait cursor stays until the completion handler restores the cursor saved in
            // m_defaultCursor.
            this.LogicViewModel.Agent.Browser.Cursor = Cursors.Wait;

            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // DoWork runs on a thread-pool thread, so the handler only queries status and
                // builds a result list.
                worker.DoWork += new DoWorkEventHandler(showSystemDialogDoWorkHandler);
                // BackgroundWorker raises RunWorkerCompleted on the starting thread when it has a
                // synchronization context, which is why the cursor and dialog are handled there.
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(showSystemDialogRunWorkerCompleted);
                // Starts the work and returns at once; the caller does not wait for the dialog.
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 一部のBackgroundWorker処理を実行します。
        /// </summary>
        /// <param name="sender">処理を実行するBackgroundWorker</param>
        /// <param name="e">処理結果データ</param>
        private void showSystemDialogDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // The result object is created before the try, so the completion handler always
            // receives an entry even if the query throws.
            var documentMonitorStatusResult = new CDtResultData();
            // DetailData is preset to true before GetAutoLaunch fills in this result object.
            documentMonitorStatusResult.DetailData = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("showSystemDialogDoWorkHandler"));
                // ドキュメント監視の状態を取得
				new ViewModel.Logic.CDtLauncherSettingHandlerWrapper().GetAutoLaunch(documentMonitorStatusResult);
            }
            finally
            {
                // If GetAutoLaunch throws, BackgroundWorker passes the exception as e.Error, and
                // reading e.Result in the completion handler then throws; the handler's catch logs
                // it and no dialog opens.
                IList<CDtResultData> resultDataList = new List<CDtResultData>();
                resultDataList.Add(documentMonitorStatusResult);
                // A one-element list; the completion handler reads index 0.
                e.Result = resultDataList;
                // Logs the Result field of the status object, whatever the query set.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("showSystemDialogDoWorkHandler"), "DocumentMonitorStatusResult={0}", documentMonitorStatusResult.Result);
            }
        }

        /// <summary>
        /// 一部のBackgroundWorker処理を実行完了した際の処理を実行します。
        /// </summary>
        /// <param name="sender">非同期処理を実行したBackgroundWorker</param>
        /// <param name="e">処理結果データ</param>
        private void showSystemDialogRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try so the finally block can dispose the dialog on every path.
            CDtSystemSettingsDialog dialog = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("showSystemDialogRunWorkerCompleted"));

                //マウスカーソルを戻す。
                this.LogicViewModel.Agent.Browser.Cursor = m_defaultCursor;

                // These values are read before ShowDialog, so the array handed to the plug-in
                // worker holds the settings as they were before the user edited them.
                bool tempSettingXmlIsPollingMonitor = CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor;
                bool tempSettingXmlIsEventMonitor = CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor;
                bool tempSettingXmlIsShowDetail = CDtUserSettings.SystemSettingXmlDocument.IsShowPage;
                bool tempSettingXmlIsShowWorkingFolder = CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder;

                // 拡張子リストのみ表示
                bool tempSettingConfigXmlIsExtension = true;
                try
                {
                    // Reads the "isExtension" configuration value into the local through the ref
                    // parameter.
                    CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref tempSettingConfigXmlIsExtension);
                }
                catch (CDtSystemConfigurationException sysConfigEx)
                {
                    // On a configuration exception the error is logged and the value is reset to
                    // true.
                    CDtDefines.Logger.LogErrorException(sysConfigEx);

                    // 初期値
                    tempSettingConfigXmlIsExtension = true;
                }

                // ページプレビュー画像の拡大補完モードを取得
                BitmapScalingMode previewImageScalingMode = CDtBrowserUtility.GetPreviewImageScalingMode();

                // 表示色を取得
                DtThemeColor windowColor = CDtBasicSystemSettingManager.GetBrowserWindowColor;

                // 返信回数Libraryの表示
                string tempSettingXmlIsReplyNumberLibrary = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;

                // The as cast gives null if the result is not a list of CDtResultData.
                IList<CDtResultData> resultDataList = e.Result as IList<CDtResultData>;
                // The dialog opens only when the first status entry is non-null.
                if (resultDataList[0] != null)
                {
                    // TryFindResource returns null when the resource is missing, and the as cast
                    // also yields null for a non-string, so the title can be null.
                    string appTitle = System.Windows.Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
                    
                    dialog = new CDtSystemSettingsDialog(DtApplicationType.Browser, appTitle);
                    // Setting Owner ties the modal dialog to the agent's owner window.
                    dialog.Owner = this.LogicViewModel.Agent.OwnerWindow;

                    // ShowDialog blocks until the user closes the dialog; the updated list is read
                    // only afterwards.
                    dialog.ShowDialog();

                    // 編集プラグインの設定が更新されていたら再読み込み
                    Collection<DtApplicationType> appList = dialog.GetUpdatedList();
                    bool isPluginChanged = false;
                    // A null list means no reload and no plug-in refresh.
                    if (appList != null)
                    {
                        // An annotation change reloads the annotation settings in Browser mode,
                        // separately from the plug-in refresh decision.
                        if (appList.Contains(DtApplicationType.Annotation))
                        {
                            CDtAnnotationSystemSettingsManager.ReloadSettings(DtAnnotationSettingsLoadMode.Browser);
                        }

                        // 編集プラグイン以外で内容変更されていたら、
                        // 判別用フラグをtrueに
                        foreach (DtApplicationType app in appList)
                        {
                            // Only Browser or General changes trigger the cabinet plug-in
                            // refresh. Any other application type in the list is ignored here.
                            if (app == DtApplicationType.Browser ||
                                app == DtApplicationType.General)
                            {
                                // Example: for a list [Annotation, General], annotation settings
                                // are reloaded and the loop stops at General with the flag set to
                                // true.
                                isPluginChanged = true;
                                break;
                            }
                        }
                    }

                    // ブラウザとキャビネット(プラグイン機能)の設定可能項目を変更したならば
                    // キャビネットプラグインの内部状態を更新する
                    if (isPluginChanged)
                    {
                        // The business name and worker type select which worker the
                        // navigation-pane plug-in point manager returns.
                        string businessName = "CabinetPlugIn";
                        // The enum value is converted to an int using the current thread's
                        // culture.
                        int workerType = Convert.ToInt32(DtBusinessWorkerType.ID_REFLECT_SYSTEM_SETTING, Thread.CurrentThread.CurrentCulture);
                        BackgroundWorker worker = this.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetBusinessWorker(businessName, workerType);

                        // The element order of this array must match what the plug-in worker
                        // unpacks; isPluginChanged is always true at this point.
                        worker.RunWorkerAsync(new object[] {
                                                        this.LogicViewModel,
                                                        isPluginChanged,
                                                        tempSettingXmlIsPollingMonitor,
                                                        tempSettingXmlIsEventMonitor,
                                                        tempSettingConfigXmlIsExtension,
                                                        tempSettingXmlIsShowWorkingFolder,
                                                        tempSettingXmlIsShowDetail,
                                                        previewImageScalingMode,
                                                        windowColor,
                                                        tempSettingXmlIsReplyNumberLibrary,
                        });
                    }
                }
                // Normal exit; the finally block still disposes the dialog and writes the end log.
                return;
            }
            catch (Exception ex)
            {
                // Any exception, including one surfaced by reading e.Result, is logged and
                // swallowed.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // The dialog is disposed only if it was created, which is skipped when the status
                // entry was null or an exception occurred first.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("showSystemDialogRunWorkerCompleted"));
            }
        }

        /// <summary>
        /// 抽出一覧設定コマンドを実行可能か判定します。
        /// </summary>
        /// <returns>
        /// true：実行可能
        /// false：実行不可能
        /// </returns>
        private bool canExecuteExtractListSettingCommand()
        {
            // 編集オペレーション中(対象アイテム選択中も含む)は不可能と判断
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                // An edit operation, including selecting a target item, blocks extract-list
                // settings.
                return false;
            }
            // Outside edit mode the command is always allowed.
            return true;
        }

        /// <summary>
        /// 抽出一覧設定コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：コマンド実行成功
        /// false：コマンド実行失敗
        /// </returns>
        private bool executeExtractListSettingCommand(CDtCommandParameter i_commandParameter)
        {
            const string largr = "result={0}";

            // Stays false if construction or the push throws; the finally block logs that value.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeExtractListSettingCommand"));

                // Unlike the other pushed commands, this one is given null as its third argument
                // instead of a built tree item view model.
                CDtExtractListSettingCommand command = new CDtExtractListSettingCommand(
                    LogicViewModel, i_commandParameter, null);

                // The invoker's push result is the method's result; no null check is made on the
                // parameter here.
                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeExtractListSettingCommand"), largr, result);
            }
            return result;
        }
    }
}
