/*
 * Discovers settings plugins with MEF and keeps them in static fields as one sorted list filtered
 * by edition. The first read of Plugins calls Load. Load composes a CDtImportPlugin from a catalog
 * of matching DLLs in the '.\' folder plus this assembly, orders the imports by their Number
 * metadata and, outside the standard edition, drops those marked IsOnlyStandardEdition. Clear
 * drops the container and the list but keeps the catalog, while UnLoad also disposes the catalog
 * so the next load scans the folder again.
 */
using System;
using System.Globalization;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.SystemSettings.Common;
using System.Linq;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// Load by mef, other project are not required to reference this project
    /// </summary>
    static class CDtSystemSettingsPluginLoader
    {
        #region Private Attributes
        private static AggregateCatalog s_Catalog;

        private static CompositionContainer s_Container;

        private static ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> s_plugins;
        #endregion

        #region Public Propertys
        /// <summary>
        /// List of plugins who has been loaded successfully
        /// </summary>
        public static ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> Plugins 
        {
            get
            {
                // A null list triggers loading, so after Clear or UnLoad the next read composes
                // the plugins again.
                if (s_plugins == null)
                {
                    Load();
                }
                return s_plugins;
            }
            set
            {
                s_plugins = value;
            }
        }
        #endregion

        #region Private user-defined functions

        #region Load
        private static void Load()
        {
            if (s_Catalog == null)
            {
                s_Catalog = new AggregateCatalog();
                // Matches file names of the form *SystemSetting*dll in the '.\' folder; the
                // catalog is built once and reused until UnLoad sets it back to null.
                s_Catalog.Catalogs.Add(new DirectoryCatalog(@".\", "*SystemSetting*dll"));
                // The plug-ins built into the core library itself (General, Annotation, Browser, ...).
                s_Catalog.Catalogs.Add(new AssemblyCatalog(typeof(CDtSystemSettingsPluginLoader).Assembly));
            }
            // A new container is made on every load, so each load yields new Lazy exports rather
            // than the ones from an earlier load.
            s_Container = new CompositionContainer(s_Catalog);
            CDtImportPlugin myPluginManager = new CDtImportPlugin();
            // Fills the ImportMany field of myPluginManager with one Lazy entry per
            // IDtSystemSettingsPlugin export found in the catalog.
            s_Container.ComposeParts(myPluginManager);
            Plugins = myPluginManager.Plugins;

            // Sort
            var sorted =
                from plugin in Plugins
                orderby plugin.Metadata.Number ascending
                select plugin;
            var sortedPlugin = new ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>>(sorted);

            // Remove unused plugin for UI
            if (false == CDtDefines.IsStandardEdition)
            {
                // The loop reads the query while removing from the separate sortedPlugin copy, so
                // the sequence being enumerated is never modified. Example: with Numbers 2, 3 and
                // 5, where 2 and 5 are standard-edition only, only the plugin with Number 3
                // remains.
                foreach (Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata> unit in sorted)
                {
                    if (unit.Metadata.IsOnlyStandardEdition)
                    {
                        sortedPlugin.Remove(unit);
                    }
                }
            }

            Plugins = new ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>>(sortedPlugin);
            if (Plugins.Count<=0)
            {
                // An empty list after filtering is treated as an error.
                throw new ArgumentException("Plugins.Count=" + Plugins.Count.ToString(CultureInfo.InvariantCulture));
            } 
        }
        #endregion

        #region Clear
        /// <summary>
        /// Keeps s_Catalog, so the next Plugins read builds a new container from the same catalog
        /// without scanning the folder again; exceptions during disposal are logged and not
        /// rethrown.
        /// </summary>
        public static void Clear()
        {
            try
            {
                if (s_Container != null)
                {
                    s_Container.Dispose();
                    s_Container = null;
                }
                if (s_plugins != null)
                {
                    s_plugins.Clear();
                    s_plugins = null;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
            }
        }
        #endregion

        #region UnLoad
        public static void UnLoad()
        {
            try
            {
                if (s_Catalog != null)
                {
                    s_Catalog.Dispose();
                    s_Catalog = null;
                }
                if (s_Container != null)
                {
                    s_Container.Dispose();
                    s_Container = null;
                }
                if (s_plugins != null)
                {
                    s_plugins.Clear();
                    s_plugins = null;
                }
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
            }
        }
        #endregion

        #endregion
    }
}
