/*
 * Reads an XML file whose root children name WPF resource keys, resolves those keys against the
 * running application's resources, and keeps the key-to-string pairs in a dictionary. Load opens
 * the file through loadXmlFile, which turns any read failure into CDtXmlAccessFailedException, and
 * then fills the dictionary. GetProperty and GetProperties only read what Load stored.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using Selnevel.iW.Common.Exception;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.Common.Utility
{
    class CDtBrowserReservedWordsData
    {
        /// <summary>
        /// Maps each resource key to its resolved string; the first entry for a key is kept and
        /// later duplicates are ignored.
        /// </summary>
        private Dictionary<string, string> m_properties;
        private CIwLogger m_logger = CIwLogManager.GetLogger("MCU");

        private int m_xmlFileId = CDtBrowserReservedWordsConstants.BROWSER_RESERVED_WORDS_XML_ID;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtBrowserReservedWordsData()
        {
            m_properties = new Dictionary<string, string>();
        }

        public void Load(string i_propertyFilePath)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                XmlDocument doc = new XmlDocument();
                loadXmlFile(ref doc, i_propertyFilePath);


                XmlNode info = doc.DocumentElement;

                if (info != null)
                {
                    for (System.Int32 i = 0; i < info.ChildNodes.Count; i++)
                    {
                        XmlNode child = info.ChildNodes[i];

                        string name = "";
                        string value = "";
                        // Only children whose first child node is an element are scanned; for any
                        // other child, name and value keep their initial values.
                        if (child.FirstChild is XmlElement)
                        {

                            foreach (XmlNode property in child.ChildNodes)
                            {
                                // If a child holds several DynamicResource elements, each one
                                // overwrites name and value, so the last one wins.
                                if (property.Name.Equals("DynamicResource"))
                                {
                                    // The key is the element's first attribute, whatever its name,
                                    // so the element must carry at least one attribute.
                                    name = property.Attributes[0].Value.Trim();
                                    // This needs a WPF Application object. A missing resource, or
                                    // one that is not a string, yields null, and the pair is then
                                    // skipped below.
                                    value = Application.Current.Resources[name] as string;
                                }
                            }
                        }
                        if (name != null && value != null)
                        {
                            if (!m_properties.ContainsKey(name))
                            {
                                m_properties.Add(name, value);
                            }
                        }
                    }
                }                
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public string GetProperty(string i_key)
        {
            if (m_properties.ContainsKey(i_key))
            {
                return m_properties[i_key];
            }
            return null;
        }

        /// <summary>
        /// Only the resolved values are returned, not the resource keys, in the dictionary's
        /// enumeration order.
        /// </summary>
        public IList<string> GetProperties()
        {
            IList<String> propertiesList = new List<String>();
            if (propertiesList != null)
            {
                foreach (KeyValuePair<string, string> kvp in m_properties)
                {
                    propertiesList.Add(kvp.Value);
                }
            }
            return propertiesList;
        }

        /// <summary>
        /// Load XML file.
        /// </summary>
        /// <param name="i_loadDocument">Load document</param>
        /// <param name="i_xmlFileName">XML file path</param>
        public void loadXmlFile(ref XmlDocument i_loadDocument, String i_xmlFileName)
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Any failure here, such as a missing file or malformed XML, is logged and
                // rethrown as CDtXmlAccessFailedException with module id "MCU" and return code 1;
                // the original becomes the inner exception.
                i_loadDocument.Load(i_xmlFileName);
            }
            catch (System.Exception exp)
            {
                m_logger.LogError("Xml_Read_NG:{0}", m_xmlFileId);
                m_logger.LogErrorException(exp);
                throw new CDtXmlAccessFailedException(exp.Message, exp, CDtBrowserReservedWordsConstants.BROWSER_RESERVED_WORDS_INCLUDE_MODULE_ID, 1);
            }
            finally
            {
                // This runs on success and on failure alike, so the file id is logged at level 15
                // either way.
                m_logger.LogComment(CIwLogLevel.LOG_LEVEL_15, "Load_File_ID:{0}", m_xmlFileId);
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


    }
}
