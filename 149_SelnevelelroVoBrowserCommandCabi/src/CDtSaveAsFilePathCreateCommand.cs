/*
 * Builds a command that produces a save-as file path by running a background worker supplied by
 * the cabinet plug-in. Before the base constructor runs, getBusinessWorker fetches that worker and
 * loads its argument collection, but only for a dialog-style parameter that has at least one
 * selected path; for any other parameter it passes null. The constructor attaches the completion
 * handler, and Execute then starts the worker. On completion the handler may force an Error
 * result, may show a message box, and hands the result back to the dialog arguments' callback.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Define of command object for file path creation processing when saving in another name
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtSaveAsFilePathCreateCommand : CDtCabinetActionCommandBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">instance of the logic view model</param>
        /// <param name="i_commandParameter">command parameter</param>
        /// <param name="i_parentNavigationPaneTreeItem">The parent tree node of the ribbon button</param>
        public CDtSaveAsFilePathCreateCommand( CDtLogicViewModel i_logicViewModel,
                                               CDtCommandParameter i_commandParameter,
                                               CDtTreeItemViewModel i_parentNavigationPaneTreeItem )
            : base( i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker( i_logicViewModel, i_commandParameter ) )
        {
            // The try/finally pairs every start log with an end log, even when attaching the
            // handler throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                    + CDtBrowserConstants.STRING_PERIOD
                                                    + MethodBase.GetCurrentMethod().Name );
                // The handler is attached once per command instance, before Execute can start the
                // worker, so no completion can arrive unobserved.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( this.saveAsFilePathCreateWorkerRunWorkerCompletedEventHandler );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                  + CDtBrowserConstants.STRING_PERIOD
                                                  + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion Constructor

        #region Event handler
        /// <summary>
        /// Method of the BackgroundWorker execution start event handler.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                    + CDtBrowserConstants.STRING_PERIOD
                                                    + MethodBase.GetCurrentMethod().Name );

                // RunWorkerAsync returns at once and the path creation runs on a background
                // thread. BackgroundWorker throws InvalidOperationException if the worker is
                // already busy, so calling Execute again before completion fails rather than
                // queuing.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                  + CDtBrowserConstants.STRING_PERIOD
                                                  + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Event handler for completion of the file path creation processing execution when saving in another name
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event argument</param>
        private void saveAsFilePathCreateWorkerRunWorkerCompletedEventHandler( object sender, RunWorkerCompletedEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                         + CDtBrowserConstants.STRING_PERIOD
                                                         + MethodBase.GetCurrentMethod().Name );

                // The as cast yields null when the worker's result is not a CDtResultData.
                CDtResultData resultData = e.Result as CDtResultData;

                {
                    // While the window is closing, any outcome, including Success, is turned into
                    // Error. The check below shows no message box for Error, so no box appears
                    // during shutdown.
                    if( this.LogicViewModel.ActionCommandInvoker.IsWindowClosing )
                    {
                        resultData.Result = DtResultType.Error;
                    }
                    // Only results other than both Success and Error reach the message box. For
                    // example, Success shows nothing, a forced Error shows nothing, and any other
                    // DtResultType value shows ErrorMessageData over the owner window.
                    if( !DtResultType.Success.Equals( resultData.Result ) )
                    {
                        if( !DtResultType.Error.Equals( resultData.Result ) )
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox( this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData );
                        }
                    }

                    // In the case of command parameter of CDtCommonDialogArgs type, the command execution after the dialog closing is done.
                    if( this.CommandParameter as CDtCommandParameter<CDtCommonDialogArgs> is var commandParameter && commandParameter != null )
                    {
                        // The callback receives the result for every outcome, including a forced
                        // Error, and only after any message box call has returned.
                        commandParameter.Args.RunWorkerCompletedHandeler( resultData );
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name
                                                       + CDtBrowserConstants.STRING_PERIOD
                                                       + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion Event handler

        #region Common processing

        /// <summary>
        /// Set command parameter<br/>
        /// Get background worker.
        /// </summary>
        /// <param name="i_logicViewModel">logic view model</param>
        /// <param name="i_commandParameter">command parameter</param>
        /// <returns>background worker</returns>
        private static CDtSaveAsFilePathCreateBusinessWorker getBusinessWorker( CDtLogicViewModel i_logicViewModel,
                                                                                CDtCommandParameter i_commandParameter )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name
                                         + CDtBrowserConstants.STRING_PERIOD
                                         + MethodBase.GetCurrentMethod().Name );

                // In other cases than the dialog parameter for plugIn, no processing.
                if( i_commandParameter as CDtCommandParameter<CDtCommonDialogArgs> is var commandParameter
                    && !( commandParameter is null )
                    && !( commandParameter.Args is null )
                    && ( commandParameter.Args.SelectedPaths is var selectedPaths )
                    && selectedPaths != null && selectedPaths.Count >= 1 )
                {
                    // Processing to get background worker
                    var plugInPointManager = i_logicViewModel.PlugInManager
                                                             .GetNavigationPanePlugInPointManager();

                    // Convert.ToInt32 on the enum value gives its underlying integer, which the
                    // plug-in point manager uses as the plan number for looking up the worker.
                    int planNo = Convert.ToInt32( DtBusinessWorkerType.SaveAsFilePathCreateWorker,
                                                  Thread.CurrentThread.CurrentCulture );
                    // The as cast gives null if the returned object does not implement
                    // IDtBrowserBackgroundWorker.
                    IDtBrowserBackgroundWorker bgworker = plugInPointManager.GetBusinessWorker( "CabinetPlugIn",
                                                                                                planNo ) as IDtBrowserBackgroundWorker;

                    // The entries are positional. Index 0 is the logic view model, 1 is the root
                    // view item of the selected navigation node, 2 is the owner window info, 3 is
                    // the first selected path, 4 is FileName, 5 is ShowingSetFileName and 6 is
                    // InitialDirectory.
                    Collection<object> parameter = new Collection<object>();
                    parameter.Add( i_logicViewModel );
                    parameter.Add( i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem );
                    parameter.Add( new CDtBrowserDialogOwnerWindowInfo( i_logicViewModel.Agent.OwnerWindow ) );
                    // Only the first selected path is passed, even when several are selected. The
                    // Count check above guarantees that index 0 exists.
                    parameter.Add( commandParameter.Args.SelectedPaths[ 0 ] );
                    parameter.Add( commandParameter.Args.FileName );
                    parameter.Add( commandParameter.Args.ShowingSetFileName );
                    parameter.Add( commandParameter.Args.InitialDirectory );

                    // The argument is stored on the worker here, so it is in place before Execute
                    // calls RunWorkerAsync.
                    bgworker.RunWorkerArgument = parameter;

                    // A second as cast narrows the worker to the concrete save-as type, and it
                    // gives null if the plug-in returned a different class.
                    return bgworker as CDtSaveAsFilePathCreateBusinessWorker;
                }
                // Null is returned for any parameter that is not a dialog parameter with a
                // selected path.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name
                                         + CDtBrowserConstants.STRING_PERIOD
                                         + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion Common processing

        #region Property
        /// <summary>
        /// Mouse cursor during command execution
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is shown while the command executes.
            get { return Cursors.Wait; }
        }
        #endregion Property
    }
}
