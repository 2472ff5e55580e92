using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System.Security.AccessControl;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    ///<summary>
    /// 監視対象更新ロジックを管理します。
    /// 
    /// { 改版}
    /// ：2014/05/09 iWDT対応 Dao1.0
    /// ：2014/05/15 課題対応 課題No.BRW009
    ///       ファイル上書き移動／上書きコピー実行時の不具合。
    /// ：2014/08/01 デジDOC DocuWorks8対応
    ///   2014/09/25 課題対応 課題No.BRW027
    ///   2014/09/30 課題対応 課題No.BRW015
    ///   2014/10/01 課題対応 課題No.BRW018
    ///   2014/10/09 課題対応 課題No.BRW034
    ///   2014/11/12 課題対応 課題No.BRW035
    ///   2014/11/26 課題対応 課題No.BRW046
    ///   2014/11/27 課題対応 課題No.BRW048
    ///   2014/12/09 課題対応 課題No.BRW069
    /// ％   
    /// </summary>
    public static class CDtMonitorTargetUpdate
    {
        /// <summary>
        /// フォルダビューに対する監視対象更新
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス</param>
        /// <param name="i_fileItemsList">選択アイテムリスト</param>
        /// <param name="i_updateDataType">Documentモニタに更新する情報の種別</param>
        public static void UpdateMonitorWindowForWorkingFolder(CDtLogicViewModel i_logicViewModel, object i_fileItemsList, DtNewArrivalUpdateDataTypes i_updateDataType)
        {
            if (i_logicViewModel == null)
            {
                return;
            }

            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                return;
            }

            if (i_updateDataType.Equals(DtNewArrivalUpdateDataTypes.UpdateDocumentName))
            {
                var laI_fileItem = i_fileItemsList as List<string>;

                if (laI_fileItem == null)
                {
                    return;
                }

                var lcI_updateDocumentMonitor = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;

                if (lcI_updateDocumentMonitor != null)
                {
                    // BeginInvoke queues the call and returns at once. The list is passed by
                    // reference, so the caller must not change it afterwards. The second argument
                    // is true only on this method's paths. Every other caller passes false.
                    i_logicViewModel.Agent.BeginInvoke(lcI_updateDocumentMonitor, new object[] { laI_fileItem, true, i_updateDataType });
                }
            }
            else if (i_updateDataType.Equals(DtNewArrivalUpdateDataTypes.ExecuteFailed))
            {
                //改訂履歴一覧更新処理
                var lcI_updateDocumentMonitor = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;

                if (lcI_updateDocumentMonitor != null)
                {
                    // ExecuteFailed carries no file list, so null is sent.
                    i_logicViewModel.Agent.BeginInvoke(lcI_updateDocumentMonitor, new object[] { null, true, i_updateDataType });
                }

            }
            else
            {
                var laI_fileItemDictionary = i_fileItemsList as Dictionary<string, string>;

                if (laI_fileItemDictionary == null)
                {
                    return;
                }

                var lcI_updateDocumentMonitor = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;

                if (lcI_updateDocumentMonitor != null)
                {
                    i_logicViewModel.Agent.BeginInvoke(lcI_updateDocumentMonitor, new object[] { laI_fileItemDictionary, true, i_updateDataType });
                }
            }
        }

        /// <summary>
        /// 該当の文書を我々が削除、更新した場合、Document Monitorの情報を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス</param>
        /// <param name="i_browserType">実行元Browserの種別</param>
        /// <param name="i_selectedItemList">選択アイテムリスト</param>        
        public static void DeleteUpdateDocument(CDtLogicViewModel i_logicViewModel, DtBrowserType i_browserType, IList<object> i_selectedItemList)
        {
            if (i_logicViewModel == null || i_selectedItemList == null)
            {
                return;
            }

            IList<string> laI_fileItems = new List<string>();

            //改訂履歴一覧更新処理、該当の文書を我々が削除、更新した場合、改訂履歴一覧に通知
            foreach (object loI_selectedItme in i_selectedItemList)
            {
                CDtFileItemWrapper loI_selectedFileItemWrapper = loI_selectedItme as CDtFileItemWrapper;

                if (loI_selectedFileItemWrapper != null)
                {
                    // Only file wrappers contribute their Address. If none are selected, no notice
                    // is sent.
                    laI_fileItems.Add(loI_selectedFileItemWrapper.Address);
                }
            }

            if (laI_fileItems != null && laI_fileItems.Count > 0)
            {
                // Only main-browser calls get past the browser check in
                // UpdateDocumentMonitorWindow.
                UpdateDocumentMonitorWindow(i_logicViewModel, i_browserType, laI_fileItems, DtNewArrivalUpdateDataTypes.Deleted);
            }
        }

        /// <summary>
        /// Documentモニタの情報を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス</param>
        /// <param name="i_browserType">実行元Browserの種別</param>
        /// <param name="i_fileItemsList">選択アイテムリスト</param>
        /// <param name="i_updateDataType">Documentモニタに更新する情報の種別</param>
        /// @note 本ロジックの呼出元はMainWindow.ChangeSelectedItemEvent()メソッド。<br/>
        /// すなわち、フォルダツリー／カテゴリツリー／アクセスログツリーのいずれかでのアイテム選択時の処理。<br>
        /// さらに、本ロジックの呼出元は以下のメソッドおよびプロパティ。
        /// - CDtMonitorTargetUpdate.DeleteUpdateDocument()メソッド<br/>
        ///   ファイル削除実行後の処理で呼ばれる。すなわち、ファイル選択エリアのアイテムを削除した後の処理で呼ばれる。
        /// - CDtSaveFileLogicViewModel.ExecuteCommandCheckoutCompletion()プロパティ<br/>
        ///   環境設定『ダブルクリック時に自動チェック解除する』有効での『文書を開く』実行後の処理で呼ばれる。
        /// - CDtCutPasteLogicViewModel.CutPasteGuiProcForWorkingFolder()<br/>
        ///   文書間コピー＆ペースト実行後の処理で呼ばれる。
        /// </br>
        public static void UpdateDocumentMonitorWindow(CDtLogicViewModel i_logicViewModel, DtBrowserType i_browserType, IList<string> i_fileItemsList, DtNewArrivalUpdateDataTypes i_updateDataType)
        {
            if (i_logicViewModel == null || i_fileItemsList == null)
            {
                return;
            }

            var isSearchWindow = DtBrowserType.Search.Equals(i_browserType);
            if (DtBrowserType.MainBrowser.Equals(i_browserType) == false)
            {
                return;
            }


            CDtTreeItemViewModel selectedDirectoryItem = null;
            string selectedFolderPath = string.Empty;

            if (isSearchWindow == false)
            {
                selectedDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (selectedDirectoryItem == null)
                {
                    return;
                }

                // The folder comparisons in the update helpers need this path, so an empty
                // location stops the update.
                selectedFolderPath = selectedDirectoryItem.ViewItem.Location;

                if (string.IsNullOrEmpty(selectedFolderPath))
                {
                    return;
                }
            }

            // The update is skipped only when both checks hold: there are no monitor targets, no
            // positive SeitonFax count, and no auto-execution targets. If either kind of target
            // exists, the notice goes through, because renames and changes feed both the monitor
            // list and the auto-execution list.
            if (checkCurrentNumber()
                && checkCurrentAutoExecutionNumber())
            {
                return;
            }

          
            if (i_updateDataType.Equals(DtNewArrivalUpdateDataTypes.UpdateDocumentName))
            {
                updateRenameDocumentMonitor(i_logicViewModel, i_fileItemsList, i_updateDataType, isSearchWindow, selectedFolderPath);
            }
            else
            {
                updateDocumentMonitor(i_logicViewModel, i_fileItemsList, i_updateDataType, isSearchWindow, selectedFolderPath);
            }
        }

        /// <summary>
        /// Documentモニタの情報を更新する（サマリーパネル）
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス</param>
        /// <param name="i_browserType">実行元Browserの種別</param>
        /// <param name="i_fileItem">ファイルパス</param>
        /// <param name="i_updateDataType">Documentモニタに更新する情報の種別</param>
        /// @note 本ロジックの呼出元はCDtBrowserViewModelのログ再読込に用いた。<br/>
        public static void UpdateSummaryDocumentMonitorWindow(CDtLogicViewModel i_logicViewModel, DtBrowserType i_browserType, string i_fileItem, DtNewArrivalUpdateDataTypes i_updateDataType)
        {
            if (i_logicViewModel == null || i_fileItem == null)
            {
                return;
            }

            var isSearchWindow = DtBrowserType.Search.Equals(i_browserType);
            if (DtBrowserType.MainBrowser.Equals(i_browserType) == false)
            {
                return;
            }


            CDtTreeItemViewModel selectedDirectoryItem = null;
            string selectedFolderPath = string.Empty;

            if (isSearchWindow == false)
            {
                selectedDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (selectedDirectoryItem == null)
                {
                    return;
                }

                selectedFolderPath = selectedDirectoryItem.ViewItem.Location;

                if (string.IsNullOrEmpty(selectedFolderPath))
                {
                    return;
                }
            }

            // Unlike UpdateDocumentMonitorWindow, only the monitor target count is checked here.
            // An auto-execution target on its own does not keep this path going, which matches
            // updateSummaryDocumentMonitor posting only for monitor targets.
            if (checkCurrentNumber())
            {
                return;
            }

            updateSummaryDocumentMonitor(i_logicViewModel, i_fileItem, i_updateDataType, isSearchWindow, selectedFolderPath);
        }


        private static bool checkCurrentNumber()
        {
            var currentNumberOfMonitorTargets = TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMoniTargetHandlerManager.Instance.CurrentNumberOfMonitorTargets;
            var currentNumberOfSeitonFax = TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMoniTargetHandlerManager.Instance.CurrentNumberOfSeitonFax;
			// Returns true when there is nothing to monitor. That means the monitor target count
			// is zero or below and CurrentNumberOfSeitonFax is not above zero. For example,
			// targets 0 and fax 1 gives false, so the update still runs.
			return currentNumberOfMonitorTargets <= 0 && !(currentNumberOfSeitonFax > 0);
        }

        private static bool checkCurrentAutoExecutionNumber()
        {
            var targetList = TaskTray.NewDocumentArrival.AutoExecutionTargetManager.CDtAutoExecutionFolderManager.Instance.TargetList.TargetList;
            return targetList.Count <= 0;
        }
        #region "Documentモニタ 設定／解除 "
        /// <summary>
        /// 選択されたファイルのDocument モニタの強調表示を状態する
        /// </summary>
        /// <param name="i_directoryItem">選択されたフォルダ</param>
        /// <param name="i_selectedItemList">選択されたファイルのリスト</param>
        /// <param name="i_isSetEmphasis">強調を設定しか解除しかを判断するためのフラグ</param>
        /// <param name="i_agent">CDtUIAgentのインスタンス</param>
        /// <param name="i_isFileOpen">文書を開く実行フラグ</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData SetEmphasisFiles(CDtTreeItemViewModel i_directoryItem, IList<object> i_selectedItemList, bool i_isSetEmphasis, CDtUIAgent i_agent, bool i_isFileOpen)
        {
            if (i_agent == null)
            {
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            CDtResultData loO_resultData = new CDtResultData();

            if (i_directoryItem == null || i_selectedItemList == null)
            {
                return loO_resultData;
            }

            //本来はI_directoryItem.IsMonitorTargetFolderを使っても良い気がするが、5.2.2 設計仕様v1.0の内容に従って事実上見送り。（障害発生時「じゃあ、なんで」と言われる事案が発生すると思われ。）
            var parentFolder = i_directoryItem.ViewItem as IDtMonitorTargetViewItem;

            if (parentFolder == null)
            {
                return loO_resultData;
            }

            try
            {
                setEmphasis(i_directoryItem, i_selectedItemList, i_isSetEmphasis, i_agent, i_isFileOpen, parentFolder, ref loO_resultData);

                return loO_resultData;
            }
            catch (CDtInvalidMonitorPathException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                // An integer return code is formatted as three digits with leading zeros. For
                // example, 7 becomes "007" and 51 becomes "051", the same form as the fixed keys
                // such as "051" passed to GetProperty elsewhere.
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                var messageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0125", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData = setResultData(DtResultType.Warning, DtResultErrorType.Error, messageData);
                return loO_resultData;
            }

            catch (CDtXmlLoadFailedException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                var messageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData = setResultData(DtResultType.Warning, DtResultErrorType.Error, messageData);
                //常時更新づく影響を防ぐ為に
                CDtMoniFilesManager.Instance.Clear();
                NewArrivalUpdate(i_agent);
                directoryItemUpdate(i_directoryItem);

                return loO_resultData;
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                var messageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051", (int)DtFileCheckErrorType.FileIsNotFound));
                // ArgumentException and the catch-all report Warning with ErrorType Error. The
                // monitor-specific failures do the same.
                loO_resultData = setResultData(DtResultType.Warning, DtResultErrorType.Error, messageData);
                return loO_resultData;
            }
            catch (CDtMonitorTargetException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                var messageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData = setResultData(DtResultType.Warning, DtResultErrorType.Error, messageData);
                //常時更新づく影響を防ぐ為に
                CDtMoniFilesManager.Instance.Clear();
                NewArrivalUpdate(i_agent);
                directoryItemUpdate(i_directoryItem);
                return loO_resultData;
            }
            catch (Exception loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                var messageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("061", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData = setResultData(DtResultType.Warning, DtResultErrorType.Error, messageData);
                return loO_resultData;
            }
        }

        /// <summary>
        /// 選択されたファイルのDocument モニタの強調表示を状態する
        /// </summary>
        /// <param name="i_selectedItemList">選択されたファイルのリスト</param>
        /// <param name="i_isSetEmphasis">強調を設定しか解除しかを判断するためのフラグ</param>
        /// <param name="i_agent">CDtUIAgentのインスタンス</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData SetEmphasisFiles(IList<object> i_selectedItemList, bool i_isSetEmphasis, CDtUIAgent i_agent)
        {
            if (i_agent == null)
            {
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }

            var returnValue = new CDtResultData();

            if (i_selectedItemList == null)
            {
                return returnValue;
            }

            try
            {
                IList<CDtMonitorFileItem> setEmphasisItemList = new List<CDtMonitorFileItem>();
                var setEmphasisItemWrapperCollection = new Collection<CDtFileItemWrapper>();
                var setEmphasisItemPathList = new List<string>();

                string folderPath = setEmphasis(i_selectedItemList, i_isSetEmphasis, ref setEmphasisItemList, ref setEmphasisItemWrapperCollection, ref setEmphasisItemPathList);

                returnValue = updateDocumentMonitor(i_isSetEmphasis, i_agent, setEmphasisItemList, setEmphasisItemWrapperCollection, setEmphasisItemPathList, folderPath);

                return returnValue;
            }
            catch (CDtInvalidMonitorPathException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                returnValue.Result = DtResultType.Warning;
                returnValue.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0125", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                return returnValue;
            }

            catch (CDtXmlLoadFailedException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                returnValue.Result = DtResultType.Warning;
                returnValue.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                //常時更新づく影響を防ぐ為に
                CDtMoniFilesManager.Instance.Clear();
                NewArrivalUpdate(i_agent);
                foreach (var loO_selectedItme in i_selectedItemList)
                {
                    CDtFileItemWrapper item = loO_selectedItme as CDtFileItemWrapper;
                    if (item != null)
                    {
                        // On XML or monitor-target failure in this overload, only the selected
                        // files are marked emphasized, not the whole folder.
                        item.SetEmphasis(true);
                        item.UpdateData(item);
                    }
                }
                return returnValue;
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                returnValue.Result = DtResultType.Warning;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041", (int)DtFileCheckErrorType.FileIsNotFound));
                return returnValue;
            }
            catch (CDtMonitorTargetException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                returnValue.Result = DtResultType.Warning;
                returnValue.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsNotFound));
                //常時更新づく影響を防ぐ為に
                CDtMoniFilesManager.Instance.Clear();
                NewArrivalUpdate(i_agent);
                foreach (var loO_selectedItme in i_selectedItemList)
                {
                    CDtFileItemWrapper item = loO_selectedItme as CDtFileItemWrapper;
                    if (item != null)
                    {
                        item.SetEmphasis(true);
                        item.UpdateData(item);
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// ファイルのMonitorFileItemを作る
        /// </summary>
        /// <param name="i_itemWrapper">ファイルアイテムのWrapper</param>
        /// <param name="i_isEmphasis">強調する真偽値</param>
        /// <returns>返し結果</returns>
        [CLSCompliant(false)]
        public static CDtMonitorFileItem CreateMonitorFileItemInstance(CDtAbstractItemWrapper i_itemWrapper, bool i_isEmphasis)
        {
            CDtMonitorFileItem returnValue = null;

            CDtFileItemWrapper fileItemWrapper = i_itemWrapper as CDtFileItemWrapper;

            // Non-file wrappers and wrappers without Item give null, which callers count as not
            // updated.
            if (fileItemWrapper == null || fileItemWrapper.Item == null)
            {
                return null;
            }

            returnValue = new CDtMonitorFileItem();
            returnValue.FileName = fileItemWrapper.FileLeafName;
            returnValue.Location = fileItemWrapper.Address;
            returnValue.Author = fileItemWrapper.Editor;
            DateTime defaultDateTime = DateTime.MinValue;
            // LastModified is preferred. When it is DateTime.MinValue, Modified is used instead.
            // When both are MinValue, null is returned and callers treat the file as skipped.
            if (defaultDateTime.Equals(fileItemWrapper.Item.LastModified))
            {
                defaultDateTime = DateTime.MinValue;

                if (defaultDateTime.Equals(i_itemWrapper.Item.Modified))
                {
                    return null;
                }

                returnValue.UpdateTime = fileItemWrapper.Item.Modified;
            }
            else
            {
                returnValue.UpdateTime = fileItemWrapper.Item.LastModified;
            }

            returnValue.IsEmphasis = i_isEmphasis;

            return returnValue;
        }

        /// <summary>
        /// 監視対象フォルダのアイコンを更新する
        /// </summary>
        /// <param name="i_cabinetPath">カビネットパス</param>
        /// <param name="i_updateMonitorTargetViewItem">更新対象となる呼出元フォルダのDtDirViewItem</param>
        /// <returns>失敗時にエラー情報クラスを返します</returns>
        [System.Security.Permissions.SecurityPermissionAttribute(
            System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public static CDtMessageInformation UpdateMonitoringFolderIcon(string i_cabinetPath, IDtMonitorTargetViewItem i_updateMonitorTargetViewItem)
        {
            try
            {
                if (i_updateMonitorTargetViewItem == null)
                {
                    // A null item is logged and treated like success, with no message returned.
                    CDtDefines.Logger.LogError("i_updateMonitorTargetViewItem is null : CDtMonitorTargetCommon." + CIwLogger.GetMethodName("UpdateMonitoringFolderIcon"), null, null);
                    return null;
                }

                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", i_updateMonitorTargetViewItem.MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("UpdateMonitoringFolderIcon")));
                DtMonitorTargetType lwT_monitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(i_cabinetPath, i_updateMonitorTargetViewItem.MonitorTargetLocation);
                // UpdateData is called only when the type changed, so unchanged folders are not
                // refreshed.
                if (lwT_monitorTargetType != i_updateMonitorTargetViewItem.MonitorTargetType)
                {
                    i_updateMonitorTargetViewItem.MonitorTargetType = lwT_monitorTargetType;
                    i_updateMonitorTargetViewItem.UpdateData(i_updateMonitorTargetViewItem);
                }

                IDtAutoExecutionTargetViewItem autoExecutionTargetViewItem = i_updateMonitorTargetViewItem as IDtAutoExecutionTargetViewItem;
                if (autoExecutionTargetViewItem != null)
                {
                    DtAutoExecutionType lwT_AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(i_cabinetPath, autoExecutionTargetViewItem.AutoExecutionFolderLocation);
                    bool isSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(i_cabinetPath, autoExecutionTargetViewItem.AutoExecutionFolderLocation);

                    // IsSuspended is copied only when the auto-execution type changes. A change in
                    // the suspended state alone, with the same type, is not applied here.
                    if (lwT_AutoExecutionType != autoExecutionTargetViewItem.AutoExecutionType)
                    {
                        autoExecutionTargetViewItem.AutoExecutionType = lwT_AutoExecutionType;
                        autoExecutionTargetViewItem.IsSuspended = isSuspended;
                    }
                }
                // Null means no message is needed. A CDtMessageInformation is returned only for
                // CDtMonitorXmlLoadException, and other exceptions propagate to the caller.
                return null;
            }
            catch (CDtMonitorXmlLoadException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                CDtMessageInformation errorinfo = new CDtMessageInformation();
                errorinfo.MessageType = DtResultErrorType.Error;
                errorinfo.MessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(loX_ex._ReturnCode));

                // メッセージの表示タイミングは、『以後：特に意識しない』
                errorinfo.MessageTrigger = DtMessageTrigger.None;
                return errorinfo;
            }
        }
        /// <summary>
        /// 選択されているフォルダのDocumentモニタの強調表示を解除する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateAndClearEmphasisState(CDtLogicViewModel i_logicViewModel)
        {
            CDtResultData loO_resultData = new CDtResultData();

            if (i_logicViewModel != null)
            {
                CDtTreeItemViewModel loO_selectedDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (loO_selectedDirectoryItem != null)
                {
                    // An empty pasted list means no file is excluded from the IsThereforeItem
                    // check in thereforeUpdateUnEmphasisFile.
                    loO_resultData = UpdateAndClearEmphasisState(i_logicViewModel, loO_selectedDirectoryItem, new List<CDtItem>());
                }
            }

            return loO_resultData;
        }

        /// <summary>
        /// 選択されているフォルダのDocumentモニタの強調表示を解除する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションエリアで選択されているフォルダアイテム</param>
        /// <param name="i_pasteCopiedItemList">貼り付けをして、コピーやった文書リスト</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        [CLSCompliant(false)]
        public static CDtResultData UpdateAndClearEmphasisState(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem, IList<CDtItem> i_pasteCopiedItemList)
        {
            if (i_navigationPaneDirectoryItem == null)
            {
                i_navigationPaneDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationPaneDirectoryItem, "i_navigationPaneDirectoryItem");
            }

            CDtResultData loO_resultData = new CDtResultData();
            var loC_parentFolder = i_navigationPaneDirectoryItem.ViewItem as IDtMonitorTargetViewItem;

            if (loC_parentFolder == null)
            {
                return loO_resultData;
            }

            // Without a logical root node there is no cabinet address for
            // IsEnabledMonitoringFolder, so the method returns a fresh result and leaves the
            // highlights alone.
            if (i_navigationPaneDirectoryItem.LogicalRootNode == null)
            {
                return loO_resultData;
            }


            // The folder checks above run before this null check. A folder that is not a monitor
            // target therefore returns a fresh result even when i_logicViewModel is null. Here,
            // and for a non-main browser, every file loses its highlight.
            if (i_logicViewModel == null)
            {
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData.DetailData = "MG_FLV_0019";
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
                return loO_resultData;
            }

            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
                return loO_resultData;
            }

            try
            {
                // For a folder that is not enabled for monitoring, every file's highlight is
                // cleared and no error is reported.
                if (CDtMonitorTargetCommon.IsEnabledMonitoringFolder(i_navigationPaneDirectoryItem.LogicalRootNode.ViewItem.Address, loC_parentFolder) == false)
                {
                    updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
                    return loO_resultData;
                }
            }
            catch (CDtMonitorXmlLoadException loX_ex)
            {
                monitorXmlLoadExceptionMessage(loO_resultData, loX_ex);
            }
            catch (CDtMonitorTargetSettingException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
                return loO_resultData;
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData.DetailData = "MG_FLV_0019";
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
                return loO_resultData;
            }

            updateUnEmphasisFile(i_logicViewModel, i_navigationPaneDirectoryItem, loO_resultData, loC_parentFolder, i_pasteCopiedItemList);
            return loO_resultData;
        }

        private static void updateUnEmphasisFile(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem, CDtResultData o_resultData, IDtMonitorTargetViewItem io_monitorTargetViewItem, IList<CDtItem> i_pasteCopiedItemList)
        {
            IList<CDtMonitorFileItem> allMonitorFiles = null;
            try
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler:GetUnEmphasisFiles {0} at {1}", io_monitorTargetViewItem.MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("updateUnEmphasisFile")));
                IList<CDtMonitorFileItem> loR_setEmphasisFileItems = CDtMoniFilesManager.Instance.GetUnEmphasisFiles(io_monitorTargetViewItem.MonitorTargetLocation);
                foreach (IDtViewItemInfo loIC_fileItemWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
                {
                    CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;

                    if (loI_fileItemWrapper != null)
                    {
                        // 監視対象ファイルかどうかをチェックする。
                        bool isEmphasis = true;
                        // Files are matched by FileName only, with ordinal, case-sensitive string
                        // equality, not by full path. Entries with an empty FileName never match.
                        // A file with no matching entry keeps the default of true and is shown as
                        // new.
                        foreach (CDtMonitorFileItem lwoC_setEmphasisFileItem in loR_setEmphasisFileItems)
                        {
                            if (string.IsNullOrEmpty(lwoC_setEmphasisFileItem.FileName) == false && lwoC_setEmphasisFileItem.FileName.Equals(loI_fileItemWrapper.FileLeafName))
                            {
                                isEmphasis = false;
                                break;
                            }
                        }
                        thereforeUpdateUnEmphasisFile(io_monitorTargetViewItem, i_pasteCopiedItemList, ref allMonitorFiles, loI_fileItemWrapper, ref isEmphasis);
                        loI_fileItemWrapper.SetEmphasis(isEmphasis);
                        loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                    }
                }
            }
            catch (CDtInvalidMonitorPathException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsRead));
                o_resultData.DetailData = "MG_FLV_0123";
                //常時更新づく影響を防ぐ為に
                NewArrivalUpdate(i_logicViewModel.Agent);
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
            }
            catch (CDtXmlLoadFailedException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsRead));
                o_resultData.DetailData = "MG_FLV_0123";
                //常時更新づく影響を防ぐ為に
                NewArrivalUpdate(i_logicViewModel.Agent);
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
            }
            catch (CDtNotEntryPathException)
            {
                // Here a path with no entry clears every highlight. In UpdateEmphasisState and
                // updataMonitorFile, the same exception marks files as emphasized instead.
                updateNavigationPaneDirectoryItem(i_navigationPaneDirectoryItem);
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("121", (int)DtFileCheckErrorType.FolderPathIsMissing));
                o_resultData.DetailData = "MG_FLV_0019";
            }
            catch (CDtMonitorTargetException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                // The folder is treated as not monitored. The type is written here and again by
                // UpdateDirectoryItemMonitoringFolderIcon, which also calls UpdateData.
                io_monitorTargetViewItem.MonitorTargetType = DtMonitorTargetType.None;
                UpdateDirectoryItemMonitoringFolderIcon(i_navigationPaneDirectoryItem, io_monitorTargetViewItem, DtMonitorTargetType.None);
            }
        }

        private static void thereforeUpdateUnEmphasisFile(IDtMonitorTargetViewItem io_monitorTargetViewItem, IList<CDtItem> i_pasteCopiedItemList, ref IList<CDtMonitorFileItem> allMonitorFiles, CDtFileItemWrapper fileItemWrapper, ref bool isEmphasis)
        {
            // The lookup runs only when isThrerfore holds and the file is not one of the items
            // just pasted. Pasted items are matched by location, ignoring case.
            // i_pasteCopiedItemList must not hold two items with the same location, because
            // SingleOrDefault throws when more than one element matches.
            if (isThrerfore(fileItemWrapper, isEmphasis)
                && !(System.Linq.Enumerable.SingleOrDefault(i_pasteCopiedItemList, x => fileItemWrapper.EqualsLocation(x.Location, StringComparison.OrdinalIgnoreCase)) is CDtFileItem))
            {
                // allMonitorFiles is passed by ref from the loop in updateUnEmphasisFile.
                // GetAllFiles is therefore called at most once per folder pass, and only when the
                // first file needs it.
                if (allMonitorFiles == null)
                {
                    allMonitorFiles = CDtMoniFilesManager.Instance.GetAllFiles(io_monitorTargetViewItem.MonitorTargetLocation);
                }

                CDtMonitorFileItem monitorFileItem = null;
                foreach (CDtMonitorFileItem lwoC_setEmphasisFileItem in allMonitorFiles)
                {
                    if (!string.IsNullOrEmpty(lwoC_setEmphasisFileItem.FileName) && lwoC_setEmphasisFileItem.FileName.Equals(fileItemWrapper.FileLeafName))
                    {
                        monitorFileItem = lwoC_setEmphasisFileItem;
                        break;
                    }
                }

                // isThrerfore already required GetEmphasis() to be false, so this branch always
                // leaves isEmphasis false. When the file is found in GetAllFiles, isEmphasis stays
                // true.
                if (monitorFileItem == null)
                {
                    // このケースは考えられない。
                    isEmphasis = fileItemWrapper.GetEmphasis();
                }
            }
        }

        internal static void NewArrivalUpdate(CDtUIAgent i_agent)
        {
            // The cache is cleared for every browser type. Only the window notice is restricted to
            // the main browser. i_agent must not be null, because it is dereferenced directly.
            CDtMoniFilesManager.Instance.Clear();

            if (DtBrowserType.MainBrowser.Equals(i_agent.Browser.Type))
            {
                var updateDocumentMonitorWindowDelegate = i_agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;

                if (updateDocumentMonitorWindowDelegate != null)
                {
                    // A null list with CheckAll asks the window for a full refresh instead of
                    // per-file changes.
                    DtNewArrivalUpdateDataTypes loO_updateDataTypes = DtNewArrivalUpdateDataTypes.CheckAll;
                    i_agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { null, false, loO_updateDataTypes });
                }
            }
        }

        /// <summary>
        /// フォルダアイテム内に含まれるファイルアイテムのエミフェイズ状態を
        /// 非設定に更新します。
        /// </summary>
        /// <param name="i_navigationPaneDirectoryItem">更新を行うフォルダアイテム</param>
        private static void updateNavigationPaneDirectoryItem(CDtTreeItemViewModel i_navigationPaneDirectoryItem)
        {
            foreach (IDtViewItemInfo loIC_fileItemWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;

                if (loI_fileItemWrapper != null)
                {
                    loI_fileItemWrapper.SetEmphasis(false);
                    loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                }
            }
        }
        #endregion

        #region "Documentモニタ 設定 "
        /// <summary>
        /// 選択したフォルダ上のDocumentモニタの状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_targetFolderAddress">ターゲットフォルダのアドレス(wdt形式)</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateEmphasisState(CDtLogicViewModel i_logicViewModel, string i_targetFolderAddress)
        {
            CDtResultData loO_resultData = new CDtResultData();

            if (i_logicViewModel == null || i_targetFolderAddress == null)
            {
                return loO_resultData;
            }

            //本来はI_directoryItem.IsMonitorTargetFolderを使っても良い気がするが、5.2.2 設計仕様v1.0の内容に従って事実上見送り。（障害発生時「じゃあ、なんで」と言われる事案が発生すると思われ。）

            var selectedCabinetTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if (selectedCabinetTreeItem == null || selectedCabinetTreeItem.ViewItem == null)
            {
                return loO_resultData;
            }

            var selectedFolder = selectedCabinetTreeItem.ViewItem as IDtMonitorTargetViewItem;

            if (selectedFolder == null)
            {
                return loO_resultData;
            }

            // Only the folder currently selected in the navigation pane is refreshed, compared
            // without case. Notices for any other folder return a fresh result.
            if (i_targetFolderAddress.Equals(selectedFolder.MonitorTargetLocation, StringComparison.OrdinalIgnoreCase))
            {
                loO_resultData = UpdateEmphasisState(i_logicViewModel, selectedCabinetTreeItem);
            }

            return loO_resultData;
        }

        /// <summary>
        /// Documentモニタの状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションエリアのフォルダアイテム</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateEmphasisState(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem)
        {
            if (i_navigationPaneDirectoryItem == null)
            {
                i_navigationPaneDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationPaneDirectoryItem, "i_navigationPaneDirectoryItem");
            }

            CDtResultData loO_resultData = new CDtResultData();
            if (i_navigationPaneDirectoryItem.ViewItem is IDtMonitorTargetViewItem == false || i_navigationPaneDirectoryItem.LogicalRootNode == null)
            {
                return loO_resultData;
            }

            if (i_logicViewModel == null)
            {
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData.DetailData = "MG_FLV_0019";
                return loO_resultData;
            }

            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                return loO_resultData;
            }


            var loC_parentFolder = (IDtMonitorTargetViewItem)i_navigationPaneDirectoryItem.ViewItem;

            try
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", ((IDtMonitorTargetViewItem)loC_parentFolder).MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("UpdateEmphasisState")));
                DtMonitorTargetType loE_monitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(i_navigationPaneDirectoryItem.LogicalRootNode.ViewItem.Address, ((IDtMonitorTargetViewItem)loC_parentFolder).MonitorTargetLocation);
                // The tree item is refreshed only when the service reports a different monitor
                // target type than the one it holds.
                if (loC_parentFolder.MonitorTargetType != loE_monitorTargetType)
                {
                    ((IDtMonitorTargetViewItem)loC_parentFolder).MonitorTargetType = loE_monitorTargetType;
                    UpdateDirectoryItemMonitoringFolderIcon(i_navigationPaneDirectoryItem, loC_parentFolder, loC_parentFolder.MonitorTargetType);
                }

                if (loC_parentFolder.IsEnabledMonitoringFolder == false)
                {
                    //Document Monitorに表示している場合、対象外フォルダになったので強調表示を解除
                    return loO_resultData;
                }
            }
            catch (CDtMonitorXmlLoadException loX_ex)
            {
                // As in UpdateAndClearEmphasisState, a CDtMonitorXmlLoadException only adds a
                // message to the result and falls through to updataMonitorFile. The other catches
                // return before any file highlight is touched.
                monitorXmlLoadExceptionMessage(loO_resultData, loX_ex);
            }
            catch (CDtMonitorTargetSettingException loX_ex)
            {
                // A settings failure marks the folder as not monitored and refreshes its icon. The
                // file highlights are left as they are.
                CDtDefines.Logger.LogErrorException(loX_ex);
                ((IDtMonitorTargetViewItem)loC_parentFolder).MonitorTargetType = DtMonitorTargetType.None;
                UpdateDirectoryItemMonitoringFolderIcon(i_navigationPaneDirectoryItem, loC_parentFolder, DtMonitorTargetType.None);
                return loO_resultData;
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("061", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData.DetailData = "MG_FLV_0019";
                return loO_resultData;
            }

            updataMonitorFile(i_logicViewModel, i_navigationPaneDirectoryItem, loO_resultData, loC_parentFolder);

            return loO_resultData;

        }

        private static void monitorXmlLoadExceptionMessage(CDtResultData resultData, CDtMonitorXmlLoadException ex)
        {
            CDtDefines.Logger.LogErrorException(ex);

            var errorinfo = new CDtMessageInformation
            {
                MessageType = DtResultErrorType.Error,
                MessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)),
                MessageTrigger = DtMessageTrigger.None,
            };

            resultData.AddMessageInformationList(errorinfo);
        }

        /// <summary>
        /// Documentモニタの状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_parentDirectoryItem">フォルダアイテム</param>
        /// <param name="i_targetAbstractViewItemInfo">STANDARDファイル一覧のwrapper</param>
        /// <param name="i_insertItem">戻し操作を有りか無しか</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateEmphasisState(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_parentDirectoryItem, CDtAbstractViewItemInfo i_targetAbstractViewItemInfo, bool i_insertItem)
        {
            CDtResultData loO_resultData = new CDtResultData();
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_parentDirectoryItem == null)
            {
                return loO_resultData;
            }

            CDtFileItemWrapper loI_targetFileItemWrapper = i_targetAbstractViewItemInfo as CDtFileItemWrapper;
            if (loI_targetFileItemWrapper == null || loI_targetFileItemWrapper.IsSearchResult)
            {
                return loO_resultData;
            }

            IDtMonitorTargetViewItem loC_parentFolder = i_parentDirectoryItem.ViewItem as IDtMonitorTargetViewItem;
            if (loC_parentFolder == null)
            {
                return loO_resultData;
            }

            try
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler:GetUnEmphasisFiles {0} at {1}", ((IDtMonitorTargetViewItem)loC_parentFolder).MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("UpdateEmphasisState")));
                IList<CDtMonitorFileItem> loR_setEmphasisFileItems = CDtMoniFilesManager.Instance.GetUnEmphasisFiles(loC_parentFolder.MonitorTargetLocation);
                bool isEmphasis = true;
                foreach (CDtMonitorFileItem loC_setEmphasisFileItem in loR_setEmphasisFileItems)
                {
                    if (loI_targetFileItemWrapper.FileLeafName.Equals(loC_setEmphasisFileItem.FileName))
                    {
                        isEmphasis = false;
                        break;
                    }
                }
                // On an insert (i_insertItem true) the full-list lookup is skipped, and the
                // emphasis computed from the unemphasized list is applied as it stands.
                if (isThrerfore(loI_targetFileItemWrapper, isEmphasis) && !i_insertItem)
                {
                    CDtMonitorFileItem monitorFileItem = null;
                    foreach (CDtMonitorFileItem lwoC_setEmphasisFileItem in CDtMoniFilesManager.Instance.GetAllFiles(loC_parentFolder.MonitorTargetLocation))
                    {
                        if (loI_targetFileItemWrapper.FileLeafName.Equals(lwoC_setEmphasisFileItem.FileName))
                        {
                            monitorFileItem = lwoC_setEmphasisFileItem;
                            break;
                        }
                    }

                    // Reached only when isThrerfore held, so GetEmphasis() is false here and the
                    // file ends up not emphasized.
                    if (monitorFileItem == null)
                    {
                        // このケースは考えられない。
                        isEmphasis = loI_targetFileItemWrapper.GetEmphasis();

                    }
                }
                loI_targetFileItemWrapper.SetEmphasis(isEmphasis);
                loI_targetFileItemWrapper.UpdateData(loI_targetFileItemWrapper);
            }
            catch (CDtInvalidMonitorPathException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FolderPathIsMissing));
                loO_resultData.DetailData = "MG_FLV_0123";
                // フォルダ内のすべてのファイアイテムを対象外に設定する
                updateAllFoldersWithAllClear(i_logicViewModel, i_parentDirectoryItem);
                return loO_resultData;
            }
            catch (CDtXmlLoadFailedException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FolderPathIsMissing));
                loO_resultData.DetailData = "MG_FLV_0123";
                // Unlike the invalid-path catch above, this one does not return, but execution
                // reaches the same final return with the same result.
                updateAllFoldersWithAllClear(i_logicViewModel, i_parentDirectoryItem);
            }
            catch (CDtNotEntryPathException)
            {
                // 監視対象ファイルに存在しないため、強調表示させる
                loI_targetFileItemWrapper.SetEmphasis(true);
                loI_targetFileItemWrapper.UpdateData(loI_targetFileItemWrapper);
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);

                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("081", (int)DtFileCheckErrorType.FileIsNotFound));
                loO_resultData.DetailData = "MG_FLV_0019";
                // ファイヤイテムがListにないので、強調表示させる
                loI_targetFileItemWrapper.SetEmphasis(true);
                loI_targetFileItemWrapper.UpdateData(loI_targetFileItemWrapper);
            }
            catch (CDtMonitorTargetException e)
            {
                // ファイアイテムがListいるのが考え無いので、強調表示させる
                CDtDefines.Logger.LogErrorException(e);

                // A monitor-target failure leaves this file marked as new and reports no error on
                // the result.
                loI_targetFileItemWrapper.SetEmphasis(true);
                loI_targetFileItemWrapper.UpdateData(loI_targetFileItemWrapper);
                return loO_resultData;
            }

            return loO_resultData;
        }
        /// <summary>
        /// True only when the item has IsThereforeItem set, is not in the unemphasized list
        /// (isEmphasis true), and is not currently emphasized. These are the cases where the
        /// highlight would newly turn on, so callers confirm them against the full file list first.
        /// </summary>
        private static bool isThrerfore(CDtFileItemWrapper targetFileItemWrapper, bool isEmphasis)
        {
            return targetFileItemWrapper.IsThereforeItem && isEmphasis && !targetFileItemWrapper.GetEmphasis();
        }
        #endregion

        #region "Documentモニタ 解除"
        /// <summary>
        /// 選択したフォルダ上のエミフェイズ状態を解除する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_targetFolderAddress">ターゲットフォルダのアドレス(wdt形式)</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData ClearEmphasisState(CDtLogicViewModel i_logicViewModel, string i_targetFolderAddress)
        {
            CDtResultData loO_resultData = new CDtResultData();

            if (i_logicViewModel == null || i_targetFolderAddress == null)
            {
                return loO_resultData;
            }

            //本来はI_directoryItem.IsMonitorTargetFolderを使っても良い気がするが、5.2.2 設計仕様v1.0の内容に従って事実上見送り。（障害発生時「じゃあ、なんで」と言われる事案が発生すると思われ。）
            var selectedCabinetTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if (selectedCabinetTreeItem == null)
            {
                return loO_resultData;
            }

            var selectedFolder = selectedCabinetTreeItem.ViewItem as IDtMonitorTargetViewItem;

            if (selectedFolder == null)
            {
                return loO_resultData;
            }

            // As in UpdateEmphasisState, a notice for a folder that is not selected is ignored.
            if (i_targetFolderAddress.Equals(selectedFolder.MonitorTargetLocation, StringComparison.OrdinalIgnoreCase))
            {
                loO_resultData = ClearEmphasisState(i_logicViewModel, selectedCabinetTreeItem);
            }

            return loO_resultData;
        }

        /// <summary>
        /// 選択したフォルダ上のエミフェイズ状態を解除する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションエリアのフォルダアイテム</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData ClearEmphasisState(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem)
        {
            if (i_navigationPaneDirectoryItem == null)
            {
                i_navigationPaneDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationPaneDirectoryItem, "i_navigationPaneDirectoryItem");
            }

            CDtResultData loO_resultData = new CDtResultData();

            // Only Result and ErrorMessageData are set here. ErrorType keeps the value from the
            // constructor.
            if (i_logicViewModel == null)
            {
                loO_resultData.Result = DtResultType.Warning;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("161", (int)DtFileCheckErrorType.FileIsNotFound));
                return loO_resultData;
            }

            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                return loO_resultData;
            }

            // Only the view is changed. The monitor service is not told, so the next refresh from
            // the service can set the highlights again.
            foreach (IDtViewItemInfo loIC_fileWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper loI_fileWrapper = loIC_fileWrapper as CDtFileItemWrapper;

                if (loI_fileWrapper != null)
                {
                    loI_fileWrapper.SetEmphasis(false);
                    loI_fileWrapper.UpdateData(loI_fileWrapper);
                }
            }
            return loO_resultData;
        }
        #endregion

        #region "監視対象フォルダアイテム更新 "
        /// <summary>
        /// 監視対象フォルダのアイコンを更新する
        /// </summary>
        /// <param name="i_directoryItem">更新対象となるDtDirViewItem</param>
        /// <param name="i_monitorTargetViewItem">更新対象となる呼出元フォルダのDtDirViewItem</param>
        /// <param name="i_monitorTargetType">フォルダの監視対象種別</param>
        public static void UpdateDirectoryItemMonitoringFolderIcon(CDtTreeItemViewModel i_directoryItem, IDtMonitorTargetViewItem i_monitorTargetViewItem, DtMonitorTargetType i_monitorTargetType)
        {
            // Null inputs are ignored. Otherwise the type is written and UpdateData is always
            // called, even when the type is unchanged.
            if (i_directoryItem == null || i_monitorTargetViewItem == null)
            {
                return;
            }

            i_monitorTargetViewItem.MonitorTargetType = i_monitorTargetType;
            i_monitorTargetViewItem.UpdateData(i_monitorTargetViewItem);
        }
        #endregion

        #region private"Documentモニタ 設定／解除 "
        private static CDtResultData updateDocumentMonitor(bool i_isSetEmphasis, CDtUIAgent i_agent, IList<CDtMonitorFileItem> i_setEmphasisItemList, Collection<CDtFileItemWrapper> i_setEmphasisItemWrapperCollection, List<string> i_setEmphasisItemPathList, string i_folderPath)
        {
            var returnValue = new CDtResultData();
            if (i_setEmphasisItemList != null && i_setEmphasisItemList.Count > 0)
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler: SetEmphasisFiles {0} at {1}", i_folderPath, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("updateDocumentMonitor")));
                // In browsers other than the main browser, nothing is written and no wrapper
                // changes, and the result stays default.
                if (DtBrowserType.MainBrowser.Equals(i_agent.Browser.Type))
                {
                    CDtMoniFilesManager.Instance.SetEmphasisFiles(i_folderPath, i_setEmphasisItemList, true);
                    var updateDocumentMonitorWindowDelegate = i_agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                    if (updateDocumentMonitorWindowDelegate != null)
                    {
                        // In this overload a cancelled emphasis is always reported as ReadDocument
                        // (opened). The folder overload reports Read unless a document open
                        // triggered it.
                        if (i_isSetEmphasis)
                        {
                            i_agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { i_setEmphasisItemPathList, false, DtNewArrivalUpdateDataTypes.UnRead });
                        }
                        else
                        {
                            i_agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { i_setEmphasisItemPathList, false, DtNewArrivalUpdateDataTypes.ReadDocument });
                        }
                    }

                    foreach (CDtFileItemWrapper loO_fileItmeWrapper in i_setEmphasisItemWrapperCollection)
                    {
                        CDtDefines.Logger.LogComment(15, "SetEmphasisFiles:{0} {1} at {2}", i_isSetEmphasis ? "Set" : "Reset", loO_fileItmeWrapper.Address, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("updateDocumentMonitor")));
                        loO_fileItmeWrapper.SetEmphasis(i_isSetEmphasis);
                        loO_fileItmeWrapper.UpdateData(loO_fileItmeWrapper);
                    }
                }
            }
            else
            {
                // With no qualifying item, nothing is written to the monitor service and
                // DetailData is set to Deleted. An empty selection, or one where every file
                // already has the requested state, ends here.
                returnValue.DetailData = DtNewArrivalUpdateDataTypes.Deleted;
            }

            return returnValue;
        }

        private static void updateRenameDocumentMonitor(CDtLogicViewModel i_logicViewModel, IList<string> i_fileItemsList, DtNewArrivalUpdateDataTypes i_updateDataType, bool i_isSearchWindow, string i_selectedFolderPath)
        {
            // Only the first entry is checked. Its folder decides both notifications, and the
            // whole list is passed on unchanged. i_fileItemsList must hold at least one entry,
            // because indexing an empty list throws.
            var loO_fileItem = i_fileItemsList[0];
            if (string.IsNullOrEmpty(loO_fileItem))
            {
                return;
            }

            // The file's folder is built with the same trailing-separator style as the selected
            // folder. This keeps the comparison below from failing only because one path ends in a
            // separator and the other does not.
            var endsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(i_selectedFolderPath);
            var beforeFilePath = CDtBrowserPathUtility.GetFolderPath(loO_fileItem, endsWithSeparator);

            // まず、フォルダ移動してから
            if (i_isSearchWindow == false)
            {
                // Files outside the displayed folder are ignored, compared without case.
                if (i_selectedFolderPath.Equals(beforeFilePath, StringComparison.OrdinalIgnoreCase) == false)
                {
                    return;
                }
            }

            Delegate loO_updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
            // The auto-execution notice is sent before the monitor-target check. A rename in an
            // auto-execution folder that is not monitored is still reported as AutoExecuteRename.
            // Moving the early return above this would drop that notice.
            if (CDtAutoExecutionFolderManager.Instance.IsAutoExecutionTarget(beforeFilePath) && loO_updateDocumentMonitorWindowDelegate != null)
            {
                i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { i_fileItemsList, false, DtNewArrivalUpdateDataTypes.AutoExecuteRename });
            }


            var isExist = CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(beforeFilePath, beforeFilePath);
            if (isExist == false)
            {
                return;
            }

            if (loO_updateDocumentMonitorWindowDelegate != null)
            {
                i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { i_fileItemsList, false, i_updateDataType });
            }
        }

        private static void updateDocumentMonitor(CDtLogicViewModel i_logicViewModel, IList<string> i_fileItemsList, DtNewArrivalUpdateDataTypes i_updateDataType, bool i_isSearchWindow, string i_selectedFolderPath)
        {
            var fileList = new Dictionary<string, List<string>>();

            IList<string> autoFileList = new List<string>();
            foreach (string loIC_fileItem in i_fileItemsList)
            {
                if (string.IsNullOrEmpty(loIC_fileItem))
                {
                    continue;
                }

                var beforeEndsWithSepal = CDtBrowserPathUtility.EndsWithSeparator(i_selectedFolderPath);
                var beforeFilePath = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(loIC_fileItem, beforeEndsWithSepal);

                // まず、フォルダ移動してから
                if (i_isSearchWindow == false)
                {
                    // Unlike the rename path, one file outside the displayed folder is skipped
                    // without ending the loop.
                    if (i_selectedFolderPath.Equals(beforeFilePath, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        continue;
                    }
                }

                // Files are grouped by folder, and IsMonitorTarget is asked only for the first
                // file of each folder. A folder that is not monitored never gets a key, so every
                // later file in it repeats the check. For example, a and b in monitored F1 plus c
                // in unmonitored F2 give one post with [a, b].
                if (fileList.ContainsKey(beforeFilePath))
                {
                    var fileItems = fileList[beforeFilePath];
                    fileItems.Add(loIC_fileItem);
                    fileList[beforeFilePath] = fileItems;
                }
                else
                {
                    var isValid = CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(beforeFilePath, beforeFilePath);
                    if (isValid)
                    {
                        List<string> fileItems = new List<string>();
                        fileItems.Add(loIC_fileItem);
                        fileList.Add(beforeFilePath, fileItems);
                    }
                }

                // The auto-execution list is built independently of the monitor grouping. A file
                // can go to both lists, to one, or to neither.
                if (CDtAutoExecutionFolderManager.Instance.IsAutoExecutionTarget(beforeFilePath))
                {
                    autoFileList.Add(loIC_fileItem);
                }
            }

            if (fileList.Count > 0)
            {
                // One BeginInvoke is sent per folder group, each carrying only that folder's
                // paths.
                foreach (var loIC_fileItemGroupedByFolderPath in fileList.Values)
                {
                    Delegate loO_updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                    if (loO_updateDocumentMonitorWindowDelegate != null)
                    {
                        i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { loIC_fileItemGroupedByFolderPath, false, i_updateDataType });
                    }
                }
            }

            if (autoFileList.Count > 0)
            {
                Delegate loO_updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                if (loO_updateDocumentMonitorWindowDelegate != null)
                {
                    // Only Add and Updated map to auto-execution notices, as AutoExecuteNew
                    // and AutoExecuteUpdate. Any other type, such as Deleted, sends nothing for
                    // the auto-execution list even when it is non-empty.
                    if (i_updateDataType.Equals(DtNewArrivalUpdateDataTypes.Add))
                    {
                        i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { autoFileList, false, DtNewArrivalUpdateDataTypes.AutoExecuteNew });
                    }
                    else if (i_updateDataType.Equals(DtNewArrivalUpdateDataTypes.Updated))
                    {
                        i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { autoFileList, false, DtNewArrivalUpdateDataTypes.AutoExecuteUpdate });
                    }
                }
            }
        }
        private static void updateSummaryDocumentMonitor(CDtLogicViewModel i_logicViewModel, string i_fileItem, DtNewArrivalUpdateDataTypes i_updateDataType, bool i_isSearchWindow, string i_selectedFolderPath)
        {
            if (string.IsNullOrEmpty(i_fileItem))
            {
                return;
            }

            var endsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(i_selectedFolderPath);
            var folderPath = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(i_fileItem, endsWithSeparator);

            // まず、フォルダ移動してから
            if (i_isSearchWindow == false)
            {
                if (i_selectedFolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase) == false)
                {
                    return;
                }
            }

            if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(folderPath, folderPath))
            {
                Delegate loO_updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                if (loO_updateDocumentMonitorWindowDelegate != null)
                {
                    // Here the first argument is the folder path string. Elsewhere the same
                    // delegate receives a list of paths or null, so its handler must accept all
                    // three shapes.
                    i_logicViewModel.Agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { folderPath, false, i_updateDataType });
                }
            }
        }

        private static bool isUpdateDocument(IList<object> i_selectedItemList, bool i_isSetEmphasis, ref IList<CDtMonitorFileItem> o_setEmphasisItemList, ref Collection<CDtFileItemWrapper> o_setEmphasisItemWrapperCollection, ref List<string> o_setEmphasisItemPathList)
        {
            var alreadyClosedFiles = false;
            foreach (object loIC_selectedItem in i_selectedItemList)
            {
                CDtFileItemWrapper loI_selectedFileItemWrapper = loIC_selectedItem as CDtFileItemWrapper;
                // alreadyClosedFiles turns true as soon as any selected item is skipped. An item
                // is skipped if it is not a file wrapper, already has the requested emphasis, is a
                // search result, or yields no CDtMonitorFileItem. The flag is not about which
                // items were updated.
                if (loI_selectedFileItemWrapper == null || loI_selectedFileItemWrapper.GetEmphasis() == i_isSetEmphasis || loI_selectedFileItemWrapper.IsSearchResult)
                {
                    alreadyClosedFiles = true;
                    continue;
                }

                CDtMonitorFileItem lcO_monitorFileItem = CreateMonitorFileItemInstance(loI_selectedFileItemWrapper, i_isSetEmphasis);
                if (lcO_monitorFileItem != null)
                {
                    o_setEmphasisItemList.Add(lcO_monitorFileItem);
                    o_setEmphasisItemWrapperCollection.Add(loI_selectedFileItemWrapper);
                    o_setEmphasisItemPathList.Add(lcO_monitorFileItem.Location);
                }
                else
                {
                    alreadyClosedFiles = true;
                }
            }

            return alreadyClosedFiles;
        }

        private static void setEmphasis(CDtTreeItemViewModel i_directoryItem, IList<object> i_selectedItemList, bool i_isSetEmphasis, CDtUIAgent i_agent, bool i_isFileOpen, IDtMonitorTargetViewItem i_parentFolder, ref CDtResultData o_resultData)
        {
            IList<CDtMonitorFileItem> setEmphasisItemList = new List<CDtMonitorFileItem>();
            var setEmphasisItemWrapperCollection = new Collection<CDtFileItemWrapper>();
            var setEmphasisItemPathList = new List<string>();

            bool returnValue = isUpdateDocument(i_selectedItemList, i_isSetEmphasis, ref setEmphasisItemList, ref setEmphasisItemWrapperCollection, ref setEmphasisItemPathList);

            if (setEmphasisItemList.Count > 0)
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler: SetEmphasisFiles {0} at {1}", i_parentFolder.MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("setEmphasis")));
                if (DtBrowserType.MainBrowser.Equals(i_agent.Browser.Type))
                {
                    // The order is: write to the monitor service first, then post the window
                    // notice, then change the wrappers. If SetEmphasisFiles throws, no notice is
                    // posted and no highlight changes, and the caller's catch decides what happens
                    // next.
                    CDtMoniFilesManager.Instance.SetEmphasisFiles(i_parentFolder.MonitorTargetLocation, setEmphasisItemList, true);
                    upDateDocumentMonitor(i_isSetEmphasis, i_agent, i_isFileOpen, setEmphasisItemPathList);

                    foreach (CDtFileItemWrapper loO_fileItmeWrapper in setEmphasisItemWrapperCollection)
                    {
                        CDtDefines.Logger.LogComment(15, "SetEmphasisFiles:{0} {1} at {2}", i_isSetEmphasis ? "Set" : "Reset", loO_fileItmeWrapper.Address, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("setEmphasis")));

                        bool isExist = false;
                        // If a SubFolderFileInfos entry has the same location (ignoring case),
                        // that entry is refreshed from the selected wrapper. Otherwise the wrapper
                        // refreshes itself. In both cases the emphasis is set once on the selected
                        // wrapper.
                        foreach (var item in i_directoryItem.CacheItems.SubFolderFileInfos)
                        {
                            var fileWrapper = item as CDtFileItemWrapper;
                            if (fileWrapper != null)
                            {
                                if (fileWrapper.EqualsLocation(loO_fileItmeWrapper.Address, StringComparison.OrdinalIgnoreCase))
                                {
                                    loO_fileItmeWrapper.SetEmphasis(i_isSetEmphasis);
                                    fileWrapper.UpdateData(loO_fileItmeWrapper);
                                    isExist = true;
                                    break;
                                }
                            }
                        }
                        if (isExist == false)
                        {
                            loO_fileItmeWrapper.SetEmphasis(i_isSetEmphasis);
                            loO_fileItmeWrapper.UpdateData(loO_fileItmeWrapper);
                        }
                    }
                }
            }

            // DetailData is set to Deleted only for the open-document case, and only when at least
            // one selected item was skipped. It does not depend on whether any item was written.
            if (returnValue && i_isFileOpen)
            {
                o_resultData.DetailData = DtNewArrivalUpdateDataTypes.Deleted;
            }
        }

        private static void upDateDocumentMonitor(bool i_isSetEmphasis, CDtUIAgent i_agent, bool i_isFileOpen, List<string> setEmphasisItemPathList)
        {
            var loO_updateDocumentMonitorWindowDelegate = i_agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
            if (loO_updateDocumentMonitorWindowDelegate == null)
            {
                return;
            }

            // Setting the emphasis is reported as UnRead, clearing it by hand as Read, and
            // clearing it because the document was opened as ReadDocument.
            if (i_isSetEmphasis)
            {
                i_agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { setEmphasisItemPathList, false, DtNewArrivalUpdateDataTypes.UnRead });
            }
            else
            {
                if (i_isFileOpen == false)
                {
                    i_agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { setEmphasisItemPathList, false, DtNewArrivalUpdateDataTypes.Read });
                }
                else
                {
                    i_agent.BeginInvoke(loO_updateDocumentMonitorWindowDelegate, new object[] { setEmphasisItemPathList, false, DtNewArrivalUpdateDataTypes.ReadDocument });
                }
            }
        }

        private static string setEmphasis(IList<object> i_selectedItemList, bool i_isSetEmphasis, ref IList<CDtMonitorFileItem> o_setEmphasisItemList, ref Collection<CDtFileItemWrapper> o_setEmphasisItemWrapperCollection, ref List<string> o_setEmphasisItemPathList)
        {
            // folderPath is overwritten for each qualifying item, so the value returned belongs to
            // the last one, and all qualifying items are written under that one folder. The result
            // is empty when nothing qualified.
            string folderPath = string.Empty;
            foreach (object loIC_selectedItem in i_selectedItemList)
            {
                CDtFileItemWrapper loI_selectedFileItemWrapper = loIC_selectedItem as CDtFileItemWrapper;
                if (loI_selectedFileItemWrapper != null && loI_selectedFileItemWrapper.GetEmphasis() != i_isSetEmphasis)
                {
                    if (loI_selectedFileItemWrapper.IsThereforeItem)
                    {
                        // 『STANDARD』のファイル一覧上、文書で『T』を指しているはずなので、検索条件フォルダのパスを切り取る。
                        folderPath = CDtCommonDataUtility.GetCategorySearchConditionFullLocation(loI_selectedFileItemWrapper.Address);
                    }
                    else
                    {
                        folderPath = CDtBrowserPathUtility.GetFolderPath(loI_selectedFileItemWrapper.Address, false);
                    }

                    CDtMonitorFileItem lcO_monitorFileItem = CreateMonitorFileItemInstance(loI_selectedFileItemWrapper, i_isSetEmphasis);
                    if (lcO_monitorFileItem != null)
                    {
                        o_setEmphasisItemList.Add(lcO_monitorFileItem);
                        o_setEmphasisItemWrapperCollection.Add(loI_selectedFileItemWrapper);
                        o_setEmphasisItemPathList.Add(lcO_monitorFileItem.Location);
                    }
                }
            }
            return folderPath;
        }

        /// <summary>
        /// Every file in FileInfos is marked emphasized. A matching SubFolderFileInfos entry (by
        /// location, ignoring case) is refreshed from it instead of the file refreshing itself.
        /// </summary>
        private static void directoryItemUpdate(CDtTreeItemViewModel i_directoryItem)
        {
            foreach (var loIC_fileItemWrapper in i_directoryItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;
                if (loI_fileItemWrapper != null)
                {
                    var isEmphasis = false;
                    foreach (var item in i_directoryItem.CacheItems.SubFolderFileInfos)
                    {
                        var fileWrapper = item as CDtFileItemWrapper;
                        if (fileWrapper != null)
                        {
                            if (fileWrapper.EqualsLocation(loI_fileItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                            {
                                loI_fileItemWrapper.SetEmphasis(true);
                                fileWrapper.UpdateData(loI_fileItemWrapper);
                                isEmphasis = true;
                                break;
                            }
                        }
                    }
                    if (isEmphasis == false)
                    {
                        loI_fileItemWrapper.SetEmphasis(true);
                        loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                    }
                }
            }
        }

        /// <summary>
        /// A new result is built each time, so anything set earlier on the caller's result, such as
        /// DetailData, is replaced.
        /// </summary>
        private static CDtResultData setResultData(DtResultType i_resultType, DtResultErrorType i_resultErrorType, CDtMessageData i_essageData)
        {
            var returnValue = new CDtResultData
            {
                Result = i_resultType,
                ErrorType = i_resultErrorType,
                ErrorMessageData = i_essageData
            };
            return returnValue;
        }


        private static void updataMonitorFile(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem, CDtResultData o_resultData, IDtMonitorTargetViewItem io_monitorTargetViewItem)
        {
            try
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorFilesHandler:GetUnEmphasisFiles {0} at {1}", io_monitorTargetViewItem.MonitorTargetLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("updataMonitorFile")));
                IList<CDtMonitorFileItem> loR_setEmphasisFileItems = CDtMoniFilesManager.Instance.GetUnEmphasisFiles(io_monitorTargetViewItem.MonitorTargetLocation);
                foreach (IDtViewItemInfo loIC_fileItemWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
                {
                    CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;

                    if (loI_fileItemWrapper != null)
                    {
                        // 監視対象ファイルかどうかをチェックする。
                        bool isEmphasis = true;
                        // The same rule as in updateUnEmphasisFile applies: a case-sensitive
                        // FileName match clears the highlight, and an empty FileName never
                        // matches.
                        foreach (CDtMonitorFileItem lwoC_setEmphasisFileItem in loR_setEmphasisFileItems)
                        {
                            if (string.IsNullOrEmpty(lwoC_setEmphasisFileItem.FileName) == false && lwoC_setEmphasisFileItem.FileName.Equals(loI_fileItemWrapper.FileLeafName))
                            {
                                isEmphasis = false;
                                break;
                            }
                        }

                        loI_fileItemWrapper.SetEmphasis(isEmphasis);
                        loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                    }
                }
            }
            catch (CDtInvalidMonitorPathException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsRead));
                o_resultData.DetailData = "MG_FLV_0123";
                //常時更新づく影響を防ぐ為に
                updateAllFoldersWithAllClear(i_logicViewModel, i_navigationPaneDirectoryItem);
            }
            catch (CDtXmlLoadFailedException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                var returnCode = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0:D3}", loX_ex._ReturnCode);
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0123", CDtBrowserErrorCodeManager.Instance.GetProperty(returnCode, (int)DtFileCheckErrorType.FileIsRead));
                o_resultData.DetailData = "MG_FLV_0123";
                //常時更新づく影響を防ぐ為に
                updateAllFoldersWithAllClear(i_logicViewModel, i_navigationPaneDirectoryItem);
            }
            catch (CDtNotEntryPathException)
            {
                // 監視対象ファイルに存在しないため、強調表示させる
                foreach (IDtViewItemInfo loIC_fileItemWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
                {
                    CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;
                    if (loI_fileItemWrapper != null)
                    {
                        loI_fileItemWrapper.SetEmphasis(true);
                        loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                    }
                }
            }
            catch (ArgumentException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(loX_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("071", (int)DtFileCheckErrorType.FolderPathIsMissing));
                o_resultData.DetailData = "MG_FLV_0019";
            }
            catch (CDtMonitorTargetException loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                io_monitorTargetViewItem.MonitorTargetType = DtMonitorTargetType.None;
                UpdateDirectoryItemMonitoringFolderIcon(i_navigationPaneDirectoryItem, io_monitorTargetViewItem, DtMonitorTargetType.None);
            }
        }

        /// <summary>
        /// The cached monitor files are cleared and the window is refreshed. Then every file in the
        /// folder is set to emphasized, so files whose state could not be read show as new.
        /// </summary>
        private static void updateAllFoldersWithAllClear(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_parentDirectoryItem)
        {
            CDtMoniFilesManager.Instance.Clear();
            NewArrivalUpdate(i_logicViewModel.Agent);
            foreach (IDtViewItemInfo loIC_fileItemWrapper in i_parentDirectoryItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper loI_fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;
                if (loI_fileItemWrapper != null)
                {
                    loI_fileItemWrapper.SetEmphasis(true);
                    loI_fileItemWrapper.UpdateData(loI_fileItemWrapper);
                }
            }
        }
        #endregion

        #region "文書ファイルの自動実行状態更新"

        /// <summary>
        /// 選択したフォルダ上の自動実行状態ファイルを更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_targetFolderAddress">ターゲットフォルダのアドレス(wdt形式)</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateAutoExecutionStatusOfFilesInFolder(CDtLogicViewModel i_logicViewModel, string i_targetFolderAddress)
        {
            CDtResultData loO_resultData = new CDtResultData();

            if (i_logicViewModel == null || i_targetFolderAddress == null)
            {
                return loO_resultData;
            }

            var selectedCabinetTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if (selectedCabinetTreeItem == null || selectedCabinetTreeItem.ViewItem == null)
            {
                return loO_resultData;
            }

            var selectedFolder = selectedCabinetTreeItem.ViewItem as IDtAutoExecutionTargetViewItem;

            if (selectedFolder == null)
            {
                return loO_resultData;
            }

            // Only the selected folder is refreshed, matched against its auto-execution location
            // without case.
            if (i_targetFolderAddress.Equals(selectedFolder.AutoExecutionFolderLocation, StringComparison.OrdinalIgnoreCase))
            {
                loO_resultData = UpdateAutoExecutionStatusOfFilesInFolder(i_logicViewModel, selectedCabinetTreeItem);
            }

            return loO_resultData;
        }

        /// <summary>
        /// Folderビュー内の文書ファイルの自動実行状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelのインスタンス</param>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションエリアのフォルダアイテム</param>
        /// <returns>フォルダ状態の設定が成功しかを判断する、false―成功、true―失敗です</returns>
        public static CDtResultData UpdateAutoExecutionStatusOfFilesInFolder(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_navigationPaneDirectoryItem)
        {
            if (i_navigationPaneDirectoryItem == null)
            {
                i_navigationPaneDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationPaneDirectoryItem, "i_navigationPaneDirectoryItem");
            }

            CDtResultData loO_resultData = new CDtResultData();
            if (i_navigationPaneDirectoryItem.ViewItem is IDtAutoExecutionTargetViewItem == false || i_navigationPaneDirectoryItem.LogicalRootNode == null)
            {
                return loO_resultData;
            }

            if (i_logicViewModel == null)
            {
                loO_resultData.Result = DtResultType.Error;
                loO_resultData.ErrorType = DtResultErrorType.Error;
                loO_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                loO_resultData.DetailData = "MG_FLV_0019";
                return loO_resultData;
            }

            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
            {
                return loO_resultData;
            }


            var loC_selectedFolder = (IDtAutoExecutionTargetViewItem)i_navigationPaneDirectoryItem.ViewItem;

            try
            {
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", loC_selectedFolder.AutoExecutionFolderLocation, ("CDtMonitorTargetCommon." + CIwLogger.GetMethodName("UpdateAutoExecutionStatusOfFilesInFolder")));
                if (loC_selectedFolder.IsAutoExecutionFolder == false)
                {
                    return loO_resultData;
                }
            }
            catch (Exception loX_ex)
            {
                CDtDefines.Logger.LogErrorException(loX_ex);
                // The type test is exact, so only OutOfMemoryException itself is rethrown. Derived
                // types and every other exception are logged and swallowed, and execution
                // continues to updataAutoExecutionFilesInFolder even if reading
                // IsAutoExecutionFolder failed.
                if (loX_ex.GetType() == typeof(OutOfMemoryException))
                {
                    throw;
                }
            }
 
            updataAutoExecutionFilesInFolder(i_navigationPaneDirectoryItem, loC_selectedFolder);

            return loO_resultData;

        }

        /// <summary>
        /// Folderビュー内の文書ファイルの自動実行状態を更新する
        /// </summary>
        /// <param name="i_navigationPaneDirectoryItem">ナビゲーションエリアのフォルダアイテム</param>
        /// <param name="io_AutoExecutionTargetViewItem">対象フォルダアイテムViewアイテム</param>
        private static void updataAutoExecutionFilesInFolder(CDtTreeItemViewModel i_navigationPaneDirectoryItem, IDtAutoExecutionTargetViewItem io_AutoExecutionTargetViewItem)
        {
            IList<CDtAutoExecutionFileItem> autoExecutionFileList = CDtAutoExecutionFilesManager.Instance.GetAllFiles(io_AutoExecutionTargetViewItem.AutoExecutionFolderLocation);
            
            // With an empty list, the method returns before the loop. Existing AutoExecutionStatus
            // values and tooltips on the wrappers are left as they are. Only when the service
            // reports at least one file are unmatched wrappers reset to None.
            if (autoExecutionFileList.Count <= 0)
            {
                return;
            }

            foreach (IDtViewItemInfo loIC_fileItemWrapper in i_navigationPaneDirectoryItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper fileItemWrapper = loIC_fileItemWrapper as CDtFileItemWrapper;
                if (fileItemWrapper != null)
                {
                    // The try sits inside the loop so that one failing entry, such as a null
                    // Location, is logged and skipped while the remaining files are still updated.
                    try
                    {
                        // Auto-execution entries are matched by full Location, ignoring case. This
                        // differs from the emphasis code, which compares only FileName and is
                        // case-sensitive.
                        var autoExecutionFile = autoExecutionFileList.FirstOrDefault(fileItem => fileItem.Location.Equals(fileItemWrapper.Location, StringComparison.OrdinalIgnoreCase));

                        //DtAutoExecutionItemStatusの取得
                        if (autoExecutionFile != null)
                        {
                            var targetResultAutoExecutionItemStatus = CDtAutoExecutionConverter.ConvertToDtAutoExecutionItemStatus(autoExecutionFile.AutoExecutionTaskStatus);
                            fileItemWrapper.AutoExecutionStatus = targetResultAutoExecutionItemStatus;
                            
                            // The tooltip is filled only for Failed with a non-empty Detail. Every
                            // other outcome writes an empty string, so a message from an earlier
                            // failure does not stay on the file.
                            if (DtAutoExecutionItemStatus.FileError.Equals(targetResultAutoExecutionItemStatus) 
                                && string.IsNullOrEmpty(autoExecutionFile.ExecutionResult?.Detail) == false)
                            {
                                fileItemWrapper.AutoExecutionStatusToolTipText = autoExecutionFile.ExecutionResult.Detail;
                            }
                            else
                            {
                                fileItemWrapper.AutoExecutionStatusToolTipText = string.Empty;
                            }
                        }
                        else
                        {
                            fileItemWrapper.AutoExecutionStatus = DtAutoExecutionItemStatus.FileNotExecuted;
                            fileItemWrapper.AutoExecutionStatusToolTipText = string.Empty;
                        }
                    }
                    catch (Exception loX_ex)
                    {
                        CDtDefines.Logger.LogErrorException(loX_ex);
                        // The same exact-type rule applies. Only OutOfMemoryException ends the
                        // loop, and anything else moves on to the next file.
                        if (loX_ex.GetType() == typeof(OutOfMemoryException))
                        {
                            throw;
                        }
                    }
                }
            }

        }
        #endregion

    }
}
