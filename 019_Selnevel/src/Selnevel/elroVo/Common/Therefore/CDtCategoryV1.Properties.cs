/*
 * Turns a Therefore document into item property values in two ways. CreateBasicProperty reads
 * fixed document attributes from TheDocumentProperties and the index data title.
 * CreateExtensionProperty reads one custom index field from TheIndexData, resolving keyword fields
 * through a keyword dictionary. Both start from requestProp.CloneExceptValue() and fill only its
 * Value. Both log entry and exit, and both turn a COMException into a CDtThereforeException.
 */
using System;
using Therefore.API;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// カテゴリクラス (Thereforeバージョン1用)  BASIC/CUSTOM のプロパティ操作
    /// </summary>
    partial class CDtCategoryV1 : CDtCategory
    {
        /// <summary>
        /// ドキュメントプロパティ情報から、個々の Basic 属性のプロパティ値をセットして返却します
        /// </summary>
        /// <param name="docPropObj">ドキュメントプロパティ情報 (TheDocumentProperties)</param>
        /// <param name="indexDataObj">カテゴリ属性情報 (TheIndexData)</param>
        /// <param name="requestProp">取得したい属性の情報</param>
        /// <returns>属性値をセットした属性情報</returns>
        protected CDtItemProperty CreateBasicProperty(object docPropObj, object indexDataObj, CDtItemProperty requestProp)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(funcName);

            try
            {
                TheDocumentProperties docProp = (TheDocumentProperties)docPropObj;
                TheIndexData theIndexdata = (TheIndexData)indexDataObj;

                // Every assignment below goes to the object returned by CloneExceptValue, not to
                // requestProp, and that object is what the method returns.
                CDtItemProperty elrovoProp = requestProp.CloneExceptValue();

                // An Item name not listed here falls through to default, so the clone is returned
                // with whatever Value CloneExceptValue left on it.
                switch (requestProp.Item)
                {
                    case "Selnevel.elroVo.Id":
                        // The invariant culture keeps locale grouping out of the text, so document
                        // number 1234 becomes "1234".
                        elrovoProp.Value = docProp.DocNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "Selnevel.elroVo.Author":
                        elrovoProp.Value = docProp.CreatedBy;
                        break;
                    case "Selnevel.elroVo.Created":
                        elrovoProp.Value = CDtThereforeUtil.ChangeKindUtcForDateTime(docProp.CreatedOn);
                        break;
                    case "Selnevel.elroVo.FileSize":
                        elrovoProp.Value = docProp.DocSize;
                        break;
                    case "Selnevel.elroVo.Editor":
                        elrovoProp.Value = docProp.ModifiedBy;
                        break;
                    case "Selnevel.elroVo.Modified":
                        elrovoProp.Value = CDtThereforeUtil.ChangeKindUtcForDateTime(docProp.LastModified);
                        break;
                    case "Selnevel.elroVo.CurrentVersion":
                        elrovoProp.Value = docProp.VersionNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "Selnevel.elroVo.FileType":
                        elrovoProp.Value = DtItemType.FILE;
                        break;
                    case "Selnevel.elroVo.CheckoutUser":
                        elrovoProp.Value = docProp.CheckedOutBy;
                        break;
                    case "Selnevel.elroVo.FileExtension":
                        // Any FileCount other than exactly 1, including 0, takes the else branch.
                        if (1 == docProp.FileCount)
                        {
                            // その他のドキュメントの場合は拡張子を取得します
                            elrovoProp.Value = docProp.Extension.Trim(new char[] { '|' }).ToLowerInvariant();
                        }
                        else
                        {
                            // 複数ページのドキュメントは拡張子の取得対象外
                            // 複数ページの拡張子を定義
                            elrovoProp.Value = EXTENSION_TYPE_THEX;
                        }
                        break;
                    case "Selnevel.elroVo.CheckoutDateTime":
                        // A document that is not checked out has no meaningful checkout time, so
                        // Value is left as the clone had it.
                        if (true == string.IsNullOrEmpty(docProp.CheckedOutBy))
                            break;
                        elrovoProp.Value = CDtThereforeUtil.ChangeKindUtcForDateTime(docProp.CheckedOutOn);
                        break;
                    case "Selnevel.elroVo.IsCheckout":
                        // A null or empty CheckedOutBy counts as not checked out; this uses the
                        // same test as the CheckoutDateTime case.
                        elrovoProp.Value = !string.IsNullOrEmpty(docProp.CheckedOutBy);
                        break;
                    case "Selnevel.elroVo.IsMyCheckoutFile":
                        // The checkout user name is passed as is, so IsMyCheckOutUser can receive
                        // null or an empty string for a document nobody has checked out.
                        elrovoProp.Value = IsMyCheckOutUser(docProp.CheckedOutBy);
                        break;
                    case "Selnevel.elroVo.Summary":
                        // タイトルを取得し、改行を削除する
                        elrovoProp.Value = CDtThereforeUtil.DeleteLineFeed(theIndexdata.GetTitle(documentTitleLength, false));
                        break;
                    default:
                        break;
                }

                return elrovoProp;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                // The error code is logged both as 8-digit hex and as decimal; for example 255 is
                // logged as "0x000000ff(255)".
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                // A mapped exception from ConvertToCDtThereforeException wins; only when it
                // returns null is a generic THEREFORE_API_ERROR thrown, keeping the COMException
                // as inner exception.
                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex);
            }
            finally
            {
                // The finally block runs on both return and throw, so every MethodEnter log line
                // gets a matching MethodLeave.
                debugLogger.MethodLeave(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ドキュメントプロパティ情報から、個々のカスタム属性に対応する、 CDtItemProperty に格納します。
        /// </summary>
        /// <param name="serverObj">接続しているサーバー情報 (TheServer)</param>
        /// <param name="indexObj">カスタム属性情報 (TheIndexData)</param>
        /// <param name="fieldObj">属性情報 (TheCategoryField)</param>
        /// <param name="requestProp">格納先プロパティ情報</param>
        /// <returns>属性値をセットした属性情報</returns>
        protected CDtItemProperty CreateExtensionProperty(object serverObj, object indexObj, object fieldObj, CDtItemProperty requestProp)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(funcName);

            try
            {
                TheServer server = (TheServer)serverObj;
                TheIndexData docIndex = (TheIndexData)indexObj;
                TheCategoryField field = (TheCategoryField)fieldObj;
                CDtItemProperty elrovoProp = requestProp.CloneExceptValue();

                // CINのFieldはEMPTYの場合があるので
                // Fieldがある場合のみ処理を行う
                string fieldName = GetColNameForCanonicalName(requestProp.CanonicalName);
                // The column name comes from the canonical name; when the index holds null for
                // that column, the clone is returned with no value set.
                if (docIndex[fieldName] != null)
                {
                    // Keyword fields store a keyword number rather than text, so they need a
                    // dictionary lookup; every other field type is converted directly.
                    if (TheCategoryFieldType.CustomField == field.FieldType)
                    {
                        // A new keyword dictionary COM object is created and loaded for each call,
                        // using the field's TypeNo on the given server.
                        TheKeywordDictionary available = (TheKeywordDictionary)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475")));

                        available.LoadByTypeNo(field.TypeNo, server);
                        // Convert.ToInt32 accepts a boxed number or numeric text, for example 7.0
                        // or "7" both give 7, and the keyword's Name becomes the value.
                        elrovoProp.Value = ((ITheKeywordDictionary)available).GetKeyword(Convert.ToInt32(docIndex[fieldName])).Name;
                    }
                    else
                    {
                        // All other field types are converted into elrovoProp in place by the
                        // helper.
                        ConvertValueForCDtItemPropertyFormat(docIndex[fieldName], elrovoProp);
                    }
                }

                return elrovoProp;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                // Same COM error mapping as CreateBasicProperty: the converted exception if one
                // exists, else THEREFORE_API_ERROR wrapping the original.
                throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex);
            }
            finally
            {
                debugLogger.MethodLeave(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


    }

}
