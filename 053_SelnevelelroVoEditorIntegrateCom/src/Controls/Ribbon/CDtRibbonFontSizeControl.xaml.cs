/*
 * A ribbon combo box for choosing a font size: the user types into the editable inner text box,
 * and the text is parsed as a double, rounded down to one decimal and clamped between MinFontSize
 * and MaxFontSize before it is stored in SelectedFontSize. Typing only raises a changed flag. The
 * value is committed on losing keyboard focus, on closing the drop-down, on picking a list item,
 * or through OnFixFontSize, all of which lead to decideFontSize and then fixFontSize. Writes the
 * control makes to its own properties go through SetCurrentValueInternal, so the text-changed and
 * selection handlers can tell them apart from user edits. Work that needs the template or a loaded
 * control is recorded in a dictionary and replayed by the Loaded handler. Parse and range failures
 * raise the bubbling TextParseError routed event, and a handler that marks it handled keeps focus
 * in the control.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    /// <summary>
    ///     Interaction logic for CDtRibbonFontSizeControl.xaml
    /// </summary>
    [System.CLSCompliant(false)]
    public partial class CDtRibbonFontSizeControl : CDtRibbonComboBox
    {
        #region コンストラクタ/デストラクタ

        /// <summary>
        /// CDtRibbonFontSizeControlクラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtRibbonFontSizeControl()
        {
            // Every instance loads its XAML while holding the one static lock, so no two
            // constructors run InitializeComponent at the same time.
            lock (s_lockObject)
            {
                InitializeComponent();
            }
        }

        /// <summary>
        /// Detaches the three handlers that OnApplyTemplate attached to the inner text box; if the
        /// template was never applied the box is null and nothing is done.
        /// </summary>
        ~CDtRibbonFontSizeControl()
        {
            if (InnerTextBox != null)
            {
                InnerTextBox.PreviewTextInput -= CDtControlsInternalUtility.FontComboBoxInnerTextBoxPreviewTextInput;
                InnerTextBox.TextChanged -= InnerTextBoxTextChanged;
                DataObject.RemovePastingHandler(InnerTextBox, CDtControlsInternalUtility.OnFontComboBoxInnerTextBoxPasting);
            }
        }

        #endregion

        #region メンバー変数

        /// <summary>
        /// OnApplyTemplate requires the template to contain a TextBox with this name, because it
        /// configures the found box without a null check.
        /// </summary>
        private const string EDITABLE_TEXTBOX_NAME = "PART_EditableTextBox";

        /// <summary>
        /// Shared by all instances; the constructor is its only user here.
        /// </summary>
        private static object s_lockObject = new object();
        private static readonly Type s_localType = typeof(CDtRibbonFontSizeControl);
        /// <summary>
        /// Owned by this type and exposed through the static FixFontSize property.
        /// </summary>
        private static RoutedCommand _fixFontSizeCommand = new RoutedCommand("FixFontSize", s_localType);

        /// <summary>
        /// TextParseErrorイベントを定義しているRoutedEventです。
        /// </summary>
        public static readonly RoutedEvent TextParseErrorEvent = EventManager.RegisterRoutedEvent(
            "TextParseError",
            RoutingStrategy.Bubble,
            typeof(EventHandler<CDtTextParseErrorEventArgs>),
            s_localType);

        /// <summary>
        /// Stays null until OnApplyTemplate finds the template part; most methods check for null
        /// before touching it.
        /// </summary>
        private TextBox _innerTextBox;
        /// <summary>
        /// Set by InnerTextBoxTextChanged for user edits only and cleared whenever the control
        /// rewrites the text. A commit on focus loss or drop-down close happens only while it is
        /// true.
        /// </summary>
        private bool m_isTextChanged;
        /// <summary>
        /// True only while SetCurrentValueInternal runs, so that TextChanged and SelectionChanged
        /// ignore changes the control makes itself.
        /// </summary>
        private bool m_isSettingPropertyFromInternal;
        /// <summary>
        /// Properties whose application was postponed because the control was not loaded yet.
        /// setPropertyOnLoad reads the entries for ContextMenu, SelectionBoxMaxLength and Text.
        /// </summary>
        private readonly Dictionary<DependencyProperty, bool> m_isNeedToSetOnLoadProperties = new Dictionary<DependencyProperty, bool>();
        /// <summary>
        /// Set by OnTextParseError when a handler marks the error handled.
        /// OnPreviewLostKeyboardFocus consumes and clears it to cancel the focus change.
        /// </summary>
        private bool m_isHandledOnTextParseError;

        #endregion

        #region プロパティ/イベント

        #region FixFontSizeCommand

        /// <summary>
        /// FixFontSizeCommand
        /// </summary>
        public static RoutedCommand FixFontSize
        {
            get { return _fixFontSizeCommand; }
        }

        #endregion

        /// <summary>
        /// InnerTextboxを取得します。
        /// </summary>
        private TextBox InnerTextBox
        {
            get { return _innerTextBox; }
        }

        #region public static double DefaultMaxFontSize

        /// <summary>
        /// デフォルトのMaxFontSize値を取得します。
        /// </summary>
        public static double DefaultMaxFontSize
        {
            // Same value as the default in MaxFontSizeProperty's metadata.
            get { return 72.0; }
        }

        #endregion // public static double DefaultMaxFontSize

        #region public static double DefaultMinFontSize

        /// <summary>
        /// デフォルトのMinFontSize値を取得します。
        /// </summary>
        public static double DefaultMinFontSize
        {
            // Same value as the default in MinFontSizeProperty's metadata.
            get { return 3.0; }
        }

        #endregion // public static double DefaultMinFontSize

        #region public bool IsMaxFontSizeDefault

        /// <summary>
        /// MaxFontSizeがデフォルト値のままであるかどうかを示す値を取得します。
        /// </summary>
        public bool IsMaxFontSizeDefault
        {
            // Compares exactly against the registered default of 72.
            get { return MaxFontSize == 72.0; }
        }

        #endregion // public bool IsMaxFontSizeDefault

        #region MaxFontSize DependencyProperty

        /// <summary>
        /// 選択可能なフォントサイズの最大値を定義しているDependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty MaxFontSizeProperty = DependencyProperty.Register(
            "MaxFontSize",
            typeof(double),
            s_localType,
            new PropertyMetadata(72.0, onMaxFontSizeChanged));

        /// <summary>
        /// 選択可能なフォントサイズの最大値を取得または設定します。
        /// </summary>
        public double MaxFontSize
        {
            get { return (double)GetValue(MaxFontSizeProperty); }
            set { SetValue(MaxFontSizeProperty, value); }
        }

        /// <summary>
        ///  選択可能なフォントサイズの最大値が変更されたときに呼び出されます。
        /// </summary>
        private static void onMaxFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as CDtRibbonFontSizeControl;
            // The cast cannot fail because the property is registered as double.
            if (s != null) s.OnMaxFontSizeChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        ///  選択可能なフォントサイズの最大値が変更されたときに実行される処理を行います。
        /// </summary>
        public virtual void OnMaxFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // Keeps MinFontSize <= MaxFontSize. With Min 8, setting Max to 6 pulls Min down to 6.
            // The Min callback that follows finds 6 not greater than 6, so the two callbacks stop
            // there.
            if (MinFontSize > i_newValue) MinFontSize = i_newValue;
        }

        #endregion // MaxFontSize DependencyProperty

        #region public bool IsMinFontSizeDefault

        /// <summary>
        /// MinFontSizeがデフォルト値のままであるかどうかを示す値を取得します。
        /// </summary>
        public bool IsMinFontSizeDefault
        {
            get { return MinFontSize == 3.0; }
        }

        #endregion // public bool IsMinFontSizeDefault

        #region MinFontSize DependencyProperty

        /// <summary>
        /// 選択可能なフォントサイズの最小値を定義しているDependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty MinFontSizeProperty = DependencyProperty.Register(
            "MinFontSize",
            typeof(double),
            s_localType,
            new PropertyMetadata(3.0, onMinFontSizeChanged));

        /// <summary>
        /// 選択可能なフォントサイズの最小値を取得または設定します。
        /// </summary>
        public double MinFontSize
        {
            get { return (double)GetValue(MinFontSizeProperty); }
            set { SetValue(MinFontSizeProperty, value); }
        }

        /// <summary>
        ///  選択可能なフォントサイズの最小値が変更されたときに呼び出されます。
        /// </summary>
        private static void onMinFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as CDtRibbonFontSizeControl;
            if (s != null) s.OnMinFontSizeChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        ///  選択可能なフォントサイズの最小値が変更されたときに実行される処理を行います。
        /// </summary>
        public virtual void OnMinFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // Mirror of the Max rule. With Max 72, raising Min to 100 pushes Max to 100, and the
            // Max callback then finds Min 100 not above 100, so nothing further changes.
            if (i_newValue > MaxFontSize) MaxFontSize = i_newValue;
        }

        #endregion // MinFontSize DependencyProperty

        #region SelectionBoxMaxLength DependencyProperty

        /// <summary>
        /// コンボボックス上に入力できる文字列の最大長さを示す値を
        /// 定義しているDependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty SelectionBoxMaxLengthProperty =
            DependencyProperty.Register(
                "SelectionBoxMaxLength",
                typeof(int),
                s_localType,
                new FrameworkPropertyMetadata(16, onSelectionBoxMaxLengthChanged));

        /// <summary>
        /// コンボボックス上に入力できる文字列の最大長さを示す値を取得します
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public int SelectionBoxMaxLength
        {
            get { return (int)GetValue(SelectionBoxMaxLengthProperty); }
            set { SetValue(SelectionBoxMaxLengthProperty, value); }
        }

        /// <summary>
        /// コンボボックス上に入力できる文字列の最大長さを示す値が変更されたときに呼び出されます
        /// </summary>
        private static void onSelectionBoxMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var s = d as CDtRibbonFontSizeControl;
            if (s != null) s.OnSelectionBoxMaxLengthChanged((int)args.OldValue, (int)args.NewValue);
        }

        /// <summary>
        /// コンボボックス上に入力できる文字列の最大長さを示す値が変更されたときに行う処理を記述します
        /// </summary>
        /// <param name="i_oldValue"></param>
        /// <param name="i_newValue"></param>
        public virtual void OnSelectionBoxMaxLengthChanged(int i_oldValue, int i_newValue)
        {
            // Before the control is loaded the inner text box may not exist yet, so the change is
            // recorded and setPropertyOnLoad applies it later.
            if (!IsLoaded)
            {
                m_isNeedToSetOnLoadProperties[SelectionBoxMaxLengthProperty] = true;
                return;
            }

            // Once loaded, this assumes the template part was found.
            InnerTextBox.MaxLength = i_newValue;
        }

        #endregion // end of SelectionBoxMaxLength DependencyProperty

        #region public double SelectedFontSize

        /// <summary>
        /// 編集後のフォントサイズ値を定義しているDependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty SelectedFontSizeProperty = DependencyProperty.Register(
            "SelectedFontSize",
            typeof(double),
            s_localType,
            new PropertyMetadata(double.NaN, onSelectedFontSizeChanged));

        /// <summary>
        /// 選択しているフォントサイズ値を取得または設定します。
        /// </summary>
        public double SelectedFontSize
        {
            // Starts as double.NaN until a size is set from outside or committed by fixFontSize.
            get { return (double)GetValue(SelectedFontSizeProperty); }
            set { SetValue(SelectedFontSizeProperty, value); }
        }

        /// <summary>
        ///  選択しているフォントサイズ値が変更されたときに呼び出されます。
        /// </summary>
        private static void onSelectedFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as CDtRibbonFontSizeControl;
            if (s != null) s.OnSelectedFontSizeChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        ///  選択しているフォントサイズ値が変更されたときに実行される処理を行います。
        /// </summary>
        public virtual void OnSelectedFontSizeChanged(double i_oldValue, double i_newValue)
        {
            // Makes sure the list has items, then rewrites the text, which is deferred while the
            // control is unloaded. It then selects the matching item through
            // SetCurrentValueInternal, so OnSelectionChanged sees an internal change and does not
            // commit a second time.
            setDefaultItemsSource();
            updateTextPropertyAndTextBoxText(i_newValue);

            CDtControlsInternalUtility.SetSelectedIndex(i_newValue, this, SetCurrentValueInternal);
        }

        #endregion // public double SelectedFontSize

        /// <summary>
        /// Within this class it is raised only by fixFontSize through RaiseSelectedFontSizeChanged,
        /// and only when a commit changes the value. Setting SelectedFontSize from outside does not
        /// raise it.
        /// </summary>
        public event EventHandler<CDtRoundableValueChangedEventArgs<double>> SelectedFontSizeChanged;

        #region IsSuppressingFixValueOnLostFocus DependencyProperty

        /// <summary>
        /// TextBox(Edit)でフォーカスが外れた際の、編集後フォントサイズ値の丸め込みを抑制するかどうかを示す
        /// DependencyPropertyです。
        /// </summary>
        public static readonly DependencyProperty IsSuppressingFixValueOnLostFocusProperty =
            DependencyProperty.Register(
                "IsSuppressingFixValueOnLostFocus",
                typeof(bool),
                s_localType,
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// TextBox(Edit)でフォーカスが外れた際の、編集後フォントサイズ値の丸め込みを抑制するかどうかを取得または設定します。
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Bindable(true)]
        public bool IsSuppressingFixValueOnLostFocus
        {
            // When true, losing focus leaves typed text uncommitted. A commit then happens only on
            // drop-down close, on item selection or through OnFixFontSize.
            get { return (bool)GetValue(IsSuppressingFixValueOnLostFocusProperty); }
            set { SetValue(IsSuppressingFixValueOnLostFocusProperty, value); }
        }

        #endregion // IsSuppressingFixValueOnLostFocus DependencyProperty

        [System.CLSCompliant(false)]
        public event EventHandler<CDtTextParseErrorEventArgs> TextParseError
        {
            // Handlers attach to the bubbling routed event, so ancestors can also listen for parse
            // errors from this control.
            add { AddHandler(TextParseErrorEvent, value); }
            remove { RemoveHandler(TextParseErrorEvent, value); }
        }

        #endregion // end of プロパティ/イベント

        #region メソッド

        #region SuppressCommand

        /// <summary>
        /// コマンドを実行不可として処理済みにします。
        /// </summary>
        private static void SuppressCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Reporting CanExecute false and marking the query handled stops it here, so no
            // element further along the route can report the command as available.
            e.CanExecute = false;
            e.Handled = true;
        }

        #endregion // SuppressCommand

        private void OnFixFontSizeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing happens unless the sender is this control type. A failed commit, caused by a
            // parse or range error, marks the command handled.
            var s = sender as CDtRibbonFontSizeControl;
            if (s != null)
            {
                var result = s.OnFixFontSize();
                if (!result) e.Handled = true;
            }
        }

        public override void OnApplyTemplate()
        {
            // The base call runs first so that Template is applied before FindName searches it.
            base.OnApplyTemplate();

            setDefaultItemsSource();
            _innerTextBox = Template.FindName(EDITABLE_TEXTBOX_NAME, this) as TextBox;

            // Turns off the input method editor for the box, so text arrives as plain keystrokes
            // that the shared PreviewTextInput filter can check.
            InputMethod.SetIsInputMethodEnabled(InnerTextBox, false);
            InnerTextBox.MaxLines = 1;
            InnerTextBox.MaxLength = SelectionBoxMaxLength;
            InnerTextBox.PreviewTextInput += CDtControlsInternalUtility.FontComboBoxInnerTextBoxPreviewTextInput;
            InnerTextBox.TextChanged += InnerTextBoxTextChanged;
            // Pasted data goes through the shared pasting handler as well, so pasting cannot
            // bypass the typing filter.
            DataObject.AddPastingHandler(InnerTextBox, CDtControlsInternalUtility.OnFontComboBoxInnerTextBoxPasting);

            // Shows the current size in the freshly found box, or defers this until Loaded if the
            // control is not loaded yet.
            updateTextPropertyAndTextBoxText(SelectedFontSize);
        }

        /// <summary>
        /// このオブジェクトの文字列表現を返す。
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "base: [{0}], SelectedFontSize: {1}, Text: {2}, InnerTextBox: {3}, IsSuppressingFixValueOnLostFocus: {4}", base.ToString(), SelectedFontSize, Text, InnerTextBox, IsSuppressingFixValueOnLostFocus);
        }

        private void fontSizeComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                // Replays property changes that arrived before the control was loaded; the log
                // calls only bracket the call.
                setPropertyOnLoad(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                base.OnGotKeyboardFocus(e);

                // Moves focus from the combo itself into the inner box and selects its whole text,
                // so the next keystroke replaces the shown size.
                if (InnerTextBox != null)
                {
                    InnerTextBox.Focus();
                    textSelectAll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                base.OnPreviewLostKeyboardFocus(e);

                // 値が変更されている場合のみコンボボックスの値を更新します。
                if ((m_isTextChanged) && (!IsSuppressingFixValueOnLostFocus))
                {
                    // The commit parses the inner box text. For example, with a TextParseError
                    // handler that sets Handled, typing "abc" and pressing Tab restores the
                    // previous text and handles this preview event, which keeps focus here. The
                    // flag is then cleared so that the next focus loss is not blocked by this
                    // error.
                    var result = OnFixFontSize();
                    if ((!result) && (m_isHandledOnTextParseError))
                    {
                        e.Handled = true;
                        m_isHandledOnTextParseError = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e={0}", e);

                base.OnDropDownClosed(e);

                // Only a pending user edit is committed; the select-all is queued in every case.
                if (m_isTextChanged) decideFontSize();
                textSelectAll();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // コードで選択解除された場合は初期化してください。（IWDTDEV-1844 IDE対応 2013/11/28）
            if ((e.AddedItems == null) || (e.AddedItems.Count <= 0))
            {
                // When the selection is cleared, a displayable stored size is written back into an
                // empty text, so the box does not go blank while SelectedFontSize still holds a
                // value.
                if (CDtControlsInternalUtility.IsDisplayableFontSize(SelectedFontSize))
                {
                    var formattedFontSizeText = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(SelectedFontSize);
                    if (!string.IsNullOrWhiteSpace(formattedFontSizeText) && string.IsNullOrWhiteSpace(Text))
                        SetCurrentValueInternal(TextProperty, formattedFontSizeText);
                }
            }
            else
            {
                //ここのロジックを実行するときにInnerTextbox.TextはSelectedItemの内容に更新される。
                if (!m_isSettingPropertyFromInternal)
                {
                    // Skipped for internal selection changes, such as the one made by
                    // OnSelectedFontSizeChanged, which would otherwise trigger a second commit
                    // inside the first.
                    decideFontSize();
                    textSelectAll();
                }
            }
        }

        private void InnerTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // ユーザによるインライン編集についてのみ、変更有りのフラグを立てます。 （IWDTDEV-1844 IDE対応 2013/11/21）
            if (!m_isSettingPropertyFromInternal)
                m_isTextChanged = true;
        }

        /// <summary>
        /// Marks the CanExecute query handled without setting CanExecute, which keeps its default
        /// of false, so the command is reported as unavailable.
        /// </summary>
        private void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Null args, or a source that is not this control type, return before the base handler
            // runs, so the key gets none of the combo box's own handling.
            if (e == null)
            {
                return;
            }

            var source = e.Source as CDtRibbonFontSizeControl;
            if (source == null)
            {
                return;
            }

            // Looks for the first KeyBinding on the source whose key and full modifier set both
            // match exactly. A binding for Ctrl+B therefore does not match a plain B. The bound
            // command is run directly when it can execute, and the key still goes to the base
            // handler.
            var inputGesture = source.InputBindings.OfType<KeyBinding>().FirstOrDefault(kb => kb.Key == e.Key && kb.Modifiers == e.KeyboardDevice.Modifiers);
            if (inputGesture != null)
            {
                if (inputGesture.Command.CanExecute(inputGesture.CommandParameter))
                {
                    inputGesture.Command.Execute(inputGesture.CommandParameter);
                }

                base.OnPreviewKeyDown(e);
            }
            else
            {
                // A Space with no binding is marked handled before the base call, so later
                // handlers that skip handled events ignore it.
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }

                base.OnPreviewKeyDown(e);
            }
        }

        protected virtual bool OnFixFontSize()
        {
            // A null result means there was no inner box and nothing to parse, and it counts as
            // success. Otherwise the result is fixFontSize's flag, which is false on a parse or
            // range error.
            bool? parseResult = decideFontSize();
            textSelectAll();
            if (parseResult == null)
            {
                return true;
            }
            else
            {
                return parseResult.Value;
            }
        }

        protected virtual void RaiseSelectedFontSizeChanged(double i_newFontSize, double i_previousFontSize, bool i_isRounded, bool i_isOverflowed, bool i_isUnderflowed)
        {
            // Skips the event when EqualsValue treats the two sizes as equal or when nobody
            // subscribed. The three flags are passed through unchanged from fixFontSize.
            if ((!CDtControlsInternalUtility.EqualsValue(i_previousFontSize, i_newFontSize)) && (SelectedFontSizeChanged != null))
            {
                var args = new CDtRoundableValueChangedEventArgs<double>(
                    i_newFontSize,
                    i_previousFontSize,
                    i_isRounded,
                    i_isOverflowed,
                    i_isUnderflowed);
                SelectedFontSizeChanged.Invoke(this, args);
            }
        }

        protected virtual void OnTextParseError(Exception i_exception, string i_text)
        {
            // Without an inner box, the error is neither raised nor recorded.
            if (InnerTextBox == null) return;

            var args = new CDtTextParseErrorEventArgs(i_exception, i_text)
            {
                RoutedEvent = TextParseErrorEvent
            };
            RaiseEvent(args);

            // The flag stays set until OnPreviewLostKeyboardFocus consumes it.
            if (args.Handled) m_isHandledOnTextParseError = true;
        }

        internal void SetCurrentValueInternal(DependencyProperty dp, object value)
        {
            // SetCurrentValue changes the value without replacing a binding or local value set by
            // the owner. VerifyAccess throws when called off the dispatcher thread, and the
            // finally block resets the flag even then.
            try
            {
                m_isSettingPropertyFromInternal = true;
                VerifyAccess();
                SetCurrentValue(dp, value);
            }
            finally
            {
                m_isSettingPropertyFromInternal = false;
            }
        }

        private void setDefaultItemsSource()
        {
            // Fills in the standard size list only when the control has no items of its own and no
            // ItemsSource, so any items or bound source supplied by the owner are kept.
            if (!HasItems && ItemsSource == null)
            {
                CDtDefines.Logger.LogComment(
                    15,
                    "Set CDtFontSizeControl.ItemsSource at {0}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                SetCurrentValueInternal(ItemsSourceProperty, CDtControlsDefine.StandardFontSizes);
            }
        }

        private void registerToSetPropertyOnLoad(DependencyProperty i_dp)
        {
            // Later calls for the same property simply overwrite the entry with true.
            m_isNeedToSetOnLoadProperties[i_dp] = true;
        }

        private void setPropertyOnLoad(object sender, RoutedEventArgs e)
        {
            // The sender is expected to be a FrameworkElement. The work is queued at Input
            // priority instead of running inside the Loaded event.
            var fe = sender as FrameworkElement;
            fe.Dispatcher.BeginInvoke(DispatcherPriority.Input,
                new DispatcherOperationCallback(
                    delegate
                    {
                        bool isNeedToSet = false;
                        m_isNeedToSetOnLoadProperties.TryGetValue(ContextMenuProperty, out isNeedToSet);
                        if (isNeedToSet)
                        {
                            CoerceValue(ContextMenuProperty);
                        }

                        isNeedToSet = false;
                        m_isNeedToSetOnLoadProperties.TryGetValue(SelectionBoxMaxLengthProperty, out isNeedToSet);
                        // The MaxLength entry is cleared only when the box exists; otherwise it
                        // stays set for the next Loaded.
                        if (isNeedToSet && InnerTextBox != null)
                        {
                            InnerTextBox.MaxLength = SelectionBoxMaxLength;
                            m_isNeedToSetOnLoadProperties[SelectionBoxMaxLengthProperty] = false;
                        }

                        isNeedToSet = false;
                        m_isNeedToSetOnLoadProperties.TryGetValue(TextProperty, out isNeedToSet);

                        if (isNeedToSet)
                        {
                            // Text is rebuilt from the current SelectedFontSize, not from whatever
                            // value was pending when the text update was deferred.
                            updateTextPropertyAndTextBoxText(SelectedFontSize);
                            m_isNeedToSetOnLoadProperties[TextProperty] = false;
                        }

                        return null;
                    }), null);
        }

        private bool? decideFontSize()
        {
            bool? parseResult = default(Nullable<bool>);

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Text: {0}, InnerTextBox.Text: {1}", this.Text, InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");

                // Reads InnerTextBox.Text, not the Text property, because the box holds the user's
                // latest typing before any commit.
                if (InnerTextBox == null)
                {
                    return null;
                }
                else
                {
                    parseResult = fixFontSize(InnerTextBox.Text);
                    return parseResult;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "parseResult: {0}, Text: {1}, InnerTextBox.Text: {2}", parseResult, this.Text, InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");
            }
        }

        /// <summary>
        /// Turns text into the committed size. Empty text keeps the current size. Parseable text is
        /// rounded down to one decimal, and isRounded is set if that changes it. A range check runs
        /// only when the result differs from the previous size. Unparseable text raises a
        /// FormatException error and keeps the previous size. In every case the text is then
        /// rewritten in formatted form and the changed flag is cleared.
        /// </summary>
        private bool fixFontSize(string i_fontSizeText)
        {
            var prevFontSize = SelectedFontSize;
            string parsedFontSizeString = null;
            var isParseError = false;
            var isOverflowed = false;
            var isUnderflowed = false;
            var isRounded = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Text: {0}, InnerTextBox.Text: {1}", this.Text, InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.");
                double newFontSize;
                if (string.IsNullOrEmpty(i_fontSizeText))
                {
                    newFontSize = SelectedFontSize;
                }
                else
                {
                    double doubleParseResult;
                    // TryParse without a culture argument uses the current culture's number
                    // format.
                    if (double.TryParse(i_fontSizeText, out doubleParseResult))
                    {
                        newFontSize = CDtControlsInternalUtility.ToRoundDown(doubleParseResult, 1);

                        if (!CDtControlsInternalUtility.EqualsValue(newFontSize, doubleParseResult)) isRounded = true;

                        if (!CDtControlsInternalUtility.EqualsValue(newFontSize, prevFontSize))
                        {
                            // With MaxFontSize 72, the text "100" exceeds the limit, so
                            // TextParseError is raised with an ArgumentOutOfRangeException, 72 is
                            // used, and isOverflowed and isRounded are set. Below MinFontSize, the
                            // minimum is used in the same way.
                            if (newFontSize > MaxFontSize)
                            {
                                var ex = new ArgumentOutOfRangeException("i_fontSizeText", i_fontSizeText, "数値に変換後の値がMaxFontSizeを超えています。");
                                isParseError = true;
                                OnTextParseError(ex, i_fontSizeText);
                                newFontSize = MaxFontSize;
                                isOverflowed = true;
                                isRounded = true;
                            }
                            else if (newFontSize < MinFontSize)
                            {
                                var ex = new ArgumentOutOfRangeException("i_fontSizeText", i_fontSizeText, "数値に変換後の値がMinFontSizeを下回っています。");
                                isParseError = true;
                                OnTextParseError(ex, i_fontSizeText);
                                newFontSize = MinFontSize;
                                isUnderflowed = true;
                                isRounded = true;
                            }
                        }
                    }
                    else
                    {
                        var ex = new FormatException(string.Format(CultureInfo.InvariantCulture, "数値への変換に失敗しました。i_fontSizeText={0}", i_fontSizeText));
                        isParseError = true;
                        OnTextParseError(ex, i_fontSizeText);
                        newFontSize = prevFontSize;
                    }
                }

                // The text is rewritten even when the value did not change or parsing failed, so
                // invalid input is replaced by the formatted committed size.
                parsedFontSizeString = setFormattedText(newFontSize);
                m_isTextChanged = false;
                if (!CDtControlsInternalUtility.EqualsValue(newFontSize, prevFontSize))
                {
                    // Setting the property runs OnSelectedFontSizeChanged, which reformats the
                    // text and selects the matching list item.
                    SetCurrentValueInternal(CDtRibbonFontSizeControl.SelectedFontSizeProperty, newFontSize);

                    RaiseSelectedFontSizeChanged(
                        newFontSize,
                        prevFontSize,
                        isRounded,
                        isOverflowed,
                        isUnderflowed);
                }

                // Returns false after any error, even when a clamped value has just been stored
                // and announced.
                return (!isParseError);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "parsedFontSizeString: {0}, Text: {1}, InnerTextBox.Text: {2}, isParseError: {3}, isOverflowed: {4}, isUnderflowed: {5}, isRounded: {6}", parsedFontSizeString, this.Text, InnerTextBox != null ? InnerTextBox.Text : "InnerTextBox is null.", isParseError, isOverflowed, isUnderflowed, isRounded);
            }
        }

        /// <summary>
        /// Returns the formatted string so that fixFontSize can log it.
        /// </summary>
        private string setFormattedText(double i_newFontSize)
        {
            var fontSizeText = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(i_newFontSize);
            updateText(fontSizeText);

            return fontSizeText;
        }

        private void updateTextPropertyAndTextBoxText(double i_selectedFontSize)
        {
            // Unloaded controls only record the request; setPropertyOnLoad later rebuilds the text
            // from SelectedFontSize.
            if (!IsLoaded)
            {
                registerToSetPropertyOnLoad(TextProperty);
                return;
            }

            var text = CDtControlsInternalUtility.ConvertToFormattedFontSizeText(i_selectedFontSize);

            SetCurrentValueInternal(TextProperty, text);
            // Clearing the flag after the write also drops any pending user edit, so a later focus
            // loss does not commit again.
            m_isTextChanged = false;
        }

        private void updateText(string i_newText)
        {
            SetCurrentValueInternal(TextProperty, i_newText);
            // Same as updateTextPropertyAndTextBoxText but takes ready text and is never deferred.
            m_isTextChanged = false;
        }

        private void textSelectAll()
        {
            if (InnerTextBox != null)
            {
                // Queued on the dispatcher so it runs after the current handler returns. The
                // selection is first collapsed and then the whole text is selected.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    InnerTextBox.Select(0, 0);
                    InnerTextBox.SelectAll();
                }));
            }
        }

        #endregion
    }

}
