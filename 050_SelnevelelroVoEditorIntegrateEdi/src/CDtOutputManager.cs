/*
 * Runs a command-line output job and turns its result into a process exit code. Output either
 * hands the job to an editor process that is already running or runs the shared private output
 * routine itself. IpcOutput is the receiving side: it runs the same routine on its own STA thread
 * and then shuts the editor process down. Two static counters, s_outputNum and s_requestNum, are
 * changed with Interlocked and read together by IsOutputProcess. CDtImportRemoteObject is a
 * remoting object that answers calls by raising its events and passes Serializable CDtImportData
 * values back by copy.
 */
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.DocumentOutput;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Drawing;
using DtErrorCode = Selnevel.elroVo.Editor.Integrate.Editor.DtErrorCode;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
	/// <summary>
	/// EditorProcessからの出力を管理する
	/// </summary>
	public static class CDtOutputManager
	{
		#region 定数

		/// <summary>
		/// クラス名
		/// </summary>
		private const string CLASS_NAME = "CDtOutputManager";

		#endregion

		/// <summary>
		/// 出力が行われているのか取得する
		/// </summary>
		public static bool IsOutputProcess
		{
			// Stays true after an output has finished if it ended in ShowEditorDocumentCreated,
			// because s_requestNum only returns to zero through
			// ResetCommandLineLaunchRequestCounter.
			get { return 0 < s_outputNum || 0 < s_requestNum; }
		}

		/// <summary>
		/// 出力処理を行う
		/// </summary>
		/// <param name="i_startupInformation">起動情報</param>
		/// <param name="i_licenseValided">ライセンスの有効無効</param>
		public static DtEditorProcessExitCode Output( CDtStartupInformation i_startupInformation, bool i_licenseValided )
		{
			// UiiError doubles as the "not handled yet" marker, so later checks can tell whether
			// the running process produced a real answer.
			var exitcode = DtEditorProcessExitCode.UiiError;

			string methodname = CLASS_NAME + '.' + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.Logger.LogFunctionStart( methodname, "Argument1 = {0} : Argument2 = {1}", i_startupInformation, i_licenseValided );

				//アプリケーションが起動していたらそちらに処理を任せる。
				if ( CDtBrowserUtility.ExistsEditorProcessMutex() )
				{
					//他プロセスに処理を任せる
					var resultData = new CDtEditorProcessManager().IpcOutput( i_startupInformation, i_licenseValided );
					// A missing reply or a null DetailData leaves exitcode at UiiError, so the job
					// falls through to the local path below.
					if ( null != resultData?.DetailData )
					{
						exitcode = (DtEditorProcessExitCode)resultData.DetailData;
					}
				}
				// Any reply that equals UiiError also gets here, so a job the other process
				// rejected this way runs again in this process.
				if ( exitcode == DtEditorProcessExitCode.UiiError )
				{
					// Local path: the raw DtCommandLineOutputResult is mapped through the table,
					// and any result missing from it becomes UiiError.
					exitcode = convertOutputResultToExitCode( output( i_startupInformation, i_licenseValided ) );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( methodname, "Return = {0}", exitcode );
			}

			return exitcode;
		}

		/// <summary>
		/// IPC経由の出力。
		/// </summary>
		/// <param name="i_startupInformation">起動情報</param>
		/// <param name="i_licenseValided">ライセンスの有効無効</param>
		/// <returns>IPCで送るデータ</returns>
		public static CDtIpcResultData IpcOutput( CDtStartupInformation i_startupInformation, bool i_licenseValided )
		{
			// The thread lambda fills this object, and it is read only after Join, so the write on
			// the worker thread is complete before it is returned.
			var resultData = new CDtIpcResultData();

			string methodname = "CDtOutputManager." + CIwLogger.GetMethodName();
			try
			{
				CDtDefines.Logger.LogPerformance( "IPC Output Start" );
				CDtDefines.Logger.LogFunctionStart( methodname, "Argument1 = {0} : Argument2 = {1}", i_startupInformation, i_licenseValided );

				// The worker catches nothing. An exception from output escapes the thread, and
				// DetailData is never set.
				var initOutputThread = new Thread( () =>
				{
					try
					{
						// Gives the thread a WPF dispatcher context, so async continuations
						// started inside output come back to this thread and not to the thread
						// pool.
						SynchronizationContext.SetSynchronizationContext( new DispatcherSynchronizationContext() );

						var exitCode = output( i_startupInformation, i_licenseValided );
						resultData.DetailData = convertOutputResultToExitCode( exitCode );
					}
					finally
					{
						// Queues a shutdown request and then runs the dispatcher. Run handles work
						// that is already queued until the shutdown request is reached, then
						// returns and lets the thread end.
						Dispatcher dispatcher = Dispatcher.FromThread( Thread.CurrentThread );
						if ( dispatcher != null )
						{
							dispatcher.BeginInvokeShutdown( DispatcherPriority.Normal );
							Dispatcher.Run();
						}
					}
				} );
				// STA is required before Start for WPF objects and message boxes created inside
				// output.
				initOutputThread.SetApartmentState( ApartmentState.STA );
				initOutputThread.Name = "IPC Output Thread";
				initOutputThread.IsBackground = true;
				initOutputThread.Start();
				// Blocks the caller until the whole output, including the dispatcher drain, has
				// finished.
				initOutputThread.Join();
			}
			catch ( Exception e )
			{
				// Errors are logged and not rethrown, so the caller still gets resultData, which
				// may have a null DetailData.
				CDtDefines.Logger.LogErrorException( e );
			}
			finally
			{
				// Runs on success and on failure. After an IPC output this process always asks the
				// editor application to shut down. Nothing happens if the current Application is
				// not a CDtEditorProcessMain.
				CDtEditorProcessMain mainApplication = Application.Current as CDtEditorProcessMain;
				mainApplication?.ShutdownEditorProcess( true, true );

				CDtDefines.Logger.LogFunctionEnd( methodname, "Return = {0}", resultData );
				CDtDefines.Logger.LogPerformance( "IPC Output End" );
			}

			return resultData;
		}

		/// <summary>
		/// HotHirecLaunchRequestのカウンタをリセットする
		/// 入稿失敗時や入稿成功時に実行
		/// </summary>
		public static void ResetCommandLineLaunchRequestCounter()
		{
			// Interlocked.Exchange keeps the reset atomic with the Interlocked.Increment in
			// output, which may run on another thread.
			Interlocked.Exchange( ref s_requestNum, 0 );
		}

		#region Private メソッド

		/// <summary>
		/// Editor Processの出力実処理を行う
		/// </summary>
		/// <param name="startupInformation">起動情報</param>
		/// <param name="licenseValided">ライセンスの有効無効</param>
		private static DtCommandLineOutputResult output( CDtStartupInformation startupInformation, bool licenseValided )
		{
			// This value is not in the conversion table. If it were ever returned, it would become
			// UiiError.
			DtCommandLineOutputResult outputResult = DtCommandLineOutputResult.GeneralError;
			CDtDesktopDocumentModel documentModel = null;
			CDtDocumentNameCreator documentNameCreator = null;

			CDtBaseImportProcessor filesHelper = null;
			CDtPrintOption printOption = null;
			string methodname = "CDtOutputManager." + CIwLogger.GetMethodName();
			try
			{
				// Counted before any work starts and decremented in finally, so IsOutputProcess is
				// true for the whole run, including a run that throws.
				Interlocked.Increment( ref s_outputNum );

				CDtDefines.Logger.LogPerformance( "CommandLine Output Start" );
				CDtDefines.Logger.LogLocalFunctionStart( methodname );

				//システム設定
				CDtSystemSettingsManager.Open();

				documentModel = new CDtDesktopDocumentModel();
				CDtModelUtility.SetDocumentModelsetting( documentModel );

				// コマンドライン起動情報から生成していく
				filesHelper = new CDtBaseImportProcessor();
				// Import settings are copied only when an information file or at least one import
				// path is given. Otherwise filesHelper keeps its default settings.
				if ( !string.IsNullOrEmpty( startupInformation.ImportInformationFilePath )
					|| 0 < startupInformation.ImportFilePathList.Count )
				{
					filesHelper.ImportInformationFilePath = startupInformation.ImportInformationFilePath;
					filesHelper.SetImportFilePathList( startupInformation.ImportFilePathList );
					filesHelper.IsDeleteImportFiles = startupInformation.IsDeleteImportFiles;
					filesHelper.LaunchType = startupInformation.LaunchType;
				}

				documentNameCreator = new CDtDocumentNameCreator();

				// The commander gets the document model and null for its other two arguments. The
				// using block disposes it before the finally block cleans up the model.
				using ( var outputCommander =
					new CDtDocumentOutputCommander( documentModel, null, null ) )
				{
					//ライセンスが有効かどうか確認する(ライセンスを通して使用している場合はライセンスは有効。無効の時はfalse)
					//ライセンスを介さない場合はライセンスチェックせずに出力を実施する=>ライセンスの有効無効を引数で受け取る
					bool licenseValided_ForOutput = true;
					// The flag passed on simply mirrors licenseValided. A caller that passes false
					// makes the commander run with the license treated as invalid.
					if ( !licenseValided )
					{
						licenseValided_ForOutput = false;
					}
					// The default page size for imported images is taken from the system settings'
					// import paper, so CDtSystemSettingsManager.Open must run first.
					System.Drawing.Size defaultImportImageSize =
						new System.Drawing.Size( CDtSystemSettingsManager.ImportPaper.Width, CDtSystemSettingsManager.ImportPaper.Height );
					// Annotations are printed unless the startup information says
					// UnPrintAnnotation. The image-print flag and resolution come from the system
					// settings.
					printOption = new CDtPrintOption( !startupInformation.UnPrintAnnotation,
						CDtSystemSettingsManager.PrintingAsImage,
						CDtSystemSettingsManager.ResolutionOfPrintingAsImage,
						defaultImportImageSize,
						CDtCommonImportProcessor.GetAuthorName( true ),
						false );
					// The commander does the actual import and print and decides the result. The
					// code below only reacts to two of its values.
					outputResult = outputCommander.CommandLineOutput( startupInformation, filesHelper, documentNameCreator,
						licenseValided_ForOutput, printOption );

					// This case maps to QueuingLaunch. The deletion flag is turned off before
					// filesHelper is disposed in finally, and the pending request is counted.
					if ( outputResult == DtCommandLineOutputResult.ShowEditorDocumentCreated )
					{
						// ファイル削除フラグをfalseに戻す
						filesHelper.IsDeleteImportFiles = false;

						// Keeps IsOutputProcess true until ResetCommandLineLaunchRequestCounter is
						// called.
						Interlocked.Increment( ref s_requestNum );
					}
					else if ( outputResult == DtCommandLineOutputResult.Success )
					{
						// import成功のみImportFileHelperをDisposeする
						filesHelper.DisposeHelper();
					}
				}
				return outputResult;
			}
			catch ( Exception exception )
			{
				// A minidump is written and the exception logged before any message box appears,
				// so a user who leaves the dialog open does not delay the diagnostics.
				var dumpFileName = MiniDump.Write();
				CDtEditorProcessMain.dumpUnhandledException( exception, dumpFileName );

				// The message box is skipped only for silent print. A null startupInformation
				// still shows it, because nothing is known about silent mode.
				if ( startupInformation == null || !startupInformation.IsSilentPrint )
				{
					CDtMessageBox.ShowMessageBox( "MG_ITE_0018",
						CDtDefines.GetCommonErrorCode( exception, DtErrorCode.OutputError ) );
				}
				// Any exception becomes PrintProcessError, which the table maps to the OutputError
				// exit code.
				outputResult = DtCommandLineOutputResult.PrintProcessError;
				return outputResult;
			}
			finally
			{
				// The decrement comes first in finally, so the counter drops even if the cleanup
				// below throws.
				Interlocked.Decrement( ref s_outputNum );

				if ( documentModel != null )
				{
					// The close runs as a task on the model's own TaskScheduler, and only if the
					// model is still open. Dispose is called on this thread right after RunNew
					// returns.
					Action action = () =>
					{
						if ( documentModel.IsOpen )
						{
							documentModel.Close();
						}
					};
					CDtModelTaskFactory.RunNew( documentModel.TaskScheduler, action );
					documentModel.Dispose();
					documentModel = null;
				}
				if ( documentNameCreator != null )
				{
					documentNameCreator.Dispose();
					documentNameCreator = null;
				}
				// filesHelper is disposed on every path. On Success it has already had
				// DisposeHelper called.
				if ( filesHelper != null )
				{
					filesHelper.Dispose();
				}

				// Uses null-conditional access because an early exception can leave printOption
				// null. The setting values are read again here rather than taken from printOption.
				CDtDefines.Logger.LogCommand( false, methodname, "PrinterName={0}, IsOutputAnnotation={1}, PrintAsImage={2}, ResolutionOfPrintingAsImage={3}, DefaultImportImageSize={4}",
					startupInformation?.PrinterName, printOption?.IsOutputAnnotation, CDtSystemSettingsManager.PrintingAsImage,
					CDtSystemSettingsManager.ResolutionOfPrintingAsImage, printOption?.DefaultImportImageSize );

				CDtDefines.Logger.LogLocalFunctionEnd( methodname, "Return = {0}", outputResult );
				CDtDefines.Logger.LogPerformance( "CommandLine Output End" );
			}
		}

		/// <summary>
		/// DtCommandLineOutputResultの値をDtEditorProcessExitCodeに変換する。
		/// </summary>
		/// <param name="outputResult"></param>
		/// <returns>変換結果(変換失敗時DtEditorProcessExitCode.UiiError)。</returns>
		private static DtEditorProcessExitCode convertOutputResultToExitCode( DtCommandLineOutputResult outputResult )
		{
			var exitcode = DtEditorProcessExitCode.UiiError;
			// Example: Success gives Success and ShowEditorDocumentCreated gives QueuingLaunch. A
			// value with no table entry, such as GeneralError, fails TryGetValue and gives
			// UiiError.
			if ( !s_outputResultToExitCodeTable.TryGetValue( outputResult, out exitcode ) )
				exitcode = DtEditorProcessExitCode.UiiError;
			return exitcode;
		}

		#endregion

		#region メンバ変数

		/// <summary>
		/// 出力処理の実行回数カウンタ
		/// </summary>
		private static int s_outputNum = 0;

		/// <summary>
		/// HotHirecLaunch処理リクエスト回数カウンタ
		/// </summary>
		private static int s_requestNum = 0;

		/// <summary>
		/// DtCommandLineOutputResultの値をDtEditorProcessExitCodeに変換するテーブル。
		/// </summary>
		private static Dictionary<DtCommandLineOutputResult, DtEditorProcessExitCode> s_outputResultToExitCodeTable =
			new Dictionary<DtCommandLineOutputResult, DtEditorProcessExitCode>()
			{
				{ DtCommandLineOutputResult.SilentPrintImportErrorByFileNotFound,					    DtEditorProcessExitCode.UnPublishedDocument },
				{ DtCommandLineOutputResult.Success,                        DtEditorProcessExitCode.Success },
				{ DtCommandLineOutputResult.ShowEditorDocumentCreated,       	DtEditorProcessExitCode.QueuingLaunch },
				{ DtCommandLineOutputResult.SilentPrintImportErrorByUnsupportedSecurityPdf,                          DtEditorProcessExitCode.InputProhibited },
				{ DtCommandLineOutputResult.NG_INVALID_PASSWORD_EXPIRED,            DtEditorProcessExitCode.InputExpired },
				{ DtCommandLineOutputResult.SilentPrintCancelByPassword,                    DtEditorProcessExitCode.PasswordMismatched },
				{ DtCommandLineOutputResult.SilentPrintImportErrorByUnautorizedAccess,                DtEditorProcessExitCode.InputFailedForNoPermissionAccess },
				{ DtCommandLineOutputResult.NG_IMPORT_MESSAGE_BOX,                  DtEditorProcessExitCode.InputFailedForMessageBoxision },
				{ DtCommandLineOutputResult.NG_IMPORT_DataLost,                     DtEditorProcessExitCode.InputFailedForNoBodyDataIn },
				{ DtCommandLineOutputResult.NG_IMPORT_TOO_MANY_PAGE,                DtEditorProcessExitCode.InputFailedForTooManyPages },
				{ DtCommandLineOutputResult.SilentPrintImportErrorByFileAccessFailed,                 DtEditorProcessExitCode.InputFailedForHDDError },
				{ DtCommandLineOutputResult.OutOfMemoryError,               DtEditorProcessExitCode.InputFailedForOutOfMemory },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForTooManyPages,DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForTooManyPages },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoDataError,     DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoDataError },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForMemory,     DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForMemory },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForTooManyPages,       DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForTooManyPages },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoDataError,             DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoDataError },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForMemory,             DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForMemory },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoErrUnknown,     DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoErrUnknown },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoErrUnknown,    DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_BackgroundErrDoErrUnknown },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForOverPrinting,          DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForOverPrinting },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForPSError,               DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForPSError },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForPMError,              DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForPMError },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForAuthorizationError,   DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForAuthorizationError },
				{ DtCommandLineOutputResult.NG_OUTPUT_ECOSYSTEM_ErrDoForInternalProcessError, DtEditorProcessExitCode.NG_OUTPUT_ECOSYSTEM_ErrDoForInternalProcessError },
				{ DtCommandLineOutputResult.COMPLETE_PARTIALLY_IMPORT,              DtEditorProcessExitCode.OutputError },
				{ DtCommandLineOutputResult.PrintProcessError,                         DtEditorProcessExitCode.OutputError },
			};

		#endregion
	}

	/// <summary>
	/// Editorプロセス側でリモートオブジェクトを公開する
	/// </summary>
	public class CDtImportRemoteObject : MarshalByRefObject
	{
		#region プロパティ

		/// <summary>
		/// EditorProcessMainを取得する
		/// </summary>
		private static CDtEditorProcessMain EditorProcessMain
		{
			// Returns null when the current WPF Application is not a CDtEditorProcessMain,
			// including when there is no Application at all.
			get { return Application.Current as CDtEditorProcessMain; }
		}

		#endregion

		#region イベント

		/// <summary>
		/// リモート呼び出しの為にイベントハンドラを公開する
		/// </summary>
		public event EventHandler<CDtGetImportDataListEventArgs> GetImportDataListEventHandler;

		/// <summary>
		/// リモート呼び出しの為にイベントハンドラを公開する
		/// </summary>
		public event EventHandler<CDtImportEventArgs> ImportEventHandler;

		#endregion

		/// <summary>
		/// インポートデータリストを取得する
		/// </summary>
		/// <returns>インポートデータリスト</returns>
		public IList<CDtImportData> GetImportDataList()
		{
			IList<CDtImportData> result = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name );

				// A missing subscriber is an error, not an empty result, so a remote caller can
				// tell "nobody listening" from "no data".
				if ( this.GetImportDataListEventHandler == null )
				{
					throw new InvalidOperationException( "GetImportDataListEventHandlerが設定されていません" );
				}

				// イベント呼び出し
				var args = new CDtGetImportDataListEventArgs();
				// The handler runs synchronously on the remoting call's thread and returns its
				// answer by setting ImportDataList on args.
				this.GetImportDataListEventHandler( this, args );

				// Whatever the handler left in ImportDataList is returned, and that may be null if
				// the handler never set it.
				result = args.ImportDataList;
			}
			catch ( Exception e )
			{
				CDtDefines.Logger.LogErrorException( e );
				// Rethrown after logging, so the remote caller sees the original exception.
				throw;
			}
			finally
			{

				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result );
			}
			return result;
		}

		/// <summary>
		/// 引数を使用してインポート処理を呼び出す
		/// </summary>
		/// <param name="i_importTo">インポート先エディタ区分</param>
		/// <param name="i_filePath">インポートファイルのパス</param>
		/// <param name="i_chapterName">Chapter名</param>
		public void Import( string i_importTo, string i_filePath, string i_chapterName )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_filePath, i_chapterName );

				// As in GetImportDataList, a missing handler raises InvalidOperationException and
				// does not fail silently.
				if ( this.ImportEventHandler == null )
				{
					throw new InvalidOperationException( "ImportEventHandlerが設定されていません" );
				}

				// イベント呼び出し
				var args = new CDtImportEventArgs();
				args.ImportTo = i_importTo;
				args.FilePath = i_filePath;
				args.ChapterName = i_chapterName;
				// The handler runs synchronously, so Import returns to the remote caller only
				// after the handler has finished or thrown.
				this.ImportEventHandler( this, args );
			}
			catch ( Exception e )
			{
				CDtDefines.Logger.LogErrorException( e );
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name );
				
			}
		}

		#region Protected メソッド

		/// <summary>
		/// リモートオブジェクトの生存時間の制御、拡張を行うためのライフタイム サービス オブジェクトを取得します。
		/// </summary>
		/// <returns>リース</returns>

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure )]
		public override object InitializeLifetimeService()
		{
			System.Runtime.Remoting.Lifetime.ILease lease = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name );

				// デフォルトのリース(有効期間)を取得する
				lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

				// デフォルトの初期有効期間が設定されている場合のみ、5分が設定されているので
				// それを"∞"に変更
				if ( lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial )
				{
					// In .NET remoting, a zero InitialLeaseTime means the lease never expires, so
					// this object is not collected while clients are idle.
					lease.InitialLeaseTime = TimeSpan.Zero;
				}
			}
			catch ( Exception e )
			{
				CDtDefines.Logger.LogErrorException( e );
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", lease );
			}
			return lease;
		}

		/// <summary>
		/// 文字を作成
		/// </summary>
		/// <returns>文字</returns>
		public override string ToString()
		{
			// Adds nothing beyond the base text, because the object holds no state of its own
			// apart from its event subscribers.
			return String.Format( System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}", base.ToString() );
		}

		#endregion
	}

	/// <summary>
	/// インポートイベントで使用するイベント引数
	/// </summary>
	public class CDtImportEventArgs : EventArgs
	{
		#region プロパティ

		/// <summary>
		/// インポート先エディタ区分を設定,取得する。
		/// </summary>
		public string ImportTo { get; set; }

		/// <summary>
		/// ファイルパスを設定,取得する。
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// Chapter名を設定,取得する。
		/// </summary>
		public string ChapterName { get; set; }

		#endregion

		#region Public メソッド

		/// <summary>
		/// 文字を作成
		/// </summary>
		/// <returns>文字</returns>
		public override string ToString()
		{
			// ImportTo is not part of this text, so log lines that use it show only the file path
			// and chapter name.
			return String.Format( System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0} FilePath: {1}  ChapterName: {2}", base.ToString(), this.FilePath, this.ChapterName );
		}

		#endregion
	}

	/// <summary>
	/// インポートデータリスト取得イベントで使用するイベント引数
	/// </summary>
	public class CDtGetImportDataListEventArgs : EventArgs
	{
		#region プロパティ

		/// <summary>
		/// インポートデータリストを設定,取得する。
		/// </summary>
		public IList<CDtImportData> ImportDataList { get; set; }

		#endregion

		#region メソッド

		/// <summary>
		/// 文字を作成
		/// </summary>
		/// <returns>文字</returns>
		public override string ToString()
		{
			// The list is formatted with its own ToString, which for most IList types gives the
			// type name and not the items.
			return String.Format( System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0} ImportDataList: {1}", base.ToString(), this.ImportDataList );
		}

		#endregion
	}

	/// <summary>
	/// インポートデータ
	/// </summary>
	[Serializable]
	public class CDtImportData : EventArgs
	{
		#region プロパティ

		/// <summary>
		/// ドキュメント名
		/// </summary>
		public string DocumentName { get; set; }

		/// <summary>
		/// エディタID
		/// </summary>
		public string EditorID { get; set; }

		#endregion
		#region メソッド

		/// <summary>
		/// 文字を作成
		/// </summary>
		/// <returns>文字</returns>
		public override string ToString()
		{
			// Because the class is Serializable and not MarshalByRefObject, remoting sends copies,
			// so changes a remote caller makes do not reach this process.
			return String.Format( System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0} DocumentName: {1} EditorID: {2}",
				base.ToString(), this.DocumentName, this.EditorID );
		}

		#endregion
	}
}
