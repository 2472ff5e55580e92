using System.Windows.Controls;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Status bar pane of the detail mode (LE_DetailMode.GetDetailStatusBar)
    /// </summary>
    public partial class LE_ObjectEditStatusBar : UserControl
    {
        /// <summary>
        /// Creates the pane with its view model, which LE_DetailMode.DetailStatusBarViewModel reads back from the
        /// data context.
        /// </summary>
        /// <param name="i_detailMode">Detail mode</param>
        internal LE_ObjectEditStatusBar(LE_DetailMode i_detailMode)
        {
            InitializeComponent();
            this.DataContext = new LE_ObjectStatusBarViewModel(i_detailMode);
        }
    }
}
