/*
 * Panel for the general output settings. It loads its XAML, then wraps the given output model in a
 * CDtGeneralOutputViewModel and sets that as the DataContext, so the XAML's bindings resolve
 * against it.
 */
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View
{
    /// <summary>
    /// GeneralOutputPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtGeneralOutputPanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtGeneralOutputPanelView(CDtGeneralOutputModel i_model)
        {
            InitializeComponent();

            // View と mediator を結び付ける
            this.DataContext = new CDtGeneralOutputViewModel(i_model);
        }
    }
}
