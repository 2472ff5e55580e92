/*
 * Opens the auto-execution folder settings by starting a dedicated business worker. The
 * constructor supplies that worker to the base through a static factory. Execute only calls
 * RunWorkerAsync, and the worker's DoWork handler builds the folder rows and shows the settings
 * dialog. This class attaches no progress or completion handlers, so any result the worker
 * produces is not examined here.
 */
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダ登録自動実行設定コマンドクラスです。
    /// </summary>
    public class CDtFolderAutoExecutionSettingCommand : CDtCabinetActionCommandBase
    {
        #region コンストラクタ

        /// <summary>
        /// フォルダ登録自動実行設定コマンドクラスコンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ディレクトリ</param>
        public CDtFolderAutoExecutionSettingCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, (CDtCabinetBusinessWorkerBase)getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Runs only when the argument is null, passing it to ValidateArgument; a non-null
                // view model skips the check.
                if (i_logicViewModel == null) { i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"); }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// コマンド実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Everything else, including showing the dialog, happens inside the worker once it
                // is started.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// Static because it is called in the base-constructor initializer, before instance members
        /// can be used.
        /// </summary>
        private static CDtFolderAutoExecutionSettingBusinessWorker getBusinessWorker()
        {
            return new CDtFolderAutoExecutionSettingBusinessWorker();
        }
        #endregion
    }
}
