/*
 * Strongly typed user-scoped settings for version numbers, an import policy, a user name and a
 * setting ID. They are persisted through XmlSettingsProvider rather than the default provider.
 * Each property goes through the ApplicationSettingsBase indexer, so values load on first access
 * and are written back when Save is called on the instance.
 */
namespace Selnevel.elroVo.Common.SettingImportExportLib.Configuration {
    
    
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::Selnevel.elroVo.Common.SettingImportExportLib.Configuration.XmlSettingsProvider))]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class ExportFileSettings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Default is one shared instance wrapped by Synchronized, which makes access to its
        /// settings thread-safe.
        /// </summary>
        private static ExportFileSettings defaultInstance = ((ExportFileSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ExportFileSettings())));

        public ExportFileSettings() {
            // Every instance attaches the SettingsLoaded handler, but the handler does nothing.
            this.SettingsLoaded += new global::System.Configuration.SettingsLoadedEventHandler(this.Settings_SettingsLoaded);
        }

        private void Settings_SettingsLoaded(object sender, global::System.Configuration.SettingsLoadedEventArgs e) {
        }

        public static ExportFileSettings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// When the provider finds no stored value, it returns this default string, and the base
        /// class converts it to int. MajorVersion therefore reads as 1 before anything has been
        /// saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MajorVersion {
            get {
                return ((int)(this["MajorVersion"]));
            }
            set {
                this["MajorVersion"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MinorVersion {
            get {
                return ((int)(this["MinorVersion"]));
            }
            set {
                this["MinorVersion"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Revision {
            get {
                return ((int)(this["Revision"]));
            }
            set {
                this["Revision"] = value;
            }
        }

        /// <summary>
        /// ImportPolicy reads as 1 until a different value is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ImportPolicy {
            get {
                return ((int)(this["ImportPolicy"]));
            }
            set {
                this["ImportPolicy"] = value;
            }
        }

        /// <summary>
        /// With an empty-string default, an unsaved UserName or SettingID reads as an empty string
        /// rather than null.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SettingID {
            get {
                return ((string)(this["SettingID"]));
            }
            set {
                this["SettingID"] = value;
            }
        }
    }
}
