using System;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// Messageプロパティと等価の項目を定義するクラスです。
	/// </summary>
	/// <remarks>
	/// アプリケーション層(Ex. DADU/Task Tray)の
	/// メッセージ定義ファイルのノードと等価の項目を
	/// 保持します。
	/// </remarks>
	public class CDtMessageInformation
	{
		/// <summary>
		/// MessageのIDを取得または設定します。
		/// </summary>
		public String MessageID
		{
			get;
			set;
		}

		/// <summary>
		/// Messageの種別を取得または設定します。
		/// </summary>
		public DtResultErrorType MessageType
		{
			get;
			set;
		}

		/// <summary>
		/// Messageの目的メッセージ部を取得または設定します。
		/// </summary>
		public CDtMessageData MessageData
		{
			get;
			set;
		}

		/// <summary>
		/// Messageのトーストトリガーを取得または設定します。
		/// </summary>
		public DtMessageTrigger MessageTrigger
		{
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtMessageInformation()
		{
			// The ID starts empty, type and trigger start at None, and MessageData gets a fresh
			// non-null object.
			this.MessageID = string.Empty;
			this.MessageType = DtResultErrorType.None;
			this.MessageData = new CDtMessageData();
			this.MessageTrigger = DtMessageTrigger.None;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_id">IDプロパティ</param>
		/// <param name="i_type">種別プロパティ</param>
		/// <param name="i_data">データプロパティ</param>
		/// <param name="i_trigger">トリガープロパティ</param>
		public CDtMessageInformation(String i_id, DtResultErrorType i_type, CDtMessageData i_data, DtMessageTrigger i_trigger)
		{
			// Values are stored as given. A null data argument leaves MessageData null, unlike the
			// default constructor.
			this.MessageID = i_id;
			this.MessageType = i_type;
			this.MessageData = i_data;
			this.MessageTrigger = i_trigger;
		}
	}
}
