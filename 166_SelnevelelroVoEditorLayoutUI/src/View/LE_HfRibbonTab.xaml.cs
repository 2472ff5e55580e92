using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Ribbon tab of the header/footer settings mode (LE_HfSettings)
    /// </summary>
    public partial class LE_HfRibbonTab : RibbonTab
    {
        /// <summary>
        /// Creates the tab with its groups in its resources.
        /// </summary>
        public LE_HfRibbonTab()
        {
            InitializeComponent();
        }
    }
}
