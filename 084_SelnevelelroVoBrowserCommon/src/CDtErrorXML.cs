/*
 * Writes a list of error records to a new indented UTF-8 XML file and reads such a file back into
 * a list. CreateErrorXML builds a root element "IWDTUFMSG" holding one "Document" element, which
 * carries the optional DocumentID and the required MetaDataName. Under it, each record becomes an
 * "Error" element with TimeStamp, Code and optional Type attributes and the error string as its
 * text. GetErrorInfoFromXML expects that same layout and passes each parsed record to
 * AddErrorInfoCollection. Both methods use the round-trip "o" format for timestamps.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.IO;
    using System.Globalization;
    using System.Text;
    using System.Xml;

///<summary>
/// Error XML.
///</summary>
    public static class CDtErrorXML
    {
        /// <summary>
        /// Create Error XMl.
        /// </summary>
        /// <param name="i_errorInfoList">Error information list.</param>
        /// <param name="i_destinationFile">Absolute path of generated error XML.</param>
        /// <returns>Absolute path of generated xml file.</returns>
        public static string CreateErrorXML(CDtErrorInfoList i_errorInfoList, string i_destinationFile)
        {
            // Every argument check runs before any XML is built or any file is opened, so a
            // rejected call leaves nothing on disk.
            if (string.IsNullOrEmpty(i_destinationFile))
            {
                throw new ArgumentException("i_destinationFile argument is null or Empty.");
            }

            // Path.IsPathRooted is the only test applied for an absolute path.
            if (!Path.IsPathRooted(i_destinationFile))
            {
                throw new ArgumentException("i_destinationFile argument is not absolute path.");
            }

            // Do not overwrite.
            if (File.Exists(i_destinationFile))
            {
                throw new InvalidOperationException("i_destinationFile Exist");
            }

            if (i_errorInfoList == null)
            {
                throw new ArgumentException("i_errorInfoList argument is null.");
            }

            // MetaDataName must be present because GetErrorInfoFromXML reads that attribute
            // without a null check.
            if (string.IsNullOrEmpty(i_errorInfoList.MetaDataName))
            {
                throw new InvalidOperationException("MetaDataName is null or Empty.");
            }

            if (i_errorInfoList.ErrorInfoCollection == null)
            {
                throw new InvalidOperationException("ErrorInfoCollection  argument is null.");
            }

            XmlDocument xmlDocument = new XmlDocument();

            // Create Root
            XmlElement root = xmlDocument.CreateElement("IWDTUFMSG");

            // Create Document element
            XmlElement documentElement = xmlDocument.CreateElement("Document");

            // DocumentID is written only when non-empty, and on reading a missing attribute leaves
            // DocumentID unset.
            if (!string.IsNullOrEmpty(i_errorInfoList.DocumentID))
            {
                XmlAttribute documentIDAttri = xmlDocument.CreateAttribute("DocumentID");
                documentIDAttri.InnerText = i_errorInfoList.DocumentID;
                documentElement.Attributes.Append(documentIDAttri);
            }

            // Append to Element.
            XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("MetaDataName");
            xmlAttribute.InnerText = i_errorInfoList.MetaDataName;
            documentElement.Attributes.Append(xmlAttribute);

            // Create Error Info and Append to Error.
            foreach (CDtErrorInfo errorInfo in i_errorInfoList.ErrorInfoCollection)
            {
                // Create Error element
                XmlElement errorElement = xmlDocument.CreateElement("Error");
                xmlAttribute = xmlDocument.CreateAttribute("TimeStamp");
                // The "o" format keeps the DateTime kind and offset, so the ParseExact call with
                // RoundtripKind on read restores the same kind.
                xmlAttribute.InnerText = XmlConvert.ToString(errorInfo.TimeStamp, "o");
                errorElement.Attributes.Append(xmlAttribute);

                // Create Code attribute.
                xmlAttribute = xmlDocument.CreateAttribute("Code");
                xmlAttribute.InnerText = errorInfo.Code;
                errorElement.Attributes.Append(xmlAttribute);

                // Type is optional in the same way as DocumentID, and the reader checks for its
                // absence.
                if (!string.IsNullOrEmpty(errorInfo.ErrorType))
                {
                    XmlAttribute textAttribute = xmlDocument.CreateAttribute("Type");
                    textAttribute.InnerText = errorInfo.ErrorType;
                    errorElement.Attributes.Append(textAttribute);
                }

                // The error string is stored as element text, which XmlDocument escapes on save,
                // and InnerText returns it unescaped on read.
                errorElement.InnerText = errorInfo.ErrorString;
                documentElement.AppendChild(errorElement);
            }

            root.AppendChild(documentElement);

            // The tree is attached to the document only after all Error elements exist, so Save
            // writes the complete structure in one pass.
            xmlDocument.AppendChild(root);

            // The writer creates the destination file, which the earlier existence check
            // guarantees is new.
            using (XmlTextWriter w = new XmlTextWriter(i_destinationFile, Encoding.UTF8))
            {
                w.Formatting = Formatting.Indented;
                xmlDocument.Save(w);
            }

            return i_destinationFile;
        }

        /// <summary>
        /// Get Error Info from Xml file.
        /// </summary>
        /// <param name="i_src">Error Xml file path.</param>
        /// <returns>Error Information list.</returns>
        public static CDtErrorInfoList GetErrorInfoFromXML(string i_src)
        {
            if (string.IsNullOrEmpty(i_src))
            {
                throw new ArgumentException("i_src argument is null or Empty.");
            }

            if (!Path.IsPathRooted(i_src))
            {
                throw new ArgumentException("i_src argument is not absolute path.");
            }

            if (!File.Exists(i_src))
            {
                throw new InvalidOperationException("i_src does not Exist");
            }

            CDtErrorInfoList errorInfoList = new CDtErrorInfoList();

            XmlDocument xmldoc = new XmlDocument();

            // The file is parsed into xmldoc through CDtXmlFileAccess.Load.
            CDtXmlFileAccess.Load(ref xmldoc, i_src, false);

            // Only the first Document element under the root is read; any further ones are
            // ignored.
            XmlNode xmlNodeDocument = xmldoc.DocumentElement.SelectSingleNode("Document");

            if (xmlNodeDocument.Attributes["DocumentID"] != null)
            {
                errorInfoList.DocumentID = xmlNodeDocument.Attributes["DocumentID"].InnerText;
            }

            errorInfoList.MetaDataName = xmlNodeDocument.Attributes["MetaDataName"].InnerText;

            // Parse for Error Node.
            foreach (XmlNode errorNode in xmlNodeDocument.SelectNodes("Error"))
            {
                CDtErrorInfo errorInfo = new CDtErrorInfo();
                errorInfo.ErrorString = errorNode.InnerText;
                // TimeStamp and Code are required here, because the attribute lookups are used
                // without null checks.
                errorInfo.TimeStamp = DateTime.ParseExact(errorNode.Attributes["TimeStamp"].InnerText, "o", null, System.Globalization.DateTimeStyles.RoundtripKind);
                errorInfo.Code = errorNode.Attributes["Code"].InnerText;
                if (errorNode.Attributes["Type"] != null)
                {
                    errorInfo.ErrorType = errorNode.Attributes["Type"].InnerText;
                }

                errorInfoList.AddErrorInfoCollection(errorInfo);
            }

            // A Document with no Error children yields a list with DocumentID and MetaDataName set
            // but no records.
            return errorInfoList;
        }
    }
}
