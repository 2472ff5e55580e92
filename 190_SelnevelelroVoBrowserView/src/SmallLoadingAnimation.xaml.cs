/*
 * Code-behind for a small loading animation control; it only loads the control's XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// SmallLoadingAnimation.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtSmallLoadingAnimation : UserControl
    {
        public CDtSmallLoadingAnimation()
        {
            InitializeComponent();
        }
    }
}
