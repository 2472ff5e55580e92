/*
 * Constructs the work pane around a given view model, set as DataContext before the markup loads
 * under a shared static lock.
 */
using System.ComponentModel;

using System.Windows.Controls;

using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// WorkPane of Annotation.
    /// </summary>
    public partial class CDtWorkPane : UserControl
    {
        #region Exclusive control object

        /// <summary>
        /// Exclusive control object.
        /// </summary>
        private static object s_LockObject = new object();
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_workPaneViewModel">Workpane viewmodel</param>
        [System.CLSCompliant(false)]
        public CDtWorkPane(object i_workPaneViewModel)
        {
            // Bindings created by the markup thus see this object at once; the parameter is an
            // object, so nothing checks its type and null is accepted.
            this.DataContext = i_workPaneViewModel;

            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
