// ==========================================================================
// 
// FUNCTION		Document Monitor system setting data class
// 
// ==========================================================================

// ==========================================================================
// NAMESPACE
// ==========================================================================
#region NAMESPACE
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xaml;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Configuration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.DocumentMonitor;
using Selnevel.elroVo.TaskTray.Utility;
#endregion

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
	/// Handle document monitor system setting data class
	/// </summary>
    public class CDtDocumentMonitorSystemSettingData : IDtDocumentMonitorSystemSettingData, IDisposable
	{
		#region constant definition

        /// <summary>
        /// XMLNode Property
        /// </summary>
        private const string SYSTEM_XMLNODE_PROPERTY = "property";
        
        /// <summary>
        /// XMLNode Value
        /// </summary>
        private const string SYSTEM_XMLNODE_VALUE = "value";

        /// <summary>
        /// default playtime of the notifying sound.
        /// </summary>
        private static int s_defaultPlayTimeOfNotifySound = 9;

        /// <summary>
        /// default Maximum file size of the notifying sound.
        /// </summary>
        private static int s_defaultMaxFileSizeOfNotifySound = 10;

        /// <summary>
        /// MonitorToolsetting file name
        /// </summary>
        private const string MONITORTOOLSETTING_FILE_NAME = "MonitorToolSetting.xml";

        /// <summary>
        /// MonitorToolsetting root node.
        /// </summary>
        private const string MONITORTOOLSETTING_ROOT_NODE = "Setting";

        /// <summary>
        /// MonitorToolsetting play time of the notifying sound node
        /// </summary>
        private const string MONITORTOOLSETTING_PLAYTIMEOFSOUND_NODE = "PlayTimeOfNotifySound";

        /// <summary>
        /// MonitorToolsetting max file size of the notifying sound node
        /// </summary>
        private const string MONITORTOOLSETTING_MAXFILESIZEOFSOUND_NODE = "MaxFileSizeOfNotifySound";
		#endregion
		
		#region member

        /// <summary>
        /// store document monitor setting data
        /// </summary>
        private XmlDocument m_documentMonitorSettingDataFile;

        /// <summary>
        /// Mutex data object
        /// </summary>
        private Mutex m_documentMonitorSettingDataAccessMutex = null;

        /// <summary>
        /// mutex name is an elroVo_SystemSettingXmlMutex
        /// </summary>
        private const string USERBROWSER_MUTEX_NAME = "elroVo_SystemSettingXmlMutex";

        /// <summary>
        /// Show read exception was message display 
        /// </summary>
        private bool m_showReadExceptionMessage;

        /// <summary>
        /// Set once by Dispose(bool); any later Dispose call sees it and returns at once, so the
        /// mutex handle is closed no more than once.
        /// </summary>
        private bool m_disposed = false;
        #endregion
		
		#region Constructor

        /// <summary>
		/// Initializes a new instance of the CDtDocumentMonitorSystemSettingData class.
        /// Constructor for the CDtDocumentMonitorSystemSettingData class
		/// </summary>
		public CDtDocumentMonitorSystemSettingData()
		{
            // A null document means the settings have not been loaded yet. readSystemSetting and
            // setNodeSystemSetting test for null and load on first use, so building an instance
            // touches no file and no mutex.
            m_documentMonitorSettingDataFile = null;
		}

		#endregion
		
		#region Property
		#endregion
        
		#region public Method

        /// <summary>
        /// Read Document Monitor system setting file
        /// </summary>
        /// <param name="i_tagInquiry">Settings read from file</param>
        /// <param name="i_fileName">Name of setting file</param>
        /// <returns>setting value read from file</returns>
        public string Read(DocumentMonitorSettingData i_tagInquiry, string i_fileName)
        {
            // Stays null for any file name this class does not serve, and also when the requested
            // element is not found in the document.
            string readData = null;

            // Only the exact, case-sensitive name "DocMonitorSetting.xml" is served. The name just
            // picks the branch; the path actually read is CDtSettigInfoHandler.SettingFileName
            // inside the private methods.
            if ("DocMonitorSetting.xml".Equals(i_fileName))
            {
                // The first call on an instance can load the file, take the cross-process mutex,
                // rebuild a broken file and show a message box before the value comes back.
                readData = readSystemSetting(i_tagInquiry);
            }

            return readData;
        }

        /// <summary>
        /// write setting file.
        /// </summary>
        /// <param name="i_fileName">file name</param>
        /// <returns>true:write succeeded, false:write failed</returns>
        public bool Write(string i_fileName)
        {
            // Starts false, so a file name that does not match returns false without writing
            // anything, though the start and end are still logged.
            bool isWriteSucceeded = false;

            try
            {
                // Logged inside the try so that the end entry in the finally block pairs with this
                // start entry on every exit path, thrown or not.
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Same name check as Read. The data always goes to
                // CDtSettigInfoHandler.SettingFileName, whatever the caller passed here.
                if ("DocMonitorSetting.xml".Equals(i_fileName))
                {
                    // Saves the in-memory document, so Read or SetNode must have loaded it first.
                    // writeSystemSetting unwraps an inner UnauthorizedAccessException or
                    // IOException from CDtBaseXmlLoadException, so those two reach the specific
                    // handlers below.
                    writeSystemSetting();
                    isWriteSucceeded = true;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Every failure branch takes the same three steps: log, show MG_SSD_0008 with the
                // error code for that exception kind, then reset the in-memory settings to
                // defaults. Later reads then return defaults rather than the edits that could not
                // be saved.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (IOException ex)
            {
                // IOException also catches its subclasses, such as DirectoryNotFoundException and
                // PathTooLongException thrown while creating the directory, and reports them all
                // with code "011".
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Reached by any CDtBaseXmlLoadException that writeSystemSetting rethrows as is:
                // the wrapper from convertSettingInfoToXML, or one whose inner exception is not
                // exactly UnauthorizedAccessException or IOException.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (ConfigurationException ex)
            {
                // The branches from here on differ only in the code shown: "031" configuration,
                // "041" memory, "061" null argument, "071" argument, "081" security.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException must come before ArgumentException because it derives from
                // it; in the reverse order the compiler rejects this catch as unreachable.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            catch (SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBoxHelper.ShowMessageBox(
                    false,
                    "MG_SSD_0008",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));

                DefaultUserSetting();
                isWriteSucceeded = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
  
            
            return isWriteSucceeded;
        }

        /// <summary>
        /// Set Document Monitor system setting.
        /// </summary>
        /// <param name="i_tagInquiry">Settings write to file</param>
        /// <param name="i_writeData">setting value</param>
        /// <param name="i_fileName">File name of setting value.</param>
        public void SetNode(DocumentMonitorSettingData i_tagInquiry, string i_writeData, string i_fileName)
        {
            // Changes only the in-memory document. Nothing reaches disk until Write is called with
            // the same file name.
            if ("DocMonitorSetting.xml".Equals(i_fileName))
            {
                setNodeSystemSetting(i_tagInquiry, i_writeData);
            }
        }

        /// <summary>
        /// Get first run applicable setting.
        /// </summary>
        /// <returns>collection</returns>
        public Collection<int> GetAppSetting()
        {
            // Uses neither the instance document nor the mutex. It reads a separate file and keeps
            // its fallback values in static fields that every instance shares.
            return getAppSetting();
        }
        #endregion

        #region private method

        /// <summary>
        /// Read document monitor system setting from file.
        /// </summary>
        /// <param name="i_tagInquiry">Document monitor system setting</param>
        /// <returns>Document monitor system setting value</returns>
        private string readSystemSetting(DocumentMonitorSettingData i_tagInquiry)
        {
            string readData = null;
            string nodeName;

            // First call on this instance: load the document, or rebuild it, before reading.
            if (m_documentMonitorSettingDataFile == null)
            {
                // Upon startup.
                if (!CDtDocumentMonitorSystemSettingsManager.IsGetAllSettingsByCancel)
                {
                    m_showReadExceptionMessage = true;
                }

                // Each branch of getDocumentMonitorSettingData assigns the field, either directly
                // or through DefaultUserSetting, checkSystemSettingNode or retrieveSettingFile.
                // That is why DocumentElement is read below without a null check.
                getDocumentMonitorSettingData();
            }

            XmlElement topNode = m_documentMonitorSettingDataFile.DocumentElement;

            // An unknown kind maps to an empty name, which matches no element, so the result stays
            // null.
            nodeName = getSystemSettingNodeName(i_tagInquiry);

            // A linear scan of the root's direct children, where the first element with the
            // matching name wins. For example, MonitorIntaval on a freshly defaulted document
            // yields "10".
            foreach (XmlNode childNode in topNode.ChildNodes)
            {
                if (childNode.Name.Equals(nodeName))
                {
                    // InnerText joins all text below the element. Booleans written by this class
                    // are stored as "True" or "False".
                    readData = childNode.InnerText;
                    break;
                }
            }

            return readData;
        }

        /// <summary>
        /// Write document monitor system setting file.
        /// </summary>
        private void writeSystemSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Takes the named mutex before touching the file, so no other holder of the same
                // mutex name can read or write it meanwhile. The finally block releases it even
                // when the save throws.
                getDocumentMonitorDataAccessRights();
                // Creates the LOCAL_APPDATA directory, with any missing parents, if it is absent.
                // Its exceptions pass through the generic catch below unchanged, so Write sees the
                // original type.
                checkExistsSettingFileDirectory();

                // Builds a fresh document from the in-memory one. Any failure comes back wrapped
                // in CDtBaseXmlLoadException with code 201.
                XmlDocument newDocumentMonitorSettingDataFile = convertSettingInfoToXML();

                CDtXMLDocAccessor XMLaccessor = new CDtXMLDocAccessor();
                // Saves to CDtSettigInfoHandler.SettingFileName, the same path that
                // getDocumentMonitorSettingData loads from.
                XMLaccessor.XMLSave(CDtSettigInfoHandler.SettingFileName, newDocumentMonitorSettingDataFile);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Only an inner exception of exactly UnauthorizedAccessException or IOException is
                // unwrapped, because GetType().Equals ignores subclasses. A FileNotFoundException
                // inside the wrapper therefore stays wrapped, and Write reports it with code
                // "021".
                CDtDefines.Logger.LogErrorException(ex);

                if (ex.InnerException != null)
                {
                    if (ex.InnerException.GetType().Equals(typeof(UnauthorizedAccessException)) ||
                        ex.InnerException.GetType().Equals(typeof(IOException)))
                    {
                        // Throwing the inner exception lets Write report it with the access or IO
                        // error code instead of the XML one. Its stack trace starts again at this
                        // throw.
                        throw ex.InnerException;
                    }
                    else
                    {
                        // throw; rethrows the wrapper itself with its stack trace kept.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged here and rethrown unchanged for Write's catch
                // blocks.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs even when acquiring failed. releaseDocumentMonitorDataAccessRights logs
                // ReleaseMutex errors instead of throwing them, so they cannot replace the
                // exception already in flight.
                releaseDocumentMonitorDataAccessRights();

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set docuemnt monitor system setting data.
        /// </summary>
        /// <param name="i_tagInquiry">Settings write to file</param>
        /// <param name="i_writeData">setting value</param>
        private void setNodeSystemSetting(DocumentMonitorSettingData i_tagInquiry, string i_writeData)
        {
            // Loads the document on first use, like readSystemSetting, but forces
            // m_showReadExceptionMessage to false. A rebuild during a set therefore shows no
            // MG_SSD_0015 box.
            if (m_documentMonitorSettingDataFile == null)
            {
                // Upon setting.
                m_showReadExceptionMessage = false;
                getDocumentMonitorSettingData();
            }

            XmlElement topNode = m_documentMonitorSettingDataFile.DocumentElement;

            string nodeName;
            nodeName = getSystemSettingNodeName(i_tagInquiry);

            // Only the first matching child is updated. If no element has that name, including the
            // empty name returned for an unknown kind, the value is dropped without notice.
            foreach (XmlNode childNode in topNode.ChildNodes)
            {
                if (childNode.Name.Equals(nodeName))
                {
                    // The value is stored exactly as given. convertSettingInfoToXML later copies
                    // it as text, except NonAutoExecutionExtensions, which it decodes and encodes
                    // again.
                    childNode.InnerText = i_writeData;
                    return;
                }
            }
        }

        /// <summary>
        /// Get application setting from setting file.
        /// </summary>
        /// <returns>Application setting</returns>
        private static Collection<int> getAppSetting()
        {
            // Collects values in the order their elements appear in the file. It can come back
            // empty when the root is not named Setting or holds neither element.
            Collection<int> returnValue = new Collection<int>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The file name is appended by plain string concatenation, not Path.Combine.
                string filePathValue = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + MONITORTOOLSETTING_FILE_NAME;

                XmlDocument document = new XmlDocument();

                CDtXmlFileAccess.Load(ref document, filePathValue, false);
                XmlElement settingNode = document.DocumentElement;

                // A missing document element or a different root name skips all parsing and
                // returns an empty collection, leaving the statics as they were.
                if (settingNode != null
                    && settingNode.Name.Equals(MONITORTOOLSETTING_ROOT_NODE))
                {
                    if (settingNode.HasChildNodes)
                    {
                        foreach (XmlNode writeNode in settingNode.ChildNodes)
                        {
                            if (writeNode.Name.Equals(MONITORTOOLSETTING_PLAYTIMEOFSOUND_NODE))
                            {
                                // LastChild as XmlText is null for an empty element or one ending
                                // in a non-text node. The writeText.Value below then throws
                                // NullReferenceException, and that catch returns the current
                                // static values.
                                XmlText writeText = writeNode.LastChild as XmlText;

                                int writeValue;
                                // Parsed with the current thread culture and NumberStyles.Integer,
                                // which allows surrounding white space and a leading sign. For
                                // example, " 5 " gives 5, while "5.0" or "abc" fall back to 9.
                                if (int.TryParse(writeText.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out writeValue))
                                {
                                    // Writes the shared static, so the parsed value also becomes
                                    // what the catch blocks return on later failing calls from any
                                    // instance.
                                    s_defaultPlayTimeOfNotifySound = int.Parse(writeText.Value, Thread.CurrentThread.CurrentCulture);
                                }
                                else
                                {
                                    // Resets the static to 9 instead of keeping a value read on an
                                    // earlier call.
                                    s_defaultPlayTimeOfNotifySound = 9;
                                }
                                 
                                // Added once for each matching element, so a file holding this
                                // element twice yields two entries.
                                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                            }

                            if (writeNode.Name.Equals(MONITORTOOLSETTING_MAXFILESIZEOFSOUND_NODE))
                            {
                                XmlText writeText = writeNode.LastChild as XmlText;

                                int writeValue;
                                // Same parsing rule as the play time; for example, "20" gives 20
                                // and "" or "x" fall back to 10.
                                if (int.TryParse(writeText.Value, NumberStyles.Integer, Thread.CurrentThread.CurrentCulture, out writeValue))
                                {
                                    s_defaultMaxFileSizeOfNotifySound = int.Parse(writeText.Value, Thread.CurrentThread.CurrentCulture);
                                }
                                else
                                {
                                    s_defaultMaxFileSizeOfNotifySound = 10;
                                }

                                // Added after the play time only when the file lists the elements
                                // in that order; the order follows the file.
                                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);
                            }
                        }
                    }
                }

                return returnValue;
            }
            catch (FileNotFoundException ex)
            {
                // Each failure branch logs and returns the two statics, play time first, then file
                // size. That gives [9, 10] if no earlier call changed them, otherwise the values
                // the statics hold from an earlier call. FileNotFoundException must precede
                // IOException, its base type.
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (FormatException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            catch (NullReferenceException ex)
            {
                // Reached, for example, when an element has no text child, as described at
                // writeText above.
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Add(s_defaultPlayTimeOfNotifySound);
                returnValue.Add(s_defaultMaxFileSizeOfNotifySound);

                return returnValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get document monitor setting data
        /// </summary>
        private void getDocumentMonitorSettingData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Holds the named mutex for the whole load, including the nested Write calls
                // below. A thread that owns a mutex can wait on it again without blocking, and the
                // nested release in writeSystemSetting still leaves this acquisition held until
                // the finally block.
                getDocumentMonitorDataAccessRights();

                // A missing file is not treated as an error. Defaults are put in memory and then
                // written out, which creates the file.
                if (File.Exists(CDtSettigInfoHandler.SettingFileName))
                {
                    XmlDocument readDocumentMonitorSettingData = new XmlDocument();
                    CDtXmlFileAccess.Load(ref readDocumentMonitorSettingData, CDtSettigInfoHandler.SettingFileName);

                    // Merges the file with the defaults, so every element the file lacks still
                    // gets a value. The merged read document becomes the in-memory settings.
                    checkSystemSettingNode(readDocumentMonitorSettingData);
                }
                else
                {
                    DefaultUserSetting();
                    // Write reports its own failures with a message box and returns false; the
                    // result is not checked here.
                    Write("DocMonitorSetting.xml");
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Walks the InnerException chain. If any level is exactly XmlException or
                // FileNotFoundException, the file counts as broken: retrieveSettingFile rebuilds
                // it, and the walk stops.
                Exception currentEx = ex;

                do
                {
                    if (currentEx.GetType().Equals(typeof(XmlException)) ||
                        currentEx.GetType().Equals(typeof(FileNotFoundException)))
                    {
                        retrieveSettingFile();
                        break;
                    }

                    currentEx = currentEx.InnerException;

                } while (currentEx != null);

                // After the walk, with or without a rebuild, the field is set again to a fresh
                // default document, so memory holds defaults whether or not the rebuilt file was
                // written.
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogErrorException(ex.InnerException);

                // When reading setting file failed, set default value to memory.
                m_documentMonitorSettingDataFile = convertDefaultSettingInfoToXML();
            }
            catch (XmlException ex)
            {
                // A malformed file, like a missing one or one that access is denied to, is deleted
                // and rewritten from defaults. The other failures below only reset memory and
                // leave the file on disk as it is.
                CDtDefines.Logger.LogErrorException(ex);
                retrieveSettingFile();
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                retrieveSettingFile();
            }
            catch (ArgumentException ex)
            {
                // Only puts defaults in memory; the file on disk is neither deleted nor rewritten.
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException and DirectoryNotFoundException derive from IOException, so
                // their catches must come before the IOException one.
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Unlike the IO failures above, denied access leads to deleting and rewriting the
                // file. Either step may fail again: the delete is then skipped quietly, and a
                // failed Write shows its own message.
                CDtDefines.Logger.LogErrorException(ex);
                retrieveSettingFile();
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            catch (Exception ex)
            {
                // Catch-all, so a failed load never reaches Read or SetNode as an exception;
                // memory falls back to defaults instead.
                CDtDefines.Logger.LogErrorException(ex);
                DefaultUserSetting();
            }
            finally
            {
                // Releases this method's own acquisition. Any nested Write has already released
                // its own in writeSystemSetting's finally block.
                releaseDocumentMonitorDataAccessRights();

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get document monitor system setting XML node's name
        /// </summary>
        /// <param name="i_kind">Document monitor setting kind</param>
        /// <returns>XML node's name</returns>
        private static string getSystemSettingNodeName(DocumentMonitorSettingData i_kind)
        {
            // Element names equal the enum member names, including the spelling MonitorIntaval.
            // Stored files, the default builder and convertSettingInfoToXML all match on exactly
            // these strings.
            switch (i_kind)
            {
                case DocumentMonitorSettingData.IsDisplayNewArrivalIcon:
                    return "IsDisplayNewArrivalIcon";

                case DocumentMonitorSettingData.IsDisplayThumbnail:
                    return "IsDisplayThumbnail";

                case DocumentMonitorSettingData.IsFolderAlwaysDisplayed:
                    return "IsFolderAlwaysDisplayed";

                case DocumentMonitorSettingData.IsWindowAlwaysTopmost:
                    return "IsWindowAlwaysTopmost";

                case DocumentMonitorSettingData.IsMonitorNewArrival:
                    return "IsMonitorNewArrival";

                case DocumentMonitorSettingData.MonitorIntaval:
                    return "MonitorIntaval";

                case DocumentMonitorSettingData.IsNotifyNewArrival:
                    return "IsNotifyNewArrival";

                case DocumentMonitorSettingData.IsSaveHistoryNewArrivalDocument:
                    return "IsSaveHistoryNewArrivalDocument";

                case DocumentMonitorSettingData.IsNotifyNewArrivalDocuments:
                    return "IsNotifyNewArrivalDocuments";

                case DocumentMonitorSettingData.IsNotifyImport:
                    return "IsNotifyImport";

                case DocumentMonitorSettingData.IsSaveHistoryImportDocument:
                    return "IsSaveHistoryImportDocument";

                case DocumentMonitorSettingData.IsNotifyNewArrivalWithSound:
                    return "IsNotifyNewArrivalWithSound";

                case DocumentMonitorSettingData.IsUseDefaultSoundNewArrival:
                    return "IsUseDefaultSoundNewArrival";

                case DocumentMonitorSettingData.NewArrivalSoundFilePath:
                    return "NewArrivalSoundFilePath";

                case DocumentMonitorSettingData.IsNotifyImportWithSound:
                    return "IsNotifyImportWithSound";

                case DocumentMonitorSettingData.IsUseDefaultSoundImport:
                    return "IsUseDefaultSoundImport";

                case DocumentMonitorSettingData.ImportSoundFilePath:
                    return "ImportSoundFilePath";

                case DocumentMonitorSettingData.IsAutoExecutionStartConfirmationOfExistingFiles:
                    return "IsAutoExecutionStartConfirmationOfExistingFiles";

                case DocumentMonitorSettingData.IsUseNonAutoExecutionExtensions:
                    return "IsUseNonAutoExecutionExtensions";

                case DocumentMonitorSettingData.NonAutoExecutionExtensions:
                    return "NonAutoExecutionExtensions";

                // Unknown kinds get an empty string, which matches no element: Read returns null
                // and SetNode changes nothing.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets a default value of setting kind.
        /// </summary>
        /// <param name="i_kind">Setting kind</param>
        /// <returns>Setting value</returns>
        private static string getDefaultSystemSetting(DocumentMonitorSettingData i_kind)
        {
            // Booleans are formatted with the invariant culture as "True" or "False", the same
            // text that convertSettingInfoToXML copies and checkSystemSettingNode writes.
            switch (i_kind)
            {
                case DocumentMonitorSettingData.IsDisplayNewArrivalIcon:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsDisplayThumbnail:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsFolderAlwaysDisplayed:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsWindowAlwaysTopmost:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsMonitorNewArrival:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.MonitorIntaval:
                    return 10.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsNotifyNewArrival:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsSaveHistoryNewArrivalDocument:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsNotifyNewArrivalDocuments:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsNotifyImport:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsSaveHistoryImportDocument:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsNotifyNewArrivalWithSound:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsNotifyImportWithSound:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsUseDefaultSoundNewArrival:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsUseDefaultSoundImport:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.NewArrivalSoundFilePath:
                    // Both sound file paths default to null, while the extension list below
                    // defaults to an empty string.
                    return null;

                case DocumentMonitorSettingData.ImportSoundFilePath:
                    return null;

                case DocumentMonitorSettingData.IsAutoExecutionStartConfirmationOfExistingFiles:
                    return true.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.IsUseNonAutoExecutionExtensions:
                    return false.ToString(System.Globalization.CultureInfo.InvariantCulture);

                case DocumentMonitorSettingData.NonAutoExecutionExtensions:
                    return "";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Write default user setting.
        /// </summary>
        public void DefaultUserSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The empty XmlDocument created here is replaced straight away on the next line.
                // On return, the field holds a freshly built default document.
                if (m_documentMonitorSettingDataFile == null)
                {
                    m_documentMonitorSettingDataFile = new XmlDocument();
                }

                // Throws away any edits made through SetNode and any elements read from the file.
                // Write's failure branches and the loader's fallbacks depend on this to reset
                // memory.
                m_documentMonitorSettingDataFile = convertDefaultSettingInfoToXML();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Convert document monitor setting data to XML format.
        /// </summary>
        /// <returns>Setting data</returns>
        private XmlDocument convertSettingInfoToXML()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Builds a new document instead of saving the in-memory one, so the saved file
                // always gets the CDtTaskTraySettingInfo root and a UTF-8 declaration, whatever
                // root name was read.
                XmlDocument newDocumentMonitorSettingData = new XmlDocument();

                XmlDeclaration dec;
                dec = newDocumentMonitorSettingData.CreateXmlDeclaration(
                    "1.0",
                    "utf-8",
                    null);

                newDocumentMonitorSettingData.AppendChild(dec);

                XmlElement root;
                root = newDocumentMonitorSettingData.CreateElement("CDtTaskTraySettingInfo");
                newDocumentMonitorSettingData.AppendChild(root);

                // Follows the element order of the in-memory document and copies only the known
                // setting names; any other element read from the file is not written back. The
                // field must already be loaded, because a null field throws here and is wrapped
                // below.
                foreach (XmlNode readNode in m_documentMonitorSettingDataFile.DocumentElement.ChildNodes)
                {
                    XmlElement writeNode = null;
                    if (readNode.Name.Equals("IsMonitorNewArrival"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsMonitorNewArrival");
                        // Convert.ToString on a string returns it unchanged, so each value is
                        // copied as is.
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsDisplayNewArrivalIcon"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsDisplayNewArrivalIcon");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsNotifyNewArrival"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsNotifyNewArrival");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("MonitorIntaval"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("MonitorIntaval");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsNotifyNewArrivalDocuments"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsNotifyNewArrivalDocuments");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsDisplayThumbnail"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsDisplayThumbnail");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsNotifyImport"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsNotifyImport");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsFolderAlwaysDisplayed"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsFolderAlwaysDisplayed");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsWindowAlwaysTopmost"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsWindowAlwaysTopmost");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsSaveHistoryNewArrivalDocument"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsSaveHistoryNewArrivalDocument");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsSaveHistoryImportDocument"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsSaveHistoryImportDocument");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsNotifyNewArrivalWithSound"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsNotifyNewArrivalWithSound");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsNotifyImportWithSound"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsNotifyImportWithSound");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsUseDefaultSoundNewArrival"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsUseDefaultSoundNewArrival");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsUseDefaultSoundImport"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsUseDefaultSoundImport");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("NewArrivalSoundFilePath"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("NewArrivalSoundFilePath");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("ImportSoundFilePath"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("ImportSoundFilePath");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsAutoExecutionStartConfirmationOfExistingFiles"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsAutoExecutionStartConfirmationOfExistingFiles");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("IsUseNonAutoExecutionExtensions"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("IsUseNonAutoExecutionExtensions");
                        writeNode.InnerText = Convert.ToString(readNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        root.AppendChild(writeNode);
                    }
                    else if (readNode.Name.Equals("NonAutoExecutionExtensions"))
                    {
                        writeNode = newDocumentMonitorSettingData.CreateElement("NonAutoExecutionExtensions");
                        // The decode-then-encode round trip rewrites the extension list in
                        // whatever form EncodeNonAutoExecutionExtensions produces, instead of
                        // copying the stored text.
                        IList<string> tmp = CDtTaskTraySettingInfo.DecodeNonAutoExecutionExtensions(readNode.InnerText);
                        writeNode.InnerText = CDtTaskTraySettingInfo.EncodeNonAutoExecutionExtensions(tmp);
                        root.AppendChild(writeNode);
                    }
                }

                return newDocumentMonitorSettingData;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Every failure, null-reference ones included, leaves as CDtBaseXmlLoadException
                // with code 201. writeSystemSetting then decides whether to unwrap it.
                throw new CDtBaseXmlLoadException(
                    "XMLWriteException", ex, 201);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Convert document monitor setting default data to XML format.
        /// </summary>
        /// <returns>Setting data</returns>
        private static XmlDocument convertDefaultSettingInfoToXML()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Same declaration and root name as convertSettingInfoToXML, so a default document
                // can be saved and read back by the same element names.
                XmlDocument defaultDocumentMonitorSettingData = new XmlDocument();

                XmlDeclaration dec;
                dec = defaultDocumentMonitorSettingData.CreateXmlDeclaration(
                    "1.0",
                    "utf-8",
                    null);

                defaultDocumentMonitorSettingData.AppendChild(dec);

                XmlElement root;
                root = defaultDocumentMonitorSettingData.CreateElement("CDtTaskTraySettingInfo");
                defaultDocumentMonitorSettingData.AppendChild(root);

                // Each block below adds one element with its default. An element left out here
                // would never be filled in by checkSystemSettingNode when the file lacks it.
                string settingValue = string.Empty;

                XmlElement child;
                child = defaultDocumentMonitorSettingData.CreateElement("IsMonitorNewArrival");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsMonitorNewArrival);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsDisplayNewArrivalIcon");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsDisplayNewArrivalIcon);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsNotifyNewArrival");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsNotifyNewArrival);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("MonitorIntaval");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.MonitorIntaval);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsNotifyNewArrivalDocuments");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsNotifyNewArrivalDocuments);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsDisplayThumbnail");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsDisplayThumbnail);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsNotifyImport");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsNotifyImport);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsFolderAlwaysDisplayed");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsFolderAlwaysDisplayed);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsWindowAlwaysTopmost");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsWindowAlwaysTopmost);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsSaveHistoryNewArrivalDocument");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsSaveHistoryNewArrivalDocument);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsSaveHistoryImportDocument");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsSaveHistoryImportDocument);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsNotifyNewArrivalWithSound");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsNotifyNewArrivalWithSound);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsNotifyImportWithSound");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsNotifyImportWithSound);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsUseDefaultSoundNewArrival");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsUseDefaultSoundNewArrival);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsUseDefaultSoundImport");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsUseDefaultSoundImport);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("NewArrivalSoundFilePath");
                // The null default from getDefaultSystemSetting is passed on unchanged.
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.NewArrivalSoundFilePath);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("ImportSoundFilePath");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.ImportSoundFilePath);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsAutoExecutionStartConfirmationOfExistingFiles");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsAutoExecutionStartConfirmationOfExistingFiles);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("IsUseNonAutoExecutionExtensions");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.IsUseNonAutoExecutionExtensions);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = defaultDocumentMonitorSettingData.CreateElement("NonAutoExecutionExtensions");
                settingValue = getDefaultSystemSetting(DocumentMonitorSettingData.NonAutoExecutionExtensions);
                child.InnerText = Convert.ToString(settingValue, System.Globalization.CultureInfo.InvariantCulture);
                root.AppendChild(child);

                // Static and keeps no state: each call returns a new document, so callers can keep
                // or change it freely.
                return defaultDocumentMonitorSettingData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region exclution mutex method

        /// <summary>
        /// Acquire exclusive control right.
        /// </summary>
        private void getDocumentMonitorDataAccessRights()
        {
            try
            {
                // Initial value of mutex
                bool mtxInitialValue = false;

                // Create MutexAccessRule object
                MutexSecurity securitymtx = new MutexSecurity();
                // WorldSid with FullControl lets any account open, wait on and release the named
                // mutex, so processes under different users share the same lock.
                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                MutexAccessRule accessRuleTmp = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);
                securitymtx.AddAccessRule(accessRuleTmp);

                // mutex create
                m_documentMonitorSettingDataAccessMutex = new Mutex(false, USERBROWSER_MUTEX_NAME, out mtxInitialValue, securitymtx);

                // Blocks with no timeout until the mutex is free. A thread that already owns it
                // passes straight through, which the nested Write calls rely on.
                m_documentMonitorSettingDataAccessMutex.WaitOne();
            }
            catch (AbandonedMutexException ex)
            {
                // AbandonedMutexException means the previous owner ended without releasing. The
                // wait still gives ownership to this thread, so the caller goes on as if the mutex
                // had been acquired normally.
                CDtDefines.Logger.LogComment(1u, "AbandonedMutexException:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Release exclusive control object. 
        /// </summary>
        private void releaseDocumentMonitorDataAccessRights()
        {
            try
            {
                // The field is null when no acquisition has happened yet, or after Dispose; then
                // there is nothing to release.
                if (m_documentMonitorSettingDataAccessMutex != null)
                {
                    // ReleaseMutex throws if the calling thread does not own the mutex. The catch
                    // below logs that, so it does not escape the finally blocks that call this
                    // method.
                    m_documentMonitorSettingDataAccessMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion exclution mutex method 

        /// <summary>
        /// Retrieve setting file.
        /// </summary>
        private void retrieveSettingFile()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Shown only when the first load came through readSystemSetting outside the cancel
                // case; loads started by setNodeSystemSetting rebuild without a message.
                if (m_showReadExceptionMessage)
                {
                    // Occurrence error notification
                    CDtMessageBoxHelper.ShowMessageBox(
                        false,
                        "MG_SSD_0015",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                    
                }

                // Create new setting file.
                // Setting Member variable (m_documentMonitorSettingDataFile).
                // Overwrite setting file.
                DefaultUserSetting();

                // Defaults are written only after the old file is gone; if the delete fails, the
                // file stays and only memory holds defaults. deleteXmlFile also returns true when
                // no file existed.
                if (deleteXmlFile(CDtSettigInfoHandler.SettingFileName))
                {
                    // Write takes the mutex again on the same thread. That passes, because this
                    // runs inside getDocumentMonitorSettingData's catch blocks, before its finally
                    // block releases the mutex.
                    Write("DocMonitorSetting.xml");
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Only this wrapper type is caught; Write handles its own exceptions and returns
                // false instead.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Check exists setting file's directory and creates it if this method does not exist them.
        /// </summary>
        private static void checkExistsSettingFileDirectory()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                DirectoryInfo configPath;
                configPath = new DirectoryInfo(CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH);
                if (!configPath.Exists){
                    // DirectoryInfo.Create also creates any missing parent directories and does
                    // nothing if the directory already exists by then.
                    configPath.Create();
                }
            }
            catch (ArgumentNullException)
            {
                // These catch blocks only rethrow. Each exception reaches Write's handlers with
                // its original type, while the finally block still logs the end.
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (PathTooLongException)
            {
                throw;
            }
            catch (SecurityException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// delete Xml file
        /// </summary>
        /// <param name="i_filePath">file path</param>
        /// <returns>result: true(succeeded to delete file) or false (failed to delete file)</returns>
        private static bool deleteXmlFile(string i_filePath)
        {
            try
            {
                // A null, empty or absent path counts as success; for example, deleteXmlFile("")
                // returns true without touching the disk.
                if (!String.IsNullOrEmpty(i_filePath) && File.Exists(i_filePath))
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "DeleteFile:{0} at {1}", i_filePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    // File.Delete on a read-only file throws UnauthorizedAccessException, which
                    // the catch below turns into false.
                    File.Delete(i_filePath);
                }

                return true;
            }
            catch (IOException ex)
            {
                // Returning false makes retrieveSettingFile skip the rewrite. Exception types not
                // listed here still propagate to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// Check each document monitor system setting node in read XML data to the member XmlDocument object of this class.
        /// This method sets new setting value if read data is not exist
        /// </summary>
        /// <param name="i_readDocumentMonitorSettingData">XmlDocument object that read from setting file</param>
        private void checkSystemSettingNode(XmlDocument i_readDocumentMonitorSettingData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // set default value
                DefaultUserSetting();

                // DefaultUserSetting above has filled the field with defaults. That document
                // serves both as the list of expected elements and as the result when the read
                // document cannot be used.
                bool isSameElement = false;
                // If the read document has no root, the field keeps the defaults and the file's
                // content is ignored. Otherwise the read document, with its own root name and any
                // extra elements, replaces the defaults once the loop has finished.
                if (m_documentMonitorSettingDataFile != null
                    && m_documentMonitorSettingDataFile.DocumentElement != null
                    && i_readDocumentMonitorSettingData != null
                    && i_readDocumentMonitorSettingData.DocumentElement != null)
                {
                    XmlElement settingDataInMemory = m_documentMonitorSettingDataFile.DocumentElement;
                    // Iterating over a clone keeps the inner node list fixed while new elements
                    // are appended to the original read document.
                    XmlNode settingDataInXml = i_readDocumentMonitorSettingData.DocumentElement.Clone();

                    // compare topNode in this class.
                    foreach (XmlNode settingMemberData in settingDataInMemory.ChildNodes)
                    {
                        // Reset for each default element. The defaults hold 20 elements, so a file
                        // holding 18 of them gets the other 2 appended.
                        isSameElement = false;
                        // compare topNode in read settingfile .
                        foreach (XmlNode settingReadData in settingDataInXml.ChildNodes)
                        {
                            // have same setting ?
                            if (settingMemberData.Name.Equals(settingReadData.Name))
                            {
                                // Matching is by element name only and is case-sensitive; the
                                // value from the file is kept whatever it is.
                                isSameElement = true;
                                break;
                            }
                        }

                        // append node, if set up XMlNode object in the class read setting file, and there is no same XMLnode.
                        if (!isSameElement)
                        {
                            XmlElement element;
                            // Created by the read document, because XmlDocument accepts only child
                            // nodes that it owns.
                            element = i_readDocumentMonitorSettingData.CreateElement(settingMemberData.Name);
                            // In the case of the specification at the beginning of DtSAS_Browser, overwriting is performed if the setting element does not exist.
                            if (settingMemberData.Name.Equals("IsSaveHistoryNewArrivalDocument"))
                            {
                                // A file without this element gets "True", not the "False" that
                                // getDefaultSystemSetting gives for it.
                                element.InnerText = Convert.ToString(true, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (settingMemberData.Name.Equals("IsSaveHistoryImportDocument"))
                            {
                                // Same rule as the new-arrival history flag: a missing element is
                                // stored as "True".
                                element.InnerText = Convert.ToString(true, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Every other missing element takes its text from the in-memory
                                // defaults.
                                element.InnerText = settingMemberData.InnerText;
                            }

                            // Appended at the end of the root, after the file's own elements, so
                            // Read finds the file's value first if a name ever appears twice.
                            i_readDocumentMonitorSettingData.DocumentElement.AppendChild(element);
                        }
                    }

                    // setting member document element.
                    m_documentMonitorSettingDataFile = i_readDocumentMonitorSettingData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// release resource
        /// </summary>
        public void Dispose()
        {
            // Passes true so that the mutex handle gets closed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// release resource
        /// </summary>
        /// <param name="i_disposeManaged">if false, finalizer calls this method.</param>
        private void Dispose(bool i_disposeManaged)
        {
            // lock (this) makes concurrent Dispose calls run one at a time, so the handle is
            // closed once at most.
            lock (this)
            {
                if (m_disposed)
                {
                    return;
                }

                // Release managed resource.
                if (i_disposeManaged)
                {
                    // Close frees this object's handle to the named mutex. It does not give up
                    // ownership; releaseDocumentMonitorDataAccessRights does that after each use.
                    if (m_documentMonitorSettingDataAccessMutex != null)
                    {
                        m_documentMonitorSettingDataAccessMutex.Close();
                        // Nulling the field makes a later releaseDocumentMonitorDataAccessRights
                        // skip the release instead of calling into a closed handle.
                        m_documentMonitorSettingDataAccessMutex = null;
                    }
                }

                // Set whether or not i_disposeManaged is true, so any later call returns at the
                // check above.
                m_disposed = true;
            }
        }
    }
}
