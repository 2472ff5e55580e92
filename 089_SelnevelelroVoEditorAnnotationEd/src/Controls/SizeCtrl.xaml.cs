/*
 * Lets the user pick a stamp font size from an editable combo box or type one, and keeps the
 * numeric size and the shown text in step. Picking a list item parses its content as an integer
 * and raises FontSizeChangedHandler. Typed text is committed on Enter, or on focus loss or
 * drop-down close when the inner text box reported an edit. hasStampFontSizeChanged parses the
 * text, cuts it to one decimal, clamps it, optionally warns and stores it; fixChangingSize then
 * syncs the list selection. setFormattedText rewrites the text and clears the edit flag, so a
 * pending edit means text changed since the last rewrite.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.iW.Common.Library.Log;
using System.Windows;
using System.Windows.Documents;
using Selnevel.elroVo.Editor.Integrate.Common;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// SizeCtrl.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtSizeCtrl : System.Windows.Controls.UserControl
    {
        /// <summary>フォントサイズ変更イベント</summary>
        internal event EventHandler FontSizeChangedHandler;
        #region メンバ変数
        /// <summary>スタンプ文字サイズ</summary>
        private double _stampFontSize;
        /// <summary>未選択時処理フラグ</summary>
        private bool _isBlankSelectUsed;
        /// <summary>コンボボックスのテキストBox</summary>
        private TextBox m_inputTextBox;
        /// <summary>テキスト変更フラグ</summary>
        private bool m_errorTextInputed;

        /// <summary>
        /// テキストに変更があったか
        /// </summary>
        private bool m_isTextChanged = false;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSizeCtrl()
        {
            InitializeComponent();
            // The empty subscriber keeps the event non-null, because the selection handler and
            // fixChangingSize raise it without a null check.
            FontSizeChangedHandler += CDtSizeCtrl_FontSizeChangedHandler;
            ShowWarningMessage = false;
        }
        #endregion
        #region プロパティ
        /// <summary>設定された文字サイズの取得</summary>
        public double StampFontSize
        {
            get { return _stampFontSize; }
            set
            {
                _stampFontSize = value;
                // Assigning the size selects the item whose text equals it, or clears the
                // selection and shows the number as text. No range check is made here, unlike
                // typed input.
                setSelectedIndex();
            }
        }
        /// <summary>
        /// ユーザーコントロールのフォントアイテムプロパティ
        /// </summary>
        /// <value>フォントアイテム</value>
        public ComboBox FontItems
        {
            get { return FontSizeComboBox; }
            set
            {
                // New items carrying only each source item's Content are created instead of moving
                // the source items, since a WPF element can have only one parent. Every source
                // entry must be a ComboBoxItem, because the foreach casts each one.
                FontSizeComboBox.Items.Clear();
                foreach (ComboBoxItem item in value.Items)
                {
                    FontSizeComboBox.Items.Add(new ComboBoxItem { Content = item.Content });
                }
            }
        }
        /// <summary>最大フォントサイズ</summary>
        public int MaxStampFontSize { get; set; }
        /// <summary>最小フォントサイズ</summary>
        public int MinStampFontSize { get; set; }
        /// <summary>未選択時処理の設定の有無</summary>
        public bool IsBlankSelectUsed
        {
            get { return _isBlankSelectUsed; }
            set
            {
                // When true, committing non-numeric text leaves the size and text unchanged;
                // hasStampFontSizeChanged clears the flag only on a commit that gets past that
                // check.
                _isBlankSelectUsed = value;
            }
        }
        /// <summary>警告メッセージ表示有無</summary>
        /// <remarks>true:警告を出す false:警告を出さない</remarks>
        public bool ShowWarningMessage { get; set; }
        #endregion
        #region メソッド
        #region イベント
        /// <summary>
        /// 文字サイズ変更処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        private void fontSizeComboBox_SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

            // A list selection is parsed as an integer, so an item such as "10.5" fails TryParse
            // and leaves the size unchanged, while the event below is still raised.
            if (FontSizeComboBox.SelectedIndex != DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED)
            {//コンボリストで選択を行った場合
                string fontSize = (FontSizeComboBox.SelectedItem as ComboBoxItem).Content.ToString();
                int selectedSize = 0;
                if (int.TryParse(fontSize, out selectedSize))
                {// 数値で取れた場合は値変更
                    _stampFontSize = selectedSize;
                    setFormattedText();
                }
            }
            else
            {// コンボリスト以外で選択を行った場合、未選択になっているため設定された値をテキスト表示する
                // When the selection becomes empty, the stored size is written back as text
                // through the dispatcher, so it runs after the current selection change has
                // finished rather than inside it.
                Action action = new Action(setFormattedText);
                this.Dispatcher.BeginInvoke(action, null);
            }

            // The event is raised for every selection change, including a change to unselected,
            // and the pending-edit flag is cleared afterwards.
            FontSizeChangedHandler(sender, e);
            m_isTextChanged=false;
        }

        /// <summary>
        /// キーダウンイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_args">イベント引数</param>
        private void fontSizeComboBox_KeyDownHandler(object i_sender, KeyEventArgs io_args)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + Selnevel.iW.Common.Library.Log.CIwLogger.WORD_DOT
                + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

            if (io_args.Key != Key.Return)
            {// Enter押下以外では処理を行わない
                return;
            }
            fixChangingSize(i_sender, io_args);
            // Marking the key handled after a warning stops the Enter press from going on to other
            // handlers.
            if (true == ShowWarningMessage && true == m_errorTextInputed)
            {// 警告メッセージを表示する場合でテキスト変更時
                io_args.Handled = true;
            }
        }

        /// <summary>
        /// フォーカス外れイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_args">イベント引数</param>
        private void fontSizeComboBox_LostFocusHandler(object i_sender, System.Windows.RoutedEventArgs io_args)
        {
            //変更があった場合のみ再処理を行う
            if (m_isTextChanged)
            {
                // Committing only on a pending edit means that leaving the box after a list pick
                // or a programmatic text rewrite does nothing.
                fixChangingSize(i_sender, io_args);
            }
        }

        /// <summary>
        /// ドロップダウンClosedイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_args">イベント引数</param>
        private void fontSizeComboBox_DropDownClosedHandler(object i_sender, EventArgs io_args)
        {
            if (m_isTextChanged)
            {
                // Closing the drop-down follows the same rule: only text typed since the last
                // rewrite is committed.
                fixChangingSize(i_sender, io_args);
            }
        }

        /// <summary>
        /// keyDown、LostFocus、DropDwonClosedイベントの処理を共通化したメソッド
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">引数</param>
        private void fixChangingSize(object i_sender, EventArgs io_args)
        {
            // hasStampFontSizeChanged has already stored the size and rewritten the text; the code
            // below runs only when the value differs from before.
            if (hasStampFontSizeChanged())
            {// フォントサイズが変更されたら
                int selectInfo = FontSizeComboBox.SelectedIndex;
                int searchResult = setSelectedIndex();
                // Setting SelectedIndex to the value it already has raises no SelectionChanged. So
                // when the combo was unselected before and still is, the event is raised here;
                // otherwise the text is reformatted.
                if (selectInfo == DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED
                    && searchResult == DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED)
                {// Indexの値で未選択を検出する
                    FontSizeChangedHandler(i_sender, io_args);
                }
                else
                {// プロパティセット後、未選択になった場合のテキスト表記
                    setFormattedText();
                }
            }
        }

        /// <summary>
        /// controlにフォーカスが行くとき
        ///   コンボリスト内のテキストボックスにGotFocusするため、コンボリストの変更の可能性がある
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        private void fontSizeComboBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The inner text box is looked up only once, so later focus events do not attach the
            // TextChanged handler a second time.
            if(null != m_inputTextBox)
            {
                // 設定済みの場合は何もせずに終了
                return;
            }

            // コンポーネント抽出子取得
            ComboBoxAutomationPeer peer = new ComboBoxAutomationPeer(this.FontSizeComboBox);
            // 子要素のコンポーネント抽出子取得
            List<AutomationPeer> peerList = peer.GetChildren();
            // The automation peer exposes the editable combo's children. Only a first child that
            // is a text box peer is used, and that peer's Owner is the TextBox itself.
            if (null != peerList && 0 < peerList.Count)
            {
                // テキストボックス以外排除
                TextBoxAutomationPeer childPeer = peerList[0] as TextBoxAutomationPeer;
                if (null != childPeer)
                {
                    // テキストボックス
                    // ※TextBoxAutomationPeerからComboBoxにアクセスするためコントロールを取得する
                    m_inputTextBox = childPeer.Owner as TextBox;
                    // The length limit comes from the resource InputComboMaxLength, read as an
                    // int, and every later text edit sets the pending-edit flag.
                    if (null != m_inputTextBox)
                    {
                        // 文字列長制限設定
                        m_inputTextBox.MaxLength = (int)FindResource("InputComboMaxLength");
                        m_inputTextBox.TextChanged += m_inputTextBox_TextChangedEventHandler;
                    }
                }
            }
        }

        /// <summary>
        /// インプットテキストボックスのテキスト変更イベント
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void m_inputTextBox_TextChangedEventHandler(object i_sender, TextChangedEventArgs i_args)
        {
            // Any text change, typed or programmatic, sets the flag; setFormattedText and the
            // selection handler clear it after their own writes.
            m_isTextChanged = true;
        }
        #endregion

        #region 共通処理
        /// <summary>
        /// 値チェックし、フォントサイズを設定する（外部アクセスによる設定の場合）
        /// </summary>
        /// <returns>フォントサイズ変更状態</returns>
        private bool hasStampFontSizeChanged()
        {
            // 入力内容取得
            string inputString = FontSizeComboBox.Text.Trim();
            double fontSize = 0;
            // 入力値数値化チェック
            bool isConverted = double.TryParse(inputString, out fontSize);
            // 変化フラグ
            bool isChanged = true;
            //エラー設定リセット
            m_errorTextInputed = false;
            // Non-numeric text, including an empty box, counts as an error. It is ignored when
            // blank selection is allowed; otherwise the stored size is used and still goes through
            // the range check.
            if (false == isConverted)
            {// 数値以外を入力した時
                m_errorTextInputed = true;
                if (true == _isBlankSelectUsed)
                {// 未選択時処理が通る場合は変更しない
                    // This return comes before the flag reset at the end, so blank selection stays
                    // allowed and the typed text stays on screen.
                    return false;
                }
                // 入力されている値に戻す
                fontSize = _stampFontSize;
            }
            else
            {            
                //小数点第2位以下切り捨て対応
                //小数点区切り文字の位置を検索する
                string decSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToString();
                int index = -1;
                if (decSeparator.Length != 0)
                {
                    index = inputString.IndexOf(decSeparator, StringComparison.CurrentCulture);                    
                }

                // Extra decimals are cut, not rounded. With "." as separator, "12.39" finds it at
                // index 2, has two digits after it, and Remove(4) leaves "12.3", parsed as 12.3. A
                // single decimal such as "12.3" is kept as parsed.
                if (index != -1)
                {
                    //入力された数値の計算
                    if (1 < inputString.Substring(index + 1).Length)
                    {//小数点以下が1桁を超えている場合は切り捨てる
                        double dNum;                       
                        // AllowDecimalPoint alone rejects signs and group separators. If this
                        // parse fails, fontSize keeps the fully parsed value.
                        if (double.TryParse(inputString.Remove(index + 2), 
                            System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.CurrentCulture, out dNum))
                        {
                            fontSize = dNum;
                        }
                    }
                }
            }
            // フォントサイズの最少値・最大値チェック
            if (fontSize < MinStampFontSize)
            {
                // Out-of-range values are clamped, not rejected, and flagged as errors. With a
                // minimum of 6 and a maximum of 72, typing 100 stores 72.
                fontSize = MinStampFontSize;
                m_errorTextInputed = true;
            }
            else if (MaxStampFontSize < fontSize)
            {
                fontSize = MaxStampFontSize;
                m_errorTextInputed = true;
            }

            if (true == ShowWarningMessage && true == m_errorTextInputed)
            {// 警告メッセージを表示する場合でテキスト変更時
                // The warning covers both non-numeric and out-of-range input.
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0094", "WANO81037");
            }

            // スタンプ文字サイズが以前と比較して変化があるか比較
            if (_stampFontSize == fontSize)
            {
                // An unchanged result still goes through the text rewrite below, so typing "12.34"
                // while the size is 12.3 reports no change but shows "12.3" again.
                isChanged = false;
            }
            else
            {
                _stampFontSize = fontSize;
            }
            setFormattedText();
            //未選択時処理フラグを戻す
            _isBlankSelectUsed = false;
            return isChanged;
        }

        /// <summary>
        /// 文字サイズを比較し、コンボボックスのSelectedIndexを設定する
        /// </summary>
        /// <returns>
        /// 文字サイズを比較し、コンボボックスのSelectedIndex</returns>
        private int setSelectedIndex()
        {
            // Matching is by string: the size is formatted with the current culture and compared
            // with each item's text, so 12 matches "12", and 10.5 matches "10.5" only where the
            // decimal separator is a point. Entries that are not ComboBoxItem are skipped.
            int uiItemsCount = FontSizeComboBox.Items.Count;
            string stampFontSizeString = _stampFontSize.ToString(System.Globalization.CultureInfo.CurrentCulture);
            for (int i = 0; i < uiItemsCount; i++)
            {
                ComboBoxItem item = FontSizeComboBox.Items[i] as ComboBoxItem;
                if (null != item)
                {
                    string itemString = item.Content.ToString();
                    if (stampFontSizeString == itemString)
                    {
                        FontSizeComboBox.SelectedIndex = i;
                        return i;
                    }
                }
            }
            const int unselected = DefEditorWindow.CONST_SELECTED_INDEX_UNSELECTED;
            FontSizeComboBox.SelectedIndex = unselected;
            // With no matching item, the number is written as text so the box still shows it.
            setFormattedText();
            return unselected;
        }

        /// <summary>
        /// 文字設定
        /// </summary>
        private void setFormattedText()
        {
            // Sizes from zero up are shown with at most one decimal, so 12.0 shows "12"; a
            // negative size empties the box.
            if (0d <= _stampFontSize)
            {
                //コンボボックスの項目に合わせて、小数点以下の表示数を小数点1桁までに変更
                FontSizeComboBox.Text = _stampFontSize.ToString("0.#", System.Globalization.CultureInfo.CurrentCulture);

                // 文字列を全選択にしておく
                Control c = FontSizeComboBox.Template.FindName("PART_EditableTextBox", FontSizeComboBox) as Control;
                // The editable part is found by its template name; when the template has none, the
                // text is still set but not selected.
                if (null != c)
                {
                    TextBox tb = c as TextBox;
                    if (null != tb)
                    {
                        tb.SelectionStart = DefAnnoCmnUi.CONST_COMBO_SELECT_ZERO_POS;
                        tb.SelectionLength = tb.Text.Length;
                    }
                }
            }
            else
            {
                FontSizeComboBox.Text = string.Empty;
            }
            // Clearing the flag after writing Text keeps this rewrite from counting as a user edit
            // for the focus-loss and drop-down handlers.
            m_isTextChanged = false;
        }
        #endregion
        #endregion


        /// <summary>
        /// CDtSizeCtrl_FontSizeChangedHandler
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">引数</param>
        private void CDtSizeCtrl_FontSizeChangedHandler(object sender, EventArgs e)
        {

        }

    }
}
