/*
 * Creates a new cabinet folder on a background worker and then puts the new folder straight into
 * rename mode. The constructor receives the business worker through the base constructor and hooks
 * its progress and completion events. Execute hands the worker the parent tree item, the thumbnail
 * request and the file-list refresh delegate, records the pane and starts the worker. When the
 * worker completes, the handler shows any messages and stops on failure. Otherwise it finds the
 * created folder in the tree or the file list, selects it and switches it to edit mode, first
 * checking the tree depth limit on the tree paths.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
  /// <summary>
  /// キャビネット新規フォルダ作成コマンドクラスです。
  /// </summary>
  [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes")]
  [SuppressMessage("Microsoft.Usage", "CA1816:DisposeMethodsShouldCallSuppressFinalize")]
  public class CDtNewFolderCreateCommand : CDtCabinetActionCommandBase
  {
    /// <summary>カレントウィンドウ情報を保持します。</summary>
    private DtPaneType m_currentPane;

    /// <summary>
    /// CDtNewFolderCreateCommandクラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="i_logicViewModel">ロジックレイヤービューモデル</param>
    /// <param name="i_commandParameter">コマンド引数</param>
    /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリーアイテム</param>
    public CDtNewFolderCreateCommand(
      CDtLogicViewModel i_logicViewModel,
      CDtCommandParameter i_commandParameter,
      CDtTreeItemViewModel i_parentNavigationTreeItem)
      : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

        // メンバの初期値設定
        this.Worker.ProgressChanged +=
          new ProgressChangedEventHandler(this.cabinetNewFolderCreateWorkerProgressChangedEventHandler);

        // The completion handler is what calls startRenameNewFolder, so renaming can only begin
        // after the background creation has produced its result.
        this.Worker.RunWorkerCompleted +=
          new RunWorkerCompletedEventHandler(this.cabinetNewFolderCreateWorkerRunWorkerCompletedEventHandler);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
    }

    /// <summary>
    /// コマンドを担当する処理を実行します。
    /// </summary>
    public override void Execute()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

        // The cast relies on the worker being the CDtNewFolderCreateBusinessWorker that
        // getBusinessWorker passed to the base constructor. The three assignments below must
        // happen before RunWorkerAsync so the background work sees the parent folder, the
        // thumbnail request and the refresh callback.
        CDtNewFolderCreateBusinessWorker businessWorker = this.Worker as CDtNewFolderCreateBusinessWorker;

        businessWorker.ParentTreeItem = this.NavigationTreeItem;

        businessWorker.ThumbnailsRequest = this.ThumbnailsRequest;

        businessWorker.UpdateNavigationFileListView = new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView);

        // Folder-browser dialogs are handled first, whatever pane has focus. The recorded pane
        // later decides in startRenameNewFolder which branch locates and edits the new folder.
        if (CDtBrowserCheckUtility.IsFolderBrowserDialog(this.LogicViewModel.Agent.Browser.Type))
        {
          this.m_currentPane = DtPaneType.FileList;
        }
        else
        {
          // Navigation focus only counts here when the command parameter carries at least one
          // target item.
          if (DtPaneType.Navigation.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane) && 0 != CommandParameter.TargetItems.Count)
          {
            this.m_currentPane = DtPaneType.FileList;
          }
          else if (DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
          {
            this.m_currentPane = DtPaneType.FileList;
          }
          else
          {
            this.m_currentPane = DtPaneType.FileList;
          }
        }

        // バックグラウンド処理実行
        this.Worker.RunWorkerAsync();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
    }
    #region イベントハンドラ

    /// <summary>
    /// BackgroundWorker.ProgressChangedの処理を行います。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cabinetNewFolderCreateWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
    }

    /// <summary>
    /// BackgroundWorker.RunWorkerCompletedの処理を行います。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cabinetNewFolderCreateWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

        // The worker's result is read as a CDtResultData. Its informational messages are shown
        // before the failure check, so they appear on both outcomes.
        CDtResultData resultData = e.Result as CDtResultData;

        CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);

        // On failure the error box is shown and the method returns, so neither the rename nor the
        // overflow notice below happens.
        if (DtResultType.Failure.Equals(resultData.Result))
        {
          // CMN-FLV-0050
          // エラーメッセージ出力
          CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);

          return;
        }

        // Rename is set up on the new item before the file-list overflow notice is shown.
        this.startRenameNewFolder(resultData);

        CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
    }
    #endregion

    #region 内部処理

    /// <summary>
    /// 取得した情報を元に、新規フォルダ名称編集を開始します。
    /// </summary>
    /// <param name="i_resultData"></param>
    private void startRenameNewFolder(CDtResultData i_resultData)
    {
      // Only a folder wrapper in DetailData can be matched to a tree or list item; any other value
      // leaves the view untouched.
      CDtFolderItemWrapper item = i_resultData.DetailData as CDtFolderItemWrapper;

      if (null == item)
      {
        return;
      }

      if (CDtBrowserCheckUtility.IsFolderBrowserDialog(this.LogicViewModel.Agent.Browser.Type))
      {
        // The depth check runs after the worker has already produced the new folder, so a false
        // result only skips starting the rename and does not undo the creation.
        if(!this.checkMaxTierCount())
        {
          return;
        }

        // The parent is expanded before the child is looked up by address. If no child matches,
        // nothing is selected or put into edit mode.
        this.NavigationTreeItem.IsExpanded = true;

        #region リネーム開始ための操作
        CDtTreeItemViewModel navigationItem = this.NavigationTreeItem.GetChild(item.Address);

        if (null != navigationItem)
        {
          this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = navigationItem;

          ((IDtRenameInfo)navigationItem.ViewItem).IsEditMode = true;
        }
        #endregion
      }
      else if (DtPaneType.Navigation.Equals(this.m_currentPane))
      {
        if (!this.checkMaxTierCount())
        {
          return;
        }

        this.NavigationTreeItem.IsExpanded = true;

        #region リネーム開始ための操作
        CDtTreeItemViewModel navigationItem = this.NavigationTreeItem.GetChild(item.Address);

        if (null != navigationItem)
        {
          // ドロップ先を選択状態に変更.
          this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;
          // CanHistoryAdd is switched off only around the selection change, so moving to the new
          // folder is not recorded in the address history, and is then restored.
          this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = navigationItem;
          this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = true;

          ((IDtRenameInfo)navigationItem.ViewItem).IsEditMode = true;
        }
        #endregion
      }
      else
      {
        // Clearing the existing selection first ensures that only the new folder ends up selected.
        if (0 < this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count)
        {
          CDtLogicViewModelUtility.UnselectAllFileList(this.LogicViewModel.Agent.Browser);
        }

        #region リネーム開始ための操作
        // The list is scanned for the first item that EqualsItem matches and the loop stops there.
        // If none matches, the selection stays cleared and no item enters edit mode.
        foreach (IDtViewItemInfo viewItem in this.LogicViewModel.Agent.Browser.Status.FileListItems)
        {
          if (item.EqualsItem(viewItem))
          {
            this.LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { viewItem });

            ((IDtRenameInfo)viewItem).IsEditMode = true;
            break;
          }
        }
        #endregion
      }
    }

    /// <summary>
    /// キャビネットの深さ状態をチェックし適切な位置に新規フォルダを作成できる状態かどうを確認します。
    /// </summary>
    /// <returns>新規フォルダ作成条件を満たす場合:true, 満たさない場合false</returns>
    private bool checkMaxTierCount()
    {
      // One more level must not exceed the limit. With MaxTierCount 5, TierCount 4 gives 5 > 5,
      // which is false, so the check passes. TierCount 5 gives 6 > 5, so MG_FLV_0107 is shown with
      // the limit and error code "061".
      if (this.NavigationTreeItem.TierCount + 1 > this.NavigationTreeItem.MaxTierCount)
      {
        string maxTierCountErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");

        // CMN-FLV-0107 操作対象フォルダで登録できる{0}階層になりました。(エラーコード:{1})
        CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
          "MG_FLV_0107", this.NavigationTreeItem.MaxTierCount, maxTierCountErrorCode);

        CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, messageData);

        return false;
      }

      return true;
    }

    /// <summary>
    /// バックグラウンド実行を担当するインスタンスを取得します。
    /// </summary>
    /// <returns>キャビネット新規フォルダ作成ビジネスワーカ</returns>
    private static CDtNewFolderCreateBusinessWorker getBusinessWorker()
    {
      // The method is static because it is called from the constructor's base initializer, where
      // instance members cannot yet be used.
      return new CDtNewFolderCreateBusinessWorker();
    }
    #endregion

    #region プロパティ

    /// <summary>
    /// コマンド実行中のマウスカーソル形状を取得します。
    /// </summary>
    public override Cursor ExecutingMouseCursor
    {
      get
      {
        // The wait cursor is shown while this command is executing.
        return Cursors.Wait;
      }
    }
    #endregion
  }
}
