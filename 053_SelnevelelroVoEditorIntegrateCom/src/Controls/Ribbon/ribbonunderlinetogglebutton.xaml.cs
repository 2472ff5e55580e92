/*
 * A ribbon toggle button whose look and behaviour come from its XAML; construction only loads that
 * markup.
 */
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    public partial class CDtRibbonUnderlineToggleButton : RibbonToggleButton
    {
        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_LockObject = new object();
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtRibbonUnderlineToggleButton()
        {
            // The static lock means that two instances of this class never load their markup at
            // once.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
