/*
 * Static helpers used by the settings configurators to build and read small XML settings
 * documents. One helper writes the declaration, a named root and a Version child. Two helpers add
 * missing elements or attributes below that root. The two readers convert node text back into a
 * few supported types and fall back to the caller's default when the node is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    internal static class CDtSettingConfiguratorUtility
    {
        /// <summary>
        /// XMLドキュメントに基本的なスキーマの構造を作成します。
        /// </summary>
        public static void CreateBaseXmlDocument(XmlDocument i_xmlDocument, string i_rootName, string i_version)
        {
            //ドキュメントの宣言部。
            XmlDeclaration docments = i_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The declaration is appended before the root, since XmlDocument accepts a declaration
            // only as its first node.
            i_xmlDocument.AppendChild(docments);

            //ルート要素。
            XmlElement root = i_xmlDocument.CreateElement(i_rootName);
            i_xmlDocument.AppendChild(root);

            //バージョン。
            XmlElement version = i_xmlDocument.CreateElement("Version");
            // Version is stored as plain text inside its own child element, not as an attribute.
            version.InnerText = i_version;
            root.AppendChild(version);
        }

        /// <summary>
        /// 指定されたXPathに要素を作成します。
        /// </summary>
        public static XmlElement CreateElement(XmlDocument i_xmlDocument, string i_xpath)
        {
            XmlElement parentElement = i_xmlDocument.DocumentElement;
            // Example: "A/B" splits into A then B, which creates A under the root with B inside
            // it, and returns B.
            IList<string> xpathNodeList = i_xpath.Split(new char[] { '/' });

            foreach (string xpathNode in xpathNodeList)
            {
                // Each segment gets a newly created element; existing children with the same name
                // are not looked up.
                XmlElement element = i_xmlDocument.CreateElement(xpathNode);
                parentElement.AppendChild(element);
                parentElement = element;
            }

            return parentElement;
        }

        /// <summary>
        /// 指定された各階層の親要素の属性を作成します。
        /// </summary>
        /// <param name="i_xmlDocumen">XmlDocument</param>
        /// <param name="i_xpath">Xpath</param>
        /// <param name="i_attributeName">属性名</param>
        public static XmlAttribute CreateAttribute(XmlDocument i_xmlDocumen, string i_xpath, string i_attributeName)
        {
            XmlAttribute attribute = i_xmlDocumen.CreateAttribute(i_attributeName);

            // The xpath is evaluated as given, so it must include the root name to find an
            // existing element.
            XmlElement parentElement = i_xmlDocumen.SelectSingleNode(i_xpath) as XmlElement;
            
            if (parentElement == null)
            {
               // A leading "Root/" is stripped because CreateElement already starts under the
               // document element; for example "ScanSetting/A" becomes "A".
               string rootPrefix = i_xmlDocumen.DocumentElement.Name + "/";
               parentElement = CreateElement(i_xmlDocumen, i_xpath.StartsWith(rootPrefix, StringComparison.Ordinal) ? i_xpath.Substring(rootPrefix.Length) : i_xpath);
            }
            // The attribute is attached with no value, so its text is empty until the caller sets
            // it.
            parentElement.SetAttributeNode(attribute);

            return attribute;
        }

        /// <summary>
        /// 指定した要素から値を取得します。
        /// </summary>
        public static T GetElementValue<T>(XmlDocument i_xmlDocument, string i_xpath, T i_defaultValue)
        {
            object returnValue = i_defaultValue;
            Type type = typeof(T);
            XmlNode xmlNode = i_xmlDocument.SelectSingleNode(i_xpath);

            if (null != xmlNode)
            {
                if (type.IsEnum)
                {
                    // Enum.Parse is case-sensitive here and throws on an empty or unknown name.
                    returnValue = Enum.Parse(type, xmlNode.InnerText);
                }
                else if (typeof(bool).Equals(type))
                {
                    bool returnBool = false;
                    // Text that is not "true" or "false" (case-insensitive) leaves the caller's
                    // default in place.
                    if (Boolean.TryParse(xmlNode.InnerText, out returnBool))
                    {
                        returnValue = returnBool;
                    }
                }
                else if (typeof(string).Equals(type))
                {
                    returnValue = xmlNode.InnerText;
                }
                else
                {
                    // Any other type throws only when the node exists; an absent node returns the
                    // default for any T.
                    throw new System.NotSupportedException("サポートしていない型が指定された。");
                }
            }

            return (T)returnValue;
        }

        /// <summary>
        /// 指定した各階層の親要素の属性から値を取得します。
        /// </summary>
        public static T GetAttributeValue<T>(XmlDocument i_xmlDocument, string i_xpath, string i_attributeName, T i_defaultValue)
        {
            object returnValue = i_defaultValue;
            Type type = typeof(T);
            // Example: xpath "S/Item" with attribute "count" becomes "S/Item[@count]", which
            // matches only elements that carry the attribute.
            string getXPath = string.Format(CultureInfo.InvariantCulture, "{0}[@{1}]", i_xpath, i_attributeName);
            XmlNode xmlNode = i_xmlDocument.SelectSingleNode(getXPath);

            if (null != xmlNode)
            {
                if (typeof(int).Equals(type))
               {
                      int returnInt = 0;
                      // A value that does not parse as an int keeps the default.
                      if (int.TryParse(xmlNode.Attributes[i_attributeName].InnerText, out returnInt))
                      {
                          returnValue = returnInt;
                   }
                }
                   else
                 {
                     throw new System.NotSupportedException("サポートしていない型が指定された。");
                 }
            }

               return (T)returnValue;
          }
    }
}
