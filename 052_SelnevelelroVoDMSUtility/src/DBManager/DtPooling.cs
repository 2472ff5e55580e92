/*
 * Runs a caller-supplied loop on a named background thread and hands it two callbacks: one reports
 * whether a stop was requested, and one blocks on a ManualResetEvent until the event is signalled,
 * the wait times out or a stop occurs. Stop, Suspend, Resume and Enqueue steer the loop only
 * through that event and the shared stop and suspend flags. A timed-out wait marks the worker
 * stopped, so the thread ends and a later Start builds a new thread and event. The queue
 * subclasses feed items to the loop: CDtPoolingQue removes each item before handling it, while
 * CDtPoolingQuePeek removes the head only after its handler reports success, so a failed item is
 * offered again.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.DMS.Utility.DBManager
{
	using Exception = System.Exception;
	/// <summary>
	/// Owns one worker thread at a time. m_isStop starts true, so the first Start creates the
	/// thread, and it becomes true again after Stop or after a wait timeout.
	/// </summary>
	public class CDtPooling : IDisposable
	{
		#region Fields

		private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();

		private Thread m_thread;

		private int m_threadId = -1;	

		private string m_threadName;
		
		/// <summary>
		/// Milliseconds passed to WaitOne. -1 waits without limit; any other value lets the worker
		/// end itself after that long without a signal.
		/// </summary>
		private int m_waitTimeout = -1;

		private ApartmentState m_threadApartment = ApartmentState.MTA;
		
		private ManualResetEvent m_mre;
	
		/// <summary>
		/// Wait function the loop uses: the event's WaitOne normally, or suspendWait while
		/// suspended. Suspend, Resume and suspendWait itself swap it.
		/// </summary>
		private Func<int, bool> m_wait;

		private Func<int, bool> m_waitOne;

		/// <summary>
		/// Thread body; it receives IsStop and Wait and is expected to loop while Wait returns
		/// true.
		/// </summary>
		private Action<Func<bool>, Func<bool>> m_action;

		private bool m_isSuspend;

		private bool m_isStop = true;
		
		private object m_lock = new object();

		/// <summary>
		/// Raised through BeginInvoke after the thread body returns or throws, so handlers run
		/// asynchronously and do not delay the worker's cleanup.
		/// </summary>
		public event EventHandler<EndEventArgs> EndEvent;

		#endregion

		#region Properties

		public void SetApartmentState(ApartmentState apartment)
		{
			m_threadApartment = apartment;
		}

		protected void SetAction(Action<Func<bool>, Func<bool>> action)
		{
			m_action = action;
		}

		protected bool IsSuspend
		{
			get
			{
				return m_isSuspend;
			}
		}

		#endregion

		#region Methods

		protected CDtPooling(string name)
		{
			m_threadName = name;
			m_waitTimeout = -1;
		}

		protected CDtPooling(string name, int waitTimeout)
		{
			m_threadName = name;
			m_waitTimeout = waitTimeout;
		}

		public CDtPooling(string name, Action<Func<bool>, Func<bool>> action, int waitTimeout)
			: this(name, waitTimeout)
		{
			m_action = action;
		}

		public void Start()
		{
			Start(false);
		}

		protected void Start(bool wait)
		{
			if(m_isStop)
			{
				lock(m_lock)
				{
					// Checked again under the lock so that two concurrent Start calls create only
					// one thread.
					if(m_isStop)
					{
						// Aリソースを参照するBスレッドが処理を終了し、
						// Aリソースを破棄する処理をここに入れると形骸化したスレッドがあった
						if(m_thread != null
						&& m_thread.IsAlive)
						{
							m_thread.Join();
						}
							
						// With wait false the event starts signalled and the first Wait returns at
						// once. startQue passes true for an empty queue, so the new thread blocks
						// until something is enqueued.
						m_mre = new ManualResetEvent(!wait);
						m_thread = new Thread(poolingLoop);
						m_thread.SetApartmentState(m_threadApartment);
						m_thread.IsBackground = true;
						m_waitOne = m_mre.WaitOne;
						m_wait = m_waitOne;
						// A Suspend issued while no thread was running still applies, so the new
						// thread starts in the suspended wait.
						if(m_isSuspend)
						{
							m_wait = suspendWait;
						}
						m_thread.Name = m_threadName;
						// Captured before the thread starts so that poolingLoop and Log can print
						// it.
						m_threadId = m_thread.ManagedThreadId;
						m_isStop = false;
						m_thread.Start();
					}
				}
			}
		}

		public void Suspend()
		{
			m_isSuspend = true;
			// While suspended, Enqueue stops signalling, and the next Wait call parks in
			// suspendWait until Resume or Stop signals the event.
			m_wait = suspendWait;
			Log("pooling suspend true");
		}

		public void Resume()
		{
			Resume(true);
		}

		/// <summary>
		/// With reset false the event is left as it is. A thread parked in suspendWait then stays
		/// blocked until the next Enqueue, which signals now that the suspend flag is cleared.
		/// </summary>
		protected void Resume(bool reset)
		{
			m_wait = m_waitOne;
			m_isSuspend = false;
			if(reset)
			{
				resetWait();
			}
			Log("pooling resume true");
		}

		public void Join()
		{
			if(m_thread == null)
			{
				// There is nothing to join before the first Start.
				throw new InvalidOperationException("m_thread");
			}
			
			Log("pooling join");
			m_thread.Join();
		}

		public void Stop()
		{
			// The flag is set before signalling so that the woken Wait sees it and returns false.
			m_isStop = true;
			resetWait();
			Log("pooling stop true");
		}

		public void StopWait()
		{
			Stop();
			// Read once so that a concurrent Start replacing m_thread does not change the thread
			// checked here.
			var thread = m_thread;
			if(thread == null
			|| !thread.IsAlive)
			{
				return;
			}
			Join();
		}

		private void poolingLoop()
		{
			s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "pooling start, thread {0}, managed id {1}, timeout {2}, suspend:{3}",
				m_threadName,
				m_threadId,
				m_waitTimeout,
				m_isSuspend);

			try
			{
				m_action(IsStop, Wait);
				if(EndEvent != null)
				{
					// IsStop is true both after Stop and after a wait timeout, because both set
					// m_isStop.
					EndEvent.BeginInvoke(this, new EndEventArgs(m_isStop), null, null);
				}
			}
			catch(Exception e)
			{
				if(EndEvent != null)
				{
					// With a subscriber the exception travels in the event arguments and is not
					// logged here; without one it is only logged.
					EndEvent.BeginInvoke(this, new EndEventArgs(m_isStop, true, e), null, null);
				}
				else
				{
					s_log.LogErrorException(e);
				}
			}
			finally
			{
				// The event is closed and nulled when the thread ends, so later setWait and
				// resetWait calls do nothing until Start creates a new event.
				closeWait();
				Log("pooling thread end");
			}
		}

		protected bool IsStop()
		{
			return m_isStop;
		}

		/// <summary>
		/// Returns true when the body should run another round and false when it should exit.
		/// Example: with a 180000 ms timeout and no signal for three minutes, m_wait returns false,
		/// m_isStop becomes true and Wait returns false, so the body ends. The loop always leaves
		/// on its first pass.
		/// </summary>
		protected bool Wait()
		{
			for(;;)
			{
				if(m_isStop)
				{
					break;
				}

				if(m_wait(m_waitTimeout))
				{
					Log("pooling wait end");
					break;
				}

				m_isStop = true;
				Log("pooling wait timeout");
				break;
			}
			return !m_isStop;
		}

		/// <summary>
		/// Clears the event first so that a signal from before the suspension cannot wake the
		/// thread, then blocks without limit. Afterwards it restores the normal wait and, unless
		/// stopped, performs a timed wait, which returns at once when Resume has left the event
		/// set.
		/// </summary>
		private bool suspendWait(int timeout)
		{
			setWait();
			m_waitOne(-1);
			m_wait = m_waitOne;
			if(m_isStop)
			{
				// Wait still returns false afterwards, because it reports !m_isStop.
				return true;
			}
			
			return m_wait(timeout);
		}

		/// <summary>
		/// The thread starts blocked only when the queue is empty.
		/// </summary>
		protected void startQue(System.Collections.ICollection que)
		{
			Start(que.Count == 0);
			// A request enqueued before the wait handle existed still wakes the thread
			if(que.Count != 0)
			{
				resetWait();
			}
		}

		protected void setWait()
		{
			if(m_mre != null)
			{
				m_mre.Reset();
			}
		}

		protected void resetWait()
		{
			// The local copy keeps a concurrent closeWait from nulling the field between the null
			// check and Set.
			var mre = m_mre;
			if(mre != null)
			{
				mre.Set();
			}
		}

		protected void closeWait()
		{
			if(m_mre != null)
			{
				m_mre.Close();
				m_mre = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// マネージ 開放
				if(m_mre != null)
				{
					m_mre.Dispose();
				}

				m_mre = null;
			}
		}

		#endregion

		protected void Log(string str)
		{
			// The thread name and id are appended without a separator.
			s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0} {1}{2}", str, m_threadName, m_threadId);
		}
	}

	/// <summary>
	/// Arguments for EndEvent; IsError and Exception are set only when the thread body threw.
	/// </summary>
	public class EndEventArgs : EventArgs
	{
		#region Constructor

		public EndEventArgs(bool isStop)
		{
			IsStop = isStop;
		}

		public EndEventArgs(bool isStop, bool isError, Exception exception)
		{
			IsStop = isStop;
			IsError = isError;
			Exception = exception;
		}

		#endregion

		#region Properties

		public bool IsStop { get; private set; }

		public bool IsError { get; private set; }

		public Exception Exception { get; private set; }

		#endregion
	}

	/// <summary>
	/// The protected constructors pass pooling to the base SetAction, because pooling takes two
	/// parameters and cannot match the Action&lt;T&gt; overload. pooling then calls m_loopAction
	/// with the dequeue function chosen by Start or StartAutoStop.
	/// </summary>
	public class CDtPoolingQue<T> : CDtPooling
	{
		#region Fields

		private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();
		
		private object m_queLock = new object();
		
		private Queue<T> m_que = new Queue<T>();

		private Action<T> m_action;

		private Action<Func<bool>, Func<bool>, Func<T>> m_loopAction;

		private Func<T> m_dequeue;

		#endregion

		#region Methods
		
		protected void SetAction(Action<T> action)
		{
			m_action = action;
			// Installs the default loop poolingQue, which dequeues items and passes each one to
			// this action.
			m_loopAction = poolingQue;
		}

		protected void SetLoopAction(Action<Func<bool>, Func<bool>, Func<T>> action)
		{
			// A custom loop does its own dequeuing, so no per-item action is kept.
			m_action = null;
			m_loopAction = action;
		}

		#region Constructor

		protected CDtPoolingQue(string name)
			: base(name, -1)
		{
			SetAction(pooling);
		}

		protected CDtPoolingQue(string name, int waitTimeout)
			: base(name, waitTimeout)
		{
			SetAction(pooling);
		}

		public CDtPoolingQue(string name, Action<T> action)
			: this(name)
		{
			SetAction(action);
		}

		public CDtPoolingQue(string name, Action<Func<bool>, Func<bool>, Func<T>> action)
			: this(name)
		{
			SetLoopAction(action);
		}

		public CDtPoolingQue(string name, Action<T> action, int waitTimeout)
			: this(name, waitTimeout)
		{
			SetAction(action);
		}

		public CDtPoolingQue(string name, Action<Func<bool>, Func<bool>, Func<T>> action, int waitTimeout)
			: this(name, waitTimeout)
		{
			SetLoopAction(action);
		}


		#endregion

		public void Enqueue(T cmd)
		{
			lock(m_queLock)
			{
				m_que.Enqueue(cmd);
			
				// While suspended the item is only queued; Resume signals later if the queue is
				// not empty.
				if(!IsSuspend)
				{
					resetWait();
				}
			}
		}

		public int Count()
		{
			// Read without taking the queue lock.
			return m_que.Count();
		}

		public new void Start()
		{
			// Must be set before startQue, because the new thread passes m_dequeue to the loop as
			// it begins.
			m_dequeue = Dequeue;
			startQue(m_que);
		}

		public void StartAutoStop()
		{
			m_dequeue = DequeueStop;
			startQue(m_que);
		}

		public new void Resume()
		{
			// Signals only when items are pending. With an empty queue the thread keeps waiting
			// for the next Enqueue.
			Resume(m_que.Count != 0);
		}

		protected T Dequeue()
		{
			T t;
			lock(m_queLock)
			{
				t = m_que.Dequeue();
				if(m_que.Count == 0)
				{
					// Clearing the event after the last item makes the next Wait block until
					// Enqueue signals again.
					setWait();
				}
			}
			return t;
		}

		protected T DequeueStop()
		{
			// On an empty queue the worker stops itself and returns the default value. poolingQue
			// skips it when it is null, and the next Wait returns false.
			if(m_que.Count == 0)
			{
				Stop();
				return default(T);
			}

			T t;
			lock(m_queLock)
			{
				t = m_que.Dequeue();
			}
			return t;
		}

		public void Clear()
		{
			lock(m_queLock)
			{
				if(m_que != null)
				{
					m_que.Clear();
				}
			}
		}

		private void pooling(Func<bool> isStop, Func<bool> wait)
		{
			m_loopAction(isStop, wait, m_dequeue);
		}

		private void poolingQue(Func<bool> isStop, Func<bool> wait, Func<T> dequeue)
		{
			while (wait())
			{
				try
				{
					var cmd = dequeue();
					// Null items are skipped without calling the action.
					if(cmd == null)
					{
						continue;
					}
					m_action(cmd);
				}
				catch(Exception e)
				{
					// An exception from one item is logged, and the loop goes on with the next
					// item.
					Log("pooling queue action error");
					s_log.LogErrorException(e);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Same queue handling as CDtPoolingQue, except that the handler sees the head item in place
	/// and the item is removed only when the handler returns true.
	/// </summary>
	public class CDtPoolingQuePeek<T> : CDtPooling
	{
		#region Fields

		private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();
		
		private object m_queLock = new object();
		
		private Queue<T> m_que = new Queue<T>();

		private Func<T, bool> m_func;

		private Action<Func<bool>, Func<bool>, Action<Func<T, bool>>> m_loopAction;

		private Action<Func<T, bool>> m_peek;

		#endregion

		#region Properties
		
		protected void SetFunc(Func<T, bool> func)
		{
			m_func = func;
			// Installs poolingQue, which passes this function to the peek step on each signal.
			m_loopAction = poolingQue;
		}

		protected void SetLoopAction(Action<Func<bool>, Func<bool>, Action<Func<T, bool>>> action)
		{
			m_func = null;
			m_loopAction = action;
		}

		#endregion

		#region Methods

		#region Constructor

		protected CDtPoolingQuePeek(string name)
			: base(name, -1)
		{
			SetAction(pooling);
		}

		protected CDtPoolingQuePeek(string name, int waitTimeout)
			: base(name, waitTimeout)
		{
			SetAction(pooling);
		}

		public CDtPoolingQuePeek(string name, Func<T, bool> func)
			: this(name)
		{
			SetFunc(func);
		}

		public CDtPoolingQuePeek(string name, Action<Func<bool>, Func<bool>, Action<Func<T, bool>>> action)
			: this(name)
		{
			SetLoopAction(action);
		}

		public CDtPoolingQuePeek(string name, Func<T, bool> func, int waitTimeout)
			: this(name, waitTimeout)
		{
			SetFunc(func);
		}

		public CDtPoolingQuePeek(string name, Action<Func<bool>, Func<bool>, Action<Func<T, bool>>> action, int waitTimeout)
			: this(name, waitTimeout)
		{
			SetLoopAction(action);
		}

		#endregion

		public void Enqueue(T cmd)
		{
			lock(m_queLock)
			{
				m_que.Enqueue(cmd);
			
				if(!IsSuspend)
				{
					resetWait();
				}
			}
		}

		public int Count()
		{
			return m_que.Count();
		}

		public new void Start()
		{
			m_peek = Peek;
			startQue(m_que);
		}

		public void StartAutoStop()
		{
			m_peek = PeekStop;
			startQue(m_que);
		}

		public new void Resume()
		{
			Resume(m_que.Count != 0);
		}

		private void Peek(Func<T, bool> func)
		{
			T t;
			lock(m_queLock)
			{
				t = m_que.Peek();
			}
			
			// The handler runs outside the lock so that Enqueue is not blocked meanwhile. If it
			// returns false, the item stays at the head and the event stays signalled, so the next
			// Wait returns at once and the same item is offered again unless the worker was
			// stopped.
			if(func(t))
			{
				lock(m_queLock)
				{
					m_que.Dequeue();
					if(m_que.Count == 0)
					{
						setWait();
					}
				}
			}
		}

		private void PeekStop(Func<T, bool> func)
		{
			T t;
			lock(m_queLock)
			{
				t = m_que.Peek();
			}

			if(func(t))
			{
				lock(m_queLock)
				{
					m_que.Dequeue();
				}
				
				// Stops the worker once the last item has been handled.
				if(m_que.Count == 0)
				{
					Stop();
				}
			}
		}

		public void Clear()
		{
			lock(m_queLock)
			{
				if(m_que != null)
				{
					m_que.Clear();
				}
			}
		}

		private void pooling(Func<bool> isStop, Func<bool> wait)
		{
			m_loopAction(isStop, wait, m_peek);
		}

		private void poolingQue(Func<bool> isStop, Func<bool> wait, Action<Func<T, bool>> peek)
		{
			while (wait())
			{
				try
				{
					peek(m_func);
				}
				catch(Exception e)
				{
					Log("pooling queue action error");
					s_log.LogErrorException(e);
				}
			}
		}

		#endregion
	}
}
