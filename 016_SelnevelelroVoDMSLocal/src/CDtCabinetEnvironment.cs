using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// The product topology management.
    /// </summary>
    internal class CDtCabinetEnvironment
    {
        internal const int ABOX_ITEM_MAX_COUNT = 1000;
        private static ResourceDictionary s_glossaryResourceDic = null;
        private static Object s_glLoadLock = new Object();

        /// <summary>
        /// The log output class
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// Abinet path
        /// </summary>
        private String m_CabinetPath;
        /// <summary>
        /// Iwz abstraction layer imagination
        /// </summary>
        private CDtCabinetIwzAppendixAdapter m_CabinetIwz;

        /// <summary>
        /// Director of storage
        /// </summary>
        private bool m_isFat32;

        /// <summary>
        /// DT data nomenclature managing item descriptions.
        /// </summary>
        private CDtCabinetItemPropertyDefinition m_propertyDescriptions;
        /// <summary>
        /// DT data nomenclature management of the item property values.
        /// </summary>
        private IList<CDtItemProperty> m_cabinetProperties;

        // Lock for exclusive access processing
        private Object lockObjOfPropertyDescriptions = new object();
        private Object lockObjOfCabinetProperties = new object();
        private Object m_disableAnnotationLock = new Object();

        /// <summary>
        /// FileSystemWatcher information initialization of state
        /// </summary>
        private bool m_isInitFileSystemWatcher;

        /// <summary>
        /// The constructor
        /// </summary>
        public CDtCabinetEnvironment()
        {
            // These are the defaults for a local cabinet. CanFileSystemWatcher starts true and is
            // only corrected by SetCanFileSystemWatcher.
            this.CabinetCapability = new CDtCabinetCapability();
            this.CabinetCapability.CheckinManagement = false;
            this.CabinetCapability.RequireCheckout = false;
            this.CabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;
            this.CabinetCapability.LicenseManagement = false;
            this.CabinetCapability.AuthorizedFunction = false;
            this.CabinetCapability.FileDirectReference = true;
            this.CabinetCapability.AcceptIPAddress = true;
            this.CabinetCapability.LocationIgnorecase = true;
            this.CabinetCapability.AcceptLocationSharing = false;
            this.CabinetCapability.PropertySet = DtPropertySet.Local;
            this.CabinetCapability.FolderColorManagement = true;
            this.CabinetCapability.RecycleBinManagement = true;
            this.CabinetCapability.AnnotationStringManagement = true;
            this.CabinetCapability.ItemListMaxCount = 5000;
            this.CabinetCapability.ThumbnailManagement = DtAccessibility.Gettable | DtAccessibility.Settable;
            this.CabinetCapability.ViewLogOnUserName = false;
            this.CabinetCapability.CanSimpleSearch = true;
            this.CabinetCapability.CanAttributeSearch = true;
            this.CabinetCapability.CanFileSystemWatcher = true;
        }

        ~CDtCabinetEnvironment()
        {
            // This runs on the finalizer thread and closes the Iwz file only if it was left open.
            if (this.m_CabinetIwz != null
                && this.m_CabinetIwz.IsFileOpened )
            {
                this.m_CabinetIwz.CloseFile();
            }
        }

        public CDtCabinetCapability CabinetCapability
        {
            get;
            set;
        }

        /// <summary>
        /// The cabinet path
        /// </summary>
        public String CabinetPath
        {
            get
            {
                return this.m_CabinetPath;
            }
            set
            {
                // The initial path of the data rounding
                String tmpPath = CDtCommonFunctions.ReplaceSlashFromEn(value);
                // Do not remove the end of the slash if the root directory
                if (!tmpPath.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
                {
                    // Trailing '/' characters are removed except for a drive root, which keeps its
                    // slash. Example: "D:/cab//" becomes "D:/cab", and "C:/" stays as it is. The
                    // checks here compare against '/', not the platform separator.
                    tmpPath = tmpPath.TrimEnd(new char[] { '/' });
                }

                String iwuPath = CDtFileSystemUtility.GetAbsoluteFilePath(tmpPath);
                // A separator is added only when the path lacks a trailing '/', so both "C:/" and
                // "D:/cab" get exactly one separator before CDtFileIwuXml.FileName.
                if (!tmpPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    iwuPath = iwuPath + Path.DirectorySeparatorChar;
                }
                iwuPath = iwuPath + CDtCabinetIwz.IWZC_FILE_NAME;

                // Each assignment creates a new adapter, and nothing is loaded until properties
                // are first requested.
                this.m_CabinetIwz = new CDtCabinetIwzAppendixAdapter(iwuPath);

                // The initial path of the data rounding
                this.m_CabinetPath = tmpPath;
            }
        }

        /// <summary>
        /// Cabinet hidden flag
        /// </summary>
        public bool IsIwuHidden
        {
            get
            {
                // IsIwuHiddenBreak forces hidden, and with it IsABox false, whatever the cabinet
                // file says.
                if (CDtProtocolHandlerLocal.IsIwuHiddenBreak)
                {
                    return true;
                }
                else
                {
                    return m_CabinetIwz.IsHidden;
                }
            }
        }

        /// <summary>
        /// Value that can be accessed from ABox
        /// </summary>
        public bool IsABox
        {
            get
            {
                return !IsIwuHidden;
            }
        }

        /// <summary>
        /// Director of storage
        /// </summary>
        public bool IsFat32
        {
            get
            {
                return this.m_isFat32;
            }
        }

        /// <summary>
        /// Annotation be disable in the target cabinet.
        /// </summary>
        public Boolean DisableAnnotation
        {
            get;
            private set;
        }

        /// <summary>
        /// DT data nomenclature managing item descriptions.
        /// </summary>
        internal CDtCabinetItemPropertyDefinition PropertyDefinition
        {
            get
            {
                if (this.m_propertyDescriptions == null)
                {
                    this.GetItemPropertyDefinitions();
                }
                return this.m_propertyDescriptions;
            }
        }

        /// <summary>
        /// DT data nomenclature management of the item property values.
        /// </summary>
        internal IList<CDtItemProperty> CabinetProperties
        {
            get
            {
                // Properties and annotation status are loaded on first access only. Later accesses
                // return the cached list without rereading the file.
                this.CheckCabinetExists();
                return this.m_cabinetProperties;
            }
        }

        /// <summary>
        /// Load the status of the annotation from the library configuration.
        /// </summary>
        public void loadAnnotationStatus()
        {
            // for clean environment.
            if (IsIwuHidden)
            {
                // A hidden cabinet always has annotations enabled, and its library configuration
                // is not read.
                this.DisableAnnotation = false;
                return;
            }

            this.DisableAnnotation = this.isLibraryUnavailableAnnotation();
        }

        /// <summary>
        /// Read the library configuration of the target cabinet, and then read the annotation setting
        /// </summary>
        /// <returns>True if configuration of annotation is disabled, otherwise false</returns>
        private Boolean isLibraryUnavailableAnnotation() {
            // result of this method.
            bool disableAnnotation = false;
            // The result is false when the key is missing, when its value does not parse as a
            // Boolean, or when reading the configuration throws. TryParse sets the out value to
            // false on failure.
            lock (m_disableAnnotationLock) {
                try {
                    // key in the library configuration
                    string ignoreProperty = "DisableAnnotation";
                    var configurations = CDtLibraryConfigurationManager.GetLibraryConfigurations(CDtLibraryManager.GetInstance().GetLibrary(CabinetPath));
                    // if configurationss has disableAnnotationItem, and then parse.
                    if (configurations.ContainsKey(ignoreProperty) && Boolean.TryParse(configurations[ignoreProperty], out disableAnnotation)) {
                        return disableAnnotation;
                    }
                }
                catch (System.Exception ex) {
                    this.m_logger.LogErrorException(ex);
                }
                return disableAnnotation;
            }
        }

        // for testing
        /// <summary>
        /// Acquires a list of previews Iwz
        /// </summary>
        /// <returns>List of item properties</returns>
        internal virtual IList<CDtItemProperty> GetCabinetProperties()
        {
            // The file is opened only for the load and is closed even if loading throws. Once it
            // is loaded, later calls only reinitialise the property description node.
            if (!this.m_CabinetIwz.IsLoaded)
            {
                this.m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Read);
                try
                {
                    this.m_CabinetIwz.LoadToMemory();
                }
                finally
                {
                    this.m_CabinetIwz.CloseFile();
                }
            }
            else
            {
                this.m_CabinetIwz.InitializePropertyDescriptionNode();
            }

            IList<CDtItemProperty> cabinetProperties = m_CabinetIwz.GetCabinetProperties();
            lock (lockObjOfCabinetProperties)
            {
                // list of cabinet properties hold in Cabinet environment
                this.m_cabinetProperties = cabinetProperties;
            }
            return this.m_cabinetProperties;
        }

        /// <summary>
        /// Acquires a list of Iwz retention extension
        /// </summary>
        /// <returns>List of item properties</returns>
        internal virtual IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return GetItemPropertyDefinitions().ExtensionProperties;
        }
        // for testing
        /// <summary>
        /// Update the DT data information
        /// </summary>
        /// <param name="i_requestingProperties">The update destination item property list</param>
        internal virtual void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            CDtArgumentValidator.ValidateArgument(i_requestingProperties);
            CDtArgumentValidator.ValidateDateTimeArgument(i_requestingProperties);

            this.m_CabinetIwz.SetCabinetProperty(i_requestingProperties);

            // The new values are set in memory before the file is written, and the reload
            // afterwards refreshes m_cabinetProperties from the adapter.
            this.m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Write);
            try
            {
                this.m_CabinetIwz.SaveToFile();
            }
            finally
            {
                this.m_CabinetIwz.CloseFile();
            }

            this.GetCabinetProperties();
        }

        // for testing
        /// <summary>
        /// Gets the item property list
        /// </summary>
        /// <remarks>This includes property Iwz holding property is itself here Iwz.</remarks>
        /// <returns>Item properties management information</returns>
        internal virtual CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            if (!this.m_CabinetIwz.IsLoaded)
            {
                this.m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Read);
                try
                {
                    this.m_CabinetIwz.LoadToMemory();
                }
                finally
                {
                    m_CabinetIwz.CloseFile();
                }
            }
            else
            {
                this.m_CabinetIwz.InitializePropertyDescriptionNode();
            }

            // xml attribute version up
            if (m_CabinetIwz.UpdateXmlDoc())
            {
                try
                {
                    String dir = Path.GetDirectoryName(m_CabinetIwz.FilePath);
                    CIwFileStreamData tempData = null;
                    try
                    {
                        tempData = CIwAppEnvironment.GetTempFileStream(dir, String.Empty, 0u);
                        m_CabinetIwz.XmlDoc.Save(tempData.FileStream);
                    }
                    finally
                    {
                        tempData?.FileStream?.Close();
                    }
                    CIwFile.Replace(tempData.Name, m_CabinetIwz.FilePath);
                }
                catch (System.Exception ex)
                {
                    this.m_logger.LogComment(CIwLogger.LogLevel.Debug, "iwu can not update. ex=[{0}]Message=[{1}]", ex.GetType().FullName, ex.Message);
                }
            }

            CDtCabinetItemPropertyDefinition definition = m_CabinetIwz.GetPropertyDescriptions();
            
            // changeAnnotationSearchability must be executed before this.m_propertyDescriptions is set
            changeAnnotationSearchability(definition);
            // Readers see the definition as soon as it is assigned, so the annotation item must
            // already be unsearchable by then.
            lock (lockObjOfPropertyDescriptions)
            {
                // list of item properties hold in cabinet environment
                this.m_propertyDescriptions = definition;
            }
            return this.m_propertyDescriptions;
        }

        /// <summary>
        /// Make the annotation item unsearchable when annotation is disabled.
        /// </summary>
        /// <param name="definition">targetDefinition</param>
        private void changeAnnotationSearchability(CDtCabinetItemPropertyDefinition definition)
        {
            // Annotation is enabled, nothing to change.
            if (!DisableAnnotation)
            {
                // DisableAnnotation stays false until loadAnnotationStatus runs, so definitions
                // loaded before CheckCabinetExists keep the annotation item searchable.
                return;
            }

            CDtItemProperty annotation = definition.GetExtensionItemProperty("Selnevel.elroVo.Annotation");
            if (annotation != null)
            {
                annotation.IsSearchable = false;
            }
        }

        /// <summary>
        /// Confirm the Cabinet information.
        /// </summary>
        internal void CheckCabinetExists()
        {
            // If not already acquired
            if (this.m_cabinetProperties == null)
            {
                // Acquiring the information cabinet.
                this.GetCabinetProperties();
                // Load the status of the annotation from the library configuration.
                this.loadAnnotationStatus();
            }
        }

        static internal ResourceDictionary GlossaryResourceDic
        {
            get
            {
                if (s_glossaryResourceDic == null)
                {
                    // Double-checked locking loads the glossary once per process. A null result is
                    // retried on every access.
                    lock (s_glLoadLock)
                    {
                        if (s_glossaryResourceDic == null)
                        {
                            s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                        }
                    }
                }
                return s_glossaryResourceDic;
            }
        }

        internal const String GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_local.xaml";

        static internal String GetGlossaryDicValue(String i_glId)
        {
            if (i_glId != null)
            {
                // An unknown id comes back unchanged, and a resource that is not a string gives
                // null. A null id throws.
                if(GlossaryResourceDic [i_glId] == null)
                {
                    return i_glId;
                }
                else
                {
                    return GlossaryResourceDic[i_glId] as String;
                }
            }
            else
            {
                throw CDtDMSException.NewInstance("GetGlossaryDicValue:Argument parameter is null");
            }
        }

        /// <summary>
        /// Check whether it is FAT32
        /// </summary>
        internal void SetCanFileSystemWatcher()
        {
            // This runs only once per instance. m_isFat32 is set only when the file system name is
            // FAT32, and it stays false when the name cannot be read.
            if (!this.m_isInitFileSystemWatcher)
            {
                // get file system name.
                CDtFileSystemData fsData = CDtCommonFunctions.GetFileSystemName(this.CabinetPath);
                if (fsData == null)
                {
                    this.m_logger.LogWarning("CanFileSystemWatcher = false. [GetFileSystemName is failed]");
                    this.CabinetCapability.CanFileSystemWatcher = false;
                }
                // is event notify file system.
                else if (CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME.Equals(fsData.FileSystemName, StringComparison.OrdinalIgnoreCase))
                {
                    this.CabinetCapability.CanFileSystemWatcher = true;
                }
                else
                {
                    if (CDtCommonFunctions.FILESYSTEM_NAME_FAT32.Equals(fsData.FileSystemName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.m_isFat32 = true;
                    }
                    this.m_logger.LogWarning("CanFileSystemWatcher = false. [FileSystemName isn't {0}]", CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME);
                    this.CabinetCapability.CanFileSystemWatcher = false;
                }
                m_isInitFileSystemWatcher = true;
            }
        }
    }
}
