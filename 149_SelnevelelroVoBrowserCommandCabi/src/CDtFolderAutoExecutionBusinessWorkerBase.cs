/*
 * Supplies the checks and confirmations the worker runs around changes to a folder's automatic
 * execution. The add and start pre-routines check the folder owner first, then the lock, then ask
 * for confirmation. If a later step throws after the lock is taken, they release the lock before
 * rethrowing. Stopping pauses the folder's task requests, and the pause is reset if the user
 * cancels or once the stop completes. Add gets message codes separate from every other setting
 * type. Owner, lock and file state are reached through the CDtAutoExecutionFolderManager and
 * CDtAutoExecutionUtility singletons, keyed by folder path.
 */
using System;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.Library.UI;
using System.IO;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
  /// <summary>
  /// クラス名:      CDtFolderAutoExecutionBusinessWorkerBase
  /// クラス概要:    フォルダ自動実行設定・実行への業務フローを非同期に実行するための
  ///                CDtCabinetBusinessWorkerBaseを継承したクラス
  /// </summary>
  public class CDtFolderAutoExecutionBusinessWorkerBase : CDtCabinetBusinessWorkerBase
  {

    #region Protected クラス
    /// <summary>
    /// フォルダ自動実行追加前の事前処理の結果を保持するクラス
    /// </summary>
    protected class CDtRoutineBeforeAddResult
    {
      /// <summary>
      /// フォルダ自動実行を追加するかを設定・取得する。
      /// </summary>
      public bool IsAdd { get; set; }

      /// <summary>
      /// フォルダ自動実行を開始するかを設定・取得する。
      /// </summary>
      public bool IsStart { get; set; }
    }
    #endregion

    #region Protected メソッド
    /// <summary>
    /// フォルダ自動実行開始・追加前の事前処理。
    /// </summary>
    /// <returns>フォルダ自動実行設定・実行可否</returns>
    protected CDtRoutineBeforeAddResult RoutineBeforeAdd(string i_cabinetPath, string i_folderPath)
    {
      #region


      // IsAdd and IsStart both start false.
      var result = new CDtRoutineBeforeAddResult();

      var settingType = DtFolderAutoExecutionExecutorSettingType.Add;

      // The lock is tried only when the owner check passes.
      result.IsAdd = this.checkFolderOwner(settingType, i_folderPath);
      if (result.IsAdd)
      {
        // ロック
        result.IsAdd = this.tryLockFolder(settingType, i_folderPath);
      }

      if (result.IsAdd)
      {
        // Answering No releases the lock but leaves IsAdd true, so the caller still adds the
        // folder, suspended. Answering Yes keeps the lock and asks about existing files.
        result.IsStart = this.confirmStart();
        if (result.IsStart)
        {
          // ロック後にアクセスして例外が発生したら、ロックをはずしてから対応する
          try
          {
            // Add passes the cabinet path, so the browser-side check for existing files can run.
            // Start passes an empty one.
            this.confirmExecuteExistingFiles(i_cabinetPath, i_folderPath);
          }
          catch (Exception)
          {
            // The lock is released first, and a bare throw then rethrows the original exception to
            // the caller.
            unlockFolder(i_folderPath);
            throw;
          }
        }
        else
        {
          // ロック解除
          unlockFolder(i_folderPath);
        }
      }

      return result;

      #endregion
    }

    /// <summary>
    /// フォルダ自動実行開始・追加の事後処理。
    /// </summary>
    /// <param name="i_folderPath">操作キャビネットのパス</param>
    protected static void RoutineAfterDelete(string i_folderPath)
    {
      #region

      // Clears the folder's owner record through the folder manager.
      releaseFolderOwner(i_folderPath);

      #endregion
    }

    /// <summary>
    /// フォルダ自動実行中断開始前の事前処理。
    /// </summary>
    /// <returns>フォルダ自動実行設定可否</returns>
    protected bool RoutineBeforeStart(string i_folderPath)
    {
      #region
      // Running tasks block a start. The check has already shown the message.
      if (this.CheckExecutingTaskThenMessage(i_folderPath))
      {
        return false;
      }

      var settingType = DtFolderAutoExecutionExecutorSettingType.Start;

      // フォルダオーナー情報のチェック
      var result = this.checkFolderOwner(settingType, i_folderPath);
      if (result)
      {
        // ロック
        result = this.tryLockFolder(settingType, i_folderPath);
      }

      // ロック後にアクセスして例外が発生したら、ロックをはずしてから対応する
      if (result)
      {
        try
        {
          // The one-argument overload calls the check with an empty cabinet path.
          this.confirmExecuteExistingFiles(i_folderPath);
        }
        catch (Exception)
        {
          unlockFolder(i_folderPath);
          throw;
        }
      }

      // On success the folder stays locked. RoutineAfterStop later calls unlockFolder.
      return result;

      #endregion
    }

    /// <summary>
    /// フォルダ自動実行中断開始前の事前処理。
    /// </summary>
    /// <returns>フォルダ自動実行設定可否</returns>
    protected bool RoutineBeforeStop(string i_folderPath)
    {
      #region
      var manager = this.LogicViewModel.AutoExecutionTaskManager;
      var result = true;
      // The pause is set before asking the user, so requests for files in the folder are discarded
      // while they decide.
      try
      {
        //フォルダ自動実行の停止処理をかけ始める
        //監視対象フォルダに格納されたファイルの自動処理、PDF変換の実行要求を破棄する
        manager.SetPauseFolder(i_folderPath);

        //フォルダに紐付いているタスクを一つ以上実行中なら停止するか再度問いかける
        if (manager.IsExistAutoExecutionTask(i_folderPath))
        {
          // Defaults to Cancel, so anything the switch does not match aborts.
          var messageResult = DtMessageResult.Cancel;
          // The message box is shown on the owner window's dispatcher because this routine runs on
          // the worker thread.
          base.OwnerWindowInfo.OwnerWindow.Dispatcher.Invoke((System.Action)(() =>
          {
            messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(
            OwnerWindowInfo,
            CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0006")
            ).MessageResult;
          }));
          // Yes cancels the folder's running tasks and No lets them finish; both still suspend.
          // Cancel and any other answer abort.
          switch (messageResult)
          {
            //Yes
            case DtMessageResult.Yes:
              manager.CancelRunningFolderTasks(i_folderPath);
              result = true;
              break;

            //Continue
            case DtMessageResult.No:
              result = true;
              break;

            //Cancel
            case DtMessageResult.Cancel:
            default:
              result = false;
              break;
          }
        }
      }
      finally
      {
        if (!result)
        {
          // Runs only when the stop is aborted. It undoes the pause set at the start.
          manager.ResetPauseFolder(true); // 処理停止フラグをリセットする
        }
      }

      return result;

      #endregion
    }

    /// <summary>
    /// フォルダ自動実行中断開始後の事後処理。
    /// </summary>
    protected void RoutineAfterStop(string i_folderPath)
    {
      #region
      //キャビネット画面でフォルダツリー ビューをリロードする前に処理停止フラグをリセットする
      LogicViewModel.AutoExecutionTaskManager.ResetPauseFolder(false);

      // unlockFolder unlocks only a locked folder, so this is harmless when no lock is held.
      unlockFolder(i_folderPath);

      #endregion
    }

    /// <summary>
    /// アクセス中のタスクがあるかどうかをチェックする。存在した場合はメッセージダイアログを表示する
    /// </summary>
    /// <param name="i_folderPath">操作対象のフォルダパス</param>
    /// <returns>アクセス中のタスクが存在する事</returns>
    protected bool CheckExecutingTaskThenMessage(string i_folderPath)
    {
      // A null or empty path returns false with no message. So does a missing LogicViewModel or
      // task manager, through the null-conditional chain.
      var result = false;

      if (!string.IsNullOrEmpty(i_folderPath))
      {
        result = LogicViewModel?.AutoExecutionTaskManager?.IsExistAutoExecutionTask(i_folderPath) ?? default(bool);

        if (result)
        {
          CDtBrowserMessageBoxHelper.ShowMessageBox(
          OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0018", CDtBrowserErrorCodeManager.Instance.GetProperty("041"))
          );
        }
      }
      return result;
    }

    #endregion

    #region Private メソッド
    /// <summary>
    /// フォルダ自動実行開始・追加前にフォルダのオーナー情報が存在するかチェックする。
    /// </summary>
    /// <param name="i_settingType">実行対象タスク</param>
    /// <param name="i_folderPath">操作キャビネットのパス</param>
    /// <returns>フォルダ自動実行設定可否</returns>
    private bool checkFolderOwner(DtFolderAutoExecutionExecutorSettingType i_settingType, string i_folderPath)
    {
      // An owner other than Others passes without a prompt.
      var result = true;

      try
      {
        var ownerInfo = CDtAutoExecutionFolderManager.Instance.GetOwnerInfo(i_folderPath);
        // Add uses different message codes from every other setting type; only Yes allows the
        // takeover.
        if (ownerInfo.Owner.Equals(DtAutoExecutionFolderOwner.Others))
        {
          string messageCode;
          if (i_settingType == DtFolderAutoExecutionExecutorSettingType.Add)
          {
            messageCode = "MG_AEF_0002";
          }
          else
          {
            messageCode = "MG_AEF_0014";
          }

          // The message shows the other owner's machine and user names. Only a Yes answer allows
          // the takeover.
          result =
            CDtBrowserMessageBoxHelper.ShowMessageBox(
              OwnerWindowInfo,
              CDtBrowserMessageBoxHelper.GetMessageData(messageCode, ownerInfo.MachineName, ownerInfo.UserName)).
              MessageResult == DtMessageResult.Yes;
        }
      }
      catch (CDtAutoExecutionFolderAccessException)
      {
        // An access failure while reading the owner uses the same codes as a lock conflict in
        // tryLockFolder, here with error code 001.
        string messageCode;
        if (i_settingType == DtFolderAutoExecutionExecutorSettingType.Add)
        {
          messageCode = "MG_AEF_0001";
        }
        else
        {
          messageCode = "MG_AEF_0013";
        }

        CDtBrowserMessageBoxHelper.ShowMessageBox(
          OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData(messageCode, CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
        result = false;
      }
      catch (DirectoryNotFoundException)
      {
        // A missing folder uses the same codes as an access failure in tryLockFolder, here with
        // error code 011.
        string messageCode;
        if (i_settingType == DtFolderAutoExecutionExecutorSettingType.Add)
        {
          messageCode = "MG_AEF_0016";
        }
        else
        {
          messageCode = "MG_AEF_0015";
        }

        CDtBrowserMessageBoxHelper.ShowMessageBox(
          OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData(messageCode, CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
        result = false;

      }

      return result;
    }

    /// <summary>
    /// フォルダのロックを試みる
    /// </summary>
    /// <param name="i_settingType">実行対象タスク</param>
    /// <param name="i_folderPath">操作対象フォルダのパス</param>
    /// <returns>ロック可否</returns>
    private bool tryLockFolder(DtFolderAutoExecutionExecutorSettingType i_settingType, string i_folderPath)
    {
      // A folder that is already locked counts as success and is not locked again. Only an
      // unlocked folder is locked here.
      var result = false;
      try
      {
        var mgr = CDtAutoExecutionFolderManager.Instance;
        result = mgr.IsLocked(i_folderPath);
        if (!result)
        {
          mgr.Lock(i_folderPath);
          result = true;
        }
      }
      catch (CDtAutoExecutionFolderAlreadyLockedException)
      {
        // A lock conflict raised by Lock shows the conflict message with error code 021.
        string messageCode;
        if (i_settingType == DtFolderAutoExecutionExecutorSettingType.Add)
        {
          messageCode = "MG_AEF_0001";
        }
        else
        {
          messageCode = "MG_AEF_0013";
        }

        CDtBrowserMessageBoxHelper.ShowMessageBox(
          OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData(messageCode, CDtBrowserErrorCodeManager.Instance.GetProperty("021")));
        result = false;
      }
      catch (CDtAutoExecutionFolderAccessException)
      {
        // An access failure during locking shows the same codes as a missing folder in
        // checkFolderOwner, here with error code 031.
        string messageCode;
        if (i_settingType == DtFolderAutoExecutionExecutorSettingType.Add)
        {
          messageCode = "MG_AEF_0016";
        }
        else
        {
          messageCode = "MG_AEF_0015";
        }

        CDtBrowserMessageBoxHelper.ShowMessageBox(
          OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData(messageCode, CDtBrowserErrorCodeManager.Instance.GetProperty("031")));
        result = false;
      }
      return result;
    }

    /// <summary>
    /// フォルダのロックを解除する
    /// </summary>
    /// <param name="i_folderPath">操作対象フォルダのパス</param>
    private static void unlockFolder(string i_folderPath)
    {
      var mgr = CDtAutoExecutionFolderManager.Instance;
      // Checking first makes the call a no-op on a folder that is not locked.
      if (mgr.IsLocked(i_folderPath))
      {
        mgr.Unlock(i_folderPath);
      }
    }

    /// <summary>
    /// フォルダ自動実行開始・追加前にフォルダのオーナー情報を解除する
    /// </summary>
    /// <param name="i_folderPath">操作キャビネットのパス</param>
    private static void releaseFolderOwner(string i_folderPath)
    {
      CDtAutoExecutionFolderManager.Instance.ReleaseOwner(i_folderPath);
    }

    /// <summary>
    /// 開始するか確認する。
    /// </summary>
    /// <returns>開始するかどうか</returns>
    private bool confirmStart()
    {
      // Only Yes starts. Any other answer returns false.
      return CDtBrowserMessageBoxHelper.ShowMessageBox(
          this.OwnerWindowInfo,
          CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0004"))
          .MessageResult.Equals(DtMessageResult.Yes);
    }

    /// <summary>
    /// フォルダを監視している間に入ってきた過去のファイルを自動実行するか確認する。
    /// </summary>
    /// <param name="i_folderPath">フォルダ自動実行対象のフォルダ</param>
    private void confirmExecuteExistingFiles(string i_folderPath)
    {
      // No cabinet path is available here, so an empty one is passed.
      confirmExecuteExistingFiles(string.Empty, i_folderPath);
    }

    /// <summary>
    /// フォルダを監視を開始する直前に入ってきたファイルを自動実行するか確認する。
    /// </summary>
    /// <param name="i_cabinetPath">対象キャビネットのパス</param>
    /// <param name="i_folderPath">フォルダ自動実行対象のフォルダ</param>
    private void confirmExecuteExistingFiles(string i_cabinetPath, string i_folderPath)
    {
      // If the key is missing from the system settings, the confirmation is skipped.
      var systemSettings = this.LogicViewModel.AutoExecutionTaskManager.GetSystemSettingsDelegate();
      var isShow = false;
      if (systemSettings.ContainsKey("IsAutoExecutionStartConfirmationOfExistingFiles"))
      {
        isShow = (bool)systemSettings["IsAutoExecutionStartConfirmationOfExistingFiles"];
      }

      // When the setting is enabled, the folder's file list is refreshed first, so the checks
      // below see the current files.
      if(isShow)
      {
        //対象フォルダのファイルリストを最新化する
        CDtAutoExecutionUtility.UpdateAutoExecutionFiles(i_folderPath);

        //対象フォルダに未実行のファイルがあった場合は、実行するか確認して処理終了
        if (CDtAutoExecutionUtility.HadNotExecutedFiles(i_folderPath))
        {
          // Yes keeps the unexecuted files for execution, and any other answer excludes them. The
          // return skips the browser-side check.
          var messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(
              this.OwnerWindowInfo,
              CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0005")).
              MessageResult == DtMessageResult.Yes;
          if (!messageResult)
          {
            CDtAutoExecutionUtility.ExcludeNotExecutedFIles(i_folderPath);
          }
          return;
        }
        
        // スキャンなどで、キャビネットにファイルが登録されておらず、フォルダにファイルがすでに存在している場合、自動実行させるか確認する
        if (CDtAutoExecutionUtility.IsThereExistingFilesInBrowser(i_cabinetPath, i_folderPath))
        {
          // This is reached only when there are no unexecuted files. It covers files already in
          // the folder but not registered in the cabinet; any answer other than Yes excludes them.
          var messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(
              this.OwnerWindowInfo,
              CDtBrowserMessageBoxHelper.GetMessageData("MG_AEF_0005")).
              MessageResult;
          if (!messageResult.Equals(DtMessageResult.Yes))
          {
            CDtAutoExecutionUtility.ExcludeExistingFilesInBrowser(i_cabinetPath, i_folderPath);
          }
        }
      }
    }
    #endregion
  }
}
