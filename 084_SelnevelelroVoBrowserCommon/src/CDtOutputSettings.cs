/*
 * Keeps the user's output choices as string key/value pairs in a process-wide static dictionary.
 * The dictionary is backed by an XML file whose OutputSettings root holds one Item element per
 * key, with the key in its property attribute and the value as text. GetInstance creates the
 * single instance on first use, and its constructor fills the dictionary from the file. GetItem
 * reads from the dictionary, SetItem changes it, and Save rewrites the whole file from it; nothing
 * reaches disk until Save runs. The boolean GetItem overload parses the stored text and falls back
 * to a caller-supplied default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ユーザの出力の際の選択状態を持つクラス
    /// </summary>
    public class CDtOutputSettings
    {
        /// <summary>
        /// Key names used with GetItem and SetItem; they are stored as the property attribute of
        /// Item elements in the file.
        /// </summary>
        public const string KEY_BINDERFAX_MESSAGE = "BinderFaxMessage";
        public const string KEY_ANNOTATIONPRINT_BINDERPRINT = "AnnotationBinderPrint";
        public const string KEY_ANNOTATIONPRINT_BINDERFAX = "AnnotationBinderFax";

        public const bool DEFAULT_BINDERFAX_MESSAGE = true;

        /// <summary>
        /// 出力Settingを格納するXML情報
        /// </summary>
        private const string XML_NODE_ROOT = "OutputSettings";

        private const string XML_NODE_ITEM = "Item";

        private const string XML_ATTR_PROPERTY = "property";

        /// <summary>
        /// 出力Setting保存先ファイルパス
        /// </summary>
        public static string OutputSettingXmlPath
        {
            get
            {
                // The path is computed once and cached, so later changes to the user output bar
                // folder are not picked up. The folder path is joined by plain concatenation, so
                // it has to end with a separator.
                if (s_outputSettingXmlPath == null)
                {
                    s_outputSettingXmlPath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "UserOutputSetting.xml";
                }
                return s_outputSettingXmlPath;
            }
        }

        /// <summary>
        /// 単一インスタンスプロパティ
        /// </summary>
        private static CDtOutputSettings s_instance = null;

        /// <summary>
        /// 出力Settingを保持するディクショナリ
        /// </summary>
        private static Dictionary<string, string> s_dictionary = new Dictionary<string, string>();

        /// <summary>
        /// 保存先パス プロパティ
        /// </summary>
        private static string s_outputSettingXmlPath = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtOutputSettings()
        {
            // Loading here means that obtaining the instance is what makes GetItem see the saved
            // values.
            initialize();
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtOutputSettings GetInstance()
        {
            // The first call creates the instance and so triggers the file read; later calls
            // return the same object.
            if (s_instance == null)
            {
                s_instance = new CDtOutputSettings();
            }
            return s_instance;
        }

        /// <summary>
        /// 出力設定の読込み
        /// </summary>
        public void Initialize()
        {
            // Reads the file again into the same dictionary without clearing it first.
            initialize();
        }

        /// <summary>
        /// Setting要素取得
        /// </summary>
        /// <param name="i_key">key</param>
        /// <param name="i_default">Settingが取得できない場合の初期値</param>
        /// <returns>Setting要素</returns>
        public bool GetItem(string i_key, bool i_default)
        {
            // Examples: a stored "false" gives false whatever the default; a missing key or an
            // empty string returns i_default; "yes" fails bool.Parse, is logged, and i_default is
            // returned.
            bool result = i_default;
            string item = GetItem(i_key);
            if (!string.IsNullOrEmpty(item))
            {
                try
                {
                    result = bool.Parse(item);
                }
                catch (FormatException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
            return result;
        }

        /// <summary>
        /// Setting要素取得
        /// </summary>
        /// <param name="i_key">key</param>
        /// <returns>Setting要素</returns>
        public static string GetItem(string i_key)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtOutputSettings." + CIwLogger.GetMethodName(), "Key={0}", i_key);

                // Keys are matched exactly and case-sensitively by the default string comparer. A
                // null key makes ContainsKey throw ArgumentNullException, which nothing here
                // catches.
                if (s_dictionary != null && s_dictionary.ContainsKey(i_key))
                {
                    return s_dictionary[i_key];
                }

                // Null means the key is missing. A stored empty string is returned as is, and the
                // bool overload treats it as missing too.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtOutputSettings." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Setting要素登録
        /// </summary>
        /// <param name="i_key">key</param>
        /// <param name="i_value">Setting要素</param>
        public void SetItem(string i_key, string i_value)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Key={0} Value={1}", i_key, i_value);

                if (s_dictionary != null)
                {
                    // Adds a new key or overwrites an existing one, with no check on the value. A
                    // null key throws ArgumentNullException, which the ArgumentException handler
                    // below logs.
                    if (s_dictionary.ContainsKey(i_key))
                    {
                        s_dictionary[i_key] = i_value;
                    }
                    else
                    {
                        s_dictionary.Add(i_key, i_value);
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 出力設定の登録
        /// </summary>
        public void Save()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtXmlFileAccess xfAccess = new CDtXmlFileAccess();

                //書き込み排他
                lock (s_instance)
                {
                    var doc = new XmlDocument();

                    // Loading the existing file means that a document whose root is not
                    // OutputSettings is written back unchanged. Without a file, an empty
                    // OutputSettings root is created instead.
                    if (File.Exists(OutputSettingXmlPath))
                    {
                        xfAccess.LoadXmlFile(ref doc, OutputSettingXmlPath);
                    }
                    else
                    {
                        var node = doc.CreateElement(XML_NODE_ROOT);
                        doc.AppendChild(node);
                    }

                    var root = doc.DocumentElement;
                    if (root != null)
                    {
                        if (root.Name.Equals(XML_NODE_ROOT))
                        {
                            // RemoveAll drops every child and every attribute of the root before
                            // the items are rebuilt. The file then holds exactly the dictionary's
                            // entries, in its enumeration order.
                            root.RemoveAll();
                            foreach (var key in s_dictionary.Keys)
                            {
                                var itemNode = doc.CreateElement(XML_NODE_ITEM);
                                itemNode.SetAttribute(XML_ATTR_PROPERTY, key);
                                // The value goes into a text node, so characters such as < or &
                                // are escaped when the document is written.
                                var itemValue = doc.CreateTextNode(s_dictionary[key]);
                                itemNode.AppendChild(itemValue);
                                doc.DocumentElement.AppendChild(itemNode);
                            }
                        }
                    }
                    // Writes to the cached path field, which is set because OutputSettingXmlPath
                    // was read above.
                    xfAccess.SaveXmlFile(doc, s_outputSettingXmlPath);
                }
            }
            catch (XmlException e)
            {
                // Only XmlException is caught here; any other exception type reaches the caller.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 出力設定の読込み
        /// </summary>
        private void initialize()
        {
            try
            {
                // If the file is missing, an empty OutputSettings document is used, so the loop
                // below adds nothing and the dictionary keeps what it already held.
                var doc = new XmlDocument();

                if (File.Exists(OutputSettingXmlPath))
                {
                    var dxfAccess = new CDtXmlFileAccess();
                    dxfAccess.LoadXmlFile(ref doc, OutputSettingXmlPath);
                }
                else
                {
                    XmlElement node = doc.CreateElement(XML_NODE_ROOT);
                    doc.AppendChild(node);
                }

                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    if (root.Name.Equals(XML_NODE_ROOT))
                    {
                        foreach (XmlNode child in root.ChildNodes)
                        {
                            // Reads only direct Item children; comments, stray text and other
                            // elements under the root are skipped.
                            if (child.Name.Equals(XML_NODE_ITEM))
                            {
                                XmlElement element = child as XmlElement;
                                if (element != null)
                                {
                                    // GetAttribute returns an empty string when property is
                                    // absent, so such an Item is stored under the empty key.
                                    var key = element.GetAttribute(XML_ATTR_PROPERTY);
                                    // Takes the last child's value: <Item property="k">text</Item>
                                    // gives "text". An Item with no child node gives an empty string.
                                    var value = element.LastChild != null ? element.LastChild.Value : string.Empty;

                                    // Add throws ArgumentException on a key already present. The
                                    // catch below then ends the whole read at that item, and items
                                    // added before it stay loaded.
                                    s_dictionary.Add(key, value);
                                }
                            }
                        }
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                // Only these two exception types are caught. Any other one escapes initialize, and
                // so escapes GetInstance on first use.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// 指定された要素を取得する
        /// </summary>
        /// <param name="targetProperty">取得したい要素</param>
        /// <param name="targetNavi">XPathNavigableオブジェクト</param>
        /// <returns>指定された要素</returns>
        private IXPathNavigable getTargetElement(string targetProperty, IXPathNavigable targetNavi)
        {
            // Depth-first search from targetNavi for the first Item element whose property
            // attribute equals targetProperty; each node is checked before its children. Example:
            // searching OutputSettings > Item(property="A"), Item(property="B") for "B" checks the
            // root, then A, then returns B. A node that is not an element ends its branch with
            // null.
            XmlElement elm = targetNavi as XmlElement;
            if (elm != null)
            {
                // 現状ItemNodeにしか属性情報がないため
                if (elm.Name.Equals(XML_NODE_ITEM))
                {
                    var prop = elm.GetAttribute(XML_ATTR_PROPERTY);
                    // An empty target never matches, because an empty attribute is rejected before
                    // the comparison.
                    if (!string.IsNullOrEmpty(prop) && prop.Equals(targetProperty))
                    {
                        return elm;
                    }
                }

                if (elm.HasChildNodes)
                {
                    foreach (XmlNode node in elm.ChildNodes)
                    {
                        XmlElement foundElement = getTargetElement(targetProperty, node) as XmlElement;
                        if (foundElement != null)
                        {
                            return foundElement;
                        }
                    }
                }
            }

            return null;
        }

    }
}
