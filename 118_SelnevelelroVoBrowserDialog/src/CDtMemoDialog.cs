/*
 * A floating memo window where the user edits memo text and picks a colour icon. The colour sets
 * the header and text-area backgrounds. Window position and pin state are read from a per-user XML
 * settings file in the constructor and written back when the window closes. Typing into an empty
 * memo picks a default colour, and a memo still flagged as new loses its colour when emptied.
 * checkRestrict validates the text through PropertyDataChecker on focus loss and on Ctrl+S. Cancel
 * and Escape clear colour and text before closing, and a passing Ctrl+S raises
 * UpdateMemoEventHandler.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Dialog
{
	public partial class CDtMemoDialog : System.Windows.Window, IDtMemoWindow
	{
		private string m_location = string.Empty;

		/// <summary>
		/// Created and filled by loadDialogSettingFile, read by Show for the start position, and
		/// written by saveMemoDialogXmlDocument when the window closes.
		/// </summary>
		private CDtMemoDialogXmlDocument m_memoDialogXmlDocument;

		/// <summary>
		/// Set by InitDialog and cleared once a colour other than None is selected; while it is
		/// set, emptying the text resets the icon to None.
		/// </summary>
		private bool m_isNewCreated;

		/// <summary>
		/// Set while checkRestrict runs; a call made while it is set skips validation and returns
		/// true.
		/// </summary>
		private bool m_isRestrictMessage;

		/// <summary>
		/// Set by the cancel button and by Escape; it stops checkRestrict from validating and is
		/// logged at close.
		/// </summary>
		private bool m_isCanceled;

		/// <summary>
		/// Taken from the agent's browser; Show sets IsEditMemo to true on it and the closing
		/// handler sets it back to false.
		/// </summary>
		private CDtCommonStatusViewModel m_status;

		public string Location
		{
			get
			{
				return this.m_location;
			}
			set
			{
				this.m_location = value;
			}
		}

		public DtMemoIconType MemoIconColor
		{
			get
			{
				return this.m_memoColorComboBox.MemoIconColor;
			}
			set
			{
				// Setting the colour repaints at once, so the backgrounds match the new selection
				// without waiting for a focus change.
				this.m_memoColorComboBox.SetSelectedItem(value);
				this.updateBackground();
			}
		}

		public string MemoText
		{
			get
			{
				// Falls back to an empty string when the text box does not exist.
				string memoText = string.Empty;
				if (this.m_dialogMemoTextBox != null)
				{
					memoText = this.m_dialogMemoTextBox.Text;
				}
				return memoText;
			}
			set
			{
				if (this.m_dialogMemoTextBox != null)
				{
					this.m_dialogMemoTextBox.Text = value;
				}
			}
		}

		public int MemoTextMaxLength
		{
			get
			{
				if (this.m_dialogMemoTextBox != null)
				{
					return this.m_dialogMemoTextBox.MaxLength;
				}
				// -1 means there is no text box to read a limit from.
				return -1;
			}
			set
			{
				if (this.m_dialogMemoTextBox != null)
				{
					this.m_dialogMemoTextBox.MaxLength = value;
				}
			}
		}

		public bool IsPinSetting
		{
			get
			{
				// This is the value stored in the settings file when the window closes.
				return this.m_pinToggleButton.IsChecked.Value;
			}
		}

		[CLSCompliant(false)]
		public IDtPropertyDataCheckerInterface PropertyDataChecker
		{
			get;
			set;
		}

		[CLSCompliant(false)]
		public CDtItemProperty MemoItemProperty
		{
			get;
			set;
		}

		/// <summary>
		/// Raised only by Ctrl+S, and only after checkRestrict accepts the text.
		/// </summary>
		public event EventHandler UpdateMemoEventHandler;

		public CDtMemoDialog(CDtUIAgent i_agent)
		{
			// Must run first, because the lines below use the named controls it creates.
			this.InitializeComponent();
			if (i_agent != null)
			{
				base.Owner = i_agent.OwnerWindow;
				this.m_status = i_agent.Browser.Status;
			}
			base.Closing += new CancelEventHandler(this.closingEventHandler);
			this.m_dialogMemoTextBox.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(this.dialogMemoTextGotKeyboardFocusEventHandler);
			this.m_dialogMemoTextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.dialogMemoTextLostKeyboardFocusEventHandler);
			// Settings are loaded before the colour handler is attached, so restoring the pin
			// state cannot count as a user colour choice.
			this.loadDialogSettingFile();
			this.setMemoColorSelectionChangedEventHandler();
			CDtBrowserImageUtility.CreateImage(this.m_cancelImage, "memo_close.png");
		}

		private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			// The flag is set before Close so that validation triggered by the loss of focus is
			// skipped.
			this.m_isCanceled = true;
			// Colour and text are cleared before closing, so a caller reading MemoIconColor or
			// MemoText afterwards sees None and an empty string.
			this.m_memoColorComboBox.MemoIconColor = DtMemoIconType.None;
			this.MemoText = string.Empty;
			base.Close();
		}

		private void closingEventHandler(object sender, CancelEventArgs e)
		{
			try
			{
				// The colour handler is detached before closing goes further, so no colour event
				// reaches a closing window.
				this.removeMemoColorSelectionChangedEventHandler();
				this.saveMemoDialogXmlDocument();
				this.m_status.IsEditMemo = false;
				if (this.m_memoColorComboBox.IsDropDownOpen)
				{
					this.m_memoColorComboBox.IsDropDownOpen = false;
				}
			}
			finally
			{
				// Logged in finally, so the cancel state is recorded even if saving the settings
				// throws.
				CDtDefines.Logger.LogCommand(false, base.ToString(), "m_isCanceled[{0}]", new object[] { this.m_isCanceled });
			}
		}

		private void contentRenderedEventHandler(object sender, EventArgs e)
		{
			// A null IsChecked is shown as the unpinned image, the same as false.
			if (this.m_pinToggleButton.IsChecked.HasValue)
			{
				if (this.m_pinToggleButton.IsChecked.Value)
				{
					CDtBrowserImageUtility.CreateImage(this.m_pinImage, "memo_pin_on.png");
				}
				else
				{
					CDtBrowserImageUtility.CreateImage(this.m_pinImage, "memo_pin_off.png");
				}
			}
			else
			{
				CDtBrowserImageUtility.CreateImage(this.m_pinImage, "memo_pin_off.png");
			}
			// Once the content is laid out, the window height is fitted to the rendered rows, and
			// then the caret is placed in the text box.
			this.setWindowHeight();
			this.m_dialogMemoTextBox.Focus();
		}

		private void dialogMemoTextBoxChangedEventHandler(object sender, TextChangedEventArgs e)
		{
			// The colour handler is detached while the colour is changed here, so the automatic
			// change cannot reach memoColorSelectionChangedEventHandler, which would clear
			// m_isNewCreated. It is reattached at the end.
			this.removeMemoColorSelectionChangedEventHandler();
			TextBox textBox = sender as TextBox;
			if (textBox != null && textBox.Text != null)
			{
				// For example, typing "a" into a memo with no colour sets Gray. Deleting it again
				// resets the colour to None only while the memo is still new; after the user has
				// picked a colour, that colour is kept.
				if (textBox.Text.Length > 0 && this.MemoIconColor == DtMemoIconType.None)
				{
					this.MemoIconColor = DtMemoIconType.Gray;
				}
				else if (textBox.Text.Length == 0 && this.m_isNewCreated)
				{
					this.MemoIconColor = DtMemoIconType.None;
				}
			}
			this.setMemoColorSelectionChangedEventHandler();
		}

		private void dialogMemoTextBoxSizeChangedEventHandler(object sender, SizeChangedEventArgs e)
		{
			this.setWindowHeight();
		}

		private void dialogMemoTextGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			this.updateBackground();
		}

		private void dialogMemoTextLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			this.updateBackground();
			// When the mouse is pressing the cancel button, validation is skipped, so cancelling
			// text that would fail validation does not first raise an error.
			if (this.isCancelButtonClicked())
			{
				return;
			}
			this.checkRestrict();
		}

		private void dropDownClosedEventHandler(object sender, EventArgs e)
		{
			base.Topmost = false;
		}

		private void dropDownOpenedEventHandler(object sender, EventArgs e)
		{
			// The window is activated and kept on top while the colour drop-down is open, and
			// released when it closes.
			if (!base.IsActive)
			{
				base.Activate();
			}
			base.Topmost = true;
		}

		public void InitDialog()
		{
			this.m_isNewCreated = true;
		}

		private void keyDownEventHandler(object sender, KeyEventArgs e)
		{
			// While the drop-down is open, Escape is left to the drop-down and does not cancel the
			// memo.
			if (Key.Escape.Equals(e.Key) && e.IsDown)
			{
				if (!this.m_memoColorComboBox.IsDropDownOpen)
				{
					this.m_isCanceled = true;
					this.m_memoColorComboBox.MemoIconColor = DtMemoIconType.None;
					this.MemoText = string.Empty;
					base.Close();
				}
			}
			else if (Key.S.Equals(e.Key) && e.IsDown && CDtBrowserUtility.IsCtrlPress())
			{
				if (this.UpdateMemoEventHandler != null)
				{
					// When validation fails, the key is marked handled and no update is raised.
					if (!this.checkRestrict())
					{
						e.Handled = true;
						return;
					}
					this.UpdateMemoEventHandler(this, EventArgs.Empty);
				}
				// Ctrl+S is marked handled even when no one listens to UpdateMemoEventHandler.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Returns true when there is nothing to check, when the guard is already set, after a
		/// cancel, or when the text passes. When the check fails, the error is shown later and the
		/// method returns false in both of the paths that follow. If the stored
		/// MemoItemProperty.Value also fails, the typed text is left as it is. Otherwise the text
		/// box is reset to that stored value and refocused.
		/// </summary>
		private bool checkRestrict()
		{
			bool isValid = true;
			try
			{
				if (!this.m_isRestrictMessage)
				{
					this.m_isRestrictMessage = true;
					if (this.MemoItemProperty != null && this.PropertyDataChecker != null && !this.m_isCanceled)
					{
						bool isLostFocus = false;
						CDtResultData cDtResultDatum = this.PropertyDataChecker.CheckProperty(this.MemoText, string.Empty, this.MemoItemProperty, base.Owner, this.DataContext as IDtViewItemInfo, ref isLostFocus);
						if (DtResultType.Error.Equals(cDtResultDatum.Result))
						{
							base.IsEnabled = true;
							// The message box is queued at ApplicationIdle rather than shown
							// inline, so it opens after the current focus change has finished; the
							// arguments become showMessageBox's owner (this window) and message.
							base.Dispatcher.BeginInvoke(new ShowMessageBoxDelegate(this.showMessageBox), System.Windows.Threading.DispatcherPriority.ApplicationIdle, this, cDtResultDatum.ErrorMessageData);
							// The stored value is checked as well, to decide whether it is valid
							// to fall back to.
							cDtResultDatum = this.PropertyDataChecker.CheckProperty(this.MemoItemProperty.Value as string, string.Empty, this.MemoItemProperty, base.Owner, this.DataContext as IDtViewItemInfo, ref isLostFocus);
							if (DtResultType.Error.Equals(cDtResultDatum.Result))
							{
								isValid = false;
								return isValid;
							}
							this.m_dialogMemoTextBox.Text = this.MemoItemProperty.Value as string;
							this.m_dialogMemoTextBox.Focus();
							isValid = false;
						}
					}
				}
			}
			finally
			{
				this.m_isRestrictMessage = false;
			}
			return isValid;
		}

		public void SetEnable(bool i_isEnable)
		{
			this.m_memoColorComboBox.IsEnabled = i_isEnable;
			// The text box is made read-only rather than disabled, so its content stays
			// selectable.
			this.m_dialogMemoTextBox.IsReadOnly = !i_isEnable;
		}

		public void Show()
		{
			// Marks memo editing as active before the window appears; the closing handler clears
			// it.
			this.m_status.IsEditMemo = true;
			// Every saved position is passed through GetWindowViewPoint together with the window
			// width, which keeps an on-screen position and centres an off-screen one.
			System.Windows.Point windowViewPoint = CDtUIViewModelUtility.GetWindowViewPoint(base.Width, 107, this.m_memoDialogXmlDocument.DialogTop, this.m_memoDialogXmlDocument.DialogLeft, true);
			// Manual startup location is needed so that the Top and Left set next are used instead
			// of a system-chosen position.
			base.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
			base.Top = windowViewPoint.Y;
			base.Left = windowViewPoint.X;
			base.Show();
		}

		private void mouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
		{
			// DragMove blocks until the button is released; the SizeAll cursor shows the window is
			// being moved, and the button-up handler resets it.
			this.Cursor = System.Windows.Input.Cursors.SizeAll;
			this.DragMove();
		}

		private void mouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
		{
			// The cursor is reset only when it is still the drag cursor set on mouse down.
			if (this.Cursor == System.Windows.Input.Cursors.SizeAll)
			{
				this.Cursor = null;
			}
		}

		private void memoColorSelectionChangedEventHandler(object sender, EventArgs e)
		{
			// Choosing any real colour ends the new-memo state, so later emptying the text keeps
			// that colour.
			if (this.MemoIconColor != DtMemoIconType.None)
			{
				this.m_isNewCreated = false;
			}
			this.updateBackground();
		}

		private void pinCheckedEventHandler(object sender, RoutedEventArgs e)
		{
			CDtBrowserImageUtility.CreateImage(this.m_pinImage, "memo_pin_on.png");
		}

		private void pinUncheckedEventHandler(object sender, RoutedEventArgs e)
		{
			CDtBrowserImageUtility.CreateImage(this.m_pinImage, "memo_pin_off.png");
		}

		private void removeMemoColorSelectionChangedEventHandler()
		{
			// This call and its counterpart below must stay balanced; attaching twice would run
			// the handler twice for each selection.
			this.m_memoColorComboBox.MemoColorSelectedEvent -= new EventHandler(this.memoColorSelectionChangedEventHandler);
		}

		private void setMemoColorSelectionChangedEventHandler()
		{
			this.m_memoColorComboBox.MemoColorSelectedEvent += new EventHandler(this.memoColorSelectionChangedEventHandler);
		}

		private void loadDialogSettingFile()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Concat(base.GetType().Name, ".", CIwLogger.GetMethodName("loadDialogSettingFile")), null, null);
				// The settings path is the per-user application-data folder joined with a fixed
				// relative file path; saveMemoDialogXmlDocument builds the same path.
				string settingFilePath = string.Concat(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath, CDtBrowserDataFileConstants.USER_SETTINGS_MEMO_DIALOG_XML_FILE_PATH);
				this.m_memoDialogXmlDocument = new CDtMemoDialogXmlDocument();
				try
				{
					// A missing file or an XML load error both fall back to default values, so the
					// dialog still opens.
					if (File.Exists(settingFilePath))
					{
						this.m_memoDialogXmlDocument.SetInitialNodeData(settingFilePath);
					}
					else
					{
						this.m_memoDialogXmlDocument.SetDefaultInitialNodeData();
					}
				}
				catch (CDtBrowserXmlLoadException)
				{
					this.m_memoDialogXmlDocument.SetDefaultInitialNodeData();
				}
				// Restoring the pin state here also sets the pin image through the checked and
				// unchecked handlers.
				this.m_pinToggleButton.IsChecked = new bool?(this.m_memoDialogXmlDocument.DialogIsPin);
			}
			catch (DirectoryNotFoundException)
			{
			}
			catch (FileNotFoundException)
			{
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Concat(base.GetType().Name, ".", CIwLogger.GetMethodName("loadDialogSettingFile")), null, null);
			}
		}

		private void saveMemoDialogXmlDocument()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(string.Concat(base.GetType().Name, ".", CIwLogger.GetMethodName("saveMemoDialogXmlDocument")), null, null);
				string filePath = string.Concat(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath, CDtBrowserDataFileConstants.USER_SETTINGS_MEMO_DIALOG_XML_FILE_PATH);
				// Creates a fresh document if loading never produced one, so saving can still go
				// ahead.
				if (this.m_memoDialogXmlDocument == null)
				{
					this.m_memoDialogXmlDocument = new CDtMemoDialogXmlDocument();
				}
				this.m_memoDialogXmlDocument.DialogLeft = base.Left;
				this.m_memoDialogXmlDocument.DialogTop = base.Top;
				this.m_memoDialogXmlDocument.DialogIsPin = this.IsPinSetting;
				this.m_memoDialogXmlDocument.SaveMemoDialogXmlDocument(filePath);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(string.Concat(base.GetType().Name, ".", CIwLogger.GetMethodName("saveMemoDialogXmlDocument")), null, null);
			}
		}

		private void setWindowHeight()
		{
			// The height is the two content rows plus the top and bottom borders. For example,
			// rows of 30 and 70 with 1-pixel borders give 102; with MinHeight 120 the window gets
			// 120.
			double actualHeight = ((this.m_mainGrid.RowDefinitions[0].ActualHeight + this.m_mainGrid.RowDefinitions[1].ActualHeight) + base.BorderThickness.Top + base.BorderThickness.Bottom);
			if (actualHeight < base.MinHeight)
			{
				base.Height = base.MinHeight;
				return;
			}
			base.Height = actualHeight;
		}

		private CDtMessageBoxResultData showMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
		{
			// The enabled state of the colour box is saved so it can be restored exactly when the
			// message box closes.
			bool isEnabled = this.m_memoColorComboBox.IsEnabled;
			try
			{
				// The focus handlers are detached while the message box is open, so focus moving
				// to it neither repaints the text box nor runs checkRestrict again.
				this.m_dialogMemoTextBox.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.dialogMemoTextGotKeyboardFocusEventHandler);
				this.m_dialogMemoTextBox.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.dialogMemoTextLostKeyboardFocusEventHandler);
				// false forces the unfocused text-area shade while the memo is blocked.
				this.updateBackground(new bool?(false));
				this.SetEnable(false);
				return CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
			}
			finally
			{
				this.SetEnable(isEnabled);
				this.updateBackground();
				this.m_dialogMemoTextBox.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(this.dialogMemoTextGotKeyboardFocusEventHandler);
				this.m_dialogMemoTextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.dialogMemoTextLostKeyboardFocusEventHandler);
				// Reattaching the handlers restores the normal focus behaviour; Select(0, 0)
				// collapses any selection and puts the caret at the start.
				this.m_dialogMemoTextBox.Select(0, 0);
			}
		}

		private bool isCancelButtonClicked()
		{
			// Only counts while the left button is held, which is when focus is lost to a press on
			// the cancel button.
			if (!Mouse.LeftButton.Equals(MouseButtonState.Pressed))
			{
				return false;
			}
			System.Windows.Point position = Mouse.GetPosition(this);
			HitTestResult hitTestResult = VisualTreeHelper.HitTest(this, position);
			if (hitTestResult == null)
			{
				return false;
			}
			DependencyObject visualHit = hitTestResult.VisualHit;
			while (visualHit != null)
			{
				Button button = visualHit as Button;
				if (button != null && !string.IsNullOrEmpty(button.Name) && button.Name.Equals("m_cancelButton"))
				{
					return true;
				}
				// Non-visual elements such as text content have no visual parent, so the walk
				// climbs to their logical parent instead.
				if (!(visualHit is Visual) && !(visualHit is System.Windows.Media.Media3D.Visual3D))
				{
					visualHit = LogicalTreeHelper.GetParent(visualHit);
				}
				else
				{
					visualHit = VisualTreeHelper.GetParent(visualHit);
				}
			}
			return false;
		}

		private void updateBackground()
		{
			// null means the text box colour follows its real keyboard focus.
			this.updateBackground(null);
		}

		/// <summary>
		/// Each colour gives two shades: a darker one for the header, colour box, pin and cancel
		/// button, and a lighter one for the text area. The text box itself is white when it has
		/// focus and the lighter shade when it does not; false forces the lighter shade and true
		/// forces white. None and any unknown value fall back to white.
		/// </summary>
		private void updateBackground(bool? i_isKeyboardFocusColor)
		{
			System.Windows.Media.SolidColorBrush solidColorBrush = null;
			System.Windows.Media.SolidColorBrush solidColorBrush1 = null;
			switch (this.MemoIconColor)
			{
				case DtMemoIconType.Gray:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 231, 231, 231));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
					break;
				}
				case DtMemoIconType.Orange:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 221, 208));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 230, 217));
					break;
				}
				case DtMemoIconType.Blue:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 208, 208, 255));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 217, 217, 255));
					break;
				}
				case DtMemoIconType.Red:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 196, 196));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 204, 204));
					break;
				}
				case DtMemoIconType.Yellow:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 237, 184));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 247, 191));
					break;
				}
				case DtMemoIconType.Green:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 196, 226, 209));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 204, 235, 218));
					break;
				}
				case DtMemoIconType.Cyan:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 184, 236, 255));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 191, 246, 255));
					break;
				}
				case DtMemoIconType.Magenta:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 208, 255));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 217, 255));
					break;
				}
				case DtMemoIconType.NoColor:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
					break;
				}
				default:
				{
					solidColorBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
					solidColorBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
					break;
				}
			}
			if (solidColorBrush != null && solidColorBrush1 != null)
			{
				this.m_headerGrid.Background = solidColorBrush;
				this.m_memoColorComboBox.Background = solidColorBrush;
				this.m_pinToggleButton.Background = solidColorBrush;
				this.m_cancelButton.Background = solidColorBrush;
				this.m_dialogMemoTextGrid.Background = solidColorBrush1;
				if (!i_isKeyboardFocusColor.HasValue)
				{
					if (this.m_dialogMemoTextBox.IsKeyboardFocused)
					{
						this.m_dialogMemoTextBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
					}
					else
					{
						this.m_dialogMemoTextBox.Background = solidColorBrush1;
					}
				}
				else if (!true.Equals(i_isKeyboardFocusColor))
				{
					this.m_dialogMemoTextBox.Background = solidColorBrush1;
				}
				else
				{
					this.m_dialogMemoTextBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
				}
			}
		}
	}
}
