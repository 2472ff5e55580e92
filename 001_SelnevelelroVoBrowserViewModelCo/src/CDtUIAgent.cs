/*
 * Gives background code and commands one access point to the owner window's dispatcher and to the
 * browser's UI helpers. The address, navigation, file list, preview, property, search and main
 * browser helpers are each created on first access and kept for later calls. The dispatcher
 * wrappers forward calls to the owner window and do nothing, or return null, when no window is
 * attached, as after Shutdown on a main browser or after Dispose. ReplaceOwnerWindow changes which
 * window later calls target.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;


namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// UIスレッドプロセス実行ヘルパ。
    /// UI接続子に依存する実装を、バックグラウンド、コマンドから呼ばれている。
    /// </summary>
    public class CDtUIAgent : IDisposable
    {
        #region 変数

        /// <summary>
        /// UI表示を制御するインスタンス。
        /// </summary>
        private Window m_ownerWindow;

        /// <summary>
        /// UI表示制御オブジェクトのI/F。
        /// </summary>
        private IDtBrowserViewModel m_browser;

        /// <summary>
        /// アドレス部コントローラ。
        /// </summary>
        private CDtAddressHelper m_addressHelper;

        /// <summary>
        /// ナビゲーション部(フォルダ名とフォルダアイコン)コントローラ。
        /// </summary>
        private CDtNavigationHelper m_naviHelper;

        /// <summary>
        /// ファイルリスト部コントローラ。
        /// </summary>
        private CDtFileListHelper m_fileListHelper;

        /// <summary>
        /// プレビュー部コントローラ。
        /// </summary>
        private CDtPreviewHelper m_previewHelper;

        /// <summary>
        /// プロパティダイアログ用コントローラ
        /// </summary>
        private CDtPropertyHelper m_propertyHelper;

        /// <summary>
        /// 検索機能コントローラ。
        /// </summary>
        private CDtSearchHelper m_searchHelper;

        /// <summary>
        /// メインブラウザ部コントローラ。
        /// </summary>
        private CDtMainBrowserController m_mainBrowserController;
        #endregion//変数

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUIAgent(IDtBrowserViewModel i_browserViewModel, Window i_ownerWindow)
        {
            try
            {
                // Start and end are logged in try/finally, so the end entry is written even if
                // logging the start throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                m_browser = i_browserViewModel;
                m_ownerWindow = i_ownerWindow;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// UI表示を制御するインスタンスを取得する。
        /// </summary>
        public Window OwnerWindow
        {
            get
            {
                return m_ownerWindow;
            }
        }

        /// <summary>
        /// UI表示制御オブジェクトのI/Fを取得する。
        /// </summary>
        public IDtBrowserViewModel Browser
        {
            get
            {
                return m_browser;
            }
        }

        /// <summary>
        /// アドレス部コントローラを取得する。
        /// </summary>
        public CDtAddressHelper AddressHelper
        {
            get
            {
                if (m_addressHelper == null)
                {
                    // The address helper is built with the navigation helper from the getter
                    // below, creating that helper if needed, so both use one navigation instance.
                    m_addressHelper = new CDtAddressHelper(Browser, NavigationHelper);
                }
                return m_addressHelper;
            }
        }

        /// <summary>
        /// ナビゲーション部(フォルダ名とフォルダアイコン)コントローラを取得する。
        /// </summary>
        public CDtNavigationHelper NavigationHelper
        {
            get
            {
                if (m_naviHelper == null)
                {
                    // Created on first access with the browser view model held at that moment.
                    // Later changes to the window do not reach it.
                    m_naviHelper = new CDtNavigationHelper(Browser);
                }
                return m_naviHelper;
            }
        }

        /// <summary>
        /// ファイルリスト部コントローラを取得する。
        /// </summary>
        public CDtFileListHelper FileListHelper
        {
            get
            {
                if (m_fileListHelper == null)
                {
                    m_fileListHelper = new CDtFileListHelper(Browser);
                }
                return m_fileListHelper;
            }
        }

        /// <summary>
        /// プレビュー部コントローラを取得する。
        /// </summary>
        public CDtPreviewHelper PreviewHelper
        {
            get
            {
                if (m_previewHelper == null)
                {
                    m_previewHelper = new CDtPreviewHelper(Browser);
                }
                return m_previewHelper;
            }
        }

        #region 20530_X単ボタンのサムネイルのリアルタイム更新_Script取得対象フォルダ

        /// <summary>
        /// プレビュー部コントローラの生存確認処理
        /// </summary>
        public bool IsExistenceOfPreviewHelper
        {
            get
            {
                // Reports whether the preview helper already exists without creating it, which
                // reading PreviewHelper would do.
                if (m_previewHelper == null)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion//20530_X単ボタンのサムネイルのリアルタイム更新_Script取得対象フォルダ

        /// <summary>
        /// プロパティダイアログ用コントローラ
        /// </summary>
        public CDtPropertyHelper PropertyHelper
        {
            get
            {
                if (m_propertyHelper == null)
                {
                    m_propertyHelper = new CDtPropertyHelper(Browser);
                }
                return m_propertyHelper;
            }
        }

        /// <summary>
        /// SearchHelper
        /// </summary>
        public CDtSearchHelper SearchHelper
        {
            get
            {
                if (m_searchHelper == null)
                {
                    m_searchHelper = new CDtSearchHelper(Browser);
                }
                return m_searchHelper;
            }
        }

        /// <summary>
        /// MainBrowserController
        /// </summary>
        public CDtMainBrowserController MainBrowserController
        {
            get
            {
                if (m_mainBrowserController == null)
                {
                    // Built without the browser view model, unlike the other helpers.
                    m_mainBrowserController = new CDtMainBrowserController();
                }
                return m_mainBrowserController;
            }
        }
        #endregion//公開プロパティ

        #region 公開メソッド

        #region UIスレッド上での操作

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// </summary>
        /// <param name="i_delegate">UI操作のデレゲート</param>
        /// <param name="i_args">UI操作のデレゲート引数</param>
        public void BeginInvoke(Delegate i_delegate, params object[] i_args)
        {
            // With no owner window the request is dropped and nothing is queued.
            if (m_ownerWindow != null)
            {
                m_ownerWindow.Dispatcher.BeginInvoke(i_delegate, i_args);
            }
        }

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// </summary>
        /// <param name="i_delegate">UI操作のデレゲート</param>
        /// <param name="i_priority">表示優先順位</param>
        /// <param name="i_args">UI操作のデレゲート引数</param>
        public void BeginInvoke(Delegate i_delegate, DispatcherPriority i_priority, params object[] i_args)
        {
            if (m_ownerWindow != null)
            {
                m_ownerWindow.Dispatcher.BeginInvoke(i_delegate, i_priority, i_args);
            }
        }

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// <para>■表示優先順位とデレゲートを固定した版</para>
        /// </summary>
        public object BeginInvoke(DispatcherPriority i_priority, Delegate i_delegate)
        {
            if (m_ownerWindow != null)
            {
                // Returns the operation object for the queued call, or null when no window is
                // attached.
                return m_ownerWindow.Dispatcher.BeginInvoke(i_priority, i_delegate);
            }
            return null;
        }

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// 処理台の終了を待つ。
        /// </summary>
        /// <param name="i_delegate">UI操作のデレゲート</param>
        /// <param name="i_args">UI操作のデレゲート引数</param>
        public object Invoke(Delegate i_delegate, params object[] i_args)
        {
            if (m_ownerWindow != null)
            {
                // Blocks the calling thread until the UI thread has run the delegate, then returns
                // the delegate's result.
                return m_ownerWindow.Dispatcher.Invoke(i_delegate, i_args);
            }
            return null;
        }

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// </summary>
        /// <param name="i_delegate">UI操作のデレゲート</param>
        /// <param name="i_priority">表示優先順位</param>
        /// <param name="i_args">UI操作のデレゲート引数</param>
        public object Invoke(Delegate i_delegate, DispatcherPriority i_priority, params object[] i_args)
        {
            if (m_ownerWindow != null)
            {
                return m_ownerWindow.Dispatcher.Invoke(i_delegate, i_priority, i_args);
            }
            return null;
        }

        /// <summary>
        /// Dispatcherを介したUI操作のセット。
        /// 処理台の終了を待つ。
        /// </summary>
        /// <param name="i_priority">表示優先順位</param>
        /// <param name="i_delegate">UI操作のデレゲート</param>
        /// <param name="i_arg">UI操作のデレゲート引数(第一引数)</param>
        /// <param name="i_args">UI操作のデレゲート引数</param>
        public object Invoke(DispatcherPriority i_priority, Delegate i_delegate, object i_arg, params object[] i_args)
        {
            if (m_ownerWindow != null)
            {
                // i_arg is passed as the delegate's first argument, followed by the items in
                // i_args.
                return m_ownerWindow.Dispatcher.Invoke(i_priority, i_delegate, i_arg, i_args);
            }
            return null;
        }

        ///<summary>
        /// 指定の呼び出し元での操作が、UIスレッドの操作として有効か否かを判定する。
        ///</summary>
        public bool CheckAccess()
        {
            // Returns false when no window is attached, the same answer as for a call from a
            // thread other than the window's.
            return m_ownerWindow != null && m_ownerWindow.Dispatcher.CheckAccess();
        }

        ///<summary>
        /// オーナーウィンドウが所有するメモダイアログを取得する。
        ///</summary>
        public IDtMemoWindow GetMemoDialog()
        {
            if (this.OwnerWindow != null && this.OwnerWindow.OwnedWindows != null && this.OwnerWindow.OwnedWindows.Count > 0)
            {
                // Returns the first owned window that implements IDtMemoWindow, in the order
                // OwnedWindows enumerates them.
                foreach (object ownedWindow in this.OwnerWindow.OwnedWindows)
                {
                    IDtMemoWindow memoDialog = ownedWindow as IDtMemoWindow;
                    if (memoDialog != null)
                    {
                        return memoDialog;
                    }
                }
            }

            return null;
        }

        ///<summary>
        /// ウィンドウリソース探索。
        ///</summary>
        public object FindResource(object resourceKey)
        {
            if (OwnerWindow != null)
            {
                // FindResource throws when the key is not found. TryFindResource below returns
                // null instead.
                return OwnerWindow.FindResource(resourceKey);
            }
            return null;
        }

        ///<summary>
        /// ウィンドウリソース探索。
        ///</summary>
        public object TryFindResource(object resourceKey)
        {
            if (OwnerWindow != null)
            {
                return OwnerWindow.TryFindResource(resourceKey);
            }
            return null;
        }
        #endregion//UIスレッド上での操作

        #region UI表示操作

        /// <summary>
        /// フォーカスを当てる。
        /// </summary>
        public void Activate()
        {
            if (m_ownerWindow != null)
            {
                m_ownerWindow.Activate();
            }
        }

        /// <summary>
        /// ウインドウが非アクティブで子ウインドウがない場合のみ、フォーカスを当てる。
        /// </summary>
        public void ActivateWithCheck()
        {
            // Activation is skipped while the window is already active or owns any other window.
            if ((m_ownerWindow != null) && (!m_ownerWindow.IsActive) && (m_ownerWindow.OwnedWindows.Count == 0))
            {
                m_ownerWindow.Activate();
            }
        }

        /// <summary>
        /// フォーカスを移動可能かどうかの確認をする
        /// </summary>
        /// <returns>false:フォーカス移動不可/true:フォーカス移動可</returns>
        public bool IsFocusable()
        {
            if (m_ownerWindow == null)
            {
                return false;
            }

            // When it succeeds, MoveFocus actually moves keyboard focus to the first focusable
            // element, so this check changes the focus as well as reporting on it.
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.First);
            return ( m_ownerWindow.MoveFocus(request));
        }

        /// <summary>
        /// Windowの閉じきれていないものが残されているか判定する。
        /// </summary>
        /// <param name="i_isProcessEnd">プロセス破棄処理時か。</param>
        /// <param name="i_mainWindow">MainWindow</param>
        public static bool ExistsUnClosedWindow(bool i_isProcessEnd, Window i_mainWindow)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUIAgent." + CIwLogger.GetMethodName("ExistsUnClosedWindow"));
                bool result = false;
                if (Application.Current.Windows != null)
                {
                    bool isSearching = false;
                    // The main window is skipped. For each other window, a view model counts only
                    // if it belongs to a search browser, otherwise it is treated as null.
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.Equals(i_mainWindow) == false)
                        {
                            IDtBrowserViewModel viewModel = window.DataContext as IDtBrowserViewModel;
                            if (viewModel != null && viewModel.Type != DtBrowserType.Search)
                            {
                                viewModel = null;
                            }

                            if (viewModel != null)
                            {
                                // The value is only assigned here, so once a searching window has
                                // been seen it stays true for later windows that have no search
                                // view model.
                                isSearching = viewModel.Status.IsSearching;
                            }

                            // A window is reported when it has no search view model during process
                            // shutdown, or when the search flag is set.
                            if ((i_isProcessEnd && (viewModel == null)) || isSearching)
                            {
                                CDtDefines.Logger.LogWarning("UnClosed Window:{0} at {1}", window.GetType().ToString()
                                    , "CDtUIAgent." + CIwLogger.GetMethodName("ExistsUnClosedWindow"));
                                result = true;
                            }
                            // Outside process shutdown, the first search browser found ends the
                            // scan with the current result. Example: the main window plus one idle
                            // search browser gives false, and the same browser while searching
                            // gives true.
                            if (i_isProcessEnd == false)
                            {
                                if (viewModel != null)
                                {
                                    return result;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUIAgent." + CIwLogger.GetMethodName("ExistsUnClosedWindow"));
            }
        }

        /// <summary>
        /// コマンド群の実行可能状態を更新する。
        /// </summary>
        public static void ChangeCanExecute()
        {
            //コマンド群に要求
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion//UI表示操作

        #region 依存性除去

        /// <summary>
        /// 派生先依存性の除去。
        /// Shutdownを実装する。
        /// </summary>
        public void Shutdown()
        {
            // Only a main browser agent drops its window. After that, every dispatcher and window
            // wrapper does nothing, while the helpers already created stay alive.
            if (m_browser != null && m_browser.Type == DtBrowserType.MainBrowser)
            {
                m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 派生先依存性の除去。
        /// ブラウザまたがりによる画面切替時などに利用する
        /// </summary>
        public void ReplaceOwnerWindow(Window i_ownerWindow)
        {
            // Helpers already created keep the browser view model they were built with. Only the
            // window-based calls switch to the new window.
            m_ownerWindow = i_ownerWindow;
        }

        /// <summary>
        /// 派生先依存性の除去。
        /// CDtFileListControl　を制御する
        /// </summary>
        public void SetFileListViewPaneVisibility(Visibility i_visibility)
        {
            // Has an effect only when the owner window implements IDtBrowserWindow and exposes a
            // pane control, otherwise nothing happens.
            var mainBrowserWindow = m_ownerWindow as IDtBrowserWindow;
            if (mainBrowserWindow != null && mainBrowserWindow.FileListViewPaneControl != null)
            {
                mainBrowserWindow.FileListViewPaneControl.Visibility = i_visibility;
            }
        }

        #endregion//依存性除去

        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// オブジェクトが使用しているリソースを破棄する
        /// </summary>
        public void Dispose()
        {
            // Disposes the created helpers and clears the references, then tells the garbage
            // collector that no finalization is needed for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトが使用しているリソースを破棄する
        /// </summary>
        /// <param name="i_disposing">マネージドリソースの破棄か？</param>
        internal void Dispose(bool i_disposing)
        {
            if (i_disposing == true)
            {
                // Only helpers that were actually created are disposed.
                if (m_addressHelper != null)
                {
                    m_addressHelper.Dispose();
                }
                if (m_naviHelper != null)
                {
                    m_naviHelper.Dispose();
                }
                if (m_fileListHelper != null)
                {
                    m_fileListHelper.Dispose();
                }
                if (m_previewHelper != null)
                {
                    m_previewHelper.Dispose();
                }
                if (m_propertyHelper != null)
                {
                    m_propertyHelper.Dispose();
                }
                if (m_searchHelper != null)
                {
                    m_searchHelper.Dispose();
                }

                m_browser = null;
                // With the window cleared, the dispatcher wrappers return null and window
                // operations do nothing from here on.
                m_ownerWindow = null;
            }
        }
        #endregion
    }
}
