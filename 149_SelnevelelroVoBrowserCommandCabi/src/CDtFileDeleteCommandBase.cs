/*
 * Base for delete commands that run a deletion on a worker while a modal dialog shows the current
 * file name and offers a cancel button. Execute records whether a delete list was supplied and
 * turns off name editing. DoDeleteFileWorkEventHandler shows the dialog (unless run
 * synchronously), calls the overridable SortDeleteItems and DeleteItems hooks and stores a
 * CDtResultData as the event result. The completed handler turns name editing back on, closes the
 * dialog, shows an error or overflow message and may return to the file list pane. Progress and
 * cancellation go through the lazily created RecycleProgress and RecycleCancellationTokenSource.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
  public class CDtFileDeleteCommandBase : CDtCommandBase, IDtSynchronizableBusinessWorker, IDtSearchResultActionCommand, IDisposable
  {
    /// <summary>
    /// Items to delete, replaced by SetDeleteList. A non-empty list makes completion switch back to
    /// the file list pane.
    /// </summary>
    private System.Collections.Generic.IList<IDtViewItemInfo> m_deleteList;
    private CDtDeleteDialog m_deleteDialog;
    /// <summary>
    /// When true the progress dialog is not shown. RunWorkerSync sets it and nothing here resets
    /// it.
    /// </summary>
    private bool m_syncflg;
    /// <summary>
    /// Taken from a bool worker argument; any other argument keeps the previous value.
    /// </summary>
    private bool m_isIgnoreLockFile;
    private CancellationTokenSource m_recycleCancelTokenSource;
    private Progress<string> m_recycleProgress;

    private bool m_isFileListViewItem = true;

    protected CDtFileDeleteCommandBase(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem) : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem)
    {
      // The agent is used later to queue the dialog and to set the current pane.
      this.ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
    }

    protected System.Collections.Generic.IList<IDtViewItemInfo> DeleteList
    {
      get
      {
        return this.m_deleteList;
      }
    }

    public object Parameter
    {
      get;
      set;
    }

    protected bool Syncflg
    {
      get
      {
        return this.m_syncflg;
      }
      set
      {
        this.m_syncflg = value;
      }
    }

    public CDtUIAgent ExecuteAgent
    {
      get;
      set;
    }

    protected bool IsIgnoreLockFile
    {
      get
      {
        return this.m_isIgnoreLockFile;
      }
    }

    public override DtActionCommandMultiType ActionCommandMulti
    {
      get
      {
        return DtActionCommandMultiType.EnableMultiSelection;
      }
    }

    /// <summary>
    /// Created on first use. The completed handler and Dispose dispose and clear it, so the first
    /// access after a run yields a new, uncanceled source.
    /// </summary>
    protected CancellationTokenSource RecycleCancellationTokenSource
    {
      get
      {
        if (this.m_recycleCancelTokenSource == null) 
        {
          this.m_recycleCancelTokenSource = new CancellationTokenSource();
        }
        return this.m_recycleCancelTokenSource;
      }
    }

    /// <summary>
    /// Reports made through this object reach SetProgressValue, which passes the file name to the
    /// worker and from there to the dialog. Unlike the token source it is kept across runs.
    /// </summary>
    protected Progress<string> RecycleProgress
    {
      get
      {
        if (this.m_recycleProgress == null) 
        {
          this.m_recycleProgress = new Progress<string>(this.SetProgressValue);
        }
        return this.m_recycleProgress;
      }
    }

    public override void Execute()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
        // Null or empty gives false; a list of three items gives true, so completion returns to
        // the file list pane.
        if (m_deleteList != null && m_deleteList.Count != 0)
        {
          m_isFileListViewItem = true;
        }
        else
        {
          m_isFileListViewItem = false;
        }
        if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
        {
          this.LogicViewModel.LogicStatus.CanNameEditMode = false;
        }

      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
      }
    }

    /// <summary>
    /// Runs the same handler inline with a null sender and the dialog suppressed, wrapping the
    /// result in a one-element array. The completed handler is not called on this path, so name
    /// editing stays off and the token source is not disposed.
    /// </summary>
    public virtual object RunWorkerSync(object i_argument)
    {
      m_syncflg = true;
      var args = new DoWorkEventArgs(i_argument);
      this.DoDeleteFileWorkEventHandler(null, args);
      return new object[] { args.Result };
    }

    /// <summary>
    /// Passing null clears the list.
    /// </summary>
    public void SetDeleteList(System.Collections.Generic.IList<IDtViewItemInfo> i_list)
    {
      if (i_list != null)
      {
        this.m_deleteList = null;
      }

      this.m_deleteList = i_list;
    }

    protected virtual void DeleteFileWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
    {
      if (e == null)
      {
        e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
      }
      // UserState carries the file name from SetProgressValue; a non-string becomes null. The
      // dialog must already have been created by showDeleteDialog.
      var deleteFileName = e.UserState as string;
      this.m_deleteDialog.FileName = deleteFileName;
    }

    protected virtual void DeleteFileWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
        if (e == null)
        {
          e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
        }

        if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
        {
          this.LogicViewModel.LogicStatus.CanNameEditMode = true;
        }

        // An Error result closes the dialog before the message box so the message appears over the
        // owner window.
        var result = e.Result as CDtResultData;
        if (DtResultType.Error.Equals(result.Result))
        {
          this.m_deleteDialog.CloseBrowserDialog();
          CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);

          if (true.Equals(m_isFileListViewItem))
          {
            setCurrentPane();
          }

          return;
        }

        this.m_deleteDialog.CloseBrowserDialog();
        // Every non-error result, including Cancel, reaches the overflow message helper.
        CDtMessageDataCommon.ShowFileListViewOverflowMessage(result, this.OwnerWindowInfo, this.NavigationTreeItem);

        if (true.Equals(m_isFileListViewItem))
        {
          setCurrentPane();
        }
      }
      finally
      {
        // Runs even when the handler throws, so a later run starts with a fresh cancellation
        // source.
        if (m_recycleCancelTokenSource != null)
        {
          m_recycleCancelTokenSource.Dispose();
          m_recycleCancelTokenSource = null;
        }
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
        CDtDefines.Logger.LogPerformance("Completed");
      }
    }

    protected virtual void setCurrentPane()
    {
      CDtLogicViewModelUtility.SetCurrentPane(ExecuteAgent, DtPaneType.FileList);
    }

    /// <summary>
    /// Hook for derived commands; called before DeleteItems, does nothing by default.
    /// </summary>
    protected virtual void SortDeleteItems()
    {
    }

    /// <summary>
    /// Hook performing the actual deletion; the default returns an empty result.
    /// </summary>
    protected virtual CDtResultData DeleteItems()
    {
      return new CDtResultData();
    }

    protected void DoDeleteFileWorkEventHandler(object sender, DoWorkEventArgs e)
    {
      CDtDefines.Logger.LogPerformanceStart("Delete File");

      var result = new CDtResultData();
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
        if (e == null)
        {
          e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
        }

        // Only a bool argument is used; for example true makes IsIgnoreLockFile true.
        var argument = e.Argument as bool?;
        if (argument != null)
        {
          this.m_isIgnoreLockFile = argument.Value;
        }

        // check sync
        if (!m_syncflg)
        {
          // Queued through the agent, so this thread continues into the deletion without waiting
          // for the modal dialog to close.
          this.ExecuteAgent.BeginInvoke(new ShowBrowserDialogDelegate(showDeleteDialog), DispatcherPriority.Send);
        }

        this.SortDeleteItems();

        result = this.DeleteItems();
      }
      catch (WebException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
        CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
      }
      catch (Exception ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
        result.Result = DtResultType.Error;
        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
      }
      finally
      {
        // A pending cancel overrides any outcome; a WebException thrown after cancel still reports
        // Cancel.
        if (this.Worker.CancellationPending)
        {
          result.Result = DtResultType.Cancel;
        }

        e.Result = result;

        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", result.Result);

        CDtDefines.Logger.LogPerformanceEnd("Delete File");
      }
    }

    private void showDeleteDialog()
    {
      CDtDeleteDialog deleteDialog;

      // The dialog receives the cancel handler and the worker; the first slot is null.
      object[] userParameter = new object[] { null, new RoutedEventHandler(deleteDialogCancelButtonClickEventHandler), this.Worker };

      CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null, userParameter);

      deleteDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtDeleteDialog), dialogData) as CDtDeleteDialog;
      this.m_deleteDialog = deleteDialog;

      this.m_deleteDialog.ShowDialog();
    }

    /// <summary>
    /// Stops the worker, disables the button so it cannot be pressed again, and cancels recycle
    /// operations using the token.
    /// </summary>
    private void deleteDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
    {
      this.Worker.CancelAsync();
      this.m_deleteDialog.CancelButton.IsEnabled = false;
      RecycleCancellationTokenSource.Cancel();
    }

    private void SetProgressValue(string i_fileName)
    {
      try
      {
        // A failed report is logged and swallowed so the deletion goes on.
        this.Worker.ReportProgress(0, i_fileName);
      }
      catch (InvalidOperationException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the token source is released; there is no finalizer, so disposing is false only if
    /// called that way directly.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing && m_recycleCancelTokenSource != null)
      {
        m_recycleCancelTokenSource.Dispose();
        m_recycleCancelTokenSource = null;
      }
    }
  }
}
