/*
 * Builds the annotation ribbon tab, merging shared annotation ribbon resources into the tab's own
 * resources and then loading its markup, both inside a lock shared by all instances.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Editor.Annotation.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Annotation's RibbonTab.
    /// </summary>
    public partial class CDtAnnotationRibbonTab : RibbonTab
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtAnnotationRibbonTab()
        {
            // Instances built on different threads take these steps one at a time.
            lock (s_LockObject)
            {
                if (this.Resources.MergedDictionaries != null)
                {
                    // Merged before InitializeComponent so its entries are present while the
                    // markup loads.
                    this.Resources.MergedDictionaries.Add(CDtAnnotationResourceDictionary.AnnotationRibbonTabResource);
                }

                InitializeComponent();
            }
        }
        #endregion

        #region Private field

        /// <summary>
        /// Exclusive control object.
        /// </summary>
        private static object s_LockObject = new object();
        #endregion
    }
}
