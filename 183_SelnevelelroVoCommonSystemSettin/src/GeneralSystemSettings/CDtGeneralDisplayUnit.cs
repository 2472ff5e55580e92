/*
 * Presents two general display settings, an extension check flag and a preview image scaling mode,
 * as one settings unit that the settings host drives through the overridden base methods. The live
 * values are static properties of CDtBasicSystemSettingManager. A CDtGeneralDisplayModel holds an
 * editable copy, and the panel view is built on that copy. initializeGeneralDisplayModel copies
 * the manager values into the model, and Write copies them back and saves. The model's NeedSave
 * flag carries the pending or failed state between NeedWrite, Write and ForceWrite, while Export,
 * Import, BackUp and RollBack skip the model and call the manager directly.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    public class CDtGeneralDisplayUnit : CDtSettingUnitBase
    {
        #region Member Variable
        private const String CLASS_IDENTIFIER_NUMBER = "12";
        #endregion

        #region Private Properties
        /// <summary>
        /// Created by initializeGeneralDisplayModel and then reused. It stays null until the panel
        /// is requested or Cancel or ForceWrite runs, and NeedWrite relies on that to report
        /// nothing pending.
        /// </summary>
        private CDtGeneralDisplayModel m_generalDisplayModel;

        internal CDtGeneralDisplayModel GeneralDisplayModel
        {
            get { return m_generalDisplayModel; }
            set { m_generalDisplayModel = value; }
        }

        /// <summary>
        /// Built on the first GetDetailPanelView call and returned unchanged afterwards; there is
        /// no setter, so the view is never replaced.
        /// </summary>
        private UserControl m_panelView;

        internal UserControl PanelView
        {
            get { return m_panelView; }
        }

        #endregion
        
        #region Constructor
        public CDtGeneralDisplayUnit()
        {
        }
        #endregion

        #region Public Method
        public override object GetDetailPanelView()
        {
            // Only the first call loads the model, so later calls keep unsaved edits in the
            // existing view instead of reloading the manager values.
            if (PanelView == null)
            {
                initializeGeneralDisplayModel();
                m_panelView = new CDtGeneralDisplayPanelView(GeneralDisplayModel);
            }
            return PanelView;
        }

        /// <summary>
        /// No checks are made; this unit always reports its data as valid.
        /// </summary>
        public override bool IsValidData()
        {
            bool isValid = true;

            return isValid;
        }

        public override bool NeedWrite()
        {
            bool needSave = false;

            // A null model means nothing was ever loaded for editing, so there can be no unsaved
            // change.
            if (GeneralDisplayModel != null)
            {
                needSave = GeneralDisplayModel.NeedSave;
            }

            return needSave;
        }

        public override void Write()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Expects GeneralDisplayModel to exist; ForceWrite creates it first, and the panel
                // and Cancel paths create it through initializeGeneralDisplayModel. Both values
                // reach the manager before Save, so the save persists the edited values.
                CDtBasicSystemSettingManager.IsExtensionChecked = GeneralDisplayModel.IsExtensionChecked;
                CDtBasicSystemSettingManager.PreviewImageScalingMode = GeneralDisplayModel.PreviewImageScalingMode;
                

                CDtBasicSystemSettingManager.Save();
                // Cleared only after Save returns without throwing, which is what ForceWrite reads
                // as success.
                GeneralDisplayModel.NeedSave = false;
            }
            catch (Exception excep)
            {
                // The failure is logged, shown to the user and recorded in
                // IsWriteSystemConfigFile, but not rethrown, so callers of Write see no exception.
                // NeedSave is set, so the values are still reported as pending and ForceWrite fails.
                CDtDefines.Logger.LogErrorException(excep);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", new string[] { "SSG12005", "SystemConfiguration.xml" });
                CDtBasicSystemSettingManager.IsWriteSystemConfigFile = false;
                GeneralDisplayModel.NeedSave = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public override void Cancel()
        {
            // Reloads the manager values into the existing model instance when there is one,
            // discarding edits that were never written, and clears NeedSave.
            initializeGeneralDisplayModel();
            GeneralDisplayModel.Update();
        }

        public override bool ForceWrite(Window i_ownerWindow)
        {
            bool isSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"),
                "Argument1 = {0}", i_ownerWindow);

                // With no prior panel or Cancel the model is null, so it is loaded from the
                // manager first; Write then saves the manager's current values unchanged.
                if (GeneralDisplayModel == null)
                {
                    initializeGeneralDisplayModel();
                }

                Write();

                // Success is read back from NeedSave because Write catches its own exceptions. For
                // example, if Save throws, Write sets NeedSave to true and this returns false;
                // otherwise NeedSave is false and this returns true. i_ownerWindow is only logged.
                isSuccess = !GeneralDisplayModel.NeedSave;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"),
                "Return = {0}", isSuccess);
            }
            return isSuccess;
        }
        #endregion

        #region Public method, Import/Export/Backup
        /// <summary>
        /// Calls the manager's display-settings export for the folder. An exception here is logged
        /// and shown in a message box owned by i_ownerWindow, and the caller gets false instead of
        /// the exception.
        /// </summary>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            bool isOperationSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Export"),
                "Argument1 = {0} : Argument2 = {1}", i_exportFolder, i_ownerWindow);
                isOperationSuccess = CDtBasicSystemSettingManager.ExportDisplaySettings(i_exportFolder, i_ownerWindow);
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                string messageText = "SSG12001";
                CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", messageText);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Export"),
               "Return = {0}", isOperationSuccess);
            }
            return isOperationSuccess;
        }

        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            bool isOperationSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Import"),
                "Argument1 = {0} : Argument2 = {1}", i_importFolder, i_ownerWindow);
                
                isOperationSuccess = CDtBasicSystemSettingManager.ImportDisplaySettings(i_importFolder, i_ownerWindow);
                // The imported values are saved only when the import reports success; a false
                // result or an exception means this method writes nothing.
                if (isOperationSuccess)
                {
                    CDtBasicSystemSettingManager.Save();
                }
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                string messageText = "SSG12002";
                CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", messageText);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Import"),
               "Return = {0}", isOperationSuccess);
            }
            return isOperationSuccess;
        }

        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            bool isOperationSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("BackUp"),
                "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);
                isOperationSuccess = CDtBasicSystemSettingManager.BackupDisplaySettings(i_backUpFolder, i_ownerWindow);

            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                string messageText = "SSG12003";
                CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", messageText);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("BackUp"),
                "Return = {0}", isOperationSuccess);
            }
            return isOperationSuccess;
        }

        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            bool isOperationSuccess = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RollBack"),
                "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);
                // Same handling as Export; the result comes straight from the manager's
                // display-settings rollback for i_backUpFolder.
                isOperationSuccess = CDtBasicSystemSettingManager.RollbackDisplaySettings(i_backUpFolder, i_ownerWindow);
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                string messageText = "SSG12004";
                CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", messageText);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RollBack"),
                "Return = {0}", isOperationSuccess);
            }
            return isOperationSuccess;
        }
        #endregion

        #region Private method
        /// <summary>
        /// Shared by GetDetailPanelView, Cancel and ForceWrite to load the model from the manager's
        /// current static values.
        /// </summary>
        private void initializeGeneralDisplayModel()
        {

            // The model is created only once, so the view, which was built with this instance,
            // sees the reloaded values.
            if (GeneralDisplayModel == null)
            {
                GeneralDisplayModel = new CDtGeneralDisplayModel();
            }

            GeneralDisplayModel.IsExtensionChecked = CDtBasicSystemSettingManager.IsExtensionChecked;
            GeneralDisplayModel.PreviewImageScalingMode = CDtBasicSystemSettingManager.PreviewImageScalingMode;
            // Cleared after both assignments so a freshly loaded model reports no pending change,
            // whatever its setters do to the flag.
            GeneralDisplayModel.NeedSave = false;
        }
        #endregion
    }
}
