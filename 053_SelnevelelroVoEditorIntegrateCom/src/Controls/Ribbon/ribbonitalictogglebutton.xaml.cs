/*
 * A ribbon toggle button whose look and behaviour are defined in its XAML; the class adds nothing
 * beyond loading that markup during construction.
 */
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// CDtRibbonItalicToggleButton
    /// </summary>
    public partial class CDtRibbonItalicToggleButton : RibbonToggleButton
    {
        #region Private fields
        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_LockObject = new object();
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtRibbonItalicToggleButton()
        {
            // The static lock means that two instances of this class never run InitializeComponent
            // at the same time.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion
   }
}
