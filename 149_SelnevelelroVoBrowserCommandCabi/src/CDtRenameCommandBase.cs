/*
 * Runs a cabinet rename on a background worker through a fixed sequence of overridable steps. The
 * constructor reads the rename arguments, optionally appends the file extension, and fixes the old
 * and new names. DoRenameWorkEventHandler then runs the name check, preview cancellation, property
 * list build, main update, check-in, item refresh and completion in that order, storing each
 * step's outcome in one shared result object. EditedNameCheck and editedNameCheck validate the new
 * name and ask the user on the UI thread before an extension change. RunWorkerSync lets a caller
 * start the same worker and block until it finishes, receiving the pair built by CreateResult.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
  /// <summary>
  /// キャビネット名前の変更コマンドクラスにて、共通の処理を行うクラスです。
  /// </summary>
  [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes")]
  [SuppressMessage("Microsoft.Usage", "CA1816:DisposeMethodsShouldCallSuppressFinalize")]
  [CLSCompliant(false)]
  public class CDtRenameCommandBase : CDtUpdateCommandBase, Selnevel.elroVo.Browser.Common.IDtSynchronizableBusinessWorker
  {
    #region メンバ変数

    /// <summary>ダミーアクションコマンドを保持します。</summary>
    private IDtActionCommandInvokable m_dummyActionCommand;

    /// <summary>閲覧ファイルリスト情報を保持します。</summary>
    private IDtViewItemInfo m_viewItemInfo;

    /// <summary>編集キャンセルの値を保持します。</summary>
    private bool m_isCancel;

    /// <summary>名前の変更情報を保持します。</summary>
    private CDtRenameArgs m_renameArgs;

    /// <summary>ファイルかどうかを識別するフラグを保持します。</summary>
    private bool m_isFileFlag;

    /// <summary>プレビュー中止の値を保持します。</summary>
    private bool m_isPreviewCancel;

    /// <summary>非同期実行中状態フラグを保持します。</summary>
    private bool m_isRunWorkerSync;
    #endregion

    #region プロパティ

    /// <summary>
    /// 取得するリザルトデータを取得または、設定します。
    /// </summary>
    protected CDtResultData ResultData
    {
     [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
      get
      {
        return this.m_resultData;
      }

      set
      {
        this.m_resultData = value;
      }
    }

    /// <summary>
    /// 閲覧ファイルリスト情報を取得または、設定します。
    /// </summary>
    protected IDtViewItemInfo ViewItemInfo
    {
      get
      {
        return this.m_viewItemInfo;
      }

      set
      {
        this.m_viewItemInfo = value;
      }
    }

    /// <summary>
    /// 変更前の名前を取得または、設定します。
    /// </summary>
    protected string OldName
    {
      get
      {
        return this.m_oldName;
      }

      set
      {
        this.m_oldName = value;
      }
    }

    /// <summary>
    /// 変更後の名前を取得または、設定します。
    /// </summary>
    protected string NewName
    {
      get
      {
        return this.m_newName;
      }

      set
      {
        this.m_newName = value;
      }
    }

    /// <summary>
    /// 編集キャンセルの値を取得します。
    /// </summary>
    protected bool IsCancel
    {
      // Read-only; it is set only from the rename arguments in the constructor.
      get
      {
        return this.m_isCancel;
      }
    }

    /// <summary>
    /// 名前の変更情報を取得または、設定します。
    /// </summary>
    protected CDtRenameArgs RenameArgs
    {
      get
      {
        return this.m_renameArgs;
      }
      set
      {
        this.m_renameArgs = value;
      }
    }

    /// <summary>
    /// ファイルかどうかを識別するフラグを取得または、設定します。
    /// </summary>
    protected bool IsFile
    {
      get
      {
        return this.m_isFileFlag;
      }
      set
      {
        this.m_isFileFlag = value;
      }
    }

    /// <summary>
    /// プレビュー中止の値を取得します。
    /// </summary>
    protected bool IsPreviewCancel
    {
      // Set by cancelPreview with the outcome of the preview cancel request.
      get
      {
        return this.m_isPreviewCancel;
      }
    }

    /// <summary>
    /// 非同期実行中状態フラグを取得します。
    /// </summary>
    protected bool IsRunWorkerSync
    {
      // Set only by RunWorkerSync, before it starts the worker.
      get
      {
        return this.m_isRunWorkerSync;
      }
    }
    #endregion

    #region コンストラクタ
    /// <summary>
    /// CDtRenameCommandBaseクラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="i_logicViewModel">ロジックレイヤービューモデル</param>
    /// <param name="i_commandParameter">コマンド引数</param>
    /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
    /// <param name="i_viewItemInfo">閲覧ファイルリスト情報</param>
    protected CDtRenameCommandBase(
      CDtLogicViewModel i_logicViewModel,
      CDtCommandParameter i_commandParameter,
      CDtTreeItemViewModel i_navigationTreeItem,
      IDtViewItemInfo i_viewItemInfo)
      : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

        //メンバの初期値設定
        this.m_resultData = new CDtResultData();
        // Names start empty, so they are non-null even when no usable rename arguments arrive.
        this.m_oldName = string.Empty;
        this.m_newName = string.Empty;
        this.m_previewWindowType = DtPreviewWindow.None;

        this.m_viewItemInfo = i_viewItemInfo;

        string extension = "";

        // Arguments are taken only when the parameter is the generic rename form and has a
        // TargetRenameItem. Otherwise RenameArgs stays null and both names stay empty.
        CDtCommandParameter<CDtRenameArgs> cmdParam = i_commandParameter as CDtCommandParameter<CDtRenameArgs>;

        if (null != cmdParam && null != cmdParam.Args && null != cmdParam.Args.TargetRenameItem)
        {
          this.RenameArgs = cmdParam.Args;
        }

        if (null != this.RenameArgs)
        {
          #region 拡張子情報の取得
          if (null != i_viewItemInfo)
          {
            // Folders and other non-file items never get an extension appended.
            if (DtFileType.File.Equals(i_viewItemInfo.ViewItemType))
            {
              // This defaults to true, so if the setting cannot be read no extension is taken.
              bool isExtensionDefault = true;

              try
              {
                CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref isExtensionDefault);

                // When the setting is false, the extension of the current leaf name is appended to
                // both names below. For example, leaf "report.txt", OldName "report" and EditName
                // "summary" give m_oldName "report.txt" and m_newName "summary.txt".
                if (!isExtensionDefault)
                {
                  extension = Path.GetExtension(i_viewItemInfo.FileLeafName);

                  // Whitespace is trimmed only when the user actually changed the name, so an
                  // unchanged name still equals OldName.
                  if (!this.RenameArgs.TargetRenameItem.OldName.Equals(this.RenameArgs.TargetRenameItem.EditName))
                  {
                    this.RenameArgs.TargetRenameItem.EditName = CDtBrowserConvertUtility.TrimWhiteSpace(this.RenameArgs.TargetRenameItem.EditName);
                  }
                }
              }
              catch (CDtSystemConfigurationException systemConfigurationException)
              {
                // A configuration or argument error is logged and construction continues, with the
                // names built from whatever extension had been read before the error.
                CDtDefines.Logger.LogErrorException(systemConfigurationException);
              }

              catch (ArgumentException argEx)
              {
                CDtDefines.Logger.LogErrorException(argEx);
              }
            }
          }
          #endregion
          this.m_oldName = this.RenameArgs.TargetRenameItem.OldName + extension;
          this.m_newName = this.RenameArgs.TargetRenameItem.EditName + extension;

          // The cancel flag is copied here so EditedNameCheck can report Cancel without running
          // any validation.
          this.m_isCancel = this.RenameArgs.IsCancel;
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    #endregion

    #region フィールド
    /// <summary>
    /// 取得するリザルトデータを保持します。
    /// </summary>
    private CDtResultData m_resultData;

    /// <summary>
    /// 変更前の名前を保持します。
    /// </summary>
    private string m_oldName;

    /// <summary>
    /// 変更後の名前を保持します。
    /// </summary>
    private string m_newName;

    /// <summary>
    /// プレビューウィンドウを保持します。
    /// </summary>
    private DtPreviewWindow m_previewWindowType;
    #endregion

    #region メソッド

    /// <summary>
    /// キャビネットでキャビネットファイルのロックの確認処理を行います。
    /// </summary>
    /// <returns>
    /// 処理結果情報
    /// </returns>
    protected virtual CDtResultData LockFileCheck()
    {
      // These default hooks return a fresh CDtResultData; derived commands override them with the
      // real cabinet calls.
      return new CDtResultData();
    }

    /// <summary>
    /// キャビネットで変更前と変更後の名前が異なっている事を確認します。
    /// </summary>
    /// <returns>
    /// 処理結果情報
    /// </returns>
    protected virtual CDtResultData NameCheck()
    {
      return new CDtResultData();
    }


    /// <summary>
    /// キャビネットでチェックイン処理を行います。
    /// </summary>
    /// <returns>
    /// 処理結果情報
    /// </returns>
    protected virtual CDtResultData CheckIn()
    {
      return new CDtResultData();
    }

    /// <summary>
    /// キャビネットでアップデート処理を行います。
    /// </summary>
    /// <returns>
    /// 処理結果情報
    /// </returns>
    protected virtual CDtResultData UpdateItem()
    {
      return new CDtResultData();
    }

    /// <summary>
    /// キャビネットでプレビューダウンロードを行います。
    /// </summary>
    protected virtual void PreviewDownload()
    {
      // The call uses the window type recorded by cancelPreview; until that has run, the value is
      // DtPreviewWindow.None.
      CDtCabinetCommandUtility.PushPreviewDownloadCommand(
        this.LogicViewModel, this.CommandParameter, this.m_previewWindowType);
    }

    /// <summary>
    /// 名前変更処理を実行します。
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">DoWorkEventArgs</param>
    protected void DoRenameWorkEventHandler(object sender, DoWorkEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

        // 名前チェック
        this.m_resultData = this.NameCheck();

        // Any non-success from the name check ends the run. The finally block still builds
        // e.Result from that result.
        if (!DtResultType.Success.Equals(this.m_resultData.Result))
        {
          return;
        }

        // Previewを中止させる
        this.requestCancelPreview();

        // アイテムプロパティ作成
        this.CreateItemPropertyList();

        // 更新
        this.m_resultData = this.MainUpdate();

        if (!DtResultType.Success.Equals(this.m_resultData.Result))
        {
          return;
        }

        // チェックイン
        this.m_resultData = this.CheckIn();
        // Unlike the other steps, check-in stops the run only on an explicit Failure; any other
        // result continues to UpdateItem.
        if (DtResultType.Failure.Equals(this.m_resultData.Result))
        {
          return;
        }

        // 最新アイテムの取得
        this.m_resultData = this.UpdateItem();
        if (!DtResultType.Success.Equals(this.m_resultData.Result))
        {
          // A failed refresh still goes on to CompUpdate only when its detail is
          // DtRenameResultType.Cancel and the item is a file. Every other failure returns here.
          if (!DtRenameResultType.Cancel.Equals(this.m_resultData.DetailData)
            || !this.m_isFileFlag)
          {
            return;
          }
        }

        // 完了
        this.m_resultData = this.CompUpdate();
      }
      catch (WebException webex)
      {
        CDtDefines.Logger.LogErrorException(webex);
        // The web error is written into the current shared result object rather than a new one.
        CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webex, this.m_resultData);
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);

        // Any other exception becomes a Failure with message MG_FLV_0019 and error code "001".
        this.m_resultData.Result = DtResultType.Failure;

        string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");

        // CMN-FLV-0019 {0}に失敗しました。\nシステム管理者にお問い合わせ下さい。(エラーコード：{1})
        this.m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", errorCode);
      }
      finally
      {
        // A pending cancellation is applied to the result on every exit path, including early
        // returns and caught exceptions.
        if (this.Worker.CancellationPending)
        {
          CDtCabinetUtility.SetCommandCanceledResultData(this.m_resultData);
        }

        if (null != this.LogicViewModel)
        {
          // Property acquisition is restarted whether the rename succeeded, failed or was
          // cancelled.
          this.LogicViewModel.PropertyAcquireManager.StartPropertyAcquireProcess();
        }

        if (null == e)
        {
          e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
        }

        // The worker's result is always the two-element array from CreateResult.
        e.Result = this.CreateResult();
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", this.m_resultData.Result);
      }
    }

    /// <summary>
    /// キャビネットでファイルのチェックアウト処理を行います。
    /// </summary>
    /// <returns>処理結果情報</returns>
    protected override CDtResultData FileCheckOut()
    {
      return new CDtResultData();
    }

    /// <summary>
    /// 非同期処理のリザルト用配列を作成します。
    /// </summary>
    /// <returns>
    /// 処理結果情報、閲覧ファイルリスト情報
    /// </returns>
    protected object[] CreateResult()
    {
      // Index 0 holds the result data and index 1 the view item. RunWorkerSync returns this same
      // array to its caller.
      return new object[] { this.m_resultData, this.m_viewItemInfo };
    }
    #endregion

    #region プロパティ名称チェック
    /// <summary>
    /// 編集文字列のチェックを行います。
    /// </summary>
    /// <param name="i_itemType">アイテム種別</param>
    /// <param name="i_extension">システムから取得した拡張子</param>
    /// <returns>
    /// 処理結果情報
    /// </returns>
    protected CDtResultData EditedNameCheck(DtItemType i_itemType, CDtItemProperty i_extension)
    {
      CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

      if (null == i_extension)
      {
        i_extension = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_extension, "i_extension");
      }

      CDtResultData result = new CDtResultData();

      // Detail starts as Success; only the failing or cancelled paths below change it.
      result.DetailData = DtRenameResultType.Success;

      try
      {
        #region キャンセルが押されている場合
        // A cancelled edit returns Cancel before any name validation.
        if (this.m_isCancel)
        {
          result.Result = DtResultType.Failure;
          result.DetailData = DtRenameResultType.Cancel;

          return result;
        }
        #endregion

        string editedName = this.m_newName;

        // Working-folder items skip the trash-name and config-file-name checks. For other items, a
        // failing check's own result and message are returned with detail Failed.
        if (!(this.ViewItemInfo is CDtWorkingFolderItem))
        {
          CDtResultData nameEqualTrashResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(editedName.Trim());

          if (DtResultType.Failure.Equals(nameEqualTrashResult.Result))
          {
            result = nameEqualTrashResult;
            result.DetailData = DtRenameResultType.Failed;
            return result;
          }

          //バグ修正 #765  Start
          CDtResultData editResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(editedName.Trim(), i_itemType);
          if (DtResultType.Failure.Equals(editResult.Result))
          {
            result = editResult;
            result.DetailData = DtRenameResultType.Failed;
            return result;
          }
          //バグ修正 #765  End
        }

        // 名前のチェック
        DtRenameResultType messageNameCheckResult = editedNameCheck(this.m_oldName, ref editedName, i_itemType);

        // editedNameCheck may have trimmed the name, and the trimmed value is stored even when the
        // check fails.
        this.m_newName = editedName;

        // Cancel results carry no error message, so an empty or unchanged name is dropped without
        // a dialog.
        if (messageNameCheckResult.Equals(DtRenameResultType.Cancel))
        {
          result.Result = DtResultType.Failure;
          result.DetailData = messageNameCheckResult;
        }
        else if (messageNameCheckResult.Equals(DtRenameResultType.Failed))
        {
          // 使用できない文字エラー
          result.Result = DtResultType.Failure;
          result.DetailData = messageNameCheckResult;

          result.ErrorType = DtResultErrorType.Error;

          // The message lists the characters that are not allowed, together with error code "502".
          string invalidChar = CDtBrowserCheckUtility.JoinInvalidFileNameCharsWithWhiteSpace();

          string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("502");

          // CMN-FLV-0047 ファイル(フォルダ)名に使用できない文字( {0} )が含まれる為、名称の変更を中止しました。(エラーコード：{1})
          result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
            null, "MG_FLV_0047", invalidChar, errorCode);
        }
        else if (messageNameCheckResult.Equals(DtRenameResultType.OnlyExtension))
        {
          // 拡張子が編集不可の場合
          if (!i_extension.IsSystemEditable)
          {
            // If the domain setting forbids extension edits, the rename fails with MG_FLV_0048 and
            // code "021" without asking the user.
            result.Result = DtResultType.Failure;
            result.DetailData = DtRenameResultType.Failed;

            string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");

            // CMN-FLV-0048 ドメインの設定により中止しました。(エラーコード:{0})
            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
              null, "MG_FLV_0048", errorCode);
          }
          else
          {

            showWarningMessageBoxDelegate showMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;

            // The warning box is shown through ExecuteAgent.Invoke and its return value is used,
            // so the worker thread waits for the user's answer.
            object resultObject = this.ExecuteAgent.Invoke(
              DispatcherPriority.Normal,
              showMessageBoxDelegate,
              this.ExecuteAgent.OwnerWindow,
              CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0004"));

            CDtMessageBoxResultData messageResult = resultObject as CDtMessageBoxResultData;

            //　キャンセルの場合
            if (DtMessageResult.Cancel.Equals(messageResult.MessageResult))
            {
              result.Result = DtResultType.Failure;
              result.DetailData = DtRenameResultType.Failed;
            }
            else
            {
            // Confirming keeps detail OnlyExtension, so callers can tell an extension change from
            // a plain rename, and sets IsExtensionChanged.
            result.DetailData = messageNameCheckResult;

            // 拡張子を変更したフラグを立てる
            IsExtensionChanged = true;
            }
          }
        }
        return result;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", result.Result);
      }
    }

    /// <summary>
    /// 名称のチェックを行います。
    /// </summary>
    /// <param name="i_oldName">変更前名</param>
    /// <param name="io_newName">変更後名</param>
    /// <param name="i_itemType">アイテム種別</param>
    /// <returns>処理結果種別</returns>
    private static DtRenameResultType editedNameCheck(string i_oldName, ref string io_newName, DtItemType i_itemType)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtRenameCommandBase).Name + "." + CIwLogger.GetMethodName(), null);

        // 名称が無記入又は以前の文字列の場合はエラーをリターンする
        if (string.IsNullOrEmpty(io_newName))
        {
          return DtRenameResultType.Cancel;
        }

        if (string.IsNullOrEmpty(io_newName) || io_newName.Equals(i_oldName))
        {
          return DtRenameResultType.Cancel;
        }

        io_newName = io_newName.Trim();

        string oldName = i_oldName.Trim();

        if (string.IsNullOrEmpty(io_newName) || string.IsNullOrEmpty(oldName) || io_newName.Equals(oldName))
        {
          return DtRenameResultType.Cancel;
        }

        // 文字列に含まれるアンコモン文字があるかを確認する
        if (CDtBrowserCheckUtility.ContainsInvalidFileNameChar(io_newName))
        {
          // Failed is returned only for invalid file-name characters; EditedNameCheck turns it
          // into MG_FLV_0047.
          return DtRenameResultType.Failed;
        }

        // 編集後が拡張子のみのときエラー
        if (!i_itemType.Equals(DtItemType.FOLDER))
        {
          // For non-folders, a name with nothing before the extension is refused: ".txt" has an
          // empty base name and returns Cancel.
          if (string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(io_newName)))
          {
            return DtRenameResultType.Cancel;
          }

          string newExtension = Path.GetExtension(io_newName);

          string oldExtension = Path.GetExtension(i_oldName);

          // Any extension difference returns OnlyExtension, even when the base name changed too,
          // so "a.txt" to "b.doc" gives OnlyExtension. Folders skip these checks and return
          // Success.
          if (!newExtension.Equals(oldExtension))
          {
            return DtRenameResultType.OnlyExtension;
          }
        }

        return DtRenameResultType.Success;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(typeof(CDtRenameCommandBase).Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// プレビューの中止
    /// </summary>
    private void requestCancelPreview()
    {
      CancelPreviewDelegate wpfDelegate = new CancelPreviewDelegate(this.cancelPreview);

      // cancelPreview is dispatched through ExecuteAgent at Normal priority instead of running
      // directly on the worker thread.
      this.ExecuteAgent.Invoke(wpfDelegate, System.Windows.Threading.DispatcherPriority.Normal);
    }

    private void cancelPreview()
    {
      // The window type is saved so PreviewDownload can later target the same window, and the
      // cancel outcome is kept in m_isPreviewCancel.
      this.m_previewWindowType = ExecuteAgent.PreviewHelper.GetPreviewWindowType(this.m_viewItemInfo);

      //プレビュー中止指示
      this.m_isPreviewCancel = CDtPreviewCommon.CancelPreview(this.LogicViewModel, ExecuteAgent, DtPreviewCancelType.Append, this.m_previewWindowType);
    }
    #endregion

    #region IDtSynchronizableBusinessWorker メンバ
    /// <summary>
    /// Parameter を取得または設定します。
    /// </summary>
    public object Parameter
    {
      get;
      set;
    }

    /// <summary>
    /// バックグラウンドで事前決められた処理を行います。
    /// 引数、戻り値をlockして同期処理を行います。
    /// </summary>
    /// <param name="i_argument">引数</param>
    /// <returns>戻り値</returns>
    public object RunWorkerSync(object i_argument)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

        // The flag and completion handler are set before the worker starts, so the handler is
        // attached when the run ends.
        this.m_isRunWorkerSync = true;
        this.Worker.RunWorkerCompleted += this.renameCompletedEventHandler;
        // An argument that is not an action command leaves the dummy command null, and that null
        // is what gets passed to DeleteActionCommand on completion.
        this.m_dummyActionCommand = i_argument as IDtActionCommandInvokable;

        // ソート処理を行う。
        CDtItemSortCommon.SyncCustomSort(this.ExecuteAgent, this.NavigationTreeItem);

        // 非同期処理スタート
        this.Worker.RunWorkerAsync();

        // The caller blocks here; renameCompletedEventHandler signals ResetEvent when the worker
        // completes. The method then returns the same array that DoRenameWorkEventHandler stored
        // in e.Result.
        this.Wait();
        return this.CreateResult();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", this.m_resultData.Result);
      }
    }

    /// <summary>
    /// 非同期処理が終了した場合に、WaitCallbackメソッドを解除します。
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">RunWorkerCompletedEventHandler</param>
    private void renameCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

        if (null != this.LogicViewModel)
        {
          this.LogicViewModel.ActionCommandInvoker.DeleteActionCommand(this.m_dummyActionCommand);
        }
      }
      finally
      {
        // The event is signalled in finally, so a waiting RunWorkerSync is released even if
        // removing the dummy command throws.
        this.ResetEvent.Set();
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    #endregion

    #region 委譲

    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    private delegate void CancelPreviewDelegate();
    private delegate CDtMessageBoxResultData showWarningMessageBoxDelegate(Window i_owner, CDtMessageData i_warningMessageData);
    #endregion
  }
}
