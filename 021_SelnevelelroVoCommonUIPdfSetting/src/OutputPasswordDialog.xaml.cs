/*
 * Shows a modal dialog that asks for a password for the output document and returns it to the
 * caller, with no file name shown. The constructor sets the owner and shared resources, builds the
 * controls and, for the open-document type, replaces the texts with application resource strings.
 * The caller runs ShowDialog and, on true, reads Password, which only the OK handler fills.
 */
using System.Reflection;

using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    public sealed partial class CDtOutputPasswordDialog : Window
    {
        private string m_password;

        public CDtOutputPasswordDialog(Window i_ownerWindow, DtOutputPasswordDialogType i_dialogType)
        {
            try
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ownerWindow {0}, i_dialogType {1}", i_ownerWindow, i_dialogType.ToString());

                // The shared dictionary is merged before InitializeComponent so the markup's
                // resource references can resolve during loading.
                CDtPdfSettingCommon.InitializeDialog(this, i_ownerWindow, System.IntPtr.Zero);
                this.Resources.MergedDictionaries.Add(CDtPdfSettingCommon.SharedDictionary);

                InitializeComponent();

                // Any other type keeps the markup's texts and length limit, and a missing resource
                // key leaves a null text. The open-document password is capped at 32 characters.
                if (DtOutputPasswordDialogType.OpenDocumentPassword == i_dialogType)
                {
                    this.Title = Application.Current.TryFindResource("GL_FLV_0036_0001") as string;
                    m_passwordMessage.Text = Application.Current.TryFindResource("GL_FLV_0036_0002") as string;
                    m_passwordLabel.Content = Application.Current.TryFindResource("GL_FLV_0036_0003") as string;
                    m_okButton.Content = Application.Current.TryFindResource("GL_FLV_0036_0004") as string;
                    m_cancelButton.Content = Application.Current.TryFindResource("GL_FLV_0036_0005") as string;
                    m_passwordInputBox.MaxLength = 32;
                }

                m_passwordInputBox.Focus();
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public string Password
        {
            get { return m_password; }
        }

        /// <summary>
        /// Hides rather than overrides Window.ShowDialog, so the logging runs only when the call
        /// goes through this type. The finally block logs both the DialogResult property and the
        /// returned value, which is null if the base call threw.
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
            // Taken before DialogResult is set, which makes ShowDialog return true; Cancel leaves
            // m_password null.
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
