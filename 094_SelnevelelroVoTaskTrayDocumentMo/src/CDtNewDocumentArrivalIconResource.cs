/*
 * Carries the message text and title shown when a watched folder is removed. Callers assign both
 * strings, and they stay null until set. The constructor only writes entry and exit log lines.
 */
using System.Reflection;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{

	/// <summary>
	/// CDtNewDocumentArrivalIconResource
	/// </summary>
	internal class CDtNewDocumentArrivalIconResource
	{
		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocumentArrivalIconResource)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtNewDocumentArrivalIconResource()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				// Sits in finally, so the exit line is written even if writing the start line
				// throws.
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region プロパティ(RemoveMessage)
		/// <summary>
		/// 検知フォルダ削除時のメッセージ
		/// </summary>
		public string RemoveMessage
		{
			get
			{
				return this.m_removeMessage;
			}
			set
			{
				this.m_removeMessage = value;
			}
		}
		private string m_removeMessage;
		#endregion

		#region プロパティ(RemoveMessageTitle)
		/// <summary>
		/// 検知フォルダ削除時のメッセージ ヘッダー文字列
		/// </summary>
		public string RemoveMessageTitle
		{
			get
			{
				return this.m_removeMessageTitle;
			}
			set
			{
				this.m_removeMessageTitle = value;
			}
		}
		private string m_removeMessageTitle;
		#endregion
	}

}
