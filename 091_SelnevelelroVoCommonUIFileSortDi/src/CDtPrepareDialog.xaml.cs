/*
 * Provides a progress-style WPF window that shows a message, a file name and a cancel button,
 * configured through an untyped option array passed to the constructor. ShowDialog returns the
 * custom Result, which the cancel click sets to Cancel, rather than Window's dialog result. The
 * window refuses close requests in its Closing handler until Close clears m_isCloseable. Placement
 * is centered on a visible WPF owner, on a native owner handle whose window is not maximized, or
 * otherwise on the screen.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// CDtPrepareDialog.xaml の相互作用ロジック
	/// </summary>
	public sealed partial class CDtPrepareDialog : Window
	{
		#region メンバ変数
		/// <summary>
		/// GWL_STYLE is the GetWindowLong index for reading a window's style. WS_MAXIMIZE is the
		/// style bit tested to detect a maximized owner.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const uint WS_MAXIMIZE = 0x01000000; // 全画面
		private EventHandler m_closedEventHandler;
		/// <summary>
		/// When true, Show does nothing and ShowDialog returns the current Result without showing
		/// the window.
		/// </summary>
		private bool m_isCloseFlag;
		private string m_fileName;
		private BackgroundWorker m_worker;
		/// <summary>
		/// While true, windowClosingEventHandler cancels every close request. Close sets it to
		/// false first so that its own close succeeds.
		/// </summary>
		private bool m_isCloseable = true;
		#endregion
		#region プロパティ
		/// <summary>
		/// 処理中のメッセージを表示するUIコントロール
		/// </summary>
		public string OperationMessage
		{
			get { return this.m_operationMessageTextBlock.Text; }
			set { this.m_operationMessageTextBlock.Text = value; }
		}

		/// <summary>
		/// コピー元ファイル名を表示するUIコントロール
		/// </summary>
		public string FileName
		{
			get { return this.m_fileName; }
			set {
				// The value is kept in the field and also copied to the on-screen text block.
				this.m_fileName = value;
				this.m_copyFile.Text = this.m_fileName;
			}
		}

		/// <summary>
		/// キャンセルボタンを取得します
		/// </summary>
		public Button CancelButton
		{
			get { return this.m_cancelButton; }
		}

		/// <summary>
		/// 操作対象の BackgroundWorker
		/// </summary>
		public BackgroundWorker Worker
		{
			get { return this.m_worker; }
			private set { this.m_worker = value; }
		}

		/// <summary>
		/// モーダルダイアログの処理結果
		/// </summary>
		public DtDialogResult Result { get; set; }

		/// <summary>
		/// 親ウインドウのハンドル
		/// </summary>
		public long OwnerWindowHandle { get; private set; }

		/// <summary>
		/// The DialogResult is set always false.
		/// As really the DialogResult of the return value is given with Result.
		/// </summary>
		public new bool? DialogResult { get; set; }
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPrepareDialog()
		{
		}

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		/// <param name="i_individualDataList">
		/// 専用データ
		/// （[0]:(string) ファイルパス,
		/// [1]:(bool) キャンセルボタンを有効にするかどうか,
		/// [2]:(RoutedEventHandler) キャンセルボタンを押したときに呼ばれる関数,
		/// [3]:(BackgroundWorker) 操作対象の BackgroundWorker オブジェクト,
		/// [4]:(string) ダイアログ上に表示するメッセージ）
		/// </param>
		/// <param name="i_title">ダイアログのタイトル</param>
		/// <param name="i_icon">ダイアログのアイコン</param>
		/// <param name="i_owner">親ウインドウ</param>
		/// <param name="i_closedEventHandler">ダイアログが閉じられた時に呼ばれるイベントハンドラ</param>
		public CDtPrepareDialog(object[] i_individualDataList, string i_title, ImageSource i_icon, Window i_owner, EventHandler i_closedEventHandler)
		{
			CDtDialogConstants.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

			try {
				// This assigns the DialogResult property declared with new in this class, not
				// Window's own property.
				this.DialogResult = false;

				if (!string.IsNullOrEmpty(i_title)) {
					this.Title = i_title;
				}
				if (i_icon != null) {
					this.Icon = i_icon;
				}

				// The owner is taken only if it is already visible. A hidden owner leaves Owner
				// null, so ShowDialog takes the native-handle or screen-center path.
				if ((i_owner != null) && i_owner.IsVisible) {
					this.Owner = i_owner; // ダイアログをオーナのセンタに表示
				}

				if (i_closedEventHandler != null) {
					this.Closed += i_closedEventHandler;
					// The handler is remembered so that RemoveClosedEventHandler can detach
					// exactly this delegate later.
					this.m_closedEventHandler = i_closedEventHandler;
				}

				this.Loaded += new RoutedEventHandler(this.loadedEventHandler);

				// 初期化
				this.InitializeComponent();

				// キャンセルボタンをアクティブ
				this.m_cancelButton.Focus();

				if (i_individualDataList != null) {
					// Only arrays of length 5 or 6 are read, and only indexes 0 to 4 are used. Any
					// other length leaves every default in place. Each entry is applied only when
					// it has the expected type and is non-empty.
					if ((i_individualDataList.Length == 5) || (i_individualDataList.Length == 6)) {
						// [0]:(string) ファイルパス
				        string filePath = i_individualDataList[0] as string;
						if (!string.IsNullOrEmpty(filePath)) {
							this.FileName = filePath;
						}

						// [1]:(bool) キャンセルボタンを有効にするかどうか
				        Nullable<bool> cancelButton = i_individualDataList[1] as Nullable<bool>;
						// A non-bool entry becomes null and is skipped. A boxed false disables the
						// cancel button.
						if (cancelButton.HasValue) {
							this.m_cancelButton.IsEnabled = cancelButton.Value;
						}

						// [2]:(RoutedEventHandler) キャンセルボタンを押したときに呼ばれる関数
				        RoutedEventHandler cancelButtonEventHandler = i_individualDataList[2] as RoutedEventHandler;
						if (cancelButtonEventHandler != null) {
							// The caller's handler is added to Click alongside any existing
							// handler and does not replace it.
							this.m_cancelButton.Click += cancelButtonEventHandler;
						}

						// [3]:(BackgroundWorker) 操作対象の BackgroundWorker オブジェクト
				        BackgroundWorker worker = i_individualDataList[3] as BackgroundWorker;
						if (worker != null) {
							this.Worker = worker;
						}

						// [4]:(string) ダイアログ上に表示するメッセージ
				        string message = i_individualDataList[4] as string;
						if (!string.IsNullOrEmpty(message)) {
							this.OperationMessage = message;
						}
					}
				}
			}
			finally {
				CDtDialogConstants.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// CDtPrepareDialogを閉じます。
		/// </summary>
		public void Close()
		{
			// The flag must be cleared before base.Close, or the Closing handler would cancel this
			// close as well.
			this.m_isCloseable = false;
			base.Close();
		}

		/// <summary>
		/// ウインドウを表示します。
		/// </summary>
		public void Show()
		{
			// A modeless display appears in the taskbar and is placed relative to the owner when
			// the owner is visible.
			if (this.m_isCloseFlag) {
				return;
			}

			this.ShowInTaskbar = true;
			this.setWindowStartupLocation();

			base.Show();
		}

		/// <summary>
		/// CDtPrepareDialogの表示を行います。
		/// </summary>
		/// <returns>モーダルダイアログの処理結果。<see cref="Selnevel.elroVo.CommonUI.FileSortDialog.DtDialogResult" />を参照してください。</returns>
		public DtDialogResult ShowDialog()
		{
			if (this.m_isCloseFlag) {
				return this.Result;
			}

			this.ShowInTaskbar = false;

			if (this.Owner != null) {
				this.setWindowStartupLocation();
			}
			else {
				bool canStartupLocationCenterOwner = false;
				// A handle of 0 means no native owner. On a 32-bit process, a handle outside the
				// int range makes the IntPtr constructor throw OverflowException, which is logged,
				// and the dialog falls back to the screen center.
				if (this.OwnerWindowHandle != 0L) {
					WindowInteropHelper helper = new WindowInteropHelper(this);
					try {
						helper.Owner = new IntPtr(this.OwnerWindowHandle);
						canStartupLocationCenterOwner = CanStartupLocationCenterOwner(helper.Owner);
					}
					catch (OverflowException e) {
						CDtDialogConstants.Logger.LogErrorException(e);
					}
				}

				this.setWindowStartupLocation(canStartupLocationCenterOwner);
			}

			// This blocks until the window closes. Result is then read as it was left, either by
			// the cancel click or by the caller.
			base.ShowDialog();

			CDtDialogConstants.Logger.LogCommand(false, this.ToString(), "Result[{0}] DialogResult[{1}]", this.Result, this.DialogResult);

			return this.Result;
		}

		/// <summary>
		/// Closed プロパティに登録されているイベントハンドラのデリゲートを削除します。
		/// </summary>
		public void RemoveClosedEventHandler()
		{
			// Only the handler passed to the constructor is removed. Handlers added to Closed by
			// other code stay attached.
			if (this.m_closedEventHandler != null) {
				this.Closed -= this.m_closedEventHandler;
			}
		}
		#endregion

		#region メソッド（private）
		/// <summary>
		/// 親ウインドウのセンタに表示可能かチェック
		/// </summary>
		/// <param name="hwnd">親のハンドル</param>
		/// <returns>TRUE:センタに表示可能／FALSE:センタに表示不可</returns>
		public static bool CanStartupLocationCenterOwner(IntPtr hwnd)
		{
			bool canCenterOwner = false;

			try {
				CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// A return of 0 is treated as failure: the last Win32 error is logged and the
				// dialog is centered on the screen.
				long WindowStyle = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);

				// 全画面表示されているかチェック
				if (WindowStyle == 0) {
					// 戻り値が 0 の場合は失敗のため、エラーコードを取得しログ出力する。
                    int errorCode = Marshal.GetLastWin32Error();
					CDtDialogConstants.Logger.LogError("GetWindowLong value 0 : {0}", errorCode);
					return canCenterOwner;
				}
				else if ((WindowStyle & WS_MAXIMIZE) != 0) {
					return canCenterOwner;
				}

				canCenterOwner = true;
			}
			finally {
				CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}

			return canCenterOwner;
		}

		/// <summary>
		/// WindowStartupLocationを設定します。
		/// </summary>
		private void setWindowStartupLocation()
		{
			// Owner visibility is checked again at show time, because the owner may have been
			// hidden since construction.
			if ((this.Owner != null) && this.Owner.IsVisible) {
				this.WindowStartupLocation = WindowStartupLocation.CenterOwner; // ダイアログをオーナのセンタに表示
			} else {
				this.WindowStartupLocation = WindowStartupLocation.CenterScreen; // ダイアログをスクリーンのセンタに表示
			}
		}

        /// <summary>
        /// WindowStartupLocationを設定します。
        /// </summary>
        /// <param name="i_canCenterOwner">オーナーのセンターに表示可能かどうか</param>
        private void setWindowStartupLocation(bool i_canCenterOwner)
        {
            // The caller has already checked the native owner in CanStartupLocationCenterOwner.
            // Only the decision it made is applied here.
            if (i_canCenterOwner) {
                // ダイアログをオーナのセンタに表示
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else {
                // ダイアログをスクリーンのセンタに表示
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

		/// <summary>
		/// ウィンドウが閉じる直前に発生するイベントのイベントハンドラ
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント発生データ</param>
		private void windowClosingEventHandler(object sender, CancelEventArgs e)
		{
			if (this.m_isCloseable) {
				// 閉じないよう制御する
				e.Cancel = true;
			}
		}

		/// <summary>
		/// キャンセルボタンがクリックされた時に発生するイベントのイベントハンドラ
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント発生データ</param>
		private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			// Only Result is recorded here. The window stays open until Close is called.
			this.Result = DtDialogResult.Cancel;
		}

		/// <summary>
		/// ロード完了時に呼ばれる
		/// </summary>
		/// <param name="sender">イベント発生オブジェクト</param>
		/// <param name="e">イベント発生データ</param>
		private void loadedEventHandler(object sender, RoutedEventArgs e)
		{
			// ウィンドウをアクティベーション
			this.Activate();
		}
		#endregion
	}
}
