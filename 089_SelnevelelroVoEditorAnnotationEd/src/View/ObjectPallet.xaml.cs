/*
 * Constructs the object palette control, loading its markup under a lock shared by all its
 * instances.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Selnevel.elroVo.Library;
using Selnevel.elroVo.Library.UI;


using Selnevel.elroVo.Editor.Annotation.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;


namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Interaction logic for ObjectPallet.xaml
    /// </summary>
    public partial class CDtObjectPallet : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtObjectPallet()
        {
            // The lock field is declared after the constructor, yet as a static initializer it is
            // assigned before any instance is built, so the lock never sees null.
            lock (s_lockObject)
            {
                InitializeComponent();
            }
        }

        /// <summary>
        /// Exclusive control
        /// </summary>
        private static object s_lockObject = new object();
    }
}
