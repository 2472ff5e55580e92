/*
 * Applies one change to the monitored-folder list (add, modify or remove a folder or category
 * search item) and then pushes the outcome into the browser views. A caller builds the executor
 * with paths, setting type and trigger type, then calls Execute, which dispatches to
 * addMonitorTarget, modMonitorTarget or removeMonitorTarget and always ends with updateView. The
 * shared state is FolderMonitorResultList: the CDtMoniTargetHandlerManager singleton appends
 * CDtUpdateTargetData records to it during each change, and updateView reads them to refresh the
 * tree, search list, document monitor and unread column. Adding a SeitonFax-configured folder may
 * follow a chain of ChangedPath redirects, asking the user at each hop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ファイラーキャビネットモニタ設定実行クラス
    /// </summary>
    public class CDtFolderMonitorExecutor
    {
        #region Property
        /// <summary>
        /// Result Data
        /// </summary>
        public CDtResultData ResultData { get; private set; }

        /// <summary>
        /// [AddMonitorTarget]Argument LibraryRootPath
        /// </summary>
        public string ArgumentAddLibraryRootPath { get; private set; }
        /// <summary>
        /// [AddMonitorTarget]Argument CabinetPath
        /// </summary>
        public string ArgumentAddCabinetPath { get; private set; }
        /// <summary>
        /// [AddMonitorTarget]Argument TargetItem
        /// </summary>
        public IDtViewItemInfo ArgumentAddTargetItem { get; private set; }
        /// <summary>
        /// [AddMonitorTarget]Argument TargetItem Cast
        /// </summary>
        public IDtMonitorTargetViewItem AddTargetItem { get; private set; }

        /// <summary>
        /// [RemoveMonitorTarget]Argument Libran
        /// </summary>
        public string ArgumentRemoveLibraryRootPath { get; private set; }
        /// <summary>
        /// [RemoveMonitorTarget]Argument CabinetPath
        /// </summary>
        public string ArgumentRemoveCabinetPath { get; private set; }
        /// <summary>
        /// [RemoveMonitorTarget]Argument TargetItem
        /// </summary>
        public IDtViewItemInfo ArgumentRemoveTargetItem { get; private set; }
        /// <summary>
        /// [RemoveMonitorTarget]Argument TargetItem Cast
        /// </summary>
        public IDtMonitorTargetViewItem RemoveTargetItem { get; private set; }

        /// <summary>
        /// [SameType]Setting Type
        /// </summary>
        public DtFolderMonitorExecutorSettingType SettingType { get; private set; }
        /// <summary>
        /// [SameType]Trigger Type
        /// </summary>
        public DtFolderMonitorExecutorTriggerType TriggerType { get; private set; }
        /// <summary>
        /// [SameType]Logic ViewModel
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; private set; }
        /// <summary>
        /// [SameType]Execute Agent
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; private set; }
        /// <summary>
        /// Owner Window
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo { get; private set; }

        /// <summary>
        /// [ResultList]FolderMonitor Result List
        /// </summary>
        /// <remarks>ここには、モニタリング対象が重複したり監視対象フォルダー判定に引っかかったものが格納される。</remarks>
        public IList<CDtUpdateTargetData> FolderMonitorResultList { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// 空のコンストラクタです。
        /// </summary>
        public CDtFolderMonitorExecutor()
        {
        }

        /// <summary>
        /// Add or Remove を指定するコンストラクタです。（Dialog用）
        /// </summary>
        /// <param name="i_libraryRootPath">対象ライブラリ情報のアドレス</param>
        /// <param name="i_cabinetPath">対象キャビネットデータのアドレス</param>
        /// <param name="i_targetItem">対象アイテム情報のアドレス</param>
        /// <param name="i_settingType">設定タイプ</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_ownerWindow">Owner Window Info</param>
        public CDtFolderMonitorExecutor(String i_libraryRootPath, String i_cabinetPath, IDtViewItemInfo i_targetItem, DtFolderMonitorExecutorSettingType i_settingType, DtFolderMonitorExecutorTriggerType i_triggerType, CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, CDtBrowserDialogOwnerWindowInfo i_ownerWindow)
            : this(
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Add) ? i_libraryRootPath : null),
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Add) ? i_cabinetPath : null),
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Add) ? i_targetItem : null),
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Remove) ? i_libraryRootPath : null),
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Remove) ? i_cabinetPath : null),
            (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Remove) ? i_targetItem : null),
            i_settingType,
            i_triggerType,
            i_logicViewModel,
            i_executeAgent,
            i_ownerWindow)
        {
        }

        /// <summary>
        /// Add or Remove を指定するコンストラクタです。（CommandLine用）
        /// </summary>
        /// <param name="i_addLibraryRootPath">Add対象ライブラリ情報のアドレス</param>
        /// <param name="i_addCabinetPath">Add対象キャビネットデータのアドレス</param>
        /// <param name="i_addTargetItem">Add対象アイテム情報のアドレス</param>
        /// <param name="i_removeLibraryRootPath">Remove対象ライブラリ情報のアドレス</param>
        /// <param name="i_removeCabinetPath">Remove対象キャビネットデータのアドレス</param>
        /// <param name="i_removeTargetItem">Remove対象アイテム情報のアドレス</param>
        /// <param name="i_settingType">設定タイプ</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_ownerWindowInfo">Owner Window Info</param>
        public CDtFolderMonitorExecutor(String i_addLibraryRootPath, String i_addCabinetPath, IDtViewItemInfo i_addTargetItem, String i_removeLibraryRootPath, String i_removeCabinetPath, IDtViewItemInfo i_removeTargetItem, DtFolderMonitorExecutorSettingType i_settingType, DtFolderMonitorExecutorTriggerType i_triggerType, CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // The add-side and remove-side arguments are kept apart so that a Mod run can carry
            // both the new target (add side) and the old one (remove side); Add uses only the add
            // side and Remove only the remove side.
            this.ArgumentAddLibraryRootPath = i_addLibraryRootPath;
            this.ArgumentAddCabinetPath = i_addCabinetPath;
            this.ArgumentAddTargetItem = i_addTargetItem;
            // The `as` cast yields null when the item does not implement IDtMonitorTargetViewItem;
            // addMonitorTarget and createAddMonitorTarget read MonitorTargetLocation from this
            // property, so a null here surfaces later as an exception caught into a Failure
            // result.
            this.AddTargetItem = i_addTargetItem as IDtMonitorTargetViewItem;

            // With the dialog overload, a Mod setting type matches neither the Add nor the Remove
            // test, so all six path and item slots arrive null; only this eleven-argument overload
            // can fill both sides for a Mod run.
            this.ArgumentRemoveLibraryRootPath = i_removeLibraryRootPath;
            this.ArgumentRemoveCabinetPath = i_removeCabinetPath;
            this.ArgumentRemoveTargetItem = i_removeTargetItem;
            this.RemoveTargetItem = i_removeTargetItem as IDtMonitorTargetViewItem;

            this.SettingType = i_settingType;
            this.TriggerType = i_triggerType;
            this.LogicViewModel = i_logicViewModel;
            this.ExecuteAgent = i_executeAgent;
            this.OwnerWindowInfo = i_ownerWindowInfo;

            // The list is created only in this constructor; the parameterless constructor leaves
            // it null, in which case updateView rejects the call and returns null.
            this.FolderMonitorResultList = new List<CDtUpdateTargetData>();
        }
        #endregion

        #region Public Method
        /// <summary>
        /// ファイラーモニタリング設定を実行します。
        /// </summary>
        public void Execute()
        {
            // ResultData is replaced before the try so that the catch blocks and the final log
            // line always have an object to write into, even when the dispatch below throws before
            // assigning.
            this.ResultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                try
                {
                    // Executeの大本の処理
                    if (this.SettingType.Equals(DtFolderMonitorExecutorSettingType.Add))
                    {
                        // Each helper returns its own CDtResultData, which replaces the one
                        // created above; if SettingType is none of Add, Mod or Remove, the fresh
                        // default result is kept and only the view refresh runs.
                        this.ResultData = this.addMonitorTarget();
                    }
                    else if (this.SettingType.Equals(DtFolderMonitorExecutorSettingType.Mod))
                    {
                        // A Mod run builds the new target first, removes the old one, then inserts
                        // the new one at the old position.
                        this.ResultData = this.modMonitorTarget();
                    }
                    else if (this.SettingType.Equals(DtFolderMonitorExecutorSettingType.Remove))
                    {
                        // Only the remove-side arguments are read on this path.
                        this.ResultData = this.removeMonitorTarget();
                    }
                }
                finally
                {
                    // Viewの更新
                    CDtResultData updateViewResultData = updateView(this.LogicViewModel, this.ExecuteAgent, this.TriggerType, this.FolderMonitorResultList);
                    // updateView runs in a finally, so the views are refreshed from whatever
                    // records FolderMonitorResultList holds even when the change threw part way.
                    // Only the first message it reports is copied into ResultData; any others are
                    // dropped. An exception from updateView itself falls to the catch blocks
                    // below.
                    if (updateViewResultData != null && updateViewResultData.MessageInformationList != null && updateViewResultData.MessageInformationList.Count > 0)
                    {
                        // 警告があったらResultDataに格納する
                        this.ResultData.AddMessageInformationList(updateViewResultData.MessageInformationList[0]);
                    }
                }
            }
            catch (System.Net.WebException webException)
            {
                // SetErrorMessageCaseWebExcetion fills the shared ResultData from the web
                // exception; Result is not set separately here.
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, this.ResultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other exception, including one from updateView, becomes Failure with error
                // code property "001".
                this.ResultData.Result = DtResultType.Failure;
                this.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Logged in every case, so the exit line always shows the final Result.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Result = {0}", this.ResultData.Result);
            }
        }

        /// <summary>
        /// CDtMonitorTargetHandler.csからコピー
        /// moniTargetTypeからviewItemInfoTypeを取得
        /// </summary>
        /// <param name="i_type"></param>
        /// <returns></returns>
        public static DtViewItemInfoType ConvertDtViewItemInfoType(DtMonitorTargetType i_type)
        {
            // The zero-initialised value is always overwritten by one of the branches below.
            DtViewItemInfoType viewItemType = new DtViewItemInfoType();
            if (i_type.Equals(DtMonitorTargetType.None))
            {
                viewItemType = DtViewItemInfoType.Folder;
            }
            else if (i_type.Equals(DtMonitorTargetType.Normal))
            {
                viewItemType = DtViewItemInfoType.CategoryTargetFile;
            }
            else if (i_type.Equals(DtMonitorTargetType.SeitonFax))
            {
                viewItemType = DtViewItemInfoType.CategoryTargetFile;
            }
            else if (i_type.Equals(DtMonitorTargetType.Sprocket))
            {
                viewItemType = DtViewItemInfoType.CategoryTargetFile;
            }
            else if (i_type.Equals(DtMonitorTargetType.Scas))
            {
                viewItemType = DtViewItemInfoType.CategoryTargetFile;
            }
            else if (i_type.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition))
            {
                viewItemType = DtViewItemInfoType.CategoryGlobalSearchItem;
            }
            else if (i_type.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
            {
                viewItemType = DtViewItemInfoType.CategoryLocalSearchItem;
            }
            else
            {
                // Every search-condition type maps to its own item type, and Normal, SeitonFax,
                // Sprocket and Scas all map to CategoryTargetFile. Any value without a branch,
                // SeitonFaxWithoutFolderRule included, is logged and mapped to Folder, the same
                // result as None.
                CDtDefines.Logger.LogError("convertDtMonitorTargetDialogDataType() Error");
                viewItemType = DtViewItemInfoType.Folder;
            }

            return viewItemType;
        }
        #endregion

        #region Static Public Method
        /// <summary>
        /// CDtMonitorTargetHandler.csからコピー
        /// DtMonitorTargetTypeからDtMonitorTargetDialogDataTypeを取得
        /// </summary>
        /// <param name="i_type">ファイラーキャビネットモニタ対象種別</param>
        /// <returns></returns>
        public static DtMonitorTargetDialogDataType ConvertDtMonitorTargetDialogDataType(DtMonitorTargetType i_type)
        {
            // A one-to-one mapping onto the dialog enum; each named member maps to the member of
            // the same name, and any unlisted value is logged and becomes None.
            DtMonitorTargetDialogDataType dialogDataType = new DtMonitorTargetDialogDataType();
            if (i_type.Equals(DtMonitorTargetType.None))
            {
                dialogDataType = DtMonitorTargetDialogDataType.None;
            }
            else if (i_type.Equals(DtMonitorTargetType.Normal))
            {
                dialogDataType = DtMonitorTargetDialogDataType.Normal;
            }
            else if (i_type.Equals(DtMonitorTargetType.SeitonFax))
            {
                dialogDataType = DtMonitorTargetDialogDataType.SeitonFax;
            }
            else if (i_type.Equals(DtMonitorTargetType.SeitonFaxWithoutFolderRule))
            {
                dialogDataType = DtMonitorTargetDialogDataType.SeitonFaxWithoutFolderRule;
            }
            else if (i_type.Equals(DtMonitorTargetType.Sprocket))
            {
                dialogDataType = DtMonitorTargetDialogDataType.Sprocket;
            }
            else if (i_type.Equals(DtMonitorTargetType.Scas))
            {
                dialogDataType = DtMonitorTargetDialogDataType.Scas;
            }
            else if (i_type.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition))
            {
                dialogDataType = DtMonitorTargetDialogDataType.CategoryGlobalSearchCondition;
            }
            else if (i_type.Equals(DtMonitorTargetType.CategoryLocalSearchCondition))
            {
                dialogDataType = DtMonitorTargetDialogDataType.CategoryLocalSearchCondition;
            }
            else
            {
                CDtDefines.Logger.LogError("convertDtMonitorTargetDialogDataType() Error");
                dialogDataType = DtMonitorTargetDialogDataType.None;
            }
            
            return dialogDataType;
        }
        
        /// <summary>
        /// CDtMonitorTargetHandler.csからコピー
        /// DtMonitorTargetDialogDataTypeからDtMonitorTargetTypeを取得
        /// </summary>
        /// <param name="i_type">ファイラーキャビネットモニタ対象種別</param>
        /// <returns></returns>
        public static DtMonitorTargetType ConvertDtMonitorTargetType(DtMonitorTargetDialogDataType i_type)
        {
            // Inverse of ConvertDtMonitorTargetDialogDataType: same names map to each other, and
            // an unlisted value is logged and becomes None, so a round trip returns the original
            // for every listed member.
            DtMonitorTargetType monitorTargetType = new DtMonitorTargetType();
            if (i_type.Equals(DtMonitorTargetDialogDataType.None))
            {
                monitorTargetType = DtMonitorTargetType.None;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.Normal))
            {
                monitorTargetType = DtMonitorTargetType.Normal;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.SeitonFax))
            {
                monitorTargetType = DtMonitorTargetType.SeitonFax;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.SeitonFaxWithoutFolderRule))
            {
                monitorTargetType = DtMonitorTargetType.SeitonFaxWithoutFolderRule;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.Sprocket))
            {
                monitorTargetType = DtMonitorTargetType.Sprocket;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.Scas))
            {
                monitorTargetType = DtMonitorTargetType.Scas;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.CategoryGlobalSearchCondition))
            {
                monitorTargetType = DtMonitorTargetType.CategoryGlobalSearchCondition;
            }
            else if (i_type.Equals(DtMonitorTargetDialogDataType.CategoryLocalSearchCondition))
            {
                monitorTargetType = DtMonitorTargetType.CategoryLocalSearchCondition;
            }
            else
            {
                CDtDefines.Logger.LogError("convertDtMonitorTargetDialogDataType() Error");
                monitorTargetType = DtMonitorTargetType.None;
            }

            return monitorTargetType;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// モニタ設定の追加を実行します。
        /// </summary>
        /// <returns>実行結果</returns>
        private CDtResultData addMonitorTarget()
        {
            CDtResultData returnResultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("addMonitorTarget"));
                // ファイラーキャビネットモニタ設定対象オブジェクトを作る(IDtLocationDataに対してはイメージしていないけど)
                CDtMonitorTarget addMonitorTarget;
                // Building and validating the target may show message boxes and connect to the
                // root; a Failure here means the list was not touched, so the method returns
                // without calling AddMonitorTarget.
                returnResultData = createAddMonitorTarget(out addMonitorTarget);
                if (returnResultData.Result.Equals(DtResultType.Failure))
                {
                    // 精査の結果Faulireであれば、エラー
                    return returnResultData;
                }

                // ファイラーキャビネットモニタ設定対象オブジェクトをセット
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:AddMonitorTarget {0} at {1}", this.AddTargetItem.MonitorTargetLocation, this.GetType().Name + "." + CIwLogger.GetMethodName("addMonitorTarget"));
                // The manager appends one CDtUpdateTargetData per affected folder to
                // FolderMonitorResultList; updateView later reads these to repaint the views. A
                // target over the allowed count surfaces as CDtOutOfMaximumTargetException.
                CDtMoniTargetHandlerManager.Instance.AddMonitorTarget(addMonitorTarget, this.FolderMonitorResultList);
            }
            catch (CDtOutOfMaximumTargetException maxExceptione)
            {
                CDtDefines.Logger.LogErrorException(maxExceptione);
                // 上限超過ダイアログ用エラー
                // ファイラーキャビネットモニタ設定対象種別毎の処理
                string messageID = "MG_NTF_0002";

                // Normal targets get the folder-limit message ID and every other type gets the
                // alternate one, chosen from the exception's ErrorType rather than from the target
                // built here.
                if (!maxExceptione.ErrorType.Equals(DtMonitorTargetType.Normal))
                {
                    // フォルダー以外のタイプだった時のメッセージIDを返す
                    messageID = "MG_NTF_0015";
                }

                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorType = DtResultErrorType.Error;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(maxExceptione, messageID, CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (CDtMonitorXmlLoadException monitorXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(monitorXmlLoadException);
                returnResultData.Result = DtResultType.Failure;

                // The exception's return code is padded to three digits to form the error code
                // key, e.g. 7 gives "007"; a code with more digits is not truncated (1234 stays
                // "1234").
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", monitorXmlLoadException._ReturnCode);
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorXmlLoadException, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException monitorTargetSettingException)
            {
                CDtDefines.Logger.LogErrorException(monitorTargetSettingException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorTargetSettingException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (ArgumentException argumentException)
            {
                // ArgumentException also catches the ArgumentExceptions thrown by
                // createAddMonitorTarget's callees that escape it; they are mapped to error code
                // "031".
                CDtDefines.Logger.LogErrorException(argumentException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (System.IO.IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (System.Net.WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, returnResultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("addMonitorTarget"), "Result = {0}", returnResultData.Result);
            }

            return returnResultData;
        }

        /// <summary>
        /// モニタ対象を生成し、精査した上でoutに渡します。（モニタ対象を更新するメソッドとモニタ対象を削除するメソッドの中で使われています。）
        /// </summary>
        /// <remarks>Warningは生じません</remarks>
        /// <param name="o_addMonitorTarget">出力結果out</param>
        /// <returns>モニタ対象生成の実行結果</returns>
        private CDtResultData createAddMonitorTarget(out CDtMonitorTarget o_addMonitorTarget)
        {
            // Every early return below leaves its own Result set; the finally block then runs
            // CanAddMonitorTarget on any non-null target and may still turn the outcome into a
            // failure.
            CDtResultData returnResultData = new CDtResultData();

            // One message-box context is shared by the protocol handler lookup and every prompt in
            // the ChangedPath chain, so all dialogs use the same owner window.
            CDtFolderMonitorExecutorMessageBoxData messageBoxData = new CDtFolderMonitorExecutorMessageBoxData(
                this.LogicViewModel, this.OwnerWindowInfo);

            // The out parameter is cleared first so that every exit, including an exception before
            // any branch, hands the caller null unless a branch assigns a target.
            o_addMonitorTarget = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createAddMonitorTarget"));
                
                // プロトコルハンドラとキャビネットデータをゲット
                CDtGetProtocolHandlerResultData protocolHandlerResultData = s_getProtocolHandlerDelegate(this.ArgumentAddLibraryRootPath, this.ArgumentAddCabinetPath, messageBoxData);
                // s_getProtocolHandlerDelegate is a static delegate bound to getProtocolHandler;
                // the same delegate is passed to CheckChangedPath so that each redirect hop
                // resolves its own library and cabinet the same way.
                IDtProtocolHandler cabinetProtocolHandler = protocolHandlerResultData.ProtocolHandler;
                CDtCabinetCapability cabinetCapability = protocolHandlerResultData.CabinetCapability;
                returnResultData = protocolHandlerResultData.ResultData;

                DtResultType protocolHandlerGetResult = returnResultData.Result;
                // On failure the handler's ResultData, with its error message, is returned as is.
                if (protocolHandlerGetResult.Equals(DtResultType.Failure))
                {
                    // プロトコルハンドラ取得失敗
                    o_addMonitorTarget = null;
                    return returnResultData;
                }

                // ファイラーキャビネットモニタ対象の検証
                returnResultData = CheckMonitorTargetFolder(cabinetProtocolHandler, cabinetCapability, this.ArgumentAddTargetItem, this.SettingType, true);
                // Validation runs with isMonitorSettingFolderCheck true, so a folder already set
                // as a monitor target is rejected here before any target is built.
                DtResultType resultType = returnResultData.Result;
                if (resultType.Equals(DtResultType.Failure))
                {
                    // 検証エラー
                    o_addMonitorTarget = null;
                    return returnResultData;
                }

                // キャビネットが新表示キャビネットかどうか
                if (CDtCommonDataUtility.IsThererfore(this.ArgumentAddLibraryRootPath))
                {
                    // 新表示キャビネットだった場合

                    // モニターターゲットタイプを取得するために、分類検索アイテムタイプを取得
                    DtViewItemInfoType categorySearchItemType = CDtCommonDataUtility.GetCategorySearchItemType((this.ArgumentAddTargetItem as CDtCategorySearchItemWrapper).MonitorTargetLocation);

                    // For libraries the IsThererfore test accepts, the item is treated as a
                    // category search item: the add-side item is cast to
                    // CDtCategorySearchItemWrapper and its location's search item type chooses
                    // between the global and local search-condition target types. A non-wrapper
                    // item makes the cast null and ends in the catch below.
                    DtMonitorTargetType newMonitorTargetType = DtMonitorTargetType.None;
                    if (categorySearchItemType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                    {
                        newMonitorTargetType = DtMonitorTargetType.CategoryGlobalSearchCondition;
                    }
                    else if (categorySearchItemType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
                    {
                        newMonitorTargetType = DtMonitorTargetType.CategoryLocalSearchCondition;
                    }
                    else
                    {
                        // 未知の入力
                        returnResultData.Result = DtResultType.Failure;
                        // Any item type other than global or local search fails with error code
                        // "311" and no target.
                        returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("311"));
                        o_addMonitorTarget = null;
                        return returnResultData;
                    }

                    // Search-item targets get no SeitonFax handling; the method returns here with
                    // a plain target of the chosen type.
                    CDtMonitorTarget newSearchItemTarget = new CDtMonitorTarget(this.ArgumentAddLibraryRootPath, this.AddTargetItem.MonitorTargetLocation, newMonitorTargetType);

                    // Outの値へセット
                    o_addMonitorTarget = newSearchItemTarget;
                    returnResultData.Result = DtResultType.Success;
                    return returnResultData;
                }

                // This plain Normal target is the fallback used whenever SeitonFax handling is
                // declined or fails further down.
                CDtMonitorTarget monitorTarget = new CDtMonitorTarget(this.ArgumentAddLibraryRootPath, this.AddTargetItem.MonitorTargetLocation, DtMonitorTargetType.Normal);

                // 聖王FAX設定ファイル？
                CDtSeitonConfigData seitonConfigData = CheckSeitonFaxConfigFile(cabinetProtocolHandler, cabinetCapability, this.AddTargetItem.MonitorTargetLocation);
                // Null means no config file was found or it could not be read; either way the
                // folder is monitored as a plain Normal target.
                if (seitonConfigData == null)
                {
                    // 聖王FAXの設定ファイルではない
                    o_addMonitorTarget = monitorTarget;
                    returnResultData.Result = DtResultType.Success;
                    return returnResultData;
                }

                // 作成先パス精査
                DtResultType messageDataResultType = checkCreatePath(this.AddTargetItem.MonitorTargetLocation, seitonConfigData).Result;
                // checkCreatePath fails unless the config's CreatePath, after library path
                // conversion, names this same folder.
                if (messageDataResultType.Equals(DtResultType.Failure))
                {
                    // 作成先パス精査結果がFailureならば、
                    // 作成先パスが無い旨メッセージ表示（Noならば通常のファイルタイム監視になるが、精査してもFailureの可能性はある）
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0013", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty("061"));

                    // On a mismatch the user is asked; answering No keeps plain Normal monitoring,
                    // while Yes (the default) carries on with the SeitonFax setup below despite
                    // the mismatch.
                    if (messageBoxData.Show(messageData, DtMessageResult.Yes).MessageResult.Equals(DtMessageResult.No))
                    {
                        o_addMonitorTarget = monitorTarget;
                        returnResultData.Result = DtResultType.Success;
                        return returnResultData;
                    }
                }
                
                // With no ChangedPath the config applies to this folder itself, and the target is
                // built from its own monitor list and type.
                if (seitonConfigData.ChangedPath == null)
                {
                    // 聖王FAX設定ファイル有り
                    // 監視対象フォルダー
                    ArrayList monitorTargetList = seitonConfigData.CreateMonitorTargetList(this.AddTargetItem.MonitorTargetLocation);
                    if (monitorTargetList == null)
                    {
                        // A null list from the config is treated as an argument error and, through
                        // the catch below, as a Failure with code "091".
                        throw new ArgumentException("monitorTargetList is null.");
                    }

                    // Outの値へセット
                    o_addMonitorTarget = new CDtMonitorTarget(this.ArgumentAddLibraryRootPath, this.AddTargetItem.MonitorTargetLocation, seitonConfigData.MonitorTargetType, monitorTargetList, seitonConfigData);
                    // The SeitonFax target carries the config data, its monitor target type and
                    // its monitor list.
                    returnResultData.Result = DtResultType.Success;
                    return returnResultData;
                }
                
                // 聖王FAX設定ファイルの変更先パスが有効か
                CDtMessageData changedPathMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0016", seitonConfigData.ChangedPath,
                        CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                
                // The config points elsewhere; the user chooses between following the redirect
                // (Yes, the default) and plain Normal monitoring of this folder (No).
                if (messageBoxData.Show(changedPathMessageData, DtMessageResult.Yes).MessageResult.Equals(DtMessageResult.No))
                {
                    o_addMonitorTarget = monitorTarget;
                    returnResultData.Result = DtResultType.Success;
                    return returnResultData;
                }

                // 聖王FAX設定ファイルの変更先
                List<string> loopCountList = new List<string>();
                // The history list is seeded with the first redirect and shared with
                // CheckChangedPath, which appends each further hop; its length bounds the
                // recursion and its last entry names the hop that failed.
                loopCountList.Add(seitonConfigData.ChangedPath);

                // 判定
                CDtMonitorTarget changedPathTarget = CheckChangedPath(this.AddTargetItem.MonitorTargetLocation, seitonConfigData, loopCountList, this.SettingType, messageBoxData, s_getProtocolHandlerDelegate);
                // A null result means some hop in the chain failed or was declined. Example: with
                // history [P1, P2], the hop to P2 failed, so P2 is shown in the message.
                if (changedPathTarget == null)
                {
                    // The failing path is the last one recorded, because CheckChangedPath appends
                    // a path only before descending into it.
                    string errorPath = loopCountList[loopCountList.Count - 1];
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0014", errorPath, 
                        CDtBrowserErrorCodeManager.Instance.GetProperty("081"));

                    messageBoxData.Show(messageData, DtMessageResult.OK);
                    // A failed redirect chain is reported with an OK box but still counts as
                    // Success, and the folder falls back to plain Normal monitoring.
                    returnResultData.Result = DtResultType.Success;
                    // エラーであっても通常のフォルダー監視にすり替えてあげる。
                    o_addMonitorTarget = monitorTarget;
                    return returnResultData;
                }
                else
                {
                    // Outの値へセット
                    o_addMonitorTarget = changedPathTarget;
                    returnResultData.Result = DtResultType.Success;
                    return returnResultData;
                }
            }
            catch (Exception ex) 
            {
                // Any unexpected exception yields Failure with code "091" and a null target.
                CDtDefines.Logger.LogErrorException(ex);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));

                // エラー時はNullに
                o_addMonitorTarget = null;
                return returnResultData;
            }
            finally {
                // This runs after every return above. Because the out parameter and the returned
                // CDtResultData are both references, clearing the target and calling SetResultData
                // here change what the caller receives even though the return value was already
                // chosen.
                if (o_addMonitorTarget != null)
                {
                    // ファイラーキャビネットモニタ設定対象が追加可能かなどを判断します。
                    CDtResultData checkResult = CDtFolderMonitorExecutor.CanAddMonitorTarget(o_addMonitorTarget.CabinetPath, o_addMonitorTarget.FolderPath);
                    DtResultType checkResultType = checkResult.Result;
                    if (checkResultType.Equals(DtResultType.Failure))
                    {
                        // .NET的には禁断だけど
                        returnResultData.SetResultData(checkResult);
                        // A target that CanAddMonitorTarget rejects, such as a folder already set
                        // as a monitor target, is dropped and its failure details are copied into
                        // the result.
                        o_addMonitorTarget = null;
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createAddMonitorTarget"), "Result = {0}", returnResultData.Result);
            }
        }

        /// <summary>
        /// モニタ設定の変更を実行します。
        /// </summary>
        /// <returns>実行結果</returns>
        private CDtResultData modMonitorTarget()
        {
            // removeResultData keeps the removal outcome separately so that a failed removal can
            // be reported while the insert still goes ahead.
            CDtResultData returnResultData = new CDtResultData();
            CDtResultData removeResultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("modMonitorTarget"));
                // 追加するファイラーキャビネットモニタ設定対象オブジェクトを作る
                CDtMonitorTarget addTarget;
                // The new target is built and validated before anything is removed, so a failure
                // here leaves the list unchanged.
                returnResultData = createAddMonitorTarget(out addTarget);
                if (returnResultData.Result.Equals(DtResultType.Failure))
                {
                    return returnResultData;
                }

                // 削除対象とその位置を取得
                CDtMonitorTarget removeTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(this.ArgumentRemoveLibraryRootPath, this.RemoveTargetItem.MonitorTargetLocation);
                // The old target's index is captured before removal; the new target is inserted at
                // that index to keep its position in the list.
                int insertIndex = CDtMoniTargetHandlerManager.Instance.TargetList.GetIndex(removeTarget);
                // A negative index means the old target is not in the list; the ArgumentException
                // is mapped to code "141".
                if (insertIndex < 0)
                {
                    throw new ArgumentException("RemoveMonitorTargetIndex Out Of Range.");
                }

                // 入れ替え後に上限を超えるかどうか
                bool isOverMaximum = false;
                // SeitonFax replaced by SeitonFax leaves the count unchanged, so only a count
                // already above the maximum is rejected.
                if (removeTarget.IsSeitonFaxSetting && addTarget.IsSeitonFaxSetting)
                {
                    // Equal counts pass: with current 3 and maximum 3, 3 > 3 is false and the swap
                    // goes ahead.
                    if (CDtMoniTargetHandlerManager.Instance.CurrentNumberOfSeitonFax > CDtMoniTargetHandlerManager.Instance.MaximumSeitonFax)
                    {
                        isOverMaximum = true;
                    }
                }
                else if (removeTarget.IsSeitonFaxSetting && addTarget.IsNormalFolderOrSearchConditionSetting)
                {
                    // SeitonFax replaced by a normal folder or search condition needs a free slot
                    // in the general pool, so a remaining count of 0 is rejected.
                    if (CDtMonitorTargetCountManager.Instance.RemainTargetCount < 1)
                    {
                        isOverMaximum = true;
                    }
                }
                else if (removeTarget.IsNormalFolderOrSearchConditionSetting && addTarget.IsSeitonFaxSetting)
                {
                    // A normal target replaced by SeitonFax adds one SeitonFax entry: with current
                    // 3 and maximum 3, 3 + 1 > 3 rejects the swap.
                    if (CDtMoniTargetHandlerManager.Instance.CurrentNumberOfSeitonFax + 1 > CDtMoniTargetHandlerManager.Instance.MaximumSeitonFax)
                    {
                        isOverMaximum = true;
                    }
                }
                else if (removeTarget.IsNormalFolderOrSearchConditionSetting && addTarget.IsNormalFolderOrSearchConditionSetting && CDtMonitorTargetCountManager.Instance.RemainTargetCount < 0)
                {
                    // Normal replaced by normal keeps the general count the same, so only a
                    // remaining count already below zero is rejected.
                    isOverMaximum = true;
                }

                if (isOverMaximum)
                {
                    // Thrown before removal, so an over-maximum swap leaves the list untouched;
                    // the catch below picks the message from the new target's type.
                    throw new CDtOutOfMaximumTargetException("Over maximum of targets", addTarget.MonitorTargetType);
                }

                // 変更前の対象を削除
                removeResultData = removeMonitorTarget();

                // 入れ替えが起きた場合は挿入位置を補正
                CDtUpdateTargetData firstResultData = this.FolderMonitorResultList[0];
                // The first record written by the removal decides the position correction. If the
                // removal wrote nothing, indexing [0] throws ArgumentOutOfRangeException, which
                // the ArgumentException handler maps to "141".
                if (firstResultData != null)
                {
                    if (firstResultData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                    {
                        CDtMonitorTarget swapTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(firstResultData.CabinetPath, firstResultData.FolderPath);
                        int swapIndex = CDtMoniTargetHandlerManager.Instance.TargetList.GetIndex(swapTarget);
                        // When the removal reports a Change, the record's cabinet and folder path
                        // are looked up again and insertIndex moves up by one if it is at or after
                        // that target's index. Example: insertIndex 4 and swapIndex 2 give 5.
                        if (insertIndex >= swapIndex)
                        {
                            insertIndex++;
                        }
                    }
                }

                // 変更後の対象を挿入
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:InsertMonitorTarget {0} at {1}", this.AddTargetItem.MonitorTargetLocation, this.GetType().Name + "." + CIwLogger.GetMethodName("modMonitorTarget"));
                IList<CDtUpdateTargetData> insertResultList = new List<CDtUpdateTargetData>();
                // Insert results go into a separate list first and are appended after the
                // removal's records, so updateView sees the removal before the insert.
                CDtMoniTargetHandlerManager.Instance.InsertMonitorTarget(addTarget, insertIndex, insertResultList);

                // A removal failure becomes the method's result even though the new target was
                // still inserted.
                if (removeResultData.Result.Equals(DtResultType.Failure))
                {
                    returnResultData = removeResultData;
                }

                foreach (CDtUpdateTargetData insertResultData in insertResultList)
                {
                    this.FolderMonitorResultList.Add(insertResultData);
                }
            }
            catch (CDtOutOfMaximumTargetException maxException)
            {
                CDtDefines.Logger.LogErrorException(maxException);
                // 上限超過ダイアログ用エラー
                string messageID = "MG_NTF_0002";

                // Same message choice as in addMonitorTarget, with error code "121".
                if (!maxException.ErrorType.Equals(DtMonitorTargetType.Normal))
                {
                    // フォルダー以外のタイプだった時のメッセージIDを返す
                    messageID = "MG_NTF_0015";
                }

                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorType = DtResultErrorType.Error;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(maxException, messageID, CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                // The explicit return still runs the finally below, so the exit log is written.
                return returnResultData;
            }
            catch (CDtMonitorXmlLoadException monitorXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(monitorXmlLoadException);
                returnResultData.Result = DtResultType.Failure;

                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", monitorXmlLoadException._ReturnCode);
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorXmlLoadException, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException monitorTargetSettingException)
            {
                CDtDefines.Logger.LogErrorException(monitorTargetSettingException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorTargetSettingException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
            }
            catch (System.IO.IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
            }
            catch (System.Net.WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, returnResultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("161"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("modMonitorTarget"), "Result = {0}", returnResultData.Result);
            }

            return returnResultData;
        }

        /// <summary>
        /// モニタ設定の削除を実行します。
        /// </summary>
        /// <returns>実行結果</returns>
        private CDtResultData removeMonitorTarget()
        {
            // Unlike add and modify, removal has no over-maximum handler; such an exception falls
            // to the general catch with code "201".
            CDtResultData returnResultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("removeMonitorTarget"));
                // 削除するファイラーキャビネットモニタ設定対象を取得
                CDtMonitorTarget removeTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(this.ArgumentRemoveLibraryRootPath, this.RemoveTargetItem.MonitorTargetLocation);
                CDtDefines.Logger.LogComment(15, "CDtMonitorTargetHandler:RemoveMonitorTarget {0} at {1}", this.RemoveTargetItem.MonitorTargetLocation, this.GetType().Name + "." + CIwLogger.GetMethodName("removeMonitorTarget"));
                // The manager appends this removal's records to FolderMonitorResultList;
                // modMonitorTarget relies on the first of them to adjust its insert position.
                CDtMoniTargetHandlerManager.Instance.RemoveMonitorTarget(removeTarget, this.FolderMonitorResultList);
            }
            catch (CDtMonitorXmlLoadException monitorXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(monitorXmlLoadException);
                returnResultData.Result = DtResultType.Failure;
                // Only this handler also sets ErrorType to Error; the other handlers here leave
                // ErrorType unchanged.
                returnResultData.ErrorType = DtResultErrorType.Error;

                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", monitorXmlLoadException._ReturnCode);
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorXmlLoadException, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException monitorTargetSettingException)
            {
                CDtDefines.Logger.LogErrorException(monitorTargetSettingException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorTargetSettingException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
            }
            catch (System.IO.IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
            }
            catch (System.Net.WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, returnResultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("removeMonitorTarget"), "Result = {0}", returnResultData.Result);
            }

            return returnResultData;
        }
        #endregion

        #region Static Method
        /// <summary>
        /// ファイラーキャビネットモニタ対象フォルダーであるかチェックを行います。
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_cabinetCapability">キャビネット機能データ</param>
        /// <param name="i_targetViewItemInfo">ファイラーキャビネットモニタの監視対象フォルダー</param>
        /// <param name="i_settingType">ファイラーキャビネットモニタ設定実行クラス 設定種別</param>
        /// <param name="isMonitorSettingFolderCheck">ファイラーキャビネットモニタ設定フォルダがチェックの判定に入れるRefer-Only</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        public static CDtResultData CheckMonitorTargetFolder(IDtProtocolHandler i_protocolHandler, CDtCabinetCapability i_cabinetCapability, IDtViewItemInfo i_targetViewItemInfo, DtFolderMonitorExecutorSettingType i_settingType, bool isMonitorSettingFolderCheck)
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckMonitorTargetFolder"));
                
                // 引数チェック
                if (i_protocolHandler == null)
                {
                    // Nullの場合
                    resultData.Result = DtResultType.Failure;
                    // Each null argument has its own error code: handler "211", capability "291",
                    // item "221".
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                    return resultData;
                }

                if (i_cabinetCapability == null)
                {
                    // Nullの場合
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("291"));
                    return resultData;
                }

                if (i_targetViewItemInfo == null)
                {
                    // Nullの場合
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("221"));
                    return resultData;
                }

                // IDtMonitorTargetViewItem型へキャスト
                IDtMonitorTargetViewItem targetViewItemInfo = i_targetViewItemInfo as IDtMonitorTargetViewItem;

                // Item-type and already-monitored checks apply only to Add and Mod; a Remove still
                // goes through the capability and existence checks below.
                if (i_settingType.Equals(DtFolderMonitorExecutorSettingType.Add) || i_settingType.Equals(DtFolderMonitorExecutorSettingType.Mod))
                {
                    // ファイラーキャビネットモニタ対象アイテムタイプのチェック
                    // ファイラーキャビネットモニタ設定対象フォルダであるかチェックを行います。
                    if (!CheckMonitorFolderTargetItem(i_targetViewItemInfo))
                    {
                        // ファイラーキャビネットモニタ対象アイテムタイプのチェックでだめだった場合
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, 
                            "MG_NTF_0011", CDtBrowserErrorCodeManager.Instance.GetProperty("231"));
                        return resultData;
                    }
                    
                    // CheckChangedPath passes false here, so a redirect destination that is
                    // already a monitor target is not rejected by this check.
                    if (isMonitorSettingFolderCheck)
                    {
                        // ファイラーキャビネットモニタ設定実行クラス 設定種別が追加、変更の場合は、ファイラーキャビネットモニタ設定フォルダかだめめされているかチェック
                        CDtMonitorTarget monitorTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(string.Empty, targetViewItemInfo.MonitorTargetLocation);
                        // The lookup uses an empty cabinet path with the item's location; a found
                        // target with IsMonitorSetting set fails with code "241".
                        if ((monitorTarget != null) && monitorTarget.IsMonitorSetting)
                        {
                            // ファイラーキャビネットモニタ設定フォルダ済みだった場合。
                            resultData.Result = DtResultType.Failure;
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("241"));
                            return resultData;
                        }
                    }
                }

                // キャビネット機能にファイルのアップロードとダウンロードができるかチェック
                if ((i_cabinetCapability.UploadDownloadCapability & (DtUploadDownloadCapability.Upload | DtUploadDownloadCapability.Download)) != (DtUploadDownloadCapability.Upload | DtUploadDownloadCapability.Download))
                {
                    // キャビネット機能にファイルのアップロードとダウンロードができなかった場合。
                    resultData.Result = DtResultType.Failure;
                    // Reached when the cabinet lacks either capability: both Upload and Download
                    // bits must be set. Example: Upload alone masks to Upload, which differs from
                    // Upload|Download, so the check fails with code "301".
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("301"));
                    return resultData;
                }

                // Category search items are not folders in the cabinet, so the existence probe
                // below is skipped and the result so far is returned.
                if (i_targetViewItemInfo is CDtCategorySearchItemWrapper)
                {
                    // 分類検索アイテムの場合は存在確認を行わない。
                    return resultData;
                }

                // フォルダが存在にCanAccessFile.探す。
                CDtItem cabinetItem = CDtCommonDataUtility.CreateItem(targetViewItemInfo.MonitorTargetLocation, DtItemType.FOLDER);
                // Requesting at most one item is enough to learn whether the folder exists and is
                // readable; the listing itself is discarded.
                int cabinetItemMaxCount = 1;
                // The next-search key is passed by ref only because GetItemList requires it; its
                // returned value is not used.
                string cabinetItemNextSearchKey = null;
                try
                {
                    // ファイルリスト取得
                    i_protocolHandler.GetItemList(cabinetItem, null, null, cabinetItemMaxCount, ref cabinetItemNextSearchKey);
                }
                catch (CDtItemNotFoundException ex)
                {
                    // Each DMS failure maps to a message ID, with the exception's own return code
                    // selecting the error code property.
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtUnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0003", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtCredentialException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0003", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0003", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtResourceThresholdException ex)
                {
                    // A resource threshold failure gets its own message ID; the other
                    // access-related failures share another.
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (Exception ex)
            {
                // Failures outside the probe, such as a null cast result for a
                // non-IDtMonitorTargetViewItem item, end here with code "251".
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("251"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckMonitorTargetFolder"), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// ファイラーキャビネットモニタ設定がファイラーキャビネットモニタ対象フォルダーでありうるのかチェックを行います。
        /// </summary>
        /// <param name="i_monitorTarget">ファイラーキャビネットモニタの監視対象</param>
        /// <returns>判定結果（正常ならばTrue）</returns>
        public static bool CheckMonitorFolderTargetItem(IDtViewItemInfo i_monitorTarget)
        {
            // Plain folders are always eligible.
            if (i_monitorTarget is CDtFolderItemWrapper)
            {
                // フォルダの場合はセット可能
                return true;
            }

            CDtCategorySearchItemWrapper monitorTarget = i_monitorTarget as CDtCategorySearchItemWrapper;
            // Category search items are eligible unless their type is
            // CategorySearchItemTypeDirectory; anything else, including null, is not.
            if (monitorTarget != null && !monitorTarget.ViewItemInfoType.Equals(DtViewItemInfoType.CategorySearchItemTypeDirectory))
            {
                // 分類検索フォルダの場合、カテゴリ型フォルダ項目以外はセット可能
                return true;
            }
            return false;
        }

        /// <summary>
        /// 聖王FAX設定ファイルかチェックします。
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_cabinetCapability">キャビネット機能データ</param>
        /// <param name="i_folderPath">ファイラーキャビネットモニタ対象フォルダーのアドレス</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        public static CDtSeitonConfigData CheckSeitonFaxConfigFile(IDtProtocolHandler i_protocolHandler, CDtCabinetCapability i_cabinetCapability, string i_folderPath)
        {
            // The method never throws: it returns config data only when the file exists as a FILE
            // and could be read, and null in every other case.
            CDtSeitonConfigData seitonConfigData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckSeitonFaxConfigFile"));
                
                // Argument errors are caught by the outer handler and also yield null.
                if (i_protocolHandler == null) throw new ArgumentException("i_protocolHandler is null.", "i_protocolHandler");
                if (i_cabinetCapability == null) throw new ArgumentException("i_cabinetCapability is null.", "i_cabinetCapability");
                if (String.IsNullOrEmpty(i_folderPath)) throw new ArgumentException("i_folderPath is null or empty.", "i_folderPath");
                
                // 聖王FAX設定ファイルのアドレスを作る
                string configFileLocation = CDtSeitonFaxUtility.GetSeitonConfigFileLocation(i_folderPath);
                try
                {
                    // 聖王FAX設定ファイル型アイテム
                    CDtItem seitonConfigItem = i_protocolHandler.GetItem(null, null, CDtCommonDataUtility.CreateItem(configFileLocation));
                    // An entry that exists but is not a FILE is turned into a not-found exception
                    // so that the handler just below treats it as no config file.
                    if (!seitonConfigItem.FileType.Equals(DtItemType.FILE))
                    {
                        // ファイルタイプがファイルでなかった場合
                        throw CDtItemNotFoundException.NewInstance("FileType of SeitonFax.iwsf is not FILE. FileType=[" + seitonConfigItem.FileType + "]");
                    }
                }
                catch (CDtItemNotFoundException)
                {
                    // 見つからない系Exceptionは、聖王でないという判定を行わせる。
                    seitonConfigData = null;
                    // Not found means the folder has no SeitonFax config, which callers treat as a
                    // plain folder rather than an error.
                    return seitonConfigData;
                }

                // 聖王FAX設定ファイルパスを作る
                string configFilePath = GetSeitonFaxConfigFilePath(i_protocolHandler, i_cabinetCapability, configFileLocation);
                
                // 聖王FAX設定ファイルを見てみる
                seitonConfigData = CDtSeitonFaxUtility.ReadSeitonFaxConfigFile(configFilePath);

                // Warningは生じない
            }
            catch (Exception ex)
            {
                // Download or parse errors are logged and also reported as null, so callers cannot
                // tell a broken file from a missing one.
                CDtDefines.Logger.LogErrorException(ex);
                // nullのままreturn
                seitonConfigData = null;
            }
            finally
            {
                // Success or Failure here only reflects whether config data was obtained.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckSeitonFaxConfigFile"), "Result = {0}", seitonConfigData == null ? "Failure" : "Success");
            }

            return seitonConfigData;
        }

        /// <summary>
        /// 聖王FAX設定ファイルの作成先を見て、ファイラーキャビネットモニタ設定フォルダーと同じかどうかをチェックします。
        /// </summary>
        /// <param name="i_folderPath">ファイラーキャビネットモニタ対象フォルダーのアドレス</param>
        /// <param name="i_configData">設定ファイルの内容</param>
        /// <returns>比較結果</returns>
        private static CDtResultData checkCreatePath(string i_folderPath, CDtSeitonConfigData i_configData)
        {
            // Failure is the only outcome this method sets; on a match Result keeps whatever a new
            // CDtResultData starts with, and the caller tests only for Failure.
            CDtResultData resultData = new CDtResultData();
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("checkCreatePath"));
                // チェック
                if (String.IsNullOrEmpty(i_folderPath)) throw new ArgumentException("i_folderPath is null or empty.", "i_folderPath");
                if (i_configData == null) throw new ArgumentException("i_configData is null.", "i_configData");
                if (String.IsNullOrEmpty(i_configData.CreatePath)) throw new ArgumentException("CreatePath is null or empty.", "i_configData");

                if (i_configData.CreatePath.StartsWith("file://localhost/", StringComparison.OrdinalIgnoreCase))
                {
                    throw new NotSupportedException("CreatePath is ABOX.");
                }
                
                string createPath = i_configData.CreatePath;
                // ライブラリデータを検索
                CDtLibraryData libraryData = CDtLibraryManager.GetInstance().GetLibrary(createPath);
                // The library is resolved from CreatePath; when it has a ConvertedPath, that path
                // replaces CreatePath for the comparison.
                if (libraryData == null)
                {
                    throw new ArgumentException("LibraryData is not found.");
                }
                if (!String.IsNullOrEmpty(libraryData.ConvertedPath))
                {
                    // 仮想アドレスが指定されていたならば
                    createPath = libraryData.ConvertedPath;
                }

                // Both paths go through the same ConcatSeparator call so that they are compared in
                // the same form, with case ignored.
                createPath = CDtBrowserPathUtility.ConcatSeparator(createPath);
                string monitorTargetPath = CDtBrowserPathUtility.ConcatSeparator(i_folderPath);

                // Any mismatch throws so that the single catch below turns it into Failure.
                if (!createPath.Equals(monitorTargetPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("CreatePath is not found.");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Every error, argument problems included, becomes Failure with no message data;
                // the caller supplies its own prompt.
                resultData.Result = DtResultType.Failure;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("checkCreatePath"), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// 聖王FAX設定ファイル内のパスを監視対象とできるか確認します。
        /// </summary>
        /// <param name="i_folderLocation">ファイラーキャビネットモニタ対象フォルダーのアドレス</param>
        /// <param name="i_configData">聖王FAX設定ファイルの内容</param>
        /// <param name="i_loopCountList">ループ履歴</param>
        /// <param name="i_settingType">ファイラーキャビネットモニタ設定実行クラス 設定種別</param>
        /// <param name="i_folderMonitorExecutorMessageBoxData">ファイラーキャビネットモニタ設定実行クラスMessageBoxData</param>
        /// <param name="i_getProtocolHandlerDelegate">プロトコルハンドラdelegate</param>
        /// <returns>設定結果</returns>
        [CLSCompliant(false)]
        public static CDtMonitorTarget CheckChangedPath(string i_folderLocation, CDtSeitonConfigData i_configData, IList<string> i_loopCountList, DtFolderMonitorExecutorSettingType i_settingType, CDtFolderMonitorExecutorMessageBoxData i_folderMonitorExecutorMessageBoxData, GetProtocolHandlerDelegate i_getProtocolHandlerDelegate)
        {
            // Returns a monitor target for the end of the redirect chain, or null if any hop
            // fails, is declined, or the chain is too long. Recursion goes one level per hop.
            CDtMonitorTarget changedPathData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckChangedPath"));
                // チェック
                if (String.IsNullOrEmpty(i_folderLocation)) throw new ArgumentException("i_folderLocation is null or empty.", "i_folderLocation");
                if (i_configData == null) throw new ArgumentException("i_configData is null or empty.", "i_configData");
                if (String.IsNullOrEmpty(i_configData.ChangedPath)) throw new ArgumentException("i_configData.ChangedPath is null or empty.", "i_configData");
                if (i_loopCountList == null) throw new ArgumentException("i_loopCountList is null.", "i_loopCountList");
                if (i_folderMonitorExecutorMessageBoxData == null) throw new ArgumentException("i_folderMonitorExecutorMessageBoxData is null.", "i_folderMonitorExecutorMessageBoxData");
                if (i_getProtocolHandlerDelegate == null) throw new ArgumentException("i_getProtocolHandlerDelegate is null.", "i_getProtocolHandlerDelegate");

                // Loopの場合（無限ループ防止用）
                if (i_loopCountList.Count > 5) throw new OverflowException("LoopCount is over.");

                // The history-length guard just before this limits the chain. The caller seeds one
                // entry and each hop adds one before recursing, so the call at depth n sees n
                // entries; depths 1 to 5 proceed and depth 6 throws OverflowException, returning
                // null.
                string createPath = CDtBrowserPathUtility.RemoveLastSeparator(i_configData.ChangedPath);

                // A ChangedPath with the localhost prefix is rebased: the common trailing segments
                // of CreatePath and the folder location are stripped, and the remaining CreatePath
                // prefix in ChangedPath is replaced by the folder's prefix.
                if (createPath.StartsWith("file://localhost/", StringComparison.OrdinalIgnoreCase))
                {
                    string createPathTest = i_configData.CreatePath;
                    string folderLocationTest = i_folderLocation;

                    // Peels one trailing segment from each path per pass while they match,
                    // ignoring case. Example: "r1/P/a/b" and "r2/Q/a/b" drop "/b" and "/a", then
                    // stop at "/P" versus "/Q", leaving "r1/P" and "r2/Q".
                    while (true)
                    {
                        createPathTest = CDtBrowserPathUtility.RemoveLastSeparator(createPathTest);
                        folderLocationTest = CDtBrowserPathUtility.RemoveLastSeparator(folderLocationTest);

                        // If one path runs out of '/' before a mismatch, LastIndexOf returns -1,
                        // Substring(-1) throws, and the method returns null through its catch.
                        int createIndex = createPathTest.LastIndexOf('/');
                        string createElement = createPathTest.Substring(createIndex);

                        int targetIndex = folderLocationTest.LastIndexOf('/');
                        string folderElement = folderLocationTest.Substring(targetIndex);

                        // The first differing segment ends the loop; the segments still present
                        // are the non-shared prefixes.
                        if (!createElement.Equals(folderElement, StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }

                        createPathTest = createPathTest.Remove(createIndex);
                        folderLocationTest = folderLocationTest.Remove(targetIndex);
                    }

                    // Continuing the example, the prefixes become "r1/P/" and "r2/Q/", so a
                    // ChangedPath of "r1/P/c" becomes "r2/Q/c".
                    createPathTest = CDtBrowserPathUtility.ConcatSeparator(createPathTest);
                    folderLocationTest = CDtBrowserPathUtility.ConcatSeparator(folderLocationTest);

                    // Replace swaps every occurrence of the prefix string, not only the leading
                    // one.
                    if (createPath.StartsWith(createPathTest, StringComparison.OrdinalIgnoreCase))
                    {
                        createPath = createPath.Replace(createPathTest, folderLocationTest);
                    }
                }

                // The redirect target must resolve to a library with both a root path and a
                // converted path, and the two must differ, so a redirect to a library root itself
                // is refused.
                CDtLibraryData libraryData = CDtLibraryManager.GetInstance().GetLibrary(createPath);
                if (libraryData == null)
                {
                    throw new ArgumentException("LibraryData is not found.");
                }
                if (String.IsNullOrEmpty(libraryData.LibraryRootPath))
                {
                    throw new ArgumentException("LibraryData.LibraryRootPath is null or empty.");
                }
                if (String.IsNullOrEmpty(libraryData.ConvertedPath))
                {
                    throw new ArgumentException("LibraryData.ConvertedPath is null or empty.");
                }
                if (libraryData.LibraryRootPath.Equals(libraryData.ConvertedPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("ChangedPath is LibraryRootPath.");
                }

                // プロトコルハンドラとキャビネットデータをゲット
                CDtGetProtocolHandlerResultData protocolHandlerResultData = i_getProtocolHandlerDelegate(libraryData.LibraryRootPath, libraryData.ConvertedPath, i_folderMonitorExecutorMessageBoxData);
                IDtProtocolHandler cabinetProtocolHandler = protocolHandlerResultData.ProtocolHandler;
                CDtCabinetCapability cabinetCapability = protocolHandlerResultData.CabinetCapability;
                // A failed handler lookup returns null directly; the finally below still logs the
                // outcome.
                DtResultType resultType = protocolHandlerResultData.ResultData.Result;
                if (resultType.Equals(DtResultType.Failure))
                {
                    // プロトコルハンドラ取得失敗
                    return null;
                }

                // Itemを作る
                CDtFolderItemWrapper targetViewItem = CDtFolderItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFolderItem(libraryData.ConvertedPath));

                // CheckMonitorTargetFolderはネイティブ的に失敗したら返送でResultDataにFailureを格納するので、例外にしましょか
                resultType = CheckMonitorTargetFolder(cabinetProtocolHandler, cabinetCapability, targetViewItem, i_settingType, false).Result;
                // The destination folder must pass the same checks as the original, except the
                // already-monitored check, because false is passed.
                if (resultType.Equals(DtResultType.Failure))
                {
                    throw new ArgumentException("checkMonitorTargetFolder is Failure.");
                }

                IDtMonitorTargetViewItem resultTargetViewItem = targetViewItem;
                // The destination must have its own config; a missing or unreadable one is an
                // error here, not a fallback to plain monitoring.
                CDtSeitonConfigData resultConfigData = CheckSeitonFaxConfigFile(cabinetProtocolHandler, cabinetCapability, resultTargetViewItem.MonitorTargetLocation);
                if (resultConfigData == null)
                {
                    // 聖王FAX設定ファイルのチェックでエラー<-本来は考えられないので
                    throw new CDtSeitonFaxConfigFileException("checkSeitonFaxConfigFile error.", DtSeitonFaxConfigFileErrorType.InValidSeitonFremat);
                }

                // The destination's CreatePath must equal, ignoring case, the ChangedPath that led
                // here; otherwise the chain is treated as inconsistent.
                if (!resultConfigData.CreatePath.Equals(i_configData.ChangedPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new CDtSeitonFaxConfigFileException("checkSeitonFaxConfigFile error.", DtSeitonFaxConfigFileErrorType.MonitorFolderPathDoNotMatch);
                }

                // A destination without a further ChangedPath ends the chain, and the target is
                // built under the destination's library root.
                if (resultConfigData.ChangedPath == null)
                {
                    // 聖王FAX設定ファイル内に変更先パスが見つからなかった場合
                    // 監視対象フォルダー
                    ArrayList monitorTargetList = resultConfigData.CreateMonitorTargetList(resultTargetViewItem.MonitorTargetLocation);
                    if (monitorTargetList == null)
                    {
                        throw new ArgumentException("monitorTargetList is null.");
                    }

                    changedPathData = new CDtMonitorTarget(libraryData.LibraryRootPath, resultTargetViewItem.MonitorTargetLocation, resultConfigData.MonitorTargetType, monitorTargetList, resultConfigData);
                    return changedPathData;
                }

                // 聖王FAX設定ファイル内に変更先パスが見つかった場合
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0016", resultConfigData.ChangedPath,
                    CDtBrowserErrorCodeManager.Instance.GetProperty("261"));

                // Each extra hop needs the user's consent; No (Yes is the default) cancels the
                // whole chain through an exception that ends in null.
                if (i_folderMonitorExecutorMessageBoxData.Show(messageData, DtMessageResult.Yes).MessageResult.Equals(DtMessageResult.No))
                {
                    // ユーザーの選択結果がNoだった場合、一連の処理をキャンセル
                    throw new CDtSeitonFaxConfigFileException("checkSeitonFaxConfigFile error.", DtSeitonFaxConfigFileErrorType.UserCansel);
                }

                // ループ履歴に追加
                i_loopCountList.Add(resultConfigData.ChangedPath);
                // The new path is recorded before recursing, so if the next hop fails the caller's
                // error message names this path.
                changedPathData = CheckChangedPath(resultTargetViewItem.MonitorTargetLocation, resultConfigData, i_loopCountList, i_settingType, i_folderMonitorExecutorMessageBoxData, i_getProtocolHandlerDelegate);
                
                if (changedPathData == null)
                {
                    // 失敗
                    return null;
                }

                return changedPathData;
            }
            catch (Exception ex)
            {
                // Every failure in the chain, argument checks and the depth limit included,
                // collapses to null here.
                CDtDefines.Logger.LogErrorException(ex); 
                changedPathData = null;
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CheckChangedPath"), "Result = {0}", changedPathData == null ? "Failure" : "Success");
            }
        }

        /// <summary>
        /// ファイラーキャビネットモニタ設定対象が追加可能かなどを判断します。
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットのアドレス</param>
        /// <param name="i_folderPath">フォルダーのアドレス</param>
        /// <returns>判定結果</returns>
        public static CDtResultData CanAddMonitorTarget(string i_cabinetPath, string i_folderPath)
        {
            // The result starts as Failure so that only the explicit Success branch can report
            // success.
            CDtResultData returnResultData = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CanAddMonitorTarget"));

                CDtMonitorTarget existsMonitorTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(i_cabinetPath, i_folderPath);
                // An existing entry for the same cabinet and folder blocks the add only when it is
                // a monitor setting.
                if ((existsMonitorTarget != null) && existsMonitorTarget.IsMonitorSetting)
                {
                    // 既にファイラーキャビネットモニタ設定フォルダだった場合。
                    returnResultData.Result = DtResultType.Failure;
                    returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_NTF_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                }
                else
                {
                    returnResultData.Result = DtResultType.Success;
                }
            }
            catch (Exception ex)
            {
                // A lookup exception is also a failure, with code "111".
                CDtDefines.Logger.LogErrorException(ex); 
                returnResultData.Result = DtResultType.Failure;
                returnResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("CanAddMonitorTarget"), "Result = {0}", returnResultData.Result);
            }

            return returnResultData;
        }

        /// <summary>
        /// 画面表示の更新
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_folderMonitorResultList">ファイラーキャビネットモニタの対象リスト</param>
        /// <returns>Result Data</returns>
        private static CDtResultData updateView(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, DtFolderMonitorExecutorTriggerType i_triggerType,  IList<CDtUpdateTargetData> i_folderMonitorResultList)
        {
            // モニタ対象からモニタ種別を取得し、新着情報に反映
            // モニタ対象フォルダの色を反映（フォルダツリー、ファイルリスト)
            // 入れ替え（どちらも対象）
            // 挿入（どちらも対象。フォルダツリーはNewで作ってくるはず。それをただ挿入するだけ。）
            // 削除（どちらも対象。すぐに消しそう）

            if ((i_logicViewModel == null) || (i_executeAgent == null) || (DtFolderMonitorExecutorTriggerType.None.Equals(i_triggerType)) || (i_folderMonitorResultList == null))
            {
                // Null arguments, a None trigger or a null list skip all view updates and return
                // null, so Execute adds no message.
                CDtDefines.Logger.LogComment(15, "Argument Error. at {0}", "CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateView"));
                return null;
            }

            // The three updates run in this order; only updateMonitorTargetType's result is
            // returned, and the other two log and swallow their own errors.
            CDtResultData resultData = updateMonitorTargetType(i_logicViewModel, i_executeAgent, i_triggerType, i_folderMonitorResultList);
            updateDocumentMonitor(i_logicViewModel, i_folderMonitorResultList);
            updateUnreadColumnInfo(i_logicViewModel, i_executeAgent, i_triggerType, i_folderMonitorResultList);

            // Each record is logged after the views are updated.
            foreach (CDtUpdateTargetData monitorTarget in i_folderMonitorResultList)
            {
                CDtDefines.Logger.LogComment(15, "FolderMonitor:CabinetPath={0} FolderPath={1} MonitorTargetType={2} UpdateTargetStatus={3} at {4}",
                    monitorTarget.CabinetPath, monitorTarget.FolderPath, monitorTarget.MonitorTargetType, monitorTarget.UpdateTargetStatus, "CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateView"));
            }

            return resultData;
        }

        /// <summary>
        /// spec5.1対象：ファイラーキャビネットモニタリングに関して
        ///   CDtCabinetGetList.cs内メソッドupdateMonitorTargetType
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_folderMonitorResultList">ファイラーキャビネットモニタの対象リスト</param>
        /// <returns>Result Data</returns>
        private static CDtResultData updateMonitorTargetType(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, DtFolderMonitorExecutorTriggerType i_triggerType, IList<CDtUpdateTargetData> i_folderMonitorResultList)
        {
            // Stays null unless an emphasis update runs; the last such update wins.
            CDtResultData returnResultData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateMonitorTargetType"));

                // モニタ種別をツリーのNode情報に反映
                CDtNavigationObservableCollection selectedRootNavigationNode = i_logicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);
                // Only the cabinet tab's navigation tree is searched.
                if (selectedRootNavigationNode != null)
                {
                    // ファイラーキャビネットモニタ更新対象情報分ループ
                    foreach (CDtUpdateTargetData updateTargetData in i_folderMonitorResultList)
                    {
                        // Every record is searched under every root node, so the cost grows with
                        // records times roots times tree size.
                        foreach (CDtTreeItemViewModel treeItemViewModel in selectedRootNavigationNode)
                        {
                            // viewItemInfoTypeの取得
                            DtViewItemInfoType viewItemInfoType = CDtFolderMonitorExecutor.ConvertDtViewItemInfoType(updateTargetData.MonitorTargetType);
                            // モニタリング対象の走査型探索そのうち高速化したい
                            CDtTreeItemViewModel result = treeItemViewModel.Search(updateTargetData.FolderPath, viewItemInfoType);

                            // A found node whose view item does not implement
                            // IDtMonitorTargetViewItem is left untouched.
                            if (result != null && result.ViewItem != null)
                            {
                                // ファイラーキャビネットモニタ対象フォルダをファイラーキャビネットモニタ対象設定アイテムwrapperを継承しているか
                                IDtMonitorTargetViewItem treeItem = result.ViewItem as IDtMonitorTargetViewItem;
                                if (treeItem != null)
                                {
                                    // Add and Change copy the record's type onto the tree item;
                                    // Remove resets it to None.
                                    if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Add))
                                    {
                                        treeItem.MonitorTargetType = updateTargetData.MonitorTargetType;
                                    }
                                    else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                                    {
                                        treeItem.MonitorTargetType = updateTargetData.MonitorTargetType;
                                    }
                                    else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Remove))
                                    {
                                        treeItem.MonitorTargetType = DtMonitorTargetType.None;
                                    }
                                    else
                                    {
                                        CDtDefines.Logger.LogComment(65535, "FolderPath={0} UpdateTargetStatus={1}", updateTargetData.FolderPath, updateTargetData.UpdateTargetStatus);
                                        // An unknown status is logged and skips this tree item
                                        // only; continue applies to the inner loop, so later roots
                                        // are still tried.
                                        continue;
                                    }

                                    // ファイラーキャビネットモニタ対象フォルダの色の反映
                                    // 新着にはマークを反映させたくないので
                                    if (!i_triggerType.Equals(DtFolderMonitorExecutorTriggerType.FileList))
                                    {
                                        // Highlighting is skipped for FileList triggers. For the
                                        // others, the item's IsMonitoringFolder, which reflects
                                        // the type just set, chooses between applying and clearing
                                        // the emphasis.
                                        if (treeItem.IsMonitoringFolder)
                                        {
                                            returnResultData = CDtMonitorTargetUpdate.UpdateEmphasisState(i_logicViewModel, treeItem.MonitorTargetLocation);
                                        }
                                        else
                                        {
                                            CDtMonitorTargetUpdate.ClearEmphasisState(i_logicViewModel, treeItem.MonitorTargetLocation);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // 検索アイテムを開いている人も更新必要
                if (i_triggerType.Equals(DtFolderMonitorExecutorTriggerType.SearchWindow))
                {
                    // Search windows show their own item list, so for a SearchWindow trigger the
                    // matching items there are updated too, but only when the executing agent's
                    // browser is a search browser.
                    if (i_executeAgent != null && i_executeAgent.Browser != null && i_executeAgent.Browser.Status != null && i_executeAgent.Browser.Status.FileListItems != null)
                    {
                        if (i_executeAgent.Browser.Type.Equals(DtBrowserType.Search))
                        {
                            foreach (CDtUpdateTargetData updateTargetData in i_folderMonitorResultList)
                            {
                                // ファイラーキャビネットモニタ対象分ループ
                                foreach (IDtViewItemInfo fileListItem in i_executeAgent.Browser.Status.FileListItems)
                                {
                                    // IDtMonitorTargetViewItemに変換
                                    IDtMonitorTargetViewItem monitorTargetViewItem = fileListItem as IDtMonitorTargetViewItem;
                                    // Items are matched by location, ignoring case; the first
                                    // match per record gets the update and ends the inner scan.
                                    if (monitorTargetViewItem != null && monitorTargetViewItem.MonitorTargetLocation.Equals(updateTargetData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // ファイラーキャビネットモニタ対象の更新
                                        if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Add))
                                        {
                                            monitorTargetViewItem.MonitorTargetType = updateTargetData.MonitorTargetType;
                                            break;
                                        }
                                        else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                                        {
                                            monitorTargetViewItem.MonitorTargetType = updateTargetData.MonitorTargetType;
                                            break;
                                        }
                                        else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Remove))
                                        {
                                            monitorTargetViewItem.MonitorTargetType = DtMonitorTargetType.None;
                                            break;
                                        }
                                        else
                                        {
                                            CDtDefines.Logger.LogComment(65535, "FolderPath={0} UpdateTargetStatus={1}", updateTargetData.FolderPath, updateTargetData.UpdateTargetStatus);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends all remaining updates, and the method still returns
                // whatever emphasis result was set before it.
                CDtDefines.Logger.LogErrorException(ex);
                // 値を捨てたくはないけどね
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateMonitorTargetType"));
            }

            return returnResultData;
        }

        /// <summary>
        /// 新着情報の更新（ドキュメントモニター対応）
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_folderMonitorResultList">ファイラーキャビネットモニタの対象リスト</param>
        private static void updateDocumentMonitor(CDtLogicViewModel i_logicViewModel, IList<CDtUpdateTargetData> i_folderMonitorResultList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateDocumentMonitor"));
                // Only the main browser drives the document monitor; every other browser type
                // skips both delegates.
                if (i_logicViewModel.Agent.Browser.Type.Equals(DtBrowserType.MainBrowser))
                {
                    // ドキュメントモニター情報
                    Delegate monitorTargetUpdateDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                    // The per-folder monitor delegate is called only when event monitoring is
                    // enabled in the system settings; DynamicInvoke is given (on/off flag, folder
                    // path, cabinet path).
                    if (monitorTargetUpdateDelegate != null
                        && CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                    {
                        // ドキュメントモニター情報 
                        foreach (CDtUpdateTargetData updateTargetData in i_folderMonitorResultList)
                        {
                            if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Add))
                            {
                                // ドキュメントモニター情報に追加（フラグON）
                                monitorTargetUpdateDelegate.DynamicInvoke(true, updateTargetData.FolderPath, updateTargetData.CabinetPath);
                            }
                            else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                            {
                                // OldデータがあったらドキュメントモニターOFFで設定しなおし
                                // ドキュメントモニター情報に追加（フラグON）
                                if (updateTargetData.OldMonitorTarget != null)
                                {
                                    // For a Change, the old target is switched off before the new
                                    // one is switched on, so a swap does not leave both monitored.
                                    monitorTargetUpdateDelegate.DynamicInvoke(false, updateTargetData.OldMonitorTarget.FolderPath, updateTargetData.OldMonitorTarget.CabinetPath);
                                }
                                monitorTargetUpdateDelegate.DynamicInvoke(true, updateTargetData.FolderPath, updateTargetData.CabinetPath);
                            }
                            else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Remove))
                            {
                                // ドキュメントモニター情報から変更（フラグOFF）
                                monitorTargetUpdateDelegate.DynamicInvoke(false, updateTargetData.FolderPath, updateTargetData.CabinetPath);
                            }
                            else
                            {
                                CDtDefines.Logger.LogComment(65535, "FolderPath={0} UpdateTargetStatus={1}", updateTargetData.FolderPath, updateTargetData.UpdateTargetStatus);
                            }
                        }
                    }

                    // おまけドキュメントモニターのウィンドウ表示情報
                    Delegate documentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                    // The window delegate is called independently of the event-monitor setting,
                    // with (folder path, false, update type).
                    if (documentMonitorWindowDelegate != null)
                    {
                        // おまけ。ドキュメントウィンドウの新着情報
                        foreach (CDtUpdateTargetData updateTargetData in i_folderMonitorResultList)
                        {
                            // Add queues a Check, Remove unsets monitoring, and Change does both
                            // in that order.
                            if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Add))
                            {
                                // 検索フォルダがAddされたら、「モニタ対象に加える」
                                documentMonitorWindowDelegate.DynamicInvoke(updateTargetData.FolderPath, false, DtNewArrivalUpdateDataTypes.Check);
                            }
                            else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Change))
                            {
                                // A swapped search folder is reset: its monitoring files and new-arrival entry are dropped, then it is checked again.
                                documentMonitorWindowDelegate.DynamicInvoke(updateTargetData.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring);
                                documentMonitorWindowDelegate.DynamicInvoke(updateTargetData.FolderPath, false, DtNewArrivalUpdateDataTypes.Check);
                            }
                            else if (updateTargetData.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Remove))
                            {
                                // 「モニタ対象から削除される」
                                documentMonitorWindowDelegate.DynamicInvoke(updateTargetData.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring);
                            }
                            else
                            {
                                CDtDefines.Logger.LogComment(65535, "FolderPath={0} UpdateTargetStatus={1}", updateTargetData.FolderPath, updateTargetData.UpdateTargetStatus);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from either delegate, including argument mismatches raised by
                // DynamicInvoke, are logged and not passed on.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateDocumentMonitor"));
            }
        }

        /// <summary>
        /// 新着設定可否判定
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_folderMonitorResultList">ファイラーキャビネットモニタの対象リスト</param>
        private static void updateUnreadColumnInfo(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, DtFolderMonitorExecutorTriggerType i_triggerType, IList<CDtUpdateTargetData> i_folderMonitorResultList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateUnreadColumnInfo"));
                // The work is wrapped in an action that runs through Agent.Invoke; the action logs
                // its own exceptions, so a failure inside it does not reach updateView.
                Action action = () =>
                {
                    try
                    {
                        bool isFileListEqualsMonitorTarget = false;

                        // For triggers other than Navigation or FileList, the list records are
                        // checked against the folder currently shown in the file list; any match,
                        // ignoring case, marks the file list as showing a changed target.
                        if (!IsBrowserTrigger(i_triggerType) && i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null && i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem.Address != null && i_folderMonitorResultList != null)
                        {
                            foreach (CDtUpdateTargetData updateTargetData in i_folderMonitorResultList)
                            {
                                if (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem.EqualsLocation(updateTargetData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    isFileListEqualsMonitorTarget = true;
                                    break;
                                }
                            }
                        }

                        // グリッドビュー
                        CDtTreeItemViewModel navigationSelectedNode = i_logicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.CabinetTab);
                        // The grid layout is looked up for the cabinet tab's selected navigation
                        // node.
                        CDtColumnConfig gridView = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(navigationSelectedNode, i_logicViewModel);

                        if (gridView != null)
                        {
                            // 未読状態があるかどうか
                            CDtColumnInfo dtColumn = gridView.GetColumn("Selnevel.elroVo.UnreadStatus");

                            // The unread column is shown only when the selected node has
                            // monitoring enabled and the column is checked by the user; otherwise
                            // it is hidden.
                            if (dtColumn != null && navigationSelectedNode != null && navigationSelectedNode.ViewItem != null)
                            {
                                // ファイラーキャビネットモニタ対象フォルダー設定が有効＆表示がオンのとき
                                if (navigationSelectedNode.ViewItem.IsEnabledMonitoringFolder && dtColumn.IsChecked)
                                {
                                    dtColumn.IsVisible = true;
                                }
                                else
                                {
                                    dtColumn.IsVisible = false;
                                }

                                // && binds tighter than ||, so the layout is applied when either
                                // (main browser and a focused navigation item exists) or
                                // (non-browser trigger and the file list shows a changed target).
                                if (i_executeAgent.Browser.Type.Equals(DtBrowserType.MainBrowser) && CDtCabinetGetListCommon.GetNavigationFocusedItem(i_executeAgent) != null || !IsBrowserTrigger(i_triggerType) && isFileListEqualsMonitorTarget)
                                {
                                    i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = gridView;
                                }
                            }
                        }
                    }
                    catch (Exception action_ex)
                    {
                        CDtDefines.Logger.LogErrorException(action_ex);
                    }
                };

                // UIへの反映
                // 警告ポップアップの表示がActionの終了後になる、という律儀な実装なので。。。。
                i_logicViewModel.Agent.Invoke(action);
            }
            finally
            {
                // There is no catch here, so an exception from Agent.Invoke itself propagates
                // through updateView to Execute's outer handler.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("updateUnreadColumnInfo"));
            }
        }
        #endregion

        #region Public static Method
        /// <summary>
        /// ファイラーキャビネットモニタ対象の更新結果を画面表示に反映します。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_executeAgent">Execute時のAgent</param>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <param name="i_folderMonitorResultList">ファイラーキャビネットモニタの対象リスト</param>
        /// <returns>Result Data</returns>
        public static CDtResultData UpdateSeitonFaxMonitorTarget(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, DtFolderMonitorExecutorTriggerType i_triggerType, object i_folderMonitorResultList)
        {
            // A list of any other type, or null, becomes null, and updateView then returns null
            // without updating anything.
            IList<CDtUpdateTargetData> folderMonitorResultList = i_folderMonitorResultList as IList<CDtUpdateTargetData>;

            return updateView(i_logicViewModel, i_executeAgent, i_triggerType, folderMonitorResultList);
        }
        #endregion

        #region Private static Method
        /// <summary>
        /// プロトコルハンドラとキャビネットデータ取得
        /// 右クリックメニューからの情報がCDtCabinetGetList.csにあります。
        /// </summary>
        /// <param name="i_libraryRootPath">ライブラリ情報のアドレス</param>
        /// <param name="i_cabinetPath">キャビネットデータのアドレス</param>
        /// <param name="i_folderMonitorExecutorMessageBoxData">ファイラーキャビネットモニタ設定実行クラスMessageBoxData</param>
        /// <returns>取得結果</returns>
        private static CDtGetProtocolHandlerResultData getProtocolHandler(string i_libraryRootPath, string i_cabinetPath, CDtFolderMonitorExecutorMessageBoxData i_folderMonitorExecutorMessageBoxData)
        {
            CDtGetProtocolHandlerResultData returnResultData = new CDtGetProtocolHandlerResultData();
            // ResultData is created up front because every path below, the catch included, writes
            // into it.
            returnResultData.ResultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("getProtocolHandler"));
                
                // i_libraryRootPath からRootの情報を引っ張ってくる。
                CDtTreeItemViewModel rootNode = i_folderMonitorExecutorMessageBoxData.LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_libraryRootPath);
                // A missing root node is raised as an exception and reported through the catch
                // with code "281".
                if (rootNode == null)
                {
                    // ルートノードを探せなかったらエラー
                    throw new ArgumentException("CDtTreeItemViewModel is not found.", "i_libraryRootPath");
                }

                // A root view item that is not IDtRootItemInfo gives null here and ends in the
                // catch.
                IDtRootItemInfo rootItemInfo = rootNode.RootNode.ViewItem as IDtRootItemInfo;

                // RootにConnectしてなかったらConnectしてあげる。
                if (!rootItemInfo.IsConnected)
                {
                    // An unconnected root is connected first, which may show UI under the owner
                    // window; a failed connect copies its result, error message, type and details
                    // and returns with no handler.
                    CDtResultData connectResult = rootItemInfo.Connect(i_folderMonitorExecutorMessageBoxData.OwnerWindowInfo, i_folderMonitorExecutorMessageBoxData.LogicViewModel);
                    if (!DtResultType.Success.Equals(connectResult.Result))
                    {
                        returnResultData.ResultData.Result = connectResult.Result;
                        returnResultData.ResultData.ErrorMessageData = connectResult.ErrorMessageData;
                        returnResultData.ResultData.ErrorType = connectResult.ErrorType;
                        returnResultData.ResultData.DetailData = connectResult.DetailData;
                        return returnResultData;
                    }
                }

                // RootにConnectしてからCabinetを探してくる。
                CDtCabinet cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_cabinetPath, rootItemInfo, i_folderMonitorExecutorMessageBoxData.OwnerWindowInfo, i_folderMonitorExecutorMessageBoxData.LogicViewModel, new CDtResultData());
                // The lookup's own result object is discarded; a null cabinet is reported with
                // code "271".
                if (cabinet == null)
                {
                    // キャビネットが取得できない
                    CDtDefines.Logger.LogComment(15, "It failed in the acquisition of CDtCabinet. {0} at {1}", i_libraryRootPath, "CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("getProtocolHandler"));
                    returnResultData.ResultData.Result = DtResultType.Failure;
                    returnResultData.ResultData.ErrorType = DtResultErrorType.Error;
                    returnResultData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("271"));
                    return returnResultData;
                }

                // On success ResultData keeps its initial Result and only the handler and
                // capability are filled.
                returnResultData.ProtocolHandler = cabinet.ProtocolHandler;
                returnResultData.CabinetCapability = cabinet.CabinetCapability;
            }
            catch (Exception ex)
            {
                // Both outputs are cleared so that callers testing the Result never see a stale
                // handler.
                CDtDefines.Logger.LogErrorException(ex); 
                returnResultData.ResultData.Result = DtResultType.Failure;
                returnResultData.ResultData.ErrorType = DtResultErrorType.Error;
                returnResultData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("281"));
                returnResultData.ProtocolHandler = null;
                returnResultData.CabinetCapability = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("getProtocolHandler"), "Result = {0}", returnResultData.ResultData.Result);
            }

            return returnResultData;
        }

        /// <summary>
        /// 聖王FAX設定ファイルのパスをとってくる。
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_cabinetCapability">キャビネット機能データ</param>
        /// <param name="i_configFileLocation">聖王FAX設定ファイルのアドレス</param>
        /// <returns>聖王FAX設定ファイルのパス</returns>
        [CLSCompliant(false)]
        public static string GetSeitonFaxConfigFilePath(IDtProtocolHandler i_protocolHandler, CDtCabinetCapability i_cabinetCapability, string i_configFileLocation)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("GetSeitonFaxConfigFilePath"));
                if (i_protocolHandler == null) throw new ArgumentException("i_protocolHandler is null.", "i_protocolHandler");
                if (i_cabinetCapability == null) throw new ArgumentException("i_cabinetCapability is null.", "i_cabinetCapability");
                if (String.IsNullOrEmpty(i_configFileLocation)) throw new ArgumentException("i_configFileLocation is null or empty.", "i_configFileLocation");

                try
                {
                    // Earlier downloaded copies are deleted under the temporary path on every
                    // call; a failed delete is logged and ignored.
                    CDtConvertPdfUtility.DeleteSubFolder(CDtSeitonFaxUtility.TemporarySeitonFaxPath);
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }

                CDtFileItem seitonConfigItem = CDtCommonDataUtility.CreateFileItem(i_configFileLocation);

                string seitonFaxConfigPath = string.Empty;
                // With direct file reference the handler returns a readable path and nothing is
                // downloaded.
                if (i_cabinetCapability.FileDirectReference)
                {
                    // キャビネット機能のファイル直接参照が可能ならば、
                    seitonFaxConfigPath = i_protocolHandler.GetDirectReferencePath(seitonConfigItem);
                }
                else
                {
                    // 不能ならば

                    // 作成先を決める
                    string fileSavePath = String.Empty;

                    // 作成先は一時フォルダー + 乱数。既に存在する場合は作り直す。
                    bool isNewFolderName = false;
                    // A new random folder name is tried until one does not exist; Next(999999999)
                    // gives 0 to 999999998, appended directly to the temporary path with no
                    // separator added here.
                    Random random = new Random();
                    while (!isNewFolderName)
                    {
                        // An existing folder only sets the flag back to false, so the loop draws
                        // another number.
                        fileSavePath = CDtSeitonFaxUtility.TemporarySeitonFaxPath + random.Next(999999999).ToString(CultureInfo.InvariantCulture);
                        if (System.IO.Directory.Exists(fileSavePath))
                        {
                            // 存在してるの？エラーじゃないの
                            isNewFolderName = false;
                        }
                        else
                        {
                            // フォルダを作る
                            isNewFolderName = true;
                            CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileSavePath, "CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("GetSeitonFaxConfigFilePath"));
                            System.IO.Directory.CreateDirectory(fileSavePath);
                        }
                    }

                    // The config file is downloaded into the new folder under a fixed file name,
                    // and that local path is returned.
                    string configFilePath = fileSavePath + System.IO.Path.DirectorySeparatorChar + "SeitonFAX.iwsf";
                    i_protocolHandler.Download(seitonConfigItem, configFilePath, true);

                    seitonFaxConfigPath = configFilePath;
                }
                return seitonFaxConfigPath;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Unlike the other helpers this method rethrows; CheckSeitonFaxConfigFile catches
                // the exception and returns null.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFolderMonitorExecutor." + CIwLogger.GetMethodName("GetSeitonFaxConfigFilePath"));
            }
        }

        /// <summary>
        /// Browserの情報を取りに行ったのかそうではないのか
        /// </summary>
        /// <param name="i_triggerType">トリガータイプ</param>
        /// <returns></returns>
        private static bool IsBrowserTrigger(DtFolderMonitorExecutorTriggerType i_triggerType)
        {
            // Only Navigation and FileList count as browser triggers; every other trigger, None
            // included, returns false.
            bool isNormalTrigger = false;

            // Navigation Key Select FileList
            if (i_triggerType.Equals(DtFolderMonitorExecutorTriggerType.Navigation) || i_triggerType.Equals(DtFolderMonitorExecutorTriggerType.FileList))
            {
                isNormalTrigger = true;
            }

            return isNormalTrigger;
        }
        #endregion

        #region Private static Field
        /// <summary>
        /// プロトコルハンドラ取得delegate
        /// </summary>
        private static GetProtocolHandlerDelegate s_getProtocolHandlerDelegate = new GetProtocolHandlerDelegate(getProtocolHandler);
        #endregion
    }
}
