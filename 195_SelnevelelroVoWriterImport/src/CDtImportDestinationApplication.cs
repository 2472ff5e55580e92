/*
 * Runs the import as a WPF application. Main sets up logging, loads the glossaries and the message
 * file, and runs the app. OnStartup then picks the destination: the command line's access type if
 * given, otherwise the result of a modal selection dialog. It hands both to a new external access
 * manager. The static view model is created in the constructor, so its shutdown command exists
 * before OnStartup may need it. Because shutdown is explicit, every path out of OnStartup must
 * either start external access or run that command.
 */
using System;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;
using Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses;
using Selnevel.elroVo.Writer.Import.ViewModels;
using Selnevel.elroVo.Writer.Import.Views;

namespace Selnevel.elroVo.Writer.Import
{
    /// <summary>
    /// インポート(elroVo.Writer.Import.exe)のアプリケーションクラス
    /// </summary>
    /// <remarks>
    /// Started as elroVo.Writer.Import.exe "&lt;file&gt;" "&lt;document name&gt;" [/importbinder].
    /// With /importbinder the file goes to a binder editor document; otherwise the main view
    /// asks for the destination (binder editor or Browser library). The external access
    /// manager then hands the file on, and the import ends through ApplicationShutdownCommand
    /// when that is done or cancelled.
    /// </remarks>
    public class CDtImportDestinationApplication : Application
    {
        #region Const

        /// <summary>
        /// 用語集(Binderエディタ)
        /// </summary>
        private const string GLOSSARY_BINDER_EDITOR = "gl_elrovo_binder_editor.xaml";

        /// <summary>
        /// 用語集(統合エディタ)
        /// </summary>
        private const string GLOSSARY_INTEGRATE_EDITOR = "gl_elrovo_integrate_editor.xaml";

        /// <summary>
        /// メッセージファイル
        /// </summary>
        private const string MESSAGE_FILE = "ms_elrovo_integrate_editor.xml";

        #endregion

        #region Member

        /// <summary>
        /// コマンドラインアナライザ
        /// </summary>
        private readonly CDtCommandLineAnalyzer m_commandLineAnalyzer;

        /// <summary>
        /// 外部アクセス管理
        /// </summary>
        private CDtExternalAccessManager m_externalAccessManager;

        #endregion

        #region Static Property

        /// <summary>
        /// 実行中のアプリケーションのViewModel
        /// </summary>
        public static CDtImportDestinationApplicationViewModel ApplicationCurrentViewModel
        {
            // Static and set once per constructed application, so other code can reach the running
            // view model without a reference to the Application instance.
            get;
            private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commandLineAnalyzer">コマンドラインアナライザ</param>
        public CDtImportDestinationApplication(CDtCommandLineAnalyzer i_commandLineAnalyzer)
        {
            // Kept for OnStartup, which runs only later, inside Run.
            m_commandLineAnalyzer = i_commandLineAnalyzer;

            // Ends only through ApplicationShutdownCommand: the binder controller's dialog may be
            // the only window, and it is closed before the import ends.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Built here, not in OnStartup, so ApplicationShutdownCommand can be used on the
            // cancel path below.
            ApplicationCurrentViewModel = new CDtImportDestinationApplicationViewModel(i_commandLineAnalyzer.AditionalFilePath);
        }

        #endregion

        #region Static Method

        /// <summary>
        /// エントリポイント
        /// </summary>
        /// <param name="i_args">コマンドライン引数</param>
        [STAThread]
        public static void Main(string[] i_args)
        {
            // Called outside the try so that the finally block's flush and shutdown always act on
            // an initialized logger.
            CDtLoggerUtilies.Initialize();
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtImportDestinationApplication application = new CDtImportDestinationApplication(new CDtCommandLineAnalyzer(i_args));

                // 用語集・メッセージの読み込み
                CDtGlossaryHelper.AddGlossaryResource(application.Resources.MergedDictionaries, GLOSSARY_INTEGRATE_EDITOR);
                // Both glossaries are merged in order. For a key present in both, WPF lookup takes
                // the later dictionary, so the binder editor glossary wins.
                CDtGlossaryHelper.AddGlossaryResource(application.Resources.MergedDictionaries, GLOSSARY_BINDER_EDITOR);
                // Must follow the glossary loads, because the editor name is read from them. A
                // missing key gives null through the as cast.
                CDtMessageBoxHelper.LoadXml(MESSAGE_FILE, application.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string);

                // Blocks until Shutdown is called explicitly. OnStartup runs from inside this
                // call.
                application.Run();
            }
            catch (Exception exception)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                // The exception is logged and then rethrown, so the process still ends with it.
                // The finally block still flushes the log first.
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Flushes before Shutdown so that entries written just before exit, including a
                // rethrown error, are not lost.
                CDtLoggerUtilies.LogForceFlush();
                CDtLoggerUtilies.Shutdown();
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 起動時の処理: インポート先を決め、外部アクセスを開始する
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", m_commandLineAnalyzer);

                // Raises the Startup event before the destination is chosen.
                base.OnStartup(e);

                DtExternalAccessType accessType;
                // An access type given on the command line (for example /importbinder) skips the
                // selection dialog entirely.
                if (m_commandLineAnalyzer.ExternalAccessType.HasValue)
                {
                    accessType = m_commandLineAnalyzer.ExternalAccessType.Value;
                }
                else
                {
                    // インポート先選択画面
                    CDtImportDestinationMainViewViewModel mainViewModel = new CDtImportDestinationMainViewViewModel();
                    CDtImportDestinationMainView mainView = new CDtImportDestinationMainView(mainViewModel);
                    // Paired with Uninitialize in the finally block, so the view model is cleaned
                    // up even if ShowDialog throws.
                    mainViewModel.Initialize();
                    try
                    {
                        mainView.ShowDialog();
                    }
                    finally
                    {
                        mainViewModel.Uninitialize();
                    }

                    // A cancelled dialog ends the app here. Without this explicit shutdown the
                    // process would stay alive with no window, because ShutdownMode is
                    // OnExplicitShutdown.
                    if (!mainViewModel.DialogResult)
                    {
                        ApplicationCurrentViewModel.ApplicationShutdownCommand.Execute(null);
                        return;
                    }
                    accessType = mainViewModel.ExternalAccessType;
                }

                // Held in a field so the manager lives as long as the application after OnStartup
                // returns.
                m_externalAccessManager = new CDtExternalAccessManager();
                m_externalAccessManager.StartExternalAccess(m_commandLineAnalyzer, accessType);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
