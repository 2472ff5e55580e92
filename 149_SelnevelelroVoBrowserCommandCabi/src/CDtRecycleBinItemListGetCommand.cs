/*
 * Fetches the recycle bin item list on a background worker and updates the file list and recycle
 * bin state when the fetch finishes. One constructor records whether the next current item should
 * be selected. The other applies a filter condition to the recycle bin on the UI thread. Execute
 * relies on the base to cancel other executing list-get commands, attaches the progress handler
 * and the base DoWork handler, and starts the worker. The base handler calls the GetItemList
 * override here, which delegates to CDtRecycleBinGetItemListCommon and maps known exceptions to
 * Failure results. ListGetCompletedEventHandler applies cancel correction, then stops on Cancel,
 * shows a message box on Failure, or refreshes the list on success.
 */
using System;
using System.ComponentModel;
using System.IO;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ゴミ箱アイテムリスト取得コマンドクラス
    /// </summary>
    public class CDtRecycleBinItemListGetCommand : CDtListGetCommandBase
    {
        /// <summary>
        /// 次カレントアイテム選択可能を表す値を格納する変数
        /// </summary>
        /// <value>trueの場合は次カレントアイテム選択可能</value>
        private bool m_nextCurrentItemSelectable = false;

        /// <summary>
        /// 本クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデルのインスタンスを指定します。</param>
        /// <param name="i_commandParameter">コマンドのパラメータを指定します。</param>
        /// <param name="i_selectedNavigationTreeItem">ナビゲーションツリーで選択された項目を指定します。</param>
        /// <param name="i_nextCurrentItemSelectable">次カレントアイテム選択可能を指定します。</param>
        public CDtRecycleBinItemListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem, bool i_nextCurrentItemSelectable)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
            // Read only in ListGetCompletedEventHandler, to decide whether the next current item
            // is selected after a successful fetch.
            m_nextCurrentItemSelectable = i_nextCurrentItemSelectable;
        }

        /// <summary>
        ///  本クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデルのインスタンスを指定します。</param>
        /// <param name="i_commandParameter">コマンドのパラメータを指定します。</param>
        /// <param name="i_selectedNavigationTreeItem">ナビゲーションツリーで選択された項目を指定します。</param>
        /// <param name="i_filterCondition">フィルタ条件を指定します。</param>
        public CDtRecycleBinItemListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem, CDtCategoryRecycleBinFilterCondition i_filterCondition)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
            // A command built with a filter never selects the next current item.
            m_nextCurrentItemSelectable = false;

            //フィルタ条件を更新(フィルタ条件の更新はワーカースレッドに入る前にUIスレッドで行う必要がある)
            CDtCategoryRecycleBin recycleBin = this.NavigationTreeItem.ViewItem as CDtCategoryRecycleBin;
            // The filter is applied only when the navigation item's view item is a
            // CDtCategoryRecycleBin; otherwise it is ignored.
            if (recycleBin != null)
            {
                // A null filter is replaced by a new default condition, so FilterCondition is
                // never set to null here.
                recycleBin.FilterCondition = i_filterCondition == null ? new CDtCategoryRecycleBinFilterCondition() : i_filterCondition;
            }
        }

        /// <summary>
        /// 初期化処理を行い、コマンドの引数に基づいた処理を実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // MethodBase.GetCurrentMethod().DeclaringType names the declaring class, so these
                // logs show this class even for a subclass, unlike the GetType().Name used in the
                // base.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // 実行中アクションコマンド無効実行
                base.Execute();

                // The handlers are attached after base.Execute has asked the invoker to cancel
                // other list-get commands and has cleared this command's cancel flag.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ListGetWorkerProgressChangedEventHandler);
                // The base DoWork handler is used, and it calls this class's GetItemList override.
                this.Worker.DoWork += new DoWorkEventHandler(this.DoGetItemListWorkEventHandler);

                // The navigation item becomes DoWorkEventArgs.Argument. The shown DoWork handler
                // does not read it and uses this.NavigationTreeItem instead.
                this.Worker.RunWorkerAsync(this.NavigationTreeItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        } // method

        #region Command processes

        /// <summary>
        /// ListGetProcess処理中発生イベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントデータ</param>
        protected override void ListGetWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The progress handler only writes start and end logs; no progress is applied to
                // the view.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        } // method

        /// <summary>
        /// ListGetProcess処理完了発生イベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントデータ</param>
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
                // CheckNullArgument
                if (e == null)
                {
                    // This path is taken only when e is null, and ValidateArgument receives it
                    // under the name "e".
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // The correction runs before the result is read, so a canceled command follows the
                // Cancel path below even when its fetch succeeded.
                CorrectToCancelResult(e);

                CDtResultData resultData = e.Result as CDtResultData;
                // A canceled fetch shows no message and leaves the list unchanged. The search pane
                // is still updated in finally.
                if (resultData.Result.Equals(DtResultType.Cancel))
                {
                    // 取消しは失敗の方法でない。何もしない
                    return;
                }
                // On Failure the error message is shown in a message box over the owner window,
                // and the list is left unchanged.
                if (resultData.Result.Equals(DtResultType.Failure))
                {
                    // 失敗した。メッセボックスを表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    // その他でエラーが起こった場合の処理。戻る
                    return;
                }
                // Set only by the first constructor.
                if (m_nextCurrentItemSelectable)
                {
                    // The next current item is chosen from the file list items selected now.
                    CDtCabinetCommandUtility.SelectNextCurrentItem(this.LogicViewModel.Agent, this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems);
                }
                // The navigation file list collection is refreshed from the tree item after the
                // fetch; true is passed as the second argument.
                UpdateNaviFileListObservableCollection(NavigationTreeItem, true);

                #region ごみ箱のアイテム有無を設定する
                CDtRecycleBin rec = NavigationTreeItem.ViewItem as CDtRecycleBin;
                // The flag follows the cached sub-folder file count: 0 entries sets false, while 3
                // entries sets true. The overflow message after this block is shown on every path
                // that reaches it.
                if (NavigationTreeItem.CacheItems.SubFolderFileInfos.Count.Equals(0))
                {
                    rec.IsRecycleBinItemcount = false;
                }
                else
                {
                    rec.IsRecycleBinItemcount = true;
                }
                #endregion

                //メッセージ表示(データ取得成功/失敗にかかわらずメッセージを表示する)
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
            }
            finally
            {
                //検索ペインのコントロールの入力可データを更新する
                this.UpdateDetailSearchPaneControl(this.NavigationTreeItem);

                // The search pane update just above runs on every exit, including the Cancel and
                // Failure returns.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        } // method

        #endregion

        #region Worker processes
        /// <summary>
        /// ゴミ箱アイテムリストを取得します。
        /// </summary>
        /// <returns>取得するゴミ箱アイテムリストの実行結果データを返します。</returns>
        protected override CDtResultData GetItemList()
        {
            // This object is passed to GetRecycleBinItemList, which records its outcome in it, and
            // catch clauses below mark it Failure; the same object is returned at the end.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // This start log is paired with the end log in finally, which also records the
                // result.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                //ゴミ箱リストを取得
                CDtRecycleBinGetItemListCommon.GetRecycleBinItemList(this.LogicViewModel, this.Cabinet
                                                                    , this.NavigationTreeItem, this.Worker
                                                                    , this.ViewItemInfoList, resultData);
            }
            #region 例外発生時のエラーメッセージ対応
            catch (CDtUnauthorizedAccessException exception)
            {
                // The message ID is chosen by a cabinet-dependent helper. The error code property
                // is looked up by the exception's _ReturnCode, as in most clauses here.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception
                                        , CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(Cabinet),
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtCredentialException exception)
            {
                // Credential errors use MG_FLV_0010.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0010,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtAccessDeniedException exception)
            {
                // Access-denied errors share MG_FLV_0019 with the argument, general DMS and
                // CIwException clauses.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDMSArgumentException exception)
            {
                // Argument errors also map to MG_FLV_0019.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtDMSNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                // This is the only clause that also sets ErrorType to Error.
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0040,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException exception)
            {
                // As for unauthorized access, the message ID depends on the cabinet.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception
                                        , CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(Cabinet),
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (IOException exception)
            {
                // The IOException clause uses the fixed code property "101", because no return
                // code is taken from this exception.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0045,
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (CDtResourceThresholdException exception)
            {
                // Resource threshold errors use MG_FLV_0230.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0230,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtRecycleMaxCountOverException exception)
            {
                // Recycle bin count-over errors use MG_FLV_0351.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0351,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtRecycleDiskFullException exception)
            {
                // Recycle bin disk-full errors use MG_FLV_0352.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0352,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtOperationTimeoutException exception)
            {
                // Timeouts use MG_THR_0006.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_THR_0006,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDuplicatedConnectionException exception)
            {
                // Duplicated connections use MG_THR_0007.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_THR_0007,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDMSException exception)
            {
                // This clause sits after the specific DMS types, and C# rejects a clause for a
                // derived type placed after its base, so new specific clauses belong above it.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CIwException exception)
            {
                // Exceptions not caught in this method propagate to the base worker handler's
                // catch clauses, such as WebException, OutOfMemoryException and the general one.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0019,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            #endregion
            finally
            {
                // The result is logged on every exit, including failures.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Result = {0}", resultData.Result);
            }
            // The method is reached after any catch clause here as well, so the caller gets a
            // result object rather than an exception for every listed type.
            return resultData;
        }
        #endregion
    }
}
