/*
 * Shared helpers for settings XML laid out as an Items element whose Item children carry
 * "property" and "value" attributes. GetValues flattens such an element into a name-to-value
 * dictionary. ConvertToXmlElement writes values back in three steps. It builds a detached Items
 * node with one fresh Item per requested name, updates the value of every Item already in the
 * target and drops those names from the pending set, then moves the remaining fresh Items into the
 * target. Values come from the caller's delegate, so this class knows no specific setting.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>設定xmlファイル用共通操作クラス</summary>
    internal static class CDtSettingXmlUtility {
        private const string XMLNODE_ITEMS = "Items";
        private const string XMLNODE_ITEM = "Item";
        private const string XMLNODE_PROPERTY = "property";
        private const string XMLNODE_VALUE = "value";


        /// <summary>プロパティ名から取得するデータを処理するデリゲート</summary>
        internal delegate string GetDataFromPropertyDelegate(string i_nodeName, object i_xmlData);



        #region Internal Method


        /// <summary>指定されたセクションの値を取得します。</summary>
        /// <param name="i_xPathNavigable">IXPathNavigableインターフェイスとして表されるXMLファイル</param>
        /// <returns>指定したファイルから取得したプロパティ情報を格納したディクショナリ.</returns>
        internal static IDictionary<string, string> GetValues(IXPathNavigable i_xPathNavigable) {
            // プロパティの値を格納するディクショナリを作る。
            IDictionary<string, string> keyNameList = null;
            // An input that is not an XmlElement yields this empty dictionary rather than an
            // error.
            keyNameList = new Dictionary<string, string>() as IDictionary<string, string>;

            //Xmlファイルから値を取得する。
            XmlElement userSettingSection = i_xPathNavigable as XmlElement;
            if (null != userSettingSection) {
                //設定ファイルの全ての子要素に対し処理を行う
                foreach (XmlNode node in userSettingSection.ChildNodes) {
                    //属性を検索
                    XmlNode propertyNode = node.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                    XmlNode valueNode = node.Attributes.GetNamedItem(XMLNODE_VALUE);
                    // Dictionary.Add throws ArgumentException if two Items share a property name.
                    keyNameList.Add(propertyNode.Value, valueNode.Value);
                }
            }

            return keyNameList;
        }

        /// <summary>
        /// Ensures the settings folder exists and gives an empty XmlDocument its root Items
        /// element; any other IXPathNavigable gets only the folder.
        /// </summary>
        internal static void InitializeSetting(string i_folder, IXPathNavigable io_xPathNavigable) {
            //フォルダが存在しない場合は作成する。
            if(false == Directory.Exists(i_folder)) {
                CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", i_folder, "CDtSettingXmlUtility." + CIwLogger.GetMethodName("InitializeSetting"));
                Directory.CreateDirectory(i_folder);
            }

            //ドキュメントが空の場合はルートノードを作成する
            XmlDocument settingDocument = io_xPathNavigable as XmlDocument;
            if(null != settingDocument) {
                if(false == settingDocument.HasChildNodes) {
                    // Only a document with no child nodes at all gets the root; one holding just
                    // an XML declaration or a comment is left as is.
                    settingDocument.AppendChild(settingDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEMS, string.Empty));
                }
            }
        }

        /// <summary>データで指定したxmlファイル形式に変換する</summary>
        internal static void ConvertToXmlElement(IList<string> i_nodeList, object i_xmlData, GetDataFromPropertyDelegate i_getDataFromPropertyDelegate, ref XmlElement io_xmlElement) {
            //ノードを作成する
            //rootノード(Itemsノード)
            XmlNode childNodes = createRootNode(i_nodeList, io_xmlElement, i_xmlData, i_getDataFromPropertyDelegate);
            //ファイルから読んだノードと比較して値を書き換える
            IDictionary<string, XmlNode> elementDatas = createElementData(childNodes, io_xmlElement, i_xmlData, i_getDataFromPropertyDelegate);
            //設定ファイルに追加(ファイルから読んだノードにはないノード(キー名・値))
            setElement(elementDatas, ref childNodes, ref io_xmlElement);
        }
        #endregion Internal Method

        #region Private Method
        /// <summary>ルートノードを作成する</summary>
        private static XmlNode createRootNode(IList<string> i_nodeList, XmlElement i_xmlElement, object i_xmlData, GetDataFromPropertyDelegate i_getDataFromPropertyDelegate) {
            //rootノード(Itemsノード)
            XmlNode childNodes = i_xmlElement.OwnerDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEMS, string.Empty);

            //指定されたリスト数分だけ作成する
            foreach(string nodeName in i_nodeList) {
                //ノード(Propertyノード・Valueノード)
                XmlNode keyNode = createNode(nodeName, i_xmlElement, i_xmlData, i_getDataFromPropertyDelegate);
                // Nodes are created from the target element's OwnerDocument so they can later be
                // appended to it; this Items node itself is never attached.
                childNodes.AppendChild(keyNode);
            }
            return childNodes;
        }

        /// <summary>ノードを作成する</summary>
        private static XmlNode createNode(string i_nodeName, XmlElement i_xmlElement, object i_xmlData, GetDataFromPropertyDelegate i_getDataFromPropertyDelegate) {
            //ノード(Property&Valueノード)
            XmlNode keyNode = i_xmlElement.OwnerDocument.CreateNode(XmlNodeType.Element, XMLNODE_ITEM, string.Empty);
            //Property属性
            XmlAttribute xmlAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_PROPERTY);
            xmlAttribute.Value = i_nodeName;
            keyNode.Attributes.Append(xmlAttribute);
            //Value属性
            xmlAttribute = i_xmlElement.OwnerDocument.CreateAttribute(XMLNODE_VALUE);
            // The delegate decides the text; for a name it does not know, the value is whatever it
            // returns, such as an empty string.
            xmlAttribute.Value = i_getDataFromPropertyDelegate(i_nodeName, i_xmlData);
            keyNode.Attributes.Append(xmlAttribute);
            return keyNode;
        }

        /// <summary>ファイルから読んだノードと比較して値を書き換える</summary>
        private static IDictionary<string, XmlNode> createElementData(XmlNode i_childNodes, XmlElement i_xmlElement, object i_xmlData, GetDataFromPropertyDelegate i_getDataFromPropertyDelegate) {
            IDictionary<string, XmlNode> elementDatas = new Dictionary<string, XmlNode>();
            // Indexes the fresh Items by name; a duplicate name in the node list would make Add
            // throw here.
            foreach(XmlNode childNode in i_childNodes.ChildNodes) {
                XmlNode propertyNode = childNode.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                elementDatas.Add(propertyNode.Value, childNode);
            }

            //ファイルから読んだノードの値を書き換える。
            foreach(XmlNode node in i_xmlElement.ChildNodes) {
                XmlNode propertyNode = node.Attributes.GetNamedItem(XMLNODE_PROPERTY);
                XmlNode valueNode = node.Attributes.GetNamedItem(XMLNODE_VALUE);
                // Every existing Item is rewritten, even one whose name is not in the node list;
                // its new value is the delegate's result for that name.
                valueNode.Value = i_getDataFromPropertyDelegate(propertyNode.Value, i_xmlData);
                // Example: the target has Selected Color and Selected Quality and the list has
                // four names, so after this loop only Selected Resolution and Draw Annotation
                // remain pending.
                if(elementDatas.ContainsKey(propertyNode.Value)) {
                    elementDatas.Remove(propertyNode.Value);
                }
            }
            return elementDatas;
        }

        /// <summary>ファイルから読んだノードにはないノード(キー名・値)を設定ファイルに追加する</summary>
        private static void setElement(IDictionary<string, XmlNode> i_elementDatas, ref XmlNode io_childNodes, ref XmlElement io_xmlElement) {
            // セクションに該当のノードがない場合は作る
            if(0 < i_elementDatas.Count) {
                // Values are enumerated from the dictionary, not from io_childNodes, so each node
                // can be removed from the scratch parent during the loop; it is then appended at
                // the end of the target element.
                foreach(XmlNode childNode in i_elementDatas.Values) {
                    io_childNodes.RemoveChild(childNode);
                    io_xmlElement.AppendChild(childNode);
                }
            }
        }
        #endregion Private Method
    }
}
