/*
 * Connects this helper process to its parent over a named pipe and turns text commands from the
 * parent into scan or driver-selection runs. The constructor reads the parent window handle and
 * process id from environment variables; initializeTwainController must then be called to build
 * the CDtTwainController, connect the pipe and start two STA threads. One thread blocks until the
 * parent process exits and then closes the scan window or ends the process; the other reads pipe
 * lines until KILL, end of stream or a caught error, dispatching commands and storing DRIVER,
 * HANDLE, TOP and LEFT values that later runs read through the properties. Send writes replies on
 * the same pipe and stops writing once the parent has exited.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Security.Permissions;
using System.Threading;

using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// ScanTwainｺﾝﾄﾛｰﾗｰ共通クラス
	/// </summary>
	public class CDtTwainControllerCommon : IDisposable
	{
		/// <summary>
		/// Created in initializeTwainController before either thread starts; both threads
		/// dereference it.
		/// </summary>
		private CDtTwainController m_twainController = null;
		private Process m_parentProcess              = null;
		/// <summary>
		/// Owner window handle held as an int; set from the environment first and replaced by any
		/// later HANDLE message.
		/// </summary>
		private int m_parentWindowPnt                = 0;

		private NamedPipeClientStream m_pipeClient = null;
		private StreamWriter m_pipeStreamWriter    = null;
		private StreamReader m_pipeStreamReader    = null;
		/// <summary>
		/// Runs workerThreadFunc; scans and driver selection are called from this thread, so their
		/// message loops and dialogs run on it.
		/// </summary>
		private Thread pipeAccessThread            = null;
		/// <summary>
		/// Runs processWatchFunc; the pipe thread aborts it in its own finally block if it is still
		/// waiting.
		/// </summary>
		private Thread processControlThread        = null;

		private string m_twainDriverName = null;
		/// <summary>
		/// Last ECECUTE or SELECT line received; KILL checks it to decide whether a running scan
		/// gets finishScan.
		/// </summary>
		private string m_twainMode       = String.Empty;

		/// <summary>
		/// Set only by the watch thread after the parent exits; from then on Send drops every
		/// message and the watch thread's shutdown branch runs.
		/// </summary>
		private bool m_isScanClosing = false;

		internal CIwLogger m_logger = CIwLogManager.GetLogger(CDtTwainControllerConstants.MODULE_SHORT_ID_SCAN_TWAIN);
		private DT_SCAN_SETTING_OWNER_INFO m_ownerWindowInfo = new DT_SCAN_SETTING_OWNER_INFO();
		#region ＰＲＯＰＥＲＴＩＥＳ

		/// <summary>
		/// 初期選択スキャナ名
		/// </summary>
		public string ScanDriverName
		{
			get { return m_twainDriverName; }
			set { m_twainDriverName = value; }
		}

		/// <summary>
		/// 親ウィンドウハンドル
		/// </summary>
		public int ParentWindowPtr
		{
			get { return m_parentWindowPnt; }
			set { m_parentWindowPnt = value; }
		}

		/// <summary>
		/// 親プロセスの情報を取得します。
		/// </summary>
		/// <value>親プロセスの情報</value>
		public Process ParentProcess { get { return m_parentProcess; } }

		/// <summary>
		/// 親ウィンドウオブジェクト
		/// </summary>
		public DT_SCAN_SETTING_OWNER_INFO OwndeWindowInfo { get { return m_ownerWindowInfo; } }
		#endregion

		#region リモートＩＦ

		/// <summary>
		/// ScanTwainコントローラーのインスタンスを作る。
		/// </summary>
		//////////////////////////////////////////////////////////////////////////////////////////////
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public CDtTwainControllerCommon()
		{
			//親ウィンドウハンドルを所得
			string parentWindowPntString = System.Environment.GetEnvironmentVariable("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_WINDOW_PNT");
			// A missing variable makes Int32.Parse throw ArgumentNullException and a non-number
			// throws FormatException; neither is caught here, so construction fails and Main
			// handles it.
			m_parentWindowPnt = Int32.Parse(parentWindowPntString, CultureInfo.InvariantCulture);
			m_logger.LogWarning("ParentWindowPointer:{0}", m_parentWindowPnt.ToString(CultureInfo.InvariantCulture));

			//親プロセスの取得
			string parentProcessString = System.Environment.GetEnvironmentVariable("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_PROCESS_ID");
			// GetProcessById throws ArgumentException when no process has that id, so the parent
			// must still be running when this helper starts.
			m_parentProcess = Process.GetProcessById(Int32.Parse(parentProcessString, CultureInfo.CurrentCulture));
			m_logger.LogWarning("ParentProcessID:{0}", m_parentProcess.Id.ToString(CultureInfo.InvariantCulture));

			//親ウィンドウ初期化
			m_ownerWindowInfo.Left = 0;
			m_ownerWindowInfo.Top  = 0;
		}

		/// <summary>
		/// ScanTwainコントローラーの初期化
		/// 注意：親プロセスとのパイプ通信を確立した時に行うべき！
		/// パイプライン通信ををはずすと、m_twainControllerがnull
		/// </summary>
		public void initializeTwainController()
		{
			try
			{
				m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("initializeTwainController"));

				// The controller must exist before the threads below start, because they call into
				// it as soon as they run.
				m_twainController = new CDtTwainController(this);

				//パイプ通信起動
				createPipeClient();
				createProcessWatchThread();
				createMessageReceiveThread();
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("initializeTwainController"));
			}
		}

		/// <summary>
		/// パイプクライアント⇒サーバへのメッセージ送信
		/// </summary>
		/// <param name="i_message">[in] 送信文言</param>
		public void Send(string i_message)
		{
			// Once the parent has exited, messages are skipped instead of being written for a
			// reader that no longer runs.
			if (!m_isScanClosing)
			{
				m_logger.LogComment(1, "SEND(" + i_message + ")");
				// AutoFlush on the writer puts each line on the pipe at once; each call sends
				// exactly one line.
				m_pipeStreamWriter.WriteLine(i_message);
				m_logger.LogFlush();
			}
		}

		/// <summary>
		/// IDisposable.Dispose()
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region プライベートメソッド
		/// <summary>
		/// パイプ通信クライアントを作る
		/// </summary>
		// m_pipeClient をdisposeするにあたる Dispose。
		[SecurityPermission(SecurityAction.Demand)]
		private void createPipeClient()
		{
			try
			{
				m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("createPipeClient"));

				//排他用のパイプ名を生成
				string pipeName = string.Empty;

				m_logger.LogComment(15, "DtExclusiveType: {0}, ExclusiveName: {1} at {2}", CDtTerminalManager.DtExclusiveType.NamedPipe, "SELNEVEL_ELROVO_COMMON_SCAN_TWAIN_PIPE", GetType().Name + '.' + CIwLogger.GetMethodName("createPipeClient"));
				pipeName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.NamedPipe, "SELNEVEL_ELROVO_COMMON_SCAN_TWAIN_PIPE");

				//パイプ名にプロセスIDを付与して一意に扱えるようにする
				string parentProcessIDString = System.Environment.GetEnvironmentVariable("SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_PROCESS_ID");
				// The parent id is appended so each parent gets its own pipe: base name N with id
				// 4321 gives N_4321, and with no id the base name is used alone.
				if (!String.IsNullOrEmpty(parentProcessIDString))
				{
					pipeName = pipeName + '_' + parentProcessIDString;
				}

				// パイプクライアント作成
				m_pipeClient = new NamedPipeClientStream(".", pipeName);

				// パイプに接続
				m_logger.LogComment(1, "Connect NamedPipeClientStream");
				// Connect has no timeout and waits until the server side accepts.
				m_pipeClient.Connect();

				// パイプサーバへの出力用
				m_logger.LogComment(1, "Open StreamWriter");
				// Writer and reader share the one pipe stream, which serves both directions.
				m_pipeStreamWriter = new StreamWriter(m_pipeClient);
				m_pipeStreamWriter.AutoFlush = true;

				// パイプサーバからの入力用
				m_logger.LogComment(1, "Open StreamReader");
				m_pipeStreamReader = new StreamReader(m_pipeClient);
			}
			catch (ArgumentException ex)
			{
				// Only ArgumentException is caught here; other connection failures leave this
				// method and initializeTwainController.
				m_logger.LogErrorException(ex);
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("createPipeClient"));
			}
		}

		/// <summary>
		/// 親プロセスの状態を監視するスレッドを作る
		/// </summary>
		private void createProcessWatchThread()
		{
			try
			{
				m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("createProcessWatchThread"));

				processControlThread = new Thread(new ThreadStart(processWatchFunc));
				processControlThread.SetApartmentState(ApartmentState.STA);
				processControlThread.Start();
			}
			catch (ArgumentException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (InvalidOperationException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (OutOfMemoryException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (ThreadStateException ex)
			{
				m_logger.LogErrorException(ex);
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("createProcessWatchThread"));
			}
		}

		/// <summary>
		/// メッセージレシービングスレッドを作る
		/// </summary>
		private void createMessageReceiveThread()
		{
			try
			{
				m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("createMessageReceiveThread"));

				pipeAccessThread = new Thread(new ThreadStart(workerThreadFunc));
				// STA is set before Start, the only point at which it can be set; this thread runs
				// Windows Forms loops and dialogs for scans.
				pipeAccessThread.SetApartmentState(ApartmentState.STA);
				pipeAccessThread.Start();
			}
			catch (ArgumentException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (InvalidOperationException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (OutOfMemoryException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (ThreadStateException ex)
			{
				m_logger.LogErrorException(ex);
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("createMessageReceiveThread"));
			}
		}

		/// <summary>
		/// 親プロセスの状態を監視する
		/// </summary>
		private void processWatchFunc()
		{
			m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("processWatchFunc"));
			try
			{
				//親プロセスの終了を監視
				m_parentProcess.WaitForExit();
				// Reached only when WaitForExit returns normally; an abort from the pipe thread
				// skips it, so the shutdown branch below runs only after a real parent exit.
				m_isScanClosing = true;
			}
			catch (Win32Exception ex)
			{
				m_logger.LogErrorException(ex);
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("processWatchFunc"));
				m_logger.LogFlush();
				// Log flushing and library shutdown run on every exit from this thread, including
				// an abort.
				CIwLogManager.LogForceFlush();
				//CRIハンドル解放
				CIwLib.Shutdown();
				if (m_isScanClosing)
				{
					Process proc = Process.GetCurrentProcess();

					// With no execute window, such as during driver selection, nothing is closed
					// here and ending the process is left to the pipe thread.
					if (proc != null && m_twainController.TwainExecuteInstance != null)
					{
						// When CloseMainWindow is accepted, Application.Exit is marshalled with
						// Invoke onto the thread that owns the scan window's loop; when it is
						// refused, the loops are ended and the process exits with code 0.
						if (proc.CloseMainWindow())
						{
							// Invoke needs a created window handle, hence this check.
							if (m_twainController.TwainExecuteInstance.Handle != IntPtr.Zero)
							{
								Action action = delegate
								{
									System.Windows.Forms.Application.Exit();
								};
								m_twainController.TwainExecuteInstance.Invoke(action);
							}
						}
						else
						{
							System.Windows.Forms.Application.Exit();
							System.Environment.Exit(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// パイプ通信を常時監視するスレッド
		/// </summary>
		// m_pipeStreamReaderをdisposeさせよ。
		private void workerThreadFunc()
		{
			m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("workerThreadFunc"));

			try
			{
				String tmpMessage;

				// recieve returns null at end of stream, which ends the loop and leads to the same
				// exit path as KILL.
				while ((tmpMessage = recieve()) != null)
				{
					if (!String.IsNullOrEmpty(tmpMessage))
					{
						//スキャン実行処理
						if (tmpMessage.StartsWith("ECECUTE", StringComparison.OrdinalIgnoreCase))
						{
							//パイプ接続の制御
							m_twainMode = tmpMessage;

							bool isCloseAfterScan = false;
							bool isModal = false;
							//1回スキャンで終了するかどうかを取得する。
							if (tmpMessage.Contains(":") && tmpMessage.Substring(tmpMessage.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1).Equals("ONCE"))
							{
								isCloseAfterScan = true;
								isModal = true;
							}

							// Blocks this thread for the whole scan, so no further pipe lines are
							// read until the scan window's loop ends.
							m_twainController.ScanControllerExecute(isCloseAfterScan, isModal);
						}
						//スキャン設定変更処理
						else if (tmpMessage.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
						{
							//パイプ接続の制御
							m_twainMode = tmpMessage;

							m_twainController.ScanControllerSelect();
						}
						//スキャンプロセスキル処理
						else if (tmpMessage.StartsWith("KILL", StringComparison.OrdinalIgnoreCase))
						{
							//暗黙的な終了通知ではなく、終了通知があるなら、ファイル処理を行う
							if (m_twainMode.StartsWith("ECECUTE", StringComparison.OrdinalIgnoreCase))
							{
								// finishScan is called only if an execute instance is still
								// referenced at the moment KILL is read.
								if (m_twainController.TwainExecuteInstance != null)
								{
									m_twainController.TwainExecuteInstance.finishScan();
								}
							}

							m_logger.LogComment(1, "It's kill sign.Goodby!");
							m_logger.LogFlush();
							// Leaving the loop leads into the finally block below, which ends the
							// whole process.
							break;
						}

						//主にスキャン開始前に受け取る可能性のある値を確定
						if (tmpMessage.Contains(":"))
						{
							String subjectString = tmpMessage.Substring(0, tmpMessage.IndexOf(":", StringComparison.OrdinalIgnoreCase));
							String valueString   = tmpMessage.Substring(tmpMessage.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1);

							if (subjectString.Equals("DRIVER"))
							{
								m_twainDriverName = valueString;
							}
							else if (subjectString.Equals("HANDLE"))
							{
								// HANDLE parses with the current culture while TOP and LEFT use
								// the invariant one; a non-number throws FormatException, which is
								// caught below and ends the process.
								m_parentWindowPnt = Int32.Parse(valueString, CultureInfo.CurrentCulture);
							}
							else if (subjectString.Equals("TOP"))
							{
								m_ownerWindowInfo.Top = Double.Parse(valueString,CultureInfo.InvariantCulture);
							}
							else if (subjectString.Equals("LEFT"))
							{
								m_ownerWindowInfo.Left = Double.Parse(valueString,CultureInfo.InvariantCulture);
							}
						}

					}
				}
			}
			catch (ThreadAbortException ex)
			{
				// Each exception caught here ends the loop and falls into the finally block, which
				// exits the process.
				m_logger.LogErrorException(ex);
			}
			catch (ArgumentException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (FormatException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (OverflowException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (IOException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (OutOfMemoryException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (CDtTwainControllerException ex)
			{
				m_logger.LogErrorException(ex);
			}
			finally
			{
				// The watch thread may still be blocked in WaitForExit; aborting and joining it
				// lets its finally block run before Environment.Exit(0) ends the whole process,
				// including the WPF loop in Main.
				if (processControlThread.IsAlive)
				{
					processControlThread.Abort();
					processControlThread.Join();
				}
				m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("workerThreadFunc"));
				m_logger.LogFlush();
				CIwLogManager.LogForceFlush();
				//CRIハンドル解放
				CIwLib.Shutdown();
				//プロセス終了⇒子プロセスが終了するはず
				System.Environment.Exit(0);
			}
		}
		#endregion

		/// <summary>
		/// パイプ通信クライアントからのメッセージ受信
		/// </summary>
		/// <returns>受信メッセージ</returns>
		private string recieve()
		{
			// ReadLine blocks until a whole line arrives and returns null at end of stream.
			String tmpMessage = m_pipeStreamReader.ReadLine();
			m_logger.LogComment(1, "RECV(" + tmpMessage + ")");
			return tmpMessage;
		}
		/// <summary>
		/// リソース解放処理
		/// </summary>
		/// <param name="disposing">[in] Disposeからの呼出元を特定するパラメタ</param>
		// 内包する資源を開放する。
		protected virtual void Dispose(bool disposing)
		{
			// The writer and reader are closed before the pipe itself, then the controller
			// disposes any execute instance it still holds.
			if (disposing)
			{
				if (m_pipeClient != null)
				{
					if (m_pipeStreamWriter != null)
					{
						m_pipeStreamWriter.Close();
					}
					if (m_pipeStreamReader != null)
					{
						m_pipeStreamReader.Close();
					}
					m_pipeClient.Close();
				}
				if (m_twainController != null)
				{
					m_twainController.Dispose();
				}
			}
		}
	}
}
