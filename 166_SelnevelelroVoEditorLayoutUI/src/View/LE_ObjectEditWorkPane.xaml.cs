using System.Windows.Controls;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.View
{
    /// <summary>
    /// Work pane of the detail mode (LE_DetailMode.GetDetailWorkpane)
    /// </summary>
    public partial class LE_ObjectEditWorkPane : UserControl
    {
        #region Constructor

        /// <summary>
        /// Creates the pane and hands its resources, which merge the layout editor's brushes, to the common view model,
        /// before the work pane view models that read them are created.
        /// </summary>
        /// <param name="i_commonViewModel">Common view model of the layout editor</param>
        public LE_ObjectEditWorkPane(LE_CommonViewModel i_commonViewModel)
        {
            InitializeComponent();
            i_commonViewModel.SetResources(this.Resources);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the canvas the objects' selection borders and the text box go on
        /// </summary>
        public Canvas DetailModeCanvas
        {
            get { return this.m_detailModeCanvas; }
        }

        /// <summary>
        /// Gets the element that frames the edit area
        /// </summary>
        public Grid DetailFrameWorkElement
        {
            get { return this.m_detailFrameWorkElement; }
        }

        /// <summary>
        /// Gets the grid of the pane
        /// </summary>
        public Grid DetailModeGrid
        {
            get { return this.m_detailModeGrid; }
        }

        #endregion
    }
}
