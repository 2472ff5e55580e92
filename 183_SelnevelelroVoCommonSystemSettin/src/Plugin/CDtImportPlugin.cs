using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    /// <summary>
    /// MEF fills m_plugins with every IDtSystemSettingsPlugin export when the loader composes this
    /// object; before ComposeParts the list is null.
    /// </summary>
    class CDtImportPlugin
    {
        #region Private Attributes
        // To aware this plugin is for system setting,
        // Import attribute will take effect in current project
        [ImportMany]
        private ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> m_plugins;
        #endregion

        #region Public Propertys
        /// <summary>
        /// List of plugins
        /// </summary>
        public ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> Plugins 
        {
            get {   return m_plugins;   }
            set {   m_plugins = value;  }
        }
        #endregion
    }
}
