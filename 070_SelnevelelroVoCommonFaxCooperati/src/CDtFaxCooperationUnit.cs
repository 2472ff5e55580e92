using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// Setting Unit Class of FaxCooperation.
    /// </summary>
    internal class CDtFaxCooperationUnit : CDtSettingUnitBase
    {
        #region Member
        /// <summary>
        /// Model used for FaxCooperation.
        /// </summary>
        private CDtFaxCooperationModel m_faxCooperationModel = null;

        /// <summary>
        /// View used for FaxCooperation.
        /// </summary>
        private System.Windows.Controls.UserControl m_panelView = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Model used for FaxCooperation.
        /// </summary>
        internal CDtFaxCooperationModel FaxCooperationModel
        {
            get
            {
                return m_faxCooperationModel;
            }

            set
            {
                m_faxCooperationModel = value;
            }
        }

        /// <summary>
        /// Gets the View used for FaxCooperation.
        /// </summary>
        internal System.Windows.Controls.UserControl PanelView
        {
            get
            {
                return m_panelView;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_model">The model of the Setting Unit.</param>
        public CDtFaxCooperationUnit(CDtFaxCooperationModel i_model)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The model may be null; ForceWrite creates one when needed.
                this.m_faxCooperationModel = i_model;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>String that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}, FaxCooperationModel : {1}, PanelView: {2}",
                (object)base.ToString(), (object)this.FaxCooperationModel.ToString(), (object)this.PanelView);
        }

        /// <summary>
        /// Returns the FaxCooperation View. What is called here is create it.
        /// </summary>
        /// <returns>The FaxCooperation View.</returns>
        public override object GetDetailPanelView()
        {
            // The view is created once and reused, so IsValidData always reads the same area code
            // box the user edited.
            if (this.PanelView == null)
            {
                this.m_panelView = new CDtFaxCooperationPanelView(FaxCooperationModel);
            }

            return this.PanelView;
        }

        /// <summary>
        /// View of valid check.
        /// </summary>
        /// <returns>Check results each items of validity.</returns>
        public override bool IsValidData()
        {
            CDtFaxCooperationPanelView faxCooperationPanelView = this.PanelView as CDtFaxCooperationPanelView;
            // The write flag is set before checking and cleared again only when the area code is
            // rejected here or when Write fails.
            CDtFaxCooperationSystemSettingManager.IsWriteSystemConfigFile = true;
            // When the panel has never been created there is nothing to check and the data is
            // treated as valid.
            if (faxCooperationPanelView != null)
            {
                // An empty area code is accepted, and a disabled field is not checked. Otherwise
                // the text must be digits 0 to 9 only: "0312" passes, "03-12" and "03 12" fail.
                if (!string.IsNullOrEmpty(faxCooperationPanelView.AreaCode.Text) && !Regex.IsMatch(faxCooperationPanelView.AreaCode.Text, "^[0-9]+$") && faxCooperationPanelView.AreaCode.IsEnabled)
                {
                    string[] param = new string[1] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0027", param);

                    if (faxCooperationPanelView != null)
                    {
                        faxCooperationPanelView.SetAreaCodeFocus();
                    }

                    CDtFaxCooperationSystemSettingManager.IsWriteSystemConfigFile = false;
                    return false;
                }

                // The typed area code is copied into the model only when it differs; the model
                // setter then marks it for saving, and this unit raises its own notification as
                // well.
                if (!this.FaxCooperationModel.AreaCode.Equals(faxCooperationPanelView.AreaCode.Text))
                {
                    this.FaxCooperationModel.AreaCode = faxCooperationPanelView.AreaCode.Text;
                    this.NotifyPropertyChanged(CDtFaxCooperationModel.AREA_CODE_ID);
                }
            }

            return true;
        }

        /// <summary>
        /// Determine whether writing is needed or not.
        /// </summary>
        /// <returns>If writing is needed it returns true,otherwise it returns false.</returns>
        public override bool NeedWrite()
        {
            bool returnValue = false;
            if (this.FaxCooperationModel != null)
            {
                // With no model there is nothing to save.
                returnValue = this.FaxCooperationModel.NeedSave;
            }

            return returnValue;
        }

        /// <summary>
        /// Write the data.
        /// </summary>
        public override void Write()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The comparison is against the manager's stored values, so it has to run before
                // those values are overwritten below; afterwards they would always match and the
                // name rule would never be rebuilt. The rule is rebuilt only when the split
                // character, send key or position changed.
                if (!CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter.Equals(FaxCooperationModel.SplitCharacter) ||
                    !CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey.Equals(FaxCooperationModel.FaxSendKey) ||
                    !CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition.ToString(CultureInfo.InvariantCulture).Equals(FaxCooperationModel.SelectedDocumentNamePosition))
                {
                    CDtFaxCooperationSystemSettingManager.DocumentNameRule =
                    CDtRegularExpression.CreateRegularExpression(
                    int.Parse(FaxCooperationModel.SelectedDocumentNamePosition, CultureInfo.InvariantCulture),
                    FaxCooperationModel.SplitCharacter,
                    FaxCooperationModel.FaxSendKey);
                }

                // Set the actual value of FaxCooperationModel with the property.
                CDtFaxCooperationSystemSettingManager.IsDocumentNameMatchingChecked = FaxCooperationModel.DocumentNameMatching;
                CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter = FaxCooperationModel.SplitCharacter;
                CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey = FaxCooperationModel.FaxSendKey;
                CDtFaxCooperationSystemSettingManager.AreaCode = FaxCooperationModel.AreaCode;
                CDtFaxCooperationSystemSettingManager.TargetAddressBook = FaxCooperationModel.TargetAddressBook;
                // int.Parse throws on a position that is not numeric text; the catch below then
                // reports the failure and NeedSave stays true.
                CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition = int.Parse(FaxCooperationModel.SelectedDocumentNamePosition, CultureInfo.InvariantCulture);

                // Write Data function process is called.
                CDtFaxCooperationSystemSettingManager.SaveFax();
                // Cleared only after SaveFax returns. If anything above throws, NeedSave stays
                // true, which is how ForceWrite detects the failure.
                FaxCooperationModel.NeedSave = false;
            }
            catch (Exception)
            {
                // Any exception from building the rule, parsing the position or saving is reported
                // here with the configuration file name, and the write flag set by IsValidData is
                // cleared.
                string[] param = { CDtBrowserErrorCodeManager.Instance.GetProperty("002"), "FaxConfiguration.xml" };
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0003", param);
                CDtFaxCooperationSystemSettingManager.IsWriteSystemConfigFile = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancel function of the editing process will be called when you press the Cancel button.
        /// </summary>
        public override void Cancel()
        {
            this.initializeModel();
            // initializeModel leaves NeedSave false, so Update can raise notifications to refresh
            // the view without marking the reverted values as changed.
            this.FaxCooperationModel.Update();
        }

        /// <summary>
        /// Force write the data.
        /// </summary>
        /// <param name="i_ownerWindow">A window that uses a dialog.</param>
        /// <returns>Indicates whether the write is completed correctly. (true:normal / fales:abnormal)</returns>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"));
                // The unit may have been created with no model; one is then loaded from the
                // manager so that Write has values to save.
                if (this.FaxCooperationModel == null)
                {
                    this.initializeModel();
                }

                this.FaxCooperationModel.NeedSave = true;
                this.Write();

                // Write clears NeedSave only on success, so true here means the save completed.
                returnValue = !this.FaxCooperationModel.NeedSave;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Export the configuration setting.
        /// </summary>
        /// <param name="i_exportFolder">The folder of exported configuration setting.</param>
        /// <param name="i_ownerWindow">A window that uses a dialog.</param>
        /// <returns>Result of the process. (true:normal end / false:abnormal end)</returns>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// Import the configuration setting.
        /// </summary>
        /// <param name="i_importFolder">The folder of the configuration setting.</param>
        /// <param name="i_ownerWindow">A window that uses a dialog.</param>
        /// <returns>Result of the process. (true:normal end / false:abnormal end)</returns>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// Execute the backup process.
        /// </summary>
        /// <param name="i_backUpFolder">The backup folder.</param>
        /// <param name="i_ownerWindow">A window that uses a dialog.</param>
        /// <returns>It returns whether it was possible or not.</returns>
        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            return true;
        }

        /// <summary>
        /// Execute the rollback process.
        /// </summary>
        /// <param name="i_backUpFolder">The backup folder.</param>
        /// <param name="i_ownerWindow">A window that uses a dialog.</param>
        /// <returns>It returns whether it was possible or not.</returns>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
           return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize each model.
        /// </summary>
        private void initializeModel()
        {
            if (this.FaxCooperationModel == null)
            {
                // A new model already loads itself in its constructor; the assignments below then
                // load it again, which also covers an existing model being reset.
                this.FaxCooperationModel = new CDtFaxCooperationModel();
            }

            // Fill in the model from the parameter's real information.
            this.FaxCooperationModel.DocumentNameMatching = CDtFaxCooperationSystemSettingManager.IsDocumentNameMatchingChecked;
            this.FaxCooperationModel.SplitCharacter = CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter;
            this.FaxCooperationModel.FaxSendKey = CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey;
            this.FaxCooperationModel.AreaCode = CDtFaxCooperationSystemSettingManager.AreaCode;
            this.FaxCooperationModel.TargetAddressBook = CDtFaxCooperationSystemSettingManager.TargetAddressBook;
            this.FaxCooperationModel.SelectedDocumentNamePosition = CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition.ToString(CultureInfo.InvariantCulture);
            // The assignments above go through the setters and mark the model as changed, so the
            // flag is cleared last.
            this.FaxCooperationModel.NeedSave = false;
        }
        #endregion
    }
}
