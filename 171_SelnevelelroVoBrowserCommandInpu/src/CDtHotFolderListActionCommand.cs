//---------------------------------------------------------------------
//
// Created     2012/06/11
//
// CDtHotFolderListActionCommand.cs
//
// iWbrowserN HotFolder Action
//
//---------------------------------------------------------------------

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// class CDtHotFolderListActionCommand
    /// </summary>
    public class CDtHotFolderListActionCommand : CDtSBSettingActionCommandBase
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_LogicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">command parameter</param>
        public CDtHotFolderListActionCommand(Browser.ViewModel.Logic.CDtLogicViewModel i_LogicViewModel, Browser.ViewModel.Common.CDtCommandParameter i_commandParameter)
            : base(i_LogicViewModel, i_commandParameter, getBusinessWorker())
        {
            // The worker comes from a static factory because it must be passed to the base
            // constructor, before this instance exists.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
        #endregion //Construction

        #region Public Methods

        /// <summary>
        /// Execute
        /// </summary> 
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Through a the common controller add event handler
                this.Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.hotFolderSettingRunWorkerCompletedEventHandler);
                // Handlers run in subscription order, so this command's handler shows any error
                // before the common WorkerCompletedEventHandler runs.
                this.Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.WorkerCompletedEventHandler);

                // Execute Worker
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
        #endregion //Public methods

        #region Private methods

        /// <summary>
        /// create hot folder business worker
        /// </summary>
        private static CDtSBSettingBusinessWorkerBase getBusinessWorker()
        {
            return new CDtHotFolderListBusinessWorker();
        }

        /// <summary>
        /// Get backGround worker completed event handler
        /// </summary>
        ///<param name="sender">object type</param>
        /// <param name="e">object for RunWorkerCompletedEventArgs class</param>
        private void hotFolderSettingRunWorkerCompletedEventHandler(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs once the worker has finished and set its CDtResultData as the result.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());

                Browser.Common.CDtResultData resultData = e.Result as Browser.Common.CDtResultData;
                // Cancel hot folder configuration is not displayed in the error message
                if (Browser.Common.DtResultType.Cancel.Equals(resultData.Result))
                {
                    // Cancel also skips the hot folder refresh below.
                    return;
                }

                // Settings the failure is displayed in the hotfolder window 
                if (Browser.Common.DtResultType.Failure.Equals(resultData.Result) && this.LogicViewModel.Agent.OwnerWindow != null)
                {
                    // Without an owner window, the failure is not shown.
                    Browser.Common.CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                }

                if (Browser.Common.DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    // For the main browser, the hot folder view is refreshed after success and
                    // after failure alike.
                    this.LogicViewModel.HotFolderController.UpdateHotFolder();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
