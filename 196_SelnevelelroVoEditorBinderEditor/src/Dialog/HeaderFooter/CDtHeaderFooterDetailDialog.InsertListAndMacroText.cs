/*
 * Runs the insert lists of the header/footer detail dialog. Each of six positions (header and
 * footer, each left, center and right) has an insert button and a list box of items that can be
 * inserted into that position's text. A button click runs that position's image change step and
 * then toggles its list. Picking an entry with the mouse or with Return hides the list and takes
 * either the image path or the text path, then calls updatePageNumberButtonEnabled. Conversions
 * between list text, display text and macro text all read m_dispAndMacroTextTeble, which each
 * lookup method builds on demand when it is null or empty. Focus changes, Tab, Escape and clicks
 * elsewhere decide when a list closes.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// Header footer detail dialog.
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        /// <summary>
        /// The insert button click event handler for the HeaderLeftButton button.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="i_e">Routed Event Arguments</param>
        private void leftInsertButtonClick(object i_sender, RoutedEventArgs i_e)
        {
            // Each handler here has the same shape: log on entry, do the work, log any exception
            // and rethrow it with a bare throw so the original stack trace is kept, and log the
            // exit in finally so an end record is written on success and on failure.
            try
            {
                // LogCommand records the user command using the runtime type's full name, so a
                // derived dialog is logged under its own name; the local start and end entries
                // bracket the call.
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("leftInsertButtonClick"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.leftInsertButtonClick", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // 画像挿入処理
                this.leftImageChange();

                // 挿入リスト更新
                System.Windows.Controls.ListBox refreshTargetListBox = null;
                // m_commandParameter decides which half of the dialog is being edited. Only the
                // two header positions count as header, so every other value, including both
                // footer positions, picks the footer list.
                if (isSettingPositionHeader(this.m_commandParameter))
                {
                    refreshTargetListBox = this.HeaderLeftListBox;
                }
                else
                {
                    refreshTargetListBox = this.FooterLeftListBox;
                }

                // The image change step runs first and the list is toggled after it: a click while
                // the list is showing hides it, and a click while it is hidden shows it.
                refreshListBox(refreshTargetListBox);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.leftInsertButtonClick", null);
            }
        }

        /// <summary>
        /// The insert button click event handler for the HeaderCenterButton button.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="i_e">Routed Event Arguments</param>
        private void centerInsertButtonClick(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("centerInsertButtonClick"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.centerInsertButtonClick", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // 画像挿入処理
                this.centerImageChange();

                // 挿入リスト更新
                System.Windows.Controls.ListBox refreshTargetListBox = null;
                // Same header or footer choice as the left handler, applied to the center pair of
                // list boxes.
                if (isSettingPositionHeader(this.m_commandParameter))
                {
                    refreshTargetListBox = this.HeaderCenterListBox;
                }
                else
                {
                    refreshTargetListBox = this.FooterCenterListBox;
                }
                refreshListBox(refreshTargetListBox);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.centerInsertButtonClick", null);
            }
        }

        /// <summary>
        /// The insert button click event handler for the HeaderRightButton button.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="i_e">Routed Event Arguments</param>
        private void rightInsertButtonClick(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("rightInsertButtonClick"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.rightInsertButtonClick", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // 画像挿入処理
                this.rightImageChange();

                // 挿入リスト更新
                System.Windows.Controls.ListBox refreshTargetListBox = null;
                // Same header or footer choice as the left handler, applied to the right pair of
                // list boxes.
                if (isSettingPositionHeader(this.m_commandParameter))
                {
                    refreshTargetListBox = this.HeaderRightListBox;
                }
                else
                {
                    refreshTargetListBox = this.FooterRightListBox;
                }

                refreshListBox(refreshTargetListBox);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.rightInsertButtonClick", null);
            }
        }

        /// <summary>
        /// Refresh target list box.
        /// </summary>
        /// <param name="i_targetListBox">Target List Box.</param>
        private static void refreshListBox(ListBox i_targetListBox)
        {
            // There is no catch block here, so exceptions go straight to the caller, whose own
            // catch logs them.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.refreshListBox", "Argument1 = {0}", i_targetListBox);
                // The toggle switches only between Visible and Hidden; a list whose Visibility is
                // Collapsed is left unchanged. Hidden keeps the list's layout slot, so the dialog
                // does not reflow when a list opens or closes.
                if (i_targetListBox.Visibility == Visibility.Visible)
                {
                    i_targetListBox.Visibility = Visibility.Hidden;
                }
                else if (i_targetListBox.Visibility == Visibility.Hidden)
                {
                    i_targetListBox.Visibility = Visibility.Visible;
                }

                // Clearing the selection means the next pick raises a fresh SelectionChanged.
                // Focusing the list lets keyDownInsertListEventHander receive Return, Escape and
                // Tab right away.
                i_targetListBox.SelectedIndex = -1;
                i_targetListBox.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.refreshListBox", null);
            }
        }

        /// <summary>
        /// Change Text Format.
        /// </summary>
        /// <param name="i_oldTextBox">Old Text Box.</param>
        /// <param name="i_displayText">Display Text</param>
        /// <returns>Text Format Changed TextBox Text.</returns>
        private string changeTextFormat(TextBox i_oldTextBox, string i_displayText)
        {
            string newTextBoxText = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.changeTextFormat", "Argument1 = {0} : Argument2 = {1}", i_oldTextBox, i_displayText);
                // With a selection, the selected span is replaced by the display form of
                // i_displayText. Without one, the display form is inserted at the caret, subject
                // to INPUT_TEXT_MAX_LENGTH.
                if (i_oldTextBox.SelectedText.Length != 0)
                {
                    // Text Selected.
                    StringBuilder newTextBoxTextBuilder = new System.Text.StringBuilder(i_oldTextBox.Text);
                    // StringBuilder.Replace with a start index and a count searches only inside
                    // the selection, so the same string elsewhere in the box is left alone.
                    // Example: text "abcabc" with SelectionStart 3 and a selection length of 3
                    // replaces only the second "abc".
                    string selectText = i_oldTextBox.Text.Substring(i_oldTextBox.SelectionStart, i_oldTextBox.SelectedText.Length);
                    newTextBoxText = newTextBoxTextBuilder.Replace(
                        selectText, this.replaceSelectTextToDisplayText(i_displayText), i_oldTextBox.SelectionStart, i_oldTextBox.SelectedText.Length).ToString();
                }
                else
                {
                    // Text unselected.
                    int textBoxLength = i_oldTextBox.Text.Length;
                    int displayTextLength = i_displayText.Length;

                    // When the combined length would go past INPUT_TEXT_MAX_LENGTH, the text comes
                    // back unchanged and nothing is inserted.
                    if ((textBoxLength + displayTextLength) <= INPUT_TEXT_MAX_LENGTH)
                    {
                        // Example: text "Page" with the caret at 2 and item X gives "Pa" +
                        // display(X) + "ge". With the caret at 0 the display text is simply put in
                        // front.
                        if (i_oldTextBox.SelectionStart == 0)
                        {
                            // 初期位置に挿入.
                            newTextBoxText = this.replaceSelectTextToDisplayText(i_displayText) + i_oldTextBox.Text;
                        }
                        else
                        {
                            // 指定位置に挿入
                            newTextBoxText = i_oldTextBox.Text.Substring(0, i_oldTextBox.SelectionStart)
                                + this.replaceSelectTextToDisplayText(i_displayText) + i_oldTextBox.Text.Substring(i_oldTextBox.SelectionStart);
                        }
                    }
                    else
                    {
                        newTextBoxText = i_oldTextBox.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.changeTextFormat", "Return = {0}", newTextBoxText);
            }

            return newTextBoxText;
        }

        /// <summary>
        /// The mouse down event handler for the HeaderFooterDetailDialog.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="i_e">Routed Event Arguments</param>
        private void window_MouseDown(object i_sender, MouseButtonEventArgs i_e)
        {
            // A mouse press on the window that reaches this handler closes all six insert lists,
            // so a click outside an open list dismisses it.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.window_MouseDown", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // 入力値リスト非表示
                this.hideInsertButtonListBox();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.window_MouseDown", null);
            }
        }

        /// <summary>
        /// The lostFocusInsertListEventHander event.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="io_e">Keyboard Focus Changed Event Arguments.</param>
        private void lostFocusInsertListEventHander(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.lostFocusInsertListEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Get List Box
                ListBox targetListBox = i_sender as ListBox;

                // Only ListBox senders are acted on; any other sender is ignored.
                if (targetListBox != null)
                {
                    // Get New Focus Target Object.
                    if (!(io_e.NewFocus is ListBoxItem))
                    {
                        // When focus moves to any ListBoxItem the list stays open, so Tab and
                        // selection can move focus between items. Focus going anywhere else closes
                        // the list and clears its selection. A null NewFocus, for example when
                        // focus leaves the application, also closes it, because null is not a
                        // ListBoxItem.
                        targetListBox.Visibility = Visibility.Hidden;
                        targetListBox.SelectedIndex = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.lostFocusInsertListEventHander", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// The keyDownInsertListEventHander event.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="io_e">Key Event Arguments.</param>
        private void keyDownInsertListEventHander(object i_sender, KeyEventArgs io_e)
        {
            try
            {
                // A command is logged for every key press that reaches the list, not only for keys
                // this handler acts on.
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("keyDownInsertListEventHander"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.keyDownInsertListEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Get List Box
                ListBox targetListBox = i_sender as ListBox;

                if (targetListBox != null)
                {
                    // While the list is showing, every key is marked handled, so routed handlers
                    // further along do not process it. Keys on a hidden list pass through.
                    if (targetListBox.Visibility == Visibility.Visible)
                    {
                        io_e.Handled = true;
                    }

                    if (io_e.Key == Key.Return)
                    {
                        // Return Key押下時処理
                        string selectedText = targetListBox.SelectedItem as string;
                        // Return commits an item only when the list is showing and its selected
                        // item is a non-empty string. Otherwise the key does nothing here.
                        if ((targetListBox.Visibility == Visibility.Visible) && !string.IsNullOrEmpty(selectedText))
                        {
                            targetListBox.Visibility = Visibility.Hidden;

                            // 画像挿入の場合は専用処理
                            string imageText = m_dialogUtility.ResourceManager.FindResource("GL_BND_0059_0042").ToString();
                            // The image entry is recognised by comparing with the same resource
                            // text that cacheInsertMacroList stores for the image row, so both
                            // places must use the same resource key.
                            if (selectedText.Equals(imageText))
                            {
                                this.setSelectImageItem(targetListBox);
                            }
                            else
                            {
                                this.setSelectTextItem(targetListBox, selectedText);
                            }

                            // This runs after either insert path, for a Return commit and for a
                            // mouse commit alike.
                            this.updatePageNumberButtonEnabled();
                        }
                    }
                    else if (io_e.Key == Key.Escape)
                    {
                        // Escape closes the list whatever its current state and returns focus to
                        // the insert button that belongs to it.
                        targetListBox.Visibility = Visibility.Hidden;

                        // Focusを元のボタンに戻す.
                        if (this.m_cacheInsertButtonKeyValuePair == null)
                        {
                            // 値のキャッシュ
                            this.m_cacheInsertButtonKeyValuePair = new Dictionary<ListBox, Button>();
                            // The map from list box to button is built on the first Escape and
                            // reused afterwards. The sender must be one of these six list boxes,
                            // or the lookup below throws KeyNotFoundException.
                            this.m_cacheInsertButtonKeyValuePair.Add(this.HeaderLeftListBox, this.HeaderLeftButton);
                            this.m_cacheInsertButtonKeyValuePair.Add(this.HeaderCenterListBox, this.HeaderCenterButton);
                            this.m_cacheInsertButtonKeyValuePair.Add(this.HeaderRightListBox, this.HeaderRightButton);
                            this.m_cacheInsertButtonKeyValuePair.Add(this.FooterLeftListBox, this.FooterLeftButton);
                            this.m_cacheInsertButtonKeyValuePair.Add(this.FooterCenterListBox, this.FooterCenterButton);
                            this.m_cacheInsertButtonKeyValuePair.Add(this.FooterRightListBox, this.FooterRightButton);
                        }

                        // Because focus goes back to the button, the next key press goes to the
                        // button and not to the hidden list.
                        m_cacheInsertButtonKeyValuePair[targetListBox].Focus();
                    }
                    else if (io_e.Key == Key.Tab)
                    {
                        // Focusされているオブジェクトのインデックスを取得
                        ListBoxItem focusObject = Keyboard.FocusedElement as ListBoxItem;
                        // The focused item's position is found by matching its Content against
                        // each entry with Equals. If no item is focused, index stays -1. If the
                        // focused content matches nothing, the loop runs to the end and index
                        // finishes at Count - 1.
                        int index = -1;
                        if (focusObject != null)
                        {
                            foreach (object item in targetListBox.Items)
                            {
                                index++;
                                if (focusObject.Content.Equals(item))
                                {
                                    break;
                                }
                            }
                        }

                        // Shift+Tab steps back one item and Tab steps forward one item.
                        var next = 0;
                        // shift is on.
                        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                        {
                            next = index - 1;
                        }
                        else
                        {
                            next = index + 1;
                        }

                        // 最先頭のItemにFocusされている場合は最後尾に移動
                        if (next < 0)
                        {
                            // Focus wraps around. With 3 items, Shift+Tab from index 0 gives -1,
                            // which becomes 2, and Tab from index 2 gives 3, which becomes 0. With
                            // nothing focused, Tab goes to 0, and Shift+Tab gives -2, which
                            // becomes the last item.
                            next = targetListBox.Items.Count - 1;
                        }
                        else if (next >= targetListBox.Items.Count)
                        {
                            // 最後尾の場合は、Focusを先頭に移動
                            next = 0;
                        }

                        // Only keyboard focus moves here, not the selection, so stepping with Tab
                        // does not commit an item; Return or a mouse release does.
                        setFocusListBoxItem(targetListBox, targetListBox.Items[next]);
                    }
                    else
                    {
                        // 入力リスト表示時、Altを押下すると、MainWindowが開いてしまうため、入力リスト表示の場合は、AltをHandleする
                        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                        {
                            if (targetListBox.Visibility == Visibility.Visible)
                            {
                                io_e.Handled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.keyDownInsertListEventHander", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// The mouseLeftButtonUpInsertListEventHander event.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="io_e">Mouse Button Event Arguments.</param>
        private void mouseLeftButtonUpInsertListEventHander(object i_sender, MouseButtonEventArgs io_e)
        {
            try
            {
                // A command is logged on every left button release over the list, whether or not
                // an item is committed.
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("mouseLeftButtonUpInsertListEventHander"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.mouseLeftButtonUpInsertListEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Get List Box
                ListBox targetListBox = i_sender as ListBox;

                if (targetListBox != null)
                {
                    // Mouse Left Button Up時処理
                    string selectedText = targetListBox.SelectedItem as string;
                    // A left button release on a showing list commits its selected string through
                    // the same image or text path as the Return key. A hidden list or a missing
                    // selection does nothing.
                    if ((targetListBox.Visibility == Visibility.Visible) && !string.IsNullOrEmpty(selectedText))
                    {
                        targetListBox.Visibility = Visibility.Hidden;

                        // 画像挿入の場合は専用処理
                        string imageText = m_dialogUtility.ResourceManager.FindResource("GL_BND_0059_0042").ToString();
                        if (selectedText.Equals(imageText))
                        {
                            this.setSelectImageItem(targetListBox);
                        }
                        else
                        {
                            this.setSelectTextItem(targetListBox, selectedText);
                        }

                        this.updatePageNumberButtonEnabled();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.mouseLeftButtonUpInsertListEventHander", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Hide Insert Button List Box.
        /// </summary>
        private void hideInsertButtonListBox()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.hideInsertButtonListBox", null);

                // All six lists are hidden unconditionally; hiding a list that is already hidden
                // changes nothing.
                this.HeaderLeftListBox.Visibility = Visibility.Hidden;
                this.HeaderCenterListBox.Visibility = Visibility.Hidden;
                this.HeaderRightListBox.Visibility = Visibility.Hidden;
                this.FooterLeftListBox.Visibility = Visibility.Hidden;
                this.FooterCenterListBox.Visibility = Visibility.Hidden;
                this.FooterRightListBox.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.hideInsertButtonListBox", null);
            }
        }

        /// <summary>
        /// The SelectionChangedListBoxEventHander event.
        /// </summary>
        /// <param name="i_sender">The sender of this event.</param>
        /// <param name="io_e">Selection Changed Event Arguments</param>
        private void selectionChangedListBoxEventHander(object i_sender, SelectionChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogCommand(
                    this.GetType().FullName + "." + CIwLogger.GetMethodName("selectionChangedListBoxEventHander"), string.Empty);

                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.selectionChangedListBoxEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Get Sender ListBox.
                ListBox senderListBox = i_sender as ListBox;

                // SelectedItem is null after the selection is cleared, and setFocusListBoxItem
                // ignores a null target, so clearing never moves focus.
                if (senderListBox != null)
                {
                    // Set Focus Item
                    setFocusListBoxItem(senderListBox, senderListBox.SelectedItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.selectionChangedListBoxEventHander", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Set Focus ListBoxItem.
        /// </summary>
        /// <param name="i_sender">List Box Control</param>
        /// <param name="i_target">Target Selected Item.</param>
        private static void setFocusListBoxItem(ListBox i_sender, object i_target)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.setFocusListBoxItem", "Argument1 = {0} : Argument2 = {1}", i_sender, i_target);

                if (i_target != null)
                {
                    // The items are walked looking for generated containers. Items with no
                    // generated container yet, such as ones not realized by virtualization, are
                    // skipped, so a target without a container receives no focus.
                    foreach (object item in i_sender.Items)
                    {
                        // Set Focus ListView Item.
                        DependencyObject container = i_sender.ItemContainerGenerator.ContainerFromItem(item);
                        if (container != null)
                        {
                            // The match uses object ==, which is reference equality for values
                            // typed as object, so the target must be the very instance held in
                            // Items, as SelectedItem and Items[n] are.
                            if (item == i_target)
                            {
                                Keyboard.Focus(container as ListBoxItem);
                                break;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.setFocusListBoxItem", null);
            }
        }

        /// <summary>
        /// Replace Display Text To MacroText.
        /// </summary>
        /// <param name="i_displayText">Display Text</param>
        /// <returns>Marco Text.</returns>
        private string replaceDisplayTextToMacroText(string i_displayText)
        {
            string resultMacroText = i_displayText;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.replaceDisplayTextToMacroText", "Argument1 = {0}", i_displayText);

                // Null or empty input returns an empty string without touching the table.
                if (string.IsNullOrEmpty(i_displayText))
                {
                    resultMacroText = string.Empty;
                }
                else
                {
                    // The shared table is built on first use. The other lookup methods make the
                    // same check, so whichever of them runs first fills it.
                    if (this.m_dispAndMacroTextTeble == null || this.m_dispAndMacroTextTeble.Count == 0)
                    {
                        this.cacheInsertMacroList();
                    }

                    // Every row is applied in table order, and each Replace works on the output of
                    // the one before. Date rows have the same display and macro text, so they
                    // change nothing. The image row turns its resource text into "Image". The nine
                    // format rows turn their formatted display text into the macro text from
                    // CDtHeaderFooterUtility.ToText.
                    for (int i = 0; i < this.m_dispAndMacroTextTeble.Count; i++)
                    {
                        resultMacroText = resultMacroText.Replace(
                            m_dispAndMacroTextTeble[i].MacroInfomation.DisplayText,
                            m_dispAndMacroTextTeble[i].MacroInfomation.MacroText);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.replaceDisplayTextToMacroText", "Return = {0}", resultMacroText);
            }

            return resultMacroText;
        }

        /// <summary>
        /// Replace MacroText To Display Text.
        /// </summary>
        /// <param name="i_macroText">Macro Text.</param>
        /// <returns>Display Text.</returns>
        private string replaceMacroTextToDisplayText(string i_macroText)
        {
            string resultDisplayText = i_macroText;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.replaceMacroTextToDisplayText", "Argument1 = {0}", i_macroText);

                // Null or empty input returns an empty string, as in the forward conversion.
                if (string.IsNullOrEmpty(i_macroText))
                {
                    resultDisplayText = string.Empty;
                }
                else
                {
                    if (this.m_dispAndMacroTextTeble == null || this.m_dispAndMacroTextTeble.Count == 0)
                    {
                        this.cacheInsertMacroList();
                    }

                    // The reverse of replaceDisplayTextToMacroText: each row's MacroText is
                    // replaced by its DisplayText, in the same table order.
                    for (int i = 0; i < this.m_dispAndMacroTextTeble.Count; i++)
                    {
                        resultDisplayText = resultDisplayText.Replace(
                            m_dispAndMacroTextTeble[i].MacroInfomation.MacroText,
                            m_dispAndMacroTextTeble[i].MacroInfomation.DisplayText);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.replaceMacroTextToDisplayText", "Return = {0}", resultDisplayText);
            }

            return resultDisplayText;
        }

        /// <summary>
        /// Replace SelectTextToDisplayText.
        /// </summary>
        /// <param name="i_selectText">Select Text.</param>
        /// <returns>Display Text.</returns>
        private string replaceSelectTextToDisplayText(string i_selectText)
        {
            string resultDisplayText = i_selectText;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.replaceSelectTextToDisplayText", "Argument1 = {0}", i_selectText);

                if (string.IsNullOrEmpty(i_selectText))
                {
                    resultDisplayText = string.Empty;
                }
                else
                {
                    if (this.m_dispAndMacroTextTeble == null || this.m_dispAndMacroTextTeble.Count == 0)
                    {
                        this.cacheInsertMacroList();
                    }

                    // Unlike the two replace methods, this is an exact whole-string match against
                    // InsertButtonSelectText, the text shown in the insert list. The first
                    // matching row wins, and text that matches no row is returned as given.
                    for (int i = 0; i < this.m_dispAndMacroTextTeble.Count; i++)
                    {
                        if (resultDisplayText.Equals(this.m_dispAndMacroTextTeble[i].MacroInfomation.InsertButtonSelectText))
                        {
                            resultDisplayText = this.m_dispAndMacroTextTeble[i].MacroInfomation.DisplayText;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtHeaderFooterDetailDialog.ReplaceSelectTextToDisplayText", "Return = {0}", resultDisplayText);
            }

            return resultDisplayText;
        }

        /// <summary>
        /// Is With Page No Macro.
        /// </summary>
        /// <param name="i_textBoxText">Text Box Text</param>
        /// <param name="i_drawingDataType">Drawing Data Type</param>
        /// <returns>Is With Page Number Macro. (True or False)</returns>
        private bool isWithPageNoMacro(
            string i_textBoxText, CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType i_drawingDataType)
        {
            // The result starts as false and stays false for non-text data types and when no page
            // row matches.
            bool isWithPageNumberMacro = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtHeaderFooterDetailDialog.isWithPageNoMacro", "Argument1 = {0}", i_textBoxText);

                // Only text content is checked; any other drawing data type returns false without
                // scanning.
                if (i_drawingDataType == CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text)
                {
                    if (this.m_dispAndMacroTextTeble == null || this.m_dispAndMacroTextTeble.Count == 0)
                    {
                        this.cacheInsertMacroList();
                    }

                    for (int i = 0; i < this.m_dispAndMacroTextTeble.Count; i++)
                    {
                        // Only rows flagged as page macros are checked. The search looks for
                        // display text, so it expects the text box contents rather than macro
                        // text. A miss sets the flag to false again, and the loop stops at the
                        // first hit, so the final value is true whenever any page row's text is
                        // found.
                        if (m_dispAndMacroTextTeble[i].MacroInfomation.IsPageMacro)
                        {
                            isWithPageNumberMacro = i_textBoxText.Contains(m_dispAndMacroTextTeble[i].MacroInfomation.DisplayText);
                            if (isWithPageNumberMacro)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.isWithPageNoMacro", "Return = {0}", isWithPageNumberMacro);
            }

            return isWithPageNumberMacro;
        }

        /// <summary>
        /// Cache InsertMacroList.
        /// </summary>
        private void cacheInsertMacroList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.cacheInsertMacroList", null);

                // Rows are appended to the list, so callers only call this when the list is null
                // or empty; calling it on a filled list would add a second copy of every row.
                if (this.m_dispAndMacroTextTeble == null)
                {
                    this.m_dispAndMacroTextTeble = new List<CDtMacroDataItem>();
                }

                string shortDateTextType = "shortDate";
                string longDateTextType = "longDate";
                string imageTestType = "image";
                // Each tuple holds a resource key or marker string, a macro format or null, and
                // whether the row counts as a page macro. Five rows carry the page flag: page
                // number, page number with hyphen, page number with total pages, chapter number
                // with page in chapter, and chapter name with page in chapter.
                Tuple<string, DtHeaderFooterMacroFormat?, bool>[] insertTexts = new Tuple<string, DtHeaderFooterMacroFormat?, bool>[]
                {
                    // Text挿入ボタン用リソース、表示する文字列
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_PAGE_NO",
                        DtHeaderFooterMacroFormat.PageNo, true),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_PAGE_NO_HYPHEN",
                        DtHeaderFooterMacroFormat.PageNoWithHyphen, true),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_PAGE_NO_AND_TOTAL_PAGE_COUNT",
                        DtHeaderFooterMacroFormat.PageNoAndTotalPages, true),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_CHAPTER_NO_AND_CHAPTER_PAGE_NO",
                        DtHeaderFooterMacroFormat.ChapterNoAndPageNoInChapter, true),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_CHAPTER_NAME",
                        DtHeaderFooterMacroFormat.ChapterName, false),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_CHAPTER_NAME_AND_CHAPTER_PAGE_NO",
                        DtHeaderFooterMacroFormat.ChapterNameAndPageNoInChapter, true),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_COMBOBOX_ITEM_DOCUMENT_NAME",
                        DtHeaderFooterMacroFormat.DocumentName, false),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_SHORT_DATE",
                        DtHeaderFooterMacroFormat.ShortDate, false),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        "HEADER_FOOTER_DETAIL_DLG_LONG_DATE",
                        DtHeaderFooterMacroFormat.LongDate, false),

                    // Date Text.
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        shortDateTextType, null, false),
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        longDateTextType, null, false),
                    // Image.
                    new Tuple<string, DtHeaderFooterMacroFormat?, bool>(
                        imageTestType, null, false),
                };

                foreach (Tuple<string, DtHeaderFooterMacroFormat?, bool> insertTextItem in insertTexts)
                {
                    CDtMacroDataItem dispAndMacro = new CDtMacroDataItem();
                    // Default.
                    if (insertTextItem.Item2.HasValue)
                    {
                        dispAndMacro.MacroInfomation.InsertButtonSelectText = this.m_dialogUtility.ResourceManager.FindResource(insertTextItem.Item1).ToString();
                        dispAndMacro.MacroInfomation.DisplayText = string.Format(
                            CultureInfo.CurrentCulture,
                            AMP_TEXT,
                            this.m_dialogUtility.ResourceManager.FindResource(insertTextItem.Item1).ToString());
                        dispAndMacro.MacroInfomation.MacroText = CDtHeaderFooterUtility.ToText(insertTextItem.Item2.Value);
                    }
                    else if (insertTextItem.Item1.Equals(shortDateTextType))
                    {
                        // Get Current Date Time.
                        DateTime targetDate = DateTime.Now;
                        dispAndMacro.MacroInfomation.InsertButtonSelectText = targetDate.ToShortDateString();
                        dispAndMacro.MacroInfomation.DisplayText = targetDate.ToShortDateString();
                        dispAndMacro.MacroInfomation.MacroText = targetDate.ToShortDateString();
                    }
                    else if (insertTextItem.Item1.Equals(longDateTextType))
                    {
                        // Get Current Date Time.
                        DateTime targetDate = DateTime.Now;
                        dispAndMacro.MacroInfomation.InsertButtonSelectText = targetDate.ToLongDateString();
                        dispAndMacro.MacroInfomation.DisplayText = targetDate.ToLongDateString();
                        dispAndMacro.MacroInfomation.MacroText = targetDate.ToLongDateString();
                    }
                    else if (insertTextItem.Item1.Equals(imageTestType))
                    {
                        // The image row's list text and display text both come from the resource
                        // that the click and key handlers compare against.
                        string imageText = this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0059_0042").ToString();
                        dispAndMacro.MacroInfomation.InsertButtonSelectText = imageText;
                        dispAndMacro.MacroInfomation.DisplayText = imageText;
                        dispAndMacro.MacroInfomation.MacroText = "Image";
                    }

                    // The flag is set on every row; all three rows without a format pass false.
                    dispAndMacro.MacroInfomation.IsPageMacro = insertTextItem.Item3;
                    this.m_dispAndMacroTextTeble.Add(dispAndMacro);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.cacheInsertMacroList", null);
            }
        }

        /// <summary>
        /// Is Setting Position Header.
        /// </summary>
        /// <param name="i_position">Target DtHeaderFooterSettingPosition</param>
        /// <returns>Is Setting Position Header. (True:Yes, False:No)</returns>
        private bool isSettingPositionHeader(DtHeaderFooterSettingPosition i_position)
        {
            bool isSettingPositionPageHeader = false;
            // There is no catch block, so exceptions reach the caller directly.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.IsSettingPositionHeader", null);
                // Only the layouted page header and the document page header give true; every
                // other setting position counts as not header.
                if (i_position == DtHeaderFooterSettingPosition.LayoutedPageHeader ||
                    i_position == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    isSettingPositionPageHeader = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.IsSettingPositionHeader", "Return = {0}", isSettingPositionPageHeader);
            }
            return isSettingPositionPageHeader;
        }

        /// <summary>
        /// Is Setting Position Layouted Page.
        /// </summary>
        /// <returns>Is Setting Position Layouted Page. (True:Yes, False:No)</returns>
        private bool isSettingPositionLayoutedPage()
        {
            bool isSettingPositionPageHeaderFooter = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.isSettingPositionPage", null);
                // This reads m_commandParameter directly rather than taking a parameter. It is
                // true for both layouted page positions and false for the document page positions
                // and any other value.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader ||
                    this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageFooter)
                {
                    isSettingPositionPageHeaderFooter = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtHeaderFooterDetailDialog.isSettingPositionPage", "Return = {0}", isSettingPositionPageHeaderFooter);
            }
            return isSettingPositionPageHeaderFooter;
        }
    }
}
