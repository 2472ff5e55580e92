/*
 * Keeps a newest-first history of date format settings in an XML file under the local application
 * data folder. The file holds a HistorySettingData root with a HistoryList of HistoryData
 * elements, and each setting is stored as attributes of one element. ReadHistoryList only loads
 * and parses the file. AddHistory loads or rebuilds the document, moves the new entry to the
 * front, removes an equal older entry, trims the list to MaxHistoryCount and saves it. Both
 * methods use readHistoryList and readHistory to parse, and writeHistoryList and writeHistory
 * replace the stored list. Errors are logged and rethrown.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;

    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using Selnevel.iW.Common.Library.IO;

    /// <summary>
    /// CDtHistorySettingData class.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtHistorySettingData : IDtHistorySettingData
    {
        /// <summary>
        /// Xml Version.
        /// </summary>
        private const string s_xmlVersion = "1.0";

        /// <summary>
        /// Xml encoding.
        /// </summary>
        private const string s_xmlEncoding = "utf-8";

        /// <summary>
        /// Data File Path.
        /// </summary>
        private readonly string m_dataFilePath;

        #region Field

        /// <summary>
        /// Max count of history data.
        /// </summary>
        public int MaxHistoryCount { get; set; }

        /// <summary>
        /// Xml tag root.
        /// </summary>
        private readonly string _xmlTagRoot = "HistorySettingData";

        /// <summary>
        /// Xml tag list.
        /// </summary>
        private readonly string _xmlTagList = "HistoryList";

        /// <summary>
        /// Xml tag list item.
        /// </summary>
        private readonly string _xmlTagListItem = "HistoryData";

        /// <summary>
        /// Xml tag Pattern.
        /// </summary>
        private readonly string _xmlTagPattern = "PATTERN";

        /// <summary>
        /// Xml tag calendar name list item.
        /// </summary>
        private readonly string _xmlTagCalendarNameListItem = "CalendarName";

        /// <summary>
        /// Xml tag calendar type list item.
        /// </summary>
        private readonly string _xmlTagCalendarTypeListItem = "CalendarType";

        /// <summary>
        /// Xml tag Culture list item.
        /// </summary>
        private readonly string _xmlTagCultureListItem = "Culture";
        
        /// <summary>
        /// Xml tag AMDesignator list item.
        /// </summary>
        private readonly string _xmlTagAMDesignatorListItem = "AMDesignator";
        
        /// <summary>
        /// Xml tag PMDesignator list item.
        /// </summary>
        private readonly string _xmlTagPMDesignatorListItem = "PMDesignator";

        #endregion

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtHistorySettingData"/> class from being created.
        /// </summary>
        private CDtHistorySettingData()
        {
        }

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="i_xmlFileName">xml file name.</param>
        /// <param name="i_maxHistoryCount">max count of history data.</param>
        public CDtHistorySettingData(string i_xmlFileName, int i_maxHistoryCount)
        {
            // The file sits in the folder returned for LocalApplicationDataNeutral, so instances
            // given the same file name share one XML file. The path is set here and never changes
            // afterwards.
            string folderPath = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
            this.m_dataFilePath = Path.Combine(folderPath, i_xmlFileName);
            // MaxHistoryCount takes effect only when AddHistory trims the list; ReadHistoryList
            // returns every entry in the file, even if there are more.
            this.MaxHistoryCount = i_maxHistoryCount;
        }
        #region Public method

        /// <summary>
        /// Read History list from xml file.
        /// </summary>
        /// <returns>history list.</returns>
        public IList<CDtDateSettingsData> ReadHistoryList()
        {
            // When the file does not exist, retList stays null, so callers get null rather than an
            // empty list. An existing file with no HistoryData elements yields an empty list.
            IList<CDtDateSettingsData> retList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                FileInfo fileInfo = new FileInfo(this.m_dataFilePath);
                if (fileInfo.Exists)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // No recovery happens here: an exception thrown while loading is logged and
                    // rethrown below, whereas prepareXmlFile rebuilds the document on an
                    // XmlException.
                    CIwFile.Load(ref xmlDocument, this.m_dataFilePath, false);
                    if (xmlDocument != null)
                    {
                        retList = this.readHistoryList(xmlDocument);
                    }
                }
            }
            catch (System.Exception err)
            {
                // A bare throw keeps the original stack trace, and the finally block still logs
                // the function end.
                CDtDefines.LOGGER.LogErrorException(err);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            return retList;
        }

        /// <summary>
        /// Add new history data.        
        /// </summary>
        /// <param name="i_history">new history data.</param>
        public void AddHistory(CDtDateSettingsData i_history)
        {
            try
            {
                // A null entry is ignored without error, and the file is neither read nor written.
                bool isCorrectData = true;
                if (i_history == null)
                {
                    isCorrectData = false;
                }

                if (isCorrectData)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // A missing file starts from a new document holding only the
                    // HistorySettingData root; createXmlRoot then puts the XML declaration in
                    // front of that root.
                    if (!File.Exists(this.m_dataFilePath))
                    {
                        XmlElement rootNode = xmlDocument.CreateElement(this._xmlTagRoot);
                        xmlDocument.AppendChild(rootNode);
                        xmlDocument = createXmlRoot(xmlDocument);
                    }
                    else
                    {
                        // An existing file goes through prepareXmlFile, which replaces an
                        // unparsable document with an empty root instead of failing.
                        xmlDocument = prepareXmlFile(this.m_dataFilePath);
                    }

                    if (xmlDocument != null)
                    {
                        // The stored entries are read back from the same document, so the new list
                        // is built in memory and then written over the old HistoryList content.
                        IList<CDtDateSettingsData> historyList = this.readHistoryList(xmlDocument);
                        int hitIndex = -1;

                        // An entry is a duplicate only when all six fields are equal under Equals;
                        // the loop breaks at the first match.
                        for (int idx = 0; idx < historyList.Count; idx++)
                        {
                            if (i_history.DateFormat.Equals(historyList[idx].DateFormat) &&
                                i_history.CalendarName.Equals(historyList[idx].CalendarName) &&
                                i_history.CalendarType.Equals(historyList[idx].CalendarType) &&
                                i_history.Culture.Equals(historyList[idx].Culture) &&
                                i_history.AMDesignator.Equals(historyList[idx].AMDesignator) &&
                                i_history.PMDesignator.Equals(historyList[idx].PMDesignator))
                            {
                                // same value found.                                        
                                hitIndex = idx;
                                break;
                            }
                        }

                        // Removing the older copy before inserting keeps the list free of
                        // duplicates. Re-adding an existing setting therefore only moves it to the
                        // front and does not grow the list.
                        if (hitIndex > -1)
                        {
                            historyList.RemoveAt(hitIndex);
                        }

                        // Index 0 holds the newest entry, and writeHistoryList writes in list
                        // order, so the file is also newest first.
                        historyList.Insert(0, i_history);
                        // Trims from the end, dropping the oldest entries until Count is at most
                        // MaxHistoryCount. Example: with MaxHistoryCount 3 and three stored
                        // entries, a new unique entry makes Count 4. At idx 4 index 3 is removed;
                        // at idx 3 the test 3 < 3 fails, leaving three entries.
                        for (int idx = historyList.Count; this.MaxHistoryCount < idx; idx--)
                        {
                            historyList.RemoveAt(idx - 1);
                        }

                        // The document is changed only in memory, and the file is replaced only
                        // after the whole new list has been written into it.
                        this.writeHistoryList(xmlDocument, historyList);
                        CIwFile.Save(xmlDocument, this.m_dataFilePath);
                    }
                }
            }
            catch (System.Exception err)
            {
                CDtDefines.LOGGER.LogErrorException(err);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
        #endregion

        #region Private method

        /// <summary>
        /// prepare Xml file.
        /// </summary>
        /// <param name="i_filePath">file path.</param>
        /// <returns>XmlDocument.</returns>
        private XmlDocument prepareXmlFile(string i_filePath)
        {
            // Loads the file at i_filePath. If parsing throws an XmlException, it falls back to a
            // document holding only the HistorySettingData root; any other exception goes to the
            // caller.
            XmlDocument retXmlDocument = null;
            try
            {
                retXmlDocument = new XmlDocument();
                CIwFile.Load(ref retXmlDocument, i_filePath, false);
            }
            catch (XmlException)
            {
                // Invalid xml document. re-create.
                retXmlDocument.RemoveAll();
                // RemoveAll clears whatever the failed load left behind, so the new root is the
                // only child. The old contents of the file are dropped and overwritten on the next
                // save.
                XmlElement rootNode = retXmlDocument.CreateElement(this._xmlTagRoot);
                retXmlDocument.AppendChild(rootNode);
            }

            // The return value is ignored because createXmlRoot changes this same document in
            // place.
            createXmlRoot(retXmlDocument);
            return retXmlDocument;
        }

        /// <summary>
        /// Add the xml declaration if it is missing.
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument to be nested.</param>
        /// <returns>XmlDocument.</returns>
        private static XmlDocument createXmlRoot(XmlDocument i_xmlDocument)
        {
            XmlDocument targetDocument = i_xmlDocument;
            // Only the first child is checked. If it is not a declaration, for example when the
            // root element comes first, a version 1.0 utf-8 declaration with no standalone
            // attribute is inserted directly before the root element.
            if (targetDocument.FirstChild.GetType() != typeof(XmlDeclaration))
            {
                XmlDeclaration xmlDeclaration =
                    targetDocument.CreateXmlDeclaration(s_xmlVersion, s_xmlEncoding, null);
                if (xmlDeclaration != null)
                {
                    targetDocument.InsertBefore(xmlDeclaration, targetDocument.DocumentElement);
                }
            }

            return targetDocument;
        }

        /// <summary>
        /// Write history list to xml file.
        /// </summary>
        /// <param name="i_document">base xml document.</param>
        /// <param name="i_writeList">Write list.</param>
        private void writeHistoryList(XmlDocument i_document, IList<CDtDateSettingsData> i_writeList)
        {
            // Does nothing when the list is empty, so an empty list never clears the stored
            // entries.
            if (i_document != null && i_writeList.Count > 0)
            {
                // Only the first HistoryList element found anywhere in the document is used.
                XmlNodeList rootNodes = i_document.GetElementsByTagName(this._xmlTagList);
                XmlNode rootNode;
                if (rootNodes.Count == 0)
                {
                    // With no HistoryList present, one is created directly under the root element.
                    // The empty namespace URI keeps it unqualified, matching the plain names used
                    // when reading.
                    rootNode = i_document.CreateNode(XmlNodeType.Element, this._xmlTagList, string.Empty);
                    i_document.DocumentElement.AppendChild(rootNode);
                }
                else
                {
                    rootNode = rootNodes[0];
                    // RemoveAll drops the old HistoryData children and any attributes of the list
                    // element, so the list is rewritten from scratch rather than merged.
                    rootNode.RemoveAll();
                }                

                // Entries are appended in list order, so the first list item becomes the first
                // HistoryData element.
                foreach (CDtDateSettingsData data in i_writeList)
                {
                    this.writeHistory(i_document, rootNode, data);
                }
            }
        }

        /// <summary>
        /// Read history list from xml file.
        /// </summary>
        /// <param name="i_document">base xml document.</param>
        /// <returns>history list.</returns>
        private IList<CDtDateSettingsData> readHistoryList(XmlDocument i_document)
        {
            // Never returns null; the list is empty when the document is null or has no
            // HistoryData elements.
            List<CDtDateSettingsData> ret = new List<CDtDateSettingsData>();
            if (i_document != null)
            {
                // GetElementsByTagName searches the whole document in document order, so
                // HistoryData elements are collected wherever they are, not only under
                // HistoryList.
                XmlNodeList nodeList = i_document.GetElementsByTagName(_xmlTagListItem);
                if (nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        CDtDateSettingsData data = this.readHistory(node);
                        ret.Add(data);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Read history from xml node.
        /// </summary>
        /// <param name="i_node">node.</param>
        /// <returns>history data.</returns>
        private CDtDateSettingsData readHistory(XmlNode i_node)
        {
            // A missing attribute leaves the matching property at whatever CDtDateSettingsData
            // sets by default. The calendar name and type are the exception: they fall back to
            // empty strings before SetCalender.
            CDtDateSettingsData ret = new CDtDateSettingsData();
            XmlNode node = i_node.Attributes.GetNamedItem(this._xmlTagPattern);
            if (node != null)
            {
                ret.DateFormat = node.Value;
            }

            // Culture is read before SetCalender because SetCalender receives it as the third
            // argument.
            node = i_node.Attributes.GetNamedItem(this._xmlTagCultureListItem);
            if (node != null)
            {
                ret.Culture = node.Value;
            }

            string calendarName = string.Empty;
            node = i_node.Attributes.GetNamedItem(this._xmlTagCalendarNameListItem);
            if (node != null)
            {
                calendarName = node.Value;
            }

            string calendarType = string.Empty;
            node = i_node.Attributes.GetNamedItem(this._xmlTagCalendarTypeListItem);
            if (node != null)
            {
                calendarType = node.Value;
            }

            // The calendar name and type are never assigned as properties here; they reach the
            // object only through SetCalender, together with the culture.
            ret.SetCalender(calendarName, calendarType, ret.Culture);

            // The designators are set after SetCalender, so when they are present the stored
            // values are the ones left on the object.
            node = i_node.Attributes.GetNamedItem(this._xmlTagAMDesignatorListItem);
            if (node != null)
            {
                ret.AMDesignator = node.Value;
            }

            node = i_node.Attributes.GetNamedItem(this._xmlTagPMDesignatorListItem);
            if (node != null)
            {
                ret.PMDesignator = node.Value;
            }
            
            return ret;
        }

        /// <summary>
        /// write one history to xml.
        /// </summary>
        /// <param name="i_document">base xml.</param>
        /// <param name="i_node">parent node.</param>
        /// <param name="i_historyData">history data.</param>
        private void writeHistory(XmlDocument i_document, XmlNode i_node, CDtDateSettingsData i_historyData)
        {
            try
            {
                // A null document, parent or entry is skipped silently, and nothing is written for
                // that entry.
                if (i_node != null && i_historyData != null && i_document != null)
                {
                    // Each entry becomes one HistoryData element with six attributes. Their names
                    // come from the same fields readHistory looks up, which keeps writing and
                    // reading in step.
                    XmlNode historyTag = i_document.CreateNode(XmlNodeType.Element, this._xmlTagListItem, string.Empty);
                    XmlAttribute patternAttr = i_document.CreateAttribute(this._xmlTagPattern);
                    patternAttr.Value = i_historyData.DateFormat;
                    historyTag.Attributes.Append(patternAttr);

                    XmlAttribute cultureAttr = i_document.CreateAttribute(this._xmlTagCultureListItem);
                    cultureAttr.Value = i_historyData.Culture;
                    historyTag.Attributes.Append(cultureAttr);

                    XmlAttribute calendarNameAttr = i_document.CreateAttribute(this._xmlTagCalendarNameListItem);
                    calendarNameAttr.Value = i_historyData.CalendarName;
                    historyTag.Attributes.Append(calendarNameAttr);

                    XmlAttribute calendarTypeAttr = i_document.CreateAttribute(this._xmlTagCalendarTypeListItem);
                    calendarTypeAttr.Value = i_historyData.CalendarType;
                    historyTag.Attributes.Append(calendarTypeAttr);

                    XmlAttribute amdesignatorAttr = i_document.CreateAttribute(this._xmlTagAMDesignatorListItem);
                    amdesignatorAttr.Value = i_historyData.AMDesignator;
                    historyTag.Attributes.Append(amdesignatorAttr);
                    
                    XmlAttribute pmdesignatorAttr = i_document.CreateAttribute(this._xmlTagPMDesignatorListItem);
                    pmdesignatorAttr.Value = i_historyData.PMDesignator;
                    historyTag.Attributes.Append(pmdesignatorAttr);
                    
                    // The element joins the document only after all six attributes are set.
                    i_node.AppendChild(historyTag);
                }
            }
            catch (System.Exception err)
            {
                // The exception is logged here and again in AddHistory's catch before it reaches
                // the caller.
                CDtDefines.LOGGER.LogErrorException(err);
                throw;
            }
        }
        #endregion
    }    
}
