/*
 * Provides static checks that the browser view-model logic calls before running commands. They
 * cover whether an item may be removed, whether a library needs annotation updates, whether a
 * local file can be opened, and whether shared-document, sort, upload and general update
 * operations are allowed right now. Most checks read flags on a CDtCabinet or on the UI agent's
 * browser status and return a bool. CanRemoveItem instead fills the caller's CDtResultData and
 * throws CDtCabinetBusinessWorkerException, so the view model's exception handling can show the
 * message. CanSharedManagement filters on edit mode, fax tabs, the focused pane and the selection,
 * and then canActivationCondition sends each shared-document mode to its own private helper.
 * CanUpdateOperation ends in checkWindowStatus, which reads the cursor and owned-window state
 * through the agent's Invoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
  /// <summary>
  /// BrowserViewModelLogicが参照する、チェック系機能を提供するクラス。
  /// </summary>
  public static class CDtCabinetCheckCommon {

    #region メソッド

    /// <summary>
    /// バブルアイテム削除可否かのチェック
    /// </summary>
    /// <param name="i_rootItemInfo">操作対象ライブラリ</param>
    /// <param name="deleteItem">削除対象のファイル or サブフォルダ</param>
    /// <param name="o_resultData">処理の結果内容</param>
    /// <exception cref="CDtCabinetBusinessWorkerException">適時</exception>
    [CLSCompliant(false)]
    public static void CanRemoveItem(IDtRootItemInfo i_rootItemInfo, CDtItem deleteItem, CDtResultData o_resultData) {
      // 引数の初期化
      if (i_rootItemInfo == null) {
        // A null argument is passed to ValidateArgument together with its parameter name; the
        // other public methods below use the same pattern.
        i_rootItemInfo = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootItemInfo, "i_rootItemInfo");
      }
      if (o_resultData == null) {
        o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
      }

      try {
        // CanRemove reports a refusal only by throwing, so returning normally means the item may
        // be removed and o_resultData is left untouched.
        i_rootItemInfo.CanRemove(deleteItem, false, false);

      } catch (CDtDMSNotFoundException e) {
        // ライブラリ不在
        CDtDefines.Logger.LogErrorException(e);
        //業務ロジックの失敗。業務ロジック失敗時は必ず設定する。
        o_resultData.Result = DtResultType.Error;
        //エラー種別
        o_resultData.ErrorType = DtResultErrorType.Error;
        //エラーメッセージ設定
        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
        //後処理。ViewModel側で、ExceptionHandlingにて処理します。
        throw new CDtCabinetBusinessWorkerException();
      } catch (CDtItemNotFoundException e) {
        // The message ID is chosen by the helper from i_rootItemInfo, so the same missing-item
        // failure can produce either of the two messages its name refers to, depending on the
        // library.
        CDtDefines.Logger.LogErrorException(e);
        //業務ロジックの失敗。業務ロジック失敗時は必ず設定する。
        o_resultData.Result = DtResultType.Error;
        //エラーメッセージ設定
        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_rootItemInfo),
          CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
        //後処理。ViewModel側で、ExceptionHandlingにて処理します。
        throw new CDtCabinetBusinessWorkerException();
      } catch (CDtDMSArgumentException e) {
        // An argument error raised by CanRemove maps to message MG_FLV_0132, combined with the
        // property text looked up for the error's return code.
        CDtDefines.Logger.LogErrorException(e);
        //業務ロジックの失敗。業務ロジック失敗時は必ず設定する。
        o_resultData.Result = DtResultType.Error;
        //エラーメッセージ設定
        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0132", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
        //後処理。ViewModel側で、ExceptionHandlingにて処理します。
        throw new CDtCabinetBusinessWorkerException();

      } catch (CDtItemLockedException e) {
        // A locked item also gets a message ID chosen by the helper from the library, in the same
        // way as the missing-item case.
        CDtDefines.Logger.LogErrorException(e);
        o_resultData.Result = DtResultType.Error;
        o_resultData.ErrorType = DtResultErrorType.Error;
        // エラーメッセージ
        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_rootItemInfo),
          CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));

        // Each handler fills o_resultData first and then throws a new
        // CDtCabinetBusinessWorkerException, so the caller must read the details from the result
        // data rather than from this exception.
        throw new CDtCabinetBusinessWorkerException();

      } catch (CDtDMSException e) {
        // Catch clauses are tested in order, so the exception types handled above never reach this
        // clause; any other CDtDMSException is classified here by reloading the item.
        CDtDefines.Logger.LogErrorException(e);
        //業務ロジックの失敗。業務ロジック失敗時は必ず設定する。
        o_resultData.Result = DtResultType.Error;

        // Initialised to deleteItem so the variable is assigned before the try; whenever execution
        // reaches the checks below, it holds the item returned by GetItem.
        CDtItem currentEntryItem = deleteItem;
        try {
          // Reloads the item so that the checkout user tested below reflects its current state
          // rather than the copy the caller passed in.
          currentEntryItem = i_rootItemInfo.GetItem(null, null, deleteItem);

        } catch (CIwException ie) {
          CDtDefines.Logger.LogErrorException(ie);
          // If the reload itself fails, the common scenario message is set instead of the
          // classification below, and the method still ends by throwing the business worker
          // exception.
          CDtMessageDataCommon.SetScenarioCommonErrorMessage(ie, o_resultData, i_rootItemInfo);
          throw new CDtCabinetBusinessWorkerException();
        }

        // Files are classified by their checkout state; every other item type takes the folder
        // branch and gets MG_FLV_0160 as a system error.
        if (DtItemType.FILE.Equals(currentEntryItem.FileType)) {
          CDtFileItem currentEntryFileItem = currentEntryItem as CDtFileItem;
          // Example: a file checked out by another user has IsMyCheckoutFile false and a non-empty
          // CheckoutUser, so it gets the user-level error MG_FLV_0018 naming the item. A file that
          // is not checked out, or is checked out by the current user, falls to the system error
          // MG_FLV_0010.
          if (!currentEntryFileItem.IsMyCheckoutFile && !string.IsNullOrEmpty(currentEntryFileItem.CheckoutUser)) {
            //エラー種別
            o_resultData.ErrorType = DtResultErrorType.Error;
            //エラーメッセージ設定(MG_FLV_0018)
            o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0018", i_rootItemInfo.GetDisplayItemName(currentEntryFileItem.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));

          } else {
            //エラー種別
            o_resultData.ErrorType = DtResultErrorType.SystemError;
            //エラーメッセージ設定(ファイル)
            o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
          }

        } else {
          //エラー種別
          o_resultData.ErrorType = DtResultErrorType.SystemError;
          //エラーメッセージ設定(フォルダ)
          o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0160", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
        }

        //後処理。ViewModel側で、ExceptionHandlingにて処理します。
        throw new CDtCabinetBusinessWorkerException();
      }
    }

    /// <summary>
    /// アノテーションライブラリ更新が必要かをチェック
    /// </summary>
    /// <param name="i_cabinet">ライブラリ</param>
    /// <returns>true:必要 / false:不要</returns>
    public static bool CanUpdateAnnotationLibrary(CDtCabinet i_cabinet) {

      // Starts as false, so a null cabinet, or a cabinet without matching properties, reports that
      // no update is needed unless a library-type rule below sets it.
      bool result = false;

      // The finally block logs the function end with the final result, including on the early
      // return for a null cabinet.
      try {
        //ログ開始
        CDtDefines.Logger.LogFunctionStart(typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateAnnotationLibrary"));

        if (i_cabinet == null) return result;

        // Extension properties are skipped when annotations are disabled on the cabinet; either of
        // the two annotation property names sets the result and stops the scan.
        if (i_cabinet.ExtensionProperties != null && !i_cabinet.IsDisableAnnotation) {
          foreach (CDtItemProperty prop in i_cabinet.ExtensionProperties) {
            //注釈の有無
            if ("Selnevel.elroVo.Annotation".Equals(prop.Item)) {
              result = true;
              break;
            }
            //注釈の有無
            if (("Selnevel.elroVo.HasAnnotation").Equals(prop.Item)) {
              result = true;
              break;
            }
          }
        }

        // The library-type rules run after the property scan and can override its result, so their
        // order decides the outcome.
        if (i_cabinet.LibraryData != null) {

          // SMB
          if (CDtCommonFunctions.IsSMBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile)) {
            // フォルダ一覧作成モード"最新の取得時間で上書き"の場合
            if (i_cabinet.LibraryData.LibraryMode == 1) {
              // For SMB libraries in this mode the result is forced to false, even when an
              // annotation property was found above.
              result = false;
            }
          }

          // SharePoint
          if (CDtCommonFunctions.IsSharePointLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile)) {
            // SharePoint libraries always report that an update is needed, whatever the property
            // scan found.
            result = true;
          }

          // Therefore
          if (CDtCommonFunctions.IsThereforeLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile)) {
            // For Therefore libraries, two more sources are tried only while the result is still
            // false: extract settings registered for the same library address, and then a
            // TotalPages extension property.
            if (result == false) {
              // ライブラリパスが同じ注釈抽出設定が設定されている場合
              IList<CDtExtractSettingsData> extractList = CDtExtractManager.Instance.GetSameLibraryPathExtractData(i_cabinet.Address);
              if (extractList != null && extractList.Count > 0) {
                result = true;
              }
            }

            if (result == false && i_cabinet.ExtensionProperties != null) {
              //部分を指定した項目がある場合
              foreach (CDtItemProperty prop in i_cabinet.ExtensionProperties) {
                // This second scan does not look at IsDisableAnnotation, so a TotalPages property
                // counts even when annotations are disabled on the cabinet.
                if ("Selnevel.elroVo.TotalPages".Equals(prop.Item)) {
                  result = true;
                  break;
                }
              }
            }
          }
        }

      } finally {
        //ログ終了
        CDtDefines.Logger.LogFunctionEnd(typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateAnnotationLibrary"), "Result = {0}", result);
      }

      return result;

    }

    /// <summary>
    /// ファイルがロックされていないかを確認する。
    /// </summary>
    /// <param name="i_openFilePath">開くファイルのパス</param>
    /// <param name="i_cabinet">ライブラリ</param>
    public static void CheckFileOpenable(string i_openFilePath, CDtCabinet i_cabinet) {
      // The lock probe runs only when there is no cabinet, when the path is a working-folder name,
      // or when the cabinet references files directly without location sharing; in every other
      // case the method returns at once.
      if ((i_cabinet == null) ||
           CDtBrowserCheckUtility.IsWorkingFolderName(i_openFilePath) ||
          (i_cabinet.FileDirectReference && !i_cabinet.AcceptLocationSharing)) {
        // A missing file is only logged as a warning. The method never throws or returns a status;
        // its only effect on the caller is the delay.
        if (File.Exists(i_openFilePath) == false) {
          CDtDefines.Logger.LogWarning("file not Exists at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CheckFileOpenable"));
          return;
        }
        // tryCount rises only on a locked-file IOException, so the loop makes at most 21 attempts
        // with a 100 ms sleep after each locked failure. That is about 2.1 seconds of waiting
        // before it gives up silently.
        int tryCount = 0;
        while (tryCount <= 20) {
          try {
            // File.Open with read-write access and no FileShare argument requests exclusive
            // access, so it fails while another process holds the file open. The handle is
            // disposed at once because only the success matters.
            using (File.Open(i_openFilePath, FileMode.Open, FileAccess.ReadWrite)) {
            }
            break;
          } catch (UnauthorizedAccessException e) {
            CDtDefines.Logger.LogErrorException(e);
            // Access denial ends the loop at once, without any retry.
            break;
          } catch (IOException e) {
            CDtDefines.Logger.LogErrorException(e);
            // Only IOExceptions that the helper recognises as a lock are retried; any other
            // IOException ends the loop after it is logged.
            if (CDtMetaDataUtility.CheckFileLockedException(e)) {
              tryCount++;
              Thread.Sleep(100);
              continue;
            }
            break;
          } catch (ArgumentException e) {
            CDtDefines.Logger.LogErrorException(e);
            break;
          } catch (NotSupportedException e) {
            CDtDefines.Logger.LogErrorException(e);
            break;
          }
        }
      }
    }

    /// <summary>
    /// 自動実行設定可能かどうか
    /// </summary>
    /// <param name="i_cabinet">対象ライブラリ</param>
    /// <returns>true(可能)/false(不可能)</returns>
    public static bool CanAutoExecutionLibrary(CDtCabinet i_cabinet) {
      bool result = false;

      // A null cabinet, or one without capability information, returns false. Example:
      // CanCreateFolder true, FileDirectReference true and a non-fax library give true; a fax
      // library gives false even when both capabilities are set.
      if (i_cabinet != null && i_cabinet.CabinetCapability != null) {

        CDtCabinetCapability cabinetCapability = i_cabinet.CabinetCapability;

        //フォルダ新規作成が可能 かつ
        //ドキュメントの直接参照が可能 かつ
        //FAXライブラリではない場合
        result = cabinetCapability.CanCreateFolder &&
                 cabinetCapability.FileDirectReference &&
                 !i_cabinet.IsFaxLibrary;
      }

      return result;

    }

    /// <summary>
    /// 操作可能状況の判定を行う
    /// </summary>
    /// <remarks>
    /// レガシーの EditModeManagerClass.Instance.canUpdateOperation() を参考。
    /// </remarks>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <returns>操作可能な場合は True。それ以外は False</returns>
    public static bool CanUpdateOperation(CDtLogicViewModel i_logicViewModel) {
      // Each check below logs its reason at level 1 and returns false at the first match, so the
      // log names only the first blocking state.
      if (i_logicViewModel == null) {
        CDtDefines.Logger.LogComment(1u,
            "Operation cancelled (LogicViewModelNothing) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
        return false;
      }

      // Property editing and preview editing block operations only in the main browser; the drag,
      // rename, message-box and window checks apply to every browser type.
      if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type)) {
        if (i_logicViewModel.Agent.Browser.Status.IsEditProperty) {
          CDtDefines.Logger.LogComment(1u,
              "Operation cancelled (PropertyEdit) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
          return false;
        }
        if (i_logicViewModel.Agent.Browser.Status.IsEditPreview) {
          CDtDefines.Logger.LogComment(1u,
              "Operation cancelled (EditPreview) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
          return false;
        }
      }
      if (i_logicViewModel.Agent.Browser.Status.IsDoingDragDrop) {
        CDtDefines.Logger.LogComment(1u,
            "Operation cancelled (Dragging) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
        return false;
      }
      if (i_logicViewModel.Agent.Browser.Status.IsRenaming) {
        CDtDefines.Logger.LogComment(1u,
            "Operation cancelled (Renaming) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
        return false;
      }
//メッセージボックス表示
      if (CDtBrowserMessageBoxHelper.IsShowMessageBox) {
        CDtDefines.Logger.LogComment(1u,
            "Operation cancelled (isShowMessageBox) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("CanUpdateOperation"));
        return false;
      }

      // The cursor and owned-window checks run last, through the agent's Invoke, and only after
      // all the status flags above have passed.
      return checkWindowStatus(i_logicViewModel);
    }

    /// <summary>
    /// 共有文書管理用のライブラリかどうか。
    /// </summary>
    /// <param name="i_cabinet">Cabinet</param>
    /// <returns>true=共有文書管理用のライブラリ。false=ライブラリではない。</returns>
    public static bool IsNetworkLibraryRecycleBinUse(CDtCabinet i_cabinet) {
      if (i_cabinet == null) {
        i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
      }

      // All three cabinet flags must be set: location sharing, direct file reference and
      // recycle-bin management. Any one of them false gives false.
      if (i_cabinet.AcceptLocationSharing && i_cabinet.FileDirectReference && i_cabinet.RecycleBinManagement) {
        return true;
      } else {
        return false;

      }
    }

    /// <summary>
    /// 共有文書の管理コマンドの状態を判断する。
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <param name="i_commandParameter">共有文書の管理Command用パラメータ</param>
    /// <param name="i_shared">共有文書の管理Command状態種別</param>
    /// <returns>Command可能ならtrue、不可能ならfalse</returns>
    public static bool CanSharedManagement(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, DtSharedDocumentMode i_shared) {
      // Edit中は不可
      if (CDtCabinetCheckCommon.IsEditMode(i_logicViewModel)) {
        // Each check returns false at the first failure; only a command whose agent has file-list
        // focus and a non-null selection reaches the per-mode checks.
        return false;
      }

      // FAXライブラリではないことを確認する。
      if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter)) {
        return false;
      }

      // The agent is resolved from the command parameter, and that agent's pane and selection
      // decide the remaining checks.
      CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

      // ファイルリストView内でフォーカスを受けていること
      if (agent.Browser.Status.CurrentPane != DtPaneType.FileList) {
        return false;
      }

      // 選択したアイテムを取得する
      IList<IDtViewItemInfo> focusedItemsList = agent.Browser.Status.SelectedFileListItems;
      if (focusedItemsList == null) {
        // An empty but non-null selection passes this check; canActivationCondition rejects it
        // through its own count checks.
        return false;
      }

      return canActivationCondition(i_logicViewModel, i_shared, agent, focusedItemsList);
    }

    /// <summary>
    /// 順序での実行可能かチェックする。
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <param name="i_commandParameter">ソートコマンド用パラメータ</param>
    /// <param name="i_columnId">項目ID</param>
    /// <returns>実行可能ならtrue、不可能ならfalse</returns>
    public static bool CanSortSequentially(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_columnId) {
      if (i_logicViewModel == null) {
        i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
      }

      // Sorting needs a column configuration in the file list. An empty column ID passes without a
      // lookup; any other ID must exist in the configuration. Example: a configuration is present
      // and i_columnId is empty, giving true; an ID the configuration does not know gives false.
      CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
      if (agent.Browser.Status.FileListData.ColumnConfig == null) {
        return false;
      }
      if (string.IsNullOrEmpty(i_columnId)) {
        return true;
      } else if (agent.Browser.Status.FileListData.ColumnConfig.GetColumn(i_columnId) == null) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// アップロード可能かを返す。
    /// </summary>
    /// <param name="i_targetTreeItem">ツリーイテム</param>
    /// <returns>実行可能ならtrue、不可能ならfalse</returns>
    public static bool CanUploadTargetRootFolder(CDtTreeItemViewModel i_targetTreeItem) {
      if (i_targetTreeItem == null) {
        // Missing tree information does not block an upload; only a cabinet root whose CanUpload
        // is false does.
        return true;
      }

      if (i_targetTreeItem.LogicalRootNode == null) {
        return true;
      }

      // Delegates to the overload below, passing the view item of the logical root node.
      return CanUploadTargetRootFolder(i_targetTreeItem.LogicalRootNode.ViewItem);
    }

    /// <summary>
    /// アップロード可能かを返す。
    /// </summary>
    /// <param name="i_targetRootFolder">ツリーイテムに所属しているアイテム</param>
    /// <returns>実行可能ならtrue、不可能ならfalse</returns>
    public static bool CanUploadTargetRootFolder(IDtViewItemInfo i_targetRootFolder) {
      if (i_targetRootFolder == null) {
        return true;
      }

      // Any root that is not a CDtCabinet is allowed to upload.
      CDtCabinet cabinet = i_targetRootFolder as CDtCabinet;
      if (cabinet != null) {
        if (!cabinet.CanUpload) {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// 編集中モードか。
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <returns>true=編集中モード。false=編集中モード外。</returns>
    public static bool IsEditMode(CDtLogicViewModel i_logicViewModel) {
      if (i_logicViewModel == null) {
        i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
      }

      // Edit mode means property or memo editing in the view model's own agent, or memo editing in
      // the search agent.
      if (i_logicViewModel != null && i_logicViewModel.Agent.Browser.Status.IsEditProperty) {
        return true;
      }

      if (i_logicViewModel != null && i_logicViewModel.Agent.Browser.Status.IsEditMemo) {
        return true;
      }

      // 検索結果ウィンドウの状態確認
      CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
      // The search agent may be absent, hence the null check; property editing in the search agent
      // is not considered here.
      if (agent != null && agent.Browser.Status.IsEditMemo) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// ファイルリスト表示フォーカス中で、検索結果を表示しているかどうか。
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体。</param>
    /// <param name="i_browserType">参照元のブラウザ種別。</param>
    /// <returns>true=ファイルリスト表示フォーカス中で、検索結果を表示している。false=それ以外。</returns>
    public static bool IsFileListViewFocusedAndSearchResultDisplay(CDtLogicViewModel i_logicViewModel, DtBrowserType i_browserType) {
      if (i_logicViewModel == null) {
        i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
      }

      // Only callers from the search browser can get true, and then only when the search agent's
      // current pane is the file list.
      if (!DtBrowserType.Search.Equals(i_browserType)) {
        return false;
      }

      CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
      if (agent != null) {
        if (DtPaneType.FileList.Equals(agent.Browser.Status.CurrentPane)) {
          return true;
        }
      }

      return false;
    }

    #endregion

    #region 非公開メソッド

    /// <summary>
    /// 読み取り専用を開くかどうか。
    /// </summary>
    /// <param name="i_focusedItemsList">選択したアイテム。</param>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <returns>true=読み取り専用を開く。false=読み取り専用を開かない。</returns>
    private static bool canReadOnly(IList<IDtViewItemInfo> i_focusedItemsList, CDtCabinet i_cabinet) {
      // An empty selection cannot be opened read-only.
      if (i_focusedItemsList.Count < 1) {
        return false;
      }

      if (i_cabinet == null) {
        return false;
      }

      // ドキュメントの直接参照が可能な場合
      if (i_cabinet.FileDirectReference) {
        // Libraries with direct document reference never offer read-only opening through this
        // check.
        return false;
      }

      string ext = null;
      // Every selected item must be a non-shortcut file wrapper, and all of them must share one
      // extension; any null, non-file or shortcut entry rejects the whole selection.
      foreach (IDtViewItemInfo item in i_focusedItemsList) {
        if (item == null) {
          return false;
        }

        CDtFileItemWrapper f = item as CDtFileItemWrapper;
        if (f == null) {
          return false;
        }

        if (f.IsShortcutFile) {
          return false;
        }

        // GetExtension returns an empty string for a name without an extension, so extension-less
        // files match each other, and the comparison is case-sensitive. Example: a.docx with
        // b.docx gives true; a.docx with b.DOCX or with b.xlsx gives false.
        string leafName = Path.GetExtension(f.FileLeafName);
        if (leafName == null) {
          return false;
        }
        // The first item's extension becomes the reference that every later item must match.
        if (ext == null) {
          ext = leafName;
          continue;
        }
        if (!ext.Equals(leafName)) {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// チェックアウト可能かを返す。
    /// </summary>
    /// <param name="i_fileItem">選択したアイテム。</param>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <returns>true=実行可能。false=実行不可能。</returns>
    private static bool canCheckOut(CDtFileItemWrapper i_fileItem, CDtCabinet i_cabinet) {
      if (i_cabinet == null) {
        return false;
      }

      if (i_fileItem == null) {
        return false;
      }

      // チェックイン管理でない場合
      if (!i_cabinet.CheckinManagement) {
        // Checkout requires a library under check-in management and a file with no checkout user,
        // which means not checked out by anyone, the current user included.
        return false;
      }

      // チェックアウトユーザー名が設定されている場合
      if (!string.IsNullOrEmpty(i_fileItem.CheckoutUser)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// チェックイン可能かを返す。
    /// </summary>
    /// <param name="i_fileItem">選択したアイテム。</param>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <param name="i_checkoutfolder">登録済みリストのアイテム。</param>
    /// <param name="i_viewItemInfo">選択したアイテム。</param>
    /// <param name="i_checkoutFolderItem">登録済みリストのアイテム。</param>
    /// <param name="i_logicViewModel">LogicViewModel本体。</param>
    /// <returns>true=実行可能。false=実行不可能。</returns>
    private static bool canCheckIn(
      CDtFileItemWrapper i_fileItem,
      CDtCabinet i_cabinet,
      CDtCheckoutFolder i_checkoutfolder,
      IDtViewItemInfo i_viewItemInfo,
      CDtCheckoutFolderItem i_checkoutFolderItem,
      CDtLogicViewModel i_logicViewModel
    ) {
      // The file list belongs either to a library or to the registered checkout folder list, and
      // each kind of root has its own set of rules below.
      if (i_cabinet == null && i_checkoutfolder == null) {
        return false;
      }

      // Inside a library, the library must be under check-in management and the file must
      // currently have a checkout user; whose checkout it is does not matter here.
      if (i_cabinet != null) {
        // チェックイン管理でない場合
        if (!i_cabinet.CheckinManagement) {
          return false;
        }

        if (i_fileItem == null) {
          return false;
        }

        // チェックアウトユーザ名がない場合
        if (string.IsNullOrEmpty(i_fileItem.FileItem.CheckoutUser)) {
          return false;
        }
      } else if (i_checkoutfolder != null) {
        // 登録しているチェックアウト情報のライブラリが見つからない場合
        if (i_checkoutFolderItem == null) {
          // In the checkout folder list the flags come from the registered item. Check-in is
          // allowed when its library has check-in management or direct reference, and its root
          // folder is still found in the tree.
          return false;
        }

        if (!i_checkoutFolderItem.CheckinManagement && !i_checkoutFolderItem.FileDirectReference) {
          return false;
        }
        // The root folder lookup by the item's address confirms the library still exists in the
        // tree; if the lookup fails, the entry cannot be checked in.
        if (CDtCabinetGetListCommon.GetRootFolderTreeItem(i_viewItemInfo.Address, i_logicViewModel, false) != null) {
          return true;
        }
        return false;
      }

      return true;
    }

    /// <summary>
    /// チェックアウト取消し可能かを返す。
    /// </summary>
    /// <param name="i_fileItem">選択したアイテム。</param>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <param name="i_checkoutfolder">登録済みリストのアイテム。</param>
    /// <param name="i_viewItemInfo">選択したアイテム。</param>
    /// <param name="i_checkoutFolderItem">登録済みリストのアイテム。</param>
    /// <param name="i_logicViewModel">LogicViewModel本体。</param>
    /// <returns>true=実行可能。false=実行不可能。</returns>
    private static bool canCheckOutCancel(
      CDtFileItemWrapper i_fileItem,
      CDtCabinet i_cabinet,
      CDtCheckoutFolder i_checkoutfolder,
      IDtViewItemInfo i_viewItemInfo,
      CDtCheckoutFolderItem i_checkoutFolderItem,
      CDtLogicViewModel i_logicViewModel
    ) {
      if (i_cabinet == null && i_checkoutfolder == null) {
        return false;
      }

      // Applies the same rules as canCheckIn, plus the requirement that the library allows undoing
      // a checkout.
      if (i_cabinet != null) {
        // チェックイン管理でない場合
        if (!i_cabinet.CheckinManagement) {
          return false;
        }

        // チェックアウト取消し管理でない場合
        if (!i_cabinet.UndoCheckoutManagement) {
          return false;
        }

        if (i_fileItem == null) {
          return false;
        }

        // チェックアウトユーザ名がない場合
        if (string.IsNullOrEmpty(i_fileItem.FileItem.CheckoutUser)) {
          return false;
        }
      } else if (i_checkoutfolder != null) {
        // 登録しているチェックアウト情報のライブラリが見つからない場合
        if (i_checkoutFolderItem == null) {
          return false;
        }

        if (!i_checkoutFolderItem.CheckinManagement && !i_checkoutFolderItem.FileDirectReference) {
          return false;
        }

        // In the checkout folder branch, the undo flag is read from the registered item rather
        // than from a cabinet.
        if (!i_checkoutFolderItem.UndoCheckoutManagement) {
          return false;
        }
        if (CDtCabinetGetListCommon.GetRootFolderTreeItem(i_viewItemInfo.Address, i_logicViewModel, false) != null) {
          return true;
        }
        return false;
      }

      return true;
    }

    /// <summary>
    /// バージョン一覧可能かを返す。
    /// </summary>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <returns>true=実行可能。false=実行不可能。</returns>
    private static bool canVersionList(CDtCabinet i_cabinet) {
      // Version listing needs only a library whose history management is anything other than NONE;
      // the selected item is not inspected.
      if (i_cabinet == null) {
        return false;
      }

      // ドキュメント更新履歴管理が使用不可の場合
      if (DtHistoryManagementType.NONE.Equals(i_cabinet.HistoryManagement)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// アップロード可能かを返す。
    /// </summary>
    /// <param name="i_fileItem">選択したアイテム。</param>
    /// <param name="i_cabinet">ライブラリ。</param>
    /// <param name="i_checkoutfolder">登録済みリストのアイテム。</param>
    /// <param name="i_viewItemInfo">選択したアイテム。</param>
    /// <param name="i_checkoutFolderItem">登録済みリストのアイテム。</param>
    /// <param name="i_logicViewModel">LogicViewModel本体。</param>
    /// <returns>true=実行可能。false=実行不可能。</returns>
    private static bool canUpload(
      CDtFileItemWrapper i_fileItem,
      CDtCabinet i_cabinet,
      CDtCheckoutFolder i_checkoutfolder,
      IDtViewItemInfo i_viewItemInfo,
      CDtCheckoutFolderItem i_checkoutFolderItem,
      CDtLogicViewModel i_logicViewModel
      ) {

      // Overwriting is allowed only for libraries that have neither check-in management nor direct
      // reference, which is the opposite of the check-in condition.
      if (i_cabinet == null && i_checkoutfolder == null) {
        return false;
      }

      if (i_fileItem == null) {
        return false;
      }

      if (i_cabinet != null) {
        // For a library root, a checkout folder must also exist for the file's address. Example:
        // CheckinManagement false, FileDirectReference false and an existing checkout folder give
        // true; either flag set gives false.
        if (!i_cabinet.CheckinManagement && !i_cabinet.FileDirectReference && CDtAutoCheckInUtility.IsExistCheckoutFolder(i_fileItem.Address)) {
          return true;
        }
        return false;
      }
      if (i_checkoutfolder != null) {
        // In the checkout folder list, the root must still exist in the tree and the registered
        // item must have both flags off.
        if (CDtCabinetGetListCommon.GetRootFolderTreeItem(i_viewItemInfo.Address, i_logicViewModel, false) == null) {
          return false;
        }

        if (i_checkoutFolderItem == null) {
          return false;
        }

        // 登録しているチェックアウト情報のライブラリのチェックイン管理とドキュメントの直接参照が不可の場合
        if (!i_checkoutFolderItem.CheckinManagement && !i_checkoutFolderItem.FileDirectReference) {
          return true;
        }

        return false;
      }

      return true;
    }

    /// <summary>
    /// 起動条件成立かチェックする。
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <param name="i_shared">共有文書の管理Command状態種別</param>
    /// <param name="i_agent">処理中のCUIAgent</param>
    /// <param name="focusedItemsList">選択したアイテム</param>
    /// <returns>起動条件成立ならtrue、不成立ならfalse</returns>
    private static bool canActivationCondition(CDtLogicViewModel i_logicViewModel, DtSharedDocumentMode i_shared, CDtUIAgent i_agent, IList<IDtViewItemInfo> focusedItemsList) {
      CDtCabinet cabinet = null;
      CDtCheckoutFolder checkoutFolder = null;

      // The library or checkout folder is taken from the logical root of the file list's parent
      // node. When that root is neither type, both stay null and each helper used below returns
      // false.
      if (i_agent.Browser.Status.FileListData.ParentNode != null && i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null) {
        cabinet = i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
        checkoutFolder = i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCheckoutFolder;
      }

      //---------------
      // 読取専用で開く
      //---------------
      if (DtSharedDocumentMode.ReadOnly.Equals(i_shared)) {
        // Read-only is handled before the single-item rule because it accepts a selection of
        // several items that share one extension.
        if (!canReadOnly(focusedItemsList, cabinet)) {
          return false;
        }
        return true;
      }

      // 一度に1件(1つのアイテムのみ)を対象とする。
      if (focusedItemsList.Count != 1) {
        return false;
      }

      // 対応しているオブジェクトであることを確認する。
      IDtViewItemInfo item = focusedItemsList[0];
      // The single item must be either a registered checkout folder item or a file wrapper; the
      // helpers receive both casts and use the one that matches the kind of root.
      CDtCheckoutFolderItem registeredListItem = item as CDtCheckoutFolderItem;
      CDtFileItemWrapper fileItem = item as CDtFileItemWrapper;
      if (fileItem == null && registeredListItem == null) {
        return false;
      }

      //-----------------------
      // チェックアウトして開く
      //-----------------------
      if (DtSharedDocumentMode.ToCheckOut == i_shared) {
        if (!canCheckOut(fileItem, cabinet)) {
          return false;
        }
      }

      //---------------------
      // チェックインして閉じる
      //---------------------
      else if (DtSharedDocumentMode.ToCheckIn == i_shared) {
        if (!canCheckIn(fileItem, cabinet, checkoutFolder, item, registeredListItem, i_logicViewModel)) {
          return false;
        }
      }

      //-----------------
      // チェックアウト取消
      //-----------------
      else if (DtSharedDocumentMode.CheckOutCancel == i_shared) {
        if (!canCheckOutCancel(fileItem, cabinet, checkoutFolder, item, registeredListItem, i_logicViewModel)) {
          return false;
        }
      }

      //----------------
      // バージョン一覧
      //----------------
      else if (DtSharedDocumentMode.ShowVersionList == i_shared) {
        if (!canVersionList(cabinet)) {
          return false;
        }
      }

      //-------
      // 上書き
      //-------
      else if (DtSharedDocumentMode.Upload == i_shared) {
        if (!canUpload(fileItem, cabinet, checkoutFolder, item, registeredListItem, i_logicViewModel)) {
          return false;
        }
      }
      // A mode that matches none of the branches above passes once the item type check has
      // succeeded.
      return true;
    }

    /// <summary>
    /// ウィンドウの状態をチェックして、操作可能かどうかを判断する操作可能な場合は True。それ以外は False
    /// </summary>
    /// <param name="i_logicViewModel">LogicViewModel本体</param>
    /// <returns>ウィンドウの状態。</returns>
    private static bool checkWindowStatus(CDtLogicViewModel i_logicViewModel) {

      // Defaults to true; the action below can only clear it.
      bool windowStatus = true;

      // The checks run inside an action passed to the agent's Invoke, and they report their
      // outcome through the captured windowStatus local.
      Action action = () => {
        // A Wait or AppStarting cursor on the browser counts as busy, and the owned-window check
        // is then skipped.
        if (Cursors.Wait == i_logicViewModel.Agent.Browser.Cursor || Cursors.AppStarting == i_logicViewModel.Agent.Browser.Cursor) {
          CDtDefines.Logger.LogComment(1u,
              "Operation cancelled ({0}) at {1}", i_logicViewModel.Agent.Browser.Cursor.ToString(), typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("checkWindowStatus"));
          windowStatus = false;
          return;
        }

        //OwndeWindows判定
        if (CDtBrowserCheckUtility.IsWindowExceptSearchInOwnedWindows(i_logicViewModel.Agent.OwnerWindow) == true) {
          if (!CDtBrowserCheckUtility.IsWindowCanUpdateOwnedWindows(i_logicViewModel.Agent.OwnerWindow)) {
            CDtDefines.Logger.LogComment(1u,
                "Operation cancelled (OwnedWindows) at {0}", typeof(CDtCabinetCheckCommon).Name + "." + CIwLogger.GetMethodName("checkWindowStatus"));
            windowStatus = false;
          }
        }
      };

      i_logicViewModel.Agent.Invoke(action);

      return windowStatus;
    }

    #endregion
  }
}
