/*
 * Wraps an iwx document held as XML. LoadToMemory must run first: it parses Stream into XmlDoc,
 * keeps the first DocumentHeaderProperties element and reads the Version of /Root/Iwz.
 * SetProperty, RemoveProperty and GetProperty then add, delete and read ItemProperty elements
 * under that header node. GetProperty also reports annotation names as present whenever the header
 * holds any annotation. CreateNewIwz writes a new file at FilePath from the template text, and
 * CDtFolderIwz reuses all of this for folder documents.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// CDtFileIwz class provides specific methods for CDtAbstractIwz class to operate iwx document file.
    /// </summary>
    internal class CDtFileIwz : CDtAbstractIwz
    {
        /// <summary>
        /// iwx file extension without comma.
        /// </summary>
        private const string FILE_EXTENSION_WITHOUT_COMMA = "iwx";

        /// <summary>
        /// DocumentHeaderProperties node name.
        /// </summary>
        protected const string XMLNODENAME_DOCUMENT_HEADER_PROPERTIES = "DocumentHeaderProperties";
        protected const string XPATH_IWZNODE = "/Root/Iwz";
        protected const string XMLATTRIBUTE_VERSION = "Version";

        /// <summary>
        /// -1 means not yet counted. hasAnnotation fills this on first use and reuses it
        /// afterwards, so later header changes made through this instance are not recounted.
        /// </summary>
        private int m_annotationCount = -1;
        /// <summary>
        /// Set by the public constructors to the extension without its dot, "iwx" for this class.
        /// </summary>
        private string m_iwzHeadType = "";

        /// <summary>
        /// CDtFileIwz standard constructor.
        /// </summary>
        protected CDtFileIwz()
        {
        }

        /// <summary>
        /// CDtFileIwz constructor.
        /// </summary>
        /// <param name="i_filePath">File path.</param>
        public CDtFileIwz(string i_filePath)
        {
            FilePath = i_filePath;
            IwzHeadType = FILE_EXTENSION_WITHOUT_COMMA;
        }

        /// <summary>
        /// Override base.LoadToMemory method.
        /// </summary>
        public override void LoadToMemory()
        {
            // A fresh XmlDocument replaces any earlier one. XML parse errors are logged and
            // rethrown unchanged; other errors pass through unlogged.
            XmlDoc = new XmlDocument();
            try
            {
                XmlDoc.Load(Stream);
            }
            catch (System.Xml.XmlException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }

            // Only the first DocumentHeaderProperties element anywhere in the document is used. If
            // there is none, the indexer yields null and the property methods have no header node
            // to work on.
            DocumentHeaderPropertiesNode = XmlDoc.GetElementsByTagName(XMLNODENAME_DOCUMENT_HEADER_PROPERTIES)[0];

            // Without a /Root/Iwz node, IwzVersion keeps its previous value; with one but no
            // Version attribute, it becomes empty.
            XmlNode iwzNode = XmlDoc.SelectSingleNode(XPATH_IWZNODE);
            if (null != iwzNode)
            {
                XmlAttribute docVersion = iwzNode.Attributes[XMLATTRIBUTE_VERSION];
                IwzVersion = (null != docVersion) ? docVersion.Value : string.Empty;
            }
        }

        /// <summary>
        /// Set property.
        /// </summary>
        /// <param name="i_itemProperties">Item properties.</param>
        public void SetProperties(IList<CDtItemProperty> i_itemProperties)
        {
            foreach (CDtItemProperty itemProperty in i_itemProperties)
            {
                SetProperty(itemProperty);
            }
        }

        /// <summary>
        /// Set property.
        /// </summary>
        /// <param name="i_itemProperty">Item property.</param>
        public void SetProperty(CDtItemProperty i_itemProperty)
        {
            // Any existing element for this property is removed first. A null or empty-string
            // value therefore leaves the property deleted, and any other value replaces it with
            // one new element appended at the end of the header.
            removeItemPropertyElementFromXmlNode(DocumentHeaderPropertiesNode, i_itemProperty);

            if (null != i_itemProperty.Value)
            {
                if (i_itemProperty.Value is string
                    && string.IsNullOrEmpty((string)i_itemProperty.Value))
                {
                    return;
                }

                // The element is built from the matching description, if there is one, carrying
                // this property's value.
                XmlElement itemPropertyElement = ConvertItemPropertyToXmlElement(SearchFromPropertyDescriptions(i_itemProperty), XmlDoc);
                DocumentHeaderPropertiesNode.AppendChild(itemPropertyElement);
            }
        }

        /// <summary>
        /// Remove property.
        /// </summary>
        /// <param name="i_removeItemPropertyName">Remove item property name.</param>
        public void RemoveProperty(string i_removeItemPropertyName)
        {
            removeItemPropertyElementFromXmlNode(DocumentHeaderPropertiesNode, i_removeItemPropertyName);
        }

        /// <summary>
        /// Remove properties.
        /// </summary>
        /// <param name="i_removeItemPropertyNames">Remove item property names.</param>
        public void RemoveProperties(IList<string> i_removeItemPropertyNames)
        {
            foreach (string itemPropertyName in i_removeItemPropertyNames)
            {
                RemoveProperty(itemPropertyName);
            }
        }

        /// <summary>
        /// Get property.
        /// </summary>
        /// <param name="i_itemName">Name.</param>
        /// <param name="o_valueString">String ref of value.</param>
        /// <returns>If get property success.Return true;else reture false.</returns>
        public bool GetProperty(string i_itemName, ref string o_valueString)
        {
            bool fetchResult = false;
            int itemIndex = -1;
            // A negative index means no element has that name. A found element with no text leaves
            // fetchResult false and o_valueString unchanged.
            itemIndex = getPropertyIndex(DocumentHeaderPropertiesNode, i_itemName);

            if (0 <= itemIndex)
            {
                XmlElement item = (XmlElement)DocumentHeaderPropertiesNode.ChildNodes[itemIndex];
                fetchResult = GetItemPropertyValueString(item, ref o_valueString);
            }

            // A name of "Selnevel.elroVo.Annotation" plus 1 to 3 digits reports success with an
            // empty value when the header holds any annotation. For example, "...Annotation7"
            // matches but "...Annotation1000" does not.
            if (!fetchResult)
            {
                string regex = "^Selnevel.elroVo.Annotation\\d{1,3}$";
                if (Regex.IsMatch(i_itemName, regex) && hasAnnotation(DocumentHeaderPropertiesNode))
                {
                    fetchResult = true;
                    o_valueString = string.Empty;
                }
            }

            return fetchResult;
        }

        /// <summary>
        /// Parses the header's XML once, counts the descendant ItemProperty elements whose ItemName
        /// is an annotation name, and caches the count in m_annotationCount.
        /// </summary>
        private bool hasAnnotation(XmlNode items)
        {
            if (m_annotationCount == -1)
            {
                var itemPropertySelect = XElement.Parse(items.OuterXml);
                string antRegex = "^Selnevel.elroVo.Annotation\\d{1,3}$";
                m_annotationCount = itemPropertySelect
                    .Descendants(NodeNameItemPropertyElement)
                    .Count(x => Regex.IsMatch(x.Attribute(AttributeNameItemName).Value, antRegex));
            }

            return m_annotationCount > 0;
        }

        #region abstract

        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.Local.Template.iwx.xml"; }
        }

        protected override IList<string> getTemplateFilePath()
        {
            return new List<string>();
        }

        /// <summary>
        /// Create new iwz file.
        /// </summary>
        public override void CreateNewIwz()
        {
            // The template text is loaded before the file is created. Once the StreamWriter exists
            // it owns the stream, so fstream is cleared and the finally block only closes the
            // stream when a failure came before that point.
            FileStream fstream = null;
            try
            {
                string templateContentString = loadTemplate();
                fstream = Win32FileCreate(FilePath);

                // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark.
                using (StreamWriter fileWriter = new StreamWriter(fstream, Encoding.Unicode))
                {
                    fstream = null;
                    // Write with an argument treats the template as a composite format string:
                    // each {0} becomes an empty string here, and any literal braces in the
                    // template must be doubled.
                    fileWriter.Write(templateContentString, string.Empty);
                    fileWriter.Close();
                }
            }
            finally
            {
                if (null != fstream)
                {
                    fstream.Close();
                    fstream.Dispose();
                    fstream = null;
                }
            }
        }
        #endregion abstract

        /// <summary>
        /// Gets file extension.
        /// </summary>
        public static string FileExtension
        {
            get { return ".iwx"; }
        }

        /// <summary>
        /// Appends ".iwx" without checking for an existing extension: "doc" gives "doc.iwx" and
        /// "doc.iwx" gives "doc.iwx.iwx".
        /// </summary>
        public static string MakeIwzPathString(string i_filePath)
        {
            return i_filePath + FileExtension;
        }

        private XmlNode DocumentHeaderPropertiesNode { get; set; }
        public string IwzVersion { get; set; }

        protected string IwzHeadType
        {
            get { return m_iwzHeadType; }
            set { m_iwzHeadType = value; }
        }

        public CDtCabinetItemPropertyDefinition PropertyDescriptions { get; }

        /// <summary>
        /// Looks for a description with exactly the same Item name, case-sensitive, first among
        /// basic and then among extension properties. On a match it returns a clone of that
        /// description without its value, plus this property's Value. With no descriptions or no
        /// match, the argument itself is returned.
        /// </summary>
        protected CDtItemProperty SearchFromPropertyDescriptions(CDtItemProperty i_itemProperty)
        {
            if (null == PropertyDescriptions)
            {
                return i_itemProperty;
            }

            CDtItemProperty descriptionsItemProperty = null;
            if (null != PropertyDescriptions.BasicProperties)
            {
                try
                {
                    // Single throws InvalidOperationException when there is no match or more than
                    // one; the exception is logged and the extension list is tried next.
                    descriptionsItemProperty = PropertyDescriptions.BasicProperties.Single(x => x.Item == i_itemProperty.Item);
                    if (null != descriptionsItemProperty)
                    {
                        descriptionsItemProperty = descriptionsItemProperty.CloneExceptValue();
                        descriptionsItemProperty.Value = i_itemProperty.Value;
                    }
                }
                catch (InvalidOperationException ex) // sequence doesn't contain any match found.
                {
                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                }
            }

            if (null == descriptionsItemProperty
                && null != PropertyDescriptions.ExtensionProperties)
            {
                try
                {
                    descriptionsItemProperty = PropertyDescriptions.ExtensionProperties.Single(x => x.Item == i_itemProperty.Item);
                    if (null != descriptionsItemProperty)
                    {
                        descriptionsItemProperty = descriptionsItemProperty.CloneExceptValue();
                        descriptionsItemProperty.Value = i_itemProperty.Value;
                    }
                }
                catch (InvalidOperationException ex) // sequence doesn't contain any match found.
                {
                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                }
            }

            if (null == descriptionsItemProperty)
            {
                // Set as document property.
                descriptionsItemProperty = i_itemProperty;
            }

            return descriptionsItemProperty;
        }

        /// <summary>
        /// Returns the value of the element's first child, as with a text node. A missing child, or
        /// one without a value such as a nested element, gives false and leaves o_valueString
        /// unchanged. A null element throws CDtArgumentException.
        /// </summary>
        internal static bool GetItemPropertyValueString(XmlElement i_element, ref string o_valueString)
        {
            if (null == i_element)
            {
                throw CDtArgumentException.NewInstance("Argument i_element is null.");
            }

            bool fetchResult = false;
            if (null != i_element.FirstChild && null != i_element.FirstChild.Value)
            {
                o_valueString = i_element.FirstChild.Value;
                fetchResult = true;
            }

            return fetchResult;
        }
    }

}
