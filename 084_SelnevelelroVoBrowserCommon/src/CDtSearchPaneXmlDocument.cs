/*
 * Reads and writes per-cabinet search-pane settings stored in an XML file. SetInitialNodeData
 * loads the file and requires exactly one SearchPaneItemList under the root. For each child of
 * that element it reads a required CabinetAddress and five optional boolean flags, then hands them
 * to the CDtSearchCabinetInfo held by the instance. SaveSearchPaneXmlDocument works the other way:
 * it loads the target file, or a default template when the target does not exist, replaces the
 * contents of SearchPaneItemList with one Item per cabinet in that same object, and writes the
 * result to the target path. Load failures are logged and wrapped, while save failures reach the
 * caller as they are.
 */
using System;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索ペーンで利用するXMLを管理するクラスです。
    /// </summary>
    /// <remarks>
    /// 検索ペーンで利用するXMLを管理するクラスです。
    /// </remarks>
    public class CDtSearchPaneXmlDocument
    {
        /// <summary>
        /// IsUnusedInexSearch属性名
        /// </summary>
        private const string ATTRIBUTE_NAME_ISUNUSEDINDEXSEARCH = "IsUnusedInexSearch";
        
        /// <summary>
        /// IsUnusedDataBaseSearch属性名
        /// </summary>
        private const string ATTRIBUTE_NAME_ISUNUSEDDATABASESEARCH = "IsUnusedDataBaseSearch";

        /// <summary>
        /// IsCategoryContentsSearch属性名
        /// </summary>
        private const string ATTRIBUTE_NAME_ISCATEGORYCONTENTSSEARCH = "IsCategoryContentsSearch";
        
        /// <summary>
        /// IsCategoryIndexSearch属性名
        /// </summary>
        private const string ATTRIBUTE_NAME_ISCATEGORYINDEXSEARCH = "IsCategoryIndexSearch";

        /// <summary>
        /// IsCategorySynonymDictionary属性名
        /// </summary>
        private const string ATTRIBUTE_NAME_ISCATEGORYSYNONYMDICTIONARY = "IsCategorySynonymDictionary";
        
        /// <summary>
        /// 格納キャビネット情報クラス
        /// </summary>
        public CDtSearchCabinetInfo SearchCabinetInfo
        {
            get
            {
                // This returns the instance created by the field initializer. SetInitialNodeData
                // passes entries into it and SaveSearchPaneXmlDocument reads from it, so changes
                // made through this property are what gets saved.
                return m_searchCabinetInfo;
            }
        }
        /// <summary>
        /// 格納キャビネット情報
        /// </summary>
        private CDtSearchCabinetInfo m_searchCabinetInfo = new CDtSearchCabinetInfo();

        #region Function
        /// <summary>
        /// XMLデータを保持しているXmlNodeを生成します。
        /// </summary>
        public CDtSearchPaneXmlDocument()
        {
        }
        /// <summary>
        /// 属性Nodeを取得
        /// </summary>
        /// <param name="i_rootNode">取得元</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>属性Node</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName, bool i_necessary)
        {
            // The method returns null for a missing optional attribute. For a missing required one
            // it throws a FormatException that names both the tag and the attribute.
            XmlNode returnValue = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (returnValue == null && i_necessary)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                        "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}",
                        i_rootNode.Name,
                        i_attributeName));
            }
            return returnValue;
        }
        /// <summary>
        /// XML格納Nodeから検索ペーンの情報を読み込み、格納します。
        /// </summary>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                XmlDocument xmlDoc = new XmlDocument();
                xmlAccess.LoadXmlFileWithoutMessageShowing(ref xmlDoc, i_path);
                XmlElement rootNode = xmlDoc.DocumentElement;

                if (rootNode == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            "CDtSearchPane data don't exist."));
                }

                // Exactly one direct child of the root named SearchPaneItemList is required; any
                // other count falls through to the else branch and throws.
                XmlNodeList searchPaneNodeList = rootNode.SelectNodes("SearchPaneItemList");
                if (searchPaneNodeList.Count.Equals(1))
                {
                    XmlNode searchPaneListXmlNode = searchPaneNodeList[0];
                    if (searchPaneListXmlNode.ChildNodes == null)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                "ChildNodes of SearchPaneItemList don't exist. "));
                    }
                    // Each child node is handled as a cabinet entry whatever its element name,
                    // unlike the extension loader, which only reads Item elements.
                    foreach (XmlNode SearchPaneItemNode in searchPaneListXmlNode.ChildNodes)
                    {
                        XmlNode cabinetAddressNode = getAttributeNode(SearchPaneItemNode, "CabinetAddress", true);
                        XmlNode isUnusedIndexSearchNode = getAttributeNode(SearchPaneItemNode, ATTRIBUTE_NAME_ISUNUSEDINDEXSEARCH, false);
                        XmlNode isUnusedDataBaseSearchNode = getAttributeNode(SearchPaneItemNode, ATTRIBUTE_NAME_ISUNUSEDDATABASESEARCH, false);

                        // Besides CabinetAddress, an entry must carry at least one of the two
                        // unused-search attributes. The three category attributes alone are not
                        // enough to pass this check.
                        if (isUnusedIndexSearchNode == null && isUnusedDataBaseSearchNode == null)
                        {
                            throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                    "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}",
                                    SearchPaneItemNode.Name,
                                    "other [CabinetAddress]"
                                ));
                        }
                        XmlNode isCategoryContentsSearchNode = getAttributeNode(SearchPaneItemNode, ATTRIBUTE_NAME_ISCATEGORYCONTENTSSEARCH, false);
                        XmlNode isCategoryIndexSearchNode = getAttributeNode(SearchPaneItemNode, ATTRIBUTE_NAME_ISCATEGORYINDEXSEARCH, false);
                        XmlNode isCategorySynonymDictionaryNode = getAttributeNode(SearchPaneItemNode, ATTRIBUTE_NAME_ISCATEGORYSYNONYMDICTIONARY, false);

                        // These are the defaults used when an attribute is absent: both unused
                        // flags are false and the three category flags are true. For example, an
                        // entry with only CabinetAddress and IsUnusedDataBaseSearch="true" yields
                        // false, true, true, true, true.
                        bool isUnusedIndexSearch = false;
                        bool isUnusedDataBaseSearch = false;
                        bool isCategoryContentsSearch = true;
                        bool isCategoryIndexSearch = true;
                        bool isCategorySynonymDictionary = true;

                        if (isUnusedIndexSearchNode != null)
                        {
                            // Convert.ToBoolean accepts "true" or "false" in any letter case, with
                            // surrounding whitespace allowed. Values such as "1" or "yes" throw
                            // FormatException, which the catch wraps like any other load error.
                            isUnusedIndexSearch = Convert.ToBoolean(isUnusedIndexSearchNode.Value, CultureInfo.InvariantCulture);
                        }
                        
                        if (isUnusedDataBaseSearchNode != null)
                        {
                            isUnusedDataBaseSearch = Convert.ToBoolean(isUnusedDataBaseSearchNode.Value, CultureInfo.InvariantCulture);
                        }
                        
                        if (isCategoryContentsSearchNode != null)
                        {
                            isCategoryContentsSearch = Convert.ToBoolean(isCategoryContentsSearchNode.Value, CultureInfo.InvariantCulture);
                        }
                        
                        if (isCategoryIndexSearchNode != null)
                        {
                            isCategoryIndexSearch = Convert.ToBoolean(isCategoryIndexSearchNode.Value, CultureInfo.InvariantCulture);
                        }
                        if (isCategorySynonymDictionaryNode != null)
                        {
                            isCategorySynonymDictionary = Convert.ToBoolean(isCategorySynonymDictionaryNode.Value, CultureInfo.InvariantCulture);
                        }

                        // Entries are passed to AddSearchCabinetInfo in document order, and the
                        // last argument is always false on this path.
                        m_searchCabinetInfo.AddSearchCabinetInfo(cabinetAddressNode.Value, isUnusedIndexSearch, isUnusedDataBaseSearch, isCategoryContentsSearch, isCategoryIndexSearch, isCategorySynonymDictionary, false);
                    }
                }
                else
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            "SearchPaneItemList count is not equal to 1."));
                }
            }
            catch (Exception ex)
            {
                // As in the other loaders, the cause is logged first and then wrapped, so callers
                // only need to catch CDtBrowserXmlLoadException.
                CDtDefines.Logger.LogErrorException(ex);

                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);
            }
        }

        /// <summary>
        /// XMLファイル保存
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        public void SaveSearchPaneXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchPaneXmlDocument"), null, null);

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

                XmlDocument xmlDoc = new XmlDocument();
                XmlNodeList searchPaneNodeList;

                // When the target file is missing, DefaultSearchPane.xml in the neutral data
                // folder serves as a template. The new file at i_xmlFilePath then inherits that
                // template's root and any content outside SearchPaneItemList.
                if (System.IO.File.Exists(i_xmlFilePath))
                {
                    xmlAccess.LoadXmlFileWithoutMessageShowing(ref xmlDoc, i_xmlFilePath);
                }
                else
                {
                    string defaultXmlFilepath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultSearchPane.xml";
                    xmlAccess.LoadXmlFileWithoutMessageShowing(
                            ref xmlDoc, defaultXmlFilepath);
                }

                XmlElement rootNode = xmlDoc.DocumentElement;
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            "CDtSearchPane data don't exist."));
                }

                // If the loaded document does not have exactly one SearchPaneItemList, nothing is
                // written and no exception is raised; the method simply returns.
                searchPaneNodeList = rootNode.SelectNodes("SearchPaneItemList");
                if (searchPaneNodeList.Count.Equals(1))
                {
                    XmlNode searchPaneListXmlNode = searchPaneNodeList[0];
                    // RemoveAll clears both the children and the attributes of SearchPaneItemList,
                    // so every existing entry is dropped before the current cabinets are written
                    // back.
                    searchPaneListXmlNode.RemoveAll();

                    // The loop count comes from CabinetAddress.Count, and the same index i is used
                    // on the five flag lists, so all six lists must hold at least that many
                    // entries in parallel. bool.ToString writes "True" or "False", which
                    // SetInitialNodeData reads back through Convert.ToBoolean.
                    for (int i = 0; i < m_searchCabinetInfo.CabinetAddress.Count; i++)
                    {
                        XmlNode cabinetItemNode = xmlDoc.CreateNode(XmlNodeType.Element, "Item", null);
                        XmlAttribute cabinetAddress = xmlDoc.CreateAttribute("CabinetAddress");
                        cabinetAddress.Value = m_searchCabinetInfo.CabinetAddress[i];
                        cabinetItemNode.Attributes.Append(cabinetAddress);

                        XmlAttribute isUnusedIndexSearch = xmlDoc.CreateAttribute(ATTRIBUTE_NAME_ISUNUSEDINDEXSEARCH);
                        isUnusedIndexSearch.Value = m_searchCabinetInfo.IsUnusedIndexSearch[i].ToString(CultureInfo.InvariantCulture);
                        cabinetItemNode.Attributes.Append(isUnusedIndexSearch);

                        XmlAttribute isUnusedDataBaseSearch = xmlDoc.CreateAttribute(ATTRIBUTE_NAME_ISUNUSEDDATABASESEARCH);
                        isUnusedDataBaseSearch.Value = m_searchCabinetInfo.IsUnusedDataBaseSearch[i].ToString(CultureInfo.InvariantCulture);
                        cabinetItemNode.Attributes.Append(isUnusedDataBaseSearch);

                        XmlAttribute isCategoryContentsSearch = xmlDoc.CreateAttribute(ATTRIBUTE_NAME_ISCATEGORYCONTENTSSEARCH);
                        isCategoryContentsSearch.Value = m_searchCabinetInfo.IsCategoryContentsSearch[i].ToString(CultureInfo.InvariantCulture);
                        cabinetItemNode.Attributes.Append(isCategoryContentsSearch);

                        XmlAttribute isCategoryIndexSearch = xmlDoc.CreateAttribute(ATTRIBUTE_NAME_ISCATEGORYINDEXSEARCH);
                        isCategoryIndexSearch.Value = m_searchCabinetInfo.IsCategoryIndexSearch[i].ToString(CultureInfo.InvariantCulture);
                        cabinetItemNode.Attributes.Append(isCategoryIndexSearch);

                        XmlAttribute isCategorySynonymDictionary = xmlDoc.CreateAttribute(ATTRIBUTE_NAME_ISCATEGORYSYNONYMDICTIONARY);
                        // The IsCategorySynonymDictionarySearch list is stored under the attribute
                        // name IsCategorySynonymDictionary, the same name the loader reads.
                        isCategorySynonymDictionary.Value = m_searchCabinetInfo.IsCategorySynonymDictionarySearch[i].ToString(CultureInfo.InvariantCulture);
                        cabinetItemNode.Attributes.Append(isCategorySynonymDictionary);

                        searchPaneListXmlNode.AppendChild(cabinetItemNode);
                    }
                    // The file is written only inside this branch, after every cabinet Item has
                    // been appended.
                    xmlAccess.SaveXmlFile(xmlDoc, i_xmlFilePath, false);
                }
            }
            finally
            {
                // This method has no catch, so errors from loading, building or saving reach the
                // caller unwrapped, after the end of the method has been logged.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchPaneXmlDocument"), null, null);
            }
        }
        #endregion Function
    }
}
