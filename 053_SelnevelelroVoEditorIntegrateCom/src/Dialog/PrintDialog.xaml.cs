using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.VariableRecordDialog;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.SectionManagementPasswordDialog;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    using DtVariablePrintRecordSelected = Selnevel.elroVo.Binder.Common.DtVariablePrintRecordSelected;
    /// <summary>
    /// Print Dialog UI class.
    /// </summary>
    /// <remarks>
    /// Derived from generic class to provide common error dialog functionality. This class contains
    /// all the information about the print setting.
    /// </remarks>
    public partial class CDtPrintDialog : Window, IDeviceSettingChange
    {
        /// <summary>
        /// Log Class names
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintDialog";

        /// <summary>
        /// Cabinet document model
        /// </summary>
        private CDtDesktopDocumentModel _desktopDocumentModel;

        /// <summary>
        /// Display flag of the variable print record.
        /// </summary>
        private bool m_isVariablePrintModeFlg;

        /// <summary>
        /// Last column header.
        /// </summary>
        private GridViewColumnHeader m_lastClickedHeader;

        /// <summary>
        /// Variable print number
        /// </summary>
        private IList<int> m_variableDataList;

        /// <summary>
        /// Sort order of the last clicked column header.
        /// </summary>
        private ListSortDirection m_lastDirection;

        /// <summary>
        /// Print setting information
        /// </summary>
        private CDtPrintData _printData;

        /// <summary>
        /// Printer Propaty Adaptor
        /// </summary>
        private IDtPrinterPropertyAdaptor m_printerPropertyAdaptor;

        /// <summary>
        /// Indicates whether changing printer's property successfully or not
        /// </summary>
        private bool m_isPropertyDialogResultOk;

        /// <summary>
        /// The flag that indicate if show printer property dialog or not.
        /// </summary>
        private bool m_isShowPrinterPropertyDialog;

        /// <summary>
        /// The flag that indicate if detect device change or not.
        /// </summary>
        private bool m_isDetectDeviceChange;

        /// <summary>
        /// The flag that indicate if detect device change verify account
        /// </summary>
        private bool m_isDetectDeviceChangeVerifyAccount;

        /// <summary>
        /// Flag of auto verify account detect device change.
        /// </summary>
        private bool m_isAutoVerifyAccountDetectDeviceChange;

        /// <summary>
        /// Flag of show section management password dialog.
        /// </summary>
        private bool m_isShowSectionManagementPasswordDialogFlg;
        /// <summary>
        /// section management password dialog pointer.
        /// </summary>
        private CDtSectionManagementPasswordDialog m_sectionManagementPasswordDlg;

        /// <summary> Callback of check print range handler </summary>
        private CheckExportRangeHandler m_checkoutputRangeHandler;

        /// <summary>
        /// Gets the print settings as a print setting class.
        /// </summary>
        /// <value>
        /// The print setting as CDtPrintData.
        /// </value>
        public CDtPrintData PrintData
        {
            get
            {
                return _printData;
            }
            set
            {
                // No change notification is raised, and the handler attached in the constructor
                // stays on the previous instance's VariablePrintRecordSelected.
                _printData = value;
            }
        }

        /// <summary>
        /// Gets or sets Variable print setting information
        /// </summary>
        public IList<int> VariablePrintData{ get; private set; }

        /// <summary>
        /// Gets  cabinet document manipulator.
        /// </summary>
        private CDtDesktopDocumentModel DesktopDocumentModel
        {
            get
            {
                return _desktopDocumentModel;
            }
        }

        /// <summary>
        /// Gets document output interface.
        /// </summary>
        private IDtDocumentOutput DocumentOutput
        {
            get
            {
                // The interface is fetched from the model on every access.
                return _desktopDocumentModel.GetDocumentOutputInterface();
            }
        }

        /// <summary>
        /// Gets cabinet variable setting.
        /// </summary>
        private IDtVariableSettings VariableSettings
        {
            get
            {
                return _desktopDocumentModel.GetVariableSettings();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_desktopDocumentModel">Cabinet document model</param>
        /// <param name="i_variablePrint">Display flag of the variable print record</param>
        /// <param name="i_checkoutputRangeHandler">Callback of check print range handler</param>
        public CDtPrintDialog(CDtDesktopDocumentModel i_desktopDocumentModel, bool i_variablePrint, CheckExportRangeHandler i_checkoutputRangeHandler)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintDialog.CDtPrintDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_desktopDocumentModel, i_variablePrint, i_checkoutputRangeHandler);

                // Check arg check
                if (null == i_checkoutputRangeHandler)
                {
                    // Only the range callback is checked here. checkPrintRange calls it on every
                    // OK.
                    throw new ArgumentNullException("i_checkoutputRangeHandler");
                }
                
                // DataContext is the dialog itself, so bindings such as PrintData.PrinterStatus
                // resolve through the PrintData property.
                DataContext = this;

                //Initializes printer properties changing flag
                m_isPropertyDialogResultOk = false;

                //Initializes PrintData
                _printData = new CDtPrintData();

                //Initializes m_isShowPrinterPropertyDialog
                m_isShowPrinterPropertyDialog = false;

                m_isDetectDeviceChange = false;

                // Information is set to the Window.
                m_isVariablePrintModeFlg = i_variablePrint;

                _desktopDocumentModel = i_desktopDocumentModel;

                m_checkoutputRangeHandler = i_checkoutputRangeHandler;

                // XAML initialization
                InitializeComponent();

                // Set event handler
                PrintData.VariablePrintRecordSelected.PropertyChanged += new PropertyChangedEventHandler(selectedPrintModeCheckedEventHandler);
                CopiesnumericUpDownCtrl.PreviewLostKeyboardFocus += copySpinPreviewLostKeyboardFocus;

                // Update dialog strings and enable state.
                updateDlgStringsAndEnableChange();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintDialog.CDtPrintDialog");
            }
        }

        /// <summary>
        /// Convert necessary information to String format.
        /// </summary>
        /// <returns>The Result of conversion</returns>
        public override string ToString()
        {
            //This process uses the string for CIwLogger
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Data: {1}", base.ToString(), _printData);
        }

        /// <summary>
        /// Called when device setting is changed.
        /// </summary>
        [System.Security.SecurityCritical]
        public void DeviceSettingChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.DetectDeviceChange");

                // While the properties window is open, the print dialog cannot close yet
                // (ClosingEventHandler cancels it). So this branch only flags the change and asks
                // the adaptor to close. The Closed handler, or the finally block of
                // PropertiesButtonClickHandler, then closes this dialog.
                if (m_isShowPrinterPropertyDialog)
                {
                    m_isDetectDeviceChange = true;

                    // Check the window is showing                 
                    if (m_printerPropertyAdaptor != null)
                    {
                        // Close printerPropertyAdaptor'Form
                        m_printerPropertyAdaptor.CloseDialog();
                    }
                }
                else
                {
                    // The three flags are reset first, so each branch below sets exactly the state
                    // that OKButtonClickHandler reads afterwards.
                    m_isDetectDeviceChange = false;
                    m_isDetectDeviceChangeVerifyAccount = false;
                    m_isAutoVerifyAccountDetectDeviceChange = false;
                    // The password dialog is open and not verifying an account. It is closed
                    // together with this dialog at once.
                    if (m_isShowSectionManagementPasswordDialogFlg && m_sectionManagementPasswordDlg != null && !m_sectionManagementPasswordDlg.IsVerifyAccountDetectDeviceChange)
                    {
                        m_isDetectDeviceChange = true;

                        m_sectionManagementPasswordDlg.Close();
                        m_isShowSectionManagementPasswordDialogFlg = false;
                        //Close print dialog
                        Close();
                    }
                    else if (m_isShowSectionManagementPasswordDialogFlg && m_sectionManagementPasswordDlg != null && m_sectionManagementPasswordDlg.IsVerifyAccountDetectDeviceChange)
                    {
                        m_sectionManagementPasswordDlg.IsDetectDeviceChange = true;
                        m_isDetectDeviceChangeVerifyAccount = true;
                        m_isDetectDeviceChange = true;
                    }
                    else
                    {
                        // No child dialog is open. The flag is kept so that, if the OK handler is
                        // still running, a ConfirmID result is treated as a failure and the
                        // password dialog is not opened.
                        m_isAutoVerifyAccountDetectDeviceChange = true;
                        Close();
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.DetectDeviceChange");
            }
        }

        /// <summary>
        /// Check the copy spin.when input focus lostting.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void copySpinPreviewLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.copySpinPreviewLostKeyboardFocus");

                // Validation is skipped when focus moves to Cancel, so the dialog can still be
                // cancelled with an invalid value. It is also skipped when the spin box element
                // itself is the one losing focus.
                if (io_e.NewFocus != CancelButton && io_e.OldFocus != CopiesnumericUpDownCtrl)
                {
                    if (!copySpinValidate())
                    {
                        // Marking the event handled keeps keyboard focus inside the spin box until
                        // the value is corrected.
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.copySpinPreviewLostKeyboardFocus");
            }
        }

        /// <summary>
        /// Check the copy spin value.
        /// </summary>
        /// <returns>Whether the value is right</returns>
        private bool copySpinValidate()
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.copySpinValidate");

                //Prevention of input value not confirm
                if (!CopiesnumericUpDownCtrl.ValidateText())
                {
                    CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0059", CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.CopiesOverRangeWarning, CultureInfo.InvariantCulture)));
                    // The text is rounded back into range and selected before returning false, so
                    // the user sees the corrected value and can retype at once.
                    CopiesnumericUpDownCtrl.RoundText();
                    CopiesnumericUpDownCtrl.Focus();
                    CopiesnumericUpDownCtrl.SelectAll();
                    return result;
                }
                result = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.copySpinValidate");
            }
            return result;
        }
        /// <summary>
        /// display the section management password dialog.
        /// </summary>
        private void displaySectionManagementPasswordDialog(string i_accountID,string i_passWord)
        {
            try
            {
                // The account ID and password are logged as empty strings so the real values never
                // reach the log.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.displaySectionManagementPasswordDialog", "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);

                m_sectionManagementPasswordDlg = new CDtSectionManagementPasswordDialog(DesktopDocumentModel);
                m_sectionManagementPasswordDlg.Owner = this;
                // The flag and the dialog reference are set before the modal ShowDialog call. This
                // lets DeviceSettingChange, running while the dialog is shown, find and close it.
                m_isShowSectionManagementPasswordDialogFlg = true;
                m_sectionManagementPasswordDlg.AccountID = i_accountID;
                m_sectionManagementPasswordDlg.Password = i_passWord;
                m_sectionManagementPasswordDlg.ShowDialog();
                // Log password dialog result is ok
                CDtDefines.Logger.LogCommand(false, m_sectionManagementPasswordDlg.GetType().FullName, "Result[{0}]", m_sectionManagementPasswordDlg.DialogResult);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.displaySectionManagementPasswordDialog");
            }
        }

        /// <summary>
        /// Clicked OK button.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void OKButtonClickHandler(object i_sender, RoutedEventArgs io_e)
        {
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("OKButtonClickHandler"), string.Empty);
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartEditorDialogPrint");
            bool isInputPasswordFailure = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.OKButtonClickHandler");
                if (copySpinValidate())
                {
                    bool isPrintRangeOk = checkPrintRange();
                    if (isPrintRangeOk)
                    {
                        // If it can be settled as a print record, Change a value.
                        if (PrintData.VariablePrintRecordSelected.SelectedItem != DtVariablePrintRecordSelected.NormalPrint)
                        {
                            // If it is the variable printing mode, the check of an address cell is carried out.
                            if (m_isVariablePrintModeFlg && !isExistVariableDBFieldInPrintRange())
                            {
                                // [message] No address cell exists. Do you want to print?　　[OK]/[cancel]
                                DtMessageResult result = CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0061");
                                // YES prints without record data. NO keeps the dialog open. Any
                                // other result leaves the selected records unchanged and
                                // continues.
                                if (result == DtMessageResult.Yes)
                                {
                                    // Set null to non-print, if pushed ok button.
                                    VariablePrintData = null;
                                }
                                else if (result == DtMessageResult.No)
                                {
                                    //Not to set closing, if pushed cancel button.
                                    isInputPasswordFailure = true;
                                }
                            }
                        }
                        else
                        {
                            // Set Null to printing DB, when [normal print] is selected.
                            VariablePrintData = null;
                        }

                        // isInputPasswordFailure also covers the user answering NO to the
                        // missing-address-cell prompt. In both cases the dialog stays open with no
                        // result.
                        if (!isInputPasswordFailure)
                        {
                            // The department ID and PIN check runs only when records will be
                            // printed. After Normal print, or after accepting printing without
                            // address cells, VariablePrintData is null and the check is skipped.
                            if (VariablePrintData != null)
                            {
                                // Check section management
                                CDtConfirmDepartmentIDInfo confirmDepartmentIDInfo = isConfirmDepartmentIDandPIN();

                                if (confirmDepartmentIDInfo.ConfirmType != CDtConfirmDepartmentIDInfo.DtResultType.NotConfirm)
                                {
                                    // An automatic close caused by a device change has already
                                    // been requested. So a ConfirmID result stops here instead
                                    // of opening the password dialog.
                                    if (confirmDepartmentIDInfo.ConfirmType == CDtConfirmDepartmentIDInfo.DtResultType.ConfirmID && m_isAutoVerifyAccountDetectDeviceChange)
                                    {
                                        isInputPasswordFailure = true;
                                    }
                                    else
                                    {
                                        displaySectionManagementPasswordDialog(confirmDepartmentIDInfo.AccountID, confirmDepartmentIDInfo.PassWord);

                                        // Only an explicit false counts as a failure.
                                        if (m_sectionManagementPasswordDlg.DialogResult == false)
                                        {

                                            isInputPasswordFailure = true;
                                        }
                                    }
                                }
                            }
                            if (!isInputPasswordFailure)
                            {
                                // When PrintData is setted, set 'false'.
                                // When printier properties is changed, set 'true'.
                                if (m_isPropertyDialogResultOk)
                                {
                                    // Checks the changes of the DEVMODE.
                                    DtChangeDevModeStatus changeRequired = isChangeDevModeNecessary();
                                    if (changeRequired != DtChangeDevModeStatus.NotNecessary)
                                    {
                                        // Flag check
                                        bool bDoChange = true;
                                        if (changeRequired == DtChangeDevModeStatus.Necessary)
                                        {
                                            // Because a condition of print is changed.Does there change it? 
                                            DtMessageResult result = CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0060", CDtCommonMessageBox.FormatWarningCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.DevmodeChangeWarning, CultureInfo.InvariantCulture)));
                                            // Any answer other than OK keeps the current DEVMODE,
                                            // but printing still goes ahead.
                                            if (result != DtMessageResult.OK)
                                            {
                                                bDoChange = false;
                                            }
                                        }
                                        if (bDoChange)
                                        {
                                            changeDevModeFromPrinterProperty();
                                        }
                                    }
                                }
                                // When OK button is pressed, a dialog is closed.
                                DialogResult = true;
                            }
                        }
                    }
                }
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // The message ID depends on the print mode. The error code comes from the
                // exception's module and return code.
                if (!m_isVariablePrintModeFlg)
                {
                    CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0029", CDtCommonMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
                }
                else
                {
                    // It is variable print.
                    CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0043", CDtCommonMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
                }
                // When doing the print and the exception requests a close, a dialog is closed.
                Close();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Unexpected exceptions are reported with the fixed code 15 instead of exception
                // data.
                if (!m_isVariablePrintModeFlg)
                {
                    CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0029", CDtCommonMessageBox.FormatErrorCode("ICU", 15));
                }
                else
                {
                    // It is variable print.
                    CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0043", CDtCommonMessageBox.FormatErrorCode("ICU", 15));
                }
                // When doing the print and the exception requests a close, a dialog is closed.
                Close();
            }
            finally
            {
                // This cleanup runs on success, and also on failure when the password dialog was
                // verifying an account during a device change. In those cases the print dialog is
                // closed under a wait cursor and the password dialog flags are cleared.
                if (!isInputPasswordFailure || m_isDetectDeviceChangeVerifyAccount)
                {
                    if (m_isShowSectionManagementPasswordDialogFlg && m_isDetectDeviceChange)
                    {
                        changeWaitMouseCursor(true);
                        Close();
                        changeWaitMouseCursor(false);
                    }

                    m_isDetectDeviceChangeVerifyAccount = false;
                    m_isShowSectionManagementPasswordDialogFlg = false;

                }
                
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.OKButtonClickHandler");
            }
        }
        /// <summary>
        /// The wait cursor is set application-wide through Mouse.OverrideCursor. Clearing it only
        /// when set leaves an already cleared cursor alone.
        /// </summary>
        private static void changeWaitMouseCursor(bool i_changeWaitCursor)
        {
            if (i_changeWaitCursor)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Processing to change a print mode.
        /// </summary>
        private void changePrintMode()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.changePrintMode");

                // The display of a print record display.
                if (m_isVariablePrintModeFlg)
                {
                    // The visible/invisible setting of a variable-length print record display.
                    PrintRecordGroupBox.Visibility = Visibility.Visible;
                }
                else
                {
                    PrintRecordGroupBox.Visibility = Visibility.Collapsed;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.changePrintMode");
            }
        }

        /// <summary>
        /// Event at the time of push of the record selection button.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void recordSelectedButtonClickEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("recordSelectedButtonClickEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.recordSelectedButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                CDtVariableRecordDialog variableRecordDialog = new CDtVariableRecordDialog();
                // The dialog gets a copy of the table, so its editing or sorting never changes the
                // model's table.
                variableRecordDialog.VariableData = getVariableDataTable().Copy();
                // The sort header and direction are passed in and read back, so the record dialog
                // reopens with the user's last sort.
                variableRecordDialog.LastHeaderClicked = m_lastClickedHeader;
                variableRecordDialog.LastDirection = m_lastDirection;
                variableRecordDialog.SetVariableDataList(m_variableDataList);
                variableRecordDialog.Owner = this;
                // The height change of a dialog is enabled
                variableRecordDialog.IsResizable = true;
                // Maximize button display of a dialog
                variableRecordDialog.IsShowMaximizeBox = false;
                // Minimize button display of a dialog
                variableRecordDialog.IsShowMinimizeBox = false;
                variableRecordDialog.ShowDialog();
                // The selection and sort state are taken back however the record dialog was
                // closed.
                m_variableDataList = variableRecordDialog.VariableDataList;
                m_lastDirection = variableRecordDialog.LastDirection;
                m_lastClickedHeader = variableRecordDialog.LastHeaderClicked;
                // VariablePrintData is rebuilt so that it matches the returned selection.
                setVariablePrintData();

                
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Failures here are reported with code 83 instead of being rethrown.
                string errorCode = CDtCommonMessageBox.FormatErrorCode("ICU", 83);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.recordSelectedButtonClickEventHandler", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Print mode check event
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void selectedPrintModeCheckedEventHandler(object i_sender, System.ComponentModel.PropertyChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.selectedPrintModeCheckedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                // Only changes to SelectedItem update the button state and the record list.
                if (io_e.PropertyName.Equals(CDtVriableRecordSelectedRadioButtonData.PROPERTY_NAME_SELECTED_ITEM))
                {
                    recordSelectedButtonChangeEnabled();
                    setVariablePrintData();

                }
                
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Failures here are reported with code 84 instead of being rethrown.
                string errorCode = CDtCommonMessageBox.FormatErrorCode("ICU", 84);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0028", errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.selectedPrintModeCheckedEventHandler", "Result1 = {0}", io_e);
            }
        }
        /// <summary>
        /// Initialization of a variable print record table.
        /// </summary>
        private void initializeVariablePrintDataTable()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.initializeVariablePrintDataTable"); 
                //Get the print data
                DataTable variableDataTable = getVariableDataTable();
                // Assemble print data.
                m_variableDataList = new List<int>();
                // Every row starts out selected. For example, 3 rows give {0, 1, 2}, and an empty
                // table gives an empty list.
                for (int row = 0; row < variableDataTable.Rows.Count; row++)
                {
                    m_variableDataList.Add(row);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.initializeVariablePrintDataTable");
            }
        }

        /// <summary>
        /// Set the print data which variableis printed.
        /// </summary>
        private void setVariablePrintData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.setVariablePrintData"); 
                // Assemble print data.
                  IList<int> resultPrintRecord = new List<int>();
                // Normal print means no record data, so VariablePrintData is null.
                if (PrintData.VariablePrintRecordSelected.SelectedItem == DtVariablePrintRecordSelected.NormalPrint)
                {
                    //No variable-length data is included a print record display, if [Normal print] is arranged.
                    VariablePrintData = null;
                }
                else if (PrintData.VariablePrintRecordSelected.SelectedItem == DtVariablePrintRecordSelected.AllSelectPrint)
                {
                    // Set avainst target of print to all over sections if [All print] is selected.
                    int printDataRowNum = getVariableDataTable().Rows.Count;
                    // All records means the row indexes 0 to Rows.Count - 1. For example, 4 rows
                    // give {0, 1, 2, 3}.
                    for (int printDataIndex = 0; printDataIndex < printDataRowNum; printDataIndex++)
                    {
                        resultPrintRecord.Add(printDataIndex);
                    }
                    // Sort the print data to the user setting order.
                    resultPrintRecord.OrderBy(p => p);

                    VariablePrintData = resultPrintRecord;
                }
                else
                {
                    // Assemble print data.
                    foreach (int printData in m_variableDataList)
                    {
                        resultPrintRecord.Add(printData);
                    }
                    // Sort the print data to the user setting order.
                    resultPrintRecord.OrderBy(p => p);
                    VariablePrintData = resultPrintRecord;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.setVariablePrintData");
            }
        }

        /// <summary>
        /// Processing to change active situations of [print record colllection] 
        /// </summary>
        private void recordSelectedButtonChangeEnabled()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.recordSelectedButtonChangeEnabled");

                //only [selected print] 
                if (PrintData.VariablePrintRecordSelected.SelectedItem == DtVariablePrintRecordSelected.RecordSelectPrint)
                {
                    RecordSelectedButton.IsEnabled = true;
                }
                else
                {
                    RecordSelectedButton.IsEnabled = false;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.recordSelectedButtonChangeEnabled");
            }
        }

        /// <summary>
        /// Clicked Properties button.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        [System.Security.SecurityCritical]
        private void PropertiesButtonClickHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("PropertiesButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.PropertiesButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                // Check input value
                if (copySpinValidate())
                {
                    // The flag stops a second properties window from opening while one is already
                    // shown.
                    if (!this.m_isShowPrinterPropertyDialog)
                    {
                        m_isShowPrinterPropertyDialog = true;

                        // The WPF window handle is passed as the owner so the properties window is
                        // parented to this dialog.
                        System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
                        m_printerPropertyAdaptor.OwnerWindowHandle = helper.Handle;
                        // Convert.ToInt16 on the decimal copy count throws OverflowException
                        // outside the Int16 range (above 32767). The general catch turns that into
                        // the properties error message and clears the flag. The copies value is
                        // validated first for this reason.
                        m_printerPropertyAdaptor.Copies = Convert.ToInt16(_printData.Copies);
                        // ShowDialogAsync returns immediately. The dialog stays disabled under a
                        // wait cursor until printerPropertyAdaptorClosedEventHandler re-enables
                        // it.
                        m_printerPropertyAdaptor.ShowDialogAsync();
                        Mouse.OverrideCursor = Cursors.Wait;
                        //Disable the dialog
                        IsEnabled = false;
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                m_isShowPrinterPropertyDialog = false;
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                m_isShowPrinterPropertyDialog = false;
                CDtDefines.Logger.LogErrorException(e);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));

            }
            catch (Exception e)
            {
                m_isShowPrinterPropertyDialog = false;
                CDtDefines.Logger.LogErrorException(e);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.ShowPrinterPropertyDialogError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // The flag is false here only when opening failed. A device change noticed
                // meanwhile then closes the dialog, and the wait cursor is cleared.
                if (!m_isShowPrinterPropertyDialog)
                {
                    if (m_isDetectDeviceChange)
                    {
                        m_isDetectDeviceChange = false;
                        Mouse.OverrideCursor = Cursors.Wait;
                        Close(); //Close window when device change
                    }

                    if (Mouse.OverrideCursor != null)
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.PropertiesButtonClickHandler", "Result1 = {0}", io_e);
            }
        }
        
        /// <summary>
        /// Event at the time of load completion.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void LoadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.LoadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                // Since input focus is obtained asynchronously, this processing is described here.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner);

                // Print device name
                SelectPrinterTextBlock.Text = getPrinterName();

                // Initialize PrintData from current device status.
                CDtCurrentPrinterStatus currentDevice = getCurrentPrinterStatus();
                // With no status returned, the status fields keep their current values.
                if (currentDevice != null)
                {
                    _printData.PrinterStatus = currentDevice.Status;
                    _printData.PrinterModelName = currentDevice.ModelName;
                    _printData.PrinterLocation = currentDevice.Location;
                    _printData.PrinterComment = currentDevice.Comments;
                }

                // Set the copy setting value.
                initializeCopies();

                // Initialize flags
                m_isShowPrinterPropertyDialog = false;
                m_isDetectDeviceChange = false;

                changePrintMode();

                //Decide whether Print record is printed at the time of the variable print.
                if (m_isVariablePrintModeFlg)
                {
                    // The initialization of a variable print record table.
                    initializeVariablePrintDataTable();
                    // Set print data to the class member.
                    setVariablePrintData();
                    // [All print] is selected as initial value.
                    PrintData.VariablePrintRecordSelected.SelectedItem = DtVariablePrintRecordSelected.AllSelectPrint;
                    // Processing to change active situations of [print record colllection] 
                    recordSelectedButtonChangeEnabled();
                }

                // Copies gets the input focus.
                CopiesnumericUpDownCtrl.Focus();
                // Initial value of copies is the minimum value.
                CopiesnumericUpDownCtrl.InitiliazeValue = PrintData.CopiesMin;


                // The adaptor is created on the document model's task scheduler. It is read right
                // after RunNew returns, so the delegate must have finished by then.
                Action invoker = delegate()
                {
                    // Get PrinterPropertyAdaptor
                    m_printerPropertyAdaptor = DocumentOutput.GetPrinterPropertyAdaptor(DesktopDocumentModel.TaskScheduler);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);

                // If no adaptor is returned, it is never started or ended, and ClosingEventHandler
                // skips it.
                if (m_printerPropertyAdaptor != null)
                {
                    // Register Closed event handler
                    m_printerPropertyAdaptor.Closed += new EventHandler(printerPropertyAdaptorClosedEventHandler);
                    
                    // Start process of printer property adapter.
                    m_printerPropertyAdaptor.StartProcess();
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.SelectPrinterError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.LoadedEventHandler", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Copies setting initialization
        /// </summary>
        private void initializeCopies()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.initializeCopies");
                // CopiesMax must be set before the label is built, because the label shows it.
                _printData.CopiesMax = getMaxCopies();
                // Set here, not bound in the markup: a bound CopiesMax (1 until now) would clamp the copies already
                // given (Copies) when the spin box's template is applied, before Loaded.
                CopiesnumericUpDownCtrl.MaxValue = _printData.CopiesMax;
                //Copies max Replaced by the actual value
                CopiesRange.Content = FindResource("GL_ITE_1008_0005");
                string copiesRangeString = Convert.ToString(CopiesRange.Content, CultureInfo.InvariantCulture);
                CopiesRange.Content = string.Format(CultureInfo.InvariantCulture, copiesRangeString, _printData.CopiesMax);
                initializeDeviceCopies();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.initializeCopies");
            }
        }

        /// <summary>
        /// Event at the time of close.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void ClosingEventHandler(object i_sender, CancelEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.ClosingEventHandler");

                // While the printer properties window is open the close is cancelled. For this
                // reason DeviceSettingChange closes the adaptor first and leaves the print
                // dialog's own close to the adaptor's Closed handler.
                if (m_printerPropertyAdaptor != null && m_printerPropertyAdaptor.IsShow)
                {
                    io_e.Cancel = true;
                    return;
                }

                // Removes event handler
                CopiesnumericUpDownCtrl.PreviewLostKeyboardFocus -= copySpinPreviewLostKeyboardFocus;

                // EndProcess runs only when the close was not cancelled above, so the adaptor
                // process stays alive while its window is shown.
                if (null != m_printerPropertyAdaptor)
                {
                    m_printerPropertyAdaptor.EndProcess();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.ClosingEventHandler");
            }
        }

        /// <summary>
        /// Sets focus on the input field of copy number when Copies key is pressed.
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="io_e">Events time</param>
        private void CopiesLabelAccessKeyPressedEventHandler(object i_sender, AccessKeyPressedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.CopiesLabelAccessKeyPressedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                
                CopiesnumericUpDownCtrl.Focus();
                CopiesnumericUpDownCtrl.SelectAll();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.CopiesLabelAccessKeyPressedEventHandler", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Dialog texts update and enable/disable change of Copies edit control.
        /// </summary>
        [System.Security.SecurityCritical]
        private void updateDlgStringsAndEnableChange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.updateDlgStringsAndEnableChange");

                string sTitle = string.Empty;
                string sDevGroupLabel = string.Empty;
                string sDevLabel = string.Empty;
                string sRngGroupLabel = string.Empty;
                string sRngLabel = string.Empty;
                string sPrintLabel = string.Empty;

                bool isFax = isFaxDevice();

                // For a fax device the copies group is disabled and the fax texts are used.
                if (isFax)
                {
                    sTitle = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0020") as string); ;
                    sDevGroupLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0021") as string); ;
                    sRngGroupLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0022") as string); ;
                    this.CopiesGroupBox.IsEnabled = false;  // Enable/Disable
                }
                else
                {
                    // The variable print mode only changes the title. The group labels are shared.
                    if (m_isVariablePrintModeFlg)
                    {
                        sTitle = string.Format(CultureInfo.CurrentCulture,System.Windows.Application.Current.FindResource("GL_ITE_1008_0023") as string);
                    }
                    else
                    {
                        sTitle = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0001") as string);
                    }
                    sDevGroupLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0013") as string);
                    sRngGroupLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0018") as string);
                    this.CopiesGroupBox.IsEnabled = true;   // Enable/Disable
                }

                sDevLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0002") as string);
                sRngLabel = string.Format(CultureInfo.CurrentCulture,System.Windows.Application.Current.FindResource("GL_ITE_1008_0006") as string);
                sPrintLabel = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_ITE_1008_0011") as string);

                // string data update
                Title = sTitle;
                this.DeviceGroupBox.Header = sDevGroupLabel;
                this.DeviceLable.Content = sDevLabel;
                this.RangeGroupBox.Header = sRngGroupLabel;
                this.RangeLable.Content = sRngLabel;
                this.PrintButton.Content = sPrintLabel;

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.updateDlgStringsAndEnableChange");
            }
        }

        /// <summary>
        /// Check whether no conditions print range is input.
        /// </summary>
        /// <returns>Whether the value is right</returns>
        private bool checkPrintRange()
        {
            bool result = false;
            CDtOutputRange range = new CDtOutputRange();
            // int.MinValue means "no error so far". Any other value is the warning code to show.
            int errorID = int.MinValue;
            string msgID = string.Empty;
            switch (PrintData.SelectedPrintRange.ID)
            {
                // Range IDs map as follows: 1 is the selected pages mode, 2 is optional pages, and
                // every other ID means all pages.
                case 1: // Selected pages
                    range.RangeMode = DtOutputRangeMode.DtSearch;
                    msgID = "MG_ITE_0058";
                    break;
                case 2: // Optional pages
                    range.RangeMode = DtOutputRangeMode.DtIndex;
                    msgID = "MG_ITE_0193";
                    break;
                default: // All pages
                    range.RangeMode = DtOutputRangeMode.DtAll;
                    break;
            }

            if (range.RangeMode != DtOutputRangeMode.DtAll)
            {
                // check selected pages string value
                if ((string.IsNullOrEmpty(PrintRangeTextBox.Text)))
                {
                    errorID = 87;
                }
                else
                {
                    range.RangeValue = PrintRangeTextBox.Text;
                }
            }
            // check input value
            if (errorID == int.MinValue)
            {
                DtCheckOutputRangeResult checkResult = m_checkoutputRangeHandler.Invoke(range);
                switch (checkResult)
                {
                    // The codes are 88 for out of range, 89 for an invalid value, and 88 with
                    // message MG_ITE_0195 for a value that does not exist. Any other result
                    // passes.
                    case DtCheckOutputRangeResult.InvalidRange: // * out of range 
                        errorID = 88;
                        break;
                    case DtCheckOutputRangeResult.InvalidCharacter: // * invalid value
                        errorID = 89;
                        break;
                    case DtCheckOutputRangeResult.EmptyChapter: // * not exist value
                        msgID = "MG_ITE_0195";
                        errorID = 88;
                        break;
                }
            }

            if (errorID == int.MinValue)
            {
                result = true;
            }
            else
            {
                string errorCode = CDtCommonMessageBox.FormatWarningCode("ICU", errorID);
                CDtCommonMessageBox.ShowMessageBox(this, msgID, errorCode);
                // On failure, focus goes back to the range box with its text selected.
                Keyboard.Focus(PrintRangeTextBox);
                PrintRangeTextBox.SelectAll();
            }
            return result;
        }

        /// <summary>
        /// Gets print device name
        /// </summary>
        /// <returns>device name</returns>
        private string getPrinterName()
        {
            string printerName = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.getPrinterName");
                // Every model call in this class goes through the document model's task scheduler.
                // The captured local is read after RunNew returns, so the call has completed by
                // then.
                Action invoker = delegate() { printerName = DesktopDocumentModel.GetPrinterName(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.getPrinterName", "Return = {0}", printerName);
            }
            return printerName;
        }

        /// <summary>
        /// Gets print device's max copies value.
        /// </summary>
        /// <returns>device's max copies value.</returns>
        private short getMaxCopies()
        {
            short maxCopies = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.getMaxCopies");
                Action invoker = delegate() { maxCopies = DesktopDocumentModel.GetMaxCopies(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.getMaxCopies", "Return = {0}", maxCopies);
            }
            return maxCopies;
        }

        /// <summary>
        /// Gets print device's status class.
        /// </summary>
        /// <returns>Status class</returns>
        private CDtCurrentPrinterStatus getCurrentPrinterStatus()
        {
            CDtCurrentPrinterStatus currentPrinterStatus = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.getCurrentPrinterStatus");
                Action invoker = delegate() { currentPrinterStatus = DocumentOutput.GetCurrentPrinterStatus(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.getCurrentPrinterStatus", "Return = {0}", currentPrinterStatus);
            }
            return currentPrinterStatus;
        }

        /// <summary>
        /// Recover device copies.
        /// </summary>
        private void initializeDeviceCopies()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.initialzieDeviceCopies");
                Action invoker = delegate() { DocumentOutput.InitializeDeviceCopies(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.initialzieDeviceCopies");
            }
        }

        /// <summary>
        /// Gets fax device setting
        /// </summary>
        /// <returns>fax device setting</returns>
        private bool isFaxDevice()
        {
            bool isFax = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.isFaxDevice");
                Action invoker = delegate() { isFax = DocumentOutput.IsFax(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.isFaxDevice", "Return = {0}", isFax);
            }
            return isFax;
        }

        /// <summary>
        /// Gets whether exists variable DB field in print range
        /// </summary>
        /// <returns>Whether exists or not</returns>
        private bool isExistVariableDBFieldInPrintRange()
        {
            bool isExistVariable = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.isExistVariableDBFieldInPrintRange");
                Action invoker = delegate() { isExistVariable = DocumentOutput.IsExistVariableDBFieldInPrintRange(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.isExistVariableDBFieldInPrintRange", "Return = {0}", isExistVariable);
            }
            return isExistVariable;
        }
        /// <summary>
        /// Check whether is confirm department ID and PIN
        /// </summary>
        /// <returns>Confirm department ID and PIN</returns>
        private CDtConfirmDepartmentIDInfo isConfirmDepartmentIDandPIN()
        {
            CDtConfirmDepartmentIDInfo confirmDepartmentIDInfo = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.isConfirmDepartmentIDandPIN");
                Action invoker = delegate() { confirmDepartmentIDInfo = DocumentOutput.IsConfirmDepartmentIDandPIN(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                // The literal name is logged instead of the object, so the account ID and password
                // it holds stay out of the log.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.isConfirmDepartmentIDandPIN", "Return = {0}", "confirmDepartmentIDInfo");
            }
            return confirmDepartmentIDInfo;
        }
        /// <summary>
        /// Public printer property adaptor dialog's finished event handler.
        /// (This event is used for showing the result of changing printer property such as paper size,...)
        /// </summary>
        /// <param name="i_sender">Events sender</param>
        /// <param name="i_args">Events time</param>
        private void printerPropertyAdaptorClosedEventHandler(object i_sender, EventArgs i_args)
        {
            // Checks is device change detected
            bool isDetectDeviceChange = m_isDetectDeviceChange;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.printerPropertyAdaptorClosedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                if (m_printerPropertyAdaptor.DialogResult.HasValue)
                {
                    //Gets dialog result
                    m_isPropertyDialogResultOk = m_printerPropertyAdaptor.DialogResult.Value;
                    if (m_isPropertyDialogResultOk)
                    {
                        short copies = m_printerPropertyAdaptor.Copies;
                        // A copy count of 0 from the adaptor falls back to the minimum. For
                        // example, 0 becomes CopiesMin, while 5 stays 5.
                        if (copies == 0)
                        {
                            copies = (short)PrintData.CopiesMin;
                        }
                        // set copy value to print data
                        if (_printData.Copies != Convert.ToDecimal(copies, CultureInfo.InvariantCulture))
                        {
                            _printData.Copies = Convert.ToDecimal(copies, CultureInfo.InvariantCulture);
                        }
                    }
                }
                else if(m_printerPropertyAdaptor.Exception != null)
                {
                    // An InvalidOperationException from the adaptor forces this dialog to close,
                    // even without a device change notice.
                    if (m_printerPropertyAdaptor.Exception is InvalidOperationException)
                    {
                        // The dialog is closed when InvalidOperationException is thrown.
                        // Saves flag to local variable because m_isDetectDeviceChange flag will be reset in finally block.
                        isDetectDeviceChange = true;
                    }
                            
                    // Re-throws the exception
                    throw m_printerPropertyAdaptor.Exception;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)  // catch remaining errors
            {
                CDtDefines.Logger.LogErrorException(e);
                //Shows modal dialog after showed the dialog by printer property adapter is closed.
                CDtCommonMessageBox.ShowMessageBox(this, "MG_ITE_0057", CDtCommonMessageBox.FormatErrorCode("ICU", Convert.ToInt32(CDtDefines.DtErrorCode.ShowPrinterPropertyDialogError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // This order matters. The dialog is re-enabled and the change flag cleared before
                // Close runs. The show flag and cursor are reset afterwards, so every path leaves
                // the dialog usable or closed.
                this.IsEnabled = true;
                m_isDetectDeviceChange = false;

                if (isDetectDeviceChange)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Close();
                }
                m_isShowPrinterPropertyDialog = false;

                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.printerPropertyAdaptorClosedEventHandler");
            }
        }

        /// <summary>
        /// Checks whether devmode change is necessary.
        /// </summary>
        /// <returns>check result</returns>
        private DtChangeDevModeStatus isChangeDevModeNecessary()
        {
            DtChangeDevModeStatus changeDevModeStatus = DtChangeDevModeStatus.NotNecessary;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.isChangeDevModeNecessary");
                Action invoker = delegate() { changeDevModeStatus = DocumentOutput.IsChangeDevmodeNecessary(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.isChangeDevModeNecessary", "Return = {0}", changeDevModeStatus);
            }
            return changeDevModeStatus;
        }

        /// <summary>
        /// Change devmode from printer properties
        /// </summary>
        private void changeDevModeFromPrinterProperty()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.changeDevModeFromPrinterProperty");
                Action invoker = delegate() { DocumentOutput.ChangeDevModeFromPrinterProperty(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.changeDevModeFromPrinterProperty");
            }
        }

        /// <summary>
        /// Gets variable data table
        /// </summary>
        /// <returns>variable data table</returns>
        private DataTable getVariableDataTable()
        {
            DataTable variableDataTable = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintDialog.getVariableDataTable");
                Action invoker = delegate() { variableDataTable = VariableSettings.GetVariableDataTable(); };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, invoker);
            }
            finally
            {
                // The table is logged by name only, not by content.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintDialog.getVariableDataTable", "Return = {0}", "variableDataTable");
            }
            return  variableDataTable;
        }
    }
}
