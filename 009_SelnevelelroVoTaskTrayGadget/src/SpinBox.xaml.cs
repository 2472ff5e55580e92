/*
 * Provides a numeric spin control and a set of attached behaviors for TextBox. SpinBox holds
 * InputValue, MinValue and MaxValue as dependency properties. Its buttons and the mouse wheel step
 * InputValue by 1, and only when the result stays within the bounds. After each step, or when the
 * text box gains focus, it refocuses and selects the whole text so typing replaces it.
 * CDtSpinBoxBehaviors adds attached Minimum, Maximum, Value and IsNumeric properties. Turning
 * IsNumeric on for a TextBox hooks handlers that keep the attached Value inside the range, change
 * it with the arrow keys and rewrite the text from it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// SpinBox.xaml の相互作用ロジック
    /// </summary>
    public partial class SpinBox : System.Windows.Controls.UserControl
    {

        // ユーザコントロールのUi入力値を指定するDependencyProperty 
        public static readonly DependencyProperty InputValueProperty = DependencyProperty.Register("InputValue", typeof(int), typeof(SpinBox), new PropertyMetadata(0));
        // ユーザコントロールのUi入力値の最大値を指定するDependencyProperty 
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(int), typeof(SpinBox), new PropertyMetadata(100));
        // ユーザコントロールのUi入力値の最小値を指定するDependencyProperty 
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(int), typeof(SpinBox), new PropertyMetadata(0));


        /// <summary>
        /// Defaults to 0. Neither this wrapper nor its metadata clamps to MinValue or MaxValue, so
        /// a value set directly can lie outside them; only the step handlers check the range.
        /// </summary>
        public int InputValue
        {
            get { return (int)this.GetValue(InputValueProperty); }
            set { this.SetValue(InputValueProperty, value); }
        }

        /// <summary>
        /// Defaults to 100.
        /// </summary>
        public int MaxValue
        {
            get { return (int)this.GetValue(MaxValueProperty); }
            set { this.SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public int MinValue
        {
            get { return (int)this.GetValue(MinValueProperty); }
            set { this.SetValue(MinValueProperty, value); }
        }

        public SpinBox()
        {
            InitializeComponent();
        }

        #region イベントハンドラ
        /// <summary>
        /// テキストボックスの選択処理
        /// </summary>
        private void selectAll()
        {
            // 入力文字列を全選択する
            this.textBoxValue.SelectAll();
        }

        /// <summary>
        /// The step happens only if the result stays within range; for example, with MaxValue 100
        /// and InputValue 100 nothing changes. Focus and select-all still run either way.
        /// </summary>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // 最大値を超えない場合は1加算する
            if (this.MaxValue >= this.InputValue + 1)
            {
                this.InputValue += 1;
            }
            this.textBoxValue.Focus();
            this.textBoxValue.SelectAll();
        }

        /// <summary>
        /// With MinValue 0 and InputValue 0 the value stays 0.
        /// </summary>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // 最小値を下回らない場合は1減少する
            if (this.MinValue <= this.InputValue - 1)
            {
                this.InputValue -= 1;
            }
            this.textBoxValue.Focus();
            this.textBoxValue.SelectAll();
        }

        /// <summary>
        /// 入力値が入力された時のイベント
        /// </summary>
        private void textBoxValueGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.textBoxValue.Focus();
            // The selection is cleared now, and select-all is queued through BeginInvoke so it
            // runs after the current focus event finishes processing.
            this.textBoxValue.Select(0, 0);
            //入力欄が選択された場合には、アクティブにしてキーボードフォーカスをあてて、文字列全選択する
            this.Dispatcher.BeginInvoke(
                new Action(selectAll)
                );
        }

        /// <summary>
        /// 入力値が入力された時のイベント
        /// </summary>
        private void textBoxValuePreviewKeyUpDownEventHandler(object sender, KeyEventArgs e)
        {
            // 上下矢印キーならば、入力欄にキーボードフォーカスを割り当てて、文字列全選択する
            if (Key.Up == e.Key || Key.Down == e.Key)
            {
                this.textBoxValue.Focus();

                this.Dispatcher.BeginInvoke(
                new Action(selectAll)
                );
            }
        }
        /// <summary>
        /// マウスホイールでの入力値加減算をする
        /// </summary>
        private void textBoxValueMouseWheelEventHandler(object sender, MouseWheelEventArgs e)
        {
            // Any Delta that is not positive, including 0, takes the decrement branch, and each
            // event steps by exactly 1 whatever the size of Delta.
            if (e.Delta > 0)
            {
                // 上スクロールの場合は加算する
                if (this.MaxValue >= this.InputValue + 1)
                {
                    this.InputValue += 1;
                }
            }
            else
            {
                // 下スクロールの場合は減少する
                if (this.MinValue <= this.InputValue - 1)
                {
                    this.InputValue -= 1;
                }
            }
            this.textBoxValue.Focus();
            this.textBoxValue.SelectAll();
        }
        #endregion
    }

    // BindingするプロパティをDependencyPropertyにするほどでもない場合のAttached Behavior
    class CDtSpinBoxBehaviors
    {
        // xamlからバインドする値 IsNumetic が有効化されていて、 有効な数値が入力されたときに
        // Valueに値が出力されます。
        public static readonly DependencyProperty MinimumProperty
            = DependencyProperty.RegisterAttached("Minimum", typeof(int), typeof(CDtSpinBoxBehaviors),
            new UIPropertyMetadata(0));

        /// <summary>
        /// Maximum defaults to 100 and Minimum to 0, the same values the getters return for a null
        /// object.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty
            = DependencyProperty.RegisterAttached("Maximum", typeof(int), typeof(CDtSpinBoxBehaviors),
            new UIPropertyMetadata(100));

        /// <summary>
        /// Holds the last accepted number; onTextChanged and onPreviewKeyDown write it, and the
        /// text is rebuilt from it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.RegisterAttached("Value", typeof(int), typeof(CDtSpinBoxBehaviors),
            new UIPropertyMetadata(0));

        // テキストボックスを数値入力専用にする制御のON/OFF指定
        public static readonly DependencyProperty IsNumericProperty
            = DependencyProperty.RegisterAttached("IsNumeric", typeof(bool), typeof(CDtSpinBoxBehaviors),
            new UIPropertyMetadata(false, IsNumericChanged));


        #region MinimumのGetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static int GetMinimum(DependencyObject obj)
        {
            // A null object yields the registered default, 0, instead of throwing.
            if (obj == null)
            {
                return 0;
            }
            return (int)obj.GetValue(MinimumProperty);
        }
        #endregion

        #region MinimumのSetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMinimum(DependencyObject obj, int value)
        {
            // The setters here and below silently ignore a null object.
            if (obj != null)
            {
                obj.SetValue(MinimumProperty, value);
            }
        }
        #endregion

        #region MaximumのGetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static int GetMaximum(DependencyObject obj)
        {
            // Returns 100, matching the registered default.
            if (obj == null)
            {
                return 100;
            }
            return (int)obj.GetValue(MaximumProperty);
        }
        #endregion

        #region MaximumのSetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetMaximum(DependencyObject obj, int value)
        {
            if (obj != null)
            {
                obj.SetValue(MaximumProperty, value);
            }
        }
        #endregion

        #region ValueのGetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static int GetValue(DependencyObject obj)
        {
            if (obj == null)
            {
                return 0;
            }
            return (int)obj.GetValue(ValueProperty);
        }
        #endregion

        #region ValueのSetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetValue(DependencyObject obj, int value)
        {
            if (obj != null)
            {
                obj.SetValue(ValueProperty, value);
            }
        }
        #endregion

        #region IsNumericのGetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static bool GetIsNumeric(DependencyObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            return (bool)obj.GetValue(IsNumericProperty);
        }
        #endregion

        #region IsNumericのSetter
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetIsNumeric(DependencyObject obj, bool value)
        {
            if (obj != null)
            {
                obj.SetValue(IsNumericProperty, value);
            }
        }
        #endregion

        #region IsNumericの値変更時
        private static void IsNumericChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not a TextBox are ignored even if IsNumeric is set on them.
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // 制御を一旦除外
                textbox.PreviewKeyDown -= new KeyEventHandler(onPreviewKeyDown);
                textbox.TextChanged -= new TextChangedEventHandler(onTextChanged);
                // データバインディングで値が入りうる
                if ((bool)e.NewValue)
                {
                    // 制御を追加
                    textbox.PreviewKeyDown += new KeyEventHandler(onPreviewKeyDown);
                    textbox.TextChanged += new TextChangedEventHandler(onTextChanged);
                }
            }
        }
        #endregion

        #region テキスト変更時の更新処理
        /// <summary>
        /// テキスト変更時の更新処理
        /// </summary>
        private static void onTextChanged(object sender, TextChangedEventArgs e)
        {
            // GetValue and SetValue here are this class's static attached-property helpers, not
            // DependencyObject methods.
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // まず入力値を取得する
                int value = 0;
                // A parsed number is stored only if it lies within Minimum and Maximum. For
                // example, with range 0 to 100 and stored 57, the text "577" is rejected and 57 is
                // kept.
                if (Int32.TryParse(textbox.Text, out value))
                {
                    // 上限、下限チェックを行う
                    int minimum = GetMinimum(textbox);
                    int maximum = GetMaximum(textbox);
                    if (minimum <= value && value <= maximum)
                    {
                        // 規定回数以下の指定の場合には設定値を更新する
                        SetValue(textbox, value);
                    }
                }
                // 数字以外を入力した場合に現在値を再表示する（数字以外を空にした場合は再度入力できるようにするため）
                textbox.Text = GetValue(textbox).ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        #endregion

        #region キーボード操作時の更新処理
        /// <summary>
        /// キーボード操作時の更新処理
        /// </summary>
        private static void onPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys step the stored Value by 1 within the range. The event is not marked
            // handled, so the TextBox still receives the key.
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // 上下矢印キーならば、カウンタ値を加減算して、入力欄にキーボードフォーカスを割り当てて、文字列全選択する
                if (Key.Up == e.Key || Key.Down == e.Key)
                {
                    // 上矢印キーならば
                    if (e.Key == Key.Up)
                    {
                        // 最大値を取得する
                        int maximum = GetMaximum(textbox);
                        // 引数表示値を取得するｔ
                        int value = GetValue(textbox);
                        // With maximum 100 and value 100 the condition fails and the value stays
                        // 100.
                        if (maximum >= value + 1)
                        {
                            value++;
                            // 引数回数を1加算した数字にする
                            SetValue(textbox, value);
                        }
                    }
                    // 下矢印キーならば
                    else if (e.Key == Key.Down)
                    {
                        // 最小値を取得する
                        int minimum = GetMinimum(textbox);
                        // 引数回数を取得する
                        int value = GetValue(textbox);
                        // With minimum 0 and value 0 the value stays 0.
                        if (minimum <= value - 1)
                        {
                            value--;
                            // 引数回数を1減算した数字にする
                            SetValue(textbox, value);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
