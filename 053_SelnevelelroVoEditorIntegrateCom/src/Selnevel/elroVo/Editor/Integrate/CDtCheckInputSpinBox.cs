/*
 * Implements a WPF UserControl for entering an integer kept within MinValue and MaxValue.
 * OnApplyTemplate finds the template's "numericTextBox", brings Value into range, limits MaxLength
 * to the digit count of MaxValue and attaches the input handlers. Typed characters and pasted
 * clipboard text are let through only when they parse as an unsigned number. Up/Down keys and the
 * mouse wheel step the text by Increment and clamp it to the range. Each text change is parsed
 * back into Value, clamped only in ValidateTextChanged mode. Value, MaxValue and MinValue changes
 * write into the TextBox once the template has been applied.
 */
namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Apportionment for NumericInputSpinBox UI for the Input value restriction.
    /// </summary>
    namespace CommonUI
    {
        /// <summary>
        /// Custom Control Area
        /// </summary>
        namespace Controls
        {
            /// <summary>
            /// Custom Control Area
            /// </summary>
            namespace Common
            {
                /// <summary>
                /// Logic interaction implement for NumericInputSpinBox UI for the Input value restriction.
                /// </summary>
                [System.Windows.TemplatePart(Name = "numericTextBox", Type = typeof(System.Windows.Controls.TextBox))]
                public partial class CDtCheckInputSpinBox : System.Windows.Controls.UserControl
                {
                    /// <summary>
                    /// Default maximum value
                    /// </summary>
                    private const int DEFAULT_MAX_VALUE = int.MaxValue;

                    /// <summary>
                    /// Default minimum value
                    /// </summary>
                    private const int DEFAULT_MIN_VALUE = 0;

                    /// <summary>
                    /// Name of the numeric TextBox in the template
                    /// </summary>
                    private const string NUMERIC_TEXTBOX_NAME = "numericTextBox";

                    /// <summary>
                    ///	object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// Apportionment for value of Value property  for DependencyProperty object.
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty ValueProperty =
                        System.Windows.DependencyProperty.Register("Value",
                                                  typeof(int), typeof(CDtCheckInputSpinBox),
                                                  new System.Windows.FrameworkPropertyMetadata(0,
                                                                                  onValueChanged));

                    /// <summary>
                    /// Apportionment for value of Maximum property  for DependencyProperty object.
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty MaximumProperty =
                        System.Windows.DependencyProperty.Register("MaxValue",
                                                  typeof(int), typeof(CDtCheckInputSpinBox),
                                                  new System.Windows.FrameworkPropertyMetadata(DEFAULT_MAX_VALUE, onMaximumChanged));

                    /// <summary>
                    /// Apportionment for value of Minimum property  for DependencyProperty object.
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty MinimumProperty =
                        System.Windows.DependencyProperty.Register("MinValue",
                                                  typeof(int), typeof(CDtCheckInputSpinBox),
                                                  new System.Windows.FrameworkPropertyMetadata(DEFAULT_MIN_VALUE, onMinimumChanged));

                    /// <summary>
                    /// Validation mode
                    /// </summary>
                    public DtNumericUpDownBoxValidationMode Mode { get; set; }

                    /// <summary>
                    /// Initial value
                    /// </summary>
                    public double InitiliazeValue { get; set; }

                    /// <summary>
                    /// Increment
                    /// </summary>
                    private int m_increment = 1;

                    /// <summary>
                    /// Increment Property
                    /// </summary>
                    public int Increment
                    {
                        // Stored in a plain field rather than a dependency property, so it cannot
                        // be bound; upButtonClick and downButtonClick read m_increment on each
                        // step, so a new value applies from the next step.
                        get { return this.m_increment; }
                        set { this.m_increment = value; }
                    }

                    /// <summary>
                    /// Minimum
                    /// </summary>
                    public int MinValue
                    {
                        // Backed by MinimumProperty, registered under the name "MinValue" with
                        // default 0; a change runs onMinimumChanged, which only touches the
                        // TextBox after the template is applied.
                        get { return (int)GetValue(MinimumProperty); }
                        set { SetValue(MinimumProperty, value); }
                    }

                    /// <summary>
                    /// Maximum
                    /// </summary>
                    public int MaxValue
                    {
                        // Default int.MaxValue; besides bounding the value it sets
                        // TextBox.MaxLength to its digit count, e.g. MaxValue 255 gives 3
                        // characters, and the default 2147483647 gives 10.
                        get { return (int)GetValue(MaximumProperty); }
                        set { SetValue(MaximumProperty, value); }
                    }
                    /// <summary>
                    /// Numeric TextBox Value
                    /// </summary>
                    public int Value
                    {
                        // Setting Value does not clamp it; the range is applied in
                        // OnApplyTemplate, the step handlers, RoundText and the
                        // ValidateTextChanged branch of textBoxTextChanged. Once the template is
                        // applied, onValueChanged copies each new value into the TextBox text.
                        get { return (int)GetValue(ValueProperty); }
                        set { SetValue(ValueProperty, value); }
                    }

                    /// <summary>
                    /// Numeric TextBox
                    /// </summary>
                    private System.Windows.Controls.TextBox m_textBox;

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtCheckInputSpinBox()
                    {
                        // The static lock serialises InitializeComponent across all instances of
                        // this control, so only one constructor loads its component at a time.
                        lock (s_LockObject)
                        {
                            this.InitializeComponent();
                        }

                        // With this default, textBoxTextChanged takes its non-clamping branch
                        // unless the caller switches Mode to ValidateTextChanged.
                        this.Mode = DtNumericUpDownBoxValidationMode.ValidateLostFocus;
                    }

                    /// <summary>
                    /// Apply template
                    /// </summary>
                    public override void OnApplyTemplate()
                    {
                        // Every handler below dereferences m_textBox, so the applied template must
                        // contain a TextBox named "numericTextBox".
                        base.OnApplyTemplate();
                        this.m_textBox = this.Template.FindName(NUMERIC_TEXTBOX_NAME,
                                                                this) as System.Windows.Controls.TextBox;
                        // Clamps the starting Value, e.g. MinValue 1 with the default Value 0
                        // gives the text "1" and Value 1. The text is written before TextChanged
                        // is hooked below, so these writes do not pass through textBoxTextChanged.
                        if (this.Value < this.MinValue)
                        {
                            this.m_textBox.Text = this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            this.Value = this.MinValue;
                        }
                        else if (this.Value > this.MaxValue)
                        {
                            this.m_textBox.Text = this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            this.Value = this.MaxValue;
                        }
                        else
                        {
                            this.m_textBox.Text = this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // A ten-digit MaxValue allows ten characters; with MinValue at or above 0
                        // this is enough for every in-range number.
                        this.m_textBox.MaxLength = this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;

                        // Event Handler Add with event type.
                        this.m_textBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.textBoxTextChanged);
                        // The preview handlers run before the TextBox acts: PreviewTextInput
                        // filters characters, PreviewKeyDown turns Up/Down into steps and swallows
                        // Space, the wheel steps the value, and ContextMenuOpening suppresses the
                        // menu.
                        this.m_textBox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.textBoxPreviewKeyDown);
                        this.m_textBox.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.textBoxPreviewTextInput);
                        this.m_textBox.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.textBoxPreviewMouseWheel);
                        this.m_textBox.ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(this.textBoxContextMenuOpening);

                        // ペーストによる不正な文字列の入力を防止する為、ペーストのCommandをフックする。
                        // ペーストのフック設定部。ユーザーのペーストしたい文字列をClipboardから取得し、
                        // 数値の場合のみペーストを実行する。
                        var commandBinding = new System.Windows.Input.CommandBinding(
                                                    System.Windows.Input.ApplicationCommands.Paste,
                                                    this.pasteCmdExecuted);
                        this.m_textBox.CommandBindings.Add(commandBinding);
                    }

                    /// <summary>
                    /// ValidateTextBox Text Property Value
                    /// </summary>
                    /// <returns>boolean value</returns>
                    public bool ValidateText()
                    {
                        // Checks the text, not Value, and changes neither. It returns true only if
                        // the text parses as an int within the inclusive range, e.g. with 0..10,
                        // "10" gives true while "11", "" and "abc" give false.
                        int number;
                        bool returnValue = false;
                        if (int.TryParse(this.m_textBox.Text, out number))
                        {
                            if ((this.MinValue <= number) &&
                                (number <= this.MaxValue))
                            {
                                returnValue = true;
                            }
                        }
                        return returnValue;
                    }

                    /// <summary>
                    /// SelectText
                    /// </summary>
                    public void SelectAll()
                    {
                        // Queued through the Dispatcher by the focus and step handlers, so the
                        // selection happens after the current input event has been handled.
                        this.m_textBox.SelectAll();
                    }

                    /// <summary>
                    /// Round the result.
                    /// </summary>
                    public void RoundText()
                    {
                        // Clamps the text into range, e.g. with 0..10, "25" becomes "10" and "-3"
                        // becomes "0". Empty or unparsable text is replaced by InitiliazeValue
                        // converted with the invariant culture. The resulting write goes through
                        // textBoxTextChanged, which updates Value.
                        string textValue = null;

                        int number;
                        if (!string.IsNullOrEmpty(this.m_textBox.Text))
                        {
                            if (int.TryParse(this.m_textBox.Text, out number))
                            {
                                if (number < this.MinValue)
                                {
                                    number = this.MinValue;
                                }
                                else if (number > this.MaxValue)
                                {
                                    number = this.MaxValue;
                                }

                                textValue = System.Convert.ToString(number, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                        // Still null only when the text was empty or not an int.
                        if (textValue == null)
                        {
                            textValue =
                                System.Convert.ToString(this.InitiliazeValue, System.Globalization.CultureInfo.InvariantCulture);
                        }

                        this.m_textBox.Text = textValue;
                    }

                    /// <summary>
                    /// Single number input type check
                    /// </summary>
                    /// <param name="i_checkString">check string</param>
                    /// <returns>check result value</returns>
                    private static bool typeCheck(string i_checkString)
                    {
                        // uint parsing lets a typed digit through but rejects '-', '.', letters
                        // and empty strings, so negative numbers cannot be typed or pasted. For
                        // paste, the whole clipboard text must parse, e.g. "123" passes while
                        // "12a" and "-5" fail.
                        uint number;
                        bool returnValue = false;
                        if (uint.TryParse(i_checkString, out number))
                        {
                            returnValue = true;
                        }
                        return returnValue;
                    }

                    /// <summary>
                    /// OnValueChanged of ValidatorSpinbox
                    /// </summary>
                    /// <param name="io_element">Changed object</param>
                    /// <param name="io_args">Changed object</param>
                    private static void onValueChanged(System.Windows.DependencyObject io_element,
                                               System.Windows.DependencyPropertyChangedEventArgs io_args)
                    {
                        // Before OnApplyTemplate m_textBox is null, so the write is skipped and
                        // OnApplyTemplate copies the value later. The text write re-enters
                        // textBoxTextChanged, which sets Value to the same number; WPF raises no
                        // change callback for an equal value, so the two do not loop.
                        var spinBox = io_element as CDtCheckInputSpinBox;
                        int newValue = (int)io_args.NewValue;

                        if (spinBox.m_textBox != null)
                        {
                            spinBox.m_textBox.Text = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    /// <summary>
                    /// OnMaxmum Changed of ValidatorSpinbox
                    /// </summary>
                    /// <param name="io_element">Changed object</param>
                    /// <param name="io_args">Changed object</param>
                    private static void onMaximumChanged(System.Windows.DependencyObject io_element,
                                                 System.Windows.DependencyPropertyChangedEventArgs io_args)
                    {
                        // Only the text is corrected here; textBoxTextChanged then parses it and
                        // sets Value. Example: Value 500 and MaxValue set to 100 gives the text
                        // "100", then Value 100, and MaxLength 3.
                        var spinBox = io_element as CDtCheckInputSpinBox;
                        int newValue = (int)io_args.NewValue;
                        if (spinBox.m_textBox != null)
                        {
                            if (spinBox.Value > newValue)
                            {
                                spinBox.m_textBox.Text = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // Recomputed from the new maximum, e.g. 9999 allows four characters.
                            spinBox.m_textBox.MaxLength = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
                        }
                    }

                    /// <summary>
                    /// OnMinimum Changed of ValidatorSpinbox
                    /// </summary>
                    /// <param name="io_element">Changed object</param>
                    /// <param name="io_args">Changed object</param>
                    private static void onMinimumChanged(System.Windows.DependencyObject io_element,
                                                 System.Windows.DependencyPropertyChangedEventArgs io_args)
                    {
                        // As with the maximum, only the text is written, and Value follows through
                        // textBoxTextChanged. Example: Value 2 and MinValue set to 5 gives the
                        // text "5", then Value 5. MaxLength is left unchanged.
                        var spinBox = io_element as CDtCheckInputSpinBox;
                        int newValue = (int)io_args.NewValue;
                        if (spinBox.m_textBox != null)
                        {
                            if (spinBox.Value < newValue)
                            {
                                spinBox.m_textBox.Text = newValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    /// <summary>
                    /// ゲットフォーカス
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void gotKeyboardFocus(object i_sender, System.Windows.Input.KeyboardFocusChangedEventArgs io_e)
                    {
                        // Moves focus into the inner TextBox and collapses the selection, then
                        // queues SelectAll so that it runs after the current focus event has
                        // finished.
                        this.m_textBox.Focus();
                        this.m_textBox.Select(0, 0);
                        this.Dispatcher.BeginInvoke(new System.Action(this.SelectAll));
                    }

                    /// <summary>
                    /// text input preview
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void textBoxPreviewTextInput(object i_sender, System.Windows.Input.TextCompositionEventArgs io_e)
                    {
                        // Marking the event handled stops the composed text from being inserted;
                        // the check is on the new text only, not on the whole resulting string.
                        if (typeCheck(io_e.Text) == false)
                        {
                            io_e.Handled = true;
                        }
                    }

                    /// <summary>
                    /// テキストボックスのテキストが変更された
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void textBoxTextChanged(object i_sender, System.Windows.Controls.TextChangedEventArgs io_e)
                    {
                        // In ValidateTextChanged mode every edit is parsed, clamped, and written
                        // back to both the text and Value. Example with 0..100: typing "150"
                        // becomes "100", and clearing the box restores the current Value, say
                        // "42". In these corrected cases the caret moves to the end. The rewrite
                        // re-enters this handler, but the second pass finds the text already
                        // normalised.
                        if (this.Mode == DtNumericUpDownBoxValidationMode.ValidateTextChanged)
                        {
                            bool isAlreadySet = false;
                            int? number = null;

                            // 入力文字を数値に変換出来た場合
                            if ((!string.IsNullOrEmpty(this.m_textBox.Text)) &&
                                int.TryParse(this.m_textBox.Text, out var tempNumber))
                            {
                                // 変換結果を最小値 / 最大値と比較し、超えている場合は、
                                // それぞれの値に設定する。
                                number = tempNumber;
                                // number is known to have a value here, so the lifted comparisons
                                // behave as plain int comparisons.
                                if (number < this.MinValue)
                                {
                                    number = this.MinValue;
                                    isAlreadySet = true;
                                }
                                else if (number > this.MaxValue)
                                {
                                    number = this.MaxValue;
                                    isAlreadySet = true;
                                }
                            }

                            // 変換が失敗したか、値自体が入っていない場合は、
                            // プロパティの値を設定する。
                            if (!number.HasValue)
                            {
                                // Empty or unparsable text falls back to the current Value, so
                                // Value itself is never changed by an invalid edit.
                                number = this.Value;
                                isAlreadySet = true;
                            }

                            // Writing the normalised text also strips forms the parser accepts,
                            // e.g. "007" becomes "7".
                            this.m_textBox.Text =
                                ((int)number).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            this.Value = (int)number;

                            if (isAlreadySet)
                            {
                                // Moves the caret to the end so that further typing continues
                                // after the corrected number instead of landing at the start.
                                this.m_textBox.Select(this.m_textBox.Text.Length, 0);
                            }
                        }
                        else
                        {
                            // The default branch normalises and stores the number without applying
                            // the range. For example, with MaxValue 100, "999" stays "999" and
                            // Value becomes 999 until RoundText or a step corrects it. An empty
                            // box is left empty and Value keeps its previous number.
                            if ((this.m_textBox.Text != null) && (this.m_textBox.Text.Length > 0))
                            {
                                // 入力文字を数値に変換出来た場合
                                if (int.TryParse(this.m_textBox.Text, out var tempNumber))
                                {
                                    this.m_textBox.Text =
                                        tempNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    // Only parsable text reaches Value; the else branch below
                                    // restores the text from Value instead.
                                    this.Value = tempNumber;
                                }
                                else
                                {
                                    // 数値に変換できない場合はプロパティの設定値にする。
                                    this.m_textBox.Text =
                                        this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// マウスホイールで値を増減
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void textBoxPreviewMouseWheel(object i_sender, System.Windows.Input.MouseWheelEventArgs io_e)
                    {
                        // A positive Delta steps up; zero or negative steps down.
                        if (io_e.Delta > 0)
                        {
                            this.upButtonClick(i_sender, io_e);
                        }
                        else
                        {
                            this.downButtonClick(i_sender, io_e);
                        }
                        // This collapses the selection immediately; the SelectAll queued by the
                        // step handler runs later, after this event returns.
                        this.m_textBox.Select(0, 0);
                    }

                    /// <summary>
                    /// textBox Press up/down key
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void textBoxPreviewKeyDown(object i_sender, System.Windows.Input.KeyEventArgs io_e)
                    {
                        // Enterキーは明示的に何もしない
                        if (io_e.Key == System.Windows.Input.Key.Up)
                        {
                            // The key event is not marked handled, so the TextBox still receives
                            // Up/Down after the step.
                            this.upButtonClick(i_sender, io_e);
                        }
                        else if (io_e.Key == System.Windows.Input.Key.Down)
                        {
                            this.downButtonClick(i_sender, io_e);
                            this.m_textBox.Select(0, 0);
                        }
                        else if (io_e.Key == System.Windows.Input.Key.Space)
                        {
                            // Space is swallowed here because it arrives as a key press;
                            // PreviewTextInput only filters the composed text.
                            io_e.Handled = true;
                        }
                    }

                    /// <summary>
                    /// Button Up Click
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void upButtonClick(object i_sender, System.Windows.RoutedEventArgs io_e)
                    {
                        // Empty text is first set to MinValue and then stepped, so with 0..10 and
                        // Increment 1 the first Up from an empty box gives "1". Unparsable text
                        // returns without stepping or selecting. Each text write goes through
                        // textBoxTextChanged, which updates Value.
                        this.m_textBox.Focus();
                        if (this.m_textBox.Text.Length == 0)
                        {
                            this.m_textBox.Text = this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }

                        int number;
                        if (!int.TryParse(this.m_textBox.Text, out number))
                        {
                            return;
                        }

                        // [最小値] <= 値 < [最大値]
                        if ((number < this.MaxValue) && (number >= this.MinValue))
                        {
                            // 値 + 増分 > 最大値
                            if (number + this.m_increment > this.MaxValue)
                            {
                                this.m_textBox.Text =
                                    this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.m_textBox.Text =
                                    (number + this.m_increment).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // [値][最小値][最大値]
                        else if (number < this.MinValue)
                        {
                            // 最小値 + 増分 > 最大値
                            if (this.MinValue + this.m_increment > this.MaxValue)
                            {
                                this.m_textBox.Text =
                                    this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.m_textBox.Text =
                                    (this.MinValue + this.m_increment).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // [最小値][最大値] < [値] => [値=最大値]に設定
                        else if (this.MaxValue < number)
                        {
                            this.m_textBox.Text =
                                this.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        this.Dispatcher.BeginInvoke(new System.Action(this.SelectAll));
                    }

                    /// <summary>
                    /// Button Down Click
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void downButtonClick(object i_sender, System.Windows.RoutedEventArgs io_e)
                    {
                        // Empty text becomes MinValue; that number then matches no branch, so a
                        // Down on an empty box leaves it at MinValue.
                        this.m_textBox.Focus();
                        if (this.m_textBox.Text.Length == 0)
                        {
                            this.m_textBox.Text = this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }

                        int number;
                        if (!int.TryParse(this.m_textBox.Text, out number))
                        {
                            return;
                        }

                        // [最小値] < 値 <= [最大値]
                        if (number > this.MinValue && (number <= this.MaxValue))
                        {
                            // 値 - 増分 < 最小値
                            if (number - this.m_increment < this.MinValue)
                            {
                                this.m_textBox.Text =
                                    this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.m_textBox.Text =
                                    (number - this.m_increment).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // [最小値][最大値][値]
                        else if (number > this.MaxValue)
                        {
                            // 最大値 - 増分 < 最小値
                            if (this.MaxValue - this.m_increment < this.MinValue)
                            {
                                this.m_textBox.Text =
                                    this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.m_textBox.Text =
                                    (this.MaxValue - this.m_increment).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                        // 最小値 > 値 : [値][最小値][最大値]
                        else if (number < this.MinValue)
                        {
                            // Below the range the text is lifted straight to MinValue, e.g. -4
                            // with MinValue 0 gives "0".
                            this.m_textBox.Text =
                                this.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        this.Dispatcher.BeginInvoke(new System.Action(this.SelectAll));
                    }

                    /// <summary>
                    /// ペーストのフック内部。ユーザーのペーストしたい文字列をClipboardから取得し、
                    /// 数値の場合のみペーストを実行する。
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void pasteCmdExecuted(object i_sender, System.Windows.Input.ExecutedRoutedEventArgs io_e)
                    {
                        // Checks only the clipboard text. After Paste inserts it at the caret or
                        // over the selection, the whole text is reparsed and rewritten to
                        // normalise it, e.g. "0" with "07" pasted at the end becomes "007" and
                        // then "7".
                        string clipedTxt = System.Windows.Clipboard.GetText();

                        // When the clipboard is empty or holds anything but an unsigned number,
                        // this handler does not call Paste, so that text is not inserted through
                        // this path.
                        if (typeCheck(clipedTxt))
                        {
                            this.m_textBox.Paste();
                            this.m_textBox.Text = System.Convert.ToInt32(this.m_textBox.Text, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    /// <summary>
                    /// コンテキストメニューを表示しない
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">parameter data</param>
                    private void textBoxContextMenuOpening(object i_sender, System.Windows.Controls.ContextMenuEventArgs io_e)
                    {
                        // Suppressing the menu removes its Cut/Copy/Paste entries, leaving
                        // keyboard paste to go through pasteCmdExecuted.
                        io_e.Handled = true;
                    }

                    /// <summary>
                    /// TextBoxのPreviewLostKeyboardFocus判定
                    /// </summary>
                    /// <param name="i_sender">Event sender</param>
                    /// <param name="io_e">KeyboardFocusChangeEventARgs</param>
                    private void previewLostKeyboardFocus(object i_sender, System.Windows.Input.KeyboardFocusChangedEventArgs io_e)
                    {
                        // キーボードフォーカスがこのコントロール自体へとされた場合(新しい→自身)
                        // かつ、直前にフォーカスされていたのがTextBoxだった(旧←内部TextBox)
                        // 処理をブロックする(キャッチしたイベントを伝播させない)
                        if ((io_e.NewFocus == this) && (io_e.OldFocus == this.m_textBox))
                        {
                            // Keeps focus that leaves the inner TextBox for this control itself
                            // from being treated as a loss; other focus moves pass through
                            // untouched.
                            io_e.Handled = true;
                        }
                    }
                }
            }
        }
    }
}
