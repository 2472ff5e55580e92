/*
 * Reads and writes fax property files that hold XML. The header properties are child elements of a
 * DocumentHeaderProperties element, and an Iwz element carries a version. Load opens the file for
 * reading, parses it into XmlDoc and finds that element. Save creates the file or opens it
 * exclusively, parses the existing content or the embedded template, replaces the given properties
 * and writes the document back. Both retry on lock, access, not-found and network errors with
 * fixed sleeps, and close the stream after every attempt. The property getters and setters work
 * only on the parsed document, so a load must come first. Two subclasses reuse all of this for
 * list and update files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax
{
    public class CDtFaxIwz : CDtAbstractIwz
    {
        #region Consts
        public const string FAX_EXTENSION_WITHOUT_COMMA = "iwf";
        public const string FAX_EXTENSION = "." + FAX_EXTENSION_WITHOUT_COMMA;
        protected const string XMLNODENAME_DOCUMENT_HEADER_PROPERTIES = "DocumentHeaderProperties";
        protected const string XPATH_IWZNODE = "/Root/Iwz";
        protected const string XMLATTRIBUTE_VERSION = "Version";
        /// <summary>
        /// Save tries up to MAX_RETRY_COUNT (10) times and Load up to MAX_RETRY_COUNT_MIN (5). The
        /// sleep between tries is 500 ms for lock and unauthorized errors, 100 ms for not-found and
        /// access-denied errors, and 1000 ms for retryable network errors.
        /// </summary>
        private const int MAX_RETRY_COUNT = 10;
        private const int MAX_RETRY_COUNT_MIN = 5;
        private const int RETRY_INTERVAL_MAX = 1000;
        private const int RETRY_INTERVAL = 500;
        private const int RETRY_INTERVAL_MIN = 100;
        #endregion

        #region messages
        #region RESOURCE 
        /// <summary>
        /// Name of the embedded template for this kind of file; each subclass overrides it with its
        /// own template.
        /// </summary>
        protected override string TemplateResource { get { return "Selnevel.elroVo.DMS.Fax.Template.iwf.xml"; } }
        #endregion
        #endregion

        /// <summary>
        /// Taken from the Version attribute of /Root/Iwz. It is set to empty when the attribute is
        /// missing and left unchanged when the element is missing.
        /// </summary>
        public string IwzVersion { get; set; }
        
        /// <summary>
        /// Known property definitions, used to enrich properties that are read or written. When
        /// this is null, properties pass through unchanged.
        /// </summary>
        public CDtCabinetItemPropertyDefinition PropertyDescriptions { get; set; }
        /// <summary>
        /// First DocumentHeaderProperties element of the loaded document, or null when there is
        /// none. Every get, set and remove works on it, so it is valid only after LoadToMemory or
        /// LoadTemplateToMemory.
        /// </summary>
        internal XmlNode DocumentHeaderPropertiesNode { get; set; }

        protected CDtFaxIwz()
        {
        }

        public CDtFaxIwz(string i_filePath, Type i_templateType)
        {                       
            FilePath = i_filePath;
            TemplateType = i_templateType;            
        }

        #region Public Methods

        public override void CreateNewIwz()
        {
            FileStream l_fs = null;
            try
            {
                string l_template = LoadTemplate();
                
                // Creates the file before the writer is built. If building the writer fails, the
                // finally block closes this stream.
                l_fs = Win32FileCreate(FilePath);
                using (StreamWriter l_sw =
                    new StreamWriter(l_fs, Encoding.UTF8))
                {
                    // From here on the writer owns the stream and closes it. Clearing the local
                    // keeps the finally block from closing it a second time.
                    l_fs = null;
                    // This is the Write(format, arg) overload, so the template text passes through
                    // string formatting with an empty argument.
                    l_sw.Write(l_template, string.Empty);
                    l_sw.Close();
                }
            }
            finally
            {
                if (l_fs != null)
                {
                    l_fs.Close();
                    l_fs.Dispose();
                    l_fs = null;
                }
            }
        }

        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Closes any stream left from an earlier call, so one instance never holds two open
            // handles.
            CloseFile();
            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Read)
            {
                Stream = OpenFileStream(FilePath, i_iwzFileOpenMode);
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create)
            {
                Stream = Win32FileCreate(FilePath);
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
            {
                // Write mode opens the file for reading and writing with FileShare.None, so no
                // other opener can use it until CloseFile runs.
                Stream = DotnetFileOpenWrapper(FilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }

            IsFileOpened = true;
        }

        public override void LoadToMemory()
        {
            XmlDoc = new XmlDocument();

            try
            {
                // Parse errors are logged with the path and rethrown. Save catches them to rebuild
                // from the template, while Load lets them reach its generic handler.
                XmlDoc.Load(Stream);
            }
            catch (XmlException)
            {
                s_logger.LogError("File breaked. Path={0}", FilePath);
                throw;
            }

            // The indexer of an empty node list yields null, so a file without this element leaves
            // DocumentHeaderPropertiesNode null.
            DocumentHeaderPropertiesNode =
                XmlDoc.GetElementsByTagName(
                XMLNODENAME_DOCUMENT_HEADER_PROPERTIES)[0];

            XmlNode l_nodeIwz = XmlDoc.SelectSingleNode(XPATH_IWZNODE);
            if (l_nodeIwz != null)
            {
                XmlAttribute l_version = l_nodeIwz.Attributes[XMLATTRIBUTE_VERSION];
                IwzVersion = l_version != null ?
                    l_version.Value : string.Empty;
            }
        }

        /// <summary>
        /// Load processing for template
        /// </summary>
        internal void LoadTemplateToMemory()
        {
            // Same parsing steps as LoadToMemory, but from the template text instead of Stream.
            // The result is a document holding only what the template holds.
            XmlDoc = new XmlDocument();

            try
            {
                string l_template = LoadTemplate();
                XmlDoc.LoadXml(l_template);
            }
            catch (XmlException)
            {
                s_logger.LogError("Template load failed. Path={0}", FilePath);
                throw;
            }

            DocumentHeaderPropertiesNode =
                XmlDoc.GetElementsByTagName(
                XMLNODENAME_DOCUMENT_HEADER_PROPERTIES)[0];

            XmlNode l_nodeIwz = XmlDoc.SelectSingleNode(XPATH_IWZNODE);
            if (l_nodeIwz != null)
            {
                XmlAttribute l_version = l_nodeIwz.Attributes[XMLATTRIBUTE_VERSION];
                IwzVersion = l_version != null ?
                    l_version.Value : string.Empty;
            }
        }

        public void Load()
        {
            // Retry max is 5 only
            foreach (int i in Enumerable.Range(1, MAX_RETRY_COUNT_MIN))
            {
                // Each attempt reopens and reparses from scratch. On success the return still runs
                // the finally block, so the file is closed and only XmlDoc stays in memory.
                try
                {
                    OpenFile(DtIwzFileOpenMode.Read);
                    LoadToMemory();
                    return;
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    s_logger.LogError(
                        "load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    // For example, a locked file sleeps 500 ms after tries 1 to 4 and rethrows on
                    // try 5, about 2 seconds of waiting in all.
                    if (i < MAX_RETRY_COUNT_MIN)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemLockedException e)
                {
                    s_logger.LogError(
                        "load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT_MIN)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemNotFoundException e)
                {
                    s_logger.LogError(
                        "load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT_MIN)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (CDtAccessDeniedException e)
                {
                    s_logger.LogError(
                        "load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT_MIN)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (System.Exception e)
                {
                    s_logger.LogError(
                        "load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    // Everything else, including an XmlException from a damaged file, is retried
                    // only when IsRetryNetworkError accepts it; otherwise it is rethrown at once.
                    if (i < MAX_RETRY_COUNT_MIN && IsRetryNetworkError(e))
                    {
                        Thread.Sleep(RETRY_INTERVAL_MAX);
                        continue;
                    }
                    throw;
                }
                finally
                {
                    CloseFile();
                }
            }
        }

        public void Save(IList<CDtItemProperty> i_updateProperties, bool i_isCreate)
        {
            // A null or empty list returns before any file access, so even with i_isCreate set no
            // file is created.
            if (i_updateProperties == null || i_updateProperties.Count == 0)
            {
                return;
            }

            foreach (int i in Enumerable.Range(1, MAX_RETRY_COUNT))
            {
                try
                {
                    // Create mode makes the file anew and starts from the template. Update mode
                    // opens the existing file exclusively and keeps its content.
                    if (i_isCreate)
                    {
                        OpenFile(DtIwzFileOpenMode.Create);
                        LoadTemplateToMemory();
                    }
                    else
                    {
                        OpenFile(DtIwzFileOpenMode.Write);
                        try
                        {
                            LoadToMemory();
                        }
                        catch (XmlException e)
                        {
                            // A damaged file is rebuilt in memory from the template. The document
                            // then holds the template content plus only the properties being set
                            // now.
                            s_logger.LogErrorException(e);
                            s_logger.LogError(
                                "Recovery from template. Path={0}",
                                FilePath);
                            //recovery form template
                            LoadTemplateToMemory();
                        }
                    }

                    // Applied in list order; each one replaces any earlier value of the same name.
                    SetProperties(i_updateProperties);

                    // New files and existing files are written by different save routines of the
                    // base class.
                    if (i_isCreate == true)
                    {
                        SaveToFile();
                    }
                    else
                    {
                        SaveToFileEx();
                    }
                    return;
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemLockedException e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemNotFoundException e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (CDtAccessDeniedException e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (IOException e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT)
                    {
                        // An IOException is retried only when CIwFile.IsFileLocked or
                        // IsRetryNetworkError accepts it. Any other IOException, and any failure
                        // on the tenth try, is rethrown. A file that stays locked waits 9 × 500 ms
                        // = 4.5 s before the last throw.
                        if (CIwFile.IsFileLocked(e))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                        else if (CDtFaxIwz.IsRetryNetworkError(e))
                        {
                            Thread.Sleep(RETRY_INTERVAL_MAX);
                            continue;
                        }
                    }
                    throw;
                }
                catch (System.Exception e)
                {
                    s_logger.LogError(
                        "save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath,
                        i,
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    if (i < MAX_RETRY_COUNT && IsRetryNetworkError(e))
                    {
                        Thread.Sleep(RETRY_INTERVAL_MAX);
                        continue;
                    }
                    throw;
                }
                finally
                {
                    // Runs after every attempt, successful or not, so no handle stays open between
                    // retries or after the method returns.
                    CloseFile();
                }
            }
        }


        public IList<CDtItemProperty> GetProperties()
        {
            List<CDtItemProperty> l_itemPropertyList = new List<CDtItemProperty>();
            // Each child must be an element, because a comment or other non-element node under the
            // header would make the cast in this loop throw. Properties come back in file order.
            foreach (XmlElement l_item in DocumentHeaderPropertiesNode)
            {
                CDtItemProperty l_itemProperty
                    = ConvertXmlElementToItemProperty(l_item);
                CDtItemProperty l_resultPropterty
                    = SearchFromPropertyDescriptions(l_itemProperty);
                l_itemPropertyList.Add(l_resultPropterty);
            }
            return l_itemPropertyList;
        }

        public CDtItemProperty GetProperty(
            string i_itemName)
        {
            // A name that is not found gives a new, empty property rather than null.
            CDtItemProperty l_itemProperty  = new CDtItemProperty();
            int l_index = -1;

            l_index = GetPropertyIndex(
                DocumentHeaderPropertiesNode,
                i_itemName);
            if (l_index >= 0)
            {
                l_itemProperty = SearchFromPropertyDescriptions(
                    ConvertXmlElementToItemProperty(
                        (XmlElement)DocumentHeaderPropertiesNode.ChildNodes[l_index]));
            }
            return l_itemProperty;            
        }
        public bool GetProperty(
            string i_itemName,
            ref string o_valueString)
        {
            // Returns false and leaves o_valueString untouched when the name is missing or its
            // element has no children.
            bool l_result = false;
            int l_index = GetPropertyIndex(
                DocumentHeaderPropertiesNode,
                i_itemName);
            if (l_index >= 0)
            {
                l_result = GetItemPropertyValueString(
                    DocumentHeaderPropertiesNode.ChildNodes[l_index] as XmlElement,
                    ref o_valueString);
            }
            return l_result;            
        }
        public void SetProperties(IList<CDtItemProperty> i_itemProperties)
        {
            // Null is rejected; an empty list changes nothing.
            if (i_itemProperties == null)
            {
                throw new ArgumentNullException("i_itemProperties");
            }

            // Each SetProperty removes before it adds, so if a name appears twice the last entry
            // wins.
            foreach (CDtItemProperty l_itemProperty in i_itemProperties)
            {                
                SetProperty(l_itemProperty);
            }
        }

        /// <summary>
        /// Removes the old element first and then appends a new one. An update therefore moves the
        /// property to the end of the header, and a null value or an empty list simply deletes it.
        /// </summary>
        public void SetProperty(CDtItemProperty i_itemProperty)
        {
            // Remove before property
            RemoveItemPropertyElementFromXmlNode(
                DocumentHeaderPropertiesNode,
                i_itemProperty);

            // Set new property

            // Insert new property to list if not null
            // or not list value and count 0
            if (isSettableProperty(i_itemProperty) == true)
            {
                XmlElement l_xmlelem = ConvertItemPropertyToXmlElement(
                    SearchFromPropertyDescriptions(i_itemProperty), XmlDoc)
                    as XmlElement;
                // Nothing is appended when the conversion yields no element, so the property stays
                // removed.
                if (l_xmlelem != null)
                {
                    DocumentHeaderPropertiesNode.AppendChild(l_xmlelem);
                }
            }
        }

        public void RemoveProperty(string i_removeItemPropertyName)
        {
            RemoveItemPropertyElementFromXmlNode(
                DocumentHeaderPropertiesNode, i_removeItemPropertyName);
        }

        public void RemoveProperties(IList<string> i_removeItemPropertyNames)
        {
            if (i_removeItemPropertyNames == null)
            {
                throw new ArgumentNullException("i_removeItemPropertyNames");
            }

            foreach (string l_removeItemPropertyName in i_removeItemPropertyNames)
            {
                RemoveProperty(l_removeItemPropertyName);
            }
        }

        public static string MakeIwzPathString(string i_filePath)
        {
            // Appends the suffix as plain text: "doc" becomes "doc.iwf". An existing extension is
            // kept, so "doc.iwf" becomes "doc.iwf.iwf".
            return i_filePath + FAX_EXTENSION;
        }

        public static bool IsRetryNetworkError(System.Exception i_ex)
        {
            // Decides which exceptions Load and Save treat as retryable network errors.
            return CDtCommonItemOperation.IsRetryNetworkError(i_ex);
        }
        #endregion

        #region Protected Methods

        protected override IList<string> GetTemplateFilePath()
        {
            return new List<string>();
        }

        protected CDtItemProperty SearchFromPropertyDescriptions(CDtItemProperty i_itemProperty)
        {
            // Without definitions, the input object itself is returned, not a copy.
            if (PropertyDescriptions == null)
            {
                return i_itemProperty;
            }

            CDtItemProperty l_expectedProperty = null;
            // Search basic properties
            if (PropertyDescriptions.BasicProperties != null)
            {
                try
                {
                    // Single throws InvalidOperationException both when nothing matches and when
                    // more than one entry matches. Both cases are caught, so a duplicated
                    // definition is treated like a missing one and the search moves on.
                    l_expectedProperty = PropertyDescriptions.BasicProperties.Single<CDtItemProperty>(
                        x => (x.Item == i_itemProperty.Item));
                    if (l_expectedProperty != null)
                    {
                        // Delete value from cache
                        l_expectedProperty = l_expectedProperty.CloneExceptValue();
                        // The clone leaves the cached definition unchanged; only the copy receives
                        // the caller's value.
                        l_expectedProperty.Value = i_itemProperty.Value;
                    }
                }
                catch (System.InvalidOperationException e)
                {
                    s_logger.LogComment(
                        2,
                        "Ignore Exception : method={0} : ex={1} : message={2}",
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    // if not found, check later.
                }
            }

            // Search extension properties
            if (l_expectedProperty == null && PropertyDescriptions.ExtensionProperties != null)
            {
                // Extension definitions are searched only when no basic definition matched.
                try
                {
                    l_expectedProperty = PropertyDescriptions.ExtensionProperties.Single<CDtItemProperty>(
                        x => (x.Item == i_itemProperty.Item));
                    if (l_expectedProperty != null)
                    {
                        // Delete value from cache
                        l_expectedProperty = l_expectedProperty.CloneExceptValue();
                        l_expectedProperty.Value = i_itemProperty.Value;
                    }
                }
                catch (System.InvalidOperationException e)
                {
                    s_logger.LogComment(
                        2,
                        "Ignore Exception : method={0} : ex={1} : message={2}",
                        MethodBase.GetCurrentMethod().Name,
                        e.GetType().Name,
                        e.Message);
                    // if not found, return.
                }
            }

            // Return substitution of input property.
            if (l_expectedProperty == null)
            {
                // With no matching definition, the caller's property is returned as given.
                l_expectedProperty = i_itemProperty;
            }

            return l_expectedProperty;
        }

        internal static bool GetItemPropertyValueString(XmlElement i_element, ref string o_valueString)
        {
            if (i_element == null)
            {
                throw CDtArgumentException.NewInstance(
                    "Argument i_element is null.");
            }

            bool l_result = false;
            // An element with no children, such as an empty one, yields false and leaves
            // o_valueString as it was.
            if (i_element.HasChildNodes)
            {
                StringBuilder l_builder = new StringBuilder();
                // Get values
                foreach (XmlNode l_node in i_element.ChildNodes)
                {
                    // when node.FirstChild == null
                    // XmlText Node have no #text.
                    if (l_node is XmlText)
                    {
                        // A direct text child ends the scan at once; any lines gathered from
                        // earlier child elements stay in front of it.
                        l_builder.Append(l_node.Value);
                        break;
                    }

                    // Child elements become lines. For example, <v>a</v><v/><v>c</v> gives "a", a
                    // newline, another newline and "c", with no newline after the last. An empty
                    // last child adds nothing, while an empty middle child adds an empty line.
                    if (l_node == i_element.LastChild)
                    {
                        if (l_node.FirstChild != null)
                        {
                            l_builder.Append(l_node.FirstChild.Value);
                        }
                    }
                    else
                    {
                        if (l_node.FirstChild != null)
                        {
                            l_builder.AppendLine(l_node.FirstChild.Value);
                        }
                        else
                        {
                            l_builder.AppendLine();
                        }
                    }
                }

                // Get result
                o_valueString = l_builder.ToString();
                l_result = true;
            }
            return l_result;
        }

        private static bool isSettableProperty(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty.Value == null)
            {
                return false;
            }

            // A string is not an IList, so an empty string is still written. Only null or an empty
            // list counts as unset.
            IList il_value = i_itemProperty.Value as IList;
            if (il_value != null && il_value.Count == 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Variables
        /// <summary>
        /// A single logger shared by all instances and subclasses.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #endregion
    }
    //FAXLIST class
    public class CDtFaxListIwz : CDtFaxIwz
    {
        #region Consts
        /// <summary>
        /// List files use the .iwfl extension and their own template, and otherwise behave like
        /// CDtFaxIwz.
        /// </summary>
        public const string FAXLIST_EXTENSION_WITHOUT_COMMA = "iwfl";
        public const string FAXLIST_EXTENSION = "." + FAXLIST_EXTENSION_WITHOUT_COMMA;
        #endregion

        #region messages
        #region RESOURCE 
        protected override string TemplateResource { get { return "Selnevel.elroVo.DMS.Fax.Template.iwfl.xml"; } }
        #endregion
        #endregion

        protected CDtFaxListIwz()
        {
        }

        public CDtFaxListIwz(string i_filePath, Type i_templateType)
        {                       
            FilePath = i_filePath;
            TemplateType = i_templateType;            
        }

        #region Public Methods

        /// <summary>
        /// Hides the base method rather than overriding it. Static calls resolve by the class
        /// named, so CDtFaxIwz.MakeIwzPathString still adds .iwf, while this one turns "doc" into
        /// "doc.iwfl".
        /// </summary>
        public new static string MakeIwzPathString(string i_filePath)
        {
            return i_filePath + FAXLIST_EXTENSION;
        }

        public new static bool IsTargetProperty(Type i_propertyFormat)
        {
            // Accepts a property type when CDtItemPropertyXmlConvertBase.IsListProperty reports it
            // as a list format.
            return CDtItemPropertyXmlConvertBase.IsListProperty(i_propertyFormat);
        }


        #endregion

        #region Protected Methods
        protected override IList<string> GetTemplateFilePath()
        {
            return new List<string>();
        }
        #endregion
    }

    //UPDATE class
    public class CDtFaxUpdateIwz : CDtFaxIwz
    {
        #region Consts
        /// <summary>
        /// Update files use the .iwfu extension and their own template.
        /// </summary>
        public const string FAXUPDATE_EXTENSION_WITHOUT_COMMA = "iwfu";
        public const string FAXUPDATE_EXTENSION = "." + FAXUPDATE_EXTENSION_WITHOUT_COMMA;
        #endregion

        #region messages
        #region RESOURCE 
        protected override string TemplateResource { get { return "Selnevel.elroVo.DMS.Fax.Template.iwfu.xml"; } }
        #endregion
        #endregion

        protected CDtFaxUpdateIwz()
        {
        }

        public CDtFaxUpdateIwz(string i_filePath, Type i_templateType)
        {                       
            FilePath = i_filePath;
            TemplateType = i_templateType;            
        }

        #region Public Methods

        public new static string MakeIwzPathString(string i_filePath)
        {
            // Like the other variants, appends the suffix: "doc" becomes "doc.iwfu".
            return i_filePath + FAXUPDATE_EXTENSION;
        }

        public new static bool IsTargetProperty(string i_propertyName, Boolean i_isUpdate)
        {
            // Uses exact, case-sensitive comparison of full names; these seven names always
            // qualify.
            if( i_propertyName == "Selnevel.elroVo.FaxStatusList"
                || i_propertyName == "Selnevel.elroVo.FaxStatusDetailList"
                || i_propertyName == "Selnevel.elroVo.FaxCommStartTimeList"
                || i_propertyName == "Selnevel.elroVo.FaxCommEndTimeList"
                || i_propertyName == "Selnevel.elroVo.FaxCompletedPagesList"
                || i_propertyName == "Selnevel.elroVo.FaxClientJobId"
                || i_propertyName == "Selnevel.elroVo.FaxSendCountList")
            {
                return true;
            }
            // The recipient protocol list qualifies only when i_isUpdate is true; every other name
            // gives false.
            if(	i_isUpdate) {
                if(	i_propertyName == "Selnevel.elroVo.FaxRecipientProtocolList") {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Protected Methods
        protected override IList<string> GetTemplateFilePath()
        {
            return new List<string>();
        }
        #endregion
    }    
}
