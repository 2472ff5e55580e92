/*
 * Shows a modal dialog that asks for a password for a named file and hands the typed text back to
 * the caller. The constructor sets up the owner and resources, builds the controls, fills in the
 * file name and, for the edit-document type, swaps in resource strings. The caller then calls
 * ShowDialog and reads Password. Only the OK handler fills Password, so it stays null after Cancel
 * or after the window is closed.
 */
using System.Reflection;

using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    public sealed partial class CDtInputPasswordDialog : Window
    {
        /// <summary>
        /// Kept alongside the text block so FileName returns the value that was set rather than the
        /// displayed text.
        /// </summary>
        private string m_fileName;
        private string m_password;

        public CDtInputPasswordDialog(Window i_ownerWindow, string i_fileName, DtInputPasswordDialogType i_dialogType)
        {
            try
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ownerWindow {0}, i_fileName {1}, i_dialogType {2}", i_ownerWindow, i_fileName, i_dialogType.ToString());

                // Owner setup runs before InitializeComponent, and the shared dictionary is merged
                // first so resource references in the markup can resolve while it loads.
                CDtPdfSettingCommon.InitializeDialog(this, i_ownerWindow, System.IntPtr.Zero);
                this.Resources.MergedDictionaries.Add(CDtPdfSettingCommon.SharedDictionary);

                InitializeComponent();

                // FileName writes into m_fileNameText, which exists only after
                // InitializeComponent; a null name leaves the markup's default text.
                if (null != i_fileName)
                {
                    this.FileName = i_fileName;
                }

                // Other dialog types keep the markup's texts. Each lookup yields null if its key
                // is absent. Here the file name is collapsed and input is capped at 32 characters.
                if (DtInputPasswordDialogType.EditDocumentPassword == i_dialogType)
                {
                    this.Title = Application.Current.TryFindResource("GL_FLV_0037_0001") as string;
                    m_passwordText.Text = Application.Current.TryFindResource("GL_FLV_0037_0002") as string;
                    m_passwordWarningText.Text = Application.Current.TryFindResource("GL_FLV_0037_0003") as string;
                    m_passwordLabel.Content = Application.Current.TryFindResource("GL_FLV_0037_0004") as string;
                    m_okButton.Content = Application.Current.TryFindResource("GL_FLV_0037_0005") as string;
                    m_cancelButton.Content = Application.Current.TryFindResource("GL_FLV_0037_0006") as string;
                    m_passwordInputBox.MaxLength = 32;
                    m_fileNameText.Visibility = System.Windows.Visibility.Collapsed;
                }
                
                m_passwordInputBox.Focus();
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public string FileName
        {
            get 
            { 
                return m_fileName; 
            }

            set 
            { 
                m_fileName = value; 
                m_fileNameText.Text = m_fileName;
            }
        }

        public string Password
        {
            get
            {
                return m_password;
            }
        }

        /// <summary>
        /// Hides Window.ShowDialog to log around it, so a caller holding this object as a Window
        /// calls the base method and skips the logging. If the base call throws, dialogResult stays
        /// null in the log.
        /// </summary>
        public bool? ShowDialog()
        {
            bool? dialogResult = null;

            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                dialogResult = base.ShowDialog();
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", DialogResult);
                CDtPdfSettingCommon.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }

        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Copied before DialogResult is set, since setting it to true ends the modal loop and
            // ShowDialog then returns true.
            m_password = m_passwordInputBox.Password;

            this.DialogResult = true;
            this.Close();
        }

        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
