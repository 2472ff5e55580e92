/*
 * Runs prepress creation on a dedicated worker thread and feeds it jobs that describe the
 * document's chapters and pages. Setup has a required order: Initialize builds the
 * CDtPrepressCreator, then BeginBackgroundProcess creates the asynchronous controller and starts a
 * thread that hands the controller to the creator. After that, the job methods push work through
 * the controller, Abort signals a stop, and EndBackgroundProcess terminates the worker and waits
 * for it. m_pushTreePosition records the last chapter and page pushed, so AddTreeStructure sends
 * only what the document gained since then. SynchronousCreate runs the creator on the caller's
 * thread instead, and is refused while the controller is working.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Threading;

using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData
{
	/// <summary>
	/// プレプレス情報作成クラスバックグラウンド作成クラス
	/// </summary>
	internal class CDtBackgroundPrepressCreator : IDisposable
	{
		#region 定数(Constant)

		/// <summary>
		/// ログ出力用クラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtBackgroundPrepressCreator";

		/// <summary>
		/// バックグラウンドスレッド名称
		/// </summary>
		private const string BACKGROUND_THREAD_NAME = "Binder Prepress Worker Thread";

		#endregion


		#region メンバー変数(Member Variable)

		/// <summary>
		/// プレプレス情報作成クラス
		/// </summary>
		private CDtPrepressCreator m_prepressCreator;

		/// <summary>
		/// 非同期実行制御クラス
		/// </summary>
		private IDtAsynchronousController m_controller;

		/// <summary>
		/// 呼び出し先アプリケーションへの通知メソッドへのデリゲート
		/// </summary>
		private AsynchronousResponseCallback m_callback;

		/// <summary>
		/// 呼び出し先アプリケーションへの通知メソッドへのデリゲートの引数に入れるオブジェクト
		/// </summary>
		private Object m_callbackUserData;

		/// <summary>
		/// バックグラウンドスレッド
		/// </summary>
		private Thread m_backgroundThread;

		/// <summary>
		/// 最後にプッシュされたドキュメント構成位置
		/// </summary>
		private CDtCompositionPlace m_pushTreePosition;

		/// <summary>
		/// ドキュメント編集クラス
		/// </summary>
		private CDtDocumentStructureEditor m_editDocument;

		/// <summary>
		/// Disposeメソッドが呼ばれたかどうかを示すフラグ
		/// </summary>
		protected bool m_disposed;

		#endregion

	
		#region 公開メソッド(Public Method)

		/// <summary>
		/// CDtBackgroundPrepressCreatorクラスのデフォルトコンストラクタ
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public CDtBackgroundPrepressCreator()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.CDtBackgroundPrepressCreator", null);

				// Every field starts null, and the later null checks rely on this to see which
				// setup step has run. A non-null m_prepressCreator means Initialize has run, and a
				// non-null m_controller means the worker has been started.
				m_prepressCreator = null;
				m_controller = null;
				m_callback = null;
				m_callbackUserData = null;
				m_backgroundThread = null;
				m_pushTreePosition = null;
				m_editDocument = null;

			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.CDtBackgroundPrepressCreator", null);
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="i_binderFile">バインダーファイルクラス</param>
		/// <param name="i_binderLibrarySettings">実行環境設定クラス</param>
		/// <param name="i_defaultPaper">用紙</param>
		/// <param name="i_callback">呼び出し先アプリケーションへの通知メソッドへのデリゲート</param>
		/// <param name="i_callbackUserData">呼び出し先アプリケーションへの通知メソッドへのデリゲートの引数に入れるオブジェクト</param>
		/// <param name="i_deviceReadyEvent">デバイス状態監視用イベント</param>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void Initialize(
			CDtBinderFile i_binderFile,
			CDtBinderLibrarySettings i_binderLibrarySettings,
			PaperKind i_defaultPaper,
			AsynchronousResponseCallback i_callback,
			Object i_callbackUserData,
			WaitHandle i_deviceReadyEvent)
		{
			try
			{
				// The binder file is logged by its type name only; the other arguments are passed
				// to the logger as objects.
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtBackgroundPrepressCreator.Initialize",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					"CDtBinderFile",
					i_binderLibrarySettings,
					i_callback,
					i_callbackUserData,
					i_deviceReadyEvent);

				// Every public method starts with this check, so any call after Dispose throws
				// ObjectDisposedException.
				CheckExceptionDisposed();

				// Initialize works only once per instance. This check comes before the argument
				// checks, so a second call throws InvalidOperationException even when its
				// arguments are valid.
				if (m_prepressCreator != null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.Initialize");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				if (i_binderFile == null)
				{
					Exception exception = new ArgumentNullException("i_binderFile");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				if (i_binderLibrarySettings == null)
				{
					Exception exception = new ArgumentNullException("i_binderLibrarySettings");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				if (i_callback == null)
				{
					Exception exception = new ArgumentNullException("i_callback");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// Only the binder file, settings and callback are required; the user data and the
				// wait handle may be null. The callback and user data are stored here and only
				// reach a controller later, in BeginBackgroundProcess.
				m_callback = i_callback;
				m_callbackUserData = i_callbackUserData;
				// The editor kept here is what the structure jobs read from: the last position,
				// page counts, and the pages and chapters that get copied.
				m_editDocument = i_binderFile.EditDocument;

				// プレプレス情報作成クラスの作成と初期化処理をする
				m_prepressCreator = new CDtPrepressCreator(i_binderFile, i_binderLibrarySettings, i_defaultPaper);
				// The creator is marked active and given the device wait handle before any thread
				// uses it. A new m_pushTreePosition follows; if it reports IsInvalid, the first
				// AddTreeStructure starts from chapter 0.
				m_prepressCreator.IsActive = true;
				m_prepressCreator.DeviceReadyEvent = i_deviceReadyEvent;

				// 最後にプッシュした構成位置の作成
				m_pushTreePosition = new CDtCompositionPlace();
			}
			catch (Exception exception)
			{
				// The same pattern appears throughout: log the exception, then rethrow with a bare
				// throw so the original stack trace is kept.
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.Initialize", null);
			}
		}

		/// <summary>
		/// バックグラウンドスレッドを作成して開始する
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void BeginBackgroundProcess()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.BeginBackgroundProcess", null);

				CheckExceptionDisposed();

				// The worker needs a prior Initialize and cannot be started twice.
				// EndBackgroundProcess clears m_backgroundThread, which makes a restart possible.
				if (m_prepressCreator == null ||
					m_backgroundThread != null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.BeginBackgroundProcess");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// 非同期実行制御クラスを作成する
				m_controller = CDtPrepressCreator.CreateAsynchronousController(m_callback, m_callbackUserData);

				// スレッドを作成して開始する
				m_backgroundThread = new Thread(threadStarter);
				// IsBackground is left at its default of false, so this is a foreground thread and
				// keeps the process alive until it ends. EndBackgroundProcess or Dispose has to
				// stop it.
				m_backgroundThread.Name = BACKGROUND_THREAD_NAME;
				// The thread starts only after m_controller is assigned, because threadStarter
				// reads that field as soon as it runs.
				m_backgroundThread.Start();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.BeginBackgroundProcess", null);
			}
		}

		/// <summary>
		/// バックグラウンドスレッドを終了する
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void EndBackgroundProcess()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.EndBackgroundProcess", null);

				CheckExceptionDisposed();

				// The null test on m_controller below decides whether a worker exists. The
				// controller and the thread are assigned together in BeginBackgroundProcess, so
				// Join is only reached when a thread reference is present.
				if (m_prepressCreator == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.EndBackgroundProcess");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// スレッドが存在したら
				if (m_controller != null)
				{
					// スレッドを終了させて、終了するまで待つ
					m_controller.DoTerminate();
					// Join blocks the caller until threadStarter returns, including its dispatcher
					// shutdown. The controller is disposed only after this point, so the worker
					// never sees a disposed controller.
					m_backgroundThread.Join();
				}

				if (m_controller != null)
				{
					m_controller.Dispose();
				}
				// Clearing both fields makes IsRunningBackgroundProcess return false and allows
				// BeginBackgroundProcess again. If no worker was started, the method just clears
				// the fields and returns without error.
				m_controller = null;

				m_backgroundThread = null;
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.EndBackgroundProcess", null);
			}
		}

		/// <summary>
		/// バックグラウンド作成を実行中か判定する
		/// </summary>
		/// <returns>true：実行中、false：実行中ではない</returns>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public bool IsRunningBackgroundProcess()
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.IsRunningBackgroundProcess", null);

				CheckExceptionDisposed();

				// Running means only that a thread reference exists, from BeginBackgroundProcess
				// until EndBackgroundProcess. The thread's liveness and the controller's IsWorking
				// are not consulted.
				result = (m_backgroundThread != null);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.IsRunningBackgroundProcess", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// プレプレス情報作成クラスが持つドキュメント設定を更新する
		/// 非同期実行制御クラスの実行中には行わない
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void UpdateDocumentSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.UpdateDocumentSettings", null);

				CheckExceptionDisposed();

				// Both settings updates and user-data updates need a started controller that is
				// idle.
				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.UpdateDocumentSettings");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// Once the creator's settings are updated, the document's current last position is
				// copied into m_pushTreePosition. A following AddTreeStructure then treats
				// everything up to that point as already pushed and sends only chapters and pages
				// added later.
				if (m_controller.IsWorking())
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.UpdateDocumentSettings");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// ドキュメント設定を更新する
				m_prepressCreator.UpdateDocumentSettings();

				// 最後のドキュメント構成位置を取得する
				CDtCompositionPlace lastPostion = m_editDocument.GetLastPosition();

				// 最後にプッシュしたツリー位置情報の章番号にコピー
				m_pushTreePosition.ChapterIndex = lastPostion.ChapterIndex;
				// 最後にプッシュしたツリー位置の章番号が持つページ番号にコピー
				m_pushTreePosition.PageIndex = lastPostion.PageIndex;
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.UpdateDocumentSettings", null);
			}
		}

		/// <summary>
		/// 非同期実行制御クラスの呼び出し先アプリケーションへの通知メソッドへのデリゲートの引数として入れるオブジェクトを更新する
		/// </summary>
		/// <param name="i_callbackUserData">コールバック関数のパラメータ</param>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void UpdateCallbackUserData(Object i_callbackUserData)
		{
			// This method has no catch block. Its exceptions pass up without the LogErrorException
			// entry the other methods write; only the LogError lines before each throw are logged.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.UpdateCallbackUserData", "Argument1 = {0}", i_callbackUserData);

				CheckExceptionDisposed();

				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.UpdateCallbackUserData");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// The new user data goes both into the field and into the running controller, so
				// callbacks after this call receive it.
				if (m_controller.IsWorking())
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.UpdateCallbackUserData");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// セットされているオブジェクトがあれば不要になったので解放する
				if (m_callbackUserData != null)
				{
					m_callbackUserData = null;		// C#では要らないが・・
				}

				// ユーザーデータの設定
				m_callbackUserData = i_callbackUserData;

				// 非同期実行制御クラスのをユーザーデータを更新する
				m_controller.UpdateCallbackUserData(m_callbackUserData);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.UpdateCallbackUserData", null);
			}
		}

		/// <summary>
		/// 非同期でプレプレス情報の作成を開始する指示を出す
		/// </summary>
		/// <param name="i_currentTreePosition">現在のドキュメント構成位置</param>
		/// <param name="i_prepressList">アプリケーション側で作成したプレプレス情報</param>
		/// <exception langword="Exception"></exception>
		/// <exception langword="ArgumentNullException"></exception>
		/// <returns></returns>
		public void StartCreate(
			CDtCompositionPlace i_currentTreePosition,
			List<CDtPrepress> i_prepressList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtBackgroundPrepressCreator.StartCreate",
					"Argument1 = {0} : Argument2 = {1}",
					i_currentTreePosition,
					i_prepressList);

				CheckExceptionDisposed();

				// The prepress list is not checked. A null list is stored as the job's data as is;
				// only the position is required.
				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.StartCreate");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (i_currentTreePosition == null)
				{
					Exception exception = new ArgumentNullException("i_currentTreePosition");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// The job goes through pushJob. For a StartCreate job, pushJob only forwards it to
				// the controller; m_pushTreePosition moves only for AddPage and AddChapter jobs.
				CDtAsynchronousJobData jobData = new CDtAsynchronousJobData();
				jobData.Kind = DtAsynchronousJobKind.StartCreate;
				jobData.TreePosition = new CDtTreePosition(i_currentTreePosition);
				jobData.Data = i_prepressList;

				// ジョブにプッシュする
				pushJob(jobData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.StartCreate", null);
			}
		}

		/// <summary>
		/// ドキュメントが持つ直前の最後のドキュメント構成位置まで非同期でプレプレス情報を作成する
		/// ドキュメントが入力状態で印刷ボタンを押す前に呼び出す
		/// 呼び出し前にStartCreateメソッドを開始する
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void AddTreeStructure()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.AddTreeStructure", null);

				CheckExceptionDisposed();

				// Unlike UpdateDocumentSettings, this method does not check IsWorking, so
				// structure can be added while the worker is busy.
				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.AddTreeStructure");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// ツリー構成を追加する
				pushIncreasedTreeStructureJob();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.AddTreeStructure", null);
			}
		}

		/// <summary>
		/// 非同期でプレプレス情報の作成を終了する指示を出す
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void FinishCreate()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.FinishCreate", null);

				CheckExceptionDisposed();

				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.FinishCreate");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// A FinishCreate job carries neither a position nor data.
				CDtAsynchronousJobData jobData = new CDtAsynchronousJobData();
				jobData.Kind = DtAsynchronousJobKind.FinishCreate;
				jobData.TreePosition = null;
				jobData.Data = null;
				// ジョブにプッシュする
				pushJob(jobData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.FinishCreate", null);
			}
		}


		/// <summary>
		/// 非同期でプレプレス情報の再作成を開始する指示を出す
		/// </summary>
		/// <param name="i_reasonReCreate">プレプレス情報再作成の理由</param>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void StartReCreate(DtReasonReCreate i_reasonReCreate)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.StartReCreate", null);

				CheckExceptionDisposed();

				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.StartReCreate");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// caller shouldn't use DtReasonReCreate.None
				if (i_reasonReCreate == DtReasonReCreate.None)
				{
					throw new ArgumentException("i_reasonReCreateの値が不正");
				}

				// The reason value is stored, boxed, as the job's data. Because None was rejected
				// above, every StartReCreate job carries a concrete reason.
				CDtAsynchronousJobData jobData = new CDtAsynchronousJobData();
				jobData.Kind = DtAsynchronousJobKind.StartReCreate;
				jobData.TreePosition = null;
				jobData.Data = i_reasonReCreate;

				// ジョブにプッシュする
				pushJob(jobData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.StartReCreate", null);
			}
		}

		/// <summary>
		/// 非同期でのプレプレス情報作成を中止する命令を出す
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		public void Abort()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.Abort", null);

				CheckExceptionDisposed();

				if (m_controller == null)
				{
					Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.Abort");

					CDtDefines.LOGGER.LogError("{0}", exception.Message);

					throw exception;
				}

				// 作成を中止する命令を出す
				m_controller.DoAbort();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.Abort", null);
			}
		}

		/// <summary>
		/// プレプレス情報を作成する
		/// 処理が終わるまで待つ
		/// </summary>
		/// <param name="i_forced">強制的に作成するかどうか</param>
		/// <param name="i_lastTreePosition">最後に取るドキュメント構成位置</param>
		/// <param name="i_completedDocument">設定用データの作成の完了をドキュメントクラスにするかどうか</param>
		/// <exception langword="Exception"></exception>
		/// <returns>プレプレス情報クラスの読み取り専用リスト</returns>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public ReadOnlyCollection<CDtPrepress> SynchronousCreate(
			bool i_forced,
			CDtCompositionPlace i_lastTreePosition,
			bool i_completedDocument)
		{
			ReadOnlyCollection<CDtPrepress> prepressList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.SynchronousCreate", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_forced, i_lastTreePosition, i_completedDocument);

				CheckExceptionDisposed();

				// A synchronous run is allowed with no worker started at all (controller null).
				// With a worker, it is allowed only while the controller is idle. Initialize must
				// have run, since m_prepressCreator is used below without a null check.
				if (m_controller != null)
				{
					if (m_controller.IsWorking())
					{
						Exception exception = new InvalidOperationException("CDtBackgroundPrepressCreator.SynchronousCreate");

						CDtDefines.LOGGER.LogError("{0}", exception.Message);

						throw exception;
					}
				}

				CDtTreePosition treePosition = new CDtTreePosition(i_lastTreePosition);

				// The creator does the work on the caller's thread. Its read-only result is
				// returned directly and is also logged in the finally block.
				prepressList = m_prepressCreator.Create(i_forced, treePosition, i_completedDocument);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.SynchronousCreate", "Return = {0}", prepressList);
			}

			return prepressList;
		}

		/// <summary>
		/// 自クラスの文字情報を返します。
		/// </summary>
		/// <returns></returns>
		public override String ToString()
		{
			// Only the base type's text is shown; none of the instance state is included.
			return String.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}",
				base.ToString());
		}

		#endregion


		#region 内部メソッド(Internal Method)
		#endregion


		#region 公開プロパティ(Public Property)
		#endregion

	
		#region 内部プロパティ(Internal Property)
		#endregion


		#region プライベートメソッド(Private Method)

		/// <summary>
		/// バックグラウンドスレッドでプレプレス情報の非同期作成を実行する
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		private void threadStarter()
		{
			// This runs on the worker thread. BeginAsynchronousCreate is given the same controller
			// that the job methods push into, and EndBackgroundProcess's Join waits for this
			// method to finish.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtBackgroundPrepressCreator.threadStarter", null);

				m_prepressCreator.BeginAsynchronousCreate(m_controller);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				// Rethrowing here lets the exception escape the thread's entry method, because no
				// caller on this thread catches it.
				throw;
			}
			finally
			{
				// Windowsのメッセージ処理をシャットダウンするように、Dispatcherへ通知する
				Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);

				// メッセージポンプを動作させる、BeginInvokeShutdownしないと終了しない。
				Dispatcher.Run();

				// By the time this line runs, Dispatcher.Run has processed the shutdown queued
				// just before it and returned. The dispatcher that CurrentDispatcher set up for
				// this thread is therefore shut down before the thread exits.
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBackgroundPrepressCreator.threadStarter", null);
			}
		}

		/// <summary>
		/// 非同期実行用ジョブをプッシュする
		/// </summary>
		/// <param name="i_job">非同期実行用ジョブ</param>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		private void pushJob(CDtAsynchronousJobData i_job)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtBackgroundPrepressCreator.pushJob", "Argument1 = {0}", i_job);

				// ジョブをプッシュ
				m_controller.PushJob(i_job);

				// The marker moves only after PushJob succeeds, so a failed push leaves it where
				// it was. An AddPage job for chapter 1, page 3 sets the marker to (1, 3).
				if (i_job.Kind == DtAsynchronousJobKind.AddPage)
				{
					m_pushTreePosition.ChapterIndex = ((CDtTreePosition)i_job.TreePosition).ChapterIndex;
					m_pushTreePosition.PageIndex = ((CDtTreePosition)i_job.TreePosition).PageIndex;
				}
				else if (i_job.Kind == DtAsynchronousJobKind.AddChapter)
				{
					// For an AddChapter job, the marker moves to the chapter's last page. A
					// chapter of 5 pages at index 2 gives (2, 4); an empty chapter gives (2,
					// INVALID_INDEX). A job without a CDtChapter is rejected here, but only after
					// the controller has already received it.
					CDtChapter chapter = i_job.Data as CDtChapter;

					if (chapter != null)
					{
						m_pushTreePosition.ChapterIndex = ((CDtTreePosition)i_job.TreePosition).ChapterIndex;
						if (chapter.Pages.Count > 0)
						{
							m_pushTreePosition.PageIndex = chapter.Pages.Count - 1;
						}
						else
						{
							m_pushTreePosition.PageIndex = CDtCompositionPlace.INVALID_INDEX;
						}
					}
					else
					{
						Exception exception = new ArgumentNullException("i_job", "chapter is null");

						CDtDefines.LOGGER.LogError("{0}", exception.Message);

						throw exception;
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBackgroundPrepressCreator.pushJob", null);
			}
		}

		/// <summary>
		/// 非同期実行用ジョブをプッシュする
		/// </summary>
		/// <param name="i_treePosition">ドキュメント構成位置</param>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		private void pushTreeStructureJob(CDtCompositionPlace i_treePosition)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtBackgroundPrepressCreator.pushTreeStructureJob", "Argument1 = {0}", i_treePosition);

				// An invalid position pushes nothing and raises no error.
				CDtTreePosition treePosition = new CDtTreePosition(i_treePosition);

				if (!treePosition.IsInvalid)
				{
					CDtAsynchronousJobData asynchronousJobData = null;

					if (treePosition.PageIndex != CDtCompositionPlace.INVALID_INDEX)
					{
						// A position with a page index sends a Copy() of that one page as an
						// AddPage job. A position without one sends a Copy() of the whole chapter
						// as an AddChapter job. The page is looked up by the incoming composition
						// place, and the chapter by its index.
						CDtPage page = m_editDocument.GetPage(i_treePosition).Copy() as CDtPage;
						asynchronousJobData = new CDtAsynchronousJobData(DtAsynchronousJobKind.AddPage, treePosition, page);
					}
					else
					{
						CDtChapter chapter = m_editDocument.GetChapter(treePosition.ChapterIndex).Copy() as CDtChapter;
						asynchronousJobData = new CDtAsynchronousJobData(DtAsynchronousJobKind.AddChapter, treePosition, chapter);
					}
					// ジョブにプッシュする
					pushJob(asynchronousJobData);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBackgroundPrepressCreator.pushTreeStructureJob", null);
			}
		}

		/// <summary>
		/// 最後に非同期実行用ジョブにプッシュした位置の読み込み候補のドキュメント構成位置からドキュメントが持つ最後のドキュメント構成位置までを前から順番に非同期実行用ジョブにプッシュする
		/// 非同期実行制御クラスの引数に取るドキュメント構成位置を無効な区分にすると、ドキュメントが持つ読み込み候補のドキュメント構成位置から非同期実行用ジョブにプッシュしてしまう
		/// 非同期実行用ジョブのプッシュ推奨開始位置を使用した計算では、非同期での読み込み候補のドキュメント構成位置から読み込み候補のドキュメント構成位置までのドキュメント構成位置をキャッシュ上で保持する
		/// </summary>
		/// <exception langword="Exception"></exception>
		/// <returns></returns>
		private void pushIncreasedTreeStructureJob()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtBackgroundPrepressCreator.pushIncreasedTreeStructureJob", null);

				// Nothing is pushed unless the document's last position is greater than the
				// marker. Repeated calls with no document growth therefore do nothing.
				CDtCompositionPlace lastPosition = m_editDocument.GetLastPosition();

				// 最後に非同期実行用ジョブにプッシュした位置より最後の位置が大きければ
				if (lastPosition.CompareTo(m_pushTreePosition) > 0)
				{
					CDtCompositionPlace readTreePosition = new CDtCompositionPlace();

					// 最後に非同期実行用ジョブにプッシュした位置が無効ならドキュメントが持つ最初のドキュメント構成位置から非同期実行用ジョブにプッシュするのためドキュメント構成位置を0にする
					if (m_pushTreePosition.IsInvalid)
					{
						// When nothing valid has been pushed yet, the read start is chapter 0 with
						// no page index, so the scan covers the document from its first chapter.
						readTreePosition.ChapterIndex = 0;
						readTreePosition.PageIndex = CDtCompositionPlace.INVALID_INDEX;
					}
					else
					{
						// The page count of the marker's chapter decides whether that chapter is
						// complete or still has pages after the marker.
						Int32 pageCount = m_editDocument.GetChapter(m_pushTreePosition.ChapterIndex).GetPageCount();

						// 最後に非同期実行用ジョブにプッシュした位置の章が持つページ数 - 1と、最後に非同期実行用ジョブにプッシュした位置の章が持つページ番号が一致すれば
						if (m_pushTreePosition.PageIndex == pageCount - 1)
						{
							// 最後に非同期実行用ジョブにプッシュした位置の章が持つ次の章から非同期実行用ジョブにプッシュするためドキュメント構成位置を最後に非同期実行用ジョブにプッシュした位置の章番号+1にすると、ページ番号は無効にする
							readTreePosition.ChapterIndex = m_pushTreePosition.ChapterIndex + 1;
							// Example: the marker is (0, 2) and chapter 0 has 3 pages, so 2 == 3 -
							// 1. The read start becomes (1, INVALID_INDEX), and the loop begins
							// with chapter 1 as a whole-chapter job.
							readTreePosition.PageIndex = CDtCompositionPlace.INVALID_INDEX;
						}
						else
						{
							// 最後に非同期実行用ジョブにプッシュした位置の次のページから非同期実行用ジョブにプッシュするためドキュメント構成位置を最後に非同期実行用ジョブにプッシュした位置にすると、ページ番号は最後に非同期実行用ジョブにプッシュした位置のページ番号+1にする
							readTreePosition.ChapterIndex = m_pushTreePosition.ChapterIndex;
							// Example: the marker is (0, 2) and chapter 0 has 5 pages. The read
							// start becomes (0, 3), and the loop below pushes pages 3 and 4 of
							// chapter 0 one at a time.
							readTreePosition.PageIndex = m_pushTreePosition.PageIndex + 1;
						}
					}

					// ドキュメント構成位置作成する
					CDtCompositionPlace treePosition = new CDtCompositionPlace(readTreePosition.ChapterIndex, 0);
					// 作成したドキュメント構成位置の章番号が最後のドキュメント構成位置の章番号以下の間繰り返す
					while (treePosition.ChapterIndex <= lastPosition.ChapterIndex)
					{
						// 作成したドキュメント構成位置の章番号とプレプレスのが持つ最後に非同期実行のキューへ詰めた場所クラスの章番号が一致していたら
						if (treePosition.ChapterIndex == m_pushTreePosition.ChapterIndex)
						{
							// ドキュメント構成位置を非同期実行用ジョブにプッシュする最初のページに合わせる
							treePosition.PageIndex = readTreePosition.PageIndex;

							// 作成したドキュメント構成位置の章が持つページ数
							Int32 pageCount = m_editDocument.GetChapter(treePosition.ChapterIndex).GetPageCount();

							// 作成したドキュメント構成位置のページ番号がドキュメントが持つ最後のドキュメント構成位置の章が持つページ数の間繰り返す
							while (treePosition.PageIndex < pageCount)
							{
								// ドキュメント構成位置による位置情報を非同期実行用ジョブにプッシュする
								pushTreeStructureJob(treePosition);
								// Each push moves the marker through pushJob, but only its page
								// index changes, not its chapter. The next chapter therefore no
								// longer matches the marker's chapter and is sent whole.
								treePosition.PageIndex++;
							}
						}
						else
						{
							// ページ番号を無効にして章情報をプッシュする
							treePosition.PageIndex = CDtCompositionPlace.INVALID_INDEX;
							// A whole-chapter push moves the marker to that chapter's last page.
							// The chapter comparison then fails again for the next chapter, so
							// every later chapter up to the last one is also pushed whole.
							pushTreeStructureJob(treePosition);
						}
						// 次の章を取る
						treePosition.ChapterIndex++;
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBackgroundPrepressCreator.pushIncreasedTreeStructureJob", null);
			}
		}

		/// <summary>
		/// 破棄済みの場合にObjectDisposedExceptionをスローする
		/// </summary>
		/// <exception langword="ObjectDisposedException"></exception>
		protected void CheckExceptionDisposed()
		{
			// m_disposed is set only in the finally block of Dispose(bool), so calls made from
			// inside Dispose still pass this check.
			if (m_disposed)
			{
				Exception exception = new ObjectDisposedException("CDtBackgroundPrepressCreator.CheckExceptionDisposed");

				CDtDefines.LOGGER.LogError("{0}", exception.Message);

				throw exception;
			}
		}
		#endregion

	
		#region IDisposableインターフェース実装メソッド(IDisposable Interface Implemantation Method)

		/// <summary>
		/// ディスポーザブル
		/// </summary>
		/// <exception langword="Exception"></exception>
		public void Dispose()
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.Dispose", null);

			// The real release happens in Dispose(true); suppressing finalization afterwards keeps
			// the release from running a second time.
			Dispose(true);

			GC.SuppressFinalize(this);
		
			CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.Dispose", null);
		}

		/// <summary>
		/// ディスポーザブル
		/// </summary>
		/// <param name="i_disposing">マネージドリソースも解放する場合、true</param>
		/// <exception langword="Exception"></exception>
		protected virtual void Dispose(bool i_disposing)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtBackgroundPrepressCreator.Dispose", "Argument1 = {0}", i_disposing);

			try
			{
				if (!m_disposed)
				{
					if (i_disposing)
					{
						// EndBackgroundProcess is called while m_disposed is still false, so its
						// own disposed check passes. It terminates and joins the worker before the
						// creator is released.
						if (m_backgroundThread != null)
						{
							if (m_controller != null)
							{
								EndBackgroundProcess();
							}
							m_backgroundThread = null;
						}

						// プレプレス情報作成クラスを解放する
						if (m_prepressCreator != null)
						{
							// The creator is disposed only after the worker has been joined, so
							// the worker thread is no longer using it.
							m_prepressCreator.Dispose();

							m_prepressCreator = null;
						}

						// 非同期実行制御クラスを解放する
						if (m_controller != null)
						{
							// After EndBackgroundProcess, the controller is already null. This
							// branch releases a controller only when EndBackgroundProcess did not
							// run.
							m_controller.Dispose();

							m_controller = null;
						}

						// 呼び出し先アプリケーションへの通知メソッドへのデリゲートを解放する
						if (m_callback != null)
						{
							m_callback = null;		// C#では要らないが・・
						}

						// 呼び出し先アプリケーションへの通知メソッドへのデリゲートの引数に入れるオブジェクトを解放する
						if (m_callbackUserData != null)
						{
							m_callbackUserData = null;		// C#では要らないが・・
						}

						// 最後にプッシュしたツリー位置を解放する
						if (m_pushTreePosition != null)
						{
							m_pushTreePosition = null;		// C#では要らないが・・
						}

						// ドキュメント情報クラスを解放する
						if (m_editDocument != null)
						{
							m_editDocument = null;		// C#では要らないが・・
						}
					}
				}
			}
			finally
			{
				// The flag is set even if an earlier step throws. Later calls then get
				// ObjectDisposedException, and a second Dispose releases nothing. Dispose(false)
				// also sets the flag without releasing anything.
				m_disposed = true;

				CDtDefines.LOGGER.LogFunctionEnd("CDtBackgroundPrepressCreator.Dispose", null);
			}
		}
		#endregion

	
		#region インナークラス(Innner Class)
		#endregion
	}
}
