/*
 * Drives a simple search bar. It keeps the search word in the shared Status.SearchViewModel and
 * shows a placeholder text in dim gray while the box is empty and unfocused. Its dropdown is built
 * from the search histories and the property histories, with a separator between them, and the
 * text brush changes when the word starts with a known property name and a colon. Commands bound
 * from the view handle focus, text and selection changes, and the constructor subscribes to the
 * search view model and its collections so the list and colour stay current. The placeholder is
 * detected by the word equalling the initial text and the brush being DimGray together, so the
 * brush also works as a flag.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 簡易検索バーのViewと相互参照するView Model。
    /// </summary>
    public class CDtEasySearchBarViewModel : CDtUIViewModelBase
    {
        /// <summary>簡易検索文字列初期文</summary>
        private static string SEARCH_INITIAL_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0001_0003");
        /// <summary>既定の検索文字列フォントブラシ</summary>
        private readonly Brush DEFAULT_COMBO_BOX_FOREGROUND = new ComboBox().Foreground;
        /// <summary>簡易検索コンボボックス属性選択時のフォントブラシ</summary>
        private static Brush s_propertyComboBoxForeground = null;
        /// <summary>簡易検索文字列フォントブラシ</summary>
        private Brush m_easySearchForeground = Brushes.DimGray;
        /// <summary>境界用アイテム</summary>
        private CDtSearchEasyHistoryItemViewModel m_separatorItem;
        /// <summary>最後に選択したかどうか</summary>
        private bool m_isSelectEnd;

        /// <summary>簡易検索コマンド</summary>
        private ICommand m_easySearchCommand;
        /// <summary>簡易検索バーにフォーカス時のコマンド</summary>
        private ICommand m_easySearchFocusCommand;
        /// <summary>フォーカスを取得したとき実行するコマンド</summary>
        private ICommand m_gotKeyboardFocusCommand;
        /// <summary>フォーカス紛失したとき実行するコマンド</summary>
        private ICommand m_lostKeyboardFocusCommand;
        /// <summary>簡易検索文字列変更時のコマンド</summary>
        private ICommand m_textChangedCommand;
        /// <summary>簡易検索文字列選択状態変更時のコマンド</summary>
        private ICommand m_selectionChangedCommand;
        /// <summary>選択が変更されたか</summary>
        private bool m_selectionChanged = false;

        #region Property

        /// <summary>
        /// 簡易検索バーのフォーカスの色を取得、または設定します。
        /// </summary>
        public Brush EasySearchForeground
        {
            get
            {
                // The getter returns the brush reference itself. Other methods compare it to
                // Brushes.DimGray by reference to tell the placeholder apart from a typed word
                // that happens to match it.
                return this.m_easySearchForeground;
            }
            set
            {
                this.m_easySearchForeground = value;
                // The notification is raised on every assignment, even when the same brush is
                // assigned again.
                base.NotifyPropertyChanged("EasySearchForeground");
            }
        }

        /// <summary>簡易検索リストを追加、取得、または設定します</summary>
        public ObservableCollection<CDtSearchEasyHistoryItemViewModel> EasySearchLists
        {
            get
            {
                // A new collection is built on every read, so callers that index it repeatedly
                // rebuild it each time. Items are copied in order: search histories, then the
                // separator and property histories.
                ObservableCollection<CDtSearchEasyHistoryItemViewModel> returnValue = new ObservableCollection<CDtSearchEasyHistoryItemViewModel>();
                foreach (CDtSearchEasyHistoryItemViewModel item in Status.SearchViewModel.HistoryViewModel.EasySearchHistories)
                {
                    returnValue.Add(item);
                }
                // The separator is added only when property histories exist. For example, 3 search
                // histories and 2 property histories give 6 items, with the separator at index 3
                // and the property entries at 4 and 5.
                if (Status.SearchViewModel.HistoryViewModel.EasyPropertyHistories.Count > 0)
                {
                    // getSeparatorItem returns the same instance on each call, so every rebuilt
                    // list holds one shared separator object.
                    returnValue.Add(getSeparatorItem());
                    foreach (CDtSearchEasyHistoryItemViewModel item in Status.SearchViewModel.HistoryViewModel.EasyPropertyHistories)
                    {
                        returnValue.Add(item);
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// 最後に選択したかどうかを設定します。
        /// </summary>                                                                              
        public bool IsSelectEnd
        {
            get
            {
                return this.m_isSelectEnd;
            }
            set
            {
                // The setter acts as a pulse. Bindings are notified with the assigned value and
                // then with false, so the stored value always ends as false and a later assignment
                // of true notifies again.
                this.m_isSelectEnd = value;
                base.NotifyPropertyChanged("IsSelectEnd");
                this.m_isSelectEnd = false;
                base.NotifyPropertyChanged("IsSelectEnd");
            }
        }

        #endregion

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_ownerViewModel">所属している親のBrowserViewModel</param>
        public CDtEasySearchBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            :base(i_ownerViewModel)
        {
            //簡易検索文字列 初期値セット
             Status.SearchViewModel.EasySearchWord = SEARCH_INITIAL_TEXT;
            ((CDtViewModelBase)Status.SearchViewModel).PropertyChanged += searchViewModelPropertyChangedEventHandler;
            // These hooks, with the PropertyChanged subscription above, keep the colour and the
            // dropdown in step. A change to ItemProperties recomputes the brush, and either
            // history collection raising a change makes the view re-read EasySearchLists.
            Status.SearchViewModel.ItemProperties.CollectionChanged += itemPropertiesCollectionChangedEventHandler;
            Status.SearchViewModel.HistoryViewModel.EasySearchHistories.CollectionChanged += easySearchHistoriesCollectionChangedEventHandler;
            Status.SearchViewModel.HistoryViewModel.EasyPropertyHistories.CollectionChanged += easyPropertyHistoriesCollectionChangedEventHandler;
        }

        #region 簡易検索

        /// <summary>簡易検索コマンド</summary>
        public ICommand EasySearchCommand
        {
            get
            {
                if(this.m_easySearchCommand == null)
                {
                    // The command is created on first access and reused afterwards.
                    // canEasySearchExecute supplies its enabled state.
                    this.m_easySearchCommand = new CDtRelayCommand(easySearchExecute, canEasySearchExecute);
                }

                return this.m_easySearchCommand;
            }
        }

        /// <summary>
        /// 簡易検索コマンドの実行メソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void easySearchExecute(object parameter)
        {
            string searchWord = string.Empty;
            // While the placeholder is showing, the search runs with an empty word instead of the
            // placeholder text.
            if(Status.SearchViewModel.EasySearchWord.Equals(SEARCH_INITIAL_TEXT) && EasySearchForeground == Brushes.DimGray)
            {
                searchWord = string.Empty;
            }
            else
            {
                searchWord = Status.SearchViewModel.EasySearchWord;
            }

            // The invalid-word check reads EasySearchWord itself, not searchWord. When it finds a
            // problem it shows a message and clears the word, and no search command is published.
            if (this.containsErrorKeyword(this.OwnerViewModel.OwnerWindow))
            {
                return;
            }

            // コマンド実行
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.LoadSearchResultCommand, searchWord);
        }

        /// <summary>
        /// 簡易検索コマンドの実行可否を判定するメソッド
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>判定結果</returns>
        private bool canEasySearchExecute(object parameter)
        {
            bool returnValue = false;

            char[] splitChars = new char[]
                { CDtBrowserConstants.ASCII_SPACE, CDtBrowserConstants.ZENKAKU_SPACE };

            string searchWord = string.Empty;
            // This is the exact negation of the placeholder test in easySearchExecute, so
            // searchWord stays empty whenever the placeholder is shown.
            if(!Status.SearchViewModel.EasySearchWord.Equals(SEARCH_INITIAL_TEXT) || EasySearchForeground != Brushes.DimGray)
            {
                searchWord = Status.SearchViewModel.EasySearchWord;
            }

            //検索文字列が空なら実行可
            if(string.IsNullOrEmpty(searchWord))
            {
                // An empty word, including the placeholder case, leaves the command enabled,
                // matching easySearchExecute, which then searches with an empty string.
                returnValue = true;
                return returnValue;
            }

            // スペースのみの検索はしないようにする。
            string[] maStrArray = searchWord.Split(splitChars);
            Collection<string> cMaStrArray = new Collection<string>();
            // The word is split on ASCII and full-width spaces and empty pieces are dropped. For
            // example, a word of only spaces leaves 0 pieces and disables the command, while "a b"
            // leaves 2 and enables it.
            for (int i = 0; i < maStrArray.Length; i++)
            {
                if (!string.IsNullOrEmpty(maStrArray[i]))
                {
                    cMaStrArray.Add(maStrArray[i]);
                }
            }
            // スペース以外の文字列がなければ、無効なコマンド
            if (cMaStrArray.Count == 0)
            {
                // コマンド無効
                returnValue = false;
            }
            else
            {
                // コマンド有効
                returnValue = true;
            }
            return returnValue;
        }
        #endregion

        #region フォーカス

        //簡易検索バーにフォーカス時のコマンド
        public ICommand EasySearchFocusCommand
        {
            get
            {
                if(this.m_easySearchFocusCommand == null)
                {
                    // No can-execute delegate is passed here.
                    this.m_easySearchFocusCommand = new CDtRelayCommand(easySearchFocusExecute);
                }
                return this.m_easySearchFocusCommand;
            }
        }

        /// <summary>簡易検索バーにフォーカスの実行メソッド</summary>
        /// <param name="parameter"> パラメータ </param>
        private void easySearchFocusExecute(object parameter)
        {
            // タスク管理、サーバ管理、コメント変更、プロパティ変更がサーバへアクセス
            // し終わるまでフォーカスを設定しない
            if (!OwnerViewModel.CommandPublisher.ExecuteRename())
            {
                return;
            }

            // IsFocused is set only when ExecuteRename returns true. If it returns false, the
            // focus request is dropped and not retried here.
            this.IsFocused = true;
        }

        //フォーカスを取得したとき
        public ICommand GotKeyboardFocusCommand
        {
            get 
            {
                if (m_gotKeyboardFocusCommand == null)
                {
                    m_gotKeyboardFocusCommand = new CDtRelayCommand(executeGotKeyboardFocus);
                }
                return m_gotKeyboardFocusCommand;
            }
        }

        //フォーカス完了時の検索プレースホルダー色変更処理
        private void executeGotKeyboardFocus(object param)
        {
            // The placeholder is removed only when both parts of the placeholder pair hold. Real
            // text equal to the placeholder but shown in another brush is kept.
            if (Status.SearchViewModel.EasySearchWord.Equals(SEARCH_INITIAL_TEXT) && this.EasySearchForeground == Brushes.DimGray)
            {
                //簡易検索窓フォーカス時に「簡易検索窓に入力して下さい」を削除する
                Status.SearchViewModel.EasySearchWord = string.Empty;
            }

            // After the placeholder is cleared the word is empty, so this call only sets
            // IsEasyMode to true and returns. The DimGray brush stays until a text change calls it
            // again with a non-empty word.
            updateEasySearchForeground();

            // The focus command is published only while no simple search history has been loaded.
            // Later focus events skip it.
            if(Status.SearchViewModel.HistoryViewModel.EasySearchHistories.Count == 0)
            {
                // 簡易検索バーにフォーカス時、排他処理を行うので、コマンドを実行する。
                this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.SearchEasyBarFocusCommand);
            }
            Status.IsSearchMode = true;
        }

        //フォーカス紛失したとき
        public ICommand LostKeyboardFocusCommand
        {
            get 
            {
                if (m_lostKeyboardFocusCommand == null)
                {
                    m_lostKeyboardFocusCommand = new CDtRelayCommand(executeLostKeyboardFocus);
                }
                return m_lostKeyboardFocusCommand;
            }
        }

        //フォーカス紛失時の検索プレースホルダー色変更処理
        private void executeLostKeyboardFocus(object param)
        {
            if(string.IsNullOrEmpty(Status.SearchViewModel.EasySearchWord))
            {
                // The brush is set to DimGray before the text, so a foreground update started by
                // the text change already sees the placeholder pair and returns without
                // overwriting the brush.
                this.EasySearchForeground = Brushes.DimGray;
                Status.SearchViewModel.EasySearchWord = SEARCH_INITIAL_TEXT;
            }
            // IsFocused is cleared whether or not the placeholder was restored.
            this.IsFocused = false;
        }
        #endregion

        #region クエリー

        /// <summary>簡易検索文字列変更時のコマンド</summary>
        public ICommand TextChangedCommand
        {
            get
            {
                if(m_textChangedCommand == null)
                {
                    m_textChangedCommand = new CDtRelayCommand(executeTextChanged);
                }
                return m_textChangedCommand;
            }
        }

        /// <summary>簡易検索文字列変更時検索プレースホルダー色変更処理</summary>
        private void executeTextChanged(object parameter)
        {
            // The brush is recomputed for every text change.
            updateEasySearchForeground();
            // The flag is set by executeSelectionChanged when a property-history entry is picked.
            // It is consumed here, so IsSelectEnd pulses once, on the first text change after that
            // selection.
            if(this.m_selectionChanged)
            {
                this.m_selectionChanged = false;
                this.IsSelectEnd = true;
            }
        }

        /// <summary>簡易検索文字列選択状態変更時コマンド</summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (m_selectionChangedCommand == null)
                {
                    m_selectionChangedCommand = new CDtRelayCommand(executeSelectionChanged);
                }
                return m_selectionChangedCommand;
            }
        }

        /// <summary>簡易検索文字列選択状態変更時フォーカス処理</summary>
        private void executeSelectionChanged(object param)
        {
            // Indexes above the count of search histories fall past the separator. With 3 search
            // histories the separator sits at index 3, so only index 4 or above sets the flag, and
            // picking the separator itself does not.
            if(Status.SearchViewModel.SelectedEasySearchIndex > Status.SearchViewModel.HistoryViewModel.EasySearchHistories.Count)
            {
                this.m_selectionChanged = true;
            }
        }
        #endregion

        /// <summary>
        /// NG文字が含まれていないかチェックする
        /// </summary>
        /// <param name="i_window">対象のウィンドウ</param>
        /// <returns>NG文字を含んでいれば、true</returns>
        private bool containsErrorKeyword(Window i_window)
        {
            bool returnValue = false;

            if (i_window == null)
            {
                // Without a window no message can be shown, so the check reports no invalid word
                // and the search goes ahead unchecked.
                return returnValue;
            }

            // エラー表示
            if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(Status.SearchViewModel.EasySearchWord) == true)
            {
                returnValue = true;

                CDtMessageData errorData = CDtMessageBoxHelper.GetMessageData(
                    "MG_SEA_0009",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001")
                    );

                // The message box is owned by the given window.
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_window, errorData);

                // 検索ワードを空で検索
                Status.SearchViewModel.EasySearchWord = string.Empty;

                // Lost→Gorを実行しないとエラーになってしまうため
                this.IsFocused = false;
                // Focus is set to false and then true, so the view gets a fresh focus change after
                // the message box and the cleared word.
                this.IsFocused = true;
            }

            return returnValue;
        }

        /// <summary>
        /// 簡易検索バー検索ワードのフォンとカラーを更新する。
        /// </summary>
        private void updateEasySearchForeground()
        {
            // 現在の検索タブが簡易検索(初期状態)か判定
            bool isEasyMode = true;

            // 簡易検索ワード
            string tmpEasySearchWord = Status.SearchViewModel.EasySearchWord;

            // An empty word counts as simple mode, and the brush is left unchanged.
            if (string.IsNullOrEmpty(tmpEasySearchWord))
            {
                Status.SearchViewModel.IsEasyMode = isEasyMode;
                return;
            }

            // The placeholder counts as simple mode and keeps its DimGray brush.
            if (tmpEasySearchWord.Equals(SEARCH_INITIAL_TEXT) && EasySearchForeground == Brushes.DimGray)
            {
                Status.SearchViewModel.IsEasyMode = isEasyMode;
                return;
            }

            // ":"の前の文字列(属性文字列)
            string tmpSearchPropertyName = string.Empty;

            // :で区切られたか
            string[] tmpStrArray = tmpEasySearchWord.Split(new string[] { CDtBrowserConstants.ASCII_SPLIT_COLON, CDtBrowserConstants.ZENKAKU_SPLIT_COLON }, StringSplitOptions.None);

            // The text before the first colon, ASCII or full-width, is taken as a property name
            // only when a colon exists. For example, "Name:abc" gives "Name", while "abc" and
            // ":abc" give an empty name and stay in simple mode.
            if (tmpStrArray.Length > 1)
            {
                tmpSearchPropertyName = tmpStrArray[CDtBrowserConstants.FIRST_INDEX];
            }

            // 検索ワードに":"がある場合
            if (!string.IsNullOrEmpty(tmpSearchPropertyName))
            {

                // 属性の一致判定
                foreach (CDtItemProperty tmpProperty in Status.SearchViewModel.ItemProperties)
                {
                    // 検索属性名
                    string tmpSearchName = CDtBrowserConvertUtility.ItemPropertyNameToSearchPropertyName(tmpProperty.DisplayName);

                    // 検索属性にキー変換で対応する検索属性が存在しない場合は次のプロパティへ。
                    if (string.IsNullOrEmpty(tmpSearchName))
                    {
                        // Properties whose display name converts to no search name can never
                        // match, so they are skipped.
                        continue;
                    }

                    // The comparison ignores case, so "name:abc" matches a property whose search
                    // name is "Name". The first match ends the loop.
                    if (tmpSearchPropertyName.Equals(tmpSearchName, StringComparison.OrdinalIgnoreCase))
                    {
                        // 属性が一致しているため、簡易検索の初期状態ではない。
                        isEasyMode = false;
                        break;
                    }
                }
            }

            // 簡易モードかどうか
            Status.SearchViewModel.IsEasyMode = isEasyMode;

            // 簡易/詳細は活性 かつ 詳細検索ペインを使用中
            if (Status.SearchViewModel.IsEasyMode == false && Status.SearchViewModel.DetailCtrlIsEnable == true)
            {
                // The property brush is used only when a property prefix matched and
                // DetailCtrlIsEnable is true. Every other non-placeholder case gets the default
                // ComboBox foreground.
                this.EasySearchForeground = this.getPropertyForeground();
            }
            else
            {
                // 既定のフォントブラシプロパティを設定
                this.EasySearchForeground = DEFAULT_COMBO_BOX_FOREGROUND;
            }
        }

        /// <summary>
        /// 簡易検索属性フォントブラシを取得する。
        /// </summary>
        /// <returns>簡易検索属性フォントブラシを取得する。</returns>
        private Brush getPropertyForeground()
        {
            if (s_propertyComboBoxForeground == null)
            {
                // The brush is cached in a static field, so it is looked up once, from the first
                // instance's owner window, and shared by all instances. If TryFindResource finds
                // nothing or the resource is not a Brush, null is cached and returned, and the
                // lookup repeats on the next call.
                s_propertyComboBoxForeground = this.OwnerViewModel.OwnerWindow.TryFindResource("Foreground_EasySearchProperty") as Brush;
            }
            return s_propertyComboBoxForeground;
        }

        /// <summary>
        /// 境界用項目を取得する。
        /// </summary>
        /// <returns>境界用項目</returns>
        private CDtSearchEasyHistoryItemViewModel getSeparatorItem()
        {
            if (this.m_separatorItem == null)
            {
                // The separator is created once per view model and marked IsSeparator so the
                // dropdown can tell it apart from real history entries.
                m_separatorItem = new CDtSearchEasyHistoryItemViewModel();
                m_separatorItem.IsSeparator = true;
            }
            return m_separatorItem;
        }

        /// <summary>
        /// 項目の属性リストの変更イベントを処理する。
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">変更イベント引数</param>
        private void itemPropertiesCollectionChangedEventHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing item properties can change whether the current prefix matches, so
            // the brush is recomputed.
            this.updateEasySearchForeground();
        }

        /// <summary>
        /// 簡易検索履歴リストの変更イベントを処理する。
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">変更イベント引数</param>
        private void easySearchHistoriesCollectionChangedEventHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Raising the change makes the view read EasySearchLists again, which builds a fresh
            // combined list.
            base.NotifyPropertyChanged("EasySearchLists");
        }

        /// <summary>
        /// 簡易プロパティ履歴リストの変更イベントを処理する。
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">変更イベント引数</param>
        private void easyPropertyHistoriesCollectionChangedEventHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Property histories also decide whether the separator appears, so the combined list
            // is refreshed here as well.
            base.NotifyPropertyChanged("EasySearchLists");
        }

        /// <summary>
        /// 検索バーViewModelのプロパティ変更イベントを処理する。
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">変更イベント引数</param>
        private void searchViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // 簡易検索文字列
                case "EasySearchWord":
                    {
                        // The selected index refers to the combined list returned by
                        // EasySearchLists, so each bounds check and lookup below rebuilds that
                        // list.
                        CDtSearchEasyHistoryItemViewModel tmpViewModel = null;

                        //簡易検索ボックス文字列変更の場合リストの属性を初期化する。
                        if (0 <= Status.SearchViewModel.SelectedEasySearchIndex && Status.SearchViewModel.SelectedEasySearchIndex < this.EasySearchLists.Count
                            && this.EasySearchLists[Status.SearchViewModel.SelectedEasySearchIndex].DisplayName != Status.SearchViewModel.EasySearchWord)
                        {
                            // When the word no longer equals the selected entry's DisplayName, the
                            // selection is reset. For example, picking "abc" sets the word to
                            // "abc" and keeps the index, but typing "abcd" afterwards resets it.
                            Status.SearchViewModel.InitializeEasySearchIndex();
                        }

                        if (0 <= Status.SearchViewModel.SelectedEasySearchIndex && Status.SearchViewModel.SelectedEasySearchIndex < this.EasySearchLists.Count)
                        {
                            // The index is read again because InitializeEasySearchIndex may have
                            // changed it.
                            tmpViewModel = this.EasySearchLists[Status.SearchViewModel.SelectedEasySearchIndex];
                        }
                        
                        // 現在選択している一覧の文字列が指定文字列と異なる場合
                        if (tmpViewModel != null
                            && 0 <= Status.SearchViewModel.SelectedEasySearchIndex && Status.SearchViewModel.SelectedEasySearchIndex < this.EasySearchLists.Count
                            && tmpViewModel.DisplayName != Status.SearchViewModel.EasySearchWord)
                        {
                            // If the entry at the re-read index still differs from the word, the
                            // selection is reset a second time.
                            Status.SearchViewModel.InitializeEasySearchIndex();
                            break;
                        }
                        break;
                    }

                // 簡易検索モード／詳細検索モード
                case "DetailCtrlIsEnable":
                    {
                        // The brush depends on DetailCtrlIsEnable, so switching between simple and
                        // detail search recomputes it.
                        this.updateEasySearchForeground();
                        break;
                    }
            }
        }
    }
}
