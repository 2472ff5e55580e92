/*
 * Lets the user edit a line of space-separated tokens in an editable ComboBox, where each token
 * can be one of the items. The first render finds the inner TextBox and hooks its mouse, key,
 * selection and text events. The mouse-up and key-up handlers record the caret position. While the
 * drop-down is open, the selection handler selects the item or word under that caret and syncs
 * SelectedIndex to it. The text handler then writes the text the ComboBox puts in the box back
 * into that token's place in the cached full line. Flag fields are set around the control's own
 * Select, SelectedIndex and Text writes so the handlers can tell those changes from user edits.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Editable ComboBox Representing class.
    /// </summary>
    public class CDtEditableComboBox : ComboBox
    {
        #region private member

        /// <summary>
        /// TextBox member variable.
        /// </summary>
        private TextBox m_editableTextBox = null;

        /// <summary>
        /// EditableテキストボックスにバインドするBinding.
        /// </summary>
        private Binding m_editableTextBoxBinding = null;

        /// <summary>
        /// Text selection flag member variable.
        /// </summary>
        private bool m_isSelectedText = false;

        /// <summary>
        /// Text start index.
        /// </summary>
        private int m_startIndex = -1;

        /// <summary>
        /// Text select length.
        /// </summary>
        private int m_selectLength = -1;

        /// <summary>
        /// Text cache.
        /// </summary>
        private string m_textCache;

        /// <summary>
        /// Caret index.
        /// </summary>
        private int m_textCaretIndex = 0;

        /// <summary>
        /// View Selection Changed Event flag.
        /// </summary>
        private bool m_selectionChangedEventFlg = false;

        /// <summary>
        /// Text Changed Event flag.
        /// </summary>
        private bool m_textChangedEventFlg = false;

        #endregion

        #region constructor/destructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Selnevel.elroVo.Browser.View.CDtEditableComboBox"/> class.
        /// </summary>
        public CDtEditableComboBox() : base()
        {
            // The control must be editable, or the template has no text box for OnRender to hook.
            this.IsEditable = true;
            this.IsReadOnly = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Selnevel.elroVo.Browser.View.CDtEditableComboBox"/> class.
        /// </summary>
        /// <param name="i_editableTextBoxBinding">Editable TextBox Binding.</param>
        public CDtEditableComboBox(Binding i_editableTextBoxBinding) : this()
        {
            // The binding is kept until OnRender finds the inner text box, because the template is
            // not built yet at construction.
            this.m_editableTextBoxBinding = i_editableTextBoxBinding;
        }
        #endregion

        #region protected override function

        /// <summary>
        /// Override of the Render function.
        /// </summary>
        /// <param name="drawingContext">Default parameter.</param>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Handlers are hooked only once, because the field stays non-null afterwards; if no
            // text box is found, the search runs again on the next render.
            if (null == this.m_editableTextBox)
            {
                this.m_editableTextBox = CDtViewGetUtility.FindTextBox(this) as TextBox;

                if (null != this.m_editableTextBox)
                {
                    this.m_editableTextBox.PreviewMouseUp += new MouseButtonEventHandler(textBoxPreviewMouseUpEventHandler);
                    this.m_editableTextBox.PreviewKeyDown += new KeyEventHandler(textBoxPreviewKeyDownEventHandler);
                    this.m_editableTextBox.KeyUp += new KeyEventHandler(textBoxKeyUpEventHandler);
                    this.m_editableTextBox.SelectionChanged += new RoutedEventHandler(textBoxSelectionChangedEventHandler);
                    this.m_editableTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(textBoxTextChangedEventHandler);
                    if (null != this.m_editableTextBoxBinding)
                    {
                        // The binding goes to the inner TextBox's Text, not to the ComboBox's own
                        // Text.
                        this.m_editableTextBox.SetBinding(TextBox.TextProperty, this.m_editableTextBoxBinding);
                    }
                }
            }
        }

        /// <summary>
        /// Override of the PreviewKeyDown event function.
        /// </summary>
        /// <param name="e">EventHandler</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (null != e)
            {
                // With the list closed, Up and Down are marked handled and return before the base
                // handler, so they are not passed on.
                if (e.Key.Equals(Key.Up) || e.Key.Equals(Key.Down))
                {
                    if (!this.IsDropDownOpen)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // Return is marked handled while the list is open, but unlike the arrow keys it
                // still reaches the base handler below.
                if (e.Key.Equals(Key.Return) && this.IsDropDownOpen)
                {
                    e.Handled = true;
                }
            }

            base.OnPreviewKeyDown(e);
        }
        #endregion

        #region private function
        /// <summary>
        /// TextBox MouseUp event function.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void textBoxPreviewMouseUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // The selection handler reads this recorded caret rather than the live one, because
            // its own Select calls move the live caret.
            this.m_textCaretIndex = this.m_editableTextBox.CaretIndex;
        }

        /// <summary>
        /// TextBox KeyDown event function.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void textBoxPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Any key typed in the box closes the list, so the token logic, which runs only while
            // the list is open, stays out of the way during typing.
            if (this.IsDropDownOpen)
            {
                this.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// TextBox KeyUp event function.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void textBoxKeyUpEventHandler(object sender, KeyEventArgs e)
        {
            this.m_textCaretIndex = this.m_editableTextBox.CaretIndex;
        }

        /// <summary>
        /// Selection changed Event function.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void textBoxSelectionChangedEventHandler(object sender, RoutedEventArgs e)
        {
            // Application updates.
            if (this.IsDropDownOpen)
            {
                // The flag is true only while this class calls Select itself, so the
                // SelectionChanged that call raises is consumed here instead of starting a new
                // match.
                if (this.m_selectionChangedEventFlg)
                {
                    // Flag is initialization.
                    this.m_selectionChangedEventFlg = false;

                    // End Processing.
                    e.Handled = true;
                    return;
                }

                this.m_isSelectedText = false;

                this.m_startIndex = -1;
                this.m_selectLength = -1;

                // ItemsSource must be a Collection<object>, because both loops below index into
                // it.
                var itemList = this.ItemsSource as System.Collections.ObjectModel.Collection<object>;
                this.m_textCache = this.m_editableTextBox.Text;

                // Display text all delete 
                if (string.IsNullOrEmpty(this.m_textCache))
                {
                    // An empty line sets m_isSelectedText, which makes the text handler skip
                    // splicing while the list is open.
                    this.m_isSelectedText = true;
                    return;
                }

                for (int i = 0; i < itemList.Count; i++)
                {
                    string tmpItemText = itemList[i].ToString();
                    int tmpItemLength = tmpItemText.Length;

                    // Both strings are wrapped in spaces so an item matches only as a whole
                    // space-bounded token: item "cd" matches in "ab cd" but not in "abcd".
                    string tmpText = " " + this.m_textCache + " ";
                    string tmpItemText2 = " " + tmpItemText + " ";

                    if (tmpText.Contains(tmpItemText2))
                    {
                        // An item is searched for only if it is longer than the best match so far,
                        // so the longest item containing the caret wins.
                        if (tmpItemLength > this.m_selectLength)
                        {
                            int tmpStart = 0;

                            while (true)
                            {
                                // The Contains check above is ordinal and case-sensitive, while
                                // this search ignores case.
                                tmpStart = tmpText.IndexOf(tmpItemText2, tmpStart, System.StringComparison.OrdinalIgnoreCase);

                                if (tmpStart == -1)
                                {
                                    break;
                                }

                                // Including text in the text cursor when the selected text.
                                if (this.m_textCaretIndex >= tmpStart && this.m_textCaretIndex <= (tmpStart + tmpItemLength))
                                {
                                    // The padding adds exactly one leading character, so the index
                                    // found is the item's start in the unpadded text. For example,
                                    // " cd " is found at 3 in " ab cd ", and "cd" starts at 3 in
                                    // "ab cd". The caret check includes both ends of the item.
                                    this.m_startIndex = tmpStart;
                                    this.m_selectLength = tmpItemLength;
                                }

                                // The search goes back one character so a trailing space can also
                                // be the next leading space: in " A A " the item " A " is found at
                                // 0 and then at 2.
                                tmpStart = tmpStart + (tmpItemText2.Length - 1);
                            }
                        }
                    }
                }

                // When no item is under the caret, the space-bounded word around it is selected
                // instead. For "ab cd ef" with the caret at 4, the last space before the caret is
                // at 2, so the start is 3, and the first space after that start gives a length of
                // 2, selecting "cd".
                if (-1 == this.m_startIndex || -1 == this.m_selectLength)
                {
                    int tmpStart = this.m_textCache.Substring(0, this.m_textCaretIndex).LastIndexOf(" ", System.StringComparison.OrdinalIgnoreCase);
                    if (-1 == tmpStart)
                    {
                        this.m_startIndex = 0;
                    }
                    else
                    {
                        this.m_startIndex = tmpStart + 1;
                    }

                    if (-1 == this.m_textCache.Substring(this.m_textCaretIndex).IndexOf(" ", System.StringComparison.OrdinalIgnoreCase))
                    {
                        this.m_selectLength = this.m_textCache.Substring(this.m_startIndex).Length;
                    }
                    else
                    {
                        this.m_selectLength = this.m_textCache.Substring(this.m_startIndex).IndexOf(" ", System.StringComparison.OrdinalIgnoreCase);
                    }
                }

                // The flag brackets Select so its re-entrant SelectionChanged returns at the guard
                // above.
                this.m_selectionChangedEventFlg = true;
                this.m_editableTextBox.Select(this.m_startIndex, this.m_selectLength);
                this.m_selectionChangedEventFlg = false;

                // The caret is re-read because Select has moved it.
                this.m_textCaretIndex = this.m_editableTextBox.CaretIndex;

                int tmpIndex = -1;
                for (int i = 0; i < itemList.Count; i++)
                {
                    // An exact, case-sensitive match is needed; if none is found, the index stays
                    // -1, which clears the ComboBox selection.
                    if (this.m_editableTextBox.SelectedText == itemList[i].ToString())
                    {
                        tmpIndex = i;
                        break;
                    }
                }

                if (this.SelectedIndex != tmpIndex)
                {
                    // While SelectedIndex is being set, any TextChanged it raises is turned back
                    // to the cached full line by the text handler.
                    this.m_textChangedEventFlg = true;
                    this.SelectedIndex = tmpIndex;
                    this.m_textChangedEventFlg = false;
                }
            }
        }

        /// <summary>
        /// Edited Text Event function.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void textBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            if (this.IsDropDownOpen)
            {
                // Application updates.
                if (this.m_isSelectedText)
                {
                    return;
                }

                // A text write made while SelectedIndex is changing is undone by restoring the
                // cached full line.
                if (this.m_textChangedEventFlg)
                {
                    this.m_textChangedEventFlg = true;
                    this.m_editableTextBox.Text = this.m_textCache;
                    this.m_textChangedEventFlg = false;
                    e.Handled = true;
                    return;
                }

                // The box now holds only the new item text, which replaces the selected token's
                // range in the cache. For example, "ab cd ef" with start 3 and length 2, where the
                // box holds "xyz", becomes "ab xyz ef".
                string selectedText = this.m_editableTextBox.Text;
                this.m_textCache = this.m_textCache.Remove(this.m_startIndex, this.m_selectLength);
                this.m_textCache = this.m_textCache.Insert(this.m_startIndex, selectedText);
                this.m_textChangedEventFlg = true;

                this.m_editableTextBox.Text = this.m_textCache;

                this.m_textChangedEventFlg = false;

                // The inserted item is reselected, and the selection flag stops this from starting
                // a new match.
                this.m_selectionChangedEventFlg = true;
                this.m_editableTextBox.Select(this.m_startIndex, selectedText.Length);
                this.m_selectionChangedEventFlg = false;

                this.m_textCaretIndex = this.m_editableTextBox.CaretIndex;
            }
        }

        /// <summary>
        /// Set Caret Index.
        /// </summary>
        /// <param name="i_caretIndex">Caret Index</param>
        public void SetCaretIndex(int i_caretIndex)
        {
            // This works only after OnRender has found the inner text box; it also updates the
            // recorded caret that the selection handler relies on.
            this.m_editableTextBox.CaretIndex = i_caretIndex;
            this.m_textCaretIndex = i_caretIndex;
        }

        #endregion
    }
}
