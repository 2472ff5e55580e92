using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Ribbon tab of the black-out mode (LE_BlackOutMode)
    /// </summary>
    public partial class LE_BlackOutModeRibbonTab : RibbonTab
    {
        /// <summary>
        /// Creates the tab with its groups in its resources.
        /// </summary>
        public LE_BlackOutModeRibbonTab()
        {
            InitializeComponent();
        }
    }
}
