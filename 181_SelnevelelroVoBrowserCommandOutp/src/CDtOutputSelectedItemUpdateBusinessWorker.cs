/*
 * Records a fax send on the items that were sent: per recipient send counts and the client job ID
 * are written back to the cabinet. RunWorkerSync takes the exact argument [tree item, view item
 * list, target items, recipients, Guid]. It acts only when the tree item is a search result,
 * calling updateSendCountAndClientJobId, which issues one cabinet Update per fax item. The DoWork
 * handler only publishes an empty result, so the update happens through RunWorkerSync. Failures
 * are logged and mapped to message data on the result.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.CommonUI.FaxSendDialog;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// [OutputSelectedItemUpdate]用バックグラウンドワーカー
    /// </summary>
    public class CDtOutputSelectedItemUpdateBusinessWorker : CDtOuterCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// バックグラウンドワーカを初期化する。
        /// </summary>
        public CDtOutputSelectedItemUpdateBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Routes RunWorkerAsync to the handler below.
                this.DoWork += this.doWorkOutputSelectedItemUpdateHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// パラメーター
        /// </summary>
        /// <remarks>
        /// RunWorkerAsyncの引数として与えられたパラメーター。
        /// </remarks>
        public object Parameter { get; set; }

        /// <summary>
        /// ビジネス処理を実行するハンドラを定義します。
        /// </summary>
        /// <param name="sender">パラメータ</param>
        /// <param name="e">イベント引数</param>
        /// <remarks>デリゲートメソッドから呼ばれることを想定しています。</remarks>
        private void doWorkOutputSelectedItemUpdateHandler(
            object sender,
            DoWorkEventArgs e)
        {
            CDtResultData resultData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                resultData = new CDtResultData();
            }
            finally
            {
                // Published in finally so that the completed event always receives a result
                // object.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// ビジネスロジックメソッドを呼び出します。
        /// </summary>
        /// <param name="i_argument">処理で利用する値</param>
        /// <returns>処理結果</returns>
        public object RunWorkerSync(object i_argument)
        {
            object[] args = i_argument as object[];

            CDtResultData resultData = new CDtResultData();

            // Declared outside the try so that the CIwException handler can report the tree item's
            // view item.
            CDtTreeItemViewModel treeItem = null;
            try
            {
                if (args == null)
                {
                    // A non-array argument is answered with Result None and no update.
                    resultData.Result = DtResultType.None;

                    return resultData;
                }

                // All five element types must match exactly; the view item list in args[1] is
                // checked but not used.
                if (args.Length == 5 &&
                    args[0] is CDtTreeItemViewModel &&
                    args[1] is IList<IDtViewItemInfo> &&
                    args[2] is IList<CDtItem> &&
                    args[3] is IList<CDtFaxAddress> &&
                    args[4] is Guid)
                {
                    treeItem = args[0] as CDtTreeItemViewModel;
                    // Only search-result targets are updated; other folders return a default
                    // result.
                    if (treeItem != null &&
                        treeItem.ViewItem is CDtSearchItemWrapper)
                    {
                        var targetItemList = args[2] as IList<CDtItem>;
                        var recipientList = args[3] as IList<CDtFaxAddress>;

                        updateSendCountAndClientJobId(treeItem, targetItemList, recipientList, (Guid)args[4]); // 送信回数と送信要求IDのプロパティを更新
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;
                resultData.ErrorType = DtResultErrorType.Error;
                string lowerData = "002";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(lowerData));

                // The caller receives a CDtOutputBarException built from lower code "002",
                // matching the message.
                resultData.DetailData = createOutputBarException(ex, lowerData);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;

                IDtViewItemInfo viewItem = null;
                if (treeItem != null)
                {
                    viewItem = treeItem.ViewItem;
                }

                // viewItem is null when the failure came before the tree item was cast.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, viewItem);

                resultData.DetailData = ex;
            }
            catch (System.Net.WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Web failures are mapped by the shared helper, and DetailData stays unset.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;
                resultData.DetailData = ex;
                // Other failures carry the raw exception with message MG_FLV_0019 and error-code
                // property "011".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }

            return resultData;
        }

        /// <summary>
        /// 送信回数と送信要求IDを更新する
        /// </summary>
        /// <param name="i_directoryItem">アイテムを取得したいフォルダーを持つディレクトリーアイテム。</param>
        /// <param name="i_targetItemList">送信対象となるアイテム一覧。</param>
        /// <param name="i_recipientList">送信先一覧。</param>
        /// <param name="i_clientJobId">送信要求ID。</param>
        private static void updateSendCountAndClientJobId(CDtTreeItemViewModel i_directoryItem, IList<CDtItem> i_targetItemList, IList<CDtFaxAddress> i_recipientList, Guid i_clientJobId)
        {
            // These ArgumentExceptions are caught by RunWorkerSync's general handler.
            if (i_directoryItem.LogicalRootNode == null)
            {
                throw new ArgumentException("CDtTreeItemViewModel.RootFolder is null.");
            }

            var cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
            if (cabinet == null)
            {
                throw new ArgumentException("Cabinet is null.");
            }

            foreach (var targetItem in i_targetItemList)
            {
                var faxItem = targetItem as CDtFaxItem;
                if (faxItem != null)
                {
                    IList<CDtItemProperty> properties = new Collection<CDtItemProperty>();

                    // FaxSendCountListの更新
                    var faxSendCountItem = faxItem.ExtendProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendCountList");
                    if (faxSendCountItem == null)
                    {
                        faxSendCountItem = cabinet.ExtensionProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendCountList");
                        if (faxSendCountItem == null)
                        {
                            continue;
                        }

                        faxSendCountItem = faxSendCountItem.CloneExceptValue();
                    }

                    var sendCountList = faxSendCountItem.Value as IList<long>;
                    if (sendCountList == null)
                    {
                        // With no stored list, one count of 1 is created per recipient; for
                        // example, three recipients give [1,1,1] before the increments below.
                        sendCountList = new Collection<long>();

                        // NOTE: 基本的に存在しないはず
                        while (sendCountList.Count < i_recipientList.Count)
                        {
                            sendCountList.Add(1);
                        }
                    }

                    // Counts and recipients are matched by position, and only recipients that are
                    // CDtFaxAddressPreset with IsSend set are incremented. Example: [2,5] with the
                    // first preset sent and the second not gives [3,5].
                    foreach (var index in Enumerable.Range(0, sendCountList.Count))
                    {
                        var faxAddress = i_recipientList[index] as CDtFaxAddressPreset;
                        if (faxAddress != null)
                        {
                            if (faxAddress.IsSend)
                            {
                                sendCountList[index]++;
                            }
                        }
                    }

                    // Assigned back because the list may have been newly created above.
                    faxSendCountItem.Value = sendCountList;

                    properties.Add(faxSendCountItem);

                    var clientJobIdProperty = faxItem.ExtendProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxClientJobId");
                    // An existing non-null job ID is kept; only a missing or null one is filled
                    // from the cabinet's definition.
                    if (clientJobIdProperty == null || clientJobIdProperty.Value == null)
                    {
                        clientJobIdProperty = cabinet.ExtensionProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxClientJobId");

                        if (clientJobIdProperty == null)
                        {
                            // Skipping here also skips the Update below, so the send-count change
                            // for this item is not saved.
                            continue;
                        }

                        clientJobIdProperty = clientJobIdProperty.CloneExceptValue();
                        // The Guid is stored as its default string form of hyphen-separated hex
                        // groups.
                        clientJobIdProperty.Value = i_clientJobId.ToString();
                        properties.Add(clientJobIdProperty);
                    }

                    // Each fax item gets its own Update, with the send count alone or with a new
                    // job ID.
                    cabinet.Update(faxItem, properties);
                }
            }
        }

        /// <summary>
        /// OutputBarException生成
        /// </summary>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_lowerData">個別番号</param>
        /// <returns>OutputBarException</returns>
        private static CDtOutputBarException createOutputBarException(Exception i_innerException, string i_lowerData)
        {
            // The module ID comes from this namespace, and the error number from the lower code.
            string moduleID = CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
            string errorCode = CDtBrowserErrorCodeManager.Instance.GetPropertyNumber(i_lowerData);

            return new CDtOutputBarException(i_innerException.Message, i_innerException, moduleID, errorCode);
        }
    }
}
