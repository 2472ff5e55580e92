// Stand-in for the Therefore client API (Therefore.API): documents, index data, categories, queries and the lists the
// server hands back, written from the calls of part 019 (CDtCategoryV1, V2, V3). The Therefore server is not installed
// here: every member that loads from, saves to or asks the server (each takes the TheServer) fails as a call to an
// unreachable server does. What the client keeps itself (a query's settings, a condition, a list being filled, index
// values set on the client) is kept here; an object never loaded holds its empty values.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Therefore.API
{
    /// <summary>
    /// Folder item flags.
    /// </summary>
    public enum TheFolderFlags
    {
        /// <summary>No flag.</summary>
        None = 0,

        /// <summary>The item is a query list of a business object.</summary>
        IsBOQueryList = 1,
    }

    /// <summary>
    /// The permission bits that an access mask is built from.
    /// </summary>
    [ComImport]
    [Guid("a748f729-9333-43a9-88d0-63dd77a3cbc9")]
    [CoClass(typeof(ThePermissionConstantsClass))]
    public interface ThePermissionConstants
    {
        /// <summary>Access to the object.</summary>
        ulong Access { get; }

        /// <summary>Editing a document.</summary>
        ulong DocumentEdit { get; }

        /// <summary>Exporting (retrieving) a document.</summary>
        ulong DocumentExport { get; }

        /// <summary>Executing a query.</summary>
        ulong QueryExecute { get; }
    }

    /// <summary>
    /// The permission bits, one bit each.
    /// </summary>
    public class ThePermissionConstantsClass : ThePermissionConstants
    {
        /// <summary>Bit 0.</summary>
        public ulong Access
        {
            get { return 0x1UL; }
        }

        /// <summary>Bit 1.</summary>
        public ulong DocumentEdit
        {
            get { return 0x2UL; }
        }

        /// <summary>Bit 2.</summary>
        public ulong DocumentExport
        {
            get { return 0x4UL; }
        }

        /// <summary>Bit 3.</summary>
        public ulong QueryExecute
        {
            get { return 0x8UL; }
        }
    }

    /// <summary>
    /// The permissions asked for in a permission check or an object list.
    /// </summary>
    [ComImport]
    [Guid("ac14cbbe-45d0-46ea-bb81-ea74aa895142")]
    [CoClass(typeof(TheAccessMaskClass))]
    public interface TheAccessMask
    {
        /// <summary>The permission bits to build the mask from.</summary>
        ThePermissionConstants PermissionConstants { get; }

        /// <summary>Adds permission bits to the mask.</summary>
        void AddPermission(ulong nPermission);
    }

    /// <summary>
    /// An access mask kept on the client.
    /// </summary>
    public class TheAccessMaskClass : TheAccessMask
    {
        private readonly ThePermissionConstants m_constants = new ThePermissionConstantsClass();

        /// <summary>The permission bits asked for so far.</summary>
        internal ulong Mask { get; private set; }

        /// <summary>The permission bits to build the mask from.</summary>
        public ThePermissionConstants PermissionConstants
        {
            get { return m_constants; }
        }

        /// <summary>Adds permission bits to the mask.</summary>
        public void AddPermission(ulong nPermission)
        {
            this.Mask |= nPermission;
        }
    }

    /// <summary>
    /// The signed-in user.
    /// </summary>
    [ComImport]
    [Guid("722942a0-8eaa-45f6-95fd-1ba98b7dfb57")]
    [CoClass(typeof(TheUserClass))]
    public interface TheUser
    {
        /// <summary>User number.</summary>
        int UserID { get; }

        /// <summary>Login name.</summary>
        string UserName { get; }

        /// <summary>Display name.</summary>
        string DisplayName { get; }

        /// <summary>Domain name.</summary>
        string DomainName { get; }
    }

    /// <summary>
    /// A user object; only the server fills one.
    /// </summary>
    public class TheUserClass : TheUser
    {
        /// <summary>User number.</summary>
        public int UserID { get; internal set; }

        /// <summary>Login name.</summary>
        public string UserName { get; internal set; }

        /// <summary>Display name.</summary>
        public string DisplayName { get; internal set; }

        /// <summary>Domain name.</summary>
        public string DomainName { get; internal set; }
    }

    /// <summary>
    /// A key and its value (an index field and its value, a macro and its text).
    /// </summary>
    [ComImport]
    [Guid("afe8afa2-e4da-407f-b5f6-a32ee0e9eae1")]
    [CoClass(typeof(ThePairClass))]
    public interface ThePair
    {
        /// <summary>The key.</summary>
        string Key { get; }

        /// <summary>The value.</summary>
        object Value { get; }
    }

    /// <summary>
    /// A key and its value.
    /// </summary>
    public class ThePairClass : ThePair
    {
        /// <summary>The key.</summary>
        public string Key { get; internal set; }

        /// <summary>The value.</summary>
        public object Value { get; internal set; }
    }

    /// <summary>
    /// A tab of the index dialog.
    /// </summary>
    [ComImport]
    [Guid("b41bfe09-327f-43de-a269-f8654490f7fa")]
    [CoClass(typeof(TheTabInfoClass))]
    public interface TheTabInfo
    {
        /// <summary>Tab number.</summary>
        int TabNo { get; }

        /// <summary>Whether the tab shows.</summary>
        bool Visible { get; }
    }

    /// <summary>
    /// A tab; only the server fills one.
    /// </summary>
    public class TheTabInfoClass : TheTabInfo
    {
        /// <summary>Tab number.</summary>
        public int TabNo { get; internal set; }

        /// <summary>Whether the tab shows.</summary>
        public bool Visible { get; internal set; }
    }

    /// <summary>
    /// An index field of a category.
    /// </summary>
    [ComImport]
    [Guid("df2e23bc-f044-405e-8dcb-a1d4ee69e499")]
    [CoClass(typeof(TheCategoryFieldClass))]
    public interface TheCategoryField
    {
        /// <summary>Field number.</summary>
        int FieldNo { get; }

        /// <summary>Field type.</summary>
        TheCategoryFieldType FieldType { get; }

        /// <summary>Column name.</summary>
        string ColName { get; }

        /// <summary>Caption.</summary>
        string Caption { get; }

        /// <summary>Name of the field in the index data.</summary>
        string IndexDataFieldName { get; }

        /// <summary>Default value.</summary>
        string DefaultVal { get; }

        /// <summary>Column of the keyword table the field shows.</summary>
        string ForeignCol { get; }

        /// <summary>Regular expression a value must match.</summary>
        string RegularExpr { get; }

        /// <summary>Field number of the field this one belongs to.</summary>
        int BelongsTo { get; }

        /// <summary>Field number of the table this field belongs to.</summary>
        int BelongsToTable { get; }

        /// <summary>Field number of the parent field.</summary>
        int ParentFieldNo { get; }

        /// <summary>Keyword dictionary (type) number.</summary>
        int TypeNo { get; }

        /// <summary>Length.</summary>
        int Length { get; }

        /// <summary>Decimal places.</summary>
        int Scale { get; }

        /// <summary>Height on the dialog.</summary>
        int Height { get; }

        /// <summary>Tab the field shows on.</summary>
        int ShowInTabNo { get; }

        /// <summary>Position in tab order.</summary>
        int TabOrderPos { get; }

        /// <summary>Whether a value is required.</summary>
        bool Mandatory { get; }

        /// <summary>Whether the field shows.</summary>
        bool Visible { get; }

        /// <summary>Whether the field takes one keyword only.</summary>
        bool IsSingleKeyword { get; }

        /// <summary>The tabs (TheTabInfo) of a tab field.</summary>
        IEnumerable Tabs { get; }

        /// <summary>Whether a value matches RegularExpr.</summary>
        bool IsMatchForRegEx(string strValue);

        /// <summary>The default-value macros (ThePair) in the given language.</summary>
        IEnumerable GetValidDefaultMacros(int nLcid);
    }

    /// <summary>
    /// A category field; only a category loaded from the server holds any.
    /// </summary>
    public class TheCategoryFieldClass : TheCategoryField
    {
        /// <summary>Field number.</summary>
        public int FieldNo { get; internal set; }

        /// <summary>Field type.</summary>
        public TheCategoryFieldType FieldType { get; internal set; }

        /// <summary>Column name.</summary>
        public string ColName { get; internal set; }

        /// <summary>Caption.</summary>
        public string Caption { get; internal set; }

        /// <summary>Name of the field in the index data.</summary>
        public string IndexDataFieldName { get; internal set; }

        /// <summary>Default value.</summary>
        public string DefaultVal { get; internal set; }

        /// <summary>Column of the keyword table the field shows.</summary>
        public string ForeignCol { get; internal set; }

        /// <summary>Regular expression a value must match.</summary>
        public string RegularExpr { get; internal set; }

        /// <summary>Field number of the field this one belongs to.</summary>
        public int BelongsTo { get; internal set; }

        /// <summary>Field number of the table this field belongs to.</summary>
        public int BelongsToTable { get; internal set; }

        /// <summary>Field number of the parent field.</summary>
        public int ParentFieldNo { get; internal set; }

        /// <summary>Keyword dictionary (type) number.</summary>
        public int TypeNo { get; internal set; }

        /// <summary>Length.</summary>
        public int Length { get; internal set; }

        /// <summary>Decimal places.</summary>
        public int Scale { get; internal set; }

        /// <summary>Height on the dialog.</summary>
        public int Height { get; internal set; }

        /// <summary>Tab the field shows on.</summary>
        public int ShowInTabNo { get; internal set; }

        /// <summary>Position in tab order.</summary>
        public int TabOrderPos { get; internal set; }

        /// <summary>Whether a value is required.</summary>
        public bool Mandatory { get; internal set; }

        /// <summary>Whether the field shows.</summary>
        public bool Visible { get; internal set; }

        /// <summary>Whether the field takes one keyword only.</summary>
        public bool IsSingleKeyword { get; internal set; }

        /// <summary>The tabs of a tab field.</summary>
        public IEnumerable Tabs { get; internal set; }

        /// <summary>Whether a value matches RegularExpr; a field without one takes any value.</summary>
        public bool IsMatchForRegEx(string strValue)
        {
            return string.IsNullOrEmpty(this.RegularExpr)
                || System.Text.RegularExpressions.Regex.IsMatch(strValue ?? string.Empty, this.RegularExpr);
        }

        /// <summary>Fails: the macro texts come from the server, which cannot be reached.</summary>
        public IEnumerable GetValidDefaultMacros(int nLcid)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// A category (document type with its index fields).
    /// </summary>
    [ComImport]
    [Guid("2b687aff-1166-4962-ac9c-0e10541f4d1f")]
    [CoClass(typeof(TheCategoryClass))]
    public interface TheCategory
    {
        /// <summary>Name.</summary>
        string Name { get; }

        /// <summary>Description.</summary>
        string Description { get; }

        /// <summary>Folder the category is in.</summary>
        int FolderNo { get; }

        /// <summary>Case definition the category belongs to (0: none).</summary>
        int BelongsToCaseDefinition { get; }

        /// <summary>Whether a change of index data makes a new version.</summary>
        bool NewVersionOnIndexDataChange { get; }

        /// <summary>Check-in comment mode.</summary>
        TheCheckInCommentsMode CheckInCommentsMode { get; }

        /// <summary>Maximum length of a document title.</summary>
        int DocumentTitleLength { get; }

        /// <summary>Number of fields.</summary>
        int FieldCount { get; }

        /// <summary>Loads the category from the server.</summary>
        void Load(int nCategoryNo, TheServer pServer);

        /// <summary>Field by position.</summary>
        TheCategoryField GetFieldByIndex(int nIndex);

        /// <summary>Field by field number.</summary>
        TheCategoryField GetFieldByFieldNo(int nFieldNo);

        /// <summary>Field by column name.</summary>
        TheCategoryField GetFieldByColName(string strColName);
    }

    /// <summary>
    /// A category; loading it fails, so it holds no fields.
    /// </summary>
    public class TheCategoryClass : TheCategory
    {
        private readonly List<TheCategoryField> m_fields = new List<TheCategoryField>();

        /// <summary>Name.</summary>
        public string Name { get; internal set; }

        /// <summary>Description.</summary>
        public string Description { get; internal set; }

        /// <summary>Folder the category is in.</summary>
        public int FolderNo { get; internal set; }

        /// <summary>Case definition the category belongs to.</summary>
        public int BelongsToCaseDefinition { get; internal set; }

        /// <summary>Whether a change of index data makes a new version.</summary>
        public bool NewVersionOnIndexDataChange { get; internal set; }

        /// <summary>Check-in comment mode.</summary>
        public TheCheckInCommentsMode CheckInCommentsMode { get; internal set; }

        /// <summary>Maximum length of a document title.</summary>
        public int DocumentTitleLength { get; internal set; }

        /// <summary>Number of fields.</summary>
        public int FieldCount
        {
            get { return m_fields.Count; }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Load(int nCategoryNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Field by position.</summary>
        public TheCategoryField GetFieldByIndex(int nIndex)
        {
            return m_fields[nIndex];
        }

        /// <summary>Field by field number; null when the category has none of that number.</summary>
        public TheCategoryField GetFieldByFieldNo(int nFieldNo)
        {
            return m_fields.Find(f => f.FieldNo == nFieldNo);
        }

        /// <summary>Field by column name; null when the category has none of that name.</summary>
        public TheCategoryField GetFieldByColName(string strColName)
        {
            return m_fields.Find(f => string.Equals(f.ColName, strColName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// The field rights of the signed-in user in a category.
    /// </summary>
    [ComImport]
    [Guid("9e3c069e-f342-4102-83c4-fd8c2f384f5a")]
    [CoClass(typeof(TheCtgryFieldRightsClass))]
    public interface TheCtgryFieldRights
    {
        /// <summary>Loads the rights for a category from the server.</summary>
        void LoadFieldRightsForCtgry(int nCategoryNo, TheServer pServer);
    }

    /// <summary>
    /// Field rights; loading them fails.
    /// </summary>
    public class TheCtgryFieldRightsClass : TheCtgryFieldRights
    {
        /// <summary>Fails: the server cannot be reached.</summary>
        public void LoadFieldRightsForCtgry(int nCategoryNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// A case definition.
    /// </summary>
    [ComImport]
    [Guid("8728a0ab-b687-4d56-9af7-27c0680109f2")]
    [CoClass(typeof(TheCaseDefinitionClass))]
    public interface TheCaseDefinition
    {
        /// <summary>Name.</summary>
        string Name { get; }

        /// <summary>Folder the case definition is in.</summary>
        int FolderNo { get; }

        /// <summary>Loads the case definition from the server.</summary>
        void Load(int nCaseDefinitionNo, TheServer pServer);
    }

    /// <summary>
    /// A case definition; loading it fails.
    /// </summary>
    public class TheCaseDefinitionClass : TheCaseDefinition
    {
        /// <summary>Name.</summary>
        public string Name { get; internal set; }

        /// <summary>Folder the case definition is in.</summary>
        public int FolderNo { get; internal set; }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Load(int nCaseDefinitionNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// A folder.
    /// </summary>
    [ComImport]
    [Guid("26744ac4-cb95-43c9-aa6b-6fe277c9c242")]
    [CoClass(typeof(TheFolderClass))]
    public interface TheFolder
    {
        /// <summary>Name.</summary>
        string Name { get; }
    }

    /// <summary>
    /// A folder; only the server fills one.
    /// </summary>
    public class TheFolderClass : TheFolder
    {
        /// <summary>Name.</summary>
        public string Name { get; internal set; }
    }

    /// <summary>
    /// The folders of an object list.
    /// </summary>
    [ComImport]
    [Guid("0223b9ca-ed18-4fc4-b22c-cd24e8675235")]
    [CoClass(typeof(TheFolderListClass))]
    public interface TheFolderList
    {
        /// <summary>Folder by number; null when not in the list.</summary>
        TheFolder Find(int nFolderNo);

        /// <summary>Path of a folder in the list.</summary>
        string GetPath(TheFolder pFolder);
    }

    /// <summary>
    /// A folder list; only the server fills one, so a new one is empty.
    /// </summary>
    public class TheFolderListClass : TheFolderList
    {
        /// <summary>Null: the list holds no folder.</summary>
        public TheFolder Find(int nFolderNo)
        {
            return null;
        }

        /// <summary>The folder's own name: the list holds no parent folders.</summary>
        public string GetPath(TheFolder pFolder)
        {
            return (pFolder == null) ? string.Empty : pFolder.Name;
        }
    }

    /// <summary>
    /// An item (category, query, ...) of an object list.
    /// </summary>
    [ComImport]
    [Guid("e4d33fc8-ee75-476f-a634-a6504bad440f")]
    [CoClass(typeof(TheFolderItemClass))]
    public interface TheFolderItem
    {
        /// <summary>Object number.</summary>
        int ID { get; }

        /// <summary>Name.</summary>
        string Name { get; }

        /// <summary>Folder the item is in.</summary>
        int FolderNo { get; }

        /// <summary>Flags (TheFolderFlags).</summary>
        int Flags { get; }
    }

    /// <summary>
    /// An item; only the server fills one.
    /// </summary>
    public class TheFolderItemClass : TheFolderItem
    {
        /// <summary>Object number.</summary>
        public int ID { get; internal set; }

        /// <summary>Name.</summary>
        public string Name { get; internal set; }

        /// <summary>Folder the item is in.</summary>
        public int FolderNo { get; internal set; }

        /// <summary>Flags.</summary>
        public int Flags { get; internal set; }
    }

    /// <summary>
    /// The items (TheFolderItem) of an object list.
    /// </summary>
    [ComImport]
    [Guid("46fb0010-d1f5-4dad-a728-ccab21947d62")]
    [CoClass(typeof(TheFolderItemListClass))]
    public interface TheFolderItemList : IEnumerable
    {
    }

    /// <summary>
    /// An item list; only the server fills one, so a new one is empty.
    /// </summary>
    public class TheFolderItemListClass : TheFolderItemList
    {
        private readonly List<TheFolderItem> m_items = new List<TheFolderItem>();

        /// <summary>The items.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    /// <summary>
    /// A keyword of a keyword dictionary.
    /// </summary>
    [ComImport]
    [Guid("4e523df7-c4cf-4f3d-a683-4934b894d4b7")]
    [CoClass(typeof(TheKeywordClass))]
    public interface TheKeyword
    {
        /// <summary>The keyword.</summary>
        string Name { get; }

        /// <summary>Whether the keyword is no longer offered.</summary>
        bool Deactivated { get; }
    }

    /// <summary>
    /// A keyword; only the server fills one.
    /// </summary>
    public class TheKeywordClass : TheKeyword
    {
        /// <summary>The keyword.</summary>
        public string Name { get; internal set; }

        /// <summary>Whether the keyword is no longer offered.</summary>
        public bool Deactivated { get; internal set; }
    }

    /// <summary>
    /// A keyword dictionary; its members are ITheKeywordDictionary's.
    /// </summary>
    [ComImport]
    [Guid("852b5190-43da-40bf-bc2d-3aadf49678a2")]
    [CoClass(typeof(TheKeywordDictionaryClass))]
    public interface TheKeywordDictionary : ITheKeywordDictionary
    {
    }

    /// <summary>
    /// A keyword dictionary; loading it fails, so it holds no keyword.
    /// </summary>
    public class TheKeywordDictionaryClass : TheKeywordDictionary
    {
        private readonly List<TheKeyword> m_keywords = new List<TheKeyword>();

        /// <summary>Keyword by position.</summary>
        public TheKeyword this[int nIndex]
        {
            get { return m_keywords[nIndex]; }
            set { m_keywords[nIndex] = value; }
        }

        /// <summary>Number of keywords.</summary>
        public int Count
        {
            get { return m_keywords.Count; }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void LoadByTypeNo(int nTypeNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Keyword by number; null when not in the dictionary.</summary>
        public TheKeyword GetKeyword(int nID)
        {
            return null;
        }

        /// <summary>Keyword by text; null when not in the dictionary.</summary>
        public TheKeyword GetKeyword(string strKeyword)
        {
            return m_keywords.Find(k => k.Name == strKeyword);
        }

        /// <summary>The keywords.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_keywords.GetEnumerator();
        }
    }

    /// <summary>
    /// The index data (field values) of a document.
    /// </summary>
    [ComImport]
    [Guid("505e2c66-bc9b-4648-9558-648544d25e40")]
    [CoClass(typeof(TheIndexDataClass))]
    public interface TheIndexData : IEnumerable
    {
        /// <summary>Value of a field, by its index data field name.</summary>
        object this[string strFieldName] { get; set; }

        /// <summary>Number of the document the index data is of.</summary>
        int DocNo { get; }

        /// <summary>Number of the category the index data is of.</summary>
        int CtgryNo { get; }

        /// <summary>The category the index data is for.</summary>
        TheCategory Category { get; set; }

        /// <summary>Clears the given parts.</summary>
        void Clear(TheIndexDataPart nParts);

        /// <summary>Value of a table field.</summary>
        object GetTableValue(int nFieldNo);

        /// <summary>Sets the value of a table field.</summary>
        void SetTableValue(int nFieldNo, object value);

        /// <summary>The document title built from the index data.</summary>
        string GetTitle(int nMaxLength, bool bFlag);

        /// <summary>Loads a document's index data from the server.</summary>
        void Load(int nDocNo, int nCategoryNo, TheServer pServer);

        /// <summary>Sets the category from the server.</summary>
        void SetCategory(int nCategoryNo, TheServer pServer);

        /// <summary>Sets the category's default values (server side), with the file a new document is made of.</summary>
        void ResetToCategoryDefaults(TheServer pServer, string strFilePath = "");

        /// <summary>Fills fields that depend on others (server side).</summary>
        void FillDependentFields(TheServer pServer);

        /// <summary>Shows the server's index dialog; 1 when confirmed.</summary>
        int EditIxData(TheServer pServer, string strCaption, string strText);

        /// <summary>Sets a keyword field by field number (server side).</summary>
        void SetKeywordByFieldNo(int nFieldNo, string strKeyword, TheServer pServer);

        /// <summary>Saves the index data to the server.</summary>
        void SaveChanges(TheServer pServer, string strComment);
    }

    /// <summary>
    /// Index data kept on the client; everything that goes to or comes from the server fails.
    /// </summary>
    public class TheIndexDataClass : TheIndexData
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private readonly Dictionary<int, object> m_tableValues = new Dictionary<int, object>();

        /// <summary>Value of a field; null when not set.</summary>
        public object this[string strFieldName]
        {
            get
            {
                object value;
                return m_values.TryGetValue(strFieldName, out value) ? value : null;
            }
            set
            {
                m_values[strFieldName] = value;
            }
        }

        /// <summary>Number of the document the index data is of (0: not loaded).</summary>
        public int DocNo { get; internal set; }

        /// <summary>Number of the category the index data is of (0: not loaded).</summary>
        public int CtgryNo { get; internal set; }

        /// <summary>The category the index data is for.</summary>
        public TheCategory Category { get; set; }

        /// <summary>Clears the values set on the client.</summary>
        public void Clear(TheIndexDataPart nParts)
        {
            m_values.Clear();
            m_tableValues.Clear();
        }

        /// <summary>Value of a table field; null when not set.</summary>
        public object GetTableValue(int nFieldNo)
        {
            object value;
            return m_tableValues.TryGetValue(nFieldNo, out value) ? value : null;
        }

        /// <summary>Sets the value of a table field.</summary>
        public void SetTableValue(int nFieldNo, object value)
        {
            m_tableValues[nFieldNo] = value;
        }

        /// <summary>Fails: the title rules are the category's on the server, which cannot be reached.</summary>
        public string GetTitle(int nMaxLength, bool bFlag)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Load(int nDocNo, int nCategoryNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void SetCategory(int nCategoryNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void ResetToCategoryDefaults(TheServer pServer, string strFilePath = "")
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void FillDependentFields(TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int EditIxData(TheServer pServer, string strCaption, string strText)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void SetKeywordByFieldNo(int nFieldNo, string strKeyword, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void SaveChanges(TheServer pServer, string strComment)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>The values set on the client, as ThePair.</summary>
        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, object> entry in m_values)
            {
                yield return new ThePairClass { Key = entry.Key, Value = entry.Value };
            }
        }
    }

    /// <summary>
    /// A document of the server.
    /// </summary>
    [ComImport]
    [Guid("ecbbc0b5-34ba-41b0-9920-db7d73424762")]
    [CoClass(typeof(TheDocumentClass))]
    public interface TheDocument
    {
        /// <summary>The document's index data.</summary>
        TheIndexData IndexData { get; }

        /// <summary>Path of the document's local file (.thex), once retrieved or opened.</summary>
        string FilePath { get; }

        /// <summary>Number of files (streams) in the document.</summary>
        int StreamCount { get; }

        /// <summary>Starts a new document; errors come back in strError.</summary>
        void Create(ref string strError);

        /// <summary>Adds a file to a new document.</summary>
        void AddStream(string strFileName, string strStreamName, int nFlags);

        /// <summary>Stores the document on the server; returns its number.</summary>
        int Archive(TheServer pServer, int nDocNo, string strComment, bool bBrowserMode, bool bSearchConsole);

        /// <summary>Fetches a document version from the server; returns the local file.</summary>
        string Retrieve(int nDocNo, int nVersionNo, string strFolder, TheServer pServer, bool bBrowserMode = false, bool bSkipErrorCheck = false, bool bSearchConsole = false);

        /// <summary>Opens a local document file.</summary>
        void Open(string strFilePath, int nFlags);

        /// <summary>Extracts one file of the document into a folder; returns its path.</summary>
        string ExtractStream(int nStreamNo, string strFolder);

        /// <summary>The original file name of one file of the document.</summary>
        void GetStreamInfo(int nStreamNo, out string strFileName);

        /// <summary>One file of the document as a stream.</summary>
        object GetStream(int nStreamNo);

        /// <summary>Checks the document out; 0 when done, with the user and the last version.</summary>
        int CheckOut(TheServer pServer, int nFlags, out string strCheckedOutBy, out int nLastVersionNo);

        /// <summary>Undoes a check-out.</summary>
        void UndoCheckOut(TheServer pServer);

        /// <summary>Checks the document in.</summary>
        void CheckIn(TheServer pServer, string strComment);

        /// <summary>Asks for a check-in comment with the server's dialog; 1 when confirmed.</summary>
        int GetCheckInComment(int nCategoryNo, TheServer pServer, out string strComment);

        /// <summary>Closes the local document file.</summary>
        void Close();

        /// <summary>Releases the local document file.</summary>
        void Dispose();
    }

    /// <summary>
    /// A document; creating, opening and fetching need the Therefore client and server, which cannot be reached.
    /// </summary>
    public class TheDocumentClass : TheDocument
    {
        private readonly TheIndexData m_indexData = new TheIndexDataClass();

        /// <summary>The document's index data.</summary>
        public TheIndexData IndexData
        {
            get { return m_indexData; }
        }

        /// <summary>Null: no document file is ever retrieved or opened.</summary>
        public string FilePath
        {
            get { return null; }
        }

        /// <summary>0: no document file is ever retrieved or opened.</summary>
        public int StreamCount
        {
            get { return 0; }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Create(ref string strError)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void AddStream(string strFileName, string strStreamName, int nFlags)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int Archive(TheServer pServer, int nDocNo, string strComment, bool bBrowserMode, bool bSearchConsole)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public string Retrieve(int nDocNo, int nVersionNo, string strFolder, TheServer pServer, bool bBrowserMode = false, bool bSkipErrorCheck = false, bool bSearchConsole = false)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Open(string strFilePath, int nFlags)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public string ExtractStream(int nStreamNo, string strFolder)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void GetStreamInfo(int nStreamNo, out string strFileName)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public object GetStream(int nStreamNo)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int CheckOut(TheServer pServer, int nFlags, out string strCheckedOutBy, out int nLastVersionNo)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void UndoCheckOut(TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void CheckIn(TheServer pServer, string strComment)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int GetCheckInComment(int nCategoryNo, TheServer pServer, out string strComment)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>No document file is ever open, so there is nothing to close.</summary>
        public void Close()
        {
        }

        /// <summary>No document file is ever open, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The properties of a document version.
    /// </summary>
    [ComImport]
    [Guid("c209905f-b6ff-45f7-84ff-d028c81880b7")]
    [CoClass(typeof(TheDocumentPropertiesClass))]
    public interface TheDocumentProperties
    {
        /// <summary>Document number.</summary>
        int DocNo { get; }

        /// <summary>Version number.</summary>
        int VersionNo { get; }

        /// <summary>Size in bytes.</summary>
        long DocSize { get; }

        /// <summary>Number of files.</summary>
        int FileCount { get; }

        /// <summary>Extensions of the files, '|'-separated.</summary>
        string Extension { get; }

        /// <summary>Created by.</summary>
        string CreatedBy { get; }

        /// <summary>Created on (UTC).</summary>
        DateTime CreatedOn { get; }

        /// <summary>Modified by.</summary>
        string ModifiedBy { get; }

        /// <summary>Last modified (UTC).</summary>
        DateTime LastModified { get; }

        /// <summary>Checked out by.</summary>
        string CheckedOutBy { get; }

        /// <summary>Checked out on (UTC).</summary>
        DateTime CheckedOutOn { get; }

        /// <summary>Loads the properties of a document version from the server.</summary>
        void Load(int nDocNo, int nVersionNo, TheServer pServer);
    }

    /// <summary>
    /// Document properties; loading them fails.
    /// </summary>
    public class TheDocumentPropertiesClass : TheDocumentProperties
    {
        /// <summary>Document number.</summary>
        public int DocNo { get; internal set; }

        /// <summary>Version number.</summary>
        public int VersionNo { get; internal set; }

        /// <summary>Size in bytes.</summary>
        public long DocSize { get; internal set; }

        /// <summary>Number of files.</summary>
        public int FileCount { get; internal set; }

        /// <summary>Extensions of the files.</summary>
        public string Extension { get; internal set; }

        /// <summary>Created by.</summary>
        public string CreatedBy { get; internal set; }

        /// <summary>Created on.</summary>
        public DateTime CreatedOn { get; internal set; }

        /// <summary>Modified by.</summary>
        public string ModifiedBy { get; internal set; }

        /// <summary>Last modified.</summary>
        public DateTime LastModified { get; internal set; }

        /// <summary>Checked out by.</summary>
        public string CheckedOutBy { get; internal set; }

        /// <summary>Checked out on.</summary>
        public DateTime CheckedOutOn { get; internal set; }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Load(int nDocNo, int nVersionNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// One entry of a document's history.
    /// </summary>
    [ComImport]
    [Guid("0c06bdad-595c-40d0-bd35-ce83a3e46f15")]
    [CoClass(typeof(TheDocumentHistoryEntryClass))]
    public interface TheDocumentHistoryEntry
    {
        /// <summary>Version number.</summary>
        int VersionNo { get; }

        /// <summary>Check-in comment.</summary>
        string Comment { get; }

        /// <summary>User.</summary>
        string UserName { get; }

        /// <summary>Created on (UTC).</summary>
        DateTime CreatedOn { get; }
    }

    /// <summary>
    /// A history entry; only the server fills one.
    /// </summary>
    public class TheDocumentHistoryEntryClass : TheDocumentHistoryEntry
    {
        /// <summary>Version number.</summary>
        public int VersionNo { get; internal set; }

        /// <summary>Check-in comment.</summary>
        public string Comment { get; internal set; }

        /// <summary>User.</summary>
        public string UserName { get; internal set; }

        /// <summary>Created on.</summary>
        public DateTime CreatedOn { get; internal set; }
    }

    /// <summary>
    /// The history (TheDocumentHistoryEntry) of a document.
    /// </summary>
    [ComImport]
    [Guid("1da64a0d-b416-462e-9038-72b2d081c342")]
    [CoClass(typeof(TheDocumentHistoryClass))]
    public interface TheDocumentHistory : IEnumerable
    {
        /// <summary>Loads a document's history from the server.</summary>
        void Load(int nDocNo, TheServer pServer);
    }

    /// <summary>
    /// A document history; loading it fails, so it holds no entry.
    /// </summary>
    public class TheDocumentHistoryClass : TheDocumentHistory
    {
        private readonly List<TheDocumentHistoryEntry> m_entries = new List<TheDocumentHistoryEntry>();

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Load(int nDocNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>The entries.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }
    }

    /// <summary>
    /// An object in the recycle bin.
    /// </summary>
    [ComImport]
    [Guid("d6c5a8df-1e41-47f3-82d1-049debf99728")]
    [CoClass(typeof(TheDeletedObjectClass))]
    public interface TheDeletedObject
    {
        /// <summary>Object number.</summary>
        int ID { get; }

        /// <summary>Text shown for the object.</summary>
        string DisplayText { get; }

        /// <summary>Deleted on (UTC).</summary>
        DateTime DeletionDate { get; }

        /// <summary>The object's index data, from the server.</summary>
        TheIndexData GetIndexData(TheServer pServer, out bool bFlag);
    }

    /// <summary>
    /// A deleted object; only the server fills one.
    /// </summary>
    public class TheDeletedObjectClass : TheDeletedObject
    {
        /// <summary>Object number.</summary>
        public int ID { get; internal set; }

        /// <summary>Text shown for the object.</summary>
        public string DisplayText { get; internal set; }

        /// <summary>Deleted on.</summary>
        public DateTime DeletionDate { get; internal set; }

        /// <summary>Fails: the server cannot be reached.</summary>
        public TheIndexData GetIndexData(TheServer pServer, out bool bFlag)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// A list of deleted objects (TheDeletedObject).
    /// </summary>
    [ComImport]
    [Guid("d5bed6e9-daa9-4cb6-94d3-a58ac6106aed")]
    [CoClass(typeof(TheDeletedObjectListClass))]
    public interface TheDeletedObjectList : IEnumerable
    {
        /// <summary>Number of objects.</summary>
        int Count { get; }

        /// <summary>Adds an object.</summary>
        void Add(TheDeletedObject pObject);
    }

    /// <summary>
    /// A list of deleted objects kept on the client.
    /// </summary>
    public class TheDeletedObjectListClass : TheDeletedObjectList
    {
        private readonly List<TheDeletedObject> m_objects = new List<TheDeletedObject>();

        /// <summary>Number of objects.</summary>
        public int Count
        {
            get { return m_objects.Count; }
        }

        /// <summary>Adds an object.</summary>
        public void Add(TheDeletedObject pObject)
        {
            m_objects.Add(pObject);
        }

        /// <summary>The objects.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }
    }

    /// <summary>
    /// A query on the recycle bin.
    /// </summary>
    [ComImport]
    [Guid("281e2390-d040-4bc6-89be-dcb8c5087010")]
    [CoClass(typeof(TheRecycleBinQueryClass))]
    public interface TheRecycleBinQuery
    {
        /// <summary>Only objects deleted by this user.</summary>
        int DeletedByUserNo { get; set; }

        /// <summary>Only objects deleted on or after this time.</summary>
        DateTime DeletedOnFrom { get; set; }

        /// <summary>Only objects deleted on or before this time.</summary>
        DateTime DeletedOnTo { get; set; }

        /// <summary>Only objects of this type in this container.</summary>
        void SetTarget(TheObjectType nType, int nObjectNo);

        /// <summary>Runs the query on the server.</summary>
        TheDeletedObjectList Execute(TheServer pServer);
    }

    /// <summary>
    /// A recycle bin query kept on the client; running it fails.
    /// </summary>
    public class TheRecycleBinQueryClass : TheRecycleBinQuery
    {
        /// <summary>Only objects deleted by this user.</summary>
        public int DeletedByUserNo { get; set; }

        /// <summary>Only objects deleted on or after this time.</summary>
        public DateTime DeletedOnFrom { get; set; }

        /// <summary>Only objects deleted on or before this time.</summary>
        public DateTime DeletedOnTo { get; set; }

        /// <summary>Type of the objects asked for.</summary>
        internal TheObjectType TargetType { get; private set; }

        /// <summary>Container of the objects asked for.</summary>
        internal int TargetNo { get; private set; }

        /// <summary>Only objects of this type in this container.</summary>
        public void SetTarget(TheObjectType nType, int nObjectNo)
        {
            this.TargetType = nType;
            this.TargetNo = nObjectNo;
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public TheDeletedObjectList Execute(TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }
    }
}
