/*
 * Extends the custom date picker with a placeholder string that stands in for an empty value. When
 * the text equals the placeholder, Value is set to null and the last accepted date is cleared. In
 * that state, Up/Down with the popup closed and the mouse wheel are swallowed, and ResetDate
 * writes the placeholder instead of an empty text. Unlike in the base class, unparsable text is
 * never reset; only parsed out-of-range dates are. Loading re-enables the input method and widens
 * MaxLength so the placeholder fits.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// iWDT独自の日付選択DateTimePickerのExtension(PE-GUI-EUC-DD-090113-02rev2)
    /// <para>日付の表示だけは行いたい場合に。</para>
    /// </summary>
    public class CDtCustomDateTimePickerExtension : CDtCustomDateTimePicker
    {
        /// <summary>
        /// Placeholder text; it is null with the parameterless constructor, and then string.Compare
        /// never reports it equal to a non-null text.
        /// </summary>
        private string m_defaultString;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCustomDateTimePickerExtension()
            : this(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_value">表示文字列</param>
        public CDtCustomDateTimePickerExtension(String i_value)
        {
            this.m_defaultString = i_value;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null) {
                return;
            }

            // Key操作
            switch(e.Key) {
                case Key.Up:
                case Key.Down:
                    // Returning without the base call skips the base Up/Down parsing and block
                    // selection while only the placeholder is shown.
                    if (string.Compare(m_defaultString, this.TextBox.Text) == 0 && this.IsOpen == false) {
                        return;
                    }
                    break;
                default:
                    // 何もしない.
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void LoadedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            base.LoadedEventHandler(sender, e);

            // キーボードの事前入力モードが原因で表示ができないため.
            this.TextBox.SetValue(System.Windows.Input.InputMethod.IsInputMethodEnabledProperty, true);

            // 文字列が表示できない問題回避
            if (m_defaultString != null && this.TextBox.MaxLength < m_defaultString.Length) {
                // E.g. a base MaxLength of 10 and a 12-character placeholder raise the limit to
                // 12.
                this.TextBox.MaxLength = m_defaultString.Length;
            }
        }

        protected override void TextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            TextBox box = sender as TextBox;

            if (box == null) {
                return;
            }

            DateTime date;
            // Only parsed dates are checked; text that fails to parse, such as the placeholder,
            // stays as typed.
            if (DateTime.TryParse(box.Text, out date)) {
                if (date.Year < 1000) {
                    return;
                }

                // StartDateを反映させる必要がある場合のみtrue
                if (date < StartDate || date > EndDate) {
                    this.ResetDate();
                }
            }
        }

        protected override void OnTextChanged(string previousValue, string currentValue)
        {
            // Placeholder text means no date: Value is cleared and the base text handling is
            // skipped.
            if (string.Compare(m_defaultString, currentValue) == 0) {
                this.Value = null;
                return;
            }

            base.OnTextChanged(previousValue, currentValue);
        }

        protected override void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            // A null value while the placeholder shows clears OldDate and skips the base handler,
            // so a later ResetDate shows the placeholder again.
            if (newValue == null && string.Compare(m_defaultString, Text) == 0) {
                this.OldDate = null;
                return;
            }
            base.OnValueChanged(oldValue, newValue);
        }

        protected override void ResetDate()
        {
            int caretIndex = this.TextBox.CaretIndex;
            this.TextBox.TextChanged -= new TextChangedEventHandler(this.TextBoxTextChangedEventHandler);

            if (!this.OldDate.HasValue) {
                // textを表示しnullにさせない.
                this.TextBox.Text = this.m_defaultString;
                // The caret position is kept even when the placeholder is written.
                this.TextBox.CaretIndex = caretIndex;

            } else if (this.Format == DateTimeFormat.ShortDate) {
                this.TextBox.Text = this.OldDate.Value.ToString("d", System.Threading.Thread.CurrentThread.CurrentCulture);
                this.TextBox.CaretIndex = caretIndex;
            }
            else {
                this.TextBox.Text = this.OldDate.ToString();
                this.TextBox.CaretIndex = caretIndex;
            }

            this.TextBox.TextChanged += new TextChangedEventHandler(this.TextBoxTextChangedEventHandler);
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (e == null) {
                return;
            }

            // The mouse wheel is swallowed while the placeholder is shown, so the placeholder text
            // is never spun.
            if (string.Compare(m_defaultString, this.TextBox.Text) == 0) {
                e.Handled = true;
                return;
            }

            base.OnPreviewMouseWheel(e);
        }
    }
}
