/*
 * Adapts a Task to the thread-order-control base class. Each constructor builds an unstarted Task
 * from an action, optional state, creation options and a cancellation source, which is either made
 * here and owned or passed in. The scheduler is kept for Start, which attaches a fault-logging
 * continuation and a completion continuation that calls the order-control callback with Key, then
 * starts the task. Abort cancels the token and calls back. Dispose cancels, waits briefly when
 * needed, disposes the task, and disposes only a source it created itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
namespace Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl
{
	/// <summary>
	/// Task ラッパ
	/// </summary>
	class CDtTaskWrapper : CDtAbstractThreadOrderControlIF
	{
		/// <summary>
		/// スレッド
		/// </summary>
		private Task m_task;

		/// <summary>
		/// タスクを実行する TaskScheduler
		/// </summary>
		private TaskScheduler m_taskScheduler;

		/// <summary>
		/// キャンセル制御クラス
		/// </summary>
		private CancellationTokenSource m_cancellationTokenSource;

		/// <summary>
		/// CancellationTokenSourceが作成処理済みのフラグ
		/// </summary>
		private bool m_createdCancellationTokenSource;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		private CDtTaskWrapper()
		{
			// Private and argument-free, so callers must use an overload that supplies an action;
			// it only logs.
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				//処理無し
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action i_action,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				// Overloads without a source parameter create their own CancellationTokenSource
				// and mark it as owned, so Dispose later disposes it.
				m_cancellationTokenSource = new CancellationTokenSource();
				m_createdCancellationTokenSource = true;
				m_task = new Task(i_action, m_cancellationTokenSource.Token);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_cancellationTokenSource">タスクをキャンセルさせる通知を送信し、その後のキャンセル要求を拒否します</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action i_action,
		    CancellationTokenSource i_cancellationTokenSource,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				// Overloads taking a source use the caller's instance, which must not be null
				// because its Token is read at once. The owned flag stays false, so Dispose never
				// disposes it, but Abort still cancels it, which affects every other task sharing
				// that token.
				m_cancellationTokenSource = i_cancellationTokenSource;
				m_task = new Task(i_action, m_cancellationTokenSource.Token);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_taskCreationOptions">実行と、子タスクの作成とスケジュール設定で使用されるさまざまな動作を指定するためのフラグのビット単位の組み合わせです</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action i_action,
		    TaskCreationOptions i_taskCreationOptions,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = new CancellationTokenSource();
				m_createdCancellationTokenSource = true;
				// Same as the owned-source overload, with the creation options passed on to the
				// Task constructor.
				m_task = new Task(i_action, m_cancellationTokenSource.Token, i_taskCreationOptions);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_param">実行させるメソッドのパラメータ</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action<object> i_action,
		    object i_param,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = new CancellationTokenSource();
				m_createdCancellationTokenSource = true;
				// i_param is handed to the Action<object> when the task runs.
				m_task = new Task(i_action, i_param, m_cancellationTokenSource.Token);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_cancellationTokenSource">タスクをキャンセルさせる通知を送信し、その後のキャンセル要求を拒否します</param>
		/// <param name="i_taskCreationOptions">実行と、子タスクの作成とスケジュール設定で使用されるさまざまな動作を指定するためのフラグのビット単位の組み合わせです</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action i_action,
		    CancellationTokenSource i_cancellationTokenSource,
		    TaskCreationOptions i_taskCreationOptions,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = i_cancellationTokenSource;
				m_task = new Task(i_action, m_cancellationTokenSource.Token, i_taskCreationOptions);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_param">実行させるメソッドのパラメータ</param>
		/// <param name="i_cancellationTokenSource">タスクをキャンセルさせる通知を送信し、その後のキャンセル要求を拒否します</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action<object> i_action,
		    object i_param,
		    CancellationTokenSource i_cancellationTokenSource,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = i_cancellationTokenSource;
				m_task = new Task(i_action, i_param, m_cancellationTokenSource.Token);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_param">実行させるメソッドのパラメータ</param>
		/// <param name="i_taskCreationOptions">実行と、子タスクの作成とスケジュール設定で使用されるさまざまな動作を指定するためのフラグのビット単位の組み合わせです</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action<object> i_action,
		    object i_param,
		    TaskCreationOptions i_taskCreationOptions,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = new CancellationTokenSource();
				m_createdCancellationTokenSource = true;
				m_task = new Task(i_action, i_param, m_cancellationTokenSource.Token, i_taskCreationOptions);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数のシグネチャを持つコンストラクタ
		/// </summary>
		/// <param name="i_action">実行させるメソッド</param>
		/// <param name="i_param">実行させるメソッドのパラメータ</param>
		/// <param name="i_cancellationTokenSource">タスクをキャンセルさせる通知を送信し、その後のキャンセル要求を拒否します</param>
		/// <param name="i_taskCreationOptions">実行と、子タスクの作成とスケジュール設定で使用されるさまざまな動作を指定するためのフラグのビット単位の組み合わせです</param>
		/// <param name="i_taskScheduler">タスクを実行する TaskScheduler</param>
		/// <param name="i_threadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtTaskWrapper
		(
		    Action<object> i_action,
		    object i_param,
		    CancellationTokenSource i_cancellationTokenSource,
		    TaskCreationOptions i_taskCreationOptions,
		    TaskScheduler i_taskScheduler,
		    Action<string> i_threadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name);

			try
			{
				m_cancellationTokenSource = i_cancellationTokenSource;
				m_task = new Task(i_action, i_param, m_cancellationTokenSource.Token, i_taskCreationOptions);
				m_taskScheduler = i_taskScheduler;
				ThreadOrderControlCallback = i_threadOrderControlCallback;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				CanStarted = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
				    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
				    + "."
				    + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// スレッド開始処理
		/// </summary>
		internal override void Start()
		{
			//終了済みのTaskのRunは無効なので、終了済みであるならすぐにコールバックを呼び出す
			if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
			    TaskStatus.Faulted.Equals(m_task.Status) ||
			    TaskStatus.Canceled.Equals(m_task.Status))
			{
				// A task whose token was canceled before Start is already Canceled, so an Abort
				// followed by Start ends here and the callback runs on the calling thread.
				this.taskCallback(m_task);
			}
			else
			{
				// The first continuation runs only when the task faults and logs its exception.
				// The second runs on any ending, success, fault or cancellation, and reports Key.
				// A second Start on a running task would attach two more continuations and then
				// throw, since a Task can be started only once.
				m_task.ContinueWith(this.taskFailure, TaskContinuationOptions.OnlyOnFaulted);
				m_task.ContinueWith(this.taskCallback);

				// Without a scheduler, Task.Start uses the current TaskScheduler.
				if (m_taskScheduler != null)
				{
					m_task.Start(m_taskScheduler);
				}
				else
				{
					m_task.Start();
				}
			}
		}

		/// <summary>
		/// スレッド中断処理
		/// </summary>
		internal override void Abort()
		{
			// Cancellation is cooperative: a running action continues unless it checks the token,
			// while an unstarted task becomes Canceled. The callback runs immediately, and the
			// completion continuation calls it again when a started task ends, unless Dispose has
			// cleared it.
			if (m_cancellationTokenSource != null)
			{
				m_cancellationTokenSource.Cancel();
			}

			if (ThreadOrderControlCallback != null)
			{
				ThreadOrderControlCallback(Key);
			}
		}

		/// <summary>
		/// スレッド取得処理
		/// </summary>
		/// <returns>スレッド</returns>
		internal override object GetSource()
		{
			// Returns the Task itself, so callers can inspect its status or wait on it.
			return m_task;
		}

		/// <summary>
		/// スレッド完了時に参照するコールバック
		/// </summary>
		/// <param name="i_task">スレッド処理</param>
		private void taskCallback(Task i_task)
		{
			// The task's outcome is ignored; a canceled or faulted task reports Key the same way
			// as a successful one.
			if (ThreadOrderControlCallback != null)
			{
				ThreadOrderControlCallback(Key);
			}
		}

		/// <summary>
		/// スレッド完了時に参照するコールバック
		/// タスク内でハンドルされない例外が発生した場合に参照するコールバック
		/// </summary>
		/// <param name="i_task">スレッド処理</param>
		private void taskFailure(Task i_task)
		{
			// Only the first inner exception of the AggregateException is logged; reading
			// Exception also marks it as observed.
			CDtDefines.Logger.LogErrorException(i_task.Exception.InnerException);
		}

		/// <summary>
		/// リソースの解放処理
		/// </summary>
		/// <param name="disposing">リソース解放が可能な場合はTrue</param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// The base call clears the callback before the task is touched, so a continuation
				// firing during or after Dispose calls nothing.
				base.Dispose(disposing);

				if (disposing == true)
				{
					if (m_task != null)
					{
						try
						{
							// A finished task is disposed directly. Otherwise the token is
							// canceled first, which moves an unstarted task to Canceled so its
							// Dispose succeeds. A task still running makes Task.Dispose throw
							// InvalidOperationException, which the handler below deals with.
							if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
							    TaskStatus.Faulted.Equals(m_task.Status) ||
							    TaskStatus.Canceled.Equals(m_task.Status))
							{
								m_task.Dispose();
							}
							else
							{
								if ((m_cancellationTokenSource != null) && (m_cancellationTokenSource.IsCancellationRequested == false))
								{
									m_cancellationTokenSource.Cancel();
								}
								m_task.Dispose();
							}
						}
						catch (System.InvalidOperationException)
						{
							disposeInvalidOperationExceptionHandle();
						}
						// The reference is dropped whether or not the task could be disposed.
						m_task = null;
					}

					if (m_taskScheduler != null)
					{
						m_taskScheduler = null;
					}

					// Only a source created by this wrapper is disposed; a caller's source is
					// neither disposed nor cleared.
					if ((m_cancellationTokenSource != null) && (m_createdCancellationTokenSource == true))
					{
						m_cancellationTokenSource.Dispose();
						m_cancellationTokenSource = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any other failure is logged and swallowed, so Dispose itself never throws.
				CDtDefines.Logger.LogErrorException(ex);
			}
		}

		/// <summary>
		/// System.InvalidOperationExceptionに対するハンドル処理
		/// TaskのRun状態のままDisposeが行われた場合に TaskStateFlags.Started でないといけない場合（自動で行われている）の
		/// 待ち合わせが発生してしまい、Disposeが呼び出された直後であると発生すると思われる。
		/// タスクの終了まで待ち合わせることで修正する。
		/// </summary>
		private void disposeInvalidOperationExceptionHandle()
		{
			try
			{
				// The token is canceled here too, so a cooperative action can stop before the wait
				// below.
				if ((m_cancellationTokenSource != null) && (m_cancellationTokenSource.IsCancellationRequested == false))
				{
					m_cancellationTokenSource.Cancel();
				}

				// A finished task is disposed. A WaitingToRun task gets a zero-length wait on its
				// own, now canceled, token, which throws OperationCanceledException, handled
				// below. Any other state waits up to 2000 ms.
				if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
				    TaskStatus.Faulted.Equals(m_task.Status) ||
				    TaskStatus.Canceled.Equals(m_task.Status))
				{
					m_task.Dispose();
				}
				else if (TaskStatus.WaitingToRun.Equals(m_task.Status))
				{
					//空打ち
					m_task.Wait(0, m_cancellationTokenSource.Token);
				}
				else if (m_task.Wait(2000) == true)
				{
					// The task is disposed only if it finished within the wait. Example: an action
					// ending after 500 ms is disposed here; one running for 5 s makes Wait return
					// false, and the task is left undisposed while the caller drops its reference.
					if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
					    TaskStatus.Faulted.Equals(m_task.Status) ||
					    TaskStatus.Canceled.Equals(m_task.Status))
					{
						m_task.Dispose();
					}
				}
			}
			catch (OperationCanceledException)
			{
				// Disposes the task if it has finished by the time the canceled wait throws.
				if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
				    TaskStatus.Faulted.Equals(m_task.Status) ||
				    TaskStatus.Canceled.Equals(m_task.Status))
				{
					m_task.Dispose();
				}
			}
			catch (ObjectDisposedException)
			{
				//m_taskは解放済みであるので、何もしない
			}
			catch (ArgumentOutOfRangeException)
			{
				//何もしない
			}
			catch (AggregateException)
			{
				// Wait throws AggregateException when the task ended faulted or canceled; such a
				// task is finished, so it is disposed here.
				if (TaskStatus.RanToCompletion.Equals(m_task.Status) ||
				    TaskStatus.Faulted.Equals(m_task.Status) ||
				    TaskStatus.Canceled.Equals(m_task.Status))
				{
					m_task.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Any other failure is logged so the surrounding Dispose can go on.
				CDtDefines.Logger.LogErrorException(ex);
			}
		}

		/// <summary>
		/// 現在のオブジェクトを表す文字列を返します。
		/// </summary>
		/// <returns>現在のオブジェクトを表す文字列</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture,
			                     "m_task: {0} " +
			                     "m_taskScheduler: {1} " +
			                     "m_cancellationTokenSource: {2} ",
			                     m_task,
			                     m_taskScheduler,
			                     m_cancellationTokenSource);
		}
	}
}
