/*
 * Presents the browser's system settings as a settings plugin, and backs them with one settings
 * dictionary loaded at construction and wrapped in a single model. GetRootSettingUnit builds a
 * one-level tree of setting units the first time it is called, and every unit gets that same
 * model. The save methods write the plugin's dictionary through the settings manager and clear the
 * model's NeedSave flag on success; Cancel reloads stored values into the model. Export, import,
 * backup and rollback go to the exporter and importer classes and map their result to a bool. Each
 * public method logs its start and end, and turns any exception into a logged error plus a message
 * box with its own error code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// The class implements IPartImportsSatisfiedNotification from
    /// System.ComponentModel.Composition, so it is created as a composition part and must keep a
    /// parameterless constructor.
    /// </summary>
    [CDtBroSystemSettingPluginExport]
    class CDtBrowserSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Null until GetRootSettingUnit first builds the tree; a non-null value stops later calls
        /// from rebuilding it.
        /// </summary>
        private CDtSettingUnitBase m_RootUnit;
        public CDtSettingUnitBase RootUnit
        {
            get
            {
                return m_RootUnit;
            }
            set
            {
                m_RootUnit = value;
            }
        }

        /// <summary>
        /// Set to the first child unit when the tree is built, so it stays null until
        /// GetRootSettingUnit has run.
        /// </summary>
        private CDtSettingUnitBase m_FirstFocusUnit;
        public CDtSettingUnitBase FirstFocusUnit
        {
            get
            {
                return m_FirstFocusUnit;
            }
            set
            {
                m_FirstFocusUnit = value;
            }
        }

        /// <summary>
        /// Filled once from the settings manager in the constructor; both save methods write this
        /// dictionary back.
        /// </summary>
        private IDictionary<DtBrowserSettingsKind, object> m_settingsDictionary;
        /// <summary>
        /// One model shared by every setting unit, so a change made on any page is seen by NeedSave
        /// and by the save methods.
        /// </summary>
        private CDtBrowserSystemSettingsModel m_browserSystemSettingsModel;

        /// <summary>
        /// Settings are read when the plugin is created, so the settings manager must already work
        /// at that point; an exception here is not caught.
        /// </summary>
        public CDtBrowserSystemSettingsPlugin()
        {
            m_settingsDictionary = CDtBrowserSystemSettingsManager.GetAllSettings();
            m_browserSystemSettingsModel = new CDtBrowserSystemSettingsModel(m_settingsDictionary);
        }

        /// <summary>
        /// Does nothing: all setup happens in the constructor and in GetRootSettingUnit.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }

        public CDtSettingUnitBase GetRootSettingUnit()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (null == RootUnit)
                {         
                    // Headers come from the running WPF application's resources, so this needs
                    // Application.Current; an entry that is not a string leaves that header null.
                    ResourceDictionary resources = Application.Current.Resources;

                    // The root is a display unit as well, built on the same model as its children.
                    this.RootUnit = new CDtBrowserDisplayUnit(m_browserSystemSettingsModel);
                    // Starts empty so the Add calls below fix the order of the children.
                    this.RootUnit.SubCategory = new ObservableCollection<CDtSettingUnitBase>() { };

                    this.RootUnit.Header = resources["GL_SSD_0002_0001"] as string; 
                    CDtBrowserDisplayUnit hotlineEditUnit = new CDtBrowserDisplayUnit(m_browserSystemSettingsModel);
                    hotlineEditUnit.Header = resources["GL_SSD_0002_0061"] as string; 
                    CDtBrowserEditUnit editUnit = new CDtBrowserEditUnit(m_browserSystemSettingsModel);
                    editUnit.Header = resources["GL_SSD_0002_0004"] as string; 
                    CDtBrowserManageUnit manageUnit = new CDtBrowserManageUnit(m_browserSystemSettingsModel);
                    manageUnit.Header = resources["GL_SSD_0002_0003"] as string; 
                    CDtBrowserFaxUnit faxUnit = new CDtBrowserFaxUnit(m_browserSystemSettingsModel);
                    faxUnit.Header = resources["GL_SSD_0002_0006"] as string; 
                    CDtBrowserDialogUnit dialogUnit = new CDtBrowserDialogUnit(m_browserSystemSettingsModel);
                    dialogUnit.Header = resources["GL_SSD_0002_0064"] as string;
                    

                    // The order of these Add calls is the order the five child units appear in.
                    this.RootUnit.SubCategory.Add(hotlineEditUnit);
                    this.RootUnit.SubCategory.Add(editUnit);
                    this.RootUnit.SubCategory.Add(manageUnit);
                    this.RootUnit.SubCategory.Add(faxUnit);
                    this.RootUnit.SubCategory.Add(dialogUnit);
                   
                    // The first child added is the one to receive focus first.
                    this.FirstFocusUnit = hotlineEditUnit;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Each method uses its own error code key here, with the same message ID, so the
                // shown code tells which operation failed.
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            // Outside the try, so the caller gets RootUnit even after an error.
            return RootUnit;
        }

        /// <summary>
        /// Returns null if called before GetRootSettingUnit.
        /// </summary>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            return this.FirstFocusUnit;
        }

        /// <summary>
        /// Writes only when the model reports pending changes. The return value is false when
        /// nothing is pending, otherwise the result of SetSettings, or true if SetSettings throws.
        /// </summary>
        public bool SaveSystemSetting()
        {
            // Doubles as the return value: it first holds the pending flag and then the write
            // result.
            Boolean needWrite = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Example: with NeedSave false the method skips the write and returns false; with
                // it true and SetSettings returning true, it returns true and clears the flag.
                needWrite = m_browserSystemSettingsModel.NeedSave;
                if (needWrite)
                {
                    needWrite = CDtBrowserSystemSettingsManager.SetSettings(m_settingsDictionary);
                    // The flag is cleared only after SetSettings succeeds, so if it fails or throws
                    // the flag stays set and the next save writes again.
                    if (needWrite)
                    {
                        m_browserSystemSettingsModel.NeedSave = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
                CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "needWrite={0}", needWrite);
            }
            return needWrite;
        }

        /// <summary>
        /// Discards unsaved edits: fresh stored settings go into the model, the model updates, and
        /// the pending flag is cleared.
        /// </summary>
        public void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Stored values are loaded again through GetAllSettings rather than taken from the
                // dictionary held in this plugin.
                m_browserSystemSettingsModel.SetSettingsDictionary(CDtBrowserSystemSettingsManager.GetAllSettings());
                // Runs after the new dictionary is set, so the update works on the reloaded
                // values.
                m_browserSystemSettingsModel.Update();
                // Cleared last, after the reload, so a failure in the steps above leaves the flag
                // as it was.
                m_browserSystemSettingsModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");
                CDtBrowserMessageBoxHelper.ShowMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes even when NeedSave is false, unlike SaveSystemSetting. This returns the
        /// SetSettings result and clears NeedSave only when that result is true.
        /// </summary>
        public bool ForceSaveSystemSetting(Window i_ownerWindow)
        {
            // Stays false unless SetSettings reports success.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}",i_ownerWindow);
                // No NeedSave check here, so the dictionary is written even when nothing changed.
                ret = CDtBrowserSystemSettingsManager.SetSettings(m_settingsDictionary);
                if (ret)
                {
                    m_browserSystemSettingsModel.NeedSave = false;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode);
                // Unlike the shorter saves, the message box is given the caller's window as owner.
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                // After an exception this method reports false, while SaveSystemSetting can report
                // true.
                ret = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Runs the exporter on the given folder and returns true only for a Success result.
        /// </summary>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);
                
                // Export is static; its result type decides which branch runs below.
                CDtResultData result = CDtBrowserSystemSettingsExporter.Export(i_workFolderPath);
                if (result.Result == DtResultType.Success)
                {
                    ret = true;
                }
                else if (result.Result == DtResultType.Failure)
                {
                    // A Failure result carries its own message data, which is shown as is instead
                    // of the generic error message.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, result.ErrorMessageData);
                    ret = false;
                }
                else
                {
                    // Any result other than Success or Failure becomes an exception, so it reaches
                    // the catch below and is shown with that catch's error code.
                    throw new InvalidOperationException("CDtBrowserSystemSettingsExporter.Export result is illegal.");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                ret = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Same result handling as ExportSystemSetting, but it runs the importer and uses a
        /// different error code when an exception occurs.
        /// </summary>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);
                
                // Unlike Export, Backup and Rollback, Import is called on a new importer instance.
                CDtBrowserSystemSettingsImporter importer = new CDtBrowserSystemSettingsImporter();
                CDtResultData result = importer.Import(i_workFolderPath);
                if (result.Result == DtResultType.Success)
                {
                    ret = true;
                }
                else if (result.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, result.ErrorMessageData);
                    ret = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtBrowserSystemSettingsImporter.Import result is illegal.");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                ret = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Backs the settings up into the given folder using the same three-way result handling as
        /// the methods above.
        /// </summary>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // Backup is a static method of the importer class.
                CDtResultData result = CDtBrowserSystemSettingsImporter.Backup(i_backUpFolderPath);
                if (result.Result == DtResultType.Success)
                {
                    ret = true;
                }
                else if (result.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, result.ErrorMessageData);
                    ret = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtBrowserSystemSettingsImporter.Backup result is illegal.");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("071");
                CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                ret = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Restores settings from the backup folder; a Failure result shows its own message and
        /// returns false.
        /// </summary>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // Rollback is a static method of the importer class and reads the same folder path
                // given to BackUpSystemSetting.
                CDtResultData result = CDtBrowserSystemSettingsImporter.Rollback(i_backUpFolderPath);
                if (result.Result == DtResultType.Success)
                {
                    ret = true;
                }
                else if (result.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, result.ErrorMessageData);
                    ret = false;
                }
                else
                {
                    // Any result other than Success or Failure is sent to the catch below, which
                    // reports false.
                    throw new InvalidOperationException("CDtBrowserSystemSettingsImporter.Rollback result is illegal.");
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                CDtMessageData msgData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                ret = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }
    }

}
