/*
 * A dialog for adding or editing an auto-execution folder: the user picks a folder and chooses
 * whether its documents are converted to PDF or printed, with detailed settings for either. The
 * constructor reads a five-element object array from the dialog data; when both a type and
 * existing settings are given, the dialog works in edit mode and the type cannot be changed.
 * Detailed edits go into working copies (m_newPrintSettings, m_newConvertPdfSettings). The OK
 * handler copies these into the public settings only after validation passes, so Cancel leaves the
 * committed settings as they were. After the window loads, the radio for the loaded type is
 * checked.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.Dialog
{
    public partial class CDtAutoExecutionFolderSettingDialog : CDtDialogBase
    {
        /// <summary>
        /// Stays true unless the constructor receives both a type and settings. The OK handler
        /// checks for an empty or already registered folder only while this is true.
        /// </summary>
        private bool m_isAddFolder = true;
        /// <summary>
        /// AutoExecutionType returns this when neither radio is checked. The load handler also uses
        /// it to decide which radio to check.
        /// </summary>
        private DtAutoExecutionType m_loadedAutoExecutionType = DtAutoExecutionType.ConvertPdf;
        private bool m_isSuspended = true;
        /// <summary>
        /// Starts with an empty printer name. The print radio handler fills that name in when it is
        /// still empty.
        /// </summary>
        private CDtAutoExecutionPrintSettings m_printSettings = new CDtAutoExecutionPrintSettings(string.Empty, true, "DefaultPrintTemplate.iwbt", false);
        private string m_cabinetPath = string.Empty;

        private CDtLogicViewModel m_logicViewModel;
        /// <summary>
        /// These working copies are cloned from the committed settings on the first edit. They
        /// replace the committed settings only when OK succeeds.
        /// </summary>
        private CDtAutoExecutionPrintSettings m_newPrintSettings;
        private CDtAutoExecutionConvertPdfSettings m_newConvertPdfSettings;
        private CDtAutoExecutionConvertPdfSettings m_convertPdfSettings;

        public DtAutoExecutionType AutoExecutionType
        {
            get
            {
                // The checked radio takes precedence. The loaded type is only a fallback before
                // the load handler has checked a radio.
                if (m_convertPdfRadioButton.IsChecked == true)
                {
                    return DtAutoExecutionType.ConvertPdf;
                }
                if (m_printRadioButton.IsChecked == true)
                {
                    return DtAutoExecutionType.Print;
                }
                return m_loadedAutoExecutionType;
            }
        }
        public bool IsSuspended
        {
            get { return m_isSuspended; }
        }
        public CDtAutoExecutionPrintSettings PrintSettings
        {
            get { return m_printSettings; }
        }
        public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings
        {
            get { return m_convertPdfSettings; }
        }
        public string CabinetPath
        {
            get { return m_cabinetPath; }
        }

        public CDtAutoExecutionFolderSettingDialog(CDtDialogData dialogData)
            : base(dialogData)
        {
            this.InitializeComponent();
            // Default PDF settings are built first, so ConvertPdfSettings is not null in add mode
            // or when the array has an unexpected shape.
            this.m_convertPdfSettings = createDefaultConvertPdfSettings();
            object[] data = dialogData?.IndividualData as object[];
            // Expected layout: [0] folder path, [1] execution type, [2] bool for the reference
            // button, [3] logic view model, [4] existing settings. Any other length skips all of
            // this, including focus and the view model.
            if (data != null && data.Length == 5)
            {
                this.m_folderPath.Text = data[0] as string;
                // Both the type and the settings must be present for edit mode. With only one of
                // them, the dialog behaves as add mode.
                if (data[1] != null && data[4] != null)
                {
                    this.m_isAddFolder = false;
                    this.m_convertPdfRadioButton.IsEnabled = false;
                    this.m_printRadioButton.IsEnabled = false;

                    if (data[1].Equals(DtAutoExecutionType.ConvertPdf))
                    {
                        this.m_loadedAutoExecutionType = DtAutoExecutionType.ConvertPdf;
                        this.m_convertPdfSettings = data[4] as CDtAutoExecutionConvertPdfSettings;
                    }
                    else if (data[1].Equals(DtAutoExecutionType.Print))
                    {
                        this.m_loadedAutoExecutionType = DtAutoExecutionType.Print;
                        this.m_printSettings = data[4] as CDtAutoExecutionPrintSettings;

                        // The saved printer must still be installed. If it is missing, the user is
                        // warned and only the working copy is moved to another printer; the
                        // committed name changes only when OK is pressed.
                        IList<string> printers = getPrinterNames();
                        if (printers != null && printers.Count > 0)
                        {
                            if (!printers.Contains(this.m_printSettings.PrinterName))
                            {
                                CDtBrowserMessageBoxHelper.ShowMessageBox(
                                    this,
                                    CDtBrowserMessageBoxHelper.GetMessageData(
                                        "MG_OTB_0013",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty("911")
                                    )
                                );
                                if (this.m_newPrintSettings == null)
                                {
                                    this.m_newPrintSettings = new CDtAutoExecutionPrintSettings();
                                    this.m_printSettings.CopyTo(this.m_newPrintSettings);
                                }
                                using (PrintDocument doc = new PrintDocument())
                                {
                                    // Prefers the system default printer if it is in the list,
                                    // otherwise the first listed name. Example: saved "P1", list
                                    // ["A","B"], default "B" gives "B"; with default "C" it gives
                                    // "A".
                                    if (printers.Contains(doc.PrinterSettings.PrinterName))
                                    {
                                        this.m_newPrintSettings.PrinterName = doc.PrinterSettings.PrinterName;
                                    }
                                    else
                                    {
                                        this.m_newPrintSettings.PrinterName = printers[0];
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no usable printer, a print entry cannot be edited. Closing is
                            // attached to Loaded, so the dialog shuts with a false result as soon
                            // as it is shown.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                this,
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FLV_0019",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("901")
                                )
                            );
                            this.Loaded += (s, e) =>
                            {
                                this.DialogResult = false;
                                this.Close();
                            };
                        }
                    }
                }
                // The cast assumes element 2 is a boxed bool. The button's state then decides
                // which control gets focus.
                this.m_referenceButton.IsEnabled = (bool)data[2];

                if (this.m_referenceButton.IsEnabled)
                {
                    this.m_referenceButton.Focus();
                }
                else
                {
                    this.m_folderPath.Focus();
                }
                // Kept for the PDF/A confirmation shown after the PDF settings dialog.
                m_logicViewModel = data[3] as CDtLogicViewModel;
            }
        }

        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Any loaded type other than Print falls back to checking the PDF conversion
                // radio.
                if (this.m_loadedAutoExecutionType == DtAutoExecutionType.Print)
                {
                    this.m_printRadioButton.IsChecked = true;
                }
                else
                {
                    this.m_convertPdfRadioButton.IsChecked = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {

        }
        private void windowContentRenderedEventHandler(object sender, EventArgs e)
        {
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            CDtBrowserUtility.DisableMinimizeButton(this);
        }
        /// <summary>
        /// Lets the user pick a folder through the browser dialog. A selection is accepted only if
        /// it is a folder item whose library cabinet allows auto execution.
        /// </summary>
        private void referenceButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            CDtFolderBrowserDialog dialog = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                dialog = new CDtFolderBrowserDialog();

                dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0064_0015");
                if (dialog.ShowBrowserDialog(this).Equals(DtBrowserDialogResult.OK))
                {
                    // This is assigned before the checks below. The cabinet path therefore keeps
                    // the chosen root even when the folder is rejected and the text box is left
                    // unchanged.
                    m_cabinetPath = dialog.SelectedRootDirectoryPath;

                    IDtViewItemInfo itemInfo = dialog.SelectedViewItemInfo;
                    // Anything other than a folder wrapper, for example a document item, is
                    // rejected with a message.
                    if (!(itemInfo is CDtFolderItemWrapper))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_AEF_0009",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("001")
                            )
                        );
                        return;
                    }
                    CDtLibraryData libraryData = CDtLibraryManager.GetInstance().GetLibrary(this.m_cabinetPath);
                    CDtCabinet cabinetInfo = null;
                    if (libraryData != null)
                    {
                        cabinetInfo = CDtGetInitialDataMethodArgument.GetCabinet(libraryData);
                    }
                    // A missing library or cabinet is treated the same as a cabinet that does not
                    // allow auto execution.
                    if (cabinetInfo == null || !CDtCabinetCheckCommon.CanAutoExecutionLibrary(cabinetInfo))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_AEF_0012",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("011")
                            )
                        );
                        return;
                    }
                    // The folder path is only written after both checks pass.
                    m_folderPath.Text = itemInfo.Location;
                }
            }
            finally
            {
                // Runs in finally, so the browser dialog is disposed on the early returns as well.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Opens the detailed settings dialog for the currently selected type. Results are written
        /// into that type's working copy, which is created from the committed settings if it does
        /// not exist yet.
        /// </summary>
        private void detailedSettingsButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            if (this.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
            {
                CDtPdfSettingsData settings = null;
                if (this.m_newConvertPdfSettings == null)
                {
                    this.m_newConvertPdfSettings = new CDtAutoExecutionConvertPdfSettings();
                    this.m_convertPdfSettings.CopyTo(this.m_newConvertPdfSettings);
                }
                try
                {
                    // Starts from the PartialData template and overlays the working copy's values.
                    // If reading the template throws CDtPdfSettingException, the RequiredItem
                    // template is used as is, without the overlay.
                    settings = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.PartialData) as CDtPdfSettingsData;

                    settings.ConvertPdfAVersion = this.m_newConvertPdfSettings.PdfAVersion;
                    settings.SelectedCompressionSettings = this.m_newConvertPdfSettings.PdfCompressionSetting;
                    settings.IsLinearized = this.m_newConvertPdfSettings.IsLinearized;
                    settings.IsUnembeddedFont = this.m_newConvertPdfSettings.IsUnembeddedFont;
                    settings.IsConvertImagedPdf = this.m_newConvertPdfSettings.IsConvertImagePdf;
                    settings.IsTextRecognize = this.m_newConvertPdfSettings.IsTextRecognize;
                    settings.SelectedOCRLanguage = this.m_newConvertPdfSettings.OCRLanguage;
                    settings.ImagedPdfSetting.SelectedColorSetting = this.m_newConvertPdfSettings.ImageColorMode;
                    settings.ImagedPdfSetting.SelectedResolutionSetting = this.m_newConvertPdfSettings.ImageResolution;
                    settings.IsOrientationCorrection = this.m_newConvertPdfSettings.IsOrientationCorrection;
                    settings.IsSkewCorrection = this.m_newConvertPdfSettings.IsSkewCorrection;
                }
                catch (CDtPdfSettingException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    settings = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.RequiredItem) as CDtPdfSettingsData;
                }

                CDtPdfSettingDialog PdfSettingsDialog = new CDtPdfSettingDialog(this, settings, DtTiffSettingType.PartialData);
                PdfSettingsDialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0035_0048");

                PdfSettingsDialog.ShowDialog();

                // A null DialogResult counts as cancelled.
                if (PdfSettingsDialog.DialogResult ?? false)
                {
                    // An extra PDF/A confirmation runs after the settings dialog. Only a result
                    // other than Cancel stores the new settings; Cancel discards them even though
                    // the settings dialog was accepted.
                    DtBrowserDialogResult result = CDtConvertPdfManager.ShowPdfAConvertSettingMessage(PdfSettingsDialog.PdfSettingsData, this.m_logicViewModel, this);
                    bool dialogResult = true;
                    if (result.Equals(DtBrowserDialogResult.Cancel))
                    {
                        dialogResult = false;
                    }
                    if (dialogResult)
                    {
                        this.m_newConvertPdfSettings.SetPdfSettingsData(PdfSettingsDialog.PdfSettingsData);
                    }
                }
            }
            else if (this.AutoExecutionType.Equals(DtAutoExecutionType.Print))
            {
                // This list can be null or empty. It is passed unchanged to the print settings
                // dialog.
                IList<string> printers = getPrinterNames();
                if (this.m_newPrintSettings == null)
                {
                    this.m_newPrintSettings = new CDtAutoExecutionPrintSettings();
                    this.m_printSettings.CopyTo(this.m_newPrintSettings);
                }
                // The element order must match what the print settings dialog reads from its
                // individual data.
                object[] individualData = new object[]
                    {
                        printers,
                        m_newPrintSettings.PrinterName,
                        m_newPrintSettings.IsUseTemplate,
                        m_newPrintSettings.TemplateFileName,
                        m_newPrintSettings.IsPrintAnnotation
                    };
                CDtDialogData data = new CDtDialogData(this, null, null, individualData);
                CDtAutoExecutionPrintSettingsDialog autoExecutionPrintSettingsDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoExecutionPrintSettingsDialog), data) as CDtAutoExecutionPrintSettingsDialog;

                autoExecutionPrintSettingsDialog.ShowDialog();

                if (autoExecutionPrintSettingsDialog.DialogResult ?? false)
                {
                    this.m_newPrintSettings.SetPrintSettingsData(
                        autoExecutionPrintSettingsDialog.PrinterName,
                        autoExecutionPrintSettingsDialog.IsUseTemplate,
                        autoExecutionPrintSettingsDialog.TemplateFileName,
                        autoExecutionPrintSettingsDialog.IsPrintAnnotation);

                    // Refreshes the printer label so it shows the newly chosen printer.
                    showPrinterName();
                }
            }
        }

        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // The folder checks apply only when adding. In edit mode the folder is neither
            // required nor checked for duplicates.
            if (this.m_isAddFolder)
            {
                if (string.IsNullOrEmpty(m_folderPath.Text))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_AEF_0010",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("021")
                        )
                    );
                    return;
                }
                // A non-null target for the same path means the folder is already registered, so a
                // duplicate is refused.
                if (CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(m_folderPath.Text) != null)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_AEF_0008",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("031")
                        )
                    );
                    return;
                }
            }
            // Printing needs a printer name. An empty name in either the working copy or the
            // committed settings blocks OK.
            if (this.m_printRadioButton.IsChecked == true)
            {
                if (
                    (this.m_newPrintSettings != null && string.IsNullOrEmpty(this.m_newPrintSettings.PrinterName)) ||
                    ((this.m_printSettings != null && string.IsNullOrEmpty(this.m_printSettings.PrinterName)))
                )
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("041")
                        )
                    );
                    return;
                }
            }
            // The working copies are committed only here, after every check has passed. A copy
            // that was never created leaves its committed settings unchanged.
            if (this.m_newPrintSettings != null)
            {
                this.m_printSettings = this.m_newPrintSettings;
            }
            if (this.m_newConvertPdfSettings != null)
            {
                this.m_convertPdfSettings = this.m_newConvertPdfSettings;
            }
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Lists usable printers. If enumerating installed printers throws Win32Exception, it logs
        /// the error and returns null. Otherwise it keeps names with valid drivers, sorts them, and
        /// passes them through GetPrinterDevices; the result may be empty.
        /// </summary>
        private static IList<string> getPrinterNames()
        {
            PrinterSettings.StringCollection installedPrinters = null;
            try
            {
                installedPrinters = PrinterSettings.InstalledPrinters;
            }
            catch (Win32Exception ex)
            {
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                return null;
            }
            IList<string> printerList = new List<string>();
            foreach (string printerName in installedPrinters)
            {
                printerList.Add(printerName);
            }
            List<string> printerDevices = new List<string>(CDtPrinterUtility.GetValidDriverDevices(printerList));
            // Sorting happens before the final filter, so index 0 used elsewhere is the first name
            // in sorted order.
            printerDevices.Sort();
            return CDtPrinterUtility.GetPrinterDevices(printerDevices, true, false);
        }

        /// <summary>
        /// Fills in a missing printer name only. It tries the system default first, replaces it
        /// with the first listed printer if the default is not in the list, and sets an empty name
        /// when no printers are found. Example: default "X", list ["A","B"] gives "A".
        /// </summary>
        private void printRadioButtonCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.m_printSettings.PrinterName))
            {
                using (PrintDocument doc = new PrintDocument())
                {
                    this.m_printSettings.PrinterName = doc.PrinterSettings.PrinterName;
                }
                IList<string> printers = getPrinterNames();
                if (printers != null && printers.Count > 0)
                {
                    if (!printers.Contains(this.m_printSettings.PrinterName))
                    {
                        this.m_printSettings.PrinterName = printers[0];
                    }
                }
                else
                {
                    // An empty name here makes the OK handler refuse printing until a printer is
                    // chosen.
                    this.m_printSettings.PrinterName = string.Empty;
                }
            }
            showPrinterName();
        }
        private void showPrinterName()
        {
            // The Collapsed check makes this run only once. The label is shown, capped in width by
            // the radio and button widths, and the window grows by the label's height.
            if (this.m_printerName.Visibility == Visibility.Collapsed)
            {
                this.m_printerName.Visibility = Visibility.Visible;
                this.m_printerName.MaxWidth = this.m_printRadioButton.ActualWidth + this.m_detailedSettingsButton.ActualWidth - this.m_printerName.Margin.Left / 2.0;
                this.Height += this.m_printerName.Height;
            }
            // The working copy is shown in preference to the committed settings, so the label
            // reflects unsaved edits.
            string printerName = this.m_newPrintSettings != null ? this.m_newPrintSettings.PrinterName : this.m_printSettings.PrinterName;
            this.m_printerName.Text = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0065_0010", printerName);

        }

        /// <summary>
        /// Builds PDF settings from the field values of a new CDtPdfSettingXmlData. Its
        /// compression, color and resolution values are cast to the enum types the auto-execution
        /// settings expect.
        /// </summary>
        private static CDtAutoExecutionConvertPdfSettings createDefaultConvertPdfSettings()
        {
            CDtPdfSettingXmlData pdfData = new CDtPdfSettingXmlData();
            return new CDtAutoExecutionConvertPdfSettings(
                pdfData.ConvertPdfAVersion, (DtPdfCompressionSettings)pdfData.SelectedCompressionSettings, pdfData.IsLinearized, pdfData.IsUnembeddedFont, pdfData.IsConvertImagedPdf, pdfData.IsTextRecognize, pdfData.SelectedOCRLanguage,
                (DocumentModel.Common.OutputSettings.DtImageColorMode)pdfData.ImagedSelectedColor, (DtTiffDpiSettingType)pdfData.ImagedSelectedResolution, pdfData.IsOrientationCorrection, pdfData.IsSkewCorrection
            );
        }
    }
}
