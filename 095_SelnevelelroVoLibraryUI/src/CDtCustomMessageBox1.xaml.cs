/*
 * Shows a one-button message window filled from a CDtMessageData and returns which button was
 * pressed and whether the check box was ticked. Each ShowCustomMessageBox overload copies the
 * message, caption, button text, icon and check box settings into the XAML controls, then shows
 * the window. The click handler stores the result in two fields and closes the window, and the
 * waiting overload then returns those fields. OnSourceInitialized attaches a hook that greys out
 * and swallows the system close command, so the window's button supplies the result.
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
    /// Interaction logic for CustomMessageBox1.xaml
    /// </summary>
    public partial class CDtCustomMessageBox1 : Window
    {
        
        /// <summary>
        /// Obtains the value of custom 1 button
        /// </summary>
        public Button CustomButton
        {
            // Exposes the XAML button field itself so callers can reach it directly; assigning
            // replaces only the field and does not put a different button into the window's
            // layout.
            get
            {
                return this.m_custom1;
            }
            set
            {
                this.m_custom1 = value;
            }
        }

        /// <summary>
        /// hwndSource
        /// </summary>
        private HwndSource m_hwndSource;
        /// <summary>
        /// 閉じるボタンを非活性化するインスタンス
        /// </summary>
        private CDtCustomMessageBoxCloseButtonDisable m_instance = new CDtCustomMessageBoxCloseButtonDisable();
        /// <summary>
        /// Check box state copied at click time; it stays false until the click handler records it.
        /// </summary>
        private bool m_checkBoxResult;
        /// <summary>
        /// Name of the pressed button; empty until the click handler sets it to "Custom1".
        /// </summary>
        private string m_pushedButton = string.Empty;


        /// <summary>
        /// InitializeComponent creates the named controls that every other member writes to, so it
        /// must run before anything else.
        /// </summary>
        public CDtCustomMessageBox1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// ShowCustomMessageBox
        /// </summary>
        /// <param name="i_window">i_window</param>
        /// <param name="i_messageData">i_messageData</param>
        /// <param name="i_messageIcon">i_messageIcon</param>
        /// <param name="i_modelessCustomMessage">i_modelessCustomMessage</param>
        /// <returns>CDtCustomMessageBoxResultData</returns>
        public CDtCustomMessageBoxResultData ShowCustomMessageBox(Window i_window, CDtMessageData i_messageData, ImageSource i_messageIcon, bool i_modelessCustomMessage)
        {
            // Only the message data is required; a null window just means the box has no owner.
            if (i_messageData == null)
            {
                throw new ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
            }
            //親ウィンドウをメッセージボックスのオーナーにする
            try
            {
                // With a WPF owner the box stays above the parent and minimises with it, so its
                // own taskbar button is turned off. If WPF rejects the owner with
                // InvalidOperationException, the assignment never happens, ShowInTaskbar keeps its
                // default and the box opens unowned.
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
            // CustomButtonText must hold at least one entry; only index 0 is read.
            this.m_custom1.Content = i_messageData.CustomButtonText[0];

            //常に一つ目のボタンをアクティブにする
            this.m_custom1.Focus();

            // ImageName must not be null; the literal "None" leaves the image source untouched and
            // ignores i_messageIcon.
            if (! i_messageData.ImageName.Equals("None"))
            {
                this.m_iconImage.Source = i_messageIcon;
            }

            //チェックボックスが指定された場合、テキストを表示する
            if (!string.IsNullOrEmpty(i_messageData.CheckBoxText))
            {
                // The check box row is shown and pre-set from CheckBoxDefault only when label text
                // exists; Hidden rather than Collapsed keeps its layout space.
                this.m_checkBoxGrid.Visibility = Visibility.Visible;
                this.m_customCheckBox.Content = i_messageData.CheckBoxText;
                this.m_customCheckBox.IsChecked = i_messageData.CheckBoxDefault;
            }
            else
            {
                this.m_checkBoxGrid.Visibility = Visibility.Hidden;
            }

            // モードレス表示指定があった場合
            if (i_modelessCustomMessage)
            {
                // Modeless: the box gets a taskbar button even when owned, and Show returns at
                // once, so the result built below holds the fields as they are at that moment, an
                // empty button name and false.
                this.ShowInTaskbar = true;
                this.Activate();
                this.Show();
            }
            else
            {
                // ShowDialog blocks until the click handler calls Close, so by the time it returns
                // both result fields have been filled in.
                this.ShowDialog();
            }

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
                // A native owner handle lets the box be owned by a parent that is not a WPF
                // Window; IntPtr.Zero leaves it unowned with the default taskbar setting.
                WindowInteropHelper inputWindowInteropHelper = new WindowInteropHelper(this);
                inputWindowInteropHelper.Owner = i_window;
                this.ShowInTaskbar = false;
            }

            this.m_message.Text = i_messageData.Message;
            this.Title = i_messageData.Caption;
            this.m_custom1.Content = i_messageData.CustomButtonText[0];

            //常に一つ目のボタンをアクティブにする
            this.m_custom1.Focus();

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
            // This overload has no modeless option and always waits in ShowDialog.
            this.ShowActivated = true;

            this.ShowDialog();
            return new CDtCustomMessageBoxResultData(this.m_pushedButton, this.m_checkBoxResult);
        }

        /// <summary>
        /// CustomMessageBoxのMessageDateを上書きする。
        /// </summary>
        /// <param name="i_messageData">i_messageData</param>
        /// <param name="i_messageIcon">i_messageIcon</param>
        public void SetMessageData(CDtMessageData i_messageData, ImageSource i_messageIcon)
        {
            if (i_messageData == null)
            {
                throw new ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
            }

            // Rewrites the contents of a box that already exists, such as one opened modeless,
            // without showing it again or touching the owner or the result fields.
            this.m_message.Text = i_messageData.Message;
            this.Title = i_messageData.Caption;
            this.m_custom1.Content = i_messageData.CustomButtonText[0];

            //１個のボタンのときは常にと一つ目のボタンをアクティブにする
            this.m_custom1.Focus();

            // With "None" the earlier image source stays, so an icon set by a previous call is not
            // cleared.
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
        }

        #region Events

        private void customButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The result is stored before Close because Close ends ShowDialog and the waiting
            // overload reads these fields straight after.
            this.m_pushedButton = "Custom1";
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
            // The Win32 handle exists from this point on, which is why the hook is added here
            // rather than in the constructor.
            base.OnSourceInitialized(e);

            // Get the window handle.
            this.m_hwndSource = PresentationSource.FromVisual(this) as HwndSource;

            // Add the hook.
            if (this.m_hwndSource != null)
            {
                // Sends every message of this window through the close-button hook; without an
                // HwndSource the hook is skipped and the close box behaves normally.
                this.m_hwndSource.AddHook(new HwndSourceHook(this.m_instance.HwndSourceHook));
            }
        }
        #endregion
    }
}
