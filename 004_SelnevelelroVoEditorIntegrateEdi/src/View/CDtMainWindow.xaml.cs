/*
 * Code-behind of the main editor window: it builds the main view model from the document, startup
 * data, plug-in loader and callbacks, then adds its command bindings. It turns window and pane
 * events into commands on that view model and its pane view models. It also watches the shared
 * status and the editing mode manager and forwards relevant property changes as commands. Every
 * command goes through executeCommand, which skips null commands and ones that cannot execute. The
 * watches are removed when the window closes, after which the public notification methods do
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 統合エディタのメインウィンドウ: リボン、ナビゲーション・作業・プロパティの各ペイン、ステータスバー
    /// </summary>
    /// <remarks>
    /// The window creates its view model, which loads the editing modes of the plug-ins, and
    /// hands the window's events on to the view model's commands: loading and the first render
    /// start the launch, a change of the editing mode, of the edit permission and of the pane
    /// guard reach the panes, and closing ends the editor.
    /// </remarks>
    public partial class CDtMainWindow : Window
    {
        #region フィールド

        /// <summary>ビューモデル</summary>
        private CDtMainWindowViewModel m_viewModel;

        /// <summary>監視している共通ステータス</summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>監視している編集モード管理</summary>
        private CDtEditingModeManager m_modeManager;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// メインウィンドウを生成する
        /// </summary>
        /// <param name="i_documentInformation">ドキュメント情報</param>
        /// <param name="i_startupInformation">起動情報</param>
        /// <param name="i_pluginLoader">プラグインを読み込み済みのローダー</param>
        /// <param name="i_callbackParameter">統合アプリケーションへのコールバック</param>
        internal CDtMainWindow(CDtDocumentInformation i_documentInformation, CDtStartupInformation i_startupInformation, CDtEditorPluginLoader i_pluginLoader, CDtCallbackParameter i_callbackParameter)
        {
            // Start and end are logged in try and finally, so the end is logged even when
            // construction throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This must come first: the view model receives the window, and the handlers below
                // use named elements such as Ribbon and Navigation that exist only after this
                // call.
                this.InitializeComponent();

                this.m_viewModel = new CDtMainWindowViewModel(i_documentInformation, i_startupInformation, i_pluginLoader, i_callbackParameter, this);
                this.DataContext = this.m_viewModel;
                // Adds the view model's command bindings to the window, so routed commands raised
                // inside it reach the view model's handlers.
                this.CommandBindings.AddRange(this.m_viewModel.CommandBindingsList.CommandBindings);

                this.m_commonStatusViewModel = this.m_viewModel.CommonStatusViewModel;
                // The status view model and mode manager are kept in fields so that the same
                // instances can be unsubscribed in windowClosed.
                this.m_commonStatusViewModel.PropertyChanged += this.commonStatusPropertyChanged;
                this.m_modeManager = this.m_commonStatusViewModel.ModeManager;
                this.m_modeManager.PropertyChanged += this.modeManagerPropertyChanged;

                this.Loaded += this.windowLoaded;
                this.ContentRendered += this.windowContentRendered;
                this.Closing += this.windowClosing;
                this.Closed += this.windowClosed;
                this.SizeChanged += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.SizeChangedCommand, this);
                this.IsVisibleChanged += (sender, e) => executeCommand(this.m_viewModel.MainWindowLayoutViewModel.VisibilityChangedCommand, this);
                // Activation and deactivation share one command, and the window itself is the
                // parameter in both cases.
                this.Activated += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.IsActiveChangedCommand, this);
                this.Deactivated += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.IsActiveChangedCommand, this);
                this.LocationChanged += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.LocationChangedCommand, this);
                this.Ribbon.SelectionChanged += this.ribbonSelectionChanged;
                this.Navigation.SelectionChanged += this.navigationSelectionChanged;
                // Key events are wrapped with the window as source, so the view model receives the
                // original event arguments.
                this.PreviewKeyDown += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.PreviewKeyDownCommand, new CDtTriggerActionCommandArgs(e, null, this));
                this.PreviewKeyUp += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.PreviewKeyUpCommand, new CDtTriggerActionCommandArgs(e, null, this));

                foreach (FrameworkElement pane in new FrameworkElement[] { this.Ribbon, this.Navigation, this.WorkPaneFrame, this.PropertyPane })
                {
                    // Each handler passes its own pane as the command source, so the view model
                    // can tell which of the four panes took focus.
                    FrameworkElement focusedPane = pane;
                    focusedPane.GotKeyboardFocus += (sender, e) => executeCommand(this.m_viewModel.MainWindowViewModelActions.GotKeyboardFocusCommand, new CDtTriggerActionCommandArgs(e, null, focusedPane));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// デバイス設定の変更を通知する
        /// </summary>
        public void DeviceSettingChange()
        {
            // The field is null after the window closes, so a late device notification does
            // nothing.
            if (this.m_commonStatusViewModel != null)
            {
                executeCommand(this.m_commonStatusViewModel.DeviceSettingsChangeManager.DeviceChangeCommand, null);
            }
        }

        /// <summary>
        /// デバイスの能力の変更を通知する
        /// </summary>
        /// <param name="i_args">変更されたプリンターの情報</param>
        public void DeviceCapabilitiesChange(CDtDeviceCapabilitiesChangedEventArgs i_args)
        {
            if (this.m_commonStatusViewModel != null)
            {
                executeCommand(this.m_commonStatusViewModel.DeviceSettingsChangeManager.DeviceCapabilitiesChangeCommand, i_args);
            }
        }

        /// <summary>
        /// セッションの切り替え (再接続) 後にウィンドウを描画し直す
        /// </summary>
        public void SessionSwitch()
        {
            // Invalidating and then updating the layout forces the window to be measured and drawn
            // again right away.
            this.InvalidateVisual();
            this.UpdateLayout();
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// ウィンドウ読み込み時: ウィンドウと各ペインのビューモデルに通知する
        /// </summary>
        private void windowLoaded(object i_sender, RoutedEventArgs i_e)
        {
            // The window's view model is told first, then the ribbon, navigation, property pane
            // and status bar, each with its own control as parameter; the work pane gets no loaded
            // command here.
            executeCommand(this.m_viewModel.LoadedCommand, this);
            CDtPanesViewModel panes = this.m_viewModel.PanesViewModel;
            executeCommand(panes.RibbonViewModel.LoadedCommand, this.Ribbon);
            executeCommand(panes.NavigationViewModel.LoadedCommand, this.Navigation);
            executeCommand(panes.PropertyPaneViewModel.LoadedCommand, this.PropertyPane);
            executeCommand(panes.StatusBarViewModel.LoadedCommand, this.StatusBar);
        }

        /// <summary>
        /// 初回描画後: 起動処理 (ドキュメントを開く・作る・取り込む) を行う
        /// </summary>
        private void windowContentRendered(object i_sender, EventArgs i_e)
        {
            // Unsubscribing first makes the launch run only once, even if the content is rendered
            // again.
            this.ContentRendered -= this.windowContentRendered;
            executeCommand(this.m_viewModel.ContentRenderedCommand, this);
        }

        /// <summary>
        /// ウィンドウを閉じる前: 保存の確認などをビューモデルに任せる
        /// </summary>
        private void windowClosing(object i_sender, CancelEventArgs i_e)
        {
            // Setting Cancel on these arguments keeps the window open, so the view model decides
            // whether closing proceeds.
            this.m_viewModel.WindowClosing(i_e);
        }

        /// <summary>
        /// ウィンドウを閉じた後: 監視をやめ、エディタを終了する
        /// </summary>
        private void windowClosed(object i_sender, EventArgs i_e)
        {
            // The watches are dropped before the view model ends the editor, so no property change
            // can reach the panes during shutdown.
            if (this.m_modeManager != null)
            {
                this.m_modeManager.PropertyChanged -= this.modeManagerPropertyChanged;
                this.m_modeManager = null;
            }

            if (this.m_commonStatusViewModel != null)
            {
                this.m_commonStatusViewModel.PropertyChanged -= this.commonStatusPropertyChanged;
                this.m_commonStatusViewModel = null;
            }

            this.m_viewModel.WindowClosed(i_e);
        }

        /// <summary>
        /// リボンタブの選択変更: 選択したタブの編集モードに切り替える (タブ内のコンボボックス等から上がってきた選択変更は除く)
        /// </summary>
        private void ribbonSelectionChanged(object i_sender, SelectionChangedEventArgs i_e)
        {
            // SelectionChanged is a routed event, so selections inside ribbon controls bubble up
            // here; only changes raised by the ribbon itself switch the mode.
            if (ReferenceEquals(i_e.OriginalSource, this.Ribbon))
            {
                this.m_viewModel.PanesViewModel.RibbonViewModel.DoSelectionChanged(this.Ribbon);
            }
        }

        /// <summary>
        /// ナビゲーションタブの選択変更: 選択したタブを現在の編集モードのカレントナビゲーションタブ情報にする
        /// </summary>
        private void navigationSelectionChanged(object i_sender, SelectionChangedEventArgs i_e)
        {
            FrameworkElement selectedTab = this.Navigation.SelectedItem as FrameworkElement;
            CDtNavigationTabItemViewModel tabViewModel = (selectedTab != null) ? selectedTab.DataContext as CDtNavigationTabItemViewModel : null;
            // Acts only on the navigation control's own selection, and only when there is a tab
            // view model and the current mode has navigation info; otherwise nothing changes.
            if (ReferenceEquals(i_e.OriginalSource, this.Navigation) && tabViewModel != null && this.m_commonStatusViewModel != null
                && this.m_commonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo != null)
            {
                // The tab is found by NavigationTabID in the current mode's list, and the first
                // match wins; if none matches, the current tab stays as it was.
                CDtNavigationTabInfo tabInfo = this.m_commonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.NavigationTabList
                    .FirstOrDefault(eachTabInfo => eachTabInfo.NavigationTabID == tabViewModel.NavigationTabID);
                if (tabInfo != null)
                {
                    this.m_commonStatusViewModel.InternalProperty.CurrentNavigationTabInfo = tabInfo;
                }
            }
        }

        /// <summary>
        /// 共通ステータスの変更: 編集可能・起動表示完了・ペインのガードを各ビューモデルに通知する
        /// </summary>
        private void commonStatusPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            CDtPanesViewModel panes = this.m_viewModel.PanesViewModel;
            switch (i_e.PropertyName)
            {
                case "CanEdit":
                    // Commands run only when CanEdit turns true; a change to false is ignored
                    // here.
                    if (this.m_commonStatusViewModel != null && this.m_commonStatusViewModel.CanEdit && panes != null)
                    {
                        executeCommand(this.m_viewModel.CanEditCommand, null);
                        executeCommand(panes.RibbonViewModel.CanEditCommand, null);
                        executeCommand(panes.NavigationViewModel.CanEditCommand, null);
                    }
                    break;

                case "LaunchDisplayFinished":
                    // Likewise, only the change to finished is forwarded, and only to the ribbon.
                    if (this.m_commonStatusViewModel != null && this.m_commonStatusViewModel.LaunchDisplayFinished && panes != null)
                    {
                        executeCommand(panes.RibbonViewModel.LaunchDisplayFinishedCommand, null);
                    }
                    break;

                case "GuardingPane":
                    // Runs on every change of the guard, whichever way it goes.
                    executeCommand(this.m_viewModel.MainWindowViewModelActions.GuardingPaneCommand, this);
                    break;
            }
        }

        /// <summary>
        /// 編集モードの切り替え: ウィンドウと各ペインを切り替え後の編集モードにする
        /// </summary>
        private void modeManagerPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            CDtPanesViewModel panes = this.m_viewModel.PanesViewModel;
            // Only a change of the current mode key triggers the switch. The window's view model
            // is updated before the navigation, property and status bar panes.
            if (i_e.PropertyName == "CurrentEditingModeKey" && panes != null)
            {
                executeCommand(this.m_viewModel.ChangeEditModeCommand, null);
                executeCommand(panes.NavigationViewModel.ChangeEditModeCommand, null);
                executeCommand(panes.PropertyPaneViewModel.ChangeEditModeCommand, null);
                executeCommand(panes.StatusBarViewModel.ChangeEditModeCommand, null);
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 実行できる場合にコマンドを実行する
        /// </summary>
        /// <param name="i_command">コマンド</param>
        /// <param name="i_parameter">パラメータ</param>
        private static void executeCommand(ICommand i_command, object i_parameter)
        {
            // A null command, or one that cannot run with this parameter, is skipped silently, so
            // callers need no checks of their own.
            if (i_command != null && i_command.CanExecute(i_parameter))
            {
                i_command.Execute(i_parameter);
            }
        }

        #endregion
    }
}
