/*
 * A modal WPF dialog that adds the caller's glossary resources to its own. OK sets DialogResult to
 * true before closing. Cancel only closes the window, leaving DialogResult unset, so ShowDialog
 * returns false.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Interaction logic for DetailConfigDialog.xaml
    /// </summary>
    public partial class CDtDetailConfigDialog : Window
    {
        public CDtDetailConfigDialog(ResourceDictionary i_glResourceDic)
        {
            if (i_glResourceDic == null)
            {
                throw CDtDMSException.NewInstance("CDtDetailConfigDialog:Argument parameter is null");
            }
            InitializeComponent();
            // The glossary is merged after InitializeComponent, so resources defined in the XAML
            // are already loaded when it is added.
            this.Resources.MergedDictionaries.Add(i_glResourceDic);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, null, null);
            this.DialogResult = true;
            this.Close();

            CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
            this.Close();
            CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
        }
    }
}
