/*
 * Reports how many items the cabinet's FAX history library holds. Execute attaches DoWork and
 * RunWorkerCompleted handlers to the base worker and starts it. The background handler connects
 * the cabinet if needed, runs a library search limited to one item and keeps the returned
 * CDtSearchItem. The completed handler reads HitCount from that item. Connection errors, an
 * unexpected search result and thrown exceptions are turned into result data and message data,
 * which the completed handler shows on Failure. On success it shows MG_FHL_0036 or MG_FHL_0037
 * depending on whether the count is above 80000.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// FAX履歴ライブラリ件数取得コマンド
    /// </summary>
    public class CDtFaxLibraryTotalCountGetCommand : CDtCommandBase
    {
        #region フィールド
        /// <summary>
        /// 取得最大数
        /// </summary>
        private readonly int GET_ITEM_MAX_COUNT = 1;

        /// <summary>
        /// 格納件数の変更を促すメッセージを表示する最大件数
        /// </summary>
        private readonly int MESSAGE_CHANGE_ITEM_COUNT = 80000;
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// コマンド実行中のマウスカーソル
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親となるナビゲーションツリーアイテム</param>
        /// <exception cref="System.ArgumentNullException">引数がnullの場合</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">引数が不正な場合</exception>
        public CDtFaxLibraryTotalCountGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion コンストラクタ

        #region パブリックメソッド
        /// <summary>
        /// コマンドを実行する
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Handlers are attached inside Execute rather than the constructor, so they are in
                // place just before RunWorkerAsync starts the work.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ((BackgroundWorker)base.Worker).RunWorkerCompleted += getTotalCountWorkerRunWorkerCompletedEventHandler;
                ((BackgroundWorker)base.Worker).DoWork += doGetTotalCountWorkEventHandler;
                ((BackgroundWorker)base.Worker).RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プライベートメソッド
        #region ドキュメント件数取得
        /// <summary>
        /// 件数取得ハンドラー
        /// </summary>
        /// <param name="sender">イベント送信元（このメソッドでは使用しない）</param>
        /// <param name="e">イベント情報</param>
        private void doGetTotalCountWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // The result is created before the try so every catch block and the finally can fill
            // it and publish it.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A connection is attempted only when the cabinet is not yet connected; an already
                // connected cabinet goes straight to the search check.
                if (!Cabinet.IsConnected)
                {
                    // キャビネットが未接続の場合は、接続を行う。
                    CDtResultData connectCabinetResult = Cabinet.Connect(OwnerWindowInfo, LogicViewModel);

                    if (!DtResultType.Success.Equals(connectCabinetResult.Result))
                    {
                        // A non-success connect copies all four fields of its result, so the
                        // completed handler sees the connect error unchanged. A successful connect
                        // with a pending cancellation instead marks the result as canceled.
                        result.Result = connectCabinetResult.Result;
                        result.ErrorMessageData = connectCabinetResult.ErrorMessageData;
                        result.ErrorType = connectCabinetResult.ErrorType;
                        result.DetailData = connectCabinetResult.DetailData;
                    }
                    else if (((BackgroundWorker)base.Worker).CancellationPending)
                    {
                        // RunWorkerCompletedで使用するCanceledフラグをたてる。
                        CDtCabinetUtility.SetCommandCanceledResultData(result);
                    }
                }

                // The search runs only while the result still reports Success, so a connect
                // failure or a cancellation skips it.
                if (result.Result.Equals(DtResultType.Success))
                {
                    // The criteria come from the cabinet address. GET_ITEM_MAX_COUNT of 1 asks for
                    // a single entry, expected to be a CDtSearchItem whose HitCount the completed
                    // handler displays.
                    CDtLibraryItem criteria = new CDtLibraryItem(Cabinet.Address);

                    // 取得処理
                    IList<CDtItem> items = new Collection<CDtItem>();
                    // items is passed by ref, but only the returned list is checked afterwards.
                    IList<CDtItem> searchItemList = Cabinet.GetSearchItemList(criteria, GET_ITEM_MAX_COUNT, ref items);

                    // Documentを一件取得出てくるはず
                    if (searchItemList != null && searchItemList.Count == GET_ITEM_MAX_COUNT && searchItemList[0] is CDtSearchItem)
                    {
                        // The search must return exactly one CDtSearchItem. Null, an empty list,
                        // more than one entry or a different item type gives Failure with
                        // MG_FLV_0019 and code 001.
                        result.DetailData = searchItemList[0];

                    }
                    else
                    {
                        result.Result = DtResultType.Failure;
                        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Out-of-memory handling is delegated to SetOutOfMemoryMessage, which receives the
                // tree item and the view model.
                CDtMessageDataCommon.SetOutOfMemoryMessage(result, NavigationTreeItem, LogicViewModel);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Web errors get their message from SetErrorMessageCaseWebExcetion. Unlike the
                // catches below, this one does not set Result to Failure itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // A CIwException becomes Failure with a scenario message built for this cabinet.
                result.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, result, Cabinet);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Any other exception becomes Failure with MG_FLV_0019 and code 011. This general
                // catch must stay last so the more specific types above are reached first.
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // This is assigned in finally so every path, including a caught exception, reaches
                // the completed handler.
                e.Result = result;

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バックグラウンド処理の完了時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント発行源</param>
        /// <param name="e">イベント情報</param>
        private void getTotalCountWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // 結果
                CDtResultData result = e.Result as CDtResultData;

                // エラーの場合
                if (DtResultType.Failure.Equals(result.Result))
                {
                    // Failure shows the stored error message; Cancel and Success show nothing at
                    // this point.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                }

                // 正常終了した場合
                if (result.Result.Equals(DtResultType.Success))
                {
                    // DetailData holds the CDtSearchItem stored by the background handler. If it
                    // is any other type, the cast gives null and no message is shown.
                    CDtSearchItem searchItem = result.DetailData as CDtSearchItem;
                    if (searchItem != null)
                    {
                        string messageId = null;


                        // The limit is inclusive: a HitCount of 80000 shows MG_FHL_0036, while
                        // 80001 shows MG_FHL_0037.
                        if (searchItem.HitCount <= MESSAGE_CHANGE_ITEM_COUNT)
                        {
                            messageId = "MG_FHL_0036";
                        }
                        else
                        {
                            messageId = "MG_FHL_0037";
                        }

                        // HitCount is passed as the argument of whichever message was chosen.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            OwnerWindowInfo.OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData(messageId, searchItem.HitCount));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion プライベートメソッド
    }
}
