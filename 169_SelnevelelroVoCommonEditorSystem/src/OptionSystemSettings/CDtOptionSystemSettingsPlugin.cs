/*
 * Presents the option settings as a system-settings plugin over two stores: a binder store and an
 * editor-common store. Both are held by static managers and fed from one shared
 * CDtOptionSystemSettingsModel. The constructor opens both stores before it builds the model.
 * GetRootSettingUnit builds a one-node settings tree on its first call and reloads both stores on
 * every call. Saving, cancelling, export, import, backup and rollback then run against those
 * stores: export and import handle both, while backup and rollback cover only the binder
 * UserConfig.xml in local app data. Failures are caught and logged, and most are also shown in a
 * message box, so callers see a false result or the current root instead of an exception.
 */
using System;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using System.Reflection;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Model;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using System.ComponentModel.Composition;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Unit;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// Concret class of Option General Plugin.
    /// </summary>
    [CDtEdOpSystemSettingPluginExport]
    class CDtOptionSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        #region Var

        /// <summary>
        /// Null until GetRootSettingUnit first runs; that method builds the tree only while this is
        /// null, so later calls get the same instance back unless the setter replaces it.
        /// </summary>
        private CDtSettingUnitBase m_RootUnit;
        /// <summary>
        /// Set to the same object as the root when the tree is first built, so the first-focus and
        /// root units are one node unless a setter changes either.
        /// </summary>
        private CDtSettingUnitBase m_FirstFocusUnit;
        /// <summary>
        /// Shared model created once in the constructor. Its SettingsDictionary and
        /// EditorCommonSettingsDictionary are what both save methods write, and its NeedSave flag
        /// decides whether SaveSystemSetting writes anything.
        /// </summary>
        private CDtOptionSystemSettingsModel m_optionSystemSettingsModel;
        #endregion

        #region IDtSystemSettingsPlugin

        #region RootUnit
        /// <summary>
        /// Root
        /// </summary>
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
        #endregion

        #region FirstFocusUnit
        /// <summary>
        /// First Focus Unit/Category
        /// </summary>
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
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// The binder store opens first. If the editor-common store has no save destination yet, a
        /// default settings file is created before that store is opened.
        /// </summary>
        public CDtOptionSystemSettingsPlugin()
        {
            //read ini file on memory.
            CDtBinderSystemSettingsManager.Open();

            if (!CDtEditorCommonSystemSettingManager.ExistsSaveDestinationSettings())
            {
                CDtEditorCommonSystemSettingManager.CreateDefaultSettingsFile();
            }
            //read ini file on memory.
            CDtEditorCommonSystemSettingManager.Open();

            // Created last, after both stores are open. The constructor has no exception handling,
            // so a failure in any step escapes to whoever creates the plugin.
            m_optionSystemSettingsModel = new CDtOptionSystemSettingsModel();
        }
        #endregion

        #region OnImportsSatisfied
        /// <summary>
        /// Runs when composition has filled this part's imports; here it only writes the start and
        /// end log entries.
        /// </summary>
        public void OnImportsSatisfied()
        {
            const String I_FUNCTION_NAME = "OnImportsSatisfied";

            try
            {
                // The logged name joins the runtime type name and the current method name, for
                // example "CDtOptionSystemSettingsPlugin.OnImportsSatisfied".
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);
            }
        }
        #endregion

        #region RootUnit

        #region GetRootSettingUnit
        /// <summary>
        /// GetRootSettingUnit
        /// </summary>
        /// <returns>CDtSettingUnitBase</returns>
        public CDtSettingUnitBase GetRootSettingUnit()
        {

            const String I_FUNCTION_NAME = "GetRootSettingUnit";

            try
            {
                 CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);

                // The tree is built on the first call only. It has a single node, the general unit
                // over the shared model, whose subcategory collection stays empty, so no child
                // categories appear under it.
                if (null == RootUnit)
                {
                    ResourceDictionary r = Application.Current.Resources;
                    // Create Settings Tree.
                    //Create Root
                    RootUnit = new CDtOptionGeneralUnit(m_optionSystemSettingsModel);
                    RootUnit.SubCategory = new System.Collections.ObjectModel.ObservableCollection<CDtSettingUnitBase>();
                    // The header text is looked up in the application's resource dictionary by
                    // key; the as-cast leaves Header null if that entry is not a string.
                    RootUnit.Header = r["GL_SSD_0003_0012"] as String;

                    //The focus to be default is specified.
                    FirstFocusUnit = RootUnit;
                }

                //read ini file on memory.
                CDtBinderSystemSettingsManager.Reload();

                //read ini file on memory.
                CDtEditorCommonSystemSettingManager.Reload();

                // Reached only after both stores have been reloaded from their files. This reload
                // happens on every call, not just the one that builds the tree.
                return RootUnit;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The error is shown in a message box with the fixed argument ESP000000, and
                // execution falls through to the final return. That return gives back RootUnit as
                // it stands, which is still null if the failure came before it was assigned.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", new object[] { "ESP000000" });
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);
            }

            return RootUnit;

        }
        #endregion

        #endregion

        #region FirstFocusUnit

        #region GetFirstFocusSettingUnit
        /// <summary>
        /// GetFirstFocusSettingUnit
        /// </summary>
        /// <returns>CDtSettingUnitBase</returns>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            const String I_FUNCTION_NAME = "GetFirstFocusSettingUnit";

            try
            {
                 CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", (FirstFocusUnit));
            }
            // Builds nothing itself. It returns whatever FirstFocusUnit holds, which stays null
            // until GetRootSettingUnit has built the tree or the setter has been used.
            return FirstFocusUnit;
        }
        #endregion


        #endregion

        #region SaveSystemSetting
        public bool SaveSystemSetting()
        {
            // The result means "something was written": false when nothing was pending and also
            // false after a failure, so a caller cannot tell those two cases apart.
            bool retFlg = false;
            // Stays empty unless a save throws. In that case it holds the path of the store that
            // failed, and the outer handler puts that path in the error message.
            string folderPath = "";

            const String I_FUNCTION_NAME = "SaveSystemSetting";

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);

                // The pending flag decides everything: when the model has no unsaved changes,
                // neither store is touched and false is returned.
                retFlg = m_optionSystemSettingsModel.NeedSave;

                if (retFlg)
                {
                    //Binder
                    try
                    {
                        //save ini file.
                        CDtBinderSystemSettingsManager.Save(m_optionSystemSettingsModel.SettingsDictionary);
                    }
                    catch (Exception)
                    {
                        // Joins the binder app-data folder and UserConfig.xml with a backslash.
                        // The rethrow hands the exception to the outer handler, which reports this
                        // path. Because the binder store saves first, a failure here means the
                        // editor-common store is never written.
                        folderPath = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral) + "\\" + "UserConfig.xml";
                        throw;
                    }

                    //IntegrateEditor
                    try
                    {
                        //save ini file.
                        CDtEditorCommonSystemSettingManager.Save(m_optionSystemSettingsModel.EditorCommonSettingsDictionary);
                    }
                    catch (Exception)
                    {
                        // Records the editor-common manager's own setting path before rethrowing.
                        // By this point the binder store has already been written.
                        folderPath = CDtEditorCommonSystemSettingManager.SettingPath;
                        throw;
                    }

                    // Cleared only after both saves have succeeded. If either save throws, the
                    // flag stays set, so the next SaveSystemSetting tries both stores again.
                    m_optionSystemSettingsModel.NeedSave = false;
                }

                return retFlg;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The message arguments are the fixed code ESP000000 and the path recorded by
                // whichever inner save failed.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", new object[] { "ESP000000", folderPath });
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retFlg);
            }
            return retFlg;
        }
        #endregion

        #region Cancel
        public void Cancel()
        {
            const String I_FUNCTION_NAME = "Cancel";

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);

                //Restoring the data of dic is read again from the file.
                CDtBinderSystemSettingsManager.Reset();

                // Only the binder store is reset from its file; the editor-common store is not
                // reloaded here. The model's Update is called after that reset.
                m_optionSystemSettingsModel.Update();

                // Clearing the flag means a SaveSystemSetting that follows a cancel writes nothing
                // until the model marks new changes.
                m_optionSystemSettingsModel.NeedSave = false;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", new object[] { "ESP000000" });
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, String.Empty);
            }
        }
        #endregion

        #region ForceSaveSystemSetting
        /// <summary>
        /// ForceSaveSystemSetting
        /// </summary>

        /// <returns>
        /// ForceSaveSystemSetting
        /// </returns>
        public Boolean ForceSaveSystemSetting(Window i_ownerWindow)
        {
            const String I_FUNCTION_NAME = "ForceSaveSystemSetting";
            // Starts true and turns false only in the exception handler. Unlike SaveSystemSetting,
            // this method ignores NeedSave and always writes both stores.
            Boolean retFlg = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Argument1 = {0}",
                                                    i_ownerWindow);

                //save ini file.
                CDtBinderSystemSettingsManager.Save(m_optionSystemSettingsModel.SettingsDictionary);
                // Runs only if the binder save did not throw. The pending flag is cleared only
                // when both writes finish.
                CDtEditorCommonSystemSettingManager.Save(m_optionSystemSettingsModel.EditorCommonSettingsDictionary);
                m_optionSystemSettingsModel.NeedSave = false;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The message arguments are the fixed code ESP000000 and the file name
                // UserConfig.xml, passed with the owner window and the SettingFileAccessError
                // code.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.SettingFileAccessError, new object[] { "ESP000000", "UserConfig.xml" });
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Return = {0}", retFlg);
            }
            return retFlg;
        }
        #endregion

        #region ExportSystemSetting
        /// <summary>
        /// ExportSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : export is executed normally
        /// false: export is interrupted by an error, etc.
        /// </returns>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            const String I_FUNCTION_NAME = "ExportSystemSetting";
            bool retFlg = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Argument1 = {0} : Argument2 = {1}",
                                                    i_workFolderPath, i_ownerWindow);

                // Export Binder System  Seting 
                bool binderResult = exportBinderSystemSetting(i_workFolderPath, i_ownerWindow);

                // Export IntegrateEditor System Seting 
                bool integrateEditorResult = exportIntegrateEditorSystemSetting(i_workFolderPath, i_ownerWindow);

                // Both helpers have already run by this point, so a binder failure does not skip
                // the editor-common export. The result is true only when both returned true, and
                // each helper has already shown its own error message.
                retFlg = (binderResult & integrateEditorResult);

            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Only exceptions reach this handler, for example a failed directory creation. The
                // shown code is always built for the binder plugin type with UnknownError.
                string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Export, DtImportExportResultCode.UnknownError);
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.UnknownError, new object[] { errorCode });
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Return = {0}", retFlg);
            }
            return retFlg;

        }
        #endregion

        #region Binder System Setting
        /// <summary>
        /// exportBinderSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : export is executed normally
        /// false: export is interrupted by an error, etc.
        /// </returns>
        private static bool exportBinderSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool retFlg = false;
            // For a work folder "C:\work", the export target becomes
            // "C:\work\BinderEditor\UserConfig.xml". Directory.CreateDirectory also creates any
            // missing parent folders.
            string exportFolderPath = Path.Combine(i_workFolderPath, "BinderEditor");
            if (!Directory.Exists(exportFolderPath))
            {
                Directory.CreateDirectory(exportFolderPath);
            }
            string exportFilePath = Path.Combine(exportFolderPath, "UserConfig.xml");
            // Failures reported through the result code are handled in this method. Anything the
            // manager throws propagates to ExportSystemSetting's handler instead.
            DtImportExportResultCode resultCode = CDtBinderSystemSettingsManager.ExportSystemSetting(exportFilePath);
            if (DtImportExportResultCode.Success == resultCode)
            {
                retFlg = true;
            }
            else
            {
                string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Export, resultCode);

                // Only a file-access error adds the file name to the message arguments; every
                // other code passes just the error code.
                if (DtImportExportResultCode.SettingFileAccessError == resultCode)
                {
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode, "UserConfig.xml" });
                }
                else
                {
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode });
                }

                // The result code itself is not returned, only false, so the caller learns that
                // the step failed but not why.
                retFlg = false;
            }

            return retFlg;
        }
        #endregion

        #region IntegrateEditor System Setting
        /// <summary>
        /// exportIntegrateEditorSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : export is executed normally
        /// false: export is interrupted by an error, etc.
        /// </returns>
        private static bool exportIntegrateEditorSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool retFlg = false;

            // Mirrors the binder export but writes "IntegrateEditor\EditorSettings.xml" under the
            // same work folder, creating the subfolder if needed.
            string exportFolderPath = Path.Combine(i_workFolderPath, "IntegrateEditor");
            if (!Directory.Exists(exportFolderPath))
            {
                Directory.CreateDirectory(exportFolderPath);
            }
            string exportFilePath = Path.Combine(exportFolderPath, "EditorSettings.xml");

            DtImportExportResultCode resultCode = CDtEditorCommonSystemSettingManager.ExportSystemSetting(exportFilePath);

            if (DtImportExportResultCode.Success == resultCode)
            {
                retFlg = true;
            }
            else
            {
                // The error code is built with DtPluginType.Binder, the same plugin type the
                // binder step uses.
                string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Export, resultCode);

                if (DtImportExportResultCode.SettingFileAccessError == resultCode)
                {

                    // For a file-access error, the message names EditorSettings.xml instead of
                    // UserConfig.xml.
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode, "EditorSettings.xml" });
                }
                else
                {
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode });
                }

                retFlg = false;
            }

            return retFlg;
        }
        #endregion


        #region ImportSystemSetting
        /// <summary>
        /// ImportSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : import is executed normally
        /// false: import is interrupted by an error, etc.
        /// </returns>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            const String I_FUNCTION_NAME = "ImportSystemSetting";
            bool retFlg = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Argument1 = {0} : Argument2 = {1}",
                                                    i_workFolderPath, i_ownerWindow);

                // Import  Binder System Seting 
                bool binderResult = importBinderSystemSetting(i_workFolderPath, i_ownerWindow);

                // Import  IntegrateEditor System Seting 
                bool integrateEditorResult = importIntegrateSystemSetting(i_workFolderPath, i_ownerWindow);

                // As in export, both imports run before their results are combined, so a binder
                // failure does not stop the editor-common import.
                retFlg = (binderResult & integrateEditorResult);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Reached only when one of the helpers throws. The code is built for the binder
                // plugin type with Import and UnknownError.
                string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Import, DtImportExportResultCode.UnknownError);
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.UnknownError, new object[] { errorCode });
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Return = {0}", retFlg);
            }
            return retFlg;
        }

        #region Binder System Setting
        /// <summary>
        /// importBinderSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : import is executed normally
        /// false: import is interrupted by an error, etc.
        /// </returns>
        private static bool importBinderSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool retFlg = false;
            // For a work folder "C:\work", this reads "C:\work\BinderEditor\UserConfig.xml". The
            // path is named for export but is the import source.
            string exportFilePath = Path.Combine(i_workFolderPath, "BinderEditor", "UserConfig.xml");
            // A missing file is not an error: the manager is not called, the binder store is left
            // as it was, and the step returns true.
            if (File.Exists(exportFilePath))
            {
                DtImportExportResultCode resultCode = CDtBinderSystemSettingsManager.ImportSystemSetting(exportFilePath);
                if (DtImportExportResultCode.Success == resultCode)
                {
                    retFlg = true;
                }
                else
                {
                    string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Import, resultCode);

                    if (DtImportExportResultCode.SettingFileAccessError == resultCode)
                    {
                        // The file-access case adds UserConfig.xml to the message arguments,
                        // matching the export side.
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode, "UserConfig.xml" });
                    }
                    else
                    {
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode });
                    }

                    retFlg = false;
                }
            }
            else
            {
                // Treating an absent file as success lets an export that lacks the binder part
                // still import cleanly.
                retFlg = true;
            }

            return retFlg;
        }
        #endregion

        #region IntegrateEditor System Setting
        /// <summary>
        /// importIntegrateSystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">work folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : import is executed normally
        /// false: import is interrupted by an error, etc.
        /// </returns>
        private static bool importIntegrateSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool retFlg = false;
            // Reads "IntegrateEditor\EditorSettings.xml" under the work folder; the same
            // absent-file rule applies as for the binder import.
            string importFilePath = Path.Combine(i_workFolderPath, "IntegrateEditor", "EditorSettings.xml");
            if (File.Exists(importFilePath))
            {
                DtImportExportResultCode resultCode = CDtEditorCommonSystemSettingManager.ImportSystemSetting(importFilePath);
                if (DtImportExportResultCode.Success == resultCode)
                {
                    retFlg = true;
                }
                else
                {
                    // The error code again uses DtPluginType.Binder, so both import steps report
                    // under the same plugin type.
                    string errorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Binder, DtImportExportProcType.Import, resultCode);

                    if (DtImportExportResultCode.SettingFileAccessError == resultCode)
                    {
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode, "EditorSettings.xml" });
                    }
                    else
                    {
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, resultCode, new object[] { errorCode });
                    }

                    retFlg = false;
                }
            }
            else
            {
                // No file means nothing to import for the editor-common store, and the step counts
                // as success.
                retFlg = true;
            }

            return retFlg;
        }
        #endregion
        #endregion

        #region BackUpSystemSetting
        /// <summary>
        /// BackUpSystemSetting
        /// </summary>
        /// <param name="i_backUpFolderPath">backup folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : backup is executed normally
        /// false: backup is interrupted by an error, etc.
        /// </returns>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            const String I_FUNCTION_NAME = "BackUpSystemSetting";

            // Starts true, so a run where no source file exists, and nothing is copied, still
            // reports success.
            bool retFlg = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // Only the binder settings are backed up; the editor-common file is not copied
                // here.
                string backUpFolderPath = Path.Combine(i_backUpFolderPath, "BinderEditor");

                if (!Directory.Exists(backUpFolderPath))
                {
                    Directory.CreateDirectory(backUpFolderPath);
                }

                string backUpFilePath = Path.Combine(backUpFolderPath, "UserConfig.xml");

                // An existing backup file is never overwritten, so repeated calls into the same
                // folder keep the first copy taken.
                if (!File.Exists(backUpFilePath))
                {
                    // The source is UserConfig.xml in the binder app-data folder. When that file
                    // does not exist, no backup is made and rollback later treats this as "there
                    // was no file".
                    string fileParh = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral), "UserConfig.xml");
                    if (File.Exists(fileParh))
                    {
                        CIwFile.Copy(fileParh, backUpFilePath);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Failures are only logged: no message box is shown, and the caller sees false.
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Return = {0}", retFlg);
            }
            return retFlg;
        }
        #endregion

        #region RollBackSystemSetting
        /// <summary>
        /// RollBackSystemSetting
        /// </summary>
        /// <param name="i_backUpFolderPath">backup folder path</param>
        /// <param name="i_ownerWindow">Owner window</param>
        /// <returns>
        /// true : rollback is executed normally
        /// false: rollback is interrupted by an error, etc.
        /// </returns>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            const String I_FUNCTION_NAME = "RollBackSystemSetting";

            bool retFlg = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                string fileParh = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral), "UserConfig.xml");

                // Looks for the backup at the same relative place BackUpSystemSetting writes to:
                // "BinderEditor\UserConfig.xml" under the backup folder.
                string backUpFilePath = Path.Combine(i_backUpFolderPath, "BinderEditor", "UserConfig.xml");

                // After rollback, the app-data file matches what was backed up: it is copied back,
                // overwriting any current file, when a backup exists, and removed when none does.
                if (File.Exists(backUpFilePath))
                {
                    CIwFile.Copy(backUpFilePath, fileParh, true);
                }
                else
                {
                    // if not backup file, delete normal file
                    // (maybe create at before import)

                    if (File.Exists(fileParh))
                    {
                        // Deleting is the rollback of "no file existed at backup time"; without
                        // it, a file created by a later import would survive the rollback.
                        CIwFile.Delete(fileParh);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // As in backup, errors are only logged and turn the result false, with no message
                // shown to the user.
                retFlg = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(I_FUNCTION_NAME), "Return = {0}", retFlg);
            }
            return retFlg;
        }
        #endregion
    }
}
