/*
 * Imports documents from the working-folder hot folders by polling. A DispatcherTimer ticks, the
 * tick handler stops the timer and starts a BackgroundWorker, and the worker's completion handler
 * starts the timer again, so m_isWorking keeps a second pass from starting while one runs.
 * Initialize must run first, since it stores the manager and config and creates both the timer and
 * the worker. Each pass re-reads the folder list, runs one CDtControllerMain per usable folder,
 * posts the imported metadata paths to the manager's dispatcher and hands the collected results
 * back as the worker's Result. The completion handler turns them into ExecuteCompletedEvent, or
 * raises ShutdownCompletedEvent instead once shutdown has been requested.
 */
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.HotFolder.Controller.WorkingFolder;
using Selnevel.elroVo.HotFolder.Unit;
using Selnevel.elroVo.Library.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
	public class CDtHotFolderMainWorkingFolder : IDisposable
	{
		#region - 定数 -
		/// <summary> モジュールID </summary>
		private const string s_moduleId = "HFW";
		#endregion

	    #region - メンバ変数 -
        /// <summary> ログユーティリティクラス </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

		/// <summary> 制御クラス </summary>
		private CDtControllerMain m_controller;

		/// <summary> ホットフォルダコンフィグ </summary>
		private DT_HOT_FOLDER_CONFIG m_hotFolderConfig;

		/// <summary> ホットフォルダリスト </summary>
        private ArrayList m_hotFolderList;
        
        /// <summary> ポーリング中かどうか </summary>
        private bool m_isWorking;

		/// <summary> シャットダウンが要求されているかどうか </summary>
		private bool m_isShutdownRequesting;

		/// <summary> ワーカ </summary>
		private BackgroundWorker m_executeWorker;

		/// <summary> タイマー </summary>
		private DispatcherTimer m_polingTimer;

		/// <summary> タイマイベントハンドラ </summary>
		private EventHandler m_polingTimerTick;

		/// <summary> インスタンスの破棄が既に行われているかを示します。</summary>
		private bool m_disposed;
		
		/// <summary> ホットフォルダマネージャ </summary>
		private CDtHotFolderManager m_hotFolderManager;
		#endregion
		
		#region - プロパティ -
		/// <summary>
		/// Copied from the manager in Initialize and passed to every controller that execute
		/// creates.
		/// </summary>
		public string ApplicationName { get; set; }

		/// <summary>
		/// True from runExecuteWorker until the completion handler begins; setting it from outside
		/// changes whether the tick handler and ExecuteOnce start a new pass.
		/// </summary>
		public bool IsWorking
		{
			get => m_isWorking;
			set => m_isWorking = value;
		}

		/// <summary>
		/// Set by RequestShutdown; once it is true, the next completion handler raises
		/// ShutdownCompletedEvent instead of restarting the timer.
		/// </summary>
		public bool IsShutdownRequesting
		{
			get => m_isShutdownRequesting;
			set => m_isShutdownRequesting = value;
		}

		/// <summary>
		/// Seconds between the end of one pass and the next tick, taken from the config's
		/// HotFolderTerm in initializePolingTimer; the timer's Interval is set only there, so
		/// changing this later does not affect a running timer.
		/// </summary>
		public double PolingSpan { get; set; }

        public bool IsStop { get; set; }
		#endregion

        #region - 公開イベント -
        /// <summary>
        /// EDI及びWEB発注書取込完了イベント
        /// </summary>
        /// <remarks>
        /// ホットフォルダの取込が完了したときに、通知されるイベントです。
        /// </remarks>
        public event System.EventHandler<CDtImportCompletedEventArgs> ExecuteCompletedEvent;

		/// <summary>
		/// シャットダウン完了イベント
		/// </summary>
		/// <remarks>
		/// ホットフォルダで監視中のフォルダ全ての監視が停止したときに、
		/// 通知されるイベントです。
		/// </remarks>
		public event System.EventHandler ShutdownCompletedEvent;
		#endregion

		#region - コンストラクタ/デストラクタ -
		/// <summary>
		/// 既定のコンストラクタです。
		/// </summary>
		public CDtHotFolderMainWorkingFolder()
		{
			// Only logs; the timer, worker and config are set up in Initialize, so no pass can run
			// before that call.
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
        #endregion

        #region - メソッド -
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="i_hotFolderManager">ホットフォルダマネージャ</param>
		/// <remarks>
		/// ホットフォルダ毎に必要なUploader、ファイル監視などの初期化を行う
		/// </remarks>
		public void Initialize(CDtHotFolderManager i_hotFolderManager)
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// A null manager leaves the timer and worker unset; the tick handler then does
				// nothing because it finds the timer null.
				if(i_hotFolderManager != null)
				{
					this.m_hotFolderManager = i_hotFolderManager;

					this.ApplicationName = i_hotFolderManager.ApplicationName;
					this.m_hotFolderConfig = i_hotFolderManager.HotFolderConfig;

					// The config is stored above before this call because initializePolingTimer
					// reads HotFolderTerm from it.
					this.initializePolingTimer();
					this.initializeExecuteWorker();
                }
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		public void Start()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                //作業フォルダファイルのホットフォルダの相対パスを置き換え
                CDtHotFolderConstants.ReplaceWorkingFolderHFDestPath();

                // Read here so that every folder currently listed is marked valid before the first
                // pass; execute reads the list again for itself.
                this.m_hotFolderList = null;
                // ユーザフォルダ情報を取得
                this.m_hotFolderList = CDtHotFolderXMLManager.ReadHotFolderFileOfWorkingFolder();
                
                // Sets each listed folder to VALID_WATCH_STATUS through the same call that execute
                // uses to mark failing folders invalid.
                foreach (CDtHotFolderPathSet hotFolderPathSet in this.m_hotFolderList)
                {
                    CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.VALID_WATCH_STATUS);
                }
				// Calls the tick handler directly so the first pass starts at once instead of one
				// interval later; the timer itself is first started by that pass's completion
				// handler.
				this.m_polingTimerTickEventHandler(null, null);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		public void ExecuteOnce()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Unlike Start, this neither rewrites destination paths nor goes through the tick
				// handler; it starts the worker directly.
				this.m_hotFolderList = null;
				this.m_hotFolderList = CDtHotFolderXMLManager.ReadHotFolderFileOfWorkingFolder();
				
				foreach(CDtHotFolderPathSet hotFolderPathSet in this.m_hotFolderList)
				{
					CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.VALID_WATCH_STATUS);
				}

				// If a pass is already running nothing new starts. When the timer exists, this
				// pass's completion handler starts it, so regular polling follows the single run.
				if(m_isWorking == false)
				{
					this.runExecuteWorker();
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// シャットダウンの要求
		/// </summary>
		public void RequestShutdown()
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			this.m_isShutdownRequesting = true;
			// A controller exists only once a pass has begun; flagging it lets the folder
			// currently being imported see the request, while the flag above keeps the completion
			// handler from restarting the timer.
			if(this.m_controller != null)
			{
				this.m_controller.ShutdownRequesting = true;
			}

			s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// シャットダウンの完了
		/// </summary>
		public void ShutdownCompleted()
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			// Handlers receive this instance as sender and empty event data; without subscribers
			// nothing is raised.
			if(this.ShutdownCompletedEvent != null)
			{
				this.ShutdownCompletedEvent(this, EventArgs.Empty);
			}

			s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}
		#endregion

		#region  - Private method-
		/// <summary>
		/// ポーリングタイマの初期化
		/// </summary>
		private void initializePolingTimer()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// HotFolderTerm is taken as seconds: a term of 30 gives a 30-second Interval
				// below.
				this.PolingSpan = this.m_hotFolderConfig.HotFolderTerm;
				this.m_polingTimer = new DispatcherTimer();
				this.m_polingTimerTick = new EventHandler(this.m_polingTimerTickEventHandler);
				this.m_polingTimer.Tick += this.m_polingTimerTick;
				// TimeSpan.FromSeconds throws OverflowException for values beyond TimeSpan's range
				// and ArgumentException for NaN, and the Interval setter throws
				// ArgumentOutOfRangeException for negative values; each is logged and swallowed,
				// leaving the timer created and subscribed with its default interval.
				TimeSpan time = TimeSpan.FromSeconds(this.PolingSpan);
				this.m_polingTimer.Interval = time;
			}
			catch(ArgumentOutOfRangeException argumentOutOfRangeException)
			{
				// ArgumentOutOfRangeException derives from ArgumentException, so its handler must
				// stay above the more general one.
				s_logger.LogErrorException(argumentOutOfRangeException);
			}
			catch(ArgumentException argumentException)
			{
				s_logger.LogErrorException(argumentException);
			}
			catch(OverflowException overflowException)
			{
				s_logger.LogErrorException(overflowException);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ポーリングタイマの破棄
		/// </summary>
		private void disposePolingTimer()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Stop is called only while the timer runs; removing the stored delegate and
				// dropping the reference makes the tick handler's null check skip any later work.
				if(this.m_polingTimer != null)
				{
					if(this.m_polingTimer.IsEnabled == true)
					{
						this.m_polingTimer.Stop();
					}
					this.m_polingTimer.Tick -= this.m_polingTimerTick;
					this.m_polingTimer = null;
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// タイマーイベントハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		private void m_polingTimerTickEventHandler(object sender, EventArgs e)
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// A null timer means Initialize did not create it or it was disposed, and then no
				// pass starts, even when Start calls this handler directly.
				if(this.m_polingTimer != null)
				{
					//イベント起動中はタイマを停止するので、終了イベントで再開させる
					if(this.m_polingTimer.IsEnabled == true)
					{
						// Because the timer only restarts at completion, the interval is measured
						// from the end of a pass: with a 30-second span and a 50-second pass, the
						// next tick comes 80 seconds after the previous one.
						this.m_polingTimer.Stop();
					}

					// When a pass is still running this tick is dropped, and the timer stays
					// stopped until that pass completes.
					if(m_isWorking == false)
					{
						this.runExecuteWorker();
					}
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ExecuteWorkerの初期化
		/// </summary>
		private void initializeExecuteWorker()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// Created once and reused for every pass; DoWork runs execute on a thread-pool
				// thread, and RunWorkerCompleted is raised on the synchronization context of the
				// thread that called RunWorkerAsync, when it has one.
				m_executeWorker = new BackgroundWorker();
				m_executeWorker.DoWork += new DoWorkEventHandler(this.doWorkExecute);
				m_executeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.executeWorkerRunWorkerCompletedEventHandler);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ExecuteWorkerの実行
		/// </summary>
		private void runExecuteWorker()
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// Callers check only this flag, and RunWorkerAsync throws
				// InvalidOperationException while the worker is busy, so the flag turns true
				// before the worker starts and false only once it has completed.
				this.m_isWorking = true;
				m_executeWorker.RunWorkerAsync();
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ExecuteWorkerのDoWorkイベントハンドラ(バックグラウンドスレッドでの処理)
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="eventArgs">DoWorkEventArgs</param>
		private void doWorkExecute(object sender, DoWorkEventArgs eventArgs)
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Any exception not caught inside execute leaves this method and reaches the
				// completion handler as RunWorkerCompletedEventArgs.Error.
				this.execute(eventArgs);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        /// バックグラウンドスレッドでの実行処理
        /// </summary>
        /// <remarks>
        /// ホットフォルダ監視処理を別スレッドで実行する
        /// </remarks>
        /// <param name="eventArgs">DoWorkEventArgs</param>
        private void execute(DoWorkEventArgs eventArgs)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Runs on the worker thread and reads the list fresh for every pass, so folders added
            // or removed since Start are picked up.
            this.m_hotFolderList = null;
            this.m_hotFolderList = CDtHotFolderXMLManager.ReadHotFolderFileOfWorkingFolder();

            IList<CDtExecuteImportResult> executeImportResults = null;
            // One entry is added per folder whose controller finished without one of the
            // exceptions caught below, in list order; skipped folders add nothing, so an empty
            // list is a normal outcome.
            executeImportResults = new List<CDtExecuteImportResult>();
                        
            foreach (CDtHotFolderPathSet hotFolderPathSet in this.m_hotFolderList)
            {
                // Folders whose status is anything other than VALID_WATCH_STATUS are skipped
                // entirely in this pass.
                if (hotFolderPathSet.WatchStatus.Equals(CDtHotFolderConstants.VALID_WATCH_STATUS))
                {
                    //監視フォルダが存在しない場合は処理を中断する
                    string sourcePath = hotFolderPathSet.HFSourcePath;
                    // The file named by DESKTOP_INI_NAME is looked for at the folder root; a
                    // missing file marks the folder INVALID_WATCH_STATUS and moves on to the next
                    // one.
                    if (!File.Exists(sourcePath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME))
                    {
                        s_logger.LogError("Dsktop.ini file is not exist. Stop monitoring.");
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }

                    //指定したフォルダが利用可能かどうか
                    CDtResultData result = CDtHotFolderConstants.IsMyHotFolder(hotFolderPathSet.HFSourcePath);
                    // A failed check marks the folder invalid and shows the error message returned
                    // with the result before moving on to the next folder.
                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        s_logger.LogError("Other user use the hotfolder. Stop monitoring.");
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        CDtMessageBoxHelper.ShowMessageBox(result.ErrorMessageData);
                        continue;
                    }

                    try
                    {
                        if (m_controller != null)
                        {
                            m_controller = null;  //前ループの時、Dispose済みなので解放するだけ
                        }
                        // Source and destination are converted with GetLocalUriString, while the
                        // errors folder and file extension come from CDtWorkingFolderConstants and
                        // are the same for every folder.
                        string sourceFolder = CDtBrowserPathUtility.GetLocalUriString(hotFolderPathSet.HFSourcePath);
                        string destinationFolder = CDtBrowserPathUtility.GetLocalUriString(hotFolderPathSet.HFDestPath);
                        m_controller = new CDtControllerMain(sourceFolder, destinationFolder, CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH);
                        m_controller.ErrorFileExtension = CDtWorkingFolderConstants.ERROR_FILE_EXTENSION;
                        m_controller.ApplicationName = this.ApplicationName;
                        // Runs the import for this one folder and blocks the worker until it
                        // returns; meanwhile the controller stays in m_controller so
                        // RequestShutdown can flag it.
                        CDtExecuteImportResult executeImportResult = m_controller.Execute();
                        
                        // Collects the metadata file path of every imported document, in result
                        // order, for the browser window update below.
                        List<string> documentInfo = new List<string>();                                                
                        foreach (CDtExecuteMetaData resultExecuteMetaData in executeImportResult.ResultExecuteMetaDataList)
                        {
                            documentInfo.Add(resultExecuteMetaData.MetaDataFilePath);                            
                        }

                        // BeginInvoke queues UpdateBrowserWindowDelegate on the manager's
                        // dispatcher without waiting, with the list as its single argument, so the
                        // worker carries straight on with the next folder.
                        m_hotFolderManager.Dispatcher.BeginInvoke(m_hotFolderManager.UpdateBrowserWindowDelegate, new object[] {documentInfo});                        
                        executeImportResults.Add(executeImportResult);
                        
                    }
                    catch (ArgumentException ex)
                    {
                        // Each caught type is logged, marks only this folder invalid and moves on
                        // without adding a result; any other exception ends the whole pass.
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (NotSupportedException ex)
                    {
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (UriFormatException ex)
                    {
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (System.Security.SecurityException ex)
                    {
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (PathTooLongException ex)
                    {
                        // PathTooLongException derives from IOException, so its handler has to
                        // stay above the IOException one.
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                    catch (IOException ex)
                    {
                        s_logger.LogErrorException(ex);
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(hotFolderPathSet.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                        continue;
                    }
                }
            }
            
            // The list becomes the worker's Result, which the completion handler reads back only
            // when Error is null.
            eventArgs.Result = executeImportResults;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

		/// <summary>
		/// ExecuteWorkerのRunWorkerCompletedイベントハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="eventArgs">RunWorkerCompletedEventArgs</param>
		private void executeWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs eventArgs)
		{
			try
			{
				s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Cleared before any early return, so a later tick or ExecuteOnce can start a new
                // pass even when this one failed.
                m_isWorking = false;
                               
                if (eventArgs == null)
                {
                    return;
                }

                if (eventArgs.Error != null)
                {
                    s_logger.LogErrorException(eventArgs.Error);
                }
                // After an error the Result is not read, so results from folders finished before
                // the exception are dropped and no ExecuteCompletedEvent follows, although the
                // timer is still restarted below.
                IList<CDtExecuteImportResult> executeImportResults = (eventArgs.Error == null) ? eventArgs.Result as IList<CDtExecuteImportResult> : null;
			
                // シャットダウンが要求されていたら、シャットダウンファイルは生成しない
				if(m_isShutdownRequesting)
				{
					// The timer is left stopped, so polling ends; ShutdownCompletedEvent is raised
					// by every pass that completes after the request.
					this.ShutdownCompleted();
					return;
				}

                if (this.m_polingTimer != null)
                {					
                    // Restarted before results are reported, so the next interval starts counting
                    // now rather than after the event handlers return.
                    this.m_polingTimer.Start();                    

					// Nothing is reported when the list is null or empty, so a pass that imported
					// no folder raises no event.
					if(executeImportResults != null && executeImportResults.Count > 0)
					{
                        CDtImportCompletedEventArgs completedEventArgs = new CDtImportCompletedEventArgs();

                        foreach (CDtExecuteImportResult executeImportResult in executeImportResults)
                        {
                            // Folders whose controller returned no documents contribute no
                            // CDtImportResultList to the event.
                            if (executeImportResult.ResultExecuteMetaDataList != null && executeImportResult.ResultExecuteMetaDataList.Count > 0)
                            {
                                CDtImportResultList importResultList = new CDtImportResultList();
                                importResultList.SourceFolder = executeImportResult.SourceFolder;
                                importResultList.DestinationFolder = executeImportResult.DestinationFolder;
                                
                                foreach (CDtExecuteMetaData resultExecuteMetaData in executeImportResult.ResultExecuteMetaDataList)
                                {
                                    string destMetaDataFilePath = null;
                                    // An empty metadata path stays null; otherwise only the file
                                    // name is kept and placed in the destination folder, so a
                                    // metadata file C:\work\a.xml with a destination normalized to
                                    // C:\out\ gives C:\out\a.xml.
                                    if (!string.IsNullOrEmpty(resultExecuteMetaData.MetaDataFilePath))
                                    {
                                        string destFolder = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(
                                            executeImportResult.DestinationFolder);
                                        destMetaDataFilePath = destFolder + Path.GetFileName(resultExecuteMetaData.MetaDataFilePath);
                                    }
                                    // The document ID is passed as text, and the document and
                                    // folder paths come from the same metadata entry's
                                    // DestinationFilePath and DestinationFolderPath.
                                    CDtImportResult importResult = new CDtImportResult(resultExecuteMetaData.DocumentID.ToString(),
                                        resultExecuteMetaData.MetaDataInfo.DocumentName,
                                        resultExecuteMetaData.DestinationFilePath,
                                        destMetaDataFilePath,
                                        resultExecuteMetaData.DestinationFolderPath,
                                        resultExecuteMetaData.MetaDataInfo.CircularComment);
                                    importResultList.AddImportResultList(importResult);
                                }
                                completedEventArgs.AddImportResultList(importResultList);
                            }
                        }
                        // ImportFolderResults is created in the CDtImportCompletedEventArgs
                        // constructor; its count is zero when every folder's metadata list was
                        // empty, and then only a log line is written.
                        if (completedEventArgs.ImportFolderResults != null)
                        {
                            if (completedEventArgs.ImportFolderResults.Count > 0)
                            {
                                if (this.ExecuteCompletedEvent != null)
                                {
                                    // Handlers run on this thread and receive this instance as
                                    // sender.
                                    this.ExecuteCompletedEvent(this, completedEventArgs);
                                }
                            }
                            else
                            {
                                s_logger.LogComment(65535u, "Import is done. None notification target.");
                            }
                        }
                    }                   
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// ExecuteWorkerの破棄
		/// </summary>
		private void disposeExecuteWorker()
		{
			if(m_executeWorker != null)
			{
				m_executeWorker.Dispose();
				m_executeWorker = null;
			}
		}
		#endregion

		#region - インタフェースの実装 -
		/// <summary>
		/// オブジェクトのプールアクセス中(接続、セッションなど)に割り当てられたすべてのアンマネージリソースを
		/// 解放し、必要に応じ、プールアクセス中に割り当てられたすべてのマネージリソースを解放します。
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// プールアクセス中に割り当てられたリソースを解放します。
		/// </summary>
		/// <param name="disposing">
		/// マネージ オブジェクトとアンマネージ オブジェクトを解放する場合は true、
		/// それ以外の場合は false
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Repeated calls do nothing after the first; the timer and the worker are disposed.
				if(this.m_disposed == false)
				{
					if(disposing)
					{
						// Stops and unsubscribes the timer before the worker is disposed, so no
						// later tick can start another pass.
						this.disposePolingTimer();
					}
					if(disposing && m_executeWorker != null)
					{
						m_executeWorker.Dispose();
					}
					this.m_disposed = true;
				}
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion


    }
}
