/*
 * A search window for the layout editor that holds an editable search combo box with previous,
 * next, mark-as-redaction and close buttons, and passes nearly all work to a shared
 * LE_CommonViewModel. Before a search, and before the button states are worked out, the handlers
 * give the combo box to HandleKeyInput, then call SearchNext, SearchPrevious or CanSearch. When
 * the combo box loads, its inner text box is capped at 256 characters and wired to OnTextChange,
 * so the buttons follow each edit. The event handlers log and handle exceptions; the helpers log
 * them and rethrow them as LE_Exception tagged with CLASS_ID and a Method_ID value.
 * NullToVisibilityConverter turns a string into true when it is unset, null or empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Layout.UI;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Dialog
{
    /// <summary>
    /// Interaction logic for SearchDialog.xaml
    /// </summary>
    public partial class LE_SearchDialog : Window
    {
        /// <summary>
        /// Setting SelectedIndex to -1 clears the combo box selection without changing its Items.
        /// </summary>
        private const int INVALID_INDEX = -1;

        /// <summary>
        /// Becomes the MaxLength of the combo box's editable text box in SearchCombobox_Loaded, so
        /// typed search text stops at 256 characters.
        /// </summary>
        private const int CHARACTER_LIMIT = 256;

        /// <summary>
        /// Paired with a Method_ID value in every LE_Exception built here, so a logged error can be
        /// traced to this class and method.
        /// </summary>
        private const int CLASS_ID = 30;

        /// <summary>
        /// Each member's implicit ordinal is cast to int and stored in LE_Exception, so inserting
        /// or reordering members changes the numbers recorded for the existing methods.
        /// </summary>
        private enum Method_ID
        {
            LE_SearchDialog,
            MakeSelectionEditable,
            UpdateSearchOptions,
            searchPrev_Click,
            searchNext_Click,
            SearchCombobox_DropDownClosed,
            SearchCombobox_DropDownOpened,
            OnKeyDown,
            SearchCombobox_Loaded,
            markAsRedaction_Click,
            UpdateSearchButtons,
            OnTextChange,
            LE_SearchDialog_MouseEnter,
            closeSearch_Click
        }

        /// <summary>
        /// Name of this class, taken once per instance and used as the prefix of the start and end
        /// log entries in the constructor.
        /// </summary>
        readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;


        /// <summary>
        /// Shared view model that holds the search text, history and commands; each handler below
        /// reads it, so it has to be assigned before any of them runs.
        /// </summary>
        LE_CommonViewModel commonViewModel;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public LE_SearchDialog(LE_CommonViewModel commonViewModel)
        {
            // Errors during construction are logged and given to HandleException instead of being
            // rethrown from the constructor.
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name,
                                                    commonViewModel);
                InitializeComponent();
                // Has to be assigned before the next lines, which read CanMarkAsRedaction and
                // reset IsMarkAsRedactionClicked through this field.
                this.commonViewModel = commonViewModel;

                //Enable the "Mark as redaction" button only when a redaction can be marked.
                markAsRedaction.IsEnabled = this.commonViewModel.CanMarkAsRedaction;
                // init value for Redaction clicking flag variable
                this.commonViewModel.BlackOutMode.BlackOutStatusViewModel.IsMarkAsRedactionClicked = false;

                //Reset the overridden cursor when the mouse enters this dialog
                this.MouseEnter += new System.Windows.Input.MouseEventHandler(LE_SearchDialog_MouseEnter);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.LE_SearchDialog, ex);
                leException.HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Setting Mouse.OverrideCursor to null removes any application-wide cursor override, so
        /// elements show their own cursors again inside this window.
        /// </summary>
        private void LE_SearchDialog_MouseEnter(object sender, System.Windows.RoutedEventArgs args)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_SearchDialog_MouseEnter, ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// This function makes combobox text editable.
        /// </summary>
        /// <remarks>
        /// If an selection has been made in the combobox, text selection will be disabled.
        /// This function restore the orginal text back into the combobox.
        /// Combobox will be selected from drop down.
        /// </remarks>
        void MakeSelectionEditable()
        {
            // The text is read before the selection is cleared so that it can be written back
            // afterwards. Empty or null text is not written back.
            try
            {
                string text = SearchCombobox.Text;
                SearchCombobox.SelectedIndex = INVALID_INDEX;
                if (false == string.IsNullOrEmpty(text))
                {
                    // SetCurrentValue changes the displayed text without replacing any binding on
                    // the Text property, which a plain assignment would do.
                    SearchCombobox.SetCurrentValue(ComboBox.TextProperty, text);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.MakeSelectionEditable, ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Update search based on match case
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void UpdateSearchOptions(object sender, RoutedEventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("UpdateSearchOptions"), string.Empty);
                // Gives the view model the control that raised the event, so one handler can serve
                // every search option control.
                commonViewModel.UpdateSearchOptions(sender);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSearchOptions, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        #region Event handlers

        /// <summary>
        /// Handles searching for previous matches of search string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void searchPrev_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("searchPrev_Click"), string.Empty);
                // Gives the combo box to HandleKeyInput before the search runs, the same first
                // step that OnKeyDown and UpdateSearchButtons take.
                commonViewModel.HandleKeyInput(SearchCombobox);
                // No CanSearchPrevious check here. The button's IsEnabled, set from CanSearch in
                // UpdateSearchButtons, is what limits clicks, while the keyboard path checks
                // CanSearchPrevious itself.
                commonViewModel.SearchPrevious();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException(); ;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.searchPrev_Click, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles searching for next matches of search string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void searchNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("searchNext_Click"), string.Empty);
                commonViewModel.HandleKeyInput(SearchCombobox);
                // Same order as searchPrev_Click: HandleKeyInput, then the search. Button clicks
                // depend on IsEnabled rather than CanSearchNext.
                commonViewModel.SearchNext();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.searchNext_Click, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes selection, as combobox is now active for editing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void SearchCombobox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("SearchCombobox_DropDownClosed"), string.Empty);
                // Passes sender, which is the combo box that raised the event, rather than the
                // SearchCombobox field.
                commonViewModel.HandleKeyInput(sender);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.SearchCombobox_DropDownClosed, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Makes combobox editable after a drop of list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void SearchCombobox_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("SearchCombobox_DropDownOpened"), string.Empty);
                // Refreshes the history with false when the list opens. SearchCombobox_Loaded
                // passes true.
                commonViewModel.UpdateSearchHistory(false, (ComboBox)sender);
                // Clears the selection while the list is open, so the typed text stays editable
                // instead of being tied to a history entry.
                MakeSelectionEditable();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.SearchCombobox_DropDownOpened, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the search buttons when the search text changes.
        /// </summary>
        void OnTextChange(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Runs on each change in the editable text box, because SearchCombobox_Loaded
                // attaches this handler to that text box's TextChanged.
                UpdateSearchButtons();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.OnTextChange, ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles key presses for the dialog.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                // The modifier test needs exactly Shift. For Ctrl+Shift+F3, Modifiers is
                // Control|Shift, so this test fails and the else-if below runs SearchNext instead.
                if ((e.Key == Key.F3 && e.KeyboardDevice.Modifiers == ModifierKeys.Shift) ||     // SHIFT + F3
                    (e.Key == Key.Return && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)) // SHIFT + Return
                {
                    commonViewModel.HandleKeyInput(SearchCombobox);
                    // The keyboard paths check CanSearchPrevious and CanSearchNext before
                    // searching, so a key press that has no match to move to does nothing.
                    if (commonViewModel.CanSearchPrevious())
                    {
                        commonViewModel.SearchPrevious();
                    }
                }
                else if (e.Key == Key.F3 || e.Key == Key.Return)    // F3 or Return
                {
                    commonViewModel.HandleKeyInput(SearchCombobox);
                    if (commonViewModel.CanSearchNext())
                    {
                        commonViewModel.SearchNext();
                    }
                }
                else if (e.Key == Key.Escape)
                {
                    // Escape closes the search through the view model with a null parameter, the
                    // same call the close button makes. Other keys are ignored here.
                    commonViewModel.SearchClosedExecute(null);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.OnKeyDown, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Update the enabled status of the buttons
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void UpdateSearchButtons()
        {
            try
            {
                // One CanSearch result sets both buttons. This method has only a general catch, so
                // an LE_Exception is wrapped in a new one before it is handled.
                commonViewModel.HandleKeyInput(this.SearchCombobox);
                searchPrev.IsEnabled = commonViewModel.CanSearch();
                searchNext.IsEnabled = commonViewModel.CanSearch();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSearchButtons, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles updated search strings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SearchCombobox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If sender is not a ComboBox, the MaxLength and TextChanged setup is skipped, but
                // the history, text and focus steps below still run.
                ComboBox comboBox = sender as ComboBox;
                if (null != comboBox)
                {
                    // PART_EditableTextBox is the name of the editable text box in the standard
                    // WPF ComboBox template. By the time Loaded fires, the template has been
                    // applied.
                    TextBox textBox = comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;
                    if (null != textBox)
                    {
                        textBox.MaxLength = CHARACTER_LIMIT;
                        // From here on, each edit calls OnTextChange and so UpdateSearchButtons.
                        textBox.TextChanged += OnTextChange;
                    }
                }
                // Loads the history with true on first load, compared with false when the
                // drop-down opens.
                commonViewModel.UpdateSearchHistory(true, SearchCombobox);
                // Puts the view model's last input back into the box. If the TextChanged hook
                // above is attached, this assignment can already start a button update.
                SearchCombobox.Text = commonViewModel.InputString;

                // An explicit update makes sure the buttons match the text even when the inner
                // text box was not found or the text did not change.
                UpdateSearchButtons();

                SearchCombobox.Focusable = true;
                // Focusable is set first because Focus does nothing on an element that cannot take
                // focus.
                SearchCombobox.Focus();

            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.SearchCombobox_Loaded, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles 'Mark As Redaction' Button  Click
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void markAsRedaction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("markAsRedaction_Click"), string.Empty);
                // set flag variable to initial cursor mode
                commonViewModel.BlackOutMode.BlackOutStatusViewModel.IsMarkAsRedactionClicked = true;
                // The flag is set through BlackOutMode just above, before the command runs, so it
                // is already true while MarkAsRedactionTargetCommand runs on the
                // BOMWorkPaneViewModel path.
                commonViewModel.BOMWorkPaneViewModel.BlackOutStatusViewModel.MarkAsRedactionTargetCommand();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.markAsRedaction_Click, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles 'Close' Button Click
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void closeSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LE_Defines.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("closeSearch_Click"), string.Empty);
                // Closes through the view model with a null parameter, the same call Escape makes
                // in OnKeyDown.
                commonViewModel.SearchClosedExecute(null);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, (int)Method_ID.closeSearch_Click, ex);
                leException.HandleException();
            }
            finally
            {
            }
        }

        #endregion
        void dialogClosingEventHandler(object i_sender, EventArgs i_args)
        {
            // Writes the window's DialogResult to the command log under this type's full name.
            LE_Defines.LogCommand(false, GetType().FullName, "Result[{0}]", DialogResult);
        }
    }

    /// <summary>
    /// Value converter to determine if string is empty or not.
    /// </summary>
    public class NullToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// True: the string is unset, null or empty
        /// False: the string has content
        /// </summary>
        /// <param name="value">String Value</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Object</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts as UnsetValue, which is also what is returned if the conversion throws.
            object returnValue = DependencyProperty.UnsetValue;
            try
            {
                // An unset source, for example a binding whose source is not yet set, is treated
                // as empty and gives true.
                if (value == DependencyProperty.UnsetValue)
                {
                    returnValue = true;
                }
                else if (string.IsNullOrEmpty((string)value))
                {
                    // Example: null or "" gives true, and "abc" gives false.
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
            }
            catch (Exception ex)
            {
                // A value that is not a string, for example an int, makes the string cast throw
                // InvalidCastException. That is logged here and UnsetValue is returned, which WPF
                // binding treats as no value.
                LE_Defines.LogErrorException(ex);
                // Silently swallow any exceptions, logging is enough
                returnValue = DependencyProperty.UnsetValue;
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter only works from source to target, so a TwoWay or OneWayToSource
            // binding that uses it throws here.
            throw new NotSupportedException();
        }
    }
}
