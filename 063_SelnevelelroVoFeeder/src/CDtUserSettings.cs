/*
 * Holds one process-wide CDtSystemSettingXmlDocument in static fields, loaded on the first read of
 * SystemSettingXmlDocument and written back by SaveSystemSettingSettingFile. Loading creates and
 * saves defaults when the settings file is absent; otherwise it reads that file and falls back to
 * the default file if it raises CDtFeederSystemSettingException. Load and save share one lock
 * object, which is also handed to the document.
 */
using System;
using System.IO;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// user setting storage clas s
    /// </summary>
    public sealed class CDtUserSettings
    {
        /// <summary>
        /// Eagerly created singleton; the private constructor is empty, so all state lives in the
        /// static fields below.
        /// </summary>
        private static readonly CDtUserSettings s_instance = new CDtUserSettings();        
        /// <summary>
        /// Starts null and is filled only by loadSystemSettingSettingFile.
        /// </summary>
        private static CDtSystemSettingXmlDocument s_systemSettingXmlDocument = null;
        private static object s_systemSettingDataLockData = new object();
        /// <summary>
        /// private function
        /// </summary>
        private CDtUserSettings()
        {
        }
        /// <summary>
        /// Instance property
        /// </summary>
        public static CDtUserSettings Instance
        {
            get
            {
                return s_instance;
            }
        }
        /// <summary>
        /// SystemSettingXmlDocument property
        /// </summary>
        public static CDtSystemSettingXmlDocument SystemSettingXmlDocument
        {
            get
            {
                // The load runs only while the field is null, so later reads return the same
                // document until LoadSystemSettingSettingFile replaces it.
                if (null == s_systemSettingXmlDocument)
                {
                    CDtUserSettings.loadSystemSettingSettingFile();
                }
                return s_systemSettingXmlDocument;
            }
        }
        /// <summary>
        /// function to load system setting file
        /// </summary>
        private static void loadSystemSettingSettingFile()
        {
            lock (s_systemSettingDataLockData)
            {
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("loadSystemSettingSettingFile"));
                    // A new document replaces any previous one before its data is filled, and it
                    // receives the shared lock object.
                    s_systemSettingXmlDocument = new CDtSystemSettingXmlDocument(s_systemSettingDataLockData);

                    if (!File.Exists(CDtSystemSettingXmlDocument.SYSTEM_SETTING_XML_PATH))
                    {
                        s_systemSettingXmlDocument.InitializeSystemSetting();
                        // Called while this lock is held; a C# lock can be taken again by the
                        // thread that holds it, so the nested lock in the save does not block.
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    else
                    {
                        try
                        {
                            s_systemSettingXmlDocument.SetInitialNodeData(CDtSystemSettingXmlDocument.SYSTEM_SETTING_XML_PATH);
                        }
                        catch (CDtFeederSystemSettingException feederSystemException)
                        {
                            CDtDefines.Logger.LogErrorException(feederSystemException);
                            // A settings file that raises this exception is logged and replaced in
                            // memory by the default file's data; an exception from this second
                            // read is not caught here.
                            s_systemSettingXmlDocument.SetInitialNodeData(CDtSystemSettingXmlDocument.SYSTEM_DEFAULT_XML_PATH);
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("loadSystemSettingSettingFile"));
                }
            }
        }
        /// <summary>
        /// Save system setting file
        /// </summary>
        public static void SaveSystemSettingSettingFile()
        {
            lock (s_systemSettingDataLockData)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));
                    // Always writes to the fixed settings path, whichever file the data was read
                    // from, so after a fallback the next save writes the default data over the
                    // settings file.
                    String filePath = CDtSystemSettingXmlDocument.SYSTEM_SETTING_XML_PATH;

                    //if there is no directory, create new one.
                    DirectoryInfo info = Directory.GetParent(filePath);
                    if (!Directory.Exists(info.FullName))
                    {
                        CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", info.FullName, typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));
                        Directory.CreateDirectory(info.FullName);
                    }

                    //Save property data to xml nodes.
                    s_systemSettingXmlDocument.SavePropertyDataToXmlNodes();
  
                    //Save system setting xml document
                    s_systemSettingXmlDocument.SaveSystemSettingXmlDocument(filePath);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));
                }
            }
        }
        /// <summary>
        /// Load system setting file
        /// </summary>
        public static void LoadSystemSettingSettingFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("LoadSystemSettingSettingFile"));
                // Always reloads from disk and replaces the cached document, adding its own start
                // and end log entries around those of the private loader.
                loadSystemSettingSettingFile();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtUserSettings).Name + "." + CIwLogger.GetMethodName("LoadSystemSettingSettingFile"));
            }
        }
    }
}
