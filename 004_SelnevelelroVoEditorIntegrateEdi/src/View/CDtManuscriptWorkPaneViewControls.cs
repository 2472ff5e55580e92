/*
 * Locates the named parts of the manuscript work pane inside a user control's visual tree once, at
 * construction, and exposes them as read-only properties. The public constructor casts its
 * argument to DependencyObject and hands it to initialize. That method records the control's
 * dispatcher and runs one tree search per part. Nothing is searched again later, so a part that is
 * absent when the object is built stays null for the object's whole life.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// Holds the controls of the manuscript work pane view.
    /// </summary>
    public class CDtManuscriptWorkPaneViewControls : CDtViewModelBase
    {
        #region Members

        private CDtWorkPaneScrollViewer m_workPaneScrollViewer = null;
        private ScrollViewer m_scrollViewerOwner = null;
        private Canvas m_workPaneCanvas = null;
        private AdornerDecorator m_ADLayer = null;
        private CDtInnerPanel m_innerPanel = null;
        private Image m_pageImage = null;
        private FrameworkElement m_workPaneGrid;

        private Dispatcher m_uiDispatcher;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        ///   Initializes a new instance of the <see cref="CDtManuscriptWorkPaneViewControls"/> class.
        /// </summary>
        private CDtManuscriptWorkPaneViewControls()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="CDtManuscriptWorkPaneViewControls"/> class.
        /// </summary>
        /// <param name="i_userControl">User control holding the work pane.</param>
        public CDtManuscriptWorkPaneViewControls(object i_userControl)
        {
            // The as cast yields null for an argument that is not a DependencyObject, so such an
            // argument ends in the ArgumentNullException from initialize rather than an
            // InvalidCastException.
            DependencyObject null_userControl = i_userControl as DependencyObject;

            this.initialize(null_userControl);
        }

        #region Initialize

        private void initialize(DependencyObject i_dependencyObject)
        {
            if (null == i_dependencyObject)
            {
                throw new ArgumentNullException("i_dependencyObject");
            }

            // The dispatcher of the passed control is kept so callers can reach the thread that
            // owns these elements through the Dispatcher property.
            this.m_uiDispatcher = i_dependencyObject.Dispatcher;
            
            m_scrollViewerOwner = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollViewer>(i_dependencyObject);
            m_workPaneCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(i_dependencyObject, "WorkPaneCanvas") as Canvas;
            m_ADLayer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(i_dependencyObject, "ADLayer") as AdornerDecorator;
            m_innerPanel = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtInnerPanel>(i_dependencyObject);
            m_workPaneScrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(i_dependencyObject, "WorkPaneScrollViewer")as CDtWorkPaneScrollViewer;
            // The page image is searched under the work pane scroll viewer found on the line
            // above, not under the user control, so this lookup depends on that earlier one.
            m_pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Image>(this.m_workPaneScrollViewer, "PageImage");

            // The as Grid cast leaves the field null when the element with this name is of another
            // type, even though the field itself is typed as FrameworkElement.
            m_workPaneGrid = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(i_dependencyObject, "GridForOriginalPosition")as Grid;
        }
        #endregion

        #endregion

        #region Properties
        public ScrollViewer ScrollViewerOwner { get { return this.m_scrollViewerOwner; } }
        public Dispatcher Dispatcher { get { return this.m_uiDispatcher; } }
        public CDtWorkPaneScrollViewer WorkPaneScrollViewer { get { return this.m_workPaneScrollViewer; } }
        public Canvas WorkPaneCanvas { get { return this.m_workPaneCanvas; } }
        public AdornerDecorator ADLayer { get { return this.m_ADLayer; } }
        public CDtInnerPanel InnerPanel { get { return this.m_innerPanel; } }
        public Image PageImage { get { return this.m_pageImage; } }
        public FrameworkElement WorkPaneGrid { get { return this.m_workPaneGrid; } }
        #endregion
    }
}
