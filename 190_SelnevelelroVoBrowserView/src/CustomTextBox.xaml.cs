/*
 * Provides a WPF text box with a drop-down list of completions taken from a string list supplied
 * by the caller. SetIntelliSenseList copies and sorts that list, and refreshHistory rebuilds the
 * list box's bound collection with the entries that start with the current text, ignoring case, or
 * with every entry when the text is empty. Each text change rebuilds the list and opens or closes
 * the popup, except while an IME composition is in progress; m_imeFlag tracks that state through
 * the composition handlers registered in the constructor. Down arrow opens the popup or moves
 * focus into it, Enter or a double-click copies the chosen entry into the text box, and Escape
 * closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CustomTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtCustomTextBox : UserControl
    {

        #region 履歴情報

            /// <summary>
            /// Sorted source of all candidate strings; SetIntelliSenseList replaces it as a whole,
            /// and refreshHistory reads it but never changes it.
            /// </summary>
            List<string>                            m_historyDataList;

            /// <summary>
            /// Filtered view bound as the list box's ItemsSource, so clearing and refilling it in
            /// refreshHistory is what updates the visible suggestions.
            /// </summary>
            ObservableCollection<CDtHistoryData>    m_historyDataCollection;

        #endregion

        #region フラグ

            /// <summary>
            /// IME入力中はrefreshHistoryを呼ばないように監視
            /// TextChangeEvent内で判別する
            /// </summary>
            bool m_imeFlag;

        #endregion

        #region プロパティ

            public Popup HistoryPopUp
            {
                get
                {
                    return m_historyPopup;
                }
            }

            public ListBox HistoryListBox
            {
                get
                {
                    return m_historyListBox;
                }
            }

            /// <summary>
            /// Passes straight through to the inner text box, so setting it runs the TextChanged
            /// handler and refreshes the suggestions like typed input does.
            /// </summary>
            public string Text
            {
                get
                {
                    return m_inputTextBox.Text;
                }
                set
                {
                    m_inputTextBox.Text = value;
                }
            }

            public TextBox InputTextBox
            {
                get
                {
                    return m_inputTextBox;
                }
            }

            /// <summary>
            /// Raised from the TextChanged handler with the inner text box as sender and null event
            /// args, and not raised while an IME composition is open.
            /// </summary>
            public event System.EventHandler InputTextChanged;
            
            public bool IsIntelliSenseValid
            {
                get
                {
                    return m_isIntelliSenseValid;
                }
                // Turning the feature off closes the popup at once; turning it back on does not
                // reopen it until the next text change or Down key.
                set
                {
                    this.m_isIntelliSenseValid = value;

                    if (!this.m_isIntelliSenseValid)
                    {
                        m_historyPopup.IsOpen = false;
                    }
                }
            }
            /// <summary>
            /// 入力補助機能の有効または無効を表すブール値を設定/取得します
            /// </summary>
            private bool m_isIntelliSenseValid = true;

        #endregion

        #region コンストラクタ

            public CDtCustomTextBox()
            {
                // Must run first, because the text box, popup and list box referenced below are
                // created by the XAML.
                InitializeComponent();

                m_historyDataList       = new List<string>();

                m_historyDataCollection = new ObservableCollection<CDtHistoryData>();
                
                m_historyListBox.ItemsSource = m_historyDataCollection;

                // IME半角アルファベット入力の場合入力テキスト判定
                TextCompositionManager.AddPreviewTextInputHandler(m_inputTextBox, this.OnPreviewTextInput);

                // IME入力中判定
                TextCompositionManager.AddPreviewTextInputStartHandler(m_inputTextBox, this.OnPreviewTextInputStart);
                // Start sets the IME flag, Update clears it when the composition becomes empty,
                // and PreviewTextInput clears it when text is committed, so TextChanged only
                // filters on settled text.
                TextCompositionManager.AddPreviewTextInputUpdateHandler(m_inputTextBox, this.OnPreviewTextInputUpdate);
            }

        #endregion

        #region パブリック

            public void SetFocus()
            {
                m_inputTextBox.Focus();
            }

            /// <summary>入力補助型リストの登録する</summary>
            /// <param name="i_list">入力補助型のデータ</param>
            public void SetIntelliSenseList(IList<string> i_list)
            {
                // Copying means the Sort below does not reorder the caller's list, and later
                // changes to that list do not affect the suggestions.
                List<string> l_tempList = new List<string>(i_list);

                m_historyDataList = l_tempList;

                m_historyDataList.Sort();

                // Refilters against the text already typed but leaves the popup's open state
                // unchanged.
                refreshHistory(m_inputTextBox.Text);
            }

        #endregion

        #region イベント

            /// <summary>自分自身のコントロールの読込み完了時に処理を行う</summary>
            private void loadedEventHandler(object sender, RoutedEventArgs e)
            {
                // Sizes the popup to the whole control once loaded; the SizeChanged handler keeps
                // it in step afterwards.
                m_historyPopup.Width = this.ActualWidth;
            }

        #region 入力テキストの処理

            /// <summary>下矢印キー押されたら履歴リスト表示し、KeyFocus移動させる</summary>
            private void inputTextBoxKeyDownEventHandler(object sender, KeyEventArgs e)
            {
                // The first Down press opens the popup if it has items, and a second press selects
                // the first item and moves focus into the list; with no items, or with the feature
                // off, the key is left unhandled.
                if (e.Key.Equals(Key.Down))
                {
                    if (m_isIntelliSenseValid)
                    {
                        if (!m_historyPopup.IsOpen && m_historyDataCollection.Count > 0)
                        {
                            m_historyPopup.IsOpen = true;

                            return;
                        }
                        else if (m_historyPopup.IsOpen && m_historyDataCollection.Count > 0)
                        {
                            m_historyListBox.SelectedIndex = 0;

                            m_historyListBox.Focus();

                            return;
                        }
                    }
                }
                else if (e.Key.Equals(Key.Escape))
                {
                    if (m_isIntelliSenseValid)
                    {
                        if (m_historyPopup.IsOpen)
                        {
                            m_historyPopup.IsOpen = false;

                            // Marked handled only when it actually closed the popup, so otherwise
                            // Escape still reaches outer handlers.
                            e.Handled = true;
                        }
                    }
                }
            }

            /// <summary>入力テキストが変更されたら、履歴検索処理を行う</summary>
            private void inputTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
            {
                // During composition the text holds unconfirmed characters, so both the filtering
                // and the external event are skipped until the flag clears.
                if(m_imeFlag)
                {
                    return;
                }

                if (m_isIntelliSenseValid)
                {
                    refreshHistory(m_inputTextBox.Text);

                    // For example, with the list {"apple", "Apricot", "banana"}, typing "ap"
                    // leaves two entries and opens the popup, while "x" leaves none and closes it.
                    if (m_historyDataCollection.Count > 0)
                    {
                        m_historyPopup.IsOpen = true;
                    }
                    else
                    {
                        m_historyPopup.IsOpen = false;
                    }
                }

                //If InputTextChanged IsnOt Null
                if (InputTextChanged != null)
                {
                    //External Subscribe
                    this.InputTextChanged(this.m_inputTextBox, null);
                }
            }

            /// <summary>入力テキストがフォーカス失ったら、処理を行う</summary>
            private void inputTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
            {
                if (m_isIntelliSenseValid)
                {
                    // The popup closes only when keyboard focus has left the text box and is not
                    // inside the popup, so moving focus into the list with Down keeps it open.
                    if (!m_inputTextBox.IsKeyboardFocusWithin)
                    {
                        if (!m_historyPopup.IsOpen)
                        {
                            m_historyPopup.IsOpen = false;
                        }
                        else if (!m_historyPopup.IsKeyboardFocusWithin)
                        {
                            m_historyPopup.IsOpen = false;
                        }
                    }
                }
            }

            private void inputTextBoxSizeChanged(object sender, SizeChangedEventArgs e)
            {
                // Uses the text box's new width, so the popup keeps matching it after layout
                // changes.
                m_historyPopup.Width = e.NewSize.Width;
            }

        #endregion

        #region TextInputから下記順番に呼ばれる。
        //    PreviewTextInput（開始）　入力確定によりIME解除
        //    PreviewTextInputStart    （開始）　未確定ひらがなを入力開始
        //    PreviewTextInputUpdate   （中身）　入力文字数
        //    PreviewTextInputStart    （終わり）
        //    PreviewTextInput         （終わり）
        #endregion
            /// <summary>IME入力中ではないフラグ</summary>
            private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
            {
                // IMEを解除してから、outputにセットする
                m_imeFlag = false;
                
            }
            /// <summary>IME入力中フラグ</summary>
            private void OnPreviewTextInputStart(object sender, TextCompositionEventArgs e)
            {
                m_imeFlag = true;   // IME入力中のフラグ
            }
            /// <summary>IME入力しているかどうかの判断</summary>
            private void OnPreviewTextInputUpdate(object sender, TextCompositionEventArgs e)
            {
                // An empty composition string means the pending IME text was cleared, so the flag
                // is reset and the next text change filters normally.
                if (e.TextComposition.CompositionText.Length == 0)
                {
                    // IMEが未確定字の長さ=0なら未確定字をクリアする
                    m_imeFlag = false;  // IME入力が解除された
                }
            }
        #region 履歴リストに対してのイベント処理

            /// <summary>押されたキーによって処理を行う</summary>
            private void historyListBoxPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
            {
                if (e.Key.Equals(Key.Return))
                {
                    // Enter applies the selection and is marked handled so it goes no further.
                    fixHistoryData();

                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.Escape))
                {
                    // Clears the selection before closing so no stale highlight remains when the
                    // popup reopens, then returns focus to the text box.
                    m_historyListBox.SelectedIndex = -1;

                    m_historyPopup.IsOpen = false;

                    m_inputTextBox.Focus();
                    
                    e.Handled = true;
                }
            }

            /// <summary>履歴情報リストダブルクリック時に選択情報を固定する</summary>
            private void historyListBoxPreviewMouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
            {
                fixHistoryData();
            }

            /// <summary>履歴リストがフォーカス失ったら自動的にこのリストを閉じる</summary>
            private void historyPopupLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
            {
                // Applies the same rule as the text box's lost-focus handler, so focus moving
                // between the two does not close the popup.
                if (!m_inputTextBox.IsKeyboardFocusWithin)
                {
                    if (!m_historyPopup.IsOpen)
                    {
                        m_historyPopup.IsOpen = false;
                    }
                    else if (!m_historyPopup.IsKeyboardFocusWithin)
                    {
                        m_historyPopup.IsOpen = false;
                    }
                }
            }

        #endregion

        #endregion

        #region メソッド

            /// <summary>チェック用データによって履歴検索して、そのリストを更新する</summary>
            /// <param name="i_checkData">チェック用データ</param>
            private void refreshHistory(string i_checkData)
            {
                // The collection is cleared on every call, so it always reflects only the latest
                // input; entries keep the sorted order of m_historyDataList.
                m_historyDataCollection.Clear();

                if (string.IsNullOrEmpty(i_checkData)) // チェック用データが空の場合はデータ履歴リスト一斉に表示
                {
                    foreach (string l_historyData in m_historyDataList)
                    {
                        CDtHistoryData l_history = new CDtHistoryData();

                        l_history.Name = l_historyData;

                        m_historyDataCollection.Add(l_history);
                    }
                }
                else // 検索してから表示
                {
                    foreach (string l_historyData in m_historyDataList)
                    {
                        // Prefix match ignoring case, so "AP" matches both "apple" and "Apricot",
                        // but "pp" matches neither.
                        if (l_historyData.StartsWith(i_checkData, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtHistoryData l_history = new CDtHistoryData();

                            l_history.Name = l_historyData;

                            m_historyDataCollection.Add(l_history);
                        }
                    }
                }
            }

            /// <summary>選択されてたアイテムを入力テキストに適用する</summary>
            private void fixHistoryData()
            {
                if (m_historyListBox.SelectedIndex != -1)
                {
                    // The item is read through Items at the selected index; the type check skips
                    // anything that is not a CDtHistoryData.
                    CDtHistoryData l_history = m_historyListBox.Items[m_historyListBox.SelectedIndex] as CDtHistoryData;

                    if (l_history != null)
                    {
                        // Setting Text runs the TextChanged handler right away, which rebuilds the
                        // list and may reopen the popup; the steps below then clear the selection
                        // and close it again, so they must come after this.
                        m_inputTextBox.Text = l_history.Name;
                    }
                }

                m_historyListBox.SelectedIndex = -1;

                m_historyPopup.IsOpen = false;

                m_inputTextBox.Focus();
            }
        #endregion
    }

    /// <summary>
    /// Item type shown in the suggestion list, holding one candidate string in Name.
    /// </summary>
    public class CDtHistoryData
    {
        public string Name
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            CDtHistoryData l_historyData = obj as CDtHistoryData;

            if (l_historyData == null)
            {
                return false;
            }

            // Two items are equal when their Name strings match exactly, with case counted.
            return this.Name.Equals(l_historyData.Name);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
