/*
 * Hosts the general options panel and binds it to a fresh view model built over the settings model
 * passed in by the caller.
 */
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Model;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.ViewModel;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.View
{
    /// <summary>
    /// OptionGeneralPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtOptionGeneralPanelView : UserControl
    {
        #region コンストラクタ
        public CDtOptionGeneralPanelView(CDtOptionSystemSettingsModel i_model)
        {
            this.InitializeComponent();

            // Each view gets its own view model wrapping the given model, and it is set as the
            // data context after the XAML components are initialized.
            this.DataContext = new CDtOptionGeneralViewModel(i_model);
        }
        #endregion

        #region イベント
        private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }
        #endregion
    }
}
