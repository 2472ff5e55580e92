/*
 * Implements a WPF spin box for decimal numbers whose template supplies a TextBox and up and down
 * RepeatButtons. Value, Text and the TextBox's own text are kept in step through TextUpdated. It
 * parses and truncates typed text, checks it against Minimum and Maximum, and writes formatted
 * text back to the TextBox, mostly through deferred dispatcher calls. Changes made by the control
 * itself go through SetCurrentValueInternal, whose flag, together with the m_updatingText
 * reentrancy flag, tells the property callbacks whether to react. Stepping by keys, buttons, wheel
 * or commands raises ValueChanged for each step. ValueFixed is raised only when a value is
 * committed and differs from the last committed value held in m_fixedValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;


namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// 小数点数字を入力するためのスピンボックスを表します。
    /// </summary>
    [TemplatePart(Name = TEXT_BOX_NAME, Type = typeof(TextBox))]
    [TemplatePart(Name = UP_BUTTON_NAME, Type = typeof(RepeatButton))]
    [TemplatePart(Name = DOWN_BUTTON_NAME, Type = typeof(RepeatButton))]
    public class CDtSpinBox : Control
    {
        #region Fields
        /// <summary>テキストを更新中かどうか</summary>
        private bool m_updatingText;
        /// <summary>保留中のテキストボックス更新処理</summary>
        private DispatcherOperation m_updateTextBoxOperation;
        /// <summary>表示用の書式</summary>
        private string m_textFormat;
        /// <summary>プロパティ値を内部から設定中かどうか</summary>
        private bool m_isSettingPropertyFromInternal;
        /// <summary>TextParseErrorイベントが処理済みかどうか</summary>
        private bool m_isHandledOnTextParseError;
        /// <summary>ロード時に設定が必要なプロパティ</summary>
        private Dictionary<DependencyProperty, bool> m_isNeedToSetOnLoadProperties = new Dictionary<DependencyProperty, bool>();
        #endregion Fields

        #region Routed Event

        #region ValueChanged
        /// <summary>
        /// Valueプロパティの値が変更されたときに発生するルーティングイベントを識別します。
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(CDtSpinBox));
        /// <summary>
        /// Valueプロパティの値が変更されたときに発生する、ルーティングイベントを指定します。
        /// </summary>
        [Category("Behavior")]
        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            // OnValueChanged raises ValueChanged on every change of Value, including each
            // intermediate step while a key or repeat button is held down; listeners that only
            // want committed values should use ValueFixed instead.
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        #endregion ValueChanged

        #region ValueFixed
        /// <summary>
        /// Valueプロパティの値が確定されたときに発生するルーティングイベントを識別します。
        /// </summary>
        public static readonly RoutedEvent ValueFixedEvent =
            EventManager.RegisterRoutedEvent("ValueFixed", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(CDtSpinBox));
        /// <summary>
        /// Valueプロパティの値が確定されたときに発生する、ルーティングイベントを指定します。
        /// </summary>
        [Category("Behavior")]
        public event RoutedPropertyChangedEventHandler<double> ValueFixed
        {
            // Only OnValueFixed raises ValueFixed, and only when the new value differs from
            // m_fixedValue under EqualsValue, so committing the same value twice raises it once.
            add { AddHandler(ValueFixedEvent, value); }
            remove { RemoveHandler(ValueFixedEvent, value); }
        }
        #endregion ValueFixed

        #region TextParseError
        /// <summary>
        /// Textプロパティをdoubleの値に変換しようとしたときに、 <see cref="System.ArgumentNullException"/>、 <see cref="System.FormatException"/>、または <see cref="System.OverflowException"/> がスローされた場合に発生するルーティングイベント。
        /// </summary>
        public static readonly RoutedEvent TextParseErrorEvent =
            EventManager.RegisterRoutedEvent("TextParseError", RoutingStrategy.Bubble, typeof(EventHandler<CDtTextParseErrorEventArgs>), typeof(CDtSpinBox));
        /// <summary>
        /// Textプロパティをdoubleの値に変換しようとしたときに、 <see cref="System.ArgumentNullException"/>、 <see cref="System.FormatException"/>、または <see cref="System.OverflowException"/> がスローされた場合に発生するルーティングイベントを指定します。
        /// </summary>
        public event EventHandler<CDtTextParseErrorEventArgs> TextParseError
        {
            // Besides parse failures, TextUpdated also raises this event with an
            // ArgumentOutOfRangeException when typed text parses to a value outside
            // Minimum..Maximum. OnTextParseError does not raise it before the control is loaded. A
            // handler that sets Handled causes the Enter key or the focus loss that triggered the
            // commit to be marked handled as well.
            add { AddHandler(TextParseErrorEvent, value); }
            remove { RemoveHandler(TextParseErrorEvent, value); }
        }
        #endregion TextParseError

        #endregion Routed Event

        #region Parts
        #region TextBox
        /// <summary>
        /// Holds the template part named TextArea once OnApplyTemplate has run; it stays null
        /// before the template is applied or when the template has no TextBox of that name.
        /// </summary>
        internal TextBox TextBox
        {
            get { return _textBox; }
            set { _textBox = value; }
        }
        internal TextBox _textBox;
        /// <summary>
        /// These names are looked up in OnApplyTemplate, and the button names are also compared
        /// with RepeatButton.Name in OnRepeatButtonClick, so a template must use exactly these
        /// strings for its parts.
        /// </summary>
        protected const string TEXT_BOX_NAME = "TextArea";
        #endregion TextBox
        #region UpButton
        /// <summary>
        /// Only used to test IsMouseOver in OnPreviewMouseLeftButtonDown; button clicks are
        /// recognised by the button's Name, not by this reference.
        /// </summary>
        internal RepeatButton UpButton
        {
            get { return _upButton; }
            set { _upButton = value; }
        }
        internal RepeatButton _upButton;
        protected const string UP_BUTTON_NAME = "UpButton";
        #endregion UpButton
        #region DownButton
        internal RepeatButton DownButton
        {
            get { return _downButton; }
            set { _downButton = value; }
        }
        internal RepeatButton _downButton;
        protected const string DOWN_BUTTON_NAME = "DownButton";
        #endregion DownButton
        #endregion Parts

        #region RoutedCommand
        /// <summary>
        /// The command instances are shared by every spin box; initializeCommands creates them once
        /// from the static constructor, before any instance constructor binds them.
        /// </summary>
        private static RoutedCommand _increaseLargeCommand = null;
        private static RoutedCommand _increaseSmallCommand = null;
        private static RoutedCommand _decreaseLargeCommand = null;
        private static RoutedCommand _decreaseSmallCommand = null;
        private static RoutedCommand _minimizeValueCommand = null;
        private static RoutedCommand _maximizeValueCommand = null;
        /// <summary>
        /// FixValue gets a command binding in the constructor but no key binding; Enter reaches the
        /// same OnFixValue path through OnPreviewKeyDown instead.
        /// </summary>
        private static RoutedCommand _fixValueCommand = null;

        #region IncreaseLarge
        /// <summary>
        /// Valueプロパティの値をLargeChange分増加させるコマンドを返します。
        /// </summary>
        public static RoutedCommand IncreaseLarge
        {
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _increaseLargeCommand; }
        }
        #endregion IncreaseLarge
        #region DecreaseLarge
        /// <summary>
        /// Valueプロパティの値をLargeChange分減少させるコマンドを返します。
        /// </summary>
        public static RoutedCommand DecreaseLarge
        {
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _decreaseLargeCommand; }
        }
        #endregion DecreaseLarge
        #region IncreaseSmall
        /// <summary>
        /// Valueプロパティの値をSmallChange分増加させるコマンドを返します。
        /// </summary>
        public static RoutedCommand IncreaseSmall
        {
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _increaseSmallCommand; }
        }
        #endregion IncreaseSmall
        #region DecreaseSmall
        /// <summary>
        /// Valueプロパティの値をSmallChange分減少させるコマンドを返します。
        /// </summary>
        public static RoutedCommand DecreaseSmall
        {
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _decreaseSmallCommand; }
        }
        #endregion DecreaseSmall
        #region MinimizeValue
        /// <summary>
        /// Valueプロパティの値をMinumum値まで減少させるコマンドを返します。
        /// </summary>
        public static RoutedCommand MinimizeValue
        {
            // Bound to the Home key in the constructor; OnMinimizeValue sets Value straight to
            // Minimum, without the snapping or the step fallback used by the increment and
            // decrement paths.
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _minimizeValueCommand; }
        }
        #endregion MinimizeValue
        #region MaximizeValue
        /// <summary>
        /// Valueプロパティの値をMaximize値まで増加させるコマンドを返します。
        /// </summary>
        public static RoutedCommand MaximizeValue
        {
            [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
            get { return _maximizeValueCommand; }
        }
        #endregion MaximizeValue
        #region FixValue
        /// <summary>
        /// Valueプロパティの値を確定させるコマンドを返します。
        /// </summary>
        public static RoutedCommand FixValue
        {
            get { return _fixValueCommand; }
        }
        #endregion FixValue
        #endregion RoutedCommand

        #region ・DependencyProperty: Minimum, Maximum, Value, LargeChange, SmallChange, NumberDecimalDigits, TextBoxMaxLength, Text
        #region Minimum
        /// <summary>
        /// 設定できる値の下限を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum",
                                        typeof(double),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(OnMinimumChanged)),
                                        new ValidateValueCallback(IsValidDoubleValue));
        /// <summary>
        /// 設定できる値の下限を取得または設定します。
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// The last committed value, which commits compare against Value. The constructor replaces
        /// the NaN initializer with the registered Value default of 0. External Value changes
        /// overwrite it in OnValueChanged, so an external change alone does not cause a ValueFixed
        /// event on the next commit.
        /// </summary>
        private double m_fixedValue = double.NaN;
        /// <summary>
        /// Minimumプロパティ値が変更されたときに呼び出される共通の処理です。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="e">変更イベントデータ</param>
        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Maximum is re-coerced before Value so that Value's clamp, when enabled, sees a
            // Maximum already lifted to at least the new Minimum. For example, raising Minimum
            // from 0 to 5 while Maximum is 1 first makes Maximum 5, and Value then clamps into
            // 5..5.
            CDtSpinBox spinBox = (CDtSpinBox)d;
            spinBox.CoerceValue(MaximumProperty);
            spinBox.CoerceValue(ValueProperty);
            spinBox.OnMinimumChanged((double)e.OldValue, (double)e.NewValue);
        }
        /// <summary>
        /// Minimumプロパティ値が変更されたときに呼び出されるメソッドです。
        /// </summary>
        /// <param name="oldMinimum">Minimumプロパティの古い値</param>
        /// <param name="newMinimum">Minimumプロパティの新しい値</param>
        protected virtual void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
        }
        #endregion Minimum

        #region Maximum
        /// <summary>
        /// 設定できる値の上限を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum",
                                        typeof(double),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(1.0,
                                                                      new PropertyChangedCallback(OnMaximumChanged),
                                                                      new CoerceValueCallback(CoerceMaximum)),
                                        new ValidateValueCallback(IsValidDoubleValue));
        /// <summary>
        /// 設定できる値の上限を取得または設定します。
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>
        /// Maximumプロパティ値が変更されたときに呼び出される共通の処理です。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="e">変更イベントデータ</param>
        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // 1) Maximumが変更された場合にValueの値が意図しない値に変更される事が無いよう、Minimum、Maximum値のみ変更の後にValueの判定を行う。(Bug:18)
            CDtSpinBox spinBox = (CDtSpinBox)d;
            // Only Value is re-coerced here; CoerceMaximum already keeps Maximum at or above
            // Minimum, so Minimum itself needs no update.
            spinBox.CoerceValue(ValueProperty);
            spinBox.OnMaximumChanged((double)e.OldValue, (double)e.NewValue);
        }
        /// <summary>
        /// Maximumプロパティ値が変更されたときに呼び出されるメソッドです。
        /// </summary>
        /// <param name="oldMaximum">Maximumプロパティの古い値</param>
        /// <param name="newMaximum">Maximumプロパティの新しい値</param>
        protected virtual void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
        }
        /// <summary>
        /// Minimumプロパティより小さい値が設定されないように制限します。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="value">制限される前の値</param>
        /// <returns>制限された値</returns>
        private static object CoerceMaximum(DependencyObject d, object value)
        {
            // Keeps Maximum at or above Minimum: with Minimum 3, a requested Maximum of 2 becomes
            // 3. The property system keeps the requested base value, so when Minimum later drops,
            // the re-coercion from OnMinimumChanged brings the requested Maximum back.
            double minimum = ((CDtSpinBox)d).Minimum;
            if (((double)value) < minimum)
            {
                return minimum;
            }
            return value;
        }
        #endregion Maximum

        #region IsValidDoubleValue
        /// <summary>
        /// 値がNaNまたは無限大でないかどうかを返します。
        /// </summary>
        /// <param name="value">検証される値</param>
        /// <returns>有効な値の場合、true。それ以外の場合はfalse。</returns>
        private static bool IsValidDoubleValue(object value)
        {
            // Serves as the validate callback for Minimum and Maximum and is reused by
            // IsValidChange and IsDisplayableValue. Because NaN and both infinities are rejected,
            // SetValue with such a value throws before any coercion runs.
            double doubleValue = (double)value;
            return !double.IsNaN(doubleValue) && !double.IsInfinity(doubleValue);
        }
        #endregion IsValidDoubleValue

        #region Value
        /// <summary>
        /// 現在の値を表します <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
                                        typeof(double),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(0.0,
                                                                      FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal,
                                                                      new PropertyChangedCallback(OnValueChanged),
                                                                      new CoerceValueCallback(OnCoerceValue)),
                                        new ValidateValueCallback(IsValidSpinBoxValue));
        /// <summary>
        /// 現在の値を取得または設定します。
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Valueプロパティの値を制限します。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="value">制限される前の値</param>
        /// <returns>制限された値</returns>
        private static object OnCoerceValue(DependencyObject d, object value)
        {
            // Clamping is opt-in. With IsRoundToAvailableValueEnabled false, any finite value or
            // NaN passes through, so Value can lie outside Minimum..Maximum. With it on and a
            // range of 0..10, 12 becomes 10 and -3 becomes 0.
            CDtSpinBox spinBox = d as CDtSpinBox;
            object result = value;
            // Minimum～Maximumの範囲に丸める設定の場合のみ制限する
            if (spinBox != null && spinBox.IsRoundToAvailableValueEnabled)
            {
                result = Math.Min(Math.Max((double)value, spinBox.Minimum), spinBox.Maximum);
            }
            return result;
        }
        /// <summary>
        /// Valueプロパティ値が変更されたときに呼び出される共通の処理です。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="e">変更イベントデータ</param>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CDtSpinBox)d).OnValueChanged((double)e.OldValue, (double)e.NewValue);
        }
        /// <summary>
        /// Valueプロパティ値が変更されたときに呼び出されるメソッドです。
        /// </summary>
        /// <param name="oldValue">Valueプロパティの古い値</param>
        /// <param name="newValue">Valueプロパティの新しい値</param>
        protected virtual void OnValueChanged(double oldValue, double newValue)
        {
            // ValueChanged is raised first; only after that are the committed value and the
            // displayed text brought up to date.
            RoutedPropertyChangedEventArgs<double> routedValueArgs = new RoutedPropertyChangedEventArgs<double>(oldValue, newValue);
            routedValueArgs.RoutedEvent = CDtSpinBox.ValueChangedEvent;
            RaiseEvent(routedValueArgs);

            // 内部からの値の変更の場合は、確定値を更新しない
            if (!m_isSettingPropertyFromInternal)
            {
                // Only changes from outside, such as bindings or the Value setter, count as
                // committed. Changes made through SetCurrentValueInternal leave m_fixedValue at
                // the old value, so a later OnValueFixed sees the difference and raises
                // ValueFixed.
                m_fixedValue = newValue;
            }

            // Formats the new Value into Text and the TextBox. When this runs inside an ongoing
            // TextUpdated call, the nested TextUpdated returns at once because m_updatingText is
            // set.
            UpdateTextPropertyAndTextBoxText();
        }
        /// <summary>
        /// Valueプロパティに割り当てられた値の有効性を検証します。
        /// </summary>
        /// <param name="value">検証されている値</param>
        /// <returns>値が無限大でない場合はtrue、それ以外の場合はfalse</returns>
        private static bool IsValidSpinBoxValue(object value)
        {
            // Unlike Minimum and Maximum, Value accepts NaN and rejects only infinities; a NaN
            // Value is shown as empty text because IsDisplayableValue rejects it.
            return !double.IsInfinity((double)value);
        }
        #endregion Value

        #region LargeChange
        /// <summary>
        /// ページアップまたはページダウンボタンの押下に表すアプリケーションプログラムに影響を与えるために使用する値を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty LargeChangeProperty =
            DependencyProperty.Register("LargeChange",
                                        typeof(double),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(1.0,
                                                                      null,
                                                                      new CoerceValueCallback(OnCoerceLargeChange)),
                                        new ValidateValueCallback(IsValidChange));
        /// <summary>
        /// ページアップまたはページダウンボタンの押下に表すアプリケーションプログラムに影響を与えるために使用する値を取得または設定します。
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        public double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }
        /// <summary>
        /// LargeChangeプロパティの値を制限します。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="value">制限される前の値</param>
        /// <returns>制限された値</returns>
        private static object OnCoerceLargeChange(DependencyObject d, object value)
        {
            /*--------------------------------------------------------
             *  LargeChangeはSmallChangeと同じ値に制限する。
             *------------------------------------------------------*/
            CDtSpinBox spinBox = (CDtSpinBox)d;
            // Whenever this coercion runs, LargeChange is forced to the current SmallChange: any
            // other requested value is replaced. PageUp and PageDown therefore step by the same
            // amount as the arrow keys; for example, LargeChange 5 with SmallChange 0.1 yields
            // 0.1.
            double chg = (double)value;
            double smallChg = spinBox.SmallChange;

            // SmallChangeと異なる値ならSmallChangeの値にする
            if (chg != smallChg)
            {
                return smallChg;
            }

            return value; // 制限しない
        }
        #endregion LargeChange

        #region SmallChange
        /// <summary>
        /// 矢印キーの押下に表示アプリケーションプログラムに影響を与えるために使用する値を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty =
            DependencyProperty.Register("SmallChange",
                                        typeof(double),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(0.1,
                                                                      new PropertyChangedCallback(OnSmallChangeChanged),
                                                                      new CoerceValueCallback(OnCoerceSmallChange)),
                                        new ValidateValueCallback(IsValidChange));
        /// <summary>
        /// 矢印キーの押下に表示アプリケーションプログラムに影響を与えるために使用する値を取得または設定します。
        /// </summary>
        [Bindable(true)]
        [Category("Behavior")]
        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }
        /// <summary>
        /// SmallChangeプロパティ値が変更されたときに呼び出される共通の処理です。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="e">変更イベントデータ</param>
        private static void OnSmallChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // LargeChangeがSmallChangeの制限値として使用している場合があるので、
            // SmallChangeが変更される場合はLargeChangeの値も再設定する
            ((CDtSpinBox)d).CoerceValue(LargeChangeProperty);
        }
        /// <summary>
        /// SmallChangeプロパティの値を制限します。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="value">制限される前の値</param>
        /// <returns>制限された値</returns>
        private static object OnCoerceSmallChange(DependencyObject d, object value)
        {
            // In integer mode (NumberDecimalDigits 0) a step below 1 is raised to 1, so 0.1 and 0
            // both become 1 while 1.5 stays 1.5. With any decimal digits the value passes through
            // unchanged. Because LargeChange follows SmallChange, this also changes the large step
            // once OnSmallChangeChanged runs.
            CDtSpinBox spinBox = (CDtSpinBox)d;
            double chg = (double)value;
            if (spinBox.NumberDecimalDigits == 0 && chg < 1)
            {
                return 1d;
            }
            return value;
        }
        #endregion SmallChange

        #region IsValidChange
        /// <summary>
        /// 値変更の挙動としての有効性を返します。
        /// </summary>
        /// <param name="value">検証される値</param>
        /// <returns>値変更の挙動として有効な場合、true。それ以外の場合はfalse。</returns>
        private static bool IsValidChange(object value)
        {
            // Steps must be finite and non-negative. A step of 0 is allowed and makes
            // ChangeToNextValue return without doing anything, while a negative step fails
            // validation and SetValue throws.
            double doubleValue = (double)value;
            return IsValidDoubleValue(value)
                && doubleValue >= 0;
        }
        #endregion IsValidChange

        #region NumberDecimalDigits
        /// <summary>
        /// 小数点数桁数を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty NumberDecimalDigitsProperty =
            DependencyProperty.Register("NumberDecimalDigits",
                                        typeof(int),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(0,
                                                                      OnNumberDecimalDigitsPropertyChanged,
                                                                      OnCoerceNumberDecimalDigitsValue),
                                        OnValidateNumberDecimalDigitsValue);
        /// <summary>
        /// 小数点数桁数を取得または設定します。
        /// </summary>
        [Bindable(true)]
        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }
        /// <summary>
        /// NumberDecimalDigitsプロパティ値が変更されたときに呼び出される共通の処理です。
        /// </summary>
        /// <param name="obj">このメソッドが呼び出された論理ツリー</param>
        /// <param name="args">変更イベントデータ</param>
        public static void OnNumberDecimalDigitsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Reformatting and re-coercion run only when the digit count actually changes.
            // m_textFormat is assigned only here, so it stays null until NumberDecimalDigits first
            // changes from its default, and double.ToString then uses the general format.
            CDtSpinBox numeric = obj as CDtSpinBox;
            int newValue = (int)args.NewValue;
            int oldValue = (int)args.OldValue;
            if (numeric != null && newValue != oldValue)
            {
                // The format string from the shared utility is later used by
                // convertToFormattedText. SmallChange is re-coerced next so that switching to 0
                // digits lifts it to at least 1, and Value is re-coerced after that.
                numeric.m_textFormat = CDtCommonUIControlsInternalUtility.CreateTextFormat(newValue);
                numeric.CoerceValue(CDtSpinBox.SmallChangeProperty);
                numeric.CoerceValue(CDtSpinBox.ValueProperty);
            }
        }
        /// <summary>
        /// 小数点数桁数プロパティの値を制限します。
        /// </summary>
        /// <param name="d">このメソッドが呼び出された論理ツリー</param>
        /// <param name="value">制限される前の値</param>
        /// <returns>制限された値</returns>
        private static object OnCoerceNumberDecimalDigitsValue(DependencyObject d, object value)
        {
            // ０以上15以下で囲む
            return Math.Min(Math.Max((int)value, 0), 15);
        }
        /// <summary>
        /// NumberDecimalDigitsプロパティに割り当てられた値の有効性を検証します。
        /// </summary>
        /// <param name="value">検証されている値</param>
        /// <returns>値が有効である場合はtrue、それ以外の場合はfalse</returns>
        private static bool OnValidateNumberDecimalDigitsValue(object value)
        {
            // Values outside 0..15, such as 16 or -1, fail here and SetValue throws, since
            // validation runs before the coercion callback.
            int decimalDigits = (int)value;
            if (decimalDigits < 0 || 15 < decimalDigits )
            {
                return false;
            }

            return true;
        }
        #endregion NumberDecimalDigits

        #region TextBoxMaxLength
        /// <summary>
        /// テキストボックスに入力できる最大文字数を表す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        /// <remarks>
        /// TextBoxMaxLength プロパティが、テキストボックスに入力できる最大文字数を表す。
        /// </remarks>
        public static readonly DependencyProperty TextBoxMaxLengthProperty =
            TextBox.MaxLengthProperty.AddOwner(typeof(CDtSpinBox),
                new FrameworkPropertyMetadata(5));
        /// <summary>
        /// テキストボックスに入力できる最大文字数を取得または設定します。
        /// </summary>
        [Bindable(true)]
        public int TextBoxMaxLength
        {
            // Shares the property identity of TextBox.MaxLength but defaults to 5 for this
            // control. The length is passed to the input check in IsValidText, so it limits what
            // OnTextBoxPreviewTextInput lets through.
            get { return (int)GetValue(TextBoxMaxLengthProperty); }
            set { SetValue(TextBoxMaxLengthProperty, value); }
        }
        #endregion TextBoxMaxLength

        #region Text
        /// <summary>
        /// テキストボックス部のデータを表します <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            TextBox.TextProperty.AddOwner(typeof(CDtSpinBox),
                                          new FrameworkPropertyMetadata(string.Empty,
                                                                        new PropertyChangedCallback(onTextChanged)));
        /// <summary>
        /// テキストボックス部のデータを取得または設定します。
        /// </summary>
        [Bindable(true)]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Textプロパティに変更が発生した場合に呼ばれます。
        /// </summary>
        /// <param name="obj">変更が発生した対象</param>
        /// <param name="args">変更に関して渡される値</param>
        private static void onTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Internal sets, marked by SetCurrentValueInternal's flag, only mirror the text into
            // the TextBox, and only while a text update is running. External sets, such as a
            // binding writing Text, are parsed and committed to Value through TextUpdated.
            CDtSpinBox spinBox = obj as CDtSpinBox;
            string text = (string)args.NewValue;

            // プロパティ値をInternalから設定しているか
            if (spinBox.m_isSettingPropertyFromInternal)
            {
                // TextBoxのTextプロパティを更新中か
                if (spinBox.m_updatingText)
                {
                    // While m_updatingText is set, the text is written to the TextBox at once
                    // rather than through the dispatcher.
                    spinBox.updateTextBox(text);
                }
                // --else-- TextBoxのTextプロパティを更新中ではない場合はSpinBoxのTextプロパティの更新であるため何もしない
            }
            else
            {
                // TextBoxの更新はSpinBoxのTextプロパティの値でも必要
                spinBox.TextUpdated(text, false, true);
            }
        }
        #endregion Text
        #region IsSnapToMultipleValueEnabled
        /// <summary>
        /// スナップまたは倍数の値に設定することを示す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty IsSnapToMultipleValueEnabledProperty =
            DependencyProperty.Register("IsSnapToMultipleValueEnabled",
                                        typeof(bool),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(false /* default value*/));
        /// <summary>
        /// スナップまたは倍数の値に設定します。
        /// </summary>
        [Category("Behavior")]
        [Bindable(true)]
        public bool IsSnapToMultipleValueEnabled
        {
            // Read only by SnapToMultipleValue while stepping, so enabling it does not move the
            // current Value; it affects only the next increment or decrement.
            get { return (bool)GetValue(IsSnapToMultipleValueEnabledProperty); }
            set { SetValue(IsSnapToMultipleValueEnabledProperty, value); }
        }
        #endregion IsSnapToMultipleValueEnabled
        #region IsDisplayOverflowedValueEnabled
        /// <summary>
        /// 表示可能であると期待される有効な値のうち、範囲外の値を表示する事を有効にすることを示す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty IsDisplayOverflowedValueEnabledProperty =
            DependencyProperty.Register("IsDisplayOverflowedValueEnabled",
                                        typeof(bool),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(true /* default value*/));
        /// <summary>
        /// 表示可能であると期待される有効な値のうち、範囲外の値を表示する事を有効にします。
        /// </summary>
        [Category("Behavior")]
        [Bindable(true)]
        public bool IsDisplayOverflowedValueEnabled
        {
            // Read by IsDisplayableValue: when false, a Value outside Minimum..Maximum is shown as
            // empty text, and stepping starts from 0 instead of that value.
            get { return (bool)GetValue(IsDisplayOverflowedValueEnabledProperty); }
            set { SetValue(IsDisplayOverflowedValueEnabledProperty, value); }
        }
        #endregion IsDisplayOverflowedValueEnabled
        #region IsRoundToAvailableValueEnabled
        /// <summary>
        /// Valueプロパティの値をMinimum～Maximumの範囲に丸めることを示す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty IsRoundToAvailableValueEnabledProperty =
            DependencyProperty.Register("IsRoundToAvailableValueEnabled",
                                        typeof(bool),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(false /* default value*/));
        /// <summary>
        /// Valueプロパティの値をMinimum～Maximumの範囲に丸めるかどうかを取得または設定します。
        /// </summary>
        [Category("Behavior")]
        [Bindable(true)]
        public bool IsRoundToAvailableValueEnabled
        {
            // Read only inside OnCoerceValue and has no change callback. Switching it on clamps
            // Value only the next time Value is coerced, for example on a Value set or a Minimum,
            // Maximum or NumberDecimalDigits change.
            get { return (bool)GetValue(IsRoundToAvailableValueEnabledProperty); }
            set { SetValue(IsRoundToAvailableValueEnabledProperty, value); }
        }
        #endregion IsRoundToAvailableValueEnabled
        #region IsSuppressingFixValueOnLostFocus
        /// <summary>
        /// スピンボックス自体がフォーカスを失ったときにValueプロパティの値を確定することを抑制することを示す <see cref="System.Windows.DependencyProperty"/> です。
        /// </summary>
        public static readonly DependencyProperty IsSuppressingFixValueOnLostFocusProperty =
            DependencyProperty.Register("IsSuppressingFixValueOnLostFocus",
                                        typeof(bool),
                                        typeof(CDtSpinBox),
                                        new FrameworkPropertyMetadata(false /* default value*/));
        /// <summary>
        /// スピンボックス自体がフォーカスを失ったときにValueプロパティの値を確定することを抑制します。
        /// </summary>
        [Category("Behavior")]
        [Bindable(true)]
        public bool IsSuppressingFixValueOnLostFocus
        {
            // OnSpinBoxPreviewLostKeyboardFocus checks this before calling OnFixValue. When it is
            // true, leaving the control keeps typed but uncommitted text as it is, while Enter and
            // the FixValue command still commit it.
            get { return (bool)GetValue(IsSuppressingFixValueOnLostFocusProperty); }
            set { SetValue(IsSuppressingFixValueOnLostFocusProperty, value); }
        }
        #endregion IsSuppressingFixValueOnLostFocus
        #endregion ・DependencyProperty: Minimum, Maximum, Value, LargeChange, SmallChange, TextBoxMaxLength, Text
        
        /// <summary>
        /// <see cref="CDtSpinBox"/> クラスの静的コンストラクタです。
        /// </summary>
        static CDtSpinBox()
        {
            // Runs once before the first instance is created; the command fields must be filled
            // here because the instance constructor binds them.
            Type spinBoxType = typeof(CDtSpinBox);

            // Override metadata
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CDtSpinBox), new FrameworkPropertyMetadata(spinBoxType));
            // Input method editors and dropping are turned off for the control.
            InputMethod.IsInputMethodEnabledProperty.OverrideMetadata(spinBoxType, new FrameworkPropertyMetadata(false));
            AllowDropProperty.OverrideMetadata(spinBoxType, new FrameworkPropertyMetadata(false));
            // The spin box itself is not a tab stop and tab navigation enters it only once, so
            // keyboard focus is meant to land on the inner TextBox; OnGotFocus also forwards focus
            // there.
            KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(CDtSpinBox), new FrameworkPropertyMetadata(false));
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(CDtSpinBox), new FrameworkPropertyMetadata(KeyboardNavigationMode.Once));
            /*--------------------------------------------------
             * 無効状態でもContextMenuを表示する。
             *------------------------------------------------*/
            ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(spinBoxType, new FrameworkPropertyMetadata(true));

            // The commands must exist before any instance constructor runs.
            initializeCommands();

            // Register Class Event Handlers
            EventManager.RegisterClassHandler(typeof(CDtSpinBox), UIElement.PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnSpinBoxPreviewLostKeyboardFocus));
            // Class handlers see these events from every element inside any spin box: TextChanged
            // bubbles up from the template TextBox and Click from the RepeatButtons. That is why
            // the handlers look at OriginalSource or e.Source to find the part involved.
            EventManager.RegisterClassHandler(typeof(CDtSpinBox), TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextBoxTextChanged));
            EventManager.RegisterClassHandler(typeof(CDtSpinBox), UIElement.PreviewTextInputEvent, new TextCompositionEventHandler(OnTextBoxPreviewTextInput));
            EventManager.RegisterClassHandler(typeof(CDtSpinBox), ButtonBase.ClickEvent, new RoutedEventHandler(OnRepeatButtonClick));
            // Button release is where button stepping gets committed, because a held RepeatButton
            // keeps raising Click and each Click only steps the value.
            EventManager.RegisterClassHandler(typeof(CDtSpinBox), UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(OnRepeatButtonPreviewMouseButtonUp));
        }

        /// <summary>
        /// <see cref="CDtSpinBox"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtSpinBox()
        {
            // Starts the committed value at the registered Value default of 0, so the first commit
            // compares against it rather than against NaN.
            m_fixedValue = (double)ValueProperty.DefaultMetadata.DefaultValue;
            // Pasted data goes through the shared utility's pasting handler; the finalizer removes
            // it again.
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(CDtCommonUIControlsInternalUtility.OnSpinBoxPasting));

            // コマンドの登録
            this.CommandBindings.Add(new CommandBinding(_increaseLargeCommand, new ExecutedRoutedEventHandler(OnIncreaseLargeCommand)));
            // Each command acts on this instance only through these bindings; the static handlers
            // cast sender back to the spin box that owns the binding.
            this.CommandBindings.Add(new CommandBinding(_decreaseLargeCommand, new ExecutedRoutedEventHandler(OnDecreaseLargeCommand)));
            this.CommandBindings.Add(new CommandBinding(_increaseSmallCommand, new ExecutedRoutedEventHandler(OnIncreaseSmallCommand)));
            this.CommandBindings.Add(new CommandBinding(_decreaseSmallCommand, new ExecutedRoutedEventHandler(OnDecreaseSmallCommand)));
            this.CommandBindings.Add(new CommandBinding(_minimizeValueCommand, new ExecutedRoutedEventHandler(OnMinimizeValueCommand)));
            this.CommandBindings.Add(new CommandBinding(_maximizeValueCommand, new ExecutedRoutedEventHandler(OnMaximizeValueCommand)));
            this.CommandBindings.Add(new CommandBinding(_fixValueCommand, new ExecutedRoutedEventHandler(OnFixValueCommand)));

            // キーの割り当て
            this.InputBindings.Add(new KeyBinding(_increaseLargeCommand, Key.PageUp, ModifierKeys.None));
            // OnPreviewKeyDown also searches these key bindings and runs the matching command
            // during the preview phase, so the TextBox does not also handle Up, Down, PageUp,
            // PageDown, Home or End. Only presses without modifier keys match.
            this.InputBindings.Add(new KeyBinding(_decreaseLargeCommand, Key.PageDown, ModifierKeys.None));
            this.InputBindings.Add(new KeyBinding(_increaseSmallCommand, Key.Up, ModifierKeys.None));
            this.InputBindings.Add(new KeyBinding(_decreaseSmallCommand, Key.Down, ModifierKeys.None));
            this.InputBindings.Add(new KeyBinding(_minimizeValueCommand, Key.Home, ModifierKeys.None));
            this.InputBindings.Add(new KeyBinding(_maximizeValueCommand, Key.End, ModifierKeys.None));
        }

        /// <summary>
        /// ペースト処理のハンドラを解除します。
        /// </summary>
        ~CDtSpinBox()
        {
            DataObject.RemovePastingHandler(this, new DataObjectPastingEventHandler(CDtCommonUIControlsInternalUtility.OnSpinBoxPasting));
        }

        /// <summary>
        /// テンプレートが適用されたときに各パーツを取得します。
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                base.OnApplyTemplate();

                // A part that is missing, or of a different type, becomes null here.
                this.TextBox = GetTemplateChild(TEXT_BOX_NAME) as TextBox;
                this.UpButton = GetTemplateChild(UP_BUTTON_NAME) as RepeatButton;
                this.DownButton = GetTemplateChild(DOWN_BUTTON_NAME) as RepeatButton;

                // Once the TextBox exists, the formatted Value is written into it and into Text;
                // if the control is not loaded yet, this is put off until the Loaded event.
                UpdateTextPropertyAndTextBoxText();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// このインスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>このインスタンスの文字列表現</returns>
        public override string ToString()
        {
            // Builds diagnostic text with the current culture, including the base control's string
            // and the TextBox part's own ToString.
            return string.Format(CultureInfo.CurrentCulture,
                                 "base: [{0}], Value: {1}, Text: {2}, TextBox: {3}, IsSuppressingFixValueOnLostFocus: {4}",
                                 base.ToString(), Value, Text, TextBox, IsSuppressingFixValueOnLostFocus);
        }

        /// <summary>
        /// マウスの左ボタンが押されたときに、ボタン上であればテキストボックスにフォーカスを設定します。
        /// </summary>
        /// <param name="e">イベントデータ</param>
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

            // When the press lands over either button, keyboard focus is moved into the TextBox if
            // it is not already there. The event is then marked handled only if spinBox.Focus()
            // succeeds; otherwise its Handled state is left as it was.
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if ((this.UpButton != null && this.UpButton.IsMouseOver) ||
                (this.DownButton != null && this.DownButton.IsMouseOver))
            {
                if (spinBox.TextBox != null && !spinBox.TextBox.IsKeyboardFocusWithin)
                {
                    Keyboard.Focus(spinBox.TextBox);
                }
                e.Handled = spinBox.Focus() || e.Handled;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// フォーカスを取得したときに、テキストボックスにフォーカスを移します。
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Forwards focus to the inner TextBox; OnGotKeyboardFocus then selects the TextBox's
            // text.
            if (this.TextBox != null)
            {
                this.TextBox.Focus();
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// テキストボックスがキーボードフォーカスを取得したときに、テキストを全選択します。
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Keyboard focus arriving anywhere inside the control reaches this override, but text
            // is selected only when the TextBox itself received focus; focus is not set again
            // here.
            if (e.NewFocus != null && e.NewFocus.Equals(this.TextBox))
            {
                TextAreaSelectAll(false);
            }
            base.OnGotKeyboardFocus(e);
        }

        /// <summary>
        /// マウスホイールの操作により値を増減し、確定します。
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Only wheel turns over the TextBox step the value: a positive Delta steps up by
            // SmallChange, and a zero or negative Delta steps down.
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }

            // Keyboard focus moves into the TextBox first if it is elsewhere, so the following
            // step and select-all act on the focused text area.
            if (spinBox.TextBox != null && spinBox.TextBox.IsMouseOver)
            {
                if (!spinBox.TextBox.IsKeyboardFocusWithin)
                {
                    Keyboard.Focus(spinBox.TextBox);
                }

                if (e.Delta > 0)
                {
                    spinBox.OnIncreaseSmall();
                }
                else
                {
                    spinBox.OnDecreaseSmall();
                }
                // Unlike keys and buttons, the wheel commits right after each step, so every wheel
                // event that changes Value can raise ValueFixed.
                e.Handled = spinBox.TextAreaSelectAll(true) || e.Handled;
                spinBox.OnValueFixed(spinBox.m_fixedValue, spinBox.Value);
            }
            base.OnPreviewMouseWheel(e);
        }

        /// <summary>
        /// キーが押されたときに、割り当てられたコマンドの実行や値の確定を行います。
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }

            // Searches this control's own key bindings by key and exact modifiers. A match runs
            // its command during the preview phase and marks the key handled so the TextBox does
            // not also act on it; Home, for example, would otherwise move the caret.
            KeyBinding keyBinding = spinBox.InputBindings.OfType<KeyBinding>()
                .FirstOrDefault(kb => kb.Key == e.Key && kb.Modifiers == e.KeyboardDevice.Modifiers);
            if (keyBinding != null)
            {
                if (keyBinding.Command.CanExecute(keyBinding.CommandParameter))
                {
                    keyBinding.Command.Execute(keyBinding.CommandParameter);
                    e.Handled = true;
                }
                // Matched keys return here, so the Enter and Space handling below never applies to
                // them.
                base.OnPreviewKeyDown(e);
                return;
            }

            if (e.Key == Key.Enter)
            {
                // OnFixValue returns true when parsing or the range check failed. Enter is
                // swallowed only if a TextParseError handler also marked its event handled, and
                // the flag is then cleared so the next error starts fresh; with no handler the key
                // keeps routing.
                if (spinBox.OnFixValue() && spinBox.m_isHandledOnTextParseError)
                {
                    e.Handled = true;
                    spinBox.m_isHandledOnTextParseError = false;
                }
            }
            else if (e.Key == Key.Space)
            {
                // Space key presses are marked handled here and go no further.
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 値を変更するキーが離されたときに、値を確定します。
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Releasing any of the six stepping keys commits. Auto-repeat while the key is held
            // only changes Value through SetCurrentValueInternal, so one ValueFixed carrying the
            // value from before the press and the final value is raised on release.
            if (e.Key == Key.Up || e.Key == Key.Down ||
                e.Key == Key.PageUp || e.Key == Key.PageDown ||
                e.Key == Key.Home || e.Key == Key.End)
            {
                OnValueFixed(m_fixedValue, Value);
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Valueプロパティの値をLargeChange分増加させます。
        /// </summary>
        protected virtual void OnIncreaseLarge()
        {
            // Coercion keeps LargeChange equal to SmallChange, so this steps by the same amount as
            // OnIncreaseSmall.
            ChangeToNextValue(this.LargeChange);
            // Focus goes to the TextBox and its text is selected again, so typing right after a
            // step replaces the shown value.
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// Valueプロパティの値をLargeChange分減少させます。
        /// </summary>
        protected virtual void OnDecreaseLarge()
        {
            ChangeToNextValue(-this.LargeChange);
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// Valueプロパティの値をSmallChange分増加させます。
        /// </summary>
        protected virtual void OnIncreaseSmall()
        {
            ChangeToNextValue(this.SmallChange);
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// Valueプロパティの値をSmallChange分減少させます。
        /// </summary>
        protected virtual void OnDecreaseSmall()
        {
            ChangeToNextValue(-this.SmallChange);
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// Valueプロパティの値を最大値に設定します。
        /// </summary>
        protected virtual void OnMaximizeValue()
        {
            // Set through SetCurrentValueInternal, so the change stays uncommitted until OnKeyUp
            // or another commit raises ValueFixed. A binding on Value keeps working because
            // SetCurrentValue does not replace it.
            SetCurrentValueInternal(ValueProperty, this.Maximum);
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// Valueプロパティの値を最小値に設定します。
        /// </summary>
        protected virtual void OnMinimizeValue()
        {
            SetCurrentValueInternal(ValueProperty, this.Minimum);
            TextAreaSelectAll(true);
        }
        /// <summary>
        /// テキストボックスの内容からValueプロパティの値を確定させます。
        /// </summary>
        /// <returns>テキストの変換でエラーが発生した場合は true</returns>
        protected virtual bool OnFixValue()
        {
            // Commits whatever the TextBox currently shows. Passing true for i_textBoxUpdated
            // turns on the range check, and the returned flag is true on a parse or range error,
            // not on success.
            bool result = TextUpdated(this.TextBox.Text, true, true);
            // ValueFixed fires here only if Value now differs from m_fixedValue; this also picks
            // up steps taken earlier that were never committed.
            OnValueFixed(m_fixedValue, Value);
            return result;
        }
        /// <summary>
        /// 値が変わっていれば確定値を更新し、ValueFixedイベントを発行します。
        /// </summary>
        /// <param name="oldValue">前回確定した値</param>
        /// <param name="newValue">新しい値</param>
        protected virtual void OnValueFixed(double oldValue, double newValue)
        {
            // EqualsValue treats two NaN values as equal, so an already committed NaN does not
            // raise the event again. m_fixedValue is updated before raising, so a handler that
            // commits again sees no difference.
            if (!EqualsValue(oldValue, newValue))
            {
                m_fixedValue = newValue;
                RoutedPropertyChangedEventArgs<double> routedValueArgs = new RoutedPropertyChangedEventArgs<double>(oldValue, newValue);
                routedValueArgs.RoutedEvent = ValueFixedEvent;
                RaiseEvent(routedValueArgs);
            }
        }
        /// <summary>
        /// TextParseErrorイベントを発行します。
        /// </summary>
        /// <param name="i_exception">発生した例外</param>
        /// <param name="i_text">変換しようとしたテキスト</param>
        protected virtual void OnTextParseError(Exception i_exception, string i_text)
        {
            // Errors during setup before Loaded are neither raised nor recorded in
            // m_isHandledOnTextParseError.
            if (!this.IsLoaded)
            {
                return;
            }
            CDtTextParseErrorEventArgs args = new CDtTextParseErrorEventArgs(i_exception, i_text);
            args.RoutedEvent = TextParseErrorEvent;
            RaiseEvent(args);
            // The Enter and focus-loss handlers read and clear this flag, and then mark their own
            // key or focus event handled.
            if (args.Handled)
            {
                m_isHandledOnTextParseError = true;
            }
        }
        /// <summary>
        /// スピンボックスの外にフォーカスが移るときに、値を確定します。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        protected static void OnSpinBoxPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // For parts inside the template, e.Source is reported as the spin box itself, so this
            // cast also succeeds when focus leaves the inner TextBox.
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }

            if (spinBox.TextBox != null)
            {
                // スピンボックス内でのフォーカス移動は対象外
                if (spinBox.Equals(e.NewFocus) || spinBox.TextBox.Equals(e.NewFocus))
                {
                    // Focus moving between the spin box and its own TextBox stays inside the
                    // control and commits nothing.
                    return;
                }
                // The order of the checks matters: with IsSuppressingFixValueOnLostFocus set,
                // OnFixValue is not called at all. On an error that a TextParseError handler
                // handled, marking this preview event handled cancels the focus change and keeps
                // focus in the control.
                if (!spinBox.IsSuppressingFixValueOnLostFocus &&
                    spinBox.OnFixValue() &&
                    spinBox.m_isHandledOnTextParseError)
                {
                    e.Handled = true;
                    spinBox.m_isHandledOnTextParseError = false;
                }
            }
        }
        /// <summary>
        /// テキストボックスへの入力が有効な値となるかを判定し、無効な入力を抑制します。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        protected static void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }

            // Only text typed into the template TextBox while it has keyboard focus is filtered.
            // The utility builds the text as it would look after this input, and if IsValidText
            // rejects it, the input is dropped and the TextBox keeps its current text.
            if (spinBox.TextBox != null &&
                spinBox.TextBox.Equals(e.OriginalSource) &&
                spinBox.TextBox.IsKeyboardFocusWithin)
            {
                string previewText = CDtCommonUIControlsInternalUtility.CreatePreviewTextOnPreviewTextInput(e);
                if (!spinBox.IsValidText(previewText))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// テキストボックスのテキストが変更されたときに呼ばれます。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        protected static void OnTextBoxTextChanged(object sender, RoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            CDtSpinBox spinBox = e.Source as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }

            if (spinBox.TextBox != null)
            {
                // Every TextBox edit passes through TextUpdated without committing. With
                // i_fixValue false and the text taken from the TextBox itself, nothing is
                // reformatted and Text is set to its own current value. Typed text therefore stays
                // uncommitted in the TextBox until Enter, focus loss or a step.
                spinBox.TextUpdated(spinBox.TextBox.Text, true, false);
                // m_updatingText is set at this point only when the change came from
                // updateTextBoxCallback or from a running TextUpdated call; that programmatic
                // TextBox text is copied into Text, while plain typing is not.
                if (spinBox.m_updatingText)
                {
                    spinBox.SetCurrentValueInternal(TextProperty, spinBox.TextBox.Text);
                }
            }
        }
        /// <summary>
        /// 上下ボタンがクリックされたときに、値を増減します。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        protected static void OnRepeatButtonClick(object sender, RoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Click from a RepeatButton inside the template bubbles up to this class handler:
            // sender is the spin box and OriginalSource is the button, which is matched by its
            // Name.
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }
            RepeatButton button = e.OriginalSource as RepeatButton;
            if (button == null)
            {
                return;
            }

            // A RepeatButton with any other name does not step, but the text is still selected and
            // focus requested below.
            if (UP_BUTTON_NAME.Equals(button.Name))
            {
                spinBox.OnIncreaseSmall();
            }
            else if (DOWN_BUTTON_NAME.Equals(button.Name))
            {
                spinBox.OnDecreaseSmall();
            }
            // RepeatButton raises Click repeatedly while held and each click only steps; the
            // commit happens in OnRepeatButtonPreviewMouseButtonUp. The event is marked handled
            // when focusing the TextBox succeeds.
            e.Handled = spinBox.TextAreaSelectAll(true) || e.Handled;
        }
        /// <summary>
        /// 上下ボタンからマウスの左ボタンが離されたときに、値を確定します。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        protected static void OnRepeatButtonPreviewMouseButtonUp(object sender, RoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox == null)
            {
                return;
            }
            // Only releases whose original source is a RepeatButton commit.
            if (!(e.OriginalSource is RepeatButton))
            {
                return;
            }
            // Compares with the last committed value, so a press and release that left Value
            // unchanged raises nothing.
            spinBox.OnValueFixed(spinBox.m_fixedValue, spinBox.Value);
        }
        /// <summary>
        /// テキストボックスのテキストを全選択します。
        /// </summary>
        /// <param name="i_doSetFocus">テキストボックスにフォーカスを設定するか</param>
        /// <returns>フォーカスを設定した場合はその結果</returns>
        protected bool TextAreaSelectAll(bool i_doSetFocus)
        {
            bool result = false;
            if (this.TextBox != null)
            {
                if (i_doSetFocus)
                {
                    result = this.TextBox.Focus();
                }
                // The selection is cleared now and select-all is queued on the dispatcher, so it
                // runs after the handlers of the current event have finished. The return value is
                // the Focus result when focus was requested, and false otherwise.
                this.TextBox.Select(0, 0);
                this.Dispatcher.BeginInvoke(new Action(this.TextBox.SelectAll));
            }
            return result;
        }

        /// <summary>
        /// ルーティングコマンドを初期化します。
        /// </summary>
        private static void initializeCommands()
        {
            // Each command has only a name and this owner type, with no input gestures of its own;
            // keys are attached per instance in the constructor.
            _increaseLargeCommand = new RoutedCommand("IncreaseLarge", typeof(CDtSpinBox));
            _decreaseLargeCommand = new RoutedCommand("DecreaseLarge", typeof(CDtSpinBox));
            _increaseSmallCommand = new RoutedCommand("IncreaseSmall", typeof(CDtSpinBox));
            _decreaseSmallCommand = new RoutedCommand("DecreaseSmall", typeof(CDtSpinBox));
            _minimizeValueCommand = new RoutedCommand("MinimizeValue", typeof(CDtSpinBox));
            _maximizeValueCommand = new RoutedCommand("MaximizeValue", typeof(CDtSpinBox));
            _fixValueCommand = new RoutedCommand("FixValue", typeof(CDtSpinBox));
        }
        
        /// <summary>
        /// スピンボックス内のデフォルトコマンドを実行不可にする。
        /// </summary>
        /// <param name="sender">スピンボックスのボタンまたはテキストボックス</param>
        /// <param name="e">コマンドの実行不可を確認するデータ</param>
        private static void SuppressCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }
        /// <summary>
        /// Valueプロパティの値を所定の値分増加させます。
        /// </summary>
        /// <param name="sender">IncreaseSmallコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">IncreaseSmallコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnIncreaseSmallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // sender is the element whose CommandBinding matched, which is the spin box itself; if
            // the cast fails, nothing happens.
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnIncreaseSmall();
            }
        }
        /// <summary>
        /// Valueプロパティの値を所定の値分減少させます。
        /// </summary>
        /// <param name="sender">DecreaseSmallコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">DecreaseSmallコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnDecreaseSmallCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnDecreaseSmall();
            }
        }
        /// <summary>
        /// Valueプロパティの値を最大値に設定します。
        /// </summary>
        /// <param name="sender">MaximizeValueコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">MaximizeValueコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnMaximizeValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnMaximizeValue();
            }
        }
        /// <summary>
        /// Valueプロパティの値を最小値に設定します。
        /// </summary>
        /// <param name="sender">MinimizeValueコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">MinimizeValueコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnMinimizeValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnMinimizeValue();
            }
        }
        /// <summary>
        /// Valueプロパティの値をLargeChange分増加させます。
        /// </summary>
        /// <param name="sender">IncreaseLargeコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">IncreaseLargeコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnIncreaseLargeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnIncreaseLarge();
            }
        }
        /// <summary>
        /// Valueプロパティの値をLargeChange分減少させます。
        /// </summary>
        /// <param name="sender">DecreaseLargeコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">DecreaseLargeコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnDecreaseLargeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if (spinBox != null)
            {
                spinBox.OnDecreaseLarge();
            }
        }
        /// <summary>
        /// Valueプロパティの値を確定させます。（イベント発行あり）
        /// </summary>
        /// <param name="sender">FixValueコマンドが発行された場合の動作を指定したデータ</param>
        /// <param name="e">FixValueコマンドが発行された場合の動作をイベントに関連付けられた情報</param>
        private static void OnFixValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CDtSpinBox spinBox = sender as CDtSpinBox;
            if ((spinBox != null) && spinBox.OnFixValue())
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// i_directionにより、Valueを減らしたりまた増やしたりする。
        /// </summary>
        /// <param name="i_direction">値の増減量</param>
        private void ChangeToNextValue(double i_direction)
        {
            // i_direction が 0 の場合は、処理の必要が無い
            if (i_direction == 0)
            {
                // A zero step, for example with SmallChange 0, changes nothing; returning here
                // also keeps SnapToMultipleValue from dividing by that zero SmallChange on the
                // small-step path.
                return;
            }

            // oldValue is the current Value, while the step starts from getChangeStartValue. That
            // start value is the typed but uncommitted TextBox text whenever the TextBox differs
            // from Text.
            double oldValue = this.Value;
            double currentValue = this.getChangeStartValue();
            // The step result is snapped and then clamped to Minimum..Maximum. With Minimum 0,
            // Maximum 10 and SmallChange 0.5, stepping up from 3.2 gives 3.7 without snapping and
            // 3.5 with snapping (7.4 steps rounds to 7). Stepping up from 9.8 gives 10.
            double newValue = Math.Max(this.Minimum, Math.Min(this.Maximum, SnapToMultipleValue(currentValue + i_direction)));
            bool isIncrement = i_direction > 0;

            // If the step left the value where it was, even though it is not yet at the bound in
            // that direction, the value moves to the next multiple of SmallChange counted from
            // Minimum. With Minimum 0 and SmallChange 0.5, going up from 3.2: round(6.4) is 6,
            // plus one is 7, giving 3.5.
            if (newValue == currentValue &&
                (isIncrement ? currentValue != Maximum : currentValue != Minimum ))
            {
                double increment = this.SmallChange;
                double overLapMultipleNumber = Math.Round((currentValue - this.Minimum) / increment);
                if (isIncrement)
                {
                    ++overLapMultipleNumber;
                }
                else
                {
                    --overLapMultipleNumber;
                }
                newValue = this.Minimum + (overLapMultipleNumber * increment);
            }
            // Value is set only when it actually changes. Otherwise the displayed text is rebuilt
            // from the value, which throws away typed text that did not move it; for example,
            // "abc" typed at Maximum 10 is replaced by the formatted 10 on a step up.
            if (newValue != oldValue)
            {
                this.SetCurrentValueInternal(ValueProperty, newValue);
            }
            else
            {
                // 変化する値がない場合は、表示しているテキストを再構築する。
                string newText = this.convertToFormattedText(newValue);
                this.updateTextBox(newText);
                
            }
        }
        /// <summary>
        /// i_diractionの値を増やしたり、減らしたりするときの基準となる値を求める。
        /// </summary>
        /// <returns>i_diractionの値を増やしたり、減らしたりするときの基準となる値</returns>
        /// <remarks>
        ///     テキストボックスの表示がTextプロパティと異なる場合は、表示テキストを
        ///     小数点桁数を超える桁を切り捨てた値に変換して基準とする。
        ///     変換できない場合はValueプロパティの値を基準とする。
        /// </remarks>
        private double getChangeStartValue()
        {
            double result = this.Value;

            // text ボックスの文字列をキー入力や、ペーストなどで変更したかどうか
            if (!string.Equals(this.TextBox.Text, this.Text))
            {
                // 表示テキストから値を再構築して使用する。
                double textUpdateValue = this.Value;
                // Typed text is truncated to NumberDecimalDigits by roundText. Text that cannot be
                // parsed is logged and the step starts from Value instead, and empty text also
                // starts from Value.
                if (!string.IsNullOrEmpty(this.TextBox.Text))
                {
                    try
                    {
                        textUpdateValue = roundText(this.TextBox.Text, this.NumberDecimalDigits);
                    }
                    catch (ArgumentNullException er)
                    {
                        CDtDefines.Logger.LogErrorException(er);
                    }
                    catch (FormatException er)
                    {
                        CDtDefines.Logger.LogErrorException(er);
                    }
                    catch (OverflowException er)
                    {
                        CDtDefines.Logger.LogErrorException(er);
                    }
                }

                result = textUpdateValue;
            }

            // 表示できない値の場合は0を基準とする。
            if (!this.IsDisplayableValue(result))
            {
                // A start value that cannot be shown is replaced by 0. These are NaN, or a value
                // outside the range when IsDisplayOverflowedValueEnabled is false. Stepping up
                // from a NaN Value with range 5..10 and SmallChange 0.5 thus computes 0.5, which
                // the clamp then moves to 5.
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Every internal change of Value or Text goes through this method so the change callbacks
        /// can tell it apart from changes made by bindings or callers. SetCurrentValue changes the
        /// effective value without removing a binding.
        /// </summary>
        internal void SetCurrentValueInternal(DependencyProperty dp, object value)
        {
            try
            {
                // VerifyAccess throws when called from a thread other than the control's
                // dispatcher thread; the finally block still clears the flag in that case.
                this.m_isSettingPropertyFromInternal = true;
                // Check thread and return if don't have access
                VerifyAccess();

                SetCurrentValue(dp, value);
            }
            finally
            {
                m_isSettingPropertyFromInternal = false;
            }
        }
        /// <summary>テキストボックス上の表示を更新します。</summary>
        protected void UpdateTextPropertyAndTextBoxText()
        {
            // Before loading, TextProperty is queued for setPropertyOnLoad, which calls this
            // method again once the Loaded event has run.
            if (!this.IsLoaded)
            {
                registerToSetPropertyOnLoad(TextProperty);
                return;
            }

            string propertyText = convertToFormattedText(this.Value);
            // The third argument selects the mode. After an internal Value change it is true, and
            // unless the text already equals Text, TextUpdated parses the formatted text and sets
            // Value to that number so Value matches the display. After an external change it is
            // false and only the TextBox is updated.
            this.TextUpdated(propertyText, false, m_isSettingPropertyFromInternal);

            // Text is set last and marked as internal, so onTextChanged does not parse and commit
            // it a second time.
            this.SetCurrentValueInternal(TextProperty, propertyText);
        }
        /// <summary>
        /// 引数のテキストを確認し、テキストボックスの表示とプロパティ値を更新する。
        /// </summary>
        /// <param name="i_newText">新しいテキスト</param>
        /// <param name="i_textBoxUpdated">テキストボックス側で最新のテキストを取得しているか</param>
        /// <param name="i_fixValue">  値の確定が必要な更新か</param>
        /// <returns>テキストの変換でエラーが発生した場合は true を返す</returns>
        private bool TextUpdated(string i_newText, bool i_textBoxUpdated, bool i_fixValue)
        {
            // isParseSuccess starts false and is set to true when a range or parse error is
            // reported; the method returns it, so true means an error occurred.
            bool isParseSuccess = false;
            bool ownsUpdatingText = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_newText: {0}, i_textBoxUpdated: {1}, i_fixValue: {2}", i_newText, i_textBoxUpdated, i_fixValue);

                // This is a reentrancy guard. Setting Text or Value below re-enters this method
                // through the change callbacks, and those nested calls do nothing while the flag
                // is set. The finally block clears it only in the call that set it.
                if (!this.m_updatingText)
                {
                    this.m_updatingText = true;
                    ownsUpdatingText = true;

                    // Abort any previously pending TextBox updates.
                    if (this.m_updateTextBoxOperation != null)
                    {
                        // Aborting a queued TextBox update keeps stale text from an earlier call
                        // from overwriting what this call decides.
                        this.m_updateTextBoxOperation.Abort();
                        this.m_updateTextBoxOperation = null;
                    }

                    // 確定が必要でもテキストに変化が無い場合は何もしない
                    if (i_fixValue && (i_textBoxUpdated || m_isSettingPropertyFromInternal) && string.Equals(i_newText, this.Text))
                    {
                        // A commit whose text already equals Text parses nothing, for example
                        // pressing Enter right after the value was displayed. External Text sets
                        // do not take this shortcut: onTextChanged passes false for
                        // i_textBoxUpdated and the internal flag is off, and Text already holds
                        // the new value then, so the check would always match.
                        return isParseSuccess;
                    }

                    {
                        // value and text start out as the current properties, so a branch that
                        // fails to parse leaves both unchanged and nothing moves.
                        double value = this.Value;
                        string text = this.Text;

                        if (i_fixValue)
                        {
                            try
                            {
                                double doubleValue;
                                if (!string.IsNullOrEmpty(i_newText))
                                {
                                    // The text is truncated, not rounded, to NumberDecimalDigits;
                                    // empty text keeps the current Value.
                                    doubleValue = roundText(i_newText, this.NumberDecimalDigits);
                                }
                                else
                                {
                                    doubleValue = this.Value;
                                }
                                // The range check applies only to text typed into the TextBox that
                                // differs from Value. With range 0..10, typing 15 and committing
                                // raises TextParseError with an ArgumentOutOfRangeException,
                                // returns true and commits 10.
                                if (i_textBoxUpdated && this.Value != doubleValue)
                                {
                                    if (Maximum < doubleValue ||
                                        doubleValue < Minimum)
                                    {
                                        ArgumentOutOfRangeException rangeExcep =
                                            new ArgumentOutOfRangeException("i_newText", i_newText, "数値に変換後の値がMinimum ～ Maximumの範囲外です。");
                                        isParseSuccess = true;
                                        this.OnTextParseError(rangeExcep, i_newText);
                                        doubleValue = Math.Max(Minimum, Math.Min(Maximum, doubleValue));
                                    }
                                }
                                // On success, the formatted text and parsed value are the ones
                                // written out further below.
                                text = convertToFormattedText(doubleValue);
                                value = doubleValue;
                            }
                            catch (ArgumentNullException excep)
                            {
                                CDtDefines.Logger.LogErrorException(excep);
                                isParseSuccess = true;
                                this.OnTextParseError(excep, i_newText);
                                // After a failed parse, the TextBox is queued to go back to the
                                // current Text, and Value keeps its current value.
                                this.m_updateTextBoxOperation =
                                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(updateTextBoxCallback), this.Text);
                            }
                            catch (FormatException excep)
                            {
                                CDtDefines.Logger.LogErrorException(excep);
                                isParseSuccess = true;
                                this.OnTextParseError(excep, i_newText);
                                this.m_updateTextBoxOperation =
                                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(updateTextBoxCallback), this.Text);
                            }
                            catch (OverflowException excep)
                            {
                                CDtDefines.Logger.LogErrorException(excep);
                                isParseSuccess = true;
                                this.OnTextParseError(excep, i_newText);
                                this.m_updateTextBoxOperation =
                                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(updateTextBoxCallback), this.Text);
                            }
                            // Queued on both success and failure; after a failure, text still
                            // holds the current Text, so the TextBox returns to the last accepted
                            // text. The write is deferred, and updateTextBoxCallback sets
                            // m_updatingText while it runs, so the resulting TextChanged is copied
                            // into Text instead of being parsed.
                            this.m_updateTextBoxOperation =
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(updateTextBoxCallback), text);
                        }
                        // i_fixValue が false の場合でも変換後のテキストを
                        // text ボックスに返す。
                        else if (this.TextBox != null
                                    && !string.Equals(i_newText, this.TextBox.Text, System.StringComparison.Ordinal))
                        {
                            // Without a commit, incoming text that differs from the TextBox is
                            // still truncated, reformatted and queued for the TextBox. Parse
                            // exceptions here are not caught locally; they reach the outer catch,
                            // which logs and rethrows them.
                            double doubleValue;
                            if (!string.IsNullOrEmpty(i_newText))
                            {
                                doubleValue = roundText(i_newText, this.NumberDecimalDigits);
                            }
                            else
                            {
                                doubleValue = this.Value;
                            }
                            text = convertToFormattedText(doubleValue);
                            this.m_updateTextBoxOperation =
                                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(updateTextBoxCallback), text);
                        }

                        // Where the text goes depends on where it came from. Text from the TextBox
                        // updates the Text property. Otherwise it is written into the TextBox at
                        // once, or, when there is no TextBox and the control is not loaded, queued
                        // until Loaded.
                        if (i_textBoxUpdated)
                        {
                            this.SetCurrentValueInternal(TextProperty, text);
                        }
                        else if (this.TextBox != null)
                        {
                            this.updateTextBox(text);
                        }
                        else if (!this.IsLoaded)
                        {
                            this.registerToSetPropertyOnLoad(TextProperty);
                        }

                        if (i_fixValue)
                        {
                            // Value is set last and marked as internal, so OnValueChanged leaves
                            // m_fixedValue alone and its nested TextUpdated call returns at once.
                            // The commit shows up as ValueFixed only when the caller then calls
                            // OnValueFixed.
                            this.SetCurrentValueInternal(ValueProperty, value);
                        }
                    }
                }
                return isParseSuccess;
            }
            catch (Exception excep)
            {
                CDtDefines.Logger.LogErrorException(excep);
                throw;
            }
            finally
            {
                if (ownsUpdatingText)
                {
                    m_updatingText = false;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        // When the IsSnapToMultipleValueEnabled set to true,
        // this function is use to set Value as IsSnapToMultipleValue
        private double SnapToMultipleValue(double value)
        {
            if (this.IsSnapToMultipleValueEnabled)
            {
                // Rounds the distance from Minimum to a whole number of SmallChange steps. With
                // Minimum 1, SmallChange 0.5 and value 2.3: (2.3 - 1) / 0.5 = 2.6 rounds to 3,
                // giving 1 + 1.5 = 2.5. Math.Round rounds an exact half to the even count by
                // default.
                double multiple = Math.Round((value - Minimum) / SmallChange) * SmallChange;
                if ((value - Minimum) != multiple)
                    value = Minimum + multiple;
            }
            return value;
        }
        /// <summary>テキストボックスの更新用です。</summary>
        /// <param name="arg">テキストボックスに表示するテキスト</param>
        /// <returns>null</returns>
        private object updateTextBoxCallback(object arg)
        {
            // The handle is cleared first, so a later TextUpdated finds nothing to abort once this
            // has started. m_updatingText is set while writing, so the TextChanged this causes is
            // not parsed and is copied into Text by OnTextBoxTextChanged.
            this.m_updateTextBoxOperation = null;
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
        /// <summary>テキストボックスの表示を更新するためのメソッドです。</summary>
        /// <param name="newText">テキストボックスに表示するテキスト</param>
        private void updateTextBox(string newText)
        {
            if (this.TextBox != null)
            {
                // The TextBox is written only when its text differs, which avoids a needless
                // TextChanged round trip, and SetCurrentValue keeps any binding on the TextBox's
                // Text; the text is selected again in either case.
                if (!string.Equals(this.TextBox.Text, newText))
                {
                    this.TextBox.SetCurrentValue(TextBox.TextProperty, newText);
                }
                TextAreaSelectAll(false);
            }
        }
        /// <summary>
        /// 文字列を小数点桁数を超える桁を切り捨てた値に変換します。
        /// </summary>
        /// <param name="i_text">変換する値がある文字列</param>
        /// <param name="i_numberDecimalDigits">小数点桁数</param>
        /// <returns>変換した値</returns>
        private static double roundText(string i_text, int i_numberDecimalDigits)
        {
            double retDouble;

            // 小数点の位置を求める。
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // The current culture's decimal separator is searched for, so under a culture that
            // uses a comma, "1,5" is seen as having a fractional part.
            int decimalSeparatorIndex = -1;
            string valueText = i_text;
            if (!string.IsNullOrEmpty(decimalSeparator))
            {
                decimalSeparatorIndex = valueText.IndexOf(decimalSeparator, StringComparison.CurrentCulture);
            }

            if (decimalSeparatorIndex != -1)
            {
                int remainingLength = 0;
                // remainingLength counts the characters from decimalSeparatorIndex plus the digit
                // count to the end of the text. With 2 digits, "1.2345" gives index 1, start 3 and
                // remaining 3, so it is cut to "1.23". "1.23" gives remaining 1 and is parsed
                // whole.
                int decimalSeparatorOverLapIndex = decimalSeparatorIndex + i_numberDecimalDigits;
                if (decimalSeparatorOverLapIndex < valueText.Length)
                {
                    remainingLength = valueText.Substring(decimalSeparatorOverLapIndex).Length;
                }

                if (1 < remainingLength) // 小数点桁数を超える桁がある
                {
                    // Removing from totalDigitParse cuts after the last allowed digit, so extra
                    // digits are truncated toward zero: "-1.239" becomes -1.23, and with 0 digits
                    // "5.7" becomes "5.", which parses as 5. This branch allows only a decimal
                    // point and a leading sign.
                    int totalDigitParse = decimalSeparatorIndex + i_numberDecimalDigits + 1;
                    retDouble = double.Parse(valueText.Remove(totalDigitParse), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture);
                }
                else
                {
                    // The whole text is parsed with double.Parse's default styles, which also
                    // accept white space, group separators and exponents. Exceptions propagate to
                    // the callers, which catch ArgumentNullException, FormatException and
                    // OverflowException.
                    retDouble = double.Parse(i_text, CultureInfo.CurrentCulture);
                }
            }
            else
            {
                retDouble = double.Parse(i_text, CultureInfo.CurrentCulture);
            }

            return retDouble;
        }
        /// <summary>
        /// 入力可能かどうかの判定
        /// </summary>
        /// <param name="i_text">判定するテキスト</param>
        /// <returns>入力可能な場合はtrue</returns>
        internal bool IsValidText(string i_text)
        {
            // Delegates to the shared utility with the current range, digit count and
            // TextBoxMaxLength; OnTextBoxPreviewTextInput calls it with the text as it would look
            // after the input.
            return CDtCommonUIControlsInternalUtility.IsValidDoubleValueText(
                                 i_text, Minimum, Maximum,
                                 NumberDecimalDigits, TextBoxMaxLength);
        }
        /// <summary>
        /// 値が表示可能かどうかの判定
        /// </summary>
        /// <param name="i_value">判定する値</param>
        /// <returns>表示可能な場合はtrue</returns>
        internal bool IsDisplayableValue(double i_value)
        {
            // NaN and infinities are never displayable. The range matters only when
            // IsDisplayOverflowedValueEnabled is false: with range 0..10, 12 is displayable by
            // default but not once that property is false.
            bool result = true;
            // NumericBoxには入らない不正な値だったら。
            if (!CDtSpinBox.IsValidDoubleValue(i_value))
            {
                result = false;
            }
            // Minimum〜Maximumの範囲内でなければならない状態なら。
            else if (!IsDisplayOverflowedValueEnabled)
            {
                if (Maximum < i_value ||
                    i_value < Minimum)
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// NaNを考慮して2つの値が等しいかどうかを判定します。
        /// </summary>
        /// <param name="i_value1">値1</param>
        /// <param name="i_value2">値2</param>
        /// <returns>等しい場合はtrue</returns>
        internal static bool EqualsValue(double i_value1, double i_value2)
        {
            bool isEquals;
            // Plain == is false for NaN == NaN, so NaN is handled first and equals only NaN. This
            // keeps OnValueFixed from raising ValueFixed when both m_fixedValue and Value are NaN.
            if (double.IsNaN(i_value1))
            {
                isEquals = double.IsNaN(i_value2);
            }
            else if (double.IsNaN(i_value2))
            {
                isEquals = false;
            }
            else
            {
                isEquals = (i_value1 == i_value2);
            }
            return isEquals;
        }
        /// <summary>
        /// ロード時に設定するプロパティを登録します。
        /// </summary>
        private void registerToSetPropertyOnLoad(DependencyProperty i_dp)
        {
            // ロード前にはプロパティを更新できないため、ロード時に設定するプロパティを保持する。
            this.Loaded -= new RoutedEventHandler(setPropertyOnLoad);
            // Removing the handler before adding it keeps a single subscription however often a
            // property is queued. The handler is never removed after it runs, so it runs on every
            // Loaded but only does work for entries still flagged true.
            this.Loaded += new RoutedEventHandler(setPropertyOnLoad);
            this.m_isNeedToSetOnLoadProperties[i_dp] = true;
        }
        /// <summary>
        /// ロード完了後に、登録されたプロパティを設定します。
        /// </summary>
        /// <param name="sender">スピンボックス</param>
        /// <param name="e">ルーティングデータ</param>
        private void setPropertyOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // ロード完了後にContextMenuの属性を再設定する（スピンボックス本体に対し予め記載されているContextMenuが有効化しない問題に対応）
                // ロード完了後にTextの属性を再設定する（挿入直後にはTextの更新ができないため）
                (sender as FrameworkElement)
                    .Dispatcher.BeginInvoke(DispatcherPriority.Input,
                        (DispatcherOperationCallback)delegate(object param)
                        {
                            // This delegate runs later on the dispatcher at Input priority, after
                            // the Loaded handling is done. Flags are read with TryGetValue, so a
                            // property that was never queued counts as false.
                            bool isNeedToSet = false;
                            this.m_isNeedToSetOnLoadProperties.TryGetValue(ContextMenuProperty, out isNeedToSet);
                            if (isNeedToSet)
                            {
                                // The ContextMenu property is re-coerced once, and its flag is
                                // cleared right after so a later Loaded does not repeat it.
                                this.CoerceValue(ContextMenuProperty);
                                this.m_isNeedToSetOnLoadProperties[ContextMenuProperty] = false;
                            }

                            bool isNeedToSetText = false;
                            this.m_isNeedToSetOnLoadProperties.TryGetValue(TextProperty, out isNeedToSetText);
                            if (isNeedToSetText)
                            {
                                // IsLoaded is now true, so UpdateTextPropertyAndTextBoxText
                                // formats Value into the TextBox and Text instead of queueing
                                // itself again.
                                UpdateTextPropertyAndTextBoxText();
                                this.m_isNeedToSetOnLoadProperties[TextProperty] = false;
                            }
                            return null;
                        }, null);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 値を書式設定された文字列に変換します。
        /// </summary>
        /// <param name="i_value">変換する値</param>
        /// <returns>書式設定フォーマットされた値</returns>
        private string convertToFormattedText(double i_value)
        {
            string formattedText = string.Empty;
            if (IsDisplayableValue(i_value))
            {
                // Formats with m_textFormat and the current culture. Values that cannot be
                // displayed give empty text, which TextUpdated treats as keeping the current Value
                // when it parses the text back.
                formattedText = i_value.ToString(m_textFormat, CultureInfo.CurrentCulture);
            }
            return formattedText;
        }
    }
}
