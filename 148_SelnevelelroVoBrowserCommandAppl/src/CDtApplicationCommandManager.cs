/*
 * Routes application lifecycle commands for the main browser and for the file and folder browser
 * dialogs. CanExecute and Execute compare the command id against each known id in turn and call
 * the matching private handler; a null parameter or an unknown id gives null. InitializeMember
 * must run first, because it stores the logic view model that the instance handlers read and
 * registers the display-settings re-preview callback. On the first content render, the main
 * browser starts a BackgroundWorker that runs the delayed startup off the UI thread and hands UI
 * work back through the agent. Closing runs through a reentrancy-guarded core, which can cancel
 * the close, hide the window to stay resident, or tear everything down for process shutdown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.License.LicenseManager;
using CDtLauncherSettingHandlerWrapper = Selnevel.elroVo.Browser.ViewModel.Logic.CDtLauncherSettingHandlerWrapper;

namespace Selnevel.elroVo.Browser.Command.Application 
{
    /// <summary>
    /// Application関連の制御を行う派生クラスです。
    /// </summary>
    #pragma warning disable 1584,1711,1572,1581,1580
    public class CDtApplicationCommandManager : IDtCommandManager
    {
        #region Const member

        /// <summary>
        /// ログ出力クラス名を格納する文字列変数を表します。
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtApplicationCommandManager";

        #endregion

        #region Member variables and accessor

        /// <summary>
        /// MainContentRenderedコマンドが実行済みかどうかを表します。
        /// </summary>
        private bool m_isExecutedMainContentRenderedCommand;

        /// <summary>
        /// MainClosingコマンドが実行中かどうかを表します。
        /// </summary>
        private bool m_isExecuteMainClosing;

        /// <summary>
        /// LogicViewModel を取得または設定します。
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Applicationコマンドを管理するクラスのインスタンスを初期化します。
        /// </summary>
        public CDtApplicationCommandManager()
        {
            
        }
        #endregion

        /// <summary>
        /// メンバ変数を初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">
        /// ビジネスロジック層のViewModelクラス。
        /// </param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Call this before any Execute. Most instance handlers here use LogicViewModel without
            // a null check. The exceptions are the display-settings callback and the auto check-in
            // queueing helper, which both test it first.
            LogicViewModel = i_logicViewModel;
            // Gives the view model a callback so it can ask this manager to re-run previews after
            // display settings change. The target is rePreviewForDisplaySettingsChanged, which
            // needs LogicViewModel already set on this instance.
            LogicViewModel.RePreviewForDisplaySettingsChangedDelegate =
                new RePreviewForDisplaySettingsChangedDelegate(
                    rePreviewForDisplaySettingsChanged);
        }
        
        #region Public methods
        /// <summary>
        /// 「メインブラウザ」の「Initializedコマンド」の制御を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// 取得に成功した場合はResult結果true、取得に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        public bool? CanExecute( CDtCommandParameter i_commandParameter )
        {
            // A null parameter cannot be matched to any command id. It gives null without logging,
            // the same answer as an unknown id at the end of the chain.
            if ( null == i_commandParameter )
            { 
                return null; 
            }
            // Starts as null, so an id that matches none of the branches below leaves the answer
            // undecided instead of a refusal.
            bool? canExecuteResult = null;

            // Mainコマンド
            if ( DtCommandId.MainInitialized.Equals( i_commandParameter.Id ) )
            {
                // Each main-browser check below only logs its entry and exit and answers true. For
                // these ids the result depends on nothing but which id was passed.
                canExecuteResult = canExecuteMainInitializedCommand();
            }
            else if ( DtCommandId.MainLoaded.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteMainLoadedCommand();
            }
            else if ( DtCommandId.MainContentRendered.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteMainContentRenderedCommand();
            }
            else if ( DtCommandId.MainClosing.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteMainClosingCommand();
            }
            else if ( DtCommandId.MainClosed.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteMainClosedCommand();
            }
            // FileBrowser
            else if ( DtCommandId.FileBrowserInitialized.Equals( i_commandParameter.Id ) )
            {
                // The file-browser checks also answer true without conditions. The real gating for
                // dialog closing happens inside the execute handler, which may set Cancel on the
                // event args.
                canExecuteResult = canExecuteFileBrowserInitializedCommand();
            }
            else if ( DtCommandId.FileBrowserContentRendered.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteFileBrowserContentRenderedCommand();
            }
            else if ( DtCommandId.FileBrowserClosing.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteFileBrowserClosingCommand();
            }
            else if ( DtCommandId.FileBrowserClosed.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteFileBrowserClosedCommand();
            }
            // FolderBrowser
            else if ( DtCommandId.FDLG_INITIALIZE.Equals( i_commandParameter.Id ) )
            {
                // The folder-dialog initialize check delegates to the file-browser initialize
                // check. Both dialog kinds therefore share one rule and one pair of nested log
                // entries.
                canExecuteResult = canExecuteFolderBrowserInitializedCommand();
            }
            else if ( DtCommandId.FDLG_CONTENTRENDERED.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteFolderBrowserContentRenderedCommand();
            }
            else if ( DtCommandId.FDLG_CLOSING.Equals( i_commandParameter.Id ) )
            {
                // Folder-dialog closing delegates to the file-browser closing check, just as
                // Execute delegates folder closing to the file-browser closing handler.
                canExecuteResult = canExecuteFolderBrowserClosingCommand();
            }
            else if ( DtCommandId.FDLG_CLOSED.Equals( i_commandParameter.Id ) )
            {
                canExecuteResult = canExecuteFolderBrowserClosedCommand();
            }
            else if ( DtCommandId.FolderBrowserRefresh.Equals( i_commandParameter.Id ) )
            {
                // Refresh reuses the folder initialize check. Execute maps refresh onto the same
                // initialize handler, so a refresh reloads the dialog's navigation tab items.
                canExecuteResult = canExecuteFolderBrowserInitializedCommand();
            }
            else
            {
                // An id outside this manager's set gives null, the same as a null parameter. Any
                // id added to the Execute chain needs a matching branch here, or its availability
                // stays unknown.
                canExecuteResult = null;
            }

            return canExecuteResult;
        }
        
        /// <summary>
        /// 「メインブラウザ」の「Initializedコマンド」の制御を行います。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合は Result結果に true 、コマンドの実行に失敗した場合は Result結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        public bool? Execute( CDtCommandParameter i_commandParameter )
        {
            // Declared outside the try so that the finally block can log the final value. That
            // includes null on the early return and null when a handler throws before assigning.
            bool? result = null;
            try
            {
                // The id is logged as text, or as the literal "null", because this start log runs
                // before the parameter is checked for null.
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." +
                    CIwLogger.GetMethodName( "Execute" ), "CommandId[{0}]",
                    new object[1] { 
                        null != i_commandParameter ? i_commandParameter.Id.ToString() : "null" } );

                if ( null == i_commandParameter )
                { 
                    // Returns null for a missing parameter. The finally block still writes the
                    // exit log, with the command id shown as "null".
                    return result; 
                }
                // The cast gives null when the parameter is not a CancelEventArgs parameter. Only
                // the three closing handlers receive it; the main closing handler answers true on
                // a null parameter or null Args.
                CDtCommandParameter<CancelEventArgs> cancelCommandParameter = 
                    i_commandParameter as CDtCommandParameter<CancelEventArgs>;
                
                // Mainコマンド
                if ( DtCommandId.MainInitialized.Equals( i_commandParameter.Id ) )
                {
                    result = executeMainInitializedCommand();
                }
                else if ( DtCommandId.MainLoaded.Equals( i_commandParameter.Id ) )
                {
                    result = executeMainLoadedCommand();
                }
                else if ( DtCommandId.MainContentRendered.Equals( i_commandParameter.Id ) )
                {
                    result = executeMainContentRenderedCommand();
                }
                else if ( DtCommandId.MainClosing.Equals( i_commandParameter.Id ) )
                {
                    // The closing handlers get the cancel parameter so they can keep the window
                    // open by setting Args.Cancel on the underlying close event.
                    result = executeMainClosingCommand( cancelCommandParameter );
                }
                else if ( DtCommandId.MainClosed.Equals( i_commandParameter.Id ) )
                {
                    result = executeMainClosedCommand();
                }
                // FileBrowser
                else if ( DtCommandId.FileBrowserInitialized.Equals( i_commandParameter.Id ) )
                {
                    result = executeFileBrowserInitializedCommand();
                }
                else if ( DtCommandId.FileBrowserContentRendered.Equals( i_commandParameter.Id ) )
                {
                    // The content-rendered handlers take the raw parameter because they cast it to
                    // a library-file-data parameter themselves and return true when the cast
                    // fails.
                    result = executeFileBrowserContentRenderedCommand( i_commandParameter );
                }
                else if ( DtCommandId.FileBrowserClosing.Equals( i_commandParameter.Id ) )
                {
                    result = executeFileBrowserClosingCommand( cancelCommandParameter );
                }
                else if ( DtCommandId.FileBrowserClosed.Equals( i_commandParameter.Id ) )
                {
                    result = executeFileBrowserClosedCommand();
                }
                // FolderBrowser
                else if ( DtCommandId.FDLG_INITIALIZE.Equals( i_commandParameter.Id ) )
                {
                    // Folder-dialog initialize runs the same navigation tab setup as the
                    // file-browser dialog, reading the common dialog tab item file.
                    result = executeFolderBrowserInitializedCommand();
                }
                else if ( DtCommandId.FDLG_CONTENTRENDERED.Equals( i_commandParameter.Id ) )
                {
                    result = executeFolderBrowserContentRenderedCommand( i_commandParameter );
                }
                else if ( DtCommandId.FDLG_CLOSING.Equals( i_commandParameter.Id ) )
                {
                    result = executeFolderBrowserClosingCommand( cancelCommandParameter );
                }
                else if ( DtCommandId.FDLG_CLOSED.Equals( i_commandParameter.Id ) )
                {
                    result = executeFolderBrowserClosedCommand();
                }
                else if ( DtCommandId.FolderBrowserRefresh.Equals( i_commandParameter.Id ) )
                {
                    // Refresh runs the folder initialize handler again, so the same tab setup is
                    // repeated on demand.
                    result = executeFolderBrowserInitializedCommand();
                }
                else
                {
                    result = null;
                }
                // Returned inside the try, so the finally logs the same value just after it is
                // chosen.
                return result;
            }
            finally
            {
                // The exit log pairs with the start log and runs even when a handler throws. In
                // that case the exception still propagates and the logged result is null, since
                // nothing was assigned.
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." +
                    CIwLogger.GetMethodName( "Execute" ), "CommandId[{0}] Result[{1}]",
                    new object[2] { 
                        null != i_commandParameter ? i_commandParameter.Id.ToString() : "null",
                        result } );
            }
        }

        /// <summary>
        /// 指定された処理を行う ActionCommand クラスを取得します。
        /// </summary>
        /// <param name="i_actionCommandType">
        /// ActionCommand クラスの種別
        /// </param>
        /// <param name="i_args">
        /// ActionCommand クラスを生成する時に使用する値
        /// </param>
        /// <returns>
        /// 指定された処理を行う ActionCommand クラス
        /// </returns>
        public IDtActionCommandInvokable GetActionCommand(
            DTActionCommandType i_actionCommandType, object[] i_args )
        {
            IDtActionCommandInvokable result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "GetActionCommand" ), "CommandType[{0}]", 
                    i_actionCommandType );
                    
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "GetActionCommand" ), 
                    "CommandType[{0}] Result[{1}]", 
                    i_actionCommandType, 
                    null == result ? "null" : result.GetType().ToString() );
            }
        }

        /// <summary>
        /// 指定されたサブコマンドマネージャクラスを取得します。
        /// </summary>
        /// <param name="i_subCommandManagerType">
        /// サブコマンドマネージャクラス種別
        /// </param>
        /// <returns>
        /// サブコマンドマネージャクラスのインスタンス
        /// </returns>
        public IDtCommandManager GetSubCommandManager(
            DtCommandManagerType i_subCommandManagerType )
        {
            IDtCommandManager result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "GetSubCommandManager" ), 
                    "SubCommandManagerType[{0}]", 
                    i_subCommandManagerType );

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "GetSubCommandManager" ), 
                    "SubCommandManagerType[{0}] Result[{1}]", 
                    i_subCommandManagerType, 
                    null == result ? "null" : result.GetType().ToString() );
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 「メインブラウザ」の「MainInitializedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合は Result結果に true 、コマンドの実行に失敗した場合は Result結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteMainInitializedCommand()
        {
            try
            {
                // This check keeps no state, so it is static and writes the class name as a
                // literal; there is no instance to call GetType on. It logs and answers true.
                CDtDefines.Logger.LogLocalFunctionStart( "CDtApplicationCommandManager." + 
                    CIwLogger.GetMethodName( "canExecuteMainInitializedCommand" ), null );

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtApplicationCommandManager." + 
                    CIwLogger.GetMethodName( "canExecuteMainInitializedCommand" ), null );
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainInitializedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合は true 、コマンドの実行に失敗した場合は false 。
        /// </returns>
        private bool executeMainInitializedCommand()
        {
            try
            {
                // The performance timer starts before the function log and ends after it in the
                // finally, so the timing brackets the whole method, including its logging.
                CDtDefines.Logger.LogPerformanceStart( "MainInitializedCommand" );
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainInitializedCommand" ), null );

                // ウィンドウの表示の前に
                CDtLogicViewModelUtility.SetNavigationTabItem(
                    CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH +
                    "BrowserNavigationTabItem.xml",
                    DtTabId.Zero, LogicViewModel );
                // The tab items above are loaded from BrowserNavigationTabItem.xml under the
                // localized data folder, starting at tab id Zero; the dialogs load
                // CommonDialogNavigationTabItem.xml instead. An exception from that load
                // propagates after both logs end.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainInitializedCommand" ), null );
                CDtDefines.Logger.LogPerformanceEnd( "MainInitializedCommand" );
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainLoadedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合は Result結果に true 、コマンドの実行に失敗した場合は Result結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteMainLoadedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainLoadedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainLoadedCommand"), null);
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainLoadedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        internal bool executeMainLoadedCommand()
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart( "MainLoadedCommand" );
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainLoadedCommand" ), null );
                // Activates the agent once the main window has loaded. True is reported whenever
                // Activate returns without throwing; an exception passes through after the finally
                // closes both logs.
                LogicViewModel.Agent.Activate();
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainLoadedCommand" ), null );
                CDtDefines.Logger.LogPerformanceEnd( "MainLoadedCommand" );
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainContentRenderedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteMainContentRenderedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainContentRenderedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainContentRenderedCommand"), null);
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainContentRenderedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private bool executeMainContentRenderedCommand()
        {
            // Guard that runs the delayed startup once per manager instance. Later ContentRendered
            // events return true at once, without logging, timing or starting another worker.
            if ( m_isExecutedMainContentRenderedCommand )
            {
                return true;
            }
            // The flag is set before the try. Even if creating or starting the worker throws, the
            // startup is not attempted on a later render.
            m_isExecutedMainContentRenderedCommand = true;

            try
            {
                // The first content render marks the end of main browser startup, so both startup
                // timer names, resident and non-resident, are ended here.
                CDtDefines.Logger.LogPerformanceEnd( "MainBrowser StartUp(Resident)" );
                CDtDefines.Logger.LogPerformanceEnd( "MainBrowser StartUp(NonResident)" );
                CDtDefines.Logger.LogPerformanceStart( "MainContentRenderedCommand" );
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainContentRenderedCommand" ), null );

                // Shows the wait cursor while startup continues in the background.
                // updateCursorWaitForAppStarting later swaps it for the app-starting cursor, and
                // the completed handler clears both flags.
                LogicViewModel.ActionCommandInvoker.CursorWaitSetting = true;
                
                // DoWork runs doBrowserDelayStartUpWorkEventHandler on a thread-pool thread.
                // RunWorkerCompleted is raised on the synchronization context captured at
                // RunWorkerAsync, which is the UI dispatcher when this runs on the UI thread.
                using ( BackgroundWorker worker = new BackgroundWorker() )
                {
                    worker.DoWork += new DoWorkEventHandler( doBrowserDelayStartUpWorkEventHandler );
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( 
                        runBrowserDelayStartUpWorkCompletedEventHandler );
                    // RunWorkerAsync returns immediately. This handler therefore reports true
                    // before the delayed startup has finished, and the completion handler does the
                    // final cleanup.
                    worker.RunWorkerAsync();
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainContentRenderedCommand" ), null );
                CDtDefines.Logger.LogPerformanceEnd( "MainContentRenderedCommand" );
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainClosingコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteMainClosingCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainClosingCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteMainClosingCommand"), null);
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainClosingコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// 次回起動準備を行う場合は false 、行わない場合は true 。
        /// </returns>
        private bool executeMainClosingCommandCore( CDtCommandParameter<CancelEventArgs>
            i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName( "executeMainClosingCommandCore" ), 
                    null );

                // 自動実行中タスクの確認
                if ( !DtApplicationStatus.ClosingForProcessShutdown.Equals(
                    LogicViewModel.Agent.Browser.ApplicationStatus ) )
                {
                    // The auto-execution task prompt is skipped once a process shutdown is already
                    // under way. Otherwise only a CancelShutdown answer stops the close at this
                    // point.
                    if ( DtAutoExecutionTaskHandling.CancelShutdown ==
                        confirmContinueAutoExecutionTask() )
                    {
                        CDtDefines.Logger.LogComment( 1, "auto execution task continue. cancel shutdown.",
                            null );
                        // Setting Cancel on the CancelEventArgs keeps the window open. Returning
                        // false here means the close was refused before any teardown or status
                        // change.
                        i_commandParameter.Args.Cancel = true;
                        return false;
                    }
                }
                // PreviewEditの排他処理
                if ( !previewEditFix() )
                {
                    // The preview edit check returns false in three cases: a command is still
                    // executing during preview edit, the user cancels the save prompt, or the edit
                    // command reports that editing continues. Each case cancels the close, and
                    // ShutdownType has already been reset to None.
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION, 
                        "Wait for the end of the PreveiwEdit, closing event is canceled. at {0}",
                        GetType().Name + "." + 
                        CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );
                    i_commandParameter.Args.Cancel = true;
                    return false;
                }

                // Status is read once, after the prompts above. Later steps compare this snapshot
                // even after ApplicationStatus is changed to ClosingForProcessShutdown further
                // down.
                DtApplicationStatus status = LogicViewModel.Agent.Browser.ApplicationStatus;
                
                // ウィンドウクローズ処理中の場合
                if ( DtApplicationStatus.Visible.Equals( status ) &&
                    LogicViewModel.ActionCommandInvoker.IsWindowClosing )
                {
                    // A close that arrives while a visible window is already closing is cancelled
                    // and answered true, without running any teardown.
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION,
                        "Wait for the end of the ActionCommand, closing event is canceled. at {0}",
                        GetType().Name + "." + 
                        CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );
                    i_commandParameter.Args.Cancel = true;
                    return true;
                }
                // シャットダウン処理中の場合
                else if ( DtApplicationStatus.ClosingForProcessShutdown.Equals( status ) )
                {
                    // A further close request during process shutdown is likewise cancelled with
                    // true, so teardown is never run twice from this method.
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION,
                        "Wait for the end of the DocumentMonitor, closing event is canceled. at {0}",
                        GetType().Name + "." + 
                        CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );
                    i_commandParameter.Args.Cancel = true;
                    return true;
                }

                // Defaults to true because the three exit shutdown types skip the launcher lookup
                // below. For those types, isResident is still kept false by its own shutdown-type
                // test.
                bool autoLaunch = true;
                DtShutdownType shutdownType = LogicViewModel.Agent.Browser.ShutdownType;
                
                if ( !DtShutdownType.ExitAndRegist.Equals( shutdownType ) &&
                    !DtShutdownType.ExitAndUnregist.Equals( shutdownType ) &&
                    !DtShutdownType.ExitAndUnregistLogOffOrShutdown.Equals( shutdownType ) )
                {
                    // DetailData is seeded with true before the lookup. If the launcher wrapper
                    // leaves it unchanged, for example on failure, the value read back is that
                    // true.
                    CDtResultData resultData = new CDtResultData();
                    resultData.DetailData = true;
                    new CDtLauncherSettingHandlerWrapper().GetAutoLaunch( resultData );
                    // A failed lookup is only logged as a warning. The close continues with
                    // whatever DetailData holds afterwards.
                    if ( DtResultType.Success != resultData.Result )
                    {
                        CDtDefines.Logger.LogWarning( 
                            "Failed to GetAutoLaunch. ErrorMessage:{0} at {1}", 
                            resultData.ErrorMessage,
                            GetType().Name + "." + 
                            CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );
                    }
                    // The unboxing cast needs DetailData to hold a bool here. The seed above
                    // ensures it does unless the wrapper replaces it with something else.
                    autoLaunch = ( bool )resultData.DetailData;

                    // 常駐(通常起動)、有効のみ
                    if ( !autoLaunch &&
                        CDtHotFolderConstants.IsHotFolderSetting() &&
                        0 == Environment.ExitCode )
                    {
                        // This prompt appears only when auto launch is off, a hot folder setting
                        // exists and Environment.ExitCode is still 0. All three must hold; with
                        // auto launch on, no question is asked.
                        CDtMessageBoxResultData msbResult =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow, 
                                CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0212",
                                CDtBrowserErrorCodeManager.Instance.GetProperty( "021" ) ) );

                        // 常駐したいとき
                        if ( DtMessageResult.Custom1 == msbResult.MessageResult )
                        {
                            // 常駐(通常起動)設定を保存
                            autoLaunch = true;
                            // Custom1 turns auto launch on and saves it, drops the shutdown type
                            // to None and cancels the close. With status Visible, the checks below
                            // then run with the browser counted as resident.
                            CDtResultData result = CDtLauncherSettingHandlerWrapper.SetAutoLaunch( autoLaunch );
                            if ( DtResultType.Success != result.Result )
                            {
                                // A failed save is only logged. For the rest of this close the
                                // local autoLaunch stays true, whatever was persisted.
                                CDtDefines.Logger.LogWarning(
                                "Failed to SetAutoLaunch. ErrorMessage:{0} at {1}",
                                result.ErrorMessage,
                                GetType().Name + "." +
                                CIwLogger.GetMethodName("executeMainClosingCommandCore"));
                            }

                            // 終了(停止)ダイアログ表示モード
                            shutdownType = DtShutdownType.None;
                            // Cancel is only ever set to true in this method, so no later branch
                            // can reopen a close that was cancelled here.
                            i_commandParameter.Args.Cancel = true;
                        }
                        // 常駐したくないとき
                        else if ( DtMessageResult.Custom3 == msbResult.MessageResult )
                        {
                            //停止確認メッセージでのキャンセルは停止処理を中断し続ける
                            //( Shutdownメソッドはキャンセルされても登録削除を行うため停止処理を行わせない )
                            i_commandParameter.Args.Cancel = true;
                            // Returns true immediately, skipping every later step. Any answer
                            // other than Custom1 or Custom3 falls through with Cancel untouched
                            // and autoLaunch still false, which leads toward a full exit.
                            return true;
                        }
                    }
                }

                // Only a visible window goes through the busy checks and the resident hide. A
                // Hidden status goes straight to the Cancel test that decides on full teardown.
                if ( DtApplicationStatus.Visible.Equals( status ) )
                {
                    // isResident is true only with auto launch on and none of the four full-exit
                    // shutdown types. For example, auto launch on with None gives true, auto
                    // launch on with ExitAndRegist gives false, and auto launch off gives false.
                    bool isResident = false;
                    if ( autoLaunch )
                    {
                        // 完全停止の場合は常駐しない
                        if ( !DtShutdownType.ExitAndNonOperationUnregist.Equals( shutdownType ) &&
                             !DtShutdownType.ExitAndRegist.Equals( shutdownType ) &&
                             !DtShutdownType.ExitAndUnregist.Equals( shutdownType ) &&
                             !DtShutdownType.ExitAndUnregistLogOffOrShutdown.Equals( shutdownType ) )
                        {
                            isResident = true;
                        }
                    }

                    // The busy checks run in order; the first match shows its message and cancels.
                    // A scan in progress takes precedence over print, mail or memo editing, which
                    // come next.
                    if ( LogicViewModel.ScanExecuteStarted )
                    {
                        showBrowserMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_IMP_0005",
                            CDtBrowserErrorCodeManager.Instance.GetProperty() ), shutdownType );
                        i_commandParameter.Args.Cancel = true;
                    }
                    else if ( LogicViewModel.PrintExecuteStarted ||
                        LogicViewModel.MailExecuteStarted ||
                        LogicViewModel.Agent.Browser.Status.IsEditMemo )
                    {
                        // Print, mail and memo editing in progress all share message MG_FLV_0126
                        // and cancel the close in the same way.
                        showBrowserMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0126",
                            CDtBrowserErrorCodeManager.Instance.GetProperty( "011" ) ), shutdownType );
                        i_commandParameter.Args.Cancel = true;
                    }
                    else if ( LogicViewModel.ActionCommandInvoker.IsExecutingCommand &&
                        ( DtShutdownType.ExitAndRegist.Equals( shutdownType ) ||
                          DtShutdownType.ExitAndUnregist.Equals( shutdownType ) ) )
                    {
                        // 実行中アクションコマンドをログ出力
                        LogicViewModel.ActionCommandInvoker.WriteLogExecutingCommandList();
                        // Running action commands block the close only for ExitAndRegist and
                        // ExitAndUnregist. With ExitAndUnregist, showBrowserMessageBox writes the
                        // message id to the log instead of showing a dialog.
                        showBrowserMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_BSR_0021",
                            CDtBrowserErrorCodeManager.Instance.GetProperty( "031" ) ),
                            shutdownType );
                        i_commandParameter.Args.Cancel = true;
                    }
                    // UIコントロールが存在する場合はメッセージを表示し終了はキャンセルする
                    else if ( CDtUIAgent.ExistsUnClosedWindow(
                        !isResident,
                        LogicViewModel.Agent.OwnerWindow ) )
                    {
                        // The open-window check receives the negation of isResident, so its answer
                        // can differ between a resident hide and a full exit.
                        showBrowserMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_BSR_0021",
                            CDtBrowserErrorCodeManager.Instance.GetProperty( "041" ) ),
                            shutdownType );
                        i_commandParameter.Args.Cancel = true;
                    }
                    else
                    {
                        // No blocker was found, so all output bar icons and all action commands
                        // are cancelled before the method chooses between hiding and exiting.
                        LogicViewModel.OutputBarManager.Controller.CancelAllIcons();
                        LogicViewModel.ActionCommandInvoker.CancelAllActionCommand();

                        // 終了時のみ
                        if ( !LogicViewModel.ActionCommandInvoker.IsWindowClosing )
                        {
                            // If IsWindowClosing is still false after the cancellations, message
                            // 051 is shown and the close is cancelled. The resident branch below
                            // runs only when IsWindowClosing is already true.
                            showBrowserMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_BSR_0021",
                                CDtBrowserErrorCodeManager.Instance.GetProperty( "051" ) ),
                                shutdownType );
                            i_commandParameter.Args.Cancel = true;
                        }
                        // 常駐する場合のみ
                        else if ( isResident )
                        {
                            // 印刷ビューアの閉じ処理
                            LogicViewModel.Agent.PreviewHelper.Suspend();

                            // PropertyAcquireManagerオブジェクトを解放する
                            if ( LogicViewModel.IsExistenceOfPropertyAcquireManager )
                            {
                                // Each queue is cleared only if its manager exists, as reported by
                                // the matching IsExistence flag.
                                LogicViewModel.PropertyAcquireManager.ClearQueue();
                            }

                            // ThumbnailManagerオブジェクトを解放する
                            if ( LogicViewModel.IsExistenceOfThumbnailManager)
                            {
                                LogicViewModel.ThumbnailManager.ClearThumbQ();
                            }
                            
                            // OutputBarManagerオブジェクトを解放する
                            LogicViewModel.OutputBarManager.Controller.Suspend();

                            // 単票ビューの閉じ処理
                            CDtUIAgent viewAgent = 
                                LogicViewModel.GetTargetAgent( 
                                    DtBrowserType.PreviewWindow );
                            // The preview window agent may be absent. When present, its closing
                            // command runs with no parameter before the main window state is
                            // saved.
                            if ( null != viewAgent )
                            {
                                viewAgent.Browser.RequestClosingCommand.Execute( null );
                            }
                            // MainWindow表示状態を保存
                            this.saveMainWindowViewModel();

                            // 列情報をxmlに出力する
                            CDtLogicViewModelUtility.SaveColumnInfo( LogicViewModel );

                            // 08.06.ライセンス関連。
                            // 終了時にライセンスの解放処理を呼ぶ
                            if ( null != LogicViewModel.LicenseManager )
                            {
                                // Releasing the license here sets IsReleaseLicenseCompleted, so
                                // the shutdown block below does not release it a second time in
                                // the same session.
                                DtLicenseArgument arg = DtLicenseArgument.LICENSEFUNC_R_NONE;                                   
                                bool releaseResult = 
                                    LogicViewModel.LicenseManager.Release( arg );
                                LogicViewModel.IsReleaseLicenseCompleted = true;
                                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION,
                                    "LicenseManager.Release Result={0}", releaseResult );
                            }

                            // Mainウィンドウを表示しない。
                            LogicViewModel.Agent.Browser.WindowVisibility =
                                System.Windows.Visibility.Hidden;
                            // The window is hidden instead of closed: Cancel keeps the window
                            // object open while it is invisible, and the status snapshot stays
                            // Visible for the rest of this call.
                            i_commandParameter.Args.Cancel = true;

                            CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION, 
                                "Visibility of the browser mainWindow is changed to Hidden. at {0}", 
                                GetType().Name + "." + 
                                CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );

                            // 選択中のファイルリストが存在する場合 
                            if ( DtTabId.Search !=
                                LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id )
                            {
                                // 選択ノードに対しモニター制御を実施する
                                CDtTreeItemViewModel itemVm =
                                    LogicViewModel.Agent.NavigationHelper.
                                        GetNavigationSelectedNode(
                                        DtTabId.CabinetTab );
                                // Monitoring is cleared for the node selected in the cabinet tab
                                // unless the Search tab is the selected navigation tab. A null
                                // node is skipped.
                                if ( null != itemVm )
                                {
                                    LogicViewModel.ViewMonitorManager.Clear( itemVm );
                                }
                            }

                            // デバッグログ設定を再読み込みする
                            CDtBrowserUtility.ReloadDebugLogIniFile(
                                status, DtApplicationStatus.Hidden );
                        }
                    }
                }

                // Reaching here without Cancel means full shutdown. ApplicationStatus becomes
                // ClosingForProcessShutdown before any resource is released, so a later close is
                // refused by the status check above and the delayed startup stops before launching
                // editor processes.
                if ( !i_commandParameter.Args.Cancel )
                {
                    // ロック解除
                    CDtUIAgent viewAgent =
                        LogicViewModel.GetTargetAgent(
                        DtBrowserType.PreviewWindow );
                    // The preview window's closing command runs before the status change. A
                    // missing preview agent is skipped.
                    if ( null != viewAgent )
                    {
                        viewAgent.Browser.RequestClosingCommand.Execute( null );
                    }
                    
                    // 終了クローズ処理へ。
                    LogicViewModel.Agent.Browser.ApplicationStatus =
                        DtApplicationStatus.ClosingForProcessShutdown;

                    // MainWindow
                    if ( DtBrowserType.MainBrowser.Equals( LogicViewModel.Agent.Browser.Type ) )
                    {
                        // Checkout folder handling runs here, before DisposeResource and before
                        // the temporary files are removed by mainWindowClosed at the end.
                        mainWindowClosing();
                    }

                    // 08.06.ライセンス関連。
                    // 終了時にライセンスの解放処理を呼ぶ(表示中終了時は呼ばない)
                    if ( null != LogicViewModel.LicenseManager &&
                        !LogicViewModel.IsReleaseLicenseCompleted )
                    {
                        // Release is skipped when the status was Hidden. The
                        // window state save below is skipped in the same case.
                        if ( !DtApplicationStatus.Hidden.Equals( status ) )
                        {
                            // Uses the same argument as the resident path and records completion,
                            // so no later call in this session repeats the release.
                            DtLicenseArgument arg = DtLicenseArgument.LICENSEFUNC_R_NONE;
                            bool releaseResult =
                                LogicViewModel.LicenseManager.Release( arg );
                            LogicViewModel.IsReleaseLicenseCompleted = true;
                            CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION,
                                "LicenseManager.Release Result={0}", releaseResult );
                        }
                    }

                    //メインブラウザ終了処理(ドキュメントモニタ停止等)
                    LogicViewModel.Agent.MainBrowserController.DisposeResource();

                    // 保存対象外
                    if ( DtApplicationStatus.Hidden.Equals( status ) )
                    {
                        // While the status is Hidden the window state is not
                        // written; the log text records that the window is hidden then.
                        CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION, 
                            "MainWindowViewModel was not saved. Because, mainwindow status is Hidden. at {0}", 
                            GetType().Name + "." + 
                            CIwLogger.GetMethodName( "executeMainClosingCommandCore" ) );
                    }
                    else
                    {
                        // 状態の保存
                        saveMainWindowViewModel();
                    }

                    // 印刷ビューアの終了
                    LogicViewModel.Agent.PreviewHelper.Terminate();

                    // NavigationPanePlugInの呼び出し
                    LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().Shutdown( LogicViewModel );

                    // OutputBarManager が存在する場合
                    if ( LogicViewModel.IsExistenceOfOutputBarManager )
                    {
                        // 常駐タスク(Monitor、AutoCheckin)を終了する
                        LogicViewModel.OutputBarManager.Controller.Shutdown();
                    }

                    // MainWindow
                    if ( DtBrowserType.MainBrowser.Equals( LogicViewModel.Agent.Browser.Type ) )
                    {
                        // Temporary files are removed last, after the plug-in point manager and
                        // the output bar tasks have been shut down.
                        mainWindowClosed();
                    }
                }
                // True on every path that reaches here without an exception, whether or not the
                // close was cancelled; Args.Cancel carries that decision.
                return true;
            }
            catch ( Exception ex )
            {
                // Any exception is logged and the method still answers true. If the close was not
                // cancelled, the status is forced to ClosingForProcessShutdown, and the document
                // monitor end delegate runs if one is set.
                CDtDefines.Logger.LogErrorException( ex );

                if ( !i_commandParameter.Args.Cancel )
                {
                    LogicViewModel.Agent.Browser.ApplicationStatus =
                        DtApplicationStatus.ClosingForProcessShutdown;
                }
                if ( null != LogicViewModel.Agent.MainBrowserController.EndDocumentMonitorDelegate )
                {
                    LogicViewModel.Agent.MainBrowserController.EndDocumentMonitorDelegate();
                }
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName( "executeMainClosingCommandCore" ), null );
            }
        }
        
        /// <summary>
        /// 「メインブラウザ」の「MainClosingコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private bool executeMainClosingCommand( CDtCommandParameter<CancelEventArgs> i_commandParameter )
        {
            bool result = false;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainClosingCommand" ), null );

                // A missing parameter or missing Args answers true with no teardown, because there
                // is no way to set Cancel on the close event.
                if ( null == i_commandParameter || null == i_commandParameter.Args )
                {
                    return true;
                }
                // Reentrancy guard. A close that arrives while the core is still running, such as
                // one dispatched while the core pumps messages through DoEvents, is cancelled and
                // answered true.
                if ( m_isExecuteMainClosing )
                {
                    if ( null != i_commandParameter && null != i_commandParameter.Args )
                    {
                        i_commandParameter.Args.Cancel = true;
                    }
                    result = true;
                }
                else
                {
                    try
                    {
                        // The flag is cleared in finally, so a core that throws still lets the
                        // next close request run normally.
                        m_isExecuteMainClosing = true;
                        result = executeMainClosingCommandCore( i_commandParameter );
                    }
                    finally
                    {
                        m_isExecuteMainClosing = false;
                    }
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeMainClosingCommand" ), "Return = {0}", result );
            }
        }

        /// <summary>
        /// MAIN Windowのクローズ時における、処理を記述するメソッドです。
        /// </summary>
        private void mainWindowClosing()
        {
            // メインウィンドウ表示中のみ
            if( DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type ) )
            {
                // The checkout folder check runs only for a non-exit shutdown type. The three exit
                // types skip it, matching the launcher lookup rule in the closing core.
                if ( !DtShutdownType.ExitAndRegist.Equals(LogicViewModel.Agent.Browser.ShutdownType ) &&
                    !DtShutdownType.ExitAndUnregist.Equals( LogicViewModel.Agent.Browser.ShutdownType ) &&
                    !DtShutdownType.ExitAndUnregistLogOffOrShutdown.Equals( LogicViewModel.Agent.Browser.ShutdownType ) )
                {
                    // チェックアウト連携ファイルチェックアウトフォルダ出力
                    CDtAutoCheckInUtility.CheckCheckoutFolder( LogicViewModel.Agent.OwnerWindow );
                }
            }
        }

        /// <summary>
        /// MAIN WindowのClosedイベント発生時に、
        /// 残しておいても邪魔になる残存ファイルを削除するメソッドです。
        /// </summary>
        private void mainWindowClosed()
        {
            // メインウィンドウ表示中のみ
            if ( DtBrowserType.MainBrowser.Equals( LogicViewModel.Agent.Browser.Type ) )
            {
                // 外部連携ファイル格納フォルダ残存ファイル削除
                if ( !LogicViewModel.Agent.MainBrowserController.IsSavedFileAtExternalClosing )
                {
                    // The file cache is kept when IsSavedFileAtExternalClosing is set.
                    // saveMainWindowViewModel skips its save under the same flag.
                    CDtFileCacheManager.ClearCache();
                }
            }

            // 残存する定型ショートカットをすべて削除する
            CDtShortcutManager.DeleteTemporaryFile();

            // 仮付き排他制御に使われるreadonlyファイルが残っていれば削除する
            CDtAutoCheckInUtility.DeleteReadOnlyFile();

            // IWE PDF抽出機能に使われた一時ファイル群を削除する
            CDtIwePdfManager.DeleteTemporaryFile();

            // FaxLib PDF抽出機能に使われた一時ファイル群を削除する
            CDtFaxLibPdfManager.DeleteTemporaryFile();
        }

        /// <summary>
        /// ブラウザのメッセージボックス表示を行います。
        /// </summary>
        /// <param name="i_messageData">
        /// ブラウザのメッセージデータ。
        /// </param>
        /// <param name="i_shutdownType">
        /// シャットダウンタイプ。
        /// </param>
        private void showBrowserMessageBox( CDtMessageData i_messageData, DtShutdownType i_shutdownType )
        {
            // ExitAndUnregist gets a log line with the message id instead of a modal dialog. Every
            // other shutdown type shows the box over the owner window.
            if ( DtShutdownType.ExitAndUnregist.Equals( i_shutdownType ) )
            {
                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION, "MessageId:{0} at {1}",
                    i_messageData.MessageId,
                    GetType().Name + "." + 
                    CIwLogger.GetMethodName( "showBrowserMessageBox" ) );
            }
            else
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox( 
                    LogicViewModel.Agent.OwnerWindow, i_messageData );
            }
        }

        /// <summary>
        /// MainWindow状態を保存します。
        /// </summary>
        private void saveMainWindowViewModel()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "saveMainWindowViewModel" ), null );

                // Saves only for the main browser, and only when IsSavedFileAtExternalClosing is
                // false. Other browser types return without writing anything.
                if ( DtBrowserType.MainBrowser.Equals( LogicViewModel.Agent.Browser.Type ) &&
                     !LogicViewModel.Agent.MainBrowserController.IsSavedFileAtExternalClosing )
                {
                    // The path is built by plain string concatenation of the local user-neutral
                    // app-data root and the main window XML file path constant.
                    string path = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + 
                        CDtBrowserDataFileConstants.USER_SETTINGS_MAIN_WINDIOW_XML_FILE_PATH;

                    // Directory.GetParent gives the folder containing the file path. The folder is
                    // created when missing, because writing a file into a nonexistent directory
                    // fails.
                    var parentDirectoryInfo = Directory.GetParent( path );

                    // ファイル格納フォルダが存在しない場合は新規作成する。
                    if ( !Directory.Exists( parentDirectoryInfo.FullName ) )
                    {
                        Directory.CreateDirectory( parentDirectoryInfo.FullName );
                    }
                    LogicViewModel.Agent.Browser.WindowXmlDocument.SaveWindowXmlDocument( path );
                }
            }
            catch ( Exception ex )
            {
                // Failures are wrapped, logged and swallowed. A failed save does not interrupt the
                // closing sequence that calls this method.
                CDtBrowserXmlSaveException de = new CDtBrowserXmlSaveException(
                    "XML設定ファイル保存時にエラーが発生しました。", ex );
                CDtDefines.Logger.LogErrorException( de );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "saveMainWindowViewModel" ), null );
            }
        }

        /// <summary>
        /// 自動実行中のタスクの確認を行います。
        /// </summary>
        /// <returns>
        /// 自動実行中のタスクが存在しない場合に
        /// DtAutoExecutionTaskHandling.None を返します。
        /// </returns>
        private DtAutoExecutionTaskHandling confirmContinueAutoExecutionTask()
        {
            // None is the answer whenever the entry conditions below are not met or no
            // auto-execution task exists.
            DtAutoExecutionTaskHandling result = DtAutoExecutionTaskHandling.None;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName( "confirmContinueAutoExecutionTask" ), null );
                // The prompt is considered only when standby is unchecked, the close came from the
                // system tray, or the OS is shutting down or logging off. Otherwise None is
                // returned at once and the loop is left running.
                if ( !CDtBasicSystemSettingManager.IsImageWareDesktopStandbyChecked ||
                    LogicViewModel.Agent.MainBrowserController.IsClosedFromSystemTray ||
                    LogicViewModel.Agent.MainBrowserController.IsOSShutdownOrLogOff )
                {
                    CDtAutoExecutionTaskManager autoExecMgr = LogicViewModel.AutoExecutionTaskManager;
                    // The task loop is suspended before the existence check, so the loop is paused
                    // while the question is asked and the prompt is shown.
                    autoExecMgr.SuspendThreadLoop();

                    if ( autoExecMgr.IsExistAutoExecutionTask() )
                    {
                        // 確認メッセージ【MG_AEF_0017】を表示する。
                        CDtMessageBoxResultData msbResult =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData( "MG_AEF_0017" ) );

                        // isBusy stays true for Yes and No, which both go on to the busy display
                        // and task shutdown below. Only the default answer clears it.
                        bool isBusy = true;
                        switch ( msbResult.MessageResult )
                        {
                            case DtMessageResult.Yes:
                                CDtDefines.Logger.LogComment( 1,
                                    "no wait auto execution task.", null );
                                // Yes means do not wait: the running folder tasks are cancelled in
                                // the block below.
                                result = DtAutoExecutionTaskHandling.CancelWaitShutdown;
                                break;
                            case DtMessageResult.No:
                                CDtDefines.Logger.LogComment( 1,
                                    "wait auto execution task.", null );
                                // No means wait: the block below waits for the current task to
                                // finish before shutdown continues.
                                result = DtAutoExecutionTaskHandling.WaitAndShutdown;
                                break;
                            default:
                                CDtDefines.Logger.LogComment( 1,
                                    "resume auto execution task.", null );
                                // Any other answer resumes the loop, clears IsClosedFromSystemTray
                                // and returns CancelShutdown, which makes the caller cancel the
                                // close.
                                autoExecMgr.ResumeThreadLoop();
                                LogicViewModel.Agent.MainBrowserController.IsClosedFromSystemTray =
                                    false;
                                result = DtAutoExecutionTaskHandling.CancelShutdown;
                                isBusy = false;
                                break;
                        }
                        // ビジー表示と処理停止を行う
                        if ( isBusy )
                        {
                            try
                            {
                                // ビジー表示を行う
                                LogicViewModel.ActionCommandInvoker.CursorWaitSetting = true;
                                // DoEvents lets the wait cursor appear before the blocking
                                // deletion and wait begin on this thread.
                                CDtBrowserUtility.DoEvents();

                                // フォルダタスクを削除する
                                autoExecMgr.DeleteFolderTasks();

                                // WaitAndShutdown blocks until the current task finishes.
                                // CancelWaitShutdown cancels the running folder tasks instead,
                                // which also stops their element tasks.
                                if ( DtAutoExecutionTaskHandling.WaitAndShutdown == result )
                                {
                                    // 現在の処理が完了するのを待つ
                                    autoExecMgr.WaitCurrentFinish();
                                }
                                else
                                {
                                    // 実行中のフォルダタスクが停止する為
                                    // エレメントタスクも停止する
                                    autoExecMgr.CancelRunningFolderTasks();
                                }
                            }
                            finally
                            {
                                // ビジー表示を解除する。
                                if ( LogicViewModel.ActionCommandInvoker.CursorWaitSetting )
                                {
                                    LogicViewModel.ActionCommandInvoker.CursorWaitSetting = false;
                                }
                                // Terminate runs in finally for both Yes and No, even if the
                                // deletion, wait or cancellation throws. The cursor flag is
                                // cleared first.
                                autoExecMgr.Terminate();
                            }
                        }
                    }
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + "." +
                    CIwLogger.GetMethodName( "confirmContinueAutoExecutionTask" ), "Return = {0}", result );
            }
        }
        #endregion
        #region Internal methods

        /// <summary>
        /// 「メインブラウザ」の「MainClosedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        internal static bool canExecuteMainClosedCommand()
        {
            try
            {
                // Internal and static, unlike most handlers here. It only logs and answers true.
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteMainClosedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteMainClosedCommand"), null);
            }
        }

        /// <summary>
        /// 「メインブラウザ」の「MainClosedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        internal static bool executeMainClosedCommand()
        {
            try
            {
                // The main browser Closed handler only logs and reports true. All teardown happens
                // in the closing path.
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("executeMainClosedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("executeMainClosedCommand"), null);
            }
        }

        /// <summary>
        /// 起動完了待ち処理を開始する際の処理を実行します。
        /// </summary>
        /// <param name="i_sender">
        /// イベント発生源。
        /// </param>
        /// <param name="i_e">
        /// イベントの引数。
        /// </param>
        private void doBrowserDelayStartUpWorkEventHandler(object i_sender,DoWorkEventArgs i_e)
        {
            try
            {
                // Runs on the worker's thread-pool thread. UI work is handed to Agent.Invoke or
                // Agent.BeginInvoke, and the thread id recorded in CDtXmlFileAccess is reset to 0
                // by the completed handler.
                CDtDefines.Logger.LogPerformanceStart( "doBrowserDelayStartUpWorkEventHandler" );
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "doBrowserDelayStartUpWorkEventHandler" ), null );

                // 起動完了待機スレッドのスレッドID取得
                CDtXmlFileAccess.BrowserDelayStartUpThreadId = Thread.CurrentThread.ManagedThreadId; 

                // メインブラウザのpdfl_initialize実施
                if ( null != LogicViewModel.Agent.MainBrowserController.InitializePDFLDelegate )
                {
                    // The initialization delegate runs through Agent.Invoke only when it is set.
                    // Otherwise that step is skipped without logging.
                    LogicViewModel.Agent.Invoke( LogicViewModel.Agent.MainBrowserController.
                        InitializePDFLDelegate );
                }

                // 印刷ビューアの初期化処理
                LogicViewModel.Agent.PreviewHelper.Initialize(
                    LogicViewModel.PlugInManager ,
                    LogicViewModel.EditorProcessManager , 
                    new Func< IDtViewItemInfo , string , string >(
                        CDtLogicViewModelUtility.GetCPDFLSaveFilePath ) );

                // カーソル表示
                updateCursorWaitForAppStarting();

                // ビューへショートカットでのヘッダ列構成展開を行う。
                executeActionCommand();

                // RibbonTabを変更する。
                if ( null != LogicViewModel.Agent.MainBrowserController.ChangeRibbonTabDelegate )
                {
                    // 起動待ちはメインスレッドで実行。
                    LogicViewModel.Agent.BeginInvoke( LogicViewModel.Agent.MainBrowserController.
                        ChangeRibbonTabDelegate );
                }

                // 入出力バーのアイテムをSTAスレッドで作成する。
                Thread workerThread = new Thread( new ThreadStart( 
                    createInputOutputBarItem ) );
                // Input and output bar items are built on a dedicated STA thread, because WPF
                // objects need an STA apartment. Join blocks this worker until they are done, so
                // the cursor is restored only afterwards.
                workerThread.IsBackground = true;
                workerThread.SetApartmentState( ApartmentState.STA );
                workerThread.Start();
                workerThread.Join();

                // カーソル表示を解除
                restoreCursor();

                // ドキュメントのDocumentMonitoringを開始する
                if ( null != LogicViewModel.Agent.MainBrowserController.
                    StartDocumentMonitorDelegate )
                {
                    // Document monitoring starts after the bar items exist and the cursor has been
                    // restored, and only when the start delegate is set.
                    LogicViewModel.Agent.MainBrowserController.StartDocumentMonitorDelegate();
                }

                // ライブラリマネージャ初期化。
                CDtLibraryManager libMgr = CDtLibraryManager.GetInstance();
                // GetInstance may return null. Plug-ins load only when an instance exists.
                if ( null != libMgr )
                {
                    libMgr.LoadPlugin();
                }

                // ライブラリマネージャ初期化後にApplication状態確認を行う(シャットダウンのみ対応)。
                DtApplicationStatus appStatus = DtApplicationStatus.Unknown;
                // ApplicationStatus is read on the UI side through Agent.Invoke into a captured
                // local that starts as Unknown.
                Action getApplicationStatusDelgate = () =>
                {
                    appStatus = LogicViewModel.Agent.Browser.ApplicationStatus;
                };
                this.LogicViewModel.Agent.Invoke( getApplicationStatusDelgate );
                // If a close has already switched the status to ClosingForProcessShutdown, startup
                // stops here. The editor process, DB manager, fax monitors, auto check-in interval
                // and hot-folder icons are then never started.
                if ( DtApplicationStatus.ClosingForProcessShutdown.Equals( appStatus ) )
                {
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION,
                        "ApplicationStatus is ClosingForProcessShutdown. at {0}",
                        GetType().Name + "." + 
                        CIwLogger.GetMethodName( "doBrowserDelayStartUpWorkEventHandler" ) );
                    return;
                }

                // プロセス起動
                CDtDefines.Logger.LogPerformanceStart( "StartEditorProcess" );
                // The editor process start has its own timer, nested inside the overall handler
                // timer.
                LogicViewModel.EditorProcessManager.StartEditorProcess();
                CDtDefines.Logger.LogPerformanceEnd( "StartEditorProcess" );

                // DBManagerを起動する。
                if ( null != LogicViewModel.Agent.MainBrowserController.StartDBManagerDelegate )
                {
                    LogicViewModel.Agent.MainBrowserController.StartDBManagerDelegate();
                }

                // 登録済みFaxライブラリの確認
                if ( null != LogicViewModel.Agent.MainBrowserController.CheckRegisteredFaxLibraryDelegate )
                {
                    // Each optional controller delegate runs only when set. A missing one is
                    // skipped silently and the remaining steps still run.
                    LogicViewModel.Agent.MainBrowserController.CheckRegisteredFaxLibraryDelegate();
                }

                // Fax送信ログ監視タスクの開始
                if ( null != LogicViewModel.Agent.MainBrowserController.StartFaxSendLogJobMonitorDelegate )
                {
                    LogicViewModel.Agent.MainBrowserController.StartFaxSendLogJobMonitorDelegate();
                }

                // 外部連携ファイルチェックアウト判定タスク開始。
                LogicViewModel.Agent.Browser.DelayManager.SetDeleyInterval(
                    DtDelayType.AutoCheckIn,
                    CDtCabinetPlugInDataManager.DelayTimerInterval );

                // ホットフォルダ状態判定
                CDtHotFolderConstants.ChangeAllHotFolderIcon();
                CDtHotFolderConstants.ChangeWorkingFolderHFIcon();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "doBrowserDelayStartUpWorkEventHandler" ), null );
                CDtDefines.Logger.LogPerformanceEnd( "doBrowserDelayStartUpWorkEventHandler" );
            }
        }

        /// <summary>
        /// 起動完了待ち処理が終了した際の処理を実行します。
        /// </summary>
        /// <param name="i_sender">
        /// イベント発生源。
        /// </param>
        /// <param name="i_e">
        /// イベントの引数。
        /// </param>
        private void runBrowserDelayStartUpWorkCompletedEventHandler( 
            object i_sender, RunWorkerCompletedEventArgs i_e )
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart(
                    "runBrowserDelayStartUpWorkCompletedEventHandler" );
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                     CIwLogger.GetMethodName( 
                         "runBrowserDelayStartUpWorkCompletedEventHandler" ), null );

                // An exception from DoWork arrives in Error. It is logged and rethrown, and the
                // finally still clears the cursors and the thread id.
                if ( null != i_e.Error )
                {
                    CDtDefines.Logger.LogErrorException( i_e.Error );
                    throw i_e.Error;
                }
                
                // InputOutputBarLabel表示処理
                LogicViewModel.OutputBarManager.Controller.InitializeAtContentRendered();
            }
            finally
            {
                // Both cursor flags are cleared whatever happened, ending the wait state set at
                // content render and the app-starting state set during startup.
                if ( LogicViewModel.ActionCommandInvoker.CursorWaitSetting )
                {
                    LogicViewModel.ActionCommandInvoker.CursorWaitSetting = false;
                }
                if ( LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings )
                {
                    LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings = false;
                }
                
                // 起動完了待機スレッドのスレッドIDクリア
                CDtXmlFileAccess.BrowserDelayStartUpThreadId = 0;

                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( 
                    "runBrowserDelayStartUpWorkCompletedEventHandler" ), null );
                CDtDefines.Logger.LogPerformanceEnd(
                    "runBrowserDelayStartUpWorkCompletedEventHandler" );
            }
        }

        /// <summary>
        /// 定型ショートカットによるTreeの表示制御を実行します。
        /// </summary>
        private void executeActionCommand()
        {
            bool canAddressExpandCommand = true;
            CDtShortcutManager shortcutReadWrite =
                new CDtShortcutManager( LogicViewModel );

            bool isMainWindowStatusCollapsed = false;
            string[] commandLineArgs = null;
            // Temporary command-line args, when present, take priority over the process args and
            // are used up: they are read, cleared, and the window is treated as collapsed.
            if ( null != LogicViewModel.Agent.MainBrowserController.GetTempCommandLineArgs() )
            {
                commandLineArgs = LogicViewModel.Agent.MainBrowserController.GetTempCommandLineArgs();
                LogicViewModel.Agent.MainBrowserController.SetTempCommandLineArgs( null );
                isMainWindowStatusCollapsed = true;
            }
            else
            {
                // Otherwise the process command line is used; Environment.GetCommandLineArgs puts
                // the executable path in the first element.
                commandLineArgs = Environment.GetCommandLineArgs();
            }
            //【左ツリー制御】
            //ローカル定型ショートカットが存在する場合
            //【AddressExpandコマンド】
            List<string> shortcutPath = 
                shortcutReadWrite.ReadLocalShortcutFile(
                    commandLineArgs )
                as List<string>;
            
            //【iWRファイルを操作する定型ショートカットかどうか】
            bool canShortcutCabinetEntryCommand = CDtBrowserCheckUtility.IsIwr( shortcutPath[0] );

            //【Cabinetパス起動処理】
            CDtCommandParameter<string> parameter = new CDtCommandParameter<string>( 
                DtCommandId.CabinetEntryManualStartUp, string.Empty );

            //【サンプル配膳起動処理】
            bool canSampleCabinetEntryCommand = LogicViewModel.CanExecute( parameter );
            
            // The queued action uses shortcutPath by size. Exactly two entries expand entry 0 with
            // entry 1 as the second path; otherwise entry 0 is used alone.
            bool canAutoCheckinCommand = false;
            //【自動チェックインコマンド】
            if( DtBrowserType.MainBrowser.Equals( 
                LogicViewModel.Agent.Browser.Type) &&
                CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn )
            {
                // Auto check-in starts only for the main browser and only when the system setting
                // enables it.
                canAutoCheckinCommand = true;
            }
            
            // 画面表示後、UIスレッドで非同期処理をする。
            Action mouseDragDownAction =
                () =>
                {
                    // IsBrowserWindowLoadedEvent is set around the expand commands and cleared in
                    // finally, so it marks these executions as part of window loading.
                    if ( canAddressExpandCommand )
                    {
                        try
                        {
                            if ( null != LogicViewModel.LogicStatus )
                            {
                                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = true;
                            }

                            // Two entries: expand to entry 0, with entry 1 passed as the second
                            // address.
                            if ( 2 == shortcutPath.Count )
                            {
                                LogicViewModel.Execute(
                                    CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(
                                        null,
                                        false,
                                        true,
                                        shortcutPath[0], shortcutPath[1] ) );
                            }
                            else if ( !string.IsNullOrEmpty( shortcutPath[0] ) &&
                                !canShortcutCabinetEntryCommand )
                            {
                                // A non-empty single path that IsIwr does not accept expands
                                // directly, unless the reader set IsOperationByIwcFilePath. In
                                // that case a viewer start command runs instead.
                                if ( !shortcutReadWrite.IsOperationByIwcFilePath )
                                {
                                    LogicViewModel.Execute(
                                        CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(
                                            null,
                                            false,
                                            true,
                                            shortcutPath[0], string.Empty ) );
                                }
                                else
                                {
                                    // A collapsed startup, where temporary args were used, gives
                                    // IWcViewerStartUp. A normal command line gives
                                    // IWcVFileCommandLineStartUp.
                                    if ( isMainWindowStatusCollapsed )
                                    {
                                        LogicViewModel.Execute(
                                            new CDtCommandParameter<List<string>>(
                                                DtCommandId.IWcViewerStartUp, shortcutPath ) );
                                    }
                                    else
                                    {
                                        LogicViewModel.Execute(
                                            new CDtCommandParameter<List<string>>(
                                                DtCommandId.IWcVFileCommandLineStartUp,
                                                shortcutPath ) );
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if ( null != LogicViewModel.LogicStatus )
                            {
                                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = false;
                            }
                        }
                    }
                    // サンプル配膳が可能な場合
                    if ( canSampleCabinetEntryCommand )
                    {
                        // When both apply, the sample entry command runs with the shortcut path
                        // stored for it, and the shortcut-only entry command below is skipped.
                        if ( canShortcutCabinetEntryCommand )
                        {
                            // 起動完了待機スレッドから起動できないため、
                            // 一時変数にパスを格納して配膳処理を実行する
                            LogicViewModel.Agent.MainBrowserController.TempIwrFilePath =
                                shortcutPath[0];
                        }

                        LogicViewModel.Execute( parameter );
                    }
                    else if ( canShortcutCabinetEntryCommand )
                    {
                        // 起動完了待機スレッドから起動できないため、
                        // 一時変数にパスを格納して配膳処理を実行する
                        LogicViewModel.Agent.MainBrowserController.TempIwrFilePath =
                            shortcutPath[0];

                        // 【Cabinet配膳処理】
                        LogicViewModel.Execute(
                            new CDtCommandParameter( DtCommandId.CabinetEntryShortcutStartUp ) );
                    }

                    // 自動チェックインタイマーを開始する
                    if ( canAutoCheckinCommand )
                    {
                        // The auto check-in timer start is queued last, after any address
                        // expansion or entry command in this action.
                        mainWindowContentRendered();
                    }
                };
            // The whole action is queued to the UI thread with BeginInvoke, so this method returns
            // before any of it runs.
            LogicViewModel.Agent.BeginInvoke( mouseDragDownAction );

            // サンプル配膳を行わない場合は、プロセス監視を開始する
            if ( !canSampleCabinetEntryCommand )
            {
                // Process monitoring starts from the background thread, possibly before the queued
                // action has run.
                CDtProcessMonitor.StartMonitorForBeginners( LogicViewModel );
            }
        }

        /// <summary>
        /// MainWindowのContentRenderedの処理を行います。
        /// </summary>
        private void mainWindowContentRendered()
        {
            // Queues AutoCheckInTimerPostStart through the auto check-in action command instead of running
            // it now. Nothing happens when LogicViewModel is null or no command comes back.
            if ( null != LogicViewModel )
            {
                // The single argument is the parameter naming the post-start step.
                // GetActionCommand builds the auto check-in command from it.
                object[] args = new object[1] { 
                    new CDtCommandParameter( DtCommandId.AutoCheckInTimerPostStart ) };

                //遅延呼び出し用アクションコマンド
                IDtActionCommandInvokable command = LogicViewModel.GetActionCommand(
                    DTActionCommandType.AutoCheckInCommand, args );

                if ( null != command )
                {
                    //遅延呼び出し
                    LogicViewModel.ActionCommandInvoker.PushActionCommand(
                        command );
                }
            }
        }

        /// <summary>
        /// 入出力バー上の各アイコンを作成します。
        /// </summary>
        private void createInputOutputBarItem()
        {
            // InputBarのアイテム作成
            LogicViewModel.InputBarManager.SetInputBarItem( LogicViewModel );

            // OutputBarのアイテム作成
            LogicViewModel.OutputBarManager.Controller.SetOutputBarItem( LogicViewModel );
        }

        /// <summary>
        /// マウスカーソルを更新する。
        /// </summary>
        private void updateCursorWaitForAppStarting()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "updateCursorWaitForAppStarting" ), null );

                // Switches to the app-starting cursor and drops the wait cursor set at content
                // render. Each flag is written only when it differs from the target.
                Action updateCursorDelgate = () =>
                {
                    // マウスカーソルをUpdateCursorWaitForAppStarting状態とする。
                    if ( !LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings )
                    {
                        LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings = true;
                    }
                    if ( LogicViewModel.ActionCommandInvoker.CursorWaitSetting )
                    {
                        LogicViewModel.ActionCommandInvoker.CursorWaitSetting = false;
                    }
                };
                // Runs through Agent.Invoke because the cursor flags are UI state and this method
                // is called from the startup worker thread.
                LogicViewModel.Agent.Invoke( updateCursorDelgate );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "updateCursorWaitForAppStarting" ), null );
            }
        }

        /// <summary>
        /// マウスカーソルを回復する。
        /// </summary>
        private void restoreCursor()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "restoreCursor" ), null );

                //マウスカーソルのAppStarting状態を解除する。
                Action restoreCursorDelegate = () =>
                {
                    // Clears only the app-starting flag; the wait flag was already dropped by
                    // updateCursorWaitForAppStarting.
                    if ( LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings )
                    {
                        LogicViewModel.ActionCommandInvoker.CursorAppStartingSettings = false;
                    }
                };
                LogicViewModel.Agent.Invoke( restoreCursorDelegate );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "restoreCursor" ), null );
            }
        }
        #endregion Private methods

        #region External Browserコマンド 

        #region FileBrowser

        #region 「FileBrowser」の「FileBrowserInitializedコマンド」

        /// <summary>
        /// 「FileBrowser」の「FileBrowserInitializedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFileBrowserInitializedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFileBrowserInitializedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFileBrowserInitializedCommand"), null);
            }
        }

        /// <summary>
        /// 「FileBrowser」の「FileBrowserInitializedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合は true 、コマンドの実行に失敗した場合は false 。
        /// </returns>
        private bool executeFileBrowserInitializedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserInitializedCommand" ), null );

                // ウィンドウの表示の前に
                CDtLogicViewModelUtility.SetNavigationTabItem(
                    CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH +
                    "CommonDialogNavigationTabItem.xml",
                    DtTabId.Zero, LogicViewModel );
                // Same tab setup as the main browser, but loaded from
                // CommonDialogNavigationTabItem.xml. The folder-dialog initialize and refresh
                // commands also end up here.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserInitializedCommand" ), null );
            }
        }
        #endregion

        #region 「FileBrowser」の「FileBrowserContentRenderedコマンド」

        /// <summary>
        /// 「FileBrowser」の「FileBrowserContentRenderedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFileBrowserContentRenderedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFileBrowserContentRenderedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFileBrowserContentRenderedCommand"), null);
            }
        }

        /// <summary>
        /// 「FileBrowser」の「FileBrowserContentRenderedコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合は true 、コマンドの実行に失敗した場合は false 。
        /// </returns>
        private bool executeFileBrowserContentRenderedCommand( CDtCommandParameter i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserContentRenderedCommand" ), null );

                CDtCommandParameter<CDtLibraryFileData> param =
                    i_commandParameter as CDtCommandParameter<CDtLibraryFileData>;
                // A parameter of another type, or one without args, answers true without expanding
                // anything. The finally still resets IsBrowserWindowLoadedEvent.
                if ( null == param || null == param.Args )
                {
                    return true;
                }

                // Set for the duration of the expand command below and reset in finally, even if
                // the expand throws.
                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = true;
                
                //表示先指定フォルダを取得
                string address = LogicViewModel.Agent.Browser.Status.CurrentAddress;
                // A root supplied by the caller is used as given. It is looked up from the
                // checkout management file only when the current address is set and no root was
                // given.
                string rootAddress = param.Args.RootLocation;
                //引数で表示先フォルダが指示されていなければ連携ファイル情報から取得する
                if ( !string.IsNullOrEmpty( address ) && 
                    string.IsNullOrEmpty( rootAddress ) )
                {
                    string basePath = string.Empty;
                    if ( null != param.Args.Locations &&
                        param.Args.Locations.Count > 0 )
                    {   //一つ目のファイルのパスを取得
                        // Only the first location is used for the lookup. With no locations,
                        // getRootAddress receives an empty string and returns empty.
                        basePath = param.Args.Locations[ 0 ];
                    }
                    // getRootAddress swallows its own errors, so a failed read leaves rootAddress
                    // empty and the expand still runs.
                    rootAddress = getRootAddress( basePath );
                }

                 // 配膳処理を行う
                LogicViewModel.Execute(
                   CDtLogicViewModelUtility.
                   CreateAddressExpandForSystemParameter(
                   param, true, false, address, rootAddress ) );

                return true;
            }
            finally
            {
                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = false;
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserContentRenderedCommand" ), null );
            }
        }
        
        /// <summary>
        /// 表示先指定フォルダを取得
        /// </summary>
        /// <param name="i_selectedPath">
        /// 起動画面上で選択されたフォルダまたはファイルのパス。
        /// </param>
        /// <returns>
        /// 格納フォルダの格納フォルダ
        /// </returns>
        private static string getRootAddress( string i_selectedPath )
        {
            string result = string.Empty;
            try
            {
                // The checkout management file is read even when i_selectedPath is empty. The
                // matching loop runs only for a non-empty path.
                Collection<DtFileItemBind> items =
                    CDtAutoCheckInUtility.ReadCheckoutMgnFile();
                if ( !string.IsNullOrEmpty( i_selectedPath ) )
                {
                    foreach ( DtFileItemBind item in items )
                    {
                        //連携ファイル情報と一致するファイルフォルダパスが見つかれば
                        if ( item.EqualsLocation( i_selectedPath ) )  
                        {
                            // The first item whose location matches decides. An empty CabinetId
                            // stops the search with an empty result; otherwise CabinetId becomes
                            // the root.
                            if ( string.IsNullOrEmpty( item.CabinetId ) )
                            {
                                //格納フォルダにここに当たる
                                //（正常にはありえない）
                                break;
                            }
                            //格納フォルダをフォルダ指定値に返す
                            result = item.CabinetId;
                            break;
                        }
                    }
                }

                //後ろの\を外す
                if ( !string.IsNullOrEmpty( result ) )
                {
                    // A trailing separator is stripped, so a CabinetId that ends with a separator
                    // is returned without it.
                    result = CDtBrowserPathUtility.RemoveLastSeparator( result );
                }
            }
            catch ( Exception ex )
            {
                // Read or match failures are logged, and the method returns whatever result held
                // at that point, normally empty.
                CDtDefines.Logger.LogErrorException( ex );
                //ファイル参照はいい加減に行うエラーにしない
            }
            return result;
        }
        #endregion

        #region 「FileBrowser」の「FileBrowserClosingコマンド」

        /// <summary>
        /// 「FileBrowser」の「FileBrowserClosingコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFileBrowserClosingCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFileBrowserClosingCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFileBrowserClosingCommand"), null);
            }
        }

        /// <summary>
        /// 「FileBrowser」の「FileBrowserClosingコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private bool executeFileBrowserClosingCommand( 
            CDtCommandParameter<CancelEventArgs> i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserClosingCommand" ), null );

                // A close during an ongoing close is cancelled. Otherwise pending commands are
                // cancelled, IsWindowClosing is set and the view model is disposed, so a second
                // close during disposal is refused.
                if ( LogicViewModel.ActionCommandInvoker.IsWindowClosing )
                {
                    i_commandParameter.Args.Cancel = true;
                }
                else
                {
                    // ダウンロード中のコマンドがあれば取りやめる
                    LogicViewModel.ActionCommandInvoker.CancelAllActionCommand();

                    if ( !LogicViewModel.ActionCommandInvoker.IsWindowClosing )
                    {
                        LogicViewModel.ActionCommandInvoker.IsWindowClosing = true;
                    }

                    // 保存して閉じる（タイマーを閉じる）
                    LogicViewModel.Dispose();
                }
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFileBrowserClosingCommand" ), null );
            }
        }
        #endregion

        #region 「FileBrowser」の「FileBrowserClosedコマンド」

        /// <summary>
        /// 「FileBrowser」の「FileBrowserClosedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFileBrowserClosedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFileBrowserClosedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFileBrowserClosedCommand"), null);
            }
        }

        /// <summary>
        /// 「FileBrowser」の「FileBrowserClosedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private static bool executeFileBrowserClosedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("executeFileBrowserClosedCommand"), null);
                
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("executeFileBrowserClosedCommand"), null);
            }
        }

        #endregion

        #endregion

        #region FolderBrowser

        #region 「FolderBrowser」の「FolderBrowserInitializedコマンド」

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserInitializedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFolderBrowserInitializedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFolderBrowserInitializedCommand"), null);

                // Delegates to the file-browser check inside its own log pair.
                return canExecuteFileBrowserInitializedCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFolderBrowserInitializedCommand"), null);
            }
        }

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserInitializedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private bool executeFolderBrowserInitializedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserInitializedCommand" ), null );

                // Wrapped in its own function log; the work itself is the file-browser tab setup.
                return executeFileBrowserInitializedCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserInitializedCommand" ), null );
            }
        }
        #endregion

        #region 「FolderBrowser」の「FolderBrowserContentRenderedコマンド」

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserContentRenderedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFolderBrowserContentRenderedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFolderBrowserContentRenderedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFolderBrowserContentRenderedCommand"), null);
            }
        }

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserContentRenderedコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合は true 、コマンドの実行に失敗した場合は false 。
        /// </returns>
        private bool executeFolderBrowserContentRenderedCommand( CDtCommandParameter i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserContentRenderedCommand" ), null );

                CDtCommandParameter<CDtLibraryFileData> param =
                    i_commandParameter as CDtCommandParameter<CDtLibraryFileData>;
                // Same early exit as the file-browser handler. The finally still resets the
                // loaded-event flag.
                if ( null == param || null == param.Args )
                {
                    return true;
                }

                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = true;

                //表示先指定フォルダを取得
                string rootAddress = string.Empty;
                // Only a non-empty RootLocation is used; there is no checkout-file lookup here.
                // The expand below also differs from the file browser in its third flag, true here
                // and false there.
                if ( !string.IsNullOrEmpty( param.Args.RootLocation ) )
                {
                    rootAddress = param.Args.RootLocation;
                }

                string address = LogicViewModel.Agent.Browser.Status.CurrentAddress;
                // A separator is appended unless the address already ends with one, names the
                // checkout or working folder, or is blank. A folder path without a trailing
                // separator gets one; an empty address stays empty.
                if ( !CDtBrowserPathUtility.EndsWithSeparator( address ) &&
                    !CDtBrowserCheckUtility.IsCheckoutFolderName( address ) &&
                    !CDtBrowserCheckUtility.IsWorkingFolderName( address ) &&
                    !string.IsNullOrWhiteSpace( address ) )
                {
                    address = CDtBrowserPathUtility.ConcatSeparator(
                        LogicViewModel.Agent.Browser.Status.CurrentAddress );
                }

                // 配膳処理を行う
                LogicViewModel.Execute(
                    CDtLogicViewModelUtility.
                    CreateAddressExpandForSystemParameter(
                    param, true, true, address, rootAddress ) );

                return true;
            }
            finally
            {
                LogicViewModel.LogicStatus.IsBrowserWindowLoadedEvent = false;
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserContentRenderedCommand" ), null );
            }
        }
        #endregion

        #region 「FolderBrowser」の「FolderBrowserClosingコマンド」

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserClosingコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFolderBrowserClosingCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFolderBrowserClosingCommand"), null);

                // Delegates to the file-browser closing check.
                return canExecuteFileBrowserClosingCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("canExecuteFolderBrowserClosingCommand"), null);
            }
        }

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserClosingコマンド」の実行を制御します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス。
        /// </param>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private bool executeFolderBrowserClosingCommand( 
            CDtCommandParameter<CancelEventArgs> i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserClosingCommand" ), null );

                // Folder-dialog closing shares the file-browser closing logic, including the
                // IsWindowClosing guard and the view model Dispose.
                return executeFileBrowserClosingCommand( i_commandParameter );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "executeFolderBrowserClosingCommand" ), null );
            }
        }
        #endregion

        #region 「FolderBrowser」の「FolderBrowserClosedコマンド」

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserClosedコマンド」の実行可否判定を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 、問題が発生した場合はResultにnull。
        /// </returns>
        private static bool canExecuteFolderBrowserClosedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFolderBrowserClosedCommand"), null);
                            
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("canExecuteFolderBrowserClosedCommand"), null);
            }
        }

        /// <summary>
        /// 「FolderBrowser」の「FolderBrowserClosedコマンド」の実行を制御します。
        /// </summary>
        /// <returns>
        /// コマンドの実行に成功した場合はResult結果に true 、コマンドの実行に失敗した場合はResult結果に false 。
        /// </returns>
        private static bool executeFolderBrowserClosedCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtApplicationCommandManager." +
                    CIwLogger.GetMethodName("executeFolderBrowserClosedCommand"), null);

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtApplicationCommandManager."
                    + CIwLogger.GetMethodName("executeFolderBrowserClosedCommand"), null);
            }
        }
        #endregion
        #endregion
        #endregion External Browserコマンド

    #region 表示条件変更に伴う印刷ビューアPreview変更

        /// <summary>
        /// 画像関連のデバイス情報が変更された場合に再度PreviewHelper.Downloadを行う
        /// </summary>
        private void rePreviewForDisplaySettingsChanged()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "rePreviewForDisplaySettingsChanged" ), null );
                // With no view model there is nothing to re-preview. The finally still logs the
                // end.
                if ( null == LogicViewModel )
                {
                    return;
                }
                // Each flag records whether CancelPreview cleared that window's preview. Together
                // they choose the first-execution target and the order of the re-downloads.
                bool doCancelFirstPreview = false;      // MainBrowserのPreview
                bool doCancelSecondPreview = false;     // メモ用PropertyPreviewWindowのPreview

                // MainBrowserのPreview判定
                IDtBrowserViewModel mainBrowser = LogicViewModel.Agent.Browser;
                // The main preview is considered only with exactly one selected item, the preview
                // pane visible, the item a file or working-folder item, and a name that IsPdf or
                // IsIwb accepts.
                if ( null != mainBrowser &&
                     1 == mainBrowser.Status.SelectedFileListItems.Count )
                {
                    // Previewは表示中のみ
                    if ( Visibility.Visible.Equals( mainBrowser.PreviewPaneVisibility ) )
                    {
                        // 選択中ファイルをキャンセル判定
                        IDtViewItemInfo item = mainBrowser.Status.SelectedFileListItems[ 0 ];
                        // Exact type comparison, so subclasses of these two item types do not
                        // qualify.
                        if ( typeof( CDtFileItemWrapper ).Equals( item.GetType() ) ||
                            typeof( CDtWorkingFolderItem ).Equals( item.GetType() ) )
                        {
                            if ( CDtBrowserCheckUtility.IsPdf( item.FileLeafName ) ||
                                CDtBrowserCheckUtility.IsIwb( item.FileLeafName ) )
                            {
                                // If CanUpdateOperation refuses, nothing is cancelled. An auto
                                // update with GetProperty runs for the item's address instead, and
                                // doCancelFirstPreview stays false.
                                if ( CDtCabinetCheckCommon.CanUpdateOperation( LogicViewModel ) )
                                {
                                    // 現在Fileに対して配膳をキャンセル。
                                    doCancelFirstPreview = CDtPreviewCommon.CancelPreview( 
                                        LogicViewModel,
                                        this.LogicViewModel.Agent,
                                        DtPreviewCancelType.ClearOnly,
                                        DtPreviewWindow.MainWindow );
                                }
                                else
                                {
                                    // 自動更新コマンドで更新する
                                    object[] args = new object[2] { 
                                        item.Address, DtAutoUpdateType.GetProperty }; 

                                    CDtCommandParameter<object[]> commandParam = 
                                        new CDtCommandParameter<object[]>(
                                        DtCommandId.FileListAutoUpdateStartUp,
                                        DtBrowserType.MainBrowser,
                                        false,
                                        args );

                                    CDtCabinetCommandUtility.AutoUpdateFileListViewItem(
                                        this.LogicViewModel, commandParam, item.Address );
                                }
                            }
                        }
                    }
                }

                // メモ用PropertyPreviewWindowのPreview判定
                IDtBrowserViewModel propertyPreview =
                    LogicViewModel.Agent.Browser.GetRelatedViewModel(
                    DtBrowserType.PreviewWindow );
                // The preview window is checked the same way, but only plain file items qualify
                // and no update check is made.
                if ( null != propertyPreview &&
                     1 == propertyPreview.Status.SelectedFileListItems.Count )
                {
                    // Previewは表示中のみ
                    if ( Visibility.Visible.Equals( propertyPreview.PreviewPaneVisibility ) )
                    {
                        IDtViewItemInfo item = propertyPreview.Status.SelectedFileListItems[ 0 ];
                        if ( typeof( CDtFileItemWrapper ).Equals( item.GetType() ) )
                        {
                            if ( CDtBrowserCheckUtility.IsPdf( item.FileLeafName ) ||
                                CDtBrowserCheckUtility.IsIwb( item.FileLeafName ) )
                            {
                                // 現在Fileに対して配膳をキャンセル。
                                doCancelSecondPreview = CDtPreviewCommon.CancelPreview(
                                    LogicViewModel,
                                    this.LogicViewModel.Agent,
                                    DtPreviewCancelType.ClearOnly,
                                    DtPreviewWindow.EditPreview );
                            }
                        }
                    }
                }

                // 再配膳の指定を行う
                LogicViewModel.EditorProcessManager.
                    IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;

                // いずれかのウィンドウがアクティブの場合
                if ( ( null != mainBrowser && mainBrowser.IsActive ) ||
                    ( null != propertyPreview && propertyPreview.IsActive ) )
                {
                    // The flag ends up naming the cancelled windows that are not active. Both
                    // cancelled with the main browser active gives EditPreview. Only the main
                    // preview cancelled with the main browser active gives None. Both cancelled
                    // and neither window active gives Both. When both windows report active, the
                    // main browser test wins.
                    if ( doCancelFirstPreview && doCancelSecondPreview )
                    {
                        if ( null != mainBrowser &&
                            mainBrowser.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution =
                                DtPreviewWindow.EditPreview;
                        }
                        else if ( null != propertyPreview &&
                          propertyPreview.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.MainWindow;
                        }
                    }
                    else if ( doCancelFirstPreview )
                    {
                        // Only the main preview was cancelled and the preview window is the active
                        // one, so the flag is MainWindow and the list below is [MainWindow].
                        if ( null != mainBrowser &&
                            mainBrowser.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
                        }
                        else if ( null != propertyPreview &&
                          propertyPreview.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.MainWindow;
                        }
                    }
                    else if ( doCancelSecondPreview )
                    {
                        if ( null != mainBrowser &&
                            mainBrowser.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution =
                                DtPreviewWindow.EditPreview;
                        }
                        else if ( null != propertyPreview &&
                          propertyPreview.IsActive )
                        {
                            LogicViewModel.EditorProcessManager.
                                IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
                        }
                    }
                    else
                    {
                        LogicViewModel.EditorProcessManager.
                            IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
                    }
                }
                // いずれのウィンドウもアクティブでない場合
                else if ( doCancelFirstPreview && doCancelSecondPreview )
                {
                    // With no window active, the flag names what was cancelled: both gives Both,
                    // one gives that window, none gives None.
                    LogicViewModel.EditorProcessManager.
                        IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.Both;
                }
                else if ( doCancelFirstPreview )
                {
                    LogicViewModel.EditorProcessManager.
                        IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.MainWindow;
                }
                else if ( doCancelSecondPreview )
                {
                    LogicViewModel.EditorProcessManager.
                        IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.EditPreview;
                }
                else
                {
                    LogicViewModel.EditorProcessManager.
                        IsDisplaySettingsChangedIsFirstExecution = DtPreviewWindow.None;
                }

                // The active window's download is queued first. Both cancelled with
                // PropertyPreview active gives the flag Main, so EditPreview is inserted at
                // index 0: [EditPreview, Main]. With the main browser active the flag is
                // EditPreview: [Main, EditPreview]. With neither active the flag is Both:
                // [Main, EditPreview].
                List<DtPreviewWindow> winList =
                    new List<DtPreviewWindow>();
                // MainWindow is added first whenever its preview was cancelled. EditPreview goes
                // in front only when the flag is MainWindow.
                if ( doCancelFirstPreview )
                {
                    winList.Add( DtPreviewWindow.MainWindow );
                }
                if ( doCancelSecondPreview )
                {
                    if ( DtPreviewWindow.MainWindow.Equals(
                        LogicViewModel.EditorProcessManager.
                        IsDisplaySettingsChangedIsFirstExecution ) )
                    {
                        winList.Insert( 0, DtPreviewWindow.EditPreview );
                    }
                    else
                    {
                        winList.Add( DtPreviewWindow.EditPreview );
                    }
                }

                // Each cancelled window gets a preview download command with an Unknown command
                // id, pushed in list order.
                foreach ( DtPreviewWindow win in winList )
                {
                    CDtCabinetCommandUtility.PushPreviewDownloadCommand(
                        LogicViewModel,
                        new CDtCommandParameter( DtCommandId.Unknown ), win );
                }
            }
            catch ( Exception exception )
            {
                // Any failure is logged and swallowed. Downloads pushed before the failure are not
                // withdrawn.
                CDtDefines.Logger.LogErrorException( exception );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "rePreviewForDisplaySettingsChanged" ), null );
            }
        }

    #endregion 表示条件変更に伴う印刷ビューアPreview変更

        /// <summary>
        /// プレビュー編集中の場合に、編集内容の確定または中止を行います。
        /// </summary>
        /// <returns>
        /// 継続可能時はtrueを、継続不能時はfalseを返す。
        /// </returns>
        private bool previewEditFix()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "previewEditFix" ), null );
                // Nothing needs settling unless a preview edit is open; in that case the final
                // true lets the close continue.
                if ( LogicViewModel.Agent.Browser.Status.IsEditPreview )
                {
                    // An executing command blocks the close: the command list is logged,
                    // ShutdownType is reset to None and false is returned.
                    if ( LogicViewModel.ActionCommandInvoker.IsExecutingCommand )
                    {
                        LogicViewModel.ActionCommandInvoker.WriteLogExecutingCommandList();

                        // 終了キャンセルがメッセージ表示完了後にセットされるため
                        LogicViewModel.Agent.Browser.ShutdownType = DtShutdownType.None;
                        return false;
                    }

                    // 編集終了、編集中止で終了命令が発行されている不具合に対する対策。
                    DtPreviewEditType editType = DtPreviewEditType.EditCancel;
                    IDtViewItemInfo dtViewItem = null;
                    // The selected item is used only when exactly one is selected. Otherwise
                    // dtViewItem stays null and the prompt shows an empty file name.
                    if ( LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 1 )
                    {
                        dtViewItem = LogicViewModel.Agent.Browser.Status.
                            SelectedFileListItems[ 0 ];
                    }

                    /*
                     * IsModifiedの状態に応じて
                     *   編集データを保存するかどうかを問合せるメッセージボックスを表示し、
                     *   結果に応じて処理を継続もしくは中断する。
                     */
                    if ( LogicViewModel.Agent.Browser.Status.IsModifiedPreview )
                    {
                        // MessageBoxの表示。
                        CDtBrowserUtility.SetCurrentWindowActiveAndTopMostAndNormal(
                            LogicViewModel.Agent.OwnerWindow );
                        string fileLeafName = string.Empty;
                        if ( null != dtViewItem )
                        {
                            fileLeafName = dtViewItem.DisplayFileLeafName;
                        }
                        CDtMessageData msgData =
                            CDtMessageBoxHelper.GetMessageData( "MG_BSR_0025", fileLeafName );

                        // Yes saves with EditOk and No discards with EditCancel. Cancel stops the
                        // close, and any other answer keeps the default EditCancel.
                        CDtMessageBoxResultData result =
                            CDtMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow, msgData );
                        
                        // メッセージボックスで【はい】が選択された場合
                        if ( result.MessageResult == DtMessageResult.Yes )
                        {
                            editType = DtPreviewEditType.EditOk;
                        }
                        // メッセージボックスで【いいえ】が選択された場合
                        else if ( result.MessageResult == DtMessageResult.No )
                        {
                            editType = DtPreviewEditType.EditCancel;
                        }
                        // メッセージボックスで【キャンセル】が選択された場合
                        else if ( result.MessageResult == DtMessageResult.Cancel )
                        {
                            // 終了キャンセルがメッセージ表示完了後にセットされるため
                            LogicViewModel.Agent.Browser.ShutdownType = DtShutdownType.None;
                            return false;
                        }
                    }

                    // PreviewEdit終了(もしくは編集中止)
                    CDtPreviewEditArgs previewEditArgs = new CDtPreviewEditArgs();
                    // The save question is not repeated by the command: IsConfirmSaveMessage is
                    // false, because the prompt above already asked whenever the preview was
                    // modified.
                    previewEditArgs.EditType = editType;
                    previewEditArgs.IsConfirmSaveMessage = false;

                    // 後段の編集中止処理制御で使うためCallingIdにCommadnを渡す
                    CDtCommandParameter<CDtPreviewEditArgs> param =
                        new CDtCommandParameter<CDtPreviewEditArgs>(
                        DtCommandId.PreviewEdit, 
                        DtBrowserType.MainBrowser, 
                        false,
                        previewEditArgs );
                    if ( null != dtViewItem )
                    {
                        param.TargetItems.Add( dtViewItem );
                    }
                    param.CallingId = DtCommandId.MainClosing;

                    // PreviewEditコマンドの生成
                    CDtPreviewEditCommand cmd =
                        new CDtPreviewEditCommand( LogicViewModel, param,
                        LogicViewModel.Agent.Browser.Status.SelectedNavigationNode
                        , dtViewItem,
                        editType, false );
                    // The edit command is queued on the action command invoker, and this thread
                    // then polls for its result.
                    LogicViewModel.ActionCommandInvoker.PushActionCommand( cmd );

                    // PreviewEditの結果がでるまで待機する
                    while ( null == cmd.IsEditPreviewResult )
                    {
                        // Polls every 50 ms and pumps pending messages, so the queued work and the
                        // UI can progress while this thread waits.
                        Thread.Sleep( 50 );
                        CDtBrowserUtility.DoEvents();
                    }
                    // 編集中である場合は継続の確認メソッドで終了を停止する
                    if ( (bool)cmd.IsEditPreviewResult )
                    {
                        // 終了キャンセルがメッセージ表示完了後にセットされるため
                        LogicViewModel.Agent.Browser.ShutdownType = DtShutdownType.None;
                        return false;
                    }
                }
                return true;
            }
            catch ( Exception ex )
            {
                // An exception is logged and swallowed. Execution then reaches the final return
                // true, which lets the close continue.
                CDtDefines.Logger.LogErrorException( ex );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + 
                    CIwLogger.GetMethodName( "previewEditFix" ), null );
            }
            return true;
        }
    }
}
