/*
 * Provides a number box with up and down buttons for a copy count kept between 2 and 100, whose
 * value lives in the UpDownNumber dependency property. The text box and the property are kept in
 * step in both directions: any property change rewrites the text through OnValueChanged. In the
 * other direction, the buttons, arrow keys, wheel and loss of focus parse the text back into the
 * property before stepping or storing it. Invalid text raises a message box owned by OwnerWindow
 * and puts focus back in the box with its contents selected. Stepping clamps to the range, but
 * storing typed text on the way to a spin button only requires it to parse as an integer.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using System;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Dialog
{
    #region public class CDtSpinButton
    /// <summary>
    /// コピー枚数設定用テキストボックス＋スピンボタン
    /// </summary>
    public sealed partial class CDtSpinButton : UserControl
    {
        //最小値
        private const int MinValue = 2;
        //最大値
        private const int MaxValue = 100;
        // シナリオ設定のコピー枚数クリックや、シナリオ設定ダイアログの０・空白バリデーションがかかった時の、
        // Focusをあおるように制御
        private bool m_mouseRightUpTextBoxSpin;

        /// <summary>
        /// オーナーウィンドウを返却する
        /// </summary>
        public Window OwnerWindow { get; set; }
        /// <summary>
        /// テキストボックスを取得する
        /// </summary>
        public TextBox ValueText { get { return m_valueText; } }

        #region public static readonly DependencyProperty ValueProperty
        /// <summary>
        /// スピンボタンの値を、オプションタブの対象スピンボタンの値にバインディングさせるための、DplendencyProperty
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("UpDownNumber", typeof(int), typeof(CDtSpinButton), new FrameworkPropertyMetadata(MinValue, new PropertyChangedCallback(OnValueChanged)));
        #endregion

        /// <summary>
        /// 設定対象スピンボタン
        /// </summary>
        public int UpDownNumber
        {
            // The dependency property is registered under the name UpDownNumber with MinValue as
            // its default; every change calls OnValueChanged, which refreshes the text.
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// バリデーションチェックできるかどうか(通常trueにしておく)
        /// </summary>
        private bool m_valueCheckOK = true;
        /// <summary>
        /// While false, the up and down button handlers ignore clicks; losing focus with accepted
        /// text sets it back to true.
        /// </summary>
        public bool ValueCheckOK
        {
            get { return m_valueCheckOK; }
            set { m_valueCheckOK = value; }
        }

        #region public CDtSpinButton()
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSpinButton()
        {
            InitializeComponent();
            // The property's default value is not a change, so OnValueChanged does not run for it;
            // this call puts the initial "2" into the text box.
            UpdateTextBox();
        }
        #endregion

        #region private void upRepeatButtonHandler(object sender, EventArgs e)
        /// <summary>
        /// 値アップボタン押下処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントロール</param>
        /// <param name="e">イベント引数</param>
        private void upRepeatButtonHandler(object sender, EventArgs e)
        {
            if (ValueCheckOK == false)
            {
                return;
            }
            // 値をアップ
            this.setSpinBoxValueUp(true);
        }
        #endregion

        #region private void downRepeatButtonHandler(object sender, EventArgs e)
        /// <summary>
        /// 値ダウンボタン押下処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントロール</param>
        /// <param name="e">イベント引数</param>
        private void downRepeatButtonHandler(object sender, EventArgs e)
        {
            if (ValueCheckOK == false)
            {
                return;
            }

            // 値をダウン
            this.setSpinBoxValueDown(true);
        }
        #endregion

        #region private void MouseRightButtonUpTextBoxSpinHandler(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// テキストボックス内で右クリックボタンタイプの処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントロール</param>
        /// <param name="e">イベント引数</param>
        private void MouseRightButtonUpTextBoxSpinHandler(object sender, MouseButtonEventArgs e)
        {
            // Recorded so that the next lost-focus pass skips validation once;
            // LostKeyboardFocusValueTextHandler clears it.
            this.m_mouseRightUpTextBoxSpin = true;
        }

        #endregion

        #region private void gotFocusTextBoxSpinHandler(object sender, RoutedEventArgs e)
        /// <summary>
        /// テキストボックス内が初フォーカス時にテキストボックス内文字列セレクト表示とさせるための処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントロール</param>
        /// <param name="e">イベント引数</param>
        private void gotFocusTextBoxSpinHandler(object sender, RoutedEventArgs e)
        {
            // The selection is cleared first, and SelectAll is queued on the dispatcher so that it
            // runs only after the current focus event has been handled.
            m_valueText.Select(0, 0);

            // 後からSelected状態(表示色反転)にする
            this.Dispatcher.BeginInvoke(
                new Action(m_valueText.SelectAll));
        }
        #endregion

        #region private void LostKeyboardFocusValueTextHandler(object sender, KeyboardFocusChangedEventArgs e)
        /// <summary>
        /// フォーカス状態を削除した時の処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントロール</param>
        /// <param name="e">イベント引数</param>
        private void LostKeyboardFocusValueTextHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == null)
            {  // newFocusなしの場合はそのまま帰る
                // Focus leaving to nothing is not validated.
                return;
            }
            Button btn = e.NewFocus as Button;
            if (btn != null)
            {
                if ((btn.IsCancel == true))
                {
                    // Moving to a Cancel button skips validation, so the dialog can be cancelled
                    // while the box holds bad text.
                    return;
                }
            }

            // シナリオ設定のコピー枚数クリックや、シナリオ設定ダイアログの０・空白バリでエラーがかかった時の、
            // Focusをあおるように制御(対象バグ番号329)
            if (this.m_mouseRightUpTextBoxSpin == true)
            {
                // The flag is used up here, so only the first loss of focus after a right click is
                // exempt.
                this.m_mouseRightUpTextBoxSpin = false;
                return;
            }

            // Going to a spin button only requires an integer and leaves the range to the stepping
            // code; for example, text "150" followed by a click on up stores 150, and
            // setSpinBoxValueUp then clamps it to 100.
            if ((e.NewFocus == m_upButton) || (e.NewFocus == m_downButton))
            {   // テキストボックスから抜けて、ボタン押下時の場合、テキストボックスの値を設定用スピンボタンに置き換える
                int valueNum = 0;
                if ((m_valueText.Text.Length == 0)
                    || !int.TryParse(m_valueText.Text, out valueNum))
                {
                    // 入力数値が数値ではない場合はそのまま帰す(エラーダイアログを表示しブレーク)
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("021", DtScanErrorMessageType.VALIDATE)));
                    m_valueText.Focus();
                    m_valueText.Select(0, 0);
                    // 後からSelected状態(表示色反転)にする
                    this.Dispatcher.BeginInvoke(
                        new Action(m_valueText.SelectAll));
                    return;
                }
                // 入力数値の値を設定用スピンボタン値に反映
                UpDownNumber = int.Parse(m_valueText.Text, Thread.CurrentThread.CurrentCulture);
                m_valueCheckOK = true;   // テキストボックス取得値は必ずバリデーションチェックOKとする
            }
            else
            {   // 全てのケースで呼び出される
                // テキストボックスチェック
                CDtMessageData msgData = this.CheckTextBoxFileNum();
                // Every other focus target gets the full digit, parse and range check, so text
                // such as "0", "101" or "abc" is refused here and the box keeps focus.
                if (msgData != null)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, msgData);
                    m_valueText.Focus();
                    m_valueText.Select(0, 0);
                    // 後からSelected状態(表示色反転)にする
                    this.Dispatcher.BeginInvoke(
                        new Action(m_valueText.SelectAll));
                    return;
                }
                // 入力数値の値を設定用スピンボタン値に反映
                UpDownNumber = int.Parse(m_valueText.Text, Thread.CurrentThread.CurrentCulture);
                m_valueCheckOK = true;   // テキストボックス取得値はバリデーションチェックOKとする
            }
        }
        #endregion

        #region  private void PreviewKeyDownTextBoxSpinHandler(object i_sender, KeyEventArgs i_keyEvent)
        /// <summary>
        /// スピンボタンのキー操作
        /// </summary>
        /// <param name="i_sender">イベントを起こしたコントール</param>
        /// <param name="i_keyEvent">キー操作</param>
        private void PreviewKeyDownTextBoxSpinHandler(object i_sender, KeyEventArgs i_keyEvent)
        {
            // Arrow keys step with the non-button error codes; the key event is not marked
            // handled.
            if (i_keyEvent.Key == Key.Up)
            {
                setSpinBoxValueUp(false);
            }

            if (i_keyEvent.Key == Key.Down)
            {
                setSpinBoxValueDown(false);
            }
        }
        #endregion

        #region private void previewMouseWheelTextBoxSpinHandler(object sender, MouseWheelEventArgs e)
        /// <summary>
        /// ホイール操作での処理
        /// </summary>
        /// <param name="sender">イベントを起こしたコントール</param>
        /// <param name="e">ホイール操作</param>
        private void previewMouseWheelTextBoxSpinHandler(object sender, MouseWheelEventArgs e)
        {
            // A zero delta falls into the down branch; marking the event handled keeps the wheel
            // from also scrolling an enclosing control.
            if (e.Delta > 0)
            {
                setSpinBoxValueUp(false);
            }
            else
            {
                setSpinBoxValueDown(false);
            }
            e.Handled = true;
        }
        #endregion

        #region private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        /// <summary>
        /// TextBoxの表示内容を変更する
        /// </summary>
        /// <param name="obj">CDtSpinButton</param>
        /// <param name="args">イベント引数</param>
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CDtSpinButton spinButton = (CDtSpinButton)obj;
            // Runs for every property change, whether it comes from stepping, from parsed text or
            // from a binding outside the control.
            spinButton.UpdateTextBox();
        }
        #endregion

        #region  private void increaseNumber()
        /// <summary>
        /// 値を1あげ上げる
        /// </summary>
        private void increaseNumber()
        {
            // Example: 99 becomes 100, 100 or 150 become 100, and 1 or -5 become 2 instead of one
            // more than themselves.
            if (UpDownNumber >= MaxValue)
            {
                UpDownNumber = MaxValue;
            }
            else if (UpDownNumber < MinValue)
            {
                UpDownNumber = MinValue;
            }
            else
            {
                UpDownNumber++;
            }
        }
        #endregion

        #region  private void decreaseNumber()
        /// <summary>
        /// 値を1下げる
        /// </summary>
        private void decreaseNumber()
        {
            // Example: 3 becomes 2, both 2 and 0 end at 2, and 150 goes to 100 instead of 149.
            if (UpDownNumber > MaxValue)
            {
                UpDownNumber = MaxValue;
            }
            else if (UpDownNumber <= MinValue)
            {
                UpDownNumber = MinValue;
            }
            else
            {
                UpDownNumber--;
            }
        }
        #endregion

        #region private void UpdateTextBox()
        /// <summary>
        /// テキストボックスの値を修正
        /// </summary>
        private void UpdateTextBox()
        {
            // Formats with the current culture, the same culture used when the text is parsed
            // back.
            m_valueText.Text = UpDownNumber.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
        }
        #endregion

        #region public CDtMessageData CheckTextBoxFileNum()
        /// <summary>
        /// ファイル枚数の妥当性チェック
        /// </summary>
        /// <returns>エラーIDまたはエラーコード</returns>
        public CDtMessageData CheckTextBoxFileNum()
        {
            // Any character other than an ASCII digit, including a minus sign, plus sign or space,
            // fails here with the first error code.
            Regex objAlphaPattern = new Regex("[^0-9]");
            // 数値チェック
            if (objAlphaPattern.IsMatch(m_valueText.Text))
            {
                return CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("091", DtScanErrorMessageType.VALIDATE));
            }
            int valueNum = 0;
            // Text that passed the digit check can still fail to parse when it is empty or too
            // large for an int, such as "99999999999", which gives the second code.
            if (!int.TryParse(m_valueText.Text, out valueNum))
            {
                return CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("011", DtScanErrorMessageType.VALIDATE));
            }
            // 範囲チェック
            if ((valueNum < MinValue) || (valueNum > MaxValue))
            {
                // Example: "1" and "101" fail here with the third code, while "2" through "100"
                // pass and null is returned.
                return CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("101", DtScanErrorMessageType.VALIDATE));
            }
            return null;
        }
        #endregion

        #region  private void setSpinBoxValueUp()
        /// <summary>
        /// ＵＰ値をセットする処理
        /// </summary>
        /// <param name="i_repeatButtonHandling">上ボタンからの呼び出しかどうか</param>
        private void setSpinBoxValueUp(bool i_repeatButtonHandling)
        {
            int valueNum = 0;
            // Unlike CheckTextBoxFileNum, this only checks that the text parses, so a negative or
            // out-of-range number such as "-5" goes on to be clamped by increaseNumber.
            if ((m_valueText.Text.Length == 0)
                            || !int.TryParse(m_valueText.Text, out valueNum))
            {
                // 入力数値が数値ではない場合はそのまま帰す(エラーダイアログを表示しブレーク)

                // 上ボタンでの呼び出し出ない場合
                if (i_repeatButtonHandling == false)
                {
                    // Keyboard and wheel calls report one error code and button calls another.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("051", DtScanErrorMessageType.VALIDATE)));
                }
                else
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("031", DtScanErrorMessageType.VALIDATE)));
                }

                m_valueText.Focus();
                m_valueText.Select(0, 0);
                // 後からSelected状態(表示色反転)にする
                this.Dispatcher.BeginInvoke(
                    new Action(m_valueText.SelectAll));
                return;
            }

            // Spinボタンが見ている値を取得の上、テキストボックス値をアップ
            UpDownNumber = int.Parse(m_valueText.Text, Thread.CurrentThread.CurrentCulture);
            // The typed text is stored first, so stepping starts from what is on screen, not from
            // an older property value; typed "7" with the property at 5 steps to 8, not 6.
            increaseNumber(); // 値をアップする
            // After each step, including steps made with the buttons, focus returns to the box
            // with its text selected.
            m_valueText.Focus();
            m_valueText.Select(0, 0);
            this.Dispatcher.BeginInvoke(
                new Action(m_valueText.SelectAll));
        }
        #endregion

        #region  private void setSpinBoxValueDown()
        /// <summary>
        /// ＤＯＷＮ値をセットする処理
        /// </summary>
        /// <param name="i_repeatButtonHandling">下ボタンからの呼び出しかどうか</param>
        private void setSpinBoxValueDown(bool i_repeatButtonHandling)
        {
            int valueNum = 0;
            // Same parse-only check as setSpinBoxValueUp, with its own pair of error codes.
            if ((m_valueText.Text.Length == 0)
                            || !int.TryParse(m_valueText.Text, out valueNum))
            {
                // 入力数値が数値ではない場合はそのまま帰す(エラーダイアログを表示しブレーク)

                // 下ボタンでの呼び出し出ない場合
                if (i_repeatButtonHandling == false)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("061", DtScanErrorMessageType.VALIDATE)));
                }
                else
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow, CDtScanException.GetErrorMessage("MG_SCN_0005", CDtScanException.GetErrorCode("041", DtScanErrorMessageType.VALIDATE)));
                }

                m_valueText.Focus();
                m_valueText.Select(0, 0);
                // 後からSelected状態(表示色反転)にする
                this.Dispatcher.BeginInvoke(
                    new Action(m_valueText.SelectAll));
                return;
            }

            //スピンボタンが見ている値を取得の上、テキストボックス値を下げる
            UpDownNumber = int.Parse(m_valueText.Text, Thread.CurrentThread.CurrentCulture);

            // Example: typed "50" gives 49, while typed "1" gives 2 because decreaseNumber clamps
            // to the minimum.
            decreaseNumber(); // 値を下げる
            m_valueText.Focus();
            m_valueText.Select(0, 0);
            this.Dispatcher.BeginInvoke(
                new Action(m_valueText.SelectAll));
        }
        #endregion
    }
    #endregion
}
