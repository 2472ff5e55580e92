namespace Selnevel.elroVo.Browser.View
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interop;
	using System.Windows.Threading;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.CommonUI.Controls;

	/// <summary>
	/// Interaction logic for CDtNavigationPane.xaml.
	/// ナビゲーションペインコンポーネントクラス.
	/// </summary>
	public partial class CDtNavigationPane : UserControl, IDisposable
	{
		/// <summary>
		/// Disposeメソッドが呼ばれたかどうか.
		/// </summary>
		private bool m_disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtNavigationPane"/> class.
		/// コンストラクタ.
		/// </summary>
		public CDtNavigationPane()
		{
			this.InitializeComponent();
			// Dispatcher.UnhandledException covers every exception on this UI thread, not just
			// ones from this pane. The subscription also keeps the pane reachable from the
			// dispatcher until Dispose removes it.
			this.Dispatcher.UnhandledException += dispatcherUnhandledException;
		}

		/// <summary>
		/// ナビゲーションペイン Loaded イベントハンドラ.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="RoutedEventArgs"/></param>
		private void navigationPaneLoadedEventHandler(object sender, RoutedEventArgs e)
		{
			// PaneCloseButton
			if (this.m_closeButtonImage.Visibility == Visibility.Visible) {
				// Loaded can run more than once, for example after the pane is re-parented, so the
				// image may be set again; a hidden close image is never loaded.
				CDtBrowserImageUtility.CreateDirectImage(this.m_closeButtonImage, "pack://application:,,,/elroVo.CommonUI.Style;component/Image/pane_close.png");
			}
		}

		/// <summary>
		/// ナビゲーションペイン サイズ変更 イベントハンドラ.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="SizeChangedEventArgs"/></param>
		private void navigationPaneSizeChangedHandler(object sender, SizeChangedEventArgs e)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(
				o => {
					System.Threading.Thread.Sleep(100);
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() => {
						if (!CDtViewUtility.ExecuteRename(Window.GetWindow(this), typeof(CDtNavigationPane), false, false)) {
							e.Handled = true;
						}
					}));
				});
		}

		/// <summary>
		/// Mattsman対策.
		/// Tabがフォーカスを持っている状態でクリックした時はフォーカスを移動させるだけでイベントはスルーしない
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="MouseButtonEventArgs"/></param>
		private void tabControlPreviewMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
		{
			var hitObject = CDtViewGetUtility.GetVisualHitObject(sender as IInputElement);

			if (hitObject == null) {
				return;
			}

			var tabItem = CDtViewGetUtility.FindVisualAncestorEx<TabItem>(hitObject);

			// Clicks outside any TabItem, such as on tab content, pass through untouched.
			if (tabItem == null) {
				return;
			}

			// イベントを外にあげないよう対策する
			var window = Window.GetWindow(this);
			if (window != null) {
				if (!CDtViewUtility.ExecuteRename(window, window.GetType(), true, false)) {
					// Handling the preview event keeps the click from going on as a normal
					// MouseLeftButtonDown while ExecuteRename returns false.
					e.Handled = true;
					return;
				}
			}
		}
		/// <summary>
		/// Disposeメソッド.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Disposeメソッド内部処理.
		/// </summary>
		/// <param name="i_disposing">disposing フラグ<see cref="bool"/></param>
		private void Dispose(bool i_disposing)
		{
			// Repeated Dispose calls do nothing after the first.
			if (!this.m_disposed) {
				if (i_disposing) {
					// nullチェックは必ず行う.
					if (this.Dispatcher != null) {
						this.Dispatcher.UnhandledException -= dispatcherUnhandledException;
					}
					this.m_disposed = true;
				}
			}
		}
		/// <summary>
		/// Dispatcher 未処理のUI例外 イベントハンドラ.
		/// 重複起動で、MattsMan用ウィンドウハンドルを取りに行くとnull参照例外
		/// </summary>
		/// <param name="sender"> sender<see cref="object"/></param>
		/// <param name="e"> e<see cref="DispatcherUnhandledExceptionEventHandler"/></param>
		private void dispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			// 無視してよい例外の場合は、スルー
			if (CDtBrowserCheckUtility.CheckIgnoreUnhandledException(e.Exception)) {
				e.Handled = true;
			}
		}
	}
}
