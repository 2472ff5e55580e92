/*
 * Builds and runs database queries for a document store: paged searches over documents and
 * folders, and a detail lookup for one document. CDtQueryCreater turns a nested search condition
 * into a WHERE fragment. CDtSearchSelectDoc splices that fragment into its document and folder
 * queries; its Read turns each row into a file or folder item and appends it to a list that can be
 * carried from one query to the next. CDtSelectDoc looks up one document by folder location and
 * leaf name, folds every joined annotation and thumbnail row into one dictionary, and wraps it in
 * CDtDBItem. CDtDBItemList then filters such items by name, extension and attributes, or picks one
 * out by a key value.
 */
namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.DBManager.DAO;
    using Selnevel.elroVo.DMS.DBManager.Utility;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility;
    using DataReaderDic = System.Collections.Generic.Dictionary<string, object>;

    /// <summary>Crawl information</summary>
    public class CDtCrawlInfo
    {
        public DateTime PreviousCrawlEndDateTime { get; set; }
        public int ExtNonRequiredCount { get; set; }
    }
    /// <summary>SelectDoc's parameter</summary>
    public class Param
    {
        /// <summary>inquiry path</summary>
        public string Path { get; set; }

        /// <summary>inquiry item name</summary>
        public string Name { get; set; }
    }

    /// <summary>DBItem</summary>
    public class CDtDBItem
    {
        #region  Class Variables

        /// <summary>
        /// Column values keyed by column name, in the shape CDtSelectDoc.Read builds them. When the
        /// dictionary is null, every property of this item reads as an empty string.
        /// </summary>
        private IDictionary<string, object> m_propeties;

        #endregion

        /// <summary>Initialization</summary>
        /// <param name="i_properies">Properties</param>
        public CDtDBItem(IDictionary<string, object> i_properies)
        {
            m_propeties = i_properies;
        }

        /// <summary>Get Properties</summary>
        public IDictionary<string, object> Properties { get { return m_propeties; } }

        /// <summary>Get ItemType</summary>
        public DtItemType ItemType
        {
            get
            {
                // FILE is the default: only a DocumentId whose text is exactly "-1" makes the item
                // a folder. A missing DocumentId reads as "", so it also gives FILE.
                DtItemType itemType = DtItemType.FILE;

                if (GetProperty("DocumentId").Equals((-1).ToString(CultureInfo.InvariantCulture)))
                {
                    itemType = DtItemType.FOLDER;
                }
                return itemType;
            }
        }

        /// <summary>Get FileLeafName</summary>
        public string FileLeafName { get { return GetProperty("FileLeafName"); } }

        /// <summary>Get FileExtension</summary>
        public string FileExtension { get { return GetProperty("FileExtension"); } }

        /// <summary>Get FileAttributes</summary>
        public int FileAttributes
        {
            get
            {
                // Missing, empty or non-numeric attribute text gives 0, meaning no attribute bits,
                // so such an item passes the attribute checks in CDtDBItemList.EnableItem.
                int value = 0x00;
                int fileAttributes;

                if (int.TryParse(GetProperty("FileAttributes"), out fileAttributes))
                {
                    value = fileAttributes;
                }
                return value;
            }
        }

        /// <summary>Get value of the specified property</summary>
        /// <param name="i_propertyName">Property name</param>
        /// <returns>Value of the specified property</returns>
        public string GetProperty(string i_propertyName)
        {
            // A null dictionary, a missing key and a null value all give "" rather than null. This
            // lets callers such as enableName call string methods on the result without a null
            // check.
            string value = string.Empty;
            if (null != m_propeties && m_propeties.ContainsKey(i_propertyName)
                && m_propeties[i_propertyName] != null)
            {
                value = m_propeties[i_propertyName].ToString();
            }
            return value;
        }
    }

    /// <summary>DBItemList</summary>
    public class CDtDBItemList
    {
        /// <summary>tmp file extension</summary>
        public const string TMP_FILE_EXTENSION = "tmp";

        /// <summary>lock file extension</summary>
        public const string LOCK_FILE_EXTENSION = "~lock";

        /// <summary>iwaefo file extension</summary>
        public const string IWAEFO_FILE_EXTENSION = "iwaefo";

        /// <summary>Thumbs.db file name</summary>
        public const string THUMBSDB_FILE_NAME = "Thumbs.db";

        #region  Class Variables

        /// <summary>
        /// Holds the list reference that was passed in, so later changes the caller makes to that
        /// list show up here.
        /// </summary>
        private IList<CDtDBItem> m_dbItems;

        /// <summary>
        /// Files with the Hidden bit (value 2) set are rejected by EnableItem.
        /// </summary>
        internal static int[] s_invalidFileAttributes = { (int)FileAttributes.Hidden };

        /// <summary>
        /// Folders are rejected when either the Hidden bit (2) or the ReparsePoint bit (1024) is
        /// set.
        /// </summary>
        internal static int[] s_invalidDirectoryAttributes = { (int)FileAttributes.Hidden, (int)FileAttributes.ReparsePoint };

        /// <summary>
        /// Whole leaf names rejected for files, compared without regard to case.
        /// </summary>
        private static string[] s_invalidFileName = { THUMBSDB_FILE_NAME };

        /// <summary>
        /// Extensions rejected for files, compared as whole strings without regard to case, so only
        /// an exact match such as "TMP" is caught.
        /// </summary>
        private static string[] s_invalidFileExtension = { TMP_FILE_EXTENSION, LOCK_FILE_EXTENSION, IWAEFO_FILE_EXTENSION };

        #endregion

        /// <summary>Initialization</summary>
        /// <param name="i_properies">The DBItem list</param>
        public CDtDBItemList(IList<CDtDBItem> i_properies)
        {
            m_dbItems = i_properies;
        }

        /// <summary>Get the FileAttributesList </summary>
        public IList<CDtDBItem> DBItems { get { return m_dbItems; } }

        /// <summary>File enabled/disabled judgement</summary>
        /// <param name="i_dbItem">DbItem</param>
        /// <returns>Judgement result (true:Enabled,false:Disabled))</returns>
        public static bool EnableItem(CDtDBItem i_dbItem)
        {
            // A null item counts as disabled. A file must pass the name, extension and attribute
            // checks; a folder is checked on attributes only. ItemType only yields FILE or FOLDER,
            // so the final false is reached only when a check fails.
            if (i_dbItem == null)
            {
                return false;
            }

            if (i_dbItem.ItemType == DtItemType.FILE)
            {
                //If file, exclude by file name, by extension and by attribute
                if (enableName(i_dbItem.FileLeafName, s_invalidFileName)
                        && enableName(i_dbItem.FileExtension, s_invalidFileExtension)
                        && enableAttributes(i_dbItem.FileAttributes, s_invalidFileAttributes))
                {
                    return true;
                }
            }
            else if (i_dbItem.ItemType == DtItemType.FOLDER)
            {
                //If folder, Exclusion(Normal folder or Hide folder(Exclusion attribute)
                if (enableAttributes(i_dbItem.FileAttributes, s_invalidDirectoryAttributes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Perform comparison the name </summary>
        /// <param name="i_name">name</param>
        /// <param name="i_invalidNameList">invalid name list</param>
        /// <returns>Judgement result (true:Enabled,false:Disabled))</returns>
        private static bool enableName(string i_name, string[] i_invalidNameList)
        {
            // Exact, case-insensitive comparison of the whole string, with no wildcards:
            // "THUMBS.DB" is rejected, but "Thumbs.db.bak" passes. An empty invalid list accepts
            // every name.
            foreach (string invalid in i_invalidNameList)
            {
                if (i_name.Equals(invalid, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Perform comparison the attributes</summary>
        /// <param name="i_attributes">attributes</param>
        /// <param name="i_invalidFileAttributes">invalid file attribute list</param>
        /// <returns>Judgement result (true:Enabled,false:Disabled))</returns>
        private static bool enableAttributes(int i_attributes, int[] i_invalidFileAttributes)
        {
            // Any single matching bit rejects the item. For example, attributes 0x22 (Archive plus
            // Hidden) against Hidden 0x02 give 0x02, so the item is rejected. Attributes 0x20 give
            // 0 against both 0x02 and 0x400, so the item passes.
            foreach (int invalidFileAttribute in i_invalidFileAttributes)
            {
                //attributes & attribute != 0
                if ((invalidFileAttribute & i_attributes) != 0x00)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Get target DBItem of the specified item</summary>
        /// <param name="i_keyName">item key name</param>
        /// <param name="i_itemValue">target item value</param>
        /// <returns>target DBitem</returns>
        public CDtDBItem GetDBItem(string i_keyName, string i_itemValue)
        {
            // Returns the null if any data does not exist.
            CDtDBItem dbItem = null;

            // A null list or an empty list returns null without logging anything.
            if (m_dbItems == null)
            {
                return dbItem;
            }

            if (m_dbItems.Count == 0)
            {
                return dbItem;
            }

            try
            {
                // Single needs exactly one match; no match or several matches throw
                // InvalidOperationException, which is logged and leaves the result null. The
                // comparison is object.Equals on the stored value, so a value stored as a number
                // never equals the string argument.
                dbItem = m_dbItems.Single(x => x.Properties[i_keyName].Equals(i_itemValue));
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
                s_logger.LogComment(2, "Failed to GetDBItem");
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
                s_logger.LogComment(2, "Failed to GetDBItem");
            }

            return dbItem;
        }

        #region  Class Variables

        /// <summary>
        /// One logger shared by all CDtDBItemList uses, used only when GetDBItem fails.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        #endregion
    }

    /// <summary>Class to create the SQL query</summary>
    public static class CDtQueryCreater
    {
        /// <summary>
        /// The LIKE wildcards "%" and "_" and the escape character itself. GetSqlCharEncord puts
        /// "@" before each of them so the pattern matches them literally. The field can refer to
        /// the constant declared below it because constants are compile-time values.
        /// </summary>
        private static readonly string[] DBMANAGER_SQL_ENCORDS = new string[] { "%", "_", DBMANAGER_ESCAPE_STRING };
        private const string DBMANAGER_ESCAPE_STRING = "@";
        /// <summary>
        /// Appended after every LIKE pattern that SearchOperator writes, so that "@" acts as the
        /// escape for the characters listed above.
        /// </summary>
        private const string DBMANAGER_ESCAPE_QUERY = " escape '@' ";

        /// <summary>Get column name of DataSet(Container)</summary>
        /// <param name="i_itemProperty">Itemproperty</param>
        /// <returns>Column name of DataSet(Container)</returns>
        private static string GetDataSetColumnName(CDtItemProperty i_itemProperty)
        {
            // For the file leaf name, name, file extension and annotation items, the prefix
            // "Selnevel.elroVo." becomes "S_". For any other item the prefix is removed. For
            // example, "Selnevel.elroVo.X" maps to "S_X" if X is one of those four, and to "X"
            // otherwise.
            string item = i_itemProperty.Item;

            if (item == CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_NAME
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION)
            {
                return i_itemProperty.Item.Replace("Selnevel.elroVo.", "S_");
            }
            return i_itemProperty.Item.Replace("Selnevel.elroVo.", "");
        }

        /// <summary>Get value of DataSet(Container)</summary>
        /// <param name="i_itemProperty">Itemproperty</param>
        /// <returns>value of DataSet(Container)</returns>
        private static object GetDataSetColumnValue(CDtItemProperty i_itemProperty)
        {
            // Covers the same four items that receive the "S_" column name. A string value for
            // these items passes through CIwString.ToSearchNormalize before it is compared. Any
            // other item, or a non-string value, is returned unchanged.
            string item = i_itemProperty.Item;

            if (item == CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_NAME
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION
                    || item == CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION)
            {
                string stringValue = i_itemProperty.Value as string;
                if (stringValue != null)
                {
                    return CIwString.ToSearchNormalize(stringValue);
                }
            }
            return i_itemProperty.Value;
        }

        /// <summary>Get column prefix of the specified type</summary>
        /// <param name="i_itemProperty">Itemproperty</param>
        /// <param name="type">type</param>
        /// <returns>column prefix of the specified type</returns>
        private static string GetColumnPrefix(CDtItemProperty i_itemProperty, DtSearchItemTypeValue type)
        {
            // Annotation conditions use the "a." alias whatever the search type. Every other item
            // uses "d." for DOCUMENT and "f." for any other type, including FOLDER.
            string item = i_itemProperty.Item;

            if (item == CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION)
            {
                return "a.";
            }
            else
            {
                if (type == DtSearchItemTypeValue.DOCUMENT)
                {
                    return "d.";
                }
                else
                {
                    return "f.";
                }
            }
        }

        /// <summary>Judge whether include folder item</summary>
        /// <param name="i_itemProperty">item property</param>
        /// <returns>whether include folder item</returns>
        private static bool isIncludeFolderItem(CDtItemProperty i_itemProperty)
        {
            // Only the created time, file leaf name and modified time are used in folder searches;
            // SettingWhereString turns any other condition into the constant " 0 " there.
            string item = i_itemProperty.Item;

            if (item == CDtItemBasicDefine.ITEM_PROPERTY_CREATED
                || item == CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME
                || item == CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED)
            {
                return true;
            }
            return false;
        }

        /// <summary>Get the specified operator</summary>
        /// <param name="i_operator">Search operator</param>
        /// <returns>specified operator</returns>
        private static string GetOperator(DtSearchOperator i_operator)
        {
            // The LIKE-style operators (StartWith, Contains, EndWith) and any operator not listed
            // here fall through to "=".
            if (i_operator == DtSearchOperator.Equals)
            {
                return "=";
            }

            if (i_operator == DtSearchOperator.GreaterThan)
            {
                return ">";
            }

            if (i_operator == DtSearchOperator.GreaterThanOrEqual)
            {
                return ">=";
            }

            if (i_operator == DtSearchOperator.LessThan)
            {
                return "<";
            }

            if (i_operator == DtSearchOperator.LessThanOrEqual)
            {
                return "<=";
            }

            if (i_operator == DtSearchOperator.NotEquals)
            {
                return "<>";
            }

            return "=";
        }

        /// <summary>Get the where query</summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="type">type</param>
        /// <returns>where query</returns>
        public static string GetWhereString(CDtSearchCondition i_searchCondition, DtSearchItemTypeValue type)
        {
            // Uses the default LIKE special characters "%", "_" and "@".
            return GetWhereString(i_searchCondition, DBMANAGER_SQL_ENCORDS, type);
        }

        /// <summary>Get the where string</summary>
        /// <param name="i_searchCondition">search condition</param>
        /// <param name="i_sqlEncords">SQL encords</param>
        /// <param name="type">type</param>
        /// <returns>where query</returns>
        public static string GetWhereString(CDtSearchCondition i_searchCondition, string[] i_sqlEncords, DtSearchItemTypeValue type)
        {
            // Returns null, not an empty string, when the condition or its value list is null or
            // empty.
            if (null == i_searchCondition ||
                null == i_searchCondition.SearchValueList || 0 >= i_searchCondition.SearchValueList.Count)
            {
                return null;
            }

            StringBuilder stb = new StringBuilder();

            // Each appended fragment begins with a space; Trim removes the leading one from the
            // finished clause.
            SettingWhereString(i_searchCondition.SearchValueList, i_sqlEncords, stb, type);
            return stb.ToString().Trim();
        }

        /// <summary>Set the where string</summary>
        /// <param name="searchValue">search value</param>
        /// <param name="i_sqlEncords">SQL encords</param>
        /// <param name="i_stb">string builder</param>
        /// <param name="type">type</param>
        private static void SettingWhereString(CDtSearchValueList searchValue, string[] i_sqlEncords, StringBuilder i_stb, DtSearchItemTypeValue type)
        {
            // Walks one list level in order, appending each term. For example, the list [A, "OR",
            // [B, "AND", C]] produces "A OR (B AND C)"; nested lists recurse through this method.
            for (int nLoop = 0; nLoop < searchValue.Count; nLoop++)
            {
                if (searchValue[nLoop] is CDtSearchData)
                {
                    CDtSearchData searchData = searchValue[nLoop] as CDtSearchData;

                    if (type == DtSearchItemTypeValue.FOLDER)
                    {

                        if (!isIncludeFolderItem(searchData.ItemProperty))
                        {
                            // Search for the Folder SQl query does not include the file items. 
                            i_stb.Append(" 0 ");
                            // A non-folder condition in a folder query becomes the constant false
                            // " 0 ". If it is the last term of the list and was joined by OR, the
                            // trailing " OR 0 " (six characters) is cut off, so "A OR B" on a
                            // folder search reduces to "A".
                            if (nLoop == searchValue.Count - 1 && Regex.IsMatch(i_stb.ToString(), " OR 0 $"))
                            {
                                // Delete the SQL statements when it is in conjunction with OR. 
                                i_stb.Remove(i_stb.Length - 6, 6);
                            }
                            // Processing continues with the next term of this list level.
                            continue;
                        }
                    }

                    string columnName = GetDataSetColumnName(searchData.ItemProperty);

                    string columnPrefix = GetColumnPrefix(searchData.ItemProperty, type);

                    // String items get escaped text comparisons. DateTime items compare numeric
                    // file times. Every other format writes the bare column name with no alias,
                    // followed by a literal from ToSqlLiteral.
                    if (searchData.ItemProperty.Format == typeof(string))
                    {
                        // The order of steps matters. The value is normalized first, then "@" goes
                        // before the LIKE special characters, then single quotes are doubled.
                        // Doing the quote step first would let the escape step see the doubled
                        // quotes.
                        string encodeValue = Injection(GetSqlCharEncord(GetDataSetColumnValue(searchData.ItemProperty) as string, i_sqlEncords));
                        string itemFlag = searchData.ItemProperty.Item;

                        if (itemFlag == CDtItemBasicDefine.ITEM_PROPERTY_ANNOTATION)
                        {
                            // StartWith matches when any single annotation row of the document
                            // starts with the value. Every other operator tests the annotations of
                            // the document concatenated with group_concat, so a Contains match can
                            // also span two annotations.
                            if (searchData.SearchOperator == DtSearchOperator.StartWith)
                            {
                                i_stb.Append(" d.DocumentId In (select DocumentId from Annotation where S_Annotation not null and S_Annotation not like \"\" and S_Annotation ");
                                SearchOperator(i_stb, searchData, encodeValue);
                                i_stb.Append(" group by DocumentId )");
                            }
                            else
                            {
                                i_stb.Append(" d.DocumentId In (select DocumentId from (select DocumentID, group_concat(S_Annotation) as GroupAnnotation from Annotation group by DocumentId) where GroupAnnotation ");
                                SearchOperator(i_stb, searchData, encodeValue);
                                i_stb.Append(" )");
                            }
                        }
                        else
                        {
                            i_stb.Append(" ").Append(columnPrefix).Append(columnName).Append(" ");
                            SearchOperator(i_stb, searchData, encodeValue);
                        }
                    }
                    else if (searchData.ItemProperty.Format == typeof(DateTime))
                    {
                        // Dates are compared as 64-bit file-time numbers, the same form that
                        // convertDataReaderToItem reads back with FromFileTimeUtc.
                        i_stb.Append(" ").Append(columnPrefix).Append(columnName).Append(" ").Append(GetOperator(searchData.SearchOperator)).Append(" ");
                        DateTime dateTimeValue = (DateTime)searchData.ItemProperty.Value;
                        // A Utc value goes through ToFileTime, which leaves it unchanged. A Local
                        // value is converted to UTC by ToFileTimeUtc. An Unspecified value is
                        // taken as UTC as it stands.
                        if (dateTimeValue.Kind == DateTimeKind.Utc)
                        {
                            i_stb.Append(dateTimeValue.ToFileTime());
                        }
                        else
                        {
                            i_stb.Append(dateTimeValue.ToFileTimeUtc());
                        }
                        s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Datetime i_stb={0}", i_stb.ToString());
                    }
                    else
                    {
                        // No table alias here, so the column name must be unambiguous within the
                        // query.
                        i_stb.Append(" ").Append(columnName).Append(" ").Append(GetOperator(searchData.SearchOperator)).Append(" ").Append(ToSqlLiteral(searchData.ItemProperty.Value));
                    }
                }
                else if (searchValue[nLoop] is CDtSearchValueList)
                {
                    CDtSearchValueList searchValueList = searchValue[nLoop] as CDtSearchValueList;

                    // A negated group becomes " NOT (" + inner terms + ")". Brackets are written
                    // even for a group with a single term.
                    if (searchValueList.IsNot)
                    {
                        i_stb.Append(" NOT");
                    }

                    i_stb.Append(" (");
                    SettingWhereString(searchValueList, i_sqlEncords, i_stb, type);
                    i_stb.Append(")");
                }
                else if (searchValue[nLoop] is string)
                {
                    // Only the exact string "OR" becomes OR; any other string, "and" included,
                    // becomes AND.
                    if (searchValue[nLoop].Equals("OR"))
                    {
                        i_stb.Append(" OR");
                    }
                    else
                    {
                        i_stb.Append(" AND");
                    }
                }
                else
                {
                    // Anything other than a condition, a nested list or a connector string aborts
                    // the whole clause with an argument exception.
                    throw CDtArgumentException.NewInstance("An unsupported type(" + searchValue[nLoop].GetType() + ") is in the array.");
                }
            }
        }

        /// <summary>Performs the search processing(SQL query) of CSV</summary>
        /// <param name="i_stb">string builder</param>
        /// <param name="searchData">Search the data</param>
        /// <param name="value">target string</param>
        private static void SearchOperator(StringBuilder i_stb, CDtSearchData searchData, string value)
        {
            // The three LIKE operators wrap the escaped value with "%" as needed. For example,
            // Contains with "ab" gives "like '%ab%' escape '@' ".
            if (searchData.SearchOperator == DtSearchOperator.Contains)
            {
                i_stb.Append("like '%").Append(value).Append("%'").Append(DBMANAGER_ESCAPE_QUERY);
            }
            else if (searchData.SearchOperator == DtSearchOperator.EndWith)
            {
                i_stb.Append("like '%").Append(value).Append("'").Append(DBMANAGER_ESCAPE_QUERY);
            }
            else if (searchData.SearchOperator == DtSearchOperator.StartWith)
            {
                i_stb.Append("like '").Append(value).Append("%'").Append(DBMANAGER_ESCAPE_QUERY);
            }
            else
            {
                // Non-LIKE operators compare with collate nocase, so the comparison ignores case.
                // They reuse the normalized value with quotes doubled but without the "@" escapes,
                // because outside LIKE the characters "%", "_" and "@" are plain text.
                i_stb.Append(" collate nocase " + GetOperator(searchData.SearchOperator) + " ").Append("'").Append(Injection(GetDataSetColumnValue(searchData.ItemProperty) as string)).Append("'");
            }
        }

        /// <summary>Insert escape character in 'i_value' string</summary>
        /// <param name="i_value">Judged target string</param>
        /// <param name="i_encords">escape character</param>
        /// <returns>Insert escape character string</returns>
        private static string GetSqlCharEncord(string i_value, string[] i_encords)
        {
            // Each pass finds the earliest special character at or after startPos, inserts "@"
            // before it, and moves on. For example, "a_b%" becomes "a@_b%" and then "a@_b@%". The
            // loop ends when no special character remains.
            int startPos = 0;
            while (true)
            {
                int minPos = int.MaxValue;
                for (int nLoop = 0; nLoop < i_encords.Length; nLoop++)
                {
                    int encordPos = i_value.IndexOf(i_encords[nLoop], startPos, StringComparison.OrdinalIgnoreCase);
                    // Using "<=" only matters when two special strings are found at the same
                    // position. With the one-character defaults that cannot happen.
                    if (-1 != encordPos && encordPos <= minPos)
                    {
                        minPos = encordPos;
                    }
                }

                if (int.MaxValue == minPos)
                {
                    break;
                }

                i_value = i_value.Insert(minPos, DBMANAGER_ESCAPE_STRING);
                // Moves startPos past both the inserted "@" and the character it escapes. This way
                // an escaped "@" is not found again; "a@b" becomes "a@@b" and the loop stops.
                startPos = minPos + 2;
            }

            return i_value;
        }

        /// <summary>Convert a value to an SQL literal (numbers as is, others as quoted strings)</summary>
        /// <param name="i_value">value</param>
        /// <returns>SQL literal</returns>
        private static string ToSqlLiteral(object i_value)
        {
            // A null value gives an empty string, so the condition ends right after the operator.
            if (null == i_value)
            {
                return string.Empty;
            }

            switch (Type.GetTypeCode(i_value.GetType()))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    // Numbers are written unquoted in invariant form, for example 1.5 as "1.5",
                    // and a Boolean as "True". Enums and all other types fall through to a quoted
                    // string; an enum is written as its name.
                    if (!(i_value is Enum))
                    {
                        return Convert.ToString(i_value, CultureInfo.InvariantCulture);
                    }
                    break;
            }
            return "'" + Injection(Convert.ToString(i_value, CultureInfo.InvariantCulture)) + "'";
        }

        /// <summary>Injection Countermeasures</summary>
        /// <param name="i_value">Judged target string</param>
        /// <returns>Injection Countermeasures string</returns>
        internal static string Injection(string i_value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL string: "O'Neil"
            // becomes "O''Neil". Double quotes and other characters pass through unchanged.
            Regex regEx = new Regex("'", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            return regEx.Replace(i_value, "''");
        }

        #region  Class Variables

        /// <summary>
        /// Used by SettingWhereString to log the clause built so far after each date condition.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        #endregion
    }

    /// <summary>Get a list of documents and folders</summary>
    /// <remarks>method Read is rewrite.
    ///          Because it has to be received a large amount of data.It is necessaryto match set the merge processing
    ///          and property reading order of file system.
    /// </remarks>
    public class CDtSearchSelectDoc : CDtDaoCommandQuery<IList<CDtItem>>
    {
        /// <summary>
        /// 入力列のインデックス
        /// </summary>
        private const int DOCUMENTID = 0;  // DocumentId/FolderId(Folder:"-1")
        /// <summary>
        /// These indices must match the column order of DocumentQuery, FolderQuery and
        /// HiddenFolderQuery. Index 4 (FileAttributes) and index 10 (extended info state) are
        /// selected by those queries but never read here.
        /// </summary>
        private const int FILELEAFNAME = 1;
        private const int NAME = 2;
        private const int FILEEXTENSION = 3;
        private const int FILESIZE = 5;
        private const int CREATED = 6;
        private const int MODIFIED = 7;
        private const int HASANNNOTATION = 8;
        private const int TOTALPAGES = 9;
        private const int ENCODED_ABS_LOCATION_INDEX = 11;

        /// <summary>Get requesting properties</summary>
        private IList<CDtItemProperty> m_RequestingProperties { get; set; }
        /// <summary>Get item properties'definition</summary>
        private CDtCabinetItemPropertyDefinition m_ItemPropertyDefinition { get; set; }

        /// <summary>
        /// When this is set, Read appends the new rows to this same list and returns it, so a
        /// document query and a folder query can fill one result list.
        /// </summary>
        private IList<CDtItem> m_priviusItemList { get; set; } // for documents and folders

        /// <summary>Initialization</summary>
        public CDtSearchSelectDoc()
            : base(false)
        {
        }

        /// <summary>Initialization</summary>
        /// <param name="i_command">query statement</param>
        /// <param name="i_RequestingProperties">List of item properties to retrieve (optional)</param>
        /// <param name="i_ItemPropertyDefinition">Item's properties to retrieve item'sdefinition (optional)</param>
        /// <param name="i_priviusItemList">Private ItemList </param>
        public CDtSearchSelectDoc(string i_command, IList<CDtItemProperty> i_RequestingProperties, CDtCabinetItemPropertyDefinition i_ItemPropertyDefinition, IList<CDtItem> i_priviusItemList)
            : base(false, i_command)
        {
            // Any of these may be null. A null item list makes Read start a new list.
            m_RequestingProperties = i_RequestingProperties;
            m_ItemPropertyDefinition = i_ItemPropertyDefinition;
            m_priviusItemList = i_priviusItemList;
        }

        /// <summary>Get query statement of Document</summary>
        /// <param name="i_targetPath">Search the target path</param>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_maxCount">Maximum search number</param>
        /// <param name="i_offset">Search start position</param>
        /// <param name="i_hiddenFolderList">List of hidden folder</param>
        /// <returns>Query statement of Document</returns>
        public static string CreateDocumentQuery(string i_targetPath, CDtSearchCondition i_searchCondition,
                        int i_maxCount, int i_offset, IList<CDtItem> i_hiddenFolderList)
        {
            // Double quotes in the path are doubled so that it fits inside a double-quoted SQL
            // literal once formatted into the query.
            string SqlQueryDoc = string.Format(CultureInfo.InvariantCulture, DocumentQuery, null == i_targetPath ? null : i_targetPath.Replace("\"", "\"\""));

            string hiddenFolderArray = string.Empty;

            // The hidden-folder exclusion is added only when there is at least one hidden folder;
            // otherwise nothing is appended.
            if (null != i_hiddenFolderList && 0 < i_hiddenFolderList.Count)
            {
                // It creates a statement that is excluded from the Query hide folder.
                StringBuilder hiddenFolderSentence = new StringBuilder();
                hiddenFolderSentence = CDtDAOCmdUtility.CreateHiddenFolderSentence(i_hiddenFolderList, hiddenFolderSentence);
                hiddenFolderArray = hiddenFolderSentence.ToString();
            }
            SqlQueryDoc += hiddenFolderArray;

            // The document conditions use the "d." and "a." aliases.
            SqlQueryDoc += " and " + CDtQueryCreater.GetWhereString(i_searchCondition, DtSearchItemTypeValue.DOCUMENT);

            // Sorts by FileLeafName and then pages the result. For example, i_maxCount 100 with
            // i_offset 200 returns rows 201 to 300 of the sorted result.
            return new StringBuilder()
                .Append(" SELECT * FROM (").Append(SqlQueryDoc).Append(") ")
                .Append("order by ").Append("FileLeafName")
                .Append(" LIMIT ").Append(i_maxCount)
                .Append(" OFFSET ").Append(i_offset)
                .ToString();
        }

        /// <summary>Get query statement of Folder</summary>
        /// <param name="i_targetPath">Search the target path</param>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_maxCount">Maximum search number</param>
        /// <param name="i_offset">Search start position</param>
        /// <param name="i_hiddenFolderList">List of hidden folder</param>
        /// <returns>Query statement of Folder</returns>
        public static string CreateFolderQuery(string i_targetPath, CDtSearchCondition i_searchCondition,
                        int i_maxCount, int i_offset, IList<CDtItem> i_hiddenFolderList)
        {
            // The same steps as CreateDocumentQuery, but the where clause is built for FOLDER.
            // Conditions on items other than the created time, file leaf name and modified time
            // become " 0 " there.
            string SqlQueryFolder = string.Format(CultureInfo.InvariantCulture, FolderQuery, null == i_targetPath ? null : i_targetPath.Replace("\"", "\"\""));

            // It creates a statement that is excluded from the Query hide folder.
            string hiddenFolderArray = string.Empty;

            if (null != i_hiddenFolderList && 0 < i_hiddenFolderList.Count)
            {
                StringBuilder hiddenFolderSentence = new StringBuilder();
                hiddenFolderSentence = CDtDAOCmdUtility.CreateHiddenFolderSentence(i_hiddenFolderList, hiddenFolderSentence);
                hiddenFolderArray = hiddenFolderSentence.ToString();
            }
            SqlQueryFolder += hiddenFolderArray;

            SqlQueryFolder += " and " + CDtQueryCreater.GetWhereString(i_searchCondition, DtSearchItemTypeValue.FOLDER);

            return new StringBuilder()
                .Append(" SELECT * FROM (").Append(SqlQueryFolder).Append(") ")
                .Append("order by ").Append("FileLeafName")
                .Append(" LIMIT ").Append(i_maxCount)
                .Append(" OFFSET ").Append(i_offset)
                .ToString();
        }

        /// <summary>Get query statement of hidden Folder</summary>
        /// <param name="i_targetPath">Search the target path</param>
        /// <returns>Query statement of hidden Folder</returns>
        public static string CreateHiddenFolderQuery(string i_targetPath)
        {
            // No search condition and no paging: this returns every matching hidden folder below
            // the path, sorted by leaf name.
            string SqlQuery = string.Format(CultureInfo.InvariantCulture, HiddenFolderQuery, null == i_targetPath ? null : i_targetPath.Replace("\"", "\"\""));

            return new StringBuilder().Append(" SELECT * FROM (").Append(SqlQuery).Append(") ")
                .Append("order by ").Append("FileLeafName").ToString();
        }

        /// <summary>Property to get SQL statement to retrieve data</summary>
        public override string CommandText { get { return string.Empty; } }

        /// <summary>Reader read data</summary>
        /// <param name="r">Reader</param>
        /// <returns>DBItemList search results</returns>
        /// <remarks>Override the Read method to perform merge processing of object</remarks>
        protected override IList<CDtItem> Read(DbDataReader r)
        {
            // A null reader throws. Rows are added in the order the reader returns them, after any
            // items already in the carried-over list.
            if (null == r)
            {
                throw new ArgumentNullException("r");
            }
            CDtCabinetItemPropertyDefinition ipd = this.m_ItemPropertyDefinition;

            IList<CDtItem> newItemList = null;

            if (null == m_priviusItemList)
            {
                newItemList = new List<CDtItem>();
            }
            else
            {
                newItemList = m_priviusItemList;
            }

            while (r.Read())
            {
                CDtItem item = convertDataReaderToItem(r, ipd);
                newItemList.Add(item);
            }
            return newItemList;
        }

        /// <summary>Convert DataReader to CDtItem</summary>
        /// <param name="r">DataReader</param>
        /// <param name="ipd">Item's property definition</param>
        /// <returns>Converted item</returns>
        private static CDtItem convertDataReaderToItem(DbDataReader r, CDtCabinetItemPropertyDefinition ipd)
        {
            CDtItem item = null;

            // Column 0 is DocumentId, read as a 64-bit integer. A value of -1 marks a folder row;
            // any other value makes a file.
            long fileAttributes = r.GetInt64(DOCUMENTID);
            string encodedAbsLocation = r.GetString(ENCODED_ABS_LOCATION_INDEX);

            string FileLeafNameString = r.GetString(FILELEAFNAME);

            string cabID = null;

            if ((-1) == fileAttributes)
            {
                // A folder's cabinet ID comes straight from its own location.
                cabID = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(encodedAbsLocation);
                item = new CDtFolderItem(cabID);
            }
            else
            {
                // A file's location is its folder's location combined with its leaf name, so the
                // file's ID and location name the file itself.
                encodedAbsLocation = Path.Combine(encodedAbsLocation, FileLeafNameString);
                cabID = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(encodedAbsLocation);
                item = new CDtFileItem(cabID);
            }

            // The Id property is the hash code of the cabinet ID string, written in invariant
            // digits.
            string itemId = cabID.GetHashCode().ToString(CultureInfo.InvariantCulture);
            CDtDbmUtility.SetItemBasicProperties(item, itemId, CDtItemBasicDefine.ITEM_PROPERTY_ID, ipd);
            CDtDbmUtility.SetItemBasicProperties(item, encodedAbsLocation, CDtItemBasicDefine.ITEM_PROPERTY_ENCODEDABSLOCATION, ipd); // EncodedAbsLocation
            CDtDbmUtility.SetItemBasicProperties(item, cabID, CDtItemBasicDefine.ITEM_PROPERTY_LOCATION, ipd);
            CDtDbmUtility.SetItemBasicProperties(item, FileLeafNameString, CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME, ipd);

            // Only the name, extension, size, dates and the two extended properties are checked
            // for NULL. The folder queries select NULL for extension, size, annotation flag and
            // page count, so folder items never get those properties.
            if (false == r.IsDBNull(NAME))
            {
                string Name = r.GetString(NAME);
                CDtDbmUtility.SetItemBasicProperties(item, Name, CDtItemBasicDefine.ITEM_PROPERTY_NAME, ipd);
            }

            if (false == r.IsDBNull(FILEEXTENSION))
            {
                string FileExtension = r.GetString(FILEEXTENSION);
                CDtDbmUtility.SetItemBasicProperties(item, FileExtension, CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION, ipd);
            }

            if (false == r.IsDBNull(FILESIZE))
            {
                long FileSize = r.GetInt64(FILESIZE);
                CDtDbmUtility.SetItemBasicProperties(item, FileSize, CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE, ipd);
            }

            if (false == r.IsDBNull(CREATED))
            {
                // Stored times are UTC file times; FromFileTimeUtc returns a DateTime of kind Utc.
                DateTime Created = DateTime.FromFileTimeUtc(r.GetInt64(CREATED));
                CDtDbmUtility.SetItemBasicProperties(item, Created, CDtItemBasicDefine.ITEM_PROPERTY_CREATED, ipd);
            }

            if (false == r.IsDBNull(MODIFIED))
            {
                DateTime Modified = DateTime.FromFileTimeUtc(r.GetInt64(MODIFIED));
                CDtDbmUtility.SetItemBasicProperties(item, Modified, CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED, ipd);
            }


            // Set by Query
            bool? hasAnnotation = null;
            // The annotation flag and the page count are set as extended properties, unlike the
            // basic properties above.
            if (false == r.IsDBNull(HASANNNOTATION))
            {
                hasAnnotation = r.GetBoolean(HASANNNOTATION);
                CDtDbmUtility.SetItemExtendProperties(item, hasAnnotation.Value, CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASANNOTATION, ipd);
            }

            if (false == r.IsDBNull(TOTALPAGES))
            {
                long totalPages = r.GetInt64(TOTALPAGES);
                CDtDbmUtility.SetItemExtendProperties(item, totalPages, CDtItemDefine.EXTENSION_ITEM_PROPERTY_TOTALPAGES, ipd);
            }

            return item;
        }

        #region  Class Variable

        /// <summary>
        /// The select order here fixes the column indices used by convertDataReaderToItem. The FROM
        /// part and the "{0}" path placeholder come from
        /// CDtDAOCmdUtility.CreateSelectDocCommonSentence.
        /// </summary>
        private static readonly string DocumentQuery = new StringBuilder()
            .Append("SELECT ")
               .Append("d.").Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_FILELEAFNAME)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_NAME)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_FILEEXTENSION)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_FILESIZE)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_CREATED)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_MODIFIED)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_HASANNNOTATION)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_TOTALPAGES)
               .Append(",d.").Append(CDtDBDefine.KEY_COLUMN_EXTENDED_INFO_STATE)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
               .Append(CDtDAOCmdUtility.CreateSelectDocCommonSentence())
               .ToString();

        /// <summary>
        /// Folder rows are shaped like document rows: DocumentId is taken from
        /// KEY_COLUMN_SPECIFIC_DOCUMENTID, the document-only columns are NULL, and the extended
        /// info state is fixed at NotProcessed. This lets one reader handle both kinds of row. The
        /// query keeps folders below the path that are neither hidden nor reparse points and are
        /// not in or under a "$Recycler.DT" folder.
        /// </summary>
        private static readonly string FolderQuery = new StringBuilder()
           .Append(" SELECT ")
             .Append(CDtDBDefine.KEY_COLUMN_SPECIFIC_DOCUMENTID).Append(" as ").Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_FILELEAFNAME)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_NAME)
             .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_FILEEXTENSION)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
             .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_FILESIZE)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_CREATED)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_MODIFIED)
             .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_HASANNNOTATION)
             .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_TOTALPAGES)
             .Append(",").Append((long)DtExtendedInfoState.NotProcessed).Append(" as ").Append(CDtDBDefine.KEY_COLUMN_EXTENDED_INFO_STATE)
             .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
           .Append(" FROM ").Append(CDtDBDefine.TABLE_NAME_FOLDER).Append(" f ")
           .Append(" WHERE ")
             .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
             .Append(" LIKE ").Append("\"").Append("{0}")
                              .Append("\\").Append(CDtDbmUtility.DEF_ALLCHAR)
             .Append("\"")
             .Append(" and ")// exclude hidden folder
             .Append(" f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
             .Append(" &  ").Append((int)FileAttributes.Hidden).Append(" = 0 ")
             .Append(" and ")// exclude reparse point
             .Append(" f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
             .Append(" &  ").Append((int)FileAttributes.ReparsePoint).Append(" = 0 ")
             .Append(" and not ")
             .Append("(")
             .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
             .Append(" LIKE ").Append("\"")
                              .Append("%\\$Recycler.DT")
             .Append("\"").Append(" OR ")
             .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
             .Append(" LIKE ")
                              .Append("\"").Append("%\\$Recycler.DT").Append("\\").Append(CDtDbmUtility.DEF_ALLCHAR).Append("\"")
             .Append(")")
           .ToString();

        /// <summary>
        /// Same shape as FolderQuery, except the Hidden test requires the bit to be set, so only
        /// hidden folders are returned. Reparse points and "$Recycler.DT" paths are still excluded.
        /// </summary>
        private static readonly string HiddenFolderQuery = new StringBuilder()
            .Append(" SELECT ")
               .Append(CDtDBDefine.KEY_COLUMN_SPECIFIC_DOCUMENTID).Append(" as ").Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_FILELEAFNAME)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_NAME)
               .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_FILEEXTENSION)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
               .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_FILESIZE)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_CREATED)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_MODIFIED)
               .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_HASANNNOTATION)
               .Append(", null as ").Append(CDtDBDefine.KEY_COLUMN_TOTALPAGES)
               .Append(",").Append((long)DtExtendedInfoState.NotProcessed).Append(" as ").Append(CDtDBDefine.KEY_COLUMN_EXTENDED_INFO_STATE)
               .Append(",f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
             .Append(" FROM ").Append(CDtDBDefine.TABLE_NAME_FOLDER).Append(" f ")
             .Append(" WHERE ")
               .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
               .Append(" LIKE ").Append("\"").Append("{0}")
                                .Append("\\").Append(CDtDbmUtility.DEF_ALLCHAR)
               .Append("\"")
               .Append(" and ")
               .Append(" f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
               .Append(" &  ").Append((int)FileAttributes.Hidden).Append(" = " + (int)FileAttributes.Hidden + " ") // select hide folder
               .Append(" and ")
               .Append(" f.").Append(CDtDBDefine.KEY_COLUMN_FILEATTRIBUTES)
               .Append(" &  ").Append((int)FileAttributes.ReparsePoint).Append(" = 0 ")// exclude reparse point
               .Append(" and not ")
               .Append("(")
               .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
               .Append(" LIKE ").Append("\"")
                                .Append("%\\$Recycler.DT")
               .Append("\"").Append(" OR ")
               .Append("f.").Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
               .Append(" LIKE ")
                            .Append("\"").Append("%\\$Recycler.DT").Append("\\").Append(CDtDbmUtility.DEF_ALLCHAR).Append("\"")
               .Append(")")
           .ToString();

        #endregion
    }

    /// <summary>Get the details from the database</summary>
    public class CDtSelectDoc : CDtDaoCommandQuery<Param, CDtDBItem>
    {
        /// <summary>
        /// Logs the start of each Read and the number of columns collected.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>
        /// Finds the document by its folder's location and leaf name. The annotation and thumbnail
        /// tables are left-joined, so a document with n annotations and m thumbnails returns n×m
        /// rows, or one row when both tables have none.
        /// </summary>
        private static readonly string COMMAND = new StringBuilder()
                .Append("SELECT ")
                .Append("d.*")
                .Append(",a.*")
                .Append(",t.*")
                .Append(" FROM ")
                .Append(CDtDBDefine.TABLE_NAME_DOCUMET)
                .Append(" d ")
                .Append(" INNER JOIN ")
                .Append(CDtDBDefine.TABLE_NAME_FOLDER)
                .Append(" f ")
                .Append(" ON ")
                .Append("d.")
                .Append(CDtDBDefine.KEY_COLUMN_FOLDERID)
                .Append(" = ")
                .Append("f.")
                .Append(CDtDBDefine.KEY_COLUMN_FOLDERID)
                .Append(" AND ")
                .Append("f.")
                .Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
                .Append(" = ")
                .Append("@")
                .Append(CDtDBDefine.KEY_COLUMN_ENCODEDABSLOCATION)
                .Append(" AND ")
                .Append("d.")
                .Append(CDtDBDefine.KEY_COLUMN_FILELEAFNAME)
                .Append(" = ")
                .Append("@")
                .Append(CDtDBDefine.KEY_COLUMN_FILELEAFNAME)
                .Append(" LEFT JOIN ")
                .Append(CDtDBDefine.TABLE_NAME_ANNOTATION)
                .Append(" a ")
                .Append(" ON ")
                .Append("d.")
                .Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
                .Append(" = ")
                .Append("a.")
                .Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
                .Append(" LEFT JOIN ")
                .Append(CDtDBDefine.TABLE_NAME_THUMBNAIL)
                .Append(" t ")
                .Append(" ON ")
                .Append("d.")
                .Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
                .Append(" = ")
                .Append("t.")
                .Append(CDtDBDefine.KEY_COLUMN_DOCUMENTID)
                .ToString();

        /// <summary>Initialization</summary>
        public CDtSelectDoc()
            : base(false)
        {

        }

        /// <summary>Property to get SQL statement to retrieve data</summary>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// Create a struct to be used as a parameter
        /// </summary>
        /// <returns>Parameter</returns>
        protected override Param NewParameters() { return null; }

        /// <summary>Create to add the query parameters</summary>
        protected override void CreateParameters()
        {
            // The order matters: SetDbParameters sets values by position, 0 for the location and 1
            // for the leaf name. These literal names must also match the placeholders COMMAND
            // builds from the column constants.
            ParameterAdd("@EncodedAbsLocation", DbType.String);
            ParameterAdd("@FileLeafName", DbType.String);
        }

        /// <summary>Sets the query parameters from struct</summary>
        /// <param name="dbParameters">Destination of parameter</param>
        /// <param name="parameters">Source of parameter</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            // With null parameters the values are left as they were.
            if (null == dbParameters) { return; }
            if (null == parameters) { return; }
            dbParameters[0].Value = parameters.Path;
            dbParameters[1].Value = parameters.Name;
        }

        /// <summary>Reader read data</summary>
        /// <param name="r">Reader</param>
        /// <returns>DBItem search results</returns>
        /// <remarks>Override the Read method to add the thumbnail data to hash</remarks>
        protected override CDtDBItem Read(DbDataReader r)
        {
            // Merges every row into one dictionary, skipping NULL columns. The first value seen
            // for a name is kept. Since d.* comes first, a column such as DocumentId that appears
            // in several tables keeps the document's value. With no rows the dictionary is empty,
            // and the resulting item reports FILE with empty properties.
            s_logger.LogComment(2, "SelectDoc: Start Read");
            DataReaderDic dataReaderDic = new DataReaderDic();
            // The annotation number from the last Num column read; it is appended to the text
            // column name. It starts at 0 until a Num column is seen.
            long annotationNum = 0;
            // The size letter from the last Size column read. Thumbnail data read before any Size
            // column is stored under the "S" key.
            char thumbnailSizeType = 'S';             // Set the default S. Thumbnail type

            if (null != r)
            {
                while (r.Read())
                {
                    for (int index = 0; index < r.FieldCount; index++)
                    {
                        // Datebase NULL value exclude
                        if (!r.IsDBNull(index))
                        {
                            string getName = r.GetName(index);
                            if (string.Equals(getName, CDtDBDefine.KEY_COLUMN_NUM))
                            {
                                // The stored number plus one becomes the suffix for the text
                                // columns that follow. For example, Num 0 turns the text column
                                // into its name followed by "1". This depends on Num being read
                                // before Text in each row; otherwise the previous row's number is
                                // used.
                                annotationNum = r.GetInt64(index) + 1;  // Process for making a hash in a loop is the third time. (Added + 1 due to normalization)
                            }
                            else
                            {
                                // Giving each annotation's text its own key keeps every
                                // annotation. Without the suffix, the duplicate-name check below
                                // would keep only the first one.
                                if (string.Equals(getName, CDtDBDefine.KEY_COLUMN_TEXT))
                                {
                                    // Fusion of the annotation number. Because there is two or more annotations ("Annotation", "Annotation1").
                                    getName += annotationNum.ToString(CultureInfo.InvariantCulture);
                                }
                                // setting the thumbnail size
                                if (string.Equals(getName, CDtDBDefine.KEY_COLUMN_SIZE))
                                {
                                    // The size column is not stored itself; it only selects the
                                    // key for the thumbnail data column that follows it in the
                                    // row.
                                    thumbnailSizeType = r.GetChar(index);
                                }
                                else
                                {
                                    // Fusion of the thumbnail data and thumbnail size. Because there is two or more annotations ("ThumnnailSize", "ThumnnailData").
                                    if (string.Equals(getName, CDtDBDefine.KEY_COLUMN_DATA))
                                    {
                                        // Data is stored under the thumbnail column name plus the
                                        // size letter. For example, a row with Size 'L' stores its
                                        // data under the thumbnail name followed by "L", so each
                                        // size keeps its own entry.
                                        getName = CDtDBDefine.KEY_COLUMN_THUMBNAIL + thumbnailSizeType;
                                    }
                                    // Repeated names from the n×m row product, such as the same
                                    // annotation text seen next to each thumbnail, are ignored
                                    // after the first value.
                                    if (!dataReaderDic.ContainsKey(getName))
                                    {
                                        dataReaderDic.Add(getName, r.GetValue(index));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            s_logger.LogComment(2, "SelectDoc: End Read item count ={0}", dataReaderDic.Count.ToString(CultureInfo.InvariantCulture));

            return new CDtDBItem(dataReaderDic);
        }
    }
}
