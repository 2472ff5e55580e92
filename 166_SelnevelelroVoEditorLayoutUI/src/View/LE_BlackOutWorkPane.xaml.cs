using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Work pane of the black-out mode (LE_BlackOutMode.BlackOutWorkPane)
    /// </summary>
    public partial class LE_BlackOutWorkPane : UserControl
    {
        #region Constructor

        /// <summary>
        /// Creates the pane and hands its resources, which merge the layout editor's brushes, to the common view model,
        /// before the work pane view model that reads them is created.
        /// </summary>
        /// <param name="i_blackOutMode">Black-out mode</param>
        internal LE_BlackOutWorkPane(LE_BlackOutMode i_blackOutMode)
        {
            InitializeComponent();
            i_blackOutMode.CommonViewModel.SetResources(this.Resources);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the canvas the black-out marks are drawn on
        /// </summary>
        public Canvas BlackOutModeCanvas
        {
            get { return this.m_blackOutModeCanvas; }
        }

        /// <summary>
        /// Gets the element that frames the edit area
        /// </summary>
        public FrameworkElement BlackoutFrameWorkElement
        {
            get { return this.m_blackoutFrameWorkElement; }
        }

        /// <summary>
        /// Gets the context menu opened over a black-out mark
        /// </summary>
        public ContextMenu BlackOutModeContextMenu
        {
            get { return (ContextMenu)this.Resources["BlackOutModeContextMenu"]; }
        }

        #endregion
    }
}
