/*
 * Shows a modal message box with four custom buttons and returns which button was pressed and the
 * state of an optional check box. Each ShowCustomMessageBox overload sets up the owner, fills in
 * the message, caption, four button labels, default focus, icon and check box from the message
 * data, then blocks in ShowDialog. CustomButtonClickHandler records the pressed button and the
 * check box state into fields and closes the window, and the overload then packs those fields into
 * the result. OnSourceInitialized attaches the window hook that the close-button helper provides.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// CustomMessageBox4.xaml の相互作用ロジック
	/// </summary>
	public partial class CDtCustomMessageBox4
	{
		/// <summary>
		/// Its HwndSourceHook is attached to this window's message loop in OnSourceInitialized.
		/// </summary>
		private CDtCustomMessageBoxCloseButtonDisable m_instance = new CDtCustomMessageBoxCloseButtonDisable();
		/// <summary>
		/// Set to "Custom1" to "Custom4" by the click handler, and stays empty if the window closes
		/// without a button click.
		/// </summary>
		private string m_pushedButton = string.Empty;

		private HwndSource m_hwndSource = null;
		/// <summary>
		/// Copied from the check box only on a button click, so it stays false if the window closes
		/// any other way.
		/// </summary>
		private bool m_checkBoxResult;

		public CDtCustomMessageBox4()
		{
			InitializeComponent();
		}

		public CDtCustomMessageBoxResultData ShowCustomMessageBox(Window i_window, CDtMessageData i_messageData, ImageSource i_messageIcon)
		{
			if (i_messageData == null)
			{
				throw new System.ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
			}
			try
			{
				// WPF can reject an Owner with InvalidOperationException, and the dialog is then
				// shown with no owner.
				if (i_window != null)
				{
					this.Owner = i_window;
					ShowInTaskbar = false;
				}
			}
			catch (InvalidOperationException)
			{
				this.Owner = null;
			}
			m_message.Text = i_messageData.Message;
			this.Title = i_messageData.Caption;

			// Labels come from indexes 0 to 3, in button order.
			m_custom1.Content = i_messageData.CustomButtonText[0];
			m_custom2.Content = i_messageData.CustomButtonText[1];
			m_custom3.Content = i_messageData.CustomButtonText[2];
			m_custom4.Content = i_messageData.CustomButtonText[3];

			// Any value other than Custom2, Custom3 or Custom4, including Custom1, falls through
			// to focusing the first button.
			if (i_messageData.DefaultResultValue.Equals("Custom4"))
			{
				m_custom4.Focus();
			}
			else if (i_messageData.DefaultResultValue.Equals("Custom3"))
			{
				m_custom3.Focus();
			}
			else if (i_messageData.DefaultResultValue.Equals("Custom2"))
			{
				m_custom2.Focus();
			}
			else
			{
				m_custom1.Focus();
			}

			// When the image name is "None", the icon keeps whatever source the XAML gives it.
			if (!i_messageData.ImageName.Equals("None"))
			{
				m_iconImage.Source = i_messageIcon;
			}

			if (!string.IsNullOrEmpty(i_messageData.CheckBoxText))
			{
				m_checkBoxGrid.Visibility = Visibility.Visible;
				m_customCheckBox.Content = i_messageData.CheckBoxText;
				m_customCheckBox.IsChecked = i_messageData.CheckBoxDefault;
			}
			else
			{
				// Hidden keeps the row's layout space, so the dialog's size does not depend on
				// whether a check box is shown.
				m_checkBoxGrid.Visibility = Visibility.Hidden;
			}

			// Blocks until the click handler calls Close, so the fields read below already hold
			// the user's choice.
			this.ShowDialog();
			return new CDtCustomMessageBoxResultData(m_pushedButton, m_checkBoxResult);
		}

		public CDtCustomMessageBoxResultData ShowCustomMessageBox(IntPtr i_window, CDtMessageData i_messageData, ImageSource i_messageIcon)
		{
			if (i_messageData == null)
			{
				throw new System.ArgumentNullException("i_messageData", "Argument i_messageData is Null.");
			}
			if (i_window != System.IntPtr.Zero)
			{
				// A native window handle cannot be assigned to the WPF Owner property, so the
				// owner is set through the interop helper instead.
				WindowInteropHelper windowHelper = new WindowInteropHelper(this);
				windowHelper.Owner = i_window;
				ShowInTaskbar = false;
			}
			m_message.Text = i_messageData.Message;
			this.Title = i_messageData.Caption;

			m_custom1.Content = i_messageData.CustomButtonText[0];
			m_custom2.Content = i_messageData.CustomButtonText[1];
			m_custom3.Content = i_messageData.CustomButtonText[2];
			m_custom4.Content = i_messageData.CustomButtonText[3];

			if (i_messageData.DefaultResultValue.Equals("Custom4"))
			{
				m_custom4.Focus();
			}
			else if (i_messageData.DefaultResultValue.Equals("Custom3"))
			{
				m_custom3.Focus();
			}
			else if (i_messageData.DefaultResultValue.Equals("Custom2"))
			{
				m_custom2.Focus();
			}
			else
			{
				m_custom1.Focus();
			}

			if (!i_messageData.ImageName.Equals("None"))
			{
				m_iconImage.Source = i_messageIcon;
			}

			if (!string.IsNullOrEmpty(i_messageData.CheckBoxText))
			{
				m_checkBoxGrid.Visibility = Visibility.Visible;
				m_customCheckBox.Content = i_messageData.CheckBoxText;
				m_customCheckBox.IsChecked = i_messageData.CheckBoxDefault;
			}
			else
			{
				m_checkBoxGrid.Visibility = Visibility.Hidden;
			}

			this.ShowActivated = true;
			this.ShowDialog();
			return new CDtCustomMessageBoxResultData(m_pushedButton, m_checkBoxResult);
		}

		private void CustomButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// All four buttons share this handler and are told apart by Name, and any button that
			// is not one of the first three counts as Custom4.
			Button pushedButton = e.Source as Button;

			if (pushedButton.Name.Equals(m_custom1.Name))
			{
				m_pushedButton = "Custom1";
			}
			else if (pushedButton.Name.Equals(m_custom2.Name))
			{
				m_pushedButton = "Custom2";
			}
			else if (pushedButton.Name.Equals(m_custom3.Name))
			{
				m_pushedButton = "Custom3";
			}
			else
			{
				m_pushedButton = "Custom4";
			}

			m_checkBoxResult = (bool)m_customCheckBox.IsChecked;

			this.Close();
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// The HwndSource exists only once the window's native handle has been created, which
			// is why the hook is added here and not in the constructor.
			m_hwndSource = PresentationSource.FromVisual(this) as HwndSource;
			if (m_hwndSource != null)
			{
				m_hwndSource.AddHook(m_instance.HwndSourceHook);
			}
		}
	}
}
