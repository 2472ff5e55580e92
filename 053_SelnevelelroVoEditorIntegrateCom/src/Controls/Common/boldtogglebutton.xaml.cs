/*
 * A toggle button whose look comes from its XAML; the constructor only loads that markup under a
 * lock.
 */
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common
{
    public partial class CDtBoldToggleButton : ToggleButton
    {
        #region Private fields
        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_LockObject = new object();
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtBoldToggleButton()
        {
            // The lock is static and private to this class, so no two instances of it load their
            // markup at once.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
    }

}
