/*
 * Runs the fax job monitor. Run records the launch arguments and the main thread's dispatcher,
 * hooks session-end and launcher-exit events, starts a database manager on its own STA thread,
 * starts the history importer, and arms a one-minute recovery timer. The database manager calls
 * back into recieveRequest, which starts or stops the importer, ends the monitor on a quit
 * message, and sends other messages back. Importer history events become add-document or
 * update-document messages sent through that same manager. Whenever m_lockStop is held together
 * with m_lockImporter or m_lockDBMgr, it is taken first. Once stop sets m_bStopped, no later
 * importer or manager start goes ahead.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Threading;
using System.Threading;
using Selnevel.iW.FaxSendLog.JobMonitor.Utility;
using Selnevel.elroVo.DMS.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Microsoft.Win32;
using Selnevel.elroVo.JobManager.Import;
using System.Globalization;

namespace Selnevel.iW.FaxSendLog.JobMonitor
{
	/// <summary>
	/// Job Monitor (for FaxSendLog)
	/// </summary>
	class CIwJobMonitor
	{
		#region Filed
		/// <summary>
		/// ブラウザから起動したかを判定するかフラグ
		/// </summary>
		private bool m_isRunByBrowser = false;

		/// <summary>
		/// ブラウザプロセス名
		/// </summary>
		private const string BROWSER_PROCESS_NAME = "elroVo.Browser.MainBrowser";

		/// <summary>
		/// 契約情報の妥当性を判定するフラグ
		/// </summary>
		private bool m_isValidLicense = false;

		/// <summary>
		/// 起動引数
		/// </summary>
		private String[] m_args;

		/// <summary>
		/// メインスレッドのディスパッチャ
		/// </summary>
		private Dispatcher m_mainDispatcher;

		/// <summary>
		/// ImporterMainヒストリーイベント
		/// </summary>
		private EventHandler<CDtHistoryEventArgs> m_historyEventHandler = null;

		/// <summary>
		/// ライブラリパス
		/// </summary>
		private String m_libraryPath;

		/// <summary>
		/// ライブラリキーパス
		/// </summary>
		private String m_libraryKey;

		/// <summary>
		/// ライブラリ種別
		/// </summary>
		private String m_libraryType;

		/// <summary>
		/// データベースマネージャ
		/// </summary>
		private CDtDBManager m_dbManager = null;

		/// <summary>
		/// データベースマネージャスレッド
		/// </summary>
		private Thread m_dbManagerThread = null;

		/// <summary>
		/// データベースマネージャスレッド名
		/// </summary>
		private const string DBMANAGER_THREAD_NAME = "JobMonitorDBMgrThread";

		/// <summary>
		/// データベースマネージャ生成ロック
		/// </summary>
		private Object m_lockDBMgr = new Object();

		/// <summary>
		/// インポーター操作ロック
		/// </summary>
		private Object m_lockImporter = new Object();

		/// <summary>
		/// 終了処理ロック
		/// </summary>
		private Object m_lockStop = new Object();

		/// <summary>
		/// 終了したかを示すフラグ
		/// </summary>
		private bool m_bStopped = false;

		/// <summary>
		/// インポーターの強制呼び出しのタイマー
		/// </summary>
		private System.Threading.Timer m_timer = null;

		/// <summary>
		/// タイマーの間隔(ms)
		/// </summary>
		private const int TIMER_INTERVAL = 60000; //60秒

		/// <summary>
		/// セッション終了を実行するかのフラグ(プロセス強制終了を抑止する)
		/// </summary>
		private bool m_isExecuteSessionEnding = false;
		#endregion

		#region Constructor
		/// <summary>
		/// ジョブモニタ初期化
		/// </summary>
		public CIwJobMonitor()
		{
			CIwJobMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
			CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}
		#endregion

		#region Public
		/// <summary>
		/// 実行処理
		/// </summary>
		/// <param name="args">起動引数</param>
		public void Run(String[] args)
		{
			// Only a two-element array is formatted into the log entry. Anything else is logged as
			// invalid arguments.
			CIwJobMonitorConstants.Logger.LogFunctionStart(
				 MethodBase.GetCurrentMethod().Name
				,"args=[{0}]"
//PRQA S 3469 L1
				,new object[1]{args != null && args.Length == 2 ? string.Format(CultureInfo.InvariantCulture,"id:{0}, handle:{1}",args[0],args[1]) : "invalid arguments."});
//PRQA L:L1
			// 依頼元プロセスをクラス変数に保持
			m_args = args;

            // メインスレッドのディスパッチャを保持
            m_mainDispatcher = Dispatcher.CurrentDispatcher;

			// 起動引数のプロセスが終了したら終了処理を行うよう登録
			setSessionEndingEvent();
			// This parses args[0] as the id of the launching process, so a missing or non-numeric
			// first argument throws here, before the database manager or importer is started.
			setProcessExitedEvent(args);
				
			// DBマネージャ起動
			startDBManager(false);

			// インポーター起動
			startImporter();

			//タイマー設定
			setTimer();

			CIwJobMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}
		#endregion

		/// <summary>
		/// ブラウザから起動されたかを判定する
		/// </summary>
		/// <returns></returns>
		private bool isRunByBrowser()
		{
			// Only a true result is cached in m_isRunByBrowser. When the parent is not the
			// browser, or the lookup throws (for example because that process has exited), the
			// check runs again on every call and returns false.
			try
			{
				// 判定済みならフラグを返す
				if (m_isRunByBrowser)
				{
					return m_isRunByBrowser;
				}

				// 親プロセスがブラウザかを判定
				if (Process.GetProcessById(int.Parse(m_args[0],CultureInfo.CurrentCulture)).ProcessName.Equals(
						BROWSER_PROCESS_NAME, StringComparison.OrdinalIgnoreCase))
				{
					// ブラウザから起動される場合はtrue
					m_isRunByBrowser = true;
				}
			}
			catch(Exception ex)
			{
				CIwJobMonitorConstants.Logger.LogErrorException(ex);
			}
			
			return m_isRunByBrowser;
		}

		/// <summary>
		/// FaxLibライセンスの検査を行う
		/// </summary>
		/// <returns></returns>
		private bool isValidLicense()
		{
			// 判定済みならフラグを返す
			if (m_isValidLicense)
			{
				// A false value is never cached, so an invalid license is queried again through
				// CDtStartCheck each time the importer is started.
				return m_isValidLicense;
			}

			// ライセンス判定
			m_isValidLicense = CDtStartCheck.IsValidFaxLibLicense();

			return m_isValidLicense;
		}

		/// <summary>
		/// ライブラリ情報を取得する
		/// </summary>
		/// <returns>ライブラリ情報の妥当性</returns>
		private bool setLibraryInfo()
		{
			// Reads the fax library path, the key obtained from that path, and the library type.
			// Returns false if any of the three is null or empty. The fields keep whatever was
			// read, so historyEventHandler calls this again on its next event.
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
			bool bRet = true;

			// ライブラリ情報を取得
			m_libraryPath = CIwProcessHelper.GetFaxLibraryPath();
			m_libraryKey = CIwProcessHelper.GetFaxLibraryKey(m_libraryPath);
			m_libraryType = CIwProcessHelper.GetFaxLibraryType();

			// ライブラリ情報の整合性チェック
			if (string.IsNullOrEmpty(m_libraryPath) || string.IsNullOrEmpty(m_libraryKey) || string.IsNullOrEmpty(m_libraryType))
			{
				// ライブラリ情報が取得できない場合は、インポーターの設定を行わない
				bRet = false;
			}
		
			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(
				 MethodBase.GetCurrentMethod().Name
				,"result=[{0}], m_libraryPath={1}, m_libraryKey={2}, m_libraryType={3}"
				,new object[4]{bRet.ToString(),m_libraryPath,m_libraryKey,m_libraryType});

			return bRet;
		}

		/// <summary>
		/// ライブラリ情報を初期化する
		/// </summary>
		private void resetLibraryInfo()
		{		
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

			// Clearing all three fields makes the next history event reload them through
			// setLibraryInfo.
			this.m_libraryPath = null;
			this.m_libraryKey = null;
			this.m_libraryType = null;

			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// タイマーの開始
		/// </summary>
		private void setTimer()
		{
			// タイマー
			m_timer = new System.Threading.Timer(timerCallback);
			// 1分間隔でタイマーを起動する
			m_timer.Change(TIMER_INTERVAL, TIMER_INTERVAL);

		}

		/// <summary>
		/// タイマーハンドラー
		/// </summary>
		/// <param name="i_obj">引数未使用</param>
		private void timerCallback(object i_obj)
		{
			// DBマネージャ起動
			startDBManager(true);
		}

		/// <summary>
		/// インポーター起動
		/// </summary>
		private void startImporter()
		{
			// Holding m_lockStop for the whole start means stop cannot run in the middle of it. A
			// start requested after stop has set m_bStopped returns without touching the importer.
			lock (m_lockStop)
			{
				if (m_bStopped)
				{
					return;
				}

				lock (m_lockImporter)
				{
					try
					{
						CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

						// The importer is skipped in two cases: when launched from the browser
						// without a valid license, or when CDtStartCheck reports the registry key
						// missing. The work is wrapped as an action for the main thread's
						// dispatcher because recieveRequest calls this from the database manager
						// thread.
						Action action = () =>
						{
							//FaxLib契約が無ければインポーターを起動しない
							if (isRunByBrowser() && !isValidLicense())
							{
								// ログ出力は冗長するため行わない
								return;
							}

							// プラットフォームの対照表が存在しない場合はインポータメインを動作させない
							if (CDtStartCheck.IsExistRegistryKey())
							{
								// ヒストリーイベントを登録しインポーターを起動する
								if (this.m_historyEventHandler == null)
								{
									// The handler is subscribed only once, so repeated
									// HistoryStart messages restart the importer without adding
									// duplicate subscriptions. stopImporter unsubscribes it and
									// clears the field.
									this.m_historyEventHandler = new EventHandler<CDtHistoryEventArgs>(this.historyEventHandler);
									CDtImporterMain.GetInstance().HistoryEvent += m_historyEventHandler;
								}
								CDtImporterMain.GetInstance().Start(null);
							}
						};

						// Invoke blocks this thread, still holding both locks, until the main
						// thread has run the action. When called from Run on the main thread, the
						// action runs directly. Exceptions it rethrows are logged below and not
						// passed on.
						this.m_mainDispatcher.Invoke(action);
					}
					catch (Exception ex)
					{
						CIwJobMonitorConstants.Logger.LogErrorException(ex);
					}
					finally
					{
						CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
					}
				}
			}
		}

		/// <summary>
		/// インポーター停止
		/// </summary>
		private void stopImporter()
		{
			// Takes only m_lockImporter, not m_lockStop, so it runs even after the monitor has
			// stopped. Both a HistoryStop message and stop come through here.
			lock (m_lockImporter)
			{
				try
				{
					CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

					// ライブラリ情報を初期化する
					this.resetLibraryInfo();

					// インポーターのヒストリーイベントを外す
					if (this.m_historyEventHandler != null)
					{
						// Unsubscribing before Stop means history events raised while the importer
						// shuts down are no longer turned into database messages.
						CDtImporterMain.GetInstance().HistoryEvent -= m_historyEventHandler;
						this.m_historyEventHandler = null;
					}

					// インポーターメイン停止
					CDtImporterMain.GetInstance().Stop();
				}
				catch (Exception ex)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(ex);
				}
				finally
				{
					CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
				}
			}
		}
	
		/// <summary>
		/// DBマネージャ起動
		/// </summary>
		/// <param name="i_restart">再起動かどうか</param>
		private void startDBManager(bool i_restart)
		{
			// Serves both the first start from Run and the timer's recovery starts. A thread is
			// created only when m_dbManagerThread is null, which runDBManager arranges when its
			// manager ends, so each timer tick while a manager is running does nothing.
			lock(m_lockStop)
			{
				if (m_bStopped)
				{
					return;
				}

				lock (m_lockDBMgr)
				{
					if (this.m_dbManagerThread == null)
					{
						try
						{
							CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

							if(i_restart)
							{
								CIwJobMonitorConstants.Logger.LogError("recovery start dbmanager.");
							}

							// The wait handle makes this method return only after the new thread
							// has unpacked its arguments. runDBManager sets it before upgrading or
							// creating the manager, so m_dbManager may still be null when this
							// returns.
							using (EventWaitHandle setupped = new EventWaitHandle(false,EventResetMode.ManualReset))
							{
								// スレッド起動
								this.m_dbManagerThread = new Thread(this.runDBManager);
								this.m_dbManagerThread.Name = CIwJobMonitor.DBMANAGER_THREAD_NAME;
                                this.m_dbManagerThread.SetApartmentState(ApartmentState.STA);
								// As a background thread it does not keep the process alive once
								// the application shuts down.
								this.m_dbManagerThread.IsBackground = true;
								// The array order must match what runDBManager unpacks: launch
								// arguments, wait handle, restart flag.
								this.m_dbManagerThread.Start(new object[3]{m_args,setupped,i_restart});
					
								// イベントが設定されるまで待機
								setupped.WaitOne();
							}
						}
						catch (Exception ex)
						{
							CIwJobMonitorConstants.Logger.LogErrorException(ex);
						}
						finally
						{
							CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// データベースマネージャ
		/// </summary>
		/// <param name="i_arg">ジョブモニタ起動引数</param>
		private void runDBManager(object i_arg)
		{
			try
			{
				CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
				
				// 引数から取得
				object[] args = i_arg as object[];
				// Unpacks the array built by startDBManager. The handle set next releases
				// startDBManager at once, so failures in Upgrade or in the manager constructor are
				// only logged on this thread.
				string[] jobMonitorArg = args[0] as string[];
				(args[1] as EventWaitHandle).Set();
				bool i_restart = (Boolean)args[2];

				CDtDBManager.Upgrade();

				// データベースマネージャの作成
				using(m_dbManager = new CDtDBManager(jobMonitorArg,DtDBManagerMode.FaxJob,recieveRequest))
				{
					// The first start uses StartAndJoin and a timer recovery uses RestartAndJoin.
					// Either call blocks this thread until the manager ends, after which the using
					// block disposes it.
					if (!i_restart)
					{
						// 起動待機
						this.m_dbManager.StartAndJoin();
					}
					else
					{
						// 再起動待機
						this.m_dbManager.RestartAndJoin();
					}
				}
			}
			catch(Exception ex)
			{
				CIwJobMonitorConstants.Logger.LogErrorException(ex);
			}
			finally
			{
				// Both fields are cleared whether the manager ended normally or threw, which lets
				// the next timer tick start a fresh manager with i_restart true. For example, a
				// manager that ends 30 seconds into a minute is restarted at the next 60-second
				// tick.
				this.m_dbManager = null;
				this.m_dbManagerThread = null;
				if (CIwJobMonitorConstants.Logger != null)
				{
					CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
				}
			}
		}
				
		/// <summary>
		/// DBマネージャ停止
		/// </summary>
		private void stopDBManager()
		{
			// 停止時にはDBマネージャの起動を行わないようにする
			lock(m_lockDBMgr)
			{
				try
				{
					CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

					// DBマネージャのクローズ処理
					if (m_dbManager != null)
					{
						// Holding m_lockDBMgr keeps startDBManager out while the manager stops.
						// runDBManager then clears m_dbManager and m_dbManagerThread on its own
						// thread once StopWait lets the join return.
						m_dbManager.StopWait();
					}
				}
				catch (Exception ex)
				{
					CIwJobMonitorConstants.Logger.LogErrorException(ex);
				}
				finally
				{
					CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
				}
			}
		}
	
		/// <summary>
		/// ヒストリーイベントハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベント引数</param>
		private void historyEventHandler(object sender, CDtHistoryEventArgs e)
		{
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(
				 MethodBase.GetCurrentMethod().Name
				,"e=[{0}]"
//PRQA S 3469 L1
				,new object[1]{e != null ? e.ToString() : "null"});
//PRQA L:L1
			if ((e != null) && (e.Item != null) && !string.IsNullOrEmpty(e.LibrayPath))
			{
				// DBメッセージ
				CDtMessage msg = null;

				// Library settings are loaded on the first usable event and again after each reset
				// by stopImporter. If they still cannot be read, the event is dropped with an
				// error log and nothing is sent.
				if (string.IsNullOrEmpty(m_libraryPath) || string.IsNullOrEmpty(m_libraryKey) || string.IsNullOrEmpty(m_libraryType))
				{
					if(!setLibraryInfo())
					{
						CIwJobMonitorConstants.Logger.LogError("failed set library info.");
						return;
					}
				}

				// パターンを振り分けてメッセージを作成
				if(e.EventType == DtHistoryEventType.Upload)
				{
					// Upload events become AddDocument messages and Update events become
					// UpdateDocument messages. Any other event type leaves msg null, so nothing is
					// sent. A message is also dropped while m_dbManager is null, such as between
					// manager restarts.
					const DtMessageType type = DtMessageType.AddDocument;
					msg = CIwProcessHelper.CreateDBMessage(m_libraryKey,m_libraryPath,m_libraryType,0,type,e.Item);
				}
				else if(e.EventType == DtHistoryEventType.Update)
				{
					const DtMessageType type = DtMessageType.UpdateDocument;
					msg = CIwProcessHelper.CreateDBMessage(m_libraryKey,m_libraryPath,m_libraryType,0,type,e.Item);
				}

				// 作成に成功する場合はメッセージを送信
				if( (msg != null) && (m_dbManager != null)) 
				{ 
					// グループ管理へメッセージを送信
					m_dbManager.RequestMessage(msg);
				}
			}
			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}
					
		/// <summary>
		/// ライブラリ情報リクエスト受信
		/// </summary>
		/// <param name="i_msg">メッセージ</param>
		private void recieveRequest(CDtMessage i_msg)
		{
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(
				 MethodBase.GetCurrentMethod().Name
				,"i_msg.MessageType =[{0}]"
//PRQA S 3469 L1
				,new object[1]{i_msg != null ? i_msg.MessageType.ToString() : "null"});
//PRQA L:L1
			if (i_msg != null)
			{
				// CommonQuit ends the monitor and is the one message type not sent back through
				// RequestMessage. Every other message, including HistoryStart and HistoryStop
				// after they act on the importer, is returned to the manager.
				if (i_msg.MessageType == DtMessageType.CommonQuit)
				{
					// 終了処理
					stop();
				}
				else
				{
					// インポーター操作メッセージを送信
					if (i_msg.MessageType == DtMessageType.HistoryStart)
					{
						// This runs on the database manager thread. startImporter moves the actual
						// start onto the main thread.
						startImporter();
					}
					else if (i_msg.MessageType == DtMessageType.HistoryStop)
					{
						stopImporter();
					}

					// その他グループ管理からのメッセージは、そのまま投げ返す
					if (m_dbManager != null)
					{
						m_dbManager.RequestMessage(i_msg);
					}
				}
			}
			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
	
		}

        /// <summary>
        /// ハンドラの設定
        /// </summary>
        private void setProcessExitedEvent(string[] args)
        {
            CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            //設定
            Process p = Process.GetProcessById(int.Parse(args[0], CultureInfo.CurrentCulture));
            // Exited only fires when EnableRaisingEvents is true. With it set, the monitor stops
            // when the launching process ends.
            p.EnableRaisingEvents = true;

            //ハンドラ追加
            p.Exited += new EventHandler(appExitedHandler);

            CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ブラウザプロセスが終了した時の処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void appExitedHandler(object sender, EventArgs e)
        {
            CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            // Exited is raised on a thread-pool thread, and stop() takes the normal shutdown path
            // with the default exit code.
            stop();

            CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

		/// <summary>
		/// セッション開始・セッション終了の設定をする
		/// </summary>
		private void setSessionEndingEvent()
		{
			// Both handlers are removed again in stop, so they no longer fire once the monitor has
			// stopped.
			SystemEvents.SessionEnding += new SessionEndingEventHandler(this.systemEventsSessionEnding);
			SystemEvents.SessionEnded += new SessionEndedEventHandler(this.systemEventsSessionEnded);
		}

		/// <summary>
		/// セッション終了ハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">引数</param>
		private void systemEventsSessionEnding(object sender, SessionEndingEventArgs e)
		{
			// The flag is set before stopping so that the later SessionEnded handler skips its own
			// stop. stop(true) selects the session-ending shutdown code.
			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

			// セッション終了実行フラグをON
			m_isExecuteSessionEnding = true;

			// セッション終了からの終了処理はアプリケーションを強制終了しない
			stop(true);

			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// セッション終了ハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">引数</param>
		private void systemEventsSessionEnded(object sender, SessionEndedEventArgs e)
		{
			// セッション終了を実行していたら処理を行わない
			if (m_isExecuteSessionEnding)
			{
				// SessionEnded stops the monitor only when SessionEnding did not run first.
				// m_bStopped would turn a second stop into a log-only call anyway.
				return;
			}

			CIwJobMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

			// セッション終了からの終了処理はアプリケーションを強制終了しない
			stop(true);

			CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

        /// <summary>
        /// 終了
        /// </summary>
        private void stop()
        {
			// Used by the quit message and the launcher's exit; both end the application with the
			// default exit code.
			stop(false);
		}

		/// <summary>
		/// 終了
		/// </summary>
		/// <param name="i_isSessionEnding">セッション終了からの起動</param>
		private void stop(bool i_isSessionEnding)
		{
			// The whole stop runs under m_lockStop, so it cannot interleave with startImporter or
			// startDBManager. Because of m_bStopped, every call after the first only logs.
			lock (m_lockStop)
			{
				CIwJobMonitorConstants.Logger.LogLocalFunctionStart(
					 MethodBase.GetCurrentMethod().Name
					,"i_isSessionEnding=[{0}]"
					,new object[1]{i_isSessionEnding});

				if (!m_bStopped)
				{
					try
					{
						CIwJobMonitorConstants.Logger.LogComment(2, "stop job monitor .");

						// セッション終了イベント解除
						SystemEvents.SessionEnding -= new SessionEndingEventHandler(this.systemEventsSessionEnding);
						// Removing a freshly created delegate works because delegate removal
						// matches by target and method, not by instance.
						SystemEvents.SessionEnded -= new SessionEndedEventHandler(this.systemEventsSessionEnded);

						// 自動再起動タイマー停止
						if (m_timer != null)
						{
							// The timer is disposed before the manager is stopped, so no recovery
							// tick can restart it during shutdown.
							m_timer.Dispose();
							m_timer = null;
						}

						// インポーター終了処理
						stopImporter();

						// データベースマネージャ停止
						stopDBManager();
					}
					catch (Exception ex)
					{
						CIwJobMonitorConstants.Logger.LogErrorException(ex);
					}
					finally
					{
						// Set in finally so the monitor counts as stopped even if a stop step
						// threw. That blocks any later importer or manager start.
						m_bStopped = true;

						// メインウィンドウを終了させ、プロセスを終了
						Action action = () =>
						{
							//　セッション終了中の強制習慣を抑止しアプリケーションシャットダウンを行う
							if (i_isSessionEnding)
							{
								CIwJobMonitorConstants.Logger.LogComment(2, "application shutdown (by session ending).");
								// The session-ending path passes a fixed nonzero exit code to
								// Shutdown, while the other path exits with code 0.
								Application.Current.Shutdown(-805306054);
							}
							else
							{
								CIwJobMonitorConstants.Logger.LogComment(2, "application shutdown.");
								Application.Current.Shutdown();
							}
							Selnevel.iW.Common.Library.Log.CIwLogManager.LogForceFlush();
						};

						// 終了時に他のダイアログが表示されないように非同期で必ず実行させる
						Application.Current.Dispatcher.BeginInvoke(action);
					}
				}
				CIwJobMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
