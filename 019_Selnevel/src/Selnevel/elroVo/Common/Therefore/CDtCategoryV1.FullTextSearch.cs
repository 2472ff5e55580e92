/*
 * Adapts the document server API for one category. It loads a stored global query into a search
 * item, runs paged full-text searches and cancels them, restores an older document version by
 * retrieving it and archiving it again, and lists recycle-bin entries. Each public method
 * validates its arguments and then builds an Action<TheServer> closure that
 * workerManager.DoJobSync runs. Results are written to locals declared outside the closure and
 * read only after DoJobSync returns. Inside a closure, COM errors are logged with hex and decimal
 * codes and turned into CDtThereforeException. Outside it, CDtThereforeException is rethrown
 * unchanged and any other exception is wrapped as UNKNOWN_ERROR.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
  internal partial class CDtCategoryV1 : CDtCategory
  {
    /// <summary>
    /// Rebuilds a stored server query as a CDtCategorySearchItem. It resolves each condition's
    /// field number to one entry of allProperties and puts the condition text in that entry's
    /// clone. Basic fields are resolved through basicFieldIDMapForSearchCondition and extension
    /// fields through fieldTable.
    /// </summary>
    public override CDtCategorySearchItem GetSearchCondition(CDtCategorySearchItem searchItem, IList<CDtItemProperty> allProperties)
    {
      var methodName = MethodBase.GetCurrentMethod().Name;
      debugLogger.MethodEnter(methodName);

      // TryParse in the guard fills conditionID, which the closure captures. For example, ID "12"
      // loads global query 12, while "abc" or a null searchItem throws INVALID_PARAMETER before
      // any server work.
      var conditionID = 0;
      if (null == searchItem || false == int.TryParse(searchItem.ID, out conditionID))
      {
        debugLogger.Error((Exception)null, "searchItem is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "searchItem is illegal.");
      }
      if (null == allProperties || 0 == allProperties.Count)
      {
        debugLogger.Error((Exception)null, "allProperties is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "allProperties is illegal.");
      }

      // This is assigned only inside the closure, and the method returns whatever the job left
      // here once DoJobSync has completed.
      CDtCategorySearchItem ret = null;

      try
      {
        Action<TheServer> action = (thereforeServer) =>
        {
          try
          {
            var theQuery = new TheQuery();

            try
            {
              // When the shared converter finds no specific kind, a load failure falls back to
              // LOAD_SEARCH_CONDITION_ERROR. Other COM failures in this closure fall back to the
              // outer handler's THEREFORE_API_ERROR.
              theQuery.LoadGlobalQuery(conditionID, thereforeServer);
            }
            catch (COMException comException)
            {
              debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);
              debugLogger.Error(comException);
              var exceptionToThrow = ConvertToCDtThereforeException(comException);
              throw exceptionToThrow ?? new CDtThereforeException(CDtThereforeException.ErrorKind.LOAD_SEARCH_CONDITION_ERROR, comException.Message, comException);
            }

            // The result keeps the caller's Location, ID and Name, and only its properties come
            // from the stored query.
            ret = new CDtCategorySearchItem(searchItem.Location);
            ret.ID = searchItem.ID;
            ret.Name = searchItem.Name;

            // Conditions are handled one at a time, and the first unresolvable field aborts the
            // whole load, so no partial search item is returned.
            foreach (TheCondition condition in theQuery.Conditions)
            {
              string fieldName = string.Empty;
              CDtItemProperty prop = null;

              //標準項目以外の場合(メタデータ設定の拡張属性)
              if (false == ConvertBasicFieldName4Search(basicFieldIDMapForSearchCondition, condition.FieldNo, out fieldName))
              {
                // Field numbers listed in notSupportFieldTable are skipped with a debug log, so
                // the condition is dropped rather than failing the whole load.
                if (notSupportFieldTable.Contains(condition.FieldNo))
                {
                  debugLogger.Debug("condition index(ID)[{0}] is not support.", condition.FieldNo);
                  continue;
                }

                // fieldTable maps a field name to a server field number. A number that is neither
                // basic, unsupported, nor a value in this table throws INDEX_FIELD_NOT_FOUND.
                if (false == this.fieldTable.ContainsValue(condition.FieldNo))
                {
                  debugLogger.Error((Exception)null, "condition index(ID)[{0}] is not found.", condition.FieldNo);
                  throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                }

                // This is a reverse lookup by value, and the ContainsValue check above guarantees
                // First finds a match. If several names share the number, the first one in
                // enumeration order wins.
                var pair = fieldTable.First(pair2 => { return pair2.Value == condition.FieldNo; });
                fieldName = pair.Key;

                try
                {
                  // Extension fields match on CanonicalName and must be EXTENSION_ITEM_PROPERTY.
                  // If there are no matches or more than one, Single throws
                  // InvalidOperationException, which the catch reports as INDEX_FIELD_NOT_FOUND.
                  // The value is set on the object that CloneExceptValue returns, not on the
                  // matched entry.
                  prop = allProperties.Where(prop2 => { return (prop2.CanonicalName.Equals(fieldName) && prop2.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY); }).Single().CloneExceptValue();
                  prop.Value = condition.Condition;
                }
                catch (InvalidOperationException invalidEx)
                {
                  debugLogger.Error(invalidEx, "[EXTENSION] condition index(ID)[{0}] is not found.", condition.FieldNo);
                  throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                }
              }
              else
              {
                // Basic fields match on Item, which is the name produced by
                // basicFieldIDMapForSearchCondition, instead of on CanonicalName. They must be
                // BASIC_ITEM_PROPERTY, and a missing or duplicate match ends in
                // INDEX_FIELD_NOT_FOUND, the same as for extension fields.
                try
                {
                  //標準項目の場合(Serviceでチェック済み)
                  prop = allProperties.Where(prop2 => { return (prop2.Item.Equals(fieldName) && prop2.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY); }).Single().CloneExceptValue();
                  prop.Value = condition.Condition;
                }
                catch (InvalidOperationException invalidEx)
                {
                  debugLogger.Error(invalidEx, "[BASIC] condition index(ID)[{0}] is not found.", condition.FieldNo);
                  throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                }
              }

              ret.SetSearchItemProperty(prop);
            }

          }
          catch (COMException comException)
          {
            // This catches COM failures raised while reading Conditions or a condition's fields.
            // If the converter returns null, it falls back to THEREFORE_API_ERROR.
            debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);
            debugLogger.Error(comException);
            var exceptionToThrow = ConvertToCDtThereforeException(comException);
            throw exceptionToThrow ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comException.Message, comException);
          }
        };
        // The closure runs synchronously, and ret is read only after this call returns.
        workerManager.DoJobSync(action);
      }
      catch (CDtThereforeException dtEx)
      {
        // Errors that are already translated keep their kind and are only logged before being
        // rethrown.
        debugLogger.Error(dtEx);
        throw;
      }
      catch (Exception ex)
      {
        debugLogger.Error(ex); // [予期しない処理の失敗]
        // Any other failure, such as a null reference, is wrapped as UNKNOWN_ERROR with the
        // original as inner exception.
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
      }
      finally
      {
        debugLogger.MethodLeave(methodName);
      }

      return ret;
    }

    //全文査問
    public override IList<CDtItem> FullTextSearch(string keyword, 
                                                  int rowBlockSize, 
                                                  int rowMaxSize, 
                                                  bool searchScopeContext, 
                                                  bool searchScopeIndex, 
                                                  bool thesaurus, 
                                                  Int32 fuzzySearchLevel, 
                                                  IList<CDtItemProperty> reqProperties, 
                                                  bool isCancel, 
                                                  ref string pagingKey)
    {
      // Returns one block of full-text hits per call. An empty pagingKey starts a new asynchronous
      // query on the server, while a non-empty key continues the query whose ID it holds. On
      // return, pagingKey holds that ID when more rows remain, or null once the query is finished
      // or cancelled and has been released.
      string methodName = MethodBase.GetCurrentMethod().Name;
      debugLogger.MethodEnter(methodName, new Dictionary<string, object>{ { "keyword", keyword }, 
                                                                          { "rowBlockSize", rowBlockSize }, 
                                                                          { "rowMaxSize", rowMaxSize }, 
                                                                          { "searchScopeContext", searchScopeContext }, 
                                                                          { "searchScopeIndex", searchScopeIndex }, 
                                                                          { "thesaurus", thesaurus }, 
                                                                          { "fuzzySearchLevel", fuzzySearchLevel }, 
                                                                          { "isCancel", isCancel }, 
                                                                          { "pagingKey", pagingKey }
                                                                        }
                            );

      // The limits are rowMaxSize of at least 1 and rowBlockSize from 1 to rowMaxSize. For
      // example, a block of 50 with a max of 30 is rejected and a block of 30 with a max of 30 is
      // accepted. These checks also apply when continuing with a pagingKey.
      CDtThereforeUtil.ValidateNullArgument("keyword", keyword);
      if (0 >= rowMaxSize)
      {
        debugLogger.Error((Exception)null, "maxHitCount is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "maxHitCount is illegal.");
      }
      if (0 >= rowBlockSize || rowMaxSize < rowBlockSize)
      {
        debugLogger.Error((Exception)null, "blockItemCount is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "blockItemCount is illegal.");
      }

      var results = new List<CDtItem>();

      try
      {
        // Anonymous functions cannot use ref parameters, so the closure works on this copy. It is
        // written back to pagingKey only after DoJobSync returns normally, so a failed call leaves
        // the caller's key unchanged.
        string returnPagingKey = pagingKey;

        Action<TheServer> action = (thereforeServer) =>
        {
          try
          {
            TheFullTextQuery fullTextObj = new TheFullTextQuery();
            int queryID = 0;

            // For a new search, the query is limited to m_categoryID with context mode off and
            // date sort order. ExecuteAsync returns the query ID that identifies the server-side
            // query in later calls.
            if (string.IsNullOrEmpty(returnPagingKey))
            {
              fullTextObj.Categories.Add(m_categoryID);
              fullTextObj.Search = keyword;
              fullTextObj.MaxRows = rowMaxSize;
              fullTextObj.BlockSize = rowBlockSize;
              fullTextObj.SetSearchScope(searchScopeIndex, searchScopeContext);
              fullTextObj.UseThesaurus = thesaurus;
              fullTextObj.FuzzySearchLevel = fuzzySearchLevel;
              fullTextObj.ContextMode = TheFullTextContext.FTContextOff;
              fullTextObj.SortOrder = TheFullTextSortOrder.ByDate;

              queryID = fullTextObj.ExecuteAsync(thereforeServer);
            }
            else
            {
              // When continuing, only BlockSize is set on the fresh object. The keyword and other
              // search options of this call are not applied, because queryID alone selects the
              // existing query.
              if (false == int.TryParse(returnPagingKey, out queryID))
              {
                debugLogger.Error((Exception)null, "pagingKey is illegal.");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "pagingKey is illegal.");
              }

              fullTextObj.BlockSize = rowBlockSize;
            }

            TheFullTextQueryResult queryResult;
            // isFinished reports whether the server has no more rows for this query, and
            // queryResult holds the current block.
            bool isFinished = fullTextObj.GetNextResultRows(thereforeServer, queryID, out queryResult);

            debugLogger.Debug("HitCount = [{0}]", queryResult.Count);

            // Each hit becomes a CDtFileItem that carries only the requested basic properties. A
            // reqProperties entry whose Item matches none of the cases below adds nothing.
            foreach (TheFullTextQueryResultRow row in queryResult.Cast<TheFullTextQueryResultRow>().ToArray())
            {
              var fileItem = new CDtFileItem(null);
              foreach (var reqProp in reqProperties)
              {
                object value = null;
                switch (reqProp.Item)
                {
                  case "Selnevel.elroVo.Modified":
                    // The modification time goes through ChangeKindUtcForDateTime so the returned
                    // DateTime carries the UTC kind.
                    value = CDtThereforeUtil.ChangeKindUtcForDateTime(row.Modified);
                    break;
                  case "Selnevel.elroVo.Id":
                    value = row.DocNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                  case "Selnevel.elroVo.FileSize":
                    value = row.DocSizeLong;
                    break;
                  case "Selnevel.elroVo.FileType":
                    value = DtItemType.FILE; // THXファイルはDtItemType.FILEでしか返さない
                    break;
                  case "Selnevel.elroVo.FileExtension":
                    // The server gives extensions as a pipe-delimited list with the outer pipes
                    // trimmed. For example, "|PDF|" becomes "pdf", while "|pdf|docx|" splits into
                    // two parts and maps to EXTENSION_TYPE_THEX. An empty string splits into one
                    // empty part and yields "".
                    var extensions = row.Extension.Trim('|').Split('|');
                    if (1 == extensions.Length)
                    {
                      value = extensions[0].ToLowerInvariant();
                    }
                    else
                    {
                      value = EXTENSION_TYPE_THEX;
                    }
                    break;
                  case "Selnevel.elroVo.Summary":
                    value = CDtThereforeUtil.DeleteLineFeed(row.Title);
                    break;
                }
                // A null value means the requested item is not one this method fills, so no
                // property is added for it.
                if (null != value)
                {
                  var prop = reqProp.CloneExceptValue();
                  prop.Value = value;
                  fileItem.BasicProperties.Add(prop);
                }
              }
              results.Add(fileItem);
            }

            // A finished query, or one the caller cancels through isCancel, is released at once
            // and returns a null key. The current block is still returned even when cancelled.
            // Otherwise the server query stays open until a later call finishes it or
            // CancelForFullTextSearch releases it.
            if (isFinished || isCancel)
            {
              ReleaseFullTextSearch(thereforeServer, queryID);
              returnPagingKey = null;
            }
            else
            {
              // The query ID is formatted with the invariant culture so it parses back with
              // int.TryParse on the next call.
              returnPagingKey = queryID.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

          }
          catch (COMException comException)
          {
            debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);
            debugLogger.Error(comException);

            CDtThereforeException exceptionToThrow = null;
            // This one COM error code is reported as SEARCH_CONDITION_ERROR before the shared
            // converter is consulted. Other codes go to the converter and then fall back to
            // THEREFORE_API_ERROR.
            if (comException.ErrorCode == -1073741604)
            {
              exceptionToThrow = new CDtThereforeException(CDtThereforeException.ErrorKind.SEARCH_CONDITION_ERROR, comException.Message, comException);
            }

            exceptionToThrow = exceptionToThrow ?? ConvertToCDtThereforeException(comException);
            exceptionToThrow = exceptionToThrow ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comException.Message, comException);
            throw exceptionToThrow;
          }
        };
        workerManager.DoJobSync(action);

        pagingKey = returnPagingKey;

        return results;
      }
      catch (CDtThereforeException dtEx)
      {
        // The logged pagingKey is still the caller's original, because the write-back to it is
        // skipped when the job throws.
        debugLogger.Error(dtEx, "keyword=[{0}] rowBlockSize=[{1}] rowMaxSize=[{2}] searchScopeContext=[{3}] searchScopeIndex=[{4}] thesaurus=[{5}] fuzzySearchLevel=[{6}] isCancel=[{7}] pagingKey=[{8}]", keyword, rowBlockSize, rowMaxSize, searchScopeContext, searchScopeIndex, thesaurus, fuzzySearchLevel, isCancel, pagingKey);
        throw;
      }
      catch (Exception ex)
      {
        debugLogger.Error(ex, "keyword=[{0}] rowBlockSize=[{1}] rowMaxSize=[{2}] searchScopeContext=[{3}] searchScopeIndex=[{4}] thesaurus=[{5}] fuzzySearchLevel=[{6}] isCancel=[{7}] pagingKey=[{8}]", keyword, rowBlockSize, rowMaxSize, searchScopeContext, searchScopeIndex, thesaurus, fuzzySearchLevel, isCancel, pagingKey); // [予期しない処理の失敗]
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
      }
      finally
      {
        debugLogger.MethodLeave(methodName);
      }
    }
    
    //全文査問中止
    public override void CancelForFullTextSearch(string pagingKey)
    {
      // Releases the server-side full-text query named by pagingKey. A key that does not parse as
      // an int, including null or empty, throws INVALID_PARAMETER before any job runs, and that
      // error is logged with the key by the first catch.
      string methodName = MethodBase.GetCurrentMethod().Name;
      debugLogger.MethodEnter(methodName, new Dictionary<string, object>{ { "pagingKey", pagingKey } });

      try
      {
        int queryID = 0;
        if (false == int.TryParse(pagingKey, out queryID))
        {
          debugLogger.Error((Exception)null, "pagingKey is illegal.");
          throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "pagingKey is illegal.");
        }

        // ジョブ実施
        Action<TheServer> action = (thereforeServer) =>
        {
          //全文検索結果を解放
          ReleaseFullTextSearch(thereforeServer, queryID);
        };
        // This closure does no COM translation of its own, so a COMException that leaves it
        // becomes UNKNOWN_ERROR in the generic handler below.
        workerManager.DoJobSync(action);

      }
      catch (CDtThereforeException dtEx)
      {
        debugLogger.Error(dtEx, "pagingKey=[{0}]", pagingKey);
        throw;
      }
      catch (Exception ex)
      {
        debugLogger.Error(ex, "pagingKey=[{0}]", pagingKey); // [予期しない処理の失敗]
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
      }
      finally
      {
        debugLogger.MethodLeave(methodName);
      }
    }

    // バージョン情報を復元
    public override void RestoreVersion(string docNumber, string versionNumber, string comment)
    {
      // Restores a version by calling Retrieve for the requested document version and then Archive
      // with the same document number and comment, both on one TheDocument. Both numbers must
      // convert to positive ints, and the checks run before any job is started.
      string methodName = MethodBase.GetCurrentMethod().Name;
      debugLogger.MethodEnter(methodName, new Dictionary<string, object> { { "docNumber", docNumber }, 
                                                                           { "versionNumber", versionNumber }, 
                                                                           { "comment", comment } }
                            );

      int tempDocNumber = CDtThereforeUtil.ConvertToInt32ForDocNo(docNumber);
      int tempVerNumber = CDtThereforeUtil.ConvertToInt32ForDocNo(versionNumber);
      if (0 >= tempDocNumber)
      {
        debugLogger.Error((Exception)null, "docNumber is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "docNumber is illegal.");
      }
      if (0 >= tempVerNumber)
      {
        debugLogger.Error((Exception)null, "versionNumber is illegal.");
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "versionNumber is illegal.");
      }

      // A null comment becomes an empty string so Archive always receives a string.
      string checkinComment = CDtThereforeUtil.ReplaceNullWithEmptyString(comment);

      try
      {
        // ジョブ実施
        Action<TheServer> action = (thereforeServer) =>
        {
          // docObj is declared outside the try so the finally can pass it to DocumentDispose
          // whether Retrieve or Archive succeeded or threw. It is still null if the constructor
          // failed.
          TheDocument docObj = null;
          try
          {
            //文書のダウンロード
            string thexFilePath = string.Empty;
            try
            {
              docObj = new TheDocument();
              debugLogger.Debug("Download Thex File: Document Number {0}, Version Number {1}", tempDocNumber, tempVerNumber);
              // Retrieve fetches the requested version onto the same docObj that Archive uses
              // next, so the two calls must keep this order. The returned file path is only
              // logged.
              thexFilePath = docObj.Retrieve(tempDocNumber,
                                             tempVerNumber,
                                             string.Empty,
                                             thereforeServer,
                                             false,  /*browserMode*/
                                             false,  /*skipErrorCheck*/
                                             false   /*search_console*/
                                            );
              debugLogger.Debug("Download Thex File: ThexFilePath [{0}]",thexFilePath);
            }
            catch (COMException comException)
            {
              debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);
              debugLogger.Error(comException);

              CDtThereforeException exceptionToThrow = null;
              // During retrieval, this error code is reported as ACCESS_DENIED ahead of the shared
              // converter.
              if (comException.ErrorCode == -1073741823)
              {
                exceptionToThrow = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, comException.Message, comException);
              }

              exceptionToThrow = exceptionToThrow ?? ConvertToCDtThereforeException(comException);
              exceptionToThrow = exceptionToThrow ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comException.Message, comException);
              throw exceptionToThrow;
            }

            //文書のチェックイン
            try
            {
              // Archive stores the retrieved content back under tempDocNumber with checkinComment,
              // so it only runs after a successful Retrieve.
              docObj.Archive(thereforeServer,
                             tempDocNumber,
                             checkinComment,
                             false,  /*browserMode*/
                             false   /*search_console*/
                            );
            }
            catch (COMException comException)
            {
              debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);

              //解釈不能なCOMエラーコード[RECFORM_ACCESS_DENIED]が返ってきた場合はチェックイン状態かどうか確認する
              CDtThereforeException.ErrorKind kind = CDtThereforeException.ErrorKind.THEREFORE_API_ERROR;
              // During archive, the same code is ambiguous, so checkout state decides it. If the
              // current user does not hold the checkout, an empty owner name gives
              // DOC_NOT_CHECKEDOUT and any other owner gives DOC_CHECKEDOUT_ANOTHER_USER. If the
              // user does hold it, kind stays THEREFORE_API_ERROR.
              if (comException.ErrorCode == -1073741823)
              {
                string checkOutUserCanonicalName = null;
                if (false == IsMyCheckOutDocument(tempDocNumber, out checkOutUserCanonicalName, thereforeServer))
                {
                  if (string.IsNullOrEmpty(checkOutUserCanonicalName))
                  {
                    kind = CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT;
                  }
                  else
                  {
                    kind = CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER;
                  }
                }
              }
              debugLogger.Error(comException);
              CDtThereforeException exceptionToThrow = null;
              // A specific checkout kind takes precedence. Otherwise the converter's result is
              // used, and the final fallback is THEREFORE_API_ERROR because kind was not changed.
              if (CDtThereforeException.ErrorKind.THEREFORE_API_ERROR != kind)
              {
                exceptionToThrow = new CDtThereforeException(kind, comException.Message, comException);
              }

              exceptionToThrow = exceptionToThrow ?? ConvertToCDtThereforeException(comException);
              exceptionToThrow = exceptionToThrow ?? new CDtThereforeException(kind, comException.Message, comException);
              throw exceptionToThrow;
            }
            
          }
          finally
          {
            // This runs after success and after every failure path above, so the document object
            // is handed to DocumentDispose exactly once per job.
            DocumentDispose(docObj, true);
          }
        };
        workerManager.DoJobSync(action);
      }
      catch (CDtThereforeException dtEx)
      {
        debugLogger.Error(dtEx, "docNumber=[{0}] versionNumber=[{1}] comment=[{2}]", docNumber, versionNumber, comment);
        throw;
      }
      catch (Exception ex)
      {
        debugLogger.Error(ex, "docNumber=[{0}] versionNumber=[{1}] comment=[{2}]", docNumber, versionNumber, comment); // [予期しない処理の失敗]
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
      }
      finally
      {
        debugLogger.MethodLeave(methodName);
      }
    }

    //ごみ箱の中身を取得する
    public override IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? from, DateTime? to)
    {
      // Lists the recycle bin between the optional from and to bounds through
      // CreateRecycleBinQuery. Each deleted object becomes a CDtCategoryRecycleBinItem typed as
      // FILE, with a UTC-kind deletion time, an invariant-culture ID string, and a leaf name from
      // DisplayText with line feeds removed.
      string methodName = MethodBase.GetCurrentMethod().Name;
      debugLogger.MethodEnter(methodName, new Dictionary<string, object>{ { "from", from }, { "to", to } });
      try
      {
        var recycleBinItems = new List<CDtRecycleBinItem>();

        Action<TheServer> action = (thereforeServer) =>
        {
          try
          {
            TheRecycleBinQuery recycleBinQuery = (TheRecycleBinQuery)CreateRecycleBinQuery(from, to);

            TheDeletedObjectList deleteobjects = recycleBinQuery.Execute(thereforeServer);

            foreach (TheDeletedObject obj in deleteobjects)
            {
              var recycleBinItem = new CDtCategoryRecycleBinItem();
              // DeletionDate gets the UTC kind, the same as Modified in FullTextSearch, so callers
              // compare times consistently.
              recycleBinItem.DeleteTime = CDtThereforeUtil.ChangeKindUtcForDateTime(obj.DeletionDate);
              recycleBinItem.ID = obj.ID.ToString(System.Globalization.CultureInfo.InvariantCulture);
              recycleBinItem.ItemType = DtItemType.FILE;
              recycleBinItem.FileLeafName = CDtThereforeUtil.DeleteLineFeed(obj.DisplayText);

              recycleBinItems.Add(recycleBinItem);
            }
          }
          catch (COMException comException)
          {
            debugLogger.Error((Exception)null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comException.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture), comException.ErrorCode, comException.Message);
            debugLogger.Error(comException);

            var exceptionToThrow = ConvertToCDtThereforeException(comException);
            throw exceptionToThrow ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comException.Message, comException);
          }
        };
        workerManager.DoJobSync(action);

        // The closure fills the list, and it comes back empty when nothing was deleted in the
        // range.
        return recycleBinItems;
      }
      catch (CDtThereforeException dtEx)
      {
        debugLogger.Error(dtEx, "from=[{0}] to=[{1}]", from, to);
        throw;
      }
      catch (Exception ex)
      {
        debugLogger.Error(ex, "from=[{0}] to=[{1}]", from, to); // [予期しない処理の失敗]
        throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
      }
      finally
      {
        debugLogger.MethodLeave(methodName);
      }
    }
  }
}
