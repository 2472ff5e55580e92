/*
 * Defines the MEF export attribute that marks a class as an IDtSystemSettingsPlugin and carries
 * its metadata, plus one sealed subclass per settings area that sets that metadata with constants.
 * The base attribute exports under the IDtSystemSettingsPlugin contract and exposes Key, Number,
 * GroupType and IsOnlyStandardEdition, which MEF turns into the Lazy metadata that the loader
 * sorts and filters. Number sets the display order: Browser 2, Annotation 3, EditorOption 4,
 * DocumentMonitor 5, General 6, FaxCooperation 7, Feeder 8. In a non-standard edition the loader
 * drops plugins marked Browser, DocumentMonitor or FaxCooperation, since only those attributes set
 * IsOnlyStandardEdition to true.
 */
using System;
using System.ComponentModel.Composition;
using CDtSetting = Selnevel.elroVo.Common.SystemSettings.SystemSettings;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CDtGeneralSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        /// <summary>
        /// NUMBER 6 places this area after DocumentMonitor (5) and before FaxCooperation (7) in the
        /// sorted list.
        /// </summary>
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.General;
        private const double NUMBER = 6;
        private const DtGroupType GROUP_TYPE = DtGroupType.None;
        /// <summary>
        /// false keeps this plugin in every edition.
        /// </summary>
        private const bool IS_ONLY_STANDARD_EDITION = false;
        public CDtGeneralSystemSettingPluginExportAttribute()
            : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtAnnoSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.Annotation;
        private const double NUMBER = 3;
        /// <summary>
        /// Annotation and EditorOption are the only areas given the Editor group; all the others
        /// use None.
        /// </summary>
        private const DtGroupType GROUP_TYPE = DtGroupType.Editor;
        private const bool IS_ONLY_STANDARD_EDITION = false;
        public CDtAnnoSystemSettingPluginExportAttribute()
            : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtEdOpSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.EditorOption;
        private const double NUMBER = 4;
        private const DtGroupType GROUP_TYPE = DtGroupType.Editor;
        private const bool IS_ONLY_STANDARD_EDITION = false;
        public CDtEdOpSystemSettingPluginExportAttribute()
            : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtBroSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.Browser;
        private const double NUMBER = 2;
        private const DtGroupType GROUP_TYPE = DtGroupType.None;
        /// <summary>
        /// true removes this plugin from the list whenever CDtDefines.IsStandardEdition is false.
        /// </summary>
        private const bool IS_ONLY_STANDARD_EDITION = true;
        public CDtBroSystemSettingPluginExportAttribute()
            : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtDocMonSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.DocumentMonitor;
        private const double NUMBER = 5;
        private const DtGroupType GROUP_TYPE = DtGroupType.None;
        private const bool IS_ONLY_STANDARD_EDITION = true;
        public CDtDocMonSystemSettingPluginExportAttribute()
            : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtFaxCooperationSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.FaxCooperation;
        private const double NUMBER = 7;
        private const DtGroupType GROUP_TYPE = DtGroupType.None;
        private const bool IS_ONLY_STANDARD_EDITION = true;
        public CDtFaxCooperationSystemSettingPluginExportAttribute() : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }
    /// <summary>
    /// Metadata Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CDtFeederSystemSettingPluginExportAttribute : CDtSystemSettingsPluginExportAttribute
    {
        private const CDtSetting.DtApplicationType KEY = CDtSetting.DtApplicationType.Feeder;
        /// <summary>
        /// 8 is the highest of these values, so Feeder sorts last.
        /// </summary>
        private const double NUMBER = 8;
        private const DtGroupType GROUP_TYPE = DtGroupType.None;
        private const bool IS_ONLY_STANDARD_EDITION = false;
        public CDtFeederSystemSettingPluginExportAttribute() : base(KEY, NUMBER, GROUP_TYPE, IS_ONLY_STANDARD_EDITION) { }
    }

    /// <summary>
    /// This is a export attribute again, Import Attribute maybe should be
    /// apllied here, since CDtSystemSettingsPluginExportAttribute has been
    /// imported explicitly
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CDtSystemSettingsPluginExportAttribute : ExportAttribute, IDtSystemSettingsPluginMetadata
    {
        #region Private Attributes
        /// <summary>
        /// Backs the read-only Number and is assigned only in the constructor.
        /// </summary>
        private double m_number;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes typeof(IDtSystemSettingsPlugin) as the contract type, so each subclass exports
        /// under the contract that the loader imports; the other arguments only set metadata.
        /// </summary>
        public CDtSystemSettingsPluginExportAttribute(CDtSetting.DtApplicationType i_Key, double i_number, DtGroupType i_groupType, bool i_isOnlyStandardEdition)
            : base(typeof(IDtSystemSettingsPlugin)) 
        {
            Key = i_Key;
            m_number = i_number;
            GroupType = i_groupType;
            IsOnlyStandardEdition = i_isOnlyStandardEdition;
        }
        #endregion
        
        #region Public Properties
        /// <summary>
        /// Properties must be 'get'.
        /// </summary>
        public CDtSetting.DtApplicationType Key { get; private set; }

        /// <summary>
        /// Properties must be 'get'.
        /// </summary>
        /// <remarks>this not is standard property</remarks>
        public double Number
        {
            // The loader sorts on this value in ascending order, so lower values come first; as a
            // double it can also take values between the existing whole numbers.
            get { return m_number; }
        }

        /// <summary>
        /// Properties must be 'get'.
        /// </summary>
        public DtGroupType GroupType { get; private set; }

        /// <summary>
        /// Properties must be 'get'.
        /// </summary>
        public bool IsOnlyStandardEdition { get; private set; }
        #endregion
    }
}
