/*
 * Code-behind for a loading indicator user control. The constructor only builds the XAML-defined
 * content through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Layout.UI.Control
{
    /// <summary>
    /// UserControl_loading_basic.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControl_loading_basic : UserControl
    {
        public UserControl_loading_basic()
        {
            InitializeComponent();
        }
    }
}
