// Stand-in for the Extended WPF Toolkit (WPFToolkit.Extended assembly): a date and time box with a calendar
// popup. Written from the core's calls only: a text box (TextBox), the part holding it and the popup's
// toggle button (Spinner, with "_calendarToggleButton"), a popup whose Border holds a StackPanel with the
// Calendar "Part_Calendar" and the TimePicker "Part_TimeUpDown", and Value, Text, Format, FormatString and
// IsOpen kept in step, ValueChanged raised after the value changes: a value is shown as text in the format, committed text is read back as the value,
// a day picked in the calendar becomes the value. There are no spin buttons, so ShowButtonSpinner is only kept.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Calendar = System.Windows.Controls.Calendar;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// A date and time box with a calendar popup.
    /// </summary>
    public class DateTimePicker : ContentControl
    {
        /// <summary>The date and time, or null.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onValueChanged));

        /// <summary>The text shown.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, onTextChanged));

        /// <summary>How the value is shown.</summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format", typeof(DateTimeFormat), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(DateTimeFormat.ShortDate, onFormatChanged));

        /// <summary>The format string of DateTimeFormat.Custom.</summary>
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, onFormatChanged));

        /// <summary>Whether the calendar popup is open.</summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>Raised after the value has changed.</summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(DateTimePicker));

        /// <summary>The calendar of the popup.</summary>
        private readonly Calendar m_calendar;

        /// <summary>True while the text or the calendar is being set from the value.</summary>
        private bool m_isSyncing;

        /// <summary>
        /// Builds the box, the toggle button and the popup.
        /// </summary>
        public DateTimePicker()
        {
            Grid root = new Grid();
            NameScope.SetNameScope(root, new NameScope());

            Grid spinner = new Grid();
            spinner.ColumnDefinitions.Add(new ColumnDefinition());
            spinner.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            this.TextBox = new TextBox();
            this.TextBox.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = this, Mode = BindingMode.TwoWay });
            spinner.Children.Add(this.TextBox);
            ToggleButton toggleButton = new ToggleButton { Content = "\u25BE", MinWidth = 17 };
            toggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsOpen") { Source = this, Mode = BindingMode.TwoWay });
            Grid.SetColumn(toggleButton, 1);
            spinner.Children.Add(toggleButton);
            root.Children.Add(spinner);
            this.Spinner = spinner;

            this.m_calendar = new Calendar();
            this.m_calendar.SelectedDatesChanged += this.calendarSelectedDatesChanged;
            TimePicker timePicker = new TimePicker();
            timePicker.SetBinding(TimePicker.ValueProperty, new Binding("Value") { Source = this, Mode = BindingMode.TwoWay });
            StackPanel panel = new StackPanel();
            panel.Children.Add(this.m_calendar);
            panel.Children.Add(timePicker);
            Popup popup = new Popup
            {
                Child = new Border { Child = panel, BorderThickness = new Thickness(1), BorderBrush = SystemColors.ActiveBorderBrush, Background = SystemColors.WindowBrush },
                PlacementTarget = root,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
            };
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsOpen") { Source = this, Mode = BindingMode.TwoWay });
            root.Children.Add(popup);

            root.RegisterName("_calendarToggleButton", toggleButton);
            root.RegisterName("Part_Calendar", this.m_calendar);
            root.RegisterName("Part_TimeUpDown", timePicker);
            this.Content = root;
        }

        /// <summary>The date and time, or null.</summary>
        public DateTime? Value
        {
            get { return (DateTime?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        /// <summary>The text shown.</summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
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

        /// <summary>Whether the calendar popup is open.</summary>
        public bool IsOpen
        {
            get { return (bool)this.GetValue(IsOpenProperty); }
            set { this.SetValue(IsOpenProperty, value); }
        }

        /// <summary>Whether spin buttons are shown (this stand-in has none).</summary>
        public bool ShowButtonSpinner { get; set; }

        /// <summary>The text box.</summary>
        protected TextBox TextBox { get; private set; }

        /// <summary>The part holding the text box and the popup's toggle button.</summary>
        protected FrameworkElement Spinner { get; private set; }

        /// <summary>Raised after the value has changed (ValueChangedEvent).</summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { this.AddHandler(ValueChangedEvent, value); }
            remove { this.RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Shows the new value as text in the format and selects its day in the calendar.
        /// </summary>
        /// <param name="oldValue">the value before</param>
        /// <param name="newValue">the value to show</param>
        protected virtual void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            this.showValue(newValue);
        }

        /// <summary>
        /// Reads committed text back as the value: empty text gives null, a date in the culture's form
        /// gives that date, and other text is replaced by the value's text again.
        /// </summary>
        /// <param name="previousValue">the text before</param>
        /// <param name="currentValue">the text now</param>
        protected virtual void OnTextChanged(string previousValue, string currentValue)
        {
            if (this.m_isSyncing)
            {
                return;
            }

            DateTime parsed;
            if (string.IsNullOrWhiteSpace(currentValue))
            {
                this.Value = null;
            }
            else if (DateTime.TryParse(currentValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            {
                this.Value = parsed;
            }
            else
            {
                this.showValue(this.Value);
            }
        }

        /// <summary>
        /// Shows a value as text in the format and selects its day in the calendar.
        /// </summary>
        private void showValue(DateTime? i_value)
        {
            this.m_isSyncing = true;
            try
            {
                this.Text = this.format(i_value);
                DateTime? day = i_value.HasValue ? i_value.Value.Date : (DateTime?)null;
                // A day outside the calendar's range is not selected there.
                if (!day.HasValue || ((this.m_calendar.DisplayDateStart == null || this.m_calendar.DisplayDateStart <= day)
                    && (this.m_calendar.DisplayDateEnd == null || day <= this.m_calendar.DisplayDateEnd)))
                {
                    this.m_calendar.SelectedDate = day;
                }
            }
            finally
            {
                this.m_isSyncing = false;
            }
        }

        /// <summary>
        /// Gives a value's text in the format; empty for null.
        /// </summary>
        private string format(DateTime? i_value)
        {
            if (!i_value.HasValue)
            {
                return string.Empty;
            }

            switch (this.Format)
            {
                case DateTimeFormat.Custom:
                    return i_value.Value.ToString(this.FormatString, CultureInfo.CurrentCulture);
                case DateTimeFormat.LongTime:
                    return i_value.Value.ToString("T", CultureInfo.CurrentCulture);
                case DateTimeFormat.ShortTime:
                    return i_value.Value.ToString("t", CultureInfo.CurrentCulture);
                default:
                    return i_value.Value.ToString("d", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// A day picked in the calendar becomes the value, keeping the value's time of day.
        /// </summary>
        private void calendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? day = this.m_calendar.SelectedDate;
            if (this.m_isSyncing || !day.HasValue)
            {
                return;
            }

            this.Value = this.Value.HasValue ? day.Value.Date + this.Value.Value.TimeOfDay : day.Value.Date;
        }

        private static void onValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker picker = (DateTimePicker)d;
            picker.OnValueChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private static void onTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimePicker)d).OnTextChanged((string)e.OldValue, (string)e.NewValue);
        }

        private static void onFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker picker = (DateTimePicker)d;
            picker.showValue(picker.Value);
        }
    }
}
