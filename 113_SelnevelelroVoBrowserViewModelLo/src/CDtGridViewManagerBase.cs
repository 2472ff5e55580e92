/*
 * Builds and saves the column layout of a file-list grid view. CreateGridView reads a column
 * definition XML from the neutral data folder and registers each of its items as property
 * reference info in the shared CDtPropertyReferenceManager, under a kind chosen from the runtime
 * subclass. It then builds a CDtColumnConfig from that registry, sorted ascending by file leaf
 * name. If a per-user XML exists and yields columns, its first Library node replaces that config
 * and the sort key: widths, visibility and order come from the user file, and alignment, control
 * and binding path come from the default file. GetGridView hands out the stored config, so
 * CreateGridView has to run first, and SaveViewInfo writes the current config back in the same
 * Library/Item shape the loader reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// gridview読み込みのカスタマイズクラスの基底クラス
    /// </summary>
    public class CDtGridViewManagerBase : IDtGridViewManager
    {
        /// <summary>
        /// 列構成のFormat(default.xmlファイルから取得したFormat)
        /// </summary>
        internal CDtColumnConfig m_defaultColumnConfigFormat;

        /// <summary>
        /// ソートキー
        /// </summary>
        internal string m_sortKey = CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;

        /// <summary>
        /// 既定の列情報格納XMLファイル名
        /// </summary>
        internal string m_defaultColumnXmlFileName;

        /// <summary>
        /// ユーザーの列情報格納XMLファイル名
        /// </summary>
        internal string m_userColumnXmlFileName;

        /// <summary>
        /// メモのアイコンのバインディングパス
        /// </summary>
        protected static readonly string BINDING_PATH_ICON_MEMO = "MemoIconSource";

        /// <summary>
        /// アノテーションのアイコンのバインディングパス
        /// </summary>
        protected static readonly string BINDING_PATH_ICON_ANNOTATION = "AnnotationIconSource";

        #region 表示コンポーネント情報の作成
        /// <summary>
        /// GridView情報を作成します。
        /// </summary>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        public virtual void CreateGridView(CDtLogicViewModel i_logicViewModel)
        {
            // The try/finally pairs the start log entry with an end entry, so the end is logged
            // even when building the columns throws.
            try
            {
                // The logged method name is prefixed with the runtime type name, so entries from a
                // subclass show that subclass rather than this base class.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateGridView"));
                // Fills m_defaultColumnConfigFormat and m_sortKey; until this has run, GetGridView
                // returns null.
                createColumnFormat(i_logicViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateGridView"));
            }
        }

        /// <summary>
        /// GridView情報を取得します。
        /// </summary>
        /// <param name="i_parentItem">親アイテム</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        public virtual CDtColumnConfig GetGridView(CDtTreeItemViewModel i_parentItem, CDtLogicViewModel i_logicViewModel)
        {
            // The arguments are not read here; every caller gets the same config instance,
            // whichever one createColumnFormat last stored, or null before it has run.
            return m_defaultColumnConfigFormat;
        }

        /// <summary>
        /// GridView情報を取得します。
        /// </summary>
        /// <param name="i_parentItem">親アイテム</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        /// <param name="i_gridViewType">GridViewの種類</param>
        public virtual CDtColumnConfig GetGridView(CDtTreeItemViewModel i_parentItem, CDtLogicViewModel i_logicViewModel, DtGridViewType i_gridViewType)
        {
            // The grid view type is dropped and the call goes through the virtual two-argument
            // overload, so a subclass that overrides only that overload still decides the result
            // here.
            return this.GetGridView(i_parentItem, i_logicViewModel);
        }

        /// <summary>
        /// GridView情報を保存します。
        /// </summary>
        public virtual void SaveViewInfo()
        {
            // Uses m_userColumnXmlFileName, the same name loadUserData reads, so a saved layout is
            // picked up by the next CreateGridView.
            this.SaveViewInfo(m_userColumnXmlFileName);
        }

        /// <summary>
        /// ソートキーを取得します。
        /// </summary>
        public string GetSortKey()
        {
            // m_sortKey starts as the file leaf name and may be replaced by the user file's
            // sortTargetColumn attribute, which can be empty.
            if (!String.IsNullOrEmpty(m_sortKey))
            {
                return m_sortKey;
            }

            // Null or empty sort keys fall back to the file leaf name, the same key the default
            // layout uses.
            return CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;
        }

        /// <summary>
        /// クラスの情報からXMLファイルを作成します
        /// </summary>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        protected virtual void createColumnFormat(CDtLogicViewModel i_logicViewModel)
        {
            // XMLデータを作成しリストに登録
            IXPathNavigable defaultColumnFileDocumentNode = loadDefaultData(m_defaultColumnXmlFileName) as XmlNode;
            // Must run before createDefaultColumnFormat, because the default path of
            // setColumnCollection builds columns only from the property reference infos registered
            // here. Passing None makes the kind be chosen from the runtime subclass.
            this.analyzePropertyReferenceInfo(defaultColumnFileDocumentNode, DtPropertyReferenceType.None);
            // Sets the baseline config, sorted ascending by file leaf name. It stays in effect
            // when there is no user file or when the user file yields no columns.
            this.createDefaultColumnFormat(defaultColumnFileDocumentNode, i_logicViewModel);

            // user.xmlファイルのXMLデータを作成しリストに登録
            IList<XmlNode> userColumnFileLibraryNodeList = this.loadUserData();
            // loadUserData returns an empty list, not null, when the file is missing or not taken,
            // so in practice the Count test is what skips the user layout.
            if ((userColumnFileLibraryNodeList != null) && (userColumnFileLibraryNodeList.Count > 0))
            {
                // The default root is passed along only to look up textAlignment, control and
                // bindingPath for each id; the list of columns itself comes from the user file.
                this.createUserColumnFormat(defaultColumnFileDocumentNode, userColumnFileLibraryNodeList, i_logicViewModel);
            }
        }

        /// <summary>
        /// 既定の列情報ファイルを読み込みます。
        /// </summary>
        /// <param name="i_xmlFileName">既定の列情報が格納されているXMLファイル名</param>
        protected static IXPathNavigable loadDefaultData(string i_xmlFileName)
        {
            // Default column files come from the shared neutral data folder, while user files in
            // loadUserData come from the per-user app data folder. In both cases the folder and
            // file name are joined by plain string concatenation.
            string xmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + i_xmlFileName;
            XmlDocument document = new XmlDocument();
            CDtXmlFileAccess cdtXmlFileAccess = new CDtXmlFileAccess();
            // LoadXmlFile fills the document through the ref parameter and its return value is not
            // checked here. A document left empty has a null DocumentElement, and null is then
            // returned.
            cdtXmlFileAccess.LoadXmlFile(ref document, xmlPath);
            // The root element, not the document, is returned, so callers walk the item
            // definitions as the direct ChildNodes of this node.
            IXPathNavigable defaultColumnFileDocumentNode = ((IXPathNavigable)document.DocumentElement as XmlElement);

            return defaultColumnFileDocumentNode;
        }

        /// <summary>
        /// ユーザー設定ファイルを読み込みます。
        /// </summary>
        protected IList<XmlNode> loadUserData()
        {
            return loadUserData(m_userColumnXmlFileName);
        }

        /// <summary>
        /// ユーザー設定ファイルを読み込みます。
        /// </summary>
        /// <param name="i_xmlFileName">ユーザー設定が格納されているXMLファイル名</param>
        protected static IList<XmlNode> loadUserData(string i_xmlFileName)
        {
            // The list starts empty so that every exit returns a list rather than null, which
            // createColumnFormat relies on for its Count check.
            IList<XmlNode> userColumnFileNodeList = new List<XmlNode>();
            string xmlPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.FILELISTVIEW_FOLDER_NAME + i_xmlFileName;

            // A missing file is the first-run case. Nothing is created here; SaveViewInfo creates
            // the file when the layout is saved.
            if (!File.Exists(xmlPath))
            {
                return userColumnFileNodeList;
            }

            // ファイルが存在する場合
            XmlDocument xmlDocument = new XmlDocument();
            CDtXmlFileAccess cdtXmlFileAccess = new CDtXmlFileAccess();
            // The loader that shows no message is used here, so a damaged user file does not
            // interrupt the user. The returned flag decides below whether any nodes are taken.
            bool result = cdtXmlFileAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, xmlPath);

            // Nodes are collected only when the loader returns false; a true return leaves the
            // list empty, just as a missing file does. SaveViewInfo tests LoadXmlFile the same way
            // before it rewrites the file.
            if (!result)
            {
                // 不正な値を書き込んでしまった場合はエラーを避ける
                XmlElement documentElement = xmlDocument.DocumentElement as XmlElement;
                // Every child of the root is taken, including non-element nodes such as comments.
                // createUserColumnFormat then uses only the first entry, and SaveViewInfo writes
                // exactly one Library element under the root.
                for (int index = 0; index < documentElement.ChildNodes.Count; index++)
                {
                    XmlNode libraryNode = documentElement.ChildNodes[index] as XmlNode;
                    userColumnFileNodeList.Add(libraryNode);
                }
            }

            // Holds either nothing or all root children of the user file, in document order.
            return userColumnFileNodeList;
        }

        /// <summary>
        /// 既定の列情報ファイルから列フォーマットを作成します。
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">default.xmlファイルのRootノード Node/Document</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        protected virtual void createDefaultColumnFormat(IXPathNavigable i_defaultColumnFileRootNode, CDtLogicViewModel i_logicViewModel)
        {
            // defalut.xml(iW user.xml)を列情報で初期化
            m_defaultColumnConfigFormat = this.createDefaultColumnFormat(i_defaultColumnFileRootNode, i_logicViewModel, CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME);

            //ソートキー
            m_sortKey = CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;
        }

        /// <summary>
        /// 既定の列情報ファイルから列フォーマットを作成します。
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">default.xmlファイルのRootノード Node/Document</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        /// <param name="i_sortTarget">ソート対象の列ID</param>
        protected virtual CDtColumnConfig createDefaultColumnFormat(IXPathNavigable i_defaultColumnFileRootNode, CDtLogicViewModel i_logicViewModel, string i_sortTarget)
        {
            // Baseline defaults: ascending sort and every flag set to true.
            return this.createDefaultColumnFormat(i_defaultColumnFileRootNode, i_logicViewModel, i_sortTarget, true, true, true, true);
        }

        /// <summary>
        /// 既定の列情報ファイルから列フォーマットを作成します。
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">default.xmlファイルのRootノード Node/Document</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        /// <param name="i_sortTarget">ソート対象の列ID</param>
        /// <param name="i_sortDirection">true : 昇順、false : 降順</param>
        /// <param name="i_AttachUnReadColumn">未読の列を付加するかどうか</param>
        /// <param name="i_attachAutoExecutionStatusColumn">自動処理状況の列を付加するかどうか</param>
        protected virtual CDtColumnConfig createDefaultColumnFormat(
            IXPathNavigable i_defaultColumnFileRootNode,
            CDtLogicViewModel i_logicViewModel,
            string i_sortTarget,
            bool i_sortDirection,
            bool i_AttachUnReadColumn,
            bool i_isSetCommandToStyle,
            bool i_attachAutoExecutionStatusColumn)
        {
            // ValidateArgument is reached only when the argument is null, and its return value
            // replaces the argument.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // The as-cast gives null for any IXPathNavigable that is not an XmlNode. The registry
            // path of setColumnCollection never dereferences this root.
            XmlNode defaultColumnFileRootNodeObject = i_defaultColumnFileRootNode as XmlNode;

            // defalut.xml(iW user.xml)から「List-View」を取得
            Collection<CDtColumnInfo> allColumns = new Collection<CDtColumnInfo>();
            // Passing null as the library node selects the branch of setColumnCollection that
            // builds columns from the registered property reference infos instead of from a user
            // file.
            this.setColumnCollection(
                allColumns,
                defaultColumnFileRootNodeObject,
                null,
                i_sortDirection,
                i_sortTarget,
                i_logicViewModel,
                i_AttachUnReadColumn,
                i_isSetCommandToStyle,
                i_attachAutoExecutionStatusColumn);

            // CDtColumnInfoをからCDtColumnConfigを作成
            CDtColumnConfig columnConfig = new CDtColumnConfig();
            // The collection may be empty, for example when no property reference info is
            // registered for the resolved kind.
            columnConfig.SetColumns(allColumns);

            // ソートキー
            columnConfig.SortKey = i_sortTarget;

            return columnConfig;
        }

        /// <summary>
        /// ユーザー設定ファイルから列フォーマットを作成します。
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">default.xmlファイルのRootノード Node/Document</param>
        /// <param name="i_userColumnFileLibraryNodeList">user.xmlファイルのLibraryノードリスト</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        protected virtual void createUserColumnFormat(IXPathNavigable i_defaultColumnFileRootNode, IList<XmlNode> i_userColumnFileLibraryNodeList, CDtLogicViewModel i_logicViewModel)
        {
            if (i_userColumnFileLibraryNodeList == null)
            {
                // As above, the validator is only consulted for null, and its result replaces the
                // argument.
                i_userColumnFileLibraryNodeList = CDtBrowserUtility.ValidateArgument<IList<XmlNode>>(i_userColumnFileLibraryNodeList, "i_userColumnFileLibraryNodeList");
            }

            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // Unlike the default path, the user path of setColumnCollection walks this root's
            // children to look up display settings, so it needs a non-null XmlNode here.
            XmlNode defaultColumnFileRootNodeObject = i_defaultColumnFileRootNode as XmlNode;

            // ユーザー設定ファイルの未読列情報、ソート情報のチェック
            if (i_userColumnFileLibraryNodeList.Count == 0)
            {
                // プロパティお気に入りフォルダ初回作成時
                return;
            }

            // Only the first entry is used. It must carry both sortTargetColumn and isAscSort,
            // because GetNamedItem returns null for a missing attribute and .Value is read
            // directly.
            XmlAttributeCollection defaultAttribute = i_userColumnFileLibraryNodeList[0].Attributes;
            string sortTargetPropertyId = defaultAttribute.GetNamedItem("sortTargetColumn").Value;
            // Convert.ToBoolean with the invariant culture accepts True or False in any letter
            // case. SaveViewInfo writes bool.ToString output such as True, which reads back the
            // same.
            bool ascSort = Convert.ToBoolean(defaultAttribute.GetNamedItem("isAscSort").Value, CultureInfo.InvariantCulture);

            // 表示列の情報をGetするLogicを実装
            Collection<CDtColumnInfo> allColumns = new Collection<CDtColumnInfo>();
            // The user layout is built with all three flags set to true, regardless of how the
            // default layout was built.
            this.setColumnCollection(allColumns, defaultColumnFileRootNodeObject, i_userColumnFileLibraryNodeList[0], ascSort, sortTargetPropertyId, i_logicViewModel, true, true, true);

            // An empty result leaves both the default config and m_sortKey untouched. A Library
            // element with no usable Item children therefore falls back to the default layout.
            if (allColumns.Count == 0)
            {
                // プロパティお気に入りフォルダで列未登録時
                return;
            }

            // CDtColumnInfoをからCDtColumnConfigを作成
            CDtColumnConfig columnConfig = new CDtColumnConfig();
            columnConfig.SetColumns(allColumns);
            // Both the config's SortKey and m_sortKey take the user's id unchanged, even when no
            // column matched it.
            columnConfig.SortKey = sortTargetPropertyId;

            // ソートキー
            m_sortKey = sortTargetPropertyId;

            // FormatフィールドへのCDtColumnConfig格納
            m_defaultColumnConfigFormat = columnConfig;
        }

        /// <summary>
        /// CDtColumnInfoをからCDtColumnConfigを作成
        /// </summary>
        /// <param name="io_allColumnCollection">全列情報</param>
        /// <param name="i_defaultColumnRootNode">default.xmlファイルから取得したRootノード</param>
        /// <param name="i_libraryNode">user.xmlファイルから取得したLibraryノード</param>
        /// <param name="i_isAscSort">ソート条件</param>
        /// <param name="i_sortTargetColumnId">ソート対象の列ID</param>
        /// <param name="i_logicViewModel">ジャンルごとのロジック処理を管理するクラス</param>
        /// <param name="i_attachUnReadColumn">未読の列を付加するかどうか</param>
        /// <param name="i_attachAutoExecutionStatusColumn">自動処理状況の列を付加するかどうか</param>
        protected virtual void setColumnCollection(
            Collection<CDtColumnInfo> io_allColumnCollection, IXPathNavigable i_defaultColumnRootNode, IXPathNavigable i_libraryNode, bool i_isAscSort, string i_sortTargetColumnId,
            CDtLogicViewModel i_logicViewModel, bool i_attachUnReadColumn, bool i_isSetCommandToStyle, bool i_attachAutoExecutionStatusColumn)
        {
            if (io_allColumnCollection == null)
            {
                io_allColumnCollection = CDtBrowserUtility.ValidateArgument<Collection<CDtColumnInfo>>(io_allColumnCollection, "io_allColumnCollection");
            }

            // These locals are shared across iterations, but both branches assign every one of
            // them for each column before use, so no value carries over from the previous column.
            string id = string.Empty;
            double width = 0.0d;
            string propertyType = string.Empty;
            string textAlignment = string.Empty;
            string control = string.Empty;
            string bindingPath = string.Empty;
            bool isVisible = false;

            XmlNode defaultColumnRootNodeObject = i_defaultColumnRootNode as XmlNode;
            XmlNode libraryNodeObject = i_libraryNode as XmlNode;
            // A null library node means there is no user layout, so columns come from the
            // CDtPropertyReferenceManager registry that analyzePropertyReferenceInfo filled.
            // Otherwise columns come from the Item children of the user Library node.
            if (i_libraryNode == null)
            {
                // 作成ごとのプロパティ参照情報から列カラムを作成する
                DtPropertyReferenceType type = DtPropertyReferenceType.None;
                // The kind is chosen from the runtime type by the same chain as in
                // analyzePropertyReferenceInfo, so the lookup reads the registry entry that was
                // filled. The first matching test wins, and any other subclass falls through to
                // Library.
                if (this is CDtCheckoutFolderGridViewManager)
                {
                    type = DtPropertyReferenceType.CheckoutFolder;
                }
                else if (this is CDtRecycleBinGridViewManager)
                {
                    type = DtPropertyReferenceType.RecycleBin;
                }
                else if (this is CDtWorkingFolderGridViewManager)
                {
                    type = DtPropertyReferenceType.WorkingFolder;
                }
                else if (this is CDtSiteGridViewManager)
                {
                    type = DtPropertyReferenceType.Site;
                }
                else if (this is CDtCategoryRecycleBinGridViewManager)
                {
                    type = DtPropertyReferenceType.CategoryRecycleBin;
                }
                else
                {
                    type = DtPropertyReferenceType.Library;
                }

                // The registry is a process-wide singleton, so entries registered by earlier calls
                // for the same kind are visible here too.
                Dictionary<string, CDtPropertyReferenceInfo> propertyReferenceInfos = CDtPropertyReferenceManager.Instance.GetPropertyReferenceInfo(type);
                if (propertyReferenceInfos == null)
                {
                    // A null dictionary ends the method with the collection unchanged, and
                    // createDefaultColumnFormat then produces a config with no columns.
                    return;
                }

                // One column per registered info, in the order the dictionary's Values enumerates
                // them.
                foreach (CDtPropertyReferenceInfo info in propertyReferenceInfos.Values)
                {
                    id = info.PropertyId;
                    width = info.Width;
                    propertyType = info.PropertyType;
                    textAlignment = info.TextAlignment;
                    control = info.Control;
                    bindingPath = info.BindingPath;
                    isVisible = info.IsVisible;

                    CDtColumnInfo columnInfo = new CDtColumnInfo();
                    // Sort ids match case-insensitively. Example: with the file leaf name as
                    // target and direction false, that column gets IsCurrentSort true and
                    // IsAscSort false, while every other column is set to ascending and not
                    // current.
                    if (id.Equals(i_sortTargetColumnId, StringComparison.OrdinalIgnoreCase))
                    {
                        columnInfo.IsAscSort = i_isAscSort;
                        columnInfo.IsCurrentSort = true;
                    }
                    else
                    {
                        columnInfo.IsAscSort = true;
                        columnInfo.IsCurrentSort = false;
                    }

                    // ヘッダーの表示名を設定
                    string displayName = this.getColumnName(id);
                    // getColumnName returns an empty string for ids it does not know, so those
                    // columns keep whatever Header a new CDtColumnInfo starts with.
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        columnInfo.Header = displayName;
                    }

                    // The binding path comes straight from the registered info, where it is empty
                    // unless the default file gave one.
                    columnInfo.BindingPath = bindingPath;
                    // 各カラムのスタイル
                    setControlEachCell(columnInfo, control, textAlignment, false);
                    // HeaderとWidth情報の格納
                    setHeaderStyleEachColumn(columnInfo, id, width, propertyType, isVisible);
                    // ヘッダーのアイコンを設定
                    setIconName(columnInfo);

                    // DataType is derived from the id alone, not from the type or control values;
                    // see getColumnDataType.
                    columnInfo.DataType = getColumnDataType(id);
                    io_allColumnCollection.Add(columnInfo);
                }
            }
            else
            {
                // 表示項目カラムを順番に取得しフィールドに格納
                for (int columnIndex = 0; columnIndex < libraryNodeObject.ChildNodes.Count; columnIndex++)
                {
                    // Non-element children such as comments become null through the as-cast and
                    // are skipped.
                    XmlElement columnNode = libraryNodeObject.ChildNodes[columnIndex] as XmlElement;
                    if (columnNode == null)
                    {
                        continue;
                    }

                    XmlAttributeCollection typeAttribute = columnNode.Attributes;
                    XmlNode userColumnId = typeAttribute.GetNamedItem("id");
                    XmlNode userColumnWidth = typeAttribute.GetNamedItem("width");
                    XmlNode userColumnPropertyType = typeAttribute.GetNamedItem("type");
                    XmlNode userColumnIsVisible = typeAttribute.GetNamedItem("isVisible");

                    // idがNullまたはEmptyの時は表示列に含めない
                    if (userColumnId == null || String.IsNullOrEmpty(userColumnId.Value))
                    {
                        // Columns without an id are dropped rather than given a default.
                        continue;
                    }

                    // 項目名(ユーザー設定ファイル情報)
                    id = userColumnId.Value;

                    // 項目幅(ユーザー設定ファイル情報)
                    if (userColumnWidth == null || String.IsNullOrEmpty(userColumnWidth.Value))
                    {
                        // Example: width="" or no width attribute gives 100, and width="120.5"
                        // gives 120.5.
                        width = 100d; // 指定が無い場合のデフォルト
                    }
                    else
                    {
                        // Parsed with the invariant culture, matching how setItemElementAttributes
                        // writes widths. The text NaN parses to NaN and is replaced below; any
                        // other text that is not a number makes double.Parse throw.
                        width = double.Parse(userColumnWidth.Value, CultureInfo.InvariantCulture);
                        if (double.IsNaN(width))
                        {
                            width = 100d; // 幅が異常な場合のデフォルト
                        }
                    }

                    // 項目Type(ユーザー設定ファイル情報) ※必須であるべき
                    if (userColumnPropertyType == null || String.IsNullOrEmpty(userColumnPropertyType.Value))
                    {
                        // A column with no type is skipped entirely, even if its id is valid.
                        // setItemElementAttributes always writes a type, either Basic or Extend.
                        continue;
                    }
                    propertyType = userColumnPropertyType.Value;

                    // 項目の表示位置(default.xmlファイル情報)
                    textAlignment = "Left";
                    // 項目の表示形式(default.xmlファイル情報)
                    control = "Text";
                    // データソースのパス(default.xmlファイル情報)
                    bindingPath = string.Empty;
                    // 項目が表示中か、非表示か(ユーザー設定ファイル情報)
                    isVisible = false;
                    // A missing or empty attribute leaves the column hidden.
                    if (userColumnIsVisible != null && !String.IsNullOrEmpty(userColumnIsVisible.Value))
                    {
                        // Boolean.Parse accepts True or False in any letter case and throws on any
                        // other text.
                        isVisible = Boolean.Parse(userColumnIsVisible.Value);
                    }

                    // DefaultのREGIONの子itemを表示項目でループ
                    for (int i = 0; i < defaultColumnRootNodeObject.ChildNodes.Count; i++)
                    {
                        // REGIONの子itemを取得
                        XmlNode itemNode = defaultColumnRootNodeObject.ChildNodes[i];
                        // Index access within Count does not yield null, so this check does not
                        // skip anything in practice.
                        if (itemNode == null)
                        {
                            continue;
                        }

                        // item属性を取得
                        XmlAttributeCollection itemAttribute = itemNode.Attributes;
                        // Non-element children such as text or comments have null Attributes and
                        // are skipped here.
                        if (itemAttribute == null)
                        {
                            continue;
                        }

                        XmlNode defaultColumnId = itemAttribute.GetNamedItem("id");
                        // This id comparison is ordinal and case-sensitive, unlike the sort-target
                        // match below. The first default item with the same id supplies the
                        // display settings and the loop stops; if none matches, the Left, Text and
                        // empty defaults set above stay.
                        if ((defaultColumnId != null) && id.Equals(defaultColumnId.Value))
                        {
                            XmlNode defaultColumnTextAlignment = itemAttribute.GetNamedItem("textAlignment");
                            XmlNode defaultColumnControl = itemAttribute.GetNamedItem("control");
                            XmlNode defaultColumnBindingPath = itemAttribute.GetNamedItem("bindingPath");

                            // Each attribute overrides its default only when it is present. A
                            // present but empty value is taken as is, so control="" ends up in the
                            // text-style branch of setControlEachCell.
                            if (defaultColumnTextAlignment != null)
                            {
                                textAlignment = defaultColumnTextAlignment.Value;
                            }

                            if (defaultColumnControl != null)
                            {
                                control = defaultColumnControl.Value;
                            }

                            if (defaultColumnBindingPath != null)
                            {
                                bindingPath = defaultColumnBindingPath.Value;
                            }

                            break;
                        }
                    }

                    CDtColumnInfo columnInfo = new CDtColumnInfo();
                    // Same sort marking as in the registry branch: a case-insensitive match on the
                    // id sets this column as the current sort with the user's direction.
                    if (id.Equals(i_sortTargetColumnId, StringComparison.OrdinalIgnoreCase))
                    {
                        columnInfo.IsAscSort = i_isAscSort;
                        columnInfo.IsCurrentSort = true;
                    }
                    else
                    {
                        columnInfo.IsAscSort = true;
                        columnInfo.IsCurrentSort = false;
                    }

                    // ヘッダーの表示名を設定
                    string displayName = this.getColumnName(id);
                    if (!String.IsNullOrEmpty(displayName))
                    {
                        columnInfo.Header = displayName;
                    }

                    // The binding path comes from the matching default item, or stays empty when
                    // no default item has this id.
                    columnInfo.BindingPath = bindingPath;
                    // 各カラムのスタイル
                    setControlEachCell(columnInfo, control, textAlignment, false);
                    // HeaderとWidth情報の格納
                    setHeaderStyleEachColumn(columnInfo, id, width, propertyType, isVisible);
                    // ヘッダーのアイコンを設定
                    setIconName(columnInfo);

                    columnInfo.DataType = getColumnDataType(id);
                    // Columns are appended in the order of the Item elements in the user file,
                    // which is also the order setXmlElement writes them back.
                    io_allColumnCollection.Add(columnInfo);
                }
            }
        }
        #endregion

        #region カラムフォーマット情報CDtColumnInfoを設定する部分を集約
        /// <summary>
        /// Header情報とWidth情報を設定します。
        /// </summary>
        /// <param name="io_columnInfo">カラムフォーマット情報格納用クラス</param>
        /// <param name="i_id">項目名（ColumnName）</param>
        /// <param name="i_width">項目幅</param>
        /// <param name="i_propertyType">項目Type</param>
        protected static void setHeaderStyleEachColumn(CDtColumnInfo io_columnInfo, string i_id, double i_width, string i_propertyType, bool i_isVisible)
        {
            if (io_columnInfo == null)
            {
                io_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(io_columnInfo, "io_columnInfo");
            }

            // Sets ID, which setIconName reads afterwards. IsSetCommand is set to true for every
            // column.
            io_columnInfo.ID = i_id;
            io_columnInfo.Width = i_width;
            io_columnInfo.IsVisible = i_isVisible;
            io_columnInfo.IsSetCommand = true;

            // Only the type value extend, in any letter case, marks the column as extended; Basic
            // and every other value clear the flag. setItemElementAttributes writes Extend back
            // only for cabinet folders.
            if ("extend".Equals(i_propertyType, StringComparison.OrdinalIgnoreCase))
            {
                io_columnInfo.IsExtend = true;
            }
            else
            {
                io_columnInfo.IsExtend = false;
            }
        }

        /// <summary>
        /// 各カラムのスタイルを設定します。
        /// </summary>
        /// <param name="io_columnInfo">カラムフォーマット情報格納用クラス</param>
        /// <param name="i_controlType">controlType</param>
        /// <param name="i_textAlignment">textAlignment</param>
        /// <param name="i_isCabinet">キャビネットフォルダかどうか</param>
        protected static void setControlEachCell(CDtColumnInfo io_columnInfo, string i_controlType, string i_textAlignment, bool i_isCabinet)
        {
            if (io_columnInfo == null)
            {
                io_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(io_columnInfo, "io_columnInfo");
            }

            // The alignment string must not be null because its Equals method is called in the
            // text-style branch.
            if (i_textAlignment == null)
            {
                i_textAlignment = CDtBrowserUtility.ValidateArgument<string>(i_textAlignment, "i_textAlignment");
            }

            // Default
            if (DtColumnStyle.Icon.ToString().Equals(i_controlType, StringComparison.OrdinalIgnoreCase))
            {
                // Control names are compared with the DtColumnStyle member names
                // case-insensitively, so control="icon" and control="Icon" both give an icon
                // column. Text alignment is applied only in the last, text-style branch.
                io_columnInfo.ColumnType = DtColumnStyle.Icon;
            }
            // File
            else if (DtColumnStyle.IconAndEditBox.ToString().Equals(i_controlType, StringComparison.OrdinalIgnoreCase))
            {
                // IsMonitor is only ever set to true, and only for cabinet folders; both calls in
                // this class pass false.
                if (i_isCabinet)
                {
                    io_columnInfo.IsMonitor = true;
                }

                io_columnInfo.ColumnType = DtColumnStyle.IconAndEditBox;
            }
            // File Format
            else if (DtColumnStyle.IconAndText.ToString().Equals(i_controlType, StringComparison.OrdinalIgnoreCase))
            {
                // For icon-and-text columns, only the fax status and file leaf name ids can be
                // monitored, and only in cabinet folders; ColumnType is set either way.
                if (io_columnInfo.ID.Equals(CDtItemBasicDefine.FAX_PROPERTY_STATUS))
                {
                    if (i_isCabinet)
                    {
                        io_columnInfo.IsMonitor = true;
                    }
                }
                else if (io_columnInfo.ID.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME))
                {
                    if (i_isCabinet)
                    {
                        io_columnInfo.IsMonitor = true;
                    }
                }

                io_columnInfo.ColumnType = DtColumnStyle.IconAndText;
            }
            // Normal
            else
            {
                // Every control value that is not one of the three icon styles lands here,
                // including Text and empty. Alignment strings are matched exactly and
                // case-sensitively, so right or any unknown value gives Left.
                if (i_textAlignment.Equals("Right"))
                {
                    io_columnInfo.TextAlignment = TextAlignment.Right;
                }
                else if (i_textAlignment.Equals("Center"))
                {
                    io_columnInfo.TextAlignment = TextAlignment.Center;
                }
                else
                {
                    io_columnInfo.TextAlignment = TextAlignment.Left;
                }

                io_columnInfo.ColumnType = DtColumnStyle.TextStyle;
            }
        }

        /// <summary>
        /// ヘッダーのアイコンを設定します。
        /// </summary>
        /// <param name="io_columnInfo">カラム情報を格納するクラスのインスタンス</param>
        protected static void setIconName(CDtColumnInfo io_columnInfo)
        {
            if (io_columnInfo == null)
            {
                // A null column is ignored here rather than passed to the validator.
                return;
            }

            // Must run after setControlEachCell and setHeaderStyleEachColumn, because it reads
            // both ColumnType and ID. Only icon columns with one of the three ids below get a
            // header icon; all others keep whatever HeaderIconName they had.
            if (DtColumnStyle.Icon.Equals(io_columnInfo.ColumnType)
                && (!String.IsNullOrEmpty(io_columnInfo.ID)))
            {
                if (CDtItemBasicDefine.ITEM_PROPERTY_ISCHECKOUT.Equals(io_columnInfo.ID))
                {
                    io_columnInfo.HeaderIconName = "ico_column_checkout.png";
                    return;
                }
                else if (DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASMEMO.Equals(io_columnInfo.ID))
                {
                    io_columnInfo.HeaderIconName = "ico_column_memo.png";
                    return;
                }
                else if (DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASANNOTATION.Equals(io_columnInfo.ID))
                {
                    io_columnInfo.HeaderIconName = "ico_column_annotation.png";
                    return;
                }
            }
        }
        #endregion

        #region ユーザー設定ファイル(user.xml)への書き込み
        /// <summary>
        /// 項目に属性を付加します。
        /// </summary>
        /// <param name="i_columnInfo">カラムフォーマット情報格納用クラス</param>
        /// <param name="io_itemElement">itemのXMLエレメント</param>
        /// <param name="i_isCabinet">キャビネットフォルダかどうか</param>
        protected static void setItemElementAttributes(CDtColumnInfo i_columnInfo, IXPathNavigable io_itemElement, bool i_isCabinet)
        {
            if (i_columnInfo == null)
            {
                i_columnInfo = CDtBrowserUtility.ValidateArgument<CDtColumnInfo>(i_columnInfo, "i_columnInfo");
            }

            XmlElement itemElementObject = io_itemElement as XmlElement;
            // Writes the four attributes that setColumnCollection reads back from a user Item: id,
            // width, type and isVisible.
            itemElementObject.SetAttribute("id", i_columnInfo.ID);
            // NaN widths are saved as 100, the same fallback the reader uses. Other widths use the
            // invariant culture, so a value like 120.5 keeps its dot and parses back on any
            // locale.
            if (Double.IsNaN(i_columnInfo.Width))
            {
                itemElementObject.SetAttribute("width", "100");
            }
            else
            {
                itemElementObject.SetAttribute("width", i_columnInfo.Width.ToString(CultureInfo.InvariantCulture));
            }

            string propertyType;
            // Extend is written only when the column is extended and the folder is a cabinet.
            // setXmlElement passes false, so this class always writes Basic, which reads back with
            // IsExtend false.
            if (i_columnInfo.IsExtend && i_isCabinet)
            {
                propertyType = "Extend";
            }
            else
            {
                propertyType = "Basic";
            }

            itemElementObject.SetAttribute("type", propertyType);

            // bool.ToString gives True or False, both of which Boolean.Parse in the reader
            // accepts.
            string isVisiblePropertyValue = i_columnInfo.IsVisible.ToString();
            itemElementObject.SetAttribute("isVisible", isVisiblePropertyValue);
            io_itemElement = itemElementObject;
        }

        /// <summary>
        /// 属性Format情報(XmlDocument)にCDtColumnInfo情報を設定します。
        /// </summary>
        /// <param name="i_listViewColumnDocument">CDtColumnInfo情報を格納するXmlDocumentクラスのインスタンス</param>
        /// <param name="i_listViewColumnDocumentNode">List-View設定ファイルのノード</param>
        protected virtual void setXmlElement(IXPathNavigable i_listViewColumnDocument, IXPathNavigable i_listViewColumnDocumentNode)
        {
            // The document serves as the element factory, and the new Library element is attached
            // under the given node, which SaveViewInfo has just emptied.
            XmlDocument listViewColumnDocumentObject = i_listViewColumnDocument as XmlDocument;
            XmlNode listViewColumnDocumentNodeObject = i_listViewColumnDocumentNode as XmlNode;

            XmlElement rootLibraryNode = null;
            string currentFolderPath = string.Empty;

            // <Library>エレメントの作成
            rootLibraryNode = listViewColumnDocumentObject.CreateElement("Library");
            // libraryPath is always written empty here, and no code in this class reads it back.
            rootLibraryNode.SetAttribute("libraryPath", currentFolderPath);

            // 現在のソートフィールド取得
            string sortTargetColumn = string.Empty;
            // Defaults for when there is no config: an empty sort column and True.
            string ascSort = Boolean.TrueString;
            if (m_defaultColumnConfigFormat != null)
            {
                sortTargetColumn = m_defaultColumnConfigFormat.SortKey;
                // An IsAscend without a value is also saved as True, so the reader restores an
                // ascending sort.
                ascSort = m_defaultColumnConfigFormat.IsAscend.HasValue ? m_defaultColumnConfigFormat.IsAscend.Value.ToString() : Boolean.TrueString;
            }

            // 属性の追加
            rootLibraryNode.SetAttribute("sortTargetColumn", sortTargetColumn);
            rootLibraryNode.SetAttribute("isAscSort", ascSort);
            // The Library element is appended before the null check below. Even without a config,
            // the file therefore gets a Library with sort attributes and no Item children, which
            // on reload gives zero columns and keeps the default layout.
            listViewColumnDocumentNodeObject.AppendChild(rootLibraryNode);

            if (m_defaultColumnConfigFormat == null)
            {
                return;
            }

            // List-Viewの項目
            foreach (CDtColumnInfo columnInfo in m_defaultColumnConfigFormat.AllColumns)
            {
                // One Item per column, in AllColumns order, which the reader restores in the same
                // order.
                XmlElement itemElement = listViewColumnDocumentObject.CreateElement("Item");
                setItemElementAttributes(columnInfo, itemElement, false);
                rootLibraryNode.AppendChild(itemElement);
            }
        }
        #endregion

        #region プロパティ参照情報 
        /// <summary>
        /// プロパティ参照情報を分析して、プロパティの参照情報を構築します。
        /// </summary>
        /// <param name="i_defaultColumnRootNode">プロパティ参照情報</param>
        /// <param name="i_type">参照種別</param>
        protected virtual void analyzePropertyReferenceInfo(IXPathNavigable i_defaultColumnRootNode, DtPropertyReferenceType i_type)
        {
            // プロパティ参照情報で参照種別が指定されていない場合はクラスから判定する
            DtPropertyReferenceType type = DtPropertyReferenceType.None;
            // Only None triggers the runtime-type lookup. createColumnFormat passes None, while a
            // caller that passes a specific kind registers under that kind.
            if (i_type.Equals(DtPropertyReferenceType.None))
            {
                if (this is CDtCheckoutFolderGridViewManager)
                {
                    type = DtPropertyReferenceType.CheckoutFolder;
                }
                else if (this is CDtRecycleBinGridViewManager)
                {
                    type = DtPropertyReferenceType.RecycleBin;
                }
                else if (this is CDtWorkingFolderGridViewManager)
                {
                    type = DtPropertyReferenceType.WorkingFolder;
                }
                else if (this is CDtSiteGridViewManager)
                {
                    type = DtPropertyReferenceType.Site;
                }
                else if (this is CDtCategoryRecycleBinGridViewManager)
                {
                    type = DtPropertyReferenceType.CategoryRecycleBin;
                }
                else
                {
                    type = DtPropertyReferenceType.Library;
                }
            }
            else
            {
                type = i_type;
            }

            XmlNode defaultColumnRootNode = i_defaultColumnRootNode as XmlNode;
            // A null root, for example from a default file that did not load, registers nothing
            // for this call.
            if (defaultColumnRootNode != null)
            {
                // プロパティ情報
                string id = string.Empty;
                double width = 0.0d;
                string propertyType = string.Empty;
                string textAlignment = string.Empty;
                string control = string.Empty;
                string bindingPath = string.Empty;
                bool isVisible = false;

                // 表示項目カラムを順番に取得しフィールドに格納
                for (int i = 0; i < defaultColumnRootNode.ChildNodes.Count; i++)
                {
                    // REGIONの子itemを取得
                    XmlElement itemNode = defaultColumnRootNode.ChildNodes[i] as XmlElement;
                    // Non-element children such as comments are skipped.
                    if (itemNode == null)
                    {
                        continue;
                    }

                    // item属性を取得
                    XmlAttributeCollection attribute = itemNode.Attributes;
                    XmlNode defaultColumnId = attribute.GetNamedItem("id");
                    XmlNode defaultColumnWidth = attribute.GetNamedItem("width");
                    XmlNode defaultColumnPropertyType = attribute.GetNamedItem("type");
                    XmlNode defaultColumnTextAlignment = attribute.GetNamedItem("textAlignment");
                    XmlNode defaultColumnControl = attribute.GetNamedItem("control");
                    XmlNode defaultColumnBindingPath = attribute.GetNamedItem("bindingPath");
                    XmlNode defaultColumnIsVisible = attribute.GetNamedItem("isVisible");

                    if (defaultColumnId == null || String.IsNullOrEmpty(defaultColumnId.Value))
                    {
                        // Items without an id are not registered; nor are items without a type,
                        // further below.
                        continue;
                    }

                    // proeprty-id
                    id = defaultColumnId.Value;

                    // width
                    if (defaultColumnWidth == null || String.IsNullOrEmpty(defaultColumnWidth.Value))
                    {
                        // Same width rule as for user files: a missing or empty width gives 100.
                        width = 100d; // 指定が無い場合のデフォルト
                    }
                    else
                    {
                        // Invariant-culture parse; the text NaN becomes 100 below, and any other
                        // text that is not a number throws.
                        width = double.Parse(defaultColumnWidth.Value, CultureInfo.InvariantCulture);
                        if (double.IsNaN(width))
                        {
                            width = 100d; // 幅が異常な場合のデフォルト
                        }
                    }

                    if (defaultColumnPropertyType == null || String.IsNullOrEmpty(defaultColumnPropertyType.Value))
                    {
                        continue;
                    }

                    // type
                    propertyType = defaultColumnPropertyType.Value;

                    // textAlignment
                    textAlignment = "Left";
                    // textAlignment, control and bindingPath keep their defaults Left, Text and
                    // empty only when the attribute is absent; a present but empty value is stored
                    // as empty.
                    if (defaultColumnTextAlignment != null)
                    {
                        textAlignment = defaultColumnTextAlignment.Value;
                    }

                    // control
                    control = "Text";
                    if (defaultColumnControl != null)
                    {
                        control = defaultColumnControl.Value;
                    }

                    // bindingPath
                    bindingPath = string.Empty;
                    if (defaultColumnBindingPath != null)
                    {
                        bindingPath = defaultColumnBindingPath.Value;
                    }

                    // isVisible
                    isVisible = false;
                    if (defaultColumnIsVisible != null && !String.IsNullOrEmpty(defaultColumnIsVisible.Value))
                    {
                        // Boolean.Parse accepts True or False in any letter case and throws on any
                        // other text; a missing or empty value means hidden.
                        isVisible = Boolean.Parse(defaultColumnIsVisible.Value);
                    }

                    // Each item is added to the process-wide CDtPropertyReferenceManager.Instance
                    // under the resolved kind. The manager decides what happens when the same id
                    // is added again, for example on a second CreateGridView.
                    CDtPropertyReferenceManager.Instance.AddPropertyReferenceInfo(
                        type,
                        new CDtPropertyReferenceInfo(
                        id, width, propertyType, textAlignment, control, bindingPath, isVisible));
                }
            }
        }
        #endregion

        #region コンバータのDtColumnDataType 取得
        /// <summary>
        /// プロパティのIDから、対応するColumnDataTypeを取得します。
        /// </summary>
        /// <param name="i_propertyID">プロパティID</param>
        /// <returns>ColumnDataType</returns>
        protected static DtColumnDataType getColumnDataType(string i_propertyID)
        {
            if (string.IsNullOrEmpty(i_propertyID))
            {
                // Null or empty ids get the enum's default value without any comparison.
                return default(DtColumnDataType);
            }

            DtColumnDataType dataType = default(DtColumnDataType);
            // All comparisons ignore case. Creation, modification, import, fax send and fax
            // completion times map to DATETIME; checkout, annotation, memo, unread, auto-execution
            // and category icon ids map to IMAGE; file size and total pages map to NUMERIC;
            // everything else maps to STRING.
            if (i_propertyID.Equals(CDtItemBasicDefine.ITEM_PROPERTY_CREATED, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtWorkingFolderConstants.ITEM_PROPERTY_IMPORTED, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtItemBasicDefine.FAX_PROPERTY_SENDTIME, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtItemBasicDefine.FAX_PROPERTY_COMPLETIONTIME, StringComparison.OrdinalIgnoreCase))
            {
                dataType = DtColumnDataType.COLUMN_DATA_TYPE_DATETIME;
            }
            else if (i_propertyID.Equals(CDtItemBasicDefine.ITEM_PROPERTY_ISCHECKOUT, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASANNOTATION, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASMEMO, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals("Selnevel.elroVo.UnreadStatus", StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtBrowserUtility.AUTO_EXECUTION_STATUS_PROPERTY_NAME, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(CDtCategoryConstants.ITEM_PROPERTY_CATEGORY_DOCUMENT_ICON, StringComparison.OrdinalIgnoreCase))
            {
                dataType = DtColumnDataType.COLUMN_DATA_TYPE_IMAGE;
            }
            else if (i_propertyID.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE, StringComparison.OrdinalIgnoreCase)
                || i_propertyID.Equals(DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_TOTALPAGES, StringComparison.OrdinalIgnoreCase))
            {
                dataType = DtColumnDataType.COLUMN_DATA_TYPE_NUMERIC;
            }
            else
            {
                dataType = DtColumnDataType.COLUMN_DATA_TYPE_STRING;
            }

            return dataType;
        }
        #endregion

        /// <summary>
        /// ヘッダーテキスト取得
        /// </summary>
        /// <param name="i_id">項目名（ColumnName）</param>
        protected virtual string getColumnName(string i_id)
        {
            string columnName = string.Empty;
            // Matching is ordinal and case-sensitive, unlike getColumnDataType. Each known id maps
            // to a localized resource text prefixed with one space; unknown ids return an empty
            // string, which setColumnCollection treats as no header to set.
            if (CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0004");//ファイル名
            }
            else if (CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0006");//拡張子
            }
            else if (CDtItemBasicDefine.ITEM_PROPERTY_CREATED.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0044");//作成日時
            }
            else if (CDtItemBasicDefine.ITEM_PROPERTY_MODIFIED.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0010");//更新日時
            }
            else if (CDtItemBasicDefine.ITEM_PROPERTY_FILESIZE.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0012");//サイズ
            }
            else if (CDtItemBasicDefine.ITEM_PROPERTY_LOCATION.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0028");//保存先
            }
            else if (CDtWorkingFolderConstants.ITEM_PROPERTY_IMPORTED.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0045");//投入日時
            }
            else if (CDtWorkingFolderConstants.ITEM_PROPERTY_TRANSFERTYPE.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0049");//投入方法
            }
            else if ("Selnevel.elroVo.Extension".Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0052");//拡張
            }
            else if (DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASMEMO.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0055");//メモ
            }
            else if (DMS.CDtItemDefine.EXTENSION_ITEM_PROPERTY_TOTALPAGES.Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0056");//ページ数
            }

            return columnName;
        }

        /// <summary>
        /// GridView情報を保存します。
        /// </summary>
        /// <param name="i_xmlFileName">保存対象のXMLファイル名</param>
        protected virtual void SaveViewInfo(string i_xmlFileName)
        {
            try
            {
                // The logged method name carries the runtime type, as in CreateGridView.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveViewInfo"));

                // Same folder and name concatenation as loadUserData, so the file written here is
                // the one read on the next load.
                string targetFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                    + CDtBrowserDataFileConstants.FILELISTVIEW_FOLDER_NAME + i_xmlFileName;

                // 指定のパスにUser.xmlファイルが存在しない時は新規作成
                DirectoryInfo xmlFileItemInfo = Directory.GetParent(targetFilePath);
                try
                {
                    // Failures of these three kinds are logged and end the save without writing
                    // anything. Other exception types propagate, though the outer finally still
                    // logs the end.
                    if (!Directory.Exists(xmlFileItemInfo.FullName))
                    {
                        CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", xmlFileItemInfo.FullName, this.GetType().Name + "." + CIwLogger.GetMethodName("SaveViewInfo"));
                        Directory.CreateDirectory(xmlFileItemInfo.FullName);
                    }
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return;
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return;
                }
                catch (NotSupportedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return;
                }

                // ファイルが存在しなければ新しく作り直す
                if (!File.Exists(targetFilePath))
                {
                    // A missing file is first created in UTF-8 as an empty Columns root, so the
                    // load below has a root element to clear and fill.
                    using (XmlTextWriter xmltext = new XmlTextWriter(targetFilePath, System.Text.Encoding.UTF8))
                    {
                        xmltext.Formatting = Formatting.Indented;
                        xmltext.WriteStartDocument();
                        xmltext.WriteStartElement("Columns");
                        xmltext.WriteString("");
                        xmltext.WriteEndElement();
                        xmltext.WriteEndDocument();
                    }
                }

                // 設定ファイルの書き出し
                {
                    XmlDocument document = new XmlDocument();
                    CDtXmlFileAccess cdtXmlFileAccess = new CDtXmlFileAccess();
                    bool result = false;

                    // result stays false if the file still does not exist. The empty document then
                    // has a null DocumentElement, and the method returns below without saving.
                    if (File.Exists(targetFilePath))
                    {
                        result = cdtXmlFileAccess.LoadXmlFile(ref document, targetFilePath);
                    }

                    // The rewrite happens only on a false return from LoadXmlFile, the same
                    // convention that loadUserData applies to its loader.
                    if (result == false)
                    {
                        XmlNode listViewColumnDocumentNode = document.DocumentElement;
                        if (listViewColumnDocumentNode == null)
                        {
                            return;
                        }

                        // RemoveAll drops every child and attribute of the root, so the previous
                        // layout is fully replaced by the single Library element that
                        // setXmlElement adds. loadUserData then returns that one Library element.
                        listViewColumnDocumentNode.RemoveAll();
                        setXmlElement(document, listViewColumnDocumentNode);
                        // The rebuilt document overwrites the file at the same path that
                        // loadUserData reads.
                        cdtXmlFileAccess.SaveXmlFile(document, targetFilePath);
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns after a directory error or an
                // empty document.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveViewInfo"));
            }
        }
    }
}
