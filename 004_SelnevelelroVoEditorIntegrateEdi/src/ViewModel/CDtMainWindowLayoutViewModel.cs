/*
 * Keeps the main window's size, position and state for binding, and computes two layout limits
 * from the live visual tree: the maximum height of the center grid and the maximum width of the
 * navigation pane. CalcCenterGrid is reached from the size change command in
 * CDtMainWindowViewModelActions; it sets the height limit and then the width limit.
 * VisibilityChangedExecute may refresh the center grid layout first and then sets the width limit.
 * Both read ActualWidth and ActualHeight, so their results depend on WPF having completed a layout
 * pass, and both take the main window as the command parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.Reflection;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel {
	/// <summary>
	/// メインウィンドウのレイアウト制御クラス
	/// </summary>
	internal class CDtMainWindowLayoutViewModel : CDtViewModelBase {
		// 親ウィンドウの横幅
		private double _windowWidth;
		// 親ウィンドウの縦幅
		private double _windowHeight;
		// 親ウィンドウのTop
		private double _windowTop;
		// 親ウィンドウのLeft
		private double _windowLeft;
		// 親ウィンドウの表示状態
		private WindowState _windowState;
		// ナビゲーション最大幅
		private double _navigationPaneMaxWidth;
		// センターグリッド最大高さ
		private double _centerGridMaxHeight;
		// Visibility変更
		private CDtIntegrateRelayCommand _visibilityChangedCommand;

		/// <summary>
		/// 親ウィンドウの横幅を取得/設定
		/// </summary>
		public double WindowWidth {
			get {
				return _windowWidth;
			}
			set {
				// Setting the same value raises no PropertyChanged, so a binding that writes back
				// the value it just read causes no further notification. The other geometry, state
				// and limit properties use the same pattern.
				if ( _windowWidth != value ) {
					_windowWidth = value;
					NotifyPropertyChanged( "WindowWidth" );
				}
			}
		}

		/// <summary>
		/// 親ウィンドウの縦幅を取得/設定
		/// </summary>
		public double WindowHeight {
			get {
				return _windowHeight;
			}
			set {
				if ( _windowHeight != value ) {
					_windowHeight = value;
					NotifyPropertyChanged( "WindowHeight" );
				}
			}
		}

		/// <summary>
		/// 親ウィンドウのTopを取得/設定
		/// </summary>
		public double WindowTop {
			get {
				return _windowTop;
			}
			set {
				if ( _windowTop != value ) {
					_windowTop = value;
					NotifyPropertyChanged( "WindowTop" );
				}
			}
		}

		/// <summary>
		/// 親ウィンドウのLeftを取得/設定
		/// </summary>
		public double WindowLeft {
			get {
				return _windowLeft;
			}
			set {
				if ( _windowLeft != value ) {
					_windowLeft = value;
					NotifyPropertyChanged( "WindowLeft" );
				}
			}
		}

		/// <summary>
		/// 親ウィンドウの表示状態を取得/設定
		/// </summary>
		public WindowState WindowState {
			get {
				return _windowState;
			}
			set {
				if ( _windowState != value ) {
					_windowState = value;
					// The log entry is written after the notification and only on a real state
					// change, so setting the same state again leaves no entry.
					NotifyPropertyChanged( "WindowState" );

					// デバッグログ：ウィンドウ表示状態
					CDtDefines.Logger.LogCommand( "CDtMainWindowLayoutViewModel." + CIwLogger.GetMethodName( "WindowState" ),
						"WindowState={0}", WindowState );
				}
			}
		}

		/// <summary>
		/// ナビゲーション最大幅を取得/設定
		/// </summary>
		public double NavigationPaneMaxWidth {
			get {
				return _navigationPaneMaxWidth;
			}
			set {
				if ( _navigationPaneMaxWidth != value ) {
					_navigationPaneMaxWidth = value;
					NotifyPropertyChanged( "NavigationPaneMaxWidth" );
				}
			}
		}

		/// <summary>
		/// センターグリッド最大高さを取得/設定
		/// </summary>
		public double CenterGridMaxHeight {
			get {
				return _centerGridMaxHeight;
			}
			set {
				if ( _centerGridMaxHeight != value ) {
					_centerGridMaxHeight = value;
					NotifyPropertyChanged( "CenterGridMaxHeight" );
				}
			}
		}

		/// <summary>
		/// 原稿ビューがロードされて表示されたときの1回目の処理なのかを示す
		/// </summary>
		public bool IsSetManuscriptWorkPaneZoom {
			// Only code in this assembly can set this flag; bindings can only read it.
			get;
			internal set;
		}

		/// <summary>
		/// VisibilityChangedコマンド
		/// </summary>
		public ICommand VisibilityChangedCommand {
			get {
				// The command is built on first read and then reused, so every binding gets the
				// same instance.
				if ( _visibilityChangedCommand == null ) {
					_visibilityChangedCommand = new CDtIntegrateRelayCommand(
						new Action<object>( VisibilityChangedExecute ) );
				}
				return _visibilityChangedCommand;
			}
		}

		/// <summary>
		/// VisibilityChangedコマンド実行メソッド
		/// </summary>
		/// <param name="parameter">パラメータ</param>
		private void VisibilityChangedExecute( object parameter ) {

			// 引数をメインウィンドウに変換
			CDtMainWindow mainWindow = parameter as CDtMainWindow;

			// ビューモデル取得
			CDtMainWindowViewModel viewModel = mainWindow.DataContext as CDtMainWindowViewModel;
			// commonVm is null when the window's DataContext is not a CDtMainWindowViewModel.
			CDtCommonStatusViewModel commonVm = viewModel?.CommonStatusViewModel;

			// 指定パラメータチェック
			if ( ( viewModel == null ) ||
					( viewModel.PanesViewModel == null ) ||
					( viewModel.PanesViewModel.RibbonViewModel == null ) ) {
				// Returning here skips both steps below when the ribbon view model chain is
				// incomplete. Otherwise the center grid is laid out again when the quick access
				// toolbar is on top or start-up has finished. The navigation limit is then
				// recomputed from the property pane state.
				return;
			}

			// クイックアクセスツールバーの表示状態がonTopの場合
			// またはアプリ起動中ではない場合は
			// 本問数とズーム率を再計算する
			if ( ( viewModel.PanesViewModel.RibbonViewModel.ShowQuickAccessToolBarOnTop == true ) ||
				 ( commonVm.IsStarting == false ) ) {
				// センターグリッドのレイアウト更新を依頼
				mainWindow.CenterGrid.UpdateLayout();
			}

			// プロパティペイン開閉により最大サイズ確定
			// ナビゲーションペインのmax幅変更
			SetNavigationPaneMaxWidth( commonVm.IsPropertyPaneVisible, mainWindow );
		}

		/// <summary>
		/// メインウィンドウのレイアウト制御クラスに委譲
		/// </summary>
		/// <param name="parameter">メインウィンドウ</param>
		internal void CalcCenterGrid( object parameter ) {

			// メソッド開始ログ
			CDtDefines.Logger.LogFunctionStart(
				MethodBase.GetCurrentMethod().DeclaringType.Name + "."
				+ MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0}", parameter );

			// Only a Hidden window is skipped; Visible and Collapsed windows are still measured.
			// The height limit is the main grid height minus the ribbon and status bar found in
			// the visual tree, for example 800 - 120 - 24 = 656. The finally block writes the end
			// log even if a lookup throws.
			try {
				// 引数をメインウィンドウに変換
				CDtMainWindow mainWindow = parameter as CDtMainWindow;

				// メインウィンドウ非表示の場合は処理しない
				if ( mainWindow?.Visibility != Visibility.Hidden ) {
					// ビジュアルツリーからコントロール取得
					// リボン取得
					CDtRibbon ribbon =
						( CDtCommonUIControlsUtility.FindDependencyObjectFromChild(
							mainWindow, typeof( CDtRibbon ) ) as CDtRibbon );
					// ステータスバー取得
					CDtStatusBar statusBar =
						( CDtCommonUIControlsUtility.FindDependencyObjectFromChild(
							mainWindow, typeof( CDtStatusBar ) ) as CDtStatusBar );

					// センセングリッドの最大高さに設定する
					CenterGridMaxHeight = mainWindow.MainGrid.ActualHeight -
											 ribbon.ActualHeight - statusBar.ActualHeight;

					// The property pane flag comes from the window's own view model, so this path
					// and VisibilityChangedExecute compute the width from the same flag.
					CDtMainWindowViewModel viewModel = mainWindow.DataContext as CDtMainWindowViewModel;
					// ナビゲーションペインのmax幅変更
					SetNavigationPaneMaxWidth( viewModel.CommonStatusViewModel.IsPropertyPaneVisible, mainWindow );
				}
			}
			finally {
				// メソッド終了ログ
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ナビゲーションペインのmax幅を設定する
		/// </summary>
		/// <param name="i_propertyPaneVisibility">プロパティペインの表示状態</param>
		/// <param name="mainWindow">メインウィンドウ</param>
		private void SetNavigationPaneMaxWidth( bool i_propertyPaneVisibility, CDtMainWindow mainWindow ) {

			// The width stays 0 while the property pane is hidden, so its column is not
			// subtracted. Example: main grid 1200, column 3 at 300 and column 1 at 40 give 1200 -
			// 300 - 40 = 860; with the pane hidden the result is 1160.
			double propertyPaneWidth = 0;
			if ( i_propertyPaneVisibility ) {
				// プロパティペインが表示の場合は、ペインサイズを取得する
				propertyPaneWidth = mainWindow.CenterGrid.ColumnDefinitions[3].ActualWidth;
			}

			// ナビゲーションペイン固定エリアのサイズを取得
			double addNaviPaneWidth = mainWindow.CenterGrid.ColumnDefinitions[1].ActualWidth;

			// ナビゲーションペインMaxSizeを変更
			NavigationPaneMaxWidth = mainWindow.MainGrid.ActualWidth - propertyPaneWidth - addNaviPaneWidth;
		}
	}
}
