/*
 * Constructs the signature navigation list control; the constructor only loads its markup, holding
 * a static lock so that instances created on different threads never run InitializeComponent at
 * the same time.
 */
using System.Collections.Generic;// List<>
using System.Diagnostics; // Debug
using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
using System.Collections.ObjectModel;// ObservableCollection<>
using System.ComponentModel; // CollectionViewSource, ICollectionView, PropertyChangedEventHandler, SortDescription
using System.IO;  // Path
using System.Linq; // FirstOrDefault, OfType
using System.Threading; // Thread
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Selnevel.elroVo.Editor.Annotation.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Microsoft.Expression.Interactivity.Core;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Interaction logic for NavigationSignatureList.xaml
    /// </summary>
    public partial class CDtNavigationSignatureList : UserControl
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
        public CDtNavigationSignatureList()
        {
            // The lock object belongs to this class alone, so this does not serialize against
            // other views, which each lock their own object; a constructor call on the same thread
            // can re-enter the lock without blocking.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
