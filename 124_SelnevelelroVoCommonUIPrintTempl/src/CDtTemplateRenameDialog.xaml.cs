/*
 * Modal dialog for editing a template name. The caller sets TemplateName, then calls
 * ShowRenameDialog with an owner window. The text box starts with that name. OK stores the trimmed
 * text back into TemplateName, while Cancel closes without changing it. While the dialog is open,
 * the text-changed handler keeps OK disabled whenever the box is empty.
 */
using System.Windows;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    public partial class CDtTemplateRenameDialog : Window
    {
        /// <summary>
        /// Both input and output: it seeds the text box before showing, and the OK handler
        /// overwrites it with the edited text.
        /// </summary>
        internal string TemplateName { get; set; }

        public CDtTemplateRenameDialog()
        {
            InitializeComponent();
        }

        internal DtTemplateDialogResult ShowRenameDialog( Window i_window )
        {
            try
            {
                CDtWindowLocation.SetWindowStartupLocation(this, i_window);

                this.Owner = i_window;
                m_templnameTextBox.Text = this.TemplateName;

                var result = this.ShowDialog();

                // This check runs after the dialog closes for both OK and Cancel. A name that was
                // empty on entry and left unchanged by Cancel also throws. So does OK with text
                // such as "  ", which trims to "".
                if(string.IsNullOrEmpty(this.TemplateName) == true)
                {
                    throw new CDtTemplateDialogNameIsEmptyException();
                }

                if (result == true)
                {
                    return DtTemplateDialogResult.OK;
                }
                // Cancel and the window's close button end the dialog without setting
                // DialogResult, so ShowDialog returns false and this branch is taken.
                return DtTemplateDialogResult.Cancel;
            }
            catch
            {
                throw;
            }
		}

        private void okButtonClickEventHander( object sender, RoutedEventArgs e )
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("okButtonClickEventHander"));

                this.DialogResult = true;
                TemplateName = m_templnameTextBox.Text.Trim();
                this.Close();
            }
            catch
            {
                throw;
            }
        }

        private void cancelButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("cancelButtonClickEventHandler"));

                this.Close();
            }
            catch
            {
                throw;
            }
        }

        private void templnameTextBoxEventHander( object sender, TextChangedEventArgs e )
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("templnameTextBoxEventHander"));

                // Only an empty box disables OK; whitespace-only text enables it and is then
                // trimmed to empty by the OK handler.
                if (string.IsNullOrEmpty(m_templnameTextBox.Text))
                {
                    m_btnOK.IsEnabled = false;
                }
                else
                {
                    m_btnOK.IsEnabled = true;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
