/*
 * Supplies the commands the main window binds to its events and turns them into updates on shared
 * view models. The constructor stores the common status, panes and layout view models and
 * subscribes to common status changes, so focus returns to the work pane when a focused side pane
 * is hidden. Keyboard focus records which pane is focused, and a resize hands the layout work to
 * the layout view model. The guard command adds or removes a pane guard held in one lazily created
 * object. Activation, key presses and moves drive the outer output popups on the ribbon and quick
 * access toolbar. These open while Ctrl+Shift is held and close on release, resize, move or
 * deactivation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel {
	/// <summary>
	/// メインウィンドウのビューモデルによって扱われるコマンドのアクションを管理するクラス
	/// </summary>
	internal class CDtMainWindowViewModelActions : CDtViewModelBase {
		// 共通ステータスビューモデル
		private CDtCommonStatusViewModel m_CommonStatusViewModel;
		// ペインビューモデル
		private CDtPanesViewModel m_PanesViewModel;
		// メインウィンドウレイアウトビューモデル
		private CDtMainWindowLayoutViewModel m_mainWindowLayoutViewModel;
		// GotKeyboardFocus
		private CDtIntegrateRelayCommand _gotKeyboardFocusCommand;
		// SizeChanged
		private CDtIntegrateRelayCommand _sizeChangedCommand;
		// GuardingPaneCommand
		private CDtIntegrateRelayCommand _GuardingPaneCommand;
		// Guard SourcePane
		private CDtGuardPane m_GuardPane = null;
		// IsActiveChanged
		private CDtIntegrateRelayCommand _isActiveChangedCommand;
		// PreviewKeyDown
		private CDtIntegrateRelayCommand _previewKeyDownCommand;
		// PreviewKeyUp
		private CDtIntegrateRelayCommand _previewKeyUpCommand;
		// メインウィンドウ移動イベント
		private CDtIntegrateRelayCommand _locationChangedCommand;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="commonStatusViewModel">共通ステータスビューモデル</param>
		/// <param name="panesViewModel">ペインビューモデル</param>
		/// <param name="mainWindowLayoutViewModel">メインウィンドウレイアウトビューモデル</param>
		internal CDtMainWindowViewModelActions( CDtCommonStatusViewModel commonStatusViewModel,
			                                      CDtPanesViewModel panesViewModel,
			                                        CDtMainWindowLayoutViewModel mainWindowLayoutViewModel ) {
			// The three view models are stored as given; the subscription below needs a non-null
			// common status view model.
			m_CommonStatusViewModel = commonStatusViewModel;
			m_PanesViewModel = panesViewModel;
			m_mainWindowLayoutViewModel = mainWindowLayoutViewModel;
			// 共通ステータスビューモデルのプロパティ変更イベントを登録する
			m_CommonStatusViewModel.PropertyChanged +=
				new PropertyChangedEventHandler( CommonStatusViewModel_PropertyChanged );
		}

		/// <summary>
		/// 共通ステータスビューモデルのプロパティ変更イベントハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントオブジェクト</param>
		private void CommonStatusViewModel_PropertyChanged( object sender, PropertyChangedEventArgs e ) {

			// Only the two pane visibility properties are handled, and all other property names
			// are ignored. Focus moves to the work pane only when the pane being hidden is the one
			// that has focus, so hiding an unfocused pane leaves focus where it is.
			switch ( e.PropertyName ) {
			// ナビゲーションペイン表示変更
			case "IsNavigationPaneVisible":
				// フォーカスのあるナビゲーションペインが 非表示になる場合
				if ( ( !m_CommonStatusViewModel.IsNavigationPaneVisible ) &&
					 ( m_CommonStatusViewModel.CurrentFocusedPane == DtPane.NavigationPane ) ) {
					// フォーカスを原稿ペインに移動する
					CDtUIUtility.SetFocusPane( DtPane.WorkPane );
				}
				break;

			// プロパティペイン表示変更
			case "IsPropertyPaneVisible":
				// フォーカスのあるプロパティペインが 非表示になる場合
				if ( ( !m_CommonStatusViewModel.IsPropertyPaneVisible ) &&
					 ( m_CommonStatusViewModel.CurrentFocusedPane == DtPane.PropertyPane ) ) {
					// フォーカスを原稿ペインに移動する
					CDtUIUtility.SetFocusPane( DtPane.WorkPane );
				}
				break;
			}
		}

		#region GotKeyboardFocusコマンド

		/// <summary>
		/// GotKeyboardFocusコマンド
		/// </summary>
		public ICommand GotKeyboardFocusCommand {
			// Each command property builds its relay command on first read and returns the cached
			// instance afterwards.
			get {
				if ( _gotKeyboardFocusCommand == null ) {
					_gotKeyboardFocusCommand = new CDtIntegrateRelayCommand(
						new Action<object>( GotKeyboardFocusExecute ) );
				}
				return _gotKeyboardFocusCommand;
			}
		}

		/// <summary>
		/// GotKeyboardFocusコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void GotKeyboardFocusExecute( object parameter ) {

			// 引数を変換
			CDtTriggerActionCommandArgs _eventArgs = parameter as CDtTriggerActionCommandArgs;
			// PaneをFrameworkElementに変換
			FrameworkElement frameworkElement = _eventArgs.AssociatedObject;

			// The exact runtime type decides the pane, so a subclass of one of these controls is
			// reported as MainWindow, as is any control not listed.
			DtPane currentPane = DtPane.None;

			// 型取得
			Type currentType = frameworkElement.GetType();
			// 型比較
			if ( currentType == typeof( CDtRibbon ) ) {
				currentPane = DtPane.Ribbon;
			}
			else if ( currentType == typeof( CDtNavigation ) ) {
				currentPane = DtPane.NavigationPane;
			}
			else if ( currentType == typeof( CDtWorkPaneFrame ) ) {
				currentPane = DtPane.WorkPane;
			}
			else if ( currentType == typeof( CDtPropertyPane ) ) {
				currentPane = DtPane.PropertyPane;
			}
			else {
				currentPane = DtPane.MainWindow;
			}

			// 共通層にフォーカスされたペインを通知
			m_CommonStatusViewModel.CurrentFocusedPane = currentPane;
		}
		#endregion

		#region SizeChangedコマンド

		/// <summary>
		/// SizeChangedコマンド
		/// </summary>
		public ICommand SizeChangedCommand {
			// Running this command recomputes the center grid height and navigation width through
			// the layout view model, then closes the outer output popups.
			get {
				if ( _sizeChangedCommand == null ) {
					_sizeChangedCommand = new CDtIntegrateRelayCommand(
						new Action<object>( sizeChangedExecute ) );
				}
				return _sizeChangedCommand;
			}
		}

		/// <summary>
		/// SizeChangedコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void sizeChangedExecute( object parameter ) {

			// レイアウト制御のビューモデルクラスに処理を委譲
			m_mainWindowLayoutViewModel.CalcCenterGrid( parameter );

			// OuterOutputPopUpアイコンを閉じる
			closeOuterOutputIconPopup();
		}

		#endregion

		#region GuardingPaneコマンド

		/// <summary>
		/// GuardingPaneコマンド
		/// </summary>
		public ICommand GuardingPaneCommand {
			get {
				if ( _GuardingPaneCommand == null ) {
					_GuardingPaneCommand = new CDtIntegrateRelayCommand(
						new Action<object>( GuardingPaneExecute ) );
				}
				return _GuardingPaneCommand;
			}
		}

		/// <summary>
		/// GuardingPaneコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void GuardingPaneExecute( object parameter ) {

			// メソッド開始ログ
			CDtDefines.Logger.LogFunctionStart(
				MethodBase.GetCurrentMethod().DeclaringType.Name + "."
				+ MethodBase.GetCurrentMethod().Name );

			// Guarding follows the GuardingPane flag of the common status view model. When it is
			// true, a guard is added to the window; when it is false, the guard is removed through
			// the same object. The end log is written in finally, including on the early return.
			try {
				// 引数を変換
				CDtMainWindow _win = parameter as CDtMainWindow;

				// 指定値チェック
				if ( ( m_CommonStatusViewModel == null ) ||
					 ( _win == null ) ) {
					// Nothing is guarded or released when the parameter is not a CDtMainWindow.
					return;
				}

				// 共通層からガード/解除を通知
				if ( m_CommonStatusViewModel.GuardingPane == true ) {
					// One CDtGuardPane is kept for the lifetime of this object, so add and remove
					// calls reach the same guard state.
					if ( m_GuardPane == null ) {
						// オブジェクトの生成
						m_GuardPane = new CDtGuardPane();
					}

					// 対象PaneのSourceを取得しガード
					m_GuardPane.AddPaneGuard( _win );
				}
				else {
					// ガード解除
					m_GuardPane.RemovePaneGuard( _win );
				}
			}
			finally {
				// メソッド終了ログ
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion

		#region IsActiveChangedコマンド

		/// <summary>
		/// IsActiveChangedコマンド
		/// </summary>
		public ICommand IsActiveChangedCommand {
			get {
				if ( _isActiveChangedCommand == null ) {
					_isActiveChangedCommand = new CDtIntegrateRelayCommand(
						new Action<object>( isActiveChangedExecute ) );
				}
				return _isActiveChangedCommand;
			}
		}

		/// <summary>
		/// IsActiveChangedコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void isActiveChangedExecute( object parameter ) {

			// 引数を変換
			Window win = parameter as Window;

			// アクティブ状態の変更を共通vmに通知
			if ( m_CommonStatusViewModel != null ) {
				// The active flag is read from the window itself when the command runs, not from
				// the event data.
				m_CommonStatusViewModel.IsMainWindowActive = win.IsActive;
			}

			// Deactivation closes the popups; activation leaves them as they are.
			if ( win.IsActive == false ) {
				// OuterOutputPopUpアイコンを閉じる
				closeOuterOutputIconPopup();
			}
		}

		#endregion

		#region PreviewKeyDownコマンド

		/// <summary>
		/// PreviewKeyDownコマンド
		/// </summary>
		public ICommand PreviewKeyDownCommand {
			get {
				if ( _previewKeyDownCommand == null ) {
					_previewKeyDownCommand = new CDtIntegrateRelayCommand(
						new Action<object>( previewKeyDownExecute ) );
				}
				return _previewKeyDownCommand;
			}
		}

		/// <summary>
		/// PreviewKeyDownコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void previewKeyDownExecute( object parameter ) {

			// Key handling is off while editing or ending, and when there is no common status view
			// model.
			if ( ( m_CommonStatusViewModel == null ) ||
				 ( m_CommonStatusViewModel.IsEditing ) ||
				 ( m_CommonStatusViewModel.IsEnding ) ) {
				return;
			}

			// 引数を変換
			CDtTriggerActionCommandArgs preViewKeyDownArgs = parameter as CDtTriggerActionCommandArgs;
			// The parameter must wrap a KeyEventArgs; any other argument leaves keyEventArgs null
			// and nothing happens.
			KeyEventArgs keyEventArgs = preViewKeyDownArgs?.EventArgs as KeyEventArgs;

			// keydown
			if ( keyEventArgs != null && keyEventArgs.IsDown ) {

				// キーによる分岐
				// Ctrl + Shift
				bool ctrlkey = CDtUIUtility.IsCtrlKeyDown();
				bool shiftkey = CDtUIUtility.IsShiftKeyDown();
				// Modifier state is queried from CDtUIUtility, not from the event, so the popups
				// open on a key press made while Ctrl and Shift are both held.
				if ( ctrlkey && shiftkey ) {

					// クライアント連携ポップアップを表示する
					// ショートカットキー有効
					openOuterOutputIconPopup();
				}
			}
		}

		#endregion

		#region PreviewKeyUpコマンド

		/// <summary>
		/// PreviewKeyUpコマンド
		/// </summary>
		public ICommand PreviewKeyUpCommand {
			get {
				if ( _previewKeyUpCommand == null ) {
					_previewKeyUpCommand = new CDtIntegrateRelayCommand(
						new Action<object>( previewKeyUpExecute ) );
				}
				return _previewKeyUpCommand;
			}
		}

		/// <summary>
		/// PreviewKeyUpコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void previewKeyUpExecute( object parameter ) {

			// 引数を変換
			CDtTriggerActionCommandArgs preViewKeyUpArgs = parameter as CDtTriggerActionCommandArgs;
			KeyEventArgs keyEventArgs = preViewKeyUpArgs?.EventArgs as KeyEventArgs;

			// keyup
			if ( keyEventArgs != null && keyEventArgs.IsUp ) {
				// キーによる分岐
				// Ctrl + Shift
				bool ctrlkey = CDtUIUtility.IsCtrlKeyDown();
				bool shiftkey = CDtUIUtility.IsShiftKeyDown();
				// The popups close on key release once either modifier is no longer held.
				// Releasing another key while both stay down keeps them open, so together with the
				// key-down handler the popups show only while Ctrl+Shift is held.
				if ( !ctrlkey || !shiftkey ) {

					// クライアント連携ポップアップを閉じる
					// ショートカットキー無効
					closeOuterOutputIconPopup();
				}
			}
		}

		#endregion

		#region LocationChangedコマンド

		/// <summary>
		/// LocationChangedコマンド
		/// </summary>
		public ICommand LocationChangedCommand {
			// Moving the window closes the popups, the same as a resize or deactivation.
			get {
				if ( _locationChangedCommand == null ) {
					_locationChangedCommand = new CDtIntegrateRelayCommand(
						new Action<object>( locationChangedExecute ) );
				}
				return _locationChangedCommand;
			}
		}

		/// <summary>
		/// LocationChangedコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void locationChangedExecute( object parameter ) {

			// OuterOutputPopUpアイコンを閉じる
			closeOuterOutputIconPopup();
		}

		#endregion

		/// <summary>
		/// OuterOutputIconのポップアップを開く
		/// </summary>
		private void openOuterOutputIconPopup() {
			// Both helpers get the same flag, true here, for the ribbon tabs and the quick access
			// toolbar; the toolbar call also gets the minimized state and toolbar placement.
			// Nothing happens when the panes or ribbon view model is missing.
			if ( ( m_PanesViewModel != null ) &&
				( m_PanesViewModel.RibbonViewModel != null ) ) {
				// リボン上のOuterOutputIconのポップアップを開く
				CDtRibbonViewModelHelper.SwitchRibbonOuterOutputIconPopup( true,
									m_PanesViewModel.RibbonViewModel.RibbonTabList );
				// QAT上のOuterOutputIconのポップアップを開く
				CDtRibbonViewModelHelper.SwitchQatOuterOutputIconPopup( true,
									m_PanesViewModel.RibbonViewModel.RibbonTabList,
									m_PanesViewModel.RibbonViewModel.RibbonQuickAccessToolBar,
									m_PanesViewModel.RibbonViewModel.IsMinimized,
									m_PanesViewModel.RibbonViewModel.ShowQuickAccessToolBarOnTop );
			}
		}

		/// <summary>
		/// OuterOutputIconのポップアップを閉じる
		/// </summary>
		private void closeOuterOutputIconPopup() {
			// Mirror of openOuterOutputIconPopup with false, called from resize, move,
			// deactivation and key release.
			if ( ( m_PanesViewModel != null ) &&
					( m_PanesViewModel.RibbonViewModel != null ) ) {
				// リボン上のOuterOutputIconの最上部ポップアップを閉じる
				CDtRibbonViewModelHelper.SwitchRibbonOuterOutputIconPopup( false,
									m_PanesViewModel.RibbonViewModel.RibbonTabList );
				// QAT上のOuterOutputIconのポップアップを閉じる
				CDtRibbonViewModelHelper.SwitchQatOuterOutputIconPopup( false,
									m_PanesViewModel.RibbonViewModel.RibbonTabList,
									m_PanesViewModel.RibbonViewModel.RibbonQuickAccessToolBar,
									m_PanesViewModel.RibbonViewModel.IsMinimized,
									m_PanesViewModel.RibbonViewModel.ShowQuickAccessToolBarOnTop );
			}
		}

	}
}
