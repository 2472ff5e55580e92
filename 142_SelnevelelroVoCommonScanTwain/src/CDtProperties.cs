/*
 * Key-value store filled from XML files, with one dictionary of plain strings and one of message
 * records. Each loader reads the file through CIwFile.Load and walks the children of the document
 * element. It adds an entry only when its key is not already present, so when several files are
 * loaded into one instance, the first file loaded wins for each shared key. The listed I/O and XML
 * exceptions are logged and rethrown, and entries added before the failure stay in place. The
 * GetProperty overloads read the string dictionary, and GetScanMessageProperty returns a copy from
 * the message dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// プロパティ群を格納するクラス.
    /// </summary>
    public class CDtProperties
    {
        /// <summary> Logger </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MST");
        
        /// <summary> プロパティ群 </summary>
        private Dictionary<string, string> m_properties;
        /// <summary> スキャンメッセージプロパティ群 </summary>
        private Dictionary<string, CDtMessageData> m_scanMessageProperties;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtProperties()
        {
            m_properties = new Dictionary<string, string>();
            m_scanMessageProperties = new Dictionary<string, CDtMessageData>();
        }

        /// <summary>
        /// プロパティファイルを読み込む.
        /// プロパティファイルはひとまとめになっている前提.
        /// </summary>
        /// <param name="i_propertyFilePath">プロパティファイルのパス</param>
        public void load(string i_propertyFilePath)
        {
            // Each child's last child must carry at least one attribute; its first attribute's
            // trimmed value is used as a resource key, and the stored text comes from the running
            // WPF application's resources, not from the file.
            try
            {
                // 設定ファイルを取ってDocumentElementを読み込む
                XmlDocument docXmlIn = new XmlDocument();
                CIwFile.Load(ref docXmlIn, i_propertyFilePath, false);
                XmlNode root = docXmlIn.DocumentElement;

                // DocumentElement直下のノードを走査する
                if (root != null)
                {
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        //// x:Uidを読み込んで文言情報を取得する。  
                        string textKey = root.ChildNodes[i].LastChild.Attributes[0].Value.Trim();
                        // The as cast keeps only string resources: a missing key or a non-string
                        // resource gives null and the entry is skipped. This lookup needs
                        // System.Windows.Application.Current to be set.
                        string value = System.Windows.Application.Current.Resources[textKey] as string;

                        // 無かったら足しこむ
                        if (textKey != null && value != null && !m_properties.ContainsKey(textKey))
                        {
                            m_properties.Add(textKey, value);
                        }
                    }
                }
            }
            catch (ArgumentException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (IOException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (NotSupportedException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (System.Security.SecurityException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (UnauthorizedAccessException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (XmlException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// プロパティファイルを読み込む.
        /// （ラベルや文言のプロパティファイルに使用する。）
        /// </summary>
        /// <param name="i_propertyFilePath">プロパティファイルのパス</param>
        /// <param name="i_propertyName">プロパティファイルの値を取得するための属性名</param>
        /// <param name="i_value">プロパティファイルの値を格納するための属性名</param>
        public void load(string i_propertyFilePath, string i_propertyName, string i_value)
        {
            try
            {
                // 設定ファイルを取ってDocumentElementを読み込む
                XmlDocument docXmlIn = new XmlDocument();
                CIwFile.Load(ref docXmlIn, i_propertyFilePath, false);
                XmlNode root = docXmlIn.DocumentElement;

                // DocumentElement直下のノードを走査する
                if (root != null)
                {
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        // Works on attributes of each direct child; for example, with
                        // i_propertyName "key" and i_value "value", an element <item key="A"
                        // value="1"/> stores A mapped to 1, and children lacking either attribute
                        // are skipped.
                        XmlAttributeCollection attrs = root.ChildNodes[i].Attributes;
                        XmlNode attrName = attrs.GetNamedItem(i_propertyName);
                        XmlNode attrValue = attrs.GetNamedItem(i_value);

                        // 無かったら足しこむ
                        if (attrName != null && attrValue != null && !m_properties.ContainsKey(attrName.Value))
                        {
                            m_properties.Add(attrName.Value, attrValue.Value);
                        }
                    }
                }
            }
            catch (ArgumentException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (IOException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (NotSupportedException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (System.Security.SecurityException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (UnauthorizedAccessException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (XmlException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// メッセージ用プロパティ読み込み
        /// </summary>
        /// <param name="i_propertyFilePath">プロパティファイルのパス</param>
        public void loadMessages(string i_propertyFilePath)
        {
            try
            {
                // Expects MessageData elements directly under the root, each with an x:Uid
                // attribute, a first child holding the message text, a MessageBoxImage child, and
                // a MessageButton child that contains MessageBoxButton and MessageBoxResult.
                XmlDocument docXmlIn = new XmlDocument();
                CIwFile.Load(ref docXmlIn, i_propertyFilePath, false);
                XmlNode root = docXmlIn.DocumentElement;
                if (root != null)
                {
                    // This relative name matches only children of the root named MessageData;
                    // other elements are ignored.
                    XmlNodeList nodeList = root.SelectNodes("MessageData");
                    foreach (XmlNode nodes in nodeList)
                    {
                        XmlNode uidNode = nodes.Attributes.GetNamedItem("x:Uid");
                        // The message text comes from whichever child comes first, not from a
                        // child found by name.
                        string messageValue = nodes.FirstChild.InnerText;
                        string imageValue = nodes.SelectSingleNode("MessageBoxImage").InnerText;
                        XmlNode buttonNode = nodes.SelectSingleNode("MessageButton");
                        string buttonValue = buttonNode.SelectSingleNode("MessageBoxButton").InnerText;
                        string resultValue = buttonNode.SelectSingleNode("MessageBoxResult").InnerText;

                        // Keyed by the x:Uid value; a repeated Uid later in the file, or in a file
                        // loaded later into the same instance, is dropped.
                        if (!m_scanMessageProperties.ContainsKey(uidNode.Value))
                        {
                            CDtMessageData messageData = new CDtMessageData(messageValue, buttonValue, imageValue, resultValue);
                            m_scanMessageProperties.Add(uidNode.Value, messageData);
                        }
                    }
                }
            }
            catch (ArgumentException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (IOException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (NotSupportedException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (System.Security.SecurityException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (UnauthorizedAccessException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (XmlException exception)
            {
                this.m_logger.LogErrorException(exception);
                throw;
            }
            catch (XPathException exception)
            {
                // Only this loader runs XPath queries, so only it catches XPathException.
                this.m_logger.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// 指定キーに対応するプロパティを返却する
        /// </summary>
        /// <param name="i_key">プロパティのキー</param>
        /// <returns></returns>
        public string GetProperty(string i_key)
        {
            // Returns null for an absent key; CDtModuleIDManager relies on that null to apply its
            // fallback.
            if (m_properties.ContainsKey(i_key))
            {
                return m_properties[i_key];
            }

            return null;
        }

        /// <summary>
        /// 指定キーに対応するプロパティを返却する。
        /// キーに対応するプロパティがなければ、defaultValueで指定された値を返却する。
        /// </summary>
        /// <param name="i_key">プロパティのキー</param>
        /// <param name="i_defaultValue">該当プロパティが見つからなかった場合にデフォルトで返却する値</param>
        /// <returns>i_keyに対応するプロパティを返却する</returns>
        public string GetProperty(string i_key, string i_defaultValue)
        {
            if (m_properties.ContainsKey(i_key))
            {
                return m_properties[i_key];
            }

            // The default is returned only when the key is absent; a stored value, even an empty
            // one, wins.
            return i_defaultValue;
        }

        /// <summary>
        /// スキャンメッセージ用プロパティ取得
        /// </summary>
        /// <param name="i_key">プロパティのキー</param>
        /// <returns>スキャンメッセージ用プロパティ</returns>
        public CDtMessageData GetScanMessageProperty(string i_key)
        {
            if (m_scanMessageProperties.ContainsKey(i_key))
            {
                // A copy is returned because CDtMessageStrings rewrites Message on the result;
                // handing out the stored object would alter every later lookup of the same key.
                return new CDtMessageData(m_scanMessageProperties[i_key]);
            }

            // Null is how CDtMessageStrings learns that the key is unknown.
            return null;
        }
    }
}
