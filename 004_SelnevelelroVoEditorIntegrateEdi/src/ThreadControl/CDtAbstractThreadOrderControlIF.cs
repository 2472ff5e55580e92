using System;
using System.Globalization;
namespace Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl
{
	/// <summary>
	/// スレッド実行順序制御のインターフェースクラス
	/// </summary>
	abstract class CDtAbstractThreadOrderControlIF : IDisposable
	{
		/// <summary>
		/// スレッド実行順序制御のコールバック
		/// </summary>
		private Action<string> _threadOrderControlCallback;

		/// <summary>
		/// RTFの解析優先度
		/// </summary>
		private int _priority;

		/// <summary>
		/// スレッド実行開始タイミング
		/// </summary>
		private DtStartTiming _startTiming;

		/// <summary>
		/// コールバック用キー
		/// </summary>
		private string _key;

		/// <summary>
		/// スレッド処理開始済みのフラグ
		/// </summary>
		private bool _isStarted;

		/// <summary>
		/// スレッド開始利用のフラグ
		/// </summary>
		private bool _canStarted;

		/// <summary>
		/// スレッド実行順序制御のコールバック
		/// </summary>
		public Action<string> ThreadOrderControlCallback
		{
			get { return _threadOrderControlCallback; }
			set { _threadOrderControlCallback = value; }
		}

		/// <summary>
		/// RTFの解析優先度
		/// </summary>
		public int Priority
		{
			// Any int is accepted, with no range check.
			get { return _priority; }
			set { _priority = value; }
		}

		/// <summary>
		/// スレッド実行開始タイミング
		/// </summary>
		public DtStartTiming StartTiming
		{
			get { return _startTiming; }
			set { _startTiming = value; }
		}

		/// <summary>
		/// コールバック用キー
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		/// <summary>
		/// スレッド処理開始済みのフラグ
		/// </summary>
		public bool IsStarted
		{
			get { return _isStarted; }
			set { _isStarted = value; }
		}

		/// <summary>
		/// スレッド開始利用のフラグ
		/// </summary>
		public bool CanStarted
		{
			get { return _canStarted; }
			set { _canStarted = value; }
		}

		/// <summary>
		/// スレッド開始処理
		/// </summary>
		internal virtual void Start()
		{
		}

		/// <summary>
		/// スレッド中断処理
		/// </summary>
		internal virtual void Abort()
		{
		}

		/// <summary>
		/// スレッド取得処理
		/// </summary>
		/// <returns>スレッド</returns>
		internal virtual object GetSource()
		{
			// The base class exposes no source. Subclasses return their worker or task, and
			// callers must cast.
			return null;
		}

		/// <summary>
		/// リソースの解放処理
		/// </summary>
		public virtual void Dispose()
		{
			// No finalizer is declared here, so SuppressFinalize only matters for a derived type
			// that adds one.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// リソースの解放処理
		/// </summary>
		/// <param name="disposing">リソース解放が可能な場合はTrue</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (_threadOrderControlCallback != null)
				{
					// Once the callback is cleared, completions after Dispose skip notification,
					// because the wrappers check it for null before invoking it.
					_threadOrderControlCallback = null;
				}
			}
		}

		/// <summary>
		/// 現在のオブジェクトを表す文字列を返します。
		/// </summary>
		/// <returns>現在のオブジェクトを表す文字列</returns>
		public override string ToString()
		{
			// The callback is formatted through Delegate.ToString, which prints the delegate type
			// name rather than its target.
			return string.Format(CultureInfo.CurrentCulture,
			                     "ThreadOrderControlCallback: {0} " +
			                     "Priority: {1} " +
			                     "StartTiming: {2} " +
			                     "Key: {3} " +
			                     "IsStarted: {4} " +
			                     "CanStarted: {5} ",
			                     _threadOrderControlCallback,
			                     _priority,
			                     _startTiming,
			                     _key,
			                     _isStarted,
			                     _canStarted);
		}
	}
}
