using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CommonFileDialog;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    using CDtItemControlData = Selnevel.elroVo.CommonUI.PdfSettingDialog.CDtItemControlData;

    /// <summary>
    /// Used to provide the saving dialog.
    /// </summary>
    public class CDtCommonSaveFileDialog : CDtFileDialogExtend, IDisposable
    {
        //--------------------------------------------------------------
        #region Constants
        //--------------------------------------------------------------
        /// <summary>Short name of the current class</summary>
        private const string LOG_CLASSNAME = "CDtCommonSaveFileDialog.";
        /// <summary>Default extension of TIFF</summary>
        private const string DEFAULT_TIFF_EXTENSION = ".tiff";
        /// <summary>Default extension of JPEG</summary>
        private const string DEFAULT_JPEG_EXTENSION = ".jpg";
        /// <summary>Max savefilename length.</summary>
        private const int MAX_FILENAME = 255;
        #endregion

        //--------------------------------------------------------------
        #region Constructor/Destructor
        //--------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_dialogData">Data of save file dialog</param>
        public CDtCommonSaveFileDialog(CDtCommonSaveFileDialogData i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonSaveFileDialog.CDtCommonSaveFileDialog", "Argument1 = {0}", new object[] { i_dialogData });

                // Checked before anything else, because every property below reads through
                // m_dialogData.
                if (i_dialogData == null)
                {
                    throw new ArgumentNullException("i_dialogData");
                }
                
                // Must be set before initializeExportRange, which reads SupportedExportRangeMode
                // from it.
                m_dialogData = i_dialogData;

                // Creates CommonFileDialog before InitializeComponent hooks FilterChanged, which
                // writes to it. Its default title is replaced below from TitleId.
                System.Windows.Forms.SaveFileDialog fileDialog = defaultSaveFileDialog();

                // Calculate Condrol's Point and Size
                InitializeComponent();
                
                // Set "Detail..." Button name
                _btnDetail.Text = Application.Current.FindResource("GL_ITE_1016_0003") as string;
                
                // Set control value from CDtCommonSaveFileDialogData
                fileDialog.Title = Application.Current.FindResource(i_dialogData.TitleId) as string;
                fileDialog.DefaultExt = i_dialogData.DefaultExt;
                // Filter must be set before createFilterTable and GetFormatFromIndex, since both
                // parse CommonFileDialog.Filter.
                fileDialog.Filter = i_dialogData.Filter;
                fileDialog.FilterIndex = i_dialogData.FilterIndex;
                fileDialog.InitialDirectory = i_dialogData.InitialDirectory;

                // Set a default value for Page Selection Combo from Initial Settings Data
                initializeExportRange();

                // Link the processing.
                if (i_dialogData.DialogType == DtDialogType.Save)
                {
                    // Each dialog type gets its own FileOk validation; any other type adds no
                    // FileOk check.
                    fileDialog.FileOk += new CancelEventHandler(save_FileOk);
                }
                else if (i_dialogData.DialogType == DtDialogType.Export
                        || i_dialogData.DialogType == DtDialogType.WORDExport
                        || i_dialogData.DialogType == DtDialogType.EXCELExport)
                {
                    fileDialog.FileOk += new CancelEventHandler(exportPdf_FileOk);
                }
                else if (i_dialogData.DialogType == DtDialogType.ImageExport)
                {
                    fileDialog.FileOk += new CancelEventHandler(exportImageFileOk);
                }

                // Create filter table
                createFilterTable();

                // fill save dialogdata ifnot yet fill.
                if (String.IsNullOrEmpty(fileDialog.DefaultExt))
                {
                    // FilterIndex is 1-based, so index 2 reads row 1. Only the first extension of
                    // that row becomes the default, e.g. ".doc" for [".doc", ".docx"].
                    if (fileDialog.FilterIndex <= m_filterTable.Count)
                    {
                        IList<string> extFilterList = m_filterTable[fileDialog.FilterIndex - 1];
                        if (extFilterList != null)
                        {
                            fileDialog.DefaultExt = extFilterList.FirstOrDefault();
                        }
                    }
                }
                // Sets the detail button visibility for the initially selected filter.
                FileDlgEnableOkBtn = GetFormatFromIndex(i_dialogData.FilterIndex);

                // Localized label texts can be wider than the designer layout. The AutoSize widths
                // are known here because initializeExportRange has already set the texts. Example:
                // a label at 115 with width 120 ends at 235; adding s_margin 7 gives 242 > 229, so
                // the combo moves to 242.
                if (_labelExportRange.Location.X + _labelExportRange.Width + s_margin > _cbxExportRange.Location.X)
                {
                    _cbxExportRange.Left = _labelExportRange.Location.X + _labelExportRange.Width + s_margin;
                }
                // Keeps s_margin between the combo and the detail button. Continuing the example:
                // 242 + 350 + 7 = 599 > 586, so the width becomes 586 - 242 - 7 = 337.
                if ((_cbxExportRange.Location.X + _cbxExportRange.Width + s_margin) > _btnDetail.Location.X)
                {
                    _cbxExportRange.Width = _btnDetail.Location.X - _cbxExportRange.Left - s_margin;
                }
                if ((_rangeLable.Location.X + _rangeLable.Width + s_margin) > _rangetextBox.Location.X)
                {
                    _rangetextBox.Left = _rangeLable.Location.X + _rangeLable.Width + s_margin;

                    // After the text box moves, its right edge is clamped to s_margin inside the
                    // panel width.
                    if (_rangetextBox.Left + _rangetextBox.Width > Width - s_margin)
                    {
                        _rangetextBox.Width = Width - s_margin - _rangetextBox.Left;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASSNAME + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

                // The base cleanup runs in Dispose(bool); this class itself only sets m_disposed.
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// called when a form is deleted or when the destructor is called.
        /// </summary>
        /// <param name="disposing">Delete true when both managed and unmanaged resources are deleted. Falseimeans that only a managed resource is free.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { disposing });

                if (!m_disposed)
                {
                    m_disposed = true;
                }
            }
            finally
            {
                // Base cleanup sits in finally so it still runs if logging throws.
                base.Dispose(disposing);
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        //--------------------------------------------------------------
        #region Properties
        //--------------------------------------------------------------
        /// <summary>
        /// Gets the method used to check output range.
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler
        {
            get
            {
                return m_dialogData.CheckExportRangeHandler;
            }
        }

        /// <summary>
        /// Gets whether PDF can be encrypted now.
        /// </summary>
        public bool CanEncryptOperation
        {
            get
            {
                return m_dialogData.CanEncryptOperation;
            }
        }

        /// <summary>
        /// Gets save file path.
        /// </summary>
        private string SaveFilePath
        {
            get
            {
                return m_dialogData.SaveFilePath;
            }
        }

        /// <summary>
        /// Gets the file path of the Save File Dialog.
        /// </summary>
        private string InitialDirectory
        {
            get
            {
                return m_dialogData.InitialDirectory;
            }
        }
        
        /// <summary>
        /// Gets the type of save form.
        /// </summary>
        private DtDialogType DialogType
        {
            get
            {
                return m_dialogData.DialogType;
            }
        }

        /// <summary>
        /// Gets the ExportRange setting which is supported.
        /// </summary>
        private DtOutputRangeMode SupportedExportRangeMode
        {
            get
            {
                return m_dialogData.SupportedExportRangeMode;
            }
        }

        public ObservableCollection<CDtItemControlData> ExportRangeList
        {
            get
            {
                return this._exportRangeList;
            }
        }

        /// <summary>
        /// Follows the combo selection and keeps its default value until a selection is made.
        /// </summary>
        public DtOutputRangeMode SelectedExportRangeMode
        {
            get;
            private set;
        }

        public string ExportRange
        {
            get
            {
                return this._exportRange;
            }
            set
            {
                if (!string.Equals(this._exportRange, value))
                {
                    this._exportRange = value;
                }
            }
        }

        /// <summary>
        /// Gets the PDF settings. PDF settings are obtained by PDF settings dialog, but these are not
        /// necessarily set by the user in this dialog.
        /// </summary>
        public CDtPdfSettingsData PdfSettingData
        {
            get
            {
                int index = getDetailSettingDataIndex(typeof(CDtPdfSettingsData));
                if (index != -1)
                {
                    return DetailSettingDataList[index] as CDtPdfSettingsData;
                }
                return null;
            }
            private set
            {
                // Writes only into an existing CDtPdfSettingsData slot. When DetailSettingDataList
                // holds none, the assigned value is dropped and the getter keeps returning null.
                int index = getDetailSettingDataIndex(typeof(CDtPdfSettingsData));
                if (index != -1)
                {
                    DetailSettingDataList[index] = value;
                }
            }
        }

        /// <summary>
        /// Gets the OOXML settings. OOXML settings are obtained by PDF settings dialog, but these are not
        /// necessarily set by the user in this dialog.
        /// </summary>
        private Selnevel.elroVo.CommonUI.SettingDialog.CDtOOXmlSettingsData OOXmlSettingData
        {
            get
            {
                int index = getDetailSettingDataIndex(typeof(Selnevel.elroVo.CommonUI.SettingDialog.CDtOOXmlSettingsData));
                if (index != -1)
                {
                    return DetailSettingDataList[index] as Selnevel.elroVo.CommonUI.SettingDialog.CDtOOXmlSettingsData;
                }
                return null;
            }
            set
            {
                // Same rule as PdfSettingData: the value is kept only if an OOXml settings entry
                // already exists in the list.
                int index = getDetailSettingDataIndex(typeof(Selnevel.elroVo.CommonUI.SettingDialog.CDtOOXmlSettingsData));
                if (index != -1)
                {
                    DetailSettingDataList[index] = value;
                }
            }
        }

        /// <summary>
        /// Gets the data for the settings dialog.
        /// </summary>
        public IList<object> DetailSettingDataList
        {
            get
            {
                return m_dialogData.DetailSettingDataList;
            }
        }

        /// <summary>
        /// Gets the settings needed to export.
        /// </summary>
        public object ExportDetailSettingData
        {
            get
            {
                object exportData = null;
                int index = -1;

                DtDetailSettingsControlType type = getCurrentFileType();
                if (type == DtDetailSettingsControlType.Tiff)
                {
                    index = getDetailSettingDataIndex(typeof(CDtTiffSettingsData));
                }
                else if (type == DtDetailSettingsControlType.Jpeg)
                {
                    index = getDetailSettingDataIndex(typeof(CDtJpegSettingsData));
                }
                else if (DetailSettingDataList.Count == 1)
                {
                    // For non-image types, an entry is returned only when the list holds exactly
                    // one. With none or several, the result is null.
                    index = 0;
                }

                if (index != -1)
                {
                    exportData = DetailSettingDataList[index];
                }

                return exportData;
            }
        }

        /// <summary>
        /// Gets whether the detailed settings dialog for export is executed.
        /// </summary>
        public bool IsExecutedDetailSetting
        {
            get;
            private set;
        }
        #endregion

        //--------------------------------------------------------------
        #region Methods private
        //--------------------------------------------------------------
        /// <summary>
        /// Sets the initial value of a common message box.
        /// </summary>
        /// <returns>Saving dialog</returns>
        private System.Windows.Forms.SaveFileDialog defaultSaveFileDialog()
        {
            this.CommonFileDialog = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

                // OverwritePrompt is turned off below because checkFile asks before overwriting,
                // after its own read-only, lock and access checks.
                this.CommonFileDialog = new System.Windows.Forms.SaveFileDialog();

                // A value indicating whether the dialog box automatically adds an extension to the file name if the user omits the extension.
                this.CommonFileDialog.AddExtension = true;
                // A value indicating whether the dialog box automatically upgrades its appearance and behavior.
                this.CommonFileDialog.AutoUpgradeEnabled = false;
                // A value indicating whether the dialog box displays a warning if the user specifies a file name that does not exist.
                this.CommonFileDialog.CheckFileExists = false;
                // A value indicating whether the dialog box displays a warning if the user specifies a path that does not exist.
                this.CommonFileDialog.CheckPathExists = true;
                // A value indicating whether the dialog box prompts the user for permission to create a file that does not exist.
                this.CommonFileDialog.CreatePrompt = false;
                // Gets or sets a value indicating whether the dialog box returns the location of the file referenced by the shortcut or whether it returns the location of the shortcut (.lnk).
                this.CommonFileDialog.DereferenceLinks = true;
                // A value indicating whether the dialog box displays a warning if the user specifies a file name that already exists.
                this.CommonFileDialog.OverwritePrompt = false;
                // A value indicating whether the dialog box restores the current directory before closing.
                this.CommonFileDialog.RestoreDirectory = true;
                // Shows Help (Hidden)
                this.CommonFileDialog.ShowHelp = false;
                // Gets or sets a value indicating whether the dialog box supports displaying and saving files that have multiple file name extensions.
                this.CommonFileDialog.SupportMultiDottedExtensions = false;
                
                //Dialog title
                this.CommonFileDialog.Title = Application.Current.FindResource("GL_ITE_1016_0001") as string;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { CommonFileDialog });
            }

            return this.CommonFileDialog;
        }

        /// <summary>
        /// Initializes the Export Range.
        /// </summary>
        private void initializeExportRange()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCommonSaveFileDialog.initializeExportRange");

                // Non visible control when no export range is supported
                if (this.SupportedExportRangeMode == default(DtOutputRangeMode))
                {
                    this._cbxExportRange.Hide();
                    this._labelExportRange.Hide();
                    this._rangeExplanationLabel.Hide();
                    this._rangeLable.Hide();
                    this._rangetextBox.Hide();
                    return;
                }

                this._labelExportRange.Text = Application.Current.FindResource("GL_ITE_1016_0004") as string;
                this._labelExportRange.Show();
                this._cbxExportRange.Show();
                this._rangeLable.Text = Application.Current.FindResource("GL_ITE_1016_0007") as string;

                // The range label and text box start hidden; ExportRangeSelectionChanged shows
                // them for Select, ShowOnly and Favorite.
                this._rangeLable.Hide();
                this._rangetextBox.Hide();
                this._rangeExplanationLabel.Show();

                CDtItemControlData exportRange = null;
                // Entries are added in this fixed order, so the combo lists All, Favorite, Select
                // and ShowOnly, limited to the supported subset.
                if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtAll))
                {
                    exportRange = new CDtItemControlData();
                    exportRange.ID = (int)DtOutputRangeMode.DtAll;
                    exportRange.Name = Application.Current.FindResource("GL_ITE_1016_0005") as string;
                    this.ExportRangeList.Add(exportRange);
                }
                if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtIndex))
                {
                    exportRange = new CDtItemControlData();
                    exportRange.ID = (int)DtOutputRangeMode.DtIndex;
                    exportRange.Name = Application.Current.FindResource("GL_ITE_1016_0018") as string;
                    this.ExportRangeList.Add(exportRange);
                }
                if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtSearch))
                {
                    exportRange = new CDtItemControlData();
                    exportRange.ID = (int)DtOutputRangeMode.DtSearch;
                    exportRange.Name = Application.Current.FindResource("GL_ITE_1016_0006") as string;
                    this.ExportRangeList.Add(exportRange);
                }
                if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtRange))
                {
                    exportRange = new CDtItemControlData();
                    exportRange.ID = (int)DtOutputRangeMode.DtRange;
                    exportRange.Name = Application.Current.FindResource("GL_ITE_1016_0012") as string;
                    this.ExportRangeList.Add(exportRange);
                }

                // DisplayMember and ValueMember are set before DataSource, so binding uses them
                // from the first item.
                this._cbxExportRange.DisplayMember = "Name";
                this._cbxExportRange.ValueMember = "ID";
                this._cbxExportRange.DataSource = this.ExportRangeList;
                // Index 0 is the first supported entry. That is "Export All" only when the All
                // flag is set.
                this._cbxExportRange.SelectedIndex = 0; // Initial Selection = "Export All"
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCommonSaveFileDialog.initializeExportRange");
            }
        }

        /// <summary>
        /// Processing is executed when the file save dialog File OK is selected.
        /// </summary>
        /// <param name="i_sender">Parameter passed by the OK button event handler</param>
        /// <param name="i_e">Parameter passed by the OK button event handler</param>
        private void save_FileOk(object i_sender, CancelEventArgs i_e)
        {
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartDialogFileSave");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_e });
                System.Windows.Forms.SaveFileDialog sfd = i_sender as System.Windows.Forms.SaveFileDialog;
                // Set before addExtension and checkFile, which show their messages with this
                // warning code.
                this.m_warningCode = CDtCommonMessageBox.FormatWarningCode("ICU", 7);

                // add file extension.
                int selectedIndex = sfd.FilterIndex - 1;
                // FilterIndex is 1-based. The guard skips the extension step when the filter table
                // has fewer rows, such as an empty table from a filter with an odd part count.
                if (m_filterTable.Count > selectedIndex)
                {
                    // The first extension of the selected row is the one appended; a name that
                    // already carries any extension of that row is kept.
                    sfd.FileName = addExtension(sfd.FileName, m_filterTable[selectedIndex].FirstOrDefault());				 
                }  

                // check file.
                checkFile(sfd.FileName);
            }
            catch (PathTooLongException exception)
            {
                // A too-long path from the remaining checks is reported the same way as in
                // addExtension.
                CDtDefines.Logger.LogErrorException(exception);
                CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0083", this.m_warningCode);
                i_e.Cancel = true;
            }
            catch (CDtCancelOperationException)
            {
                // The message was already shown where the exception was thrown, so cancelling only
                // keeps the file dialog open for another choice.
                i_e.Cancel = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);                
            }
        }

        /// <summary>
        /// Processing is executed when the PDF output file dialog File OK is selected.
        /// </summary>
        /// <param name="i_sender">Parameter passed by the OK button event handler</param>
        /// <param name="i_e">Parameter passed by the OK button event handler</param>
        private void exportPdf_FileOk(object i_sender, CancelEventArgs i_e)
        {
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartPdfExport");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_e });
                System.Windows.Forms.SaveFileDialog sfd = i_sender as System.Windows.Forms.SaveFileDialog;
                if (this.DialogType == DtDialogType.WORDExport || this.DialogType == DtDialogType.EXCELExport)
                {
                    // Word and Excel export share one warning code, and PDF export uses another.
                    this.m_warningCode = CDtCommonMessageBox.FormatWarningCode("ICU", 96);
                }
                else
                {
                    this.m_warningCode = CDtCommonMessageBox.FormatWarningCode("ICU", 16);
                }

                // The extension is fixed by the dialog type, not by the selected filter. The steps
                // run as extension, export range, file, then PDF settings, so an invalid range is
                // reported before any overwrite question.
                if (this.DialogType == DtDialogType.WORDExport)
                {
                    // add file extension.
                    sfd.FileName = addExtension(sfd.FileName, ".docx");
                }
                else if (this.DialogType == DtDialogType.EXCELExport)
                {
                    // add file extension.
                    sfd.FileName = addExtension(sfd.FileName, ".xlsx");
                }
                else
                {
                    // add file extension.
                    sfd.FileName = addExtension(sfd.FileName, ".pdf");
                }

                // Check Selected ExportRange
                this.checkExportRange();

                // check file.
                checkFile(sfd.FileName);

                // check Pdf setting
                if (this.DialogType == DtDialogType.Export && this.PdfSettingData != null)
                {
                    // Runs last and only for PDF export with settings present; it may reopen the
                    // PDF settings dialog.
                    checkPdfSettingsData();
                }
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0083", this.m_warningCode);
                i_e.Cancel = true;
            }
            catch (CDtCancelOperationException)
            {
                // As in save_FileOk: the user was already told, and Cancel keeps the dialog open.
                i_e.Cancel = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Processing is executed when the Image output file dialog File OK is selected.
        /// </summary>
        /// <param name="i_sender">Parameter passed by the OK button event handler</param>
        /// <param name="i_e">Parameter passed by the OK button event handler</param>
        private void exportImageFileOk(object i_sender, CancelEventArgs i_e)
        {
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartImageExport");
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("exportImageFileOk"), string.Empty);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + CIwLogger.GetMethodName("exportImageFileOk"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_e });
                
                System.Windows.Forms.SaveFileDialog sfd = i_sender as System.Windows.Forms.SaveFileDialog;
                this.m_warningCode = CDtCommonMessageBox.FormatWarningCode("ICU", 97);
                DtDetailSettingsControlType type = getCurrentFileType();
                
                // Add file extension
                if (type == DtDetailSettingsControlType.Tiff)
                {
                    // Only TIFF and JPEG get an extension appended; other file types keep the name
                    // as typed.
                    sfd.FileName = addExtension(sfd.FileName, DEFAULT_TIFF_EXTENSION);
                }
                else if (type == DtDetailSettingsControlType.Jpeg)
                {
                    sfd.FileName = addExtension(sfd.FileName, DEFAULT_JPEG_EXTENSION);
                }

                // Check Selected ExportRange
                this.checkExportRange();

                // check file.
                if (type == DtDetailSettingsControlType.Tiff)
                {
                    // Only a TIFF target goes through checkFile; a JPEG name is accepted without
                    // the read-only, lock and overwrite checks.
                    checkFile(sfd.FileName);
                }
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtCommonMessageBox.ShowMessageBox (this.getOwnerWindowHandle (), "MG_ITE_0083", this.m_warningCode);
                i_e.Cancel = true;
            }
            catch (CDtCancelOperationException)
            {
                i_e.Cancel = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + CIwLogger.GetMethodName("exportImageFileOk"));
            }
        }

        /// <summary>
        /// Check Selected ExportRange
        /// </summary>
        private void checkExportRange()
        {
            DtCheckOutputRangeResult result = DtCheckOutputRangeResult.Valid;
            string messageId = string.Empty;

            // Cleared first so that a failed check leaves ExportRange empty; it is set from the
            // text box only on success.
            this.ExportRange = string.Empty;
            // Without a handler the result stays Valid, the text box value is taken as it is, and
            // SelectedExportRangeMode is not set here.
            if (this.CheckExportRangeHandler != null)
            {
                CDtItemControlData rangeData = _cbxExportRange.SelectedItem as CDtItemControlData;
                DtOutputRangeMode mode = (DtOutputRangeMode)rangeData.ID;
                // Mode All makes no handler call and stays Valid. The other modes pass the text
                // box to the handler, each with its own error message.
                if (mode == DtOutputRangeMode.DtSearch)
                {
                    messageId = "MG_ITE_0107";
                    result = CheckExportRangeHandler(new CDtOutputRange(DtOutputRangeMode.DtSearch, this._rangetextBox.Text));
                }
                else if (mode == DtOutputRangeMode.DtRange)
                {
                    // Image export and PDF/Office export use different messages for a rejected
                    // ShowOnly range.
                    messageId = (this.DialogType == DtDialogType.ImageExport ? "MG_ITE_0172" : "MG_ITE_0197");
                    result = CheckExportRangeHandler(new CDtOutputRange(DtOutputRangeMode.DtRange, this._rangetextBox.Text));
                }
                else if (mode == DtOutputRangeMode.DtIndex)
                {
                    messageId = "MG_ITE_0192";
                    result = CheckExportRangeHandler(new CDtOutputRange(DtOutputRangeMode.DtIndex, this._rangetextBox.Text));
                }
                this.SelectedExportRangeMode = mode;
            }

            if (result == DtCheckOutputRangeResult.Valid)
            {
                this.ExportRange = this._rangetextBox.Text;
                return;
            }
            else if (result == DtCheckOutputRangeResult.EmptyChapter)
            {
                // EmptyChapter overrides the mode-specific message with a shared one; any other
                // invalid result keeps the mode's message.
                messageId = "MG_ITE_0194"; 
            }

            // Focus returns to the range text box so the user can correct it. The exception keeps
            // the file dialog open through the FileOk handler.
            CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), messageId, this.m_warningCode);
            this._rangetextBox.Focus();
            this._rangetextBox.SelectAll();
            throw new CDtCancelOperationException();
        }

        /// <summary>
        /// Processes when detail settings button has been clicked.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Data for the <see cref="EventHandler" /> event.</param>
        private void PDFDetailSettingButton_Click(object sender, EventArgs e)
        {
            if (this.DialogType == DtDialogType.WORDExport || this.DialogType == DtDialogType.EXCELExport)
            {
                // Word and Excel export use the OOXml settings dialog; its result replaces the
                // stored settings only on OK.
                CDtOOXmlSettingDialog dialog = new CDtOOXmlSettingDialog(getOwnerWindowHandle(), OOXmlSettingData);
                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    // Set true if the dialog returned "OK".
                    this.IsExecutedDetailSetting = true;
                    this.OOXmlSettingData = dialog.OOXmlSettingsData;
                }
            }
            else if (this.DialogType == DtDialogType.ImageExport)
            {
                showImageDetailDialog();
            }
            else
            {
                CDtPdfSettingDialog dialog = showPdfSettingDialog();
                if (dialog.DialogResult == true)
                {
                    // Set true if the dialog returned "OK".
                    this.IsExecutedDetailSetting = true;
                    this.PdfSettingData = dialog.PdfSettingsData;
                }
            }
        }

        /// <summary>
        /// Show the pdf detail setting dialog.
        /// </summary>
        /// <returns>Configuration dialog PDF.</returns>
        private CDtPdfSettingDialog showPdfSettingDialog()
        {
            CDtPdfSettingsData pdfSetting = null;
            // Without stored settings the dialog starts from defaults. Plain Export uses the
            // Simple item set and other types use Detailed, matching itemType below.
            if (this.PdfSettingData == null)
            {
                // If there is no initial setting, the output dialog menu data is generated from the default
                // logic according to the dialog type. 
                if (this.DialogType == DtDialogType.Export)
                {
                    pdfSetting = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData (null, DtTiffSettingType.Simple) as CDtPdfSettingsData;
                }
                else
                {
                    pdfSetting = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData (null);
                }
            }
            else
            {
                pdfSetting = this.PdfSettingData;
            }

            DtTiffSettingType itemType = DtTiffSettingType.Detailed;
            if (this.DialogType == DtDialogType.Export)
            {
                itemType = DtTiffSettingType.Simple;
            }
            // The dialog is returned after closing so the caller can read DialogResult and decide
            // whether to keep the edited settings.
            CDtPdfSettingDialog dialog = new CDtPdfSettingDialog(this.getOwnerWindowHandle(), pdfSetting, itemType, this.CanEncryptOperation);
            dialog.ShowDialog();
            return dialog;
        }

        /// <summary>
        /// Get the index of the setting file corresponding to the specified type.
        /// </summary>
        /// <param name="i_type">Type to be retrieved </param>
        /// <returns>If the file type is found in the dialog settings data, 
        /// This method returns the index of the settings data (read only)
        /// If not, it returns invalid value (-1).</returns>
        private int getDetailSettingDataIndex (Type i_type)
        {
            int index = -1;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + CIwLogger.GetMethodName("getDetailSettingDataIndex"), "Argument1 = {0}", new object[] { i_type });
               
                // Matches the exact runtime type, so subclasses are not found. A null entry throws
                // from GetType, and the catch below turns that into -1.
                var datas = from data in DetailSettingDataList
                                   where (data.GetType().Equals(i_type)) select data;
                if (datas != null && datas.Any())
                {
                    // When several entries share the type, the first one wins.
                    index = DetailSettingDataList.IndexOf(datas.First());
                }
            }
            catch (Exception exception) 
            {
                CDtDefines.Logger.LogErrorException(exception);
                index = -1;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + CIwLogger.GetMethodName("getDetailSettingDataIndex"), "Return = {0}", new object[] { index });
            }
            return index;
        }

        /// <summary>
        /// Displays the detailed setting dialog of the image.
        /// </summary>
        private void showImageDetailDialog()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + CIwLogger.GetMethodName("showImageDetailDialog"));
                DtDetailSettingsControlType type = getCurrentFileType();
                if (type == DtDetailSettingsControlType.Tiff)
                {
                    int index = getDetailSettingDataIndex (typeof(CDtTiffSettingsData));
                    if (index != -1)
                    {
                        CDtTiffSettingsData settingData = DetailSettingDataList[index] as CDtTiffSettingsData;
                        // The dialog edits a clone, so Cancel leaves the list entry untouched. On
                        // OK, a clone of the result replaces it.
                        CDtTiffSettingDialog dialog = new CDtTiffSettingDialog(getOwnerWindowHandle(), settingData.Clone() as CDtTiffSettingsData);
                        bool? result = dialog.ShowDialog();
                        CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
                        if (result.GetValueOrDefault(false))
                        {
                            this.IsExecutedDetailSetting = true;
                            DetailSettingDataList[index] = dialog.TiffSettingData.Clone();
                        }
                    }
                }
                else if (type == DtDetailSettingsControlType.Jpeg)
                {
                    int index = getDetailSettingDataIndex (typeof(CDtJpegSettingsData));
                    if (index != -1)
                    {
                        CDtJpegSettingsData settingData = DetailSettingDataList[index] as CDtJpegSettingsData;
                        // Same clone-on-edit rule as the TIFF branch.
                        CDtJpegSettingDialog dialog = new CDtJpegSettingDialog(getOwnerWindowHandle(), settingData.Clone() as CDtJpegSettingsData);
                        bool? result = dialog.ShowDialog();
                        CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
                        if (result.GetValueOrDefault(false))
                        {
                            this.IsExecutedDetailSetting = true;
                            DetailSettingDataList[index] = dialog.JpegSettingsData.Clone();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + CIwLogger.GetMethodName("showImageDetailDialog"));
            }
        }

        /// <summary>
        /// Updates the range input and its explanation when the export range selection changes.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event Argument</param>
        private void ExportRangeSelectionChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox cbx = sender as System.Windows.Forms.ComboBox;
            CDtItemControlData rangeData = cbx.SelectedItem as CDtItemControlData;

            if (rangeData != null)
            {
                DtOutputRangeMode mode = (DtOutputRangeMode)rangeData.ID;

                if (mode == DtOutputRangeMode.DtSearch)
                {
                    string tips = Application.Current.FindResource("GL_ITE_1016_0008") as string;
                    tips += Environment.NewLine;
                    tips += Application.Current.FindResource("GL_ITE_1016_0009") as string;
                    this._rangeExplanationLabel.Text = tips;
                    this._rangeLable.Show();
                    // Switching mode clears any typed range, so text entered under one mode never
                    // carries into another.
                    this._rangetextBox.Text = string.Empty;
                    this._rangetextBox.Show();
                }
                else if (mode == DtOutputRangeMode.DtRange)
                {
                    string tips = Application.Current.FindResource("GL_ITE_1016_0013") as string;
                    tips += Environment.NewLine;
                    tips += Application.Current.FindResource("GL_ITE_1016_0014") as string;
                    this._rangeExplanationLabel.Text = tips;
                    this._rangeLable.Show();
                    this._rangetextBox.Text = string.Empty;
                    this._rangetextBox.Show();
                }
                else if (mode == DtOutputRangeMode.DtIndex)
                {
                    string tips = Application.Current.FindResource("GL_ITE_1016_0008") as string;
                    tips += Environment.NewLine;
                    tips += Application.Current.FindResource("GL_ITE_1016_0019") as string;
                    this._rangeExplanationLabel.Text = tips;
                    this._rangeLable.Show();
                    this._rangetextBox.Text = string.Empty;
                    this._rangetextBox.Show();
                }
                else
                {
                    string tips = string.Empty;
                    // For All, the explanation hints at the range mode available: ShowOnly text
                    // wins over Select, and with neither the label is blank.
                    if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtRange))
                    {
                        tips = Application.Current.FindResource("GL_ITE_1016_0013") as string;
                    }
                    else if (this.SupportedExportRangeMode.HasFlag(DtOutputRangeMode.DtSearch))
                    {
                        tips = Application.Current.FindResource("GL_ITE_1016_0008") as string;
                    }
                    this._rangeExplanationLabel.Text = tips;
                    this._rangeLable.Hide();
                    this._rangetextBox.Hide();
                }
                // Recorded on every selection change, not only on OK; checkExportRange sets it
                // again when a handler exists.
                this.SelectedExportRangeMode = mode;
            }
        }

        /// <summary>
        /// Adds extension.
        /// </summary>
        /// <param name="i_filePath">File path</param>
        /// <param name="i_ext">Extension to be added</param>
        /// <returns>Path after adding extension</returns>
        private string addExtension(string i_filePath, string i_ext)
        {
            string saveFilePath = i_filePath;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_filePath, i_ext });

                // Nothing is done if the specified extension is the same as the extension given by the user.
                string useExt = Path.GetExtension(i_filePath);
                // Nothing is appended when the name already ends in the target extension (any
                // case) or in another extension of the same filter row. With ".pdf", "report"
                // becomes "report.pdf", "report.PDF" stays as it is, and "report.txt" becomes
                // "report.txt.pdf". With ".docx" and the row [".doc", ".docx"], "a.doc" stays.
                if (!containsFilterExtension(i_ext, useExt))
                {
                    saveFilePath += i_ext;
                    // Called only for the PathTooLongException it raises when the joined full path
                    // is too long; the returned path is not used.
                    Path.GetFullPath(saveFilePath); // if this path is long-fall, it throw PathTooLongException.
                }

                // This check runs even when nothing was appended. The file-name part alone may not
                // exceed MAX_FILENAME (255) characters.
                if (Path.GetFileName(saveFilePath).Length > MAX_FILENAME)
                {
                    throw new PathTooLongException();
                }
            }
            catch (PathTooLongException exception)
            {
                // A too-long path becomes a message here and then a CDtCancelOperationException.
                // The FileOk handlers turn that into Cancel, so the dialog stays open.
                CDtDefines.Logger.LogErrorException(exception);
                CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0083", this.m_warningCode);
                throw new CDtCancelOperationException();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { saveFilePath });
            }

            return saveFilePath;
        }

        /// <summary>
        /// Check file.
        /// </summary>
        /// <param name="i_selectedFilePath">Selected file path</param>
        private void checkFile(string i_selectedFilePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_selectedFilePath });
                // Error if read-only and the same file exists in another folder.
                if (File.Exists(i_selectedFilePath))
                {
                    // Read-only is tested before the write probe in getFileState, so a read-only
                    // file gets its own message rather than the access-denied one.
                    if (isReadOnly(i_selectedFilePath))
                    {
                        CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0020", this.m_warningCode);
                        throw new CDtCancelOperationException();
                    }

                    switch (getFileState(i_selectedFilePath, this.SaveFilePath))
                    {
                        case DtFileState.Use:
                            // An existing file in use is accepted only when it is the document's
                            // own SaveFilePath, compared case-insensitively. Any other path in use
                            // is refused.
                            if (!this.SaveFilePath.Equals(i_selectedFilePath, StringComparison.CurrentCultureIgnoreCase))
                            {
                                CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0021", this.m_warningCode);
                                throw new CDtCancelOperationException();
                            }
                            break;
                        case DtFileState.UnauthorizedAccess:
                            CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0022", this.m_warningCode);
                            throw new CDtCancelOperationException();
                    }

                    // The overwrite question comes last, after the read-only, lock and access
                    // checks pass, because OverwritePrompt is off on the dialog. It carries no
                    // warning code, and only No cancels.
                    DtMessageResult result = CDtCommonMessageBox.ShowMessageBox(this.getOwnerWindowHandle(), "MG_ITE_0023", string.Empty);
                    if (result == DtMessageResult.No)
                    {
                        throw new CDtCancelOperationException();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Check pdf settings data.
        /// </summary>
        private void checkPdfSettingsData()
        {
            CDtPdfSettingsData pdfSettingData;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", null);

                // If the password is required but passwordis not set,
                // it considered as there is no setting value and
                // shows the pdf detail setting dialog.
                pdfSettingData = this.PdfSettingData;
                // The caller guarantees PdfSettingData is not null. Values returned by the
                // reopened dialog are stored without being checked again.
                if ((pdfSettingData.RequireOpenDocumentPassword
                        && string.IsNullOrEmpty(pdfSettingData.OpenDocumentPassword))
                 || (pdfSettingData.RequireEditDocumentPassword
                        && string.IsNullOrEmpty(pdfSettingData.EditDocumentPassword)))
                {
                    CDtPdfSettingDialog dialog = showPdfSettingDialog();
                    if (dialog.DialogResult == true)
                    {
                        // Update the value held internally if the dialog returned "OK".
                        // It may be necessary to update the options of the output dialog.
                        this.IsExecutedDetailSetting = true;
                        this.PdfSettingData = dialog.PdfSettingsData;
                    }
                    else
                    {
                        // When pressed cancel button, save file dialog should be shown back again.
                        throw new CDtCancelOperationException();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Determines whether the specified file path is read-only.
        /// </summary>
        /// <param name="i_filePath">File path</param>
        /// <returns>True if read-only,if not false</returns>
        private static bool isReadOnly(string i_filePath)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_filePath });
                // Callers check File.Exists first; GetAttributes throws for a missing path.
                var attributes = File.GetAttributes(i_filePath);
                result = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// Gets the file state.
        /// </summary>
        /// <param name="i_selectedFilePath">Selected file path.</param>
        /// <param name="i_saveFilePath">Target save file path.</param>
        /// <returns>File state.</returns>
        private static DtFileState getFileState(string i_selectedFilePath, string i_saveFilePath)
        {
            DtFileState state = DtFileState.Normal;

            try
            {
                // File.OpenWrite opens the existing file without truncating it, and the handle is
                // closed at once, so the probe leaves the contents intact. A sharing violation
                // surfaces as IOException (Use), and denied access as UnauthorizedAccessException.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_selectedFilePath, i_saveFilePath });
               
                // If an exception (IOException or UnauthorizedAccessException) is not raised in this line,
                // considers that there is no problem because the file can be opened for writing.
                using (File.OpenWrite(i_selectedFilePath))
                {
                }

                // This comparison is ordinal and case-sensitive, unlike the one in checkFile. Only
                // a path that differs from SaveFilePath goes through the file-lock check.
                if (!string.Equals(i_selectedFilePath, i_saveFilePath))
                {
                    bool isLockedFile = checkLockedFile(i_selectedFilePath);
                    if (isLockedFile)
                    {
                        state = DtFileState.Use;
                    }
                }
            }
            catch (IOException exception)
            {
                // Any IOException while probing or locking, including one raised inside
                // checkLockedFile, is reported as Use.
                CDtDefines.Logger.LogErrorException(exception);
                state = DtFileState.Use;
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                state = DtFileState.UnauthorizedAccess;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { state });
            }
            return state;
        }

        /// <summary>
        /// When the file type changes, the extended form is also changed.
        /// Process when the FilterIndex of the class SaveFileDialog changes
        /// because it shares the control of the lower part with the derived file dialog.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Argument</param>
        private void FilterChanged(object sender, FilterChangedEventArgs e)
        {
            // It can be seen from the index of the selected file type whether to save it or not.
            FileDlgEnableOkBtn = GetFormatFromIndex(e.Index);

            // Set the corresponding FilterIndex to the file dialog of EventArgs..
            // In the class dialog of the standard file, this setting is automatically executed when an option
            // is selected on the user's order form.However, in the editing dialog,
            // explicitly notify the index of the selected file type.
            this.CommonFileDialog.FilterIndex = e.Index;
        }

        /// <summary>
        /// Checks if the input extension is a valid PDF file type.
        /// </summary>
        /// <param name="index">Selected index</param>
        /// <returns>True if a PDF file, if not false</returns>
        private bool GetFormatFromIndex(int index)
        {
            // Determine validity by checking out the extension from the selected ext index.
            string fileExtension = string.Empty;
            try
            {
                fileExtension = GetCurrentExtension(index);

                // Switch visibility of the_btnDetail button.
                switch (fileExtension)
                {
                    // Excluding iwb file types from the validity is required.
                    // iwb has an invalid value not only by the edit dialog, but also by the save dialog.
                    case "iwb":  // IWB
                        this._btnDetail.Hide();
                        break;
                    case "pdf":  // PDF
                        this._btnDetail.Show();
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                // When the extension cannot be read for this index, the detail button keeps its
                // state and true is still returned.
                return true;
            }
        }

        /// <summary>
        /// Gets by selecting file extension.
        /// </summary>
        /// <param name="index">Selected index</param>
        /// <returns>File extension</returns>
        private string GetCurrentExtension(int index)
        {
            string fileExtension = string.Empty;
            string[] filters = this.CommonFileDialog.Filter.Split('|');
            index--;    // -1 to normalize index value
            // Filter alternates description and pattern, and the decremented index n is 0-based,
            // so the pattern of entry n sits at 2n+1. Example: with "PDF (*.pdf)|*.pdf|Word
            // (*.doc;*.docx)|*.doc;*.docx", index 2 reads filters[3], and the text after its last
            // dot gives "docx".
            fileExtension = filters[(2 * index) + 1];
            int indexStart = fileExtension.LastIndexOf('.');
            // The extension comes back with no leading dot and lower-cased in the invariant
            // culture. The "iwb" and "pdf" cases in GetFormatFromIndex compare against this form.
            fileExtension = fileExtension.Substring(indexStart + 1).Trim().ToLower(CultureInfo.InvariantCulture);
            return fileExtension;
        }

        /// <summary>
        /// Filter table createion 
        /// </summary>
        private void createFilterTable()
        {
            this.m_filterTable = new List<List<string>>();

            string filters = this.CommonFileDialog.Filter;

            string[] splitedFilter = filters.Split('|');
            // Filter must split into description/pattern pairs. An odd part count leaves the table
            // empty, so save_FileOk skips the extension step and containsFilterExtension finds no
            // rows. Example: "PDF (*.pdf)|*.pdf|Word (*.doc;*.docx)|*.doc;*.docx" yields
            // [[".pdf"], [".doc", ".docx"]], and row = FilterIndex - 1.
            if (splitedFilter.Length % 2 == 0)  // even number match.
            {
                for (int i = 1; i < splitedFilter.Length; i += 2)
                {
                    List<string> filterList = new List<string>();
                    string[] splitedExtension = splitedFilter[i].Split(';');
                    foreach (string str in splitedExtension)
                    {
                        // Ex)
                        // "Text Files (*.txt)|*.txt"
                        // refer to splitedExtension created by splitedFilter[1] "*.txt".
                        // refer to str.Substring(...) from "*.txt" to ".txt".
                        string extension = str.Substring(str.LastIndexOf('.'));
                        filterList.Add(extension.ToLower(CultureInfo.CurrentCulture));
                    }
                    this.m_filterTable.Add(filterList);
                }
            }
        }

        /// <summary>
        /// Check if it is included in the default filter extension.
        /// </summary>
        /// <param name="i_defaultExtension">Default extension</param>
        /// <param name="i_checkExtension">Extension to check</param>
        /// <returns>Returns true if it is on the filter, returns false if it is not on the filter.</returns>
        private bool containsFilterExtension(string i_defaultExtension, string i_checkExtension)
        {
            bool result = false;

            // return true if defaultExtension is equal removerExtension.
            if (string.Compare(i_defaultExtension, i_checkExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                result = true;
            }
            else
            {
                // check extension list contain specify extension.
                var lowerDefaultExtension = i_defaultExtension.ToLower(CultureInfo.CurrentCulture);
                var compareExtension = i_checkExtension.ToLower(CultureInfo.CurrentCulture);
                var extFilterListQuery = from filterList in this.m_filterTable
                                         where filterList.Contains(lowerDefaultExtension)
                                         select filterList;
                if (extFilterListQuery != null && extFilterListQuery.Any())
                {
                    // Only the first row that lists the default extension is searched. An empty
                    // check extension (a name with no extension) never matches, so the default
                    // gets appended.
                    result = extFilterListQuery.First().Contains(compareExtension);
                }
            }

            return result; 
        }

        /// <summary>
        /// Determines which detailed setting data to return depending on the selected extension.
        /// </summary>
        /// <returns>Return data depending on the selected extension from the setting screen</returns>
        private DtDetailSettingsControlType getCurrentFileType()
        {
            Collection<CDtFileTypeData> fileTypeList = new Collection<CDtFileTypeData>();
            CDtBrowserFileUtility.SetFileTypeStringToData(this.CommonFileDialog.Filter, fileTypeList);
            // An empty parse means NoSettings; otherwise FilterIndex (1-based) selects the entry.
            if (fileTypeList == null || !fileTypeList.Any())
            {
                return DtDetailSettingsControlType.None;
            }
            return CDtBrowserFileUtility.ConvertExportType(fileTypeList[this.CommonFileDialog.FilterIndex - 1]);
        }

        /// <summary>
        /// Checks whether the specified file is locked by another user.
        /// </summary>
        /// <param name="i_selectedFilePath">Selected file path.</param>
        /// <returns>True if the file cannot be locked, if not false</returns>
        private static bool checkLockedFile(string i_selectedFilePath)
        {
            bool result = false;
            CDtFileLockManager fileLockMgr = null;
            try
            {
                fileLockMgr = new CDtFileLockManager();
                CDtFileInfo myFileInfo = new CDtFileInfo(i_selectedFilePath, false);
                DtFileLockResult fileLockRes = fileLockMgr.StartFileLockControl(myFileInfo);
                // Any result other than CanLock counts as locked, not only an outright failure.
                if (fileLockRes != DtFileLockResult.Success)
                {
                    result = true;
                }
                return result;
            }
            finally
            {
                if (fileLockMgr != null)
                {
                    // The lock taken by StartFileLockControl is always released, and the manager
                    // is disposed even if EndFileLockControl throws.
                    try
                    {
                        fileLockMgr.EndFileLockControl();
                    }
                    finally
                    {
                        fileLockMgr.Dispose();
                        fileLockMgr = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the handler of the owner window.
        /// </summary>
        /// <returns>Window handle</returns>
        private IntPtr getOwnerWindowHandle()
        {
            IntPtr handle = IntPtr.Zero;
            // Message boxes are parented to the owner's last active popup; without an Owner the
            // handle stays IntPtr.Zero.
            if (Owner != null)
            {
                WindowInteropHelper wih = new WindowInteropHelper(Owner);
                handle = NativeMethods.GetLastActivePopup(wih.Handle);
            }

            return handle;
        }
        #endregion

        //--------------------------------------------------------------
        #region InitializeComponent
        //--------------------------------------------------------------

        /// <summary>
        /// Initialize Control Point and Size
        /// </summary>
        private void InitializeComponent()
        {
            this._rangetextBox = new System.Windows.Forms.TextBox();
            this._rangeLable = new System.Windows.Forms.Label();
            this._cbxExportRange = new System.Windows.Forms.ComboBox();
            this._btnDetail = new System.Windows.Forms.Button();
            this._labelExportRange = new System.Windows.Forms.Label();
            this._rangeExplanationLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // _rangetextBox
            this._rangetextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)
                          );
            this._rangetextBox.Location = new System.Drawing.Point(229, 31);
            this._rangetextBox.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._rangetextBox.MaxLength = 255;
            this._rangetextBox.MinimumSize = new System.Drawing.Size(50, 4);
            this._rangetextBox.Name = "_rangetextBox";
            this._rangetextBox.Size = new System.Drawing.Size(350, 19);
            this._rangetextBox.TabIndex = 4;

            // _rangeLable
            this._rangeLable.AutoSize = true;
            this._rangeLable.Location = new System.Drawing.Point(115, 35);
            this._rangeLable.Margin = new System.Windows.Forms.Padding(115, 5, 0, 0);
            this._rangeLable.Name = "_rangeLable";
            this._rangeLable.Size = new System.Drawing.Size(0, 12);
            this._rangeLable.TabIndex = 3;

            // _cbxExportRange
            this._cbxExportRange.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)
                          );
            this._cbxExportRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbxExportRange.Location = new System.Drawing.Point(229, 6);
            this._cbxExportRange.Margin = new System.Windows.Forms.Padding(0, 6, 7, 0);
            this._cbxExportRange.MinimumSize = new System.Drawing.Size(50, 0);
            this._cbxExportRange.Name = "_cbxExportRange";
            this._cbxExportRange.Size = new System.Drawing.Size(350, 20);
            this._cbxExportRange.TabIndex = 1;
            this._cbxExportRange.SelectedValueChanged += new EventHandler(this.ExportRangeSelectionChanged);

            // _btnDetail
            this._btnDetail.Anchor = ((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Right)
                      );
            this._btnDetail.AutoSize = true;
            this._btnDetail.Location = new System.Drawing.Point(586, 3);
            this._btnDetail.Margin = new System.Windows.Forms.Padding(0, 3, 7, 0);
            this._btnDetail.Name = "_btnDetail";
            this._btnDetail.Size = new System.Drawing.Size(119, 23);
            this._btnDetail.TabIndex = 2;
            this._btnDetail.UseVisualStyleBackColor = true;
            this._btnDetail.Click += new System.EventHandler(this.PDFDetailSettingButton_Click);

            // _labelExportRange
            this._labelExportRange.AutoSize = true;
            this._labelExportRange.Location = new System.Drawing.Point(115, 7);
            this._labelExportRange.Margin = new System.Windows.Forms.Padding(115, 7, 0, 0);
            this._labelExportRange.Name = "_labelExportRange";
            this._labelExportRange.Size = new System.Drawing.Size(0, 12);
            this._labelExportRange.TabIndex = 0;

            // _rangeExplanationLabel
            this._rangeExplanationLabel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)
                          );

            this._rangeExplanationLabel.Location = new System.Drawing.Point(116, 57);
            this._rangeExplanationLabel.Margin = new System.Windows.Forms.Padding(115, 0, 0, 0);
            this._rangeExplanationLabel.Name = "_rangeExplanationLabel";
            this._rangeExplanationLabel.Size = new System.Drawing.Size(589, 36);
            this._rangeExplanationLabel.TabIndex = 5;
            this._rangeExplanationLabel.Visible = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.BackColor = System.Drawing.SystemColors.Control;

            this.Controls.Add(this._labelExportRange);
            this.Controls.Add(this._cbxExportRange);
            this.Controls.Add(this._btnDetail);
            this.Controls.Add(this._rangeLable);
            this.Controls.Add(this._rangetextBox);
            this.Controls.Add(this._rangeExplanationLabel);

            this.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.Name = "CDtCommonSaveFileDialog";
            this.Size = new System.Drawing.Size(712, 109);
            EventFilterChanged += new EventHandler<FilterChangedEventArgs>(this.FilterChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        //--------------------------------------------------------------
        #region Fields
        //--------------------------------------------------------------

        /// <summary>The warning code used for a message box.</summary>
        private string m_warningCode = string.Empty;

        /// <summary>
        /// Filled only by initializeExportRange and bound as the combo data source.
        /// </summary>
        private ObservableCollection<CDtItemControlData> _exportRangeList = new ObservableCollection<CDtItemControlData>();
        
        /// <summary>
        /// File filter information.
        /// </summary>
        private List<List<string>> m_filterTable;

        /// <summary>Data of save file dialog</summary>
        private CDtCommonSaveFileDialogData m_dialogData;

        /// <summary>
        /// Whether resources were deleted.
        /// </summary> 
        private bool m_disposed = false;  
        
        /// <summary>
        /// Null until checkExportRange first runs; after that it is empty unless the range check
        /// passed.
        /// </summary>
        private string _exportRange;
        private System.Windows.Forms.TextBox _rangetextBox;
        private System.Windows.Forms.ComboBox _cbxExportRange;
        private System.Windows.Forms.Label _labelExportRange;
        private System.Windows.Forms.Label _rangeLable;
        private System.Windows.Forms.Label _rangeExplanationLabel;
        private System.Windows.Forms.Button _btnDetail;

        /// <summary>
        /// This variable is the margin variable used in this Dialog when the Label control exceeded the selection box on the left.
        /// </summary>
        private static int s_margin = 7;
        #endregion

        //--------------------------------------------------------------
        #region Enums/Classes
        //--------------------------------------------------------------
        /// <summary>
        /// This is a state for specifying a file.
        /// </summary>
        private enum DtFileState
        {
            /// <summary>
            /// Normal means writable and not locked. Use means open elsewhere or the lock could not
            /// be obtained. UnauthorizedAccess means write access was denied.
            /// </summary>
            Normal = 0,

            Use,

            UnauthorizedAccess,
        }

        /// <summary>
        /// This might be raised warning dialog by file save or pdf export
        /// </summary>
        [Serializable]
        private class CDtCancelOperationException : CIwException
        {
            /// <summary>
            /// Carries no message. It only signals that validation stopped after the user was told,
            /// and the FileOk handlers catch it to set Cancel.
            /// </summary>
            public CDtCancelOperationException()
                : base(string.Empty)
            {
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
            }
        }
        #endregion
    }
}
