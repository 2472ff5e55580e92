/*
 * Reads and writes a fax library XML file whose root is FaxLibraryInfo and holds exactly one
 * FilterList. Each Filter element becomes a CDtFaxLibraryFilterData built from its Name, its
 * IsEditable attribute and the Id attributes of its Condition entries, which are parsed as
 * DtFaxFilterType values. SetInitialNodeData appends to the list exposed by
 * FaxLibraryFilterDataList and wraps any failure in CDtBrowserXmlLoadException. Callers can edit
 * that list, and SaveFaxLibraryXmlDocument writes it back by replacing the FilterList contents of
 * the existing file, or of a default template, while keeping the rest of the document. Save errors
 * are only logged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
     /// <summary>
    /// FAX送付先情報XML管理クラス。
    /// </summary>
    public class CDtFaxLibraryXmlDocument
    {
        #region メンバ変数

        /// <summary>
        /// FAX送付先情報リスト
        /// </summary>
        private IList<CDtFaxLibraryFilterData> m_faxLibraryFilterDataList;

        #endregion // メンバ変数

        #region Constantフィールド

        #region 定義ファイル用定数

        #region ルートノード用定数

        /// <summary>
        /// 定義ファイルのルートノード情報
        /// </summary>
        private const string FAXLIBRAYR_XMLNODE_FAXLIBRARYINFO = "FaxLibraryInfo";

        /// <summary>
        /// フィルター情報リストノード
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_FILTERLIST = "FilterList";

        /// <summary>
        /// フィルター情報ノード
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_FILTER = "Filter";

        /// <summary>
        /// 絞込条件情報リストノード
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_CONDITIONLIST = "ConditionList";

        /// <summary>
        /// 絞込条件情報ノード
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_CONDITION = "Condition";
        #endregion //ルートノード用定数

        #region 通信先情報ノード(Resource)用定数

        /// <summary>
        /// 表示名を示す。
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_NAME = "Name";

        #endregion //通信先情報ノード(Resource)用定数

        #region 属性値

        /// <summary>
        /// 編集可否属性
        /// </summary>
        private const string FAXLIBRARY_XMLATTRIBUTE_ISEDITABLE = "IsEditable";     

        /// <summary>
        /// フィルター条件Id属性
        /// </summary>
        private const string FAXLIBRARY_XMLATTRIBUTE_ID = "Id";

        #endregion //属性値

        #endregion //定義ファイル用定数

        #endregion //Constantフィールド

        #region Properties

        /// <summary>
        /// FAX送付先情報リストを取得する
        /// </summary>
        /// <value>FAX送付先情報リスト</value>
        public IList<CDtFaxLibraryFilterData> FaxLibraryFilterDataList
        {
            get
            {
                // The live list is returned, so additions or removals by the caller are exactly
                // what the next save writes.
                return m_faxLibraryFilterDataList;
            }
        }

        #endregion //Properties

        #region Constructor & Destructor

        /// <summary>
        /// CDtFaxLibraryXmlDocumentクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtFaxLibraryXmlDocument()
        {
            // The list is created only here and never cleared. Loading twice appends a second copy
            // of every filter.
            m_faxLibraryFilterDataList = new List<CDtFaxLibraryFilterData>();
            return;
        }
       
        #endregion //Constructor & Destructor

        #region Methods

        /// <summary>
        /// XMLファイルデータ読み込み処理
        /// </summary>
        /// <param name="i_path">ファイルのパス</param>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"));

                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                XmlDocument doc = new XmlDocument();
                // The document is read through CDtXmlFileAccess; any error it raises reaches the
                // catch below and is wrapped.
                xmlFileAccess.LoadXmlFile(ref doc, i_path);

                XmlNode rootNode = doc.DocumentElement;
                // The root name must match exactly, including case, or loading stops with a
                // FormatException.
                if ((rootNode == null) || (!rootNode.Name.Equals(FAXLIBRAYR_XMLNODE_FAXLIBRARYINFO)))
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", @"FaxLibraryInfo data don't exist."));
                }

                // The relative XPath selects only FilterList elements that are direct children of
                // the root.
                XmlNodeList filterListNodeList = rootNode.SelectNodes(FAXLIBRARY_XMLNODE_FILTERLIST);
                // Exactly one FilterList is required. Zero, or two or more, goes to the else
                // branch and throws.
                if (filterListNodeList.Count == 1)
                {
                    XmlNode filterListNode = filterListNodeList[0];

                    if (filterListNode.ChildNodes == null)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", @"ChildNodes of FilterList don't exist. "));
                    }
                    
                    // フィルター情報リストノードの下の全てのノードを訪問する
                    foreach (XmlNode filterNode in filterListNode.ChildNodes)
                    {
                        //フィルターノードの場合
                        if (filterNode.Name.Equals(FAXLIBRARY_XMLNODE_FILTER))
                        {
                            // These defaults apply when a Filter has no IsEditable attribute or no
                            // Name child: not editable, with an empty display name.
                            bool isEditable = false;
                            string filterName = string.Empty;
                            Collection<CDtFaxLibraryFilterCondition> filterConditionCollection = new Collection<CDtFaxLibraryFilterCondition>();
                            
                            //編集可否フラグを取得する
                            XmlNode isEditableNode = filterNode.Attributes.GetNamedItem(FAXLIBRARY_XMLATTRIBUTE_ISEDITABLE);
                            if (isEditableNode != null)
                            {
                                // Convert.ToBoolean accepts "True" or "false" in any case, which
                                // matches what the save method writes. Any other text such as "1"
                                // throws FormatException, and that exception is wrapped below.
                                isEditable = Convert.ToBoolean(isEditableNode.Value, CultureInfo.InvariantCulture);
                            }

                            // Children with other names are ignored. If several Name children
                            // exist, the last one wins, and conditions from several ConditionList
                            // children are merged into one collection.
                            foreach (XmlNode attributeNode in filterNode.ChildNodes)
                            {
                                //表示名取得
                                if (attributeNode.Name.Equals(FAXLIBRARY_XMLNODE_NAME))
                                {
                                    filterName = attributeNode.InnerText;
                                }
                                // 絞込条件情報リストノードの場合
                                else if (attributeNode.Name.Equals(FAXLIBRARY_XMLNODE_CONDITIONLIST))
                                {
                                    // 絞込条件情報リストノード下のCondition属性を取得する。
                                    foreach (XmlNode filterConditionNode in attributeNode.ChildNodes)
                                    {
                                        // Each child of ConditionList is treated as a condition,
                                        // whatever its element name, and defaults to None when it
                                        // has no Id attribute.
                                        DtFaxFilterType filterType = DtFaxFilterType.None;
                                        XmlNode cabinetNode = filterConditionNode.Attributes.GetNamedItem(FAXLIBRARY_XMLATTRIBUTE_ID);
                                        if (cabinetNode != null)
                                        {
                                            // Enum.Parse accepts either a member name or its
                                            // numeric value. Example: the save method writes "2",
                                            // and that value parses back to the member whose value
                                            // is 2. Unknown names throw ArgumentException, which
                                            // is wrapped.
                                            filterType = (DtFaxFilterType)Enum.Parse(typeof(DtFaxFilterType), cabinetNode.Value);
                                        }

                                        DtFaxFilterType faxFilterTypeNone = DtFaxFilterType.None;
                                        // None, whether defaulted or written explicitly, is
                                        // dropped, so a condition without an Id leaves no trace.
                                        if (faxFilterTypeNone.Equals(filterType) == false)
                                        {
                                            CDtFaxLibraryFilterCondition faxLibraryFilterCondition = new CDtFaxLibraryFilterCondition(filterType);
                                            filterConditionCollection.Add(faxLibraryFilterCondition);
                                        }
                                    }
                                }
                            }

                            // A filter is created even when no conditions were read; it then has
                            // an empty condition collection.
                            CDtFaxLibraryFilterData faxLibraryFilterData = new CDtFaxLibraryFilterData(filterName
                                                                                                        ,isEditable
                                                                                                        ,filterConditionCollection);
                            // Filters are added one by one, so if a later Filter fails, the
                            // earlier ones remain in the list after the exception.
                            m_faxLibraryFilterDataList.Add(faxLibraryFilterData);
                        }
                    }
                }
                else
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                    "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                    @"FilterList count is not equal to 1."));
                }
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown wrapped, with the original exception kept
                // as the inner exception.
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"));
            }
        }

        /// <summary>
        /// 送付先情報制御ファイルのデータ保存処理
        /// </summary>
        /// <param name="i_xmlFilePath">送付先情報制御ファイルのパス</param>
        public void SaveFaxLibraryXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveFaxLibraryXmlDocument"));

                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                XmlDocument doc = new XmlDocument();
                // An existing file is used as the base, so any content outside FilterList is kept
                // in what gets saved.
                if (File.Exists(i_xmlFilePath))
                {
                    xmlFileAccess.LoadXmlFile(ref doc, i_xmlFilePath);    
                }
                else
                {
                    // The folder constant and file name are joined with no separator added. The
                    // document is still saved to i_xmlFilePath, so the first save creates that
                    // file from this template.
                    String defaultFaxLibraryXmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH 
                        + "DefaultFaxLibrary.xml";
                    xmlFileAccess.LoadXmlFile(ref doc, defaultFaxLibraryXmlPath);  
                }

                XmlNode rootNode = doc.DocumentElement;
                // The same root check as in loading applies. A mismatch throws, and the exception
                // is logged below with nothing saved.
                if ((rootNode == null) || (!rootNode.Name.Equals(FAXLIBRAYR_XMLNODE_FAXLIBRARYINFO)))
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", @"FaxLibraryInfo data don't exist."));
                }

                XmlNodeList filterListNodeList = rootNode.SelectNodes(FAXLIBRARY_XMLNODE_FILTERLIST);
                // With zero or several FilterList elements nothing is written and nothing is
                // logged; the method simply returns.
                if (filterListNodeList.Count == 1)
                {
                    XmlNode filterListNode = filterListNodeList[0];
                    // RemoveAll clears both the children and any attributes of FilterList before
                    // the current list is written.
                    filterListNode.RemoveAll();

                    foreach (CDtFaxLibraryFilterData fData in FaxLibraryFilterDataList)
                    {
                        XmlNode newFilterNode = doc.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_FILTER, null);

                        //編集可否XMLアトリビュートを生成する
                        XmlAttribute iseEitableAttribute = doc.CreateAttribute(FAXLIBRARY_XMLATTRIBUTE_ISEDITABLE);
                        // Writes "True" or "False", which Convert.ToBoolean reads back on load.
                        iseEitableAttribute.Value = fData.IsEditable.ToString(CultureInfo.InvariantCulture);
                        newFilterNode.Attributes.Append(iseEitableAttribute);

                        XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_NAME, null);
                        nameNode.InnerText = fData.DisplayName;
                        newFilterNode.AppendChild(nameNode);

                        // A ConditionList is always written, even if it stays empty, so every
                        // saved filter has the same shape.
                        XmlNode newConditionListNode = doc.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_CONDITIONLIST, null);
                        newFilterNode.AppendChild(newConditionListNode);

                        foreach (CDtFaxLibraryFilterCondition faxLibraryFilterCondition in fData.FilterConditionCollection)
                        {
                            XmlNode filterConditionNode = doc.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_CONDITION, null);

                            //Idアトリビュートを生成する
                            XmlAttribute filterConditionIdAttribute = doc.CreateAttribute(FAXLIBRARY_XMLATTRIBUTE_ID);
                            // The enum is stored as its integer value rather than its name;
                            // Enum.Parse on load accepts either form.
                            filterConditionIdAttribute.Value = ((int)faxLibraryFilterCondition.FaxFilterType).ToString(CultureInfo.InvariantCulture);
                            filterConditionNode.Attributes.Append(filterConditionIdAttribute);
                            newConditionListNode.AppendChild(filterConditionNode);
                        }

                        // Filters are written in list order, so a reload rebuilds the list in the
                        // same order.
                        filterListNode.AppendChild(newFilterNode);
                    }

                    //ファイルを保存する。
                    xmlFileAccess.SaveXmlFile(doc, i_xmlFilePath);
                }
            }
            catch (Exception e)
            {
                // Unlike loading, a save failure is only logged. The caller cannot tell whether
                // the file was written.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveFaxLibraryXmlDocument"));
            }

            return;
        }
        #endregion //Methods
    }
}
