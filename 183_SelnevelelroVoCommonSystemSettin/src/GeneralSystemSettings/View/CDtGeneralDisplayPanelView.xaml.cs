/*
 * Panel for the general display settings. It loads its XAML, then wraps the given display model in
 * a CDtGeneralDisplayViewModel and sets that as the DataContext, so the XAML's bindings resolve
 * against it.
 */
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View
{
    /// <summary>
    /// GeneralDisplayPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtGeneralDisplayPanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtGeneralDisplayPanelView(CDtGeneralDisplayModel i_model)
        {
            InitializeComponent();

            // View と mediator を結び付ける
            this.DataContext = new CDtGeneralDisplayViewModel(i_model);
        }
    }
}
