/*
 * Base class for the processors that print a desktop document: it owns the modal progress dialog,
 * sends work to that dialog's UI thread, shows owned message boxes, and turns a print result code
 * into a command-line output result. A subclass calls CreatePrintingDialog first, because the
 * show, mode, invoke and message helpers all go through m_printingDialog and mostly do nothing
 * while it is null. ClosePrintingDialog sets the field back to null, which turns those helpers
 * into no-ops again. For silent printing, showPrintingDialogForSilentPrint ties the dialog's
 * lifetime to a named system event that can close it from outside.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
	/// <summary>
	/// Base processor for IWD printing
	/// </summary>
	internal class CDtPrintBaseProcessor : CDtDocumentOutputProcessor
	{
		/// <summary>
		/// ログ出力のクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtPrintBaseProcessor";

		/// <summary>
		/// 処理結果
		/// </summary>
		protected enum DtPrintProcessCode
		{
			/// <summary>
			/// 未設定
			/// </summary>
			None,

			/// <summary>
			/// 成功
			/// </summary>
			Success,

			/// <summary>
			/// キャンセル
			/// </summary>
			Cancel,

			/// <summary>
			/// 印刷途中エラー
			/// </summary>
			PrintProcessError,

			/// <summary>
			/// プリンタ情報不正エラー
			/// </summary>
			InvalidPrinterError,

			/// <summary>
			/// テンプレート読み込みエラー
			/// </summary>
			CannotReadTemplateError,

			/// <summary>
			/// 利用不可のフォント持つ
			/// </summary>
			ContainsInvalidFont,

			/// <summary>
			/// メモリ不足エラー
			/// </summary>
			OutOfMemoryError,

			/// <summary>
			/// ビンダーエディタ表ダイアログ表示
			/// </summary>
			ShowBinderEditor,

			/// <summary>
			/// 差込印刷キャンセル (差込フィ―ルド上書きで中断)  イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByVariableField,

			/// <summary>
			/// 差込印刷キャンセル（TemplateConflictWontPrintの場合） イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByTemplateConflict,

			/// <summary>
			/// 差込印刷キャンセル（MI-IWDのバージョン不明の場合） イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByUnsupportedVersionIwd,

			/// <summary>
			/// 差込印刷キャンセル（AnnotationDataのバージョン不明の場合） イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByUnsupportedAnnData,

			/// <summary>
			/// 差込印刷キャンセル（座標補正確認で中断） イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByNeedPieceInfoConversion,

			/// <summary>
			/// 差込印刷キャンセル（PDF出力パスワード入力で中断） イメージ化PDF出力用
			/// </summary>
			SilentPrintCancelByPassword,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (2) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByFailed,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (3) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByUnautorizedAccess,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (4) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByWriterNotFound,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (5) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByNotSupported,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (6) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByAlreadyOpened,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (7) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByUnsupportedSecurityPdf,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (17) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByObjectOver,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (29) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByBusyWriter,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (32) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByOverMaxPath,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (33) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByFileNotFound,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (41) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByOverMaxPageSize,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (796) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByDotNetProgrammingSupportIsNotInstalled,

			/// <summary>
			/// MI-IWDファイルデータの変換失敗 (842) イメージ化PDF出力用
			/// </summary>
			SilentPrintImportErrorByFileAccessFailed,

			// Developer Notes: 新しく処理結果コードを追加するときは、下の
			// s_printCodeToOutputResultTable にも忘れずに追加してください。
		}

		/// <summary>
		/// 印刷処理結果コードとコマンドラインの出力結果を紐づける変換テーブル
		/// </summary>
		private static Dictionary<DtPrintProcessCode, DtCommandLineOutputResult> s_printCodeToOutputResultTable =
			new Dictionary<DtPrintProcessCode, DtCommandLineOutputResult>
			{
				{DtPrintProcessCode.Success, DtCommandLineOutputResult.Success},
				{DtPrintProcessCode.Cancel, DtCommandLineOutputResult.Cancel},
				{DtPrintProcessCode.ShowBinderEditor, DtCommandLineOutputResult.ShowEditorDocumentCreated},
				{DtPrintProcessCode.PrintProcessError, DtCommandLineOutputResult.PrintProcessError},
				{DtPrintProcessCode.InvalidPrinterError, DtCommandLineOutputResult.InvalidPrinterError},
				{DtPrintProcessCode.CannotReadTemplateError, DtCommandLineOutputResult.CannotReadTemplateError},
				{DtPrintProcessCode.OutOfMemoryError, DtCommandLineOutputResult.OutOfMemoryError},
				{DtPrintProcessCode.SilentPrintCancelByVariableField, DtCommandLineOutputResult.SilentPrintCancelByVariableField},
				{DtPrintProcessCode.SilentPrintCancelByTemplateConflict, DtCommandLineOutputResult.SilentPrintCancelByTemplateConflict},
				{DtPrintProcessCode.SilentPrintCancelByUnsupportedVersionIwd, DtCommandLineOutputResult.SilentPrintCancelByUnsupportedVersionIwd},
				{DtPrintProcessCode.SilentPrintCancelByUnsupportedAnnData, DtCommandLineOutputResult.SilentPrintCancelByUnsupportedAnnData},
				{DtPrintProcessCode.SilentPrintCancelByNeedPieceInfoConversion, DtCommandLineOutputResult.SilentPrintCancelByNeedPieceInfoConversion},
				{DtPrintProcessCode.SilentPrintCancelByPassword, DtCommandLineOutputResult.SilentPrintCancelByPassword},
				{DtPrintProcessCode.SilentPrintImportErrorByFailed, DtCommandLineOutputResult.SilentPrintImportErrorByFailed},
				{DtPrintProcessCode.SilentPrintImportErrorByUnautorizedAccess, DtCommandLineOutputResult.SilentPrintImportErrorByUnautorizedAccess},
				{DtPrintProcessCode.SilentPrintImportErrorByWriterNotFound, DtCommandLineOutputResult.SilentPrintImportErrorByWriterNotFound},
				{DtPrintProcessCode.SilentPrintImportErrorByNotSupported, DtCommandLineOutputResult.SilentPrintImportErrorByNotSupported},
				{DtPrintProcessCode.SilentPrintImportErrorByAlreadyOpened, DtCommandLineOutputResult.SilentPrintImportErrorByAlreadyOpened},
				{DtPrintProcessCode.SilentPrintImportErrorByUnsupportedSecurityPdf, DtCommandLineOutputResult.SilentPrintImportErrorByUnsupportedSecurityPdf},
				{DtPrintProcessCode.SilentPrintImportErrorByObjectOver, DtCommandLineOutputResult.SilentPrintImportErrorByObjectOver},
				{DtPrintProcessCode.SilentPrintImportErrorByBusyWriter, DtCommandLineOutputResult.SilentPrintImportErrorByBusyWriter},
				{DtPrintProcessCode.SilentPrintImportErrorByOverMaxPath, DtCommandLineOutputResult.SilentPrintImportErrorByOverMaxPath},
				{DtPrintProcessCode.SilentPrintImportErrorByFileNotFound, DtCommandLineOutputResult.SilentPrintImportErrorByFileNotFound},
				{DtPrintProcessCode.SilentPrintImportErrorByOverMaxPageSize, DtCommandLineOutputResult.SilentPrintImportErrorByOverMaxPageSize},
				{DtPrintProcessCode.SilentPrintImportErrorByDotNetProgrammingSupportIsNotInstalled, DtCommandLineOutputResult.SilentPrintImportErrorByDotNetProgrammingSupportIsNotInstalled},
				{DtPrintProcessCode.SilentPrintImportErrorByFileAccessFailed, DtCommandLineOutputResult.SilentPrintImportErrorByFileAccessFailed},
			};

		/// <summary>
		/// 破棄済みかどうか
		/// </summary>
		private bool m_disposed;

		/// <summary>
		/// 印刷中ダイアログ
		/// </summary>
		private CDtPrintingDialog m_printingDialog;

		/// <summary>
		/// Desktopで印刷したプリンタ名
		/// </summary>
		protected string m_printerName = string.Empty;

		/// <summary>
		/// ジョブ名
		/// </summary>
		protected string m_jobName = string.Empty;

		/// <summary>
		/// Constructor for create instance.
		/// </summary>
		public CDtPrintBaseProcessor() : base()
		{
		}

		/// <summary>
		/// Constructor for create instance.
		/// </summary>
		/// <param name="i_mainWindow">Parent window just before showing dialog</param>
		/// <param name="i_desktopDocumentModel">Instance of document model</param>
		public CDtPrintBaseProcessor(Window i_mainWindow, Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel i_desktopDocumentModel)
			: base(i_mainWindow, i_desktopDocumentModel)
		{
			// The name is built once so that the start and end log entries in this constructor
			// carry the same label.
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");

			try {
				// The two arguments are logged as the literal texts "i_mainWindow" and
				// "i_desktopDocumentModel", not as their values.
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", "i_mainWindow", "i_desktopDocumentModel");

				// A new instance starts as not disposed and with no progress dialog; the dialog
				// only exists after CreatePrintingDialog.
				this.m_disposed = false;

				this.m_printingDialog = null;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		/// <summary>
		/// デバッグ用文字列を取得する関数
		/// </summary>
		/// <returns>デバッグ用文字列</returns>
		public override string ToString()
		{
			return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new[] { "Base", base.ToString() });
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="i_disposing">Disposing</param>
		protected override void Dispose(bool i_disposing)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");

			try {
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_disposing);

				// The flag is set only once, but base.Dispose below still runs on every call, so
				// repeated Dispose calls reach the base class each time.
				if (this.m_disposed == false) {
					this.m_disposed = true;
				}
			}
			finally {
                // Placing the base call in the finally block means base cleanup still runs if the
                // start log throws, and it runs before the end log entry.
                base.Dispose(i_disposing);
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		/// <summary>
		/// 印刷中ダイアログを作成する
		/// </summary>
		/// <param name="i_owner">オーナー</param>
		protected void CreatePrintingDialog(Window i_owner)
		{
			// A new dialog replaces any earlier one without closing it, so each print run should
			// pair this call with ClosePrintingDialog.
			this.m_printingDialog = new CDtPrintingDialog();

			this.m_printingDialog.Owner = i_owner;
	
			// The inherited owner window field is pointed at the progress dialog rather than at
			// i_owner, so anything that later reads that field as an owner gets the dialog.
			this.m_ownerWindow = this.m_printingDialog;
		}

		/// <summary>
		/// 印刷中ダイアログの表示モードを変更する
		/// </summary>
		/// <param name="i_displayMode">表示モード</param>
		/// <param name="i_isFaxDevice">FAX機能有無</param>
		protected void ChangePrintingDialogMode(CDtPrintingDialog.DtDisplayMode i_displayMode, bool i_isFaxDevice)
		{
			if (this.m_printingDialog != null) {
				// The mode change is wrapped in a closure so that PrintingDispatcherInvoke can run
				// it on the dialog's thread whichever thread calls this method.
				Action action = () => this.m_printingDialog.ChangeMode(i_displayMode, i_isFaxDevice);
				PrintingDispatcherInvoke(action);
			}
		}

		/// <summary>
		/// 印刷中ダイアログを閉じる
		/// </summary>
		protected void ClosePrintingDialog()
		{
			if (this.m_printingDialog != null) {
				// When nothing has set a result yet, the dialog is marked false before it closes,
				// so a result read on close is a definite false instead of none.
				if (!this.m_printingDialog.DialogResult.HasValue) {
					this.m_printingDialog.DialogResult = false;
				}
				this.m_printingDialog.Close();
				// Clearing the reference makes the helpers in this class skip their work until a
				// new dialog is created.
				this.m_printingDialog = null;
                // A performance marker is logged, then the log is flushed so the marker is written
                // at once.
                CDtDefines.Logger.LogPerformance("#MeasuringPoint_CloseOutputtingDialog");
                CIwLogManager.LogFlush();
			}
		}

		/// <summary>
		/// 印刷中ダイアログのインスタンスを取得する
		/// </summary>
		/// <returns>印刷中ダイアログのインスタンス</returns>
		protected Window GetPrintingDialogInstance()
		{
			return this.m_printingDialog;
		}

		/// <summary>
		/// 印刷中ダイアログに対して指定したメソッドを呼び出す
		/// </summary>
		/// <param name="i_invokeAction">GUIスレッドで呼び出すメソッド</param>
		protected void PrintingDispatcherInvoke(Action i_invokeAction)
		{
			if (this.m_printingDialog != null) {
				// On the dialog's own thread, the action runs directly; a blocking Invoke from
				// that same thread would only add a needless dispatch.
				if (this.m_printingDialog.Dispatcher == Dispatcher.CurrentDispatcher) {
					i_invokeAction();
				} else {
					// From any other thread, Dispatcher.Invoke blocks until the UI thread has run
					// the action, so the caller sees its effects when this returns.
					this.m_printingDialog.Dispatcher.Invoke(i_invokeAction);
				}
			}
		}

		/// <summary>
		/// PrintingDialogのDispatcherを使用して別のスレッドで呼ばれたデリゲートを実行する
		/// </summary>
		/// <param name="i_method">呼び出すデリゲート</param>
		/// <param name="i_args">呼び出すデリゲートに対する引数</param>
		/// <returns>デリゲートが呼び出すメソッドの戻り値 呼び出さない場合はnull</returns>
		protected object PrintingDispatcherInvoke(System.Delegate i_method, params object[] i_args)
		{
			if (this.m_printingDialog != null) {
				// Unlike the Action overload, this one always goes through Dispatcher.Invoke, even
				// from the UI thread, and it returns the delegate's return value.
				return this.m_printingDialog.Dispatcher.Invoke(i_method, i_args);
			} else {
				// With no dialog, the delegate is not run at all, and a null return here cannot be
				// told apart from a delegate that returned null.
				return null;
			}
		}

		/// <summary>
		/// 進捗ダイアログの表示状態を取得する
		/// </summary>
		/// <returns>進捗ダイアログの表示状態</returns>
		protected bool IsVisiblePrintingDialog()
		{
			// The null-conditional yields null when there is no dialog, and null != true, so a
			// missing dialog counts as not visible.
			if (this.m_printingDialog?.IsVisible != true) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 印刷中ダイアログのDialogResultを取得する
		/// </summary>
		/// <returns>印刷中ダイアログのDialogResult</returns>
		protected bool? GetPrintingDialogResult()
		{
			// Returns null when no dialog exists.
			return this.m_printingDialog?.DialogResult.Value;
		}

		/// <summary>
		/// 印刷中ダイアログを表示する
		/// </summary>
		protected void ShowPrintingDialog()
		{
			// ShowDialog blocks the calling thread until the dialog closes, and does nothing when
			// no dialog has been created.
			this.m_printingDialog?.ShowDialog();
		}

		/// <summary>
		/// 進捗ダイアログを表示する。
		/// 自動印刷用にキャンセルイベントをチェックする実装が入っています。
		/// </summary>
		/// <param name="i_SilentPrintCancelEventName">キャンセルイベント名</param>
		protected void showPrintingDialogForSilentPrint(string i_SilentPrintCancelEventName)
		{
			// The mode is set directly, without the dispatcher, so this method must be called on
			// the dialog's UI thread with a dialog already created.
			this.m_printingDialog.ChangeMode(CDtPrintingDialog.DtDisplayMode.Outputting, false);
			// Giving the event a name creates or opens a system-wide manual-reset event, starting
			// unsignaled, so another holder of the same name can signal it to close this dialog.
			using (EventWaitHandle cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, i_SilentPrintCancelEventName)) {
				// The watcher task runs off the UI thread and waits for the cancel event while
				// ShowDialog blocks the calling thread.
				using (Task OpenPrintingDialogTask = new Task(() => {
					try {
						// ダイアログ表示直後にCloseする問題の対策
						bool isVisibled = false;
						// The loop polls every 10 ms until the dialog is visible or already has a
						// result. Without it, a cancel signal that arrives before ShowDialog has
						// opened the window would try to close a dialog that was not yet shown.
						while (!isVisibled) {
							Thread.Sleep(10);
							// Each Invoke waits until ShowDialog's nested message loop on the UI
							// thread runs the check.
							this.m_printingDialog.Dispatcher.Invoke(new Action(() => {
								isVisibled = this.m_printingDialog.IsVisible || this.m_printingDialog.DialogResult != null;
							}));
						}

						// With no timeout, the task stays here until the event is signaled, either
						// from outside or by the Set after ShowDialog returns.
						cancelEvent.WaitOne();

						// UIスレッドで変数アクセスを行うのでダイアログが閉じられて例外にならないように
						// ヌルチェックを行う
						this.m_printingDialog?.Dispatcher.Invoke(new Action(() => {
							// Setting DialogResult on a modal WPF window ends its ShowDialog call,
							// which closes the dialog after an external cancel; true is written
							// only when no result exists yet.
							if (this.m_printingDialog.DialogResult == null) {
								this.m_printingDialog.DialogResult = true;
							}

							// When the dialog is no longer visible, Close is still called, for
							// example when ShowDialog has already returned.
							if (this.m_printingDialog.IsVisible == false) {
								this.m_printingDialog.Close();
							};
						}));
					}
					catch (Exception e) {
						// Only OutOfMemoryException leaves the task, and it surfaces as an
						// AggregateException from Wait below. Any other error, such as one from a
						// dialog that has already closed, is swallowed.
						if (e.GetType() == typeof(OutOfMemoryException)) {
							throw;
						}
					}
				})) {
					// The task starts before ShowDialog so that its visibility polling can run
					// while the UI thread sits in the modal loop.
					OpenPrintingDialogTask.Start();

					this.m_printingDialog.ShowDialog();

					// If the dialog closed for another reason, the event is signaled here so the
					// task stops waiting. Because the event is named and manual-reset, it then
					// stays signaled for every holder of that name.
					if (cancelEvent.WaitOne(0) == false) {
						cancelEvent.Set();
					}

					// The task is awaited before both usings dispose the task and the event, so
					// the task never touches a disposed handle.
					OpenPrintingDialogTask.Wait();
				}
			}
		}

		/// <summary>
		/// エラーコードの整形を行う
		/// </summary>
		/// <param name="i_moduleID">モジュールID</param>
		/// <param name="i_returnCode">返却コード</param>
		/// <returns>整形後のエラーコード</returns>
		protected static string FormatErrorCode(string i_moduleID, int i_returnCode)
		{
			// This is a plain pass-through to the shared message box formatter; FormatWarningCode
			// below does the same for warnings.
			return CDtCommonMessageBox.FormatErrorCode(i_moduleID, i_returnCode);
		}

		/// <summary>
		/// ワーニングコードの整形を行う
		/// </summary>
		/// <param name="i_moduleID">モジュールID</param>
		/// <param name="i_returnCode">返却コード</param>
		/// <returns>整形後のエラーコード</returns>
		protected static string FormatWarningCode(string i_moduleID, int i_returnCode)
		{
			return CDtCommonMessageBox.FormatWarningCode(i_moduleID, i_returnCode);
		}

		/// <summary>
		/// メッセージを表示する
		/// </summary>
		/// <param name="i_owner">メッセージボックスのオーナーウィンドウ</param>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_args">メッセージ引数</param>
		/// <returns></returns>
		protected static DtMessageResult ShowMessage(Window i_owner, string i_messageId, params string[] i_args)
		{
			return CDtCommonMessageBox.ShowMessageBox(i_owner, i_messageId, i_args);
		}

		/// <summary>
		/// エラーコードを表示する
		/// </summary>
		/// <param name="i_owner">メッセージボックスのオーナーウィンドウ</param>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_errorCode">エラーコード</param>
		protected static DtMessageResult ShowErrorMessage(Window i_owner, string i_messageId, CDtDefines.DtErrorCode i_errorCode)
		{
			// The error code becomes the only message argument, formatted under the fixed module
			// ID "IDO" from the enum's integer value.
			return ShowMessage(i_owner, i_messageId, FormatErrorCode("IDO", (int)i_errorCode));
		}

		/// <summary>
		/// ワーニングコードを表示する
		/// </summary>
		/// <param name="i_owner">メッセージボックスのオーナーウィンドウ</param>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_errorCode">エラーコード</param>
		protected static DtMessageResult ShowWarningMessage(Window i_owner, string i_messageId, CDtDefines.DtErrorCode i_errorCode)
		{
			return ShowMessage(i_owner, i_messageId, FormatWarningCode("IDO", (int)i_errorCode));
		}

		/// <summary>
		/// メッセージを表示する
		/// </summary>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_args">メッセージ引数</param>
		protected DtMessageResult ShowPrintingMessage(string i_messageId, params string[] i_args)
		{
			// The progress dialog is the owner, so the message box appears over it; the three
			// helpers below use the same owner.
			return ShowMessage(this.m_printingDialog, i_messageId, i_args);
		}

		/// <summary>
		/// エラーメッセージを表示する
		/// </summary>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_errorCode">エラーコード</param>

		protected DtMessageResult ShowPrintingErrorMessage(string i_messageId, CDtDefines.DtErrorCode i_errorCode)
		{
			return ShowMessage(this.m_printingDialog, i_messageId, FormatErrorCode("IDO", (int)i_errorCode));
		}

		/// <summary>
		/// ワーニングメッセージを表示する
		/// </summary>
		/// <param name="i_messageId">メッセージID</param>
		/// <param name="i_errorCode">エラーコード</param>
		protected DtMessageResult ShowPrintingWarningMessage(string i_messageId, CDtDefines.DtErrorCode i_errorCode)
		{
			return ShowMessage(this.m_printingDialog, i_messageId, FormatWarningCode("IDO", (int)i_errorCode));
		}

		/// <summary>
		/// メッセージを表示する
		/// </summary>
		/// <param name="i_checkBoxResult">チェックボックスの状態</param>
		/// <param name="i_messageID">メッセージID</param>
		/// <param name="i_args">メッセージ引数</param>
		protected DtMessageResult ShowPrintingMessage(ref bool i_checkBoxResult, string i_messageID, params string[] i_args)
		{
			// The checkbox state goes in through the ref parameter, and the box writes the user's
			// choice back into it.
			return CDtCommonMessageBox.ShowMessageBox(this.m_printingDialog, ref i_checkBoxResult, i_messageID, i_args);
		}

		/// <summary>
		/// コマンドラインの出力結果を返却する
		/// </summary>
		/// <param name="i_printProcessCode">印刷の結果ステータス</param>
		/// <returns>コマンドラインの出力結果</returns>
		protected static DtCommandLineOutputResult toCommandLineOutputResult(DtPrintProcessCode i_printProcessCode)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("toCommandLineOutputResult");

			// If the logging call below throws, the finally block still logs this initial None.
			DtCommandLineOutputResult retval = DtCommandLineOutputResult.None;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_printProcessCode);

				// Codes with no entry in the table become GeneralError; these are None and
				// ContainsInvalidFont. For example, ContainsInvalidFont maps to GeneralError,
				// while Cancel maps to Cancel.
				if (!s_printCodeToOutputResultTable.TryGetValue(i_printProcessCode, out retval)) {
					// 想定外！
					retval = DtCommandLineOutputResult.GeneralError;
				}
			}
			finally {
				// The end log runs in finally, so it records the chosen result.
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", retval);
			}

			return retval;
		}
	}
}
