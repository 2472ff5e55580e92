/*
 * Builds the reply-number XML for items dragged out of, or copied from, the reply-number library.
 * It maps each file's path or address to the value of the reply-number property named in the
 * system settings, then hands that map to CDtOutputBarCommon, which writes the XML in the output
 * temp folder. CreateReplyNumberXml first checks that the cabinet's location is the configured
 * library. It then calls createReplyNumberPropertyTableForOuterDrag for drags outside the browser,
 * or CreateReplyNumberPropertyTable (through createReplyNumber) otherwise. Both paths call
 * listViewFaster before looking up each file, so a file lacking extended properties can get them
 * fetched, then search the cabinet's basic properties by reflection and fall back to the file's
 * extended properties. A null table means failure and produces nothing, while an empty one makes
 * an internal drag show an error message box.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    ///回答番号のXML作成に関する機能の共通部品クラスです。 
    /// </summary>
    public static class CDtReplyNumberCommon
    {
        /// <summary>
        /// 回答番号ライブラリにドキュメントが存在するか確認し回答番号XML作成処理を行います。
        /// </summary>
        /// <param name="i_cabinet">書庫インスタンス情報</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        /// <param name="i_targetItemInfoList">Dropされたアイテムリスト情報</param>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_replyNumberXmlFilePath">回答番号XML作成パス</param>
        /// <param name="i_isOuterDrag">ブラウザ外にドラッグしたか</param>
        /// <param name="i_isIncludeIweAtDrag">ドラッグした時にiweを含めるかどうか</param>
        /// <param name="i_exportPageFilePath">FAXページプリントにより生成されるPDFファイルのパス</param>
        /// <returns>回答番号XML作成成功時:作成したパス,失敗時:null</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:引数を null にできないことを検証してください", Justification = "<保留中>")]
        public static string CreateReplyNumberXml(CDtCabinet i_cabinet, CDtCabinetPlugInDataManager i_cabinetPlugInDataManager, IList<IDtViewItemInfo> i_targetItemInfoList, CDtLogicViewModel i_logicViewModel, string i_replyNumberXmlFilePath, bool i_isOuterDrag, bool i_isIncludeIweAtDrag, string i_exportPageFilePath)
        {
            //引数チェック
            if (i_logicViewModel == null)
            {
                // Reached only when the view model is null; the value returned by ValidateArgument
                // replaces it, so the later message box call depends on what that helper does with
                // a null argument.
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // The CDtCabinet argument binds to the root-item overload, so everything below runs
            // only when the cabinet's own location equals the configured reply-number library;
            // otherwise null is returned at the end with no message.
            if (CheckReplyNumberEnabled(i_cabinet))
            {
                //書庫内に回答番号ライブラリへのDrag&Drop時
                IDictionary<string, string> replyNumberPropertyTable = null;
                // Outside drags may include folders and cabinets whose files are enumerated and
                // keyed by GetFilePath, while the other path keys plain file items by their
                // Address.
                if (i_isOuterDrag)
                {
                    replyNumberPropertyTable = createReplyNumberPropertyTableForOuterDrag(i_logicViewModel,
                        i_cabinet,
                        i_cabinetPlugInDataManager,
                        i_targetItemInfoList,
                        i_isIncludeIweAtDrag);
                }
                else
                {
                    // 回答番号属性情報取得
                    replyNumberPropertyTable = CreateReplyNumberPropertyTable(
                    i_logicViewModel,
                    i_cabinet,
                    i_cabinetPlugInDataManager,
                    i_targetItemInfoList);
                }

                // A null table means the lookup failed (a missing property list or a reflection
                // error) and ends silently with null; only an empty table leads to the message
                // below.
                if (replyNumberPropertyTable != null)
                {
                    // 回答番号属性情報格納テーブルにデータが設定されているか
                    if (replyNumberPropertyTable.Count > 0)
                    {
                        ////今回はできるだけ現行のFAXページプリントと同じ設定にする。
                        if (replyNumberPropertyTable.Count == 1 && !string.IsNullOrEmpty(i_exportPageFilePath))
                        {
                            // With exactly one entry and a FAX page-print PDF, the single reply
                            // number is rekeyed to the PDF path, e.g. {"a.doc": "123"} becomes
                            // {pdfPath: "123"}; the loop takes the first key and breaks.
                            IDictionary<string, string> work = new Dictionary<string, string>();
                            foreach (string key in replyNumberPropertyTable.Keys)
                            {
                                work.Add(i_exportPageFilePath, replyNumberPropertyTable[key]);
                                break;
                            }
                            replyNumberPropertyTable = work;
                        }
                        try
                        {
                            // The XML always goes into the output temp folder; a caller-supplied
                            // path contributes only its file name.
                            string outputTempFolderPath = CDtOutputBarCommon.GetOutputTempFolderPath();
                            // An empty path (the drop case) leaves the file name to
                            // CreateFaxAddressXmlFile; for a right-click copy to
                            // C:\work\reply.xml, only reply.xml is passed on.
                            if (string.IsNullOrEmpty(i_replyNumberXmlFilePath))
                            {
                                //ドロップの場合
                                return CDtOutputBarCommon.CreateFaxAddressXmlFile(replyNumberPropertyTable,
                                    outputTempFolderPath);
                            }
                            else
                            {
                                //右クリックコピーの場合
                                string fileName = Path.GetFileName(i_replyNumberXmlFilePath);

                                return CDtOutputBarCommon.CreateFaxAddressXmlFile(replyNumberPropertyTable,
                                    outputTempFolderPath, fileName);
                            }
                        }
                        catch (CIwException)
                        {
                            // Only CIwException from the folder lookup or file creation becomes
                            // null; any other exception reaches the caller.
                            return null;
                        }

                    }
                    else
                    {
                        //回答番号属性が設定されていない
                        string errorMsg = CDtBrowserErrorCodeManager.Instance.GetProperty("071");
                        // The error text from the browser error-code table is wrapped into a
                        // browser message for the box below.
                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null,"MG_OTB_0083", errorMsg);
                        // Drags outside the browser show no message box and just fall through to
                        // return null.
                        if (!i_isOuterDrag)
                        {
                            // The box is shown through the view model's Agent, owned by the
                            // agent's window, instead of being called directly.
                            i_logicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_logicViewModel.Agent.OwnerWindow, messageData });
                        }
                    }
                }
            }

            // Reached when the cabinet is not the library, the table is null or empty, or no XML
            // path was returned above.
            return null;
        }

        /// <summary>
        /// 回答番号ライブラリにドキュメントが存在するか確認を行います。
        /// </summary>
        /// <param name="i_location">判定対象パス</param>
        /// <returns>判定結果(存在する：true 存在しない：false)</returns>
        public static bool CheckReplyNumberEnabled(string i_location)
        {
            // The library location comes from the system settings; an empty setting makes the
            // check return false.
            string replyNumberPath = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;

            if (!string.IsNullOrEmpty(i_location) && !string.IsNullOrEmpty(replyNumberPath))
            {
                // Case-insensitive prefix test: a location such as \\SRV\reply\doc1 matches a
                // library setting of \\srv\Reply.
                return i_location.StartsWith(replyNumberPath, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// 回答番号ライブラリにドキュメントが存在するか確認を行います。
        /// </summary>
        /// <param name="i_cabinet">チェックを行うキャビネット</param>
        /// <returns>判定結果(存在する：true 存在しない：false)</returns>
        public static bool CheckReplyNumberEnabled(CDtAbstractRootItemInfo i_cabinet)
        {
            // Unlike the string overload, this asks the cabinet to compare its location with the
            // setting through EqualsLocation, with the same case-insensitive rule, rather than
            // testing a prefix.
            string replyNumberPath = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;

            if (i_cabinet != null && !string.IsNullOrEmpty(replyNumberPath))
            {
                return i_cabinet.EqualsLocation(replyNumberPath, StringComparison.OrdinalIgnoreCase);
            }
            // A null cabinet or an unset library setting counts as not enabled.
            return false;
        }

        /// <summary>
        /// 回答番号属性情報を取得する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックモデル</param>
        /// <param name="i_cabinet">書庫ルートアイテム情報</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        /// <param name="i_targetItemInfoList">ドロップアイテム情報</param>
        /// <returns>回答番号属性情報</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:引数を null にできないことを検証してください", Justification = "<保留中>")]
        public static IDictionary<string, string> CreateReplyNumberPropertyTable(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtCabinetPlugInDataManager i_cabinetPlugInDataManager, IList<IDtViewItemInfo> i_targetItemInfoList)
        {
            //引数チェック
            if (i_targetItemInfoList == null)
            {
                // Runs only for a null list, leaving what happens to ValidateArgument.
                i_targetItemInfoList = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_targetItemInfoList, "i_targetItemInfoList");
            }

            IDictionary<string, string> replyNumberPropertyTable = new Dictionary<string, string>();

            // A null cabinet yields an empty table, not null, so CreateReplyNumberXml shows the
            // "not set" message for an internal drag.
            if (i_cabinet == null)
            {
                return replyNumberPropertyTable;
            }

            //属性情報作成
            if (!createReplyNumber(i_logicViewModel,
                                   i_cabinet,
                                   i_cabinetPlugInDataManager,
                                   i_targetItemInfoList,
                                   ref replyNumberPropertyTable))
            {
                // createReplyNumber fails when a file's basic or extended property list is null or
                // reflection fails; null makes the caller stop without a message.
                return null;
            }


            // Logs how many entries were found, tagged with the class and method name.
            CDtDefines.Logger.LogComment(15u,
                                         "CreateReplyNumber:Count={0} at {1}",
                                         new object[] { replyNumberPropertyTable.Count,
                                                        "CDtReplyNumberCommon." + CIwLogger.GetMethodName("CreateReplyNumberPropertyTable") });

            return replyNumberPropertyTable;
        }

        /// <summary>
        /// 他アプリからドラッグアンドドロップが行なわれた時の回答番号情報作成を行う
        /// </summary>
        /// <param name="i_logicViewModel">ロジックモデル</param>
        /// <param name="i_cabinet">書庫ルートアイテム情報</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        /// <param name="i_targetItemInfoList">ドロップアイテム情報</param>
        /// <param name="i_isIncludeIweAtDrag">ドロップファイルにiweを含めるか</param>
        /// <returns>回答番号情報</returns>
        private static IDictionary<string, string> createReplyNumberPropertyTableForOuterDrag(CDtLogicViewModel i_logicViewModel,
                                 CDtCabinet i_cabinet,
                                 CDtCabinetPlugInDataManager i_cabinetPlugInDataManager,
                                 IList<IDtViewItemInfo> i_targetItemInfoList,
                                 bool i_isIncludeIweAtDrag)
        {
            //引数チェック
            if (i_targetItemInfoList == null)
            {
                i_targetItemInfoList = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_targetItemInfoList, "i_targetItemInfoList");
            }

            // Unlike CreateReplyNumberPropertyTable, a null cabinet here returns null, which the
            // caller treats as a silent failure.
            if (i_cabinet == null)
            {
                return null;
            }

            // Keys are paths from CDtCabinet.GetFilePath and values are reply numbers;
            // Dictionary.Add throws ArgumentException on a repeated path, which the per-item catch
            // logs before moving to the next item.
            IDictionary<string, string> resultTable = new Dictionary<string, string>();
            // The property ID to search for is read once from the system settings and used for
            // every item.
            string fileproperty = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberProperty;

            //選択しているアイテムリストを対象に回答番号属性情報を検索
            foreach (IDtViewItemInfo item in i_targetItemInfoList)
            {
                try
                {
                    //他アプリファイルをドロップした時
                    if (typeof(CDtFileItemWrapper).Equals(item.GetType()))
                    {
                        // The preceding test compares the exact runtime type, so subclasses of the
                        // wrapper types, and any other item type, are skipped.
                        CDtFileItemWrapper fileItem = item as CDtFileItemWrapper;

                        if (!getReplyNumberProperty(i_logicViewModel,
                                                   i_cabinet,
                                                   i_cabinetPlugInDataManager,
                                                   null,
                                                   fileItem,
                                                   fileproperty,
                                                   resultTable,
                                                   i_isIncludeIweAtDrag))
                        {
                            CDtDefines.Logger.LogComment(15u,
                                                         "Not Found ReplyNumber Property[{0}] at {1}",
                                                         new object[] { fileproperty,
                                                            "CDtReplyNumberCommon." + CIwLogger.GetMethodName("createReplyNumberPropertyTableForOuterDrag") });
                            // One file without a usable reply-number property aborts the whole
                            // drag with null, discarding entries already collected.
                            return null;
                        }
                    }
                    //フォルダ、書庫をドロップした時
                    else if ((typeof(CDtFolderItemWrapper).Equals(item.GetType()) ||
                              typeof(CDtCabinet).Equals(item.GetType())))
                    {
                        // Only visible, string, text-type properties equal to the reply-number
                        // ID are passed on, the same filter getReplyNumberProperty applies, so the
                        // files are listed with just that property.
                        IList<CDtItemProperty> extendProperties = new List<CDtItemProperty>();

                        if (i_cabinet.ExtensionProperties != null)
                        {
                            foreach (CDtItemProperty itemProperty in i_cabinet.ExtensionProperties)
                            {
                                if (itemProperty.IsVisible && itemProperty.Format.Equals(typeof(string)) && itemProperty.TextType.Equals(DtTextType.Text) && itemProperty.Item.Equals(fileproperty))
                                {
                                    extendProperties.Add(itemProperty);
                                }
                            }
                        }

                        // The folder or cabinet address is expanded into its files, loaded with
                        // only the filtered extension properties; the dragged item itself is
                        // passed below as the parent for GetFilePath.
                        IList<CDtFileItemWrapper> fileItems = i_cabinet.GetFileItemsForCabinet(item.Address, i_cabinet, extendProperties);
                        foreach (CDtFileItemWrapper fileItem in fileItems)
                        {
                            if (!getReplyNumberProperty(i_logicViewModel,
                                                       i_cabinet,
                                                       i_cabinetPlugInDataManager,
                                                       item,
                                                       fileItem,
                                                       fileproperty,
                                                       resultTable,
                                                       i_isIncludeIweAtDrag))
                            {
                                CDtDefines.Logger.LogComment(15u,
                                             "Not Found ReplyNumber Property[{0}] at {1}",
                                             new object[] { fileproperty,
                                                "CDtReplyNumberCommon." + CIwLogger.GetMethodName("createReplyNumberPropertyTableForOuterDrag") });

                                return null;
                            }
                        }


                    }
                }
                catch (ArgumentException argumentEx)
                {
                    // An argument error, such as a duplicate path key, is logged and the loop goes
                    // on with the next item.
                    CDtDefines.Logger.LogErrorException(argumentEx);
                }
                catch (NotSupportedException notsupportEx)
                {
                    CDtDefines.Logger.LogErrorException(notsupportEx);
                    // A NotSupportedException stops the remaining items, but the entries collected
                    // so far are still returned.
                    break;
                }
            }

            CDtDefines.Logger.LogComment(15u,
                                         "createReplyNumber:Count={0} at {1}",
                                         new object[] { resultTable.Count,
                                                        "CDtReplyNumberCommon." + CIwLogger.GetMethodName("createReplyNumberPropertyTableForOuterDrag") });

            return resultTable;
        }

        /// <summary>
        /// ファイルアイテムから回答番号プロパティをもっているかチェックします
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_cabinet">書庫ルートアイテム情報</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        /// <param name="i_parentItemInfo">ファイルの親アイテム</param>
        /// <param name="i_fileItemWrapper">検索対象ファイルアイテム</param>
        /// <param name="i_propertyId">回答番号プロパティID</param>
        /// <param name="io_resultTable">回答番号情報リスト(入出力)</param>
        /// <param name="i_isIncludeIweAtDrag">ドロップファイルにiweを含めるか</param>
        /// <returns>処理の成否</returns>
        private static bool getReplyNumberProperty(
                                          CDtLogicViewModel i_logicViewModel,
                                          CDtCabinet i_cabinet,
                                          CDtCabinetPlugInDataManager i_cabinetPlugInDataManager,
                                          IDtViewItemInfo i_parentItemInfo,
                                          CDtFileItemWrapper i_fileItemWrapper,
                                          string i_propertyId,
                                          IDictionary<string, string> io_resultTable,
                                          bool i_isIncludeIweAtDrag)
        {
            // Runs first so that a file lacking extended properties can have them loaded before
            // the fallback search below reads ExtendProperties.
            listViewFaster(i_logicViewModel, i_cabinet, i_fileItemWrapper, i_cabinetPlugInDataManager);

            bool isDone = false;
            // Basic properties come from the cabinet definition and are searched first; extended
            // ones come from the file itself.
            IList<CDtItemProperty> basicProperties = i_cabinet.BasicProperties;

            if (basicProperties != null && basicProperties.Count > 0)
            {
                foreach (CDtItemProperty property in basicProperties)
                {
                    // A match needs a visible, string-formatted, plain-text property whose Item
                    // equals the reply-number ID; the first resolvable match ends the search.
                    if (property.IsVisible && property.Format.Equals(typeof(string)))
                    {
                        if (property.TextType.Equals(DtTextType.Text) && property.Item.Equals(i_propertyId))
                        {
                            // The binding path is looked up as a category reference when the
                            // cabinet is IsThereforeLibrary, otherwise as a library reference.
                            DtPropertyReferenceType type = DtPropertyReferenceType.Library;
                            if (i_cabinet.IsThereforeLibrary)
                            {
                                type = DtPropertyReferenceType.Category;
                            }

                            string path = CDtPropertyReferenceManager.Instance.GetBindingPath(type, property.Item);
                            // An empty binding path leaves this property unmatched and the loop
                            // keeps looking; if none resolves, the extended properties are tried.
                            if (!string.IsNullOrEmpty(path))
                            {
                                object propertyValue = null;

                                try
                                {
                                    // Reads the property named by the binding path from the
                                    // wrapper by reflection; a non-string result becomes null
                                    // through the as-cast below.
                                    propertyValue = CDtAssemblyHelper.GetProperty(typeof(CDtFileItemWrapper).Assembly.FullName, typeof(CDtFileItemWrapper).FullName, path, i_fileItemWrapper);
                                }
                                catch (MissingMethodException missingMethodEx)
                                {
                                    CDtDefines.Logger.LogErrorException(missingMethodEx);
                                    // A missing property on the wrapper fails the whole lookup,
                                    // which makes the outer-drag caller return null.
                                    return false;
                                }
                                isDone = true;
                                // The key is built from cabinet, parent and file, with the iwe
                                // flag passed through; the parent is null for files dropped
                                // directly.
                                string filepath = i_cabinet.GetFilePath(i_cabinet, i_parentItemInfo, i_fileItemWrapper, i_isIncludeIweAtDrag);
                                io_resultTable.Add(filepath, propertyValue as string);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                CDtDefines.Logger.LogComment(15u,
                             "Not Has BasicProperties at {0}",
                             new object[] { "CDtReplyNumberCommon." + CIwLogger.GetMethodName("getReplyNumberProperty") });
                // A cabinet with no basic properties fails the lookup, even if the file's extended
                // properties would hold the value.
                return false;
            }

            if (isDone)
            {
                return true;
            }

            // Fallback that reads the value straight from the file's extended property with the
            // same ID, without reflection.
            IList<CDtItemProperty> properties = i_fileItemWrapper.ExtendProperties;
            if (properties != null && properties.Count > 0)
            {
                foreach (CDtItemProperty property in properties)
                {
                    if (property.IsVisible && property.Format.Equals(typeof(string)))
                    {
                        if (property.TextType.Equals(DtTextType.Text) && property.Item.Equals(i_propertyId))
                        {
                            isDone = true;
                            string path = i_cabinet.GetFilePath(i_cabinet, i_parentItemInfo, i_fileItemWrapper, i_isIncludeIweAtDrag);
                            io_resultTable.Add(path, property.Value as string);
                            break;
                        }
                    }
                }
            }
            else
            {
                CDtDefines.Logger.LogComment(15u,
                            "Not Has ExtendProperties at {0}",
                            new object[] { "CDtReplyNumberCommon." + CIwLogger.GetMethodName("getReplyNumberProperty") });
                // Null or empty extended properties fail the lookup, so a file unmatched among
                // basic properties cannot succeed here.
                return false;
            }

            // False when extended properties exist but none match, which the caller also treats as
            // failure.
            return isDone;
        }

        /// <summary>
        /// 一覧表示時間が掛からないように調整
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_cabinet">書庫ルートアイテム情報</param>
        /// <param name="i_fileItemWrapper">ファイルアイテム</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        private static void listViewFaster(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtFileItemWrapper i_fileItemWrapper, CDtCabinetPlugInDataManager i_cabinetPlugInDataManager)
        {
            // Without a view model, nothing is adjusted and the file's properties are used as they
            // are.
            if (i_logicViewModel != null)
            {
                CDtTreeItemViewModel selectedItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                //ドラッグ時属性取得中の場合は速度UPのためにキューを空にし処理に影響を出さないようにする
                if (!i_fileItemWrapper.IsExtensionPropertyCompletedAcquisition && selectedItem != null && i_logicViewModel.PropertyAcquireManager != null)
                {
                    // While the file's extension properties are still being fetched, its pending
                    // acquisition request for the selected navigation node is removed from the
                    // acquire manager's queue.
                    CDtPropertyAcquireData data = new CDtPropertyAcquireData(i_cabinet, i_fileItemWrapper, selectedItem, null, null, i_cabinetPlugInDataManager);
                    i_logicViewModel.PropertyAcquireManager.ClearQueue(data);
                }

                //設定した表示用の属性が存在するが対象外フォルダでファイル属性が空の時はファイル単位で拡張属性取得する
                if (i_cabinet != null && i_cabinet.ExtensionProperties != null)
                {
                    // isThere becomes true only when the cabinet at the logical root of the
                    // selected navigation node defines at least one extension property.
                    bool isThere = false;
                    if (selectedItem != null && selectedItem.LogicalRootNode != null)
                    {
                        CDtCabinet cabinet = selectedItem.LogicalRootNode.ViewItem as CDtCabinet;
                        if (cabinet != null && cabinet.ExtensionProperties != null && cabinet.ExtensionProperties.Count > 0)
                        {
                            isThere = true;
                        }
                    }

                    // The file is refetched only when it has no extended properties but that
                    // displayed root cabinet defines some.
                    if ((i_fileItemWrapper.ExtendProperties == null || i_fileItemWrapper.ExtendProperties.Count == 0) && isThere)
                    {
                        CDtFileItem item = i_fileItemWrapper.FileItem;
                        CDtThumbnailsRequest request = i_fileItemWrapper.ThumbnailsRequest;
                        // The item is fetched again with the cabinet's extension properties,
                        // keeping the original thumbnails request and emphasis, and UpdateData
                        // copies the result into the existing wrapper so its holders see the new
                        // properties.
                        CDtFileItemWrapper newItem = CDtFileItemWrapper.CreateInstance(i_cabinet.GetItem(i_cabinet.ExtensionProperties, request, i_fileItemWrapper.FileItem) as CDtFileItem, request, i_cabinet, i_fileItemWrapper.GetEmphasis());
                        i_fileItemWrapper.UpdateData(newItem);

                        if (i_cabinetPlugInDataManager != null && i_cabinetPlugInDataManager.PropertyItemsSelector != null)
                        {
                            // The property-pane refresh is handed to the Agent and skipped when
                            // the pane is not visible.
                            Action updateAction = new Action(() =>
                            {
                                if (i_logicViewModel.Agent.Browser.PropertyPaneVisibility.Equals(Visibility.Visible))
                                {
                                    i_cabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
                                }
                            });
                            i_logicViewModel.Agent.Invoke(updateAction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 回答番号情報作成
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_cabinet">書庫ルートアイテム情報</param>
        /// <param name="i_cabinetPlugInDataManager">CDtCabinetPlugInDataManager</param>
        /// <param name="i_targetItemInfoList">取得対象ファイルリスト</param>
        /// <param name="o_resultTable">結果</param>
        /// <returns>回答番号属性情報取得の成否</returns>
        private static bool createReplyNumber(CDtLogicViewModel i_logicViewModel,
                                              CDtCabinet i_cabinet,
                                              CDtCabinetPlugInDataManager i_cabinetPlugInDataManager,
                                              IList<IDtViewItemInfo> i_targetItemInfoList,
                                              ref IDictionary<string, string> o_resultTable)
        {
            // Unlike the outer-drag path, results are keyed by each file's Address, and items that
            // are not file wrappers, folders included, are ignored.
            string fileproperty = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberProperty;

            foreach (IDtViewItemInfo item in i_targetItemInfoList)
            {
                try
                {
                    // An as-cast, so subclasses of CDtFileItemWrapper are handled here too.
                    CDtFileItemWrapper fileitem = item as CDtFileItemWrapper;
                    if (fileitem != null)
                    {
                        listViewFaster(i_logicViewModel, i_cabinet, fileitem, i_cabinetPlugInDataManager);

                        bool isDone = false;
                        IList<CDtItemProperty> basicProperties = i_cabinet.BasicProperties;

                        // A null basic-property list fails the whole table; an empty one just
                        // falls through to the extended properties.
                        if (basicProperties != null)
                        {
                            foreach (CDtItemProperty property in basicProperties)
                            {
                                if (property.IsVisible && property.Format.Equals(typeof(string)))
                                {
                                    if (property.TextType.Equals(DtTextType.Text) && property.Item.Equals(fileproperty))
                                    {
                                        DtPropertyReferenceType type = DtPropertyReferenceType.Library;
                                        if (i_cabinet.IsThereforeLibrary)
                                        {
                                            type = DtPropertyReferenceType.Category;
                                        }

                                        string path = CDtPropertyReferenceManager.Instance.GetBindingPath(type, property.Item);                                        
                                        // An empty binding path skips this property and the search
                                        // continues.
                                        if (!string.IsNullOrEmpty(path))
                                        {
                                            object propertyValue = null;

                                            try
                                            {
                                                propertyValue = CDtAssemblyHelper.GetProperty(typeof(CDtFileItemWrapper).Assembly.FullName, typeof(CDtFileItemWrapper).FullName, path, fileitem);
                                            }
                                            catch (MissingMethodException missingMethodEx)
                                            {
                                                CDtDefines.Logger.LogErrorException(missingMethodEx);
                                                return false;
                                            }
                                            isDone = true;
                                            // A duplicate address makes Add throw
                                            // ArgumentException, which is logged below before the
                                            // next item.
                                            o_resultTable.Add(fileitem.Address, propertyValue as string);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }

                        if (isDone)
                        {
                            // A reply number found among basic properties skips the
                            // extended-property search for this file.
                            continue;
                        }

                        IList<CDtItemProperty> properties = fileitem.ExtendProperties;

                        // A null extended list fails everything, but a list with no matching
                        // property only leaves this file out, unlike getReplyNumberProperty.
                        if (properties != null)
                        {
                            foreach (CDtItemProperty property in properties)
                            {
                                if (property.IsVisible && property.Format.Equals(typeof(string)))
                                {
                                    if (property.TextType.Equals(DtTextType.Text) && property.Item.Equals(fileproperty))
                                    {
                                        isDone = true;
                                        o_resultTable.Add(fileitem.Address, property.Value as string);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (ArgumentException argumentEx)
                {
                    CDtDefines.Logger.LogErrorException(argumentEx);
                }
                catch (NotSupportedException notsupportEx)
                {
                    CDtDefines.Logger.LogErrorException(notsupportEx);
                    // Stops at the first NotSupportedException; the method still returns true with
                    // the entries gathered so far.
                    break;
                }
            }
            // True even when no file matched, in which case the table stays empty.
            return true;
        }
        #region 回答番号画面復帰時の常駐アプリ追従用
        private delegate CDtTreeItemViewModel getSelectedDirectoryItemDelegate(Window i_window);
        #endregion
    }
}
