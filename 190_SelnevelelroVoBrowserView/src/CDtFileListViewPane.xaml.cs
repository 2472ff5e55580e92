namespace Selnevel.elroVo.Browser.View
{
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.CommonUI.Controls;

	/// <summary>
	/// Interaction logic for CDtFileListViewPane.xaml.
	/// ファイルリストビューのコンポーネントクラス.
	/// </summary>
	public sealed partial class CDtFileListViewPane : UserControl
	{
		/// <summary>
		/// Gets リストビューコンポーネント.
		/// </summary>
		public ListView ListView
		{
			get { return this.m_listView; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtFileListViewPane"/> class.
		/// コンストラクタ.
		/// </summary>
		public CDtFileListViewPane()
		{
			try {
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
				this.InitializeComponent();
			} finally {
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
			}
		}

		/// <summary>
		/// リストビュー サイズ変更 イベントハンドラ.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="SizeChangedEventArgs"/></param>
		private void fileListViewSizeChangedHandler(object sender, SizeChangedEventArgs e)
		{
			// Each size change queues its own work item: the pool thread waits 100 ms, then runs
			// the check on the UI thread at Background priority, after pending layout and input
			// work. A burst of resizes therefore runs ExecuteRename once per event.
			ThreadPool.QueueUserWorkItem(
				o => {
					Thread.Sleep(100);
					// Invoke is synchronous, so the pool thread stays blocked until the UI thread
					// has run the delegate.
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() => {
						if (!CDtViewUtility.ExecuteRename(Window.GetWindow(this), typeof(CDtFileListViewPane), false, false)) {
							e.Handled = true;
						}
					}));
				});
		}

		/// <summary>
		/// Cleanupイベントハンドラ.
		/// </summary>
		/// <param name="i_sender">イベント送信元<see cref="object"/></param>
		/// <param name="i_e">ルーティングイベント情報<see cref="RoutedEventArgs"/></param>
		private void cleanupEventHandler(object i_sender, RoutedEventArgs i_e)
		{
			// Only DtCleanupEventArgs carrying an IDtViewItemInfo trigger a cleanup; any other
			// routed args are ignored.
			var cleanupEventArgs = i_e as DtCleanupEventArgs;
			if (cleanupEventArgs != null) {
				var viewInfo = cleanupEventArgs.Value as IDtViewItemInfo;	// キャッシュを消去したい対象
				if (viewInfo != null) {
					var cleanup = this.DataContext as IDtHasCleanup;	// キャッシュ消去を持つインスタンス
					cleanup.CleanupCommand(viewInfo);
				}
			}
		}

		/// <summary>
		/// GotFocus時のイベントハンドラ.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="RoutedEventArgs"/></param>
		private void gotFocusEventHandler(object sender, RoutedEventArgs e)
		{
			if (CDtViewCheckUtility.CheckPropertyEditing(Window.GetWindow(this))) {
				e.Handled = true;
			}
		}
	}
}
