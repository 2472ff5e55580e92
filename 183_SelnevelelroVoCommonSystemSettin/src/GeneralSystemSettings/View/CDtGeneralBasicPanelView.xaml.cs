/*
 * Panel for the general basic settings. It wraps the unit's model in a CDtGeneralBasicViewModel,
 * makes that the DataContext, and then shows or collapses the language row according to the view
 * model's IsShowLanguageComboBox. The check runs once, in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View
{
    /// <summary>
    /// GeneralBasicPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtGeneralBasicPanelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtGeneralBasicPanelView(CDtGeneralBasicModel i_model)
        {
            // Must run before m_languageStackPanel is used, because that element is created from
            // the XAML loaded here.
            InitializeComponent();

            // View と mediator を結び付ける
            this.DataContext = new CDtGeneralBasicViewModel(i_model);
           
            // 言語セレクトの表示状態を設定
            if((this.DataContext as CDtGeneralBasicViewModel).IsShowLanguageComboBox)
            {
                m_languageStackPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Collapsed also frees the row's space in the layout, unlike Hidden.
                m_languageStackPanel.Visibility = System.Windows.Visibility.Collapsed;
            }            
        }
    }
}
