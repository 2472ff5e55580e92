// Stand-in for the Extended WPF Toolkit (WPFToolkit.Extended assembly): a date and time box with spin buttons.
// Written from the core's calls only (089 CDtDateTimeUpDown derives from it): a text box (TextBox) inside a spinner
// part (Spinner) whose template holds the repeat buttons "PART_IncreaseButton" and "PART_DecreaseButton", and Value,
// Format and FormatString kept in step with the text: a value is shown as text in the format, text that parses is
// read back as the value. The Up and Down keys and the buttons add or take one unit of the part of the text at the
// caret (year, month, day, hour, minute, second, or twelve hours for the AM/PM part).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// A date and time box with spin buttons.
    /// </summary>
    public class DateTimeUpDown : ContentControl
    {
        /// <summary>The date and time, or null.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimeUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onValueChanged));

        /// <summary>How the value is shown.</summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format", typeof(DateTimeFormat), typeof(DateTimeUpDown),
            new FrameworkPropertyMetadata(DateTimeFormat.ShortTime, onFormatChanged));

        /// <summary>The format string of DateTimeFormat.Custom.</summary>
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(DateTimeUpDown),
            new FrameworkPropertyMetadata(null, onFormatChanged));

        /// <summary>True while the text is being set from the value.</summary>
        private bool m_isSyncing;

        /// <summary>
        /// Builds the text box and the spinner with its two buttons.
        /// </summary>
        public DateTimeUpDown()
        {
            this.TextBox = new TextBox();
            this.TextBox.TextChanged += this.textBoxTextChanged;

            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            FrameworkElementFactory textColumn = new FrameworkElementFactory(typeof(ColumnDefinition));
            FrameworkElementFactory buttonColumn = new FrameworkElementFactory(typeof(ColumnDefinition));
            buttonColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto);
            grid.AppendChild(textColumn);
            grid.AppendChild(buttonColumn);
            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            grid.AppendChild(presenter);
            FrameworkElementFactory buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.SetValue(Grid.ColumnProperty, 1);
            FrameworkElementFactory increase = new FrameworkElementFactory(typeof(RepeatButton), "PART_IncreaseButton");
            increase.SetValue(ContentControl.ContentProperty, "\u25B4");
            increase.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => this.spin(1)));
            FrameworkElementFactory decrease = new FrameworkElementFactory(typeof(RepeatButton), "PART_DecreaseButton");
            decrease.SetValue(ContentControl.ContentProperty, "\u25BE");
            decrease.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => this.spin(-1)));
            buttons.AppendChild(increase);
            buttons.AppendChild(decrease);
            grid.AppendChild(buttons);

            ContentControl spinner = new ContentControl { Template = new ControlTemplate(typeof(ContentControl)) { VisualTree = grid }, Focusable = false };
            spinner.Content = this.TextBox;
            spinner.ApplyTemplate();
            this.Spinner = spinner;
            this.Content = spinner;
        }

        /// <summary>The date and time, or null.</summary>
        public DateTime? Value
        {
            get { return (DateTime?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        /// <summary>How the value is shown.</summary>
        public DateTimeFormat Format
        {
            get { return (DateTimeFormat)this.GetValue(FormatProperty); }
            set { this.SetValue(FormatProperty, value); }
        }

        /// <summary>The format string of DateTimeFormat.Custom.</summary>
        public string FormatString
        {
            get { return (string)this.GetValue(FormatStringProperty); }
            set { this.SetValue(FormatStringProperty, value); }
        }

        /// <summary>The text box.</summary>
        protected TextBox TextBox { get; private set; }

        /// <summary>The spinner part holding the text box and the two buttons.</summary>
        protected Control Spinner { get; private set; }

        /// <summary>
        /// Up and Down add or take one unit of the part at the caret.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e != null && !e.Handled && (e.Key == Key.Up || e.Key == Key.Down))
            {
                this.spin(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        /// <summary>The .NET format pattern of the current format.</summary>
        private string pattern()
        {
            DateTimeFormatInfo info = DateTimeFormatInfo.CurrentInfo;
            switch (this.Format)
            {
                case DateTimeFormat.Custom:
                    return string.IsNullOrEmpty(this.FormatString) ? info.ShortTimePattern : this.FormatString;
                case DateTimeFormat.LongTime:
                    return info.LongTimePattern;
                case DateTimeFormat.ShortDate:
                    return info.ShortDatePattern;
                default:
                    return info.ShortTimePattern;
            }
        }

        /// <summary>
        /// Adds i_step units of the part of the text at the caret: the n-th field of the text is the n-th field of the
        /// pattern (fields are runs of letters or digits).
        /// </summary>
        private void spin(int i_step)
        {
            DateTime value = this.Value ?? DateTime.Today;
            string[] patternFields = split(this.pattern());
            string text = this.TextBox.Text ?? string.Empty;
            int caret = Math.Min(this.TextBox.CaretIndex, text.Length);
            int field = 0;
            for (int i = 0; i < caret; i++)
            {
                // A field ends where a letter or digit is followed by a separator.
                if (char.IsLetterOrDigit(text[i]) && (i + 1 < text.Length) && !char.IsLetterOrDigit(text[i + 1]) && i + 1 < caret)
                {
                    field++;
                }
            }
            char unit = (field < patternFields.Length) ? patternFields[field][0] : 'm';
            switch (unit)
            {
                case 'y': value = value.AddYears(i_step); break;
                case 'M': value = value.AddMonths(i_step); break;
                case 'd': value = value.AddDays(i_step); break;
                case 'h':
                case 'H': value = value.AddHours(i_step); break;
                case 's': value = value.AddSeconds(i_step); break;
                case 't': value = value.AddHours(12 * i_step); break;
                default: value = value.AddMinutes(i_step); break;
            }
            this.Value = value;
            this.TextBox.CaretIndex = Math.Min(caret, this.TextBox.Text.Length);
        }

        /// <summary>The fields of a format pattern (runs of the same letter).</summary>
        private static string[] split(string i_pattern)
        {
            System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
            int i = 0;
            while (i < i_pattern.Length)
            {
                char c = i_pattern[i];
                if (char.IsLetter(c))
                {
                    int start = i;
                    while (i < i_pattern.Length && i_pattern[i] == c) { i++; }
                    fields.Add(i_pattern.Substring(start, i - start));
                }
                else
                {
                    i++;
                }
            }
            return fields.ToArray();
        }

        /// <summary>Shows the value as text.</summary>
        private void showValue()
        {
            this.m_isSyncing = true;
            try
            {
                this.TextBox.Text = this.Value.HasValue ? this.Value.Value.ToString(this.pattern(), CultureInfo.CurrentCulture) : string.Empty;
            }
            finally
            {
                this.m_isSyncing = false;
            }
        }

        /// <summary>Text that parses becomes the value.</summary>
        private void textBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.m_isSyncing)
            {
                return;
            }
            DateTime parsed;
            if (DateTime.TryParseExact(this.TextBox.Text, this.pattern(), CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed)
                || DateTime.TryParse(this.TextBox.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            {
                this.m_isSyncing = true;
                try
                {
                    this.Value = parsed;
                }
                finally
                {
                    this.m_isSyncing = false;
                }
            }
        }

        private static void onValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimeUpDown box = (DateTimeUpDown)d;
            if (!box.m_isSyncing)
            {
                box.showValue();
            }
        }

        private static void onFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeUpDown)d).showValue();
        }
    }
}
