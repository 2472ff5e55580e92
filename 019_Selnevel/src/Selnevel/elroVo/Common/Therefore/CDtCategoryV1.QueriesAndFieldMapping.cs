/*
 * Builds and adapts Therefore COM objects for a category-backed document store: it copies index
 * data between documents, checks checkout ownership and permissions, turns category fields into
 * item property descriptions, and assembles category, multi, and recycle-bin queries. COM objects
 * are created from fixed CLSIDs through Type.GetTypeFromCLSID and Activator.CreateInstance, and
 * server, category, and query objects arrive as object and are cast back to their Therefore
 * interfaces. The query builders use instance state: fieldTable maps canonical names to category
 * field numbers, and the two basic-field maps translate between external item names and
 * TheIntQueryField numbers. CategoryField2ItemProp filters fields and sets common settings, then
 * hands off to the virtual ModifyItemProp4CategoryFieldByType for settings that depend on the
 * field type. Most methods catch COMException, log its code in hex and decimal, and rethrow it as
 * a CDtThereforeException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// 全文書ファイリング サーバ（Therefore版） カテゴリクラスV1.0 基本項目操作(共通)
    /// </summary>
    internal partial class CDtCategoryV1 : CDtCategory
    {
        /// <summary>
        /// インデックスデータコピー
        /// </summary>
        /// <param name="serverObj">サーバオブジェクト</param>
        /// <param name="categoryNo">カテゴリ番号</param>
        /// <param name="srcObj">コピー元</param>
        /// <param name="dstObj">コピー先</param>
        protected static void CopyUserIndexData(object serverObj, int categoryNo, object srcObj, object dstObj)
        {
            // Each method creates its own logger and brackets its work with MethodEnter and a
            // MethodLeave in finally, so the leave entry is written even when an exception
            // escapes.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            // The casts fail with InvalidCastException if a caller passes anything other than the
            // Therefore COM objects. That exception is not a COMException, so the catch below does
            // not wrap it.
            TheServer server = (TheServer)serverObj;
            TheIndexData srcIndexData = (TheIndexData)srcObj;
            TheIndexData dstIndexData = (TheIndexData)dstObj;

            try
            {
                // カテゴリ解析
                Type theCategoryType = Type.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD"));
                // The category definition is loaded fresh from the server on every call. It is
                // used only to find out which index-data keys are table fields.
                TheCategory theCategory = (TheCategory)Activator.CreateInstance(theCategoryType);
                theCategory.Load(categoryNo, server);

                // テーブル項目保持IndexData作成
                var theTableFieldTbl = new Dictionary<string, TheCategoryField>();
                // Table fields need SetTableValue rather than plain key assignment, so they are
                // collected first, keyed by IndexDataFieldName. Dictionary.Add throws
                // ArgumentException if two table fields share a name. That exception is not a
                // COMException and passes straight out of this method.
                for (int i = 0; i < theCategory.FieldCount; ++i)
                {
                    TheCategoryField theCtgryField = theCategory.GetFieldByIndex(i);
                    if (theCtgryField.FieldType == TheCategoryFieldType.TableField)
                    {
                        theTableFieldTbl.Add(theCtgryField.IndexDataFieldName, theCtgryField);
                    }
                }

                // コピー元 インデックスデータ取得（TableField）
                srcIndexData.Clear((TheIndexDataPart)126);

                // Walks every key/value pair of the source index data. Table fields are copied as
                // whole tables by field number, and every other key is copied as a single value
                // under the same key.
                foreach (ThePair thePair in srcIndexData)
                {
                    // The per-pair try lets a key that the destination rejects be logged and
                    // skipped. The remaining fields are still copied.
                    try
                    {
                        // テーブル項目
                        if (theTableFieldTbl.ContainsKey(thePair.Key))
                        {
                            TheCategoryField theTableField = theTableFieldTbl[thePair.Key];
                            // The table value is read from the source by FieldNo, not taken from
                            // thePair.Value, because the pair only names the table field.
                            dstIndexData.SetTableValue(theTableField.FieldNo, srcIndexData.GetTableValue(theTableField.FieldNo));
                        }
                        // 固定項目
                        else
                        {
                            dstIndexData[thePair.Key] = thePair.Value;
                        }
                    }
                    // インデックス項目にない場合、スキップする
                    catch (COMException theCom)
                    {
                        // The method name is passed as the fourth format argument ({3}), so this
                        // per-field log line shows where the skip happened.
                        logger.Error(null, "{3} : ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message, method);
                    }
                }
            }
            catch (COMException theCom)
            {
                // Reached when loading the category or iterating the source fails as a whole. Logs
                // the HRESULT as eight hex digits and in decimal, e.g.
                // ErrorCode=[0x80004005(-2147467259)].
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom, "failed to copy TheIndexData");

                // ConvertToCDtThereforeException may yield null. In that case a generic
                // THEREFORE_API_ERROR wrapping the original COMException is thrown instead, and
                // the same fallback pattern appears in the other catch blocks here.
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(method);
            }
        }

        /// <summary>
        /// ログイン者がチェックアウト者かどうか判定する
        /// </summary>
        /// <param name="docNo">文書番号</param>
        /// <param name="checkoutUser">チェックアウトユーザ</param>
        /// <param name="serverObj">サーバオブジェクト</param>
        /// <returns>true/false</returns>
        protected bool IsMyCheckOutDocument(int docNo, out string checkoutUser, object serverObj)
        {
            // Returns true only when the document is checked out and the checkout user matches the
            // logged-on user. Otherwise it returns false, and checkoutUser is always set on the
            // normal return path.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            TheServer server = (TheServer)serverObj;

            try
            {
                // A new document-properties COM object is created for each call. It is loaded
                // below with the document number, 0 and the server.
                Type theDocumentPropertiesType = Type.GetTypeFromCLSID(new Guid("49B549C0-572C-47CD-B14B-1682BFB7BE44"));
                TheDocumentProperties theDocumentProperties = (TheDocumentProperties)Activator.CreateInstance(theDocumentPropertiesType);

                try
                {
                    // Load failures have their own catch so they are reported as DOC_NOT_FOUND
                    // rather than the generic API error used for later failures.
                    theDocumentProperties.Load(docNo, 0, server);
                }
                catch (COMException theCom)
                {
                    logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                    logger.Error(theCom);
                    var dtCom = ConvertToCDtThereforeException(theCom);
                    throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, theCom.Message, theCom);
                }

                // A null CheckedOutBy becomes an empty string, so callers never receive null
                // through the out parameter on success.
                checkoutUser = CDtThereforeUtil.ReplaceNullWithEmptyString(theDocumentProperties.CheckedOutBy);
                logger.Debug("checkoutUser=[{0}]", checkoutUser);

                // An empty checkout user means the document is not checked out, so no name
                // comparison is made.
                if (string.IsNullOrEmpty(checkoutUser))
                {
                    return false;
                }

                return IsMyCheckOutUser(checkoutUser);
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(method);
            }
        }

        /// <summary>
        /// 指定したユーザがチェックアウト者と同じかを判定する
        /// </summary>
        /// <param name="checkoutUser">チェックアウトユーザ(DOMAIN\login用</param>
        /// <returns>true/false</returns>
        protected bool IsMyCheckOutUser(string checkoutUser)
        {
            // Compares without regard to case against the logged-on identity. When a domain is
            // configured, that identity is DOMAIN\login.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                // ドメイン名もしくはログイン名
                string me = logOnUserName;

                // ドメイン名が指定されている場合、DOMAIN\loginであると考え互換性をとる
                if (!string.IsNullOrEmpty(domainName))
                {
                    me = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", domainName, logOnUserName);
                }

                // チェック
                return (0 == String.Compare(checkoutUser, me, StringComparison.OrdinalIgnoreCase));
            }
            finally
            {
                logger.MethodLeave(method);
            }
        }

        /// <summary>
        /// 権限チェック処理
        /// </summary>
        /// <param name="serverObj">サーバオブジェクト</param>
        /// <param name="objType">オブジェクト</param>
        /// <param name="objNo">オブジェクト番号</param>
        /// <param name="subObjNo">サブオブジェクト番号</param>
        /// <param name="accessMask">アクセス権限</param>
        /// <returns>true/false</returns>
        protected static bool HasPermission(object serverObj, int objType, int objNo, int subObjNo, ulong accessMask)
        {
            // Parameters are logged on entry. The access mask is shown as 0x plus 16 uppercase hex
            // digits, e.g. 5 is logged as 0x0000000000000005.
            var logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object>()
            {
                { "objType", objType },
                { "objNo", objNo },
                { "subObjNo", subObjNo },
                { "accessMask", string.Format(CultureInfo.InvariantCulture, "0x{0}", accessMask.ToString("X16", CultureInfo.InvariantCulture)) },
            });

            TheServer server = (TheServer)serverObj;
            // Stays false unless the server call completes, but any COMException is rethrown, so
            // false is returned only when the server actually answers no.
            bool hasPermission = false;

            try
            {
                Type theAccessMaskType = Type.GetTypeFromCLSID(new Guid("666C6F54-280E-4FC2-865E-8A932D0E460A"));
                // The raw ulong mask is wrapped in a TheAccessMask COM object, because
                // server.HasPermission takes that object and not the number.
                TheAccessMask theAccessMask = (TheAccessMask)Activator.CreateInstance(theAccessMaskType);
                theAccessMask.AddPermission(accessMask);
                // objType is cast to TheObjectType without checking, so an int that matches no
                // enum member is passed through to the server as is.
                hasPermission = server.HasPermission((TheObjectType)objType, objNo, subObjNo, theAccessMask);
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }

            return hasPermission;
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        /// <param name="disposing">disposingの値</param>
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: disposing is true for an explicit Dispose call and false
            // for finalization.
            string method = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(method);
            // A second call returns at once, before the try, so the server is disconnected at most
            // once.
            if (this.disposed)
            {
                return;
            }

            try
            {
                // The single-mode server connection is disconnected only on explicit disposal.
                // During finalization the COM object is left alone.
                if (disposing && singleModeServerObject != null)
                {
                    TheServer server = (TheServer)singleModeServerObject;
                    server.Disconnect(true);

                    // Clearing the field stops later code from using a disconnected server through
                    // this instance.
                    singleModeServerObject = null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from Disconnect are logged and swallowed so that base.Dispose in
                // finally still runs.
                debugLogger.Error(ex);
            }
            finally
            {
                base.Dispose(disposing);
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// カテゴリ項目プロパティ作成
        /// </summary>
        /// <param name="serverObj">Serverオブジェクト</param>
        /// <param name="categoryObj">Categoryオブジェクト</param>
        /// <param name="ctgryFieldRightsObj">CategoryFieldRightsオブジェクト</param>
        /// <param name="categoryField">Categoryフィールド オブジェクト</param>
        /// <returns>カテゴリ項目プロパティ（プロパティの型が判別できない場合はnull）</returns>
        protected virtual CDtItemProperty CategoryField2ItemProp(object serverObj, object categoryObj, object ctgryFieldRightsObj, object categoryField)
        {
            // Returns null for fields that are not exposed as item properties. Otherwise it builds
            // the common settings here and lets ModifyItemProp4CategoryFieldByType add the
            // type-specific ones.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);
            try
            {
                var theField = (TheCategoryField)categoryField;

                // カテゴリの基本項目はスキップし、テーブル項目は宣言項目のみ対象
                if (theField.BelongsToTable != 0 || (theField.FieldType != TheCategoryFieldType.StringField && theField.BelongsTo != 0))
                {
                    return null;
                }

                // A field is visible only if it is visible itself and, when it sits on a tab, the
                // tab is visible too. The same value also decides searchability.
                bool visible = theField.Visible;

                object tabInfo = GetTheTabInfo(categoryObj, categoryField);
                if (tabInfo != null)
                {
                    visible = ((TheTabInfo)tabInfo).Visible && visible;
                }

                // The canonical name is the column name, with the field number appended unless the
                // name is in extensionCanonicalNameList. For example, ColName "Title" with FieldNo
                // 12 gives "Title12". The appended number keeps names unique per field.
                string canonicalName = theField.ColName;
                if (!extensionCanonicalNameList.Contains(canonicalName))
                {
                    canonicalName += theField.FieldNo.ToString(CultureInfo.InvariantCulture);
                }

                // カテゴリ項目プロパティを作成
                var categoryItemProp = new CDtItemProperty();
                categoryItemProp.CanonicalName = canonicalName;
                categoryItemProp.DisplayName = theField.Caption;
                categoryItemProp.Item = canonicalName;
                categoryItemProp.IsSearchable = visible;
                categoryItemProp.IsSystemEditable = true;
                categoryItemProp.IsUserEditable = true;
                categoryItemProp.IsVisible = visible;
                categoryItemProp.IsRequired = theField.Mandatory;
                categoryItemProp.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
                categoryItemProp.Owner = DtPropertyOwner.FILE;
                categoryItemProp.ExtensionInfo = null;

                // The type-specific step works on a clone and may return null for unsupported
                // field types or non-keyword child fields. That null is passed on to the caller.
                categoryItemProp = ModifyItemProp4CategoryFieldByType(serverObj, categoryObj, categoryField, categoryItemProp);
                if (categoryItemProp == null)
                {
                    return null;
                }

                return categoryItemProp;
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カテゴリ項目プロパティ型別修正
        /// </summary>
        /// <param name="serverObj">Serverオブジェクト</param>
        /// <param name="categoryObj">Categoryオブジェクト</param>
        /// <param name="fieldObj">Categoryフィールド オブジェクト</param>
        /// <param name="i_itemProp">カテゴリ項目プロパティ</param>
        /// <returns>型別修正後カテゴリ項目プロパティ（nullは対象外の項目を示唆する）</returns>
        protected virtual CDtItemProperty ModifyItemProp4CategoryFieldByType(object serverObj, object categoryObj, object fieldObj, CDtItemProperty i_itemProp)
        {
            // Type-specific settings are applied to a clone of i_itemProp, so the caller's object
            // is never changed. Returns null to mark the field as not supported.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                var categoryItemProp = i_itemProp.Clone();
                var field = (TheCategoryField)fieldObj;

                switch (field.FieldType)
                {
                    // String fields split into two kinds: child fields, which are accepted only as
                    // keyword lookups, and plain text fields.
                    case TheCategoryFieldType.StringField:

                        // データ型指定
                        categoryItemProp.Format = typeof(string);

                        // A non-zero BelongsTo means the field hangs under a parent field, and the
                        // parent supplies the column name, length, and keyword type.
                        if (0 != field.BelongsTo)
                        {
                            // キーワードは親タグにキーワードとあればOKとする
                            // それ以外は対象外
                            if (String.Compare(field.ForeignCol, "Keyword", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The canonical name and MaxLength come from the parent field, but
                                // the appended number is this child field's FieldNo. That gives a
                                // parent "Kind" and child field 7 the name "Kind7".
                                TheCategoryField parentField = ((TheCategory)categoryObj).GetFieldByFieldNo(field.BelongsTo);

                                // 正規化名にはフィールドNoを追加する
                                string colName = parentField.ColName;
                                if (!extensionCanonicalNameList.Contains(colName))
                                {
                                    colName += field.FieldNo.ToString(CultureInfo.InvariantCulture);
                                }

                                categoryItemProp.CanonicalName = colName;
                                categoryItemProp.Item = colName;
                                categoryItemProp.MaxLength = parentField.Length;

                                // 選択肢
                                var keywordDictionaryType = Type.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475"));
                                TheKeywordDictionary keywordDictionary = (TheKeywordDictionary)Activator.CreateInstance(keywordDictionaryType);
                                // The keyword list is loaded by the parent's TypeNo. Deactivated
                                // entries are dropped, so only active keyword names become
                                // choices, in dictionary order.
                                keywordDictionary.LoadByTypeNo(parentField.TypeNo, (TheServer)serverObj);

                                var choiceItems = new List<object>();
                                for (int i = 0; i < keywordDictionary.Count; ++i)
                                {
                                    if (!keywordDictionary[i].Deactivated)
                                    {
                                        choiceItems.Add(keywordDictionary[i].Name);
                                    }
                                }

                                categoryItemProp.SetChoiceItems(choiceItems);

                                // The field default is applied only if it is one of the active
                                // choices. A default naming a deactivated or missing keyword
                                // leaves DefaultValue unset.
                                if (choiceItems.Contains(field.DefaultVal))
                                {
                                    categoryItemProp.DefaultValue = field.DefaultVal;
                                }
                            }
                            else
                            {
                                // スキップする
                                categoryItemProp = null;
                            }
                        }
                        else
                        {
                            // テキストフィールド
                            if (HEIGHT_TEXT_FIELD_FOR_NOTE <= field.Height)
                            {
                                // 注記
                                categoryItemProp.TextType = DtTextType.Note;
                            }
                            else
                            {
                                // 一行ストリング
                                categoryItemProp.TextType = DtTextType.String;
                            }

                            categoryItemProp.MaxLength = field.Length;
                            // Plain text defaults are taken as is, including null or empty.
                            categoryItemProp.DefaultValue = field.DefaultVal;
                        }

                        break;
                    case TheCategoryFieldType.IntField:

                        // データ型指定
                        categoryItemProp.Format = typeof(int);

                        // 数値データ可能桁(Max)
                        categoryItemProp.MinValue = 0;
                        // Both bounds start at 0, and that is what remains when field.Length is
                        // exactly 0.
                        categoryItemProp.MaxValue = 0;

                        // int.MaxValue has 10 digits, so a length of 10 or more gets the full int
                        // range, because a string of that many nines would not fit in an int.
                        if (int.MaxValue.ToString(CultureInfo.InvariantCulture).Length <= field.Length)
                        {
                            categoryItemProp.MinValue = int.MinValue;
                            categoryItemProp.MaxValue = int.MaxValue;
                        }
                        else if (0 < field.Length)
                        {
                            // For 0 < Length < 10 the bounds are all nines. With Length 3, "-9" is
                            // padded to 4 characters, giving -999, and "9" is padded to 3, giving
                            // 999.
                            categoryItemProp.MinValue = int.Parse((-9).ToString(CultureInfo.InvariantCulture).PadRight(field.Length + 1, '9'), CultureInfo.InvariantCulture);
                            categoryItemProp.MaxValue = int.Parse(9.ToString(CultureInfo.InvariantCulture).PadRight(field.Length, '9'), CultureInfo.InvariantCulture);
                        }
                        else if (0 > field.Length)
                        {
                            // A negative length is treated as unlimited, like a length of 10 or
                            // more.
                            categoryItemProp.MinValue = int.MinValue;
                            categoryItemProp.MaxValue = int.MaxValue;
                        }

                        // 少数 0なので整数
                        categoryItemProp.DecimalCount = 0;

                        // デフォルト値
                        int defValue = 0;
                        // The default is set only when DefaultVal parses as an int under the
                        // current culture. Otherwise DefaultValue stays unset.
                        if (int.TryParse(field.DefaultVal, out defValue))
                        {
                            categoryItemProp.DefaultValue = defValue;
                        }

                        break;
                    case TheCategoryFieldType.DateField:

                        // データ型指定
                        categoryItemProp.Format = typeof(DateTime);

                        // 日付のみ
                        categoryItemProp.DateOnly = true;

                        // デフォルト値
                        DateTime defDate = DateTime.MinValue;
                        // The default date is parsed under the current culture and converted to
                        // UTC. A parsed value of unspecified kind is treated as local time by
                        // ToUniversalTime.
                        if (DateTime.TryParse(field.DefaultVal, out defDate))
                        {
                            categoryItemProp.DefaultValue = defDate.ToUniversalTime();
                        }

                        break;
                    case TheCategoryFieldType.LogicalField:

                        // データ型指定
                        categoryItemProp.Format = typeof(bool);

                        // Boolean の Null 可能性 (Mandatory と反転させて利用する)
                        categoryItemProp.IsBooleanNullable = (true != field.Mandatory);

                        // デフォルト値
                        if (field.DefaultVal == "1")
                        {
                            categoryItemProp.DefaultValue = true;
                        }
                        else if (field.DefaultVal == "0")
                        {
                            categoryItemProp.DefaultValue = false;
                        }

                        break;
                    default:

                        // スキップする
                        categoryItemProp = null;

                        break;
                }

                return categoryItemProp;
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カテゴリ検索式
        /// </summary>
        /// <param name="category">カテゴリ</param>
        /// <param name="searchCondition">検索条件</param>
        /// <param name="rowBlockSize">検索時の一時ブロックサイズ(件)(サーバにおけるSQL SELECTトップ件数制限で有効)</param>
        /// <param name="rowMaxSize">最大レコード数</param>
        /// <returns>検索式(nullはエラー)</returns>
        protected object CreateQuery(object category, CDtSearchCondition searchCondition, int rowBlockSize, int rowMaxSize)
        {
            // Builds an unexecuted TheQuery whose conditions come from the search condition's item
            // list, for the given category, row limit, and block size.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                Type theQueryType = Type.GetTypeFromCLSID(new Guid("1C0E5D09-F833-48E7-B405-47B584DBE045"));
                TheQuery theQuery = (TheQuery)Activator.CreateInstance(theQueryType);

                // 検索条件
                var catSearchCond = searchCondition as CDtCategorySearchCondition;
                foreach (var searchItemProperty in catSearchCond.SearchItemPropertyList)
                {
                    // Itemには検索値が格納される
                    string searchValue = (string)searchItemProperty.Value;

                    // A new condition COM object is created for each search item, and each one is
                    // added to the query's condition list in list order.
                    Type theConditinoType = Type.GetTypeFromCLSID(new Guid("6812FA0D-0BD6-4721-8CA9-77B358597959"));
                    TheCondition theConditino = (TheCondition)Activator.CreateInstance(theConditinoType);

                    // タイムスタンプを時刻ローカルで比較する
                    theConditino.IsUTC = false;

                    int fieldNo = 0;

                    // Extension properties are resolved through fieldTable by canonical name,
                    // while basic properties go through the search map by Item name.
                    if (searchItemProperty.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        // インターフェイスプロパティ項目は、項目正規化名がカテゴリインデックスの列名を指していると考える
                        if (fieldTable.ContainsKey(searchItemProperty.CanonicalName))
                        {
                            fieldNo = fieldTable[searchItemProperty.CanonicalName];
                        }
                        else
                        {
                            logger.Error(null, "condition index[{0}] is not found", searchItemProperty.CanonicalName);

                            // 正しいカテゴリインデックスを取得できなかったため、カテゴリが不正な状態にあると考える
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                        }
                    }
                    else
                    {
                        // 基本項目
                        if (!ConvertBasicFieldNo4Search(this.basicFieldIDMapForSearchCondition, searchItemProperty.Item, searchValue, out fieldNo))
                        {
                            logger.Error(null, "condition index[{0}] is not found", searchItemProperty.Item);

                            // 正しい基本項目を取得できなかったため、テーブルが不正な状態にあると考える
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                        }

                        searchValue = ConvertSearchValueForBasicField(fieldNo, searchValue);
                    }

                    theConditino.FieldNo = fieldNo;
                    // A null search value is sent as an empty string condition.
                    theConditino.Condition = CDtThereforeUtil.ReplaceNullWithEmptyString(searchValue);

                    theQuery.Conditions.Add(theConditino);
                }

                // カテゴリ情報
                theQuery.Category = (TheCategory)category;

                // 検索最大件数
                theQuery.MaxRows = rowMaxSize;

                // ブロックサイズ
                theQuery.RowBlockSize = rowBlockSize;

                // The query text is logged through the ITheQuery interface cast before the query
                // is returned.
                logger.Debug("Query = [{0}]", ((ITheQuery)theQuery).ToString());

                // クエリ情報
                return theQuery;
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 複合検索式
        /// </summary>
        /// <param name="rowBlockSize">検索時の一時ブロックサイズ(件)(サーバにおけるSQL SELECTトップ件数制限で有効)</param>
        /// <returns>検索式(nullはエラー)</returns>
        protected static object CreateMultiQuery(int rowBlockSize)
        {
            // Creates an empty multi-query with only the row block size set. The caller is left to
            // add the individual queries to it.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                Type theMutliQueryType = Type.GetTypeFromCLSID(new Guid("0411AC2F-53FA-4D99-964C-B50D2F9B3976"));
                TheMultiQuery theMultiQuery = (TheMultiQuery)Activator.CreateInstance(theMutliQueryType);

                // ブロックサイズ
                theMultiQuery.RowBlockSize = rowBlockSize;

                // クエリ情報
                return theMultiQuery;
            }
            catch (COMException theCom)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                logger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ゴミ箱検索式
        /// </summary>
        /// <param name="from">検索対象開始日</param>
        /// <param name="to">検索対象終了日</param>
        /// <returns>検索式(nullはエラー)</returns>
        protected object CreateRecycleBinQuery(DateTime? from, DateTime? to)
        {
            // Limits the recycle-bin query to this category's documents deleted by the logged-on
            // user, with an optional deletion-time range.
            string method = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(method);

            try
            {
                Type theRecycleBinQueryType = Type.GetTypeFromCLSID(new Guid("4DC619F4-A374-47B8-B05B-8C27D49C5784"));
                TheRecycleBinQuery theRecycleBinQuery = (TheRecycleBinQuery)Activator.CreateInstance(theRecycleBinQueryType);

                // カテゴリのゴミ箱を対象とする
                theRecycleBinQuery.SetTarget(TheObjectType.DocumentObject, this.m_categoryID);

                // ログオンユーザが削除したものを対象とする
                theRecycleBinQuery.DeletedByUserNo = this.logOnUserID;

                // Each bound is optional. A null from or to leaves that side of the range open.
                if (from != null)
                {
                    theRecycleBinQuery.DeletedOnFrom = from.Value;
                }

                if (to != null)
                {
                    var toDateTime = to.Value;

                    if (from != null)
                    {
                        // When from equals to, for example both midnight of the same day, the end
                        // is moved to the next midnight, so that whole day's deletions are found
                        // instead of an empty range. Only exact equality triggers this.
                        if (from.Value.Equals(to.Value))
                        {
                            // 同じ日付の場合は終了日を１日伸ばす
                            toDateTime = toDateTime.AddDays(1);
                        }
                    }

                    theRecycleBinQuery.DeletedOnTo = toDateTime;
                }

                return theRecycleBinQuery;
            }
            catch (COMException theCom)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", theCom.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), theCom.ErrorCode, theCom.Message);
                debugLogger.Error(theCom);
                var dtCom = ConvertToCDtThereforeException(theCom);
                throw dtCom != null ? dtCom : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, theCom.Message, theCom);
            }
            finally
            {
                debugLogger.MethodLeave(method);
            }
        }

        /// <summary>
        /// ディクショナリに登録された情報を取得する。
        /// </summary>
        /// <param name="basicFieldIDMap">TheQueryのFileNoマップ（調査対象）</param>
        /// <param name="dtFieldName">文章統合サーバ外部定義項目名</param>
        /// <param name="tForeFieldNo">Therefoer内部FieldNo</param>
        /// <returns>true:正常 false異常</returns>
        protected static bool ConvertBasicFieldNo(object basicFieldIDMap, string dtFieldName, out int tForeFieldNo)
        {
            // Looks up the Therefore field number for an external item name in a map from name to
            // TheIntQueryField. Returns false with 0 when the name is absent.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                // The map must really be a Dictionary<string, TheIntQueryField>. This is the
                // opposite direction of the maps the two Search variants below cast to.
                var fileNoMap = (Dictionary<string, TheIntQueryField>)basicFieldIDMap;
                bool result = false;

                tForeFieldNo = 0;

                if (fileNoMap.ContainsKey(dtFieldName))
                {
                    // The enum value is returned as its underlying int, which is what
                    // TheQuery.SelectFields.Add receives in SetSelectFields.
                    tForeFieldNo = (int)fileNoMap[dtFieldName];
                    result = true;
                }

                return result;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ディクショナリに登録された情報を取得する。
        /// 特殊項目（状態、最終更新日時）対応
        /// </summary>
        /// <param name="basicFieldIDMap">TheQueryのFileNoマップ（調査対象）</param>
        /// <param name="dtFieldName">文章統合サーバ外部定義項目名</param>
        /// <param name="searchConditionValue">検索条件の値</param>
        /// <param name="tForeFieldNo">Therefoer内部FieldNo</param>
        /// <returns>true:正常 false異常</returns>
        protected bool ConvertBasicFieldNo4Search(object basicFieldIDMap, string dtFieldName, string searchConditionValue, out int tForeFieldNo)
        {
            // Reverse lookup: finds the TheIntQueryField whose mapped name equals dtFieldName and
            // returns its number. Returns false with 0 when no value matches.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                var fileNoMap = (Dictionary<TheIntQueryField, string>)basicFieldIDMap;

                tForeFieldNo = 0;

                // The presence check uses the dictionary's value equality, which for strings is
                // ordinal and case-sensitive. The Single below ignores case, so a name differing
                // only in case returns false here.
                if (!fileNoMap.ContainsValue(dtFieldName))
                {
                    return false;
                }

                // チェックアウト日時に関しては、キーワードに依存する実装であるため 値を判定の上、FieldNoを決定する
                if ("Selnevel.elroVo.CheckoutDateTime".Equals(dtFieldName, StringComparison.OrdinalIgnoreCase))
                {
                    // For the checkout date-time item the field number depends on the value. A
                    // trimmed value equal to the EMPTY or NOT_EMPTY operator text selects 10, and
                    // anything else selects 8.
                    Dictionary<OperatorsType, string> operatorMap = GetValidOperatorMap();

                    // A null searchConditionValue throws here on Trim, and an operator map missing
                    // either key throws KeyNotFoundException. Both are wrapped as UNKNOWN_ERROR by
                    // the catch below.
                    if ((searchConditionValue.Trim().Equals(operatorMap[OperatorsType.EMPTY])) ||
                        (searchConditionValue.Trim().Equals(operatorMap[OperatorsType.NOT_EMPTY])))
                    {
                        tForeFieldNo = 10;
                    }
                    else
                    {
                        tForeFieldNo = 8;
                    }
                }
                else
                {
                    // Dictonaryに登録された物で値よりKey検索
                    var temp = fileNoMap.Single(pair => pair.Value.Equals(dtFieldName, StringComparison.OrdinalIgnoreCase));
                    tForeFieldNo = (int)temp.Key;
                }

                return true;
            }
            catch (Exception ex)
            {
                // プロパティと項目の不整合がある場合はここに入る
                this.debugLogger.Error(ex);
                // Any failure, including a wrong map type in the cast, is logged and rethrown as
                // UNKNOWN_ERROR with the original as inner exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ディクショナリに登録された情報を取得する。
        /// 特殊項目（状態、最終更新日時）対応
        /// </summary>
        /// <param name="basicFieldIDMap">TheQueryのFileNoマップ（調査対象）</param>
        /// <param name="tForeFieldNo">Therefoer内部FieldNo</param>
        /// <param name="dtFieldName">文章統合サーバ外部定義項目名</param>
        /// <returns>true:正常 false異常</returns>
        protected bool ConvertBasicFieldName4Search(object basicFieldIDMap, int tForeFieldNo, out string dtFieldName)
        {
            // Maps a Therefore field number back to its external item name. Returns false with an
            // empty name when the number is not a TheIntQueryField member or is not in the map.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            try
            {
                var fileNoMap = (Dictionary<TheIntQueryField, string>)basicFieldIDMap;
                bool result = false;

                dtFieldName = string.Empty;

                // Enum.IsDefined runs first so an arbitrary int such as -1 returns false instead
                // of being cast to an undefined enum value and looked up.
                if (Enum.IsDefined(typeof(TheIntQueryField), tForeFieldNo))
                {
                    TheIntQueryField fieldType = (TheIntQueryField)tForeFieldNo;

                    if (fileNoMap.ContainsKey(fieldType))
                    {
                        dtFieldName = fileNoMap[fieldType];
                        result = true;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // プロパティと項目の不整合がある場合はここに入る
                this.debugLogger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クエリに取得対象項目を設定する
        /// </summary>
        /// <param name="query">クエリ</param>
        /// <param name="reqProperties">取得対象とする項目プロパティリスト</param>
        /// <returns>クエリに取得対象項目を設定したときの取得対象項目番号と項目プロパティリストマップ</returns>
        protected Dictionary<int, CDtItemProperty> SetSelectFields(object query, IList<CDtItemProperty> reqProperties)
        {
            // Rebuilds the query's select list from reqProperties. Returns a map from result
            // column position to the property it came from, which lets the caller read result rows
            // back into properties.
            var logger = new CDtThereforeLogger();
            string method = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(method);

            // The map is created outside the try, but on an exception it is not returned.
            var map = new Dictionary<int, CDtItemProperty>();

            try
            {
                int index = 0;
                TheQuery theQuery = (TheQuery)query;

                // 取得する項目をあらかじめ消しておく
                theQuery.SelectFields.Clear();

                // 先頭にファイル数を追加する
                theQuery.SelectFields.Add(TheIntQueryField.FileCount);
                map.Add(index, null);
                index++;

                // Positions stay in step with the query's column order. For [basic A (mapped),
                // basic B (unmapped), extension C] the result is {0:null, 1:A, 2:C}.
                foreach (CDtItemProperty itemProperty in reqProperties)
                {
                    if (itemProperty.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                    {
                        int fieldNo;
                        // Basic properties missing from basicFieldIDMapForSelectField are skipped
                        // silently and take no column index.
                        if (ConvertBasicFieldNo(basicFieldIDMapForSelectField, itemProperty.Item, out fieldNo))
                        {
                            theQuery.SelectFields.Add(fieldNo);
                            map.Add(index, itemProperty);
                            index++;
                        }
                    }
                    else
                    {
                        // インターフェイスプロパティは、項目正規化名がカテゴリインデックスの列名を指していると考える
                        if (!fieldTable.ContainsKey(itemProperty.CanonicalName))
                        {
                            logger.Error(null, "condition index[{0}] is not found", itemProperty.CanonicalName);

                            // 正しいカテゴリインデックスを取得できなかったため、カテゴリが不正な状態にあると考える
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND);
                        }

                        // This method has no COMException catch, so a COM failure while changing
                        // SelectFields leaves the method unwrapped.
                        theQuery.SelectFields.Add(fieldTable[itemProperty.CanonicalName]);
                        map.Add(index, itemProperty);
                        index++;
                    }
                }

                return map;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
