/*
 * Prints a batch of files on a background thread by starting one external process per file and
 * waiting for each to exit before the next. For each file the command is chosen in a fixed order:
 * editor processes for .iwb files and for annotated PDFs, then a per-executable table, then the
 * "Printto" verb, then store-app Office, and finally the "Print" verb after temporarily switching
 * the default printer. An optional timer repeatedly shows a confirm dialog on the owner window's
 * thread; choosing Cancel there calls CancelAsync and closes the running process's main window.
 * When printing ends, any still-open dialog is dismissed. Failures come back as
 * CDtOutputBarException through e.Result and are then exposed by PrintException.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Operation;
using Selnevel.iW.Common.Exception;
using NativeMethods = Selnevel.elroVo.Browser.Common.NativeMethods;
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// 出力処理実行BackgroundWorkerクラス
	/// </summary>
	public class CDtOutputPrintProcessWorker : BackgroundWorker
	{
		#region 定数

		/// <summary>
		/// Verb文字列(Print)
		/// </summary>
		private const string VERB_PRINT = "Print";

		/// <summary>
		/// Verb文字列(Printto)
		/// </summary>
		private const string VERB_PRINTTO = "Printto";

		/// <summary>
		/// 出力デバイス指定タイムアウト
		/// </summary>
		private const int DEFAULT_PRINTER_TIMEOUT = 1000;	// ms

		/// <summary>
		/// 出力プロセス終了待ちのタイムアウト
		/// </summary>
		private const int PRINT_TIMEOUT = 1000;	// ms

		/// <summary>
		/// 出力ファイルの実行ファイルが格納可能な最大長
		/// </summary>
		private const int EXECUTABLE_MAX_LENGTH = 512;

		/// <summary>
		/// 出力ファイルの実行ファイルの属性情報を取得成功と判定する値
		/// </summary>
		private const int FIND_EXECUTABLE_THRESHOLD = 32;	// 32以上の値は成功

		/// <summary>
		/// 出力情報ダイアログのウィンドウクラス名
		/// </summary>
		private const string MENU_WINDOW_CLASS_NAME = "#32770";

		/// <summary>
		/// 出力情報ダイアログへ送るメッセージ(WM_COMMAND)
		/// </summary>
		private const uint MENU_POST_MESSAGE_WM_COMMAND = 273;

		#endregion

		#region メンバ変数

		/// <summary>
		/// タイマスレッド排他用オブジェクト
		/// </summary>
		private object m_timerLockObject = new object();

		/// <summary>
		/// プロセス操作スレッド排他用オブジェクト
		/// </summary>
		private object m_processLockObject = new object();

		/// <summary>
		/// 出力操作メイン画面に設定されたドキュメント出力デバイス
		/// </summary>
		private string m_deviceName;

		/// <summary>
		/// 出力処理例外
		/// </summary>
		private Exception m_printException;

		/// <summary>
		/// 出力処理中に出力情報ダイアログを表示するかのフラグ
		/// </summary>
		private bool m_isOutputMessage;

		/// <summary>
		/// 出力情報ダイアログ メッセージ内容
		/// </summary>
		private CDtMessageData m_outputMessageData;

		/// <summary>
		/// 出力情報ダイアログのタイムアウトまでの時間（ms)
		/// </summary>
		private int m_outputMessageInterval;

		/// <summary>
		/// 出力情報ダイアログの親ウィンドウ
		/// </summary>
		private Window m_ownerWindow;

		/// <summary>
		/// 出力プロセス
		/// </summary>
		private Process m_printProcess;

		/// <summary>
		/// 出力情報ダイアログのタイマ
		/// </summary>
		/// <remarks>m_timerLockObject排他対象</remarks>
		private Timer m_timer;

		/// <summary>
		/// 出力止めるメッセージ表示スレッドのID
		/// </summary>
		/// <remarks>m_timerLockObject排他対象</remarks>
		private uint m_currentThreadId;

		/// <summary>
		/// メッセ予約番号
		/// </summary>
		private IDictionary<string, string> m_replyNumberData;

		#endregion

		#region Delegate

		/// <summary>
		/// 出力情報ダイアログを表示するデリゲート
		/// </summary>
		/// <param name="i_ownerWindow">親ウィンドウ</param>
		/// <param name="i_warningMessageData">出力情報ダイアログの内容</param>
		/// <returns>ダイアログボタン名</returns>
		private delegate CDtMessageBoxResultData ShowConfirmDialogDelegate( Window i_ownerWindow, CDtMessageData i_warningMessageData );

		#endregion

		#region Constructor

		/// <summary>
		/// 出力処理実行BackgroundWorkerクラスの インスタンスを初期化し、イベントハンドラーを登録します。
		/// </summary>
		/// <param name="i_deviceName">設定デバイス名</param>
		public CDtOutputPrintProcessWorker( string i_deviceName ) : this()
		{
			// The device name is put in quotes inside every command line, passed as the "Printto"
			// argument, and used as the temporary default printer.
			m_deviceName = i_deviceName;
		}

		/// <summary>
		/// 出力処理実行バックグラウンドワーカーの コンストラクタです。
		/// </summary>
		private CDtOutputPrintProcessWorker()
		{
			// DoWork runs on a pool thread, and RunWorkerCompleted copies any failure into
			// PrintException, so callers must start the worker with RunWorkerAsync and the
			// two-element argument array that DoWork expects.
			this.DoWork += this.appricationPrintWorkHandler;
			this.RunWorkerCompleted += this.appricationPrintCompletedHandler;
			this.WorkerReportsProgress = true;
			// Cancellation support is needed because isClosePrintProcess calls CancelAsync, and
			// the print loop polls CancellationPending between files and while waiting for each
			// process.
			this.WorkerSupportsCancellation = true;
		}

		#endregion

		#region Property

        /// <summary>
        /// 出力処理例外を取得します。
        /// </summary>
        public Exception PrintException
		{
			// This is null until a run returns an exception result. It is assigned only by the
			// completed handler and never cleared, so a reused worker keeps reporting an earlier
			// failure.
			get { return m_printException; }
		}

		/// <summary>
		/// 出力情報ダイアログの表示フラグを取得、設定します。
		/// </summary>
		public bool IsOutputMessageBetweenPrint
		{
			get { return m_isOutputMessage; }
			set { m_isOutputMessage = value; }
		}

		/// <summary>
		/// 出力情報ダイアログのメッセージ内容を取得、設定します。
		/// </summary>
		public CDtMessageData OutputMessageData
		{
			get { return m_outputMessageData; }
			set { m_outputMessageData = value; }
		}

		/// <summary>
		/// 出力情報ダイアログのタイムアウトまでの時間を取得、設定します。
		/// </summary>
		public int OutputMessageInterval
		{
			get { return m_outputMessageInterval; }
			set { m_outputMessageInterval = value; }
		}

		/// <summary>
		/// 出力情報ダイアログの親ウィンドウを取得、設定します。
		/// </summary>
		public Window OwnerWindow
		{
			get { return m_ownerWindow; }
			set { m_ownerWindow = value; }
		}


		/// <summary> メッセ予約番号Getter </summary>
		/// <value>  メッセ予約番号</value>
		public IDictionary<string, string> ReplyNumberData
		{
			// This can be set only through SetReplyNumberData. createReplyNumberXml reads it once
			// for each editor-printed file.
			get { return m_replyNumberData; }
		}
		#endregion

		#region Private Method

		/// <summary>
		/// BackgroundWorkerのDoWorkハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">BackgroundWorkerのDoWorkイベント引数</param>
		private void appricationPrintWorkHandler( object sender, DoWorkEventArgs e )
		{
			try
			{
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

				// The argument must be an object[] with the path list at index 0 and the view-item
				// list at index 1. Any other type, or either element of the wrong type, returns
				// with no result. An array shorter than two throws and is reported by the outer
				// catch with code "001".
				var args = e.Argument as object[];
				if ( args == null )
				{
					return;
				}
				var filePathes = args[0] as IList<string>;
				var selectedTargetItems = args[1] as IList<IDtViewItemInfo>;
				if ( filePathes != null && selectedTargetItems != null )
				{
					try
					{
						// 出力情報ダイアログ表示をする設定の場合、タイマをセットする
						if ( m_isOutputMessage )
						{
							TimerCallback callBack = this.timerCallBackEventHandler;
							// The timer first fires one interval after the start and then every
							// interval. The callback pauses it while a dialog is open. Its state
							// argument is not read.
							m_timer = new Timer( callBack, this, m_outputMessageInterval, m_outputMessageInterval );
						}
						// The two lists are paired by index: the item at index i supplies the
						// address for file i, so the item list must be at least as long as the
						// path list.
						printByApplication( filePathes, selectedTargetItems );
					}
					catch ( CDtOutputBarException outputBarException )
					{
						// An exception that arrives without a code gets one derived from the
						// exception, plus message MG_OTB_0031. An exception that already has a
						// code keeps it.
						if ( string.IsNullOrEmpty( outputBarException.ErrorCode ) )
						{
							outputBarException.ErrorCode = CDtOutputBarException.GetErrorCode( outputBarException );
							outputBarException.ErrorMessageData = CDtOutputBarException.GetErrorMessage( "MG_OTB_0031", outputBarException.ErrorCode );
						}
						// The exception is stored instead of rethrown, so the completed handler
						// sees it through e.Result, not e.Error.
						e.Result = outputBarException;
					}
					finally
					{
						// 出力情報ダイアログのタイマを解放する
						lock ( m_timerLockObject )
						{
							if ( m_timer != null )
							{
								// EnumWindows posts a cancel command to a confirm dialog left open
								// on the thread recorded by showConfirmDialog. The timer is
								// disposed under the same lock the callback uses, so a callback
								// cannot rearm it afterwards.
								NativeMethods.EnumWindows( this.enumWindowsProcess, new IntPtr( 0 ) );
								m_timer.Dispose();
								m_timer = null;
							}
						}
					}
				}
			}
			catch ( Exception ex )
			{
                CDtDefines.Logger.LogErrorException( ex );

				// Every other failure, including a badly shaped argument array, is wrapped with
				// the fixed code "001" and message MG_FLV_0019.
				string errorCode = CDtOutputBarException.GetErrorCode( "001" );
				var errorMessageData = CDtOutputBarException.GetErrorMessage( "MG_FLV_0019", errorCode );
				e.Result = new CDtOutputBarException( errorMessageData, ex, errorCode );
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// BackgroundWorkerのCompletedハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">BackgroundWorkerのCompletedイベント引数</param>
		private void appricationPrintCompletedHandler( object sender, RunWorkerCompletedEventArgs e )
		{
			// Only an Exception placed in e.Result counts, because DoWork turns its own failures
			// into that result.
			var outputEx = e.Result as Exception;
			if ( outputEx != null )
			{
				m_printException = outputEx;
			}
		}

		/// <summary>
		/// 出力情報ダイアログタイマのCallBackハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		private void timerCallBackEventHandler( object sender )
		{
			// タイマを止める
			lock ( m_timerLockObject )
			{
				if ( m_timer != null )
				{
					// Change(-1, 0) suspends the timer so no second callback fires while this one
					// is blocked waiting for the modal dialog.
					m_timer.Change( -1, 0 );
				}
			}

			// When the dialog is enabled, this call blocks until the user answers it.
			if ( isClosePrintProcess() )
			{
				// 出力情報ダイアログの閉じるボタンが押された場合、タイマを開放する
				lock ( m_timerLockObject )
				{
					if ( m_timer != null )
					{
						// After Cancel the timer is disposed, so DoWork's finally block finds it
						// null and skips the window enumeration.
						m_timer.Dispose();
						m_timer = null;
					}
				}
			}
			else
			{
				// 出力情報ダイアログの閉じるボタンが押されていない場合、タイマを再開する
				lock ( m_timerLockObject )
				{
					if ( m_timer != null )
					{
						// Rearming with the full interval means the next dialog appears one
						// interval after the previous one closed, not on the original schedule.
						m_timer.Change( m_outputMessageInterval, m_outputMessageInterval );
					}
				}
			}
		}

		/// <summary> メッセ予約番号の設定 </summary>
		/// <param name="i_replyNumberData">メッセ予約番号</param>
		public void SetReplyNumberData( IDictionary<string, string> i_replyNumberData )
		{
			// Passing null clears the data, so no /faxaddress argument is added to later commands.
			if ( i_replyNumberData == null )
			{
				m_replyNumberData = null;
			}
			m_replyNumberData = i_replyNumberData;
		}


		/// <summary>
		/// 出力処理を実行する
		/// </summary>
		/// <param name="i_filePathes">出力ファイル</param>
		/// <param name="i_targetItems">出力対象ファイルリスト</param>
		private void printByApplication( IList<string> i_filePathes, IList<IDtViewItemInfo> i_targetItems )
		{
			// The printer helper is created at most once per run, only when a file first needs the
			// "Print" fallback, and it is disposed in the finally block.
			CIwDefaultPrinter defaultPrinter = null;

			try
			{
				DtOpenPdfType openPdfType = 0;
				try
				{
					// If reading this setting throws FormatException, the code falls back to
					// application mode, so PDFs go through the generic branches.
					openPdfType = CDtUserSettings.SystemSettingXmlDocument.OpenPdfType;
				}
				catch ( FormatException fe )
				{
					CDtDefines.Logger.LogErrorException( fe );
					openPdfType = DtOpenPdfType.DtOpenPdfApplication;
				}

				// 出力アプリケーションに関係なく出力プロセスをstartする
				var printProcessTable = CDtOutputBarData.GetInstance().GetTableData( DtOutputBarStringStringTableData.PrintProcessTable );

				// Files are handled strictly one after another, so at most one print process is
				// tracked at a time.
				for ( int i = 0; i < i_filePathes.Count; i++ )
				{
					var filePath = i_filePathes[i];

					// A cancel seen here stops the remaining files without raising an error.
					if ( CancellationPending )
					{
						break;
					}

					var startInfo = new ProcessStartInfo();

					// 理想としては、*.iwbのファイルについても、他の出力定義ファイルと同じくprintProcessTableを参照したいが、
					// iWBEditorの出力定義ファイルの記載方法が、他の定義ファイルと異なる為、現段階ではif文で処理を行う
					if ( CDtBrowserCheckUtility.IsIwb( filePath ) == true )
					{
						// iWBEditorOutputProcess.exeを指定
						var outputBarData = CDtOutputBarData.GetInstance();
						// Both editor branches need their executable to exist. A missing one
						// throws MG_OTB_0068, with code "006" here and "005" in the PDF branch.
						startInfo.FileName = CDtBrowserApplicationPathManager.InstallPath + outputBarData.GetStringData( DtOutputBarStringData.IWBEditorOutputProcessPath );

						if ( File.Exists( startInfo.FileName ) == false )
						{
							string errorCode = CDtOutputBarException.GetErrorCode( "006" );
							throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0068", errorCode ), errorCode );
						}

						// For example, file C:\d\a.iwb and device P1 give the arguments /pt
						// "C:\d\a.iwb" "P1".
						startInfo.Arguments = "/pt \"" + filePath + "\" \"" + m_deviceName + "\"";

						// メッセ予約番号をXMLで記述して設定する
						var xmlFileName = createReplyNumberXml( i_targetItems[i].Address );
						// The /faxaddress option is appended only when a reply number matches this
						// item's address and its XML file was written.
						if ( !string.IsNullOrEmpty( xmlFileName ) )
						{
							startInfo.Arguments = startInfo.Arguments + " /faxaddress \"" + xmlFileName + "\"";
						}

						startInfo.CreateNoWindow = true;

						// ログ出力
						CDtDefines.Logger.LogWarning( "StartProcess" );
						CDtDefines.Logger.LogComment( 15, "{0} {1} at {2}", startInfo.FileName, startInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
					}
					else if ( CDtBrowserCheckUtility.IsPdf( filePath ) == true
						&& openPdfType.Equals( DtOpenPdfType.DtOpenPdfAnnotation ) == true )
					{
						// elroVoEditor.exeを指定
						startInfo.FileName = CDtBrowserApplicationPathManager.InstallPath + "elroVo.Editor.Integrate.EditorProcess.exe";

						if ( File.Exists( startInfo.FileName ) == false )
						{
							string errorCode = CDtOutputBarException.GetErrorCode( "005" );
							throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0068", errorCode ), errorCode );
						}

						startInfo.Arguments = "/pt \"" + filePath + "\" \"" + m_deviceName + "\"";

						// メッセ予約番号をXMLで記述して設定する
						var xmlFileName = createReplyNumberXml( i_targetItems[i].Address );
						if ( !string.IsNullOrEmpty( xmlFileName ) )
						{
							startInfo.Arguments = startInfo.Arguments + " /faxaddress \"" + xmlFileName + "\"";
						}

						startInfo.CreateNoWindow = true;

						// ログ出力
						CDtDefines.Logger.LogWarning( "StartProcess" );
						CDtDefines.Logger.LogComment( 15, "{0} {1} at {2}", startInfo.FileName, startInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
					}
					else
					{
						// ファイル拡張子に紐づく実行ファイルを設定する
						startInfo.FileName = filePath;

						// ファイル拡張子ごとに印刷コマンドを設定する
						if ( this.containsPrintProcessTable( filePath, printProcessTable, startInfo ) )
						{
							// 出力コマンド定義ファイルに、ファイルに紐づく出力コマンドが定義されている場合、出力するプロセスとアーギュメントはcontainsPrintProcessTableメソッドにより設定済み
							// ログ出力
							CDtDefines.Logger.LogWarning( "StartProcess" );
							CDtDefines.Logger.LogComment( 15, "{0} {1} at {2}", startInfo.FileName, startInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
						}
						else if ( enableVerbPrintTo( startInfo ) )
						{
							// 「PrintTo」アクションを持つアプリケーションの場合設定する
							startInfo.Verb = VERB_PRINTTO;
							// Here FileName stays the document path, and the quoted device name is
							// the only argument.
							startInfo.Arguments = "\"" + m_deviceName + "\"";

							// ログ出力
							CDtDefines.Logger.LogWarning( "StartProcess" );
							CDtDefines.Logger.LogComment( 15, "{0} {1} (Verb={2}) at {3}", startInfo.FileName, startInfo.Arguments, startInfo.Verb, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
						}
						else if ( this.containsStoreOffice( startInfo ) )
						{
							// Office(ストアアプリ版)の場合、出力するプロセスとアーギュメントはcontainsStoreOfficeメソッドにより設定済み

							// ログ出力
							CDtDefines.Logger.LogWarning( "StartProcess" );
							CDtDefines.Logger.LogComment( 15, "{0} {1} at {2}", startInfo.FileName, startInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
						}
						else
						{
							// 上記の出力方法が当たらない場合はデフォルトプリンタを設定して出力する
							if ( defaultPrinter == null )
							{
								try
								{
									// The default printer is switched to m_deviceName only on the
									// first fallback file. Later fallback files reuse that
									// setting, and a failure raises code "004".
									defaultPrinter = getDefaultPrinter();
									defaultPrinter.SetDefaultPrinter( m_deviceName );
								}
								catch ( SystemException se )
								{
									CDtDefines.Logger.LogErrorException( se );
									string errorCode = CDtOutputBarException.GetErrorCode( "004" );
									throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0031", errorCode ), se, errorCode );
								}
							}
							// The "Print" verb takes no printer argument, so it relies on the
							// default printer switched above.
							startInfo.Verb = VERB_PRINT;
							// 「Print」アクションの場合、アーギュメントは設定しない

							// ログ出力
							CDtDefines.Logger.LogWarning( "StartProcess" );
							CDtDefines.Logger.LogComment( 15, "{0} (Verb={1}) at {2}", startInfo.FileName, startInfo.Verb, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
						}
					}

					try
					{
						// Process.Start can return null when no new process is started, and in
						// that case there is nothing to wait for.
						m_printProcess = Process.Start( startInfo );
					}
					catch ( Win32Exception win32Exception )
					{
						// Only .iwe files are handled here. Native error 1223 returns from the
						// whole method, which skips the remaining files. Any other error raises
						// MG_OTB_0160 with code "007". Errors for other file types go to the outer
						// Win32Exception catch.
						if ( CDtBrowserCheckUtility.IsIwe( filePath ) == true )
						{
							CDtDefines.Logger.LogError( "Win32Exception:Message = {0}, ErrorCode = {1}", win32Exception.Message, win32Exception.ErrorCode );

							// キャンセルされた場合は、例外は発生させずに処理を終了する
							if ( win32Exception.NativeErrorCode == 1223 )
							{
								return;
							}
							string errorCode = CDtOutputBarException.GetErrorCode( "007" );
							throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0160", errorCode ), win32Exception, errorCode );
						}
						else
						{
							throw;
						}
					}

					if ( m_printProcess != null )
					{
						// Each pass checks for a cancel and then waits up to PRINT_TIMEOUT ms, so
						// a cancel stops the wait within about a second. The process is then
						// released, but nothing here ends it.
						do
						{
							if ( CancellationPending )
							{
								break;
							}
						}
						while ( !m_printProcess.HasExited && !m_printProcess.WaitForExit( PRINT_TIMEOUT ) );
						// The lock is needed because isClosePrintProcess calls CloseMainWindow on
						// this same process from the timer thread.
						lock ( m_processLockObject )
						{
							m_printProcess.Close();
							m_printProcess.Dispose();
							m_printProcess = null;
						}
					}
				}
			}
			catch ( Win32Exception we )
			{
				// Native error 1223 is swallowed here, so the loop ends with no result. Any other
				// native error raises code "002".
				CDtDefines.Logger.LogError( "Win32Exception:Message = {0}, ErrorCode = {1}", we.Message, we.ErrorCode );

				//キャンセルされた場合は、例外は発生させない
				if ( we.NativeErrorCode != 1223 )
				{
					string errorCode = CDtOutputBarException.GetErrorCode( "002" );
					throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0031", errorCode ), we, errorCode );
				}
			}
			catch ( SystemException se )
			{
				// Win32Exception derives from SystemException, which is why it is caught first.
				// All other system errors raise code "003".
				CDtDefines.Logger.LogErrorException( se );
				string errorCode = CDtOutputBarException.GetErrorCode( "003" );
				throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0031", errorCode ), se, errorCode );
			}
			catch ( CIwException ie )
			{
				// The CDtOutputBarException thrown inside this method's try is itself a
				// CIwException, so it lands here and is rethrown unchanged to keep its code.
				CDtDefines.Logger.LogErrorException( ie );

				// 出力バー例外はそのまま投げる
				if ( ie is CDtOutputBarException )
				{
					throw;
				}

				// それ以外の例外はラップする
				string errorCode = CDtOutputBarException.GetErrorCode( ie );
				throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0031", errorCode ), ie, errorCode );
			}
			finally
			{
				if ( defaultPrinter != null )
				{
					defaultPrinter.Dispose();
					defaultPrinter = null;
				}
			}
		}


		/// <summary>
		/// デフォルトプリンタを変更するCIwDefaultPrinterを取得します
		/// </summary>
		/// <returns>デフォルトプリンタを変更するCIwDefaultPrinterオブジェクト</returns>
		private static CIwDefaultPrinter getDefaultPrinter()
		{
			// DEFAULT_PRINTER_TIMEOUT, in milliseconds, is passed to the printer helper.
			return new CIwDefaultPrinter( DEFAULT_PRINTER_TIMEOUT );
		}

		/// <summary>
		/// 「PrintTo」アクションを持つアプリケーションか判定する
		/// </summary>
		/// <param name="i_startInfo">開始情報</param>
		/// <returns>「PrntTo」アクションを持つ場合、true。持たない場合、false。</returns>
		private static bool enableVerbPrintTo( ProcessStartInfo i_startInfo )
		{
			// The verbs come from the file type registered for FileName. A null start info or a
			// null verb list gives false.
			if ( i_startInfo != null
				&& i_startInfo.Verbs != null )
			{
				foreach ( string v in i_startInfo.Verbs )
				{
					// The comparison ignores case, so "printto" and "PrintTo" both match.
					if ( v.Equals( VERB_PRINTTO, StringComparison.OrdinalIgnoreCase ) )
					{
						//　ストアアプリに関連付けられている場合は対象外とする
						if ( CDtStoreAppFileAssociation.IsAssociatedStoreApp( Path.GetExtension( i_startInfo.FileName ) ) )
						{
							// A store-app association breaks out of the loop and returns false, so
							// the file moves on to containsStoreOffice.
							break;
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 出力処理定義を検索し、ファイル印刷に必要な情報を設定する
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_printProcessTable">出力処理定義辞書（拡張子をキーにした印刷プロセス実行文文字列）</param>
		/// <param name="o_startInfo">開始情報</param>
		/// <returns>定義がある場合はtrue、ない場合はfalse。</returns>
		private bool containsPrintProcessTable( string i_filePath, IDictionary<string, string> i_printProcessTable, ProcessStartInfo o_startInfo )
		{
			// The buffer holds up to EXECUTABLE_MAX_LENGTH characters of the path of the
			// associated executable.
			StringBuilder sb = new StringBuilder( EXECUTABLE_MAX_LENGTH );
			UIntPtr hFindInstance = NativeMethods.FindExecutable( i_filePath, null, sb );
			// FindExecutable returns a value greater than 32 on success. Smaller values are logged
			// and make the file fall through to the next method.
			if ( hFindInstance.ToUInt32() < FIND_EXECUTABLE_THRESHOLD ) // ファイルを開ける実行ファイルがない
			{
				CDtDefines.Logger.LogWarning( "FindExecutable failed({0}).", hFindInstance.ToUInt32() );
				CDtDefines.Logger.LogComment( 15, "File={0} at {1}", i_filePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
				return false;
			}

			try
			{
				// The lookup key is the executable's file name in uppercase; for example,
				// C:\Tools\Viewer.exe becomes "VIEWER.EXE". Table keys must therefore be uppercase
				// unless the dictionary's comparer ignores case.
				string executionFileUppercaseName = Path.GetFileName( sb.ToString() ).ToUpperInvariant();
				if ( i_printProcessTable.ContainsKey( executionFileUppercaseName ) )
				{
					//ファイル情報の設定
					o_startInfo.FileName = sb.ToString();
					// Each table value is a format template where {0} is the quoted file and {1}
					// the quoted device. For example, "/p {0} {1}" gives /p "C:\a.txt" "P1".
					// FileName is also replaced with the executable path.
					o_startInfo.Arguments = string.Format( CultureInfo.CurrentCulture
														, i_printProcessTable[executionFileUppercaseName]
														, "\"" + i_filePath + "\""
														, "\"" + m_deviceName + "\"" );
					return true;
				}
			}
			catch ( ArgumentException aex )
			{
				// An ArgumentException from the path, or a FormatException from a bad template, is
				// only logged. The method then returns false, so the "Printto" verb is tried next.
				CDtDefines.Logger.LogErrorException( aex );
			}
			catch ( FormatException fex )
			{
				CDtDefines.Logger.LogErrorException( fex );
			}

			return false;
		}

		/// <summary>
		/// ストアアプリ版Officeかを判定する
		/// </summary>
		/// <param name="io_startInfo">開始情報</param>
		/// <returns>ストアアプリ版Officeの場合はtrue、そうでない場合はfalse。</returns>
		private bool containsStoreOffice( ProcessStartInfo io_startInfo )
		{
			// At this point the caller has left the document path in FileName, so the extension is
			// taken from the document.
			string filepath = io_startInfo.FileName;
			CDtStoreOfficePrintParam param = CDtStoreAppFileAssociation.GetOfficeAppPrintableCommand( Path.GetExtension( filepath ) );
			// An empty Executor means no store Office app is associated, and the start info is
			// left untouched.
			if ( !string.IsNullOrEmpty( param.Executor ) )
			{
				io_startInfo.FileName = param.Executor;
				// The same placeholders are used as in the print table: {0} is the quoted file and
				// {1} the quoted device.
				io_startInfo.Arguments = string.Format( CultureInfo.CurrentCulture
														, param.Arguments
														, "\"" + filepath + "\""
														, "\"" + m_deviceName + "\"" );
				return true;
			}

			return false;
		}

		/// <summary>
		/// 出力プロセスを閉じるかどうかを判定する
		/// </summary>
		/// <returns>ユーザが明示的に出力中止を指示した場合のみtrue。</returns>
		private bool isClosePrintProcess()
		{
			// If a cancel is already pending, the method returns true without showing the dialog,
			// so the timer gets disposed.
			if ( CancellationPending )
			{
				return true;
			}

			//出力情報ダイアログを表示するか
			if ( m_ownerWindow != null && m_isOutputMessage )
			{
				//出力情報ダイアログの表示
				var showConfirmDialogDelegate = new ShowConfirmDialogDelegate( showConfirmDialog );
				// Dispatcher.Invoke runs showConfirmDialog on the owner window's thread and blocks
				// this timer thread until the dialog closes.
				var outputMessageResult = (CDtMessageBoxResultData)m_ownerWindow.Dispatcher.Invoke( showConfirmDialogDelegate, m_ownerWindow, m_outputMessageData );

				// Only the Cancel button stops printing. Any other answer returns false, and the
				// timer is rearmed.
				if ( outputMessageResult.MessageResult == DtMessageResult.Cancel )
				{
					try
					{
						//出力を中止する
						CancelAsync();

						// 出力中のプロセスを閉じる
						lock ( m_processLockObject )
						{
							if ( m_printProcess != null )
							{
								// The lock keeps this call from racing with the print loop, which
								// closes and nulls the process under the same lock.
								m_printProcess.CloseMainWindow();
							}
						}
					}
					catch ( Win32Exception we )
					{
						CDtDefines.Logger.LogError( "Win32Exception:Message = {0}, ErrorCode = {1}", we.Message, we.ErrorCode );
					}
					catch ( InvalidOperationException ioe )
					{
						CDtDefines.Logger.LogErrorException( ioe );
					}
					catch ( NotSupportedException nse )
					{
						CDtDefines.Logger.LogErrorException( nse );
					}

					// The method returns true even if closing the window failed, because those
					// exceptions are only logged.
					return true;
				}
				return false;
			}

			// Without an owner window the dialog is never shown, and the timer keeps firing and
			// rearming.
			return false;
		}

		/// <summary>
		/// 出力情報ダイアログを表示する
		/// </summary>
		/// <param name="i_ownderWindow">親ウィンドウ</param>
		/// <param name="i_messageData">出力情報表示データ</param>
		/// <returns>ダイアログボタン名</returns>
		private CDtMessageBoxResultData showConfirmDialog( Window i_ownderWindow, CDtMessageData i_messageData )
		{
			// 出力ダイアログスレッドのIDを記録しておく
			m_currentThreadId = NativeMethods.GetCurrentThreadId();

			// The recorded ID is the dispatcher thread's ID. enumWindowsProcess later uses it to
			// find a dialog that is still open.
			return CDtBrowserMessageBoxHelper.ShowMessageBox( i_ownderWindow, i_messageData );
		}


		/// <summary>
		/// 出力ダイアログを表示するスレッドで動作している出力ダイアログを閉じる
		/// </summary>
		/// <param name="hWnd">ウィンドウハンドル</param>
		/// <param name="lParam">アプリケーション定義値</param>
		/// <returns>列挙を終了する場合は0、続ける場合は1</returns>
		private int enumWindowsProcess( IntPtr hWnd, IntPtr lParam )
		{
			// 出力止めるダイアログを作成したスレッドIDを取得する
			uint threadId;
			// GetWindowThreadProcessId returns the thread that created the window, so only windows
			// from the dialog's thread are considered.
			if ( NativeMethods.GetWindowThreadProcessId( hWnd, out threadId ) == m_currentThreadId )
			{
				// 出力止めるダイアログ表示中の場合、キャンセル操作を実行させる
				var className = new StringBuilder( "", 256 );
				// The window must have the standard dialog class, checked within a 256-character
				// buffer, and it must be enabled.
				if ( NativeMethods.GetClassName( hWnd, className, 256 ) != 0 && className.ToString() == MENU_WINDOW_CLASS_NAME && NativeMethods.IsWindowEnabled( hWnd ) )
				{
					// The cancel result value is posted as the command ID, so the dialog closes as
					// if Cancel were pressed. Returning 0 stops the enumeration after the first
					// match.
					NativeMethods.PostMessage( hWnd, MENU_POST_MESSAGE_WM_COMMAND, new IntPtr( (int)DtMessageResult.Cancel ), new IntPtr( 0 ) );

					return 0;
				}
			}
			return 1;
		}

		/// <summary>
		/// メッセ予約番号のXML文書生成
		/// </summary>
		/// <param name="i_targetItemAddress">出力対象ファイルのアドレス</param>
		/// <returns>生成されたメッセ予約番号XMLファイル名</returns>
		private string createReplyNumberXml( string i_targetItemAddress )
		{
			// Without reply data the method returns null and no fax argument is added.
			if ( m_replyNumberData != null )
			{
				foreach ( string targetviewItemAddress in m_replyNumberData.Keys )
				{
					try
					{
						// 出力指示ファイルの出力予定番号をXMLで生成する
						if ( targetviewItemAddress.Equals( i_targetItemAddress, StringComparison.OrdinalIgnoreCase ) )
						{
							// A one-entry dictionary is built so that the XML file holds only this
							// item's reply number.
							IDictionary<string, string> replyNumberDatum = new Dictionary<string, string>();
							replyNumberDatum.Add( targetviewItemAddress, m_replyNumberData[targetviewItemAddress] );
							try
							{
								// The XML file is written to the output temp folder, and its name
								// is returned for the /faxaddress option. A write failure is
								// ignored, and the loop moves on to the remaining keys.
								return CDtOutputBarCommon.CreateFaxAddressXmlFile( replyNumberDatum, CDtOutputBarCommon.GetOutputTempFolderPath() );
							}
							catch ( CDtOutputBarException )
							{
								// 何もしない。
							}
						}
					}
					catch ( ArgumentException ae )
					{
						// An ArgumentException for one key is logged, and the search continues
						// with the next key.
						CDtDefines.Logger.LogErrorException( ae );
					}
				}
			}
			// Null is returned when no key matches or when every attempt to write the file failed.
			return null;
		}

		#endregion
	}
}
