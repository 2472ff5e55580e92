/*
 * Progress window for work running elsewhere, which the caller attaches through a
 * BackgroundWorker, a CancellationTokenSource, or both. The constructor reads a positional array
 * of five or six items from the dialog data: file name, cancel button state, click handler,
 * worker, message and optional token source. While work is attached, a close from the title bar is
 * cancelled and turned into a cancellation request. Code closes the window through this class's
 * Close, which clears m_isCloseable first so the closing handler lets the close through.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.iW.Common.Library.Log;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// プログレスダイアログクラス<br />
	/// ・前面表示、最前面表示、スタートアップ位置<br />
	/// 　メインウィンドウの中央になる<br />
	/// ・サイズはリサイズ不可<br />
	/// </summary>
	public sealed partial class CDtProgressDialog : CDtDialogBase
	{
		#region [変数]

		private string m_fileName;
		/// <summary>
		/// Set only from the constructor's data array. The closing handler calls CancelAsync on it.
		/// </summary>
		private BackgroundWorker m_worker;
		/// <summary>
		/// Optional sixth array item. If present, closing from the title bar calls Cancel on it.
		/// </summary>
		private CancellationTokenSource m_cancellationTokenSource;

		#endregion

		#region [プロパティ]

		/// <summary>
		/// プログレス表示メッセージの取得／設定をおこないます。
		/// </summary>
		public string OperationMessage
		{
			get
			{
				return m_operationMessageTextBlock.Text;
			}
			set
			{
				m_operationMessageTextBlock.Text = value;
			}
		}

		/// <summary>
		/// コピーファイル名を取得／設定をおこないます。
		/// </summary>
		public string FileName
		{
			get
			{
				return m_fileName;
			}
			set
			{
				m_fileName		= value;
				m_copyFile.Text	= m_fileName;
			}
		}

		/// <summary>
		/// キャンセルボタンを取得します。
		/// </summary>
		public Button CancelButton
		{
			get
			{
				return m_cancelButton;
			}
		}

		/// <summary>
		/// プログレスバーを取得します。
		/// </summary>
		public ProgressBar ProgressBar
		{
			get
			{
				return m_progressBar;
			}
		}

		/// <summary>
		/// ファイルコピなど作業をしているバックグラウンドワーカを取得／設定を行います。
		/// </summary>
		public BackgroundWorker Worker
		{
			get
			{
				return this.m_worker;
			}
			private set
			{
				this.m_worker = value;
			}
		}

		/// <summary>
		/// While true, the closing handler cancels the close whenever a worker or token source is
		/// attached. Only Close on this class sets it to false.
		/// </summary>
		private bool m_isCloseable = true;

		#endregion

		#region [コンストラクタ]

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_dialogData">ダイアログデータ</param>
		public CDtProgressDialog(CDtDialogData i_dialogData)
			: base(i_dialogData)
		{
			try {
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
				this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
				InitializeComponent();
				this.m_cancelButton.Focus();
				//個別データの取得
				object[] l_individualData = ( null != i_dialogData ) ? i_dialogData.IndividualData as object[] : null;
				if ( null != l_individualData ) {
					if ( 5 == l_individualData.Length || 6 == l_individualData.Length ) {
						//ファイル名
						string l_fileName = l_individualData[0] as string;
						// Null or empty strings leave the text block unchanged, and so do items of
						// the wrong type, because the "as" casts give null.
						if ( !string.IsNullOrEmpty(l_fileName) ) {
							this.FileName = l_fileName;
						}
						//キャンセルボタンの有効／無効
						bool? l_isCancelEnabled = l_individualData[1] as bool?;
						if ( l_isCancelEnabled.HasValue ) {
							this.m_cancelButton.IsEnabled = l_isCancelEnabled.Value;
						}
						//キャンセルボタンクリック時のハンドラ
						RoutedEventHandler l_cancelHandler = l_individualData[2] as RoutedEventHandler;
						if ( null != l_cancelHandler ) {
							// The caller's handler is added to the button's Click, so what the
							// button does to the running work is up to that handler.
							this.m_cancelButton.Click += l_cancelHandler;
						}
						//バックグラウンドワーカ
						BackgroundWorker l_worker = l_individualData[3] as BackgroundWorker;
						if ( null != l_worker ) {
							this.Worker = l_worker;
						}
						//プログレス表示メッセージ
						string l_operationMessage = l_individualData[4] as string;
						if ( !string.IsNullOrEmpty(l_operationMessage) ) {
							this.OperationMessage = l_operationMessage;
						}
						//CancellationTokenSource
						if ( 6 == l_individualData.Length ) {
							CancellationTokenSource l_cancellationTokenSource = l_individualData[5] as CancellationTokenSource;
							if ( null != l_cancellationTokenSource ) {
								this.m_cancellationTokenSource = l_cancellationTokenSource;
							}
						}
					}
				}
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
			}
		}

		#endregion

		#region [メソッド]

		/// <summary>
		/// Closeメソッドをオーバーライドしています。<br />
		/// 本メソッド呼び出し時にWindow.Closingイベントをキャンセルしないようにするための処理が拡張されています。
		/// </summary>
		public new void Close()
		{
			// The flag is cleared before base.Close so the closing handler sets e.Cancel to false.
			// This method hides the base Close rather than overriding it, so only calls made
			// through a CDtProgressDialog reference clear the flag.
			m_isCloseable = false;
			base.Close();
		}

		/// <summary>
		/// [×]ボタン処理の理由を取得します。
		/// </summary>
		/// <param name="sender">イベントを発生させた対象</param>
		/// <param name="e">イベントデータ</param>
		private void windowClosingEventHandler(object sender, CancelEventArgs e)
		{
			// With neither a worker nor a token source attached, closing is never intercepted.
			if ( null == this.m_worker && null == this.m_cancellationTokenSource ) return;
			//中断処理起動
			e.Cancel = this.m_isCloseable;
			// Cancellation is requested at most once: afterwards Result is Cancel and the button
			// is disabled, so later close attempts are still refused but trigger nothing. If the
			// caller disabled the button through the second array item, no cancellation is
			// requested, yet the window still stays open.
			if ( e.Cancel && this.Result == DtBrowserDialogResult.None && this.m_cancelButton.IsEnabled ) {
				//Workerをキャンセルする。
				if ( null != this.m_worker ) {
					this.m_worker.CancelAsync();
				}
				//CancellationTokenSourceをキャンセルする。
				if ( null != this.m_cancellationTokenSource && !this.m_cancellationTokenSource.IsCancellationRequested ) {
					try {
						// CancellationTokenSource.Cancel can throw, for example when the source is
						// already disposed or a registered callback throws. The error is logged
						// and the handler still sets Result and disables the button.
						this.m_cancellationTokenSource.Cancel();
					}
					catch ( Exception ex ) {
						CDtDefines.Logger.LogErrorException(ex);
					}
				}
				this.Result = DtBrowserDialogResult.Cancel;
				this.m_cancelButton.IsEnabled = false;
			}
		}

		/// <summary>
		/// キャンセルボタンクリック時のイベントを起動します。
		/// </summary>
		/// <param name="sender">イベントを発生させた対象</param>
		/// <param name="e">イベントデータ</param>
		private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			// Only Result is set here. Because Result is then no longer None, a later close from
			// the title bar will not call CancelAsync or Cancel.
			this.Result	= DtBrowserDialogResult.Cancel;
		}
		#endregion
	}
}
