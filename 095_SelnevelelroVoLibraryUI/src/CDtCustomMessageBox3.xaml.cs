/*
 * Shows a three-button message window filled from a CDtMessageData and returns the pressed button
 * name together with the check box state. The ShowCustomMessageBox overloads differ only in how
 * the owner is given, as a WPF Window or as a native handle. Both fill the controls, focus the
 * button chosen by DefaultResultValue and block in ShowDialog. The shared click handler maps the
 * clicked button to "Custom1", "Custom2" or "Custom3", stores the check box state and closes the
 * window. OnSourceInitialized hooks the window handle so the system close command is greyed out
 * and ignored.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// Interaction logic for CustomMessageBox3.xaml
    /// </summary>
    public partial class CDtCustomMessageBox3 : Window
    {
        /// <summary>
        /// hwndSource
        /// </summary>
        private HwndSource m_hwndSource;
        /// <summary>
        /// 閉じるボタンを非活性化するインスタンス
        /// </summary>
        private CDtCustomMessageBoxCloseButtonDisable m_instance = new CDtCustomMessageBoxCloseButtonDisable();
        /// <summary>
        /// Check box state recorded by the click handler; false before any click.
        /// </summary>
        private bool m_checkBoxResult;
        /// <summary>
        /// Set to "Custom1", "Custom2" or "Custom3" by the click handler; empty until then.
        /// </summary>
        private string m_pushedButton = string.Empty;


        /// <summary>
        /// constractor
        /// </summary>
        public CDtCustomMessageBox3()
        {
            // Builds the XAML controls, including the three buttons and the check box, that the
            // rest of the class writes to.
            this.InitializeComponent();
        }

        /// <summary>
        /// ShowCustomMessageBox
        /// </summary>
        /// <param name="i_window">i_window</param>
        /// <param name="i_messageData">i_messageData</param>
        /// <param name="i_messageIcon">i_messageIcon</param>
        /// <returns>CDtCustomMessageBoxResultData</returns>
        public CDtCustomMessageBoxResultData ShowCustomMessageBox(Window i_window, CDtMessageData i_messageData, ImageSource i_messageIcon)
        {
            // Null message data is rejected up front; a null window is accepted and simply leaves
            // the box unowned.
            if (i_messageData == null)
            {
                throw new ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
            }
            //親ウィンドウをメッセージボックスのオーナーにする
            try
            {
                // Setting the owner keeps the box above the parent and removes its own taskbar
                // button. An InvalidOperationException from WPF skips both, so the box opens
                // unowned with the default taskbar setting.
                if (i_window != null)
                {
                    this.Owner = i_window;
                    this.ShowInTaskbar = false;
                }
            }
            catch (InvalidOperationException)
            {
                // 親ウィンドウを持たないときはスルー
                this.Owner = null;
            }
            this.m_message.Text = i_messageData.Message;
            this.Title = i_messageData.Caption;
            // CustomButtonText must hold at least three entries; indexes 0 to 2 label the buttons
            // left to right as m_custom1 to m_custom3.
            this.m_custom1.Content = i_messageData.CustomButtonText[0];
            this.m_custom2.Content = i_messageData.CustomButtonText[1];
            this.m_custom3.Content = i_messageData.CustomButtonText[2];

            // "Custom3" is checked first, then "Custom2"; any other value, including an empty
            // string, focuses the first button. DefaultResultValue must not be null.
            if (i_messageData.DefaultResultValue.Equals("Custom3"))
            {
                this.m_custom3.Focus();
            }
            else if (i_messageData.DefaultResultValue.Equals("Custom2"))
            {
                this.m_custom2.Focus();
            }
            else
            {
                this.m_custom1.Focus();
            }

            // Any ImageName except "None" replaces the image with i_messageIcon, even when that
            // icon is null.
            if (! i_messageData.ImageName.Equals("None"))
            {
                this.m_iconImage.Source = i_messageIcon;
            }

            //チェックボックスが指定された場合、テキストを表示する
            if (!string.IsNullOrEmpty(i_messageData.CheckBoxText))
            {
                // With label text the check box row is shown and set from CheckBoxDefault; with
                // null or empty text it is hidden but still takes space.
                this.m_checkBoxGrid.Visibility = Visibility.Visible;
                this.m_customCheckBox.Content = i_messageData.CheckBoxText;
                this.m_customCheckBox.IsChecked = i_messageData.CheckBoxDefault;
            }
            else
            {
                this.m_checkBoxGrid.Visibility = Visibility.Hidden;
            }

            // Blocks until a button click closes the window, so the result below holds the user's
            // choice.
            this.ShowDialog();
            return new CDtCustomMessageBoxResultData(this.m_pushedButton, this.m_checkBoxResult);
        }

        /// <summary>
        /// ShowCustomMessageBox
        /// </summary>
        /// <param name="i_window">i_window</param>
        /// <param name="i_messageData">i_messageData</param>
        /// <param name="i_messageIcon">i_messageIcon</param>
        /// <returns>CDtCustomMessageBoxResultData</returns>
        public CDtCustomMessageBoxResultData ShowCustomMessageBox(IntPtr i_window, CDtMessageData i_messageData, ImageSource i_messageIcon)
        {
            if (i_messageData == null)
            {
                throw new ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
            }
            //親ウィンドウをメッセージボックスのオーナーにする
            if (i_window != IntPtr.Zero)
            {
                // Native-handle variant of the ownership step above, for parents that exist only
                // as a window handle; IntPtr.Zero means no owner.
                WindowInteropHelper inputWindowInteropHelper = new WindowInteropHelper(this);
                inputWindowInteropHelper.Owner = i_window;
                this.ShowInTaskbar = false;
            }

            this.m_message.Text = i_messageData.Message;
            this.Title = i_messageData.Caption;
            this.m_custom1.Content = i_messageData.CustomButtonText[0];
            this.m_custom2.Content = i_messageData.CustomButtonText[1];
            this.m_custom3.Content = i_messageData.CustomButtonText[2];

            // Same default-focus rule as the other overload: for example "Custom2" focuses the
            // middle button and "Custom1" or "" focuses the first.
            if (i_messageData.DefaultResultValue.Equals("Custom3"))
            {
                this.m_custom3.Focus();
            }
            else if (i_messageData.DefaultResultValue.Equals("Custom2"))
            {
                this.m_custom2.Focus();
            }
            else
            {
                this.m_custom1.Focus();
            }

            if (!i_messageData.ImageName.Equals("None"))
            {
                this.m_iconImage.Source = i_messageIcon;
            }

            //チェックボックスが指定された場合、テキストを表示する
            if (!string.IsNullOrEmpty(i_messageData.CheckBoxText))
            {
                this.m_checkBoxGrid.Visibility = Visibility.Visible;
                this.m_customCheckBox.Content = i_messageData.CheckBoxText;
                this.m_customCheckBox.IsChecked = i_messageData.CheckBoxDefault;
            }
            else
            {
                this.m_checkBoxGrid.Visibility = Visibility.Hidden;
            }

            // The box is asked to take activation when shown, then waits modally like the other
            // overload.
            this.ShowActivated = true;
            this.ShowDialog();
            return new CDtCustomMessageBoxResultData(this.m_pushedButton, this.m_checkBoxResult);
        }

        #region Events

        private void CustomButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The event source must be a Button; the name comparison below decides which result
            // string is stored.
            Button clickedButton = e.Source as Button;

            // m_custom1 and m_custom2 are tested by name, and any other button falls through to
            // "Custom3".
            if (clickedButton.Name.Equals(this.m_custom1.Name))
            {
                this.m_pushedButton = "Custom1";

            }
            else if (clickedButton.Name.Equals(this.m_custom2.Name))
            {
                this.m_pushedButton = "Custom2";

            }
            else
            {
                this.m_pushedButton = "Custom3";
            }

            // The check box is read as the user left it, then Close ends ShowDialog so the waiting
            // overload returns these values.
            this.m_checkBoxResult = (this.m_customCheckBox.IsChecked.Value);
            this.Close();

            return;
        }
        #endregion

        #region OnSourceInitialized
        /// <summary> 
        /// OnSourceInitialized
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The Win32 handle only exists from here, so the close-button hook cannot be attached
            // any earlier.
            base.OnSourceInitialized(e);

            // Get the window handle.
            this.m_hwndSource = PresentationSource.FromVisual(this) as HwndSource;

            // Add the hook.
            if (this.m_hwndSource != null)
            {
                // After this, the system close command is disabled and ignored for this window.
                this.m_hwndSource.AddHook(new HwndSourceHook(this.m_instance.HwndSourceHook));
            }
        }
        #endregion
    }
}
