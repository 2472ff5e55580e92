/*
 * Loads OutputBar.xml once into a lazily created single instance and answers two lookups against
 * it: a boolean flag and a table that maps character set names to code page numbers. The private
 * constructor runs initialize, which loads the file through CDtXmlFileAccess and leaves the
 * document null when one of the caught load errors occurs. Each lookup first checks for that null
 * document and for a root element named OutputBar. It then walks the tree depth-first:
 * getTargetNode returns the first element with a given name, and getTargetNodes collects every
 * match in document order. Missing data yields a default value or an empty table rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.CommonUI.FaxSendDialog;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// XmlDocument for OutputBar.xml.
    /// </summary>
    internal sealed class CDtOutputBarXmlDocument
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static CDtOutputBarXmlDocument s_instance;

        /// <summary>
        /// XmlDocument instance for OutputBar.xml.
        /// </summary>
        private XmlDocument m_outputBarXml;
        
        /// <summary>
        /// Node name of OutputBar.xml root.
        /// </summary>
        private const string XML_NODE_ROOT = "OutputBar";
        /// <summary>
        /// Node name of fax transmission destination addition.
        /// </summary>
        private const string XML_NODE_FAX_SEND_DIALOG_ADDRESS_ADD = "FaxSendAddressAdd";
        /// <summary>
        /// Node name of character code translate table.
        /// </summary>
        private const string XML_NODE_TRANS_TABLE = "TransTable";
        /// <summary>
        /// Attribute of specified code page system.
        /// </summary>
        private const string XML_ATTR_CODE_PAGE = "CodePage";
        /// <summary>
        /// Node name of character set in specifies code system.
        /// </summary>
        private const string XML_NODE_CHAR_SET = "CharSet";

        /// <summary>
        /// Default value for XML_NODE_FAX_SEND_DIALOG_ADDRESS_ADD.
        /// </summary>
        private const string DEFAULT_FAX_SEND_DIALOG_ADDRESS_ADD = "True";
        
        /// <summary>
        /// Prevents a default instance of the <see cref="CDtOutputBarXmlDocument"/> class from being created.
        /// </summary>
        private CDtOutputBarXmlDocument()
        {
            // The load runs before GetInstance stores the instance, so a load failure caught in
            // initialize still produces a cached instance, just one holding a null document. An
            // exception that initialize does not catch leaves s_instance null, so the next call
            // tries again.
            this.initialize();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <returns>Singleton instance.</returns>
        internal static CDtOutputBarXmlDocument GetInstance()
        {
            // Once created, the cached instance is reused by every later call, so the file is not
            // read again, even when the first load failed.
            if (s_instance == null)
            {
                s_instance = new CDtOutputBarXmlDocument();
            }

            return s_instance;
        }

        /// <summary>
        /// Gets the boolean data.
        /// </summary>
        /// <param name="dataType">Data type to get.</param>
        /// <returns>Data value acquired from data type.</returns>
        internal bool GetBooleanData(DtOutputBarBooleanData dataType)
        {
            // Declared outside the try so the finally block can log it. It stays null for any
            // dataType other than FaxSendDialogAddressAdd, which then leads to false below.
            string resultValue = null;

            try
            {
                // Log the function start.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "DataType={0}", new object[] { dataType });
                
                // Get the value from the data type.
                if (dataType == DtOutputBarBooleanData.FaxSendDialogAddressAdd)
                {
                    // Null here covers several cases: no document, the wrong root, no matching
                    // element, an element with no children, or a last child whose Value is null.
                    // For example, <FaxSendAddressAdd>False</FaxSendAddressAdd> yields "False".
                    resultValue = this.getTargetNodeValue(XML_NODE_FAX_SEND_DIALOG_ADDRESS_ADD);
                    if (resultValue == null)
                    {
                        // When the setting is absent, the flag defaults to "True".
                        resultValue = DEFAULT_FAX_SEND_DIALOG_ADDRESS_ADD;
                    }
                }

                // bool.Parse accepts "true" or "false" in any letter case. Any other non-empty
                // text throws FormatException, which is not caught here and leaves the method
                // after the finally block logs. An empty value gives false.
                if (!string.IsNullOrEmpty(resultValue))
                {
                    return bool.Parse(resultValue);
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // Log the function end.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Result={0}", new object[] { resultValue });
            }
        }

        /// <summary>
        /// Gets the table data.
        /// </summary>
        /// <param name="dataType">Data type to get.</param>
        /// <returns>Data value acquired from data type.</returns>
        internal IDictionary<string, int> GetTableData(DtOutputBarStringIntTableData dataType)
        {
            // Created before the try so the finally block can log Count. The caller always gets a
            // dictionary, empty when nothing qualifies, and never null.
            IDictionary<string, int> resultDictionary = new Dictionary<string, int>();

            try
            {
                // Log the function start.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "DataType={0}", new object[] { dataType });
                
                // Get the value from the data type.
                if (dataType == DtOutputBarStringIntTableData.AbkFileTransTable)
                {
                    // Returns every TransTable element anywhere under the root, including nested
                    // ones, in document order. It returns null only when the document or the root
                    // is unusable.
                    IXPathNavigable[] outputBarNodes = this.getTargetNodes(XML_NODE_TRANS_TABLE);
                    if (outputBarNodes != null)
                    {
                        foreach (XmlNode outputBarNode in outputBarNodes)
                        {
                            XmlElement outputBarTableElement = outputBarNode as XmlElement;
                            // Only the first child is examined. It must be a CharSet element with
                            // non-empty text, so an entry whose CharSet is not the first child is
                            // skipped.
                            if (outputBarNode.HasChildNodes && 
                                outputBarNode.FirstChild.Name.Equals(XML_NODE_CHAR_SET) &&
                                !string.IsNullOrEmpty(outputBarNode.FirstChild.InnerText) &&
                                (outputBarTableElement != null))
                            {
                                // GetAttribute returns an empty string when CodePage is missing,
                                // and the check below then skips the entry without logging.
                                string codePageString = outputBarTableElement.GetAttribute(XML_ATTR_CODE_PAGE);
                                
                                try
                                {
                                    if (!string.IsNullOrEmpty(codePageString))
                                    {
                                        // Parsing uses the invariant culture. For example,
                                        // CodePage="932" yields 932. "abc" raises FormatException
                                        // and "99999999999" raises OverflowException; both are
                                        // logged, and only that entry is dropped while the loop
                                        // goes on.
                                        int codePage = int.Parse(codePageString, CultureInfo.InvariantCulture);
                                        string charSet = outputBarNode.FirstChild.InnerText;
                                    
                                        // A second TransTable with the same CharSet text makes Add
                                        // throw ArgumentException. Neither handler below catches
                                        // it, so it propagates out of GetTableData.
                                        resultDictionary.Add(charSet, codePage);
                                    }
                                }
                                catch (FormatException ex)
                                {
                                    // Log the error.
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                                catch (OverflowException ex)
                                {
                                    // Log the error.
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                            }
                        }
                    }
                }

                // The finally block runs after this return value is fixed, so the logged count
                // matches what the caller receives.
                return resultDictionary;
            }
            finally
            {
                // Log the function end.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "ResultCount={0}", new object[] { resultDictionary.Count });
            }
        }

        /// <summary>
        /// Initialize instance.
        /// </summary>
        private void initialize()
        {
            // Initialize instance.
            m_outputBarXml = new XmlDocument();
            try
            {
                CDtXmlFileAccess fileAccess = new CDtXmlFileAccess();
                // The document is passed by ref, so the loader may assign a different XmlDocument
                // to the field.
                fileAccess.LoadXmlFile(
                    ref m_outputBarXml,
                    CDtFaxSendDialogCommon.NEUTRAL_XML_DATA_FOLDER_PATH + "OutputBar.xml");
            }
            catch (XmlException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                // A null document is the failure signal that getTargetNodeValue and getTargetNodes
                // check. They then return null, so GetBooleanData falls back to its default and
                // GetTableData returns an empty table. The handlers below set the same signal for
                // the other load errors.
                m_outputBarXml = null;
            }
            catch (IOException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                m_outputBarXml = null;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                m_outputBarXml = null;
            }
            catch (NotSupportedException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                m_outputBarXml = null;
            }
            catch (SecurityException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                m_outputBarXml = null;
            }
            catch (ArgumentException ex)
            {
                // Log the error.
                CDtDefines.Logger.LogErrorException(ex);
                m_outputBarXml = null;
            }
        }

        /// <summary>
        /// Gets the node value.
        /// </summary>
        /// <param name="nodeName">Node name.</param>
        /// <returns>Node value.</returns>
        private string getTargetNodeValue(string nodeName)
        {
            if (m_outputBarXml != null)
            {
                XmlNode rootNode = m_outputBarXml.DocumentElement;
                // The root name must equal OutputBar exactly, with case-sensitive matching. Any
                // other root is treated as if no data existed.
                if ((rootNode == null) || (!rootNode.Name.Equals(XML_NODE_ROOT)))
                {
                    return null;
                }

                // The search starts at the root itself, so the root would match if nodeName were
                // OutputBar.
                XmlNode targetNode = this.getTargetNode(nodeName, rootNode) as XmlNode;
                if ((targetNode != null) && (targetNode.HasChildNodes))
                {
                    // For a text or CDATA child, Value is its text. If the last child is an
                    // element, Value is null, and the caller applies its default.
                    return targetNode.LastChild.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the node value.
        /// </summary>
        /// <param name="nodeName">Node name.</param>
        /// <param name="targetNavi">The target navigable.</param>
        /// <returns>Node value.</returns>
        private IXPathNavigable getTargetNode(string nodeName, IXPathNavigable targetNavi)
        {
            // Anything that is not an XmlNode, including null, yields null.
            XmlNode targetNode = targetNavi as XmlNode;
            
            if (targetNode != null)
            {
                // Name is the qualified name and the comparison is case-sensitive, so a prefixed
                // name such as p:FaxSendAddressAdd does not match.
                if (targetNode.Name.Equals(nodeName))
                {
                    return targetNode;
                }
                else
                {
                    if (targetNode.HasChildNodes)
                    {
                        // Pre-order depth-first search. The first match returns immediately, so
                        // later siblings and deeper duplicates are never visited.
                        foreach (XmlNode childNode in targetNode.ChildNodes)
                        {
                            XmlNode targetChildNode = this.getTargetNode(nodeName, childNode) as XmlNode;
                            if (targetChildNode != null)
                            {
                                return targetChildNode;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the node value.
        /// </summary>
        /// <param name="nodeName">Node name.</param>
        /// <returns>Node value.</returns>
        private IXPathNavigable[] getTargetNodes(string nodeName)
        {
            if (m_outputBarXml != null)
            {
                XmlNode rootNode = m_outputBarXml.DocumentElement;
                if ((rootNode == null) || (!rootNode.Name.Equals(XML_NODE_ROOT)))
                {
                    return null;
                }

                // When the root is valid but nothing matches, the result is an empty array, not
                // null.
                return this.getTargetNodes(nodeName, rootNode);
            }

            return null;
        }

        /// <summary>
        /// Gets the nodes value.
        /// </summary>
        /// <param name="nodeName">Node name.</param>
        /// <param name="targetNavi">The target navigable.</param>
        /// <returns>Node value.</returns>
        private IXPathNavigable[] getTargetNodes(string nodeName, IXPathNavigable targetNavi)
        {
            List<IXPathNavigable> foundNodes = new List<IXPathNavigable>();

            XmlNode targetNode = targetNavi as XmlNode;
            
            if (targetNode != null)
            {
                // Unlike getTargetNode, the search does not stop at a match; it still descends
                // into the matched node's children. Nested elements with the same name are
                // therefore returned too, each parent before its descendants.
                if (targetNode.Name.Equals(nodeName))
                {
                    foundNodes.Add(targetNode);
                }

                if (targetNode.HasChildNodes)
                {
                    foreach (XmlNode childNode in targetNode.ChildNodes)
                    {
                        IXPathNavigable[] targetChildNodes = this.getTargetNodes(nodeName, childNode);
                        if (targetChildNodes != null)
                        {
                            foundNodes.AddRange(targetChildNodes);
                        }
                    }
                }
            }

            // For example, a root with two TransTable children yields a two-element array in
            // document order. A leaf with a different name yields an empty array, which the
            // caller's AddRange accepts harmlessly.
            return foundNodes.ToArray();
        }
    }
}
