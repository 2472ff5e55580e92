/*
 * Shows a modal dialog for the printer, template and annotation settings used in automatic
 * printing, seeded from a five-element object array in the dialog data. The constructor unpacks
 * that array into the four public properties and passes the printer list to initializeDialog,
 * which fills the combo box, picks a printer and copies the flags into the controls. The template
 * button opens a separate template selector and updates TemplateFileName. OK copies the controls
 * back into the properties, which the caller reads once DialogResult is true.
 */
#region uses
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Library.UI;
#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 自動印刷印刷設定ダイアログクラス
    /// </summary>
    public partial class CDtAutoExecutionPrintSettingsDialog : CDtDialogBase
    {
        private const string LOG_CLASS_NAME = "CDtAutoExecutionPrintSettingsDialog";

        /// <summary>
        /// スプールプリンタ名取得
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Binding is used.")]
        public string PrinterName { get; private set; }

        /// <summary>
        /// テンプレート使用フラグ取得
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Binding is used.")]
        public bool IsUseTemplate { get; private set; }

        /// <summary>
        /// 印刷テンプレートファイル名取得
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Binding is used.")]
        public string TemplateFileName { get; private set; }

        /// <summary>
        /// 注釈印刷フラグ
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Binding is used.")]
        public bool IsPrintAnnotation { get; private set; }


        /// <summary>
        /// CDtAutoExecutionPrintSettingsDialog コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "This code is legacy.")]
        public CDtAutoExecutionPrintSettingsDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)    
        {
            InitializeComponent();           
            
            m_printerNameBox.Focus();

            // Only an object array is accepted; any other IndividualData, or none, skips
            // initializeDialog and leaves every property at its default and the combo box empty.
            object[] dialogDatas = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (dialogDatas != null)
            {
                // Expected layout: [0] printer name list, [1] saved printer name, [2] template
                // flag, [3] template file name, [4] annotation flag. The array needs at least five
                // items, and items 2 and 4 must be boxed bools, because these unboxing casts throw
                // on null or on any other type.
                IList<string> printerNames = dialogDatas[0] as IList<string>;
                PrinterName = dialogDatas[1] as string;
                IsUseTemplate = (bool)dialogDatas[2];
                TemplateFileName = dialogDatas[3] as string;
                IsPrintAnnotation = (bool)dialogDatas[4];
                // Runs only after every property is set, because initializeDialog reads
                // IsUseTemplate, TemplateFileName and IsPrintAnnotation.
                initializeDialog(printerNames);

            }
        }

        private void initializeDialog(IList<string> printerNames)
        {
            // The finally block writes the end log entry even when a step below throws, and the
            // exception still reaches the constructor.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("initializeDialog"),
                    "Argument1 = {0}", printerNames);

                setPrinterNames(printerNames);
                // Must follow setPrinterNames, because the selection is chosen only from the items
                // just added.
                setSelectedPrinter();
                m_templateBox.IsChecked = IsUseTemplate;
                m_templatePathLabel.IsEnabled = IsUseTemplate;
                m_templatePathBox.IsEnabled = IsUseTemplate;
                m_templateReferenceButton.IsEnabled = IsUseTemplate;

                // When no template item is found for the stored name, the default template is used
                // and TemplateFileName is rewritten to its path, so OK returns that path even if
                // the selector is never opened.
                CDtTemplateItem templateItem =
                    CDtTemplateSelectDialog.GetTemplateItemFromFileName(TemplateFileName);
                if (templateItem == null)
                {
                    templateItem = CDtTemplateSelectDialog.GetDefaultTemplate();
                    TemplateFileName = templateItem.FilePath;
                }
                // The box shows the template's display name, while TemplateFileName keeps the file
                // path.
                m_templatePathBox.Text = templateItem.Name;

                m_printAnnotationCheckBox.IsChecked = IsPrintAnnotation;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("initializeDialog"));
            }
 
        }

        private void setPrinterNames(IList<string> printerNames)
        {
            // A null list adds nothing, which later makes setSelectedPrinter skip selection and
            // makes OK return a null PrinterName.
            if (printerNames != null)
            {
                foreach (string printerName in printerNames)
                {
                    m_printerNameBox.Items.Add(printerName);
                }
            }
        }

        private void setSelectedPrinter()
        {
            // 有効なスプールプリンタがない場合は選択処理を行なわない
            if (m_printerNameBox.Items.Count == 0)
            {
                return;
            }

            string printerName = string.Empty;
            // With no saved printer, the candidate is the system default printer reported by a new
            // PrintDocument.
            if (string.IsNullOrEmpty(PrinterName))
            {
                // 印刷設定にスプールプリンタがない場合は既定のプリンタを取得
                using (var document = new PrintDocument())
                {
                    printerName = document.PrinterSettings.PrinterName;
                }
            }
            else
            {
                printerName = PrinterName;
            }

            // Example: with items {"A", "B"}, a saved name "C" selects "A" at index 0, while "B"
            // selects "B". The match is on the exact string.
            if (m_printerNameBox.Items.Contains(printerName))
            {
                m_printerNameBox.SelectedItem = printerName;
            }
            else
            {
                // 印刷設定で取得したスプールプリンタが印刷コンボボックスにない場合は先頭を指定する
                m_printerNameBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Checking the box enables the path label, the path box and the reference button; the
        /// unchecked handler below disables the same three.
        /// </summary>
        private void templateBoxCheckedHandler(object sender, RoutedEventArgs e)
        {
            m_templatePathLabel.IsEnabled = true;
            m_templatePathBox.IsEnabled = true;
            m_templateReferenceButton.IsEnabled = true;
        }

        private void templateBoxUncheckedHandler(object sender, RoutedEventArgs e)
        {
            m_templatePathLabel.IsEnabled = false;
            m_templatePathBox.IsEnabled = false;
            m_templateReferenceButton.IsEnabled = false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "This code is legacy.")]
        private void templateSelectButtonClickedHandler(object sender, RoutedEventArgs e)
        {
            // Stays true unless the selector returns without an exception, so the finally block
            // resets the template controls only after a failure. Cancelling the selector keeps the
            // current template.
            bool isClearSelect = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("templateSelectButtonClickedHandler"),
                    "Argument1 = {0} : Argument2 = {1}", sender, e);
    
                CDtTemplateSelectDialog templateSelectDialog = new CDtTemplateSelectDialog();
                if (templateSelectDialog.ShowTemplateSelectDialog(this) == DtTemplateDialogResult.OK)
                {
                    // Only an OK result replaces TemplateFileName and the displayed name.
                    CDtTemplateItem tempateItem = templateSelectDialog.SelectedTempateItem;
                    TemplateFileName = tempateItem.FilePath;
                    m_templatePathBox.Text = tempateItem.Name;
                }
                isClearSelect = false;
            }
            catch (CDtTemplateDialogInitializeFailedException tdiex)
            {
                // Each failure logs, unchecks the template box and shows MG_OTB_0088 with its own
                // code: 011 when the selector fails to start, 021 when it fails to close and 031
                // for any other exception. A CDtOutputBarException shows its own message data
                // instead. The two specific catches come first so they get their own codes.
                CDtDefines.Logger.LogErrorException(tdiex);
                m_templateBox.IsChecked = false;
                string errorCode = CDtOutputBarException.GetErrorCode("011");
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
            }
            catch (CDtTemplateDialogCloseFailedException tdcex)
            {
                CDtDefines.Logger.LogErrorException(tdcex);
                m_templateBox.IsChecked = false;
                string errorCode = CDtOutputBarException.GetErrorCode("021");
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_templateBox.IsChecked = false;
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, ex.ErrorMessageData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_templateBox.IsChecked = false;
                string errorCode = CDtOutputBarException.GetErrorCode("031");
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0088", errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
            }
            finally
            {
                // Disables the label and path box directly, so they end up disabled after a
                // failure.
                if (isClearSelect)
                {
                    m_templateBox.IsChecked = false;
                    m_templatePathLabel.IsEnabled = false;
                    m_templatePathBox.IsEnabled = false;
                }
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("templateSelectButtonClickedHandler"));
            }
        }

        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when the combo box is empty, so PrinterName can come back null.
            PrinterName = m_printerNameBox.SelectedItem as string;
            // These casts throw if a check box reports a null (indeterminate) state.
            IsUseTemplate = (bool)m_templateBox.IsChecked;
            IsPrintAnnotation = (bool)m_printAnnotationCheckBox.IsChecked;

            // テンプレートを使用しない場合は、設定していたファイル名をクリアする
            if (!IsUseTemplate)
            {
                // Callers therefore get an empty template name whenever the box is unchecked,
                // whatever template was chosen earlier.
                TemplateFileName = string.Empty;
            }

            DialogResult = true;
            Close();
        }
    }
}
