/*
 * Hosts the search dialog window. The constructor builds a CDtSearchWindowViewModel from the
 * caller's logic and condition data, makes it the DataContext, adopts its command bindings and
 * window settings, and wires activation handlers before it initializes the preview pane. The view
 * model closes the window by raising its CloseView event. While a message box belongs to another
 * window, activation is redirected to that window by swapping between an Activated handler and a
 * GotKeyboardFocus handler. Size changes keep the view model's preview pane maximum width tied to
 * the file list border. Dispose unhooks events, clears DataContexts and disposes the view model
 * once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Dialog
{
    public sealed partial class CDtSearchWindow : Window, IDtBrowserWindow, IDisposable
    {
        #region member variable

        /// <summary>
        /// Created in the constructor and made the DataContext; Dispose disposes it and sets it to
        /// null.
        /// </summary>
        private CDtSearchWindowViewModel   m_searchWindowViewModel;
        /// <summary>
        /// Window state recorded at the last accepted size change, compared with the current state
        /// to detect a restore from Maximized to Normal. It starts at the default WindowState
        /// value, which is Normal.
        /// </summary>
        private WindowState                m_beforeWindowState;
        /// <summary>
        /// Taken from i_logic.Agent.OwnerWindow. activatedHandler searches its owned windows, and
        /// Dispose clears it.
        /// </summary>
        private Window                     m_ownerWindow;
        /// <summary>
        /// Edit box last set through EditBoxControl or found by SetCurrentEditBox.
        /// </summary>
        private UserControl                m_editBox;
        /// <summary>
        /// Guards Dispose so its cleanup runs only once.
        /// </summary>
        private bool                       m_disposed;
        #endregion

        #region property
        public Window OwnerWindow 
        { 
            get { return m_ownerWindow; } 
        }

        public CDtFileListViewPane FileListViewPane
        {
            get { return this.m_fileListViewPane; }
        }

        public UserControl PreviewPaneControl
        {
            get { return this.m_previewPane; }
        }

        public UserControl SearchPaneControl
        {
            get { return this.m_searchPane; }
        }

        public UserControl FileListViewPaneControl
        {
            get { return this.m_fileListViewPane; }
        }

        public UserControl PropertyPaneControl
        {
            // Always null; this window exposes no property pane.
            get { return null; }
        }
        
        public UserControl EditBoxControl
        {
            get
            {
                return m_editBox;
            }
            set
            {
                m_editBox = value;
                // Every assignment is logged, including an assignment of null.
                CDtDefines.Logger.LogComment(1u, "CDtSearchWindow.EditBox setted [{0}].", m_editBox);
            }
        }

        public void SetCurrentEditBox()
        {
            // Looks up the edit box of the focused item in the file list pane or the preview pane.
            CDtEditBox editBox = CDtViewGetUtility.GetFocusedItemEditBox(m_fileListViewPane, m_previewPane);

            // When no item edit box is focused, the previous edit box is kept rather than cleared.
            if (editBox != null)
            {
                m_editBox = editBox;
            }
            else
            {
                // do nothing.
            }
        }

        public DtBrowserType Type
        {
            // Fixed to Search for this window.
            get { return DtBrowserType.Search; }
        }
        #endregion

        #region public function
        /// <summary>
        /// CDtSearchWindow コンストラクタ
        /// </summary>
        /// <param name="i_logic">ビューモデル ロジック</param>
        /// <param name="i_conditionData">検索条件データ</param>
        public CDtSearchWindow(CDtLogicViewModel i_logic, CDtSearchConditionData i_conditionData) : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A null logic throws ArgumentNullException before anything else is used; the
                // finally block still logs the function end.
                if (null == i_logic)
                {
                    throw new ArgumentNullException("i_logic", "Argument i_logic is null.");
                }

                m_ownerWindow = i_logic.Agent.OwnerWindow;

                InitializeComponent();
                
                // Created after InitializeComponent, so the named panes already exist when the
                // view model receives this window.
                m_searchWindowViewModel = new CDtSearchWindowViewModel(this, i_logic, i_conditionData);
                // Dispose removes this subscription again.
                m_searchWindowViewModel.CloseView += new EventHandler<EventArgs>(this.closeEventHandler);

                // 検索ウィンドウの実行種別を引継ぎ
                if (!DtSearchExecuteType.Normal.Equals(i_logic.Agent.Browser.Status.SearchViewModel.ExecuteType))
                {
                    // A non-Normal execute type on the browser's search view model is copied to
                    // this window and then reset to Normal on the browser, so it is handed to this
                    // one search window only.
                    m_searchWindowViewModel.Status.SearchViewModel.ExecuteType = i_logic.Agent.Browser.Status.SearchViewModel.ExecuteType;

                    i_logic.Agent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.Normal;
                }

                // XAML bindings resolve against this view model from here on.
                DataContext = m_searchWindowViewModel;

                // The view model's command bindings are added to the window, so commands raised
                // inside the window reach its handlers.
                CommandBindings.AddRange(m_searchWindowViewModel.CommandBindings);
                
                // ウィンドウの位置、サイズを設定ファイルから読み込む
                m_searchWindowViewModel.LoadWindowSettingFile();

                Icon = CDtBrowserImageUtility.GetSearchUIIcon();

                Activated += new EventHandler(this.activatedHandler);
                Deactivated += new EventHandler(this.searchWindowDeactivatedHandler);

                // The preview pane is initialized last, after the DataContext and window settings
                // are in place.
                m_previewPane.Initialize(this);
            }
            finally
            {
                // Runs both on success and when the constructor throws, so every start log has a
                // matching end log.
                CDtDefines.Logger.LogFunctionEnd(
                this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion // public function

        #region event handler
        /// <summary>
        /// Hides Window.Show with new, so this logic applies only when Show is called through a
        /// CDtSearchWindow reference, not through a Window reference.
        /// </summary>
        public new void Show()
        {
            try
            {
                // A visible but inactive window is brought forward instead of being shown again: a
                // minimized one is restored to Normal, otherwise it is activated. A hidden window,
                // or one that is already active, goes to base.Show().
                if (this.IsVisible && !IsActive)
                {
                    if (WindowState.Minimized.Equals(WindowState))
                    {
                        WindowState = WindowState.Normal;
                    }
                    else
                    {
                        Activate();
                    }
                }
                else
                {
                    base.Show();
                }
            }
            catch (Exception err)
            {
                // Exceptions from showing or activating are logged and not rethrown, so callers
                // never see them.
                CDtDefines.Logger.LogErrorException(err);
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // The preview pane receives the new state before the base handler raises StateChanged.
            m_previewPane.OnWindowStateChanged(WindowState);
            
            base.OnStateChanged(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs i_e)
        {
            if (null != i_e)
            {
                // When ExecuteRename consumes the key, the event is marked handled and the base
                // handler is skipped, so the key goes no further.
                if (CDtViewUtility.ExecuteRename(this, i_e.Key))
                {
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewKeyDown(i_e);
        }

        private void activatedHandler(object i_sender, EventArgs i_e)
        {
            // Without an owner window, neither the modal redirect nor the message box redirect
            // takes place.
            if (null != m_ownerWindow)
            {
                Window modalActivedWindow = CDtViewGetUtility.GetWindowExceptSearchInOwnedWindows(
                                                                        m_ownerWindow, 0, this);

                // 同じアプリケーション内でモーダルのウィンドウが開いている場合、そちらをアクティブにする
                if (null != modalActivedWindow && CDtBrowserCheckUtility.IsModal(modalActivedWindow))
                {
                    // A modal window under the same owner takes activation back from this window.
                    modalActivedWindow.Activate();
                }

                // SearchWindowを含むアプリケーションのメッセージボックス表示中に
                // SearchWindowがアクティブになったときはメッセージボックスをアクティブにする。
                if (CDtBrowserMessageBoxHelper.IsShowMessageBox)
                {
                    // メッセージボックスを表示しているウィンドウをアクティブにする
                    CDtBrowserDialogOwnerWindowInfo dialogOwnerWindowInfo
                        = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as CDtBrowserDialogOwnerWindowInfo;

                    Window ownerWindow = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as Window;

                    // ownerWindow is the message box owner cast to Window, so the second test
                    // passes whenever that owner is not itself a CDtSearchWindow, including when
                    // it is a CDtBrowserDialogOwnerWindowInfo and the cast gives null. After the
                    // swap, activatedHandler is detached and searchWindowGotKeyboardFocusHandler
                    // takes over until it finds no message box owner to activate.
                    if ((null != dialogOwnerWindowInfo && !(dialogOwnerWindowInfo.OwnerWindow is CDtSearchWindow))
                        || !(ownerWindow is CDtSearchWindow))
                    {
                        // ウィンドウアクティブ時の検索ウィンドウのアクティブ化を禁止する
                        Activated -= new System.EventHandler(this.activatedHandler);

                        // 別ウィンドウがアクティブになったときのメッセージボックスのアクティブ化を許可する
                        this.GotKeyboardFocus += this.searchWindowGotKeyboardFocusHandler;
                    }
                }
            }
        }

        private void searchWindowDeactivatedHandler(object sender, EventArgs e)
        {
            // Every loss of activation calls ExecuteRename with this window and no key.
            CDtViewUtility.ExecuteRename(this);
        }

        /// <summary>
        /// ウィンドウがアクティブになったときのメッセージボックスのアクティブ化を許可する.
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void searchWindowGotKeyboardFocusHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            // Stays null when no message box is shown or when the message box owner is a search
            // window; that null path ends the redirect below.
            Window messageBoxOwnerWindow = null;
            // SearchWindowを含むアプリケーションのメッセージボックス表示中に
            // SearchWindowがアクティブになったときはメッセージボックスをアクティブにする。
            if (CDtBrowserMessageBoxHelper.IsShowMessageBox)
            {
                CDtBrowserDialogOwnerWindowInfo dialogOwnerWindowInfo
                    = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as CDtBrowserDialogOwnerWindowInfo;
                Window ownerWindow = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as Window;

                // A dialog owner info whose owner is not a search window is used first. Otherwise
                // the Window cast is used when it is not a search window; a null cast also passes
                // that test, so messageBoxOwnerWindow stays null.
                if (null != dialogOwnerWindowInfo && !(dialogOwnerWindowInfo.OwnerWindow is CDtSearchWindow))
                {
                    messageBoxOwnerWindow = dialogOwnerWindowInfo.OwnerWindow;
                }
                else if (!(ownerWindow is CDtSearchWindow))
                {
                    messageBoxOwnerWindow = ownerWindow;
                }
            }
            // ※メッセージボックスが表示されていない場合、
            //   PreviewKeyDown（PreviewMouseDown）イベント処理でウィンドウのアクティブ化を行うので、
            //   ここではアクティブ化を行わないようにすることで重複処理を防ぎ画面の点滅を防止する。

            // メッセージボックスを表示しているウィンドウをアクティブにする
            if (null != messageBoxOwnerWindow)
            {
                // Activate is skipped when the owner is already active.
                if (!messageBoxOwnerWindow.IsActive)
                {
                    messageBoxOwnerWindow.Activate();
                }
            }
            else
            {
                // Undoes the swap made in activatedHandler: this handler detaches itself and
                // activatedHandler is attached again, restoring the subscription made in the
                // constructor.
                this.GotKeyboardFocus -= this.searchWindowGotKeyboardFocusHandler;

                // ウィンドウアクティブ時の検索ウィンドウのアクティブ化を許可する
                Activated += new System.EventHandler(this.activatedHandler);
            }
        }

        private void closeEventHandler(object o, EventArgs e)
        {
            // Closes the window directly inside the view model's CloseView event.
            Close();
        }

        // 検索ウィンドウがアクティブでない場合にマウスの右ボタンがクリックされたら
        // 右クリック メニューが起動される前に（ウィンドウをアクティブにする前に）クリックイベントを終了する
        private void searchWindowPreviewMouseRightButtonUpEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            // Only the button-up of an inactive window is swallowed; in an active window it passes
            // on and the menu opens.
            if (!IsActive)
            {
                i_e.Handled = true;
            }
        }

        // ウィンドウ内にマウスが入ったらアクティブにする（マウスオーバーアクティベート処理）
        private void searchWindowMouseEnterEventHandler(object sender, MouseEventArgs e)
        {
            // Nothing happens while the window is inactive. Focus is set again only when the
            // window is active, keyboard focus is outside it, and the preview shows an editor
            // process that has a manager and no open zoom popup.
            if (IsActive)
            {
                // IME編集可能なコントロールにフォーカスある場合は何もしない
                if (this.IsKeyboardFocusWithin)
                {
                    // 何もしない
                }
                // プレビューのIME編集可能エディタにフォーカスがある状態でウィンドウ外で編集した場合、
                // ウィンドウ上でマウスカーソルを動かすと、ウィンドウがアクティブ化されてしまう処理に対応する。
                // ※プレビューがズーム編集位置調整ポップアップの場合、フォーカスがポップアップに移っている状態なので、その場合は除外する。
                else if (m_previewPane.IsEditorProcessPreviewing
                    && m_previewPane.ControlData.EditorProcessManager != null
                    && !m_previewPane.ControlData.EditorProcessManager.IsOpenPopupZoomLabel(DtPreviewWindow.SearchWindow))
                {
                    // Focus is set through the dispatcher queue, after the current mouse event has
                    // finished rather than inside it.
                    Action action = delegate() { CDtViewUtility.SetWindowFocus(this); };

                    Dispatcher.BeginInvoke(action);

                    return;
                }
            }
        }

        public void SearchWindowSizeChangedEventHandler(object i_sender, SizeChangedEventArgs i_e)
        {
            // A null argument, or a size below MinWidth or MinHeight, is logged and ignored, and
            // m_beforeWindowState is not updated in that case.
            if (null == i_e
                || i_e.NewSize.Height < MinHeight || i_e.NewSize.Width < MinWidth)
            {
                CDtDefines.Logger.LogComment(15u,
                    "SearchWindow NewSize is smaller than MinWidth or MinHeight: NewSize=({0}) < MinSize=({1},{2})", null != i_e ? i_e.NewSize : Size.Empty, this.MinWidth, this.MinHeight);
                return;
            }

            // Runs on every accepted size change, even one in which neither dimension changed.
            setPreviewPaneMaxWidth();
            
            if (i_e.HeightChanged || i_e.WidthChanged)
            {
                // 画面最大化から通常表示に戻しで、
                // 通常の表示幅よりもプレビュー幅の方が広いときは表示調整
                // プレビューを折りたたんでいたときは何もしない
                if (m_beforeWindowState == WindowState.Maximized 
                    && WindowState == WindowState.Normal)
                {
                    CDtSearchWindowViewModel viewModel = DataContext as CDtSearchWindowViewModel;
                    
                    if (null == viewModel)
                    {
                        return;
                    }

                    // Example: on a restore with PreviewPaneWidth 900 and PreviewPaneMaxWidth 700,
                    // the width resets to WindowWidth / 2, so a WindowWidth of 1000 gives 500.
                    // Preview widths below the limit are left unchanged.
                    if (viewModel.PreviewPaneWidth.Value >= viewModel.PreviewPaneMaxWidth)
                    {
                        // 設定ファイルの設定値にする
                        viewModel.PreviewPaneWidth = new GridLength(viewModel.WindowWidth / 2);
                    }
                }
                
                // Recorded only when a dimension changed; the next size change compares against
                // this state.
                m_beforeWindowState = WindowState;
            }
        }

        public void PreviewPaneSizeChangedEventHandler(object i_sender, SizeChangedEventArgs i_e)
        {
            // Keeps the limit current when the preview pane itself is resized.
            setPreviewPaneMaxWidth();
        }

        private void searchWindowPreviewQueryContinueDragEventHandler(Object sender,QueryContinueDragEventArgs e)
        {
            // ドラッグ中断ならドラッグ処理を中断する
            if (CDtDragDropManager.GetInstance().IsDragCancel)
            {
                CDtDefines.Logger.LogComment(15u, 
                                            "Drag Canceled at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Cancel stops the drag, and Handled keeps other handlers from overriding the
                // action.
                e.Action = DragAction.Cancel;
                e.Handled = true;

                // ドラッグ処理中なら、ドラッグ処理完了時に
                // ドラッグ中断フラグを初期化する
                if (!CDtDragDropManager.GetInstance().IsDoingDragDrop)
                {
                    // While IsDoingDragDrop is true, the cancel flag stays set, so later queries
                    // during the same drag keep cancelling.
                    CDtDragDropManager.GetInstance().IsDragCancel = false;
                }
            }
        }

        private void setPreviewPaneMaxWidth()
        {
            CDtSearchWindowViewModel viewModel = DataContext as CDtSearchWindowViewModel;

            if (null == viewModel)
            {
                return;
            }
            // The limit leaves 100 units beside the preview: a border 800 wide gives a maximum
            // preview width of 700.
            viewModel.PreviewPaneMaxWidth = m_fileListGridBorder.ActualWidth - 100;
        }
        #endregion
        
        #region IDisposable メンバ

        /// <summary>
        /// メモリ解放
        /// </summary>
        public void Dispose()
        {
            // The public entry runs the cleanup with i_disposing true; SuppressFinalize then tells
            // the collector that no finalizer run is needed for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// メモリ解放
        /// </summary>
        /// <param name="i_disposing"></param>
        private void Dispose(bool i_disposing)
        {
            // Later calls find m_disposed set and do nothing, so the view model is not disposed
            // twice.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    // イベントハンドラを解除
                    this.Activated -= new EventHandler(this.activatedHandler);
                    // Removing a handler that is not attached has no effect, so both activation
                    // handlers can be removed here whichever one the swap left attached.
                    this.Deactivated -= new EventHandler(this.searchWindowDeactivatedHandler);
                    this.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(this.searchWindowGotKeyboardFocusHandler);

                    // CloseViewにつなげていたイベントを解除
                    m_searchWindowViewModel.CloseView -= new EventHandler<EventArgs>(this.closeEventHandler);

                    // DataContext、Binding、ツールバーのItemsControlのDataContext と Binding を解除
                    clearDataContext();

                    // 子コントロールDispose
                    m_searchWindowViewModel.Dispose();
                    // After this point the m_disposed flag keeps a second call from touching the
                    // null reference.
                    m_searchWindowViewModel = null;

                    // 親ウィンドウの情報も破棄
                    m_ownerWindow = null;
                }

                // ガベージコレクタ呼出し
                CDtViewUtility.CollectGarbageCollection();

                // Set after the garbage collection call, which runs whether or not i_disposing is
                // true.
                m_disposed = true;
            }
        }

        /// <summary>
        /// DataContext、Bindingを解除
        /// </summary>
        private void clearDataContext()
        {
            // 検索ウィンドウの各ツールバーのDataContext と Binding を解除
            CDtViewUtility.ClearToolBarDataContext(m_searchToolBar);
            CDtViewUtility.ClearToolBarDataContext(m_switchDisplayToolBar);

            // CDtSearchPaneControlのDataContextを解除
            if (null != m_searchPane && m_searchPane.DataContext != null)
            {
                m_searchPane.DataContext = null;
            }

            // CDtFileListViewPaneControlのDataContextを解除
            if (null != m_fileListViewPane)
            {
                // コンテキストメニューを含めたファイル一覧にマルチ選択されていた状態が残るとメモリが解放されないので回避処理
                if ((null != m_fileListViewPane.ListView) && System.Windows.Controls.SelectionMode.Single != m_fileListViewPane.ListView.SelectionMode)
                {
                    // The selection mode is forced to Single before the pane's DataContext is
                    // cleared.
                    m_fileListViewPane.ListView.SelectionMode = System.Windows.Controls.SelectionMode.Single;
                }

                if (m_fileListViewPane.DataContext != null)
                {
                    m_fileListViewPane.DataContext = null;
                }
            }

            // CDtPreviewPaneControlのDataContextをnullにする
            if (null != m_previewPane && m_previewPane.DataContext != null)
            {
                m_previewPane.DataContext = null;
                // The preview pane is disposed only when it still had a DataContext; a pane whose
                // DataContext was already null is not disposed here.
                m_previewPane.Dispose();
            }

            // ステータスバーのDataContextを解除
            if (null != m_statusBar && m_statusBar.DataContext != null)
            {
                m_statusBar.DataContext = null;
            }

            // DataContext を解除
            DataContext = null;
        }
        #endregion
    }
}
