using System;
using System.Reflection;
using System.Globalization;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View;
using System.Windows.Controls;
using System.Windows;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// System Settings Dialog Import Tab Management Class.
    /// </summary>
    class CDtGeneralImportUnit : CDtSettingUnitBase
    {
        #region Class Constants
        /// <summary>
        ///  Class Identifier Number
        /// </summary>
#pragma warning disable 414
        private const string CLASS_IDENTIFIER_NUMBER = "13";

        /// <summary>
        /// Write Failure Error Code
        /// </summary>
        private const string ERROR_WRITE_FAILURE = "001";

        /// <summary>
        /// File Export Failure Error Code
        /// </summary>
        private const string ERROR_EXPORT_FAILURE = "002";

        /// <summary>
        /// File Import Failure Error Code
        /// </summary>
        private const string ERROR_IMPOER_FAILURE = "003";
#pragma warning restore 414
        #endregion

        #region Class Members
        /// <summary>
        /// CDtGeneralImportModel Type Member
        /// </summary>
        private CDtGeneralImportModel m_generalImportModel;
        /// <summary>
        /// Import panel view.
        /// </summary>
        private UserControl m_panelView;
        #endregion
        #region Properties

        /// <summary>
        /// Gets the General import model.
        /// </summary>
        /// <value>The General import model.</value>
        internal CDtGeneralImportModel GeneralImportModel
        {
            get { return m_generalImportModel; }
            set { m_generalImportModel = value; }
        }
        /// <summary>
        ///Gets the Import panel view.
        /// </summary>
        internal UserControl PanelView
        {
            get { return m_panelView; }
        }
        #endregion

        #region Due To Access Modifier Reason
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtGeneralImportUnit"/> class.
        /// </summary>
        public CDtGeneralImportUnit()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Class Methods and Functions

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Needs the model. Before GetDetailPanelView, Cancel, ForceWrite or Import has created
            // it, this throws.
            return string.Format(CultureInfo.CurrentCulture,
                     "Base: {0}, GeneralImportModel : {1}, PanelView: {2}",
                     base.ToString(),
                     GeneralImportModel.ToString(),
                     PanelView);
        }

        /// <summary>
        /// Gets the detail panel view.
        /// </summary>
        /// <returns>
        /// The import panel view.
        ///</returns>
        public override object GetDetailPanelView()
        {
            // Reloads the stored output settings so the model below is filled from current values
            // rather than from an earlier read.
            CDtOutputSystemSettingsManager.Refresh(false);
            // Fills the existing model in place if there is one, so a panel built earlier stays
            // bound to the same instance.
            initializeGeneralImportModel();

            // The panel is built once and then reused on later calls, so it always shows this
            // unit's current model.
            if (PanelView == null)
            {
                m_panelView = new CDtGeneralImportPanelView(GeneralImportModel);
            }
            return PanelView;
        }

        /// <summary>
        /// Determines whether [ is valid data ].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [ is valid data ]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsValidData()
        {
            // This tab has no checks, so its data is always reported as valid.
            return true;
        }

        /// <summary>
        /// Condition Needs Write
        /// </summary>
        /// <returns>
        /// Exist Data into structure and 変更フラグ is true, to return true
        /// </returns>
        public override bool NeedWrite()
        {
            bool result = false;

            // With no model yet, nothing has been edited, so there is nothing to write.
            if (null != GeneralImportModel)
            {
                result = GeneralImportModel.NeedSave;
            }
            return result;
        }

        /// <summary>
        /// write General import setting
        /// </summary>
        public override void Write()
        {
            // Each inner block shows its own message and rethrows. This outer catch only logs, so
            // Write never throws to its caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Save a value of the "SettingImportExport" file in the DLL of the "Enforced UD".
                try
                {
                    // Needs a model. If it is null, the exception lands in this inner catch, shows
                    // the message and is logged by the outer catch.
                    CDtOutputSystemSettingsManager.ImportPaper = GeneralImportModel.ImportPaperID;
                }
                catch
                {
                    CDtShowMessageBox.ShowMessageBox("MG_SSD_0003",
                        "SSG13001",
                        "UserImportImageConfiguration.xml");
                    throw;
                }
                // Save a value of the "ApplicationSetting" Directory in the DLL of the "SETTING_EXPORT_IMPORT".
                try
                {
                    // Output settings are saved before basic settings. If the basic save fails,
                    // the output values are already stored and stay stored.
                    CDtOutputSystemSettingsManager.WriterImportMode = GeneralImportModel.WriterImportMode;
                    CDtOutputSystemSettingsManager.Save();
                    CDtBasicSystemSettingManager.IsExtractAttachmentsChecked = GeneralImportModel.ExtractAttachments;
                    CDtBasicSystemSettingManager.IsAttachmentNewChapterChecked = GeneralImportModel.AttachmentNewChapter;
                    CDtBasicSystemSettingManager.Save();
                }
                catch
                {
                    CDtShowMessageBox.ShowMessageBox("MG_SSD_0003",
                        "SSG13001", CDtOutputSystemSettingsManager.SystemConfigurationFileName);
                    throw;
                }

                // Reached only when both stores succeed. After a failure NeedSave stays true, so
                // NeedWrite still reports pending changes.
                GeneralImportModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel()
        {
            // Reloads the stored values into the same model the panel holds, dropping unsaved
            // edits and clearing NeedSave.
            initializeGeneralImportModel();
            // Runs after the reload so it works on the stored values.
            GeneralImportModel.Update();
        }

        /// <summary>
        /// Forces to write.
        /// </summary>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <returns></returns>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            // Unlike Write, failures are shown against the owner window and returned as false,
            // never rethrown.
            bool result = true;

            try
            {
                // Can get argument information of the "ForceWrite".
                CDtDefines.Logger.LogFunctionStart("CDtGeneralImportUnit." + CIwLogger.GetMethodName("ForceWrite"),
                                                   "Argument1 = {0}", i_ownerWindow);

                // Exists to check not.
                if (null == GeneralImportModel)
                {
                    // Can initialize.
                    initializeGeneralImportModel();
                }

                // Check a value of the "SettingImportExport" file in the DLL of the "Enforced UD".
                try
                {
                    // Needs the model created above. If this step fails, result becomes false and
                    // the second block is skipped.
                    CDtOutputSystemSettingsManager.ImportPaper = GeneralImportModel.ImportPaperID;
                }
                catch
                {
                    // It is the error of writing.
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow,
                        "MG_SSD_0003",
                        "SSG13001",
                        "UserImportImageConfiguration.xml");

                    result = false;
                }

                // Check a value of the "ApplicationSetting" directory in the DLL of the "SETTING_EXPORT_IMPORT".
                if (true == result)
                {
                    try
                    {
                        // Same order as in Write: the output store is saved before the basic
                        // store.
                        CDtOutputSystemSettingsManager.WriterImportMode = GeneralImportModel.WriterImportMode;
                        CDtOutputSystemSettingsManager.Save();
                        CDtBasicSystemSettingManager.IsExtractAttachmentsChecked = GeneralImportModel.ExtractAttachments;
                        CDtBasicSystemSettingManager.IsAttachmentNewChapterChecked = GeneralImportModel.AttachmentNewChapter;
                        CDtBasicSystemSettingManager.Save();
                    }
                    catch
                    {
                        // It is the error of writing.
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow,
                            "MG_SSD_0003",
                            "SSG13001",
                            CDtOutputSystemSettingsManager.SystemConfigurationFileName);

                        result = false;
                    }
                }

                // NeedSave is cleared only when both stores were written, so a failed forced write
                // can be retried.
                if (true == result)
                {
                    GeneralImportModel.NeedSave = false;
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner blocks, such as building the model, and
                // reports them with MG_SSD_0012 instead of MG_SSD_0003.
                CDtDefines.Logger.LogErrorException(ex);

                // It is the error of writing.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow,
                    "MG_SSD_0012",
                    "SSG13001");

                result = false;
            }
            finally
            {
                // Can write the finish of the function end log.
                CDtDefines.Logger.LogFunctionEnd
                    ("CDtGeneralImportUnit." + CIwLogger.GetMethodName("ForceWrite"),
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Exports the specified i_export folder.
        /// </summary>
        /// <param name="i_exportFolder">The i_export folder.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <returns></returns>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            bool result = true;

            try
            {
                // Can get argument information of the "Export".
                CDtDefines.Logger.LogFunctionStart("CDtGeneralImportUnit." + CIwLogger.GetMethodName("Export"),
                                                   "Argument1 = {0} : Argument2 = {1}", i_exportFolder, i_ownerWindow);
                // Create the "SettingImportExport" file of the DLL of "Enforced UD".
                result = CDtOutputSystemSettingsManager.Export(i_ownerWindow, i_exportFolder);

                if (result == true)
                {
                    // Create the "bin" file of the directory of "Application".
                    result = CDtBasicSystemSettingManager.ExportImportSettings(i_exportFolder, i_ownerWindow);
                }
            }
            catch (Exception ex)
            {
                // The message codes are "SSG" plus the class number 13 plus the error code. For
                // example, export failure "002" gives SSG13002, and the write and import paths use
                // SSG13001 and SSG13003.
                CDtDefines.Logger.LogErrorException(ex);

                // It is the error of exporting.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow,
                    "MG_SSD_0012",
                    "SSG13002");

                result = false;
            }
            finally
            {
                // Can write the finish of the function end log.
                CDtDefines.Logger.LogFunctionEnd
                    ("CDtGeneralImportUnit." + CIwLogger.GetMethodName("Export"),
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Imports the specified i_import folder.
        /// </summary>
        /// <param name="i_importFolder">The i_import folder.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <returns></returns>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            bool result = true;

            try
            {
                // Can get argument information of the "Import".
                CDtDefines.Logger.LogFunctionStart("CDtGeneralImportUnit." + CIwLogger.GetMethodName("Import"),
                                                   "Argument1 = {0} : Argument2 = {1}", i_importFolder, i_ownerWindow);
                // Read the "SettingImportExport" file of the DLL of "Enforced UD".
                result = CDtOutputSystemSettingsManager.Import(i_ownerWindow, i_importFolder);

                if (result == true)
                {
                    // Get a present value.
                    initializeGeneralImportModel();
                    // Change a view value, and write.
                    Write();

                    // Read the "bin" file of the directory of "Application".
                    if (result == true)
                    {
                        // Runs after Write so the imported basic settings replace the values Write
                        // just saved. Reversing the order would overwrite the import with the old
                        // values.
                        result = CDtBasicSystemSettingManager.ImportImportSettings(i_importFolder, i_ownerWindow);
                        if (result == true)
                        {
                            // Saved only when the import returned true. A false result leaves the
                            // store unsaved and is returned to the caller.
                            CDtBasicSystemSettingManager.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // It is the error of importing.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow,
                    "MG_SSD_0012",
                    "SSG13003");

                result = false;
            }
            finally
            {
                // Can write the finish of the function end log.
                CDtDefines.Logger.LogFunctionEnd
                    ("CDtGeneralImportUnit." + CIwLogger.GetMethodName("Import"),
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Backus up the specified i_back up folder.
        /// </summary>
        /// <param name="i_backUpFolder">The i_back up folder.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <returns></returns>
        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            bool result = true;

            try
            {
                // Can get argument information of the "BackUp".
                CDtDefines.Logger.LogFunctionStart("CDtGeneralImportUnit." + CIwLogger.GetMethodName("BackUp"),
                                                   "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);

                // Can back up the "SettingImportExport" file.
                CDtOutputSystemSettingsManager.BackUp(i_backUpFolder);
                // Can back up the "bin" file.
                result = CDtBasicSystemSettingManager.BackupImportSettings(i_backUpFolder, i_ownerWindow);
            }
            catch (Exception ex)
            {
                // No message is shown here. The caller learns of the failure only from the false
                // return.
                CDtDefines.Logger.LogErrorException(ex);

                result = false;
            }
            finally
            {
                // Can write the finish of the function end log.
                CDtDefines.Logger.LogFunctionEnd
                    ("CDtGeneralImportUnit." + CIwLogger.GetMethodName("BackUp"),
                    "Return = {0}",
                    result);
            }

            return result;
        }
        /// <summary>
        /// Rolls the back.
        /// </summary>
        /// <param name="i_backUpFolder">The i_back up folder.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <returns></returns>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            bool result = true;

            try
            {
                // Can get argument information of the "RollBack".
                CDtDefines.Logger.LogFunctionStart("CDtGeneralImportUnit." + CIwLogger.GetMethodName("RollBack"),
                                                   "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);

                // Can rollback the "SettingImportExport" file.
                CDtOutputSystemSettingsManager.RollBack(i_backUpFolder);
                // Can rollback the "Bin" file.
                result = CDtBasicSystemSettingManager.RollbackImportSettings(i_backUpFolder, i_ownerWindow);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result = false;
            }
            finally
            {
                // Can write the finish of the function end log.
                CDtDefines.Logger.LogFunctionEnd
                    ("CDtGeneralImportUnit." + CIwLogger.GetMethodName("RollBack"),
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Initializes the General import model.
        /// </summary>
        private void initializeGeneralImportModel()
        {
            // The model is created only once and then refilled, so references held by the panel
            // stay valid.
            if (GeneralImportModel == null)
            {
                GeneralImportModel = new CDtGeneralImportModel();
            }
            GeneralImportModel.ImportPaperID = CDtOutputSystemSettingsManager.ImportPaper;
            GeneralImportModel.WriterImportMode = CDtOutputSystemSettingsManager.WriterImportMode;
            GeneralImportModel.ExtractAttachments = CDtBasicSystemSettingManager.IsExtractAttachmentsChecked;
            GeneralImportModel.AttachmentNewChapter = CDtBasicSystemSettingManager.IsAttachmentNewChapterChecked;
            // The values were just read from the stores, so there is nothing to save until the
            // user changes something.
            GeneralImportModel.NeedSave = false;
        }
        #endregion
    }
}
