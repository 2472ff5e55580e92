using System;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// Outlookから取り込むメールアイテムの情報クラス
	/// </summary>
	/// <remarks>
	/// The subject shown in the sort dialog, the path of the mail's .msg file and the time the mail
	/// was received, by which the mails are ordered.
	/// </remarks>
	public class OutlookItem
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_subject">件名</param>
		/// <param name="i_fileName">MSGファイルのパス</param>
		/// <param name="i_receivedTime">受信日時</param>
		public OutlookItem(string i_subject, string i_fileName, DateTime i_receivedTime)
		{
			this.Subject = i_subject;
			this.FileName = i_fileName;
			this.ReceivedTime = i_receivedTime;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 件名
		/// </summary>
		public string Subject { get; private set; }

		/// <summary>
		/// MSGファイルのパス
		/// </summary>
		public string FileName { get; private set; }

		/// <summary>
		/// 受信日時
		/// </summary>
		public DateTime ReceivedTime { get; private set; }
		#endregion
	}
}
