/*
 * Code-behind for the feeder settings panel. After InitializeComponent, it binds the panel to a
 * new view model wrapping the shared settings model.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーシステム設定画面のView
    /// </summary>
    public partial class CDtFeederManagePanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFeederManagePanelView(CDtFeederSystemSettingsModel i_model)
        {
            InitializeComponent();
            this.DataContext = new CDtFeederManageViewModel(i_model);
        }
    }
}
