/*
 * A WPF numeric spin box: its template supplies a TextBox and up/down RepeatButtons, and the
 * control keeps the double Value in step with the string Text and with what the TextBox shows.
 * Keys, the mouse wheel, the buttons and the routed commands step Value through ChangeToNextValue.
 * Typed or pasted text is filtered on input and is only parsed into Value when it is fixed by
 * Enter, the FixValue command or losing focus, all routed through TextUpdated. The m_updatingText
 * and m_isSettingPropertyFromInternal flags separate the control's own updates from outside ones
 * so the property callbacks do not loop, and m_fixedValue keeps the last committed value so
 * ValueFixed fires once per finished change rather than on every step. Text updates requested
 * before the control is loaded wait for its Loaded event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls.Common;

namespace Selnevel.elroVo.CommonUI.Controls.Common
{
  /// <summary>
  /// OnApplyTemplate looks these parts up by name; OnRepeatButtonClick also compares a clicked
  /// button's Name against the two button names.
  /// </summary>
  [TemplatePart(Name = TEXT_BOX_NAME, Type = typeof(TextBox))]
  [TemplatePart(Name = UP_BUTTON_NAME, Type = typeof(RepeatButton))]
  [TemplatePart(Name = DOWN_BUTTON_NAME, Type = typeof(RepeatButton))]
  public class CDtSpinBoxPasteable : Control
  {
    /// <summary>
    /// Created once by initializeCommands from the static constructor; each instance binds all of
    /// them to its handlers, and all but FixValue to keys, in its constructor.
    /// </summary>
    private static RoutedCommand _increaseLargeCommand = null;
    private static RoutedCommand _increaseSmallCommand = null;
    private static RoutedCommand _decreaseLargeCommand = null;
    private static RoutedCommand _decreaseSmallCommand = null;
    private static RoutedCommand _minimizeValueCommand = null;
    private static RoutedCommand _maximizeValueCommand = null;
    private static RoutedCommand _fixValueCommand = null;

    /// <summary>
    /// Text・Valueの更新中フラグ
    /// </summary>
    private bool m_updatingText;

    /// <summary>
    /// スピンボックスが保持している固定値
    /// </summary>
    private double m_fixedValue = double.NaN;

    /// <summary>
    /// Loaded時に設定が必要なプロパティを格納します。
    /// </summary>
    private Dictionary<DependencyProperty, bool> m_isNeedToSetOnLoadProperties = new Dictionary<DependencyProperty, bool>();

    /// <summary>
    /// TextBoxのUpdateを起動する DispatherOperation を格納します。
    /// </summary>
    private DispatcherOperation m_updateTextBoxOperation;

    /// <summary>
    /// Textの表示フォーマットを格納するための変数
    /// </summary>
    private string m_textFormat;

    /// <summary>
    /// スピンボックスコントロールからの
    /// このプロパティのセット中に、
    /// このプロパティの値変更イベントがスピンボックスコントロールの外から参照・処理する
    /// ことを抑止するための変数
    /// </summary>
    private bool m_isSettingPropertyFromInternal;

    /// <summary>
    /// OnTextParseError()メソッドで例外処理が完結されていて、
    /// OnTextParseError()メソッド呼び出し元で追加の処理が不要であることを示すフラグ
    /// </summary>
    private bool m_isHandledOnTextParseError;

    protected const string TEXT_BOX_NAME = "TextArea";
    protected const string UP_BUTTON_NAME = "UpButton";
    protected const string DOWN_BUTTON_NAME = "DownButton";

    /// <summary>
    /// Filled by OnApplyTemplate; each stays null when the template has no part of that name and
    /// type. OnFixValue, getChangeStartValue and the paste helpers expect TextBox to be present.
    /// </summary>
    internal TextBox _textBox;
    internal RepeatButton _upButton;
    internal RepeatButton _downButton;

    /// <summary>
    /// Raised on every change of Value, including each intermediate step while a key or repeat
    /// button is held down.
    /// </summary>
    [Category("Behavior")]
    public event RoutedPropertyChangedEventHandler<double> ValueChanged
    {
      add { AddHandler(ValueChangedEvent, value); }
      remove { RemoveHandler(ValueChangedEvent, value); }
    }

    /// <summary>
    /// Raised by OnValueFixed only when a change is committed (key release, button release, wheel
    /// step, Enter, lost focus or FixValue) and Value differs from the last committed value, which
    /// the args carry as OldValue.
    /// </summary>
    [Category("Behavior")]
    public event RoutedPropertyChangedEventHandler<double> ValueFixed
    {
      add { AddHandler(ValueFixedEvent, value); }
      remove { RemoveHandler(ValueFixedEvent, value); }
    }

    /// <summary>
    /// Raised by OnTextParseError, only while the control is loaded, when fixed text fails to parse
    /// or parses outside Minimum..Maximum; a handler that sets Handled makes the Enter key or the
    /// focus change be swallowed.
    /// </summary>
    public event EventHandler<CDtTextParseErrorEventArgs> TextParseError
    {
      add { AddHandler(TextParseErrorEvent, value); }
      remove { RemoveHandler(TextParseErrorEvent, value); }
    }

    internal TextBox TextBox
    {
      get { return _textBox; }
      set { _textBox = value; }
    }

    internal RepeatButton UpButton
    {
      get { return _upButton; }
      set { _upButton = value; }
    }

    internal RepeatButton DownButton
    {
      get { return _downButton; }
      set { _downButton = value; }
    }

    public static RoutedCommand IncreaseLarge
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _increaseLargeCommand; }
    }

    public static RoutedCommand DecreaseLarge
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _decreaseLargeCommand; }
    }

    public static RoutedCommand IncreaseSmall
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _increaseSmallCommand; }
    }

    public static RoutedCommand DecreaseSmall
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _decreaseSmallCommand; }
    }

    public static RoutedCommand MinimizeValue
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _minimizeValueCommand; }
    }

    public static RoutedCommand MaximizeValue
    {
      [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
      get { return _maximizeValueCommand; }
    }

    /// <summary>
    /// Has no key binding; executing it commits the typed text the same way Enter does.
    /// </summary>
    public static RoutedCommand FixValue
    {
      get { return _fixValueCommand; }
    }

    [Bindable(true)]
    [Category("Behavior")]
    public double Minimum
    {
      get { return (double) GetValue(MinimumProperty); }
      set { SetValue(MinimumProperty, value); }
    }

    /// <summary>
    /// Maximum is re-coerced before Value, so raising Minimum can first push Maximum up and then,
    /// when clamping is enabled, Value is clamped against the updated bounds.
    /// </summary>
    private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var spinBox = (CDtSpinBoxPasteable) d;

      spinBox.CoerceValue(MaximumProperty);
      spinBox.CoerceValue(ValueProperty);

      spinBox.OnMinimumChanged((double) e.OldValue, (double) e.NewValue);
    }

    /// <summary>
    /// Resizes TextBoxMaxLength from the new bounds through setMaxLength.
    /// </summary>
    protected virtual void OnMinimumChanged(double oldMinimum, double newMinimum)
    {
      setMaxLength(newMinimum, Maximum);
    }

    #region Maximum

    /// <summary>
    /// Keeps Maximum at or above Minimum: with Minimum 5, setting Maximum to 3 gives an effective
    /// Maximum of 5. Minimum has no coercion of its own, so ordering is enforced only here.
    /// </summary>
    private static object CoerceMaximum(DependencyObject d, object value)
    {
      double minimum = ((CDtSpinBoxPasteable) d).Minimum;
      if ((double) value < minimum)
      {
        return minimum;
      }

      return value;
    }

    [Bindable(true)]
    [Category("Behavior")]
    public double Maximum
    {
      get { return (double) GetValue(MaximumProperty); }
      set { SetValue(MaximumProperty, value); }
    }

    /// <summary>
    /// Only Value needs re-coercion, since CoerceMaximum already keeps Maximum from dropping below
    /// Minimum.
    /// </summary>
    private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var spinBox = (CDtSpinBoxPasteable) d;

      spinBox.CoerceValue(ValueProperty);

      spinBox.OnMaximumChanged((double) e.OldValue, (double) e.NewValue);
    }

    protected virtual void OnMaximumChanged(double oldMaximum, double newMaximum)
    {
      setMaxLength(Minimum, newMaximum);
    }
    #endregion

    /// <summary>
    /// Validation for Minimum and Maximum, also used by IsDisplayableValue: NaN and both infinities
    /// are rejected, so assigning one to a bound throws ArgumentException from the property system.
    /// </summary>
    private static bool IsValidDoubleValue(object value)
    {
      double doubleValue = (double) value;
      return !double.IsNaN(doubleValue) && !double.IsInfinity(doubleValue);
    }

    #region Value

    /// <summary>
    /// Clamps only when IsRoundToAvailableValueEnabled is set (default false); otherwise Value may
    /// lie outside the range and is handled later by IsDisplayableValue. With clamping on and range
    /// 0..10, 12 becomes 10 and -3 becomes 0.
    /// </summary>
    private static object OnCoerceValue(DependencyObject d, object value)
    {
      var spinBox = d as CDtSpinBoxPasteable;
      var result = value;
      if (spinBox != null && spinBox.IsRoundToAvailableValueEnabled)
      {
        result = Math.Min(Math.Max((double)value, spinBox.Minimum), spinBox.Maximum);
      }

      return result;
    }

    [Bindable(true)]
    [Category("Behavior")]
    public double Value
    {
      get { return (double) GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var spinBox = (CDtSpinBoxPasteable) d;

      spinBox.OnValueChanged((double) e.OldValue, (double) e.NewValue);
    }

    /// <summary>
    /// Every change raises ValueChanged first. A change from outside the control (binding, code,
    /// journal) also becomes the committed value, so it never causes a later ValueFixed; changes
    /// made through SetCurrentValueInternal leave m_fixedValue alone so the next OnValueFixed can
    /// compare against it. Text and the box are then reformatted from the new value.
    /// </summary>
    protected virtual void OnValueChanged(double oldValue, double newValue)
    {
      var newEventArgs = new RoutedPropertyChangedEventArgs<double>(oldValue, newValue);
      newEventArgs.RoutedEvent = ValueChangedEvent;
      RaiseEvent(newEventArgs);

      // スピンボックスコントロールの外から呼ばれたとき
      if (!m_isSettingPropertyFromInternal)
      {
        m_fixedValue = newValue;// 確定値フィールド内部データの設定
      }

      // TextProperty対応（ユーザーCSVデータの読込の復元を想定）
      UpdateTextPropertyAndTextBoxText();
    }
    #endregion

    /// <summary>
    /// Validation for Value: infinities throw, but NaN is accepted and then shows as empty text
    /// because IsDisplayableValue rejects it.
    /// </summary>
    private static bool IsValidSpinBoxValue(object value)
    {
      return !double.IsInfinity((double) value);
    }

    #region LargeChange

    [Bindable(true)]
    [Category("Behavior")]
    public double LargeChange
    {
      get { return (double) GetValue(LargeChangeProperty); }
      set { SetValue(LargeChangeProperty, value); }
    }

    /// <summary>
    /// Forces LargeChange to equal SmallChange whenever they differ, so page keys step by the same
    /// amount as the arrow keys: setting LargeChange to 5 while SmallChange is 0.1 leaves an
    /// effective 0.1. OnSmallChangeChanged re-runs this after each SmallChange change.
    /// </summary>
    private static object OnCoerceLargeChange(DependencyObject d, object value)
    {
      var spinBox = (CDtSpinBoxPasteable) d;
      var largeChange = (double) value;
      double smallChange = spinBox.SmallChange;
      if (largeChange != smallChange)
      {
        return smallChange;
      }
      return value;
    }
    #endregion

    #region SmallChange

    [Bindable(true)]
    [Category("Behavior")]
    public double SmallChange
    {
      get { return (double) GetValue(SmallChangeProperty); }
      set { SetValue(SmallChangeProperty, value); }
    }

    private static void OnSmallChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = (CDtSpinBoxPasteable) d;
      spinBox.CoerceValue(LargeChangeProperty);
    }

    /// <summary>
    /// With NumberDecimalDigits 0 a step below 1 could not show in the text, so it becomes 1.0:
    /// SmallChange 0.1 with 0 digits takes effect as 1.0, while 0.1 with 1 digit is kept. The
    /// digit-count callback re-runs this coercion.
    /// </summary>
    private static object OnCoerceSmallChange(DependencyObject d, object value)
    {
      var spinBox = (CDtSpinBoxPasteable) d;
      double smallChange = (double) value;
      if (spinBox.NumberDecimalDigits == 0 && smallChange < 1.0)
      {
        return 1.0;
      }
      return value;
    }
    #endregion

    /// <summary>
    /// Shared by both step properties: finite and not negative, so 0 is allowed, and a zero step
    /// makes ChangeToNextValue do nothing.
    /// </summary>
    private static bool IsValidChange(object value)
    {
      double change = (double) value;
      return IsValidDoubleValue(value) && change >= 0.0;
    }

    #region NumberDecimalDigits

    [Bindable(true)]
    public int NumberDecimalDigits
    {
      get { return (int) GetValue(NumberDecimalDigitsProperty); }
      set { SetValue(NumberDecimalDigitsProperty, value); }
    }

    /// <summary>
    /// Acts only when the digit count really changes: rebuilds the format string used by
    /// convertToFormattedText, then re-coerces SmallChange, which may now be raised to 1.0 or
    /// released from it, and Value.
    /// </summary>
    public static void OnNumberDecimalDigitsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      CDtSpinBoxPasteable spinBox = obj as CDtSpinBoxPasteable;

      int digits = (int)args.NewValue;
      int oldDigits = (int)args.OldValue;
      if (spinBox != null && digits != oldDigits)
      {
        //小数表示桁外フォーマット作成
        spinBox.m_textFormat = CDtCommonUIControlsInternalUtility.CreateTextFormat(digits);
        // 丸め操作の再実行
        spinBox.CoerceValue(SmallChangeProperty);
        spinBox.CoerceValue(ValueProperty);
      }
    }

    /// <summary>
    /// Limits the digit count to 0..15, the same range the validate callback below accepts.
    /// </summary>
    private static object OnCoerceNumberDecimalDigitsValue(DependencyObject d, object value)
    {
      return Math.Min(Math.Max((int)value, 0), 15);
    }

    private static bool OnValidateNumberDecimalDigitsValue(object value)
    {
      var result = (int)value;
      if (result < 0 || result > 15)
      {
        return false;
      }
      return true;
    }
    #endregion

    #region TextBoxMaxLength

    [Bindable(true)]
    public int TextBoxMaxLength
    {
      get { return (int)GetValue(TextBoxMaxLengthProperty); }
      set { SetValue(TextBoxMaxLengthProperty, value); }
    }

    /// <summary>
    /// Pushes the length to the template TextBox once it exists; the property shares the identity
    /// of TextBox.MaxLengthProperty and defaults to 5 for this type.
    /// </summary>
    private static void textBoxMaxLengthPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
    {
      CDtSpinBoxPasteable spinBox = i_object as CDtSpinBoxPasteable;

      int maxLength = (int)i_args.NewValue;
      if (spinBox != null)
      {
        if (spinBox.TextBox != null)
        {
          spinBox.TextBox.MaxLength = maxLength;
        }
      }
    }
    #endregion

    #region Text

    /// <summary>
    /// Holds the last accepted text. It lags behind the TextBox while the user types and catches up
    /// when the input is fixed, which getChangeStartValue relies on to detect unfixed edits.
    /// </summary>
    [Bindable(true)]
    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    /// <summary>
    /// Internal sets echo the text into the TextBox only while m_updatingText is set, as during
    /// updateTextBoxCallback. A set from outside the control is treated as new input: TextUpdated
    /// parses it and commits it to Value, so binding Text works as an alternative to binding Value.
    /// </summary>
    private static void onTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      var spinBox = obj as CDtSpinBoxPasteable;

      string text = (string)args.NewValue;
      if (spinBox.m_isSettingPropertyFromInternal)
      {
        if (spinBox.m_updatingText)
        {
          spinBox.updateTextBox(text);
        }
      }
      else
      {
        spinBox.TextUpdated(text, false, true);
      }
    }
    #endregion

    #region IsSnapToMultipleValueEnabled

    /// <summary>
    /// When true, each step lands on Minimum plus a whole multiple of SmallChange (see
    /// SnapToMultipleValue); default false.
    /// </summary>
    [Category("Behavior")]
    [Bindable(true)]
    public bool IsSnapToMultipleValueEnabled
    {
      get { return (bool)GetValue(IsSnapToMultipleValueEnabledProperty); }
      set { SetValue(IsSnapToMultipleValueEnabledProperty, value); }
    }
    #endregion

    #region IsDisplayOverflowedValueEnabled

    /// <summary>
    /// Default true: values outside Minimum..Maximum are still shown. When false they format to
    /// empty text, and stepping from them restarts at 0.
    /// </summary>
    [Category("Behavior")]
    [Bindable(true)]
    public bool IsDisplayOverflowedValueEnabled
    {
      get { return (bool)GetValue(IsDisplayOverflowedValueEnabledProperty); }
      set { SetValue(IsDisplayOverflowedValueEnabledProperty, value); }
    }
    #endregion

    #region IsRoundToAvailableValueEnabled

    /// <summary>
    /// Default false; turns on the clamp in OnCoerceValue.
    /// </summary>
    [Category("Behavior")]
    [Bindable(true)]
    public bool IsRoundToAvailableValueEnabled
    {
      get { return (bool)GetValue(IsRoundToAvailableValueEnabledProperty); }
      set { SetValue(IsRoundToAvailableValueEnabledProperty, value); }
    }
    #endregion

    #region IsSuppressingFixValueOnLostFocus

    /// <summary>
    /// Default false; when true, losing keyboard focus no longer commits the typed text.
    /// </summary>
    [Category("Behavior")]
    [Bindable(true)]
    public bool IsSuppressingFixValueOnLostFocus
    {
      get { return (bool)GetValue(IsSuppressingFixValueOnLostFocusProperty); }
      set { SetValue(IsSuppressingFixValueOnLostFocusProperty, value); }
    }
    #endregion

    /// <summary>
    /// All three routed events bubble and are registered in the static constructor.
    /// </summary>
    public static readonly RoutedEvent ValueChangedEvent;

    public static readonly RoutedEvent ValueFixedEvent;

    public static readonly RoutedEvent TextParseErrorEvent;

    public static readonly DependencyProperty MinimumProperty;
    public static readonly DependencyProperty MaximumProperty;
    public static readonly DependencyProperty ValueProperty;
    public static readonly DependencyProperty LargeChangeProperty;
    public static readonly DependencyProperty SmallChangeProperty;
    public static readonly DependencyProperty NumberDecimalDigitsProperty;
    public static readonly DependencyProperty TextBoxMaxLengthProperty;

    public static readonly DependencyProperty TextProperty;

    public static readonly DependencyProperty IsSnapToMultipleValueEnabledProperty;

    public static readonly DependencyProperty IsDisplayOverflowedValueEnabledProperty;

    public static readonly DependencyProperty IsRoundToAvailableValueEnabledProperty;

    public static readonly DependencyProperty IsSuppressingFixValueOnLostFocusProperty;

    static CDtSpinBoxPasteable()
    {
      ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof (ValueChanged), RoutingStrategy.Bubble, typeof (RoutedPropertyChangedEventHandler<double>), typeof (CDtSpinBoxPasteable));
      ValueFixedEvent = EventManager.RegisterRoutedEvent(nameof(ValueFixed), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(CDtSpinBoxPasteable));
      TextParseErrorEvent = EventManager.RegisterRoutedEvent(nameof(TextParseError), RoutingStrategy.Bubble, typeof(EventHandler<CDtTextParseErrorEventArgs>), typeof(CDtSpinBoxPasteable));
      // Minimum defaults to 0 and Maximum to 1; Value binds two-way by default and is journaled,
      // with its coercion and validation above.
      FrameworkPropertyMetadata metadata1 = new FrameworkPropertyMetadata(0.0, OnMinimumChanged);
      MinimumProperty = DependencyProperty.Register("Minimum", typeof (double), typeof (CDtSpinBoxPasteable), metadata1, IsValidDoubleValue);
      FrameworkPropertyMetadata metadata2 = new FrameworkPropertyMetadata(1.0, OnMaximumChanged, CoerceMaximum);
      MaximumProperty = DependencyProperty.Register("Maximum", typeof (double), typeof (CDtSpinBoxPasteable), metadata2, IsValidDoubleValue);
      FrameworkPropertyMetadata metadata3 = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, OnValueChanged, OnCoerceValue);
      ValueProperty = DependencyProperty.Register("Value", typeof (double), typeof (CDtSpinBoxPasteable), metadata3, IsValidSpinBoxValue);
      FrameworkPropertyMetadata metadata22 = new FrameworkPropertyMetadata(1.0, null, OnCoerceLargeChange);
      LargeChangeProperty = DependencyProperty.Register("LargeChange", typeof (double), typeof (CDtSpinBoxPasteable), metadata22, IsValidChange);
      // SmallChange defaults to 0.1 and LargeChange to 1.0; both then pass through the coercions
      // above whenever they are set or re-coerced.
      FrameworkPropertyMetadata metadata4 = new FrameworkPropertyMetadata(0.1, OnSmallChangeChanged, OnCoerceSmallChange);
      SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof (double), typeof (CDtSpinBoxPasteable), metadata4, IsValidChange);
      FrameworkPropertyMetadata metadata5 = new FrameworkPropertyMetadata(0, OnNumberDecimalDigitsPropertyChanged, OnCoerceNumberDecimalDigitsValue);
      NumberDecimalDigitsProperty = DependencyProperty.Register(nameof(NumberDecimalDigits), typeof(int), typeof(CDtSpinBoxPasteable), metadata5, OnValidateNumberDecimalDigitsValue);
      FrameworkPropertyMetadata metadata6 = new FrameworkPropertyMetadata(5, textBoxMaxLengthPropertyChangedCallback);
      // MaxLength and Text reuse the properties TextBox registered, through AddOwner, with their
      // own defaults (5 and empty) and callbacks for this type.
      TextBoxMaxLengthProperty = TextBox.MaxLengthProperty.AddOwner(typeof(CDtSpinBoxPasteable), metadata6);

      var textMetadata = new FrameworkPropertyMetadata(string.Empty, onTextChanged);
      TextProperty = TextBox.TextProperty.AddOwner(typeof(CDtSpinBoxPasteable), textMetadata);

      IsSnapToMultipleValueEnabledProperty
        = DependencyProperty.Register(
          "IsSnapToMultipleValueEnabled",
          typeof(bool),
          typeof(CDtSpinBoxPasteable),
          new FrameworkPropertyMetadata(false));
      IsDisplayOverflowedValueEnabledProperty
        = DependencyProperty.Register(
          "IsDisplayOverflowedValueEnabled",
          typeof(bool),
          typeof(CDtSpinBoxPasteable),
          new FrameworkPropertyMetadata(true));
      IsRoundToAvailableValueEnabledProperty
        = DependencyProperty.Register(
          "IsRoundToAvailableValueEnabled",
          typeof(bool),
          typeof(CDtSpinBoxPasteable),
          new FrameworkPropertyMetadata(false));

      IsSuppressingFixValueOnLostFocusProperty
        = DependencyProperty.Register(
          "IsSuppressingFixValueOnLostFocus",
          typeof(bool),
          typeof(CDtSpinBoxPasteable),
          new FrameworkPropertyMetadata(false));

      Type type = typeof (CDtSpinBoxPasteable);
      // The control itself takes no IME input or drops and is not a tab stop, so tabbing enters
      // its children once and focus lands on the inner TextBox; its context menu also shows while
      // disabled.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof (CDtSpinBoxPasteable), (PropertyMetadata) new FrameworkPropertyMetadata((object) type));
      InputMethod.IsInputMethodEnabledProperty.OverrideMetadata(type, (PropertyMetadata) new FrameworkPropertyMetadata((object) false));
      UIElement.AllowDropProperty.OverrideMetadata(type, (PropertyMetadata) new FrameworkPropertyMetadata((object) false));
      KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof (CDtSpinBoxPasteable), (PropertyMetadata) new FrameworkPropertyMetadata((object) false));
      KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof (CDtSpinBoxPasteable), (PropertyMetadata) new FrameworkPropertyMetadata((object) KeyboardNavigationMode.Once));
      ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(type, (PropertyMetadata) new FrameworkPropertyMetadata((object) true));

      initializeCommands();

      // Class handlers see these routed events for every instance, including those bubbling up
      // from the template TextBox and RepeatButtons, before any instance handler.
      EventManager.RegisterClassHandler(
        typeof(CDtSpinBoxPasteable),
        UIElement.PreviewLostKeyboardFocusEvent,
        new KeyboardFocusChangedEventHandler(OnSpinBoxPreviewLostKeyboardFocus));

      EventManager.RegisterClassHandler(
        typeof(CDtSpinBoxPasteable),
        TextBoxBase.TextChangedEvent,
        new TextChangedEventHandler(OnTextBoxTextChanged));

      EventManager.RegisterClassHandler(
        typeof(CDtSpinBoxPasteable),
        UIElement.PreviewTextInputEvent,
        new TextCompositionEventHandler(OnTextBoxPreviewTextInput));

      EventManager.RegisterClassHandler(
        typeof(CDtSpinBoxPasteable),
        ButtonBase.ClickEvent,
        new RoutedEventHandler(OnRepeatButtonClick));

      EventManager.RegisterClassHandler(
        typeof(CDtSpinBoxPasteable),
        UIElement.PreviewMouseLeftButtonUpEvent,
        new MouseButtonEventHandler(OnRepeatButtonPreviewMouseButtonUp));
    }

    public CDtSpinBoxPasteable()
    {
      // Starts at Value's default of 0, so the first committed change is compared against that.
      m_fixedValue = (double)ValueProperty.DefaultMetadata.DefaultValue;

      DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(this.dataObjectPasting));

      this.CommandBindings.Add(new CommandBinding(_increaseLargeCommand, OnIncreaseLargeCommand));
      this.CommandBindings.Add(new CommandBinding(_decreaseLargeCommand, OnDecreaseLargeCommand));
      this.CommandBindings.Add(new CommandBinding(_increaseSmallCommand, OnIncreaseSmallCommand));
      this.CommandBindings.Add(new CommandBinding(_decreaseSmallCommand, OnDecreaseSmallCommand));
      this.CommandBindings.Add(new CommandBinding(_minimizeValueCommand, OnMinimizeValueCommand));
      this.CommandBindings.Add(new CommandBinding(_maximizeValueCommand, OnMaximizeValueCommand));
      this.CommandBindings.Add(new CommandBinding(_fixValueCommand, OnFixValueCommand));

      // Key.Prior and Key.Next are the PageUp and PageDown keys. Enter has no binding;
      // OnPreviewKeyDown handles it directly.
      this.InputBindings.Add(new KeyBinding(_increaseLargeCommand, Key.Prior, ModifierKeys.None));
      this.InputBindings.Add(new KeyBinding(_decreaseLargeCommand, Key.Next, ModifierKeys.None));
      this.InputBindings.Add(new KeyBinding(_increaseSmallCommand, Key.Up, ModifierKeys.None));
      this.InputBindings.Add(new KeyBinding(_decreaseSmallCommand, Key.Down, ModifierKeys.None));
      this.InputBindings.Add(new KeyBinding(_minimizeValueCommand, Key.Home, ModifierKeys.None));
      this.InputBindings.Add(new KeyBinding(_maximizeValueCommand, Key.End, ModifierKeys.None));
    }

    ~CDtSpinBoxPasteable()
    {
      // Detaches the paste handler attached in the constructor when the instance is finalized.
      DataObject.RemovePastingHandler(this, new DataObjectPastingEventHandler(this.dataObjectPasting));
    }

    public override void OnApplyTemplate()
    {
      try
      {
        // Log : Function Start
        CDtDefines.Logger.LogFunctionStart(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("OnApplyTemplate"), null);
        // A missing or wrongly typed part leaves its field null. Afterwards the current Value is
        // formatted into Text and the box, or deferred to Loaded. Errors are logged and rethrown.
        base.OnApplyTemplate();
        TextBox = GetTemplateChild(TEXT_BOX_NAME) as TextBox;
        UpButton = GetTemplateChild(UP_BUTTON_NAME) as RepeatButton;
        DownButton = GetTemplateChild(DOWN_BUTTON_NAME) as RepeatButton;

        // TextBoxに表示するテキストの更新
        UpdateTextPropertyAndTextBoxText();
      }
      catch (Exception ex)
      {
        // Log : Error
        CDtDefines.Logger.LogErrorException(ex);

        throw; // 元の例外を再送出する
      }
      finally
      {
        // Log : Function End
        CDtDefines.Logger.LogFunctionEnd(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("OnApplyTemplate"), null);
      }
    }

    public override string ToString()
    {
      return string.Format(CultureInfo.CurrentCulture, "base: [{0}], Value: {1}, Text: {2}, TextBox: {3}, IsSuppressingFixValueOnLostFocus: {4}",
        base.ToString(), Value, Text, TextBox, IsSuppressingFixValueOnLostFocus);
    }

    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      if (e.ChangedButton != MouseButton.Left)
      {
        return;
      }

      CDtSpinBoxPasteable eventSourceSpinBox = e.Source as CDtSpinBoxPasteable;
      // When the left button goes down over either repeat button, keyboard focus first moves into
      // the TextBox if it is not there yet, and the result of focusing the control is OR-ed into
      // Handled.
      if ((UpButton != null && UpButton.IsMouseOver) || (DownButton != null && DownButton.IsMouseOver))
      {
        if (eventSourceSpinBox.TextBox != null && !eventSourceSpinBox.TextBox.IsKeyboardFocusWithin)
        {
          Keyboard.Focus(eventSourceSpinBox.TextBox);
        }
        e.Handled = eventSourceSpinBox.Focus() || e.Handled;
      }
      base.OnPreviewMouseLeftButtonDown(e);
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
      if (this.TextBox != null)
      {
        // Focus that arrives at the control itself is passed on to the inner TextBox.
        this.TextBox.Focus();
      }
      base.OnGotFocus(e);
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      // Selects all text whenever the inner TextBox gains keyboard focus, without calling Focus
      // again.
      if (e.NewFocus != null && e.NewFocus.Equals(this.TextBox))
      {
        this.TextAreaSelectAll(false);
      }
      base.OnGotKeyboardFocus(e);
    }

    protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable spinBox = e.Source as CDtSpinBoxPasteable;
      if (spinBox == null)
      {
        return;
      }

      // The wheel steps only while the pointer is over the TextBox: a positive Delta steps up by
      // SmallChange, any other value down, once per event. The wheel has no release event, so the
      // change is committed right away with OnValueFixed, which raises ValueFixed only if Value
      // differs from m_fixedValue.
      if (spinBox.TextBox != null && spinBox.TextBox.IsMouseOver)
      {
        if (!spinBox.TextBox.IsKeyboardFocusWithin)
        {
          Keyboard.Focus(spinBox.TextBox);
        }

        if (e.Delta > 0 /* Wheel Frontward */)
        {
          spinBox.OnIncreaseSmall();
        }
        else
        {
          spinBox.OnDecreaseSmall();
        }

        e.Handled = spinBox.TextAreaSelectAll(true) || e.Handled;

        spinBox.OnValueFixed(spinBox.m_fixedValue, spinBox.Value);
      }

      base.OnPreviewMouseWheel(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable spinBox = e.Source as CDtSpinBoxPasteable;
      if (spinBox == null)
      {
        return;
      }

      // Bindings run here, in the preview phase, and when the command can execute the key is
      // marked handled, so the TextBox never treats Up, Down, PageUp, PageDown, Home or End as
      // caret movement. Matching needs the same key and exactly the same modifiers. The step is
      // applied at once; committing it waits for OnKeyUp.
      KeyBinding kb = spinBox.InputBindings.OfType<KeyBinding>()
        .FirstOrDefault(kb2 => kb2.Key == e.Key && kb2.Modifiers == e.KeyboardDevice.Modifiers);

      if (kb != null)
      {
        if (kb.Command.CanExecute(kb.CommandParameter))
        {
          kb.Command.Execute(kb.CommandParameter);
          e.Handled = true;
        }
        base.OnPreviewKeyDown(e);
        return;
      }

      // KeyUp/Down/PrvPage/NextPageはハンドリング保留とし、最終的にOnKeyUpにて確定させる
      if (e.Key == Key.Enter)
      {
        // Enter commits the typed text. The key is swallowed only when a parse error was reported
        // and a TextParseError handler set Handled, and the flag is cleared for the next commit.
        if (spinBox.OnFixValue() && spinBox.m_isHandledOnTextParseError)
        {
          e.Handled = true;
          // OnTextParserErrorでHandled=trueが指定された場合テキストボックスにフォーカスを移動する
          spinBox.m_isHandledOnTextParseError = false;
        }
      }
      else if (e.Key == Key.Space)
      {
        // Spaceが入力用されるテキストボックスは入力させず、
        // Preview時にKeyDownされていると、KeyDownイベントが２回走るので、抑止している
        e.Handled = true;
      }

      base.OnPreviewKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      // Releasing a navigation key commits once, so holding an auto-repeating key produces many
      // ValueChanged events but a single ValueFixed.
      if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.PageUp || e.Key == Key.PageDown || e.Key == Key.Home ||
         e.Key == Key.End)
      {
        OnValueFixed(m_fixedValue, Value);
        e.Handled = true;
      }

      base.OnKeyUp(e);
    }

    protected virtual void OnIncreaseLarge()
    {
      // LargeChange is coerced to SmallChange, so page steps match arrow steps. Each step method
      // then reselects the text and moves focus to the box.
      ChangeToNextValue(LargeChange);

      TextAreaSelectAll(true);
    }

    protected virtual void OnDecreaseLarge()
    {
      ChangeToNextValue(-LargeChange);

      TextAreaSelectAll(true);
    }

    protected virtual void OnIncreaseSmall()
    {
      ChangeToNextValue(SmallChange);

      TextAreaSelectAll(true);
    }

    protected virtual void OnDecreaseSmall()
    {
      ChangeToNextValue(-SmallChange);

      TextAreaSelectAll(true);
    }

    protected virtual void OnMaximizeValue()
    {
      // Sets Value through the internal path, so m_fixedValue is kept and ValueFixed follows on
      // key release. With clamping off and Value outside the range, this still jumps straight to
      // the bound.
      SetCurrentValueInternal(ValueProperty, Maximum);

      TextAreaSelectAll(true);
    }

    protected virtual void OnMinimizeValue()
    {
      SetCurrentValueInternal(ValueProperty, Minimum);

      TextAreaSelectAll(true);
    }

    /// <summary>
    /// スピンボックスの値を確定させるメソッド
    /// サブクラス側より本メソッドを呼び出してスピンボックスの値を確定させることを可能としている。
    /// </summary>
    protected virtual bool OnFixValue()
    {
      // Parses the box content as if it came from the box and commits it to Value, then raises
      // ValueFixed against the previous committed value. The result is true when a TextParseError
      // was reported.
      bool effectOnTextParseError = TextUpdated(TextBox.Text, true, true);
      OnValueFixed(m_fixedValue, Value);
      return effectOnTextParseError;
    }

    protected virtual void OnValueFixed(double oldValue, double newValue)
    {
      // Two NaN values count as equal here, so going from NaN to NaN raises nothing.
      if (!EqualsValue(oldValue, newValue))
      {
        m_fixedValue = newValue;
        RaiseEvent(new RoutedPropertyChangedEventArgs<double>(oldValue, newValue) { RoutedEvent = ValueFixedEvent });
      }
    }

    protected virtual void OnTextParseError(Exception i_exception, string i_text)
    {
      // Nothing is reported before the control is loaded. m_isHandledOnTextParseError stays set
      // until the Enter or lost-focus handler reads and clears it.
      if (!this.IsLoaded)
      {
        return;
      }

      var eventArgs = new CDtTextParseErrorEventArgs(i_exception, i_text)
      {
        RoutedEvent = TextParseErrorEvent
      };
      RaiseEvent(eventArgs);

      // OnTextParseError()での例外処理が完結されていて、
      // OnTextParseError()の呼び出し元で追加の処理が不要な場合、
      // OnTextParseError()側でHandledプロパティをTrue に指定できるので、
      // OnTextParseError()の呼び出し元用にm_isHandledOnTextParseErrorを定義
      if(eventArgs.Handled)
      {
        m_isHandledOnTextParseError = true;
      }
    }

    protected static void OnSpinBoxPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable eventSourceSpinBox = e.Source as CDtSpinBoxPasteable;
      if (eventSourceSpinBox == null)
      {
        return;
      }

      if (eventSourceSpinBox.TextBox != null)
      {
        // Moving focus between the control and its own TextBox does not count as leaving.
        if (eventSourceSpinBox.Equals(e.NewFocus) || eventSourceSpinBox.TextBox.Equals(e.NewFocus))
        {
          return;
        }

        // Any other destination commits the typed text unless IsSuppressingFixValueOnLostFocus is
        // set. If that commit reported a parse error that a handler marked Handled, marking this
        // preview event handled cancels the focus change, so the user stays in the box.
        if (!eventSourceSpinBox.IsSuppressingFixValueOnLostFocus && eventSourceSpinBox.OnFixValue() && eventSourceSpinBox.m_isHandledOnTextParseError)
        {
          e.Handled = true;
          // OnTextParserErrorでHandled=trueが指定された場合テキストボックスにフォーカスを移動する
          eventSourceSpinBox.m_isHandledOnTextParseError = false;
        }
      }
    }

    protected static void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable eventSourceSpinBox = e.Source as CDtSpinBoxPasteable;
      if (eventSourceSpinBox == null)
      {
        return;
      }

      // Applies only to input aimed at the template TextBox while it has focus. The utility builds
      // the text as it would read after this input, and IsValidText checks it against range,
      // decimal digits and max length; an invalid result is swallowed.
      if (eventSourceSpinBox.TextBox != null &&
        eventSourceSpinBox.TextBox.Equals(e.OriginalSource) &&
        eventSourceSpinBox.TextBox.IsKeyboardFocusWithin)
      {
        string previewText = CDtCommonUIControlsInternalUtility.CreatePreviewTextOnPreviewTextInput(e);
        if (!eventSourceSpinBox.IsValidText(previewText))
        {
          e.Handled = true;
        }
      }
    }

    protected static void OnTextBoxTextChanged(Object sender, RoutedEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable eventSourceSpinBox = e.Source as CDtSpinBoxPasteable;
      if (eventSourceSpinBox == null)
      {
        return;
      }

      if (eventSourceSpinBox.TextBox != null)
      {
        // TextUpdated runs without fixing, so typing changes neither Value nor Text. After it
        // returns, m_updatingText is still set only if it was set before the call
        // (updateTextBoxCallback or an outer TextUpdated), meaning the control changed the box
        // itself; only then is the box text copied into Text.
        eventSourceSpinBox.TextUpdated(eventSourceSpinBox.TextBox.Text, true, false);
        if (eventSourceSpinBox.m_updatingText)
        {
          eventSourceSpinBox.SetCurrentValueInternal(TextProperty, eventSourceSpinBox.TextBox.Text);
        }
      }
    }

    protected static void OnRepeatButtonClick(object sender, RoutedEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      // ButtonBase.Click bubbles up from the template buttons, and as a class handler this
      // receives the control as sender. A RepeatButton raises Click repeatedly while held, one
      // SmallChange step per click; a button with any other name only triggers the reselect.
      CDtSpinBoxPasteable eventSourceSpinBox = sender as CDtSpinBoxPasteable;
      if (eventSourceSpinBox == null)
      {
        return;
      }

      RepeatButton repeatButton = e.OriginalSource as RepeatButton;
      if (repeatButton == null)
      {
        return;
      }

      if (UP_BUTTON_NAME.Equals(repeatButton.Name))
      {
        eventSourceSpinBox.OnIncreaseSmall();
      }
      else if (DOWN_BUTTON_NAME.Equals(repeatButton.Name))
      {
        eventSourceSpinBox.OnDecreaseSmall();
      }

      e.Handled = eventSourceSpinBox.TextAreaSelectAll(true) || e.Handled;
    }

    protected static void OnRepeatButtonPreviewMouseButtonUp(object sender, RoutedEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      CDtSpinBoxPasteable eventSourceSpinBox = sender as CDtSpinBoxPasteable;
      if (eventSourceSpinBox == null)
      {
        return;
      }

      if (!(e.OriginalSource is RepeatButton))
      {
        return;
      }

      // Releasing the left button over a RepeatButton commits the stepped value once.
      eventSourceSpinBox.OnValueFixed(eventSourceSpinBox.m_fixedValue, eventSourceSpinBox.Value);
    }

    /// <summary>
    /// TextBoxのテキストを全選択にします。
    /// </summary>
    /// <param name="i_doSetFocus">TextBoxにフォーカスをセットするかのフラグ。</param>
    /// <returns>true:印加アクセスでフォーカスをもっていかれました。
    /// false:フォーカスが移動できたか、TextBoxがない場合。</returns>
    protected bool TextAreaSelectAll(bool i_doSetFocus)
    {
      bool effectOnFocus = false;
      if (this.TextBox != null)
      {
        if (i_doSetFocus)
        {
          // The result is true only when focus was requested and TextBox.Focus() succeeded.
          effectOnFocus = this.TextBox.Focus();
        }

        // テキストのカーソル位置を左端にしておく（Focus時カーソル位置が右端になる場合があるため）
        this.TextBox.Select(0, 0);

        // SelectAll is queued on the dispatcher, so it runs after the current input and focus
        // handling instead of inside it.
        this.Dispatcher.BeginInvoke(new Action(this.TextBox.SelectAll));

      }
      return effectOnFocus;
    }

    private static void initializeCommands()
    {
      _increaseLargeCommand = new RoutedCommand("IncreaseLarge", typeof (CDtSpinBoxPasteable));
      _decreaseLargeCommand = new RoutedCommand("DecreaseLarge", typeof (CDtSpinBoxPasteable));
      _increaseSmallCommand = new RoutedCommand("IncreaseSmall", typeof (CDtSpinBoxPasteable));
      _decreaseSmallCommand = new RoutedCommand("DecreaseSmall", typeof (CDtSpinBoxPasteable));
      _minimizeValueCommand = new RoutedCommand("MinimizeValue", typeof (CDtSpinBoxPasteable));
      _maximizeValueCommand = new RoutedCommand("MaximizeValue", typeof (CDtSpinBoxPasteable));
      _fixValueCommand = new RoutedCommand("FixValue", typeof(CDtSpinBoxPasteable));
    }

    /// <summary>
    /// A CanExecute handler that disables a command and stops the query from routing further.
    /// </summary>
    private static void SuppressCommand(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      e.Handled = true;
    }

    private static void OnIncreaseSmallCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnIncreaseSmall();
      }
    }

    private static void OnDecreaseSmallCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnDecreaseSmall();
      }
    }

    private static void OnMaximizeValueCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnMaximizeValue();
      }
    }

    private static void OnMinimizeValueCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnMinimizeValue();
      }
    }

    private static void OnIncreaseLargeCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnIncreaseLarge();
      }
    }

    private static void OnDecreaseLargeCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        spinBox.OnDecreaseLarge();
      }
    }

    private static void OnFixValueCommand(object sender, ExecutedRoutedEventArgs e)
    {
      CDtSpinBoxPasteable spinBox = sender as CDtSpinBoxPasteable;
      if (spinBox != null)
      {
        // Marks the command handled when OnFixValue reports a parse error.
        if (spinBox.OnFixValue())
        {
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Steps from the value currently shown, snapped when enabled and clamped to Minimum..Maximum.
    /// A zero direction does nothing.
    /// </summary>
    private void ChangeToNextValue(double i_direction)
    {
      if (i_direction != 0.0)
      {
        double originalValue = Value;
        // Starts from the unfixed box text when it differs from Text, so stepping continues from
        // what the user typed.
        double startValue = getChangeStartValue();
        double nextValue = Math.Max(Minimum, Math.Min(Maximum, SnapToMultipleValue(startValue + i_direction)));
        bool increasing = i_direction > 0.0;
        // Fallback for a step that produced no movement while the value is not already at the
        // limit in that direction: it counts whole SmallChange steps from Minimum and moves one
        // step further. With Minimum 0, SmallChange 0.5 and start 2.0 going up, round(4) is 4,
        // plus 1 gives 5 steps, so nextValue is 2.5.
        if (nextValue == startValue && (!increasing || startValue != Maximum) && (increasing || startValue != Minimum))
        {
          double smallChange = SmallChange;
          double stepCount = Math.Round((startValue - Minimum) / smallChange);
          if (increasing)
            stepCount += 1.0;
          else
            --stepCount;
          nextValue = Minimum + stepCount * smallChange;
        }
        // The internal path raises ValueChanged but keeps m_fixedValue for the later commit.
        if (nextValue != originalValue)
        {
          SetCurrentValueInternal(ValueProperty, nextValue);
          return;
        }
        // When the step leaves Value unchanged, only the box is reformatted, which discards
        // unfixed text. With range 0..10, SmallChange 1 and Value 10, typing 9 and pressing Up
        // gives 9 + 1 = 10, equal to Value, so the box shows 10 again.
        string newText = convertToFormattedText(nextValue);
        updateTextBox(newText);
      }
    }

    private double getChangeStartValue()
    {
      double value = Value;
      // Box text that differs from Text is parsed with roundText; empty text or a logged parse
      // failure falls back to Value. A value that cannot be displayed (NaN, infinite, or out of
      // range while IsDisplayOverflowedValueEnabled is false) is replaced by 0, which the caller
      // then clamps into range.
      if (!string.Equals(TextBox.Text, Text))
      {
        double roundedValue = Value;
        if(!string.IsNullOrEmpty(TextBox.Text))
        {
          try
          {
            roundedValue = roundText(TextBox.Text, NumberDecimalDigits);
          }
          catch (ArgumentNullException e)
          {
            CDtDefines.Logger.LogErrorException(e);
          }
          catch (FormatException e)
          {
            CDtDefines.Logger.LogErrorException(e);
          }
          catch (OverflowException e)
          {
            CDtDefines.Logger.LogErrorException(e);
          }
        }
        value = roundedValue;
      }
      if (!IsDisplayableValue(value))
      {
        value = 0;
      }
      return value;
    }

    internal void SetCurrentValueInternal(DependencyProperty dp, object value)
    {
      try
      {
        // プロパティ値をスピンボックスコントロールからセットしていることを識別するためのフラグON
        m_isSettingPropertyFromInternal = true;

        // UIスレッド所有者チェック（非UIスレッドから呼び出された場合は、
        // 呼び出し元スレッドがブロックされるので本メソッド内で止める）
        VerifyAccess();

        // SetCurrentValue changes the effective value without replacing a binding or local value.
        SetCurrentValue(dp, value);
      }
      finally
      {
        // プロパティ値をスピンボックスコントロールからセットしていることを識別するためのフラグOFF
        m_isSettingPropertyFromInternal = false;
      }
    }

    protected void UpdateTextPropertyAndTextBoxText()
    {
      // Before Loaded, TextProperty is only registered for setPropertyOnLoad. Once loaded, Value
      // is formatted, TextUpdated runs (committing only during an internal set), and the formatted
      // text goes into Text. Outside the internal path only the box is updated.
      if (!IsLoaded)
      {
        registerToSetPropertyOnLoad(TextProperty);
        return;
      }

      string text = convertToFormattedText(Value);
      TextUpdated(text, false, this.m_isSettingPropertyFromInternal);
      SetCurrentValueInternal(TextProperty, text);
    }

    /// <summary>
    /// Textに変更があったあとに呼ばれます。
    /// </summary>
    /// <param name="i_newText">変更後のテキスト。</param>
    /// <param name="i_textBoxUpdated">TextBoxの値が更新された時Trueです。</param>
    /// <param name="i_fixValue">Valueも更新する場合はTrue</param>
    /// <returns>TextParseErrorの処理結果を返却する。</returns>
    private bool TextUpdated(string i_newText, bool i_textBoxUpdated, bool i_fixValue)
    {
      bool effectOnTextParseError = false;
      bool ownsUpdatingText = false;
      try
      {
        // Log : Local Function Start
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("TextUpdated"),
          "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_newText, i_textBoxUpdated, i_fixValue);

        // Guards against reentrancy: nested calls from the property callbacks fired below do
        // nothing, and only the call that raised the flag clears it in finally. A pending deferred
        // box update is aborted because this call writes or schedules a newer one.
        if (!m_updatingText)
        {
          m_updatingText = true;
          ownsUpdatingText = true;
          if (m_updateTextBoxOperation != null)
          {
            m_updateTextBoxOperation.Abort();
            m_updateTextBoxOperation = null;
          }

          // 変更がない場合は処理を抜ける
          if (i_fixValue && (i_textBoxUpdated || m_isSettingPropertyFromInternal) && string.Equals(i_newText, Text))
          {
            return false;
          }

          // These defaults keep the current Value and Text when nothing is fixed or parsing fails.
          double finalValue = Value;
          string finalValueString = Text;
          if (i_fixValue)
          {
            try
            {
              double newValue;
              // Empty text keeps the current Value instead of being parsed.
              if(!string.IsNullOrEmpty(i_newText))
              {
                newValue = roundText(i_newText, NumberDecimalDigits);
              }
              else
              {
                newValue = Value;
              }

              // Only text typed in the box that differs from Value is range-checked: it reports an
              // ArgumentOutOfRangeException through OnTextParseError and clamps. With range 0..100
              // and Value 5, text 150 reports the error and commits 100.
              if(i_textBoxUpdated && this.Value != newValue)
              {
                if (Maximum < newValue || newValue < Minimum)
                {
                  ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_newText", i_newText, "数値に変換後の値がMinimum ～ Maximumの範囲外です。");
                  effectOnTextParseError = true;
                  OnTextParseError(exception, i_newText);
                  newValue = Math.Max(Minimum, Math.Min(Maximum, newValue));
                }
              }
              finalValueString = convertToFormattedText(newValue);
              finalValue = newValue;
            }
            catch (ArgumentNullException exception)
            {
              CDtDefines.Logger.LogErrorException(exception);
              effectOnTextParseError = true;
              OnTextParseError(exception, i_newText);
              m_updateTextBoxOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.updateTextBoxCallback),
                                                                Text);
            }
            catch (FormatException exception)
            {
              CDtDefines.Logger.LogErrorException(exception);
              effectOnTextParseError = true;
              OnTextParseError(exception, i_newText);
              m_updateTextBoxOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.updateTextBoxCallback),
                                                                Text);
            }
            catch (OverflowException exception)
            {
              CDtDefines.Logger.LogErrorException(exception);
              effectOnTextParseError = true;
              OnTextParseError(exception, i_newText);
              m_updateTextBoxOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.updateTextBoxCallback),
                                                                Text);
            }

            // The box is refreshed asynchronously with the formatted result, after the current
            // TextChanged handling; fraction digits beyond NumberDecimalDigits are already cut by
            // roundText.
            m_updateTextBoxOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.updateTextBoxCallback),
                                                              finalValueString);
          }
          else if (TextBox != null && !String.Equals(i_newText, TextBox.Text, StringComparison.Ordinal))
          {
            double newNextValue;
            if(!string.IsNullOrEmpty(i_newText))
            {
              newNextValue = roundText(i_newText, NumberDecimalDigits);
            }
            else
            {
              newNextValue = Value;
            }
            finalValueString = convertToFormattedText(newNextValue);
            m_updateTextBoxOperation = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.updateTextBoxCallback),
                                                              finalValueString);
          }

          // Text from the box goes into Text, which for a non-fixing box change is the old Text
          // again. Text from elsewhere is written straight into the box, or waits for Loaded when
          // there is no template yet.
          if (i_textBoxUpdated)
          {
            SetCurrentValueInternal(TextProperty, finalValueString);
          }
          else if (TextBox != null)
          {
            this.updateTextBox(finalValueString);
          }
          else if (!IsLoaded)
          {
            registerToSetPropertyOnLoad(TextProperty);
          }

          // The commit comes last and goes through the internal path, so m_fixedValue is left for
          // OnValueFixed. The nested TextUpdated call from OnValueChanged is stopped by the guard,
          // but the formatted text still reaches Text and the box.
          if (i_fixValue)
          {
            SetCurrentValueInternal(ValueProperty, finalValue);
          }
        }
        return effectOnTextParseError;
      }
      catch (Exception i_exception)
      {
        // Log : Error
        CDtDefines.Logger.LogErrorException(i_exception);

        throw; // 元の例外を再送出する
      }
      finally
      {
        // アプリケーション側から TextBox.Text を編集課丈夫を抑止していたが、
        // スピンボックス側で特定の条件を満たさない文字列を入力することを抑止する見方もあるため、
        // この制御は抑止しない
        // この制御があると、TextBox.Text.Length == 0 のとき、
        // 値や、小数点の何らかの入力を操作しても、Text の値が更新されない
        // ここのupdatingText制御に制御を戻した
        if (ownsUpdatingText)
        {
          m_updatingText = false;
        }

        // Log : Local Function End
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("TextUpdated"), null);
      }
    }

    /// <summary>
    /// 指定された値を Minimum を起点とした SmallChange の倍数に丸めた値を返して、スピナーのステップ幅スナップ対応とします。
    /// </summary>
    /// <param name="value">丸め対象の値</param>
    /// <returns>
    /// "IsSnapToMultipleValueEnabled = True" の場合 : SmallChange 単位に丸めた値。
    /// "IsSnapToMultipleValueEnabled = False" の場合 : value
    /// </returns>
    private double SnapToMultipleValue(double value)
    {
      if (IsSnapToMultipleValueEnabled)
      {
        // With Minimum 1, SmallChange 0.5 and value 2.3: (2.3 - 1) / 0.5 = 2.6 rounds to 3, giving
        // 2.5. Math.Round sends midpoints to the even number, so 2.25 gives 2.5 steps, rounded to
        // 2, which yields 2.0.
        double numSmallSmallChange = Minimum + Math.Round((value - Minimum) / SmallChange) * SmallChange;
        if (value != numSmallSmallChange)
        {
          value = numSmallSmallChange;
        }
      }
      return value;
    }

    private object updateTextBoxCallback(object arg)
    {
      // Runs on the dispatcher. With m_updatingText set, the TextChanged handler skips parsing and
      // copies the new text into Text, so the box and Text end up equal.
      m_updateTextBoxOperation = null;

      string newText = (string)arg;
      try
      {
        this.m_updatingText = true;
        updateTextBox(newText);
      }
      finally
      {
        this.m_updatingText = false;
      }

      return null;
    }
    private void updateTextBox(string newText)
    {
      // Writes only when the text differs, through SetCurrentValue so a binding on TextBox.Text is
      // kept, then reselects all without moving focus.
      if (TextBox != null)
      {
        if (!String.Equals(TextBox.Text, newText))
        {
          TextBox.SetCurrentValue(System.Windows.Controls.TextBox.TextProperty, newText);
        }
        this.TextAreaSelectAll(false);
      }
    }
    
    private static double roundText(string i_text, int i_numberDecimalDigits)
    {
      // Cuts, rather than rounds, fraction digits beyond i_numberDecimalDigits before parsing.
      // displayDecimalPosition is the index of the last allowed fraction digit, so more than one
      // character from there means extra digits. With 2 digits and the separator at index 1 in a
      // six-character input, three characters remain from index 3, so the text is cut at index 4.
      // With 0 digits the fraction is dropped and the trailing separator is accepted by
      // AllowDecimalPoint. Parse exceptions reach the caller.
      double result;

      // 小数点置き換え設定
      string separator = CDtCommonUIControlsInternalUtility.NUMBER_DECIMAL_SEPARATOR;

      // 小数点の位置
      int decimalPosition = -1;

      string text = i_text;
      if (!String.IsNullOrEmpty(separator))
      {
        decimalPosition = text.IndexOf(separator, StringComparison.CurrentCulture);
      }

      if (decimalPosition != -1)
      {
        // 小数部の文字数
        int maximumDecimalCount = 0;

        // 表示設定桁数後の表示認識上の小数点位置
        int displayDecimalPosition = decimalPosition + i_numberDecimalDigits;
        if (displayDecimalPosition < text.Length)
        {
          maximumDecimalCount = text.Substring(displayDecimalPosition).Length;
        }

        if (1 < maximumDecimalCount)
        {
          // 次桁の1の位
          int maxPosition = decimalPosition + i_numberDecimalDigits + 1;
          // AllowLeadingSign and AllowDecimalPoint accept no white space or group separator. The
          // other branches use Double.Parse's default styles.
          result = Double.Parse(text.Remove(maxPosition), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture);
        }
        else // 小数部の大きさが最大値が1桁以下の場合
        {
          result = Double.Parse(i_text, CultureInfo.CurrentCulture);
        }
      }
      else
      {
        result = Double.Parse(i_text, CultureInfo.CurrentCulture);
      }
      return result;
    }

    internal bool IsValidText(string i_text)
    {
      // The utility checks the candidate text against the range, the decimal digit count and
      // TextBoxMaxLength.
      return CDtCommonUIControlsInternalUtility.IsValidDoubleValueText(
        i_text,
        Minimum,
        Maximum,
        this.NumberDecimalDigits,
        this.TextBoxMaxLength);
    }

    internal bool IsDisplayableValue(double i_value)
    {
      // NaN and infinities never display; out-of-range values display only while
      // IsDisplayOverflowedValueEnabled is true.
      bool result = true;
      if (!IsValidDoubleValue(i_value))
      {
        result = false;
      }
      else if (!IsDisplayOverflowedValueEnabled)
      {
        if (Maximum < i_value || i_value < Minimum)
        {
          result = false;
        }
      }
      return result;
    }

    internal static bool EqualsValue(double i_value1, double i_value2)
    {
      // Unlike ==, treats two NaN values as equal, so NaN followed by NaN is not a change.
      bool result;
      if (double.IsNaN(i_value1))
      {
        result = double.IsNaN(i_value2);
      }
      else if (double.IsNaN(i_value2))
      {
        result = false;
      }
      else
      {
        result = (i_value1 == i_value2);
      }
      return result;
    }

    private void registerToSetPropertyOnLoad(DependencyProperty i_dp)
    {
      // Removing before adding keeps a single Loaded subscription however often this is called;
      // the dictionary marks which properties still need to be applied.
      this.Loaded -= this.setPropertyOnLoad;
      this.Loaded += this.setPropertyOnLoad;
      m_isNeedToSetOnLoadProperties[i_dp] = true;
    }

    private void setPropertyOnLoad(object sender, RoutedEventArgs e)
    {
      try
      {
        // Log : Local Function Start
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("setPropertyOnLoad"),
          "Argument1 = {0} : Argument2 = {1}", sender, e);

        (sender as FrameworkElement).Dispatcher.BeginInvoke(DispatcherPriority.Input, new DispatcherOperationCallback(
                                                       delegate(object param)
                                                       {
                                                         bool isNeedTo;
                                                         m_isNeedToSetOnLoadProperties.TryGetValue(ContextMenuProperty, out isNeedTo);
                                                         if (isNeedTo)
                                                         {
                                                           this.CoerceValue(ContextMenuProperty);
                                                           m_isNeedToSetOnLoadProperties[ContextMenuProperty] = false;
                                                         }

                                                         m_isNeedToSetOnLoadProperties.TryGetValue(TextProperty, out isNeedTo);
                                                         if (isNeedTo)
                                                         {
                                                           UpdateTextPropertyAndTextBoxText();
                                                           m_isNeedToSetOnLoadProperties[TextProperty] = false;
                                                         }

                                                         return null;
                                                       }), null);
      }
      catch (Exception ex)
      {
        // Log : Error
        CDtDefines.Logger.LogErrorException(ex);

        throw; // 元の例外を再送出する
      }
      finally
      {
        // Log : Local Function End
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtSpinBoxPasteable." + CIwLogger.GetMethodName("setPropertyOnLoad"), null);
      }
    }

    private string convertToFormattedText(double i_value)
    {
      string text = String.Empty;
      // Values that cannot be displayed format as empty text. m_textFormat stays null until
      // NumberDecimalDigits first changes, and a null format gives the general format.
      if (IsDisplayableValue(i_value))
      {
        text = i_value.ToString(m_textFormat, CultureInfo.CurrentCulture);
      }
      return text;
    }

    private void setMaxLength(double i_minimum, double i_maximum)
    {
      // Uses the longer invariant-culture string of the two bounds, independent of the user's
      // separators. Minimum -100 and Maximum 99.5 are both four characters, giving 4; Minimum 0
      // and Maximum 1000 also give 4.
      string nearZero = i_minimum.ToString(CultureInfo.InvariantCulture);
      string maxValue = i_maximum.ToString(CultureInfo.InvariantCulture);
      if (nearZero.Length < maxValue.Length)
      {
        TextBoxMaxLength = maxValue.Length;
      }
      else
      {
        TextBoxMaxLength = nearZero.Length;
      }
    }

    private void dataObjectPasting(object i_sender, DataObjectPastingEventArgs i_e)
    {
      CDtSpinBoxPasteable spin = i_sender as CDtSpinBoxPasteable;
      // Once a template TextBox exists, the default paste is always cancelled. Blank clipboard
      // text or text that would make the box invalid is dropped; otherwise paste inserts it
      // itself, trimmed to TextBoxMaxLength exactly as in the validity check.
      if (spin != null && spin.TextBox != null)
      {
        string clipboardText = i_e.DataObject.GetData(typeof(String)) as String;
        if (!string.IsNullOrWhiteSpace(clipboardText))
        {
          string previewText = spin.createPreviewPasteText(clipboardText);

          if (spin.IsValidText(previewText))
          {
            spin.paste(clipboardText);
          }
        }
        i_e.CancelCommand();
        i_e.Handled = true;
      }
    }

    private void paste(string i_clipboardText)
    {
      // Setting TextBox.Text raises TextChanged, which reaches OnTextBoxTextChanged just as typing
      // does; the caret is then placed after the inserted text.
      string originalText = createPasteOriginalText();
      string insertText = createPasteInsertText(i_clipboardText, originalText.Length);
      string newText = createPreviewPasteText(originalText, insertText);

      int offset = TextBox.CaretIndex;
      TextBox.Text = newText;
      TextBox.CaretIndex = offset + insertText.Length;
    }

    private string createPreviewPasteText(string i_clipboardText)
    {
      string originalText = createPasteOriginalText();
      string insertText = createPasteInsertText(i_clipboardText, originalText.Length);

      return createPreviewPasteText(originalText, insertText);
    }

    private string createPreviewPasteText(string i_originalText, string i_insertTexet)
    {
      // Inserts the text at the box's caret position.
      return String.Concat(i_originalText.Substring(0, this.TextBox.CaretIndex) + i_insertTexet, i_originalText.Substring(this.TextBox.CaretIndex));
    }

    private string createPasteOriginalText()
    {
      int start = this.TextBox.SelectionStart;
      int length = this.TextBox.SelectionLength;

      // Removes the current selection from the box text, since a paste replaces the selection.
      return TextBox.Text.Substring(0, start) + TextBox.Text.Substring(start + length);
    }

    private string createPasteInsertText(string i_clipboardText, int i_originalTextLength)
    {
      string insertText = i_clipboardText;
      // With TextBoxMaxLength 5, three characters left in the box and clipboard text 1234, only 2
      // characters fit, so 12 is inserted; when no room is left, nothing is inserted.
      if (this.TextBoxMaxLength < i_originalTextLength + insertText.Length)
      {
        int maxLength = this.TextBoxMaxLength - i_originalTextLength;
        if (0 < maxLength)
        {
          insertText = i_clipboardText.Substring(0, maxLength);
        }
        else
        {
          insertText = string.Empty;
        }
      }
      return insertText;
    }
  }
}
