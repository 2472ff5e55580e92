/*
 * Drives the search dialog. It exposes next and previous commands plus an Enter-key command, and
 * turns the case and annotation check boxes into search option bits. It starts searches through
 * the annotation status view model's search object, which reports back through events subscribed
 * in the constructor. The start event sets the busy flag, wait cursor and history entry. The
 * progress event decides when the hidden progress window appears, and the found event is forwarded
 * to the work pane. The finish event closes the progress window, shows the result message and
 * restores the earlier focus. Dispose removes those subscriptions and releases the cursor and
 * progress window.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.DisplayProgressDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.SearchDialog
{
    /// <summary>
    /// 検索ダイアログのViewModel
    /// </summary>
    internal class CDtSearchDialogViewModel : CDtViewModelBase, IDisposable
    {
        #region field

        // ログ出力用クラス名文字列定義
        private const string LOG_CLASS_NAME = "CDtSearchDialogViewModel";
        // プログレス表示までの待機時間(ms)
        private const int DEFAULT_SHOW_SEARCH_DIALOG_WAIT_TIME_MS = 2000;
        // プログレスバー表示時の残り時間閾値(ms)
        private const int DEFAULT_SHOW_SEARCH_DIALOG_REMAINING_TIME_MS = 1000;
        // ワークペインのViewModel
        private CDtWorkPaneViewModel m_workPaneViewModel;
        // 検索処理中ダイアログ
        private CDtSearchProgressDialog m_searchProgressDlg;
        // 検索開始前の入力フォーカス
        private IInputElement m_beforeSearchForcus;
        // 検索開始時刻(Ticks)
        private long m_searchStartTime;
        // 検索中か
        private bool m_isSearching;
        // 待機カーソル
        private IDisposable m_duringBusyWait;
        #endregion field
        #region property

        /// <summary>
        /// 注釈アクセスクラスプロパティ
        /// </summary>
        private CDtAnnotationStatusViewModel _annotationStatusViewModel;

        /// <summary>
        /// 注釈アクセスクラス
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return _annotationStatusViewModel;
            }
            set
            {
                _annotationStatusViewModel = value;
                // Raises a change notification on every set, even for the same reference. The bool
                // properties below skip unchanged values instead.
                NotifyPropertyChanged(nameof(AnnotationStatusViewModel));
            }
        }

        /// <summary>
        /// 大文字小文字を指定するプロパティ
        /// </summary>
        private bool _isCaseSensitive;

        /// <summary>
        /// 大文字小文字を指定する
        /// </summary>
        public bool IsCaseSensitive
        {
            get
            {
                return _isCaseSensitive;
            }
            set
            {
                // Notifies only on a real change, so assigning the current value raises no
                // PropertyChanged.
                if (!_isCaseSensitive.Equals(value))
                {
                    _isCaseSensitive = value;
                    NotifyPropertyChanged(nameof(IsCaseSensitive));
                }
            }
        }

        /// <summary>
        /// 注釈情報を含めて検索するか指定するプロパティ
        /// </summary>
        private bool _isIncludeAnnotation;

        /// <summary>
        /// 注釈情報を含めて検索するか指定する
        /// </summary>
        public bool IsIncludeAnnotation
        {
            get
            {
                return _isIncludeAnnotation;
            }
            set
            {
                // searchWord reads this together with IsIncludeAnnotationEnabled; the checked
                // value alone does not add the annotation option.
                if (!_isIncludeAnnotation.Equals(value))
                {
                    _isIncludeAnnotation = value;
                    NotifyPropertyChanged(nameof(IsIncludeAnnotation));
                }
            }
        }

        /// <summary>
        /// 注釈情報を含めて検索項目が使用可能かどうかを指定するプロパティ
        /// </summary>
        private bool _isIncludeAnnotationEnabled;

        /// <summary>
        /// 注釈情報を含めて検索項目が使用可能かどうかを指定する
        /// </summary>
        public bool IsIncludeAnnotationEnabled
        {
            get
            {
                return _isIncludeAnnotationEnabled;
            }
            set
            {
                // Follows whether annotations are displayed. Because searchWord needs both this
                // and IsIncludeAnnotation, the user's checked choice survives while the option is
                // disabled and applies again once it is re-enabled.
                if (!_isIncludeAnnotationEnabled.Equals(value))
                {
                    _isIncludeAnnotationEnabled = value;
                    NotifyPropertyChanged(nameof(IsIncludeAnnotationEnabled));
                }
            }
        }

        /// <summary>
        /// 次へボタン
        /// </summary>
        private ICommand _searchWordNextCommand;

        /// <summary>
        /// 次へボタン
        /// </summary>
        public ICommand SearchWordNextCommand
        {
            get
            {
                // Created lazily on first read. The can-execute parameter is read from
                // _annotationStatusViewModel, so that field must be set before the first read.
                if (_searchWordNextCommand == null)
                {
                    // デリゲートはインスタンス参照を保持してしまうので弱参照の使用を推奨（usingで囲むなど）
                    _searchWordNextCommand = new CDtIntegrateRelayCommand(param => searchWordNextExecute(), param => canSearchWordNextExecute(),
                        _annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }
                return _searchWordNextCommand;
            }
        }

        #region private method

        /// <summary>
        /// 次を検索を実行
        /// </summary>
        private void searchWordNextExecute()
        {
            //次へ
            AnnotationStatusViewModel.Search.SearchData.SearchDirection = DtSearchDirection.Next;
            // searchWord takes no direction argument, so the direction is passed by setting it on
            // the shared search data first.
            searchWord();
        }

        /// <summary>
        /// 次を検索を実行できるか
        /// </summary>
        /// <returns></returns>
        private bool canSearchWordNextExecute()
        {
            // Blocks a second search while one runs. m_isSearching is set by the start event and
            // cleared in the finally block of the finish event.
            if (m_isSearching)
            {
                return false;
            }
            // 保護ﾓｰﾄﾞ中は、実行不可
            if (!AnnotationStatusViewModel.Common.CanExecuteExceptProtectionMode())
            {
                return false;
            }
            // 注釈編集画面以外は実行不可
            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }
            // データ合成中は実行不可
            if (!AnnotationStatusViewModel.CanModelAccess())
            {
                return false;
            }
            // 描画更新中は実行不可
            if (AnnotationStatusViewModel.IsUpdatingSource)
            {
                return false;
            }
            // 掴む描画終了前は実行不可
            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            // 検索ワードが設定されていればコマンド発行可能
            var searchWord = AnnotationStatusViewModel.Search.SearchData.SearchWord;
            bool isAcceptSearchWord = false;
            // A null or empty word is rejected without looping. Otherwise the word is accepted if
            // any character is neither a space separator nor a format character. A word of only
            // spaces or ideographic spaces is rejected, and " a" is accepted. A lone tab is
            // accepted because tab is a control character, not a space separator.
            if (!string.IsNullOrEmpty(searchWord))
            {
                foreach (char target in searchWord)
                {
                    // スペースは検索対象としない
                    UnicodeCategory category = Char.GetUnicodeCategory(target);
                    if (category != UnicodeCategory.SpaceSeparator && category != UnicodeCategory.Format)
                    {
                        // 1文字でもスペース以外を検出したら検索可能とする
                        isAcceptSearchWord = true;
                        break;
                    }
                }
            }
            return isAcceptSearchWord;
        }
        #endregion private method
        #region 前ボタン
        /// <summary>
        /// 前ボタン
        /// </summary>
        private ICommand _searchWordPreviousCommand;

        /// <summary>
        /// 前ボタン
        /// </summary>
        public ICommand SearchWordPreviousCommand
        {
            get
            {
                // Built like the next command; the two differ only in the direction set before
                // searchWord runs.
                if (_searchWordPreviousCommand == null)
                {
                    // デリゲートはインスタンス参照を保持してしまうので弱参照の使用を推奨（usingで囲むなど）
                    _searchWordPreviousCommand = new CDtIntegrateRelayCommand(param => searchWordPreviousExecute(), param => canSearchWordPreviousExecute(),
                        _annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }
                return _searchWordPreviousCommand;
            }
        }

        #region private method

        /// <summary>
        /// 前を検索を実行
        /// </summary>
        private void searchWordPreviousExecute()
        {
            //前へ
            AnnotationStatusViewModel.Search.SearchData.SearchDirection = DtSearchDirection.Previous;
            searchWord();
        }

        /// <summary>
        /// 前を検索を実行できるか
        /// </summary>
        /// <returns></returns>
        private bool canSearchWordPreviousExecute()
        {
            // Same rules as canSearchWordNextExecute, written out separately, so a change to one
            // rule set must be repeated here.
            if (m_isSearching)
            {
                return false;
            }
            // 保護ﾓｰﾄﾞ中は、実行不可
            if (!AnnotationStatusViewModel.Common.CanExecuteExceptProtectionMode())
            {
                return false;
            }
            // 注釈編集画面以外は実行不可
            if (!AnnotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
            {
                return false;
            }
            // データ合成中は実行不可
            if (!AnnotationStatusViewModel.CanModelAccess())
            {
                return false;
            }
            // 描画更新中は実行不可
            if (AnnotationStatusViewModel.IsUpdatingSource)
            {
                return false;
            }
            // 掴む描画終了前は実行不可
            if (AnnotationStatusViewModel.Common.IsGrabDragStart)
            {
                return false;
            }

            // 検索ワードが設定されていればコマンド発行可能
            var searchWord = AnnotationStatusViewModel.Search.SearchData.SearchWord;
            bool isAcceptSearchWord = false;
            if (!string.IsNullOrEmpty(searchWord))
            {
                foreach (char target in searchWord)
                {
                    // スペースは検索対象としない
                    UnicodeCategory category = Char.GetUnicodeCategory(target);
                    if (category != UnicodeCategory.SpaceSeparator && category != UnicodeCategory.Format)
                    {
                        // 1文字でもスペース以外を検出したら検索可能とする
                        isAcceptSearchWord = true;
                        break;
                    }
                }
            }
            return isAcceptSearchWord;
        }
        #endregion private method

        #endregion 前ボタン
        #region PreviewKeyDown

        /// <summary>
        /// PreviewKeyDown操作時のコマンド
        /// </summary>
        private ICommand _previewKeyDownCommand;

        /// <summary>
        /// PreviewKeyDown操作時のコマンド取得
        /// </summary>
        public ICommand PreviewKeyDownCommand
        {
            get
            {
                // Uses the single-argument relay command constructor, so it has no can-execute
                // check. The raw trigger parameter is passed straight to previewKeyDownExecute.
                if (_previewKeyDownCommand == null)
                {
                    // デリゲートはインスタンス参照を保持してしまうので弱参照の使用を推奨（usingで囲むなど）
                    _previewKeyDownCommand = new CDtIntegrateRelayCommand(previewKeyDownExecute);
                }
                return _previewKeyDownCommand;
            }
        }

        /// <summary>
        /// PreviewKeyDown操作時のハンドラ
        /// </summary>
        /// <param name="i_parameter"></param>
        private void previewKeyDownExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.previewKeyDownExecute", "Argument1 = {0}", i_parameter);
                // キー押下ハンドラのパラメータを解析
                var eventArgs = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);
                // The trigger parameter is unwrapped into RoutedEventArgs. Only Enter is handled;
                // other keys pass through untouched.
                if (AnnotationStatusViewModel.UI.IsKeyDownEnter(eventArgs))
                {
                    // ENTERキーの状態取得
                    var isCtrl = AnnotationStatusViewModel.UI.IsModifiersCtrl();
                    var isShift = AnnotationStatusViewModel.UI.IsModifiersShift();
                    var isAlt = AnnotationStatusViewModel.UI.IsModifiersAlt();

                    // Modifier state is read when the key is pressed and passed on so
                    // executeSearchWord can pick the direction. Enter is marked handled afterwards
                    // even if no search ran, so later handlers that skip handled events ignore it.
                    executeSearchWord(isCtrl, isShift, isAlt, eventArgs);

                    // ENTERキーコマンドはここで終了
                    eventArgs.Handled = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.previewKeyDownExecute");
            }
        }

        #endregion PreviewKeyDown
        #endregion property

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSearchDialogViewModel(
            CDtAnnotationStatusViewModel i_annotationStatusViewModel,
            CDtWorkPaneViewModel i_workPaneViewModel,
            string i_searchWord)
        {
            // Assigned through the property, so PropertyChanged fires.
            AnnotationStatusViewModel = i_annotationStatusViewModel;
            m_workPaneViewModel = i_workPaneViewModel;

            // 検索情報のアクセスが手に入るため、CDtSearchDataを新規作成する
            AnnotationStatusViewModel.Search.SearchData = new CDtSearchData();
            // Each new dialog view model replaces the search data on the shared status object, so
            // direction and options start fresh. A null word becomes empty, which leaves both
            // commands disabled until a word is typed.
            var searchWord = string.Empty;
            if (i_searchWord != null)
            {
                searchWord = i_searchWord;
            }
            // 初期値設定
            AnnotationStatusViewModel.Search.SearchData.SearchWord = searchWord;
            // Annotation inclusion defaults to checked. Its enabled state starts from whether
            // annotations are currently displayed and is kept in step by the change handler
            // subscribed below.
            IsIncludeAnnotation = true;
            IsIncludeAnnotationEnabled = AnnotationStatusViewModel.Common.DisplayedAnnotation;

            // These subscriptions bind this instance to the status view model's events. Dispose
            // removes the same handlers; until then this instance keeps receiving every search
            // event raised there.
            AnnotationStatusViewModel.Search.SearchStarted += searchManagerStartedEventHandler;
            AnnotationStatusViewModel.Search.SearchProgressChanged += searchManagerProgressEventHandler;
            AnnotationStatusViewModel.Search.SearchFinished += searchManagerFinishedEventHandler;

            AnnotationStatusViewModel.Search.SearchFound += searchManagerSearchFoundEventHandler;

            AnnotationStatusViewModel.Common.DisplayAnnotationChanged += commonAccessDisplayAnnotationChangedEventHandler;
        }

        #region IDisposableインタフェース実装

        /// <summary>
        /// IDisposableインタフェース
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDispose Pattern
        /// </summary>
        /// <param name="i_disposing">Disposeから手動で呼ばれた場合はtrue、ファイナライザから呼ばれた場合はfalse</param>
        protected virtual void Dispose(Boolean i_disposing)
        {
            // Only the managed path does work. Handlers are removed before the status reference is
            // cleared, because the removal goes through that reference.
            if (i_disposing)
            {
                if (AnnotationStatusViewModel != null)
                {
                    // イベントハンドラ解除
                    AnnotationStatusViewModel.Common.DisplayAnnotationChanged -= commonAccessDisplayAnnotationChangedEventHandler;

                    AnnotationStatusViewModel.Search.SearchStarted -= searchManagerStartedEventHandler;
                    AnnotationStatusViewModel.Search.SearchProgressChanged -= searchManagerProgressEventHandler;
                    AnnotationStatusViewModel.Search.SearchFinished -= searchManagerFinishedEventHandler;

                    AnnotationStatusViewModel.Search.SearchFound -= searchManagerSearchFoundEventHandler;
                    // Cleared after unsubscribing, so a repeated Dispose skips this whole block.
                    _annotationStatusViewModel = null;

                    if (m_duringBusyWait != null)
                    {
                        m_duringBusyWait.Dispose();
                        m_duringBusyWait = null;
                    }
                }

                // The progress window is disposed whether or not the status view model is still
                // set.
                if (m_searchProgressDlg != null)
                {
                    m_searchProgressDlg.Dispose();
                    m_searchProgressDlg = null;
                }
            }
        }
        #endregion IDisposableインタフェース実装

        public override string ToString()
        {
            // Labels and values are appended with no separator between the entries.
            StringBuilder builder = new StringBuilder();
            builder.Append("AnnotationStatusViewModel : ").Append(AnnotationStatusViewModel);
            builder.Append("IsCaseSensitive : ").Append(IsCaseSensitive);
            builder.Append("IsIncludeAnnotation : ").Append(IsIncludeAnnotation);
            builder.Append("IsIncludeAnnotationEnabled : ").Append(IsIncludeAnnotationEnabled);

            return builder.ToString();
        }

        #region private method

        /// <summary>
        /// すぐ前/次を検索を実行
        /// </summary>
        private void executeSearchWord(bool i_isControl, bool i_isShift, bool i_isAlt, object i_executeData)
        {
            // Shift picks previous and no Shift picks next. The !(!ctrl && alt) test skips Alt
            // pressed without Ctrl. Enter, Shift+Enter and Ctrl+Alt+Enter search; Alt+Enter and
            // Alt+Shift+Enter do nothing. CanExecute applies the same rules as the buttons.
            if (i_isShift)
            {
                if (!(!i_isControl && i_isAlt) && SearchWordPreviousCommand.CanExecute(null))
                {
                    // 前へ
                    SearchWordPreviousCommand.Execute(null);
                    return;
                }
            }
            else
            {
                if (!(!i_isControl && i_isAlt) && SearchWordNextCommand.CanExecute(null))
                {
                    // 次へ
                    SearchWordNextCommand.Execute(null);
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// 検索を実行
        /// </summary>
        private void searchWord()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.searchWord", string.Empty);

                var isSearching = false;
                // A search starts only if no annotation is being dragged, no rectangle selection
                // is in progress, and the mode is not temporary signature selection. Otherwise the
                // method only logs.
                if (!m_workPaneViewModel.IsDraggingAnnotation()
                        && !m_workPaneViewModel.IsSelectingRect
                        && AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectTemporarySignature)
                {
                    isSearching = true;
                }

                // Focus is captured before editing is ended or anything else moves it, so the
                // finish handler can restore it.
                if (isSearching == true)
                {
                    //Search開始する前にフォーカスを記憶しておく
                    m_beforeSearchForcus = Keyboard.FocusedElement;

                    // 編集ﾓｰﾄﾞ解除
                    AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();
                    // 「カーソル移動禁止」を戻す
                    m_workPaneViewModel.FixCursorKeyMove(false);

                    // 検索オプション変更
                    if (IsCaseSensitive)
                    {
                        // Each option bit is set with OR or cleared with AND-NOT. This leaves
                        // other bits untouched and means a value from an earlier search cannot
                        // carry over.
                        AnnotationStatusViewModel.Search.SearchData.SearchOption |= DtSearchOption.CaseSensitive;
                    }
                    else
                    {
                        AnnotationStatusViewModel.Search.SearchData.SearchOption &= ~DtSearchOption.CaseSensitive;
                    }

                    // Annotations are included only when the option is both enabled and checked.
                    // Being unchecked, or checked while annotations are hidden, clears the bit.
                    if (IsIncludeAnnotationEnabled && IsIncludeAnnotation)
                    {
                        AnnotationStatusViewModel.Search.SearchData.SearchOption |= DtSearchOption.IncludeAnnotation;
                    }
                    else
                    {
                        AnnotationStatusViewModel.Search.SearchData.SearchOption &= ~DtSearchOption.IncludeAnnotation;
                    }

                    // 検索実行
                    AnnotationStatusViewModel.Search.SearchWord();

                    // 表示される領域の右上座標を取得する
                    var viewArea = AnnotationStatusViewModel.Common.GetManuscriptWorkPaneGetViewportArea();

                    // Viewport width is right minus left, scaled by zoom. For example, a 400-unit
                    // viewport at zoom 1.5 gives 600. The point (width, 0) is the top right
                    // corner, which is converted to a screen position to anchor the progress
                    // window.
                    var areaRight = viewArea.Right - viewArea.Left;
                    // 表示倍率で補正する
                    areaRight = (areaRight * AnnotationStatusViewModel.Common.Zoom);

                    var right = new Point(areaRight, 0);
                    // 検索プログレス表示場所の座標算出
                    var dialogBasePos = AnnotationStatusViewModel.Common.GetDIPPositionToScreen(right);
                    // The page count and screen anchor size and place the progress window, and the
                    // search object's SearchWordCancel member is handed to it.
                    int pageCount = AnnotationStatusViewModel.Common.PageCount;
                    // 検索処理中ダイアログを生成する
                    m_searchProgressDlg = new CDtSearchProgressDialog(
                                                pageCount,
                                                dialogBasePos,
                                                AnnotationStatusViewModel.Search.SearchWordCancel);

                    // The window is owned by the current thread's window. The start time in ticks
                    // feeds the delay check in the progress handler, which reads IsHide to decide
                    // when to reveal it.
                    m_searchProgressDlg.Owner = CDtUIUtility.GetCurrentThreadWindow();
                    m_searchStartTime = DateTime.Now.Ticks;
                    m_searchProgressDlg.HideShowWindow();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.searchWord", string.Empty);
            }
        }

        #endregion private method

        #region event handler

        /// <summary>
        /// 検索機能が開始した時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="i_searchData">検索データ</param>
        /// <param name="i_isContinuousSearch">連続検索か</param>
        private void searchManagerStartedEventHandler(CDtSearchData i_searchData, bool i_isContinuousSearch)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.searchManagerStartedEventHandler", "Argument = {0}, {1}", i_searchData, i_isContinuousSearch);
                // The busy flag disables both commands through their can-execute checks. The pane
                // stays guarded until the finish handler clears it.
                m_isSearching = true;
                AnnotationStatusViewModel.Common.GuardingPane = true;
                // An earlier wait cursor is disposed before a new one is taken, so overrides do
                // not pile up across searches.
                if (m_duringBusyWait != null)
                {
                    m_duringBusyWait.Dispose();
                }
                // Disposing the returned object restores the cursor; the progress, finish and
                // Dispose paths all do this.
                m_duringBusyWait = AnnotationStatusViewModel.UI.SetOverrideCursorWait();

                // This is the window's combo box history callback. It is null before the window
                // registers it and after the window is disposed.
                if (m_addSearchHistoryHandler != null)
                {
                    m_addSearchHistoryHandler();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.searchManagerStartedEventHandler", string.Empty);
            }
        }

        /// <summary>
        /// 検索機能の進捗状態を通知するイベントハンドラ
        /// </summary>
        /// <param name="i_searchData">検索データ</param>
        /// <param name="i_progress">進捗状態（％）</param>
        /// <param name="i_pageNumber">ページ番号（0～）</param>
        /// <param name="i_pageCount">ドキュメント全ページ数</param>
        private void searchManagerProgressEventHandler(CDtSearchData i_searchData, int i_progress, int i_pageNumber, int i_pageCount)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.searchManagerProgressEventHandler", "Argument = {0},{1},{2}", i_searchData, i_progress, i_pageNumber);
                if (m_searchProgressDlg != null)
                {
                    // While hidden, the window appears only after 2000 ms have passed, and only if
                    // the remaining percent is at least progress × 1000 / 2000 in integer math. At
                    // 60%, 40 remaining beats a threshold of 30, so it shows. At 67%, 33 remaining
                    // meets 33 and it shows. From 68% on, it stays hidden because the search is
                    // nearly done.
                    if (m_searchProgressDlg.IsHide)
                    {
                        // 検索開始から待機時間が経過した場合
                        if (((DateTime.Now.Ticks - m_searchStartTime) / TimeSpan.TicksPerMillisecond) >= DEFAULT_SHOW_SEARCH_DIALOG_WAIT_TIME_MS)
                        {
                            // 残りの進捗（％）
                            var rest = 100 - i_progress;

                            // 閾値となる進捗（％）を算出
                            int tmpRemaining = (i_progress * DEFAULT_SHOW_SEARCH_DIALOG_REMAINING_TIME_MS) / DEFAULT_SHOW_SEARCH_DIALOG_WAIT_TIME_MS;
                            if (rest >= tmpRemaining)
                            {
                                // Once the progress window is shown, the wait cursor is released.
                                m_searchProgressDlg.IsHide = false;

                                // プログレスバーが表示されたらマウスポインタを戻す
                                if (m_duringBusyWait != null)
                                {
                                    m_duringBusyWait.Dispose();
                                    m_duringBusyWait = null;
                                }
                            }
                        }
                    }
                    // Updates run on every progress event once the window is visible, including
                    // the event that revealed it.
                    if (!m_searchProgressDlg.IsHide)
                    {
                        // Page numbers arrive counted from 0, so one is added for display: page 0
                        // of 12 shows as 1 of 12.
                        m_searchProgressDlg.UpdatePage(i_pageNumber + 1, i_pageCount);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.searchManagerProgressEventHandler", string.Empty);
            }
        }

        /// <summary>
        /// 検索機能が終了した時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="i_searchData">検索データ</param>
        /// <param name="i_result">検索結果</param>
        /// <param name="i_exception">例外情報</param>
        private void searchManagerFinishedEventHandler(CDtSearchData i_searchData, DtSearchResults i_result, Exception i_exception)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.searchManagerFinishedEventHandler", "Argument = {0},{1}", i_searchData, i_result);
                // Closed and cleared here; searchWord creates a new one for each search.
                if (m_searchProgressDlg != null)
                {
                    m_searchProgressDlg.Close();
                    m_searchProgressDlg = null;
                }

                // 描画中のマウスポインタを通常に戻す
                // 検索が完了したらマウスポインタを戻す
                if (m_duringBusyWait != null)
                {
                    m_duringBusyWait.Dispose();
                    m_duringBusyWait = null;
                }
                // 現在ページを表示領域に入れる
                AnnotationStatusViewModel.Common.BringIntoViewCurrentPage();
                var ownerWin = CDtUIUtility.GetCurrentThreadWindow();
                Window searchWindow = null;
                // Finds the dialog by scanning the windows owned by the current thread's window
                // for one whose DataContext is this view model. If none matches, searchWindow
                // stays null and is passed as the message owner that way.
                foreach (Window win in ownerWin.OwnedWindows)
                {
                    if (this.Equals(win.DataContext))
                    {
                        searchWindow = win;
                        break;
                    }
                }
                // 検索完了のメッセージボックスを表示
                switch (i_result)
                {
                    // Each result picks its own message key; NotFound and Completed carry no code.
                    case DtSearchResults.NotFound:
                        // 見つからなかった
                        CDtShowMessageBox.ShowMessageBoxWithOwner(
                            searchWindow,
                            "MG_ANO_0123",
                            string.Empty);
                        break;
                    case DtSearchResults.Completed:
                        // 最後まで検索した
                        CDtShowMessageBox.ShowMessageBoxWithOwner(
                            searchWindow,
                            "MG_ANO_0124",
                            string.Empty);
                        break;
                    case DtSearchResults.Error:
                        // エラー
                        var ex = i_exception;
                        // An Error result with no exception shows no message.
                        if (ex != null)
                        {
                            var code = "WANO70600";
                            // メモリ不足例外か判定
                            var isNotEnoughMemoryOrMemoryDeficiencyException = CDtEAnalysis.IsNotEnoughMemoryException(ex);
                            // The general out-of-memory check runs first; the library-specific
                            // check, which can rewrite the code through ref, runs only if the
                            // first returns false.
                            if (!isNotEnoughMemoryOrMemoryDeficiencyException)
                            {
                                // CPDFL APIのメモリ不足例外判定
                                isNotEnoughMemoryOrMemoryDeficiencyException = CDtErrorAnalysis.IsNotEnoughMemoryCPDFLAPIException(ex, ref code);
                            }
                            // Memory exhaustion shows its own message with the default or
                            // rewritten code. Any other failure replaces the code and uses a
                            // separate message.
                            if (isNotEnoughMemoryOrMemoryDeficiencyException)
                            {
                                CDtShowMessageBox.ShowMessageBoxWithOwner(
                                    searchWindow,
                                    "MG_ANO_0104",
                                    code);
                            }
                            else
                            {
                                // エンジンエラー
                                code = "EANO70601";
                                CDtShowMessageBox.ShowMessageBoxWithOwner(
                                    searchWindow,
                                    "MG_ANO_0063",
                                    code);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Focus moves to the last focusable element inside the search window, but only
                // when the window was found.
                if (searchWindow != null)
                {
                    searchWindow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
                }
            }
            finally
            {
                // The finally block always unguards the pane, restores the focus captured in
                // searchWord and clears m_isSearching. This re-enables the commands even if
                // showing a message throws.
                AnnotationStatusViewModel.Common.GuardingPane = false;

                // 検索開始時の入力フォーカスを記憶していたら、検索終了時に入力フォーカスをもどす
                if (m_beforeSearchForcus != null)
                {
                    // Focus is restored once. The reference is cleared so the next search captures
                    // its own.
                    m_beforeSearchForcus.Focus();
                    m_beforeSearchForcus = null;
                }
                m_isSearching = false;

                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.searchManagerFinishedEventHandler", string.Empty);
            }
        }

        /// <summary>
        /// 検索文字がヒットしたことを通知するイベントハンドラ
        /// </summary>
        /// <param name="i_searchData">検索データ</param>
        /// <param name="i_target">検索対象</param>
        /// <param name="i_pageNumber">ページ番号（0～）</param>
        /// <param name="i_foundObject">ヒット対象</param>
        private void searchManagerSearchFoundEventHandler(CDtSearchData i_searchData, DtSearchTargets i_target, int i_pageNumber, object i_foundObject)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.searchManagerSearchFoundEventHandler", string.Empty);
                // Hits are passed straight to the work pane view model; this class adds only
                // logging around the call.
                m_workPaneViewModel.SearchManager_SearchFoundEventHandler(i_searchData, i_target, i_pageNumber, i_foundObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.searchManagerSearchFoundEventHandler", string.Empty);
            }
        }

        /// <summary>
        /// アノテーション情報が変更されることを通知するイベントハンドラ
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void commonAccessDisplayAnnotationChangedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSearchDialogViewModel.commonAccessDisplayAnnotationChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Follows annotation display changes for the enabled state only; the user's
                // checked value is left alone.
                IsIncludeAnnotationEnabled = AnnotationStatusViewModel.Common.DisplayedAnnotation;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSearchDialogViewModel.commonAccessDisplayAnnotationChangedEventHandler");
            }
        }
        #endregion event handler
        /// <summary>
        /// 検索コントロールに検索履歴を登録するハンドラー型の定義
        /// </summary>
        internal delegate void AddSearchHistoryHandlerDelegate();
        /// <summary>
        /// 検索履歴を登録するデリゲートのハンドラ
        /// </summary>
        private AddSearchHistoryHandlerDelegate m_addSearchHistoryHandler;
        /// <summary>
        /// 検索コントロールに検索履歴を登録するデリゲートのハンドラーの設定または削除
        /// 検索開始時に、入力値を検索コントロールの履歴として保持する
        /// </summary>
        /// <param name="i_handler"></param>
        internal void SetAddSearchHistoryHandler(AddSearchHistoryHandlerDelegate i_handler)
        {
            // Passing null removes the callback, as the window's Dispose does; the start handler
            // checks for null before calling it.
            m_addSearchHistoryHandler = i_handler;
        }
    }
}
