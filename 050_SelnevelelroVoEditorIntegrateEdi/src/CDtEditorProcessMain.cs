/*
 * Hosts the editor process as a WPF application. Main sets up logging, culture, rendering,
 * glossary resources and crash handlers, then runs the application. The Startup handler checks
 * arguments and license and imports user data, then does one of three things: runs an output job,
 * forwards the request to an already running editor process over IPC, or stays resident via
 * Standby. Two STA preview dispatcher threads each move from None to Initialized to Finished.
 * CanShutdownEditorProcess gates shutdown, and shutdownEditorProcess tears everything down. Main's
 * finally does the final cleanup, and s_isOutputError limits crash dumps to one per process.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Rendering;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal;
using Selnevel.elroVo.Editor.Integrate.EditorProcess.TaskTray;
using Selnevel.elroVo.Editor.Integrate.Preview;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using Selnevel.elroVo.Browser.WebBrowserPreview;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Utility;
using Microsoft.Win32;
using DtErrorCode = Selnevel.elroVo.Editor.Integrate.Editor.DtErrorCode;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess {
	/// <summary>
	/// 編集アプリケーションクラス
	/// </summary>
	public class CDtEditorProcessMain : Application {
		#region Constant Value

		/// <summary>終了通知イベントの名前</summary>
		private const string GLOBAL_EDITOR_EXIT_EVENT = "elroVo.Editor.Integrate.EditorProcess";

		/// <summary>SPSの証明書のパス</summary>
		private const string SPS_CERTIFICATE_PATH = "SPS\\SPSCertificate.exe";

		#endregion

		#region private Field

		/// <summary>ロガー</summary>
		static CIwLogger s_logger = null;

		/// <summary> バージョン </summary>
		static string s_version = null;

		/// <summary>エラーダイアログ表示の可否</summary>
		private static bool s_isOutputError = true;

		/// <summary>
		/// ウィンドウズ終了通知用ウィンドウ
		/// </summary>
		private static Window s_SessionEndingCancelEventWindow = null;

		/// <summary>
		/// PDFライブラリを初期化したか
		/// </summary>
		private static bool s_PDFDocumentInitialized = false;

		/// <summary>
		/// Main処理開始をログ出力したか
		/// </summary>
		private static bool s_StartupedEditorProcessMain = false;

		/// <summary>
		/// Editor終了通知プロセスのイベントハンドラ
		/// </summary>
		private static CDtProcessExitEventHandler s_processExitEventHandler = null;

		/// <summary>Mutexオブジェクト</summary>
		private static Mutex s_mutex;

		/// <summary>
		/// ブラウザーウィンドウプレビュー用スレッド状態
		/// </summary>
		private static DtPreviewThreadStatus s_browserPreviewThreadStatus = DtPreviewThreadStatus.None;

		/// <summary>
		/// 検索結果プレビュー用スレッド状態
		/// </summary>
		private static DtPreviewThreadStatus s_searchPreviewThreadStatus = DtPreviewThreadStatus.None;

		/// <summary>
		/// 独立タスクトレイ
		/// </summary>
		private static CDtEditorTaskTrayManager s_EditorTaskTrayManager;

		/// <summary>ブラウザーメッセージボックスのXMLファイル読み込みを行ったか</summary>
		private static bool s_loadedBrowserMessageXml = false;

		/// <summary>クラスインスタンスをリモート通信用に公開するためのチャネル</summary>
		private static IChannel s_serverChannel = null;

		/// <summary>
		/// ブラウザプロセスの監視用スレッド
		/// </summary>
		private static Thread s_browserProcessMonitorThread;

		/// <summary>ロックオブジェクト</summary>
		private static object s_lockObject = new object();

		/// <summary>プレビュー管理データ</summary>
		private CDtEditorPreviewManagerData m_editorPreviewManagerData = new CDtEditorPreviewManagerData();

		/// <summary>
		/// タスクトレイ常駐設定ハンドラ
		/// </summary>
		private CDtLauncherSettingHandler m_LaunchSettingHandler = new CDtLauncherSettingHandler();

		#endregion
		#region public Property

		/// <summary>
		/// Wrapperマネージャの取得
		/// </summary>
		public CDtDesktopDocumentModelWrapperManager ModelWrapperManager { get; private set; }

		/// <summary>
		/// EditorManagerの取得
		/// </summary>
		public CDtEditorManager EditorManager { get; private set; }

		/// <summary>
		/// PcStpManagerの取得
		/// </summary>
		public CDtSettingChangeManager SettingChangeManager { get; private set; }

		/// <summary>
		/// カーソル形式の取得
		/// </summary>
		public Cursor DefaultCursor { get; private set; }

		/// <summary>
		/// コマンドライン引数
		/// </summary>
		public CDtStartupInformation StartupInformation { get; private set; }

		/// <summary>
		/// プレビュー作成クラスの取得
		/// </summary>
		public CDtEditorPreviewManager EditorPreviewManager {
			// The result depends on the calling thread. Code running on the search preview
			// dispatcher thread gets the search manager, and every other thread gets the
			// browser-window manager. Code queued to the search dispatcher can therefore use this
			// one property and reach its own thread's manager.
			get {
				if (CDtEditorPreviewMain.DispatcherForSearchWindowPreview != null && Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Thread)) {
					return m_editorPreviewManagerData.EditorPreviewManagerForSearch;
				}
				return m_editorPreviewManagerData.EditorPreviewManager;
			}
			// Only the browser-window slot is written here. A caller on the search preview thread
			// will not read back a value set through this setter.
			private set {
				m_editorPreviewManagerData.EditorPreviewManager = value;
			}
		}

		/// <summary>
		/// プレビュー作成クラス(検索結果プレビュー)を取得/設定
		/// </summary>
		public CDtEditorPreviewManager EditorPreviewManagerForSearch {
			// This has no thread check, so it returns the search manager from any thread,
			// including the browser preview thread.
			get {
				return m_editorPreviewManagerData.EditorPreviewManagerForSearch;
			}
			set {
				m_editorPreviewManagerData.EditorPreviewManagerForSearch = value;
			}
		}

		/// <summary>
		/// ブラウザーウィンドウプレビュー用Dispatcher
		/// </summary>
		public static Dispatcher DispatcherForBrowserWindowPreview {
			// The dispatcher is stored in CDtEditorPreviewMain. This property only forwards to it,
			// so both classes always see the same instance.
			get { return CDtEditorPreviewMain.DispatcherForBrowserWindowPreview; }
			set { CDtEditorPreviewMain.DispatcherForBrowserWindowPreview = value; }
		}

		/// <summary>
		/// 検索結果プレビュー用Dispatcher
		/// </summary>
		public static Dispatcher DispatcherForSearchWindowPreview {
			// Forwards to CDtEditorPreviewMain like the browser property. Null means no search
			// preview thread has published its dispatcher, or endSearchWindowPreview has cleared
			// it.
			get { return CDtEditorPreviewMain.DispatcherForSearchWindowPreview; }
			set { CDtEditorPreviewMain.DispatcherForSearchWindowPreview = value; }
		}

		#endregion
		#region public Method

		/// <summary>
		/// メインメソッド
		/// </summary>
		/// <param name="args">コマンドライン引数</param>
		[STAThread]
		public static void Main(string[] args) {
			// Declared outside the try so that the finally block can dispose the
			// SettingChangeManager and task tray only once construction has been reached.
			CDtEditorProcessMain editorProcessMain = null;

			try {
				// Runs before anything else because the logger below is taken from CDtDefines only
				// after library initialization.
				CIwLib.Initialize();

				s_logger = CDtDefines.Logger;
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				s_logger.LogCommand("CDtEditorProcessMain." + CIwLogger.GetMethodName("Main"), "ProcessStart");

				// "/standby" is only recognised as the first argument. In that case the process
				// exits early when another process already owns the editor mutex, so a standby
				// start never creates a second resident instance.
				if (args.Length > 0 && args[0] == "/standby") {
					// バージョンアップ後初回起動、およびProcess終了後などの場合に
					// ログオン毎に起動しないように対策
					if (IsRunningEditorProcess()) {
						// Returning still runs the finally block, which releases the mutex handle,
						// deletes the temp folder, flushes logs and shuts the library down.
						return;
					}
				} else {
					// The performance marker is written only for non-standby starts, so standby
					// launches do not appear in this measurement.
					s_logger.LogPerformance("#MeasuringPoint_NonresidentStartEditorProcess");
				}

				editorProcessMain = new CDtEditorProcessMain();

				// バージョン
				Assembly assembly = Assembly.GetExecutingAssembly();

				// Location is empty for an assembly loaded without a file. s_version then stays
				// null, and the crash report prints an empty version.
				if (assembly != null && !string.IsNullOrEmpty(assembly.Location)) {
					var info = FileVersionInfo.GetVersionInfo(assembly.Location);

					if (info != null) {
						s_version = info.FileVersion;
					}
				}

				// CurrentUICulture is per thread. This sets the main thread, and each preview
				// thread calls SetLocalizeData again when it starts.
				SetLocalizeData();

				// Render設定
				RenderingManager.DtRenderMode renderMode = RenderingManager.RenderSetting();

				// In software-only mode, hardware rendering is turned off for the whole process
				// before any window is created.
				if (RenderingManager.DtRenderMode.SoftwareOnly.Equals(renderMode)) {
					// DirectX動作を抑止する
					RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
				}

				// Glossaryを取得
				CDtGlossaryHelper.AddGlossaryResource(Current.Resources.MergedDictionaries, "gl_elrovo_integrate_editor.xaml");

				// 未処理の例外を取得する
				AppDomain.CurrentDomain.UnhandledException += currentDomainUnhandledExceptionHandler;
				// Current is already non-null here only because the Application was constructed
				// above. These registrations must stay after the constructor.
				Current.DispatcherUnhandledException += currentDispatcherUnhandledException;
				// The session-ending handler can cancel a logoff or shutdown while an editor or
				// edit preview is still open.
				Current.SessionEnding += sessionEndingCancelEventHandler;

				// StartupInformation の取得
				var startupInfo = CDtStartupInformation.ParseCommandLine(args, CDtJumpListManager.ParseJumpListCommandLine);
				// Argument errors are not thrown here. They are recorded in ErrorType, which the
				// Startup handler checks.
				editorProcessMain.StartupInformation = startupInfo;

				// The Startup handler runs once Run starts the dispatcher, and it decides between
				// output, forwarding and resident mode.
				editorProcessMain.Startup += EditorProcessMain_Startup;
				editorProcessMain.DefaultCursor = Mouse.OverrideCursor;
				// With explicit shutdown, closing windows never ends Run. Only the Shutdown calls
				// in the Startup handler, in shutdownEditorProcess and in the crash handlers end
				// it.
				editorProcessMain.ShutdownMode = ShutdownMode.OnExplicitShutdown;

				// Blocks until Application.Shutdown is called. The finally block then performs
				// process-wide cleanup.
				editorProcessMain.Run();

				return;
			} catch (Exception ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}

				// s_isOutputError is a one-shot flag shared with every crash handler. The first
				// failure writes a minidump and a report, and later failures are only logged.
				if (s_isOutputError) {
					string dumpPath = MiniDump.Write();

					dumpUnhandledException(ex, dumpPath);

					s_isOutputError = false;
				}

				return;
			} finally {
				// The cleanup order is: exit-event handler, PDF library, remote channel and mutex,
				// document model resources, settings manager and tray, temp folder, final log
				// lines, and library shutdown last.
				if (s_processExitEventHandler != null) {
					endProcessExitEventHandler();
				}

				// Term runs only if the Startup handler reached CDtPDFDocument.Init. Its
				// exceptions are swallowed so the rest of the cleanup still runs.
				if (s_PDFDocumentInitialized) {
					try {
						CDtPDFDocument.Term();
					} catch (Exception) {
						// ignore
					}
				}

				// This may repeat work already done in shutdownEditorProcess. Finish and the mutex
				// release both null their fields, so the repeat does nothing.
				terminateRemoteService();

				// リソースファイルの解放処理
				CDtDesktopDocumentModel.PrepareTerminate();

				// SettingChangeManager may already be null because shutdownEditorProcess disposes
				// and clears it.
				if (editorProcessMain != null) {
					if (editorProcessMain.SettingChangeManager != null) {
						editorProcessMain.SettingChangeManager.Dispose();
						editorProcessMain.SettingChangeManager = null;
					}

					// The tray is nulled after disposal so no later path reaches the disposed
					// object through this field.
					if (s_EditorTaskTrayManager != null) {
						s_EditorTaskTrayManager.Dispose();
						s_EditorTaskTrayManager = null;
					}
				}

				// ユーザーの一時フォルダをすべて削除
				try {
					// A failed temp-folder deletion is only logged, so the remaining cleanup and
					// log flush still run.
					CDtUtility.DeleteTempFolder();
				} catch (Exception ex) {
					if (s_logger != null) {
						s_logger.LogErrorException(ex);
						s_logger.LogError("Failed TempDirectory Delete");
					}
				}

				CIwPairAction.Check(-1);

				if (s_logger != null) {
					s_logger.LogCommand("CDtEditorProcessMain." + CIwLogger.GetMethodName("Main"), "ProcessEnd");
					s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				}

				// The forced flush comes before CIwLib.Shutdown so that the ProcessEnd and
				// function-end entries are written.
				CIwLogManager.LogForceFlush();

				CIwLib.Shutdown();
			}
		}

		/// <summary>
		/// ライセンスの検証
		/// </summary>
		/// <param name="launchType">起動種別</param>
		/// <param name="canIgnoreLicenceCertificationResult">ライセンス無しでEUTの定型印刷可否</param>
		/// <param name="aquiredLicenseForLaunchEditor">起動ライセンスの獲得状態</param>
		/// <returns>ライセンス検証結果 true:OK/false:NG</returns>
		private static bool isValidLicense(DtLaunchType launchType,
														bool canIgnoreLicenceCertificationResult,
														out bool aquiredLicenseForLaunchEditor) {
			// Three cases. For an editor launch with no running process, the LaunchEditor license
			// is checked and its result is also reported as acquired; with a running process it
			// returns true without a check. Otherwise, when the ignore flag is false, the Output
			// license is checked strictly. When the flag is true, the check is lenient unless the
			// license type is floating online, in which case it returns true. For example, Output
			// with canIgnore=true and a non-floating license calls IsValidLicense(Output, true).
			bool result = true;

			aquiredLicenseForLaunchEditor = false;

			try {
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "launchType={0}, canIgnore={1}, aquiredLicense={2}", launchType.ToString(), canIgnoreLicenceCertificationResult, false);

				// 新規起動時
				if (launchType == DtLaunchType.EditorLaunch) {
					// When no other process holds the mutex, this call leaves the current process
					// as its owner, so the license is acquired by the process that becomes
					// resident.
					if (!IsRunningEditorProcess()) {
						result = CDtEditorProcessLicenseManager.IsValidLicense(DtEditorProcessLicenseType.LaunchEditor, false);

						aquiredLicenseForLaunchEditor = result;
					} else {
						result = true;
					}
				} else if (!canIgnoreLicenceCertificationResult) {
					// 印刷するにはライセンス認証が必要
					result = CDtEditorProcessLicenseManager.IsValidLicense(DtEditorProcessLicenseType.Output, false);
				} else if (!CDtEditorProcessLicenseManager.IsLicenseTypeFloatingOnline()) {
					// Core EditionでEUTの印刷はライセンス認証をしていなくとも可
					result = CDtEditorProcessLicenseManager.IsValidLicense(DtEditorProcessLicenseType.Output, true);
				} else {
					// EUTの印刷はライセンス認証をしていなくとも可
					result = true;
				}

				// The value is returned from inside the try so that the finally log records both
				// the result and the out flag exactly as returned.
				return result;
			} catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);

				// Any exception from the license manager counts as an invalid license. The caller
				// can still proceed if the ignore flag is set.
				result = false;

				return result;
			} finally {
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
								"return={0}, aquiredLicenseForLaunchEditor={1}", result, aquiredLicenseForLaunchEditor);
			}
		}
		#endregion
		#region private Method

		/// <summary>
		/// 編集アプリケーション起動*
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void EditorProcessMain_Startup(object sender, StartupEventArgs e) {
			// The performance marker is recorded before any checks, so even rejected starts are
			// measured.
			s_logger.LogPerformance("#MeasuringPoint_StartEditorProcess");

			// Becomes true only when Standby runs. The finally block uses it to decide whether
			// this process ends right after startup.
			bool ownEditorProcessMain = false;
			// Current is the instance created in Main, and the cast result is used without a null
			// check throughout this handler.
			var app = Current as CDtEditorProcessMain;

			try {
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// コマンドライン引数の検証結果が失敗だった場合
				var startInfo = app.StartupInformation;

				// Throwing sends control to the catch block, which closes the splash, shows the
				// launch error or sets the silent-print exit code, and disposes T4 data.
				if (startInfo.ErrorType != DtStartupInformationErrorType.None) {
					// 例外は画面終了に対して無害なので握りつぶす
					throw new InvalidOperationException();
				}

				// ライセンス検証
				bool validLicense = true;
				bool aquiredLicenseForLaunchEditor = false;
				bool success = true;
				// Only editor launches and output jobs check the license and import data. Other
				// launch types keep validLicense true and success true.
				if (startInfo.LaunchType == DtLaunchType.EditorLaunch || startInfo.LaunchType == DtLaunchType.Output) {
					validLicense = isValidLicense(startInfo.LaunchType, startInfo.CanIgnoreLicenceCertificationResult, out aquiredLicenseForLaunchEditor);
					// Import and upgrade still run with an invalid license when the ignore flag is
					// set, so ignorable output uses current user data.
					if (validLicense || startInfo.CanIgnoreLicenceCertificationResult) {
						// ユーザデータのインポートとアップグレードを行う
						success = importAndUpgradeUserData();
					}
				}

				// Example: an Output start with canIgnore=true whose license check failed still
				// proceeds here, and CDtOutputManager.Output receives validLicense=false.
				if ((validLicense || startInfo.CanIgnoreLicenceCertificationResult) && success) {
					CDtPDFDocument.Init();
					s_PDFDocumentInitialized = true;

					// 出力
					if (startInfo.LaunchType == DtLaunchType.Output) {
						try {
							// Explicit shutdown keeps windows opened during output from ending the
							// application when they close.
							app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

							// The output manager gets validLicense so it can tell a licensed
							// output from one allowed only by the ignore flag.
							DtEditorProcessExitCode exitCode = CDtOutputManager.Output(startInfo, validLicense);

							// 印刷時のジョブ操作指示の場合、編集起動に切り替えて起動
							if (exitCode == DtEditorProcessExitCode.JOBOPERATE) {
								startInfo.LaunchType = DtLaunchType.EditorLaunch;
								startInfo.CommandType = DtCommandType.STARTUP_OPEN_PRINT_EUT;
							}

							// The exit code is set now. A later error path in this handler can
							// still overwrite it.
							Environment.ExitCode = (int)exitCode;
						} finally {
							// The Output license is released even if the output throws, so it is
							// never kept by a process about to exit.
							CDtEditorProcessLicenseManager.ReleaseLicense(DtEditorProcessLicenseType.Output);
						}
					}

					// 印刷ジョブ投入後の起動
					if (startInfo.LaunchType != DtLaunchType.Output) {
						// This check may also make this process the mutex owner if the earlier
						// owner has gone.
						bool isRunningEditorProcess = IsRunningEditorProcess();

						// 常駐の指定を確認し、前面起動の場合のみ起動を始める
						if (isRunningEditorProcess == false || !startInfo.NeedStandBy) {
							//常駐の指定を確認し、すでに起動している状態で前面起動時はライセンスを獲得できていれば起動中プロセスへ依頼する
							if (isRunningEditorProcess && startInfo.LaunchType == DtLaunchType.EditorLaunch) {
								// If no license can be acquired, nothing is forwarded and the
								// finally block shuts this process down without a message.
								if (CDtEditorProcessLicenseManager.CanAquiringLicense()) {
									RequestLaunchStandbyEditorProcess(startInfo);
								}
							} else {
								// 常駐処理
								Standby(app,aquiredLicenseForLaunchEditor);
								ownEditorProcessMain = true;
							}

						}
					}
				} else {
					// When the license or the import fails, temporary T4 data passed on the
					// command line is removed before the finally block shuts down.
					disposeT4Info(startInfo);
				}

				return;
			} catch (Exception ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}

				// The splash is closed before any dialog so that the message box is not hidden
				// behind it.
				CDtEditorSplash.CloseSplash();

				string gh_dt_iwi = Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

				// Message definitions must be loaded before CDtCommonMessageBox can resolve
				// MG_ITE_0018.
				CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_integrate_editor.xml", gh_dt_iwi);

				// エラーダイアログ表示
				if (app.StartupInformation.IsSilentPrint) {
					// ライセンスアプリに返すエラーコードには共通エラーコードを使用しない
					// AiThreadに渡された場合、ライセンスアプリは「アクティベーション失敗」エラーを返すので不正な動作とならないように
					//「PS印刷プログラムエラー」エラーを返す
					Environment.ExitCode = (int)DtEditorProcessExitCode.ABNORMAL_TERMINATION_LAUNCH;
				} else {
					CDtCommonMessageBox.ShowMessageBox(null, "MG_ITE_0018", CDtDefines.GetCommonErrorCode(ex, DtErrorCode.LaunchError));
				}

				// Exceptionが発生した時の一時ファイルを削除する
				disposeT4Info(app.StartupInformation);

				// A dump is written only if no earlier failure in this process has already written
				// one.
				if (s_isOutputError) {
					string dumpPath = MiniDump.Write();

					dumpUnhandledException(ex, dumpPath);

					s_isOutputError = false;
				}

				return;
			} finally {
				// Set on every exit path. waitStartupedEditorProcess and CanShutdownEditorProcess
				// read it to know that startup has finished.
				s_StartupedEditorProcessMain = true;

				// 常駐エディタ起動以外なら終了
				if (!ownEditorProcessMain && app != null) {
					// 常駐処理
					app.ShutdownMode = ShutdownMode.OnMainWindowClose;
					// Application.Shutdown ends Run in Main, whose finally block then releases the
					// mutex and the other resources.
					app.Shutdown();
				}

				if (s_logger != null) {
					s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		#region EditorProcessMutexを用いた起動中BinderEditor判定

		/// <summary>
		/// 起動中BinderEditorプロセスがあるかを判定する
		/// MutexControlが所有権を保持している場合はfalseを返す
		/// 所有権を得られなかった場合はtrueを返す
		/// </summary>
		/// <returns>起動中プロセス判定結果</returns>
		private static bool IsRunningEditorProcess() {
			// WaitOne(0) does not block. It returns false when another process owns the mutex,
			// which makes the result true. When it returns true, this process owns the mutex until
			// releaseEditorProcessMutex runs.
			bool result = false;

			try {
				// 名前付きが有効なMutexが存在するか判定する
				// 名前付きMutexでは名前が見えればプロセスを跨いだ判定が可能、使い終わったらReleaseMutexで所有権を放棄する
				s_mutex = CDtBrowserUtility.CreateEditorProcessMutex();

				// 所有権を得られているか確認する
				result = !s_mutex.WaitOne(0, false);
			} catch (AbandonedMutexException) {
				// ignore
			}

			// If the earlier owner exited without releasing, WaitOne throws
			// AbandonedMutexException but still grants ownership. The result then stays false,
			// meaning no running process.
			return result;
		}

		/// <summary>
		/// 	終了処理
		/// </summary>
		private static void terminateRemoteService() {
			// 終了処理
			Finish();

			// EditorProcessMutexを解放する
			releaseEditorProcessMutex();
		}

		/// <summary>
		/// EditorProcessMutexを解放する
		/// </summary>
		private static void releaseEditorProcessMutex() {
			// ReleaseMutex throws ApplicationException when this thread does not own the mutex.
			// That is ignored so the handle is still closed. The field is nulled so that repeated
			// calls from Main, the shutdown path and the crash handler do nothing.
			if (s_mutex != null) {
				try {
					try {
						s_mutex.ReleaseMutex();
					} catch (ApplicationException) {
						// ignore
					}
					s_mutex.Close();
					s_mutex = null;
				} catch (Exception ex) {
					if (s_logger != null) {
						s_logger.LogErrorException(ex);
					}
				}
			}
		}

		#endregion

		#region ユーザーインストールデータのインポートとアップグレード

		/// <summary>
		/// ユーザーインストールデータのインポートとアップグレード
		/// </summary>
		/// <returns>ユーザーインストールデータのインポートとアップグレード結果 true:成功/false:失敗</returns>
		private static bool importAndUpgradeUserData() {
			// Three stages run in order: full user-data import, upgrade, and app-data import. Each
			// runs only if the previous one succeeded. An UnDone status (cancelled) or Processing
			// status (error already reported) at either import, or UnCompleted at the upgrade,
			// makes the result false. The caller then skips PDF init and exits.
			bool result = true;

			// ユーザデータのインポート処理が未完了の場合はインポート処理を実行する。
			// インポートに成功した場合はアップグレード処理を実行する。
			// インポートまたはアップグレードに失敗した場合は起動しない。
			if (result && CDtImportHandler.IsNeedImport()) {
				CDtImportStatus importStatus;
				// The handler is disposed before its status is inspected. Only the returned status
				// object is used afterwards.
				using (CDtImportHandler importHandler = new CDtImportHandler()) {
					importStatus = importHandler.ImportAllUserData();
				}
				if (importStatus.ImportStatus == DtImportStatusKinds.UnDone) {
					// ユーザ操作でキャンセルの場合は再度インポートが必要
					result = false;
				} else if (importStatus.ImportStatus == DtImportStatusKinds.Processing) {
					// エラーの場合の通知はインポートソース側で実施しているのでここでは終了する。
					result = false;
				}
			}

			// The upgrade runs only if the import succeeded and no earlier upgrade has completed.
			if (result && !CDtUpgradeHandler.IsUpgradeDone()) {
				using (CDtUpgradeHandler upgradeHandler = new CDtUpgradeHandler()) {
					if (upgradeHandler.UpgradeAllUserData().UpgradeStatus == UpdateStatusKinds.UnCompleted) {
						// エラーの場合の通知はアップグレード側で実施しているのでここでは終了する。
						result = false;
					}
				}
			}

			// アプリケーションのユーザインストールデータのインポートが必要な場合はインポート処理を実行する。
			if (result && CDtImportHandler.IsNeedImportApp()) {
				CDtImportStatus importStatus;
				using (CDtImportHandler importHandler = new CDtImportHandler()) {
					importStatus = importHandler.ImportUserData();
				}
				if (importStatus.ImportStatus == DtImportStatusKinds.UnDone) {
					// ユーザ操作でキャンセルの場合は再度インポートが必要
					result = false;
				} else if (importStatus.ImportStatus == DtImportStatusKinds.Processing) {
					// エラーの場合の通知はインポートソース側で実施しているのでここでは終了する。
					result = false;
				}
			}

			return result;
		}
		#endregion

		/// <summary>
		/// 起動中プロセスに前面起動を依頼する
		/// </summary>
		/// <param name="StartupInformation"></param>
		private static void RequestLaunchStandbyEditorProcess(CDtStartupInformation StartupInformation) {
			// The defaults apply when the IPC call throws or the remote side gives a generic
			// failure. The empty code is replaced by a warning code in showMessageByLaunchEditor.
			var editorProcessMgr = new CDtEditorProcessManager();
			bool isErrorResult = false;
			bool isWarningResult = false;
			string messageID = "MG_ITE_0153";
			string errorCode = "";

			try {
				//起動中プロセスに前面起動を依頼する
				CDtIpcResultData result = editorProcessMgr.OpenEditor(StartupInformation, StartupInformation.OpenFilePath);
				//依頼結果がエラー（通信の問題・プロセスからの応答エラー）
				if (result == null || result.Result == DtResultType.Failure) {
					isErrorResult = true;
					if (result != null) {
						// When the ID is MG_BRW_0002 (compared ignoring case), the default message
						// is kept. Any other remote ID is shown as it is.
						if (!string.Equals(result.ErrorMessageID, "MG_BRW_0002", StringComparison.OrdinalIgnoreCase)) {
							messageID = result.ErrorMessageID;
						}
						errorCode = result.ErrorCode;
					}
				} else if (result.Result == DtResultType.Warning) {
					isWarningResult = true;
				}
			} catch (Exception ex) {
				isErrorResult = true;
				s_logger.LogErrorException(ex);
			} finally {
				// The decision is made in finally so that a thrown exception also reaches the
				// message and the cleanup.
				if (isErrorResult) {
					//前面起動に失敗した際に、エラーメッセージの表示
					showMessageByLaunchEditor(messageID, errorCode);
				}
				if (isErrorResult || isWarningResult) {
					//前面起動に失敗した場合は終了処理
					disposeT4Info(StartupInformation);
				}
			}
		}

		/// <summary>
		/// 起動エラーメッセージ表示
		/// </summary>
		/// <param name="messageID">メッセージID</param>
		/// <param name="errorCode">エラーコード</param>
		private static void showMessageByLaunchEditor(string messageID,string errorCode) {
			// All three message files are loaded on every call, so any ID returned by the remote
			// editor can be resolved.
			string iwdteditor = Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
			CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_integrate_editor.xml", iwdteditor);
			CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_activation.xml", iwdteditor);
			CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", iwdteditor);
			if (string.IsNullOrEmpty(messageID)) {
				messageID = "MG_ITE_0153";
			}
			if (string.IsNullOrEmpty(errorCode)) {
				// A missing error code becomes a warning code built from "IEP" and 5, so the
				// dialog always shows some code.
				errorCode = CDtMessageBox.FormatWarningCode("IEP", 5);
			}
			CDtCommonMessageBox.ShowMessageBox(null, messageID, errorCode);
		}

		/// <summary>
		/// T4ファイル情報削除
		/// </summary>
		/// <param name="startupInformation">コマンドライン引数</param>
		private static void disposeT4Info(CDtStartupInformation startupInformation) {
			// Null startup information does nothing. T4 file data takes precedence over the folder
			// path, and the second argument is true only when the startup was not read-only.
			if (startupInformation != null) {
				CDtT4FileData t4DataInfo = startupInformation.DMSFileData != null ? startupInformation.DMSFileData.T4FileData : null;
				string t4FolderPath = startupInformation.T4ImportRootFolderPath;

				if (t4DataInfo != null || !string.IsNullOrEmpty(t4FolderPath)) {
					// Disposal runs while a CDtTransparencyTempWindow titled with the editor name
					// exists. The window is disposed when the block ends.
					using (new CDtTransparencyTempWindow(Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string)) {
						if (t4DataInfo != null) {
							CDtT4Utility.DisposeT4Info(t4DataInfo, !startupInformation.ReadOnly);
						}
						// T4渡しを行ったEditor用の共有ライブラリを削除
						else if (!string.IsNullOrEmpty(t4FolderPath)) {
							CDtT4Utility.DisposeT4Info(t4FolderPath);
						}
					}
				}
			}
		}

		/// <summary>
		/// IPC応答エラーメッセージ表示
		/// </summary>
		/// <param name="result"></param>
		private static void showIpcResultMessage(CDtIpcResultData result) {
			// The browser message file is loaded at most once per process, and the flag is never
			// reset.
			if (!s_loadedBrowserMessageXml) {
				string iwdteditor = Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

				CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", iwdteditor);

				s_loadedBrowserMessageXml = true;
			}
			//エラーメッセージ表示
			CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData(result.ErrorMessageID, result.ErrorCode));
		}

		/// <summary>
		/// 常駐処理
		/// </summary>
		/// <param name="EditorProcessMain">アプリケーションクラス</param>
		/// <param name="aquiredLicenseForLaunchEditor">起動ライセンスの獲得状態 true:獲得した/false:アクティベーション中</param>
		private static void Standby(CDtEditorProcessMain EditorProcessMain,bool aquiredLicenseForLaunchEditor) {
			// standbyOnly is true for every launch type except an editor launch, meaning the
			// process goes resident without opening an editor.
			bool standbyOnly = false;

			if (EditorProcessMain.StartupInformation.LaunchType == DtLaunchType.EditorLaunch) {
				standbyOnly = false;
				// The splash is shown only when this process acquired the launch license itself.
				if(aquiredLicenseForLaunchEditor){
					//アクティベーション中に前面起動を促された場合、スプラッシュ表示中の為そのまま継続
					CDtEditorSplash.ShowSplash();
				}
			} else {
				standbyOnly = true;
			}

			// 共通リソースの取得
			readResource(standbyOnly);

			// Wrapperマネージャの生成
			EditorProcessMain.ModelWrapperManager = new CDtDesktopDocumentModelWrapperManager();

			// EditorManagerクラスの生成
			EditorProcessMain.EditorManager = new CDtEditorManager();

			// PcStpManagerの生成
			EditorProcessMain.SettingChangeManager = new CDtSettingChangeManager();
			// These three subscriptions are removed again in shutdownEditorProcess before the
			// SettingChangeManager is disposed.
			EditorProcessMain.SettingChangeManager.DeviceChangedEventHandler += EditorProcessMain.EditorManager.DeviceSettingChange;
			EditorProcessMain.SettingChangeManager.SessionSwitchEventHandler += EditorProcessMain.EditorManager.SessionSwitch;
			EditorProcessMain.SettingChangeManager.DeviceCapabilitiesChangedEventHandler += EditorProcessMain.EditorManager.DeviceCapabilitiesChange;

			// BrowserManagerの生成(Editorプロセスからの通信処理)
			Initialize(standbyOnly);

			// The separate task tray exists only outside the standard edition.
			if (!CDtCommonDefines.IsStandardEdition) {
				s_EditorTaskTrayManager = new CDtEditorTaskTrayManager(launchNewEventForEditorTaskTray, exitEventForEditorTaskTray);

				//常駐後初回起動の場合
				if (EditorProcessMain.StartupInformation.LaunchType != DtLaunchType.EditorLaunch) {
					// A resident start creates the tray at once. A foreground launch waits for the
					// first Launched or Closed event, and createEditorTaskTray unsubscribes both
					// so the tray is created only once.
					s_EditorTaskTrayManager.Create();
				} else {	//前面起動の場合
					EditorProcessMain.EditorManager.Launched += createEditorTaskTray;
					EditorProcessMain.EditorManager.Closed += createEditorTaskTray;
				}
			}

			// オープン起動
			if (EditorProcessMain.StartupInformation.LaunchType == DtLaunchType.EditorLaunch) {
				// The acquired-license flag is passed on so that the editor manager knows the
				// license is already held.
				LaunchEditor(EditorProcessMain.StartupInformation,aquiredLicenseForLaunchEditor);
			}

			// This runs after the launch, so any editor opened above is already running when
			// settings are prepared.
			CDtDesktopDocumentModel.PrepareSettings();

			// Cursor変更
			EditorProcessMain.DefaultCursor = Mouse.OverrideCursor;

			// 自動でアプリケーションを終了しない
			EditorProcessMain.ShutdownMode = ShutdownMode.OnExplicitShutdown;

			// PDFの読み込み
			if (standbyOnly) {
				// PDFのフォント情報を取得
				CDtPDFDocument.GetSupportFontNames();

				// PDF Preview用スレッド作成
				CDtPDFDocument.ReadAhead();

				// The resident start reuses the same startup information, tagged with this start
				// mode key, for the LaunchEditor call below.
				EditorProcessMain.StartupInformation.StartModeKey = "Binder";

				LaunchEditor(EditorProcessMain.StartupInformation);
			}

			//Editor終了通知（外部アプリケーション用）
			setProcessExitEventHandler();
		}

		/// <summary>
		/// 初回起動時に読み込む共通リソースを取得する
		/// </summary>
		/// <param name="standbyOnly">常駐プロセス起動か</param>
		private static void readResource(bool standbyOnly) {
			// Later merged dictionaries take precedence in WPF lookup, so the order of these
			// additions decides which definition wins for duplicate keys.
			CDtGlossaryHelper.AddGlossaryResource(Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
			CDtGlossaryHelper.AddGlossaryResource(Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");

			Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);

			var stylebaseUri = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);

			// StyleBase is added only if no merged dictionary already has that Source. The Source
			// is set explicitly after loading so that this check matches on later calls.
			if(!Current.Resources.MergedDictionaries.Select(rd => rd.Source).ToList().Contains(stylebaseUri) ) {
				var rd = (ResourceDictionary)Application.LoadComponent(stylebaseUri);

				rd.Source = stylebaseUri;

				Current.Resources.MergedDictionaries.Add(rd);
			}

			Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDictionary);

			Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDefaultDictionary);

			// Only a resident start adds these two glossaries, and they override the earlier ones
			// for the same keys.
			if (standbyOnly) {
				// Glossaryを常駐用に変更を行う
				CDtGlossaryHelper.AddGlossaryResource(Current.Resources.MergedDictionaries, "gl_elrovo_annotation_editor.xaml");

				CDtGlossaryHelper.AddGlossaryResource(Current.Resources.MergedDictionaries, "gl_elrovo_binder_editor.xaml");
			}
		}

		/// <summary>
		/// ブラウザーウィンドウプレビュー用スレッド開始メソッド
		/// </summary>
		/// <param name="i_modelWrapperManager">Wrapperマネージャ</param>
		internal static void StartBrowserWindowPreviewDispatcher(CDtDesktopDocumentModelWrapperManager i_modelWrapperManager) {
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("StartBrowserWindowPreviewDispatcher"));
				// Finished is terminal. Once endBrowserWindowPreview has run, the browser preview
				// thread is never started again.
				if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
					return;
				}

				// The thread body sets the per-thread UI culture, publishes its own dispatcher for
				// the waiting caller, and then runs the dispatcher loop until shutdown.
				Thread dispatcherForBrowserWindowPreview = new Thread(new ThreadStart(delegate {
					if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}

					SetLocalizeData();

					// Publishing the dispatcher is what ends the busy-wait in the starting thread.
					CDtEditorPreviewMain.DispatcherForBrowserWindowPreview = Dispatcher.CurrentDispatcher;
					Dispatcher.Run();
				})) {
					Name = "DispatcherForBrowserWindowPreview",
					IsBackground = true
				};

				// WPF UI objects require an STA thread, and the preview manager builds its windows
				// on this thread.
				dispatcherForBrowserWindowPreview.SetApartmentState(ApartmentState.STA);

				// As a background thread, this loop never keeps the process alive after the main
				// thread ends.
				dispatcherForBrowserWindowPreview.Start();

				// Spins until the new thread publishes its dispatcher. It gives up if the status
				// turns Finished in the meantime, which also covers the thread returning early at its
				// own Finished check.
				while (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview == null) {
					if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}
				}

				// UnhandledExceptionイベントハンドラを登録
				CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.UnhandledException += browserWindowPreviewDispatcherUnhandledExceptionEventHandler;

				// ShutdownStartedイベントハンドラを登録
				CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.ShutdownStarted += browserWindowPreviewShutdownStartedEventHandler;

				// Checked again because endBrowserWindowPreview may have run while the handlers
				// were being attached.
				if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
					return;
				}

				// Invoke runs synchronously, so the preview manager is built on the preview thread
				// and its UI objects belong to that dispatcher. Status becomes Initialized only after
				// construction succeeds.
				CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(delegate {
					// This is checked on the preview thread itself, in case the shutdown was
					// requested after the Invoke call was queued.
					if (s_browserPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}

					// If Current is not this application, the status stays None and no manager is
					// created.
					if (Current is CDtEditorProcessMain) {
						((CDtEditorProcessMain)Current).m_editorPreviewManagerData.EditorPreviewManager = new CDtEditorPreviewManager(i_modelWrapperManager);
						s_browserPreviewThreadStatus = DtPreviewThreadStatus.Initialized;
					}
				});
			} catch (Exception ex) {
				// Failures are only logged. The status then stays None, and the browser-window
				// EditorPreviewManager stays null.
				s_logger.LogErrorException(ex);
			} finally {
				s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("StartBrowserWindowPreviewDispatcher"));
			}
		}

		/// <summary>
		/// ブラウザーウィンドウプレビュー用スレッドの終了時処理
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void browserWindowPreviewShutdownStartedEventHandler(object sender, EventArgs e) {
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("browserWindowPreviewShutdownStartedEventHandler"));

				// Runs on the preview thread while its dispatcher shuts down, so the viewer
				// windows are closed on the thread that owns them.
				CDtEditorProcessMain app = Current as CDtEditorProcessMain;

				// プレビューのダミーウィンドウでShow前にシャットダウンが起こった場合、PreviewWindowData.IsPreviewOpened(false)がセットされないというケースが発生してもエラーにならないように対策
				app?.m_editorPreviewManagerData?.EditorPreviewManager?.TempThumbnailViewer?.ClosePreviewWindow();

				// Checked only after the null-conditional chain above, so the thumbnail close is
				// also safe when there is no application instance.
				if (app == null) {
					return;
				}

				app.m_editorPreviewManagerData?.EditorPreviewManager?.TempPageViewer?.ClosePreviewWindow();
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("browserWindowPreviewShutdownStartedEventHandler"));
			}
		}

		/// <summary>
		/// ブラウザーウィンドウプレビュー用スレッドの終了
		/// </summary>
		private static void endBrowserWindowPreview() {
			try {
				s_logger.LogLocalFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("endBrowserWindowPreview"));

				// An early return still reaches the finally block, so the status becomes Finished
				// even when no preview thread ever started.
				if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview == null) {
					s_logger.LogComment(CIwLogger.LogLevel.Debug, "CDtEditorPreviewMain.DispatcherForBrowserWindowPreview is null. at {0}", "CDtEditorProcessMain." + CIwLogger.GetMethodName("endBrowserWindowPreview"));

					return;
				}

				// On the preview thread itself, the shutdown is queued so that the current
				// dispatcher operation can finish first. From any other thread, InvokeShutdown
				// waits until the preview dispatcher has shut down.
				if (Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Thread)) {
					// BeginInvokeShutdownでは Thread.Abort は発生しない
					// https://msdn.microsoft.com/en-us/library/ms591207(v=vs.110).aspx
					CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.BeginInvokeShutdown(DispatcherPriority.Normal);
				} else {
					// InvokeShutdownでは、ブロックされていたコードがExceptionをThrowすることがある。
					// また、この処理はブロックされたら終わらない。
					// https://msdn.microsoft.com/en-us/library/ms591207(v=vs.110).aspx
					CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.InvokeShutdown();
				}
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				// Runs even when the dispatcher was already null or the shutdown threw. The slot
				// is cleared and the status is forced to Finished on every path.
				CDtEditorPreviewMain.DispatcherForBrowserWindowPreview = null;
				// Once Finished, StartBrowserWindowPreviewDispatcher returns at once, so the
				// preview cannot be restarted in this process.
				s_browserPreviewThreadStatus = DtPreviewThreadStatus.Finished;

				s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("endBrowserWindowPreview"));
			}
		}

		/// <summary>
		/// 検索結果プレビュー用スレッド開始メソッド
		/// </summary>
		/// <param name="i_modelWrapperManager">Wrapperマネージャ</param>
		internal static void StartSearchWindowPreviewDispatcher(CDtDesktopDocumentModelWrapperManager i_modelWrapperManager) {
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("StartSearchWindowPreviewDispatcher"));

				// Mirrors the browser preview start, but with its own status field. Ending one
				// preview thread does not block starting the other.
				if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
					return;
				}

				// Like the browser thread, it sets its own culture and publishes its dispatcher
				// before entering the dispatcher loop.
				Thread dispatcherForSearchWindowPreview = new Thread(new ThreadStart(delegate {
					if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}

					SetLocalizeData();

					CDtEditorPreviewMain.DispatcherForSearchWindowPreview = Dispatcher.CurrentDispatcher;
					Dispatcher.Run();
				})) {
					Name = "DispatcherForSearchWindowPreview",
					IsBackground = true
				};

				dispatcherForSearchWindowPreview.SetApartmentState(ApartmentState.STA);

				dispatcherForSearchWindowPreview.Start();

				// Busy-waits without sleeping until the new thread publishes its dispatcher, or
				// until the search preview is marked Finished.
				while (CDtEditorPreviewMain.DispatcherForSearchWindowPreview == null) {
					if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}
				}

				// UnhandledExceptionイベントハンドラを登録
				CDtEditorPreviewMain.DispatcherForSearchWindowPreview.UnhandledException += searchWindowPreviewDispatcherUnhandledExceptionEventHandler;

				// ShutdownStartedイベントハンドラを登録
				CDtEditorPreviewMain.DispatcherForSearchWindowPreview.ShutdownStarted += searchWindowPreviewShutdownStartedEventHandler;

				// Checked again because endSearchWindowPreview may have run while the handlers
				// were being attached.
				if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
					return;
				}

				// The search manager is built synchronously on the search thread. That is the
				// manager the EditorPreviewManager getter returns on that thread.
				CDtEditorPreviewMain.DispatcherForSearchWindowPreview?.Invoke(delegate {
					if (s_searchPreviewThreadStatus == DtPreviewThreadStatus.Finished) {
						return;
					}

					if (Current is CDtEditorProcessMain) {
						((CDtEditorProcessMain)Current).m_editorPreviewManagerData.EditorPreviewManagerForSearch = new CDtEditorPreviewManager(i_modelWrapperManager);
						// The status changes only after the manager is built, so a failed
						// construction leaves it None.
						s_searchPreviewThreadStatus = DtPreviewThreadStatus.Initialized;
					}
				});
			} catch (Exception ex) {
				// Any failure, including one raised inside the Invoke delegate, is only logged,
				// and the search manager stays unset.
				s_logger.LogErrorException(ex);
			} finally {
				s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("StartSearchWindowPreviewDispatcher"));
			}
		}

		/// <summary>
		/// 検索結果プレビュー用スレッドの終了時処理
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void searchWindowPreviewShutdownStartedEventHandler(object sender, EventArgs e) {
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("searchWindowPreviewShutdownStartedEventHandler"));
				// Runs on the search preview thread while its dispatcher shuts down, and closes
				// the search manager's temporary viewers there.
				CDtEditorProcessMain app = Current as CDtEditorProcessMain;

				// プレビューのダミーウィンドウでShow前にシャットダウンが起こった場合、PreviewWindowData.IsPreviewOpened(false)がセットされないというケースが発生してもエラーにならないように対策
				app?.m_editorPreviewManagerData?.EditorPreviewManagerForSearch?.TempThumbnailViewer?.ClosePreviewWindow();

				if (app == null) {
					return;
				}

				app.m_editorPreviewManagerData?.EditorPreviewManagerForSearch?.TempPageViewer?.ClosePreviewWindow();
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("searchWindowPreviewShutdownStartedEventHandler"));
			}
		}

		/// <summary>
		/// 検索結果プレビュー用スレッドの終了
		/// </summary>
		private static void endSearchWindowPreview() {
			try {
				s_logger.LogLocalFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("endSearchWindowPreview"));

				// An early return still reaches the finally block, which marks the search preview
				// Finished.
				if (CDtEditorPreviewMain.DispatcherForSearchWindowPreview == null) {
					s_logger.LogComment(CIwLogger.LogLevel.Debug, "CDtEditorPreviewMain.DispatcherForSearchWindowPreview is null. at {0}", "CDtEditorProcessMain." + CIwLogger.GetMethodName("endSearchWindowPreview"));

					return;
				}

				// The same thread split as the browser preview. This thread queues its own
				// shutdown, and other threads block until the search dispatcher has stopped.
				if (Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Thread)) {
					// BeginInvokeShutdownでは Thread.Abort は発生しない
					// https://msdn.microsoft.com/en-us/library/ms591207(v=vs.110).aspx
					CDtEditorPreviewMain.DispatcherForSearchWindowPreview.BeginInvokeShutdown(DispatcherPriority.Normal);
				} else {
					// InvokeShutdownでは、ブロックされていたコードがExceptionをThrowすることがある。
					// また、この処理はブロックされたら終わらない。
					// https://msdn.microsoft.com/en-us/library/ms591207(v=vs.110).aspx
					CDtEditorPreviewMain.DispatcherForSearchWindowPreview.InvokeShutdown();
				}
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				CDtEditorPreviewMain.DispatcherForSearchWindowPreview = null;
				// Finished is final for the search preview too. Later start calls return without
				// creating a thread.
				s_searchPreviewThreadStatus = DtPreviewThreadStatus.Finished;

				s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("endSearchWindowPreview"));
			}
		}

		/// <summary>
		/// ライブラリ切断処理
		/// </summary>
		/// <param name="i_libraryRootPath">社内原紙ライブラリルートフォルダパス</param>
		/// <param name="i_libraryPath">社内原紙ライブラリフォルダパス</param>
		internal void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath) {
			// A new plug-in manager is created on every call. The root path and library path are
			// passed unchanged to the navigation-pane plug-in.
			var navigationPanePlugInPointManager = new CDtPlugInManager().GetNavigationPanePlugInPointManager();
			navigationPanePlugInPointManager.DisconnectLibrary("CabinetPlugIn", i_libraryRootPath, i_libraryPath);
		}

		/// <summary>
		/// 印刷ショートカットキー設定反映
		/// </summary>
		internal void ReloadOutputBarShortcutKey() {
			// Queued asynchronously to the browser preview thread, so EditorPreviewManager there
			// resolves to the browser-window manager. If the preview thread is not running,
			// nothing happens.
			CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.BeginInvoke(new Action(() => {
				try {
					// Both viewers are updated in turn. An exception from the page viewer skips
					// the thumbnail viewer and is only logged.
					EditorPreviewManager.PageViewer.ReloadOutputBarInputBindings();
					EditorPreviewManager.ThumbnailViewer.ReloadOutputBarInputBindings();
				} catch (Exception ex) {
					s_logger.LogErrorException(ex);
				}
			}));
		}

		/// <summary>
		/// 印刷ショートカットキー設定追加
		/// </summary>
		/// <param name="i_key">追加するショートカットキー</param>
		/// <param name="i_id">ショートカットキーの情報を識別するID</param>
		internal void AddOutputBarShortcutKey(Key i_key, string i_id) {
			// Queued like the reload. The caller returns before the binding is added, and a
			// missing preview thread silently drops the request.
			CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.BeginInvoke(new Action(() => {
				try {
					EditorPreviewManager.PageViewer.AddOutputBarInputBindings(i_key, i_id);
					EditorPreviewManager.ThumbnailViewer.AddOutputBarInputBindings(i_key, i_id);
				} catch (Exception ex) {
					s_logger.LogErrorException(ex);
				}
			}));
		}

		/// <summary>
		/// 印刷ショートカットキー設定編集
		/// </summary>
		/// <param name="i_key">置き換えるショートカットキー</param>
		/// <param name="i_id">ショートカットキーの情報を識別するID</param>
		internal void EditOutputBarShortcutKey(Key i_key, string i_id) {
			// Replaces the binding identified by i_id in both viewers on the browser preview
			// thread, asynchronously to the caller.
			CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.BeginInvoke(new Action(() => {
				try {
					EditorPreviewManager.PageViewer.EditOutputBarInputBindings(i_key, i_id);
					EditorPreviewManager.ThumbnailViewer.EditOutputBarInputBindings(i_key, i_id);
				} catch (Exception ex) {
					s_logger.LogErrorException(ex);
				}
			}));
		}

		/// <summary>
		/// 印刷ショートカットキー設定削除
		/// </summary>
		/// <param name="i_id">ショートカットキーの情報を識別するID</param>
		internal void RemoveOutputBarShortcutKey(string i_id) {
			// Removes the binding identified by i_id from both viewers. If the page viewer throws,
			// the thumbnail viewer keeps its binding.
			CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.BeginInvoke(new Action(() => {
				try {
					EditorPreviewManager.PageViewer.RemoveOutputBarInputBindings(i_id);
					EditorPreviewManager.ThumbnailViewer.RemoveOutputBarInputBindings(i_id);
				} catch (Exception ex) {
					s_logger.LogErrorException(ex);
				}
			}));
		}

		#region リモート通信

		/// <summary>
		/// 編集アプリケーションプロセス間の通信処理クラス生成処理
		/// </summary>
		/// <param name="i_standbyOnly">常駐プロセス起動か</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand)]
		public static void Initialize(bool i_standbyOnly) {
			// The lock serialises channel registration with Finish, which clears the same static
			// channel field.
			try {
				CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName("Initialize"), "Argument1 = {0}", i_standbyOnly);

				lock (s_lockObject) {
					// ポート名を指定
					string portName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "EditorProcessIpcServerChannelPortName");

					// クラスインスタンスをリモート通信用に公開するためのチャネル
					string authorizedGroup;
					// Only the identity running this process is authorised on the channel, so
					// other accounts cannot call the remote object.
					using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent()) {
						authorizedGroup = currentIdentity.Name;
					}
					Hashtable editorProcessServerChannelProperties = new Hashtable() {
						{"portName", portName},
						{"exclusiveAddressUse", false},
						{"authorizedGroup", authorizedGroup}
					};
					// TypeFilterLevel.Low limits the types the server will deserialise from
					// incoming remoting calls.
					BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider() {
						TypeFilterLevel = TypeFilterLevel.Low
					};
					s_serverChannel = new IpcServerChannel(editorProcessServerChannelProperties, serverSinkProvider);
					// Registration is process-wide. Finish unregisters this same channel instance.
					ChannelServices.RegisterChannel(s_serverChannel, false);

					// Singleton mode means one CDtEditorRemoteObject instance serves every client
					// call while the channel is registered.
					RemotingConfiguration.RegisterWellKnownServiceType(typeof(CDtEditorRemoteObject),
										"CDtEditorRemoteObject",
										WellKnownObjectMode.Singleton);

					// ブラウザープロセスが起動しているか確認を行うスレッド
					s_browserProcessMonitorThread = new Thread(checkBrowserProcess) {
						Name = "BrowserProcessMonitorThread",
						IsBackground = true
					};

					// The monitor thread is STA and background, so it never keeps the process
					// alive on its own.
					s_browserProcessMonitorThread.SetApartmentState(ApartmentState.STA);
					// standbyOnly is boxed into the thread's object parameter and cast back to
					// bool in checkBrowserProcess.
					s_browserProcessMonitorThread.Start(i_standbyOnly);
				}
			} catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
				// Rethrown after logging so that Standby fails and the Startup handler's catch
				// shows the launch error.
				throw;
			} finally {
				CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName("Initialize"));
			}
		}

		/// <summary>
		/// 編集アプリケーションプロセス間の通信処理クラス終了処理
		/// </summary>
		public static void Finish() {
			// Only the channel is unregistered, and nulling it makes later calls from the
			// shutdown, Main and crash paths do nothing.
			try {
				CDtDefines.Logger.LogFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName("Finish"));

				lock (s_lockObject) {
					// リモートオブジェクトの登録解除
					if (s_serverChannel != null) {
						ChannelServices.UnregisterChannel(s_serverChannel);

						s_serverChannel = null;
					}
				}
			} catch (ArgumentException ex) {
				// Only ArgumentException and SecurityException are swallowed here. Other
				// exceptions propagate to the caller.
				CDtDefines.Logger.LogErrorException(ex);
			} catch (SecurityException ex) {
				CDtDefines.Logger.LogErrorException(ex);
			} finally {
				CDtDefines.Logger.LogFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName("Finish"));
			}
		}

		/// <summary>
		/// ブラウザープロセスが起動しているか確認を行う（10秒毎）
		/// </summary>
		/// <param name="i_standbyOnly">常駐プロセス起動か</param>
		private static void checkBrowserProcess(object i_standbyOnly) {
			// Polls every 10 seconds. The loop ends when the application is gone, when shutdown is
			// started from here, or on the first exception, so one failure stops the monitoring
			// for good.
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserProcessManager." + CIwLogger.GetMethodName("checkBrowserProcess"), "Argument1 = {0}", i_standbyOnly);

				// A resident process loads browser messages once up front, because no editor start
				// has loaded them yet.
				if ((bool)i_standbyOnly) {
					string iwdteditor = Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

					CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", iwdteditor);
				}

				while (true) {
					try {
						Thread.Sleep(10000);

						CDtEditorProcessMain editorProcessMain = Current as CDtEditorProcessMain;

						// A missing application means shutdown is already under way, so the
						// monitor just stops.
						if (editorProcessMain == null) {
							return;
						}

						//ブラウザー起動確認失敗
						if (!CDtBrowserProcessManager.IsRunningBrowserProcess()) {
							//編集プレビュー中の場合は編集中止(デバイスなし)
							CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Invoke(new Action(() => {
								// This runs synchronously on the browser preview thread, where
								// EditorPreviewManager resolves to the browser-window manager. An
								// active edit preview is ended as having no printer before both
								// viewers are cancelled.
								if (editorProcessMain.EditorPreviewManager?.TempThumbnailViewer?.PreviewData?.IsEditPreview == true) {
									editorProcessMain.EditorPreviewManager.Edit(DtPreviewEditType.NoPrinter, false);
								}

								editorProcessMain.EditorPreviewManager?.TempPageViewer?.CancelPreview(true);
								editorProcessMain.EditorPreviewManager?.TempThumbnailViewer?.CancelPreview();
							}));
						}

						// 他の起動中のEditorプロセスなし/エディタなし/ブラウザーが起動していないならシャットダウン
						if (editorProcessMain.CanShutdownEditorProcess(true, true)) {
							CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "BrowserProcess is not Running.");

							// The browser check is already done, so the shutdown call skips it but
							// still respects the resident setting.
							editorProcessMain.ShutdownEditorProcess(false, true);

							return;
						}
					} catch (Exception ex) {
						CDtDefines.Logger.LogErrorException(ex);

						return;
					}
				}
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserProcessManager." + CIwLogger.GetMethodName("checkBrowserProcess"));
			}
		}

		#endregion

		#region CultureInfo

		/// <summary>
		/// ロケール情報の設定
		/// </summary>
		internal static void SetLocalizeData() {
			try {
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// An empty locale falls back to the product's original locale string.
				string localeCode = CIwLanguage.GetCurrentLocale().LocaleCode;

				if (string.IsNullOrEmpty(localeCode)) {
					localeCode = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
				}

				// CultureInfo throws for an unknown culture name. With no catch here, that
				// exception reaches the caller.
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(localeCode);

				s_logger.LogComment(CIwLogger.LogLevel.Debug, "Culture = {0}", localeCode);
			} finally {
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		/// <summary>
		/// アプリケーション終了処理
		/// </summary>
		/// <param name="i_isCheckBrowserProcess">ブラウザープロセスの起動確認を行うか</param>
		/// <param name="i_isCheckEditorResidentSetting">エディタの常駐設定を判定するか</param>
		public void ShutdownEditorProcess(bool i_isCheckBrowserProcess, bool i_isCheckEditorResidentSetting) {
			try {
				if (s_logger != null) {
					s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("ShutdownEditorProcess"));
				}

				if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview != null) {
					// Teardown runs on the browser preview thread when one exists. From any other
					// thread it is queued, and this method returns before the shutdown has
					// happened.
					if (CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.Thread == Thread.CurrentThread) {
						shutdownEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting);
					} else {
						Action action = new Action(() => {
							shutdownEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting);
						});
						CDtEditorPreviewMain.DispatcherForBrowserWindowPreview.BeginInvoke(action);
					}
				} else {
					// Without a browser preview thread, the teardown runs directly on the calling
					// thread.
					shutdownEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting);
				}
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				if (s_logger != null) {
					s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("ShutdownEditorProcess"));
				}
			}
		}

		/// <summary>
		/// 起動中のEditorプロセスがないことをチェックする
		/// </summary>
		/// <param name="i_isCheckBrowserProcess">ブラウザープロセスの起動確認を行うか</param>
		/// <param name="i_isCheckEditorResidentSetting">エディタの常駐設定を判定するか</param>
		private void waitStartupedEditorProcess(bool i_isCheckBrowserProcess, bool i_isCheckEditorResidentSetting) {
			// Polls every 300 ms for up to 100 tries, about 30 seconds. After a timeout it logs
			// and returns anyway, and the caller still disposes the editors.
			int counter = 0;

			do {
				// Both conditions must hold: shutdown is allowed and the Startup handler has
				// finished. For example, if an editor is still opening, the loop sleeps and tries
				// again.
				if (CanShutdownEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting) && s_StartupedEditorProcessMain) {
					break;
				}

				Thread.Sleep(300);

				++counter;

				if (counter >= 100) {	//30[s] くらいでTimeout
					CDtDefines.Logger.LogError("Timeout waitStartupedEditorProcess.");
					break;
				}
			} while (true);
		}

		/// <summary>
		/// アプリケーション終了
		/// </summary>
		/// <param name="i_isCheckBrowserProcess">ブラウザプロセスの起動確認を行うか</param>
		/// <param name="i_isCheckEditorResidentSetting">エディタ常駐設定の確認を行うか</param>
		private void shutdownEditorProcess(bool i_isCheckBrowserProcess, bool i_isCheckEditorResidentSetting = true) {
			// Checked again because state may have changed while this call waited in the
			// dispatcher queue. A false result abandons the whole teardown.
			if (!CanShutdownEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting)) {
				return;
			}

			// プレビュー状態
			if (EditorPreviewManager != null) {
				// BrowserProcessが落ちている場合(ブラウザープロセスが生きていれば状態は保持、デバイスの情報が取得されてれば更新される)
				if (!CDtBrowserProcessManager.IsRunningBrowserProcess()) {
					// When the browser process is gone, an active edit preview is ended as having
					// no printer before the windows close.
					if (EditorPreviewManager.TempThumbnailViewer?.PreviewData?.IsEditPreview == true) {
						EditorPreviewManager.Edit(DtPreviewEditType.NoPrinter, false);
					}
				}

				// ブラウザウィンドウプレビュー
				EditorPreviewManager.CloseEventHandler();

				if (EditorPreviewManager.TempThumbnailViewer != null) {
					EditorPreviewManager.TempThumbnailViewer.ClosePreviewWindow();
				}

				// 検索結果プレビュー
				if (m_editorPreviewManagerData != null && m_editorPreviewManagerData.EditorPreviewManagerForSearch != null &&
					CDtEditorPreviewMain.DispatcherForSearchWindowPreview != null) {
					// The search manager is closed synchronously on its own thread before that
					// thread is shut down.
					CDtEditorPreviewMain.DispatcherForSearchWindowPreview.Invoke(new Action(() => {
						m_editorPreviewManagerData.EditorPreviewManagerForSearch.CloseEventHandler();

						if (m_editorPreviewManagerData.EditorPreviewManagerForSearch.TempThumbnailViewer != null) {
							m_editorPreviewManagerData.EditorPreviewManagerForSearch.TempThumbnailViewer.ClosePreviewWindow();
						}
					}));
				}

				// プレビュー終了
				endSearchWindowPreview();
				// The search preview is ended before the browser preview. When this method is
				// running on the browser preview thread, its shutdown is only queued, so the rest
				// of this method still runs.
				endBrowserWindowPreview();
			}

			// デバイス状態
			if (SettingChangeManager != null) {
				// These are the same three handlers subscribed in Standby, removed before disposal
				// so that no event reaches the EditorManager during teardown.
				SettingChangeManager.DeviceChangedEventHandler -= EditorManager.DeviceSettingChange;
				SettingChangeManager.SessionSwitchEventHandler -= EditorManager.SessionSwitch;
				SettingChangeManager.DeviceCapabilitiesChangedEventHandler -= EditorManager.DeviceCapabilitiesChange;

				// PcStpManagerの破棄はUIスレッドで
				Current.Dispatcher.Invoke(new Action(() => {
					// Dispose runs on the application UI thread. If that is the current thread,
					// Dispatcher.Invoke simply runs it inline.
					SettingChangeManager.Dispose();
				}));

				SettingChangeManager = null;
			}

			// 編集アプリケーションがあれば全て閉じる
			if (EditorManager != null) {
				// 他の起動中のEditorプロセスがすべて終了するまでシャットダウンしない
				waitStartupedEditorProcess(i_isCheckBrowserProcess, i_isCheckEditorResidentSetting);

				// The wait may time out after about 30 seconds, and the editor manager is disposed
				// regardless.
				EditorManager.Dispose();
			}

			// Wrapperマネージャを破棄する
			if (ModelWrapperManager != null) {
				ModelWrapperManager.Dispose();
			}

			// 常駐プロセス終了前に実行するので勝手に消えることが無いはずのEditorProcessMutexも解放してしまう。
			terminateRemoteService();

			// 常駐プロセスIdleTimerスレッドを終了する。
			CDtEditorProcessLicenseManager.DisposeLicenseManager();

			// シャットダウン
			if (s_EditorTaskTrayManager != null) {
				// The field is not cleared here, so Main's finally block reaches the same tray
				// object again.
				s_EditorTaskTrayManager.Dispose();
			}

			if (Current != null) {
				if (Current.Dispatcher != null) {
					if (Current.Dispatcher.Thread == Thread.CurrentThread) {
						// Application.Shutdown must run on the application thread. From other
						// threads it is marshalled there with a blocking Invoke.
						Shutdown();
					} else {
						Current.Dispatcher.Invoke(new Action(() => {
							Shutdown();
						}));
					}
				}
			}
		}


		/// <summary>
		/// タスクトレイ常駐設定状態取得処理
		/// </summary>
		/// <returns>タスクトレイ常駐設定状態 true:設定／false:未設定</returns>
		private bool isEditorResidentSetting() {
			bool result = false;

			try {
				// A failed read is logged and counts as not resident, which allows the process to
				// shut down.
				result = m_LaunchSettingHandler.GetAutoLaunch("elroVo.Editor.Integrate.EditorProcess.exe", null);
			} catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
			}

			return result;
		}

		/// <summary>
		/// アプリケーションが終了できるかどうか
		/// </summary>
		/// <param name="i_isCheckBrowserProcess">ブラウザプロセスの起動確認を行うか</param>
		/// <param name="i_isCheckEditorResidentSetting">エディタの常駐設定を確認するかどうか</param>
		/// <returns>true : シャットダウン可能　false : シャットダウン不可</returns>
		public bool CanShutdownEditorProcess(bool i_isCheckBrowserProcess, bool i_isCheckEditorResidentSetting) {
			// The checks run in a fixed order and the first blocking condition returns false.
			// Outside the standard edition, the browser check is always skipped and an enabled
			// resident setting blocks shutdown. For example, in the standard edition a call with
			// (true,true) while the browser runs returns false.
			if (!CDtCommonDefines.IsStandardEdition) {
				// 常駐後初回起動の場合はブラウザー起動確認を行わない
				i_isCheckBrowserProcess = false;

				// タスクトレイから常駐設定の判定は終了しない
				if (i_isCheckEditorResidentSetting && isEditorResidentSetting()) {
					return false;
				}
			}

			// ブラウザーが起動しているかどうか
			if (i_isCheckBrowserProcess && CDtBrowserProcessManager.IsRunningBrowserProcess()) {
				// A running browser process blocks shutdown only when the caller asked for this
				// check.
				return false;
			}

			// 編集モードが存在
			if (EditorManager.IsOpenedEditor) {
				// シャットダウン抑止用のMutexを作成する
				EditorManager.CreateIsOpenEditorMutex();

				// This check is not side-effect free. An open editor also creates the editor's
				// mutex before false is returned.
				return false;
			}

			// 編集モードが起動処理中
			if (EditorManager.IsOpeningEditor) {
				return false;
			}

			// プレビュー中
			if (EditorPreviewManager != null && CDtBrowserProcessManager.IsRunningBrowserProcess()) {
				if (EditorPreviewManager.TempThumbnailViewer?.PreviewData?.IsEditPreview == true) {
					// An edit preview blocks shutdown only while the browser process is running.
					// Otherwise shutdownEditorProcess ends that preview itself.
					return false;
				}
			}

			// 出力中
			if (CDtOutputManager.IsOutputProcess) {
				// An output job in progress keeps the process alive.
				return false;
			}

			// Shutdown Editor Processログ出力後にEditorの起動処理を行うとログの強制Flush時にDirectoryNotFoundExceptionが発生
			if (!s_StartupedEditorProcessMain) {
				CDtDefines.Logger.LogError("シャットダウン可能判定.");

				//起動済であることのチェックなので戻り値には影響を与えない
			}

			return true;
		}

		/// <summary>
		/// Windowsセッション終了通知イベントハンドラ
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">通知イベント</param>
		public static void sessionEndingCancelEventHandler(object sender, SessionEndingCancelEventArgs e) {
			try {
				s_logger.LogLocalFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("sessionEndingCancelEventHandler"), "Argument1 = {0}", e.ReasonSessionEnding);
				// Only a logoff or a system shutdown is handled.
				if (ReasonSessionEnding.Logoff.Equals(e.ReasonSessionEnding) ||
					ReasonSessionEnding.Shutdown.Equals(e.ReasonSessionEnding)) {
					// A hidden, zero-sized, transparent window is created at most once per
					// process, and only while an editor or edit preview is open. It is hidden and
					// then shown.
					if (isOpenEditorOrEditPreview() && s_SessionEndingCancelEventWindow == null) {
						s_SessionEndingCancelEventWindow = new Window();
						s_SessionEndingCancelEventWindow.Name = "UnVisibleWindowForSessionEnding";
						s_SessionEndingCancelEventWindow.Visibility = Visibility.Collapsed;

						s_SessionEndingCancelEventWindow.Background = Brushes.Transparent;
						s_SessionEndingCancelEventWindow.AllowsTransparency = true;
						s_SessionEndingCancelEventWindow.WindowStyle = WindowStyle.None;
						s_SessionEndingCancelEventWindow.SizeToContent = SizeToContent.Manual;
						s_SessionEndingCancelEventWindow.Width = 0;
						s_SessionEndingCancelEventWindow.Height = 0;
						s_SessionEndingCancelEventWindow.ShowInTaskbar = false;

						s_SessionEndingCancelEventWindow.Hide();
						s_SessionEndingCancelEventWindow.Show();
					}

					// CallExit runs synchronously on this thread. A false result, meaning editors
					// were kept open or closing failed, cancels the session end.
					if (!CallExit()) {
						e.Cancel = true;
					}
				}
			} catch (Exception ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
					s_logger.LogFlush();
				}
			} finally {
				if (s_logger != null) {
					s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("sessionEndingCancelEventHandler"));
					s_logger.LogFlush();
				}
			}
		}

		/// <summary>
		/// 編集アプリ終了通知プロセスのイベントハンドラを設定
		/// </summary>
		private static void setProcessExitEventHandler() {
			try {
				s_logger.LogLocalFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("setProcessExitEventHandler"));

				// Created at most once. The named event callback is
				// terminateRequestedEventHandler, and endProcessExitEventHandler disposes it.
				if (s_processExitEventHandler == null) {
					// 終了通知用プロセスからの終了検知コールバックメソッドを登録
					s_processExitEventHandler = new CDtProcessExitEventHandler(GLOBAL_EDITOR_EXIT_EVENT, terminateRequestedEventHandler);
				}
			} finally {
				s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("setProcessExitEventHandler"));
			}
		}

		/// <summary>
		/// Editor終了時のイベントハンドラ
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">通知イベント</param>
		private static void terminateRequestedEventHandler(object sender, EventArgs e) {
			bool canceled = false;
			var appEditorProcess = Current as CDtEditorProcessMain;

			// タスクトレイがない編集プロセスを即時終了させるために追加

			// プレビュー編集モードの終了
			if (appEditorProcess.CanShutdownEditorProcess(true, false)) {
				appEditorProcess.ShutdownEditorProcess(true, false);
			} else {
				canceled = true;
			}

			if (canceled) {
				s_logger.LogComment(CIwLogger.LogLevel.Debug, "The execution result of a closeExternalMainWindow method is cancellation. at {0}", "CDtEditorProcessMain." + CIwLogger.GetMethodName("terminateRequestedEventHandler"));
			}
		}

		/// <summary>
		/// 編集アプリ通知プロセスのイベントハンドラを解除
		/// </summary>
		private static void endProcessExitEventHandler() {
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("endProcessExitEventHandler"));

				if (s_processExitEventHandler != null) {
					s_processExitEventHandler.Dispose();
				}
			} catch (Exception ex) {
				s_logger.LogErrorException(ex);
			} finally {
				// Cleared even when Dispose throws, so Main's finally block does not try to
				// dispose the handler again.
				s_processExitEventHandler = null;
				s_logger.LogFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("endProcessExitEventHandler"));
			}
		}

		/// <summary>
		/// 未処理の例外をUIスレッド以外から受けた場合
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void currentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e) {
			try {
				if (s_isOutputError) { // MiniDumpの二重出力を防止
					// The system fault dialog is suppressed before the dump is written, so the
					// process ends without an extra error box.
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					string dumpPath = MiniDump.Write();

					var ex = e.ExceptionObject as Exception;

					if (ex != null) {
						if (s_logger != null) {
							s_logger.LogErrorException(ex);
						}
						dumpUnhandledException(ex, dumpPath);
					}

					s_isOutputError = false;
				}
			}
			finally {
				// Always terminates with exit code 1. Environment.Exit ends the process without
				// running Main's finally block, so the remote service and logs are handled here.
				terminateRemoteService();

				CIwLogManager.LogForceFlush();

				CIwLib.Shutdown();

				Environment.Exit(1);
			}
		}

		/// <summary>
		/// 未処理の例外をUIスレッドから受けた場合
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void currentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
			try {
				if (s_isOutputError) { // MiniDumpの二重出力を防止
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					string dumpPath = MiniDump.Write();

					if (e.Exception != null) {
						if (s_logger != null) {
							s_logger.LogErrorException(e.Exception);
							CIwLogManager.LogForceFlush();
						}

						dumpUnhandledException(e.Exception, dumpPath);
					}

					s_isOutputError = false;
				}
			} finally {
				// The exception is marked handled so the dispatcher does not rethrow it.
				// Shutdown(1) ends Run, and Main's finally block then runs the full cleanup.
				e.Handled = true;

				Current.Shutdown(1);
			}
		}

		/// <summary>
		/// ブラウザウィンドウプレビューディスパッチャで未処理の例外が発生したときの処理
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">通知イベント</param>
		private static void browserWindowPreviewDispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs e) {
			try {
				if (s_isOutputError) { // MiniDumpの二重出力を防止
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					// The dump is named after the browser preview so it can be told apart from a
					// main-thread dump.
					string dumpPath = MiniDump.Write("elroVo.EditorProcess.BrowserWindowPreview");

					if (e.Exception != null) {
						if (s_logger != null) {
							s_logger.LogErrorException(e.Exception);
							CIwLogManager.LogForceFlush();
						}

						dumpUnhandledException(e.Exception, dumpPath);
					}

					s_isOutputError = false;
				}

				// Called on the preview thread itself, so the queued BeginInvokeShutdown path is
				// taken.
				endBrowserWindowPreview();
			} finally {
				e.Handled = true;
				Environment.ExitCode = 1;

				Action action = new Action(() => {
					Current.Shutdown(1);
				});

				// Application.Shutdown must run on the application thread, so it is queued to the
				// main dispatcher instead of being called here on the preview thread.
				Current.Dispatcher.BeginInvoke(action);
			}
		}

		/// <summary>
		/// 検索結果プレビューディスパッチャで未処理の例外が発生したときの処理
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">通知イベント</param>
		private static void searchWindowPreviewDispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs e) {
			try {
				if (s_isOutputError) { // MiniDumpの二重出力を防止
					ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);

					// The dump is named after the search preview, and the one-shot flag is shared
					// with all other crash paths.
					string dumpPath = MiniDump.Write("elroVo.EditorProcess.SearchWindowPreview");

					if (e.Exception != null) {
						if (s_logger != null) {
							s_logger.LogErrorException(e.Exception);
							CIwLogManager.LogForceFlush();
						}

						dumpUnhandledException(e.Exception, dumpPath);
					}

					s_isOutputError = false;
				}

				endSearchWindowPreview();
			} finally {
				e.Handled = true;
				Environment.ExitCode = 1;

				Action action = new Action(() => {
					Current.Shutdown(1);
				});

				// Queued to the main dispatcher after this handler returns. The process exits with
				// code 1 after Main's cleanup.
				Current.Dispatcher.BeginInvoke(action);
			}
		}

		/// <summary>
		/// アプリケーション例外をファイル出力する
		/// </summary>
		/// <param name="i_ex">発生した例外</param>
		/// <param name="i_dumpPath">ダンプデータのパス</param>
		internal static void dumpUnhandledException(Exception i_ex, string i_dumpPath) {
			try {
				Process process = Process.GetCurrentProcess();

				// The report is named after the process and lives in the temp directory. Text is
				// appended, so repeated crashes accumulate in one file.
				string path = Path.GetTempPath() + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";

				// The header records the local time in the current thread culture, the file
				// version taken in Main, and the dump path.
				string text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture) + Environment.NewLine +
							  " Version    : " + s_version + Environment.NewLine +
							  " DumpPath   : " + i_dumpPath + Environment.NewLine;

				// Only I/O, access, path-format and security errors are caught. Any other
				// exception propagates to the crash handler that called this.
				File.AppendAllText(path, text);

				writeUnhandledException(path, i_ex);
			} catch (IOException ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}
			} catch (UnauthorizedAccessException ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}
			} catch (NotSupportedException ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}
			} catch (SecurityException ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
				}
			}
		}

		/// <summary>
		/// 未処理の例外をファイルに書き込む
		/// </summary>
		/// <param name="i_filePath">ファイルのパス</param>
		/// <param name="i_ex">発生した例外</param>
		private static void writeUnhandledException(string i_filePath, Exception i_ex) {
			// Writes one block per exception and recurses into InnerException. An exception
			// wrapping one inner exception produces two blocks, outermost first.
			string text = " Source     : " + i_ex.Source + Environment.NewLine +
						  " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine +
						  i_ex.StackTrace + Environment.NewLine + Environment.NewLine;

			File.AppendAllText(i_filePath, text);

			if (i_ex.InnerException != null) {
				// InnerExceptionを掘り下げる
				writeUnhandledException(i_filePath, i_ex.InnerException);
			}
		}

		/// <summary>
		/// 編集アプリケーション起動
		/// </summary>
		/// <param name="i_StartupInformation">起動パラメータ</param>
		/// <param name="aquiredLicenseForLaunchEditor">起動ライセンスの獲得状態</param>
		private static void LaunchEditor(CDtStartupInformation i_StartupInformation,bool aquiredLicenseForLaunchEditor = false) {
			try {
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// A missing application or null startup information makes this a no-op.
				CDtEditorProcessMain app = Current as CDtEditorProcessMain;

				// 引数情報が取得できた場合
				if (app != null && i_StartupInformation != null) {
					s_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "openEditor=" + i_StartupInformation.CommandType);
					// Opens through the editor manager with no preview window. The
					// acquired-license flag defaults to false for tray and resident starts.
					CDtIpcResultData openResult = app.EditorManager.OpenEditor(i_StartupInformation, i_StartupInformation.OpenFilePath, DtPreviewWindow.None, aquiredLicenseForLaunchEditor);
					if (openResult != null) {
						// A message appears only for a failure with a non-empty message ID.
						if (openResult.Result == DtResultType.Failure && openResult.ErrorMessageID != null && !openResult.ErrorMessageID.Equals("")) {
							//エラーメッセージ表示
							showMessageByLaunchEditor(openResult.ErrorMessageID, openResult.ErrorCode);
						}
					}
				}
			} catch (Exception ex) {
				// This path writes a dump without checking or clearing s_isOutputError, and it
				// shows the launch error with a code derived from the exception.
				string dumpPath = MiniDump.Write();
				dumpUnhandledException(ex, dumpPath);
				CDtMessageBox.ShowMessageBox("MG_ITE_0018", CDtDefines.GetCommonErrorCode(ex, DtErrorCode.LaunchError));

			} finally {
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 新規起動処理
		/// </summary>
		public static void launchNewEventForEditorTaskTray() {
			// The license check runs on the caller's thread. If no license can be acquired,
			// nothing is launched and no message is shown.
			if (CDtEditorProcessLicenseManager.CanAquiringLicense()) {
				Current.Dispatcher.BeginInvoke(new Action(() => {
					LaunchEditor(CDtStartupInformation.CreateNewStartupInformation());
				}));
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public static void exitEventForEditorTaskTray() {
			// Queued to the application dispatcher. The tray callback returns before any editor
			// has been closed.
			Current.Dispatcher.BeginInvoke(new Action(CallExitAsync));
		}

		/// <summary>
		/// シャットダウン処理
		/// </summary>
		internal static bool CallExit() {
			// With isSync true, callExit reaches no await, so the task is already complete and
			// reading Result returns at once.
			return callExit(true).Result;
		}

		/// <summary>
		/// シャットダウン処理
		/// </summary>
		internal static void CallExitAsync() {
			// The returned task is discarded. The asynchronous close resumes on the dispatcher
			// after the background CloseEditorAll finishes.
			callExit();
		}

		/// <summary>
		/// シャットダウン処理
		/// </summary>
		/// <param name="isSync">同期で閉じるか</param>
		private static async Task<bool> callExit(bool isSync = false) {
			// Returns true when nothing is open or everything was closed. It returns false when an
			// editor refuses the session end, closing is cancelled, or an exception occurs. For
			// example, an open editor that allows ending and closes successfully leads to the
			// shutdown check, then true.
			try {
				s_logger.LogFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("callExit"));
				var app = Current as CDtEditorProcessMain;

				// 編集プレビュー中
				if (isOpenEditorOrEditPreview()) {
					// 編集アプリケーションが起動中なら全て閉じる
					if (app.EditorManager.IsOpenedEditor) {
						// If any editor refuses to end the session, nothing is closed and false is
						// returned.
						if (app.EditorManager.CanSessionEndingEditorAll()) {
							bool isCloseSuccess = true;

							// UIスレッドを止めてEditor全閉じ
							if (isSync) {
								isCloseSuccess = app.EditorManager.CloseEditorAll();
							} else {
								// 別スレッドで全閉じ処理を行い、処理終了後にUIスレッドに処理を戻す
								isCloseSuccess = await Task.Run(() => app.EditorManager.CloseEditorAll());
							}

							if (!isCloseSuccess) {
								// Editor全閉じがキャンセルされたらそのまま終了する
								return false;
							}
						} else {
							// 終了抑止
							return false;
						}
					}

					// ログ出力の開始。シャットダウンされるとこのまま書き込みできなくなる
					s_logger.LogFlush();

					// Shutdown here skips both the browser and resident checks. If it is still
					// blocked, only an active edit preview is ended, together with its browser
					// window.
					if (app.CanShutdownEditorProcess(false, false)) {
						// プロセス全て終了
						app.ShutdownEditorProcess(false, false);
					} else {
						// 編集プレビュー終了
						if (app.EditorPreviewManager?.TempThumbnailViewer?.PreviewData?.IsEditPreview == true) {
							app.EditorPreviewManager.CloseBrowserAndPreviewEditEnd();
						}
					}
				}

				return true;
			} catch (Exception ex) {
				if (s_logger != null) {
					s_logger.LogErrorException(ex);
					s_logger.LogFlush();
				}
				return false;
			} finally {
				if (s_logger != null) {
					s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("callExit"), "Return = {0}", false);
					s_logger.LogFlush();
				}
			}
		}

		/// <summary>
		/// 編集モードのウィンドウを開いているか、アノテーション編集プレビュー中
		/// </summary>
		/// <returns>true：編集モードのウィンドウを開いている、アノテーション編集プレビュー中／false：上記以外</returns>
		private static bool isOpenEditorOrEditPreview() {
			// True when an editor window is open or the thumbnail preview is an edit preview. Both
			// are read from the current application instance.
			var app = Current as CDtEditorProcessMain;

			if (!app.EditorManager.IsOpenedEditor) {
				if (app.EditorPreviewManager?.TempThumbnailViewer?.PreviewData?.IsEditPreview != true) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 独立タスクトレイ作成処理
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		private static void createEditorTaskTray(object sender, EventArgs e) {
			try {
				s_logger.LogLocalFunctionStart("CDtEditorProcessMain." + CIwLogger.GetMethodName("createEditorTaskTray"));
				var app = Current as CDtEditorProcessMain;

				// Both subscriptions are removed on the first event, so a later Launched or Closed
				// event does not create the tray again.
				app.EditorManager.Launched -= createEditorTaskTray;

				app.EditorManager.Closed -= createEditorTaskTray;

				// The tray is created through the application dispatcher. If tray creation fails,
				// the error does not reach this handler's catch block.
				Current.Dispatcher.BeginInvoke(new Action(s_EditorTaskTrayManager.Create));
			} catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
			} finally {
				s_logger.LogLocalFunctionEnd("CDtEditorProcessMain." + CIwLogger.GetMethodName("createEditorTaskTray"));
			}
		}
		#endregion
	}
}
