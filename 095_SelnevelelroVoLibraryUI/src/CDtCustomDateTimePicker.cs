/*
 * Extends a DateTimePicker so that its popup offers only a calendar, and adjusts its keyboard
 * handling and text box once the control has loaded. Loading hooks the popup, its calendar and the
 * text box. From then on, the popup's open and close events, the calendar's mouse and selection
 * events, and the overridden key, value and focus handlers work together through shared flags. A
 * day click is recorded on mouse-down, confirmed in OnValueChanged and acted on at mouse-up, which
 * closes the popup. m_oldDate holds the last date accepted from the calendar, and ResetDate writes
 * it back into the text when typed input falls outside the start and end range, or on Ctrl+U.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Microsoft.Windows.Controls;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// iWDT独自の日付選択DateTimePicker(PE-GUI-EUC-DD-090113-02rev2)
    /// </summary>
    public class CDtCustomDateTimePicker : DateTimePicker
    {
        
        private Calendar m_calendar = null;
        private ToggleButton m_toggleButton = null;
        private Button m_calenderNextButton = null;
        private Button m_calenderPreviousButton = null;
        private Button m_calenderHedaerButton = null;
        /// <summary>
        /// Set on mouse-down when the pointer is over a day button of the open month view, and
        /// cleared on every mouse-up.
        /// </summary>
        private bool m_isCalendarDayClicked = false;
        /// <summary>
        /// Set by OnValueChanged only while a day click is in progress; together with the flag
        /// above it tells mouse-up that the click picked a new date.
        /// </summary>
        private bool m_isValueChanged = false;
        /// <summary>
        /// Start and end of the allowed range; both are assigned only when the popup's calendar
        /// part is found at load, otherwise they keep default(DateTime).
        /// </summary>
        private DateTime m_startDate;
        private DateTime m_endDate;
        /// <summary>
        /// Last date accepted from the calendar, used to undo an out-of-range selection and by
        /// ResetDate to restore the text.
        /// </summary>
        private DateTime? m_oldDate;
        /// <summary>
        /// Guards LoadedEventHandler so its wiring runs once, since WPF can raise Loaded again when
        /// the control re-enters the tree.
        /// </summary>
        private bool m_isLoaded = false;
        private CIwLogger m_logger = CIwLogManager.GetLogger("UIL");
        /// <summary>
        /// Separators used to split the text into date and time blocks for Up/Down block selection.
        /// </summary>
        private readonly String[] m_delimiter = { "/", " ", ":" };

        /// <summary>
        /// カレンダーコントロール
        /// </summary>
        public Calendar Calendar
        {
            get { return this.m_calendar; }
            set { this.m_calendar = value; }
        }

        /// <summary>
        /// 入力のテキストボックス
        /// </summary>
        public TextBox DateTimeTextBox
        {
            get
            {
                return this.TextBox as TextBox;
            }
        }

        /// <summary>
        /// 日付
        /// </summary>
        public DateTime? DateTimeValue
        {
            get
            {
                return this.Value != null ? this.Value : null;
            }
            set
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// 初期化時のエラー発生有無
        /// </summary>
        public bool IsInitializeResult
        {
            // False only after a NullReferenceException during the first Loaded handling; true
            // otherwise.
            get;
            private set;
        }

        /// <summary>
        /// カレンダーの開始日付
        /// </summary>
        protected DateTime StartDate
        {
            get { return this.m_startDate; }
        }

        /// <summary>
        /// カレンダーの終了日付
        /// </summary>
        protected DateTime EndDate
        {
            get { return this.m_endDate; }
        }

        /// <summary>
        /// 古い値
        /// </summary>
        protected DateTime? OldDate
        {
            get { return this.m_oldDate; }
            set { this.m_oldDate = value; }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCustomDateTimePicker()
        {
            // The spinner buttons are hidden, and IsInitializeResult starts true; only a failed
            // load turns it false.
            this.ShowButtonSpinner = false;
            this.IsInitializeResult = true;
            this.Loaded += new System.Windows.RoutedEventHandler(this.LoadedEventHandler);
        }

        /// <summary>
        /// Loadedイベント.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected virtual void LoadedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // m_isLoaded is set in the finally block, so a failed first load is not retried on a
            // later Loaded event either.
            try {
                // 複数回読込の場合には何もしない.
                if (m_isLoaded) {
                    return;
                }

                // 日付ピッカーを初期化呼び出し
                this.initializePopupCalendar();

                // The popup toggle button is taken out of the tab order and given a shared
                // template looked up from resources.
                this.m_toggleButton = this.Spinner.FindName(@"_calendarToggleButton") as ToggleButton;
                if (m_toggleButton != null) {
                    this.m_toggleButton.IsTabStop = false;
                    this.m_toggleButton.Template = FindResource(@"ToggleButtonControlTemplate_combobox_common") as System.Windows.Controls.ControlTemplate;
                }

                this.TextBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                this.TextBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                this.TextBox.Padding = new Thickness(2);

                // テキストボックスにフォーカスをあたられても、キーボードのMode が事前入力モード(変換なしでの入力)にならなよう対策
                this.TextBox.SetValue(System.Windows.Input.InputMethod.IsInputMethodEnabledProperty, false);
                // Text edits are range-checked from here on; ResetDate detaches this handler while
                // it rewrites the text.
                this.TextBox.TextChanged += new TextChangedEventHandler(this.TextBoxTextChangedEventHandler);

                // MaxLength is the length of the end date formatted in the current culture, e.g.
                // 10 characters for a yyyy/MM/dd short date, so the box takes exactly one full
                // date; this relies on m_endDate having been set by initializePopupCalendar.
                if (this.Format == DateTimeFormat.ShortDate) {
                    this.TextBox.MaxLength = m_endDate.ToString("d", System.Threading.Thread.CurrentThread.CurrentCulture).Length;
                }
                else {
                    this.TextBox.MaxLength = m_endDate.ToString("G", System.Threading.Thread.CurrentThread.CurrentCulture).Length;
                }
                
                this.MinHeight = 23;
            }
            catch (NullReferenceException) {
                // A null part met during setup ends the rest of the setup; the failure is logged
                // and reported through IsInitializeResult instead of being thrown.
                m_logger.LogError("Failed to initialize the DateTimePicker");
                // 初期化エラーを保持する.
                this.IsInitializeResult = false;
            }
            finally {
                m_isLoaded = true;
            }
        }

        /// <summary>
        /// ポップアップOpenイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void popupOpenedEventHandler(object sender, EventArgs e)
        {
            // テキストボックスにnullが当てられた時に対しての対策
            if (String.IsNullOrWhiteSpace(this.TextBox.Text)) {
                // Blank text gets today's date, so the calendar opens on a value.
                this.Value = DateTime.Today;
            }

            // Moves the visible month to the selected date, so the popup opens on the month that
            // holds the current value.
            if (this.Calendar.SelectedDate != null && this.Calendar.SelectedDate != this.Calendar.DisplayDate) {
                this.Calendar.DisplayDate = this.Calendar.SelectedDate.Value;
            }

            // Always opens in month view, which the day-click and Return handling require.
            Calendar.DisplayMode = CalendarMode.Month;
            Calendar.Focus();

            // カレンダーのボタンを取得
            this.initializeCalenderItems();
        }

        /// <summary>
        /// ポップアップClosedイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void popupClosedEventHandler(object sender, EventArgs e)
        {
            // Returns focus to the text box and puts the caret after the last character, ready for
            // typing.
            if (!this.TextBox.IsFocused) {
                this.TextBox.Focus();
            }

            // 日付ピッカーのクローズ時のTextBoxのCaretIndexを調整する.
            this.TextBox.CaretIndex = this.TextBox.Text.Length;
        }

        /// <summary>
        /// カレンダーPreviewMouseLeftボタンダウンイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void calendarPreviewMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Only a click in month view while the popup is open can pick a day; the recursive
            // search looks for a CalendarDayButton whose IsMouseOver is true, i.e. the day under
            // the pointer.
            if (this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month) {
                if (this.findDependencyObjectWithIn(this.Calendar, typeof(CalendarDayButton), CalendarDayButton.IsMouseOverProperty, true) is CalendarDayButton) {
                    this.m_isCalendarDayClicked = true;
                }
            }
            else {
                // 月以下の単位での選択が行われない為
                this.m_isCalendarDayClicked = false;
            }
        }

        /// <summary>
        /// カレンダーPreviewMouseLeftボタンアップイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void calendarPreviewMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // A day click that changed Value: shows the selected month and closes the popup with
            // focus back in the text box.
            if (this.m_isCalendarDayClicked && this.m_isValueChanged) {
                // 月以下の単位での選択が無い場合のみ.（下記以外の考え方が出てきている可能性）
                if (this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month) {
                    // 選択したDateが未入力状態の時。
                    if (this.Calendar.SelectedDate != null) {
                        this.setDisplayDate(this.Calendar.SelectedDate);
                    }
                    this.TextBox.Focus();
                    this.IsOpen = false;
                }
            }
            else if (m_isCalendarDayClicked) {
                // Day clicked but Value unchanged, e.g. the day that was already selected: the
                // popup closes only if a day button holds focus.
                if (this.findDependencyObjectWithIn(this.Calendar, typeof(CalendarDayButton), CalendarDayButton.IsFocusedProperty, true) is CalendarDayButton) {
                    if (this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month) {
                        this.TextBox.Focus();
                        this.IsOpen = false;
                    }
                }
            }

            // Both flags are cleared on every mouse-up, so each click is judged on its own.
            this.m_isCalendarDayClicked = false;
            this.m_isValueChanged = false;
        }

        /// <summary>
        /// カレンダーSelectedDatesChangedイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void calendarSelectedDatesChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // 開始日付エラー対応
            if (this.Calendar.SelectedDate < this.m_startDate) {
                // Reverts a selection before the start date to m_oldDate with this handler
                // detached, so the reverting assignment does not re-enter it; a null SelectedDate
                // compares false and skips both checks.
                this.Calendar.SelectedDatesChanged -= new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.calendarSelectedDatesChangedEventHandler);
                this.Calendar.SelectedDate = this.m_oldDate;
                this.Calendar.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.calendarSelectedDatesChangedEventHandler);
                this.Calendar.DisplayDateStart = this.m_startDate;
            }

            // 終了日付エラー対応
            if (this.Calendar.SelectedDate > this.m_endDate) {
                // The same undo for a selection past the end date.
                this.Calendar.SelectedDatesChanged -= new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.calendarSelectedDatesChangedEventHandler);
                this.Calendar.SelectedDate = this.m_oldDate;
                this.Calendar.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.calendarSelectedDatesChangedEventHandler);
                this.Calendar.DisplayDateEnd = this.m_endDate;
            }

            // Keeps the visible month on the selection and records it as the last accepted date,
            // the baseline for later reverts and ResetDate.
            this.setDisplayDate(this.Calendar.SelectedDate);
            this.m_oldDate = this.Calendar.SelectedDate;
        }

        /// <summary>
        /// ラベルMouseLeftボタンアップイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void labelMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Clicking the today label sets today's date, shows its month, and closes the popup
            // with focus back in the text box.
            this.Value = DateTime.Today;
            this.setDisplayDate(this.Value);
            this.TextBox.Focus();
            this.IsOpen = false;
        }

        /// <summary>
        /// 日付変更
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected virtual void TextBoxTextChangedEventHandler(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox box = sender as TextBox;

            if (box == null) {
                return;
            }

            DateTime date;
            // Text that does not parse is reset only once it has reached MaxLength, so a partly
            // typed date is left alone until it is full length.
            if (!DateTime.TryParse(box.Text, out date)) {
                // 控除年分欄は8桁入力時に制御を行う
                if (box.Text.Length == box.MaxLength) {
                    this.ResetDate();
                }
                return;
            }

            // Parsed dates with a year below 1000 return without a range check; they are neither
            // reset nor accepted here.
            if (date.Year < 1000) {
                return;
            }

            // StartDateを反映させる必要がある場合のみtrue
            if (date < this.m_startDate || date > this.m_endDate) {
                // A parsed date outside m_startDate to m_endDate puts the last accepted date back
                // into the text.
                this.ResetDate();
            }
        }

        /// <summary>
        /// Preview Key Down処理
        /// </summary>
        /// <param name="e">キー引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null) {
                return;
            }

            // The first switch runs before the base handler and the second after it: Up/Down
            // prepares Value and the text selection before the base handler sees the key, and Tab,
            // Return, Escape, Ctrl+U and Alt+arrows are handled on top of its result.
            switch (e.Key) {
                case Key.Up:
                case Key.Down:
                    // 日付アップDown
                    // 現在日付による挙動がポップアップ開かれる前は、基本のロジックになっていたため
                    if (this.IsOpen == false) {
                        // If the text differs from the default string form of Value, the typed
                        // text is parsed into Value first, and unparsable text clears Value.
                        if (this.Value.ToString() != this.TextBox.Text) {
                            DateTime date;
                            if (DateTime.TryParse(this.TextBox.Text, out date)) {
                                this.Value = date;
                            }
                            else {
                                this.Value = null;
                            }
                        }

                        // Selects the block around the caret. E.g. text with blocks of 4, 2 and 2
                        // characters separated by '/' and the caret at 6: the first block ends at
                        // 4 and 6 > 4, so the separator makes 5; the second block spans 5 to 7 and
                        // 6 <= 7, so the caret moves to 5 and its 2 characters are selected.
                        String[] blockStringArray = this.TextBox.Text.Split(this.m_delimiter, StringSplitOptions.RemoveEmptyEntries);
                        int indexTotal = 0;
                        foreach (String blockString in blockStringArray) {
                            int currentFirstIndex = indexTotal;
                            indexTotal = indexTotal + blockString.Length;
                            // 決定した段落の先頭からCaretの位置がある場合は確定とする.
                            if (this.TextBox.CaretIndex <= indexTotal) {
                                // Caretの位置を確定させて、段落を選択状態にしておく.
                                this.TextBox.CaretIndex = currentFirstIndex;
                                this.TextBox.SelectionLength = blockString.Length;
                                break;
                            }
                            // 区切り文字分加算
                            indexTotal++;
                        }
                    }
                    break;
                default:
                    // 何もしない.
                    break;
            }

            base.OnPreviewKeyDown(e);

            switch (e.Key) {
                case Key.Tab:
                    // TABキー処理
                    if (this.IsOpen == false) {
                        break;
                    }
                    // While the popup is open, Tab is marked handled so it is not routed any
                    // further.
                    e.Handled = true;
                    break;
                case Key.Return:
                    // RTNキー処理
                    if (this.IsOpen == true) {
                        // Outside month view, Return does nothing here.
                        if (this.Calendar.DisplayMode != CalendarMode.Month) {
                            break;
                        }

                        // 表示中のカレンダーの月位に初期化されたか、確認する
                        if (this.Calendar.DisplayDate != this.Value){
                            // Return in month view takes the displayed date as Value, closes the
                            // popup and returns early; with the popup closed, the key stays
                            // unhandled.
                            this.Value = this.Calendar.DisplayDate;
                        }
                        this.TextBox.Focus();
                        this.IsOpen = false;
                        e.Handled = true;
                        return;
                    }
                    e.Handled = false;
                    break;
                case Key.Escape:
                    if (this.IsOpen == false) {
                        break;
                    }
                    // Escape while open moves focus back to the text box and is marked handled;
                    // this code does not set IsOpen itself.
                    this.TextBox.Focus();
                    e.Handled = true;
                    break;
                case Key.U:
                    // Ctrl+U処理
                    if (e.KeyboardDevice.Modifiers == ModifierKeys.Control) {
                        // Ctrl+U restores the last accepted date, or clears the text when there is
                        // none.
                        this.ResetDate();
                    }
                    break;
                // Alt+Down arrives as Key.System with the arrow in SystemKey and opens the popup;
                // Alt+Up closes it while it is open.
                case Key.System:
                    // F4(Alt+Down)によるポップアップ表示処理
                    if (e.SystemKey == Key.Down && e.KeyboardDevice.Modifiers == ModifierKeys.Alt) {
                        this.IsOpen = true;
                    }

                    // F4(Alt+UP)によるポップアップ消失処理
                    if (this.IsOpen == true && e.SystemKey == Key.Up && e.KeyboardDevice.Modifiers == ModifierKeys.Alt) {
                        this.TextBox.Focus();
                        this.IsOpen = false;
                        e.Handled = true;
                    }
                    break;
                default:
                    // 何もしない.
                    break;
            }
        }

        /// <summary>
        /// 値変換
        /// </summary>
        /// <param name="oldValue">古い値</param>
        /// <param name="newValue">新しい日付</param>
        protected override void OnValueChanged(DateTime? oldValue, DateTime? newValue)
        {
            // m_isValueChanged is worked out again on each change: it is true only while a day
            // click in the open month view is in progress, and the mouse-up handler uses it to
            // close the popup.
            this.m_isValueChanged = false;

            if (this.m_isCalendarDayClicked && this.IsOpen == true && this.Calendar.DisplayMode == CalendarMode.Month) {
                this.m_isValueChanged = true;
            }

            // Drops the time part when the popup is open or the format is ShortDate, e.g. a value
            // at 14:30 becomes that day at 00:00 before the base handler receives it.
            if ((this.IsOpen == true || this.Format == DateTimeFormat.ShortDate) && newValue != null) {
                newValue = newValue.Value.Date;
            }
            
            base.OnValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// LostKeyboardFocusの処理を行う
        /// </summary>
        /// <param name="e">KeyboardFocusChangedEventArgs</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            if (e == null) {
                return;
            }

            // Focus moving into the toggle button or into the calendar's previous, next or header
            // button marks the event handled before the base handler runs; any other target passes
            // through unchanged. The calendar button fields stay null until the popup has been
            // opened once.
            if (e.NewFocus != null) {
                if (this.m_toggleButton != null && e.NewFocus == this.m_toggleButton) {
                    e.Handled = true;
                }
                else if (this.m_calenderNextButton != null && e.NewFocus == this.m_calenderNextButton) {
                    e.Handled = true;
                }
                else if (this.m_calenderPreviousButton != null && e.NewFocus == this.m_calenderPreviousButton) {
                    e.Handled = true;
                }
                else if (this.m_calenderHedaerButton != null && e.NewFocus == this.m_calenderHedaerButton) {
                    e.Handled = true;
                }
            }

            base.OnLostKeyboardFocus(e);
        }

        /// <summary>
        /// カレンダーの初期化を行います
        /// </summary>
        private void initializePopupCalendar()
        {
            // Searches this control's visual tree for the first Popup; without one, nothing is
            // wired up and the calendar handlers and range stay unset.
            Popup popup = this.findDependencyObjectWithIn(this, typeof(Popup)) as Popup;
            if (popup != null) {
                popup.Opened += new System.EventHandler(this.popupOpenedEventHandler);
                popup.Closed += new System.EventHandler(this.popupClosedEventHandler);

                // カレンダーの制御有効
                this.m_calendar = popup.FindName("Part_Calendar") as Calendar;
                if (this.m_calendar != null) {
                    // Fixes the selectable range to these start and end values, and seeds
                    // m_oldDate with the current Value as the baseline for reverts.
                    this.m_calendar.DisplayDateStart = this.m_startDate = new DateTime(1753, 1, 1, 0, 0, 0);
                    this.m_calendar.DisplayDateEnd = this.m_endDate = new DateTime(9999, 12, 31, 23, 59, 59);
                    this.m_oldDate = this.Value;

                    // The calendar's preview mouse events drive the day-click detection, and
                    // SelectedDatesChanged enforces the range.
                    this.m_calendar.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.calendarPreviewMouseLeftButtonDownEventHandler);
                    this.m_calendar.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.calendarPreviewMouseLeftButtonUpEventHandler);
                    this.m_calendar.SelectedDatesChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(this.calendarSelectedDatesChangedEventHandler);
                }

                // 時間選択の無効化
                TimePicker timePicker = popup.FindName("Part_TimeUpDown") as TimePicker;
                // The popup's time picker part is collapsed, leaving the calendar and the today
                // label.
                if (timePicker != null) {
                    timePicker.Visibility = System.Windows.Visibility.Collapsed;
                }

                // Adds a bold label with today's date in long form at the end of the popup's stack
                // panel; clicking it selects today. The label text is fixed when the control
                // loads.
                StackPanel stackPanel = (popup.Child as Border).Child as StackPanel;
                if (stackPanel != null) {
                    Label label = new Label();
                    label.Content = DateTime.Today.ToLongDateString();
                    label.Background = Brushes.Transparent;
                    label.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    label.FontWeight = FontWeights.Bold;
                    label.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.labelMouseLeftButtonUpEventHandler);
                    stackPanel.Children.Add(label);
                }
            }
        }

        /// <summary>
        /// カレンダーのボタンを初期化する
        /// </summary>
        private void initializeCalenderItems() {
            // カレンダーのNextボタン取得
            if (this.m_calenderNextButton == null) {
                // Each button is looked up by name in the calendar's visual tree on every popup
                // open until it is found; the cached references are what OnLostKeyboardFocus
                // compares against.
                this.m_calenderNextButton = this.findDependencyObjectWithIn(this.Calendar, typeof(Button), Button.NameProperty, "PART_NextButton") as Button;
            }

            // カレンダーのPreviousボタン取得
            if (this.m_calenderPreviousButton == null) {
                this.m_calenderPreviousButton = this.findDependencyObjectWithIn(this.Calendar, typeof(Button), Button.NameProperty, "PART_PreviousButton")as Button;
            }

            // カレンダーのPartボタン取得
            if (this.m_calenderHedaerButton == null) {
                this.m_calenderHedaerButton = this.findDependencyObjectWithIn(this.Calendar, typeof(Button), Button.NameProperty, "PART_HeaderButton") as Button;
            }
        }

        /// <summary>
        /// 日付を初期化を行う.
        /// </summary>
        private void setDisplayDate(DateTime? i_oldDate){
            // A non-null argument only chooses the branch, and the month shown is then taken from
            // Calendar.SelectedDate; a null argument shows today's month.
            if (i_oldDate != null) {
                this.Calendar.DisplayDate = this.Calendar.SelectedDate.Value;
            }
            else {
                this.Calendar.DisplayDate = DateTime.Today;
            }
        }

        /// <summary>
        /// ビジュアルで管理されている全部品から指定したオブジェクトを返します
        /// </summary>
        private DependencyObject findDependencyObjectWithIn(DependencyObject i_dependObject, Type type) {
            // Type-only search, with no property filter.
            return findDependencyObjectWithIn(i_dependObject, type, null, null);
        }

        /// <summary>
        /// ビジュアルで管理されている全部品から指定したオブジェクトを返します
        /// </summary>
        private DependencyObject findDependencyObjectWithIn(DependencyObject i_dependObject, Type type, DependencyProperty property, object value) {
            // Depth-first walk over visual children: each child is tested first and then its own
            // subtree, so the first match in tree order wins. With a property given, the child
            // also needs GetValue(property) equal to value, e.g. Name equal to PART_NextButton, or
            // IsMouseOver equal to true.
            DependencyObject returnObject = null;
            int count = VisualTreeHelper.GetChildrenCount(i_dependObject);

            for (int counter = 0; counter < count; counter++) {
                DependencyObject loopObject = VisualTreeHelper.GetChild(i_dependObject, counter);

                // 部品はTypeが同じかどうか確認
                if (type.IsInstanceOfType(loopObject)) {
                    if (property != null) {
                        // Buttonの場合には部品名称で判別する。
                        if (loopObject.GetValue(property).Equals(value)) {
                            return loopObject;
                        }
                    }
                    else {
                        return loopObject;
                    }
                }

                // ビジュアル管理されている部品確認（二階層）
                if (VisualTreeHelper.GetChildrenCount(loopObject) != 0) {
                    returnObject = this.findDependencyObjectWithIn(loopObject, type, property, value);
                    // A subtree result is returned only if it has the wanted type; otherwise the
                    // loop moves on to the next sibling.
                    if (type.IsInstanceOfType(returnObject)) {
                        return returnObject;
                    }
                }
            }
            return returnObject;
        }

        /// <summary>
        /// 前回の参照日を参照する.
        /// </summary>
        protected virtual void ResetDate()
        {
            // The caret is saved and the TextChanged handler detached, so rewriting the text does
            // not run the range check again.
            int caretIndex = this.TextBox.CaretIndex;
            this.TextBox.TextChanged -= new TextChangedEventHandler(this.TextBoxTextChangedEventHandler);

            // With no accepted date the text is cleared, and the caret is not restored.
            if (!this.m_oldDate.HasValue) {
                // 仕様変更：控除年分のみNULLOKになったため
                this.TextBox.Text = null;

            }
            else if (this.Format == DateTimeFormat.ShortDate) {
                // ShortDate uses the culture's short date pattern; other formats use the
                // nullable's default ToString, the general date and time form.
                this.TextBox.Text = this.m_oldDate.Value.ToString("d", System.Threading.Thread.CurrentThread.CurrentCulture);
                this.TextBox.CaretIndex = caretIndex;
            }
            else {
                this.TextBox.Text = this.m_oldDate.ToString();
                this.TextBox.CaretIndex = caretIndex;
            }
            this.TextBox.TextChanged += new TextChangedEventHandler(this.TextBoxTextChangedEventHandler);
        }
    }
}
