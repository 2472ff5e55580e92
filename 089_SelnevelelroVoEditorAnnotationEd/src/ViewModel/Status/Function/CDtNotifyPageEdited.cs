/*
 * Raises the page-edited handler either queued on a UI dispatcher or immediately; the immediate
 * path fires only to replace a still-pending queued call, so the handler runs once, now.
 */
using System;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
	internal class CDtNotifyPageEdited
	{
		private EventHandler _pageEdited;

		/// <summary>
		/// ページ編集後発生するイベント
		/// </summary>
		internal EventHandler PageEdited { get { return _pageEdited; } set { _pageEdited = value; } }

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public CDtNotifyPageEdited()
		{
		}

		/// <summary>
		/// ページ編集後発生するイベントを非同期で実行するイベントです。
		/// </summary>
		private System.Windows.Threading.DispatcherOperation m_pageEditedOperation;

		/// <summary>
		/// ページ編集後発生するイベントを発火させます(非同期)。
		/// </summary>
		/// <param name="i_uiDispatcher">UIDispatcher</param>
		internal void BiginInvokePageEditedEvent(System.Windows.Threading.Dispatcher i_uiDispatcher)
		{
		    if (this.PageEdited != null)
		    {
		        // Each call overwrites the stored operation, so only the latest queued call can be
		        // aborted later.
		        this.m_pageEditedOperation = i_uiDispatcher.BeginInvoke(this.PageEdited, this, EventArgs.Empty);
		    }
		}

		/// <summary>
		/// ページ編集後発生するイベントを発火させます。
		/// </summary>
		internal void NotifyPageEditedEvent()
		{
		    // Does nothing if nothing was queued, or the queued call already ran or was aborted.
		    if ((this.PageEdited != null) && (this.m_pageEditedOperation != null) && (this.m_pageEditedOperation.Status == System.Windows.Threading.DispatcherOperationStatus.Pending))
		    {
		        this.m_pageEditedOperation.Abort();
		        // Clearing the operation stops a repeat call from firing again.
		        this.m_pageEditedOperation = null;
		        this.PageEdited(this, System.EventArgs.Empty);
		    }
		}
	}
}
