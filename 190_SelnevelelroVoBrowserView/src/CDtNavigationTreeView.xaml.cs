namespace Selnevel.elroVo.Browser.View
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.CommonUI.Controls;

	/// <summary>
	/// Interaction logic for CDtNavigationTreeView.xaml.
	/// ナビゲーションペインのツリー構造.
	/// </summary>
	public partial class CDtNavigationTreeView : UserControl
	{
		/// <summary>自動展開実行を遅延する時間を保持するデペンデンシーオブジェクトのキー.</summary>
		private static DependencyProperty AutoExpandDelayIntervalProperty =
			DependencyProperty.RegisterAttached("AutoExpandDelayInterval", typeof(int), typeof(CDtNavigationTreeView), null);

		/// <summary>AutoExpandCommandプロパティ.</summary>
		public static readonly DependencyProperty AutoExpandCommandProperty =
				   DependencyProperty.RegisterAttached("AutoExpandCommand", typeof(ICommand), typeof(CDtNavigationTreeView), new PropertyMetadata(null, null));

		/// <summary>ドラッグ時に展開タイマー.</summary>
		private DispatcherTimer m_autoExpandTimer;

		/// <summary>ドラッグ中のツリービューアイテム.</summary>
		private TreeViewItem m_draggingTreeViewItem;

		/// <summary>ドラッグイベントの引数.</summary>
		private DragEventArgs m_dragEventArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtNavigationTreeView"/> class.
		/// </summary>
		public CDtNavigationTreeView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Get 自動展開実行を遅延する時間を取得するメソッド.
		/// </summary>
		/// <param name="target">対象デペンデンシーオブジェクト<see cref="DependencyObject"/></param>
		/// <returns>遅延する時間<see cref="int"/></returns>
		public static int GetAutoExpandDelayInterval(DependencyObject target)
		{
			// Returns 0 for a null target, the same as an unset value.
			if (target == null) {
				return 0;
			}
			return (int)target.GetValue(AutoExpandDelayIntervalProperty);
		}

		/// <summary>
		/// Set 自動展開実行を遅延する時間を設定するメソッド.
		/// </summary>
		/// <param name="target">対象デペンデンシーオブジェクト<see cref="DependencyObject"/></param>
		/// <param name="value">遅延する時間<see cref="int"/></param>
		public static void SetAutoExpandDelayInterval(DependencyObject target, int value)
		{
			if (target == null) {
				return;
			}
			target.SetValue(AutoExpandDelayIntervalProperty, value);
		}

		/// <summary>
		/// DispatcherTimer Tickイベントハンドラ.
		/// ドラッグ中、一定時間経過したらコマンドを実行する.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="EventArgs"/></param>
		private void timerTickHandler(object sender, EventArgs e)
		{
			// コマンド実行
			if (this.m_draggingTreeViewItem != null) {
				// The command reads m_dragEventArgs, so both fields are cleared only after it
				// runs. The timer keeps ticking afterwards; with the node cleared, later ticks do
				// nothing until the next DragEnter.
				this.pushAutoExpandCommand(this.m_draggingTreeViewItem.DataContext);
				this.m_draggingTreeViewItem = null;
				this.m_dragEventArgs = null;
			}
		}

		/// <summary>
		/// ツリービューにドラッグエンター時に発生するイベントハンドラ.
		/// ドラッグ開始
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="DragEventArgs"/></param>
		private void TreeView_DragEnter(object sender, DragEventArgs e)
		{
			TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
			if (treeViewItem != null) {
				// 展開タイマー初期化
				this.initializeAutoExpandTimer();

				// Each DragEnter over a node replaces the pending node, so only the node last
				// entered is expanded.
				this.m_draggingTreeViewItem = treeViewItem;
				this.m_dragEventArgs = e;
				this.m_autoExpandTimer.Start();
			}
		}

		/// <summary>
		/// ツリービューにドラッグリーブ時に発生するイベントハンドラ.
		/// ドラッグ完了
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="DragEventArgs"/></param>
		private void TreeView_DragLeave(object sender, DragEventArgs e)
		{
			TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
			// Only a leave whose source lies inside a TreeViewItem cancels; a leave from empty
			// tree area leaves the timer running.
			if (treeViewItem != null) {
				// The timer is null until a DragEnter has hit a node.
				if (this.m_autoExpandTimer != null) {
					this.m_autoExpandTimer.Stop();
				}
				this.m_draggingTreeViewItem = null;
				this.m_dragEventArgs = null;
			}
		}

		/// <summary>
		/// ツリービューにドロップ時に発生するイベントハンドラ.
		/// ドラッグ完了
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="DragEventArgs"/></param>
		private void TreeView_Drop(object sender, DragEventArgs e)
		{
			TreeViewItem treeViewItem = CDtViewGetUtility.FindVisualAncestorEx<TreeViewItem>((System.Windows.Media.Visual)e.OriginalSource);
			if (treeViewItem != null) {
				if (this.m_autoExpandTimer != null) {
					this.m_autoExpandTimer.Stop();
				}
				this.m_draggingTreeViewItem = null;
				this.m_dragEventArgs = null;
			}
		}

		#region AutoExpandCommand
		/// <summary>
		/// Get 自動展開コマンドを取得するメソッド.
		/// </summary>
		/// <param name="i_navigationTreeView">ナビゲーションペインのツリー構造<see cref="DependencyObject"/></param>
		/// <returns>自動展開コマンド<see cref="ICommand"/></returns>
		public static ICommand GetAutoExpandCommand(DependencyObject i_navigationTreeView)
		{
			if (i_navigationTreeView == null) {
				return null;
			}
			return (ICommand)i_navigationTreeView.GetValue(AutoExpandCommandProperty);
		}

		/// <summary>
		/// Set 自動展開コマンドを設定するメソッド.
		/// </summary>
		/// <param name="i_navigationTreeView">ナビゲーションペインのツリー構造<see cref="DependencyObject"/></param>
		/// <param name="value">自動展開コマンド<see cref="ICommand"/></param>
		public static void SetAutoExpandCommand(DependencyObject i_navigationTreeView, ICommand value)
		{
			if (i_navigationTreeView == null) {
				return;
			}
			i_navigationTreeView.SetValue(AutoExpandCommandProperty, value);
		}

		/// <summary>
		/// 自動展開コマンドを実行するメソッド.
		/// </summary>
		/// <param name="i_parameter">パラメータ<see cref="object"/></param>
		private void pushAutoExpandCommand(object i_parameter)
		{
			var command = GetAutoExpandCommand(this);
			// The command receives a two-element array: the node's DataContext and the
			// DragEventArgs from the DragEnter that started the timer. CanExecute gets the same
			// array; with no command set nothing happens.
			object[] parameter = { i_parameter, this.m_dragEventArgs };

			if (command != null) {
				if (command.CanExecute(parameter)) {
					command.Execute(parameter);
				}
			}
		}
		#endregion

		/// <summary>
		/// DispatcherTimerを初期化するメソッド.
		/// </summary>
		private void initializeAutoExpandTimer()
		{
			if (this.m_autoExpandTimer == null) {
				this.m_autoExpandTimer = new DispatcherTimer();
				// The interval is read once, when the timer is first created; later changes to
				// AutoExpandDelayInterval do not reach it. Unset, the value is 0, the int default,
				// so expansion fires almost at once; a negative value makes this setter throw.
				this.m_autoExpandTimer.Interval = TimeSpan.FromMilliseconds(GetAutoExpandDelayInterval(this));
				this.m_autoExpandTimer.Tick += this.timerTickHandler;
			}
		}
	}
}
