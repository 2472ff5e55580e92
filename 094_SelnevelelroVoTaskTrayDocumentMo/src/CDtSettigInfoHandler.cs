/*
 * Keeps the process-wide task tray settings and UI layout settings in static fields, and saves
 * each set as its own XML file under the local application data directory. Both sets load lazily:
 * the first read of TaskTraySetting or TaskTrayUISetting creates a default instance, then fills it
 * from disk through readSettingInfo, readsetting and writeIntoProperty, or through readUISetting,
 * matching child elements by name. Saving runs the other way, building a fresh XmlDocument from
 * the current instance and passing it to CDtXMLDocAccessor. A missing settings file is replaced
 * with defaults on first read, and a missing UI file is written out from the current defaults.
 * Each task tray value read from the file also records the value it replaced in
 * OldTaskTraySetting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using System.Collections.Generic;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// The settings class.
    /// Implements getting and changing settings.
    /// </summary>
    public sealed class CDtSettigInfoHandler
    {
        #region セーブファイル名
        /// <summary>
        /// Setting file directory path.
        /// </summary>
        private static readonly string SETTING_FILE_DIRECTORYPATH = CDtTaskTrayUtility.LOCAL_APPDATA_DIRECTORYPATH;

        /// <summary>
        /// Setting file name.
        /// </summary>
        public const string SETTING_FILE_NAME = "DocMonitorSetting.xml";

        /// <summary>
        /// UI Setting file name.
        /// </summary>
        public const string UI_SETTING_FILE_NAME = "DocMonitorUISetting.xml";
        #endregion セーブファイル名

        #region 設定ファイル名
        /// <summary>
        /// Set and get setting file name.
        /// </summary>
        private static string s_settingFileName = SETTING_FILE_DIRECTORYPATH + SETTING_FILE_NAME;

        /// <summary>
        /// Set and get setting file name.
        /// </summary>
        public static string SettingFileName
        {
            get
            {
                // The default is built once, during type initialization, by plain string
                // concatenation, so the directory constant must already end with a path separator.
                // It also relies on SETTING_FILE_DIRECTORYPATH being declared above, because
                // static initializers run in textual order and a field still null at that point
                // would leave only the bare file name.
                return s_settingFileName;
            }

            set
            {
                // Only changes where later reads and saves go; settings already in memory are not
                // reloaded, so LoadSystemSettingSettingFile must run afterwards to pick up the
                // other file's contents.
                s_settingFileName = value;
            }
        }

        /// <summary>
        /// Set and get UI setting file name.
        /// </summary>
        private static string s_uiSettingFileName = SETTING_FILE_DIRECTORYPATH + UI_SETTING_FILE_NAME;

        /// <summary>
        /// Set and get UI setting file name.
        /// </summary>
        public static string UISettingFileName
        {
            get
            {
                // Built the same way as the settings path, from the same directory constant and
                // the UI file name.
                return s_uiSettingFileName;
            }

            set
            {
                // Has no effect on a UI instance already loaded; readUISetting runs only while
                // s_taskTrayUISetting is null, so only later saves use the new path.
                s_uiSettingFileName = value;
            }
        }
        #endregion 設定ファイル名

        #region 設定情報
        /// <summary>
        /// Task tray settings.
        /// </summary>
        private static CDtTaskTraySettingInfo s_taskTraySetting;

        /// <summary>
        /// Gets task tray settings.
        /// </summary>
        public static CDtTaskTraySettingInfo TaskTraySetting
        {
            get
            {
                // Lazy load on first access; the instance then stays cached, so later reads return
                // the same object until DefaultUserSetting, the error path of readSettingInfo or
                // SaveSettingInfo(settingInfo) replaces it.
                if (s_taskTraySetting == null)
                {
                    // The field must be assigned before readSettingInfo runs, because readsetting
                    // and writeIntoProperty reach the settings through this same getter; reading
                    // with the field still null would enter this branch again and again.
                    s_taskTraySetting = new CDtTaskTraySettingInfo();
                    // A CDtBaseXmlLoadException from the read is caught inside readSettingInfo,
                    // which then leaves a default instance in the field, so the getter returns
                    // defaults when the file cannot be parsed.
                    readSettingInfo();
                }
                // May be a different object from the one created above, since the read path can
                // swap in a new default instance.
                return s_taskTraySetting;
            }
        }

        /// <summary>
        /// Old task tray settings
        /// </summary>
        private static CDtTaskTraySettingInfo s_oldTaskTraySetting = new CDtTaskTraySettingInfo();
        /// <summary>
        /// Gets old task tray settings
        /// </summary>
        public static CDtTaskTraySettingInfo OldTaskTraySetting
        {
            get
            {
                // Starts as a default instance and is only assigned at its declaration;
                // writeIntoProperty copies into it each in-memory value that a file element
                // overwrites, so after the first load it holds the defaults the file replaced, and
                // after a reload it holds the values from before the reload.
                return s_oldTaskTraySetting;
            }
        }
        #endregion 設定情報

        #region 画面情報
        /// <summary>
        /// Task tray setting
        /// </summary>
        private static CDtTaskTrayUISettingInfo s_taskTrayUISetting = null;

        /// <summary>
        /// Gets task tray UI settings.
        /// </summary>
        public static CDtTaskTrayUISettingInfo TaskTrayUISetting
        {
            get
            {
                // Same lazy pattern as TaskTraySetting, but read failures are handled here rather
                // than inside the reader.
                if (s_taskTrayUISetting == null)
                {
                    try
                    {
                        // Assigned before readUISetting because the reader writes straight into
                        // s_taskTrayUISetting, and the save path it may call reads back through
                        // this getter; both need a non-null instance so this branch is not entered
                        // again.
                        s_taskTrayUISetting = new CDtTaskTrayUISettingInfo();
                        readUISetting();
                    }
                    catch (CDtBaseXmlLoadException inner)
                    {

                        // Reached for the XML, file and access errors that readUISetting wraps;
                        // any other exception type leaves this getter unhandled, with the partly
                        // filled instance already cached, so the read is not retried.
                        CDtDefines.Logger.LogErrorException(inner);
                        // Overwrites the UI file with what the instance holds now, the defaults
                        // plus any values read before the failure; SaveUISettingInfo catches and
                        // logs its own errors.
                        SaveUISettingInfo();
                    }
                }

                // After a failed read this is the instance with defaults and any values read
                // before the failure.
                return s_taskTrayUISetting;
            }
        }
        #endregion 画面情報

        #region Global method
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtSettigInfoHandler()
        {
            try
            {
                // None of the static members create the settings directory; constructing an
                // instance is the step here that makes sure it exists before files are saved into
                // it.
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                DirectoryInfo objDir = new DirectoryInfo(SETTING_FILE_DIRECTORYPATH);

                if (!objDir.Exists)
                {
                    // DirectoryInfo.Create also builds any missing parent directories.
                    objDir.Create();
                }
            }
            catch (System.Security.SecurityException)
            {
                // Security and IO errors are rethrown unchanged after the finally block logs the
                // end of the call; other types, such as UnauthorizedAccessException, propagate the
                // same way without a matching clause.
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Load the settings from the setting file.
        /// </summary>
        public static void LoadSystemSettingSettingFile()
        {
            // Unlike the TaskTraySetting getter, this rereads the file even when settings are
            // already loaded.
            if (s_taskTraySetting == null)
            {
                s_taskTraySetting = new CDtTaskTraySettingInfo();
            }

            // File values overwrite the existing instance field by field, so settings whose
            // elements are absent keep their in-memory values; on a read error the instance is
            // replaced by defaults instead.
            readSettingInfo();
        }
        #endregion Global method

        #region Read methods

        /// <summary>
        /// Read the setting file.
        /// </summary>
        private static void readSettingInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                // readsetting wraps every failure in a CDtBaseXmlLoadException with the original
                // error as its inner exception, and that is the only type this method catches.
                readsetting();
                // The getter does not start another read here because the field is non-null: it
                // was set before this method ran, or replaced by retrieveSettingFile.
                CDtDefines.Logger.LogComment(65535u, "ReadSettingInfo settingInfo=[{0}]", TaskTraySetting.ToString());
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Walks the whole inner-exception chain, so an XML or file-not-found error is
                // found however many wrappers sit above it.
                Exception tempEx = ex;
                do
                {
                    // Types are compared exactly, so subclasses of XmlException or
                    // FileNotFoundException do not match. On a match the user sees a message,
                    // defaults are written to the settings file and the loop stops. A malformed
                    // file leads here and is replaced. A value such as "yes" in a boolean element
                    // raises FormatException instead, which matches neither type, so that file is
                    // left as it is.
                    if (tempEx.GetType().Equals(typeof(XmlException))
                        || tempEx.GetType().Equals(typeof(FileNotFoundException)))
                    {
                        retrieveSettingFile();
                        break;
                    }
                    tempEx = tempEx.InnerException;
                } while (tempEx != null);

                // Both the wrapper and its direct inner exception are logged, whether or not the
                // file was replaced.
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogErrorException(ex.InnerException);

                // Ends with a fresh default instance, so values already applied from the file
                // before the failing element are discarded; OldTaskTraySetting keeps what
                // writeIntoProperty copied into it.
                s_taskTraySetting = new CDtTaskTraySettingInfo();

            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Retrieve default in taskTraySetting.
        /// </summary>
        /// <returns>Task tray settings.</returns>
        public static CDtTaskTraySettingInfo DefaultUserSetting()
        {
            // Replaces the cached instance rather than resetting it, so code that kept a reference
            // to the previous TaskTraySetting object still sees the old values; OldTaskTraySetting
            // is not touched.
            s_taskTraySetting = new CDtTaskTraySettingInfo();
            return s_taskTraySetting;
        }

        /// <summary>
        /// Save task tray setting values to setting file.
        /// </summary>
        public static void SaveSettingInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                // Serializes the current TaskTraySetting; that getter loads the file first if
                // nothing has been loaded yet.
                XmlDocument objXml = ConvertSettingInfoToXML();

                CDtXMLDocAccessor objXmlDoc = new CDtXMLDocAccessor();
                // Conversion failures arrive as CDtBaseXmlLoadException; errors from XMLSave are
                // handled below only if they are of that type, and any other type propagates as it
                // is, without being logged here.
                objXmlDoc.XMLSave(s_settingFileName, objXml);
            }
            catch (CDtBaseXmlLoadException exceptin)
            {

                CDtDefines.Logger.LogErrorException(exceptin);

                // When the inner error is exactly UnauthorizedAccessException or IOException,
                // callers receive that framework exception itself; because the check is exact,
                // subclasses such as PathTooLongException stay wrapped, and every other case
                // rethrows the wrapper unchanged.
                if (exceptin.InnerException != null)
                {
                    if (exceptin.InnerException.GetType().Equals(typeof(UnauthorizedAccessException))
                        || exceptin.InnerException.GetType().Equals(typeof(IOException)))
                    {
                        throw exceptin.InnerException;
                    }
                    throw;
                }
                throw;
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Save task tray setting
        /// </summary>
        /// <param name="settingInfo">setting info</param>
        public void SaveSettingInfo(CDtTaskTraySettingInfo settingInfo)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

            // A null argument leaves both the cached settings and the file unchanged.
            if (settingInfo == null)
            {
                return;
            }

            CDtDefines.Logger.LogComment(65535u, "SaveSettingInfo settingInfo=[{0}]", settingInfo.ToString());
            // Starts from a fresh default instance, so any setting of CDtTaskTraySettingInfo not
            // copied below goes back to its default rather than keeping the value loaded from the
            // file.
            DefaultUserSetting();
            // Each TaskTraySetting read below returns the new instance created by
            // DefaultUserSetting.
            TaskTraySetting.IsMonitorNewArrival = settingInfo.IsMonitorNewArrival;
            TaskTraySetting.IsDisplayNewArrivalIcon = settingInfo.IsDisplayNewArrivalIcon;
            TaskTraySetting.IsNotifyNewArrival = settingInfo.IsNotifyNewArrival;
            TaskTraySetting.MonitorIntaval = settingInfo.MonitorIntaval;
            TaskTraySetting.IsNotifyNewArrivalDocuments = settingInfo.IsNotifyNewArrivalDocuments;
            TaskTraySetting.IsDisplayThumbnail = settingInfo.IsDisplayThumbnail;
            TaskTraySetting.IsNotifyImport = settingInfo.IsNotifyImport;

            // These four ignore the argument: the folder flag is always saved as false, and the
            // topmost flag and both history flags as true.
            TaskTraySetting.IsFolderAlwaysDisplayed = false;
            TaskTraySetting.IsWindowAlwaysTopmost = true;

            TaskTraySetting.IsSaveHistoryNewArrivalDocument = true;
            TaskTraySetting.IsSaveHistoryImportDocument = true;
            TaskTraySetting.IsNotifyNewArrivalWithSound = settingInfo.IsNotifyNewArrivalWithSound;
            TaskTraySetting.IsNotifyImportWithSound = settingInfo.IsNotifyImportWithSound;
            TaskTraySetting.IsUseDefaultSoundNewArrival = settingInfo.IsUseDefaultSoundNewArrival;
            TaskTraySetting.IsUseDefaultSoundImport = settingInfo.IsUseDefaultSoundImport;
            TaskTraySetting.NewArrivalSoundFilePath = settingInfo.NewArrivalSoundFilePath;
            TaskTraySetting.ImportSoundFilePath = settingInfo.ImportSoundFilePath;

			TaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles = settingInfo.IsAutoExecutionStartConfirmationOfExistingFiles;
			TaskTraySetting.IsUseNonAutoExecutionExtensions = settingInfo.IsUseNonAutoExecutionExtensions;
			TaskTraySetting.SetNonAutoExecutionExtensions(settingInfo.NonAutoExecutionExtensions);

            // Writes the new instance to s_settingFileName; access and IO failures reach the
            // caller as described for the parameterless overload.
            SaveSettingInfo();

            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        }

        #endregion Read methods

        #region Private Method

        /// <summary>
        /// Convert setting data to XML data.
        /// </summary>
        /// <returns>XML document holding the settings.</returns>
        private static XmlDocument ConvertSettingInfoToXML()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                // Element names match those writeIntoProperty looks for; the reader matches by
                // name, so the order here only shapes the file layout.
                XmlDocument objXml = new XmlDocument();
                XmlDeclaration objDeclaration = objXml.CreateXmlDeclaration("1.0", "utf-8", null);
                objXml.AppendChild(objDeclaration);

                /*Create Document Element*/
                XmlElement objElement = objXml.CreateElement("CDtTaskTraySettingInfo");
                // The root element's name is not checked when reading; only its children are.
                objXml.AppendChild(objElement);

                XmlElement objChild = objXml.CreateElement("IsMonitorNewArrival");
                // Booleans are written with invariant culture as True or False, which
                // Convert.ToBoolean accepts when the file is read back.
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsMonitorNewArrival, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsDisplayNewArrivalIcon");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsDisplayNewArrivalIcon, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsNotifyNewArrival");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsNotifyNewArrival, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("MonitorIntaval");
                // The interval is written as invariant digits and read back with Convert.ToInt32,
                // so a hand-edited value with a decimal point or beyond the Int32 range fails the
                // whole load.
                objChild.InnerText = Convert.ToString(TaskTraySetting.MonitorIntaval, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsNotifyNewArrivalDocuments");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsNotifyNewArrivalDocuments, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsDisplayThumbnail");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsDisplayThumbnail, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsNotifyImport");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsNotifyImport, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsFolderAlwaysDisplayed");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsFolderAlwaysDisplayed, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsWindowAlwaysTopmost");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsWindowAlwaysTopmost, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsSaveHistoryNewArrivalDocument");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsSaveHistoryNewArrivalDocument, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsSaveHistoryImportDocument");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsSaveHistoryImportDocument, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsNotifyNewArrivalWithSound");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsNotifyNewArrivalWithSound, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsNotifyImportWithSound");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsNotifyImportWithSound, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsUseDefaultSoundNewArrival");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsUseDefaultSoundNewArrival, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("IsUseDefaultSoundImport");
                objChild.InnerText = Convert.ToString(TaskTraySetting.IsUseDefaultSoundImport, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("NewArrivalSoundFilePath");
                // Paths are stored as element text; XmlDocument escapes markup characters such as
                // ampersands on save and restores them on load.
                objChild.InnerText = Convert.ToString(TaskTraySetting.NewArrivalSoundFilePath, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("ImportSoundFilePath");
                objChild.InnerText = Convert.ToString(TaskTraySetting.ImportSoundFilePath, CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

				objChild = objXml.CreateElement("IsAutoExecutionStartConfirmationOfExistingFiles");
				objChild.InnerText = Convert.ToString(TaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles, CultureInfo.InvariantCulture);
				objElement.AppendChild(objChild);

				objChild = objXml.CreateElement("IsUseNonAutoExecutionExtensions");
				objChild.InnerText = Convert.ToString(TaskTraySetting.IsUseNonAutoExecutionExtensions, CultureInfo.InvariantCulture);
				objElement.AppendChild(objChild);

				objChild = objXml.CreateElement("NonAutoExecutionExtensions");
				// The list is turned into a single text value by EncodeNonAutoExecutionExtensions,
				// and writeIntoProperty reverses it with DecodeNonAutoExecutionExtensions, so the
				// two must keep the same format.
				objChild.InnerText = CDtTaskTraySettingInfo.EncodeNonAutoExecutionExtensions(TaskTraySetting.NonAutoExecutionExtensions);
				objElement.AppendChild(objChild);

				return objXml;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // Any failure while building the document is logged and rethrown wrapped, with 201
                // passed as the wrapper's code, so it reaches the CDtBaseXmlLoadException clause
                // of SaveSettingInfo.
                CDtBaseXmlLoadException baseException = new CDtBaseXmlLoadException("XMLWriteException", exception, 201);
                throw baseException;
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }

        }

        /// <summary>
        /// Gets double from string
        /// </summary>
        /// <param name="str">target string</param>
        /// <returns>double value</returns>
        private static double stringtoDouble(string str)
        {
            // NaN, which double.ToString writes for a not-a-number value, is returned directly.
            if (str == "NaN")
            {
                return Double.NaN;
            }

            double dRetValue;
            // Float style accepts surrounding whitespace, a sign, a decimal point and an exponent
            // but no thousands separator: "1.5e2" gives 150, while "1,500" fails.
            if (Double.TryParse(str, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out dRetValue))
            {
                return dRetValue;
            }
            // Unparsable text becomes NaN rather than an error, so one bad entry does not stop the
            // rest of the UI file from loading.
            return Double.NaN;
        }

        /// <summary>
        /// Analyzes the expanded data
        /// </summary>
        /// <param name="i_xmlNodeList">expanded range data</param>
        /// <returns>key: folder path, value: whether the folder is expanded</returns>
        private static Dictionary<string, bool> analyzeExpandData(XmlNodeList i_xmlNodeList)
        {
            // A missing or empty list yields an empty dictionary, which readUISetting still passes
            // to SetAllExpandStatus.
            if (i_xmlNodeList == null || i_xmlNodeList.Count == 0)
            {
                return new Dictionary<string, bool>();
            }

            Dictionary<string, bool> checkList = new Dictionary<string, bool>();
            foreach (XmlNode expandData in i_xmlNodeList)
            {
                // Check the folder path and expansion state.
                XmlNode folderPath = expandData.Attributes.GetNamedItem("FolderPath");

                // An entry is skipped without error when it has no FolderPath attribute, an empty
                // path, no IsExpanded attribute, or an IsExpanded value that is not a boolean.
                if (folderPath != null)
                {

                    string folderPathString = folderPath.Value;

                    if (!string.IsNullOrEmpty(folderPathString))
                    {
                        XmlNode isExpanded = expandData.Attributes.GetNamedItem("IsExpanded");
                        if (isExpanded != null)
                        {
                            bool isExpandedValue = false;
                            // Boolean.TryParse ignores case and surrounding whitespace, so " true
                            // " and "FALSE" are both accepted, as is the True or False text that
                            // ConvertUISettingInfoToXML writes.
                            if (Boolean.TryParse(isExpanded.Value, out isExpandedValue))
                            {
                                // Add throws ArgumentException when two entries share a
                                // FolderPath; that type is not among those readUISetting wraps, so
                                // it leaves through the TaskTrayUISetting getter.
                                checkList.Add(folderPathString, isExpandedValue);
                            }
                        }
                    }
                }
            }
            return checkList;
        }


        /// <summary>
        /// Read the UI setting file.
        /// </summary>
        private static void readUISetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
                // A missing UI file is not an error: the instance's current values, still the
                // defaults at this point, are written out to create it.
                if (File.Exists(s_uiSettingFileName) == false)
                {
                    SaveUISettingInfo();
                    return;
                }

                XmlDocument objXml = new XmlDocument();
                CDtXmlFileAccess.Load(ref objXml, s_uiSettingFileName);

                // Get all settings.
                foreach (XmlElement objChild in objXml.DocumentElement)
                {
                    // Each child of the root is cast to XmlElement and matched by exact name;
                    // unknown names are ignored, a repeated name lets the later value win, and
                    // missing elements keep their defaults.
                    if (objChild.Name == "HistoryWindowWidth")
                    {
                        // Sizes and positions all go through stringtoDouble, so unparsable text is
                        // stored as NaN rather than failing the load.
                        s_taskTrayUISetting.HistoryWindowWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryWindowHeight")
                    {
                        s_taskTrayUISetting.HistoryWindowHeight = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnIconWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnIconWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnDocumentWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnDocumentWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnLocationWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnLocationWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnDateModifiedWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnDateModifiedWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnUpdaterWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnUpdaterWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryNewDocColumnDateNotifiedWidth")
                    {
                        s_taskTrayUISetting.HistoryNewDocColumnDateNotifiedWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "NotificationWindowTop")
                    {
                        s_taskTrayUISetting.NotificationWindowTop = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "NotificationWindowLeft")
                    {
                        s_taskTrayUISetting.NotificationWindowLeft = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "NotificationWindowHeight")
                    {
                        s_taskTrayUISetting.NotificationWindowHeight = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "NotificationWindowWidth")
                    {
                        s_taskTrayUISetting.NotificationWindowWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryImportColumnIconWidth")
                    {
                        s_taskTrayUISetting.HistoryImportColumnIconWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryImportColumnDocumentWidth")
                    {
                        s_taskTrayUISetting.HistoryImportColumnDocumentWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryImportColumnLocationWidth")
                    {
                        s_taskTrayUISetting.HistoryImportColumnLocationWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryImportColumnDateNotifiedWidth")
                    {
                        s_taskTrayUISetting.HistoryImportColumnDateNotifiedWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryImportColumnCommentWidth")
                    {
                        s_taskTrayUISetting.HistoryImportColumnCommentWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "ExpandDataList")
                    {
                        // Expansion entries come from the child elements' attributes, not from
                        // InnerText.
                        s_taskTrayUISetting.SetAllExpandStatus(analyzeExpandData(objChild.ChildNodes));
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnIconWidth")
                    {
                        // Element order in the file does not matter to this name-based loop, so
                        // these later-written columns load the same as the others.
                        s_taskTrayUISetting.HistoryAutoExecutionColumnIconWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnDocumentWidth")
                    {
                        s_taskTrayUISetting.HistoryAutoExecutionColumnDocumentWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnLocationWidth")
                    {
                        s_taskTrayUISetting.HistoryAutoExecutionColumnLocationWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnTypeWidth")
                    {
                        s_taskTrayUISetting.HistoryAutoExecutionColumnTypeWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnResultWidth")
                    {
                        s_taskTrayUISetting.HistoryAutoExecutionColumnResultWidth = stringtoDouble(objChild.InnerText);
                    }
                    else if (objChild.Name == "HistoryAutoExecutionColumnTimeWidth")
                    {
                        s_taskTrayUISetting.HistoryAutoExecutionColumnTimeWidth = stringtoDouble(objChild.InnerText);
                    }
                }
            }
            catch (XmlException exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
                // Each wrapped error carries its own code, 183 here; the TaskTrayUISetting getter
                // treats all of them alike by logging and rewriting the file.
                throw new CDtBaseXmlLoadException("XMLException", exception, 183);
            }
            catch (FileNotFoundException exception)
            {
                // FileNotFoundException and PathTooLongException derive from IOException, so they
                // must be caught before the IOException clause for their own codes to be used.
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBaseXmlLoadException("FileNotFoundException", exception, 123);
            }
            catch (PathTooLongException exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBaseXmlLoadException("PathTooLongException", exception, 133);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBaseXmlLoadException("IOException", exception, 143);
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", exception, 173);
            }
            catch (System.Security.SecurityException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw new CDtBaseXmlLoadException("SecurityException", exception, 163);
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Convert UI setting data to XML data.
        /// </summary>
        /// <returns>XML document holding the UI settings.</returns>
        private static XmlDocument ConvertUISettingInfoToXML()
        {

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                // Reads values through the TaskTrayUISetting getter, which loads the UI file first
                // if nothing is cached; when readUISetting calls this, the field is already set,
                // so no second load starts.
                XmlDocument objXml = new XmlDocument();
                XmlDeclaration objDeclaration = objXml.CreateXmlDeclaration("1.0", "utf-8", null);
                objXml.AppendChild(objDeclaration);

                XmlElement objElement = objXml.CreateElement("CDtTaskTrayUISettingInfo");      // Create document element.
                objXml.AppendChild(objElement);

                XmlElement objChild = objXml.CreateElement("HistoryWindowWidth");
                // Doubles use invariant culture so that stringtoDouble, which parses with the same
                // culture, reads them back unchanged whatever the user's decimal separator.
                objChild.InnerText = TaskTrayUISetting.HistoryWindowWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryWindowHeight");
                objChild.InnerText = TaskTrayUISetting.HistoryWindowHeight.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnIconWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnDocumentWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnDocumentWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnLocationWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnLocationWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnDateModifiedWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnDateModifiedWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnUpdaterWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnUpdaterWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryNewDocColumnDateNotifiedWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryNewDocColumnDateNotifiedWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("NotificationWindowTop");
                objChild.InnerText = TaskTrayUISetting.NotificationWindowTop.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("NotificationWindowLeft");
                objChild.InnerText = TaskTrayUISetting.NotificationWindowLeft.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("NotificationWindowHeight");
                objChild.InnerText = TaskTrayUISetting.NotificationWindowHeight.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("NotificationWindowWidth");
                objChild.InnerText = TaskTrayUISetting.NotificationWindowWidth.ToString(CultureInfo.InvariantCulture);
                
                objElement.AppendChild(objChild);
                objChild = objXml.CreateElement("HistoryImportColumnIconWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryImportColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryImportColumnDocumentWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryImportColumnDocumentWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryImportColumnLocationWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryImportColumnLocationWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryImportColumnDateNotifiedWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryImportColumnDateNotifiedWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryImportColumnCommentWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryImportColumnCommentWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("ExpandDataList");
                // Each folder becomes one ExpandData child with FolderPath and IsExpanded
                // attributes, the layout analyzeExpandData reads.
                Dictionary<string, bool> expandStatus = TaskTrayUISetting.GetExpandData();
                foreach (string key in expandStatus.Keys)
                {
                    XmlNode expandList = objXml.CreateElement("ExpandData");

                    XmlAttribute expandPathAttribute = objXml.CreateAttribute("FolderPath");
                    expandPathAttribute.Value = key;
                    expandList.Attributes.Append(expandPathAttribute);

                    XmlAttribute isExpandedAttribute = objXml.CreateAttribute("IsExpanded");
                    // bool.ToString gives True or False, both accepted by Boolean.TryParse on
                    // load.
                    isExpandedAttribute.Value = expandStatus[key].ToString();
                    expandList.Attributes.Append(isExpandedAttribute);

                    objChild.AppendChild(expandList);
                }
                // The list element is appended even with no entries; it loads back as an empty
                // dictionary.
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnIconWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnIconWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnDocumentWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnDocumentWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnLocationWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnLocationWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnTypeWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnTypeWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnResultWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnResultWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                objChild = objXml.CreateElement("HistoryAutoExecutionColumnTimeWidth");
                objChild.InnerText = TaskTrayUISetting.HistoryAutoExecutionColumnTimeWidth.ToString(CultureInfo.InvariantCulture);
                objElement.AppendChild(objChild);

                return objXml;
            }
            catch (Exception exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
                // Wrapped with code 200, and caught and logged by SaveUISettingInfo.
                CDtBaseXmlLoadException baseException = new CDtBaseXmlLoadException("XMLWriteException", exception, 200);
                throw baseException;
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Save UI setting values to setting file.
        /// </summary>
        public static void SaveUISettingInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);

                // Unlike SaveSettingInfo, every error here is logged and swallowed, so callers
                // such as the TaskTrayUISetting getter and readUISetting never see a failed UI
                // save.
                XmlDocument objXml = ConvertUISettingInfoToXML();

                CDtXMLDocAccessor objXmlDoc = new CDtXMLDocAccessor();
                objXmlDoc.XMLSave(s_uiSettingFileName, objXml);
            }
            catch (CDtBaseXmlLoadException exceptin)
            {

                CDtDefines.Logger.LogErrorException(exceptin);
            }
            catch (System.Security.SecurityException exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (Exception exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion Private Method

        #region Private Method

        /// <summary>
        /// Retrieves initial setting file for default settings.
        /// </summary>
        private static void retrieveSettingFile()
        {

            try
            {

                CDtDefines.Logger.LogLocalFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
                // The user is shown the message before the current settings are replaced by
                // defaults.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0008",
                    new string[] { "TDM600005" });
                // Replaces the cached instance, so values read before the failure are dropped
                // before saving.
                DefaultUserSetting();
                // A CDtBaseXmlLoadException from the save is only logged, but SaveSettingInfo
                // rethrows access and IO failures as their original types, which this method does
                // not catch and which therefore reach its caller.
                SaveSettingInfo();
            }
            catch (CDtBaseXmlLoadException exceptin)
            {

                CDtDefines.Logger.LogErrorException(exceptin);
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Read the setting file.
        /// </summary>
        private static void readsetting()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
                // A missing file is not treated as an error: defaults are saved and the method
                // returns without throwing, so the error path of readSettingInfo is not taken.
                if (File.Exists(s_settingFileName) == false)
                {
                    retrieveSettingFile();
                    return;
                }

                // Stays true only when neither history element is in the file, since
                // writeIntoProperty returns false just for those two.
                bool isSave = true;

                XmlDocument objXml = new XmlDocument();
                CDtXmlFileAccess.Load(ref objXml, s_settingFileName);
                XmlElement objXmlElement = objXml.DocumentElement;
                // A root with no children changes nothing, and the history flags are then not
                // forced.
                if (objXmlElement.HasChildNodes)
                {
                    // Get all settings.
                    foreach (XmlNode objChild in objXmlElement.ChildNodes)
                    {
                        // Each child is applied at once, so an exception part-way leaves earlier
                        // elements applied until readSettingInfo replaces the instance with
                        // defaults.
                        if (!writeIntoProperty(objChild))
                        { 
                            isSave = false; 
                        }
                    }
                    // A file without IsSaveHistoryNewArrivalDocument and
                    // IsSaveHistoryImportDocument copies the current flags into OldTaskTraySetting
                    // and turns both on. If only one of them is present, neither is forced: the
                    // present one keeps the file's value and the other keeps its in-memory value.
                    if (isSave) //save it
                    {
                        OldTaskTraySetting.IsSaveHistoryNewArrivalDocument = TaskTraySetting.IsSaveHistoryNewArrivalDocument;
                        TaskTraySetting.IsSaveHistoryNewArrivalDocument = true;
                        OldTaskTraySetting.IsSaveHistoryImportDocument = TaskTraySetting.IsSaveHistoryImportDocument;
                        TaskTraySetting.IsSaveHistoryImportDocument = true;
                    }
                }
            }
            catch (Exception exception)
            {

                CDtDefines.Logger.LogErrorException(exception);
                // Every failure, including format errors from writeIntoProperty, leaves here as a
                // CDtBaseXmlLoadException with code 200 and the original error as its inner
                // exception, which readSettingInfo inspects.
                throw new CDtBaseXmlLoadException("XMLReadException", exception, 200);
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd("CDtSettigInfoHandler." + CIwLogger.GetMethodName(), null);
            }

        }

        /// <summary>
        /// Write data of setting files into property.
        /// </summary>
        /// <param name="i_node">element data include in XML file</param>
        /// <returns>flag that whether to save</returns>
        private static bool writeIntoProperty(XmlNode i_node)
        {
            // Returns true for every element except the two history flags, including names it does
            // not recognize, which are ignored.
            bool isSaveTemp = true;

            if (i_node.Name.Equals("IsMonitorNewArrival"))
            {
                OldTaskTraySetting.IsMonitorNewArrival = TaskTraySetting.IsMonitorNewArrival;
                // Each branch first copies the current value into OldTaskTraySetting, then parses
                // the file text; Convert.ToBoolean accepts True or False in any case and throws
                // FormatException otherwise, which ends the whole read.
                TaskTraySetting.IsMonitorNewArrival = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsDisplayNewArrivalIcon"))
            {
                OldTaskTraySetting.IsDisplayNewArrivalIcon = TaskTraySetting.IsDisplayNewArrivalIcon;
                TaskTraySetting.IsDisplayNewArrivalIcon = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsNotifyNewArrival"))
            {
                OldTaskTraySetting.IsNotifyNewArrival = TaskTraySetting.IsNotifyNewArrival;
                TaskTraySetting.IsNotifyNewArrival = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("MonitorIntaval"))
            {
                OldTaskTraySetting.MonitorIntaval = TaskTraySetting.MonitorIntaval;
                // Convert.ToInt32 rejects empty text or "5.0" with FormatException and values
                // beyond the Int32 range with OverflowException; either fails the load.
                TaskTraySetting.MonitorIntaval = Convert.ToInt32(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsNotifyNewArrivalDocuments"))
            {
                OldTaskTraySetting.IsNotifyNewArrivalDocuments = TaskTraySetting.IsNotifyNewArrivalDocuments;
                TaskTraySetting.IsNotifyNewArrivalDocuments = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsDisplayThumbnail"))
            {
                OldTaskTraySetting.IsDisplayThumbnail = TaskTraySetting.IsDisplayThumbnail;
                TaskTraySetting.IsDisplayThumbnail = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsNotifyImport"))
            {
                OldTaskTraySetting.IsNotifyImport = TaskTraySetting.IsNotifyImport;
                TaskTraySetting.IsNotifyImport = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsNotifyNewArrivalWithSound"))
            {
                OldTaskTraySetting.IsNotifyNewArrivalWithSound = TaskTraySetting.IsNotifyNewArrivalWithSound;
                TaskTraySetting.IsNotifyNewArrivalWithSound = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsNotifyImportWithSound"))
            {
                OldTaskTraySetting.IsNotifyImportWithSound = TaskTraySetting.IsNotifyImportWithSound;
                TaskTraySetting.IsNotifyImportWithSound = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsUseDefaultSoundNewArrival"))
            {
                OldTaskTraySetting.IsUseDefaultSoundNewArrival = TaskTraySetting.IsUseDefaultSoundNewArrival;
                TaskTraySetting.IsUseDefaultSoundNewArrival = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsUseDefaultSoundImport"))
            {
                OldTaskTraySetting.IsUseDefaultSoundImport = TaskTraySetting.IsUseDefaultSoundImport;
                TaskTraySetting.IsUseDefaultSoundImport = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("NewArrivalSoundFilePath"))
            {
                OldTaskTraySetting.NewArrivalSoundFilePath = TaskTraySetting.NewArrivalSoundFilePath;
                // The text is taken as it is, so an empty element gives an empty path.
                TaskTraySetting.NewArrivalSoundFilePath = Convert.ToString(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("ImportSoundFilePath"))
            {
                OldTaskTraySetting.ImportSoundFilePath = TaskTraySetting.ImportSoundFilePath;
                TaskTraySetting.ImportSoundFilePath = Convert.ToString(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsFolderAlwaysDisplayed"))
            {
                OldTaskTraySetting.IsFolderAlwaysDisplayed = TaskTraySetting.IsFolderAlwaysDisplayed;
                // Loaded from the file here, though SaveSettingInfo(settingInfo) always writes
                // fixed values for this flag and the topmost flag.
                TaskTraySetting.IsFolderAlwaysDisplayed = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsWindowAlwaysTopmost"))
            {
                OldTaskTraySetting.IsWindowAlwaysTopmost = TaskTraySetting.IsWindowAlwaysTopmost;
                TaskTraySetting.IsWindowAlwaysTopmost = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
            }
            else if (i_node.Name.Equals("IsSaveHistoryNewArrivalDocument"))
            {
                OldTaskTraySetting.IsSaveHistoryNewArrivalDocument = TaskTraySetting.IsSaveHistoryNewArrivalDocument;
                TaskTraySetting.IsSaveHistoryNewArrivalDocument = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
                // Tells readsetting that the file already holds this flag, so the flag is not
                // forced on after the loop.
                isSaveTemp = false;
            }
            else if (i_node.Name.Equals("IsSaveHistoryImportDocument"))
            {
                OldTaskTraySetting.IsSaveHistoryImportDocument = TaskTraySetting.IsSaveHistoryImportDocument;
                TaskTraySetting.IsSaveHistoryImportDocument = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
                isSaveTemp = false;
			}
			else if (i_node.Name.Equals("IsAutoExecutionStartConfirmationOfExistingFiles"))
			{
				OldTaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles = TaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles;
				TaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
			}
			else if (i_node.Name.Equals("IsUseNonAutoExecutionExtensions"))
			{
				OldTaskTraySetting.IsUseNonAutoExecutionExtensions = TaskTraySetting.IsUseNonAutoExecutionExtensions;
				TaskTraySetting.IsUseNonAutoExecutionExtensions = Convert.ToBoolean(i_node.InnerText, CultureInfo.InvariantCulture);
			}
			else if (i_node.Name.Equals("NonAutoExecutionExtensions"))
			{
				// The previous list is handed to OldTaskTraySetting before the decoded file text
				// replaces it.
				OldTaskTraySetting.SetNonAutoExecutionExtensions(TaskTraySetting.NonAutoExecutionExtensions);
				TaskTraySetting.SetNonAutoExecutionExtensions(CDtTaskTraySettingInfo.DecodeNonAutoExecutionExtensions(i_node.InnerText));
			}

			return isSaveTemp;
        }
        #endregion Private Method
    }
}
