/*
 * Turns Therefore category field definitions into CDtItemProperty objects and moves index values
 * between those properties and Therefore documents. ModifyItemProp4CategoryFieldByType picks the
 * value type, range, length and choice list for each TheCategoryField. It then calls
 * SetDefaultValueAndRuntimeVariable, which adds either a parsed default or a "$" runtime-variable
 * marker in ExtensionInfo. On the write path, the CreateTheIndexData overloads walk the extension
 * properties and check each one against its field definition (regular expression and length). They
 * write the values produced by ConvertValueForTherefore into a TheIndexData, and
 * ConvertValueForCDtItemPropertyFormat does the reverse for values read back. DocumentCopy and
 * UploadForBrowser do their COM work inside delegates given to workerManager.DoJobSync, and COM
 * failures are mapped through ConvertToCDtThereforeException with a fallback error kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Therefore.API;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.Common.Utility;
using System.Collections.Concurrent;
using System.Globalization;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// カテゴリ機能クラス V2
    /// </summary>
    internal class CDtCategoryV2 : CDtCategoryV1
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">パスワード</param>
        public CDtCategoryV2(String userName, String password)
            : base(userName, password)
        {
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">パスワード</param>
        /// <param name="showConnectDialog">接続時のダイアログの表示の有無</param>
        public CDtCategoryV2(String userName, String password, Boolean showConnectDialog)
            : base(userName, password, showConnectDialog)
        {
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">パスワード</param>
        /// <param name="showConnectDialog">接続時のダイアログの表示の有無</param>
        /// <param name="moveLicense">ライセンス移送実施フラグ</param>
        public CDtCategoryV2(String userName, String password, Boolean showConnectDialog, Boolean moveLicense)
            : base(userName, password, showConnectDialog, moveLicense)
        {
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="thereforeServerObj">サーバー処理用オブジェクト</param>
        public CDtCategoryV2(Object thereforeServerObj)
            : base(thereforeServerObj)
        {
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtCategoryV2()
            : base()
        {
        }


        /// <summary>
        /// カテゴリフィールドの型別に、設定情報を編集して返す
        /// </summary>
        /// <param name="serverObj">Thereforeサーバオブジェクト</param>
        /// <param name="categoryObj">Thereforeカテゴリオブジェクト</param>
        /// <param name="fieldObj">Thereforeフィールドオブジェクト</param>
        /// <param name="i_itemProp">編集対象オブジェクト</param>
        /// <returns>編集済みフィールド設定情報オブジェクト</returns>
        protected override CDtItemProperty ModifyItemProp4CategoryFieldByType(Object serverObj, Object categoryObj, Object fieldObj, CDtItemProperty i_itemProp)
        {
            CDtThereforeLogger debugLogger = new CDtThereforeLogger();
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);
            try
            {
                // Edits are made on the object returned by Clone, and that object or null is what
                // is returned, so i_itemProp itself is not edited here.
                CDtItemProperty itemProp = i_itemProp.Clone();

                // fieldObj must be a TheCategoryField; any other type makes this cast throw
                // InvalidCastException, which the COMException handler below does not catch.
                TheCategoryField categoryField = (TheCategoryField)fieldObj;
                TheCategoryFieldType categoryFieldType = categoryField.FieldType;
                // Each known field type sets Format and its limits; an unlisted type ends with
                // itemProp null, so the caller gets no property for that field.
                switch (categoryFieldType)
                {
                    case TheCategoryFieldType.StringField:
                        // 外部キーフィールドの場合、TheKeywordDictonaryオブジェクトから、
                        // TheKeywordオブジェクトの"Deactivated" プロパティがFalseのもののみを返す。
                        itemProp.Format = typeof(String);
                        // A nonzero BelongsTo is used as the field number of another field in the
                        // same category, which GetFieldByFieldNo resolves below.
                        if (categoryField.BelongsTo != 0)
                        {
                            // Only a dependent field whose ForeignCol is "Keyword" (any letter
                            // case) becomes a choice list; any other dependent string field gives
                            // null, so no property is produced for it.
                            if (String.Compare(categoryField.ForeignCol, "Keyword", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                TheCategoryField belongFieldCheck = ((TheCategory)categoryObj).GetFieldByFieldNo(categoryField.BelongsTo);
                                string categoryFieldName = belongFieldCheck.ColName;
                                // The canonical name comes from the referenced field's column
                                // name; names already in extensionCanonicalNameList are kept as
                                // they are, and others get this field's number appended, so column
                                // "Dept" with FieldNo 7 becomes "Dept7".
                                if (!CDtCategory.extensionCanonicalNameList.Contains(categoryFieldName))
                                {
                                    // 0または1が入っているフィールドならば接尾辞としてFieldNoを付加
                                    categoryFieldName += categoryField.FieldNo.ToString(CultureInfo.InvariantCulture);
                                }
                                itemProp.CanonicalName = categoryFieldName;
                                itemProp.Item = categoryFieldName;
                                // The length limit comes from the referenced field, not from this
                                // dependent field's own Length.
                                itemProp.MaxLength = belongFieldCheck.Length;
                                // 外部キーのカテゴリからテキストリストを作成
                                List<Object> tempList = new List<Object>();
                                // Creates a TheKeywordDictionary COM object from its class ID and
                                // loads the keyword type of the referenced field on the given
                                // server.
                                TheKeywordDictionary keywordDic = (TheKeywordDictionary)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475")));
                                keywordDic.LoadByTypeNo(belongFieldCheck.TypeNo, (TheServer)serverObj);
                                // Keywords keep the dictionary's order; if every keyword is
                                // deactivated the choice list ends up empty.
                                for (int i = 0; i < keywordDic.Count; i++)
                                {
                                    if (keywordDic[i].Deactivated == false)
                                    {
                                        tempList.Add(keywordDic[i].Name);
                                    }
                                }
                                // This list must be set before SetDefaultValueAndRuntimeVariable
                                // runs at the end of the method, because that method accepts a
                                // keyword default only if it appears here.
                                itemProp.SetChoiceItems(tempList);
                            }
                            else
                            {
                                itemProp = null;
                            }
                        }
                        else
                        {
                            // カテゴリフィールドに紐づけ多のが無い。
                            if (categoryField.Height >= 30)
                            {
                                // A Height of 30 or more (for example 30) gives a multi-line Note,
                                // and 29 or less gives a single-line Text; either way the field's
                                // own Length limits the text.
                                itemProp.TextType = DtTextType.Note;
                            }
                            else
                            {
                                itemProp.TextType = DtTextType.Text;
                            }
                            itemProp.MaxLength = categoryField.Length;
                        }
                        break;
                    case TheCategoryFieldType.IntField:
                        itemProp.Format = typeof(Int32);
                        // Both limits start at 0, and that is what remains when the field Length
                        // is exactly 0.
                        itemProp.MinValue = 0;
                        itemProp.MaxValue = 0;
                        // -2147483648 - 2147483647 
                        if (Int32.MaxValue.ToString(CultureInfo.InvariantCulture).Length <= categoryField.Length)
                        {
                            // Int32.MaxValue has 10 digits, so a Length of 10 or more allows the
                            // whole Int32 range; the all-nines strings built below would overflow
                            // Int32.Parse at 10 digits.
                            itemProp.MinValue = Int32.MinValue;
                            itemProp.MaxValue = Int32.MaxValue;
                        }
                        else if (0 < categoryField.Length)
                        {
                            // For Length 1 to 9 the limits are all nines: with Length 3, "-9"
                            // padded to width 4 gives -999 and "9" padded to width 3 gives 999.
                            itemProp.MinValue = Int32.Parse((-9).ToString(CultureInfo.InvariantCulture).PadRight(categoryField.Length + 1, '9'), CultureInfo.InvariantCulture);
                            itemProp.MaxValue = Int32.Parse(9.ToString(CultureInfo.InvariantCulture).PadRight(categoryField.Length, '9'), CultureInfo.InvariantCulture);
                        }
                        else if (0 > categoryField.Length)
                        {
                            // Thereforeのカテゴリフィールド定義の桁数が-となるものがあったので、その場合は、Int32.MinValue, Int32.MaxValueを設定する。
                            itemProp.MinValue = Int32.MinValue;
                            itemProp.MaxValue = Int32.MaxValue;
                        }
                        // Integer fields never carry decimal places.
                        itemProp.DecimalCount = 0;
                        break;
                    case TheCategoryFieldType.DateField:
                        itemProp.Format = typeof(DateTime);
                        // DateField is date only, while DateTimeField below sets DateOnly false;
                        // ConvertValueForCDtItemPropertyFormat and ConvertValueForTherefore test
                        // that flag before they treat a value as a full date-time.
                        itemProp.DateOnly = true;
                        break;
                    case TheCategoryFieldType.LogicalField:
                        itemProp.Format = typeof(Boolean);
                        // A non-mandatory logical field may be left unset, so its boolean is
                        // nullable; a mandatory one is not.
                        itemProp.IsBooleanNullable = (!categoryField.Mandatory);
                        break;
                    case TheCategoryFieldType.MoneyField:
                        // -999.99 - 999.99
                        itemProp.Format = typeof(Decimal);
                        // Length is read as the total digit count and Scale as the digits after
                        // the point, so the integer part has Length minus Scale digits.
                        int digits = categoryField.Length - categoryField.Scale;
                        int decimalCount = categoryField.Scale;
                        string length = "0";
                        if (digits > 0)
                        {
                            length = 9.ToString(CultureInfo.InvariantCulture).PadRight(digits, '9');
                        }
                        else if (digits < 0)
                        {
                            // A Scale larger than Length has no usable range and raises
                            // UNKNOWN_ERROR, which the COMException handler passes through
                            // unchanged.
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, String.Format(CultureInfo.InvariantCulture, "Length of DecimalField is invalid. Length:[{0}] Scale:[{1}]", categoryField.Length, categoryField.Scale));
                        }
                        string decimalCounts = "0";
                        if (decimalCount > 0)
                        {
                            decimalCounts = 9.ToString(CultureInfo.InvariantCulture).PadRight(decimalCount, '9');
                        }
                        else if (decimalCount < 0)
                        {
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, String.Format(CultureInfo.InvariantCulture, "Scale of DecimalField is invalid. Length:[{0}] Scale:[{1}]", categoryField.Length, categoryField.Scale));
                        }
                        // With Length 5 and Scale 2 the parts are "999" and "99", giving -999.99
                        // to 999.99; with Length 2 and Scale 2 the integer part stays "0", giving
                        // -0.99 to 0.99; with Length 3 and Scale 0 the limits are -999.0 to 999.0.
                        itemProp.MinValue = Decimal.Parse("-" + length + "." + decimalCounts, CultureInfo.InvariantCulture);
                        itemProp.MaxValue = Decimal.Parse(length + "." + decimalCounts, CultureInfo.InvariantCulture);
                        // MaxLength and DecimalCount carry the raw field Length and Scale, not the
                        // length of the built strings.
                        itemProp.MaxLength = categoryField.Length;
                        itemProp.DecimalCount = categoryField.Scale;
                        break;
                    case TheCategoryFieldType.DateTimeField:
                        itemProp.Format = typeof(DateTime);
                        itemProp.DateOnly = false;
                        break;
                    default:
                        // Any other type, such as a custom keyword field, is left out by returning
                        // null.
                        itemProp = null;
                        break;
                }
                // Defaults are applied only to a surviving property and after its Format and
                // choice list are set, since the default handling reads both.
                if (itemProp != null)
                {
                    SetDefaultValueAndRuntimeVariable(categoryField, itemProp);
                }
                return itemProp;
            }
            catch (COMException comEx)
            {
                // COM failures are logged with the HRESULT in hex and decimal and then mapped; if
                // the mapping gives null, THEREFORE_API_ERROR wraps the original exception.
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                // Leave is logged on every exit, including the null return and thrown exceptions.
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Stores a value read from Therefore into prop.Value according to prop.Format; it handles
        /// full date-time and decimal values itself and hands every other case to the base
        /// implementation.
        /// </summary>
        protected override void ConvertValueForCDtItemPropertyFormat(object valueObj, CDtItemProperty prop)
        {
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);
            try
            {
                // A null value is rejected; CreatePropertyList checks for null itself and sets
                // Value to null instead of calling here.
                if (valueObj == null)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "valueObj is null.");
                }

                // Only a full date-time property that holds an actual DateTime takes this branch;
                // date-only properties and non-DateTime values go to the base.
                if ((prop.Format == typeof(DateTime))
                    && (!prop.DateOnly)
                    && valueObj.GetType().Equals(typeof(DateTime)))
                {
                    // 区分が日時、Dateが以外の場合、UTCで仕上げる。
                    // Thereforeから取得した値はLocalKindなので、APIから返却するときはUTCで服装
                    DateTime dateTimeUtc = ((DateTime)valueObj);
                    prop.Value = CDtThereforeUtil.ChangeKindUtcForDateTime(dateTimeUtc);
                }
                else if (prop.Format == typeof(Decimal))
                {
                    // Double and Decimal inputs are converted with Convert.ChangeType under the
                    // invariant culture; any other input type, such as a string, is left to the
                    // base conversion.
                    if (valueObj.GetType().Equals(typeof(Double)) || valueObj.GetType().Equals(typeof(Decimal)))
                    {
                        prop.Value = Convert.ChangeType(valueObj, prop.Format, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        base.ConvertValueForCDtItemPropertyFormat(valueObj, prop);
                    }
                }
                else
                {
                    base.ConvertValueForCDtItemPropertyFormat(valueObj, prop);
                }
            }
            catch (CDtThereforeException)
            {
                // Errors already of the project's exception type pass through unchanged, while
                // others, such as an InvalidCastException or OverflowException from the
                // conversion, are wrapped as INVALID_PARAMETER.
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e, "convert error.");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, e.Message, e);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// プロパティの値をThereforeに設定する値に変換する
        /// </summary>
        /// <param name="prop">プロパティオブジェクト</param>
        /// <returns>変換後の値</returns>
        protected override Object ConvertValueForTherefore(CDtItemProperty prop)
        {
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);
            try
            {
                // A null Value returns null without calling the base.
                Object convertedValue = null;
                if (prop.Value != null)
                {
                    // Full date-time DateTime values and Decimal values under a Decimal Format go
                    // to Therefore unchanged; everything else, including date-only values, is
                    // converted by the base.
                    if ((prop.Format == typeof(DateTime))
                        && (!prop.DateOnly)
                        && ((Object)prop.Value).GetType().Equals(typeof(DateTime)))
                    {
                        // 日時はそのまま設定する
                        convertedValue = prop.Value;
                    }
                    else if ((prop.Format == typeof(Decimal))
                        && ((Object)prop.Value).GetType().Equals(typeof(Decimal)))
                    {
                        convertedValue = prop.Value;
                    }
                    else
                    {
                        convertedValue = base.ConvertValueForTherefore(prop);
                    }
                }
                return convertedValue;
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
        }

        /// <summary>
        /// Thereforeが受け付けるIndexDataオブジェクトを作成
        /// </summary>
        /// <param name="serverObj">サーバーオブジェクト</param>
        /// <param name="docNo">ドキュメント番号</param>
        /// <param name="properties">プロパティリスト</param>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>IndexDataオブジェクト</returns>
        protected Object CreateTheIndexData(object serverObj, int docNo, IList<CDtItemProperty> properties, string filePath)
        {
            // Loads the category for m_categoryID and, for a nonzero docNo, that document's stored
            // index data, then fills it from properties through the five-argument overload, which
            // also receives filePath.
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);
            TheIndexData tempIndexData = null;
            try
            {
                TheServer theServerObj = (TheServer)serverObj;

                TheCategory theCategoryObj = (TheCategory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));
                try
                {
                    // If the mapping cannot classify a category load failure, it becomes
                    // CATEGORY_NOT_FOUND with the category ID in the message.
                    theCategoryObj.Load(m_categoryID, theServerObj);
                }
                catch (COMException comEx)
                {
                    debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                    debugLogger.Error(comEx);
                    CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                    throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND, string.Format(CultureInfo.InvariantCulture, "can not load category with ID [{0}]", m_categoryID));
                }
                // With docNo 0 no document is loaded: tempIndexData stays null, and the overload
                // creates and defaults a new index data only when it meets the first extension
                // property.
                if (docNo != 0)
                {
                    try
                    {
                        tempIndexData = (TheIndexData)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));
                        // Loading the current values first means fields that are not in properties
                        // keep their stored values; a load failure the mapping cannot classify
                        // becomes DOC_NOT_FOUND.
                        tempIndexData.Load(docNo, m_categoryID, theServerObj);
                    }
                    catch (COMException comEx)
                    {
                        debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                        debugLogger.Error(comEx);
                        CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                        throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_NOT_FOUND, comEx.Message, comEx);
                    }
                }
                // The result is null when docNo is 0 and properties holds no extension property.
                tempIndexData = (TheIndexData)CreateTheIndexData(theServerObj, theCategoryObj, properties, filePath, tempIndexData);
                return tempIndexData;
            }
            catch (COMException comEx)
            {
                // COM failures outside the two guarded loads fall back to THEREFORE_API_ERROR.
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                debugLogger.MethodLeave(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fills index data from extension properties in the same way as the five-argument overload
        /// below, except that a newly created index data is reset to the category defaults without
        /// a file path.
        /// </summary>
        protected override object CreateTheIndexData(object serverObj, object categoryObj, IList<CDtItemProperty> properties, object indexDataObj)
        {
            TheServer theServerObj = (TheServer)serverObj;
            TheCategory theCategoryObj = (TheCategory)categoryObj;

            TheIndexData tempIndexData = null;
            // An index data passed in is filled in place; otherwise one is created on first need
            // inside the loop.
            if (indexDataObj != null)
            {
                tempIndexData = (TheIndexData)indexDataObj;
            }
            try
            {
                foreach (CDtItemProperty item in properties)
                {
                    // Only extension item properties are written and all others are skipped, so a
                    // list with none returns indexDataObj unchanged, possibly null.
                    if (item.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        if (tempIndexData == null)
                        {
                            // A new index data is bound to m_categoryID and reset to the category
                            // defaults before any value is written, so fields not in properties
                            // keep those defaults.
                            tempIndexData = (TheIndexData)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));
                            tempIndexData.SetCategory(m_categoryID, theServerObj);
                            tempIndexData.ResetToCategoryDefaults(theServerObj);
                        }

                        // The canonical name is mapped back to a column name, and the category
                        // must have a field with that column; otherwise INDEX_FIELD_NOT_FOUND is
                        // raised unless the mapping gives a more specific error.
                        String fieldName = GetColNameForCanonicalName(item.CanonicalName);
                        TheCategoryField thefieldObj = null;
                        try
                        {
                            thefieldObj = theCategoryObj.GetFieldByColName(fieldName);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(comEx, "not exist field. fieldName=[{0}]", fieldName);
                            CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                            throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND, String.Format(CultureInfo.InvariantCulture, "not exist field. fieldName=[{0}]", fieldName));
                        }

                        // 入力値が指定された文字列のフォーマットに適合しているかのチェック
                        if ((thefieldObj.FieldType == TheCategoryFieldType.StringField)
                            && (!String.IsNullOrEmpty(thefieldObj.RegularExpr))
                            && (item.Value != null)
                            && !String.IsNullOrEmpty(item.Value.ToString())
                            && !thefieldObj.IsMatchForRegEx(item.Value.ToString()))
                        {
                            // The regular expression is checked only for string fields that define
                            // one and only for non-empty values; a mismatch is logged with the
                            // offending value and raised as REGULAR_EXPRESSION_MISSMATCH.
                            debugLogger.Error(null, "regular expression missmatch. fieldName=[{0}], value=[{1}]", fieldName, item.Value.ToString());
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.REGULAR_EXPRESSION_MISSMATCH, String.Format(CultureInfo.InvariantCulture, "egular expression missmatch. fieldName=[{0}]", fieldName));
                        }

                        if ((thefieldObj.FieldType == TheCategoryFieldType.LogicalField) && (item.Value != null))
                        {
                            // Logical values are written as 1 or 0; Value must be a boxed Boolean
                            // or the unboxing cast throws. A null logical value goes to the last
                            // branch instead.
                            bool logicalVal = (Boolean)(item.Value);
                            tempIndexData[fieldName] = (logicalVal ? 1 : 0);
                        }
                        else if ((thefieldObj.FieldType == TheCategoryFieldType.CustomField) && (thefieldObj.IsSingleKeyword))
                        {
                            // For a single-keyword custom field, the keyword dictionary of the
                            // field's type is loaded again for each such property, and the
                            // keyword's Name from GetKeyword is what gets set.
                            TheKeywordDictionary keywordDic = (TheKeywordDictionary)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475")));
                            keywordDic.LoadByTypeNo(thefieldObj.TypeNo, theServerObj);
                            String value = String.Empty;
                            // A null or empty Value sets the keyword to an empty string.
                            if ((item.Value != null) && !String.IsNullOrEmpty(item.Value.ToString()))
                            {
                                value = keywordDic.GetKeyword(item.Value.ToString()).Name;
                            }
                            tempIndexData.SetKeywordByFieldNo(thefieldObj.FieldNo, value, theServerObj);
                        }
                        else
                        {
                            // A property that carries ExtensionInfo, which
                            // SetDefaultValueAndRuntimeVariable attaches for "$" runtime-variable
                            // defaults, is not written, so the field keeps what the loaded
                            // document or the category defaults put there.
                            if (item.ExtensionInfo == null)
                            {
                                tempIndexData[fieldName] = ConvertValueForTherefore(item);
                            }
                            if (thefieldObj.FieldType == TheCategoryFieldType.StringField)
                            {
                                // The length check reads the value back from the index data, so it
                                // also covers text left there by defaults or the loaded document;
                                // non-string content gives null through "as", and the check is
                                // skipped.
                                String regValue = tempIndexData[fieldName] as string;
                                if (!string.IsNullOrEmpty(regValue))
                                {
                                    // CheckValueExceedsItemLength skips text starting with "$" and
                                    // throws INDEX_FIELD_LENGTH_OVER for text longer than the
                                    // field.
                                    this.CheckValueExceedsItemLength(regValue, thefieldObj, item);
                                }
                            }
                        }
                    }
                }
                return tempIndexData;
            }
            catch (COMException comEx)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Thereforeが受け付けるIndexDataオブジェクトを作成
        /// </summary>
        /// <param name="serverObj">サーバーオブジェクト</param>
        /// <param name="categoryObj">カテゴリオブジェクト</param>
        /// <param name="properties">プロパティリスト</param>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="indexDataObj">IndexDataオブジェクト</param>
        /// <returns>IndexDataオブジェクト</returns>
        protected Object CreateTheIndexData(Object serverObj, Object categoryObj, IList<CDtItemProperty> properties, String filePath, Object indexDataObj)
        {
            // Same loop as the four-argument override above: extension properties only, the same
            // regular-expression, logical, keyword, ExtensionInfo and length rules, and the same
            // error mapping.
            TheServer theServerObj = (TheServer)serverObj;
            TheCategory theCategoryObj = (TheCategory)categoryObj;
            TheIndexData tempIndexData = null;
            if (indexDataObj != null)
            {
                tempIndexData = (TheIndexData)indexDataObj;
            }
            try
            {
                foreach (CDtItemProperty item in properties)
                {
                    if (item.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        if (tempIndexData == null)
                        {
                            tempIndexData = (TheIndexData)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("AD1CDF97-769A-4E8E-A01B-373558B2BB70")));
                            tempIndexData.SetCategory(m_categoryID, theServerObj);
                            // Unlike the four-argument override, filePath is passed to
                            // ResetToCategoryDefaults when a new index data has to be created; the
                            // upload path reaches here with the file being uploaded.
                            tempIndexData.ResetToCategoryDefaults(theServerObj, filePath);
                        }

                        String fieldName = GetColNameForCanonicalName(item.CanonicalName);
                        TheCategoryField thefieldObj = null;
                        try
                        {
                            thefieldObj = theCategoryObj.GetFieldByColName(fieldName);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(comEx, "not exist field. fieldName=[{0}]", fieldName);
                            CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                            throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND, String.Format(CultureInfo.InvariantCulture, "not exist field. fieldName=[{0}]", fieldName));
                        }

                        // 入力値が指定された文字列のフォーマットに適合しているかのチェック
                        if ((thefieldObj.FieldType == TheCategoryFieldType.StringField)
                            && (!String.IsNullOrEmpty(thefieldObj.RegularExpr))
                            && (item.Value != null)
                            && !String.IsNullOrEmpty(item.Value.ToString())
                            && !thefieldObj.IsMatchForRegEx(item.Value.ToString()))
                        {
                            debugLogger.Error(null, "regular expression missmatch. fieldName=[{0}], value=[{1}]", fieldName, item.Value.ToString());
                            throw new CDtThereforeException(CDtThereforeException.ErrorKind.REGULAR_EXPRESSION_MISSMATCH, String.Format(CultureInfo.InvariantCulture, "egular expression missmatch. fieldName=[{0}]", fieldName));
                        }

                        // A null logical value falls through to the last branch here too, where
                        // ConvertValueForTherefore returns null for it.
                        if ((thefieldObj.FieldType == TheCategoryFieldType.LogicalField) && (item.Value != null))
                        {
                            bool logicalVal = (Boolean)(item.Value);
                            tempIndexData[fieldName] = (logicalVal ? 1 : 0);
                        }
                        else if ((thefieldObj.FieldType == TheCategoryFieldType.CustomField) && (thefieldObj.IsSingleKeyword))
                        {
                            TheKeywordDictionary keywordDic = (TheKeywordDictionary)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("E02019CD-62E5-4779-91FA-FF6D0B6A9475")));
                            keywordDic.LoadByTypeNo(thefieldObj.TypeNo, theServerObj);
                            String value = String.Empty;
                            if ((item.Value != null) && !String.IsNullOrEmpty(item.Value.ToString()))
                            {
                                value = keywordDic.GetKeyword(item.Value.ToString()).Name;
                            }
                            tempIndexData.SetKeywordByFieldNo(thefieldObj.FieldNo, value, theServerObj);
                        }
                        else
                        {
                            if (item.ExtensionInfo == null)
                            {
                                tempIndexData[fieldName] = ConvertValueForTherefore(item);
                            }
                            if (thefieldObj.FieldType == TheCategoryFieldType.StringField)
                            {
                                String regValue = tempIndexData[fieldName] as string;
                                if (!string.IsNullOrEmpty(regValue))
                                {
                                    // The length error raised here carries the property in
                                    // ErrorInfo, so the caller can tell which item was too long.
                                    this.CheckValueExceedsItemLength(regValue, thefieldObj, item);
                                }
                            }
                        }
                    }
                }
                return tempIndexData;
            }
            catch (COMException comEx)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カテゴリフィールドの定義情報から、デフォルト値と変数設定を行う。
        /// </summary>
        /// <param name="catFieldObj">カテゴリフィールドの定義オブジェクト</param>
        /// <param name="itemProp">プロパティオブジェクト</param>
        protected virtual void SetDefaultValueAndRuntimeVariable(Object catFieldObj, CDtItemProperty itemProp)
        {
            CDtThereforeLogger debugLogger = new CDtThereforeLogger();
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(methodName);
            try
            {
                // Both arguments must be non-null, and catFieldObj must actually be a
                // TheCategoryField, or INVALID_PARAMETER is raised.
                CDtThereforeUtil.ValidateNullArgument("catFieldObj", catFieldObj);
                CDtThereforeUtil.ValidateNullArgument("itemProp", itemProp);

                TheCategoryField catFieldObjTheCat = catFieldObj as TheCategoryField;
                if (catFieldObjTheCat == null)
                {
                    debugLogger.Error(null, "parameter [{0}] is invalid", "catFieldObj");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
                }

                // Both outputs are cleared first, so a property run through this again never keeps
                // a stale default or runtime-variable marker.
                itemProp.DefaultValue = null;
                itemProp.ExtensionInfo = null;

                // デフォルト値の文字列が無ければ無視
                if (String.IsNullOrEmpty(catFieldObjTheCat.DefaultVal))
                {
                    return;
                }

                // For the six listed types, a "$" default is kept as raw text in ExtensionInfo,
                // and DefaultValue stays null; for any other type neither is set, and
                // CreateTheIndexData later leaves such fields unwritten.
                if (catFieldObjTheCat.DefaultVal.StartsWith("$", StringComparison.Ordinal))
                {   // デフォルト値が"$"で始まっているので、拡張情報としてThereforeの実行時定数を設定
                    switch (catFieldObjTheCat.FieldType)
                    {
                        case TheCategoryFieldType.StringField:
                        case TheCategoryFieldType.IntField:
                        case TheCategoryFieldType.DateField:
                        case TheCategoryFieldType.MoneyField:
                        case TheCategoryFieldType.LogicalField:
                        case TheCategoryFieldType.DateTimeField:
                            {
                                CDtItemPropertyExtensionInfo extInfo = new CDtItemPropertyExtensionInfo();
                                // DefaultValue and DisplayName both hold the same raw "$" string.
                                extInfo.DefaultValue = catFieldObjTheCat.DefaultVal;
                                extInfo.DisplayName = catFieldObjTheCat.DefaultVal;
                                itemProp.ExtensionInfo = extInfo;
                            }
                            break;
                    }
                    return;
                }

                // 取り出した文字列を、iWDTのプロパティ(Format)にに応じた型に変換
                switch (catFieldObjTheCat.FieldType)
                {
                    case TheCategoryFieldType.StringField:
                        if (catFieldObjTheCat.BelongsTo != 0)
                        {
                            // 外部キーのフィールド
                            if (String.Compare(catFieldObjTheCat.ForeignCol, "Keyword", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // 外部キーのキーワード辞書がコンボボックスリストに含まれている場合のみ、指定する。
                                List<Object> tempList = (List<Object>)itemProp.ChoiceItems;
                                // ChoiceItems is cast to List<Object>; a default that is missing
                                // from it, such as a deactivated keyword, is dropped and
                                // DefaultValue stays null. A dependent field with any other
                                // ForeignCol gets no default at all.
                                if (tempList.Contains(catFieldObjTheCat.DefaultVal))
                                {
                                    itemProp.DefaultValue = catFieldObjTheCat.DefaultVal;
                                }
                            }
                        }
                        else
                        {
                            // 通常のテキストフィールド
                            itemProp.DefaultValue = catFieldObjTheCat.DefaultVal;
                        }
                        break;
                    case TheCategoryFieldType.IntField:
                        {
                            int intVal = 0;
                            // A default that does not parse as Int32, for example "12a" or a value
                            // beyond the Int32 range, is ignored and leaves DefaultValue null.
                            if (Int32.TryParse(catFieldObjTheCat.DefaultVal, out intVal))
                            {
                                itemProp.DefaultValue = intVal;
                            }
                        }
                        break;
                    case TheCategoryFieldType.DateField:
                    case TheCategoryFieldType.DateTimeField:
                        {
                            DateTime dateVal = DateTime.MinValue;
                            // DateTime.TryParse uses the current culture, and ToUniversalTime
                            // treats an unspecified-kind result as local time, so the default is
                            // stored in UTC for date-only fields as well as date-time fields.
                            if (DateTime.TryParse(catFieldObjTheCat.DefaultVal, out dateVal))
                            {
                                itemProp.DefaultValue = dateVal.ToUniversalTime();
                            }
                        }
                        break;
                    case TheCategoryFieldType.LogicalField:
                        // Only the exact strings "1" and "0" map to true and false; "true" or any
                        // other text leaves no default.
                        if (catFieldObjTheCat.DefaultVal == "1")
                        {
                            itemProp.DefaultValue = true;
                        }
                        else if (catFieldObjTheCat.DefaultVal == "0")
                        {
                            itemProp.DefaultValue = false;
                        }
                        break;
                    case TheCategoryFieldType.MoneyField:
                        decimal decVal = default(decimal);
                        // Decimal.TryParse here uses the current culture, and an unparsable
                        // default is ignored.
                        if (Decimal.TryParse(catFieldObjTheCat.DefaultVal, out decVal))
                        {
                            itemProp.DefaultValue = decVal;
                        }
                        break;
                }
            }
            catch (COMException comEx)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                debugLogger.Error(comEx);
                CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カテゴリフィールドの最大文字数超過チェックを行う
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="categoryFieldObj">カテゴリフィールドの定義オブジェクト</param>
        /// <param name="prop">プロパティオブジェクト</param>
        protected virtual void CheckValueExceedsItemLength(String value, Object categoryFieldObj, CDtItemProperty prop)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            TheCategoryField categoryField = categoryFieldObj as TheCategoryField;
            // The field object must be a TheCategoryField, or INVALID_PARAMETER is raised before
            // any length is compared.
            if (categoryField == null)
            {
                logger.Error(null, "parameter [{0}] is invalid", "categoryFieldObj");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
            }

            // 機構的にParameter名を無しと同義にするついでに、実行時変数を無しとするための対応を行っておく。 begin
            if ((value == null) || value.StartsWith("$", StringComparison.Ordinal))
            {
                // 値が無いか、先頭がダラー記号だったらチェックを行わない
                return;
            }
            // 機構的にParameter名を無しと同義にするついでに、実行時変数を無しとするための対応を行っておく。 end

            if (categoryField.Length < value.Length)
            {
                // Length is compared in UTF-16 characters: with a field Length of 10, an
                // 11-character value fails, while a 10-character value passes.
                debugLogger.Error(null, "The length of this runtime value is over the max length. Property Name:[{0}]", prop.CanonicalName);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INDEX_FIELD_LENGTH_OVER, String.Format(CultureInfo.InvariantCulture, "runtime value is over the max length. fieldName=[{0}]", prop.CanonicalName))
                {
                    ErrorInfo = prop
                };
            }
        }


        /// <summary>
        /// ドキュメントをコピーする
        /// </summary>
        /// <param name="originalDocID">コピー元のドキュメント番号</param>
        /// <param name="indexDatas">インデックス情報</param>
        /// <param name="checkInComment">チェックイン・コメント</param>
        /// <param name="isIxResetToDefaults">インデックス情報をデフォルトでリセットするかどうか</param>
        /// <returns>ドキュメントのコピーの結果</returns>
        public override String DocumentCopy(String originalDocID, IList<CDtItemProperty> indexDatas, string checkInComment, bool isIxResetToDefaults)
        {
            String methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            Dictionary<string, object> complementParam =
                new Dictionary<string, object>() { 
                { "originalDocID", originalDocID }, { "checkInComment", checkInComment }, { "isIxResetToDefaults", isIxResetToDefaults } };
            debugLogger.MethodEnter(methodName, complementParam);
            // originalDocID is converted to a number first; zero or negative results are rejected
            // with INVALID_PARAMETER before any worker job starts.
            int tempOrgDocID = CDtThereforeUtil.ConvertToInt32ForDocNo(originalDocID);
            if (tempOrgDocID <= 0)
            {
                debugLogger.Error(null, string.Format(CultureInfo.InvariantCulture, "originalDocID is illegal [{0}]", tempOrgDocID));
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, string.Format(CultureInfo.InvariantCulture, "originalDocID is illegal [{0}]", tempOrgDocID));
            }
            // destDocID is assigned inside the worker delegate and read after DoJobSync returns.
            int destDocID = 0;
            try
            {
                // The delegate retrieves the source document, rewrites its index data for this
                // instance's category, and archives it, keeping every TheDocument call on the
                // thread that runs the job.
                Action<TheServer> docCountAction = delegate(TheServer thereforeServer)
                {
                    TheDocument thereforeDoc = null;
                    try
                    {
                        try
                        {
                            // 文書取得
                            thereforeDoc = (TheDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("59A25A1E-C779-4AF5-B876-EDCB29958356")));
                            // Retrieve is called with 0 and an empty string; one specific COM
                            // error code becomes ACCESS_DENIED, and other codes go through the
                            // usual mapping with THEREFORE_API_ERROR as fallback.
                            thereforeDoc.Retrieve(tempOrgDocID, 0, String.Empty, thereforeServer, false);
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException e = null;
                            if (comEx.ErrorCode == -1073741823)
                            {
                                e = new CDtThereforeException(CDtThereforeException.ErrorKind.ACCESS_DENIED, comEx.Message, comEx);
                            }
                            if (e == null)
                            {
                                e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                                e = (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                            }
                            throw e;
                        }

                        // エクスポート権限チェック
                        CheckExportPermissionForDoc(thereforeServer, tempOrgDocID);

                        try
                        {
                            // After the export permission check, the retrieved document's index
                            // data is moved to m_categoryID, so the archived copy is indexed under
                            // this instance's category.
                            thereforeDoc.IndexData.SetCategory(m_categoryID, thereforeServer);
                            if (isIxResetToDefaults)
                            {
                                // With isIxResetToDefaults, the index data is reset to the
                                // category defaults and dependent fields are refilled before user
                                // values are applied; otherwise values carried over from the
                                // source stay unless a property overwrites them.
                                thereforeDoc.IndexData.ResetToCategoryDefaults(thereforeServer);
                                thereforeDoc.IndexData.FillDependentFields(thereforeServer);
                            }

                            // indexDatas is cast to List<CDtItemProperty>, so another IList
                            // implementation fails here; when it is null, the property list is
                            // rebuilt from the source document's own index values.
                            List<CDtItemProperty> tempCDtProperties = (List<CDtItemProperty>)indexDatas;
                            if (tempCDtProperties == null)
                            {
                                tempCDtProperties = CreatePropertyList(thereforeDoc);
                            }
                            // Only a non-empty list is applied: its values are built into a
                            // separate TheIndexData with document number 0 and then copied into
                            // the document's index data by CopyUserIndexData.
                            if ((tempCDtProperties != null) &&
                                (1 <= tempCDtProperties.Count))
                            {
                                TheIndexData tempThereforeIndexDatas = (TheIndexData)CreateTheIndexData(thereforeServer, 0, tempCDtProperties);
                                CDtCategoryV1.CopyUserIndexData(thereforeServer, m_categoryID, tempThereforeIndexDatas, thereforeDoc.IndexData);
                            }
                        }
                        catch (COMException comEx)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                            debugLogger.Error(comEx);
                            CDtThereforeException e = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                            throw (e != null) ? e : new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
                        }
                        catch (CDtThereforeException e)
                        {
                            debugLogger.Error(e);
                            throw;
                        }

                        // チェックイン・コメントのクレンジング
                        String tempCheckInComment = CDtThereforeUtil.ReplaceNullWithEmptyString(checkInComment);

                        // 文書アーカイブ
                        try
                        {
                            // Archive is called with 0, and the number it returns becomes the
                            // method's result; by this point a null check-in comment has been
                            // turned into an empty string.
                            destDocID = thereforeDoc.Archive(thereforeServer, 0, tempCheckInComment, false, false);
                        }
                        catch (COMException e)
                        {
                            debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", e.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), e.ErrorCode, e.Message);
                            debugLogger.Error(e);
                            CDtThereforeException cde = CDtCategoryV1.ConvertToCDtThereforeException(e);
                            throw (cde != null) ? cde : new CDtThereforeException(CDtThereforeException.ErrorKind.DOC_ARCHIVE_ERROR, e.Message, e);
                        }
                    }
                    finally
                    {
                        // The document is disposed on every path, including failures after
                        // retrieval; if the COM object could not be created, the helper receives
                        // null.
                        CDtCategoryV1.DocumentDispose(thereforeDoc, true);
                    }
                };
                // Project exceptions reaching here are logged and rethrown as they are, and any
                // other exception is wrapped as UNKNOWN_ERROR.
                workerManager.DoJobSync(docCountAction);
            }
            catch (CDtThereforeException e)
            {
                debugLogger.Error(e);
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, e.Message, e);
            }
            finally
            {
                debugLogger.MethodLeave(methodName);
            }
            // The new document number is returned as an invariant-culture string.
            return destDocID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uploads filePath to the document numbered by destDocNo through UploadDocument, first
        /// building index data from updateProperties when any are given.
        /// </summary>
        public override string UploadForBrowser(String filePath, String destDocNo, IList<CDtItemProperty> updateProperties, String comment)
        {
            debugLogger.MethodEnter(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object>() { { "filePath", filePath }, { "destDocNo", destDocNo }, { "comment", comment } });
            string result = String.Empty;
            try
            {
                // destDocNo is converted before the job runs, so a conversion failure is raised on
                // the calling thread.
                int tempDestDocNo = CDtThereforeUtil.ConvertToInt32ForDocNo(destDocNo);
                Action<TheServer> uploadAction = delegate(TheServer thereforeServer)
                {
                    TheIndexData tempIndexData = null;
                    // With null or empty updateProperties no index data is built and
                    // UploadDocument receives null; otherwise index data is loaded for a nonzero
                    // destDocNo and then filled, using filePath for the defaults of a new one.
                    if ((updateProperties != null) &&
                        (1 <= updateProperties.Count))
                    {
                        try
                        {
                            // Workerスレッド内でThe*系オブジェクトを操作する必要がある。他のスレッドからだと、UnMarshalで失敗する。
                            tempIndexData = (TheIndexData)CreateTheIndexData(thereforeServer, tempDestDocNo, updateProperties, filePath);
                        }
                        catch (CDtThereforeException e)
                        {
                            debugLogger.Error(e);
                            throw;
                        }
                    }
                    int tempDestDocID = UploadDocument(thereforeServer, filePath, tempDestDocNo, tempIndexData, comment);
                    // result is assigned inside the delegate and returned after DoJobSync.
                    result = CDtThereforeUtil.ConvertToStringForDocNo(tempDestDocID);
                };
                workerManager.DoJobSync(uploadAction);
                return result;
            }
            catch (CDtThereforeException e)
            {
                debugLogger.Error(e, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                throw;
            }
            catch (Exception e)
            {
                debugLogger.Error(e, "filePath=[{0}] destDocNo=[{1}] comment=[{2}]", CDtThereforeUtil.ReplaceNullWithNullString(filePath), destDocNo, CDtThereforeUtil.ReplaceNullWithNullString(comment));
                // Any other exception becomes UNKNOWN_ERROR with a fixed "Upload error." message
                // and the original as the inner exception.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, "Upload error.", e);
            }
            finally
            {
                // The returned document number is also logged on leave, or an empty string if no
                // result was produced.
                debugLogger.MethodLeave(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object>() { { "result", result } });
            }
        }
        /// <summary>
        /// ドキュメントからPropertyリストを作成する
        /// </summary>
        /// <param name="theDocumentObj">ドキュメントオブジェクト</param>
        /// <returns>プロパティリスト</returns>
        private List<CDtItemProperty> CreatePropertyList(object theDocumentObj)
        {
            // Builds one property per category field from base.GetCategoryFieldList, filled with
            // the given document's current index values; DocumentCopy uses it when no properties
            // are passed.
            CDtThereforeLogger debugLogger = new CDtThereforeLogger();
            TheDocument theDocument = theDocumentObj as TheDocument;
            if (theDocument == null)
            {
                debugLogger.Error(null, "parameter [{0}] is invalid", "theDocumentObj");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
            }
            // The base list is cast to List<CDtItemProperty>, and its items are filled in place
            // before being returned.
            List<CDtItemProperty> properties = (List<CDtItemProperty>)base.GetCategoryFieldList();
            foreach (CDtItemProperty item in properties)
            {
                string fieldName = GetColNameForCanonicalName(item.CanonicalName);
                // Each field is read from the document's index data by column name; a null stays
                // null, and any other value is converted to the property's Format.
                object ret = theDocument.IndexData[fieldName];
                if (ret == null)
                {
                    item.Value = null;
                }
                else
                {
                    this.ConvertValueForCDtItemPropertyFormat(ret, item);
                }
                // ExtensionInfo is cleared on every property so that CreateTheIndexData writes
                // each value rather than skipping properties that carry a runtime-variable marker.
                item.ExtensionInfo = null;
            }
            return properties;
        }
    }
}
