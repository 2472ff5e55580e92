/*
 * Exposes one group of system settings to a settings host as a tree of setting units, with save,
 * cancel, export, import, backup and rollback actions. The constructor reads every setting and an
 * app-setting list from CDtDocumentMonitorSystemSettingsManager and wraps them in one model, which
 * every unit later built by GetRootSettingUnit shares. The save paths write m_settingsDictionary
 * back through the manager and clear the model's NeedSave flag. Cancel re-reads the settings into
 * the model. The file-based actions hand off to the exporter or importer and turn their three-way
 * results into a Boolean, showing a message box on failure. GetRootSettingUnit must run before
 * FirstFocusUnit has a value and before Cancel can reach any unit.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// The custom export attribute together with IPartImportsSatisfiedNotification makes this a MEF
    /// part. MEF calls OnImportsSatisfied once the part's imports are composed.
    /// </summary>
    [CDtDocMonSystemSettingPluginExport]
    internal class CDtDocumentmonitorSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Stays null until GetRootSettingUnit builds the tree. Because the setter is public, any
        /// non-null value assigned from outside stops GetRootSettingUnit from building its own
        /// tree.
        /// </summary>
        CDtSettingUnitBase m_RootUnit;
        public CDtSettingUnitBase RootUnit
        {
            get { return m_RootUnit; }
            set { m_RootUnit = value; }
        }

        /// <summary>
        /// Set to the first child of the tree during the build. A caller that asks before the build
        /// gets null.
        /// </summary>
        CDtSettingUnitBase m_FirstFocusUnit = null;
        public CDtSettingUnitBase FirstFocusUnit
        {
            get { return m_FirstFocusUnit; }
            set { m_FirstFocusUnit = value; }
        }

        /// <summary>
        /// The settings read in the constructor, keyed by settings kind. ForceSaveSystemSetting and
        /// SaveSystemSetting pass this same reference to SetSettings.
        /// </summary>
        private IDictionary<DtDocMonSettingsKind, Object> m_settingsDictionary;
        private CDtDocumentMonitorSystemSettingsModel m_docMonSystemSettingsModel;
        /// <summary>
        /// Read once in the constructor and used only to build the model.
        /// </summary>
        private Collection<int> m_appSettingList;
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        public CDtDocumentmonitorSystemSettingsPlugin()
        {
            //  Get all settings.
            CDtDocumentMonitorSystemSettingsManager.IsGetAllSettingsByCancel = false;
            // The cancel flag is cleared just before this read, so it counts as an ordinary load.
            // Cancel sets the flag to true before its own read.
            m_settingsDictionary = CDtDocumentMonitorSystemSettingsManager.GetAllSettings();
            m_appSettingList = CDtDocumentMonitorSystemSettingsManager.GetAppSetting();

            // Every unit built in GetRootSettingUnit gets this one model instance, so all of them
            // share its state and its NeedSave flag.
            m_docMonSystemSettingsModel = new CDtDocumentMonitorSystemSettingsModel(m_settingsDictionary, m_appSettingList);
        }
        #endregion
        /// <summary>
        /// Nothing happens after composition, because all loading is already done in the
        /// constructor.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }
        /// <summary>
        /// get system root setting,including the catagory.
        /// </summary>
        /// <returns></returns>
        public CDtSettingUnitBase GetRootSettingUnit()
        {
            // Any exception while building is logged and swallowed. The method then returns
            // whatever RootUnit holds at that point, which may be null or a partly filled tree.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                 
                // The tree is built only once. Later calls return the same root and leave
                // FirstFocusUnit as it is.
                if(null == RootUnit)
                {
                    // Headers come from the application's resource dictionary. The "as string"
                    // cast yields a null header when a key holds something other than a string.
                    ResourceDictionary resource = Application.Current.Resources;
                    // The root is itself a general unit over the model. A separate general unit is
                    // then added as the first child.
                    RootUnit = new CDtDocumentMonitorGeneralUnit(m_docMonSystemSettingsModel);
                    RootUnit.SubCategory = new ObservableCollection<CDtSettingUnitBase>();
                    RootUnit.Header = resource["GL_SSD_0005_0001"] as string;

                    CDtDocumentMonitorGeneralUnit docMonGenaral = new CDtDocumentMonitorGeneralUnit(m_docMonSystemSettingsModel);
                    docMonGenaral.Header = resource["GL_SSD_0005_0002"] as string;

                    CDtDocumentMonitorFolderUnit docMonFolder = new CDtDocumentMonitorFolderUnit(m_docMonSystemSettingsModel);
                    docMonFolder.Header = resource["GL_SSD_0005_0003"] as string;

                    CDtDocumentMonitorMyTrayUnit docMonMyTray = new CDtDocumentMonitorMyTrayUnit(m_docMonSystemSettingsModel);
                    docMonMyTray.Header = resource["GL_SSD_0005_0004"] as string;

                    CDtDocumentMonitorAutoExecutionUnit docMonAutoExecution = new CDtDocumentMonitorAutoExecutionUnit(m_docMonSystemSettingsModel);
                    docMonAutoExecution.Header = resource["GL_SSD_0005_0050"] as string;
                        
                    // The order of these adds sets the order of SubCategory, which is also the
                    // order stopPlaySound walks.
                    RootUnit.SubCategory.Add(docMonGenaral);
                    RootUnit.SubCategory.Add(docMonFolder);
                    RootUnit.SubCategory.Add(docMonMyTray);
                    RootUnit.SubCategory.Add(docMonAutoExecution);

                    // Focus starts on the general child rather than on the root.
                    FirstFocusUnit = docMonGenaral;
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            return RootUnit;
        }


        /// <summary>
        /// Gets the first focus unit.
        /// </summary>
        /// <returns></returns>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            // Returns null until GetRootSettingUnit has built the tree.
            return FirstFocusUnit;
        }

        /// <summary>
        /// save system setting.
        /// </summary>
        public bool SaveSystemSetting()
        {
            bool needWrite = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                
                // The write happens only when the model reports unsaved changes. When NeedSave is
                // false, nothing is written and false is returned.
                needWrite = m_docMonSystemSettingsModel.NeedSave;
                if (needWrite)
                {
                    // The result of SetSettings is checked here, as in
                    // ForceSaveSystemSetting.
                    if (!CDtDocumentMonitorSystemSettingsManager.SetSettings(m_settingsDictionary))
                    {
                        // A false result from SetSettings is turned into an exception so that it
                        // takes the same log-and-message path as any other failure.
                        throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsManager.SetSettings failed.");
                    }
                    // NeedSave is cleared only after a successful write, so a failed save leaves
                    // it set and a later call tries the write again.
                    m_docMonSystemSettingsModel.NeedSave = false;
                }
                
            }
            catch (Exception err)
            {
                // Any failure is logged and reported with the "MG_SSD_0012" message, using the
                // error code stored under "001".
                CDtDefines.Logger.LogErrorException(err);
                string errcodestr = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0012", errcodestr);
            }
            finally
            {
                // The log records the NeedSave value that was read, which is also the value
                // returned.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "needWrite={0}", needWrite);
            }

            return needWrite;
        }

          /// <summary>
        /// cancel system setting.
        /// </summary>
        public void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // Re get settings.
                CDtDocumentMonitorSystemSettingsManager.IsGetAllSettingsByCancel = true;
                // The cancel flag stays set after this reload. Only the constructor clears it.
                m_docMonSystemSettingsModel.SetSettingsDictionary(CDtDocumentMonitorSystemSettingsManager.GetAllSettings());
                // NeedSave is cleared after Update, so the model ends up marked unchanged whatever
                // Update did to the flag.
                m_docMonSystemSettingsModel.Update();
                m_docMonSystemSettingsModel.NeedSave = false;
                // This runs last, once the model already holds the reloaded values. It touches
                // units only if the tree was built.
                stopPlaySound();
            }
            catch (Exception err)
            {
                // A failure during the reload is reported with the error code stored under "011",
                // as opposed to "001" for saving.
                CDtDefines.Logger.LogErrorException(err);
                string errcodestr = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0012", errcodestr);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Saves system setting forcibly.
        /// </summary>
        /// <param name="i_ownerWindow">An owner window.</param>
        /// <returns>True if this succeeded, false if it failed.</returns>
        public Boolean ForceSaveSystemSetting(Window i_ownerWindow)
        {
            // Stays false unless SetSettings returns true, or is reset to false in the catch.
            Boolean retStatus = false;

            try
            {
                // From here on, the method name comes from CIwLogger.GetMethodName with a literal,
                // not from reflection as in the methods above.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ForceSaveSystemSetting"), "Argument1 = {0}", i_ownerWindow);

                // Save system setting forcibly.
                retStatus = CDtDocumentMonitorSystemSettingsManager.SetSettings(m_settingsDictionary);

                // Unlike SaveSystemSetting, this writes whether or not NeedSave is set. A false
                // result from SetSettings is returned quietly, and only an exception leads to a
                // message box.
                if (retStatus)
                {
                    m_docMonSystemSettingsModel.NeedSave = false;
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);

                // The error box is shown over the caller's window, using the code stored under
                // "021".
                string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
                CDtMessageData errMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errMessageData);
                retStatus = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ForceSaveSystemSetting"), "Return = {0}", retStatus);
            }

            return retStatus;
        }

        /// <summary>
        /// Exports system setting.
        /// </summary>
        /// <param name="i_workFolderPath">A work folder path.</param>
        /// <param name="i_ownerWindow">An owner window.</param>
        /// <returns>True if this succeeded, false if it failed.</returns>
        public Boolean ExportSystemSetting(String i_workFolderPath, Window i_ownerWindow)
        {
            Boolean retStatus = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ExportSystemSetting"),
                    "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);

                // Export system setting.
                CDtResultData resultData = CDtDocumentMonitorSystemSettingsExporter.Export(i_workFolderPath);
                // Success maps to true. Failure shows the exporter's own message and returns
                // false. Any other result value throws, and the catch then shows the generic
                // message with the code stored under "031".
                if (resultData.Result == DtResultType.Success)
                {
                    retStatus = true;
                }
                else if (resultData.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, resultData.ErrorMessageData);
                    retStatus = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsExporter.Export result is illegal.");
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);

                string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("031");
                CDtMessageData errMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errMessageData);
                retStatus = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ExportSystemSetting"), "Return = {0}", retStatus);
            }

            return retStatus;
        }
        
        /// <summary>
        /// Imports system setting.
        /// </summary>
        /// <param name="i_workFolderPath">A work folder path.</param>
        /// <param name="i_ownerWindow">An owner window.</param>
        /// <returns>True if this succeeded, false if it failed.</returns>
        public Boolean ImportSystemSetting(String i_workFolderPath, Window i_ownerWindow)
        {
            Boolean retStatus = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ImportSystemSetting"),
                    "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);

                // Import system setting.
                CDtDocumentMonitorSystemSettingsImporter importer = new CDtDocumentMonitorSystemSettingsImporter();
                // A new importer instance is made for each call, while backup and rollback below
                // use static members of the same class.
                CDtResultData resultData = importer.Import(i_workFolderPath);
                // The same three-way mapping as for export applies. Any unexpected result ends up
                // in the catch with the code stored under "041".
                if (resultData.Result == DtResultType.Success)
                {
                    retStatus = true;
                }
                else if (resultData.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, resultData.ErrorMessageData);
                    retStatus = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsImporter.Import result is illegal.");
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);

                string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                CDtMessageData errMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errMessageData);
                retStatus = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ImportSystemSetting"), "Return = {0}", retStatus);
            }

            return retStatus;
        }
        
        /// <summary>
        /// Follows the export and import pattern: Success gives true, Failure shows the backup's
        /// own message, and any other result or exception shows the generic message with the code
        /// stored under "051".
        /// </summary>
        public Boolean BackUpSystemSetting(String i_backUpFolderPath, Window i_ownerWindow)
        {
            Boolean retStatus = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("BackUpSystemSetting"),
                    "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // Back up system setting.
                CDtResultData resultData = CDtDocumentMonitorSystemSettingsImporter.Backup(i_backUpFolderPath);
                // Only Success and Failure are expected here. Any other value throws on purpose so
                // that it reaches the catch below.
                if (resultData.Result == DtResultType.Success)
                {
                    retStatus = true;
                }
                else if (resultData.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, resultData.ErrorMessageData);
                    retStatus = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsImporter.Backup result is illegal.");
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);

                string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                CDtMessageData errMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errMessageData);
                retStatus = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("BackUpSystemSetting"), "Return = {0}", retStatus);
            }

            return retStatus;
        }
        
        /// <summary>
        /// Restores settings from the given backup folder with the same result mapping. Unexpected
        /// results and exceptions use the code stored under "061".
        /// </summary>
        public Boolean RollBackSystemSetting(String i_backUpFolderPath, Window i_ownerWindow)
        {
            Boolean retStatus = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RollBackSystemSetting"),
                    "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // Roll back system setting.
                CDtResultData resultData = CDtDocumentMonitorSystemSettingsImporter.Rollback(i_backUpFolderPath);
                // Whatever the result, this method does not reload m_settingsDictionary or the
                // model.
                if (resultData.Result == DtResultType.Success)
                {
                    retStatus = true;
                }
                else if (resultData.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, resultData.ErrorMessageData);
                    retStatus = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsImporter.Rollback result is illegal.");
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);

                string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                CDtMessageData errMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", errCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, errMessageData);
                retStatus = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RollBackSystemSetting"), "Return = {0}", retStatus);
            }

            return retStatus;
        }

        /// <summary>
        /// Calls Cancel only on the folder and my-tray children, leaving the general and
        /// auto-execution units untouched. It does nothing if the tree has not been built.
        /// </summary>
        private void stopPlaySound()
        {
            if (null != RootUnit)
            {
                // It walks the root's SubCategory, so it finds only the children that
                // GetRootSettingUnit added there.
                foreach (CDtSettingUnitBase unit in this.RootUnit.SubCategory)
                {
                    if (unit is CDtDocumentMonitorFolderUnit || unit is CDtDocumentMonitorMyTrayUnit)
                    {
                        unit.Cancel();
                    }
                }
            }
        }
    }
}
