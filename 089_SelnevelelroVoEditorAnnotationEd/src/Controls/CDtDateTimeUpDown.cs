using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// Class for a DateTimeUpDown with enhancements to the behavior of the original Xctk DateTimeUpDown class.
    /// </summary>
    public class CDtDateTimeUpDown : Microsoft.Windows.Controls.DateTimeUpDown
    {
        #region SeparatorList
        /// <summary>
        /// SeparatorList
        /// </summary>
        private readonly string[] SEPARATOR_LIST = { DateTimeFormatInfo.CurrentInfo.TimeSeparator, " " };
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtDateTimeUpDown()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The inner TextBox and spinner buttons come from the control template, so all
                // setup that touches them waits for Loaded.
                this.Loaded += new System.Windows.RoutedEventHandler(this.loadedEventHandler);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor

        #region Debug
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion Debug

        #region Event Handler
        /// <summary>
        /// When PreviewKeyDown, it enlarges a key for time and does as follows.
        /// "Up" : Progress per second
        /// "Down" : Losing for one second.
        /// "Ctrl + U" : Date reset (Date is reset without changing time Example: 2020/03/31-12:34:56 → 1970/01/01-12:34:56)
        /// </summary>
        /// <param name="e">KeyEventAargs</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewKeyDown"));

            if (null != e)
            {
                // Only Up and Down are handled here: the typed text is synced into Value and the
                // part under the caret is picked before the base control spins. Text that does not
                // parse clears Value to null.
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    //It corrects it when the characters I entered are different from DateTimeUpDown.Value,
                    //because the key zoom operation operates regardless of the inputted character string
                    //when I perform the key zoom operation in the middle of character input.
                    if (!string.Equals(Value.ToString(), this.TextBox.Text))
                    {
                        DateTime validDate;
                        if (DateTime.TryParse(this.TextBox.Text, out validDate))
                        {
                            this.Value = validDate;
                        }
                        else
                        {
                            this.Value = null;
                        }
                    }

                    //취득한 문자열을 구분 문자로 분리하여
                    int count = 0;
                    // Splits on the culture's time separator and on space, counting each separator
                    // as one character. For example, "12:34:56" gives parts ending at offsets 2, 5
                    // and 8, so a caret at 4 falls in "34".
                    foreach (string s in this.TextBox.Text.Split(SEPARATOR_LIST, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int start = count;
                        count += s.Length;
                        // A caret right at the end of a part still counts as inside it; a caret at
                        // 2 in "12:34:56" picks "12".
                        if (this.TextBox.CaretIndex <= count)
                        {
                            //全選択する
                            this.TextBox.CaretIndex = start;
                            this.TextBox.SelectionLength = s.Length;
                            break;
                        }
                        count++;
                    }
                }

                // Ctrl+U is checked only after the base control has handled the key, so the reset
                // runs last.
                base.OnPreviewKeyDown(e);

                // Exact equality means Ctrl alone; Ctrl+Shift+U does not reset.
                if (e.Key == Key.U && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    this.resetTime();
                }
            }
        }

        /// <summary>
        /// EventHandler that occurs when control is loaded.
        /// Various setting when control is loaded.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void loadedEventHandler(object sender, RoutedEventArgs e)
        {
            // With the input method disabled, keystrokes go straight in as characters rather than
            // through composition.
            this.TextBox.SetValue(InputMethod.IsInputMethodEnabledProperty, false);
            this.TextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.textBoxTextChangedEventHandler);

            this.TextBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.TextBox.VerticalAlignment = VerticalAlignment.Stretch;
            this.TextBox.HorizontalContentAlignment = HorizontalAlignment.Left;
            this.TextBox.VerticalContentAlignment = VerticalAlignment.Center;
            this.TextBox.Padding = new Thickness(2);

            // Hours 11 and 23 cover both 12-hour patterns, which end in AM and PM designators of
            // possibly different length, and 24-hour patterns; the longer rendering sets the
            // limit. In a 24-hour culture both samples give strings of equal length.
            DateTime longDate = new DateTime(9999, 12, 31, 11, 59, 59);
            DateTime shortDate = new DateTime(9999, 12, 31, 23, 59, 59);
            int maxCount = 0;
            // Any format other than ShortTime or LongTime leaves the limit at 0, which TextBox
            // treats as no limit.
            if (this.Format == Microsoft.Windows.Controls.DateTimeFormat.ShortTime)
            {
                int lengthLongDate = longDate.ToShortTimeString().Length;
                int lengthShortDate = shortDate.ToShortTimeString().Length;
                if (lengthLongDate > lengthShortDate)
                {
                    maxCount = lengthLongDate;
                }
                else
                {
                    maxCount = lengthShortDate;
                }
            }
            else if (this.Format == Microsoft.Windows.Controls.DateTimeFormat.LongTime)
            {
                int lengthLongDate = longDate.ToLongTimeString().Length;
                int lengthShortDate = shortDate.ToLongTimeString().Length;
                if (lengthLongDate > lengthShortDate)
                {
                    maxCount = lengthLongDate;
                }
                else
                {
                    maxCount = lengthShortDate;
                }
            }

            this.TextBox.MaxLength = maxCount;

            // Change up and down button image.
            var prev_button = this.Spinner.Template.FindName("PART_IncreaseButton", this.Spinner) as RepeatButton;
            // A template without this part keeps its default button. IsTabStop false makes Tab
            // skip the spinner buttons. FindResource throws if the style key is missing.
            if (prev_button != null)
            {
                prev_button.IsTabStop = false;
                prev_button.Style = Application.Current.FindResource("spinBoxButtonStyle_up") as Style;
            }

            var next_button = this.Spinner.Template.FindName("PART_DecreaseButton", this.Spinner) as RepeatButton;
            if (next_button != null)
            {
                next_button.IsTabStop = false;
                next_button.Style = Application.Current.FindResource("spinBoxButtonStyle_down") as Style;
            }

            // Seeded with the loaded value, so Ctrl+U before any valid typing restores the value
            // the control started with.
            this.m_previousDate = this.Value;
        }
        #endregion Event Handler

        #region Private Member
        /// <summary>
        /// Item in input
        /// </summary>
        private DateTime? m_previousDate = null;

        /// <summary>
        /// EventHandler that occurs when input characters change.
        /// </summary>
        /// <param name="i_sender">Event sender</param>
        /// <param name="i_e">Event parameter</param>
        private void textBoxTextChangedEventHandler(object i_sender, System.Windows.Controls.TextChangedEventArgs i_e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("textBoxTextChangedEventHandler"));

            //サンダーバードの時刻入力再現
            var tbox = i_sender as System.Windows.Controls.TextBox;
            if (null != tbox)
            {
                DateTime validDate;
                // Only text that parses updates the stored value, so partial input keeps the last
                // complete time typed.
                if (DateTime.TryParse(tbox.Text, out validDate))
                {
                    this.m_previousDate = validDate;
                }
            }
        }

        /// <summary>
        /// resetTime
        /// </summary>
        private void resetTime()
        {
            // Value is cleared and then restored so the control rewrites its text even when the
            // restored value equals the current one. Rewriting moves the caret, so the saved caret
            // index is put back.
            int index = this.TextBox.CaretIndex;
            this.Value = null;
            this.Value = this.m_previousDate;
            this.TextBox.CaretIndex = index;
        }
        #endregion
    }
}
