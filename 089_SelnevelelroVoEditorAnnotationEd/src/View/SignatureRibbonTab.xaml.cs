/*
 * Constructs the signature ribbon tab, loading its markup under a static lock shared by all its
 * instances.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.Editor.Annotation.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// Signature's RibbonTab.
    /// </summary>
    public partial class CDtSignatureRibbonTab : RibbonTab
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtSignatureRibbonTab()
        {
            // Unlike the annotation tab, no shared resource dictionary is merged first; the lock
            // only serializes InitializeComponent.
            lock (s_LockObject)
            {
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
