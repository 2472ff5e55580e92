/*
 * Restores recycle-bin items on a background worker and then removes them from the file list and
 * refreshes the navigation view. The constructor stores the item list and tree item and hooks the
 * worker's progress and completion events. Execute hands the worker its delegates and packs the
 * list, a cancellation token source and a progress reporter into the worker arguments. It then
 * creates a move dialog, shows it only for direct-reference cabinets, and starts the worker. The
 * dialog's cancel button cancels that same token source, and progress reports write file names
 * into the dialog. On completion the dialog closes, any error is shown, and the token source is
 * disposed.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// File restore recycle items command.
    /// </summary>
    public class CDtFileRestoreRecycleItemsCommand : CDtCabinetActionCommandBase, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Process list.
        /// </summary>
        private IList m_list;

        /// <summary>
        /// Selected tree item.
        /// </summary>
        private CDtTreeItemViewModel m_selectedTreeItem;

        /// <summary>
        /// Progress dialog base.
        /// </summary>
        private CDtDialogBase m_progressDialog = null;

        /// <summary>
        /// Shared by the worker arguments and the dialog, so one Cancel reaches both; created
        /// lazily through RecycleCancellationTokenSource and reset to null after each run.
        /// </summary>
        private CancellationTokenSource m_recycleCancelTokenSource = null;

        /// <summary>
        /// Created lazily through RecycleProgress and kept for the life of the command; it forwards
        /// reported file names to SetProgressValue.
        /// </summary>
        private Progress<string> m_recycleProgress = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFileRestoreRecycleItemsCommand"/> class.
        /// </summary>
        /// <param name="i_logicViewModel">Logic view model.</param>
        /// <param name="i_commandParameter">Command parameter.</param>
        /// <param name="i_parentNavigationPaneTreeItem">Parent navigation pane tree item.</param>
        /// <param name="i_list">Process list.</param>
        public CDtFileRestoreRecycleItemsCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem, IList i_list)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker())
        {
            try
            {
                // The worker comes from getBusinessWorker in the base constructor call, so Worker
                // is already set when these handlers are attached.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                this.m_list = i_list;
                this.m_selectedTreeItem = i_parentNavigationPaneTreeItem;

                // This handler only logs, so file names reach the dialog through RecycleProgress
                // and not through ProgressChanged.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.cabinetNewFolderCreateWorkerProgressChangedEventHandler);
                ((BackgroundWorker)Worker).RunWorkerCompleted += new RunWorkerCompletedEventHandler(cabinetFileRestoreRecycleItemsWorkerRunWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region CDtCabinetActionCommandBase implementation

        /// <summary>
        /// Executes the template method. This method is invoked when the command is executing.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);                

                (this.Worker as CDtFileRestoreRecycleItemsBusinessWorker).UpdateNaviObservableCollection = UpdateNaviObservableCollection;

                (this.Worker as CDtFileRestoreRecycleItemsBusinessWorker).ThumbnailsRequest = ThumbnailsRequest;

                // Built before GetMoveDialog runs; both read the cached
                // RecycleCancellationTokenSource, so the worker and the dialog hold the same
                // instance.
                object[] arguments = { m_list, RecycleCancellationTokenSource, RecycleProgress };


                // The dialog is created on every run, even when it is not shown, so the completion
                // handler can close whatever instance is stored here.
                m_progressDialog = GetMoveDialog();
                if (this.m_progressDialog != null && this.Cabinet.FileDirectReference)
                {
                    // Queued with BeginInvoke instead of called directly, so Execute does not wait
                    // on the dialog before it starts the worker below.
                    this.LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(this.ShowProgressDialog));
                }

                // The worker receives the three-element array as its argument; calling
                // RunWorkerAsync while the worker is still busy throws InvalidOperationException.
                Worker.RunWorkerAsync(arguments);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Call back event handler

        /// <summary>
        /// Cabinet worker progress changed event handler.
        /// </summary>
        /// <param name="sender">Parameter sender.</param>
        /// <param name="e">Parameter e.</param>
        private void cabinetNewFolderCreateWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cabinet file restore recycle items worker run worker completed event handler.
        /// </summary>
        /// <param name="sender">Parameter sender.</param>
        /// <param name="e">Parameter e.</param>
        private void cabinetFileRestoreRecycleItemsWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Close dialog.
                if (this.m_progressDialog != null)
                {
                    (this.m_progressDialog as CDtMoveDialog).Close();
                }

                // find the error
                CDtResultData resultData = e.Result as CDtResultData;
                // An error result shows a message box, but the view cleanup below still runs for
                // whatever the worker placed in RecycleBinItemWrapperList.
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // error
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }

                // Check the list is whether it is restored by recycle bin file, and delete file information in the file list area ordinarily.
                IList<CDtRecycleBinItemWrapper> recycleBinItemWrapperList = (this.Worker as CDtFileRestoreRecycleItemsBusinessWorker).RecycleBinItemWrapperList;
                // Only a non-empty list triggers the view update; with null or zero items the file
                // list and navigation view are left as they are.
                if (recycleBinItemWrapperList != null && recycleBinItemWrapperList.Count >= 1)
                {
                    CDtViewItemInfoList viewInfoCollection = this.ViewItemInfoList;
                    // The foreach casts each wrapper to IDtViewItemInfo, and null entries are
                    // skipped.
                    foreach (IDtViewItemInfo iDtViewItemInfo in recycleBinItemWrapperList)
                    {
                        if (iDtViewItemInfo != null)
                        {
                            viewInfoCollection.RemoveFileInfo(iDtViewItemInfo);
                        }
                    }

                    // Runs once after all removals instead of once per item.
                    this.UpdateNavigationFileListView(m_selectedTreeItem, null);
                }

                // Runs for every result, including errors, so an overflow message can follow an
                // error message box.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
            }
            finally
            {
                // Disposing and nulling here lets the next read of RecycleCancellationTokenSource
                // create a new source, since a cancelled source cannot be reset.
                if (m_recycleCancelTokenSource != null)
                {
                    m_recycleCancelTokenSource.Dispose();
                    m_recycleCancelTokenSource = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Common methods

        /// <summary>
        /// Gets an instance of CDtFileRestoreRecycleItemsBusinessWorker class.
        /// </summary>
        /// <returns>An instance of CDtFileRestoreRecycleItemsBusinessWorker class</returns>
        private static CDtFileRestoreRecycleItemsBusinessWorker getBusinessWorker()
        {
            // Called from the constructor's base call, so every command instance gets its own
            // worker.
            return new CDtFileRestoreRecycleItemsBusinessWorker();
        }

        /// <summary>
        /// Gets the move dialog.
        /// </summary>
        /// <returns>An instance of the CDtDialogBase class.</returns>
        protected CDtDialogBase GetMoveDialog()
        {
            // The payload is positional: two nulls, the cancel click handler, the worker and the
            // shared token source. Because of the as cast, a created dialog of any other type
            // yields null, and the dialog is then neither shown nor closed.
            CDtDialogBase progressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                typeof(CDtMoveDialog),
                new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null, new object[] { null, null, new System.Windows.RoutedEventHandler(this.ProgressDialogCancelButtonClickEventHandler), this.Worker, RecycleCancellationTokenSource })) as CDtMoveDialog;
            return progressDialog;
        }

        /// <summary>
        /// Shows the progress Dialog.
        /// </summary>
        protected void ShowProgressDialog()
        {
            // Assumes m_progressDialog is set; Execute queues this only after a non-null check.
            this.m_progressDialog.ShowDialog();
        }

        /// <summary>
        /// Set a value of progress.
        /// </summary>
        /// <param name="i_fileName">FileName.</param>
        private void SetProgressValue(string i_fileName)
        {
            // Any exception raised while setting the file name is logged and swallowed, so a
            // progress report never lets an exception escape the callback.
            try
            {
                (m_progressDialog as CDtMoveDialog).FileName = i_fileName;
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
            }
        }

        /// <summary>
        /// Progress dialog cancel button click event handler.
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">Event arguments.</param>
        protected void ProgressDialogCancelButtonClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            //Disable cancel button.
            (this.m_progressDialog as CDtMoveDialog).CancelButton.IsEnabled = false;
            // The button is disabled first so repeated clicks do nothing; Cancel then signals the
            // token that the worker received in its arguments.
            RecycleCancellationTokenSource.Cancel();
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets the executing mouse cursor.
        /// </summary>
        /// <value>
        /// The executing mouse cursor.
        /// </value>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is returned on every read, with no state check.
            get { return Cursors.Wait; }
        }

        protected CancellationTokenSource RecycleCancellationTokenSource
        {
            get
            {
                // Lazy creation lets Execute and GetMoveDialog share one instance per run; the
                // completion handler and Dispose null it again.
                if(m_recycleCancelTokenSource == null)
                {
                    m_recycleCancelTokenSource = new CancellationTokenSource();
                }
                return m_recycleCancelTokenSource; 
            }
        }

        protected Progress<string> RecycleProgress
        {
            get
            {
                if(m_recycleProgress == null)
                {
                    // Progress<T> captures the SynchronizationContext that is current when it is
                    // constructed, so SetProgressValue runs on the thread that first read this
                    // property when that thread has a context.
                    m_recycleProgress = new Progress<string>(this.SetProgressValue);
                }
                return m_recycleProgress;
            }
        }

        #endregion
        #region IDisposable
        /// <summary>
        /// Only the token source is released here; the dialog and the progress reporter are left
        /// untouched.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check makes a second Dispose, or a Dispose after the completion handler
                // already cleared the source, a no-op.
                if (m_recycleCancelTokenSource != null)
                {
                    m_recycleCancelTokenSource.Dispose();
                    m_recycleCancelTokenSource = null;
                }
            }
        }

        #endregion
    }
}
