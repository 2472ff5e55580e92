//  ==========================================================================
//
//  File        :CDtAnnotationSystemSettingsPlugin.cs
//  Description :Edit annotation system settings view model class.
//
//  @(s)CDtAnnotationSystemSettingsPlugin.cs   1.0.0.0   2016/03/01
//
//  ==========================================================================
//
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings
{
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Model;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Unit;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
    using Selnevel.elroVo.Common.SystemSettings.Plugin;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Common.Library.IO;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// System setting plugin class
    /// </summary>
    [CDtAnnoSystemSettingPluginExport]
    internal class CDtAnnotationSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        #region Fields
        /// <summary>
        /// Root of the settings unit tree, created lazily by GetRootSettingUnit on its first call
        /// and reused by every later call; it stays null until that first call succeeds.
        /// </summary>
        private CDtSettingUnitBase m_RootUnit;
        /// <summary>
        /// Focus target for the settings screen; GetRootSettingUnit points it at the same object as
        /// RootUnit, so before that call GetFirstFocusSettingUnit returns null and no initial focus
        /// is set.
        /// </summary>
        private CDtSettingUnitBase m_FirstFocusUnit;
        /// <summary>
        /// Latest settings snapshot taken from CDtAnnotationSystemSettingsManager; it is refreshed
        /// in GetRootSettingUnit and Cancel and then handed to the model, so it and the model's
        /// dictionary are kept in step.
        /// </summary>
        private IDictionary<DtAnnotationSettingsKind, object> m_settingsDictionary;
        /// <summary>
        /// Single model instance built in the constructor and shared with the root unit; it carries
        /// the NeedSave flag and the SettingsDictionary that SaveSystemSetting and
        /// ForceSaveSystemSetting write back through the manager.
        /// </summary>
        private CDtAnnotationSystemSettingsModel m_annotationSystemSettingsModel;
        #endregion

        #region Properties
        /// <summary>
        /// System setting's root unit.
        /// </summary>
        public CDtSettingUnitBase RootUnit
        {
            get { return this.m_RootUnit; }
            set { this.m_RootUnit = value; }
        }

        /// <summary>
        /// View first focus item.
        /// </summary>
        public CDtSettingUnitBase FirstFocusUnit
        {
            get
            {
                return this.m_FirstFocusUnit;
            }

            set
            {
                this.m_FirstFocusUnit = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// CDtAnnotationSystemSettingsPlugin class Constructor.
        /// </summary>
        public CDtAnnotationSystemSettingsPlugin()
        {
            // Load settings file
            CDtAnnotationSystemSettingsManager.OpenSettings();
            // OpenSettings must run before GetAllSettings so the manager has loaded data to hand
            // out; the model is then built over that dictionary and kept for the lifetime of the
            // plugin.
            m_settingsDictionary = CDtAnnotationSystemSettingsManager.GetAllSettings();
            m_annotationSystemSettingsModel = new CDtAnnotationSystemSettingsModel(m_settingsDictionary);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Dump class variables.
        /// </summary>
        /// <returns>
        /// Dump data string.
        /// </returns>
        public override string ToString()
        {
            // Null RootUnit or FirstFocusUnit values are formatted by string.Format as empty text,
            // so this works before GetRootSettingUnit has ever run.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture
                , "base:{0}, RootUnit: {1}, FirstFocusUnit: {2}"
                , base.ToString()
                , this.RootUnit
                , this.FirstFocusUnit);
        }

        /// <summary>
        /// MEF初期化完了時のコールバック
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Only writes the start and end log entries; no setup happens here, and the finally
            // block makes sure the end entry is written even if the start entry throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// Get root setting unit.
        /// </summary>
        /// <returns>Root setting unit.</returns>
        public CDtSettingUnitBase GetRootSettingUnit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
                // The unit tree is built only once; later calls skip straight to the settings
                // reload below and return the existing root.
                if (null == this.RootUnit)
                {
                    // The header text is looked up by resource key in the application's resources;
                    // the 'as string' cast leaves Header null if the key is missing or does not
                    // hold a string.
                    ResourceDictionary resource = Application.Current.Resources;

                    // The root unit receives the shared model instance, so later
                    // SetSettingsDictionary calls on the model are visible to it without
                    // rebuilding the unit.
                    this.RootUnit = new CDtAnnotationGeneralUnit(m_annotationSystemSettingsModel);
                    // The root unit gets an empty sub-category collection, so the tree shown has
                    // this single general unit and no children.
                    this.RootUnit.SubCategory = new System.Collections.ObjectModel.ObservableCollection<CDtSettingUnitBase>();
                    this.RootUnit.Header = resource["GL_SSD_0004_0001"] as string;
                    // The first focus goes to the root unit itself, which is what
                    // GetFirstFocusSettingUnit later returns.
                    this.FirstFocusUnit = this.RootUnit;
                }
                // Runs on every call, including the first, so the dictionary read in the
                // constructor is replaced; ReloadSettings must come before GetAllSettings so the
                // model receives the freshly reloaded values rather than the previous snapshot.
                CDtAnnotationSystemSettingsManager.ReloadSettings();
                m_settingsDictionary = CDtAnnotationSystemSettingsManager.GetAllSettings();
                m_annotationSystemSettingsModel.SetSettingsDictionary(m_settingsDictionary);
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and a message box is shown, and the method
                // still returns RootUnit: null if construction failed, or the existing unit if
                // only the reload failed.
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "ESP000000");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            return this.RootUnit;
        }
        /// <summary>
        /// テーブル画面の起動時のフォーカスセット位置を取得する。
        /// <remarks>null を返すと起動時のフォーカスはセットされない</remarks>
        /// </summary>
        /// <returns>First focus setting unit.</returns>

        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
            finally
            {
                // The end log records the returned focus unit, which is null until
                // GetRootSettingUnit has created the root.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", this.FirstFocusUnit);
            }
            return this.FirstFocusUnit;
        }
        /// <summary>
        /// Save setting data.
        /// </summary>
        /// <returns>True:success False:error </returns>
        public bool SaveSystemSetting()
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
                // The return value starts as the model's NeedSave flag, so when there are no
                // pending changes nothing is written and false is returned, the same value
                // reported for an error.
                returnValue = this.m_annotationSystemSettingsModel.NeedSave;
                if (returnValue)
                {
                    CDtAnnotationSystemSettingsManager.SetSettings(this.m_annotationSystemSettingsModel.SettingsDictionary);
                    // The flag is cleared only after SetSettings returns; if SetSettings throws,
                    // NeedSave stays true, so a later save call will try the write again.
                    this.m_annotationSystemSettingsModel.NeedSave = false;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Building the file path for the message can itself throw; this inner catch
                // discards such an exception so the outer handler still finishes and false is
                // returned.
                try
                {
                    using (CDtAnnotationSystemSettingData annotationSystemSettingData = new CDtAnnotationSystemSettingData())
                    {
                        // The message names the user settings file path resolved under
                        // LocalApplicationDataNeutral, the same path that BackUpSystemSetting and
                        // RollBackSystemSetting work on.
                        CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", "ESP000000", annotationSystemSettingData.GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls.LocalApplicationDataNeutral));
                    }
                }
                catch
                {
                }
                returnValue = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Cancel local setting data.
        /// </summary>
        public void Cancel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
                // Unlike GetRootSettingUnit, no ReloadSettings call precedes this; the model is
                // given the manager's current settings, replacing its edited dictionary, and
                // Update is called after the swap so the model reflects the new values before
                // NeedSave is cleared.
                this.m_settingsDictionary = CDtAnnotationSystemSettingsManager.GetAllSettings();
                this.m_annotationSystemSettingsModel.SetSettingsDictionary(this.m_settingsDictionary);
                this.m_annotationSystemSettingsModel.Update();
                this.m_annotationSystemSettingsModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "ESP000000");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 強制保存
        /// </summary>
        /// <param name="i_ownerWindow">表示する場合のウインドウ。Null の場合は動作モードで採用しているウインドウになる</param>
        /// <returns>
        /// 結果
        /// <para>true : Success, false : Fail </para>
        /// </returns>
        public bool ForceSaveSystemSetting(Window i_ownerWindow)
        {
            // Starts true and turns false only in the catch block; unlike SaveSystemSetting, the
            // write below does not depend on NeedSave.
            bool boolRet = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ForceSaveSystemSetting"), "Argument1 = {0}", i_ownerWindow);

                // Writes the model's dictionary whether or not it has pending changes, then clears
                // NeedSave so a later SaveSystemSetting call has nothing left to write.
                CDtAnnotationSystemSettingsManager.SetSettings(this.m_annotationSystemSettingsModel.SettingsDictionary);
                this.m_annotationSystemSettingsModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // On failure the error is shown against the caller's owner window as a settings
                // file access error that names UserSystemSettings.xml.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.SettingFileAccessError, "ESP000000", "UserSystemSettings.xml");
                boolRet = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ForceSaveSystemSetting"), "Return = {0}", boolRet);
            }

            return boolRet;
        }

        /// <summary>
        /// Export SystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">Export folder</param>
        /// <param name="i_ownerWindow">Owner setting window(Null is an error display)</param>
        /// <returns>
        /// Execution result
        /// <para>true:success false:error or cancel</para>
        /// </returns>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            // Returns true only when the manager reports Success; every other result code and
            // every exception returns false after showing a message to the user.
            bool boolRet = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ExportSystemSetting"), "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);

                // フォルダが存在しない場合は、作成する。
                string tempPath = Path.Combine(i_workFolderPath, "Annotation");
                // Directory.CreateDirectory also creates any missing parent folders, so a work
                // folder that does not exist yet is created here too; for a work folder "work" the
                // file is written to "work\Annotation\UserSystemSettings.xml".
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                // 保存パス取得
                string filepath = Path.Combine(tempPath, "UserSystemSettings.xml");

                // 保存処理
                DtImportExportResultCode returnValue = CDtAnnotationSystemSettingsManager.ExportSystemSetting(filepath);
                if (DtImportExportResultCode.Success == returnValue)
                {
                    boolRet = true;
                }
                else
                {
                    // The displayed error code is derived from the plugin type, the export
                    // direction and the manager's result code.
                    string strErrorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Annotation, DtImportExportProcType.Export, returnValue);
                    // Only an access error adds the file name to the message; other result codes
                    // show the error code alone.
                    if (DtImportExportResultCode.SettingFileAccessError == returnValue)
                    {
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, returnValue, strErrorCode, "UserSystemSettings.xml");
                    }
                    else
                    {
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, returnValue, strErrorCode);
                    }

                    boolRet = false;
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception is reported to the user as UnknownError, using the same
                // error-code lookup as a failed result code.
                CDtDefines.LOGGER.LogErrorException(ex);
                string strErrorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Annotation, DtImportExportProcType.Export, DtImportExportResultCode.UnknownError);
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.UnknownError, strErrorCode);
                boolRet = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ExportSystemSetting"), "Return = {0}", boolRet);
            }

            return boolRet;
        }

        /// <summary>
        /// Import SystemSetting
        /// </summary>
        /// <param name="i_workFolderPath">Export folder</param>
        /// <param name="i_ownerWindow">Owner setting window(Null is an error display)</param>
        /// <returns>
        /// Execution result
        /// <para>true:success false:error or cancel</para>
        /// </returns>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool boolRet = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ImportSystemSetting"), "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow);

                // Reads from the same Annotation\UserSystemSettings.xml layout under the work
                // folder that ExportSystemSetting writes.
                string importPath = Path.Combine(i_workFolderPath, "Annotation", "UserSystemSettings.xml");
                // A missing import file is not an error: nothing is imported and true is returned,
                // so a work folder without annotation settings is accepted.
                if (File.Exists(importPath))
                {
                    DtImportExportResultCode returnValue = CDtAnnotationSystemSettingsManager.ImportSystemSetting(importPath);
                    if (DtImportExportResultCode.Success == returnValue)
                    {
                        boolRet = true;
                    }
                    else
                    {
                        // Error display follows the same pattern as export, with the import
                        // direction used to derive the error code.
                        string strErrorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Annotation, DtImportExportProcType.Import, returnValue);
                        if (DtImportExportResultCode.SettingFileAccessError == returnValue)
                        {
                            CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, returnValue, strErrorCode, "UserSystemSettings.xml");
                        }
                        else
                        {
                            CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, returnValue, strErrorCode);
                        }

                        boolRet = false;
                    }
                }
                else
                {
                    boolRet = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                string strErrorCode = CDtShowMessageBox.GetImportExportErrorCode(DtPluginType.Annotation, DtImportExportProcType.Import, DtImportExportResultCode.UnknownError);
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, DtImportExportResultCode.UnknownError, strErrorCode);
                boolRet = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("ImportSystemSetting"), "Return = {0}", boolRet);
            }

            return boolRet;
        }

        /// <summary>
        /// SystemSetting BackUp
        /// </summary>
        /// <param name="i_backUpFolderPath">BackUp folder</param>
        /// <param name="i_ownerWindow">Owner setting window(Null is an error display)</param>
        /// <returns>
        /// BackUp execution results
        /// <para>true:Success false:Error or cancel</para>
        /// </returns>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            // Returns false only when an exception occurs; no message is shown here, and
            // i_ownerWindow is used only in the log entries.
            bool boolRet = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("BackUpSystemSetting"), "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // フォルダが存在しない場合は、新規作成をする。
                string tempFolderPath = Path.Combine(i_backUpFolderPath, "Annotation");
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }

                // バックアップ先ファイル存在チェック
                string backUpPath = Path.Combine(tempFolderPath, "UserSystemSettings.xml");
                // An existing backup file is never overwritten, so repeated calls with the same
                // folder keep the first backup taken.
                if (!File.Exists(backUpPath))
                {
                    string filePath = string.Empty;
                    using (CDtAnnotationSystemSettingData annotationSystemSettingData = new CDtAnnotationSystemSettingData())
                    {
                        // The source is the user settings file under LocalApplicationDataNeutral;
                        // the data object is disposed right after the path is read.
                        filePath = annotationSystemSettingData.GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls.LocalApplicationDataNeutral);
                    }

                    // When no user settings file exists, nothing is copied and the backup folder
                    // is left without the file, which RollBackSystemSetting treats as "no user
                    // file existed".
                    if (File.Exists(filePath))
                    {
                        // バックアップ先ファイルが存在しない場合、ユーザ設定ファイルが存在するのでバックアップする。
                        if (!File.Exists(backUpPath))
                        {
                            CIwFile.Copy(filePath, backUpPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                boolRet = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("BackUpSystemSetting"), "Return = {0}", boolRet);
            }

            return boolRet;
        }

        /// <summary>
        /// SystemSetting RollBack
        /// </summary>
        /// <param name="i_backUpFolderPath">BackUpFile folder</param>
        /// <param name="i_ownerWindow">Owner setting window(Null is an error display)</param>
        /// <returns>
        /// RollBAck execution results
        /// <para>true:Success false:Error or cancel</para>
        /// </returns>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            // Pairs with BackUpSystemSetting: a backup file is copied over the user settings file,
            // and the absence of a backup leads to the user file being deleted, restoring the
            // state recorded at backup time.
            bool boolRet = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("RollBackSystemSetting"), "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow);

                // ユーザ設定ファイルパス取得
                string userSettingFilePath = string.Empty;
                // The user settings path is resolved the same way as in BackUpSystemSetting, so
                // the restore writes to the location that was backed up.
                using (CDtAnnotationSystemSettingData annotationSystemSettingData = new CDtAnnotationSystemSettingData())
                {
                    userSettingFilePath = annotationSystemSettingData.GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls.LocalApplicationDataNeutral);
                }

                // バックアップファイル存在チェック
                string backUpPath = Path.Combine(i_backUpFolderPath, "Annotation", "UserSystemSettings.xml");

                if (File.Exists(backUpPath))
                {
                    // バックアップファイルが存在する場合、ユーザ設定ファイルへ上書きを行う。
                    CIwFile.Copy(backUpPath, userSettingFilePath, true);
                }
                else
                {
                    // バックアップファイルが存在しない場合、ユーザ設定ファイルが存在する事が考えられるので、ファイルを削除する。
                    if (File.Exists(userSettingFilePath))
                    {
                        // With no backup and no user file, nothing is done and true is returned.
                        CIwFile.Delete(userSettingFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any copy or delete failure is only logged and reported as false; no message is
                // shown, and i_ownerWindow is used only in the log entries.
                CDtDefines.LOGGER.LogErrorException(ex);
                boolRet = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationSystemSettingsPlugin." + CIwLogger.GetMethodName("RollBackSystemSetting"), "Return = {0}", boolRet);
            }

            return boolRet;
        }
        #endregion
    }
}
