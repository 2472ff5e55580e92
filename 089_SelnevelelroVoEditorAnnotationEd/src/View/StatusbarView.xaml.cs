using System.ComponentModel;
using System.Windows.Controls;

using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Interaction logic for StatusbarView.xaml
    /// </summary>
    public partial class CDtStatusbarView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStatusbarView()
        {
            // Static per-class lock: a second status bar being constructed waits here until the
            // first has finished loading its XAML.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }

        /// <summary>
        /// Exclusive control
        /// </summary>
        private static object s_LockObject = new object();
    }
}
