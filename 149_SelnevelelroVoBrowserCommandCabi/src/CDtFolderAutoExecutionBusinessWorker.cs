/*
 * The worker runs one of two background flows for a cabinet folder's automatic execution. One flow
 * adds or edits the folder's settings through a dialog. The other switches the folder between
 * started and suspended. The constructor flag attaches only one DoWork handler, so an instance
 * serves a single flow. Each handler creates a new CDtResultData in m_resultData and runs the
 * base-class checks (owner, lock, running tasks, confirmations). It then passes the chosen setting
 * type and suspension state to CDtFolderAutoExecutionExecutor and copies the executor's result
 * into e.Result.
 */
using System;
using System.ComponentModel;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using System.Windows;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
  /// <summary>
  /// クラス名:      CDtFolderAutoExecutionBusinessWorker
  /// クラス概要:    フォルダ自動実行設定・実行への業務フローを非同期に実行する
  /// </summary>
  public class CDtFolderAutoExecutionBusinessWorker : CDtFolderAutoExecutionBusinessWorkerBase
  {
    #region Private プロパティ
    /// <summary>
    /// Holds the outcome of the current run. Each handler replaces it at its start, and the
    /// handler's finally copies it into e.Result, so early returns and exceptions still deliver it.
    /// </summary>
    private CDtResultData m_resultData;
    /// <summary>
    /// クラス名: CDtAutoExecutionSettingResult
    /// クラス概要:    フォルダ自動実行設定ダイアログで設定した情報を保持するクラス
    /// </summary>
    private class CDtAutoExecutionSettingResult
    {
      #region Public プロパティ
      /// <summary>
      /// フォルダ自動実行設定を中断するかを設定・取得する。
      /// </summary>
      public bool IsSuspended { get; set; } = true;

      /// <summary>
      /// フォルダ自動実行設定ダイアログがキャンセルされたかを設定・取得する。
      /// </summary>
      public bool IsCancel { get; set; } = true;

      /// <summary>
      /// 自動実行における自動処理を設定・取得する。
      /// </summary>
      public DtAutoExecutionType AutoExecutionType { get; set; }

      /// <summary>
      /// 変換PDF化処理の設定情報を設定・取得する。
      /// </summary>
      public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings { get; set; }

      /// <summary>
      /// 印刷処理の設定情報を設定・取得する。
      /// </summary>
      public CDtAutoExecutionPrintSettings PrintSettings { get; set; }
      #endregion
    }
    #endregion

    #region Private 定数
    /// <summary>
    /// Used as the class prefix in the log start and end entries of each method.
    /// </summary>
    private const string LOG_CLASS_NAME = "CDtFolderAutoExecutionBusinessWorker";
    #endregion

    #region Public プロパティ(ElroVoAutoExecutionTargetViewItem)
    /// <summary>
    /// 自動実行設定・実行を行う自動実行設定因子のViewModelを設定・取得する。
    /// </summary>
    public IDtAutoExecutionTargetViewItem AutoExecutionTargetViewItem { get; set; }

    /// <summary>
    ///  キャビネットビュー上で自動実行を実行する場合はCDtUIAgentを、フローティング上から実行する場合はnull
    /// </summary>
    public CDtUIAgent ExecuteAgent { get; set; }
    #endregion

    #region Public コンストラクタ
    /// <summary>
    /// クラスコンストラクタ
    /// </summary>
    public CDtFolderAutoExecutionBusinessWorker() :
        this(false)
    {
    }

    /// <summary>
    /// クラスコンストラクタ
    /// </summary>
    /// <param name="i_isChangeSuspendStatus">中断のステータスを変更する場合はTrue</param>
    public CDtFolderAutoExecutionBusinessWorker(bool i_isChangeSuspendStatus)
    {
      // A true flag attaches the start/suspend toggle handler. False, which is what the
      // parameterless constructor passes, attaches the add/edit handler.
      try
      {
        CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

        // イベントハンドラ生成
        this.DoWork +=
           (i_isChangeSuspendStatus)
           ? new DoWorkEventHandler(doCabinetFolderStartOrSuspendAutoExecutionWorkEventHandler)
           : new DoWorkEventHandler(doCabinetFolderAddOrEditAutoExecutionWorkEventHandler);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
      }
    }
    #endregion

    #region Private メソッド
    /// <summary>
    /// 非同期フォルダ自動実行設定・実行処理
    /// </summary>
    private void doCabinetFolderAddOrEditAutoExecutionWorkEventHandler(object sender, DoWorkEventArgs e)
    {
      try
      {
        // The outer try lets the catch blocks turn any failure into an error result, and its
        // finally always fills e.Result.
        CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

        this.m_resultData = new CDtResultData();
        // Result is preset to Success. An early return after a message (library not allowed, tasks
        // running, dialog cancelled, add declined) therefore reports success, not error.
        this.m_resultData.Result = DtResultType.Success;
        try
        {
          #region
          // Cabinet must be a CDtAbstractRootItemInfo. Any other type makes this cast throw, and
          // the general catch reports that as MG_FLV_0019.
          var cabinetPath = ((CDtAbstractRootItemInfo)this.Cabinet).Address;
          var folderPath = this.AutoExecutionTargetViewItem.AutoExecutionFolderLocation;

          // If the library may not use automatic execution, the message is shown and the handler
          // returns with the Success preset.
          if (!CDtCabinetCheckCommon.CanAutoExecutionLibrary(this.Cabinet))
          {
            CDtBrowserMessageBoxHelper.ShowMessageBox(
                this.OwnerWindowInfo,
                CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
            return;
          }

          var settingType = DtFolderAutoExecutionExecutorSettingType.None;
          var isAutoExecutionFolder = this.AutoExecutionTargetViewItem.IsAutoExecutionFolder;

          //起動時の自動実行の状態にあわせる
          var persistedAutoExecutionType =
              CDtAutoExecutionFolderManager.Instance
                  .GetAutoExecutionType(cabinetPath, folderPath);
          // The stored type overrides the view item's, so the Add/Edit choice follows the
          // persisted state even when the view is stale; IsAutoExecutionFolder is read again after
          // the type is written back.
          if (persistedAutoExecutionType != this.AutoExecutionTargetViewItem.AutoExecutionType)
          {
            this.AutoExecutionTargetViewItem.AutoExecutionType = persistedAutoExecutionType;
            isAutoExecutionFolder = this.AutoExecutionTargetViewItem.IsAutoExecutionFolder;
          }

          // A folder that already has automatic execution is edited (Edit); any other folder is
          // added (Add), so None never remains past this point.
          if (isAutoExecutionFolder)
          {
            settingType = DtFolderAutoExecutionExecutorSettingType.Edit;
          }
          else
          {
            settingType = DtFolderAutoExecutionExecutorSettingType.Add;
          }
          var isSuspended = true;

          if (settingType == DtFolderAutoExecutionExecutorSettingType.Add)
          {
            // Only Add takes a new monitoring slot. When no slots remain (count zero or below),
            // the exception is caught below and turned into an MG_NTF_0002 error.
            if (CDtMonitorTargetCountManager.Instance.RemainTargetCount <= 0)
            {
              throw new CDtOutOfMaximumTargetException("Over maximum of targets");
            }
          }

          // Edit is refused while tasks for the folder are running. CheckExecutingTaskThenMessage
          // has already shown the message in that case.
          if (settingType == DtFolderAutoExecutionExecutorSettingType.Edit && CheckExecutingTaskThenMessage(folderPath))
          {
            return;
          }
          
          CDtAutoExecutionSettingResult settingResult = null;
          // The dialog is shown through the application dispatcher. Invoke blocks this worker
          // until the dialog closes, and the closure assigns settingResult.
          System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
          {
            settingResult = this.showAutoExecutionSettingDialog();
          }));
          // A null result counts as cancel. So does IsCancel, which stays true unless the dialog
          // closed with OK.
          if (settingResult?.IsCancel ?? true)
          {
            return;
          }
          // For Edit the dialog decides suspension; for Add this value is overwritten below by
          // the start confirmation.
          isSuspended = settingResult.IsSuspended;

          if (settingType == DtFolderAutoExecutionExecutorSettingType.Add)
          {
            // RoutineBeforeAdd checks the owner, locks the folder and asks whether to start. If
            // IsAdd is false, nothing is added. Example: the user answers No to starting, so
            // IsStart is false, isSuspended becomes true, and the folder is added in a suspended
            // state.
            var routineResult = this.RoutineBeforeAdd(cabinetPath, folderPath);
            if (!routineResult.IsAdd)
            {
              return;
            }

            isSuspended = !routineResult.IsStart;
          }

          var libraryRootPath = string.Empty;
          // libraryRootPath stays empty when RootNode, its LibraryData or the path is missing.
          if ((RootNode != null) && (RootNode.LibraryData != null) && (!string.IsNullOrEmpty(RootNode.LibraryData.LibraryRootPath)))
          {
            libraryRootPath = RootNode.LibraryData.LibraryRootPath;
          }
          
          // The executor's result replaces the Success preset.
          this.m_resultData = this.executeFolderAutoExecution(libraryRootPath, settingType, settingResult.AutoExecutionType, settingResult.PrintSettings, settingResult.ConvertPdfSettings, isSuspended);

          #endregion
        }
        finally
        {
          // ReportProgress(100) is in the inner finally, so progress completes before the outer
          // catch runs. This holds on early returns and on exceptions.
          this.ReportProgress(100);
        }
        return;
      }
      catch (CDtOutOfMaximumTargetException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);

        // Hitting the monitoring limit gets its own message code and an explicit ErrorType.
        var messageCode = "MG_NTF_0002";
        this.m_resultData.Result = DtResultType.Error;
        this.m_resultData.ErrorType = DtResultErrorType.Error;
        this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, messageCode, CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
        e.Result = this.m_resultData;
        return;
      }
      catch (Exception ex)
      {
        CDtDefines.Logger.LogErrorException(ex);

        // Any other failure uses the generic exception message with error code 021.
        this.m_resultData.Result = DtResultType.Error;
        this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019"/*処理中に例外が発生。{0}*/, CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
      }
      finally
      {
        e.Result = this.m_resultData;
        CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", this.m_resultData.Result);
      }
    }

    /// <summary>
    /// フォルダ自動実行の開始と中断を行う
    /// </summary>
    private void doCabinetFolderStartOrSuspendAutoExecutionWorkEventHandler(object sender, DoWorkEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

        // Unlike add/edit, Result is not preset here. An early return delivers the CDtResultData
        // as newly constructed.
        this.m_resultData = new CDtResultData();

        try
        {
          var cabinetPath = ((CDtAbstractRootItemInfo)this.Cabinet).Address;
          var folderPath = this.AutoExecutionTargetViewItem.AutoExecutionFolderLocation;
          var settingType = DtFolderAutoExecutionExecutorSettingType.None;
          // The stored suspension state, not the view item's, decides which way the toggle goes.
          var isSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(cabinetPath, folderPath);

          // ライブラリのルートパスを算出する
          var libraryRootPath = string.Empty;
          if ((RootNode != null) && (RootNode.LibraryData != null) && (!string.IsNullOrEmpty(RootNode.LibraryData.LibraryRootPath)))
          {
            libraryRootPath = RootNode.LibraryData.LibraryRootPath;
          }

          // A suspended folder is started and a running one is suspended. Example: stored true
          // selects Start, and the flip below then makes isSuspended false.
          if (isSuspended)
          {
            settingType = DtFolderAutoExecutionExecutorSettingType.Start;
          }
          else
          {
            settingType = DtFolderAutoExecutionExecutorSettingType.Suspend;
          }

          if (settingType == DtFolderAutoExecutionExecutorSettingType.Start)
          {
            // RoutineBeforeStart checks for running tasks, the owner and the lock, and asks about
            // existing files. If it returns false, the toggle stops here.
            if (!this.RoutineBeforeStart(folderPath))
            {
              return;
            }
          }
          else if (settingType == DtFolderAutoExecutionExecutorSettingType.Suspend)
          {
            // RoutineBeforeStop sets the pause flag and may ask whether to cancel running tasks.
            // If it returns false, the pause is reset and the toggle stops.
            if (!this.RoutineBeforeStop(folderPath))
            {
              return;
            }
          }

          isSuspended = !isSuspended;
          // The view item takes the new state before the executor runs.
          this.AutoExecutionTargetViewItem.IsSuspended = isSuspended;

          // The type is None and both settings are null, so the executor only changes the
          // suspension state.
          this.m_resultData =
              this.executeFolderAutoExecution(
                  libraryRootPath, settingType, DtAutoExecutionType.None, null, null, isSuspended);

          if (settingType == DtFolderAutoExecutionExecutorSettingType.Suspend)
          {
            // After suspending, the pause flag is reset and the folder's lock is released.
            this.RoutineAfterStop(folderPath);
          }
        }
        finally
        {
          this.ReportProgress(100);
        }
        return;
      }
      catch (Exception ex)
      {
        CDtDefines.Logger.LogErrorException(ex);

        this.m_resultData.Result = DtResultType.Error;
        // Error code 031 tells failures in this toggle apart from add/edit failures, which use
        // 021.
        this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019"/*処理中に例外が発生。{0}*/, CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
      }
      finally
      {
        e.Result = this.m_resultData;
        CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", this.m_resultData.Result);
      }
    }

    /// <summary>
    /// フォルダ自動実行設定ダイアログを表示する。
    /// </summary>
    /// <returns>フォルダ自動実行ダイアログで設定した情報</returns>
    private CDtAutoExecutionSettingResult showAutoExecutionSettingDialog()
    {
      // IsCancel and IsSuspended both start true, so any close other than OK reads as a
      // cancellation.
      var settingResult = new CDtAutoExecutionSettingResult();

      #region
      // The dialog receives a positional argument array. Only the settings matching the current
      // type are loaded from the folder manager (ConvertPdf or Print); any other type passes null.
      var data = new CDtDialogData(this.LogicViewModel.Agent.OwnerWindow, null, null, new object[] {
        this.AutoExecutionTargetViewItem.AutoExecutionFolderLocation,
        this.AutoExecutionTargetViewItem.AutoExecutionType,
        false,
        this.LogicViewModel,
        this.AutoExecutionTargetViewItem.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf)
         ? (object)CDtAutoExecutionFolderManager.Instance.GetConvertPdfSettings(this.AutoExecutionTargetViewItem.AutoExecutionFolderLocation)
         : this.AutoExecutionTargetViewItem.AutoExecutionType.Equals(DtAutoExecutionType.Print)
            ? (object)CDtAutoExecutionFolderManager.Instance.GetPrintSettings(this.AutoExecutionTargetViewItem.AutoExecutionFolderLocation)
            : null
      });
      var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoExecutionFolderSettingDialog), data) as CDtAutoExecutionFolderSettingDialog;

      dialog.ShowDialog();

      // DialogResult is nullable, and only an explicit true counts as OK.
      if ((dialog.DialogResult != null) && ((bool)dialog.DialogResult))
      {
        settingResult.IsCancel = false;
        settingResult.IsSuspended = dialog.IsSuspended;
        settingResult.AutoExecutionType = dialog.AutoExecutionType;
        // Only the settings object for the chosen type is copied. The other one stays null.
        if (settingResult.AutoExecutionType.Equals(DtAutoExecutionType.Print))
        {
          settingResult.PrintSettings = dialog.PrintSettings;
        }
        else if (settingResult.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
        {
          settingResult.ConvertPdfSettings = dialog.ConvertPdfSettings;
        }
      }
      #endregion
      return settingResult;
    }

    /// <summary>
    /// フォルダ自動実行実行クラスを実行する。
    /// </summary>
    private CDtResultData executeFolderAutoExecution(string i_libraryRootPath, DtFolderAutoExecutionExecutorSettingType i_settingType, DtAutoExecutionType i_autoExecutionType, CDtAutoExecutionPrintSettings i_printSettings, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings, bool i_isSuspended)
    {
      #region
      // The executor receives all of the worker's context. ExecuteAgent is null when the flow
      // starts from the floating view rather than the cabinet view.
      var autoExecutionFolderExecutor =
        new CDtFolderAutoExecutionExecutor(
        i_libraryRootPath,
        AutoExecutionTargetViewItem as IDtViewItemInfo,
        i_settingType,
        i_autoExecutionType,
        i_printSettings,
        i_convertPdfSettings,
        this.LogicViewModel,
        this.ExecuteAgent,
        this.OwnerWindowInfo,
        i_isSuspended);
      // Execute runs synchronously on the worker thread, so ResultData is complete when it is
      // read.
      autoExecutionFolderExecutor.Execute();

      return autoExecutionFolderExecutor.ResultData;

      #endregion
    }
    #endregion
  }
}
