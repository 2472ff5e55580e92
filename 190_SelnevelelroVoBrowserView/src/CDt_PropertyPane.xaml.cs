/*
 * Code-behind for a property pane control that passes messenger requests to its item controls and
 * manages keyboard focus while the edit toggle is checked. Regist subscribes ReceiveRequest, which
 * either pushes the args into every item or updates only the item whose PropertyId matches. When
 * the items source updates, focus goes to the previously edited item or to the first editable one.
 * focus waits for the Loaded event when a control is not yet loaded, and focusCore skips focusing
 * while the main window is inactive or the file list's context menu is open.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
namespace Selnevel.elroVo.Browser.View
{
	public sealed partial class CDtPropertyPane : UserControl
	{
		public CDtPropertyPane()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
				InitializeComponent();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

		internal void Regist()
		{
			// Requests reach ReceiveRequest only after this registration, which is keyed on this
			// instance.
			CDtMessenger.Default.Register<CDtPropertyArgs>((object)this, new Action<CDtPropertyArgs>(ReceiveRequest));
		}

		internal void ReceiveRequest(CDtPropertyArgs i_args)
		{
			// Only two request types act: UpdateControlValueRequest goes to every item, and
			// UpdateEditValueRequest goes only to the matching item. Any other type returns
			// without effect. Exceptions, including an invalid cast of an item, are logged and not
			// rethrown.
			DtPropertyRequestType requestType = DtPropertyRequestType.UpdateControlValueRequest;
			try
			{
				if (requestType.Equals(i_args.PropertyRequestType))
				{
					foreach (object item in (IEnumerable)m_propertyItemsControl.Items)
					{
						((CDtPropertyItemControl)item).UpdateControlValueFromArgs(i_args);
					}
					return;
				}
				requestType = DtPropertyRequestType.UpdateEditValueRequest;
				if (!requestType.Equals(i_args.PropertyRequestType))
				{
					return;
				}
				foreach (object item in (IEnumerable)m_propertyItemsControl.Items)
				{
					CDtPropertyItemControl itemControl = (CDtPropertyItemControl)item;
					// The loop stops at the first item whose id matches, so later items with the
					// same id are not updated.
					if (i_args.PropertyId.Equals(itemControl.PropertyId))
					{
						itemControl.UpdateEditValueFromControlValue(i_args.PropertyPaneData);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogError("CDtPropertyPane.ReceiveRequest:" + ex.ToString());
			}
		}

		internal void MoveFocusForEdit()
		{
			// Focus is pulled to the edit button only when it is already inside this pane and edit
			// mode is on.
			if (IsKeyboardFocusWithin && m_editButton.IsChecked.Value)
			{
				m_editButton.Focus();
			}
		}

		internal void MoveFocusForCheck(RoutedEvent i_routedEvent)
		{
			if (m_propertyItemsControl == null)
			{
				return;
			}
			if (IsKeyboardFocusWithin && m_editButton.IsChecked.Value)
			{
				foreach (object item in (IEnumerable)m_propertyItemsControl.Items)
				{
					CDtPropertyItemControl itemControl = (CDtPropertyItemControl)item;
					if (itemControl.IsEditMode && itemControl.IsKeyboardFocusWithin && itemControl.EventHandler != null)
					{
						UIElement focusTarget = itemControl.ValueControl;
						if (itemControl.ValueControl is CDtCustomDateTimePicker)
						{
							focusTarget = ((CDtCustomDateTimePicker)itemControl.ValueControl).DateTimeTextBox;
						}
						// For each item in edit mode that holds focus, this builds lost-focus args
						// and calls the item's LostKeyboardFocus handler as if focus had left it.
						// The focus target is passed as the old focus, with null as the new focus.
						// For a date picker the old focus is its inner text box, while Source
						// stays the picker itself.
						KeyboardFocusChangedEventArgs keyboardFocusChangedEventArgs = new KeyboardFocusChangedEventArgs(Keyboard.PrimaryDevice, Environment.TickCount, focusTarget, null);
						keyboardFocusChangedEventArgs.RoutedEvent = i_routedEvent;
						keyboardFocusChangedEventArgs.Source = itemControl.ValueControl;
						itemControl.EventHandler.LostKeyboardFocusEventHandler(itemControl.ValueControl, keyboardFocusChangedEventArgs);
					}
				}
			}
		}

		private void propertyPaneLoadedEventHandler(object sender, RoutedEventArgs e)
		{
			// Icons and tooltips are set only for visible buttons. ShowOnDisabled keeps the
			// tooltip showing while a button is disabled.
			if (m_editButton.Visibility == Visibility.Visible)
			{
				m_editButtonImage.Source = CDtBrowserImageUtility.CreateDirectImageSource("pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-s.png");
				m_editButton.ToolTip = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0047");
				ToolTipService.SetShowOnDisabled(m_editButton, true);
			}
			if (m_undoButton.Visibility == Visibility.Visible)
			{
				m_undoButtonImage.Source = CDtBrowserImageUtility.CreateDirectImageSource("pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_undo-s.png");
				m_undoButton.ToolTip = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0048");
				ToolTipService.SetShowOnDisabled(m_undoButton, true);
			}
			CDtBrowserImageUtility.CreateDirectImage(m_closeButtonImage, "pack://application:,,,/elroVo.CommonUI.Style;component/Image/pane_close.png");
		}

		private void itemsSourceUpdatedHandler(object sender, DataTransferEventArgs e)
		{
			if (m_propertyItemsControl == null || m_propertyItemsControl.Items.Count == 0)
			{
				return;
			}
			CDtPropertyItemControl firstItem = m_propertyItemsControl.Items[0] as CDtPropertyItemControl;
			if (firstItem == null)
			{
				return;
			}
			// The first item's DataContext is used as the pane data for the whole list.
			CDtPropertyPaneData dataContext = firstItem.DataContext as CDtPropertyPaneData;
			if (dataContext != null && m_editButton.IsChecked.Value)
			{
				if (dataContext.IsOldEditMode)
				{
					setFocusToPreviousFocusedItem(dataContext);
				}
				else
				{
					setFocusToFirstEditableControl(dataContext);
				}
				// After the first focus pass in edit mode this flag is set. Later source updates
				// then restore focus to the previously edited item rather than the first editable
				// one.
				dataContext.IsOldEditMode = true;
			}
		}

		private void loadedFocusEventHandler(object sender, RoutedEventArgs e)
		{
			if (!(sender is UIElement element))
			{
				return;
			}
			// This handler is attached by focus for controls that were not yet loaded. It detaches
			// after running, so focus is applied only on the first Loaded.
			focusCore(element);
			if (sender is Control control)
			{
				control.Loaded -= loadedFocusEventHandler;
			}
		}

		private void loadedFocusCustomDateTimePickerEventHandler(object sender, RoutedEventArgs e)
		{
			CDtCustomDateTimePicker dateTimePicker = sender as CDtCustomDateTimePicker;
			// The handler stays attached until the picker's text box exists, and is removed only
			// once focus has been sent to that text box.
			if (dateTimePicker != null && dateTimePicker.DateTimeTextBox != null)
			{
				focusCore(dateTimePicker.DateTimeTextBox);
				dateTimePicker.Loaded -= loadedFocusCustomDateTimePickerEventHandler;
			}
		}

		private void setFocusToPreviousFocusedItem(CDtPropertyPaneData i_propertyPaneData)
		{
			// Items are walked in order. An item counts as editable when it has no ItemProperty or
			// its ItemProperty is user-editable. firstEditableItem records the first editable item
			// whose value control is not a read-only text box, as a fallback.
			bool isFocused = false;
			CDtPropertyItemControl firstEditableItem = null;
			TextBox textBox = null;
			foreach (object item in (IEnumerable)m_propertyItemsControl.Items)
			{
				CDtPropertyItemControl itemControl = (CDtPropertyItemControl)item;
				if (itemControl.ValueControl == null)
				{
					continue;
				}
				CDtItemPropertyInfo propertyItemData = i_propertyPaneData.GetPropertyItemData(itemControl.PropertyId);
				if (propertyItemData.ItemProperty == null || propertyItemData.ItemProperty.IsUserEditable)
				{
					if (firstEditableItem == null)
					{
						textBox = (itemControl.ValueControl as TextBox);
						if (textBox != null && textBox.IsReadOnly)
						{
							continue;
						}
						firstEditableItem = itemControl;
					}
					// Example: item A is editable and item B has the EditId. A is recorded as the
					// fallback, then B is focused and the loop ends.
					if (!itemControl.PropertyId.Equals(i_propertyPaneData.EditId))
					{
						continue;
					}
					textBox = (itemControl.ValueControl as TextBox);
					if (textBox != null && textBox.IsReadOnly)
					{
						continue;
					}
					CDtCustomDateTimePicker cDtCustomDateTimePicker = itemControl.ValueControl as CDtCustomDateTimePicker;
					if (cDtCustomDateTimePicker != null)
					{
						// isFocused is set before the text box check. A matching picker without a
						// text box therefore cancels the fallback, and the loop moves on to the
						// next item.
						isFocused = true;
						if (cDtCustomDateTimePicker.DateTimeTextBox == null)
						{
							continue;
						}
						focus(cDtCustomDateTimePicker.DateTimeTextBox);
					}
					else
					{
						focus(itemControl.ValueControl);
						isFocused = true;
					}
					break;
				}
			}
			// If nothing matched EditId, focus goes to the first editable item instead.
			if (!isFocused && firstEditableItem != null)
			{
				focus(firstEditableItem.ValueControl);
			}
		}

		private void setFocusToFirstEditableControl(CDtPropertyPaneData i_propertyPaneData)
		{
			foreach (CDtPropertyItemControl item in (IEnumerable)m_propertyItemsControl.Items)
			{
				if (item.ValueControl == null)
				{
					continue;
				}
				CDtItemPropertyInfo propertyItemData = i_propertyPaneData.GetPropertyItemData(item.PropertyId);
				// A null ItemProperty counts as editable. Only an ItemProperty that explicitly
				// forbids user editing is skipped.
				if (!(propertyItemData.ItemProperty == null) && !propertyItemData.ItemProperty.IsUserEditable)
				{
					continue;
				}
				if (item.ValueControl is TextBox textBox && textBox.IsReadOnly)
				{
					continue;
				}
				if (item.ValueControl is CDtCustomDateTimePicker cDtCustomDateTimePicker)
				{
					if (cDtCustomDateTimePicker.DateTimeTextBox == null)
					{
						// A loaded picker that has no text box is skipped. An unloaded one gets a
						// Loaded handler and ends the search.
						if (cDtCustomDateTimePicker.IsLoaded)
						{
							continue;
						}
						cDtCustomDateTimePicker.Loaded += loadedFocusCustomDateTimePickerEventHandler;
					}
					else
					{
						focus(cDtCustomDateTimePicker.DateTimeTextBox);
					}
				}
				else
				{
					focus(item.ValueControl);
				}
				// Only the first candidate is focused or scheduled.
				break;
			}
		}

		private void focus(UIElement i_element)
		{
			// An element that already has focus is left alone. A non-Control element is focused at
			// once.
			if (i_element.IsFocused)
			{
				return;
			}
			Control control = i_element as Control;
			if (control == null)
			{
				focusCore(i_element);
			}
			else if (control.IsLoaded)
			{
				focusCore(i_element);
			}
			else
			{
				control.Loaded += loadedFocusEventHandler;
			}
		}

		private void focusCore(UIElement i_element)
		{
			// If the hosting window is not a CDtMainWindow, focus proceeds without these checks.
			if (Window.GetWindow(this) is CDtMainWindow cDtMainWindow)
			{
				if (!cDtMainWindow.IsActive)
				{
					return;
				}
				if (cDtMainWindow.FileListViewPane.m_listView.ContextMenu != null && cDtMainWindow.FileListViewPane.m_listView.ContextMenu.IsOpen)
				{
					return;
				}
			}
			Keyboard.Focus(i_element);
		}
	}
}
