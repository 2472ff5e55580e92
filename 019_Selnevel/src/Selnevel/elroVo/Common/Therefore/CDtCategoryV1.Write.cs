/*
 * Builds TheIndexData objects for creating or updating documents in category m_categoryID. The
 * first CreateTheIndexData overload loads the category and, for a non-zero document number, the
 * document's current index data. It then passes both to the virtual overload. That overload writes
 * each extension property into the index data. It checks regular expressions on string fields,
 * stores logical values as 1 or 0, and resolves single keywords through a keyword dictionary. For
 * a new document, the index data is created only when the first extension property is reached. COM
 * failures are turned into CDtThereforeException kinds such as CATEGORY_NOT_FOUND, DOC_NOT_FOUND
 * and INDEX_FIELD_NOT_FOUND.
 */
using System;
using System.Collections.Generic;
using Therefore.API;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// カテゴリクラス (Thereforeバージョン1用)  CINの作成・更新
    /// </summary>
    partial class CDtCategoryV1 : CDtCategory
    {
        /// <summary>
        /// ドキュメント番号に対応する TheIndexData オブジェクトを作成します。
        /// ドキュメント番号が 0 の場合は新規の TheIndexData オブジェクトを作成します。
        /// </summary>
        /// <param name="serverObj">サーバーオブジェクト (TheServer)</param>
        /// <param name="docNo">ドキュメント番号</param>
        /// <param name="properties">インデックスに設定する属性情報</param>
        /// <returns>TheIndexData オブジェクト</returns>
        protected object CreateTheIndexData(object serverObj, int docNo, IList<CDtItemProperty> properties)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(funcName);

            TheIndexData theIndexData = null;
            try
            {
                TheServer server = (TheServer)serverObj;

                // カテゴリを取得し、インデックスに設定するフィールドのチェックに使います
                TheCategory theCategory = (TheCategory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));
                try
                {
                    // The loaded category is passed to the second overload, which uses it to look
                    // up each field by column name.
                    theCategory.Load(m_categoryID, server);
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                                cex.ErrorCode,
                                                cex.Message);
                    debugLogger.Error(cex);

                    CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                    // The fallback carries no inner exception, and the outer catch only handles
                    // COMException, so it propagates as is.
                    throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND,
                                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                        "can not load category with ID [{0}]", m_categoryID)
                                        );
                }


                // A docNo of 0 skips loading, so null is passed on and the overload creates new
                // index data only if an extension property exists.
                if (0 != docNo)
                {
                    // ドキュメント番号が指定されている場合(Create以外) , theIndexDataにドキュメント番号を設定
                    try
                    {
                        theIndexData = (TheIndexData)Activator.CreateInstance(
                                                        Type.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));
                        // Existing values are loaded first, so properties not in the list keep
                        // their stored values in the returned object.
                        theIndexData.Load(docNo, m_categoryID, server);
                    }
                    catch (System.Runtime.InteropServices.COMException cex)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                    cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                                    cex.ErrorCode,
                                                    cex.Message);
                        debugLogger.Error(cex);

                        CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                        // A failed load of an existing document becomes DOC_NOT_FOUND when
                        // ConvertToCDtThereforeException returns null, with the COM error as inner
                        // exception.
                        throw therEx ?? new CDtThereforeException(
                                                CDtThereforeException.ErrorKind.DOC_NOT_FOUND,
                                                cex.Message,
                                                cex
                                                );
                    }
                }


                // This call goes through the virtual overload, so a derived class's version is
                // used when it overrides it.
                theIndexData = (TheIndexData)CreateTheIndexData(server, theCategory, properties, theIndexData);

                return theIndexData;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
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

        /// <summary>
        /// 属性情報をもとに TheIndexData オブジェクトを設定します。
        /// </summary>
        /// <param name="serverObj">サーバーオブジェクト (TheServer)</param>
        /// <param name="categoryObj">共通カテゴリオブジェクト (TheCategory)</param>
        /// <param name="properties">属性情報 IList<CDtItemProperty></param>
        /// <param name="indexDataObj">更新対象の TheIndexData オブジェクト (null:新規)</param>
        /// <returns>設定した TheIndexData オブジェクト</returns>
        protected virtual object CreateTheIndexData(object serverObj, object categoryObj, IList<CDtItemProperty> properties, object indexDataObj)
        {
            TheServer theServer = (TheServer)serverObj;
            TheCategory theCategory = (TheCategory)categoryObj;
            TheIndexData theIndexData = null;

            // TheIndexDataオブジェクトはオーヴァーライドで指定されている場合がある
            if (null != indexDataObj)
                theIndexData = (TheIndexData)indexDataObj;

            try
            {
                // Properties are written in list order; if one fails, fields set before it remain
                // set on the index data object.
                foreach (CDtItemProperty prop in properties)
                {
                    // Properties of any other type are skipped, so a list without extension
                    // properties and a null indexDataObj makes the method return null.
                    if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY == prop.ItemProprtyTypeELROVO)
                    {
                        if (null == theIndexData)
                        {
                            // ドキュメント新規作成の場合は このタイミングでインデックスデータを作成
                            theIndexData = (TheIndexData)Activator.CreateInstance(
                                                            Type.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70"))
                                                            );
                            // New index data must be bound to the category before fields can be
                            // set on it.
                            theIndexData.SetCategory(m_categoryID, theServer);
                        }

                        // 更新属性値を作成
                        string fieldName = GetColNameForCanonicalName(prop.CanonicalName);
                        TheCategoryField theCategoryField = null;

                        try
                        {
                            // A column name missing from the category raises a COMException,
                            // reported as INDEX_FIELD_NOT_FOUND when conversion returns null.
                            theCategoryField = theCategory.GetFieldByColName(fieldName);
                        }
                        catch (System.Runtime.InteropServices.COMException cex)
                        {
                            debugLogger.Error(cex, "not exist field. fieldName=[{0}]", fieldName);
                            CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                            throw therEx ?? new CDtThereforeException(
                                                    CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND,
                                                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "not exist field. fieldName=[{0}]", fieldName)
                                                    );
                        }

                        // Validation runs only for a string field that has a regular expression
                        // and a non-empty value; null or empty values are never checked.
                        if (TheCategoryFieldType.StringField == theCategoryField.FieldType &&
                            !(string.IsNullOrEmpty(theCategoryField.RegularExpr)) &&
                            null != prop.Value &&
                            !(string.IsNullOrEmpty(prop.Value.ToString())) &&
                            false == theCategoryField.IsMatchForRegEx(prop.Value.ToString()))
                        {
                            debugLogger.Error(null, "regular expression missmatch. fieldName=[{0}], value=[{1}]",
                                                        fieldName, prop.Value.ToString());
                            throw new CDtThereforeException(
                                            CDtThereforeException.ErrorKind.REGULAR_EXPRESSION_MISSMATCH,
                                            string.Format(System.Globalization.CultureInfo.InvariantCulture, "egular expression missmatch. fieldName=[{0}]", fieldName)
                                            );

                        }

                        // A logical field with a null value skips this branch and is written by
                        // ConvertValueForTherefore at the end.
                        if (TheCategoryFieldType.LogicalField == theCategoryField.FieldType && null != prop.Value)
                        {
                            bool val = (bool)prop.Value;
                            // The value must be a boxed bool; true is stored as 1 and false as 0.
                            theIndexData[fieldName] = (val) ? 1 : 0;
                        }
                        else if (TheCategoryFieldType.CustomField == theCategoryField.FieldType && theCategoryField.IsSingleKeyword == true)
                        {
                            // Only single-keyword custom fields come here; other custom fields
                            // fall through to ConvertValueForTherefore.
                            TheKeywordDictionary available = (TheKeywordDictionary)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475")));

                            available.LoadByTypeNo(theCategoryField.TypeNo, theServer);
                            string keyWord = string.Empty;
                            // A null or empty value keeps keyWord as string.Empty, which is then
                            // written by field number.
                            if (!(null == prop.Value || string.IsNullOrEmpty(prop.Value.ToString())))
                            {
                                // The value's text is looked up in the dictionary loaded for the
                                // field's TypeNo, and the Name of the found keyword is stored.
                                keyWord = ((ITheKeywordDictionary)available).GetKeyword(prop.Value.ToString()).Name;
                            }

                            theIndexData.SetKeywordByFieldNo(theCategoryField.FieldNo, keyWord, theServer);
                        }
                        else
                        {
                            // Any remaining case, including a logical field with a null value, is
                            // converted by ConvertValueForTherefore before being stored by column
                            // name.
                            theIndexData[fieldName] = ConvertValueForTherefore(prop);
                        }
                    }
                }

                //戻り値: TheindexData
                return theIndexData;

            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                // COM errors not handled further in, such as failures while loading keywords or
                // setting values, take the converted exception or THEREFORE_API_ERROR.
                throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex
                                        );
            }
            finally
            {
                debugLogger.MethodLeave(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
