/*
 * A numeric spin box control that holds an integer between MinValue and MaxValue and shows it as
 * text in TextArea. The up and down buttons, their arrow keys and direct typing all change the
 * stored value. Each change writes the value back into TextArea, so the text and the field stay in
 * step. Text that is not a number, or is out of range, is replaced by the last accepted value. A
 * flag kept by the control records whether focus was last on the text area, and the focus handler
 * uses it to pick which way focus moves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;


namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// SpinBox.xaml.cs のインタラクション ロジック
    /// </summary>
    public partial class CDtSpinBox : UserControl
    {

        #region パブリックプロパティ

        /// <summary>
        /// Backing value. The handlers change it only after a range check, but the InputValue
        /// setter stores any value it is given.
        /// </summary>
        private int m_inputValue;
        public int InputValue
        {
            get
            {
                return m_inputValue;
            }
            set
            {
                // There is no range check here, so a caller can set a value outside
                // MinValue..MaxValue.
                m_inputValue = value;
                TextArea.Text = m_inputValue.ToString(CultureInfo.CurrentCulture);
            }
        }
        /// <summary>
        /// Changing either bound does not clamp the current value; the value is only checked on its
        /// next change.
        /// </summary>
        public int MaxValue
        {
            get;
            set;
        }
        public int MinValue
        {
            get;
            set;
        }
        public bool CurrentFocusIsTextArea
        {
            get
            {
                return this.currentFocusIsTextArea;
            }
            set
            {
                this.currentFocusIsTextArea = value;
            }

        }
        private bool currentFocusIsTextArea = false;
        #endregion


        #region コンストラクタ
        public CDtSpinBox()
        {
            this.InitializeComponent();
            this.MaxValue = 99;
            this.MinValue = 1;
            // The defaults give a range of 1 to 99, starting at 10.
            this.m_inputValue = 10;
            this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
        }


        #endregion

        #region イベントハンドラ
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // 最大値超えてないか
            if (!(this.MaxValue < this.m_inputValue + 1))
            {
                // The value goes up only while value+1 stays within MaxValue. For example, with
                // the default maximum of 99, a value of 99 stays at 99.
                this.m_inputValue++;
                this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
            }
        }
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // 最小値未満じゃないか
            if (!(this.MinValue > this.m_inputValue - 1))
            {
                this.m_inputValue--;
                this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
            }
        }
        private void textAreaTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // Example with a range of 1 to 99 and a value of 10: typing 150 parses but is out of
            // range, so the value stays 10 and the text is reset to "10". Typing "abc" or clearing
            // the box fails to parse, and the else branch restores "10".
            int result = 0;
            // 数値として有効であるか
            if (Int32.TryParse(this.TextArea.Text, out result) && result != this.m_inputValue)
            {
                // 範囲内の数値か
                if (result >= this.MinValue && !(this.MaxValue < result))
                {
                    // 範囲内なら値をセット
                    this.m_inputValue = result;
                }
                // テキストに範囲内に補正した値をセット
                this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                // This line is also reached when the parsed text equals the stored value.
                this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
            }
        }
        // 全選択した後マニュアルでフォーカスを移動する（当コントロールは現在フォーカスがAPI的に取得できないのでボタン左にいるか右にいるか自身で持つ）
        private void focusChangeEventHandler(object sender, RoutedEventArgs e)
        {
            // If the flag says focus is not on the text area and the control itself has focus, the
            // text is selected and focus moves to the next element.
            if (!currentFocusIsTextArea)
            {
                if (this.UserControl.IsFocused)
                {
                    this.TextArea.SelectAll();
                    FocusNavigationDirection direction = FocusNavigationDirection.Next;
                    TraversalRequest req = new TraversalRequest(direction);
                    this.MoveFocus(req);
                }
            }
            else
            {
                // If the text area has lost focus, focus moves back to the previous element when
                // the control has it, and then the flag is flipped.
                if (!this.TextArea.IsFocused)
                {
                    if (this.UserControl.IsFocused)
                    {
                        this.TextArea.SelectAll();
                        FocusNavigationDirection direction = FocusNavigationDirection.Previous;
                        TraversalRequest req = new TraversalRequest(direction);
                        this.MoveFocus(req);

                    }
                    focusTextAreaSetFlagEventHandler(sender, e);
                }
            }
        }
        //final点enterをおした時に最後に選択したコントロールの申告をおこなう
        private void focusTextAreaSetFlagEventHandler(object sender, RoutedEventArgs e)
        {
            // This is a plain toggle, so two calls in a row leave the flag as it was.
            this.currentFocusIsTextArea = !this.currentFocusIsTextArea;
        }
        public void InitializeTabIndex()
        {
            // Gives all three parts the control's own TabIndex. Call it after TabIndex is set,
            // because later changes are not copied.
            this.TextArea.TabIndex = this.TabIndex;
            this.UpButton.TabIndex = this.TabIndex;
            this.DownButton.TabIndex = this.TabIndex;
        }
        // 矢印キーを押した時の処理（引数を全部捨てるなら、外の.xamlファイルでイベントハンドラを登録すればいい）
        private void upButtonKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            //矢印キー上を押した時にボタンをおした時とおなじ処理
            if (Key.Up == e.Key)
            {
                // Marks the key as handled so it goes no further, then applies the same check as
                // the up button click.
                e.Handled = true;
                // 最大値超えてないか
                if (!(this.MaxValue < this.m_inputValue + 1))
                {
                    this.m_inputValue++;
                    this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
                }
            }
        }
        //注釈参照
        private void downButtonKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            //矢印キー下を押した時にdownButtonをおした時とおなじ処理
            if (Key.Down == e.Key)
            {
                // Works like the up key handler, but steps down while value-1 stays at or above
                // MinValue.
                e.Handled = true;
                // 最小値未満じゃないか
                if (!(this.MinValue > this.m_inputValue - 1))
                {
                    this.m_inputValue--;
                    this.TextArea.Text = this.m_inputValue.ToString(CultureInfo.CurrentCulture);
                }
            }
        }
        #endregion
    }
}
