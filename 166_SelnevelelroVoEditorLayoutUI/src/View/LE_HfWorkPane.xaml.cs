using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Work pane of the header/footer settings mode (LE_HfSettings)
    /// </summary>
    public partial class LE_HfWorkPane : UserControl
    {
        #region Constructor

        /// <summary>
        /// Creates the pane and hands its resources, which merge the layout editor's brushes, to the common view model,
        /// before the work pane view model that reads them is created.
        /// </summary>
        /// <param name="i_hfSettings">Header/footer settings mode</param>
        internal LE_HfWorkPane(LE_HfSettings i_hfSettings)
        {
            InitializeComponent();
            i_hfSettings.CommonViewModel.SetResources(this.Resources);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the canvas the header and footer blocks go on
        /// </summary>
        public Canvas HfCanvas
        {
            get { return this.m_hfCanvas; }
        }

        #endregion
    }
}
