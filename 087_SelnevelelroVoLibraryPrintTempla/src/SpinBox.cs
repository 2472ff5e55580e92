/*
 * An integer spin box built from a text box with two stacked repeat buttons beside it. The value
 * lives in one field and is always clamped to MinValue..MaxValue. Typing stores the value as soon
 * as the text parses but leaves the text as typed. The buttons, the Up/Down keys and losing focus
 * all rewrite the text from the stored value. A non-numeric or out-of-range entry therefore stays
 * visible only until focus leaves.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Library.PrintTemplateSelectDialog
{
    /// <summary>
    /// 数値入力用スピンボックス（テキストボックスと増減ボタン）。
    /// 入力値は最小値から最大値の範囲に収めます。
    /// </summary>
    public class SpinBox : UserControl
    {
        #region メンバ
        /// <summary>
        /// 入力値を表示・入力するテキストボックス
        /// </summary>
        internal readonly TextBox textBoxValue;

        /// <summary>
        /// 入力値
        /// </summary>
        private int m_inputValue;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// テキストボックスと増減ボタンを作成する。
        /// </summary>
        public SpinBox()
        {
            // The defaults allow 0 to int.MaxValue. Changing MinValue or MaxValue later does not
            // re-clamp the stored value; the new bounds apply on the next set or parse.
            this.MinValue = 0;
            this.MaxValue = int.MaxValue;

            this.textBoxValue = new TextBox { MinWidth = 50, VerticalContentAlignment = VerticalAlignment.Center };
            // TextChanged takes in typed numbers, LostFocus puts the text back in line with the
            // stored value, and PreviewKeyDown gives arrow-key stepping.
            this.textBoxValue.TextChanged += this.textBoxValueTextChangedEventHandler;
            this.textBoxValue.LostFocus += this.textBoxValueLostFocusEventHandler;
            this.textBoxValue.PreviewKeyDown += this.textBoxValuePreviewKeyDownEventHandler;

            // A RepeatButton keeps raising Click while it is held, so holding a button steps the
            // value again and again.
            RepeatButton upButton = new RepeatButton { Content = "\u25B4", FontSize = 8, Padding = new Thickness(3, 0, 3, 0) };
            // addValue computes the step without overflow, and the InputValue setter then clamps
            // the result and redraws the text.
            upButton.Click += (sender, e) => this.InputValue = this.addValue(1);
            RepeatButton downButton = new RepeatButton { Content = "\u25BE", FontSize = 8, Padding = new Thickness(3, 0, 3, 0) };
            downButton.Click += (sender, e) => this.InputValue = this.addValue(-1);

            // Two equal rows: the up button stays in row 0 by default and the down button goes to
            // row 1.
            Grid buttons = new Grid();
            buttons.RowDefinitions.Add(new RowDefinition());
            buttons.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(downButton, 1);
            buttons.Children.Add(upButton);
            buttons.Children.Add(downButton);

            // The text box takes the star-sized first column, and the button column is only as
            // wide as the buttons.
            Grid root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition());
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(buttons, 1);
            root.Children.Add(this.textBoxValue);
            root.Children.Add(buttons);
            this.Content = root;

            // Shows the starting value, 0, before any input.
            this.showValue();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 最小値を取得・設定する。
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// 最大値を取得・設定する。
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// 入力値を取得・設定する。最小値より小さい値は最小値に、最大値より大きい値は最大値になる。
        /// </summary>
        public int InputValue
        {
            get { return m_inputValue; }
            set
            {
                // Example: with Min 1 and Max 10, a value of 15 gives Min(10, 15) = 10, then
                // Max(1, 10) = 10. If Min exceeds Max, the result is always Min.
                m_inputValue = Math.Max(this.MinValue, Math.Min(this.MaxValue, value));
                // The text is rewritten even when the value is unchanged. The TextChanged this
                // raises parses back to the same value.
                this.showValue();
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 入力値をテキストボックスに表示する。
        /// </summary>
        private void showValue()
        {
            // CurrentCulture matches the parse in the TextChanged handler, so the shown text
            // parses back to the same value.
            this.textBoxValue.Text = m_inputValue.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 入力値に増分を加えた値を返す（int の範囲を超える時は範囲の端の値）。
        /// </summary>
        private int addValue(int i_delta)
        {
            // The sum is done in long. For example, int.MaxValue + 1 = 2147483648 is clamped back
            // to int.MaxValue, and int.MinValue - 1 is clamped to int.MinValue.
            return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, (long)m_inputValue + i_delta));
        }
        #endregion

        #region メッセージハンドラー
        /// <summary>
        /// 入力中の文字列が数値なら入力値として取り込む（表示は入力のまま）。
        /// </summary>
        private void textBoxValueTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            int value;
            // NumberStyles.Integer allows surrounding white space and a leading sign. Text that is
            // empty, not a number or outside the int range fails the parse and leaves the stored
            // value as it was.
            if (int.TryParse(this.textBoxValue.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
            {
                // The field is written directly, not through the setter, so the text being typed
                // is not replaced. Example: with Max 10, typing "25" stores 10 but shows "25"
                // until focus leaves.
                m_inputValue = Math.Max(this.MinValue, Math.Min(this.MaxValue, value));
            }
        }

        /// <summary>
        /// フォーカスが離れたら入力値を表示し直す（数値でない入力や範囲外の入力は取り込んだ値に戻る）。
        /// </summary>
        private void textBoxValueLostFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // Restores the text from the stored value, which throws away any unparsed or
            // out-of-range text.
            this.showValue();
        }

        /// <summary>
        /// 上下キーで入力値を増減する。
        /// </summary>
        private void textBoxValuePreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                this.InputValue = this.addValue(1);
                // Marking the key handled in the preview phase stops the text box from handling Up
                // itself.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.InputValue = this.addValue(-1);
                // Handled for the same reason as Up.
                e.Handled = true;
            }
        }
        #endregion
    }
}
