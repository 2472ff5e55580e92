/*
 * Adapts a BackgroundWorker to the thread-order-control base class. The constructor stores the
 * worker and its argument and turns on cancellation, and Start launches the worker. Normal
 * completion and Abort both report back by calling the order-control callback with this wrapper's
 * Key. Dispose clears the base callback before disposing the worker.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl
{
	/// <summary>
	/// BackgroundWorker ラッパ
	/// </summary>
	class CDtBackGroundWorkerWrapper : CDtAbstractThreadOrderControlIF
	{
		/// <summary>
		/// バックグランドワーカー
		/// </summary>
		private BackgroundWorker m_backgroundWorker;

		/// <summary>
		/// BeginInvoke 時に Delegate へ渡されるパラメータ
		/// </summary>
		private object m_runWorkerAsyncParam;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		private CDtBackGroundWorkerWrapper()
		{
			// Private and argument-free, so outside code can only build the wrapper with a worker;
			// it only writes log entries.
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
		/// コンストラクタ
		/// </summary>
		/// <param name="i_backgroundWorker">実行させるBackgroundWorker</param>
		/// <param name="i_runWorkerAsyncParam">BeginInvoke 時に Delegate へ渡されるパラメータ</param>
		/// <param name="i_ThreadOrderControlCallback">スレッド実行完了後の制御へ戻るコールバック</param>
		/// <param name="i_priority">処理優先度</param>
		/// <param name="i_startTiming">実行開始タイミング</param>
		/// <param name="i_key">コールバック用キー</param>
		internal CDtBackGroundWorkerWrapper(
		    BackgroundWorker i_backgroundWorker,
		    object i_runWorkerAsyncParam,
		    Action<string> i_ThreadOrderControlCallback,
		    int i_priority,
		    DtStartTiming i_startTiming,
		    string i_key
		)
		{
			CDtDefines.Logger.LogFunctionStart(
			    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
			    + "."
			    + System.Reflection.MethodBase.GetCurrentMethod().Name,
			    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
			    i_backgroundWorker,
			    i_runWorkerAsyncParam,
			    i_ThreadOrderControlCallback,
			    i_priority,
			    i_startTiming,
			    i_key);

			try
			{
				m_backgroundWorker = i_backgroundWorker;
				m_runWorkerAsyncParam = i_runWorkerAsyncParam;
				// CancelAsync throws unless WorkerSupportsCancellation is true, so it is enabled
				// here for Abort to work with any worker passed in.
				m_backgroundWorker.WorkerSupportsCancellation = true;
				m_backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
				Priority = i_priority;
				Key = i_key;
				StartTiming = i_startTiming;
				IsStarted = false;
				// The constructor sets both flags false, and no code in this class changes them.
				CanStarted = false;
				ThreadOrderControlCallback = i_ThreadOrderControlCallback;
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
			// A null argument takes the parameterless overload. RunWorkerAsync throws while the
			// worker is busy, so Start must not be called again before completion.
			if (m_runWorkerAsyncParam != null)
			{
				m_backgroundWorker.RunWorkerAsync(m_runWorkerAsyncParam);
			}
			else
			{
				m_backgroundWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// スレッド中断処理
		/// </summary>
		internal override void Abort()
		{
			// CancelAsync only sets CancellationPending; the worker's DoWork code must check it.
			// The callback is called at once, without waiting, and RunWorkerCompleted calls it
			// again with the same Key when the worker later ends, unless Dispose has cleared it.
			m_backgroundWorker.CancelAsync();

			if (this.ThreadOrderControlCallback != null)
			{
				this.ThreadOrderControlCallback(this.Key);
			}
		}

		/// <summary>
		/// スレッド取得処理
		/// </summary>
		/// <returns>スレッド</returns>
		internal override object GetSource()
		{
			return m_backgroundWorker;
		}

		/// <summary>
		/// スレッド完了時に参照するコールバック
		/// </summary>
		/// <param name="sender">スレッド処理</param>
		/// <param name="e">完了処理パラメータ</param>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on success, cancellation or error alike; e is not examined, so the callback
			// only receives the Key.
			if (this.ThreadOrderControlCallback != null)
			{
				this.ThreadOrderControlCallback(this.Key);
			}
		}

		/// <summary>
		/// リソースの解放処理
		/// </summary>
		/// <param name="disposing">リソース解放が可能な場合はTrue</param>
		protected override void Dispose(bool disposing)
		{
			// The base call clears the callback first, so a completion arriving after Dispose
			// calls nothing.
			base.Dispose(disposing);

			if (disposing == true)
			{
				if (m_backgroundWorker != null)
				{
					m_backgroundWorker.Dispose();
					m_backgroundWorker = null;
				}

				if (m_runWorkerAsyncParam != null)
				{
					m_runWorkerAsyncParam = null;
				}
			}
		}

		/// <summary>
		/// 現在のオブジェクトを表す文字列を返します。
		/// </summary>
		/// <returns>現在のオブジェクトを表す文字列</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture,
			                     "m_backgroundWorker: {0} " +
			                     "m_runWorkerAsyncParam: {1} ",
			                     m_backgroundWorker,
			                     m_runWorkerAsyncParam);
		}
	}
}
