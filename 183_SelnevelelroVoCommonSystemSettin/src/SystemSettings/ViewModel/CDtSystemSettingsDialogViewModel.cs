/*
 * Drives a system settings dialog whose tree, pages and actions come from loaded settings plugins.
 * The constructor takes the plugin list from the plugin loader, builds the top-level setting
 * units, puts editor-group plugins under one shared grouping node and picks the first selected
 * page from the requested application key. The OK, Cancel and Export commands take the dialog
 * window as their parameter. OK and Export act only when the selected unit reports valid data.
 * Saving asks every plugin to save and publishes the keys of those that did. Export writes a
 * version description and the chosen plugins' data into an exporter's work folder before packaging
 * it, and Dispose drops the plugin list and unloads the loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings.ViewModel
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// View model for the settings dialog. It holds the setting unit tree, the current selection
    /// and its detail view, and the keys updated by the last successful save. Saved and
    /// GetUpdateList report the outcome of that save to code outside the dialog.
    /// </summary>
    public class CDtSystemSettingsDialogViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Application resource dictionary, cached by the first instance built and shared by all
        /// instances. Headers, dialog titles and filter text are looked up from it by key and cast
        /// with as, so a missing or non-string entry gives null.
        /// </summary>
        private static ResourceDictionary s_Dictionary;

        /// <summary>
        /// Top-level nodes of the settings tree: each is either a plugin's root unit or the single
        /// grouping unit that gathers editor plugins. Export item selection and the mapping from
        /// chosen items back to plugins both walk this list by header.
        /// </summary>
        private ObservableCollection<CDtSettingUnitBase> m_SettingUnits =
            new ObservableCollection<CDtSettingUnitBase>();

        public ObservableCollection<CDtSettingUnitBase> SettingUnits
        {
            get { return m_SettingUnits; }
            internal set
            {
                m_SettingUnits = value;
                NotifyPropertyChanged("SettingUnitBases");
            }
        }

        private CDtSettingUnitBase m_SelectedSettingUnit;

        /// <summary>
        /// A selection change is gated by the currently selected unit. If that unit reports invalid
        /// data, the new value is ignored and the old unit stays selected, so the user cannot leave
        /// a page with bad input. If the change is accepted while a unit was already selected, the
        /// detail panel switches to the new unit's view, and null is accepted without changing the
        /// panel. While the field is still null, as in the constructor, the value is stored
        /// directly and the detail panel is left as is.
        /// </summary>
        public CDtSettingUnitBase SelectedSettingUnit
        {
            get { return m_SelectedSettingUnit; }
            set
            {
                if (m_SelectedSettingUnit == null)
                {
                    m_SelectedSettingUnit = value;
                }
                else
                {
                    if (m_SelectedSettingUnit.IsValidData())
                    {
                        m_SelectedSettingUnit = value;
                        if (m_SelectedSettingUnit != null)
                        {
                            DetailPanelView = m_SelectedSettingUnit.DetailPanelView;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Content shown beside the tree for the selected unit; the change notification lets the
        /// bound view swap panels.
        /// </summary>
        private object m_DetailPanelView;

        public object DetailPanelView
        {
            get { return m_DetailPanelView; }
            set
            {
                m_DetailPanelView = value;
                NotifyPropertyChanged("DetailPanelView");
            }
        }

        private ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> m_plugins;

        /// <summary>
        /// Fetched from the plugin loader on first read, and fetched again if Dispose has set the
        /// field back to null. Each entry is a Lazy, so a plugin instance is created when its Value
        /// is first read, which the constructor does for every entry while it builds the tree.
        /// </summary>
        public ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> Plugins
        {
            get
            {
                if (m_plugins == null)
                {
                    m_plugins = CDtSystemSettingsPluginLoader.Plugins;
                }

                return m_plugins;
            }

            internal set { m_plugins = value; }
        }

        private bool m_isBroughtIntoViewWhenSelected = true;

        /// <summary>
        /// The setter skips notification when the value is unchanged. Dispose sets it to false
        /// before tearing down the plugins.
        /// </summary>
        public bool IsBroughtIntoViewWhenSelected
        {
            get { return m_isBroughtIntoViewWhenSelected; }
            set
            {
                if (m_isBroughtIntoViewWhenSelected == value)
                {
                    return;
                }

                m_isBroughtIntoViewWhenSelected = value;
                NotifyPropertyChanged("IsBroughtIntoViewWhenSelected");
            }
        }

        /// <summary>
        /// standard version or not
        /// </summary>
        public bool IsStandardEdition { get; set; } = true;

        /// <summary>
        /// Builds the tree and the first selection for the application given by i_Key. Plugins are
        /// visited in list order. A None plugin adds its root unit at top level. The first Editor
        /// plugin creates the grouping unit, which wraps that plugin's root and takes its header
        /// from resource GL_SSD_0003_0001. The root of every Editor plugin, the first one included,
        /// is then added under that grouping unit. Plugins of any other group type are not placed
        /// in the tree.
        /// </summary>
        public CDtSystemSettingsDialogViewModel(DtApplicationType i_Key)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // A new dialog starts unsaved; Initialize resets the same state when an instance
                // is reused.
                m_Saved = false;
                if (s_Dictionary == null)
                {
                    s_Dictionary = System.Windows.Application.Current.Resources;
                }

                CDtGroupingUnit groupingUnit = null;
                foreach (var plugin in Plugins)
                {
                    switch (plugin.Metadata.GroupType)
                    {
                        case DtGroupType.None:
                            SettingUnits.Add(plugin.Value.GetRootSettingUnit());
                            break;
                        case DtGroupType.Editor:
                            if (groupingUnit == null)
                            {
                                groupingUnit = new CDtGroupingUnit(plugin.Value.GetRootSettingUnit());
                                groupingUnit.Header = s_Dictionary["GL_SSD_0003_0001"] as string;
                                groupingUnit.SubCategory = new ObservableCollection<CDtSettingUnitBase>();
                                SettingUnits.Add(groupingUnit);
                            }

                            groupingUnit.SubCategory.Add(plugin.Value.GetRootSettingUnit());
                            break;
                    }
                }

                // If no plugin carries the requested key, the first plugin in the list is used
                // instead, so an unknown key still opens the dialog on a page.
                var selectedPlugin = Plugins.FirstOrDefault(x => x.Metadata.Key.Equals(i_Key));
                if (selectedPlugin == null)
                {
                    selectedPlugin = Plugins[0];
                }

                // The unit the plugin asks to focus is preferred, with its root as fallback. For
                // example, a plugin whose GetFirstFocusSettingUnit returns null opens on its root
                // page.
                SelectedSettingUnit = selectedPlugin.Value.GetFirstFocusSettingUnit();
                if (SelectedSettingUnit == null)
                {
                    SelectedSettingUnit = selectedPlugin.Value.GetRootSettingUnit();
                }

                SelectedSettingUnit.IsSelected = true;

                // An editor plugin sits under the grouping node, so that node must be expanded too
                // for the selected unit to be visible. groupingUnit is not null here because the
                // selected plugin was visited by the loop above, and any Editor plugin creates it
                // there.
                if (selectedPlugin.Metadata.GroupType.Equals(DtGroupType.Editor))
                {
                    groupingUnit.IsExpanded = true;
                }

                selectedPlugin.Value.GetRootSettingUnit().IsExpanded = true;
                // The edition flag is copied from the shared defines after the tree is built.
                IsStandardEdition = CDtDefines.IsStandardEdition;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// True only after a Save in which at least one plugin reported a save; Initialize resets
        /// it.
        /// </summary>
        private bool m_Saved;

        public bool Saved
        {
            get { return m_Saved; }
        }

        /// <summary>
        /// update collection
        /// </summary>
        private Collection<DtApplicationType> m_Updates = new Collection<DtApplicationType>();

        /// <summary>
        /// OKCommand
        /// </summary>
        private RelayCommand m_okCommand;

        /// <summary>
        /// The command is created on first read and reused, so the view always binds the same
        /// instance; the Cancel and Export commands follow the same pattern.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (m_okCommand == null)
                {
                    m_okCommand = new RelayCommand(OKExecute);
                }

                return m_okCommand;
            }
        }

        /// <summary>
        /// Command handling of the OK button
        /// </summary>
        private void OKExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

            try
            {
                // The command parameter is expected to be the dialog window. Any other value
                // becomes null, and Close is then skipped through the null-conditional call.
                var window = parameter as Window;

                // Invalid data on the current page keeps the dialog open and saves nothing. With
                // valid data the window closes whether or not any plugin saved. The completion
                // message MG_SSD_0002 appears only when Save reports a change.
                if (SelectedSettingUnit.IsValidData())
                {
                    if (Save())
                    {
                        CDtMessageBoxHelper.ShowMessageBox(window, false, "MG_SSD_0002",
                            new object[] { "MG_SSD_0002" });
                    }

                    window?.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CancelCommand
        /// </summary>
        private RelayCommand m_cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                if (m_cancelCommand == null)
                {
                    m_cancelCommand = new RelayCommand(CancelExecute);
                }

                return m_cancelCommand;
            }
        }

        /// <summary>
        /// Command handling of the cancel button
        /// </summary>
        private void CancelExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

            try
            {
                // This only closes the window. Pending edits are not discarded here; the public
                // Cancel method does that separately for each plugin.
                var window = parameter as Window;
                window?.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ExportCommand
        /// </summary>
        private RelayCommand m_exportCommand;

        public ICommand ExportCommand
        {
            get
            {
                if (m_exportCommand == null)
                {
                    m_exportCommand = new RelayCommand(ExportExcute);
                }

                return m_exportCommand;
            }
        }

        /// <summary>
        /// Command handling of the export button
        /// </summary>
        private void ExportExcute(object parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

            try
            {
                var window = parameter as Window;
                // Like OK, export requires valid data on the current page. The window closes only
                // after a successful export. A declined, cancelled or failed export leaves it open
                // and is logged as not done.
                if (SelectedSettingUnit.IsValidData())
                {
                    if (Export(window))
                    {
                        CDtDefines.Logger.LogComment(2u, "export success.");
                        window?.Close();
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("export not done.");
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize class
        /// </summary>
        public void Initialize()
        {
            // Clears the outcome of an earlier save, so Saved and GetUpdateList describe only
            // saves made after this call.
            m_Saved = false;
            m_Updates.Clear();
        }

        public Collection<DtApplicationType> GetUpdateList()
        {
            // Returns a copy, so callers cannot change the stored list.
            return new Collection<DtApplicationType>(m_Updates);
        }

        /// <summary>
        /// Description
        /// Save the system settings.
        /// </summary>
        private bool Save()
        {
            // Every plugin is asked to save, even after one has succeeded, and the keys of those
            // that return true are collected. For example, with plugins A, B and C where only B
            // and C save, Saved becomes true, the update list becomes B, C and the update event is
            // sent with that list. If no plugin saves, the previous update list is kept, no event
            // is sent and Saved becomes false.
            bool result = false;
            Collection<DtApplicationType> updates = new Collection<DtApplicationType>();
            foreach (var plugin in Plugins)
            {
                if (plugin.Value.SaveSystemSetting())
                {
                    result = true;
                    updates.Add(plugin.Metadata.Key);
                }
            }

            if (result)
            {
                m_Updates = new Collection<DtApplicationType>(updates);
                CDtSystemSettingUpdateEvent.Send(m_Updates);
            }

            m_Saved = result;
            return result;
        }

        #region 後始末処理

        /// <summary>
        /// 未使用のリソースの開放とEventハンドラの解除を行います。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 未使用のリソースの開放とEventハンドラの解除を行います。
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed teardown: stop bringing selected items into view, drop the plugin list, then
            // unload the plugins through the loader. A later read of Plugins fetches the list from
            // the loader again, because the field is now null.
            if (disposing)
            {
                IsBroughtIntoViewWhenSelected = false;
                if (m_plugins != null)
                {
                    m_plugins.Clear();
                    m_plugins = null;
                }

                CDtSystemSettingsPluginLoader.UnLoad();
            }
        }

        /// <summary>
        /// Cancel edit
        /// </summary>
        public void Cancel()
        {
            // Lets every plugin discard its pending edits.
            foreach (var plugin in Plugins)
            {
                plugin.Value.Cancel();
            }
        }

        /// <summary>
        /// export files
        /// </summary>
        private bool Export(Window i_window)
        {
            // Runs the export in a fixed order. It confirms with the user, lets them choose items,
            // resolves those items to plugins and keys, and asks for the target file. It then
            // initializes the exporter, force-saves every plugin, writes the version file, has
            // each chosen plugin export into the exporter's work folder and finally creates the
            // export file. Any refusal, cancel or failed step returns false at once, and an
            // exception is logged and also gives false.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            bool isExported = false;
            try
            {
                if (!confirmExport(i_window))
                {
                    return isExported;
                }

                using (var saveFileDialog = new SaveFileDialog())
                {
                    bool isAll = false;
                    // The selection dialog sets isAll when every top-level item was chosen. The
                    // result is null when the dialog is cancelled or nothing is chosen, and the
                    // check below turns that into an early false.
                    var selectedItems = selectExportItems(i_window, ref isAll) as List<string>;
                    IList<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> exportPlugins =
                        new List<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>>();
                    IList<DtApplicationType> selectItemKeys = new List<DtApplicationType>();

                    if ((selectedItems == null) || (selectedItems.Count <= 0))
                    {
                        CDtDefines.Logger.LogError("not selected.");
                        return isExported;
                    }

                    getSelectedItemKeysAndPlugin(selectedItems,
                        ref exportPlugins, ref selectItemKeys);

                    string saveFilePath = getSaveFilePath(saveFileDialog);
                    if (string.IsNullOrEmpty(saveFilePath))
                    {
                        CDtDefines.Logger.LogError("saveFileDialog cancel or failed.");
                        return isExported;
                    }

                    try
                    {
                        // The wait cursor covers the whole export. The inner finally restores the
                        // default cursor on every exit, including the early returns.
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                        using (var exporter = new CDtSettingExport())
                        {
                            if (string.IsNullOrEmpty(saveFilePath))
                            {
                                CDtDefines.Logger.LogError("saveFileDialog.FileName is null or empty.");
                                return isExported;
                            }

                            // The package name records whether the export is full or partial:
                            // SystemSettings when every item was chosen, SystemSettingsPart
                            // otherwise.
                            var result = exporter.Initialize(saveFilePath,
                                (isAll) ? "SystemSettings" : "SystemSettingsPart", i_window);

                            if ((result != null) &&
                                (result.Result == DtExportResultKinds.OK))
                            {
                                // Force-save runs on every loaded plugin, not only on the chosen
                                // ones, so stored settings match the dialog before anything is
                                // exported. A single failure stops the export with false.
                                foreach (var plugin in Plugins)
                                {
                                    if (plugin.Value.ForceSaveSystemSetting(i_window))
                                    {
                                        CDtDefines.Logger.LogComment(2u,
                                            "plugin ForceSaveSystemSetting success. [{0}]",
                                            plugin.Metadata.Key);
                                    }
                                    else
                                    {
                                        CDtDefines.Logger.LogError(
                                            "plugin ForceSaveSystemSetting failed. [{0}]",
                                            plugin.Metadata.Key);
                                        return isExported;
                                    }
                                }

                                // The version file goes into the work folder before any plugin
                                // data, and it lists only the keys of the chosen plugins.
                                if (!createExportVersionFile(i_window, exporter.WorkFolderPath, selectItemKeys))
                                {
                                    return isExported;
                                }

                                // Only plugins chosen in the selection dialog write their data
                                // into the work folder. A failing plugin stops the export before
                                // the export file is created.
                                foreach (var plugin in exportPlugins)
                                {
                                    if (plugin.Value.ExportSystemSetting(exporter.WorkFolderPath, i_window))
                                    {
                                        CDtDefines.Logger.LogComment(2u,
                                            "plugin export success. [{0}]",
                                            plugin.Metadata.Key);
                                    }
                                    else
                                    {
                                        CDtDefines.Logger.LogError("plugin export failed. [{0}]", plugin.Metadata.Key);
                                        return isExported;
                                    }
                                }

                                // The packaging result replaces the initialization result, so the
                                // success check below needs both Initialize and CreateExportFile
                                // to return OK.
                                result = exporter.CreateExportFile();
                            }

                            if ((result != null) &&
                                (result.Result == DtExportResultKinds.OK))
                            {
                                isExported = true;
                                CDtDefines.Logger.LogComment(2u, "export success.");
                            }
                            else
                            {
                                CDtDefines.Logger.LogError("export failed.");
                            }
                        }
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", isExported);
            }

            return isExported;
        }

        /// <summary>
        /// ask export.
        /// </summary>
        private static bool confirmExport(Window i_window)
        {
            // Asks with message MG_SIE_0023 whether to export. Anything other than an explicit
            // Yes, including no result, counts as declined.
            var result = CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SIE_0023");
            if ((result == null) ||
                (result.MessageResult != DtMessageResult.Yes))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// export selected items.
        /// </summary>
        /// <param name="i_isAll"></param>
        private IList<string> selectExportItems(Window i_window, ref bool i_isAll)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Reset first, so the caller sees false when the dialog is cancelled.
                i_isAll = false;
                Collection<CDtExportSelectItem> items = new Collection<CDtExportSelectItem>();
                foreach (var settingUnit in SettingUnits)
                {
                    CDtExportSelectItem item = new CDtExportSelectItem();
                    // ID and Name both take the unit's header, so the IDs returned later are
                    // header strings that the caller matches back to units by header. A non-string
                    // header becomes null.
                    item.ID = settingUnit.Header as string;
                    item.Name = settingUnit.Header as string;
                    items.Add(item);
                }

                var dialog = new CDtExportSelectDialog(i_window, s_Dictionary["GL_SSD_0013_0001"] as string,
                    s_Dictionary["GL_SSD_0013_0002"] as string, items);

                var result = dialog.ShowDialog();

                if ((result.HasValue) && (result.Value) &&
                    (dialog.SelectedItems != null) && (dialog.SelectedItems.Count > 0))
                {
                    // A full export is judged by count alone: choosing all listed items sets the
                    // flag, for example 3 of 3, while 2 of 3 does not.
                    if (dialog.SelectedItems.Count == items.Count)
                    {
                        i_isAll = true;
                    }

                    List<string> results = new List<string>();
                    foreach (var selectedItem in dialog.SelectedItems)
                    {
                        results.Add(selectedItem.ID);
                    }

                    return results;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isAll=[{0}]", i_isAll);
            }

            return null;
        }

        /// <summary>
        /// get plugins and application names.
        /// </summary>
        /// <param name="i_selectedItems"></param>
        private void getSelectedItemKeysAndPlugin(IList<string> i_selectedItems, ref IList<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> o_selectedPlugins, ref IList<DtApplicationType> o_selectedItemKeys)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The output lists are replaced only when there is a selection; otherwise the
                // lists the caller passed in are left as they are.
                if ((i_selectedItems != null) && (i_selectedItems.Count > 0))
                {
                    o_selectedPlugins = new List<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>>();
                    o_selectedItemKeys = new List<DtApplicationType>();

                    foreach (CDtSettingUnitBase unit in SettingUnits)
                    {
                        // A chosen grouping unit expands to all its subunits, and each subunit
                        // maps to the plugin whose root unit has the same header. A plain unit
                        // maps directly by its own header. First throws if no plugin matches a
                        // header, and the catch in Export logs that and returns false.
                        if (i_selectedItems.Contains<object>(unit.Header))
                        {
                            if (unit.GetType().Equals(typeof(CDtGroupingUnit)))
                            {
                                foreach (var subunit in unit.SubCategory)
                                {
                                    var plugin = Plugins.First(x => x.Value.RootUnit.Header.Equals(subunit.Header));
                                    o_selectedPlugins.Add(plugin);
                                    o_selectedItemKeys.Add(plugin.Metadata.Key);
                                }
                            }
                            else
                            {
                                var plugin = Plugins.First(x =>
                                    x.Value.RootUnit.Header.Equals(unit.Header));
                                o_selectedPlugins.Add(plugin);
                                o_selectedItemKeys.Add(plugin.Metadata.Key);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns export file path.
        /// </summary>
        /// <param name="i_saveFileDialog"></param>
        /// <returns>file path</returns>
        private static string getSaveFilePath(SaveFileDialog i_saveFileDialog)
        {
            // Null means the dialog was cancelled or not shown, which Export treats as an early
            // false.
            string result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 保存ファイルダイアログを開く
                i_saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                i_saveFileDialog.Title = s_Dictionary["GL_SSD_0012_0001"] as string;
                i_saveFileDialog.FileName = s_Dictionary["GL_SSD_0012_0002"] as string;
                // The filter pairs a description from the resources with the *.iwdtsa pattern, so
                // the dialog offers that extension.
                i_saveFileDialog.Filter = string.Format(CultureInfo.CurrentCulture, "{0} | {1}",
                    s_Dictionary["GL_SSD_0012_0003"] as string, "*.iwdtsa");

                if ((i_saveFileDialog != null) &&
                    (i_saveFileDialog.ShowDialog() == DialogResult.OK))
                {
                    result = i_saveFileDialog.FileName;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// create version file.
        /// </summary>
        /// <param name="i_window"></param>
        /// <param name="i_outputDirectory"></param>
        private static bool createExportVersionFile(Window i_window, string i_outputDirectory, IList<DtApplicationType> selectedItemKeys)
        {
            // Writes ExportFileInfo.xml into the given folder. The file has an Export root holding
            // a Version element with value 1.0. When keys are given, the root also holds an
            // ApplicationList with one Application element per key, whose type attribute is the
            // key's ToString text. For example, keys X and Y give two Application elements, type X
            // and type Y, in that order.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_outputDirectory=[{0}]", i_outputDirectory);

                string filePath = Path.Combine(i_outputDirectory, "ExportFileInfo.xml");
                XmlDocument doc = new XmlDocument();
                XmlDeclaration newNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(newNode);

                XmlElement rootNode = doc.CreateElement("Export");
                doc.AppendChild(rootNode);

                XmlElement versionNode = doc.CreateElement("Version");
                versionNode.SetAttribute("value", "1.0");
                rootNode.AppendChild(versionNode);

                if ((selectedItemKeys != null) && (selectedItemKeys.Count > 0))
                {
                    XmlElement applications = doc.CreateElement("ApplicationList");
                    foreach (var key in selectedItemKeys)
                    {
                        XmlElement application = doc.CreateElement("Application");
                        application.SetAttribute("type", key.ToString());
                        applications.AppendChild(application);
                    }

                    rootNode.AppendChild(applications);
                }

                CIwFile.Save(doc, filePath);
            }
            catch (Exception ex)
            {
                // Any failure while building or saving the file is logged, reported with message
                // MG_SSD_0012 and returned as false, which stops the export.
                result = false;
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SSD_0012", new[] { "SSG02001" });
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

            return result;
        }
        #endregion
    }
}
