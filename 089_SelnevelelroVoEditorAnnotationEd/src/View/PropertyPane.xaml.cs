/*
 * Constructs the property pane control, loading its markup under a static lock shared by its
 * instances.
 */
using System.Threading; // Thread
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.Editor.Annotation.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Interaction logic for PropertyPane.xaml
    /// </summary>
    public partial class CDtPropertyPane : UserControl
    {
        #region Static field

        /// <summary>
        /// Exclusive control object
        /// </summary>
        private static object s_LockObject = new object();
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPropertyPane()
        {
            // Instances constructed on different threads therefore load their markup one at a
            // time, while other views lock their own objects and are not held up.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
