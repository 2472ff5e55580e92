/*
 * Connects a printer property dialog to the model: model-side work runs through
 * CDtModelTaskScheduler, and the dialog's results are stored on this object. StartProcess
 * subscribes once to the dialog's ProcessStarted and DialogClosed events, then starts the dialog
 * process; EndProcess unsubscribes and ends it. ShowDialogAsync gathers the paper size and the
 * imposition-limit flag through optional handlers, then shows the dialog with the calling thread's
 * dispatcher. On close, the copies, result and exception are stored, UpdateDeviceHandler is
 * scheduled, and Closed is raised through the Dispatcher found in the close event's State. A
 * handler left null is skipped, and its default value is used.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.PrinterProperty;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows.Threading;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{ 
	/// <summary>
	/// プリンタプロパティUIがごの状態です。
	/// </summary>
	public class CDtPrinterPropertyAdaptor : IDtPrinterPropertyAdaptor
	{
		#region フィールド

		private CDtPrinterPropertyDialog m_dialog;
		private CDtModelTaskScheduler m_taskScheduler;

		/// <summary>
		/// True while this object is subscribed to the dialog's events, so repeated StartProcess
		/// calls subscribe once and EndProcess removes only what was added.
		/// </summary>
		private bool m_isEventHandling;

		#endregion

		#region プロパティ／イベント

		/// <summary>
		/// UIが表示中かどうかを取得します。
		/// </summary>
		public bool IsShow
		{
			get
			{
				// Reports false while no dialog is held.
				bool isShow = false;
				if (this.m_dialog != null)
				{
					isShow = this.m_dialog.IsShow;
				}

				return isShow;
			}
		}

		/// <summary>
		/// プリンタプロパティUIのオーナウィンドウハンドルを取得・設定します。
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Setter exists.")]
		public IntPtr OwnerWindowHandle { get; set; }

		/// <summary>
		/// プリンタプロパティUIでの部数を取得・設定します。
		/// ダイアログ終了後に取得する値を設定しても無意味です。
		/// </summary>
		public short Copies { get; set; }

		/// <summary>
		/// ダイアログ終了時のダイアログ結果。
		/// nullはまだダイアログ結果を得られていないことを表します。
		/// トレイ設定エラー等で失敗したとき も終了とみなしnullがセットされる。
		/// </summary>
		public bool? DialogResult { get; private set; }

		/// <summary>
		/// ダイアログ終了時の例外。
		/// dialogResultがtrueでnullのとき、SetOutputPrintPropertyに失敗。
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// 設定したプリンターを取得するハンドラ。
		/// </summary>
		internal Func<CDtDevice> GetDeviceHandler { get; set; }

		/// <summary>
		/// シンプロ設定の適用ハンドラ。
		/// </summary>
		internal Action<CDtDevModeHandle, short> UpdateDeviceHandler { get; set; }

		/// <summary>
		/// 印刷する用紙に設定するカスタム用紙モードを取得するためのハンドラ。
		/// </summary>
		internal Func<DtCustomPaperMode> GetCustomPaperModeHandler { get; set; }

		/// <summary>
		/// 印刷する用紙サイズの取得ハンドラ。
		/// </summary>
		internal Func<DtCustomPaperMode, DT_PAPERSIZE?> GetOutputPaperSizeHandler { get; set; }

		/// <summary>
		/// 面付け制限の必要性の取得ハンドラ。
		/// </summary>
		internal Func<bool> GetIsNecessaryLimitHandler { get; set; }

		#endregion

		#region コンストラクタ/デストラクタ

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		private CDtPrinterPropertyAdaptor()
		{
			// Private, so code outside the class must use the constructor that supplies a
			// scheduler and a dialog.
			return;
		}

		/// <summary>
		/// 引数を指定して、インスタンスを初期化します。
		/// </summary>
		/// <param name="i_taskScheduler">内部タスクスケジューラー。</param>
		/// <param name="i_dialog">プリンタプロパティUI。</param>
		/// <exception cref="ArgumentNullException">
		/// 引数i_taskSchedulerがnullのときにスローされます。
		/// 引数i_dialogがnullのときにスローされます。
		/// </exception>
		internal CDtPrinterPropertyAdaptor(
			CDtModelTaskScheduler i_taskScheduler,
			CDtPrinterPropertyDialog i_dialog)
		{
			if (i_taskScheduler == null)
			{
				throw new ArgumentNullException("i_taskScheduler");
			}
			if (i_dialog == null)
			{
				throw new ArgumentNullException("i_dialog");
			}

			this.m_taskScheduler = i_taskScheduler;
			this.m_dialog = i_dialog;
		}

		#endregion

		#region メソッド

		/// <summary>
		/// オブジェクトの文字列表記を返します。
		/// </summary>
		/// <returns>オブジェクトの文字列表記を返します。</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Use CIwToStringFormatter.")]
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Handler properties are printed through the delegates' own ToString, not by calling
			// them.
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "IsShow: {0}", this.IsShow);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", OwnerWindowHandle: {0}", this.OwnerWindowHandle);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", Copies: {0}", this.Copies);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", DialogResult: {0}", this.DialogResult);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", Exception: {0}", this.Exception);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", GetDeviceHandler: {0}", this.GetDeviceHandler);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", UpdateDeviceHandler: {0}", this.UpdateDeviceHandler);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", GetCustomPaperModeHandler: {0}", this.GetCustomPaperModeHandler);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", GetOutputPaperSizeHandler: {0}", this.GetOutputPaperSizeHandler);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ", GetIsNecessaryLimitHandler: {0}", this.GetIsNecessaryLimitHandler);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// ダイアログの処理を開始します。
		/// </summary>
		public void StartProcess()
		{
			// Subscribing only when not already subscribed stops each dialog event from reaching
			// these handlers more than once.
			if (!this.m_isEventHandling)
			{
				this.m_dialog.ProcessStarted += this.dialogProcessStarted;
				this.m_dialog.DialogClosed += dialogClosed;
				this.m_isEventHandling = true;
			}

			// The dialog process is started on every call, whatever the subscription state.
			this.m_dialog.StartProcess();
		}

		/// <summary>
		/// ダイアログの処理を終了します。
		/// </summary>
		public void EndProcess()
		{
			if (this.m_isEventHandling)
			{
				this.m_dialog.ProcessStarted -= this.dialogProcessStarted;
				this.m_dialog.DialogClosed -= dialogClosed;
				this.m_isEventHandling = false;
			}

			// The dialog process is ended even when no subscription was active.
			this.m_dialog.EndProcess();
		}

		/// <summary>
		/// プリンタプロパティダイアログを表示します。
		/// 非同期処理となります。
		/// </summary>
		public void ShowDialogAsync()
		{
			// Defaults used when the handlers are unset: no paper size and no imposition limit.
			DT_PAPERSIZE? paperSize = null;
			bool isNecessaryLimit = false;

			Action updateDialogInfomationAction = () =>
			{
				// The custom paper mode is asked for only when a paper size handler exists;
				// without a mode handler it falls back to NotUse.
				if (this.GetOutputPaperSizeHandler != null)
				{
					DtCustomPaperMode customPaperMode;
					if (this.GetCustomPaperModeHandler != null)
					{
						customPaperMode = this.GetCustomPaperModeHandler();
					}
					else
					{
						customPaperMode = DtCustomPaperMode.NotUse;
					}
					paperSize = this.GetOutputPaperSizeHandler(customPaperMode);
				}

				if (this.GetIsNecessaryLimitHandler != null)
				{
					isNecessaryLimit = this.GetIsNecessaryLimitHandler();
				}
			};
			// The action runs on the model scheduler and writes into paperSize and
			// isNecessaryLimit, which are then passed to ShowDialog.
			CDtModelTaskFactory.RunNew(this.m_taskScheduler, updateDialogInfomationAction);

			// The calling thread's dispatcher goes along with the dialog; dialogClosed expects a
			// Dispatcher in the event's State to raise Closed.
			this.m_dialog.ShowDialog(
				this.OwnerWindowHandle,
				isNecessaryLimit,
				paperSize,
				this.Copies,
				Dispatcher.CurrentDispatcher);
		}

		/// <summary>
		/// 表示中のダイアログを閉じます。
		/// </summary>
		public void CloseDialog()
		{
			// Closing is passed straight to the dialog; result handling happens in dialogClosed
			// when the dialog raises its close event.
			this.m_dialog.CloseDialog();
		}

		/// <summary>
		/// プリンタプロパティ UI が起動したとき、初期化処理を行います。
		/// </summary>
		/// <param name="i_sender">呼び出し元。</param>
		/// <param name="i_args">引数。</param>
		private void dialogProcessStarted(object i_sender, EventArgs i_args)
		{
			// With no device handler, the dialog keeps whatever device it already has.
			if (this.GetDeviceHandler != null)
			{
				Action setDeviceFromSettingsTask = () =>
				{
					CDtDevice currentDevice = this.GetDeviceHandler();

					// A null device from the handler also leaves the dialog's device unchanged.
					if (currentDevice != null)
					{
						this.m_dialog.SetDevice(currentDevice);
					}
				};
				CDtModelTaskFactory.RunNew(this.m_taskScheduler, setDeviceFromSettingsTask);
			}
		}

		/// <summary>
		/// プリンタプロパティ UI が閉じられたときに発行されます。
		/// </summary>
		/// <param name="i_sender">呼び出し元。</param>
		/// <param name="i_args">イベントデータ。</param>
		private void dialogClosed(object i_sender, CDtPrinterPropertyEventArgs i_args)
		{
			// With null event data, nothing is recorded and Closed is not raised.
			if (i_args != null)
			{
				// The device mode is held in a local so the scheduled action below uses the value
				// from this event.
				CDtDevModeHandle devmode = i_args.DevMode;
				this.Copies = i_args.Copies;
				this.DialogResult = i_args.DialogResult;
				this.Exception = i_args.Exception;

				if (this.UpdateDeviceHandler != null)
				{
					try
					{
						Action updateDeviceAction = () =>
						{
							// Uses Copies just stored from the event data, so the device update
							// reflects the copy count chosen in the dialog.
							this.UpdateDeviceHandler(devmode, this.Copies);
						};
						CDtModelTaskFactory.RunNew(this.m_taskScheduler, updateDeviceAction);

					}
					catch (Exception ex)
					{
						CDtDefines.LOGGER.LogErrorException(ex);
						this.DialogResult = null;
						this.Exception = ex;
					}
				}

				// Closed is raised only when it has subscribers and State holds a Dispatcher.
				// BeginInvoke queues the call on that dispatcher's thread with this object as
				// sender, and it does not wait for the handlers to run.
				if (this.Closed != null)
				{
					Dispatcher dispatcher = i_args.State as Dispatcher;
					if (dispatcher != null)
					{
						dispatcher.BeginInvoke(this.Closed, this, EventArgs.Empty);
					}
				}
			}
		}

		#endregion

		#region イベント

		/// <summary>
		/// プリンタプロパティ UIが閉じられたとき発行されます。
		/// </summary>
		public event EventHandler Closed;

		#endregion
	}
}
