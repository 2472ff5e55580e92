using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Ribbon tab of the detail mode (LE_DetailMode)
    /// </summary>
    public partial class LE_ObjectEditRibbonTab : RibbonTab
    {
        /// <summary>
        /// Creates the tab with its groups in its resources.
        /// </summary>
        public LE_ObjectEditRibbonTab()
        {
            InitializeComponent();
        }
    }
}
