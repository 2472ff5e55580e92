/*
 * Runs document operations for one category on a Therefore server: a paged attribute search whose
 * cursor handle is passed around as a string key, cancelling that search, updating index data,
 * getting a thumbnail path, check-in, version history, deletion and listing the saved queries of
 * the category. Each public method checks or converts its string inputs, then puts the server work
 * in an Action<TheServer> that workerManager.DoJobSync runs, and reads what the delegate stored in
 * captured locals. COM errors go through ConvertToCDtThereforeException, with a fallback kind
 * chosen per step. Any other exception is wrapped as UNKNOWN_ERROR. Entry and exit of every method
 * are logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Therefore.API;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// カテゴリ操作(Thereforeならフォルダ)V1
    /// </summary>
    internal partial class CDtCategoryV1 : CDtCategory
    {
        #region メソッド
        /// <summary>
        /// ドキュメントを検索
        /// </summary>
        /// <param name="searchCondition">検索条件</param>
        /// <param name="reqProperties">要求プロパティ情報リスト</param>
        /// <param name="rowBlockSize">要求行数</param>
        /// <param name="rowMaxSize">最大行数</param>
        /// <param name="cancel">キャンセル</param>
        /// <param name="queryKey">検索キー（カーソルハンドル）</param>
        /// <returns>検索結果一覧</returns>
        public override IList<CDtItem> AttributeSearch(CDtSearchCondition searchCondition, IList<CDtItemProperty> reqProperties, int rowBlockSize, int rowMaxSize, bool cancel, ref string queryKey)
        {
            // The name is read once, so MethodEnter here and MethodLeave in the finally block
            // report the same method.
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "rowBlockSize", rowBlockSize }, { "rowMaxSize", rowMaxSize }, { "queryKey", queryKey }, { "cancel", cancel } });

            // The delegate reads this copy only after the rows are fetched, so a cancelling call
            // still returns the rows of this call and then releases the cursor.
            bool isCancel = cancel;
            // Stays 0 for a new search until the server-side AttributeSearch overload assigns the
            // cursor handle through its ref parameter.
            int queryID = 0;                    //カーソルハンドル
            bool isNewSearch = false;

            // The key picks the mode. Null or "" fails to parse and starts a new search. "42"
            // continues cursor 42. "abc" is neither empty nor a number, so it is rejected with
            // INVALID_PARAMETER.
            if(int.TryParse(queryKey, out queryID) == false)
            {
                debugLogger.Debug("queryKey is not parse.");
                if (!string.IsNullOrEmpty(queryKey))
                {
                    // 新規検索でなくカーソルハンドルが不正な場合
                    debugLogger.Error(null, "queryID is illegale");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "queryID is illegale");
                }
                isNewSearch = true;
            }

            // The key is checked before the sizes, so a bad key is reported first. For example,
            // block 50 with max 30 is rejected at the third check, while block 30 with max 50
            // passes.
            if(rowBlockSize <= 0)
            {
                debugLogger.Error(null, "RowBlockSize is illegale");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "RowBlockSize is illegale");
            }
            if(rowMaxSize <= 0)
            {
                debugLogger.Error(null, "RowMaxSize is illegale");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "RowMaxSize is illegale");
            }
            if(rowBlockSize > rowMaxSize)
            {
                debugLogger.Error(null, "RowBlockSize is greater than RowMaxSize");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "RowBlockSize is greater than RowMaxSize");
            }

            // For a continuation this list is still empty when the delegate runs, and that
            // emptiness is what sends it to AttributeSearch4NextRows.
            IList<CDtItem> results = new List<CDtItem>();       //取得結果リスト
            // Set through ref by whichever search helper runs. It decides whether the cursor is
            // released and whether the returned key is null.
            bool isResultEnd = false;                           //最後に達したか
            
            try
            {
                // These checks run inside the try, so whatever they throw goes through the same
                // logging and wrapping as server errors.
                CDtThereforeUtil.ValidateNullArgument("conditions", searchCondition);
                CDtThereforeUtil.ValidateNullArgument("reqestProperties", reqProperties);
                
                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    // Only a new search opens a cursor. The overload fills queryID and returns the
                    // first rows.
                    if (isNewSearch == true)
                    {
                        results = AttributeSearch(thereforeServer, searchCondition, reqProperties, rowBlockSize, rowMaxSize, ref queryID, ref isResultEnd);
                    }

                    // This runs for every continuation. It also runs when a new search returned no
                    // rows, in which case the next block of the same cursor is read in the same
                    // call.
                    if(results.Count == 0)
                    {
                        results = AttributeSearch4NextRows(thereforeServer, reqProperties, rowBlockSize, ref queryID, ref isResultEnd);
                    }

                    // The cursor is released on the server side when the rows ran out or the
                    // caller cancelled. Either way the rows already read are still returned.
                    if(isResultEnd == true || isCancel == true)
                    {
                        ReleaseAttributeSearch(thereforeServer, queryID);
                    }

                    return; 
                };
                // results, queryID and isResultEnd are read right after this call, so the code
                // depends on DoJobSync having finished the delegate before it returns.
                workerManager.DoJobSync(act);

                // Invariant culture keeps the digits readable by int.TryParse on the next call.
                // For example, cursor 42 becomes "42", and passing "42" back continues that
                // cursor.
                queryKey = queryID.ToString(CultureInfo.InvariantCulture);
                if (isResultEnd == true)
                {
                    // A null key tells the caller the results are finished. If it is passed back,
                    // the next call starts a fresh search instead of continuing.
                    queryKey = null;
                    debugLogger.Debug("end of results.");
                }
                return results;
            }
            catch (CDtThereforeException ex)
            {
                // The exception already carries its kind, so it is only logged with the inputs and
                // rethrown unchanged.
                debugLogger.Error(ex, "rowBlockSize=[{0}] rowMaxSize=[{1}] queryKey=[{2}] cancel=[{3}]", rowBlockSize, rowMaxSize, queryKey, cancel);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "rowBlockSize=[{0}] rowMaxSize=[{1}] queryKey=[{2}] cancel=[{3}]", rowBlockSize, rowMaxSize, queryKey, cancel);
                debugLogger.Error(ex);
                // Any other failure becomes UNKNOWN_ERROR and keeps the original as the inner
                // exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }

        }

        /// <summary>
        /// ドキュメントの検索を中断
        /// </summary>
        /// <param name="pagingKey">取得キー</param>
        public override void CancelForAttributeSearch(string pagingKey)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "pagingKey", pagingKey } });

            try
            {
                int queryID = 0;

                // Unlike AttributeSearch, a null or empty key is not accepted here: TryParse fails
                // and INVALID_PARAMETER is thrown. The key is expected to be the string
                // AttributeSearch returned.
                if (int.TryParse(pagingKey, out queryID) == false)
                {
                    debugLogger.Error(null, "pagingKey is illegal.");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "pagingKey is illegal.");
                }
                
                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    // Uses the same release call that AttributeSearch makes at the end of the rows
                    // or on cancel.
                    ReleaseAttributeSearch(thereforeServer, queryID);
                    return; 
                };
                workerManager.DoJobSync(act);
                return;
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "pagingKey=[{0}]", pagingKey);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "pagingKey=[{0}]", pagingKey);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// ドキュメントの属性情報を更新する
        /// </summary>
        /// <param name="docNo">ドキュメントNo</param>
        /// <param name="updateProperties">更新属性情報リスト</param>
        /// <param name="comment">チェックインコメント</param>
        public override void UpdateDocIndexData(string docNo, IList<CDtItemProperty> updateProperties, string comment)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNo", docNo }, { "comment", comment } });

            try
            {
                // The document number is converted before anything reaches the server, so a bad
                // number fails without a server job.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNo);

                // Null and an empty list are treated alike and rejected before any server work.
                if(updateProperties == null || updateProperties.Count < 1)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "[updateProperties] is empty.");
                }

                // The comment is normalized once, outside the delegate, and the result is what
                // SaveChanges receives.
                string checkinComment = CDtThereforeUtil.ReplaceNullWithEmptyString(comment);

                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    try
                    {
                        // IndexData取得
                        TheIndexData indexData = new TheIndexDataClass();
                        try
                        {
                            // Loading with m_categoryID is a check that the document can be read
                            // in this category; the loaded object is not used afterwards. COM
                            // errors the converter does not recognize become DOC_NOT_FOUND.
                            indexData.Load(tempDocNo, m_categoryID, thereforeServer);
                        }
                        catch (COMException ex)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            debugLogger.Error(ex);

                            CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                            throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND , ex.Message, ex);
                        }

                        // 登録処理
                        TheIndexData theIndexData = (TheIndexData)CreateTheIndexData(thereforeServer, tempDocNo, updateProperties);

                        // Chekout判定
                        string checkOutUserName = string.Empty;
                        // The replacement index data is built from updateProperties before this
                        // test, so errors while building it come before any checkout error. An
                        // empty user name means no one holds the document (DOC_NOT_CHECKEDOUT); a
                        // name means someone else does (DOC_CHECKEDOUT_ANOTHER_USER). SaveChanges
                        // runs only when the caller holds the checkout.
                        if (IsMyCheckOutDocument(tempDocNo, out checkOutUserName, thereforeServer) == false)
                        {
                            if(string.IsNullOrEmpty(checkOutUserName))
                            {
                                debugLogger.Error(null, "Not checked out.");
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT, "Not checked out.");
                            }
                            else
                            {
                                debugLogger.Error(null, "Checked out by another user.");
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER, "Checked out by another user.");
                            }
                        }

                        // 属性編集
                        theIndexData.SaveChanges(thereforeServer, checkinComment);
                    }
                    catch (CDtThereforeException ex)
                    {
                        // Exceptions already mapped above, including the one from the Load catch,
                        // are logged and rethrown as they are. The outer catch logs them again
                        // with docNo.
                        debugLogger.Error(ex);
                        throw;
                    }
                    catch (COMException ex)
                    {
                        // COM failures after Load, that is while building the index data, during
                        // the checkout test or in SaveChanges, fall back to THEREFORE_API_ERROR
                        // instead of DOC_NOT_FOUND.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                        throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    return;
                };
                workerManager.DoJobSync(act);
                return;
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "docNo=[{0}] checkinComment=[{1}]", docNo, comment);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNo=[{0}] checkinComment=[{1}]", docNo, comment);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// サムネイルパスを取得
        /// </summary>
        /// <param name="docNo">ドキュメントNo</param>
        /// <returns>サムネイルパス</returns>
        public override string GetThumbnail(string docNo)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNo", docNo } });

            // Stays empty unless the server call assigns it. It is only returned when the delegate
            // finished without throwing.
            string result = string.Empty;
            try
            {
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNo);

                Action<TheServer> act = delegate (TheServer thereforeServer)
                {

                    try
                    {
                        // IndexData取得
                        TheIndexData indexData = new TheIndexDataClass();
                        try
                        {
                            // The same category load check as in UpdateDocIndexData runs before
                            // the thumbnail is requested, so a document outside this category
                            // fails with DOC_NOT_FOUND or a converted kind.
                            indexData.Load(tempDocNo, m_categoryID, thereforeServer);
                        }
                        catch (COMException ex)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            debugLogger.Error(ex);

                            CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                            throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, ex.Message, ex);
                        }

                        // Therefore API
                        result = thereforeServer.GetThumbnail(tempDocNo);
                        debugLogger.Debug("thumbnail path. {0}", result);
                    }
                    catch (COMException ex)
                    {
                        // Failures of GetThumbnail itself fall back to THEREFORE_API_ERROR.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                        throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    return;
                };

                workerManager.DoJobSync(act);
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }

            // The return sits after the try, so MethodLeave is already logged when the path is
            // handed back.
            return result;
        }

        /// <summary>
        /// ドキュメントをチェックイン
        /// </summary>
        /// <param name="docNumber">ドキュメント番号</param>
        /// <param name="comment">チェックインコメント</param>
        public override void CheckIn(string docNumber, string comment)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNumber", docNumber }, { "comment", comment } });

            try
            {
                // Conversion and comment normalization happen before the job, so invalid input
                // never reaches the server.
                int tempDocNumber = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
                string checkinComment = CDtThereforeUtil.ReplaceNullWithEmptyString(comment);

                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    // Declared outside the try so the finally block can dispose it on every path,
                    // including when construction or Retrieve failed.
                    TheDocument theDoc = null;
                    try
                    {
                        // ドキュメント取得
                        theDoc = new TheDocumentClass();
                        try
                        {
                            // Retrieval uses the document number only; m_categoryID takes no part,
                            // unlike the Load checks in the other methods.
                            theDoc.Retrieve(tempDocNumber, 0, string.Empty, thereforeServer, false, false, false);
                        }
                        catch (COMException ex)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            debugLogger.Error(ex);

                            CDtThereforeException cdtEx = null;
                            // This one error code is mapped to ACCESS_DENIED before the converter
                            // is asked. Every other code goes to the converter, with
                            // THEREFORE_API_ERROR as the fallback.
                            if (ex.ErrorCode == unchecked((int)0xC0000001))
                            {
                                cdtEx = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, ex.Message, ex);
                            }
                            if (cdtEx == null)
                            {
                                cdtEx = ConvertToCDtThereforeException(ex);
                                cdtEx = cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                            }
                            throw cdtEx;
                        }

                        // チェックアウトしているか判定
                        string checkOutUser = null;
                        // The same checkout rule as in UpdateDocIndexData, except that the message
                        // for another holder includes that user's name.
                        if (IsMyCheckOutDocument(tempDocNumber, out checkOutUser, thereforeServer) == false)
                        {
                            if (string.IsNullOrEmpty(checkOutUser))
                            {
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT, "The document is not checked out.");
                            }
                            else
                            {
                                throw new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER,
                                    string.Format(CultureInfo.InvariantCulture, "The document is still checked out by another user. user = [{0}].", checkOutUser));
                            }
                        }

                        // チェックイン
                        debugLogger.Debug("CheckIn Document Number {0}", tempDocNumber);
                        // Reached only after the retrieval and the checkout test have both
                        // succeeded.
                        theDoc.CheckIn(thereforeServer, checkinComment);
                        return;
                    }
                    catch (COMException ex)
                    {
                        // Catches COM failures from the checkout test and from CheckIn. Failures
                        // of Retrieve have already been converted in the inner catch.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                        throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    finally
                    {
                        // Runs after the successful return as well as after any throw, and also
                        // when theDoc is still null.
                        DocumentDispose(theDoc, true);
                    }
                };

                workerManager.DoJobSync(act);
                return;
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}] comment=[{1}]", docNumber, comment);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNumber=[{0}] comment=[{1}]", docNumber, comment);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// 指定したドキュメントのリビジョン履歴リストの取得
        /// </summary>
        /// <param name="docNo">ドキュメントNo</param>
        /// <returns>ドキュメントリビジョン履歴リスト</returns>
        public override IList<CDtHistoryInfo> GetDocVersions(string docNo)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNo", docNo } });

            // Filled by the delegate with one entry per history record, in the order the history
            // enumerates them.
            IList<CDtHistoryInfo> results = new List<CDtHistoryInfo>();

            try
            {
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNo);

                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    try
                    {
                        TheDocumentHistory theHistory = null;
                        try
                        {
                            theHistory = new TheDocumentHistoryClass();
                            // If the history cannot be loaded, errors the converter does not
                            // recognize become DOC_NOT_FOUND.
                            theHistory.Load(tempDocNo, thereforeServer);
                        }
                        catch (COMException ex)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            debugLogger.Error(ex);

                            CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                            throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, ex.Message, ex);
                        }

                        // Each version needs its own properties Load. For example, a document with
                        // three versions makes three Load calls here.
                        foreach (TheDocumentHistoryEntry historyEntry in theHistory)
                        {
                            // 詳細情報取得
                            TheDocumentProperties docPro = new TheDocumentPropertiesClass();
                            // The size comes from the properties of this entry's own version, so
                            // each FileSize belongs to that version and not to the latest one.
                            docPro.Load(tempDocNo, historyEntry.VersionNo, thereforeServer);

                            // ファイルサイズ取得
                            CDtHistoryInfo historyInfo = new CDtHistoryInfo();
                            historyInfo.CheckinComment = historyEntry.Comment;                                  // チェックインコメント
                            historyInfo.Created = CDtThereforeUtil.ChangeKindUtcForDateTime(historyEntry.CreatedOn);      // 作成日時
                            historyInfo.Editor = historyEntry.UserName;                                       // 編集者
                            historyInfo.FileSize = docPro.DocSize;                                                  // ファイルサイズ
                            historyInfo.Version = historyEntry.VersionNo.ToString(CultureInfo.InvariantCulture);         // ドキュメントバージョン番号
                            results.Add(historyInfo);
                        }

                    }
                    catch (COMException ex)
                    {
                        // A failure on any entry aborts the whole call. The partly filled list is
                        // never returned.
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                        throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    return;
                };

                workerManager.DoJobSync(act);
                return results;
            }
            catch (CDtThereforeException)
            {
                // This catch has no variable, so only docNo is logged here. The exception itself
                // was logged where it was raised inside the delegate.
                debugLogger.Error(null, "docNo=[{0}]", docNo);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// ドキュメントを削除
        /// </summary>
        /// <param name="docNo">ドキュメントNo</param>
        public override void DeleteDoc(string docNo)
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNo", docNo } });

            try
            {
                // Converted outside the job, so a bad number fails before any server work.
                int tempDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(docNo);
                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    try
                    {
                        // IndexData取得
                        TheIndexData indexData = new TheIndexDataClass();
                        // The loaded data is not used. The deletion is attempted only when this
                        // load succeeds for the category, and failures fall back to DOC_NOT_FOUND.
                        try
                        {
                            // 文書情報アクセス権限確認
                            indexData.Load(tempDocNo, m_categoryID, thereforeServer);
                        }
                        catch (COMException ex)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                            debugLogger.Error(ex);

                            CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                            throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, ex.Message, ex);
                        }

                        debugLogger.Debug("DeleteDoc Document Number {0}", tempDocNo);
                        // Deletes by document number alone; the category tie comes only from the
                        // preceding load.
                        thereforeServer.DeleteDoc(tempDocNo);
                    }
                    catch (COMException ex)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        CDtThereforeException.ErrorKind errorKind = CDtThereforeException.ErrorKind.THEREFORE_API_ERROR;

                        // For this one error code the method asks who holds the checkout. If
                        // another user holds it, that kind is chosen. If the caller or nobody
                        // holds it, the kind stays THEREFORE_API_ERROR.
                        if (ex.ErrorCode == unchecked((int)0xC0000078))
                        {
                            string checkOutUserName = null;
                            if (IsMyCheckOutDocument(tempDocNo, out checkOutUserName, thereforeServer) == false && !string.IsNullOrEmpty(checkOutUserName))
                            {
                                errorKind = CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER;
                            }
                        }
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = null;
                        // A kind other than THEREFORE_API_ERROR means the special case matched,
                        // and it wins over the converter. Otherwise the converter decides, with
                        // THEREFORE_API_ERROR as the fallback.
                        if (errorKind != CDtThereforeException.ErrorKind.THEREFORE_API_ERROR)
                        {
                            cdtEx = new CDtThereforeException(errorKind, ex.Message, ex);
                        }
                        if (cdtEx == null)
                        {
                            cdtEx = ConvertToCDtThereforeException(ex);
                            cdtEx = cdtEx != null ? cdtEx : new CDtThereforeException(errorKind, ex.Message, ex);
                        }
                        throw cdtEx;
                    }
                    return;
                };

                workerManager.DoJobSync(act);
                return;
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex, "docNo=[{0}]", docNo);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// 検索条件一覧取得
        /// </summary>
        /// <returns>検索条件設定情報一覧</returns>
        public override IList<CDtCategorySearchItem> GetSearchConditionList()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);

            IList<CDtCategorySearchItem> results = new List<CDtCategorySearchItem>();
            try
            {
                // 規制対象チェック用文字列の取得
                CDtRestrictData restrictData = new CDtRestrictData(CDtCategory.GetNameRestrictString());
                List<string> checkStrings = restrictData.SearchConditionNameRules.StringCheckData.PartCheckStringsAll.ToList();
                // String rules and character rules are merged into one list, so a name matching
                // any entry from either is left out.
                checkStrings.AddRange(restrictData.SearchConditionNameRules.CharCheckData.PartCheckStringsAll.ToList());

                Action<TheServer> act = delegate (TheServer thereforeServer)
                {
                    try
                    {
                        TheFolderItemList folderItemList = null;
                        TheFolderList folderList = null;
                        // The mask holds the QueryExecute permission and is passed to GetObjects
                        // with the query object type and GetNoFolders. Only folderItemList is read
                        // afterwards; folderList is not.
                        TheAccessMask ObjectTypeQueryObject = new TheAccessMaskClass();

                        ObjectTypeQueryObject.AddPermission(ObjectTypeQueryObject.PermissionConstants.QueryExecute);
                        thereforeServer.GetObjects(TheObjectType.QueryObject, ObjectTypeQueryObject, TheGetObjectFlags.GetNoFolders, out folderItemList, out folderList);

                        foreach (TheFolderItem folderItem in folderItemList)
                        {
                            // An item is kept only if it is in this category, is not named
                            // "The$Default", and its Flags value is not exactly IsBOQueryList. The
                            // flag test compares the whole value, not a single bit.
                            if (folderItem.FolderNo == m_categoryID && !folderItem.Name.Equals("The$Default") && folderItem.Flags != (int)TheFolderFlags.IsBOQueryList)
                            {
                                // 規制対象文字列に合致するものは除く
                                bool checkResult = false;
                                foreach (string partCheckString in checkStrings)
                                {
                                    // Contains
                                    if (folderItem.Name.Contains(partCheckString))
                                    {

                                        checkResult = true;
                                        // One match is enough to leave the item out, so the
                                        // remaining rules are skipped.
                                        break;

                                    }
                                }

                                if (!checkResult)
                                {
                                    // The numeric ID is stored as an invariant-culture string, and
                                    // serverName is passed to every item's constructor.
                                    results.Add(new CDtCategorySearchItem(serverName) { ID = folderItem.ID.ToString(CultureInfo.InvariantCulture), Name = folderItem.Name });
                                }
                            }
                        }

                    }
                    catch (COMException ex)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", ex.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), ex.ErrorCode, ex.Message);
                        debugLogger.Error(ex);

                        CDtThereforeException cdtEx = ConvertToCDtThereforeException(ex);
                        // COM failures while listing or reading the items fall back to
                        // THEREFORE_API_ERROR.
                        throw cdtEx != null ? cdtEx : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, ex.Message, ex);
                    }
                    return;
                };
                workerManager.DoJobSync(act);
                // Items come back in the order GetObjects enumerates them, after filtering; an
                // empty list means nothing passed the filters.
                return results;
            }
            catch (CDtThereforeException ex)
            {
                debugLogger.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }
        #endregion
    }
}
