using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Globalization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// This class holds folder entries in memory and mirrors them to one XML file shared by all
    /// instances. The file is read on the first lookup and written by Save.
    /// </summary>
    public class CDtMonitorFolderList
    {
        #region Fields

        /// <summary>
        /// Directory of one-time file list
        /// </summary>
        private static readonly string TEMP_FILE_LIST_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Current) + "\\";

        /// <summary>
        /// File name of one-time file list
        /// </summary>
        private const string TEMP_FILE_LIST_FILENAME = "TempMonitorFileList.xml";

        /// <summary>
        /// Physical path of Temp File
        /// </summary>
        private string FULLPATH_TEMP_FILE_NAME = TEMP_FILE_LIST_DIRECTORYPATH + TEMP_FILE_LIST_FILENAME;
   
        /// <summary>
        /// The module ID for the logger
        /// </summary>
        private const string s_moduleId = "MTM";

        /// <summary>
        /// Logger instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// FileList in Folder object
        /// </summary>                
        private Collection<CDtMonitorFolderItem> m_folderList;

        /// <summary>
        /// XMLDocument Accessor instance
        /// </summary>
        private CDtXMLDocAccessor m_xmlDocAccessor;

        /// <summary>
        /// File list information is obtained normally from XML file once.
        /// Status of loading the XML file for the application run
        /// true : success
        /// false : failure
        /// </summary>
        private bool m_isSuccessfulInReadingXml;

        /// <summary>
        /// Saves the number of unwrited data.
        /// (Delete target entry is not included)
        /// </summary>
        private int m_unwriteDataCount;

        /// <summary>
        /// is Write Access Failed
        /// </summary>
        private bool m_isWriteAccessFailed;

        /// <summary>
        /// SaveData previously written
        /// </summary>
        private string m_previousWritingData = string.Empty;

        /// <summary>
        /// Logger instance
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MFH");

        #endregion

        #region Properties
        /// <summary>
        /// Filename list in folder to access public
        /// </summary>
        [XmlArrayItem(typeof(CDtMonitorFolderItem))]
        public Collection<CDtMonitorFolderItem> FileListsInFolders
        {
            // This returns the live collection, which is replaced when the file is first read.
            get { return m_folderList; }
        }

        /// <summary>
        /// unWrite Data count
        /// </summary>
        public int UnwriteDataCount
        {
            get { return m_unwriteDataCount; }

            set
            {
                m_unwriteDataCount = value;
            }
        }

        /// <summary>
        /// Get isWriteAccessFailed value.
        /// </summary>
        public Boolean IsWriteAccessFailed
        {
            get { return m_isWriteAccessFailed; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtMonitorFolderList()
        {
            m_folderList = new Collection<CDtMonitorFolderItem>();
            m_xmlDocAccessor = new CDtXMLDocAccessor();

            // The directory is created before Save so the first write has a place to go. A failure
            // to create it propagates out of the constructor.
            DirectoryInfo directory = new DirectoryInfo(TEMP_FILE_LIST_DIRECTORYPATH);
            if (!directory.Exists)
            {
                m_logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Directory is not found. create new directory({0})", TEMP_FILE_LIST_DIRECTORYPATH);
                directory.Create();
            }

            // If the file does not exist create a file.
            if (!File.Exists(FULLPATH_TEMP_FILE_NAME))
            {
                try
                {
                    // An empty list is written so that later reads find a well-formed file.
                    this.Save();
                }
                catch (CDtBaseXmlLoadException ex)
                {
                    m_logger.LogErrorException(ex.InnerException);
                }
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Setting fileitem in folderitem
        /// </summary>
        /// <param name="i_folderItem">folet to add item</param>
        public void Add(CDtMonitorFolderItem i_folderItem)
        {
            m_folderList.Add(i_folderItem);
        }

        /// <summary>
        /// Remove Item from FileList
        /// </summary>
        /// <param name="index">index to delete</param>
        public void Remove(int index)
        {
            // RemoveAt throws ArgumentOutOfRangeException for an index outside the list, including
            // the -1 that FindIndexByFolderName returns when nothing matches.
            m_folderList.RemoveAt(index);
        }

        /// <summary>
        /// 	FileList for clear of information
        /// </summary>
        public void Clear()
        {
            m_folderList.Clear();
        }

        /// <summary>
        /// Get the folder information from the specified folder name
        /// </summary>
        /// <param name="i_folderName">Monitoring target</param>
        /// <returns>filelist_in_folder's Item</returns>
        /// <exception cref="CDtXmlLoadFailedException">Failed to read Xml.</exception>
        public CDtMonitorFolderItem ReadFolderItem(string i_folderName)
        {
            m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The flag is only ever set, never cleared, so the file is read at most once per
            // instance. Later calls search memory only.
            if (!m_isSuccessfulInReadingXml)
            {
                try
                {   
                    CDtMonitorFolderList tempFileList = this.ReadFolderList();
                    // The loaded collection replaces the current one. Items added before the first
                    // read are lost, and references taken earlier from FileListsInFolders no
                    // longer reflect this list.
                    m_folderList = tempFileList.FileListsInFolders;

                    m_isSuccessfulInReadingXml = true;
                }
                catch (CDtXmlLoadFailedException)
                {
                    // Because of XmlException File list is treated as an empty.
                    m_folderList = new Collection<CDtMonitorFolderItem>();
                    // The list is marked as read even on failure, so the next call does not retry.
                    // The caller gets the exception once and then searches an empty list.
                    m_isSuccessfulInReadingXml = true;

                    throw;
                }
            }

            CDtMonitorFolderItem folderItem = null;

            //Find your folder
            foreach (CDtMonitorFolderItem i in m_folderList)
            { 
                // The match is case-sensitive and culture-sensitive. A null i_folderName never
                // matches, and a stored item with a null FolderPath throws.
                if (i.FolderPath.Equals(i_folderName, StringComparison.CurrentCulture))
                {
                    //Assign information
                    folderItem = i;
                    break;
                }
            }
            
            m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // This is null when no folder matches.
            return folderItem;
        }

        /// <summary>
        /// Get the index matching the folder information from the specified folder information
        /// </summary>
        /// <param name="i_folderItem">Monitoring target folder</param>
        /// <returns>filelist_in_folder's Index</returns>
        public int FindIndexByFolderName(CDtMonitorFolderItem i_folderItem)
        {
            if (!m_isSuccessfulInReadingXml)
            {
                try
                {
                    CDtMonitorFolderList tempFileList = this.ReadFolderList();
                    m_folderList = tempFileList.FileListsInFolders;

                    m_isSuccessfulInReadingXml = true;
                }
                catch (CDtXmlLoadFailedException)
                {
                    // Because of XmlException File list is treated as an empty.
                    m_folderList = new Collection<CDtMonitorFolderItem>();
                    // The list is marked as read even on failure, so only the first call throws
                    // and later calls search an empty list.
                    m_isSuccessfulInReadingXml = true;

                    throw;
                }
            }

            List<CDtMonitorFolderItem> list = m_folderList.ToList();

            CDtMatchFolderItem directorList = new CDtMatchFolderItem(i_folderItem);

            // This is -1 when no folder matches.
            return list.FindIndex(new Predicate<CDtMonitorFolderItem>(directorList.IsMatchFolderName));
        }

        /// <summary>
        /// Determine whether the specified folder item matches by its folder path.
        /// Match shape: FolderPath(Equals, CurrentCulture)
        /// </summary>
        private class CDtMatchFolderItem
        {
            CDtMonitorFolderItem m_folderItem;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="i_folderItem">Folder item to compare with</param>
            public CDtMatchFolderItem(CDtMonitorFolderItem i_folderItem)
            {
                this.m_folderItem = i_folderItem;
            }
            /// <summary>
            /// Match determination
            /// </summary>
            /// <param name="i_folderItem">Folder item to check</param>
            /// <returns>true if the folder paths are equal</returns>
            public bool IsMatchFolderName(CDtMonitorFolderItem i_folderItem)
            {
                // The item given to the constructor, its FolderPath and each list element must be
                // non-null, or this throws.
                return m_folderItem.FolderPath.Equals(i_folderItem.FolderPath, StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Convert to true false
        /// </summary>
        /// <param name="str">XML convert value</param>
        /// <returns>true false information</returns>
        private static bool checkBoolXML(string str)
        {
            bool result = true;
            // Save writes bool.ToString(), which gives "True" or "False", hence the
            // case-insensitive match. Any other text, including empty, reads as false.
            if (string.Compare(str, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Read file data with XMLDOCUMENT controls
        /// Get the XMLDocument because it is managed as an XML in memory.
        /// There is no need to load the XMLDocument is acquired from the XMLDOCUMENT control file directly.
        /// </summary>
        /// <param name="folderList">fileList In Folder Information</param>
        private CDtMonitorFolderList ReadXMLFile(CDtMonitorFolderList folderList)
        {
            try
            {
                m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                XmlDocument xmlDOM = new XmlDocument();
                // Every instance uses the same path, so the list passed in is filled from the
                // shared file, not from this instance's memory.
                CIwFile.Load(ref xmlDOM, this.FULLPATH_TEMP_FILE_NAME);

                XmlNodeList folderListXmlNodeElements = xmlDOM.DocumentElement.GetElementsByTagName("FileListsInFolders");

                foreach (XmlNode fileListsXml in folderListXmlNodeElements)
                {
                    foreach (XmlNode folderItemXml in fileListsXml)
                    {
                        CDtMonitorFolderItem folderItem = new CDtMonitorFolderItem();
                        // Every child node of a list element is read as a folder item. A missing
                        // child element makes SelectSingleNode return null, and the
                        // NullReferenceException falls to the general handler with the READ_NG
                        // code, which does not recreate the file.
                        folderItem.FolderPath = folderItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_folderKeyFolderPath).InnerText;
                        // This is parsed without AdjustToUniversal, so a time saved with a
                        // trailing Z comes back as local time, while UpdateTime below comes back
                        // as UTC.
                        folderItem.PreviousMonitorTime = DateTime.Parse(folderItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_folderKeyMonitorTime).InnerText, CultureInfo.InvariantCulture);
                        foreach (XmlNode fileItemXml in folderItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_folderKeyFileList))
                        {
                            CDtMonitorFileItem fileItem = new CDtMonitorFileItem();
                            fileItem.FileName = fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyFileName).InnerText;
                            fileItem.Location = fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyLocation).InnerText;
                            fileItem.Author = fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyAuthor).InnerText;
                            fileItem.UpdateTime = DateTime.Parse(fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyUpdateTime).InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                            fileItem.IsEmphasis = checkBoolXML(fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyIsEmphasis).InnerText);
                            // IsUpdated is optional so that files written without it still load.
                            // The item then keeps whatever a new CDtMonitorFileItem holds.
                            if (fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyIsUpdated) != null)
                            {
                                fileItem.IsUpdated = checkBoolXML(fileItemXml.SelectSingleNode(CDtMonitorTargetConstant.s_fileKeyIsUpdated).InnerText);
                            }
                            folderItem.FileItemList.Add(fileItem);
                        }
                        folderList.FileListsInFolders.Add(folderItem);
                    }
                }

                return folderList;
            }
            catch (XmlException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("XMLException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_READ_import_XMLexception);
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException derives from IOException, so its handler must stay ahead of
                // the IOException one to get its own return code.
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("PathTooLongException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_READ_import_PathTooLong);
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("IOException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_READ_import_IOexception);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_READ_UnauthorizedAccessException);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("ArgumentException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_ACCESS_ERROR);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("NotSupportedException", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_MULTIPLE_ACCESSING);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw new CDtBaseXmlLoadException("Exception", ex, CDtTrayApp.ReturnCode.TSK_E_MON_FILE_XML_READ_NG);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Acquire definition file
        /// </summary>
        public CDtMonitorFolderList ReadFolderList()
        {
            try
            {
                m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The new instance's constructor writes an empty file when none exists, so a
                // missing file reads back as an empty list instead of failing.
                CDtMonitorFolderList returnValue = new CDtMonitorFolderList();
                // ReadXMLFile only appends, so it is given a fresh, empty list to fill.
                returnValue = this.ReadXMLFile(returnValue);

                return returnValue;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                Exception tempEx = ex;
                do
                {
                    // The chain is walked from the wrapper itself. Only an XmlException (matched
                    // by exact type, so subclasses do not count) causes the file to be rewritten
                    // as an empty list. IO, access, parse and missing-element failures leave the
                    // file as it is.
                    if (tempEx.GetType().Equals(typeof(XmlException)))
                    {
                        // This clears this instance's own in-memory list, not only the file,
                        // before the empty list is saved.
                        this.retrieveDefinitionFile();
                        break;
                    }
                    else
                    {
                        tempEx = tempEx.InnerException;
                    }
                } while (tempEx != null);

                // This is thrown even after the file was recreated, so the caller still sees the
                // failure. NewInstance keeps the return code and makes the original exception the
                // inner one.
                throw CDtXmlLoadFailedException.NewInstance(ex);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Write configuration file
        /// </summary>
        public void Save()
        {
            try
            {
                 XmlDocument myXmlDoc = new XmlDocument();
                XmlDeclaration declElement = myXmlDoc.CreateXmlDeclaration("1.0", 
                                                                            "utf-8", null);
                myXmlDoc.AppendChild(declElement);

                XmlElement rootElement = myXmlDoc.CreateElement("CDtMonitorFolderList");
                myXmlDoc.AppendChild(rootElement);

                // ReadXMLFile finds lists by this tag name and reads the child elements through
                // CDtMonitorTargetConstant keys, so the names written here must stay in step with
                // those.
                XmlElement filesElements = myXmlDoc.CreateElement("FileListsInFolders");
                rootElement.AppendChild(filesElements);

                foreach (CDtMonitorFolderItem folder in this.m_folderList)
                {
                    XmlElement fileElement = myXmlDoc.CreateElement("CDtMonitorFolderItem");
                    filesElements.AppendChild(fileElement);

                    XmlNode folderName = myXmlDoc.CreateElement("FolderPath");
                    folderName.InnerText = folder.FolderPath;
                    fileElement.AppendChild(folderName);

                    XmlNode monitorTime = myXmlDoc.CreateElement("PreviousMonitorTime");
                    // Utc mode converts local values to UTC, and an Unspecified value is treated
                    // as local.
                    monitorTime.InnerText = XmlConvert.ToString(folder.PreviousMonitorTime, XmlDateTimeSerializationMode.Utc);
                    fileElement.AppendChild(monitorTime);

                    XmlElement fileListElement = myXmlDoc.CreateElement("FileItemList");
                    fileElement.AppendChild(fileListElement);

                    foreach (CDtMonitorFileItem file in folder.FileItemList)
                    {
                        XmlElement fileItemElement = myXmlDoc.CreateElement("CDtMonitorFileItem");
                        fileListElement.AppendChild(fileItemElement);

                        XmlNode fileName = myXmlDoc.CreateElement("FileName");
                        fileName.InnerText = file.FileName;
                        fileItemElement.AppendChild(fileName);

                        XmlNode location = myXmlDoc.CreateElement("Location");
                        location.InnerText = file.Location;
                        fileItemElement.AppendChild(location);

                        XmlNode author = myXmlDoc.CreateElement("Author");
                        author.InnerText = file.Author;
                        fileItemElement.AppendChild(author);

                        XmlNode updateTime = myXmlDoc.CreateElement("UpdateTime");
                        updateTime.InnerText = XmlConvert.ToString(file.UpdateTime, XmlDateTimeSerializationMode.Utc);
                        fileItemElement.AppendChild(updateTime);

                        XmlNode IsEmphasis = myXmlDoc.CreateElement("IsEmphasis");
                        IsEmphasis.InnerText = file.IsEmphasis.ToString();
                        fileItemElement.AppendChild(IsEmphasis);

                        XmlNode IsUpdated = myXmlDoc.CreateElement("IsUpdated");
                        IsUpdated.InnerText = file.IsUpdated.ToString();
                        fileItemElement.AppendChild(IsUpdated);
                    }
                }

                // This compares InnerText, the joined text of all elements without their tags,
                // with the text last written. The first save, a save after a failed write, and
                // every save of an empty list always write, because the stored text is then empty.
                if (string.IsNullOrEmpty(this.m_previousWritingData) || !this.m_previousWritingData.Equals(myXmlDoc.InnerText, System.StringComparison.Ordinal))
                {
                    this.m_xmlDocAccessor.XMLSave(this.FULLPATH_TEMP_FILE_NAME, myXmlDoc);
                    this.m_previousWritingData = myXmlDoc.InnerText;
                    // The counter and the failure flag are reset only when a write happens. A save
                    // skipped as unchanged leaves the counter as it was.
                    this.m_unwriteDataCount = 0;
                    this.m_isWriteAccessFailed = false;
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Clearing the stored text forces the next Save to write even if the content is
                // unchanged.
                this.m_previousWritingData = string.Empty;
                this.m_isWriteAccessFailed = true;
                throw CDtXmlLoadFailedException.NewInstance(ex);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Getting the contents of the file
        /// </summary>
        private void retrieveDefinitionFile()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                this.m_folderList.Clear();

                this.Save();
            }
            catch (CDtBaseXmlLoadException ex)
            {
                m_logger.LogErrorException(ex.InnerException);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }

    #region CDtXmlLoadFailedException
    /// <summary>
    /// XML load failed exception
    /// </summary>
    [Serializable]
    public class CDtXmlLoadFailedException : Selnevel.iW.Common.Exception.CIwException
    {
        #region Constructor

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_innerException">Exception class that caused an exception</param>
        /// <param name="i_returnCode">Caused an error while analyzing the Return Code</param>
        public CDtXmlLoadFailedException(string i_message, Exception i_innerException, int i_returnCode)
            : base(i_message, i_innerException, "MFH", i_returnCode)
        {

        }

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        public CDtXmlLoadFailedException() : base() { }

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        /// <param name="i_message">Exception message</param>
        public CDtXmlLoadFailedException(string i_message) : base(i_message) { }

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_innerException">Exception class that caused an exception</param>
        public CDtXmlLoadFailedException(string i_message, Exception i_innerException) : base(i_message, i_innerException) { }

        /// <summary>
        /// Constructor for exceptions occurred modules not using iWBase
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtXmlLoadFailedException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        /// <summary>
        /// Constructor for exceptions occursed modules not using iWBase
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_innerException">Exception class that caused an exception</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtXmlLoadFailedException (string i_message, Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Caused an error while analyzing the Return Code</param>
        public CDtXmlLoadFailedException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        /// <summary>
        /// Class initialization constructor
        /// </summary>
        /// <param name="i_message">Exception message</param>
        /// <param name="i_innerException">Exception class that caused an exception</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Caused an error while analyzing the Return Code</param>
        public CDtXmlLoadFailedException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode) : base (i_message, i_innerException, i_moduleId, i_returnCode) { }

       //*************************************************************************
       //
       // メソッド名:     NewInstance
       // 処理概要:       CDtBaseXmlLoadException のオブジェクトを CDtXmlLoadFailedException に変換
       //
       //*************************************************************************
        /// <summary>
        /// NewInstance
        /// </summary>
        /// <param name="ex">Load exception to convert</param>
        /// <returns>Converted exception</returns>
        public static CDtXmlLoadFailedException NewInstance(CDtBaseXmlLoadException ex)
        {
            if (ex != null)
            {
                // The wrapper is dropped. Its message and return code are kept, and its inner
                // exception becomes this one's inner exception.
                return new CDtXmlLoadFailedException(ex.Message, ex.InnerException, ex._ReturnCode);
            }

            // Without a source exception there is no return code to carry, only the module ID.
            return new CDtXmlLoadFailedException("Unknown Error", "MFH");
        }

        #endregion
    }
    #endregion
}
