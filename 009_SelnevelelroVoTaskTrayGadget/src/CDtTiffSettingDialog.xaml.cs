/*
 * WPF dialog for TIFF output settings that binds the supplied settings object as its DataContext,
 * so XAML bindings edit it while the dialog is open. OK sets DialogResult to true and closes the
 * window, logging entry and exit.
 */
using System.Windows;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// TIFF出力設定ダイアログの相互作用ロジック
    /// </summary>
    public partial class CDtTiffSettingDialog : Window
    {
        /// <summary>
        /// The logger reads s_moduleId, which is a const, so its value is fixed at compile time
        /// even though it is declared below.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        private const string s_moduleId = "GDT";



        private CDtTiffSettingsData m_settingData;
        /// <summary>
        /// Returns the same object passed to the constructor.
        /// </summary>
        public CDtTiffSettingsData SettingData
        {
            get
            {
                return m_settingData;
            }
        }

        public CDtTiffSettingDialog(CDtTiffSettingsData i_settingData)
        {
            InitializeComponent();
            m_settingData = i_settingData;
            // Assigned after InitializeComponent, so the bindings declared in XAML resolve against
            // this data.
            this.DataContext = m_settingData;
            //初期値としてカラー設定を選択する
            m_colorSettingsComboBox.Focus();
        }



#region コールバック関数
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                DialogResult = true;
                Close();
            }
            finally
            {
                // The end log sits in finally, so it is written even if closing throws.
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
#endregion //コールバック関数
    }
}
