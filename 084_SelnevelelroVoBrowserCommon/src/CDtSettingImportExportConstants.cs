namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Constants of using setting export and import function.
    /// </summary>
    public static class CDtSettingImportExportConstants
    {
        /// <summary>Value of SystemSettingXmlVersionList.</summary>
        private static IList<string> s_systemSettingXmlVersionList = null;

        /// <summary>Value of MonitorTargetDefinitionXmlVersionList.</summary>
        private static IList<string> s_monitorTargetDefinitionXmlVersionList = null;

        /// <summary>Value of ExtractSettingXmlVersionList.</summary>
        private static IList<string> s_extractSettingXmlVersionList = null;

        /// <summary>Value of AutoExecutionFolderListXmlVersionList.</summary>
        private static IList<string> s_autoExecutionFolderListXmlVersionList = null;
        
        /// <summary>Constants of Setting xml root node.</summary>
        public const string SETTING_EXPORT_XML_NODE_ROOT = "Export";

        /// <summary>Constants of version node in setting xml.</summary>
        public const string SETTING_EXPORT_XML_NODE_VERSION = "Version";

        /// <summary>Constants of version attribute value in setting xml.</summary>
        public const string SETTING_EXPORT_XML_ATTR_VERSION_VALUE = "value";

        #region - Setting xml version list -

        /// <summary>Gets systemSetting xml version list.</summary>
        public static IList<string> SystemSettingXmlVersionList
        {
            get
            {
                // The list must stay in ascending order, because SYSTEM_SETTING_XML_VERSION_NOW
                // takes its last entry: with { "2.0", "3.0" } that is "3.0". A newer version goes
                // at the end. The first call can come from the static readonly initializers below,
                // during type initialization.
                if (s_systemSettingXmlVersionList == null)
                {
                    // Now the latest version is 3.0.
                    s_systemSettingXmlVersionList = new System.Collections.ObjectModel.Collection<string>() { "2.0", "3.0" };
                }

                // The same list instance is returned on every later call.
                return s_systemSettingXmlVersionList;
            }
        }

        /// <summary>Gets monitor target xml version list.</summary>
        public static IList<string> MonitorTargetDefinitionXmlVersionList
        {
            get
            {
                // MONITOR_TARGET_DEFINITION_XML_VERSION_NOW is the last entry here, so "1.0" must
                // stay before "3.0" and any new version is appended.
                if (s_monitorTargetDefinitionXmlVersionList == null)
                {
                    // Now the latest version is 3.0.
                    s_monitorTargetDefinitionXmlVersionList = new System.Collections.ObjectModel.Collection<string>() { "1.0", "3.0" };
                }

                return s_monitorTargetDefinitionXmlVersionList;
            }
        }

        /// <summary>Gets extract setting xml version list.</summary>
        public static IList<string> ExtractSettingXmlVersionList
        {
            get
            {
                // EXTRACT_SETTING_XML_VERSION_NOW is read from the last entry, so entries are kept
                // oldest first.
                if (s_extractSettingXmlVersionList == null)
                {
                    // Now the latest version is 3.0.
                    s_extractSettingXmlVersionList = new System.Collections.ObjectModel.Collection<string>() { "1.0", "3.0" };
                }

                return s_extractSettingXmlVersionList;
            }
        }

        /// <summary>Gets user output bar list xml version list.</summary>
        public static IList<string> UserOutputBarListXmlVersionList
        {
            get
            {
                // The list comes from the shared compatibility helper, so this class keeps no copy
                // and cannot diverge from it.
                return Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtCompatibleUtility.UserOutputBarListXmlVersionList;
            }
        }

        /// <summary>Gets mail PDF setting xml version list.</summary>
        public static IList<string> MailPdfSettingXmlVersionList
        {
            get
            {
                // The helper also supplies MAIL_PDF_SETTING_XML_VERSION_NOW, so the current
                // version is not derived from the last entry of this list.
                return Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtCompatibleUtility.MailPdfSettingXmlVersionList;
            }
        }

        /// <summary>Gets auto execution folder list xml version list.</summary>
        public static IList<string> AutoExecutionFolderListXmlVersionList
        {
            get
            {
                // With one entry, AUTOEXECUTION_FOLDER_LIST_XML_VERSION_NOW is "4.0". A later
                // version must be appended after it, not inserted before it.
                if (s_autoExecutionFolderListXmlVersionList == null)
                {
                    // 4.0 is default.
                    s_autoExecutionFolderListXmlVersionList = new System.Collections.ObjectModel.Collection<string>() { "4.0" };
                }

                return s_autoExecutionFolderListXmlVersionList;
            }
        }
        #endregion

        #region - Latest version -

        /// <summary>SystemSetting xml version now(latest).</summary>
        public static readonly string SYSTEM_SETTING_XML_VERSION_NOW = SystemSettingXmlVersionList[SystemSettingXmlVersionList.Count - 1];

        /// <summary>MonitorTargetDefinition xml version now(latest).</summary>
        public static readonly string MONITOR_TARGET_DEFINITION_XML_VERSION_NOW = MonitorTargetDefinitionXmlVersionList[MonitorTargetDefinitionXmlVersionList.Count - 1];

        /// <summary>ExtractSetting version xml now(latest).</summary>
        public static readonly string EXTRACT_SETTING_XML_VERSION_NOW = ExtractSettingXmlVersionList[ExtractSettingXmlVersionList.Count - 1];

        /// <summary>UserOutputBarList version xml now(latest).</summary>
        public static readonly string USER_OUTPUTBAR_LIST_XML_VERSION_NOW = Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtCompatibleUtility.USER_OUTPUTBAR_LIST_XML_VERSION_NOW;

        /// <summary>MailPdfSetting version xml now(latest).</summary>
        public static readonly string MAIL_PDF_SETTING_XML_VERSION_NOW = Selnevel.elroVo.Common.SettingImportExportLib.Common.CDtCompatibleUtility.MAIL_PDF_SETTING_XML_VERSION_NOW;

        /// <summary>AutoExecutionFolderList version xml now(latest).</summary>
        public static readonly string AUTOEXECUTION_FOLDER_LIST_XML_VERSION_NOW = AutoExecutionFolderListXmlVersionList[AutoExecutionFolderListXmlVersionList.Count - 1];
        #endregion
    }
}
