/*
 * Wires keyboard and focus handlers onto the value editor of a property item, which may be a text
 * box, combo box, custom date-time picker or check box, and uses them to roll back, commit and
 * check edits. SetEventHandler attaches the handlers. Each handler then climbs the visual tree
 * from the sender to the enclosing CDtPropertyItemControl and reads its DataContext as
 * CDtPropertyPaneData, the state they all share: saved old values, the edit id and the
 * IsShownMessageWithCheck flag. Escape restores the saved old value, losing keyboard focus writes
 * the control value back and, in edit mode, runs PropertyCheckCommand, and gaining focus records
 * which property is being edited. PropertyCheckCommand has to be assigned before an edit-mode item
 * can lose focus.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View {
    /// <summary>
    /// This class handles the CDtPropertyItemsControl key events.
    /// </summary>
    internal class CDtPropertyItemsControlEventHandler
    {
        /// <summary>
        /// ScrollViewerの値を取得、設定を行います。
        /// </summary>
        internal ScrollViewer m_scrollViewer;

        /// <summary>
        /// コマンドを取得、設定を行います。
        /// </summary>
        private ICommand m_propertyCheckCommand;

        /// <summary>
        /// ScrollViewerの値を取得、設定を行います。
        /// </summary>
        internal ScrollViewer ScrollViewer
        {
            get { return this.m_scrollViewer; }
            set { this.m_scrollViewer = value; }
        }

        /// <summary>
        /// PropertyCheckCommandの値を取得、設定を行います。
        /// </summary>
        internal ICommand PropertyCheckCommand
        {
            get { return this.m_propertyCheckCommand; }
            set { this.m_propertyCheckCommand = value; }
        }

        /// <summary>
        /// CDtPropertyItemsControlEventHandler constructor.
        /// </summary>
        internal CDtPropertyItemsControlEventHandler()
        {
        }

        /// <summary>
        /// Method SetEventHandler
        /// This method handles key events.
        /// </summary>
        /// <param name="i_itemControl">コントロール</param>
        internal void SetEventHandler(CDtPropertyItemControl i_itemControl)
        {
            // TextBoxかどうか確認する。
            if (i_itemControl.ValueControl is TextBox)
            {
                TextBox textBox = i_itemControl.ValueControl as TextBox;
                if (!textBox.IsReadOnly)
                {
                    // Handlers are attached only while the text box is editable; a read-only one
                    // has them removed instead, so calling SetEventHandler again after the
                    // read-only state changes switches the wiring.
                    textBox.PreviewLostKeyboardFocus += this.LostKeyboardFocusEventHandler;
                    textBox.KeyDown += this.KeyDownEventHandler;
                    textBox.GotFocus += this.GotFocusEventHandler;
                }
                else
                {
                    // Removing a delegate that was never added does nothing in .NET, so this
                    // branch is harmless on a first call.
                    textBox.PreviewLostKeyboardFocus -= this.LostKeyboardFocusEventHandler;
                    textBox.KeyDown -= this.KeyDownEventHandler;
                    textBox.GotFocus -= this.GotFocusEventHandler;
                }
            }
            else if (i_itemControl.ValueControl is ComboBox)
            {
                // ComboBoxかどうか確認する。
                ComboBox comboBox = i_itemControl.ValueControl as ComboBox;
                // Combo boxes get the handlers with no read-only or enabled test.
                comboBox.PreviewLostKeyboardFocus += this.LostKeyboardFocusEventHandler;
                comboBox.KeyDown += this.KeyDownEventHandler;
                comboBox.GotFocus += this.GotFocusEventHandler;
            }
            else if (i_itemControl.ValueControl is CDtCustomDateTimePicker)
            {
                // CDtCustomDateTimePickerかどうか確認する。
                CDtCustomDateTimePicker datetimePicker = i_itemControl.ValueControl as CDtCustomDateTimePicker;
                datetimePicker.PreviewLostKeyboardFocus += this.LostKeyboardFocusEventHandler;
                datetimePicker.KeyDown += this.KeyDownEventHandler;
                datetimePicker.GotFocus += this.GotFocusEventHandler;
                // Only the date-time picker also gets a Loaded handler.
                datetimePicker.Loaded += this.LoadedEventHandler;
            }
            else if (i_itemControl.ValueControl is CheckBox)
            {
                // CheckBoxかどうか確認する。 
                CheckBox checkBox = i_itemControl.ValueControl as CheckBox;
                // Check boxes follow the same add/remove rule as text boxes, but keyed on
                // IsEnabled rather than IsReadOnly.
                if (checkBox.IsEnabled)
                {
                    checkBox.PreviewLostKeyboardFocus += this.LostKeyboardFocusEventHandler;
                    checkBox.KeyDown += this.KeyDownEventHandler;
                    checkBox.GotFocus += this.GotFocusEventHandler;
                }
                else
                {
                    checkBox.PreviewLostKeyboardFocus -= this.LostKeyboardFocusEventHandler;
                    checkBox.KeyDown -= this.KeyDownEventHandler;
                    checkBox.GotFocus -= this.GotFocusEventHandler;
                }
            }
        }

        /// <summary>
        /// Method KeyDownEventHandler
        /// This method handles the KeyDown event.
        /// </summary>
        /// <param name="sender">event fired</param>
        /// <param name="e">Key event arguments.</param>
        private void KeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Casts that do not match stay null, and the first non-null one tested below decides
            // how the old value is restored.
            TextBox tbx = sender as TextBox;
            ComboBox cbx = sender as ComboBox;
            CheckBox chb = sender as CheckBox;
            CDtCustomDateTimePicker dtp = sender as CDtCustomDateTimePicker;

            // if press Escape, then rollback.
            if (e.Key == Key.Escape)
            {
                DependencyObject depObj = sender as DependencyObject;
                if (depObj == null)
                {
                    return;
                }

                // The property item control object of this.
                CDtPropertyItemControl itemControl = CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyItemControl>(depObj);
                if (itemControl == null)
                {
                    return;
                }

                CDtPropertyPaneData paneData = itemControl.DataContext as CDtPropertyPaneData;
                if (paneData == null)
                {
                    return;
                }

                // reset the property value
                object oldPropertyValue = paneData.PropertyOldDataDictionary[itemControl.PropertyId];

                // Each editor branch returns after restoring, and a null old value resets the
                // editor to its empty state.
                if (tbx != null)
                {
                    if (oldPropertyValue != null)
                    {
                        // The as-cast yields null when the stored value is not a string.
                        tbx.Text = oldPropertyValue as String;
                    }
                    else
                    {
                        tbx.Text = string.Empty;
                    }
                    return;
                }

                if (cbx != null)
                {
                    if (oldPropertyValue != null)
                    {
                        // Combo box values go through ParseToString, so non-string old values are
                        // converted rather than dropped.
                        cbx.Text = CDtBrowserConvertUtility.ParseToString(oldPropertyValue);
                    }
                    else
                    {
                        cbx.Text = string.Empty;
                    }
                    return;
                }

                if (chb != null)
                {
                    // 入力無効時は処理を行わない。  
                    if (!chb.IsEnabled)
                    {
                        // A disabled check box keeps its current state on Escape.
                        return;
                    }

                    bool? isChecked = null;

                    if (oldPropertyValue != null)
                    {
                        // A stored bool is used as is and a number maps nonzero to true, so a
                        // stored 0 gives false; a null old value leaves isChecked null, which puts
                        // the check box in the indeterminate state.
                        isChecked = Convert.ToBoolean(oldPropertyValue, System.Threading.Thread.CurrentThread.CurrentCulture);
                    }

                    chb.IsChecked = isChecked;
                    return;
                }

                if (dtp != null)
                {
                    DateTime? selectedData = null;

                    // Only a stored DateTime is restored; a null or any other type passes null,
                    // which clears the picker.
                    if (oldPropertyValue != null && oldPropertyValue is DateTime)
                    {
                        selectedData = CDtBrowserConvertUtility.ParseToDateTimeLocal(oldPropertyValue);
                    }

                    CDtViewUtility.SetDateTimePickerValue(dtp, selectedData);
                    return;
                }

            }
            else if (e.Key == Key.Delete)
            {
                if (cbx != null)
                {
                    // Delete on a combo box clears the selection by setting SelectedItem to an
                    // empty string; other editors are not handled here.
                    cbx.SelectedItem = String.Empty;
                }
            }
        }

        /// <summary>
        /// Method LostKeyboardFocusEventHandler
        /// This method handles the LostKeyboardFocus event.　
        /// </summary>
        /// <param name="sender">event fired</param>
        /// <param name="e">Keyboard focus's event arguments.</param>
        internal void LostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // try/finally writes the end log on every early return as well.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("LostKeyboardFocusEventHandler"));

                DependencyObject obj = sender as DependencyObject;
                if (obj == null)
                {
                    return;
                }

                // The property item control object of this.
                CDtPropertyItemControl itemControl = CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyItemControl>(obj);
                
                if (itemControl == null)
                {
                    return;
                }

                CDtPropertyPaneData paneData = itemControl.DataContext as CDtPropertyPaneData;
                if (paneData == null)
                {
                     return;
                }

                // 確認無し・protectエラーの場合
                if (paneData.IsShownMessageWithCheck)
                {
                    return;
                }

                // Datetime Picker を操作するため
                if (e.OldFocus != null && !e.OldFocus.Equals(sender))
                {
                    CDtCustomDateTimePicker dtp = sender as CDtCustomDateTimePicker;
                    if (dtp != null)
                    {
                        CDtPropertyItemControl oldFocusControl = CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyItemControl>(e.OldFocus as DependencyObject);
                        if(oldFocusControl == null || oldFocusControl.Equals(dtp))
                        {
                            return;
                        }
                        else if(e.OldFocus is TextBox)
                        {
                            dtp.Text = (e.OldFocus as TextBox).Text;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    { 
                        return; 
                    }
                }

                // "元に戻す"、"プロパティ切替"ボタンをクリックしたとき、入力制御チェック、更新を行わず処理を抜ける。
                bool isMustSkipCheckAndUpdate = false;

                // A left-button press on the pane's m_undoButton returns before the commit, so the
                // typed value is never written back.
                Button btn = e.NewFocus as Button;
                if (btn != null
                    && Mouse.LeftButton == MouseButtonState.Pressed
                    && btn.Name.Equals("m_undoButton")
                    && CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyPane>(btn) != null)
                {
                    // "元に戻す"ボタン
                    isMustSkipCheckAndUpdate = true;
                    return;
                }

                ToggleButton tgBtn = e.NewFocus as ToggleButton;
                // A left-button press on the pane's m_editButton likewise returns without commit
                // or check.
                if (tgBtn != null
                    && Mouse.LeftButton == MouseButtonState.Pressed
                    && tgBtn.Name.Equals("m_editButton")
                    && CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyPane>(tgBtn) != null)
                {
                    // "プロパティ切替"ボタン
                    isMustSkipCheckAndUpdate = true;
                    return;
                }
                
                // コントロールがプレビューコントロールに置き換わるのでフォーカスイベントの処理をスキップする。
                if (!isMustSkipCheckAndUpdate && CDtPreviewUtility.CheckPreviewHandlerKeyboardFocused(sender, e, paneData))
                {
                    return;
                }

                // チェックおよび値の更新処理
                itemControl.UpdateEditValueFromControlValue(paneData);

                if (itemControl.IsEditMode)
                {
                    // 編集モードならチェック実施             
                    this.PropertyCheckCommand.Execute(itemControl.PropertyId);

                    // protect or email check NG
                    if (paneData.IsShownMessageWithCheck)
                    {
                        // protect or email check NG：MessageBox表示する際に、LostKeyboardFocus発生のため
                        e.Handled = true;
                    }
                }

                // Cleared after every completed pass, so only a LostKeyboardFocus that arrives
                // while the flag is true takes the early return above.
                paneData.IsShownMessageWithCheck = false;
            }
            finally
            {
                // Output the function end log.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("LostKeyboardFocusEventHandler"));
            }
        }

        /// <summary>
        /// Method GotFocusEventHandler
        /// This method handles the GotFocus event.
        /// </summary>
        /// <param name="sender">event fired</param>
        /// <param name="e">Routed event arguments.</param>
        private void GotFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // Stays null when there is no property item ancestor, which also skips the file-name
            // selection below.
            CDtPropertyItemControl propertyItemControl = null;

            FrameworkElement element = sender as FrameworkElement;

            if (element != null)
            {
                propertyItemControl = CDtViewGetUtility.FindVisualAncestorEx<CDtPropertyItemControl>(element);
                if (propertyItemControl != null)
                {
                    CDtPropertyPaneData paneData = propertyItemControl.DataContext as CDtPropertyPaneData;

                    if (null != paneData)
                    {
                        // Records the focused property as the one being edited in the shared pane
                        // data.
                        paneData.EditId = propertyItemControl.PropertyId;
                    }
                }
            }

            TextBox tbx = sender as TextBox;

            // Selection is adjusted only for the text box of the property whose id is
            // "Selnevel.elroVo.FileLeafName".
            if (tbx != null && propertyItemControl != null && propertyItemControl.PropertyId.Equals("Selnevel.elroVo.FileLeafName"))
            {
                // Defaults to true and keeps that value if reading the "isExtension" setting
                // throws; the exception is only logged.
                bool isDisplay = true;
                try
                {
                    CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref isDisplay);             
                }
                catch (CDtSystemConfigurationException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                try
                {
                    if(!isDisplay)
                    {
                        // When isDisplay is false, the whole text is selected.
                        tbx.SelectAll();
                    }
                    else
                    {
                        // Otherwise only the name before the extension is selected: "report.pdf"
                        // gives "report", so Select(0, 6). A name without an extension is selected
                        // whole, and an empty result selects nothing.
                        String fileName = Path.GetFileNameWithoutExtension(tbx.Text);
                        if (!string.IsNullOrEmpty(fileName))
                            {
                                tbx.Select(0, fileName.Length);
                            }
                    }
                }
                catch (ArgumentException exp)
                {
                    // An ArgumentException from the path call or from Select is logged, and the
                    // focus change goes on without a selection.
                    CDtDefines.Logger.LogErrorException(exp);
                }
            }
        }

        /// <summary>
        /// Method LoadedEventHandler
        /// This method handles the Loaded event.
        /// </summary>
        /// <param name="sender">event fired</param>
        /// <param name="e">Routed event arguments.</param>
        private void LoadedEventHandler(object sender, RoutedEventArgs e)
        {
            CDtCustomDateTimePicker picker = sender as CDtCustomDateTimePicker;

            if (picker != null)
            {
                bool isInitializeResult = picker.IsInitializeResult;
            }
        }
    }
}
