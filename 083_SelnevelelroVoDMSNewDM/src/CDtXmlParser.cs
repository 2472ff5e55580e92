using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Parses XML nodes.
    /// </summary>
    internal class CDtXmlParser
    {
        const string XML_NAMESPACE_SOAP = "http://schemas.microsoft.com/sharepoint/soap/";
        const string XML_NAMESPACE_SOAP_DIR = "http://schemas.microsoft.com/sharepoint/soap/directory/";

        /// <summary>
        /// Only static members are used, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private CDtXmlParser()
        {
        }

        /// <summary>
        /// Parses Xml which BACKUP library property nodes.
        /// </summary>
        public static XmlNodeList ParseListPropertyNodes(XmlNode i_listNode)
        {
            var nsq = new XmlNamespaceManager(i_listNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_listNode.SelectNodes("/", nsq);
        }
        /// <summary>
        /// Parses Xml node which are fields attribute of BACKUP library.
        /// </summary>
        public static XmlNodeList ParseListFieldsNodes(XmlNode i_listNode)
        {
            var nsq = new XmlNamespaceManager(i_listNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_listNode.SelectNodes("soap:Fields/soap:Field", nsq);
        }
        /// <summary>
        /// Parses Xml node which are fields attribute of BACKUP library which is in ExtensionFields.
        /// </summary>
        public static XmlNodeList ParseListExtensionFieldsNodes(XmlNode i_listNode)
        {
            var nsq = new XmlNamespaceManager(i_listNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_listNode.SelectNodes("soap:Fields/soap:Field[@Group='CWSUserIndex']", nsq);
        }
        /// <summary>
        /// Parses Xml node which are choices attribute of FIELD node of BACKUP library.
        /// </summary>
        public static XmlNodeList ParseFieldChoiceNodes(XmlNode i_fieldNode)
        {
            var nsq = new XmlNamespaceManager(i_fieldNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_fieldNode.SelectNodes("soap:CHOICES/soap:CHOICE", nsq);
        }
        /// <summary>
        /// Parses ListItems Data node from result value which executes GetListItems.
        /// </summary>
        public static XmlNode ParseListItemsData(XmlNode i_listItemsNode)
        {
            var doc = new XmlDocument();
            // The inner XML is parsed into a document of its own so the rowset prefixes can be
            // bound. Line feeds are removed first, including any inside attribute values.
            var str = i_listItemsNode.InnerXml.Replace("\n", "");
            doc.LoadXml(str);

            var nsq = new XmlNamespaceManager(doc.NameTable);
            nsq.AddNamespace("z", "#RowsetSchema");
            nsq.AddNamespace("rs", "urn:schemas-microsoft-com:rowset");

            return doc.SelectSingleNode("/rs:data", nsq);
        }

        /// <summary>
        /// Parses ListItems node from result value which executes GetListItems.
        /// </summary>
        public static XmlNodeList ParseListItems(XmlNode i_listItemsNode)
        {
            // Each call loads into a document and namespace manager of its own, so the returned
            // nodes stay valid while other calls run.
            var str = i_listItemsNode.InnerXml.Replace("\n", "");
            var doc = new XmlDocument();
            doc.LoadXml(str);

            var nsq = new XmlNamespaceManager(doc.NameTable);
            nsq.AddNamespace("z", "#RowsetSchema");
            nsq.AddNamespace("rs", "urn:schemas-microsoft-com:rowset");

            // Note : SelectNodes is faster than SelectSingleNode in single data.
            // SelectSingleNode takes five times as long as SelectNodes.

            return doc.SelectNodes("/rs:data/z:row", nsq);
        }
        /// <summary>
        /// Parse a element of CDtXmlNode form 
        ///  which having a element which is equal td an attribue value of CDtItem.
        /// </summary>
        public static XmlNode ParseListItem(XmlNodeList i_listItemsNode, CDtItem i_item)
        {
            foreach (XmlNode node in i_listItemsNode)
            {
                // Caution is required in the contents of the belows. 
                //  The attribute value and the data value that ColDtItem has should be compared just like FileLeafName. (There is no effect on the content of the property) 
                //  The values you want to return items, however, must equal Location.

                var wsFIleRef = node.Attributes["ows_FileLeafRef"].Value; // == like ColCXDocLib ;ISSB000905.xlsx
                // The value is read as "<id>;#<name>". idx points just past ";#", so "12;#a.xlsx"
                // gives idx 4 and the name "a.xlsx".
                int idx = wsFIleRef.IndexOf(";#", System.StringComparison.OrdinalIgnoreCase) + ";#".Length;
                if (CDtItemParser.GetFileLeafName(i_item).Equals(wsFIleRef.Substring(idx), System.StringComparison.OrdinalIgnoreCase)) // == like ISSB000905.xlsx
                {
                    return node;
                }
            }

            // Thrown when no row matches, which includes an empty row list.
            throw CDtItemNotFoundException.NewInstance(
                string.Format(CultureInfo.CurrentCulture, "Specified item doesn't exist. [url=\"{0}\"]", i_item.Location));
        }
        /// <summary>
        /// Parses Xml node which is a version.
        /// </summary>
        public static XmlNodeList ParseVersionNodes(XmlNode i_versionNode)
        {
            var nsq = new XmlNamespaceManager(i_versionNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_versionNode.SelectNodes("/soap:result", nsq);
        }
        /// <summary>
        /// Parses Xml node which is in GetListCollection result.
        /// </summary>
        public static XmlNodeList ParseListsVersionNodes(XmlNode i_versionNode)
        {
            var nsq = new XmlNamespaceManager(i_versionNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            return i_versionNode.SelectNodes("/soap:Version", nsq);
        }
        /// <summary>
        /// Parses Xml node which are ContentTypes.
        /// </summary>
        public static XmlNodeList ParseContentTypesNode(XmlNode i_contentTypesNode)
        {
            var doc = new XmlDocument();
            var nsq = new XmlNamespaceManager(doc.NameTable);
            //NOTE:#RowsetSchema(:z)は存在しない
            nsq.AddNamespace("rs", XML_NAMESPACE_SOAP);

            // This is a relative path, so only ContentType children of the given node named
            // CWSDocument are returned.
            return i_contentTypesNode.SelectNodes("rs:ContentType[@Name='CWSDocument']", nsq);
        }

        /// <summary>
        /// Parses Xml node which is a result.
        /// </summary>
        public static XmlNode ParseResultNode(XmlNode i_resultNode)
        {
            var nsq = new XmlNamespaceManager(i_resultNode.OwnerDocument.NameTable);
            nsq.AddNamespace("soap", XML_NAMESPACE_SOAP);

            // The path is absolute, so it is evaluated from the root of the node's document, not
            // from the node itself.
            return i_resultNode.SelectSingleNode("/soap:Result/soap:ErrorCode", nsq);
        }

        /// <summary>
        /// Captures "0x" followed by exactly eight hex digits. For example, "failed 0x1234ABCD
        /// here" yields "0x1234ABCD", and a longer hex run yields only its first eight digits.
        /// </summary>
        private static Regex s_rex = new Regex("(0x[0-9a-fA-F]{8})");

        public static string ParseErrorCodeFromSoapException(System.Web.Services.Protocols.SoapException ex)
        {
            var ret = "";
            // Lookup order: an errorcode element first, then a code found in the detail text, then
            // one found in the first detail element's text or in the exception message. A fault
            // without a detail element gives the code found in the message.
            if (ex.Detail == null)
            {
                return parseErrorCodeFromStringMessage(ex.Message);
            }
            var node = ex.Detail.SelectSingleNode("/errorcode");
            if (node != null)
            {
                ret = node.FirstChild.InnerText;
            }
            else
            {
                string exmess = ex.Detail.InnerText;

                if (!string.IsNullOrEmpty(exmess))
                {
                    ret = parseErrorCodeFromStringMessage(exmess);
                }
                // Also reached when the detail text is present but contains no code.
                if (string.IsNullOrEmpty(ret))
                {
                    exmess = parseErrorMessageFromSoapException(ex);
                    if (exmess == null)
                    {
                        exmess = ex.Message;
                    }
                    ret = parseErrorCodeFromStringMessage(exmess);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the node is null or has no such attribute.
        /// </summary>
        public static String GetAttributeValue(XmlNode i_node, string i_attributeName)
        {
            String value = null;
            if (null != i_node)
            {
                XmlAttribute attribute = i_node.Attributes[i_attributeName];
                if (null != attribute)
                {
                    value = attribute.Value;
                }
            }
            return value;
        }

        private static String parseErrorMessageFromSoapException(System.Web.Services.Protocols.SoapException i_ex)
        {
            XmlNode errorNode = i_ex.Detail.FirstChild;
            if (null != errorNode)
            {
                return errorNode.FirstChild.InnerText;
            }
            return null;
        }

        private static string parseErrorCodeFromStringMessage(string i_exMessage)
        {
            MatchCollection col = s_rex.Matches(i_exMessage);
            if (col.Count > 0)
            {
                return col[0].Value;
            }
            // Returns an empty string, not null, when nothing matches; callers test the result
            // with IsNullOrEmpty.
            return "";
        }
    }
}
