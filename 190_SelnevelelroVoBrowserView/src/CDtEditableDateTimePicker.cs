/*
 * Makes an editable DateTimePicker that writes a date picked from its popup calendar into a bound
 * text box at the caret position. The first render runs initialization once: it hooks the popup
 * and calendar events, adds a "today" label to the popup, and lays a new bound text box over the
 * base one. Opening the popup parses the space-bounded token at the caret as the initial calendar
 * date, or uses today if the token is not a date. A day click, Return, or the today label sets
 * m_isSelectedDay and closes the popup. The Closed handler then calls setText, which replaces the
 * selected text with the formatted date and clears the flag. findDependencyObjectWithIn is the
 * depth-first visual-tree search used to find the template parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Microsoft.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Editable DateTimePicker Representing class.
    /// </summary>
    public class CDtEditableDateTimePicker : DateTimePicker
    {
        #region private member

        /// <summary>
        /// DateTimePicker Calendar member variable.
        /// </summary>
        private System.Windows.Controls.Calendar m_calendar = null;

        /// <summary>
        /// DateTimePicker TextBoxmember variable.
        /// </summary>
        private TextBox m_displayTextBox = null;

        /// <summary>
        /// DateTimePicker ToggleButton member variable.
        /// </summary>
        private ToggleButton m_toggleButton = null;

        /// <summary>
        /// DateTimePicker Calendar Next Button member variable.
        /// </summary>
        private Button m_calenderNextButton = null;

        /// <summary>
        /// DateTimePicker Calendar Previous Button member variable.
        /// </summary>
        private Button m_calenderPreviousButton = null;

        /// <summary>
        /// DateTimePicker Calendar Heder Button member variable.
        /// </summary>        
        private Button m_calenderHedaerButton = null;

        /// <summary>
        /// DateTimePicker Edit TextBoxにバインドするBinding member variable.
        /// </summary>
        private Binding m_editableTextBoxBinding = null;

        /// <summary>
        /// DateTimePicker Candderから日付を選択したかのFlag member variable.
        /// </summary>
        private bool m_isSelectedDay = false;

        /// <summary>
        /// DateTimePicker がロードしたかのFlag member variable.
        /// </summary>
        private bool m_isLoaded = false;

        /// <summary>
        /// DateTimePicker 時刻を表示しないようFlag member variable.
        /// </summary>
        private bool m_isDateOnly = false;

        #endregion
        #region public property

        /// <summary>
        /// Value of the Calendar.
        /// </summary>
        public System.Windows.Controls.Calendar Calendar
        {
            get { return this.m_calendar; }
            set { this.m_calendar = value; }
        }

        /// <summary>
        /// Value of the TextBox.
        /// </summary>
        public TextBox DateTimeTextBox
        {
            get { return this.m_displayTextBox; }
        }

        /// <summary>
        /// Value of the DateTime.
        /// </summary>
        public DateTime? DateTimeValue
        {
            get 
            {
                if (base.Value.HasValue)
                {
                    return base.Value;
                }

                return null;
            }
            
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Value of the OnRender Method is performed successfully to determine whether.
        /// </summary>
        public bool IsInitializeResult
        {
            // OnRender sets this to false when initialization hits a NullReferenceException, for
            // example when a template part it expects is missing.
            get;
            private set;
        }

        /// <summary>
        /// 表示形式を設定する。
        /// </summary>
        public bool IsDateOnly
        {
            get { return this.m_isDateOnly; }
            set { this.m_isDateOnly = value; }
        }
        #endregion

        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Selnevel.elroVo.Browser.View.CDtEditableDateTimePicker"/> class.
        /// </summary>
        /// <param name="i_editableTextBoxBinding">Editable TextBox Binding.</param>
        public CDtEditableDateTimePicker(Binding i_editableTextBoxBinding)
        {
            this.m_editableTextBoxBinding = i_editableTextBoxBinding;
            // The up/down spinner is hidden; the calendar popup is the only picker.
            base.ShowButtonSpinner = false;
            this.IsInitializeResult = true;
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

            try
            {
                // Means that the control has been initialized once.
                // Button around the control will be initialized repeatedly if you do an additional initialization.
                // Controlling is broken.
                if (this.m_isLoaded)
                {
                    return;
                }

                this.initializePopupCalendar();

                // The direct cast gives null when the named toggle button is missing, and the next
                // line then throws the NullReferenceException caught below.
                this.m_toggleButton = (ToggleButton)this.Spinner.FindName("_calendarToggleButton");
                this.m_toggleButton.IsTabStop = false;

                // FindResource searches this control's resource tree and the application
                // resources.
                this.m_toggleButton.Template = (ControlTemplate)this.FindResource("ToggleButtonControlTemplate_combobox_common");
                this.MinHeight = 23;

                this.BorderThickness = new Thickness(0, 0, 0, 0);
                this.initializeDisplayTextBox();
            }
            catch (System.NullReferenceException ex)
            {
                if (ex != null)
                {
                    this.IsInitializeResult = false;
                }

                return;
            }
            finally
            {
                // This runs on success, after the caught exception, and on the early return, so
                // initialization is tried only on the first render, even if it failed.
                this.m_isLoaded = true;
            }
        }

        #endregion
        #region private function
        /// <summary>
        /// Value의 Popup Opend event
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void popupOpenedEventHandler(object sender, EventArgs e)
        {
            string currentDate = string.Empty;

            // When the time is disappeared, the date will be initialization today.
            if (!string.IsNullOrEmpty(this.DateTimeTextBox.Text))
            {
                // The token around the caret is the initial date. For "ab cd" with the caret at 4,
                // the last space at or before 4 is at 2, so the start is 3; no space follows, so
                // the end is the length 5, and "cd" is selected.
                int selectedIndexStart = this.DateTimeTextBox.Text.LastIndexOf(" ", this.DateTimeTextBox.CaretIndex, StringComparison.OrdinalIgnoreCase) + 1;
                int selectedIndexEnd = this.DateTimeTextBox.Text.IndexOf(" ", this.DateTimeTextBox.CaretIndex, StringComparison.OrdinalIgnoreCase);

                if (-1 == selectedIndexEnd)
                {
                    selectedIndexEnd = this.DateTimeTextBox.Text.Length;
                }

                // When the caret sits on a space, the start is past the end. For example, with the
                // caret at 2 in "ab cd" the start is 3 and the end is 2, so nothing is selected
                // and today is used.
                if (selectedIndexStart <= selectedIndexEnd && selectedIndexEnd <= this.DateTimeTextBox.Text.Length)
                {
                    this.DateTimeTextBox.Select(selectedIndexStart, selectedIndexEnd - selectedIndexStart);
                    currentDate = (null != this.DateTimeTextBox.SelectedText) ? this.DateTimeTextBox.SelectedText : string.Empty;
                }
            }

            DateTime dateTimeValue;
            // TryParse uses the current culture; an empty or unparsable token falls back to today.
            if (string.IsNullOrEmpty(currentDate) || !DateTime.TryParse(currentDate, out dateTimeValue))
            {
                dateTimeValue = DateTime.Today;
            }

            // Only the date part is used, so the calendar opens on that day in month view.
            this.Calendar.SelectedDate = dateTimeValue.Date;
            this.Calendar.DisplayDate = dateTimeValue.Date;
            this.Calendar.DisplayMode = CalendarMode.Month;
            this.Calendar.Focus();
            this.initializeCalenderItems();
        }

        /// <summary>
        /// Edit TextBoxの Element Popup Closed event
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void popupClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                // setText writes only when a day was chosen; the finally block clears the flag so
                // a later close without a choice changes nothing.
                if (!this.DateTimeTextBox.IsFocused)
                {
                    this.DateTimeTextBox.Focus();
                }

                this.setText();
            }
            finally
            {
                this.m_isSelectedDay = false;
            }
        }

        /// <summary>
        /// Editority TextBoxの Element Popup Closed event
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void calendarPreviewMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            if (this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month)
            {
                // 마우스가 이벤트발생자위에 놓여있을때 날자가 선택된것으로 판단한다.
                DependencyObject tmpObject = this.findDependencyObjectWithIn(this.Calendar, typeof(CalendarDayButton), CalendarDayButton.IsMouseOverProperty, true);
                CalendarDayButton tmpDayButton = tmpObject as CalendarDayButton;

                if (tmpDayButton != null)
                {
                    this.m_isSelectedDay = true;
                    return;
                }
            }
            else
            {
                this.m_isSelectedDay = false;
            }
        }

        /// <summary>
        /// Edit TextBoxの Element MouseUp event.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void calendarPreviewMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Closing the popup raises Closed, whose handler calls setText with the flag still
            // set.
            if (this.m_isSelectedDay && this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month)
            {
                this.DateTimeTextBox.Focus();
                this.IsOpen = false;
                return;
            }

            this.m_isSelectedDay = false;
        }

        /// <summary>
        /// Edit TextBoxの Element MouseUp event.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">EventHandler</param>
        private void labelMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Clicking the today label sets Value to today and closes the popup with the flag set,
            // so the Closed handler writes the calendar's selected date.
            this.m_isSelectedDay = true;
            this.Value = DateTime.Today;
            this.DateTimeTextBox.Focus();
            this.IsOpen = false;
        }

        /// <summary>
        /// Edit TextBoxの Element KeyDown event.
        /// </summary>
        /// <param name="e">EventHandler</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // The base handler runs first, and this method then adds its own popup key handling.
            base.OnPreviewKeyDown(e);

            switch (e.Key)
            {
                // Tab is swallowed while the popup is open, so focus stays in the popup.
                case Key.Tab:
                    if (this.IsOpen)
                    {
                        e.Handled = true;
                    }

                    break;
                case Key.Return:
                    if (this.IsOpen)
                    {
                        // Outside month view, Return is left unhandled here.
                        if (this.Calendar.DisplayMode != CalendarMode.Month)
                        {
                            break;
                        }

                        // Return in month view picks the selected day, just as a day click does.
                        this.m_isSelectedDay = true;
                        this.DateTimeTextBox.Focus();
                        this.IsOpen = false;
                        e.Handled = true;

                        return;
                    }
                    else
                    {
                        // When the popup is closed, Return is explicitly left unhandled.
                        e.Handled = false;
                    }

                    break;
                case Key.Escape:
                    if (this.IsOpen)
                    {
                        // Escape only moves focus to the text box; without the flag set, no date
                        // is written when the popup closes.
                        this.DateTimeTextBox.Focus();
                        return;
                    }

                    break;
                case Key.F4:
                    if (!this.IsOpen)
                    {
                        // F4 with the popup closed fills a blank box with today's short date after
                        // any existing whitespace and selects it. For example, text "  " gets the
                        // date appended, with the selection starting at 2.
                        string text = (null != this.DateTimeTextBox.Text) ? this.DateTimeTextBox.Text : string.Empty;

                        if (string.IsNullOrEmpty(text.Trim()))
                        {
                            string world = DateTime.Today.ToString("d", Thread.CurrentThread.CurrentCulture);

                            this.DateTimeTextBox.Text = text + world;
                            this.DateTimeTextBox.Select(text.Length, world.Length);
                        }
                    }

                    break;
                case Key.System:
                    // When Alt is held, WPF reports Key.System and puts the real key in SystemKey;
                    // Alt+Down opens the popup.
                    if (e.SystemKey == Key.Down && e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
                    {
                        this.IsOpen = true;
                    }

                    // Alt+Up closes the popup without setting the flag, so the text is left
                    // unchanged.
                    if (this.IsOpen && e.SystemKey == Key.Up && e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
                    {
                        this.DateTimeTextBox.Focus();
                        this.IsOpen = false;
                        e.Handled = true;
                        return;
                    }

                    break;
            }
        }

        /// <summary>
        /// After some events occurred ValueChanged method.
        /// </summary>
        /// <param name="oldValue">Previous value.</param>
        /// <param name="newValue">Current value.</param>
        protected override void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            // The time is cut off while the popup is open or in ShortDate format: a value at 14:30
            // becomes midnight of the same day.
            if ((this.IsOpen || this.Format == DateTimeFormat.ShortDate) && newValue.HasValue)
            {
                newValue = newValue.Value.Date;
            }

            base.OnValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// OnRender Method internal processing.
        /// Set PopUp Calender Event handler and style.
        /// </summary>
        private void initializePopupCalendar()
        {
            // The first Popup found in a depth-first visual-tree search hosts the calendar and
            // time parts.
            Popup popup = this.findDependencyObjectWithIn(this, typeof(Popup)) as Popup;

            if (popup != null)
            {
                popup.Opened += new EventHandler(popupOpenedEventHandler);
                popup.Closed += new EventHandler(popupClosedEventHandler);

                // FindName looks in the popup's name scope, where the template parts are
                // registered.
                this.m_calendar = popup.FindName("Part_Calendar") as System.Windows.Controls.Calendar;

                if (this.m_calendar != null)
                {
                    // The calendar can be moved only within these fixed bounds.
                    this.m_calendar.DisplayDateStart = new DateTime(1753, 1, 1, 0, 0, 0);
                    this.m_calendar.DisplayDateEnd = new DateTime(9999, 12, 31, 23, 59, 59);
                    this.m_calendar.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(calendarPreviewMouseLeftButtonDownEventHandler);
                    this.m_calendar.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(calendarPreviewMouseLeftButtonUpEventHandler);
                }

                // Set permanent time visibility visibility.
                Microsoft.Windows.Controls.TimePicker tmpTimePicker = popup.FindName("Part_TimeUpDown") as Microsoft.Windows.Controls.TimePicker;

                // The time part of the popup is always hidden.
                if (null != tmpTimePicker)
                {
                    // Time(Part_TimeUpDown)   Visibility => Collapsed
                    tmpTimePicker.Visibility = Visibility.Collapsed;
                }

                // Add today Label
                Border popupBorder = popup.Child as Border;
                // The popup's child must be a Border; otherwise popupBorder is null, the next
                // access throws, and OnRender records the failure.
                StackPanel addStackPanel = popupBorder.Child as StackPanel;

                if (null != addStackPanel)
                {
                    Label todayLabel = new Label();
                    // The label text is today's date at initialization and is not refreshed
                    // afterwards.
                    todayLabel.Content = DateTime.Today.ToLongDateString();
                    todayLabel.Background = System.Windows.Media.Brushes.Transparent;
                    todayLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    todayLabel.VerticalAlignment = VerticalAlignment.Center;
                    todayLabel.FontWeight = FontWeights.Bold;
                    todayLabel.MouseLeftButtonUp += new MouseButtonEventHandler(labelMouseLeftButtonUpEventHandler);
                    addStackPanel.Children.Add(todayLabel);
                }
            }
        }

        /// <summary>
        /// OnRender Method internal processing.
        /// Style Set Display TextBox. 
        /// </summary>
        private void initializeDisplayTextBox()
        {
            // The base box's width is fixed to its actual width when unset or too small, so the
            // overlay can copy it.
            if (double.IsNaN(this.TextBox.Width) || this.TextBox.ActualWidth > this.TextBox.Width)
            {
                this.TextBox.Width = this.TextBox.ActualWidth;
            }

            this.TextBox.IsTabStop = false;
            // The first Grid in the template receives an overlay text box. If no Grid is found,
            // DateTimeTextBox stays null, which the handlers above would then dereference.
            Grid dateTimeGrid = this.findDependencyObjectWithIn(this, typeof(Grid)) as Grid;

            if (dateTimeGrid != null)
            {
                this.m_displayTextBox = new TextBox();
                this.m_displayTextBox.Name = "DisplayTextBox";
                this.m_displayTextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                this.m_displayTextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                this.m_displayTextBox.MinHeight = 23;
                this.m_displayTextBox.Padding = new System.Windows.Thickness(2);

                this.m_displayTextBox.Style = Application.Current.TryFindResource("TextBoxStyle_common") as Style;
                // The right margin matches the toggle button's width, so the overlay leaves the
                // button uncovered.
                this.m_displayTextBox.Margin = new System.Windows.Thickness(0, 0, this.m_toggleButton.ActualWidth, 0);
                this.m_displayTextBox.HorizontalAlignment = this.TextBox.HorizontalAlignment;
                this.m_displayTextBox.VerticalAlignment = this.TextBox.VerticalAlignment;
                this.m_displayTextBox.BorderThickness = this.TextBox.BorderThickness;
                this.m_displayTextBox.Width = this.TextBox.ActualWidth;

                // The overlay copies the base box's rendered size, so the two line up.
                this.m_displayTextBox.Height = this.TextBox.ActualHeight;

                dateTimeGrid.Children.Add(this.m_displayTextBox);
                // The input method editor is off, and the overlay shares the same binding as the
                // base box below, so both show the same text.
                this.m_displayTextBox.SetValue(InputMethod.IsInputMethodEnabledProperty, false);

                // Bind Text properties of a text box.
                this.m_displayTextBox.SetBinding(TextBox.TextProperty, this.m_editableTextBoxBinding);
            }

            // Disable the input method editor.
            this.TextBox.SetValue(InputMethod.IsInputMethodEnabledProperty, false);

            // Bind Text properties of a text box.
            this.TextBox.SetBinding(TextBox.TextProperty, this.m_editableTextBoxBinding);
        }

        /// <summary>
        /// Button Style Setting in the calendar.
        /// </summary>
        private void initializeCalenderItems()
        {
            //Button bulit-in Calendar
            if (null == this.m_calenderNextButton)
            {
                // Each button is searched for only until found, then reused on later openings.
                this.m_calenderNextButton = this.findDependencyObjectWithIn(
                    this.Calendar, typeof(Button), FrameworkElement.NameProperty, "PART_NextButton") as Button;
            }

            if (null == this.m_calenderPreviousButton)
            {
                this.m_calenderPreviousButton = this.findDependencyObjectWithIn(
                    this.Calendar, typeof(Button), FrameworkElement.NameProperty, "PART_PreviousButton") as Button;
            }

            if (null == this.m_calenderHedaerButton)
            {
                this.m_calenderHedaerButton = this.findDependencyObjectWithIn(
                    this.Calendar, typeof(Button), FrameworkElement.NameProperty, "PART_HeaderButton") as Button;
            }
        }

        /// <summary>
        /// DateTimePickerでDay付きの日付を選択したら、既存の
        /// テキストボックスのカレンダーで選択したDay付きの日付文字列のみを上書きする。
        /// </summary>
        private void setText()
        {
            // Only a day chosen by click, Return, or the today label changes the text.
            if (!this.m_isSelectedDay)
            {
                return;
            }

            // 現在までに入力された全文
            string totalText = (null != this.DateTimeTextBox.Text) ? this.DateTimeTextBox.Text : string.Empty;

            // 文字列入力選択された文
            string selectedText = (null != this.DateTimeTextBox.SelectedText) ? this.DateTimeTextBox.SelectedText : string.Empty;

            // Calender selected text
            string tmpSelectedDate = string.Empty;
            if (this.m_isDateOnly)
            {
                // IsDateOnly gives the short date "d" format; otherwise ToString(IFormatProvider)
                // uses the general "G" format, which includes the time.
                tmpSelectedDate = this.Calendar.SelectedDate.HasValue ? this.Calendar.SelectedDate.Value.ToString("d", Thread.CurrentThread.CurrentCulture) : string.Empty;
            }
            else
            {
                tmpSelectedDate = this.Calendar.SelectedDate.HasValue ? this.Calendar.SelectedDate.Value.ToString(Thread.CurrentThread.CurrentCulture) : string.Empty;
            }

            // The index of the first selected character in the text box. 
            int textStartIndex = this.DateTimeTextBox.CaretIndex;

            // The index of the last selected character in the text box.
            int textEndIndex = textStartIndex + selectedText.Length;
            // The selected text is removed only when its range fits in the text and is non-empty.
            // For example, "ab cd" with caret 3 and "cd" selected becomes "ab ".
            if (textStartIndex >= 0 && textEndIndex <= totalText.Length && textStartIndex != textEndIndex)
            {
                totalText = totalText.Remove(textStartIndex, selectedText.Length);
            }

            // The date is inserted at the caret and then selected, so a second pick replaces it.
            this.DateTimeTextBox.Text = totalText.Insert(textStartIndex, tmpSelectedDate);
            this.DateTimeTextBox.Select(textStartIndex, tmpSelectedDate.Length);
        }

        /// <summary>
        /// ゲット子の依存のオブジェクト
        /// </summary>
        /// <param name="i_dependObject">Control that became the standard of the search.</param>
        /// <param name="type">Find Data Type.</param>
        /// <returns>Searched control.</returns>
        private DependencyObject findDependencyObjectWithIn(DependencyObject i_dependObject, Type type)
        {
            // Passing a null property makes the search match any instance of the type.
            return this.findDependencyObjectWithIn(i_dependObject, type, null, null);
        }

        /// <summary>
        /// ゲット子の依存のオブジェクト
        /// </summary>
        /// <param name="i_dependObject">Control that became the standard of the search.</param>
        /// <param name="type">Find Data Type.</param>
        /// <param name="property">Property</param>
        /// <param name="value">Value.</param>
        /// <returns>Searched control.</returns>
        private DependencyObject findDependencyObjectWithIn(DependencyObject i_dependObject, Type type, DependencyProperty property, object value)
        {
            DependencyObject returnObject = null;
            // The search is depth-first and pre-order: each child is checked before its own
            // descendants, and earlier siblings' subtrees before later ones.
            int totalChile = VisualTreeHelper.GetChildrenCount(i_dependObject);

            for (int i = 0; i < totalChile; i++)
            {
                DependencyObject tmpOject = VisualTreeHelper.GetChild(i_dependObject, i);
                {
                    // DataTypeの検査   
                    if (type.IsInstanceOfType(tmpOject))
                    {
                        if (null != property)
                        {
                            // The stored value is compared with Equals, so a boxed true matches a
                            // true IsMouseOver.
                            if (tmpOject.GetValue(property).Equals(value))
                            {
                                return tmpOject;
                            }
                        }
                        else
                        {
                            return tmpOject;
                        }
                    }

                    // Comparison with the value that property is set.
                    if (VisualTreeHelper.GetChildrenCount(tmpOject) != 0)
                    {
                        returnObject = this.findDependencyObjectWithIn(tmpOject, type, property, value);

                        // A deeper match is returned at once; otherwise the search moves on to the
                        // next sibling.
                        if (type.IsInstanceOfType(returnObject))
                        {
                            return returnObject;
                        }
                    }
                }
            }

            // This is null when no object in the subtree matches.
            return returnObject;
        }
        #endregion
    }
}
