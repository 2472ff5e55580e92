/*
 * A loading indicator whose storyboard plays while the control is enabled and stops while it is
 * disabled. The constructor sets the starting state, and the IsEnabledChanged handler repeats the
 * same switch whenever IsEnabled changes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// CDtSmallLoadingControl.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtSmallLoadingControl : UserControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CDtSmallLoadingControl class
        /// </summary>
        public CDtSmallLoadingControl()
            : base()
        {
            // The lock is static, so only one instance at a time runs InitializeComponent.
            lock (s_LockObject)
            {
                this.InitializeComponent();
            }
            // This runs after InitializeComponent, so the storyboard defined in the control's
            // resources can be found.
            this.switchAnimation();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// 文字表現をかえします
        /// </summary>
        /// <returns>ToStringの値</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// UserControl_IsEnabledChanged
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.switchAnimation();
        }
        #endregion

        #region Privates
        /// <summary>
        /// ロックオブジェクト[シングルスレッドロック用]
        /// </summary>
        private static Object s_LockObject = new Object();

        /// <summary>
        /// Switch Animation
        /// </summary>
        private void switchAnimation()
        {
            // FindResource throws if the key is missing. The null check covers a resource that
            // exists but is not a Storyboard.
            var sb = this.FindResource("Storyboard_loading") as Storyboard;

            if (sb == null)
            {
                throw new InvalidOperationException();
            }

            if (this.IsEnabled)
            {
                // Begin starts the storyboard from its beginning each time the control becomes
                // enabled.
                sb.Begin();
            }
            else
            {
                sb.Stop();
            }
        }
        #endregion
    }
}
