/*
 * Implements recycle-bin deletion, property lookup and restore, document copy, operator listing
 * and document retrieval for one category against a Therefore server. Each method checks its
 * arguments, puts the server work into an Action<TheServer> lambda and hands it to
 * workerManager.DoJobSync, which supplies the server. Results come back through variables that the
 * lambda captures and that the method reads after DoJobSync returns. The three recycle-bin methods
 * share a pattern: they run a recycle-bin query bounded by the deletion times of the requested
 * items, then match the results to those items by comparing string IDs. COM errors are logged and
 * turned into CDtThereforeException, and other exceptions reaching the outer handlers are wrapped
 * as UNKNOWN_ERROR.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Therefore(隆) Enterprise Content Management
    /// Therefore API に対応したカテゴリー操作管理クラスです。
    /// </summary>
    internal partial class CDtCategoryV1 : CDtCategory
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// ごみ箱内のアイテムを削除します。
        /// </summary>
        /// <param name="deleteItems">削除対象オブジェクトリスト</param>
        /// <param name="deleteFromMedia">メディアからの削除か</param>
        /// <param name="logFolderPath">ログ出力フォルダパス</param>
        public override void DeleteRecycleBinItems(IList<CDtRecycleBinItem> deleteItems, bool deleteFromMedia, string logFolderPath)
        {
            // The method name is captured once, so MethodEnter and the MethodLeave in the finally
            // log the same label.
            var method = MethodBase.GetCurrentMethod().Name;

            // Only the two scalar options are logged on entry; the item list itself is not written
            // out.
            debugLogger.MethodEnter(
                method, new Dictionary<string, object>() {
                { "deleteFromMedia", deleteFromMedia },
                { "logFolderPath", logFolderPath }
                }
                );
            try
            {
                CDtThereforeUtil.ValidateNullArgument("deleteItems", deleteItems);

                // An empty list is rejected with INVALID_PARAMETER before any server work is
                // queued.
                if (deleteItems.Count <= 0)
                {
                    debugLogger.Error(null, "deleteItems is nothing.");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "deleteItems is nothing.");
                }

                // All server work lives in this lambda, and it runs only when DoJobSync invokes it
                // with a TheServer, so nothing below executes at this point.
                Action<TheServer> proc = (thereforeServer) => {
                    try
                    {
                        // The smallest and largest DeleteTime among the requested items bound one
                        // query that covers all of them. For deletion times of 10:00, 10:05 and
                        // 10:20, the range starts from 10:00 and 10:20, and
                        // ChangeDateTimeForRecycleBin may then adjust both ends through ref before
                        // the query is built.
                        DateTime? minDeleteTime = deleteItems.Select(item => item.DeleteTime).Min();
                        DateTime? maxDeleteTime = deleteItems.Select(item => item.DeleteTime).Max();
                        CDtThereforeUtil.ChangeDateTimeForRecycleBin(ref minDeleteTime, ref maxDeleteTime);
                        // The query returns every recycle-bin object in that time range, which can
                        // include objects the caller did not ask for, so the results are filtered
                        // below.
                        TheDeletedObjectList resultDeleteItems = ((TheRecycleBinQuery)CreateRecycleBinQuery(minDeleteTime, maxDeleteTime)).Execute(thereforeServer);

                        TheDeletedObjectList delItems = new TheDeletedObjectList();

                        // Starts as a copy of all requested items, and each one found in the query
                        // is removed, leaving only the items that will be logged as skipped.
                        var notDelItems = new List<CDtRecycleBinItem>(deleteItems);
                        foreach (TheDeletedObject resultDeleteItem in resultDeleteItems)
                        {
                            // The numeric server ID is formatted with the invariant culture and
                            // compared by exact string equality, so an item ID of "0012" would not
                            // match object 12.
                            string deleteItemID = resultDeleteItem.ID.ToString(CultureInfo.InvariantCulture);

                            // Worked example: requested IDs "5" and "9", and a query returning
                            // objects 5 and 7. Object 5 goes into delItems, object 7 is ignored,
                            // and item "9" stays in notDelItems.
                            if (deleteItems.Select(item => item.ID).Contains(deleteItemID))
                            {
                                delItems.Add(resultDeleteItem);

                                // RemoveAll drops every requested entry with this ID, so a
                                // duplicated ID in deleteItems is treated as handled once the
                                // object is found.
                                notDelItems.RemoveAll(item => item.ID.Equals(deleteItemID));
                            }
                        }

                        // EraseObjects is called once for the whole batch, and not at all when
                        // none of the requested items were found; in that case the method still
                        // returns normally.
                        if (delItems.Count > 0)
                        {
                            thereforeServer.EraseObjects(delItems, deleteFromMedia, logFolderPath);
                            debugLogger.Debug("Delete Execute.");
                        }

                        // Requested items missing from the recycle bin raise no error here; they
                        // are only written to the debug log.
                        foreach (CDtRecycleBinItem notDelItem in notDelItems)
                        {
                            debugLogger.Debug("Delete Skip.[ID={0}][FileLeafName={1}][DeleteTime={2}]", notDelItem.ID, notDelItem.FileLeafName, notDelItem.DeleteTime);
                        }
                    }
                    catch (COMException comEx)
                    {
                        // Logs the HRESULT both as eight hex digits and as a signed integer, next
                        // to the COM message.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                        // ConvertToCDtThereforeException may return null for codes it does not
                        // map. In that case the COM error is wrapped as THEREFORE_API_ERROR, with
                        // the original as the inner exception.
                        throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                    }
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);
            }
            catch (CDtThereforeException therex)
            {
                // Exceptions already of the library's type, including those thrown inside the
                // lambda, are logged with the call's options and rethrown unchanged.
                debugLogger.Error(therex, "deleteFromMedia=[{0}] logFolderPath=[{1}]", deleteFromMedia, logFolderPath);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "deleteFromMedia=[{0}] logFolderPath=[{1}]", deleteFromMedia, logFolderPath);
                // Any other exception is wrapped as UNKNOWN_ERROR, keeping the original as the
                // inner exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// ごみ箱内のアイテムの付加情報を取得します。
        /// </summary>
        /// <param name="recycleBinItem">取得対象のデータ</param>
        /// <param name="requestingProperties">取得するプロパティ名</param>
        /// <returns>付加情報</returns>
        public override IList<CDtItemProperty> GetRecycleBinItemProperties(CDtRecycleBinItem recycleBinItem, IList<CDtItemProperty> requestingProperties)
        {
            var method = MethodBase.GetCurrentMethod().Name;

            debugLogger.MethodEnter(method);
            try
            {
                CDtThereforeUtil.ValidateNullArgument("recycleBinItem", recycleBinItem);

                // The list is created outside the lambda and filled inside it, so the method
                // returns whatever the job added; it stays empty if no requested property
                // qualifies.
                IList<CDtItemProperty> resultItemProperties = new List<CDtItemProperty>();

                Action<TheServer> proc = (thereforeServer) => {
                    try
                    {
                        CDtCategoryRecycleBinItem targetItem = recycleBinItem as CDtCategoryRecycleBinItem;

                        // The item's own deletion time is used as both ends of the range, so the
                        // query is narrowed to that one time, as adjusted by
                        // ChangeDateTimeForRecycleBin.
                        DateTime? minDeleteTime = new DateTime?(targetItem.DeleteTime);
                        DateTime? maxDeleteTime = new DateTime?(targetItem.DeleteTime);

                        CDtThereforeUtil.ChangeDateTimeForRecycleBin(ref minDeleteTime, ref maxDeleteTime);
                        TheDeletedObjectList resultDeleteItems = ((TheRecycleBinQuery)CreateRecycleBinQuery(minDeleteTime, maxDeleteTime)).Execute(thereforeServer);

                        TheDeletedObject resultItem = null;
                        // The first object whose invariant-formatted ID equals the item's ID is
                        // taken, and the loop stops there.
                        foreach (TheDeletedObject resultDeleteItem in resultDeleteItems)
                        {
                            string deleteItemID = resultDeleteItem.ID.ToString(CultureInfo.InvariantCulture);
                            if (targetItem.ID.Equals(deleteItemID))
                            {
                                resultItem = resultDeleteItem;
                                break;
                            }
                        }

                        // Unlike DeleteRecycleBinItems, an item absent from the query result is an
                        // error here and is reported as DOC_NOT_FOUND.
                        if (resultItem == null)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, "not exists in recyclebin.[ID={0}][FileLeafName={1}][DeleteTime={2}]", targetItem.ID, targetItem.FileLeafName, targetItem.DeleteTime);
                            debugLogger.Error(null, message);
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, message);
                        }

                        TheIndexData targetIndexData;
                        try
                        {
                            bool tempFlg = false;
                            // The out flag from GetIndexData is not read; only the returned index
                            // data is used.
                            targetIndexData = resultItem.GetIndexData(thereforeServer, out tempFlg);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                            // When the conversion gives null, a failure to read the index data
                            // falls back to DOC_NOT_FOUND rather than a general API error.
                            throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, comEx.Message, comEx);
                        }

                        // The category is loaded by m_categoryID and attached to the index data,
                        // so field lookups and CreateExtensionProperty work against this
                        // category's fields.
                        TheCategory targetCategory = new TheCategory();
                        try
                        {
                            targetCategory.Load(m_categoryID, thereforeServer);
                            targetIndexData.Category = targetCategory;
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                            // This fallback carries only the category ID in its message and does
                            // not attach the COM exception as an inner exception.
                            throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", m_categoryID));
                        }

                        // Only properties of type EXTENSION_ITEM_PROPERTY produce a result and all
                        // others are skipped, so the returned list keeps request order but can be
                        // shorter than requestingProperties.
                        foreach (var tempProperty in requestingProperties)
                        {
                            if (tempProperty.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                            {
                                // The property's canonical name is mapped to a column name, which
                                // is what GetFieldByColName takes.
                                string tempFlieldName = this.GetColNameForCanonicalName(tempProperty.CanonicalName);

                                TheCategoryField tempField = null;
                                try
                                {
                                    tempField = targetCategory.GetFieldByColName(tempFlieldName);
                                }
                                catch (COMException comEx)
                                {
                                    debugLogger.Error(comEx, "not exist field. fieldName=[{0}]", tempFlieldName);
                                    CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                                    // A missing field stops the whole lookup, and properties
                                    // already collected are not returned because the exception
                                    // leaves the method.
                                    throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "not exist field. fieldName=[{0}]", tempFlieldName));
                                }

                                // CreateExtensionProperty builds each result from the index data
                                // and the matching category field, with the requested property
                                // passed along.
                                resultItemProperties.Add(this.CreateExtensionProperty(thereforeServer, targetIndexData, tempField, tempProperty));
                            }
                        }
                    }
                    catch (COMException comEx)
                    {
                        // CDtThereforeException thrown by the inner handlers is not a
                        // COMException, so it skips this catch and reaches the outer handler
                        // unchanged.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                        throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                    }
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);

                // Returning the list here relies on DoJobSync having run the lambda to completion
                // before it returns.
                return resultItemProperties;
            }
            catch (CDtThereforeException therex)
            {
                debugLogger.Error(therex);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// Thereforeのごみ箱に入っている指定したアイテムをリストアします。
        /// </summary>
        /// <param name="recycleBinItems">リストア対象アイテムのリスト</param>
        public override void RestoreRecycleBinItems(IList<CDtRecycleBinItem> recycleBinItems)
        {
            var method = MethodBase.GetCurrentMethod().Name;

            debugLogger.MethodEnter(method);
            try
            {
                CDtThereforeUtil.ValidateNullArgument("recycleBinItems", recycleBinItems);

                // An empty list is rejected before the job is queued.
                if (recycleBinItems.Count <= 0)
                {
                    debugLogger.Error(null, "recycleBinItems is nothing.");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "recycleBinItems is nothing.");
                }

                Action<TheServer> proc = (thereforeServer) =>
                {
                    try
                    {
                        TheCategory tempCategory = new TheCategory();
                        try
                        {
                            // The category is loaded first, so a bad m_categoryID fails before any
                            // item is restored.
                            tempCategory.Load(m_categoryID, thereforeServer);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                            throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", m_categoryID));
                        }

                        // As in DeleteRecycleBinItems, one query spans the earliest to the latest
                        // deletion time of all items to restore.
                        DateTime? minDeleteTime = recycleBinItems.Select(item => item.DeleteTime).Min();
                        DateTime? maxDeleteTime = recycleBinItems.Select(item => item.DeleteTime).Max();
                        CDtThereforeUtil.ChangeDateTimeForRecycleBin(ref minDeleteTime, ref maxDeleteTime);
                        TheDeletedObjectList resultRecycleBinItems = ((TheRecycleBinQuery)CreateRecycleBinQuery(minDeleteTime, maxDeleteTime)).Execute(thereforeServer);

                        // Items are restored one at a time in list order, and each is matched by a
                        // linear scan of the query results.
                        foreach (CDtRecycleBinItem recycleBinItem in recycleBinItems)
                        {
                            CDtCategoryRecycleBinItem targetItem = recycleBinItem as CDtCategoryRecycleBinItem;

                            bool isRestore = false;
                            foreach (TheDeletedObject resultRecycleBinItem in resultRecycleBinItems)
                            {
                                if (targetItem.ID.Equals(resultRecycleBinItem.ID.ToString(CultureInfo.InvariantCulture)))
                                {

                                    TheIndexData restoreIndexData = null;
                                    // Index data is rebuilt only when the item carries property
                                    // values. Otherwise restoreIndexData stays null and is passed
                                    // as null to RestoreDeletedObject.
                                    if (targetItem.ItemPropertyList != null && targetItem.ItemPropertyList.Count != 0)
                                    {
                                        bool tempFlg = false;
                                        restoreIndexData = resultRecycleBinItem.GetIndexData(thereforeServer, out tempFlg);
                                        // The stored index data is bound to the loaded category
                                        // before CreateTheIndexData applies the item's property
                                        // list, and the returned object replaces it.
                                        restoreIndexData.Category = tempCategory;

                                        restoreIndexData = (TheIndexData)CreateTheIndexData(thereforeServer, tempCategory, targetItem.ItemPropertyList, restoreIndexData);
                                    }

                                    // The matched object is restored as a document object, with
                                    // the boolean options passed as they stand.
                                    thereforeServer.RestoreDeletedObject(resultRecycleBinItem.ID, TheObjectType.DocumentObject, true, false, restoreIndexData);
                                    isRestore = true;
                                    break;
                                }
                            }
                            // A missing item throws DOC_NOT_FOUND. Items earlier in the list have
                            // already been restored at that point, and nothing here reverses them.
                            if (!isRestore)
                            {
                                string message = string.Format(CultureInfo.InvariantCulture, "restoreItem not found error. [ID={0}][FileLeafName={1}][DeleteTime={2}]", targetItem.ID, targetItem.FileLeafName,targetItem.DeleteTime);
                                debugLogger.Error(null, message);
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, message);
                            }
                        }
                    }
                    catch (CDtThereforeException therex)
                    {
                        // Library exceptions raised inside the lambda, such as DOC_NOT_FOUND
                        // above, are rethrown as they are, so the catch-all below does not rewrap
                        // them as UNKNOWN_ERROR.
                        debugLogger.Error(therex);
                        throw;
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                        throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure inside the job becomes UNKNOWN_ERROR before it leaves
                        // the lambda.
                        debugLogger.Error(ex);
                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
                    }
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);
            }
            catch (CDtThereforeException therex)
            {
                debugLogger.Error(therex);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// ドキュメントのコピーを実施します。
        /// </summary>
        /// <param name="originalDocID">元のドキュメントID</param>
        /// <param name="indexDatas">コピー後に変更を行いたいプロパティ </param>
        /// <param name="checkInComment">チェックインコメント</param>
        /// <param name="isIxResetToDefaults">IXの値をクリアするかどうか</param>
        /// <returns>コピー結果のOF_IDを返します。</returns>
        public override string DocumentCopy(string originalDocID, IList<CDtItemProperty> indexDatas, string checkInComment, bool isIxResetToDefaults)
        {
            var method = MethodBase.GetCurrentMethod().Name;

            debugLogger.MethodEnter(
                method, new Dictionary<string, object>() {
                { "originalDocID", originalDocID },
                { "checkInComment", checkInComment },
                { "isIxResetToDefaults", isIxResetToDefaults }
                }
                );

            // The string ID is turned into an integer document number, and zero or negative
            // results are rejected below.
            int tempOrgDocID = CDtThereforeUtil.ConvertToInt32ForDocNo(originalDocID);

            // This check runs before the try below, so its exception reaches the caller directly,
            // without the outer catch blocks or the MethodLeave log.
            if (tempOrgDocID <= 0)
            {
                debugLogger.Error(null, string.Format(CultureInfo.InvariantCulture, "originalDocID is illegal [{0}]", tempOrgDocID));
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, string.Format(CultureInfo.InvariantCulture, "originalDocID is illegal [{0}]", tempOrgDocID));
            }

            // Captured by the lambda and set from the return value of Archive; it is what the
            // method returns.
            int destDocID = 0;
            try
            {
                Action<TheServer> proc = (thereforeServer) =>
                {
                    TheDocument tempDoc = null;

                    try
                    {
                        try
                        {
                            // The source document is retrieved with version 0 and an empty folder
                            // path into a TheDocument, and that same object later becomes the copy
                            // through Archive.
                            tempDoc = new TheDocument();
                            tempDoc.Retrieve(tempOrgDocID, 0, string.Empty, thereforeServer);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = null;

                            // This error code is mapped to ACCESS_DENIED before the general
                            // conversion, so that mapping takes precedence over whatever
                            // ConvertToCDtThereforeException would return.
                            if (comEx.ErrorCode == -1073741823)
                            {
                                resultEx = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, comEx.Message, comEx);
                            }

                            if (resultEx == null)
                            {
                                resultEx = ConvertToCDtThereforeException(comEx);
                                resultEx = resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                            }

                            throw resultEx ;
                        }

                        // エクスポート権限チェック
                        this.CheckExportPermissionForDoc(thereforeServer, tempOrgDocID);

                        try
                        {
                            // The category is set to m_categoryID before any index values change,
                            // so ResetToCategoryDefaults and the user values below work against
                            // this category.
                            tempDoc.IndexData.SetCategory(m_categoryID, thereforeServer);

                            //インデックス値クリア可否
                            if (isIxResetToDefaults)
                            {
                                //インデックス値クリア
                                tempDoc.IndexData.ResetToCategoryDefaults(thereforeServer);

                                //デフォルト値との連鎖によって変更した値を連鎖元フィールドにセットします
                                tempDoc.IndexData.FillDependentFields(thereforeServer);
                            }

                            // User-supplied values are applied only when at least one is given; a
                            // null or empty list leaves the retrieved or reset values in place.
                            if (indexDatas != null && indexDatas.Count >= 1)
                            {
                                //コピー時に変更するプロパティと値のリストからTheIndexDataオブジェクトを作成します
                                TheIndexData copyIndexData = (TheIndexData)this.CreateTheIndexData(thereforeServer, 0, indexDatas);

                                //ユーザー項目のみコピーしているので. 再度カテゴリIDを設定する
                                CopyUserIndexData(thereforeServer, m_categoryID, copyIndexData, tempDoc.IndexData);
                            }
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                            throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                        }
                        catch (CDtThereforeException therex)
                        {
                            // A CDtThereforeException from CreateTheIndexData or CopyUserIndexData
                            // is logged here and rethrown unchanged.
                            debugLogger.Error(therex);
                            throw;
                        }

                        // A null check-in comment is replaced by an empty string before archiving.
                        string tempCheckInComment = CDtThereforeUtil.ReplaceNullWithEmptyString(checkInComment);

                        // チェックインコメント
                        try
                        {
                            // The number returned by Archive is kept as the document number of the
                            // copy.
                            destDocID = tempDoc.Archive(thereforeServer, 0, tempCheckInComment, false, false);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException resultEx = ConvertToCDtThereforeException(comEx);

                            // Archive failures that have no mapped code fall back to
                            // DOC_ARCHIVE_ERROR.
                            throw resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_ARCHIVE_ERROR, comEx.Message, comEx);
                        }
                    }
                    finally
                    {
                        // The document is disposed whether or not the copy succeeded, because
                        // tempDoc is assigned before Retrieve is called.
                        DocumentDispose(tempDoc, true);
                    }
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);

                //コピー結果のOF_IDを返します。
                return destDocID.ToString(CultureInfo.InvariantCulture);
            }
            catch (CDtThereforeException therex)
            {
                debugLogger.Error(therex);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// Thereforeサーバーが持つ条件演算子のリストを取得します。
        /// </summary>
        /// <returns>条件演算子のリストを返します。</returns>
        public override string[] GetValidOperators()
        {
            var method = MethodBase.GetCurrentMethod().Name;

            debugLogger.MethodEnter(method);
            try
            {
                string[] validOperators = null;

                Action<TheServer> proc = (thereforeServer) =>
                {
                    // Only the map's values are returned, in the order its Values collection
                    // enumerates them; the keys are dropped.
                    validOperators = GetValidOperatorMap().Values.ToArray<string>();
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);

                // validOperators stays null until the job runs, so this return depends on
                // DoJobSync completing first.
                return validOperators;
            }
            catch (CDtThereforeException therex)
            {
                debugLogger.Error(therex);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Downloads one version of a document into a folder and returns the file path reported by
        /// TheDocument.Retrieve. The export permission check runs before Retrieve, and an exception
        /// from that check skips the download.
        /// </summary>
        internal override string Retrieve(int docNumber, int versionNumber, string destinationFolderPath)
        {
            var method = MethodBase.GetCurrentMethod().Name;

            debugLogger.MethodEnter(method);
            // Declared outside the try so the finally can log it and the final return can use it;
            // it stays empty when the job fails.
            string downloadFilePath = string.Empty;
            try
            {

                Action<TheServer> proc = (thereforeServer) =>
                {
                    TheDocument tempDoc = null;
                    try
                    {
                        tempDoc = new TheDocument();

                        // エクスポート権限チェック
                        this.CheckExportPermissionForDoc(thereforeServer, docNumber);
                        
                        debugLogger.Debug("Download Thex File: Document Number {0}, Version Number {1}, DestinationFolderPath {2}", docNumber, versionNumber, destinationFolderPath);
                        
                        downloadFilePath = tempDoc.Retrieve(docNumber, versionNumber, destinationFolderPath, thereforeServer);
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        CDtThereforeException resultEx = null;

                        // As in DocumentCopy, this error code becomes ACCESS_DENIED ahead of the
                        // general conversion.
                        if (comEx.ErrorCode == -1073741823)
                        {
                            resultEx = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, comEx.Message, comEx);
                        }

                        if (resultEx == null)
                        {
                            resultEx = ConvertToCDtThereforeException(comEx);
                            resultEx = resultEx ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                        }

                        throw resultEx;
                    }
                    catch (CDtThereforeException)
                    {
                        // Library exceptions, such as those from the permission check, pass
                        // through here without extra logging; the outer catch logs them with the
                        // document number, version and folder.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        debugLogger.Error(ex);

                        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
                    } finally {
                        // Disposed on every path out of the job, with false as the flag, whereas
                        // DocumentCopy passes true.
                        DocumentDispose(tempDoc, false);
                    }
                };

                //別スレッドで処理
                this.workerManager.DoJobSync(proc);
                
            }
            catch (CDtThereforeException therex)
            {
                debugLogger.Error(therex,"Document Number [{0}]  Version Number [{1}]  DestinationFolderPath [{2}]",docNumber,versionNumber,destinationFolderPath);
                
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex,"Document Number [{0}], Version Number [{1}], DestinationFolderPath [{2}]",docNumber,versionNumber,destinationFolderPath);
                
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                // The leave log includes the downloaded path, which is still empty when an
                // exception is on its way out.
                debugLogger.MethodLeave(method, new Dictionary<string, object>() {
                    {"downloadFilePath",downloadFilePath }
                });
            }

            // Reached only when no exception was thrown, so a returned path always comes from a
            // completed retrieval.
            return downloadFilePath;
        }

        #endregion

        #endregion
    }
}
