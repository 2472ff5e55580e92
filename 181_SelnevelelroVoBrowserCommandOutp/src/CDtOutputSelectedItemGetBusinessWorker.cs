/*
 * Resolves what an output command acts on and returns it as the DetailData of a CDtResultData.
 * RunWorkerSync reads an object[] argument and branches on its exact shape. A working folder
 * passes the selection through unchanged. A search result being sent is turned into fax items
 * fetched from the cabinet. Any other folder becomes a library item list, where folders and
 * cabinets are expanded through the paged listing in getItemList. A cabinet with a view item list
 * produces a reply-number property table. Exceptions are logged and turned into message data on
 * the result rather than rethrown, and the DoWork handler wraps the synchronous result for
 * RunWorkerAsync callers.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Reflection;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// [OutputSelectedItemGet]用バックグラウンドワーカー。
    /// </summary>
    public class CDtOutputSelectedItemGetBusinessWorker : CDtOuterCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// バックグラウンドワーカーを初期化する。
        /// </summary>
        public CDtOutputSelectedItemGetBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Hooking DoWork here makes RunWorkerAsync run the same RunWorkerSync logic, with
                // the argument arriving through e.Argument.
                this.DoWork += this.doWorkOutputSelectedItemGetHandler;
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
        /// ビジネス処理の実行メソッド
        /// </summary>
        /// <param name="sender">パラメータ</param>
        /// <param name="e">イベント引数</param>
        /// <remarks>デリゲートメソッドから呼ばれることを想定しています。</remarks>
        private void doWorkOutputSelectedItemGetHandler(
            object sender,
            DoWorkEventArgs e)
        {
            // Declared before the try so the finally block can publish it as e.Result on every
            // path.
            CDtResultData resultData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                resultData = new CDtResultData();

                // RunWorkerSync catches its own failures and returns its own CDtResultData, so
                // that whole object becomes DetailData of the outer result created here.
                object resultDetail = this.RunWorkerSync(e.Argument);

                if (resultDetail != null)
                {
                    resultData.Result = DtResultType.Success;
                    resultData.DetailData = resultDetail;

                    var dic = resultDetail as IDictionary<string, string>;
                    if (dic != null)
                    {
                        foreach (KeyValuePair<string, string> item in dic)
                        {
                            // Each key/value pair is written to the log at level 15, but only when
                            // the detail object is a string dictionary.
                            CDtDefines.Logger.LogComment(15, "OutputSelectedItemGet:Key={0} Vallue={1} at {2}", item.Key, item.Value, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        }
                    }
                }
                else
                {
                    resultData.Result = DtResultType.None;
                }
            }
            catch (System.Net.WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The helper fills the error fields of resultData from the web exception; Result
                // is not set in this branch.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;

                // Any other failure yields Result None and message MG_FLV_0019 with the error-code
                // property looked up by "001".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Set in finally so that the completed event receives a result even after an
                // exception.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 同期的にバックグラウンドで処理を行います。
        /// </summary>
        /// <param name="i_argument">処理で利用する値</param>
        /// <returns>処理結果</returns>
        public object RunWorkerSync(object i_argument)
        {
            // A non-array argument becomes null here, so no branch runs and an empty CDtResultData
            // with no DetailData is returned.
            object[] args = i_argument as object[];

            CDtResultData resultData = new CDtResultData();

            try
            {
                // Only two shapes are recognized: [tree item, view item list, bool send flag] for
                // output folder resolution, and [cabinet, view item list] for reply numbers. Any
                // other length or element type leaves DetailData null.
                if (args != null)
                {
                    // 出力用フォルダ解決の為
                    if (args.Length == 3 && args[0] is CDtTreeItemViewModel && args[1] is IList<IDtViewItemInfo> && args[2] is bool)
                    {
                        var to = args[0] as CDtTreeItemViewModel;

                        if (to != null)
                        {
                            // The send flag only matters when the target is a search result; for a
                            // working folder or a library it is not consulted.
                            bool isSend = (bool)args[2];
                            if (to.ViewItem is CDtWorkingFolder)
                            {
                                // 「ダウンロード」フォルダか「送信トレイ」フォルダでのダウンロード出力はPropertyの解決はできないので終了
                                object[] itemListDetail = new object[] { args[1] };
                                // The selection is returned unchanged, wrapped as a one-element
                                // object[], because no properties can be resolved for these
                                // folders.
                                resultData.DetailData = itemListDetail;
                            }
                            else if (isSend && to.ViewItem is CDtSearchItemWrapper)
                            {
                                var viewItemInfoList = args[1] as IList<IDtViewItemInfo>;

                                // The fax path yields object[] { faxItems }, with every item
                                // fetched again from the cabinet.
                                resultData.DetailData = getFaxDetailItemList(to, viewItemInfoList);
                            }
                            else
                            {
                                var viewItemInfoList = args[1] as IList<IDtViewItemInfo>;
                                // The library path yields object[] { root address, items to
                                // output, view items to register }.
                                resultData.DetailData = getLibraryItemList(to, viewItemInfoList);
                            }
                        }
                    }
                    else if (args.Length == 2 && args[0] is CDtCabinet && args[1] is IList<IDtViewItemInfo>)
                    {
                        var cabinet = args[0] as CDtCabinet;
                        // DetailData stays null when reply numbers are disabled for the cabinet or
                        // the list cast fails.
                        if (CDtReplyNumberCommon.CheckReplyNumberEnabled(cabinet))
                        {
                            var viewItemInfoList = args[1] as IList<IDtViewItemInfo>;
                            if (viewItemInfoList != null)
                            {
                                resultData.DetailData = CDtReplyNumberCommon.CreateReplyNumberPropertyTable(this.LogicViewModel, cabinet, this.CabinetPlugInDataManager, viewItemInfoList);
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;
                resultData.ErrorType = DtResultErrorType.Error;
                // The same lower code "002" feeds both the user message and the output-bar
                // exception, so the two report matching codes.
                string lowerData = "002";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(lowerData));

                // The caller receives a CDtOutputBarException wrapping the access error instead of
                // item data.
                resultData.DetailData = createOutputBarException(ex, lowerData);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;

                // args[0] is passed as the view item when it is one, otherwise null; args is
                // non-null here because these calls only run inside the args check.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, args[0] as IDtViewItemInfo);

                resultData.DetailData = ex;
            }
            catch (System.Net.WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Same mapping as in the DoWork handler; DetailData is left unset for web errors.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.None;
                // The raw exception becomes the detail, with message MG_FLV_0019 and error-code
                // property "011".
                resultData.DetailData = ex;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }

            return resultData;
        }

        /// <summary>
        /// [出力トレイ]に登録するアイテムのリストを取得します。
        /// </summary>
        /// <param name="i_directoryItem">アイテムを取得したいフォルダーを持つディレクトリーアイテム。</param>
        /// <param name="i_targetItemInfoList">出力の対象となるビューアイテム情報の一覧。</param>
        /// <returns>[出力トレイ]に登録するアイテムのリスト。</returns>
        /// <remarks>
        /// CDtCabinetPlugIn#GetListParameterメソッドからの部分リストに関する処理の切り出し。
        /// </remarks>
        private static object[] getLibraryItemList(CDtTreeItemViewModel i_directoryItem, IList<IDtViewItemInfo> i_targetItemInfoList)
        {
            // viewItemInfoList starts as a copy of the selection and grows with wrappers for files
            // found inside selected folders; itemList gathers the items actually output.
            IList<IDtViewItemInfo> viewItemInfoList = new Collection<IDtViewItemInfo>();
            IList<CDtItem> itemList = new Collection<CDtItem>();

            // DownLoadFolder上位のCabinetItemを取得。Libraryの親フォルダを使用する。
            CDtCabinet cabinetItem = null;
            // The cabinet comes from the logical root when one exists; otherwise it is picked up
            // later from a selected cabinet entry.
            if (i_directoryItem.LogicalRootNode != null)
            {
                cabinetItem = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
            }

            foreach (var viewItemInfo in i_targetItemInfoList)
            {
                viewItemInfoList.Add(viewItemInfo);

                // ファイルで出力
                var fileItem = viewItemInfo as CDtFileItemWrapper;
                if (fileItem != null)
                {
                    CDtItem targetItem = fileItem.Item;

                    // For a Therefore library the file item is rebuilt from its location path, and
                    // its leaf name is replaced by the summary name built from the cabinet.
                    if ((cabinetItem != null) && (cabinetItem.IsThereforeLibrary))
                    {
                        // Thereforeライブラリのときはフォルダのパスからアイテムの取得用のパスを作成する。
                        targetItem = CDtCommonDataUtility.CreateFileItem(fileItem.Location);

                        targetItem.FileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(cabinetItem, fileItem);
                    }

                    itemList.Add(targetItem); // ファイルの取得
                    continue;
                }
                else
                {
                    // FAXで出力
                    var faxItem = viewItemInfo as CDtFaxItemWrapper;
                    if (faxItem != null)
                    {
                        itemList.Add(faxItem.Item); // ファックスドキュメントアイテムの取得
                        continue;
                    }
                    else
                    {
                        var folderItem = viewItemInfo as CDtFolderItemWrapper;
                        var cabinetItemCabinet = viewItemInfo as CDtCabinet;
                        // Folder and cabinet entries are both added themselves and then expanded
                        // into the files they contain.
                        if (folderItem != null || cabinetItemCabinet != null)
                        {
                            if (folderItem != null)
                            {
                                itemList.Add(folderItem.Item); // フォルダの取得
                            }
                            else
                            {
                                // A cabinet entry is represented by its library item, which keeps
                                // the cabinet's leaf name.
                                CDtItem library = CDtCabinetGetListCommon.GetLibraryItem(cabinetItemCabinet);
                                library.FileLeafName = cabinetItemCabinet.FileLeafName;
                                itemList.Add(library);
                            }

                            // キャビネットのアイテムを取得。出力トレイにも登録する。
                            if (i_directoryItem.LogicalRootNode == null)
                            {
                                // With no logical root, the cabinet used for listing is replaced
                                // by the current entry cast to CDtCabinet, and it stays in effect
                                // for the entries that follow.
                                cabinetItem = cabinetItemCabinet;
                            }

                            // Subfolder entries returned by the listing are skipped rather than
                            // descended into; only direct file items are added.
                            foreach (CDtItem item in getItemList(viewItemInfo.Address, cabinetItem))
                            {
                                // ディレクトリの場合は何もしない
                                if (item is CDtFolderItem)
                                {
                                    continue;
                                }

                                // ファイルの場合
                                var targetItem = item as CDtFileItem;
                                if (targetItem != null)
                                {
                                    // 出力対象アイテムへの追加
                                    itemList.Add(item); // フォルダ配下のアイテムの取得

                                    // 出力トレイ登録対象アイテムへの追加
                                    CDtFileItemWrapper wrapper = CDtFileItemWrapper.CreateInstance(targetItem);

                                    // The new wrapper makes files found inside folders also get
                                    // registered in the output tray, next to the originally
                                    // selected entries.
                                    viewItemInfoList.Add(wrapper);
                                }
                            }
                        }
                    }
                }
            }

            // Example: selecting one file and one folder holding two files gives three output
            // items and three view item entries, preceded by the root node's address.
            return new object[] { i_directoryItem.RootNode.ViewItem.Address, itemList, viewItemInfoList };
        }

        /// <summary>
        /// 出力対象となるアイテムの情報を取得します。
        /// </summary>
        /// <param name="urlString">出力対象フォルダURL文字列。</param>
        /// <param name="cabinet">キャビネット。</param>
        /// <returns>出力対象アイテムの情報。</returns>
        /// <remarks>キャビネットから配下のすべてのアイテムを取得する。</remarks>
        private static IList<CDtItem> getItemList(string urlString, CDtCabinet cabinet)
        {
            // The folder is addressed by URL, and pages of at most ItemListMaxCount items are
            // requested from the cabinet.
            CDtItem item = CDtCommonDataUtility.CreateItem(urlString, DtItemType.FOLDER);
            int maxCount = cabinet.ItemListMaxCount;
            string continueId = null;
            IList<CDtItem> itemList = new List<CDtItem>();

            try
            {
                do
                {
                    IList<CDtItem> continueResultDetail = new Collection<CDtItem>();

                    // continueId starts null to request the first page; the cabinet sets it
                    // through ref while more pages remain, and the loop ends once it comes back
                    // null.
                    IList<CDtItem> records = cabinet.GetItemList(item, null, null, maxCount, ref continueId, ref continueResultDetail);

                    if (records != null)
                    {
                        foreach (var rec in records)
                        {
                            // Items the check utility identifies as fax configuration files are
                            // left out of the result.
                            if (!CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(rec.FileLeafName, rec.FileType))
                            {
                                itemList.Add(rec);
                            }
                        }
                    }
                }
                while (continueId != null);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Rethrown after logging so that RunWorkerSync maps it to message data with the
                // selected view item.
                throw;
            }

            return itemList;
        }

        /// <summary>
        /// FAXを送信するFAXアイテムの情報を取得する。
        /// </summary>
        /// <param name="i_directoryItem">アイテムを取得したいフォルダーを持つディレクトリーアイテム。</param>
        /// <param name="i_targetItemInfoList">送信の対象となるビューアイテム情報の一覧。</param>
        /// <returns>FAXを送信するFAXアイテムの情報を取得する。</returns>
        private static object[] getFaxDetailItemList(CDtTreeItemViewModel i_directoryItem, IList<IDtViewItemInfo> i_targetItemInfoList)
        {
            // These ArgumentExceptions reach RunWorkerSync's general handler and are reported with
            // error-code property "011".
            if (i_directoryItem.LogicalRootNode == null)
            {
                throw new ArgumentException("CDtTreeItemViewModel.LogicalRootNode is null.");
            }

            var cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
            if (cabinet == null)
            {
                throw new ArgumentException("Cabinet is null.");
            }

            IList<CDtItem> itemList = new Collection<CDtItem>();
            foreach (var viewItemInfo in i_targetItemInfoList)
            {
                // Each selected entry's ItemInfo is fetched again with the cabinet's extension
                // properties; a single non-fax result aborts the whole list.
                var faxItem = cabinet.GetItem(cabinet.ExtensionProperties, null, viewItemInfo.ItemInfo as CDtItem) as CDtFaxItem;

                if (faxItem == null)
                {
                    throw new ArgumentException("GetItem failed.");
                }

                itemList.Add(faxItem);
            }

            return new object[] { itemList };
        }

        /// <summary>
        /// OutputBarException生成
        /// </summary>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_lowerData">個別番号</param>
        /// <returns>OutputBarException</returns>
        private static CDtOutputBarException createOutputBarException(Exception i_innerException, string i_lowerData)
        {
            // The module ID is keyed by this type's namespace, and the error number is looked up
            // from the lower code.
            string moduleID = CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
            string errorCode = CDtBrowserErrorCodeManager.Instance.GetPropertyNumber(i_lowerData);

            return new CDtOutputBarException(i_innerException.Message, i_innerException, moduleID, errorCode);
        }
    }
}
