/*
 * Loads and saves one boolean flag kept in a small XML file. The file's root element is
 * FaxLibraryCondition, and its single RegisteredFaxLibrary child holds the flag in a value
 * attribute. SetInitialNodeData reads the flag into m_isRegisteredFaxLibrary and records in
 * IsSuccessReadSettingFile whether the read worked. SaveFaxLibraryConditionXmlDocument builds a
 * new document from the current flag through saveFaxLibraryConditionDataToXmlNodes and writes it
 * out. The flag field is the only state the two paths share, so a save after a failed load writes
 * whatever value the field held before the load.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    public class CDtFaxLibraryConditionXmlDocument
    {
        /// <summary>
        /// Stays false until a successful load or the property setter changes it.
        /// </summary>
        bool m_isRegisteredFaxLibrary;

        const string FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION = "FaxLibraryCondition";
        const string FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY = "RegisteredFaxLibrary";

        const string FAXLIBRARY_XMLATTRIBUTE_VALUE = "value";

        public bool IsRegisteredFaxLibrary
        {
            get { return m_isRegisteredFaxLibrary; }
            set { m_isRegisteredFaxLibrary = value; }
        }

        /// <summary>
        /// Starts true, so an instance that never loaded still reports success; only a load that
        /// throws sets it to false.
        /// </summary>
        public bool IsSuccessReadSettingFile { get; set; } = true;

        public CDtFaxLibraryConditionXmlDocument()
        {

        }

        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var doc = new XmlDocument();

                CDtXmlFileAccess.Load(ref doc, i_path, false);

                XmlNode rootNode = doc.DocumentElement;

                // Rejects a document with no root element or with a root of another name; the name
                // comparison is case-sensitive.
                if ((rootNode == null) || (!rootNode.Name.Equals(FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION)))
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "FaxLibraryCondition data don't exist."));
                }

                // A bare name in SelectNodes matches only direct children of the root, so a
                // RegisteredFaxLibrary element nested deeper is not counted.
                XmlNodeList registeredFaxLibraryNodes = rootNode.SelectNodes(FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY);

                // Rejects both a missing RegisteredFaxLibrary element and a duplicate one.
                if (registeredFaxLibraryNodes.Count != 1)
                {
                    throw new FormatException(string.Format(Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "registeredFaxLibrarytNodes Node Count isn't 1."));
                }

                XmlNode positionNode = registeredFaxLibraryNodes[0].Attributes.GetNamedItem(FAXLIBRARY_XMLATTRIBUTE_VALUE);

                // bool.Parse accepts True or False in any letter case. A missing value attribute
                // leaves positionNode null and the dereference throws, as does any other text, and
                // both failures end in the catch below.
                m_isRegisteredFaxLibrary = bool.Parse(positionNode.Value);

                IsSuccessReadSettingFile = true;
            }
            catch (Exception e)
            {
                // Every failure, including the FormatExceptions above, is logged, marks the read
                // as failed and is rethrown as CDtBrowserXmlLoadException with the original as its
                // inner exception.
                CDtDefines.Logger.LogErrorException(e);
                IsSuccessReadSettingFile = false;
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        public void SaveFaxLibraryConditionXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var doc = saveFaxLibraryConditionDataToXmlNodes();

                var dxfAccess = new CDtXmlFileAccess();

                dxfAccess.SaveXmlFile(doc, i_xmlFilePath);
            }
            catch (Exception e)
            {
                // Errors from building or writing the document are logged only, so the method
                // returns normally even when nothing was written.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        private XmlDocument saveFaxLibraryConditionDataToXmlNodes()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                var doc = new XmlDocument();

                XmlNode fLCNode = doc.CreateElement(FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION);
                doc.AppendChild(fLCNode);

                XmlNode rFLNode = doc.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY, null);
                XmlAttribute valueAttribute = doc.CreateAttribute(FAXLIBRARY_XMLATTRIBUTE_VALUE);

                // Writes the flag as TRUE or FALSE; bool.Parse on load accepts either case, so the
                // value round-trips.
                valueAttribute.Value = m_isRegisteredFaxLibrary.ToString(CultureInfo.InvariantCulture).ToUpperInvariant();
                rFLNode.Attributes.Append(valueAttribute);

                fLCNode.AppendChild(rFLNode);

                return doc;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
